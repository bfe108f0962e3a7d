/*
 * A Windows Forms save-as dialog built around a FileSystemBrowser control. The caller sets
 * InitialDirectory, Filter, FilterIndex, DefaultExt, FileName and OverwritePrompt before showing
 * the form. Load picks the start folder and the active filter while browser events are suspended,
 * then resumes them and reloads the listing. Navigation buttons and the folder field drive the
 * browser, and selection changes write file names into the name field. The Save button, Enter and
 * double-clicks all end in GotoSelectedPathAndCloseDialog, which either opens a folder or resolves
 * one file path, sets FileName and FileNames and closes with OK. Errors pass through ErrorRaising
 * before any message box is shown.
 */
using Obretor.Net.Tools.SDK.Core;
using Obretor.Net.Tools.SDK.Core.ExtensionMethods;
using Obretor.Net.Tools.SDK.WinControls.Properties;

namespace Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs
{

    internal class SaveFileDialogForm : System.Windows.Forms.Form
    {
        public SaveFileDialogForm()
        {
            // Every event handler that checks EventsSuspended returns early until the end of Load,
            // so events raised while InitializeComponent assigns designer properties, or while the
            // caller sets Filter, do not touch buttons, fields or the listing.
            InitializationInProgress = true;
            EventsSuspended = true;
            _FileName = string.Empty;
            _CheckPathExists = true;
            _DefaultExt = string.Empty;
            _Filter = string.Empty;
            // With this default, saving over an existing file needs the user's confirmation unless
            // the caller turns the prompt off.
            _OverwritePrompt = true;
            InitializeComponent();
        }

        /// <summary>
        /// It uses the browser's own event-args type, so FSBrowser_ErrorRaising can forward browser
        /// errors unchanged alongside the form's own errors.
        /// </summary>
        public delegate void ErrorRaisingHandler(object sender, FileSystemBrowser.FSBrowserRaisedErrorEventArgs args);

        /// <summary>
        /// Evento generato quando un'operazione di selezione/creazione di un documento fallisce per errore.
        /// Starts with an empty delegate so the event can be raised without a null check even with
        /// no subscribers.
        /// </summary>
        public event ErrorRaisingHandler ErrorRaising = delegate { };

        /// <summary>
        /// Ottiene o imposta il percorso iniziale nel quale verra aperta/salvato il documento.
        /// </summary>
        public string InitialDirectory
        {
            // There is no backing field; the value lives in the browser. Load reads it back and
            // falls back to the Desktop when the folder does not exist.
            get { return FSBrowser.InitialDirectory; }
            set { FSBrowser.InitialDirectory = value; }
        }
        /// <summary>
        /// Ottiene o imposta il testo dell'intestazione della finestra di selezione/creazione di un documento.
        /// </summary>
        public string Title
        {
            // The form caption is also used as the caption of every error box from
            // ShowErrorMessage.
            get { return Text; }
            set { Text = value; }
        }
        private string _FileName;
        /// <summary>
        /// Ottiene o imposta il nome del file applicato alla finestra di selezione.
        /// </summary>
        public string FileName
        {
            // A null stored value is turned into an empty string on read, so readers never get
            // null. Selection and folder changes overwrite the field, and a successful save leaves
            // the full resolved path here.
            get
            {
                if (_FileName == null)
                {
                    _FileName = string.Empty;
                }
                return _FileName;
            }
            set
            {
                _FileName = value;
            }
        }
        private string[] _FileNames;
        /// <summary>
        /// Ottiene o imposta l'array delle stringhe di tutti i nomi dei file selezionati nella finestra di selezione.
        /// </summary>
        public string[] FileNames
        {
            // A null field means no selection, which the handlers set on folder or selection
            // changes; readers get an empty array instead.
            get
            {
                if (_FileNames == null)
                {
                    _FileNames = new string[0];
                }
                return _FileNames;
            }
            set
            {
                _FileNames = value;
            }
        }
        private bool _CheckPathExists;
        private int _FilterIndex;
        /// <summary>
        /// Ottiene o imposta l'indice del filtro correntemente attivo (zero=Primo).
        /// </summary>
        public int FilterIndex
        {
            get
            {
                return _FilterIndex;
            }
            set
            {
                // Only the lower bound is checked here, because the filter count may change later.
                // Load clamps a value past the last filter to 0; for example, with three filters,
                // FilterIndex 5 makes Load select the first one.
                if (value < 0)
                {
                    throw new System.ArgumentException("La proprietà FilterIndex non può essere inferiore a 0");
                }
                _FilterIndex = value;
            }
        }
        private string _Filter;
        /// <summary>
        /// Ottiene o imposta l'oggetto filtro da applicare.
        /// </summary>
        public string Filter
        {
            get
            {
                // It returns the normalized string kept by InitializeFiltersList, not the raw
                // value. For example, setting " |Testo|*.txt| " reads back as "Testo|*.txt".
                return _Filter;
            }
            set
            {
                // Rebuilding the list selects its first entry. The pattern is then pushed to the
                // browser here because, before Load ends, the combo's change handler is suspended
                // and would not do it. An invalid string throws before either step changes
                // anything.
                InitializeFiltersList(value);
                FSBrowser.Filter = FiltersCombo.SelectedItem != null
                                       ? ((FileSystemDialogFilesFilter)FiltersCombo.SelectedItem).Filter
                                       : string.Empty;
            }
        }
        private bool _OverwritePrompt;
        /// <summary>
        /// Ottiene o imposta il valore che indica se la finestra windows sollecita al sovrascrivimento di un documento già esistente in una operazione di salva con nome.
        /// </summary>
        public bool OverwritePrompt
        {
            get
            {
                return _OverwritePrompt;
            }
            set
            {
                _OverwritePrompt = value;
            }
        }
        private string _DefaultExt;
        /// <summary>
        /// Ottiene o imposta l'estensione da applica nel caso l'utente ometta di indicare l'estensione del documento nell'operazione di salva con nome.
        /// </summary>
        public string DefaultExt
        {
            get
            {
                return _DefaultExt;
            }
            set
            {
                // A blank value clears the extension. Any other value is validated as a name and
                // then given a leading dot, so "txt" and ".txt" both become ".txt". The accept
                // path appends DefaultExt directly to the name, which is why the dot is needed.
                if (value.IsNullOrWhitespaces())
                {
                    value = string.Empty;
                }
                if (value.Length > 0 && (FilesUtils.CheckNameValidity(value) == false))
                {
                    throw new System.ArgumentException("L'estensione specificata non è valida");
                }
                if (!value.StartsWith(".") && value.Length > 0)
                {
                    value = "." + value;
                }
                _DefaultExt = value;
            }
        }

        /// <summary>
        /// Esegue l'inizializzazione della lista dei filtri per i documenti.
        /// </summary>
        private void InitializeFiltersList(string value)
        {
            // Leading and trailing bars are trimmed before splitting, so "Testo|*.txt|" yields two
            // parts and a null or empty filter none; any odd part count (a description without a
            // pattern) is rejected before the combo is touched.
            value = value.GetNotNull().Trim().Trim('|');
            // The empty case is special-cased because splitting an empty string yields one empty
            // element, which would fail the parity check below. For example,
            // "Testo|*.txt|Tutti|*.*" gives four parts and two filters.
            string[] Data = value.Length == 0 ? new string[0] : value.Split('|');
            if ((Data.Length % 2) != 0)
            {
                throw new System.ArgumentException("La stringa di filtro fornita non è valida.");
            }

            // The list is cleared only after validation, so a rejected filter string leaves the
            // previous filters and _Filter in place.
            FiltersCombo.Items.Clear();
            for (int i = 0; i <= Data.Length - 1; i += 2)
            {
                FiltersCombo.Items.Add(new FileSystemDialogFilesFilter(Data[i], Data[i + 1]));
            }

            if (FiltersCombo.Items.Count > 0)
            {
                // This is only a provisional choice; Load later selects the entry at FilterIndex.
                FiltersCombo.SelectedIndex = 0;
            }

            _Filter = value.Trim().Trim('|');
        }

        private bool InitializationInProgress;
        private bool EventsSuspended;

        /// <summary>
        /// BeginInit and EndInit bracket the setup done in Load, and the calls are passed on to the
        /// browser as a pair.
        /// </summary>
        private void BeginInit()
        {
            InitializationInProgress = true;
            FSBrowser.BeginInit();
        }
        private void EndInit()
        {
            InitializationInProgress = false;
            FSBrowser.EndInit();
        }

        /// <summary>
        /// This is the single accept path for the Save button, Enter in the name field and
        /// double-clicks. It leaves the dialog open on every error, on a folder, or on a declined
        /// overwrite. For example, with the browser in "D:\Docs", "report" typed and DefaultExt
        /// ".txt", it returns "D:\Docs\report.txt" through FileName and closes with OK.
        /// </summary>
        private void GotoSelectedPathAndCloseDialog()
        {
            string InternalMessage = string.Format("Impossibile accedere al percroso: {0}", FileNamesField.Text);
            string ComboBoxContentNoPathMessage = "Il percorso specificato non è un percorso valido";
            try
            {
                // Saving accepts exactly one name. An empty field gives zero names, and two quoted
                // names (as the selection handler writes for several files) give two; both cases
                // are rejected.
                string[] Paths = SplitPathsList(FileNamesField.Text);
                if (Paths.Length != 1)
                {
                    ShowErrorMessage(ComboBoxContentNoPathMessage, InternalMessage, new System.Exception(InternalMessage), System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }

                string SelectedItemFullName;
                // A rooted path typed by the user is taken as it is; any other name, also one with
                // a subfolder, is resolved against the folder shown in the browser.
                if (System.IO.Path.IsPathRooted(Paths[0]))
                {
                    SelectedItemFullName = Paths[0];
                }
                else
                {
                    SelectedItemFullName = PathsUtils.CombineWinPath(FSBrowser.CurrentPath, Paths[0]);
                }

                // A name that resolves to an existing folder opens that folder in the browser
                // instead of saving, and the dialog stays open.
                if (System.IO.Directory.Exists(SelectedItemFullName))
                {
                    LoadPath(SelectedItemFullName);
                    return;
                }

                if (Paths[0].IsNullOrWhitespaces())
                {
                    ShowErrorMessage(ComboBoxContentNoPathMessage, InternalMessage, new System.Exception(InternalMessage), System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }

                string Path = Paths[0];
                if (!System.IO.Path.IsPathRooted(Paths[0]))
                {
                    Path = PathsUtils.CombineWinPath(FSBrowser.CurrentPath, Paths[0]);
                }

                // Only the last component is checked as a file name; folder parts of a typed path
                // are not validated here.
                if (FilesUtils.CheckNameValidity(PathsUtils.GetFileName(Path)) == false)
                {
                    ShowErrorMessage(ComboBoxContentNoPathMessage, InternalMessage, new System.Exception(InternalMessage), System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }

                // The default extension is added only when the name has none, so "report.old"
                // stays as it is while "report" becomes "report.txt".
                if (System.IO.Path.HasExtension(Path) == false && DefaultExt.IsNullOrWhitespaces() == false)
                {
                    Path = Path + DefaultExt;
                }

                // Answering No, or dismissing the box, returns with the dialog open and the typed
                // name still in the field.
                if (System.IO.File.Exists(Path) && OverwritePrompt)
                {
                    if (System.Windows.Forms.MessageBox.Show(
                        string.Format("{0} è già esistente.\nSostituire il file?", Path),
                        "Conferma salva con nome",
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Exclamation)
                        != System.Windows.Forms.DialogResult.Yes)
                    {
                        return;
                    }
                }

                // Both results are replaced by the one resolved path, discarding the values the
                // selection handler had stored.
                FileNames = new string[] { Path };
                FileName = Path;
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            catch (System.Exception ex)
            {
                // Any exception from the path and file checks above ends here with a generic
                // message, and the dialog stays open.
                ShowErrorMessage("Impossibile utilizzare il file selezionato a causa di un errore imprevisto", InternalMessage, ex, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The text is split into names on double quotes. A quote opens or closes a name, and text
        /// outside quotes starts a name that runs to the next quote or the end. For example, "\"a
        /// b.txt\" \"c.txt\"" yields "a b.txt", an empty entry for the space and "c.txt", and the
        /// empty entry is dropped afterwards. Unquoted text such as my file.txt stays one name.
        /// </summary>
        internal static string[] SplitPathsList(string value)
        {
            if (value.IsNullOrWhitespaces())
            {
                return new string[0];
            }

            System.Collections.Generic.List<string> Results = new System.Collections.Generic.List<string>();
            System.Text.StringBuilder Buffer = new System.Text.StringBuilder();
            bool IsCollecting = false;
            char[] chars = value.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                if (c == '\"' && IsCollecting == false)
                {
                    IsCollecting = true;
                }
                else if (c == '\"' && IsCollecting == true)
                {
                    IsCollecting = false;
                    Results.Add(Buffer.ToString().Trim());
                    Buffer = new System.Text.StringBuilder();
                }
                else if (c != '\"' && IsCollecting == false)
                {
                    IsCollecting = true;
                    Buffer.Append(c);
                }
                else
                {
                    Buffer.Append(c);
                }
            }
            // This flushes a name left open at the end, which is how plain unquoted input produces
            // its single result.
            if (Buffer.Length > 0)
            {
                Results.Add(Buffer.ToString().Trim());
            }

            // The loop walks backwards so that RemoveAt does not shift entries that have not been
            // checked yet.
            for (int i = Results.Count - 1; i >= 0; i -= 1)
            {
                if (Results[i].IsNullOrWhitespaces())
                {
                    Results.RemoveAt(i);
                }
            }

            return Results.ToArray();
        }
        /// <summary>
        /// On failure, focus goes to the folder field with the caret at the end so the user can
        /// correct the typed path.
        /// </summary>
        private void LoadPath(string Path)
        {
            if (FSBrowser.LoadPath(Path))
            {
                FSBrowser.Focus();
            }
            else
            {
                FolderPathField.Focus();
                if (FolderPathField.Text.Length > 0)
                {
                    FolderPathField.Select(FolderPathField.Text.Length, 0);
                }
            }
        }
        /// <summary>
        /// Subscribers see the error first and can set CancelMessage to suppress the message box.
        /// </summary>
        private void ShowErrorMessage(string message, string internalMessage, System.Exception ex, System.Windows.Forms.MessageBoxIcon icon)
        {
            FileSystemBrowser.FSBrowserRaisedErrorEventArgs Args = new FileSystemBrowser.FSBrowserRaisedErrorEventArgs(internalMessage, ex);
            ErrorRaising(this, Args);
            if (Args.CancelMessage == false)
            {
                System.Windows.Forms.MessageBox.Show(message, Text, System.Windows.Forms.MessageBoxButtons.OK, icon);
            }
        }

        private void SaveFileDialogForm_Load(object sender, System.EventArgs e)
        {
            BeginInit();
            DialogResult = System.Windows.Forms.DialogResult.None;
            // The preset name is read before the browser's first listing, because the
            // folder-change handler empties both the name field and _FileName.
            string PresetFileName = FileName;

            if (System.IO.Directory.Exists(InitialDirectory))
            {
                FSBrowser.CurrentPath = InitialDirectory;
            }
            else
            {
                FSBrowser.CurrentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            }

            // For example, with two filters a FilterIndex of 2 is reset to 0; with no filters the
            // index becomes 0 and is then ignored below.
            if (_FilterIndex < 0 || _FilterIndex > (FiltersCombo.Items.Count - 1))
            {
                _FilterIndex = 0;
            }

            if (FiltersCombo.Items.Count == 0)
            {
                // With no entries selected, SelectedItem is null, so the browser gets an empty
                // filter.
                FiltersCombo.SelectedIndex = -1;
            }
            else
            {
                FiltersCombo.SelectedIndex = _FilterIndex;
            }

            FSBrowser.Filter = FiltersCombo.SelectedItem != null
                                   ? ((FileSystemDialogFilesFilter)FiltersCombo.SelectedItem).Filter
                                   : string.Empty;

            // Events are resumed before the reload, so the first listing reaches
            // FSBrowser_CurrentPathChanged and sets the navigation buttons and the folder field.
            EndInit();
            EventsSuspended = false;
            FSBrowser.Reload();
            // The first listing clears the name field, so a FileName set by the caller is put
            // back there afterwards.
            FileNamesField.Text = PresetFileName;
            _FileName = PresetFileName;
        }

        /// <summary>
        /// Like the other handlers that check EventsSuspended, these buttons do nothing until Load
        /// has finished.
        /// </summary>
        private void PreviousButton_Click(object sender, System.EventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            FSBrowser.GotoPreviousPath();
        }
        private void NextButton_Click(object sender, System.EventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            FSBrowser.GotoNextPath();
        }
        private void ParentButton_Click(object sender, System.EventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            FSBrowser.GotoParentPath();
        }
        private void RefreshButton_Click(object sender, System.EventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            FSBrowser.Reload();
        }
        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            // The Escape key reaches this handler too, because CloseButton is the form's
            // CancelButton.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
        private void OkButton_Click(object sender, System.EventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            GotoSelectedPathAndCloseDialog();
        }

        private void FSBrowser_NextHistoryPathEndReached(object sender, System.EventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            // The end-reached events only disable buttons. FSBrowser_CurrentPathChanged enables
            // them again from the history position.
            NextButton.Enabled = false;
        }
        private void FSBrowser_ParentPathEndReached(object sender, System.EventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            ParentButton.Enabled = false;
        }
        private void FSBrowser_PreviousHistoryPathEndReached(object sender, System.EventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            PreviousButton.Enabled = false;
        }
        private void FSBrowser_CurrentPathChanged(object sender, FileSystemBrowser.FSBrowserStatusChangedEventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            FileSystemBrowser.FSBrowserStatus Status = e.Status;
            // For example, at history index 0 with an upper bound of 2, Previous is disabled and
            // Next is enabled.
            PreviousButton.Enabled = (Status.CurrentHistoryIndex > 0);
            NextButton.Enabled = (Status.CurrentHistoryIndex < Status.PathsHistoryUpperBound);

            System.IO.DirectoryInfo Info = new System.IO.DirectoryInfo(Status.CurrentPath);
            // Parent stays disabled for a missing folder and for a drive root, whose Parent is
            // null.
            if (Info.Exists && Info.Parent != null)
            {
                ParentButton.Enabled = true;
            }
            else
            {
                ParentButton.Enabled = false;
            }
            FolderPathField.Text = Info.FullName;

            // Changing folder drops any name and selection, so a stale name cannot be saved into
            // the new folder.
            FileNamesField.Text = string.Empty;
            _FileName = string.Empty;
            _FileNames = null;
        }
        private void FSBrowser_SelectedItemsChanged(object sender, System.EventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            // Folders in the selection are skipped, so selecting only folders clears the name
            // field instead of filling it.
            System.IO.FileSystemInfo[] SelectedItems = FSBrowser.GetSelectedItems();
            System.Collections.Generic.List<System.IO.FileInfo> SelectedItemsList = new System.Collections.Generic.List<System.IO.FileInfo>();
            if (SelectedItems != null)
            {
                foreach (System.IO.FileSystemInfo FSItem in SelectedItems)
                {
                    if (FSItem is System.IO.FileInfo)
                    {
                        SelectedItemsList.Add(FSItem as System.IO.FileInfo);
                    }
                }
            }

            if (SelectedItemsList == null || SelectedItemsList.Count == 0)
            {
                FileNamesField.Text = string.Empty;
                _FileName = string.Empty;
                _FileNames = null;
                return;
            }

            System.Text.StringBuilder Buffer = new System.Text.StringBuilder();
            for (int i = 0; i <= (SelectedItemsList.Count - 1); i++)
            {
                System.IO.FileInfo fi = SelectedItemsList[i];
                Buffer.AppendFormat("\"{0}\"", fi.Name);
                if (i < SelectedItemsList.Count - 1)
                {
                    Buffer.Append(" ");
                }
            }
            // A single file is shown without quotes, for example a.txt. Several files are shown as
            // "a.txt" "b.txt", the quoted form that SplitPathsList parses back.
            FileNamesField.Text = SelectedItemsList.Count > 1 ? Buffer.ToString() : Buffer.ToString().Trim('"');
            // The field shows bare names, while FileName and FileNames hold full paths, with the
            // first selected file as FileName.
            _FileName = SelectedItemsList[0].FullName;
            System.Collections.Generic.List<string> NamesBuffer = new System.Collections.Generic.List<string>();
            for (int i = 0; i <= (SelectedItemsList.Count - 1); i++)
            {
                NamesBuffer.Add(SelectedItemsList[i].FullName);
            }
            _FileNames = NamesBuffer.ToArray();
        }
        private void FSBrowser_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            var sel = FSBrowser.GetSelectedItems();
            // A double-click on empty space, with nothing selected, is ignored.
            if (sel == null || sel.Length == 0)
            {
                return;
            }

            GotoSelectedPathAndCloseDialog();
        }

        private void FiltersCombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }
            // Each user change of filter re-filters the listing right away.
            FSBrowser.Filter = FiltersCombo.SelectedItem != null
                                ? ((FileSystemDialogFilesFilter)FiltersCombo.SelectedItem).Filter
                                : string.Empty;
            FSBrowser.Reload();
        }

        private void SaveFileDialogForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            // KeyPreview is on, so F5 refreshes the listing whichever control has focus; other
            // keys are left to the focused control.
            if (e.KeyCode == System.Windows.Forms.Keys.F5)
            {
                FSBrowser.Reload();
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void FolderPathField_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                // The typed folder goes through LoadPath, which returns focus to this field if the
                // path cannot be loaded.
                LoadPath(FolderPathField.Text);
            }
        }
        private void FileNamesField_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                GotoSelectedPathAndCloseDialog();
            }
        }

        private void FSBrowser_SelectedItemsChangedAfterDoubleClick(object Sender, FileSystemBrowser.FSBrowserSelectionChangedEventArgs Args)
        {
            // These handlers respond to the browser's own double-click and Enter notifications,
            // and only when something is selected.
            if (Args.SelectedItems.Length > 0)
            {
                GotoSelectedPathAndCloseDialog();
            }
        }
        private void FSBrowser_SelectedItemsChangedAfterEnter(object Sender, FileSystemBrowser.FSBrowserSelectionChangedEventArgs Args)
        {
            if (Args.SelectedItems.Length > 0)
            {
                GotoSelectedPathAndCloseDialog();
            }
        }

        private void FSBrowser_ErrorRaising(object Sender, FileSystemBrowser.FSBrowserRaisedErrorEventArgs Args)
        {
            // The original sender is kept, so subscribers can tell browser errors from the form's
            // own errors, whose sender is the form.
            ErrorRaising(Sender, Args);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox FileNamesField;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.Label FileNameLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox FiltersCombo;
        private System.Windows.Forms.Button PreviousButton;
        private System.Windows.Forms.Button NextButton;
        private System.Windows.Forms.Button ParentButton;
        private System.Windows.Forms.Button RefreshButton;
        private FileSystemBrowser FSBrowser;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox FolderPathField;
        private System.Windows.Forms.Label label1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form and wires every handler. The filter combo displays each entry's
        /// Description and allows only list choices. The browser is limited to single selection,
        /// and KeyPreview lets the form see F5 first. The designer's folder values are
        /// placeholders: Load replaces CurrentPath, and InitialDirectory applies only while it
        /// exists on disk.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveFileDialogForm));
            this.FileNamesField = new System.Windows.Forms.ComboBox();
            this.OkButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.FileNameLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.FiltersCombo = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.RefreshButton = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.FolderPathField = new System.Windows.Forms.TextBox();
            this.ParentButton = new System.Windows.Forms.Button();
            this.NextButton = new System.Windows.Forms.Button();
            this.PreviousButton = new System.Windows.Forms.Button();
            this.FSBrowser = new FileSystemBrowser();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // FileNamesField
            // 
            this.FileNamesField.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.FileNamesField.FormattingEnabled = true;
            this.FileNamesField.Location = new System.Drawing.Point(82, 9);
            this.FileNamesField.Name = "FileNamesField";
            this.FileNamesField.Size = new System.Drawing.Size(431, 21);
            this.FileNamesField.TabIndex = 1;
            this.FileNamesField.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FileNamesField_KeyDown);
            // 
            // OkButton
            // 
            this.OkButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.OkButton.Location = new System.Drawing.Point(357, 65);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 3;
            this.OkButton.Text = "&Salva";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseButton.Location = new System.Drawing.Point(438, 65);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(75, 23);
            this.CloseButton.TabIndex = 4;
            this.CloseButton.Text = "Annulla";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // FileNameLabel
            // 
            this.FileNameLabel.Location = new System.Drawing.Point(9, 9);
            this.FileNameLabel.Name = "FileNameLabel";
            this.FileNameLabel.Size = new System.Drawing.Size(69, 21);
            this.FileNameLabel.TabIndex = 5;
            this.FileNameLabel.Text = "&Nome file:";
            this.FileNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.FiltersCombo);
            this.panel1.Controls.Add(this.FileNamesField);
            this.panel1.Controls.Add(this.FileNameLabel);
            this.panel1.Controls.Add(this.CloseButton);
            this.panel1.Controls.Add(this.OkButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 226);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(521, 98);
            this.panel1.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(9, 34);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 21);
            this.label1.TabIndex = 7;
            this.label1.Text = "Sal&va come:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // FiltersCombo
            // 
            this.FiltersCombo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.FiltersCombo.DisplayMember = "Description";
            this.FiltersCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.FiltersCombo.FormattingEnabled = true;
            this.FiltersCombo.Location = new System.Drawing.Point(82, 34);
            this.FiltersCombo.Name = "FiltersCombo";
            this.FiltersCombo.Size = new System.Drawing.Size(431, 21);
            this.FiltersCombo.TabIndex = 6;
            this.FiltersCombo.SelectedIndexChanged += new System.EventHandler(this.FiltersCombo_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.RefreshButton, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.ParentButton, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.NextButton, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.PreviousButton, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(521, 28);
            this.tableLayoutPanel1.TabIndex = 12;
            // 
            // RefreshButton
            // 
            this.RefreshButton.FlatAppearance.BorderSize = 0;
            this.RefreshButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RefreshButton.Image = Resources.search_16;
            this.RefreshButton.Location = new System.Drawing.Point(487, 3);
            this.RefreshButton.Name = "RefreshButton";
            this.RefreshButton.Size = new System.Drawing.Size(31, 21);
            this.RefreshButton.TabIndex = 13;
            this.RefreshButton.UseVisualStyleBackColor = true;
            this.RefreshButton.Click += new System.EventHandler(this.RefreshButton_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.FolderPathField);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(114, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(367, 22);
            this.panel2.TabIndex = 11;
            // 
            // FolderPathField
            // 
            this.FolderPathField.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.FolderPathField.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.FolderPathField.Location = new System.Drawing.Point(2, 1);
            this.FolderPathField.Name = "FolderPathField";
            this.FolderPathField.Size = new System.Drawing.Size(365, 20);
            this.FolderPathField.TabIndex = 13;
            this.FolderPathField.WordWrap = false;
            this.FolderPathField.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FolderPathField_KeyDown);
            // 
            // ParentButton
            // 
            this.ParentButton.FlatAppearance.BorderSize = 0;
            this.ParentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ParentButton.Image = ((System.Drawing.Image)(resources.GetObject("ParentButton.Image")));
            this.ParentButton.Location = new System.Drawing.Point(77, 2);
            this.ParentButton.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.ParentButton.Name = "ParentButton";
            this.ParentButton.Size = new System.Drawing.Size(31, 22);
            this.ParentButton.TabIndex = 11;
            this.ParentButton.UseVisualStyleBackColor = true;
            this.ParentButton.Click += new System.EventHandler(this.ParentButton_Click);
            // 
            // NextButton
            // 
            this.NextButton.Enabled = false;
            this.NextButton.FlatAppearance.BorderSize = 0;
            this.NextButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.NextButton.Image = ((System.Drawing.Image)(resources.GetObject("NextButton.Image")));
            this.NextButton.Location = new System.Drawing.Point(40, 3);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new System.Drawing.Size(31, 21);
            this.NextButton.TabIndex = 10;
            this.NextButton.UseVisualStyleBackColor = true;
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // PreviousButton
            // 
            this.PreviousButton.Enabled = false;
            this.PreviousButton.FlatAppearance.BorderSize = 0;
            this.PreviousButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PreviousButton.Image = ((System.Drawing.Image)(resources.GetObject("PreviousButton.Image")));
            this.PreviousButton.Location = new System.Drawing.Point(3, 3);
            this.PreviousButton.Name = "PreviousButton";
            this.PreviousButton.Size = new System.Drawing.Size(31, 21);
            this.PreviousButton.TabIndex = 9;
            this.PreviousButton.UseVisualStyleBackColor = true;
            this.PreviousButton.Click += new System.EventHandler(this.PreviousButton_Click);
            // 
            // FSBrowser
            // 
            this.FSBrowser.CurrentPath = "C:\\Users\\utente\\Desktop";
            this.FSBrowser.Cursor = System.Windows.Forms.Cursors.Default;
            this.FSBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FSBrowser.Filter = "";
            this.FSBrowser.InitialDirectory = "C:\\Users\\utente\\Desktop";
            this.FSBrowser.Location = new System.Drawing.Point(0, 28);
            this.FSBrowser.MultiSelect = false;
            this.FSBrowser.Name = "FSBrowser";
            this.FSBrowser.Padding = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.FSBrowser.Size = new System.Drawing.Size(521, 198);
            this.FSBrowser.TabIndex = 11;
            this.FSBrowser.CurrentPathChanged += new FileSystemBrowser.CurrentPathChangedHandler(this.FSBrowser_CurrentPathChanged);
            this.FSBrowser.PreviousHistoryPathEndReached += new System.EventHandler(this.FSBrowser_PreviousHistoryPathEndReached);
            this.FSBrowser.NextHistoryPathEndReached += new System.EventHandler(this.FSBrowser_NextHistoryPathEndReached);
            this.FSBrowser.ParentPathEndReached += new System.EventHandler(this.FSBrowser_ParentPathEndReached);
            this.FSBrowser.SelectedItemsChanged += new System.EventHandler(this.FSBrowser_SelectedItemsChanged);
            this.FSBrowser.SelectedItemsChangedAfterDoubleClick += new FileSystemBrowser.SelectedItemsChangedAfterDoubleClickHandler(this.FSBrowser_SelectedItemsChangedAfterDoubleClick);
            this.FSBrowser.SelectedItemsChangedAfterEnter += new FileSystemBrowser.SelectedItemsChangedAfterEnterHandler(this.FSBrowser_SelectedItemsChangedAfterEnter);
            this.FSBrowser.ErrorRaising += new FileSystemBrowser.ErrorRaisingHandler(this.FSBrowser_ErrorRaising);
            this.FSBrowser.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FSBrowser_MouseDoubleClick);
            // 
            // SaveFileDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(521, 324);
            this.Controls.Add(this.FSBrowser);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(410, 295);
            this.Name = "SaveFileDialogForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Finestra di selezione file";
            this.Load += new System.EventHandler(this.SaveFileDialogForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SaveFileDialogForm_KeyDown);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

    }

}
