/*
 * Helper for NGUI tweener finish handlers, built on EventDelegate.Set, which clears the list
 * before adding.
 */
namespace obneto.game
{
    public static class TweenUtils
    {
        // tween 播完时只回调 callback
        public static void SetCallback(UITweener tween, EventDelegate.Callback callback)
        {
            EventDelegate.Set(tween.onFinished, callback);
        }
    }
}
