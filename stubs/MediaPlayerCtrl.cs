// Stand-in for MediaPlayerCtrl, the plug-in that plays a video file onto a mesh. No video is decoded:
// a loaded file is ready a frame after Load, and a playing one ends after a minute.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public delegate void VideoReady();
    public delegate void VideoEnd();

    public string m_strFileName;
    public VideoReady OnReady;
    public VideoEnd OnEnd;

    private const float length = 60;
    private int loadFrame = -1;
    private float playStart = -1;

    public void Load(string fileName)
    {
        Debug.Log("MediaPlayerCtrl: load " + fileName);
        loadFrame = Time.frameCount;
    }

    public void Play()
    {
        Debug.Log("MediaPlayerCtrl: play " + m_strFileName);
        playStart = Time.time;
    }

    public void Stop()
    {
        Debug.Log("MediaPlayerCtrl: stop " + m_strFileName);
        playStart = -1;
    }

    public void UnLoad()
    {
        Debug.Log("MediaPlayerCtrl: unload " + m_strFileName);
        loadFrame = -1;
    }

    private void Update()
    {
        if (loadFrame >= 0 && Time.frameCount > loadFrame)
        {
            loadFrame = -1;
            if (OnReady != null)
                OnReady();
        }
        if (playStart >= 0 && Time.time - playStart >= length)
        {
            playStart = -1;
            if (OnEnd != null)
                OnEnd();
        }
    }
}
