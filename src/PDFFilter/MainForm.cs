/*
 * Moves PDF files from an input folder tree into a mirrored output tree, keeping only files that
 * pass a filter: either the file contains text, or its Creator or Producer value matches one of
 * the values checked in the list. The "Get metadata" pass runs on a BackgroundWorker: it
 * recursively gathers PDF paths into metaFiles, reads the chosen field of each, and collects the
 * distinct values into metadata, which fills the checked list when the pass ends. Start then
 * replaces metadata with the checked values, builds Trio path triples through CollectFiles, and
 * bw_DoWork moves the files that match. Files that fail TryOpenPdf can be sent to a separate
 * protected folder. The inMeta and inWork flags act both as run state and as stop requests, and
 * the workers' percentages are drawn as bars by the buttons' Paint handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using PDFFunctionsITXTSharp;

namespace PDFFilter
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Last percentage reported by the Start pass and the metadata pass. A value of 0 draws no
        /// bar.
        /// </summary>
        int perc = 0; int metaPerc = 0;
        /// <summary>
        /// Each flag is true while its pass runs. A second click on the button clears it, which
        /// makes the worker's loops break, and the worker also clears it when it finishes.
        /// </summary>
        bool inMeta = false; bool inWork = false;
        /// <summary>
        /// Candidate paths for the move pass, then the metadata values. metadata holds the distinct
        /// values found during the metadata pass and is replaced by the checked values when Start
        /// is clicked. metaFiles holds the PDF paths scanned by the metadata pass.
        /// </summary>
        List<Trio> files = new List<Trio>(); List<string> metadata = new List<String>(); List<string> metaFiles = new List<String>();
        public MainForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Restores the settings saved by MainForm_FormClosing and falls back to the given defaults
        /// when a value is absent.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"HKEY_CURRENT_USER\Software\Example Vendor\PDF Filter"))
            {
                textBoxInput.Text = (string)rk.GetValue("input-folder", "");
                textBoxOutput.Text = (string)rk.GetValue("output-folder", "");
                comboBoxAction.SelectedIndex = (int)rk.GetValue("action", 0);
                // Position is stored as "X Y". It is applied only when it holds two non-negative
                // integers and the corner lies at least 32 pixels inside the primary monitor. For
                // example, "100 200" on a 1920x1080 screen gives 132 < 1920 and 232 < 1080, so the
                // window is moved.
                string position = (string)rk.GetValue("position", "");
                if (position.Length > 0)
                {
                    string[] p = position.Split(' ');
                    if (p.Length == 2)
                    {
                        int x = 0; int y = 0;
                        if (int.TryParse(p[0], out x) && int.TryParse(p[1], out y) && x >= 0 && y >= 0)
                        {
                            System.Drawing.Size scr = SystemInformation.PrimaryMonitorSize;
                            if ((x + 32) < scr.Width && (y + 32) < scr.Height)
                            {
                                Location = new Point(x, y);
                            }
                        }
                    }
                }
                // The stored value "2" selects metadata filtering and any other value selects
                // text. Setting Checked raises CheckedChanged, which runs EnableControls.
                string m = (string)rk.GetValue("method", "1");
                if (m == "2")
                {
                    radioButtonMeta.Checked = true;
                }
                else
                {
                    radioButtonText.Checked = true;
                }
                comboBoxMetadata.SelectedIndex = (int)rk.GetValue("metadata", 0);
                // The flag is stored as the string "true" or "false" rather than as a number.
                checkBoxProt.Checked = ((string)rk.GetValue("protected", "false") == "true");
                textBoxProt.Text = (string)rk.GetValue("protected-folder", "");
            }
        }
        /// <summary>
        /// Saves the same values that MainForm_Load reads. action and metadata are written as
        /// integers to match the (int) casts on load.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"HKEY_CURRENT_USER\Software\Example Vendor\PDF Filter"))
            {
                rk.SetValue("input-folder", textBoxInput.Text);
                rk.SetValue("output-folder", textBoxOutput.Text);
                rk.SetValue("action", comboBoxAction.SelectedIndex);
                rk.SetValue("position", Location.X.ToString() + " " + Location.Y.ToString());
                rk.SetValue("method", radioButtonText.Checked ? "1" : "2");
                rk.SetValue("metadata", comboBoxMetadata.SelectedIndex);
                rk.SetValue("protected", checkBoxProt.Checked ? "true" : "false");
                rk.SetValue("protected-folder", textBoxProt.Text);
            }
        }
        /// <summary>
        /// Any edit to a folder path re-checks whether the buttons can be enabled.
        /// </summary>
        private void textBoxInput_TextChanged(object sender, EventArgs e)
        {
            EnableStart();
        }
        private void buttonInput_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.SelectedPath = textBoxInput.Text;
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    textBoxInput.Text = fbd.SelectedPath;
                }
            }
        }
        private void textBoxOutput_TextChanged(object sender, EventArgs e)
        {
            EnableStart();
        }
        /// <summary>
        /// Start is enabled only when the trimmed input and output paths both exist. When
        /// protection is checked, the protected folder must also be non-empty and exist; that path
        /// is not trimmed. buttonMeta depends on the input and output folders alone.
        /// </summary>
        private void EnableStart()
        {
            string inputFolder = textBoxInput.Text.Trim();
            string outputFolder = textBoxOutput.Text.Trim();
            bool ok = false;
            if (inputFolder.Length > 0 && outputFolder.Length > 0 && Directory.Exists(inputFolder) && Directory.Exists(outputFolder))
            {
                ok = true;
            }
            buttonMeta.Enabled = ok;
            if (checkBoxProt.Checked)
            {
                string protFolder = textBoxProt.Text;
                if (protFolder.Length == 0 || !Directory.Exists(protFolder))
                {
                    ok = false;
                }
            }
            buttonStart.Enabled = ok;
        }
        private void buttonOutput_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.SelectedPath = textBoxOutput.Text;
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    textBoxOutput.Text = fbd.SelectedPath;
                }
            }
        }
        private void radioButtonText_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
        }
        /// <summary>
        /// The metadata controls follow the radio choice. buttonMeta also requires Start to be
        /// enabled, so it stays off while the folders are invalid.
        /// </summary>
        private void EnableControls()
        {
            labelMetadata.Enabled = radioButtonMeta.Checked;
            comboBoxMetadata.Enabled = radioButtonMeta.Checked;
            buttonMeta.Enabled = (radioButtonMeta.Checked && buttonStart.Enabled);
            checkedListBoxMeta.Enabled = radioButtonMeta.Checked;
        }
        private void radioButtonMeta_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
        }
        /// <summary>
        /// The first click starts a pass. The next click clears inMeta so the worker stops at its
        /// next check, and bw_DoMeta itself resets the flag on completion.
        /// </summary>
        private void buttonMeta_Click(object sender, EventArgs e)
        {
            inMeta = !inMeta;
            if (inMeta)
            {
                // Previous results are discarded so the list shows only the values from this scan.
                metaPerc = 0; metadata.Clear(); metaFiles.Clear();
                checkedListBoxMeta.Items.Clear();
                // Start stays disabled while the metadata pass runs, so the two passes do not
                // share the metadata list at the same time. bw_RunMetaCompleted enables it again.
                buttonStart.Enabled = false;
                buttonStart.Refresh();
                BackgroundWorker bw = new BackgroundWorker();
                bw.WorkerReportsProgress = true;
                bw.ProgressChanged += new ProgressChangedEventHandler(bw_MetaChanged);
                bw.DoWork += new DoWorkEventHandler(bw_DoMeta);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunMetaCompleted);
                // creator is true when the first entry ("Creator") is selected. Protection is
                // passed as off because this pass moves no files.
                ThreadArgs ta = new ThreadArgs(bw, textBoxInput.Text, textBoxOutput.Text, radioButtonText.Checked, comboBoxMetadata.SelectedIndex == 0, comboBoxAction.SelectedIndex, false, "");
                bw.RunWorkerAsync(ta);
            }
        }
        /// <summary>
        /// Runs after the worker returns. It lists every collected value in the order it was found,
        /// then enables Start again.
        /// </summary>
        private void bw_RunMetaCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            foreach (string s in metadata)
            {
                checkedListBoxMeta.Items.Add(s);
            }
            buttonStart.Enabled = true;
            buttonStart.Refresh();
        }
        /// <summary>
        /// This handler toggles the pass in the same way as buttonMeta_Click. No completion handler
        /// is attached, so the end of the pass shows only through inWork being reset and the last
        /// progress repaint.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            inWork = !inWork;
            if (inWork)
            {
                // metadata is rebuilt from the checked items. bw_DoWork compares each file against
                // this list, so with nothing checked no file matches in metadata mode.
                files.Clear();
                metadata.Clear();
                foreach (object o in checkedListBoxMeta.CheckedItems)
                {
                    metadata.Add(o.ToString());
                }
                BackgroundWorker bw = new BackgroundWorker();
                bw.WorkerReportsProgress = true;
                bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                ThreadArgs ta = new ThreadArgs(bw, textBoxInput.Text, textBoxOutput.Text, radioButtonText.Checked, comboBoxMetadata.SelectedIndex == 0, comboBoxAction.SelectedIndex, checkBoxProt.Checked, textBoxProt.Text);
                bw.RunWorkerAsync(ta);
            }
        }
        /// <summary>
        /// Walks the tree depth-first. It adds the *.pdf files of each folder before it descends
        /// into the subfolders. A cleared inMeta stops both loops at each level.
        /// </summary>
        private void CollectMeta(string inputFolder, bool creator)
        {
            string[] f = Directory.GetFiles(inputFolder, "*.pdf");
            foreach (string s in f)
            {
                if (!inMeta)
                {
                    break;
                }
                metaFiles.Add(s);
            }
            string[] d = Directory.GetDirectories(inputFolder);
            foreach (string s in d)
            {
                if (!inMeta)
                {
                    break;
                }
                // The child path is rebuilt from the parent path and the subfolder's name, so it
                // is the same folder returned by GetDirectories.
                CollectMeta(inputFolder + Path.DirectorySeparatorChar + Path.GetFileName(s), creator);
            }
        }
        /// <summary>
        /// Mirrors each PDF's relative path under the output folder and, when protFolder is
        /// non-empty, under the protected folder. For example, in\sub\a.pdf maps to out\sub\a.pdf.
        /// An empty protected path tells bw_DoWork not to route that file.
        /// </summary>
        private void CollectFiles(string inputFolder, string outputFolder, string protFolder)
        {
            string[] f = Directory.GetFiles(inputFolder, "*.pdf");
            foreach (string s in f)
            {
                string pf = "";
                if (protFolder.Length > 0)
                {
                    pf = protFolder + Path.DirectorySeparatorChar + Path.GetFileName(s);
                }
                files.Add(new Trio(inputFolder + Path.DirectorySeparatorChar + Path.GetFileName(s), outputFolder + Path.DirectorySeparatorChar + Path.GetFileName(s), pf));
                // When inWork is cleared, only the file loop of the current folder ends. The
                // subfolder loop below has no such check and keeps descending.
                Application.DoEvents();
                if (!inWork)
                {
                    break;
                }
            }
            string[] d = Directory.GetDirectories(inputFolder);
            foreach (string s in d)
            {
                string pf = "";
                if (protFolder.Length > 0)
                {
                    pf = protFolder + Path.DirectorySeparatorChar + Path.GetFileName(s);
                }
                CollectFiles(inputFolder + Path.DirectorySeparatorChar + Path.GetFileName(s), outputFolder + Path.DirectorySeparatorChar + Path.GetFileName(s), pf);
            }
        }
        /// <summary>
        /// Reports progress 1 while scanning and 2 after the scan, then maps each file to a value
        /// from 3 to 100. For example, with 49 files, i=0 gives 3 and i=48 gives 98*48/49+3 = 99.
        /// Progress is reported only when the value changes, which limits repaints.
        /// </summary>
        private void bw_DoMeta(object sender, DoWorkEventArgs e)
        {
            ThreadArgs ta = e.Argument as ThreadArgs;
            ta.bw.ReportProgress(1);
            CollectMeta(ta.inputFolder, ta.creator);
            ta.bw.ReportProgress(2);
            metadata.Sort();
            int p = 2;
            if (inMeta)
            {
                for (int i = 0; i < metaFiles.Count; i++)
                {
                    int progress = 98 * i / metaFiles.Count + 3;
                    if (progress > 100)
                    {
                        progress = 100;
                    }
                    if (p != progress)
                    {
                        p = progress;
                        ta.bw.ReportProgress(p);
                    }
                    if (!inMeta)
                    {
                        break;
                    }
                    // Any failure to open or read a file is ignored, so unreadable files add no
                    // value.
                    try
                    {
                        string value = "";
                        using (PdfInfo pi = PdfInfo.Open(metaFiles[i]))
                        {
                            if (ta.creator)
                            {
                                value = pi.Creator;
                            }
                            else
                            {
                                value = pi.Producer;
                            }
                        }
                        // Empty values are skipped. Values are compared case-insensitively, and
                        // the first spelling found is the one kept.
                        if (value.Length > 0)
                        {
                            bool isNew = true;
                            foreach (string v in metadata)
                            {
                                if (v.ToLower() == value.ToLower())
                                {
                                    isNew = false;
                                    break;
                                }
                            }
                            if (isNew)
                            {
                                metadata.Add(value);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // A full run ends at 100. A stopped run keeps its last percentage. Clearing inMeta
            // resets the button label to "Get metadata" when the final progress report repaints
            // it.
            if (inMeta)
            {
                p = 100;
            }
            inMeta = false;
            ta.bw.ReportProgress(p);
        }
        /// <summary>
        /// Uses the same progress scheme as bw_DoMeta. Each file is either filtered and moved to
        /// its output path, sent to its protected path, or left where it is.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            ThreadArgs ta = e.Argument as ThreadArgs;
            ta.bw.ReportProgress(1);
            CollectFiles(ta.inputFolder, ta.outputFolder, ta.prot ? ta.protFolder : "");
            ta.bw.ReportProgress(2);
            int p = 2; string s;
            if (inWork)
            {
                for (int i = 0; i < files.Count; i++)
                {
                    int progress = 98 * i / files.Count + 3;
                    if (progress > 100)
                    {
                        progress = 100;
                    }
                    if (p != progress)
                    {
                        p = progress;
                        ta.bw.ReportProgress(p);
                    }
                    if (!inWork)
                    {
                        break;
                    }
                    try
                    {
                        string f = files[i].inputFile;
                        bool isProt = false;
                        // The protected check runs only when protection is on and the file has a
                        // protected path. A file that TryOpenPdf cannot open skips the filters and
                        // goes to protFile.
                        if (ta.prot && files[i].protFile.Length > 0)
                        {
                            if (!PdfInfo.TryOpenPdf(f))
                            {
                                isProt = true;
                            }
                        }
                        if (!isProt)
                        {
                            // In text mode a file is kept only when ContainText reports text. In
                            // metadata mode it is kept only when its non-empty Creator or Producer
                            // value matches a checked value case-insensitively.
                            if (ta.useText)
                            {
                                bool contains = false;
                                using (PdfInfo pi = PdfInfo.Open(f))
                                {
                                    if (pi.ContainText())
                                    {
                                        contains = true;
                                    }
                                }
                                if (!contains)
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                string value = "";
                                using (PdfInfo pi = PdfInfo.Open(f))
                                {
                                    if (ta.creator)
                                    {
                                        value = pi.Creator;
                                    }
                                    else
                                    {
                                        value = pi.Producer;
                                    }
                                }
                                if (value.Length > 0)
                                {
                                    bool contains = false;
                                    foreach (string v in metadata)
                                    {
                                        if (v.ToLower() == value.ToLower())
                                        {
                                            contains = true;
                                            break;
                                        }
                                    }
                                    if (!contains)
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                        string o = files[i].outputFile;
                        if (isProt)
                        {
                            o = files[i].protFile;
                        }
                        // Creates the mirrored subfolder on demand, because CollectFiles only
                        // builds the paths.
                        string d = Path.GetDirectoryName(o);
                        if (!Directory.Exists(d))
                        {
                            Directory.CreateDirectory(d);
                        }
                        // The action values follow the combo order. 0 deletes the existing file
                        // and moves over it, 1 leaves the source in place, and 2 adds a
                        // three-digit counter before the extension, so report.pdf becomes
                        // report001.pdf, then report002.pdf. If counters 001 to 999 are all taken,
                        // o is unchanged and File.Move throws.
                        if (File.Exists(o))
                        {
                            if (ta.action == 0)
                            {
                                File.Delete(o);
                            }
                            if (ta.action == 1)
                            {
                                continue;
                            }
                            if (ta.action == 2)
                            {
                                for (int counter = 1; counter < 1000; counter++)
                                {
                                    s = Path.GetDirectoryName(o) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(o) + counter.ToString("000") + Path.GetExtension(o);
                                    if (!File.Exists(s))
                                    {
                                        o = s; break;
                                    }
                                }
                            }
                        }
                        // Any exception from here or above ends work on this file only; the loop
                        // continues with the next one.
                        File.Move(f, o);
                    }
                    catch
                    {
                    }
                }
            }
            // The same ending as bw_DoMeta: 100 only on a full run. Clearing inWork switches the
            // button label back to "Start".
            if (inWork)
            {
                p = 100;
            }
            inWork = false;
            ta.bw.ReportProgress(p);
        }
        /// <summary>
        /// Stores the percentage for buttonMeta_Paint and forces an immediate repaint.
        /// bw_ProgressChanged does the same for buttonStart.
        /// </summary>
        private void bw_MetaChanged(object sender, ProgressChangedEventArgs e)
        {
            metaPerc = e.ProgressPercentage;
            buttonMeta.Refresh();
            Application.DoEvents();
        }
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            perc = e.ProgressPercentage;
            buttonStart.Refresh();
            Application.DoEvents();
        }
        /// <summary>
        /// The button has no Text, so this handler draws both the label and the bar. The bar fills
        /// the client area inset by 4 pixels in proportion to perc. For example, a 153-pixel button
        /// gives 145 pixels, and 50% gives 72. The bar colour is 6/7 of each back-colour channel,
        /// so 240 becomes 205.
        /// </summary>
        private void buttonStart_Paint(object sender, PaintEventArgs e)
        {
            if (perc > 0)
            {
                Rectangle r = buttonStart.ClientRectangle;
                r.Inflate(-4, -4);
                r.Width = (r.Width * perc) / 100;
                using (Brush brush = new SolidBrush(Color.FromArgb(((buttonStart.BackColor.R * 6) / 7), ((buttonStart.BackColor.G * 6) / 7), ((buttonStart.BackColor.B * 6) / 7))))
                {
                    e.Graphics.FillRectangle(brush, r);
                }
            }
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            // Shows "Stop" while a pass runs. Grey text marks the disabled state, since the label
            // is drawn by hand.
            e.Graphics.DrawString(!inWork ? "Start" : "Stop", buttonStart.Font, buttonStart.Enabled ? SystemBrushes.WindowText : SystemBrushes.GrayText, new RectangleF(0f, 0f, buttonStart.ClientRectangle.Width, buttonStart.ClientRectangle.Height), sf);
        }
        /// <summary>
        /// Draws the metadata button in the same way as buttonStart_Paint, using metaPerc and the
        /// inMeta label.
        /// </summary>
        private void buttonMeta_Paint(object sender, PaintEventArgs e)
        {
            if (metaPerc > 0)
            {
                Rectangle r = buttonMeta.ClientRectangle;
                r.Inflate(-4, -4);
                r.Width = (r.Width * metaPerc) / 100;
                using (Brush brush = new SolidBrush(Color.FromArgb(((buttonMeta.BackColor.R * 6) / 7), ((buttonMeta.BackColor.G * 6) / 7), ((buttonMeta.BackColor.B * 6) / 7))))
                {
                    e.Graphics.FillRectangle(brush, r);
                }
            }
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawString(!inMeta ? "Get metadata" : "Stop", buttonMeta.Font, buttonMeta.Enabled ? SystemBrushes.WindowText : SystemBrushes.GrayText, new RectangleF(0f, 0f, buttonMeta.ClientRectangle.Width, buttonMeta.ClientRectangle.Height), sf);
        }
        private void buttonProt_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.SelectedPath = textBoxProt.Text;
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    textBoxProt.Text = fbd.SelectedPath;
                }
            }
        }
        /// <summary>
        /// Only toggles the protected-folder inputs. Start is re-checked when one of the path text
        /// boxes changes.
        /// </summary>
        private void checkBoxProt_CheckedChanged(object sender, EventArgs e)
        {
            textBoxProt.Enabled = checkBoxProt.Checked;
            buttonProt.Enabled = checkBoxProt.Checked;
        }
        private void textBoxProt_TextChanged(object sender, EventArgs e)
        {
            EnableStart();
        }
    }
    /// <summary>
    /// The source path, mirrored output path and mirrored protected path for one PDF. protFile is
    /// empty when protection is off.
    /// </summary>
    class Trio
    {
        internal string inputFile;
        internal string outputFile;
        internal string protFile;
        internal Trio(string inputFile, string outputFile, string protFile)
        {
            this.inputFile = inputFile;
            this.outputFile = outputFile;
            this.protFile = protFile;
        }
    }
    /// <summary>
    /// Snapshot of the form's settings taken when a pass starts and handed to the worker through
    /// RunWorkerAsync. bw is the worker the pass reports progress through.
    /// </summary>
    class ThreadArgs
    {
        internal BackgroundWorker bw;
        internal string inputFolder;
        internal string outputFolder;
        internal bool useText;
        internal bool creator;
        internal int action;
        internal bool prot = false;
        internal string protFolder = "";
        internal ThreadArgs(BackgroundWorker bw, string inputFolder, string outputFolder, bool useText, bool creator, int action, bool prot, string protFolder)
        {
            this.bw = bw;
            this.inputFolder = inputFolder;
            this.outputFolder = outputFolder;
            this.useText = useText;
            this.creator = creator;
            this.action = action;
            this.prot = prot;
            this.protFolder = protFolder;
        }
    }
}
