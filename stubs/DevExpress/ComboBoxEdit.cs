// Stand-in for the DevExpress editors (no registry serves DevExpress): a combo box editor built on
// the WinForms ComboBox. Like the original, its Text is a value of its own: it keeps what code
// assigns even when the list does not (yet) hold it, and changing the list leaves it alone.

using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : ComboBox
    {
        private readonly ComboBoxEditProperties properties;

        // A text assigned to a list-only combo that is not among its items. The WinForms
        // ComboBox cannot show such a text, so it is kept here; null when none is held.
        private string heldText;

        public ComboBoxEdit()
        {
            properties = new ComboBoxEditProperties(this);
            ApplyTextEditStyle();
        }

        /// <summary>
        /// Raised when the drop-down list is about to open. Setting Cancel closes it again.
        /// </summary>
        public event CancelEventHandler QueryPopUp;

        public ComboBoxEditProperties Properties
        {
            get { return properties; }
        }

        public override string Text
        {
            get { return heldText ?? base.Text; }
            set
            {
                string text = value ?? string.Empty;
                int index = IndexOfText(text);
                heldText = null;
                if (index >= 0)
                {
                    base.SelectedIndex = index;
                }
                else if (DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    base.SelectedIndex = -1;
                    if (text.Length > 0)
                    {
                        heldText = text;
                    }
                }
                else
                {
                    base.SelectedIndex = -1;
                    base.Text = text;
                }
            }
        }

        /// <summary>
        /// Selecting an item makes its text the Text; -1 clears both.
        /// </summary>
        public new int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set
            {
                heldText = null;
                base.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Runs a change of the items and then assigns the previous Text again, so the Text
        /// survives the change and selects its item if the list now holds it.
        /// </summary>
        internal void ChangeItems(Action<ObjectCollection> change)
        {
            string text = Text;
            change(Items);
            Text = text;
        }

        internal void ApplyTextEditStyle()
        {
            string text = Text;
            DropDownStyle = properties.TextEditStyle == TextEditStyles.HideTextEditor
                ? ComboBoxStyle.DropDownList
                : ComboBoxStyle.DropDown;
            Text = text;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // The user picked an item, so a held text no longer applies.
            if (base.SelectedIndex >= 0)
            {
                heldText = null;
            }
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnDropDown(EventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs();
            CancelEventHandler handler = QueryPopUp;
            if (handler != null)
            {
                handler(this, args);
            }
            if (args.Cancel)
            {
                // The WinForms list is already opening here, so it is closed right after.
                BeginInvoke((MethodInvoker)delegate { DroppedDown = false; });
                return;
            }
            base.OnDropDown(e);
        }

        private int IndexOfText(string text)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (string.Equals(GetItemText(Items[i]), text, StringComparison.Ordinal))
                {
                    return i;
                }
            }
            return -1;
        }
    }

    public class ComboBoxEditProperties : ButtonEditProperties
    {
        private readonly ComboBoxEdit owner;
        private readonly EditorAppearance appearanceDropDown = new EditorAppearance();
        private readonly ComboBoxItemCollection items;

        internal ComboBoxEditProperties(ComboBoxEdit owner)
        {
            this.owner = owner;
            items = new ComboBoxItemCollection(owner);
        }

        public EditorAppearance AppearanceDropDown
        {
            get { return appearanceDropDown; }
        }

        /// <summary>
        /// The number of items the open list shows without scrolling.
        /// </summary>
        public int DropDownRows
        {
            get { return owner.MaxDropDownItems; }
            set { owner.MaxDropDownItems = value; }
        }

        public ComboBoxItemCollection Items
        {
            get { return items; }
        }

        protected override void OnTextEditStyleChanged()
        {
            // HideTextEditor lets the user only pick a listed item.
            owner.ApplyTextEditStyle();
        }
    }

    /// <summary>
    /// The list of a combo box editor. Changes keep the editor's Text (see ChangeItems).
    /// </summary>
    public class ComboBoxItemCollection
    {
        private readonly ComboBoxEdit owner;

        internal ComboBoxItemCollection(ComboBoxEdit owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return owner.Items.Count; }
        }

        public object this[int index]
        {
            get { return owner.Items[index]; }
        }

        /// <summary>
        /// An MRU list puts each added item at the top, so the last one added comes first.
        /// </summary>
        public void AddRange(object[] items)
        {
            if (owner is MRUEdit)
            {
                owner.ChangeItems(list => Array.ForEach(items, item => list.Insert(0, item)));
            }
            else
            {
                owner.ChangeItems(list => list.AddRange(items));
            }
        }

        public void AddRange(StringCollection items)
        {
            string[] array = new string[items.Count];
            items.CopyTo(array, 0);
            AddRange(array);
        }

        public void Insert(int index, object item)
        {
            owner.ChangeItems(list => list.Insert(index, item));
        }

        public void RemoveAt(int index)
        {
            owner.ChangeItems(list => list.RemoveAt(index));
        }

        public void Clear()
        {
            owner.ChangeItems(list => list.Clear());
        }

        public bool Contains(object item)
        {
            return owner.Items.Contains(item);
        }

        public int IndexOf(object item)
        {
            return owner.Items.IndexOf(item);
        }
    }
}
