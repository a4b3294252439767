/*
 * Open worker for depot documents. It downloads each selected item to a temporary file with
 * progress reporting, then opens each document according to its kind. An .eml file is shown in the
 * email editor and its temp file deleted. A document not checked out by the current user opens
 * read-only in its associated program. A document checked out by the current user is opened
 * through DocumentWatchManager.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Email.Editor.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;
using PELDEBEX.Library.BaseWorker;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.Document.Depot
{
    public class OpenWorker : PELDEBEX.Library.BaseWorker.DownloadWorker<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem>
    {
        private PELDEBEX.Client.Access.Proxy.IDocumentDB itemDB;
        public OpenWorker(PELDEBEX.Library.BaseTreeList.CtrlBaseTreeList<
            PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> treeList)
        {
            this.m_treeList = treeList;
            this.m_itemType = PELDEBEX.ServerCluster.Object.ItemType.DocumentFile;
        }

        protected override string Download(
           PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem args, bool ifRaiseProgress)
        {
            // Each download looks up the current store; CancelDownload relies on this field having
            // been set.
            itemDB = ServerProvider.Server.DocumentDB;
            if (ifRaiseProgress)
            {
                itemDB.OnProgress += transfer_OnProgress;
            }
            try
            {
                return itemDB.Read(
                    PELDEBEX.Client.Global.Global.LoginUserId, args.ItemId).TempLoc;
            }
            finally
            {
                if (ifRaiseProgress)
                {
                    itemDB.OnProgress -= transfer_OnProgress;
                }
            }
        }

        private void transfer_OnProgress(object sender, PELDEBEX.ServerCluster.Common.FileTransferEventArgs e)
        {
            OnWorkerProgress(e.BytesTransferred, e.BytesTotal, e.Message);
        }

        protected override void CancelDownload()
        {
            itemDB.CancelFileTransfer();
        }
        /// <summary>
        /// Runs after the downloads, so each item's BinaryFilePath is expected to point to its
        /// downloaded temp file.
        /// </summary>
        protected override System.Collections.Generic.IList<
            PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> _RunAfter(
            System.Collections.Generic.IList<PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem> param)
        {
            itemDB = ServerProvider.Server.DocumentDB;
            foreach (PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs.DepotItem item in param)
            {
                if (item.Type == PELDEBEX.Client.Framework.Documents.DocumentDepot.Types.DepotItemType.Document)
                {
                    //Check if is eml, this is temp solution check by extension
                    if (string.Compare(Path.GetExtension(item.Document.Name), ".eml", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        Framework.Actions.PerformAction("EmailEditor", "View", this, new PELDEBEX.Client.Framework.Email.Editor.EventArgs.ViewEmailEventArgs(item.BinaryFilePath));
                        //After open email we can delete now the emlfile
                        try
                        {
                            // Read-only files cannot be removed by File.Delete, so the attributes
                            // are reset first. A failed delete is only logged and does not stop
                            // the loop.
                            System.IO.File.SetAttributes(item.BinaryFilePath, FileAttributes.Normal);
                            System.IO.File.Delete(item.BinaryFilePath);
                        }
                        catch (Exception ex)
                        {
                            m_logger.LogError(ex, "Error while deleting eml file");
                        }
                    }
                    else
                    {
                        // True whenever the current user does not hold the checkout, including
                        // when nobody does.
                        if (item.Document.CheckoutUserId == Guid.Empty || item.Document.CheckoutUserId != Global.Global.LoginUserId)
                        {
                            try
                            {
                                // Marking the temp copy read-only before launching keeps edits
                                // from being saved over a file the user has not checked out.
                                System.IO.File.SetAttributes(item.BinaryFilePath, System.IO.FileAttributes.ReadOnly);
                                PELDEBEX.Utils.Common.ThreadProcess.LaunchShell(item.BinaryFilePath);
                            }
                            catch (Exception ex)
                            {
                                m_logger.LogError(ex, "Error while initializing");
                                // On any failure the user sees a warning naming the document, and
                                // processing continues with the next item.
                                PELDEBEXMessageBox.Show(LanguageService.GetString("MESSAGE_OPEN_FILE_PROHIBITED", new object[] { LanguageService.GetString("MESSAGE_LOCKED_READ_ONLY").ToLower(), item.Document.Name }), LanguageService.GetString("TITLE_IN_PROCEED"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }

                        }
                        else
                        {
                            try
                            {
                                // The current user holds the checkout, so the document is opened
                                // through the watch manager instead of as a read-only copy.
                                DocumentWatchManager.Instance.OpenDocument(item.Document.Id, true);
                            }
                            catch (Exception ex)
                            {
                                m_logger.LogError(ex, "Error while initializing");
                                PELDEBEXMessageBox.Show(LanguageService.GetString("MESSAGE_OPEN_FILE_PROHIBITED", new object[] { LanguageService.GetString("MESSAGE_LOCKED_READ_ONLY").ToLower(), item.Document.Name }), LanguageService.GetString("TITLE_IN_PROCEED"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
            }
            // Base post-processing runs once all items have been opened.
            return base._RunAfter(param);
        }
    }
}
