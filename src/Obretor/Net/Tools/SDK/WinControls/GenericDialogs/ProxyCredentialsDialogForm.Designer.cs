namespace Obretor.Net.Tools.SDK.WinControls.GenericDialogs
{
    partial class ProxyCredentialsDialogForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.MainBox = new System.Windows.Forms.GroupBox();
            this.UserNameLabel = new System.Windows.Forms.Label();
            this.UserNameField = new System.Windows.Forms.TextBox();
            this.UserPasswordLabel = new System.Windows.Forms.Label();
            this.UserPasswordField = new System.Windows.Forms.TextBox();
            this.DomainLabel = new System.Windows.Forms.Label();
            this.DomainField = new System.Windows.Forms.TextBox();
            this.bOK = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.MainBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainBox
            // 
            this.MainBox.Controls.Add(this.UserNameLabel);
            this.MainBox.Controls.Add(this.UserNameField);
            this.MainBox.Controls.Add(this.UserPasswordLabel);
            this.MainBox.Controls.Add(this.UserPasswordField);
            this.MainBox.Controls.Add(this.DomainLabel);
            this.MainBox.Controls.Add(this.DomainField);
            this.MainBox.Location = new System.Drawing.Point(12, 12);
            this.MainBox.Name = "MainBox";
            this.MainBox.Size = new System.Drawing.Size(320, 107);
            this.MainBox.TabIndex = 0;
            this.MainBox.TabStop = false;
            this.MainBox.Text = "<SubTitle>";
            // 
            // UserNameLabel
            // 
            this.UserNameLabel.Location = new System.Drawing.Point(6, 22);
            this.UserNameLabel.Name = "UserNameLabel";
            this.UserNameLabel.Size = new System.Drawing.Size(90, 20);
            this.UserNameLabel.TabIndex = 0;
            this.UserNameLabel.Text = "&Nome utente:";
            this.UserNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UserNameField
            // 
            this.UserNameField.Location = new System.Drawing.Point(102, 22);
            this.UserNameField.Name = "UserNameField";
            this.UserNameField.Size = new System.Drawing.Size(206, 20);
            this.UserNameField.TabIndex = 1;
            // 
            // UserPasswordLabel
            // 
            this.UserPasswordLabel.Location = new System.Drawing.Point(6, 48);
            this.UserPasswordLabel.Name = "UserPasswordLabel";
            this.UserPasswordLabel.Size = new System.Drawing.Size(90, 20);
            this.UserPasswordLabel.TabIndex = 2;
            this.UserPasswordLabel.Text = "&Password:";
            this.UserPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UserPasswordField
            // 
            this.UserPasswordField.Location = new System.Drawing.Point(102, 48);
            this.UserPasswordField.Name = "UserPasswordField";
            this.UserPasswordField.PasswordChar = '*';
            this.UserPasswordField.Size = new System.Drawing.Size(206, 20);
            this.UserPasswordField.TabIndex = 3;
            // 
            // DomainLabel
            // 
            this.DomainLabel.Location = new System.Drawing.Point(6, 74);
            this.DomainLabel.Name = "DomainLabel";
            this.DomainLabel.Size = new System.Drawing.Size(90, 20);
            this.DomainLabel.TabIndex = 4;
            this.DomainLabel.Text = "&Dominio:";
            this.DomainLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DomainField
            // 
            this.DomainField.Location = new System.Drawing.Point(102, 74);
            this.DomainField.Name = "DomainField";
            this.DomainField.Size = new System.Drawing.Size(206, 20);
            this.DomainField.TabIndex = 5;
            // 
            // bOK
            // 
            this.bOK.Location = new System.Drawing.Point(176, 127);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 1;
            this.bOK.Text = "OK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bClose
            // 
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bClose.Location = new System.Drawing.Point(257, 127);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(75, 23);
            this.bClose.TabIndex = 2;
            this.bClose.Text = "Annulla";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // ProxyCredentialsDialogForm
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bClose;
            this.ClientSize = new System.Drawing.Size(344, 159);
            this.Controls.Add(this.MainBox);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProxyCredentialsDialogForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "<Title>";
            this.Load += new System.EventHandler(this.ProxyCredentialsDialogForm_Load);
            this.MainBox.ResumeLayout(false);
            this.MainBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.GroupBox MainBox;
        private System.Windows.Forms.Label UserNameLabel;
        internal System.Windows.Forms.TextBox UserNameField;
        private System.Windows.Forms.Label UserPasswordLabel;
        internal System.Windows.Forms.TextBox UserPasswordField;
        private System.Windows.Forms.Label DomainLabel;
        internal System.Windows.Forms.TextBox DomainField;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bClose;
    }
}
