// Stand-in for the Unity engine (UnityEngine rendering module): plain holder, draws nothing; see README.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _found = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!_found.TryGetValue(name, out Shader shader) || shader == null)
                _found[name] = shader = new Shader { name = name };
            return shader;
        }
    }
}
