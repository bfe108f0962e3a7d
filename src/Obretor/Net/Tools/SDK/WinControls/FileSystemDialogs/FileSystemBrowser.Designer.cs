using Obretor.Net.Tools.SDK.Core;
using Obretor.Net.Tools.SDK.WinControls.GenericDialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs
{
    public partial class FileSystemBrowser
    {
        #region Events

        #region CurrentPathChanged

        /// <summary>
        /// Raised after a successful navigation: a new path, or a back/forward step. Loading a path
        /// already last in history still raises it, with an unchanged index.
        /// </summary>
        public event CurrentPathChangedHandler CurrentPathChanged;
        public delegate void CurrentPathChangedHandler(object Sender, FSBrowserStatusChangedEventArgs Args);
        public class FSBrowserStatusChangedEventArgs : EventArgs
        {
            private FSBrowserStatus _Status;

            public FSBrowserStatusChangedEventArgs(FSBrowserStatus Status)
            {
                _Status = Status;
            }

            public FSBrowserStatus Status { get { return _Status; } }

        }

        /// <summary>
        /// Snapshot of navigation state. PathsHistoryUpperBound is the history count minus one, so
        /// it is -1 while history is empty; back is possible when CurrentHistoryIndex &gt; 0,
        /// forward when it is below the upper bound.
        /// </summary>
        public class FSBrowserStatus
        {
            private int _CurrentHistoryIndex = -1;
            private int _PathsHistoryUpperBound = -1;
            private string _CurrentPath = string.Empty;

            public FSBrowserStatus(int CurrentHistoryIndex, int PathsHistoryUpperBound, string CurrentPath)
            {
                _CurrentHistoryIndex = CurrentHistoryIndex;
                _PathsHistoryUpperBound = PathsHistoryUpperBound;
                _CurrentPath = CurrentPath;
            }

            public int CurrentHistoryIndex { get { return _CurrentHistoryIndex; } }
            public int PathsHistoryUpperBound { get { return _PathsHistoryUpperBound; } }
            public string CurrentPath { get { return _CurrentPath; } }

        }

        #endregion

        #region PreviousHistoryPathEndReached

        /// <summary>
        /// Raised instead of navigating when back is requested at the first history entry or with
        /// no history.
        /// </summary>
        public event EventHandler PreviousHistoryPathEndReached;

        #endregion

        #region NextHistoryPathEndReached

        /// <summary>
        /// Raised instead of navigating when forward is requested at the last history entry.
        /// </summary>
        public event EventHandler NextHistoryPathEndReached;

        #endregion

        #region ParentPathEndReached

        /// <summary>
        /// Raised when the current folder has no parent or the parent no longer exists, for example
        /// at a drive root.
        /// </summary>
        public event EventHandler ParentPathEndReached;

        #endregion

        #region SelectedItemsChanged

        public event EventHandler SelectedItemsChanged;

        #endregion

        #region SelectedItemsChangedAfterDoubleClick

        /// <summary>
        /// Raised on double-click of a file, not a folder; double-clicking a folder navigates into
        /// it instead.
        /// </summary>
        public event SelectedItemsChangedAfterDoubleClickHandler SelectedItemsChangedAfterDoubleClick;
        public delegate void SelectedItemsChangedAfterDoubleClickHandler(object Sender, FSBrowserSelectionChangedEventArgs Args);
        public class FSBrowserSelectionChangedEventArgs : EventArgs
        {
            private FileSystemInfo[] _SelectedItems;

            public FSBrowserSelectionChangedEventArgs(FileSystemInfo[] SelectedItems)
            {
                _SelectedItems = SelectedItems;
            }

            public FileSystemInfo[] SelectedItems { get { return _SelectedItems; } }

        }

        #endregion

        #region SelectedItemsChangedAfterEnter

        /// <summary>
        /// Raised on Enter when the first selected item is a file; if it is a folder the browser
        /// navigates instead.
        /// </summary>
        public event SelectedItemsChangedAfterEnterHandler SelectedItemsChangedAfterEnter;
        public delegate void SelectedItemsChangedAfterEnterHandler(object Sender, FSBrowserSelectionChangedEventArgs Args);

        #endregion

        #region ErrorRaising

        public event ErrorRaisingHandler ErrorRaising;
        public delegate void ErrorRaisingHandler(object Sender, FSBrowserRaisedErrorEventArgs Args);
        /// <summary>
        /// Handlers may set CancelMessage to suppress the browser's own message box and show the
        /// error themselves.
        /// </summary>
        public class FSBrowserRaisedErrorEventArgs : EventArgs
        {
            private string _Message;
            private Exception _RaisedException;

            private bool _CancelMessage = false;

            public FSBrowserRaisedErrorEventArgs(string message, Exception ex)
            {
                _Message = message;
                _RaisedException = ex;
            }

            public string Message { get { return _Message; } }
            public Exception RaisedException { get { return _RaisedException; } }

            public bool CancelMessage { get { return _CancelMessage; } set { _CancelMessage = value; } }

        }

        #endregion

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes designer components, including the context menu created on this container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MainListView = new System.Windows.Forms.ListView();
            this.MainContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.RefreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.CutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.NewFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.ShowPropertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MainContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainListView
            // 
            this.MainListView.ContextMenuStrip = this.MainContextMenu;
            this.MainListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainListView.FullRowSelect = true;
            this.MainListView.Location = new System.Drawing.Point(0, 0);
            this.MainListView.MultiSelect = false;
            this.MainListView.Name = "MainListView";
            this.MainListView.Size = new System.Drawing.Size(469, 295);
            this.MainListView.TabIndex = 0;
            this.MainListView.UseCompatibleStateImageBehavior = false;
            this.MainListView.View = System.Windows.Forms.View.Details;
            this.MainListView.SelectedIndexChanged += new System.EventHandler(this.MainListView_SelectedIndexChanged);
            this.MainListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainListView_KeyDown);
            this.MainListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.MainListView_MouseDoubleClick);
            // 
            // MainContextMenu
            // 
            this.MainContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RefreshMenuItem,
            this.toolStripMenuItem1,
            this.CutMenuItem,
            this.CopyMenuItem,
            this.PasteMenuItem,
            this.toolStripMenuItem2,
            this.NewFolderMenuItem,
            this.toolStripMenuItem3,
            this.ShowPropertiesMenuItem});
            this.MainContextMenu.Name = "ContextMenu";
            this.MainContextMenu.Size = new System.Drawing.Size(160, 154);
            this.MainContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_Opening);
            // 
            // RefreshMenuItem
            // 
            this.RefreshMenuItem.Enabled = false;
            this.RefreshMenuItem.Name = "RefreshMenuItem";
            this.RefreshMenuItem.Size = new System.Drawing.Size(150, 22);
            this.RefreshMenuItem.Text = "Aggiorna";
            this.RefreshMenuItem.Click += new System.EventHandler(this.RefreshMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(147, 6);
            this.toolStripMenuItem1.Visible = false;
            // 
            // CutMenuItem
            // 
            this.CutMenuItem.Enabled = false;
            this.CutMenuItem.Name = "CutMenuItem";
            this.CutMenuItem.Size = new System.Drawing.Size(150, 22);
            this.CutMenuItem.Text = "Taglia";
            this.CutMenuItem.Visible = false;
            // 
            // CopyMenuItem
            // 
            this.CopyMenuItem.Enabled = false;
            this.CopyMenuItem.Name = "CopyMenuItem";
            this.CopyMenuItem.Size = new System.Drawing.Size(150, 22);
            this.CopyMenuItem.Text = "Copia";
            this.CopyMenuItem.Visible = false;
            // 
            // PasteMenuItem
            // 
            this.PasteMenuItem.Enabled = false;
            this.PasteMenuItem.Name = "PasteMenuItem";
            this.PasteMenuItem.Size = new System.Drawing.Size(150, 22);
            this.PasteMenuItem.Text = "Incolla";
            this.PasteMenuItem.Visible = false;
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(147, 6);
            // 
            // NewFolderMenuItem
            // 
            this.NewFolderMenuItem.Enabled = false;
            this.NewFolderMenuItem.Name = "NewFolderMenuItem";
            this.NewFolderMenuItem.Size = new System.Drawing.Size(159, 22);
            this.NewFolderMenuItem.Text = "Nuova cartella...";
            this.NewFolderMenuItem.Click += new System.EventHandler(this.NewFolderMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(147, 6);
            // 
            // ShowPropertiesMenuItem
            // 
            this.ShowPropertiesMenuItem.Enabled = false;
            this.ShowPropertiesMenuItem.Name = "ShowPropertiesMenuItem";
            this.ShowPropertiesMenuItem.Size = new System.Drawing.Size(150, 22);
            this.ShowPropertiesMenuItem.Text = "Proprietà";
            this.ShowPropertiesMenuItem.Click += new System.EventHandler(this.ShowPropertiesMenuItem_Click);
            // 
            // FileSystemBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MainListView);
            this.Name = "FileSystemBrowser";
            this.Size = new System.Drawing.Size(469, 295);
            this.Load += new System.EventHandler(this.FileSystemBrowser_Load);
            this.MainContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ListView MainListView;
        private System.Windows.Forms.ContextMenuStrip MainContextMenu;
        private System.Windows.Forms.ToolStripMenuItem RefreshMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem CutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PasteMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem NewFolderMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem ShowPropertiesMenuItem;

        #endregion

    }

}
