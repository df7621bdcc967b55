/*
 * Keeps one XmlDocument as the program's configuration and moves it between a file and a ModelSet.
 * Load fills the document from a given path or, for null, from an .xml file named after the
 * running program, and remembers that path. Save writes the document back, to the remembered path
 * when given null, so Save(null) needs an earlier Load or a Save with a path. Serialize puts the
 * model's XML under the MELVOBEX root, replacing earlier ModelSet elements, and Deserialize hands
 * the whole document to the model to parse.
 */
using System;
using System.IO;
using System.Xml;
using MELVOBEX.Model;

namespace MELVOBEX
{
    public class Conf
    {
        /// <summary>
        /// Set by Load, or by Save when given a path, and reused by Save(null); it starts null.
        /// </summary>
        private String configFilePath;
        private XmlDocument document;
        public  Conf()
        {
            configFilePath = null;
            document = new XmlDocument();
        }

        // Load XML configuration file
        public bool Load(string filePath)
        {
            if (filePath != null)
            {
                configFilePath = filePath;
            }
            else
            {
                // For example, a program started as dir\Tool.exe reads dir\Tool.xml.
                configFilePath = GetStdConfigFilePath();
            }

            MemoryStream memoryStream = new MemoryStream();
            StreamWriter stream = new StreamWriter(memoryStream);

            // Load configuration file
            try
            {
                StreamReader file = new StreamReader(configFilePath);
                // Copy to "stream"
                stream.Write(file.ReadToEnd());
                // Initialize
                stream.Flush();
                file.Close();
                // Load from memory
                memoryStream.Seek(0, SeekOrigin.Begin);
                document.Load(memoryStream);
            }
            catch (FileNotFoundException e)
            {
                // Only a missing file or bad XML gives false; other I/O errors from the reader
                // pass to the caller.
                System.Diagnostics.Debug.WriteLine(e.Message);
                return false;
            }
            catch (XmlException e)
            {
                System.Diagnostics.Debug.WriteLine(e.Message);
                return false;
            }

            GC.KeepAlive(this);
            return true;
        }


        // Save XML configuration file
        public bool Save(string filePath)
        {
            if (filePath != null)
            {
                configFilePath = filePath;
            }

            // FileMode.Create empties an existing file before the document is written.
            FileStream stream = new FileStream(configFilePath, FileMode.Create);

            // Save to memory
            MemoryStream memoryStream = new MemoryStream();
            document.Save(memoryStream);
            memoryStream.WriteTo(stream);

            stream.Flush();
            stream.Close();

            GC.KeepAlive(this);
            return true;
        }
        

        public bool Deserialize(ModelSet modelSet)
        {
            // Copy to Model
            MemoryStream memoryStream = new MemoryStream();
            // The whole document, root included, goes to the model, which rewinds the stream
            // itself before reading, so no Seek is needed here.
            document.Save(memoryStream);
            modelSet.Deserialize(memoryStream);

            GC.KeepAlive(this);
            return true;
        }


        public bool Serialize(ModelSet modelSet)
        {
            // Copy ModelSet to Memory Stream
            MemoryStream memoryStream = new MemoryStream();
            modelSet.Serialize(memoryStream);
            
            // Initialize
            memoryStream.Seek(0, SeekOrigin.Begin);

            // Copy to XML
            XmlDocumentFragment fragment;
            StreamReader reader = new StreamReader(memoryStream);
            fragment = document.CreateDocumentFragment();
            // ModelSet.Serialize writes a complete document whose root is ModelSet; it is parsed
            // into a fragment of this document so that root can be moved in.
            fragment.InnerXml = reader.ReadToEnd();

            // MELVOBEX Element
            XmlNode node1 = document.SelectSingleNode("/MELVOBEX");
            if (node1 == null)
            {
                // A document with no MELVOBEX root gets one, so the model always has a parent.
                node1 = document.CreateNode(XmlNodeType.Element, "MELVOBEX", "");
                document.AppendChild(node1);
            }

            //Remove existing
            XmlNodeList lists1 = node1.SelectNodes("ModelSet");
            for(int i =0; i < lists1.Count; ++i)
            {
                node1.RemoveChild(lists1.Item(i));
            }
            // Appending moves the ModelSet node out of the fragment into the root.
            node1.AppendChild(fragment.SelectSingleNode("/ModelSet"));
            
            GC.KeepAlive(this);
            return true;
        }


        public XmlDocument GetDoc()
        {
            // The live document is returned, so changes made through it are what a later Save
            // writes.
            return document;
        }


        private String GetStdConfigFilePath()
        {
            String[] args = Environment.GetCommandLineArgs();
            String filePath = Path.GetFileName(args[0]);
            String moduleName = Path.GetFileNameWithoutExtension(filePath);
            String directoryName = Path.GetDirectoryName(args[0]);

            return Path.Combine(directoryName, moduleName + ".xml");
        }
    }
}
