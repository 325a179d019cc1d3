// Stand-in for the game server: version check, accounts, entering the game, the player's data, ping.
using System.Collections.Generic;
using System.Linq;
using msgmodel;
using obneto.game.model;
using obneto.game.tcp.pro;

namespace Server
{
    public partial class GameServer
    {
        public const string Version = "1.1.0.0";
        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        private ulong _nextGuid = 10001;

        public Account FindAccount(ulong guid)
        {
            return _accounts.Values.FirstOrDefault(a => a.user.player_guid == guid);
        }

        private void AddLoginHandlers()
        {
            On<CSLogin>((s, m) => s.Send(new SCLogin { code = m.version == Version ? ResponseCode.success : ResponseCode.version_err }));
            On<CSLoginVerify>((s, m) =>
            {
                Account account;
                if (string.IsNullOrEmpty(m.account))
                {
                    s.Send(new SCLoginVerify { code = ResponseCode.account_err });
                    return;
                }
                if (!_accounts.TryGetValue(m.account, out account))
                {
                    User user = ReadJson<User>(_userFile);
                    user.player_guid = _nextGuid++;
                    user.name = m.account;
                    account = new Account { name = m.account, password = m.password, user = user };
                    _accounts[m.account] = account;
                }
                else if (account.password != m.password)
                {
                    s.Send(new SCLoginVerify { code = ResponseCode.password_err });
                    return;
                }
                s.Send(new SCLoginVerify
                {
                    code = ResponseCode.success,
                    gateway_ip = "127.0.0.1",
                    gateway_port = port,
                    player_guid = account.user.player_guid
                });
            });
            On<CSEnterGame>((s, m) =>
            {
                s.account = FindAccount(m.player_guid);
                s.Send(new SCEnterGame { code = s.account == null ? ResponseCode.account_err : ResponseCode.success, player_guid = m.player_guid });
            });
            On<CSLoadPlayerData>((s, m) =>
            {
                if (s.account == null)
                {
                    s.Send(new SCLoadPlayerData { code = ResponseCode.account_err });
                    return;
                }
                s.Send(new SCLoadPlayerData { code = ResponseCode.success, user_data = s.account.user });
                s.Send(new DSCGClientParameter { param = ReadJson<GClientParameter>(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", "client_parameter.json")) });
                List<IBoxList> boxes = ProtoItemManager.getGroup<List<IBoxList>>("IBoxLists");
                s.Send(new DSCStoreBoxes
                {
                    boxListId1 = boxes.Count > 0 ? boxes[0].id : null,
                    boxListId2 = boxes.Count > 1 ? boxes[1].id : null,
                    boxListId3 = boxes.Count > 2 ? boxes[2].id : null
                });
            });
            On<CSPing>((s, m) => s.Send(new SCPing()));
        }
    }
}
