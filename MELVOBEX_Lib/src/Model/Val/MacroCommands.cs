/*
 * Holds command names as strings and MacroWait markers. It writes them to XML as Command elements
 * with text and as empty Wait elements, and reads them back the same way.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace MELVOBEX.Model.Val
{
	public class MacroCommands : BindingList<Object>, IXmlSerializable
	{
		public XmlSchema GetSchema()
		{
			return (null);
		}

		/// <summary>
		/// Consumes nodes until the closing Commands tag, an empty Commands element, or the end of
		/// input. It reads past the Commands tag so the caller continues after it.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			for (; ; )
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						if (reader.Name == "Command")
						{
							// ReadElementContentAsString already advances the reader to the next
							// node, which is handled without the Read at the bottom of the loop.
							this.Add(reader.ReadElementContentAsString());
							continue;
						}
						else if (reader.Name == "Wait")
						{
							this.Add(new MacroWait());
						}
						else if ((reader.Name == "Commands") && (reader.IsEmptyElement == true))
						{
							reader.Read();
							return;
						}
						break;

					case XmlNodeType.EndElement:
						if (reader.Name == "Commands")
						{
							reader.Read();
							return;
						}
						break;

					default:
						break;
				}
				if (reader.Read() == false)
				{
					return;
				}
			}
		}

		public void WriteXml(XmlWriter writer)
		{
			int idx = 0;
			if ((0 < this.Items.Count))
			{
				do
				{
					String cv = this.Items[idx] as String;
					if (cv != null)
					{
						writer.WriteStartElement("Command");
						writer.WriteString(cv);
						writer.WriteEndElement();
					}
					else
					{
						// Any item that is not a string is written as Wait. Reading then creates a
						// new MacroWait with Count 1, so Count does not round-trip.
						writer.WriteStartElement("Wait");
						writer.WriteEndElement();
					}
					idx++;
				}
				while (idx < this.Items.Count);
			}
		}
	}
}
