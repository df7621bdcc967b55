/*
 * Command types that start an external program. ExtApp carries a program path and an argument
 * string. MagicPacket is an ExtApp preset to MagicPacket.exe with an empty argument, plus a host
 * string. ToString gives the name in square brackets, which FormPanel uses as the text of buttons
 * dropped from a command set.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using MELVOBEX.Model;

namespace MELVOBEX.Model.Val
{
    public class ExtApp : Command
    {
        public ExtApp()
        {
            this.Type = "External Application";
        }

        public override string ToString()
        {
            return "[" + this.Name + "]";
        }

        private string path;
        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        private string arg;
        public string Arg
        {
            get { return arg; }
            set { arg = value; }
        }
    }

    public class MagicPacket : ExtApp
    {
        public MagicPacket()
        {
            this.Type = "Magic Packet";
            this.Path = "MagicPacket.exe";
            this.Arg = "";
        }

        public override string ToString()
        {
            return "[" + this.Name + "]";
        }

        private string host;
        public string Host
        {
            get { return host; }
            set { host = value; }
        }
    }
}
