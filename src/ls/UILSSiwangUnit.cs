/*
 * Shows one king entry in UILSSiwang. Refresh stores the king, sets the skill icon and replaces
 * the model under point with one spawned from the given pool. The button and the skill icon report
 * clicks and presses back through callbacks.
 */
using UnityEngine;
using System;

namespace obneto.game.ls
{
    public class UILSSiwangUnit : MonoBehaviour
    {
        public GameObject button;
        public Transform point;
        public UISprite jineng;
        public GameObject xuanzhong;

        private obneto.game.model.IKing _iKing;

        public obneto.game.model.IKing iKing
        {
            get
            {
                return _iKing;
            }
        }

        public void Refresh(obneto.game.model.IKing iKing, PathologicalGames.SpawnPool pool, UIPanel panel)
        {
            // The stored king is read back through iKing by the panel's click and press handlers.
            _iKing = iKing;
            jineng.spriteName = iKing.iSkill.icon;
            //清楚之前的
            if (point.childCount > 0)
            {
                // The previous model goes back to the pool before the new one is spawned, so
                // repeated refreshes replace the model instead of stacking.
                Pools.Despawn(pool, point.GetChild(0));
            }
            var modelObject = Pools.Spawn(pool, iKing.prefabPath);
            modelObject.ResetParent(point);
            SetHeroXffectOnUI(modelObject, panel);
        }

        // 改layer 并且 关闭effect
        public static void SetHeroXffectOnUI(Transform trans, UIPanel panel)
        {
            // NGUITools.SetLayer applies layer 5 across the whole hierarchy, and every
            // ParticleSystem object below it is deactivated.
            NGUITools.SetLayer(trans.gameObject, 5);
            var list = trans.GetComponentsInChildren<ParticleSystem>();
            foreach (var p in list)
            {
                p.gameObject.SetActive(false);
            }
        }

        public void SetColor(Color color)
        {
            // Does nothing if Refresh has not yet placed a model under point.
            if(point.childCount > 0)
            {
                point.GetChild(0).gameObject.GetComponent<HeroFields>().colorInUI = color;
            }
        }

        public void SetCallback(Action<UILSSiwangUnit> action)
        {
            var uiEvent = UIEventListener.Get(button, true);
            // This assigns rather than adds, so a later call replaces the earlier handler.
            uiEvent.onClick = (go) => { action(this); };
        }

        public void SetPress(Action<UILSSiwangUnit,bool> action)
        {
            var uiEvent = UIEventListener.Get(jineng.gameObject, true);
            // Press and release both arrive here, with isPress telling them apart.
            uiEvent.onPress = (go,isPress) => { action(this, isPress); };
        }

    }

}
