/*
 * Implements IReaderInterface for ICODE without talking to any device: every member returns a
 * fixed value or does nothing. Tag reads give "0", log reads give null, string queries give "" and
 * numeric ones give 0. The open and close members report success. Only GetTechnologyType sets this
 * class apart, by returning "ICODE".
 */
using System.Collections;
using System.IO.Ports;
using System.Windows;

namespace ReaderInterface
{
	public class ICodeReaderInterface : IReaderInterface
	{
		public ICodeReaderInterface()
		{		
		}
		public string GetTagID(int comPortNum)
		{
			// Every tag read, with or without an antenna, yields "0" whatever port is passed.
			return "0";			
		}
		public int FindDesktopReader()
		{
			return 0;
		}
		public string GetTagID(int comPortNum, int antenna)
		{
			return GetTagID(comPortNum);			
		}
		public void SetTime(int comPortNum)
		{
		}
		public string GetTime(int comPortNum)
		{
			return "";		
		}
		public void SetCards(int comPortNum, ArrayList cards)
		{		
		}
		public void SetGroupsAndEvents(int comPortNum, byte[] groupsAndEvents)
		{		
		}
		public void SetTimeAccessProfiles(int comPortNum, byte[] TAPDbytes)
		{
		}
		public ArrayList GetLog(int comPortNum)
		{
			// Callers get null here, not an empty list, so iterating the result without a check
			// throws.
			return null;			
		}
		public ArrayList GetDiffLog(int comPortNum)
		{
			return null;			
		}
		public void EraseLog(int comPortNum)
		{
		}
		public void SetObsoleteDesktopDevice()
		{
			//this is used by reader FM9723, which is not supported for ICODE
		}
		public bool isOpen()
		{
			return true;
		}
		/// <summary>
		/// Open and Close succeed without opening anything, and isOpen always reports true.
		/// </summary>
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
		private bool OpenAndSetRemote(int comPortNum)
		{
			return true;
		}
		private bool SetAutomaticAndClose()
		{
			return true;
		}
		public void WriteLogRecords(int comPortNum, ArrayList logLines)
		{			
		}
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
			return "ICODE";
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
