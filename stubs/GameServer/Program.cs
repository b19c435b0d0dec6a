// Plain stand-in for the game's PHP servers: the start program.
// dotnet run --project stubs/GameServer -- 8085   (runs until killed)
using System;

internal static class Program
{
    static int Main(string[] args)
    {
        int port = 8085;
        if (args.Length > 0 && !int.TryParse(args[0], out port))
        {
            Console.Error.WriteLine("usage: GameServer [PORT]");
            return 2;
        }
        GameServer server = new GameServer(port);
        server.Start();
        Console.WriteLine("game server stand-in on http://127.0.0.1:" + port);
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        return 0;
    }
}
