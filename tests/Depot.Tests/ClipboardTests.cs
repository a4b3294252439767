/*
 * Exercises copy, cut and paste in the depot tree through clicks on the bar item links, then
 * compares the tree with the folders stored on the server. Record builds a contact with folders X
 * and Y and a document a.txt in X, and Show waits for the tree to load. Pasting within one record
 * is expected to copy or move the document, while pasting under a second record is expected to
 * link it, leaving it in its old folder too.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DepotHost;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.DragDrop;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Document;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace Depot.Tests
{
    public class ClipboardTests
    {
        private static Entity Record(out FolderShort x, out FolderShort y, out Document doc)
        {
            Entity record = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            x = App.AddFolder(record, App.Root(record), "X");
            y = App.AddFolder(record, App.Root(record), "Y");
            doc = App.AddDocument(record, x, "a.txt", "alpha");
            return record;
        }

        private static void Show(Entity record)
        {
            Host.ShowRecord(record);
            App.Pump(1500);
        }

        private static string[] Placed(FolderShort folder)
        {
            // Id and name are joined in one string, so an assert can tell the same document from a
            // copy: a move keeps the entry, a copy gets a new id.
            return Host.Server.FolderDB.DocumentItemsFromFolderId(folder.FolderId).Select(d => d.Id + d.Name).ToArray();
        }

        /// <summary>Shows another record and pastes into its folder "Letters", confirmed; returns the folder.</summary>
        private static FolderShort PasteUnderAnotherRecord(CtrlDocumentDepot depot)
        {
            // A second record with its own folder Letters is made and shown, so the paste crosses
            // from one record to another.
            Entity other = Host.Server.AddRecord(EntityType.Contact, "Carl Lee");
            var letters = App.AddFolder(other, App.Root(other), "Letters");
            Show(other);
            App.Select(depot, App.Node(depot, "Letters"));
            // The timer is armed first because the click does not return until the modal question
            // it opens is answered.
            App.Answer(DialogResult.Yes);
            App.Click(depot, "pasteButton");
            return letters;
        }

        [Fact]
        public void CopyAndPasteAsCopyGivesASecondDocumentWithTheSameContent()
        {
            var depot = App.Start();
            Show(Record(out var x, out var y, out var doc));
            App.Select(depot, App.Node(depot, "a"));
            App.Click(depot, "copyButton");
            App.Select(depot, App.Node(depot, "Y"));
            // Paste as copy asks for confirmation; Yes lets it go on.
            App.Answer(DialogResult.Yes);
            App.Click(depot, "pasteAsCopyButton");

            var copy = Host.Server.FolderDB.DocumentItemsFromFolderId(y.FolderId).Single();
            Assert.NotEqual(doc.Id, copy.Id);
            // The copy's content is read back through the file the server hands out for it, so the
            // bytes and not only the name must have been copied.
            Assert.Equal("alpha", File.ReadAllText(Host.Server.DocumentDB.Read(Global.LoginUserId, copy.Id).TempLoc));
            Assert.Equal(new[] { "a" }, App.Children(depot, App.Node(depot, "X")));
            Assert.Equal(new[] { "a" }, App.Children(depot, App.Node(depot, "Y")));
        }

        [Fact]
        public void CutAndPasteMovesTheDocument()
        {
            var depot = App.Start();
            Show(Record(out var x, out var y, out var doc));
            App.Select(depot, App.Node(depot, "a"));
            App.Click(depot, "cutButton");
            // After the cut, the drag item the facade holds is set to Move.
            Assert.Equal(DragDropAction.Move, Facade.GetDragItem(depot.TreeList, null).DragDropAction);
            App.Select(depot, App.Node(depot, "Y"));
            // No answer is armed, so this paste within the same record must run without a modal
            // question.
            App.Click(depot, "pasteButton");

            Assert.Empty(Placed(x));
            // The same id now sits in Y, so the document was moved and not copied.
            Assert.Equal(new[] { doc.Id + "a.txt" }, Placed(y));
            Assert.Empty(App.Children(depot, App.Node(depot, "X")));
            Assert.Equal(new[] { "a" }, App.Children(depot, App.Node(depot, "Y")));
        }

        [Fact]
        public void PastingACopyUnderAnotherRecordLinksTheDocument()
        {
            var depot = App.Start();
            Show(Record(out var x, out var y, out var doc));
            App.Select(depot, App.Node(depot, "a"));
            App.Click(depot, "copyButton");
            var letters = PasteUnderAnotherRecord(depot);

            Assert.Equal(new[] { "a" }, App.Children(depot, App.Node(depot, "Letters")));
            Assert.Equal(new[] { doc.Id + "a.txt" }, Placed(x));
            // Both folders hold the same id and name: one document shared by two records, not a
            // copy.
            Assert.Equal(new[] { doc.Id + "a.txt" }, Placed(letters));
        }

        [Fact]
        public void DocumentsDraggedOutOfTheTreeArePastedUnderAnotherRecordAsLinks()
        {
            var depot = App.Start();
            Entity bob = Record(out var x, out var y, out var doc);
            var second = App.AddDocument(bob, y, "b.txt", "beta");
            Show(bob);
            // Two documents and the folder X are selected; only the documents are expected to
            // arrive under the other record.
            App.Select(depot, App.Node(depot, "a"), App.Node(depot, "b"), App.Node(depot, "X"));
            // The drag leaves the tree.
            typeof(Control).GetMethod("OnDragLeave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(depot.TreeList, new object[] { System.EventArgs.Empty });
            App.Pump();
            var letters = PasteUnderAnotherRecord(depot);

            // Both sides are sorted, since the test does not fix the order in which the folder's
            // items come back.
            Assert.Equal(new[] { doc.Id + "a.txt", second.Id + "b.txt" }.OrderBy(p => p), Placed(letters).OrderBy(p => p));
            Assert.Equal(new[] { doc.Id + "a.txt" }, Placed(x));
            Assert.Equal(new[] { second.Id + "b.txt" }, Placed(y));
        }
    }
}
