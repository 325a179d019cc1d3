/*
 * Splits a resource path into a folder part and a final name, and converts both ways between that
 * pair and a plain string.
 */
namespace obneto.game
{
    public class AssetName
    {
        public readonly string bundle;
        public readonly string name;

        public AssetName(string bundle, string name)
        {
            this.bundle = bundle;
            this.name = name;
        }

        public override string ToString()
        {
            return bundle + "/" + name;
        }

        public static implicit operator string(AssetName asset)
        {
            return asset == null ? null : asset.ToString();
        }

        public static implicit operator AssetName(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            // Splits at the last slash: "ui/common/ui_lock" gives bundle "ui/common" and name
            // "ui_lock", while "ui_lock" gives an empty bundle. Null or empty input gives null.
            int i = path.LastIndexOf('/');
            return i < 0 ? new AssetName(string.Empty, path) : new AssetName(path.Substring(0, i), path.Substring(i + 1));
        }
    }
}
