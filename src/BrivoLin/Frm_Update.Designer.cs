namespace BrivoLin
{
    partial class Frm_Update
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_Update));
            this.process = new System.Windows.Forms.ProgressBar();
            this.btn_Update = new System.Windows.Forms.Button();
            this.btn_Exit = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.lb_UpdateFile = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // process
            // 
            this.process.Location = new System.Drawing.Point(12, 216);
            this.process.Name = "process";
            this.process.Size = new System.Drawing.Size(476, 28);
            this.process.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.process.TabIndex = 2;
            // 
            // btn_Update
            // 
            this.btn_Update.BackgroundImage = global::Update.Properties.Resources.btn_back;
            this.btn_Update.Location = new System.Drawing.Point(132, 250);
            this.btn_Update.Name = "btn_Update";
            this.btn_Update.Size = new System.Drawing.Size(112, 38);
            this.btn_Update.TabIndex = 1;
            this.btn_Update.Text = "开始升级";
            this.btn_Update.UseVisualStyleBackColor = true;
            this.btn_Update.Click += new System.EventHandler(this.BtnUpdate_Click);
            // 
            // btn_Exit
            // 
            this.btn_Exit.BackgroundImage = global::Update.Properties.Resources.btn_back;
            this.btn_Exit.Location = new System.Drawing.Point(250, 250);
            this.btn_Exit.Name = "btn_Exit";
            this.btn_Exit.Size = new System.Drawing.Size(115, 38);
            this.btn_Exit.TabIndex = 2;
            this.btn_Exit.Text = "退出";
            this.btn_Exit.UseVisualStyleBackColor = true;
            this.btn_Exit.Click += new System.EventHandler(this.BtnExit_Click);
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.Color.White;
            this.textBox1.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox1.Location = new System.Drawing.Point(12, 43);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(476, 167);
            this.textBox1.TabIndex = 3;
            // 
            // lb_UpdateFile
            // 
            this.lb_UpdateFile.AutoSize = true;
            this.lb_UpdateFile.BackColor = System.Drawing.Color.Transparent;
            this.lb_UpdateFile.Location = new System.Drawing.Point(82, 263);
            this.lb_UpdateFile.Name = "lb_UpdateFile";
            this.lb_UpdateFile.Size = new System.Drawing.Size(23, 12);
            this.lb_UpdateFile.TabIndex = 4;
            this.lb_UpdateFile.Text = "   ";
            // 
            // frm_BrivoLin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::Update.Properties.Resources.updateBack;
            this.ClientSize = new System.Drawing.Size(500, 300);
            this.Controls.Add(this.lb_UpdateFile);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btn_Exit);
            this.Controls.Add(this.btn_Update);
            this.Controls.Add(this.process);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Frm_Update";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "升级";
            this.Load += new System.EventHandler(this.frm_BrivoLin_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ProgressBar process;
        private System.Windows.Forms.Button btn_Update;
        private System.Windows.Forms.Button btn_Exit;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label lb_UpdateFile;
    }
}
