/*
 * Drives the Search Directory dialog over a scratch folder and checks its results text, deletion,
 * progress bar, error message and remembered settings. xUnit builds a new instance per test, so
 * each test gets its own folder under the temp path. That folder holds six 10-byte files, four at
 * the top and two in Sub, and is saved as the search path with files and sizes shown; Dispose
 * removes it recursively. Search is the shared driver: it opens the dialog, types patterns and
 * check states, searches, reads the results and lets a test act on the dialog before it closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Downloader.Properties;
using Xunit;

namespace Downloader.Tests
{
    public class SearchDirectoryTests : IDisposable
    {
        /// <summary>
        /// The GUID in N format keeps the folders of separate tests apart.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "Search-" + Guid.NewGuid().ToString("N"));

        public SearchDirectoryTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "Sub"));
            foreach (string file in new[] { "a.tmp", "B.bak", "c.txt", "noext", "Sub/d.TMP", "Sub/e.bik" })
            {
                // Ten ASCII characters make each file 10 bytes, the unit the size lines below
                // count in.
                File.WriteAllText(Path.Combine(root, file), "1234567890");
            }
            Settings.Default.SearchPath = root;
            Settings.Default.ShowFiles = true;
            Settings.Default.ShowSize = true;
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Searches with the patterns typed and the check boxes given, then runs after on the
        /// dialog; returns the results text.
        /// </summary>
        private static string Search(string patterns, bool showFiles, bool showSize, Action<SearchDirectoryForm> after = null)
        {
            string results = null;
            Ui.Run(() =>
            {
                using (MainForm main = new MainForm())
                {
                    main.Show();
                    Ui.Dialog<SearchDirectoryForm>(main, "searchDirectoryButton", dialog =>
                    {
                        Ui.Field<MRUEdit>(dialog, "extensionsMruEdit").Text = patterns;
                        Ui.Field<CheckBox>(dialog, "showFilesCheckBox").Checked = showFiles;
                        Ui.Field<CheckBox>(dialog, "showSizeCheckBox").Checked = showSize;
                        // Raises validation on the edited controls before Search is clicked, so
                        // the typed values are taken.
                        dialog.ValidateChildren();
                        Ui.Click(dialog, "searchButton");
                        results = Ui.Text(dialog, "resultsTextBox");
                        if (after != null)
                        {
                            after(dialog);
                        }
                        return true;
                    });
                }
            });
            return results;
        }

        /// <summary>
        /// Exact extensions, in any case, and ? patterns are counted with the files, as named, and
        /// their size; Delete removes exactly the files found and fills the bar, and a file the
        /// pattern does not match in its case stays.
        /// </summary>
        [Fact]
        public void FindsByExtensionAndPatternAndDeleteRemovesExactlyThose()
        {
            // Adds a second file in Sub whose upper-case name must not match *.b?k.
            File.WriteAllText(Path.Combine(root, "Sub", "E.BIK"), "1234567890");
            string deleted = null;
            int position = 0;
            string results = Search("*.tmp;*.b?k", true, true, dialog =>
            {
                Ui.Click(dialog, "deleteButton");
                deleted = Ui.Text(dialog, "resultsTextBox");
                position = Ui.Field<ProgressBarControl>(dialog, "delProgressBarControl").Position;
            });
            Assert.Contains(Path.Combine(root, "a.tmp") + "\r\n", results);
            Assert.Contains(Path.Combine(root, "Sub", "d.TMP") + "\r\n", results);
            Assert.Contains(Path.Combine(root, "Sub", "e.bik") + "\r\n", results);
            // Two *.tmp files (a.tmp, Sub/d.TMP) plus two *.b?k files (B.bak, Sub/e.bik) make 4
            // files of 10 bytes, so 40 bytes, and the same four are deleted.
            Assert.Contains("* Found 2 *.tmp file(s).\r\n* Found 2 *.b?k file(s).\r\nSize: 40 B (40 bytes)\r\n", results);
            Assert.Contains("* Deleted 4 files.", deleted);
            Assert.Equal(1000000, position);
            // Only the three files no pattern matched remain.
            Assert.Equal(new[] { "c.txt", "noext", "E.BIK" }, Array.ConvertAll(Directory.GetFiles(root, "*", SearchOption.AllDirectories), Path.GetFileName));
        }

        /// <summary>
        /// *.* finds every file; a trailing ; finds the files with no extension; with both boxes
        /// off no file or size is listed.
        /// </summary>
        [Fact]
        public void AllFilesTrailingSemicolonAndNothingShown()
        {
            // *.* counts all six files: 6 × 10 = 60 bytes.
            Assert.Contains("* Found 6 *.* file(s).\r\nSize: 60 B (60 bytes)\r\n", Search("*.*", false, true));
            string results = Search("*.txt;", false, false);
            // c.txt matches *.txt, and the empty pattern after the semicolon, reported as *,
            // matches noext. With both boxes off, the lines run straight from the counts to Search
            // Time.
            Assert.StartsWith("Searching...\r\nDone.\r\n\r\n* Found 1 *.txt file(s).\r\n* Found 1 * file(s).\r\nSearch Time: ", results);
        }

        [Fact]
        public void DeletingMoreThan2147FilesFillsTheBarWithNoErrorBox()
        {
            string many = Path.Combine(root, "many");
            Directory.CreateDirectory(many);
            // 2147 is where a count times 1000000, the full bar position checked below, leaves the
            // int range: 2148 × 1000000 = 2,148,000,000, which is more than 2,147,483,647.
            for (int i = 0; i < 2200; i++)
            {
                File.WriteAllText(Path.Combine(many, i + ".tmp"), "");
            }
            // Searches only the new folder, so the six constructor files are not counted.
            Settings.Default.SearchPath = many;
            string deleted = null;
            int position = 0;
            Search("*.tmp", false, false, dialog =>
            {
                Ui.Click(dialog, "deleteButton");
                deleted = Ui.Text(dialog, "resultsTextBox");
                position = Ui.Field<ProgressBarControl>(dialog, "delProgressBarControl").Position;
            });
            Assert.Contains("* Deleted 2200 files.", deleted);
            Assert.Equal(1000000, position);
            // Ui.Messages stays empty, so no error text was recorded.
            Assert.Empty(Ui.Messages);
        }

        [Fact]
        public void AnInvalidFolderGivesItsErrorMessage()
        {
            Settings.Default.SearchPath = Path.Combine(root, "missing");
            Search("*.tmp", true, true);
            Assert.Equal(new[] { "Invalid Directory" }, Ui.Messages);
        }

        [Fact]
        public void PathPatternsAndChecksAreKeptForNextTime()
        {
            // This first search, with size off, is what the reopened dialog must show.
            Search("*.log;*.tmp", true, false);
            string path = null;
            string patterns = null;
            bool showSize = true;
            Ui.Run(() =>
            {
                using (MainForm main = new MainForm())
                {
                    main.Show();
                    Ui.Dialog<SearchDirectoryForm>(main, "searchDirectoryButton", dialog =>
                    {
                        path = Ui.Text(dialog, "pathTextBox");
                        patterns = Ui.Text(dialog, "extensionsMruEdit");
                        showSize = Ui.Field<CheckBox>(dialog, "showSizeCheckBox").Checked;
                        return true;
                    });
                }
            });
            Assert.Equal(root, path);
            Assert.Equal("*.log;*.tmp", patterns);
            Assert.False(showSize);
        }
    }
}
