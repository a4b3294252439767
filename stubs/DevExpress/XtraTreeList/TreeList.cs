// Stand-in for the DevExpress XtraTreeList TreeList, built on a Windows Forms TreeView: each node
// shows the text of the visible columns (with the first visible column being the tree column) and
// its image; several nodes can be selected (Ctrl/Shift click) and a cell is edited through the
// tree view's label editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeList : TreeView, ISupportInitialize
    {
        private readonly ToolTip m_errorTip = new ToolTip();
        private BorderStyles m_borderStyle;
        private TreeListNode m_focused;
        private TreeListNode m_anchor;
        private TreeListNode m_editNode;
        private TreeListColumn m_sortColumn;
        private bool m_moving;
        private bool m_byCode;
        private TreeListNode m_pressed;

        public TreeList()
        {
            HideSelection = false;
            Nodes = new TreeListNodes(this, base.Nodes, true);
            Columns = new TreeListColumnCollection(this);
            Selection = new TreeListMultiSelection(this);
            OptionsView = new TreeListOptionsView(this);
            ViewInfo = new TreeListViewInfo(this);
        }

        public event CancelEventHandler ShowingEditor;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event CellValueChangedEventHandler CellValueChanged;
        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        public event BeforeDragNodeEventHandler BeforeDragNode;
        public event GetNodeDisplayValueEventHandler GetNodeDisplayValue;
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        public event EventHandler SelectionChanged;

        public new TreeListNodes Nodes { get; }
        public TreeListColumnCollection Columns { get; }
        public TreeListMultiSelection Selection { get; }
        public TreeListOptionsView OptionsView { get; }
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public TreeListViewInfo ViewInfo { get; }
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public object MenuManager { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public TreeListColumn FocusedColumn { get; set; }

        // Images of the nodes; a node's StateImageIndex also points into it.
        public ImageList SelectImageList
        {
            get => ImageList;
            set
            {
                // State images come from this same list here; the DevExpress TreeList takes them
                // from its own StateImageList property.
                ImageList = value;
                StateImageList = value;
            }
        }

        public new BorderStyles BorderStyle
        {
            get => m_borderStyle;
            set
            {
                m_borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
            }
        }

        public TreeListNode FocusedNode
        {
            get => SelectedNode?.Tag as TreeListNode;
            set
            {
                m_byCode = true;
                try
                {
                    SelectedNode = value?.View;
                }
                finally
                {
                    m_byCode = false;
                }
                FocusChanged();
            }
        }

        // The text box of the open cell editor, null when no cell is edited.
        public TextBox ActiveEditor => m_editNode == null ? null : Controls.OfType<TextBox>().FirstOrDefault();

        public int TopVisibleNodeIndex => TopNode == null ? 0 : GetVisibleIndexByNode((TreeListNode)TopNode.Tag);

        /// <summary>
        /// Does nothing here; in DevExpress the BeginInit/EndInit pair holds back updates until
        /// initialization ends.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
            // Only the Row colours are applied, and only at EndInit; later changes and the even,
            // odd, focused and line appearances are not drawn, while DevExpress applies them as
            // they change.
            if (Appearance.Row.Options.UseBackColor)
            {
                BackColor = Appearance.Row.BackColor;
            }
            if (Appearance.Row.Options.UseForeColor)
            {
                ForeColor = Appearance.Row.ForeColor;
            }
        }

        // Adds a node whose column values are the items of nodeData (an object[] in column order).
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            // A null nodeData throws here, while the DevExpress AppendNode accepts null and adds a
            // node with empty cells.
            var node = new TreeListNode(this, (object[])((object[])nodeData).Clone());
            InsertNode(node, parentNode);
            return node;
        }

        public virtual void ClearNodes()
        {
            Selection.Clear();
            m_byCode = true;
            try
            {
                base.Nodes.Clear();
                // Mono keeps the removed node as the tree view's selected node.
                SelectedNode = null;
            }
            finally
            {
                m_byCode = false;
            }
            m_anchor = null;
            FocusChanged();
        }

        public void ClearSelection()
        {
            Selection.Clear();
        }

        public void SetFocusedNode(TreeListNode node)
        {
            FocusedNode = node;
        }

        public void MakeNodeVisible(TreeListNode node)
        {
            node.View.EnsureVisible();
        }

        public TreeListHitInfo CalcHitInfo(Point point)
        {
            return new TreeListHitInfo(GetNodeAt(point)?.Tag as TreeListNode);
        }

        // Position of the node among the rows that are shown (its ancestors expanded), or -1.
        public int GetVisibleIndexByNode(TreeListNode node)
        {
            int i = 0;
            foreach (TreeListNode n in VisibleNodes(base.Nodes))
            {
                if (n == node)
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

        public TreeListNode FindNodeByKeyID(object keyID)
        {
            return AllNodes(base.Nodes).FirstOrDefault(n => Equals(n.Key, keyID));
        }

        // Edits the focused cell: ShowingEditor may cancel; the tree view's label editor opens on
        // the focused node. Committing it (Enter, leaving it, or CloseEditor) raises ValidatingEditor
        // and, when the value is valid and new, stores it in the focused column and raises
        // CellValueChanged.
        public void ShowEditor()
        {
            TreeListNode node = FocusedNode;
            if (node == null || !OptionsBehavior.Editable)
            {
                return;
            }
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            TreeListColumn column = FocusedColumn;
            if (e.Cancel || column == null || !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly)
            {
                return;
            }
            // A RepositoryItem that a handler sets is discarded, and the editor is always the tree
            // view's text label; DevExpress edits and draws the cell with the item the handler
            // assigns.
            CustomNodeCellEdit?.Invoke(this, new GetCustomNodeCellEditEventArgs(node, column));
            m_editNode = node;
            LabelEdit = true;
            // The label editor opens on the focused cell's text alone.
            node.View.Text = CellText(node, column);
            node.View.BeginEdit();
        }

        // Commits the open cell editor.
        public void CloseEditor()
        {
            m_editNode?.View.EndEdit(false);
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnAfterLabelEdit(e);
            TreeListNode node = m_editNode;
            TreeListColumn column = FocusedColumn;
            m_editNode = null;
            LabelEdit = false;
            // The node's text is always rebuilt from its values, never taken from the label.
            e.CancelEdit = true;
            if (node != null)
            {
                node.View.Text = NodeText(node);
            }
            if (node == null || column == null || e.Label == null)
            {
                return;
            }
            var v = new BaseContainerValidateEditorEventArgs(e.Label);
            ValidatingEditor?.Invoke(this, v);
            // An invalid entry closes the editor here and is dropped after a three-second tooltip;
            // the DevExpress TreeList keeps its editor open and shows the error.
            if (!v.Valid)
            {
                if (!string.IsNullOrEmpty(v.ErrorText))
                {
                    m_errorTip.Show(v.ErrorText, this, node.View.Bounds.Left, node.View.Bounds.Bottom, 3000);
                }
                return;
            }
            if (Equals(Convert.ToString(node.GetValue(column)), Convert.ToString(v.Value)))
            {
                return;
            }
            node.SetValue(column, v.Value);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, column, v.Value));
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (m_moving)
            {
                return;
            }
            // Keys move the focus and the selection (clicks are handled in OnMouseDown).
            if (!m_byCode && e.Action != TreeViewAction.ByMouse && e.Node != null)
            {
                Pick((TreeListNode)e.Node.Tag, ModifierKeys);
            }
            FocusChanged();
        }

        // A tree view that gets the focus focuses its first node when none is: no user's pick.
        protected override void OnGotFocus(EventArgs e)
        {
            m_byCode = true;
            try
            {
                base.OnGotFocus(e);
            }
            finally
            {
                m_byCode = false;
            }
        }

        // A click selects (Ctrl: toggles, Shift: extends) and focuses the node under the mouse.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            var hit = GetNodeAt(e.X, e.Y)?.Tag as TreeListNode;
            m_pressed = null;
            if (hit != null && (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right))
            {
                // A right click on a selected node keeps the selection (for the context menu); a
                // plain left press on one keeps it for a drag, and picks the node on release.
                if (hit.Selected && (e.Button == MouseButtons.Right || ModifierKeys == Keys.None))
                {
                    m_pressed = e.Button == MouseButtons.Left ? hit : null;
                }
                else
                {
                    Pick(hit, ModifierKeys);
                }
                FocusedNode = hit;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (m_pressed != null && GetNodeAt(e.X, e.Y)?.Tag == m_pressed)
            {
                Pick(m_pressed, Keys.None);
            }
            m_pressed = null;
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            m_pressed = null;
            var node = (e.Item as TreeNode)?.Tag as TreeListNode;
            if (node == null || !OptionsBehavior.DragNodes)
            {
                return;
            }
            var b = new BeforeDragNodeEventArgs(node);
            BeforeDragNode?.Invoke(this, b);
            if (b.CanDrag)
            {
                DoDragDrop(node, DragDropEffects.All);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_errorTip.Dispose();
            }
            base.Dispose(disposing);
        }

        // Repaints the nodes whose selection changed and raises SelectionChanged.
        protected internal virtual void OnSelectionChanged(IEnumerable<TreeListNode> changed)
        {
            Color back = Appearance.SelectedRow.BackColor.IsEmpty ? SystemColors.Highlight : Appearance.SelectedRow.BackColor;
            Color fore = Appearance.SelectedRow.ForeColor.IsEmpty ? SystemColors.HighlightText : Appearance.SelectedRow.ForeColor;
            foreach (TreeListNode n in changed)
            {
                bool selected = Selection.Contains(n);
                n.View.BackColor = selected ? back : Color.Empty;
                n.View.ForeColor = selected ? fore : Color.Empty;
            }
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        // Puts a node (text and values set) under parent, or at the root when parent is null.
        protected internal void InsertNode(TreeListNode node, TreeListNode parent)
        {
            node.View.Text = NodeText(node);
            TreeNodeCollection items = parent == null ? base.Nodes : parent.View.Nodes;
            if (node.View.TreeView == null)
            {
                items.Add(node.View);
                return;
            }
            // Moving an existing node keeps its focus and expansion.
            bool focused = SelectedNode == node.View;
            bool expanded = node.View.IsExpanded;
            m_moving = true;
            try
            {
                node.View.Remove();
                items.Add(node.View);
                if (expanded)
                {
                    node.View.Expand();
                }
                if (focused)
                {
                    SelectedNode = node.View;
                }
            }
            finally
            {
                m_moving = false;
            }
        }

        // Shows the node's current values; a node whose sort value changed moves to its place.
        internal void RefreshNode(TreeListNode node)
        {
            node.View.Text = NodeText(node);
            TreeNode prev = node.View.PrevNode;
            TreeNode next = node.View.NextNode;
            if (m_sortColumn != null && (prev != null && Compare(prev, node.View) > 0 || next != null && Compare(node.View, next) > 0))
            {
                InsertNode(node, node.ParentNode);
            }
        }

        internal void SortBy(TreeListColumn column)
        {
            m_sortColumn = column;
            TreeViewNodeSorter = column == null ? null : new NodeComparer(this);
        }

        private int Compare(TreeNode a, TreeNode b)
        {
            object x = ((TreeListNode)a.Tag).GetValue(m_sortColumn);
            object y = ((TreeListNode)b.Tag).GetValue(m_sortColumn);
            int c = x is IComparable cx && x.GetType() == y?.GetType()
                ? cx.CompareTo(y)
                : string.Compare(Convert.ToString(x), Convert.ToString(y), StringComparison.CurrentCultureIgnoreCase);
            return m_sortColumn.SortOrder == SortOrder.Descending ? -c : c;
        }

        // The node's text: the display texts of the visible columns (by VisibleIndex), images left out.
        private string NodeText(TreeListNode node)
        {
            var parts = new List<string>();
            foreach (TreeListColumn column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                string text = CellText(node, column);
                if (text.Length > 0)
                {
                    parts.Add(text);
                }
            }
            return string.Join("   ", parts);
        }

        private string CellText(TreeListNode node, TreeListColumn column)
        {
            object value = node.GetValue(column);
            if (GetNodeDisplayValue != null)
            {
                var e = new GetNodeDisplayValueEventArgs(node, column, value);
                GetNodeDisplayValue(this, e);
                value = e.Value;
            }
            return value is Image ? string.Empty : column.Format.GetDisplayText(value);
        }

        private void Pick(TreeListNode node, Keys modifiers)
        {
            bool multi = OptionsSelection.MultiSelect;
            if (multi && (modifiers & Keys.Control) != 0)
            {
                node.Selected = !node.Selected;
                m_anchor = node;
            }
            else if (multi && (modifiers & Keys.Shift) != 0 && m_anchor != null)
            {
                List<TreeListNode> rows = VisibleNodes(base.Nodes).ToList();
                int a = rows.IndexOf(m_anchor);
                int b = rows.IndexOf(node);
                Selection.Set(a < 0 ? new List<TreeListNode> { node } : rows.GetRange(Math.Min(a, b), Math.Abs(a - b) + 1));
            }
            else
            {
                Selection.Set(new[] { node });
                m_anchor = node;
            }
        }

        private void FocusChanged()
        {
            TreeListNode now = FocusedNode;
            if (!OptionsSelection.MultiSelect)
            {
                Selection.Set(now == null ? new TreeListNode[0] : new[] { now });
            }
            if (now != m_focused)
            {
                TreeListNode old = m_focused;
                m_focused = now;
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, now));
            }
        }

        private static IEnumerable<TreeListNode> VisibleNodes(TreeNodeCollection items)
        {
            foreach (TreeNode n in items)
            {
                yield return (TreeListNode)n.Tag;
                if (n.IsExpanded)
                {
                    foreach (TreeListNode c in VisibleNodes(n.Nodes))
                    {
                        yield return c;
                    }
                }
            }
        }

        private static IEnumerable<TreeListNode> AllNodes(TreeNodeCollection items)
        {
            foreach (TreeNode n in items)
            {
                yield return (TreeListNode)n.Tag;
                foreach (TreeListNode c in AllNodes(n.Nodes))
                {
                    yield return c;
                }
            }
        }

        private class NodeComparer : IComparer
        {
            private readonly TreeList m_treeList;

            public NodeComparer(TreeList treeList)
            {
                m_treeList = treeList;
            }

            public int Compare(object x, object y)
            {
                return m_treeList.Compare((TreeNode)x, (TreeNode)y);
            }
        }
    }
}
