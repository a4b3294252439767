/*
 * Shows a dialog for renaming the files of one or more documents, optionally with new names made
 * by an auto-naming generator for the chosen document type. The constructor loads the document
 * types from the server into the type combo, then wires the event handlers. The caller assigns
 * AutoNamingGenerator and ItemList. ItemList brings either the single-file panel or the grid panel
 * to the front. Changing the type regenerates every name. Edits are written straight back into the
 * shared AutoNamingInfo objects, so the caller reads the results from the same list after the
 * dialog closes.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Document;

namespace PELDEBEX.Client.Document.Depot
{
    public partial class FrmFileRename : XtraForm
    {
        /// <summary>
        /// Must be set before the user changes the type combo, because GenerateAutonaming calls it
        /// without a null check.
        /// </summary>
        private AutoNamingGenerator m_autoNamingGenerator;
        private List<AutoNamingInfo> m_selectedItems;

        public AutoNamingGenerator AutoNamingGenerator
        {
            get => m_autoNamingGenerator;
            set => m_autoNamingGenerator = value;
        }

        public List<AutoNamingInfo> ItemList
        {
            get => m_selectedItems;
            // The value must not be null, since Count is read at once. An empty list takes the
            // grid branch, like a list of two or more items.
            set
            {
                m_selectedItems = value;
                if (m_selectedItems.Count == 1)
                {
                    m_txeOriginalValue.Text = m_selectedItems[0].OriginalFilename;

                    // For example, "report.pdf" yields the mask suffix "\.pdf". A name without an
                    // extension gets an empty suffix, so only the base name is checked.
                    m_txeNewValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
                    // The mask allows 1 to 252 characters that are not \ / : * ? " < > | and then
                    // demands the original extension literally (escaped), so the user can change
                    // the base name but not the extension.
                    m_txeNewValue.Properties.Mask.EditMask = string.Format(@"[^\\\/\:\*\?\""<>\|]{{1,252}}{0}", Regex.Escape(Path.GetExtension(m_selectedItems[0].OriginalFilename)));

                    // Setting Text here raises EditValueChanged only once the handlers are
                    // registered, which copies the same value back into the item.
                    m_txeNewValue.Text = m_selectedItems[0].NewFilename;

                    m_pnlSingle.BringToFront();
                }
                else
                {
                    m_gridControl.DataSource = m_selectedItems;
                    m_pnlMulti.BringToFront();
                }
            }
        }

        public FrmFileRename()
        {
            InitializeComponent();
            // PopulateControls runs before RegisterEventHandlers, so selecting the "-" entry at
            // index 0 does not trigger GenerateFilenames on an empty item list.
            PopulateControls();
            RegisterEventHandlers();
        }

        private void PopulateControls()
        {
            List<DocumentType> lstDocumentTypes = PELDEBEX.Client.Access.Proxy.ServerProvider.Server.DocumentTypeDB.ReadAll().OrderBy(t => t.Name).ToList();
            // "-" is the first entry and is passed to the generator as the type string like any
            // other name.
            m_cbxType.Properties.Items.Add("-");
            foreach (DocumentType documentType in lstDocumentTypes)
            {
                m_cbxType.Properties.Items.Add(documentType.Name);
            }
            m_cbxType.SelectedIndex = 0;

            // Keeps grid layout saving from storing data settings such as sorting and filtering.
            m_grvDocuments.OptionsLayout.StoreDataSettings = false;

            SetLanguage();
        }

        private void RegisterEventHandlers()
        {
            m_cbxType.SelectedIndexChanged += m_cbxType_SelectedIndexChanged;
            m_grvDocuments.CustomRowCellEdit += m_grvDocuments_CustomRowCellEdit;
            m_txeNewValue.EditValueChanged += m_txeNewValue_EditValueChanged;

            LanguageService.LanguageChanged += OnLanguageChanged;
        }

        private void m_cbxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            GenerateFilenames();
        }

        private void m_grvDocuments_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column == colNewFilename)
            {
                // A new mask is built for each cell from its current value. For example,
                // "a.b.docx" keeps ".docx" after its last dot, and a value with no dot gets no
                // fixed suffix.
                RepositoryItemTextEdit repositoryItemTEdit = new RepositoryItemTextEdit();
                repositoryItemTEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
                string cellText = e.CellValue?.ToString() ?? string.Empty;
                int extensionIndex = cellText.LastIndexOf(".", StringComparison.Ordinal);
                repositoryItemTEdit.Mask.EditMask = @"[^\\\/\:\*\?\""<>\|]{1,252}" + (extensionIndex >= 0 ? Regex.Escape(cellText.Substring(extensionIndex)) : string.Empty);
                e.RepositoryItem = repositoryItemTEdit;
            }
        }

        private void m_txeNewValue_EditValueChanged(object sender, EventArgs e)
        {
            // Keeps the single item updated live as the user types. It assumes ItemList holds at
            // least one item.
            ItemList[0].NewFilename = m_txeNewValue.Text;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // In multi mode the grid edits the list items directly, so only the single-file text
            // needs copying back.
            if (m_selectedItems.Count == 1)
            {
                m_selectedItems[0].NewFilename = m_txeNewValue.Text;
            }
        }

        private void GenerateFilenames()
        {
            if (m_selectedItems == null || m_selectedItems.Count == 0)
            {
                return;
            }

            if (m_selectedItems.Count == 1)
            {
                // The text box is refreshed from the item so the user sees the generated name.
                // Through EditValueChanged, the same name is written back to the item.
                GenerateAutonaming(m_selectedItems[0]);
                m_txeNewValue.Text = m_selectedItems[0].NewFilename;
                return;
            }

            foreach (var selectedItem in m_selectedItems)
            {
                GenerateAutonaming(selectedItem);
            }

            // The grid does not notice property changes on the items by itself, so it is told to
            // reread them.
            m_gridControl.RefreshDataSource();
        }

        private void GenerateAutonaming(AutoNamingInfo selectedItem)
        {
            // The type is set again for each item, so all items in one run use the same selected
            // type.
            m_autoNamingGenerator.UpdateDocumentType((string)m_cbxType.SelectedItem);
            selectedItem.NewFilename = m_autoNamingGenerator.GenerateName(selectedItem.AssociatedItem);
        }

        private void OnLanguageChanged(object sender, string language)
        {
            // LanguageChanged may be raised off the UI thread. BeginInvoke posts SetLanguage to
            // the form's thread without blocking the sender.
            if (InvokeRequired)
                BeginInvoke(new Action(SetLanguage));
            else
                SetLanguage();
        }

        private void SetLanguage()
        {
            Text = LanguageService.GetString("Document.FileList.FrmFileRename.Text");
            btnOK.Text = LanguageService.GetString("Document.FileList.FrmFileRename.OK");
            btnIgnore.Text = LanguageService.GetString("Document.FileList.FrmFileRename.btnCancel");
            btnCancel.Text = LanguageService.GetString("Document.FileList.FrmFileRename.btnCancel1");
            lblDocumentType.Text = LanguageService.GetString("Document.FileList.FrmFileRename.labelControl1");
            lblOriginalFilename.Text = LanguageService.GetString("Document.FileList.FrmFileRename.labelControl2");
            lblNewFilename.Text = LanguageService.GetString("Document.FileList.FrmFileRename.labelControl3");
            lblDocuments.Text = LanguageService.GetString("Document.FileList.FrmFileRename.labelControl4");
            colOriginalFilename.Caption = LanguageService.GetString("Document.FileList.FrmFileRename.gridColumn1");
            colNewFilename.Caption = LanguageService.GetString("Document.FileList.FrmFileRename.gridColumn2");
        }
    }
}
