/*
 * Checks three depot functions: zipping the selected folder, adding folders for document
 * categories the record lacks, and the buttons that open preferences and the side panels for files
 * and attachments. Each test starts the depot fresh and builds what it needs on the server. It
 * then either clicks the bar item's link or, where the command sits behind a licence check, calls
 * its handler.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using DepotHost;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace Depot.Tests
{
    public class DepotFunctionTests
    {
        [Fact]
        public void TheZipHoldsTheSelectionUnderItsFolderPaths()
        {
            var depot = App.Start();
            Entity record = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            var x = App.AddFolder(record, App.Root(record), "X");
            App.AddDocument(record, x, "a.txt", "alpha");
            // Z is made inside X, so b.txt lies two levels down; c.txt sits in the root, outside
            // the selection.
            App.AddDocument(record, App.AddFolder(record, x, "Z"), "b.txt", "beta");
            App.AddDocument(record, App.Root(record), "c.txt", "gamma");
            Host.ShowRecord(record);
            App.Pump(1500);
            App.Select(depot, App.Node(depot, "X"));

            // The zip command sits behind the ScanFull licence check: its handler is called.
            App.Answer(DialogResult.OK);
            App.Call(depot, "CompressSelection");
            App.Pump();

            // Single requires the depot path to hold exactly one file, the zip named after the
            // record.
            string zip = Directory.GetFiles(Global.MyDepotPath, "*", SearchOption.AllDirectories).Single();
            Assert.Equal("Bob Jones.zip", Path.GetFileName(zip));
            using (var archive = new ZipArchive(File.OpenRead(zip)))
            {
                // The root folder is named by the language key the query gives it.
                Assert.Equal(new[] { "OfflineDocumentDepot/X/Z/b.txt", "OfflineDocumentDepot/X/a.txt" }, archive.Entries.Select(en => en.FullName).OrderBy(n => n, System.StringComparer.Ordinal));
                Assert.Equal("beta", new StreamReader(archive.Entries.First(en => en.Name == "b.txt").Open()).ReadToEnd());
            }
        }

        [Fact]
        public void CategorySyncAddsOnlyTheMissingFolders()
        {
            var depot = App.Start();
            Entity record = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            App.AddFolder(record, App.Root(record), "Contracts");
            // Contracts already exists as a folder; Invoices is a category whose child 2024 is
            // made by passing the parent id that the inner call returns.
            Host.Server.AddDocumentCategory("Contracts", 0);
            Host.Server.AddDocumentCategory("2024", 0, Host.Server.AddDocumentCategory("Invoices", 0));
            Host.ShowRecord(record);
            App.Pump(1500);

            App.Click(depot, "syncCategoryFoldersButton");

            var root = depot.TreeList.Nodes.Single();
            // Contracts is not doubled and Invoices with 2024 below it is added, in the tree and
            // on the server alike.
            Assert.Equal(new[] { "Contracts", "Invoices" }, App.Children(depot, root));
            Assert.Equal(new[] { "2024" }, App.Children(depot, App.Node(depot, "Invoices")));
            var folders = Host.Server.FolderDB.FoldersFromParentId(App.Root(record).FolderId);
            Assert.Equal(new[] { "Contracts", "Invoices" }, folders.Select(f => f.Name).OrderBy(n => n));
            Assert.Equal(new[] { "2024" }, Host.Server.FolderDB.FoldersFromParentId(folders.Single(f => f.Name == "Invoices").FolderId).Select(f => f.Name));
        }

        [Fact]
        public void PreferencesAndTheSideViewsShowWhatTheyAreAskedFor()
        {
            var depot = App.Start();
            App.Click(depot, "preferencesButton");
            var preferences = (Form)ModuleInfoCollection.InstanceOf()["Documents.Preference.Modules.ctrlDocumentPreference"].PrimaryModule;
            Assert.True(preferences.Visible);
            Assert.Equal("SelectPreference Depot", preferences.Controls[0].Text);

            var panel = App.Field<Control>(depot, "m_pnlLocalFiles");
            App.Click(depot, "viewFilesButton");
            Assert.True(panel.Visible);
            // The inner control's text tells which view the panel shows, files or attachments.
            Assert.Equal("ViewFile", panel.Controls[0].Controls[0].Text);
            App.Click(depot, "viewAttachmentsButton");
            Assert.Equal("ViewAttachment", panel.Controls[0].Controls[0].Text);
            // Opening the attachments view releases the files button, so only one view button is
            // down.
            Assert.False(App.Field<DevExpress.XtraBars.BarButtonItem>(depot, "viewFilesButton").Down);
            App.Click(depot, "viewAttachmentsButton");
            // A second click on the open view's button hides the panel.
            Assert.False(panel.Visible);
        }
    }
}
