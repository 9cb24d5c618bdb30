namespace NorreTo.Controls
{
	partial class MetersTable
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
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miSelectRows = new System.Windows.Forms.ToolStripMenuItem();
			this.miDefaultRows = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.miHighlightRows = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.miCopyTable = new System.Windows.Forms.ToolStripMenuItem();
			this.dgMeters = new System.Windows.Forms.DataGridView();
			this.lbInfo = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.contextMenuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgMeters)).BeginInit();
			this.SuspendLayout();
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.miSelectRows,
			this.miDefaultRows,
			this.toolStripSeparator1,
			this.miHighlightRows,
			this.toolStripSeparator2,
			this.miCopyTable});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(151, 104);
			// 
			// miSelectRows
			// 
			this.miSelectRows.Name = "miSelectRows";
			this.miSelectRows.Size = new System.Drawing.Size(150, 22);
			this.miSelectRows.Text = "Select rows";
			this.miSelectRows.Click += new System.EventHandler(this.MiSelectRows_Click);
			// 
			// miDefaultRows
			// 
			this.miDefaultRows.Name = "miDefaultRows";
			this.miDefaultRows.Size = new System.Drawing.Size(150, 22);
			this.miDefaultRows.Text = "Default set";
			this.miDefaultRows.Click += new System.EventHandler(this.MiDefaultRows_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(147, 6);
			// 
			// miHighlightRows
			// 
			this.miHighlightRows.Checked = true;
			this.miHighlightRows.CheckOnClick = true;
			this.miHighlightRows.CheckState = System.Windows.Forms.CheckState.Checked;
			this.miHighlightRows.Name = "miHighlightRows";
			this.miHighlightRows.Size = new System.Drawing.Size(150, 22);
			this.miHighlightRows.Text = "highlight rows";
			this.miHighlightRows.Click += new System.EventHandler(this.MiHighlightRows_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(147, 6);
			// 
			// miCopyTable
			// 
			this.miCopyTable.Name = "miCopyTable";
			this.miCopyTable.Size = new System.Drawing.Size(150, 22);
			this.miCopyTable.Text = "Copy table";
			this.miCopyTable.Click += new System.EventHandler(this.MiCopyTable_Click);
			// 
			// dgMeters
			// 
			this.dgMeters.AllowUserToAddRows = false;
			this.dgMeters.AllowUserToDeleteRows = false;
			this.dgMeters.AllowUserToResizeColumns = false;
			this.dgMeters.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.LightCyan;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.LightCyan;
			this.dgMeters.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dgMeters.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgMeters.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.dgMeters.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.Khaki;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgMeters.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dgMeters.ColumnHeadersHeight = 21;
			this.dgMeters.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgMeters.DefaultCellStyle = dataGridViewCellStyle3;
			this.dgMeters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgMeters.EnableHeadersVisualStyles = false;
			this.dgMeters.Location = new System.Drawing.Point(0, 0);
			this.dgMeters.MultiSelect = false;
			this.dgMeters.Name = "dgMeters";
			this.dgMeters.ReadOnly = true;
			this.dgMeters.RowHeadersVisible = false;
			dataGridViewCellStyle4.BackColor = System.Drawing.Color.LightBlue;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.LightBlue;
			this.dgMeters.RowsDefaultCellStyle = dataGridViewCellStyle4;
			this.dgMeters.RowTemplate.Height = 17;
			this.dgMeters.ShowCellToolTips = false;
			this.dgMeters.Size = new System.Drawing.Size(612, 419);
			this.dgMeters.TabIndex = 9;
			this.dgMeters.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgMeters_CellClick);
			this.dgMeters.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgMeters_CellMouseEnter);
			this.dgMeters.DoubleClick += new System.EventHandler(this.DgMeters_DoubleClick);
			// 
			// lbInfo
			// 
			this.lbInfo.AutoEllipsis = true;
			this.lbInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lbInfo.Location = new System.Drawing.Point(0, 419);
			this.lbInfo.Margin = new System.Windows.Forms.Padding(3);
			this.lbInfo.Name = "lbInfo";
			this.lbInfo.Padding = new System.Windows.Forms.Padding(1);
			this.lbInfo.Size = new System.Drawing.Size(612, 15);
			this.lbInfo.TabIndex = 10;
			this.lbInfo.Text = "Description:";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.WindowFrame;
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 418);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(612, 1);
			this.panel1.TabIndex = 11;
			// 
			// MetersTable
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ContextMenuStrip = this.contextMenuStrip1;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.dgMeters);
			this.Controls.Add(this.lbInfo);
			this.DoubleBuffered = true;
			this.Name = "MetersTable";
			this.Size = new System.Drawing.Size(612, 434);
			this.contextMenuStrip1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgMeters)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem miSelectRows;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem miCopyTable;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem miHighlightRows;
		private System.Windows.Forms.ToolStripMenuItem miDefaultRows;
		private System.Windows.Forms.DataGridView dgMeters;
		private System.Windows.Forms.Label lbInfo;
		private System.Windows.Forms.Panel panel1;
	}
}
