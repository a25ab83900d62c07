// Stand-in for the game's backend server, as a console program: `dotnet run --project
// stubs/BackendServer -- <port>` answers on http://127.0.0.1:<port>/ until the process ends.
using System;
using System.Threading;

namespace BackendStandIn
{
    public static class Program
    {
        public static int Main(string[] _args)
        {
            int port;
            if (_args.Length != 1 || !int.TryParse(_args[0], out port))
            {
                Console.Error.WriteLine("usage: BackendServer <port>");
                return 2;
            }
            BackendServer server = new BackendServer(port);
            server.Start();
            Console.WriteLine("backend stand-in listening on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
