// Stand-in for the client's tree list library: a tree list of items (T) filled through a host
// (ITreeListHost<T>) that describes the columns as a DataTable and fills one DataRow per item.
// Column 0 of the table is the item's UID, column 1 its parent's UID, column 2 its image index,
// and the others are its values, shown in their order; the first of them is the tree column. A drag
// of nodes carries the selected items.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Library.BaseTreeList
{
    public interface IBaseTreeListArgs
    {
        string UID { get; }
    }

    public interface ITreeListHost<T> where T : class, IBaseTreeListArgs
    {
        CtrlBaseTreeList<T> TreeList { get; }
        DataTable GetDataTable();
        void CustomizeColumns();
        void InitArgs();
        void AfterInit();
        bool GetDataRow(T args, DataRow row);
        bool IsArgsVisible(T args);
        bool IsFilteringAllowed();
    }

    public class CtrlBaseTreeList<T> : TreeList where T : class, IBaseTreeListArgs
    {
        private readonly Dictionary<string, TreeListNode> m_nodes = new Dictionary<string, TreeListNode>();
        // Nodes shown at the root until their parent (by UID) arrives.
        private readonly Dictionary<string, List<TreeListNode>> m_orphans = new Dictionary<string, List<TreeListNode>>();
        private ITreeListHost<T> m_host;
        private DataTable m_table;
        private bool m_selectionPosted;
        private List<T> m_reported;

        public CtrlBaseTreeList()
        {
            // Without a selection the focused node is the selection (see SelectionArgs).
            FocusedNodeChanged += (s, e) => PostSelectionChanged();
        }

        public delegate void NodeEventDlg(object sender, IList<T> objects, KeyEventArgs e);

        // Raised once after one or more selection changes, from the message loop.
        public event EventHandler AsyncSelectionChanged;

        // Enter and Delete on the tree (when EnableKeyEvents is set), with the selected items.
        public event NodeEventDlg KeyOpen;
        public event NodeEventDlg KeyDelete;

        public bool EnableKeyEvents { get; set; }
        public ItemType CurrentItemType { get; set; }
        public IEntityItem LoadingEntity { get; set; }

        // The items of the selected nodes, or the focused node's item when none is selected.
        public IList<T> SelectionArgs
        {
            get
            {
                IEnumerable<TreeListNode> nodes = Selection.Count > 0 ? Selection : new[] { FocusedNode };
                return nodes.Select(FindArgs).Where(a => a != null).ToList();
            }
        }

        public T FocusedArgs => FindArgs(FocusedNode);

        public void SetLoadingEntity(IEntityItem entity)
        {
            LoadingEntity = entity;
        }

        // Makes one column per column of the host's table, then lets the host set them up.
        public void LoadData(ITreeListHost<T> host)
        {
            m_host = host;
            m_table = host.GetDataTable();
            ResetAll();
            Columns.Clear();
            for (int i = 0; i < m_table.Columns.Count; i++)
            {
                string field = m_table.Columns[i].ColumnName;
                Columns.Add(new TreeListColumn
                {
                    FieldName = field,
                    Name = field,
                    Caption = field,
                    Visible = i >= 3,
                    VisibleIndex = i >= 3 ? i - 3 : -1
                });
            }
            host.CustomizeColumns();
            host.InitArgs();
            host.AfterInit();
        }

        public T FindArgs(TreeListNode node)
        {
            return node?.Data as T;
        }

        public T FindArgs(string uid)
        {
            return FindArgs(FindNode(uid));
        }

        public TreeListNode FindNode(string uid)
        {
            return uid != null && m_nodes.TryGetValue(uid, out TreeListNode node) ? node : null;
        }

        public IList<T> FindAllArgs()
        {
            return m_nodes.Values.Select(FindArgs).ToList();
        }

        public void AddArgs(T args)
        {
            Put(args, false);
        }

        // Adds (or updates) the items; select makes the added nodes the selection.
        public void AddArgsRange(T[] args, bool select = false)
        {
            List<TreeListNode> nodes = args.Select(a => Put(a, false)).Where(n => n != null).ToList();
            if (select)
            {
                Selection.Set(nodes);
            }
        }

        // Shows the item's current row; refreshChildren also rereads the rows of the items below it;
        // the image is reread only when refreshImage is set.
        public void UpdateArgs(T args, bool refreshChildren, bool refreshImage)
        {
            TreeListNode node = Put(args, refreshImage);
            if (refreshChildren && node != null)
            {
                foreach (TreeListNode child in node.Nodes.ToList())
                {
                    UpdateArgs(FindArgs(child), true, refreshImage);
                }
            }
        }

        public void UpdateArgsRange(T[] args, bool refreshChildren, bool refreshImage)
        {
            foreach (T a in args)
            {
                UpdateArgs(a, refreshChildren, refreshImage);
            }
        }

        public void ResetAll()
        {
            ClearNodes();
            ClearPreviousSelectedIndices();
        }

        public override void ClearNodes()
        {
            base.ClearNodes();
            m_nodes.Clear();
            m_orphans.Clear();
        }

        // Forgets the selection reported last, so the next change is reported even if it is equal.
        public void ClearPreviousSelectedIndices()
        {
            m_reported = null;
        }

        protected internal override void OnSelectionChanged(IEnumerable<TreeListNode> changed)
        {
            base.OnSelectionChanged(changed);
            PostSelectionChanged();
        }

        private void PostSelectionChanged()
        {
            if (!IsHandleCreated)
            {
                RaiseAsyncSelectionChanged();
            }
            else if (!m_selectionPosted)
            {
                m_selectionPosted = true;
                BeginInvoke(new Action(RaiseAsyncSelectionChanged));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!EnableKeyEvents || ActiveEditor != null)
            {
                return;
            }
            if (e.KeyCode == Keys.Enter)
            {
                KeyOpen?.Invoke(this, SelectionArgs, e);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                KeyDelete?.Invoke(this, SelectionArgs, e);
            }
        }

        // With the built-in node drag off (DragNodes), dragging a node drags the selected items as a DragItem<T>
        // from the record the tree shows.
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            if (!OptionsBehavior.DragNodes && SelectionArgs.Count > 0)
            {
                var data = new DataObject();
                data.SetData(typeof(DragItem<T>), new DragItem<T>(SelectionArgs, LoadingEntity?.Entity, DragDropAction.Move, CurrentItemType));
                DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
            }
        }

        private void RaiseAsyncSelectionChanged()
        {
            m_selectionPosted = false;
            List<T> now = SelectionArgs.ToList();
            if (m_reported != null && m_reported.SequenceEqual(now))
            {
                return;
            }
            m_reported = now;
            AsyncSelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        // Fills the item's row and creates or updates its node; null when the host skips the item.
        private TreeListNode Put(T args, bool refreshImage)
        {
            DataRow row = m_table.NewRow();
            if (!m_host.IsArgsVisible(args) || !m_host.GetDataRow(args, row))
            {
                return null;
            }
            object[] values = row.ItemArray.Select(v => v is DBNull ? null : v).ToArray();
            TreeListNode node = FindNode(args.UID);
            bool added = node == null;
            if (added)
            {
                node = new TreeListNode(this, values);
                node.Key = args.UID;
                m_nodes[args.UID] = node;
            }
            else
            {
                node.Values = values;
            }
            node.Data = args;
            if (added || refreshImage)
            {
                node.View.ImageIndex = node.View.SelectedImageIndex = values[2] is int image ? image : -1;
            }
            string parentId = values[1] as string;
            TreeListNode parent = FindNode(parentId);
            if (added || parent != node.ParentNode)
            {
                if (parent == null && !string.IsNullOrEmpty(parentId))
                {
                    if (!m_orphans.TryGetValue(parentId, out List<TreeListNode> waiting))
                    {
                        m_orphans[parentId] = waiting = new List<TreeListNode>();
                    }
                    waiting.Add(node);
                }
                InsertNode(node, parent);
            }
            else
            {
                RefreshNode(node);
            }
            if (added && m_orphans.TryGetValue(args.UID, out List<TreeListNode> children))
            {
                m_orphans.Remove(args.UID);
                foreach (TreeListNode child in children.Where(c => (string)c.Values[1] == args.UID))
                {
                    InsertNode(child, node);
                }
            }
            return node;
        }
    }

    // Updates tree rows from a worker thread: the update runs on the tree's UI thread.
    public class TreeListHandler<T> where T : class, IBaseTreeListArgs
    {
        private readonly CtrlBaseTreeList<T> m_treeList;

        public TreeListHandler(CtrlBaseTreeList<T> treeList)
        {
            m_treeList = treeList;
        }

        public void Update(T args)
        {
            Update(args, false, true);
        }

        public void Update(T args, bool refreshChildren, bool refreshImage)
        {
            if (m_treeList.InvokeRequired)
            {
                m_treeList.Invoke(new Action(() => m_treeList.UpdateArgs(args, refreshChildren, refreshImage)));
            }
            else
            {
                m_treeList.UpdateArgs(args, refreshChildren, refreshImage);
            }
        }
    }
}
