/*
 * Holds a button's position and size as System.Drawing values, both zero until set, and is the
 * type PanelButton stores as its geometory. Check only compares the reader's current node name
 * with Geometory and does not advance the reader.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace MELVOBEX.Model.Val
{
    public class Geometory
    {
        public Geometory()
        {
        } //---------------------

        private Point m_pos;
        public Point Pos
        {
            set
            {
                m_pos = value;
            }
            get
            {
                return m_pos;
            }
        }

        private Size m_size;
        public Size Size
        {
            set
            {
                m_size = value;
            }
            get
            {
                return m_size;
            }
        }

        static String TAG_MAIN = "Geometory";
        public static bool Check(XmlReader reader)
        {
            return (reader.Name == TAG_MAIN);

        } //---------------------
    }
}
