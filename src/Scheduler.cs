/*
 * Runs coroutines on one hidden host object that is created on first use and kept across scene
 * loads. It also offers a per-scene object that is not kept, so a new one is built on the next
 * access after a load destroys it.
 */
using System.Collections;
using UnityEngine;

namespace obneto.game
{
    // 给不是 MonoBehaviour 的代码跑协程; 跨场景保留
    public class Scheduler : MonoBehaviour
    {
        static Scheduler _instance;
        static GameObject _inScene;

        static Scheduler instance
        {
            get
            {
                if (!_instance)
                {
                    var go = new GameObject("Scheduler");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<Scheduler>();
                }
                return _instance;
            }
        }

        // 当前场景的 GameObject (随场景销毁)
        public static GameObject gameObjectInScene
        {
            get
            {
                if (!_inScene)
                {
                    _inScene = new GameObject("SchedulerInScene");
                }
                return _inScene;
            }
        }

        public static Coroutine StartCoroutin(IEnumerator routine)
        {
            return instance.StartCoroutine(routine);
        }

        /// <summary>
        /// Stops only the coroutine started from this same IEnumerator instance; a freshly created
        /// enumerator matches nothing.
        /// </summary>
        public static void StopCoroutin(IEnumerator routine)
        {
            instance.StopCoroutine(routine);
        }
    }
}
