// Stand-in for the DotNetMagic tree node: a named node with child nodes and a path from the root.
using System.Collections.ObjectModel;
using System.IO;

namespace Crownwood.DotNetMagic.Controls
{
    public class Node
    {
        public Node(string text)
        {
            Text = text;
            Nodes = new NodeCollection(this);
        }

        public string Text { get; set; }
        public Node Parent { get; private set; }
        public NodeCollection Nodes { get; }

        public string FullPath
        {
            get { return Parent == null ? Text : Path.Combine(Parent.FullPath, Text); }
        }

        public class NodeCollection : Collection<Node>
        {
            private readonly Node m_owner;

            internal NodeCollection(Node owner)
            {
                m_owner = owner;
            }

            /// <summary>
            /// Only insertion sets Parent here; a removed or replaced node keeps it, unlike the
            /// library.
            /// </summary>
            protected override void InsertItem(int index, Node item)
            {
                item.Parent = m_owner;
                base.InsertItem(index, item);
            }
        }
    }
}
