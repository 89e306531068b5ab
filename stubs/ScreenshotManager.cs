// Stand-in for ScreenshotManager, the photo gallery: saves the image into the data folder's Pictures.
using System.IO;
using UnityEngine;

public class ScreenshotManager
{
    public static void SaveImage(Texture2D texture, string fileName, string fileType)
    {
        string folder = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Pictures")).FullName;
        string path = Path.Combine(folder, fileName + "." + fileType);
        File.WriteAllBytes(path, texture.EncodeToJPG());
        Debug.Log("ScreenshotManager: saved " + path);
    }
}
