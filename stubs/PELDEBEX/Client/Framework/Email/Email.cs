// Stand-in for the e-mail module's items as other modules receive them: a mail dropped or moved, and the viewer's argument.
using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Email.Action.EventArgs
{
    public class EmailInfo
    {
        public Guid Id { get; set; }
        public string Subject { get; set; }
        public long Size { get; set; }
        public Guid BinaryFileId { get; set; }
    }

    // A mail and its .eml file.
    public class NewEmailEventArgs : System.EventArgs
    {
        public EmailInfo Email { get; set; }
        public string BinaryFilePath { get; set; }
        public PELDEBEX.ServerCluster.Relation.ItemDirection ItemDirection { get; set; }
    }
}

namespace PELDEBEX.Client.Framework.Email.Action.DragItems
{
    public class EmailDragItem
    {
        public PELDEBEX.Client.Framework.Email.Action.EventArgs.NewEmailEventArgs[] Emails { get; set; }
        public Entity FromEntity { get; set; }
    }
}

namespace PELDEBEX.Client.Framework.Email.Editor.EventArgs
{
    // The .eml file to show.
    public class ViewEmailEventArgs : System.EventArgs
    {
        public ViewEmailEventArgs(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
