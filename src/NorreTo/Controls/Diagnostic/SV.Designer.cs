using System.Windows.Forms;

namespace NorreTo.Controls.Diagnostic
{
    partial class SV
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
            this.rtbSVStatus = new System.Windows.Forms.RichTextBox();
            this.tbFocus = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // rtbSVStatus
            // 
            this.rtbSVStatus.BackColor = System.Drawing.SystemColors.Control;
            this.rtbSVStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbSVStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbSVStatus.Font = new System.Drawing.Font("Lucida Console", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.rtbSVStatus.Location = new System.Drawing.Point(5, 5);
            this.rtbSVStatus.Name = "rtbSVStatus";
            this.rtbSVStatus.ReadOnly = true;
            this.rtbSVStatus.Size = new System.Drawing.Size(561, 435);
            this.rtbSVStatus.TabIndex = 0;
            this.rtbSVStatus.Text = "\n";
            this.rtbSVStatus.WordWrap = false;
            // 
            // tbFocus
            // 
            this.tbFocus.Location = new System.Drawing.Point(8, 5);
            this.tbFocus.Name = "tbFocus";
            this.tbFocus.Size = new System.Drawing.Size(100, 20);
            this.tbFocus.TabIndex = 1;
            // 
            // SV
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rtbSVStatus);
            this.Controls.Add(this.tbFocus);
            this.Name = "SV";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private RichTextBox rtbSVStatus;
        private TextBox tbFocus;
    }
}
