/*
 * Tests drive MainForm's buttons against a device reached by PATH lookup and an address set per
 * test, and check what the window shows, writes to files or pops up. The constructor gives each
 * test its own current directory, the PATH order and an UPSmonitor.ini holding its address; Start
 * then builds and shows the form and usually connects. Click runs a button through Ui.Answer and
 * returns the message or title of each modal form it opens, while Enter and Read build the answers
 * that fill in or read those forms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RFID;
using UPSmonitorSetup;
using UPSmonitorSetup.Dialogs;
using Xunit;

namespace Tests
{
    /// <summary>Jobs U1-U14: MainForm's buttons clicked as a user does, on the stand-in UPS monitor,
    /// each test in a folder of its own and on an address of its own.</summary>
    public class UPSmonitorSetupTests : IDisposable
    {
        static int next;
        readonly string address = "127.0.5." + (++next);
        MainForm form;

        public UPSmonitorSetupTests()
        {
            // A fresh random temp folder becomes the current directory, so the relative
            // UPSmonitor.ini, Log.txt and AppLog.txt files of one test never meet another's.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string stubs = Path.Combine(Path.GetDirectoryName(typeof(UPSmonitorSetupTests).Assembly.Location), "../../../../stubs");
            // The stubs folder is prepended only once per process, since each test's constructor
            // runs this again and would otherwise stack copies at the front of PATH.
            if (!Environment.GetEnvironmentVariable("PATH").StartsWith(stubs))
                Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
            // MainForm reads this file for its starting address, as the first test checks in
            // mtbIPaddress.
            File.WriteAllText("UPSmonitor.ini", address + Environment.NewLine);
        }

        public void Dispose()
        {
            if (form != null) form.Dispose();
        }

        void Start(bool connect = true)
        {
            form = new MainForm();
            form.Show();
            // An empty result means connecting opened no message box or dialog.
            if (connect) Assert.Empty(Click("btnConnect"));
        }

        T Find<T>(string name) where T : Control { return Ui.Find<T>(form, name); }

        /// <summary>
        /// Answers are used in the order modal forms appear, and any form left without an answer is
        /// closed.
        /// </summary>
        List<string> Click(string button, params Action<Form>[] answers)
        {
            return Ui.Answer(() => Find<Button>(button).PerformClick(), answers);
        }

        static Action<Form> Enter(string box, string text, string button = "OK")
        {
            return f => { Ui.Find<TextBox>(f, box).Text = text; Ui.Button(f, button).PerformClick(); };
        }

        static Action<Form> Read(string box, List<string> into)
        {
            return f => { into.Add(Ui.Find<TextBox>(f, box).Text); Ui.Button(f, "OK").PerformClick(); };
        }

        /// <summary>
        /// Main runs its own message loop, so the timer is started first; it ticks inside that
        /// loop, checks the window once, and closes it to let Main return.
        /// </summary>
        [Fact]
        public void ProgramOpensTheWholeWindowWithTheLastAddress()
        {
            string seen = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                MainForm shown = Application.OpenForms.OfType<MainForm>().FirstOrDefault(f => f.Visible);
                // The seen check makes sure only the first visible window is recorded.
                if (shown == null || seen != null) return;
                Button time = Ui.Find<Button>(shown, "btnSetTime"), mac = Ui.Find<Button>(shown, "btnGetMACaddress");
                seen = Ui.Find<TextBox>(shown, "mtbIPaddress").Text + " " + (time.Right <= shown.ClientSize.Width && mac.Bottom <= shown.ClientSize.Height);
                shown.Close();
            };
            timer.Start();
            typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);
            timer.Dispose();
            Assert.Equal(address + " True", seen);
        }

        [Fact]
        public void ConnectAndDisconnect()
        {
            Start();
            Assert.Equal("UPSmonitor >> " + address, form.Text);
            Assert.Equal("Disconnect", Find<Button>("btnConnect").Text);
            Assert.Empty(Click("btnConnect"));
            Assert.Equal("UPSmonitor", form.Text);
            Assert.Equal("Connect", Find<Button>("btnConnect").Text);

            // A three-part address fails to connect, yet it is still saved to UPSmonitor.ini.
            Find<TextBox>("mtbIPaddress").Text = "127.0.5";
            Assert.Equal(new[] { "Connection to 127.0.5 not established!" }, Click("btnConnect"));
            Assert.Equal("Connect", Find<Button>("btnConnect").Text);
            Assert.Equal("127.0.5", File.ReadAllText("UPSmonitor.ini").Trim());
            Find<TextBox>("mtbIPaddress").Text = "";
            Assert.Empty(Click("btnConnect"));
            Assert.Equal("UPSmonitor", form.Text);
        }

        [Fact]
        public void MacAddressIsRead()
        {
            Start(false);
            Assert.Equal(new[] { "Error getting MAC address!" }, Click("btnGetMACaddress"));
            Click("btnConnect");
            Assert.Equal(new[] { "MAC address: 02-00-7F-00-05-" + next.ToString("X2") }, Click("btnGetMACaddress"));
        }

        [Fact]
        public void ClockIsSetAndRead()
        {
            Start();
            // A second connection to the same address sets the clock directly, so the form's read
            // can be checked against known values.
            RFIDDevice device = new RFIDDevice();
            device.Open(address);
            device.SetRTC(11, 1, 2, 0, 3, 4, 5, 0);
            // The prefix stops at the tens digit of the seconds, so a read from 03:04:05 up to
            // 03:04:09 still passes.
            Assert.StartsWith("Device time: 2011-01-02 03:04:0", Click("btnGetTime").Single());
            Assert.Empty(Click("btnSetTime"));
            DateTime read = DateTime.Parse(Click("btnGetTime").Single().Substring("Device time: ".Length));
            // The device clock may be up to 2 s ahead of the local clock or 3 s behind it after
            // btnSetTime.
            Assert.InRange((DateTime.Now - read).TotalSeconds, -2, 3);
        }

        [Fact]
        public void LogUsageIsReadAndErasedAfterYes()
        {
            ReaderInterfaceTests.FeedLog(Enumerable.Repeat(ReaderInterfaceTests.Record(7, 0, 1, DateTime.Today, 0), 164).ToArray());
            Start();
            Environment.SetEnvironmentVariable("RFID_LOG", null);
            Assert.Equal(new[] { "Log usage [%]: 16" }, Click("btnGetLogUsage"));
            // Answering No leaves the log in place, so the usage still reads 16.
            Assert.Equal(new[] { "Erase Log (set Log usage to 0%) ?" }, Click("btnSetLogUsage", Ui.Click("No")));
            Assert.Equal(new[] { "Log usage [%]: 16" }, Click("btnGetLogUsage"));
            Click("btnSetLogUsage", Ui.Click("Yes"));
            Assert.Equal(new[] { "Log usage [%]: 0" }, Click("btnGetLogUsage"));
        }

        [Fact]
        public void LogIsWrittenToLogTxt()
        {
            DateTime t = new DateTime(2024, 5, 6, 12, 0, 0);
            ReaderInterfaceTests.FeedLog(ReaderInterfaceTests.Record(7, 0, 1, t, 3), ReaderInterfaceTests.Record(305419896, 1, 4, t.AddSeconds(1), 0));
            Start();
            Environment.SetEnvironmentVariable("RFID_LOG", null);
            Assert.Empty(Click("btnGetLog"));
            // Each line holds a record's first three arguments, then its fifth, then its time:
            // Record(7, 0, 1, t, 3) becomes "7 0 1 3 2024-05-06 12:00:00" with tabs.
            Assert.Equal(new[] { "7\t0\t1\t3\t2024-05-06 12:00:00", "305419896\t1\t4\t0\t2024-05-06 12:00:01" }, File.ReadAllLines("Log.txt"));
        }

        [Fact]
        public void IPParametersAreSetAndRead()
        {
            Start();
            List<string> read = new List<string>();
            Click("btnSetIPparameters", Enter("mtbDefaultGateway", "127.0.0.254"));
            // Cancel keeps the DNS change from being applied, so DNS1 still reads 0.0.0.0.
            Click("btnSetIPparameters", Enter("mtbDNS1", "127.0.0.53", "Cancel"));
            // The invalid mask shows an error and reopens the dialog; that third form gets no
            // answer, so Ui closes it and the mask stays 0.0.0.0.
            Assert.Equal(new[] { "IP parameters", "Invalid IP address: 127.0.0", "IP parameters" },
                Click("btnSetIPparameters", Enter("mtbSubnetMask", "127.0.0")));
            // Each Get click opens a dialog that shows all the fields, so one field is read per
            // click.
            Click("btnGetIPparameters", Read("mtbIPaddress", read));
            Click("btnGetIPparameters", Read("mtbDefaultGateway", read));
            Click("btnGetIPparameters", Read("mtbSubnetMask", read));
            Click("btnGetIPparameters", Read("mtbDNS1", read));
            Assert.Equal(new[] { address, "127.0.0.254", "0.0.0.0", "0.0.0.0" }, read);
        }

        [Fact]
        public void TrapAddressIsSetAndRead()
        {
            Start();
            List<string> read = new List<string>();
            Click("btnSetIPtrapAddress", Enter("mtbIPaddress", "127.0.0.162"));
            Click("btnGetIPtrapAddress", Read("mtbIPaddress", read));
            Assert.Equal(new[] { "127.0.0.162" }, read);
            bool readOnly = false;
            // The dialog is closed without OK, only to read whether its field can be edited.
            Click("btnGetIPtrapAddress", f => { readOnly = Ui.Find<TextBox>(f, "mtbIPaddress").ReadOnly; f.Close(); });
            Assert.True(readOnly);
        }

        [Fact]
        public void ValuesAreSetAndRead()
        {
            Start();
            // Each entry gives the button suffix, the prefix of the reply message, and the value
            // written and then read back.
            foreach (string[] value in new[] { new[] { "MaxVoltage", "Max voltage [mV]: ", "250000" }, new[] { "MinVoltage", "Min voltage [mV]: ", "190000" },
                new[] { "TrapMask", "Trap mask: ", "1073741823" } })
            {
                Click("btnSet" + value[0], Enter("tbValue", value[2]));
                Assert.Equal(new[] { value[1] + value[2] }, Click("btnGet" + value[0]));
            }
            Click("btnSetMaxCurrent", Enter("tbValue", "16000"));
            // 99001 exceeds the 99000 limit: the dialog, then the error box, then the dialog
            // again, which is cancelled so the earlier 16000 stays.
            Assert.Equal(new[] { "Max current [mA]", "Value out of range (0 - 99000)!", "Max current [mA]" },
                Click("btnSetMaxCurrent", Enter("tbValue", "99001"), Ui.Click("OK"), Enter("tbValue", "", "Cancel")));
            Assert.Equal(new[] { "Max current [mA]: 16000" }, Click("btnGetMaxCurrent"));
        }

        [Fact]
        public void DhcpIsSetAndRead()
        {
            Start();
            Click("btnSetDHCP", Ui.Click("Yes"));
            Assert.Equal(new[] { "DHCP is enabled!" }, Click("btnGetDHCP"));
            Click("btnSetDHCP", Ui.Click("No"));
            Assert.Equal(new[] { "DHCP is disabled!" }, Click("btnGetDHCP"));
        }

        [Fact]
        public void DeviceExchangeGoesToAppLog()
        {
            Start();
            Click("btnGetMACaddress");
            // AppLog.txt is read only after the form has closed.
            form.Close();
            string log = File.ReadAllText("AppLog.txt");
            Assert.Contains("CMD Open " + address, log);
            Assert.Contains("CMD GetMACaddress", log);
            Assert.Contains("ANS 0 02-00-7F-00-05-", log);
        }

        [Fact]
        public void InputDataTakesOnlyWholeNumbersInRange()
        {
            InputData dialog = new InputData("Value", 1, 10, true);
            Assert.Equal(new[] { "Value", "Value out of range (1 - 10)!", "Value", "Enter a whole number!", "Value" },
                Ui.Answer(() => dialog.ShowDialog(), Enter("tbValue", "11"), Ui.Click("OK"), Enter("tbValue", "1.5"), Ui.Click("OK"), Enter("tbValue", "10")));
            Assert.False(dialog.cancel);
            Assert.Equal(10, dialog.result);
            dialog = new InputData("Value", 1, 10, false);
            // With the last argument false the range is not enforced, so 11 is accepted without an
            // error box.
            Ui.Answer(() => dialog.ShowDialog(), Enter("tbValue", "11"));
            Assert.Equal(11, dialog.result);
            dialog = new InputData("Value", 1, 10, true);
            // With no answers, Ui closes the dialog, and that counts as cancel.
            Ui.Answer(() => dialog.ShowDialog());
            Assert.True(dialog.cancel);
        }
    }
}
