namespace NorreTo.Controls
{
	partial class HarmonicsBars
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
			this.gbGraphCfg = new System.Windows.Forms.GroupBox();
			this.panel4 = new System.Windows.Forms.Panel();
			this.rbAngleU = new System.Windows.Forms.RadioButton();
			this.rbAngleS = new System.Windows.Forms.RadioButton();
			this.lbAnglesView = new System.Windows.Forms.Label();
			this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
			this.panel3 = new System.Windows.Forms.Panel();
			this.cbVoltageRange = new System.Windows.Forms.ComboBox();
			this.lbNominalVoltage = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.rbPhase = new System.Windows.Forms.RadioButton();
			this.rbAmplitude = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rbCurrent = new System.Windows.Forms.RadioButton();
			this.rbVoltage = new System.Windows.Forms.RadioButton();
			this.panel5 = new System.Windows.Forms.Panel();
			this.cbLogMin = new System.Windows.Forms.ComboBox();
			this.lbLogMin = new System.Windows.Forms.Label();
			this.cblogarithmic = new System.Windows.Forms.CheckBox();
			this.panelCfg = new System.Windows.Forms.Panel();
			this.glChart1 = new GLChart.GLChart();
			this.gbGraphCfg.SuspendLayout();
			this.panel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
			this.panel3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panelCfg.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbGraphCfg
			// 
			this.gbGraphCfg.Controls.Add(this.panel4);
			this.gbGraphCfg.Controls.Add(this.panel3);
			this.gbGraphCfg.Controls.Add(this.panel2);
			this.gbGraphCfg.Controls.Add(this.panel1);
			this.gbGraphCfg.Controls.Add(this.panel5);
			this.gbGraphCfg.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "GbGraphCfg", true));
			this.gbGraphCfg.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbGraphCfg.Location = new System.Drawing.Point(0, 0);
			this.gbGraphCfg.Name = "gbGraphCfg";
			this.gbGraphCfg.Size = new System.Drawing.Size(538, 135);
			this.gbGraphCfg.TabIndex = 0;
			this.gbGraphCfg.TabStop = false;
			this.gbGraphCfg.Text = "Graph settigns";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.rbAngleU);
			this.panel4.Controls.Add(this.rbAngleS);
			this.panel4.Controls.Add(this.lbAnglesView);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel4.Location = new System.Drawing.Point(3, 112);
			this.panel4.Name = "panel4";
			this.panel4.Padding = new System.Windows.Forms.Padding(3);
			this.panel4.Size = new System.Drawing.Size(532, 24);
			this.panel4.TabIndex = 8;
			// 
			// rbAngleU
			// 
			this.rbAngleU.AutoSize = true;
			this.rbAngleU.Dock = System.Windows.Forms.DockStyle.Left;
			this.rbAngleU.Location = new System.Drawing.Point(184, 3);
			this.rbAngleU.Name = "rbAngleU";
			this.rbAngleU.Size = new System.Drawing.Size(52, 18);
			this.rbAngleU.TabIndex = 1;
			this.rbAngleU.Text = "0-360";
			this.rbAngleU.UseVisualStyleBackColor = true;
			this.rbAngleU.CheckedChanged += new System.EventHandler(this.RBAngleU_CheckedChanged);
			// 
			// rbAngleS
			// 
			this.rbAngleS.AutoSize = true;
			this.rbAngleS.Checked = true;
			this.rbAngleS.Dock = System.Windows.Forms.DockStyle.Left;
			this.rbAngleS.Location = new System.Drawing.Point(135, 3);
			this.rbAngleS.Name = "rbAngleS";
			this.rbAngleS.Size = new System.Drawing.Size(49, 18);
			this.rbAngleS.TabIndex = 2;
			this.rbAngleS.TabStop = true;
			this.rbAngleS.Text = "±180";
			this.rbAngleS.UseVisualStyleBackColor = true;
			// 
			// lbAnglesView
			// 
			this.lbAnglesView.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "LbAnglesView", true));
			this.lbAnglesView.Dock = System.Windows.Forms.DockStyle.Left;
			this.lbAnglesView.Location = new System.Drawing.Point(3, 3);
			this.lbAnglesView.Name = "lbAnglesView";
			this.lbAnglesView.Padding = new System.Windows.Forms.Padding(3);
			this.lbAnglesView.Size = new System.Drawing.Size(132, 18);
			this.lbAnglesView.TabIndex = 0;
			this.lbAnglesView.Text = "Angle view";
			// 
			// bindingSource1
			// 
			this.bindingSource1.DataSource = typeof(LocaleHarmonics);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.cbVoltageRange);
			this.panel3.Controls.Add(this.lbNominalVoltage);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Location = new System.Drawing.Point(3, 88);
			this.panel3.Name = "panel3";
			this.panel3.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.panel3.Size = new System.Drawing.Size(532, 24);
			this.panel3.TabIndex = 7;
			// 
			// cbVoltageRange
			// 
			this.cbVoltageRange.Dock = System.Windows.Forms.DockStyle.Left;
			this.cbVoltageRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbVoltageRange.FormattingEnabled = true;
			this.cbVoltageRange.Items.AddRange(new object[] {
			"---",
			"0,38",
			"6-25",
			"35",
			"110-220"});
			this.cbVoltageRange.Location = new System.Drawing.Point(135, 3);
			this.cbVoltageRange.Name = "cbVoltageRange";
			this.cbVoltageRange.Size = new System.Drawing.Size(146, 21);
			this.cbVoltageRange.TabIndex = 0;
			this.cbVoltageRange.SelectedIndexChanged += new System.EventHandler(this.CBVoltageRange_SelectedIndexChanged);
			// 
			// lbNominalVoltage
			// 
			this.lbNominalVoltage.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "LbNominalVoltage", true));
			this.lbNominalVoltage.Dock = System.Windows.Forms.DockStyle.Left;
			this.lbNominalVoltage.Location = new System.Drawing.Point(3, 3);
			this.lbNominalVoltage.Name = "lbNominalVoltage";
			this.lbNominalVoltage.Padding = new System.Windows.Forms.Padding(3);
			this.lbNominalVoltage.Size = new System.Drawing.Size(132, 21);
			this.lbNominalVoltage.TabIndex = 1;
			this.lbNominalVoltage.Text = "Nominal voltage, kV";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.rbPhase);
			this.panel2.Controls.Add(this.rbAmplitude);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(3, 64);
			this.panel2.Name = "panel2";
			this.panel2.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.panel2.Size = new System.Drawing.Size(532, 24);
			this.panel2.TabIndex = 6;
			// 
			// rbPhase
			// 
			this.rbPhase.AutoSize = true;
			this.rbPhase.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "RbPhases", true));
			this.rbPhase.Dock = System.Windows.Forms.DockStyle.Left;
			this.rbPhase.Location = new System.Drawing.Point(135, 3);
			this.rbPhase.Name = "rbPhase";
			this.rbPhase.Size = new System.Drawing.Size(60, 21);
			this.rbPhase.TabIndex = 4;
			this.rbPhase.Text = "Phases";
			this.rbPhase.UseVisualStyleBackColor = true;
			this.rbPhase.CheckedChanged += new System.EventHandler(this.RBPhase_CheckedChanged);
			// 
			// rbAmplitude
			// 
			this.rbAmplitude.Checked = true;
			this.rbAmplitude.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "RbAmplitudes", true));
			this.rbAmplitude.Dock = System.Windows.Forms.DockStyle.Left;
			this.rbAmplitude.Location = new System.Drawing.Point(3, 3);
			this.rbAmplitude.Name = "rbAmplitude";
			this.rbAmplitude.Size = new System.Drawing.Size(132, 21);
			this.rbAmplitude.TabIndex = 3;
			this.rbAmplitude.TabStop = true;
			this.rbAmplitude.Text = "Amplitudes";
			this.rbAmplitude.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.rbCurrent);
			this.panel1.Controls.Add(this.rbVoltage);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(3, 40);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.panel1.Size = new System.Drawing.Size(532, 24);
			this.panel1.TabIndex = 5;
			// 
			// rbCurrent
			// 
			this.rbCurrent.AutoSize = true;
			this.rbCurrent.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "RbCurrents", true));
			this.rbCurrent.Dock = System.Windows.Forms.DockStyle.Left;
			this.rbCurrent.Location = new System.Drawing.Point(135, 3);
			this.rbCurrent.Name = "rbCurrent";
			this.rbCurrent.Size = new System.Drawing.Size(64, 21);
			this.rbCurrent.TabIndex = 2;
			this.rbCurrent.Text = "Currents";
			this.rbCurrent.UseVisualStyleBackColor = true;
			this.rbCurrent.CheckedChanged += new System.EventHandler(this.RBCurrent_CheckedChanged);
			// 
			// rbVoltage
			// 
			this.rbVoltage.Checked = true;
			this.rbVoltage.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "RbVoltages", true));
			this.rbVoltage.Dock = System.Windows.Forms.DockStyle.Left;
			this.rbVoltage.Location = new System.Drawing.Point(3, 3);
			this.rbVoltage.Name = "rbVoltage";
			this.rbVoltage.Size = new System.Drawing.Size(132, 21);
			this.rbVoltage.TabIndex = 1;
			this.rbVoltage.TabStop = true;
			this.rbVoltage.Text = "Voltages";
			this.rbVoltage.UseVisualStyleBackColor = true;
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.cbLogMin);
			this.panel5.Controls.Add(this.lbLogMin);
			this.panel5.Controls.Add(this.cblogarithmic);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel5.Location = new System.Drawing.Point(3, 16);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(532, 24);
			this.panel5.TabIndex = 9;
			// 
			// cbLogMin
			// 
			this.cbLogMin.Dock = System.Windows.Forms.DockStyle.Left;
			this.cbLogMin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLogMin.FormattingEnabled = true;
			this.cbLogMin.Items.AddRange(new object[] {
			"1",
			"0.1",
			"0.01",
			"0.001",
			"0.0001"});
			this.cbLogMin.Location = new System.Drawing.Point(182, 0);
			this.cbLogMin.Name = "cbLogMin";
			this.cbLogMin.Size = new System.Drawing.Size(95, 21);
			this.cbLogMin.TabIndex = 2;
			this.cbLogMin.SelectedIndexChanged += new System.EventHandler(this.CBLogMin_SelectedIndexChanged);
			// 
			// lbLogMin
			// 
			this.lbLogMin.AutoSize = true;
			this.lbLogMin.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "LbLogMin", true));
			this.lbLogMin.Dock = System.Windows.Forms.DockStyle.Left;
			this.lbLogMin.Location = new System.Drawing.Point(108, 0);
			this.lbLogMin.Name = "lbLogMin";
			this.lbLogMin.Padding = new System.Windows.Forms.Padding(10, 3, 3, 3);
			this.lbLogMin.Size = new System.Drawing.Size(74, 19);
			this.lbLogMin.TabIndex = 1;
			this.lbLogMin.Text = "minimum, %";
			// 
			// cblogarithmic
			// 
			this.cblogarithmic.AutoSize = true;
			this.cblogarithmic.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource1, "CbLogView", true));
			this.cblogarithmic.Dock = System.Windows.Forms.DockStyle.Left;
			this.cblogarithmic.Location = new System.Drawing.Point(0, 0);
			this.cblogarithmic.Name = "cblogarithmic";
			this.cblogarithmic.Size = new System.Drawing.Size(108, 24);
			this.cblogarithmic.TabIndex = 0;
			this.cblogarithmic.Text = "Logarithmic scale";
			this.cblogarithmic.UseVisualStyleBackColor = true;
			this.cblogarithmic.CheckedChanged += new System.EventHandler(this.CBLlogarithmic_CheckedChanged);
			// 
			// panelCfg
			// 
			this.panelCfg.Controls.Add(this.gbGraphCfg);
			this.panelCfg.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelCfg.Location = new System.Drawing.Point(0, 0);
			this.panelCfg.Name = "panelCfg";
			this.panelCfg.Size = new System.Drawing.Size(538, 135);
			this.panelCfg.TabIndex = 7;
			this.panelCfg.Visible = false;
			// 
			// glChart1
			// 
			this.glChart1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.glChart1.Location = new System.Drawing.Point(0, 135);
			this.glChart1.Name = "glChart1";
			this.glChart1.Size = new System.Drawing.Size(538, 363);
			this.glChart1.TabIndex = 10;
			// 
			// HarmonicsBars
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.glChart1);
			this.Controls.Add(this.panelCfg);
			this.Name = "HarmonicsBars";
			this.Size = new System.Drawing.Size(538, 498);
			this.gbGraphCfg.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
			this.panel3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			this.panelCfg.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.GroupBox gbGraphCfg;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.ComboBox cbVoltageRange;
		private System.Windows.Forms.Label lbNominalVoltage;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton rbPhase;
		private System.Windows.Forms.RadioButton rbAmplitude;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton rbCurrent;
		private System.Windows.Forms.RadioButton rbVoltage;
		private System.Windows.Forms.CheckBox cblogarithmic;
		private System.Windows.Forms.Panel panelCfg;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.RadioButton rbAngleS;
		private System.Windows.Forms.RadioButton rbAngleU;
		private System.Windows.Forms.Label lbAnglesView;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Label lbLogMin;
		private System.Windows.Forms.ComboBox cbLogMin;
		private System.Windows.Forms.BindingSource bindingSource1;
		private GLChart.GLChart glChart1;
	}
}
