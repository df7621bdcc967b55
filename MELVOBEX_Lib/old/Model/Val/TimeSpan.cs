/*
 * Wraps a System.TimeSpan in a reference type so the same value can be shared, copied in and out,
 * and written to XML as text. The constructors and the Assign overloads copy a value into the
 * wrapper. ReadXml parses element content with System.TimeSpan.Parse and WriteXml writes the
 * value's ToString text, so both use the same string form, e.g. "00:01:00". The read-only
 * properties pass through parts of the wrapped value.
 */
using System;
using System.Xml;

namespace MELVOBEX.Model.Val
{
    public class TimeSpan : System.Xml.Serialization.IXmlSerializable
    {
        private System.TimeSpan    val;

        public TimeSpan(ref System.TimeSpan src)
        {
            val = src;
        }
        public TimeSpan(TimeSpan src)
        {
            val = src.val;
        }
        public TimeSpan()
        {
        }
        /// <summary>
        /// This is an ordinary method named op_Implicit, not a declared conversion operator, so
        /// callers must invoke it explicitly to get the wrapped value.
        /// </summary>
        public System.TimeSpan op_Implicit() => val;
        /// <summary>
        /// Returns a reference to the internal field, so a write through the returned ref changes
        /// this instance.
        /// </summary>
        public ref System.TimeSpan Assign(ref System.TimeSpan value)
        {
            val = value;

            return ref val;
        }
        public TimeSpan Assign(TimeSpan src)
        {
            val = src.val;

            return this;
        }
        public override string ToString()
        {
            string  str = val.ToString();

            return str;
        }
////////////////////////////////////////////////////////////////
// System.Xml.Serialization.IXmlSerializable
////////////////////////////////////////////////////////////////
        public virtual System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }
        public virtual void ReadXml(XmlReader reader)
        {
            // ReadElementContentAsString moves the reader past the element, and Parse throws on
            // text it cannot read, e.g. "abc", which leaves val unchanged.
            System.TimeSpan time = System.TimeSpan.Parse(reader.ReadElementContentAsString());

            val = time;
        }
        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteString(val.ToString());
        }
////////////////////////////////////////////////////////////////
        public int Hours {
            get {
                // This is the hours part of the span, not its total: 1.02:00:00 gives 2.
                int     ret = val.Hours;

                return ret;
            }
        }
        public int Minutes {
            get {
                int     ret = val.Minutes;

                return ret;
            }
        }
        public int Seconds {
            get {
                int     ret = val.Seconds;

                return ret;
            }
        }
        public double TotalMilliseconds {
            get {
                // Covers the whole span as a fraction, e.g. 00:01:30 gives 90000.
                double  ret = val.TotalMilliseconds;

                return ret;
            }
        }
    }
}
