/*
 * Holds one model, made up of a name, a description and lists of commands, panels, macros, tasks
 * and timers, and converts it to and from XML in a memory stream. Serialize writes a document
 * rooted at ModelSet with the name, the description and then each item through XmlSerializer.
 * Deserialize walks any XML, picks out the elements it recognises at any depth and appends the
 * items it reads to the lists. Deserialize never clears the lists, so loading into a used ModelSet
 * adds to what is there. Tasks are neither written nor read.
 */
using MELVOBEX.Model;
using MELVOBEX.Model.Val;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace MELVOBEX
{
    public class ModelSet
    {
        public String name;
        public String description;
        /// <summary>
        /// These lists start empty; if one is set to null, Deserialize leaves elements of that kind
        /// unread and steps into them instead.
        /// </summary>
        public CommandSet command  = new CommandSet();
        public PanelSet   panel    = new PanelSet();
        public MacroSet   macro    = new MacroSet();
        public TaskSet    task     = new TaskSet();
        public TimerSet   timer    = new TimerSet();

        // XmlSerializer
        private XmlSerializer serializerCommand = new XmlSerializer(typeof(MELVOBEX.Model.Val.Infrared));
        /// <summary>
        /// One serializer per concrete type, built once; Deserialize picks one by element name, and
        /// the Infrared one is serializerCommand.
        /// </summary>
        private XmlSerializer serializerKeyEvent = new XmlSerializer(typeof(MELVOBEX.Model.Val.KeyEvent));
        private XmlSerializer serializerExtApp = new XmlSerializer(typeof(MELVOBEX.Model.Val.ExtApp));
        private XmlSerializer serializerMagicPacket = new XmlSerializer(typeof(MELVOBEX.Model.Val.MagicPacket));
        private XmlSerializer serializerPanel = new XmlSerializer(typeof(MELVOBEX.Model.Val.Panel));
        private XmlSerializer serializerMacro = new XmlSerializer(typeof(MELVOBEX.Model.Val.Macro));
        private XmlSerializer serializerTimer    = new XmlSerializer(typeof(MELVOBEX.Model.Val.Timer));

        // Load model from memory stream
        public Boolean Deserialize(MemoryStream memoryStream)
        {
            // Rewinds, so a caller can pass a stream it has just written.
            memoryStream.Seek(0, SeekOrigin.Begin);
            XmlTextReader reader = new XmlTextReader(memoryStream);
            // With no resolver, the reader fetches no external DTDs or entities.
            reader.XmlResolver = null;
            // A content read leaves the reader on the next node, which is looked at before
            // another Read.
            bool consumed;

            // Any exception while reading, such as malformed XML or a serializer error, ends the
            // walk with false.
            try
            {
                do
                {
                    consumed = false;
                    // Elements not matched below, such as the MELVOBEX and ModelSet roots, are
                    // entered by Read, which is how items under either root are found.
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "Infrared")
                        {
                            if (command != null)
                            {
                                // Deserialize consumes the whole element and leaves the reader on
                                // the next node.
                                Command obj = (Command)serializerCommand.Deserialize(reader);
                                consumed = true;
                                command.Add(obj);
                            }
                        }
                        else if (reader.Name == "KeyEvent")
                        {
                            if (command != null)
                            {
                                Command obj = (Command)serializerKeyEvent.Deserialize(reader);
                                consumed = true;
                                command.Add(obj);
                            }
                        }
                        else if (reader.Name == "ExtApp")
                        {
                            if (command != null)
                            {
                                Command obj = (Command)serializerExtApp.Deserialize(reader);
                                consumed = true;
                                command.Add(obj);
                            }
                        }
                        else if (reader.Name == "MagicPacket")
                        {
                            if (command != null)
                            {
                                Command obj = (Command)serializerMagicPacket.Deserialize(reader);
                                consumed = true;
                                command.Add(obj);
                            }
                        }
                        else if (Panel.Check(reader) == true)
                        {
                            if (panel != null)
                            {
                                MELVOBEX.Model.Val.Panel obj = (MELVOBEX.Model.Val.Panel)serializerPanel.Deserialize(reader);
                                consumed = true;
                                panel.Add(obj);
                            }
                        }
                        else if (Macro.Check(reader) == true)
                        {
                            if (macro != null)
                            {
                                MELVOBEX.Model.Val.Macro obj = (MELVOBEX.Model.Val.Macro)serializerMacro.Deserialize(reader);
                                consumed = true;
                                macro.Add(obj);
                            }
                        }
                        else if (reader.Name == "Timer")
                        {
                            if (timer != null)
                            {
                                MELVOBEX.Model.Val.Timer obj = (MELVOBEX.Model.Val.Timer)serializerTimer.Deserialize(reader);
                                consumed = true;
                                timer.Add(obj);
                            }
                        }
                        else if (reader.Name == "Name")
                        {
                            // ReadString takes the element's text; consumed stays false, so the
                            // loop's Read moves on from where it stops.
                            name = reader.ReadString();
                        }
                        else if (reader.Name == "Description")
                        {
                            description = reader.ReadString();
                        }
                    }
                } while (consumed || reader.Read());
            }
            catch (Exception)
            {
                GC.KeepAlive(this);
                // Items added before the failure stay in the lists.
                return false;
            }

            return true;
        }


        // Save model to memory stream
        public Boolean Serialize(MemoryStream memoryStream)
        {
            // Replaces the stream's content, so a reused stream keeps no old trailing bytes.
            memoryStream.SetLength(0);
            XmlTextWriter xmlWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("ModelSet");
            // A null name or description is left out, and a later Deserialize then leaves that
            // field as it was.
            if (name != null) xmlWriter.WriteElementString("Name", name);
            if (description != null) xmlWriter.WriteElementString("Description", description);
            
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Passing a namespace list with only a no-prefix entry stops XmlSerializer adding its
            // xsi and xsd declarations to each item.
            ns.Add("", "http://MELVOBEX.example");

            // Output order is name, description, commands, panels, macros, timers; tasks are not
            // written here.
            try
            {
                // 1) Commands
                foreach (Model.Val.Command model in command)
                {
                    // CommandSerializer
                    XmlSerializer serializer = new XmlSerializer(model.GetType());
                    serializer.Serialize(xmlWriter, model, ns);
                }


                // 2) Panels
                XmlSerializer serializerPanel = new XmlSerializer(typeof(MELVOBEX.Model.Val.Panel));
                foreach (Model.Val.Panel model in panel)
                {
                    serializerPanel.Serialize(xmlWriter, model, ns);
                }


                // 3) Macros
                XmlSerializer serializerMacro = new XmlSerializer(typeof(MELVOBEX.Model.Val.Macro));
                foreach (Model.Val.Macro model in macro)
                {
                    serializerMacro.Serialize(xmlWriter, model, ns);
                }


                // 4) Timers
                XmlSerializer serializerTimer = new XmlSerializer(typeof(MELVOBEX.Model.Val.Timer));
                foreach (Model.Val.Timer model in timer)
                {
                    serializerTimer.Serialize(xmlWriter, model, ns);
                }

                // Closes ModelSet with an explicit end tag even when no item was written.
                xmlWriter.WriteFullEndElement();
                // The writer is flushed but not closed, so the caller's stream stays open and
                // holds the whole document.
                xmlWriter.Flush();
            }
            catch (Exception)
            {
                GC.KeepAlive(this);
                // The stream may then hold a partial document.
                return false;
            }

            return true;
        }
    }
}
