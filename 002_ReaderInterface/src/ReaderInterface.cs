/*
 * Adapts an RFID.RFIDDevice, reached over a COM port or an IPv4 address packed into an int, to
 * IReaderInterface. It also includes a static factory that picks a reader implementation by
 * technology name. Nearly every device operation uses the same pattern: OpenAndSetRemote opens the
 * link and switches the device to mode 0, the operation runs, and SetAutomaticAndClose switches it
 * back to mode 1 and closes it, usually from a finally or catch block. The class holds state
 * across calls: the lazily created device handle, errorText (cleared by OpenAndSetRemote and then
 * appended with short markers that GetError returns), and the last log occupancy read. The log
 * readers also set the reader's clock, decode 16-byte records into LogLine objects and drop
 * repeated reads of the same tag.
 */
using System;
using System.Collections;
using System.Threading;
using RFID;

namespace ReaderInterface
{
    public class MifareReaderInterface : IReaderInterface
    {
        /// <summary>
        /// Created on first use and then reused by every later call. Operations open and close this
        /// handle rather than creating a new one.
        /// </summary>
        private RFID.RFIDDevice mifare = null;
        /// <summary>
        /// A one-way switch set by SetObsoleteDesktopDevice. It only changes which path
        /// GetTagID(int) takes.
        /// </summary>
        private bool obsoleteDesktopDevice = false;
        /// <summary>
        /// Written only after a successful log download. GetLogPercentage returns the last value
        /// read, or 0 if none has been read yet.
        /// </summary>
        private byte logPercentage = 0; //log occupation percentage

        /// <summary>
        /// Reset to empty by OpenAndSetRemote, so after each remote-mode operation it holds only
        /// that operation's markers, such as "OSR OPEN " or "Debounced 3 lines ".
        /// </summary>
        private string errorText;
        /// <summary>
        /// On the normal path, opens the port at 38400 baud without switching to remote mode, reads
        /// the serial number on antenna 0 and closes the port. The return codes of Open and Close
        /// are not acted on.
        /// </summary>
        public string GetTagID(int comPortNum)
        {
            if (!obsoleteDesktopDevice)
            {
                string tagID;
                int ret;
                try
                {
                    if(mifare == null)
                        mifare = new RFID.RFIDDevice();
                    ret = mifare.Open(comPortNum, 38400);
                    tagID = mifare.GetTagSerialNumber(0).ToString();
                    ret = mifare.Close();
                    return tagID;
                }
                catch (Exception e)
                {
                    // Closing before rethrowing keeps the port from staying open after a failed
                    // read.
                    if (mifare != null) mifare.Close();
                    throw e;
                }
            }
            else
            {
                string port;
                string tagID;
                
                // Ports below 10 use the "COMn:" name. From 10 upward the Windows device-path form
                // is used, so port 12 becomes \\.\COM12.
                if (comPortNum < 10)
                {
                    port = "COM" + comPortNum.ToString() + ":";
                }
                else
                {
                    port = @"\\.\COM" + comPortNum.ToString();
                }
                MifareDesktopControl mifareDesktop =
                    new MifareDesktopControl();

                // This call sits outside the try, so a failure here propagates without DeviceClose
                // being called.
                mifareDesktop.InitializeDevice(port);
                int[] ret;
                try
                {
                    // Any exception from detection is taken to mean no card and yields "0". The
                    // finally closes the device on both outcomes.
                    ret = mifareDesktop.DetectCard();
                }
                catch (Exception) //if no Mifare is detected will throw exception
                {
                    return "0";
                }
                finally
                {
                    mifareDesktop.DeviceClose();
                }
                // The four serial bytes, the last the most significant, make one unsigned number,
                // as the wall readers report it. Example: {0x78,0x56,0x34,0x12} gives "305419896".
                tagID = ((uint)(ret[3] << 24 | ret[2] << 16 | ret[1] << 8 | ret[0])).ToString();
                return tagID;
            }
        }
        /// <summary>
        /// Always returns 0 without touching any device.
        /// </summary>
        public int FindDesktopReader()
        {
            return 0;
        }

        /// <summary>
        /// Runs the full remote-mode cycle for one antenna. If restoring automatic mode fails after
        /// a successful read, the read tag ID is discarded and an exception is thrown instead.
        /// </summary>
        public string GetTagID(int comPortNum, int antenna)
        {
            try
            {
                if (!OpenAndSetRemote(comPortNum)) 
                    throw new Exception("Mifare interface error: GetTagID");
            }
            catch (Exception e)
            {
                throw e;
            }
            string tagID;
            try
            {
                tagID = mifare.GetTagSerialNumber(antenna).ToString();
            }
            catch (Exception e)
            {
                // Tries to leave the device in automatic mode and closed before the read error
                // propagates. Its own result is ignored here.
                SetAutomaticAndClose();
                throw e;
            }
           
            try
            {
                if (!SetAutomaticAndClose()) 
                    throw new Exception("Mifare interface error: GetTagID");
            }
            catch (Exception e)
            {
                throw e;
            }
            return tagID;
        }
        /// <summary>
        /// Wraps the private SetTime in the open/remote and automatic/close cycle. A false result
        /// from either helper becomes an exception.
        /// </summary>
        public void SetTime(int comPortNum)
        {
            try
            {
                if (!OpenAndSetRemote(comPortNum)) 
                    throw new Exception("Mifare interface error: SetTime");
            }
            catch (Exception e)
            {
                throw e;
            }
            try
            {
                SetTime();
            }
            catch (Exception e)
            {
                SetAutomaticAndClose();
                throw e;
            }
                    
            try
            {
                if (!SetAutomaticAndClose()) 
                    throw new Exception("Mifare interface error: SetTime");
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Assumes the device is already open and in remote mode; used by SetTime(comPortNum) and
        /// inside the log reads.
        /// </summary>
        private void SetTime()
        {
            try//set time
            {
                DateTime now = DateTime.Now;
                // Sends the year as an offset from 2000, so 2024 is sent as 24.
                byte year = (byte)(now.Year - 2000);
                byte month = (byte)now.Month;
                byte day = (byte)now.Day;
                // The DayOfWeek enum converts to 0 for Sunday through 6 for Saturday.
                byte dayOfWeek = (byte)now.DayOfWeek;
                byte hour = (byte)now.Hour;
                byte minute = (byte)now.Minute;
                byte second = (byte)now.Second;
                // Hundredths of a second are always sent as 0.
                byte hund = 0;
                int ret = mifare.SetRTC(year, month, day, dayOfWeek,
                    hour, minute, second, hund);
                // A zero return from SetRTC counts as failure.
                if (ret == 0)
                    throw new Exception("Mifare interface error: SetTime");
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        // returns date-time as a valid SQL date-time string
        public unsafe string GetTime(int comPortNum)
        {
            string ret;
            try
            {
                // The date comes from the device clock, not the host.
                if (!OpenAndSetRemote(comPortNum)) 
                    throw new Exception("Mifare interface error: GetTime");
            }
            catch (Exception e)
            {
                throw e;
            }
            try
            {
                byte year,month,day,dayOfWeek,hour,minute,second,hund;
                // GetRTC writes into these locals through pointers, which is why the method is
                // unsafe. Day of week and hundredths are read but not used.
                mifare.GetRTC(&year, &month, &day, &dayOfWeek, &hour, &minute, &second, &hund);
                // For example, year 24, month 3, day 5, 9:07:02 gives "2024-03-05 09:07:02". The
                // "20" prefix assumes years 2000 to 2099.
                ret = "20" + year.ToString("D2") + "-" + month.ToString("D2") + "-" + day.ToString("D2") + " " +
                    hour.ToString("D2") + ":" + minute.ToString("D2") + ":" + second.ToString("D2");
            }
            catch (Exception e)
            {
                SetAutomaticAndClose();
                throw e;
            }
            // Unlike SetTime and GetTagID, this method ignores a false result here and still
            // returns the time.
            SetAutomaticAndClose();
            return ret;
        }
        public void SetCards(int comPortNum, ArrayList cards)
        {
            int ret=0;
            // An empty list returns before the device is opened at all.
            if (0 == cards.Count)//no cards to set
                return;
            try
            {
                if (!OpenAndSetRemote(comPortNum)) 
                    throw new Exception("Mifare interface error: SetCards - OSR");
            }
            catch (Exception e)
            {
                throw e;
            }
            try
            {

                //determine the size to upload first and prefill with FF bytes
                int sizeInBytes = cards.Count * 5 / 16 * 16;
                // Each card takes 5 bytes, rounded up to whole 16-byte blocks. For 7 cards, 35
                // bytes gives 35/16*16 = 32, which is not 35, so the size becomes (2+1)*16 = 48.
                if (sizeInBytes != cards.Count * 5) sizeInBytes = ((cards.Count * 5 / 16) + 1) * 16;
                byte[] uploadtable = new byte[sizeInBytes];
                // Padding bytes past the last card stay 0xFF.
                for (int i = 0; i < sizeInBytes; i++) uploadtable[i] = 0xFF;
                //set cards into uploadtable
                int j = 0; //kolko kartick mame do tabulky
                //sortni cards z najnizsieho tagIDu
                cards.Sort(new Card.CardsCompare());
                UInt32 tagID;
                foreach (Card card in cards)
                {
                    // A TagID that is not a decimal number in the UInt32 range throws here. The
                    // finally block still restores automatic mode.
                    tagID = UInt32.Parse(card.TagID);
                    // Stores each card as the four tag bytes, least significant first, followed by
                    // the group byte. For example, "305419896" becomes 78 56 34 12, the same order
                    // the desktop path decodes.
                    uploadtable[j * 5 + 0] = (byte)(tagID & 0x000000FF);
                    uploadtable[j * 5 + 1] = (byte)((tagID & 0x0000FF00) >> 8);
                    uploadtable[j * 5 + 2] = (byte)((tagID & 0x00FF0000) >> 16);
                    uploadtable[j * 5 + 3] = (byte)((tagID & 0xFF000000) >> 24);
                    uploadtable[j * 5 + 4] = card.Group;
                    j++;
                }

                byte[] package = new byte[16];
                int tryOut = 0;
                bool OK = false;
                // Up to 3 attempts. A failed block restarts the whole upload from StartUploadTable
                // after 100 ms. If all three fail, errorText records it and an exception is
                // raised.
                while (tryOut < 3 && !OK)
                {
                    // The table is uploaded as table number 1.
                    ret = mifare.StartUploadTable(uploadtable.Length, 1);
                    if (ret == 0)
                    {
                        errorText += "StartUpload error ";
                        tryOut++;
                        Thread.Sleep(100);
                        continue;
                    }
                    //we start in index 1 !!!
                    int index;
                    // Block k carries bytes (k-1)*16 through (k-1)*16+15, so a 48-byte table is
                    // sent as blocks 1 to 3. The table is never empty here, so at least one block
                    // is always sent.
                    for (index = 1; index <= uploadtable.Length / 16; index++)
                    {
                        for (j = 0; j < 16; j++)
                            package[j] = uploadtable[(index - 1) * 16 + j];
                        ret = mifare.NextUploadTable(index, package, 1);
                        if (ret == 0)
                        {
                            break;
                        }
                    }
                    // ret holds the result of the last block sent. After a break, index is the
                    // number of the failed block.
                    if (ret == 0)
                    {
                        errorText += "NextUpload error, package " + index.ToString();
                        tryOut++;
                        Thread.Sleep(100);
                    }
                    else OK = true;
                }
                if (!OK)
                    throw new Exception("Mifare interface error: SetCards - Upload");
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs on success and on failure alike, and its result is ignored.
                SetAutomaticAndClose();
            }
        }
        /// <summary>
        /// A no-op: the argument is ignored and the device is not touched.
        /// </summary>
        public void SetTimeAccessProfiles(int comPortNum, byte[] TAPDbytes)
        {
            //is done with groupsAndEvents
        }
        public void SetGroupsAndEvents(int comPortNum, byte[] groupsAndEvents)
        {
            try
            {
                if (!OpenAndSetRemote(comPortNum)) 
                    throw new Exception("Mifare interface error: SetGroupsAndEvents");
            }
            catch (Exception e)
            {
                throw e;
            }
            try
            {
                // GTdata is 672 bytes (42 blocks) and DOdata is 144 bytes (9 blocks).
                byte[] GTdata = new byte[3 * 16 * 14];
                byte[] DOdata = new byte[3 * 16 * 3];
                byte[] package = new byte[16];
                // Copies input bytes 0 to 335 into GTdata[0..335].
                for (int i = 0; i < 3 * 16 * 7; i++)
                    GTdata[i] = groupsAndEvents[i];
                // Copies input bytes 336 to 407 into DOdata[0..71].
                for (int i = 0; i < 3 * 8 * 3; i++)
                    DOdata[i] = groupsAndEvents[3 * 16 * 7 + i];
                // The next 336 bytes fill the second half of GTdata and the last 72 bytes the
                // second half of DOdata, so groupsAndEvents holds 816 bytes.
                for (int i = 3 * 16 * 7; i < 2 * 3 * 16 * 7; i++)
                    GTdata[i] = groupsAndEvents[3 * 8 * 3 + i];
                // Copies input bytes 744 to 815 into DOdata[72..143]. The full layout is 336 GT
                // bytes, 72 DO bytes, 336 GT bytes, then 72 DO bytes. A shorter array throws
                // IndexOutOfRangeException, which reaches the catch below.
                for (int i = 3 * 8 * 3; i < 2 * 3 * 8 * 3; i++)
                    DOdata[i] = groupsAndEvents[3 * 16 * 7 + 3 * 16 * 7 + i];

                // Table 3 (42 blocks) is sent before table 2 (9 blocks). Neither upload is
                // retried, and a failed block ends the upload with an exception.
                int ret = mifare.StartUploadTable(3 * 16 * 14, 3);
                for (int index = 1; index <= 42; index++)
                {
                    for (int ii = 0; ii < 16; ii++)
                        package[ii] = GTdata[(index - 1) * 16 + ii];
                    ret = mifare.NextUploadTable(index, package, 3);
                    if (ret == 0)
                    {
                        break;
                    }
                }
                if (ret == 0)
                    throw new Exception("Mifare interface error: SetGroupsAndEvents");
                ret = mifare.StartUploadTable(3 * 16 * 3, 2);
                for (int index = 1; index <= 9; index++)
                {
                    for (int ii = 0; ii < 16; ii++)
                        package[ii] = DOdata[(index - 1) * 16 + ii];
                    ret = mifare.NextUploadTable(index, package, 2);
                    if (ret == 0)
                    {
                        break;
                    }
                }
                if (ret == 0)
                    throw new Exception("Mifare interface error: SetGroupsAndEvents");
            }
            catch (Exception e)
            {
                // Restores automatic mode before any split or upload error propagates.
                SetAutomaticAndClose();
                throw e;
            }
            try
            {
                // Reaching this point means both tables were uploaded. Only the restore step can
                // still fail.
                if (!SetAutomaticAndClose()) 
                    throw new Exception("Mifare interface error: SetGroupsAndEvents");
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Reads the whole log, which the device transfers as table 4, and returns the valid,
        /// debounced records.
        /// </summary>
        public unsafe ArrayList GetLog(int comPortNum)
        {
            int ret = 0;
            try
            {
                if (!OpenAndSetRemote(comPortNum)) 
                    throw new Exception("Mifare interface error: GetLog - OSR");
            }
            catch (Exception e)
            {
                throw e;
            }
            try//try to set time - when reading Log
            {
                // A clock-set failure is only recorded in errorText and does not stop the log
                // read.
                SetTime();
            }
            catch
            {
                errorText += "SetTime error ";
            }
            Thread.Sleep(100);
            ArrayList logList = new ArrayList();
            try
            {
                //download the table
                int tryOut = 0;
                int logLength=0;
                byte[] logtable = null;
                bool OK = false;
                while (tryOut < 3 && !OK)
                {
                    logLength = 0;
                    // StartDownloadTable reports the log size in bytes through the pointer. It is
                    // reset before each attempt.
                    ret = mifare.StartDownloadTable(&logLength, 4);
                    if (ret == 0)
                    {
                        errorText += "StartDownload error ";
                        tryOut++;
                        Thread.Sleep(100);
                        continue;
                    }
                    // Rows are rounded up, so 40 bytes gives 2 rows plus 1, which is 3 rows in a
                    // 48-byte buffer.
                    int rows = logLength / 16;//as max lenght is 16k, rows cannot be >32bit
                    if ((logLength % 16) > 0) rows++;
                    errorText += "LOG table size = " + logLength.ToString() + "[b] ";
                    logtable = new byte[rows * 16];

                    //we start in index 1 !!!
                    byte[] package = new byte[16];
                    int index;
                    for (index = 1; index <= rows; index++)
                    {
                        ret = mifare.NextDownloadTable(index, package, 4);
                        if (ret == 0)
                        {
                            break;
                        }
                        for (int ii = 0; ii < 16; ii++)
                            logtable[(index - 1) * 16 + ii] = package[ii];
                    }
                    // Each failed attempt restarts the download from StartDownloadTable, up to 3
                    // attempts in all.
                    if (ret == 0)
                    {
                        errorText += "NextDownload error ";
                        tryOut++;
                        Thread.Sleep(100);
                    }
                    else OK = true;
                }
                if (!OK) 
                    throw new Exception("Mifare interface error: GetLog - Download");
                
                // If the occupancy read fails, only a marker is recorded and logPercentage keeps
                // its previous value.
                try//get occupation percantage
                {
                    byte occ = 0;
                    mifare.GetLogOccupied(&occ);
                    logPercentage = occ;
                }
                catch
                {
                    errorText += "GetLogOccupied error ";
                }
                Thread.Sleep(100);

                // Only whole 16-byte records are decoded. For 40 bytes that is 2 records, and the
                // trailing 8 bytes are ignored.
                int logLines = logLength / 16;//get how much lines is in the log
                if (logLines > 0)
                {
                    LogLine logLine = null;
                    byte[] logLineTable = new byte[16];
                    for (int i = 0; i < logLines; i++)
                        {
                        //get first 16 bytes for LogLine constructor
                        for (int j = 0; j < 16; j++)
                        {
                            logLineTable[j] = logtable[i * 16 + j];
                        }
                        logLine = new LogLine(logLineTable);
                        // Invalid records are left out of the result, and their index is recorded
                        // in errorText.
                        if(logLine.IsValid)
                            logList.Add(logLine);
                        else
                            errorText += "!IsValid, line = " + i.ToString() + " ";
                    }
                }
                // Debouncing runs on the filtered list, so removed lines are never invalid ones.
                int deb = Debounce(ref logList);
                errorText += "Debounced " + deb.ToString() + " lines ";
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Restores automatic mode even if the download or debouncing threw.
                SetAutomaticAndClose();
            }
            return logList;
        }
        /// <summary>
        /// Debounces antenna "0" and then antenna "1". Lines with any other Antenna value are never
        /// removed. Returns the total number of lines removed.
        /// </summary>
        private int Debounce(ref ArrayList logList)//returns no.of shortens
        {
            int result =0;
            result = DebounceAntenna("0", ref logList);
            result += DebounceAntenna("1", ref logList);

            return result;
        }
        /// <summary>
        /// Walks the lines of one antenna in list order and compares each with the current kept
        /// line. A later line with the same TagID less than 10 whole seconds after the current one
        /// is removed. If the list has no line for this antenna, the second loop finds nothing and
        /// 0 is returned.
        /// </summary>
        private int DebounceAntenna(string antenna, ref ArrayList logList)
        {
            IEnumerator enu = logList.GetEnumerator();
            LogLine llcurr = null;
            LogLine llnext = null;
            DateTime dtcurr = System.DateTime.Now;
            DateTime dtnext = dtcurr;

            //go through until antenna reached
            while(enu.MoveNext())
            {
                llcurr = (LogLine)enu.Current;
                if(llcurr.Antenna == antenna)
                {
                    break;
                }
            }
            //we are in current, go to next
            int shortened = 0;//number of shortened lines
            while(enu.MoveNext())
            {
                llnext = (LogLine)enu.Current;
                if(llnext.Antenna != antenna)
                    continue;

                try{
                    // Parses with DateTime.Parse. A malformed timestamp is printed to the console
                    // and rethrown, which aborts the whole log read, though its finally still
                    // restores the device.
                    dtcurr = DateTime.Parse(llcurr.DateTime);
                    dtnext = DateTime.Parse(llnext.DateTime);
                }catch (Exception e){
                    Console.WriteLine("Debounce Antenna error: " + e.Message + " llcurr.DateTime = " 
                        + llcurr.DateTime + " llnext.DateTime = " + llnext.DateTime);
                    throw e;
                }
                // Ticks divided by 10,000,000 gives whole seconds, truncated. A gap of 9.9 s gives
                // 9 and the line is removed, while 10.0 s gives 10 and the line is kept. A next
                // line with an earlier time gives a negative value, which also passes the test.
                if( (dtnext.Ticks - dtcurr.Ticks)/10000000 < 10 &&
                    llnext.TagID == llcurr.TagID &&
                    llnext.Antenna == llcurr.Antenna)
                {
                    //erase next
                    logList.Remove(llnext);
                    // Changing an ArrayList invalidates its enumerator, so a fresh one is taken.
                    // The scan restarts at the first entry of the whole list, and that entry
                    // becomes current. The Antenna equality test stops a first entry from a
                    // different antenna from causing a removal. Each restart follows a removal, so
                    // the loop ends.
                    enu = logList.GetEnumerator();
                    if (enu.MoveNext()) llcurr = (LogLine)enu.Current;
                    shortened++;
                }
                else
                {
                    // When nothing is removed, the compared line becomes the new reference point.
                    llcurr = llnext;
                }
            }//while enumerating
            return shortened;
        }
        //gets only the new records from log memory
        public unsafe ArrayList GetDiffLog(int comPortNum)
        {
            // Follows the same sequence as GetLog, but uses the diff download calls, which take no
            // table number.
            int ret = 0;
            try
            {
                if (!OpenAndSetRemote(comPortNum)) 
                    throw new Exception("Mifare interface error: GetDiffLog - OSR");
            }
            catch (Exception e)
            {
                throw e;
            }
            try//try to set time - when reading Log
            {
                SetTime();
            }
            catch
            {
                errorText += "SetTime error ";
            }
            Thread.Sleep(100);
            ArrayList logList = new ArrayList();
            try
            {
                //download the table
                int tryOut = 0;
                int logLength = 0;
                byte[] logtable = null;
                bool OK = false;
                while (tryOut < 3 && !OK)
                {
                    logLength = 0;
                    ret = mifare.StartDiffDownloadLogTable(&logLength);
                    if (ret == 0)
                    {
                        errorText += "StartDiffDownloadLog error ";
                        tryOut++;
                        Thread.Sleep(100);
                        continue;
                    }
                    // Rounding follows the same rule as GetLog: a partial final row still gets a
                    // full 16-byte block.
                    int rows = logLength / 16;//as max lenght is 16k, rows cannot be >32bit
                    if ((logLength % 16) > 0) rows++;
                    errorText += "LOG table size = " + logLength.ToString() + "[b] ";
                    logtable = new byte[rows * 16];

                    //we start in index 1 !!!
                    byte[] package = new byte[16];
                    int index;
                    for (index = 1; index <= rows; index++)
                    {
                        ret = mifare.NextDiffDownloadLogTable(index, package);
                        if (ret == 0)
                        {
                            break;
                        }
                        for (int ii = 0; ii < 16; ii++)
                            logtable[(index - 1) * 16 + ii] = package[ii];
                    }
                    if (ret == 0)
                    {
                        errorText += "NextDiffDownloadLog error ";
                        tryOut++;
                        Thread.Sleep(100);
                    }
                    else OK = true;
                }
                // The operation fails after three failed attempts at the start or block phase.
                if (!OK) //throw exception
                    throw new Exception("Mifare interface error: GetDiffLog - Download");
 
                try//get occupation percantage
                {
                    byte occ = 0;
                    mifare.GetLogOccupied(&occ);
                    logPercentage = occ;
                }
                catch
                {
                    errorText += "GetLogOccupied error ";
                }
                Thread.Sleep(100);

                // A trailing partial record is ignored here as well.
                int logLines = logLength / 16;//get how much lines is in the log
                if (logLines > 0)
                {
                    LogLine logLine = null;
                    byte[] logLineTable = new byte[16];
                    for (int i = 0; i < logLines; i++)
                        {
                        //get first 16 bytes for LogLine constructor
                        for (int j = 0; j < 16; j++)
                        {
                            logLineTable[j] = logtable[i * 16 + j];
                        }
                        logLine = new LogLine(logLineTable);
                        if(logLine.IsValid)
                            logList.Add(logLine);
                        else
                            errorText += "!IsValid, line = " + i.ToString() + " ";
                    }
                }
                // Repeated reads are removed only within this batch, not against records from
                // earlier calls.
                int deb = Debounce(ref logList);
                errorText += "Debounced " + deb.ToString() + " lines ";
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                SetAutomaticAndClose();
            }
            return logList;
        }
        /// <summary>
        /// Clears the device log. A zero return becomes an exception, and automatic mode is
        /// restored in every case.
        /// </summary>
        public void EraseLog(int comPortNum)
        {
            int ret = 0;
            try
            {
                if (!OpenAndSetRemote(comPortNum)) 
                    throw new Exception("Mifare interface error: EraseLog - OSR");
            }
            catch (Exception e)
            {
                throw e;
            }
            try
            {
                ret = mifare.EraseLog();
                if (ret == 0) 
                    throw new Exception("Mifare interface error: EraseLog");
                // The marker is added only after the device reports success.
                errorText += "Log erased ";
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                SetAutomaticAndClose();
            }
        }
        /// <summary>
        /// Cannot be undone for this instance. Every later GetTagID(int) call takes the desktop
        /// path.
        /// </summary>
        public void SetObsoleteDesktopDevice()
        {
            obsoleteDesktopDevice = true;
        }
        /// <summary>
        /// These members always return true without touching the device. The real open and close
        /// happen inside each operation.
        /// </summary>
        public bool isOpen() { return true; }
        
        public bool Open(int comPortNum) { return true; }
        public bool Open(string IPAddress) { return true; }
        public bool Close() { return true; }
        private unsafe bool OpenAndSetRemote(int comPortNum)
        {
            int ret = 0;
            byte mode = 99;
            // Every remote-mode operation starts here, which is what makes errorText per
            // operation.
            errorText = "";
            try
            {
                if(mifare == null)
                    mifare = new RFID.RFIDDevice();
            }
            catch (Exception e)
            {
                errorText += "OSR NEW ";
                throw e;
            }
            // An already-open handle skips opening and goes straight to the mode change.
            if (!mifare.IsOpen)
            {
                if (System.Math.Abs(comPortNum) >= 0x1000000)
                {
                    string ip = ((comPortNum & 0xFF000000) >> 24).ToString() + "." +
                    ((comPortNum & 0x00FF0000) >> 16).ToString() + "." +
                    ((comPortNum & 0x0000FF00) >> 8).ToString() + "." +
                    (comPortNum & 0x000000FF).ToString();
                    try
                    {
                        ret = mifare.Open(ip);
                        if (ret == 0)
                        {
                            errorText += "OSR OPEN ";
                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }
                else
                {
                    try
                    {
                        // Smaller values are COM port numbers, opened at 38400 baud.
                        ret = mifare.Open(comPortNum, 38400);
                        if (ret == 0)
                        {
                            errorText += "OSR OPEN ";
                            return false;
                        }
                    }
                    catch(Exception e) 
                    {
                        errorText += "OSR OPEN ";
                        throw e;
                    }
                }
                // The 100 ms pause after opening runs only when the link was newly opened.
                Thread.Sleep(100);
            }
            try
            {
                int i = 0;
                //set mode to Remote and try max 3 times
                while (i < 3 && mode != 0)
                {
                    if (i == 2) mifare.HardReset();
                    ret = mifare.SetMode(0);
                    Thread.Sleep(100);
                    ret = mifare.GetMode(&mode);
                    i++;
                }
                // On failure the link is closed and false is returned. Callers turn false into an
                // exception.
                if (mode != 0)
                {
                    errorText += "OSR REMOTE ";
                    try 
                    {
                        mifare.Close();
                    }
                    catch { }
                    return false;//device is in some error mode, we need to hard reset it
                }
            }
            catch(Exception e) 
            {
                try
                { 
                    mifare.Close(); 
                } 
                catch { }
                throw e;
            }
            return true;
        }
        /// <summary>
        /// Returns false at once if the handle is not open, for example after OpenAndSetRemote
        /// closed it on failure. In that case nothing is sent to the device.
        /// </summary>
        private bool SetAutomaticAndClose()
        {
            int ret = 0;
            if (!mifare.IsOpen) return false;
            int i = 0;
            try
            {
                // Success here is a nonzero return from SetMode(1), with no read-back. The
                // attempts wait 0, 100 and 200 ms, and the third attempt follows a HardReset.
                while (i < 3 && ret == 0)//set mode to Automatic and try max 3 times
                {
                    if (i == 2) mifare.HardReset();
                    Thread.Sleep(i * 100);
                    ret = mifare.SetMode(1);
                    i++;
                }
                // Closes the link even when the mode change fails, so the handle is not left open.
                if (ret == 0)
                {
                    errorText += "SAC AUTOMATIC ";
                    try 
                    { 
                        mifare.Close(); 
                    } 
                    catch(Exception e) 
                    {
                        throw e;
                    }
                    return false;//device is in some error mode, we need to hard reset it
                }
            }
            catch(Exception e) 
            {
                try
                { 
                    mifare.Close(); 
                } 
                catch { }
                throw e;
            }
            try
            {
                ret = mifare.Close();
            }
            catch (Exception e)
            {
                errorText += "SAC CLOSE ";
                throw e;
            }
            // Returns true only when Close returns 1.
            return ret == 1;
        }
        /// <summary>
        /// Writes each LogLine, serialized with ToBytes(0), as one log record. An exception on any
        /// record stops the loop, and the finally still restores automatic mode.
        /// </summary>
        public void WriteLogRecords(int comPortNum, ArrayList logLines)
        {
            try
            {
                if (!OpenAndSetRemote(comPortNum)) 
                    throw new Exception("Mifare interface error: WriteLogRecords - OSR");
            }
            catch (Exception e)
            {
                throw e;
            }
            try
            {
                foreach (LogLine lline in logLines)
                {
                    mifare.WriteLogRecord(lline.ToBytes(0));
                }
            }
            finally
            {
                SetAutomaticAndClose();
            }
        }
        /// <summary>
        /// The value comes from the last GetLog or GetDiffLog whose occupancy read succeeded.
        /// </summary>
        public int GetLogPercentage()
        {
            return logPercentage;
        }
        /// <summary>
        /// Returns the markers gathered since the last OpenAndSetRemote, or from GetLog and
        /// GetDiffLog including their read details.
        /// </summary>
        public string GetError()
        {
            return errorText;
        }
        /// <summary>
        /// A fixed string, independent of any device.
        /// </summary>
        public string GetTechnologyType()
        {
            return "MIFARE";
        }
        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public string GetProductInfo(int comPortNum)
        {
            return "";
        }

        //for hitag only, following methods do nothing
        public int GetDiffLogPointer(int comPortNum)
        {
            // This and the following pointer, version, MAC and output members return fixed values
            // without device access.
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

        /// <summary>
        /// Ready reports 0, Flush does nothing, and Recv reports 0 bytes without writing to b.
        /// </summary>
        public uint Ready() { return 0; }
        public void Flush() { }
        public uint Recv(byte[] b, uint n) { return 0; }
    }

    /// <summary>
    /// TechnologyType can only be set. GetReader reads it, compares its upper-cased form, and
    /// returns a new instance on every get.
    /// </summary>
    public class ReaderFactory
    {
        /// <summary>
        /// Holds the technology name until it is set. If it is never set, GetReader throws a
        /// NullReferenceException at the first ToUpper call.
        /// </summary>
        private static string technologyType;
        public static string TechnologyType
        {
            set
            {
                technologyType = value;
            }
        }
        public static IReaderInterface GetReader
        {
            get
            {
                // An unrecognised name leaves rd null, and null is returned.
                IReaderInterface rd = null;
                if (technologyType.ToUpper() == "HITAG1")
                {
                    rd = new RFIDReaderInterface("HITAG1");
                }
                else if (technologyType.ToUpper() == "HITAG2")
				{
					rd = new RFIDReaderInterface("HITAG2");
				}
				else if (technologyType.ToUpper() == "MIFARE")
				{
					// The "MIFARE" name builds an RFIDReaderInterface with that name, as the two
					// HITAG names do.
					rd = new RFIDReaderInterface("MIFARE");
				}
				else if (technologyType.ToUpper() == "ICODE")
				{
					// Only the "ICODE" name selects a different reader class.
					rd = new ICodeReaderInterface();
				}
                return rd;
            }
        }
    }
}
