/*
 * A modal folder picker that embeds the document depot module in its main panel. Once a folder is
 * confirmed, it replays a pending associate, duplicate, link or move action on that module. An
 * action that reaches OnAssociate stores its key and arguments and loads the depot for the
 * action's entity. Selection events from the module enable OK only while a folder is chosen. On
 * OK, the stored action runs with the chosen folder and with confirmation skipped, and then the
 * primary depot module, if there is one, is refreshed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Language;

using PELDEBEX.ServerCluster.Document;

namespace PELDEBEX.Client.Document.Depot
{
	/// <summary>
	/// Summary description for frmDepot.
	/// </summary>
	[Module("Documents.DocumentDepot.Modules.frmDocumentDepot", AllowMultipleInstances = true)]
	public sealed class frmDepot 
		: BaseForm
	{
		#region Control Members

		private System.ComponentModel.Container components = null;
		private PanelControl m_pnlBottom;
		private PanelControl m_pnlDepot;
		private SimpleButton m_cmdCancel;
		private SimpleButton m_cmdOK;

		#endregion

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Method Summary

		/// <summary>
		/// This method calls the Module ctrlDocumentDepot to display the Documents in filebrows.
		/// Initializes the member variables.
		/// </summary>
		public frmDepot()
		{
			// Order matters: InitControls creates m_modDepot, which InitEvents then subscribes to.
			InitializeComponent();
			InitControls();
			InitEvents();
			RegisterHandlers();
		}

		/// <summary>
		/// This function initializes the controls related to this module.
		/// </summary>
		private void InitControls()
		{
			// Cancel is the default result, so closing the window in any way other than OK reports
			// Cancel.
			this.DialogResult = DialogResult.Cancel;
			m_cmdOK.Enabled = false;

			//Load and initialize depot module.
			m_modDepot = ModuleInfoCollection.InstanceOf()["Documents.DocumentDepot.Modules.ctrlDocumentDepot"].CreateModule(this);
			m_modDepot.ShowUI(false, m_pnlDepot);
		}

		private void InitEvents()
		{
			//Add button events.
			m_cmdOK.Click += m_cmdOK_Click;
			m_cmdCancel.Click += m_cmdCancel_Click;

			//Add module events.
			m_modDepot.AddSupportedEvent("Documents.DocumentDepot.EventKeys.SelectionChanged", OnSelectionChanged);
		}

		public override void RegisterHandlers()
		{
			//Add actions.
			AddSupportedAction("Documents.DocumentDepot.SupportedKeys.Associate", OnAssociate);
			// All four action keys share one handler; the key itself is stored and replayed later,
			// so the handler need not tell them apart.
			AddSupportedAction("Documents.DocumentDepot.SupportedKeys.Duplicate", OnAssociate);
			AddSupportedAction("Documents.DocumentDepot.SupportedKeys.Link", OnAssociate);
			AddSupportedAction("Documents.DocumentDepot.SupportedKeys.Move", OnAssociate);
		}

		private EventArgs OnAssociate(string key, object sender, EventArgs e)
		{
			m_action = key;
			// The cast throws InvalidCastException for any other EventArgs type.
			m_args = (AssociateEventArgs)e;
			return m_modDepot.PerformAction("Documents.DocumentDepot.SupportedKeys.Load", this, new MultiEntityArgs(m_args.Entity));
		}

		private EventArgs OnSelectionChanged(string key, object sender, EventArgs e)
		{
			SelectionChangedEventArgs args = (SelectionChangedEventArgs)e;
			SelectedFolder = args.Folder;
			// A null folder disables OK again.
			m_cmdOK.Enabled = args.Folder != null;
            return null;
		}

		#endregion

		#region Control Event Handlers

		private void m_cmdOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
			// Folder and IfSkipConfirm are set on the stored arguments after Close, and the action
			// then runs against the embedded module.
			m_args.Folder = SelectedFolder;
			m_args.IfSkipConfirm = true;
			m_modDepot.PerformAction(m_action, this, m_args);
			// The refresh goes to the primary instance of the depot module, not the embedded one,
			// and only when such an instance exists.
			IModule module = ModuleInfoCollection.InstanceOf()["Documents.DocumentDepot.Modules.ctrlDocumentDepot"].PrimaryModule;
			if (module != null)
				module.PerformAction("Documents.DocumentDepot.SupportedKeys.Refresh", this, new MultiEntityArgs(m_args.Entity));
		}

		private void m_cmdCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		#endregion
		#region InitializeComponent

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDepot));
            this.m_pnlBottom = new DevExpress.XtraEditors.PanelControl();
            this.m_cmdCancel = new DevExpress.XtraEditors.SimpleButton();
            this.m_cmdOK = new DevExpress.XtraEditors.SimpleButton();
            this.m_pnlDepot = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlBottom)).BeginInit();
            this.m_pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlDepot)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pnlBottom
            // 
            this.m_pnlBottom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_pnlBottom.Controls.Add(this.m_cmdCancel);
            this.m_pnlBottom.Controls.Add(this.m_cmdOK);
            this.m_pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pnlBottom.Location = new System.Drawing.Point(0, 402);
            this.m_pnlBottom.Name = "m_pnlBottom";
            this.m_pnlBottom.Size = new System.Drawing.Size(664, 50);
            this.m_pnlBottom.TabIndex = 1;
            // 
            // m_cmdCancel
            // 
            this.m_cmdCancel.Location = new System.Drawing.Point(336, 15);
            this.m_cmdCancel.Name = "m_cmdCancel";
            this.m_cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.m_cmdCancel.TabIndex = 1;
            this.m_cmdCancel.Text = "&Cancel";
            // 
            // m_cmdOK
            // 
            this.m_cmdOK.Location = new System.Drawing.Point(255, 15);
            this.m_cmdOK.Name = "m_cmdOK";
            this.m_cmdOK.Size = new System.Drawing.Size(75, 23);
            this.m_cmdOK.TabIndex = 0;
            this.m_cmdOK.Text = "&OK";
            // 
            // m_pnlDepot
            // 
            this.m_pnlDepot.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_pnlDepot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlDepot.Location = new System.Drawing.Point(0, 0);
            this.m_pnlDepot.Name = "m_pnlDepot";
            this.m_pnlDepot.Size = new System.Drawing.Size(664, 402);
            this.m_pnlDepot.TabIndex = 0;
            // 
            // frmDepot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 452);
            this.Controls.Add(this.m_pnlDepot);
            this.Controls.Add(this.m_pnlBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDepot";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Choose a Folder";
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlBottom)).EndInit();
            this.m_pnlBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlDepot)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region Properties Summary

		public FolderShort SelectedFolder { get; private set; }

		#endregion

		#region Data Members

		private IModule m_modDepot;
		/// <summary>
		/// Associate is the key replayed if OK is pressed before any action has arrived.
		/// </summary>
		private string m_action = "Documents.DocumentDepot.SupportedKeys.Associate";
		private AssociateEventArgs m_args;

		#endregion
	}
}
