/*
 * Drives the real MainForm on the test thread. Each test builds a fresh temp folder tree of sample
 * files, fills the form's controls by their designer names, clicks a button and pumps the message
 * loop until the form's background work ends, then checks where each file ended up. Open must come
 * first, because it installs the synchronization context that lets the form's callbacks run inside
 * Pump. Prepare then sets every input that Start and GetMetadata rely on. Start waits on the
 * private inWork flag, read by reflection, while GetMetadata waits for buttonStart to be enabled
 * again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace PDFFilter.Tests
{
    // Every test that drives the form is here, so that none runs beside another.
    public class MainFormTests
    {
        /// <summary>
        /// The WindowsFormsSynchronizationContext is installed before the form is built, so
        /// callbacks the form posts through the current context are queued to this thread's message
        /// loop and run when Pump calls Application.DoEvents.
        /// </summary>
        static MainForm Open()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            MainForm form = new MainForm();
            form.Show();
            return form;
        }

        /// <summary>
        /// Only the form's top-level Controls collection is searched. A missing name gives null, so
        /// the caller fails with a NullReferenceException on first use rather than at this cast.
        /// </summary>
        static T Get<T>(MainForm form, string name) where T : Control
        {
            return (T)form.Controls[name];
        }

        /// <summary>
        /// Polls done every 10 ms, processing pending messages on each pass, and fails the test
        /// after 60 seconds. The final DoEvents runs messages queued in the same pass that made
        /// done true, such as completion handlers.
        /// </summary>
        static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60), "the background work did not end");
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Application.DoEvents();
        }

        // in/text.pdf, in/shape.pdf (no text), in/sub/text2.pdf, in/sub/locked.pdf (encrypted), in/sub/bad.pdf (not a PDF)
        static string Tree()
        {
            // Creators Alpha and ALPHA, and producers Maker 1 and MAKER 1, differ only in case,
            // which the metadata tests rely on. The out and prot folders start empty so that Start
            // can be enabled.
            string root = Samples.NewFolder();
            Samples.Pdf(Path.Combine(root, "in", "text.pdf"), "Hello", "Alpha", "Maker 1");
            Samples.Pdf(Path.Combine(root, "in", "shape.pdf"), null, "ALPHA", "Maker 2");
            Samples.Pdf(Path.Combine(root, "in", "sub", "text2.pdf"), "World", "Beta", "MAKER 1");
            Samples.Pdf(Path.Combine(root, "in", "sub", "locked.pdf"), "Secret", "Gamma", "Maker 3", encrypted: true);
            File.WriteAllText(Path.Combine(root, "in", "sub", "bad.pdf"), "not a pdf");
            Directory.CreateDirectory(Path.Combine(root, "out"));
            Directory.CreateDirectory(Path.Combine(root, "prot"));
            return root;
        }

        /// <summary>
        /// The action is an index into comboBoxAction; the overwrite test shows that 0 overwrites,
        /// 1 skips and 2 adds a counter. The protected-file folder is always filled in, but it is
        /// used only when prot is true.
        /// </summary>
        static MainForm Prepare(string root, bool byText, int action = 0, bool prot = false)
        {
            MainForm form = Open();
            Get<TextBox>(form, "textBoxInput").Text = Path.Combine(root, "in");
            Get<TextBox>(form, "textBoxOutput").Text = Path.Combine(root, "out");
            Get<RadioButton>(form, byText ? "radioButtonText" : "radioButtonMeta").Checked = true;
            Get<ComboBox>(form, "comboBoxAction").SelectedIndex = action;
            Get<CheckBox>(form, "checkBoxProt").Checked = prot;
            Get<TextBox>(form, "textBoxProt").Text = Path.Combine(root, "prot");
            return form;
        }

        static void Start(MainForm form)
        {
            // The field is looked up before the click, because PerformClick runs the handler
            // synchronously and may start the background work at once. If the field were renamed,
            // GetField would give null and GetValue would throw.
            FieldInfo inWork = typeof(MainForm).GetField("inWork", BindingFlags.NonPublic | BindingFlags.Instance);
            Get<Button>(form, "buttonStart").PerformClick();
            Pump(() => !(bool)inWork.GetValue(form));
        }

        static string[] GetMetadata(MainForm form, int metadata)
        {
            // Index 0 lists creators and 1 lists producers, as the expected values in the metadata
            // test show.
            Get<ComboBox>(form, "comboBoxMetadata").SelectedIndex = metadata;
            Get<Button>(form, "buttonMeta").PerformClick();
            Pump(() => Get<Button>(form, "buttonStart").Enabled);
            // Items are lowercased and sorted so the comparison ignores their order and case. A
            // duplicate would still appear twice.
            return Get<CheckedListBox>(form, "checkedListBoxMeta").Items.Cast<string>().Select(s => s.ToLower()).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void StartOpensTheWindow()
        {
            using (MainForm form = Open())
            {
                Assert.True(form.Visible);
                Assert.Equal("PDF Filter", form.Text);
                // Checks that the 16-pixel icon is the one loaded.
                Assert.Equal(16, form.Icon.Width);
            }
        }

        [Fact]
        public void TextSearchMovesPdfsWithTextKeepingSubfolders()
        {
            string root = Tree();
            using (MainForm form = Prepare(root, true))
            {
                Start(form);
            }
            // The sub folder is recreated under out, so the relative path is kept.
            Assert.True(File.Exists(Path.Combine(root, "out", "text.pdf")));
            Assert.True(File.Exists(Path.Combine(root, "out", "sub", "text2.pdf")));
            Assert.False(File.Exists(Path.Combine(root, "in", "text.pdf")));
            // The file with no text stays in the input, as do the encrypted and broken files,
            // because protected handling is off.
            Assert.True(File.Exists(Path.Combine(root, "in", "shape.pdf")));
            Assert.True(File.Exists(Path.Combine(root, "in", "sub", "locked.pdf")));
            Assert.True(File.Exists(Path.Combine(root, "in", "sub", "bad.pdf")));
        }

        [Fact]
        public void GetMetadataListsEachCreatorOrProducerOnce()
        {
            string root = Tree();
            using (MainForm form = Prepare(root, false))
            {
                // Each name appears once even though two files differ only in case. Gamma and
                // Maker 3 belong to the encrypted file and do not appear.
                Assert.Equal(new[] { "alpha", "beta" }, GetMetadata(form, 0));
                Assert.Equal(new[] { "maker 1", "maker 2" }, GetMetadata(form, 1));
            }
        }

        [Fact]
        public void MetadataFilterMovesOnlyTickedCreators()
        {
            string root = Tree();
            using (MainForm form = Prepare(root, false))
            {
                GetMetadata(form, 0);
                CheckedListBox list = Get<CheckedListBox>(form, "checkedListBoxMeta");
                for (int i = 0; i < list.Items.Count; i++)
                {
                    // Ticks only the Alpha creator, matching case-insensitively because the list
                    // may keep either spelling.
                    list.SetItemChecked(i, list.Items[i].ToString().ToLower() == "alpha");
                }
                Start(form);
            }
            Assert.True(File.Exists(Path.Combine(root, "out", "text.pdf")));
            // shape.pdf has no text but is still moved, because this run filters by creator.
            Assert.True(File.Exists(Path.Combine(root, "out", "shape.pdf")));
            Assert.True(File.Exists(Path.Combine(root, "in", "sub", "text2.pdf")));
            // No file matched in sub, so no out/sub folder is created.
            Assert.False(Directory.Exists(Path.Combine(root, "out", "sub")));
        }

        [Fact]
        public void ProtectedAndBrokenPdfsGoToTheProtectedFolder()
        {
            string root = Tree();
            using (MainForm form = Prepare(root, true, 0, true))
            {
                Start(form);
            }
            // The subfolder is mirrored under prot, just as it is under out.
            Assert.True(File.Exists(Path.Combine(root, "prot", "sub", "locked.pdf")));
            Assert.True(File.Exists(Path.Combine(root, "prot", "sub", "bad.pdf")));
            Assert.True(File.Exists(Path.Combine(root, "out", "sub", "text2.pdf")));
        }

        [Fact]
        public void IfFileExistsOverwritesSkipsOrAddsCounter()
        {
            // Each action gets its own new tree, so earlier runs leave no files behind. For
            // example, action 2 leaves the old file alone and writes the moved file as
            // text001.pdf.
            for (int action = 0; action < 3; action++)
            {
                string root = Tree();
                string existing = Path.Combine(root, "out", "text.pdf");
                File.WriteAllText(existing, "old");
                using (MainForm form = Prepare(root, true, action))
                {
                    Start(form);
                }
                // Action 0 is the only one that replaces the content of the existing file.
                Assert.Equal(action == 0, File.ReadAllText(existing) != "old");
                Assert.Equal(action == 1, File.Exists(Path.Combine(root, "in", "text.pdf")));
                Assert.Equal(action == 2, File.Exists(Path.Combine(root, "out", "text001.pdf")));
            }
        }

        [Fact]
        public void SettingsAreRememberedInTheRegistry()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"HKEY_CURRENT_USER\Software\Example Vendor\PDF Filter", false);
            string root = Tree();
            using (MainForm form = Prepare(root, false, 2, true))
            {
                Get<ComboBox>(form, "comboBoxMetadata").SelectedIndex = 1;
                // The values set by Prepare and the metadata choice are expected to be saved when
                // the form closes, so the second form below can read them back.
                form.Close();
            }
            using (MainForm form = Open())
            {
                Assert.Equal(Path.Combine(root, "in"), Get<TextBox>(form, "textBoxInput").Text);
                Assert.Equal(Path.Combine(root, "out"), Get<TextBox>(form, "textBoxOutput").Text);
                Assert.Equal(2, Get<ComboBox>(form, "comboBoxAction").SelectedIndex);
                Assert.True(Get<RadioButton>(form, "radioButtonMeta").Checked);
                Assert.Equal(1, Get<ComboBox>(form, "comboBoxMetadata").SelectedIndex);
                Assert.True(Get<CheckBox>(form, "checkBoxProt").Checked);
                Assert.Equal(Path.Combine(root, "prot"), Get<TextBox>(form, "textBoxProt").Text);
            }
        }

        [Fact]
        public void StartIsEnabledOnlyForExistingFolders()
        {
            string root = Tree();
            using (MainForm form = Prepare(root, true))
            {
                Button start = Get<Button>(form, "buttonStart");
                // The enabled state follows each Text or Checked change at once, with no pumping
                // needed.
                Assert.True(start.Enabled);
                Get<TextBox>(form, "textBoxInput").Text = Path.Combine(root, "missing");
                Assert.False(start.Enabled);
                Get<TextBox>(form, "textBoxInput").Text = Path.Combine(root, "in");
                Get<TextBox>(form, "textBoxOutput").Text = Path.Combine(root, "missing");
                Assert.False(start.Enabled);
                Get<TextBox>(form, "textBoxOutput").Text = Path.Combine(root, "out");
                Get<CheckBox>(form, "checkBoxProt").Checked = true;
                // The protected folder is checked only while checkBoxProt is ticked.
                Get<TextBox>(form, "textBoxProt").Text = Path.Combine(root, "missing");
                Assert.False(start.Enabled);
                Get<TextBox>(form, "textBoxProt").Text = Path.Combine(root, "prot");
                Assert.True(start.Enabled);
            }
        }
    }
}
