/*
 * Wraps a line-oriented UTF-8 text conversation with a server over TCP. Connect opens the socket,
 * waits for the server's ready greeting and keeps a reader and a writer over the same stream.
 * Every send goes through Write as one flushed line, and CloseConnection sends a goodbye line
 * before closing. IsOpen gates Write, SendLED and that goodbye. Reload requests a listing and
 * copies lines into a caller's MemoryStream until the end marker arrives. Failures come back as
 * false, some also shown in a message box.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
    class NetworkRequester
    {
        private TcpClient m_client;
        private StreamReader m_reader;
        private StreamWriter m_writer;

        /// <summary>
        /// Connects at once but discards Connect's result, so callers must ask IsOpen to learn
        /// whether it worked.
        /// </summary>
        public NetworkRequester(string serverAddress)
        {
            Connect(serverAddress);
        }

        /// <summary>
        /// Leaves every field null, so IsOpen reports false until Connect succeeds.
        /// </summary>
        public NetworkRequester()
        {
        }

        public bool Connect(string serverAddress)
        {
            string str;

            // Any earlier connection gets its goodbye line and is closed first, so calling Connect
            // again replaces the old client.
            CloseConnection();
            try
            {
                var client = new TcpClient(serverAddress, 9995);
                m_client = client;
                var stream = client.GetStream();
                m_reader = new StreamReader(stream, Encoding.UTF8);
                m_writer = new StreamWriter(stream, Encoding.UTF8);
                // ReadLine blocks until the server sends its first line, or returns null if the
                // server closes the stream first.
                str = m_reader.ReadLine();
                Debug.WriteLine(str);
                // The server must greet with the ready line before anything is sent; any other
                // first line, or none, drops the connection and reports failure.
                if (str == null || !str.Equals(Controller.NETREQ_READY))
                {
                    CloseConnection();
                    return false;
                }
            }
            catch (SocketException ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
            catch (IOException ex)
            {
                // The server reset the connection before or while greeting.
                Debug.WriteLine(ex.Message);
                CloseConnection();
                return false;
            }
            GC.KeepAlive(this);
            return true;
        }

        public bool CloseConnection()
        {
            IOException exception = null;
            // The goodbye line is only attempted while the connection looks open; the reader and
            // writer fields are cleared only after that write succeeds.
            if (IsOpen())
            {
                try
                {
                    m_writer.WriteLine(Controller.NETREQ_BYE);
                    m_writer.Flush();
                    m_reader = null;
                    m_writer = null;
                }
                catch (IOException ex2)
                {
                    exception = ex2;
                    Debug.WriteLine(exception.Message);
                }
            }
            if (m_client != null)
            {
                try
                {
                    m_client.Close();
                    m_client = null;
                }
                catch (IOException ex3)
                {
                    exception = ex3;
                    Debug.WriteLine(exception.Message);
                }
            }
            GC.KeepAlive(this);
            // Returns true on every path; errors reach only the debug output.
            return true;
        }

        public bool Send(Stream stream)
        {
            // Rewinds the stream and sends its whole text as one Write, without the command prefix
            // the string overload adds.
            stream.Position = 0L;
            bool flag;
            StreamReader reader = new StreamReader(stream);
            flag = Write(reader.ReadToEnd());
            GC.KeepAlive(this);
            return flag;
        }

        public bool Send(string strCommand)
        {
            // Commands are framed as the command marker, a comma, then the text; Send("Power")
            // writes the marker followed by ",Power" as one line.
            bool flag = Write(Controller.NETREQ_COMMAND + "," + strCommand);
            GC.KeepAlive(this);
            return flag;
        }

        public bool Send(Infrared command)
        {
            // Only the Infrared's Name travels over the wire.
            bool flag = Send(command.Name);
            GC.KeepAlive(this);
            return flag;
        }
        public bool SendLED()
        {
            if (!IsOpen())
            {
                return false;
            }
            // Unlike Send, this writes the bare marker line with no comma or payload.
            m_writer.WriteLine(Controller.NETREQ_LED);
            m_writer.Flush();
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Checks in order that the reader and writer exist, that the reader sits on a
        /// NetworkStream that can still read and write, and finally the client's Connected flag.
        /// That flag reflects the last socket operation rather than probing the peer.
        /// </summary>
        public bool IsOpen()
        {
            if (m_writer == null)
            {
                return false;
            }
            // Fields are copied to locals before testing, so each check and use see the same
            // object even if another thread clears the field meanwhile.
            var reader = m_reader;
            if (reader == null)
            {
                return false;
            }
            NetworkStream baseStream = reader.BaseStream as NetworkStream;
            if (baseStream == null)
            {
                GC.KeepAlive(this);
                return false;
            }
            if (!baseStream.CanRead)
            {
                GC.KeepAlive(this);
                return false;
            }
            if (!baseStream.CanWrite)
            {
                GC.KeepAlive(this);
                return false;
            }
            var client = m_client;
            if (client == null)
            {
                return false;
            }
            bool connected = client.Connected;
            GC.KeepAlive(this);
            return connected;
        }

        /// <summary>
        /// Requires an open connection, since the reader and writer fields are used directly. On
        /// success memoryStream holds every line received before the end marker and is rewound to
        /// its start.
        /// </summary>
        public bool Reload(MemoryStream memoryStream)
        {
            string str;
            int num;
            NetworkStream stream = null;
            StreamWriter writer = null;
            IOException exception = null;
            if (memoryStream == null)
            {
                return false;
            }
            try
            {
                m_writer.WriteLine(Controller.NETREQ_LIST);
                m_writer.Flush();
                stream = m_reader.BaseStream as NetworkStream;
                // This writer is never disposed, which leaves memoryStream open for the caller to
                // read.
                writer = new StreamWriter(memoryStream);
                str = null;
                for (num = 0; num < 200; )
                {
                    // The Peek check catches text already pulled into the reader's buffer, which
                    // the socket's DataAvailable would not show. When neither has data, the loop
                    // sleeps 100 ms and counts an idle tick. The counter is never reset, so 200
                    // ticks means about 20 s of silence in total, not necessarily in one stretch.
                    if (!(stream.DataAvailable || m_reader.Peek() != -1))
                    {
                        System.Threading.Thread.Sleep(100);
                        ++num;
                    }
                    else
                    {
                        // A stream that closes before the end-of-list line is a failed reload.
                        if (m_reader.EndOfStream)
                        {
                            return false;
                        }
                        str = m_reader.ReadLine();
                        Debug.WriteLine(System.DateTime.UtcNow + " " + System.Reflection.MethodBase.GetCurrentMethod().Name + " end ReadLine : " + str);
                        if (string.Equals(str, Controller.NETREQ_END_LIST))
                        {
                            break;
                        }
                        writer.WriteLine(str);
                        writer.Flush();
                    }
                }
                // Only a loop that ran out of idle ticks gets here with num at 200; finding the
                // end marker breaks out earlier.
                if (200 <= num)
                {
                    MessageBox.Show("Reload Failed : timeout");
                    return false;
                }
                memoryStream.Seek(0L, SeekOrigin.Begin);
            }
            catch (IOException exception2)
            {
                exception = exception2;
                MessageBox.Show(exception.Message);
                return false;
            }
            GC.KeepAlive(this);
            return true;
        }

        /// <summary>
        /// Refuses to send when the connection is not open or the text is null or empty, returning
        /// false without touching the socket. Otherwise it writes one line and flushes so it leaves
        /// at once.
        /// </summary>
        public bool Write(string str)
        {
            if (!IsOpen())
            {
                return false;
            }
            if (string.IsNullOrEmpty(str))
            {
                GC.KeepAlive(this);
                return false;
            }
            try
            {
                m_writer.WriteLine(str);
                m_writer.Flush();
            }
            catch (IOException exception)
            {
                MessageBox.Show(exception.Message);
                return false;
            }
            GC.KeepAlive(this);
            return true;
        }
    }
}
