/*
 * A theory over five main-window buttons: each button opens its dialog, and the step records where
 * one named control sits and what it shows. The test then checks that the control is visible with
 * the expected text and lies, non-empty, inside the dialog's client area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Downloader.Tests
{
    public class ScreenTests
    {
        /// <summary>
        /// Each dialog opens from its main window button, laid out from its resources: the control
        /// named is shown with its text, inside the dialog's client area.
        /// </summary>
        [Theory]
        [InlineData("settingsButton", typeof(SettingsForm), "syslogServerLabel", "Syslog Server:")]
        [InlineData("readInfoButton", typeof(ReadInfoForm), "readCancelButton", "Cancel")]
        [InlineData("timeButton", typeof(TimeForm), "setUtcButton", "Set UTC from PC")]
        [InlineData("logRecordsButton", typeof(LogRecordsForm), "clearLogRecordsButton", "Clear Log Records")]
        [InlineData("searchDirectoryButton", typeof(SearchDirectoryForm), "searchButton", "Search Directory")]
        public void DialogOpensFromTheMainWindowLaidOut(string button, Type dialogType, string controlName, string text)
        {
            Ui.Run(() =>
            {
                using (MainForm main = new MainForm())
                {
                    main.Show();
                    Rectangle bounds = Rectangle.Empty;
                    Rectangle client = Rectangle.Empty;
                    string shown = null;
                    // Maps the control's rectangle through screen coordinates into the dialog's
                    // client space, so a control nested in a group box is measured against the
                    // dialog and not its parent. A hidden control leaves shown null, which fails
                    // the text check.
                    Func<Form, bool> step = dialog =>
                    {
                        Control control = Ui.Field<Control>(dialog, controlName);
                        bounds = dialog.RectangleToClient(control.RectangleToScreen(control.ClientRectangle));
                        client = dialog.ClientRectangle;
                        shown = control.Visible ? control.Text : null;
                        return true;
                    };
                    // Dialog is generic and the form type is known only at run time, so the method
                    // is built with MakeGenericMethod. A Func<Form, bool> fits any form type
                    // because Func is contravariant in its argument.
                    typeof(Ui).GetMethod("Dialog").MakeGenericMethod(dialogType).Invoke(null, new object[] { main, button, step, 30 });
                    Assert.Equal(text, shown);
                    Assert.False(bounds.IsEmpty);
                    Assert.True(client.Contains(bounds), bounds + " in " + client);
                }
            });
        }
    }
}
