/*
 * Base class for the buttons placed on a panel: it holds the geometry, label, shortcut key and
 * keyword array shared by CommandButton and MacroButton. The constructor sets nothing, so
 * geometory, ShortcutKey and Keywords stay null until assigned.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace MELVOBEX.Model.Val
{
    public class PanelButton
    {
        public PanelButton()
        {
        }

        private Geometory m_geometory;
        public Geometory geometory
        {
            set
            {
                m_geometory = value;
            }
            get
            {
                return m_geometory;
            }
        }

        private string m_label;
        public string label
        {
            set
            {
                m_label = value;
            }
            get { return m_label; }
        }

        private CShortcutKeyConfig m_shortcutKey;
        public CShortcutKeyConfig ShortcutKey
        {
            set
            {
                m_shortcutKey = value;
            }
            get
            { return m_shortcutKey; }
        }

        private string[] m_keywords;
        public string[] Keywords
        {
            set
            {
                m_keywords = value;
            }
            get
            { return m_keywords; }
        }

        /// <summary>
        /// Run-time IntPtr handle, left out of XML and data-contract output by the two ignore
        /// attributes, so it is zero on a freshly loaded button.
        /// </summary>
        private IntPtr m_handle;
        [XmlIgnore]
        [IgnoreDataMember]
        public IntPtr handle
        {
            set
            {
                m_handle = value;
            }
            get { return m_handle; }
        }
    }
}
