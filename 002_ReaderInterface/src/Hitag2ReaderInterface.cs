/*
 * Drives a Hitag2 reader over a serial port through the HitagWrapper Hitag class. It answers the
 * IReaderInterface members it does not support with fixed values. Each device operation first
 * calls OpenAndSetRemote, which reuses the hitag field and puts the device in mode 0. It then does
 * its transfer and calls SetAutomaticAndClose to set mode 1 and close the port; if the transfer
 * throws, that restore runs before the exception is rethrown. Tables are uploaded as numbered
 * 16-byte sectors after StartUploadTable, and the log comes back as 16-byte records that LogLine
 * parses.
 */
using HitagWrapper;
using System;
using System.Collections;
using System.IO.Ports;
using System.Windows;

namespace ReaderInterface
{
	/// <summary>
	/// Summary description for HitagInterface.
	/// </summary>
	public class Hitag2ReaderInterface : IReaderInterface
	{
		/// <summary>
		/// Created on first use and kept for the life of the instance. Every OpenAndSetRemote and
		/// SetAutomaticAndClose pair works on it, so two operations running at once on one instance
		/// would share one device handle.
		/// </summary>
		private Hitag hitag = null;
		
		public Hitag2ReaderInterface()
		{
		}
		public string GetTagID(int comPortNum)
		{
			string portName="";
			// Ports 1 to 9 use the "COMn:" form. Higher numbers need the Windows device path, so
			// port 12 becomes \\.\COM12.
			if(comPortNum < 10)
				portName = "COM" + comPortNum + ":";
			else
				portName = "\\\\.\\COM" + comPortNum;
			// This local instance is separate from the hitag field, so reading a tag leaves the
			// field's state alone. A failure in Init, HFReset or GetSnr2 surfaces as the same
			// initialisation exception.
			Hitag hitag = new Hitag();
			uint snr = 0;
			try
			{
				if (!hitag.Init(portName))
				{
					hitag.Close();
					throw new Exception("RFID initialisation failed.");
				}
				hitag.HFReset();
				snr = hitag.GetSnr2();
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
			// The serial number is returned as its unsigned decimal string.
			return snr.ToString();
		}
		public int FindDesktopReader()
		{
			return 0;
		}
		/// <summary>
		/// The antenna argument is ignored.
		/// </summary>
		public string GetTagID(int comPortNum, int antenna)
		{
			return GetTagID(comPortNum);			
		}
		public void SetTime(int comPortNum)
		{
			try
			{
				if(!OpenAndSetRemote(comPortNum))
					throw new Exception("Hitag interface error: EraseLog");	
			}
			catch(Exception e)
			{
			   throw e;
			}				
			try
			{
				//YY is number of years starting from 2000
				DateTime now = DateTime.Now;
				byte YY = (byte)((now.Year - 2000));
				byte MM = (byte)now.Month;
				byte DD = (byte)now.Day;
				// DayOfWeek converts with Sunday as 0 through Saturday as 6. The fraction of a
				// second is always sent as 0.
				byte dow = (byte)now.DayOfWeek;
				byte hh = (byte)now.Hour;
				byte mm = (byte)now.Minute;
				byte ss = (byte)now.Second;
				byte fraction = 0;
				hitag.SetRTC(YY, MM, DD, dow, hh, mm, ss, fraction);
			}
			catch(Exception e)
			{
				// Sets mode 1 and closes the port before rethrowing, so a failed RTC write does
				// not leave the device in mode 0 with the port open.
				SetAutomaticAndClose();
			    throw e;
			}				
			try
			{	
				if(!SetAutomaticAndClose())
					throw new Exception("Hitag interface error: EraseLog");	
			}
			catch(Exception e)
			{
			    throw e;
			}				
		}
		unsafe public string GetTime(int comPortNum)
		{
			string retVal;
			try
			{
				if(!OpenAndSetRemote(comPortNum))
					throw new Exception("Hitag interface error: GetTime");	
			}
			catch(Exception e)
			{
			   throw e;
			}				
			try
			{
				byte YY;
				byte MM;
				byte DD;
				byte dow;
				byte hh;
				byte mm;
				byte ss;
				byte fraction;
				// dow and fraction are read but left out of the result. The string is "20"
				// followed by the zero-padded year, month, day, hour, minute and second in
				// yyyy-MM-dd HH:mm:ss form.
				hitag.GetRTC(&YY, &MM, &DD, &dow, &hh, &mm, &ss, &fraction);
				retVal = "20" + YY.ToString("D2") + "-" 
					+ MM.ToString("D2") + "-" 
					+ DD.ToString("D2") + " " 
					+ hh.ToString("D2") + ":" 
					+ mm.ToString("D2") + ":" 
					+ ss.ToString("D2");
			}
			catch(Exception e)
			{
				SetAutomaticAndClose();
			    throw e;
			}				
			try
			{	
				if(!SetAutomaticAndClose())
					throw new Exception("Hitag interface error: GetTime");	
			}
			catch(Exception e)
			{
				throw e;
			}				
			return retVal;
		}
		public void SetCards(int comPortNum, ArrayList cards)
		{
			try
			{
				if(!OpenAndSetRemote(comPortNum))
					throw new Exception("Hitag interface error: SetCards");	
			}
			catch(Exception e)
			{
			   throw e;
			}				
			try
			{
				// Pads the 5-bytes-per-card payload up to whole 16-byte sectors. For 5 cards, 25
				// bytes give 25/16*16 = 16, which differs from 25, so byteCount becomes (1+1)*16 =
				// 32 and the last 7 bytes stay zero. An empty list gives 0 bytes and no sectors.
				int byteCount = cards.Count*5/16*16; //ucitavam na svakih 16 byte-ova (16*8=128)	
				if (byteCount!=cards.Count*5)
					byteCount = (cards.Count*5/16+1)*16;
				byte[] cardsToSend = new byte[byteCount];
				int i=0,j=0;
				for (i=0; i<byteCount; i++)
					cardsToSend[i] = 0;
				i=0;
				// Sorts the caller's list in place, so both the upload order and the caller's list
				// follow Card.CardsCompare.
				cards.Sort(new Card.CardsCompare());
				foreach(Card c in cards)
				{
					// TagID must parse as a uint, or Parse throws.
					uint uTagID = uint.Parse(c.TagID);
					// Each record is the tag ID in little-endian order followed by the card's
					// Group byte. TagID "305419896" (0x12345678) is stored as 78 56 34 12.
					cardsToSend[i*5] = (byte)(uTagID & 0xff);
					cardsToSend[i*5+1] = (byte)((uTagID & 0xff00) >> 8);
					cardsToSend[i*5+2] = (byte)((uTagID & 0xff0000) >> 16);
					cardsToSend[i*5+3] = (byte)((uTagID & 0xff000000) >> 24);					
					cardsToSend[i*5+4] = c.Group;
					i++;
				}
				byte[] sector = new byte[16];

				// The total length is declared here, then the data goes up sector by sector into
				// table 1.
				int r = hitag.StartUploadTable(cardsToSend.Length, 1);//1 je broj tabele (kartice)
				// Sector numbering starts at 1. Upload stops at the first sector the device
				// rejects, and the failure is raised.
				for (i=1; i<=cardsToSend.Length/16; i++)
				{
					for (j=0; j<16; j++)
						sector[j] = cardsToSend[(i-1)*16+j];
					r = hitag.NextUploadTable(i, sector, 1);
					if (r==0) 
						break;	
				}
				// With no sectors, r still holds StartUploadTable's result, so an empty list fails
				// only when that call returns 0.
				if (r==0)
					throw new Exception("Hitag interface error: SetCards");
			}
			catch(Exception e)
			{
				SetAutomaticAndClose();
				 throw e;
			}				
			try
			{	
				if(!SetAutomaticAndClose())
					throw new Exception("Hitag interface error: SetCards");	
			}
			catch(Exception e)
			{
				 throw e;
			}				
		}	
		public void SetTimeAccessProfiles(int comPortNum, byte[] TAPDbytes)
		{			
		}
		public void SetGroupsAndEvents(int comPortNum, byte[] groupsAndEvents)
		{
			try
			{
				if(!OpenAndSetRemote(comPortNum))
					throw new Exception("Hitag interface error: SetGroupsAndEvents");	
			}
			catch(Exception e)
			{
				throw e;
			}				
			try
			{
				// The input interleaves the halves of two tables. Bytes 0 to 335 and 408 to 743
				// form the 672-byte groups table, and bytes 336 to 407 and 744 to 815 form the
				// 144-byte events table. groupsAndEvents therefore needs at least 816 bytes; a
				// shorter array throws inside this try, which restores the device before
				// rethrowing.
				byte[] groups = new byte[672]; //672 = 42*16
				byte[] events = new byte[144]; //144 = 9*16
				byte[] sector = new byte[16];

				//prepisujem grupe
				int i=0;
				for (i=0; i<336; i++)
				{
					groups[i] = groupsAndEvents[i];
				}
				//prepisujem evente
				for (i=0; i<72; i++)
				{
					events[i] = groupsAndEvents[336+i];
				}
				for (i=336; i<672; i++)
				{
					groups[i] = groupsAndEvents[72+i];
				}
				for (i=72; i<144; i++)
				{
					events[i] = groupsAndEvents[336+336+i];
				}

				//uploadujem grupe
				int r = hitag.StartUploadTable(672, 3); //3 je broj tabele (groups)
				int j = 0;
				for (i=1; i<=42; i++) //42 = 672/16
				{
					for (j=0; j<16; j++)
						sector[j] = groups[(i-1)*16+j];
					r = hitag.NextUploadTable(i, sector, 3);
					if (r==0) 
						break;	
				}
				if (r==0)
					throw new Exception("Hitag interface error: SetGroupsAndEvents");
				//uploadujem evente
				r = hitag.StartUploadTable(144, 2); //2 je broj tabele (events)
				for (i=1; i<=9; i++) //9 = 144/16
				{
					for (j=0; j<16; j++)
						sector[j] = events[(i-1)*16+j];
					r = hitag.NextUploadTable(i, sector, 2);
					if (r==0) 
						break;	
				}
				if (r==0)
					throw new Exception("Hitag interface error: SetGroupsAndEvents");
			}
			catch(Exception e)
			{
				SetAutomaticAndClose();
				 throw e;
			}				
			try
			{	
				if(!SetAutomaticAndClose())
					throw new Exception("Hitag interface error: SetGroupsAndEvents");	
			}
			catch(Exception e)
			{
			   throw e;
			}				
		}
		unsafe public ArrayList GetLog(int comPortNum)
		{
			// No restore is needed on this path, because OpenAndSetRemote closes the port itself
			// when it fails.
			if(!OpenAndSetRemote(comPortNum))
				throw new Exception("Hitag interface error: GetLog");
			ArrayList log = new ArrayList();
			int numOfBytes;
			// Receives up to 512 KiB; numOfBytes reports how much of the buffer DownloadTable
			// filled.
			byte[] tmpBuffer = new byte[512 * 1024];//MAX_LOG_SIZE
			try
			{
				if(!hitag.DownloadTable(&numOfBytes, tmpBuffer, 4))//4 je broj tabele (log)
					throw new Exception("Error downloading LOG from Hitag device");	
			}
			catch(Exception e)
			{
				SetAutomaticAndClose();
			    throw e;
			}				
			// Only whole 16-byte records are parsed: 40 bytes give 2 LogLines and the last 8 bytes
			// are dropped. Records that LogLine marks invalid are still added, and their IsValid
			// property tells them apart.
			int numOfLogLines = numOfBytes/16;
			if (numOfLogLines>0)
			{
				LogLine logLine = null;
				// One buffer is reused across records because the LogLine constructor copies every
				// value out into strings and a byte.
				byte[] logLineBuffer = new byte[16];
				for(int i=0; i<numOfLogLines; i++)
				{
					for(int j=0; j<16; j++)
					{
						logLineBuffer[j] = tmpBuffer[i*16+j];
					}
					logLine = new LogLine(logLineBuffer);
					log.Add(logLine);
				}
			}
			// The result is not checked, so a good download is returned even if the restore fails.
			SetAutomaticAndClose();
			return log;
		}
		public ArrayList GetDiffLog(int comPortNum)
		{
			return null;			
		}
		public void EraseLog(int comPortNum)
		{
			try
			{
				if(!OpenAndSetRemote(comPortNum))
					throw new Exception("Hitag interface error: EraseLog");	
			}
			catch(Exception e)
			{
			   throw e;
			}				
			try
			{
				hitag.EraseLog();
			}
			catch(Exception e)
			{
				SetAutomaticAndClose();
			   throw e;
			}				
			try
			{	
				if(!SetAutomaticAndClose())
					throw new Exception("Hitag interface error: EraseLog");	
			}
			catch(Exception e)
			{
			   throw e;
			}				
		}
		public void SetObsoleteDesktopDevice()
		{
		}
		/// <summary>
		/// Open, Close and isOpen report success without touching the device, because each
		/// operation opens and closes the port itself.
		/// </summary>
		public bool isOpen()
		{
			return true;
		}
		public bool Open(int comPortNum)
		{
			return true;
		}
		public bool Open(string IPAddress)
		{
			return true;
		}
		public bool Close()
		{
			return true;
		}
		/// <summary>
		/// Opens the port and puts the device in mode 0; a port that does not open or whose mode
		/// cannot be set is closed and false is returned.
		/// </summary>
		private bool OpenAndSetRemote(int comPortNum)
		{
			string portName="";
			if(comPortNum < 10)
				portName = "COM" + comPortNum + ":";
			else
				portName = "\\\\.\\COM" + comPortNum;
			int retVal = 0;
			// The field persists between operations, while Init runs on every call.
			if (hitag == null)
				hitag = new Hitag();
			try
			{
				if (!hitag.Init(portName))
					retVal = 0;//nije uspeo da inicijalizuje
				else
					retVal = 1;
			}
			catch(Exception e)
			{
			    throw e;
			}
			try
			{
				if (retVal == 1)
					retVal = hitag.SetMode(0);
				if (retVal != 1)
					hitag.Close();
			}
			catch(Exception e)
			{
			    throw e;
			}
			return (retVal==1);
		}
		private bool SetAutomaticAndClose()
		{
			int retVal = 0;
			if (hitag == null)
				hitag = new Hitag();
			try
			{
				// The returned bool reflects only Close, because Close's result overwrites the
				// value from SetMode.
				retVal = hitag.SetMode(1);
			}
			catch(Exception e)
			{
			    throw e;
			}
			try
			{
				retVal = hitag.Close();
			}
			catch(Exception e)
			{
			    throw e;
			}
			return (retVal==1);
		}
		public void WriteLogRecords(int comPortNum, ArrayList logLines)
		{			
		}
		/// <summary>
		/// This member and the ones after it return empty strings or zeros, or do nothing, for this
		/// reader.
		/// </summary>
		public int GetLogPercentage()
		{
			//this function should be used for FM5020 module
			return 0;
		}
		
		public string GetError()
		{
			return "";			
		}

		public string GetTechnologyType()
		{
			return "HITAG2";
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
		
	    public uint Ready()
		{
			return 0;
		}

		public void Flush()
		{
		}

		public uint Recv(byte[] b,uint n)
		{
			return 0;
		}
	}
}
