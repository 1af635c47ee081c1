/*
 * Wraps the native Mifare.dll reader functions and turns each zero return into a MifareException,
 * with its message taken from MifareExceptionMessages. A session runs InitializeDevice to open and
 * configure the port, then DetectCard to request, anticollide and select a card and get its
 * serial. Autentification then uses that serial and the Key field for a block, after which Read
 * and Write move 16-byte blocks. Halt and DeviceClose come last. Apart from Key, all state lives
 * in the native library.
 */
using System;
using System.Runtime.InteropServices;

namespace ReaderInterface
{
	/// <summary>
	/// Summary description for MifareDesktopControl.
	/// </summary>
	public class MifareDesktopControl
	{	
		/// <summary>
		/// Each code is an index into MifareExceptionMessages, so the codes and messages must stay
		/// in the same order. They are mutable statics, so reassigning one changes the message
		/// every instance reports.
		/// </summary>
		public static int PORT_ERROR = 0;		
		public static int DEVICE_CONFIG_ERROR = 1;		
		public static int NO_CARD = 2;		
		public static int ANTICOLL_ERROR = 3;		
		public static int SELECT_ERROR = 4;		
		public static int CODE_KEY_ERROR = 5;		
		public static int AUTENTIFICATION_ERROR = 6;		
		public static int READ_ERROR = 7;		
		public static int WRITE_ERROR = 8;		
		public static int HALT_ERROR = 9;  
		public static int GATE_HANDLING_ERROR = 10;  
		public static string[] MifareExceptionMessages = {"Serijski port nije dostupan.",
			"Mifare uredjaj nije dostupan.",
			"Kartica nije dostupna.",
			"Greska u komunikaciji sa karticom (anticoll).",
			"Greska u komunikaciji sa karticom (select).",
			"Greska u komunikaciji sa karticom (code key).",
			"Greska u komunikaciji sa karticom (autentification).",
			"Greska u citanju kartice.",
			"Greska u pisanju na karticu.",
			"Greska u komunikaciji sa karticom (halt).",
			"Greska u komandovanju barijerom."};

		/// <summary>
		/// Every wrapper below treats a 0 return from these imports as failure.
		/// </summary>
		[DllImport("Mifare.dll", EntryPoint="MF500InterfaceOpen")]
		public static extern int DeviceOpen(string comPort);

		[DllImport("Mifare.dll", EntryPoint="MF500PcdConfig")]
		public static extern int DeviceConfig();

		[DllImport("Mifare.dll", EntryPoint="MF500PiccRequest")]
		public static extern int PiccRequest(int mode, int[] atq);

		[DllImport("Mifare.dll", EntryPoint="MF500PiccAnticoll")]
		public static extern int PiccAnticoll(int param, int[] csn);

		[DllImport("Mifare.dll", EntryPoint="MF500PiccSelect")]
		unsafe public static extern int PiccSelect(int[] csn, int *param);

		[DllImport("Mifare.dll", EntryPoint="MF500HostCodeKey")]
		public static extern int HostCodeKey(byte[] key, byte[] keyCoded);

		[DllImport("Mifare.dll", EntryPoint="MF500PiccAuthKey")]
		public static extern int PiccAuthKey(int mode, int[] csn, byte[] keyCoded, int block);

		[DllImport("Mifare.dll", EntryPoint="MF500PiccWrite")]
		public static extern int PiccWrite(int block, byte[] data);

		[DllImport("Mifare.dll", EntryPoint="MF500PiccRead")]
		public static extern int PiccRead(int block, byte[] data);

		[DllImport("Mifare.dll", EntryPoint="MF500PiccHalt")]
		public static extern int PiccHalt();

		[DllImport("Mifare.dll", EntryPoint="MF500SwitchLed")]
		public static extern int SwitchLed(int led, int state);

		[DllImport("Mifare.dll", EntryPoint="MF500TripodLocked")]
		unsafe public static extern int TripodLocked(byte *state);

		[DllImport("Mifare.dll", EntryPoint="MF500InterfaceClose")]
		public static extern int InterfaceClose();

		public void InitializeDevice(string comPort)
		{
			try
			{
				int r = DeviceOpen(comPort);
				if (r == 0)
				{
					// The port name is appended so the message shows which port failed to open.
					throw new MifareException(MifareExceptionMessages[PORT_ERROR]+" ("+comPort+")");
				}				
				r = DeviceConfig();
				if (r == 0)
				{
					throw new MifareException(MifareExceptionMessages[DEVICE_CONFIG_ERROR]);
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		unsafe public int[] DetectCard()
		{
			// csn receives the card serial from anticollision and is passed unchanged to
			// PiccSelect and then returned. atq and param are filled but not returned.
			int[] csn = new int[4];
			int[] atq = new int[2];
			int param = 0;
			int r = 0;
			try
			{
				r = PiccRequest(0x52, atq);
				if (r == 0)
				{
					throw new MifareException(MifareExceptionMessages[NO_CARD]);
				}
				r = PiccAnticoll(0, csn);
				if (r == 0)
				{
					throw new MifareException(MifareExceptionMessages[ANTICOLL_ERROR]);
				}
				r = PiccSelect(csn, &param);
				if (r == 0)
				{
					throw new MifareException(MifareExceptionMessages[SELECT_ERROR]);
				}
				// Reached only after request, anticollision and select have all returned nonzero.
				return csn;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Key A of the card's sectors; a new card's transport key unless set.
		/// </summary>
		public byte[] Key = {0xff, 0xff, 0xff, 0xff, 0xff, 0xff};
		public void Autentification(int[] cardSerialNumber, int block)
		{
			try
			{
				// HostCodeKey turns the 6-byte Key into the 12-byte coded buffer that PiccAuthKey
				// takes. Changing Key affects every later authentication on this instance.
				byte[] keyCoded = new byte[12];
				int r = HostCodeKey(Key, keyCoded);
				if (r == 0)
				{
					throw new MifareException(MifareExceptionMessages[CODE_KEY_ERROR]);
				}
				// cardSerialNumber is passed in the int[4] form that DetectCard returns.
				r = PiccAuthKey(0x60, cardSerialNumber, keyCoded, block);
				if (r == 0)
				{
					throw new MifareException(MifareExceptionMessages[AUTENTIFICATION_ERROR]);
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		public byte[] Read(int block)
		{
			try
			{
				// A fresh 16-byte buffer is allocated on each call, so the returned array belongs
				// to the caller.
				byte[] data = new byte[16];
				int r = PiccRead(block, data);
				if (r==0)
				{
					throw new MifareException(MifareExceptionMessages[READ_ERROR]);
				}
				return data;
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		public void Write(byte[] data, int block)
		{
			try
			{
				// data goes to the native call as given; its length is not checked here.
				int r = PiccWrite(block, data);
				if (r == 0)
				{
					throw new MifareException(MifareExceptionMessages[WRITE_ERROR]);
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		public void Halt()
		{
			try
			{
				int r = PiccHalt();
				if (r == 0)
				{
					throw new MifareException(MifareExceptionMessages[HALT_ERROR]);
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// True only when the native state byte is exactly 1. A failed query reports the gate
		/// handling message.
		/// </summary>
		unsafe public bool GateUnlocked()
		{
			byte state = 0;
			try
			{
				int r = TripodLocked(&state);

				if (r == 0)
				{
					throw new MifareException(MifareExceptionMessages[GATE_HANDLING_ERROR]);
				}
				return (state==1);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// A zero result from SwitchLed raises the gate handling error.
		/// </summary>
		public void GateHandling(int ledState, int gateState)
		{
			try
			{
				int r = SwitchLed(ledState, gateState);
				if (r == 0)
				{
					throw new MifareException(MifareExceptionMessages[GATE_HANDLING_ERROR]);
				}
			}
			catch(Exception e)
			{
				throw e;
			}
		}		
		public void DeviceClose()
		{
			try
			{
				// Any exception is swallowed and the native return value ignored, so closing never
				// fails from the caller's view.
				InterfaceClose();
			}
			catch
			{				
			}
		}

	}
}
