using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELVOBEX.Model.Val;
using static MELVOBEX.Library.User32;

namespace MELVOBEX
{
    /// <summary>
    /// キーイベント送信クラス
    /// </summary>
    public static class CtrlKeyEvent
    {
        /// <summary>
        /// Brings the target window to the front and presses each key with its modifiers; false
        /// when no window has that class (and title, when UseTitle).
        /// </summary>
        public static bool Execute(KeyEvent keyEvent)
        {
            IntPtr hWnd = FindWindow(keyEvent.WindowClass, keyEvent.UseTitle ? keyEvent.WindowTitle : null);
            if (hWnd == IntPtr.Zero)
            {
                return false;
            }
            SetForegroundWindow(hWnd);
            foreach (CShortcutKeyConfig key in keyEvent.Keys)
            {
                Keys keys = key;
                List<Keys> strokes = new List<Keys>();
                if ((keys & Keys.Control) != 0) strokes.Add(Keys.ControlKey);
                if ((keys & Keys.Shift) != 0) strokes.Add(Keys.ShiftKey);
                if ((keys & Keys.Alt) != 0) strokes.Add(Keys.Menu);
                strokes.Add(keys & Keys.KeyCode);
                foreach (Keys stroke in strokes)
                {
                    keybd_event((byte)stroke, 0, 0, UIntPtr.Zero);
                }
                strokes.Reverse();
                foreach (Keys stroke in strokes)
                {
                    keybd_event((byte)stroke, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
                }
            }
            return true;
        }
    }
}
