// Stand-in for the Unity engine (UnityEngine.Networking): requests handed on to HttpClient, finished on the frame loop; see README.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : System.IDisposable
    {
        internal byte[] Received;

        public byte[] data => Received;

        public string text => Received == null ? null : Encoding.UTF8.GetString(Received);

        public void Dispose()
        {
        }
    }
}
