namespace NorreTo
{
    partial class Form1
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.panelCfg = new System.Windows.Forms.Panel();
            this.btToggleFullscreen = new System.Windows.Forms.Button();
            this.btCSDCfg = new System.Windows.Forms.Button();
            this.btCfg = new System.Windows.Forms.Button();
            this.btUpdate = new System.Windows.Forms.Button();
            this.panel5 = new System.Windows.Forms.Panel();
            this.cbDevice = new System.Windows.Forms.ComboBox();
            this.btLog = new System.Windows.Forms.Button();
            this.btStartTest = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.menu1 = new NorreTo.Controls.Menu();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.statusStrip1.SuspendLayout();
            this.panelCfg.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lStatus,
            this.progressBar});
            this.statusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.statusStrip1.Location = new System.Drawing.Point(0, 489);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(684, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lStatus
            // 
            this.lStatus.Name = "lStatus";
            this.lStatus.Size = new System.Drawing.Size(39, 17);
            this.lStatus.Text = "Status";
            this.lStatus.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(150, 16);
            this.progressBar.Value = 100;
            this.progressBar.Visible = false;
            // 
            // panelCfg
            // 
            this.panelCfg.Controls.Add(this.btToggleFullscreen);
            this.panelCfg.Controls.Add(this.btCSDCfg);
            this.panelCfg.Controls.Add(this.btCfg);
            this.panelCfg.Controls.Add(this.btUpdate);
            this.panelCfg.Controls.Add(this.panel5);
            this.panelCfg.Controls.Add(this.btLog);
            this.panelCfg.Controls.Add(this.btStartTest);
            this.panelCfg.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelCfg.Location = new System.Drawing.Point(0, 460);
            this.panelCfg.Name = "panelCfg";
            this.panelCfg.Size = new System.Drawing.Size(684, 29);
            this.panelCfg.TabIndex = 2;
            // 
            // btToggleFullscreen
            // 
            this.btToggleFullscreen.Dock = System.Windows.Forms.DockStyle.Left;
            this.btToggleFullscreen.Image = ((System.Drawing.Image)(resources.GetObject("btToggleFullscreen.Image")));
            this.btToggleFullscreen.Location = new System.Drawing.Point(443, 0);
            this.btToggleFullscreen.Name = "btToggleFullscreen";
            this.btToggleFullscreen.Size = new System.Drawing.Size(29, 29);
            this.btToggleFullscreen.TabIndex = 5;
            this.btToggleFullscreen.UseVisualStyleBackColor = true;
            this.btToggleFullscreen.Click += new System.EventHandler(this.BTToggleFullscreen_Click);
            // 
            // btCSDCfg
            // 
            this.btCSDCfg.Dock = System.Windows.Forms.DockStyle.Left;
            this.btCSDCfg.Image = ((System.Drawing.Image)(resources.GetObject("btCSDCfg.Image")));
            this.btCSDCfg.Location = new System.Drawing.Point(414, 0);
            this.btCSDCfg.Name = "btCSDCfg";
            this.btCSDCfg.Size = new System.Drawing.Size(29, 29);
            this.btCSDCfg.TabIndex = 7;
            this.btCSDCfg.UseVisualStyleBackColor = true;
            this.btCSDCfg.Click += new System.EventHandler(this.BtCSDCfg_Click);
            // 
            // btCfg
            // 
            this.btCfg.Dock = System.Windows.Forms.DockStyle.Left;
            this.btCfg.Image = ((System.Drawing.Image)(resources.GetObject("btCfg.Image")));
            this.btCfg.Location = new System.Drawing.Point(385, 0);
            this.btCfg.Name = "btCfg";
            this.btCfg.Size = new System.Drawing.Size(29, 29);
            this.btCfg.TabIndex = 6;
            this.btCfg.UseVisualStyleBackColor = true;
            this.btCfg.Click += new System.EventHandler(this.BTCfg_Click);
            // 
            // btUpdate
            // 
            this.btUpdate.Dock = System.Windows.Forms.DockStyle.Left;
            this.btUpdate.Image = ((System.Drawing.Image)(resources.GetObject("btUpdate.Image")));
            this.btUpdate.Location = new System.Drawing.Point(356, 0);
            this.btUpdate.Name = "btUpdate";
            this.btUpdate.Size = new System.Drawing.Size(29, 29);
            this.btUpdate.TabIndex = 2;
            this.btUpdate.UseVisualStyleBackColor = true;
            this.btUpdate.Click += new System.EventHandler(this.BTUpdate_Click);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.cbDevice);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel5.Location = new System.Drawing.Point(66, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(290, 29);
            this.panel5.TabIndex = 1;
            // 
            // cbDevice
            // 
            this.cbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cbDevice.FormattingEnabled = true;
            this.cbDevice.Location = new System.Drawing.Point(6, 4);
            this.cbDevice.Name = "cbDevice";
            this.cbDevice.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cbDevice.Size = new System.Drawing.Size(278, 21);
            this.cbDevice.TabIndex = 0;
            this.cbDevice.TabStop = false;
            this.cbDevice.SelectedIndexChanged += new System.EventHandler(this.CBDevice_SelectedIndexChanged);
            this.cbDevice.TextChanged += new System.EventHandler(this.CBDevice_TextChanged);
            // 
            // btLog
            // 
            this.btLog.Dock = System.Windows.Forms.DockStyle.Right;
            this.btLog.Location = new System.Drawing.Point(609, 0);
            this.btLog.Name = "btLog";
            this.btLog.Size = new System.Drawing.Size(75, 29);
            this.btLog.TabIndex = 4;
            this.btLog.Text = "Log On/Off";
            this.btLog.UseVisualStyleBackColor = true;
            this.btLog.Visible = false;
            // 
            // btStartTest
            // 
            this.btStartTest.Dock = System.Windows.Forms.DockStyle.Left;
            this.btStartTest.Location = new System.Drawing.Point(0, 0);
            this.btStartTest.Name = "btStartTest";
            this.btStartTest.Size = new System.Drawing.Size(66, 29);
            this.btStartTest.TabIndex = 0;
            this.btStartTest.Text = "Start";
            this.btStartTest.UseVisualStyleBackColor = true;
            this.btStartTest.Click += new System.EventHandler(this.BTStartTest_Click);
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 10;
            this.timer.Tick += new System.EventHandler(this.Timer_Tick);
            // 
            // menu1
            // 
            this.menu1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.menu1.Location = new System.Drawing.Point(0, 0);
            this.menu1.Name = "menu1";
            this.menu1.Size = new System.Drawing.Size(684, 460);
            this.menu1.TabIndex = 0;
            // 
            // bindingSource1
            // 
            this.bindingSource1.DataSource = typeof(NorreTo.LocaleForm1);
            // 
            // Form1
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 511);
            this.Controls.Add(this.menu1);
            this.Controls.Add(this.panelCfg);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "XXXTest";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.Move += new System.EventHandler(this.Form1_Resize);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panelCfg.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private Controls.Menu menu1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lStatus;
        private System.Windows.Forms.Panel panelCfg;
        private System.Windows.Forms.Button btUpdate;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.ComboBox cbDevice;
        private System.Windows.Forms.Button btLog;
        private System.Windows.Forms.Button btStartTest;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Button btToggleFullscreen;
        private System.Windows.Forms.Button btCfg;
        private System.Windows.Forms.BindingSource bindingSource1;
        private System.Windows.Forms.Button btCSDCfg;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
    }
}
