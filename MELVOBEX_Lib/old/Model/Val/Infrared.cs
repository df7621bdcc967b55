/*
 * An infrared command that stores its signal as a fixed 240-byte buffer, along with a port name
 * and an output port number. Push appends bytes in order through a write index, and Get returns
 * the buffer. The nested RSData writes the bytes as BinHex text inside the command's XML and reads
 * them back into the existing array.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace MELVOBEX.Model.Val
{
	public class Infrared : Command
	{
		public string PortName
		{
			get
			{
                return portName;
			}
			set
			{
                portName = value;
			}
		}

		public int OutPort
		{
			get
			{
                return outPort;
			}
			set
			{
                outPort = value;
			}
		}

        private int outPort;
        private string portName;
        private Infrared.RSData data;
        /// <summary>
        /// Index of the next byte Push writes; it starts at 0 and stops at 240, so it never
        /// overflows a byte.
        /// </summary>
        private byte m_dataStackPointer;

        public Infrared()
		{
			m_dataStackPointer = 0;
            data = new Infrared.RSData();
			outPort = 0;
			portName = "";
			Type = "Infrared Signal";
		}

		public static uint COMMAND_SIZE = 240;

        public Infrared.RSData Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }

        public class RSData : System.Xml.Serialization.IXmlSerializable
		{
            private byte[] bytes;
            public byte[] v
			{
				get
				{
                    return bytes;
				}
				set
				{
                    bytes = value;
				}
			}

			// Constructor
			public RSData()
			{
				// Zero-filled, so bytes never pushed stay 0 in the output.
				byte[] array = new byte[240];
                bytes = array;
			}


			// IXmlSerializable
			public virtual XmlSchema GetSchema()
			{
				return null;
			}

			public virtual void ReadXml(XmlReader reader)
			{
				// Reads into the existing array up to its length; the reads after it use up any
				// bytes beyond 240, and the one that returns 0 moves past the end tag.
				byte[] array = bytes;
				byte[] rest = new byte[array.Length];
                int read = reader.ReadElementContentAsBinHex(array, 0, array.Length);
                while (read != 0)
                {
                    read = reader.ReadElementContentAsBinHex(rest, 0, rest.Length);
                }
			}

			public virtual void WriteXml(XmlWriter writer)
			{
				byte[] array = bytes;
                // Every byte of the array is written as two hex characters; for the default 240
                // bytes that is 480 characters.
                writer.WriteBinHex(array, 0, array.Length);
			}
		}

        // Push value to data stack
        public void Push(byte rawData)
		{
			byte stackPointer = m_dataStackPointer;

			// Once 240 bytes are in, further pushes are dropped without error.
			if (stackPointer >= 240)    // FIFO size
			{
				return;
			}

            data.v[(int)stackPointer] = rawData;
			m_dataStackPointer = (byte)(m_dataStackPointer + 1);
		}

		// Raw data (as Byte[])
		public byte[] Get()
		{
			// Returns raw data
            byte[] v = data.v;
			GC.KeepAlive(this);
			// The buffer itself is returned, not a copy, so writes to it change the command.
			return v;
		}

		// ToString method
		public override string ToString()
		{
			return Name;
		}
    }
}
