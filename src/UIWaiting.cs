/*
 * Shows a waiting indicator at Waiting depth that swallows touches. Begin either shows the node at
 * once or keeps it hidden until a timer tween's delay elapses.
 */
using UnityEngine;
using obneto.game;
namespace obneto.game
{
public class UIWaiting : UICtrl
{
    public Transform waiting { get; set; }
    public TweenAlphaPro waitingTween { get; set; }
    public TweenTimePro callbakTween { get; set; }

    public static UIWaiting Create()
    {
        return UICtrl.Create<UIWaiting>(Const.commonRes["ui_waiting"]);
    }

    public override void OnCtor(string path)
    {
        base.OnCtor(path);
        depthType = DepthType.Waiting;
        swallowTouch = true;
    }

    public override void ViewDidLoad()
    {
        waiting = Find("node");
        waitingTween = waiting.GetComponent<TweenAlphaPro>();
        callbakTween = Find<TweenTimePro>("callback");
    }

    public void Begin(float time = 1f)
    {
        active = true;
        // A time of zero or less shows the node immediately. The timer tween is used only for
        // positive delays.
        if (time <= 0)
        {
            waiting.gameObject.SetActive(true);
            waitingTween.Begin();
        }
        else
        {
            waiting.gameObject.SetActive(false);
            //因为时间为0没有OnEnable事件
            callbakTween.Begin(time);
            // Each Begin replaces the timer callback, so only the latest call's action is
            // attached.
            callbakTween.callback = () =>
            {
                waiting.gameObject.SetActive(true);
                waitingTween.Begin();
            };
        }
    }
}
}
