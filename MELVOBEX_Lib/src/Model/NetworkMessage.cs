/*
 * Carries an object over the network as JSON in an envelope holding the object's type name, the
 * names of extra known types and the object's own JSON text. Create(object) fills the envelope
 * from an object, and Create(std.wstring*) fills it from the envelope's JSON read from native
 * string memory. GetObject reverses Create(object): it resolves thisType and knownTypes through
 * ModelType and deserializes content with them. Failures are printed to debug output and reported
 * as false or null instead of being thrown.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Collections.Generic;

using MELVOBEX.Win32;

namespace MELVOBEX.Model
{
    //"thisType"はjsonをデシリアライズするために使います。
    //"content"には、オブジェクトがjson文字列として保存されます。
    public class NetworkMessage
    {
        private string              m_thisType;
        private List<string>        m_knownTypes;
        private string              m_content;

        public NetworkMessage()
        {
            thisType = "";
            knownTypes = new List<string>();
            content = "";
        }
        /// <summary>
        /// new string(char*) reads up to the first null character, so the native text must be
        /// null-terminated.
        /// </summary>
        public unsafe bool Create(std.wstring *json)
        {
            try {
                var stream = new MemoryStream();
                var writer = new StreamWriter(stream);
                char *chars = json->buffer;
                uint reservedSize = json->reserved;

                if (reservedSize >= 8) {
                    chars = json->pointer;
                }
                writer.Write(new string(chars));
                writer.Flush();
                stream.Seek(0, SeekOrigin.Begin);

                // This deserializes the envelope itself; a null result leaves all three fields
                // unchanged and returns false.
                var netMsg = (NetworkMessage)new DataContractJsonSerializer(typeof(NetworkMessage))
                            .ReadObject(stream);
                if (netMsg != null) {
                    thisType = netMsg.thisType;
                    knownTypes = netMsg.knownTypes;
                    content = netMsg.content;

                    return true;
                }
            }
            catch (SerializationException ex) {
                System.Diagnostics.Debug.Print(ex.ToString());
            }
            catch (Exception ex) {
                System.Diagnostics.Debug.Print(ex.ToString());
            }
            return false;
        }
        public bool Create(object obj)
        {
            // A null obj throws here, outside the try, so the exception reaches the caller;
            // thisType is also set before serializing and keeps the new name if serialization
            // fails.
            var     typeName = obj.GetType().FullName;

            thisType = typeName;
            try {
                MemoryStream  stream = new MemoryStream();

                var knownTypes           = GetKnownTypes();
                // GetType resolves thisType through ModelType, so a type outside MELVOBEX.Model
                // gives null, the constructor throws, and the general catch returns false; known
                // types must be added before this call to take part.
                var serializer           = new DataContractJsonSerializer(GetType(), knownTypes);

                serializer.WriteObject(stream, obj);
                stream.Seek(0, SeekOrigin.Begin);
                string objDataString = new StreamReader(stream).ReadToEnd();

                content = objDataString;

                return true;
            }
            catch (SerializationException ex) {
                System.Diagnostics.Debug.Print(ex.ToString());
            }
            catch (Exception ex) {
                System.Diagnostics.Debug.Print(ex.ToString());
            }

            return false;
        }
        /// <summary>
        /// Only model types of this library are resolved, so a received message cannot name any
        /// other type to be created; any other name gives null and the message is refused.
        /// </summary>
        public new Type GetType()
        {
            return ModelType(thisType);
        }
        private static Type ModelType(string name)
        {
            // For example "MELVOBEX.Model.Val.Timer" is found in this assembly and kept,
            // "System.String" is not found in it, and a type under MELVOBEX.Win32 fails the
            // namespace test; empty or null names give null.
            Type    type = string.IsNullOrEmpty(name) ? null : typeof(NetworkMessage).Assembly.GetType(name);

            return (type?.Namespace ?? "").StartsWith("MELVOBEX.Model") ? type : null;
        }
        public void AddKnownType(System.Type type)
        {
            // Only the full name is stored, so the type must later resolve through ModelType or it
            // becomes a null entry.
            knownTypes.Add(type.FullName);
        }
        public List<Type> GetKnownTypes()
        {
            List<Type>  knownTypes = new List<Type>();

            foreach (string item in this.knownTypes) {
                // Unresolvable names add null entries, so the list keeps one entry per stored
                // name.
                knownTypes.Add(ModelType(item));
            }

            return knownTypes;
        }
        public object GetObject()
        {
            try {
                MemoryStream stream = new MemoryStream();

                StreamWriter writer = new StreamWriter(stream);
                // The stored JSON text is written out and rewound so the serializer reads it from
                // the start.
                writer.Write(content);
                writer.Flush();
                stream.Seek(0, SeekOrigin.Begin);

                var knownTypes = GetKnownTypes();
                var serializer = new DataContractJsonSerializer(GetType(), knownTypes);

                return serializer.ReadObject(stream);
            }
            catch (SerializationException ex) {
                System.Diagnostics.Debug.Print(ex.ToString());
            }
            catch (Exception ex) {
                System.Diagnostics.Debug.Print(ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// These public read/write properties are what DataContractJsonSerializer writes for the
        /// envelope, so their names are the JSON member names, and renaming them changes the
        /// message format.
        /// </summary>
        public string thisType {
            get {
                return m_thisType;
            }
            set {
                m_thisType = value;
            }
        }
        public List<string> knownTypes {
            get {
                return m_knownTypes;
            }
            set {
                m_knownTypes = value;
            }
        }
        public string content {
            get {
                return m_content;
            }
            set {
                m_content = value;
            }
        }
    }
}
