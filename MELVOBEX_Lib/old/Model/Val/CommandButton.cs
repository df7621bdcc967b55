/*
 * A panel button that also holds a command string; Check lets XML reading code test whether the
 * reader sits on a CommandButton element by its name, prefix included, without moving the reader.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace MELVOBEX.Model.Val
{
    public class CommandButton : PanelButton
    {
        private string m_command;

        public string command {
            set {
                m_command = value;
            }
            get { return m_command; }
        }

        void init()
        {
            geometory = new Geometory();
            ShortcutKey = new CShortcutKeyConfig();
        } //---------------------

        static String TAG_MAIN = "CommandButton";
        public static bool Check(XmlReader reader)
        {
            return (reader.Name == TAG_MAIN);

        } //---------------------
    }
}
