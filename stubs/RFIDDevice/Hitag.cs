// Stand-in, not the maker's library: HitagWrapper.Hitag and the Hitag reader behind it, sharing the
// device memory of RFIDDevice (DeviceMemory). Called members only; answers 1 for done, 0 for failed.
using System;
using RFID;

namespace HitagWrapper
{
    public class Hitag
    {
        DeviceMemory memory; // null while closed

        /// <summary>Opens a port named "COMn:" or "\\.\COMn" (n >= 1).</summary>
        public bool Init(string port)
        {
            string name = port == null ? "" : port.StartsWith(@"\\.\") ? port.Substring(4)
                : port.EndsWith(":") ? port.Substring(0, port.Length - 1) : "";
            int n;
            bool ok = name.StartsWith("COM") && int.TryParse(name.Substring(3), out n) && n >= 1 && name.Substring(3) == n.ToString();
            memory = ok ? DeviceMemory.At(name) : null;
            return ok;
        }

        int Done(bool done)
        {
            return done && memory != null ? 1 : 0;
        }

        public int HFReset()
        {
            return Done(true);
        }

        public uint GetSnr()
        {
            return memory != null ? DeviceMemory.HeldTag() : 0;
        }

        public uint GetSnr2()
        {
            return GetSnr();
        }

        public int Close()
        {
            memory = null;
            return 1;
        }

        public int SetMode(int mode)
        {
            if (memory == null || (mode != 0 && mode != 1)) return 0;
            memory.Mode = mode;
            return 1;
        }

        public int SetRTC(byte year, byte month, byte day, byte dow, byte hour, byte minute, byte second, byte fraction)
        {
            return Done(memory != null && memory.SetClock(year, month, day, dow, hour, minute, second));
        }

        public unsafe int GetRTC(byte* year, byte* month, byte* day, byte* dow, byte* hour, byte* minute, byte* second, byte* fraction)
        {
            DeviceMemory.Split(memory != null ? memory.Clock : default(DateTime),
                out *year, out *month, out *day, out *dow, out *hour, out *minute, out *second, out *fraction);
            return Done(true);
        }

        public int StartUploadTable(int length, int table)
        {
            return Done(memory != null && memory.StartUpload(length, table));
        }

        public int NextUploadTable(int index, byte[] package, int table)
        {
            return Done(memory != null && memory.Upload(index, package, table));
        }

        /// <summary>Copies a whole table into the buffer and gives its length.</summary>
        public unsafe bool DownloadTable(int* length, byte[] buffer, int table)
        {
            byte[] data = memory != null ? memory.Table(table) : null;
            *length = 0;
            if (data == null || buffer == null || buffer.Length < data.Length) return false;
            Array.Copy(data, buffer, data.Length);
            *length = data.Length;
            return true;
        }

        public int EraseLog()
        {
            if (memory != null) memory.EraseLog();
            return Done(true);
        }
    }
}
