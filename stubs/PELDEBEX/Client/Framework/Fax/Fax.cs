// Stand-in for the fax module's items as other modules receive them.
using System;

namespace PELDEBEX.Client.Framework.Fax.Action.EventArgs
{
    public class FaxInfo
    {
        public string Subject { get; set; }
        public long Size { get; set; }
        public Guid BinaryFileId { get; set; }
    }

    public class NewFaxEventArgs : System.EventArgs
    {
        public FaxInfo Fax { get; set; }
        public string BinaryFilePath { get; set; }
    }
}

namespace PELDEBEX.Client.Framework.Fax.Action.DragItems
{
    // A drag of faxes (the other depot registers the type only).
    public class FaxDragItem
    {
    }
}
