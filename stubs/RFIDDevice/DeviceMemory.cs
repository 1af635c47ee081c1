// Stand-in, not the device: the memory of one reader or UPS monitor, kept in this process for its
// life, one memory per address (a COM port "COMn" or the IPv4 text). RFIDDevice and Hitag share it.
using System;
using System.Collections.Generic;
using System.IO;

namespace RFID
{
    internal class DeviceMemory
    {
        public const int LogSize = 16 * 1024;
        const int DiffTable = 5;
        static readonly Dictionary<string, DeviceMemory> devices = new Dictionary<string, DeviceMemory>();

        public int Mode = 1; // 1 automatic, 0 remote
        public readonly byte[] Outputs = new byte[2];
        public readonly Dictionary<string, byte[]> Values = new Dictionary<string, byte[]>();
        TimeSpan clockOffset;
        readonly Dictionary<int, byte[]> tables = new Dictionary<int, byte[]>();
        readonly List<byte> log = new List<byte>();
        int diffPointer, diffEnd, uploadTable, downloadTable;
        byte[] download;

        public static DeviceMemory At(string address)
        {
            lock (devices)
            {
                DeviceMemory memory;
                if (!devices.TryGetValue(address, out memory))
                    devices[address] = memory = new DeviceMemory(address);
                return memory;
            }
        }

        DeviceMemory(string address)
        {
            tables[1] = new byte[0];
            tables[2] = new byte[144];
            tables[3] = new byte[672];
            for (int i = 0; i < 144; i++) tables[2][i] = 0xFF;
            for (int i = 0; i < 672; i++) tables[3][i] = 0xFF;
            Values["IP address"] = ParseIPv4(address) ?? new byte[4];
            string file = Environment.GetEnvironmentVariable("RFID_LOG");
            if (!string.IsNullOrEmpty(file))
            {
                byte[] records = File.ReadAllBytes(file);
                int length = Math.Min(records.Length / 16 * 16, LogSize);
                for (int i = 0; i < length; i++) log.Add(records[i]);
            }
        }

        /// <summary>The four octets of a well-formed IPv4 text, or null.</summary>
        public static byte[] ParseIPv4(string text)
        {
            string[] parts = (text ?? "").Split('.');
            if (parts.Length != 4) return null;
            byte[] octets = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                if (parts[i].Length == 0 || parts[i].Length > 3 || parts[i].Trim("0123456789".ToCharArray()).Length > 0
                    || !byte.TryParse(parts[i], out octets[i]))
                    return null;
            }
            return octets;
        }

        /// <summary>The decimal serial in RFID_TAG, the tag held to the reader; 0 when none.</summary>
        public static uint HeldTag()
        {
            uint tag;
            uint.TryParse(Environment.GetEnvironmentVariable("RFID_TAG"), out tag);
            return tag;
        }

        public byte[] Value(string name)
        {
            byte[] value;
            return Values.TryGetValue(name, out value) ? value : new byte[4];
        }

        public bool SetClock(byte year, byte month, byte day, byte dow, byte hour, byte minute, byte second)
        {
            if (year > 99 || dow > 6 || month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(2000 + year, month)
                || hour > 23 || minute > 59 || second > 59)
                return false;
            clockOffset = new DateTime(2000 + year, month, day, hour, minute, second) - DateTime.Now;
            return true;
        }

        public DateTime Clock { get { return DateTime.Now + clockOffset; } }

        public static void Split(DateTime t, out byte year, out byte month, out byte day, out byte dow,
            out byte hour, out byte minute, out byte second, out byte fraction)
        {
            year = (byte)(t.Year - 2000);
            month = (byte)t.Month;
            day = (byte)t.Day;
            dow = (byte)t.DayOfWeek;
            hour = (byte)t.Hour;
            minute = (byte)t.Minute;
            second = (byte)t.Second;
            fraction = (byte)(t.Millisecond * 128 / 1000);
        }

        /// <summary>Table 1 takes the uploaded length; tables 2 and 3 keep their fixed sizes.</summary>
        public bool StartUpload(int length, int table)
        {
            uploadTable = 0;
            if (table == 1 && length >= 0) tables[1] = new byte[length];
            else if ((table != 2 && table != 3) || tables[table].Length != length) return false;
            uploadTable = table;
            return true;
        }

        public bool Upload(int index, byte[] package, int table)
        {
            if (table != uploadTable || !InRange(tables[table], index) || package == null || package.Length < 16) return false;
            int offset = (index - 1) * 16;
            Array.Copy(package, 0, tables[table], offset, Math.Min(16, tables[table].Length - offset));
            return true;
        }

        /// <summary>A copy of table 1 to 3, or of the log (table 4); null for another table.</summary>
        public byte[] Table(int table)
        {
            if (table == 4) return log.ToArray();
            return tables.ContainsKey(table) ? (byte[])tables[table].Clone() : null;
        }

        /// <summary>The length of the table whose packages follow, or -1.</summary>
        public int StartDownload(int table)
        {
            download = Table(table);
            downloadTable = download == null ? 0 : table;
            return download == null ? -1 : download.Length;
        }

        public bool Download(int index, byte[] package, int table)
        {
            if (table != downloadTable || !InRange(download, index) || package == null || package.Length < 16) return false;
            int offset = (index - 1) * 16;
            Array.Clear(package, 0, 16);
            Array.Copy(download, offset, package, 0, Math.Min(16, download.Length - offset));
            if (table == DiffTable && index == (download.Length + 15) / 16) diffPointer = diffEnd;
            return true;
        }

        /// <summary>The records from the diff-log pointer on; the pointer moves to their end when
        /// the last package has been read.</summary>
        public int StartDiffDownload()
        {
            diffEnd = log.Count;
            download = log.GetRange(diffPointer, diffEnd - diffPointer).ToArray();
            downloadTable = DiffTable;
            return download.Length;
        }

        public bool DiffDownload(int index, byte[] package)
        {
            return Download(index, package, DiffTable);
        }

        static bool InRange(byte[] table, int index)
        {
            return table != null && index >= 1 && index <= (table.Length + 15) / 16;
        }

        /// <summary>Stores the 14-byte form of LogLine.ToBytes in the 16-byte record layout.</summary>
        public bool WriteRecord(byte[] record)
        {
            if (record == null || record.Length != 14 || log.Count + 16 > LogSize) return false;
            byte[] line = new byte[16];
            Array.Copy(record, 0, line, 0, 6); // tag, antenna, event
            Array.Copy(record, 8, line, 6, 6); // second, minute, hour, day, month, year
            line[12] = record[6];              // action
            line[13] = record[7];              // group
            log.AddRange(line);
            return true;
        }

        public void EraseLog()
        {
            log.Clear();
            diffPointer = 0;
        }

        public byte Occupied { get { return (byte)(log.Count * 100 / LogSize); } }

        public int DiffPointer { get { return diffPointer; } }

        public bool SetDiffPointer(int pointer)
        {
            if (pointer < 0 || pointer > log.Count) return false;
            diffPointer = pointer;
            return true;
        }
    }
}
