/*
 * Provides a loading screen root that survives scene loads. Create instantiates the prefab,
 * attaches this component and calls Init, which reads references from UIRootLoadingInfo and fills
 * the tip label. ShowCo fades the loading view in, SetProgress or SetProgressTimeLeft drive the
 * bar and percentage, and Hide fades the root out and then destroys it.
 */
using System.Collections;
using UnityEngine;
using obneto.game.ls;
namespace obneto.game
{
public class UIRootLoading : MonoBehaviour
{
    public bool autoDestroy = true;
    public bool noNeedFade { get; set; }

    public float loadTimeLeft = 0;

    UIRootLoadingInfo _info;
    float _processCur;

    public static UIRootLoading Create(string bundleName = null)
    {
        if (string.IsNullOrEmpty(bundleName))
        {
            bundleName = "uiroot_loading";
        }
        var go = Pools.Instantiate(Const.initRes[bundleName]);
        UIRootLoading ctrl = go.gameObject.AddComponent<UIRootLoading>();
        ctrl.Init();

        return ctrl;
    }

    public void Init()
    {
        // Keeps the loading screen alive while scenes change underneath it.
        DontDestroyOnLoad(gameObject);

        _info = GetComponent<UIRootLoadingInfo>();
        if (_info.labelTip)
        {
            _info.labelTip.text = LSData.GetTip();
        }
    }

    public IEnumerator ShowCo()
    {
        if (_info.tweenProcess)
        {
            _info.tweenProcess.onUpdate = OnProcessUpdate;
        }

        // With noNeedFade, the loading view appears at once and neither fade tween starts.
        if (noNeedFade)
        {
            _info.transUILoading.gameObject.SetActive(true);
            yield break;
        }

        _info.transUILoading.gameObject.SetActive(false);

        // The fade goes from 0 to 1, the loading view is swapped in while covered, and the fade
        // goes from 1 back to 0. Each loop waits one frame at a time until the tween factor
        // reaches 1.
        _info.fade.Begin(0.1f, 0, 1);
        while (_info.fade.tweenFactor < 1f) yield return null;

        _info.transUILoading.gameObject.SetActive(true);

        _info.fade.Begin(0.1f, 1, 0);
        while (_info.fade.tweenFactor < 1f) yield return null;
    }

    /// <summary>
    /// 设置进度条
    /// </summary>
    /// <param name="value">0-1</param>
    public void SetProgress(float value, float time = 0.2f)
    {
        // Without a progress tween, the value is applied immediately and time is ignored.
        if (!_info.tweenProcess)
        {
            OnProcessUpdate(value);
        }
        else
        {
            // The tween only reports values to OnProcessUpdate once ShowCo has set its onUpdate
            // hook.
            _info.tweenProcess.Begin(time, value);
        }
    }

    public void SetProgressTimeLeft(float value, float time = 0)
    {
        // loadTimeLeft is the share of the bar left for this phase, and value fills that share on
        // top of what is already done. Example: loadTimeLeft 0.4 and value 0.5 give 1 - 0.4 + 0.2
        // = 0.8.
        var progress = 1 - loadTimeLeft + value * loadTimeLeft;
        if (_info.tweenProcess)
        {
            _info.tweenProcess.Begin(time, progress);
        }
        else
        {
            OnProcessUpdate(progress);
        }
    }

    void OnProcessUpdate(float value)
    {
        _processCur = value;
        if (_info.labelProcess)
        {
            // The percentage is floored, so 0.456 shows 45%.
            _info.labelProcess.text = Mathf.FloorToInt(value * 100).ToString() + "%";
        }
    }

    public float GetProgress()
    {
        return _processCur;
    }

    public void Hide()
    {
        var tween = _info.tweenRoot;
        tween.Begin(_info.hideFadeTime, 1, 0);
        // The object is destroyed only when the fade-out tween calls back.
        tween.callback = () =>
        {
            Destroy(gameObject);
        };
    }
}
}
