namespace NorreTo.Controls.Diagnostic
{
	partial class Tampers : System.Windows.Forms.UserControl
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
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dgTampers = new System.Windows.Forms.DataGridView();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.lbTampersUnsupported = new System.Windows.Forms.ToolStripStatusLabel();
			((System.ComponentModel.ISupportInitialize)(this.dgTampers)).BeginInit();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgTampers
			// 
			this.dgTampers.AllowUserToAddRows = false;
			this.dgTampers.AllowUserToDeleteRows = false;
			this.dgTampers.AllowUserToResizeColumns = false;
			this.dgTampers.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.LightCyan;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.LightCyan;
			this.dgTampers.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dgTampers.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgTampers.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.dgTampers.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.Khaki;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgTampers.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dgTampers.ColumnHeadersHeight = 21;
			this.dgTampers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgTampers.ColumnHeadersVisible = false;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgTampers.DefaultCellStyle = dataGridViewCellStyle3;
			this.dgTampers.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgTampers.EnableHeadersVisualStyles = false;
			this.dgTampers.Location = new System.Drawing.Point(0, 0);
			this.dgTampers.MultiSelect = false;
			this.dgTampers.Name = "dgTampers";
			this.dgTampers.ReadOnly = true;
			this.dgTampers.RowHeadersVisible = false;
			dataGridViewCellStyle4.BackColor = System.Drawing.Color.LightBlue;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.LightBlue;
			this.dgTampers.RowsDefaultCellStyle = dataGridViewCellStyle4;
			this.dgTampers.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.dgTampers.RowTemplate.Height = 21;
			this.dgTampers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgTampers.ShowCellToolTips = false;
			this.dgTampers.Size = new System.Drawing.Size(612, 434);
			this.dgTampers.TabIndex = 9;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbTampersUnsupported});
			this.statusStrip1.Location = new System.Drawing.Point(0, 412);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(612, 22);
			this.statusStrip1.SizingGrip = false;
			this.statusStrip1.TabIndex = 12;
			this.statusStrip1.Text = "statusStrip1";
			this.statusStrip1.Visible = false;
			// 
			// lbTampersUnsupported
			// 
			this.lbTampersUnsupported.ForeColor = System.Drawing.Color.Red;
			this.lbTampersUnsupported.Name = "lbTampersUnsupported";
			this.lbTampersUnsupported.Size = new System.Drawing.Size(118, 17);
			this.lbTampersUnsupported.Text = "toolStripStatusLabel1";
			// 
			// Tampers
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.dgTampers);
			this.Controls.Add(this.statusStrip1);
			this.DoubleBuffered = true;
			this.Name = "Tampers";
			this.Size = new System.Drawing.Size(612, 434);
			((System.ComponentModel.ISupportInitialize)(this.dgTampers)).EndInit();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private System.Windows.Forms.DataGridView dgTampers;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel lbTampersUnsupported;
	}
}
