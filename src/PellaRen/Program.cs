/*
 * Builds e-mail circular requests from a command file whose path is the command line. Main checks
 * start-up, runs Exec and turns its result into the exit code. Exec reads the first line: if it
 * holds LOCALE, the file goes to the clipboard with two header lines added and nothing else
 * happens. Otherwise the user picks an attachment, the file is read again, characters above 127
 * are remapped through f_winpc, and every @CEMD address, domain-rewritten from the ini file, is
 * gathered and sent in batches of about 25000 characters, each written as a .cir file for the
 * program at SendMailAppPath.
 */
using Obretor.Net.Tools.SDK.Core.Configuration;
using Obretor.Net.Tools.SDK.Core.ExtensionMethods;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs;
using Obretor.Net.Tools.SDK.Core;
using PellaRen.My;

namespace PellaRen
{
    public class Program
    {
        #region Private Fields
        /// <summary>
        /// Maps each byte from 128 to 255 to its replacement when Exec rewrites lines of the
        /// command file; indexes below 128 stay zero and are not read, since only characters above
        /// 127 are looked up.
        /// </summary>
        private byte[] f_winpc;
        /// <summary>
        /// Reverse of f_winpc for the paired entries; LoadCaratteriWinPc fills it, nothing reads it.
        /// </summary>
        private byte[] f_standard;
        #endregion //PrivateFields

        #region ctor
        /// <summary>
        /// Both tables start zeroed with 256 entries so any byte value can index them;
        /// LoadCaratteriWinPc must run before f_winpc is used.
        /// </summary>
        public Program()
        {
            f_winpc = new byte[256];
            f_standard = new byte[256];
        }
        #endregion //ctor


        #region Main
        /// <summary>
        /// Exit code is 0 when Exec returns true and -1 when it returns false or throws; a thrown
        /// error is logged and shown, and the app still logs its end and disposes MyApp.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        [STAThread()]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            MyApp.Initialize();

            #region Verifiche inizializzazione
            // Environment.Exit ends the process at once with -1, so nothing below runs if
            // initialization failed.
            if (!MyApp.Initialized)
            {
                MessageBox.Show("Errore imprevisto durante l'inizializzazione del programma. Consultare i file di log per maggiori informazioni", MyProject.Application.Info.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(-1);
            }
            #endregion

            MyApp.Logs.AppendDebug(string.Format("[{0}] Applicazione avviata con la seguente linea di comando: [{1}]", MyApp.FullAppTitle,  ApplicationsUtils.GetFullCommandLine()));

            try
            {
                var execution = new Program();

                if (execution.Exec())
                    Environment.ExitCode = 0;
                else
                    Environment.ExitCode = -1;
            }
            catch (Exception ex)
            {
                #region Verifiche log
                // Errors reach the log only when MyApp reports itself initialized; the message box
                // is shown either way.
                if (MyApp.Initialized)
                    MyApp.Logs.AppendError(ex, true);
                #endregion

                MessageBox.Show("Si è verificato un errore imprevisto e l'applicazione verrà terminata.\r\n" + ex.Message, MyProject.Application.Info.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.ExitCode = -1;
            }

            #region Verifiche log
            if (MyApp.Initialized)
                MyApp.Logs.AppendInfo("Applicazione terminata");
            #endregion

            // Disposed last, after the final log line, on every path that gets this far.
            MyApp.Dispose();
        }
        #endregion //Main

        /// <summary>
        /// Returns true when the LOCALE file was copied, when the user cancels the attachment
        /// dialog, and when all batches were processed; returns false only when an exception
        /// escapes, after logging it. File number 1 is the only VB file handle used, so each open
        /// is paired with a FileClose in a finally before the next open.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private bool Exec()
        {
            int l_filenum;
            string l_cmdFile;
            string l_strBuffer;
            string l_strOutBuffer;

            try
            {
                l_filenum = 0;
                // The whole command tail is taken as the file path, so a multi-word argument is
                // passed through; the quotes around a path with spaces are dropped.
                l_cmdFile = Interaction.Command().Trim().Trim('"');

                l_strOutBuffer = string.Empty;

                try
                {
                    // A missing file throws here and an empty one throws at LineInput; both reach
                    // the outer catch, so Exec returns false.
                    FileSystem.FileOpen(1, l_cmdFile, OpenMode.Input, OpenAccess.Default, OpenShare.Default, -1);
                    l_strBuffer = FileSystem.LineInput(1);
                    l_strBuffer = Strings.RTrim(l_strBuffer);
                    l_filenum = l_filenum + 1;
                    // The match is case-sensitive and may sit anywhere in the right-trimmed first
                    // line: "LOCALE" anywhere qualifies, "locale" does not.
                    if (Strings.InStr(1, l_strBuffer, "LOCALE", CompareMethod.Binary) > 0)
                    {
                        l_strOutBuffer = l_strOutBuffer + l_strBuffer + "\r\n";
                        l_strOutBuffer = l_strOutBuffer + "@OBRETOR=PELLAREN" + "\r\n";
                        var l_obretorVersion = Conversions.ToString(MyProject.Application.Info.Version.Major) + "." + Conversions.ToString(MyProject.Application.Info.Version.Minor) + "." + Conversions.ToString(MyProject.Application.Info.Version.Revision);
                        l_strOutBuffer = l_strOutBuffer + "@VERSIONE=" + l_obretorVersion + "\r\n";

                        // The remaining lines are copied unchanged and unremapped, each ended with
                        // CRLF, so the clipboard gets the original file plus the two header lines
                        // after line one.
                        while (!FileSystem.EOF(1))
                        {
                            l_strBuffer = FileSystem.LineInput(1);
                            l_strOutBuffer = l_strOutBuffer + l_strBuffer + "\r\n";
                        }

                        // The clipboard is cleared and SetText follows a one-second pause;
                        // DoEvents on either side lets pending window messages run on this STA
                        // thread.
                        Application.DoEvents();
                        MyProject.Computer.Clipboard.Clear();
                        Thread.Sleep(1000);
                        MyProject.Computer.Clipboard.SetText(l_strOutBuffer);
                        Application.DoEvents();

                        // Returning here skips the attachment dialog and all mail batches; the
                        // finally still closes file 1.
                        return true;
                    }
                }
                finally
                {
                    // Closing here frees file number 1 for the second FileOpen below.
                    FileSystem.FileClose(1);
                }

                #region Apertura OpenFileDialog
                var l_openFsd = new Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs.OpenFileDialog();
                l_openFsd.ErrorRaising += OpenFileDialog_ErrorRaising;
                l_openFsd.Title = "OBRETOR - Circolari E-MAIL - Scegli il file da allegare";
                l_openFsd.Filter = "Tutti i file (*.*)|*.*";
                // Cancelling is not treated as an error: Exec returns true and no request is
                // written.
                if (l_openFsd.ShowDialog() != DialogResult.OK)
                    return true;
                var l_selectedFile = l_openFsd.FileName;
                #endregion



                // The table must be filled before the loop below indexes f_winpc.
                LoadCaratteriWinPc();
                string l_email;
                l_email = "";

                try
                {
                    // The command file is read again from its first line, which is scanned for
                    // @CEMD like every other line.
                    FileSystem.FileOpen(1, l_cmdFile, OpenMode.Input, OpenAccess.Default, OpenShare.Default, -1);
                    while (!FileSystem.EOF(1))
                    {
                        l_strBuffer = FileSystem.LineInput(1);
                        // Strings.Len and Mid are 1-based, so positions run from 1 to the line
                        // length.
                        var l_lineLength = Conversions.ToShort(Strings.Len(l_strBuffer));
                        for (short intpos = 1; intpos <= l_lineLength; intpos++)
                        {
                            // Each character whose code is above 127 is replaced in place through
                            // f_winpc, so the @CEMD test and the extracted addresses see remapped
                            // text; characters up to 127 stay as they are.
                            if (Strings.Asc(Strings.Mid(l_strBuffer, intpos, 1)) > 127)
                                StringType.MidStmtStr(ref l_strBuffer, intpos, 1, Conversions.ToString(Strings.Chr(f_winpc[Strings.Asc(Strings.Mid(l_strBuffer, intpos, 1))])));
                        }

                        // Only lines starting with @CEMD count; the address starts at position 7,
                        // one character after the tag, and is trimmed before the domain rewrite.
                        // Each address is added with "; ", so l_email always ends in "; ".
                        if (Strings.Mid(l_strBuffer, 1, 5) == "@CEMD")
                            l_email = l_email + CambiaDominioEmail(Strings.Trim(Strings.Mid(l_strBuffer, 7))) + "; ";
                    }
                }
                finally
                {
                    FileSystem.FileClose(1);
                }

                var l_strOut = string.Empty;
                // Batches are cut while more than two characters remain; once the last address is
                // taken only a single space is left, which ends the loop.
                while (Strings.Len(l_email) > 2)
                {
                    l_strOut = string.Empty;
                    // Whole addresses are appended until the batch reaches 25000 characters, so a
                    // batch can overshoot by one address.
                    while (Strings.Len(l_strOut) < 25000 & Strings.Len(l_email) > 2)
                        l_strOut = l_strOut + EstraiPrimo(ref l_email);
                    // An overshooting batch gives its last address back to the front of the list.
                    // Example: 24995 characters plus a 12-character address makes 25007, so that
                    // address is removed and starts the next batch; exactly 25000 is kept.
                    if (Strings.Len(l_strOut) > 25000)
                    {
                        var l_tail = EstraiUltimo(ref l_strOut);
                        l_email = l_tail + l_email;
                    }
                    // Each batch becomes its own .cir file carrying the same attachment.
                    ExecSendMail(l_strOut, l_selectedFile);
                }

                return true;
            }
            catch (Exception ex)
            {
                MyApp.Logs.AppendError(ex, true);
                return false;
            }
        }


        private string CambiaDominioEmail(string mailAddress)
        {
            if (mailAddress == null || mailAddress.IndexOf("@") == -1) return mailAddress;

            if (!MyApp.IniFile.Loaded) return mailAddress;

            var l_parsing = mailAddress.Split('@');
            if (l_parsing.Length != 2) return mailAddress;

            return string.Format("{0}@{1}", l_parsing[0], MyApp.IniFile.GetValue("EMAIL", l_parsing[1], l_parsing[1]));
        }

        /// <summary>
        /// Removes and returns the first entry up to and including its ';'. Example: "a@x; b@y; "
        /// returns "a@x;" and leaves " b@y; ", so later entries keep a leading space.
        /// </summary>
        private string EstraiPrimo(ref string strLista)
        {
            var l_intpos = Strings.InStr(strLista, ";", CompareMethod.Binary);
            var strRetS = Strings.Left(strLista, l_intpos);
            strLista = Strings.Mid(strLista, l_intpos + 1, Strings.Len(strLista) - l_intpos);
            return strRetS;
        }

        /// <summary>
        /// Dialog errors only go to the debug log; the user sees nothing and Exec acts on the
        /// dialog result alone.
        /// </summary>
        private void OpenFileDialog_ErrorRaising(object sender, FileSystemBrowser.FSBrowserRaisedErrorEventArgs args)
        {
            var l_strBuilder = new StringBuilder();
            l_strBuilder.AppendLine("Errore nella finestra di selezione dei file:");

            if (!string.IsNullOrEmpty(args.Message))
                l_strBuilder.AppendLine(args.Message);
            if (args.RaisedException != null)
                l_strBuilder.AppendLine(args.RaisedException.ToString());

            MyApp.Logs.AppendDebug(l_strBuilder.ToString());
        }

        /// <summary>
        /// Removes and returns the last entry of a batch. The scan starts one character before the
        /// end, skipping the batch's own trailing ';', and stops at the previous ';'. Example:
        /// "a;b;" returns "b;" and leaves "a;".
        /// </summary>
        private string EstraiUltimo(ref string strLista)
        {
            var l_cnt = Strings.Len(strLista);
            while (true)
            {
                l_cnt = l_cnt - 1;
                if (Strings.Mid(strLista, l_cnt, 1) == ";" | l_cnt == 0)
                    break;
            }
            var strRetS = Strings.Mid(strLista, l_cnt + 1, Strings.Len(strLista) - l_cnt);
            strLista = Strings.Left(strLista, l_cnt);
            return strRetS;
        }

        private void ExecSendMail(string dest, string allegato)
        {
            // The name carries the time to the millisecond, and a name already taken waits for
            // the next one, so two batches never share a file.
            const string FILENAME_MASK = "Pellaren_SendMail_{0}.cir";


            string l_filepath;
            do
                l_filepath = Obretor.Net.Tools.SDK.Core.PathsUtils.CombineWinPath(MyApp.CirFilesDirPath, string.Format(FILENAME_MASK, DateTime.Now.ToString("yyyyMMddHHmmssfff")));
            while (File.Exists(l_filepath));
            var l_strBuffer = new StringBuilder();
            var l_dest = string.Empty;
            try
            {


                // Null inputs become empty so the split and the @FILE line below still work.
                if (dest == null)
                    dest = string.Empty;
                if (allegato == null)
                    allegato = string.Empty;

                // The folder is created only after the name was chosen; File.Exists on a missing
                // folder is false, so the naming loop above ends at once.
                if (!Directory.Exists(MyApp.CirFilesDirPath))
                    Directory.CreateDirectory(MyApp.CirFilesDirPath);

                // Empty entries are dropped and a single ';' closes the list: "a;;b;" becomes
                // "a;b;".
                l_dest = string.Join(";", dest.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) + ";";


                // The request is a block from @BOM_ to @EOM_ with an empty @OGGE line.
                l_strBuffer.AppendLine("@BOM_");
                l_strBuffer.AppendLine("@CCN_=" + l_dest);
                l_strBuffer.AppendLine("@OGGE=");
                l_strBuffer.AppendLine("@FILE=" + allegato);
                l_strBuffer.AppendLine("@SHOW=SI");
                l_strBuffer.AppendLine("@MOVE=NO");
                l_strBuffer.AppendLine("@EOM_");

                // This overload writes UTF-8 without a byte order mark, not one of the terminal
                // encodings.
                File.WriteAllText(l_filepath, l_strBuffer.ToString());

                // In debug mode the .cir file is still written, but only a message box shows the
                // command instead of running it.
                if (MyApp.DebugModeEnabled)
                    MessageBox.Show("!!DEBUG MODE!!\r\n\r\nL'applicazione in RELEASE chiama: \r\n" + string.Format("{0} {1}", MyApp.SendMailAppPath, l_filepath));
                else
                    Interaction.Shell(string.Format("{0} {1}", MyApp.SendMailAppPath, l_filepath), AppWinStyle.MinimizedFocus);


            }
            catch (Exception ex)
            {
                MyApp.Logs.AppendError(ex, true);
            }
        }


        /// <summary>
        /// Starts every f_winpc and f_standard entry from 128 to 255 as itself, then overrides
        /// selected entries; a byte not overridden passes through Exec unchanged.
        /// </summary>
        private void LoadCaratteriWinPc()
        {
            var charval = (short)128;
            do
            {
                f_winpc[charval] = (byte)charval;
                f_standard[charval] = (byte)charval;
                charval = (short)(charval + 1);
            }
            while (charval <= 255);
            // Each forward entry in this block has a matching reverse entry, so
            // f_standard[f_winpc[b]] equals b for these b.
            f_winpc[128] = 199;
            f_standard[199] = 128;
            f_winpc[129] = 252;
            f_standard[252] = 129;
            f_winpc[130] = 233;
            f_standard[233] = 130;
            f_winpc[132] = 228;
            f_standard[228] = 132;
            f_winpc[133] = 224;
            f_standard[224] = 133;
            f_winpc[135] = 231;
            f_standard[231] = 135;
            f_winpc[137] = 235;
            f_standard[235] = 137;
            f_winpc[138] = 232;
            f_standard[232] = 138;
            f_winpc[139] = 239;
            f_standard[239] = 139;
            f_winpc[141] = 236;
            f_standard[236] = 141;
            f_winpc[142] = 196;
            f_standard[196] = 142;
            f_winpc[144] = 201;
            f_standard[201] = 144;
            f_winpc[145] = 230;
            f_standard[230] = 145;
            f_winpc[146] = 198;
            f_standard[198] = 146;
            f_winpc[148] = 246;
            f_standard[246] = 148;
            f_winpc[149] = 242;
            f_standard[242] = 149;
            f_winpc[151] = 249;
            f_standard[249] = 151;
            f_winpc[152] = 255;
            f_standard[255] = 152;
            f_winpc[153] = 214;
            f_standard[214] = 153;
            f_winpc[154] = 220;
            f_standard[220] = 154;
            f_winpc[155] = 128;
            f_standard[128] = 155;
            f_winpc[156] = 163;
            f_standard[163] = 156;
            f_winpc[157] = 165;
            f_standard[165] = 157;
            f_winpc[159] = 131;
            f_standard[131] = 159;
            f_winpc[160] = 225;
            f_standard[225] = 160;
            f_winpc[161] = 237;
            f_standard[237] = 161;
            f_winpc[162] = 243;
            f_standard[243] = 162;
            f_winpc[163] = 250;
            f_standard[250] = 163;
            f_winpc[164] = 241;
            f_standard[241] = 164;
            f_winpc[165] = 209;
            f_standard[209] = 165;
            f_winpc[171] = 189;
            f_standard[189] = 171;
            f_winpc[172] = 188;
            f_standard[188] = 172;
            f_winpc[174] = 171;
            f_standard[171] = 174;
            f_winpc[175] = 187;
            f_standard[187] = 175;
            // Entries 176 to 218 change only f_winpc and send many bytes to the same few values,
            // so they have no inverse; 219 to 240 keep their identity mapping.
            f_winpc[176] = 32;
            f_winpc[177] = 32;
            f_winpc[178] = 32;
            f_winpc[179] = 124;
            f_winpc[180] = 124;
            f_winpc[181] = 124;
            f_winpc[182] = 124;
            f_winpc[183] = 151;
            f_winpc[184] = 61;
            f_winpc[185] = 124;
            f_winpc[186] = 124;
            f_winpc[187] = 61;
            f_winpc[188] = 61;
            f_winpc[189] = 151;
            f_winpc[190] = 61;
            f_winpc[191] = 151;
            f_winpc[192] = 151;
            f_winpc[193] = 43;
            f_winpc[194] = 43;
            f_winpc[195] = 124;
            f_winpc[196] = 151;
            f_winpc[197] = 43;
            f_winpc[198] = 124;
            f_winpc[199] = 124;
            f_winpc[200] = 61;
            f_winpc[201] = 61;
            f_winpc[202] = 61;
            f_winpc[203] = 61;
            f_winpc[204] = 124;
            f_winpc[205] = 61;
            f_winpc[206] = 61;
            f_winpc[207] = 61;
            f_winpc[208] = 43;
            f_winpc[209] = 61;
            f_winpc[210] = 43;
            f_winpc[211] = 151;
            f_winpc[212] = 61;
            f_winpc[213] = 61;
            f_winpc[214] = 151;
            f_winpc[215] = 43;
            f_winpc[216] = 61;
            f_winpc[217] = 151;
            f_winpc[218] = 151;
            // These last entries again update both tables as pairs.
            f_winpc[241] = 177;
            f_standard[177] = 241;
            f_winpc[248] = 186;
            f_standard[186] = 248;
            f_winpc[249] = 149;
            f_standard[149] = 249;
            f_winpc[250] = 183;
            f_standard[183] = 250;
            f_winpc[251] = 164;
            f_standard[164] = 251;
            f_winpc[253] = 178;
            f_standard[178] = 253;
        }
    }
}
