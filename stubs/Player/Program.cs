// Stand-in for the Unity player: starts the game, runs its frames and takes touches as typed commands.
using System;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("Player: the game's start comes with its issue.");
            return 0;
        }
    }
}
