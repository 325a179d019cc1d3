// Stand-in for the channel SDK's payment: no money is taken here, so every payment answers unpaid unless a test sets paid.
using System;

public static class ChannelPay
{
    private static bool _paid;

    // for tests only
    public static void SetPaid(bool paid)
    {
        _paid = paid;
    }

    public static void Pay(string productId, Action<bool> onResult)
    {
        onResult?.Invoke(_paid);
    }
}
