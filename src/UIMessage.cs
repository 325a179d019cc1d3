/*
 * Shows a transient message popup at Message depth that does not swallow touches. When the view
 * loads, it collects the tweeners on the tip node and starts them. The first tweener's completion
 * runs callback, which is Hide unless a caller replaces it.
 */
using UnityEngine;
using obneto.game.ls;
namespace obneto.game
{

public class UIMessage : UICtrl
{
    public string text;
	public EventDelegate.Callback callback { get; set; }
    public UILabelEmoji label { get; set; }
    public UITweener[] tweens { get; set; }

    public static UIMessage Create()
    {
        return UICtrl.Create<UIMessage>(Const.commonRes["ui_message"]);
    }

    public override void OnCtor(string path)
    {
        base.OnCtor(path);
        depthType = DepthType.Message;
        swallowTouch = false;
		text = LSData.Local("暂无消息");
        callback = Hide;
    }

    public override void ViewDidLoad()
    {
        var tip = transform.Find("tip");
        tweens = tip.GetComponents<UITweener>();
        label = tip.Find("tip").GetComponent<UILabelEmoji>();
        Begin();
    }

    /// <summary>
    /// Restarts every collected tween. The tweens array is only filled in ViewDidLoad, so this
    /// needs the view to be loaded.
    /// </summary>
    public void Begin()
    {
        gameObject.SetActive(true);
        for (int i = 0, max = tweens.Length; i < max; ++i)
        {
            tweens[i].Begin();
        }
        TweenUtils.SetCallback(tweens[0], callback);
    }

    public void SetText(string text)
    {
        this.text = text;
        // Before the view loads, label is unset and only the text field is updated.
        if (label)
        {
            label.text = text;
        }
    }
}
}
