/*
 * A modal prompt is filled with a title, message and default text. OK sets DialogResult to OK and
 * closes, and Annulla or Esc cancels. The text field gets focus every time the form is activated,
 * and the typed text is read back through SelectedValue.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Obretor.Net.Tools.SDK.WinControls.GenericDialogs
{
    internal partial class InputBoxForm : Form
    {
        private String _SelectedValue;


        public InputBoxForm(String Title, String Message, String DefaultValue) : base()
        {
            this.InitializeComponent();
            this.Text = Title;
            this.MessageLabel.Text = Message;
            this.ValueField.Text = DefaultValue;
        }

        /// <summary>
        /// Reads the live text box. It is still readable after the modal form closes, because the
        /// caller disposes it only later.
        /// </summary>
        public String SelectedValue
        {
            get
            {
                return this.ValueField.Text;
            }
        }

        private void InputBoxForm_Load(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.None;
        }

        /// <summary>
        /// Activated fires each time the form regains focus, so focus always returns to the text
        /// field.
        /// </summary>
        private void InputBoxForm_Activated(object sender, EventArgs e)
        {
            this.ValueField.Focus();
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            this._SelectedValue = this.ValueField.Text;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void bClose_Click(object sender, EventArgs e)
        {
            // bClose is also the form's CancelButton with DialogResult Cancel, so pressing Esc
            // gives the same result.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
    }
}
