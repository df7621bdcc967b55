using MELVOBEX.Model;
using MELVOBEX.Model.Val;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace MELVOBEX
{
    /// <summary>
    /// In-memory set of all model lists, read from and written to a ModelSet XML element.
    /// </summary>
    public class ModelSet
    {
        public String name;
        public String description;
        public CommandSet command  = new CommandSet();
        public PanelSet   panel    = new PanelSet();
        public MacroSet   macro    = new MacroSet();
        public TaskSet    task     = new TaskSet();
        public TimerSet   timer    = new TimerSet();

        // XmlSerializer
        private XmlSerializer serializerCommand = new XmlSerializer(typeof(MELVOBEX.Model.Val.Infrared));
        private XmlSerializer serializerKeyEvent = new XmlSerializer(typeof(MELVOBEX.Model.Val.KeyEvent));
        private XmlSerializer serializerExtApp = new XmlSerializer(typeof(MELVOBEX.Model.Val.ExtApp));
        private XmlSerializer serializerMagicPacket = new XmlSerializer(typeof(MELVOBEX.Model.Val.MagicPacket));
        private XmlSerializer serializerPanel = new XmlSerializer(typeof(MELVOBEX.Model.Val.Panel));
        private XmlSerializer serializerMacro = new XmlSerializer(typeof(MELVOBEX.Model.Val.Macro));
        private XmlSerializer serializerTimer    = new XmlSerializer(typeof(MELVOBEX.Model.Val.Timer));

        // Load model from memory stream
        public Boolean Deserialize(MemoryStream memoryStream)
        {
            // Always parses from the start, so the caller does not need to rewind.
            memoryStream.Seek(0, SeekOrigin.Begin);
            XmlTextReader reader = new XmlTextReader(memoryStream);
            // No resolver, so external entities and DTDs in the settings are not fetched.
            reader.XmlResolver = null;

            try
            {
                // do-while checks the current node before the first Read, which sits on no node
                // until read.
                do
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "Infrared")
                        {
                            if (command != null)
                            {
                                // Deserialize consumes the whole element and leaves the reader on
                                // the next node; the loop's Read then moves once more.
                                Command obj = (Command)serializerCommand.Deserialize(reader);
                                command.Add(obj);
                            }
                        }
                        else if (reader.Name == "KeyEvent")
                        {
                            if (command != null)
                            {
                                Command obj = (Command)serializerKeyEvent.Deserialize(reader);
                                command.Add(obj);
                            }
                        }
                        else if (reader.Name == "ExtApp")
                        {
                            if (command != null)
                            {
                                Command obj = (Command)serializerExtApp.Deserialize(reader);
                                command.Add(obj);
                            }
                        }
                        else if (reader.Name == "MagicPacket")
                        {
                            if (command != null)
                            {
                                Command obj = (Command)serializerMagicPacket.Deserialize(reader);
                                command.Add(obj);
                            }
                        }
                        else if (Panel.Check(reader) == true)
                        {
                            if (panel != null)
                            {
                                MELVOBEX.Model.Val.Panel obj = (MELVOBEX.Model.Val.Panel)serializerPanel.Deserialize(reader);
                                panel.Add(obj);
                            }
                        }
                        else if (Macro.Check(reader) == true)
                        {
                            if (macro != null)
                            {
                                MELVOBEX.Model.Val.Macro obj = (MELVOBEX.Model.Val.Macro)serializerMacro.Deserialize(reader);
                                macro.Add(obj);
                            }
                        }
                        else if (reader.Name == "Timer")
                        {
                            if (timer != null)
                            {
                                MELVOBEX.Model.Val.Timer obj = (MELVOBEX.Model.Val.Timer)serializerTimer.Deserialize(reader);
                                timer.Add(obj);
                            }
                        }
                        else if (reader.Name == "Name")
                        {
                            // ReadString returns the text content and stops at the end tag.
                            name = reader.ReadString();
                        }
                        else if (reader.Name == "Description")
                        {
                            description = reader.ReadString();
                        }
                    }
                } while (reader.Read());
            }
            catch (Exception)
            {
                GC.KeepAlive(this);
                return false;
            }

            return true;
        }


        // Save model to memory stream
        public Boolean Serialize(MemoryStream memoryStream)
        {
            // Writes from the start but does not truncate, so a reused stream may keep old
            // trailing bytes.
            memoryStream.Seek(0, SeekOrigin.Begin);
            XmlTextWriter xmlWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
            xmlWriter.Formatting = Formatting.Indented;
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("ModelSet");
            
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Maps the default prefix to this namespace so items are written without extra xmlns
            // prefixes.
            ns.Add("", "http://MELVOBEX.example");

            // Output order is commands, panels, macros, timers; tasks and the name and description
            // are not written here.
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

                // Closes ModelSet; Flush pushes buffered text into the memory stream before the
                // caller reads it.
                xmlWriter.WriteFullEndElement();
                xmlWriter.Flush();
            }
            catch (Exception)
            {
                GC.KeepAlive(this);
                return false;
            }

            return true;
        }
    }
}
