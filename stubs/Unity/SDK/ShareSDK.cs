// Stand-in for the share SDK: nothing leaves the device; a share reports done.
using System;

public static class ShareSDK
{
    public static void Share(string title, string text, string url, Action<bool> onResult)
    {
        onResult?.Invoke(true);
    }
}
