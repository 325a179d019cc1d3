/*
 * Keeps at most one matching panel alive through a static instance. ShowPanel creates and shows
 * the panel only when none exists, so a later call returns the existing panel and ignores its type
 * argument. HidePanel hides the panel and clears the reference. While shown, the panel displays a
 * title for the match type and an elapsed time refreshed about once per second. IsMatching and
 * GetMatchingtype read only the static reference.
 */
namespace obneto.game
{

using obneto.game.tcp.pro;
using msgmodel;
using System;
using UnityEngine;
/*
摘要:UISurvivalMatching的界面的逻辑脚本
*/
public class UISurvivalMatching : UICtrl
{
    private static UISurvivalMatching _instance;
    private UILabel _titleLabel;
    private UILabel _labelTime;
    private CSReqFight.Type _matchType;
    private float _timeStart;
    private float _timeUpdate = 0;
    public Action onCancelClick;

    public static UISurvivalMatching ShowPanel(CSReqFight.Type type)
    {
        if (_instance == null)
        {
            _instance = UICtrl.Create<UISurvivalMatching>("ui/main/ui_pipeizhong");
            _instance._matchType = type;
            _instance.Show();
        }
        return _instance;
    }

    public static void HidePanel()
    {
        if (_instance != null)
        {
            _instance.Hide();
            _instance = null;
        }
    }

    public static bool IsMatching()
    {
        if (_instance != null)
        {
            return true;
        }
        return false;
    }

    public override void OnCtor(string path)
    {
        base.OnCtor(path);
        depthType = obneto.game.UICtrl.Notice;
        swallowTouch = false;
    }

    public override void ViewDidLoad()
    {
        _titleLabel = this.Find("anim/ban/text").GetComponent<UILabel>();
        _titleLabel.text = GetMatchTitle(_matchType);
        UIEventListener.Get(Find("anim/an_quxiao").gameObject, true).onClick = ButtonCancelClick;
        _labelTime = Find("anim/ban/time").GetComponent<UILabel>();
        _labelTime.text = NumberUtil.GetTimerS(0);
        _timeStart = Time.realtimeSinceStartup;
    }

    private string GetMatchTitle(CSReqFight.Type matchType)
    {
        string title = string.Empty;
        switch (matchType)
        {
            case CSReqFight.Type.SurvivalMode:
                title = LanguageUtil.GetText("生存模式");
                break;
            case CSReqFight.Type.TeamMode:
                title = LanguageUtil.GetText("团战模式");
                break;
            // Types other than SurvivalMode and TeamMode leave the title empty.
            default: break;
        }
        return title;
    }

    private void ButtonCancelClick(GameObject go)
    {
        if (onCancelClick != null)
        {
            onCancelClick();
        }
        // This only deactivates the panel, so the static reference stays set and IsMatching keeps
        // returning true until HidePanel runs.
        this.gameObject.SetActive(false);
    }

    void Update()
    {
        float time = Time.realtimeSinceStartup;
        // Because _timeUpdate starts at 0, the first frame refreshes at once. For example, with
        // _timeStart at 10.0, a frame at 12.4 shows 2.4 seconds through GetTimerS, and the next
        // refresh waits until 13.4.
        if ((time - _timeUpdate) >= 1f)
        {
            _labelTime.text = NumberUtil.GetTimerS(time - _timeStart);
            _timeUpdate = time;
        }
    }

    /// <summary>
    /// 获取当前匹配的类型
    /// </summary>
    /// <returns>The matchingtype.</returns>
    public static CSReqFight.Type GetMatchingtype()
    {
        if (_instance != null)
        {
            return _instance._matchType;
        }
        // With no panel open, SingleMode is returned as the default.
        return CSReqFight.Type.SingleMode;
    }
}
}
