/*
 * These tests run the PellaRen executable as a separate process through the PellaRenApp harness.
 * Each test writes a command file into the app's folder and starts the program on it. Where a
 * window opens, the test sends keys, text or clicks to it. Afterwards the test checks the exit
 * code, the log, the clipboard text read from Mono's trace output, the .cir files written and the
 * mails in the outbox. xUnit builds a new class instance per test, so each test gets its own `app`
 * and therefore its own folder and HOME.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace PellaRen.Tests
{
    /// <summary>
    /// PellaRen.exe as its user runs it: mono PellaRen.exe file, with MONO_IOMAP=all.
    /// </summary>
    public class PellaRenTests
    {
        private const string DialogTitle = "OBRETOR - Circolari E-MAIL - Scegli il file da allegare";
        /// <summary>
        /// Passed at start-up so that Mono prints each call to Clipboard.SetText, with its
        /// argument, into the process output that Clipboard() parses.
        /// </summary>
        private const string Trace = "--trace=M:System.Windows.Forms.Clipboard:SetText";
        private readonly PellaRenApp app = new PellaRenApp();

        /// <summary>
        /// The text handed to Clipboard.SetText, as Mono's trace prints it.
        /// </summary>
        private static string Clipboard(string trace)
        {
            int call = trace.IndexOf("ENTER: System.Windows.Forms.Clipboard:SetText (string)([STRING:", StringComparison.Ordinal);
            // The whole trace is the failure message, so a missing call shows what the program did
            // print.
            Assert.True(call >= 0, trace);
            // The text begins after the "[STRING:" tag (8 characters) and after the next colon
            // that follows it. It runs up to the closing "])".
            int start = trace.IndexOf(':', trace.IndexOf("[STRING:", call, StringComparison.Ordinal) + 8) + 1;
            return trace.Substring(start, trace.IndexOf("])", start, StringComparison.Ordinal) - start);
        }

        /// <summary>
        /// Puts a small file in HOME's Desktop folder, so that the attachment dialog opens there
        /// without reporting a missing Desktop.
        /// </summary>
        private string Desktop(string file)
        {
            string desktop = Path.Combine(app.Home, "Desktop");
            Directory.CreateDirectory(desktop);
            File.WriteAllText(Path.Combine(desktop, file), "allegato");
            return Path.Combine(desktop, file);
        }

        private static string[] Recipients(string cir)
        {
            return File.ReadAllLines(cir)[1].Substring("@CCN_=".Length).Split(';').Select(a => a.Trim()).Where(a => a.Length > 0).ToArray();
        }

        [Fact]
        public void Start_up_cleans_a_full_log_and_a_broken_email_ini_ends_with_minus_one_after_its_message()
        {
            Directory.CreateDirectory(Path.Combine(app.Folder, "Log", "Tools"));
            // One MiB of 'x'. After the run the log no longer contains "xxx", which shows that
            // start-up cleared the old content.
            File.WriteAllText(Path.Combine(app.Folder, "Log", "Tools", "PellaRen.log"), new string('x', 1024 * 1024));
            // The section header has no closing ']', which makes the ini unreadable.
            File.WriteAllText(Path.Combine(app.Folder, "email.ini"), "[EMAIL\r\nvecchio.it = nuovo.it\r\n");

            app.Start(app.WriteFile("locale.txt", "LOCALE\r\n"));
            // Return closes the error message shown in the window titled exactly "PellaRen", and
            // only then does the program exit.
            app.Keys(app.Window("^PellaRen$"), "Return");

            // A -1 exit code shows up as 255, because a process exit status on Unix keeps only the
            // low 8 bits.
            Assert.Equal(255, app.WaitForExit());
            Assert.DoesNotContain("xxx", app.Log);
            Assert.Contains("ERROR", app.Log);
            Assert.Contains("Ini file loading failed", app.Log);
        }

        [Fact]
        public void LOCALE_on_the_first_line_puts_the_file_on_the_clipboard_with_two_lines_added()
        {
            string file = app.WriteFile("locale.txt", "LOCALE=IT\r\nriga con è\r\n@CEMD anna@example.com\r\n");

            app.Start(file, Trace);

            Assert.Equal(0, app.WaitForExit());
            Version version = AssemblyName.GetAssemblyName(app.Exe).Version;
            Assert.Equal(string.Format("LOCALE=IT\r\n@OBRETOR=PELLAREN\r\n@VERSIONE={0}.{1}.{2}\r\nriga con è\r\n@CEMD anna@example.com\r\n", version.Major, version.Minor, version.Revision), Clipboard(app.Output));
            // The clipboard path writes no .cir file.
            Assert.Empty(app.CirFiles);
            Assert.Contains("Applicazione avviata con la seguente linea di comando: [" + file + "]", app.Log);
            Assert.Contains("Applicazione terminata", app.Log);

            // A path with spaces reaches the program quoted, and is read all the same.
            app.Start(app.WriteFile("file con spazi.txt", "LOCALE\r\n"), Trace);
            Assert.Equal(0, app.WaitForExit());
            Assert.StartsWith("LOCALE\r\n@OBRETOR=PELLAREN\r\n", Clipboard(app.Output));
        }

        [Fact]
        public void LOCALE_below_the_first_line_opens_the_attachment_dialog_where_cancel_sends_nothing()
        {
            Desktop("allegato.txt");
            app.Start(app.WriteFile("comandi.txt", "intestazione\r\nLOCALE\r\n@CEMD anna@example.com\r\n"), Trace);

            // Escape cancels the file dialog.
            app.Keys(app.Window(DialogTitle), "Escape");

            Assert.Equal(0, app.WaitForExit());
            // With no SetText in the trace, the clipboard was never touched.
            Assert.DoesNotContain("Clipboard:SetText", app.Output);
            Assert.Empty(app.CirFiles);
        }

        [Fact]
        public void Each_address_reaches_SendMail_with_the_attachment_chosen_in_the_dialog()
        {
            // No Desktop in this HOME: the dialog says so, and the user types the folder.
            string docs = Path.Combine(app.Home, "documenti");
            Directory.CreateDirectory(docs);
            File.WriteAllText(Path.Combine(docs, "circolare.pdf"), "%PDF-1.4 circolare");
            app.Start(app.WriteFile("indirizzi.txt", "intestazione\r\n@CEMD anna@example.com\r\naltro\r\n@CEMD  bob@example.org \r\n"));

            // Return dismisses the message about the missing Desktop. The second sleep and lookup
            // then wait for the file dialog itself.
            app.Keys(app.Window(DialogTitle), "Return");
            System.Threading.Thread.Sleep(1000);
            string dialog = app.Window(DialogTitle);
            app.Type(dialog, docs);
            // Coordinates are relative to the dialog window and hit the first entry of the
            // listing.
            app.DoubleClick(dialog, 40, 59); // the first file of the list

            Assert.Equal(0, app.WaitForExit());
            string cir = Assert.Single(app.CirFiles);
            Assert.Matches(@"Pellaren_SendMail_\d{17}\.cir$", cir);
            // The "intestazione" and "altro" lines are ignored, the spaces around the second
            // address are trimmed, and Temp.Unix turns the SDK's backslashes into '/' so the path
            // compares equal.
            Assert.Equal(new[] { "@BOM_", "@CCN_=anna@example.com; bob@example.org;", "@OGGE=", "@FILE=" + Path.Combine(docs, "circolare.pdf"), "@SHOW=SI", "@MOVE=NO", "@EOM_" },
                File.ReadAllLines(cir).Select(Temp.Unix));
            string eml = Assert.Single(app.Outbox(1));
            // Recipients go as Bcc, folded onto continuation lines.
            Assert.Contains("Bcc: anna@example.com,\r\n bob@example.org\r\n", eml);
            Assert.Contains("filename=\"circolare.pdf\"", eml);
            Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(Path.Combine(docs, "circolare.pdf"))), eml);
            Assert.Contains("Errore nella finestra di selezione dei file:", app.Log);
        }

        [Fact]
        public void Addresses_go_in_batches_of_25000_characters_each_in_a_file_of_its_own()
        {
            Desktop("allegato.txt");
            // Each address is 35 characters long. In @CCN_ the first address takes 36 with its
            // ';', and each later one takes 37 with its ' ' and ';'. A batch therefore holds 675
            // addresses (36 + 37 × 674 = 24974, and one more would make 25011), so 1500 addresses
            // give 675, 675 and 150.
            string[] addresses = Enumerable.Range(1, 1500).Select(i => string.Format("destinatario.numero{0:D4}@example.com", i)).ToArray();
            app.Start(app.WriteFile("tanti.txt", string.Join("\r\n", addresses.Select(a => "@CEMD " + a))));

            app.Type(app.Window(DialogTitle), "allegato.txt");

            Assert.Equal(0, app.WaitForExit());
            string[] batches = app.CirFiles.Select(f => File.ReadAllLines(f)[1].Substring("@CCN_=".Length)).ToArray();
            Assert.Equal(3, batches.Length);
            // All addresses, taken across the batches in file order, keep their original order
            // with none lost or repeated.
            Assert.Equal(addresses, app.CirFiles.SelectMany(Recipients));
            for (int i = 0; i < 2; i++)
            {
                // The address that overflowed 25000 characters opens the next batch.
                Assert.InRange(batches[i].Length, 1, 25000);
                Assert.True(batches[i].Length + (" " + Recipients(app.CirFiles[i + 1])[0] + ";").Length > 25000);
            }
            // One mail is sent per .cir file.
            Assert.Equal(3, app.Outbox(3).Length);
        }

        [Fact]
        public void Domains_listed_in_email_ini_are_replaced_and_DOS_characters_go_through_the_table()
        {
            // The leading ';' line is an ini comment. Only the domain listed under [EMAIL] is
            // mapped.
            File.WriteAllText(Path.Combine(app.Folder, "email.ini"), "; domini\r\n[EMAIL]\r\nvecchio.it = nuovo.it\r\n");
            Desktop("allegato.txt");
            // Read as UTF-8 under Mono, '…' has the Windows code 133, which is 'à' in the DOS table.
            app.Start(app.WriteFile("indirizzi.txt", "@CEMD caf…@vecchio.it\r\n@CEMD bob@altro.it\r\n"));

            app.Type(app.Window(DialogTitle), "allegato.txt");

            Assert.Equal(0, app.WaitForExit());
            // The second address keeps its domain because altro.it is not listed.
            Assert.Equal(new[] { "cafà@nuovo.it", "bob@altro.it" }, Recipients(Assert.Single(app.CirFiles)));
        }

        [Fact]
        public void A_command_file_that_does_not_exist_is_logged_and_ends_with_minus_one()
        {
            app.Start(Path.Combine(app.Folder, "manca.txt"));

            // The missing file fails before any window opens, so no key is needed to end the run.
            Assert.Equal(255, app.WaitForExit());
            Assert.Contains("ERROR", app.Log);
            Assert.Empty(app.CirFiles);
        }
    }
}
