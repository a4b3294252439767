// Stand-in for the client's HTML editor: a multi-line text box that holds the HTML as text.
using System.Windows.Forms;

namespace PELDEBEX.Library.Editor
{
    public class SimpleEditor : UserControl
    {
        private readonly TextBox textBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };

        public SimpleEditor()
        {
            Controls.Add(textBox);
        }

        public string Html
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        public bool ReadOnly
        {
            get { return textBox.ReadOnly; }
            set { textBox.ReadOnly = value; }
        }
    }
}
