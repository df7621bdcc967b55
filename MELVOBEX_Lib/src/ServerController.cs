/*
 * Runs a singleton controller that owns the infrared unit, the loaded model set and a TCP command
 * server. Init starts the listener thread and then loads the configuration into the model set; Fin
 * stops the listener, cancels infrared receive, aborts timers and saves the model back.
 * ServerListen polls for connections and gives each accepted client a ClientProcessor with its own
 * reader thread, which raises OnClientRequest once per received line. ProcessNetworkRequest takes
 * a client index and one such line, then either replies to that client through
 * ClientProcessor.Send or runs a command or macro. Shutdown is cooperative: StopNetworkServer sets
 * volatile flags that the listener and client loops check between polls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Xml;
using Val = MELVOBEX.Model.Val;

namespace MELVOBEX
{
    public class ServerController : Controller
    {
        /// <summary>
        /// Private so GetInstance is the only way to get an instance; the two intervals are polling
        /// periods in milliseconds for the listener loop and the per-client read loop.
        /// </summary>
        private ServerController()
        {
            endOfServerListen = false;
            ctrlInfrared = new CtrlInfrared();
            m_handlerClientRequest = null;
            m_handlerChangeStatusText = null;
            m_handlerChangeInfraredStatus = null;
            m_clientProcessors = new List<ClientProcessor>();
            INTERVAL_CHECK_NEW_CONNECTION = 300;        // msec
            INTERVAL_CHECK_COMMAND = 100;   // msec
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static ServerController GetInstance()
        {
            if (theInstance != null) return theInstance;

            theInstance = new ServerController();
            return theInstance;
        }

        public enum Mode
        {
            Application = 0,
            Service
        }

        /// <summary>
        /// Must be called before Init, because Init and Send branch on the mode; if it is never
        /// called the field keeps its default, Application.
        /// </summary>
        public void SetMode(Mode m)
        {
            mode = m;
        }

        #region override Controller
        /// <summary>
        /// Any failing step returns false at once, so on a base failure neither the server nor the
        /// model set is set up.
        /// </summary>
        public override bool Init(string configFilePath)
        {
            bool fSts;

            fSts = base.Init(configFilePath);
            if (fSts != true) return false;

            if (mode == Mode.Service)
            {
                fSts = StartNetworkServer();
                if (fSts != true) return false;
            }
            else
            {
                // In Application mode the listener is only started when the service is not
                // running; otherwise m_acceptConnection stays null and IsServer returns false.
                if (!IsServiceRunning())
                {
                    fSts = StartNetworkServer();
                    if (fSts != true) return false;
                }
                else
                {
                    // do nothing in thie mode
                }
            }

            // The model set is filled after the listener thread has started, so a client
            // connecting early may see an empty command list.
            fSts = conf.Deserialize(modelSet);
            if (fSts != true) return false;

            return true;
        }

        /// <summary>
        /// The order matters: the listener is joined first so no new client arrives while the model
        /// is being written. An early false skips the later steps, including the save and base.Fin.
        /// </summary>
        public override bool Fin()
        {
            bool fSts = true;

            fSts = StopNetworkServer();
            if (fSts != true) return false;

            fSts = ctrlInfrared.CancelReceive();
            if (fSts != true) return false;

            // Each timer's control is aborted before serialization, so no timer callback runs
            // during the save.
            foreach (Val.Timer m in modelSet.timer)
            {
                CtrlTimer.Abort(m);
            }

            fSts = conf.Serialize(modelSet);
            if (fSts != true) return false;

            conf.Save(null);

            return base.Fin();
        }

        #region Controller.GetCtrl(model)
        /// <summary>
        /// The timer control is given this controller's status-text and timer-list callbacks, so
        /// timer events report back through this controller.
        /// </summary>
        public override CtrlTimer GetCtrl(Val.Timer model)
        {
            return new CtrlTimer(
                model,
                ChangeStatusText,
                UpdateTimerList
                );
        }

        /// <summary>
        /// Unlike the timer control, task, macro and panel controls get no callbacks; only the
        /// panel control gets a reference to this controller.
        /// </summary>
        public override CtrlTask GetCtrl(Val.Task model)
        {
            return new CtrlTask(model);
        }

        public override CtrlMacro GetCtrl(Val.Macro model)
        {
            return new CtrlMacro(model);
        }

        public override CtrlPanel GetCtrl(Val.Panel model)
        {
            return new CtrlPanel(model, this);
        }
        #endregion

        #region ShowView
        /// <summary>
        /// An index below zero or at or beyond the panel count is ignored without any message.
        /// </summary>
        public override void ShowPanelView(int idx)
        {
            if (0 <= idx)
            {
                if (idx < modelSet.panel.Count)
                {
                    ShowView(modelSet.panel[idx], true);
                }
            }
        }

        /// <summary>
        /// Same bounds rule as ShowPanelView, applied to the macro list.
        /// </summary>
        public override void ShowMacroView(int idx)
        {
            if (0 <= idx)
            {
                if (idx < modelSet.macro.Count)
                {
                    ShowView(modelSet.macro[idx], true);
                }
            }
        }
        #endregion
        #endregion

        #region handle configure xml
        public bool Import(string fileName)
        {
            return ImportXml(File.ReadAllText(fileName));
        }

        /// <summary>
        /// The XML string goes through a StreamWriter into a memory stream before
        /// modelSet.Deserialize reads it. Duplicate names are renamed by CheckDuplicatedNames and
        /// reported in a message box, and the method returns true whatever Deserialize did.
        /// </summary>
        public bool ImportXml(string xmlString)
        {
            MemoryStream memoryStream = new MemoryStream();
            StreamWriter sw = new StreamWriter(memoryStream);
            sw.Write(xmlString);
            sw.Flush();

            modelSet.Deserialize(memoryStream);

            if (CheckDuplicatedNames())
            {
                System.Windows.Forms.MessageBox.Show("Detect duplicated item name(s). Renamed automatically.");
            }

            return true;
        }

        /// <summary>
        /// Writes the current model into the configuration document first, so the file holds the
        /// live state; a failed serialization returns false before any file is written.
        /// </summary>
        public bool Export(string fileName)
        {
            Debug.WriteLine("FileName:" + fileName);
            if (!conf.Serialize(modelSet))
            {
                return false;
            }
            return conf.Save(fileName);
        }
        #endregion

        #region receive/cancel
        /// <summary>
        /// ReceivePrepare must succeed before the worker thread starts; the thread then blocks
        /// inside Receive until data arrives or ReceiveCancel is called.
        /// </summary>
        public bool ReceiveStart(Val.Infrared model)
        {
            bool fSts;

            fSts = ctrlInfrared.ReceivePrepare(model);
            if (fSts != true) return fSts;

            m_receiveWorker = new Thread(Receive);
            m_receiveWorker.Name = "ServerController::Receive";
            m_receiveWorker.Start();

            return true;
        }

        /// <summary>
        /// Cancels a pending receive started by ReceiveStart; Fin makes the same call on shutdown.
        /// </summary>
        public bool ReceiveCancel()
        {
            bool fSts;

            fSts = ctrlInfrared.CancelReceive();
            if (fSts != true) return false;

            return true;
        }
        #endregion

        #region command
        /// <summary>
        /// An empty name is generated from the current count. With 5 commands it tries "command_5";
        /// if that is taken it tries "command_5_0" up to "command_5_99", and if all 100 are taken
        /// it shows a message and returns false.
        /// </summary>
        public bool AddCommand(Val.Command command)
        {
            bool fSts;
            int idx;

            Model.CommandSet cmdSet = modelSet.command;

            // command name を生成する
            if (string.IsNullOrEmpty(command.Name))
            {
                string tmp = string.Format("command_{0}", cmdSet.Count);
                if (HasCommandName(tmp, -1))
                {
                    for (idx = 0; idx < 100; ++idx)
                    {
                        tmp = string.Format("command_{0}_{1}", cmdSet.Count, idx);
                        if (HasCommandName(tmp, -1) == false)
                        {
                            break;
                        }
                    }
                    // idx reaches 100 only when the loop finished without a break, that is, when
                    // every candidate was taken.
                    if (100 <= idx)
                    {
                        System.Windows.Forms.MessageBox.Show("Failed to assign command name");
                        return false;
                    }
                }

                command.Name = tmp;
            }

            // command の名前が重複したら fail
            fSts = HasCommandName(command.Name, -1);
            // The duplicate check also applies to names supplied by the caller, so an existing
            // name is rejected without a message.
            if (fSts == true)
            {
                return false;
            }

            cmdSet.Add(command);
            // The new command is the last item, so its index is Count - 1.
            RaiseOnCommandSelectionChange(cmdSet.Count - 1);

            return true;
        }
        #endregion

        #region handle command json

        /// <summary>
        /// The known-type list lets the serializer write the concrete Command subclasses held in
        /// the list. The stream is rewound so ClientProcessor.Send, which reads from the current
        /// position, starts at the beginning.
        /// </summary>
        public MemoryStream GetCommandListJson()
        {
            MemoryStream memoryStream = new MemoryStream();

            List<Type> knownTypeList = new List<Type>();
            knownTypeList.Add(typeof(Val.Infrared));
            knownTypeList.Add(typeof(Val.ExtApp));
            knownTypeList.Add(typeof(Val.MagicPacket));
            knownTypeList.Add(typeof(Val.KeyEvent));
            DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(modelSet.command.GetType(), knownTypeList);
            if (dataContractJsonSerializer != null)
            {
                dataContractJsonSerializer.WriteObject(memoryStream, modelSet.command);
            }

            memoryStream.Seek(0, SeekOrigin.Begin);

            return memoryStream;
        }

        /// <summary>
        /// Serializes the panel list the same way; IntPtr is listed as a known type so that members
        /// of that type can be written.
        /// </summary>
        public MemoryStream GetPanelListJson()
        {
            MemoryStream memoryStream = new MemoryStream();

            List<Type> knownTypeList = new List<Type>();
            knownTypeList.Add(typeof(Val.Panel));
            knownTypeList.Add(typeof(IntPtr));
            DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(modelSet.panel.GetType(), knownTypeList);

            if (dataContractJsonSerializer != null)
            {
                dataContractJsonSerializer.WriteObject(memoryStream, modelSet.panel);
            }

            memoryStream.Seek(0, SeekOrigin.Begin);

            return memoryStream;
        }

        /// <summary>
        /// Uses the same known types as the panel list, including Val.Panel, to serialize the macro
        /// list.
        /// </summary>
        public MemoryStream GetMacroListJson()
        {
            MemoryStream memoryStream = new MemoryStream();

            List<Type> knownTypeList = new List<Type>();
            knownTypeList.Add(typeof(Val.Panel));
            knownTypeList.Add(typeof(IntPtr));
            DataContractJsonSerializer dataContractJsonSerializer = new DataContractJsonSerializer(modelSet.macro.GetType(), knownTypeList);

            if (dataContractJsonSerializer != null)
            {
                dataContractJsonSerializer.WriteObject(memoryStream, modelSet.macro);
            }

            memoryStream.Seek(0, SeekOrigin.Begin);

            return memoryStream;
        }
        #endregion handle command json

        /// <summary>
        /// Tries three readings in order. The exact text "List" returns the JSON command list to
        /// the requesting client. A JSON Infrared object is sent by its Name. Anything else is
        /// parsed as comma-separated "type,arg..." fields.
        /// </summary>
        public bool ProcessNetworkRequest(int idxClient, string netReq)
        {
            MemoryStream memoryStream = new MemoryStream();
            StreamWriter sw = new StreamWriter(memoryStream);
            sw.Write(netReq);
            sw.Flush();

            DataContractJsonSerializer jsonSerializer;
            Val.Infrared infrared = null;

            MemoryStream memorySend = null;

            try
            {
                // IR命令リスト取得
                if (netReq == "List")
                {
                    // Only the processor whose index matches idxClient gets the reply; if none
                    // matches, the request falls through to the later readings.
                    foreach (ClientProcessor cp in m_clientProcessors)
                    {
                        if (cp.GetIndex() != idxClient) continue;

                        memorySend = GetCommandListJson();
                        cp.Send(memorySend);

                        return true;
                    }
                }
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                ChangeStatusText(3, e.ToString());
            }
            catch (Exception e)
            {
                ChangeStatusText(3, e.ToString());
            }

            // IR command 文字列
            try
            {
                // The position is reset because the StreamWriter left it at the end of the written
                // text. Plain comma-separated requests are not valid JSON, so they throw here, are
                // logged at level 3, and continue to the field parsing below.
                jsonSerializer = new DataContractJsonSerializer(typeof(Val.Infrared));
                memoryStream.Position = 0;
                infrared = (Model.Val.Infrared)jsonSerializer.ReadObject(memoryStream);
                if (infrared != null)
                {
                    return Send(infrared.Name);
                }
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                ChangeStatusText(3, e.ToString());
            }
            catch (Exception e)
            {
                ChangeStatusText(3, e.ToString());
            }

            // IR
            string[] reqParam = netReq.Split(new char[] { ',' });
            if (reqParam.Length < 1)
            {
                ChangeStatusText(1, string.Format("Invalid network command : {0}", netReq));
                return false;
            }

            // The LIST type sends the whole configuration as XML: the model is serialized into the
            // config document, which is saved to a stream and sent. If serialization fails,
            // nothing is sent to the client.
            if (string.Equals(reqParam[0], Controller.NETREQ_LIST))
            {
                foreach (ClientProcessor cp in m_clientProcessors)
                {
                    if (cp.GetIndex() != idxClient) continue;

                    bool fSts = conf.Serialize(modelSet);
                    if (fSts == true)
                    {
                        MemoryStream ms = new MemoryStream();
                        conf.GetDoc().Save(ms);
                        ms.Seek(0, SeekOrigin.Begin);
                        cp.Send(ms);
                    }
                    break;
                }
            }
            else if (string.Equals(reqParam[0], Controller.NETREQ_COMMAND))
            {
                // A COMMAND request needs at least a type and a name. Example: "type,a,b" splits
                // into three fields and is rejoined to "a,b", so command names may contain commas.
                int paramLen = reqParam.Length;
                if (paramLen < 2)
                {
                    ChangeStatusText(1, string.Format("Invalid command : type:{0} in {1}", reqParam[0], netReq));
                    return false;
                }
                string strCommand = reqParam[1];
                int index = 2;
                if (2 < paramLen)
                {
                    do
                    {
                        strCommand += ("," + reqParam[index]);
                        ++index;
                    } while (index < reqParam.Length);
                }
                // Only names already in the command list are accepted. The result of Send is not
                // returned, so a known name that fails to execute still yields true.
                if (HasCommandName(strCommand, -1) != true)
                {
                    ChangeStatusText(1, string.Format("Unknown command : {0} type:{1} in {2}", strCommand, reqParam[0], netReq));
                    return false;
                }
                Send(strCommand);
            }
            else if (string.Equals(reqParam[0], Controller.NETREQ_MACRO))
            {
                // A macro name is only the second field; any fields after it are ignored, so macro
                // names cannot contain commas here.
                if (reqParam.Length < 2)
                {
                    ChangeStatusText(1, string.Format("Invalid command : type:{0} in {1}", reqParam[0], netReq));
                    return false;
                }
                ExecuteMacro(reqParam[1]);
            }
            else if (string.Equals(reqParam[0], Controller.NETREQ_BYE))
            {
                // BYE only sets the flag. That client's loop ends on its next poll and closes the
                // socket, but the processor stays in m_clientProcessors, so indices stay unique.
                foreach (ClientProcessor selectedClientProcessor in m_clientProcessors)
                {
                    if (selectedClientProcessor.GetIndex() == idxClient)
                    {
                        selectedClientProcessor.endOfThread = true;
                    }
                }
            }
            else
            {
                ChangeStatusText(1, string.Format("Unknown network command type : {0} in {1}", reqParam[0], netReq));
                return false;
            }

            return true;
        }

        /// <summary>
        /// The handlers are stored so ServerListen can attach them to clients that connect later,
        /// and they are also attached to existing clients now. A second call adds them again, so
        /// existing clients would invoke each handler twice.
        /// </summary>
        public void SetHandler(OnClientRequestHandler clientRequestHandler, OnChangeStatusTextHandler statusTextChangeHandler, CtrlInfrared.OnChangeInfraredStatusHandler handlerChangeInfraredStatus)
        {
            m_handlerClientRequest = clientRequestHandler;
            m_handlerChangeStatusText = statusTextChangeHandler;
            m_handlerChangeInfraredStatus = handlerChangeInfraredStatus;
            this.OnStatusTextChange += statusTextChangeHandler;
            foreach (ClientProcessor cp in m_clientProcessors)
            {
                cp.OnClientRequest += m_handlerClientRequest;
                cp.OnStatusTextChange += m_handlerChangeStatusText;
            }

            ctrlInfrared.handlerChangeInfraredStatus = handlerChangeInfraredStatus;
        }

        #region abstruct Controller
        /// <summary>
        /// サーバとして選択されているかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsServer()
        {
            // Counts as server only while the serial port is open and the listener thread is
            // alive; a listener that ended on an exception makes this false.
            bool fSts = ctrlInfrared.IsSerialPortOpen();
            if (fSts != true) return false;

            Thread thd = m_acceptConnection;
            if (thd == null) return false;
            if (thd.IsAlive == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ローカルとして選択されているかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsLocal()
        {
            // True when the serial port is open but no listener is running, for example while the
            // Windows service owns the network side.
            bool fSts = ctrlInfrared.IsSerialPortOpen();
            return (fSts && (IsServer() == false));
        }

        /// <summary>
        /// Install and uninstall both run the same service executable; only the argument string
        /// differs.
        /// </summary>
        public void ServiceInstall()
        {
            Val.ExtApp extApp = CtrlExtApp.CreateMELVOBEXServiceCmd();
            extApp.Arg = "/install";
            CtrlExtApp.Execute(extApp);
        }
        public void ServiceUninstall()
        {
            Val.ExtApp extApp = CtrlExtApp.CreateMELVOBEXServiceCmd();
            extApp.Arg = "/install /u";
            CtrlExtApp.Execute(extApp);
        }
        /// <summary>
        /// service として動作させる
        /// </summary>
        /// <returns>false:失敗</returns>
        public bool ServiceStart()
        {
            bool fSts;

            // The configuration is written out before the service is started; a failed
            // serialization skips the save but does not stop the start.
            fSts = conf.Serialize(modelSet);
            if (fSts == true)
            {
                conf.Save(null);
            }

            bool isSelfServerAsApp = (mode == Mode.Application);
            Debug.Assert(isSelfServerAsApp == true);

            // ここでサーバ機能を落としておく
            StopNetworkServer();    // NetworkServer を停止して自分向けの inform を止めておかないと応答がなくなる

            Val.ExtApp extApp = CtrlExtApp.CreateSystemNetCmd();
            extApp.Arg = string.Format("start \"{0}\"", MELVOBEX_SERVICE_NAME);
            // If the start command fails, the listener stopped above stays stopped and the views
            // stay open.
            fSts = CtrlExtApp.Execute(extApp, 10 * 1000);

            if (fSts == true)
            {
                // window の表示を全て閉じる
                CloseAllPanelView();
                CloseAllMacroView();
                CloseAllTimerView();
            }

            return fSts;
        }

        /// <summary>
        /// service の動作を止める
        /// </summary>
        /// <returns></returns>
        public bool ServiceStop()
        {
            // The local listener is restarted only after the service stop command succeeded, so
            // the two do not run at the same time.
            bool isSelfServerAsApp;

            Val.ExtApp extApp = CtrlExtApp.CreateSystemNetCmd();
            extApp.Arg = string.Format("stop \"{0}\"", MELVOBEX_SERVICE_NAME);
            bool fSts = CtrlExtApp.Execute(extApp, 10 * 1000);
            if (fSts != true) return false;

            isSelfServerAsApp = (mode == Mode.Application);
            Debug.Assert(isSelfServerAsApp == true);

            return StartNetworkServer();
        }

        private const string MELVOBEX_SERVICE_NAME = "MELVOBEX";

        /// <summary>
        /// service が登録されているかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsServiceInstalled()
        {
            // Matches on DisplayName, while IsServiceRunning opens the service by the same string
            // as its service name; both need the constant to match.
            System.ServiceProcess.ServiceController[] scServices = System.ServiceProcess.ServiceController.GetServices();
            for (int idx = 0; idx < scServices.Length; ++idx)
            {
                if (scServices[idx].DisplayName == MELVOBEX_SERVICE_NAME)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// service が起動中かどうか
        /// </summary>
        /// <returns>起動中ならば true</returns>
        public bool IsServiceRunning()
        {
            // Opening a service that is not installed throws, so any exception here is logged and
            // reported as not running.
            try
            {
                return (new System.ServiceProcess.ServiceController(MELVOBEX_SERVICE_NAME).Status ==
                    System.ServiceProcess.ServiceControllerStatus.Running);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
            return false;
        }

        /// <summary>
        /// 指定したシリアルポートで赤外線ユニットが応答するか
        /// </summary>
        public bool TestSerialPort(string portName)
        {
            return ctrlInfrared.Check(portName);
        }

        /// <summary>
        /// The command being renamed is skipped through Equals, so keeping its own name passes; any
        /// other command with the same name fails.
        /// </summary>
        public bool ValidateCommandName(Val.Command command, string name)
        {
            foreach (Val.Command chk in modelSet.command)
            {
                if (chk.Equals(command)) continue;
                if (chk.Name == name)
                {
                    return false;
                }
            }
            return true;
        }

        public bool ResetItem(object model)
        {
            // The cast throws if model is not a Command; an object that is a Command but not in
            // the list returns false.
            Val.Command command = (Model.Val.Command)model;
            if (modelSet.command.Contains(command))
            {
                modelSet.command.ResetItem(modelSet.command.IndexOf(command));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns results through string pointers, so it needs an unsafe context. The outputs are
        /// cleared only after LoadXml succeeds, so on an XmlException they are left as they were.
        /// </summary>
        public static unsafe bool ParseLibraryXml(string xmlStr, string* name, string* type, string* desc)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlStr);

                XmlNode nodeName = doc.SelectSingleNode("/MELVOBEX/Name");
                XmlNode nodeDescription = doc.SelectSingleNode("/MELVOBEX/Description");

                *name = *type = *desc = "";

                // The type string is built from what the document holds: RSCommand anywhere gives
                // "IR", KeyEvent or ExtApp under the root gives "Application", and both give
                // "IR,Application".
                if (0 < doc.SelectNodes("//RSCommand").Count)
                {
                    *type += "IR";
                }
                if ((0 < doc.SelectNodes("/MELVOBEX/KeyEvent").Count)
                    || (0 < doc.SelectNodes("/MELVOBEX/ExtApp").Count))
                {
                    *type += (*type == "") ? "" : ",";
                    *type += "Application";
                }

                if (nodeName != null)
                {
                    *name = nodeName.InnerText;
                }
                if (nodeDescription != null)
                {
                    *desc = nodeDescription.InnerText;
                }

                return true;
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
        }
        #endregion

        #region Controller
        /// <summary>
        /// connection status
        /// </summary>
        /// <returns></returns>
        public bool IsOpen()
        {
            if ((IsServer() == false) && (IsLocal() == false))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// An empty address and index 0 tell connection-change listeners that there is no
        /// connection.
        /// </summary>
        public override void CloseConnection()
        {
            ctrlInfrared.CloseSerialPort();
            RaiseOnConnectionChange("", 0);
        }

        /// <summary>
        /// 指定した command を実行する
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public bool Send(Val.Command command)
        {
            bool fSts;

            if (command == null) return false;

            #region 赤外線の場合
            if (command.GetType() == typeof(Val.Infrared))
            {
                fSts = ctrlInfrared.Execute((Val.Infrared)command);
                return fSts;
            }
            #endregion

            #region key event の場合
            if (command.GetType() == typeof(Model.Val.KeyEvent))
            {
                if (mode != Mode.Application)
                {
                    return false;
                }
                fSts = CtrlKeyEvent.Execute((Val.KeyEvent)command);
                return fSts;
            }
            #endregion

            #region 外部アプリケーションの場合
            if (command is Val.ExtApp)
            {
                if (mode != Mode.Application)
                {
                    return false;
                }
                fSts = CtrlExtApp.Execute((Val.ExtApp)command);
                return fSts;
            }
            #endregion

            return false;
        }

        /// <summary>
        /// The first command whose name equals strCommand is sent; with no match, false is
        /// returned.
        /// </summary>
        public bool Send(string strCommand)
        {
            foreach (Val.Command command in modelSet.command)
            {
                if (command.Name == strCommand)
                {
                    return Send(command);
                }
            }

            return false;
        }
        #endregion

        #region Network Server
        /// <summary>
        /// Polls Pending every INTERVAL_CHECK_NEW_CONNECTION ms so that endOfServerListen is
        /// checked between polls; AcceptTcpClient is called only after Pending reports a waiting
        /// client, so it returns without blocking.
        /// </summary>
        private void ServerListen()
        {
            ClientProcessor cp = null;
            TcpListener listener;
            IPEndPoint remoteEP = null;
            TcpClient server = null;

            ChangeStatusText(3, "Starting Server Listen");
            listener = new TcpListener(IPAddress.Any, SERVER_TCP_PORT);
            try
            {
                listener.Start();

                while (endOfServerListen == false)
                {
                    Monitor.Enter(this);

                    if (listener.Pending() != true)
                    {
                        Thread.Sleep(INTERVAL_CHECK_NEW_CONNECTION);
                        Monitor.Exit(this);
                        continue;
                    }

                    // 仕様ミス。
                    // If you call Stop() or set the exclusive address use(refer to ExclusiveAddressUse) to unavailable
                    // while processing a AcceptSocket function, AcceptSocket function may occur a exception. But we
                    // must call Stop function to finish the server.

                    ChangeStatusText(4, MethodBase.GetCurrentMethod().Name + " start AcceptTcpClient");
                    server = listener.AcceptTcpClient();
                    ChangeStatusText(4, MethodBase.GetCurrentMethod().Name + " end AcceptTcpClient");

                    // The index is the current list count. Since processors are never removed,
                    // each client gets the next number: 0, 1, 2 and so on.
                    cp = new ClientProcessor(server, m_clientProcessors.Count);
                    cp.Init(m_logLevel, INTERVAL_CHECK_COMMAND);
                    cp.OnClientRequest += m_handlerClientRequest;
                    cp.OnStatusTextChange += m_handlerChangeStatusText;
                    // Start launches the reader thread and sends NETREQ_READY before the processor
                    // is added to the list, so the client can start sending at once.
                    cp.Start();
                    m_clientProcessors.Add(cp);

                    remoteEP = cp.GetClientEndPoint();
                    RaiseOnConnectionChange(string.Format("{0}", remoteEP.Address), cp.GetIndex());

                    Monitor.Exit(this);
                }
            }
            catch (Exception e)
            {
                // Any exception, including a failure to bind the port, ends the loop; control then
                // falls through to the cleanup below.
                ChangeStatusText(
                    2,
                    "Caught exception in AcceptTcpClient Loop\r\n " +
                    e.Message + "\r\n" + e.StackTrace
                    );
            }

            // The flag is cleared on exit so a later StartNetworkServer call runs a new loop
            // instead of ending at once.
            endOfServerListen = false;
            listener.Stop();
            ChangeStatusText(3, MethodBase.GetCurrentMethod().Name + " exit");
        }

        /// <summary>
        /// 通信サーバ機能を開始する
        /// </summary>
        /// <returns></returns>
        private bool StartNetworkServer()
        {
            // Always returns true: the port is bound on the new thread, so a bind failure shows up
            // only as the status message from ServerListen.
            m_acceptConnection = new Thread(new ThreadStart(ServerListen));
            m_acceptConnection.Name = "ServerListen";
            m_acceptConnection.Start();
            ChangeStatusText(3, string.Format("Server started : {0} port {1}", IPAddress.Any.ToString(), SERVER_TCP_PORT));

            return true;
        }

        /// <summary>
        /// 通信サーバ機能を停止する
        /// </summary>
        /// <returns></returns>
        private bool StopNetworkServer()
        {
            // Setting the flag and then joining waits at most about one poll interval for the
            // listener to finish. Client threads are only signalled, not joined, so they may still
            // be closing when this returns.
            endOfServerListen = true;

            Thread thd = m_acceptConnection;
            if (thd != null)
            {
                thd.Join();
            }

            foreach (ClientProcessor cp in m_clientProcessors)
            {
                cp.endOfThread = true;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// シリアルポートがオープンされているかどうか
        /// </summary>
        /// <returns></returns>
        private bool IsSerialPortOpen()
        {
            return ctrlInfrared.IsSerialPortOpen();
        }

        #region handle infrared
        /// <summary>
        /// Runs on m_receiveWorker and blocks inside ctrlInfrared.ReceiveStart; the returned text
        /// is logged at level 2.
        /// </summary>
        private void Receive()
        {
            string str = ctrlInfrared.ReceiveStart();
            ChangeStatusText(2, str);
        }
        #endregion

        #region variable & member
        /// <summary>
        /// One instance per accepted TCP client. A UTF-8 reader and a UTF-8 writer share the
        /// client's NetworkStream, and m_idx is the number that requests and replies use to find
        /// this client.
        /// </summary>
        private class ClientProcessor
        {
            public ClientProcessor(TcpClient server, int idx)
            {
                endOfThread = false;
                m_server = server;
                m_idx = idx;

                NetworkStream ns = server.GetStream();
                m_reader = new StreamReader(ns, System.Text.Encoding.UTF8);
                m_writer = new StreamWriter(ns, System.Text.Encoding.UTF8);
            }

            public void Init(int logLevel, int intervalCommandCheck)
            {
                m_logLevel = logLevel;
                INTERVAL_CHECK_COMMAND = intervalCommandCheck;
            }

            public void Start()
            {
                Thread thd = new Thread(new ThreadStart(Main));
                thd.Name = string.Format("ClientProcessor_{0}", m_idx);
                thd.Start();

                m_writer.WriteLine(Controller.NETREQ_READY);
                m_writer.Flush();
            }

            /// <summary>
            /// Polls DataAvailable every INTERVAL_CHECK_COMMAND ms and reads one line per pass. The
            /// request handler runs on this thread while the lock on this is held; Monitor is
            /// reentrant, so a handler calling Send on this same processor does not deadlock.
            /// </summary>
            public void Main()
            {
                try
                {
                    NetworkStream ns = m_reader.BaseStream as NetworkStream;
                    string str = "[" + m_idx + "]" + MethodBase.GetCurrentMethod().Name + " start of ProcessMessage LOOP";
                    if (m_logLevel >= 3)
                    {
                        m_statusTextChangeHandler?.Invoke(str);
                    }

                    while (endOfThread == false)
                    {
                        if (ns.DataAvailable == true)
                        {
                            Monitor.Enter(this);
                            // Data is available but the reader hits end of stream when the peer
                            // has closed the connection, so the loop exits.
                            if (m_reader.EndOfStream == true)
                            {
                                string strMsg = "[" + m_idx + "]" + MethodBase.GetCurrentMethod().Name + " EndOfStream";
                                if (m_logLevel >= 4)
                                {
                                    m_statusTextChangeHandler?.Invoke(strMsg);
                                }
                                Monitor.Exit(this);
                                break;
                            }

                            string message = m_reader.ReadLine();
                            string strMsg1 = "[" + m_idx + "]" + MethodBase.GetCurrentMethod().Name + " end ReadLine : " + message;
                            if (m_logLevel >= 4)
                            {
                                m_statusTextChangeHandler?.Invoke(strMsg1);
                            }
                            RaiseOnClientRequest(m_idx, message);
                            Monitor.Exit(this);
                        }
                        else
                        {
                            Thread.Sleep(INTERVAL_CHECK_COMMAND);
                            string strMsg2 = "[" + m_idx + "]" + " no command";
                            if (m_logLevel >= 4)
                            {
                                m_statusTextChangeHandler?.Invoke(strMsg2);
                            }
                        }
                    }

                    string str1 = "[" + m_idx + "]" + MethodBase.GetCurrentMethod().Name + " end of ProcessMessage LOOP";
                    if (m_logLevel >= 4)
                    {
                        m_statusTextChangeHandler?.Invoke(str1);
                    }
                }
                catch (Exception e)
                {
                    // Releases the lock if the exception was thrown inside the locked read
                    // section, so Send on another thread is not blocked.
                    if (Monitor.IsEntered(this)) Monitor.Exit(this);
                    string st = "[" + m_idx + "]" + MethodBase.GetCurrentMethod().Name + " Caught exception in ProcessMessage LOOP " +
                                                e.Message + "\r\n" + e.StackTrace;
                    if (m_logLevel >= 1)
                    {
                        m_statusTextChangeHandler?.Invoke(st);
                    }
                }
                // The client is done with, so its socket is closed.
                m_server.Close();

                string str2 = "[" + m_idx + "]" + MethodBase.GetCurrentMethod().Name + " exit";
                if (m_logLevel >= 3)
                {
                    m_statusTextChangeHandler?.Invoke(str2);
                }
            }

            public IPEndPoint GetClientEndPoint()
            {
                return (IPEndPoint)m_server.Client.RemoteEndPoint;
            }

            /// <summary>
            /// Copies the stream line by line from its current position, then writes
            /// NETREQ_END_LIST so the client knows where the reply ends. An empty stream still
            /// writes one blank line before the terminator, because the do-while runs once.
            /// </summary>
            public void Send(MemoryStream memoryStream)
            {
                Monitor.Enter(this);

                StreamReader sr = new StreamReader(memoryStream, System.Text.Encoding.UTF8);
                do
                {
                    string str = sr.ReadLine();
                    m_writer.WriteLine(str);
                    m_writer.Flush();
                } while (sr.EndOfStream == false);


                m_writer.WriteLine(Controller.NETREQ_END_LIST);
                m_writer.Flush();

                Monitor.Exit(this);
            }

            public int GetIndex()
            {
                return m_idx;
            }

            #region event OnClientRequest
            public event OnClientRequestHandler OnClientRequest
            {
                // Synchronized accessors lock on the instance, the same object Main and Send lock.
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    m_clientRequestHandler = (OnClientRequestHandler)System.Delegate.Combine(m_clientRequestHandler, value);
                }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    m_clientRequestHandler = (OnClientRequestHandler)System.Delegate.Remove(m_clientRequestHandler, value);
                }
            }
            protected void RaiseOnClientRequest(int idxClient, string netReq)
            {
                m_clientRequestHandler?.Invoke(idxClient, netReq);
            }
            private OnClientRequestHandler m_clientRequestHandler;
            #endregion

            #region event OnStatusTextChange
            public event OnChangeStatusTextHandler OnStatusTextChange
            {
                [MethodImpl(MethodImplOptions.Synchronized)]
                add
                {
                    m_statusTextChangeHandler = (OnChangeStatusTextHandler)System.Delegate.Combine(m_statusTextChangeHandler, value);
                }
                [MethodImpl(MethodImplOptions.Synchronized)]
                remove
                {
                    m_statusTextChangeHandler = (OnChangeStatusTextHandler)System.Delegate.Remove(m_statusTextChangeHandler, value);
                }
            }
            protected void RaiseOnStatusTextChange(string statusText)
            {
                m_statusTextChangeHandler?.Invoke(statusText);
            }
            private OnChangeStatusTextHandler m_statusTextChangeHandler;
            #endregion

            /// <summary>
            /// Forwards the message only when its level is at most m_logLevel; level 1 is the most
            /// important.
            /// </summary>
            private void ChangeStatusText(int logLevel, string message)
            {
                if (m_logLevel >= logLevel)
                {
                    m_statusTextChangeHandler?.Invoke(message);
                }
            }

            /// <summary>
            /// Volatile because other threads set it (StopNetworkServer, a BYE request) while Main
            /// reads it each pass.
            /// </summary>
            public volatile bool endOfThread;
            private TcpClient m_server;
            private StreamReader m_reader;
            private StreamWriter m_writer;
            private int m_idx;

            private int m_logLevel;
            private int INTERVAL_CHECK_COMMAND;
        }

        private static ServerController theInstance = null;
        /// <summary>
        /// Set by StopNetworkServer and cleared by ServerListen on exit.
        /// </summary>
        private volatile bool endOfServerListen;
        private Thread m_acceptConnection;
        private Mode mode;
        private CtrlInfrared ctrlInfrared;
        /// <summary>
        /// Processors are only added, so an entry's position equals its index.
        /// </summary>
        private readonly List<ClientProcessor> m_clientProcessors;

        /// <summary>
        /// Kept so that clients connecting after SetHandler also get these handlers.
        /// </summary>
        private OnClientRequestHandler m_handlerClientRequest;
        private OnChangeStatusTextHandler m_handlerChangeStatusText;
        private CtrlInfrared.OnChangeInfraredStatusHandler m_handlerChangeInfraredStatus;

        private Thread m_receiveWorker;
        private int INTERVAL_CHECK_NEW_CONNECTION;
        private int INTERVAL_CHECK_COMMAND;
        #endregion variable & member
    }
}
