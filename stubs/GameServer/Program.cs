// Part of the game's server stand-in: the console program that starts it (see Server.cs).
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    // GameServer [PORT [DATA_FOLDER]]: PORT 0 (the default) takes a free port; the data folder defaults to the one
    // beside the program, and keeps what it is sent. Prints the address it listens on, then serves until it is stopped.
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 0;
            string data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
            Console.WriteLine(new Server(data, data).Start(port));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
