namespace Obretor.Net.Tools.SDK.WinControls.GenericDialogs
{
    partial class AppProgressDialogForm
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.CloseButton = new System.Windows.Forms.PictureBox();
            this.CurrentActionLabel = new Label();
            this.ProgressLine1Label = new Label();
            this.ProgressLine2Label = new Label();
            this.AppTitleLabel = new Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CloseButton)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.BackgroundImage = global::Obretor.Net.Tools.SDK.WinControls.Properties.Resources.FormBackGround_400x120_lightBlue;
            this.panel1.Controls.Add(this.CurrentActionLabel);
            this.panel1.Controls.Add(this.ProgressLine1Label);
            this.panel1.Controls.Add(this.ProgressLine2Label);
            this.panel1.Location = new System.Drawing.Point(6, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(339, 72);
            this.panel1.TabIndex = 25;
            // 
            // CloseButton
            // 
            this.CloseButton.BackColor = System.Drawing.Color.Transparent;
            this.CloseButton.Image = global::Obretor.Net.Tools.SDK.WinControls.Properties.Resources.CloseButton_TranspWhite_16;
            this.CloseButton.Location = new System.Drawing.Point(328, 8);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(17, 16);
            this.CloseButton.TabIndex = 26;
            this.CloseButton.TabStop = false;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // CurrentActionLabel
            // 
            this.CurrentActionLabel.BackColor = System.Drawing.Color.Transparent;
            this.CurrentActionLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.CurrentActionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CurrentActionLabel.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.CurrentActionLabel.Location = new System.Drawing.Point(3, 7);
            this.CurrentActionLabel.Name = "CurrentActionLabel";
            this.CurrentActionLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.CurrentActionLabel.SendEventsToParentControl = false;
            this.CurrentActionLabel.Size = new System.Drawing.Size(328, 15);
            this.CurrentActionLabel.TabIndex = 23;
            this.CurrentActionLabel.Text = "<Current Action>";
            this.CurrentActionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProgressLine1Label
            // 
            this.ProgressLine1Label.BackColor = System.Drawing.Color.Transparent;
            this.ProgressLine1Label.Cursor = System.Windows.Forms.Cursors.Default;
            this.ProgressLine1Label.ForeColor = System.Drawing.Color.FromArgb(0, 0, 76);
            this.ProgressLine1Label.Location = new System.Drawing.Point(3, 30);
            this.ProgressLine1Label.Name = "ProgressLine1Label";
            this.ProgressLine1Label.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ProgressLine1Label.SendEventsToParentControl = false;
            this.ProgressLine1Label.Size = new System.Drawing.Size(328, 14);
            this.ProgressLine1Label.TabIndex = 20;
            this.ProgressLine1Label.Text = "<Line1>";
            this.ProgressLine1Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProgressLine2Label
            // 
            this.ProgressLine2Label.BackColor = System.Drawing.Color.Transparent;
            this.ProgressLine2Label.Cursor = System.Windows.Forms.Cursors.Default;
            this.ProgressLine2Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProgressLine2Label.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.ProgressLine2Label.Location = new System.Drawing.Point(3, 49);
            this.ProgressLine2Label.Name = "ProgressLine2Label";
            this.ProgressLine2Label.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ProgressLine2Label.SendEventsToParentControl = false;
            this.ProgressLine2Label.Size = new System.Drawing.Size(328, 14);
            this.ProgressLine2Label.TabIndex = 22;
            this.ProgressLine2Label.Text = "<Line 2>";
            this.ProgressLine2Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AppTitleLabel
            // 
            this.AppTitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.AppTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AppTitleLabel.ForeColor = System.Drawing.Color.White;
            this.AppTitleLabel.Location = new System.Drawing.Point(8, 8);
            this.AppTitleLabel.Margin = new System.Windows.Forms.Padding(3);
            this.AppTitleLabel.Name = "AppTitleLabel";
            this.AppTitleLabel.SendEventsToParentControl = true;
            this.AppTitleLabel.Size = new System.Drawing.Size(313, 16);
            this.AppTitleLabel.TabIndex = 21;
            this.AppTitleLabel.Text = "<App Title>";
            this.AppTitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AppProgressDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Obretor.Net.Tools.SDK.WinControls.Properties.Resources.FormBackGround_400x120_blue;
            this.ClientSize = new System.Drawing.Size(351, 109);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.AppTitleLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AppProgressDialogForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AppProgressDialogForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AppProgressDialogForm_FormClosing);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AppProgressDialogForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AppProgressDialogForm_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AppProgressDialogForm_MouseUp);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CloseButton)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public Label CurrentActionLabel;
        public Label ProgressLine2Label;
        internal Label AppTitleLabel;
        public Label ProgressLine1Label;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox CloseButton;
    }
}
