// Stand-in for the DevExpress XtraTreeList nodes: a TreeListNode is one row of the tree list, shown
// by a Windows Forms TreeNode; it keeps one value per column.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        internal readonly TreeNode View = new TreeNode();
        internal object[] Values;
        internal object Key;
        internal object Data;

        internal TreeListNode(TreeList treeList, object[] values)
        {
            TreeList = treeList;
            Values = values;
            View.Tag = this;
            Nodes = new TreeListNodes(treeList, View.Nodes, false);
        }

        public TreeList TreeList { get; }
        public TreeListNodes Nodes { get; }
        public object Tag { get; set; }
        public TreeListNode ParentNode => View.Parent?.Tag as TreeListNode;
        public bool HasChildren => View.Nodes.Count > 0;

        public bool Expanded
        {
            get => View.IsExpanded;
            set
            {
                if (value)
                {
                    View.Expand();
                }
                else
                {
                    View.Collapse();
                }
            }
        }

        public bool Selected
        {
            get => TreeList.Selection.Contains(this);
            set
            {
                if (value)
                {
                    TreeList.Selection.Add(this);
                }
                else
                {
                    TreeList.Selection.Remove(this);
                }
            }
        }

        // Index into the tree's state image list: a small mark drawn before the node's image.
        public int StateImageIndex
        {
            get => View.StateImageIndex;
            set => View.StateImageIndex = value;
        }

        /// <summary>
        /// Takes only a column here; the DevExpress GetValue also accepts a column's field name or
        /// index.
        /// </summary>
        public object GetValue(TreeListColumn column)
        {
            int i = TreeList.Columns.IndexOf(column);
            return i >= 0 && i < Values.Length ? Values[i] : null;
        }

        /// <summary>
        /// Internal in this stub, so code outside it cannot set a cell; the DevExpress TreeListNode
        /// has a public SetValue.
        /// </summary>
        internal void SetValue(TreeListColumn column, object value)
        {
            int i = TreeList.Columns.IndexOf(column);
            if (i < 0)
            {
                return;
            }
            if (i >= Values.Length)
            {
                System.Array.Resize(ref Values, TreeList.Columns.Count);
            }
            Values[i] = value;
            TreeList.RefreshNode(this);
        }
    }

    // The child nodes of a node (or the root nodes of a tree list), in the order they are shown.
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeList m_treeList;
        private readonly bool m_root;
        internal readonly TreeNodeCollection Items;

        internal TreeListNodes(TreeList treeList, TreeNodeCollection items, bool root)
        {
            m_treeList = treeList;
            Items = items;
            m_root = root;
        }

        public int Count => Items.Count;

        public TreeListNode this[int index] => (TreeListNode)Items[index].Tag;

        public void Clear()
        {
            if (m_root)
            {
                m_treeList.ClearNodes();
            }
            else
            {
                Items.Clear();
            }
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            foreach (TreeNode n in Items)
            {
                yield return (TreeListNode)n.Tag;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
