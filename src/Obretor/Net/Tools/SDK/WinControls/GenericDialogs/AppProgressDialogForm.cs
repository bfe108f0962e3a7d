/*
 * A borderless form shows a title and three message labels, with the label colours switched
 * between a normal and an error mode. The form is dragged by holding the left button on its own
 * surface. The close picture raises CloseDialogRequested instead of closing the form. FormClosing
 * cancels any close, from code or from the keyboard, while that picture is hidden or disabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obretor.Net.Tools.SDK.WinControls.GenericDialogs
{
    partial class AppProgressDialogForm : Form
    {
        public enum DialogModalities : int
        {
            DefaultMode = 0,
            ErrorMode = -1
        }

        public delegate void CloseDialogRequestedHandler(Object Sender, EventArgs Args);
        public event EventHandler CloseDialogRequested = delegate { };


        #region variables

        private Boolean formDragInProgress = false;
        private Int32 mouseX = 0;
        private Int32 mouseY = 0;
        /// <summary>
        /// Starts as DefaultMode, so a first SetDialogMode(DefaultMode) returns early. Line1 then
        /// keeps the designer colour (0,0,76) until a switch to error and back sets it to (0,0,64).
        /// </summary>
        private DialogModalities activeDialogMode = DialogModalities.DefaultMode;

        #endregion


        #region constructors/destructors
        public AppProgressDialogForm()
            : base()
        {
            InitializeComponent();
        }
        #endregion


        #region properties
        public Boolean CloseDialogButtonVisible
        {
            get
            {
                return this.CloseButton.Visible;
            }                          
            set                        
            {
                this.CloseButton.Visible = value;
            }
        }

        #endregion


        #region methods

        public void SetDialogMode(DialogModalities dialogMode)
        {
            if (this.activeDialogMode == dialogMode)
            {
                return;
            }

            switch (dialogMode)
            {
                case DialogModalities.DefaultMode:
                    this.CurrentActionLabel.ForeColor = Color.FromArgb(0, 0, 64);
                    this.ProgressLine1Label.ForeColor = Color.FromArgb(0, 0, 64);
                    this.ProgressLine2Label.ForeColor = Color.FromArgb(0, 0, 64);
                    break;

                case DialogModalities.ErrorMode:
                    this.CurrentActionLabel.ForeColor = Color.Red;
                    this.ProgressLine1Label.ForeColor = Color.Red;
                    this.ProgressLine2Label.ForeColor = Color.Red;
                    break;

            }

            this.activeDialogMode = dialogMode;
        }


        #endregion


        #region handlers

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Only raises the event; whether the dialog closes is left to the subscriber.
            this.CloseDialogRequested(this, new EventArgs());
        }

        private void AppProgressDialogForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            this.formDragInProgress = true;
            // Stores the cursor's screen offset from the form's top-left corner, so MouseMove
            // keeps the grab point under the cursor. Example: Left 100 and cursor X 130 give
            // mouseX 30; when the cursor moves to 200, Left becomes 170.
            this.mouseX = Cursor.Position.X - this.Left;
            this.mouseY = Cursor.Position.Y - this.Top;
        }

        private void AppProgressDialogForm_MouseUp(object sender, MouseEventArgs e)
        {
            this.formDragInProgress = false;
        }

        private void AppProgressDialogForm_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (this.formDragInProgress == true)
            {
                this.Top = Cursor.Position.Y - this.mouseY;
                this.Left = Cursor.Position.X - this.mouseX;
            }
        }

        private void AppProgressDialogForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((this.CloseButton.Visible == false) || (this.CloseButton.Enabled == false))
            {
                e.Cancel = true;
            }
        }
        #endregion
    }
}
