using System;
using System.Collections;
using ReaderInterface;

namespace ReaderInterfaceExample
{
    /// <summary>
    /// Usage: ReaderInterfaceExample TECHNOLOGY ADDRESS [TAG ...]
    /// TECHNOLOGY is MIFARE, HITAG1, HITAG2 or ICODE; ADDRESS a COM port number or an IPv4 address.
    /// Sets the reader's clock and prints it, uploads the tags as cards of group 1, then prints the
    /// log lines (tag, antenna, event, action, time) and the reader's notes.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: ReaderInterfaceExample MIFARE|HITAG1|HITAG2|ICODE PORT|IPv4 [TAG ...]");
                return 1;
            }

            ReaderFactory.TechnologyType = args[0];
            IReaderInterface reader = ReaderFactory.GetReader;
            if (reader == null)
            {
                Console.Error.WriteLine("Unknown technology: " + args[0]);
                return 1;
            }

            try
            {
                int address = Address(args[1]);

                reader.SetTime(address);
                Console.WriteLine("Reader time: " + reader.GetTime(address));

                ArrayList cards = new ArrayList();
                for (int i = 2; i < args.Length; i++)
                    cards.Add(new Card(args[i], 1));
                reader.SetCards(address, cards);
                Console.WriteLine("Cards uploaded: " + cards.Count);

                ArrayList log = reader.GetLog(address);
                if (log != null)
                {
                    foreach (LogLine line in log)
                        Console.WriteLine(line.TagID + "\t" + line.Antenna + "\t" + line.Event + "\t" + line.Action + "\t" + line.DateTime);
                }
                Console.WriteLine("Reader notes: " + reader.GetError());
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message + " " + reader.GetError());
                return 1;
            }
        }

        // An IPv4 address is packed into the int one octet a byte, as the library reads it.
        static int Address(string text)
        {
            string[] octets = text.Split('.');
            if (octets.Length != 4)
                return int.Parse(text);
            int address = 0;
            foreach (string octet in octets)
                address = (address << 8) | byte.Parse(octet);
            return address;
        }
    }
}
