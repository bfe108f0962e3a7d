/*
 * Drives the SDK's own OpenFileDialog through its form with real keyboard and mouse events sent by
 * xdotool, checking listing, navigation, filtering, picking, error reporting, multi-selection and
 * folder creation. Each test opens the dialog inside Drive and lists the handlers from On and
 * MessageBox in the order the windows are expected to appear, so that order must match what the
 * dialog raises. The constructor fills the test's own folder with one subfolder and two files,
 * which the assertions treat as the whole listing. The small helpers find controls on the form by
 * name to read the list, the shown path and the name field.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs;
using Xunit;
using static PellaRen.Tests.Ui;

namespace PellaRen.Tests
{
    /// <summary>
    /// The attachment dialog (OpenFileDialog, OpenFileDialogForm, FileSystemBrowser), driven with
    /// the keyboard and the mouse under Xvfb.
    /// </summary>
    public class OpenFileDialogTests
    {
        private readonly string folder = Temp.Folder();

        public OpenFileDialogTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "cartella"));
            File.WriteAllText(Path.Combine(folder, "cartella", "dentro.txt"), "x");
            // 1500 zero bytes, which the listing is expected to show as 2 Kb rather than 1.
            File.WriteAllBytes(Path.Combine(folder, "a.txt"), new byte[1500]);
            File.WriteAllText(Path.Combine(folder, "b.pdf"), "%PDF-1.4");
        }

        private static ListView List(Form f)
        {
            // The list view is taken as the first child control of the FSBrowser control.
            return (ListView)Find<FileSystemBrowser>(f, "FSBrowser").Controls[0];
        }

        private static string[] Names(Form f)
        {
            return List(f).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        private static void Keys(Form f, string keys)
        {
            // Focus is moved to the form's window and waited for first, so the keys reach the
            // dialog and not whatever window had focus before.
            Xdotool.Run("windowfocus --sync " + f.Handle);
            Xdotool.RunPumping("key --delay 100 " + keys);
        }

        private static void Type(Form f, string field, string text)
        {
            // The named field gets keyboard focus inside the form, and the window gets it from
            // xdotool, before typing; the Return that follows submits the field.
            Find<Control>(f, field).Focus();
            Xdotool.Run("windowfocus --sync " + f.Handle);
            Xdotool.RunPumping("type --delay 20 '" + text + "'");
            Xdotool.RunPumping("key Return");
        }

        private static string Shown(Form f)
        {
            // The shown path goes through Temp.Unix and loses any trailing slash, so it compares
            // equal to paths built with Path.Combine.
            return Temp.Unix(Find<TextBox>(f, "FolderPathField").Text).TrimEnd('/');
        }

        [Fact]
        public void Lists_folders_then_files_navigates_and_returns_the_file_picked()
        {
            var dialog = new Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs.OpenFileDialog { Title = "Scegli", InitialDirectory = folder, Filter = "Tutti i file (*.*)|*.*|PDF (*.pdf)|*.pdf" };

            Assert.Equal(DialogResult.OK, Drive(() => dialog.ShowDialog(), On("OpenFileDialogForm", f =>
            {
                Assert.Equal("Scegli", f.Text);
                Assert.Equal(folder, Shown(f));
                // The folder comes first; the files follow in an order the test does not rely on,
                // hence the sort.
                Assert.Equal("cartella", Names(f)[0]);
                Assert.Equal(new[] { "a.txt", "b.pdf" }, Names(f).Skip(1).OrderBy(n => n));
                ListViewItem txt = List(f).Items.Cast<ListViewItem>().Single(i => i.Text == "a.txt");
                // Sub-item 1 holds the modification time, 2 the type description and 3 the size.
                Assert.Equal(new[] { "File TXT", "2 Kb" }, new[] { txt.SubItems[2].Text, txt.SubItems[3].Text });
                Assert.Equal(File.GetLastWriteTime(Path.Combine(folder, "a.txt")).ToString("dd/MM/yyyy HH:mm"), txt.SubItems[1].Text);
                // Icons in the small image list are keyed by file name.
                Assert.True(List(f).SmallImageList.Images.ContainsKey("a.txt"));
                Assert.Equal("Cartella di file", List(f).Items[0].SubItems[2].Text);

                // Enter on a folder opens it; Back, Forward and Up move through the history.
                List(f).Focus();
                // Selecting and focusing the first item, the folder, makes Return act on it.
                List(f).Items[0].Selected = true;
                List(f).Items[0].Focused = true;
                Keys(f, "Return");
                Assert.Equal(Path.Combine(folder, "cartella"), Shown(f));
                Assert.Equal(new[] { "dentro.txt" }, Names(f));
                Click(f, "PreviousButton");
                Assert.Equal(folder, Shown(f));
                Click(f, "NextButton");
                Assert.Equal(Path.Combine(folder, "cartella"), Shown(f));
                Click(f, "ParentButton");
                Assert.Equal(folder, Shown(f));

                // A folder typed in the path field is opened; F5 shows a file added meanwhile.
                Type(f, "FolderPathField", Path.Combine(folder, "cartella"));
                Assert.Equal(Path.Combine(folder, "cartella"), Shown(f));
                // The file is written after the folder is already shown, so only the F5 refresh
                // can bring it into the list.
                File.WriteAllText(Path.Combine(folder, "cartella", "nuovo.txt"), "x");
                Keys(f, "F5");
                Assert.Contains("nuovo.txt", Names(f));
                // Back to the top folder, where the filter is tried.
                Click(f, "ParentButton");

                // The filter list limits the files, and a double-click on one picks it.
                Find<ComboBox>(f, "FiltersCombo").SelectedIndex = 1;
                Assert.Equal(new[] { "cartella", "b.pdf" }, Names(f));
                // The item's bounds are turned into screen coordinates, 10 pixels in and halfway
                // down, because xdotool moves the real pointer in screen space.
                Rectangle bounds = List(f).Items[1].Bounds;
                Point pdf = List(f).PointToScreen(new Point(bounds.X + 10, bounds.Y + bounds.Height / 2));
                Xdotool.RunPumping(string.Format("mousemove {0} {1} click --repeat 2 --delay 80 1", pdf.X, pdf.Y));
            })));
            Assert.Equal(Path.Combine(folder, "b.pdf"), Temp.Unix(dialog.FileName));

            // No filter lists every file, and a preset name is offered and taken with OK.
            var plain = new Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs.OpenFileDialog { InitialDirectory = folder, Filter = "", FileName = "a.txt" };
            Assert.Equal(DialogResult.OK, Drive(() => plain.ShowDialog(), On("OpenFileDialogForm", f =>
            {
                Assert.Equal(new[] { "a.txt", "b.pdf" }, Names(f).Skip(1).OrderBy(n => n));
                Assert.Equal("a.txt", Find<ComboBox>(f, "FileNamesField").Text);
                Click(f, "OkButton");
            })));
            Assert.Equal(Path.Combine(folder, "a.txt"), Temp.Unix(plain.FileName));
        }

        [Fact]
        public void A_missing_name_gets_a_message_and_reaches_ErrorRaising_and_MultiSelect_returns_several()
        {
            // Every message raised through ErrorRaising is collected so the test can count them
            // afterwards.
            var dialog = new Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs.OpenFileDialog { InitialDirectory = folder, Filter = "Tutti i file (*.*)|*.*" };
            var errors = new System.Collections.Generic.List<string>();
            dialog.ErrorRaising += (sender, args) => errors.Add(args.Message);

            // A missing name brings a message box, two quoted names without MultiSelect bring
            // another, and a single existing name finally closes the dialog with OK.
            Assert.Equal(DialogResult.OK, Drive(() => dialog.ShowDialog(),
                On("OpenFileDialogForm", f => { Find<ComboBox>(f, "FileNamesField").Text = "manca.txt"; Click(f, "OkButton"); }),
                MessageBox(DialogResult.OK),
                On("OpenFileDialogForm", f => { Find<ComboBox>(f, "FileNamesField").Text = "\"a.txt\" \"b.pdf\""; Click(f, "OkButton"); }),
                MessageBox(DialogResult.OK),
                On("OpenFileDialogForm", f => { Find<ComboBox>(f, "FileNamesField").Text = "a.txt"; Click(f, "OkButton"); })));
            // Both rejected attempts reach ErrorRaising, and the first names the missing file.
            Assert.Equal(2, errors.Count);
            Assert.Contains("manca.txt", errors[0]);
            Assert.Equal(Path.Combine(folder, "a.txt"), dialog.FileName);

            dialog.MultiSelect = true;
            Assert.Equal(DialogResult.OK, Drive(() => dialog.ShowDialog(), On("OpenFileDialogForm", f =>
            {
                // Selecting every file item but not the folder is expected to fill the name field
                // with two quoted names.
                foreach (ListViewItem item in List(f).Items) item.Selected = item.Text != "cartella";
                Assert.Equal(2, QuotedNames(Find<ComboBox>(f, "FileNamesField").Text));
                Click(f, "OkButton");
            })));
            Assert.Equal(new[] { "a.txt", "b.pdf" }, dialog.FileNames.Select(Path.GetFileName).OrderBy(n => n));
        }

        private static int QuotedNames(string field)
        {
            // Counts the non-blank pieces between double quotes: "a.txt" "b.pdf" splits into
            // empty, a.txt, a space, b.pdf and empty, and two of those are non-blank.
            return field.Split('"').Count(part => part.Trim().Length > 0);
        }

        [Fact]
        public void New_folder_asks_the_name_and_asks_before_replacing_a_folder()
        {
            // The existing folder holds a file, so the test can see afterwards that it was
            // replaced: it must end up empty.
            Directory.CreateDirectory(Path.Combine(folder, "esiste"));
            File.WriteAllText(Path.Combine(folder, "esiste", "vecchio.txt"), "x");
            var dialog = new Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs.OpenFileDialog { InitialDirectory = folder, Filter = "Tutti i file (*.*)|*.*" };
            Action<Form> newFolder = f =>
            {
                // Opening the menu enables its items for the current selection.
                List(f).ContextMenuStrip.Show(List(f), new Point(5, 5));
                List(f).ContextMenuStrip.Close();
                List(f).ContextMenuStrip.Items["NewFolderMenuItem"].PerformClick();
            };

            // The first round creates nuova; the second asks for esiste, which already exists, and
            // the Yes on the message box allows replacing it; CloseButton then ends the dialog
            // with Cancel.
            Assert.Equal(DialogResult.Cancel, Drive(() => dialog.ShowDialog(),
                On("OpenFileDialogForm", newFolder),
                On("InputBoxForm", f => { Find<TextBox>(f, "ValueField").Text = "nuova"; Click(f, "bOK"); }),
                On("OpenFileDialogForm", newFolder),
                On("InputBoxForm", f => { Find<TextBox>(f, "ValueField").Text = "esiste"; Click(f, "bOK"); }),
                MessageBox(DialogResult.Yes),
                On("OpenFileDialogForm", f =>
                {
                    Assert.Contains("nuova", Names(f));
                    Click(f, "CloseButton");
                })));
            Assert.True(Directory.Exists(Path.Combine(folder, "nuova")));
            // After the replacement the folder has no entries left, so its old file is gone.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(folder, "esiste")));
        }
    }
}
