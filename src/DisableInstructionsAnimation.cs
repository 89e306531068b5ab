/*
 * Hides its whole game object whenever DisableAnimation is called.
 */
using UnityEngine;

public class DisableInstructionsAnimation : MonoBehaviour
{
    [SerializeField]
    private Animator instructionsAnimation;

    public void DisableAnimation()
    {
        gameObject.SetActive(false);
    }
}
