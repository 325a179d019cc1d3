using System.Collections;
using UnityEngine;

namespace obneto.game
{
    // runs coroutines for code that is not a MonoBehaviour; lives across scenes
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

        // a GameObject of the current scene (goes with it)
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

        public static void StopCoroutin(IEnumerator routine)
        {
            instance.StopCoroutine(routine);
        }
    }
}
