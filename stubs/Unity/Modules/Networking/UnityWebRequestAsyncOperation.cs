// Stand-in for the Unity engine (UnityEngine.Networking): requests handed on to HttpClient, finished on the frame loop; see README.
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
