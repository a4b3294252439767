namespace PELDEBEX.Client.Document.Depot
{
    partial class ctrlDocumentDepot
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.m_mnuViewDocument = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuEditDocument = new DevExpress.XtraBars.BarButtonItem();
            this.m_dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.m_mnuCopy = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.m_openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.m_mnuPaste = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuPasteAsCopy = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuCut = new DevExpress.XtraBars.BarButtonItem();
            this.m_saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.m_ppuMain = new DevExpress.XtraBars.PopupMenu(this.components);
            this.m_mnuRename = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuDelete = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuCopyLocal = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuPublishDocument = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuToPDF = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuArchive = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuCheckIn = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuCheckOut = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuRevert = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuDiff = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuVersionHistory = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuUploadDocument = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuNewFolder = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuSharePointCollaboration = new DevExpress.XtraBars.BarSubItem();
            this.m_mnuGotoCollaboration = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuNewSharePoint = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuAddToSharePoint = new DevExpress.XtraBars.BarButtonItem();
            this.m_barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.m_barMain = new DevExpress.XtraBars.Bar();
            this.m_mnuCategories = new DevExpress.XtraBars.BarSubItem();
            this.m_mnuUpdateCategories = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuSettingCategories = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuMyComputer = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuMyDepot = new DevExpress.XtraBars.BarButtonItem();
            this.m_mnuWindowList = new DevExpress.XtraBars.BarMdiChildrenListItem();
            this.m_toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.m_lvwList = new PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>();
            this.m_picStatusIcon = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.m_pnlLocalFiles = new DevExpress.XtraEditors.PanelControl();
            this.m_splitter = new DevExpress.XtraEditors.SplitterControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_dockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ppuMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_lvwList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picStatusIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlLocalFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // m_mnuViewDocument
            // 
            this.m_mnuViewDocument.Caption = "&View Document";
            this.m_mnuViewDocument.CategoryGuid = new System.Guid("949cfb5f-290c-4656-b95c-4db9ceebf28d");
            this.m_mnuViewDocument.Description = "View document in read-only mode";
            this.m_mnuViewDocument.Hint = "View document in read-only mode";
            this.m_mnuViewDocument.Id = 7;
            this.m_mnuViewDocument.Name = "m_mnuViewDocument";
            // 
            // m_mnuEditDocument
            // 
            this.m_mnuEditDocument.Caption = "&Edit Document";
            this.m_mnuEditDocument.Description = "Edit document";
            this.m_mnuEditDocument.Hint = "Edit document";
            this.m_mnuEditDocument.Id = 17;
            this.m_mnuEditDocument.Name = "m_mnuEditDocument";
            // 
            // m_dockManager
            // 
            this.m_dockManager.DockingOptions.ShowAutoHideButton = false;
            this.m_dockManager.DockingOptions.ShowCloseButton = false;
            this.m_dockManager.Form = this;
            this.m_dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // m_mnuCopy
            // 
            this.m_mnuCopy.Caption = "&Copy";
            this.m_mnuCopy.CategoryGuid = new System.Guid("92a51176-4c22-47a4-a4bc-7e169fc831b5");
            this.m_mnuCopy.Id = 18;
            this.m_mnuCopy.Name = "m_mnuCopy";
            // 
            // m_openFileDialog
            // 
            this.m_openFileDialog.Multiselect = true;
            this.m_openFileDialog.Title = "Choose Files to Upload";
            // 
            // m_mnuPaste
            // 
            this.m_mnuPaste.Caption = "&Paste";
            this.m_mnuPaste.CategoryGuid = new System.Guid("92a51176-4c22-47a4-a4bc-7e169fc831b5");
            this.m_mnuPaste.Id = 19;
            this.m_mnuPaste.Name = "m_mnuPaste";
            // 
            // m_mnuPasteAsCopy
            // 
            this.m_mnuPasteAsCopy.Caption = "Paste as Copy";
            this.m_mnuPasteAsCopy.CategoryGuid = new System.Guid("92a51176-4c22-47a4-a4bc-7e169fc831b5");
            this.m_mnuPasteAsCopy.Id = 34;
            this.m_mnuPasteAsCopy.Name = "m_mnuPasteAsCopy";
            // 
            // m_mnuCut
            // 
            this.m_mnuCut.Caption = "Cut";
            this.m_mnuCut.CategoryGuid = new System.Guid("92a51176-4c22-47a4-a4bc-7e169fc831b5");
            this.m_mnuCut.Id = 35;
            this.m_mnuCut.Name = "m_mnuCut";
            // 
            // m_saveFileDialog
            // 
            this.m_saveFileDialog.Title = "Choose Path and Filename to Copy";
            // 
            // m_ppuMain
            // 
            this.m_ppuMain.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuViewDocument),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuEditDocument),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuRename),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuCopyLocal),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuPublishDocument),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuToPDF),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuArchive),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuCheckIn),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuCheckOut),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuRevert),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuDiff),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuVersionHistory),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuUploadDocument),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuNewFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuCut, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuPasteAsCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuSharePointCollaboration, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuGotoCollaboration)});
            this.m_ppuMain.Manager = this.m_barManager;
            this.m_ppuMain.Name = "m_ppuMain";
            // 
            // m_mnuRename
            // 
            this.m_mnuRename.Caption = "&Rename";
            this.m_mnuRename.CategoryGuid = new System.Guid("949cfb5f-290c-4656-b95c-4db9ceebf28d");
            this.m_mnuRename.Description = "Rename selected document/folder";
            this.m_mnuRename.Hint = "Rename selected document/folder";
            this.m_mnuRename.Id = 5;
            this.m_mnuRename.Name = "m_mnuRename";
            // 
            // m_mnuDelete
            // 
            this.m_mnuDelete.Caption = "&Delete";
            this.m_mnuDelete.CategoryGuid = new System.Guid("949cfb5f-290c-4656-b95c-4db9ceebf28d");
            this.m_mnuDelete.Description = "Delete selected document(s)/folder(s)";
            this.m_mnuDelete.Hint = "Delete selected document(s)/folder(s)";
            this.m_mnuDelete.Id = 6;
            this.m_mnuDelete.Name = "m_mnuDelete";
            // 
            // m_mnuCopyLocal
            // 
            this.m_mnuCopyLocal.Caption = "Save &As...";
            this.m_mnuCopyLocal.CategoryGuid = new System.Guid("949cfb5f-290c-4656-b95c-4db9ceebf28d");
            this.m_mnuCopyLocal.Description = "Copy file to local disk";
            this.m_mnuCopyLocal.Hint = "Copy file to local disk";
            this.m_mnuCopyLocal.Id = 4;
            this.m_mnuCopyLocal.Name = "m_mnuCopyLocal";
            // 
            // m_mnuPublishDocument
            // 
            this.m_mnuPublishDocument.Caption = "&Publish Document";
            this.m_mnuPublishDocument.CategoryGuid = new System.Guid("949cfb5f-290c-4656-b95c-4db9ceebf28d");
            this.m_mnuPublishDocument.Description = "Publish document to share with others";
            this.m_mnuPublishDocument.Hint = "Publish document to share with others";
            this.m_mnuPublishDocument.Id = 11;
            this.m_mnuPublishDocument.Name = "m_mnuPublishDocument";
            this.m_mnuPublishDocument.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // m_mnuToPDF
            // 
            this.m_mnuToPDF.Caption = "Convert to &PDF";
            this.m_mnuToPDF.Id = 23;
            this.m_mnuToPDF.Name = "m_mnuToPDF";
            // 
            // m_mnuArchive
            // 
            this.m_mnuArchive.Caption = "Archive to a &Zip file";
            this.m_mnuArchive.Id = 28;
            this.m_mnuArchive.Name = "m_mnuArchive";
            // 
            // m_mnuCheckIn
            // 
            this.m_mnuCheckIn.Caption = "Check &In";
            this.m_mnuCheckIn.CategoryGuid = new System.Guid("cb25ef53-ffb4-47b7-bab6-d085aa04bc90");
            this.m_mnuCheckIn.Description = "Check in modified file into depot";
            this.m_mnuCheckIn.Hint = "Check in modified file into depot";
            this.m_mnuCheckIn.Id = 9;
            this.m_mnuCheckIn.Name = "m_mnuCheckIn";
            // 
            // m_mnuCheckOut
            // 
            this.m_mnuCheckOut.Caption = "Check &Out";
            this.m_mnuCheckOut.CategoryGuid = new System.Guid("cb25ef53-ffb4-47b7-bab6-d085aa04bc90");
            this.m_mnuCheckOut.Description = "Check out file for editing";
            this.m_mnuCheckOut.Hint = "Check out file for editing";
            this.m_mnuCheckOut.Id = 8;
            this.m_mnuCheckOut.Name = "m_mnuCheckOut";
            // 
            // m_mnuRevert
            // 
            this.m_mnuRevert.Caption = "Rever&t";
            this.m_mnuRevert.CategoryGuid = new System.Guid("cb25ef53-ffb4-47b7-bab6-d085aa04bc90");
            this.m_mnuRevert.Description = "Revert changes of file after check out";
            this.m_mnuRevert.Hint = "Revert changes of file after check out";
            this.m_mnuRevert.Id = 13;
            this.m_mnuRevert.Name = "m_mnuRevert";
            // 
            // m_mnuDiff
            // 
            this.m_mnuDiff.Caption = "D&iff";
            this.m_mnuDiff.CategoryGuid = new System.Guid("cb25ef53-ffb4-47b7-bab6-d085aa04bc90");
            this.m_mnuDiff.Description = "Find differences between modified version and original version";
            this.m_mnuDiff.Hint = "Find differences between modified version and original version";
            this.m_mnuDiff.Id = 14;
            this.m_mnuDiff.Name = "m_mnuDiff";
            // 
            // m_mnuVersionHistory
            // 
            this.m_mnuVersionHistory.Caption = "&Versions";
            this.m_mnuVersionHistory.CategoryGuid = new System.Guid("cb25ef53-ffb4-47b7-bab6-d085aa04bc90");
            this.m_mnuVersionHistory.Description = "Display the list of file version history";
            this.m_mnuVersionHistory.Hint = "Display the list of file version history";
            this.m_mnuVersionHistory.Id = 10;
            this.m_mnuVersionHistory.Name = "m_mnuVersionHistory";
            // 
            // m_mnuUploadDocument
            // 
            this.m_mnuUploadDocument.Caption = "&Upload Document";
            this.m_mnuUploadDocument.CategoryGuid = new System.Guid("b9307241-7392-4a6c-a5bc-b577b510a16d");
            this.m_mnuUploadDocument.Description = "Upload a document to depot";
            this.m_mnuUploadDocument.Hint = "Upload a document to depot";
            this.m_mnuUploadDocument.Id = 1;
            this.m_mnuUploadDocument.Name = "m_mnuUploadDocument";
            // 
            // m_mnuNewFolder
            // 
            this.m_mnuNewFolder.Caption = "New &Folder";
            this.m_mnuNewFolder.CategoryGuid = new System.Guid("b9307241-7392-4a6c-a5bc-b577b510a16d");
            this.m_mnuNewFolder.Description = "Create a new folder";
            this.m_mnuNewFolder.Hint = "Create a new folder";
            this.m_mnuNewFolder.Id = 3;
            this.m_mnuNewFolder.Name = "m_mnuNewFolder";
            // 
            // m_mnuSharePointCollaboration
            // 
            this.m_mnuSharePointCollaboration.Caption = "&SharePoint";
            this.m_mnuSharePointCollaboration.CategoryGuid = new System.Guid("e223e43f-be5e-4e23-ada7-a78add2c20be");
            this.m_mnuSharePointCollaboration.Id = 21;
            this.m_mnuSharePointCollaboration.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuGotoCollaboration, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuNewSharePoint, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuAddToSharePoint)});
            this.m_mnuSharePointCollaboration.Name = "m_mnuSharePointCollaboration";
            // 
            // m_mnuGotoCollaboration
            // 
            this.m_mnuGotoCollaboration.Caption = "&Go to Collaboration";
            this.m_mnuGotoCollaboration.CategoryGuid = new System.Guid("0b9542e8-fc46-47e3-9249-b0bd64ac1191");
            this.m_mnuGotoCollaboration.Id = 22;
            this.m_mnuGotoCollaboration.Name = "m_mnuGotoCollaboration";
            // 
            // m_mnuNewSharePoint
            // 
            this.m_mnuNewSharePoint.Caption = "&New Session";
            this.m_mnuNewSharePoint.CategoryGuid = new System.Guid("e223e43f-be5e-4e23-ada7-a78add2c20be");
            this.m_mnuNewSharePoint.Hint = "Collaobrate with Microsoft SharePoint Server";
            this.m_mnuNewSharePoint.Id = 15;
            this.m_mnuNewSharePoint.Name = "m_mnuNewSharePoint";
            // 
            // m_mnuAddToSharePoint
            // 
            this.m_mnuAddToSharePoint.Caption = "&Add files to Session";
            this.m_mnuAddToSharePoint.CategoryGuid = new System.Guid("e223e43f-be5e-4e23-ada7-a78add2c20be");
            this.m_mnuAddToSharePoint.Hint = "Add documents to existing collaboration";
            this.m_mnuAddToSharePoint.Id = 20;
            this.m_mnuAddToSharePoint.Name = "m_mnuAddToSharePoint";
            // 
            // m_barManager
            // 
            this.m_barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.m_barMain});
            this.m_barManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            new DevExpress.XtraBars.BarManagerCategory("New", new System.Guid("b9307241-7392-4a6c-a5bc-b577b510a16d")),
            new DevExpress.XtraBars.BarManagerCategory("Edit", new System.Guid("949cfb5f-290c-4656-b95c-4db9ceebf28d")),
            new DevExpress.XtraBars.BarManagerCategory("Version", new System.Guid("cb25ef53-ffb4-47b7-bab6-d085aa04bc90")),
            new DevExpress.XtraBars.BarManagerCategory("Collaboration", new System.Guid("e223e43f-be5e-4e23-ada7-a78add2c20be")),
            new DevExpress.XtraBars.BarManagerCategory("Copy Paste", new System.Guid("92a51176-4c22-47a4-a4bc-7e169fc831b5")),
            new DevExpress.XtraBars.BarManagerCategory("Tool", new System.Guid("db5eb336-f526-4bc2-9737-38de8df89d76"))});
            this.m_barManager.DockControls.Add(this.barDockControlTop);
            this.m_barManager.DockControls.Add(this.barDockControlBottom);
            this.m_barManager.DockControls.Add(this.barDockControlLeft);
            this.m_barManager.DockControls.Add(this.barDockControlRight);
            this.m_barManager.DockManager = this.m_dockManager;
            this.m_barManager.Form = this;
            this.m_barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.m_mnuUploadDocument,
            this.m_mnuNewFolder,
            this.m_mnuViewDocument,
            this.m_mnuRename,
            this.m_mnuDelete,
            this.m_mnuCopyLocal,
            this.m_mnuCheckIn,
            this.m_mnuCheckOut,
            this.m_mnuPublishDocument,
            this.m_mnuRevert,
            this.m_mnuDiff,
            this.m_mnuVersionHistory,
            this.m_mnuGotoCollaboration,
            this.m_mnuNewSharePoint,
            this.m_mnuAddToSharePoint,
            this.m_mnuEditDocument,
            this.m_mnuCopy,
            this.m_mnuPaste,
            this.m_mnuSharePointCollaboration,
            this.m_mnuWindowList,
            this.m_mnuToPDF,
            this.m_mnuArchive,
            this.m_mnuCategories,
            this.m_mnuUpdateCategories,
            this.m_mnuSettingCategories,
            this.m_mnuMyComputer,
            this.m_mnuMyDepot,
            this.m_mnuPasteAsCopy,
            this.m_mnuCut});
            this.m_barManager.MaxItemId = 36;
            this.m_barManager.ToolTipController = this.m_toolTipController;
            // 
            // m_barMain
            // 
            this.m_barMain.BarName = "Main";
            this.m_barMain.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.m_barMain.DockCol = 0;
            this.m_barMain.DockRow = 0;
            this.m_barMain.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.m_barMain.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuUploadDocument, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuNewFolder, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuCategories, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuRename, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuDelete, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuCopyLocal, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuPublishDocument, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuCheckIn, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuCheckOut, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuDiff, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuRevert, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuVersionHistory, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuSharePointCollaboration, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuMyDepot, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.m_mnuMyComputer, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.m_barMain.OptionsBar.UseWholeRow = true;
            this.m_barMain.Text = "Main";
            // 
            // m_mnuCategories
            // 
            this.m_mnuCategories.Caption = "&Categories";
            this.m_mnuCategories.Id = 29;
            this.m_mnuCategories.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuUpdateCategories),
            new DevExpress.XtraBars.LinkPersistInfo(this.m_mnuSettingCategories)});
            this.m_mnuCategories.Name = "m_mnuCategories";
            // 
            // m_mnuUpdateCategories
            // 
            this.m_mnuUpdateCategories.Caption = "&Update Categories";
            this.m_mnuUpdateCategories.Id = 30;
            this.m_mnuUpdateCategories.Name = "m_mnuUpdateCategories";
            // 
            // m_mnuSettingCategories
            // 
            this.m_mnuSettingCategories.Caption = "&Setting Categories";
            this.m_mnuSettingCategories.Id = 31;
            this.m_mnuSettingCategories.Name = "m_mnuSettingCategories";
            // 
            // m_mnuMyComputer
            // 
            this.m_mnuMyComputer.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.m_mnuMyComputer.Caption = "My &Computer";
            this.m_mnuMyComputer.CategoryGuid = new System.Guid("db5eb336-f526-4bc2-9737-38de8df89d76");
            this.m_mnuMyComputer.Id = 32;
            this.m_mnuMyComputer.Name = "m_mnuMyComputer";
            // 
            // m_mnuMyDepot
            // 
            this.m_mnuMyDepot.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.m_mnuMyDepot.Caption = "My &Depot";
            this.m_mnuMyDepot.CategoryGuid = new System.Guid("108B37A7-186B-4b60-A603-6DA5E8EC5980");
            this.m_mnuMyDepot.Id = 33;
            this.m_mnuMyDepot.Name = "m_mnuLMyDepot";
            // 
            // m_mnuWindowList
            // 
            this.m_mnuWindowList.Caption = "New Session";
            this.m_mnuWindowList.Id = 22;
            this.m_mnuWindowList.Name = "barMdiChildrenListItem1";
            // 
            // m_lvwList
            // 
            this.m_lvwList.AllowDrop = true;
            this.m_lvwList.Appearance.Empty.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(246)))), ((int)(((byte)(255)))));
            this.m_lvwList.Appearance.Empty.Options.UseBackColor = true;
            this.m_lvwList.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(246)))), ((int)(((byte)(255)))));
            this.m_lvwList.Appearance.EvenRow.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(246)))), ((int)(((byte)(255)))));
            this.m_lvwList.Appearance.EvenRow.ForeColor = System.Drawing.Color.Black;
            this.m_lvwList.Appearance.EvenRow.Options.UseBackColor = true;
            this.m_lvwList.Appearance.EvenRow.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.EvenRow.Options.UseForeColor = true;
            this.m_lvwList.Appearance.FocusedCell.BackColor = System.Drawing.Color.White;
            this.m_lvwList.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.m_lvwList.Appearance.FocusedCell.Options.UseBackColor = true;
            this.m_lvwList.Appearance.FocusedCell.Options.UseForeColor = true;
            this.m_lvwList.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(109)))), ((int)(((byte)(189)))));
            this.m_lvwList.Appearance.FocusedRow.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(139)))), ((int)(((byte)(206)))));
            this.m_lvwList.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
            this.m_lvwList.Appearance.FocusedRow.Options.UseBackColor = true;
            this.m_lvwList.Appearance.FocusedRow.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.FocusedRow.Options.UseForeColor = true;
            this.m_lvwList.Appearance.FooterPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(184)))), ((int)(((byte)(251)))));
            this.m_lvwList.Appearance.FooterPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(184)))), ((int)(((byte)(251)))));
            this.m_lvwList.Appearance.FooterPanel.ForeColor = System.Drawing.Color.Black;
            this.m_lvwList.Appearance.FooterPanel.Options.UseBackColor = true;
            this.m_lvwList.Appearance.FooterPanel.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.FooterPanel.Options.UseForeColor = true;
            this.m_lvwList.Appearance.GroupButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(184)))), ((int)(((byte)(251)))));
            this.m_lvwList.Appearance.GroupButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(184)))), ((int)(((byte)(251)))));
            this.m_lvwList.Appearance.GroupButton.Options.UseBackColor = true;
            this.m_lvwList.Appearance.GroupButton.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.GroupFooter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(216)))), ((int)(((byte)(254)))));
            this.m_lvwList.Appearance.GroupFooter.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(216)))), ((int)(((byte)(254)))));
            this.m_lvwList.Appearance.GroupFooter.ForeColor = System.Drawing.Color.Black;
            this.m_lvwList.Appearance.GroupFooter.Options.UseBackColor = true;
            this.m_lvwList.Appearance.GroupFooter.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.GroupFooter.Options.UseForeColor = true;
            this.m_lvwList.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(170)))), ((int)(((byte)(225)))));
            this.m_lvwList.Appearance.HideSelectionRow.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(155)))), ((int)(((byte)(215)))));
            this.m_lvwList.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(246)))), ((int)(((byte)(255)))));
            this.m_lvwList.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.m_lvwList.Appearance.HideSelectionRow.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.m_lvwList.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(184)))), ((int)(((byte)(251)))));
            this.m_lvwList.Appearance.HorzLine.Options.UseBackColor = true;
            this.m_lvwList.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.m_lvwList.Appearance.OddRow.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.m_lvwList.Appearance.OddRow.ForeColor = System.Drawing.Color.Black;
            this.m_lvwList.Appearance.OddRow.Options.UseBackColor = true;
            this.m_lvwList.Appearance.OddRow.Options.UseBorderColor = true;
            this.m_lvwList.Appearance.OddRow.Options.UseForeColor = true;
            this.m_lvwList.Appearance.Preview.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(155)))), ((int)(((byte)(215)))));
            this.m_lvwList.Appearance.Preview.Options.UseForeColor = true;
            this.m_lvwList.Appearance.Row.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.m_lvwList.Appearance.Row.ForeColor = System.Drawing.Color.Black;
            this.m_lvwList.Appearance.Row.Options.UseBackColor = true;
            this.m_lvwList.Appearance.Row.Options.UseForeColor = true;
            this.m_lvwList.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(155)))), ((int)(((byte)(215)))));
            this.m_lvwList.Appearance.SelectedRow.ForeColor = System.Drawing.Color.White;
            this.m_lvwList.Appearance.SelectedRow.Options.UseBackColor = true;
            this.m_lvwList.Appearance.SelectedRow.Options.UseForeColor = true;
            this.m_lvwList.Appearance.TreeLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(133)))), ((int)(((byte)(195)))));
            this.m_lvwList.Appearance.TreeLine.Options.UseBackColor = true;
            this.m_lvwList.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(184)))), ((int)(((byte)(251)))));
            this.m_lvwList.Appearance.VertLine.Options.UseBackColor = true;
            this.m_lvwList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_lvwList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lvwList.Location = new System.Drawing.Point(0, 24);
            this.m_lvwList.MenuManager = this.m_barManager;
            this.m_lvwList.Name = "m_lvwList";
            this.m_lvwList.OptionsBehavior.AllowExpandOnDblClick = false;
            this.m_lvwList.OptionsBehavior.AutoMoveRowFocus = true;
            this.m_lvwList.OptionsBehavior.DragNodes = true;
            this.m_lvwList.OptionsBehavior.Editable = false;
            this.m_lvwList.OptionsBehavior.MoveOnEdit = false;
            this.m_lvwList.OptionsBehavior.ResizeNodes = false;
            this.m_lvwList.OptionsBehavior.ShowEditorOnMouseUp = true;
            this.m_lvwList.OptionsMenu.EnableColumnMenu = false;
            this.m_lvwList.OptionsMenu.EnableFooterMenu = false;
            this.m_lvwList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.m_lvwList.OptionsSelection.MultiSelect = true;
            this.m_lvwList.OptionsView.AutoCalcPreviewLineCount = true;
            this.m_lvwList.OptionsView.EnableAppearanceEvenRow = true;
            this.m_lvwList.OptionsView.EnableAppearanceOddRow = true;
            this.m_lvwList.OptionsView.ShowButtons = false;
            this.m_lvwList.OptionsView.ShowFocusedFrame = false;
            this.m_lvwList.OptionsView.ShowIndentAsRowStyle = true;
            this.m_lvwList.OptionsView.ShowIndicator = false;
            this.m_lvwList.OptionsView.ShowPreview = true;
            this.m_lvwList.OptionsView.ShowVertLines = false;
            this.m_lvwList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_picStatusIcon});
            this.m_lvwList.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
            this.m_lvwList.Size = new System.Drawing.Size(800, 380);
            this.m_lvwList.TabIndex = 18;
            // 
            // m_picStatusIcon
            // 
            this.m_picStatusIcon.Name = "m_picStatusIcon";
            // 
            // m_pnlLocalFiles
            // 
            this.m_pnlLocalFiles.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_pnlLocalFiles.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pnlLocalFiles.Location = new System.Drawing.Point(0, 410);
            this.m_pnlLocalFiles.Name = "m_pnlLocalFiles";
            this.m_pnlLocalFiles.Size = new System.Drawing.Size(800, 190);
            this.m_pnlLocalFiles.TabIndex = 19;
            // 
            // m_splitter
            // 
            this.m_splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_splitter.Location = new System.Drawing.Point(0, 404);
            this.m_splitter.Name = "m_splitter";
            this.m_splitter.Size = new System.Drawing.Size(800, 6);
            this.m_splitter.TabIndex = 20;
            this.m_splitter.TabStop = false;
            // 
            // ctrlDocumentDepot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_lvwList);
            this.Controls.Add(this.m_splitter);
            this.Controls.Add(this.m_pnlLocalFiles);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ctrlDocumentDepot";
            this.Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)(this.m_dockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ppuMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_lvwList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picStatusIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlLocalFiles)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
