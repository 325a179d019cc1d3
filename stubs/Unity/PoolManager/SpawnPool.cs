// Stand-in for PoolManager's SpawnPool: spawns instances of prefabs under its transform, reusing despawned ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        private readonly Dictionary<GameObject, List<Transform>> _despawned = new Dictionary<GameObject, List<Transform>>();
        private readonly Dictionary<Transform, GameObject> _prefabOf = new Dictionary<Transform, GameObject>();
        private readonly HashSet<Transform> _spawned = new HashSet<Transform>();

        public Transform Spawn(GameObject prefab) => Spawn(prefab.transform);

        public Transform Spawn(Transform prefab)
        {
            GameObject key = prefab.gameObject;
            List<Transform> free;
            Transform inst = null;
            if (_despawned.TryGetValue(key, out free))
                while (free.Count > 0 && inst == null)
                {
                    inst = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                }
            if (inst == null)
            {
                GameObject go = InstanceHandler.InstantiatePrefab(key, prefab.position, prefab.rotation);
                // Numbers count instances of every prefab in this pool together; PoolManager
                // numbers each prefab's instances separately.
                go.name = key.name + (_prefabOf.Count + 1).ToString("000");
                inst = go.transform;
                _prefabOf[inst] = key;
            }
            inst.SetParent(transform, false);
            inst.gameObject.SetActive(true);
            _spawned.Add(inst);
            return inst;
        }

        public void Despawn(Transform instance) => Despawn(instance, transform);

        public void Despawn(Transform instance, Transform parent)
        {
            if (!instance)
            {
                _spawned.Remove(instance);
                return;
            }
            if (!_spawned.Remove(instance))
            {
                Debug.LogError("SpawnPool " + name + ": " + instance.name + " was not spawned by this pool");
                return;
            }
            instance.gameObject.SetActive(false);
            instance.SetParent(parent, false);
            GameObject prefab = _prefabOf[instance];
            if (!_despawned.TryGetValue(prefab, out List<Transform> free)) _despawned[prefab] = free = new List<Transform>();
            free.Add(instance);
        }

        void OnDestroy()
        {
            foreach (KeyValuePair<Transform, GameObject> p in _prefabOf)
                if (p.Key) InstanceHandler.DestroyInstance(p.Key.gameObject);
        }
    }
}
