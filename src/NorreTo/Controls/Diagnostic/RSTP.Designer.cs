namespace NorreTo.Controls.Diagnostic
{
    partial class RSTP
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

        private void InitializeComponent()
        {
            this.rtbStatus = new System.Windows.Forms.RichTextBox();
            this.tbFocus = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // rtbStatus
            // 
            this.rtbStatus.BackColor = System.Drawing.SystemColors.Control;
            this.rtbStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbStatus.Font = new System.Drawing.Font("Lucida Console", 9.75F);
            this.rtbStatus.Location = new System.Drawing.Point(5, 5);
            this.rtbStatus.Name = "rtbStatus";
            this.rtbStatus.ReadOnly = true;
            this.rtbStatus.Size = new System.Drawing.Size(580, 479);
            this.rtbStatus.TabIndex = 0;
            this.rtbStatus.WordWrap = false;
            // 
            // tbFocus
            // 
            this.tbFocus.Location = new System.Drawing.Point(8, 8);
            this.tbFocus.Name = "tbFocus";
            this.tbFocus.Size = new System.Drawing.Size(100, 20);
            this.tbFocus.TabIndex = 1;
            // 
            // RSTP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rtbStatus);
            this.Controls.Add(this.tbFocus);
            this.Name = "RSTP";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(590, 489);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RichTextBox rtbStatus;
        private System.Windows.Forms.TextBox tbFocus;
    }
}
