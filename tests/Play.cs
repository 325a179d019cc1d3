using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using msgmodel;
using obneto.game;
using obneto.game.ls;
using obneto.game.tcp.pro;
using Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the Player does: the engine stand-in's frames, a touch by hierarchy path.
public static class Play
{
    public static void Start(bool debug = false)
    {
        // what the last run still waits for times out in that run, before its objects go
        TCP.Close();
        // Fifteen seconds of unpaced frames let the timeouts of the last run fire before
        // Engine.Reset removes their objects.
        Frames(15f);
        Engine.Reset();
        // No settings saved by an earlier test reach this one.
        PlayerPrefs.DeleteAll();
        App.isDebug = debug;
        new GameObject("App").AddComponent<App>();
    }

    // The server stand-in on a free port, the game pointed at it; a new user starts with this guideVar.
    public static GameServer Serve(int guideVar = 0)
    {
        string file = null;
        // With guideVar 0 the file stays null, and the server's own new-user data is used.
        if (guideVar > 0)
        {
            file = Path.GetTempFileName();
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "new_user.json"));
            // For example, with guideVar 3, "guideVar": 0 becomes "guideVar": 3.
            File.WriteAllText(file, Regex.Replace(json, "\"guideVar\": *\\d+", "\"guideVar\": " + guideVar));
        }
        // Port 0 takes a free port. The one chosen is read back from server.port.
        var server = new GameServer(0, file);
        server.Start();
        TCPConfig.server = "127.0.0.1:" + server.port;
        // Drops the profile of the previous test's user.
        UserManager.Clear();
        return server;
    }

    // Runs frames until the condition holds; paced at real time, so replies of a server can come.
    public static bool Until(Func<bool> done, float seconds = 10f, bool paced = true)
    {
        var clock = Stopwatch.StartNew();
        // t is game time, one frameStep per frame, so the limit is in game seconds.
        for (float t = 0; t < seconds; t += Engine.frameStep)
        {
            Engine.RunFrame();
            if (done()) return true;
            // How far game time runs ahead of the wall clock. For example, at t 1.0 with step 0.02
            // and 0.5 s elapsed, the wait is 0.52 s.
            double ahead = t + Engine.frameStep - clock.Elapsed.TotalSeconds;
            if (paced && ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
        return false;
    }

    // The battle's state: each group's score and its heroes' state hashes.
    public static int StateHash(LSBattleManager m)
    {
        // Order matters: groups are hashed in the sorted order.
        int h = 17;
        foreach (GroupCtrl g in m.groupCtrlsSorts)
        {
            h = h * 31 + g.scoreCur;
            // Slots up to PeakCount may be freed. Only the allocated ones are hashed.
            for (int i = 0; i < g.heroAgents.PeakCount; i++)
                if (g.heroAgents.arrayAllocation[i]) h = h * 31 + g.heroAgents[i].GetStateHash();
        }
        return h;
    }

    public static void Frames(float seconds)
    {
        Until(() => false, seconds, false);
    }

    // An active object by the end of its hierarchy path, as the Player's click finds it ("#n": the n-th such);
    // with text, one whose UILabel shows it.
    public static GameObject Find(string path, string text = null)
    {
        // n defaults to 1. A '#' at index 0 is not read as a count.
        int n = 1, hash = path.LastIndexOf('#');
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n)) path = path.Substring(0, hash);
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (!go.activeInHierarchy) continue;
            string full = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) full = t.name + "/" + full;
            // The match is either the whole path or a suffix after a '/'. With "#n", the n-th
            // match in FindObjectsOfType order is taken.
            if ((full == path || full.EndsWith("/" + path)) && (text == null || go.GetComponent<UILabel>()?.text == text) && --n == 0) return go;
        }
        return null;
    }

    // The same change to the user on the server and in the game's profile, as if the server had pushed it.
    public static void Change(GameServer server, Action<User> change)
    {
        User mine = UserManager.GetUserProfile().user;
        // Both copies get the same change and no message is sent. The server's copy is changed
        // under its sync lock.
        lock (server.sync) change(server.FindAccount(mine.player_guid).user);
        change(mine);
    }

    public static void Click(string path)
    {
        GameObject go = Find(path);
        Assert.True(go != null, "no active " + path);
        UICamera.Click(go);
    }

    public static string Text(string path)
    {
        GameObject go = Find(path);
        return go == null ? null : go.GetComponent<UILabel>().text;
    }
}

// the other player: a bare connection that logs in and enters the game as the client does
public sealed class Other : IDisposable
{
    private readonly TcpClient _tcp;
    public readonly ulong guid;

    public Other(GameServer server)
    {
        // A read waits at most 10 s for a message.
        _tcp = new TcpClient("127.0.0.1", server.port) { ReceiveTimeout = 10000 };
        guid = Ask<SCLoginVerify>(new CSLoginVerify { account = "other", password = "p" }).player_guid;
        Ask<SCEnterGame>(new CSEnterGame { player_guid = guid });
    }

    public T Ask<T>(IProtoObject msg) where T : class
    {
        byte[] frame = TCPPacket.Pack(msg);
        _tcp.GetStream().Write(frame, 0, frame.Length);
        return Next<T>();
    }

    public T Next<T>() where T : class
    {
        IProtoObject msg;
        // Messages of other types are skipped. A null read ends the stream, and null is returned.
        while ((msg = TCPPacket.Read(_tcp.GetStream())) != null)
            if (msg is T t) return t;
        return null;
    }

    public void Dispose()
    {
        _tcp.Close();
    }
}
