namespace PELDEBEX.Client.Document.Depot
{
    partial class FrmFileRename
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Desubscribe the language-change event
                PELDEBEX.Client.Language.LanguageService.LanguageChanged -= OnLanguageChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFileRename));
            this.m_pnlControl = new DevExpress.XtraEditors.PanelControl();
            this.btnIgnore = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.lblDocumentType = new DevExpress.XtraEditors.LabelControl();
            this.m_cbxType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.m_pnlSingle = new DevExpress.XtraEditors.PanelControl();
            this.m_txeNewValue = new DevExpress.XtraEditors.TextEdit();
            this.lblNewFilename = new DevExpress.XtraEditors.LabelControl();
            this.m_txeOriginalValue = new DevExpress.XtraEditors.TextEdit();
            this.lblOriginalFilename = new DevExpress.XtraEditors.LabelControl();
            this.m_pnlMulti = new DevExpress.XtraEditors.PanelControl();
            this.m_gridControl = new DevExpress.XtraGrid.GridControl();
            this.m_grvDocuments = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colOriginalFilename = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNewFilename = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lblDocuments = new DevExpress.XtraEditors.LabelControl();
            this.m_pnlType = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlControl)).BeginInit();
            this.m_pnlControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_cbxType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlSingle)).BeginInit();
            this.m_pnlSingle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_txeNewValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_txeOriginalValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlMulti)).BeginInit();
            this.m_pnlMulti.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_grvDocuments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlType)).BeginInit();
            this.m_pnlType.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlControl
            // 
            this.m_pnlControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_pnlControl.Controls.Add(this.btnIgnore);
            this.m_pnlControl.Controls.Add(this.btnCancel);
            this.m_pnlControl.Controls.Add(this.btnOK);
            this.m_pnlControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pnlControl.Location = new System.Drawing.Point(0, 404);
            this.m_pnlControl.Name = "m_pnlControl";
            this.m_pnlControl.Size = new System.Drawing.Size(656, 50);
            this.m_pnlControl.TabIndex = 2;
            // 
            // btnIgnore
            // 
            this.btnIgnore.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.btnIgnore.Location = new System.Drawing.Point(557, 15);
            this.btnIgnore.Name = "btnIgnore";
            this.btnIgnore.Size = new System.Drawing.Size(75, 23);
            this.btnIgnore.TabIndex = 2;
            this.btnIgnore.Text = "Cancel";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(476, 15);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(395, 15);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblDocumentType
            // 
            this.lblDocumentType.Location = new System.Drawing.Point(24, 24);
            this.lblDocumentType.Name = "lblDocumentType";
            this.lblDocumentType.Size = new System.Drawing.Size(77, 13);
            this.lblDocumentType.TabIndex = 3;
            this.lblDocumentType.Text = "Document type";
            // 
            // m_cbxType
            // 
            this.m_cbxType.Location = new System.Drawing.Point(143, 21);
            this.m_cbxType.Name = "m_cbxType";
            this.m_cbxType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_cbxType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.m_cbxType.Size = new System.Drawing.Size(195, 20);
            this.m_cbxType.TabIndex = 4;
            // 
            // m_pnlSingle
            // 
            this.m_pnlSingle.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_pnlSingle.Controls.Add(this.m_txeNewValue);
            this.m_pnlSingle.Controls.Add(this.lblNewFilename);
            this.m_pnlSingle.Controls.Add(this.m_txeOriginalValue);
            this.m_pnlSingle.Controls.Add(this.lblOriginalFilename);
            this.m_pnlSingle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlSingle.Location = new System.Drawing.Point(0, 60);
            this.m_pnlSingle.Name = "m_pnlSingle";
            this.m_pnlSingle.Size = new System.Drawing.Size(656, 344);
            this.m_pnlSingle.TabIndex = 5;
            // 
            // m_txeNewValue
            // 
            this.m_txeNewValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_txeNewValue.Location = new System.Drawing.Point(143, 56);
            this.m_txeNewValue.Name = "m_txeNewValue";
            this.m_txeNewValue.Size = new System.Drawing.Size(489, 20);
            this.m_txeNewValue.TabIndex = 3;
            // 
            // lblNewFilename
            // 
            this.lblNewFilename.Location = new System.Drawing.Point(24, 59);
            this.lblNewFilename.Name = "lblNewFilename";
            this.lblNewFilename.Size = new System.Drawing.Size(68, 13);
            this.lblNewFilename.TabIndex = 2;
            this.lblNewFilename.Text = "New filename";
            // 
            // m_txeOriginalValue
            // 
            this.m_txeOriginalValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.m_txeOriginalValue.Location = new System.Drawing.Point(143, 21);
            this.m_txeOriginalValue.Name = "m_txeOriginalValue";
            this.m_txeOriginalValue.Properties.ReadOnly = true;
            this.m_txeOriginalValue.Size = new System.Drawing.Size(489, 20);
            this.m_txeOriginalValue.TabIndex = 1;
            // 
            // lblOriginalFilename
            // 
            this.lblOriginalFilename.Location = new System.Drawing.Point(24, 24);
            this.lblOriginalFilename.Name = "lblOriginalFilename";
            this.lblOriginalFilename.Size = new System.Drawing.Size(83, 13);
            this.lblOriginalFilename.TabIndex = 0;
            this.lblOriginalFilename.Text = "Original filename";
            // 
            // m_pnlMulti
            // 
            this.m_pnlMulti.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_pnlMulti.Controls.Add(this.m_gridControl);
            this.m_pnlMulti.Controls.Add(this.lblDocuments);
            this.m_pnlMulti.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlMulti.Location = new System.Drawing.Point(0, 60);
            this.m_pnlMulti.Name = "m_pnlMulti";
            this.m_pnlMulti.Size = new System.Drawing.Size(656, 344);
            this.m_pnlMulti.TabIndex = 6;
            // 
            // m_gridControl
            // 
            this.m_gridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_gridControl.Location = new System.Drawing.Point(143, 24);
            this.m_gridControl.MainView = this.m_grvDocuments;
            this.m_gridControl.Name = "m_gridControl";
            this.m_gridControl.Size = new System.Drawing.Size(489, 298);
            this.m_gridControl.TabIndex = 2;
            this.m_gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_grvDocuments});
            // 
            // m_grvDocuments
            // 
            this.m_grvDocuments.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colOriginalFilename,
            this.colNewFilename});
            this.m_grvDocuments.GridControl = this.m_gridControl;
            this.m_grvDocuments.Name = "m_grvDocuments";
            this.m_grvDocuments.OptionsView.ShowGroupPanel = false;
            // 
            // colOriginalFilename
            // 
            this.colOriginalFilename.Caption = "Original filename";
            this.colOriginalFilename.FieldName = "OriginalFilename";
            this.colOriginalFilename.Name = "colOriginalFilename";
            this.colOriginalFilename.OptionsColumn.AllowEdit = false;
            this.colOriginalFilename.Visible = true;
            this.colOriginalFilename.VisibleIndex = 0;
            // 
            // colNewFilename
            // 
            this.colNewFilename.Caption = "New filename";
            this.colNewFilename.FieldName = "NewFilename";
            this.colNewFilename.Name = "colNewFilename";
            this.colNewFilename.Visible = true;
            this.colNewFilename.VisibleIndex = 1;
            // 
            // lblDocuments
            // 
            this.lblDocuments.Location = new System.Drawing.Point(24, 24);
            this.lblDocuments.Name = "lblDocuments";
            this.lblDocuments.Size = new System.Drawing.Size(100, 13);
            this.lblDocuments.TabIndex = 0;
            this.lblDocuments.Text = "Documents to rename";
            // 
            // m_pnlType
            // 
            this.m_pnlType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_pnlType.Controls.Add(this.lblDocumentType);
            this.m_pnlType.Controls.Add(this.m_cbxType);
            this.m_pnlType.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlType.Location = new System.Drawing.Point(0, 0);
            this.m_pnlType.Name = "m_pnlType";
            this.m_pnlType.Size = new System.Drawing.Size(656, 60);
            this.m_pnlType.TabIndex = 7;
            // 
            // FrmFileRename
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(656, 454);
            this.Controls.Add(this.m_pnlSingle);
            this.Controls.Add(this.m_pnlMulti);
            this.Controls.Add(this.m_pnlType);
            this.Controls.Add(this.m_pnlControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmFileRename";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Autonaming";
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlControl)).EndInit();
            this.m_pnlControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_cbxType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlSingle)).EndInit();
            this.m_pnlSingle.ResumeLayout(false);
            this.m_pnlSingle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_txeNewValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_txeOriginalValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlMulti)).EndInit();
            this.m_pnlMulti.ResumeLayout(false);
            this.m_pnlMulti.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_grvDocuments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlType)).EndInit();
            this.m_pnlType.ResumeLayout(false);
            this.m_pnlType.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private DevExpress.XtraEditors.PanelControl m_pnlControl;
        private DevExpress.XtraEditors.SimpleButton btnIgnore;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.LabelControl lblDocumentType;
        private DevExpress.XtraEditors.ComboBoxEdit m_cbxType;
        private DevExpress.XtraEditors.PanelControl m_pnlSingle;
        private DevExpress.XtraEditors.TextEdit m_txeNewValue;
        private DevExpress.XtraEditors.LabelControl lblNewFilename;
        private DevExpress.XtraEditors.TextEdit m_txeOriginalValue;
        private DevExpress.XtraEditors.LabelControl lblOriginalFilename;
        private DevExpress.XtraEditors.PanelControl m_pnlMulti;
        private DevExpress.XtraEditors.LabelControl lblDocuments;
        private DevExpress.XtraGrid.GridControl m_gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView m_grvDocuments;
        private DevExpress.XtraGrid.Columns.GridColumn colOriginalFilename;
        private DevExpress.XtraGrid.Columns.GridColumn colNewFilename;
        private DevExpress.XtraEditors.PanelControl m_pnlType;
    }
}
