using System;
using System.Linq;
using AppKit;
using Foundation;

namespace Client.Controls
{
    /// <summary>
    /// A list of rows in a tree, one or several of them selected.
    /// </summary>
    [Register("TreeListView")]
    public class TreeListView : NSView
    {
        private TreeListNode[] selectedNodes = new TreeListNode[0];

        public TreeListView(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public TreeListView(NSCoder coder) : base(coder)
        {
        }

        public TreeListNode[] Nodes { get; set; } = new TreeListNode[0];

        public bool AllowsMultipleSelection { get; set; }

        /// <summary>
        /// Without multiple selection, only the last node of a new selection stays selected.
        /// </summary>
        public TreeListNode[] SelectedNodes
        {
            get { return this.selectedNodes; }
            set { this.selectedNodes = this.AllowsMultipleSelection || value.Length < 2 ? value : value.Skip(value.Length - 1).ToArray(); }
        }
    }
}
