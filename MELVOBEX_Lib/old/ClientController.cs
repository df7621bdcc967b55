/*
 * Runs the client side: it connects through one NetworkRequester, keeps a most-recent-first
 * history of server addresses, and gives that same requester to every control object it creates.
 * At startup readInitializeConfig fills the history from the config document and, if the last
 * session ended connected, reconnects to the newest address and pulls the settings with Reload.
 * Fin writes the history and the current connected state back into the config file, and only then
 * closes the connection. Connection changes are announced through RaiseOnConnectionChange, and an
 * empty address means no connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.ComponentModel;
using MELVOBEX.Model;

namespace MELVOBEX
{
    /// <summary>
    /// クライアント側の動作を司る
    /// </summary>
    public class ClientController : Controller
    {
        /// <summary>
        /// サーバアドレスのヒストリ
        /// </summary>
        private AddressHistory m_addressHistory = new AddressHistory();
        /// <summary>
        /// 接続可能なサーバ一覧
        /// </summary>
        private BindingList<string> m_serverList = new BindingList<string>();

        /// <summary>
        /// 通信担当
        /// </summary>
        private NetworkRequester m_requester = new NetworkRequester();

        public ClientController()
        {
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        /// <returns>コントローラーを終了できたかどうか</returns>
        public override bool Fin()
        {
            // 設定を保存する
            string configFilePath = this.GetStdConfigFilePath();

            // A missing or malformed config or a failed save is only logged, so the connection is
            // still closed.
            try
            {
                // コンフィグファイルのXMLドキュメント
                XmlDocument doc;
                // 設定のルートノード
                XmlNode rootNode;

                // ファイルが存在している場合は、XMLドキュメントをロードしておく
                if (File.Exists(configFilePath))
                {
                    // An existing file is parsed through the base helper so that its other
                    // settings survive the rewrite. A missing file starts from an empty document.
                    doc = this.OpenXmlDocument(configFilePath);
                }
                else
                {
                    doc = new XmlDocument();
                }

                // ドキュメント内のRootノードが既に存在しているか。
                rootNode = doc.SelectSingleNode("MELVOBEX");
                // A document whose top element is not MELVOBEX is wiped and rebuilt, so unrelated
                // settings in that file are lost.
                if (rootNode == null)
                {
                    // rootノードが存在しない場合は作成する。
                    rootNode = doc.CreateElement("MELVOBEX");
                    if (doc.HasChildNodes)
                    {
                        // 他の場所に書いてあるかもしれないので消しておく
                        doc.RemoveAll();
                    }

                    // The new root becomes the only top element, which is why any earlier content
                    // had to be removed first: an XmlDocument holds just one document element.
                    doc.AppendChild(rootNode);
                }

                // もし接続先アドレスが書かれているノードがあれば削除しておく
                XmlNodeList validNodes = doc.SelectNodes("//ServerAddress");
                // Every ServerAddress anywhere in the document is dropped before the history is
                // written, so the file holds exactly the current list with nothing left over from
                // earlier saves.
                foreach (XmlNode validNode in validNodes)
                {
                    validNode.ParentNode.RemoveChild(validNode);
                }

                // Entries are written in history order, newest first. readInitializeConfig reads
                // them back in document order, so the first ServerAddress is the one it reconnects
                // to.
                foreach (string addr in m_addressHistory)
                {
                    XmlNode serverAddressElement = doc.CreateElement("ServerAddress");
                    serverAddressElement.InnerText = addr;
                    rootNode.AppendChild(serverAddressElement);
                }

                // 接続しているかどうかの情報をセットする
                {
                    // An existing Connected element is reused wherever it sits, so only one is
                    // kept. A new one is placed under the root.
                    XmlNode connectedNode = doc.SelectSingleNode("//Connected");

                    if (connectedNode == null)
                    {
                        connectedNode = doc.CreateElement("Connected");
                        rootNode.AppendChild(connectedNode);
                    }

                    // A bool formats as "True" or "False", the exact text readInitializeConfig
                    // compares against when it decides whether to reconnect.
                    connectedNode.InnerText = string.Format("{0}", IsOpen());
                }


                doc.Save(configFilePath);
            }
            catch (Exception e)
            {
                Debug.Print(e.ToString());
            }

            // Closing comes after the save so that the Connected value recorded above is the state
            // at exit. With the order reversed, False would always be stored and there would be no
            // reconnect on the next start.
            this.CloseConnection();
            return base.Fin();
        }

        /// <summary>
        /// リモートホストに接続する
        /// </summary>
        /// <param name="serverAddress">サーバアドレス</param>
        /// <returns>接続できたかどうか</returns>
        public bool ConnectTo(string serverAddress)
        {
            // The connect call's own result is not used. Success is judged afterwards from IsOpen,
            // and the address enters the history even when the connection fails.
            m_requester.Connect(serverAddress);

            if (m_addressHistory.Contains(serverAddress))
            {
                // すでにアドレスが登録されていたら並び替える
                m_addressHistory.RaiseListChangedEvents = false;
                // Events are off during the removal, so bound views get only the single insert
                // notification below. For example, history [B, A] becomes [A, B] when connecting
                // to A.
                m_addressHistory.Remove(serverAddress);
                m_addressHistory.RaiseListChangedEvents = true;
            }
            m_addressHistory.Insert(0, serverAddress);

            // 内部的に更新できたのでイベントを発生させる。
            RaiseOnConnectionChange(string.Format("{0}",serverAddress), 0);

            bool isOK;
            // The change event above fires with the address whether or not the connection opened;
            // this check is what tells the caller which it was.
            if (m_requester.IsOpen() == false)
            {
                isOK = false;
            }
            else
            {
                isOK = true;
            }

            return isOK;
        }

        public override void CloseConnection()
        {
            // ClearAll runs before the requester closes. The empty address sent in the event is
            // the same no-connection signal that readInitializeConfig raises.
            this.ClearAll();

            this.m_requester.CloseConnection();

            // どこからも切られたことになるのでイベントを発生させる
            RaiseOnConnectionChange("", 0);
        }


        public override bool SendLED()
        {
            this.m_requester.SendLED();
            // Always reports true; nothing from the requester's SendLED is reflected in the
            // result.
            return true;
        }

        public override bool Send(string strCommand)
        {
            // Passes the requester's own send result back unchanged.
            bool ret = m_requester.Send(strCommand);
            return ret;
        }

        public override bool IsOpen()
        {
            bool ret = this.m_requester.IsOpen();
            return ret;
        }

        /// <summary>
        /// 指定したRSTimerモデルに対応するCtrlTimerオブジェクトを作成して返す
        /// </summary>
        /// <param name="model">CtrlTimerの対象となるRSTimerオブジェクト</param>
        /// <returns>指定したモデルが対象の制御コントロール</returns>
        public override CtrlTimer GetCtrl(RSTimer model)
        {
            // Each call builds a new control. The status-text and timer-list callbacks are passed
            // as delegates bound to this controller, and the shared requester is what the control
            // sends through.
            CtrlTimer ctrl = new CtrlTimer(
                model,
                this.ChangeStatusText,
                this.UpdateTimerList,
                m_requester
            );

            return ctrl;
        }
        /// <summary>
        /// 指定したRSTaskモデルに対応するCtrlTaskオブジェクトを作成して返す
        /// </summary>
        /// <param name="model">CtrlTaskの対象となるRSTaskオブジェクト</param>
        /// <returns>指定したモデルが対象の制御コントロール</returns>
        public override CtrlTask GetCtrl(RSTask model)
        {
            CtrlTask ctrl = new CtrlTask(model, this.m_requester);
            return ctrl;
        }
        /// <summary>
        /// 指定したRSMacroモデルに対応するCtrlMacroオブジェクトを作成して返す
        /// </summary>
        /// <param name="model">CtrlMacroの対象となるRSMacroオブジェクト</param>
        /// <returns>指定したモデルが対象の制御コントロール</returns>
        public override CtrlMacro GetCtrl(RSMacro model)
        {
            CtrlMacro ctrl = new CtrlMacro(model, this.m_requester);
            return ctrl;
        }

        /// <summary>
        /// 指定したRSPanelモデルに対応するCtrlPanelオブジェクトを作成して返す
        /// </summary>
        /// <param name="model">CtrlPanelの対象となるRSPanelオブジェクト</param>
        /// <returns>指定したモデルが対象の制御コントロール</returns>
        public override CtrlPanel GetCtrl(RSPanel model)
        {
            // The panel control also receives this controller itself, unlike the task and macro
            // controls, which get only the requester.
            CtrlPanel ctrl = new CtrlPanel(model, this, this.m_requester);
            return ctrl;
        }

        /// <summary>
        /// 指定したインデックスのPanelViewのインスタンスを表示する
        /// </summary>
        /// <param name="idx">対象のインデックス</param>
        override public void ShowPanelView(int idx)
        {
            // An index outside 0 to Count-1 is ignored with no error; for example, -1 or Count
            // itself shows nothing.
            if (0 <= idx && idx < this.m_RSPanelSet.Count)
            {
                this.ShowView(this.m_RSPanelSet[idx], false);
            }
        }

        /// <summary>
        /// 指定したインデックスのMacroViewのインスタンスを表示する
        /// </summary>
        /// <param name="idx">対象のインデックス</param>
        override public void ShowMacroView(int idx)
        {
            // Same bounds rule as ShowPanelView: an index out of range does nothing.
            if (0 <= idx && idx < this.m_RSMacroSet.Count)
            {
                this.ShowView(this.m_RSMacroSet[idx], false);
            }
        }

        /**
         * リロードを指示する。
         */
        public bool Reload()
        {
            MemoryStream memoryStream = null;
            XmlDocument doc = null;

            // 設定をすべて消去する
            this.ClearAll();

            this.ChangeStatusText(4, "Reload...");

            // The whole list is buffered in memory because it is parsed twice: first as a document
            // to tell which format it uses, then again as a stream by the chosen importer.
            memoryStream = new MemoryStream();

            // A failed transfer returns false after ClearAll has already run, so whatever ClearAll
            // removed is not restored.
            if (!this.m_requester.Reload(memoryStream))
            {
                // リロード失敗
                return false;
            }

            doc = new XmlDocument();
            // With no resolver set, DTDs and external entities in the received data are not
            // fetched.
            doc.XmlResolver = null;
            try
            {
                doc.Load(memoryStream);
            }
            catch (XmlException e)
            {
                // A list that is cut off or not XML is a failed reload, like a failed transfer.
                Debug.Print(e.ToString());
                return false;
            }
            // Command->Nameと言うノードがあったら旧形式ファイルと判定する
            XmlNode node = doc.SelectSingleNode("//RSCommand/Command/Name");

            // An RSCommand element containing a Command element with a Name child, anywhere in the
            // document, marks the old layout. Every other document goes to ImportVer2.
            if (node != null)
            {
                // 旧形式ファイル
                memoryStream.Seek(0, SeekOrigin.Begin);
                // The stream must be rewound because doc.Load above has already read through it.
                // The new reader also gets no resolver, like the document.
                XmlTextReader reader = new XmlTextReader(memoryStream);
                reader.XmlResolver = null;
                this.Import_compatSaxComp(reader, false);
            }
            else
            {
                // 新形式ファイル
                memoryStream.Seek(0, SeekOrigin.Begin);
                XmlTextReader reader = new XmlTextReader(memoryStream);
                reader.XmlResolver = null;
                this.ImportVer2(reader);
            }

            this.ChangeStatusText(4, "Reload...done");
            return true;
        }

        /// <summary>
        /// 設定情報として保存されているサーバアドレスの履歴を返す
        /// </summary>
        /// <returns>サーバアドレスの履歴</returns>
        public AddressHistory GetAddressHistory()
        {
            return this.m_addressHistory;
        }


        /// <summary>
        /// 初期化情報の読み込みを行うためのメソッド。
        /// サブクラスでオーバーライドして使う。
        /// </summary>
        /// <param name="doc">RSTerm用設定ファイルのXMLドキュメント</param>
        /// <returns>初期化成功したかどうか</returns>
        override protected bool readInitializeConfig(XmlDocument doc)
        {
            // A null document is the only case that returns false. Every other path returns true,
            // even when no connection is made.
            if (doc == null)
            {
                return false;
            }

            // ServerAddressノードとConnectedノードを探す
            XmlNodeList serverAddressNodeList = doc.SelectNodes("//ServerAddress");
            XmlNode connectedNode = doc.SelectSingleNode("//Connected");

            bool connected = false;
            // A file written by Fin has both ServerAddress and Connected elements. Without a
            // Connected element, the Config/Initialize/Server layout below is tried instead. A
            // file with Connected but no ServerAddress still takes this branch, with an empty
            // list.
            if (serverAddressNodeList != null && connectedNode != null)
            {
                // ServerAddressのノードをHistに積み込んでいく
                string headServerAddress = null;
                for (int i = 0; i < serverAddressNodeList.Count; i++)
                {
                    // Addresses are appended in file order, without clearing the history or
                    // removing duplicates, so the newest stays at index 0 where ConnectTo put it.
                    this.m_addressHistory.Add(serverAddressNodeList.Item(i).InnerText);
                    if (i == 0)
                    {
                        // 一番最近のを見る。
                        headServerAddress = serverAddressNodeList.Item(i).InnerText;
                    }
                }

                // これまで接続してた場合は、一度目のトライをする。
                if (!string.IsNullOrEmpty(headServerAddress)
                    && connectedNode.InnerText == String.Format("{0}", true))
                {
                    // Reconnecting needs a non-empty first address and Connected text of exactly
                    // "True". Reload runs only if this connect succeeds.
                    connected = this.ConnectTo(headServerAddress);
                    if (connected)
                    {
                        this.Reload();
                    }
                }

                // 接続していない場合はイベントを発生させる。
                if (!connected)
                {
                    this.RaiseOnConnectionChange("", 0);
                }
            }
            else
            {
                // The path is relative to the document node, so it matches only when the root
                // element is Config.
                XmlNode remoteSettingNode = doc.SelectSingleNode("Config/Initialize/Server");
                // まず、Sereprが作られて設定が開かれたときに設定が読み込まれているかどうか
                if (remoteSettingNode != null)
                {
                    // インポートが成功したら終了
                    if (this.ConnectTo(remoteSettingNode.InnerText) == true)
                    {
                        // No empty-address event is raised here because ConnectTo has already
                        // announced the new address.
                        return true;
                    }
                    else
                    {
                        // 接続できなかった。ConnectTo has already put the address first in the history.
                        if (!this.m_addressHistory.Contains(remoteSettingNode.InnerText))
                            this.m_addressHistory.Add(remoteSettingNode.InnerText);
                    }
                }

                // 接続に失敗していた場合はイベントを発生させる。
                this.RaiseOnConnectionChange("", 0);
            }

            return true;
        }
    }
}
