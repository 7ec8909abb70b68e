namespace DradeLin
{
    partial class SearchandReplace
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchandReplace));
            this.button3 = new System.Windows.Forms.Button();
            this.cmbCollectOption = new System.Windows.Forms.ComboBox();
            this.lblCollectOption = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.txtDateForm3 = new System.Windows.Forms.TextBox();
            this.lblDate = new System.Windows.Forms.Label();
            this.txtExtensionsForm3 = new System.Windows.Forms.TextBox();
            this.lblExtensions = new System.Windows.Forms.Label();
            this.txtRemoteForm3 = new System.Windows.Forms.TextBox();
            this.lblRemote = new System.Windows.Forms.Label();
            this.txtOutputForm3 = new System.Windows.Forms.TextBox();
            this.lblOutput = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.cmbRenameForm3 = new System.Windows.Forms.ComboBox();
            this.lblRename = new System.Windows.Forms.Label();
            this.txtCompanyNameForm3 = new System.Windows.Forms.TextBox();
            this.txtDeviceNameForm3 = new System.Windows.Forms.TextBox();
            this.txtStationNameForm3 = new System.Windows.Forms.TextBox();
            this.txtTimeCodeForm3 = new System.Windows.Forms.TextBox();
            this.lblCompany = new System.Windows.Forms.Label();
            this.lblDevice = new System.Windows.Forms.Label();
            this.lblStation = new System.Windows.Forms.Label();
            this.lblTimeCode = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtPortForm3 = new System.Windows.Forms.TextBox();
            this.txtIPForm3 = new System.Windows.Forms.TextBox();
            this.cmbConnectionTypeForm3 = new System.Windows.Forms.ComboBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.lblIP = new System.Windows.Forms.Label();
            this.lblConnection = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(1037, 135);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(154, 36);
            this.button3.TabIndex = 94;
            this.button3.Text = "Browse";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // cmbCollectOption
            // 
            this.cmbCollectOption.FormattingEnabled = true;
            this.cmbCollectOption.Items.AddRange(new object[] {
            "Trigger -  Collect COMTRADE records using the trigger time in the CFG file",
            "Save - Collect COMTRADE records using the file save date and time collected from the relay."});
            this.cmbCollectOption.Location = new System.Drawing.Point(713, 311);
            this.cmbCollectOption.Name = "cmbCollectOption";
            this.cmbCollectOption.Size = new System.Drawing.Size(478, 28);
            this.cmbCollectOption.TabIndex = 93;
            // 
            // lblCollectOption
            // 
            this.lblCollectOption.AutoSize = true;
            this.lblCollectOption.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblCollectOption.Location = new System.Drawing.Point(552, 311);
            this.lblCollectOption.Name = "lblCollectOption";
            this.lblCollectOption.Size = new System.Drawing.Size(128, 25);
            this.lblCollectOption.TabIndex = 92;
            this.lblCollectOption.Text = "Collect Type:";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label19.Location = new System.Drawing.Point(250, 50);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(715, 25);
            this.label19.TabIndex = 91;
            this.label19.Text = "Please only fill in the fields you wish to edit, any field left blank will not be changed.";
            // 
            // button2
            // 
            this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.button2.Location = new System.Drawing.Point(1037, 453);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(154, 53);
            this.button2.TabIndex = 90;
            this.button2.Text = "Close";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.button1.Location = new System.Drawing.Point(877, 453);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(154, 53);
            this.button1.TabIndex = 89;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // txtDateForm3
            // 
            this.txtDateForm3.Location = new System.Drawing.Point(713, 269);
            this.txtDateForm3.Name = "txtDateForm3";
            this.txtDateForm3.Size = new System.Drawing.Size(478, 26);
            this.txtDateForm3.TabIndex = 88;
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblDate.Location = new System.Drawing.Point(552, 268);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(109, 25);
            this.lblDate.TabIndex = 87;
            this.lblDate.Text = "Date/Time:";
            // 
            // txtExtensionsForm3
            // 
            this.txtExtensionsForm3.Location = new System.Drawing.Point(713, 228);
            this.txtExtensionsForm3.Name = "txtExtensionsForm3";
            this.txtExtensionsForm3.Size = new System.Drawing.Size(478, 26);
            this.txtExtensionsForm3.TabIndex = 86;
            // 
            // lblExtensions
            // 
            this.lblExtensions.AutoSize = true;
            this.lblExtensions.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblExtensions.Location = new System.Drawing.Point(552, 228);
            this.lblExtensions.Name = "lblExtensions";
            this.lblExtensions.Size = new System.Drawing.Size(114, 25);
            this.lblExtensions.TabIndex = 85;
            this.lblExtensions.Text = "Extensions:";
            // 
            // txtRemoteForm3
            // 
            this.txtRemoteForm3.Location = new System.Drawing.Point(713, 183);
            this.txtRemoteForm3.Name = "txtRemoteForm3";
            this.txtRemoteForm3.Size = new System.Drawing.Size(478, 26);
            this.txtRemoteForm3.TabIndex = 84;
            // 
            // lblRemote
            // 
            this.lblRemote.AutoSize = true;
            this.lblRemote.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblRemote.Location = new System.Drawing.Point(552, 185);
            this.lblRemote.Name = "lblRemote";
            this.lblRemote.Size = new System.Drawing.Size(140, 25);
            this.lblRemote.TabIndex = 83;
            this.lblRemote.Text = "Remote Paths:";
            // 
            // txtOutputForm3
            // 
            this.txtOutputForm3.Location = new System.Drawing.Point(713, 142);
            this.txtOutputForm3.Name = "txtOutputForm3";
            this.txtOutputForm3.Size = new System.Drawing.Size(318, 26);
            this.txtOutputForm3.TabIndex = 82;
            // 
            // lblOutput
            // 
            this.lblOutput.AutoSize = true;
            this.lblOutput.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblOutput.Location = new System.Drawing.Point(552, 141);
            this.lblOutput.Name = "lblOutput";
            this.lblOutput.Size = new System.Drawing.Size(117, 25);
            this.lblOutput.TabIndex = 81;
            this.lblOutput.Text = "Ouput Path:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.label12.Location = new System.Drawing.Point(552, 119);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(0, 25);
            this.label12.TabIndex = 80;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.label18.ForeColor = System.Drawing.Color.FromArgb(45, 66, 91);
            this.label18.Location = new System.Drawing.Point(552, 101);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(298, 26);
            this.label18.TabIndex = 79;
            this.label18.Text = "File Collection Information:";
            // 
            // cmbRenameForm3
            // 
            this.cmbRenameForm3.FormattingEnabled = true;
            this.cmbRenameForm3.Items.AddRange(new object[] {
            "IEEE - C37.232 COMNAME Standard",
            "CLNS - Chilean Naming Standard"});
            this.cmbRenameForm3.Location = new System.Drawing.Point(196, 478);
            this.cmbRenameForm3.Name = "cmbRenameForm3";
            this.cmbRenameForm3.Size = new System.Drawing.Size(320, 28);
            this.cmbRenameForm3.TabIndex = 78;
            // 
            // lblRename
            // 
            this.lblRename.AutoSize = true;
            this.lblRename.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblRename.Location = new System.Drawing.Point(19, 481);
            this.lblRename.Name = "lblRename";
            this.lblRename.Size = new System.Drawing.Size(154, 25);
            this.lblRename.TabIndex = 77;
            this.lblRename.Text = "Rename Option:";
            // 
            // txtCompanyNameForm3
            // 
            this.txtCompanyNameForm3.Location = new System.Drawing.Point(196, 434);
            this.txtCompanyNameForm3.Name = "txtCompanyNameForm3";
            this.txtCompanyNameForm3.Size = new System.Drawing.Size(320, 26);
            this.txtCompanyNameForm3.TabIndex = 76;
            // 
            // txtDeviceNameForm3
            // 
            this.txtDeviceNameForm3.Location = new System.Drawing.Point(196, 394);
            this.txtDeviceNameForm3.Name = "txtDeviceNameForm3";
            this.txtDeviceNameForm3.Size = new System.Drawing.Size(320, 26);
            this.txtDeviceNameForm3.TabIndex = 75;
            // 
            // txtStationNameForm3
            // 
            this.txtStationNameForm3.Location = new System.Drawing.Point(196, 349);
            this.txtStationNameForm3.Name = "txtStationNameForm3";
            this.txtStationNameForm3.Size = new System.Drawing.Size(320, 26);
            this.txtStationNameForm3.TabIndex = 74;
            // 
            // txtTimeCodeForm3
            // 
            this.txtTimeCodeForm3.Location = new System.Drawing.Point(196, 306);
            this.txtTimeCodeForm3.Name = "txtTimeCodeForm3";
            this.txtTimeCodeForm3.Size = new System.Drawing.Size(320, 26);
            this.txtTimeCodeForm3.TabIndex = 73;
            // 
            // lblCompany
            // 
            this.lblCompany.AutoSize = true;
            this.lblCompany.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblCompany.Location = new System.Drawing.Point(18, 436);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(160, 25);
            this.lblCompany.TabIndex = 72;
            this.lblCompany.Text = "Company Name:";
            // 
            // lblDevice
            // 
            this.lblDevice.AutoSize = true;
            this.lblDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblDevice.Location = new System.Drawing.Point(19, 394);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Size = new System.Drawing.Size(135, 25);
            this.lblDevice.TabIndex = 71;
            this.lblDevice.Text = "Device Name:";
            // 
            // lblStation
            // 
            this.lblStation.AutoSize = true;
            this.lblStation.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblStation.Location = new System.Drawing.Point(19, 350);
            this.lblStation.Name = "lblStation";
            this.lblStation.Size = new System.Drawing.Size(136, 25);
            this.lblStation.TabIndex = 70;
            this.lblStation.Text = "Station Name:";
            // 
            // lblTimeCode
            // 
            this.lblTimeCode.AutoSize = true;
            this.lblTimeCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblTimeCode.Location = new System.Drawing.Point(19, 309);
            this.lblTimeCode.Name = "lblTimeCode";
            this.lblTimeCode.Size = new System.Drawing.Size(115, 25);
            this.lblTimeCode.TabIndex = 69;
            this.lblTimeCode.Text = "Time Code:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.label11.ForeColor = System.Drawing.Color.FromArgb(45, 66, 91);
            this.label11.Location = new System.Drawing.Point(12, 266);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(235, 26);
            this.label11.TabIndex = 68;
            this.label11.Text = "Rename Information:";
            // 
            // txtPortForm3
            // 
            this.txtPortForm3.Location = new System.Drawing.Point(196, 221);
            this.txtPortForm3.Name = "txtPortForm3";
            this.txtPortForm3.Size = new System.Drawing.Size(320, 26);
            this.txtPortForm3.TabIndex = 67;
            // 
            // txtIPForm3
            // 
            this.txtIPForm3.Location = new System.Drawing.Point(196, 180);
            this.txtIPForm3.Name = "txtIPForm3";
            this.txtIPForm3.Size = new System.Drawing.Size(320, 26);
            this.txtIPForm3.TabIndex = 66;
            // 
            // cmbConnectionTypeForm3
            // 
            this.cmbConnectionTypeForm3.FormattingEnabled = true;
            this.cmbConnectionTypeForm3.Items.AddRange(new object[] {
            "FTP",
            "MMS",
            "SFTP",
            "FTPS",
            "BE1"});
            this.cmbConnectionTypeForm3.Location = new System.Drawing.Point(196, 138);
            this.cmbConnectionTypeForm3.Name = "cmbConnectionTypeForm3";
            this.cmbConnectionTypeForm3.Size = new System.Drawing.Size(320, 28);
            this.cmbConnectionTypeForm3.TabIndex = 65;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblPort.Location = new System.Drawing.Point(13, 220);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(127, 25);
            this.lblPort.TabIndex = 64;
            this.lblPort.Text = "Port Number:";
            // 
            // lblIP
            // 
            this.lblIP.AutoSize = true;
            this.lblIP.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblIP.Location = new System.Drawing.Point(13, 180);
            this.lblIP.Name = "lblIP";
            this.lblIP.Size = new System.Drawing.Size(114, 25);
            this.lblIP.TabIndex = 63;
            this.lblIP.Text = "IP Address:";
            // 
            // lblConnection
            // 
            this.lblConnection.AutoSize = true;
            this.lblConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lblConnection.Location = new System.Drawing.Point(12, 140);
            this.lblConnection.Name = "lblConnection";
            this.lblConnection.Size = new System.Drawing.Size(168, 25);
            this.lblConnection.TabIndex = 62;
            this.lblConnection.Text = "Connection Type:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.SystemColors.Control;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.label6.ForeColor = System.Drawing.Color.FromArgb(45, 66, 91);
            this.label6.Location = new System.Drawing.Point(13, 101);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(266, 26);
            this.label6.TabIndex = 61;
            this.label6.Text = "Connection Information:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(45, 66, 91);
            this.label1.Location = new System.Drawing.Point(479, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(249, 29);
            this.label1.TabIndex = 60;
            this.label1.Text = "Search and Replace";
            // 
            // SearchandReplace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1202, 517);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.cmbCollectOption);
            this.Controls.Add(this.lblCollectOption);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.txtDateForm3);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.txtExtensionsForm3);
            this.Controls.Add(this.lblExtensions);
            this.Controls.Add(this.txtRemoteForm3);
            this.Controls.Add(this.lblRemote);
            this.Controls.Add(this.txtOutputForm3);
            this.Controls.Add(this.lblOutput);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.cmbRenameForm3);
            this.Controls.Add(this.lblRename);
            this.Controls.Add(this.txtCompanyNameForm3);
            this.Controls.Add(this.txtDeviceNameForm3);
            this.Controls.Add(this.txtStationNameForm3);
            this.Controls.Add(this.txtTimeCodeForm3);
            this.Controls.Add(this.lblCompany);
            this.Controls.Add(this.lblDevice);
            this.Controls.Add(this.lblStation);
            this.Controls.Add(this.lblTimeCode);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.txtPortForm3);
            this.Controls.Add(this.txtIPForm3);
            this.Controls.Add(this.cmbConnectionTypeForm3);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.lblIP);
            this.Controls.Add(this.lblConnection);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "SearchandReplace";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Search and Replace";
            this.Load += new System.EventHandler(this.SearchandReplace_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.ComboBox cmbCollectOption;
        private System.Windows.Forms.Label lblCollectOption;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox txtDateForm3;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.TextBox txtExtensionsForm3;
        private System.Windows.Forms.Label lblExtensions;
        private System.Windows.Forms.TextBox txtRemoteForm3;
        private System.Windows.Forms.Label lblRemote;
        private System.Windows.Forms.TextBox txtOutputForm3;
        private System.Windows.Forms.Label lblOutput;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox cmbRenameForm3;
        private System.Windows.Forms.Label lblRename;
        private System.Windows.Forms.TextBox txtCompanyNameForm3;
        private System.Windows.Forms.TextBox txtDeviceNameForm3;
        private System.Windows.Forms.TextBox txtStationNameForm3;
        private System.Windows.Forms.TextBox txtTimeCodeForm3;
        private System.Windows.Forms.Label lblCompany;
        private System.Windows.Forms.Label lblDevice;
        private System.Windows.Forms.Label lblStation;
        private System.Windows.Forms.Label lblTimeCode;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtPortForm3;
        private System.Windows.Forms.TextBox txtIPForm3;
        private System.Windows.Forms.ComboBox cmbConnectionTypeForm3;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblIP;
        private System.Windows.Forms.Label lblConnection;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
