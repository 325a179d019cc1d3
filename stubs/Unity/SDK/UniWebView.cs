// Stand-in for the UniWebView plug-in: only named by the game (a web view is never opened here).
using UnityEngine;

public class UniWebView : MonoBehaviour
{
}
