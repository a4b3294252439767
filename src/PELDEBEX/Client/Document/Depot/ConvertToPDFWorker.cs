/*
 * Converts a batch of depot items to PDF on a rip server in five phases that run in order: prepare
 * local files, upload them, start one request per upload, poll until the requests finish, and
 * download the successful outputs. Every phase reads and fills the same ConversionResult list,
 * which has one entry per prepared item, and reports progress within its own quarter of a 0–100
 * scale. Cancellation is checked before each phase and before each item. Whatever happened, the
 * finally block ends every request that got an id. AutoFilename separately builds a free .pdf path
 * inside a folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using log4net;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.CustomException;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.Client.Global;

namespace PELDEBEX.Client.Document.Depot
{
	/// <summary>
	/// Takes the depot items to convert and returns one ConversionResult per prepared item, in
	/// input order.
	/// </summary>
	public class ConvertToPDFWorker : AsyncWorker<IList<DepotItem>, IList<ConversionResult>>
	{
	    private readonly IDocumentDB m_itemDB;
	    private readonly IRipServer m_ripServer;

	    /// <summary>
	    /// Uses the rip server and document database of the shared server proxy. The other
	    /// constructor lets callers pass their own.
	    /// </summary>
	    public ConvertToPDFWorker() : this(ServerProvider.Server.RipServer, ServerProvider.Server.DocumentDB)
	    {
	    }

		public ConvertToPDFWorker(IRipServer ripServer, IDocumentDB itemDB)
		{
		    m_ripServer = ripServer;
		    m_itemDB = itemDB;
		}

		protected override IList<ConversionResult> _Run(IList<DepotItem> param)
		{
			// Starts as an empty list so that the finally block and the return have a list even
			// when PrepareFiles throws or cancellation skips it.
			IList<ConversionResult> result = new List<ConversionResult>();

			try
			{
				// A cancel between phases skips all later phases, but EndRequests still runs in
				// the finally block.
				if (!IfCancel)
                    result = PrepareFiles(param);
                if(!IfCancel)
					UploadFiles(result);
				if(!IfCancel)
					SendRequests(result);
				if(!IfCancel)
					QueryRequests(result);
				if(!IfCancel)
					DownloadResults(result);
			}
			catch (FileTransferException e)
			{
				m_logger.Error("Failed to upload file to Rip Server!", e);
				// When the maximum length is exceeded, the method returns without a message box.
				// The finally block still ends any started requests before it returns.
				if (e.Type == FileTransferException.ExceptionType.MaxLenExceeded)
				{
					return result;
				}

				// For every other transfer error, the exception message is shown to the user, and
				// the method then returns whatever the earlier phases filled in.
				var msg = e.Message;
				var title = LanguageService.GetString("Dialog.Document.7");

				PELDEBEXMessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// Runs on success, cancellation and handled errors alike, so that requests the
				// server began are released.
				EndRequests(result);
			}

			return result;
		}

		private IList<ConversionResult> PrepareFiles(ICollection<DepotItem> param)
		{
			int totalNum = param.Count;
			int currNum = 0;

			var workerProgress = 0;
			var message = LanguageService.GetString("Progress.Document.02");
			// Set up the progress parameters.

			OnWorkerProgress(workerProgress, 100, message);

			IList<ConversionResult> results = new List<ConversionResult>();
			foreach (DepotItem item in param)
			{
				if (IfCancel)
					break;

				var result = new ConversionResult();

				// When the local binary is missing, the server's temp copy is moved, not copied,
				// into the client temp folder under the document name, or a numbered one where a
				// file of that name is already there.
				if (!Library.CommonLibrary.Disk.IsValidFile(item.BinaryFilePath))
				{
					// Reads the server's record only to find its temp copy, TempLoc, which is then
					// moved.
					var document = m_itemDB.Read(Global.Global.LoginUserId, item.Document.Id);
					string tmpPath = Library.CommonLibrary.Disk.AutoFilename(Library.ClientLibrary.Disk.GetTempFolder(Global.Global.TempPath), item.Document.Name);
					File.Move(document.TempLoc, tmpPath);
					item.BinaryFilePath = tmpPath;
				}

				result.DocumentName = item.Document.Name;
				result.TempLoc = item.BinaryFilePath;

				results.Add(result);

				currNum++;
				// This phase fills 0–25. For example, with 4 items, the third item gives 25*3/4 =
				// 18.75, truncated to 18.
				workerProgress = (int) (25*currNum/(float) totalNum);
				message = string.Format(LanguageService.GetString("Progress.Document.03"), currNum, totalNum);

				OnWorkerProgress(workerProgress, 100, message);
			}
			return results;
		}

		private void UploadFiles(IList<ConversionResult> param)
		{
			int totalNum = param.Count;
			int currNum = 0;

			int workerProgress = 25;
			string message = LanguageService.GetString("Progress.Document.04");
			// Set up the progress parameters.

			OnWorkerProgress(workerProgress, 100, message);

			for (int i = 0; i < param.Count; i++)
			{
				if (IfCancel)
					return;

				ConversionResult result = param[i];
				// ServerInput holds what the server returns for the uploaded file. SendRequests
				// passes it to BeginRequest.
				result.ServerInput = m_ripServer.UploadFile(result.TempLoc);

				currNum++;
				// Offset by 25. With 4 items, the third upload reports 25 + 18 = 43.
				workerProgress = 25 + (int) (25*currNum/(float) totalNum);
				message = string.Format(LanguageService.GetString("Progress.Document.05"), currNum, totalNum);

				OnWorkerProgress(workerProgress, 100, message);
			}
		}

		private void SendRequests(IList<ConversionResult> param)
		{
			int workerProgress = 50;
			string message = LanguageService.GetString("Progress.Document.06");
			// Set up the progress parameters.

			OnWorkerProgress(workerProgress, 100, message);

			// This phase reports no progress per item, so the bar stays at 50 until polling
			// starts.
			for (int i = 0; i < param.Count; i++)
			{
				if (IfCancel)
					return;

				ConversionResult result = param[i];
				result.RequestId = m_ripServer.BeginRequest(result.ServerInput);
			}
		}

		private void QueryRequests(IList<ConversionResult> param)
		{
			IList<ConversionResult> pendingResultList = new List<ConversionResult>();

			// Only entries that got a request id are polled. A cancel here stops collecting them,
			// and the cancel check in the polling loop then ends polling.
			for (int i = 0; i < param.Count; i++)
			{
			    if (IfCancel)
			    {
			        break;
			    }
			    ConversionResult result = param[i];
			    if (result.RequestId != null)
			        pendingResultList.Add(result);
			}
			int totalNum = pendingResultList.Count;
			int currNum = 0;

			int workerProgress = 50;
			string message = LanguageService.GetString("Progress.Document.07");
			// Set up the progress parameters.
			OnWorkerProgress(workerProgress, 100, message);

			while (true)
			{
			    // Walks backward so that RemoveAt(i) cannot shift entries that this pass has not
			    // visited yet.
			    for (int i = pendingResultList.Count - 1; i >= 0; i--)
			    {
			        if (IfCancel) break;

			        ConversionResult result = pendingResultList[i];
			        // The out arguments write the output handle and the success flag straight into
			        // this entry's fields, and DownloadResults reads them.
			        var ifDone = m_ripServer.QueryRequest(result.RequestId, out result.ServerOuput, out result.IfSuccess);
			        if (ifDone)
			        {
			            pendingResultList.RemoveAt(i);
			            currNum++;
			            // totalNum is at least 1 here, because this entry came from the pending
			            // list. With 2 pending requests, the first finished one reports 50 + 12 =
			            // 62.
			            workerProgress = 50 + (int) (25*currNum/(float) totalNum);
			            message = string.Format(LanguageService.GetString("Progress.Document.08"), currNum, totalNum);

			            OnWorkerProgress(workerProgress, 100, message);
			        }
			    }
			    // Cancellation breaks the inner loop and ends the polling; otherwise the outer
			    // loop keeps polling once a second until every pending request is done.
			    if (pendingResultList.Count == 0 || IfCancel) break;
                Thread.Sleep(1000);
			}
		}

		private void DownloadResults(IList<ConversionResult> param)
		{
			int totalNum = param.Count;
			int currNum = 0;

			int workerProgress = 75;
			string message = LanguageService.GetString("Progress.Document.09");
			// Set up the progress parameters.

			OnWorkerProgress(workerProgress, 100, message);

			for (int i = 0; i < param.Count; i++)
			{
				if (IfCancel)
					return;

				ConversionResult result = param[i];
				// Entries with no output, or whose request failed, are not downloaded, but they
				// still advance the 75–100 progress.
				if (result.ServerOuput != null)
					if (result.IfSuccess)
						result.OutputTempLoc = m_ripServer.DownloadFile(result.ServerOuput);

				currNum++;
				workerProgress = 75 + (int) (25*currNum/(float) totalNum);
				message = string.Format(LanguageService.GetString("Progress.Document.10"), currNum, totalNum);

				OnWorkerProgress(workerProgress, 100, message);
			}
		}

		private void EndRequests(IList<ConversionResult> param)
		{
			try
			{
				// Ends every entry with a request id, including those left unfinished by
				// cancellation or by an exception.
				for (int i = 0; i < param.Count; i++)
				{
					ConversionResult result = param[i];
					if (result.RequestId != null)
						m_ripServer.EndRequest(result.RequestId);
				}
			}
			catch (Exception e)
			{
				// A failure is only logged, not rethrown. Because one try wraps the whole loop, an
				// exception also skips the remaining EndRequest calls.
				m_logger.Error(e);
			}
		}

		/// <summary>
		/// Drops the document name's extension and adds .pdf under the folder. For example,
		/// "report.docx" gives folder/report.pdf. If that file exists, it tries report_1.pdf, then
		/// report_2.pdf, and so on, until it finds a name that does not exist.
		/// </summary>
		public string AutoFilename(string folder, string documentName)
		{
			int suffix = 1;

			string outputFilename = string.Format("{0}{1}{2}.pdf", folder, Path.DirectorySeparatorChar, Path.GetFileNameWithoutExtension(documentName));
			if (!File.Exists(outputFilename))
				return outputFilename;

			while (true)
			{
				string filename = string.Format("{0}_{1}.pdf", Path.GetFileNameWithoutExtension(documentName), suffix);
				outputFilename = string.Format("{0}{1}{2}", folder, Path.DirectorySeparatorChar, filename);

				if (!File.Exists(outputFilename))
					break;
				suffix++;
			}
			return outputFilename;
		}

		/// <summary>
		/// The logger is named after the declaring type and is shared by all instances.
		/// </summary>
		private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
	}
}
