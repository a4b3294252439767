/*
 * Drives the depot's document commands: new folder, rename, upload, save as, open, edit and
 * delete. Each is run by clicking its bar item or, where it sits behind a licence check, by
 * calling its handler. Show starts the depot with a contact whose root folder holds the named
 * documents and waits for the tree, and NewFolder gives a fresh temp directory. Dialogs are
 * answered by timers armed before the step that opens them, file dialogs are filled by typing
 * paths into their name box, and results are checked in the tree and on the server.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DepotHost;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace Depot.Tests
{
    public class DocumentCommandTests
    {
        private static CtrlDocumentDepot Show(out Entity record, params string[] documents)
        {
            var depot = App.Start();
            record = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            foreach (string name in documents)
            {
                // Content is the name plus " text", so offer.pdf holds "offer.pdf text", which the
                // save and open tests compare against.
                App.AddDocument(record, App.Root(record), name, name + " text");
            }
            Host.ShowRecord(record);
            App.Pump(1500);
            return depot;
        }

        private static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        [Fact]
        public void NewFolderAppearsUnderTheSelectedNodeAndInTheServer()
        {
            var depot = App.Start();
            var root = depot.TreeList.Nodes.Single();
            // The root node is selected so the new folder is made under it.
            App.Select(depot, root);

            App.Click(depot, "newFolderButton");
            // New folder leaves an editor open in the tree; setting its text and closing it
            // commits the name.
            depot.TreeList.ActiveEditor.Text = "Letters";
            depot.TreeList.CloseEditor();

            Assert.Equal(new[] { "Letters" }, App.Children(depot, root));
            // The server's root folder of the started record must hold exactly this one folder.
            Assert.Equal("Letters", Host.Server.FolderDB.FoldersFromParentId(App.Root(Host.Record).FolderId).Single().Name);
        }

        [Fact]
        public void RenameReachesTheServerAndAnExistingNameIsRefused()
        {
            var depot = Show(out Entity record, "offer.pdf", "cv.pdf");
            // The id is taken before the renames so the server can be asked by it afterwards.
            Guid offer = depot.TreeList.FindArgs(App.Node(depot, "offer")).Document.Id;

            foreach (string name in new[] { "contract", "cv" })
            {
                // The first pass renames offer to contract; the second tries to rename that same
                // node to cv, a name the other document already has, which must be refused.
                App.Select(depot, App.Node(depot, name == "cv" ? "contract" : "offer"));
                App.Click(depot, "renameButton");
                depot.TreeList.ActiveEditor.Text = name;
                depot.TreeList.CloseEditor();
            }

            // The extension is kept: the typed name contract becomes contract.pdf on the server.
            Assert.Equal("contract.pdf", Host.Server.DocumentDB.Load(offer).Name);
            // Two distinct names remain, so the clash did not rename contract to cv.
            Assert.Equal(new[] { "contract", "cv" }, App.Children(depot, depot.TreeList.Nodes.Single()));
        }

        [Fact]
        public void ARenameTheServerRefusesLeavesTheOldName()
        {
            var depot = Show(out Entity record, "offer.pdf");
            var offer = depot.TreeList.FindArgs(App.Node(depot, "offer"));
            // The document is deleted on the server while the tree still shows it, so the coming
            // rename fails.
            Host.Server.DocumentDB.Delete(Global.LoginUserId, offer.Document.Id, offer.Folder.FolderId);

            App.Select(depot, App.Node(depot, "offer"));
            App.Click(depot, "renameButton");
            // Armed after the click, since the click only opens the editor; the message of the
            // failed rename comes when the editor closes.
            App.Answer(DialogResult.OK);
            depot.TreeList.ActiveEditor.Text = "contract";
            depot.TreeList.CloseEditor();

            // The node's own document object keeps the old name after the refusal.
            Assert.Equal("offer.pdf", offer.Document.Name);
            Assert.Equal(new[] { "offer" }, App.Children(depot, depot.TreeList.Nodes.Single()));
        }

        [Fact]
        public void TwoUploadedFilesBecomeTwoDocumentsOfTheRecord()
        {
            var depot = App.Start();
            // Each file sits in its own temp folder and holds its own path as content.
            string[] files = { Path.Combine(NewFolder(), "a.txt"), Path.Combine(NewFolder(), "b.txt") };
            files.ToList().ForEach(f => File.WriteAllText(f, f));
            App.Select(depot, depot.TreeList.Nodes.Single());

            App.Answer(DialogResult.OK, dialog =>
            {
                App.TypeFileNames(dialog, files);
                // Armed from inside the first answer, so it catches the Yes question that follows
                // the file dialog, not the file dialog itself.
                App.Answer(DialogResult.Yes);
            });
            App.Click(depot, "uploadButton");
            // A longer pump lets the upload finish before the checks.
            App.Pump(1000);

            // The tree shows names without extensions while the server keeps them.
            Assert.Equal(new[] { "a", "b" }, App.Children(depot, depot.TreeList.Nodes.Single()));
            Assert.Equal(new[] { "a.txt", "b.txt" }, Host.Server.FolderDB.DocumentItemsFromFolderId(App.Root(Host.Record).FolderId).Select(d => d.Name).OrderBy(n => n));
        }

        [Fact]
        public void SaveAsWritesTheDocumentsBytesToTheChosenPath()
        {
            var depot = Show(out Entity record, "offer.pdf", "cv.pdf");
            string target = Path.Combine(NewFolder(), "copy.pdf");

            App.Select(depot, App.Node(depot, "offer"));
            App.Answer(DialogResult.OK, dialog => App.TypeFileNames(dialog, target));
            App.Click(depot, "saveAsButton");

            Assert.Equal("offer.pdf text", File.ReadAllText(target));

            // Saved again to the same path, the overwrite confirmed, it replaces the read-only copy.
            App.Select(depot, App.Node(depot, "cv"));
            App.Answer(DialogResult.OK, dialog => App.TypeFileNames(dialog, target));
            // The using block disposes this timer once the click returns, so it stops closing
            // message boxes for later steps.
            using (var boxes = new Timer { Interval = 50, Enabled = true })
            {
                // Confirms the overwrite, and closes a failure message should one come.
                boxes.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.DialogResult = DialogResult.OK);
                App.Click(depot, "saveAsButton");
            }

            // The second document's content is there, so the read-only file was replaced.
            Assert.Equal("cv.pdf text", File.ReadAllText(target));
        }

        [Fact]
        public void OpenMakesAReadOnlyLocalCopyAndShowsAnEmailInTheEmailEditor()
        {
            var depot = Show(out Entity record, "offer.pdf", "mail.eml");

            var offer = App.Node(depot, "offer");
            App.Select(depot, offer);
            App.Click(depot, "viewButton");
            App.Select(depot, App.Node(depot, "mail"));
            // The email is opened after the pdf; the check below expects it in the email editor.
            App.Click(depot, "viewButton");

            // The node's args give the path of the local copy that open made.
            string copy = depot.TreeList.FindArgs(offer).BinaryFilePath;
            Assert.Equal("offer.pdf", Path.GetFileName(copy));
            Assert.Equal("offer.pdf text", File.ReadAllText(copy));
            Assert.True(File.GetAttributes(copy).HasFlag(FileAttributes.ReadOnly));
            Assert.Equal("mail.eml text", Application.OpenForms.OfType<EmailEditor>().Single().Controls[0].Text);
        }

        [Fact]
        public void AFailedOpenTellsItsMessageUnderItsCaption()
        {
            var depot = Show(out Entity record, "offer.pdf");
            var offer = depot.TreeList.FindArgs(App.Node(depot, "offer"));
            Host.Server.DocumentDB.Delete(Global.LoginUserId, offer.Document.Id, offer.Folder.FolderId);

            App.Select(depot, App.Node(depot, "offer"));
            var answered = App.Answer(DialogResult.OK);
            App.Click(depot, "viewButton");

            // answered() joins the caption with the control texts, here the single button's OK.
            Assert.Equal("FailedToDeatchCaption OK", answered());
        }

        [Fact]
        public void EditBehindTheLicenceCheckOpensAWritableWatchedCopyOfACheckedOutDocument()
        {
            var depot = App.Start();
            // The document is checked out, then another record is shown and this one again, so the
            // tree reloads with the checkout.
            Host.Server.DocumentDB.CheckOut(App.AddDocument(Host.Record, App.Root(Host.Record), "offer.pdf", "offer text"));
            Host.ShowRecord(Host.Server.AddRecord(EntityType.Contact, "Bob Jones"));
            Host.ShowRecord(Host.Record);
            App.Pump(1500);
            App.Select(depot, App.Node(depot, "offer"));
            // The edit item is hidden, so its handler is called directly below.
            Assert.False(App.IsShown(depot, "editButton"));

            // No program opens the copy here: the worker tells so in a message.
            App.Answer(DialogResult.OK);
            App.Call(depot, "OpenSelectedItems");
            App.Pump();

            // The writable copy is looked up by name at any depth under the watcher path.
            string copy = Directory.GetFiles(Global.DocumentWatcherPath, "offer.pdf", SearchOption.AllDirectories).Single();
            Assert.Equal("offer text", File.ReadAllText(copy));
            // Unlike the copy that open makes, this one must not be read-only.
            Assert.False(File.GetAttributes(copy).HasFlag(FileAttributes.ReadOnly));
        }

        [Fact]
        public void EditingMoreThanThreeDocumentsAsksToOpenThem()
        {
            var depot = App.Start();
            foreach (string name in new[] { "a", "b", "c", "d" })
            {
                Host.Server.DocumentDB.CheckOut(App.AddDocument(Host.Record, App.Root(Host.Record), name + ".txt", name));
            }
            Host.ShowRecord(Host.Server.AddRecord(EntityType.Contact, "Bob Jones"));
            Host.ShowRecord(Host.Record);
            App.Pump(1500);
            // Four documents are selected, one more than the three that are opened without asking.
            App.Select(depot, App.Node(depot, "a"), App.Node(depot, "b"), App.Node(depot, "c"), App.Node(depot, "d"));

            string question = null;
            // Before answering No, the dialog's private msgbox_text is read to learn which
            // question was asked.
            App.Answer(DialogResult.No, dialog => question = App.Field<string>(dialog, "msgbox_text"));
            App.Call(depot, "OpenSelectedItems");

            Assert.Equal("Message.Depot.08", question);
        }

        [Theory]
        [InlineData(DialogResult.Yes, new string[0], 0)]
        [InlineData(DialogResult.No, new[] { "Contracts" }, 2)]
        public void DeleteRemovesAFolderWithItsDocumentsAfterTheConfirmation(DialogResult answer, string[] left, int documentsLeft)
        {
            var depot = App.Start();
            Entity record = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            var contracts = App.AddFolder(record, App.Root(record), "Contracts");
            App.AddDocument(record, contracts, "offer.pdf", "offer");
            App.AddDocument(record, contracts, "order.pdf", "order");
            Host.ShowRecord(record);
            App.Pump(1500);

            App.Select(depot, App.Node(depot, "Contracts"));
            // With Yes, two confirmations are answered and the folder goes with both documents;
            // with No, the first question ends the delete and all stays.
            App.Answer(answer, count: answer == DialogResult.Yes ? 2 : 1);
            App.Click(depot, "deleteButton");
            App.Pump(500);

            Assert.Equal(left, App.Children(depot, depot.TreeList.Nodes.Single()));
            Assert.Equal(left, Host.Server.FolderDB.FoldersFromParentId(App.Root(record).FolderId).Select(f => f.Name));
            // The folder's id is asked for even after deletion: with Yes it yields no documents,
            // with No both remain.
            Assert.Equal(documentsLeft, Host.Server.FolderDB.DocumentItemsFromFolderId(contracts.FolderId).Count);
        }
    }
}
