/*
 * Loads resources for callers. LoadAssets copies the name list and hands it to a coroutine that
 * waits one frame, loads each asset through Bundle.Get and passes the results array to the
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace obneto.game
{
    public static class Async
    {
        // 加载一个包的资源, 下一帧交给回调
        public static void LoadAssets(string bundle, List<string> assets, Action<UnityEngine.Object[]> callback)
        {
            // Because of the copy, later changes to the caller's list don't alter what is loaded.
            var names = new List<string>(assets);
            Scheduler.StartCoroutin(LoadAssetsCo(bundle, names, callback));
        }

        static IEnumerator LoadAssetsCo(string bundle, List<string> assets, Action<UnityEngine.Object[]> callback)
        {
            yield return null;
            var objs = new UnityEngine.Object[assets.Count];
            for (int i = 0; i < objs.Length; i++)
            {
                // Each slot matches assets[i], and Bundle.ToPath joins the bundle and name into
                // one path.
                objs[i] = Bundle.Get(null, new AssetName(bundle, assets[i]));
            }
            if (callback != null)
            {
                callback(objs);
            }
        }

        public static void UnloadUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }

        public static void SetIconSync(UITexture texture, string path)
        {
            // Unity's bool check skips a null or destroyed texture widget.
            if (texture)
            {
                texture.mainTexture = Resources.Load<Texture2D>(path);
            }
        }
    }
}
