using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DepotHost;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Depot.Tests
{
    /// <summary>
    /// Starts the program as DepotHost does and drives it as a user would: clicks on the links of
    /// the depot's bar items, answers the dialogs that open.
    /// </summary>
    internal static class App
    {
        public static CtrlDocumentDepot Start(string record = "Ann Smith")
        {
            Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Dispose());
            // Mono's file dialog opens on the desktop folder and stops on a message box where it is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            Host.Start(record).Show();
            Pump();
            return (CtrlDocumentDepot)Host.Depot;
        }

        public static void Pump(int milliseconds = 100)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
            }
            while (DateTime.Now < end);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Clicks the item's shown link, in a toolbar or, opened first, in the context menu.</summary>
        public static void Click(CtrlDocumentDepot depot, string item)
        {
            BarItem barItem = Field<BarItem>(depot, item);
            PopupMenu menu = Field<PopupMenu>(depot, "contextMenu");
            ToolStripItem link = Links(depot.Controls.OfType<ToolStrip>().SelectMany(bar => bar.Items.Cast<ToolStripItem>()))
                .FirstOrDefault(l => l.Tag == barItem && l.Available);
            if (link == null)
            {
                menu.Show(depot.TreeList, 5, 5);
                link = Links(menu.Items.Cast<ToolStripItem>()).FirstOrDefault(l => l.Tag == barItem);
            }
            Assert.True(link != null && link.Available && link.Enabled, item + " is not shown");
            link.PerformClick();
            menu.Close();
            Pump();
        }

        /// <summary>Calls the depot's handler as the command whose item is hidden behind a licence check would.</summary>
        public static object Call(CtrlDocumentDepot depot, string method, params object[] args)
        {
            return typeof(CtrlDocumentDepot).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(depot, args);
        }

        /// <summary>The dialog's control of the name, or the control of the type inside it.</summary>
        public static T Find<T>(Form dialog, string name) where T : Control
        {
            Control control = dialog.Controls.Find(name, true).Single();
            return control as T ?? control.Controls.OfType<T>().Single();
        }

        public static bool IsShown(CtrlDocumentDepot depot, string item)
        {
            BarItem barItem = Field<BarItem>(depot, item);
            return barItem.Visibility == BarItemVisibility.Always;
        }

        private static IEnumerable<ToolStripItem> Links(IEnumerable<ToolStripItem> items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                if (item is ToolStripDropDownItem dropDown)
                {
                    foreach (ToolStripItem child in Links(dropDown.DropDownItems.Cast<ToolStripItem>()))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// Answers the next modal dialog (a message box or a form) with the result, after letting
        /// the test fill it in; returns a function that tells the texts of the dialogs answered.
        /// </summary>
        public static Func<string> Answer(DialogResult result, Action<Form> fill = null, int count = 1)
        {
            var texts = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (dialog == null)
                {
                    return;
                }
                texts.Add(string.Join(" ", dialog.Text, string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text))));
                fill?.Invoke(dialog);
                dialog.DialogResult = result;
                if (--count == 0)
                {
                    timer.Dispose();
                }
            };
            timer.Start();
            return () => string.Join("\n", texts);
        }

        public static FolderShort Root(Entity record)
        {
            return Host.Server.FolderDB.RootFolder(record);
        }

        public static FolderShort AddFolder(Entity record, FolderShort parent, string name)
        {
            Guid id = Host.Server.FolderDB.Insert(new Folder { Name = name, ParentId = parent.FolderId }, record);
            return new FolderShort { FolderId = id, Name = name };
        }

        /// <summary>Uploads a file of the given name and content into the folder of the record.</summary>
        public static PELDEBEX.ServerCluster.Document.Document AddDocument(Entity record, FolderShort folder, string name, string content)
        {
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, name);
            File.WriteAllText(path, content);
            var document = new DocumentLong { Document = new PELDEBEX.ServerCluster.Document.Document { Name = name }, FolderShort = folder, TempLoc = path };
            return Host.Server.DocumentDB.Insert(document, new FileUploadArgs(record, BinaryFileUploadType.Document, name), Guid.Empty).Document;
        }

        public static TreeListNode Node(CtrlDocumentDepot depot, string text)
        {
            return depot.TreeList.FindAllArgs().Where(a => a.ToString() == text).Select(a => depot.TreeList.FindNode(a.UID)).Single();
        }

        /// <summary>Selects the nodes as a user's click and ctrl-clicks would, the first one focused.</summary>
        public static void Select(CtrlDocumentDepot depot, params TreeListNode[] nodes)
        {
            depot.TreeList.FocusedNode = nodes[0];
            depot.TreeList.Selection.Clear();
            foreach (TreeListNode node in nodes)
            {
                depot.TreeList.Selection.Add(node);
            }
            Pump();
        }

        public static IEnumerable<string> Children(CtrlDocumentDepot depot, TreeListNode node)
        {
            return node.Nodes.Cast<TreeListNode>().Select(n => depot.TreeList.FindArgs(n).ToString()).OrderBy(s => s);
        }

        /// <summary>Types the paths into a file dialog's name box, quoted, and presses its Open/Save button.</summary>
        public static void TypeFileNames(Form fileDialog, params string[] paths)
        {
            Control label = fileDialog.Controls.Cast<Control>().Single(c => c.Text == "File name:");
            fileDialog.Controls.OfType<ComboBox>().Single(c => c.Top == label.Top).Text = string.Join(" ", paths.Select(p => "\"" + p + "\""));
            fileDialog.AcceptButton.PerformClick();
        }
    }
}
