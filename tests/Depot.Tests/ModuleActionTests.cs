/*
 * Drives the depot as another module would, through PerformAction and module events named by
 * string-table keys. It then checks documents on the server and names in the tree. Several tests
 * first put a second record's document on offer with BobsOffer. BobsOffer selects that document in
 * the depot, clicks the copy button, shows the host record again and returns the drag item the
 * depot holds. Documents lists a folder's entries as name plus id. Equal lists therefore mean the
 * very same documents, not copies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DepotHost;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.DragDrop;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.DragDrop;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Framework.Synchronization.EventArgs;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Relation;
using Xunit;

namespace Depot.Tests
{
    /// <summary>The depot's module actions and events, performed as another module of the client would.</summary>
    public class ModuleActionTests
    {
        /// <summary>
        /// Action and event names are looked up in the string table by number.
        /// </summary>
        private static string Key(int n) => StringResources.StringTable.GetString(n);

        private static string[] Documents(Entity record, PELDEBEX.ServerCluster.Document.FolderShort folder = null)
        {
            // Each entry is the name, a space, then the id, such as "offer.pdf" followed by the
            // document's Guid. A null folder means the record's root.
            return Host.Server.FolderDB.DocumentItemsFromFolderId((folder ?? App.Root(record)).FolderId).Select(d => d.Name + " " + d.Id).ToArray();
        }

        /// <summary>Bob's document, as the depot that shows Bob copies it (which downloads it); the depot then shows Ann again.</summary>
        private static DragItem<DepotItem> BobsOffer(CtrlDocumentDepot depot, out Entity bob)
        {
            bob = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            App.AddDocument(bob, App.Root(bob), "offer.pdf", "offer");
            Host.ShowRecord(bob);
            App.Pump(1500);
            App.Select(depot, App.Node(depot, "offer"));
            App.Click(depot, "copyButton");
            // The host record is shown again, so the drop target is its tree; the copied item is
            // read back afterwards.
            Host.ShowRecord(Host.Record);
            App.Pump(1500);
            return (DragItem<DepotItem>)Facade.GetDragItem(depot.TreeList, null);
        }

        [Theory]
        [InlineData(3306, true, false)] // copy: a new document, Bob keeps his
        [InlineData(3404, true, true)]  // link: one document in both depots
        [InlineData(3492, false, true)] // move: the document leaves Bob for Ann
        public void CopyLinkAndMoveBringAnotherRecordsDocument(int action, bool bobKeepsIt, bool sameDocument)
        {
            var depot = App.Start();
            var offer = BobsOffer(depot, out Entity bob);
            // The snapshot holds Bob's one entry: offer.pdf with its id.
            string[] before = Documents(bob);

            var answered = App.Answer(DialogResult.Yes);
            Host.Depot.PerformAction(Key(action), Host.MainWindow,
                new AssociateEventArgs(offer, new EntityItem(Host.Record), Host.Record.Name, App.Root(Host.Record), depot.TreeList.Nodes[0]));
            App.Pump(1500);

            // App.Answer's function reports what was answered. A non-empty result means a
            // confirmation came up.
            Assert.NotEmpty(answered());
            // Take the move, 3492: Bob's list becomes empty, and the host's single entry equals
            // the snapshot, id included. For the copy, 3306, the name matches but the id differs,
            // so SequenceEqual is false.
            Assert.Equal(bobKeepsIt ? before : new string[0], Documents(bob));
            Assert.Equal(sameDocument, Documents(Host.Record).SequenceEqual(before));
            Assert.Equal("offer.pdf", Documents(Host.Record).Single().Split(' ')[0]);
            Assert.Equal(new[] { "offer" }, App.Children(depot, depot.TreeList.Nodes[0]));
        }

        [Fact]
        public void AssociateUploadsFiles()
        {
            var depot = App.Start();
            string file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "notes.txt");
            File.WriteAllText(file, "notes");

            var answered = App.Answer(DialogResult.Yes);
            Host.Depot.PerformAction(Key(3208), Host.MainWindow,
                new AssociateEventArgs(new[] { file }, new EntityItem(Host.Record), Host.Record.Name, App.Root(Host.Record), depot.TreeList.Nodes[0]));
            App.Pump(1500);

            Assert.NotEmpty(answered());
            Assert.Equal("notes.txt", Documents(Host.Record).Single().Split(' ')[0]);
            Assert.Equal(new[] { "notes" }, App.Children(depot, depot.TreeList.Nodes[0]));
        }

        [Fact]
        public void AssociatingAnotherRecordsDocumentLinksItWhenLinkIsPicked()
        {
            var depot = App.Start();
            var offer = BobsOffer(depot, out Entity bob);
            string[] before = Documents(bob);

            // The drop option asks copy or link; then the association is confirmed.
            var answered = App.Answer(DialogResult.Yes, dialog =>
            {
                // Only the drop-option dialog gets the Link click. Any other dialog just takes the
                // Yes answer.
                if (dialog is FrmDropOption)
                {
                    App.Find<Button>(dialog, "btnLink").PerformClick();
                }
            }, 2);
            Host.Depot.PerformAction(Key(3208), Host.MainWindow,
                new AssociateEventArgs(offer, new EntityItem(Host.Record), Host.Record.Name, App.Root(Host.Record), depot.TreeList.Nodes[0]));
            App.Pump(1500);

            // Both roots equal the snapshot, so one document with the same id now sits in both.
            Assert.Contains("ACTION_DROP", answered());
            Assert.Equal(before, Documents(bob));
            Assert.Equal(before, Documents(Host.Record));
            Assert.Equal(new[] { "offer" }, App.Children(depot, depot.TreeList.Nodes[0]));
        }

        [Fact]
        public void RefreshShowsTheNewRecordAndASyncReloads()
        {
            var depot = App.Start();
            Entity bob = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            App.AddFolder(bob, App.Root(bob), "Letters");

            // With Bob as its argument, action 3114 makes the tree show Bob's record: a single
            // root whose only child is Letters.
            Host.Depot.PerformAction(Key(3114), Host.MainWindow, new MultiEntityArgs(new EntityItem(bob)));
            App.Pump(1500);
            Assert.Equal(new[] { "Letters" }, App.Children(depot, depot.TreeList.Nodes.Single()));

            var cv = App.AddDocument(bob, App.Root(bob), "cv.docx", "cv");
            // The sync record relates Bob's contact to the new document. Raising event 3668 with
            // it is expected to reload the tree, so cv appears before Letters.
            var record = new ItemSyncRecord { ItemType = ItemType.Document, ItemRelations = new[] { new ItemRelation(EntityType.Contact, bob.Id, ItemType.Document, cv.Id) } };
            ModuleInfoCollection.DefaultModule.RaiseSupportedEvent(Key(3668), this, new SyncEventArgs(record));
            App.Pump(1500);
            Assert.Equal(new[] { "cv", "Letters" }, App.Children(depot, depot.TreeList.Nodes.Single()));

            // After an empty selection a sync has nothing to reload and tells of no failure.
            Host.Depot.PerformAction(Key(3026), Host.MainWindow, new MultiEntityArgs());
            // A 50 ms timer records the caption of every modal form and closes it with OK. A
            // failure message therefore cannot block the pump and still fails the test.
            var shown = new List<string>();
            using (var timer = new Timer { Interval = 50, Enabled = true })
            {
                timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => { shown.Add(f.Text); f.DialogResult = DialogResult.OK; });
                ModuleInfoCollection.DefaultModule.RaiseSupportedEvent(Key(3668), this, new SyncEventArgs(record));
                App.Pump(500);
            }
            Assert.Empty(shown);
        }

        [Fact]
        public void FolderPickerCarriesTheItemIntoThePickedFolder()
        {
            var depot = App.Start();
            // Contracts is added before BobsOffer so that it is already in the host record's tree.
            var contracts = App.AddFolder(Host.Record, App.Root(Host.Record), "Contracts");
            var offer = BobsOffer(depot, out Entity bob);

            // The picker gets action 3404 with no folder or node, so the target is left to the
            // picker.
            var picker = (Form)ModuleInfoCollection.InstanceOf()[Host.FolderPickerModule].CreateModule(Host.MainWindow);
            ((IModule)picker).PerformAction(Key(3404), Host.MainWindow, new AssociateEventArgs(offer, new EntityItem(Host.Record), Host.Record.Name, null, null));
            // This is set inside the dialog callback. If the callback never runs, calling
            // answered() below throws.
            Func<string> answered = null;
            App.Answer(DialogResult.OK, dialog =>
            {
                // The picker's own depot, held in its field module, selects Contracts. A Yes
                // answer is armed for the following confirmation, then OK is clicked.
                var inner = App.Field<CtrlDocumentDepot>(picker, "module");
                App.Select(inner, App.Node(inner, "Contracts"));
                answered = App.Answer(DialogResult.Yes);
                App.Field<Button>(picker, "m_btnOK").PerformClick();
            });
            picker.ShowDialog(Host.MainWindow);
            App.Pump(1500);

            Assert.NotEmpty(answered());
            // Equal name-and-id lists show that Bob's document itself, not a copy, now sits in
            // Contracts.
            Assert.Equal(Documents(bob), Documents(Host.Record, contracts));
            Assert.Equal(new[] { "offer" }, App.Children(depot, App.Node(depot, "Contracts")));
        }
    }
}
