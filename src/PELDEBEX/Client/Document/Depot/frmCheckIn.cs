/*
 * A check-in dialog that collects whether to create a new version, the version label and an HTML
 * comment. Callers read these through EnableVersion, VersionLabel and Comment after the dialog
 * closes with OK. LoadData sets the title and shows the current version's label, time and user.
 * The OK handler requires a label unless skipping is checked, and it asks the user to confirm a
 * skip. Texts come from LanguageService and are refreshed when the language changes.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Document;
using DevExpress.XtraEditors;

namespace PELDEBEX.Client.Document.Depot
{
	public class frmCheckIn : XtraForm
	{
		private CheckBox m_chkSkipVersion;
        private SimpleButton m_cmdCancel;
        private SimpleButton m_cmdOK;
		private string m_docName;
		private GroupBox m_grpVersion;
		private Label m_lblComment;
		private Label m_lblPreviousVersion;
		private Label m_lblVersionLabel;
        private TextEdit m_txtPreviousVersionLabel;
		private Library.Editor.SimpleEditor m_ctrlHtmlEditor;
        private ComboBoxEdit m_txtVersionLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Taken from the shared server proxy when the form is constructed. LoadData uses it for
		/// version lookups.
		/// </summary>
		private readonly IClientImpl m_server = ServerProvider.Server;

		public frmCheckIn()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InitControls();
			InitEvents();
		}

		/// <summary>
		/// True unless the user ticked the box to skip creating a version.
		/// </summary>
		public bool EnableVersion
		{
			get
			{
				return !m_chkSkipVersion.Checked;
			}
		}

		public string VersionLabel
		{
			get
			{
				return m_txtVersionLabel.Text;
			}
		}

		/// <summary>
		/// Returns the editor's HTML markup. Unedited, it is the designer's empty html document.
		/// </summary>
		public string Comment
		{
			get
			{
				return m_ctrlHtmlEditor.Html;
			}
		}

		#region Private service, controls and event

	    private delegate void ChangeUILanguageDlg();

		/// <summary>
		/// The event may be raised on another thread. BeginInvoke then queues ChangeUILanguage on
		/// the form's UI thread without waiting for it. On the UI thread, it runs directly.
		/// </summary>
		private void LanguageService_OnLanguageChanged(object sender, string newLanguage)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new ChangeUILanguageDlg(ChangeUILanguage));
			}
			else
			{
				ChangeUILanguage();
			}
		}

		private void ChangeUILanguage()
		{
			// When the language service is disabled, the designer texts stay as they are.
			if (!LanguageService.Enabled) return;
			m_lblVersionLabel.Text = LanguageService.GetString("Form.Document.Depot.frmCheckIn.Label.m_lblVersionLabel");
			m_lblComment.Text = LanguageService.GetString("Common.Label.Comment");
			m_chkSkipVersion.Text = LanguageService.GetString("Form.Document.Depot.frmCheckIn.m_chkSkipVersion");
			m_cmdOK.Text = LanguageService.GetString("Common.Button.Ok");
			m_cmdCancel.Text = LanguageService.GetString("Common.Button.Cancel");
			m_grpVersion.Text = LanguageService.GetString("Form.Document.Depot.frmCheckIn.m_grpVersion");
			m_lblPreviousVersion.Text = LanguageService.GetString("Form.Document.Depot.frmCheckIn.Label.m_lblPreviousVersion");
			// The title is only reformatted once LoadData has stored the document name.
			if (m_docName != null) Text = string.Format(LanguageService.GetString("Form.Document.Depot.frmCheckIn.Title"), m_docName);
		}

		private void InitControls()
		{
			// Localizes all captions once, before the form is shown.
			ChangeUILanguage();
		}

		private void InitEvents()
		{
			m_chkSkipVersion.CheckedChanged += m_chkSkipVersion_CheckedChanged;
			m_txtVersionLabel.TextChanged += m_txtVersionLabel_TextChanged;
			Activated += frmCheckIn_Activated;
			m_cmdOK.Click += m_cmdOK_Click;
			m_cmdCancel.Click += m_cmdCancel_Click;
			LanguageService.LanguageChanged += LanguageService_OnLanguageChanged;
		}

		private void m_txtVersionLabel_TextChanged(object sender, EventArgs e)
		{
			SetButtons();
		}

		#endregion

		public void LoadData(PELDEBEX.ServerCluster.Document.Document item)
		{
			Text = string.Format(LanguageService.GetString("Form.Document.Depot.frmCheckIn.Title"), item.Name);
			m_docName = item.Name;

			// With no versions, the previous-version box stays empty, and the skip confirmation
			// then shows an empty label.
			var versionList = m_server.VersionDB.GetAllVersions(Global.Global.LoginUserId, item.Id);
			if (versionList.Count > 0)
			{
				var previousVersionItemId = m_server.VersionDB.GetCurrentVersionItemId(item.Id, versionList);
				// Single throws unless exactly one version in the list has the current version's
				// id.
				var previousVersion = versionList.Single(e => e.Id == previousVersionItemId);
				var createDate = previousVersion.CreatedOn.ToLocalTime();

				var user = Access.Cache.Shared.UserDB.UserFromUserId(previousVersion.CheckInUserId).ToString();
				// Produces text in the form "label -- at time on date by user", with the creation
				// time converted to local time first.
				m_txtPreviousVersionLabel.Text = string.Format("{0} -- at {1} on {2} by {3}", previousVersion.Label,
					createDate.ToShortTimeString(), createDate.ToShortDateString(), user);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Also detaches from the static LanguageChanged event. Otherwise that event keeps
				// a reference to the disposed form and would still call ChangeUILanguage on it.
				m_ctrlHtmlEditor.Dispose();

				//remove event
				LanguageService.LanguageChanged -= LanguageService_OnLanguageChanged;

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void m_chkSkipVersion_CheckedChanged(object sender, EventArgs e)
		{
			// Skipping disables the whole version group, label and comment editor included, then
			// recomputes the OK button state.
			m_grpVersion.Enabled = !m_chkSkipVersion.Checked;
			SetButtons();
		}

		private void frmCheckIn_Activated(object sender, EventArgs e)
		{
			// Puts the caret in the label box every time the form is activated.
			m_txtVersionLabel.Focus();
		}

		private void m_cmdOK_Click(object sender, EventArgs e)
		{
			// Without skipping, a null or empty label only shows an error, and the dialog stays
			// open.
			if (!m_chkSkipVersion.Checked && (m_txtVersionLabel.EditValue == null || m_txtVersionLabel.EditValue.ToString() == string.Empty))
			{
				PELDEBEXMessageBox.Show(this, LanguageService.GetString("Message.Depot.42"), LanguageService.GetString("Message.Depot.43"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				if (m_chkSkipVersion.Checked)
				{
					// The warning includes the previous version text. Choosing Cancel returns and
					// keeps the dialog open.
					if (DialogResult.Cancel == PELDEBEXMessageBox.Show(this, string.Format(LanguageService.GetString("Message.Depot.44"), m_txtPreviousVersionLabel.Text), LanguageService.GetString("Message.Depot.45"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
					{
						return;
					}
				}

				// Setting DialogResult OK is what callers check before reading the properties.
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		private void m_cmdCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void SetButtons()
		{
			// A label of only spaces counts as empty here. Once the label or the checkbox changes,
			// this enables OK only when a label is typed or skipping is checked.
			if (m_txtVersionLabel.Text.Trim() != string.Empty || m_chkSkipVersion.Checked)
				m_cmdOK.Enabled = true;
			else
				m_cmdOK.Enabled = false;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCheckIn));
            this.m_txtVersionLabel = new DevExpress.XtraEditors.ComboBoxEdit();
            this.m_lblVersionLabel = new System.Windows.Forms.Label();
            this.m_lblComment = new System.Windows.Forms.Label();
            this.m_chkSkipVersion = new System.Windows.Forms.CheckBox();
            this.m_cmdOK = new DevExpress.XtraEditors.SimpleButton();
            this.m_cmdCancel = new DevExpress.XtraEditors.SimpleButton();
            this.m_grpVersion = new System.Windows.Forms.GroupBox();
            this.m_txtPreviousVersionLabel = new DevExpress.XtraEditors.TextEdit();
            this.m_lblPreviousVersion = new System.Windows.Forms.Label();
            this.m_ctrlHtmlEditor = new PELDEBEX.Library.Editor.SimpleEditor();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtVersionLabel.Properties)).BeginInit();
            this.m_grpVersion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtPreviousVersionLabel.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_txtVersionLabel
            // 
            this.m_txtVersionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtVersionLabel.EditValue = "";
            this.m_txtVersionLabel.Location = new System.Drawing.Point(14, 85);
            this.m_txtVersionLabel.Name = "m_txtVersionLabel";
            this.m_txtVersionLabel.Size = new System.Drawing.Size(693, 20);
            this.m_txtVersionLabel.TabIndex = 3;
            // 
            // m_lblVersionLabel
            // 
            this.m_lblVersionLabel.AutoSize = true;
            this.m_lblVersionLabel.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lblVersionLabel.Location = new System.Drawing.Point(14, 68);
            this.m_lblVersionLabel.Name = "m_lblVersionLabel";
            this.m_lblVersionLabel.Size = new System.Drawing.Size(98, 13);
            this.m_lblVersionLabel.TabIndex = 2;
            this.m_lblVersionLabel.Text = "&New Version Label:";
            // 
            // m_lblComment
            // 
            this.m_lblComment.AutoSize = true;
            this.m_lblComment.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lblComment.Location = new System.Drawing.Point(14, 112);
            this.m_lblComment.Name = "m_lblComment";
            this.m_lblComment.Size = new System.Drawing.Size(57, 13);
            this.m_lblComment.TabIndex = 4;
            this.m_lblComment.Text = "Co&mments";
            // 
            // m_chkSkipVersion
            // 
            this.m_chkSkipVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_chkSkipVersion.Location = new System.Drawing.Point(543, 6);
            this.m_chkSkipVersion.Name = "m_chkSkipVersion";
            this.m_chkSkipVersion.Size = new System.Drawing.Size(168, 24);
            this.m_chkSkipVersion.TabIndex = 0;
            this.m_chkSkipVersion.Text = "&Do not create a new version";
            // 
            // m_cmdOK
            // 
            this.m_cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmdOK.Location = new System.Drawing.Point(579, 457);
            this.m_cmdOK.Name = "m_cmdOK";
            this.m_cmdOK.Size = new System.Drawing.Size(75, 23);
            this.m_cmdOK.TabIndex = 2;
            this.m_cmdOK.Text = "&OK";
            // 
            // m_cmdCancel
            // 
            this.m_cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmdCancel.Location = new System.Drawing.Point(660, 457);
            this.m_cmdCancel.Name = "m_cmdCancel";
            this.m_cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.m_cmdCancel.TabIndex = 3;
            this.m_cmdCancel.Text = "&Cancel";
            // 
            // m_grpVersion
            // 
            this.m_grpVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_grpVersion.Controls.Add(this.m_ctrlHtmlEditor);
            this.m_grpVersion.Controls.Add(this.m_txtPreviousVersionLabel);
            this.m_grpVersion.Controls.Add(this.m_lblPreviousVersion);
            this.m_grpVersion.Controls.Add(this.m_txtVersionLabel);
            this.m_grpVersion.Controls.Add(this.m_lblVersionLabel);
            this.m_grpVersion.Controls.Add(this.m_lblComment);
            this.m_grpVersion.Location = new System.Drawing.Point(10, 28);
            this.m_grpVersion.Name = "m_grpVersion";
            this.m_grpVersion.Size = new System.Drawing.Size(725, 414);
            this.m_grpVersion.TabIndex = 1;
            this.m_grpVersion.TabStop = false;
            this.m_grpVersion.Text = "Enter Version Information";
            // 
            // m_txtPreviousVersionLabel
            // 
            this.m_txtPreviousVersionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_txtPreviousVersionLabel.EditValue = "";
            this.m_txtPreviousVersionLabel.Location = new System.Drawing.Point(14, 41);
            this.m_txtPreviousVersionLabel.Name = "m_txtPreviousVersionLabel";
            this.m_txtPreviousVersionLabel.Properties.ReadOnly = true;
            this.m_txtPreviousVersionLabel.Size = new System.Drawing.Size(693, 20);
            this.m_txtPreviousVersionLabel.TabIndex = 1;
            // 
            // m_lblPreviousVersion
            // 
            this.m_lblPreviousVersion.AutoSize = true;
            this.m_lblPreviousVersion.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_lblPreviousVersion.Location = new System.Drawing.Point(14, 24);
            this.m_lblPreviousVersion.Name = "m_lblPreviousVersion";
            this.m_lblPreviousVersion.Size = new System.Drawing.Size(118, 13);
            this.m_lblPreviousVersion.TabIndex = 0;
            this.m_lblPreviousVersion.Text = "&Previous Version Label:";
            // 
            // m_ctrlHtmlEditor
            // 
            this.m_ctrlHtmlEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ctrlHtmlEditor.BackColor = System.Drawing.Color.Transparent;
            this.m_ctrlHtmlEditor.Html = "<html><head></head><body></body></html>";
            this.m_ctrlHtmlEditor.Location = new System.Drawing.Point(14, 132);
            this.m_ctrlHtmlEditor.Name = "m_ctrlHtmlEditor";
            this.m_ctrlHtmlEditor.ReadOnly = false;
            this.m_ctrlHtmlEditor.Size = new System.Drawing.Size(693, 270);
            this.m_ctrlHtmlEditor.TabIndex = 5;
            // 
            // frmCheckIn
            // 
            this.Appearance.Font = new System.Drawing.Font("Tahoma", 8F);
            this.Appearance.Options.UseFont = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(745, 492);
            this.Controls.Add(this.m_grpVersion);
            this.Controls.Add(this.m_cmdCancel);
            this.Controls.Add(this.m_cmdOK);
            this.Controls.Add(this.m_chkSkipVersion);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmCheckIn";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Check-in Document";
            ((System.ComponentModel.ISupportInitialize)(this.m_txtVersionLabel.Properties)).EndInit();
            this.m_grpVersion.ResumeLayout(false);
            this.m_grpVersion.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtPreviousVersionLabel.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

	}
}
