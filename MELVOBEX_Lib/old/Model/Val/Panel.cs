/*
 * Describes one panel: its name, scale, the CommandButton and MacroButton lists, and the window
 * size, location and static flag. The constructor fills every setting through init, so a new panel
 * is usable at once with empty lists, and properties that are never set keep those defaults.
 * Handle is kept only in memory, and Check lets reading code recognise a Panel element by name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace MELVOBEX.Model.Val
{
    public class Panel
    {
        string m_name;
        int m_scale;
        List<CommandButton> m_commands;
        List<MacroButton> m_macros;
        Size m_windowSize;
        Point m_windowLocation;
        bool m_windowStatic;

        public Panel()
        {
            init();
        }

        public string Name {
            set { m_name = value; }
            get { return m_name; }
        }
        public int Scale {
            set {
                m_scale = value;
            }
            get {
                return m_scale;
            }
        }

        public List<CommandButton> Commands {
            set {
                m_commands = value;
            }
            get {
                return m_commands;
            }
        }
        public List<MacroButton> Macros {
            set {
                m_macros = value;
            }
            get {
                return m_macros;
            }
        }

        public Size WindowSize
        {
            set
            {
                m_windowSize = value;
            }
            get
            {
                return m_windowSize;
            }
        }
        public Point WindowLocation
        {
            set
            {
                m_windowLocation = value;
            }
            get
            {
                return m_windowLocation;
            }
        }
        public bool WindowStatic
        {
            set
            {
                m_windowStatic = value;
            }
            get
            {
                return m_windowStatic;
            }
        }
        
        /// <summary>
        /// Boxed value kept only while running; the two ignore attributes keep it out of XML and
        /// data-contract output.
        /// </summary>
        private ValueType m_Handle;
        [XmlIgnore]
        [IgnoreDataMember]
        public ValueType Handle
        {
            set
            {
                m_Handle = value;
            }
            get { return m_Handle; }
        }

        /// <summary>
        /// Defaults: scale 23, a 400 by 300 window at location (0,0), not static, and empty button
        /// lists; the lists are created here, so Commands and Macros are never null unless a caller
        /// sets them to null.
        /// </summary>
        private void init()
        {
            this.Scale = 23;
            this.WindowSize = new Size(400, 300);
            this.WindowLocation = new Point(0,0);
            this.WindowStatic = false;
            this.Commands = new List<CommandButton>();
            this.Macros = new List<MacroButton>();
        } //---------------------

        public override string ToString()
        {
            return Name;
        }

        static String TAG_MAIN = "Panel";
        public static bool Check(XmlReader reader)
        {
            return (reader.Name == TAG_MAIN);

        } //---------------------
    }
}
