// Stand-in for the Unity engine (UnityEngine.Networking): requests handed on to HttpClient, finished on the frame loop; see README.
namespace UnityEngine.Networking
{
    public class UploadHandler : System.IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public void Dispose()
        {
        }
    }
}
