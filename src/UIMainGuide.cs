/*
 * Runs a scripted, step-by-step tutorial on the main menu through a single overlay instance.
 * OnEvent starts a coroutine that chooses a stage from the player's stored guide value and ladder
 * progress. It then walks that stage's steps. Most steps look up a registered UI object by lock
 * name, show a highlighted copy of it with a localized message, and wait until HideMessage
 * completes the step's wait object. That happens either from a background tap or from the assist
 * button placed over the target. The singleton, the cached user profile and the static counters
 * are shared by every static method, so Create or OnEvent must run before the Action helpers are
 * used.
 */
using obneto.game.tcp.pro;
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using obneto.game.tcp;
using obneto.game.model;
using obneto.game.ls;
using msgmodel;

namespace obneto.game
{
    /// <summary>
    /// The singleton is created by Create, and the static helpers reach its view and its _info
    /// through _instance.
    /// </summary>
    public class UIMainGuide : UICtrl<UIMainGuideInfo>
    {
        #region 外部变量

        /// <summary>
        /// ActionStartGuide sets this flag and ActionEndGuide clears it; while it is true, OnEvent
        /// returns at once and does not start a second guide coroutine.
        /// </summary>
        public static bool IsGuiding;

        /// <summary>
        /// Starting value of GuideAutoloopTimer, so the first DoGuide pass lowers the counter from
        /// 1 to 0.
        /// </summary>
        const int GuideAutoloopMax = 1; //引导循环最大值
        #endregion
        //===============================================
        #region 内部变量
        GameObject bgGo;
        /// <summary>
        /// Most static helpers assume this instance exists; only GetGOByLockname and ActionEndGuide
        /// test it for null.
        /// </summary>
        static UIMainGuide _instance;
        /// <summary>
        /// Profile cached from UserManager by Create and ActionUploadGuidevar; the Var_ properties
        /// read and write guide and ladder state through it.
        /// </summary>
        static UserProfile user;
        /// <summary>
        /// Maps a lock name to the scene object registered under it by ActionCollectGameobject; a
        /// later registration under the same name replaces the earlier one.
        /// </summary>
        Dictionary<string, GameObject> lockDic;
        /// <summary>
        /// The real button of the current locked step and the onClick handler it had when
        /// ActionSetButtonLocker captured it; ButtonUIOnclick calls that handler on this object and
        /// then clears both.
        /// </summary>
        GameObject UIButton;
        UIEventListener.VoidDelegate UIButtonOnclick;
        #endregion

        #region 异步操作
        //Async
        AsyncOperation _showMessageAsync;
        /// <summary>
        /// Pending waits: _showMessageAsync belongs to target-based steps and _showMsglockerAsync
        /// to ActionShowMesLock; HideMessage completes and clears whichever is set.
        /// </summary>
        AsyncOperation _showMsglockerAsync;
        #endregion

        #region Redef

        #region enum

        /// <summary>
        /// 进入主界面
        /// </summary>
        public const int Event_EnterMainScenes = 0;
        /// <summary>
        /// 进入战斗模式
        /// </summary>
        public const int Event_EnterBattleScenes = 1;
        /// <summary>
        /// 打开商店
        /// </summary>
        public const int Event_OpenStore = 2;
        /// <summary>
        /// 进入第战线引导战斗
        /// </summary>
        public const int Event_EnterGuideBattleScenes = 3;

        /// <summary>
        /// 无引导
        /// </summary>
        public const int Var_NoGuide = 0;
        /// <summary>
        /// 第一次战斗
        /// </summary>
        public const int Var_FirstBattle = 1;
        /// <summary>
        /// 第一次起名字
        /// </summary>
        public const int Var_FirstSetname = 2;
        /// <summary>
        /// 第一次买骑士
        /// </summary>
        public const int Var_FirstBuyKing = 3;
        /// <summary>
        /// 第一次买法师
        /// </summary>
        public const int Var_FirstBuyMage = 4;
        /// <summary>
        /// 第一次进团战
        /// </summary>
        public const int Var_FirstTeamBattle = 5;
        /// <summary>
        /// 第一次进生存
        /// </summary>
        public const int Var_FirstSurvival = 6;
        #endregion
        #endregion

        #region MonoBehaviours
        public UIMainGuide()
        {
        }
        /// <summary>
        /// 创建公用面板
        /// </summary>
        /// <returns></returns>
        public static UIMainGuide Create()
        {
            // Only the first call loads the prefab, sets the depth type and caches the di child as
            // the backdrop that ActionHideBG and ActionShowBG toggle.
            if (_instance == null)
            {
                _instance = UICtrl.Create<UIMainGuide>("ui/main/ui_main_guide");
                _instance.depthType = UICtrl.DepthType.Script;
                _instance.bgGo = _instance.transform.Find("di").gameObject;

            }
            // The profile is read again on every call, even when the instance already exists, so a
            // profile that UserManager has replaced since the last call is picked up.
            user = UserManager.GetUserProfile();
            return _instance;
        }

        public override void OnCtor(string path)
        {
            base.OnCtor(path);
            // The registry starts empty; lockers are added later by ActionCollectGameobject.
            lockDic = new Dictionary<string, GameObject>();
            

        }
        public override void ViewDidLoad()
        {
            // Taps on the base class's swallow layer go to OnBgClick, which dismisses a step only
            // when touchSideRemoveSelf allows it; taps on the assist button go to ButtonUIOnclick,
            // which forwards them to the highlighted real button.
            UIEventListener bgListener = UIEventListener.Get(_swallowGo, true);
            bgListener.onClick = OnBgClick;
            var t = _info.buttonAssist;
            UIEventListener assistListener = UIEventListener.Get(t.gameObject, true);
            assistListener.onClick = ButtonUIOnclick;

        }


        /// <summary>
        /// During ActionSetButtonLocker steps touchSideRemoveSelf is false, so background taps are
        /// ignored and the player must press the highlighted button; otherwise a tap ends the
        /// pending wait through HideMessage.
        /// </summary>
        static void OnBgClick(GameObject go)
        {
            if (!_instance.touchSideRemoveSelf)
            {
                return;
            }
            if (_instance._showMessageAsync != null)
            {
                _instance.HideMessage();
            }
            if (_instance._showMsglockerAsync != null)
            {
                _instance.HideMessage();
            }
        }
        #endregion

        #region 公共函数
        /// <summary>
        /// 开启指引
        /// </summary>
        public static void ActionStartGuide()
        {
            // Marks the guide as active, makes sure the singleton exists and shows it; OnEvent
            // then starts its coroutine on that instance.
            IsGuiding = true;
            UIMainGuide.Create();
            _instance.Show();
            
        }
        /// <summary>
        /// 结束指引
        /// </summary>
        public static void ActionEndGuide()
        {
            // A positive counter means a step ran in the current DoGuide pass and another pass
            // follows, so the guide stays open. Otherwise the counter is reset to 1, the guide is
            // marked finished and the overlay is hidden.
            if (GuideAutoloopTimer > 0)
                return;
            GuideAutoloopTimer = 1;
            IsGuiding = false;
            if (_instance == null) return;
            _instance.Hide();
        }
        /// <summary>
        /// 用户PVp模式的游戏的次数
        /// </summary>
        public static int VarUserPVPTimes
        {
            // Reads the cached profile, which Create sets.
            get { return user.pvpTimes; }
        }
        /// <summary>
        /// 为了隐藏太阳，目前手动操作
        /// </summary>
        public static void ActionHideBG()
        {
            // Only the di backdrop changes; the highlight and the message panels stay as they are.
            _instance.bgGo.SetActive(false);
        }
        /// <summary>
        /// 显示太阳
        /// </summary>
        public static void ActionShowBG()
        {
            _instance.bgGo.SetActive(true);
        }
        /// <summary>
        /// 可运行的锁的方式
        /// </summary>
        /// <param name="name"></param>
        /// <param name="msg"></param>
        /// <param name="hor"></param>
        /// <param name="ver"></param>
        /// <param name="msgType"></param>
        public static IEnumerator ActionSetButtonLocker(string name,string msg, Anchor hor, Anchor ver,MsgType msgType=MsgType.Msg_Default)
        {
            // Background taps are turned off, so only the assist button over the target can end
            // this step.
            _instance.touchSideRemoveSelf = false;
            // Null when the name was never registered or the instance is missing; the step then
            // logs, ends without waiting and leaves GuideAutoloopTimer unchanged.
            GameObject buttonGo = GetGOByLockname(name);
            if (buttonGo == null)
            {
                Debug.LogError("guide go not found:"+name);
                yield break;
            }
            // Shows the finger on the target and puts a non-interactive copy of it in
            // cloneTransform; this also sizes buttonAssist to the copy's collider widget.
            SetGOLockname(buttonGo, true);
            if (!string.IsNullOrEmpty(msg))
            {
                SetMessage(_instance._info, buttonGo, msg, hor, ver, msgType);
            }
            
            // The assist button is placed exactly over the target, so a tap there reaches
            // ButtonUIOnclick.
            _instance._info.buttonAssist.position = buttonGo.transform.position;
            _instance._info.buttonAssist.gameObject.SetActive(true);
            GameObject clickBut = buttonGo;
            // NGUI click listeners belong on the object that has the collider, so when the locker
            // object has none, the collider found in its children is used.
            if (clickBut.GetComponent<BoxCollider>() == null)
            {
                clickBut = clickBut.transform.GetComponentInChildren<BoxCollider>().gameObject;
            }
            // The current onClick is saved, not replaced; ButtonUIOnclick calls it later so the
            // real button's action still runs.
            _instance.UIButtonOnclick = UIEventListener.Get(clickBut, true).onClick;
            _instance.UIButton = clickBut;

            // Each step gets a new wait object, and HideMessage completes it with SetDone, which
            // ends the yield below.
            _instance._showMessageAsync = new AsyncOperation();
            // A counter of 1 makes DoGuide run another pass after this stage and stops
            // ActionEndGuide from closing the overlay mid-stage.
            GuideAutoloopTimer = 1;//真强制等待
            yield return _instance._showMessageAsync;
            yield break;
        }
       
        /// <summary>
        /// 只显示说明
        /// </summary>
        /// <param name="name"></param>
        /// <param name="msg"></param>
        /// <param name="hor"></param>
        /// <param name="ver"></param>
        /// <returns></returns>
        public static IEnumerator ActionShowDescription(string name, string msg, Anchor hor, Anchor ver, MsgType msgType = MsgType.Msg_Default)
        {
            // Unlike ActionSetButtonLocker, a background tap ends this step, no finger is shown
            // and buttonAssist is not moved, so the target is only highlighted.
            _instance.touchSideRemoveSelf = true;
            GameObject go = GetGOByLockname(name);
            if (go == null)
            {
                Debug.LogError("guide go not found:" + name);
                yield break;
            }
            // The copy is shown without the finger; the lookup failure behaves as in
            // ActionSetButtonLocker, logging and returning before the counter is set.
            SetGOLockname(go, false);
            if (!string.IsNullOrEmpty(msg))
            {
                SetMessage(_instance._info, go, msg, hor, ver, msgType);
            }
            GuideAutoloopTimer = 1;
            _instance._showMessageAsync = new AsyncOperation();
            yield return _instance._showMessageAsync;
            yield break;
        }

        /// <summary>
        /// 显示只显示解锁
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static IEnumerator ActionShowMesLock(string msg)
        {
            // With empty text SetMsgLock is skipped, but the step still sets the counter and waits
            // for a background tap.
            if (!string.IsNullOrEmpty(msg))
            {
                _instance.SetMsgLock(msg);
            }
            _instance.touchSideRemoveSelf = true;
            GuideAutoloopTimer = 1;
            // Uses the separate locker wait, which OnBgClick and HideMessage also complete.
            _instance._showMsglockerAsync = new AsyncOperation();
            yield return _instance._showMsglockerAsync;
            yield break;
        }
        /// <summary>
        /// 显示锁定内容
        /// </summary>
        /// <param name="msg"></param>
        public void SetMsgLock(string msg)
        {
            // msg is a key, and the text shown comes from LanguageUtil.GetText; only the lock
            // panel stays visible, and the default and arrow panels are hidden.
            _info.msgLock.Find("txt").GetComponent<UILabel>().text = LanguageUtil.GetText(msg);
            _info.msgLock.gameObject.SetActive(true);
            _info.msg.gameObject.SetActive(false);
            _info.msgPerD.gameObject.SetActive(false);
            _info.msgPerU.gameObject.SetActive(false);
            _info.msgPerL.gameObject.SetActive(false);
            _info.msgPerR.gameObject.SetActive(false);
        }

        /// <summary>
        /// 隐藏消息
        /// </summary>
        public void HideMessage()
        {
            // Removes the highlighted copy, then completes both waits so that whichever step is
            // blocked can continue.
            ClearClonegameobject();

            if (_showMessageAsync != null)
            {
                _showMessageAsync.SetDone();
                _showMessageAsync = null;
            }

            if (_showMsglockerAsync != null)
            {
                _showMsglockerAsync.SetDone();
                _showMsglockerAsync = null;
            }

            // All six message panels are hidden, including the one SetMessage or SetMsgLock made
            // visible.
            _info.msg.gameObject.SetActive(false);
            _info.msgLock.gameObject.SetActive(false);
            _info.msgPerD.gameObject.SetActive(false);
            _info.msgPerL.gameObject.SetActive(false);
            _info.msgPerR.gameObject.SetActive(false);
            _info.msgPerU.gameObject.SetActive(false);
        }
        /// <summary>
        /// 指引的按钮的点击
        /// </summary>
        /// <param name="go"></param>
        static void ButtonUIOnclick(GameObject go)
        {
            // HideMessage ends the step's wait first. The saved handler is then invoked with the
            // real button so its normal action happens, and both references are cleared so the
            // next locker step captures fresh ones.
            _instance.HideMessage();
            _instance._info.buttonAssist.gameObject.SetActive(false);
            _instance._info.shou.gameObject.SetActive(false);
            _instance.UIButtonOnclick(_instance.UIButton);
            _instance.UIButton = null;
            _instance.UIButtonOnclick = null;
        }

        /// <summary>
        /// 根据锁的名字获取物体
        /// </summary>
        /// <param name="lockName"></param>
        /// <returns></returns>
        public static GameObject GetGOByLockname(string lockName)
        {
            // Returns null when there is no instance or nothing is registered under the name;
            // TryGetValue leaves value null on a miss.
            if (_instance == null)
                return null;
            GameObject value;
            _instance.lockDic.TryGetValue(lockName, out value);
            return value;
        }

        /// <summary>
        /// 收集游戏物体
        /// </summary>
        public static void ActionCollectGameobject(IUMainGuideLocker[] lockers)
        {
            // Each locker is stored under its lockName. Collecting again after a screen change
            // overwrites entries with the same name and keeps all other entries.
            for(int i=0;i<lockers.Length;i++)
            {

                GameObject go= lockers[i].gameObject;
                string lockName = lockers[i].lockName;

                var ilock = lockers[i];
                if (ilock.lockName.Equals(lockName))
                {
                    _instance.lockDic[lockName] = go;
                }
            }
        }

        #endregion

        #region 余下代码

        /// <summary>
        /// Always returns false.
        /// </summary>
        public static bool EventCheckFrist()
        {
            return false;
        }

        /// <summary>
        /// 设置锁住的位置
        /// </summary>
        public static Vector3 SetGOLockname(GameObject go,bool isShowFinger)
        {
            // The target's world position is read before anything is cloned and is returned to the
            // caller unchanged.
            Vector3 position = go.transform.position;
            if (isShowFinger)
            {
                _instance._info.shou.position = position;
                _instance._info.shou.gameObject.SetActive(true);
                _instance._info.shouAnim.Stop();
                _instance._info.shouAnim.Play("yindao_shouzhi");
            }
            // Turning bg off and then on runs its disable and enable handlers again, even when it
            // was already active.
            _instance._info.bg.gameObject.SetActive(false);
            _instance._info.bg.gameObject.SetActive(true);
            Transform parent = _instance._info.cloneTransform;
            // Old copies are detached and destroyed first, so the new copy becomes child 0 of
            // cloneTransform.
            ClearClonegameobject();
            Pools.InstantiateUI(go.transform, parent);
            // The clone parent's widget depth is added to each copied widget's depth; for example,
            // a parent depth of 50 and a widget at depth 3 give 53.
            var depth=parent.GetComponent<UIWidget>().depth;
            var tran = FindAllChilds(parent.transform);
            for (var i = 0; i < tran.Count; i++)
            {
                Transform tm = tran[i];
                // Localization is turned off on the copy, so its text is left as it was cloned.
                if (tm.GetComponent<IULocalize>() != null)
                {
                    tm.GetComponent<IULocalize>().enabled = false;
                }
                // The copy must not take clicks, so its colliders are disabled and the assist
                // button takes the size of that object's widget; if several objects have
                // colliders, the last one in the list sets the size.
                if (tm.GetComponent<BoxCollider>() != null)
                {
                    tm.GetComponent<BoxCollider>().enabled = false;
                    _instance._info.buttonAssist.GetComponent<UIWidget>().width = tm.GetComponent<UIWidget>().width;
                    _instance._info.buttonAssist.GetComponent<UIWidget>().height = tm.GetComponent<UIWidget>().height;
                }


                if (tm.GetComponent<UIButton>() != null)
                {
                    // Disabling UIButton keeps the copy from reacting as a button.
                    tm.GetComponent<UIButton>().enabled = false;
                }
                if (tm.GetComponent<UIWidget>() != null)
                {
                    var w = tm.GetComponent<UIWidget>();
                    w.depth += depth;
                    tm.gameObject.SetActive(tm.gameObject.activeSelf);
                }

            }
            // The copy is placed at the target's world position, so it lines up with the real
            // object.
            parent.GetChild(0).position = go.transform.position;
            parent.gameObject.SetActive(true);
            return position;

        }
        /// <summary>
        /// 寻找所有的子物体
        /// </summary>
        /// <param name="transform"></param>
        /// <returns></returns>
        static List<Transform> FindAllChilds(Transform transform)
        {
            // Builds a depth-first, pre-order list of every descendant, not including the
            // transform itself; for a root with children A (which has child A1) and B, the result
            // is A, A1, B.
            var list = new List<Transform>();
            if (transform.childCount > 0)
            {
                for (var i = 0; i < transform.childCount; i++)
                {
                    var t = transform.GetChild(i);
                    list.Add(t);
                    if (t.childCount > 0)
                    {
                        list.AddRange(FindAllChilds(t));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 清理克隆体
        /// </summary>
        public static void ClearClonegameobject()
        {
            // Children are taken from the end because each detach shifts the indices of the rest.
            // Detaching before Destroy matters because Destroy takes effect only at the end of the
            // frame, while SetGOLockname reads GetChild(0) in the same frame.
            var ctrans = _instance._info.cloneTransform;
            if (ctrans.childCount > 0)
            {
                for (var i = ctrans.childCount - 1; i >= 0; i--)
                {
                    var go = ctrans.GetChild(i).gameObject;
                    go.transform.parent = null;
                    UnityEngine.Object.Destroy(go);
                }
            }
            // The holder stays inactive until SetGOLockname activates it again.
            ctrans.gameObject.SetActive(false);
        }
        /// <summary>
        /// 设置信息
        /// </summary>
        /// <param name="_info"></param>
        /// <param name="go"></param>
        /// <param name="msg"></param>
        /// <param name="hor"></param>
        /// <param name="ver"></param>
        public static void SetMessage(UIMainGuideInfo _info, GameObject go, string msg, Anchor hor, Anchor ver,MsgType msgType)
        {
            // Only the panel that matches msgType stays active; the label and the object chosen
            // below default to the plain msg panel.
            _info.msgLock.gameObject.SetActive(msgType == MsgType.Msg_Lock);
            _info.msg.gameObject.SetActive(msgType == MsgType.Msg_Default);
            _info.msgPerD.gameObject.SetActive(msgType == MsgType.Msg_Arrow_D);
            _info.msgPerR.gameObject.SetActive(msgType == MsgType.Msg_Arrow_R);
            _info.msgPerL.gameObject.SetActive(msgType == MsgType.Msg_Arrow_L);
            _info.msgPerU.gameObject.SetActive(msgType == MsgType.Msg_Arrow_U);
            var topLabel = _info.msg.Find("txt").GetComponent<UILabel>();
            GameObject topLabelGo= _info.msg.gameObject;
            if (msgType == MsgType.Msg_Lock)
            {
                topLabel = _info.msgLock.Find("txt").GetComponent<UILabel>();
                topLabelGo = _info.msgLock.gameObject;
            }else if (msgType == MsgType.Msg_Arrow_D)
            {
                topLabel = _info.msgPerD.Find("txt").GetComponent<UILabel>();
                topLabelGo = _info.msgPerD.gameObject;
            }
            else if (msgType == MsgType.Msg_Arrow_R)
            {
                topLabel = _info.msgPerR.Find("txt").GetComponent<UILabel>();
                topLabelGo = _info.msgPerR.gameObject;
            }
            else if (msgType == MsgType.Msg_Arrow_L)
            {
                topLabel = _info.msgPerL.Find("txt").GetComponent<UILabel>();
                topLabelGo = _info.msgPerL.gameObject;
            }
            else if (msgType == MsgType.Msg_Arrow_U)
            {
                topLabel = _info.msgPerU.Find("txt").GetComponent<UILabel>();
                topLabelGo = _info.msgPerU.gameObject;
            }
            // Shows the localized text for the key msg.
            topLabel.text = LanguageUtil.GetText(msg);

            // Each object in msgTweens gets a Begin message, which Unity delivers to a method of
            // that name on its components.
            for(int i=0;i<_info.msgTweens.Length;i++)
            {
                _info.msgTweens[i].SendMessage("Begin");
            }
            // The panel is turned off while it is moved and turned on at the end, which also
            // reruns its enable handlers.
            topLabelGo.SetActive(false);

            // Lock panels keep their prefab position; every other message type is placed relative
            // to the target.
            if (msgType != MsgType.Msg_Lock)
            {
                // The panel is first moved to the target's world position and then shifted in
                // local space by the sizes computed below.
                topLabelGo.transform.position = go.transform.position;
                Vector3 msgPos = topLabelGo.transform.localPosition;
                int maxX = 0;
                int maxY = 0;
                // maxX and maxY become the largest width and height among the target's own widget
                // and its child widgets; both start at 0, so a target without widgets adds no
                // offset.
                UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
                UIWidget widget = go.GetComponent<UIWidget>();
                if (widget != null)
                {
                    if (maxX < widget.width)
                    {
                        maxX = widget.width;
                    }
                    if (maxY < widget.height)
                    {
                        maxY = widget.height;
                    }
                }
                for (int i = 0; i < widgets.Length; i++)
                {
                    UIWidget w = widgets[i];
                    if (maxX < w.width)
                    { 
                        maxX = w.width;
                    }
                    if (maxY < w.height)
                    {
                        maxY = w.height;
                    }
                }
                // The message box size is the label size plus 10 on each axis.
                int mesx = topLabel.width + 10;
                int mesy = topLabel.height + 10;

                // Offsets use integer division. Left and Right move the panel by half the size
                // difference, and LeftR and RightL by half the sum, which puts it beside the
                // target. With maxX 200 and a label 90 wide, mesx is 100, so Left shifts by -50
                // and LeftR by +150.
                if (hor == Anchor.Horizontal_Left)
                {
                    msgPos.x -= (maxX - mesx) / 2;

                }
                else if (hor == Anchor.Horizontal_Right)
                {
                    msgPos.x += (maxX - mesx) / 2;
                }
                else if (hor == Anchor.Horizontal_Center)
                {

                }
                else if (hor == Anchor.Horizontal_LeftR)
                {
                    msgPos.x += (maxX + mesx) / 2;
                }
                else if (hor == Anchor.Horizontal_RightL)
                {
                    msgPos.x -= (maxX + mesx) / 2;
                }
                // Down and Up halve each height separately, while UpD and DownU halve their sum,
                // so rounding can differ: maxY 81 and mesy 41 give 60 for Down but 61 for UpD. UpD
                // moves the panel down and DownU moves it up.
                if (ver == Anchor.Vertical_Down)
                {
                    msgPos.y -= maxY / 2 + mesy / 2;
                }
                else if (ver == Anchor.Vertical_Up)
                {
                    msgPos.y += maxY / 2 + mesy / 2;
                }
                else if (ver == Anchor.Vertical_Center)
                {

                }
                else if (ver == Anchor.Vertical_UpD)
                {
                    msgPos.y -= (maxY + mesy) / 2;
                }
                else if (ver == Anchor.Vertical_DownU)
                {
                    msgPos.y += (maxY + mesy) / 2;
                }
                topLabelGo.transform.localPosition = msgPos;
            }
            topLabelGo.SetActive(true);
        }


        #endregion

        #region 全局开关变量
        /// <summary>
        /// 开启引导
        /// </summary>
        public static bool OpenGuide = true;
        #endregion



        #region 指引状态检测
        /// <summary>
        /// 指引的自动循环
        /// </summary>
        public static int GuideAutoloopTimer = GuideAutoloopMax;
        /// <summary>
        /// 引导触发的的类型
        /// </summary>
        public static int EventType = -1;
        /// <summary>
        /// 把引导写入
        /// </summary>
        public static void ActionUploadGuidevar(int guide)
        {
            // The cached profile is replaced whenever it is null or differs from UserManager's
            // current profile.
            if (user == null || user != UserManager.GetUserProfile())
            {
                user = UserManager.GetUserProfile();
            }
            if (user != null )
            {
                // The guide value may only stay the same or grow: with a stored 3, uploading 4
                // updates the profile and sends CSUpdateGuidevar, while uploading 2 only logs an
                // error.
                if (user.guideVar <= guide)
                {
                    Var_MainGuide = guide;
                    // The message carries the player guid and the new guide value and is sent
                    // right away.
                    GTCPMessage.CreatMsg(new CSUpdateGuidevar()
                    {
                        player_guid = user.player_guid,
                        guideVar = guide
                    }, null, false, null, null).SendMessage();
                }
                else
                {
                    Debug.LogError("uploadguide < var_mainguide guide=" + guide);
                }
            }
            else
            {
                Debug.LogError("user == null can't set guidevar");
            }
        }

        /// <summary>
        /// Changes only the cached profile: no server message and no comparison with the stored
        /// value.
        /// </summary>
        public static void ActionUpdatelocalGuidevar(int guide)
        {
           
            if (user != null)
            {
                Var_MainGuide = guide;
            }
            else
            {
                Debug.LogError("user == null can't set guidevar");
            }
        }

        /// <summary>
        /// Always returns false; the judge argument is not read.
        /// </summary>
        public static bool CheckEvent(JudgeAttr judge)
        {
            return false;
        }

        /// <summary>
        /// 触发某个事件
        /// </summary>
        /// <param name="eventType"></param>
        public static void OnEvent(int eventType)
        {
            // Events are dropped while the guide is switched off or already running; the coroutine
            // runs on the singleton that ActionStartGuide has just ensured.
            if (!OpenGuide||IsGuiding)return;
            EventType = eventType;
            ActionStartGuide();
            _instance.StartCoroutine(DoEvent());
        }
        /// <summary>
        /// 触发某个事件
        /// </summary>
        static IEnumerator DoEvent()
        {
            // ActionEndGuide is called once more after the last pass and closes the guide only
            // when GuideAutoloopTimer is not positive.
            yield return DoGuide();
            UIMainGuide.ActionEndGuide();    
        }

        /// <summary>
        /// 判断指引
        /// </summary>
        /// <returns></returns>
        public static IEnumerator DoGuide()
        {
            //自动循环
            GuideAutoloopTimer--;
            //进入主界面逻辑
            yield return OnEventEnterMain();
            // Every step that runs sets the counter back to 1, so any pass that ran a step is
            // followed by another, and a stage whose conditions now hold can run then.
            if(GuideAutoloopTimer > 0)
            {
                yield return DoGuide();
            }
        }
        /// <summary>
        /// 教学战斗新手引导等级1
        /// </summary>
        /// <returns></returns>
        public static IEnumerator OnEventEnterMain()
        {
            // The stages are checked in order; each depends on the stored guide value and, after
            // the first, on ladder progress. Because a stage advances the guide value, the next
            // check in the same pass can run right after it.
            if (Var_MainGuide == Var_FirstSetname)
            {
                yield return new WaitForSeconds(0.4f);
                // Lockers are collected after the wait and again after most taps, so objects that
                // appear after earlier steps can be found by name.
                IUMainGuideLocker[] lockers = GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionShowDescription("部队", "导弹战利品提示_主界面引导", Anchor.Horizontal_Left, Anchor.Vertical_Up, MsgType.Msg_Arrow_D);
                yield return ActionSetButtonLocker("部队", "进部队界面_主界面引导", Anchor.Horizontal_Left, Anchor.Vertical_Up, MsgType.Msg_Arrow_D);
                yield return new WaitForSeconds(0.4f);
                lockers =GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionSetButtonLocker("指挥官", "进队长界面_主界面引导", Anchor.Horizontal_LeftR, Anchor.Vertical_Center, MsgType.Msg_Arrow_L);
                yield return new WaitForSeconds(0.2f);
                lockers =GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionSetButtonLocker("国王-导弹", "锁定导弹队长_主界面引导", Anchor.Horizontal_LeftR, Anchor.Vertical_Center, MsgType.Msg_Arrow_L);
                yield return new WaitForSeconds(0.4f);
                lockers =GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionSetButtonLocker("招募", "招募导弹队长_主界面引导", Anchor.Horizontal_LeftR, Anchor.Vertical_Center, MsgType.Msg_Arrow_L);
                // Progress is saved right after the recruit step, before the rest of this stage.
                Var_MainGuide = Var_FirstBuyKing;
                ActionUploadGuidevar(Var_MainGuide);
                // The backdrop stays hidden through the five-second wait and the next lock step,
                // and is shown again before the 对战 step.
                ActionHideBG();
                yield return new WaitForSeconds(5);
                lockers = GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionSetButtonLocker("名称", "导弹队长介绍_主界面引导", Anchor.Horizontal_Left, Anchor.Vertical_Up, MsgType.Msg_Lock);
                
                ActionShowBG();
                // This step and the next locker step use the registry from the last collection;
                // nothing is collected in between.
                yield return ActionSetButtonLocker("对战", "队长回战斗界面_主界面引导", Anchor.Horizontal_Left, Anchor.Vertical_Up, MsgType.Msg_Arrow_D);
                yield return new WaitForSeconds(0.4f);


                yield return ActionSetButtonLocker("自由模式", "锁定自由模式_主界面引导", Anchor.Horizontal_LeftR, Anchor.Vertical_Center, MsgType.Msg_Arrow_L);
                yield return new WaitForSeconds(0.2f);
                lockers =GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionShowMesLock("配兵介绍_主界面引导");

                yield return ActionSetButtonLocker("国王-导弹", "上阵导弹队长_主界面引导", Anchor.Horizontal_LeftR, Anchor.Vertical_Center, MsgType.Msg_Arrow_L);
                yield return ActionShowDescription("开始游戏", "开始游戏_主界面引导", Anchor.Horizontal_Left, Anchor.Vertical_Up, MsgType.Msg_Arrow_D);
            }
            // Second stage: needs guide value Var_FirstBuyKing and at least one ladder star, and
            // saves Var_FirstBuyMage after its recruit step.
            if (Var_MainGuide == Var_FirstBuyKing && Var_LadderStar >= 1)
            {
                yield return new WaitForSeconds(0.4f);
                IUMainGuideLocker[] lockers = GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionShowDescription("部队", "法师战利品提示_主界面引导", Anchor.Horizontal_Left, Anchor.Vertical_Up, MsgType.Msg_Arrow_D);
                yield return ActionSetButtonLocker("部队", "进部队界面_主界面引导", Anchor.Horizontal_Left, Anchor.Vertical_Up, MsgType.Msg_Arrow_D);
                yield return new WaitForSeconds(0.4f);
                lockers =GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionSetButtonLocker("法师", "锁定法师兵种_主界面引导", Anchor.Horizontal_RightL, Anchor.Vertical_Center, MsgType.Msg_Arrow_R);
                lockers =GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return new WaitForSeconds(0.4f);
                yield return ActionSetButtonLocker("招募", "招募法师兵种_主界面引导", Anchor.Horizontal_LeftR, Anchor.Vertical_Center, MsgType.Msg_Arrow_L);
                Var_MainGuide = Var_FirstBuyMage;
                ActionUploadGuidevar(Var_MainGuide);
                ActionHideBG();
                yield return new WaitForSeconds(5);
                lockers = GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionSetButtonLocker("名称", "招募法师结束_主界面引导", Anchor.Horizontal_Left, Anchor.Vertical_Up, MsgType.Msg_Lock);
                ActionShowBG();
                yield return ActionSetButtonLocker("对战", "兵种回战斗界面_主界面引导", Anchor.Horizontal_Left, Anchor.Vertical_Up, MsgType.Msg_Arrow_D);
                yield return new WaitForSeconds(0.4f);
                yield return ActionSetButtonLocker("自由模式", "锁定自由模式_主界面引导", Anchor.Horizontal_LeftR, Anchor.Vertical_Center, MsgType.Msg_Arrow_L);
                yield return new WaitForSeconds(0.2f);
                lockers =GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionShowMesLock("招募总结_主界面引导");
                yield return ActionShowMesLock("招募引导结束_主界面引导");
                yield return ActionShowDescription("法师", "上阵法师提示_主界面引导", Anchor.Horizontal_RightL, Anchor.Vertical_Center, MsgType.Msg_Arrow_R);
            }
            // Third stage runs only at a ladder level of exactly 2 and saves Var_FirstTeamBattle
            // after its last step.
            if(Var_MainGuide ==Var_FirstBuyMage && Var_Ladderlevel == 2)
            {
                yield return new WaitForSeconds(0.4f);
                IUMainGuideLocker[] lockers = GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionShowDescription("团战模式", "团战模式开启_主界面引导", Anchor.Horizontal_LeftR, Anchor.Vertical_Center, MsgType.Msg_Arrow_L);
                yield return ActionSetButtonLocker("团战模式", "锁定团战模式_主界面引导", Anchor.Horizontal_LeftR, Anchor.Vertical_Center, MsgType.Msg_Arrow_L);
                yield return new WaitForSeconds(0.2f);
                lockers = GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionShowMesLock("团战模式介绍_主界面引导");
                yield return ActionShowMesLock("团战模式介绍2_主界面引导");
                yield return ActionShowDescription("邀请好友", "邀请好友_主界面引导", Anchor.Horizontal_Left, Anchor.Vertical_Up, MsgType.Msg_Arrow_D);
                Var_MainGuide = Var_FirstTeamBattle;
                ActionUploadGuidevar(Var_MainGuide);
            }
            // Fourth stage runs only at a ladder level of exactly 3 and ends at Var_FirstSurvival,
            // which matches no stage here.
            if (Var_MainGuide == Var_FirstTeamBattle && Var_Ladderlevel == 3)
            {
                yield return new WaitForSeconds(0.4f);
                IUMainGuideLocker[] lockers = GameObject.FindObjectsOfType<IUMainGuideLocker>();
                ActionCollectGameobject(lockers);
                yield return ActionShowDescription("生存模式", "生存模式开启_主界面引导", Anchor.Horizontal_RightL, Anchor.Vertical_Center, MsgType.Msg_Arrow_R);
                yield return ActionShowDescription("生存模式", "生存模式介绍_主界面引导", Anchor.Horizontal_RightL, Anchor.Vertical_Center, MsgType.Msg_Arrow_R);
                yield return ActionShowDescription("生存模式", "生存模式介绍2_主界面引导", Anchor.Horizontal_RightL, Anchor.Vertical_Center, MsgType.Msg_Arrow_R);
                yield return ActionSetButtonLocker("生存模式", "锁定生存模式_主界面引导", Anchor.Horizontal_RightL, Anchor.Vertical_Center, MsgType.Msg_Arrow_R);
                Var_MainGuide = Var_FirstSurvival;
                ActionUploadGuidevar(Var_MainGuide);
            }
            // Returns early when any step ran in this pass, because those steps set the counter to
            // 1.
            ActionEndGuide();

        }

        #endregion

        #region 引导量的查询和设置
        public static int Var_MainGuide
        {
            get
            {
                // Returns -1 without a profile; -1 matches none of the Var_ stage values, so
                // OnEventEnterMain then runs no stage.
                if (user != null)
                {
                    return user.guideVar;
                }
                else
                {
                    Debug.LogError("user is null con't get guide var!");
                    return -1;
                }
            }
            set
            {
                // Without a profile the value is dropped and only an error is logged.
                if (user != null)
                {
                    user.guideVar = value;
                }
                else
                {
                    Debug.LogError("user is null con't get guide var!");
                }
            }
        }

        public static int Var_Ladderlevel
        {
            get
            {
                if (user != null)
                {
                    // Looks up the ladder item for the profile's ladderId and returns its level;
                    // returns -1 when there is no profile.
                    ILadder ladder = ProtoItemManager.getIItem<ILadder>(user.ladderId);
                    return ladder.level;
                }
                else
                {
                    Debug.LogError("user is null con't get Var_Ladderlevel var!");
                    return -1;
                }
            }
        }
        public static int Var_LadderStar
        {
            get
            {
                if (user != null)
                {
                    // Star count from the profile; -1 without a profile, which fails the second
                    // stage's check for at least one star.
                    return user.ladderStar;
                }
                else
                {
                    Debug.LogError("user is null con't get Var_Ladderlevel var!");
                    return -1;
                }
            }
        }
        #endregion

        /// <summary>
        /// 指定位置的枚举
        /// </summary>
        public enum Anchor
        {
            /// <summary>
            /// 左边
            /// </summary>
            Horizontal_Left,
            /// <summary>
            /// 右边
            /// </summary>
            Horizontal_Right,
            /// <summary>
            /// 正中
            /// </summary>
            Horizontal_Center,
            /// <summary>
            /// 左边对其右边
            /// </summary>
            Horizontal_LeftR,
            /// <summary>
            /// 右边对其左边
            /// </summary>
            Horizontal_RightL,
            /// <summary>
            /// 上
            /// </summary>
            Vertical_Up,
            /// <summary>
            /// 下
            /// </summary>
            Vertical_Down,
            /// <summary>
            /// 上话到下边
            /// </summary>
            Vertical_UpD,
            /// <summary>
            /// 下话到上边
            /// </summary>
            Vertical_DownU,
            /// <summary>
            /// 正中
            /// </summary>
            Vertical_Center,
        }

        /// <summary>
        /// Chooses which message panel SetMessage shows; Msg_Lock panels keep their position, and
        /// the other types are placed using the Anchor values.
        /// </summary>
        public enum MsgType
        {
            /// <summary>
            /// 没有特殊的边上的东西
            /// </summary>
            Msg_Default,
            /// <summary>
            /// 说明名字
            /// </summary>
            Msg_Lock,
            /// <summary>
            /// 说明在右
            /// </summary>
            Msg_Arrow_R,
            /// <summary>
            /// 说明在左
            /// </summary>
            Msg_Arrow_L,
            /// <summary>
            /// 说明在上
            /// </summary>
            Msg_Arrow_U,
            /// <summary>
            /// 说明在下
            /// </summary>
            Msg_Arrow_D,
        }
        
    }

    /// <summary>
    /// 引导界面
    /// </summary>
    public class UIMainGuideInfo : UIGuideInfo
    {
        //背后的透明盖子
        public Transform bg;

        public Transform bgCenter;

        //克隆体会被放在这里
        public Transform cloneTransform;
    }

}
