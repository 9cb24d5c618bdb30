namespace NorreTo.Controls.Diagnostic
{
    partial class Status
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
            this.rtbDiagnostic = new System.Windows.Forms.RichTextBox();
            this.tbFocus = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // rtbDiagnostic
            // 
            this.rtbDiagnostic.BackColor = System.Drawing.SystemColors.Control;
            this.rtbDiagnostic.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbDiagnostic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbDiagnostic.Font = new System.Drawing.Font("Lucida Console", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.rtbDiagnostic.Location = new System.Drawing.Point(5, 5);
            this.rtbDiagnostic.Name = "rtbDiagnostic";
            this.rtbDiagnostic.ReadOnly = true;
            this.rtbDiagnostic.Size = new System.Drawing.Size(140, 140);
            this.rtbDiagnostic.TabIndex = 0;
            this.rtbDiagnostic.Text = "";
            this.rtbDiagnostic.WordWrap = false;
            // 
            // tbFocus
            // 
            this.tbFocus.Location = new System.Drawing.Point(5, 8);
            this.tbFocus.Name = "tbFocus";
            this.tbFocus.Size = new System.Drawing.Size(100, 20);
            this.tbFocus.TabIndex = 1;
            // 
            // Status
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.rtbDiagnostic);
            this.Controls.Add(this.tbFocus);
            this.Name = "Status";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RichTextBox rtbDiagnostic;
        private System.Windows.Forms.TextBox tbFocus;
    }
}
