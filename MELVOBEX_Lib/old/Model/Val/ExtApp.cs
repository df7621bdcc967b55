/*
 * A Command whose Type label is External Application and that adds a program Path and an argument
 * string Arg, both null until set; ToString wraps Name in brackets, so a command named Notepad
 * shows as [Notepad].
 */
using System;

namespace MELVOBEX.Model.Val
{
    public class ExtApp : Command
    {
        public ExtApp()
        {
            Type = "External Application";
        }

        public override string ToString()
        {
            return "["+Name+"]";
        } //---------------------

        private string m_path;
        public string Path
        {
            set
            {
                m_path = value;
            }
            get
            {
                return m_path;
            }
        }

        private string m_arg;
        public string Arg
        {
            set
            {
                m_arg = value;
            }
            get
            {
                return m_arg;
            }
        }
    }
}
