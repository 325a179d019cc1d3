// Stand-in for the game server: an account and the user it plays.
using msgmodel;

namespace Server
{
    public class Account
    {
        public string name;
        public string password;
        public User user;
    }
}
