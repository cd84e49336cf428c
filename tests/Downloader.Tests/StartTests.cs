/*
 * Runs the program's private static Main by reflection and checks that the main window it opens
 * has a logger and five buttons, closing the window once these are read.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Downloader.Tests
{
    public class StartTests
    {
        /// <summary>
        /// The program's entry point opens the main window with a logger and its five buttons.
        /// </summary>
        [Fact]
        public void ProgramOpensTheMainWindow()
        {
            Ui.Run(() =>
            {
                MainForm shown = null;
                Logger logger = null;
                int buttons = 0;
                using (Timer timer = new Timer())
                {
                    timer.Interval = 100;
                    // A Windows Forms timer ticks on the UI thread while Main runs, polling every
                    // 100 ms for a visible MainForm. Controls holds only direct children, so only
                    // buttons placed directly on the form are counted.
                    timer.Tick += (s, e) =>
                    {
                        shown = Application.OpenForms.OfType<MainForm>().LastOrDefault(f => f.Visible && !f.IsDisposed);
                        if (shown != null)
                        {
                            timer.Stop();
                            logger = shown.log;
                            buttons = shown.Controls.OfType<Button>().Count();
                            shown.Close();
                        }
                    };
                    timer.Start();
                    typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                }
                Assert.NotNull(shown);
                Assert.NotNull(logger);
                Assert.Equal(5, buttons);
            });
        }
    }
}
