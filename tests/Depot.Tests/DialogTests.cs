using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DepotHost;
using PELDEBEX.Client.Document.Depot;
using Xunit;

namespace Depot.Tests
{
    public class DialogTests
    {
        [Fact]
        public void DropOptionHandsBackTheModePicked()
        {
            App.Start();
            foreach (var pick in new[] { Tuple.Create("OnLinkButton", AssociateMode.Link), Tuple.Create("OnCopyButton", AssociateMode.Copy) })
            {
                using (var dialog = new FrmDropOption())
                {
                    Assert.Equal(DialogResult.OK, Run(dialog, () => Press(dialog, pick.Item1)));
                    Assert.Equal(pick.Item2, dialog.Mode);
                }
            }
        }

        [Fact]
        public void CheckInHandsBackTheLabelTheCommentAndWhetherANewVersionIsMade()
        {
            App.Start();
            var document = App.AddDocument(Host.Record, App.Root(Host.Record), "offer.txt", "one");
            using (var dialog = new frmCheckIn())
            {
                dialog.LoadData(document);
                Assert.Equal(DialogResult.OK, Run(dialog, () =>
                {
                    App.Find<ComboBox>(dialog, "m_txtVersionLabel").Text = "2.0";
                    App.Find<TextBox>(dialog, "m_ctrlHtmlEditor").Text = "<p>New prices</p>";
                    Press(dialog, "m_cmdOK");
                }));
                Assert.True(dialog.EnableVersion);
                Assert.Equal("2.0", dialog.VersionLabel);
                Assert.Equal("<p>New prices</p>", dialog.Comment);
            }
            using (var dialog = new frmCheckIn())
            {
                dialog.LoadData(document);
                Func<string> confirmed = null;
                Assert.Equal(DialogResult.OK, Run(dialog, () =>
                {
                    App.Find<CheckBox>(dialog, "m_chkSkipVersion").Checked = true;
                    confirmed = App.Answer(DialogResult.OK);
                    Press(dialog, "m_cmdOK");
                }));
                Assert.False(dialog.EnableVersion);
                Assert.Contains("Message.Depot.45", confirmed());
            }
        }

        [Fact]
        public void FileRenameKeepsTheNamesTheUserEdits()
        {
            App.Start();
            Host.Server.AddDocumentType("Invoice");
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            AssociateItem[] items = new[] { "offer.pdf", "letter.docx" }.Select(name =>
            {
                File.WriteAllText(Path.Combine(folder, name), name);
                return new AssociateItem(name, Path.Combine(folder, name), 0, Guid.Empty, Host.Record, null);
            }).ToArray();
            var generator = new AutoNamingGenerator("$$1:$OriFilename$$-$$2:$DocumentType$$", Host.Record, items, "-", new ContactAutoNamingProvider());
            using (var dialog = new FrmFileRename { AutoNamingGenerator = generator, ItemList = generator.GenerateItems().ToList() })
            {
                Assert.Equal(DialogResult.OK, Run(dialog, () =>
                {
                    App.Find<ComboBox>(dialog, "m_cbxType").SelectedItem = "Invoice";
                    var grid = App.Find<DataGridView>(dialog, "m_gridControl");
                    grid.CurrentCell = grid.Rows[1].Cells[1];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = "letter to Ann.docx";
                    grid.EndEdit();
                    Press(dialog, "btnOK");
                }));
                Assert.Equal(new[] { "offer-Invoice.pdf", "letter to Ann.docx" }, dialog.ItemList.Select(info => info.NewFilename));
            }
        }

        private static void Press(Form dialog, string button)
        {
            Button pressed = App.Find<Button>(dialog, button);
            Assert.True(pressed.Enabled, button + " is disabled");
            pressed.PerformClick();
        }

        /// <summary>
        /// Shows the dialog as the depot does; once it is up, the user fills it in and presses a
        /// button. A dialog the user's press leaves open is closed with Abort.
        /// </summary>
        private static DialogResult Run(Form dialog, Action user)
        {
            Exception error = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                timer.Dispose();
                try
                {
                    user();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                if (dialog.DialogResult == DialogResult.None)
                {
                    dialog.DialogResult = DialogResult.Abort;
                }
            };
            timer.Start();
            DialogResult result = dialog.ShowDialog(Host.MainWindow);
            Assert.Null(error);
            return result;
        }
    }
}
