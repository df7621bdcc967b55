/*
 * A panel button that names a macro to run. The constructor gives it a blank Geometory and
 * shortcut, and unlike CommandButton it has no XML reading or writing of its own.
 */
using MELVOBEX.Model;
using System;

namespace MELVOBEX.Model
{
    /// <summary>
    /// パネル上に配置された、マクロを実行するボタンに対する情報を表現するクラス。
    /// </summary>
    public class MacroButton : PanelButton
    {
        /// <summary>
        /// マクロボタンが実行するマクロの名前
        /// </summary>
        private string m_macroName;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public MacroButton() 
        {
            geometory = new Geometory();
            this.ShortcutKey = new CShortcutKeyConfig();
        }

        public String macroName
        {
            get { return this.m_macroName;}
            set { this.m_macroName = value; }
        }
    }
}
