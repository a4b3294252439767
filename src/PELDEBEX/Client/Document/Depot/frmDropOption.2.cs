/*
 * Modal choice between copying and linking a dropped item, read back through Mode. Each button
 * stores its AssociateMode, sets DialogResult.OK and closes the form; if the form is closed any
 * other way, Mode stays at its default value. Captions are taken from LanguageService at
 * construction and again on each language change, marshalled onto the UI thread. Dispose unhooks
 * that subscription.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;

namespace PELDEBEX.Client.Document.Depot
{
	public class frmDropOption : DevExpress.XtraEditors.XtraForm
	{
		#region private controls

		private System.Windows.Forms.Label lblInfo;
		private DevExpress.XtraEditors.SimpleButton m_cmdLink;
		private DevExpress.XtraEditors.SimpleButton m_cmdCopy;
		private AssociateMode m_mode;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion //private controls

		#region constructor/destructors

		public frmDropOption()
		{
			InitializeComponent();

			// Runs after InitializeComponent, so the localized texts replace the designer's
			// English captions.
			changeUILanguage();
			
			initEvents();
		}

		private void initEvents()
		{
			m_cmdCopy.Click += new EventHandler(m_cmdCopy_Click);
			m_cmdLink.Click += new EventHandler(m_cmdLink_Click);
			LanguageService.LanguageChanged += new LanguageChangedDlg(LanguageService_OnLanguageChanged);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				// A new delegate for the same method and instance equals the one added in
				// initEvents, so this removes it and the event stops referencing the disposed
				// form.
				LanguageService.LanguageChanged -= new LanguageChangedDlg(LanguageService_OnLanguageChanged);
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion //constructor/destructors

		#region Component Designer generated code
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDropOption));
			this.lblInfo = new System.Windows.Forms.Label();
			this.m_cmdLink = new DevExpress.XtraEditors.SimpleButton();
			this.m_cmdCopy = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// lblInfo
			// 
			this.lblInfo.AutoSize = true;
			this.lblInfo.Location = new System.Drawing.Point(16, 8);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(109, 16);
			this.lblInfo.TabIndex = 14;
			this.lblInfo.Text = "Confirm link or copy:";
			// 
			// m_cmdLink
			// 
			this.m_cmdLink.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cmdLink.Location = new System.Drawing.Point(136, 40);
			this.m_cmdLink.Name = "m_cmdLink";
			this.m_cmdLink.Size = new System.Drawing.Size(96, 24);
			this.m_cmdLink.TabIndex = 16;
			this.m_cmdLink.Text = "&Link";
			// 
			// m_cmdCopy
			// 
			this.m_cmdCopy.Location = new System.Drawing.Point(16, 40);
			this.m_cmdCopy.Name = "m_cmdCopy";
			this.m_cmdCopy.Size = new System.Drawing.Size(96, 24);
			this.m_cmdCopy.TabIndex = 15;
			this.m_cmdCopy.Text = "&Copy";
			// 
			// frmDropOption
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(240, 78);
			this.Controls.Add(this.m_cmdLink);
			this.Controls.Add(this.m_cmdCopy);
			this.Controls.Add(this.lblInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDropOption";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Confirm Link Or Copy";
			this.ResumeLayout(false);

		}
		#endregion

		#region event handlers

		private void m_cmdCopy_Click(object sender, System.EventArgs e)
		{
			m_mode = AssociateMode.Copy;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void m_cmdLink_Click(object sender, System.EventArgs e)
		{
			m_mode = AssociateMode.Link;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Meaningful only after the dialog has returned OK from a button click.
		/// </summary>
		public AssociateMode Mode
		{
			get
			{
				return m_mode;
			}
		}


		#endregion //event handlers

		#region ui language management

		delegate void changeUILanguageDlg();

		private void LanguageService_OnLanguageChanged(object sender, string newLanguage)
		{
			// The event can be raised off the UI thread; BeginInvoke queues the update on the UI
			// thread without blocking the caller.
			if(InvokeRequired)
				this.BeginInvoke(new changeUILanguageDlg(changeUILanguage));
			else
				changeUILanguage();
		}
		
		private void changeUILanguage()
		{
			if(!LanguageService.Enabled)
				return;

			lblInfo.Text = LanguageService.GetString("Form.Document.Depot.frmDropOption.lblInfo");
			m_cmdCopy.Text = LanguageService.GetString("Common.Button.Copy");
			m_cmdLink.Text = LanguageService.GetString("Common.Button.Link");
			this.Text = LanguageService.GetString("Form.Document.Depot.frmDropOption.Title");
		}

		#endregion ui language management
	}
}
