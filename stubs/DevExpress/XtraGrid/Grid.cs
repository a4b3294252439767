// Stand-in for the DevExpress XtraGrid grid on a Windows Forms DataGridView: the GridView's columns
// become bound DataGridView columns, rows show the DataSource's items and an edited cell is written
// back to its item; CustomRowCellEdit picks the editor settings (a mask) of the cell being edited.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        private GridView m_mainView;
        private MaskGuard m_guard;
        private TextBox m_editBox;

        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public GridView MainView
        {
            get => m_mainView;
            set
            {
                m_mainView = value;
                value.GridControl = this;
            }
        }

        // Shows the items' current values again.
        public void RefreshDataSource()
        {
            var source = DataSource;
            DataSource = null;
            DataSource = source;
        }

        // Makes the DataGridView columns of MainView's visible columns, in VisibleIndex order.
        internal void BuildColumns()
        {
            if (Columns.Count > 0 || m_mainView == null)
            {
                return;
            }
            foreach (var column in m_mainView.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                column.UiColumn = new DataGridViewTextBoxColumn
                {
                    Name = column.Name,
                    DataPropertyName = column.FieldName,
                    HeaderText = column.Caption,
                    ReadOnly = !column.OptionsColumn.AllowEdit
                };
                Columns.Add(column.UiColumn);
            }
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            BuildColumns();
            base.OnDataSourceChanged(e);
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            if (!(e.Control is TextBox box) || m_mainView == null)
            {
                return;
            }
            if (box != m_editBox)
            {
                m_editBox = box;
                m_guard = new MaskGuard(box);
            }
            var cell = CurrentCell;
            var args = new CustomRowCellEditEventArgs(cell.RowIndex, m_mainView.Columns.FirstOrDefault(c => c.UiColumn == cell.OwningColumn), cell.Value);
            m_mainView.RaiseCustomRowCellEdit(args);
            // Only the Mask of a chosen RepositoryItemTextEdit is used here, and only while the
            // cell is being edited. DevExpress edits the cell with the chosen RepositoryItem
            // itself.
            m_guard.Mask = (args.RepositoryItem as RepositoryItemTextEdit)?.Mask;
            m_guard.Reset();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        /// <summary>
        /// This is only stored, since this grid has no group panel. DevExpress shows a group panel
        /// above the column headers when this is true, which is its default.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
    }

    public class OptionsLayoutGrid
    {
        public bool StoreDataSettings { get; set; } = true;
    }

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, object cellValue)
        {
            RowHandle = rowHandle;
            Column = column;
            CellValue = cellValue;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    // The grid's columns and options; GridControl shows them.
    public class GridView : BaseView
    {
        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public GridControl GridControl { get; set; }
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();

        public event CustomRowCellEditEventHandler CustomRowCellEdit;

        public override void EndInit()
        {
            GridControl?.BuildColumns();
        }

        internal void RaiseCustomRowCellEdit(CustomRowCellEditEventArgs e)
        {
            CustomRowCellEdit?.Invoke(this, e);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
    }

    public class GridColumn
    {
        private string m_caption;

        public string Name { get; set; }
        public string FieldName { get; set; }
        /// <summary>
        /// Visible and VisibleIndex are separate here, and BuildColumns needs Visible to be true.
        /// In DevExpress they are linked: a VisibleIndex of -1 hides the column, and setting
        /// Visible to true gives it an index.
        /// </summary>
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        internal DataGridViewColumn UiColumn { get; set; }

        public string Caption
        {
            get => m_caption;
            set
            {
                m_caption = value;
                if (UiColumn != null)
                {
                    UiColumn.HeaderText = value;
                }
            }
        }
    }
}
