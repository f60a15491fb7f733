using System.Collections.Generic;

namespace Client
{
    /// <summary>
    /// A row of a tree list: its text, the object it stands for, its parent and children.
    /// </summary>
    public class TreeListNode
    {
        public TreeListNode(string text, object tag)
        {
            this.Text = text;
            this.Tag = tag;
        }

        public string Text { get; }

        public object Tag { get; }

        public TreeListNode ParentNode { get; private set; }

        public List<TreeListNode> Children { get; } = new List<TreeListNode>();

        public TreeListNode Add(TreeListNode child)
        {
            child.ParentNode = this;
            this.Children.Add(child);
            return child;
        }
    }
}
