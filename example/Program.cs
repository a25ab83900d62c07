// The host's part of the program: what Unity does before and around the game's own scripts.
using System;

public static class Program
{
    public static int Main(string[] _args) {
        Console.WriteLine("Unlucky 13: the start-up is not joined yet (see README).");
        return 1;
    }
}
