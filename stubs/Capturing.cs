// Stand-in for the app's Java plug-in <bundleIdentifier>.Capturing, the video encoder that
// AndroidCapture calls through AndroidJavaObject. It encodes no video: each recording is a text file
// in the DCIM folder with one line per captured frame.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    internal class Capturing
    {
        private static string filePath;
        private static List<string> frames;
        private static string size;

        public Capturing(AndroidJavaObject activity, int width, int height) { }

        public static string getDirectoryDCIM()
        {
            return Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "DCIM")).FullName;
        }

        public static bool initCapturing(string name, int quality, int width, int height, int frameRate, int bitRate)
        {
            filePath = Path.Combine(getDirectoryDCIM(), name + ".txt");
            frames = new List<string>();
            size = width + "x" + height;
            return true;
        }

        public static void startCapturing()
        {
            Debug.Log("Capturing: started " + filePath + " at " + size);
        }

        public static void captureFrame(int textureID)
        {
            frames.Add("frame " + frames.Count + " texture " + textureID + " at " + Time.time.ToString("0.000"));
        }

        public void stopCapturing()
        {
            File.WriteAllLines(filePath, frames);
            Debug.Log("Capturing: wrote " + filePath + " with " + frames.Count + " frames");
        }
    }
}
