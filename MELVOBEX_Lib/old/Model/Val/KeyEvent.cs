/*
 * Models a keyboard command: a list of shortcut key configurations, the window class and title it
 * targets, and a flag for whether the title is used.
 */
using System;
using System.Collections.Generic;

namespace MELVOBEX.Model.Val
{
    /// <summary>
    /// キーイベント
    /// </summary>
    public class KeyEvent : Command
    {
        /// <summary>
        /// Keys starts as an empty list, so items can be added without a null check.
        /// </summary>
        public KeyEvent()
        {
            Type = "Keyboard Event";
            Keys = new List<CShortcutKeyConfig>();
        }

        /// <summary>
        /// A Name of "Copy" displays as "[Copy]".
        /// </summary>
        public override string ToString()
        {
            return "[" + Name + "]";
        }

        public List<CShortcutKeyConfig> Keys { get; set; }

        /// <summary>
        /// ウィンドウクラス名
        /// </summary>
        public string WindowClass
        {
            get;
            set;
        }

        /// <summary>
        /// ウィンドウタイトル名
        /// </summary>
        public string WindowTitle
        {
            get;
            set;
        }

        /// <summary>
        /// タイトル使用するか
        /// </summary>
        public bool UseTitle
        {
            get;
            set;
        }
    }
}
