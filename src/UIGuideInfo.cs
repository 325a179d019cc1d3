/*
 * References to the nodes of the guide overlay: the helper button placed over the target, the
 * animated finger, and the prompt box variants with their tweens.
 */
using UnityEngine;

namespace obneto.game
{
    // 引导界面的节点
    public class UIGuideInfo : MonoBehaviour
    {
        // 盖在目标按钮上的辅助按钮
        public Transform buttonAssist;
        // 手指
        public Transform shou;
        public Animation shouAnim;
        // 提示框: 默认, 锁定, 四个方向的箭头
        public Transform msg;
        public Transform msgLock;
        public Transform msgPerD;
        public Transform msgPerL;
        public Transform msgPerR;
        public Transform msgPerU;
        public UITweener[] msgTweens;
    }
}
