/*
 * Turns a bundle string or an AssetName into a Resources path and loads it, typing audio folders
 * as AudioClip.
 */
using UnityEngine;

namespace obneto.game
{
    // res/<path>.txt: path = asset != null ? asset.bundle + "/" + asset.name : bundle
    public static class Bundle
    {
        /// <summary>
        /// The asset wins over bundle when both are given. An empty asset.bundle yields just the
        /// name, so ("", "x") gives "x", not "/x".
        /// </summary>
        public static string ToPath(string bundle, AssetName asset)
        {
            if (asset == null)
            {
                return bundle;
            }
            return string.IsNullOrEmpty(asset.bundle) ? asset.name : asset.bundle + "/" + asset.name;
        }

        public static Object Get(string bundle, AssetName asset)
        {
            string path = ToPath(bundle, asset);
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            // Paths under music/ or battle/sound/ load as AudioClip and any other path loads as an
            // untyped Object. An empty path returns null without loading.
            if (path.StartsWith("music/") || path.StartsWith("battle/sound/"))
            {
                return Resources.Load<AudioClip>(path);
            }
            return Resources.Load(path);
        }

        public static string ToString(string bundle, AssetName asset)
        {
            return ToPath(bundle, asset);
        }

        public static string ToBundleName(AssetName asset)
        {
            return asset.bundle;
        }

        public static string ToAssetName(AssetName asset)
        {
            return asset.name;
        }
    }
}
