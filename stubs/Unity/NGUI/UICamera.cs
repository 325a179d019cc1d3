// Stand-in for NGUI's UICamera: the touch state and the input entry (Click, Press, Drag on a GameObject), delivered as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public GameObject pressed;
        public bool dragStarted;
    }

    // the one finger the Player and the tests touch with
    public const int touchId = 0;

    public static UICamera current;
    public static int currentTouchID = -100;
    public static MouseOrTouch currentTouch;
    public static Vector2 lastEventPosition;

    private static readonly List<UICamera> _list = new List<UICamera>();
    private static readonly Dictionary<int, MouseOrTouch> _touches = new Dictionary<int, MouseOrTouch>();
    private static GameObject _touched;

    void OnEnable() { _list.Add(this); }
    void OnDisable() { _list.Remove(this); }

    // the camera of the first active UICamera; with none in the scene, one is made that maps a UI unit to a pixel
    public static Camera currentCamera
    {
        get
        {
            UICamera ui = Find();
            if (ui == null)
            {
                GameObject go = new GameObject("UICamera");
                Camera cam = go.AddComponent<Camera>();
                cam.orthographic = true;
                cam.orthographicSize = Screen.height / 2f;
                Object.DontDestroyOnLoad(go);
                ui = go.AddComponent<UICamera>();
            }
            return ui.GetComponent<Camera>();
        }
    }

    private static UICamera Find()
    {
        _list.RemoveAll(c => !c);
        foreach (UICamera c in _list)
            if (c.GetComponent<Camera>() != null) return c;
        return null;
    }

    public static MouseOrTouch GetTouch(int id, bool createIfMissing = false)
    {
        MouseOrTouch touch;
        if (!_touches.TryGetValue(id, out touch) && createIfMissing)
        {
            touch = new MouseOrTouch();
            _touches[id] = touch;
        }
        return touch;
    }

    // a disabled collider, a disabled UIButton or an inactive object takes no touch
    private static bool Accepts(GameObject go)
    {
        if (!go || !go.activeInHierarchy) return false;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled) return false;
        UIButton btn = go.GetComponent<UIButton>();
        return btn == null || btn.isEnabled;
    }

    private static void Notify(GameObject go, string message, object arg)
    {
        if (go && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }

    private static void Begin()
    {
        current = currentCamera.GetComponent<UICamera>();
        currentTouchID = touchId;
        currentTouch = GetTouch(touchId, true);
    }

    private static void End()
    {
        current = null;
        currentTouch = null;
        currentTouchID = -100;
    }

    // NGUI gives a touch to the topmost collider under the finger: an enabled full-screen widget collider on a higher
    // panel (a modal layer: a screen's swallow background, a lock) takes a touch aimed at what lies below it
    private static GameObject Hit(GameObject go)
    {
        GameObject top = go;
        int topDepth = PanelDepth(go);
        if (topDepth == int.MinValue) return go;
        foreach (Collider col in Object.FindObjectsOfType<Collider>())
        {
            UIWidget w = col.GetComponent<UIWidget>();
            if (!col.enabled || w == null || col.gameObject == go) continue;
            int d = PanelDepth(col.gameObject);
            if (d > topDepth && FullScreen(w))
            {
                top = col.gameObject;
                topDepth = d;
            }
        }
        return top;
    }

    // a panel inside another draws above it, so an object is as high as its highest panel
    private static int PanelDepth(GameObject go)
    {
        int d = int.MinValue;
        foreach (UIPanel p in go.GetComponentsInParent<UIPanel>(true))
            if (p.depth > d) d = p.depth;
        return d;
    }

    private static bool FullScreen(UIWidget w)
    {
        Camera cam = currentCamera;
        Vector3 s = w.transform.lossyScale;
        Vector3 half = new Vector3(w.width * s.x / 2f, w.height * s.y / 2f, 0f);
        Vector3 a = cam.WorldToScreenPoint(w.transform.position - half);
        Vector3 b = cam.WorldToScreenPoint(w.transform.position + half);
        return a.x <= 0f && a.y <= 0f && b.x >= Screen.width && b.y >= Screen.height;
    }

    public static void Click(GameObject go)
    {
        if (!Accepts(go)) return;
        Press(go, true);
        Press(go, false);
    }

    // the finger goes down on go (or on a modal layer above it) or comes up from it
    public static void Press(GameObject go, bool pressed)
    {
        MouseOrTouch touch = GetTouch(touchId, true);
        if (pressed)
        {
            if (touch.pressed != null) Press(_touched, false);
            if (!Accepts(go)) return;
            GameObject hit = Hit(go);
            Begin();
            touch.pos = currentCamera.WorldToScreenPoint(go.transform.position);
            touch.pressed = hit;
            touch.dragStarted = false;
            _touched = go;
            lastEventPosition = touch.pos;
            Notify(hit, "OnPress", true);
            End();
            return;
        }
        if (touch.pressed == null || go != _touched) return;
        GameObject held = touch.pressed;
        Begin();
        lastEventPosition = touch.pos;
        bool dragged = touch.dragStarted;
        touch.pressed = null;
        touch.dragStarted = false;
        _touched = null;
        if (dragged) Notify(held, "OnDragEnd", null);
        Notify(held, "OnPress", false);
        if (!dragged) Notify(held, "OnClick", null);
        End();
    }

    // moves the finger by delta (screen pixels), putting it down on go first if it is not there; Press(go, false) lifts it
    public static void Drag(GameObject go, Vector2 delta)
    {
        MouseOrTouch touch = GetTouch(touchId, true);
        if (touch.pressed == null || go != _touched)
        {
            Press(go, true);
            if (touch.pressed == null) return;
        }
        GameObject held = touch.pressed;
        Begin();
        // the drag starts where the finger is, then the finger moves
        if (!touch.dragStarted)
        {
            touch.dragStarted = true;
            Notify(held, "OnDragStart", null);
        }
        touch.pos += delta;
        lastEventPosition = touch.pos;
        Notify(held, "OnDrag", delta);
        End();
    }
}
