using System;
using System.Linq;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class GroupConnectionTypeManager
    {
        /// <summary>
        /// The group path as it is stored: folders separated by one backslash, each trimmed, no
        /// empty folder; a forward slash also separates folders. Null gives an empty path.
        /// </summary>
        public static string SanitizeGroup(string group)
        {
            var folders = (group ?? string.Empty).Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(folder => folder.Trim())
                .Where(folder => folder.Length > 0);
            return string.Join("\\", folders);
        }
    }
}
