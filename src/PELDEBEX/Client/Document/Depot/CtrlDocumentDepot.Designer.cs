namespace PELDEBEX.Client.Document.Depot
{
    partial class CtrlDocumentDepot
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.DepotCommand01 = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand02 = new DevExpress.XtraBars.BarButtonItem();
            this.m_dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.DepotCommand03 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.pasteButton = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand19 = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand20 = new DevExpress.XtraBars.BarButtonItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.contextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.deleteButton = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand06 = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand07 = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand08 = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand09 = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand10 = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand11 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlOther = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand12 = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand13 = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand14 = new DevExpress.XtraBars.BarButtonItem();
            this.m_barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.mainBar = new DevExpress.XtraBars.Bar();
            this.DepotSubMenu = new DevExpress.XtraBars.BarSubItem();
            this.DepotCommand15 = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand16 = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand17 = new DevExpress.XtraBars.BarButtonItem();
            this.DepotCommand18 = new DevExpress.XtraBars.BarButtonItem();
            this.TaskButton = new DevExpress.XtraBars.BarButtonItem();
            this.TaskActionButton = new DevExpress.XtraBars.BarButtonItem();
            this.windowListItem = new DevExpress.XtraBars.BarMdiChildrenListItem();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.TreeList = new PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>();
            this.pictureEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.m_pnlLocalFiles = new DevExpress.XtraEditors.PanelControl();
            this.localFilesSplitter = new DevExpress.XtraEditors.SplitterControl();
            this.nameEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.commentEditor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlLocalFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // DepotCommand01
            // 
            this.DepotCommand01.Caption = "Neues Dokument anlegen";
            this.DepotCommand01.CategoryGuid = new System.Guid("30580fb3-d910-4f0e-b516-70f2a6285abc");
            this.DepotCommand01.Description = "Neues Dokument anlegen";
            this.DepotCommand01.Hint = "Neues Dokument anlegen";
            this.DepotCommand01.Id = 1;
            this.DepotCommand01.Name = "barSubItem_NewDepot";
            // 
            // DepotCommand02
            // 
            this.DepotCommand02.Caption = "Kopie hinzufügen";
            this.DepotCommand02.Description = "Kopie hinzufügen";
            this.DepotCommand02.Hint = "Kopie hinzufügen";
            this.DepotCommand02.Id = 2;
            this.DepotCommand02.Name = "barButtonItem_cmdCheckin";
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
            // DepotCommand03
            // 
            this.DepotCommand03.Caption = "Neue Version";
            this.DepotCommand03.CategoryGuid = new System.Guid("b1727c39-c6b3-48d3-93ac-367222da8820");
            this.DepotCommand03.Id = 3;
            this.DepotCommand03.Name = "barButtonItem1";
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
            // DepotCommand19
            // 
            this.DepotCommand19.Caption = "Dateien der lokalen Festplatte hinzufügen";
            this.DepotCommand19.CategoryGuid = new System.Guid("b1727c39-c6b3-48d3-93ac-367222da8820");
            this.DepotCommand19.Id = 5;
            this.DepotCommand19.Name = "barButtonItem3";
            // 
            // DepotCommand20
            // 
            this.DepotCommand20.Caption = "Snapshot";
            this.DepotCommand20.CategoryGuid = new System.Guid("b1727c39-c6b3-48d3-93ac-367222da8820");
            this.DepotCommand20.Id = 6;
            this.DepotCommand20.Name = "barButtonItem4";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Title = "Datei abspeichern unter";
            // 
            // contextMenu
            // 
            this.contextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand01),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand02),
            new DevExpress.XtraBars.LinkPersistInfo(this.deleteButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand06),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand07),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand08, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand09, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand10),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand11),
            new DevExpress.XtraBars.LinkPersistInfo(this.barDockControlOther),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand12),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand03, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand20),
            new DevExpress.XtraBars.LinkPersistInfo(this.pasteButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand19),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand13, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand14),
            new DevExpress.XtraBars.LinkPersistInfo(this.TaskButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.TaskActionButton)});
            this.contextMenu.Manager = this.m_barManager;
            this.contextMenu.Name = "popupMenu1";
            // 
            // deleteButton
            // 
            this.deleteButton.Caption = "Löschen";
            this.deleteButton.CategoryGuid = new System.Guid("30580fb3-d910-4f0e-b516-70f2a6285abc");
            this.deleteButton.Description = "Löschen";
            this.deleteButton.Hint = "Löschen";
            this.deleteButton.Id = 7;
            this.deleteButton.Name = "barButtonItemContextDelete";
            // 
            // DepotCommand06
            // 
            this.DepotCommand06.Caption = "Speichern unter";
            this.DepotCommand06.CategoryGuid = new System.Guid("30580fb3-d910-4f0e-b516-70f2a6285abc");
            this.DepotCommand06.Description = "Speichern unter";
            this.DepotCommand06.Hint = "Speichern unter";
            this.DepotCommand06.Id = 8;
            this.DepotCommand06.Name = "barButtonItemNewDepot";
            // 
            // DepotCommand07
            // 
            this.DepotCommand07.Caption = "Kopieren";
            this.DepotCommand07.CategoryGuid = new System.Guid("30580fb3-d910-4f0e-b516-70f2a6285abc");
            this.DepotCommand07.Description = "Kopieren";
            this.DepotCommand07.Hint = "Kopieren";
            this.DepotCommand07.Id = 9;
            this.DepotCommand07.Name = "barButtonItemContextCheckout";
            // 
            // DepotCommand08
            // 
            this.DepotCommand08.Caption = "Auswahl merken";
            this.DepotCommand08.Id = 11;
            this.DepotCommand08.Name = "barButtonItem13";
            // 
            // DepotCommand09
            // 
            this.DepotCommand09.Caption = "Auswahl  einfügen";
            this.DepotCommand09.CategoryGuid = new System.Guid("f039a02d-c777-4c29-87bd-748a09957dbf");
            this.DepotCommand09.Description = "Auswahl  einfügen";
            this.DepotCommand09.Hint = "Auswahl  einfügen";
            this.DepotCommand09.Id = 12;
            this.DepotCommand09.Name = "barButtonItem14";
            // 
            // DepotCommand10
            // 
            this.DepotCommand10.Caption = "Auswahl als untergeordnetes Objekt einfügen";
            this.DepotCommand10.CategoryGuid = new System.Guid("f039a02d-c777-4c29-87bd-748a09957dbf");
            this.DepotCommand10.Description = "Auswahl als untergeordnetes Objekt einfügen";
            this.DepotCommand10.Hint = "Auswahl als untergeordnetes Objekt einfügen";
            this.DepotCommand10.Id = 13;
            this.DepotCommand10.Name = "barButtonItem15";
            // 
            // DepotCommand11
            // 
            this.DepotCommand11.Caption = "Auswahl hinter dem Ziel einfügen";
            this.DepotCommand11.CategoryGuid = new System.Guid("f039a02d-c777-4c29-87bd-748a09957dbf");
            this.DepotCommand11.Description = "Auswahl hinter dem Ziel einfügen";
            this.DepotCommand11.Hint = "Auswahl hinter dem Ziel einfügen";
            this.DepotCommand11.Id = 14;
            this.DepotCommand11.Name = "barButtonItem16";
            // 
            // barDockControlOther
            // 
            this.barDockControlOther.Caption = "Drag and Drop";
            this.barDockControlOther.CategoryGuid = new System.Guid("f039a02d-c777-4c29-87bd-748a09957dbf");
            this.barDockControlOther.Description = "Drag and Drop";
            this.barDockControlOther.Hint = "Drag and Drop";
            this.barDockControlOther.Id = 15;
            this.barDockControlOther.Name = "barButtonItem11";
            // 
            // DepotCommand12
            // 
            this.DepotCommand12.Caption = "Clear Clipboard";
            this.DepotCommand12.CategoryGuid = new System.Guid("f039a02d-c777-4c29-87bd-748a09957dbf");
            this.DepotCommand12.Description = "Clear Clipboard";
            this.DepotCommand12.Hint = "Clear Clipboard";
            this.DepotCommand12.Id = 16;
            this.DepotCommand12.Name = "barButtonItem12";
            // 
            // DepotCommand13
            // 
            this.DepotCommand13.Caption = "Dokument suchen";
            this.DepotCommand13.CategoryGuid = new System.Guid("5bae23db-8671-4074-bef0-379f1a73d070");
            this.DepotCommand13.Description = "Dokument suchen";
            this.DepotCommand13.Hint = "Dokument suchen";
            this.DepotCommand13.Id = 17;
            this.DepotCommand13.Name = "barButtonItemSearch";
            // 
            // DepotCommand14
            // 
            this.DepotCommand14.Caption = "Dokumentenablage Hilfe";
            this.DepotCommand14.CategoryGuid = new System.Guid("5bae23db-8671-4074-bef0-379f1a73d070");
            this.DepotCommand14.Description = "Dokumentenablage Hilfe";
            this.DepotCommand14.Hint = "Dokumentenablage Hilfe";
            this.DepotCommand14.Id = 18;
            this.DepotCommand14.Name = "barButtonItemDocumentDepotHelp";
            // 
            // TaskButton
            // 
            this.TaskButton.Caption = "Aufgabe anlegen";
            this.TaskButton.CategoryGuid = new System.Guid("6e0f3c2a-8b41-4d7e-a5c9-2f7d1b3e9a04");
            this.TaskButton.Description = "Aufgabe anlegen";
            this.TaskButton.Hint = "Aufgabe anlegen";
            this.TaskButton.Id = 23;
            this.TaskButton.Name = "barButtonItemTask";
            // 
            // TaskActionButton
            // 
            this.TaskActionButton.Caption = "Aufgabe bearbeiten";
            this.TaskActionButton.CategoryGuid = new System.Guid("6e0f3c2a-8b41-4d7e-a5c9-2f7d1b3e9a04");
            this.TaskActionButton.Description = "Aufgabe bearbeiten";
            this.TaskActionButton.Hint = "Aufgabe bearbeiten";
            this.TaskActionButton.Id = 24;
            this.TaskActionButton.Name = "barButtonItemTaskAction";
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
            this.DepotCommand13,
            this.DepotCommand14,
            this.DepotCommand01,
            this.deleteButton,
            this.DepotCommand06,
            this.DepotCommand07,
            this.DepotCommand09,
            this.DepotCommand10,
            this.DepotCommand11,
            this.barDockControlOther,
            this.DepotCommand12,
            this.DepotCommand02,
            this.DepotCommand03,
            this.pasteButton,
            this.DepotCommand19,
            this.DepotCommand20,
            this.windowListItem,
            this.DepotCommand08,
            this.DepotSubMenu,
            this.DepotCommand15,
            this.DepotCommand16,
            this.DepotCommand17,
            this.DepotCommand18,
            this.TaskButton,
            this.TaskActionButton});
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
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand13, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand14, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotSubMenu, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand01, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand02, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.deleteButton, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand06, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand07, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand08, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand09, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand10, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barDockControlOther, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand11, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand12, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand18, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.DepotCommand17, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.TaskButton, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.TaskActionButton, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.mainBar.OptionsBar.UseWholeRow = true;
            this.mainBar.Text = "TreeList";
            // 
            // DepotSubMenu
            // 
            this.DepotSubMenu.Caption = "Dokumentenablage Funktionen";
            this.DepotSubMenu.Id = 25;
            this.DepotSubMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand15),
            new DevExpress.XtraBars.LinkPersistInfo(this.DepotCommand16)});
            this.DepotSubMenu.Name = "barSubItem_DepotFunctions";
            // 
            // DepotCommand15
            // 
            this.DepotCommand15.Caption = "Scroll-Funktion";
            this.DepotCommand15.Id = 26;
            this.DepotCommand15.Name = "barButtonItemFastForward";
            // 
            // DepotCommand16
            // 
            this.DepotCommand16.Caption = "Startansicht";
            this.DepotCommand16.Id = 27;
            this.DepotCommand16.Name = "barButtonItemStartView";
            // 
            // DepotCommand17
            // 
            this.DepotCommand17.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.DepotCommand17.Caption = "Dokumente aktualisieren";
            this.DepotCommand17.CategoryGuid = new System.Guid("9a3ba7af-267c-464f-86a1-73a70addbc6c");
            this.DepotCommand17.Id = 28;
            this.DepotCommand17.Name = "barButtonItemRefresh";
            // 
            // DepotCommand18
            // 
            this.DepotCommand18.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.DepotCommand18.Caption = "Alles zuklappen";
            this.DepotCommand18.CategoryGuid = new System.Guid("427d52ae-8ce7-4a2a-a987-68ddc3474b18");
            this.DepotCommand18.Id = 29;
            this.DepotCommand18.Name = "barButtonItemCollapse";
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
            // commentEditor
            // 
            this.commentEditor.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(246)))), ((int)(((byte)(255)))));
            this.commentEditor.Appearance.ForeColor = System.Drawing.Color.Black;
            this.commentEditor.Name = "repositoryItemHyperLinkEdit1";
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
