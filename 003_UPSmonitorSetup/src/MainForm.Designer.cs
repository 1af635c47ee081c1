namespace UPSmonitorSetup
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.btnGetMACaddress = new System.Windows.Forms.Button();
            this.lblMACaddress = new System.Windows.Forms.Label();
            this.btnGetTime = new System.Windows.Forms.Button();
            this.btnSetTime = new System.Windows.Forms.Button();
            this.lblTime = new System.Windows.Forms.Label();
            this.btnGetLogUsage = new System.Windows.Forms.Button();
            this.btnSetLogUsage = new System.Windows.Forms.Button();
            this.lblLogUsage = new System.Windows.Forms.Label();
            this.btnGetLog = new System.Windows.Forms.Button();
            this.lblLog = new System.Windows.Forms.Label();
            this.btnGetIPparameters = new System.Windows.Forms.Button();
            this.btnSetIPparameters = new System.Windows.Forms.Button();
            this.lblIPparameters = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnGetMaxVoltage = new System.Windows.Forms.Button();
            this.btnSetMaxVoltage = new System.Windows.Forms.Button();
            this.lblMaxVoltage = new System.Windows.Forms.Label();
            this.btnGetMinVoltage = new System.Windows.Forms.Button();
            this.btnSetMinVoltage = new System.Windows.Forms.Button();
            this.lblMinVoltage = new System.Windows.Forms.Label();
            this.btnGetMaxCurrent = new System.Windows.Forms.Button();
            this.btnSetMaxCurrent = new System.Windows.Forms.Button();
            this.lblMaxCurrent = new System.Windows.Forms.Label();
            this.btnGetDHCP = new System.Windows.Forms.Button();
            this.btnSetDHCP = new System.Windows.Forms.Button();
            this.lblDHCP = new System.Windows.Forms.Label();
            this.btnGetIPtrapAddress = new System.Windows.Forms.Button();
            this.btnSetIPtrapAddress = new System.Windows.Forms.Button();
            this.lblIPtrapAddress = new System.Windows.Forms.Label();
            this.btnGetTrapMask = new System.Windows.Forms.Button();
            this.btnSetTrapMask = new System.Windows.Forms.Button();
            this.lblTrapMask = new System.Windows.Forms.Label();
            this.mtbIPaddress = new ControlsLib.MaskedTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnGetMACaddress
            // 
            this.btnGetMACaddress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetMACaddress.Location = new System.Drawing.Point(29, 385);
            this.btnGetMACaddress.Name = "btnGetMACaddress";
            this.btnGetMACaddress.Size = new System.Drawing.Size(150, 23);
            this.btnGetMACaddress.TabIndex = 10;
            this.btnGetMACaddress.TabStop = false;
            this.btnGetMACaddress.Text = "Get";
            this.btnGetMACaddress.UseVisualStyleBackColor = true;
            this.btnGetMACaddress.Click += new System.EventHandler(this.MACaddress);
            // 
            // lblMACaddress
            // 
            this.lblMACaddress.AllowDrop = true;
            this.lblMACaddress.BackColor = System.Drawing.Color.Gainsboro;
            this.lblMACaddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMACaddress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMACaddress.Location = new System.Drawing.Point(29, 364);
            this.lblMACaddress.Name = "lblMACaddress";
            this.lblMACaddress.Size = new System.Drawing.Size(150, 18);
            this.lblMACaddress.TabIndex = 24;
            this.lblMACaddress.Text = "MAC address";
            this.lblMACaddress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnGetTime
            // 
            this.btnGetTime.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetTime.Location = new System.Drawing.Point(210, 42);
            this.btnGetTime.Name = "btnGetTime";
            this.btnGetTime.Size = new System.Drawing.Size(74, 23);
            this.btnGetTime.TabIndex = 11;
            this.btnGetTime.TabStop = false;
            this.btnGetTime.Text = "Get";
            this.btnGetTime.UseVisualStyleBackColor = true;
            this.btnGetTime.Click += new System.EventHandler(this.ClickTime);
            // 
            // btnSetTime
            // 
            this.btnSetTime.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetTime.Location = new System.Drawing.Point(286, 42);
            this.btnSetTime.Name = "btnSetTime";
            this.btnSetTime.Size = new System.Drawing.Size(74, 23);
            this.btnSetTime.TabIndex = 12;
            this.btnSetTime.TabStop = false;
            this.btnSetTime.Text = "Set";
            this.btnSetTime.UseVisualStyleBackColor = true;
            this.btnSetTime.Click += new System.EventHandler(this.ClickTime);
            // 
            // lblTime
            // 
            this.lblTime.AllowDrop = true;
            this.lblTime.BackColor = System.Drawing.Color.Gainsboro;
            this.lblTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblTime.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTime.Location = new System.Drawing.Point(210, 21);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(150, 18);
            this.lblTime.TabIndex = 12;
            this.lblTime.Text = "Time";
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnGetLogUsage
            // 
            this.btnGetLogUsage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetLogUsage.Location = new System.Drawing.Point(210, 315);
            this.btnGetLogUsage.Name = "btnGetLogUsage";
            this.btnGetLogUsage.Size = new System.Drawing.Size(74, 23);
            this.btnGetLogUsage.TabIndex = 19;
            this.btnGetLogUsage.TabStop = false;
            this.btnGetLogUsage.Text = "Get";
            this.btnGetLogUsage.UseVisualStyleBackColor = true;
            this.btnGetLogUsage.Click += new System.EventHandler(this.LogUsage);
            // 
            // btnSetLogUsage
            // 
            this.btnSetLogUsage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetLogUsage.Location = new System.Drawing.Point(286, 315);
            this.btnSetLogUsage.Name = "btnSetLogUsage";
            this.btnSetLogUsage.Size = new System.Drawing.Size(74, 23);
            this.btnSetLogUsage.TabIndex = 20;
            this.btnSetLogUsage.TabStop = false;
            this.btnSetLogUsage.Text = "Set";
            this.btnSetLogUsage.UseVisualStyleBackColor = true;
            this.btnSetLogUsage.Click += new System.EventHandler(this.LogUsage);
            // 
            // lblLogUsage
            // 
            this.lblLogUsage.AllowDrop = true;
            this.lblLogUsage.BackColor = System.Drawing.Color.Gainsboro;
            this.lblLogUsage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLogUsage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLogUsage.Location = new System.Drawing.Point(210, 294);
            this.lblLogUsage.Name = "lblLogUsage";
            this.lblLogUsage.Size = new System.Drawing.Size(150, 18);
            this.lblLogUsage.TabIndex = 33;
            this.lblLogUsage.Text = "Log usage";
            this.lblLogUsage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnGetLog
            // 
            this.btnGetLog.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetLog.Location = new System.Drawing.Point(210, 385);
            this.btnGetLog.Name = "btnGetLog";
            this.btnGetLog.Size = new System.Drawing.Size(150, 23);
            this.btnGetLog.TabIndex = 21;
            this.btnGetLog.TabStop = false;
            this.btnGetLog.Text = "Get";
            this.btnGetLog.UseVisualStyleBackColor = true;
            this.btnGetLog.Click += new System.EventHandler(this.Log);
            // 
            // lblLog
            // 
            this.lblLog.AllowDrop = true;
            this.lblLog.BackColor = System.Drawing.Color.Gainsboro;
            this.lblLog.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLog.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLog.Location = new System.Drawing.Point(210, 364);
            this.lblLog.Name = "lblLog";
            this.lblLog.Size = new System.Drawing.Size(150, 18);
            this.lblLog.TabIndex = 36;
            this.lblLog.Text = "Log";
            this.lblLog.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnGetIPparameters
            // 
            this.btnGetIPparameters.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetIPparameters.Location = new System.Drawing.Point(29, 108);
            this.btnGetIPparameters.Name = "btnGetIPparameters";
            this.btnGetIPparameters.Size = new System.Drawing.Size(74, 23);
            this.btnGetIPparameters.TabIndex = 2;
            this.btnGetIPparameters.Text = "Get";
            this.btnGetIPparameters.UseVisualStyleBackColor = true;
            this.btnGetIPparameters.Click += new System.EventHandler(this.IPparameters);
            // 
            // btnSetIPparameters
            // 
            this.btnSetIPparameters.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetIPparameters.Location = new System.Drawing.Point(105, 108);
            this.btnSetIPparameters.Name = "btnSetIPparameters";
            this.btnSetIPparameters.Size = new System.Drawing.Size(74, 23);
            this.btnSetIPparameters.TabIndex = 3;
            this.btnSetIPparameters.Text = "Set";
            this.btnSetIPparameters.UseVisualStyleBackColor = true;
            this.btnSetIPparameters.Click += new System.EventHandler(this.IPparameters);
            // 
            // lblIPparameters
            // 
            this.lblIPparameters.AllowDrop = true;
            this.lblIPparameters.BackColor = System.Drawing.Color.Gainsboro;
            this.lblIPparameters.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblIPparameters.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIPparameters.Location = new System.Drawing.Point(29, 87);
            this.lblIPparameters.Name = "lblIPparameters";
            this.lblIPparameters.Size = new System.Drawing.Size(150, 18);
            this.lblIPparameters.TabIndex = 15;
            this.lblIPparameters.Text = "IP parameters";
            this.lblIPparameters.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::UPSmonitorSetup.Properties.Resources.LogoBlue;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Location = new System.Drawing.Point(290, 433);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(70, 29);
            this.pictureBox1.TabIndex = 40;
            this.pictureBox1.TabStop = false;
            // 
            // btnConnect
            // 
            this.btnConnect.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConnect.Location = new System.Drawing.Point(29, 39);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(150, 23);
            this.btnConnect.TabIndex = 0;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnGetMaxVoltage
            // 
            this.btnGetMaxVoltage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetMaxVoltage.Location = new System.Drawing.Point(210, 109);
            this.btnGetMaxVoltage.Name = "btnGetMaxVoltage";
            this.btnGetMaxVoltage.Size = new System.Drawing.Size(74, 23);
            this.btnGetMaxVoltage.TabIndex = 13;
            this.btnGetMaxVoltage.TabStop = false;
            this.btnGetMaxVoltage.Text = "Get";
            this.btnGetMaxVoltage.UseVisualStyleBackColor = true;
            this.btnGetMaxVoltage.Click += new System.EventHandler(this.MaxVoltage);
            // 
            // btnSetMaxVoltage
            // 
            this.btnSetMaxVoltage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetMaxVoltage.Location = new System.Drawing.Point(286, 109);
            this.btnSetMaxVoltage.Name = "btnSetMaxVoltage";
            this.btnSetMaxVoltage.Size = new System.Drawing.Size(74, 23);
            this.btnSetMaxVoltage.TabIndex = 14;
            this.btnSetMaxVoltage.TabStop = false;
            this.btnSetMaxVoltage.Text = "Set";
            this.btnSetMaxVoltage.UseVisualStyleBackColor = true;
            this.btnSetMaxVoltage.Click += new System.EventHandler(this.MaxVoltage);
            // 
            // lblMaxVoltage
            // 
            this.lblMaxVoltage.AllowDrop = true;
            this.lblMaxVoltage.BackColor = System.Drawing.Color.Gainsboro;
            this.lblMaxVoltage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMaxVoltage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxVoltage.Location = new System.Drawing.Point(210, 87);
            this.lblMaxVoltage.Name = "lblMaxVoltage";
            this.lblMaxVoltage.Size = new System.Drawing.Size(150, 18);
            this.lblMaxVoltage.TabIndex = 41;
            this.lblMaxVoltage.Text = "Max voltage";
            this.lblMaxVoltage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnGetMinVoltage
            // 
            this.btnGetMinVoltage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetMinVoltage.Location = new System.Drawing.Point(210, 177);
            this.btnGetMinVoltage.Name = "btnGetMinVoltage";
            this.btnGetMinVoltage.Size = new System.Drawing.Size(74, 23);
            this.btnGetMinVoltage.TabIndex = 15;
            this.btnGetMinVoltage.TabStop = false;
            this.btnGetMinVoltage.Text = "Get";
            this.btnGetMinVoltage.UseVisualStyleBackColor = true;
            this.btnGetMinVoltage.Click += new System.EventHandler(this.MinVoltage);
            // 
            // btnSetMinVoltage
            // 
            this.btnSetMinVoltage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetMinVoltage.Location = new System.Drawing.Point(286, 177);
            this.btnSetMinVoltage.Name = "btnSetMinVoltage";
            this.btnSetMinVoltage.Size = new System.Drawing.Size(74, 23);
            this.btnSetMinVoltage.TabIndex = 16;
            this.btnSetMinVoltage.TabStop = false;
            this.btnSetMinVoltage.Text = "Set";
            this.btnSetMinVoltage.UseVisualStyleBackColor = true;
            this.btnSetMinVoltage.Click += new System.EventHandler(this.MinVoltage);
            // 
            // lblMinVoltage
            // 
            this.lblMinVoltage.AllowDrop = true;
            this.lblMinVoltage.BackColor = System.Drawing.Color.Gainsboro;
            this.lblMinVoltage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMinVoltage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMinVoltage.Location = new System.Drawing.Point(210, 155);
            this.lblMinVoltage.Name = "lblMinVoltage";
            this.lblMinVoltage.Size = new System.Drawing.Size(150, 18);
            this.lblMinVoltage.TabIndex = 44;
            this.lblMinVoltage.Text = "Min voltage";
            this.lblMinVoltage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnGetMaxCurrent
            // 
            this.btnGetMaxCurrent.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetMaxCurrent.Location = new System.Drawing.Point(210, 246);
            this.btnGetMaxCurrent.Name = "btnGetMaxCurrent";
            this.btnGetMaxCurrent.Size = new System.Drawing.Size(74, 23);
            this.btnGetMaxCurrent.TabIndex = 17;
            this.btnGetMaxCurrent.TabStop = false;
            this.btnGetMaxCurrent.Text = "Get";
            this.btnGetMaxCurrent.UseVisualStyleBackColor = true;
            this.btnGetMaxCurrent.Click += new System.EventHandler(this.MaxCurrent);
            // 
            // btnSetMaxCurrent
            // 
            this.btnSetMaxCurrent.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetMaxCurrent.Location = new System.Drawing.Point(286, 246);
            this.btnSetMaxCurrent.Name = "btnSetMaxCurrent";
            this.btnSetMaxCurrent.Size = new System.Drawing.Size(74, 23);
            this.btnSetMaxCurrent.TabIndex = 18;
            this.btnSetMaxCurrent.TabStop = false;
            this.btnSetMaxCurrent.Text = "Set";
            this.btnSetMaxCurrent.UseVisualStyleBackColor = true;
            this.btnSetMaxCurrent.Click += new System.EventHandler(this.MaxCurrent);
            // 
            // lblMaxCurrent
            // 
            this.lblMaxCurrent.AllowDrop = true;
            this.lblMaxCurrent.BackColor = System.Drawing.Color.Gainsboro;
            this.lblMaxCurrent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblMaxCurrent.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMaxCurrent.Location = new System.Drawing.Point(210, 224);
            this.lblMaxCurrent.Name = "lblMaxCurrent";
            this.lblMaxCurrent.Size = new System.Drawing.Size(150, 18);
            this.lblMaxCurrent.TabIndex = 47;
            this.lblMaxCurrent.Text = "Max current";
            this.lblMaxCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnGetDHCP
            // 
            this.btnGetDHCP.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetDHCP.Location = new System.Drawing.Point(29, 177);
            this.btnGetDHCP.Name = "btnGetDHCP";
            this.btnGetDHCP.Size = new System.Drawing.Size(74, 23);
            this.btnGetDHCP.TabIndex = 4;
            this.btnGetDHCP.Text = "Get";
            this.btnGetDHCP.UseVisualStyleBackColor = true;
            this.btnGetDHCP.Click += new System.EventHandler(this.DHCP);
            // 
            // btnSetDHCP
            // 
            this.btnSetDHCP.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetDHCP.Location = new System.Drawing.Point(105, 177);
            this.btnSetDHCP.Name = "btnSetDHCP";
            this.btnSetDHCP.Size = new System.Drawing.Size(74, 23);
            this.btnSetDHCP.TabIndex = 5;
            this.btnSetDHCP.Text = "Set";
            this.btnSetDHCP.UseVisualStyleBackColor = true;
            this.btnSetDHCP.Click += new System.EventHandler(this.DHCP);
            // 
            // lblDHCP
            // 
            this.lblDHCP.AllowDrop = true;
            this.lblDHCP.BackColor = System.Drawing.Color.Gainsboro;
            this.lblDHCP.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblDHCP.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDHCP.Location = new System.Drawing.Point(29, 155);
            this.lblDHCP.Name = "lblDHCP";
            this.lblDHCP.Size = new System.Drawing.Size(150, 18);
            this.lblDHCP.TabIndex = 50;
            this.lblDHCP.Text = "DHCP";
            this.lblDHCP.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnGetIPtrapAddress
            // 
            this.btnGetIPtrapAddress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetIPtrapAddress.Location = new System.Drawing.Point(29, 246);
            this.btnGetIPtrapAddress.Name = "btnGetIPtrapAddress";
            this.btnGetIPtrapAddress.Size = new System.Drawing.Size(74, 23);
            this.btnGetIPtrapAddress.TabIndex = 6;
            this.btnGetIPtrapAddress.Text = "Get";
            this.btnGetIPtrapAddress.UseVisualStyleBackColor = true;
            this.btnGetIPtrapAddress.Click += new System.EventHandler(this.IPtrapAddress);
            // 
            // btnSetIPtrapAddress
            // 
            this.btnSetIPtrapAddress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetIPtrapAddress.Location = new System.Drawing.Point(105, 246);
            this.btnSetIPtrapAddress.Name = "btnSetIPtrapAddress";
            this.btnSetIPtrapAddress.Size = new System.Drawing.Size(74, 23);
            this.btnSetIPtrapAddress.TabIndex = 7;
            this.btnSetIPtrapAddress.Text = "Set";
            this.btnSetIPtrapAddress.UseVisualStyleBackColor = true;
            this.btnSetIPtrapAddress.Click += new System.EventHandler(this.IPtrapAddress);
            // 
            // lblIPtrapAddress
            // 
            this.lblIPtrapAddress.AllowDrop = true;
            this.lblIPtrapAddress.BackColor = System.Drawing.Color.Gainsboro;
            this.lblIPtrapAddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblIPtrapAddress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIPtrapAddress.Location = new System.Drawing.Point(29, 224);
            this.lblIPtrapAddress.Name = "lblIPtrapAddress";
            this.lblIPtrapAddress.Size = new System.Drawing.Size(150, 18);
            this.lblIPtrapAddress.TabIndex = 53;
            this.lblIPtrapAddress.Text = "IP trap address";
            this.lblIPtrapAddress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnGetTrapMask
            // 
            this.btnGetTrapMask.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnGetTrapMask.Location = new System.Drawing.Point(29, 314);
            this.btnGetTrapMask.Name = "btnGetTrapMask";
            this.btnGetTrapMask.Size = new System.Drawing.Size(74, 23);
            this.btnGetTrapMask.TabIndex = 8;
            this.btnGetTrapMask.Text = "Get";
            this.btnGetTrapMask.UseVisualStyleBackColor = true;
            this.btnGetTrapMask.Click += new System.EventHandler(this.TrapMask);
            // 
            // btnSetTrapMask
            // 
            this.btnSetTrapMask.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetTrapMask.Location = new System.Drawing.Point(105, 314);
            this.btnSetTrapMask.Name = "btnSetTrapMask";
            this.btnSetTrapMask.Size = new System.Drawing.Size(74, 23);
            this.btnSetTrapMask.TabIndex = 9;
            this.btnSetTrapMask.Text = "Set";
            this.btnSetTrapMask.UseVisualStyleBackColor = true;
            this.btnSetTrapMask.Click += new System.EventHandler(this.TrapMask);
            // 
            // lblTrapMask
            // 
            this.lblTrapMask.AllowDrop = true;
            this.lblTrapMask.BackColor = System.Drawing.Color.Gainsboro;
            this.lblTrapMask.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblTrapMask.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTrapMask.Location = new System.Drawing.Point(29, 292);
            this.lblTrapMask.Name = "lblTrapMask";
            this.lblTrapMask.Size = new System.Drawing.Size(150, 18);
            this.lblTrapMask.TabIndex = 56;
            this.lblTrapMask.Text = "Trap mask";
            this.lblTrapMask.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mtbIPaddress
            // 
            this.mtbIPaddress.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mtbIPaddress.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbIPaddress.Location = new System.Drawing.Point(29, 18);
            this.mtbIPaddress.Masked = ControlsLib.Mask.IPAddress;
            this.mtbIPaddress.Name = "mtbIPaddress";
            this.mtbIPaddress.Size = new System.Drawing.Size(150, 21);
            this.mtbIPaddress.TabIndex = 1;
            this.mtbIPaddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(385, 474);
            this.Controls.Add(this.btnGetTrapMask);
            this.Controls.Add(this.btnSetTrapMask);
            this.Controls.Add(this.lblTrapMask);
            this.Controls.Add(this.btnGetIPtrapAddress);
            this.Controls.Add(this.btnSetIPtrapAddress);
            this.Controls.Add(this.lblIPtrapAddress);
            this.Controls.Add(this.btnGetDHCP);
            this.Controls.Add(this.btnSetDHCP);
            this.Controls.Add(this.lblDHCP);
            this.Controls.Add(this.btnGetMaxCurrent);
            this.Controls.Add(this.btnSetMaxCurrent);
            this.Controls.Add(this.lblMaxCurrent);
            this.Controls.Add(this.btnGetMinVoltage);
            this.Controls.Add(this.btnSetMinVoltage);
            this.Controls.Add(this.lblMinVoltage);
            this.Controls.Add(this.btnGetMaxVoltage);
            this.Controls.Add(this.btnSetMaxVoltage);
            this.Controls.Add(this.lblMaxVoltage);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.mtbIPaddress);
            this.Controls.Add(this.btnGetIPparameters);
            this.Controls.Add(this.btnSetIPparameters);
            this.Controls.Add(this.lblIPparameters);
            this.Controls.Add(this.btnGetLog);
            this.Controls.Add(this.lblLog);
            this.Controls.Add(this.btnGetLogUsage);
            this.Controls.Add(this.btnSetLogUsage);
            this.Controls.Add(this.lblLogUsage);
            this.Controls.Add(this.btnGetTime);
            this.Controls.Add(this.btnSetTime);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.btnGetMACaddress);
            this.Controls.Add(this.lblMACaddress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "UPS monitor setup";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnGetMACaddress;
        private System.Windows.Forms.Label lblMACaddress;
        private System.Windows.Forms.Button btnGetTime;
        private System.Windows.Forms.Button btnSetTime;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Button btnGetLogUsage;
        private System.Windows.Forms.Button btnSetLogUsage;
        private System.Windows.Forms.Label lblLogUsage;
        private System.Windows.Forms.Button btnGetLog;
        private System.Windows.Forms.Label lblLog;
        private System.Windows.Forms.Button btnGetIPparameters;
        private System.Windows.Forms.Button btnSetIPparameters;
        private System.Windows.Forms.Label lblIPparameters;
        private ControlsLib.MaskedTextBox mtbIPaddress;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnGetMaxVoltage;
        private System.Windows.Forms.Button btnSetMaxVoltage;
        private System.Windows.Forms.Label lblMaxVoltage;
        private System.Windows.Forms.Button btnGetMinVoltage;
        private System.Windows.Forms.Button btnSetMinVoltage;
        private System.Windows.Forms.Label lblMinVoltage;
        private System.Windows.Forms.Button btnGetMaxCurrent;
        private System.Windows.Forms.Button btnSetMaxCurrent;
        private System.Windows.Forms.Label lblMaxCurrent;
        private System.Windows.Forms.Button btnGetDHCP;
        private System.Windows.Forms.Button btnSetDHCP;
        private System.Windows.Forms.Label lblDHCP;
        private System.Windows.Forms.Button btnGetIPtrapAddress;
        private System.Windows.Forms.Button btnSetIPtrapAddress;
        private System.Windows.Forms.Label lblIPtrapAddress;
        private System.Windows.Forms.Button btnGetTrapMask;
        private System.Windows.Forms.Button btnSetTrapMask;
        private System.Windows.Forms.Label lblTrapMask;
    }
}
