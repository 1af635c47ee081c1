using System;
using ReaderInterface;
using Xunit;

namespace Tests
{
    /// <summary>Job R15 and the obsolete desktop path of R2, on the Mifare.dll stand-in.</summary>
    public class MifareDesktopTests : IDisposable
    {
        readonly MifareDesktopControl mifare = new MifareDesktopControl();

        public MifareDesktopTests() { Environment.SetEnvironmentVariable("RFID_TAG", "305419896"); }

        public void Dispose()
        {
            mifare.DeviceClose();
            Environment.SetEnvironmentVariable("RFID_TAG", null);
        }

        [Fact]
        public void CardIsDetectedAuthenticatedWrittenReadAndHalted()
        {
            mifare.InitializeDevice("COM3:");
            int[] serial = mifare.DetectCard();
            Assert.Equal(new[] { 0x78, 0x56, 0x34, 0x12 }, serial);
            mifare.Autentification(serial, 5);
            byte[] data = new byte[16];
            data[0] = 42; data[15] = 7;
            mifare.Write(data, 5);
            Assert.Equal(data, mifare.Read(5));
            Assert.Equal(MifareDesktopControl.MifareExceptionMessages[MifareDesktopControl.READ_ERROR],
                Assert.Throws<MifareException>(() => mifare.Read(8)).Message);   // another sector is not opened
            mifare.Halt();
            Assert.Throws<MifareException>(() => mifare.Halt());
        }

        [Fact]
        public void GateIsUnlockedAndLocked()
        {
            mifare.InitializeDevice(@"\\.\COM12");
            mifare.GateHandling(1, 1);
            Assert.True(mifare.GateUnlocked());
            mifare.GateHandling(0, 0);
            Assert.False(mifare.GateUnlocked());
        }

        [Fact]
        public void MissingCardWrongKeyAndWrongPortAreReported()
        {
            Assert.Equal(MifareDesktopControl.MifareExceptionMessages[MifareDesktopControl.PORT_ERROR] + " (COM0:)",
                Assert.Throws<MifareException>(() => mifare.InitializeDevice("COM0:")).Message);
            mifare.InitializeDevice("COM4:");
            int[] serial = mifare.DetectCard();
            mifare.Autentification(serial, 63);
            byte[] trailer = mifare.Read(63);
            trailer[0] = 0x12;                                                  // new key A for sector 15
            mifare.Write(trailer, 63);
            Assert.Equal(MifareDesktopControl.MifareExceptionMessages[MifareDesktopControl.AUTENTIFICATION_ERROR],
                Assert.Throws<MifareException>(() => mifare.Autentification(mifare.DetectCard(), 60)).Message);
            mifare.Key = new byte[] { 0x12, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            mifare.Autentification(mifare.DetectCard(), 60);                   // the sector's own key
            Environment.SetEnvironmentVariable("RFID_TAG", null);
            Assert.Equal(MifareDesktopControl.MifareExceptionMessages[MifareDesktopControl.NO_CARD],
                Assert.Throws<MifareException>(() => mifare.DetectCard()).Message);
        }

        [Fact]
        public void ObsoleteDesktopReaderGivesTheCardsId()
        {
            MifareReaderInterface reader = new MifareReaderInterface();
            reader.SetObsoleteDesktopDevice();
            Assert.Equal("305419896", reader.GetTagID(3));
            Environment.SetEnvironmentVariable("RFID_TAG", null);
            Assert.Equal("0", reader.GetTagID(11));
            Assert.Throws<MifareException>(() => reader.GetTagID(0));
        }
    }
}
