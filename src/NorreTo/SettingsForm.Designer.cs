namespace NorreTo
{
    partial class SettingsForm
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
            this.gbConnection = new System.Windows.Forms.GroupBox();
            this.lbInterface = new System.Windows.Forms.Label();
            this.rbUSB = new System.Windows.Forms.RadioButton();
            this.rbTCP = new System.Windows.Forms.RadioButton();
            this.rbCOM = new System.Windows.Forms.RadioButton();
            this.panelTCP = new System.Windows.Forms.Panel();
            this.cbAutoscan = new System.Windows.Forms.CheckBox();
            this.lbIP = new System.Windows.Forms.Label();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.lbNetworkInterface = new System.Windows.Forms.Label();
            this.cbNetworkInterface = new System.Windows.Forms.ComboBox();
            this.lbNetworkConnectionType = new System.Windows.Forms.Label();
            this.cbEthConnectType = new System.Windows.Forms.ComboBox();
            this.panelCOM = new System.Windows.Forms.Panel();
            this.lbCOM = new System.Windows.Forms.Label();
            this.cbCOM = new System.Windows.Forms.ComboBox();
            this.lbCOMSpeed = new System.Windows.Forms.Label();
            this.cbCOMSpeed = new System.Windows.Forms.ComboBox();
            this.lbCOMParity = new System.Windows.Forms.Label();
            this.cbCOMParity = new System.Windows.Forms.ComboBox();
            this.lbCOMAddr = new System.Windows.Forms.Label();
            this.udCOMAddr = new System.Windows.Forms.NumericUpDown();
            this.cbCsd = new System.Windows.Forms.CheckBox();
            this.lbRxTimeout = new System.Windows.Forms.Label();
            this.udRxTimeout = new System.Windows.Forms.NumericUpDown();
            this.lbModbusTimeout = new System.Windows.Forms.Label();
            this.udModbusTimeout = new System.Windows.Forms.NumericUpDown();
            this.gbAuthorization = new System.Windows.Forms.GroupBox();
            this.lbAccessLevel = new System.Windows.Forms.Label();
            this.cbAccessLevel = new System.Windows.Forms.ComboBox();
            this.lbPass = new System.Windows.Forms.Label();
            this.tbPass = new System.Windows.Forms.TextBox();
            this.gbRegional = new System.Windows.Forms.GroupBox();
            this.lbLanguage = new System.Windows.Forms.Label();
            this.cbLanguage = new System.Windows.Forms.ComboBox();
            this.lbRestart = new System.Windows.Forms.Label();
            this.lbTimeZone = new System.Windows.Forms.Label();
            this.cbTimeZone = new System.Windows.Forms.ComboBox();
            this.gbMeasurements = new System.Windows.Forms.GroupBox();
            this.cbUnitsOverride = new System.Windows.Forms.CheckBox();
            this.lbVoltage = new System.Windows.Forms.Label();
            this.udKU = new System.Windows.Forms.NumericUpDown();
            this.cbUnitsU = new System.Windows.Forms.ComboBox();
            this.lbCurrent = new System.Windows.Forms.Label();
            this.udKI = new System.Windows.Forms.NumericUpDown();
            this.cbUnitsI = new System.Windows.Forms.ComboBox();
            this.lbPower = new System.Windows.Forms.Label();
            this.cbAutoUnitsP = new System.Windows.Forms.CheckBox();
            this.cbUnitsP = new System.Windows.Forms.ComboBox();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.udCOMAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udRxTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udModbusTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKU)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKI)).BeginInit();
            this.gbConnection.SuspendLayout();
            this.panelTCP.SuspendLayout();
            this.panelCOM.SuspendLayout();
            this.gbAuthorization.SuspendLayout();
            this.gbRegional.SuspendLayout();
            this.gbMeasurements.SuspendLayout();
            this.SuspendLayout();

            this.gbConnection.Controls.Add(this.lbInterface);
            this.gbConnection.Controls.Add(this.rbUSB);
            this.gbConnection.Controls.Add(this.rbTCP);
            this.gbConnection.Controls.Add(this.rbCOM);
            this.gbConnection.Controls.Add(this.panelTCP);
            this.gbConnection.Controls.Add(this.panelCOM);
            this.gbConnection.Controls.Add(this.lbRxTimeout);
            this.gbConnection.Controls.Add(this.udRxTimeout);
            this.gbConnection.Controls.Add(this.lbModbusTimeout);
            this.gbConnection.Controls.Add(this.udModbusTimeout);
            this.gbConnection.Location = new System.Drawing.Point(8, 8);
            this.gbConnection.Name = "gbConnection";
            this.gbConnection.Size = new System.Drawing.Size(504, 248);
            this.gbConnection.TabStop = false;
            this.gbConnection.Text = "Connection";

            this.lbInterface.AutoSize = true;
            this.lbInterface.Location = new System.Drawing.Point(12, 22);
            this.lbInterface.Name = "lbInterface";
            this.lbInterface.Text = "Interface";

            this.rbUSB.Location = new System.Drawing.Point(240, 20);
            this.rbUSB.Name = "rbUSB";
            this.rbUSB.Size = new System.Drawing.Size(60, 17);
            this.rbUSB.Text = "USB";
            this.rbUSB.CheckedChanged += new System.EventHandler(this.UpdateControls);

            this.rbTCP.Location = new System.Drawing.Point(302, 20);
            this.rbTCP.Name = "rbTCP";
            this.rbTCP.Size = new System.Drawing.Size(70, 17);
            this.rbTCP.Text = "TCP/IP";
            this.rbTCP.CheckedChanged += new System.EventHandler(this.UpdateControls);

            this.rbCOM.Location = new System.Drawing.Point(374, 20);
            this.rbCOM.Name = "rbCOM";
            this.rbCOM.Size = new System.Drawing.Size(116, 17);
            this.rbCOM.Text = "COM Port";
            this.rbCOM.CheckedChanged += new System.EventHandler(this.UpdateControls);

            this.panelTCP.Controls.Add(this.cbAutoscan);
            this.panelTCP.Controls.Add(this.lbIP);
            this.panelTCP.Controls.Add(this.tbIP);
            this.panelTCP.Controls.Add(this.lbNetworkInterface);
            this.panelTCP.Controls.Add(this.cbNetworkInterface);
            this.panelTCP.Controls.Add(this.lbNetworkConnectionType);
            this.panelTCP.Controls.Add(this.cbEthConnectType);
            this.panelTCP.Location = new System.Drawing.Point(6, 42);
            this.panelTCP.Name = "panelTCP";
            this.panelTCP.Size = new System.Drawing.Size(492, 140);

            this.cbAutoscan.Location = new System.Drawing.Point(6, 6);
            this.cbAutoscan.Name = "cbAutoscan";
            this.cbAutoscan.Size = new System.Drawing.Size(480, 17);
            this.cbAutoscan.Text = "Network discovery";
            this.cbAutoscan.CheckedChanged += new System.EventHandler(this.UpdateControls);

            this.lbIP.AutoSize = true;
            this.lbIP.Location = new System.Drawing.Point(6, 33);
            this.lbIP.Name = "lbIP";
            this.lbIP.Text = "Address";

            this.tbIP.Location = new System.Drawing.Point(234, 30);
            this.tbIP.Name = "tbIP";
            this.tbIP.Size = new System.Drawing.Size(250, 20);

            this.lbNetworkInterface.AutoSize = true;
            this.lbNetworkInterface.Location = new System.Drawing.Point(6, 60);
            this.lbNetworkInterface.Name = "lbNetworkInterface";
            this.lbNetworkInterface.Text = "Network connection";

            this.cbNetworkInterface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNetworkInterface.Location = new System.Drawing.Point(234, 57);
            this.cbNetworkInterface.Name = "cbNetworkInterface";
            this.cbNetworkInterface.Size = new System.Drawing.Size(250, 21);

            this.lbNetworkConnectionType.AutoSize = true;
            this.lbNetworkConnectionType.Location = new System.Drawing.Point(6, 87);
            this.lbNetworkConnectionType.Name = "lbNetworkConnectionType";
            this.lbNetworkConnectionType.Text = "Connection type";

            this.cbEthConnectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEthConnectType.Location = new System.Drawing.Point(234, 84);
            this.cbEthConnectType.Name = "cbEthConnectType";
            this.cbEthConnectType.Size = new System.Drawing.Size(250, 21);

            this.panelCOM.Controls.Add(this.lbCOM);
            this.panelCOM.Controls.Add(this.cbCOM);
            this.panelCOM.Controls.Add(this.lbCOMSpeed);
            this.panelCOM.Controls.Add(this.cbCOMSpeed);
            this.panelCOM.Controls.Add(this.lbCOMParity);
            this.panelCOM.Controls.Add(this.cbCOMParity);
            this.panelCOM.Controls.Add(this.lbCOMAddr);
            this.panelCOM.Controls.Add(this.udCOMAddr);
            this.panelCOM.Controls.Add(this.cbCsd);
            this.panelCOM.Location = new System.Drawing.Point(6, 42);
            this.panelCOM.Name = "panelCOM";
            this.panelCOM.Size = new System.Drawing.Size(492, 140);

            this.lbCOM.AutoSize = true;
            this.lbCOM.Location = new System.Drawing.Point(6, 9);
            this.lbCOM.Name = "lbCOM";
            this.lbCOM.Text = "Port";

            this.cbCOM.Location = new System.Drawing.Point(234, 6);
            this.cbCOM.Name = "cbCOM";
            this.cbCOM.Size = new System.Drawing.Size(250, 21);

            this.lbCOMSpeed.AutoSize = true;
            this.lbCOMSpeed.Location = new System.Drawing.Point(6, 36);
            this.lbCOMSpeed.Name = "lbCOMSpeed";
            this.lbCOMSpeed.Text = "Speed";

            this.cbCOMSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCOMSpeed.Items.AddRange(new object[] {
            "115200",
            "57600",
            "38400",
            "19200",
            "9600",
            "4800",
            "2400",
            "1200"});
            this.cbCOMSpeed.Location = new System.Drawing.Point(234, 33);
            this.cbCOMSpeed.Name = "cbCOMSpeed";
            this.cbCOMSpeed.Size = new System.Drawing.Size(250, 21);

            this.lbCOMParity.AutoSize = true;
            this.lbCOMParity.Location = new System.Drawing.Point(6, 63);
            this.lbCOMParity.Name = "lbCOMParity";
            this.lbCOMParity.Text = "Parity";

            this.cbCOMParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCOMParity.Items.AddRange(new object[] {
            "None",
            "Even",
            "Odd"});
            this.cbCOMParity.Location = new System.Drawing.Point(234, 60);
            this.cbCOMParity.Name = "cbCOMParity";
            this.cbCOMParity.Size = new System.Drawing.Size(250, 21);

            this.lbCOMAddr.AutoSize = true;
            this.lbCOMAddr.Location = new System.Drawing.Point(6, 89);
            this.lbCOMAddr.Name = "lbCOMAddr";
            this.lbCOMAddr.Text = "Address";

            this.udCOMAddr.Maximum = new decimal(new int[] { 254, 0, 0, 0 });
            this.udCOMAddr.Location = new System.Drawing.Point(234, 87);
            this.udCOMAddr.Name = "udCOMAddr";
            this.udCOMAddr.Size = new System.Drawing.Size(250, 20);

            this.cbCsd.Location = new System.Drawing.Point(6, 114);
            this.cbCsd.Name = "cbCsd";
            this.cbCsd.Size = new System.Drawing.Size(480, 17);
            this.cbCsd.Text = "Modem connection (CSD)";

            this.lbRxTimeout.AutoSize = true;
            this.lbRxTimeout.Location = new System.Drawing.Point(12, 192);
            this.lbRxTimeout.Name = "lbRxTimeout";
            this.lbRxTimeout.Text = "Additional receive timeout, ms";

            this.udRxTimeout.Maximum = new decimal(new int[] { 60000, 0, 0, 0 });
            this.udRxTimeout.Location = new System.Drawing.Point(240, 190);
            this.udRxTimeout.Name = "udRxTimeout";
            this.udRxTimeout.Size = new System.Drawing.Size(250, 20);

            this.lbModbusTimeout.AutoSize = true;
            this.lbModbusTimeout.Location = new System.Drawing.Point(12, 218);
            this.lbModbusTimeout.Name = "lbModbusTimeout";
            this.lbModbusTimeout.Text = "Additional modbus timeout, ms";

            this.udModbusTimeout.Maximum = new decimal(new int[] { 60000, 0, 0, 0 });
            this.udModbusTimeout.Location = new System.Drawing.Point(240, 216);
            this.udModbusTimeout.Name = "udModbusTimeout";
            this.udModbusTimeout.Size = new System.Drawing.Size(250, 20);

            this.gbAuthorization.Controls.Add(this.lbAccessLevel);
            this.gbAuthorization.Controls.Add(this.cbAccessLevel);
            this.gbAuthorization.Controls.Add(this.lbPass);
            this.gbAuthorization.Controls.Add(this.tbPass);
            this.gbAuthorization.Location = new System.Drawing.Point(8, 262);
            this.gbAuthorization.Name = "gbAuthorization";
            this.gbAuthorization.Size = new System.Drawing.Size(504, 76);
            this.gbAuthorization.TabStop = false;
            this.gbAuthorization.Text = "Authorization";

            this.lbAccessLevel.AutoSize = true;
            this.lbAccessLevel.Location = new System.Drawing.Point(12, 22);
            this.lbAccessLevel.Name = "lbAccessLevel";
            this.lbAccessLevel.Text = "Access level";

            this.cbAccessLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAccessLevel.Location = new System.Drawing.Point(240, 19);
            this.cbAccessLevel.Name = "cbAccessLevel";
            this.cbAccessLevel.Size = new System.Drawing.Size(250, 21);

            this.lbPass.AutoSize = true;
            this.lbPass.Location = new System.Drawing.Point(12, 49);
            this.lbPass.Name = "lbPass";
            this.lbPass.Text = "Password";

            this.tbPass.PasswordChar = '•';
            this.tbPass.Location = new System.Drawing.Point(240, 46);
            this.tbPass.Name = "tbPass";
            this.tbPass.Size = new System.Drawing.Size(250, 20);

            this.gbRegional.Controls.Add(this.lbLanguage);
            this.gbRegional.Controls.Add(this.cbLanguage);
            this.gbRegional.Controls.Add(this.lbRestart);
            this.gbRegional.Controls.Add(this.lbTimeZone);
            this.gbRegional.Controls.Add(this.cbTimeZone);
            this.gbRegional.Location = new System.Drawing.Point(8, 344);
            this.gbRegional.Name = "gbRegional";
            this.gbRegional.Size = new System.Drawing.Size(504, 76);
            this.gbRegional.TabStop = false;
            this.gbRegional.Text = "Regional settings";

            this.lbLanguage.AutoSize = true;
            this.lbLanguage.Location = new System.Drawing.Point(12, 22);
            this.lbLanguage.Name = "lbLanguage";
            this.lbLanguage.Text = "Language";

            this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLanguage.Location = new System.Drawing.Point(240, 19);
            this.cbLanguage.Name = "cbLanguage";
            this.cbLanguage.Size = new System.Drawing.Size(110, 21);
            this.cbLanguage.SelectedIndexChanged += new System.EventHandler(this.UpdateControls);

            this.lbRestart.AutoSize = true;
            this.lbRestart.Location = new System.Drawing.Point(356, 22);
            this.lbRestart.Name = "lbRestart";
            this.lbRestart.Text = "(restart required)";

            this.lbTimeZone.AutoSize = true;
            this.lbTimeZone.Location = new System.Drawing.Point(12, 49);
            this.lbTimeZone.Name = "lbTimeZone";
            this.lbTimeZone.Text = "Time Zone";

            this.cbTimeZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTimeZone.Location = new System.Drawing.Point(240, 46);
            this.cbTimeZone.Name = "cbTimeZone";
            this.cbTimeZone.Size = new System.Drawing.Size(250, 21);

            this.gbMeasurements.Controls.Add(this.cbUnitsOverride);
            this.gbMeasurements.Controls.Add(this.lbVoltage);
            this.gbMeasurements.Controls.Add(this.udKU);
            this.gbMeasurements.Controls.Add(this.cbUnitsU);
            this.gbMeasurements.Controls.Add(this.lbCurrent);
            this.gbMeasurements.Controls.Add(this.udKI);
            this.gbMeasurements.Controls.Add(this.cbUnitsI);
            this.gbMeasurements.Controls.Add(this.lbPower);
            this.gbMeasurements.Controls.Add(this.cbAutoUnitsP);
            this.gbMeasurements.Controls.Add(this.cbUnitsP);
            this.gbMeasurements.Location = new System.Drawing.Point(8, 426);
            this.gbMeasurements.Name = "gbMeasurements";
            this.gbMeasurements.Size = new System.Drawing.Size(504, 130);
            this.gbMeasurements.TabStop = false;
            this.gbMeasurements.Text = "Measurements";

            this.cbUnitsOverride.Location = new System.Drawing.Point(12, 20);
            this.cbUnitsOverride.Name = "cbUnitsOverride";
            this.cbUnitsOverride.Size = new System.Drawing.Size(480, 17);
            this.cbUnitsOverride.Text = "Override transformation ratio and units";
            this.cbUnitsOverride.CheckedChanged += new System.EventHandler(this.UpdateControls);

            this.lbVoltage.AutoSize = true;
            this.lbVoltage.Location = new System.Drawing.Point(12, 47);
            this.lbVoltage.Name = "lbVoltage";
            this.lbVoltage.Text = "Voltage";

            this.udKU.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.udKU.DecimalPlaces = 3;
            this.udKU.Location = new System.Drawing.Point(240, 45);
            this.udKU.Name = "udKU";
            this.udKU.Size = new System.Drawing.Size(120, 20);

            this.cbUnitsU.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnitsU.Location = new System.Drawing.Point(366, 44);
            this.cbUnitsU.Name = "cbUnitsU";
            this.cbUnitsU.Size = new System.Drawing.Size(124, 21);
            this.cbUnitsU.SelectedIndexChanged += new System.EventHandler(this.UpdateControls);

            this.lbCurrent.AutoSize = true;
            this.lbCurrent.Location = new System.Drawing.Point(12, 74);
            this.lbCurrent.Name = "lbCurrent";
            this.lbCurrent.Text = "Current";

            this.udKI.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.udKI.DecimalPlaces = 3;
            this.udKI.Location = new System.Drawing.Point(240, 72);
            this.udKI.Name = "udKI";
            this.udKI.Size = new System.Drawing.Size(120, 20);

            this.cbUnitsI.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnitsI.Location = new System.Drawing.Point(366, 71);
            this.cbUnitsI.Name = "cbUnitsI";
            this.cbUnitsI.Size = new System.Drawing.Size(124, 21);
            this.cbUnitsI.SelectedIndexChanged += new System.EventHandler(this.UpdateControls);

            this.lbPower.AutoSize = true;
            this.lbPower.Location = new System.Drawing.Point(12, 101);
            this.lbPower.Name = "lbPower";
            this.lbPower.Text = "Power";

            this.cbAutoUnitsP.Location = new System.Drawing.Point(240, 100);
            this.cbAutoUnitsP.Name = "cbAutoUnitsP";
            this.cbAutoUnitsP.Size = new System.Drawing.Size(120, 17);
            this.cbAutoUnitsP.Text = "Auto";
            this.cbAutoUnitsP.CheckedChanged += new System.EventHandler(this.UpdateControls);

            this.cbUnitsP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbUnitsP.Location = new System.Drawing.Point(366, 98);
            this.cbUnitsP.Name = "cbUnitsP";
            this.cbUnitsP.Size = new System.Drawing.Size(124, 21);

            this.btOK.Location = new System.Drawing.Point(316, 564);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(95, 27);
            this.btOK.Text = "OK";
            this.btOK.Click += new System.EventHandler(this.BtOK_Click);

            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(417, 564);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(95, 27);
            this.btCancel.Text = "Cancel";

            this.AcceptButton = this.btOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(520, 599);
            this.Controls.Add(this.gbConnection);
            this.Controls.Add(this.gbAuthorization);
            this.Controls.Add(this.gbRegional);
            this.Controls.Add(this.gbMeasurements);
            this.Controls.Add(this.btOK);
            this.Controls.Add(this.btCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            ((System.ComponentModel.ISupportInitialize)(this.udCOMAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udRxTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udModbusTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKU)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udKI)).EndInit();
            this.gbConnection.ResumeLayout(false);
            this.gbConnection.PerformLayout();
            this.panelTCP.ResumeLayout(false);
            this.panelTCP.PerformLayout();
            this.panelCOM.ResumeLayout(false);
            this.panelCOM.PerformLayout();
            this.gbAuthorization.ResumeLayout(false);
            this.gbAuthorization.PerformLayout();
            this.gbRegional.ResumeLayout(false);
            this.gbRegional.PerformLayout();
            this.gbMeasurements.ResumeLayout(false);
            this.gbMeasurements.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox gbConnection;
        private System.Windows.Forms.Label lbInterface;
        private System.Windows.Forms.RadioButton rbUSB;
        private System.Windows.Forms.RadioButton rbTCP;
        private System.Windows.Forms.RadioButton rbCOM;
        private System.Windows.Forms.Panel panelTCP;
        private System.Windows.Forms.CheckBox cbAutoscan;
        private System.Windows.Forms.Label lbIP;
        private System.Windows.Forms.TextBox tbIP;
        private System.Windows.Forms.Label lbNetworkInterface;
        private System.Windows.Forms.ComboBox cbNetworkInterface;
        private System.Windows.Forms.Label lbNetworkConnectionType;
        private System.Windows.Forms.ComboBox cbEthConnectType;
        private System.Windows.Forms.Panel panelCOM;
        private System.Windows.Forms.Label lbCOM;
        private System.Windows.Forms.ComboBox cbCOM;
        private System.Windows.Forms.Label lbCOMSpeed;
        private System.Windows.Forms.ComboBox cbCOMSpeed;
        private System.Windows.Forms.Label lbCOMParity;
        private System.Windows.Forms.ComboBox cbCOMParity;
        private System.Windows.Forms.Label lbCOMAddr;
        private System.Windows.Forms.NumericUpDown udCOMAddr;
        private System.Windows.Forms.CheckBox cbCsd;
        private System.Windows.Forms.Label lbRxTimeout;
        private System.Windows.Forms.NumericUpDown udRxTimeout;
        private System.Windows.Forms.Label lbModbusTimeout;
        private System.Windows.Forms.NumericUpDown udModbusTimeout;
        private System.Windows.Forms.GroupBox gbAuthorization;
        private System.Windows.Forms.Label lbAccessLevel;
        private System.Windows.Forms.ComboBox cbAccessLevel;
        private System.Windows.Forms.Label lbPass;
        private System.Windows.Forms.TextBox tbPass;
        private System.Windows.Forms.GroupBox gbRegional;
        private System.Windows.Forms.Label lbLanguage;
        private System.Windows.Forms.ComboBox cbLanguage;
        private System.Windows.Forms.Label lbRestart;
        private System.Windows.Forms.Label lbTimeZone;
        private System.Windows.Forms.ComboBox cbTimeZone;
        private System.Windows.Forms.GroupBox gbMeasurements;
        private System.Windows.Forms.CheckBox cbUnitsOverride;
        private System.Windows.Forms.Label lbVoltage;
        private System.Windows.Forms.NumericUpDown udKU;
        private System.Windows.Forms.ComboBox cbUnitsU;
        private System.Windows.Forms.Label lbCurrent;
        private System.Windows.Forms.NumericUpDown udKI;
        private System.Windows.Forms.ComboBox cbUnitsI;
        private System.Windows.Forms.Label lbPower;
        private System.Windows.Forms.CheckBox cbAutoUnitsP;
        private System.Windows.Forms.ComboBox cbUnitsP;
        private System.Windows.Forms.Button btOK;
        private System.Windows.Forms.Button btCancel;
    }
}
