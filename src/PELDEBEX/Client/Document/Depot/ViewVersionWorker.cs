/*
 * Downloads one stored version of a document, moves the downloaded file into a temp folder under a
 * version-tagged name, marks it read-only and opens it through the shell, returning the final
 * path. Byte progress from the version service is forwarded while _Run is active and is detached
 * in finally, even when reading, moving or opening fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.CommonLibrary;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Document;

namespace PELDEBEX.Client.Document.Depot
{
	/// <summary>
	/// Summary description for ViewVersionWorker.
	/// </summary>
	internal class ViewVersionWorker : AsyncWorker<VersionArgs, string>
	{
		private IVersionDB m_itemDB;

		private void m_itemDB_OnProgress(object sender, FileTransferEventArgs args)
		{
			OnWorkerProgress(args.BytesTransferred, args.BytesTotal, args.Message);
		}

		protected override string _Run(VersionArgs param)
		{
			// The version service is fetched on each run and kept in the field so _Cancel can
			// reach it.
			m_itemDB = ServerProvider.Server.VersionDB;
			
			m_itemDB.OnProgress += m_itemDB_OnProgress;
			
			try
			{
				VersionLong item = m_itemDB.Read(Global.Global.LoginUserId, param.VersionId);
				string tempFolder = PELDEBEX.Library.ClientLibrary.Disk.GetTempFolder(Global.Global.TempPath);
				string extension = Path.GetExtension(param.DocumentName);

                // For "Report.docx" with label "1.2", assuming RemoveInvalidCharFromFilename
                // leaves the label as is, the name is "Report--version--1.2.docx".
                string filename = String.Format("{0}--version--{1}{2}", Path.GetFileNameWithoutExtension(param.DocumentName), PELDEBEX.Library.CommonLibrary.Disk.RemoveInvalidCharFromFilename (item.Version.Label), extension);

				string path = Path.Combine(tempFolder, filename);
				// File.Move throws if a file already exists at path.
				File.Move(item.TempLoc, path);
				File.SetAttributes(path, FileAttributes.ReadOnly);
				Process p = new Process();
				ProcessStartInfo startInfo = new ProcessStartInfo {FileName = path};
				p.StartInfo = startInfo;
				// UseShellExecute lets Windows open the file with the program registered for its
				// extension.
				p.StartInfo.UseShellExecute = true;
				p.Start();
				
				return path;
			}
			finally
			{
				m_itemDB.OnProgress -= m_itemDB_OnProgress;
			}
		}

		protected override void _Cancel()
		{
			m_itemDB.CancelFileUpload();
		}
	}
}
