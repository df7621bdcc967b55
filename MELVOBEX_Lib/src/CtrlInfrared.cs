/*
 * Drives an infrared unit over a serial port with a one-character request and reply protocol. Each
 * operation reopens the port at 115200 baud, 8 data bits, no parity and one stop bit, with
 * 10-second timeouts, then writes a request character and compares the single reply byte.
 * Receiving sends 'r' and then reads 'S', COMMAND_SIZE data bytes and 'E'; sending sends 't' and
 * the output port digit, writes the data and expects 'E'; checking sends 'i' and expects 'O'.
 * Receiving takes two steps: ReceivePrepare stores the target model and ReceiveStart fills it,
 * while CancelReceive can end the wait through a shared volatile flag.
 */
using MELVOBEX.Model.Val;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace MELVOBEX
{
    /// <summary>
    /// 赤外線制御クラス
    /// </summary>
    public class CtrlInfrared : IDisposable
    {
        public CtrlInfrared()
        {
            // One SerialPort is created here and reused for every operation; OpenSerialPort only
            // reconfigures it, and Dispose releases it.
            m_serialPort = new SerialPort();
        }

        public enum Status
        {
            Ready,
            Receive,
            Send,
            Disconnected,
        }

        /// <summary>
        /// 全受信終了フラグ
        /// </summary>
        /// <remarks>
        /// 受信タイムアウト時に直前で受信したところまでで値を組み立てて返却するために使用
        /// </remarks>
        private volatile bool endOfReceive = false;

        /// <summary>
        /// 赤外線状態変更ハンドラ
        /// </summary>
        public OnChangeInfraredStatusHandler handlerChangeInfraredStatus;

        /// <summary>
        /// Invoked with Receive when ReceiveStart begins and with Ready when it ends; the handler
        /// may be left null.
        /// </summary>
        public delegate void OnChangeInfraredStatusHandler(Status status);

        /// <summary>
        /// シリアルポートの空き状態判定
        /// </summary>
        /// <returns>シリアルポートの状態(true:開いている(使用中), false:開いていない(使用可能))</returns>
        public bool IsSerialPortOpen()
        {
            return m_serialPort.IsOpen;

        }

        /// <summary>
        /// シリアルポートを閉じる
        /// </summary>
        public void CloseSerialPort()
        {
            // Runs before every open and after every operation, so it must accept a port that is
            // already closed.
            if (m_serialPort.IsOpen)
            {
                m_serialPort.Close();
            }
        }

        /// <summary>
        /// 受信準備
        /// </summary>
        /// <param name="ret">リモコン信号データオブジェクト</param>
        public bool ReceivePrepare(Infrared ret)
        {
            // Must be called before each ReceiveStart, because the receive guard sets
            // receivingModel back to null when a receive ends.
            receivingModel = ret;
            endOfReceive = false;
            return true;
        }

        /// <summary>
        /// 受信キャンセル
        /// </summary>
        /// <remarks>
        /// タイムアウトせずに受信できたかの確認用
        /// </remarks>
        public bool CancelReceive()
        {
            // Only sets the flag; ReceiveStart sees it within its next 50 ms poll, and only while
            // it is still waiting for the first byte.
            endOfReceive = true;
            return true;
        }

        /// <summary>
        /// 受信開始: 準備したモデルのポートでユニットに受信させ、信号を待つ
        /// </summary>
        /// <returns>結果の状態テキスト</returns>
        public string ReceiveStart()
        {
            Infrared model = receivingModel;
            // The guard raises Receive now. On every return path, including the caught timeout, it
            // raises Ready, closes the port and clears receivingModel.
            using (new StatusReceiveGuard(this))
            {
                string errMsg;
                if (!OpenSerialPort(model.PortName, out errMsg))
                {
                    return "Receive failed : " + errMsg;
                }
                try
                {
                    if (!Request('r', 'Y'))
                    {
                        return "Receive failed : no answer";
                    }
                    // The limit reuses the 10000 ms read timeout set by OpenSerialPort. Polling
                    // BytesToRead instead of blocking in ReadByte lets a cancel end the wait
                    // early.
                    DateTime limit = DateTime.Now.AddMilliseconds(m_serialPort.ReadTimeout);
                    while (m_serialPort.BytesToRead == 0)
                    {
                        if (endOfReceive || limit < DateTime.Now)
                        {
                            // 'c' is sent on both cancel and timeout; when both hold, the result
                            // reports a cancel.
                            m_serialPort.Write("c");
                            return endOfReceive ? "Receive canceled" : "Receive timeout";
                        }
                        System.Threading.Thread.Sleep(50);
                    }
                    if (m_serialPort.ReadByte() != 'S')
                    {
                        return "Receive failed : unexpected answer";
                    }
                    // Each ReadByte blocks for up to 10 seconds. A stall mid-frame throws
                    // TimeoutException, which is caught below, and bytes already passed to Push
                    // are not undone.
                    for (int idx = 0; idx < Infrared.COMMAND_SIZE; ++idx)
                    {
                        model.Push((byte)m_serialPort.ReadByte());
                    }
                    // The frame must end with 'E' right after the data bytes; the success text
                    // names the port.
                    return m_serialPort.ReadByte() == 'E' ? "Receive done : " + model.PortName : "Receive failed : no end";
                }
                catch (TimeoutException ex)
                {
                    return "Receive failed : " + ex.Message;
                }
            }
        }

        /// <summary>
        /// 送信: コマンドのポートを開き、出力ポートへ 240 バイトを送る
        /// </summary>
        /// <returns>ユニットが送信完了を返したら true</returns>
        public bool Execute(Infrared command)
        {
            string errMsg;
            if (!OpenSerialPort(command.PortName, out errMsg))
            {
                Debug.WriteLine(errMsg);
                return false;
            }
            try
            {
                // The output port travels as one character, so OutPort 2 gives '0' + 2 = '2'. Both
                // requests must be answered with 'Y' before any data is written.
                if (!Request('t', 'Y') || !Request((char)('0' + command.OutPort), 'Y'))
                {
                    return false;
                }
                m_serialPort.Write(command.Get(), 0, (int)Infrared.COMMAND_SIZE);
                return m_serialPort.ReadByte() == 'E';
            }
            catch (TimeoutException ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
            finally
            {
                // Unlike ReceiveStart, this method closes the port directly, on success, refusal
                // and timeout alike.
                CloseSerialPort();
            }
        }

        /// <summary>
        /// 存在確認: ユニットが応答するか
        /// </summary>
        public bool Check(string portName)
        {
            string errMsg;
            if (!OpenSerialPort(portName, out errMsg))
            {
                Debug.WriteLine(errMsg);
                return false;
            }
            try
            {
                // A silent unit makes ReadByte throw TimeoutException after 10 seconds, which
                // becomes false here.
                return Request('i', 'O');
            }
            catch (TimeoutException ex)
            {
                Debug.WriteLine(ex.Message);
                return false;
            }
            finally
            {
                CloseSerialPort();
            }
        }

        /// <summary>
        /// 1 バイト送り、期待する応答か確かめる
        /// </summary>
        private bool Request(char request, char answer)
        {
            // The character is written as a one-character string and the reply is compared as a
            // byte code, so 'Y' matches byte 0x59.
            m_serialPort.Write(request.ToString());
            return m_serialPort.ReadByte() == answer;
        }

        /// <summary>
        /// シリアルポートを開く
        /// </summary>
        /// <param name="portName">開きたいポート番号</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>処理成功</returns>
        public bool OpenSerialPort(String portName, out string errMsg)
        {
            Control.FromHandle(Process.GetCurrentProcess().MainWindowHandle);
            errMsg = null;
            try
            {
                // Closed first because SerialPort does not allow PortName to be changed while the
                // port is open.
                this.CloseSerialPort();
                // ポート名取得
                string[] ports = SerialPort.GetPortNames();

                // ポート名が異なっていたら再設定する
                if (m_serialPort.PortName != portName)
                {
                    m_serialPort.PortName = portName;
                }

                Debug.WriteLine("BaudRate {0}->{1}", m_serialPort.BaudRate, 115200);
                m_serialPort.BaudRate = 115200;
                Debug.WriteLine("DataBits {0}->{1}", m_serialPort.DataBits, 8);
                m_serialPort.DataBits = 8;
                Debug.WriteLine("Parity {0}->{1}", m_serialPort.Parity, Parity.None);
                m_serialPort.Parity = Parity.None;
                Debug.WriteLine("StopBits {0}->{1}", m_serialPort.StopBits, StopBits.One);
                m_serialPort.StopBits = StopBits.One;
                // These timeouts bound every ReadByte and Write in the class and also set
                // ReceiveStart's wait limit.
                m_serialPort.ReadTimeout = 10000;
                m_serialPort.WriteTimeout = 10000;
                m_serialPort.Open();
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access is denied, for example when another process holds the port. This and the
                // two handlers below turn open failures into false plus a message; other exception
                // types propagate.
                errMsg = ex.Message;
                return false;
            }
            catch (IOException ex)
            {
                errMsg = ex.Message;
                return false;
            }
            catch (ArgumentException ex)
            {
                errMsg = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// シリアルポート
        /// </summary>
        private readonly SerialPort m_serialPort;

        /// <summary>
        /// 受信中用ステータス切替クラス
        /// </summary>
        private class StatusReceiveGuard : IDisposable
        {
            private CtrlInfrared ctrl;

            public StatusReceiveGuard(CtrlInfrared c)
            {
                this.ctrl = c;
                this.ctrl?.handlerChangeInfraredStatus?.Invoke(Status.Receive);
            }

            private void destruct()
            {
                if (this.ctrl != null)
                {
                    this.ctrl.handlerChangeInfraredStatus?.Invoke(Status.Ready);
                    this.ctrl.CloseSerialPort();
                    this.ctrl.receivingModel = null;
                }
            }

            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    this.destruct();
                }
                else
                {
                    this.destruct();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the SerialPort also closes it if it is still open.
                this.m_serialPort.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 受信データ格納オブジェクト
        /// </summary>
        private Infrared receivingModel;
    }
}
