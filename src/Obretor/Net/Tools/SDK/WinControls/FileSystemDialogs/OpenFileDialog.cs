/*
 * Wraps a lazily created OpenFileDialogForm in a Component so it can be hosted in a container.
 * Each public property reads or writes straight through to that form, which is built on first
 * access of the private dialog property. That property also subscribes to the form's ErrorRaising
 * event, and this component re-raises those errors from its own ErrorRaising event. ShowDialog
 * sets the start position before showing the form, and Dispose releases the cached form along with
 * the components container.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Collections.Generic;

namespace Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs
{
    public class OpenFileDialog : Component
    {
        private OpenFileDialogForm _dialog;
        private IContainer components;

        public delegate void ErrorRaisingHandler(object sender, FileSystemBrowser.FSBrowserRaisedErrorEventArgs args);

        /// <summary>
        /// Starts with an empty handler, so dialog_ErrorRaising can raise it without a null check.
        /// </summary>
        public event ErrorRaisingHandler ErrorRaising = delegate { };

        public OpenFileDialog()
        {
            InitializeComponent();
        }

        public OpenFileDialog(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// The form is created on first use and then cached, so properties set before ShowDialog
        /// configure the same form that is later shown. The handler is attached only at creation,
        /// so it is subscribed once.
        /// </summary>
        private OpenFileDialogForm dialog
        {
            get
            {
                if (_dialog == null)
                {
                    _dialog = new OpenFileDialogForm();
                    _dialog.ErrorRaising += dialog_ErrorRaising;
                }
                return _dialog;
            }
        }

        public string InitialDirectory
        {
            get { return dialog.InitialDirectory; }
            set { dialog.InitialDirectory = value; }
        }

        public string Title
        {
            get { return dialog.Title; }
            set { dialog.Title = value; }
        }

        public string FileName
        {
            get { return dialog.FileName; }
            set { dialog.FileName = value; }
        }

        public string[] FileNames
        {
            get { return dialog.FileNames; }
            set { dialog.FileNames = value; }
        }

        public string Filter
        {
            get { return dialog.Filter; }
            set { dialog.Filter = value; }
        }

        public int FilterIndex
        {
            get { return dialog.FilterIndex; }
            set { dialog.FilterIndex = value; }
        }

        public bool MultiSelect
        {
            get { return dialog.MultiSelect; }
            set { dialog.MultiSelect = value; }
        }

        public bool TopMost
        {
            get { return dialog.TopMost; }
            set { dialog.TopMost = value; }
        }

        public DialogResult ShowDialog()
        {
            // Without an owner the form is centred on the screen, while the owner overload centres
            // it on the parent instead.
            dialog.StartPosition = FormStartPosition.CenterScreen;
            return dialog.ShowDialog();
        }

        public DialogResult ShowDialog(Form owner)
        {
            dialog.StartPosition = FormStartPosition.CenterParent;
            return dialog.ShowDialog(owner);
        }

        /// <summary>
        /// The form's sender is passed through unchanged, so subscribers see the form, not this
        /// component, as the sender.
        /// </summary>
        private void dialog_ErrorRaising(object Sender, FileSystemBrowser.FSBrowserRaisedErrorEventArgs Args)
        {
            ErrorRaising(Sender, Args);
        }

        protected override void Dispose(bool disposing)
        {
            // The components container and the cached form are disposed here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // _dialog is checked rather than dialog, so Dispose never creates a form only to
            // dispose it.
            if (disposing && _dialog != null)
            {
                _dialog.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
