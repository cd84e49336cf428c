// Stand-in for the DevExpress editors (no registry serves DevExpress): the alignment and format
// enums of DevExpress.Utils and the small appearance, look-and-feel and format settings the
// designers assign. These settings are stored; only the progress bar draws with some of them.

using System.Drawing;

namespace DevExpress.Utils
{
    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    public enum FormatType
    {
        None,
        Numeric
    }

    /// <summary>
    /// Colours and text options of an editor or of its drop-down list.
    /// </summary>
    public class EditorAppearance
    {
        private readonly AppearanceOptions options = new AppearanceOptions();
        private readonly TextOptions textOptions = new TextOptions();

        public AppearanceOptions Options
        {
            get { return options; }
        }

        public TextOptions TextOptions
        {
            get { return textOptions; }
        }

        public Color BackColor { get; set; }

        public Color BackColor2 { get; set; }

        public Color BorderColor { get; set; }

        public Color ForeColor { get; set; }

        public Color ForeColor2 { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    /// <summary>
    /// The skin settings of an editor; the stand-in keeps the plain WinForms look.
    /// </summary>
    public class LookAndFeelSettings
    {
        public LookAndFeelSettings()
        {
            UseDefaultLookAndFeel = true;
            SkinName = string.Empty;
        }

        public string SkinName { get; set; }

        public bool UseDefaultLookAndFeel { get; set; }
    }

    /// <summary>
    /// How an editor shows its value, e.g. FormatString "D2" with FormatType Numeric.
    /// </summary>
    public class FormatInfo
    {
        public FormatInfo()
        {
            FormatString = string.Empty;
        }

        public string FormatString { get; set; }

        public FormatType FormatType { get; set; }
    }
}
