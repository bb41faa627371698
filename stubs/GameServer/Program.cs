// Stand-in for the game's server (not the real server): runs GameServer on 127.0.0.1 until the process is
// stopped. Options: --port N (default 7000), --level N (level of new accounts, default 20).
using System;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = GameServer.DefaultPort;
        for (int i = 0; i + 1 < args.Length; i += 2)
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--level") Account.SeedLevel = ushort.Parse(args[i + 1]);
        GameServer server = new GameServer();
        server.Start(port);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
