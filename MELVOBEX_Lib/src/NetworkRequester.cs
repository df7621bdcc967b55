/*
 * Talks to a server over TCP in UTF-8 text lines on Controller.SERVER_TCP_PORT. Connect opens the
 * socket and requires NETREQ_READY as the first line, CloseConnection sends NETREQ_BYE before
 * closing, Send and SendLED write single request lines, and Reload sends NETREQ_LIST and copies
 * the reply lines into a caller's stream up to NETREQ_END_LIST. The parameterless constructor
 * leaves it unconnected, so calls that check IsOpen return false until Connect succeeds.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
	internal class NetworkRequester
	{
		private TcpClient m_client;

		private StreamReader m_reader;

		private StreamWriter m_writer;

		public NetworkRequester (string serverAddress)
		{
			Connect (serverAddress);
		}

		public NetworkRequester ()
		{
		}

		public bool Connect (string serverAddress)
		{
			// Closing first makes Connect a reconnect: any earlier socket says bye and is dropped.
			CloseConnection ();
			try {
				// This local shadows the field of the same name, and the next line copies it into
				// the field.
				TcpClient m_client = new TcpClient (serverAddress, Controller.SERVER_TCP_PORT);
				this.m_client = m_client;
				NetworkStream stream = m_client.GetStream ();
				m_reader = new StreamReader (stream, Encoding.UTF8);
				m_writer = new StreamWriter (stream, Encoding.UTF8);
				string value = m_reader.ReadLine ();
				System.Diagnostics.Debug.WriteLine (value);
				if (value == null || !value.Equals (Controller.NETREQ_READY)) {
					CloseConnection ();
					return false;
				}
			} catch (SocketException ex) {
				MessageBox.Show (ex.Message);
				return false;
			} catch (IOException ex) {
				// The server reset the connection before or while greeting.
				System.Diagnostics.Debug.WriteLine (ex.Message);
				CloseConnection ();
				return false;
			}
			return true;
		}

		public bool CloseConnection ()
		{
			if (IsOpen ()) {
				try {
					m_writer.WriteLine (Controller.NETREQ_BYE);
					m_writer.Flush ();
					// The reader and writer are cleared only after the bye line was written; if
					// that write throws they stay set.
					m_reader = null;
					m_writer = null;
				} catch (IOException ex) {
					System.Diagnostics.Debug.WriteLine (ex.Message);
				}
			}
			if (m_client != null) {
				try {
					m_client.Close ();
					m_client = null;
				} catch (IOException ex) {
					System.Diagnostics.Debug.WriteLine (ex.Message);
				}
			}
			return true;
		}

		public bool Send (Stream stream)
		{
			// The whole stream is rewound and sent as one WriteLine, so its content goes out with
			// a single line ending appended.
			stream.Position = 0L;
			return Write (new StreamReader (stream).ReadToEnd ());
		}

		public bool Send (string strCommand)
		{
			// A command name such as TV becomes one line of NETREQ_COMMAND, a comma and TV; a null
			// name still yields a non-empty line and is sent.
			return Write (Controller.NETREQ_COMMAND + "," + strCommand);
		}

		public bool Send (Infrared command)
		{
			return Send (command.Name);
		}

		public bool SendLED ()
		{
			if (!IsOpen ()) {
				return false;
			}
			// Unlike Write, no IOException is caught here, so a broken connection throws to the
			// caller.
			m_writer.WriteLine (Controller.NETREQ_LED);
			m_writer.Flush ();
			return true;
		}

		public bool IsOpen ()
		{
			if (m_writer == null) {
				return false;
			}
			StreamReader reader = m_reader;
			if (reader == null) {
				return false;
			}
			NetworkStream networkStream = reader.BaseStream as NetworkStream;
			if (networkStream == null) {
				return false;
			}
			if (!networkStream.CanRead) {
				return false;
			}
			if (!networkStream.CanWrite) {
				return false;
			}
			TcpClient client = m_client;
			if (client == null) {
				return false;
			}
			// TcpClient.Connected reflects the last socket operation, not a live probe of the
			// peer.
			return client.Connected;
		}

		/// <summary>
		/// Requests the command list and copies each line into memoryStream until NETREQ_END_LIST,
		/// then rewinds it for the caller.
		/// </summary>
		public bool Reload (MemoryStream memoryStream)
		{
			NetworkStream networkStream = null;
			StreamWriter streamWriter = null;
			string text = null;
			if (memoryStream == null) {
				return false;
			}
			try {
				// Uses m_writer and m_reader without IsOpen, so it needs a successful Connect
				// first.
				m_writer.WriteLine (Controller.NETREQ_LIST);
				m_writer.Flush ();
				networkStream = (m_reader.BaseStream as NetworkStream);
				streamWriter = new StreamWriter (memoryStream);
				text = null;
				int num = 0;
				while (num < 200) {
					// Both are checked because the StreamReader may hold buffered lines while the
					// socket has nothing new. Each idle pass sleeps 100 ms and the counter is
					// never reset, so 200 passes allow about 20 seconds of idle time across the
					// whole list.
					if (!networkStream.DataAvailable && m_reader.Peek () == -1) {
						System.Threading.Thread.Sleep (100);
						num++;
						continue;
					}
					// A stream that closes before the end-of-list line is a failed reload.
					if (m_reader.EndOfStream) {
						return false;
					}
					text = m_reader.ReadLine ();
					System.Diagnostics.Debug.WriteLine (DateTime.UtcNow + " " + System.Reflection.MethodBase.GetCurrentMethod ().Name + " end ReadLine : " + text);
					if (string.Equals (text, Controller.NETREQ_END_LIST)) {
						break;
					}
					streamWriter.WriteLine (text);
					streamWriter.Flush ();
				}
				if (num >= 200) {
					MessageBox.Show ("Reload Failed : timeout");
					return false;
				}
				memoryStream.Seek (0L, SeekOrigin.Begin);
			} catch (IOException ex) {
				MessageBox.Show (ex.Message);
				return false;
			}
			return true;
		}

		public bool Write (string str)
		{
			if (!IsOpen ()) {
				return false;
			}
			if (string.IsNullOrEmpty (str)) {
				return false;
			}
			try {
				m_writer.WriteLine (str);
				m_writer.Flush ();
			} catch (IOException ex) {
				MessageBox.Show (ex.Message);
				return false;
			}
			return true;
		}
	}
}
