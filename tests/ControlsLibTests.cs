using System;
using System.Windows.Forms;
using ControlsLib;
using RFID;
using Xunit;

namespace Tests
{
    /// <summary>Jobs C1-C3: the IP entry box and ReaderInfo hosted on a form, on the stand-in reader.</summary>
    public class ControlsLibTests : IDisposable
    {
        readonly Form form = new Form();
        readonly ReaderInfo info = new ReaderInfo();

        public ControlsLibTests()
        {
            form.Controls.Add(info);
            form.Show();
        }

        public void Dispose() { form.Dispose(); }

        string Label(string name) { return Ui.Find<Label>(info, name).Text; }

        void Address(string address)
        {
            info.selection.Checked = true;
            info.IPaddress.Text = "";
            Ui.Type(info.IPaddress, address);
        }

        [Fact]
        public void IPAddressBoxTakesOnlyAnAddress()
        {
            ControlsLib.MaskedTextBox box = info.IPaddress;
            box.Text = "";
            Ui.Type(box, "127.a0.-0.1");
            Assert.Equal("127.0.0.1", box.Text);
            Ui.Type(box, ".59");                // no fifth part
            Ui.Type(box, "9");                  // no fourth digit
            Assert.Equal("127.0.0.159", box.Text);
            box.Text = "127.0.0.25";
            box.SelectionStart = box.Text.Length;
            Ui.Type(box, "6");                  // 256
            Assert.Equal("127.0.0.25", box.Text);
        }

        [Fact]
        public void ShowInfoShowsClockMacAndFirmware()
        {
            Address("127.0.9.5");
            info.ShowInfo();
            Assert.InRange((DateTime.Now - DateTime.Parse(Label("RTC"))).TotalSeconds, -2, 3);
            Assert.Equal("02-00-7F-00-09-05", Label("MACaddress"));
            Assert.Contains("stand-in", Label("FWversion"));
        }

        [Fact]
        public void SetTimeSetsTheReadersClock()
        {
            RFIDDevice device = new RFIDDevice();
            device.Open("127.0.9.6");
            device.SetRTC(11, 1, 2, 0, 3, 4, 5, 0);
            device.Close();
            Address("127.0.9.6");
            info.SetTime();
            Assert.InRange((DateTime.Now - DateTime.Parse(Label("RTC"))).TotalSeconds, -2, 3);
        }

        [Fact]
        public void NetworkAddressKeepsPlaceholdersAndUnreadableAddressSaysSo()
        {
            Address("127.0.9.0");
            info.ShowInfo();
            Assert.Equal("yyyy-MM-dd hh:mm:ss", Label("RTC"));
            Assert.Equal("XX-XX-XX-XX-XX-XX", Label("MACaddress"));
            Address("127.0.9");
            Assert.Equal(new[] { "Error getting reader info!" }, Ui.Answer(info.ShowInfo));
            Assert.Equal("Firmware version", Label("FWversion"));
            info.selection.Checked = false;
            info.IPaddress.Text = "127.0.9.7";
            info.SetTime();                       // an unticked reader is left alone
            Assert.Equal("yyyy-MM-dd hh:mm:ss", Label("RTC"));
        }
    }
}
