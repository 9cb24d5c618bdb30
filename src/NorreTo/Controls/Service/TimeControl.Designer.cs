namespace NorreTo.Controls.Service
{
    partial class TimeControl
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
            this.gbTimeCurrent = new System.Windows.Forms.GroupBox();
            this.lbNowDate = new System.Windows.Forms.Label();
            this.lbNowTime = new System.Windows.Forms.Label();
            this.lbNowShift = new System.Windows.Forms.Label();
            this.lbNowSyncCount = new System.Windows.Forms.Label();
            this.lbNowShiftTotal = new System.Windows.Forms.Label();
            this.lbNowDateValue = new System.Windows.Forms.Label();
            this.lbNowTimeValue = new System.Windows.Forms.Label();
            this.lbNowShiftValue = new System.Windows.Forms.Label();
            this.lbNowSyncCountValue = new System.Windows.Forms.Label();
            this.lbNowShiftTotalValue = new System.Windows.Forms.Label();
            this.lbTimeErr = new System.Windows.Forms.Label();
            this.gbTimeCurrent.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbTimeCurrent
            // 
            this.gbTimeCurrent.Controls.Add(this.lbNowDate);
            this.gbTimeCurrent.Controls.Add(this.lbNowTime);
            this.gbTimeCurrent.Controls.Add(this.lbNowShift);
            this.gbTimeCurrent.Controls.Add(this.lbNowSyncCount);
            this.gbTimeCurrent.Controls.Add(this.lbNowShiftTotal);
            this.gbTimeCurrent.Controls.Add(this.lbNowDateValue);
            this.gbTimeCurrent.Controls.Add(this.lbNowTimeValue);
            this.gbTimeCurrent.Controls.Add(this.lbNowShiftValue);
            this.gbTimeCurrent.Controls.Add(this.lbNowSyncCountValue);
            this.gbTimeCurrent.Controls.Add(this.lbNowShiftTotalValue);
            this.gbTimeCurrent.Controls.Add(this.lbTimeErr);
            this.gbTimeCurrent.Location = new System.Drawing.Point(8, 8);
            this.gbTimeCurrent.Name = "gbTimeCurrent";
            this.gbTimeCurrent.Size = new System.Drawing.Size(420, 156);
            this.gbTimeCurrent.TabIndex = 0;
            this.gbTimeCurrent.TabStop = false;
            this.gbTimeCurrent.Text = "Current time";
            // 
            // lbNowDate
            // 
            this.lbNowDate.AutoSize = true;
            this.lbNowDate.Location = new System.Drawing.Point(10, 22);
            this.lbNowDate.Name = "lbNowDate";
            this.lbNowDate.Text = "Date:";
            // 
            // lbNowTime
            // 
            this.lbNowTime.AutoSize = true;
            this.lbNowTime.Location = new System.Drawing.Point(10, 44);
            this.lbNowTime.Name = "lbNowTime";
            this.lbNowTime.Text = "Time:";
            // 
            // lbNowShift
            // 
            this.lbNowShift.AutoSize = true;
            this.lbNowShift.Location = new System.Drawing.Point(10, 66);
            this.lbNowShift.Name = "lbNowShift";
            this.lbNowShift.Text = "Offset, sec:";
            // 
            // lbNowSyncCount
            // 
            this.lbNowSyncCount.AutoSize = true;
            this.lbNowSyncCount.Location = new System.Drawing.Point(10, 88);
            this.lbNowSyncCount.Name = "lbNowSyncCount";
            this.lbNowSyncCount.Text = "Number of syncs for current day:";
            // 
            // lbNowShiftTotal
            // 
            this.lbNowShiftTotal.AutoSize = true;
            this.lbNowShiftTotal.Location = new System.Drawing.Point(10, 110);
            this.lbNowShiftTotal.Name = "lbNowShiftTotal";
            this.lbNowShiftTotal.Text = "Accumulated Offset, sec:";
            // 
            // lbNowDateValue
            // 
            this.lbNowDateValue.AutoSize = true;
            this.lbNowDateValue.Location = new System.Drawing.Point(260, 22);
            this.lbNowDateValue.Name = "lbNowDateValue";
            this.lbNowDateValue.Text = "-";
            // 
            // lbNowTimeValue
            // 
            this.lbNowTimeValue.AutoSize = true;
            this.lbNowTimeValue.Location = new System.Drawing.Point(260, 44);
            this.lbNowTimeValue.Name = "lbNowTimeValue";
            this.lbNowTimeValue.Text = "-";
            // 
            // lbNowShiftValue
            // 
            this.lbNowShiftValue.AutoSize = true;
            this.lbNowShiftValue.Location = new System.Drawing.Point(260, 66);
            this.lbNowShiftValue.Name = "lbNowShiftValue";
            this.lbNowShiftValue.Text = "-";
            // 
            // lbNowSyncCountValue
            // 
            this.lbNowSyncCountValue.AutoSize = true;
            this.lbNowSyncCountValue.Location = new System.Drawing.Point(260, 88);
            this.lbNowSyncCountValue.Name = "lbNowSyncCountValue";
            this.lbNowSyncCountValue.Text = "-";
            // 
            // lbNowShiftTotalValue
            // 
            this.lbNowShiftTotalValue.AutoSize = true;
            this.lbNowShiftTotalValue.Location = new System.Drawing.Point(260, 110);
            this.lbNowShiftTotalValue.Name = "lbNowShiftTotalValue";
            this.lbNowShiftTotalValue.Text = "-";
            // 
            // lbTimeErr
            // 
            this.lbTimeErr.AutoSize = true;
            this.lbTimeErr.ForeColor = System.Drawing.Color.Red;
            this.lbTimeErr.Location = new System.Drawing.Point(10, 132);
            this.lbTimeErr.Name = "lbTimeErr";
            this.lbTimeErr.Text = "Error while reading time!";
            this.lbTimeErr.Visible = false;
            // 
            // TimeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbTimeCurrent);
            this.Name = "TimeControl";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(563, 180);
            this.gbTimeCurrent.ResumeLayout(false);
            this.gbTimeCurrent.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbTimeCurrent;
        private System.Windows.Forms.Label lbNowDate;
        private System.Windows.Forms.Label lbNowTime;
        private System.Windows.Forms.Label lbNowShift;
        private System.Windows.Forms.Label lbNowSyncCount;
        private System.Windows.Forms.Label lbNowShiftTotal;
        private System.Windows.Forms.Label lbNowDateValue;
        private System.Windows.Forms.Label lbNowTimeValue;
        private System.Windows.Forms.Label lbNowShiftValue;
        private System.Windows.Forms.Label lbNowSyncCountValue;
        private System.Windows.Forms.Label lbNowShiftTotalValue;
        private System.Windows.Forms.Label lbTimeErr;
    }
}
