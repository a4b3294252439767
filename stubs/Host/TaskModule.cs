// Stand-in for the client's task module ("Tasks.Task"): a window that keeps the tasks it is asked to
// create, each with its document attachment, tells the depots the document's new task, and focuses a
// task when asked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Default.Types;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.Task;

namespace DepotHost
{
    [Module("Tasks.Task")]
    public sealed class TaskModule : BaseForm
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill };

        public TaskModule()
        {
            Text = "Tasks";
            Controls.Add(list);
            AddSupportedAction(TaskActions.CmdInsertTaskWithDocumentAttachment, InsertTask);
            AddSupportedAction("FocusTask", FocusTask);
        }

        public IEnumerable<HostTask> Tasks => list.Items.Cast<HostTask>();

        public HostTask FocusedTask => (HostTask)list.SelectedItem;

        private EventArgs InsertTask(string key, object sender, EventArgs e)
        {
            var task = new HostTask { Args = (CreateTaskEventArgs)e };
            list.Items.Add(task);
            var document = new DepotItem { Type = DepotItemType.Document, Document = new PELDEBEX.ServerCluster.Document.Document { Id = task.Args.DocumentId, TaskId = task.Id } };
            ModuleInfoCollection.DefaultModule.RaiseSupportedEvent(StringResources.StringTable.GetString(3814), this,
                new ItemUpdatedEventArgs<DepotItem>(new[] { document }, ItemUpdatedType.RelationCreate));
            return null;
        }

        private EventArgs FocusTask(string key, object sender, EventArgs e)
        {
            ShowUI(false, sender as Control, true);
            list.SelectedItem = Tasks.FirstOrDefault(t => t.Id == ((IdEventArgs)e).Id);
            return null;
        }
    }

    /// <summary>A task the module keeps: what it was asked to create, under an id of its own.</summary>
    public sealed class HostTask
    {
        public Guid Id { get; } = Guid.NewGuid();

        public CreateTaskEventArgs Args { get; set; }

        public override string ToString() => Args.Title + " - " + Args.TaskAttachment.AttachmentName;
    }
}
