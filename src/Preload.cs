/*
 * Collects pack names and single assets. loadAsyncCo then loads the assets one per frame through
 * Bundle.Get, optionally logging ones not found and reporting progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace obneto.game
{
    // 包只记日志; 单个资源先加载, 缺的在场景运行前就能看出来
    public class Preload
    {
        readonly List<string> _packs = new List<string>();
        readonly List<AssetName> _assets = new List<AssetName>();

        public void AddPack(string pack, bool all)
        {
            // Pack names are kept unique, and only the asset list is loaded.
            if (!_packs.Contains(pack))
            {
                _packs.Add(pack);
            }
        }

        public void AddPacks(string[] packs)
        {
            for (int i = 0; i < packs.Length; i++)
            {
                AddPack(packs[i], true);
            }
        }

        public void Add(string name)
        {
            _assets.Add(new AssetName(null, name));
        }

        public void Add(AssetName name)
        {
            _assets.Add(name);
        }

        public IEnumerator loadAsyncCo(Action<float> onProgress, bool log)
        {
            int count = _assets.Count;
            for (int i = 0; i < count; i++)
            {
                var asset = _assets[i];
                // A null bundle means the name is the whole path; otherwise the path is
                // bundle/name.
                var path = asset.bundle == null ? asset.name : asset.ToString();
                if (!Bundle.Get(path, null) && log)
                {
                    Debug.Log("preload not found: " + path);
                }
                if (onProgress != null)
                {
                    // Progress is (i+1)/(count+1), so three assets report 0.25, 0.5 and 0.75. The
                    // final 1 comes after the loop, and it is all an empty list reports.
                    onProgress((i + 1f) / (count + 1));
                }
                yield return null;
            }
            if (onProgress != null)
            {
                onProgress(1f);
            }
        }
    }
}
