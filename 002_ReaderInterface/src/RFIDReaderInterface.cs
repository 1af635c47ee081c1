/*
 * Drives an RFID access reader through the RFIDDevice wrapper. It reads tag serials, sets and
 * reads the reader clock, uploads card and time-access tables, downloads and debounces the event
 * log, and answers simple device queries. Most public operations follow one session pattern:
 * OpenAndSetRemote opens the serial or network link and puts the reader in mode 0, the operation
 * runs, then SetAutomaticAndClose returns the reader to mode 1 and closes the link, usually
 * followed by WriteAppLog copying the device's command trace to a text file. Tables move in
 * 16-byte packages numbered from 1, and most operations try each table up to three times. The rfid
 * device, errorText and logPercentage are shared by all calls on an instance, while the
 * desktop-reader methods use their own short-lived device.
 */
using System;
using System.Collections;
using RFID;

namespace ReaderInterface
{
    /// <summary>
    /// Summary description for RFIDReaderInterface.
    /// </summary>
    public class RFIDReaderInterface : IReaderInterface
    {
        /// <summary>
        /// The device behind every remote-mode session. Open or OpenAndSetRemote creates it on
        /// first use and later calls reuse it, so isOpen, Close, Ready, Flush and Recv need one of
        /// those to have run first.
        /// </summary>
        RFIDDevice rfid = null;
        /// <summary>
        /// Set only by the constructor: 38400 for MIFARE, 19200 for HITAG1 or HITAG2, and left at 0
        /// for any other type. It is used when a remote session opens a serial port.
        /// </summary>
        int baudrate;
		string technologyType;
		/// <summary>
		/// Cleared by Open and OpenAndSetRemote and then appended to with short progress and
		/// failure notes, so GetError reports the most recent session only.
		/// </summary>
		string errorText;
		/// <summary>
		/// Log fill level stored by GetLog or GetDiffLog from GetLogOccupied; it stays 0 until one
		/// of them reads it without an exception, and GetLogPercentage returns it.
		/// </summary>
		byte logPercentage = 0;

        /// <summary>
        /// Initialized true and not changed in this class. It gates the trace file and is copied to
        /// rfid.logging in OpenAndSetRemote.
        /// </summary>
        bool logging = true;
        System.IO.FileStream fslog;
        System.IO.StreamWriter swlog;

        /// <summary>
        /// The type comparison goes through ToUpper, so "hitag2" also selects 19200. A null
        /// technologytype throws NullReferenceException here.
        /// </summary>
        public RFIDReaderInterface(string technologytype)
        {
			technologyType = technologytype;
			if (technologyType.ToUpper() == "MIFARE") baudrate = 38400;
			if (technologyType.ToUpper() == "HITAG1" || technologyType.ToUpper() == "HITAG2") baudrate = 19200;

            try
            {
                if (logging)
                {
                    // New output is appended after the content of an existing file. Failures are
                    // swallowed, so swlog may stay null; WriteAppLog catches that.
                    fslog = System.IO.File.Open("ReaderInterfaceLog.txt", System.IO.FileMode.Append, System.IO.FileAccess.Write);
                    swlog = new System.IO.StreamWriter(fslog);
                }
            }
            catch
            {
            }
        }

		/// <summary>
		/// Reads one tag from a desktop reader through its own device, leaving the shared rfid
		/// untouched and skipping the mode change. MIFARE opens at 38400 and reads antenna 0; both
		/// Hitag types open at 28800. An unrecognized type opens nothing and returns "". Any
		/// failure closes the device and is replaced by a generic exception that does not carry the
		/// original.
		/// </summary>
		public string GetTagID(int comPortNum)
		{
			string tagID = "";
			RFIDDevice local_device = null;
			try
			{
				local_device = new RFIDDevice();
				local_device.technologyType = technologyType;
				if (technologyType.ToUpper() == "MIFARE") 
				{
					local_device.Open(comPortNum, 38400);
					tagID = local_device.GetTagSerialNumber(0).ToString();
				}
				if (technologyType.ToUpper() == "HITAG1")
				{
					local_device.Open(comPortNum, 28800);
					tagID = local_device.GetHitag1DesktopTagSerialNumber().ToString();
				}
				if (technologyType.ToUpper() == "HITAG2")
				{
					local_device.Open(comPortNum, 28800);
					tagID = local_device.GetHitag2DesktopTagSerialNumber().ToString();
				}
				if (local_device != null) local_device.Close();
			}
			catch
			{
				if (local_device != null) local_device.Close();
				throw new Exception("RFID interface error: GetTagID - Desktop reader");
			}
			return tagID;
		}
		/// <summary>
		/// Probes one port with the same open-and-read sequence as GetTagID. The reader counts as
		/// present when a nonzero serial came back, or when the device's Error after the read is
		/// 253 or 247. An empty Hitag answer counts as serial 0, so a port that answers with no tag
		/// in range is judged by Error alone.
		/// </summary>
		private bool DesktopReaderPresent(int comPortNum)
		{
			UInt32 tagSN = 0;
			byte error = 0;
			string resultString = "";
			RFIDDevice local_device = null;
			try
			{
				local_device = new RFIDDevice();
				local_device.technologyType = technologyType;
				if (technologyType.ToUpper() == "MIFARE") 
				{
					local_device.Open(comPortNum, 38400);
					tagSN = local_device.GetTagSerialNumber(0);
				}
				if (technologyType.ToUpper() == "HITAG1") 
				{
					local_device.Open(comPortNum, 28800);
					resultString  = local_device.GetHitag1DesktopTagSerialNumber();
					if (resultString == "") tagSN = 0;
					else tagSN = UInt32.Parse(resultString);
				}
				if (technologyType.ToUpper() == "HITAG2")
				{
					local_device.Open(comPortNum, 28800);
					resultString = local_device.GetHitag2DesktopTagSerialNumber();
					if (resultString == "") tagSN = 0;
					else tagSN = UInt32.Parse(resultString);
				}
				error = local_device.Error;
				if (local_device != null) local_device.Close();
			}
			catch
			{
				if (local_device != null) local_device.Close();
				throw new Exception("RFID interface error: DesktopReaderPresent");
			}
			if (tagSN != 0 || error == 253) return true;
			if (error == 247) return true;
			return false;
		}
		/// <summary>
		/// Returns the number of the first port, in GetPortNames order, where DesktopReaderPresent
		/// is true. It returns 0 when there are no ports, none answers, or listing fails.
		/// </summary>
		public int FindDesktopReader()
		{
			try
			{
                string[] portsArray = System.IO.Ports.SerialPort.GetPortNames();
                if (portsArray == null || portsArray.Length == 0) return 0;

                int portNum;
                foreach (string portName in portsArray)
                {
                    // Drops the first three characters, so "COM4" gives 4. This parse sits outside
                    // the inner try, so a name that does not parse ends the whole search in the
                    // outer catch with 0, even if later ports were never tried.
                    portNum = int.Parse(portName.Substring(3));
                    // A port that is busy or fails to open is passed over.
                    try
                    {
                        if (DesktopReaderPresent(portNum)) return portNum;
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                return 0;
            }
            return 0; //no desktop reader found
        }
		/// <summary>
		/// Reads the serial of the tag at the given antenna during a remote session. If the read
		/// throws, the reader is returned to automatic mode before the exception passes on. If the
		/// read succeeds but switching back or closing reports failure, the method throws and the
		/// serial is not returned.
		/// </summary>
		public string GetTagID(int comPortNum, int antenna)
		{
			try
			{
				if (!OpenAndSetRemote(comPortNum))
					throw new Exception("RFID interface error: GetTagID");
			}
			catch (Exception exc)
			{
				throw exc;
			}
			
			string tagID;
			try
			{
				tagID = rfid.GetTagSerialNumber(antenna).ToString();
			}
			catch (Exception exc)
			{
				SetAutomaticAndClose();
				throw exc;
			}
			
			try
			{
				if (!SetAutomaticAndClose())
					throw new Exception("RFID interface error: GetTagID");
			}
			catch (Exception exc)
			{
				throw exc;
			}
			return tagID;
		}

		/// <summary>
		/// Writes the PC's local time to the reader clock inside its own remote session. On a
		/// failed write the catch restores automatic mode first and the finally then writes the
		/// trace, so the trace includes the recovery commands.
		/// </summary>
		public void SetTime(int comPortNum) 
		{
			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception("RFID interface error: SetTime");
			}
			catch(Exception ex)
			{
                throw (ex);
			}

			try
			{
				DateTime now = DateTime.Now;
				// Only the last two digits of the year are sent, so 2024 becomes 24. The cast
				// wraps for years outside 2000 to 2255.
				byte year    = (byte)(now.Year  - 2000);
				byte month   = (byte)now.Month;
				byte day     = (byte)now.Day;
				// DayOfWeek casts to 0 for Sunday through 6 for Saturday.
				byte dow     = (byte)now.DayOfWeek;
				byte hour    = (byte)now.Hour;
				byte minute  = (byte)now.Minute;
				byte second  = (byte)now.Second;
				byte century = 0; //not used for now

				// A result of 0 counts as failure; any other value counts as success.
				int setResult = rfid.SetRTC(year, month, day, dow, hour, minute, second, century);
				if (setResult == 0)
					throw new Exception("RFID interface error: SetTime");
			}
			catch (Exception exc)
			{
				SetAutomaticAndClose();
				throw exc;
			} 
			finally 
			{
				WriteAppLog();
			}

			try
			{
				if (!SetAutomaticAndClose())
					throw new Exception("RFID interface error: SetTime");
			}
			catch(Exception ex)
			{
				throw (ex);
			}
 		}

		/// <summary>
		/// Same clock write as the public overload but without opening or closing. It relies on a
		/// session the caller has already opened, as GetLog and GetDiffLog do, and leaves cleanup
		/// to that caller.
		/// </summary>
		private void SetTime() 
		{
			
			try
			{
				DateTime now = DateTime.Now;
				byte year    = (byte)(now.Year  - 2000);
				byte month   = (byte)now.Month;
				byte day     = (byte)now.Day;
				byte dow     = (byte)now.DayOfWeek;
				byte hour    = (byte)now.Hour;
				byte minute  = (byte)now.Minute;
				byte second  = (byte)now.Second;
				byte century = 0; //not used for now

				int setResult = rfid.SetRTC(year, month, day, dow, hour, minute, second, century);
				if (setResult == 0) throw new Exception("RFID interface error: SetTime");
			}
			catch (Exception exc)
			{
				throw exc;
			} 
			finally 
			{
				WriteAppLog();
			}
		}

		/// <summary>
		/// Reads the reader clock into eight stack bytes through pointers, which is why the method
		/// is unsafe. The result prefixes "20" to the two-digit year: year 24, month 3, day 7 at
		/// 9:05:00 gives "2024-03-07 09:05:00". Day of week and century are read but not used.
		/// Unlike SetTime, the result of the final SetAutomaticAndClose is ignored.
		/// </summary>
		public unsafe string GetTime(int comPortNum) 
		{
			string dtString;

			try
			{
                if (!OpenAndSetRemote(comPortNum))
                    throw new Exception("RFID interface error: GetTime");
            }
			catch (Exception exc)
			{
				throw exc;
			}
			
			try
			{
				byte year,month,day,dow,hour,minute,second,century;

				rfid.GetRTC(&year, &month, &day, &dow, &hour, &minute, &second, &century);

				dtString = "20" + year.ToString("D2") + "-" + month.ToString("D2") + "-" + 
					day.ToString("D2") + " " + hour.ToString("D2") + ":" + minute.ToString("D2") + ":" +
					second.ToString("D2");
			}
			catch (Exception exc)
			{
				SetAutomaticAndClose();
				throw exc;
			}
			finally
			{
				WriteAppLog();
			}

			SetAutomaticAndClose();
			return dtString;
		}

		/// <summary>
		/// Uploads the card table (table 1) as 5-byte records: four bytes of the decimal TagID as a
		/// little-endian UInt32, then the group byte. An empty list returns before any connection
		/// is made. The caller's list is sorted in place with Card.CardsCompare before packing. A
		/// TagID that does not parse as UInt32 throws, and the finally still restores automatic
		/// mode.
		/// </summary>
		public void SetCards(int comPortNum, ArrayList cards)
		{
			int commResult = 0;

			if (cards.Count == 0) return;

			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception("RFID interface error: SetCards - OSR");	 
			}
			catch (Exception exc)
			{
				throw exc;
			}

			try
			{
				// Rounds 5 bytes per card up to whole 16-byte packages. For 7 cards the records
				// need 35 bytes; 35/16*16 is 32, which differs, so the table becomes (2+1)*16 = 48
				// bytes.
				int cardsCount = cards.Count*5/16*16;
				if (cardsCount != cards.Count*5) cardsCount = (cards.Count*5/16+1)*16;
				byte[] cardArray = new byte[cardsCount];

				// Bytes after the last record keep this 0xFF filler.
				for (int i=0; i<cardsCount; i++) 
					cardArray[i] = 0xFF;

				int k=0;

				cards.Sort(new Card.CardsCompare());

				foreach (Card crd in cards)
				{
					UInt32 TagSN = UInt32.Parse(crd.TagID);

					// TagID 305419896 (0x12345678) is stored as 78 56 34 12.
					cardArray[k*5+0] = (byte)(TagSN & 0x000000FF);
					cardArray[k*5+1] = (byte)((TagSN & 0x0000FF00) >> 8);
					cardArray[k*5+2] = (byte)((TagSN & 0x00FF0000) >> 16);
					cardArray[k*5+3] = (byte)((TagSN & 0xFF000000) >> 24);
					cardArray[k*5+4] = crd.Group;
					k++;
				}

				byte[] up = new byte[16];

				int retryNum = 0;
				bool retVal = false;

				// Up to 3 attempts; each failed attempt restarts the whole table from package 1.
				// If all 3 fail, errorText records the failure and the method throws.
				while (retryNum < 3 && !retVal)
				{ 
					// The length announced here equals the padded buffer, so packages 1 to
					// length/16 cover it exactly.
					commResult = rfid.StartUploadTable(cardArray.Length, 1);

					if (commResult == 0) 
					{
						errorText += "StartUpload error ";
						retryNum++;
						System.Threading.Thread.Sleep(100);
					}
					else
					{
						int i = 0;

						// Package i carries bytes (i-1)*16 through (i-1)*16+15.
						for (i = 1; i <= cardArray.Length/16; i++)
						{
							for (k=0; k<16; k++) 
								up[k] = cardArray[(i-1)*16+k];

							commResult = rfid.NextUploadTable(i,up, 1);
							if (commResult == 0) 
							{
								break;
							}
						}

						if (commResult == 0) 
						{
							// i is the package that failed, because break leaves it unchanged.
							errorText = errorText + "NextUpload error, package " + i.ToString();
							retryNum++;
							System.Threading.Thread.Sleep(100);
						}
						else retVal = true;
					}
				} 
				if (!retVal) throw new Exception("RFID interface error: SetCards - Upload");
			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				// Runs on success and on failure. Its return value is not checked, so a failure to
				// restore automatic mode after a good upload shows only in errorText.
				SetAutomaticAndClose();
				WriteAppLog();
			}
			return;
		}

		/// <summary>
		/// Packs 5376 one-flag-per-byte inputs into a 672-byte groups table (table 3) and uploads
		/// it in 42 packages. Input order is two algorithms, then 16 days, then 21 groups of 8
		/// flags. Any other input length returns silently without opening the reader. For HITAG1
		/// and HITAG2 the groups are regrouped per day, and the events table (table 2) is read from
		/// the reader first and uploaded again after the groups. MIFARE uploads the groups only.
		/// </summary>
		public unsafe void SetTimeAccessProfiles(int comPortNum, byte[] TAPDbytes)
		{
			int commResult = 0;

			// 2*16*21*8 is 5376 bytes.
			if (TAPDbytes.Length != 2 * 16 * 21 * 8) 
				return; 

			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception(@"RFID interface error: SetCards - OSR");	 
			}
			catch (Exception exc)
			{
				throw exc;
			}

			try
			{
				//1. TAPD_algo2: 2x16x21 all zeros
				byte[,,] TAPD_algo2 = new byte[2, 16, 21];
				for (int algo = 0; algo < 2; algo++)
				{
					for (int d = 0; d < 16; d++)
					{
						for (int g=0; g<21; g++)
							TAPD_algo2[algo,d,g] = 0;
					}
				}

				//2. TAPD_start: TAPD imported in arrays
				int pos = 0;
				for (int algo = 0; algo < 2; algo++)
				{
					for (int d = 0; d < 16; d++)
					{
						int off_start = 0;  // offset in the source
						int off_end = 0;	// offset in the target
						// Each output byte takes 8 consecutive input bytes, with the first flag in
						// bit 0: inputs 1,0,0,0,0,0,0,1 give 0x81. Any value other than 1 counts
						// as a cleared flag.
						for (off_start = 0, off_end=0; off_start < 21 * 8; off_start += 8, off_end+=1)
						{
							for (int i=off_start;  i< off_start+8;  i++)
							{
								if (TAPDbytes[pos]==1)
									TAPD_algo2[algo,d,off_end] |= (byte)(1<<(i-off_start));
								else TAPD_algo2[algo,d,off_end] &= (byte)~(1<<(i-off_start));
								pos++;
							}
						}
					}
				}

				byte[] finaldata = new byte[42*16];
				
				//3. TAPD organized in arrays
				pos = 0;
				// Flattens to index algo*336 + d*21 + group, so algorithm 1 starts at byte 336.
				for (int algo = 0; algo < 2; algo++)
				{
					for (int d = 0; d < 16; d++)
					{
						for (int group = 0; group < 21; group++)
						{
							finaldata[pos] = TAPD_algo2[algo,d,group];
							pos++;
						}
					}
				}

				Console.WriteLine("Technology type: " + technologyType.ToUpper());
				byte[] dataEvents = new byte[9*16];

				if (technologyType.ToUpper() == "HITAG1" || technologyType.ToUpper() == "HITAG2") 
				{ 
					//3.4	Interleave both algorithms per day for Hitag1 and Hitag2
					byte[] tmpdata = new byte[42*16];
					finaldata.CopyTo(tmpdata, 0);
					// Regroups to 42 bytes per day: day d's algorithm 0 groups go to d*42 through
					// d*42+20, and its algorithm 1 groups go to d*42+21 through d*42+41. For d=1,
					// group 0, finaldata[42] takes tmpdata[21] and finaldata[63] takes
					// tmpdata[357]. tmpdata keeps the flat order so no source byte is overwritten
					// before it is read.
					for (int d = 0; d < 16; d++)
					{
						for (int group = 0; group < 21; group++)
						{
							finaldata[d*42+group] = tmpdata[d*21+group];
							finaldata[d*42+21+group] = tmpdata[336+d*21+group];
						}
					}
					Console.WriteLine("Transponovano");

					for (int i = 0; i < 9*16; i++) dataEvents[i] = 0xFF;

					//3.5	Download EVENTS from reader for Hitag1 and Hitag2
					int retryNum = 0;
					bool retVal = false;
					// If all three download attempts fail, no exception follows, and step 6 sends
					// whatever dataEvents holds at that point.
					while (retryNum < 3 && !retVal)
					{ 
						//3.5.1	Start Download EVENTS from reader
						int tableSize = 0;
						commResult = rfid.StartDownloadTable(&tableSize, 2);
						if (commResult == 0) 
						{
							errorText += "StartDownload EVENTS error ";
							retryNum++;
							System.Threading.Thread.Sleep(100);
						}
						else
						{
							// A reported size of 100 bytes gives 6 full packages plus 1 for the
							// last 4 bytes. These 7 packages fill bytes 0-111, and bytes 112-143
							// stay 0xFF.
							if (tableSize > 16*9) tableSize = 16*9; //force size to be no more then 144 bytes
							int packageNum = tableSize / 16; //length of one package is 16 bytes
							if (tableSize % 16 > 0) packageNum++;
							// If the reader reports fewer than 144 bytes, the rest of the 9
							// packages sent again in step 6 stays 0xFF.
							for (int i = 0; i < 9*16; i++) dataEvents[i] = 0xFF;

							byte[] data = new byte[16];
							int k = 1;
							for (k = 1; k <= packageNum; k++)
							{
								commResult = rfid.NextDownloadTable(k,data, 2);
								if (commResult == 0) 
								{
									break;
								}
								for (int n = 0; n < 16; n++) dataEvents[(k-1)*16+n] = data[n];
							}

							if (commResult == 0) 
							{
								errorText = errorText + "NextDownload EVENTS error, package " + k.ToString();
								retryNum++;
								System.Threading.Thread.Sleep(100);
							}
							else retVal = true;
						}
					} 
				}
				
				//5. NextUpload TABPDGROUPS1_R16K21I336 to reader (FINAL) 42 pkgs
				byte[] up = new byte[16];
				int retryNumU = 0;
				bool retValU = false;
				int i2U;

				while (retryNumU < 3 && !retValU)
				{ 
					// 672 bytes is 42 packages of 16.
					commResult = rfid.StartUploadTable(672, 3);
					if (commResult == 0) 
					{
						errorText += "StartUpload GROUPS error ";
						retryNumU++;
						System.Threading.Thread.Sleep(100);
					}
					else
					{
						for (i2U = 1; i2U <= 42; i2U++)
						{
							for (int i=0; i<16; i++) up[i] = finaldata[(i2U-1)*16+i];

							commResult = rfid.NextUploadTable(i2U, up, 3);
							if (commResult == 0) 
							{
								break;
							}
						}

						if (commResult == 0) 
						{
							errorText = errorText + "NextUpload GROUPS error, package " + i2U.ToString();
							retryNumU++;
							System.Threading.Thread.Sleep(100);
						}
						else retValU = true;
					}
				} 
				if (!retValU) throw new Exception("RFID interface error: SetTimeAccessProfiles - Upload");
					

				if (technologyType.ToUpper() == "HITAG1" || technologyType.ToUpper() == "HITAG2") 
				{ 
					//6. NextUpload TABPDEVENTS1_R16K21I336 to reader (FINAL) 9pkgs
					retryNumU = 0;
					retValU = false;

					while (retryNumU < 3 && !retValU)
					{ 
						// The events table always goes back as the full 144 bytes in 9 packages,
						// filler included.
						commResult = rfid.StartUploadTable(9*16, 2);
						if (commResult == 0) 
						{
							errorText += "StartUpload EVENTS error ";
							retryNumU++;
							System.Threading.Thread.Sleep(100);
						}
						else
						{
							for (i2U = 1; i2U <= 9; i2U++)
							{
								for (int i=0; i<16; i++) up[i] = dataEvents[(i2U-1)*16+i];

								commResult = rfid.NextUploadTable(i2U, up, 2);
								if (commResult == 0) 
								{
									break;
								}
							}

							if (commResult == 0) 
							{
								errorText = errorText + "NextUpload EVENTS error, package " + i2U.ToString();
								retryNumU++;
								System.Threading.Thread.Sleep(100);
							}
							else retValU = true;
						}
					}
					if (!retValU) throw new Exception("RFID interface error: SetTimeAccessProfiles - Upload");
				} 
			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				SetAutomaticAndClose();
				WriteAppLog();
			}
			return;
		}

		/// <summary>
		/// Uploads a prepared groups table (table 3, 672 bytes) and events table (table 2, 144
		/// bytes) for any technology type, without packing or regrouping. The input must hold at
		/// least 816 bytes. A shorter array throws IndexOutOfRangeException inside the try, and the
		/// finally still restores automatic mode.
		/// </summary>
		public void SetGroupsAndEvents(int comPortNum, byte[] groupsAndEvents)
		{
			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception("RFID interface error: SetGroupsAndEvents");	 
			}
			catch (Exception exc)
			{
				throw exc;
			}

			try
			{
				// The input is laid out as 336 group bytes, 72 event bytes, 336 group bytes, then
				// 72 event bytes, for 816 bytes in total. The offsets 72 and 672 are the
				// differences between the source and target index of the second half of each
				// table.
				byte[] TAPDGroupBytes = new byte[672];
				byte[] TAPDEventBytes = new byte[144];
				byte[] data = new byte[16];

				// With these offsets, input byte 408, which starts the second group block, lands
				// at TAPDGroupBytes[336], and input byte 744 lands at TAPDEventBytes[72].
				for (int i=0; i<336; i++) TAPDGroupBytes[i] = groupsAndEvents[i];
				for (int i=0; i<72; i++) TAPDEventBytes[i] = groupsAndEvents[336+i];
				for (int i=336; i<672; i++) TAPDGroupBytes[i] = groupsAndEvents[72+i];
				for (int i=72; i<144; i++) TAPDEventBytes[i] = groupsAndEvents[672+i];
				
				// Unlike SetTimeAccessProfiles, there are no retries here; a failed package ends
				// the upload with an exception.
				int commRetValue = rfid.StartUploadTable(672, 3);
				int j = 1;
				for (j=1; j<=42; j++) 
				{
					for (int i=0; i<16; i++) data[i] = TAPDGroupBytes[(j-1)*16+i];

					commRetValue = rfid.NextUploadTable(j,data, 3);
					if (commRetValue == 0) 
					{
						break;
					}
				}
				if (commRetValue == 0) throw new Exception("RFID interface error: SetGroupsAndEvents");
				
				commRetValue = rfid.StartUploadTable(9*16, 2);
				for (j=1; j<=9; j++) 
				{
					for (int i=0; i<16; i++) data[i] = TAPDEventBytes[(j-1)*16+i];

					commRetValue = rfid.NextUploadTable(j,data, 2);
					if (commRetValue == 0) 
					{
						break;
					}
				}
				if (commRetValue == 0) throw new Exception("RFID interface error: SetGroupsAndEvents");
			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				SetAutomaticAndClose();
				WriteAppLog();
			}
		}
		
		
		/// <summary>
		/// Downloads the whole log table (table 4), setting the reader clock first in the same
		/// session. Each complete 16-byte record becomes a LogLine, and invalid ones are skipped
		/// and noted in errorText with their index. Debounce then removes repeated reads before the
		/// list is returned. A SetTime or GetLogOccupied failure is only noted in errorText; a
		/// download that fails three times throws.
		/// </summary>
		public unsafe ArrayList GetLog(int comPortNum)
		{
			int commResult = 0;

			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception("RFID interface error: GetLog - OSR");	 
			}
			catch (Exception exc)
			{
				throw exc;
			}

            try
            {
				SetTime();
            }
            catch
            {
                errorText += "SetTime error ";
            }
            //timing important, if the SetTime is not done during the communication session
            //then the log wil become overwritten and some of the log lines can be lost
            //when not using the SetTime, the reader is overburdened by download commands
            System.Threading.Thread.Sleep(100);


			ArrayList logList = new ArrayList();

			try
			{
				int retryNum = 0;
				int tableSize = 0;
				byte[] dataLog = null;
				bool retVal = false;

				while (retryNum < 3 && !retVal)
				{ 
					//1. Start Download LOG from reader
					tableSize = 0;
					commResult = rfid.StartDownloadTable(&tableSize, 4);
					if (commResult == 0) 
					{
						errorText += "StartDownload error ";
						retryNum++;
						System.Threading.Thread.Sleep(100);
					}
					else
					{
						// tableSize is not capped here, so the buffer takes the whole reported
						// size rounded up to 16.
						int packageNum = tableSize / 16; //length of one package is 16 bytes
						if (tableSize % 16 > 0) packageNum++;
						errorText += "LOG table size = " + tableSize.ToString() + "[b] ";
						dataLog = new byte[packageNum*16];

						byte[] data = new byte[16];
						 
						//2. Next Download LOG from reader (package by package)
						//3. copy downloaded LOG to dataLog
						for (int i = 1; i <= packageNum; i++)
						{
							commResult = rfid.NextDownloadTable(i,data, 4);
							if (commResult == 0) 
							{
								break;
							}
							for (int m = 0; m < 16; m++) dataLog[(i-1)*16+m] = data[m];
						}

						if (commResult == 0) 
						{
							errorText += "NextDownload error ";
							retryNum++;
							System.Threading.Thread.Sleep(100);
						}
						else retVal = true;
					}
				} 
 
				if (!retVal) throw new Exception("RFID interface error: GetLog - Download");	 

				
				try
				{
					byte logOc = 0;
					rfid.GetLogOccupied(&logOc);
					logPercentage = logOc;
				}
				catch
				{
					errorText += "GetLogOccupied error ";
				}
				//timing important, if the GetLogOccupied is not done during the communication session
				//then the log wil become overwritten and some of the log lines can be lost
				//when not using the GetLogOccupied, the reader is overburdened by download commands
				System.Threading.Thread.Sleep(100);


				// LOG line = 16 bytes-> n = tableSize / 16 = number of log lines received from reader
				int n = tableSize / 16;
				LogLine ll = null;
				// Only whole records count. A size of 50 bytes gives 4 packages (64 bytes) but
				// only 3 lines, and the trailing 2 bytes are ignored. A size of 0 returns an empty
				// list.
				if (n > 0)
				{
					ll = null;
					byte[] logLineArray = new byte[16];
					for (int i = 0; i < n; i++)
					{
						//copy logLine byte array from log array
						for (int j = 0; j < 16; j++) 
						{
							logLineArray[j] = dataLog[i*16+j];
						}
					
						//convert resulting logLine byte array to LogLine object and add to LogList ArrayList in memory
						ll = new LogLine(logLineArray);
						if (ll.IsValid) 
							logList.Add(ll);
						else 
							errorText = errorText + "!IsValid, line = " + i.ToString() + " ";
					}
				}

                int debResult = Debounce(ref logList);
                errorText += "Debounced " + debResult.ToString() + " lines ";
            }
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				SetAutomaticAndClose();
				WriteAppLog();
			}
			return logList;
		}

        /// <summary>
        /// Runs DebounceAntenna for antennas "0" and "1" and returns the total removed. Lines with
        /// any other Antenna value are never removed.
        /// </summary>
        private int Debounce(ref ArrayList logList)
        {
            int debouncedNum = 0;

            debouncedNum += DebounceAntenna("0", ref logList);
            debouncedNum += DebounceAntenna("1", ref logList);

            return debouncedNum;
        }

        /// <summary>
        /// Walks one antenna's lines in list order. A line is removed when it has the same TagID as
        /// the last kept line of that antenna and comes less than 10 whole seconds later. For one
        /// tag read at 0 s, 5 s and 12 s, the 5 s line goes, then 12 s is compared with 0 s and
        /// kept. Returns the number removed, which is 0 for an empty list or one without this
        /// antenna.
        /// </summary>
        private int DebounceAntenna(string antenna, ref ArrayList logList)
        {
            IEnumerator iter = logList.GetEnumerator ( );

            LogLine llcurr = null; 
            LogLine llnext = null;
            DateTime dtcurr = DateTime.Now;
            DateTime dtnext = DateTime.Now;

            while (iter.MoveNext())
            {
                llcurr = (LogLine)iter.Current;
                if (llcurr.Antenna == antenna) 
                break;
            }

            int delNum = 0;

            while ( iter.MoveNext() ) 
            {
                llnext = (LogLine)iter.Current; 
                if (llnext.Antenna != antenna) continue;
                
                try
                {
                    // DateTime.Parse uses the current culture. A string it cannot parse is printed
                    // to the console, and the exception ends the whole GetLog or GetDiffLog call.
                    dtcurr = DateTime.Parse(llcurr.DateTime);
                    dtnext = DateTime.Parse(llnext.DateTime);
                }
                catch (Exception exc)
                {
						Console.WriteLine("Debounce Antenna error: " + exc.Message 
							+ " llcurr.DateTime = " + llcurr.DateTime
							+ " llnext.DateTime = " + llnext.DateTime);
						throw exc;
				}
                // Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds truncated toward
                // zero: a 9.9 s gap counts as 9 and is removed. A line earlier in time than the
                // one before it gives a negative difference, which also passes this test.
                if ( (dtnext.Ticks - dtcurr.Ticks) / 10000000 < 10 
                    && llnext.TagID == llcurr.TagID
                    && llnext.Antenna == llcurr.Antenna)
                {
                    logList.Remove(llnext);
                    // Removing from the ArrayList invalidates its enumerator, so scanning restarts
                    // at the list head with llcurr set to the first line, whatever its antenna.
                    // The antenna test keeps that line from matching one of another antenna, and
                    // lines already checked are checked again.
                    iter = logList.GetEnumerator();
					if (iter.MoveNext())
						llcurr = (LogLine)iter.Current; 
                    delNum ++;
                    continue;
                }

                llcurr = llnext;
            }
            return delNum;

        }
		
		/// <summary>
		/// Same flow as GetLog, but the download uses the reader's differential log commands, which
		/// take no table number.
		/// </summary>
		public unsafe ArrayList GetDiffLog(int comPortNum)
		{
			int commResult = 0;

			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception("RFID interface error: GetDiffLog - OSR");	 
			}
			catch (Exception exc)
			{
				throw exc;
			}

            try
            {
				SetTime();
            }
            catch
            {
                errorText += "SetTime error ";
            }
            //timing important, if the SetTime is not done during the communication session
            //then the log wil become overwritten and some of the log lines can be lost
            //when not using the SetTime, the reader is overburdened by download commands
            System.Threading.Thread.Sleep(100);


			ArrayList logList = new ArrayList();

			try
			{
				int retryNum = 0;
				int tableSize = 0;
				byte[] dataDiffLog = null;
				bool retVal = false;

				while (retryNum < 3 && !retVal)
				{ 
					//1. Start Diff Download LOG from reader
					tableSize = 0;
					
					commResult = rfid.StartDiffDownloadLogTable(&tableSize);
					if (commResult == 0) 
					{
						errorText += "StartDiffDownloadLog error ";
						retryNum++;
						System.Threading.Thread.Sleep(100);
					}
					else
					{
						int packageNum = tableSize / 16; //length of one package is 16 bytes
						if (tableSize % 16 > 0) packageNum++;
						errorText += "LOG table size = " + tableSize.ToString() + "[b] ";
						dataDiffLog = new byte[packageNum*16];

						byte[] data = new byte[16];
						 
						//2. Next Diff Download LOG from reader (package by package)
						//3. copy downloaded LOG to dataLog
						for (int i = 1; i <= packageNum; i++)
						{
							commResult = rfid.NextDiffDownloadLogTable(i,data);
							if (commResult == 0) 
							{
								break;
							}
							for (int m = 0; m < 16; m++) dataDiffLog[(i-1)*16+m] = data[m];
						}

						if (commResult == 0) 
						{
							errorText += "NextDiffDownloadLog error ";
							retryNum++;
							System.Threading.Thread.Sleep(100);
						}
						else retVal = true;
					}
				} 
 
				if (!retVal) throw new Exception("RFID interface error: GetDiffLog - Download");	 

                
				try
				{
					byte logOc = 0;
					rfid.GetLogOccupied(&logOc);
					logPercentage = logOc;
				}
				catch
				{
					errorText += "GetLogOccupied error ";
				}
				//timing important, if the GetLogOccupied is not done during the communication session
				//then the log wil become overwritten and some of the log lines can be lost
				//when not using the GetLogOccupied, the reader is overburdened by download commands
				System.Threading.Thread.Sleep(100);


				// LOG line = 16 bytes-> n = tableSize / 16 = number of log lines received from reader
				int n = tableSize / 16;
				LogLine ll = null;
				if (n > 0)
				{
					ll = null;
					byte[] logLineArray = new byte[16];
					for (int i = 0; i < n; i++)
					{
						//copy logLine byte array from log array
						for (int j = 0; j < 16; j++) 
						{
							logLineArray[j] = dataDiffLog[i*16+j];
						}
					
						//convert resulting logLine byte array to LogLine object and add to LogList ArrayList in memory
						ll = new LogLine(logLineArray);
						if (ll.IsValid) 
							logList.Add(ll);
						else 
							errorText = errorText + "!IsValid, line = " + i.ToString() + " ";
					}
				}

                int debResult = Debounce(ref logList);
                errorText += "Debounced " + debResult.ToString() + " lines ";
            }
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				SetAutomaticAndClose();
				WriteAppLog();
			}
			return logList;
		}

		/// <summary>
		/// Clears the reader's log in a remote session. A result of 0 throws, and the finally still
		/// restores automatic mode and writes the trace.
		/// </summary>
		public void EraseLog(int comPortNum)
		{
			int commResult = 0;
			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception("RFID interface error: EraseLog - OSR");	 
			}
			catch (Exception exc)
			{
				throw exc;
			}

			try
			{
				commResult = rfid.EraseLog();
				if (commResult == 0) 
					throw new Exception("RFID interface error: EraseLog");			
				errorText += "Log erased ";

			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				SetAutomaticAndClose();
				WriteAppLog();
			}
		}

		/// <summary>
		/// Returns the device's result as it is; it is not checked for 0.
		/// </summary>
		public int GetDiffLogPointer(int comPortNum)
		{
			int commResult = 0;
			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception("RFID interface error: GetDiffLogPointer - OSR");	 
			}
			catch (Exception exc)
			{
				throw exc;
			}

			try
			{
				commResult = rfid.GetDiffLogPointer();
				errorText += "DiffLogPointer got ";

			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				SetAutomaticAndClose();
				WriteAppLog();
			}
			return commResult;
		}

		/// <summary>
		/// Throws when the device returns 0; otherwise returns its nonzero result.
		/// </summary>
		public int SetDiffLogPointer(int comPortNum, int newPointer)
		{
			int commResult = 0;
			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception("RFID interface error: SetDiffLogPointer - OSR");	 
			}
			catch (Exception exc)
			{
				throw exc;
			}

			try
			{
				commResult = rfid.SetDiffLogPointer(newPointer);
				if (commResult == 0) 
					throw new Exception("RFID interface error: SetDiffLogPointer");			
				errorText += "DiffLogPointer set ";

			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				SetAutomaticAndClose();
				WriteAppLog();
			}
			return commResult;
		}

		public string GetFirmwareVersion(int comPortNum) 
		{
			string resultString = "";		
			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception("RFID interface error: GetFirmwareVersion - OSR");	 
			}
			catch (Exception exc)
			{
				throw exc;
			}

			try
			{
				resultString = rfid.GetFirmwareVer();
				errorText += "Firmware version got ";
			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				SetAutomaticAndClose();
				WriteAppLog();
			}
			return resultString;
		}
		
		/// <summary>
		/// Formats the six bytes as uppercase two-digit hex joined by hyphens, such as
		/// 00-1A-2B-3C-4D-5E. When the device call returns 0, "" is returned.
		/// </summary>
		public string GetMACaddress(int comPortNum) 
		{
			string resultString = "";		
			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception("RFID interface error: GetMACaddress - OSR");	 
			}
			catch (Exception exc)
			{
				throw exc;
			}

			try
			{
				byte[] mac=new byte[6];

                if (rfid.GetMACaddress(mac) != 0)
                {
                    for (int i = 0; i < mac.Length; i++)
                    {
                        resultString += mac[i].ToString("X02");
                        if (i < mac.Length - 1)
                            resultString += "-";
                    }

                    errorText += "Firmware version got ";
                }
			}
			catch (Exception exc)
			{
				throw exc;
			}
			finally
			{
				SetAutomaticAndClose();
				WriteAppLog();
			}
			return resultString;
		}
		
		
		public void SetObsoleteDesktopDevice()
		{
		}
		
		/// <summary>
		/// Throws NullReferenceException if neither Open nor OpenAndSetRemote has created the
		/// device yet.
		/// </summary>
		public bool isOpen()
		{
			return rfid.IsOpen;
		}

		/// <summary>
		/// Opens connection to RFID reader via RS232
		/// </summary>
		/// <param name="comPortNum">number of Com Port we want to open
		/// Alternatively the number may hold an IP address (one byte per octet)
		/// </param>
		/// <returns>false if the connection could not be opened</returns>
		public bool Open(int comPortNum)
		{
			int commResult = 0;
			errorText = "";

			try
			{
				if (rfid == null) rfid  = new RFIDDevice();
				rfid.technologyType = technologyType;
			}
			catch (Exception ex)
			{
				errorText += "O NEW ";
				throw (ex);
			}

			// When the device is already open, nothing is reopened and true is returned. Unlike
			// OpenAndSetRemote, this neither switches the reader to mode 0 nor copies the logging
			// flag.
			if (!rfid.IsOpen)
			{
				if (Math.Abs(comPortNum) >= 0x01000000)
				{
					string IP = 
						((comPortNum & 0xFF000000) >> 24).ToString() + "." + 
						((comPortNum & 0x00FF0000) >> 16).ToString() + "." + 
						((comPortNum & 0x0000FF00) >> 8).ToString() + "." + 
						(comPortNum & 0x000000FF).ToString();
					
					try
					{
						commResult = rfid.Open(IP);
						if (commResult == 0) 
						{
							errorText += "O OPEN ";
							return false;
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
				}
				else
				{
					try
					{
						commResult = rfid.Open(comPortNum, baudrate);
						if (commResult == 0) 
						{
							errorText += "O OPEN ";
							return false;
						}
					}
					catch (Exception ex)
					{
						errorText += "O OPEN ";
						throw (ex);
					}
				}
				//timing important, if the rfid.Open wil become immediately followed by rfid.SetRemote 
				//the communication sometimes begin getting invalid responses
				//the SYS LED turns red and it finishes with error 0x8443 
				System.Threading.Thread.Sleep(100);
			}
			return true;
		}

		/// <summary>
		/// Opens connection to RFID reader via the network
		/// </summary>
		/// <param name="IPAddress">address of the reader</param>
		/// <returns>false if the connection could not be opened</returns>
		public bool Open(string IPAddress)
		{
			int commResult=0;
			errorText = "";

			try
			{
				if (rfid==null) rfid  = new RFIDDevice();
				rfid.technologyType = technologyType;
			}
			catch (Exception ex)
			{
				errorText += "O NEW ";
				throw (ex);
			}

			if (!rfid.IsOpen)
			{
				try
				{
					commResult = rfid.Open(IPAddress);
					if (commResult == 0) 
					{
						errorText += "O OPEN ";
						return false;
					}
				}
				catch (Exception ex)
				{
					throw ex;
				}
				//timing important, if the rfid.Open wil become immediately followed by rfid.SetRemote 
				//the communication sometimes begin getting invalid responses
				//the SYS LED turns red and it finishes with error 0x8443 
				System.Threading.Thread.Sleep(100);
			}
			return true;
		}

		/// <summary>
		/// Closes the device if it is open, and also closes the trace file, after which
		/// WriteAppLog's writes fail silently. Returns true only when rfid.Close returned 1, so a
		/// device that was not open gives false.
		/// </summary>
		public bool Close()
		{
			int commResult = 0; 

			if (rfid.IsOpen) 
			{
				try
				{
					commResult = rfid.Close();
				}
				catch(Exception ex)
				{
					errorText +="C CLOSE ";
					throw (ex);
				}
			}
            try
            {
                if (logging)
                {
                    swlog.Close();
                    fslog.Close();
                }
            }
            catch
            {
            }
            return (commResult == 1);
		}

		/// <summary>
		/// Starts every remote-mode session. It clears errorText, creates the device on first use,
		/// and opens it if needed with the same port-or-IP decoding as Open(int). It then puts the
		/// reader in mode 0. Returns false when opening or the mode change fails; exceptions from
		/// mode commands pass on after the device is closed.
		/// </summary>
		private unsafe bool OpenAndSetRemote(int comPortNum) 
		{
			int commResult = 0;
			byte ackResult = 99; // set value to anything !=0
			errorText = "";

			try
			{
				if (rfid == null)  rfid  = new RFIDDevice();
				rfid.technologyType = technologyType;
				rfid.logging = logging;
			}
			catch (Exception ex)
			{
				errorText +="OSR NEW ";
				throw (ex);
			}

			if (!rfid.IsOpen) 
			{
				if (Math.Abs(comPortNum) >= 0x01000000)
				{
					string IP = 
						((comPortNum & 0xFF000000) >> 24).ToString() + "." + 
						((comPortNum & 0x00FF0000) >> 16).ToString() + "." + 
						((comPortNum & 0x0000FF00) >> 8).ToString() + "." + 
						(comPortNum & 0x000000FF).ToString();
					
					try
					{
						commResult = rfid.Open(IP);
						if (commResult == 0) 
						{
							errorText += "OSR OPEN ";
							return false;
						}
					}
					catch (Exception ex)
					{
						throw ex;
					}
				}
				else
				{
					try
					{
						commResult = rfid.Open(comPortNum, baudrate);
						if (commResult == 0) 
						{
							errorText += "OSR OPEN ";
							return false;
						}
					}
					catch (Exception ex)
					{
						errorText +="OSR OPEN ";
						throw (ex);
					}
				}
				//timing important, if the rfid.Open wil become immediately followed by rfid.SetRemote 
				//the communication sometimes begin getting invalid responses
				//the SYS LED turns red and it finishes with error 0x8443 
				System.Threading.Thread.Sleep(100);
			}
 
			try 
			{
                int j = 0;
                // Up to three rounds of SetMode(0), a 100 ms wait and GetMode, with HardReset
                // before the third round. Only the mode acknowledged by GetMode decides success,
                // and ackResult starts at 99 so the loop runs at least once.
                while (j < 3 && ackResult != 0) 
                {
                    if (j == 2) rfid.HardReset();
					commResult = rfid.SetMode(0);
					//wait for some time
					System.Threading.Thread.Sleep(100);
					//then verify the status
					commResult = rfid.GetMode(&ackResult);
					j++;
				}
				if (ackResult != 0) 
				{
					errorText += "OSR REMOTE ";
					try
					{
						rfid.Close();
					}
					catch
					{
					}
					return false;
				}
			}
			catch(Exception ex)
			{
				try
				{
					rfid.Close();
				}
				catch
				{
				}
				throw (ex);
			}
 
			return true;
		}
		
		/// <summary>
		/// Ends a session with up to three SetMode(1) attempts, waiting 0, 100 and 200 ms before
		/// them, with HardReset before the third, then closes. Returns true only when the device's
		/// Close returned 1. If the mode change never succeeds, it closes and returns false; if the
		/// device was not open, it returns false without doing anything.
		/// </summary>
		private bool SetAutomaticAndClose()
		{
			int commResult = 0;

			if (rfid.IsOpen)
			{
				try
				{
                    int j = 0;
					while (j < 3 && commResult == 0) 
					{
                        if (j == 2) rfid.HardReset();
                        System.Threading.Thread.Sleep(j * 100);
						commResult = rfid.SetMode(1);
						j++;
					}
					if (commResult == 0) 
					{
						errorText += "SAC AUTOMATIC ";
						try
						{
							rfid.Close();
						}
						catch(Exception ex)
						{
							throw (ex);
						}
						return false;
					}
				}
				catch(Exception ex)
				{
					try
					{
						rfid.Close();
					}
					catch
					{
					}
					throw (ex);
				}

				try
				{
					commResult = rfid.Close();
				}
				catch(Exception ex)
				{
					errorText +="SAC CLOSE ";
					throw (ex);
				}
			}
            return (commResult == 1);
		}

		/// <summary>
		/// Writes each LogLine to the reader as ToBytes(0), in list order. The first failure stops
		/// the rest, and unlike most operations the trace is not copied to the log file.
		/// </summary>
		public void WriteLogRecords(int comPortNum, ArrayList logLines)
		{			 
			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception("RFID interface error: WriteLogRecords - OSR");	 
			}
			catch (Exception exc)
			{
				throw exc;
			}
			
			try
			{
				foreach(LogLine ll in logLines)
				{
					rfid.WriteLogRecord(ll.ToBytes(0));
				}
			}
			finally
			{
				SetAutomaticAndClose();
			}
		}

		/// <summary>
		/// Passes the array straight to the device and returns its result unchecked; the trace is
		/// not copied to the log file.
		/// </summary>
		public int SetDOs(int comPortNum, byte[] dos)
		{		 
			try
			{
				if (!OpenAndSetRemote(comPortNum)) 
					throw new Exception("RFID interface error: SetDOs - OSR");	 
			}
			catch (Exception exc)
			{
				throw exc;
			}
			
			int result;
			try
			{
				result = rfid.SetDOs(dos);
			}
			finally
			{
				SetAutomaticAndClose();
			}
			
			return result;
		}

		public int GetLogPercentage()
		{
			return (logPercentage);
		}
		public string GetError()
		{
			return errorText;
		}
		public string GetTechnologyType()
		{
			return technologyType;
		}
        
        /// <summary>
        /// Turns the 16 bytes into 32 uppercase hex characters when the device returns exactly 1;
        /// any other result gives "".
        /// </summary>
        public string GetProductInfo(int comPortNum)
        {
            try
            {
                if (!OpenAndSetRemote(comPortNum)) 
                    throw new Exception("RFID interface error: GetProductInfo - OSR");	 
            }
            catch (Exception exc)
            {
                throw exc;
            }

            byte[] prodInfo = new byte[16];

            string prodInfoString = "";
            
            try
            {
                int result = rfid.GetProductInfo(prodInfo);
                if (result == 1)
                {
                    for (int i=0;i<16;i++) prodInfoString += prodInfo[i].ToString("X2"); 
                }
            }
            finally
            {
                SetAutomaticAndClose();
            }


            return prodInfoString;
        }

		#region Ethernet communication with RFID reader

		/// <summary>
		/// These pass-throughs use the shared device directly, with no opening, mode change or
		/// trace logging, so Open or OpenAndSetRemote must have created it first.
		/// </summary>
		public UInt32 Ready()
		{
			return rfid.Ready();
		}
		
		public void Flush()
		{
			rfid.Flush();
		}
		public UInt32 Recv(byte[] b, UInt32 n)
		{
			return rfid.Recv(b, n);
		}

		#endregion

        /// <summary>
        /// Appends the device's command trace, rfid.SeqLog, to the text log. Blank entries are
        /// skipped, and a timestamp line goes before each entry starting with "CMD". Every error is
        /// swallowed, including a null swlog after a failed open in the constructor and a stream
        /// already closed by Close. Nothing here flushes the writer.
        /// </summary>
        private void WriteAppLog()
        {
            if (!logging) return;
            try
            {
                if (rfid.SeqLog == null) return;
                for (int i = 0; i < rfid.SeqLog.Length; i++)
                {
                    if (rfid.SeqLog[i].Trim().Length > 0)
                    {
                        if (rfid.SeqLog[i].StartsWith("CMD")) swlog.WriteLine("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]");
                        swlog.WriteLine(rfid.SeqLog[i]);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
