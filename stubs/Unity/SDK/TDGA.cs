// Stand-in for TalkingData's TDGA analytics: events go to an outside service, so the calls are taken and nothing is sent.
using System.Collections.Generic;

public static class TDGA
{
    public static void SetAccountId(string accountId) { }
    public static void SetAccountName(string name, string id) { }
    public static void SetAccountServer(string server) { }
    public static void BeginEndMission(string missionId) { }
    public static void SendEvent(Dictionary<string, object> parameters) { }
}
