/*
 * A command describing keystrokes to deliver to a window: a list of key settings, the target
 * window's class name and title, and UseTitle as a flag. The constructor gives Keys an empty list
 * so it starts non-null, but the setter accepts any list, including null. ToString wraps the name
 * in brackets, as CmdExtApp does.
 */
using System;
using System.Collections.Generic;

namespace MELVOBEX.Model
{
    /// <summary>
    /// キー投入する用のコマンド
    /// </summary>
    public class CmdKeyEvent : Command
    {
        /// <summary>
        /// コマンド情報を文字列表現として使用したい際のメソッド。
        /// このメソッドをオーバーライドして、文字列表現を作成する処理を書いてください
        /// </summary>
        /// <returns>コマンドの文字列表現</returns>
        public override String ToString() { return "[" + this.Name + "]"; }

        /// <summary>
        /// キー操作情報
        /// </summary>
        private List<CShortcutKeyConfig> m_Keys;
        /// <summary>
        /// 投入先となるウィンドウのクラス名
        /// </summary>
        private string m_WindowClass;
        /// <summary>
        /// 投入先となるウィンドウの名前
        /// </summary>
        private string m_WindowTitle;
        /// <summary>
        /// ウィンドウを判別する際にタイトルを使用するかどうか
        /// </summary>
        private bool m_UseTitle;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CmdKeyEvent() { this.Keys = new List<CShortcutKeyConfig>(); }

        /// <summary>
        /// Returns the stored list itself, so adding to it changes this command's keys directly.
        /// </summary>
        public List<CShortcutKeyConfig> Keys
        {
            get { return this.m_Keys; }
            set { this.m_Keys = value; }
        }
        public string WindowClass
        {
            get { return this.m_WindowClass; }
            set { this.m_WindowClass = value; }
        }
        public string WindowTitle
        {
            get { return this.m_WindowTitle; }
            set { this.m_WindowTitle = value; }
        }
        public bool UseTitle
        {
            get { return this.m_UseTitle; }
            set { this.m_UseTitle = value; }
        }
    }
}
