using System.Collections.Generic;
using UnityEngine;

namespace obneto.game
{
    // the UI root of a scene: screens are made under uitrans; keeps the shown ones
    public class UI : MonoBehaviour
    {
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

        // hides every shown screen but the kept ones
        public void RemoveAllChildren(List<UICtrl> keep)
        {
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
