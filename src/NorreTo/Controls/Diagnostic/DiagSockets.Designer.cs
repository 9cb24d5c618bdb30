namespace NorreTo.Controls.Diagnostic
{
	partial class DiagSockets : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rtbSockets = new System.Windows.Forms.RichTextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btResetCounters = new System.Windows.Forms.Button();
			this.tbFocus = new System.Windows.Forms.TextBox();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// rtbSockets
			// 
			this.rtbSockets.BackColor = System.Drawing.SystemColors.Control;
			this.rtbSockets.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtbSockets.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtbSockets.Font = new System.Drawing.Font("Lucida Console", 9.75F);
			this.rtbSockets.Location = new System.Drawing.Point(5, 5);
			this.rtbSockets.Name = "rtbSockets";
			this.rtbSockets.Size = new System.Drawing.Size(580, 451);
			this.rtbSockets.TabIndex = 6;
			this.rtbSockets.Text = "\n";
			this.rtbSockets.WordWrap = false;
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
			this.btResetCounters.Click += new System.EventHandler(this.BtResetCounters_Click);
			// 
			// tbFocus
			// 
			this.tbFocus.Location = new System.Drawing.Point(8, 8);
			this.tbFocus.Name = "tbFocus";
			this.tbFocus.Size = new System.Drawing.Size(100, 20);
			this.tbFocus.TabIndex = 8;
			// 
			// DiagSockets
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.rtbSockets);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tbFocus);
			this.DoubleBuffered = true;
			this.Name = "DiagSockets";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.Size = new System.Drawing.Size(590, 489);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private System.Windows.Forms.RichTextBox rtbSockets;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btResetCounters;
		private System.Windows.Forms.TextBox tbFocus;
	}
}
