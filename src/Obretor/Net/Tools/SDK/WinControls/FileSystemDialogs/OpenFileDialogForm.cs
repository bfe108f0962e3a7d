/*
 * A modal file-open form built around a FileSystemBrowser control, with a history and parent
 * toolbar and a folder path box on top, the browser in the middle, and a name field, file-type
 * list and Open/Cancel buttons below. Callers set InitialDirectory, Filter, FilterIndex,
 * MultiSelect and FileName before showing it; Load applies them and only then lets control events
 * through. Browser selections fill the name field, and each way of confirming (button, Enter,
 * double click) ends in GotoSelectedPathAndCloseDialog, which checks the names and sets FileName,
 * FileNames and DialogResult.OK. Errors go out through ErrorRaising before any message box.
 */
using Obretor.Net.Tools.SDK.Core;
using Obretor.Net.Tools.SDK.WinControls.Properties;

namespace Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs
{

    internal class OpenFileDialogForm : System.Windows.Forms.Form
    {
        public OpenFileDialogForm()
        {
            // As in SaveFileDialogForm, control events are ignored until Load has finished.
            EventsSuspended = true;
            // _FileNames is left null on purpose; the FileNames getter turns that into an empty
            // array.
            _FileName = string.Empty;
            _Filter = string.Empty;
            InitializeComponent();
        }

        /// <summary>
        /// Handlers get the browser's own error arguments; setting CancelMessage on them stops
        /// ShowErrorMessage from showing its message box. Errors raised by the browser itself are
        /// passed on through FSBrowser_ErrorRaising.
        /// </summary>
        public delegate void ErrorRaisingHandler(object sender, FileSystemBrowser.FSBrowserRaisedErrorEventArgs args);

        /// <summary>
        /// Evento generato quando un'operazione di selezione di un documento fallisce per errore.
        /// </summary>
        public event ErrorRaisingHandler ErrorRaising = delegate { };

        /// <summary>
        /// Ottiene o imposta il percorso iniziale nel quale verra aperta la finestra.
        /// </summary>
        public string InitialDirectory
        {
            // Stored in the browser; Load checks that the folder exists and falls back to the
            // Desktop otherwise.
            get { return FSBrowser.InitialDirectory; }
            set { FSBrowser.InitialDirectory = value; }
        }
        /// <summary>
        /// Ottiene o imposta il testo dell'intestazione della finestra di selezione di un documento.
        /// </summary>
        public string Title
        {
            // The caption also titles every message box the form shows.
            get { return Text; }
            set { Text = value; }
        }
        private string _FileName;
        /// <summary>
        /// Ottiene o imposta il nome del file selezionato (il primo, se la selezione è multipla).
        /// </summary>
        public string FileName
        {
            // Never null: a null assigned here reads back as an empty string.
            get { return _FileName ?? string.Empty; }
            set { _FileName = value; }
        }
        /// <summary>
        /// Null means nothing confirmed yet; each folder change resets it to null.
        /// </summary>
        private string[] _FileNames;
        /// <summary>
        /// Ottiene o imposta l'array dei percorsi di tutti i file selezionati.
        /// </summary>
        public string[] FileNames
        {
            // Never null: an unset or cleared list reads as an empty array.
            get { return _FileNames ?? new string[0]; }
            set { _FileNames = value; }
        }
        private int _FilterIndex;
        /// <summary>
        /// Ottiene o imposta l'indice del filtro correntemente attivo (zero=Primo).
        /// </summary>
        public int FilterIndex
        {
            get { return _FilterIndex; }
            set
            {
                // Only negatives are refused here; an index beyond the last filter is only known
                // to be too large in Load, which resets it to 0.
                if (value < 0)
                {
                    throw new System.ArgumentException("La proprietà FilterIndex non può essere inferiore a 0");
                }
                _FilterIndex = value;
            }
        }
        private string _Filter;
        /// <summary>
        /// Ottiene o imposta il filtro da applicare, nella forma "Descrizione|*.ext|...".
        /// </summary>
        public string Filter
        {
            get { return _Filter; }
            set
            {
                // Outer separators are dropped first, e.g. "|Testo (*.txt)|*.txt|" becomes "Testo
                // (*.txt)|*.txt", which splits into one description and pattern pair.
                value = (value ?? string.Empty).Trim().Trim('|');
                // An empty string is turned into zero parts directly, because Split would return
                // one empty part and fail the pair check.
                string[] Data = value.Length == 0 ? new string[0] : value.Split('|');
                // An odd count means a description without its pattern; throwing here leaves the
                // previous list and filter untouched.
                if ((Data.Length % 2) != 0)
                {
                    throw new System.ArgumentException("La stringa di filtro fornita non è valida.");
                }

                // The SelectedIndexChanged that follows is ignored while events are suspended, so
                // the browser's filter is also set directly at the end of this setter.
                FiltersCombo.Items.Clear();
                for (int i = 0; i <= Data.Length - 1; i += 2)
                {
                    FiltersCombo.Items.Add(new FileSystemDialogFilesFilter(Data[i], Data[i + 1]));
                }
                if (FiltersCombo.Items.Count > 0)
                {
                    FiltersCombo.SelectedIndex = 0;
                }
                _Filter = value.Trim().Trim('|');
                FSBrowser.Filter = SelectedFilter();
            }
        }
        /// <summary>
        /// Ottiene o imposta il valore che indica se è possibile selezionare più file.
        /// </summary>
        public bool MultiSelect
        {
            // Kept in the browser; it also decides whether several typed names are accepted on
            // confirmation.
            get { return FSBrowser.MultiSelect; }
            set { FSBrowser.MultiSelect = value; }
        }

        /// <summary>
        /// True from construction until the end of Load; handlers check it so that Load's own setup
        /// of the browser and combo does not move buttons, clear fields or reload early.
        /// </summary>
        private bool EventsSuspended;

        /// <summary>
        /// The pattern of the selected file type, or an empty string when the list has no
        /// selection.
        /// </summary>
        private string SelectedFilter()
        {
            return FiltersCombo.SelectedItem != null
                       ? ((FileSystemDialogFilesFilter)FiltersCombo.SelectedItem).Filter
                       : string.Empty;
        }

        /// <summary>
        /// Reads the name field: one existing folder is opened, otherwise every name must be an
        /// existing file (several only with MultiSelect) before the dialog closes with OK.
        /// </summary>
        private void GotoSelectedPathAndCloseDialog()
        {
            // Built before the try so that the catch block can report it too.
            string InternalMessage = string.Format("Impossibile accedere al percorso: {0}", FileNamesField.Text);
            try
            {
                // Names are parsed with SaveFileDialogForm's splitter, which reads the quoted,
                // space-separated form that FSBrowser_SelectedItemsChanged writes.
                string[] Paths = SaveFileDialogForm.SplitPathsList(FileNamesField.Text);
                // An empty field, or several names while MultiSelect is off, is refused and the
                // dialog stays open.
                if (Paths.Length == 0 || (Paths.Length > 1 && !MultiSelect))
                {
                    ShowErrorMessage("Il percorso specificato non è un percorso valido", InternalMessage, new System.Exception(InternalMessage), System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }

                System.Collections.Generic.List<string> Files = new System.Collections.Generic.List<string>();
                foreach (string Name in Paths)
                {
                    // A rooted name is taken as it is; any other name is resolved against the
                    // folder shown in the browser.
                    string FullName = System.IO.Path.IsPathRooted(Name) ? Name : PathsUtils.CombineWinPath(FSBrowser.CurrentPath, Name);

                    // A single name that is a folder opens that folder instead of closing; within
                    // several names a folder fails the file check below.
                    if (Paths.Length == 1 && System.IO.Directory.Exists(FullName))
                    {
                        LoadPath(FullName);
                        return;
                    }

                    // The first name that is not an existing file stops the whole confirmation,
                    // and no result property is changed.
                    if (!System.IO.File.Exists(FullName))
                    {
                        string Message = string.Format("{0}\nFile non trovato.\nVerificare che il nome del file sia corretto.", Name);
                        ShowErrorMessage(Message, Message, new System.IO.FileNotFoundException(Message, FullName), System.Windows.Forms.MessageBoxIcon.Warning);
                        return;
                    }
                    // FileInfo resolves relative segments, e.g. "C:\Dati\..\a.txt" is stored as
                    // "C:\a.txt".
                    Files.Add(new System.IO.FileInfo(FullName).FullName);
                }

                // Both results are stored before DialogResult is set, so the caller reads them
                // once ShowDialog returns; FileName is the first name typed.
                FileNames = Files.ToArray();
                FileName = Files[0];
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            catch (System.Exception ex)
            {
                // Any other exception is reported as an error and the dialog stays open.
                ShowErrorMessage("Impossibile utilizzare il file selezionato a causa di un errore imprevisto", InternalMessage, ex, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// When the browser accepts the path the focus moves to the listing; otherwise the caret is
        /// put at the end of the path box so the user can correct it.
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
                FolderPathField.Select(FolderPathField.Text.Length, 0);
            }
        }
        /// <summary>
        /// Raises ErrorRaising first and shows the message box only when no handler set
        /// CancelMessage.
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

        private void OpenFileDialogForm_Load(object sender, System.EventArgs e)
        {
            // CurrentPath and Filter are set between BeginInit and EndInit, and the listing is
            // loaded by the Reload below.
            FSBrowser.BeginInit();
            DialogResult = System.Windows.Forms.DialogResult.None;
            string PresetFileName = FileName;

            // A missing initial directory falls back to the Desktop, as in SaveFileDialogForm.
            if (System.IO.Directory.Exists(InitialDirectory))
            {
                FSBrowser.CurrentPath = InitialDirectory;
            }
            else
            {
                FSBrowser.CurrentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            }

            // An index past the end, e.g. 3 with two filters, becomes 0; with no filters at all it
            // also becomes 0, and the list gets -1.
            if (_FilterIndex > (FiltersCombo.Items.Count - 1))
            {
                _FilterIndex = 0;
            }
            // -1 clears the selection; assigning 0 to an empty list would throw.
            FiltersCombo.SelectedIndex = FiltersCombo.Items.Count == 0 ? -1 : _FilterIndex;
            FSBrowser.Filter = SelectedFilter();

            FSBrowser.EndInit();
            // Events are switched on before Reload so that the CurrentPathChanged it raises
            // updates the buttons and the folder path box.
            EventsSuspended = false;
            FSBrowser.Reload();
            // The first listing clears the name field, so a FileName set by the caller is put
            // back there afterwards.
            FileNamesField.Text = PresetFileName;
            _FileName = PresetFileName;
        }

        private void PreviousButton_Click(object sender, System.EventArgs e)
        {
            // The toolbar handlers do nothing until Load has finished.
            if (!EventsSuspended) FSBrowser.GotoPreviousPath();
        }
        private void NextButton_Click(object sender, System.EventArgs e)
        {
            if (!EventsSuspended) FSBrowser.GotoNextPath();
        }
        private void ParentButton_Click(object sender, System.EventArgs e)
        {
            if (!EventsSuspended) FSBrowser.GotoParentPath();
        }
        private void RefreshButton_Click(object sender, System.EventArgs e)
        {
            if (!EventsSuspended) FSBrowser.Reload();
        }
        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            // CloseButton is the form's CancelButton, so Escape also comes here.
            if (EventsSuspended)
            {
                return;
            }

            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
        private void OkButton_Click(object sender, System.EventArgs e)
        {
            if (!EventsSuspended) GotoSelectedPathAndCloseDialog();
        }

        private void FSBrowser_NextHistoryPathEndReached(object sender, System.EventArgs e)
        {
            // The end-reached events only disable buttons; CurrentPathChanged enables them again
            // from the history state.
            if (!EventsSuspended) NextButton.Enabled = false;
        }
        private void FSBrowser_ParentPathEndReached(object sender, System.EventArgs e)
        {
            if (!EventsSuspended) ParentButton.Enabled = false;
        }
        private void FSBrowser_PreviousHistoryPathEndReached(object sender, System.EventArgs e)
        {
            if (!EventsSuspended) PreviousButton.Enabled = false;
        }
        private void FSBrowser_CurrentPathChanged(object sender, FileSystemBrowser.FSBrowserStatusChangedEventArgs e)
        {
            if (EventsSuspended)
            {
                return;
            }

            FileSystemBrowser.FSBrowserStatus Status = e.Status;
            // For example, history index 0 with upper bound 2 disables Previous and enables Next.
            PreviousButton.Enabled = (Status.CurrentHistoryIndex > 0);
            NextButton.Enabled = (Status.CurrentHistoryIndex < Status.PathsHistoryUpperBound);

            System.IO.DirectoryInfo Info = new System.IO.DirectoryInfo(Status.CurrentPath);
            // A drive root has no parent, so Parent is disabled there, and also for a folder that
            // no longer exists.
            ParentButton.Enabled = Info.Exists && Info.Parent != null;
            FolderPathField.Text = Info.FullName;

            // Every folder change clears the name and the stored results, which is why Load writes
            // the preset name back after the first listing.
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

            // Only files are shown in the name field: one plainly, several quoted and separated
            // by spaces, the form SplitPathsList reads back.
            System.Collections.Generic.List<string> Names = new System.Collections.Generic.List<string>();
            // A null list from the browser counts as an empty selection, and folders are skipped.
            foreach (System.IO.FileSystemInfo FSItem in FSBrowser.GetSelectedItems() ?? new System.IO.FileSystemInfo[0])
            {
                if (FSItem is System.IO.FileInfo)
                {
                    Names.Add(FSItem.Name);
                }
            }
            // Two files a.txt and b.txt give "a.txt" and "b.txt" in quotes, joined by one space;
            // no files give an empty field.
            FileNamesField.Text = Names.Count == 1 ? Names[0] : string.Join(" ", Names.ConvertAll(n => "\"" + n + "\"").ToArray());
        }
        private void FSBrowser_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Double-clicking an empty area of the browser, with nothing selected, does nothing.
            var sel = FSBrowser.GetSelectedItems();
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
            // Changing the file type applies its pattern to the listing at once.
            FSBrowser.Filter = SelectedFilter();
        }

        private void OpenFileDialogForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // The form sees keys before the focused control because KeyPreview is set in
            // InitializeComponent.
            if (EventsSuspended)
            {
                return;
            }

            // F5 reloads the current folder; other keys pass through to the focused control.
            if (e.KeyCode == System.Windows.Forms.Keys.F5)
            {
                FSBrowser.Reload();
                e.Handled = true;
            }
        }

        private void FolderPathField_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                // Enter in the folder box navigates there.
                LoadPath(FolderPathField.Text);
            }
        }
        private void FileNamesField_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                // Enter in the name field confirms the same way as the Open button.
                GotoSelectedPathAndCloseDialog();
            }
        }

        private void FSBrowser_SelectedItemsChangedAfterDoubleClickOrEnter(object Sender, FileSystemBrowser.FSBrowserSelectionChangedEventArgs Args)
        {
            // The browser reports both double click and Enter through this handler; an empty
            // selection is ignored.
            if (Args.SelectedItems.Length > 0)
            {
                GotoSelectedPathAndCloseDialog();
            }
        }

        private void FSBrowser_ErrorRaising(object Sender, FileSystemBrowser.FSBrowserRaisedErrorEventArgs Args)
        {
            // Passes the error on with the browser as sender.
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
        /// Designer layout. FSBrowser is added to Controls first, so it docks last and its Fill
        /// takes the space left between the toolbar on top and the button panel at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenFileDialogForm));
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
            this.OkButton.Text = "&Apri";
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
            this.label1.Text = "&Tipo file:";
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
            this.FSBrowser.Cursor = System.Windows.Forms.Cursors.Default;
            this.FSBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FSBrowser.Filter = "";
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
            this.FSBrowser.SelectedItemsChangedAfterDoubleClick += new FileSystemBrowser.SelectedItemsChangedAfterDoubleClickHandler(this.FSBrowser_SelectedItemsChangedAfterDoubleClickOrEnter);
            this.FSBrowser.SelectedItemsChangedAfterEnter += new FileSystemBrowser.SelectedItemsChangedAfterEnterHandler(this.FSBrowser_SelectedItemsChangedAfterDoubleClickOrEnter);
            this.FSBrowser.ErrorRaising += new FileSystemBrowser.ErrorRaisingHandler(this.FSBrowser_ErrorRaising);
            this.FSBrowser.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FSBrowser_MouseDoubleClick);
            // 
            // OpenFileDialogForm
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
            this.Name = "OpenFileDialogForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Finestra di selezione file";
            this.Load += new System.EventHandler(this.OpenFileDialogForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OpenFileDialogForm_KeyDown);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

    }

}
