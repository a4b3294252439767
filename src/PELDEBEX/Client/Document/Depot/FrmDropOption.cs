/*
 * Asks whether a dropped item should be copied or linked and exposes the answer through Mode. Each
 * button sets Mode, sets DialogResult to OK and closes, so callers should read Mode only after an
 * OK result. Texts are loaded through the language service at construction and again on each
 * language change.
 */
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using System;
using System.Resources;
using System.Windows.Forms;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.Document.Depot
{
    public class FrmDropOption : XtraForm
    {
        private Label lblDropOption;
        private SimpleButton btnLink;
        private SimpleButton btnCopy;
        private readonly System.ComponentModel.Container components;
        /// <summary>
        /// Holds the enum's default value until one of the buttons is clicked.
        /// </summary>
        private AssociateMode aMode;

        public FrmDropOption()
        {
            InitializeComponent();
            // Runs right after InitializeComponent so that the resource keys set there are
            // replaced by translated text before the form is shown.
            UpdateText();
            AddEventHandlers();
        }

        private void AddEventHandlers()
        {
            btnCopy.Click += btnCopy_Click;
            btnLink.Click += btnLink_Click;
            LanguageService.LanguageChanged += LanguageService_LanguageChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                LanguageService.LanguageChanged -= LanguageService_LanguageChanged;
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager(typeof(FrmDropOption));

            this.lblDropOption = new Label();
            this.btnLink = new SimpleButton();
            this.btnCopy = new SimpleButton();
            this.SuspendLayout();
            //
            // lblDropOption
            //
            this.lblDropOption.AutoSize = true;
            this.lblDropOption.Location = new System.Drawing.Point(16, 8);
            this.lblDropOption.Name = "lblDropOption";
            this.lblDropOption.Size = new System.Drawing.Size(109, 16);
            this.lblDropOption.TabIndex = 14;
            this.lblDropOption.Text = "ACTION_DROP_OPTION";
            //
            // btnLink
            //
            this.btnLink.DialogResult = DialogResult.Cancel;
            this.btnLink.Location = new System.Drawing.Point(136, 40);
            this.btnLink.Name = "btnLink";
            this.btnLink.Size = new System.Drawing.Size(96, 24);
            this.btnLink.TabIndex = 16;
            this.btnLink.Text = "LIT_LINK";
            //
            // btnCopy
            //
            this.btnCopy.Location = new System.Drawing.Point(16, 40);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(96, 24);
            this.btnCopy.TabIndex = 15;
            this.btnCopy.Text = "LIT_COPY";
            //
            // FrmDropOption
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(240, 78);
            this.Controls.Add(this.btnLink);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.lblDropOption);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("FrmDropOption.Icon")));
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDropOption";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ACTION_DROP";
            this.ResumeLayout(false);
        }

        private void btnCopy_Click(object sender, System.EventArgs e)
        {
            Mode = AssociateMode.Copy;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnLink_Click(object sender, System.EventArgs e)
        {
            // Link and Copy differ only in the Mode they set, and both close with OK.
            Mode = AssociateMode.Link;
            DialogResult = DialogResult.OK;
            Close();
        }

        public AssociateMode Mode
        {
            get { return aMode; }
            private set { aMode = value; }
        }

        private void LanguageService_LanguageChanged(object sender, string packageName)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the update on the UI thread when the event arrives from
                // another thread.
                BeginInvoke(new System.Action(UpdateText));
            }
            else
            {
                UpdateText();
            }
        }

        private void UpdateText()
        {
            Text = LanguageService.GetString("ACTION_DROP");
            lblDropOption.Text = LanguageService.GetString("ACTION_DROP_OPTION");
            btnCopy.Text = LanguageService.GetString("LIT_COPY");
            btnLink.Text = LanguageService.GetString("LIT_LINK");
        }
    }
}
