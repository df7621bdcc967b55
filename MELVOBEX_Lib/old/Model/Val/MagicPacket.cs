/*
 * An ExtApp preset with Type Magic Packet, Path MagicPacket.exe and an empty Arg, adding a Host
 * string; ToString repeats ExtApp's bracketed Name form.
 */
using System;
using System.Xml.Serialization;

namespace MELVOBEX.Model.Val
{
    public class MagicPacket : ExtApp
    {
        public MagicPacket()
        {
            Type = "Magic Packet";
            Path = "MagicPacket.exe";
            Arg = "";
        }

        public override string ToString()
        {
            return "["+Name+"]";
        } //---------------------

        private string m_host;
        public string Host
        {
            get {
                return m_host;
            }
            set {
                m_host = value;
            }
        }
    }
}
