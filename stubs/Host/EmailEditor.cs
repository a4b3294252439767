// Stand-in for the client's e-mail editor module (key "EmailEditor"): its "View" action shows the
// e-mail file it is given, as the file's text, in a window of its own.
using System;
using System.IO;
using System.Windows.Forms;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Email.Editor.EventArgs;
using PELDEBEX.Client.Global;

namespace DepotHost
{
    [Module("EmailEditor", AllowMultipleInstances = true)]
    public class EmailEditor : BaseForm
    {
        private readonly TextBox m_mail = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };

        public EmailEditor()
        {
            Width = 640;
            Height = 480;
            Controls.Add(m_mail);
            AddSupportedAction("View", View);
        }

        // The file is read at once: the caller deletes it when the action returns.
        private EventArgs View(string key, object sender, EventArgs e)
        {
            string path = ((ViewEmailEventArgs)e).Path;
            Text = Path.GetFileName(path);
            m_mail.Text = File.ReadAllText(path);
            ShowUI(false, Global.FrmMain, true);
            return null;
        }
    }
}
