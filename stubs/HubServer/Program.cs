// Stands in for a Hub password server: starts the replacement server on this machine.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace HubServer
{
    public static class Program
    {
        /// <summary>
        /// Arguments: the port, the master key, then the names of the vaults. Runs until it is
        /// stopped.
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 2 || !int.TryParse(args[0], NumberStyles.None, CultureInfo.InvariantCulture, out port))
            {
                Console.Error.WriteLine("Usage: HubServer.exe PORT MASTERKEY [VAULT ...]");
                return 1;
            }

            var server = new Server(port, args[1], args.Skip(2));
            server.Start();
            Console.WriteLine("Hub server listening on {0} (Ctrl+C stops it)", server.Url);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
