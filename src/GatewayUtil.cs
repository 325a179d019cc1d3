/*
 * Keeps a fixed, lazily built table of named server entries and picks one as the active gateway.
 * Init reads a name saved under a preferences key, in debug builds only, or falls back to a
 * default name. SetGateway then stores the entry, persists its name and hands it to the TCP and
 * HTTP configuration. A second game-server endpoint is set later from login results through
 * SetGameway. All state is static and shared, so GetGateway returns null until Init or SetGateway
 * has run.
 */
namespace obneto.game
{
    using obneto.game.tcp.pro;
    using System.Collections.Generic;
    using UnityEngine;

    public static class GatewayUtil
    {
        private static Gateway _gateway;
        /// <summary>
        /// Holds only ip and port, filled from the login verification response; its name and
        /// settingURL stay null.
        /// </summary>
        private static Gateway _gameway;
        private static List<Gateway> _gateWays;
        private const string _key_gateway = "iu_gateway";
        /// <summary>
        /// This is the name looked up when no saved choice applies. Init may overwrite it, and the
        /// new value then stays in effect for any later Init call in the same run.
        /// </summary>
        private static string _default = "外网服";

        public static Gateway GetGateway()
        {
            return _gateway;
        }

        public static Gateway GetGameway()
        {
            return _gameway;
        }

        private static Gateway GetGatewayFromName(string name)
        {
            // Calling GetGateways here builds the table on first use, so _gateWays is non-null
            // from the next line on. Matching is exact, and the first entry with the name wins.
            for (int i = 0; i < GetGateways().Count; i++)
            {
                Gateway item = _gateWays[i];
                if (item.name == name)
                {
                    return item;
                }
            }
            return null;
        }

        public static List<Gateway> GetGateways()
        {
            // The table is built once and the same list instance is returned after that, so
            // changes a caller makes to it are seen by every later lookup.
            if (_gateWays == null)
            {
                _gateWays = new List<Gateway>();
                _gateWays.Add(new Gateway { 
                    name = "内网Linux测试服",
                    ip = "192.168.29.33",
                    port = 6666,
                    settingURL = "http://192.168.40.30:8080/G6GameServer/back"
                });
                _gateWays.Add(new Gateway { 
                    name = "内网开发机一",
                    ip = "192.168.40.23",
                    port = 6666,
                    settingURL = "http://192.168.40.30:8080/G6GameServer/back"
                });
                _gateWays.Add(new Gateway { 
                    name = "内网开发机二",
                    ip = "192.168.40.25",
                    port = 6666,
                    settingURL = "http://192.168.40.30:8080/G6GameServer/back"
                });
                _gateWays.Add(new Gateway { 
                    name = "外网测试服-金山",
                    ip = "203.0.113.10",
                    port = 6666,
                    settingURL = "http://203.0.113.10:8080/G6GameServer/back"
                });
                _gateWays.Add(new Gateway { 
                    name = "外网服",
                    ip = "203.0.113.11",
                    port = 6666,
                    settingURL = "http://203.0.113.10:8080/G6GameServer/back"
                });
                _gateWays.Add(new Gateway { 
                    name = "外网测试服-提审",
                    ip = "203.0.113.10",
                    port = 7777,
                    settingURL = "http://203.0.113.12:8080/G6GameServer/back"
                });
                _gateWays.Add(new Gateway { 
                    name = "海外一测",
                    ip = "203.0.113.13",
                    port = 6666,
                    settingURL = "http://203.0.113.10:8080/G6GameServer/back"
                });
            }
            return _gateWays;
        }

        public static void Init()
        {
            Gateway gateWay = null;
            // A saved choice is honoured only in debug builds. An unknown saved name yields null
            // and drops through to the default.
            if (App.isDebug)
            {
                string savedName = Save.GetString(_key_gateway, string.Empty);
                if (!string.IsNullOrEmpty(savedName))
                {
                    gateWay = GetGatewayFromName(savedName);
                }
            }
            if (gateWay == null)
            {
                // When the Const flag tested here is set, the default name is switched to another
                // table entry before the lookup.
                if (Const.IsReview)
                {
                    _default = "外网测试服-提审";
                }
                gateWay = GetGatewayFromName(_default);
            }
            // SetGateway reads gateWay.name and settingURL, so it needs a non-null entry, and the
            // default name must exist in the table.
            SetGateway(gateWay);
        }

        public static void SetGameway(string ip, int port)
        {
            _gameway = new Gateway {
                ip = ip,
                port = port
            };
        }

        public static void SetGateway(Gateway gateWay)
        {
            _gateway = gateWay;
            // Persisting the name is what lets a later debug-build Init restore this choice.
            Save.SetString(_key_gateway, gateWay.name);
            TCPConfig.SetGateWayAccount(gateWay);
            HttpConfig.SetGatewayGame(_gateway.settingURL);
        }
    }
}
