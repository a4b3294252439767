// Stand-in for the recording module's items as other modules receive them.
using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Recording.Action.EventArgs
{
    public class RecordingInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public long Size { get; set; }
        public Guid BinaryFileId { get; set; }
    }

    public class NewRecordingEventArgs : System.EventArgs
    {
        public RecordingInfo Recording { get; set; }
        public string BinaryFilePath { get; set; }
        public PELDEBEX.ServerCluster.Relation.ItemDirection ItemDirection { get; set; }
    }
}

namespace PELDEBEX.Client.Framework.Recording.Action.DragItems
{
    public class RecordingDragItem
    {
        public PELDEBEX.Client.Framework.Recording.Action.EventArgs.NewRecordingEventArgs[] Recordings { get; set; }
        public Entity FromEntity { get; set; }
    }
}
