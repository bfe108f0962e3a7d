/*
 * A modal form for a user name, a masked password and a domain; OK and Annulla each set the dialog
 * result and close it, and the three text fields are internal, so code in this assembly can fill
 * and read them.
 */
using System;
using System.Windows.Forms;

namespace Obretor.Net.Tools.SDK.WinControls.GenericDialogs
{
    internal partial class ProxyCredentialsDialogForm : Form
    {
        public ProxyCredentialsDialogForm() : base()
        {
            this.InitializeComponent();
        }

        private void ProxyCredentialsDialogForm_Load(object sender, EventArgs e)
        {
            // Starts each showing with no result, so only a button click decides OK or Cancel.
            this.DialogResult = System.Windows.Forms.DialogResult.None;
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
