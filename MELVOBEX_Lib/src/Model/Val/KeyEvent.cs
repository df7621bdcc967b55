/*
 * Describes a keyboard-event command: a list of shortcut keys together with a target window class,
 * a window title and a UseTitle flag. It only stores data; the constructor sets the inherited Type
 * to "Keyboard Event", and ToString shows the Name in brackets.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using MELVOBEX;
using MELVOBEX.Win32;

namespace MELVOBEX.Model.Val
{
    public class KeyEvent : Command {
        private List<CShortcutKeyConfig>    m_keys;
        private string                      m_windowClass;
        private string                      m_windowTitle;
        private bool                        m_useTitle;

        public KeyEvent() {
            Type   = "Keyboard Event";
            // Keys starts as an empty list, not null, though the setter accepts any list including
            // null.
            m_keys = new List<CShortcutKeyConfig>();
        }
        public override string ToString() {
            // A command named "Copy" shows as "[Copy]".
            return $"[{Name}]";
        }
        public List<CShortcutKeyConfig> Keys {
            get {
                return m_keys;
            }
            set {
                m_keys = value;
            }
        }
        public string WindowClass {
            get {
                return m_windowClass;
            }
            set {
                m_windowClass = value;
            }
        }
        public string WindowTitle {
            get {
                return m_windowTitle;
            }
            set {
                m_windowTitle = value;
            }
        }
        public bool UseTitle {
            get {
                return m_useTitle;
            }
            set {
                m_useTitle = value;
            }
        }
    }
}
