// Stand-in for the DevExpress editors (no registry serves DevExpress): a most-recently-used combo.
// A text the user types is put at the top of the list when the user leaves the edit.

using System;
using System.ComponentModel;

namespace DevExpress.XtraEditors
{
    public class MRUEdit : ComboBoxEdit
    {
        protected override void OnLeave(EventArgs e)
        {
            AddTextToItems();
            base.OnLeave(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            AddTextToItems();
            base.OnValidating(e);
        }

        /// <summary>
        /// A new non-empty text is inserted at index 0; a listed one is selected where it is.
        /// </summary>
        private void AddTextToItems()
        {
            string text = Text;
            if (text.Length == 0)
            {
                return;
            }
            int index = Properties.Items.IndexOf(text);
            if (index < 0)
            {
                Properties.Items.Insert(0, text);
                index = 0;
            }
            SelectedIndex = index;
        }
    }
}
