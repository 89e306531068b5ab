/*
 * Pairs a ButtonType with a GameObject, serializable so Unity can store it in fields and lists.
 */
using UnityEngine;

[System.Serializable]
public class SharedButton
{
    public ButtonType buttonType;
    public GameObject gameObject;

    public SharedButton(ButtonType buttonType, GameObject gameObject)
    {
        this.buttonType = buttonType;
        this.gameObject = gameObject;
    }
}
