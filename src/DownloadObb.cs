/*
 * Makes sure the Android expansion (OBB) files are present, fetching them when missing and
 * reporting progress. IsDownloadRequired must run before Download, because it fills the shared
 * static expansionFilePath and mainOBBPath that WaitForDownload then polls. Download starts the
 * fetch and runs the wait as a coroutine on the instance set in Awake. WaitForDownload loads the
 * main file through WWW, then either quits on error or hands off to Director.
 */
using UnityEngine;
using System.Collections;

public class DownloadObb : MonoBehaviour
{
    private const string uriFormat = "file://{0}";

    public static bool downloading;
    private static WWW transfer;

    private static string expansionFilePath;
    private static string mainOBBPath;
    private static string patchOBBPath;

    static DownloadObb instance;

    private void Awake()
    {
        instance = this;
    }

    public static bool IsDownloadRequired()
    {
        if (Application.isEditor)
            return false;

        expansionFilePath = GooglePlayDownloader.GetExpansionFilePath();
        if (expansionFilePath != null)
        {
            mainOBBPath = GooglePlayDownloader.GetMainOBBPath(expansionFilePath);
            patchOBBPath = GooglePlayDownloader.GetPatchOBBPath(expansionFilePath);

            // A download is needed when either expansion file is missing; a null storage path
            // returns false instead.
            if (mainOBBPath == null || patchOBBPath == null)
                return true;
        }

        return false;
    }

    public static void Download()
    {
        GooglePlayDownloader.FetchOBB();

        // Coroutines need a live MonoBehaviour, so a DownloadObb must already have run Awake.
        instance.StartCoroutine(instance.WaitForDownload());
    }

    public static float GetDownloadProgress()
    {
        // Reports 0 until WaitForDownload has created the transfer.
        return transfer == null ? 0 : transfer.progress;
    }

    private IEnumerator WaitForDownload()
    {
        while (mainOBBPath == null)
        {
            // Wait for a quarter second.
            yield return new WaitForSeconds(0.25f);
            mainOBBPath = GooglePlayDownloader.GetMainOBBPath(expansionFilePath);
        }

        downloading = true;
        string uri = string.Format(uriFormat, mainOBBPath);
        // Version 0 is the cache key passed for this file.
        transfer = WWW.LoadFromCacheOrDownload(uri, 0);

        yield return transfer;

        if (transfer.error != null)
        {
            // Capture error
            Debug.LogError("WWW error: " + transfer.error);
            Application.Quit();
        }
        else

            Director.AndroidOBBComplete();

        // Reached after both the error and success branches.
        downloading = false;
    }
}
