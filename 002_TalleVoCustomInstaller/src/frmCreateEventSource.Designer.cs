namespace TalleVo.CustomInstaller
{
    partial class frmCreateEventSource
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtEventSource = new System.Windows.Forms.TextBox();
            this.lblEventSource = new System.Windows.Forms.Label();
            this.lblmessage = new System.Windows.Forms.Label();
            this.btnCreate = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnNext = new System.Windows.Forms.Button();
            this.lblHeader = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(14, 22);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtEventSource
            // 
            this.txtEventSource.Location = new System.Drawing.Point(111, 108);
            this.txtEventSource.Name = "txtEventSource";
            this.txtEventSource.Size = new System.Drawing.Size(339, 20);
            this.txtEventSource.TabIndex = 53;
            // 
            // lblEventSource
            // 
            this.lblEventSource.AutoSize = true;
            this.lblEventSource.Location = new System.Drawing.Point(14, 111);
            this.lblEventSource.Name = "lblEventSource";
            this.lblEventSource.Size = new System.Drawing.Size(75, 13);
            this.lblEventSource.TabIndex = 50;
            this.lblEventSource.Text = "Event Source:";
            // 
            // lblmessage
            // 
            this.lblmessage.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.lblmessage.Location = new System.Drawing.Point(11, 142);
            this.lblmessage.Name = "lblmessage";
            this.lblmessage.Size = new System.Drawing.Size(535, 60);
            this.lblmessage.TabIndex = 49;
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(466, 107);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(80, 24);
            this.btnCreate.TabIndex = 48;
            this.btnCreate.Text = "Create";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(11, 47);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(535, 57);
            this.lblInfo.TabIndex = 47;
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(466, 22);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(80, 24);
            this.btnNext.TabIndex = 0;
            this.btnNext.Text = "Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.lblHeader.Location = new System.Drawing.Point(9, 16);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(205, 22);
            this.lblHeader.TabIndex = 44;
            this.lblHeader.Text = "Event Log Configuration";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.btnCancel);
            this.groupBox1.Controls.Add(this.btnNext);
            this.groupBox1.Location = new System.Drawing.Point(0, 210);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(556, 58);
            this.groupBox1.TabIndex = 43;
            this.groupBox1.TabStop = false;
            // 
            // frmCreateEventSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(558, 268);
            this.ControlBox = false;
            this.Controls.Add(this.txtEventSource);
            this.Controls.Add(this.lblEventSource);
            this.Controls.Add(this.lblmessage);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCreateEventSource";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Event Source";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmCreateEventSource_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtEventSource;
        private System.Windows.Forms.Label lblEventSource;
        private System.Windows.Forms.Label lblmessage;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
