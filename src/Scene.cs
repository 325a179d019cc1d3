/*
 * Base component for a scene root: it holds the camera, UI, logic and map references and offers
 * empty virtual hooks for subclasses, and by default the OnLoad coroutine ends at once.
 */
using System.Collections;
using UnityEngine;

namespace obneto.game
{
    // 场景类: Manager.LoadLevel 创建在场景根对象上
    public class Scene : MonoBehaviour
    {
        public static Camera cameraMain;

        public Camera camera;
        public UI ui;
        public Logic logic;
        public GameObject map;

        public Transform uitrans
        {
            get { return ui.uitrans; }
        }

        public virtual void BindInfo()
        {
        }

        public virtual void OnCtor()
        {
        }

        public virtual IEnumerator OnLoad()
        {
            yield break;
        }

        public virtual void OnSteup()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }
}
