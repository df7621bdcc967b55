/*
 * Adapts a Task model for a form. It exposes the model's command-name list as a binding source and
 * appends names taken from a ListBox selection carried in an IDataObject, such as a drop or paste.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
    public class CtrlTask
    {
        private Task m_model;
        private NetworkRequester m_requester;

        public CtrlTask(Task model)
        {
            m_model = model;
            // The public constructor opens its own connection to the local machine; the internal
            // one reuses a requester the caller already holds.
            m_requester = new NetworkRequester("localhost");
        }
        internal CtrlTask(Task model, NetworkRequester requster)
        {
            m_model = model;
            m_requester = requster;
        }

        public BindingList<string> GetDataSource()
        {
            var result = m_model.Commands;
            GC.KeepAlive(this);
            return result;
        }

        public bool AddCommands(IDataObject dataObject)
        {
            // A payload without that format is refused.
            if(dataObject == null || !dataObject.GetDataPresent(typeof(ListBox.SelectedObjectCollection)))
                return false;

            // Every selected item is cast to Infrared and only its Name is stored, so the model
            // keeps names rather than the objects; null entries are skipped.
            foreach(Infrared command in (ListBox.SelectedObjectCollection)dataObject.GetData(typeof(ListBox.SelectedObjectCollection)))
            {
                if(command != null)
                {
                    m_model.Commands.Add(command.Name);
                }
            }
            GC.KeepAlive(this);
            return true;
        }

        public bool Execute()
        {
            return true;
        }

        public Task GetModel()
        {
            return m_model;
        }

        void ExecuteWorker()
        {
        }
    }
}
