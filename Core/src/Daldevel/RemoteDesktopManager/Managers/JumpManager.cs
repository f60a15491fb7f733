using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class JumpManager
    {
        /// <summary>
        /// What the jump button shows: the name of the host the session goes through.
        /// </summary>
        public static string GetJumpLabel(Connection jumpConnection)
        {
            return jumpConnection == null ? "No jump host" : jumpConnection.Name;
        }
    }
}
