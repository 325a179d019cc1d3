/*
 * Caches SpawnPool components and prefabs by name in two static dictionaries. Spawning by prefab
 * object records the prefab under prefab.name. That is the only way the by-name overload can find
 * it later; otherwise that overload logs an error and returns null.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

namespace obneto
{
    // 有名字的 SpawnPool, 第一次用时创建 (随场景销毁)
    public static class Pools
    {
        static readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();
        static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        public static SpawnPool GetPool(string name)
        {
            SpawnPool pool;
            // The !pool test uses Unity's destroyed-object check, so a pool destroyed with its
            // scene is replaced by a fresh one under the same name.
            if (!_pools.TryGetValue(name, out pool) || !pool)
            {
                pool = new GameObject(name).AddComponent<SpawnPool>();
                _pools[name] = pool;
            }
            return pool;
        }

        public static Transform Spawn(string poolName, GameObject prefab)
        {
            _prefabs[prefab.name] = prefab;
            return GetPool(poolName).Spawn(prefab.transform);
        }

        public static Transform Spawn(string poolName, string prefabName)
        {
            GameObject prefab;
            if (!_prefabs.TryGetValue(prefabName, out prefab) || !prefab)
            {
                Debug.LogError("prefab not spawned before: " + prefabName);
                return null;
            }
            return Spawn(poolName, prefab);
        }

        public static void Despawn(string poolName, GameObject go)
        {
            var pool = GetPool(poolName);
            pool.Despawn(go.transform, pool.transform);
        }
    }
}
