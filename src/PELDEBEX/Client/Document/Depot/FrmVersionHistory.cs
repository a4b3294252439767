using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using Microsoft.Web.WebView2.Core;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using VersionOpening;
using static PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Icon;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Entity;
using PELDEBEX.Utils.Common;
using System.Reflection;
using Version = PELDEBEX.ServerCluster.Document.Version;

namespace PELDEBEX.Client.Document.Depot
{
    public class FrmVersionHistory : XtraForm
    {
        private readonly IClientImpl _server;
        private static readonly ILogger _logger;
        private Framework.Documents.DocumentDepot.EventArgs.DepotItem m_item;
        private ServerCluster.Document.Document m_document;
        private bool m_bAvoidEvent = false;

        private IContainer components;
        private BarButtonItem m_BarButtonItem_compareFromLatestVersion;
        private BarButtonItem m_BarButtonItem_syncVersion;
        private BarButtonItem m_BarButtonItem_compare;
        private System.Windows.Forms.Label m_lblVersionLabel;
        private DevExpress.XtraTreeList.TreeList m_lvwVersion;
        private DevExpress.XtraTreeList.Columns.TreeListColumn c_idColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn c_labelColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn c_checkedInOnColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn c_checkedInByColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn c_sizeColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn c_currentColumn;
        private BarDockControl barDockControlLeft;
        private BarButtonItem m_BarButtonItem_view;
        private PopupMenu m_PopupMenu;
        private BarManager m_BarManager;
        private Bar m_BarTools;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlRight;
        private System.Windows.Forms.Label m_lblComments;
        private TextEdit m_txtLabel;
        private Microsoft.Web.WebView2.WinForms.WebView2 m_txtComments;

        static FrmVersionHistory()
        {
            _logger = ApplicationLogging.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        }


        public FrmVersionHistory()
        {
            _server = ServerProvider.Server;
            InitializeComponent();

            InitializeUI();
            RegisterEvents();
        }

        private void InitializeUI()
        {
            SuspendLayout();
            m_BarManager.Images = ControlIconList.ImageList;
            m_BarButtonItem_view.ImageIndex = ControlIconList.ViewDocument;
            m_BarButtonItem_syncVersion.ImageIndex = ControlIconList.ContactSync;
            m_BarButtonItem_compare.ImageIndex = ControlIconList.Diff;
            m_BarButtonItem_compareFromLatestVersion.ImageIndex = m_BarButtonItem_compare.ImageIndex;

            c_checkedInOnColumn.Format.FormatType = DevExpress.Utils.FormatType.DateTime;
            c_checkedInOnColumn.Format.FormatString = "G";

            m_BarButtonItem_compare.Visibility = BarItemVisibility.Never;
            m_BarButtonItem_compareFromLatestVersion.Visibility = BarItemVisibility.Never;

            m_BarManager.SetPopupContextMenu(m_lvwVersion, m_PopupMenu);
            LanguageChanged();
            ResumeLayout(false);
        }

        private void RegisterEvents()
        {
            m_lvwVersion.SelectionChanged += m_lvwVersion_SelectionChanged;
            m_BarButtonItem_view.ItemClick += OnMenuClick;
            m_BarButtonItem_syncVersion.ItemClick += OnMenuClick;
            m_BarButtonItem_compare.ItemClick += OnMenuClick;
            m_BarButtonItem_compareFromLatestVersion.ItemClick += OnMenuClick;
            LanguageService.LanguageChanged += OnLanguageChanged;
        }

        public void LoadVersion(Framework.Documents.DocumentDepot.EventArgs.DepotItem item)
        {
            m_item = item;
            m_document = item.Document;

            Text = LanguageService.GetString("IDS_VERSIONHISTORY_TITLE", m_document.Name);

            var versions = _server.VersionDB.GetAllVersions(m_document.Id);
            var latestVersionItemId = _server.VersionDB.GetCurrentVersionItemId(m_document.Id, versions);

            var data = new object[6];
            m_bAvoidEvent = true;
            foreach (var version in versions)
            {
                var checkedInOn = version.CreatedOn.ToLocalTime();
                data[0] = version.Id;
                data[1] = version.Label;
                data[2] = checkedInOn;
                data[3] = UserDB.UserFromUserId(version.CheckInUserId).ToString();
                data[4] = Format.FormatSize(version.Size);
                data[5] = version.Id == latestVersionItemId ? "*" : string.Empty;

                var node = m_lvwVersion.AppendNode(data, null);
                node.Selected = version.Id == latestVersionItemId;
                node.Tag = version;
            }

            m_bAvoidEvent = false;
        }

        private void ShowCommentsSelected()
        {
            m_BarManager.BeginUpdate();
            try
            {
                m_BarButtonItem_view.Visibility = m_lvwVersion.Selection.Count == 1 ?
                    BarItemVisibility.Always :
                    BarItemVisibility.Never;
                m_BarButtonItem_syncVersion.Visibility = m_lvwVersion.Selection.Count == 1 &&
                        PermissionDB.IsAuthorized(m_document, AccessRight.Delete) ?
                    BarItemVisibility.Always :
                    BarItemVisibility.Never;
                if (m_lvwVersion.Selection.Count > 0)
                {
                    var version = (Version)m_lvwVersion.Selection[0].Tag;
                    m_txtLabel.Text = version.Label;
                    if (version.CommentId != Guid.Empty)
                    {
                        GetComments(version.CommentId);
                        return;
                    }
                }
                else
                {
                    m_txtLabel.Text = string.Empty;
                }

                m_txtComments.NavigateToString(string.Empty);
            }
            finally
            {
                m_BarManager.EndUpdate();
            }
        }

        private void GetComments(Guid commentId)
        {
            Thread t = new Thread(() => GetCommentThread(commentId));
            t.Start();
        }

        private void GetCommentThread(Guid commentId)
        {
            // The form may be closed meanwhile and the server may fail; an exception left on this
            // thread would end the program.
            try
            {
                string retrievingText = LanguageService.GetString("IDS_VERSIONSUMMARY_RETRIVING");
                if (InvokeRequired)
                {
                    Invoke(new Action<string, Guid>(VerifyCommentId), retrievingText, commentId);
                }
                else
                {
                    VerifyCommentId(retrievingText, commentId);
                }

                var commentFilePath = _server.CommentDB.GetCommentFile(commentId);
                if (InvokeRequired)
                {
                    Invoke(new Action<string, Guid>(VerifyCommentPath), commentFilePath, commentId);
                    return;
                }

                VerifyCommentPath(commentFilePath, commentId);
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Unable to get comments");
            }
        }

        private void VerifyCommentId(string text, Guid commentId)
        {
            if (m_lvwVersion.Selection.Count == 1 &&
                ((Version)m_lvwVersion.Selection[0].Tag).CommentId == commentId)
            {
                m_txtComments.NavigateToString(text);
            }
        }

        private void VerifyCommentPath(string filename, Guid commentId)
        {
            if (m_lvwVersion.Selection.Count == 1 &&
                ((Version)m_lvwVersion.Selection[0].Tag).CommentId == commentId)
            {
                m_txtComments.Source = new Uri(filename);
            }
        }

        private void ViewVersion()
        {
            var version = (Version)m_lvwVersion.Selection[0].Tag;

            try
            {
                var args = new VersionArgs(version.Id, m_document.Name, version.Label);
                new VersionOpenWorker().Run(args, true, true, this);
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Unable to print version");
                PELDEBEXMessageBox.Show(this,
                    LanguageService.GetString("IDS_CANT_PRINT_ANY_MORE"),
                    LanguageService.GetString("IDS_APP_TITLE2", LanguageService.GetString("IDS_WARNING_CAPITAL")),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        private void SyncVersion()
        {
            var version = (Version)m_lvwVersion.Selection[0].Tag;
            if (SyncVersion(version, m_document) &&
                File.Exists(m_item.BinaryFilePath))
            {
                try
                {
                    File.Delete(m_item.BinaryFilePath);
                }
                catch (Exception ex)
                {
                    _logger?.LogError(ex, "Unable to delete file");
                }

                m_item.BinaryFilePath = string.Empty;
            }

            m_lvwVersion.Nodes.Clear();
            LoadVersion(m_item);
            ShowCommentsSelected();
        }

        private void m_lvwVersion_SelectionChanged(object sender, EventArgs e)
        {
            if (m_bAvoidEvent == false)
            {
                ShowCommentsSelected();
            }
        }

        private void OnMenuClick(object sender, ItemClickEventArgs e)
        {
            if (e.Item == m_BarButtonItem_view)
            {
                ViewVersion();
                return;
            }

            if (e.Item == m_BarButtonItem_syncVersion)
            {
                SyncVersion();
            }
        }

        public bool SyncVersion(Version version, ServerCluster.Document.Document document)
        {
            try
            {
                DialogResult result = MessageBox.Show(
                    LanguageService.GetString("IDS_SYNCVERSION_CONFIRM", version.Label),
                    LanguageService.GetString("IDS_EDIT_CAPTION"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning);
                if (result == DialogResult.No) { return false; }

                var bsuccess = false;
                var syncVersion =
                    new SyncVersionItem(document.Id,
                        version.Id);
                if (_server.VersionDB.SyncVersion(syncVersion, document.LatestVersionId))
                {
                    DocumentWatchManager.Instance.RemoveDocument(document.Id);
                    bsuccess = true;
                }
                MessageBox.Show(
                    LanguageService.GetString(bsuccess ? "IDS_SYNCVERSION_SUCCEEDED" : "IDS_SYNCVERSION_FAILED", version.Label),
                    LanguageService.GetString(bsuccess ? "IDS_FIND" : "IDS_ERROR_OCCURED_WHILE_PROCESSING"),
                    MessageBoxButtons.OK,
                    bsuccess ? MessageBoxIcon.None : MessageBoxIcon.Warning);

                return bsuccess;
            }
            catch (Exception ex)
            {
                _logger?.LogError(ex, "Unable to sync version");
                MessageBox.Show(
                    LanguageService.GetString("IDS_SYNCVERSION_FAILED", version.Label),
                    LanguageService.GetString("IDS_ERROR_OCCURED_WHILE_PROCESSING"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return false;
            }
        }

        private async void OnLoad(object sender, EventArgs e)
        {
            string tempPath = System.IO.Path.Combine(
                Client.Global.Global.TempPath, @"webview2_files\"
            );

            var env = await CoreWebView2Environment.CreateAsync(null, tempPath);
            await m_txtComments.EnsureCoreWebView2Async(env);

            m_lvwVersion_SelectionChanged(this, null);
        }

        private void OnLanguageChanged(object sender, string e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(LanguageChanged));
                return;
            }
            LanguageChanged();
        }

        private void LanguageChanged()
        {
            Text =
                LanguageService.GetString("IDS_VERSIONHISTORY_TITLE",
                    m_document == null || string.IsNullOrEmpty(m_document.Name)
                        ? LanguageService.GetString("IDS_DOCUMENTVERSION_NAME")
                        : m_document.Name);

            m_BarButtonItem_view.Caption = LanguageService.GetString("IDS_VIEWVERSION");
            m_BarButtonItem_syncVersion.Caption = LanguageService.GetString("IDS_SYNCVERSION");
            m_BarButtonItem_compare.Caption = LanguageService.GetString("IDS_COMPARETWOFILES");
            m_BarButtonItem_compareFromLatestVersion.Caption = LanguageService.GetString("IDS_COMPARETWOFILESFROMLATESTVERSION");
            c_labelColumn.Caption = LanguageService.GetString("IDS_GENERAL_LABEL");
            c_checkedInOnColumn.Caption = LanguageService.GetString("IDS_GENERAL_CHECKEDINON");
            c_checkedInByColumn.Caption = LanguageService.GetString("IDS_GENERAL_CHECKEDINBY");
            c_sizeColumn.Caption = LanguageService.GetString("IDS_GENERAL_SIZE");
            m_lblVersionLabel.Text = LanguageService.GetString("IDS_SYNCVERSION_TAG");
            m_lblComments.Text = LanguageService.GetString("IDS_GENERAL_COMMENTS");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                LanguageService.LanguageChanged -= OnLanguageChanged;
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(FrmVersionHistory));
            m_BarButtonItem_compareFromLatestVersion = new BarButtonItem();
            m_BarButtonItem_syncVersion = new BarButtonItem();
            m_BarButtonItem_compare = new BarButtonItem();
            m_lblVersionLabel = new System.Windows.Forms.Label();
            m_lvwVersion = new DevExpress.XtraTreeList.TreeList();
            c_idColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            c_labelColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            c_checkedInOnColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            c_checkedInByColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            c_sizeColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            c_currentColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            barDockControlLeft = new BarDockControl();
            m_BarButtonItem_view = new BarButtonItem();
            m_PopupMenu = new PopupMenu(components);
            m_BarManager = new BarManager(components);
            m_BarTools = new Bar();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlRight = new BarDockControl();
            m_lblComments = new System.Windows.Forms.Label();
            m_txtLabel = new TextEdit();
            m_txtComments = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((ISupportInitialize)m_lvwVersion).BeginInit();
            ((ISupportInitialize)m_PopupMenu).BeginInit();
            ((ISupportInitialize)m_BarManager).BeginInit();
            ((ISupportInitialize)m_txtLabel.Properties).BeginInit();
            ((ISupportInitialize)m_txtComments).BeginInit();
            SuspendLayout();
            // 
            // m_BarButtonItem_compareFromLatestVersion
            // 
            m_BarButtonItem_compareFromLatestVersion.Caption = "";
            m_BarButtonItem_compareFromLatestVersion.CategoryGuid = new Guid("4b6f2d1e-8a3c-4e57-9f02-1c7d5a6b3e90");
            m_BarButtonItem_compareFromLatestVersion.Hint = "";
            m_BarButtonItem_compareFromLatestVersion.Id = 3;
            m_BarButtonItem_compareFromLatestVersion.Name = "m_BarButtonItem_compareFromLatestVersion";
            // 
            // m_BarButtonItem_syncVersion
            // 
            m_BarButtonItem_syncVersion.Caption = "";
            m_BarButtonItem_syncVersion.CategoryGuid = new Guid("4b6f2d1e-8a3c-4e57-9f02-1c7d5a6b3e90");
            m_BarButtonItem_syncVersion.Hint = "";
            m_BarButtonItem_syncVersion.Id = 1;
            m_BarButtonItem_syncVersion.Name = "m_BarButtonItem_syncVersion";
            // 
            // m_BarButtonItem_compare
            // 
            m_BarButtonItem_compare.Caption = "";
            m_BarButtonItem_compare.CategoryGuid = new Guid("4b6f2d1e-8a3c-4e57-9f02-1c7d5a6b3e90");
            m_BarButtonItem_compare.Hint = "";
            m_BarButtonItem_compare.Id = 2;
            m_BarButtonItem_compare.Name = "m_BarButtonItem_compare";
            // 
            // m_lblVersionLabel
            // 
            m_lblVersionLabel.AutoSize = true;
            m_lblVersionLabel.Font = new Font(FontFamily.GenericSansSerif, 8f);
            m_lblVersionLabel.Location = new Point(10, 247);
            m_lblVersionLabel.Name = "m_lblVersionLabel";
            m_lblVersionLabel.Size = new Size(74, 13);
            m_lblVersionLabel.TabIndex = 10;
            m_lblVersionLabel.Text = "";
            // 
            // m_lvwVersion
            // 
            m_lvwVersion.Appearance.VertLine.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            m_lvwVersion.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[]
            {
                c_idColumn,
                c_labelColumn,
                c_checkedInOnColumn,
                c_checkedInByColumn,
                c_sizeColumn,
                c_currentColumn
            });
            m_lvwVersion.Dock = DockStyle.Top;
            m_lvwVersion.Location = new Point(0, 24);
            m_lvwVersion.Name = "m_lvwVersion";
            m_lvwVersion.OptionsBehavior.Editable = false;
            m_lvwVersion.OptionsMenu.EnableColumnMenu = false;
            m_lvwVersion.OptionsMenu.EnableFooterMenu = false;
            m_lvwVersion.OptionsSelection.EnableAppearanceFocusedCell = false;
            m_lvwVersion.OptionsSelection.MultiSelect = true;
            m_lvwVersion.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
            m_lvwVersion.OptionsView.ShowIndicator = false;
            m_lvwVersion.OptionsView.ShowRoot = false;
            m_lvwVersion.OptionsView.ShowVertLines = false;
            m_lvwVersion.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedRow;
            m_lvwVersion.Size = new Size(657, 209);
            m_lvwVersion.TabIndex = 9;
            // 
            // c_idColumn
            // 
            c_idColumn.Caption = "";
            c_idColumn.FieldName = "Id";
            c_idColumn.Name = "c_idColumn";
            // 
            // c_labelColumn
            // 
            c_labelColumn.Caption = "";
            c_labelColumn.FieldName = "Label";
            c_labelColumn.Name = "c_labelColumn";
            c_labelColumn.Visible = true;
            c_labelColumn.VisibleIndex = 1;
            c_labelColumn.Width = 92;
            // 
            // c_checkedInOnColumn
            // 
            c_checkedInOnColumn.Caption = "";
            c_checkedInOnColumn.FieldName = "CheckedInOn";
            c_checkedInOnColumn.Name = "c_checkedInOnColumn";
            c_checkedInOnColumn.Visible = true;
            c_checkedInOnColumn.VisibleIndex = 2;
            c_checkedInOnColumn.Width = 117;
            // 
            // c_checkedInByColumn
            // 
            c_checkedInByColumn.Caption = "";
            c_checkedInByColumn.FieldName = "CheckedInBy";
            c_checkedInByColumn.Name = "c_checkedInByColumn";
            c_checkedInByColumn.Visible = true;
            c_checkedInByColumn.VisibleIndex = 3;
            c_checkedInByColumn.Width = 87;
            // 
            // c_sizeColumn
            // 
            c_sizeColumn.Caption = "";
            c_sizeColumn.FieldName = "Size";
            c_sizeColumn.Name = "c_sizeColumn";
            c_sizeColumn.Visible = true;
            c_sizeColumn.VisibleIndex = 4;
            c_sizeColumn.Width = 67;
            // 
            // c_currentColumn
            // 
            c_currentColumn.Name = "c_currentColumn";
            c_currentColumn.Visible = true;
            c_currentColumn.VisibleIndex = 0;
            c_currentColumn.Width = 30;
            // 
            // m_BarButtonItem_view
            // 
            m_BarButtonItem_view.Caption = "";
            m_BarButtonItem_view.CategoryGuid = new Guid("4b6f2d1e-8a3c-4e57-9f02-1c7d5a6b3e90");
            m_BarButtonItem_view.Hint = "";
            m_BarButtonItem_view.Id = 0;
            m_BarButtonItem_view.Name = "m_BarButtonItem_view";
            // 
            // m_PopupMenu
            // 
            m_PopupMenu.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(m_BarButtonItem_view),
                new LinkPersistInfo(m_BarButtonItem_syncVersion),
                new LinkPersistInfo(m_BarButtonItem_compare),
                new LinkPersistInfo(m_BarButtonItem_compareFromLatestVersion)
            });
            m_PopupMenu.Manager = m_BarManager;
            m_PopupMenu.Name = "m_PopupMenu";
            // 
            // m_BarManager
            // 
            m_BarManager.Bars.AddRange(new Bar[] { m_BarTools });
            m_BarManager.Categories.AddRange(new BarManagerCategory[]
            {
                new BarManagerCategory("Tools", new Guid("4b6f2d1e-8a3c-4e57-9f02-1c7d5a6b3e90"))
            });
            m_BarManager.DockControls.Add(barDockControlTop);
            m_BarManager.DockControls.Add(barDockControlBottom);
            m_BarManager.DockControls.Add(barDockControlLeft);
            m_BarManager.DockControls.Add(barDockControlRight);
            m_BarManager.Form = this;
            m_BarManager.Items.AddRange(new BarItem[]
            {
                m_BarButtonItem_view,
                m_BarButtonItem_syncVersion,
                m_BarButtonItem_compare,
                m_BarButtonItem_compareFromLatestVersion
            });
            m_BarManager.MaxItemId = 4;
            // 
            // m_BarTools
            // 
            m_BarTools.BarName = "Tools";
            m_BarTools.DockCol = 0;
            m_BarTools.DockRow = 0;
            m_BarTools.DockStyle = BarDockStyle.Top;
            m_BarTools.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_BarButtonItem_view, "", true, true, true, 0, null, BarItemPaintStyle.CaptionGlyph),
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_BarButtonItem_syncVersion, "", true, true, true, 0, null, BarItemPaintStyle.CaptionGlyph),
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_BarButtonItem_compare, "", true, true, true, 0, null, BarItemPaintStyle.CaptionGlyph),
                new LinkPersistInfo(BarLinkUserDefines.PaintStyle, m_BarButtonItem_compareFromLatestVersion, "", true, true, true, 0, null, BarItemPaintStyle.CaptionGlyph)
            });
            m_BarTools.OptionsBar.UseWholeRow = true;
            m_BarTools.Text = "Tools";
            // 
            // m_lblComments
            // 
            m_lblComments.AutoSize = true;
            m_lblComments.Font = new Font(FontFamily.GenericSansSerif, 8f);
            m_lblComments.Location = new Point(10, 295);
            m_lblComments.Name = "m_lblComments";
            m_lblComments.Size = new Size(61, 13);
            m_lblComments.TabIndex = 12;
            m_lblComments.Text = "";
            // 
            // m_txtLabel
            // 
            m_txtLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_txtLabel.EditValue = "";
            m_txtLabel.Location = new Point(14, 267);
            m_txtLabel.Name = "m_txtLabel";
            m_txtLabel.Size = new Size(637, 20);
            m_txtLabel.TabIndex = 11;
            // 
            // m_txtComments
            // 
            m_txtComments.AllowExternalDrop = true;
            m_txtComments.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_txtComments.CreationProperties = null;
            m_txtComments.DefaultBackgroundColor = Color.White;
            m_txtComments.Location = new Point(16, 315);
            m_txtComments.Name = "m_txtComments";
            m_txtComments.Size = new Size(631, 274);
            m_txtComments.TabIndex = 19;
            m_txtComments.ZoomFactor = 1d;
            // 
            // FrmVersionHistory
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(657, 596);
            Controls.Add(m_txtComments);
            Controls.Add(m_lblVersionLabel);
            Controls.Add(m_lvwVersion);
            Controls.Add(m_lblComments);
            Controls.Add(m_txtLabel);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "FrmVersionHistory";
            StartPosition = FormStartPosition.CenterParent;
            Text = "";
            Load += OnLoad;
            ((ISupportInitialize)m_lvwVersion).EndInit();
            ((ISupportInitialize)m_PopupMenu).EndInit();
            ((ISupportInitialize)m_BarManager).EndInit();
            ((ISupportInitialize)m_txtLabel.Properties).EndInit();
            ((ISupportInitialize)m_txtComments).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

    }
}
