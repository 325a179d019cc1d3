// Stand-in for NGUI's UIScrollView: a drag on it moves its panel's content; ResetPosition scrolls back to the start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }

    public Movement movement = Movement.Horizontal;
    private bool _pressed;
    private bool _dragStarted;
    private bool _startKept;
    private Vector3 _startPos;
    private Vector2 _startClip;

    public bool isDragging => _pressed && _dragStarted;

    public UIPanel panel
    {
        get
        {
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p : gameObject.AddComponent<UIPanel>();
        }
    }

    private void KeepStart()
    {
        if (_startKept) return;
        _startKept = true;
        _startPos = transform.localPosition;
        _startClip = panel.clipOffset;
    }

    void Awake() { KeepStart(); }

    void OnPress(bool pressed)
    {
        _pressed = pressed;
        if (!pressed) _dragStarted = false;
    }

    void OnDragStart() { _dragStarted = true; }

    /// <summary>
    /// The content moves one to one with the delta, without the momentum or the spring back within
    /// bounds that NGUI's scroll view adds.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        if (movement == Movement.Horizontal) delta.y = 0f;
        else if (movement == Movement.Vertical) delta.x = 0f;
        MoveRelative(new Vector3(delta.x, delta.y, 0f));
    }

    public void MoveRelative(Vector3 relative)
    {
        KeepStart();
        transform.localPosition += relative;
        UIPanel p = panel;
        p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
    }

    public void ResetPosition()
    {
        KeepStart();
        transform.localPosition = _startPos;
        panel.clipOffset = _startClip;
    }
}
