namespace NorreTo.Controls.Diagnostic
{
    partial class PRP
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.btResetCounters = new System.Windows.Forms.Button();
            this.tbFocus = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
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
            this.rtbStatus.Size = new System.Drawing.Size(580, 451);
            this.rtbStatus.TabIndex = 6;
            this.rtbStatus.Text = "Tx LAN A: -\nTx LAN B: -\n\nRx LAN A: -\nRx LAN B: -\n\nErrors LAN A: -\nErrors LAN B: -\n\nLost LAN A: -\nLost LAN B: -\n\nDiscarding used: -\nDiscarding max:  -\n";
            this.rtbStatus.WordWrap = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btResetCounters);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(5, 456);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(580, 28);
            this.panel1.TabIndex = 7;
            // 
            // btResetCounters
            // 
            this.btResetCounters.Location = new System.Drawing.Point(3, 3);
            this.btResetCounters.Name = "btResetCounters";
            this.btResetCounters.Size = new System.Drawing.Size(127, 23);
            this.btResetCounters.TabIndex = 0;
            this.btResetCounters.Text = "Clear counters";
            this.btResetCounters.UseVisualStyleBackColor = true;
            this.btResetCounters.Click += new System.EventHandler(this.btResetCounters_Click);
            // 
            // tbFocus
            // 
            this.tbFocus.Location = new System.Drawing.Point(8, 8);
            this.tbFocus.Name = "tbFocus";
            this.tbFocus.Size = new System.Drawing.Size(100, 20);
            this.tbFocus.TabIndex = 8;
            // 
            // PRP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rtbStatus);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tbFocus);
            this.Name = "PRP";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(590, 489);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RichTextBox rtbStatus;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btResetCounters;
        private System.Windows.Forms.TextBox tbFocus;
    }
}
