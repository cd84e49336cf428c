/*
 * Lets the user pick a root folder and a set of extensions, then reports and can delete the
 * matching files in that folder and every subfolder. The search button walks the tree with
 * SearchDirectory and adds each match to a deferred sequence of paths in delFiles, along with a
 * count for each extension. The delete button then walks the same root again with CleanDirectory
 * and deletes only the paths that sequence holds. For that reason a search must run before any
 * delete, and the delete button stays disabled until a search has found something. The root path,
 * the extension list with its selected entry and the two check boxes are loaded from the
 * application settings on Load and written back on FormClosing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace Downloader
{
    public partial class SearchDirectoryForm : Form
    {
        /// <summary>
        /// Maps each extension key (for example ".txt", ".t?t" or ".*") to the number of matches
        /// found so far; it is summed into filesToDelete and cleared at the end of each search.
        /// </summary>
        Dictionary<string, int> found = new Dictionary<string, int>();
        string currentDirectory;
        /// <summary>
        /// Lowercased extension patterns split from the MRU text; ".*" selects every file.
        /// </summary>
        IEnumerable<string> delExtensions;
        /// <summary>
        /// Deferred concatenation of the matched paths from every folder visited. It is not
        /// materialised, so each Contains call in CleanDirectory enumerates the whole chain again.
        /// </summary>
        IEnumerable<string> delFiles;
        /// <summary>
        /// Running count of deleted files, shared by reference across the recursive CleanDirectory
        /// calls so the progress bar keeps rising from one folder to the next.
        /// </summary>
        int index;
        /// <summary>
        /// Total matches from the last search; it is the denominator for the delete progress
        /// position.
        /// </summary>
        int filesToDelete;
        int deletedFiles;
        /// <summary>
        /// Sum of matched file lengths in bytes; it only grows while Show Size is checked.
        /// </summary>
        long filesLength;
        long fileSizeOnDisk;
        DateTime startTime;
        public MainForm MyParentForm;

        public SearchDirectoryForm(MainForm form)
        {
            InitializeComponent();
            this.MyParentForm = form;
        }

        private void SearchDirectoryForm_Load(object sender, System.EventArgs e)
        {
            if (MyParentForm.log.isEnabled()) { MyParentForm.log.SendMessage("SearchDirectory", "Form Load.", false); }
            this.pathTextBox.Text = Downloader.Properties.Settings.Default.SearchPath;
            this.extensionsMruEdit.Properties.Items.AddRange(Downloader.Properties.Settings.Default.FileExtentions);
            // The stored index counts from the end of the list; with 5 items and a stored value of
            // 3, the selection is 5 - 3 - 1 = 1. FormClosing computes the stored value the same
            // way in reverse.
            this.extensionsMruEdit.SelectedIndex = this.extensionsMruEdit.Properties.Items.Count - Downloader.Properties.Settings.Default.FileExtentionsIndex - 1;

            this.showFilesCheckBox.Checked = Downloader.Properties.Settings.Default.ShowFiles;
            this.showSizeCheckBox.Checked = Downloader.Properties.Settings.Default.ShowSize;
        }

        /// <summary>
        /// Divides by 1024 until the value is under 1024 or the unit reaches YB, then prints up to
        /// two decimals. For example, 1536 becomes "1.5" with the unit one step above B.
        /// </summary>
        private static string FormatByteSize(double fileSize)
        {
            FileSizeUnit unit = FileSizeUnit.B;

            while (fileSize >= 1024 && unit < FileSizeUnit.YB)
            {
                fileSize /= 1024;
                unit++;
            }

            return string.Format("{0:0.##} {1}", fileSize, unit);
        }

        /// <summary>
        /// Groups the byte count in threes using dots, building the string from the right. For
        /// 1234567 the loop yields ".567", then ".234", then "1", giving "1.234.567". D3 keeps the
        /// inner groups zero-padded, so 1000 becomes "1.000". A value of zero or below never enters
        /// the loop and returns an empty string.
        /// </summary>
        private static string FormatByteFileSize(long fileSize)
        {
            string result = "";

            while (fileSize > 0)
            {
                uint triplet = (uint)(fileSize % 1000);
                fileSize /= 1000;

                if (fileSize == 0)
                {
                    result = triplet.ToString() + result;
                }
                else
                {
                    result = string.Format(".{0:D3}", triplet) + result;
                }
            }

            return result;
        }

        private void searchButton_Click(object sender, System.EventArgs e)
        {
            // All three buttons stay disabled while the search runs on the UI thread, so no second
            // search or delete can start partway through.
            this.searchButton.Enabled = false;
            this.browseButton.Enabled = false;
            this.deleteButton.Enabled = false;
            if (MyParentForm.log.isEnabled()) { MyParentForm.log.SendMessage("SearchDirectory", "Search Button Click.", false); }
            this.resultsTextBox.Clear();
            // Resets the collected paths so a delete only acts on this search's matches.
            this.delFiles = new string[] { };
            this.deletedFiles = 0;
            this.delProgressBarControl.Position = 0;
            this.delProgressBarControl.Refresh();
            // An empty path is allowed and means the current working directory. Any other path
            // must exist, and on failure only search and browse are re-enabled, so delete stays
            // off.
            if (this.pathTextBox.Text != string.Empty && !Directory.Exists(this.pathTextBox.Text))
            {
                MessageBox.Show("Invalid Directory", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.searchButton.Enabled = true;
                this.browseButton.Enabled = true;
                return;
            }
            this.startTime = DateTime.Now;
            if (this.pathTextBox.Text == string.Empty)
            {
                this.currentDirectory = Directory.GetCurrentDirectory();
            }
            else
            {
                this.currentDirectory = this.pathTextBox.Text;
            }
            this.directoryTextBox.Text = this.currentDirectory;
            this.resultsTextBox.Clear();
            if (!this.showFilesCheckBox.Checked)
            {
                this.resultsTextBox.AppendText("Searching...\r\n");
            }
            this.resultsTextBox.Refresh();
            // "*.TXT;*.Log" becomes [".txt", ".log"], and "*.*" becomes ".*". The text is always
            // split into at least one entry.
            this.delExtensions = this.extensionsMruEdit.Text.Replace("*.", ".").ToLower().Split(';');
            this.filesLength = 0;
            this.fileSizeOnDisk = 0;
            if (MyParentForm.log.isEnabled()) { MyParentForm.log.SendMessage("SearchDirectory", "Search The Directory.", false); }
            SearchDirectory(this.currentDirectory);
            this.filesToDelete = 0;
            if (!this.showFilesCheckBox.Checked)
            {
                this.resultsTextBox.AppendText("Done.\r\n\r\n");
            }
            // In the non-".*" branch every extension gains a key in found even when its count is
            // 0, so found.Count is above zero after any search that reached a folder.
            foreach (string key in this.found.Keys)
            {
                this.resultsTextBox.AppendText(string.Format("* Found {0} *{1} file(s).\r\n", this.found[key], key));
                this.filesToDelete += this.found[key];
            }
            if (this.found.Count > 0)
            {
                if (this.showSizeCheckBox.Checked)
                {
                    this.resultsTextBox.AppendText("Size: " + FormatByteSize(this.filesLength) + " (" + FormatByteFileSize(this.filesLength) + " bytes)\r\n");
                }
                this.deleteButton.Enabled = true;
            }
            // Only the minutes, seconds and milliseconds parts are shown; hours are dropped from
            // the display.
            TimeSpan ts = DateTime.Now - this.startTime;
            this.resultsTextBox.AppendText("Search Time: " + string.Format("{0:D2}:{1:D2}.{2:D3}", ts.Minutes, ts.Seconds, ts.Milliseconds) + "\r\n");
            found.Clear();
            this.searchButton.Enabled = true;
            this.browseButton.Enabled = true;
        }

        /// <summary>
        /// Prints each path when Show Files is checked and adds up the lengths when Show Size is
        /// checked. If neither is checked it returns before enumerating, so the size totals are
        /// only collected with Show Size on.
        /// </summary>
        private void DisplayFileNames(IEnumerable<string> fileNames)
        {
            if (!this.showFilesCheckBox.Checked && !this.showSizeCheckBox.Checked)
            {
                return;
            }
            int count = 0;
            foreach (string file in fileNames)
            {
                if (this.showFilesCheckBox.Checked)
                {
                    this.resultsTextBox.AppendText(file + "\r\n");
                }
                ++count;
                if (this.showSizeCheckBox.Checked)
                {
                    // FileInfo is read at display time, so a file removed since the listing would
                    // throw here and be caught by SearchDirectory's handler.
                    this.filesLength += (new FileInfo(file)).Length;
                    this.fileSizeOnDisk += GetFileSizeOnDisk(file);
                }
            }

            if (this.showFilesCheckBox.Checked && count > 0)
            {
                this.resultsTextBox.AppendText("\r\n");
                this.resultsTextBox.Refresh();
            }
        }

        /// <summary>
        /// Records the matches in one folder, then recurses into its subfolders. An exception
        /// anywhere in a folder, including the first GetDirectories call, shows a message and skips
        /// that folder and its whole subtree, while sibling folders continue.
        /// </summary>
        private void SearchDirectory(string folder)
        {
            try
            {
                this.directoryTextBox.Text = folder;
                this.directoryTextBox.Refresh();
                string[] subDirectories = Directory.GetDirectories(folder);

                // ".*" short-circuits the extension logic: every file is taken and counted under
                // the ".*" key.
                if (this.delExtensions.Contains(".*"))
                {
                    string[] files = Directory.GetFiles(folder);
                    this.delFiles = this.delFiles.Concat(files);
                    DisplayFileNames(files);
                    if (found.ContainsKey(".*"))
                    {
                        found[".*"] += files.Count();
                    }
                    else
                    {
                        found.Add(".*", files.Count());
                    }
                }
                else
                {
                    string[] folderFiles = Directory.GetFiles(folder);
                    // Plain extensions present both in this folder and in the pattern list; for
                    // example, the folder's [".txt", ".dat"] intersected with [".txt", ".log"]
                    // gives [".txt"].
                    var extensions = folderFiles.Select(file => Path.GetExtension(file).ToLower()).Intersect(this.delExtensions);
                    IEnumerable<string> filesToDel = folderFiles.Where(file => extensions.Contains(Path.GetExtension(file).ToLower()));
                    this.delFiles = this.delFiles.Concat(filesToDel);

                    foreach (string ext in this.delExtensions)
                    {
                        // Patterns with ? or * are passed to GetFiles as "*"+ext, for example
                        // ".t?t" becomes "*.t?t". Paths already matched by a plain extension are
                        // removed first, so a file is not collected or counted twice.
                        if (ext.Contains('?') || ext.Contains('*'))
                        {
                            string[] files = Directory.GetFiles(folder, "*" + ext);

                            List<string> list = new List<string>();
                            list.AddRange(files);

                            var intersect = filesToDel.Intersect(files);
                            foreach (string file in intersect)
                            {
                                list.Remove(file);
                            }

                            // Appending to filesToDel keeps later wildcard patterns from re-adding
                            // these files and includes them in the display.
                            filesToDel = filesToDel.Concat(list);
                            this.delFiles = this.delFiles.Concat(list);
                            
                            if (found.ContainsKey(ext))
                            {
                                found[ext] += list.Count();
                            }
                            else
                            {
                                found.Add(ext, (list.Count()));
                            }
                        }
                        else
                        {
                            // A plain extension is compared exactly against the lowercased
                            // extension of each file, so ".tx" does not match "a.txt".
                            int count = folderFiles.Where(file => Path.GetExtension(file).ToLower() == ext).Count();            
                            
                            if (found.ContainsKey(ext))
                            {
                                found[ext] += count;
                            }
                            else
                            {
                                found.Add(ext, count);
                            }
                        }
                    }

                    DisplayFileNames(filesToDel);
                }
                foreach (string str in subDirectories)
                {
                    SearchDirectory(str);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error searching files.\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Deletes matching files in the folder and its subfolders, and returns how many were
        /// deleted. Only the files the last search found are selected here.
        /// </summary>
        private int CleanDirectory(string folder, ref int index)
        {
            int count = 0;

            if (MyParentForm.log.isEnabled())
            {
                MyParentForm.log.SendMessage("SearchDirectory", folder, false);
                MyParentForm.log.SendMessage("SearchDirectory", "Index = " + index.ToString(), false);
            }
            try
            {
                this.directoryTextBox.Text = folder;
                this.directoryTextBox.Refresh();

                // A folder that cannot be listed counts as empty, so its subfolders are still
                // processed.
                string[] files = new string[0];
                // Listing failures are caught separately for files and for subfolders, so one of
                // them failing still lets the other be processed.
                try
                {
                    files = Directory.GetFiles(folder);
                }
                catch (Exception ex)
                {
                    if (MyParentForm.log.isEnabled()) { MyParentForm.log.SendMessage("SearchDirectory", "[" + folder + "]Exception: " + ex.Message, true); }
                    MessageBox.Show("Directory.GetFiles()" + "\nFolder: [" + folder + "]" + "\n" + ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (MyParentForm.log.isEnabled())
                {
                    MyParentForm.log.SendMessage("SearchDirectory", "Files:", false);
                    foreach (string filename in files)
                    {
                        MyParentForm.log.SendMessage("SearchDirectory", filename, false);
                    }
                }
                string[] subDirectories = new string[0];
                try
                {
                    subDirectories = Directory.GetDirectories(folder);
                }
                catch (Exception ex)
                {
                    if (MyParentForm.log.isEnabled()) { MyParentForm.log.SendMessage("SearchDirectory", "[" + folder + "]Exception: " + ex.Message, true); }
                    MessageBox.Show("Directory.GetDirectories()" + "\nFolder: [" + folder + "]" + "\n" + ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (MyParentForm.log.isEnabled())
                {
                    MyParentForm.log.SendMessage("SearchDirectory", "Extentions:", false);
                    foreach(string ext in delExtensions)
                    {
                        MyParentForm.log.SendMessage("SearchDirectory", ext, false);
                    }
                }
                IEnumerable<string> filesToDel = files.Where(file => delFiles.Contains(file));
                if (MyParentForm.log.isEnabled())
                {
                    MyParentForm.log.SendMessage("SearchDirectory", "Deleted Files:", false);
                }
                try
                {
                    // One failing File.Delete ends the loop for the rest of this folder's files,
                    // but the catch below lets the subfolder recursion still run.
                    foreach (string file in filesToDel)
                    {
                        this.fileNameLabel.Text = file;
                        this.fileNameLabel.Refresh();
                        if (MyParentForm.log.isEnabled()) { MyParentForm.log.SendMessage("SearchDirectory", file, false); }
                        File.Delete(file);
                        ++count;     
                        // The position scales the running index onto Maximum, which the designer
                        // sets to 1000000. The long cast keeps 1000000 × index from overflowing
                        // int. With 250 files, the 100th file gives 1000000 × 100 / 250 = 400000.
                        int position = (int)((long)this.delProgressBarControl.Properties.Maximum * (++index) / this.filesToDelete);
                        // Positions are expected never to go down; if one would, the values are
                        // shown in a message box and the bar keeps its current position.
                        if (position < this.delProgressBarControl.Position)
                        {
                            MessageBox.Show(string.Format("Position = {0}\nNew Position = {1}\nIndex = {2}\nFiles To Delete = {3}\n", this.delProgressBarControl.Position, position, index, this.filesToDelete), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            this.delProgressBarControl.Position = position;
                        }
                        this.delProgressBarControl.Refresh();
                    }
                }
                catch (Exception ex)
                {
                    if (MyParentForm.log.isEnabled()) { MyParentForm.log.SendMessage("SearchDirectory", "Exception: " + ex.Message, true); }
                    MessageBox.Show("Error Deleting File.\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                foreach (string str in subDirectories)
                {
                    // Subfolder counts are added to this folder's count, so the root call returns
                    // the total deleted.
                    count += CleanDirectory(str, ref index);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error deleting file.\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (MyParentForm.log.isEnabled()) { MyParentForm.log.SendMessage("SearchDirectory", "Count = " + count.ToString(), false); }
            return count;
        }

        private void deleteButton_Click(object sender, System.EventArgs e)
        {
            if (MyParentForm.log.isEnabled()) { MyParentForm.log.SendMessage("SearchDirectory", "Delete Button Click.", false); }
            this.browseButton.Enabled = false;
            this.searchButton.Enabled = false;
            // Delete stays disabled after it runs, so a new search is needed before deleting
            // again.
            this.deleteButton.Enabled = false;
            // The shared progress counter starts at zero for each delete pass and is passed by
            // reference through the recursion.
            this.index = 0;
            this.delProgressBarControl.Position = 0;
            this.deletedFiles = CleanDirectory(this.currentDirectory, ref this.index);
            this.resultsTextBox.AppendText(string.Format("* Deleted {0} files.\r\n", this.deletedFiles));
            this.fileNameLabel.Text = "";
            this.searchButton.Enabled = true;
            this.browseButton.Enabled = true;
        }

        private void browseButton_Click(object sender, System.EventArgs e)
        {
            if (MyParentForm.log.isEnabled()) { MyParentForm.log.SendMessage("SearchDirectory", "Browse Button Click.", false); }
            using (FolderBrowserDialog fDialog = new FolderBrowserDialog())
            {
                fDialog.Description = "Select a directory";
                fDialog.ShowNewFolderButton = false;
                fDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                // The dialog opens at the typed path only when that path exists; otherwise it
                // starts at the MyComputer root.
                if (this.pathTextBox.Text != string.Empty && Directory.Exists(this.pathTextBox.Text))
                {
                    fDialog.SelectedPath = this.pathTextBox.Text;
                }
                if (fDialog.ShowDialog() == DialogResult.OK)
                {
                    this.pathTextBox.Text = fDialog.SelectedPath;
                }
            }
        }

        private void SearchDirectoryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MyParentForm.log.isEnabled()) { MyParentForm.log.SendMessage("SearchDirectory", "Form Closing.", true); }
            Downloader.Properties.Settings.Default.SearchPath = this.pathTextBox.Text;
            Downloader.Properties.Settings.Default.FileExtentions.Clear();
            // The items are inserted at position 0, so they are saved in reverse order. This
            // reuses the index field as the loop counter, which leaves it equal to the item count
            // after the loop.
            for (index = 0; index < this.extensionsMruEdit.Properties.Items.Count; index++)
            {
                Downloader.Properties.Settings.Default.FileExtentions.Insert(0, (string)this.extensionsMruEdit.Properties.Items[index]);
            }
            // This is the inverse of Load's arithmetic: with 5 items and SelectedIndex 1 it stores
            // 5 - 1 - 1 = 3. Load then reads it back as 5 - 3 - 1 = 1.
            Downloader.Properties.Settings.Default.FileExtentionsIndex = index - this.extensionsMruEdit.SelectedIndex - 1;

            Downloader.Properties.Settings.Default.ShowFiles = this.showFilesCheckBox.Checked;
            Downloader.Properties.Settings.Default.ShowSize = this.showSizeCheckBox.Checked;
            // All the changes above are persisted only by this Save call.
            Downloader.Properties.Settings.Default.Save();
        }

        public static long GetFileSizeOnDisk(string file)
        {
            return 0;
        }

    }
}
