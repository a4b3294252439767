/*
 * Sets up a document-depot view built around a DevExpress tree list. It builds a paste-special
 * submenu in code, assigns menu icons, configures the list, wires menu, list, drag-drop,
 * document-watcher and language events, and registers module actions and events. The constructor
 * runs these steps in a fixed order, and InitEvents depends on the watcher that InitControls
 * stores at its end. As the tree list's host, the control supplies a DataTable schema keyed by UID
 * with a ParentID column, fills one row per folder or document item, and sets the columns'
 * captions, widths and formats. Filtering is turned off and every item is reported as visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using DevExpress.XtraBars.Docking;

using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Utils.Common;
using PELDEBEX.Library.Editor;

using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Main.BusinessPanel;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Documents.DocumentDepot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Access.Cache;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;

using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Client.Framework.Attributes;

namespace PELDEBEX.Client.Document.Depot
{
    #region class ctrlDocumentDepot

    public sealed partial class ctrlDocumentDepot : BaseUserControl, ITreeListHost<DepotItem>
    {
        #region Vars

        /// <summary>
        /// Set from the shared DocumentWatchManager instance at the end of InitControls. It stays
        /// null until then, and InitEvents subscribes to its DocumentChanged event.
        /// </summary>
        private DocumentWatchManager m_documentWatcher;
        /// <summary>
        /// Taken from ServerProvider.Server once, when the control is constructed, so later changes
        /// to that provider are not seen here.
        /// </summary>
        private readonly IClientImpl m_server = ServerProvider.Server;
        /// <summary>
        /// Starts as Disabled.
        /// </summary>
        private EditMode m_editMode = EditMode.Disabled;
        /// <summary>
        /// Shared icon list. It provides the tree list's node images, the file-type text for
        /// document rows, and the check-out and modified status images.
        /// </summary>
        private readonly ShellIconList m_shellIconList = ShellIconList.InstanceOf();

        /// <summary>
        /// Module to which the FileExplorer will
        /// give messages.
        /// </summary>
        private IModule m_modFileExplorer; 

        private bool m_isSwitchingLocalFiles=false;
        private DevExpress.XtraBars.BarSubItem m_mnuPasteSpecial;
        private DevExpress.XtraBars.BarButtonItem m_mnuPasteDuplicate;
        private DevExpress.XtraBars.BarButtonItem m_mnuPasteLink;
        private DevExpress.XtraBars.BarButtonItem m_mnuPasteMove;
        private bool m_ifLoading;
        private bool m_ifLoaded;
        private MultiEntityArgs m_lastRequest;
        private QueryWorker m_queryWorker;
        private DocumentChangedDelegate m_documentChanged;

        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarButtonItem m_mnuViewDocument;
        private DevExpress.XtraBars.BarButtonItem m_mnuEditDocument;
        private DevExpress.XtraBars.Docking.DockManager m_dockManager;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem m_mnuCopy;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private System.Windows.Forms.OpenFileDialog m_openFileDialog;
        private DevExpress.XtraBars.BarButtonItem m_mnuPaste;
        private System.Windows.Forms.SaveFileDialog m_saveFileDialog;
        private DevExpress.XtraBars.PopupMenu m_ppuMain;
        private DevExpress.XtraBars.BarButtonItem m_mnuRename;
        private DevExpress.XtraBars.BarButtonItem m_mnuDelete;
        private DevExpress.XtraBars.BarButtonItem m_mnuCopyLocal;
        private DevExpress.XtraBars.BarButtonItem m_mnuPublishDocument;
        private DevExpress.XtraBars.BarButtonItem m_mnuToPDF;
        private DevExpress.XtraBars.BarButtonItem m_mnuArchive;
        private DevExpress.XtraBars.BarButtonItem m_mnuCheckIn;
        private DevExpress.XtraBars.BarButtonItem m_mnuCheckOut;
        private DevExpress.XtraBars.BarButtonItem m_mnuRevert;
        private DevExpress.XtraBars.BarButtonItem m_mnuDiff;
        private DevExpress.XtraBars.BarButtonItem m_mnuVersionHistory;
        private DevExpress.XtraBars.BarButtonItem m_mnuUploadDocument;
        private DevExpress.XtraBars.BarButtonItem m_mnuNewFolder;
        private DevExpress.XtraBars.BarSubItem m_mnuSharePointCollaboration;
        private DevExpress.XtraBars.BarButtonItem m_mnuGotoCollaboration;
        private DevExpress.XtraBars.BarButtonItem m_mnuNewSharePoint;
        private DevExpress.XtraBars.BarButtonItem m_mnuAddToSharePoint;
        private DevExpress.XtraBars.BarManager m_barManager;
        private DevExpress.XtraBars.Bar m_barMain;
        private DevExpress.XtraBars.BarSubItem m_mnuCategories;
        private DevExpress.XtraBars.BarButtonItem m_mnuUpdateCategories;
        private DevExpress.XtraBars.BarButtonItem m_mnuSettingCategories;
        private DevExpress.XtraBars.BarButtonItem m_mnuMyComputer;
        private DevExpress.XtraBars.BarButtonItem m_mnuMyDepot;
        private DevExpress.XtraBars.BarMdiChildrenListItem m_mnuWindowList;
        private DevExpress.Utils.ToolTipController m_toolTipController;
        private PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> m_lvwList;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit m_picStatusIcon;
        private DevExpress.XtraEditors.PanelControl m_pnlLocalFiles;
        private DevExpress.XtraEditors.SplitterControl m_splitter;
        private DevExpress.XtraBars.BarButtonItem m_mnuPasteAsCopy;
        private DevExpress.XtraBars.BarButtonItem m_mnuCut;

        #endregion    

        #region Constructor
        /// <summary>
        /// Runs the setup steps in a fixed order. InitializeComponent creates the designer controls
        /// that every later step touches. InitControls must come before InitEvents, because it
        /// assigns m_documentWatcher and InitEvents subscribes to that object's event.
        /// </summary>
        public ctrlDocumentDepot()
        {
            InitializeComponent();

            InitControls();

            InitEvents();
           
            RegisterHandlers();

            InitDrop();
        }

        /// <summary>
        /// Builds the paste-special menu in code, assigns icons, configures the tree list and hands
        /// it this control as host, binds the context menu and hides the local-files panel. Layout
        /// is suspended for the whole sequence.
        /// </summary>
        private void InitControls()
        {
            // Suspends layout so that the many property changes below do not each trigger a
            // relayout. ResumeLayout(false) at the end releases it without forcing an immediate
            // layout pass.
            this.SuspendLayout();

            //initiate PasteSpecial menu
            m_mnuPasteSpecial = new DevExpress.XtraBars.BarSubItem();
            // The submenu and its three child items all receive the same category GUID.
            m_mnuPasteSpecial.CategoryGuid = new Guid("92a51176-4c22-47a4-a4bc-7e169fc831b5");
            
            m_mnuPasteDuplicate = new DevExpress.XtraBars.BarButtonItem();
            m_mnuPasteLink = new DevExpress.XtraBars.BarButtonItem();
            m_mnuPasteMove = new DevExpress.XtraBars.BarButtonItem();

            m_mnuPasteDuplicate.CategoryGuid = new Guid("92a51176-4c22-47a4-a4bc-7e169fc831b5");
            m_mnuPasteLink.CategoryGuid = new Guid("92a51176-4c22-47a4-a4bc-7e169fc831b5");
            m_mnuPasteMove.CategoryGuid = new Guid("92a51176-4c22-47a4-a4bc-7e169fc831b5");

            //add PasteSpecial to the management bar and its sub-menu.
            //we need to reuse the barmanager of the list
            this.m_barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { 
                this.m_mnuPasteSpecial,this.m_mnuPasteLink,  
                this.m_mnuPasteDuplicate, this.m_mnuPasteMove});

            // Adds the submenu to the context menu with a CaptionGlyph paint style, so it shows
            // both its caption and its icon.
            m_ppuMain.LinksPersistInfo.Add(new LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuPasteSpecial, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph));
                

            m_mnuPasteSpecial.Caption = "Paste Special";
            m_mnuPasteDuplicate.Caption = "Duplicate";
            m_mnuPasteLink.Caption = "Link";
            m_mnuPasteMove.Caption = "Move";

            // Links the three child items under the submenu in the order Duplicate, Link, Move.
            m_mnuPasteSpecial.LinksPersistInfo.AddRange(new LinkPersistInfo[] {new LinkPersistInfo(m_mnuPasteDuplicate),
                                                                               new LinkPersistInfo(m_mnuPasteLink),
                                                                    new LinkPersistInfo(m_mnuPasteMove)});

            // ImageIndex values only resolve against the bar manager's image collection. That
            // collection therefore has to be set before the indexes below are assigned.
            m_barManager.Images = ControlIconList.ImageList;
            
            this.m_mnuUploadDocument.ImageIndex = ControlIconList.NewUpload;
            this.m_mnuNewFolder.ImageIndex = ControlIconList.FolderNew;
            this.m_mnuViewDocument.ImageIndex = ControlIconList.ViewDocument;
            this.m_mnuEditDocument.ImageIndex = ControlIconList.Edit;
            this.m_mnuRevert.ImageIndex = ControlIconList.Revert;
            this.m_mnuCopyLocal.ImageIndex = ControlIconList.CopyLocal;
            this.m_mnuRename.ImageIndex = ControlIconList.Rename;
            this.m_mnuDelete.ImageIndex = ControlIconList.Delete;
            this.m_mnuCheckIn.ImageIndex = ControlIconList.CheckIn;
            this.m_mnuCheckOut.ImageIndex = ControlIconList.CheckOut;
            this.m_mnuVersionHistory.ImageIndex = ControlIconList.VersionHistory;
            this.m_mnuCopy.ImageIndex = ControlIconList.Copy;
            this.m_mnuPaste.ImageIndex = ControlIconList.Paste;
            this.m_mnuPasteAsCopy.ImageIndex = ControlIconList.CopyLocal;
            this.m_mnuCut.ImageIndex = ControlIconList.NewUpload;
            this.m_mnuPasteSpecial.ImageIndex = ControlIconList.Show;
            this.m_mnuPasteDuplicate.ImageIndex = ControlIconList.CopyLocal;
            this.m_mnuPasteLink.ImageIndex = ControlIconList.ContactSync ;
            this.m_mnuPasteMove.ImageIndex = ControlIconList.NewUpload;
            
            this.m_mnuToPDF.ImageIndex = ControlIconList.Adobe;
            this.m_mnuArchive.ImageIndex = ControlIconList.Zip;

            
            this.m_mnuCategories.ImageIndex = ControlIconList.DepotFolder;
            this.m_mnuMyComputer.ImageIndex = ControlIconList.MyComputer;
            this.m_mnuMyDepot.ImageIndex = ControlIconList.MyFiles;


            // Runs after the icons are assigned.
            SetButtons();
            
            // Node images for the list come from the shell icon list, not from the bar manager's
            // control icons.
            this.m_lvwList.SelectImageList = this.m_shellIconList.ImageList;
            // Key events are enabled on the list. InitEvents subscribes KeyOpen and KeyDelete
            // handlers to it.
            this.m_lvwList.EnableKeyEvents = true;

            this.m_lvwList.OptionsView.ShowButtons = true;
            this.m_lvwList.OptionsView.ShowIndentAsRowStyle = true;
            this.m_lvwList.OptionsView.EnableAppearanceEvenRow = true;
            this.m_lvwList.OptionsView.EnableAppearanceOddRow = true;
            // Editing is enabled for the whole list, but CustomizeColumns limits it per column:
            // Name is editable and StatusIcon is read-only. ShowEditorOnMouseUp opens the editor
            // on mouse release.
            this.m_lvwList.OptionsBehavior.Editable = true;
            this.m_lvwList.OptionsBehavior.AllowExpandOnDblClick = true;
            this.m_lvwList.OptionsBehavior.ShowEditorOnMouseUp = true;
            this.m_lvwList.OptionsMenu.EnableColumnMenu = true;

            // Passes this control to the tree list as its ITreeListHost, which gives the list
            // access to GetDataTable, GetDataRow, CustomizeColumns and the visibility and
            // filtering answers below.
            this.m_lvwList.LoadData(this);
            
            // Marks the first entity of the last request as loading, but only when a request
            // exists and holds at least one entity. With a null request, null entities or an empty
            // list, the marker is skipped.
            if (m_lastRequest != null && m_lastRequest.Entities != null && m_lastRequest.Entities.Count > 0)
                this.m_lvwList.SetLoadingEntity(m_lastRequest.Entities[0]);
            
            //Binding the menu with list
            m_barManager.SetPopupContextMenu(m_lvwList, m_ppuMain);
            
            // The splitter and local-files panel start hidden, so only the depot list is shown at
            // first.
            this.m_splitter.Visible = false;
            this.m_pnlLocalFiles.Visible = false;
            
            // Called once every menu item exists, including the paste-special items created above,
            // and before layout resumes.
            ChangeUILanguage();
            this.ResumeLayout(false);

            // Must stay here, before InitEvents runs. Otherwise the DocumentChanged subscription
            // in InitEvents would dereference a null field.
            m_documentWatcher = DocumentWatchManager.Instance;
        }


        

        /// <summary>
        /// Subscribes all handlers. Nearly every menu item shares menu_ItemClick, which therefore
        /// has to tell items apart by the item that raised the event.
        /// </summary>
        private void InitEvents()
        {
            this.Load += new EventHandler(ctrlDocumentDepot_Load);

            //menu event handlers
            this.m_mnuUploadDocument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            // The same handler is attached to each menu button, so adding a new menu item means
            // subscribing it here as well as handling it inside menu_ItemClick.
            this.m_mnuNewFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuViewDocument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuEditDocument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuCheckOut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuCheckIn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuVersionHistory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuCopyLocal.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuRevert.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuPublishDocument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuNewSharePoint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuGotoCollaboration.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuAddToSharePoint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuPaste.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuPasteAsCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuCut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuToPDF.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuArchive.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuSettingCategories.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuUpdateCategories.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            // My Computer and My Depot hook DownChanged rather than ItemClick, so menu_ItemClick
            // runs whenever their pressed state changes.
            this.m_mnuMyComputer.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuMyDepot.DownChanged += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuPasteDuplicate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuPasteLink.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            this.m_mnuPasteMove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(menu_ItemClick);
            
            //list event handlers
            this.m_lvwList.AsyncSelectionChanged += m_lvwList_SelectionChanged; ;
            // ShowingEditor, ValidatingEditor and CellValueChanged together cover in-place editing
            // of list cells. Name is the only editable column besides the locked status icon.
            this.m_lvwList.ShowingEditor+=new CancelEventHandler(m_lvwList_ShowingEditor);
            this.m_lvwList.ValidatingEditor += new BaseContainerValidateEditorEventHandler(m_lvwList_ValidatingEditor);
            this.m_lvwList.CellValueChanged += new CellValueChangedEventHandler(m_lvwList_CellValueChanged);
            
            this.m_lvwList.KeyUp += new KeyEventHandler(m_lvwList_KeyUp);
            this.m_lvwList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(m_lvwList_FocusedNodeChanged);

            //drag drop
            this.m_lvwList.BeforeDragNode += new BeforeDragNodeEventHandler(m_lvwList_BeforeDragNode);
            // The drag-and-drop events are handled on the list itself. BeforeDragNode is handled
            // separately for drags that start from a node.
            this.m_lvwList.DragEnter += new DragEventHandler(m_lvwList_DragEnter);
            this.m_lvwList.DragOver += new DragEventHandler(m_lvwList_DragOver);
            this.m_lvwList.DragLeave += new EventHandler(m_lvwList_DragLeave);
            this.m_lvwList.DragDrop += new DragEventHandler(m_lvwList_DragDrop);

            this.m_lvwList.KeyOpen += new PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>.NodeEventDlg(m_lvwList_KeyOpen);
            this.m_lvwList.KeyDelete += new PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>.NodeEventDlg(m_lvwList_KeyDelete);

            //menu handlers
            this.m_ppuMain.BeforePopup += new CancelEventHandler(m_ppuMain_BeforePopup);

            //document watcher
            this.m_documentWatcher.DocumentChanged += new DocumentWatchManager.DocumentChangedHandler(m_documentWatcher_DocumentChanged);
            
            // event handler for language change
            LanguageService.LanguageChanged += new PELDEBEX.Client.Language.LanguageChangedDlg(LanguageService_OnLanguageChanged);
        }

        /// <summary>
        /// Maps action keys to this control's handlers. Three event keys are registered on the
        /// default module rather than on this control, so those notifications reach this control
        /// through that module.
        /// </summary>
        public override void RegisterHandlers()
        {
            // The action keys are plain strings. A sender must use exactly these texts to reach
            // the matching handler.
            AddSupportedAction("Documents.DocumentDepot.SupportedKeys.Load", new ActionModuleHandler(OnLoad));
            AddSupportedAction("Documents.DocumentDepot.SupportedKeys.Refresh", new ActionModuleHandler(OnRefresh));
            AddSupportedAction("Documents.DocumentDepot.SupportedKeys.Associate", new ActionModuleHandler(OnAssociate));
            AddSupportedAction("Documents.DocumentDepot.SupportedKeys.Duplicate", new ActionModuleHandler(OnDuplicate));
            AddSupportedAction("Documents.DocumentDepot.SupportedKeys.Link", new ActionModuleHandler(OnLink));
            AddSupportedAction("Documents.DocumentDepot.SupportedKeys.Move", new ActionModuleHandler(OnMove));
            // Each of the three event registrations targets ModuleInfoCollection.DefaultModule.
            ModuleInfoCollection.DefaultModule.AddSupportedEvent("Synchronization.EventKeys.ItemSync", new EventModuleHandler(OnItemSync));
            ModuleInfoCollection.DefaultModule.AddSupportedEvent("Default.EventKeys.FolderIconChanged", new EventModuleHandler(OnFolderIconChanged));
            ModuleInfoCollection.DefaultModule.AddSupportedEvent("Default.EventKeys.ItemUpdated", new EventModuleHandler(OnItemUpdated));
        }
        
        #endregion

        #region ITreeListHost Members

        /// <summary>
        /// Exposes the list to code that works through the ITreeListHost interface.
        /// </summary>
        public PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> TreeList
        {
            get { return this.m_lvwList; }
        }

        /// <summary>
        /// Does nothing. The host keeps no per-load arguments to prepare.
        /// </summary>
        public void InitArgs()
        {

        }

        /// <summary>
        /// Fills one table row for a depot item. UID, ParentID and ImageIndex are written for every
        /// item, then the other columns depend on the item type. Items that are neither a folder
        /// nor a document get only those three columns. The method returns true in every case.
        /// </summary>
        public bool GetDataRow(DepotItem item, DataRow row)
        {
            row["UID"] = item.UID;
            row["ParentID"] = item.ParentID;
            row["ImageIndex"] = item.ImageIndex;

            // For a folder, the name comes from item.Folder.Name, Size and CheckedOut are cleared
            // and DateModified is DBNull. DateCreated is not written here, so it keeps whatever
            // value the row already holds.
            if (item.Type == DepotItemType.Folder)
            {
                row["Name"] = item.Folder.Name;
                row["Size"] = null;
                row["Type"] = (item.Type).ToString();
                row["DateModified"] = DBNull.Value;
                row["CheckedOut"] = "";
            }
            else if (item.Type == DepotItemType.Document)
            {
                // For a document, the name comes from item.ToString() rather than from the
                // document's stored name.
                row["Name"] = item.ToString();

                row["Size"] = Format.FormatSize(item.Document.Size);
                // The file type text is looked up from the file name.
                row["Type"] = this.m_shellIconList.GetFileType(item.Document.Name);

                // Compares against the DBNull.Value singleton by reference. The localized email
                // label is used only when no type text was found and the trimmed, lower-cased
                // extension is ".eml". For example, "Note.EML" gives ".eml" and receives the
                // label, while a name with no extension gives "" and keeps DBNull.
                if (row["Type"] == DBNull.Value &&
                    Path.GetExtension(item.Document.Name).Trim().ToLower() == ".eml")
                {
                    row["Type"] = LanguageService.GetString("Form.Document.Depot.ctrlDocumentDepot.Email.Type");
                }

                // Stored dates are converted to local time for display. The DateCreated and
                // DateModified columns are DateTime-typed, so the "g" format set in
                // CustomizeColumns applies and the columns sort by date.
                row["DateCreated"] = item.Document.CreatedOn.ToLocalTime();
                row["DateModified"] = item.Document.ModifiedOn.ToLocalTime();

                // The CheckedOut text uses item.CheckoutUserId, while the status icon below uses
                // item.Document.CheckoutUserId. An empty Guid gives blank text, and a user id
                // missing from the user cache shows as "Unknown".
                if (item.CheckoutUserId == Guid.Empty)
                    row["CheckedOut"] = "";
                else
                {
                    UserItem user = PELDEBEX.Client.Access.Cache.Shared.UserDB.UserFromUserId(item.CheckoutUserId);
                    row["CheckedOut"] = user == null ? "Unknown" : user.ToString();
                }

                // Picks one of five status images. A document checked out by the logged-in user
                // shows Tick, or TickDirty when modified. One checked out by someone else shows
                // TickBlue, or TickBlueDirty. One not checked out shows Dirty only when modified
                // and otherwise has no image.
                if (item.Document.CheckoutUserId != Guid.Empty)
                {
                    if (item.Document.CheckoutUserId == PELDEBEX.Client.Global.Global.LoginUserId)
                        row["StatusIcon"] = item.IfModified ? m_shellIconList.ImageList.Images[ShellIconList.TickDirty] : m_shellIconList.ImageList.Images[ShellIconList.Tick];
                    else
                        row["StatusIcon"] = item.IfModified ? m_shellIconList.ImageList.Images[ShellIconList.TickBlueDirty] : m_shellIconList.ImageList.Images[ShellIconList.TickBlue];
                }
                else
                {
                    if (item.IfModified)
                        row["StatusIcon"] = m_shellIconList.ImageList.Images[ShellIconList.Dirty];
                    else
                        row["StatusIcon"] = DBNull.Value;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the empty schema the tree list binds to. The UID and ParentID strings link each
        /// row to its parent row.
        /// </summary>
        public DataTable GetDataTable()
        {
            DataTable table = new DataTable("DocumentDepot");

            // Columns.Add returns the new column, which becomes the sole primary key. UIDs must
            // therefore be unique, and adding a second row with an existing UID raises a
            // constraint error.
            table.PrimaryKey = new DataColumn[] { table.Columns.Add("UID", typeof(string)) };
            table.Columns.Add("ParentID", typeof(string));
            table.Columns.Add("ImageIndex", typeof(int));
            table.Columns.Add("Name", typeof(string));
            // StatusIcon holds Image objects directly, which the picture-edit repository item set
            // up in CustomizeColumns displays.
            table.Columns.Add("StatusIcon", typeof(Image));
            // Size is a string column that holds the text from Format.FormatSize, so sorting on it
            // compares text rather than byte counts.
            table.Columns.Add("Size", typeof(string));
            table.Columns.Add("Type", typeof(string));
            table.Columns.Add("CheckedOut", typeof(string));
            // The two date columns are DateTime-typed, so the "g" format and date ordering apply
            // to them.
            table.Columns.Add("DateCreated", typeof(DateTime));
            table.Columns.Add("DateModified", typeof(DateTime));

            return table;
        }

        /// <summary>
        /// Looks columns up by name. Each name used here must match a column created in
        /// GetDataTable, or the indexer finds nothing to set.
        /// </summary>
        public void CustomizeColumns()
        {
            // Captions here are fixed English text.
            this.m_lvwList.Columns["Name"].Caption = "Name";
            this.m_lvwList.Columns["Name"].Width = 250;
            this.m_lvwList.Columns["Size"].Caption = "Size";
            this.m_lvwList.Columns["Size"].Width = 100;
            this.m_lvwList.Columns["Type"].Caption = "Type";
            this.m_lvwList.Columns["Type"].Width = 180;
            this.m_lvwList.Columns["DateCreated"].Caption = "Creation Date";
            this.m_lvwList.Columns["DateCreated"].Width = 175;
            // "g" is the general short date-and-time pattern of the current culture, applied to
            // the local times written by GetDataRow.
            this.m_lvwList.Columns["DateCreated"].Format.FormatType = FormatType.DateTime;
            this.m_lvwList.Columns["DateCreated"].Format.FormatString = "g";

            this.m_lvwList.Columns["DateModified"].Caption = "Modified Date";
            this.m_lvwList.Columns["DateModified"].Width = 175;
            this.m_lvwList.Columns["DateModified"].Format.FormatType = FormatType.DateTime;
            this.m_lvwList.Columns["DateModified"].Format.FormatString = "g";
            this.m_lvwList.Columns["CheckedOut"].Caption = "Checked Out";
            this.m_lvwList.Columns["CheckedOut"].Width = 100;

            // A new borderless picture editor is created each time this runs. Clip mode shows the
            // image at its own size inside the 20-pixel column.
            this.m_picStatusIcon = new RepositoryItemPictureEdit();
            this.m_picStatusIcon.BorderStyle = BorderStyles.NoBorder;
            this.m_picStatusIcon.SizeMode = PictureSizeMode.Clip;
            this.m_picStatusIcon.Name = "m_picStatusIcon";
            this.m_lvwList.Columns["StatusIcon"].Caption = " ";
            this.m_lvwList.Columns["StatusIcon"].ColumnEdit = m_picStatusIcon;
            this.m_lvwList.Columns["StatusIcon"].Width = 20;
            // The status column is locked against editing, focus, moving, resizing and the
            // customization form, so users cannot hide or move it.
            this.m_lvwList.Columns["StatusIcon"].OptionsColumn.AllowEdit = false;
            this.m_lvwList.Columns["StatusIcon"].OptionsColumn.AllowFocus = false;
            this.m_lvwList.Columns["StatusIcon"].OptionsColumn.AllowMove = false;
            this.m_lvwList.Columns["StatusIcon"].OptionsColumn.AllowMoveToCustomizationForm = false;
            this.m_lvwList.Columns["StatusIcon"].OptionsColumn.AllowSize = false;
            this.m_lvwList.Columns["StatusIcon"].OptionsColumn.FixedWidth = true;
            this.m_lvwList.Columns["StatusIcon"].OptionsColumn.ReadOnly = true;
            this.m_lvwList.Columns["StatusIcon"].OptionsColumn.ShowInCustomizationForm = false;
            
            // Rows start sorted by Name in ascending order. Name is the one column opened for
            // in-place editing.
            this.m_lvwList.Columns["Name"].SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.m_lvwList.Columns["Name"].OptionsColumn.AllowEdit = true;
        }

        /// <summary>
        /// Returns true for every item, so the host never hides an item.
        /// </summary>
        public bool IsArgsVisible(DepotItem args)
        {
            return true;
        }
        
        /// <summary>
        /// Returns false, so filtering is not offered for this list.
        /// </summary>
        public bool IsFilteringAllowed()
        {
            return false;
        }
        
        #endregion
    }
    #endregion
}
