// Stand-in for Unity's TextAsset: a text file's bytes and text.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this(new byte[0]) { }

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }

        internal TextAsset(byte[] bytes) { _bytes = bytes; }

        public byte[] bytes => _bytes;
        public string text => Encoding.UTF8.GetString(_bytes);
        public override string ToString() => text;
    }
}
