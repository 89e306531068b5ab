// Stand-in for UniShare, the OS share sheet: writes the shared image into the data folder, prints
// the text and subject, then calls back.
using System;
using System.IO;
using UnityEngine;

public class UniShare
{
    public static void ShareScreenshot(Texture2D texture, string fileName, string text, string subject, Action onComplete)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        File.WriteAllBytes(path, texture.EncodeToJPG());
        Debug.Log("UniShare: " + path + " | " + text + " | " + subject);
        onComplete();
    }
}
