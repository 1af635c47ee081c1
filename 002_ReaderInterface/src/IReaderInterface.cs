using System;
using System.Collections;

namespace ReaderInterface
{
    /// <summary>
    /// This interface defines all necessary communication methods for a Reader
    /// </summary>
    public interface IReaderInterface
    {
        /// <summary>
        /// Read the tag ID of the card presented to Reader antenna
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <returns>Tag ID as a string</returns>
        string GetTagID(int comPortNum);

        /// <summary>
        /// Read the tag ID of the card presented to Reader antenna
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <param name="antenna">Which antenna to use in polling? Optional value.</param>
        /// <returns>Tag ID as a string</returns>
        string GetTagID(int comPortNum, int antenna);

        /// <summary>
        /// Set the current server time to the target Reader device
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <exception cref="System.Exception">When some error occurs during the sequence, an exception is thrown</exception>
        void SetTime(int comPortNum);

        /// <summary>
        /// Read the current time from the Reader device.
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <returns>Time as a string</returns>
        /// <exception cref="System.Exception">When some error occurs during the sequence, an exception is thrown</exception>
        string GetTime(int comPortNum);

        /// <summary>
        /// Upload card data to Reader
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <param name="cards">List of cards to be uploaded</param>
        /// <exception cref="System.Exception">When some error occurs during the sequence, an exception is thrown</exception>
        void SetCards(int comPortNum, ArrayList cards);

        /// <summary>
        /// Upload Time Access Profile data to Reader
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <param name="TAPDbytes">Already formatted data bytes to be uploaded</param>
        /// <exception cref="System.Exception">When some error occurs during the sequence, an exception is thrown</exception>
        void SetTimeAccessProfiles(int comPortNum, byte[] TAPDbytes);

        /// <summary>
        /// Upload Groups and Events data to Reader
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <param name="groupsAndEvents">Already formatted data bytes to be uploaded</param>
        /// <exception cref="System.Exception">When some error occurs during the sequence, an exception is thrown</exception>
        void SetGroupsAndEvents(int comPortNum, byte[] groupsAndEvents);

        /// <summary>
        /// Download Log lines from the Reader
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <returns>List of LogLine objects</returns>
        /// <exception cref="System.Exception">When some error occurs during the sequence, an exception is thrown</exception>
        ArrayList GetLog(int comPortNum);

        /// <summary>
        /// Download Difference Log lines started at last differential pointer, for the Reader.
        /// Used to parse only fresh diffs from the unit. (minimize number of serial comm sequences)
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <returns>List of LogLine objects</returns>
        /// <exception cref="System.Exception">When some error occurs during the sequence, an exception is thrown</exception>
        ArrayList GetDiffLog(int comPortNum);

        /// <summary>
        /// Erase the Reader's memory Log records
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <exception cref="System.Exception">When some error occurs during the sequence, an exception is thrown</exception>
        void EraseLog(int comPortNum);

        /// <summary>
        /// Get an update percentage of the Log download progress.
        /// </summary>
        /// <returns>Percentage in integer format (0-100)</returns>
        int GetLogPercentage();

        /// <summary>
        /// Get the firmware version string. Mainly used for information displaying purposes.
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <returns>Version as string</returns>
        string GetFirmwareVersion(int comPortNum);

        /// <summary>
        /// Get the MAC-address of the Reader (if available)
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <returns>MAC-address as string of 6 bytes in hex</returns>
        string GetMACaddress(int comPortNum);

        /// <summary>
        /// Utilize this for Hitag1.
        /// Sets the mode of reader to OBSOLETT operation; no transmitting back.
        /// </summary>
        /// <exception cref="System.Exception">When some error occurs during the sequence, an exception is thrown</exception>
        void SetObsoleteDesktopDevice();

        /// <summary>
        /// Error description of the last error
        /// </summary>
        /// <returns>string</returns>
        string GetError();

        /// <summary>
        /// Log records
        /// </summary>
        /// <param name="comPortNum">The number of the COM port to use when the communications are established to the Reader</param>
        /// <param name="logLines">Lines to be saved</param>
        /// <exception cref="System.Exception">When some error occurs during the sequence, an exception is thrown</exception>
        void WriteLogRecords(int comPortNum, ArrayList logLines);

        /// <summary>
        /// Opens a connection to a Reader with given COM port number
        /// </summary>
        /// <param name="comPortNum">Which COM port to open the connection on? 0 - 19</param>
        /// <returns>true if connection was opened sucessfully</returns>
        bool Open(int comPortNum);

        /// <summary>
        /// Opens a connection to a Reader with given IP address
        /// </summary>
        /// <param name="IPAddress">IP address of the Reader</param>
        /// <returns>true if connection was opened sucessfully </returns>
        bool Open(string IPAddress);


        /// <summary>
        /// Closes a connection to a Reader
        /// </summary>
        /// <returns>true if succesful (false if connection cannot be closed or it was not open at all</returns>
        bool Close();

        /// <summary>
        /// These are optional direct serial-port operations. An implementation without raw port
        /// access may return 0 or do nothing.
        /// </summary>
        uint Ready();
        void Flush();
        uint Recv(byte[] b, uint n);
        /// <summary>
        /// This reports whether a connection is held open. Implementations that open the port per
        /// operation may always return true.
        /// </summary>
        bool isOpen();
        /// <summary>
        /// This is a fixed name identifying the tag technology, so callers can branch on the reader
        /// type.
        /// </summary>
        string GetTechnologyType();
        /// <summary>
        /// This returns the port number of a detected desktop reader. 0 means no reader was found
        /// or detection is not supported.
        /// </summary>
        int FindDesktopReader();

        /// <summary>
        /// This returns an empty string when the reader does not report product information.
        /// </summary>
        string GetProductInfo(int comPortNum);

        /// <summary>
        /// The diff-log pointer marks where the next GetDiffLog starts reading. Readers without a
        /// diff log return 0.
        /// </summary>
        int GetDiffLogPointer(int comPortNum);
        /// <summary>
        /// This moves the diff-log pointer to newPointer. The return value is 0 when the operation
        /// is not supported.
        /// </summary>
        int SetDiffLogPointer(int comPortNum, int newPointer);
        /// <summary>
        /// Set the digital output 1 and 2 to a given state of HIGH or LOW
        /// for a given amount of seconds.
        /// </summary>
        /// <param name="comPortNum">The number of RS-232 port to use with the communications.</param>
        /// <param name="dos">The array of 4 integers - 0x10 -> DO1 LOW, 0x11 -> DO1 HIGH, 0x20 -> DO2 LOW, 0x21 -> DO2 HIGH.
        ///                   First items in the array are written first. Max length of 4.</param>
        /// /// <returns>0 -> Fail, 1 -> Success</returns>
        int SetDOs(int comPortNum, byte[] dos);
    }
}
