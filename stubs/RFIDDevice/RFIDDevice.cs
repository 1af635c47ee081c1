// Stand-in, not the maker's library: RFID.RFIDDevice and the reader or UPS monitor behind it, with
// the device's memory kept in this process (DeviceMemory). Called members only.
using System;
using System.Collections.Generic;

namespace RFID
{
    public class RFIDDevice
    {
        public string technologyType;
        public bool logging;
        public string[] SeqLog;
        public byte Error;

        DeviceMemory memory; // null while closed
        string address;
        readonly Queue<byte> sent = new Queue<byte>();

        public bool IsOpen { get { return memory != null; } }

        public int Open(int port, int baud)
        {
            return Opened(port >= 1 && baud > 0 ? "COM" + port : null, "Open COM" + port + " " + baud);
        }

        public int Open(string ip)
        {
            return Opened(DeviceMemory.ParseIPv4(ip) != null ? ip : null, "Open " + ip);
        }

        int Opened(string at, string command)
        {
            address = at;
            memory = at == null ? null : DeviceMemory.At(at);
            sent.Clear();
            uint tag = DeviceMemory.HeldTag();
            if (IsOpen && memory.Mode == 1 && tag != 0)
                for (int i = 0; i < 4; i++) sent.Enqueue((byte)(tag >> (8 * i)));
            Trace(command, IsOpen ? "1" : "0");
            return IsOpen ? 1 : 0;
        }

        public int Close()
        {
            memory = null;
            Trace("Close", "1");
            return 1;
        }

        void Trace(string command, string answer)
        {
            if (logging) SeqLog = new string[] { "CMD " + command, "ANS " + answer };
        }

        /// <summary>In remote mode (0) 1 is done and 0 failed; otherwise 0 is done and the error code
        /// failed. A closed device fails every command.</summary>
        int Answer(string command, bool done, string data = "")
        {
            done = done && IsOpen;
            Error = done ? (byte)0 : IsOpen ? (byte)0xFE : (byte)0xFF;
            int status = IsOpen && memory.Mode == 0 ? (done ? 1 : 0) : Error;
            Trace(command, status + (done ? data : ""));
            return status;
        }

        public int SetMode(int mode)
        {
            bool done = IsOpen && (mode == 0 || mode == 1);
            if (done) memory.Mode = mode;
            Trace("SetMode " + mode, done ? "1" : "0");
            return done ? 1 : 0;
        }

        public unsafe int GetMode(byte* mode)
        {
            *mode = IsOpen ? (byte)memory.Mode : (byte)0xFF;
            return Answer("GetMode", true, " " + *mode);
        }

        public int HardReset()
        {
            if (IsOpen) memory.Mode = 1;
            return Answer("HardReset", true);
        }

        public int SetRTC(byte year, byte month, byte day, byte dow, byte hour, byte minute, byte second, byte fraction)
        {
            return Answer("SetRTC " + year + "-" + month + "-" + day + " " + dow + " " + hour + ":" + minute + ":" + second,
                IsOpen && memory.SetClock(year, month, day, dow, hour, minute, second));
        }

        public int GetRTC(out byte year, out byte month, out byte day, out byte dow, out byte hour, out byte minute,
            out byte second, out byte fraction)
        {
            DateTime clock = IsOpen ? memory.Clock : default(DateTime);
            DeviceMemory.Split(clock, out year, out month, out day, out dow, out hour, out minute, out second, out fraction);
            return Answer("GetRTC", true, " " + clock.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        public unsafe int GetRTC(byte* year, byte* month, byte* day, byte* dow, byte* hour, byte* minute, byte* second, byte* fraction)
        {
            return GetRTC(out *year, out *month, out *day, out *dow, out *hour, out *minute, out *second, out *fraction);
        }

        public int StartUploadTable(int length, int table)
        {
            return Answer("StartUploadTable " + length + " " + table, IsOpen && memory.StartUpload(length, table));
        }

        public int NextUploadTable(int index, byte[] package, int table)
        {
            return Answer("NextUploadTable " + index + " " + table, IsOpen && memory.Upload(index, package, table));
        }

        public int StartDownloadTable(out int length, int table)
        {
            int found = IsOpen ? memory.StartDownload(table) : -1;
            length = Math.Max(found, 0);
            return Answer("StartDownloadTable " + table, found >= 0, " " + length);
        }

        public unsafe int StartDownloadTable(int* length, int table)
        {
            return StartDownloadTable(out *length, table);
        }

        public int NextDownloadTable(int index, byte[] package, int table)
        {
            return Answer("NextDownloadTable " + index + " " + table, IsOpen && memory.Download(index, package, table));
        }

        public unsafe int StartDiffDownloadLogTable(int* length)
        {
            *length = IsOpen ? memory.StartDiffDownload() : 0;
            return Answer("StartDiffDownloadLogTable", true, " " + *length);
        }

        public int NextDiffDownloadLogTable(int index, byte[] package)
        {
            return Answer("NextDiffDownloadLogTable " + index, IsOpen && memory.DiffDownload(index, package));
        }

        public int GetLogOccupied(out byte percentage)
        {
            percentage = IsOpen ? memory.Occupied : (byte)0;
            return Answer("GetLogOccupied", true, " " + percentage);
        }

        public unsafe int GetLogOccupied(byte* percentage)
        {
            return GetLogOccupied(out *percentage);
        }

        public int EraseLog()
        {
            if (IsOpen) memory.EraseLog();
            return Answer("EraseLog", true);
        }

        public int GetDiffLogPointer()
        {
            int pointer = IsOpen ? memory.DiffPointer : 0;
            Answer("GetDiffLogPointer", true, " " + pointer);
            return pointer;
        }

        public int SetDiffLogPointer(int pointer)
        {
            return Answer("SetDiffLogPointer " + pointer, IsOpen && memory.SetDiffPointer(pointer));
        }

        public int WriteLogRecord(byte[] record)
        {
            return Answer("WriteLogRecord " + BitConverter.ToString(record ?? new byte[0]), IsOpen && memory.WriteRecord(record));
        }

        public uint GetTagSerialNumber(int antenna)
        {
            uint tag = DeviceMemory.HeldTag();
            Answer("GetTagSerialNumber " + antenna, tag != 0, " " + tag);
            if (IsOpen && tag == 0) Error = 253; // no tag
            return IsOpen ? tag : 0;
        }

        public string GetHitag1DesktopTagSerialNumber()
        {
            uint tag = GetTagSerialNumber(0);
            return tag == 0 ? "" : tag.ToString();
        }

        public string GetHitag2DesktopTagSerialNumber()
        {
            return GetHitag1DesktopTagSerialNumber();
        }

        public string GetFirmwareVer()
        {
            string version = IsOpen ? "RFIDDevice stand-in 1.0" : "";
            Answer("GetFirmwareVer", true, " " + version);
            return version;
        }

        public int GetMACaddress(byte[] mac)
        {
            bool done = IsOpen && mac != null && mac.Length >= 6;
            if (done)
            {
                byte[] octets = DeviceMemory.ParseIPv4(address);
                int port = octets == null ? int.Parse(address.Substring(3)) : 0;
                mac[0] = 0x02;
                mac[1] = 0x00;
                for (int i = 0; i < 4; i++)
                    mac[2 + i] = octets != null ? octets[i] : (byte)(port >> (24 - 8 * i));
            }
            return Answer("GetMACaddress", done, done ? " " + BitConverter.ToString(mac, 0, 6) : "");
        }

        public int GetProductInfo(byte[] info)
        {
            bool done = IsOpen && info != null && info.Length >= 16;
            if (done)
            {
                string product = technologyType ?? "";
                for (int i = 0; i < 16; i++) info[i] = i < product.Length ? (byte)product[i] : (byte)0;
            }
            return Answer("GetProductInfo", done);
        }

        /// <summary>Up to four codes: 0x10/0x11 set DO1 low/high, 0x20/0x21 DO2.</summary>
        public int SetDOs(byte[] dos)
        {
            bool done = IsOpen && dos != null && dos.Length <= 4;
            for (int i = 0; done && i < dos.Length; i++)
                done = dos[i] == 0x10 || dos[i] == 0x11 || dos[i] == 0x20 || dos[i] == 0x21;
            if (done)
                foreach (byte code in dos) memory.Outputs[(code >> 4) - 1] = (byte)(code & 1);
            return Answer("SetDOs " + BitConverter.ToString(dos ?? new byte[0]), done);
        }

        // The UPS monitor's settings: 4-byte values kept as given in the device memory.
        static readonly string[] ipParameters = { "IP address", "Default gateway", "Subnet mask", "DNS1", "DNS2" };

        int Read(string command, string[] names, params byte[][] values)
        {
            bool done = IsOpen && Array.TrueForAll(values, v => v != null && v.Length >= 4);
            string data = "";
            for (int i = 0; done && i < names.Length; i++)
            {
                Array.Copy(memory.Value(names[i]), values[i], 4);
                data += " " + BitConverter.ToString(values[i], 0, 4);
            }
            return Answer(command, done, data);
        }

        int Write(string command, string[] names, params byte[][] values)
        {
            bool done = IsOpen && Array.TrueForAll(values, v => v != null && v.Length >= 4);
            for (int i = 0; done && i < names.Length; i++)
            {
                memory.Values[names[i]] = new byte[4];
                Array.Copy(values[i], memory.Values[names[i]], 4);
                command += " " + BitConverter.ToString(values[i], 0, 4);
            }
            return Answer(command, done);
        }

        public int GetIPparameters(byte[] ip, byte[] gateway, byte[] mask, byte[] dns1, byte[] dns2)
        {
            return Read("GetIPparameters", ipParameters, ip, gateway, mask, dns1, dns2);
        }

        public int SetIPparameters(byte[] ip, byte[] gateway, byte[] mask, byte[] dns1, byte[] dns2)
        {
            return Write("SetIPparameters", ipParameters, ip, gateway, mask, dns1, dns2);
        }

        public int GetDHCP(out byte dhcp)
        {
            byte[] value = new byte[4];
            int status = Read("GetDHCP", new[] { "DHCP" }, value);
            dhcp = value[0];
            return status;
        }

        public int SetDHCP(byte dhcp)
        {
            return Write("SetDHCP", new[] { "DHCP" }, new byte[] { dhcp, 0, 0, 0 });
        }

        public int GetMaxVoltage(byte[] value) { return Read("GetMaxVoltage", new[] { "Max voltage" }, value); }

        public int SetMaxVoltage(byte[] value) { return Write("SetMaxVoltage", new[] { "Max voltage" }, value); }

        public int GetMinVoltage(byte[] value) { return Read("GetMinVoltage", new[] { "Min voltage" }, value); }

        public int SetMinVoltage(byte[] value) { return Write("SetMinVoltage", new[] { "Min voltage" }, value); }

        public int GetMaxCurrent(byte[] value) { return Read("GetMaxCurrent", new[] { "Max current" }, value); }

        public int SetMaxCurrent(byte[] value) { return Write("SetMaxCurrent", new[] { "Max current" }, value); }

        public int GetTrapIP(byte[] value) { return Read("GetTrapIP", new[] { "Trap IP" }, value); }

        public int SetTrapIP(byte[] value) { return Write("SetTrapIP", new[] { "Trap IP" }, value); }

        public int GetTrapMask(byte[] value) { return Read("GetTrapMask", new[] { "Trap mask" }, value); }

        public int SetTrapMask(byte[] value) { return Write("SetTrapMask", new[] { "Trap mask" }, value); }

        public uint Ready()
        {
            return (uint)sent.Count;
        }

        public uint Recv(byte[] buffer, uint n)
        {
            uint count = 0;
            while (count < n && count < buffer.Length && sent.Count > 0) buffer[count++] = sent.Dequeue();
            return count;
        }

        public void Flush()
        {
            sent.Clear();
        }
    }
}
