/*
 * Checks the INI reader and the two log writers against real files in a temporary folder. The
 * IniFile tests write raw text, load it, then read, set and save values and load them again; the
 * logging tests append entries and read the written file row by row, checking the column layout
 * and widths, the file names, the fallback file used while a log is locked, and cleanup by size.
 */
using System;
using System.IO;
using System.Linq;
using Obretor.Net.Tools.SDK.Core.Configuration;
using Obretor.Net.Tools.SDK.Core.Logging;
using Xunit;

namespace PellaRen.Tests
{
    public class IniFileTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so this path is worked out again for
        /// every test.
        /// </summary>
        private readonly string path = Path.Combine(Temp.Folder(), "prova.ini");

        [Fact]
        public void Load_reads_root_values_sections_and_comments_and_Save_writes_back_what_was_set()
        {
            // The text mixes an inline comment after a root value, a whole-line comment, a blank
            // line, a padded header with its own comment, a line with no equals sign and a second
            // header differing only in case.
            File.WriteAllText(path, "radice = 1 ; commento\r\n; riga di commento\r\n\r\n[ Email ] ; sezione\r\nvecchio.it = nuovo.it\r\nriga senza uguale\r\n[email]\r\naltro.it=terzo.it\r\n");
            var ini = new IniFile(path);
            ini.Load();

            Assert.True(ini.Loaded);
            // Section and key names match in any case, and the inline comment is not part of the
            // value.
            Assert.Equal("1", ini.GetValue("RADICE", "x"));
            Assert.Equal("nuovo.it", ini.GetValue("EMAIL", "VECCHIO.IT", "x"));
            Assert.Equal("terzo.it", ini.GetValue("email", "altro.it", "x"));
            Assert.Equal("x", ini.GetValue("email", "manca", "x"));
            // A missing key or a missing section both give back the default passed last.
            Assert.Equal("x", ini.GetValue("manca", "vecchio.it", "x"));
            // A null section name reaches the root values, the same as the two-argument overload.
            Assert.Equal("1", ini.GetValue(null, "radice", "x"));

            ini.SetValue("radice", "2");
            ini.AddKey("Nuova");
            ini.SetValue("Nuova", "chiave", "valore");
            // SetValue does not create sections: one never added with AddKey throws
            // KeyNotFoundException.
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => ini.SetValue("assente", "a", "b"));
            ini.Save();

            // No Load call is made on this new instance, yet the saved values are found.
            var saved = new IniFile(path);
            Assert.Equal("2", saved.GetValue("radice", "x"));
            Assert.Equal("valore", saved.GetValue("nuova", "chiave", "x"));
            // A value that was only loaded, never set, is written back by Save as well.
            Assert.Equal("nuovo.it", saved.GetValue("email", "vecchio.it", "x"));
        }

        [Fact]
        public void A_section_header_without_its_bracket_or_with_text_after_it_fails_to_load()
        {
            // A header missing its closing bracket and one followed by text that is not a comment
            // are both rejected.
            foreach (string header in new[] { "[EMAIL\r\n", "[EMAIL] testo\r\n" })
            {
                File.WriteAllText(path, header + "a = b\r\n");
                // Load wraps the parse failure: the thrown type is exactly Exception, and the
                // specific type is its inner exception.
                var ex = Assert.Throws<Exception>(() => new IniFile(path).Load());
                Assert.IsType<IniFile.InvalidInputException>(ex.InnerException);
            }
        }

        [Fact]
        public void A_missing_file_loads_nothing_and_gives_the_defaults()
        {
            var ini = new IniFile(path);
            ini.Load();
            // A file that does not exist is not an error: Loaded stays false and every lookup
            // falls back to its default.
            Assert.False(ini.Loaded);
            Assert.Equal("d", ini.GetValue("EMAIL", "a", "d"));
        }
    }

    public class LoggingTests
    {
        private readonly string folder = Temp.Folder();

        [Fact]
        public void SingleFileLoggingService_writes_rows_with_id_date_time_type_and_continuation_rows()
        {
            var log = SingleFileLoggingService.GetNew(Path.Combine(folder, "Log"), "app", "log");
            log.AppendInfo("primo\tmessaggio");
            log.AppendError(new InvalidOperationException("rotto"), true);
            // This string overload with a null exception writes nothing, as the last assert
            // confirms.
            log.AppendError("ignorato", null, true);

            Assert.Equal(Path.Combine(folder, "Log", "app.log"), Temp.Unix(log.CurrentLogFilePath));
            string[] rows = File.ReadAllLines(log.CurrentLogFilePath);
            // Row 0 is the column header; row 1 is not checked, and entries start at row 2.
            Assert.Equal("{[LID]\t[DATE]\t[TIME]\t[TYPE]\t[MESSAGE]}", rows[0]);
            string[] info = rows[2].Split('\t');
            // The tab inside the message is removed, so a message cannot add a column.
            Assert.Equal(new[] { log.LoggerIdentifier, DateTime.Now.ToString("yyyy-MM-dd"), "INFO", "primomessaggio" }, new[] { info[0], info[1], info[3], info[4] });
            Assert.Matches(@"^\d\d:\d\d:\d\d\.\d{3}$", info[2]);
            // Five characters matches the five blanks that stand for the identifier in
            // continuation rows.
            Assert.Equal(5, log.LoggerIdentifier.Length);
            Assert.Equal("ERROR", rows[3].Split('\t')[3]);
            Assert.EndsWith("[" + GetType().FullName + "." + nameof(SingleFileLoggingService_writes_rows_with_id_date_time_type_and_continuation_rows) + "]", rows[3]);
            // A continuation row blanks each leading column to the width of its value: 5 for the
            // identifier, 10 for yyyy-MM-dd, 12 for HH:mm:ss.fff and 5 for the type, then the
            // exception message.
            Assert.Equal("     \t          \t            \t     \trotto", rows[4]);
            // A DEBUG row follows the error, and the exception's ToString text appears somewhere
            // in the file.
            Assert.Equal("DEBUG", rows[5].Split('\t')[3]);
            Assert.Contains(rows, r => r.Contains("System.InvalidOperationException: rotto"));
            Assert.DoesNotContain(rows, r => r.Contains("ignorato"));
        }

        [Fact]
        public void A_locked_log_goes_to_a_fallback_file_and_the_size_limit_cleans_them_all()
        {
            // The extension is passed with its leading dot here, without it in the test above.
            var log = SingleFileLoggingService.GetNew(folder, "app", ".log");
            log.AppendInfo("uno");
            // Holding the file with FileShare.None makes the next append fail to open it, so the
            // entry goes to app~1.log beside it.
            using (new FileStream(log.CurrentLogFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                log.AppendInfo("due");
            }
            Assert.Contains("due", File.ReadAllText(Path.Combine(folder, "app~1.log")));

            // Under a 1 MB limit the call returns true and the log is kept; a 100-byte limit
            // removes the log and its fallback, leaving the folder empty.
            Assert.True(log.CleanOnFileSizeReached(1, SingleFileLoggingService.FileSizeFormats.Mb));
            Assert.True(File.Exists(log.CurrentLogFilePath));
            Assert.True(log.CleanOnFileSizeReached(100, SingleFileLoggingService.FileSizeFormats.B));
            Assert.Empty(Directory.GetFiles(folder));
        }

        [Fact]
        public void DailyLoggingService_writes_one_file_a_day_without_doubled_dots()
        {
            // Prefix, date, suffix and extension are joined with one dot between the suffix and
            // the extension, giving app_yyyyMMdd_x.log.
            var log = DailyLoggingService.GetNew(folder, "app_", "_x.", "log");
            log.AppendAlert("attenzione");
            log.AppendDebug("riga 1\nriga 2");

            Assert.Equal("app_" + DateTime.Now.ToString("yyyyMMdd") + "_x.log", Path.GetFileName(Temp.Unix(log.CurrentLogFilePath)));
            string[] rows = File.ReadAllLines(log.CurrentLogFilePath);
            // Daily files open with a row naming the day, and rows carry no identifier column, so
            // the time comes first and the type second.
            Assert.Equal("{Log of day: " + DateTime.Now.ToString("yyyy-MM-dd") + "}", rows[0]);
            Assert.Equal(new[] { "ALERT", "attenzione" }, rows[3].Split('\t').Skip(1));
            Assert.Equal("DEBUG", rows[4].Split('\t')[1]);
            // Each line of a multi-line message lands on its own continuation row after the DEBUG
            // row, with the time and type columns blanked by 12 and 5 spaces.
            Assert.Equal(new[] { "            \t     \triga 1", "            \t     \triga 2" }, rows.Skip(5));
        }
    }
}
