/*
 * Simulates drag-and-drop onto the document depot's tree, then checks the folder contents on
 * Host.Server and the names the tree shows. Each test starts the client and builds records,
 * folders and documents on the server. It shows a record and pumps messages so the tree loads.
 * Drop then feeds the tree one kind of data: a file list, a scan drag item or a depot drag item.
 * Where a drop asks for confirmation, App.Answer is armed before it.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DepotHost;
using DevExpress.XtraTreeList.Nodes;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Scan.LogPanel.EventArgs;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace Depot.Tests
{
    public class DropTests
    {
        // Drags the data over the node and drops it there, or further below the last row, as the
        // mouse would: the effect shown stays until the tree changes it, and None drops nothing.
        private static void Drop(CtrlDocumentDepot depot, TreeListNode node, IDataObject data, bool belowTheRows = false)
        {
            // The depot's TreeList is used as a WinForms TreeView here. If no node carries the
            // given TreeListNode, view is null and EnsureVisible throws.
            TreeNode view = View(((TreeView)depot.TreeList).Nodes, node);
            view.EnsureVisible();
            // The 5,5 offset puts the point inside the row's bounds rather than on its corner.
            var over = view.Bounds.Location + new System.Drawing.Size(5, 5);
            // This seed event is never raised; it only supplies an Effect of None for the first
            // drag-over.
            var e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            // With belowTheRows, the drag passes over the node and then moves to x 5, five pixels
            // above the bottom of the client area.
            foreach (var at in belowTheRows ? new[] { over, new System.Drawing.Point(5, depot.TreeList.ClientSize.Height - 5) } : new[] { over })
            {
                // Drag events carry screen coordinates, so each client point is converted first.
                var point = depot.TreeList.PointToScreen(at);
                e = new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.All, e.Effect);
                Raise(depot, "OnDragOver", e);
            }
            if (e.Effect != DragDropEffects.None)
            {
                Raise(depot, "OnDragDrop", e);
            }
            App.Pump();
        }

        private static void Raise(CtrlDocumentDepot depot, string name, DragEventArgs e)
        {
            // OnDragOver and OnDragDrop are protected on Control. Invoking the MethodInfo on the
            // tree dispatches virtually, so the tree's own overrides run.
            typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(depot.TreeList, new object[] { e });
        }

        private static TreeNode View(TreeNodeCollection nodes, TreeListNode node)
        {
            // Depth-first: each node is either the match or the result of searching its children.
            // Select is lazy, so FirstOrDefault stops at the first non-null hit. The search
            // returns null when no node matches.
            return nodes.Cast<TreeNode>().Select(n => n.Tag == node ? n : View(n.Nodes, node)).FirstOrDefault(n => n != null);
        }

        [Fact]
        public void DroppedDesktopFilesAreUploaded()
        {
            var depot = App.Start();
            Entity record = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            var x = App.AddFolder(record, App.Root(record), "X");
            Host.ShowRecord(record);
            App.Pump(1500);
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var files = new[] { "b.txt", "c.txt" }.Select(n => Path.Combine(dir, n)).ToArray();
            // Each file holds its own path as content; only the names are checked.
            files.ToList().ForEach(f => File.WriteAllText(f, f));

            App.Answer(DialogResult.Yes);
            Drop(depot, App.Node(depot, "X"), new DataObject(DataFormats.FileDrop, files));

            // The server's names are sorted before comparing. The tree shows names without
            // extensions.
            Assert.Equal(new[] { "b.txt", "c.txt" }, Host.Server.FolderDB.DocumentItemsFromFolderId(x.FolderId).Select(d => d.Name).OrderBy(n => n));
            Assert.Equal(new[] { "b", "c" }, App.Children(depot, App.Node(depot, "X")));
        }

        [Fact]
        public void AFileDroppedFromAFolderBesideTheDepotFolderIsKept()
        {
            var depot = App.Start();
            // The folder sits beside the depot folder and its path begins with the depot path's
            // text. The test expects the drop to upload the file and leave it on disk.
            string file = Path.Combine(Directory.CreateDirectory(PELDEBEX.Client.Global.Global.MyDepotPath + " Old").FullName, "b.txt");
            File.WriteAllText(file, "b");

            App.Answer(DialogResult.Yes);
            Drop(depot, depot.TreeList.Nodes[0], new DataObject(DataFormats.FileDrop, new[] { file }));

            Assert.Equal(new[] { "b" }, App.Children(depot, depot.TreeList.Nodes[0]));
            Assert.True(File.Exists(file));
        }

        [Fact]
        public void AScanDroppedOnAFolderIsFiledAndLeavesTheScanList()
        {
            var depot = App.Start();
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "s.pdf");
            File.WriteAllText(path, "scan");
            // The tree is expected to show the scan as Page1, from its FileName without the
            // extension, not as s from the file that holds its content.
            var scan = new NewScanEventArgs { Scan = new ScanInfo { Id = System.Guid.NewGuid(), FileName = "Page1.tif" }, BinaryFilePath = path };
            System.Guid removed = System.Guid.Empty;
            // The handler for the event keyed by string 11506 keeps the ScanId of the
            // RemoveScanArgs it receives.
            ModuleInfoCollection.DefaultModule.AddSupportedEvent(StringResources.StringTable.GetString(11506), (key, sender, e) => { removed = ((RemoveScanArgs)e).ScanId; return null; });

            var data = new DataObject();
            data.SetData(typeof(DragItem<NewScanEventArgs>), new DragItem<NewScanEventArgs>(new[] { scan }, null, DragDropAction.Copy, ItemType.Scan));
            App.Answer(DialogResult.Yes);
            Drop(depot, depot.TreeList.Nodes[0], data);

            Assert.Equal(new[] { "Page1" }, App.Children(depot, depot.TreeList.Nodes[0]));
            Assert.Equal(scan.Scan.Id, removed);
        }

        [Fact]
        public void DraggedDocumentsMoveInsideTheTreeAndFromAnotherRecordsDepot()
        {
            var depot = App.Start();
            Entity record = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            var x = App.AddFolder(record, App.Root(record), "X");
            var y = App.AddFolder(record, App.Root(record), "Y");
            App.AddDocument(record, x, "a.txt", "alpha");
            Host.ShowRecord(record);
            App.Pump(1500);
            App.Select(depot, App.Node(depot, "a"));
            // No answer is armed: a move within one record is expected to go through without a
            // dialog.
            Drop(depot, App.Node(depot, "Y"), Dragged(depot, record));
            Assert.Empty(Host.Server.FolderDB.DocumentItemsFromFolderId(x.FolderId));
            Assert.Equal(new[] { "a" }, App.Children(depot, App.Node(depot, "Y")));

            App.Select(depot, App.Node(depot, "a"));
            // The data is built while the first record is shown, so this drop crosses records.
            var data = Dragged(depot, record);
            Entity other = Host.Server.AddRecord(EntityType.Contact, "Carl Lee");
            var letters = App.AddFolder(other, App.Root(other), "Letters");
            Host.ShowRecord(other);
            App.Pump(1500);
            App.Answer(DialogResult.Yes);
            Drop(depot, App.Node(depot, "Letters"), data);

            Assert.Empty(Host.Server.FolderDB.DocumentItemsFromFolderId(y.FolderId));
            Assert.Equal(new[] { "a.txt" }, Host.Server.FolderDB.DocumentItemsFromFolderId(letters.FolderId).Select(d => d.Name));
            Assert.Equal(new[] { "a" }, App.Children(depot, App.Node(depot, "Letters")));
        }

        [Fact]
        public void OnlyTheDraggedDocumentMovesAndNothingWhenReleasedBelowTheRows()
        {
            var depot = App.Start();
            Entity record = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            var x = App.AddFolder(record, App.Root(record), "X");
            App.AddFolder(record, App.Root(record), "Y");
            App.AddDocument(record, x, "a.txt", "alpha");
            App.AddDocument(record, x, "b.txt", "beta");
            Host.ShowRecord(record);
            App.Pump(1500);
            // Another view of the record drags a while b is selected in the tree.
            App.Select(depot, App.Node(depot, "a"));
            var data = Dragged(depot, record);
            App.Select(depot, App.Node(depot, "b"));

            // Released below the rows, the drop is expected to change nothing.
            Drop(depot, App.Node(depot, "Y"), data, belowTheRows: true);
            Assert.Equal(new[] { "a", "b" }, App.Children(depot, App.Node(depot, "X")));

            // The same data dropped on Y moves only a, although b is selected now.
            Drop(depot, App.Node(depot, "Y"), data);
            Assert.Equal(new[] { "b.txt" }, Host.Server.FolderDB.DocumentItemsFromFolderId(x.FolderId).Select(d => d.Name));
            Assert.Equal(new[] { "a" }, App.Children(depot, App.Node(depot, "Y")));
        }

        // What the depot's tree carries when its selection is dragged.
        private static DataObject Dragged(CtrlDocumentDepot depot, Entity record)
        {
            var data = new DataObject();
            // The item is stored under its type as the format key, with the record as owner and
            // Move as the action.
            data.SetData(typeof(DragItem<DepotItem>), new DragItem<DepotItem>(depot.TreeList.SelectionArgs, record, DragDropAction.Move, ItemType.Document));
            return data;
        }
    }
}
