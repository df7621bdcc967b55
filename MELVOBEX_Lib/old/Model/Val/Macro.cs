/*
 * Keeps a named macro: an ordered list in which strings are command texts and MacroWait objects
 * are pauses, plus a decimal Interval that starts at 1. MacroCommands writes and reads that mixed
 * list by hand, as Command elements holding text and empty Wait elements. Handle stays in memory
 * only, and Check recognises a Macro element by its name.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Reflection;
using System.Runtime.Serialization;

namespace MELVOBEX.Model.Val
{
    [DefaultMember("Item")]
    public class MacroCommands : BindingList<object>, IXmlSerializable
    {
        #region IXmlSerializable member

        public XmlSchema GetSchema()
        {
            // No schema is given; the element layout is fixed by ReadXml and WriteXml alone.
            return null;
        } //---------------------

        /// <summary>
        /// Walks node by node from the wrapper element, which must be named Commands as the
        /// Macro.Commands property makes it, adding a string for each Command element and a new
        /// MacroWait for each Wait. Reading stops at the closing Commands tag or at an empty
        /// Commands element, and the final Read steps past it; if the input ends first, it returns
        /// without that step.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            bool finished = false;
            while (finished == false)
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        if (reader.Name == "Commands")
                        {
                            finished = true;
                        }
                        break;
                    case XmlNodeType.Element:
                        if (reader.Name == "Command")
                        {
                            // ReadElementContentAsString already moves to the next node, which
                            // is looked at without the Read below.
                            Add(reader.ReadElementContentAsString());
                            continue;
                        }
                        else if (reader.Name == "Wait")
                        {
                            // The Wait element carries nothing, so every pause read back has Count
                            // 1.
                            Add(new MacroWait());
                        }
                        else if (reader.Name == "Commands" && reader.IsEmptyElement == true)
                        {
                            finished = true;
                        }
                        break;
                }

                if (finished == false && reader.Read() == false)
                {
                    return;
                }
            }
            reader.Read();
        } //---------------------

        public void WriteXml(XmlWriter writer)
        {
            int i = 0;
            // Any item that is not a string, null included, is written as an empty Wait element,
            // so a pause's Count is not saved.
            while (i < Items.Count)
            {
                String String = Items[i] as String;
                if (String != null)
                {
                    writer.WriteStartElement("Command");
                    writer.WriteString(String);
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement("Wait");
                    writer.WriteEndElement();
                }
                i++;
            }
        } //---------------------

        #endregion
    }
    public class Macro
    {
        public Macro()
        {
            int waitTime = 1;
            Commands = new MacroCommands();
            Interval = waitTime;
        }
        string m_name;
        MacroCommands m_commands;
        decimal m_interval;
        ValueType m_Handle;

        public string Name
        {
            set
            {
                m_name = value;
            }
            get { return m_name; }
        }
        public MacroCommands Commands
        {
            set
            {
                m_commands = value;
            }
            get
            {
                return m_commands;
            }
        }
        public decimal Interval
        {
            set
            {
                m_interval = value;
            }
            get
            {
                return m_interval;
            }
        }

        [XmlIgnore]
        [IgnoreDataMember]
        public ValueType Handle
        {
            set
            {
                m_Handle = value;
            }
            get { return m_Handle; }
        }

        public override string ToString()
        {
            return Name;
        }

        static String TAG_MAIN = "Macro";
        public static bool Check(XmlReader reader)
        {
            return (reader.Name == TAG_MAIN);

        } //---------------------
    }

    /// <summary>
    /// Internal pause entry; Count starts at 1, and ToString always shows (Wait) whatever the
    /// count.
    /// </summary>
    class MacroWait
    {
        int m_count;

        public MacroWait()
        {
            m_count = 1;
        } //---------------------

        public override string ToString()
        {
            return "(Wait)";
        } //---------------------

        public int Count {
            set {
                m_count = value;
            }
            get {
                return m_count;
            }
        }
    }
}
