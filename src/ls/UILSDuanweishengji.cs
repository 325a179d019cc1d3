/*
 * A promotion popup. Create stores the old and new ladder entries and star counts. ViewDidLoad
 * fills the last and cur labels from them, plays a sound, and hides the popup when the confirm
 * button is clicked.
 */
using UnityEngine;
using obneto.game.model;
using obneto.game.tcp.pro;

namespace obneto.game.ls
{
    // 段位升级：段位等级提高时显示旧/新段位和星数，确定后关闭
    public class UILSDuanweishengji : UICtrl
    {
        int _lastStar;
        int _curStar;
        ILadder _last;
        ILadder _cur;

        // 段位没有提高时返回 null
        public static UILSDuanweishengji Create(int lastStar, int curStar, ILadder last, ILadder cur)
        {
            // A missing ladder, or a level that is equal or lower, gives no popup, so callers must
            // handle null.
            if (last == null || cur == null || cur.level <= last.level)
                return null;
            var ctrl = UICtrl.Create<UILSDuanweishengji>(BattleLSScene.ui_duanweishengji);
            ctrl._lastStar = lastStar;
            ctrl._curStar = curStar;
            ctrl._last = last;
            ctrl._cur = cur;
            return ctrl;
        }

        public override void ViewDidLoad()
        {
            // ViewDidLoad reads fields that Create assigns, so the view must not load before they
            // are set.
            Find<UILabel>("anim/last/name").text = LanguageUtil.GetText(_last.name);
            Find<UILabel>("anim/last/star").text = "x" + _lastStar;
            Find<UILabel>("anim/cur/name").text = LanguageUtil.GetText(_cur.name);
            Find<UILabel>("anim/cur/star").text = "x" + _curStar;
            UIEventListener.Get(Find("anim/queding").gameObject).onClick = go => Hide();
            Pools.SpawnSound(BattleLSScene.sound_zd_duanweishengji);
        }
    }
}
