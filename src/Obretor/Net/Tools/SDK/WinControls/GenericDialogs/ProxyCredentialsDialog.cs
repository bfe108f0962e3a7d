/*
 * A component keeps proxy user name, password and domain plus two captions between calls. Each
 * ShowDialog builds a new ProxyCredentialsDialogForm and copies the stored values into its fields.
 * It shows the form modally and copies the fields back only when the result is OK. The form is
 * disposed after each call, so the values survive only in this component's fields.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Obretor.Net.Tools.SDK.WinControls.GenericDialogs
{
    public class ProxyCredentialsDialog : Component
    {
        private IContainer components;

        /// <summary>
        /// Default captions, used unless Title or SubTitle are set before ShowDialog.
        /// </summary>
        private String _Title = "Richiesta credenziali";
        private String _GroupBoxTitle = "Credenziali di accesso al proxy";

        /// <summary>
        /// Empty defaults; whatever is stored here prefills the form's fields.
        /// </summary>
        private String _UserName = "";
        private String _UserPassword = "";
        private String _DomainName = "";


        public ProxyCredentialsDialog()
            : base()
        {
            this.InitializeComponent();
        }

        public ProxyCredentialsDialog(IContainer container)
            : base()
        {
            // Registering with the container lets the container dispose this component.
            container.Add(this);

            this.InitializeComponent();
        }

        public String Title
        {
            get
            {
                return this._Title;
            }
            set
            {
                this._Title = value;
            }
        }

        public String SubTitle
        {
            get
            {
                return this._GroupBoxTitle;
            }
            set
            {
                this._GroupBoxTitle = value;
            }
        }

        public String UserName
        {
            get
            {
                return this._UserName;
            }
            set
            {
                this._UserName = value;
            }
        }

        public String UserPassword
        {
            get
            {
                return this._UserPassword;
            }
            set
            {
                this._UserPassword = value;
            }
        }

        public String DomainName
        {
            get
            {
                return this._DomainName;
            }
            set
            {
                this._DomainName = value;
            }
        }

        public DialogResult ShowDialog()
        {
            return this.ShowDialog(null);
        }

        /// <summary>
        /// The caption from Title goes to the window text, and SubTitle goes to the group box text.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (ProxyCredentialsDialogForm pcdf = new ProxyCredentialsDialogForm())
            {
                pcdf.Text = this.Title;
                pcdf.MainBox.Text = this.SubTitle;
                pcdf.UserNameField.Text = this._UserName;
                pcdf.UserPasswordField.Text = this._UserPassword;
                pcdf.DomainField.Text = this._DomainName;
                pcdf.StartPosition = FormStartPosition.CenterParent;

                DialogResult dr = pcdf.ShowDialog(owner);

                // Any other result keeps the stored credentials. Example: with UserName "a",
                // typing "b" and cancelling leaves UserName as "a".
                if (dr == DialogResult.OK)
                {
                    this._UserName = pcdf.UserNameField.Text;
                    this._UserPassword = pcdf.UserPasswordField.Text;
                    this._DomainName = pcdf.DomainField.Text;
                }

                return dr;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; each dialog form is already disposed
            // by its using block.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
