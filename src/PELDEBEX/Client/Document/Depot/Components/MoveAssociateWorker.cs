/*
 * Runs as an asynchronous worker that files local files under a target folder and relates each one
 * to an entity through the document service, collecting the documents the server returns. _Run
 * handles the items in order. It reports either a count per item or, for a lone file, byte
 * progress forwarded by AssociateOnProgress. Each item is checked for existence on disk and, for
 * document-like entities, for a same-named document in the target folder through IsDuplicateFile
 * and GetAllFiles. A comment is written before each move because the move takes its id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.BaseTreeList;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.Library.FormLibrary;

using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.CustomException;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;

namespace PELDEBEX.Client.Document.Depot.Components
{
	/// <summary>
	/// Summary description for MoveAssociateWorker.
	/// </summary>
	internal class MoveAssociateWorker : AsyncWorker<IList<MoveAssociateItem>, AssociateReturnArgs>
	{
		private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Stores a list of created folders. This is invalidated upon each method call.
		/// </summary>
		protected readonly IDictionary<string, Folder> m_createdFolder = new Dictionary<string, Folder>();

		/// <summary>
		/// The default constructor takes the document, folder and comment services from
		/// ServerProvider.Server; the second constructor lets callers pass their own.
		/// </summary>
		public MoveAssociateWorker(CtrlBaseTreeList<DepotItem> treeList, MultiEntityArgs lastRequest) :
			this(treeList, lastRequest, ServerProvider.Server.DocumentDB, ServerProvider.Server.FolderDB, ServerProvider.Server.CommentDB) { }

		public MoveAssociateWorker(CtrlBaseTreeList<DepotItem> treeList, MultiEntityArgs lastRequest, IDocumentDB itemDB, IFolderDB folderDB, ICommentDB commentDB)
		{
			m_treeList = treeList;
			m_lastRequest = lastRequest;
			m_itemDB = itemDB;
			m_folderDB = folderDB;
			m_commentDB = commentDB;
		}

		/// <summary>
		/// Turns transfer byte counts into worker progress; it is subscribed only when the run
		/// holds exactly one non-folder item.
		/// </summary>
		protected void AssociateOnProgress(object sender, FileTransferEventArgs args)
		{
			OnWorkerProgress(args.BytesTransferred, args.BytesTotal, args.Message);
		}

		/// <summary>
		/// Only forwards the stop to the document service; _Run notices it through IfCancel between
		/// items or through a Cancel-type FileTransferException.
		/// </summary>
		protected override void _Cancel()
		{
			if (m_itemDB != null) m_itemDB.CancelFileTransfer();
		}

		/// <summary>
		/// Executes by adding and moving all the items passed in.
		/// </summary>
		/// <param name="param">Data to be uploaded.</param>
		protected override AssociateReturnArgs _Run(IList<MoveAssociateItem> param)
		{
			AssociateReturnArgs args = new AssociateReturnArgs();
			List<DocumentLong> documentItems = args.DocumentItems;
			int curCount = 0, totalCount = param.Count;
			bool isSingleFile = false;
			// Byte progress is used only for a lone file; several items are counted instead, e.g.
			// three items report 1/3, 2/3 and 3/3 as each one starts.
			if (totalCount == 1 && !Disk.IsFolder(param[0].Path))
			{
				m_itemDB.OnProgress += AssociateOnProgress;
				isSingleFile = true;
			}

			foreach (MoveAssociateItem item in param)
			{
				// Cancellation is checked only between items, so an item already under way runs to
				// its end; the handler is detached before the partial results are returned.
				if (base.IfCancel)
				{
					if (isSingleFile) m_itemDB.OnProgress -= AssociateOnProgress;
					return args;
				}

				if (!isSingleFile)
				{
					curCount++;
					base.OnWorkerProgress(curCount, totalCount, string.Format(LanguageService.GetString("Message.Depot.54"), curCount, totalCount));
				}
				try
				{
					// A missing source file brings a warning and a skip; the finally block still
					// runs for that item.
					if (!File.Exists(item.Path))
					{
						PELDEBEXMessageBox.Show(LanguageService.GetString("Message.Depot.56"), LanguageService.GetString("Message.Depot.57"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						continue;
					}
					// Only document, fax, link and recording entities get the duplicate-name
					// check; other entity types go through without it.
					if (item.Entity.EntityType == EntityType.Document || item.Entity.EntityType == EntityType.Fax || item.Entity.EntityType == EntityType.Link || item.Entity.EntityType == EntityType.Recording)
					{
						if (IsDuplicateFile(item.Folder.FolderId,item.Filename))
						{
							string message = string.Format(LanguageService.GetString("Message.Depot.29"), item.Filename);
							string caption = LanguageService.GetString("Message.Depot.30");
							PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							continue;
						}
					}
					// Int64.MinValue marks a size not yet known, so the length is read from the
					// file on disk and stored back on the item.
					if (item.Size == Int64.MinValue)
					{
						FileInfo info = new FileInfo(item.Path);
						item.Size = info.Length;
					}
					DocumentLong itemLong = new DocumentLong { Document = new PELDEBEX.ServerCluster.Document.Document { Name = item.Filename, Size = item.Size }, FolderShort = item.Folder, TempLoc = item.Path };

					// The relation carries Guid.Empty as its document id; what gets collected is
					// the document that MoveSpecial returns, not itemLong.
					ItemRelation relation = new ItemRelation(item.Entity.EntityType, item.Entity.Id, ItemType.Document, Guid.Empty);
					itemLong.ItemRelation = new[] { relation };
					FileUploadArgs fileUploadArgs = new FileUploadArgs(item.Entity,BinaryFileUploadType.Duplicate,item.Filename);

					string initialComment = LanguageService.GetString("Form.Document.Depot.AssociateWorker.IntialComment");
					// The comment is written first because MoveSpecial takes its id; if
					// MoveSpecial then throws, that comment has already been created.
					Guid commentId = m_commentDB.SetComment(new PELDEBEX.Library.CommonLibrary.HtmlTextItem(initialComment), item.Entity);
					DocumentLong movedDocument = m_itemDB.MoveSpecial(itemLong, item.OldRelation, fileUploadArgs, commentId);

					documentItems.Add(movedDocument);
				}
				catch (FileTransferException ex)
				{
					m_logger.Error("Failed to upload file!", ex);
					// A Cancel-type transfer failure ends the whole loop and returns what was
					// collected; any other failure is shown, and the next item is tried.
					if (ex.Type == FileTransferException.ExceptionType.Cancel)
					{
						break;
					}
					else
					{
						string message = ex.Message;
						string caption = LanguageService.GetString("Dialog.Document.4");
						PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				catch (Exception ex)
				{
					m_logger.Error("Failed to associate document!", ex);
					string message = ex.Message;
					string caption = LanguageService.GetString("Dialog.Document.4");
					PELDEBEXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				finally
				{
					// The handler is attached only when there is exactly one item, so detaching it
					// after that item leaves no subscription behind.
					if (isSingleFile) m_itemDB.OnProgress -= AssociateOnProgress;
				}
			}
			return args;
		}

		protected CtrlBaseTreeList<DepotItem> m_treeList;

		protected readonly IDocumentDB m_itemDB;
        protected readonly ICommentDB m_commentDB;
		private readonly IFolderDB m_folderDB;
		private readonly MultiEntityArgs m_lastRequest;

        /// <summary>
        /// To check whether the DocumentShort.Name exists in the current FolderShort.
        /// </summary>
        /// <param name="parentFolderId"></param>
        /// <param name="fileName"></param>
        private bool IsDuplicateFile(Guid parentFolderId, string fileName)
        {
            // The folder's names are fetched from the folder service on every call and compared
            // with ordinal, case-sensitive equality, so "Report.pdf" and "report.pdf" do not count
            // as duplicates.
            IEnumerable<string> fileArray = GetAllFiles(parentFolderId);

            var isDuplicateFile =  fileArray.Any(file => file == fileName);
            return isDuplicateFile;
        }


        /// <summary>
        /// Returns the names of all the files present in the folder.
        /// </summary>
        /// <returns>returns the names of the Documents</returns>
        private IEnumerable<string> GetAllFiles(Guid parentFolderId)
        {
            // Each document's Name is copied into an array sized to the list count; an empty
            // folder yields an empty array and so no duplicate.
            IList<PELDEBEX.ServerCluster.Document.Document> folderFiles = m_folderDB.DocumentItemsFromFolderId(parentFolderId);

            string[] files = new String[folderFiles.Count];

            int count = 0;
            foreach (PELDEBEX.ServerCluster.Document.Document file in folderFiles)
                files[count++] = file.Name;

            return files;
        }

	}
}
