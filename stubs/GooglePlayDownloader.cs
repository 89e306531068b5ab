// Stand-in for GooglePlayDownloader, Google Play's expansion (OBB) files, kept in a folder of the data
// folder. FetchOBB stands in for the Play Store download: it writes the files that are missing.
using System.IO;
using UnityEngine;

public class GooglePlayDownloader
{
    public static string GetExpansionFilePath()
    {
        return Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Android", "obb", Application.bundleIdentifier)).FullName;
    }

    public static string GetMainOBBPath(string expansionFilePath) { return Existing(expansionFilePath, "main"); }
    public static string GetPatchOBBPath(string expansionFilePath) { return Existing(expansionFilePath, "patch"); }

    public static void FetchOBB()
    {
        foreach (string kind in new[] { "main", "patch" })
        {
            string path = FilePath(GetExpansionFilePath(), kind);
            if (!File.Exists(path))
            {
                File.WriteAllText(path, kind + " expansion file");
                Debug.Log("GooglePlayDownloader: fetched " + path);
            }
        }
    }

    private static string FilePath(string folder, string kind)
    {
        return Path.Combine(folder, kind + ".1." + Application.bundleIdentifier + ".obb");
    }

    private static string Existing(string folder, string kind)
    {
        string path = FilePath(folder, kind);
        return File.Exists(path) ? path : null;
    }
}
