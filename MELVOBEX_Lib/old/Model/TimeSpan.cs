/*
 * Wraps a System.TimeSpan in a mutable class that converts implicitly to System.TimeSpan and
 * serializes as plain element text. WriteXml writes the value's ToString form, and ReadXml parses
 * the element's whole content back with System.TimeSpan.Parse.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace MELVOBEX.Model {
	public partial class TimeSpan : IXmlSerializable {
		private System.TimeSpan val;

		public TimeSpan(ref System.TimeSpan src) {
			Assign(ref src);
		}

		public TimeSpan(TimeSpan src) {
			Assign(src);
		}

		public TimeSpan() {}

		/// <summary>
		/// A null wrapper throws NullReferenceException here, because obj.val is read directly.
		/// </summary>
		public static implicit operator System.TimeSpan (TimeSpan obj) {
			return obj.val;
		}

		public TimeSpan Assign(TimeSpan src) {
			val = src.val;
			return (this);
		}

		public override string ToString() {
			return val.ToString();
		}

		public virtual System.Xml.Schema.XmlSchema GetSchema() {
			return null;
		}

		public virtual void ReadXml(XmlReader reader) {
			val = System.TimeSpan.Parse(reader.ReadElementContentAsString());
		}

		public virtual void WriteXml(XmlWriter writer) {
			writer.WriteString(val.ToString());
		}

		public int Hours {
			get {
				return val.Hours;
			}
		}

		public int Minutes {
			get {
				return val.Minutes;
			}
		}

		public int Seconds {
			get {
				return val.Seconds;
			}
		}

		public double TotalMilliseconds {
			get {
				return val.TotalMilliseconds;
			}
		}
	}
}
