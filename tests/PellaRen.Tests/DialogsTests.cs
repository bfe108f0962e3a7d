/*
 * Shows each SDK dialog the way a caller would and works it through its own controls, found by
 * name. Each check passes the showing call to Drive along with ordered steps: an On step names the
 * form it acts on, fills fields and clicks buttons, and a MessageBox step gives the answer to a
 * confirmation box. Tests that need real pointer input build command strings of moves and clicks
 * for Xdotool and call Pump between them so the forms can react, then check the results,
 * properties and file names the dialogs hand back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Obretor.Net.Tools.SDK.WinControls.GenericDialogs;
using Xunit;
using static PellaRen.Tests.Ui;

namespace PellaRen.Tests
{
    /// <summary>
    /// The SDK's dialogs, shown as a caller shows them and driven through their own controls.
    /// </summary>
    public class DialogsTests
    {
        [Fact]
        public void InputBox_returns_the_typed_text_on_OK_an_empty_string_for_an_empty_field_and_null_on_cancel()
        {
            // An empty field gives an empty string and cancel gives null, so a caller can tell the
            // two apart.
            Assert.Equal("nuova", Drive(() => InputBox.Show("Nome:", "Titolo"),
                On("InputBoxForm", f => { Find<TextBox>(f, "ValueField").Text = "nuova"; Click(f, "bOK"); })));
            Assert.Equal("", Drive(() => InputBox.Show("Nome:", "Titolo", "valore"),
                On("InputBoxForm", f => { Find<TextBox>(f, "ValueField").Text = ""; Click(f, "bOK"); })));
            Assert.Null(Drive(() => InputBox.Show("Nome:", "Titolo", "valore"),
                On("InputBoxForm", f => Click(f, "bClose"))));
        }

        [Fact]
        public void ProxyCredentialsDialog_keeps_the_values_on_OK_only()
        {
            // The same dialog object is shown twice, so the second showing can check that a cancel
            // leaves the values taken on the first OK.
            var dialog = new ProxyCredentialsDialog { UserName = "primo", UserPassword = "p1", DomainName = "d1" };

            Assert.Equal(DialogResult.OK, Drive(() => dialog.ShowDialog(), On("ProxyCredentialsDialogForm", f =>
            {
                // The form opens filled from the dialog's properties, and the password box masks
                // its text.
                Assert.Equal("primo", Find<TextBox>(f, "UserNameField").Text);
                Assert.NotEqual('\0', Find<TextBox>(f, "UserPasswordField").PasswordChar);
                Find<TextBox>(f, "UserNameField").Text = "secondo";
                Find<TextBox>(f, "UserPasswordField").Text = "p2";
                Find<TextBox>(f, "DomainField").Text = "d2";
                Click(f, "bOK");
            })));
            Assert.Equal(new[] { "secondo", "p2", "d2" }, new[] { dialog.UserName, dialog.UserPassword, dialog.DomainName });

            Assert.Equal(DialogResult.Cancel, Drive(() => dialog.ShowDialog(), On("ProxyCredentialsDialogForm", f =>
            {
                Find<TextBox>(f, "UserNameField").Text = "terzo";
                Click(f, "bClose");
            })));
            // The name typed before Annulla is dropped.
            Assert.Equal("secondo", dialog.UserName);
        }

        [Fact]
        public void AppProgressDialog_reports_progress_and_errors_with_rounded_corners()
        {
            var dialog = new AppProgressDialog("Titolo");
            // Before Show, reports are ignored: CurrentAction does not take the text.
            dialog.ReportProgress("ignorato", "ignorato", "ignorato");
            Assert.NotEqual("ignorato", dialog.CurrentAction);

            dialog.Show();
            Form form = dialog.GetForm();
            Assert.True(form.Visible);
            // The form's region clips its corners: the top-left pixel falls outside it while the
            // centre falls inside.
            Assert.False(form.Region.IsVisible(0, 0));
            Assert.True(form.Region.IsVisible(form.Width / 2, form.Height / 2));

            dialog.ReportProgress("Azione", "Riga 1", "Riga 2");
            Assert.Equal(new[] { "Titolo", "Azione", "Riga 1", "Riga 2" }, new[] { dialog.AppTitle, dialog.CurrentAction, dialog.MessageLine1, dialog.MessageLine2 });
            // ReportError turns the action text red; a null second line keeps the earlier text,
            // while an empty string clears the third.
            dialog.ReportError("Errore", null, "");
            Assert.Equal(Color.Red, dialog.CurrentActionControl.ForeColor);
            Assert.Equal(new[] { "Errore", "Riga 1", "" }, new[] { dialog.CurrentAction, dialog.MessageLine1, dialog.MessageLine2 });

            // The close button is hidden: closing is refused.
            form.Close();
            Assert.True(form.Visible);
            dialog.Close();
            // Closing the dialog leaves its controls undisposed, so it can be shown again, as the
            // next test does.
            Assert.False(dialog.CurrentActionControl.IsDisposed);
        }

        [Fact]
        public void AppProgressDialog_close_button_raises_CloseDialogRequested_also_after_a_Close()
        {
            var dialog = new AppProgressDialog("Titolo");
            int requests = 0;
            // The sender must be the dialog object itself, not its form; each request is counted.
            dialog.CloseDialogRequested += (sender, args) => { Assert.Same(dialog, sender); requests++; };

            // Two rounds show that the request still fires on a Show that follows a Close.
            for (int round = 1; round <= 2; round++)
            {
                dialog.Show(null, true, true);
                // Pumping gives the form time to appear and lay out before screen coordinates are
                // read.
                Pump(300);
                // Aims 8 pixels right and down from the close picture's corner, turned into screen
                // coordinates for the pointer command.
                Point button = Find<PictureBox>(dialog.GetForm(), "CloseButton").PointToScreen(new Point(8, 8));
                Xdotool.RunPumping(string.Format("mousemove {0} {1} click 1", button.X, button.Y));
                Pump(300);
                Assert.Equal(round, requests);
                dialog.Close();
            }
        }

        [Fact]
        public void AppProgressDialog_moves_when_its_title_is_dragged()
        {
            var dialog = new AppProgressDialog("Titolo");
            dialog.Show();
            Pump(500);
            Form form = dialog.GetForm();
            Point start = form.Location;
            // The drag starts on the title label, 10 pixels in and 8 down from its corner.
            Point grip = Find<Obretor.Net.Tools.SDK.WinControls.Label>(form, "AppTitleLabel").PointToScreen(new Point(10, 8));

            // The form reads the cursor position when it handles each event: the steps are paced.
            Xdotool.RunPumping(string.Format("mousemove {0} {1} sleep 0.3 mousedown 1 sleep 0.3 mousemove {2} {3} sleep 0.3 mousemove {4} {5} sleep 0.3 mouseup 1",
                grip.X, grip.Y, grip.X + 20, grip.Y + 15, grip.X + 40, grip.Y + 30));
            Pump(500);

            // Two moves of 20 and 15 pixels each add up to the 40 by 30 shift the form's location
            // must show.
            Assert.Equal(new Point(start.X + 40, start.Y + 30), form.Location);
            dialog.Close();
        }

        [Fact]
        public void SaveFileDialog_adds_the_default_extension_and_asks_before_overwriting()
        {
            string folder = Temp.Folder();
            // The existing file gives the second showing a name that needs confirmation before
            // overwriting.
            File.WriteAllText(Path.Combine(folder, "esistente.txt"), "x");
            var dialog = new Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs.SaveFileDialog
            {
                InitialDirectory = folder,
                Filter = "File di testo (*.txt)|*.txt|Tutti i file (*.*)|*.*",
                DefaultExt = "txt"
            };

            Assert.Equal(DialogResult.OK, Drive(() => dialog.ShowDialog(), On("SaveFileDialogForm", f =>
            {
                // A double-click beside the list, with nothing selected, does nothing.
                Point padding = Find<Control>(f, "FSBrowser").PointToScreen(new Point(2, 40));
                Xdotool.RunPumping(string.Format("mousemove {0} {1} click --repeat 2 --delay 80 1", padding.X, padding.Y));
                Assert.True(f.Visible);
                // A name typed without an extension gets DefaultExt, so nuovo comes back as
                // nuovo.txt in the initial folder.
                Find<ComboBox>(f, "FileNamesField").Text = "nuovo";
                Click(f, "OkButton");
            })));
            Assert.Equal(Path.Combine(folder, "nuovo.txt"), Temp.Unix(dialog.FileName));

            // No keeps the dialog open; a typed folder is opened, not returned; Yes replaces.
            Directory.CreateDirectory(Path.Combine(folder, "sotto"));
            File.WriteAllText(Path.Combine(folder, "sotto", "dentro.txt"), "x");
            // Each step after the first answers the next window to appear, so the order follows
            // the dialog's flow: the box for esistente, the form again, the form now showing
            // sotto, then the box for dentro.txt.
            Assert.Equal(DialogResult.OK, Drive(() => dialog.ShowDialog(),
                On("SaveFileDialogForm", f => { Find<ComboBox>(f, "FileNamesField").Text = "esistente"; Click(f, "OkButton"); }),
                MessageBox(DialogResult.No),
                On("SaveFileDialogForm", f => { Find<ComboBox>(f, "FileNamesField").Text = "sotto"; Click(f, "OkButton"); }),
                On("SaveFileDialogForm", f =>
                {
                    Assert.Equal(Path.Combine(folder, "sotto"), Temp.Unix(Find<TextBox>(f, "FolderPathField").Text));
                    Find<ComboBox>(f, "FileNamesField").Text = "dentro";
                    Click(f, "OkButton");
                }),
                MessageBox(DialogResult.Yes)));
            Assert.Equal(Path.Combine(folder, "sotto", "dentro.txt"), Temp.Unix(dialog.FileName));

            // Filter parts come in description and pattern pairs; here there are three parts, an
            // odd count, so the setter throws ArgumentException.
            Assert.Throws<ArgumentException>(() => dialog.Filter = "Testo|*.txt|Senza filtro");

            // No filter lists every file; a preset name is offered; a name with a subfolder is
            // saved in that subfolder of the folder shown.
            var plain = new Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs.SaveFileDialog { InitialDirectory = folder, Filter = "", FileName = "proposto.txt" };
            Assert.Equal(DialogResult.OK, Drive(() => plain.ShowDialog(), On("SaveFileDialogForm", f =>
            {
                Assert.Equal("proposto.txt", Find<ComboBox>(f, "FileNamesField").Text);
                // FSBrowser holds the ListView as its first child control, so the listed items are
                // read from there.
                Assert.Contains(((ListView)Find<Control>(f, "FSBrowser").Controls[0]).Items.Cast<ListViewItem>(), i => i.Text == "esistente.txt");
                Find<ComboBox>(f, "FileNamesField").Text = "sotto\\altro.txt";
                Click(f, "OkButton");
            })));
            Assert.Equal(Path.Combine(folder, "sotto", "altro.txt"), Temp.Unix(plain.FileName));
        }
    }
}
