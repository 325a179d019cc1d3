/*
 * Checks config lookups and the client profile with no server: an item found by name, by numeric
 * short id and in its group, and a profile built from a User that finds its kings and pieces and
 * takes serialized pushes. The constructor loads all config items, and xUnit builds a new instance
 * for each test, so every test starts with them loaded.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using msgmodel;
using obneto.game;
using obneto.game.model;
using obneto.game.tcp.pro;
using ProtoBuf;
using Xunit;

public class DataTests
{
    public DataTests()
    {
        ProtoItemManager.LoadAll();
    }

    /// <summary>
    /// Serializes with protobuf-net into the byte form that UpdatePItem is handed in the test
    /// below.
    /// </summary>
    private static byte[] Bytes(Item item)
    {
        var stream = new MemoryStream();
        Serializer.Serialize(stream, item);
        return stream.ToArray();
    }

    [Fact]
    public void ConfigItemsAreFoundByIdAndByShortId()
    {
        IUnit archer = ProtoItemManager.getIItem<IUnit>("弓手");
        Assert.Same(archer, ProtoItemManager.getIItem<IUnit>(archer.shortId));
        Assert.Contains(archer, ProtoItemManager.getGroup<List<IUnit>>("IUnits"));
        Assert.Null(ProtoItemManager.getIItem<IUnit>("没有这个"));
        IUnit none;
        // A short id of -1 matches nothing, so TryGetIItem returns false.
        Assert.False(ProtoItemManager.TryGetIItem(-1, out none));
    }

    [Fact]
    public void ProfileFindsItsPiecesAndTakesItemPushes()
    {
        var user = new User();
        user.kings.Add(new King { uid = 1, itemId = 21, level = 2 });
        user.items.Add(new Item { uid = 5, itemId = 107, num = 5 });
        var profile = new UserProfile(user);
        Assert.Equal(2, profile.GetPKingbyItemid(21).level);
        Assert.Equal(5, profile.GetPItembyItemid("碎片-法师").num);
        Assert.Null(profile.GetPSoldierbyItemid(2));

        // a push replaces the piece with that uid, adds a new one, and the batch ends sorted by uid
        profile.UpdatePItem(UserProfile.Items_Type, 5, Bytes(new Item { uid = 5, itemId = 107, num = 9 }));
        profile.UpdatePItem(UserProfile.Items_Type, 2, Bytes(new Item { uid = 2, itemId = 101, num = 1 }));
        profile.UpdatePItemFinish(UserProfile.Items_Type);
        Assert.Equal(new ulong[] { 2, 5 }, profile.items.Select(i => i.uid));
        Assert.Equal(9, profile.GetPItembyItemid(107).num);
        // Deleting uid 2 drops the piece with itemId 101, so the lookup by that itemId returns
        // null.
        profile.DeletPItem(UserProfile.Items_Type, 2);
        Assert.Null(profile.GetPItembyItemid(101));
    }
}
