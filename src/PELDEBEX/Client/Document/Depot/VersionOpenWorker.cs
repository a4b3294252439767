/*
 * Defines the arguments for opening a document version and a background worker that does the
 * opening. The worker reads the version from the server's version database while forwarding
 * transfer progress. It then moves the downloaded file into the temp folder under the document's
 * file name and marks the file read-only. Finally, it opens the file with its associated program
 * and returns the path.
 */
using System;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Library.ClientLibrary;
using PELDEBEX.Client.Global;
using System.Diagnostics;
using System.IO;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.ServerCluster.Common;
using PELDEBEX.ServerCluster.Document;
namespace PELDEBEX.Client.Document.Depot
{
    /// <summary>
    /// Immutable once built, because every property has a private setter.
    /// </summary>
    public class VersionArgs
    {
        public VersionArgs(Guid versionId, string documentName, string versionLabel)
        {
            this.VersionId = versionId;
            this.DocumentName = documentName;
            this.VersionLabel = versionLabel;
        }

        public Guid VersionId
        {
            get;
            private set;
        }

        public string DocumentName
        {
            get;
            private set;
        }

        public string VersionLabel
        {
            get;
            private set;
        }
    }
}

namespace VersionOpening
{
    class VersionOpenWorker : AsyncWorker<VersionArgs, string>
    {
        private IVersionDB versionDB;

        private void OnProgress(object sender, FileTransferEventArgs e)
        {
            base.OnWorkerProgress(e.BytesTransferred, e.BytesTotal, e.Message);
        }

        protected override string _Run(VersionArgs e)
        {
            this.versionDB = ServerProvider.Server.VersionDB;
            // The handler is added on each run and removed in the finally block, so repeated runs
            // do not stack progress handlers. Removing it with a new delegate instance works
            // because delegates compare equal by target and method.
            this.versionDB.OnProgress += new EventHandler<FileTransferEventArgs>(OnProgress);
            try
            {
                VersionLong version = versionDB.Read(e.VersionId);
                // Only the file-name part is kept. For example, "dir\\a.doc" becomes "a.doc", so
                // the copy lands directly in the temp folder.
                string fileName = Path.GetFileName(e.DocumentName);
                if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..")
                    throw new ArgumentException("Invalid document name.", "e");
                // A file of this name already in the temp folder (another version opened before)
                // is kept, and the copy takes a numbered name beside it.
                string strPath = PELDEBEX.Library.CommonLibrary.Disk.AutoFilename(Disk.GetTempFolder(Global.TempPath), fileName);

                // The file is moved rather than copied, so it no longer remains at the version's
                // temp location.
                File.Move(version.TempLoc, strPath);
                File.SetAttributes(strPath, FileAttributes.ReadOnly);

                Process process = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo(strPath);
                process.StartInfo = startInfo;
                process.StartInfo.UseShellExecute = true;
                process.Start();

                return strPath;
            }
            finally
            {
                this.versionDB.OnProgress -= new EventHandler<FileTransferEventArgs>(OnProgress);
            }
        }

        /// <summary>
        /// Cancels the transfer through the same version database that the run assigned.
        /// </summary>
        protected override void _Cancel()
        {
            this.versionDB.CancelFileUpload();
        }
    }
}
