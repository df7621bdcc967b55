/*
 * A window or button rectangle, made of a Point position and a Size, stored in XML as one
 * Geometory element whose text is "x,y,width,height". Save writes that text. Load scans forward
 * from the reader's position to the first Geometory start element, parses the four numbers and
 * returns, leaving the reader past the element. Check is the name test that both this class and
 * its callers use to spot the element.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Diagnostics;

namespace MELVOBEX.Model
{
    public class Geometory
    {
        /// <summary>
        /// ウィンドウの位置情報
        /// </summary>
        private Point m_pos;
        /// <summary>
        /// ウィンドウのサイズ情報
        /// </summary>
        private Size m_size;

        /// <summary>
        /// 位置、サイズの組み合わせを表すXML要素の名前
        /// </summary>
        static private char[] TAG_MAIN = "Geometory".ToCharArray();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="reader">読み込むための情報を含んだリーダー</param>
        public Geometory(XmlReader reader)
        {
            // The constructor ignores Load's result, so a malformed element leaves Pos and Size at
            // zero.
            this.Load(reader);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Geometory() { }

        public Point Pos { get { return this.m_pos; } set { this.m_pos = value; } }
        public Size Size { get { return this.m_size; } set { this.m_size = value; } }

        /// <summary>
        /// 対象オブジェクトのノードの出力を行う。
        /// </summary>
        /// <param name="writer">書き込みストリーム</param>
        /// <returns>書き込みが成功したかどうか</returns>
        public bool Save(XmlTextWriter writer)
        {
            // Example: Pos (390,286) and Size (126,45) are written as 390,286,126,45.
            writer.WriteStartElement(new String(Geometory.TAG_MAIN));

            // オブジェクトごとに保存処理を記述
            writer.WriteString(
                String.Format("{0},{1},{2},{3}"
                , this.Pos.X, this.Pos.Y, this.Size.Width, this.Size.Height)
            );

            writer.WriteFullEndElement();
            return true;
        }
        /// <summary>
        /// 対象オブジェクトのノードの読込を行う。
        /// </summary>
        /// <param name="reader">読み込みストリーム</param>
        /// <returns>読込が成功したかどうか</returns>
        public bool Load(XmlReader reader)
        {
            String[] sxy;

            /**
             * 値が109,107,390,286とかくだけなのに..別
             * Pointが別ノードだったくらい
             */
            do
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (Geometory.Check(reader))
                        {
                            String strxy = reader.ReadElementContentAsString();

                            // Empty pieces are discarded, so "1,,2,3,4" still yields four parts.
                            sxy = strxy.Split(new String[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                            // いろいろおかしな場合は矯正しとく
                            if (sxy.Length != 4)
                            {
                                // Any count other than four is logged and rejected without
                                // touching Pos or Size; for example, "1,2,3" returns false.
                                Debug.Print(String.Format("Unexpected : lenght,{0} str,{1}", sxy.Length, strxy));
                                return false;
                            }
                            else
                            {
                                // Each piece must parse as an Int32. Text such as "a" makes
                                // Convert throw a FormatException out of Load.
                                this.Pos = new Point(Convert.ToInt32(sxy[0]), Convert.ToInt32(sxy[1]));
                                this.Size = new Size(Convert.ToInt32(sxy[2]), Convert.ToInt32(sxy[3]));
                                return true;
                            }
                        }

                        break;
                    default:
                        break;
                }
            }
            while (reader.Read());

            // Returned only if the reader ends before any Geometory element is found.
            return false;
        }

        /// <summary>
        /// チェック
        /// </summary>
        /// <param name="reader">チェックするリーダー</param>
        /// <returns>適切なノードを指しているかどうか</returns>
        static public bool Check(XmlReader reader)
        {
            // Compares the current node's name only, whatever its node type.
            return (reader.Name == new String(Geometory.TAG_MAIN));
        }
    }
}
