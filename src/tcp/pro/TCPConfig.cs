namespace obneto.game.tcp.pro
{
    // 连接地址: 所有连接都连 server (Player 的 --server, 默认本机); 选的网关只作记录
    public static class TCPConfig
    {
        public static string server = "127.0.0.1:6666";
        public static Gateway gatewayAccount;

        public static void SetGateWayAccount(Gateway gateway)
        {
            gatewayAccount = gateway;
        }

        public static string host
        {
            get { return server.Substring(0, server.LastIndexOf(':')); }
        }

        public static int port
        {
            get { return int.Parse(server.Substring(server.LastIndexOf(':') + 1)); }
        }
    }
}
