/*
 * Edits a Macro's command list, stored as infrared command names and wait markers, and runs it.
 * Execute starts a background thread whose timer passes each tick to a CommandSender built over
 * the shared requester and model. Progress reaches subscribers through the OnExecuteSendCommand
 * delegate, which is copied into the sender when the run starts.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using MELVOBEX.Model;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
	public class CtrlMacro
	{
		private Macro m_model;

		private NetworkRequester m_requester;

		/// <summary>
		/// Attach handlers before Execute, because the worker copies the delegate's value at the
		/// moment it starts.
		/// </summary>
		public OnExecuteSendCommandHandler OnExecuteSendCommand;

		public CtrlMacro(Macro model)
		{
			m_model = model;

			m_requester = new NetworkRequester("localhost");
		}

		internal CtrlMacro(Macro model, NetworkRequester requster)
		{
			m_model = model;

			m_requester = requster;
		}

		internal void SetHandle(ValueType handle)
		{
			m_model.Handle = handle;
		}

		internal Macro GetModel()
		{
			return m_model;
		}

		public BindingList<object> GetDataSource()
		{
			return m_model.Commands;
		}

		/// <summary>
		/// Keeps only the Infrared items of the dropped CommandSet and stores each one by Name. An
		/// index outside the list appends instead. Returns false only for null data.
		/// </summary>
		public bool AddCommand( int idx, IDataObject dataObject)
		{
			if (dataObject == null)
				return false;
			CommandSet cmdlist = (CommandSet)dataObject.GetData(typeof(CommandSet));
			foreach (Command cmd in cmdlist)
			{
				Infrared ir = cmd as Infrared;
				if (ir != null)
				{
					if (0 <= idx && idx < m_model.Commands.Count)
					{
						m_model.Commands.Insert(idx, ir.Name);
					}
					else
					{
						m_model.Commands.Add(ir.Name);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// An out-of-range index, such as -1 when nothing is selected, is ignored, and the method
		/// still returns true.
		/// </summary>
		public bool RemoveCommand(int idx)
		{
			if (0 <= idx && idx < m_model.Commands.Count)
			{
				m_model.Commands.RemoveAt( idx );
			}
			return true;
		}

		public bool AddWait()
		{
			m_model.Commands.Add(new MacroWait());
			return true;
		}

		public bool SetInterval( int sec )
		{
			return true;
		}
		public bool Execute()
		{
			Thread executeThread = new Thread(this.ExecuteWorker);
			executeThread.Name = "CtrlMacro::ExecuteWorker";
			executeThread.Start();
			return true;
		}

		private void ExecuteWorker()
		{
			Console.WriteLine("MELVOBEX::CtrlMacro::ExecuteWorker START");
			CommandSender workerWraper = new CommandSender(m_requester, m_model);
			AutoResetEvent waitHandle = new AutoResetEvent(false);
			workerWraper.OnExecuteSendCommand += this.OnExecuteSendCommand;

			TimerCallback timerDelegate = new TimerCallback(workerWraper.SendNext);

			Console.WriteLine("{0} Starting ", DateTime.Now.ToString("h:mm:ss.fff"));
			// The first tick fires at once, then one fires every Interval seconds: an Interval of
			// 3 gives 3000 ms. The wait handle goes to SendNext as its state.
			System.Threading.Timer timer = new System.Threading.Timer(timerDelegate, waitHandle, 0, Decimal.ToInt32(m_model.Interval) * 1000);
			Console.WriteLine("{0} Waiting...", DateTime.Now.ToString("h:mm:ss.fff"));
			// Blocks only this worker, not the UI, until the handle is signalled or 600000 ms
			// pass. The timer is disposed after that.
			waitHandle.WaitOne(600000, false);
			Console.WriteLine("{0} Waiting...done", DateTime.Now.ToString("h:mm:ss.fff"));
			timer.Dispose();
			Console.WriteLine("MELVOBEX::CtrlMacro::ExecuteWorker END");
		}
	}
}
