namespace NorreTo.Controls
{
    partial class Menu
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tvMenu = new System.Windows.Forms.TreeView();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panelSplitter = new System.Windows.Forms.Panel();
            this.pContent = new System.Windows.Forms.Panel();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.lbMenu = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tvMenu);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel7);
            this.splitContainer1.Size = new System.Drawing.Size(525, 504);
            this.splitContainer1.SplitterDistance = 140;
            this.splitContainer1.TabIndex = 4;
            // 
            // tvMenu
            // 
            this.tvMenu.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tvMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvMenu.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.tvMenu.HideSelection = false;
            this.tvMenu.Location = new System.Drawing.Point(0, 0);
            this.tvMenu.Name = "tvMenu";
            this.tvMenu.Size = new System.Drawing.Size(140, 504);
            this.tvMenu.TabIndex = 0;
            this.tvMenu.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.TvMenu_DrawNode);
            this.tvMenu.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TvMenu_AfterSelect);
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.SystemColors.Window;
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel7.Controls.Add(this.panelSplitter);
            this.panel7.Controls.Add(this.pContent);
            this.panel7.Controls.Add(this.panelInfo);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(381, 504);
            this.panel7.TabIndex = 0;
            // 
            // panelSplitter
            // 
            this.panelSplitter.BackColor = System.Drawing.SystemColors.ControlText;
            this.panelSplitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSplitter.Location = new System.Drawing.Point(0, 26);
            this.panelSplitter.Name = "panelSplitter";
            this.panelSplitter.Size = new System.Drawing.Size(379, 1);
            this.panelSplitter.TabIndex = 2;
            // 
            // pContent
            // 
            this.pContent.BackColor = System.Drawing.SystemColors.Control;
            this.pContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pContent.Location = new System.Drawing.Point(0, 26);
            this.pContent.Name = "pContent";
            this.pContent.Size = new System.Drawing.Size(379, 476);
            this.pContent.TabIndex = 1;
            // 
            // panelInfo
            // 
            this.panelInfo.AutoSize = true;
            this.panelInfo.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.panelInfo.Controls.Add(this.lbMenu);
            this.panelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInfo.Location = new System.Drawing.Point(0, 0);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Size = new System.Drawing.Size(379, 26);
            this.panelInfo.TabIndex = 0;
            // 
            // lbMenu
            // 
            this.lbMenu.AutoSize = true;
            this.lbMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbMenu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbMenu.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbMenu.Location = new System.Drawing.Point(0, 0);
            this.lbMenu.Name = "lbMenu";
            this.lbMenu.Padding = new System.Windows.Forms.Padding(5);
            this.lbMenu.Size = new System.Drawing.Size(54, 26);
            this.lbMenu.TabIndex = 0;
            this.lbMenu.Text = "Menu";
            // 
            // Menu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "Menu";
            this.Size = new System.Drawing.Size(525, 504);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panelInfo.ResumeLayout(false);
            this.panelInfo.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Label lbMenu;
        private System.Windows.Forms.Panel pContent;
        private System.Windows.Forms.Panel panelSplitter;
        private System.Windows.Forms.TreeView tvMenu;
    }
}
