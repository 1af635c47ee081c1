/*
 * Windows Forms front end that configures a networked device through one RFIDDevice object. The
 * user connects by IP address, and the address is kept in UPSmonitor.ini between runs. Each
 * Get/Set button pair shares one handler that branches on the clicked button's Text. Almost every
 * device call returns an int where nonzero means failure; Open is the exception, where nonzero
 * means success. After each operation, WriteAppLog appends the device's SeqLog lines to
 * AppLog.txt. MainForm_Load must create rfid and open the log stream before any handler runs, and
 * MainForm_FormClosing disconnects before closing that stream.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using RFID;
using ControlsLib;

namespace UPSmonitorSetup
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Address used for the connection, taken from the text box on Connect or from the first
        /// line of UPSmonitor.ini at load; an empty string makes ConnectDevice return without
        /// trying to connect.
        /// </summary>
        private string IPaddress;
        /// <summary>
        /// Created in MainForm_Load with logging enabled; every handler, ConnectDevice and
        /// WriteAppLog go through this one instance.
        /// </summary>
        private RFIDDevice rfid;
        /// <summary>
        /// File stream for AppLog.txt, opened for appending in MainForm_Load and closed in
        /// MainForm_FormClosing after the final disconnect.
        /// </summary>
        private FileStream fslog;
        /// <summary>
        /// Writer over fslog that WriteAppLog uses; the Log handler declares locals with the same
        /// names, so its Log.txt streams never touch this one.
        /// </summary>
        private StreamWriter swlog;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets up in a fixed order: the device object first, with logging on so its SeqLog is
        /// filled; then the append-mode application log, which keeps earlier sessions' entries;
        /// then the saved address, which only fills the text box and does not connect.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                rfid = new RFIDDevice();
                rfid.logging = true;

                fslog = File.Open("AppLog.txt", FileMode.Append, FileAccess.Write);
                swlog = new StreamWriter(fslog);

                RetrieveAddress();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
        }

        /// <summary>
        /// Disconnecting first lets DisconnectDevice's WriteAppLog still write through swlog before
        /// the writer and its stream are closed.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                DisconnectDevice();

                swlog.Close();
                fslog.Close();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
        }

        /// <summary>
        /// One button both connects and disconnects: its Text decides the action, and
        /// ConnectDevice/DisconnectDevice switch that Text between "Connect" and "Disconnect".
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                if (((Button)sender).Text == "Connect")
                {
                    // The address is saved before the connection attempt, so it is kept in
                    // UPSmonitor.ini even when the device cannot be reached.
                    IPaddress = mtbIPaddress.Text;

                    SaveAddress();

                    ConnectDevice();
                }
                else
                    if (((Button)sender).Text == "Disconnect")
                    {
                        DisconnectDevice();
                    }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }

        }

        /// <summary>
        /// Closes any open link first, so connecting to a new address drops the old one, then
        /// mirrors IPaddress back into the text box. A nonzero return from rfid.Open counts as
        /// success here, unlike the other device calls. An exception from Open is handled the same
        /// way as a zero return: the button goes back to "Connect" and a message is shown. The
        /// finally block restores the cursor and logs in both cases.
        /// </summary>
        private void ConnectDevice()
        {
            DisconnectDevice();

            mtbIPaddress.Text = IPaddress;

            if (IPaddress == string.Empty)
                return;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (rfid.Open(IPaddress) != 0)
                {
                    this.Text = "UPSmonitor >> " + IPaddress;
                    btnConnect.Text = "Disconnect";
                }
                else
                {
                    btnConnect.Text = "Connect";
                    MessageBox.Show("Connection to " + IPaddress + " not established!", "Info");
                }
            }
            catch 
            {
                btnConnect.Text = "Connect";
                MessageBox.Show("Connection to " + IPaddress + " not established!", "Info");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                WriteAppLog();

            }

        }

        /// <summary>
        /// The title and button text are reset before closing, so the form shows the disconnected
        /// state even if Close throws; that exception is swallowed, and the sequence log is still
        /// written in finally.
        /// </summary>
        private void DisconnectDevice()
        {
            try
            {
                this.Text = "UPSmonitor";
                btnConnect.Text = "Connect";

                if (rfid.IsOpen)
                    rfid.Close();

            }
            catch { }
            finally
            {
                WriteAppLog();
            }

        }

        /// <summary>
        /// Reads six bytes and shows them as uppercase two-digit hex joined by hyphens; for
        /// example, bytes 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E become "00-1A-2B-3C-4D-5E".
        /// </summary>
        private void MACaddress(object sender, EventArgs e)
        {
            try
            {
                string s = "";
                byte[] MACaddr = new byte[6];

                if (((Button)sender).Text == "Get")
                {
                    if (rfid.GetMACaddress(MACaddr) != 0)
                    {
                        MessageBox.Show("Error getting MAC address!", "Info");
                        return;
                    }

                    for (int i = 0; i < MACaddr.Length; i++)
                    {
                        s += MACaddr[i].ToString("X02");
                        // The hyphen is written only between bytes, not after the sixth.
                        if (i < MACaddr.Length - 1)
                            s += "-";
                    }

                    MessageBox.Show("MAC address: " + s);
                }
                else
                    if (((Button)sender).Text == "Set")
                    {

                    }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
            finally
            {
                WriteAppLog();

            }

        }

        /// <summary>
        /// The device clock is exchanged as single bytes, with the year kept as a two-digit offset
        /// from 2000.
        /// </summary>
        private void ClickTime(object sender, EventArgs e)
        {
            try
            {
                byte yy = 0, mm = 0, dd = 0, dw = 0, hh = 0, mnt = 0, ss = 0, ms = 0;
                string s;

                if (((Button)sender).Text == "Get")
                {
                    if (rfid.GetRTC(out yy, out mm, out dd, out dw, out hh, out mnt, out ss, out ms) != 0)
                    {
                        MessageBox.Show("Error getting device time!", "Info");
                        return;
                    }

                    // The two-digit year gets a "20" prefix, so yy = 7 is shown as 2007; only
                    // date, hour, minute and second are displayed.
                    s = "20" + yy.ToString("D2") + "-" + mm.ToString("D2") + "-" + dd.ToString("D2") + " "
                       + hh.ToString("D2") + ":" + mnt.ToString("D2") + ":" + ss.ToString("D2");

                    MessageBox.Show("Device time: " + s);
                }
                else
                    if (((Button)sender).Text == "Set")
                    {
                        DateTime now = DateTime.Now;
                        // Sends the PC's local time; for year 2024 the byte is 24. The DayOfWeek
                        // cast sends Sunday as 0 through Saturday as 6, and milliseconds are
                        // always sent as 0.
                        yy = (byte)(now.Year - 2000);
                        mm = (byte)now.Month;
                        dd = (byte)now.Day;
                        dw = (byte)now.DayOfWeek;
                        hh = (byte)now.Hour;
                        mnt = (byte)now.Minute;
                        ss = (byte)now.Second;
                        ms = 0;

                        if (rfid.SetRTC(yy, mm, dd, dw, hh, mnt, ss, ms) != 0)
                            MessageBox.Show("Error setting device time!", "Info");
                    }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
            finally
            {
                WriteAppLog();

            }

        }

        /// <summary>
        /// Get shows the device's log usage as a byte percentage. Set can only erase the log, which
        /// resets usage to 0%, and does so only after the user answers Yes. The finally block
        /// restores the cursor after success, an early return or an exception.
        /// </summary>
        private void LogUsage(object sender, EventArgs e)
        {
            try
            {
                byte bvalue = 0;

                if (((Button)sender).Text == "Get")
                {
                    if (rfid.GetLogOccupied(out bvalue) != 0)
                    {
                        MessageBox.Show("Error getting Log usage!", "Info");
                        return;
                    }

                    MessageBox.Show("Log usage [%]: " + bvalue.ToString());
                }
                else
                    if (((Button)sender).Text == "Set")
                    {
                        DialogResult dlgResult = MessageBox.Show("Erase Log (set Log usage to 0%) ?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dlgResult == DialogResult.Yes)
                        {
                            Cursor.Current = Cursors.WaitCursor;

                            if (rfid.EraseLog() != 0)
                                MessageBox.Show("Error erasing Log!", "Info");
                        }
                    }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                WriteAppLog();

            }
        }

        /// <summary>
        /// Downloads the device log, writes it to Log.txt and opens that file in Notepad.
        /// FileMode.Create truncates Log.txt, so each Get replaces the previous download. A null
        /// from DownloadLog means an error message was already shown, and nothing is written.
        /// </summary>
        private void Log(object sender, EventArgs e)
        {
            try
            {
                ArrayList arrLog;
                FileStream fslog;
                StreamWriter swlog;
                ReaderInterface.LogLine log;
                string s;

                if (((Button)sender).Text == "Get")
                {
                    arrLog = null;
                    fslog = null;
                    swlog = null;

                    Cursor.Current = Cursors.WaitCursor;

                    arrLog = DownloadLog();
                    if (arrLog == null)
                        return;

                    fslog = File.Open("Log.txt", FileMode.Create);
                    swlog = new StreamWriter(fslog);

                    foreach (Object item in arrLog)
                    {
                        log = (ReaderInterface.LogLine)item;

                        // Each line has tab-separated TagID, Antenna, Event, Action and DateTime
                        // fields, in that order.
                        s = log.TagID + "\t" + log.Antenna + "\t" + log.Event + "\t" + log.Action + "\t" + log.DateTime;
                        swlog.WriteLine(s);
                    }

                    swlog.Close();
                    fslog.Close();

                    // Notepad gets the relative name Log.txt, so it resolves against the same
                    // working directory that File.Open used.
                    System.Diagnostics.Process.Start("notepad.exe", "Log.txt");
                }
                else
                    if (((Button)sender).Text == "Set")
                    {

                    }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                WriteAppLog();

            }

        }

        /// <summary>
        /// Fetches the log table from the device in 16-byte packages and splits it into 16-byte
        /// records. It returns null after showing a message if any device call fails, and an empty
        /// list if the table holds fewer than 16 bytes.
        /// </summary>
        private ArrayList DownloadLog()
        {
            ArrayList arrLog = new ArrayList();

            try
            {
                int Size = 0;
                int NumberOfReadPackages;
                byte[] data;
                byte[] pkg = new byte[16];
                int i, j;
                int numlines;
                ReaderInterface.LogLine log;
                byte[] logline;

                // The call reports the table's total size in bytes through Size; the selector 4 is
                // passed the same way to NextDownloadTable.
                if (rfid.StartDownloadTable(out Size, 4) != 0)
                {
                    MessageBox.Show("Error getting Log table size!", "Info");
                    return null;
                }

                // The package count is Size/16 rounded up; for example, Size 40 gives 2 with
                // remainder 8, so 3 packages and a 48-byte buffer.
                NumberOfReadPackages = Size / 16;
                if (Size % 16 > 0)
                    NumberOfReadPackages++;

                data = new byte[NumberOfReadPackages * 16];

                // Packages are numbered from 1, so package i fills bytes (i-1)*16 through
                // (i-1)*16+15 of data.
                for (i = 1; i <= NumberOfReadPackages; i++)
                {
                    if (rfid.NextDownloadTable(i, pkg, 4) != 0)
                    {
                        MessageBox.Show("Error getting package " + i.ToString(), "Info");
                        return null;
                    }

                    for (j = 0; j < 16; j++)
                    {
                        data[(i - 1) * 16 + j] = pkg[j];
                    }
                }

                // The record count rounds down, so with Size 40 only 2 records are parsed and the
                // 8 trailing bytes are ignored.
                numlines = Size / 16;
                if (numlines > 0)
                {
                    log = null;
                    logline = new byte[16];

                    for (i = 0; i < numlines; i++)
                    {
                        for (j = 0; j < 16; j++)
                        {
                            logline[j] = data[i * 16 + j];
                        }

                        log = new ReaderInterface.LogLine(logline);
                        arrLog.Add(log);
                    }
                }

                return arrLog;
            }
            catch (Exception err)
            {
                throw err;
            }

        }

        /// <summary>
        /// Get reads the address, gateway, subnet mask and both DNS entries into the dialog's
        /// fields and shows them read-only. Set reads the same values first, so the dialog opens
        /// filled in. If the dialog is not cancelled, it writes the same five fields back to the
        /// device. A failed read skips the dialog entirely.
        /// </summary>
        private void IPparameters(object sender, EventArgs e)
        {
            Dialogs.IPparametersForm frm = new UPSmonitorSetup.Dialogs.IPparametersForm();

            try
            {
                if (((Button)sender).Text == "Get")
                {
                    frm.onlyread = true;

                    if (rfid.GetIPparameters(frm.ipaddress, frm.defaultgateway, frm.subnetmask, frm.DNS1, frm.DNS2) != 0)
                    {
                        MessageBox.Show("Error getting IP parameters!", "Info");
                        return;
                    }

                    frm.ShowDialog();
                }
                else
                    if (((Button)sender).Text == "Set")
                    {
                        frm.onlyread = false;

                        if (rfid.GetIPparameters(frm.ipaddress, frm.defaultgateway, frm.subnetmask, frm.DNS1, frm.DNS2) != 0)
                        {
                            MessageBox.Show("Error setting IP parameters!", "Info");
                            return;
                        }

                        frm.ShowDialog();
                        if (!frm.cancel)
                        {
                            if (rfid.SetIPparameters(frm.ipaddress, frm.defaultgateway, frm.subnetmask, frm.DNS1, frm.DNS2) != 0)
                            {
                                MessageBox.Show("Error setting IP parameters!", "Info");
                                return;
                            }
                        }
                    }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
            finally
            {
                WriteAppLog();

            }

        }

        /// <summary>
        /// FileMode.OpenOrCreate creates an empty UPSmonitor.ini on first run, and only its first
        /// line is read.
        /// </summary>
        private void RetrieveAddress()
        {
            try
            {
                FileStream fs = File.Open("UPSmonitor.ini", FileMode.OpenOrCreate, FileAccess.Read);
                StreamReader sr = new StreamReader(fs);

                IPaddress = sr.ReadLine();

                sr.Close();
                fs.Close();

                // On an empty file ReadLine returns null, which becomes an empty string; the text
                // box then keeps its current contents.
                if (IPaddress == null) IPaddress = string.Empty; else mtbIPaddress.Text = IPaddress;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
        }

        /// <summary>
        /// FileMode.Create truncates the file, so UPSmonitor.ini only ever holds the latest address
        /// on its single line.
        /// </summary>
        private void SaveAddress()
        {
            try
            {
                FileStream fs = File.Open("UPSmonitor.ini", FileMode.Create, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);
                sw.WriteLine(IPaddress);

                sw.Close();
                fs.Close();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
        }

        /// <summary>
        /// Copies every non-blank entry of the device's SeqLog into AppLog.txt. A timestamp line
        /// goes before each entry that starts with "CMD", grouping it with the non-CMD entries that
        /// follow. All exceptions are swallowed, so a logging problem never interrupts the handler
        /// calling it from its finally block.
        /// </summary>
        private void WriteAppLog()
        {
            try
            {
                if (rfid.SeqLog == null)
                    return;

                for (int i = 0; i < rfid.SeqLog.Length; i++)
                {
                    if (rfid.SeqLog[i].Trim().Length > 0)
                    {
                        if (rfid.SeqLog[i].StartsWith("CMD"))
                            swlog.WriteLine("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]");

                        swlog.WriteLine(rfid.SeqLog[i]);
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// Splits an int into four bytes, least significant first; for example, 999000 (0x000F3E58)
        /// becomes 0x58, 0x3E, 0x0F, 0x00.
        /// </summary>
        private byte[] Int2LittleEndian(int i)
        {
            byte[] bytes = new byte[4];

            bytes[0] = (byte)(i & 0xff);
            bytes[1] = (byte)((i & 0xff00) >> 8);
            bytes[2] = (byte)((i & 0xff0000) >> 16);
            bytes[3] = (byte)((i & 0xff000000) >> 24);

            return bytes;
        }

        /// <summary>
        /// Rebuilds the int from the first four bytes, least significant first, so 0x58, 0x3E,
        /// 0x0F, 0x00 gives 999000. A set high bit in b[3] gives a negative result.
        /// </summary>
        private int LittleEndian2Int(byte[] b)
        {
            return b[0] + (b[1] << 8) + (b[2] << 16) + (b[3] << 24);
        }

        /// <summary>
        /// Fills only the low two bytes of a four-byte array, so 0x1234 becomes 0x34, 0x12, 0, 0,
        /// and any bits above 16 are dropped.
        /// </summary>
        private byte[] Int2ShortLittleEndian(int i)
        {
            byte[] bytes = new byte[4];

            bytes[0] = (byte)(i & 0xff);
            bytes[1] = (byte)((i & 0xff00) >> 8);

            return bytes;
        }

        /// <summary>
        /// Reads two bytes, least significant first, giving 0 to 65535; for example, 0x34, 0x12
        /// gives 4660.
        /// </summary>
        private int ShortLittleEndian2Int(byte[] b)
        {
            return b[0] + (b[1] << 8);
        }

        /// <summary>
        /// The device stores max voltage as a four-byte little-endian count of millivolts. Get
        /// decodes and shows it. Set takes a value from the InputData dialog, with 0 and 999000 as
        /// its limits, encodes it and sends it unless the dialog was cancelled.
        /// </summary>
        private void MaxVoltage(object sender, EventArgs e)
        {
            try
            {
                byte[] bvalue = new byte[4];
                int ivalue;
                Dialogs.InputData frm;

                if (((Button)sender).Text == "Get")
                {
                    if (rfid.GetMaxVoltage(bvalue) != 0)
                    {
                        MessageBox.Show("Error getting max voltage!", "Info");
                        return;
                    }

                    ivalue = LittleEndian2Int(bvalue);

                    MessageBox.Show("Max voltage [mV]: " + ivalue.ToString());
                }
                else
                    if (((Button)sender).Text == "Set")
                    {
                        frm = new Dialogs.InputData("Max voltage [mV]", 0, 999000, true);
                        frm.ShowDialog();
                        if (frm.cancel)
                            return;

                        ivalue = frm.result;
                        bvalue = Int2LittleEndian(ivalue);

                        if (rfid.SetMaxVoltage(bvalue) != 0)
                            MessageBox.Show("Error setting max voltage!", "Info");
                    }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
            finally
            {
                WriteAppLog();

            }

        }

        /// <summary>
        /// Same pattern as MaxVoltage, for the minimum voltage in millivolts, also with 0 and
        /// 999000 as the dialog limits.
        /// </summary>
        private void MinVoltage(object sender, EventArgs e)
        {
            try
            {
                byte[] bvalue = new byte[4];
                int ivalue;
                Dialogs.InputData frm;

                if (((Button)sender).Text == "Get")
                {
                    if (rfid.GetMinVoltage(bvalue) != 0)
                    {
                        MessageBox.Show("Error getting min voltage!", "Info");
                        return;
                    }

                    ivalue = LittleEndian2Int(bvalue);

                    MessageBox.Show("Min voltage [mV]: " + ivalue.ToString());
                }
                else
                    if (((Button)sender).Text == "Set")
                    {
                        frm = new Dialogs.InputData("Min voltage [mV]", 0, 999000, true);
                        frm.ShowDialog();
                        if (frm.cancel)
                            return;

                        ivalue = frm.result;
                        bvalue = Int2LittleEndian(ivalue);

                        if (rfid.SetMinVoltage(bvalue) != 0)
                            MessageBox.Show("Error setting min voltage!", "Info");
                    }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
            finally
            {
                WriteAppLog();

            }

        }

        /// <summary>
        /// Same pattern as MaxVoltage, for the maximum current in milliamps, with 0 and 99000 as
        /// the dialog limits.
        /// </summary>
        private void MaxCurrent(object sender, EventArgs e)
        {
            try
            {
                byte[] bvalue = new byte[4];
                int ivalue;
                Dialogs.InputData frm;

                if (((Button)sender).Text == "Get")
                {
                    if (rfid.GetMaxCurrent(bvalue) != 0)
                    {
                        MessageBox.Show("Error getting max current!", "Info");
                        return;
                    }

                    ivalue = LittleEndian2Int(bvalue);

                    MessageBox.Show("Max current [mA]: " + ivalue.ToString());
                }
                else
                    if (((Button)sender).Text == "Set")
                    {
                        frm = new Dialogs.InputData("Max current [mA]", 0, 99000, true);
                        frm.ShowDialog();
                        if (frm.cancel)
                            return;

                        ivalue = frm.result;
                        bvalue = Int2LittleEndian(ivalue);

                        if (rfid.SetMaxCurrent(bvalue) != 0)
                            MessageBox.Show("Error setting max current!", "Info");
                    }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
            finally
            {
                WriteAppLog();

            }

        }

        /// <summary>
        /// DHCP is a single byte: 0 is shown as disabled and 1 as enabled, and any other value
        /// shows no message.
        /// </summary>
        private void DHCP(object sender, EventArgs e)
        {
            try
            {
                byte bvalue = 0;

                if (((Button)sender).Text == "Get")
                {
                    if (rfid.GetDHCP(out bvalue) != 0)
                    {
                        MessageBox.Show("Error getting DHCP!", "Info");
                        return;
                    }

                    if (bvalue == 0)
                        MessageBox.Show("DHCP is disabled!");
                    else
                        if (bvalue == 1)
                            MessageBox.Show("DHCP is enabled!");
                }
                else
                    if (((Button)sender).Text == "Set")
                    {
                        // Answering No (or closing the prompt) sends 0, so Set always writes a
                        // value and turns DHCP off unless the user chooses Yes.
                        DialogResult dlgResult = MessageBox.Show("Enable DHCP?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (dlgResult == DialogResult.Yes)
                            bvalue = 1;
                        else
                            bvalue = 0;

                        if (rfid.SetDHCP(bvalue) != 0)
                            MessageBox.Show("Error setting DHCP!", "Info");
                    }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
            finally
            {
                WriteAppLog();

            }

        }

        /// <summary>
        /// Same read-then-edit pattern as IPparameters, for the single trap address: Get shows the
        /// value read-only, and Set shows the current value for editing and writes it back unless
        /// the dialog is cancelled.
        /// </summary>
        private void IPtrapAddress(object sender, EventArgs e)
        {
            Dialogs.IPtrapAddressForm frm = new UPSmonitorSetup.Dialogs.IPtrapAddressForm();

            try
            {
                if (((Button)sender).Text == "Get")
                {
                    frm.onlyread = true;

                    if (rfid.GetTrapIP(frm.ipaddress) != 0)
                    {
                        MessageBox.Show("Error getting trap IP address!", "Info");
                        return;
                    }

                    frm.ShowDialog();
                }
                else
                    if (((Button)sender).Text == "Set")
                    {
                        frm.onlyread = false;

                        if (rfid.GetTrapIP(frm.ipaddress) != 0)
                        {
                            MessageBox.Show("Error getting trap IP address!", "Info");
                            return;
                        }

                        frm.ShowDialog();
                        if (!frm.cancel)
                        {
                            if (rfid.SetTrapIP(frm.ipaddress) != 0)
                            {
                                MessageBox.Show("Error setting trap IP address!", "Info");
                                return;
                            }
                        }
                    }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
            finally
            {
                WriteAppLog();

            }

        }

        /// <summary>
        /// The trap mask is exchanged as a four-byte little-endian int and shown in decimal. The
        /// Set limit 1073741823 equals 2^30 - 1, so any accepted value has only its lower 30 bits
        /// set.
        /// </summary>
        private void TrapMask(object sender, EventArgs e)
        {
            try
            {
                byte[] bvalue = new byte[4];
                int ivalue;
                Dialogs.InputData frm;

                if (((Button)sender).Text == "Get")
                {
                    if (rfid.GetTrapMask(bvalue) != 0)
                    {
                        MessageBox.Show("Error getting trap mask!", "Info");
                        return;
                    }

                    ivalue = LittleEndian2Int(bvalue);

                    MessageBox.Show("Trap mask: " + ivalue.ToString());
                }
                else
                    if (((Button)sender).Text == "Set")
                    {
                        frm = new Dialogs.InputData("Trap mask", 0, 1073741823, true);
                        frm.ShowDialog();
                        if (frm.cancel)
                            return;

                        ivalue = frm.result;
                        bvalue = Int2LittleEndian(ivalue);

                        if (rfid.SetTrapMask(bvalue) != 0)
                            MessageBox.Show("Error setting trap mask!", "Info");
                    }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Info");
            }
            finally
            {
                WriteAppLog();

            }

        }
        
    }
}
