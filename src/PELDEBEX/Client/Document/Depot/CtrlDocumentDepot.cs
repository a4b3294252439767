/*
 * Shows a document depot as a tree of folders and documents inside a DevExpress user control with
 * a toolbar and a context menu. The constructor builds the designer controls and then calls
 * ApplyControlSettings, which sets the toolbar icons, configures the tree list and asks it to load
 * data through this control. BindEventHandlers then sends almost every toolbar item to one shared
 * handler and wires the tree, menu, document-watch and language events. RegisterHandlers publishes
 * the module's actions and events, and DisposeModule withdraws the same set. GetDataTable defines
 * the column schema and GetDataRow fills one row per DepotItem.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using Microsoft.Extensions.Logging;
using static PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Zip;

namespace PELDEBEX.Client.Document.Depot
{
    [Module("Documents.DocumentDepot.Modules.ctrlDocumentDepot", AllowMultipleInstances = true)]
    public sealed partial class CtrlDocumentDepot
        : BaseUserControl, ITreeListHost<DepotItem>

    {
        private static readonly ILogger logger = ApplicationLogging.CreateLogger<CtrlDocumentDepot>();

               
        private readonly IClientImpl client;
        /// <summary>
        /// Assigned at the end of ApplyControlSettings, so it is still null until that method has
        /// run; BindEventHandlers subscribes to its DocumentChanged event.
        /// </summary>
        private DocumentWatchManager documentWatchManager;
        private IModule localModule;

        private EditMode editMode;
        private bool isUpdating;
        private bool isBusy;

        private MultiEntityArgs entityArgs;
        /// <summary>
        /// Shared icon list: it supplies the tree's image list, the file type names and the
        /// checkout marker images used in GetDataRow.
        /// </summary>
        private readonly ShellIconList shellIcons;
        /// <summary>
        /// Captured from the synchronization context that is current when the control is built, so
        /// work scheduled on it runs on that context.
        /// </summary>
        private TaskScheduler taskScheduler;

        private CtrlBaseTreeList<DepotItem> treeList;


        private QueryWorker queryWorker;
        private QueryParam queryParam;
        private bool isLoading;
        private bool isSwitchingView = false;
        private DepotState depotState;

        private IContainer components;
        private BarDockControl barDockControlTop;
        private BarButtonItem viewButton;
        private BarButtonItem editButton;
        private DevExpress.XtraBars.Docking.DockManager m_dockManager;
        private BarDockControl barDockControlLeft;
        private BarButtonItem copyButton;
        private BarDockControl barDockControlRight;
        private BarDockControl barDockControlBottom;
        private OpenFileDialog openFileDialog;
        private BarButtonItem pasteButton;
        private SaveFileDialog saveFileDialog;
        private PopupMenu contextMenu;
        private BarButtonItem renameButton;
        private BarButtonItem deleteButton;
        private BarButtonItem saveAsButton;
        private BarButtonItem zipButton;
        private BarButtonItem checkInButton;
        private BarButtonItem checkOutButton;
        private BarButtonItem revertButton;
        private BarButtonItem diffButton;
        private BarButtonItem versionHistoryButton;
        private BarButtonItem uploadButton;
        private BarButtonItem newFolderButton;
        private BarManager m_barManager;
        private Bar mainBar;
        private BarSubItem categoriesMenu;
        private BarButtonItem syncCategoryFoldersButton;
        private BarButtonItem preferencesButton;
        private BarButtonItem viewFilesButton;
        private BarButtonItem viewAttachmentsButton;
        private BarMdiChildrenListItem windowListItem;
        private DevExpress.Utils.ToolTipController toolTipController;
        private RepositoryItemPictureEdit pictureEdit;
        private PanelControl m_pnlLocalFiles;
        private SplitterControl localFilesSplitter;
        private BarButtonItem pasteAsCopyButton;
        private BarButtonItem cutButton;
        private BarButtonItem createTaskButton;
        private BarButtonItem openTaskButton;
        private RepositoryItemTextEdit dateEditor;
        private RepositoryItemTextEdit nameEditor;

        /// <summary>
        /// The setter is private, so other classes can read and configure the tree list but cannot
        /// replace it.
        /// </summary>
        public CtrlBaseTreeList<DepotItem> TreeList
        {
            get { return treeList; }
            private set { treeList = value; }
        }

        /// <summary>
        /// The call order matters: ApplyControlSettings reads TreeList and the bar items that
        /// InitializeComponent sets up, and it also assigns documentWatchManager, which
        /// BindEventHandlers subscribes to right after.
        /// </summary>
        public CtrlDocumentDepot()
        {
            client = ServerProvider.Server;
            shellIcons = ShellIconList.InstanceOf();

            InitializeComponent();
            
            ApplyControlSettings();
            
            BindEventHandlers();
            RegisterHandlers();
            RegisterDropTargets();
        }

		#region "InitializeComponent"
		/// <summary>
		/// Sets icons, tree options and the initial load under SuspendLayout so the control is not
		/// laid out again after each single change.
		/// </summary>
		private void ApplyControlSettings()
        {
            SuspendLayout();

            m_barManager.Images = ControlIconList.ImageList;

            uploadButton.ImageIndex = ControlIconList.NewUpload;
            newFolderButton.ImageIndex = ControlIconList.FolderNew;
            viewButton.ImageIndex = ControlIconList.ViewDocument;
            editButton.ImageIndex = ControlIconList.Edit;
            revertButton.ImageIndex = ControlIconList.Revert;
            saveAsButton.ImageIndex = ControlIconList.CopyLocal;
            renameButton.ImageIndex = ControlIconList.Rename;
            deleteButton.ImageIndex = ControlIconList.Delete;
            checkInButton.ImageIndex = ControlIconList.CheckIn;
            checkOutButton.ImageIndex = ControlIconList.CheckOut;
            versionHistoryButton.ImageIndex = ControlIconList.VersionHistory;
            copyButton.ImageIndex = ControlIconList.Copy;
            pasteButton.ImageIndex = ControlIconList.Paste;
            pasteAsCopyButton.ImageIndex = ControlIconList.CopyLocal;
            cutButton.ImageIndex = ControlIconList.Cut;

            zipButton.ImageIndex = ControlIconList.Zip;
            categoriesMenu.ImageIndex = ControlIconList.DepotFolder;
            viewFilesButton.ImageIndex = ControlIconList.ThisPC;
            viewAttachmentsButton.ImageIndex = ControlIconList.Depot;

            createTaskButton.ImageIndex = ControlIconList.Task;
            openTaskButton.ImageIndex = ControlIconList.Task;

            // Button states are set once here, before the tree has loaded any data or has a
            // selection.
            UpdateButtonStates();

            TreeList.SelectImageList = shellIcons.ImageList;
            TreeList.EnableKeyEvents = true;
            TreeList.OptionsView.ShowButtons = true;
            TreeList.OptionsView.ShowIndentAsRowStyle = true;
            TreeList.OptionsView.EnableAppearanceEvenRow = true;
            TreeList.OptionsView.EnableAppearanceOddRow = true;
            TreeList.OptionsBehavior.Editable = true;
            TreeList.OptionsBehavior.AllowExpandOnDblClick = true;
            TreeList.OptionsBehavior.ShowEditorOnMouseUp = true;
            TreeList.OptionsMenu.EnableColumnMenu = true;

            // The tree is set to document items before LoadData runs, so the load uses this item
            // type.
            TreeList.CurrentItemType = ItemType.Document;

            // Passes this control as the ITreeListHost, so the tree list can call back into
            // GetDataTable and GetDataRow.
            TreeList.LoadData(this);
            
            // With no entity arguments or an empty list, LoadingEntity is left unset; otherwise
            // only the first entity is used.
            if (entityArgs?.Entities != null  && entityArgs.Entities.Count != 0)
            {
                TreeList.LoadingEntity = entityArgs.Entities[0];
            }

            // Attaches the context menu to the tree list; its BeforePopup handler, wired in
            // BindEventHandlers, updates the paste items each time it opens.
            m_barManager.SetPopupContextMenu(TreeList, contextMenu);

            // The local files panel and its splitter start hidden; the Load handler
            // HideLocalFilesPanel also runs when the control loads.
            localFilesSplitter.Visible = false;
            m_pnlLocalFiles.Visible = false;

            ApplyLocalizedText();
            // Passing false resumes layout without forcing an immediate layout pass.
            ResumeLayout(false);

            documentWatchManager = DocumentWatchManager.Instance;
            // Throws InvalidOperationException if no synchronization context is current, so the
            // control must be built on a thread that has one, such as the UI thread.
            taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }

        #endregion

        #region "RegisterHandlers"
        /// <summary>
        /// Every toolbar button goes to OnToolbarItemClick, so that handler must work out which
        /// item raised the event.
        /// </summary>
        private void BindEventHandlers()
        {
            this.Load += HideLocalFilesPanel;

            uploadButton.ItemClick += OnToolbarItemClick;
            newFolderButton.ItemClick += OnToolbarItemClick;
            renameButton.ItemClick += OnToolbarItemClick;
            deleteButton.ItemClick += OnToolbarItemClick;
            viewButton.ItemClick += OnToolbarItemClick;
            editButton.ItemClick += OnToolbarItemClick;
            checkOutButton.ItemClick += OnToolbarItemClick;
            checkInButton.ItemClick += OnToolbarItemClick;
            versionHistoryButton.ItemClick += OnToolbarItemClick;
            saveAsButton.ItemClick += OnToolbarItemClick;
            revertButton.ItemClick += OnToolbarItemClick;
            copyButton.ItemClick += OnToolbarItemClick;
            pasteButton.ItemClick += OnToolbarItemClick;
            pasteAsCopyButton.ItemClick += OnToolbarItemClick;
            cutButton.ItemClick += OnToolbarItemClick;
            zipButton.ItemClick += OnToolbarItemClick;
            preferencesButton.ItemClick += OnToolbarItemClick;
            syncCategoryFoldersButton.ItemClick += OnToolbarItemClick;

            // These two items use DownChanged instead of ItemClick, so the shared handler also
            // runs when a button is released, not only when it is pressed.
            viewFilesButton.DownChanged += OnToolbarItemClick;
            viewAttachmentsButton.DownChanged += OnToolbarItemClick;

            createTaskButton.ItemClick += OnToolbarItemClick;
            openTaskButton.ItemClick += OnToolbarItemClick;
            

            // Selection changes come from the asynchronous event, and focus changes reset the edit
            // mode through ResetEditMode.
            TreeList.AsyncSelectionChanged += OnTreeSelectionChanged;
            TreeList.ShowingEditor += OnNodeEditing;
            TreeList.ValidatingEditor += ValidateEditedName;
            TreeList.CellValueChanged += HandleCellValueChanged;
            TreeList.KeyUp += HandleTreeKeyUp;
            TreeList.FocusedNodeChanged += ResetEditMode;
            TreeList.BeforeDragNode += OnBeforeDragNode;
            TreeList.DragOver += OnTreeListDragOver;
            TreeList.DragLeave += LinkSelectedDocuments;
            TreeList.DragDrop += OnTreeListDragDrop;
            TreeList.KeyOpen += HandleOpenKey;
            TreeList.KeyDelete += HandleDeleteKey;
            TreeList.GetNodeDisplayValue += FormatDateCell;
            TreeList.CustomNodeCellEdit += SetCellRepositoryItem;


            contextMenu.BeforePopup += UpdatePasteMenuState;

            // Requires documentWatchManager to be assigned already; ApplyControlSettings does this
            // before the constructor calls this method.
            documentWatchManager.DocumentChanged += InvokeRefresh;
            LanguageService.LanguageChanged += HandleLanguageChanged;
        }

        #endregion

        #region RegisterActions - 注册Action与EventHandler


        /// <summary>
        /// Each action and event key is read from the string table, so the ids here must match
        /// those in DisposeModule or the entries stay registered after disposal.
        /// </summary>
        public override void RegisterHandlers()
        {
            AddSupportedAction(StringResources.StringTable.GetString(3026), HandleEntitySelected, false);
            AddSupportedAction(StringResources.StringTable.GetString(3114), RefreshForSingleEntity, false);
            AddSupportedAction(StringResources.StringTable.GetString(3208), HandleAssociateRequested, false);
            AddSupportedAction(StringResources.StringTable.GetString(3306), HandleCopyRequested, false);
            AddSupportedAction(StringResources.StringTable.GetString(3404), HandleLinkRequested, false);
            AddSupportedAction(StringResources.StringTable.GetString(3492), HandleMoveRequested, false);
            AddSupportedAction(StringResources.StringTable.GetString(3580), HandleIdRequested, false);          

            // These three are registered on the shared default module, not on this control, so the
            // same handler must be passed again when they are removed.
            ModuleInfoCollection.DefaultModule.AddSupportedEvent(StringResources.StringTable.GetString(3668), HandleItemSynced, false);
            ModuleInfoCollection.DefaultModule.AddSupportedEvent(StringResources.StringTable.GetString(3740), HandleCategoryTreeRequested, false);                                       
            ModuleInfoCollection.DefaultModule.AddSupportedEvent(StringResources.StringTable.GetString(3814), HandleItemUpdated, false);
        }

        /// <summary>
        /// Runs base cleanup first and then removes the seven actions by key, and the three
        /// default-module events by key together with the handler.
        /// </summary>
        protected override void DisposeModule()
        {
            base.DisposeModule();

            RemoveSupportedAction(StringResources.StringTable.GetString(3026));
            RemoveSupportedAction(StringResources.StringTable.GetString(3114));
            RemoveSupportedAction(StringResources.StringTable.GetString(3208));
            RemoveSupportedAction(StringResources.StringTable.GetString(3306));
            RemoveSupportedAction(StringResources.StringTable.GetString(3404));
            RemoveSupportedAction(StringResources.StringTable.GetString(3492));
            RemoveSupportedAction(StringResources.StringTable.GetString(3580));

            ModuleInfoCollection.DefaultModule.RemoveSupportedEvent(StringResources.StringTable.GetString(3668), HandleItemSynced);
            ModuleInfoCollection.DefaultModule.RemoveSupportedEvent(StringResources.StringTable.GetString(3740), HandleCategoryTreeRequested);
            ModuleInfoCollection.DefaultModule.RemoveSupportedEvent(StringResources.StringTable.GetString(3814), HandleItemUpdated);
        }

        #endregion


        #region "InitArgs"

        public void InitArgs()
        {

        }

        #endregion


        #region "IExecuteDataTable"

        /// <summary>
        /// Fills one row of the schema built by GetDataTable: the id, parent id and image columns
        /// are set for every item, and the remaining columns depend on whether the item is a folder
        /// or a document. Items of any other type keep only those three columns.
        /// </summary>
        public bool GetDataRow(DepotItem item, DataRow row)
        {
            row["log_id"] = item.UID;
            row["type_id"] = item.ParentID;
            row["custom_image"] = item.ImageIndex;

            // Folders have no size, checkout user or real dates, so they get the type name,
            // DateTime.MinValue for both times and an empty checkout user.
            if (item.Type == DepotItemType.Folder)
            {
                row["log_text"] = item.Folder.Name;

                row["file_size"] = null;
                row["file_expand"] = item.Type.ToString();
                row["creation_time"] = DateTime.MinValue;
                row["last_write_time"] = DateTime.MinValue;
                row["user_checkout"] = "";
            }
            else if (item.Type == DepotItemType.Document)
            {
                row["log_text"] = item.ToString();
                row["file_size"] = item.Document.Size.FormatSize();
                row["file_expand"] = shellIcons.GetFileType(item.Document.Name);

                // A type name is only looked for here when the icon list gave no file type; a
                // trimmed ".nd" extension then gets its own localized name.
                if (row["file_expand"] == DBNull.Value)
                {
                    string ext = Path.GetExtension(item.Document.Name);
                    if (ext != null && ext.Trim().EqualsInvariant(".nd"))
                        row["file_expand"] = LanguageService.GetString("NetDisk.NdFormat.NdFormatDocument");
                }
                // Times are converted to local time before display.
                row["creation_time"] = item.Document.CreatedOn.ToLocalTime();
                row["last_write_time"] = item.Document.ModifiedOn.ToLocalTime();
                
                UserItem checkOutUser = null;
                
                // The checkout user column reads item.CheckoutUserId, while the checkout image
                // below reads item.Document.CheckoutUserId.
                if (item.CheckoutUserId == Guid.Empty)
                    row["user_checkout"] = "";
                else
                {
                    checkOutUser = UserDB.UserFromUserId(item.CheckoutUserId);
                    // If the user id cannot be resolved, a localized fallback text is shown in
                    // place of the user name.
                    row["user_checkout"] = checkOutUser?.ToString() ?? LanguageService.GetString("Core.HistoryView.UserChange");
                }

                // Picks the checkout image. Checked out by the logged-in user gives Tick, or
                // TickDirty if modified; checked out by anyone else gives TickBlue, or
                // TickBlueDirty if modified; not checked out but modified gives Dirty; otherwise
                // the cell is empty. For example, a modified document checked out by another user
                // shows TickBlueDirty.
                if (item.Document.CheckoutUserId != Guid.Empty)
                {
                    if (item.Document.CheckoutUserId == Global.Global.LoginUserId)
                        row["image_here_checkout"] = item.IfModified ? shellIcons.ImageList.Images[ShellIconList.TickDirty] : shellIcons.ImageList.Images[ShellIconList.Tick];
                    else
                        row["image_here_checkout"] = item.IfModified ? shellIcons.ImageList.Images[ShellIconList.TickBlueDirty] : shellIcons.ImageList.Images[ShellIconList.TickBlue];
                }
                else if (item.IfModified)
                    row["image_here_checkout"] = shellIcons.ImageList.Images[ShellIconList.Dirty];
                else
                    row["image_here_checkout"] = DBNull.Value;

                // The version count is shown only when Version is above 1; for example, Version 1
                // leaves the cell empty, while Version 3 shows VersionCount.
                if (item.Document.Version > 1)
                    row["version_count"] = item.Document.VersionCount;
                else
                    row["version_count"] = DBNull.Value;
            }

            // Returns true for every item, including item types that match neither branch.
            return true;
        }

        /// <summary>
        /// Column names here must match the names GetDataRow writes to; a name written in
        /// GetDataRow that is missing here would throw when the row is filled.
        /// </summary>
        public DataTable GetDataTable()
        {
            DataTable table = new DataTable("TreeListData");
            // log_id is the primary key, so two items with the same UID cannot both be rows in one
            // table.
            table.PrimaryKey = new[] { table.Columns.Add("log_id", typeof(string)) };           // item id
            // Each row points to its parent's log_id through this column.
            table.Columns.Add("type_id", typeof(string));           // parent item id
            table.Columns.Add("custom_image", typeof(int));         // custom image id
            table.Columns.Add("log_text", typeof(string));          // folder or file name
            table.Columns.Add("version_count", typeof(int));        // version count

            table.Columns.Add("image_here_checkout", typeof(Image));// document check out
            table.Columns.Add("user_checkout", typeof(string));     // user who check out
            table.Columns.Add("last_write_time", typeof(DateTime));  // last write time
            table.Columns.Add("creation_time", typeof(DateTime));    // creation time
            table.Columns.Add("file_expand", typeof(string));       // expand name for doc
            table.Columns.Add("file_size", typeof(string));         // size of doc

            return table;
        }

        #endregion
    }
}
