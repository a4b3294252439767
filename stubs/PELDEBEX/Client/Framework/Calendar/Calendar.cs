// Stand-in for the calendar module's items as other modules receive them.
using System;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Framework.Calendar.Action.EventArgs
{
    public class CalendarInfo
    {
        public Guid Id { get; set; }
        public string Subject { get; set; }
    }

    public class NewCalendarEventArgs : System.EventArgs
    {
        public CalendarInfo Calendar { get; set; }
        public string BinaryFilePath { get; set; }
        public PELDEBEX.ServerCluster.Relation.ItemDirection ItemDirection { get; set; }
    }
}

namespace PELDEBEX.Client.Framework.Calendar.Action.DragItems
{
    public class CalendarDragItem
    {
        public PELDEBEX.Client.Framework.Calendar.Action.EventArgs.NewCalendarEventArgs[] Calendars { get; set; }
        public Entity FromEntity { get; set; }
    }
}
