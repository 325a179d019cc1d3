// Stand-in for Unity's Shader: only a name (nothing is rendered).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!_shaders.TryGetValue(name, out Shader s)) _shaders[name] = s = new Shader { name = name };
            return s;
        }
    }
}
