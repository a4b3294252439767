// Stand-in for the Microsoft WebView2 browser control (WinForms WebView2 and its Core environment).
// WebView2 needs a Windows runtime, so this plain stand-in does not render HTML: it shows the HTML
// it is given, or the text of the file its Source points at, as plain text in a read-only TextBox.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder, string userDataFolder)
        {
            return Task.FromResult(new CoreWebView2Environment());
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control, ISupportInitialize
    {
        private readonly TextBox m_text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private Uri m_source;

        public WebView2()
        {
            Controls.Add(m_text);
        }

        public bool AllowExternalDrop { get; set; }
        public object CreationProperties { get; set; }
        public double ZoomFactor { get; set; } = 1d;

        public Color DefaultBackgroundColor
        {
            get => m_text.BackColor;
            set => m_text.BackColor = value;
        }

        // A file address shows that file's text; any other address shows the address.
        public Uri Source
        {
            get => m_source;
            set
            {
                m_source = value;
                m_text.Text = value.IsFile && File.Exists(value.LocalPath) ? File.ReadAllText(value.LocalPath) : value.ToString();
            }
        }

        public void NavigateToString(string html)
        {
            m_text.Text = html;
        }

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment)
        {
            return Task.CompletedTask;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
