/*
 * Static holder for the game gateway URL, set via SetGatewayGame.
 */
namespace obneto.game.tcp.pro
{
    public static class HttpConfig
    {
        public static string gatewayGame;

        public static void SetGatewayGame(string url)
        {
            gatewayGame = url;
        }
    }
}
