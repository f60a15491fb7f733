using System.Collections.Generic;
using Daldevel.Core.Graphics;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// An entry of a menu, or a separator line. It keeps what the menu manager sets; the client
    /// draws it.
    /// </summary>
    public class MenuItem
    {
        public MenuItem(string name, bool isSeparator)
        {
            this.Name = name;
            this.IsSeparator = isSeparator;
        }

        public string Name { get; }

        public bool IsSeparator { get; }

        public bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;

        public object Tag { get; set; }

        public string Text { get; set; }

        public IImage LargeImage { get; set; }

        public List<MenuItem> DropDownItems { get; } = new List<MenuItem>();
    }
}
