namespace UPSmonitorSetup.Dialogs
{
    partial class IPparametersForm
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
            this.lblIPaddress = new System.Windows.Forms.Label();
            this.mtbIPaddress = new ControlsLib.MaskedTextBox();
            this.lblDefaultGateway = new System.Windows.Forms.Label();
            this.mtbDefaultGateway = new ControlsLib.MaskedTextBox();
            this.lblSubnetMask = new System.Windows.Forms.Label();
            this.mtbSubnetMask = new ControlsLib.MaskedTextBox();
            this.lblDNS1 = new System.Windows.Forms.Label();
            this.mtbDNS1 = new ControlsLib.MaskedTextBox();
            this.lblDNS2 = new System.Windows.Forms.Label();
            this.mtbDNS2 = new ControlsLib.MaskedTextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblIPaddress
            // 
            this.lblIPaddress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIPaddress.Location = new System.Drawing.Point(12, 14);
            this.lblIPaddress.Name = "lblIPaddress";
            this.lblIPaddress.Size = new System.Drawing.Size(120, 18);
            this.lblIPaddress.TabIndex = 7;
            this.lblIPaddress.Text = "IP address";
            // 
            // mtbIPaddress
            // 
            this.mtbIPaddress.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mtbIPaddress.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbIPaddress.Location = new System.Drawing.Point(138, 12);
            this.mtbIPaddress.Masked = ControlsLib.Mask.IPAddress;
            this.mtbIPaddress.Name = "mtbIPaddress";
            this.mtbIPaddress.Size = new System.Drawing.Size(150, 21);
            this.mtbIPaddress.TabIndex = 0;
            this.mtbIPaddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblDefaultGateway
            // 
            this.lblDefaultGateway.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDefaultGateway.Location = new System.Drawing.Point(12, 42);
            this.lblDefaultGateway.Name = "lblDefaultGateway";
            this.lblDefaultGateway.Size = new System.Drawing.Size(120, 18);
            this.lblDefaultGateway.TabIndex = 8;
            this.lblDefaultGateway.Text = "Default gateway";
            // 
            // mtbDefaultGateway
            // 
            this.mtbDefaultGateway.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mtbDefaultGateway.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbDefaultGateway.Location = new System.Drawing.Point(138, 40);
            this.mtbDefaultGateway.Masked = ControlsLib.Mask.IPAddress;
            this.mtbDefaultGateway.Name = "mtbDefaultGateway";
            this.mtbDefaultGateway.Size = new System.Drawing.Size(150, 21);
            this.mtbDefaultGateway.TabIndex = 1;
            this.mtbDefaultGateway.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblSubnetMask
            // 
            this.lblSubnetMask.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSubnetMask.Location = new System.Drawing.Point(12, 70);
            this.lblSubnetMask.Name = "lblSubnetMask";
            this.lblSubnetMask.Size = new System.Drawing.Size(120, 18);
            this.lblSubnetMask.TabIndex = 9;
            this.lblSubnetMask.Text = "Subnet mask";
            // 
            // mtbSubnetMask
            // 
            this.mtbSubnetMask.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mtbSubnetMask.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbSubnetMask.Location = new System.Drawing.Point(138, 68);
            this.mtbSubnetMask.Masked = ControlsLib.Mask.IPAddress;
            this.mtbSubnetMask.Name = "mtbSubnetMask";
            this.mtbSubnetMask.Size = new System.Drawing.Size(150, 21);
            this.mtbSubnetMask.TabIndex = 2;
            this.mtbSubnetMask.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblDNS1
            // 
            this.lblDNS1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDNS1.Location = new System.Drawing.Point(12, 98);
            this.lblDNS1.Name = "lblDNS1";
            this.lblDNS1.Size = new System.Drawing.Size(120, 18);
            this.lblDNS1.TabIndex = 10;
            this.lblDNS1.Text = "DNS 1";
            // 
            // mtbDNS1
            // 
            this.mtbDNS1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mtbDNS1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbDNS1.Location = new System.Drawing.Point(138, 96);
            this.mtbDNS1.Masked = ControlsLib.Mask.IPAddress;
            this.mtbDNS1.Name = "mtbDNS1";
            this.mtbDNS1.Size = new System.Drawing.Size(150, 21);
            this.mtbDNS1.TabIndex = 3;
            this.mtbDNS1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblDNS2
            // 
            this.lblDNS2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDNS2.Location = new System.Drawing.Point(12, 126);
            this.lblDNS2.Name = "lblDNS2";
            this.lblDNS2.Size = new System.Drawing.Size(120, 18);
            this.lblDNS2.TabIndex = 11;
            this.lblDNS2.Text = "DNS 2";
            // 
            // mtbDNS2
            // 
            this.mtbDNS2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mtbDNS2.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mtbDNS2.Location = new System.Drawing.Point(138, 124);
            this.mtbDNS2.Masked = ControlsLib.Mask.IPAddress;
            this.mtbDNS2.Name = "mtbDNS2";
            this.mtbDNS2.Size = new System.Drawing.Size(150, 21);
            this.mtbDNS2.TabIndex = 4;
            this.mtbDNS2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(132, 160);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(213, 160);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // IPparametersForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightGray;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 195);
            this.Controls.Add(this.lblIPaddress);
            this.Controls.Add(this.mtbIPaddress);
            this.Controls.Add(this.lblDefaultGateway);
            this.Controls.Add(this.mtbDefaultGateway);
            this.Controls.Add(this.lblSubnetMask);
            this.Controls.Add(this.mtbSubnetMask);
            this.Controls.Add(this.lblDNS1);
            this.Controls.Add(this.mtbDNS1);
            this.Controls.Add(this.lblDNS2);
            this.Controls.Add(this.mtbDNS2);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IPparametersForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IP parameters";
            this.Load += new System.EventHandler(this.AddressDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblIPaddress;
        private ControlsLib.MaskedTextBox mtbIPaddress;
        private System.Windows.Forms.Label lblDefaultGateway;
        private ControlsLib.MaskedTextBox mtbDefaultGateway;
        private System.Windows.Forms.Label lblSubnetMask;
        private ControlsLib.MaskedTextBox mtbSubnetMask;
        private System.Windows.Forms.Label lblDNS1;
        private ControlsLib.MaskedTextBox mtbDNS1;
        private System.Windows.Forms.Label lblDNS2;
        private ControlsLib.MaskedTextBox mtbDNS2;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
