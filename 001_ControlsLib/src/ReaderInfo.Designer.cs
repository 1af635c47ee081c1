using System;
using System.Windows.Forms;
using System.Drawing;
using ReaderInterface;

namespace ControlsLib
{
    public class ReaderInfo : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ReaderInfo()
        {
            InitializeComponent();
        }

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

        public void ShowInfo()
        {
            if (selection.Checked)
            {
                ReaderFactory.TechnologyType = "MIFARE";
                IReaderInterface reader = ReaderFactory.GetReader;

                int adr, adr2, adr3, adr4;
                string[] ips;

                try
                {
                    ips = IPaddress.Text.Split(new char[] { '.' });
                    Int32.TryParse(ips[0], out adr);
                    Int32.TryParse(ips[1], out adr2);
                    Int32.TryParse(ips[2], out adr3);
                    Int32.TryParse(ips[3], out adr4);

                    if (adr4 == 0)
                    {
                        RTC.Text = "yyyy-MM-dd hh:mm:ss";
                        MACaddress.Text = "XX-XX-XX-XX-XX-XX";
                        FWversion.Text = "Firmware version";
                        return;
                    }

                    Cursor.Current = Cursors.WaitCursor;

                    int address = (adr << 24) + (adr2 << 16) + (adr3 << 8) + adr4;
                    RTC.Text = reader.GetTime(address);
                    MACaddress.Text = reader.GetMACaddress(address);
                    FWversion.Text = reader.GetFirmwareVersion(address);
                }
                catch (Exception)
                {
                    RTC.Text = "yyyy-MM-dd hh:mm:ss";
                    MACaddress.Text = "XX-XX-XX-XX-XX-XX";
                    FWversion.Text = "Firmware version";

                    MessageBox.Show("Error getting reader info!", "Info");
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        public void SetTime()
        {
            if (selection.Checked)
            {
                ReaderFactory.TechnologyType = "MIFARE";
                IReaderInterface reader = ReaderFactory.GetReader;

                int adr, adr2, adr3, adr4;
                string[] ips;

                try
                {
                    ips = IPaddress.Text.Split(new char[] { '.' });
                    Int32.TryParse(ips[0], out adr);
                    Int32.TryParse(ips[1], out adr2);
                    Int32.TryParse(ips[2], out adr3);
                    Int32.TryParse(ips[3], out adr4);

                    if (adr4 == 0)
                    {
                        RTC.Text = "yyyy-MM-dd hh:mm:ss";
                        MACaddress.Text = "XX-XX-XX-XX-XX-XX";
                        FWversion.Text = "Firmware version";
                        return;
                    }

                    Cursor.Current = Cursors.WaitCursor;

                    int address = (adr << 24) + (adr2 << 16) + (adr3 << 8) + adr4;
                    reader.SetTime(address);
                    RTC.Text = reader.GetTime(address);
                }
                catch (Exception)
                {
                    RTC.Text = "yyyy-MM-dd hh:mm:ss";
                    MACaddress.Text = "XX-XX-XX-XX-XX-XX";
                    FWversion.Text = "Firmware version";

                    MessageBox.Show("Error getting reader info!", "Info");
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.RTC = new System.Windows.Forms.Label();
            this.MACaddress = new System.Windows.Forms.Label();
            this.FWversion = new System.Windows.Forms.Label();
            this.selection = new System.Windows.Forms.CheckBox();
            this.IPaddress = new MaskedTextBox();
            this.SuspendLayout();
            // 
            // RTC
            // 
            this.RTC.AutoSize = true;
            this.RTC.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RTC.Location = new System.Drawing.Point(161, 0);
            this.RTC.Name = "RTC";
            this.RTC.Size = new System.Drawing.Size(141, 16);
            this.RTC.TabIndex = 2;
            this.RTC.Text = "yyyy-MM-dd hh:mm:ss";
            // 
            // MACaddress
            // 
            this.MACaddress.AutoSize = true;
            this.MACaddress.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MACaddress.Location = new System.Drawing.Point(24, 24);
            this.MACaddress.Name = "MACaddress";
            this.MACaddress.Size = new System.Drawing.Size(126, 14);
            this.MACaddress.TabIndex = 3;
            this.MACaddress.Text = "XX-XX-XX-XX-XX-XX";
            // 
            // FWversion
            // 
            this.FWversion.AutoSize = true;
            this.FWversion.Font = new System.Drawing.Font("Arial Narrow", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FWversion.ForeColor = System.Drawing.Color.Blue;
            this.FWversion.Location = new System.Drawing.Point(160, 23);
            this.FWversion.Name = "FWversion";
            this.FWversion.Size = new System.Drawing.Size(79, 15);
            this.FWversion.TabIndex = 4;
            this.FWversion.Text = "Firmware version";
            // 
            // selection
            //
            this.selection.AutoSize = true;
            this.selection.Location = new System.Drawing.Point(4, 3);
            this.selection.Name = "selection";
            this.selection.Size = new System.Drawing.Size(15, 14);
            this.selection.TabIndex = 0;
            this.selection.UseVisualStyleBackColor = true;
            // 
            // IPaddress
            // 
            this.IPaddress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IPaddress.ForeColor = System.Drawing.Color.Blue;
            this.IPaddress.Location = new System.Drawing.Point(25, -3);
            this.IPaddress.Masked = Mask.IPAddress;
            this.IPaddress.Name = "IPaddress";
            this.IPaddress.Size = new System.Drawing.Size(126, 21);
            this.IPaddress.TabIndex = 1;
            this.IPaddress.Text = "10.20.8.0";
            this.IPaddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //
            // ReaderInfo
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.selection);
            this.Controls.Add(this.FWversion);
            this.Controls.Add(this.MACaddress);
            this.Controls.Add(this.RTC);
            this.Controls.Add(this.IPaddress);
            this.Name = "ReaderInfo";
            this.Size = new System.Drawing.Size(352, 41);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label RTC;
        private System.Windows.Forms.Label MACaddress;
        private System.Windows.Forms.Label FWversion;
        public MaskedTextBox IPaddress;
        public System.Windows.Forms.CheckBox selection;
    }
}
