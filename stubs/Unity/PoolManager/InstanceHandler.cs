// Stand-in for PoolManager's InstanceHandler: how pools make and destroy instances (Object.Instantiate/Destroy unless a delegate is set).
using UnityEngine;

namespace PathologicalGames
{
    public static class InstanceHandler
    {
        public delegate GameObject InstantiateDelegate(GameObject prefab, Vector3 pos, Quaternion rot);
        public delegate void DestroyDelegate(GameObject instance);

        public static InstantiateDelegate InstantiateDelegates;
        public static DestroyDelegate DestroyDelegates;

        internal static GameObject InstantiatePrefab(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            if (InstantiateDelegates != null) return InstantiateDelegates(prefab, pos, rot);
            return Object.Instantiate(prefab, pos, rot);
        }

        internal static void DestroyInstance(GameObject instance)
        {
            if (DestroyDelegates != null) DestroyDelegates(instance);
            else Object.Destroy(instance);
        }
    }
}
