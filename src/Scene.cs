using System.Collections;
using UnityEngine;

namespace obneto.game
{
    // a scene class: made by Manager.LoadLevel on the scene's root object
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
