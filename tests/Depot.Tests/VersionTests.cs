using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DepotHost;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using PELDEBEX.Client.Document.Depot;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;
using Xunit;
using Version = PELDEBEX.ServerCluster.Document.Version;

namespace Depot.Tests
{
    /// <summary>
    /// Check-out, check-in, revert and version history sit behind the licence check (refused): each
    /// job calls the handler its hidden item runs, on the document a user selected.
    /// </summary>
    public class VersionTests
    {
        [Fact]
        public void TheLicenceKeepsTheItemsHidden()
        {
            var depot = Open(out _);
            Assert.False(App.IsShown(depot, "checkOutButton") || App.IsShown(depot, "versionHistoryButton"));
            CheckOut(depot);
            Assert.False(App.IsShown(depot, "checkInButton") || App.IsShown(depot, "revertButton"));
        }

        [Fact]
        public void ACheckInMakesAVersionWithTheLabelAndCommentOrKeepsTheCount()
        {
            var depot = Open(out var offer);
            File.WriteAllText(CheckOut(depot), "two");
            Assert.Equal(Host.Server.LoginUserId, Host.Server.DocumentDB.Load(offer.Id).CheckoutUserId);
            CheckIn(depot, "2.0");
            Version latest = Host.Server.VersionDB.GetAllVersions(offer.Id).Last();
            Assert.Equal(new[] { "1", "2.0" }, Host.Server.VersionDB.GetAllVersions(offer.Id).Select(v => v.Label));
            Assert.Equal("<p>New prices</p>", File.ReadAllText(Host.Server.CommentDB.GetCommentFile(latest.CommentId)));
            Assert.Equal("two", Content(offer));
            Assert.Equal(Guid.Empty, Host.Server.DocumentDB.Load(offer.Id).CheckoutUserId);

            // Without a new version the edit goes into the latest one, under its label and comment.
            File.WriteAllText(CheckOut(depot), "three");
            CheckIn(depot, null);
            Assert.Equal(new[] { "1", "2.0" }, Host.Server.VersionDB.GetAllVersions(offer.Id).Select(v => v.Label));
            Assert.Equal(latest.CommentId, Host.Server.VersionDB.GetAllVersions(offer.Id).Last().CommentId);
            Assert.Equal("three", Content(offer));
        }

        [Fact]
        public void ARevertEndsTheCheckOutAndDropsTheLocalCopy()
        {
            var depot = Open(out var offer);
            File.WriteAllText(CheckOut(depot), "draft");
            App.Answer(DialogResult.Yes);
            Run(depot, "RevertItems");

            Assert.Equal(Guid.Empty, Host.Server.DocumentDB.Load(offer.Id).CheckoutUserId);
            Assert.Equal(Guid.Empty, depot.TreeList.FindArgs(App.Node(depot, "offer")).Document.CheckoutUserId);
            Assert.Equal("one", Content(offer));
            // The next check-out makes a new copy of the server's content: the draft is not taken up again.
            Assert.Equal("one", File.ReadAllText(CheckOut(depot)));
        }

        [Fact]
        public void VersionHistoryListsTheVersionsOpensAnOldOneAndRestoresIt()
        {
            var depot = Open(out var offer);
            File.WriteAllText(CheckOut(depot), "two");
            CheckIn(depot, "2.0");

            string[] labels = null, afterRestore = null;
            string comment = null;
            OnDialog(dialog =>
            {
                var list = App.Field<TreeList>(dialog, "m_lvwVersion");
                App.Pump(500);
                labels = list.Nodes.Select(n => ((Version)n.Tag).Label).ToArray();
                comment = App.Find<TextBox>(dialog, "m_txtComments").Text;
                list.Selection.Clear();
                list.Selection.Add(list.Nodes[0]);
                AnswerOver(dialog, DialogResult.OK, 1); // no program opens the copy under Mono
                Press(dialog, "m_BarButtonItem_view");
                AnswerOver(dialog, DialogResult.Yes, 2);
                Press(dialog, "m_BarButtonItem_syncVersion");
                afterRestore = list.Nodes.Select(n => n.GetValue(list.Columns[5]) + ((Version)n.Tag).Label).ToArray();
                dialog.Close();
            });
            Run(depot, "ShowVersionHistory");

            Assert.Equal(new[] { "1", "2.0" }, labels);
            Assert.Equal("<p>New prices</p>", comment);
            string opened = Directory.GetFiles(Global.TempPath, "offer.txt", SearchOption.AllDirectories).Single();
            Assert.Equal("one", File.ReadAllText(opened));
            Assert.True(File.GetAttributes(opened).HasFlag(FileAttributes.ReadOnly));
            Assert.Equal(new[] { "*1", "2.0" }, afterRestore);
            Assert.Equal("one", Content(offer));
        }

        [Fact]
        public void ARestoreTheServerRefusesIsToldAsFailed()
        {
            var depot = Open(out var offer);
            // Another user checks a new version in meanwhile, so the depot's item is no longer the latest.
            Host.Server.DocumentDB.CheckOut(offer);
            Host.Server.DocumentDB.CheckIn(Host.Server.AddUser("Carl"), new PELDEBEX.ServerCluster.Document.VersionRequest { DocumentId = offer.Id, VersionLabel = "2.0", CreateNewVersion = true });
            Guid latest = Host.Server.DocumentDB.Load(offer.Id).VersionId;

            string caption = null;
            OnDialog(dialog =>
            {
                var list = App.Field<TreeList>(dialog, "m_lvwVersion");
                list.Selection.Clear();
                list.Selection.Add(list.Nodes[0]);
                OnDialog(confirm =>
                {
                    confirm.DialogResult = DialogResult.Yes;
                    OnDialog(result => { caption = result.Text; result.DialogResult = DialogResult.OK; }, dialog);
                }, dialog);
                Press(dialog, "m_BarButtonItem_syncVersion");
                dialog.Close();
            });
            Run(depot, "ShowVersionHistory");

            Assert.Equal(latest, Host.Server.DocumentDB.Load(offer.Id).VersionId);
            Assert.Equal("IDS_ERROR_OCCURED_WHILE_PROCESSING", caption);
        }

        [Fact]
        public void ClosingTheHistoryWhileACommentLoadsLeavesTheProgramRunning()
        {
            var depot = Open(out _);
            File.WriteAllText(CheckOut(depot), "two");
            CheckIn(depot, "2.0");
            Exception crash = null;
            UnhandledExceptionEventHandler onCrash = (sender, e) => crash = (Exception)e.ExceptionObject;
            AppDomain.CurrentDomain.UnhandledException += onCrash;

            OnDialog(dialog =>
            {
                var list = App.Field<TreeList>(dialog, "m_lvwVersion");
                App.Pump(500);
                list.Selection.Clear();
                list.Selection.Add(list.Nodes[1]); // the version with a comment, then the window closed at once
                dialog.Close();
            });
            Run(depot, "ShowVersionHistory");
            App.Pump(1000);
            AppDomain.CurrentDomain.UnhandledException -= onCrash;

            Assert.Null(crash);
        }

        [Fact]
        public void AnEditToTheWatchedCopyMarksTheItemModifiedAfterAnotherDepotClosed()
        {
            // A new watch manager, as in a new process (each App.Start sets new paths).
            typeof(DocumentWatchManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var depot = Open(out _);
            // The folder picker holds a depot of its own.
            ((Form)ModuleInfoCollection.InstanceOf()[Host.FolderPickerModule].CreateModule(Host.MainWindow)).Dispose();
            string copy = CheckOut(depot);
            App.Pump(1000);
            Assert.False(depot.TreeList.FindArgs(App.Node(depot, "offer")).IfModified); // the download is no edit

            File.AppendAllText(copy, " edited");
            App.Pump(1000);
            Assert.True(depot.TreeList.FindArgs(App.Node(depot, "offer")).IfModified);

            // The tree loaded anew takes the state from the watch manager.
            Entity bob = depot.TreeList.FindArgs(App.Node(depot, "offer")).EntityOwner;
            Host.ShowRecord(Host.Record);
            App.Pump(1500);
            Host.ShowRecord(bob);
            App.Pump(1500);
            Assert.True(depot.TreeList.FindArgs(App.Node(depot, "offer")).IfModified);
        }

        private static CtrlDocumentDepot Open(out PELDEBEX.ServerCluster.Document.Document offer)
        {
            var depot = App.Start();
            Entity bob = Host.Server.AddRecord(EntityType.Contact, "Bob Jones");
            offer = App.AddDocument(bob, App.Root(bob), "offer.txt", "one");
            Host.ShowRecord(bob);
            App.Pump(1500);
            App.Select(depot, App.Node(depot, "offer"));
            return depot;
        }

        private static Exception s_error;

        private static void Run(CtrlDocumentDepot depot, string handler)
        {
            s_error = null;
            App.Call(depot, handler);
            App.Pump();
            Assert.Null(s_error);
        }

        /// <summary>
        /// Once a dialog (over the given one, if any) is up, the user acts on it; unlike App.Answer's
        /// fill, the act may open further dialogs without being run again for them.
        /// </summary>
        private static void OnDialog(Action<Form> user, Form over = null)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f != over && f.DialogResult == DialogResult.None);
                if (dialog == null)
                {
                    return;
                }
                timer.Dispose();
                try
                {
                    user(dialog);
                }
                catch (Exception ex)
                {
                    s_error = ex;
                    dialog.Close();
                }
            };
            timer.Start();
        }

        /// <summary>Answers the next message boxes that open over the dialog (not the dialog itself).</summary>
        private static void AnswerOver(Form dialog, DialogResult result, int count)
        {
            OnDialog(box =>
            {
                box.DialogResult = result;
                if (count > 1)
                {
                    AnswerOver(dialog, result, count - 1);
                }
            }, dialog);
        }

        /// <summary>Checks the selected document out; returns the new local copy.</summary>
        private static string CheckOut(CtrlDocumentDepot depot)
        {
            string[] before = Directory.GetFiles(Global.DocumentWatcherPath, "*", SearchOption.AllDirectories);
            App.Answer(DialogResult.OK); // the copy is made and watched; no program opens it under Mono
            Run(depot, "CheckOutItems");
            return Directory.GetFiles(Global.DocumentWatcherPath, "*", SearchOption.AllDirectories).Except(before).Single();
        }

        /// <summary>Checks the selected document in, with a new version of the label, or without one when null.</summary>
        private static void CheckIn(CtrlDocumentDepot depot, string label)
        {
            OnDialog(dialog =>
            {
                App.Find<ComboBox>(dialog, "m_txtVersionLabel").Text = label;
                App.Find<TextBox>(dialog, "m_ctrlHtmlEditor").Text = "<p>New prices</p>";
                App.Find<CheckBox>(dialog, "m_chkSkipVersion").Checked = label == null;
                if (label == null)
                {
                    AnswerOver(dialog, DialogResult.OK, 1); // confirms the skipped version
                }
                App.Find<Button>(dialog, "m_cmdOK").PerformClick();
            });
            Run(depot, "CheckInSelectedDocuments");
        }

        private static void Press(Form dialog, string item)
        {
            BarItem barItem = App.Field<BarItem>(dialog, item);
            dialog.Controls.OfType<ToolStrip>().SelectMany(bar => bar.Items.Cast<ToolStripItem>()).Single(l => l.Tag == barItem && l.Available).PerformClick();
            App.Pump();
        }

        private static string Content(PELDEBEX.ServerCluster.Document.Document document)
        {
            return File.ReadAllText(Host.Server.DocumentDB.Read(Host.Server.LoginUserId, document.Id).TempLoc);
        }
    }
}
