/*
 * An infrared command holding a fixed buffer of COMMAND_SIZE bytes that Push fills one byte at a
 * time. The nested RSData writes the whole buffer to XML as BinHex text and reads it back into its
 * existing array.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace MELVOBEX.Model.Val
{
	public class Infrared : Command
	{
		private int outPort;
		private string portName;
		private RSData data;

		/// <summary>
		/// RSData sizes its array from this value when it is constructed, so buffers that already
		/// exist keep their length if the value changes.
		/// </summary>
		public static uint COMMAND_SIZE = 0xF0;
		private byte m_dataStackPointer;
		public class RSData : IXmlSerializable
		{
			private byte[] values;
			public byte[] v
			{
				get
				{
					return values;
				}
				set
				{
					values = value;
				}
			}
			public RSData()
			{
				var v = new byte[Infrared.COMMAND_SIZE];
				values = v;
			}
			public XmlSchema GetSchema()
			{
				return (null);
			}
			public void ReadXml(XmlReader reader)
			{
				var ba = values;
				var rest = new byte[ba.Length];
				// Reads into the existing array, so at most COMMAND_SIZE bytes are taken from the
				// XML; the reads after it use up any rest, and the one that returns 0 moves past
				// the end tag.
				int read = reader.ReadElementContentAsBinHex(ba, 0, ba.Length);
				while (read != 0) {
					read = reader.ReadElementContentAsBinHex(rest, 0, rest.Length);
				}
			}
			public void WriteXml(XmlWriter writer)
			{
				var ba = values;
				writer.WriteBinHex(ba, 0, ba.Length);
			}
		}

		public Infrared()
		{
			m_dataStackPointer = 0;
			data = new RSData();
			outPort = 0;
			portName = "";
			Type = "Infrared Signal";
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

		public RSData Data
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

		public void Push(byte d)
		{
			// Bytes beyond COMMAND_SIZE are silently dropped: the pointer stops at 240 and later
			// pushes change nothing.
			byte m = m_dataStackPointer;
			if (m < COMMAND_SIZE)
			{
				data.v[m] = d;
				m_dataStackPointer += 1;
			}
		}
		/// <summary>
		/// Returns the live buffer, so writes through it change this command's data.
		/// </summary>
		public byte[] Get()
		{
			return data.v;
		}
		public override String ToString()
		{
			return this.Name;
		}
	}
}
