/*
 * Runs the SDK's dialogs one after another on the calling thread and writes each result to the
 * console: an input box, a credentials dialog preset with a user name, the SDK's own save dialog
 * with a two-entry filter, and a progress dialog. The progress dialog is driven by hand: three
 * progress reports, then an error report, then a message loop that runs until the dialog raises
 * its close request.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Obretor.Net.Tools.SDK.WinControls.GenericDialogs;

namespace ObretorDialogs
{
    /// <summary>
    /// Shows each dialog of the Obretor SDK once, as a program would, and prints what came back.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms windows and common dialogs need a single-threaded apartment on the thread
        /// that creates them.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Both settings must come before the first window is created;
            // SetCompatibleTextRenderingDefault throws once any window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string text = InputBox.Show("Scrivere un testo:", "InputBox");
            Console.WriteLine(text == null ? "InputBox: annullato" : "InputBox: [" + text + "]");

            var credentials = new ProxyCredentialsDialog();
            credentials.UserName = "utente";
            DialogResult result = credentials.ShowDialog();
            Console.WriteLine("ProxyCredentialsDialog: {0}, utente [{1}], password [{2}], dominio [{3}]", result, credentials.UserName, credentials.UserPassword, credentials.DomainName);

            // Fully qualified because the using directive on System.Windows.Forms also brings its
            // own SaveFileDialog into scope.
            var save = new Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs.SaveFileDialog();
            save.Title = "SaveFileDialog";
            save.Filter = "File di testo (*.txt)|*.txt|Tutti i file (*.*)|*.*";
            save.DefaultExt = "txt";
            result = save.ShowDialog();
            Console.WriteLine("SaveFileDialog: {0}, [{1}]", result, save.FileName);

            var progress = new AppProgressDialog("AppProgressDialog");
            bool closeRequested = false;
            progress.CloseDialogRequested += (sender, args) => closeRequested = true;
            progress.Show();
            for (int step = 1; step <= 3; step++)
            {
                progress.ReportProgress("Elaborazione in corso", string.Format("Passo {0} di 3", step), "Attendere...", 1);
            }
            progress.ReportError("Errore", "Il passo 3 non è riuscito", "Chiudere la finestra con il pulsante in alto a destra", 0, true);
            // Show does not block, so this loop keeps the dialog painting and answering clicks
            // with DoEvents, and the 50 ms sleep keeps the wait from spinning a core.
            while (!closeRequested)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            progress.Close();
            Console.WriteLine("AppProgressDialog: chiusura richiesta");
        }
    }
}
