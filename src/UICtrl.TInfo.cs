/*
 * Sets _info to the TInfo component on the view's own root object, not on its children.
 */
using UnityEngine;

namespace obneto.game
{
    // 界面的根节点带 TInfo 组件 (绑定的节点)
    public class UICtrl<TInfo> : UICtrl where TInfo : MonoBehaviour
    {
        protected TInfo _info;

        protected override void BindInfo()
        {
            _info = GetComponent<TInfo>();
        }
    }
}
