/*
 * A panel button that runs a command string and has its own XML form. Save writes a PanelButton
 * element holding Command, the Geometory element, Label, Shortcut and one Keyword per keyword.
 * Load reads the same children back, starting from the reader's current node and stopping at the
 * PanelButton end tag. Geometory elements go to the Geometory reader, and keywords are collected
 * in a list that becomes the Keywords array only when that end tag is reached. Both constructors
 * first set a blank Geometory and shortcut, so a loaded button without those elements keeps the
 * blanks.
 */
using System.Xml;
using System.Collections.Generic;
using System;
using MELVOBEX.Model;

namespace MELVOBEX.Model
{
    /**
     * コマンドを実行するパネルボタンを表すクラス
     **/
    public class CommandButton : PanelButton
    {
        /// <summary>
        /// 各パネルボタンが実行するコマンド文字列
        /// </summary>
        private String _command;

        /// <summary>
        /// このドキュメント全体を表すXMLドキュメントフラグメント名
        /// </summary>
        static private char[] TAG_MAIN = "PanelButton".ToCharArray();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandButton(XmlReader reader)
        {
            // init must run before Load, since Load replaces Geometory and the shortcut only when
            // their elements are present.
            this.init();

            this.Load(reader);
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CommandButton()
        {
            this.init();
        }

        public String command { get { return this._command; } set { this._command = value; } }

        /// <summary>
        /// 対象オブジェクトのノードの出力を行う。
        /// </summary>
        /// <param name="writer">書き込みストリーム</param>
        /// <returns>書き込みが成功したかどうか</returns>
        public new bool Save(XmlTextWriter writer)
        {
            // The outer element is named PanelButton, not CommandButton, and both Check and Load
            // look for that same name.
            writer.WriteStartElement(new String(TAG_MAIN));

            // オブジェクトごとに保存処理を記述
            writer.WriteStartElement("Command");
            writer.WriteString(this.command);
            writer.WriteEndElement();

            // Geometory writes its own element, holding x, y, width and height as one
            // comma-separated string.
            this.geometory.Save(writer);

            writer.WriteStartElement("Label");
            writer.WriteString(this.label);
            writer.WriteEndElement();

            writer.WriteStartElement("Shortcut");
            // The shortcut is stored as its ToString text; on load that text is passed to
            // CShortcutKeyConfig.translate.
            writer.WriteString(this.ShortcutKey.ToString());
            writer.WriteEndElement();

            // A null Keywords array writes no Keyword elements. Otherwise one element is written
            // per entry, in array order.
            if (this.Keywords != null)
            {
                foreach (String keyword in this.Keywords)
                {
                    writer.WriteStartElement("Keyword");
                    writer.WriteString(keyword);
                    writer.WriteEndElement();
                }
            }

            // オブジェクトの保存処理の終端対象の終了
            writer.WriteFullEndElement();
            // Always reports true; any exception from the writer propagates to the caller.
            return true;
        }

        /// <summary>
        /// 対象オブジェクトのノードの読込を行う。
        /// </summary>
        /// <param name="reader">読み込みストリーム</param>
        /// <returns>読込が成功したかどうか</returns>
        public new bool Load(XmlReader reader)
        {
            /**
             * <Command>
             *  <Geometory>
             *   <Position>390,286</Position>
             *   <Size>126,45</Size>
             *  </Geometory>
             * <Label>Label</Label>
             * <Shortcut>R|CONTROL, D1</Shortcut>
             * <Keyword>driver</Keyword>
             * ...
             * </Command>
             */
            bool result = false;
            List<String> keywordList = null;
            // A content read leaves the reader on the next node, which is looked at before
            // another Read.
            bool consumed;

            // Keywords are gathered here and copied into the array only when the end tag is
            // reached.
            keywordList = new List<String>();

            do
            {
                consumed = false;
                // Example: for a PanelButton holding a Command "ls" and a Label "A", the start tag
                // matches nothing and Read moves on. Each content read lands on the next sibling,
                // which is handled without another Read. The PanelButton end tag then returns
                // true.
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:

                        if (reader.Name == "Command")
                        {
                            this.command = reader.ReadElementContentAsString();
                            consumed = true;
                        }
                        else if (Geometory.Check(reader))
                        {
                            // The Geometory reader consumes the whole element, including its end
                            // tag, so no EndElement for it reaches this loop.
                            this.geometory = new Geometory(reader);
                            consumed = true;
                        }
                        else if (reader.Name == "Label")
                        {
                            this.label = reader.ReadElementContentAsString();
                            consumed = true;
                        }
                        else if (reader.Name == "Shortcut")
                        {
                            ShortcutKey = CShortcutKeyConfig.translate(reader.ReadElementContentAsString());
                            consumed = true;
                        }
                        else if (reader.Name == "Keyword")
                        {
                            keywordList.Add(reader.ReadElementContentAsString());
                            consumed = true;
                        }

                        break;
                    // Check compares only the name, so here it fires on the PanelButton end tag.
                    case XmlNodeType.EndElement:
                        // パネル終了要素で抜ける
                        if (CommandButton.Check(reader))
                        {
                            // 配列に詰め直し
                            if (0 < keywordList.Count)
                            {
                                // With no Keyword elements, the property is left as it was (null
                                // for a fresh button) rather than set to an empty array.
                                Keywords = new String[keywordList.Count];

                                for (int i = 0; i < Keywords.Length; ++i)
                                {
                                    Keywords[i] = keywordList[i];
                                }
                            }
                            result = true;
                            return result;
                        }
                        break;
                    default:
                        break;
                }
            }
            while (consumed || reader.Read());

            // Reached only when the reader runs out before the end tag. Fields read so far stay
            // set, but the gathered keywords are not stored.
            return result;
        }

        /// <summary>
        /// チェック
        /// </summary>
        /// <param name="reader">チェックするリーダー</param>
        /// <returns>適切なノードを指しているかどうか</returns>
        static public new bool Check(XmlReader reader)
        {
            // A name-only test, true on both the start and the end tag of PanelButton.
            return (reader.Name == new String(TAG_MAIN));
        }

        /// <summary>
        /// Label and Keywords are not set here and stay null until loaded or assigned.
        /// </summary>
        private void init()
        {
            this.geometory = new Geometory();
            this.ShortcutKey = new CShortcutKeyConfig();
        }
    }
}
