/*
 * Shared data for panel buttons: position and size, label, shortcut key, keyword strings and a
 * window handle, all held in plain properties with no checks. Nothing is set here, so each field
 * starts null or zero until a subclass or caller assigns it.
 */
using System;
using System.Xml.Serialization;

namespace MELVOBEX.Model
{
    /// <summary>
    /// パネルの各ボタンを示すオブジェクト
    /// </summary>
    public class PanelButton
    {
        /// <summary>
        /// ボタンの位置情報・ボタンサイズ
        /// </summary>
        private Geometory m_geometory;
        /// <summary>
        /// ボタンの名称
        /// </summary>
        private String m_label;
        /// <summary>
        /// ボタンに紐付いたショートカットキー
        /// </summary>
        private CShortcutKeyConfig m_ShortcutKey;
        /// <summary>
        /// 検索キーワード（略称とか）。サーバで処理を行うとき以外は無視する
        /// </summary>
        private String[] m_Keywords;
        /// <summary>
        /// 自身が配置されているPanelのウィンドウハンドル
        /// </summary>
        private IntPtr m_handle;

        public Geometory geometory { get { return this.m_geometory; } set { this.m_geometory = value; } }
        public String label { get { return this.m_label; } set { this.m_label = value; } }
        public CShortcutKeyConfig ShortcutKey { get { return this.m_ShortcutKey; } set { this.m_ShortcutKey = value; } }
        public String[] Keywords
        {
            get { return this.m_Keywords; }
            set { this.m_Keywords = value; }
        }

        /// <summary>
        /// XmlIgnore leaves the handle out whenever this type goes through XmlSerializer.
        /// </summary>
        [XmlIgnore()]
        public IntPtr handle { get { return this.m_handle; } set { this.m_handle = value; } }
    }
}
