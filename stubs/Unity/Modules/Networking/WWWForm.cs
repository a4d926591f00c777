// Stand-in for the Unity engine (UnityEngine.Networking): requests handed on to HttpClient, finished on the frame loop; see README.
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly StringBuilder _body = new StringBuilder();

        public byte[] data => Encoding.UTF8.GetBytes(_body.ToString());

        public void AddField(string fieldName, string value)
        {
            if (_body.Length > 0)
                _body.Append('&');
            _body.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value ?? ""));
        }
    }
}
