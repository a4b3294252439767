// Stand-in for the DevExpress XtraTreeList option objects, enums, appearances and view info.
// Flags the Windows Forms tree view can show are passed on to it; the others are kept as set.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList
{
    public enum ShowButtonModeEnum
    {
        Default,
        ShowAlways,
        ShowForFocusedRow
    }

    public enum DrawFocusRectStyle
    {
        None,
        CellFocus,
        RowFocus
    }

    public class TreeListOptionsView
    {
        private readonly TreeView m_view;

        internal TreeListOptionsView(TreeView view)
        {
            m_view = view;
        }

        // Expand buttons.
        public bool ShowButtons
        {
            get => m_view.ShowPlusMinus;
            set => m_view.ShowPlusMinus = value;
        }

        // Lines and buttons of the root level.
        public bool ShowRoot
        {
            get => m_view.ShowRootLines;
            set => m_view.ShowRootLines = value;
        }

        public bool ShowIndentAsRowStyle { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool AutoCalcPreviewLineCount { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowPreview { get; set; }
        public bool ShowVertLines { get; set; } = true;
        public bool ShowFocusedFrame { get; set; } = true;
    }

    public class TreeListOptionsBehavior
    {
        // ShowEditor opens an editor only when this is set.
        public bool Editable { get; set; } = true;

        // A node drag starts only when this is set.
        public bool DragNodes { get; set; }

        public bool AllowExpandOnDblClick { get; set; } = true;
        public bool ShowEditorOnMouseUp { get; set; }
        public bool ResizeNodes { get; set; } = true;
        public bool AutoMoveRowFocus { get; set; }
        public bool MoveOnEdit { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        // Ctrl and Shift clicks select several nodes only when this is set.
        public bool MultiSelect { get; set; }

        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
    }

    public class TreeListOptionsNavigation
    {
        public bool AutoMoveRowFocus { get; set; }
        public bool MoveOnEdit { get; set; } = true;
    }

    // Row colours: Row gives the tree's colours, SelectedRow those of the selected nodes.
    public class TreeListAppearanceCollection
    {
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject FooterPanel { get; } = new AppearanceObject();
        public AppearanceObject GroupButton { get; } = new AppearanceObject();
        public AppearanceObject GroupFooter { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
        public AppearanceObject TreeLine { get; } = new AppearanceObject();
        public AppearanceObject Preview { get; } = new AppearanceObject();
    }

    public class TreeListViewInfo
    {
        private readonly TreeView m_view;

        internal TreeListViewInfo(TreeView view)
        {
            m_view = view;
        }

        // Rows that fit in the client area.
        public int VisibleRowCount => m_view.VisibleCount;
    }
}
