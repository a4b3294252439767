// Stand-in for the DevExpress XtraEditors repository items (editor settings shared by cells and
// editors), the editor enums and the validation arguments the tree list raises.
using System.ComponentModel;
using System.Text.RegularExpressions;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder
    }

    public enum PictureSizeMode
    {
        Clip
    }

    public enum TextEditStyles
    {
        Standard,
        HideTextEditor
    }

    public enum ButtonPredefines
    {
        Combo
    }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; }
    }

    // Raised by an editor container before an edited value is taken; a handler refuses it with
    // Valid = false and an ErrorText.
    public class BaseContainerValidateEditorEventArgs : System.EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None,
        RegEx
    }

    // An input mask: with MaskType.RegEx the whole text must match EditMask.
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = string.Empty;

        public bool IsMatch(string text)
        {
            return MaskType != MaskType.RegEx || Regex.IsMatch(text ?? string.Empty, "^(?:" + EditMask + ")$");
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    // Editor settings that a cell or an editor control uses.
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool m_readOnly;

        public string Name { get; set; }

        // The editor control these settings belong to (TextEdit, ComboBoxEdit), if any.
        internal System.Windows.Forms.Control Owner { get; set; }

        public bool ReadOnly
        {
            get => m_readOnly;
            set
            {
                m_readOnly = value;
                if (Owner is System.Windows.Forms.TextBoxBase box)
                {
                    box.ReadOnly = value;
                }
            }
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    // Shows a cell value that is an Image (or an index into the tree's image list) as a picture.
    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public BorderStyles BorderStyle { get; set; }
        public PictureSizeMode SizeMode { get; set; }
    }
}
