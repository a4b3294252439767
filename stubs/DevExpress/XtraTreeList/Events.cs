// Stand-in for the DevExpress XtraTreeList event arguments, delegates, hit info and multi-selection
// that the depot uses with its tree list.
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; }
    }

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node)
        {
            Column = column;
            Value = value;
        }

        public TreeListColumn Column { get; }
        public object Value { get; }
    }

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node)
        {
            OldNode = oldNode;
        }

        public TreeListNode OldNode { get; }
    }

    // Raised before a node drag starts; CanDrag = false keeps the node from being dragged.
    public class BeforeDragNodeEventArgs : NodeEventArgs
    {
        public BeforeDragNodeEventArgs(TreeListNode node) : base(node)
        {
        }

        public bool CanDrag { get; set; } = true;
    }

    // Asks for the text of a cell: a handler may replace Value.
    public class GetNodeDisplayValueEventArgs : NodeEventArgs
    {
        public GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node)
        {
            Column = column;
            Value = value;
        }

        public TreeListColumn Column { get; }
        public object Value { get; set; }
    }

    // Asks which editor settings a cell uses when it is edited.
    public class GetCustomNodeCellEditEventArgs : NodeEventArgs
    {
        public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column) : base(node)
        {
            Column = column;
            RepositoryItem = column.ColumnEdit;
        }

        public TreeListColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    public delegate void BeforeDragNodeEventHandler(object sender, BeforeDragNodeEventArgs e);
    public delegate void GetNodeDisplayValueEventHandler(object sender, GetNodeDisplayValueEventArgs e);
    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

    // What lies under a point of the tree list.
    public class TreeListHitInfo
    {
        internal TreeListHitInfo(TreeListNode node)
        {
            Node = node;
        }

        /// <summary>
        /// Only the node is kept here; the DevExpress hit info also tells which column and which
        /// kind of element (its HitInfoType) lie under the point.
        /// </summary>
        public TreeListNode Node { get; }
    }

    // The selected nodes; every change repaints the nodes and raises the tree's SelectionChanged.
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly TreeList m_treeList;
        private readonly List<TreeListNode> m_nodes = new List<TreeListNode>();

        internal TreeListMultiSelection(TreeList treeList)
        {
            m_treeList = treeList;
        }

        public int Count => m_nodes.Count;

        public TreeListNode this[int index] => m_nodes[index];

        public void Add(TreeListNode node)
        {
            if (node != null && !m_nodes.Contains(node))
            {
                m_nodes.Add(node);
                m_treeList.OnSelectionChanged(new[] { node });
            }
        }

        public void Remove(TreeListNode node)
        {
            if (m_nodes.Remove(node))
            {
                m_treeList.OnSelectionChanged(new[] { node });
            }
        }

        public void Clear()
        {
            Set(new TreeListNode[0]);
        }

        public void Set(IEnumerable<TreeListNode> nodes)
        {
            var changed = new List<TreeListNode>(m_nodes);
            m_nodes.Clear();
            foreach (TreeListNode n in nodes)
            {
                if (!m_nodes.Contains(n))
                {
                    m_nodes.Add(n);
                }
                if (!changed.Remove(n))
                {
                    changed.Add(n);
                }
            }
            if (changed.Count > 0)
            {
                m_treeList.OnSelectionChanged(changed);
            }
        }

        public bool Contains(TreeListNode node)
        {
            return m_nodes.Contains(node);
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return m_nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
