namespace NorreTo.Controls.Service
{
    partial class Passwords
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
            this.lbPassConfirmError = new System.Windows.Forms.Label();
            this.lbPassError = new System.Windows.Forms.Label();
            this.btPassSet = new System.Windows.Forms.Button();
            this.tbPassConfirm = new System.Windows.Forms.TextBox();
            this.lbPassConfirm = new System.Windows.Forms.Label();
            this.tbPass = new System.Windows.Forms.TextBox();
            this.lbPass = new System.Windows.Forms.Label();
            this.lbAccessLevel = new System.Windows.Forms.Label();
            this.cbAccessLevel = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lbPassConfirmError
            // 
            this.lbPassConfirmError.AutoSize = true;
            this.lbPassConfirmError.ForeColor = System.Drawing.Color.Red;
            this.lbPassConfirmError.Location = new System.Drawing.Point(282, 59);
            this.lbPassConfirmError.Name = "lbPassConfirmError";
            this.lbPassConfirmError.Size = new System.Drawing.Size(88, 13);
            this.lbPassConfirmError.TabIndex = 17;
            this.lbPassConfirmError.Text = "confirm mismatch";
            this.lbPassConfirmError.Visible = false;
            // 
            // lbPassError
            // 
            this.lbPassError.AutoSize = true;
            this.lbPassError.ForeColor = System.Drawing.Color.Red;
            this.lbPassError.Location = new System.Drawing.Point(282, 35);
            this.lbPassError.Name = "lbPassError";
            this.lbPassError.Size = new System.Drawing.Size(93, 13);
            this.lbPassError.TabIndex = 16;
            this.lbPassError.Text = "password strength";
            this.lbPassError.Visible = false;
            // 
            // btPassSet
            // 
            this.btPassSet.Location = new System.Drawing.Point(108, 78);
            this.btPassSet.Name = "btPassSet";
            this.btPassSet.Size = new System.Drawing.Size(168, 26);
            this.btPassSet.TabIndex = 12;
            this.btPassSet.Text = "Set password";
            this.btPassSet.UseVisualStyleBackColor = true;
            this.btPassSet.Click += new System.EventHandler(this.btPassSet_Click);
            // 
            // tbPassConfirm
            // 
            this.tbPassConfirm.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbPassConfirm.Location = new System.Drawing.Point(108, 54);
            this.tbPassConfirm.Name = "tbPassConfirm";
            this.tbPassConfirm.PasswordChar = '•';
            this.tbPassConfirm.Size = new System.Drawing.Size(168, 22);
            this.tbPassConfirm.TabIndex = 11;
            this.tbPassConfirm.TextChanged += new System.EventHandler(this.tbPass_TextChanged);
            this.tbPassConfirm.Enter += new System.EventHandler(this.tbPassConfirm_Enter);
            // 
            // lbPassConfirm
            // 
            this.lbPassConfirm.AutoSize = true;
            this.lbPassConfirm.Location = new System.Drawing.Point(8, 59);
            this.lbPassConfirm.Name = "lbPassConfirm";
            this.lbPassConfirm.Size = new System.Drawing.Size(90, 13);
            this.lbPassConfirm.TabIndex = 15;
            this.lbPassConfirm.Text = "Password confirm";
            // 
            // tbPass
            // 
            this.tbPass.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbPass.Location = new System.Drawing.Point(108, 30);
            this.tbPass.Name = "tbPass";
            this.tbPass.PasswordChar = '•';
            this.tbPass.Size = new System.Drawing.Size(168, 22);
            this.tbPass.TabIndex = 10;
            this.tbPass.TextChanged += new System.EventHandler(this.tbPass_TextChanged);
            this.tbPass.Enter += new System.EventHandler(this.tbPass_Enter);
            // 
            // lbPass
            // 
            this.lbPass.AutoSize = true;
            this.lbPass.Location = new System.Drawing.Point(8, 35);
            this.lbPass.Name = "lbPass";
            this.lbPass.Size = new System.Drawing.Size(53, 13);
            this.lbPass.TabIndex = 14;
            this.lbPass.Text = "Password";
            // 
            // lbAccessLevel
            // 
            this.lbAccessLevel.AutoSize = true;
            this.lbAccessLevel.Location = new System.Drawing.Point(8, 11);
            this.lbAccessLevel.Name = "lbAccessLevel";
            this.lbAccessLevel.Size = new System.Drawing.Size(67, 13);
            this.lbAccessLevel.TabIndex = 13;
            this.lbAccessLevel.Text = "Access level";
            // 
            // cbAccessLevel
            // 
            this.cbAccessLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAccessLevel.FormattingEnabled = true;
            this.cbAccessLevel.Items.AddRange(new object[] {
            "1 - User",
            "2 - Admin",
            "3 - Manufacturer"});
            this.cbAccessLevel.Location = new System.Drawing.Point(108, 8);
            this.cbAccessLevel.Name = "cbAccessLevel";
            this.cbAccessLevel.Size = new System.Drawing.Size(168, 21);
            this.cbAccessLevel.TabIndex = 18;
            // 
            // Passwords
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbAccessLevel);
            this.Controls.Add(this.lbPassConfirmError);
            this.Controls.Add(this.lbPassError);
            this.Controls.Add(this.btPassSet);
            this.Controls.Add(this.tbPassConfirm);
            this.Controls.Add(this.lbPassConfirm);
            this.Controls.Add(this.tbPass);
            this.Controls.Add(this.lbPass);
            this.Controls.Add(this.lbAccessLevel);
            this.Name = "Passwords";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(563, 138);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbPassConfirmError;
        private System.Windows.Forms.Label lbPassError;
        private System.Windows.Forms.Button btPassSet;
        private System.Windows.Forms.TextBox tbPassConfirm;
        private System.Windows.Forms.Label lbPassConfirm;
        private System.Windows.Forms.TextBox tbPass;
        private System.Windows.Forms.Label lbPass;
        private System.Windows.Forms.Label lbAccessLevel;
        private System.Windows.Forms.ComboBox cbAccessLevel;
    }
}
