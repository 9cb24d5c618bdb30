namespace NorreTo.Controls
{
	partial class Energy
	{
		/// <summary> 
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором компонентов

		/// <summary> 
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dgEnergy = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miSelectCols = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.dgEnergy)).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgEnergy
			// 
			this.dgEnergy.AllowUserToAddRows = false;
			this.dgEnergy.AllowUserToDeleteRows = false;
			this.dgEnergy.AllowUserToResizeColumns = false;
			this.dgEnergy.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.LightCyan;
			this.dgEnergy.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.dgEnergy.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgEnergy.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.dgEnergy.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.Khaki;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgEnergy.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.dgEnergy.ColumnHeadersHeight = 21;
			this.dgEnergy.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dgEnergy.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
			this.dgEnergy.ContextMenuStrip = this.contextMenuStrip1;
			this.dgEnergy.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgEnergy.EnableHeadersVisualStyles = false;
			this.dgEnergy.Location = new System.Drawing.Point(0, 0);
			this.dgEnergy.Name = "dgEnergy";
			this.dgEnergy.ReadOnly = true;
			this.dgEnergy.RowHeadersVisible = false;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.LightBlue;
			this.dgEnergy.RowsDefaultCellStyle = dataGridViewCellStyle3;
			this.dgEnergy.Size = new System.Drawing.Size(569, 413);
			this.dgEnergy.TabIndex = 2;
			// 
			// Column1
			// 
			this.Column1.HeaderText = "Column1";
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			// 
			// Column2
			// 
			this.Column2.HeaderText = "Column2";
			this.Column2.Name = "Column2";
			this.Column2.ReadOnly = true;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSelectCols});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(155, 26);
			// 
			// miSelectCols
			// 
			this.miSelectCols.Name = "miSelectCols";
			this.miSelectCols.Size = new System.Drawing.Size(154, 22);
			this.miSelectCols.Text = "Select columns";
			this.miSelectCols.Click += new System.EventHandler(this.MiSelectCols_Click);
			// 
			// Energy
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dgEnergy);
			this.Name = "Energy";
			this.Size = new System.Drawing.Size(569, 413);
			((System.ComponentModel.ISupportInitialize)(this.dgEnergy)).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.DataGridView dgEnergy;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem miSelectCols;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
	}
}
