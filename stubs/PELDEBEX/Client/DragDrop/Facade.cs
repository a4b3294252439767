// Stand-in for the client's drag-and-drop facade: keeps the item the copy, cut and link workers put on the
// clipboard, and per control the drop handlers registered for an item type and action; a paste or a drop
// calls the handler that fits.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.DragItems;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.Types;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Windows.DragItems;

namespace PELDEBEX.Client.DragDrop
{
    public static class Facade
    {
        private class Registration
        {
            public Type Type;
            public object Action; // a DragDropAction, a DropType, or null for the type's default
            public string Single;
            public string Plural;
            public DropEffectDelegate Effect;
            public DropActionDelegate Drop;
        }

        private static readonly Dictionary<Control, List<Registration>> registry = new Dictionary<Control, List<Registration>>();

        // The last item put on the clipboard by a copy, cut or link worker (Mono's clipboard keeps no objects).
        private static IDataObject clipboard;

        internal static void SetClipBoardObject(IDataObject data)
        {
            clipboard = data;
        }

        public static void AddSupportedDrop(Control control, Type type, DragDropAction action, int priority, string single, string plural, DropEffectDelegate effect, DropActionDelegate drop)
        {
            Add(control, type, action, single, plural, effect, drop);
        }

        public static void AddSupportedDrop(Control control, Type type, DropType action, int priority, string single, string plural, DropEffectDelegate effect, DropActionDelegate drop)
        {
            Add(control, type, action, single, plural, effect, drop);
        }

        public static void AddSupportedDrop(Control control, Type type, int priority, string single, string plural, DropEffectDelegate effect, DropActionDelegate drop)
        {
            Add(control, type, null, single, plural, effect, drop);
        }

        private static void Add(Control control, Type type, object action, string single, string plural, DropEffectDelegate effect, DropActionDelegate drop)
        {
            if (!registry.TryGetValue(control, out List<Registration> list))
            {
                registry[control] = list = new List<Registration>();
            }
            list.Add(new Registration { Type = type, Action = action, Single = single, Plural = plural, Effect = effect, Drop = drop });
        }

        public static void RemoveSupportedDrop(Control control)
        {
            registry.Remove(control);
        }

        public static object GetClipBoardObject(Control control, IBaseParam param)
        {
            return ItemOf(clipboard, null);
        }

        public static IDragItem GetDragItem(Control control, TreeListParam param)
        {
            return GetClipBoardObject(control, param) as IDragItem;
        }

        public static CopyType GetCopyType(Control control, TreeListParam param)
        {
            return (GetClipBoardObject(control, param) as DepotDocumentDragItem)?.CopyType ?? CopyType.Copy;
        }

        // "<n> <noun>" for the clipboard item if the control takes its type, else null.
        public static string GetPasteText(Control control, TreeListParam param)
        {
            object item = GetClipBoardObject(control, param);
            Registration reg = item == null ? null : Registrations(control).FirstOrDefault(r => r.Type == item.GetType());
            if (reg == null)
            {
                return null;
            }
            int count = CountOf(item);
            return string.Format("{0} {1}", count, count == 1 ? reg.Single : reg.Plural);
        }

        // Paste: the clipboard item goes to the handler for its type and the action.
        public static void DoDropAction(Control control, TreeListParam param, DragDropAction action)
        {
            Drop(control, ItemOf(clipboard, null), action, param);
        }

        public static void DoDropAction(Control control, TreeListParam param, DropType action)
        {
            Drop(control, ItemOf(clipboard, null), action, param);
        }

        public static void DoDropAction(Control control, TreeListParam param)
        {
            Drop(control, ItemOf(clipboard, null), null, param);
        }

        // Drop: the dragged data goes to the handler for its type and the chosen effect.
        public static void DoDropAction(Control control, IDataObject data, DragDropEffects effect, TreeListParam param)
        {
            DragDropAction action = effect.HasFlag(DragDropEffects.Move) ? DragDropAction.Move
                : effect.HasFlag(DragDropEffects.Link) ? DragDropAction.Link : DragDropAction.Copy;
            Drop(control, ItemOf(data, control), action, param);
        }

        public static void DoDropAction(Control control, IDataObject data, TreeListParam param)
        {
            Drop(control, ItemOf(data, control), null, param);
        }

        public static DragDropEffects GetDropEffect(Control control, DragEventArgs e, TreeListParam param)
        {
            object item = ItemOf(e.Data, control);
            if (item == null)
            {
                return DragDropEffects.None;
            }
            param.Count = CountOf(item);
            foreach (Registration reg in Registrations(control).Where(r => r.Type == item.GetType()))
            {
                DragDropEffects effect = reg.Effect(item, param);
                if (effect != DragDropEffects.None)
                {
                    return effect;
                }
            }
            return DragDropEffects.None;
        }

        private static void Drop(Control control, object item, object action, TreeListParam param)
        {
            if (item == null)
            {
                return;
            }
            List<Registration> regs = Registrations(control).Where(r => r.Type == item.GetType()).ToList();
            Registration reg = regs.FirstOrDefault(r => Equals(r.Action, action)) ?? regs.FirstOrDefault(r => r.Action == null);
            if (reg != null)
            {
                param.Count = CountOf(item);
                reg.Drop(item, param);
            }
        }

        private static IEnumerable<Registration> Registrations(Control control)
        {
            return control != null && registry.TryGetValue(control, out List<Registration> list) ? list : Enumerable.Empty<Registration>();
        }

        // The item held by the data: of a type registered on the control (or any type when control is null);
        // files from the desktop become an OleFileDragItem.
        private static object ItemOf(IDataObject data, Control control)
        {
            if (data == null)
            {
                return null;
            }
            foreach (Registration reg in Registrations(control))
            {
                if (data.GetDataPresent(reg.Type))
                {
                    return data.GetData(reg.Type);
                }
            }
            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                return new OleFileDragItem((string[])data.GetData(DataFormats.FileDrop));
            }
            return control == null ? data.GetFormats().Select(data.GetData).FirstOrDefault(d => d != null) : null;
        }

        private static int CountOf(object item)
        {
            switch (item)
            {
                case ICountedItem counted:
                    return counted.Count;
                case OleFileDragItem files:
                    return ((string[])files.Data).Length;
                case DepotDocumentDragItem documents:
                    return documents.DepotDocuments.Count;
                default:
                    return 1;
            }
        }
    }

    // Item nouns for the paste text.
    public static class ItemName
    {
        public const string Document = "Document";
        public const string DocumentPlural = "DocumentPlural";
        public const string Email = "Email";
        public const string EmailPlural = "EmailPlural";
        public const string Scan = "Scan";
        public const string ScanPlural = "ScanPlural";
        public const string Task = "Task";
    }
}
