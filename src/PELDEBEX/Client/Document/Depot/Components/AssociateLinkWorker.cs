/*
 * Links existing documents to a business entity, one requested item at a time, as a background
 * worker over the depot tree. For each item that carries a document, it builds a DocumentLong
 * holding one link relation to the item's entity. It skips the item if that link already exists
 * or, for folder-like entities, if the target folder already holds a file of that name; otherwise
 * it hands the item to m_itemDB.Link. Linked documents build up in the returned
 * AssociateReturnArgs, so a cancel still returns the partial list. Progress comes from per-item
 * counts or, for one lone file, from m_itemDB's own transfer events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using PELDEBEX.ServerCluster.CustomException;

using PELDEBEX.Client.Language;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;

namespace PELDEBEX.Client.Document.Depot.Components
{
    /// <summary>
    /// Turns association requests into link relations; the tree list and last request go to the
    /// base class unchanged.
    /// </summary>
    class AssociateLinkWorker : AssociateWorker
    {
        #region Constructors
        public AssociateLinkWorker(CtrlBaseTreeList<DepotItem> treeList, MultiEntityArgs lastRequest)
            : base(treeList, lastRequest) { }
        #endregion

        #region Methods
        /// <summary>
        /// Returns only the documents actually linked; skipped or failed items are reported in a
        /// message box, left out of the result, and the loop moves on.
        /// </summary>
        protected override AssociateReturnArgs _Run(IList<AssociateItem> param)
        {
            AssociateReturnArgs result = new AssociateReturnArgs();
            // These lists belong to result, so adding to them fills the returned object directly.
            List<DocumentLong> listDocumentLong = result.DocumentItems;
            List<Folder> listFolder = result.Folders;

            int count = 0;
            int totalCount = param.Count;
            bool isSingleFile = false;
            // A single file, not a folder, gets fine-grained progress from m_itemDB instead of the
            // item counter, so one file never shows a "1 of 1" step.
            if (totalCount == 1 && !Disk.IsFolder(param[0].Path))
            {
                m_itemDB.OnProgress += new ProgressEventDlg(AssociateOnProgress);
                isSingleFile = true;
            }

            foreach (AssociateItem item in param)
            {
                string message, caption;

                // The handler is detached here because this return sits outside the try, so the
                // finally below does not run for it.
                if (IfCancel)
                {
                    if (isSingleFile) m_itemDB.OnProgress -= new ProgressEventDlg(AssociateOnProgress);
                    return result;
                }

                if (!isSingleFile)
                {
                    // The counter rises before the report, so three items read 1/3, 2/3, 3/3;
                    // items later skipped still take a step.
                    count++;
                    OnWorkerProgress(count, totalCount,
                        string.Format(LanguageService.GetString("Message.Depot.54"), count, totalCount)); 
                }

                try
                {
                    // Items without a document are passed over silently and add nothing to the
                    // result.
                    if (item.Document != null)
                    {
                        DocumentLong documentLong = new DocumentLong();
                        documentLong.Document = item.Document;
                        documentLong.FolderShort = item.Folder;
                        documentLong.TempLoc = item.Path;

                        ItemRelation itemRelation = new ItemRelation(item.Entity.EntityType, item.Entity.Id,
                            ItemType.Link, Guid.Empty);
                        documentLong.ItemRelation = new ItemRelation[1] { itemRelation };

                        // Looks for a link from this entity to this exact document; if one exists,
                        // the item is skipped with a warning.
                        if (m_itemDB.Contains(new ItemRelation(item.Entity.EntityType, item.Entity.Id,
                            ItemType.Link, documentLong.Document.Id)))
                        {
                            message = string.Format(LanguageService.GetString("Message.Depot.59"), item.Filename);
                            caption = LanguageService.GetString("Message.Depot.58");
                            PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            continue;
                        }

                        // Only these four entity types check the item's folder for a file of the
                        // same name; other types are linked without that check.
                        if (item.Entity.EntityType == EntityType.Folder ||
                            item.Entity.EntityType == EntityType.Opportunity ||
                            item.Entity.EntityType == EntityType.Project ||
                            item.Entity.EntityType == EntityType.Sales)
                        {
                            if (IsDuplicateFile(item.Folder.FolderId, item.Filename))
                            {
                                message = string.Format(LanguageService.GetString("Message.Depot.29"), item.Filename);
                                caption = LanguageService.GetString("Message.Depot.30");
                                PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                continue;
                            }
                        }

                        // The document is added to the result only if Link returns without
                        // throwing.
                        m_itemDB.Link(documentLong);

                        listDocumentLong.Add(documentLong);
                    }
                }
                catch (FileTransferException ex)
                {
                    m_logger.Error("Failed to upload file!", ex);
                    // A cancel ends the whole loop silently with whatever was linked so far;
                    // any other transfer error is shown and the next item is tried.
                    if (ex.Type == FileTransferException.ExceptionType.Cancel) break;

                    message = ex.Message;
                    caption = LanguageService.GetString("Dialog.Document.4");
                    PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                catch (Exception ex)
                {
                    // Any other failure is shown, and the loop goes on with the next item.
                    m_logger.Error("Failed to associate document!", ex);
                    message = ex.Message;
                    caption = LanguageService.GetString("Dialog.Document.4");
                    PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                finally
                {
                    // Runs after each item, including after a continue; in single-file mode there
                    // is only that one item, so the handler is detached once it is done.
                    if (isSingleFile) m_itemDB.OnProgress -= new ProgressEventDlg(AssociateOnProgress);
                }
            }

            return result;
        }
        #endregion
    }
}
