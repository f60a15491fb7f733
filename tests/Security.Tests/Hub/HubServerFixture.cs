using System;
using System.Net;
using System.Net.Sockets;
using HubServer;

namespace Security.Tests.Hub
{
    /// <summary>
    /// The replacement Hub server, in this process on a free loopback port, with the master key
    /// "master" and the vaults Vault1 and Vault2 (and the personal vault).
    /// </summary>
    public sealed class HubServerFixture : IDisposable
    {
        public const string MasterKey = "master";

        public HubServerFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            this.Server = new Server(port, MasterKey, new[] { "Vault1", "Vault2" });
            this.Server.Start();
        }

        public Server Server { get; private set; }

        public void Dispose()
        {
            this.Server.Dispose();
        }
    }
}
