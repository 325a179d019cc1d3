// Stand-in for the channel SDK's sign-in (the LJ SDK under G6SDKManage): signs this device in; its account is the device id.
using System;
using UnityEngine;

public static class ChannelLogin
{
    private const string DeviceKey = "channel_device_id";
    private const string TokenKey = "channel_token";

    // the login type of the last sign-in (0 guest)
    public static int accountType { get; private set; }

    // the channel's token for this device; empty until signed in
    public static string session { get; private set; } = "";

    // a stable id for this device, made once and kept in PlayerPrefs
    public static string deviceId => Kept(DeviceKey);

    // the account of this device: onSuccess(userId, token); onFail(message) is for a failed or cancelled sign-in,
    // which this device's account never has
    public static void Login(int loginType, Action<string, string> onSuccess, Action<string> onFail)
    {
        accountType = loginType;
        session = Kept(TokenKey);
        onSuccess?.Invoke(deviceId, session);
    }

    private static string Kept(string key)
    {
        string v = PlayerPrefs.GetString(key, "");
        if (v.Length == 0)
        {
            v = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(key, v);
            PlayerPrefs.Save();
        }
        return v;
    }
}
