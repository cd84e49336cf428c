// Stand-in for the DevExpress editors (no registry serves DevExpress): the editor button and the
// enums of DevExpress.XtraEditors.Controls that the designers set.

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// The kind of an editor button. The values are fixed because a .resx stores them as Int32.
    /// </summary>
    public enum ButtonPredefines : int
    {
        Glyph = 0,
        Combo = 1
    }

    /// <summary>
    /// Standard lets the user type; HideTextEditor allows only the buttons or the list.
    /// </summary>
    public enum TextEditStyles
    {
        Standard,
        HideTextEditor
    }

    public enum BorderStyles
    {
        Default,
        Simple
    }

    public enum ProgressViewStyle
    {
        Solid,
        Broken
    }

    /// <summary>
    /// A button of an editor. It is only stored: the stand-in editors draw their own buttons.
    /// </summary>
    public class EditorButton
    {
        public EditorButton()
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }
}
