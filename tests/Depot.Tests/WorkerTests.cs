using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using DepotHost;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Framework.Documents.DocumentDepot.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Object;
using Xunit;

namespace Depot.Tests
{
    public class WorkerTests
    {
        [Fact]
        public void ACheckedOutDocumentEditedOnDiskIsReportedModified()
        {
            // The watch manager is made once a process, but each App.Start sets new paths: a new
            // one, as in a new process.
            typeof(DocumentWatchManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var depot = App.Start();
            Entity record = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            var document = App.AddDocument(record, App.Root(record), "watched.txt", "draft");

            // As CheckOutWorker does; Mono has no program to open the local copy with.
            Host.Server.DocumentDB.CheckOut(document);
            try
            {
                DocumentWatchManager.Instance.OpenDocument(document.Id, true, Host.Server.DocumentDB);
            }
            catch (Win32Exception)
            {
            }
            App.Pump(500); // Mono's watcher takes up the copy's new folder a moment after it is made
            File.AppendAllText(Directory.GetFiles(Global.DocumentWatcherPath, "watched.txt", SearchOption.AllDirectories).Single(), " edited");
            App.Pump(1000);

            Host.ShowRecord(record);
            App.Pump(1500);
            Assert.True(Args(depot, "watched").IfModified);
        }

        [Fact]
        public void AZipHoldsTheSelectedDocumentsUnderTheirFolderPaths()
        {
            var depot = App.Start();
            Entity record = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            App.AddDocument(record, App.Root(record), "cv.txt", "cv");
            App.AddDocument(record, App.AddFolder(record, App.Root(record), "Contracts"), "offer.txt", "offer");
            Host.ShowRecord(record);
            App.Pump(1500);

            var items = new List<CompressItem> { new CompressItem("Bob", Args(depot, "cv")), new CompressItem(Path.Combine("Bob", "Contracts"), Args(depot, "offer")) };
            var worker = (AsyncWorker<IList<CompressItem>, string>)Activator.CreateInstance(typeof(CompressItem).Assembly.GetType("Compression.ZipWorker"), Host.Server.DocumentDB);
            using (ZipArchive zip = ZipFile.OpenRead(worker.Run(items, true, true, Host.MainWindow)))
            {
                Assert.Equal(new[] { "Bob/Contracts/offer.txt", "Bob/cv.txt" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n));
                Assert.Equal("offer", new StreamReader(zip.GetEntry("Bob/Contracts/offer.txt").Open()).ReadToEnd());
            }
        }

        [Fact]
        public void ADownloadIsNamedAfterTheDocument()
        {
            var depot = App.Start();
            Entity record = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            App.AddDocument(record, App.Root(record), "Offer 2024.pdf", "offer");
            Host.ShowRecord(record);
            App.Pump(1500);

            var items = new List<DepotItem> { Args(depot, "Offer 2024") };
            string file = new DownloadWorker(depot.TreeList).Run(items, true, true, Host.MainWindow)[0].BinaryFilePath;
            Assert.Equal("Offer 2024.pdf", Path.GetFileName(file));
            Assert.Equal("offer", File.ReadAllText(file));
        }

        private static DepotItem Args(CtrlDocumentDepot depot, string text)
        {
            return depot.TreeList.FindArgs(App.Node(depot, text));
        }
    }
}
