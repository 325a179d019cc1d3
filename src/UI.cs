/*
 * Root component of a scene's UI. Views live under its transform and register in a duplicate-free
 * list, which RemoveAllChildren uses to hide all but a kept set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace obneto.game
{
    // 场景的 UI 根: 界面创建在 uitrans 下; 记录显示中的界面
    public class UI : MonoBehaviour
    {
        /// <summary>
        /// Design resolution in pixels; screenWidthHalf is 667.
        /// </summary>
        public const int screenWidth = 1334;
        public const int screenHeight = 750;
        public const int screenWidthHalf = screenWidth / 2;

        readonly List<UICtrl> _ctrls = new List<UICtrl>();

        public GameObject uiroot
        {
            get { return gameObject; }
        }

        public Transform uitrans
        {
            get { return transform; }
        }

        public void Add(UICtrl ctrl)
        {
            if (!_ctrls.Contains(ctrl))
            {
                _ctrls.Add(ctrl);
            }
        }

        public void Remove(UICtrl ctrl)
        {
            _ctrls.Remove(ctrl);
        }

        // 隐藏除保留的以外所有显示中的界面
        public void RemoveAllChildren(List<UICtrl> keep)
        {
            // Loops over a copy, so Hide calls may change _ctrls without breaking the iteration.
            // Destroyed entries are skipped, and a null keep hides every live view.
            var all = _ctrls.ToArray();
            for (int i = 0; i < all.Length; i++)
            {
                var ctrl = all[i];
                if (ctrl && (keep == null || !keep.Contains(ctrl)))
                {
                    ctrl.Hide();
                }
            }
        }

        public void setProgress(float value, float time)
        {
            if (Manager.loadingObj)
            {
                Manager.loadingObj.SetProgress(value, time);
            }
        }
    }
}
