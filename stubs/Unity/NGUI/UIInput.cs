// Stand-in for NGUI's UIInput: holds the typed text and shows it on its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    private string _value = "";

    public string value
    {
        get => _value;
        set
        {
            _value = value ?? "";
            if (label != null) label.text = _value;
        }
    }
}
