// Stand-in for the game server: accounts, users and battles kept in memory, on 127.0.0.1.
using System;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("Server: the login handlers come with their issue.");
            return 0;
        }
    }
}
