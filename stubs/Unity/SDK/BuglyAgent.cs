// Stand-in for Tencent Bugly's BuglyAgent: crash reports go to an outside service, so the calls are taken and nothing is sent.
public static class BuglyAgent
{
    public static void SetUserId(string userId) { }
}
