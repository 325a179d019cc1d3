using UnityEngine;

namespace obneto.game
{
    // a screen whose view root carries its TInfo component (the bound nodes)
    public class UICtrl<TInfo> : UICtrl where TInfo : MonoBehaviour
    {
        protected TInfo _info;

        protected override void BindInfo()
        {
            _info = GetComponent<TInfo>();
        }
    }
}
