using System;
using System.Collections;
using HitagWrapper;

namespace ReaderInterface
{

    /// <summary>
    /// Implementation of Hitag1 interface for Readers such as RFR220000
    /// </summary>
	public class Hitag1ReaderInterface : IReaderInterface
	{
        /// <summary>
        /// Tries to open a connection to an attached Reader on given COM port. If it succeeds,
        /// it reads back a string of the Tag ID that is presented to the Reader antenna
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <returns>Tag ID as a string</returns>
        public string GetTagID(int comPortNum)
        {
            // Ports 1-9 use the short "COMn:" name. Ports 10 and up need the Win32 device
            // namespace form, so port 12 becomes \\.\COM12 after unescaping.
            string portName;
            if (comPortNum < 10)
            {
                portName = "COM" + comPortNum.ToString() + ":";
            }
            else
            {
                portName = "\\\\.\\COM" + comPortNum.ToString();
            }

            // This is a local instance, separate from the shared hitag field used by the upload
            // and log methods, so reading a tag does not touch that field's state.
            Hitag hitag = new Hitag();
            uint snr = 0;

            try
            {
                // If Init fails, the port is closed before throwing. Any failure inside the try,
                // including a failing HFReset or GetSnr, is reported with the same message.
                if (!hitag.Init(portName))
                {
                    hitag.Close();
                    throw new Exception("RFID initialisation failed.");
                }

                hitag.HFReset();
                snr = hitag.GetSnr();
                hitag.Close();
            }
            catch
            {
                throw new Exception("RFID initialisation failed.");
            }
            finally
            {
                hitag.Close();
            }
            // The serial number is returned as an unsigned decimal string, so the full range from
            // "0" to "4294967295" is possible. SetCards parses it back with uint.Parse.
            return snr.ToString();
        }

        /// <summary>
        /// Not implemented on Hitag1.
        /// </summary>
        /// <returns>0</returns>
        public int FindDesktopReader()
        {
            return 0;
        }

        /// <summary>
        /// Tries to open a connection to an attached Reader on given COM port. If it succeeds,
        /// it reads back a string of the Tag ID that is presented to the Reader antenna
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <param name="antenna">Antenna ID, not used with Hitag1</param>
        /// <returns>Tag ID as a string</returns>
        public string GetTagID(int comPortNum, int antenna)
        {
            // The antenna argument is ignored because this reader has a single antenna path.
            return GetTagID(comPortNum);
        }

        /// <summary>
        /// Opens a connection to an attached Desktop reader on given COM port.
        /// Sets the reader to REMOVED operation mode.
        /// Transmits current PC local time to the reader and stores it into the RTC chip
        /// on the target reader. Sets the Mode of the reader back to AUTOMATIC (after close).
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <exception cref="System.Exception">If interface fails (cannot communicate), an exception is thrown with descriptive message.</exception>
        public void SetTime(int comPortNum)
        {
            try
            {
                // The reader must be in mode 0 (remote) before the RTC accepts a write.
                // SetAutomaticAndClose at the end puts it back into mode 1.
                if (!OpenAndSetRemote(comPortNum))
                    throw new Exception("Hitag interface error: SetTime");
            }
            catch (Exception ex)
            {
                throw(ex);
            }

            try
            {
                // The RTC year holds 0-99, so only years 2000-2099 map correctly. For example,
                // 2024 is sent as 24.
                DateTime now = DateTime.Now;
                byte year = (byte)((now.Year) - 2000);
                byte month = (byte)(now.Month);
                byte day = (byte)(now.Day);
                // DayOfWeek numbers Sunday as 0 and Saturday as 6, which matches the reader's 0-6
                // encoding, so a plain cast is enough.
                byte dow = (byte)now.DayOfWeek;
                byte hour = (byte)(now.Hour);
                byte minute = (byte)(now.Minute);
                byte second = (byte)(now.Second);
                // Sub-second fractions are always sent as zero, so the clock is set to the whole
                // second.
                byte fraction = 0;
                hitag.SetRTC(
                            year,		// Year 0-99
                            month,		// Month 1-12
                            day,		// Day 1-31
                            dow,		// DayOfWeek 0-Sunday, 6-Saturday
                            hour,		// Hour 0-23
                            minute,		// Minute 0-59
                            second,		// Second 0-59
                            fraction	// Fractions 1/128 of second
                    );
            }
            catch (Exception ex)
            {
                SetAutomaticAndClose();
                throw(ex);
            }

            try
            {
                if (!SetAutomaticAndClose())
                    throw new Exception("Hitag interface error: SetTime");
            }
            catch (Exception ex)
            {
                throw(ex);
            }
        }

        /// <summary>
        /// Opens a connection to an attached Desktop reader on given COM port.
        /// Sets the reader to REMOVED operation mode.
        /// Reads back the current RTC time from the device.
        /// Sets the Mode of the reader back to AUTOMATIC (after close).
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <returns>Time from reader as a string formatted "YYYY-MM-DD hh:mm:ss"</returns>
        /// <exception cref="System.Exception">If interface fails (cannot communicate), an exception is thrown with descriptive message.</exception>
        public string GetTime(int comPortNum)
        {
            string result;

            try
            {
                if (!OpenAndSetRemote(comPortNum))
                    throw new Exception("Hitag interface error: GetTime");
            }
            catch (Exception ex)
            {
                throw(ex);
            }

            try
            {
                unsafe
                {
                    byte year, month, day, dow, hour, minute, second, fraction;
                    // GetRTC writes through pointers into these stack locals, which is why this
                    // block is unsafe.
                    hitag.GetRTC(&year, &month, &day, &dow, &hour, &minute, &second, &fraction);
                    // The year is prefixed with "20" on the assumption that the RTC is in
                    // 2000-2099. For example, year 7, month 3, day 9 at 8:05:01 gives "2007-03-09
                    // 08:05:01".
                    result = "20" + year.ToString("D2") +"-"+ month.ToString("D2") +"-"+ day.ToString("D2") +" "+ hour.ToString("D2") +":"+ minute.ToString("D2") +":"+ second.ToString("D2");
                }
            }
            catch (Exception ex)
            {
                SetAutomaticAndClose();
                throw(ex);
            }

            try
            {
                if (!SetAutomaticAndClose())
                    throw new Exception("Hitag interface error: GetTime");
            }
            catch (Exception ex)
            {
                throw(ex);
            }

            return result;
        }

        /// <summary>
        /// Opens a connection to an attached Desktop reader on given COM port.
        /// Sets the reader to REMOVED operation mode.
        /// Uploads the given card data to the reader.
        /// Sets the Mode of the reader back to AUTOMATIC (after close).
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <param name="cards">Cards to be uploaded</param>
        /// <exception cref="System.Exception">If interface fails (cannot communicate), an exception is thrown with descriptive message.</exception>
        public void SetCards(int comPortNum, ArrayList cards)
        {
            try
            {
                // The card table can only be uploaded while the reader is in remote mode.
                if (!OpenAndSetRemote(comPortNum))
                    throw new Exception("Hitag interface error: SetCards");
            }
            catch (Exception ex)
            {
                throw(ex);
            }

            try
            {
                // Each card takes 4 id bytes + 1 byte group number

                int buf_len = cards.Count * 5 / 16 * 16;

                // The buffer length is rounded up to a whole number of 16-byte blocks. For
                // example, 7 cards need 35 bytes, 35/16*16 is 32, and since that is not 35 the
                // length becomes 48. Zero cards give a length of 0, and no blocks are sent.
                if (buf_len != cards.Count * 5)
                    buf_len = (cards.Count * 5 / 16 + 1) * 16;

                byte[] BufA = new byte[buf_len];

                for (int i = 0; i < buf_len; i++)
                    BufA[i] = 0x00;

                int index = 0;

                // The list is sorted in place with CardsCompare, so the caller's ArrayList order
                // changes. The table goes to the reader in ascending tag order.
                cards.Sort(new Card.CardsCompare());

                foreach (Card item in cards)
                {
                    // TagID must parse as a uint, otherwise this throws. The reader is returned to
                    // automatic mode before the exception is rethrown.
                    uint temp_id = uint.Parse(item.TagID);
                    // The ID is stored little-endian in the first four bytes of the 5-byte record.
                    // For example, 0x12345678 is stored as 78 56 34 12, followed by the group
                    // byte.
                    BufA[index * 5] = (byte)(temp_id & 0x000000FF);
                    BufA[index * 5 + 1] = (byte)((temp_id & 0x0000FF00) >> 8);
                    BufA[index * 5 + 2] = (byte)((temp_id & 0x00FF0000) >> 16);
                    BufA[index * 5 + 3] = (byte)((temp_id & 0xFF000000) >> 24);
                    BufA[index * 5 + 4] = item.Group;
                    index++;
                }


                byte[] BufB = new byte[16];

                // Table 1 is the card table. The total length given here must equal the number of
                // bytes sent in the blocks that follow.
                int status = hitag.StartUploadTable(BufA.Length, 1);

                // Block numbers start at 1, not 0. The loop stops at the first block whose status
                // is 0, so the remaining blocks are not sent and the upload fails.
                for (int i = 1; i <= BufA.Length / 16; i++)
                {
                    for (int j = 0; j < 16; j++)
                        BufB[j] = BufA[(i - 1) * 16 + j];

                    status = hitag.NextUploadTable(i, BufB, 1);
                    if (status == 0)
                        break;
                }
                if (status == 0)
                    throw new Exception("Hitag interface error: SetCards");
            }
            catch (Exception ex)
            {
                SetAutomaticAndClose();
                throw(ex);
            }

            try
            {
                if (!SetAutomaticAndClose())
                    throw new Exception("Hitag interface error: SetCards");
            }
            catch (Exception ex)
            {
                throw(ex);
            }
        }

        /// <summary>
        /// Not implemented on Hitag1.
        /// Opens a connection to an attached Desktop reader on given COM port.
        /// Sets the reader to REMOVED operation mode.
        /// Uploads the obtained Time Access Profiles data to the reader.
        /// Sets the Mode of the reader back to AUTOMATIC (after close).
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <param name="TAPDbytes">Already formatted TAPDs.</param>
        /// <exception cref="System.Exception">If interface fails (cannot communicate), an exception is thrown with descriptive message.</exception>
        public void SetTimeAccessProfiles(int comPortNum, byte[] TAPDbytes)
        {

        }

        /// <summary>
        /// Opens a connection to an attached Desktop reader on given COM port.
        /// Sets the reader to REMOVED operation mode.
        /// Uploads the obtained Group and event data to the reader.
        /// Sets the Mode of the reader back to AUTOMATIC (after close).
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <param name="groupsAndEvents">Already formatted events and group bytes data.</param>
        /// <exception cref="System.Exception">If interface fails (cannot communicate), an exception is thrown with descriptive message.</exception>
        public void SetGroupsAndEvents(int comPortNum, byte[] groupsAndEvents)
        {
            try
            {
                if (!OpenAndSetRemote(comPortNum))
                    throw new Exception("Hitag interface error: SetGroupsAndEvents");
            }
            catch (Exception ex)
            {
                throw(ex);
            }

            try
            {

                // The group table is 42 blocks of 16 bytes (672 bytes). The event table is 9
                // blocks of 16 bytes (144 bytes).
                byte[] BufGroups = new byte[42 * 16];
                byte[] BufEvents = new byte[9 * 16];
                byte[] BufB = new byte[16];

                // Input bytes 0-335 fill the first half of the group table.
                for(int i=0; i<21*16;i++)
                    BufGroups[i]=groupsAndEvents[i];

                // Input bytes 336-407 fill the first 72 bytes of the event table.
                for (int i = 0; i < 72; i++)
                    BufEvents[i] = groupsAndEvents[21 * 16 + i];

                // Input bytes 408-743 fill the second half of the group table.
                for (int i = 21 * 16; i < 42 * 16; i++)
                    BufGroups[i] = groupsAndEvents[72 + i];

                // Input bytes 744-815 fill the last 72 bytes of the event table.
                for (int i = 72; i < 9 * 16; i++)
                    BufEvents[i] = groupsAndEvents[672 + i];

                // Table 3 (groups) is uploaded before table 2 (events). Each upload numbers its
                // blocks from 1 and fails at the first block with a status of 0.
                int status = hitag.StartUploadTable(BufGroups.Length, 3);

                for (int i = 1; i <= BufGroups.Length / 16; i++)
                {
                    for (int j = 0; j < 16; j++)
                        BufB[j] = BufGroups[(i - 1) * 16 + j];

                    status = hitag.NextUploadTable(i, BufB, 3);
                    if (status == 0)
                        break;
                }
                if (status == 0)
                    throw new Exception("Hitag interface error: SetGroupsAndEvents");

                status = hitag.StartUploadTable(BufEvents.Length, 2);

                for (int i = 1; i <= BufEvents.Length / 16; i++)
                {
                    for (int j = 0; j < 16; j++)
                        BufB[j] = BufEvents[(i - 1) * 16 + j];

                    status = hitag.NextUploadTable(i, BufB, 2);
                    if (status == 0)
                        break;
                }
                if (status == 0)
                    throw new Exception("Hitag interface error: SetGroupsAndEvents");
            }
            catch (Exception ex)
            {
                SetAutomaticAndClose();
                throw(ex);
            }

            try
            {
                if (!SetAutomaticAndClose())
                    throw new Exception("Hitag interface error: SetGroupsAndEvents");
            }
            catch (Exception ex)
            {
                throw(ex);
            }
        }

        /// <summary>
        /// First we change to remote
        /// Then we request the hitag to send the log.
        /// At the end we set the hitag mode back to automatic
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <returns>ArrayList of LogLines</returns>
        /// <exception cref="System.Exception">If the log cannot be downloaded, an exception is thrown with descriptive message.</exception>
        public ArrayList GetLog(int comPortNum)
        {
            // The reader has to be in remote mode before it will send its log.
            if (!this.OpenAndSetRemote(comPortNum))
                throw new Exception("Hitag interface error: GetLog");
            ArrayList log = new ArrayList();

            int totalLength;
            // The 512 KiB buffer is the upper bound that DownloadTable may fill with log records.
            byte[] BufA = new byte[524288];

            try
            {
                unsafe
                {
                    // download full table from reader
                    if (!hitag.DownloadTable(&totalLength, BufA, 4)) // Error downloading full archive...
                        throw new Exception("Error downloading LOG from Hitag device");
                }
            }
            catch (Exception ex)
            {
                this.SetAutomaticAndClose();
                throw(ex);
            }

            // Each log record is 16 bytes. Trailing bytes that do not make up a full record are
            // ignored, so a length of 40 yields 2 lines.
            int totalLines = totalLength/16;

            if (totalLines > 0)
            {
                LogLine t = null;
                byte[] tempLine = new byte[16];
                for (int linesIndex = 0; linesIndex < totalLines; linesIndex++ )
                {

                    for (int linesSubIndex = 0; linesSubIndex < 16; linesSubIndex++)
                    {
                        tempLine[linesSubIndex] = BufA[linesIndex * 16 + linesSubIndex];
                    }
                    
                    // The same 16-byte tempLine array is refilled for every record before it is
                    // passed to LogLine.
                    t = new LogLine(tempLine);
                    log.Add(t);
                }
            }
            // The reader is returned to automatic mode only after every record has been parsed.
            this.SetAutomaticAndClose();
            return log;
        }

        /// <summary>
        /// Not implemented on Hitag1.
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <returns>null</returns>
        public ArrayList GetDiffLog(int comPortNum)
        {
            // This returns null rather than an empty list, so callers must check before iterating.
            return null;
        }

        /// <summary>
        /// First we change to remote
        /// Then we request the hitag to erase the log.
        /// At the end we set the hitag mode back to automatic
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <exception cref="System.Exception">If interface fails (cannot communicate), an exception is thrown with descriptive message.</exception>
        public void EraseLog(int comPortNum)
        {
            try
            {
                if (!OpenAndSetRemote(comPortNum))
                    throw new Exception("Hitag interface error: EraseLog");
            }
            catch (Exception ex)
            {
                throw(ex);
            }

            try
            {
                // Erasing the log requires remote mode, which was set above.
                hitag.EraseLog();
            }
            catch (Exception ex)
            {
                SetAutomaticAndClose();
                throw(ex);
            }

            try
            {
                if (!SetAutomaticAndClose())
                    throw new Exception("Hitag interface error: EraseLog");
            }
            catch (Exception ex)
            {
                throw(ex);
            }
        }

        /// <summary>
        /// Currently not implemented
        /// </summary>
        public void SetObsoleteDesktopDevice()
        {
        }

        /// <summary>
        /// Returns fake true allways
        /// </summary>
        /// <returns>true allways</returns>
        public bool isOpen()
        {
            // The connection state is not tracked. Each operation opens and closes the port
            // itself.
            return true;
        }

        /// <summary>
        /// Not implemented on Hitag1.
        /// </summary>
        /// <param name="comPortNum">Which COM port to open the connection on? 0 - 19</param>
        /// <returns>true allways</returns>
        public bool Open(int comPortNum)
        {
            return true;
        }

        /// <summary>
        /// Not implemented on Hitag1.
        /// </summary>
        /// <param name="IPAddress">IP address of the Reader</param>
        /// <returns>true allways</returns>
        public bool Open(string IPAddress)
        {
            return true;
        }

        /// <summary>
        /// Not implemented on Hitag1.
        /// </summary>
        /// <returns>true allways</returns>
        public bool Close()
        {
            return true;
        }


        /// <summary>
        /// This instance is shared by OpenAndSetRemote and SetAutomaticAndClose. It is created on
        /// first use and kept for later calls.
        /// </summary>
        Hitag hitag = null; 

        /// <summary>
        /// Open the connection and set the target Hitag reader to remote mode
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <returns>true if setting the mode succeeded</returns>
        private bool OpenAndSetRemote(int comPortNum)
        {
            string portName;
                    // The port name follows the same rule as GetTagID: "COMn:" below 10, and the
                    // \\.\COMn form from 10 upward.
                    if (comPortNum < 10)
                    {
                        portName = "COM" + comPortNum.ToString() + ":";
                    }
                    else
                    {
                        portName = "\\\\.\\COM" + comPortNum.ToString();
                    }

            int status = 0;

            // There is no need to reallocate hitag COM port reference all the time
            if (hitag == null)
                hitag = new Hitag();

            try
            {
                if (!hitag.Init(portName))
                    status = 0;
                else status = 1;
            }
            catch(Exception ex)
            {
                throw(ex);
            }

            try
            {
                // Mode 0 is remote, set only on a port that Init opened. A port whose mode cannot
                // be set is closed again.
                if (status == 1)
                    status = hitag.SetMode(0);
                if (status != 1)
                    hitag.Close();
            }
            catch (Exception ex)
            {
                throw (ex);
            }

            return (status == 1);
        }

        /// <summary>
        /// Set the target Hitag reader to automatic mode and close the connection
        /// </summary>
        /// <returns>true if closing succeeded</returns>
        private bool SetAutomaticAndClose()
        {
            int status = 0;


            // There is no need to reallocate hitag COM port reference all the time
            if (hitag == null)
                hitag = new Hitag();


            try
            {
                // Mode 1 is automatic, which is set before the port is closed. The result is taken
                // from Close, which overwrites the SetMode status.
                status = hitag.SetMode(1);
            }
            catch (Exception ex)
            {
                throw(ex);
            }

            try
            {
                status = hitag.Close();
            }
            catch (Exception ex)
            {
                throw(ex);
            }

            return (status == 1);
        }

        /// <summary>
        /// Not implemented on Hitag1.
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <param name="logLines"></param>
        public void WriteLogRecords(int comPortNum, ArrayList logLines)
        {
        }

        /// <summary>
        /// Not implemented on Hitag1.
        /// </summary>
        /// <returns>0</returns>
        public int GetLogPercentage()
        {
            return 0;
        }

        /// <summary>
        /// Always returns empty string
        /// </summary>
        /// <returns>empty string</returns>
        public string GetError()
        {
            return "";
        }

        public string GetTechnologyType()
        {
            // Callers can use this string to tell which reader technology is behind the interface.
            return "HITAG1";
        }

        public string GetProductInfo(int comPortNum)
        {
            return "";
        }

        public int GetDiffLogPointer(int comPortNum)
        {
            return 0;
        }

        public int SetDiffLogPointer(int comPortNum, int newPointer)
        {
            return 0;
        }

        public string GetFirmwareVersion(int comPortNum)
        {
            return "";
        }

        public string GetMACaddress(int comPortNum)
        {
            return "";
        }

        public int SetDOs(int comPortNum, byte[] dos)
        {
            return 0;
        }

        /// Optional methods for direct serial port operation
        public uint Ready()
        {
            return 0;
        }

        public void Flush()
        {
        }

        public uint Recv(byte[] b, uint n)
        {
            return 0;
        }

    }

    // Class card.
	public class Card
	{
		private string tagID;
		private byte group;

		// Constructor for card.
		public Card(string tID, byte g)
		{
			// The string form is kept as given. SetCards later requires it to parse as a uint.
			tagID = tID;
			group = g;
		}

        public Card(uint tID, byte g)
        {
            tagID = tID.ToString();
            group = g;
        }

        /// <summary>
        /// A ulong ID is accepted here, but SetCards fails on values above uint.MaxValue.
        /// </summary>
        public Card(ulong tID, byte g)
		{
            tagID = tID.ToString();
			group = g;
		}

		// Get& Set operations.
		public string TagID
		{
			get
			{
				return tagID;
			}
			set
			{
				tagID = value;
			}	
		}
		public byte Group
		{
			get
			{
				return group;
			}
			set
			{
				group = value;
			}
		}

        /// <summary>
        /// Compare two cards numerically and sort them up
        /// Used when uploading cards to the Reader
        /// </summary>
        public class CardsCompare : IComparer
        {
            int IComparer.Compare(Object x, Object y)
            {
                try
                {
                    // IDs are compared numerically as long, so "9" sorts before "10" and every
                    // uint value fits.
                    if (long.Parse(((Card)x).TagID) < long.Parse(((Card)y).TagID))
                        return -1;
                    else if (long.Parse(((Card)x).TagID) == long.Parse(((Card)y).TagID))
                        return 0;
                    else
                        return 1;
                }
                catch
                {
                    // A card whose ID does not parse compares as equal to any other card, so it
                    // stays unordered instead of stopping the sort.
                    return 0;
                }
            }

        }
    }
}
