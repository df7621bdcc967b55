/*
 * Client-side controller that keeps a history of server addresses, loads it from the configuration
 * in Init and writes it back in Fin, and replaces its whole model set with the one fetched from a
 * server in Reload. Every per-item controller it hands out shares one NetworkRequester, so timers,
 * tasks, macros and panels all send their requests through the same object. Send records the
 * address stored by the most recent Reload, so Reload has to run first for Send to have an address
 * to add.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Xml;
using MELVOBEX.Model;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
    public partial class ClientController : Controller
    {
        /// <summary>
        /// Set only by Reload, before its request is made, and kept even when that request fails.
        /// Send adds this value to the history.
        /// </summary>
        private String m_serverAddress;
        private AddressHistory m_addressHistory = new AddressHistory();
        private BindingList<String> m_serverList = new BindingList<String>();

        /// <summary>
        /// One instance is handed to every controller that GetCtrl creates.
        /// </summary>
        NetworkRequester m_requester = new NetworkRequester();

        public ClientController()
        {
        }

        public override bool Init(string configFilePath)
        {
            base.Init(configFilePath);
            // Runs after base.Init has loaded the file and reads every ServerAddress element at
            // any depth, so addresses are restored in document order.
            XmlNodeList addressNodes = conf.GetDoc().SelectNodes("//ServerAddress");
            if (0 < addressNodes.Count)
            {
                for (int idx = 0; idx < addressNodes.Count; ++ idx)
                {
                    m_addressHistory.Add(addressNodes.Item(idx).InnerText);
                }
            }
            return true;
        }

        /// <summary>
        /// If there is no MELVOBEX root element, the whole document is emptied and a fresh root is
        /// created, so any other settings are lost. Every ServerAddress node anywhere in the
        /// document is then replaced by the current history under the root.
        /// </summary>
        public override bool Fin()
        {
            try
            {
                XmlDocument doc = conf.GetDoc();
                XmlNode rootNode = doc.SelectSingleNode("MELVOBEX");
                if (rootNode == null)
                {
                    rootNode = doc.CreateElement("MELVOBEX");
                    if (doc.HasChildNodes)
                    {
                        doc.RemoveAll();
                    }
                    doc.AppendChild(rootNode);
                }

                // Existing ServerAddress nodes are removed wherever they sit before the history is
                // written, so repeated saves don't pile up copies of the same addresses.
                XmlNodeList addressNodes = doc.SelectNodes("//ServerAddress");
                foreach (XmlNode node in addressNodes)
                {
                    node.ParentNode.RemoveChild(node);
                }
                foreach (string address in m_addressHistory)
                {
                    XmlNode addressNode = doc.CreateElement("ServerAddress");
                    addressNode.InnerText = address;
                    rootNode.AppendChild(addressNode);
                }
                conf.Save(null);
            }
            catch (FileNotFoundException e)
            {
                System.Diagnostics.Debug.Print(e.ToString());
            }
            // Only FileNotFoundException is caught, so the base Fin still runs when the file is
            // missing.
            return base.Fin();
        }

        public override void CloseConnection()
        {
            // NOP
        }

        public bool Send(MELVOBEX.Model.Val.Command cmd)
        {
            // The address is recorded only when the request gives back a non-null result. The
            // method reports true either way.
            if (CreateWebRequest(cmd) != null)
            {
                m_addressHistory.Add(m_serverAddress);
            }
            return true;
        }

        public override CtrlTimer GetCtrl(MELVOBEX.Model.Val.Timer model)
        {
            // The timer controller also gets status-text and timer-list callbacks, so a running
            // timer can log through ChangeStatusText and raise OnUpdateTimerList.
            return new CtrlTimer(model, new ControlLogHandler(ChangeStatusText), new OnUpdateTimerListHandler(UpdateTimerList), m_requester);
        }
        public override CtrlTask GetCtrl(MELVOBEX.Model.Val.Task model)
        {
            return new CtrlTask(model, m_requester);
        }
        public override CtrlMacro GetCtrl(MELVOBEX.Model.Val.Macro model)
        {
            return new CtrlMacro(model, m_requester);
        }
        public override CtrlPanel GetCtrl(MELVOBEX.Model.Val.Panel model)
        {
            return new CtrlPanel(model, this, m_requester);
        }

        public override void ShowPanelView(int idx)
        {
            // An out-of-range index is ignored. Views opened here are read-only because editable
            // is passed as false.
            if (0 <= idx && idx < modelSet.panel.Count)
            {
                ShowView(modelSet.panel[idx], false);
            }
        }
        public override void ShowMacroView(int idx)
        {
            if (0 <= idx && idx < modelSet.macro.Count)
            {
                ShowView(modelSet.macro[idx], false);
            }
        }

        public bool Reload(String serverAddress)
        {
            // Level 4 messages reach the status handler only when the configured LogLevel is 4 or
            // more, so the default of 2 hides them. Because 4 is at least 3, they are also printed
            // to debug output.
            ChangeStatusText(4, "Reload...");
            m_serverAddress = serverAddress;
            object ret = CreateWebRequest(modelSet);
            if (ret != null)
            {
                // A non-null result replaces the entire model set. The address goes into the
                // history only after this succeeds.
                modelSet = (ModelSet)ret;
                m_addressHistory.Add(serverAddress);
                ChangeStatusText(4, "Reload...done");
                return true;
            }
            else
            {
                ChangeStatusText(4, "Reload...failed");
                return false;
            }
        }

        public AddressHistory GetAddressHistory()
        {
            // Returns the field itself, so callers see later additions and share the same object.
            return m_addressHistory;
        }
    }
}
