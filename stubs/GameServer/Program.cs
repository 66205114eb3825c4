// Stand-in of the game's API server (the real one is not rebuilt): answers each posted scene
// with a reply file from a folder; it computes nothing.
//
// Usage: GameServer <port> <replyFolder>   (port 0 picks a free port)
// Runs until Enter or Ctrl+C; if stdin is closed it keeps running until killed.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("Usage: GameServer <port> <replyFolder>");
                return 2;
            }

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };

            using (StubServer server = new StubServer(port, args[1]))
            {
                server.Log = line => Console.WriteLine(line);
                server.Start();
                Console.WriteLine("GameServer listening on " + server.Url + ", replies from " + server.ReplyFolder);

                Thread enterWatcher = new Thread(() =>
                {
                    // ReadLine returns null at end of stdin: then only Ctrl+C or a kill stops us.
                    if (Console.ReadLine() != null)
                    {
                        stop.Set();
                    }
                }) { IsBackground = true };
                enterWatcher.Start();

                stop.WaitOne();
            }
            Console.WriteLine("GameServer stopped");
            return 0;
        }
    }
}
