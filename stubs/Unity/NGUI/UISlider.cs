// Stand-in for NGUI's UISlider: a value from 0 to 1 over a foreground widget; nothing is drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public UIWidget foregroundWidget;
    private float _value = 1f;

    public float value { get => _value; set => _value = Mathf.Clamp01(value); }
}
