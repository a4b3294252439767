/*
 * Attaches a list of chosen files, folders or existing documents to business entities on the
 * server, collecting the resulting documents and any newly created folders in a DocumentListCache.
 * Each item goes through _Run: a folder is walked file by file, with its directory tree rebuilt on
 * the server through AddParentFolders and FolderCache. A plain file is uploaded, and an item that
 * already carries a Document is linked or copied. When the list holds a single non-folder item,
 * progress comes in bytes from DocumentDb.OnProgress; otherwise it counts items. A failure on one
 * item shows a warning and moves on, while a cancel-type FileTransferException or IfCancel ends
 * the run early.
 */
namespace AssociateWorkers
{
   using System;
   using System.IO;
   using System.Collections.Generic;
   using System.Windows.Forms;
   using DocumentCaching;
   using Microsoft.Extensions.Logging;
   using PELDEBEX.Library.FormLibrary;
   using PELDEBEX.Library.BaseTreeList;
   using PELDEBEX.Client.Language;
   using PELDEBEX.Client.Document.Depot;
   using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
   using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
   using PELDEBEX.Client.Access.Proxy;
   using PELDEBEX.ServerCluster.Object;
   using PELDEBEX.ServerCluster.Document;
   using PELDEBEX.ServerCluster.Relation;
   using PELDEBEX.ServerCluster.CustomException;
   using PELDEBEX.Utils.Common;

   internal partial class AssociateUploadWorker : AsyncWorker<IList<AssociateItem>, DocumentListCache>
   {
      #region Fields
      /// <summary>
      /// Creates the comment record whose id is passed along with every insert or copy.
      /// </summary>
      protected readonly ICommentDB CommentDb;

      /// <summary>
      /// Server folders created while processing the current folder item, keyed by their relative
      /// path (for example Docs\Sub). The same path is never created twice within that item. _Run
      /// moves the values into the result and clears the map after each item.
      /// </summary>
      protected readonly IDictionary<string, Folder> FolderCache
          = new Dictionary<string, Folder>();

      private readonly IFolderDB FolderDB;
      protected readonly IDocumentDB DocumentDb;
      private readonly MultiEntityArgs MultiEntityArgs;

      protected CtrlBaseTreeList<DepotItem> TreeList;
      #endregion Fields

      /// <summary>
      /// Takes the server interfaces explicitly. The shorter constructor below fills them from
      /// ServerProvider.Server.
      /// </summary>
      public AssociateUploadWorker(CtrlBaseTreeList<DepotItem> baseTreeList, MultiEntityArgs entityArgs, IDocumentDB documentDB, IFolderDB folderDB, ICommentDB commentDB)
      {
         this.TreeList = baseTreeList;
         this.MultiEntityArgs = entityArgs;
         this.DocumentDb = documentDB;
         this.FolderDB = folderDB;
         this.CommentDb = commentDB;
      }

      public AssociateUploadWorker(CtrlBaseTreeList<DepotItem> baseTreeList, MultiEntityArgs entityArgs)
         : this(baseTreeList, entityArgs, ServerProvider.Server.DocumentDB, ServerProvider.Server.FolderDB, ServerProvider.Server.CommentDB)
      {
      }

      /// <summary>
      /// Cancellation only interrupts a transfer running in DocumentDb; the item loop in _Run stops
      /// separately by checking IfCancel.
      /// </summary>
      protected override void _Cancel()
      {
         if (this.DocumentDb != null)
         {
            this.DocumentDb.CancelFileTransfer();
         }
      }

      /// <summary>
      /// Handles each item in turn and returns whatever has been added so far, including when it is
      /// cancelled partway through. Items that are missing on disk, that duplicate a name, or that
      /// fail are reported to the user and skipped, not added.
      /// </summary>
      protected override DocumentListCache _Run(IList<AssociateItem> items)
      {
         var result = new DocumentListCache();
         // Uploaded, linked and copied documents are appended here, and folders created under
         // selected folders go to newSubFolders. Nothing else in this method adds to result.
         var addedDocs = result.GetDocuments();
         var newSubFolders = result.GetFolders();

         // Raise Progress event on each loop only when more than 1 document is added.
         var index = 0;
         var total = items.Count;
         bool raiseProgressEvent = false;

         // If there is only one document, we would raise event in FileTransfer event.
         if (total == 1 && !Disk.IsFolder(items[0].Path))
         {
            this.DocumentDb.OnProgress += this.DocumentDB_OnProgress;
            raiseProgressEvent = true;
         }

         foreach (var assocItem in items)
         {
            // This check sits outside the try, so the finally block does not run here; the handler
            // is removed by hand before returning.
            if (this.IfCancel)
            {
               if (raiseProgressEvent)
                  this.DocumentDb.OnProgress -= this.DocumentDB_OnProgress;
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
               if (Disk.IsFolder(assocItem.Path))
               {
                  #region Add Folder

                  // A selected folder that no longer exists on disk only produces a warning, and
                  // the run goes on with the next item.
                  if (!Directory.Exists(assocItem.Path))
                  {
                     PELDEBEXMessageBox.Show(
                        LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_FOLDER_NOT_EXIST
                        , LanguageService.GetString(LanguageID.IDS_FOLDER)),
                        LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_PROMPT),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                     continue;
                  }

                  // check duplication
                  if (assocItem.Entity.EntityType == EntityType.Technology
                     || assocItem.Entity.EntityType == EntityType.Software
                     || assocItem.Entity.EntityType == EntityType.Product)
                  {
                     // The folder's own name is checked against the existing subfolders of the
                     // target folder. The Enterprise entity type is checked for files but not for
                     // folders.
                     var folderName = Disk.GetFolderName(assocItem.Path);
                     if (this.FolderNameExists(assocItem.Folder.FolderId, folderName))
                     {
                        PELDEBEXMessageBox.Show(
                           LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_SUB_FOLDER_DUPLICATION, folderName),
                           LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_PROMPT),
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Warning);
                        continue;
                     }
                  }

                  // Each file found raises the progress denominator. Example: two items where the
                  // first is a folder with 3 files give total 2 + 3 = 5. The folder reports index
                  // 1, its files 2 to 4, and the second item 5.
                  var files = Disk.ListAllFiles(assocItem.Path);
                  // Update total number of readed-for sending document.
                  total += files.Count;

                  // This is the root under which AddParentFolders creates the mirrored directory
                  // tree; only its Id is used there.
                  var newParentFolder = new Folder {Id = assocItem.Folder.FolderId, Name = assocItem.Folder.Name};
                  foreach (var fileName in files)
                  {
                     // This return sits inside the try, so the finally block still runs. It stores
                     // the folders created so far and clears FolderCache.
                     if (this.IfCancel)
                        return result;

                     ++index;
                     this.OnWorkerProgress(
                        index, total,
                        string.Format(LanguageService.GetString(LanguageID.IDS_PROCESS_PROGRESS), index, total));

                     var fileInfo = new FileInfo(fileName);
                     var docName = fileInfo.Name;
                     var docSize = fileInfo.Length;
                     // Add parent folder
                     var parentFolder = this.AddParentFolders(newParentFolder, assocItem.Path, fileName);

                     var document = new DocumentLong {Document = new Document()};
                     document.Document.Name = docName;
                     document.Document.Size = docSize;
                     document.FolderShort = new FolderShort(parentFolder);
                     document.TempLoc = fileName;
                     // The relation ties the new document to the item's entity and is built with
                     // Guid.Empty as the document id.
                     var itemRel = new ItemRelation(assocItem.Entity.EntityType
                          , assocItem.Entity.Id, ItemType.Document, Guid.Empty);
                     document.ItemRelation = new List<ItemRelation> { itemRel };
                     var addArgs = new FileUploadArgs(
                        assocItem.Entity,
                        BinaryFileUploadType.CheckIn,
                        docName);
                     var commentDesc = LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_ARCHIVING);

                     // A new comment is created for every file, before its insert, so one folder
                     // with 10 files creates 10 comments.
                     var commentId = this.CommentDb.SetComment(commentDesc, assocItem.Entity);

                     // The document returned by Insert replaces the local object, so the result
                     // holds what the server sent back.
                     document = this.DocumentDb.Insert(document, addArgs, commentId);
                     addedDocs.Add(document);
                  }
                  #endregion
               }
               else
               {
                  #region Add File
                  // Same missing-path handling as for folders, with the document label in place of
                  // the folder label in the message.
                  if (!File.Exists(assocItem.Path))
                  {
                     PELDEBEXMessageBox.Show(
                        LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_FOLDER_NOT_EXIST, LanguageService.GetString(LanguageID.IDS_DOCUMENT)),
                        LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_PROMPT),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                     continue;
                  }

                  if (assocItem.Entity.EntityType == EntityType.Technology
                     || assocItem.Entity.EntityType == EntityType.Software
                     || assocItem.Entity.EntityType == EntityType.Product
                     || assocItem.Entity.EntityType== EntityType.Enterprise)
                  {
                     // The file name is compared against the documents already held by the target
                     // folder, using the exact, case-sensitive match in DocumentNameExists.
                     if (this.DocumentNameExists(assocItem.Folder.FolderId, assocItem.Filename))
                     {
                        var msg = string.Format(LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_EXIST)
                                   , assocItem.Filename);
                        var title = LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_PROMPT);
                        PELDEBEXMessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        continue;
                     }
                  }

                  // long.MinValue marks a size that has not been filled in yet; only then is the
                  // size read from the file on disk.
                  if (assocItem.Size == long.MinValue)
                  {
                     var fileInfo = new FileInfo(assocItem.Path);
                     assocItem.Size = fileInfo.Length;
                  }

                  // An item that carries a Document refers to an existing document, which is
                  // either linked to the entity or copied. Without one, the file is uploaded as a
                  // new document.
                  if (assocItem.Document != null)
                  {
                     var document = new DocumentLong();
                     document.Document = assocItem.Document;

                     // Need to use current EntityId and ItemId to make link
                     // Since we can copy or link from document managment AND document depot,
                     // it's better to use DocumentId to find SourceId

                     document.FolderShort = assocItem.Folder;
                     document.TempLoc = assocItem.Path;
                     var itemRel = new ItemRelation(assocItem.Entity.EntityType
                          , assocItem.Entity.Id, ItemType.Document, Guid.Empty);
                     document.ItemRelation = new List<ItemRelation> { itemRel };

                     // A link is refused when the entity already has a relation to this exact
                     // document id. The locally built object is added to the result, because Link
                     // returns nothing here.
                     if (assocItem.Mode == AssociateMode.Link)
                     {
                        // Check whether user links a document to the entity which has been 
                        // linked the document already.

                        if (this.DocumentDb.Contains(new ItemRelation(assocItem.Entity.EntityType,
                               assocItem.Entity.Id, ItemType.Document, document.Document.Id)))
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
                        this.DocumentDb.Link(document);
                     }
                     else
                     {
                        // A copy gets its own comment, and the object returned by Copy is what
                        // enters the result.
                        var commentDesc = LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_ARCHIVING);

                        var commentId = this.CommentDb.SetComment(commentDesc, assocItem.Entity);
                        document = this.DocumentDb.Copy(document, commentId);
                     }

                     addedDocs.Add(document);
                  }
                  else
                  {
                     var document = new DocumentLong();
                     document.Document = new Document();
                     document.Document.Name = assocItem.Filename;
                     document.Document.Size = assocItem.Size;
                     document.FolderShort = assocItem.Folder;
                     document.TempLoc = assocItem.Path;
                     // Only new uploads set the owner, to the logged-in user; linked and copied
                     // documents keep the owner of the Document they carry.
                     document.Document.OwnerId = PELDEBEX.Client.Global.Global.LoginUserId;
                     var itemRel = new ItemRelation(assocItem.Entity.EntityType
                          , assocItem.Entity.Id, ItemType.Document, Guid.Empty);
                     document.ItemRelation = new List<ItemRelation> { itemRel };
                     var addArgs = new FileUploadArgs(
                        assocItem.Entity,
                        BinaryFileUploadType.CheckIn,
                        assocItem.Filename);
                     var commentDesc = LanguageService.GetString(LanguageID.IDS_ADD_DOCUMENT_ARCHIVING);

                     var commentId = this.CommentDb.SetComment(commentDesc, assocItem.Entity);

                     // The insert goes through the same Insert overload as the per-file path in
                     // the folder branch, with CheckIn as the upload type.
                     document = this.DocumentDb.Insert(document, addArgs, commentId);
                     addedDocs.Add(document);
                  }
                  #endregion
               }
            }
            catch (FileTransferException fe)
            {
               // A cancel-type transfer exception ends the whole loop rather than just skipping
               // the item; any documents added before it are still returned.
               this.m_logger.LogError(fe, "Add document file transfer exception.");

               if (fe.Type == FileTransferException.ExceptionType.Cancel)
                  break;
               else if (fe.InnerException != null && fe.InnerException.GetType() == typeof(IOException))
               {
                  PELDEBEXMessageBox.Show(
                     fe.Message,
                     LanguageService.GetString(LanguageID.IDS_DL_FAvssss),
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Warning);
               }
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
               // Any other failure on an item is logged, reported with the generic message and
               // skipped, so one bad item does not stop the rest.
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
               // Runs after every item, including skipped, failed and cancelled ones. With a
               // single item the handler is therefore removed as soon as that item ends.
               if (raiseProgressEvent)
               {
                  this.DocumentDb.OnProgress -= this.DocumentDB_OnProgress;
               }
               // Moving the cached folders into the result and clearing the map limits reuse of
               // cached folders to one selected folder. A later item relies on the name check in
               // FolderNameExists instead.
               newSubFolders.AddRange(this.FolderCache.Values);
               this.FolderCache.Clear();
            }
         }
         return result;
      }

      /// <summary>
      /// Forwards the transferred and total byte counts as the worker's progress; it is attached
      /// only in the single-file case.
      /// </summary>
      protected void DocumentDB_OnProgress(object sender, PELDEBEX.ServerCluster.Common.FileTransferEventArgs e)
      {
         this.OnWorkerProgress(e.BytesTransferred, e.BytesTotal, e.Message);
      }

      // Folder
      protected bool FolderNameExists(Guid parentId, string folderName)
      {
         // The found folder is not needed here; only whether a match exists is used.
         FolderShort folderTemp;
         return this.TryFindFolder(parentId, folderName, out folderTemp);
      }

      protected bool TryFindFolder(Guid parentId, string folderName, out FolderShort folder)
      {
         // The server is queried on every call, and the first child whose name matches exactly,
         // with case sensitivity, is returned. No match leaves folder null and returns false.
         var folders = this.FolderDB.FoldersFromParentId(parentId);
         folder = null;
         var existed = false;
         foreach (var item in folders)
         {
            if (item.Name == folderName)
            {
               folder = item;
               existed = true;
               break;
            }
         }

         return existed;
      }

      // Documents
      protected bool DocumentNameExists(Guid parentId, string documentName)
      {
         // The folder's document names are fetched from the server on each call; an empty folder
         // gives an empty array and false.
         var docNames = this.GetDocumentNames(parentId);

         var existed = false;
         foreach (var docName in docNames)
         {
            if (docName == documentName)
            {
               existed = true;
               break;
            }
         }

         return existed;
      }

      private string[] GetDocumentNames(Guid parentId)
      {
         var docs = this.FolderDB.DocumentItemsFromFolderId(parentId);

         // The array is sized from docs.Count and filled in enumeration order.
         var docNames = new string[docs.Count];
         var index = 0;
         foreach (var doc in docs)
         {
            docNames[index++] = doc.Name;
         }

         return docNames;
      }

      /// <summary>
      /// Builds the server folder chain for the directory that holds filename and returns its
      /// deepest folder. Missing levels are inserted under parentFolder, and every level is
      /// recorded in FolderCache.
      /// </summary>
      protected Folder AddParentFolders(Folder parentFolder, string fullPath, string filename)
      {
         // A trailing separator is stripped so that GetDirectoryName yields the selected folder's
         // parent. Without it, GetDirectoryName would return the selected folder itself.
         if (fullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            fullPath = fullPath.Substring(0, fullPath.Length - 1);

         string subFilePath = Path.GetDirectoryName(filename);
         // The file's directory is taken relative to the selected folder's parent, so the selected
         // folder's own name is the first segment created under parentFolder.
         string subPath = Disk.GetRelativePath(
               Path.GetDirectoryName(fullPath),
               subFilePath
            );

         Folder lastFolder = null;
         // A cached full path means every level was already created for an earlier file of the
         // same folder item.
         if (this.FolderCache.ContainsKey(subPath))
         {
            lastFolder = this.FolderCache[subPath];
         }
         else
         {
            var parentId = parentFolder.Id;

            // Check if subPath has been created.
            string[] subFolders = subPath.Split(Path.DirectorySeparatorChar);
            // Each prefix of the path is checked in turn. Example: Docs\a.txt creates and caches
            // Docs. Then Docs\Sub\b.txt finds Docs in the cache, takes its id as the parent and
            // creates only Sub. Split always yields at least one segment, so lastFolder is set by
            // the loop.
            for (int i = 0; i < subFolders.Length; ++i)
            {
               // Cache keys are joined with a backslash while the path is split on
               // Path.DirectorySeparatorChar; the two agree where that separator is a backslash.
               var relativeFolder = string.Join(@"\", subFolders, 0, i + 1);

               if (this.FolderCache.ContainsKey(relativeFolder))
               {
                  lastFolder = this.FolderCache[relativeFolder];
                  parentId = lastFolder.Id;
               }
               else
               {
                  var newFolder = new Folder
                  {
                     Name = subFolders[i],
                     ParentId = parentId
                  };

                  // Folders are created against the first entity in MultiEntityArgs, whatever the
                  // entity of the item being processed.
                  newFolder.Id = this.FolderDB.Insert(newFolder, this.MultiEntityArgs.Entities[0].Entity);

                  // We need to keep track of every folder created, including the last one of 
                  // filenames' path.
                  lastFolder = newFolder;

                  // The new folder becomes the parent of the next segment, so the chain is created
                  // top-down.
                  parentId = lastFolder.Id;

                  this.FolderCache[relativeFolder] = newFolder;

               }
            }
         }

         return lastFolder;
      }
   }
}
