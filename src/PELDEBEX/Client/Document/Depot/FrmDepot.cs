/*
 * Shows a folder-picking module inside a dialog and, when OK is pressed, repeats an association
 * action on an entity with the chosen folder filled in. The constructor creates the embedded
 * module in the fill panel, subscribes to its SelectionChanged event and registers four action
 * names that all route to OnAction. OnAction remembers the action name and the incoming
 * AssociateEventArgs, then asks the module to act on that args' entity. Choosing a folder enables
 * OK. OK fills the remembered args with the folder, runs the remembered action through the module,
 * then asks the primary module of the same type, if one exists, to act on the entity.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Document;

namespace PELDEBEX.Client.Document.Depot
{
    [Module("Documents.DocumentDepot.Modules.frmDocumentDepot", AllowMultipleInstances = true)]
    public sealed class FrmDepot : BaseForm
    {
        /// <summary>
        /// Every action and event of this form goes through this module, so InitializeModule must
        /// run before AddEventHandlers subscribes to it.
        /// </summary>
        private IModule module;
        private FolderShort aSelectedFolder;
        /// <summary>
        /// Captured by OnAction and reused by the OK handler; null until an action has arrived.
        /// </summary>
        private AssociateEventArgs associateArgs;
        /// <summary>
        /// Name of the action that the OK handler runs again through the module.
        /// </summary>
        private string aActionName;
        private IContainer components;
        private PanelControl m_pnlBottom;
        private PanelControl m_pnlDepot;
        private SimpleButton m_btnCancel;
        private SimpleButton m_btnOK;

        public FolderShort SelectedFolder
        {
            get { return aSelectedFolder; }
            private set { aSelectedFolder = value; }
        }

        public FrmDepot()
        {
            // Associate is the action used until OnAction supplies another name.
            aActionName = StringResources.StringTable.GetString(3208);
            InitializeComponent();
            InitializeModule();
            AddEventHandlers();
            RegisterHandlers();
        }

        private void InitializeModule()
        {
            // Default result, so closing the dialog any way other than OK reports Cancel.
            DialogResult = DialogResult.Cancel;
            // OK stays disabled until Folder_SelectionChanged reports a non-null folder.
            m_btnOK.Enabled = false;
            module = ModuleInfoCollection.InstanceOf()["Documents.DocumentDepot.Modules.ctrlDocumentDepot"].CreateModule(this);
            // The module's UI is placed in m_pnlDepot, which fills the form above the button
            // panel.
            module.ShowUI(false, m_pnlDepot, true);
            UpdateText();
        }

        private void AddEventHandlers()
        {
            m_btnOK.Click += m_btnOK_Click;
            m_btnCancel.Click += m_btnCancel_Click;
            LanguageService.LanguageChanged += LanguageService_LanguageChanged;
            module.AddSupportedEvent("SelectionChanged", Folder_SelectionChanged);
        }

        public override void RegisterHandlers()
        {
            // All four names share one handler, which stores the name it received so that OK
            // repeats that same action.
            AddSupportedAction(StringResources.StringTable.GetString(3208), OnAction);
            AddSupportedAction(StringResources.StringTable.GetString(3306), OnAction);
            AddSupportedAction(StringResources.StringTable.GetString(3404), OnAction);
            AddSupportedAction(StringResources.StringTable.GetString(3492), OnAction);
        }

        private System.EventArgs OnAction(string action, object send, System.EventArgs e)
        {
            aActionName = action;
            // The cast throws if an action is raised with any other EventArgs type, so each
            // registered action must be called with AssociateEventArgs.
            associateArgs = (AssociateEventArgs)e;
            // The caller gets back whatever the module returns for this action on the entity.
            return module.PerformAction(StringResources.StringTable.GetString(3026), this, new MultiEntityArgs(associateArgs.Entity));
        }

        private System.EventArgs Folder_SelectionChanged(string evnt, object send, System.EventArgs e)
        {
            var se = (SelectionChangedEventArgs)e;
            SelectedFolder = se.Folder;
            // When the selection is cleared (folder null), OK is disabled again, so OK can only be
            // clicked while a folder is chosen.
            m_btnOK.Enabled = se.Folder != null;
            return null;
        }

        private void m_btnOK_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
            // The args received in OnAction are reused and filled with the chosen folder, so
            // OnAction must have run before Save; otherwise associateArgs is null and this line throws.
            associateArgs.Folder = SelectedFolder;
            // Confirmation is skipped because the user has already confirmed by choosing a folder
            // and pressing OK.
            associateArgs.IfSkipConfirm = true;
            module.PerformAction(aActionName, this, associateArgs);
            // The ?. skips this call when the module type has no primary module.
            ModuleInfoCollection.InstanceOf()["Documents.DocumentDepot.Modules.ctrlDocumentDepot"].PrimaryModule?.PerformAction(StringResources.StringTable.GetString(3114), this, new MultiEntityArgs(associateArgs.Entity));
        }

        private void m_btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void LanguageService_LanguageChanged(object sender, string packageName)
        {
            // LanguageChanged may be raised off the UI thread; BeginInvoke queues UpdateText on
            // the UI thread without blocking the sender.
            if (InvokeRequired)
            {
                BeginInvoke(new System.Action(UpdateText));
            }
            else
            {
                UpdateText();
            }
        }

        private void UpdateText()
        {
            Text = LanguageService.GetString("ACTION_FOLDER_ASSOCIATE");
            m_btnOK.Text = LanguageService.GetString("LIT_OK");
            m_btnCancel.Text = LanguageService.GetString("LIT_CANCEL");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching here stops the language service from keeping this disposed form alive
                // and calling UpdateText on it.
                LanguageService.LanguageChanged -= LanguageService_LanguageChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The bottom panel is 50 px high and holds OK and Cancel; the depot panel fills the
        /// remaining 664×402. Texts set here are resource keys that UpdateText replaces.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmDepot));

            this.m_pnlBottom = new PanelControl();
            this.m_btnCancel = new SimpleButton();
            this.m_btnOK = new SimpleButton();
            this.m_pnlDepot = new PanelControl();
            ((ISupportInitialize)(this.m_pnlBottom)).BeginInit();
            this.m_pnlBottom.SuspendLayout();
            ((ISupportInitialize)(this.m_pnlDepot)).BeginInit();
            this.SuspendLayout();
            //
            // m_pnlBottom
            //
            this.m_pnlBottom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_pnlBottom.Controls.Add(this.m_btnCancel);
            this.m_pnlBottom.Controls.Add(this.m_btnOK);
            this.m_pnlBottom.Dock = DockStyle.Bottom;
            this.m_pnlBottom.Location = new System.Drawing.Point(0, 402);
            this.m_pnlBottom.Name = "m_pnlBottom";
            this.m_pnlBottom.Size = new System.Drawing.Size(664, 50);
            this.m_pnlBottom.TabIndex = 1;
            //
            // m_btnCancel
            //
            this.m_btnCancel.Location = new System.Drawing.Point(336, 15);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(75, 23);
            this.m_btnCancel.TabIndex = 1;
            this.m_btnCancel.Text = "LIT_CANCEL";
            //
            // m_btnOK
            //
            this.m_btnOK.Location = new System.Drawing.Point(255, 15);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 0;
            this.m_btnOK.Text = "LIT_OK";
            //
            // m_pnlDepot
            //
            this.m_pnlDepot.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_pnlDepot.Dock = DockStyle.Fill;
            this.m_pnlDepot.Location = new System.Drawing.Point(0, 0);
            this.m_pnlDepot.Name = "m_pnlDepot";
            this.m_pnlDepot.Size = new System.Drawing.Size(664, 402);
            this.m_pnlDepot.TabIndex = 0;
            //
            // FrmDepot
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 452);
            this.Controls.Add(this.m_pnlDepot);
            this.Controls.Add(this.m_pnlBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("FrmDropOption.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDepot";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ACTION_FOLDER_ASSOCIATE";
            ((ISupportInitialize)(this.m_pnlBottom)).EndInit();
            this.m_pnlBottom.ResumeLayout(false);
            ((ISupportInitialize)(this.m_pnlDepot)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
