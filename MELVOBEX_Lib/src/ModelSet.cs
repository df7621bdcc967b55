/*
 * Holds a whole model: a name, a description and sets of commands, panels, macros, tasks and
 * timers. It moves the model to and from XML in a MemoryStream. Deserialize walks the stream node
 * by node, hands each recognised element to the XmlSerializer for its type and adds the result to
 * the matching set. Serialize writes a ModelSet root holding Name, Description and then each item
 * of the command, panel, macro and timer sets. The task set is neither read nor written here. Both
 * methods return false when reading or writing the items throws.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
    public class ModelSet
    {
        public string name;
        public string description;
        public Model.CommandSet command = new Model.CommandSet();
        public Model.PanelSet panel = new Model.PanelSet();
        public Model.MacroSet macro = new Model.MacroSet();
        public Model.TaskSet task = new Model.TaskSet();
        public Model.TimerSet timer = new Model.TimerSet();

        /// <summary>
        /// One serializer per type that Deserialize reads; Infrared, KeyEvent, ExtApp and
        /// MagicPacket all go into the command set.
        /// </summary>
        XmlSerializer        serializerCommand = new XmlSerializer(typeof(Infrared));
        XmlSerializer       serializerKeyEvent = new XmlSerializer(typeof(KeyEvent));
        XmlSerializer          serializerExtApp= new XmlSerializer(typeof(ExtApp));
        XmlSerializer    serializerMagicPacket = new XmlSerializer(typeof(MagicPacket));
        XmlSerializer          serializerPanel = new XmlSerializer(typeof(Panel));
        XmlSerializer          serializerMacro = new XmlSerializer(typeof(Macro));
        XmlSerializer          serializerTimer = new XmlSerializer(typeof(Timer));

        public ModelSet(){}

        public bool Deserialize(MemoryStream memoryStream)
        {
            // Reading starts at the beginning whatever the stream's position, for example right
            // after Serialize.
            memoryStream.Seek(0, SeekOrigin.Begin);

            XmlTextReader xmlReader = new XmlTextReader(memoryStream);
            // With no resolver, the reader does not fetch external resources such as DTDs.
            xmlReader.XmlResolver = null;

            // Deserialize leaves the reader on the node after the element, which is checked
            // without another Read.
            bool consumed = false;
            // Marks the element as consumed so the loop condition skips Read, which would step
            // past the node the serializer already moved to.
            object Take(XmlSerializer serializer)
            {
                consumed = true;
                return serializer.Deserialize(xmlReader);
            }

            try
            {
                // Read steps into child nodes, so the ModelSet root and any unmatched element are
                // entered and their children are checked in turn.
                do
                {
                    consumed = false;
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name == "Infrared")
                        {
                            // A null set leaves the element unconsumed, so the next Read walks
                            // into its children.
                            if (command != null)
                                command.Add((Command)(Take(serializerCommand)));
                        }
                        else if (xmlReader.Name == "KeyEvent")
                        {
                            if (command != null)
                                command.Add((Command)(Take(serializerKeyEvent)));
                        }
                        else if (xmlReader.Name == "ExtApp")
                        {
                            if (command != null)
                                command.Add((Command)(Take(serializerExtApp)));
                        }
                        else if (xmlReader.Name == "MagicPacket")
                        {
                            if (command != null)
                                command.Add((Command)(Take(serializerMagicPacket)));
                        }

                        else if (Panel.Check(xmlReader))
                        {
                            // Panel and Macro elements are recognised by their types' Check
                            // methods rather than by element name.
                            if (panel != null)
                                panel.Add((Panel)(Take(serializerPanel)));
                        }
                        else if (Macro.Check(xmlReader))
                        {
                            if (macro != null)
                                macro.Add((Macro)(Take(serializerMacro)));
                        }
                        else if (xmlReader.Name == "Timer")
                        {
                            if (timer != null)
                                timer.Add((Timer)(Take(serializerTimer)));
                        }

                        else if (xmlReader.Name == "Name")
                        {
                            // ReadString returns the element's text and leaves the reader on its
                            // end tag, which the next Read moves past.
                            this.name = xmlReader.ReadString();
                        }
                        else if (xmlReader.Name == "Description")
                        {
                            this.description = xmlReader.ReadString();
                        }
                    }
                }
                while (consumed || xmlReader.Read());
            }
            catch (Exception)
            {
                // Any failure ends reading with false; items added before it stay in the sets.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Replaces the stream's content, so nothing of longer earlier content remains past the
        /// new end.
        /// </summary>
        public bool Serialize(MemoryStream memoryStream)
        {
            memoryStream.SetLength(0);

            // Indented UTF-8 output. The writer is flushed but not closed, so the stream stays
            // open for the caller.
            XmlTextWriter xmlWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
            xmlWriter.Formatting = Formatting.Indented;

            xmlWriter.WriteStartDocument();
            // The root stays open while the items are written inside it; WriteFullEndElement
            // closes it.
            xmlWriter.WriteStartElement("ModelSet");
            if (name != null) xmlWriter.WriteElementString("Name", name);
            if (description != null) xmlWriter.WriteElementString("Description", description);

            XmlSerializerNamespaces xmlNameSpace = new XmlSerializerNamespaces();
            // With an explicit namespace list, the serializer declares only these on each item
            // instead of its default xsi and xsd prefixes.
            xmlNameSpace.Add("", "http://MELVOBEX.models.example");

            try
            {
                // Each command is written with a serializer for its runtime type, so a MagicPacket
                // keeps its own element and host field.
                foreach (var cmd in command)
                    (new XmlSerializer(cmd.GetType())).Serialize(xmlWriter, cmd, xmlNameSpace);

                var serializer = new XmlSerializer(typeof(Panel));
                foreach (var item in panel)
                {
                    serializer.Serialize(xmlWriter, item, xmlNameSpace);
                }

                serializer = new XmlSerializer(typeof(Macro));
                foreach (var item in macro)
                {
                    serializer.Serialize(xmlWriter, item, xmlNameSpace);
                }

                serializer = new XmlSerializer(typeof(Timer));
                foreach (var item in timer)
                {
                    serializer.Serialize(xmlWriter, item, xmlNameSpace);
                }

                // Writes an explicit closing tag even for an empty root, and Flush pushes buffered
                // output into the stream before returning.
                xmlWriter.WriteFullEndElement();
                xmlWriter.Flush();
            }
            catch(Exception)
            {
                // Output written before the failure stays in the stream.
                return false;
            }

            return true;
        }
    }
}
