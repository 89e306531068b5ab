using UnityEngine;

/// <summary>
/// One gallery of the galleries page. The description's ";" are shown as line breaks.
/// </summary>
[System.Serializable]
public class Gallery
{
    public string name;
    public Sprite map;
    public string address;
    public string phoneNumber;
    public string description;
    public string website;
    public string mapURL;
}
