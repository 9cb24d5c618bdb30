namespace NorreTo.Controls {
    partial class HarmonicsTable {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mSelectCols = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mHighlightCell = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mCopyColumn = new System.Windows.Forms.ToolStripMenuItem();
            this.mCopyRow = new System.Windows.Forms.ToolStripMenuItem();
            this.mCopyTable = new System.Windows.Forms.ToolStripMenuItem();
            this.dgHarmonics = new System.Windows.Forms.DataGridView();
            this.clUa = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbInfo = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgHarmonics)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mSelectCols,
            this.toolStripSeparator1,
            this.mHighlightCell,
            this.toolStripSeparator2,
            this.mCopyColumn,
            this.mCopyRow,
            this.mCopyTable});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(216, 126);
            // 
            // mSelectCols
            // 
            this.mSelectCols.Name = "mSelectCols";
            this.mSelectCols.Size = new System.Drawing.Size(215, 22);
            this.mSelectCols.Text = "Select columns";
            this.mSelectCols.Click += new System.EventHandler(this.MSelectCols_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(251, 6);
            // 
            // mHighlightCell
            // 
            this.mHighlightCell.Checked = true;
            this.mHighlightCell.CheckOnClick = true;
            this.mHighlightCell.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mHighlightCell.Name = "mHighlightCell";
            this.mHighlightCell.Size = new System.Drawing.Size(215, 22);
            this.mHighlightCell.Text = "Highlight cell under cursor";
            this.mHighlightCell.Click += new System.EventHandler(this.MHighlightCell_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(251, 6);
            // 
            // mCopyColumn
            // 
            this.mCopyColumn.Name = "mCopyColumn";
            this.mCopyColumn.Size = new System.Drawing.Size(215, 22);
            this.mCopyColumn.Text = "Copy column";
            this.mCopyColumn.Click += new System.EventHandler(this.MCopyColumn_Click);
            // 
            // mCopyRow
            // 
            this.mCopyRow.Name = "mCopyRow";
            this.mCopyRow.Size = new System.Drawing.Size(215, 22);
            this.mCopyRow.Text = "Copy row";
            this.mCopyRow.Click += new System.EventHandler(this.MCopyRow_Click);
            // 
            // mCopyTable
            // 
            this.mCopyTable.Name = "mCopyTable";
            this.mCopyTable.Size = new System.Drawing.Size(215, 22);
            this.mCopyTable.Text = "Copy table";
            this.mCopyTable.Click += new System.EventHandler(this.MCopyTable_Click);
            // 
            // dgHarmonics
            // 
            this.dgHarmonics.AllowUserToAddRows = false;
            this.dgHarmonics.AllowUserToDeleteRows = false;
            this.dgHarmonics.AllowUserToResizeColumns = false;
            this.dgHarmonics.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.LightCyan;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.dgHarmonics.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgHarmonics.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgHarmonics.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgHarmonics.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Khaki;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgHarmonics.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgHarmonics.ColumnHeadersHeight = 21;
            this.dgHarmonics.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgHarmonics.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clUa});
            this.dgHarmonics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgHarmonics.EnableHeadersVisualStyles = false;
            this.dgHarmonics.Location = new System.Drawing.Point(0, 0);
            this.dgHarmonics.Name = "dgHarmonics";
            this.dgHarmonics.ReadOnly = true;
            this.dgHarmonics.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Khaki;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Khaki;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgHarmonics.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgHarmonics.RowHeadersWidth = 50;
            this.dgHarmonics.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.LightBlue;
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.dgHarmonics.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgHarmonics.RowTemplate.Height = 17;
            this.dgHarmonics.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgHarmonics.ShowCellToolTips = false;
            this.dgHarmonics.ShowEditingIcon = false;
            this.dgHarmonics.Size = new System.Drawing.Size(485, 397);
            this.dgHarmonics.TabIndex = 10;
            this.dgHarmonics.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGHarmonics_CellClick);
            this.dgHarmonics.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGHarmonics_CellMouseDoubleClick);
            this.dgHarmonics.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGHarmonics_CellMouseEnter);
            this.dgHarmonics.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.DGHarmonics_CellPainting);
            // 
            // clUa
            // 
            this.clUa.HeaderText = "Ua";
            this.clUa.Name = "clUa";
            this.clUa.ReadOnly = true;
            this.clUa.Width = 97;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 397);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(485, 1);
            this.panel1.TabIndex = 13;
            // 
            // lbInfo
            // 
            this.lbInfo.AutoEllipsis = true;
            this.lbInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lbInfo.Location = new System.Drawing.Point(0, 398);
            this.lbInfo.Margin = new System.Windows.Forms.Padding(3);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Padding = new System.Windows.Forms.Padding(1);
            this.lbInfo.Size = new System.Drawing.Size(485, 15);
            this.lbInfo.TabIndex = 12;
            this.lbInfo.Text = "Description:";
            // 
            // HarmonicsTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.dgHarmonics);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lbInfo);
            this.DoubleBuffered = true;
            this.Name = "HarmonicsTable";
            this.Size = new System.Drawing.Size(485, 413);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgHarmonics)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mSelectCols;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mHighlightCell;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mCopyColumn;
        private System.Windows.Forms.ToolStripMenuItem mCopyRow;
        private System.Windows.Forms.ToolStripMenuItem mCopyTable;
        private System.Windows.Forms.DataGridView dgHarmonics;
        private System.Windows.Forms.DataGridViewTextBoxColumn clUa;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbInfo;
    }
}
