/*
 * Base component for NGUI screens. Create loads a prefab through Bundle and instantiates it
 * inactive under the current UI root. It then adds the controller and calls BindInfo and OnCtor.
 * Show activates the screen, gives it a panel depth, adds a full-screen click catcher, registers
 * it with Manager.curUI and runs ViewDidLoad the first time. Hide is one-way: it marks the screen
 * closed, unregisters it, fires the hide hooks and destroys the object, and Show does nothing
 * after that.
 */
using System;
using UnityEngine;

namespace obneto.game
{
    // 界面: 挂在界面根节点上的组件, Create 创建在 Manager.curUI 下, 第一次 Show 时加载
    public class UICtrl : MonoBehaviour
    {
        /// <summary>
        /// ApplyDepth puts each value in its own band starting at (value + 1) * 1000, so later
        /// members always draw above earlier ones.
        /// </summary>
        public enum DepthType
        {
            Normal,
            Script,
            Notice,
            Waiting,
            Message,
            Lock,
        }

        public const DepthType Notice = DepthType.Notice;
        const int DepthStep = 1000;
        /// <summary>
        /// Shared by all screens and incremented on every ApplyDepth, so the screen shown most
        /// recently sits on top within its band.
        /// </summary>
        static int _depthCount;

        public bool swallowTouch = true;
        public bool touchSideRemoveSelf;
        public Action onAnimShowStart;
        public Action onAnimHideFinish;
        protected GameObject _swallowGo;

        DepthType _depthType;
        bool _loaded;
        bool _closed;

        public DepthType depthType
        {
            get { return _depthType; }
            set
            {
                _depthType = value;
                // An inactive screen gets its depth later, when Show calls ApplyDepth.
                if (gameObject.activeSelf)
                {
                    ApplyDepth();
                }
            }
        }

        public bool active
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        /// <summary>
        /// Adds a UIPanel when the prefab has none, so ApplyDepth always has a panel to set.
        /// </summary>
        public UIPanel panel
        {
            get
            {
                var p = GetComponent<UIPanel>();
                if (!p)
                {
                    p = gameObject.AddComponent<UIPanel>();
                }
                return p;
            }
        }

        public static T Create<T>(string path) where T : UICtrl
        {
            return Create<T>(path, null);
        }

        public static T Create<T>(AssetName asset) where T : UICtrl
        {
            return Create<T>(null, asset);
        }

        static T Create<T>(string bundle, AssetName asset) where T : UICtrl
        {
            var prefab = Bundle.Get(bundle, asset) as GameObject;
            if (!prefab)
            {
                Debug.LogError("ui not found: " + Bundle.ToString(bundle, asset));
                return null;
            }
            var ui = Manager.curUI;
            var go = Instantiate(prefab, ui ? ui.uitrans : null);
            go.name = prefab.name;
            // The screen stays hidden until Show is called.
            go.SetActive(false);
            var ctrl = go.AddComponent<T>();
            ctrl.BindInfo();
            ctrl.OnCtor(Bundle.ToString(bundle, asset));
            return ctrl;
        }

        protected virtual void BindInfo()
        {
        }

        public virtual void OnCtor(string path)
        {
        }

        public virtual void ViewDidLoad()
        {
        }

        public virtual void AnimHideFinish()
        {
        }

        public virtual void ButtonSideClick(GameObject go)
        {
            if (touchSideRemoveSelf)
            {
                Hide();
            }
        }

        public void Show()
        {
            // A hidden screen has been destroyed, so a closed controller can't be shown again.
            if (_closed)
            {
                return;
            }
            gameObject.SetActive(true);
            ApplyDepth();
            if (swallowTouch && !_swallowGo)
            {
                CreateSwallow();
            }
            if (Manager.curUI)
            {
                Manager.curUI.Add(this);
            }
            if (!_loaded)
            {
                _loaded = true;
                ViewDidLoad();
            }
            if (onAnimShowStart != null)
            {
                onAnimShowStart();
            }
        }

        public virtual void Hide()
        {
            // !this catches a controller whose object Unity has already destroyed; _closed turns
            // repeated Hide calls into no-ops.
            if (_closed || !this)
            {
                return;
            }
            _closed = true;
            gameObject.SetActive(false);
            Closed();
            Destroy(gameObject);
        }

        protected void Closed()
        {
            if (Manager.curUI)
            {
                Manager.curUI.Remove(this);
            }
            AnimHideFinish();
            var cb = onAnimHideFinish;
            if (cb != null)
            {
                cb();
            }
        }

        public Transform Find(string path)
        {
            // Trailing slashes are trimmed before Transform.Find.
            return transform.Find(path.TrimEnd('/'));
        }

        public T Find<T>(string path) where T : Component
        {
            var t = Find(path);
            return t ? t.GetComponent<T>() : null;
        }

        void ApplyDepth()
        {
            // Example: Notice (2) with the counter reaching 1005 gives 3 * 1000 + 1005 % 1000 =
            // 3005. The modulo keeps the offset below the start of the next band.
            panel.depth = ((int)_depthType + 1) * DepthStep + (++_depthCount % DepthStep);
        }

        void CreateSwallow()
        {
            var go = new GameObject("swallow");
            go.layer = gameObject.layer;
            var t = go.transform;
            t.SetParent(transform, false);
            // As first sibling with depth -1, the catcher lies under the screen's own widgets and
            // only gets clicks that miss them; those go to ButtonSideClick.
            t.SetAsFirstSibling();
            var widget = go.AddComponent<UIWidget>();
            widget.SetDimensions(UI.screenWidth, UI.screenHeight);
            widget.depth = -1;
            var collider = go.AddComponent<BoxCollider>();
            collider.isTrigger = true;
            collider.size = new Vector3(UI.screenWidth, UI.screenHeight);
            UIEventListener.Get(go).onClick = ButtonSideClick;
            _swallowGo = go;
        }
    }
}
