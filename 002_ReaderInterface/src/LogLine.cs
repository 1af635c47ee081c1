using System;

namespace ReaderInterface
{
	/// <summary>
	/// Summary description for LogLine.
	/// </summary>
	public class LogLine
	{
		private string tagID;
		private string antenna;
		private string eventHappened;
		private string action;
		private byte   actionByte;
		private string dateTime;
		private bool   isValid; //ako je false, nemoj da ga ubacis u mnogolinijski upis.
		
		public LogLine()
		{
		}
		/// <summary>
		/// Decodes one 16-byte log record. Bytes 0-3 hold the tag ID little-endian, 4 the antenna,
		/// 5 the event, 6-11 the time from seconds up to year, and 12 the action. A record with a
		/// nonzero tag and out-of-range fields is marked invalid, and any exception also marks it
		/// invalid.
		/// </summary>
		public LogLine(byte[] data)
		{
			try
			{
				isValid = true;
				uint uTagID;
				uTagID = ((uint)data[3] << 24) | ((uint)data[2] << 16) | ((uint)data[1] << 8) | data[0];
				tagID = uTagID.ToString();
				if (data[4]>0x01 && uTagID!=0) isValid = false; //for dummy logclean records
				antenna = data[4].ToString();
				if ((data[5]<0x01 || data[5]>0x04) && uTagID!=0) isValid = false; //for dummy logclean records
				eventHappened = data[5].ToString();		
				int ss = data[6];
				int mm = data[7];
				int hh = data[8];
				int DD = data[9];
				// Only the low nibble holds the month; the high nibble is ignored.
				int MM = data[10]&0x0f; //dow and MM smashed into one byte
				int YY = data[11];
				// The date range check applies even when the tag is 0.
				if (ss>59 || mm>59 || hh>23 || DD<1 || DD>31 || MM<1 || MM>12 || YY>99) isValid = false; //for dummy logclean records
				dateTime = GetCentury() + ToTwoDigitString(YY) + "-" 
					+ ToTwoDigitString(MM) + "-"
					+ ToTwoDigitString(DD) + " " 
					+ ToTwoDigitString(hh) + ":" 
					+ ToTwoDigitString(mm) + ":" 
					+ ToTwoDigitString(ss);
				actionByte = data[12]; //ako bude potreba, i ovaj atribut se moze staviti u string
				action = data[12].ToString();
			}
			catch(Exception) //just in case - should never happen
			{
				isValid = false;
			}
		 }
		 public string TagID
		{
			get
			{return tagID; }
			set { tagID = value; }
		}
		 public string Antenna
		{
			get {return antenna; }
			set { antenna = value; }
		}
		 public string Event
		{
			get { return eventHappened; }
			set { eventHappened = value; }
		}
		 public string Action
		{
			get { return action; }
			set { action = value; }
		}
		 public string DateTime
		{
			get { return dateTime; }
			set { dateTime = value; }
		}
		public bool IsValid
		{
			get { return isValid; }
		}
		public bool IsPassAllowed()
		{
			// Event code 4 is treated as an allowed pass.
			return eventHappened.Equals("4");
		}
		/// <summary>
		/// Re-encodes the record in a 14-byte layout that differs from the input. The action moves
		/// to byte 6 and the group to byte 7, with time from byte 8. Parsing throws on an invalid
		/// record whose fields don't parse.
		/// </summary>
		public byte[] ToBytes(byte group)
		{
			byte[] b = new byte[14];//12 za device + 1 za grupu + 1 za anti-pass grupu
			uint uTagId = uint.Parse(tagID);
			b[0] = (byte)(uTagId & 0xff);
			b[1] = (byte)((uTagId & 0xff00) >> 8);
			b[2] = (byte)((uTagId & 0xff0000) >> 16);
			b[3] = (byte)((uTagId & 0xff000000) >> 24);
			b[4] = byte.Parse(antenna);
			b[5] = byte.Parse(eventHappened);
			b[6] = byte.Parse(action);
			b[7] = group;
			DateTime temp = System.DateTime.Parse(dateTime);
			b[8] = (byte)temp.Second;
			b[9] = (byte)temp.Minute;
			b[10] = (byte)temp.Hour;
			b[11] = (byte)temp.Day;
			b[12] = (byte)temp.Month;
			// Years before 2000 or after 2255 wrap when cast to a byte.
			b[13] = (byte)(temp.Year - 2000);
			return b;
		}
		private string ToTwoDigitString(int number)
		{
			string retVal = number.ToString();
			if (retVal.Length==1)
			{
				retVal = "0" + retVal;
			}
			return retVal;
		}
		private string GetCentury()
		{
			return "20";
		}
	}
}
