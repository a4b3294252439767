/*
 * Undoes the checkouts of a list of depot items, asking the user to confirm each item in turn. For
 * each confirmed item, it tells the document database to undo the checkout for the logged-in user
 * and stops watching the document. It then clears the item's checkout user, checkout date and
 * modified flag, and refreshes the item's row in the tree list. A failure on one item is logged
 * and shown as a warning, and the loop goes on to the next item.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Global;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
namespace PELDEBEX.Client.Document.Depot
{
    public class RevertWorker : AsyncWorker<IList<DepotItem>, object>
    {
        protected CtrlBaseTreeList<DepotItem> m_treeList;
        readonly IDocumentDB itemDB;
        TreeListHandler<DepotItem> treeHandler;
        /// <summary>
        /// Created lazily over the tree list passed to the constructor, then reused for every item.
        /// </summary>
        TreeListHandler<DepotItem> TreeHandler
        {
            get
            {
                if (treeHandler == null)
                    treeHandler = new TreeListHandler<DepotItem>(m_treeList);
                return treeHandler;
            }
        }


        public RevertWorker(CtrlBaseTreeList<DepotItem> treeList, IDocumentDB itemDB)
        {
            m_treeList = treeList;
            this.itemDB = itemDB;
        }

        protected override object _Run(IList<DepotItem> param)
        {
            foreach (DepotItem item in param)
            {
                try
                {
                    DialogResult dr = PELDEBEXMessageBox.Show(
                        LanguageService.GetString("SureToRevert", item.Document.Name),
                        LanguageService.GetString("PELDEBEXMsgTitleConfirm"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                    // Any answer other than Yes skips the item and leaves its checkout untouched.
                    if (dr != DialogResult.Yes)
                        continue;

                    itemDB.UndoCheckOut(Global.Global.LoginUserId, item.Document.Id);
                    DocumentWatchManager.Instance.RemoveDocument(item.Document.Id);
                    // The local copy is reset to match the undone checkout: an empty user id and
                    // the smallest SQL datetime mark it as not checked out.
                    item.Document.CheckoutUserId = Guid.Empty;
                    item.Document.CheckoutDate = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
                    item.IfModified = false;
                    this.TreeHandler.Update(item, false, true);
                }
                catch (Exception ex)
                {
                    m_logger.LogError(ex, "RevertWorker._Run: (1)Exception=");
                    PELDEBEXMessageBox.Show(
                        LanguageService.GetString("PELDEBEXMsgOperateFailed"),
                        LanguageService.GetString("PELDEBEXMsgTitleError"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }

            // The worker has no result value; outcomes are reported only through dialogs and tree
            // updates.
            return null;
        }
    }
}
