/*
 * Covers login against a local server: a new account's first login and relogin, a wrong password,
 * no server at all, recovery once a server returns, and the debug gateway picker. Each instance
 * starts a server in a field initializer and copies every writable static field of LSSetting.
 * Dispose stops the server and writes the copies back. QuitAndLogInAgain stores the credentials
 * before quitting, so the login that follows uses them, and LoggedIn waits up to 10 seconds of
 * frames for a profile.
 */
using System;
using System.Linq;
using System.Reflection;
using msgmodel;
using obneto.game;
using obneto.game.tcp.pro;
using Server;
using Xunit;

public class LoginTests : IDisposable
{
    private readonly GameServer _server = Play.Serve();
    // a debug start (LSSetting.SetDebug) changes the battle settings; the tests after it get them back
    private static readonly FieldInfo[] _settings = typeof(LSSetting).GetFields().Where(f => f.IsStatic && !f.IsLiteral && !f.IsInitOnly).ToArray();
    /// <summary>
    /// Taken per instance in the order of _settings, so index i in Dispose pairs each field with
    /// its own value.
    /// </summary>
    private readonly object[] _settingValues = _settings.Select(f => f.GetValue(null)).ToArray();

    public void Dispose()
    {
        _server.Stop();
        for (int i = 0; i < _settings.Length; i++) _settings[i].SetValue(null, _settingValues[i]);
    }

    private static bool LoggedIn()
    {
        return Play.Until(() => UserManager.GetUserProfile() != null, 10f);
    }

    private static void QuitAndLogInAgain(string password)
    {
        // The username stays and only the password changes, so the next login is for the same
        // account.
        UsernameUtil.SetUsername(UsernameUtil.username, password);
        Manager.QuitGame();
    }

    [Fact]
    public void NewAccountLogsInWithTheStartingKitAndKeepsItsDataOnTheNextLogin()
    {
        Play.Start();
        Assert.True(LoggedIn());
        UserProfile profile = UserManager.GetUserProfile();
        Assert.NotEmpty(profile.kings);
        Assert.NotEmpty(profile.soldiers);
        Assert.True(profile.gold > 0);
        Assert.Equal(0, profile.guideVar);
        Assert.False(string.IsNullOrEmpty(UsernameUtil.username));

        ulong guid = profile.player_guid;
        // Only the server copy gets 4321, so seeing it after the relogin shows the profile came
        // from the server.
        lock (_server.sync) _server.FindAccount(guid).user.gold = 4321;
        QuitAndLogInAgain(UsernameUtil.password);
        Assert.True(LoggedIn());
        Assert.Equal(guid, UserManager.GetUserProfile().player_guid);
        Assert.Equal(4321, UserManager.GetUserProfile().gold);
    }

    [Fact]
    public void WrongPasswordShowsThePasswordMessage()
    {
        Play.Start();
        Assert.True(LoggedIn());
        QuitAndLogInAgain("wrong");
        Assert.True(Play.Until(() => Play.Text("anim/ban/neirong") == LanguageUtil.GetText("密码错误"), 10f));
        Assert.Null(UserManager.GetUserProfile());
    }

    [Fact]
    public void WithNoServerTheLoginEndsInTheFailurePath()
    {
        _server.Stop();
        Play.Start();
        // Only the label's presence is checked, and 30 seconds leaves room for the connection to
        // fail.
        Assert.True(Play.Until(() => Play.Find("anim/ban/neirong") != null, 30f));
        Assert.Null(UserManager.GetUserProfile());
    }

    [Fact]
    public void AfterTheServerComesBackOneTapOnTheCoverLogsIn()
    {
        // The port is kept so the new server listens where TCPConfig.server already points.
        int port = _server.port;
        _server.Stop();
        Play.Start();
        Assert.True(Play.Until(() => Play.Find("anim/ban/neirong") != null, 30f));
        Play.Until(() => false, 1f); // the failure's own reconnect fails while the server is still down
        GameServer server = new GameServer(port);
        server.Start();
        try
        {
            Play.Click("anim/ban/anniu_1/anniu_queren");
            Play.Click("bg");
            Assert.True(LoggedIn());
        }
        finally
        {
            // Dispose only stops the first server, so the second is stopped here even if the login
            // assertion fails.
            server.Stop();
        }
    }

    [Fact]
    public void DebugCoverOpensTheServerListWithOneRowMarkedAndLogsInAfterThePick()
    {
        Play.Start(debug: true);
        Assert.True(Play.Until(() => Play.Find("gateway") != null && Play.Find("ui_lock") == null));
        Play.Click("gateway");
        Assert.True(Play.Until(() => Play.Find("ui_gateway") != null, 2f));
        Assert.Null(UserManager.GetUserProfile());
        Assert.NotNull(Play.Find("select"));
        Assert.Null(Play.Find("select#2"));
        Play.Click("item(Clone)#2");
        Assert.Null(Play.Find("select#2"));
        Play.Click("buttonSelect");
        Assert.True(Play.Until(() => Play.Find("ui_gateway") == null && Play.Find("ui_lock") == null, 2f));
        Play.Click("bg");
        Assert.True(LoggedIn());
        // Row 2 in the list is index 1 of GetGateways, and GetGateway must return that same
        // object.
        Assert.Same(GatewayUtil.GetGateways()[1], GatewayUtil.GetGateway());
    }
}
