using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// What each kind of entry supports.
    /// </summary>
    public static class ConnectionTypeService
    {
        /// <summary>
        /// The kinds that are not sessions: groups, information, credentials, tools and
        /// password managers.
        /// </summary>
        private static readonly HashSet<ConnectionType> notSessions = new HashSet<ConnectionType>
        {
            ConnectionType.Group, ConnectionType.DataEntry, ConnectionType.Credential, ConnectionType.Contact, ConnectionType.Document,
            ConnectionType.SessionTool, ConnectionType.Macro, ConnectionType.Ping, ConnectionType.Sync, ConnectionType.VPN,
            ConnectionType.DataReport, ConnectionType.Inventory, ConnectionType.Hub, ConnectionType.KeePass, ConnectionType.LastPass,
            ConnectionType.OnePassword, ConnectionType.PasswordBox, ConnectionType.PasswordServer, ConnectionType.StickyPassword,
            ConnectionType.TeamPass, ConnectionType.TrueKey,
        };

        private static readonly HashSet<ConnectionType> rdp = new HashSet<ConnectionType>
        {
            ConnectionType.RDPConfigured, ConnectionType.RDPFilename,
        };

        private static readonly HashSet<ConnectionType> fullScreen = new HashSet<ConnectionType>
        {
            ConnectionType.RDPConfigured, ConnectionType.RDPFilename, ConnectionType.FreeRdp, ConnectionType.VNC, ConnectionType.AppleRemoteDesktop,
            ConnectionType.Citrix, ConnectionType.ICA, ConnectionType.Spice, ConnectionType.VMRC, ConnectionType.VMwareConsole, ConnectionType.HyperV,
            ConnectionType.XWindow, ConnectionType.TeamViewer, ConnectionType.ChromeRemoteDesktop, ConnectionType.Splashtop,
        };

        /// <summary>
        /// The kinds with a built-in client that can be shown in the main window.
        /// </summary>
        private static readonly HashSet<ConnectionType> embedded = new HashSet<ConnectionType>
        {
            ConnectionType.RDPConfigured, ConnectionType.RDPFilename, ConnectionType.FreeRdp, ConnectionType.VNC, ConnectionType.AppleRemoteDesktop,
            ConnectionType.SSHShell, ConnectionType.Telnet, ConnectionType.Rlogin, ConnectionType.WebBrowser, ConnectionType.PowerShell,
            ConnectionType.Terminal, ConnectionType.Ftp, ConnectionType.Sftp, ConnectionType.Scp, ConnectionType.WebDav, ConnectionType.FileExplorer,
        };

        /// <summary>
        /// The kinds that can be written as a URL.
        /// </summary>
        private static readonly HashSet<ConnectionType> connectionString = new HashSet<ConnectionType>
        {
            ConnectionType.RDPConfigured, ConnectionType.SSHShell, ConnectionType.Telnet, ConnectionType.VNC, ConnectionType.WebBrowser,
            ConnectionType.Ftp, ConnectionType.Sftp, ConnectionType.WebDav,
        };

        public static bool SupportConnectionString(Connection connection)
        {
            return connection != null && connectionString.Contains(connection.ConnectionType);
        }

        public static bool SupportConsole(ConnectionType type, string subType)
        {
            return rdp.Contains(type);
        }

        public static bool SupportNoConsole(ConnectionType type, string subType)
        {
            return rdp.Contains(type);
        }

        public static bool SupportFullScreen(ConnectionType type, string subType)
        {
            return fullScreen.Contains(type);
        }

        /// <summary>
        /// Every entry can open a session that asks for the credentials at the host.
        /// </summary>
        public static bool SupportNoCredentialLogon(Connection[] connections)
        {
            return connections.Length != 0 && connections.All(c => SupportNoCredentialLogon(c.ConnectionType, c.ConnectionSubType));
        }

        public static bool SupportNoCredentialLogon(ConnectionType type, string subType)
        {
            return rdp.Contains(type);
        }

        /// <summary>
        /// Users may keep their own settings for sessions of the kind.
        /// </summary>
        public static bool SupportUserSettings(ConnectionType type, string subType)
        {
            return IsSessionType(type);
        }

        /// <summary>
        /// The session can be shown in the main window: a kind with a built-in client, opened
        /// with that client (transport 0) rather than an external program.
        /// </summary>
        public static bool SupportEmbedded(ConnectionType type, string subType, int transportType)
        {
            return embedded.Contains(type) && transportType == 0;
        }

        /// <summary>
        /// Every session can be shown in a window of its own.
        /// </summary>
        public static bool SupportExternal(ConnectionType type, string subType, int transportType)
        {
            return IsSessionType(type);
        }

        /// <summary>
        /// The session can be spread over all the monitors.
        /// </summary>
        public static bool SupportDualMonitor(ConnectionType type, string subType)
        {
            return rdp.Contains(type);
        }

        public static bool IsSessionType(ConnectionType type)
        {
            return !notSessions.Contains(type);
        }

        /// <summary>
        /// A session on a terminal server, which can be logged off.
        /// </summary>
        internal static bool IsRemoteDesktop(ConnectionType type)
        {
            return rdp.Contains(type);
        }
    }
}
