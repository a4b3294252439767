// Stand-in for the DevExpress Utils types the depot names: display formats, appearances and the
// tool tip controller, written on plain Windows Forms / System.Drawing.
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum FormatType
    {
        None,
        DateTime
    }

    public enum HorzAlignment
    {
        Near
    }

    // How a cell value is turned into text: FormatString applied when FormatType is not None.
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = string.Empty;

        public string GetDisplayText(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString))
            {
                return string.Format("{0:" + FormatString + "}", value);
            }
            return value.ToString();
        }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseFont { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    // Colours and font of one visual element.
    public class AppearanceObject
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public Font Font { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    // Tool tips of the bars go through the ToolStrip's own tool tips; this component only exists so
    // the bar manager can name it.
    public class ToolTipController : Component
    {
        public ToolTipController(IContainer container)
        {
            container.Add(this);
        }
    }
}
