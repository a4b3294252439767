// Stand-in for the DevExpress XtraEditors controls the depot's forms use, each on its Windows
// Forms counterpart: XtraForm on Form, SimpleButton on Button, PanelControl on Panel, LabelControl
// on Label, TextEdit on TextBox, ComboBoxEdit on ComboBox, SplitterControl on Splitter.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        /// <summary>
        /// LookAndFeel and Appearance are only held here, so setting them leaves the form's look
        /// unchanged. DevExpress skins and colours the form from them.
        /// </summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class SimpleButton : Button
    {
    }

    public class LabelControl : Label
    {
    }

    public class SplitterControl : Splitter
    {
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public new BorderStyles BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default;
            set => base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    // A text box whose input is kept inside Properties.Mask.
    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new RepositoryItemTextEdit { Owner = this };
            new MaskGuard(this).Mask = Properties.Mask;
        }

        public RepositoryItemTextEdit Properties { get; }

        public object EditValue
        {
            // This always returns the text as a string, even after a number or other object was
            // set. DevExpress's EditValue keeps the object that was assigned.
            get => Text;
            set => Text = value?.ToString() ?? string.Empty;
        }

        public event EventHandler EditValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, e);
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox { Owner = this };
        }

        public RepositoryItemComboBox Properties { get; }

        public object EditValue
        {
            get => SelectedItem ?? Text;
            set => Text = value?.ToString() ?? string.Empty;
        }
    }

    // Undoes an edit by the user that turns a text matching Mask into one that does not.
    internal sealed class MaskGuard
    {
        private readonly TextBox m_box;
        private string m_last;

        public MaskGuard(TextBox box)
        {
            m_box = box;
            m_last = box.Text;
            box.TextChanged += OnTextChanged;
        }

        public MaskProperties Mask { get; set; }

        public void Reset()
        {
            m_last = m_box.Text;
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            if (Mask != null && m_box.Focused && Mask.IsMatch(m_last) && !Mask.IsMatch(m_box.Text))
            {
                int caret = Math.Max(0, m_box.SelectionStart - 1);
                m_box.Text = m_last;
                m_box.SelectionStart = Math.Min(caret, m_last.Length);
            }
            m_last = m_box.Text;
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox : RepositoryItem
    {
        public ComboBox.ObjectCollection Items => ((ComboBox)Owner).Items;

        public System.Collections.Generic.List<EditorButton> Buttons { get; } = new System.Collections.Generic.List<EditorButton>();

        public TextEditStyles TextEditStyle
        {
            get => ((ComboBox)Owner).DropDownStyle == ComboBoxStyle.DropDownList ? TextEditStyles.HideTextEditor : TextEditStyles.Standard;
            set => ((ComboBox)Owner).DropDownStyle = value == TextEditStyles.HideTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }
    }
}
