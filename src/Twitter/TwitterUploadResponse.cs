/*
 * Serializable reply shapes for the start and end of a chunked media upload.
 */
namespace Twitter
{
    [System.Serializable]
    public class UploadResponseInit
    {
        public string media_id_string;
    }

    [System.Serializable]
    public class UploadResponseFinal
    {
        public string media_id_string;
        public int check_after_secs;
    }
}
