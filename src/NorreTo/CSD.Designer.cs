namespace NorreTo
{
    partial class CSD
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btConnect = new System.Windows.Forms.Button();
            this.btDisconnect = new System.Windows.Forms.Button();
            this.tbLog = new System.Windows.Forms.TextBox();
            this.tbPhone = new System.Windows.Forms.TextBox();
            this.lbPhone = new System.Windows.Forms.Label();
            this.btClearLog = new System.Windows.Forms.Button();
            this.lbRxTimeout = new System.Windows.Forms.Label();
            this.tbRxTimeout = new System.Windows.Forms.TextBox();
            this.lbModbusTimeout = new System.Windows.Forms.Label();
            this.tbModbusTimeout = new System.Windows.Forms.TextBox();
            this.lbCOMAddr = new System.Windows.Forms.Label();
            this.udCOMAddr = new System.Windows.Forms.NumericUpDown();
            this.lbCOM = new System.Windows.Forms.Label();
            this.lbCOMSpeed = new System.Windows.Forms.Label();
            this.lbCOMParity = new System.Windows.Forms.Label();
            this.udCOM = new System.Windows.Forms.DomainUpDown();
            this.cbCOMSpeed = new System.Windows.Forms.ComboBox();
            this.cbCOMParity = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.udCOMAddr)).BeginInit();
            this.SuspendLayout();
            // 
            // btConnect
            // 
            this.btConnect.Location = new System.Drawing.Point(8, 493);
            this.btConnect.Name = "btConnect";
            this.btConnect.Size = new System.Drawing.Size(148, 33);
            this.btConnect.TabIndex = 0;
            this.btConnect.Text = "Connect";
            this.btConnect.UseVisualStyleBackColor = true;
            this.btConnect.Click += new System.EventHandler(this.BtConnect_Click);
            // 
            // btDisconnect
            // 
            this.btDisconnect.Enabled = false;
            this.btDisconnect.Location = new System.Drawing.Point(162, 493);
            this.btDisconnect.Name = "btDisconnect";
            this.btDisconnect.Size = new System.Drawing.Size(148, 33);
            this.btDisconnect.TabIndex = 1;
            this.btDisconnect.Text = "Disconnect";
            this.btDisconnect.UseVisualStyleBackColor = true;
            this.btDisconnect.Click += new System.EventHandler(this.BtDisconnect_Click);
            // 
            // tbLog
            // 
            this.tbLog.Location = new System.Drawing.Point(8, 8);
            this.tbLog.Multiline = true;
            this.tbLog.Name = "tbLog";
            this.tbLog.ReadOnly = true;
            this.tbLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbLog.Size = new System.Drawing.Size(456, 295);
            this.tbLog.TabIndex = 4;
            this.tbLog.WordWrap = false;
            // 
            // tbPhone
            // 
            this.tbPhone.Location = new System.Drawing.Point(227, 389);
            this.tbPhone.Name = "tbPhone";
            this.tbPhone.Size = new System.Drawing.Size(237, 20);
            this.tbPhone.TabIndex = 5;
            this.tbPhone.Text = "+70001234567";
            // 
            // lbPhone
            // 
            this.lbPhone.AutoSize = true;
            this.lbPhone.Location = new System.Drawing.Point(12, 392);
            this.lbPhone.Name = "lbPhone";
            this.lbPhone.Size = new System.Drawing.Size(38, 13);
            this.lbPhone.TabIndex = 6;
            this.lbPhone.Text = "Phone";
            // 
            // btClearLog
            // 
            this.btClearLog.Location = new System.Drawing.Point(316, 493);
            this.btClearLog.Name = "btClearLog";
            this.btClearLog.Size = new System.Drawing.Size(148, 33);
            this.btClearLog.TabIndex = 9;
            this.btClearLog.Text = "Clear log";
            this.btClearLog.UseVisualStyleBackColor = true;
            this.btClearLog.Click += new System.EventHandler(this.BtClearLog_Click);
            // 
            // lbRxTimeout
            // 
            this.lbRxTimeout.AutoSize = true;
            this.lbRxTimeout.Location = new System.Drawing.Point(12, 444);
            this.lbRxTimeout.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
            this.lbRxTimeout.Name = "lbRxTimeout";
            this.lbRxTimeout.Size = new System.Drawing.Size(127, 13);
            this.lbRxTimeout.TabIndex = 19;
            this.lbRxTimeout.Text = "Additional RX timeout, ms";
            // 
            // tbRxTimeout
            // 
            this.tbRxTimeout.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tbRxTimeout.Location = new System.Drawing.Point(227, 441);
            this.tbRxTimeout.Name = "tbRxTimeout";
            this.tbRxTimeout.Size = new System.Drawing.Size(237, 20);
            this.tbRxTimeout.TabIndex = 20;
            this.tbRxTimeout.Text = "0";
            // 
            // lbModbusTimeout
            // 
            this.lbModbusTimeout.AutoSize = true;
            this.lbModbusTimeout.Location = new System.Drawing.Point(12, 470);
            this.lbModbusTimeout.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
            this.lbModbusTimeout.Name = "lbModbusTimeout";
            this.lbModbusTimeout.Size = new System.Drawing.Size(150, 13);
            this.lbModbusTimeout.TabIndex = 21;
            this.lbModbusTimeout.Text = "Additional Modbus timeout, ms";
            // 
            // tbModbusTimeout
            // 
            this.tbModbusTimeout.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tbModbusTimeout.Location = new System.Drawing.Point(227, 467);
            this.tbModbusTimeout.Name = "tbModbusTimeout";
            this.tbModbusTimeout.Size = new System.Drawing.Size(237, 20);
            this.tbModbusTimeout.TabIndex = 22;
            this.tbModbusTimeout.Text = "0";
            // 
            // lbCOMAddr
            // 
            this.lbCOMAddr.AutoSize = true;
            this.lbCOMAddr.Location = new System.Drawing.Point(12, 417);
            this.lbCOMAddr.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
            this.lbCOMAddr.Name = "lbCOMAddr";
            this.lbCOMAddr.Size = new System.Drawing.Size(45, 13);
            this.lbCOMAddr.TabIndex = 23;
            this.lbCOMAddr.Text = "Address";
            this.lbCOMAddr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // udCOMAddr
            // 
            this.udCOMAddr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.udCOMAddr.Location = new System.Drawing.Point(227, 415);
            this.udCOMAddr.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
            this.udCOMAddr.Name = "udCOMAddr";
            this.udCOMAddr.Size = new System.Drawing.Size(237, 20);
            this.udCOMAddr.TabIndex = 24;
            this.udCOMAddr.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lbCOM
            // 
            this.lbCOM.AutoSize = true;
            this.lbCOM.Location = new System.Drawing.Point(12, 311);
            this.lbCOM.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
            this.lbCOM.Name = "lbCOM";
            this.lbCOM.Size = new System.Drawing.Size(26, 13);
            this.lbCOM.TabIndex = 25;
            this.lbCOM.Text = "Port";
            this.lbCOM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbCOMSpeed
            // 
            this.lbCOMSpeed.AutoSize = true;
            this.lbCOMSpeed.Location = new System.Drawing.Point(12, 338);
            this.lbCOMSpeed.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
            this.lbCOMSpeed.Name = "lbCOMSpeed";
            this.lbCOMSpeed.Size = new System.Drawing.Size(38, 13);
            this.lbCOMSpeed.TabIndex = 26;
            this.lbCOMSpeed.Text = "Speed";
            this.lbCOMSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbCOMParity
            // 
            this.lbCOMParity.AutoSize = true;
            this.lbCOMParity.Location = new System.Drawing.Point(12, 365);
            this.lbCOMParity.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
            this.lbCOMParity.Name = "lbCOMParity";
            this.lbCOMParity.Size = new System.Drawing.Size(33, 13);
            this.lbCOMParity.TabIndex = 27;
            this.lbCOMParity.Text = "Parity";
            this.lbCOMParity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // udCOM
            // 
            this.udCOM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.udCOM.Location = new System.Drawing.Point(227, 309);
            this.udCOM.Name = "udCOM";
            this.udCOM.Size = new System.Drawing.Size(237, 20);
            this.udCOM.TabIndex = 28;
            this.udCOM.Text = "COM1";
            this.udCOM.TextChanged += new System.EventHandler(this.UdCOM_TextChanged);
            // 
            // cbCOMSpeed
            // 
            this.cbCOMSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCOMSpeed.FormattingEnabled = true;
            this.cbCOMSpeed.Items.AddRange(new object[] {
            "115200",
            "57600",
            "38400",
            "19200",
            "9600",
            "4800",
            "2400",
            "1200"});
            this.cbCOMSpeed.Location = new System.Drawing.Point(227, 335);
            this.cbCOMSpeed.Name = "cbCOMSpeed";
            this.cbCOMSpeed.Size = new System.Drawing.Size(237, 21);
            this.cbCOMSpeed.TabIndex = 29;
            // 
            // cbCOMParity
            // 
            this.cbCOMParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCOMParity.FormattingEnabled = true;
            this.cbCOMParity.Items.AddRange(new object[] {
            "None",
            "Even",
            "Odd"});
            this.cbCOMParity.Location = new System.Drawing.Point(227, 362);
            this.cbCOMParity.Name = "cbCOMParity";
            this.cbCOMParity.Size = new System.Drawing.Size(237, 21);
            this.cbCOMParity.TabIndex = 30;
            // 
            // CSD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(471, 534);
            this.Controls.Add(this.cbCOMParity);
            this.Controls.Add(this.cbCOMSpeed);
            this.Controls.Add(this.udCOM);
            this.Controls.Add(this.lbCOMParity);
            this.Controls.Add(this.lbCOMSpeed);
            this.Controls.Add(this.lbCOM);
            this.Controls.Add(this.udCOMAddr);
            this.Controls.Add(this.lbCOMAddr);
            this.Controls.Add(this.tbModbusTimeout);
            this.Controls.Add(this.lbModbusTimeout);
            this.Controls.Add(this.tbRxTimeout);
            this.Controls.Add(this.lbRxTimeout);
            this.Controls.Add(this.btClearLog);
            this.Controls.Add(this.lbPhone);
            this.Controls.Add(this.tbPhone);
            this.Controls.Add(this.tbLog);
            this.Controls.Add(this.btDisconnect);
            this.Controls.Add(this.btConnect);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CSD";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CSD";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CSD_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.udCOMAddr)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btConnect;
        private System.Windows.Forms.Button btDisconnect;
        private System.Windows.Forms.TextBox tbLog;
        private System.Windows.Forms.TextBox tbPhone;
        private System.Windows.Forms.Label lbPhone;
        private System.Windows.Forms.Button btClearLog;
        private System.Windows.Forms.Label lbRxTimeout;
        private System.Windows.Forms.TextBox tbRxTimeout;
        private System.Windows.Forms.Label lbModbusTimeout;
        private System.Windows.Forms.TextBox tbModbusTimeout;
        private System.Windows.Forms.Label lbCOMAddr;
        private System.Windows.Forms.NumericUpDown udCOMAddr;
        private System.Windows.Forms.Label lbCOM;
        private System.Windows.Forms.Label lbCOMSpeed;
        private System.Windows.Forms.Label lbCOMParity;
        private System.Windows.Forms.DomainUpDown udCOM;
        private System.Windows.Forms.ComboBox cbCOMSpeed;
        private System.Windows.Forms.ComboBox cbCOMParity;
    }
}
