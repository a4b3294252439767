// Stand-in for the client framework's drag items from outside the program: files from the desktop and Outlook attachments.
using System.IO;
using System.Linq;

namespace PELDEBEX.Client.Framework.Windows.DragItems
{
    // Data: the dropped paths (string[]).
    public class OleFileDragItem
    {
        public OleFileDragItem(string[] files)
        {
            Data = files;
        }

        public object Data { get; }
    }

    // Data: an OutlookAttachment. (The other depot spells it OutlookAttachemntDragItem.)
    public class OutlookAttachmentDragItem
    {
        public OutlookAttachmentDragItem(OutlookAttachment attachment)
        {
            Data = attachment;
        }

        public object Data { get; }
    }

    // Attachments dragged out of a mail, each kept as a file.
    public class OutlookAttachment
    {
        private readonly string[] files;

        public OutlookAttachment(params string[] files)
        {
            this.files = files;
        }

        public string[] getNames()
        {
            return files.Select(Path.GetFileName).ToArray();
        }

        public void saveAttachment(string name, string path)
        {
            File.Copy(files.First(f => Path.GetFileName(f) == name), path, true);
        }
    }
}
