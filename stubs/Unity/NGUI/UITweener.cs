// Stand-in for NGUI's UITweener: moves a value from -> to over duration (virtual time), Once, Loop or PingPong.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool _begun;
    private float _startTime;
    private float _factor;
    private float _direction = 1f;

    public float tweenFactor { get => _factor; set => _factor = Mathf.Clamp01(value); }

    public float amountPerDelta => (duration > 0f ? 1f / duration : 1000f) * _direction;

    void Start()
    {
        Update();
    }

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? RealTime.time : Time.time;
        if (!_begun)
        {
            delta = 0f;
            _begun = true;
            _startTime = time + delay;
        }
        if (time < _startTime) return;
        _factor += duration == 0f ? _direction : amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (_factor > 1f) _factor -= Mathf.Floor(_factor);
        }
        else if (style == Style.PingPong)
        {
            if (_factor > 1f)
            {
                _factor = 1f - (_factor - Mathf.Floor(_factor));
                _direction = -_direction;
            }
            else if (_factor < 0f)
            {
                _factor = -_factor;
                _factor -= Mathf.Floor(_factor);
                _direction = -_direction;
            }
        }
        if (style == Style.Once && (duration == 0f || _factor > 1f || _factor < 0f))
        {
            _factor = Mathf.Clamp01(_factor);
            Sample(_factor, true);
            enabled = false;
            UITweener before = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = before;
        }
        else Sample(_factor, false);
    }

    // the game's NGUI: play again from the start
    public void Begin()
    {
        _direction = 1f;
        ResetToBeginning();
        Play(true);
    }

    public void Play(bool forward)
    {
        _direction = forward ? 1f : -1f;
        enabled = true;
        Update();
    }

    public void ResetToBeginning()
    {
        _begun = false;
        _factor = _direction < 0f ? 1f : 0f;
        Sample(_factor, false);
    }

    public void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn) val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        else if (method == Method.EaseOut) val = Mathf.Sin(0.5f * Mathf.PI * val);
        else if (method == Method.EaseInOut) val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
        // The eased value goes straight to OnUpdate; NGUI first maps it through the tween's
        // animation curve, which this stub does not have.
        OnUpdate(val, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
