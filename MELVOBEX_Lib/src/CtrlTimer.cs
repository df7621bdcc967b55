/*
 * Runs one timer model on a background thread and stages edits to it. The setters write into
 * m_changes, a second Timer built from the model, and nothing reaches m_model until ApplyChanges
 * aborts any running worker and assigns the staged values; DiscardChanges assigns the other way.
 * Execute starts ExecuteWorker, which hands the model to a TimerTask, blocks on the model's state
 * event until Abort sets it or the task's timeout elapses, then disposes the timer and refreshes
 * the list through UpdateList.
 */
using System;
using System.Diagnostics;
using System.Threading;
using MELVOBEX.Model.Val;
namespace MELVOBEX
{
	public class CtrlTimer : IDisposable
	{
		private MELVOBEX.Model.Val.Timer m_model;

		private MELVOBEX.Model.Val.Timer m_changes;

		private NetworkRequester m_requester;

		private ControlLogHandler ControlLog;

		private OnUpdateTimerListHandler UpdateList;

		public CtrlTimer (MELVOBEX.Model.Val.Timer model, ControlLogHandler controlLog, OnUpdateTimerListHandler updateList)
		{
			m_model = model;
			m_changes = new MELVOBEX.Model.Val.Timer (model);
			ControlLog = controlLog;
			UpdateList = updateList;
		}

		internal CtrlTimer (MELVOBEX.Model.Val.Timer model, ControlLogHandler controlLog, OnUpdateTimerListHandler updateList, NetworkRequester requster)
		{
			m_model = model;
			m_changes = new MELVOBEX.Model.Val.Timer (model);
			m_requester = requster;
			ControlLog = controlLog;
			UpdateList = updateList;
		}

		/// <summary>
		/// The handle is written to both copies so it survives an Assign in either direction.
		/// </summary>
		internal void SetHandle (ValueType handle)
		{
			m_model.Handle = handle;
			m_changes.Handle = handle;
		}

		private void ReleaseResources ()
		{
		}

		public bool Execute ()
		{
			// Abort only sets the running worker's event and does not wait for that thread, so the
			// old and new worker can run side by side for a moment.
			if (m_model.IsWorking ()) {
				Debug.Print ("ERROR : Timer is working. force to abort");
				Abort (m_model);
			}
			m_model.m_worker = new Thread (ExecuteWorker);
			m_model.m_worker.Name = "CtrlTimer::ExecuteWorker";
			m_model.m_worker.Start ();
			return true;
		}

		public void SetTimeRelative (bool timeRelative)
		{
			m_changes.TimeRelative = timeRelative;
		}

		public void SetEnableRepeat (bool enableRepeat)
		{
			m_changes.EnableRepeat = enableRepeat;
		}

		public void SetEnableDuration (bool enableDuration)
		{
			m_changes.EnableDuration = enableDuration;
		}

		public void SetWaitTime (decimal hour, decimal minute)
		{
			// decimal.ToInt32 truncates toward zero, so hour 1.9 and minute 30.7 give 1 h 30 min;
			// values outside the int range throw OverflowException.
			m_changes.WaitTime = new MELVOBEX.Model.Val.TimeSpan (decimal.ToInt32 (hour), decimal.ToInt32 (minute), 0);
		}

		public void SetInvokeTime (DateTime dateTime)
		{
			m_changes.InvokeTime = dateTime;
		}

		public void SetAction (string action)
		{
			m_changes.Command = action;
		}

		public void SetRepeat (int hours, int minutes)
		{
			m_changes.Repeat = new MELVOBEX.Model.Val.TimeSpan (hours, minutes, 0);
		}

		public void SetDuration (int hours, int minutes)
		{
			m_changes.Duration = new MELVOBEX.Model.Val.TimeSpan (hours, minutes, 0);
		}

		public MELVOBEX.Model.Val.Timer GetModel ()
		{
			// Callers get a separate Timer built from m_model rather than the live instance that
			// the worker thread reads.
			return new MELVOBEX.Model.Val.Timer (m_model);
		}

		public void ApplyChanges ()
		{
			Abort (m_model);
			m_model.Assign (m_changes);
		}

		public void DiscardChanges ()
		{
			m_changes.Assign (m_model);
		}

		/// <summary>
		/// Static so any model can be stopped without its controller; a model whose m_workerState
		/// is null is left alone.
		/// </summary>
		public static void Abort (MELVOBEX.Model.Val.Timer model)
		{
			if (model.IsWorking ()) {
				model.m_workerState?.Set ();
			}
		}

		private void ExecuteWorker ()
		{
			ControlLog.Invoke (2, string.Format ("Timer[{0}] Start", m_model.Name));
			if (string.IsNullOrEmpty (m_model.Command)) {
				ControlLog.Invoke (1, string.Format ("Timer[{0}] Command is NULL", m_model.Name));
				return;
			}
			TimerTask timerTask = new TimerTask (m_requester, m_model, ControlLog);
			// The timer and event are kept in locals so the cleanup below compares against exactly
			// what this run used.
			System.Threading.Timer timer = m_model.m_timer = timerTask.Start ();
			AutoResetEvent workerState = m_model.m_workerState;
			UpdateList.Invoke (0);
			ControlLog.Invoke (2, string.Format ("Timer[{0}] Waiting...", m_model.Name));
			// WaitOne returns true when the event is set, as Abort does, and false when GetTimeout
			// elapses first.
			if (workerState.WaitOne (timerTask.GetTimeout (), false)) {
				ControlLog.Invoke (2, string.Format ("Timer[{0}] Waiting... completed.", m_model.Name));
			} else {
				ControlLog.Invoke (2, string.Format ("Timer[{0}] Waiting... canceled.", m_model.Name));
			}
			timer.Dispose ();
			// Only this worker's own timer and state are cleared; a worker that Execute started
			// meanwhile keeps its own. A later Abort or ApplyChanges reads m_workerState once.
			Interlocked.CompareExchange (ref m_model.m_timer, null, timer);
			Interlocked.CompareExchange (ref m_model.m_workerState, null, workerState);
			UpdateList.Invoke (0);
			ControlLog.Invoke (2, string.Format ("Timer[{0}] End", m_model.Name));
		}

		/// <summary>
		/// ReleaseResources runs only when disposing is true, which Dispose() passes; an override
		/// can add its own cleanup.
		/// </summary>
		protected virtual void Dispose (bool disposing)
		{
			if (disposing) {
				ReleaseResources ();
			}
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}
	}
}
