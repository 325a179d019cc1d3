// Stand-in for NGUI's RealTime: time not scaled by Time.timeScale (virtual, from the engine).
using UnityEngine;

public static class RealTime
{
    public static float time => Time.realtimeSinceStartup;

    public static float deltaTime => Time.unscaledDeltaTime;
}
