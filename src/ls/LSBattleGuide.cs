using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 新手引导战斗
    /// </summary>
    public class LSBattleGuide : MonoBehaviour
    {
        public enum GuideType
        {
            弹出战斗死亡界面,
        }

        public static LSBattleGuide instance;

        void Awake()
        {
            instance = this;
            // 引导战斗: 可以战斗, 但自己不会死
            var manager = LSBattleManager.instance;
            manager.guideManagerRunSimulate = true;
            manager.guideCanAttack = true;
            manager.canDamage = true;
            manager.inCtrlCanBeHurt = true;
            manager.inCtrlDamageToOneBlood = true;
        }

        void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        /// <summary>
        /// 额外的引导提示, 每种只提示一次
        /// </summary>
        public void StartExtendGuide(GuideType type)
        {
            string key = "guide_ext_" + (int)type;
            if (Save.GetBool(key, false))
                return;
            Save.SetBool(key, true);
            Save.SaveNow();
            Manager.ShowNewmessage(LSData.Local(type.ToString() + "_提示语"));
        }
    }
}
