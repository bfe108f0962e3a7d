/*
 * These tests call the SDK helper classes directly, inside the test process. MailTests checks
 * address validation and checks that MapiMailMessage writes its message into the folder named by
 * MAPI_OUTBOX. SystemTests checks an HTTP HEAD existence test against a local HttpListener,
 * process killing, registry reads that fall back to a default, and the two text encodings used for
 * terminal files and ABAL files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using Obretor.Net.Tools.SDK.Core;
using Obretor.Net.Tools.SDK.Core.MailServices;
using Obretor.Net.Tools.SDK.Core.MailServices.Mapi;
using Xunit;
using ObretorFile = Obretor.Net.Tools.SDK.Core.ObretorUtils.File;

namespace PellaRen.Tests
{
    public class MailTests
    {
        [Fact]
        public void Addresses_are_checked_for_their_structure()
        {
            // Spaces around an address are accepted.
            Assert.True(MailUtils.ValidateEmailAddress(" anna.rossi@example.com "));
            // Each entry breaks one rule: null, no '@', two '@', no dot in the domain, a leading
            // or trailing dot, a space, or a ';'.
            foreach (string wrong in new[] { null, "anna", "a@b@c.it", "anna@it", ".anna@ex.it", "anna@ex.it.", "an na@ex.it", "a;b@ex.it" })
            {
                Assert.False(MailUtils.ValidateEmailAddress(wrong), wrong);
            }
        }

        [Fact]
        public void ShowMail_hands_recipients_and_attachments_to_the_mail_client()
        {
            // The attachment sits one level above the outbox, so the outbox holds only the message
            // file that Assert.Single expects.
            string outbox = Temp.Folder(), attachment = Path.Combine(outbox, "..", "circolare.pdf");
            File.WriteAllText(attachment, "%PDF");
            Environment.SetEnvironmentVariable("MAPI_OUTBOX", outbox);
            var mail = new MapiMailMessage("Oggetto", "Testo del messaggio");
            mail.Recipients.Add("anna@example.com");
            mail.Recipients.Add("bob@example.com", "Bob", MapiMailMessage.RecipientType.CC);
            mail.Files.Add(attachment);

            // An empty string means the message was written without error.
            Assert.Equal("", mail.ShowMail());
            string sent = File.ReadAllText(Assert.Single(Directory.GetFiles(outbox)));
            Assert.Equal("Subject: Oggetto\nTo: anna@example.com\nCc: Bob <bob@example.com>\nAttachment: " + attachment + " (circolare.pdf)\n\nTesto del messaggio\n", sent);

            mail.Files.Add(Path.Combine(outbox, "manca.pdf"));
            // A missing attachment makes ShowMail return an error text instead of writing a second
            // message.
            Assert.Equal("Errore nella creazione della mail\r\nIl file allegato non è stato trovato. Il messaggio non è stato inviato.", mail.ShowMail());
            // Clearing MAPI_OUTBOX leaves no outbox to write to, so the next message reports the
            // account error. Clearing it here also keeps the process-wide variable from reaching
            // other tests.
            Environment.SetEnvironmentVariable("MAPI_OUTBOX", null);
            Assert.StartsWith("Errore nella creazione della mail\r\nL'account di posta", new MapiMailMessage("o", "t").ShowMail());
        }
    }

    public class SystemTests
    {
        [Fact]
        public async Task A_file_exists_at_an_http_uri_only_when_HEAD_answers_200()
        {
            var listener = new HttpListener();
            // The port is derived from the process id, so parallel runs differ: process 4321
            // listens on 18321.
            int port = 18000 + Process.GetCurrentProcess().Id % 1000;
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Task server = Task.Run(() =>
            {
                // The listener answers exactly the two requests sent to it. The https request to
                // port 1 never reaches it.
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = listener.GetContext();
                    // Only a HEAD request for /c.pdf gets 200. Anything else, including other
                    // paths, gets 404.
                    context.Response.StatusCode = context.Request.Url.AbsolutePath == "/c.pdf" && context.Request.HttpMethod == "HEAD" ? 200 : 404;
                    context.Response.Close();
                }
            });
            try
            {
                string root = string.Format("http://127.0.0.1:{0}/", port);
                Assert.True(NetUtils.CheckUriToFileExistence(root + "c.pdf", null, null));
                Assert.False(NetUtils.CheckUriToFileExistence(root + "manca.pdf", new NetworkCredential("u", "p"), null, 2000));
                // Nothing listens on port 1, so the failed connection yields false instead of an
                // exception.
                Assert.False(NetUtils.CheckUriToFileExistence("https://127.0.0.1:1/c.pdf", null, null));
                Assert.NotNull(NetUtils.GetDefaultProxy());
                // The server task ends within 5 seconds only if both requests arrived. If the
                // delay wins, Assert.Same fails.
                Assert.Same(server, await Task.WhenAny(server, Task.Delay(5000)));
            }
            finally
            {
                // Closing in finally frees the port even when an assertion fails.
                listener.Close();
            }
        }

        [Fact]
        public void Processes_are_killed_by_id_and_unknown_ids_are_skipped()
        {
            Process sleeper = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false });
            // Only the ids actually killed come back. int.MaxValue matches no running process and
            // is left out.
            Assert.Equal(new[] { sleeper.Id }, ProcessesUtils.TryToKillProcesses(new[] { sleeper.Id, int.MaxValue }));
            Assert.True(sleeper.WaitForExit(5000));
        }

        [Fact]
        public void A_registry_value_that_cannot_be_read_gives_the_default()
        {
            // A null base key and a missing subkey both yield the default instead of throwing.
            Assert.Equal("d", WinRegistryUtils.GetSubKeyValue(null, "Software", "v", "d"));
            Assert.Equal("d", WinRegistryUtils.GetSubKeyValue(Registry.CurrentUser, "Software\\ObretorTestManca", "v", "d"));
        }

        [Fact]
        public void Terminal_files_are_Windows_1252_and_ABAL_text_files_code_page_858()
        {
            string path = Path.Combine(Temp.Folder(), "f.txt");
            ObretorFile.WriteAllTextOnTerminalFile(path, "è€");
            ObretorFile.AppendAllTextOnTerminalFile(path, "!");
            // Windows-1252 maps 'è' to 0xE8 and '€' to 0x80. No byte-order mark is written, and
            // the append adds only '!'.
            Assert.Equal(new byte[] { 0xE8, 0x80, 0x21 }, File.ReadAllBytes(path));
            Assert.Equal("è€!", ObretorFile.ReadAllTerminalFile(path));

            ObretorFile.WriteAllTextOnAbalTextFile(path, "è€");
            ObretorFile.AppendAllTextOnAbalTextFile(path, "!");
            // Code page 858 maps 'è' to 0x8A and '€' to 0xD5.
            Assert.Equal(new byte[] { 0x8A, 0xD5, 0x21 }, File.ReadAllBytes(path));
            using (StreamReader reader = ObretorFile.OpenAbalTextFile(path))
            {
                Assert.Equal("è€!", reader.ReadToEnd());
            }
        }
    }
}
