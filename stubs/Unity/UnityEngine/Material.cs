// Stand-in for Unity's Material: holds its shader, texture, colour and named properties; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        /// <summary>
        /// Unity's color is the main colour property, which GetColor also reads; here this field
        /// stays apart from the named colours.
        /// </summary>
        public Color color = Color.white;

        private Dictionary<string, float> _floats = new Dictionary<string, float>();
        private Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            color = source.color;
            _floats = new Dictionary<string, float>(source._floats);
            _colors = new Dictionary<string, Color>(source._colors);
        }

        private Material() { }

        internal override Object CloneAsset() => new Material(this);

        public void SetFloat(string propertyName, float value) => _floats[propertyName] = value;
        public void SetColor(string propertyName, Color value) => _colors[propertyName] = value;
        public Color GetColor(string propertyName) => _colors.TryGetValue(propertyName, out Color v) ? v : default;
    }
}
