// Stand-in for the client framework's task module arguments: a new task with a document attached.
using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Task
{
    public class CreateTaskEventArgs : System.EventArgs
    {
        public CreateTaskEventArgs(string title, List<Entity> entities)
        {
            Title = title;
            Entities = entities;
        }

        public string Title { get; }
        public List<Entity> Entities { get; }
        public Guid DocumentId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Description { get; set; }
        public TaskAttachment TaskAttachment { get; set; }
    }

    public class TaskAttachment
    {
        public Guid BinaryFileId { get; set; }
        public string AttachmentName { get; set; }
    }

    public static class TaskActions
    {
        public const string CmdInsertTaskWithDocumentAttachment = "CmdInsertTaskWithDocumentAttachment";
    }
}
