// Stand-in for the Unity engine (UnityEngine TextAsset): text or bytes read from a resource file; see README.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            _bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text => Encoding.UTF8.GetString(_bytes);

        public override string ToString() => text;
    }
}
