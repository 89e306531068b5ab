/*
 * Serializable record tying a Page value to its object and button types.
 */
using UnityEngine;

[System.Serializable]
public class UIPage
{
    public Page pageType;
    public GameObject gameObject;
    public ButtonType[] buttons;
}
