// Stand-in for the document server's common types: the base of records and file transfer progress.
using System;

namespace PELDEBEX.ServerCluster.Common
{
    using PELDEBEX.ServerCluster.Object;

    public class EntityBase
    {
        public Guid Id { get; set; }
        public EntityType EntityType { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class FileTransferEventArgs : EventArgs
    {
        public long BytesTransferred { get; set; }
        public long BytesTotal { get; set; }
        public string Message { get; set; }
    }

    public delegate void ProgressEventDlg(object sender, FileTransferEventArgs e);
}
