/*
 * Steps through a macro's command list, one entry per SendNext call, with the signature of a timer
 * or thread-pool callback. String entries are sent through the requester, and every in-range index
 * raises OnExecuteSendCommand. After the last entry, the AutoResetEvent passed as state is
 * signalled.
 */
#define DEBUG
using System;
using System.Threading;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
    class CommandSender
    {
        /// <summary>
        /// Index of the next entry; it advances on every call, even past the end.
        /// </summary>
        private int idxCommand;
        NetworkRequester m_requester;
        Macro m_macro;
        public event OnExecuteSendCommandHandler OnExecuteSendCommand;

        public CommandSender(NetworkRequester requester, Macro macro)
        {
            m_requester = requester;
            m_macro = macro;
            idxCommand = 0;
        }

        public void SendNext(Object stateInfo)
        {
            int current = idxCommand;
            if (current < m_macro.Commands.Count)
            {
                if (m_macro.Commands[current] is string sendatom)
                {
                    m_requester.Send(sendatom);
                    System.Diagnostics.Debug.Print("{0} Send[{1}] {2}", DateTime.Now.ToString("h:mm:ss.fff"), idxCommand, m_macro.Commands[idxCommand]);
                }
                OnExecuteSendCommand?.Invoke(idxCommand);
            }
            // With three entries, the third call raises the index to 3 and sets the event; an
            // empty macro sets it on the first call.
            if(++idxCommand >= m_macro.Commands.Count)
            {
                (stateInfo as AutoResetEvent).Set();
            }
        }
    }
}
