/*
 * One entry in a UILSSiwang2 pick list: it shows an icon and level text and, when clicked, passes
 * its userData to the callback given to SetCallback.
 */
using UnityEngine;
using System;

namespace obneto.game.ls
{
    public class UILSSiwang2Unit : MonoBehaviour
    {
        public UISprite icon;
        public UILabel level;
        public GameObject button;
        public UIGuideButton guideButton;
        [NonSerialized]
        public object userData;

        public void SetCallback(Action<object> callback)
        {
            var uiEvent = UIEventListener.Get(button, true);
            // userData is read when the click happens, not when the callback is set.
            uiEvent.onClick = (go) => { callback(userData); };
        }
    }
}
