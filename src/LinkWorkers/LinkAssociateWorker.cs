/*
 * Links existing documents to entities without uploading anything; it reuses the base class's
 * helpers and server interfaces but has its own item loop.
 */
namespace LinkWorkers
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using AssociateWorkers;
    using DocumentCaching;
    using Microsoft.Extensions.Logging;
    using PELDEBEX.Library.FormLibrary;
    using PELDEBEX.Library.BaseTreeList;
    using PELDEBEX.Client.Language;
    using PELDEBEX.Client.Document.Depot;
    using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
    using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
    using PELDEBEX.ServerCluster.Object;
    using PELDEBEX.ServerCluster.Document;
    using PELDEBEX.ServerCluster.Relation;
    using PELDEBEX.ServerCluster.CustomException;
    using PELDEBEX.Utils.Common;

    internal class LinkAssociateWorker : AssociateUploadWorker
    {
        public LinkAssociateWorker(CtrlBaseTreeList<DepotItem> baseTreeList, MultiEntityArgs entityArgs)
            : base(baseTreeList, entityArgs)
        {
        }

        /// <summary>
        /// Only items that carry a Document are handled; any other item is skipped without a
        /// message. Progress, cancellation and error handling follow the same pattern as the base
        /// worker, and the result is returned at the end or on cancel.
        /// </summary>
        protected override DocumentListCache _Run(IList<AssociateItem> items)
        {
            var result = new DocumentListCache();
            var addedDocs = result.GetDocuments();
            result.GetFolders();

            // Raise Progress event on each loop only when more than 1 document is added.
            var index = 0;
            var total = items.Count;
            bool raiseProgressEvent = false;

            // If there is only one document, we would raise event in FileTransfer event.
            if (total == 1 && !Disk.IsFolder(items[0].Path))
            {
                DocumentDb.OnProgress += DocumentDB_OnProgress;
                raiseProgressEvent = true;
            }

            foreach (var assocItem in items)
            {
                // The cancel check sits outside the try, so the handler must be removed here
                // before the early return.
                if (this.IfCancel)
                {
                    if (raiseProgressEvent)
                        DocumentDb.OnProgress -= DocumentDB_OnProgress;
                    return result;
                }

                if (!raiseProgressEvent)
                {
                    ++index;
                    this.OnWorkerProgress(
                        index, total,
                        string.Format(LanguageService.GetString(LanguageID.IDS_PROCESS_PROGRESS), index, total));
                }

                try
                {
                    // Each document added is the locally built object, since Link returns nothing
                    // here.
                    if (assocItem.Document != null)
                    {
                        var document = new DocumentLong();
                        document.Document = assocItem.Document;

                        // Need to use current EntityId and ItemId to make link
                        // Since we can copy or link from document managment AND document depot,
                        // it's better to use DocumentId to find SourceId
                        document.FolderShort = assocItem.Folder;
                        document.TempLoc = assocItem.Path;
                        var itemRel = new ItemRelation(assocItem.Entity.EntityType,
                                            assocItem.Entity.Id, ItemType.Document, Guid.Empty);
                        document.ItemRelation = new List<ItemRelation>() { itemRel };

                        // Check whether user links a document to the entity which has been 
                        // linked the document already.
                        if (DocumentDb.Contains(new ItemRelation(assocItem.Entity.EntityType,
                                                assocItem.Entity.Id, ItemType.Document,
                                                document.Document.Id)))
                        {
                            var msg = LanguageService.GetString(
                                LanguageID.IDS_ADD_DOCUMENT_LINK_ID_EXIST
                              , LanguageService.GetString(LanguageID.IDS_DOCUMENT).ToLower()
                              , assocItem.Filename
                              , PELDEBEX.Library.ClientLibrary.Entity.GetEntityName(assocItem.Entity.EntityType, true, false)
                              , PELDEBEX.Client.Access.Cache.Shared.GetEntityName(assocItem.Entity));
                            var title = LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_PROMPT);

                            PELDEBEXMessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            continue;
                        }

                        // The name check applies only to these four entity types and compares
                        // against documents already in the target folder.
                        if (assocItem.Entity.EntityType == EntityType.Technology
                            || assocItem.Entity.EntityType == EntityType.Software
                            || assocItem.Entity.EntityType == EntityType.Product
                            || assocItem.Entity.EntityType == EntityType.Enterprise
                           )
                        {
                            if (this.DocumentNameExists(assocItem.Folder.FolderId, assocItem.Filename))
                            {
                                var msg = string.Format(LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_EXIST)
                                            , assocItem.Filename);
                                var title = LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_PROMPT);
                                PELDEBEXMessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                continue;
                            }
                        }

                        DocumentDb.Link(document);

                        addedDocs.Add(document);
                    }
                }
                catch (FileTransferException fe)
                {
                    this.m_logger.LogError(fe, "Add document file transfer exception.");

                    // Unlike the base worker, no IOException case is made: every transfer failure
                    // except a cancel shows the generic message and skips the item.
                    if (fe.Type == FileTransferException.ExceptionType.Cancel)
                        break;
                    else
                    {
                        PELDEBEXMessageBox.Show(
                              LanguageService.GetString(LanguageID.IDS_DL_Fssddaff,
                                      LanguageService.GetString(LanguageID.IDS_DOCUMENT).ToLower()),
                              LanguageService.GetString(LanguageID.IDS_DL_FAvssss),
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Warning);
                    }
                    continue;
                }
                catch (Exception e)
                {
                    this.m_logger.LogError(e, "Add document exception when download.");

                    PELDEBEXMessageBox.Show(
                        LanguageService.GetString(LanguageID.IDS_DL_Fssddaff,
                            LanguageService.GetString(LanguageID.IDS_DOCUMENT).ToLower()),
                        LanguageService.GetString(LanguageID.IDS_DL_FAvssss),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    continue;
                }
                finally
                {
                    // Runs after every item. With one item, the progress handler is removed when
                    // that item ends, whatever the outcome.
                    if (raiseProgressEvent)
                    {
                        DocumentDb.OnProgress -= DocumentDB_OnProgress;
                    }
                }
            }
            return result;
        }
    }
}
