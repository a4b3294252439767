/*
 * Shows records in the depot and checks the tree against what was stored on the server. Folders
 * and documents appear under a single root node with names shown without extensions, and a
 * checked-out document carries an image in its State column. After a query for a record the server
 * lacks fails with a message, the next record still loads.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DepotHost;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace Depot.Tests
{
    public class BrowseTests
    {
        [Fact]
        public void ShowsTheRecordsFoldersAndDocumentsWithTheirMarks()
        {
            var depot = App.Start();
            Entity record = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            var contracts = App.AddFolder(record, App.Root(record), "Contracts");
            App.AddDocument(record, contracts, "offer.pdf", "offer");
            var checkedOut = App.AddDocument(record, App.Root(record), "cv.docx", "cv");
            // Checking out cv.docx gives it a mark; offer is left as it is for contrast.
            Host.Server.DocumentDB.CheckOut(checkedOut);

            Host.ShowRecord(record);
            App.Pump(1500);

            var root = depot.TreeList.Nodes.Single();
            Assert.Equal(new[] { "Contracts", "cv" }, App.Children(depot, root));
            Assert.Equal(new[] { "offer" }, App.Children(depot, App.Node(depot, "Contracts")));
            var cv = App.Node(depot, "cv");
            // Only the checked-out document holds an image in the State column; offer must hold
            // none.
            Assert.IsAssignableFrom<Image>(cv.GetValue(depot.TreeList.Columns[Constants.Columns.State]));
            Assert.Equal("offer", App.Node(depot, "offer").GetValue(depot.TreeList.Columns[Constants.Columns.Name]));
            Assert.Null(App.Node(depot, "offer").GetValue(depot.TreeList.Columns[Constants.Columns.State]));
        }

        [Fact]
        public void ShowsTheNextRecordAfterAQueryFailed()
        {
            var depot = App.Start();
            Entity other = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            App.AddFolder(other, App.Root(other), "Letters");
            string select = StringResources.StringTable.GetString(3026);

            // The second selection runs in the background; a record the server does not know fails it.
            var answered = App.Answer(DialogResult.OK);
            // A new Guid names a record never added to the server, so the query fails and the
            // armed timer closes its message.
            depot.PerformAction(select, Host.MainWindow, new MultiEntityArgs(new EntityItem(new Entity { Id = System.Guid.NewGuid(), EntityType = EntityType.Contact })));
            App.Pump(1500);
            // answered() gives the texts of the dialogs closed, which must hold the error
            // caption's key.
            Assert.Contains("DepotQueryDocumentErrorCaption", answered());

            depot.PerformAction(select, Host.MainWindow, new MultiEntityArgs(new EntityItem(other)));
            App.Pump(1500);
            // The tree holds only the second record's folder, so the failed query did not block
            // the next one.
            Assert.Equal(new[] { "Letters" }, App.Children(depot, depot.TreeList.Nodes.Single()));
        }
    }
}
