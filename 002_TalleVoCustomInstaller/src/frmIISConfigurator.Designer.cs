namespace TalleVo.CustomInstaller
{
    partial class frmIISConfigurator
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmIISConfigurator));
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtVirtualDirectory = new System.Windows.Forms.TextBox();
            this.cmbIISWebs = new System.Windows.Forms.ComboBox();
            this.lblRootWebs = new System.Windows.Forms.Label();
            this.lblVirtualDirectory = new System.Windows.Forms.Label();
            this.lblmessage = new System.Windows.Forms.Label();
            this.btnCreate = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnNext = new System.Windows.Forms.Button();
            this.lblApplicationPools = new System.Windows.Forms.Label();
            this.cmbAppPoolList = new System.Windows.Forms.ComboBox();
            this.lblHeader = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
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
            // txtVirtualDirectory
            // 
            this.txtVirtualDirectory.Location = new System.Drawing.Point(111, 148);
            this.txtVirtualDirectory.Name = "txtVirtualDirectory";
            this.txtVirtualDirectory.Size = new System.Drawing.Size(339, 20);
            this.txtVirtualDirectory.TabIndex = 53;
            this.txtVirtualDirectory.Leave += new System.EventHandler(this.txtVirtualDirectory_Leave);
            // 
            // cmbIISWebs
            // 
            this.cmbIISWebs.FormattingEnabled = true;
            this.cmbIISWebs.Location = new System.Drawing.Point(111, 183);
            this.cmbIISWebs.Name = "cmbIISWebs";
            this.cmbIISWebs.Size = new System.Drawing.Size(339, 21);
            this.cmbIISWebs.TabIndex = 52;
            // 
            // lblRootWebs
            // 
            this.lblRootWebs.AutoSize = true;
            this.lblRootWebs.Location = new System.Drawing.Point(15, 186);
            this.lblRootWebs.Name = "lblRootWebs";
            this.lblRootWebs.Size = new System.Drawing.Size(80, 13);
            this.lblRootWebs.TabIndex = 51;
            this.lblRootWebs.Text = "IIS Root Webs:";
            // 
            // lblVirtualDirectory
            // 
            this.lblVirtualDirectory.AutoSize = true;
            this.lblVirtualDirectory.Location = new System.Drawing.Point(14, 151);
            this.lblVirtualDirectory.Name = "lblVirtualDirectory";
            this.lblVirtualDirectory.Size = new System.Drawing.Size(84, 13);
            this.lblVirtualDirectory.TabIndex = 50;
            this.lblVirtualDirectory.Text = "Virtual Directory:";
            // 
            // lblmessage
            // 
            this.lblmessage.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.lblmessage.Location = new System.Drawing.Point(11, 262);
            this.lblmessage.Name = "lblmessage";
            this.lblmessage.Size = new System.Drawing.Size(535, 60);
            this.lblmessage.TabIndex = 49;
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(466, 147);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(80, 24);
            this.btnCreate.TabIndex = 48;
            this.btnCreate.Text = "Create";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblInfo.Location = new System.Drawing.Point(11, 87);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(535, 57);
            this.lblInfo.TabIndex = 47;
            // 
            // btnNext
            // 
            this.btnNext.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnNext.Location = new System.Drawing.Point(466, 22);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(80, 24);
            this.btnNext.TabIndex = 0;
            this.btnNext.Text = "Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // lblApplicationPools
            // 
            this.lblApplicationPools.AutoSize = true;
            this.lblApplicationPools.Location = new System.Drawing.Point(14, 222);
            this.lblApplicationPools.Name = "lblApplicationPools";
            this.lblApplicationPools.Size = new System.Drawing.Size(91, 13);
            this.lblApplicationPools.TabIndex = 46;
            this.lblApplicationPools.Text = "Application Pools:";
            // 
            // cmbAppPoolList
            // 
            this.cmbAppPoolList.FormattingEnabled = true;
            this.cmbAppPoolList.Location = new System.Drawing.Point(111, 219);
            this.cmbAppPoolList.Name = "cmbAppPoolList";
            this.cmbAppPoolList.Size = new System.Drawing.Size(339, 21);
            this.cmbAppPoolList.TabIndex = 45;
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.lblHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblHeader.Location = new System.Drawing.Point(9, 16);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(242, 22);
            this.lblHeader.TabIndex = 44;
            this.lblHeader.Text = "IIS Web Server Configuration";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox1.Location = new System.Drawing.Point(-1, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(560, 72);
            this.pictureBox1.TabIndex = 42;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.btnCancel);
            this.groupBox1.Controls.Add(this.btnNext);
            this.groupBox1.Location = new System.Drawing.Point(0, 320);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(556, 58);
            this.groupBox1.TabIndex = 43;
            this.groupBox1.TabStop = false;
            // 
            // frmIISConfigurator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(558, 378);
            this.ControlBox = false;
            this.Controls.Add(this.txtVirtualDirectory);
            this.Controls.Add(this.cmbIISWebs);
            this.Controls.Add(this.lblRootWebs);
            this.Controls.Add(this.lblVirtualDirectory);
            this.Controls.Add(this.lblmessage);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblApplicationPools);
            this.Controls.Add(this.cmbAppPoolList);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmIISConfigurator";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IIS Configurator";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmIISConfigurator_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtVirtualDirectory;
        private System.Windows.Forms.ComboBox cmbIISWebs;
        private System.Windows.Forms.Label lblRootWebs;
        private System.Windows.Forms.Label lblVirtualDirectory;
        private System.Windows.Forms.Label lblmessage;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Label lblApplicationPools;
        private System.Windows.Forms.ComboBox cmbAppPoolList;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
