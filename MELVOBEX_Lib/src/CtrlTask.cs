using System;
using System.ComponentModel;
using System.Windows.Forms;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
	/// <summary>
	/// Binds a Task model to a requester; the public constructor always connects to localhost.
	/// </summary>
	public class CtrlTask
	{
		private Task m_model;

		private NetworkRequester m_requester;

		public CtrlTask (Task model)
		{
			m_model = model;
			m_requester = new NetworkRequester ("localhost");
		}

		internal CtrlTask (Task model, NetworkRequester requster)
		{
			m_model = model;
			m_requester = requster;
		}

		public BindingList<string> GetDataSource ()
		{
			return m_model.Commands;
		}

		/// <summary>
		/// Expects a drag payload of ListBox selected items, each an Infrared, and appends their
		/// names; a payload without that format is refused.
		/// </summary>
		public bool AddCommands (IDataObject dataObject)
		{
			if (dataObject == null || !dataObject.GetDataPresent (typeof(ListBox.SelectedObjectCollection))) {
				return false;
			}
			// A non-Infrared item throws here, leaving earlier items already added.
			foreach (Infrared infrared in (ListBox.SelectedObjectCollection)dataObject.GetData (typeof(ListBox.SelectedObjectCollection))) {
				if (infrared != null) {
					m_model.Commands.Add (infrared.Name);
				}
			}
			return true;
		}

		public bool Execute ()
		{
			return true;
		}

		public Task GetModel ()
		{
			return m_model;
		}

		private void ExecuteWorker ()
		{
		}
	}
}
