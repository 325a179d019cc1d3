/*
 * Plain holder for one server entry: display name, host, port and settings URL.
 */
namespace obneto.game
{
    public class Gateway
    {
        public string name;
        public string ip;
        public int port;
        public string settingURL;
    }
}
