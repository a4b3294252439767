namespace PELDEBEX.Client.Document.Depot
{
    partial class CtrlDocumentDepot
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.viewButton = new DevExpress.XtraBars.BarButtonItem();
            this.editButton = new DevExpress.XtraBars.BarButtonItem();
            this.m_dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.copyButton = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.pasteButton = new DevExpress.XtraBars.BarButtonItem();
            this.pasteAsCopyButton = new DevExpress.XtraBars.BarButtonItem();
            this.cutButton = new DevExpress.XtraBars.BarButtonItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.contextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.renameButton = new DevExpress.XtraBars.BarButtonItem();
            this.deleteButton = new DevExpress.XtraBars.BarButtonItem();
            this.saveAsButton = new DevExpress.XtraBars.BarButtonItem();
            this.zipButton = new DevExpress.XtraBars.BarButtonItem();
            this.checkInButton = new DevExpress.XtraBars.BarButtonItem();
            this.checkOutButton = new DevExpress.XtraBars.BarButtonItem();
            this.revertButton = new DevExpress.XtraBars.BarButtonItem();
            this.diffButton = new DevExpress.XtraBars.BarButtonItem();
            this.versionHistoryButton = new DevExpress.XtraBars.BarButtonItem();
            this.uploadButton = new DevExpress.XtraBars.BarButtonItem();
            this.newFolderButton = new DevExpress.XtraBars.BarButtonItem();
            this.m_barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.mainBar = new DevExpress.XtraBars.Bar();
            this.categoriesMenu = new DevExpress.XtraBars.BarSubItem();
            this.syncCategoryFoldersButton = new DevExpress.XtraBars.BarButtonItem();
            this.preferencesButton = new DevExpress.XtraBars.BarButtonItem();
            this.viewFilesButton = new DevExpress.XtraBars.BarButtonItem();
            this.viewAttachmentsButton = new DevExpress.XtraBars.BarButtonItem();
            this.createTaskButton = new DevExpress.XtraBars.BarButtonItem();
            this.openTaskButton = new DevExpress.XtraBars.BarButtonItem();
            this.windowListItem = new DevExpress.XtraBars.BarMdiChildrenListItem();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.TreeList = new PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>();
            this.pictureEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.m_pnlLocalFiles = new DevExpress.XtraEditors.PanelControl();
            this.localFilesSplitter = new DevExpress.XtraEditors.SplitterControl();
            this.dateEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.nameEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlLocalFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // viewButton
            // 
            this.viewButton.Caption = "Neues Dokument anlegen";
            this.viewButton.CategoryGuid = new System.Guid("30580fb3-d910-4f0e-b516-70f2a6285abc");
            this.viewButton.Description = "Neues Dokument anlegen";
            this.viewButton.Hint = "Neues Dokument anlegen";
            this.viewButton.Id = 1;
            this.viewButton.Name = "barSubItem_NewDepot";
            // 
            // editButton
            // 
            this.editButton.Caption = "Kopie hinzufügen";
            this.editButton.Description = "Kopie hinzufügen";
            this.editButton.Hint = "Kopie hinzufügen";
            this.editButton.Id = 2;
            this.editButton.Name = "barButtonItem_cmdCheckin";
            // 
            // m_dockManager
            // 
            this.m_dockManager.DockingOptions.ShowAutoHideButton = false;
            this.m_dockManager.DockingOptions.ShowCloseButton = false;
            this.m_dockManager.Form = this;
            this.m_dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip"});
            // 
            // copyButton
            // 
            this.copyButton.Caption = "Neue Version";
            this.copyButton.CategoryGuid = new System.Guid("b1727c39-c6b3-48d3-93ac-367222da8820");
            this.copyButton.Id = 3;
            this.copyButton.Name = "barButtonItem1";
            // 
            // openFileDialog
            // 
            this.openFileDialog.Multiselect = true;
            this.openFileDialog.Title = "Datei auswählen";
            // 
            // pasteButton
            // 
            this.pasteButton.Caption = "Neues Laufwerk hinzufügen";
            this.pasteButton.CategoryGuid = new System.Guid("b1727c39-c6b3-48d3-93ac-367222da8820");
            this.pasteButton.Id = 4;
            this.pasteButton.Name = "barButtonItem2";
            // 
            // pasteAsCopyButton
            // 
            this.pasteAsCopyButton.Caption = "Dateien der lokalen Festplatte hinzufügen";
            this.pasteAsCopyButton.CategoryGuid = new System.Guid("b1727c39-c6b3-48d3-93ac-367222da8820");
            this.pasteAsCopyButton.Id = 5;
            this.pasteAsCopyButton.Name = "barButtonItem3";
            // 
            // cutButton
            // 
            this.cutButton.Caption = "Snapshot";
            this.cutButton.CategoryGuid = new System.Guid("b1727c39-c6b3-48d3-93ac-367222da8820");
            this.cutButton.Id = 6;
            this.cutButton.Name = "barButtonItem4";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Title = "Datei abspeichern unter";
            // 
            // contextMenu
            // 
            this.contextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.viewButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.editButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.renameButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.deleteButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.saveAsButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.zipButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.checkInButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.checkOutButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.revertButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.diffButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.versionHistoryButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.copyButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.cutButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.pasteButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.pasteAsCopyButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.uploadButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.newFolderButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.createTaskButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.openTaskButton)});
            this.contextMenu.Manager = this.m_barManager;
            this.contextMenu.Name = "popupMenu1";
            // 
            // renameButton
            // 
            this.renameButton.Caption = "Löschen";
            this.renameButton.CategoryGuid = new System.Guid("30580fb3-d910-4f0e-b516-70f2a6285abc");
            this.renameButton.Description = "Löschen";
            this.renameButton.Hint = "Löschen";
            this.renameButton.Id = 7;
            this.renameButton.Name = "barButtonItemContextDelete";
            // 
            // deleteButton
            // 
            this.deleteButton.Caption = "Speichern unter";
            this.deleteButton.CategoryGuid = new System.Guid("30580fb3-d910-4f0e-b516-70f2a6285abc");
            this.deleteButton.Description = "Speichern unter";
            this.deleteButton.Hint = "Speichern unter";
            this.deleteButton.Id = 8;
            this.deleteButton.Name = "barButtonItemNewDepot";
            // 
            // saveAsButton
            // 
            this.saveAsButton.Caption = "Kopieren";
            this.saveAsButton.CategoryGuid = new System.Guid("30580fb3-d910-4f0e-b516-70f2a6285abc");
            this.saveAsButton.Description = "Kopieren";
            this.saveAsButton.Hint = "Kopieren";
            this.saveAsButton.Id = 9;
            this.saveAsButton.Name = "barButtonItemContextCheckout";
            // 
            // zipButton
            // 
            this.zipButton.Caption = "Auswahl merken";
            this.zipButton.Id = 11;
            this.zipButton.Name = "barButtonItem13";
            // 
            // checkInButton
            // 
            this.checkInButton.Caption = "Auswahl  einfügen";
            this.checkInButton.CategoryGuid = new System.Guid("f039a02d-c777-4c29-87bd-748a09957dbf");
            this.checkInButton.Description = "Auswahl  einfügen";
            this.checkInButton.Hint = "Auswahl  einfügen";
            this.checkInButton.Id = 12;
            this.checkInButton.Name = "barButtonItem14";
            // 
            // checkOutButton
            // 
            this.checkOutButton.Caption = "Auswahl als untergeordnetes Objekt einfügen";
            this.checkOutButton.CategoryGuid = new System.Guid("f039a02d-c777-4c29-87bd-748a09957dbf");
            this.checkOutButton.Description = "Auswahl als untergeordnetes Objekt einfügen";
            this.checkOutButton.Hint = "Auswahl als untergeordnetes Objekt einfügen";
            this.checkOutButton.Id = 13;
            this.checkOutButton.Name = "barButtonItem15";
            // 
            // revertButton
            // 
            this.revertButton.Caption = "Auswahl hinter dem Ziel einfügen";
            this.revertButton.CategoryGuid = new System.Guid("f039a02d-c777-4c29-87bd-748a09957dbf");
            this.revertButton.Description = "Auswahl hinter dem Ziel einfügen";
            this.revertButton.Hint = "Auswahl hinter dem Ziel einfügen";
            this.revertButton.Id = 14;
            this.revertButton.Name = "barButtonItem16";
            // 
            // diffButton
            // 
            this.diffButton.Caption = "Drag and Drop";
            this.diffButton.CategoryGuid = new System.Guid("f039a02d-c777-4c29-87bd-748a09957dbf");
            this.diffButton.Description = "Drag and Drop";
            this.diffButton.Hint = "Drag and Drop";
            this.diffButton.Id = 15;
            this.diffButton.Name = "barButtonItem11";
            // 
            // versionHistoryButton
            // 
            this.versionHistoryButton.Caption = "Clear Clipboard";
            this.versionHistoryButton.CategoryGuid = new System.Guid("f039a02d-c777-4c29-87bd-748a09957dbf");
            this.versionHistoryButton.Description = "Clear Clipboard";
            this.versionHistoryButton.Hint = "Clear Clipboard";
            this.versionHistoryButton.Id = 16;
            this.versionHistoryButton.Name = "barButtonItem12";
            // 
            // uploadButton
            // 
            this.uploadButton.Caption = "Dokument suchen";
            this.uploadButton.CategoryGuid = new System.Guid("5bae23db-8671-4074-bef0-379f1a73d070");
            this.uploadButton.Description = "Dokument suchen";
            this.uploadButton.Hint = "Dokument suchen";
            this.uploadButton.Id = 17;
            this.uploadButton.Name = "barButtonItemSearch";
            // 
            // newFolderButton
            // 
            this.newFolderButton.Caption = "Dokumentenablage Hilfe";
            this.newFolderButton.CategoryGuid = new System.Guid("5bae23db-8671-4074-bef0-379f1a73d070");
            this.newFolderButton.Description = "Dokumentenablage Hilfe";
            this.newFolderButton.Hint = "Dokumentenablage Hilfe";
            this.newFolderButton.Id = 18;
            this.newFolderButton.Name = "barButtonItemDocumentDepotHelp";
            // 
            // createTaskButton
            // 
            this.createTaskButton.Caption = "Aufgabe anlegen";
            this.createTaskButton.CategoryGuid = new System.Guid("6e0f3c2a-8b41-4d7e-a5c9-2f7d1b3e9a04");
            this.createTaskButton.Description = "Aufgabe anlegen";
            this.createTaskButton.Hint = "Aufgabe anlegen";
            this.createTaskButton.Id = 23;
            this.createTaskButton.Name = "barButtonItemTask";
            // 
            // openTaskButton
            // 
            this.openTaskButton.Caption = "Aufgabe bearbeiten";
            this.openTaskButton.CategoryGuid = new System.Guid("6e0f3c2a-8b41-4d7e-a5c9-2f7d1b3e9a04");
            this.openTaskButton.Description = "Aufgabe bearbeiten";
            this.openTaskButton.Hint = "Aufgabe bearbeiten";
            this.openTaskButton.Id = 24;
            this.openTaskButton.Name = "barButtonItemTaskAction";
            // 
            // m_barManager
            // 
            this.m_barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.mainBar});
            this.m_barManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            new DevExpress.XtraBars.BarManagerCategory("Ansicht", new System.Guid("5bae23db-8671-4074-bef0-379f1a73d070")),
            new DevExpress.XtraBars.BarManagerCategory("Datei", new System.Guid("30580fb3-d910-4f0e-b516-70f2a6285abc")),
            new DevExpress.XtraBars.BarManagerCategory("PullDown", new System.Guid("f039a02d-c777-4c29-87bd-748a09957dbf")),
            new DevExpress.XtraBars.BarManagerCategory("TreeList", new System.Guid("427d52ae-8ce7-4a2a-a987-68ddc3474b18")),
            new DevExpress.XtraBars.BarManagerCategory("Baum", new System.Guid("b1727c39-c6b3-48d3-93ac-367222da8820")),
            new DevExpress.XtraBars.BarManagerCategory("Dokument", new System.Guid("9a3ba7af-267c-464f-86a1-73a70addbc6c")),
            new DevExpress.XtraBars.BarManagerCategory("Aufgaben", new System.Guid("6e0f3c2a-8b41-4d7e-a5c9-2f7d1b3e9a04"))});
            this.m_barManager.DockControls.Add(this.barDockControlBottom);
            this.m_barManager.DockControls.Add(this.barDockControlRight);
            this.m_barManager.DockControls.Add(this.barDockControlTop);
            this.m_barManager.DockControls.Add(this.barDockControlLeft);
            this.m_barManager.DockManager = this.m_dockManager;
            this.m_barManager.Form = this;
            this.m_barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.uploadButton,
            this.newFolderButton,
            this.viewButton,
            this.renameButton,
            this.deleteButton,
            this.saveAsButton,
            this.checkInButton,
            this.checkOutButton,
            this.revertButton,
            this.diffButton,
            this.versionHistoryButton,
            this.editButton,
            this.copyButton,
            this.pasteButton,
            this.pasteAsCopyButton,
            this.cutButton,
            this.windowListItem,
            this.zipButton,
            this.categoriesMenu,
            this.syncCategoryFoldersButton,
            this.preferencesButton,
            this.viewFilesButton,
            this.viewAttachmentsButton,
            this.createTaskButton,
            this.openTaskButton});
            this.m_barManager.MaxItemId = 36;
            this.m_barManager.ToolTipController = this.toolTipController;
            // 
            // mainBar
            // 
            this.mainBar.BarName = "TreeList";
            this.mainBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.mainBar.DockCol = 0;
            this.mainBar.DockRow = 0;
            this.mainBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.mainBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.uploadButton, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.newFolderButton, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.categoriesMenu, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.viewButton, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.editButton, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.renameButton, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.deleteButton, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.saveAsButton, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.zipButton, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.checkInButton, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.checkOutButton, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.diffButton, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.revertButton, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.versionHistoryButton, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.viewAttachmentsButton, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.viewFilesButton, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.createTaskButton, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.openTaskButton, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.mainBar.OptionsBar.UseWholeRow = true;
            this.mainBar.Text = "TreeList";
            // 
            // categoriesMenu
            // 
            this.categoriesMenu.Caption = "Dokumentenablage Funktionen";
            this.categoriesMenu.Id = 25;
            this.categoriesMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.syncCategoryFoldersButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.preferencesButton)});
            this.categoriesMenu.Name = "barSubItem_DepotFunctions";
            // 
            // syncCategoryFoldersButton
            // 
            this.syncCategoryFoldersButton.Caption = "Scroll-Funktion";
            this.syncCategoryFoldersButton.Id = 26;
            this.syncCategoryFoldersButton.Name = "barButtonItemFastForward";
            // 
            // preferencesButton
            // 
            this.preferencesButton.Caption = "Startansicht";
            this.preferencesButton.Id = 27;
            this.preferencesButton.Name = "barButtonItemStartView";
            // 
            // viewFilesButton
            // 
            this.viewFilesButton.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.viewFilesButton.Caption = "Dokumente aktualisieren";
            this.viewFilesButton.CategoryGuid = new System.Guid("9a3ba7af-267c-464f-86a1-73a70addbc6c");
            this.viewFilesButton.Id = 28;
            this.viewFilesButton.Name = "barButtonItemRefresh";
            // 
            // viewAttachmentsButton
            // 
            this.viewAttachmentsButton.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.viewAttachmentsButton.Caption = "Alles zuklappen";
            this.viewAttachmentsButton.CategoryGuid = new System.Guid("427d52ae-8ce7-4a2a-a987-68ddc3474b18");
            this.viewAttachmentsButton.Id = 29;
            this.viewAttachmentsButton.Name = "barButtonItemCollapse";
            // 
            // windowListItem
            // 
            this.windowListItem.Caption = "Fenster";
            this.windowListItem.Id = 30;
            this.windowListItem.Name = "barMdiChildrenListItem1";
            // 
            // TreeList
            // 
            this.TreeList.AllowDrop = true;
            this.TreeList.Appearance.Empty.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(246)))), ((int)(((byte)(255)))));
            this.TreeList.Appearance.Empty.Options.UseBackColor = true;
            this.TreeList.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(246)))), ((int)(((byte)(255)))));
            this.TreeList.Appearance.EvenRow.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(246)))), ((int)(((byte)(255)))));
            this.TreeList.Appearance.EvenRow.ForeColor = System.Drawing.Color.Black;
            this.TreeList.Appearance.EvenRow.Options.UseBackColor = true;
            this.TreeList.Appearance.EvenRow.Options.UseBorderColor = true;
            this.TreeList.Appearance.EvenRow.Options.UseForeColor = true;
            this.TreeList.Appearance.FocusedCell.BackColor = System.Drawing.Color.White;
            this.TreeList.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            this.TreeList.Appearance.FocusedCell.Options.UseBackColor = true;
            this.TreeList.Appearance.FocusedCell.Options.UseForeColor = true;
            this.TreeList.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(109)))), ((int)(((byte)(189)))));
            this.TreeList.Appearance.FocusedRow.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(139)))), ((int)(((byte)(206)))));
            this.TreeList.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
            this.TreeList.Appearance.FocusedRow.Options.UseBackColor = true;
            this.TreeList.Appearance.FocusedRow.Options.UseBorderColor = true;
            this.TreeList.Appearance.FocusedRow.Options.UseForeColor = true;
            this.TreeList.Appearance.FooterPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(184)))), ((int)(((byte)(251)))));
            this.TreeList.Appearance.FooterPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(184)))), ((int)(((byte)(251)))));
            this.TreeList.Appearance.FooterPanel.ForeColor = System.Drawing.Color.Black;
            this.TreeList.Appearance.FooterPanel.Options.UseBackColor = true;
            this.TreeList.Appearance.FooterPanel.Options.UseBorderColor = true;
            this.TreeList.Appearance.FooterPanel.Options.UseForeColor = true;
            this.TreeList.Appearance.GroupButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(184)))), ((int)(((byte)(251)))));
            this.TreeList.Appearance.GroupButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(184)))), ((int)(((byte)(251)))));
            this.TreeList.Appearance.GroupButton.Options.UseBackColor = true;
            this.TreeList.Appearance.GroupButton.Options.UseBorderColor = true;
            this.TreeList.Appearance.GroupFooter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(216)))), ((int)(((byte)(254)))));
            this.TreeList.Appearance.GroupFooter.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(170)))), ((int)(((byte)(216)))), ((int)(((byte)(254)))));
            this.TreeList.Appearance.GroupFooter.ForeColor = System.Drawing.Color.Black;
            this.TreeList.Appearance.GroupFooter.Options.UseBackColor = true;
            this.TreeList.Appearance.GroupFooter.Options.UseBorderColor = true;
            this.TreeList.Appearance.GroupFooter.Options.UseForeColor = true;
            this.TreeList.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(170)))), ((int)(((byte)(225)))));
            this.TreeList.Appearance.HideSelectionRow.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(155)))), ((int)(((byte)(215)))));
            this.TreeList.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(246)))), ((int)(((byte)(255)))));
            this.TreeList.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.TreeList.Appearance.HideSelectionRow.Options.UseBorderColor = true;
            this.TreeList.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.TreeList.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(184)))), ((int)(((byte)(251)))));
            this.TreeList.Appearance.HorzLine.Options.UseBackColor = true;
            this.TreeList.Appearance.OddRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.TreeList.Appearance.OddRow.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.TreeList.Appearance.OddRow.ForeColor = System.Drawing.Color.Black;
            this.TreeList.Appearance.OddRow.Options.UseBackColor = true;
            this.TreeList.Appearance.OddRow.Options.UseBorderColor = true;
            this.TreeList.Appearance.OddRow.Options.UseForeColor = true;
            this.TreeList.Appearance.Preview.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(155)))), ((int)(((byte)(215)))));
            this.TreeList.Appearance.Preview.Options.UseForeColor = true;
            this.TreeList.Appearance.Row.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(251)))), ((int)(((byte)(255)))));
            this.TreeList.Appearance.Row.ForeColor = System.Drawing.Color.Black;
            this.TreeList.Appearance.Row.Options.UseBackColor = true;
            this.TreeList.Appearance.Row.Options.UseForeColor = true;
            this.TreeList.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(83)))), ((int)(((byte)(155)))), ((int)(((byte)(215)))));
            this.TreeList.Appearance.SelectedRow.ForeColor = System.Drawing.Color.White;
            this.TreeList.Appearance.SelectedRow.Options.UseBackColor = true;
            this.TreeList.Appearance.SelectedRow.Options.UseForeColor = true;
            this.TreeList.Appearance.TreeLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(133)))), ((int)(((byte)(195)))));
            this.TreeList.Appearance.TreeLine.Options.UseBackColor = true;
            this.TreeList.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(184)))), ((int)(((byte)(251)))));
            this.TreeList.Appearance.VertLine.Options.UseBackColor = true;
            this.TreeList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.TreeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeList.Location = new System.Drawing.Point(0, 24);
            this.TreeList.MenuManager = this.m_barManager;
            this.TreeList.Name = "_tl";
            this.TreeList.OptionsBehavior.AllowExpandOnDblClick = false;
            this.TreeList.OptionsNavigation.AutoMoveRowFocus = true;
            this.TreeList.OptionsBehavior.Editable = false;
            this.TreeList.OptionsNavigation.MoveOnEdit = false;
            this.TreeList.OptionsBehavior.ResizeNodes = false;
            this.TreeList.OptionsBehavior.ShowEditorOnMouseUp = true;
            this.TreeList.OptionsMenu.EnableColumnMenu = false;
            this.TreeList.OptionsMenu.EnableFooterMenu = false;
            this.TreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.TreeList.OptionsSelection.MultiSelect = true;
            this.TreeList.OptionsView.AutoCalcPreviewLineCount = true;
            this.TreeList.OptionsView.EnableAppearanceEvenRow = true;
            this.TreeList.OptionsView.EnableAppearanceOddRow = true;
            this.TreeList.OptionsView.ShowButtons = false;
            this.TreeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
            this.TreeList.OptionsView.ShowIndentAsRowStyle = true;
            this.TreeList.OptionsView.ShowIndicator = false;
            this.TreeList.OptionsView.ShowPreview = true;
            this.TreeList.OptionsView.ShowVertLines = false;
            this.TreeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.pictureEdit});
            this.TreeList.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedRow;
            this.TreeList.Size = new System.Drawing.Size(800, 380);
            this.TreeList.TabIndex = 18;
            // 
            // pictureEdit
            // 
            this.pictureEdit.Name = "repositoryItemPictureEdit1";
            // 
            // m_pnlLocalFiles
            // 
            this.m_pnlLocalFiles.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_pnlLocalFiles.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pnlLocalFiles.Location = new System.Drawing.Point(0, 410);
            this.m_pnlLocalFiles.Name = "_pnlLocalFiles";
            this.m_pnlLocalFiles.Size = new System.Drawing.Size(800, 190);
            this.m_pnlLocalFiles.TabIndex = 19;
            // 
            // localFilesSplitter
            // 
            this.localFilesSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.localFilesSplitter.Location = new System.Drawing.Point(0, 404);
            this.localFilesSplitter.Name = "_splitter";
            this.localFilesSplitter.Size = new System.Drawing.Size(800, 6);
            this.localFilesSplitter.TabIndex = 20;
            this.localFilesSplitter.TabStop = false;
            // 
            // nameEditor
            // 
            this.nameEditor.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(246)))), ((int)(((byte)(255)))));
            this.nameEditor.Appearance.ForeColor = System.Drawing.Color.Black;
            this.nameEditor.Name = "repositoryItemHyperLinkEdit1";
            // 
            // CtrlDocumentDepot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TreeList);
            this.Controls.Add(this.localFilesSplitter);
            this.Controls.Add(this.m_pnlLocalFiles);
            this.Controls.Add(this.barDockControlTop);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Name = "CtrlDocumentDepot";
            this.Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)(this.m_dockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contextMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlLocalFiles)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
