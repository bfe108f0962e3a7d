/*
 * Wraps a SaveFileDialogForm in a Component that a designer container can hold. Each public
 * property forwards to the form, which is built on first access and then cached. The form's
 * ErrorRaising event is re-raised through this component's own event with the same arguments.
 * ShowDialog chooses the start position by whether an owner is given, and Dispose releases the
 * cached form along with the container.
 */
using Obretor.Net.Tools.SDK.WinControls;
using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace Obretor.Net.Tools.SDK.WinControls.FileSystemDialogs
{
	public class SaveFileDialog : System.ComponentModel.Component
	{
		public delegate void ErrorRaisingHandler(object Sender, FileSystemBrowser.FSBrowserRaisedErrorEventArgs Args);

		private SaveFileDialogForm _dialog;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Starts with an empty handler, so dialog_ErrorRaising can raise it with no subscribers
		/// attached; removing every subscriber still leaves this one in place.
		/// </summary>
		public event ErrorRaisingHandler ErrorRaising = delegate { };

		/// <summary>
		/// Creates the form on first use and subscribes to its error event once; every property and
		/// ShowDialog go through here, so even reading Title builds the form.
		/// </summary>
		private SaveFileDialogForm dialog
		{
			get
			{
				if (_dialog == null)
				{
					_dialog = new SaveFileDialogForm();
					_dialog.ErrorRaising += new SaveFileDialogForm.ErrorRaisingHandler(dialog_ErrorRaising);
				}
				return _dialog;
			}
		}

		public string InitialDirectory
		{
			get
			{
				return dialog.InitialDirectory;
			}
			set
			{
				dialog.InitialDirectory = value;
			}
		}

		public string Title
		{
			get
			{
				return dialog.Title;
			}
			set
			{
				dialog.Title = value;
			}
		}

		public string FileName
		{
			get
			{
				return dialog.FileName;
			}
			set
			{
				dialog.FileName = value;
			}
		}

		public string[] FileNames
		{
			get
			{
				return dialog.FileNames;
			}
			set
			{
				dialog.FileNames = value;
			}
		}

		public string Filter
		{
			get
			{
				return dialog.Filter;
			}
			set
			{
				dialog.Filter = value;
			}
		}

		public int FilterIndex
		{
			get
			{
				return dialog.FilterIndex;
			}
			set
			{
				dialog.FilterIndex = value;
			}
		}

		public bool TopMost
		{
			get
			{
				return dialog.TopMost;
			}
			set
			{
				dialog.TopMost = value;
			}
		}

		public bool OverwritePrompt
		{
			get
			{
				return dialog.OverwritePrompt;
			}
			set
			{
				dialog.OverwritePrompt = value;
			}
		}

		public string DefaultExt
		{
			get
			{
				return dialog.DefaultExt;
			}
			set
			{
				dialog.DefaultExt = value;
			}
		}

		public SaveFileDialog()
		{
			InitializeComponent();
		}

		public SaveFileDialog(System.ComponentModel.IContainer container)
		{
			// Registering with the container lets the container dispose this component together
			// with its other members.
			container.Add(this);
			InitializeComponent();
		}

		public DialogResult ShowDialog()
		{
			// With no owner the form is centred on the screen; the owner overload centres it on
			// the parent instead.
			dialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			return dialog.ShowDialog();
		}

		public DialogResult ShowDialog(Form owner)
		{
			dialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			return dialog.ShowDialog(owner);
		}

		private void dialog_ErrorRaising(object Sender, FileSystemBrowser.FSBrowserRaisedErrorEventArgs Args)
		{
			// Passes Sender through unchanged, so handlers receive the form's sender rather than
			// this component.
			this.ErrorRaising(Sender, Args);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			// The components container and the cached form are disposed here.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// Checks the backing field rather than the property, so disposing never creates a form
			// only to dispose it.
			if (disposing && _dialog != null)
			{
				_dialog.Dispose();
			}
			base.Dispose(disposing);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
