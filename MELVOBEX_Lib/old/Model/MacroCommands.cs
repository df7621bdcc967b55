/*
 * Keeps macros as ordered lists of steps and moves them to and from XML. MacroCommands is a
 * bindable list whose items are command strings or MacroWait objects, and it is written as a flat
 * run of Command and Wait elements. RSMacro holds one such list along with a name and a decimal
 * interval. It writes and reads its own Macro element with the same step layout, but with no
 * wrapper element around the steps.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace MELVOBEX.Model {
	[DefaultMember("Item")]
	public class MacroCommands : BindingList<Object>, IXmlSerializable {
		public virtual System.Xml.Schema.XmlSchema GetSchema() {
			return null;
		}

		/// <summary>
		/// Reads until it meets an end tag named Commands, or an empty Commands element, then steps
		/// past that tag so the caller resumes after it; if neither turns up, it stops at the end
		/// of input. Items are appended, so a list that already has items keeps them.
		/// </summary>
		public virtual void ReadXml(XmlReader reader) {
			// A content read leaves the reader on the next node, which is looked at before
			// another Read.
			bool consumed;
			//Process captured data
			do {
				consumed = false;
				switch(reader.NodeType) {
					case XmlNodeType.Element:
						if(reader.Name == "Command") {
							Add(reader.ReadElementContentAsString());
							consumed = true;
						} else if(reader.Name == "Wait") {
							// Wait is not read as content, so the loop's own Read moves past it;
							// Count is never written, so each reloaded MacroWait has Count 1.
							Add(new MacroWait());
						} else if(reader.Name == "Commands" && reader.IsEmptyElement) {
							reader.Read();
							return;
						}
						break;
					case XmlNodeType.EndElement:
						if(reader.Name == "Commands") {
							reader.Read();
							return;
						}
						break;
				}
			} while(consumed || reader.Read());
		} //end ReadXml

		public virtual void WriteXml(XmlWriter writer) {
			for(int i = 0; i < Items.Count; i++) {
				// Any item that is not a string, null included, is written as an empty Wait
				// element and reads back as a MacroWait.
				if(Items[i] as String != null) {
					writer.WriteStartElement("Command");
					writer.WriteString(Items[i] as String);
					writer.WriteEndElement();
				} else {
					writer.WriteStartElement("Wait");
					writer.WriteEndElement();
				}
			}
		} //end WriteXml
	} //end MacroCommands

	public class RSMacro {

		/*******************************************/
		/*          Member variables               */
		/*******************************************/
		private String				str_name;
		private MacroCommands		lst_cmd;
		private Decimal				dbl_Interval;

		private ValueType		objHandle;

		/*******************************************/
		/*             Contructors                 */
		/*******************************************/
		public RSMacro(XmlReader reader) {
			int value = (int)(1); 
			Commands = new MacroCommands();
			Interval = (decimal)value;
			// Load runs after the defaults are set, so values found in the XML replace Name and
			// Interval and are added to the empty step list.
			Load(reader);
		} //end RSMacro(XmlReader reader)

		public RSMacro() {
			int value = (int)(1);
			Commands = new MacroCommands();
			Interval = (decimal)value;
		} //end RSMacro()
		 

		/*******************************************/
		/*             Properties                 */
		/*******************************************/
		#region get_set 
		public String Name {
			get {
				return str_name;
			}

			set {
				str_name = value;
			}
		} //end public String Name

		public MacroCommands Commands {
			get {
				return lst_cmd;
			}

			set {
				lst_cmd = value;
			}
		} //end public MacroCommands Commands

		public Decimal Interval {
			get {
				return dbl_Interval;
			}

			set {
				dbl_Interval = value;
			}
		} //end public Decimal Interval

		[XmlIgnore()]
		public ValueType Handle {
			get {
				return objHandle;
			}

			set {
				objHandle = value;
			}
		} //end public ValueType Handle
		#endregion

		/*******************************************/
		/*              Methods                    */
		/*******************************************/
		#region methods 
		public override String ToString() {
			return Name;
		} //end override ToString()

		private static readonly String TAG_MAIN = "Macro";

		public bool Save(XmlTextWriter writer) {
			//Start Macro Node
			writer.WriteStartElement(TAG_MAIN);

			// Parameters start here
			writer.WriteStartElement("Name");
			writer.WriteString(Name);
			writer.WriteEndElement();

			writer.WriteStartElement("Interval");
			// The Decimal is written in invariant XML form, e.g. 1.5, which
			// ReadElementContentAsDecimal in Load reads back regardless of culture.
			writer.WriteValue(Interval);
			writer.WriteEndElement();
			for(int i = 0; i < Commands.Count; i++) {
				if(Commands[i] as String != null) {
					writer.WriteStartElement("Command");
					writer.WriteString(Commands[i] as String);
					writer.WriteEndElement();
				} else {
					writer.WriteStartElement("Wait");
					writer.WriteEndElement();
				}
			}
			writer.WriteFullEndElement();
			return (true);
		} //end Save(XmlTextWriter writer)

		/// <summary>
		/// Returns true on the first end tag named Macro, leaving the reader on that tag, or false
		/// if the input runs out first. The start tag is not checked, so Name, Interval, Command
		/// and Wait elements are taken wherever the walk meets them. Steps are added to the current
		/// Commands rather than replacing them.
		/// </summary>
		public bool Load(XmlReader reader) {
			// A content read leaves the reader on the next node, which is looked at before
			// another Read.
			bool consumed;
			do {
				consumed = false;
				switch(reader.NodeType) {
					case XmlNodeType.Element:
						if(reader.Name == "Name") {
							Name = reader.ReadElementContentAsString();
							consumed = true;
						} else if(reader.Name == "Command") {
							Commands.Add(reader.ReadElementContentAsString());
							consumed = true;
						} else if(reader.Name == "Wait") {
							Commands.Add(new MacroWait());
						} else if(reader.Name == "Interval") {
						   Decimal value = (Decimal)(reader.ReadElementContentAsDecimal());
						   Interval = value;
						   consumed = true;
						}
						break;
					case XmlNodeType.EndElement:
						if(Check (reader)) {
							return true;
						}
						break;
				}
			} while(consumed || reader.Read());
			return false;
		} //end Load(XmlReader reader)

		/// <summary>
		/// Compares only the current node's name, so both the Macro start tag and its end tag
		/// match.
		/// </summary>
		static public bool Check(XmlReader reader) {
			return (reader.Name == TAG_MAIN);
		}
		#endregion
	} //end RSMacro 

	/// <summary>
	/// A non-string step in a macro list; it shows as (Wait) and its Count starts at 1.
	/// </summary>
	class MacroWait {
		/*******************************************/
		/*             Contructors                 */
		/*******************************************/
		public MacroWait() {
			Count = 1;
		}

		/*******************************************/
		/*             Properties                 */
		/*******************************************/
		#region get_set 
		public override string ToString() {
			return "(Wait)";
		}

		public int Count {
			get {
				return iCount;
			}
			set {
				iCount = value;
			}
		}

		private int iCount;
		#endregion
	}
} //end namespace MELVOBEX
