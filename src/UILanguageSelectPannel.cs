/*
 * Lets the player pick a game language from a list built at load time. ViewDidLoad clones a hidden
 * template row once per language and pairs each clone's button with its language in a map. It
 * labels each clone from buttonText using the same index. A click looks the language up in the
 * map. Picking the active language only hides the panel; a different one is sent to the server,
 * and on success the local language data is reloaded, the caller's callback runs, the game quits
 * and the ladder is flagged for an update.
 */
using msgmodel;
using System;
using System.Collections.Generic;
using UnityEngine;
using obneto.game.tcp.pro;

namespace obneto.game
{
    /// <summary>
    /// 选择玩家语言的面板
    /// </summary>
    public class UILanguageSelectPannel : UICtrl
    {
        /// <summary>
        /// This array is read by loop position here and by the integer value of Const.Language in
        /// UISetting, so its order must match langs and the language enum values.
        /// </summary>
        public static string[] buttonText = new string[] { "简体中文", "英 文" };

        /// <summary>
        /// UISetting sets this callback to rewrite its language label, and it runs only after the
        /// server confirms the change.
        /// </summary>
        public Action callback;
        /// <summary>
        /// The keys are the button objects of the cloned rows, which lets one shared click handler
        /// find out which language was chosen.
        /// </summary>
        Dictionary<GameObject, GMLanguageType> map;

        public UILanguageSelectPannel()
        {

        }

        public static UILanguageSelectPannel Create()
        {
            UILanguageSelectPannel ctrl = UICtrl.Create<UILanguageSelectPannel>("ui/setting/ui_tanchu_xuanzeyuyan");
            ctrl.touchSideRemoveSelf = true;
            return ctrl;
        }

        public override void ViewDidLoad()
        {
            map = new Dictionary<GameObject, GMLanguageType>();
            GMLanguageType[] langs = new GMLanguageType[]
            {
               GMLanguageType.Chinese,
               GMLanguageType.English,
            };
            UserProfile up = UserManager.GetUserProfile();

            UIEventListener.Get(Find("anim/an_quxiao").gameObject).onClick = ButtonCloseClick;
            UIGrid langGrid = Find("anim/scrollview/scrollview/grid").GetComponent<UIGrid>();
            Transform langItem = langGrid.transform.Find("item");
            for (int i = 0; i < langs.Length; i++)
            {
                // Each language gets a clone of the template row under the grid, and the template
                // is hidden after the loop so that only the clones are visible.
                Transform t = Pools.InstantiateUI(langItem, langGrid.transform);
                map.Add(t.Find("butn").gameObject, langs[i]);
                t.Find("txt").GetComponent<UILabel>().text = LanguageUtil.GetText(buttonText[i]);
                UIEventListener.Get(t.Find("butn").gameObject).onClick = ButtonLangClick;
                t.gameObject.SetActive(true);
            }
            langItem.gameObject.SetActive(false);
            // Repositioning lays out the clones that were just activated.
            langGrid.Reposition();
        }

        void ButtonLangClick(GameObject go)
        {
            // Only buttons registered in the loop get this handler, so the lookup always finds its
            // key.
            ChangeLanguage(map[go]);
        }

        void ChangeLanguage(GMLanguageType type)
        {
            // Choosing the language that is already active skips the server call entirely.
            if (Const.Language == type)
            {
                this.Hide();
                return;
            }
            GTCPMessage.CreatMsg(new CSUpdateLanguage()
            {
                player_guid = UserManager.GetUserProfile().player_guid,
                lang = type
            }, new SCUpdateLanguage(), true,
            (GTCPMessage scMsg) =>
            {
                SCUpdateLanguage rev = (SCUpdateLanguage)scMsg.GetSCProtoB();
                // Any result other than Success only writes an error log, and the panel stays
                // open.
                if (rev.code == ResultCode.Success)
                {
                    // The data is reloaded before the callback runs, so the callback sees the
                    // reloaded language data.
                    LanguageUtil.UpdateLocallangdata();
                    Debug.Log(string.Format("更换语言成功，当前玩家语言版本{0}", UserManager.GetUserProfile().lang));
                    if (callback != null)
                        callback.Invoke();
                    Manager.QuitGame();
                    UIMain.NeedUpdateLadder = true;
                    this.Hide();
                }
                else
                {
                    Debug.LogError(string.Format("更换语言失败，当前玩家语言版本{0}", UserManager.GetUserProfile().lang));
                }
            }).SendMessage();
        }

        void UpdateAllChirld()
        {
            // Passing true includes inactive children, so hidden widgets are refreshed as well.
            IULocalize[] localizes = Manager.curUI.uiroot.transform.GetComponentsInChildren<IULocalize>(true);
            for (int i = 0; i < localizes.Length; i++)
            {
                localizes[i].DoRefreshLocalize();
            }
        }

        public void ButtonCloseClick(GameObject go)
        {
            this.Hide();
        }
    }
}
