/*
 * A command with a fixed-size byte payload, a port number and a port name. The payload lives in
 * RSData, a COMMAND_SIZE-byte array that Push fills from the front and that reads and writes
 * itself as BinHex. Save writes a Command element with Name, Port and, unless excluded, Data. Load
 * reads those children back from a reader placed on the Command start tag, until the matching end
 * tag. PortName is neither written nor read.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace MELVOBEX.Model
{
    /**
     * コマンドを表現するクラス
     */
    public class RSCommand : Command
    {
        /// <summary>
        /// Read each time an RSData is created, so changing it affects only payloads made
        /// afterwards.
        /// </summary>
        public static uint COMMAND_SIZE = 240;

        public class RSData : IXmlSerializable
        {
            private byte[] _v;

            public byte[] v
            {
                get { return this._v; }
                set { this._v = value; }
            }

            /// <summary>
            /// A fresh payload is all zero bytes, 240 of them at the default size.
            /// </summary>
            public RSData() { this.v = new byte[COMMAND_SIZE]; }

            public System.Xml.Schema.XmlSchema GetSchema() { return null; }
            public void ReadXml(XmlReader reader)
            {
                // The reads after the first use up any rest, and the one that returns 0 moves past
                // the end tag.
                byte[] rest = new byte[this.v.Length];
                // The first read fills at most v.Length bytes. With shorter data, the rest of v
                // keeps its earlier contents.
                int read = reader.ReadElementContentAsBinHex(this.v, 0, this.v.Length);
                // Example: 250 bytes of data put the first 240 into v and the last 10 into rest,
                // where they are dropped; the next read returns 0 and the loop ends.
                while (read != 0)
                {
                    read = reader.ReadElementContentAsBinHex(rest, 0, rest.Length);
                }
            }
            public void WriteXml(XmlWriter writer)
            {
                // Writes the whole array, trailing zeros included.
                writer.WriteBinHex(this.v, 0, this.v.Length);
            }
        }

        /// <summary>
        /// 送信先となるポート番号
        /// </summary>
        private int _OutPort;
        /// <summary>
        /// 送信先となるポート名
        /// </summary>
        private String _PortName;
        /// <summary>
        /// 送信するコマンドの内容
        /// </summary>
        private RSData _Data;
        /// <summary>
        /// 送信するコマンドのスタック
        /// </summary>
        private byte m_dataStackPointer = (byte)0x00;

        public RSCommand()
        {
            this.m_dataStackPointer = (byte)0x00;
            this.Data = new RSData();
            // 0 is the starting port, but Load maps a stored 0 to 1, so a saved default comes back
            // as 1.
            this.OutPort = 0x00;
            this.PortName = "";
        }

        public void Push(byte d)
        {
            // The pointer is a byte, so it can count only up to 255. Once it reaches COMMAND_SIZE,
            // further pushes are dropped silently; for example, after 240 pushes a 241st changes
            // nothing.
            if ((this.m_dataStackPointer >= 0) && (this.m_dataStackPointer < RSCommand.COMMAND_SIZE))
            {
                this.Data.v[m_dataStackPointer] = d;
                this.m_dataStackPointer += 1;
            }
        }

        /// <summary>
        /// Returns the live array, not a copy, so changes made through it alter the payload.
        /// </summary>
        public byte[] Get() { return this.Data.v; }

        public override String ToString() { return this.Name; }

        /// <summary>
        /// 対象オブジェクトのノードの出力を行う。
        /// </summary>
        /// <param name="writer">書き込みストリーム</param>
        /// <param name="excludeData">データを出力しないかどうか</param>
        /// <returns>書き込みが成功したかどうか</returns>
        public bool Save(XmlTextWriter writer, bool excludeData)
        {
            writer.WriteStartElement("Command");

            // 名称
            writer.WriteStartElement("Name");
            writer.WriteString(this.Name);
            writer.WriteEndElement();

            // ポート番号
            writer.WriteStartElement("Port");
            writer.WriteValue((int)this.OutPort);
            writer.WriteEndElement();

            // データ
            if (!excludeData)
            {
                writer.WriteStartElement("Data");
                // The full array is written as BinHex, two hex digits per byte: 480 characters at
                // the default size.
                writer.WriteBinHex(this.Data.v, 0, this.Data.v.Length);
                writer.WriteEndElement();
            }


            // 終了
            writer.WriteFullEndElement();
            return true;
        }

        /// <summary>
        /// 対象オブジェクトのノードの出力を行う。
        /// </summary>
        /// <param name="writer">書き込みストリーム</param>
        /// <returns>書き込みが成功したかどうか</returns>
        public bool Save(XmlTextWriter writer)
        {
            // Shorthand for Save with the data included.
            bool retval = Save(writer, false);

            return retval;
        }

        /// <summary>
        /// 対象オブジェクトのノードの読込を行う。
        /// </summary>
        /// <param name="reader">読み込みストリーム</param>
        /// <returns>読込が成功したかどうか</returns>
        public bool Load(XmlReader reader)
        {
            // The reader must already be on the Command element; otherwise nothing is read and
            // false is returned.
            if (reader.Name != "Command")
            {
                // このオブジェクトのデシリアライズの対象エレメントではない
                return false;
            }

            bool parseEnd = false;
            // A content read leaves the reader on the next node, which is looked at before
            // another Read.
            bool consumed;

            do
            {
                consumed = false;
                // Unknown elements, and bind after its attributes are stepped through, are passed
                // over by the Read in the loop condition.
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (reader.Name == "Name")
                        {
                            this.Name = reader.ReadElementContentAsString();
                            consumed = true;
                        }
                        else if (reader.Name == "Port")
                        {
                            this.OutPort = (int)reader.ReadElementContentAsInt();
                            consumed = true;
                            if (this.OutPort == 0)
                            {
                                // Example: a Port element holding 0 loads as OutPort 1, while one
                                // holding 3 stays 3.
                                this.OutPort = 1;
                            }
                        }
                        else if (reader.Name == "bind")
                        {
                            // とくになし
                            while (reader.MoveToNextAttribute())
                            {
                            }
                        }
                        else if (reader.Name == "Data")
                        {
                            // ReadXml reads the BinHex content and leaves the reader after the
                            // Data end tag, so this counts as consumed.
                            this.Data.ReadXml(reader);
                            consumed = true;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        // Only the Command end tag stops the loop, because the content reads above
                        // consume the inner end tags.
                        if (reader.Name == "Command")
                        {
                            parseEnd = true;
                        }
                        break;

                    default:
                        break;
                }

                // 対象のノードでbreak
                if (parseEnd)
                {
                    break;
                }
            }
            while (consumed || reader.Read());

            // True once started on a Command element, even if the reader ran out before its end
            // tag.
            return true;
        }

        public int OutPort { get { return this._OutPort; } set { this._OutPort = value; } }
        public String PortName { get { return this._PortName; } set { this._PortName = value; } }
        public RSData Data { get { return this._Data; } set { this._Data = value; } }
    }
}
