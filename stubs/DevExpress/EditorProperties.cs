// Stand-in for the DevExpress editors (no registry serves DevExpress): the settings objects
// shared by the editors. The designers reach them through each editor's Properties and wrap
// their assignments in ISupportInitialize.BeginInit/EndInit.

using System.Collections.ObjectModel;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Settings every editor has. Each setting takes effect when assigned, so BeginInit and
    /// EndInit have nothing to defer.
    /// </summary>
    public class EditorProperties : ISupportInitialize
    {
        private readonly EditorAppearance appearance = new EditorAppearance();
        private readonly LookAndFeelSettings lookAndFeel = new LookAndFeelSettings();

        public EditorAppearance Appearance
        {
            get { return appearance; }
        }

        public LookAndFeelSettings LookAndFeel
        {
            get { return lookAndFeel; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// Settings of an editor with buttons beside a text part: the combo boxes and the spin edit.
    /// </summary>
    public class ButtonEditProperties : EditorProperties
    {
        private readonly EditorButtonCollection buttons = new EditorButtonCollection();
        private TextEditStyles textEditStyle = TextEditStyles.Standard;

        /// <summary>
        /// The buttons are only stored; the WinForms base control draws its own.
        /// </summary>
        public EditorButtonCollection Buttons
        {
            get { return buttons; }
        }

        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set
            {
                textEditStyle = value;
                OnTextEditStyleChanged();
            }
        }

        /// <summary>
        /// Lets the editor switch its text part between editable and read-only.
        /// </summary>
        protected virtual void OnTextEditStyleChanged()
        {
        }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons)
            {
                Add(button);
            }
        }
    }

    /// <summary>
    /// The input mask of an editor. It is only stored.
    /// </summary>
    public class MaskSettings
    {
        public MaskSettings()
        {
            EditMask = string.Empty;
        }

        public string EditMask { get; set; }
    }
}
