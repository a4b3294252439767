// Stand-in for the note module's items as other modules receive them.
using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Note.Action.EventArgs
{
    public class NoteInfo
    {
        public Guid Id { get; set; }
        public string Subject { get; set; }
        public Guid BinaryFileId { get; set; }
    }

    public class NewNoteEventArgs : System.EventArgs
    {
        public NoteInfo Note { get; set; }
        public string BinaryFilePath { get; set; }
        public PELDEBEX.ServerCluster.Relation.ItemDirection ItemDirection { get; set; }
    }
}

namespace PELDEBEX.Client.Framework.Note.Action.DragItems
{
    public class NoteDragItem
    {
        public PELDEBEX.Client.Framework.Note.Action.EventArgs.NewNoteEventArgs[] Notes { get; set; }
        public Entity FromEntity { get; set; }
    }
}
