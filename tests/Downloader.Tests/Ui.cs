using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Downloader.Tests
{
    /// <summary>
    /// Runs WinForms code on a thread of its own within a time limit, and drives the dialogs that
    /// the main window opens, as a user would.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Texts of the message boxes closed while a dialog was driven.
        /// </summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>
        /// The file name given to a save file dialog while a dialog is driven.
        /// </summary>
        public static string SaveAs;

        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        /// <summary>
        /// Mono's WinForms is not safe with windows on several threads, so every test's windows
        /// live on this one thread.
        /// </summary>
        private static readonly Thread uiThread = StartUiThread();

        private static Thread StartUiThread()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return thread;
        }

        /// <summary>
        /// Runs body on the UI thread; fails when it throws or outlasts the limit.
        /// </summary>
        public static void Run(Action body, int seconds = 90)
        {
            Exception error = null;
            ManualResetEvent finished = new ManualResetEvent(false);
            work.Add(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    error = e;
                }
                finished.Set();
            });
            Assert.True(uiThread.IsAlive && finished.WaitOne(seconds * 1000), "The test did not finish within " + seconds + " s.");
            if (error != null)
            {
                throw new Exception(error.Message, error);
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Click(object owner, string button)
        {
            Field<Button>(owner, button).PerformClick();
        }

        /// <summary>
        /// A click on a check box, as the mouse gives it: its Click event, and a toggle when it
        /// checks itself.
        /// </summary>
        public static void Check(object owner, string checkBox)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Field<CheckBox>(owner, checkBox), new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Clicks a main window button, then, while the dialog it opens is shown, calls step every
        /// 100 ms until it returns true, and closes the dialog. Message boxes are closed and their
        /// texts kept in Messages; a save file dialog saves as SaveAs. Returns how long the dialog
        /// was open.
        /// </summary>
        public static TimeSpan Dialog<T>(MainForm main, string button, Func<T, bool> step, int seconds = 30) where T : Form
        {
            DateTime start = DateTime.Now;
            DateTime deadline = start.AddSeconds(seconds);
            bool done = false;
            bool closing = false;
            Exception error = null;
            Messages.Clear();
            // Mono does not tick a timer again while its handler runs, so the message boxes and
            // file dialogs a step opens are answered by a timer of their own.
            using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer())
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                answer.Interval = 100;
                answer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                        box.Close();
                    }
                    foreach (Form files in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "DialogForm").ToList())
                    {
                        files.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = SaveAs;
                        files.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    }
                };
                timer.Interval = 100;
                timer.Tick += (s, e) =>
                {
                    // Forms closed by earlier tests may still be listed.
                    T dialog = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && !f.IsDisposed);
                    if (dialog == null)
                    {
                        return;
                    }
                    if (!done && !closing)
                    {
                        try
                        {
                            done = step(dialog);
                        }
                        catch (Exception ex)
                        {
                            error = ex;
                            done = true;
                        }
                    }
                    // The dialog is asked to close once; the Modbus dialogs finish closing when
                    // their link has closed.
                    if (!closing && (done || DateTime.Now > deadline))
                    {
                        closing = true;
                        dialog.Close();
                    }
                };
                answer.Start();
                timer.Start();
                Click(main, button);
            }
            if (error != null)
            {
                throw new Exception(error.Message, error);
            }
            return DateTime.Now - start;
        }

        /// <summary>
        /// Opens a dialog from a new main window and runs the steps in turn, each until it returns
        /// true; fails at the step that did not finish within the limit.
        /// </summary>
        public static void Steps<T>(string button, params Func<T, bool>[] steps) where T : Form
        {
            int next = 0;
            Run(() =>
            {
                using (MainForm main = new MainForm())
                {
                    main.Show();
                    Dialog<T>(main, button, dialog => steps[next](dialog) && ++next == steps.Length, 40);
                }
            });
            Assert.True(next == steps.Length, typeof(T).Name + " stopped at step " + next + ".");
        }

        public static string Text(Form form, string control)
        {
            return Field<Control>(form, control).Text;
        }
    }
}
