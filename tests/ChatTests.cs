/*
 * Plays chat against a local GameServer. The real client signs in through Play.Start, and a second
 * connection, Other, stands in for another player. Each test starts with the client on the main
 * screen with its chat panel open. It then posts lines or taps buttons through the UI, reads what
 * Other receives, and checks the client's UI and the server's account data. Server accounts are
 * read or changed only while holding _server.sync. Dispose closes Other before stopping the
 * server.
 */
using System;
using msgmodel;
using obneto.game;
using obneto.game.model;
using obneto.game.tcp.pro;
using Server;
using UnityEngine;
using Xunit;

public class ChatTests : IDisposable
{
    /// <summary>
    /// The path of a cloned line in the world channel's list. Play.Find with a text picks the line
    /// that shows that text.
    /// </summary>
    private const string World = "shijie/scrollview/scrollview/grid/item(Clone)";
    /// <summary>
    /// Started before the constructor body, so Play.Start has a server to sign in to.
    /// </summary>
    private readonly GameServer _server = Play.Serve(3);
    private readonly Other _other;
    private readonly UserProfile _user;

    public ChatTests()
    {
        Play.Start();
        Assert.True(Play.Until(() => Play.Find("ui_main/bottom/anniu_liaotian") != null, 15f));
        _user = UserManager.GetUserProfile();
        _other = new Other(_server);
        Play.Click("ui_main/bottom/anniu_liaotian");
        // The chat panel is open once its world tab button exists.
        Assert.True(Play.Until(() => Play.Find("anniu_shijie") != null));
    }

    public void Dispose()
    {
        _other.Dispose();
        _server.Stop();
    }

    // types the line into the panel's field and taps its post button
    private static void Send(string panel, string field, string text)
    {
        Play.Find(panel + "/" + field).GetComponent<UIInput>().value = text;
        Play.Click(panel + "/an_fabu");
    }

    private static bool Toast(string text)
    {
        // Waits for a tip showing exactly this text.
        return Play.Until(() => Play.Find("tip/tip", text) != null);
    }

    [Fact]
    public void ALineSentComesBackOnItsChannel()
    {
        Play.Click("anniu_shijie");
        Send("shijie", "sendcontent", "hi all");
        Assert.True(Play.Until(() => Play.Find(World + "/self/txt", "hi all") != null));
        // A sent line clears the input field.
        Assert.True(string.IsNullOrEmpty(Play.Find("shijie/sendcontent").GetComponent<UIInput>().value));
        DSCChat got = _other.Next<DSCChat>();
        // Other receives the line with the sender's guid.
        Assert.Equal((ChatChannel.chat_all, "hi all", _user.player_guid), (got.channel_id, got.content.chat_content, got.content.from_guid));

        _other.Ask<SCChatError>(new CSSendChat { player_guid = _other.guid, channel_id = ChatChannel.chat_all, chat_content = "hi back" });
        Assert.True(Play.Until(() => Play.Find(World + "/other/txt", "hi back") != null));
        bool isNew;
        ChatContent[] lines = ChatManager.GetAllHasNew(ChatChannel.chat_all, out isNew);
        // ChatManager keeps the line locally too, as the channel's last entry.
        Assert.Equal(("other", "hi back"), (lines[^1].name, lines[^1].chat_content));
    }

    [Fact]
    public void AnEmptyLineAndABannedWordAreStoppedWithTheirMessages()
    {
        Play.Click("anniu_shijie");
        Send("shijie", "sendcontent", "  ");
        Assert.True(Toast(LanguageUtil.GetText("内容不能为空")));
        Send("shijie", "sendcontent", "you shit");
        Assert.True(Toast(LanguageUtil.GetText("屏蔽字库_提示语")));
        // lines arrive in order: the first the other player gets is the good one sent after
        Send("shijie", "sendcontent", "fine");
        // A rejected line never reaches the server, so Other's first line is the one sent after
        // them.
        Assert.Equal("fine", _other.Next<DSCChat>().content.chat_content);
    }

    // a broadcast costs chatAllCost (10) diamonds and needs the chatWorldLadder ladder
    [Fact]
    public void ABroadcastWithoutTheDiamondsOrTheLadderIsRefused()
    {
        Play.Change(_server, u => u.diamond = 5);
        Play.Click("guangbo/an_fabu");
        Assert.True(Toast(LanguageUtil.GetText("没有足够的钻石")));
        // When the broadcast is refused, its popup does not open.
        Assert.Null(Play.Find("ui_tanchu_fabuguangbo/anim"));

        Play.Change(_server, u => u.diamond = 200);
        GlobalDefinition.ClientParmeter.chatWorldLadder = 2;
        Play.Click("guangbo/an_fabu");
        // The message names the required ladder, looked up by id 2.
        Assert.True(Toast(string.Format(LanguageUtil.GetText("达到{0}段位才能发言"), LanguageUtil.GetText(ProtoItemManager.getIItem<ILadder>(2).name))));
        Assert.Null(Play.Find("ui_tanchu_fabuguangbo/anim"));

        GlobalDefinition.ClientParmeter.chatWorldLadder = 1;
        Play.Click("guangbo/an_fabu");
        Send("ui_tanchu_fabuguangbo/anim/pannel", "input", "hear me");
        DSCChat got = _other.Next<DSCChat>();
        Assert.Equal((ChatChannel.chat_broadcast, "hear me"), (got.channel_id, got.content.chat_content));
        Assert.True(Play.Until(() => _user.diamond == 190));
        // 200 − 10 = 190 on both the client and the server account.
        lock (_server.sync) Assert.Equal(190, _server.FindAccount(_user.player_guid).user.diamond);
    }

    [Fact]
    public void FollowAndUnfollowChangeTheCounts()
    {
        Play.Click("anniu_shijie");
        _other.Ask<SCChatError>(new CSSendChat { player_guid = _other.guid, channel_id = ChatChannel.chat_all, chat_content = "follow me" });
        Assert.True(Play.Until(() => Play.Find(World + "/other/txt", "follow me") != null));
        // Tapping the line's avatar, a sibling of its text, opens the other player's info panel.
        UICamera.Click(Play.Find(World + "/other/txt", "follow me").transform.parent.Find("touxiang").gameObject);
        Assert.True(Play.Until(() => Play.Text("xinxi/name") == "other"));
        Assert.Equal("0", Play.Text("xinxi/fensi/shu"));

        Play.Click("xinxi/an_guanzhu");
        Assert.True(Play.Until(() => Play.Find("xinxi/an_yiguanzhu") != null && _user.followsNum == 1));
        Assert.Equal("1", Play.Text("xinxi/fensi/shu"));
        Assert.True(UIFriend.HasFollow(_user, _other.guid));
        // The follow changes the other player's fan count on the server too.
        lock (_server.sync) Assert.Equal(1, _server.FindAccount(_other.guid).user.fansNum);

        Play.Click("xinxi/an_yiguanzhu");
        Assert.True(Play.Until(() => Play.Find("xinxi/an_guanzhu") != null && _user.followsNum == 0));
        Assert.Equal("0", Play.Text("xinxi/fensi/shu"));
        Assert.False(UIFriend.HasFollow(_user, _other.guid));
        lock (_server.sync) Assert.Equal(0, _server.FindAccount(_other.guid).user.fansNum);
    }

    [Fact]
    public void AFriendsLineShowsOnTheFriendsTab()
    {
        // Makes them friends on the server side directly, before the line is sent.
        lock (_server.sync) _server.FindAccount(_other.guid).user.friends.Add(new Friend { uid = _user.player_guid });
        Play.Click("toptag/anniu_haoyou");
        _other.Ask<SCChatError>(new CSSendChat { player_guid = _other.guid, channel_id = ChatChannel.chat_friend, chat_content = "hi friend" });
        Assert.True(Play.Until(() => Play.Find("haoyou/scrollview/scrollview/grid/item(Clone)/other/txt", "hi friend") != null));
    }
}
