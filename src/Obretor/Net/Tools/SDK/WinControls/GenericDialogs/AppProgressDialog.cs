/*
 * Wraps a borderless progress form and creates it lazily: the private F property builds one on
 * first read and again after Close. The public properties forward to that form. Show displays it
 * modelessly, restores it from the Minimized state the designer gives it, and rounds its corners.
 * ReportProgress and ReportError change the labels only while the form is visible, and they can
 * pause the calling thread while messages are still pumped. A click on the form's close button is
 * raised again as this component's CloseDialogRequested, so subscribers never need the form
 * itself.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

namespace Obretor.Net.Tools.SDK.WinControls.GenericDialogs
{
    public class AppProgressDialog : Component, IDisposable
    {
        public delegate void CloseDialogRequestedHandler(Object Sender, EventArgs Args);
        /// <summary>
        /// The empty delegate means raising the event with no subscribers does not throw a null
        /// reference.
        /// </summary>
        public event EventHandler CloseDialogRequested = delegate { };


        #region variables

        /// <summary>
        /// Null until F is first read, and null again after Close or Dispose.
        /// </summary>
        private AppProgressDialogForm _F;
        private IContainer components;

        #endregion


        #region constructors/destructors
        public AppProgressDialog(String AppTitle) : base()
        {

            // Creates the components container only; the form is built by the F read on the next
            // line.
            this.InitializeComponent();

            this.F.AppTitleLabel.Text = AppTitle;
        }



        /// <summary>
        /// Registering with the container lets the container's disposal dispose this component. No
        /// form is created here; it appears on the first property or method call that reads F.
        /// </summary>
        public AppProgressDialog(IContainer container)
            : base()
        {
            container.Add(this);

            this.InitializeComponent();
        }

        /// <summary>
        /// Calls made through an IDisposable reference run this, which closes and disposes the
        /// form. Dispose(bool) below disposes the form and the components container.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Close();
            if ((this._F != null) && (!this._F.IsDisposed))
            {
                this._F.Dispose();
                this._F = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // When disposing is false (finalizer path), managed objects, including the form, are
            // left alone.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing && (this._F != null))
            {
                this._F.Dispose();
                this._F = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }


        #endregion


        #region properties

        /// <summary>
        /// Always yields a form, creating one on first use or after Close; each new form's close
        /// button is relayed through CloseDialogRequested.
        /// </summary>
        private AppProgressDialogForm F
        {
            get
            {
                if (this._F == null)
                {
                    this._F = new AppProgressDialogForm();
                    this._F.CloseDialogRequested += new EventHandler(this.Form_CloseDialogRequestedHandler);
                }

                return this._F;
            }
        }

        public bool Visible
        {
            get
            {
                return this.F.Visible;
            }
        }

        public bool TopMost
        {
            get
            {
                return this.F.TopMost;
            }
            set
            {
                this.F.TopMost = value;
            }
        }

        public String AppTitle
        {
            get
            {
                return this.F.AppTitleLabel.Text;
            }
            set
            {
                this.F.AppTitleLabel.Text = value;
            }
        }

        public String CurrentAction
        {
            get
            {
                return this.F.CurrentActionLabel.Text;
            }
            set
            {
                this.F.CurrentActionLabel.Text = value;
            }
        }

        public String MessageLine1
        {
            get
            {
                return this.F.ProgressLine1Label.Text;
            }
            set
            {
                this.F.ProgressLine1Label.Text = value;
            }
        }

        public String MessageLine2
        {
            get
            {
                return this.F.ProgressLine2Label.Text;
            }
            set
            {
                this.F.ProgressLine2Label.Text = value;
            }
        }

        public Boolean CloseDialogButtonVisible
        {
            get
            {
                return this.F.CloseDialogButtonVisible;
            }
            set
            {
                // Skips the assignment when the value is unchanged.
                if (this.F.CloseDialogButtonVisible == value)
                {
                    return;
                }

                this.F.CloseDialogButtonVisible = value;
            }
        }

        /// <summary>
        /// Like the other properties, reads F, so after Close a new form is created.
        /// </summary>
        public Label CurrentActionControl
        {
            get
            {
                return this.F.CurrentActionLabel;
            }
        }

        public Label Line1Control
        {
            get
            {
                return this.F.ProgressLine1Label;
            }
        }

        public Label Line2Control
        {
            get
            {
                return this.F.ProgressLine2Label;
            }
        }

        #endregion


        #region methods

        public void Show()
        {
            // Defaults: no owner, labels reset, close button hidden.
            this.Show(null, true, false);
        }

        public void Show(Boolean ResetLabels)
        {
            this.Show(null, ResetLabels, false);
        }

        /// <summary>
        /// The close button's visibility matters beyond its looks: while it is hidden or disabled,
        /// the form cancels every close request. The form is rounded after Show, using its current
        /// Width and Height with the default corner size of 20.
        /// </summary>
        public void Show(IWin32Window owner, Boolean ResetLabels, Boolean ShowCloseButton)
        {
            if (ResetLabels == true)
            {
                // Reassigns the title to itself, so the title survives while the other three
                // labels are blanked.
                this.F.AppTitleLabel.Text = this.AppTitle;
                this.F.CurrentActionLabel.Text = String.Empty;
                this.F.ProgressLine1Label.Text = String.Empty;
                this.F.ProgressLine2Label.Text = String.Empty;
            }

            this.F.CloseDialogButtonVisible = ShowCloseButton;

            this.F.Show(owner);

            // Needed because the designer starts the form Minimized; without it the dialog would
            // open as a minimized window.
            this.F.WindowState = FormWindowState.Normal;

            FormsUtils.MakeFormBordersRounded(this.F);
        }

        /// <summary>
        /// Only hides the form, so label texts and mode colours are kept for the next Show.
        /// </summary>
        public void Hide()
        {
            if ((this.F != null) && (this.F.IsDisposed == false))
            {
                if (this.F.Visible == true)
                {
                    this.F.Hide();
                }
            }
        }

        /// <summary>
        /// Dispose tears the window down even when the form's FormClosing handler cancels the
        /// Close. Clearing _F makes the next property read build a fresh form showing the
        /// designer's placeholder texts.
        /// </summary>
        public void Close()
        {
            if ((this.F != null) && (this.F.IsDisposed == false))
            {
                this._F.Close();
                this._F.Dispose();
                this._F = null;
            }
        }

        public void ReportProgress(String CurrentAction, String Line1, String Line2)
        {
            this.ReportProgress(CurrentAction, Line1, Line2, 0, false);
        }

        public void ReportProgress(String CurrentAction, String Line1, String Line2, Int32 ProgressPersistence)
        {
            this.ReportProgress(CurrentAction, Line1, Line2, ProgressPersistence, false);
        }

        /// <summary>
        /// Updates are ignored when the dialog is not visible, for example before Show or after
        /// Hide. A null argument leaves that label unchanged, while an empty string clears it. The
        /// close button is always set to showCloseButton, so the shorter overloads hide it.
        /// ProgressPersistence is read as seconds; zero or negative returns at once.
        /// </summary>
        public void ReportProgress(String CurrentAction, String Line1, String Line2, Int32 ProgressPersistence, Boolean showCloseButton)
        {
            if ((this.F == null) || (this.F.Visible == false))
            {
                return;
            }

            // Switches the label colours back from red if a ReportError came before.
            this.F.SetDialogMode(AppProgressDialogForm.DialogModalities.DefaultMode);

            if (CurrentAction != null)
            {
                this.CurrentAction = CurrentAction;
            }

            if (Line1 != null)
            {
                this.MessageLine1 = Line1;
            }

            if (Line2 != null)
            {
                this.MessageLine2 = Line2;
            }

            this.CloseDialogButtonVisible = showCloseButton;

            if (ProgressPersistence > 0)
            {
                this.WaitProgress(ProgressPersistence);
            }
        }

        public void ReportError(String CurrentAction, String Line1, String Line2)
        {
            this.ReportError(CurrentAction, Line1, Line2, 0, false);
        }

        public void ReportError(String CurrentAction, String Line1, String Line2, Int32 ProgressPersistence)
        {
            this.ReportError(CurrentAction, Line1, Line2, ProgressPersistence, false);
        }

        /// <summary>
        /// Same flow as ReportProgress, but turns all three labels red. The red stays until a
        /// ReportProgress call switches the mode back.
        /// </summary>
        public void ReportError(String CurrentAction, String Line1, String Line2, Int32 ProgressPersistence, Boolean showCloseButton)
        {
            if ((this.F == null) || (this.F.Visible == false))
            {
                return;
            }

            this.F.SetDialogMode(AppProgressDialogForm.DialogModalities.ErrorMode);

            if (CurrentAction != null)
            {
                this.CurrentAction = CurrentAction;
            }

            if (Line1 != null)
            {
                this.MessageLine1 = Line1;
            }

            if (Line2 != null)
            {
                this.MessageLine2 = Line2;
            }

            this.CloseDialogButtonVisible = showCloseButton;

            if (ProgressPersistence > 0)
            {
                this.WaitProgress(ProgressPersistence);
            }
        }

        /// <summary>
        /// Blocks the calling thread in half-second steps, calling DoEvents between them so the
        /// form keeps repainting and handling clicks. Example: Timeout 3 gives k = 6 down to 1, six
        /// sleeps of 500 ms, about 3 s plus the time spent handling events.
        /// </summary>
        private void WaitProgress(Int32 Timeout)
        {
            for (Int32 k = Timeout * 2; k >= 1; k--)
            {
                Application.DoEvents();
                Thread.Sleep(500);
            }
        }

        public Form GetForm()
        {
            // Creates the form if none exists, as any read of F does.
            return this.F;
        }


        #endregion


        #region handlers
        private void Form_CloseDialogRequestedHandler(Object Sender, EventArgs Args)
        {
            // Sends this component, not the form, as the sender.
            this.CloseDialogRequested(this, new EventArgs());
        }
        #endregion
    }
}
