/*
 * Shows the subfolders and files of one folder in a ListView as a Windows Forms user control, with
 * back, forward and parent navigation and a command to create a folder. LoadPath is the central
 * step: Reload, the Goto methods, double-click, Enter, and setting CurrentPath or Filter outside
 * initialization all end in it. It fills the list, rebuilds the icon lists, updates the path
 * history and raises CurrentPathChanged. PathsHistory and CurrentPathsHistoryIndex are state
 * shared by LoadPath and the Goto methods. The constructor sets two flags that only the Load
 * handler clears; until then, the ListView and menu handlers other than KeyDown return early.
 * Errors go to ErrorRaising first, and a handler that sets CancelMessage suppresses the message
 * box.
 */
using Obretor.Net.Tools.SDK.Core;
using Obretor.Net.Tools.SDK.Core.ExtensionMethods;
using Obretor.Net.Tools.SDK.WinControls.GenericDialogs;
using Obretor.Net.Tools.SDK.WinControls.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs
{

    /// <summary>
    /// Browser File System
    /// </summary>
    public partial class FileSystemBrowser : UserControl
    {

        #region ViewModes

        /// <summary>
        /// InitList maps each value one to one onto the ListView View of the same name.
        /// </summary>
        public enum ViewModes
        {

            Details,
            LargeIcon,
            SmallIcon,
            List

        }

        #endregion

        #region Property Members

        /// <summary>
        /// Never assigned in the code shown, so it keeps its default, Details, the first enum
        /// value.
        /// </summary>
        private ViewModes _ViewMode;

        private string _CurrentPath;
        public string CurrentPath
        {

            // When no folder has been loaded yet, the getter stores InitialDirectory into the
            // field and returns it, whether or not that folder exists; ValidInitialDirectory is
            // not used here.
            get { if (_CurrentPath.IsNullOrWhitespaces()) { _CurrentPath = InitialDirectory; } return _CurrentPath; }
            // The comparison ignores case, so "C:\Temp" and "c:\temp" count as the same path and
            // no load happens. The field is updated only by LoadPath on success, so a rejected
            // path leaves the property unchanged.
            set { if (string.Compare(_CurrentPath, value, true) != 0 && !InitializationInProgress) { LoadPath(value); } }

        }

        private string _InitialDirectory;
        public string InitialDirectory
        {

            get { return _InitialDirectory; }
            set { _InitialDirectory = value; }

        }

        private string _ValidInitialDirectory;
        public string ValidInitialDirectory
        {

            // Computed on first use and cached; when no candidate exists the field stays empty and
            // the search runs again on the next read.
            get
            {

                if (_ValidInitialDirectory.IsNullOrWhitespaces())
                {

                    // Fallback order: InitialDirectory if it exists, else the last history entry,
                    // else the desktop, else the MyComputer special folder.
                    if (_InitialDirectory.IsNullOrWhitespaces() || !Directory.Exists(_InitialDirectory))
                    {

                        if (PathsHistory != null && PathsHistory.Count > 0 && Directory.Exists(PathsHistory[PathsHistory.Count - 1]))
                        {
                            _ValidInitialDirectory = PathsHistory[PathsHistory.Count - 1];
                        }
                        else if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)))
                        {
                            _ValidInitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                        }
                        else if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyComputer)))
                        {
                            _ValidInitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
                        }

                    }
                    else
                    {
                        _ValidInitialDirectory = _InitialDirectory;
                    }

                }

                return _ValidInitialDirectory;

            }
        }

        private string _Filter;
        public string Filter
        {

            get { return _Filter; }
            // Null or whitespace becomes an empty string, which LoadPath treats as "no filter" and
            // turns into "*". Outside initialization the current folder is reloaded at once.
            set { if (value.IsNullOrWhitespaces()) { value = string.Empty; } _Filter = value; if (!InitializationInProgress) { this.Reload(); } }

        }

        public bool MultiSelect { get { return MainListView.MultiSelect; } set { MainListView.MultiSelect = value; } }

        #endregion

        #region Customizable Members

        private ImageList CurrentDirSmallImages;
        private ImageList CurrentDirLargeImages;

        #endregion

        #region Internal Members

        /// <summary>
        /// Paths stored here always end with a backslash, because LoadPath appends one before
        /// adding them.
        /// </summary>
        private List<string> PathsHistory;
        /// <summary>
        /// Index into PathsHistory of the folder on screen; -1 while the history is empty.
        /// </summary>
        private int CurrentPathsHistoryIndex;

        #endregion

        #region Status Members

        /// <summary>
        /// Set for the whole of StartNewFolderCreation and cleared in its finally block.
        /// </summary>
        private bool NewFolderCreationStarted;

        /// <summary>
        /// While true, the ListView and menu handlers return early; cleared only by the Load
        /// handler.
        /// </summary>
        private bool EventsSuspended;
        /// <summary>
        /// While true, the CurrentPath setter and the Filter setter do not load anything.
        /// </summary>
        private bool InitializationInProgress;

        #endregion

        #region Initialize

        public FileSystemBrowser() : base()
        {

            this.PathsHistory = new List<string>();
            this.CurrentPathsHistoryIndex = -1;

            // Both flags start set, so designer property assignments made before the control loads
            // do not trigger folder loads or events.
            this.EventsSuspended = true;
            this.InitializationInProgress = true;

            _CurrentPath = string.Empty;
            _InitialDirectory = string.Empty;
            _ValidInitialDirectory = string.Empty;
            _Filter = string.Empty;

            InitializeComponent();

        }

        public void Reload()
        {

            // Falls back to ValidInitialDirectory when nothing has been loaded yet; if that is
            // empty too, LoadPath reports an invalid path.
            string Path = _CurrentPath.IsNullOrWhitespaces() ? this.ValidInitialDirectory : _CurrentPath;

            LoadPath(Path);

        }

        /// <summary>
        /// Moves one step back in the history. At index 0 or -1 it raises
        /// PreviousHistoryPathEndReached instead and loads nothing.
        /// </summary>
        public void GotoPreviousPath()
        {

            if (CurrentPathsHistoryIndex <= 0)
            {

                if (PreviousHistoryPathEndReached != null) { PreviousHistoryPathEndReached(this, new EventArgs()); }

                return;

            }

            int NextIndex = CurrentPathsHistoryIndex - 1;

            // Loaded with LoadedFromHistory set, so LoadPath neither changes the history nor
            // raises CurrentPathChanged; the index moves only when the load succeeds.
            if (LoadPath(PathsHistory[NextIndex], true))
            {

                CurrentPathsHistoryIndex = NextIndex;

                // Raised here, after the index update, so the status carries the new index.
                if (CurrentPathChanged != null)
                {
                    CurrentPathChanged(this, new FSBrowserStatusChangedEventArgs(GetStatus()));
                }

            }

        }

        /// <summary>
        /// Mirror of GotoPreviousPath. With 3 entries and the index at 2, the check 2 &gt;= 2
        /// raises NextHistoryPathEndReached.
        /// </summary>
        public void GotoNextPath()
        {

            if (CurrentPathsHistoryIndex >= PathsHistory.Count - 1)
            {

                if (NextHistoryPathEndReached != null) { NextHistoryPathEndReached(this, new EventArgs()); }

                return;

            }

            int NextIndex = CurrentPathsHistoryIndex + 1;

            if (LoadPath(PathsHistory[NextIndex], true))
            {

                CurrentPathsHistoryIndex = NextIndex;

                if (CurrentPathChanged != null)
                {
                    CurrentPathChanged(this, new FSBrowserStatusChangedEventArgs(GetStatus()));
                }

            }

        }

        /// <summary>
        /// A root such as "C:\" has no parent, so ParentPathEndReached is raised. A successful move
        /// is a normal load and is added to the history.
        /// </summary>
        public void GotoParentPath()
        {

            DirectoryInfo ParentDir = new DirectoryInfo(this.CurrentPath).Parent;

            if (ParentDir == null || !ParentDir.Exists)
            {

                if (ParentPathEndReached != null)
                {
                    ParentPathEndReached(this, new EventArgs());
                }

                return;

            }

            LoadPath(ParentDir.FullName);

        }

        /// <summary>
        /// Returns null, not an empty array, when nothing is selected. Each item's Tag is the
        /// DirectoryInfo or FileInfo that LoadPath set.
        /// </summary>
        public FileSystemInfo[] GetSelectedItems()
        {

            if (MainListView.SelectedItems.Count == 0)
            {
                return null;
            }

            List<FileSystemInfo> SelectedItems = new List<FileSystemInfo>();

            foreach (ListViewItem Item in MainListView.SelectedItems)
            {
                SelectedItems.Add((FileSystemInfo)Item.Tag);
            }

            return SelectedItems.ToArray();

        }

        #endregion

        #region ListView

        /// <summary>
        /// Clears the items and rebuilds the four columns. Their order matches the sub-items the
        /// GetNewListViewItem overloads add: name, last change, type, size.
        /// </summary>
        private void InitList()
        {

            switch (_ViewMode)
            {

                case ViewModes.Details:
                    MainListView.View = View.Details;
                    break;

                case ViewModes.LargeIcon:
                    MainListView.View = View.LargeIcon;
                    break;

                case ViewModes.SmallIcon:
                    MainListView.View = View.SmallIcon;
                    break;

                case ViewModes.List:
                    MainListView.View = View.List;
                    break;

            }

            MainListView.Items.Clear();
            MainListView.Columns.Clear();

            MainListView.Columns.Add("NAME", "Nome", 250, HorizontalAlignment.Left, null);
            MainListView.Columns.Add("LAST_EDIT", "Ultima modifica", 115, HorizontalAlignment.Left, null);
            MainListView.Columns.Add("TYPE", "Tipo", 115, HorizontalAlignment.Left, null);
            MainListView.Columns.Add("SIZE", "Dimensione", 100, HorizontalAlignment.Left, null);

        }

        #endregion

        #region Load methods

        /// <summary>
        /// Public entry point: a successful load here is always treated as new navigation and
        /// recorded in the history.
        /// </summary>
        public bool LoadPath(string Path)
        {

            return LoadPath(Path, false);

        }

        /// <summary>
        /// Returns true only when the folder was listed. On failure it returns false, and
        /// _CurrentPath and the history keep their earlier values.
        /// </summary>
        private bool LoadPath(string Path, bool LoadedFromHistory)
        {

            this.Cursor = Cursors.WaitCursor;

            try
            {

                // Raises ErrorRaising before the message box so a handler can set CancelMessage
                // and show its own message instead.
                if (Path.IsNullOrWhitespaces() || !Directory.Exists(Path))
                {

                    string ErrorMessage = string.Format("Il percorso '{0}' non è valido o è irraggiungibile", Path);
                    FSBrowserRaisedErrorEventArgs ErrorRaisingArgs = new FSBrowserRaisedErrorEventArgs(ErrorMessage, new Exception(ErrorMessage));
                    if (ErrorRaising != null) { ErrorRaising(this, ErrorRaisingArgs); }

                    if (!ErrorRaisingArgs.CancelMessage)
                    {
                        this.ShowInfoMessage("Il percorso specificato non è un percorso valido");
                    }

                    return false;

                }

                // A trailing backslash is appended so that every path stored in the history has
                // the same form, which the case-insensitive duplicate check below relies on.
                if (!Path.EndsWith(@"\"))
                {
                    Path += @"\";
                }

                DirectoryInfo DirInfoObj = new DirectoryInfo(Path);

                MainListView.Items.Clear();

                // Image lists are rebuilt on each load, so icons keyed by file name do not pile up
                // across folders; the previous ones are disposed.
                if (CurrentDirSmallImages != null) CurrentDirSmallImages.Dispose();
                if (CurrentDirLargeImages != null) CurrentDirLargeImages.Dispose();
                CurrentDirSmallImages = new ImageList();
                CurrentDirSmallImages.ImageSize = new Size(16, 16);
                CurrentDirSmallImages.ColorDepth = ColorDepth.Depth32Bit;
                CurrentDirSmallImages.Images.Add("<FOLDER>", Resources.folder_16);

                CurrentDirLargeImages = new ImageList();
                CurrentDirLargeImages.ImageSize = new Size(32, 32);
                CurrentDirLargeImages.ColorDepth = ColorDepth.Depth32Bit;
                CurrentDirLargeImages.Images.Add("<FOLDER>", Resources.folder_32);

                MainListView.SmallImageList = CurrentDirSmallImages;
                MainListView.LargeImageList = CurrentDirLargeImages;

                // Hidden entries are skipped. Folders are added before files, so they always
                // appear first; the filter applies only to files, and no filter lists them all.
                foreach (DirectoryInfo SubDir in DirInfoObj.GetDirectories())
                {
                    if ((SubDir.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                    {
                        var lvItem = MainListView.Items.Add(GetNewListViewItem(SubDir));
                        lvItem.Tag = SubDir;
                    }

                }

                foreach (FileInfo SubFile in DirInfoObj.GetFiles(this.Filter.Length > 0 ? this.Filter : "*"))
                {
                    if ((SubFile.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                    {
                        var lvItem = MainListView.Items.Add(GetNewListViewItem(SubFile));
                        lvItem.Tag = SubFile;
                    }
                }

                // The trailing backslash is trimmed except on a drive root: "D:\Data\" becomes
                // "D:\Data", while "C:\" has length 3 and is kept.
                _CurrentPath = (Path.Length > 3) ? Path.TrimEnd('\\') : Path;

                // History loads skip this block: the Goto methods update the index and raise the
                // event themselves.
                if (!LoadedFromHistory)
                {

                    // A path equal to the last entry, ignoring case, is not added again, and then
                    // the index is not moved either. Entries after the current index stay in the
                    // list; a new path is appended after them and the index jumps to the last
                    // entry.
                    if (PathsHistory.Count == 0 || (PathsHistory.Count > 0 && string.Compare(PathsHistory[PathsHistory.Count - 1], Path, true) != 0))
                    {
                        PathsHistory.Add(Path);
                        CurrentPathsHistoryIndex = PathsHistory.Count - 1;
                    }

                    if (CurrentPathChanged != null)
                    {
                        CurrentPathChanged(this, new FSBrowserStatusChangedEventArgs(GetStatus()));
                    }

                }

                return true;

            }

            catch (Exception ex)
            {
                // Reached when listing fails partway. The list was already cleared, so it can stay
                // empty or hold only the entries read before the failure.
                FSBrowserRaisedErrorEventArgs Args = new FSBrowserRaisedErrorEventArgs(ex.Message, ex);
                if (ErrorRaising != null) { ErrorRaising(this, Args); }

                if (!Args.CancelMessage)
                {
                    this.ShowErrorMessage("Si è verificato un errore imprevisto", ex);
                }

                return false;

            }

            finally
            {
                // Runs on every return path, including the early one for an invalid path, so the
                // wait cursor is always reset.
                this.Cursor = Cursors.Default;
            }

        }

        private FSBrowserStatus GetStatus()
        {

            // The upper bound is Count - 1, so an empty history reports -1 for both values.
            FSBrowserStatus Current = new FSBrowserStatus(CurrentPathsHistoryIndex, PathsHistory.Count - 1, this._CurrentPath);

            return Current;

        }

        #endregion

        #region Item generators

        /// <summary>
        /// Folders share the single "&lt;FOLDER&gt;" icon added by LoadPath, and the size column is
        /// filled with an empty string so all four columns exist.
        /// </summary>
        private ListViewItem GetNewListViewItem(DirectoryInfo Dir)
        {

            ListViewItem Item = new ListViewItem();

            Item.Text = Dir.Name;
            Item.ImageKey = "<FOLDER>";
            Item.SubItems.Add(Dir.LastWriteTime.ToString("dd/MM/yyyy HH:mm"));
            Item.SubItems.Add("Cartella di file");
            Item.SubItems.Add(string.Empty);

            return Item;

        }

        private ListViewItem GetNewListViewItem(FileInfo f)
        {

            ListViewItem Item = new ListViewItem();

            Item.Text = f.Name;
            // Each icon goes to the image list of its size under the file name key.
            this.CurrentDirSmallImages.Images.Add(f.Name, f.FullName.GetFileIcon(FilesUtils.FileIconSizes.SmallIcon));
            this.CurrentDirLargeImages.Images.Add(f.Name, f.FullName.GetFileIcon(FilesUtils.FileIconSizes.LargeIcon));
            // Keys are file names, which are unique within one folder; the image lists are rebuilt
            // for each folder, so names from other folders do not collide.
            Item.ImageKey = f.Name;
            Item.SubItems.Add(f.LastWriteTime.ToString("dd/MM/yyyy HH:mm"));
            Item.SubItems.Add(f.Extension.GetFileTypeDescription());
            Item.SubItems.Add(GetFileSizeAsText(f.Length));

            return Item;

        }

        #endregion

        #region Message methods

        /// <summary>
        /// The caption comes from the form that contains this control, found by GetParentForm.
        /// </summary>
        private void ShowInfoMessage(string msg)
        {
            MessageBox.Show(msg, this.GetParentForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void ShowAlertMessage(string msg)
        {
            MessageBox.Show(msg, this.GetParentForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void ShowErrorMessage(string msg)
        {
            MessageBox.Show(msg, this.GetParentForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void ShowErrorMessage(string msg, Exception ex)
        {
            MessageBox.Show(msg + "\n" + ex.Message, this.GetParentForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        #region System calls

        /// <summary>
        /// Asks for a name in a loop until a folder is created or the user gives up. A null answer
        /// from InputBox ends the loop without creating anything.
        /// </summary>
        private void StartNewFolderCreation()
        {

            this.NewFolderCreationStarted = true;

            try
            {

                bool DoVerification = false;

                while (!DoVerification)
                {

                    string InputText = InputBox.Show("Inserire il nome della nuova cartella:", "Creazione cartella");

                    if (InputText == null) { break; }

                    // An invalid name shows a warning and the loop asks again.
                    if (!DirectoriesUtils.CheckNameValidity(InputText))
                    {

                        MessageBox.Show(@"I nomi dei file non possono contenere i seguenti caratteri:" + "\n" +
                                        "\\ / : * ? \" < > |",
                                        "Creazione cartella",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);

                    }
                    else
                    {

                        // The new folder goes inside the folder currently shown.
                        DirectoryInfo InfoObj = new DirectoryInfo(PathsUtils.CombineWinPath(this.CurrentPath, InputText));

                        if (InfoObj.Exists)
                        {

                            DialogResult Result = MessageBox.Show(
                                string.Format("La destinazione contiene già una cartella con il nome '{0}'.\n", InputText) +
                                "Sostituire la cartella esistente con la nuova?",
                                "Creazione cartella",
                                MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Warning);

                            // Yes deletes the existing folder with all its contents before
                            // creating the new one; Refresh updates the cached Exists state after
                            // the delete.
                            switch (Result)
                            {

                                case DialogResult.Yes:
                                    InfoObj.Delete(true);
                                    InfoObj.Refresh();
                                    break;

                                case DialogResult.No:
                                    // No asks for another name.
                                    continue;

                                // Cancel or closing the box leaves without creating; the finally
                                // block still clears the flag.
                                default:
                                    return;

                            }

                        }

                        // After creation the list is reloaded so the new folder appears, and the
                        // loop ends.
                        InfoObj.Create();

                        Reload();

                        DoVerification = true;

                    }

                }

            }

            catch (Exception ex)
            {

                FSBrowserRaisedErrorEventArgs Args = new FSBrowserRaisedErrorEventArgs(ex.Message, ex);
                if (ErrorRaising != null) { ErrorRaising(this, Args); }

                if (!Args.CancelMessage)
                {
                    this.ShowErrorMessage("Impossibile creare la cartella a causa di un errore imprevisto", ex);
                }

                // Reloads even after a failure, so the list matches the disk after a partial
                // delete or create.
                Reload();

            }

            finally
            {
                this.NewFolderCreationStarted = false;
            }

        }

        /// <summary>
        /// Only reloads the current folder.
        /// </summary>
        private void RolbackNewFolderCreation()
        {
            Reload();
        }

        private void ShowSelectedFileProperties()
        {

            if (this.MainListView.SelectedItems.Count != 1) { return; }
            // Only a single selected file is handled; folders and multiple selections are ignored.
            if (this.MainListView.SelectedItems[0].Tag is DirectoryInfo) { return; }

            string FilePath = ((FileInfo)this.MainListView.SelectedItems[0].Tag).FullName;

            FilesUtils.ShowFilePropertiesWindow(FilePath);

        }

        #endregion

        #region Init/End events

        /// <summary>
        /// Set by BeginInit, the flag turns the CurrentPath and Filter setters into plain stores
        /// with no loading, until EndInit clears it.
        /// </summary>
        public void BeginInit()
        {
            this.InitializationInProgress = true;
        }

        public void EndInit()
        {
            this.InitializationInProgress = false;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Sizes under 1 MiB are shown in Kb and rounded up: 500 bytes gives Ceiling(0.49) = 1 Kb,
        /// and 0 bytes gives 0 Kb. 1,500,000 bytes is at least 1,048,576, so 1,500,000 / 1,048,576
        /// = 1.43 rounds up to 2 MB.
        /// </summary>
        private string GetFileSizeAsText(long SizeInBytes)
        {

            double SizeText;
            string Output;

            if (SizeInBytes < Math.Pow(1024, 2))
            {
                SizeText = Math.Round(Math.Ceiling(SizeInBytes / 1024.0), 0);
                Output = string.Format("{0} Kb", SizeText.ToString());
            }
            else if (SizeInBytes < Math.Pow(1024, 3))
            {
                SizeText = Math.Round(Math.Ceiling(SizeInBytes / Math.Pow(1024, 2)), 0);
                Output = string.Format("{0} MB", SizeText.ToString());
            }
            else if (SizeInBytes < Math.Pow(1024, 4))
            {
                SizeText = Math.Round(Math.Ceiling(SizeInBytes / Math.Pow(1024, 3)), 0);
                Output = string.Format("{0} GB", SizeText.ToString());
            }
            else if (SizeInBytes < Math.Pow(1024, 5))
            {
                SizeText = Math.Round(Math.Ceiling(SizeInBytes / Math.Pow(1024, 4)), 0);
                Output = string.Format("{0} TB", SizeText.ToString());
            }
            else
            {
                Output = string.Format("{0} B", SizeInBytes.ToString());
            }

            return Output;

        }

        /// <summary>
        /// Walks up the Parent chain and returns the first Form it finds.
        /// </summary>
        private Form GetParentForm()
        {

            Form result = null;

            Control testControl = this.Parent;

            while (result == null)
            {

                if (testControl is Form)
                {
                    result = (Form)testControl;
                }
                else
                {
                    testControl = testControl.Parent;
                }

            }

            return result;

        }

        #endregion

        #region Events Handlers

        /// <summary>
        /// Builds the columns and then clears both flags, which enables the handlers and the
        /// property setters.
        /// </summary>
        private void FileSystemBrowser_Load(object sender, EventArgs e)
        {

            this.BeginInit();
            this.InitList();
            // This is the control's repaint, not Reload, so no folder is listed by this handler.
            this.Refresh();
            this.EventsSuspended = false;
            this.InitializationInProgress = false;
            this.EndInit();

        }

        /// <summary>
        /// Double-clicking a folder opens it. Double-clicking a file raises
        /// SelectedItemsChangedAfterDoubleClick with every selected item, not only the one clicked.
        /// </summary>
        private void MainListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            
            if (this.EventsSuspended) { return; }

            // Clicks on empty space or on an item without a Tag are ignored.
            if (this.MainListView.HitTest(e.Location) == null || this.MainListView.HitTest(e.Location).Item == null || this.MainListView.HitTest(e.Location).Item.Tag == null)
            {
                return;
            }

            if (this.MainListView.HitTest(e.Location).Item.Tag is DirectoryInfo)
            {

                // Refresh updates the DirectoryInfo data, which was read when the list was filled,
                // before the path is used.
                DirectoryInfo TargetDir = (DirectoryInfo)this.MainListView.HitTest(e.Location).Item.Tag;
                TargetDir.Refresh();
                LoadPath(TargetDir.FullName);
                return;

            }
            else
            {

                List<FileSystemInfo> SelectedItems = new List<FileSystemInfo>();

                foreach (ListViewItem Item in MainListView.SelectedItems)
                {
                    SelectedItems.Add((FileSystemInfo)Item.Tag);
                }

                if (SelectedItemsChangedAfterDoubleClick != null)
                {
                    SelectedItemsChangedAfterDoubleClick(this, new FSBrowserSelectionChangedEventArgs(SelectedItems.ToArray()));
                }

            }

        }

        /// <summary>
        /// Enter on a selection opens the first selected item when it is a folder; otherwise it
        /// raises SelectedItemsChangedAfterEnter with all selected items.
        /// </summary>
        private void MainListView_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.KeyCode != Keys.Enter || this.MainListView.SelectedItems.Count == 0) { return; }

            if (this.MainListView.SelectedItems[0].Tag is DirectoryInfo)
            {

                DirectoryInfo TargetDir = (DirectoryInfo)this.MainListView.SelectedItems[0].Tag;
                TargetDir.Refresh();
                LoadPath(TargetDir.FullName);
                return;

            }
            else
            {

                List<FileSystemInfo> SelectedItems = new List<FileSystemInfo>();

                foreach (ListViewItem Item in MainListView.SelectedItems)
                {
                    SelectedItems.Add((FileSystemInfo)Item.Tag);
                }

                if (SelectedItemsChangedAfterEnter != null)
                {
                    SelectedItemsChangedAfterEnter(this, new FSBrowserSelectionChangedEventArgs(SelectedItems.ToArray()));
                }

            }

        }

        /// <summary>
        /// Only forwards the change; subscribers call GetSelectedItems to read the selection.
        /// </summary>
        private void MainListView_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (this.EventsSuspended) { return; }

            if (SelectedItemsChanged != null)
            {
                SelectedItemsChanged(this, new EventArgs());
            }

        }

        #endregion

        #region Context events handlers

        /// <summary>
        /// Enables menu items by selection count: none enables Refresh and New folder, one enables
        /// Refresh, Cut, Copy and Properties, more than one enables only Refresh. Cut, Copy and
        /// Paste stay hidden by the designer settings.
        /// </summary>
        private void ContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // While events are suspended, the items keep the designer state, in which all are
            // disabled.
            if (this.EventsSuspended) { return; }

            if (MainListView.SelectedItems.Count == 0)
            {

                this.RefreshMenuItem.Enabled = true;

                this.CutMenuItem.Enabled = false;
                this.CopyMenuItem.Enabled = false;
                this.PasteMenuItem.Enabled = false;

                this.NewFolderMenuItem.Enabled = true;

                this.ShowPropertiesMenuItem.Enabled = false;

            }
            else if (MainListView.SelectedItems.Count == 1)
            {

                this.RefreshMenuItem.Enabled = true;

                this.CutMenuItem.Enabled = true;
                this.CopyMenuItem.Enabled = true;
                this.PasteMenuItem.Enabled = false;

                this.NewFolderMenuItem.Enabled = false;

                this.ShowPropertiesMenuItem.Enabled = true;

            }
            else if (MainListView.SelectedItems.Count > 1)
            {

                this.RefreshMenuItem.Enabled = true;

                this.CutMenuItem.Enabled = false;
                this.CopyMenuItem.Enabled = false;
                this.PasteMenuItem.Enabled = false;

                this.NewFolderMenuItem.Enabled = false;

                this.ShowPropertiesMenuItem.Enabled = false;

            }

        }

        /// <summary>
        /// Reloads the current folder, which also picks up changes made on disk.
        /// </summary>
        private void RefreshMenuItem_Click(object sender, EventArgs e)
        {

            if (this.EventsSuspended) { return; }

            this.Reload();

        }

        private void ShowPropertiesMenuItem_Click(object sender, EventArgs e)
        {

            if (this.EventsSuspended) { return; }

            this.ShowSelectedFileProperties();

        }

        private void NewFolderMenuItem_Click(object sender, EventArgs e)
        {

            if (this.EventsSuspended) { return; }

            this.StartNewFolderCreation();

        }

        #endregion

    }

}
