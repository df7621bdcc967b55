/*
 * A mutable class holding a System.TimeSpan, so several objects can share one span and serializers
 * can store it as text. WriteXml writes the span's standard text, such as 00:01:00 for one minute,
 * and ReadXml parses that text back from the element's content, so the two round-trip. The
 * implicit conversion and the read-only component properties let callers use it where a
 * System.TimeSpan is expected.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace MELVOBEX.Model.Val
{
    public class TimeSpan : IXmlSerializable
    {
        #region IXmlSerializable member

        public XmlSchema GetSchema()
        {
            return null;
        } //---------------------

        public void ReadXml(XmlReader reader)
        {
            // Parse throws FormatException on text it cannot read; ReadElementContentAsString also
            // moves the reader past the element.
            System.TimeSpan src = System.TimeSpan.Parse(reader.ReadElementContentAsString());
            val = src;
        } //---------------------

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteString(val.ToString());
        } //---------------------

        #endregion

        System.TimeSpan val;

        public TimeSpan(ref System.TimeSpan src)
        {
            val = src;
        }

        public TimeSpan(int hours, int minutes, int seconds)
        {
            val = new System.TimeSpan(hours, minutes, seconds);
        }

        public TimeSpan(TimeSpan src)
        {
            val = src.val;
        }
        public TimeSpan()
        {
            ;
        } //---------------------

        public static implicit operator System.TimeSpan (TimeSpan src)
        {
            return src.val;
        }

        /// <summary>
        /// Returns a reference to the stored field, so a caller can change the held span in place
        /// through the result.
        /// </summary>
        public ref System.TimeSpan Assign(ref System.TimeSpan value) {

            this.val = value;
            return ref this.val;
        }

        public TimeSpan Assign(TimeSpan src) {
            this.val = src.val;
            return this;
        }

        public override string ToString()
        {
            return val.ToString();
        } //---------------------

        #region prperty

        /// <summary>
        /// Hours, Minutes and Seconds are components, not totals: 90 minutes gives Hours 1 and
        /// Minutes 30.
        /// </summary>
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

        #endregion
    }
}
