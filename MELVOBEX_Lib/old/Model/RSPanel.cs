/*
 * A control panel: a name, a button scale, the window's size, position and static flag, and lists
 * of command and macro buttons. Save writes an RSPanel element with Name, Scale, a nested Window
 * block and one PanelButton element per command button. Load walks the nodes from the reader's
 * position until the RSPanel end tag. It uses three flags, set on the Window, Location and Size
 * start tags and cleared on their end tags, so that X, Y, Width and Height are taken only under
 * the right parent. Macros are neither written nor read here.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Xml;
using System.Collections.Generic;

namespace MELVOBEX.Model
{
    public class RSPanel
    {
        /// <summary>
        /// パネルの名称
        /// </summary>
        private string m_Name;
        /// <summary>
        /// ボタンのスケール
        /// </summary>
        private int m_Scale;
        /// <summary>
        /// パネルボタンが発行するコマンド一覧
        /// </summary>
        private List<CommandButton> m_commands;
        /// <summary>
        /// パネルボタンが発行するマクロ一覧
        /// </summary>
        private List<MacroButton> m_macros;
        /// <summary>
        /// ウィンドウのサイズ
        /// </summary>
        private Size m_windowSize;
        /// <summary>
        /// ウィンドウの位置
        /// </summary>
        private Point m_windowLocation;
        /// <summary>
        /// パネルのサイズなどを変更できないようにするかどうか
        /// </summary>
        private bool m_windowStatic;
        /// <summary>
        /// GUI上で自身を表現するWindowのハンドル
        /// </summary>
        private ValueType m_handle;

        /// <summary>
        /// このドキュメント全体を表すXMLドキュメントフラグメント名
        /// </summary>
        static private char[] TAG_MAIN = "RSPanel".ToCharArray();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RSPanel(XmlReader reader)
        {
            // init runs first, so values missing from the XML keep their defaults and the button
            // lists exist for Load to add to.
            this.init();
            this.Load(reader);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RSPanel()
        {
            this.init();
        }

        public String Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; }
        }

        public int Scale
        {
            get { return this.m_Scale; }
            set { this.m_Scale = value; }
        }

        public List<CommandButton> Commands
        {
            get { return this.m_commands; }
            set { this.m_commands = value; }
        }
        public List<MacroButton> Macros
        {
            get { return this.m_macros; }
            set { this.m_macros = value; }
        }

        public Size WindowSize
        {
            get { return this.m_windowSize; }
            set { this.m_windowSize = value; }
        }
        public Point WindowLocation
        {
            get { return this.m_windowLocation; }
            set { this.m_windowLocation = value; }
        }
        public bool WindowStatic
        {
            get { return m_windowStatic; }
            set { this.m_windowStatic = value; }
        }
        /// <summary>
        /// Left out of XmlSerializer output.
        /// </summary>
        [XmlIgnore()]
        public ValueType Handle
        {
            get { return m_handle; }
            set { this.m_handle = value; }
        }

        /// <summary>
        /// ラベルを返す。
        /// </summary>
        /// <returns>名称</returns>
        public override string ToString()
        {
            // Returns the name, which is null for a panel that never had one.
            return this.Name;
        }

        /// <summary>
        /// 対象オブジェクトのノードの出力を行う。
        /// </summary>
        /// <param name="writer">書き込みストリーム</param>
        /// <returns>書き込みが成功したかどうか</returns>
        public bool Save(XmlTextWriter writer)
        {
            // Output order: Name, Scale, then Window containing Static, Location (X, Y) and Size
            // (Width, Height), then the buttons.
            writer.WriteStartElement(new String(TAG_MAIN));

            // オブジェクトごとに保存処理を記述
            writer.WriteStartElement("Name");
            writer.WriteString(this.Name);
            writer.WriteEndElement();

            writer.WriteStartElement("Scale");
            writer.WriteValue((int)this.Scale);
            writer.WriteEndElement();

            writer.WriteStartElement("Window");
            {
                writer.WriteStartElement("Static");
                // Booleans are written as true or false, which ReadElementContentAsBoolean accepts
                // on load.
                writer.WriteValue((bool)this.WindowStatic);
                writer.WriteEndElement();

                writer.WriteStartElement("Location");
                {
                    writer.WriteStartElement("X");
                    writer.WriteValue((int)this.WindowLocation.X);
                    writer.WriteEndElement();

                    writer.WriteStartElement("Y");
                    writer.WriteValue((int)this.WindowLocation.Y);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteStartElement("Size");
                {
                    writer.WriteStartElement("Width");
                    writer.WriteValue(WindowSize.Width);
                    writer.WriteEndElement();

                    writer.WriteStartElement("Height");
                    writer.WriteValue(WindowSize.Height);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // Only command buttons are written; entries in Macros are not saved.
            foreach (CommandButton comButton in Commands)
            {
                comButton.Save(writer);
            }

            // A full end tag is written even for a panel with no content.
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
            // The three flags mark being inside Window, inside its Location and inside its Size.
            // An element's meaning depends on them; for example, X counts only under Location.
            bool validNode = false;
            bool winLocNode = false;
            bool winSizeNode = false;
            // A content read leaves the reader on the next node, which is looked at before
            // another Read.
            bool consumed;

            do
            {
                consumed = false;
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // Name and Scale are tested before any flag, so they are taken wherever
                        // they appear.
                        if (reader.Name == "Name")
                        {
                            this.Name = reader.ReadElementContentAsString();
                            consumed = true;
                        }
                        else if (reader.Name == "Scale")
                        {
                            this.Scale = (int)reader.ReadElementContentAsInt();
                            consumed = true;
                        }
                        else if (reader.Name == "Window")
                        {
                            // The Window, Location and Size start tags are not read by content, so
                            // the loop's Read steps into their children.
                            validNode = true;
                        }
                        else if (validNode)
                        {
                            if (reader.Name == "Static")
                            {
                                this.WindowStatic = (bool)reader.ReadElementContentAsBoolean();
                                consumed = true;
                            }
                            else if (reader.Name == "Location")
                            {
                                winLocNode = true;
                            }
                            else if (reader.Name == "Size")
                            {
                                winSizeNode = true;
                            }
                            else if (winLocNode)
                            {
                                if (reader.Name == "X")
                                {
                                    // Each coordinate replaces one part of the point and keeps the
                                    // other, so X and Y can come in either order. Example: from
                                    // (0,0), X 120 then Y 80 gives (120,80).
                                    this.WindowLocation = new Point(
                                        (int)reader.ReadElementContentAsInt()
                                        , this.WindowLocation.Y
                                    );
                                    consumed = true;
                                }
                                else if (reader.Name == "Y")
                                {
                                    this.WindowLocation = new Point(
                                        this.WindowLocation.X
                                        , (int)reader.ReadElementContentAsInt()
                                    );
                                    consumed = true;
                                }
                            }
                            else if (winSizeNode)
                            {
                                if (reader.Name == "Width")
                                {
                                    // Same scheme as the location. Example: Width 640 on the
                                    // default 400x300 gives 640x300, and Height 480 after it gives
                                    // 640x480.
                                    this.WindowSize = new Size(
                                        (int)reader.ReadElementContentAsInt()
                                        , this.WindowSize.Height
                                    );
                                    consumed = true;
                                }
                                else if (reader.Name == "Height")
                                {
                                    this.WindowSize = new Size(
                                        this.WindowSize.Width,
                                        (int)reader.ReadElementContentAsInt()
                                    );
                                    consumed = true;
                                }
                            }
                        }
                        // コンポーネントをそれぞれのコンストラクタに読み出す。
                        else if (CommandButton.Check(reader))
                        {
                            // The button's constructor reads up to its own PanelButton end tag and
                            // leaves the reader there; the loop's Read then moves past it. Buttons
                            // are looked for only outside the Window block.
                            this.Commands.Add(new CommandButton(reader));
                        }
                        break;

                    case XmlNodeType.EndElement:

                        // 対象のノードでbreak
                        if (Check(reader))
                        {
                            // Only the RSPanel end tag ends the loop with true; every value has
                            // already been stored along the way.
                            return true;
                        }
                        else
                        {
                            // 内側の要素が終わったので状態を元に戻しておく
                            if (winLocNode)
                            {
                                // The innermost set flag is cleared first. This relies on the leaf
                                // reads above consuming their own end tags, so the end tags met
                                // here belong to Location, Size or Window. Any other end tag met
                                // inside them would close that state as well.
                                winLocNode = false;
                            }
                            else if (winSizeNode)
                            {
                                winSizeNode = false;
                            }
                            else if (validNode)
                            {
                                validNode = false;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            while (consumed || reader.Read());

            // Reached when the reader ends before the RSPanel end tag; whatever was read stays
            // set.
            return false;
        }

        /// <summary>
        /// チェック
        /// </summary>
        /// <param name="reader">チェックするリーダー</param>
        /// <returns>適切なノードを指しているかどうか</returns>
        static public bool Check(XmlReader reader)
        {
            // Compares only the name, so it is also true on the RSPanel start tag; Load uses it
            // only on end tags.
            return (reader.Name == new String(TAG_MAIN));
        }

        private void init()
        {
            // Defaults for a new or partly described panel: scale 23, a 400 by 300 window at 0,0,
            // WindowStatic false, and empty button lists.
            this.m_Scale = 23;
            this.WindowSize = new Size(400, 300);
            this.WindowLocation = new Point(0, 0);
            this.WindowStatic = false;

            this.Commands = new List<CommandButton>();
            this.Macros = new List<MacroButton>();
        }
    }
}
