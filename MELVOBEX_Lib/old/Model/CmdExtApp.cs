/*
 * A command holding a path and an argument as plain settable strings. Its ToString wraps the
 * inherited Name in square brackets, so a command named Open displays as [Open].
 */
using System;

namespace MELVOBEX.Model
{
    public class CmdExtApp : Command
    {
        /// <summary>
        /// コマンド情報を文字列表現として使用したい際のメソッド。
        /// このメソッドをオーバーライドして、文字列表現を作成する処理を書いてください
        /// </summary>
        /// <returns>コマンドの文字列表現</returns>
        public override String ToString() { return "[" + this.Name + "]"; }

        private string m_Path;
        public string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }
        private string m_Arg;
        public string Arg
        {
            get { return m_Arg; }
            set { m_Arg = value; }
        }

        public CmdExtApp()
        {
        }
    }
}
