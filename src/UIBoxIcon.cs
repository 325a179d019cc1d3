/*
 * Hands out box icons by cloning children of one shared view: GetBoxIcon finds the child named for
 * the color, copies it under the given parent through Pools.InstantiateUI and activates the copy.
 */
using UnityEngine;

namespace obneto.game
{
    //UIBoxIcon主要做了一个，就是整合管理Go内存的问题。
    public class UIBoxIcon:UICtrl
    {
        static UIBoxIcon _instance;

        /// <summary>
        /// 获取宝箱图标
        /// </summary>
        public static Transform GetBoxIcon(BoxColor color,Transform parent)
        {
            UIBoxIcon instance = GetInstance;
            string goName = BoxUtil.GetBoxGoName(color);
            Transform boxGo = instance.transform.Find(goName);
            Transform t = Pools.InstantiateUI(boxGo, parent);
            t.gameObject.SetActive(true);
            return t;
        }


        static UIBoxIcon GetInstance
        {
            get {
                // Built on first use and kept in a static field, so every later call clones from
                // the same view.
                if (_instance == null)
                {
                    _instance = UICtrl.Create<UIBoxIcon>("ui/store/ui_boxicon");
                }
                return _instance;
            }
        }
    }
}
