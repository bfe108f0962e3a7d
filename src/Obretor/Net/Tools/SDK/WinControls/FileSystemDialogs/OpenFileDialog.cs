using System;
using System.ComponentModel;
using System.Windows.Forms;

using System.Threading;
using System.Collections.Generic;

namespace Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs
{
    /// <summary>
    /// Wraps a lazily created OpenFileDialogForm; every property reads and writes the form
    /// directly, so settings made before the first ShowDialog are kept on that one instance.
    /// </summary>
    public class OpenFileDialog : Component
    {
        private ErrorRaisingHandler ErrorRaisingEvent;
        private OpenFileDialogForm _dialog;
        private IContainer components;
        private static ErrorRaisingHandler ErrorRaisingEventDefault;
        private static ErrorRaisingHandler ErrorRaisingEventNull;

        public delegate void ErrorRaisingHandler(object sender, FileSystemBrowser.FSBrowserRaisedErrorEventArgs args);

        public OpenFileDialog()
        {
            if (ErrorRaisingEventDefault == null)
            {
                ErrorRaisingEventDefault = ErrorRaisingEventDefault_Handler;
            }
            {
                // Starting with a shared empty handler means the field is never null after
                // construction, so dialog_ErrorRaising can invoke it without a null check.
                ErrorRaisingEvent = ErrorRaisingEventDefault;
                InitializeComponent();
            }
        }

        public OpenFileDialog(IContainer container)
        {
            if (ErrorRaisingEventNull == null)
            {
                ErrorRaisingEventNull = ErrorRaisingEventNull_Handler;
            }
            {
                // Container-built instances get their own empty handler, but with the same effect:
                // raising an error with no subscribers does nothing.
                ErrorRaisingEvent = ErrorRaisingEventNull;
                container.Add(this);
                InitializeComponent();
            }
        }

        public event ErrorRaisingHandler ErrorRaising
        {
            add
            {
                ErrorRaisingHandler ErrorRaisingEventWanted;
                ErrorRaisingHandler ErrorRaisingEventSnapshot;
                {
                    ErrorRaisingEventWanted = ErrorRaisingEvent;
                    do
                    {
                        ErrorRaisingEventSnapshot = ErrorRaisingEventWanted;
                        ErrorRaisingHandler ErrorRaisingEventToSave = (ErrorRaisingHandler)System.Delegate.Combine(ErrorRaisingEventSnapshot, value);
                        // Publishes the combined list only if no other thread changed the field
                        // since the snapshot; otherwise the loop retries with the value
                        // CompareExchange returned.
                        ErrorRaisingEventWanted = Interlocked.CompareExchange(ref ErrorRaisingEvent, ErrorRaisingEventToSave, ErrorRaisingEventSnapshot);
                    } while (ErrorRaisingEventWanted != ErrorRaisingEventSnapshot);
                }
            }

            remove
            {
                ErrorRaisingHandler ErrorRaisingEventWanted;
                ErrorRaisingHandler ErrorRaisingEventSnapshot;
                {
                    ErrorRaisingEventWanted = ErrorRaisingEvent;
                    do
                    {
                        ErrorRaisingEventSnapshot = ErrorRaisingEventWanted;
                        ErrorRaisingHandler ErrorRaisingEventToSave = (ErrorRaisingHandler)System.Delegate.Remove(ErrorRaisingEventSnapshot, value);
                        // Same lock-free retry as add; removing a handler that is not in the list
                        // leaves the field unchanged and the loop exits on the first pass.
                        ErrorRaisingEventWanted = Interlocked.CompareExchange(ref ErrorRaisingEvent, ErrorRaisingEventToSave, ErrorRaisingEventSnapshot);
                    } while (ErrorRaisingEventWanted != ErrorRaisingEventSnapshot);
                }
            }
        }

        private OpenFileDialogForm dialog
        {
            get
            {
                // The form is built on first access and reused afterwards, so the ErrorRaising
                // subscription is attached exactly once.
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
            dialog.StartPosition = FormStartPosition.CenterScreen;
            return dialog.ShowDialog();
        }

        public DialogResult ShowDialog(Form owner)
        {
            // CenterParent only takes effect when an owner is passed, which is why this overload
            // sets it and the parameterless one uses CenterScreen.
            dialog.StartPosition = FormStartPosition.CenterParent;
            return dialog.ShowDialog(owner);
        }

        private void dialog_ErrorRaising(object Sender, FileSystemBrowser.FSBrowserRaisedErrorEventArgs Args)
        {
            // Forwards the form's original sender and arguments unchanged to this component's
            // subscribers.
            ErrorRaisingEvent(Sender, Args);
        }

        protected override void Dispose(bool disposing)
        {
            // The components container and the cached form are disposed here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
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

        private static void ErrorRaisingEventDefault_Handler(object param0, FileSystemBrowser.FSBrowserRaisedErrorEventArgs param1)
        {
        }

        private static void ErrorRaisingEventNull_Handler(object param0, FileSystemBrowser.FSBrowserRaisedErrorEventArgs param1)
        {
        }
    }
}
