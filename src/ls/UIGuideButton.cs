/*
 * Holds one public guideName string and has no behaviour at runtime.
 */
using UnityEngine;

namespace obneto.game.ls
{
    // 引导按钮标记，引导按 guideName 找按钮
    public class UIGuideButton : MonoBehaviour
    {
        public string guideName;
    }
}
