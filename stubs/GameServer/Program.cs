// Stand-in of the game's server: the console entry. Starts the server on 127.0.0.1 and runs until
// Enter or Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = Server.DefaultPort;
            string seed = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if (args[i] == "--seed" && i + 1 < args.Length) seed = args[++i];
            }

            Server server = Server.Start(port, seed);
            Console.WriteLine("GameServer stand-in listening on " + server.BaseUrl + " (seed " + server.Data.SeedPath + ")");
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            new Thread(() => { try { if (Console.ReadLine() != null) done.Set(); } catch (Exception) { } }) { IsBackground = true }.Start();
            done.Wait();
            server.Stop();
            return 0;
        }
    }
}
