/*
 * Holds the signed-in player's profile, a client profile and a global-definition object as static
 * state. The login flow calls SetUser once player data arrives, then EnterGame. EnterGame
 * registers the player id and name with the two SDK agents and loads either the main scene or the
 * guide, depending on guide progress. UpdateUser merges later server data into the same profile.
 * Clear drops only the profile and leaves the client profile and global definitions in place.
 */
namespace obneto.game
{
    using obneto.game.ls;
    using obneto.game.model;
    using obneto.game.tcp.pro;
    using msgmodel;
    using ProtoBuf;
    using System.IO;
    using UnityEngine;

    public class UserManager
    {
        public static GlobalDefinition _golbalDef;
        private static ClientProfile _clientProfile;
        private static UserProfile _userProfile;

        public static void Clear()
        {
            _userProfile = null;
        }

        public static void EnterGame(UIRootLoading loading)
        {
            Manager.loadingObj = loading;
            // With no profile set, the method only stores the loading object on Manager and
            // returns.
            if (GetUserProfile() != null)
            {
                UserProfile userProfile = GetUserProfile();
                string id = userProfile.player_guid.ToString();
                BuglyAgent.SetUserId(id);
                TDGA.SetAccountId(id);
                TDGA.SetAccountName(userProfile.name, userProfile.player_guid + string.Empty);
                TDGA.BeginEndMission("0-用户登录");
                Gateway gateway = GatewayUtil.GetGateway();
                if (gateway != null)
                {
                    TDGA.SetAccountServer(gateway.name);
                }
                if (GetUserProfile().guideVar > 0)
                {
                    Manager.LoadLevel(SceneType.MAIN, null);
                }
                else
                {
                    LSBattleManager.EnterGuide();
                }
            }
        }

        public static GlobalDefinition GetGlobalDef(bool option_create)
        {
            // Passing true replaces any existing instance with a new one. Passing false returns
            // the current one, which is null until one has been created.
            if (option_create)
            {
                _golbalDef = new GlobalDefinition();
            }
            return _golbalDef;
        }

        public static ClientProfile GetClientProfile()
        {
            return _clientProfile;
        }

        public static int GetUserItemNum(int shortId)
        {
            // A profile must already be set. The first item with a matching id gives the count,
            // and a missing item counts as 0.
            UserProfile userProfile = _userProfile;
            int count = userProfile.items.Count;
            for (int i = 0; i < count; i++)
            {
                Item item = userProfile.items[i];
                if (item.itemId == shortId)
                {
                    return item.num;
                }
            }
            return 0;
        }

        public static UserProfile GetUserProfile()
        {
            return _userProfile;
        }

        public static void HandleActionresult(HttpAction action)
        {
        }

        public static void LeaveGame(UIRootLoading loading)
        {
            Manager.LoadLevel(SceneType.COVER, null);
        }

        public static void SetClientProfile(ClientProfile value)
        {
            _clientProfile = value;
        }

        public static UserProfile SetUser(User value)
        {
            if (value == null)
            {
                Debug.LogError("Set user is null");
                return null;
            }
            // Only the first call builds a profile. Later calls ignore value and return the
            // existing profile, so later data has to go through UpdateUser.
            if (_userProfile == null)
            {
                _userProfile = new UserProfile(value);
                _userProfile.InitPMap();
                // A ladderId of 0 is replaced by the shortId of a ladder item looked up by name,
                // and an empty header gets a fixed default string.
                if (_userProfile.ladderId == 0)
                {
                    ILadder ladder = ProtoItemManager.getIItem<ILadder>("塑料");
                    _userProfile.ladderId = ladder.shortId;
                }
                if (string.IsNullOrEmpty(_userProfile.header))
                {
                    _userProfile.header = "touxiang_1";
                }
            }
            return _userProfile;
        }

        public static void UpdateUser(User value)
        {
            if (value == null)
            {
                Debug.LogError("update user is null");
            }
            else
            {
                if (_userProfile == null)
                {
                    SetUser(value);
                }
                // value is serialized and then merged into the stored User under protobuf merge
                // rules: fields present in value overwrite, and repeated fields are appended.
                MemoryStream dest = new MemoryStream();
                Serializer.Serialize<User>(dest, value);
                dest.Position = 0L;
                Serializer.Merge<User>(dest, _userProfile.user);
                dest.Dispose();
                dest.Close();
            }
        }
    }
}
