// Stand-in for the DevExpress XtraTreeList columns: a TreeListColumn names one value of each node
// (FieldName) and says how it is shown and edited.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        private SortOrder m_sortOrder;

        internal TreeList TreeList { get; set; }

        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        /// <summary>
        /// Visible and VisibleIndex don't update each other here. In DevExpress a VisibleIndex of
        /// -1 hides the column, and setting Visible to true gives it an index.
        /// </summary>
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public FormatInfo Format { get; } = new FormatInfo();
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
        public RepositoryItem ColumnEdit { get; set; }

        // Nodes are kept sorted by the values of the column whose SortOrder is not None.
        public SortOrder SortOrder
        {
            get => m_sortOrder;
            set
            {
                m_sortOrder = value;
                TreeList?.SortBy(value == SortOrder.None ? null : this);
            }
        }
    }

    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ShowInCustomizationForm { get; set; } = true;
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private readonly TreeList m_treeList;
        private readonly List<TreeListColumn> m_columns = new List<TreeListColumn>();

        internal TreeListColumnCollection(TreeList treeList)
        {
            m_treeList = treeList;
        }

        public int Count => m_columns.Count;

        public TreeListColumn this[int index] => m_columns[index];

        // The column of that field name, else the column of that name, else null.
        public TreeListColumn this[string fieldName] =>
            m_columns.Find(c => c.FieldName == fieldName) ?? m_columns.Find(c => c.Name == fieldName);

        public void Add(TreeListColumn column)
        {
            column.TreeList = m_treeList;
            m_columns.Add(column);
        }

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn c in columns)
            {
                Add(c);
            }
        }

        public void Clear()
        {
            m_columns.Clear();
        }

        public int IndexOf(TreeListColumn column)
        {
            return m_columns.IndexOf(column);
        }

        public IEnumerator<TreeListColumn> GetEnumerator()
        {
            return m_columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
