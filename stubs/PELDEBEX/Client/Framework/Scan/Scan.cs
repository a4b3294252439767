// Stand-in for the scan module's items as other modules receive them, and its request to drop a filed scan.
using System;

namespace PELDEBEX.Client.Framework.Scan.LogPanel.EventArgs
{
    public class ScanInfo
    {
        public Guid Id { get; set; }
        public string FileName { get; set; }
        public Guid BinaryFileId { get; set; }
    }

    public class NewScanEventArgs : System.EventArgs
    {
        public ScanInfo Scan { get; set; }
        public string BinaryFilePath { get; set; }
    }

    public class RemoveScanArgs : System.EventArgs
    {
        public RemoveScanArgs(Guid scanId)
        {
            ScanId = scanId;
        }

        public Guid ScanId { get; }
    }
}
