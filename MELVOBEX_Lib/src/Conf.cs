/*
 * Keeps the application's configuration as one XmlDocument that is read from and written to a
 * file, and moves a ModelSet into and out of that document. Load fixes the file path, either the
 * given one or the executable's name with ".xml" beside it, and fills the document; Save reuses
 * that path when given null. Serialize replaces the ModelSet elements under the MELVOBEX root with
 * the model set's fresh XML, and Deserialize hands the whole document to ModelSet as a stream. A
 * missing file or bad XML makes Load return false; other exceptions propagate.
 */
using System;
using System.IO;
using System.Xml;

using MELVOBEX.Model;

namespace MELVOBEX
{
    public class Conf
    {
        private string          configFilePath;
        private XmlDocument     document;

        public Conf()
        {
            configFilePath = null;
            document       = new XmlDocument();
        }

        public bool Load(string filePath)
        {
            MemoryStream    memStream;
            StreamReader    reader;
            StreamWriter    writer;

            // A null path selects the default path beside the executable.
            if (filePath != null) {
                configFilePath = filePath;
            }
            else {
                configFilePath = GetStdConfigFilePath();
            }
            // The whole file is read as text into a memory stream and parsed from there.
            memStream = new MemoryStream();
            try {
                reader = new StreamReader(configFilePath);
                writer = new StreamWriter(memStream);
                writer.Write(reader.ReadToEnd());
                writer.Flush();
                reader.Close();
                // Writing leaves the position at the end, so without this rewind document.Load
                // would find no data.
                memStream.Seek(0, SeekOrigin.Begin);
                document.Load(memStream);
            }
            catch (FileNotFoundException fileEx) {
                System.Diagnostics.Debug.WriteLine(fileEx.Message);
                return false;
            }
            catch (XmlException xmlEx) {
                System.Diagnostics.Debug.WriteLine(xmlEx.Message);
                return false;
            }
            return true;
        }

        public bool Save(string filePath)
        {
            FileStream    fileStream;
            MemoryStream  memStream;

            if (filePath != null) {
                configFilePath = filePath;
            }
            // FileMode.Create truncates an existing file; with a null filePath and no earlier
            // Load, configFilePath is null and the FileStream constructor throws.
            fileStream = new FileStream(configFilePath, FileMode.Create);
            memStream = new MemoryStream();
            document.Save(memStream);
            memStream.WriteTo(fileStream);
            fileStream.Flush();
            fileStream.Close();
            return true;
        }

        public bool Deserialize(ModelSet modelSet)
        {
            MemoryStream    memStream;

            memStream = new MemoryStream();
            // The document is saved into a stream that ModelSet.Deserialize reads the model set
            // from.
            document.Save(memStream);
            modelSet.Deserialize(memStream);
            return true;
        }

        public bool Serialize(ModelSet modelSet)
        {
            XmlDocumentFragment     tempFragment;
            XmlNodeList             nodeList;
            XmlNode                 node;
            StreamReader            reader;
            MemoryStream            memStream;
            int                     i;

            memStream = new MemoryStream();
            // The model set writes its XML into memory, which is rewound and read back as text so
            // it can be parsed into a fragment owned by this document.
            modelSet.Serialize(memStream);
            memStream.Seek(0, SeekOrigin.Begin);
            reader       = new StreamReader(memStream);
            tempFragment = document.CreateDocumentFragment();
            tempFragment.InnerXml = reader.ReadToEnd();
            node = document.SelectSingleNode("/MELVOBEX");
            // Without an existing MELVOBEX root, one is created so the model set always has a
            // parent.
            if (node == null) {
                node = document.CreateNode(XmlNodeType.Element, "MELVOBEX", "");
                document.AppendChild(node);
            }
            // Every existing ModelSet child is removed so that only the newly appended one
            // remains.
            nodeList = node.SelectNodes("ModelSet");
            for (i = 0; i < nodeList.Count; i++) {
                node.RemoveChild(nodeList.Item(i));
            }
            // The fragment's ModelSet root element is moved into the document under MELVOBEX.
            node.AppendChild(tempFragment.SelectSingleNode("/ModelSet"));
            return true;
        }

        public XmlDocument GetDoc()
        {
            return document;
        }

        private string GetStdConfigFilePath()
        {
            // args[0] is the executable path, e.g. C:\app\Tool.exe, which gives C:\app\Tool.xml.
            var     args     = System.Environment.GetCommandLineArgs();
            var     appPath  = args[0];
            var     exeName  = System.IO.Path.GetFileNameWithoutExtension(
                        System.IO.Path.GetFileName(appPath));
            var     confPath = System.IO.Path.Combine(
                        System.IO.Path.GetDirectoryName(appPath),
                        exeName + ".xml");

            return confPath;
        }
    }
}
