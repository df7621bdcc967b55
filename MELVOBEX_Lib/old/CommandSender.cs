/*
 * Steps through a macro's command list one entry per SendNext call. Each string entry goes out
 * through the shared requester, and subscribers are told the index. Once the last index has
 * passed, the AutoResetEvent handed in as state is set.
 */
using MELVOBEX.Model.Val;
using System;
using System.Diagnostics;
using System.Threading;

namespace MELVOBEX
{
    internal class CommandSender
    {

        public event OnExecuteSendCommandHandler OnExecuteSendCommand;

        // 初期化
        NetworkRequester m_requester;
        Macro m_macro;
        int idxCommand;
        public CommandSender(NetworkRequester requester, Macro macro)
        {
            m_requester = requester;
            m_macro = macro;
            idxCommand = 0;
        }

        // 実行
        public void SendNext(Object stateInfo)
        {
            if (idxCommand < m_macro.Commands.Count)
            {
                var command = m_macro.Commands[idxCommand] as string;
                if (command != null)
                {
                    m_requester.Send(command);
                    Debug.Print("{0} Send[{1}] {2}",DateTime.Now.ToString("h:mm:ss.fff"), idxCommand, m_macro.Commands[idxCommand]);
                }

                // The handler is copied to a local first, so a subscriber that detaches between
                // the null check and the call cannot cause a null invocation.
                var toExecuteMacro = OnExecuteSendCommand;
                if (toExecuteMacro != null)
                {
                    toExecuteMacro(idxCommand);
                }

            }

            // The index advances on every call, even past the end. With an empty list the first
            // call already sets the event; with three commands it is set on the third call.
            if (m_macro.Commands.Count <= ++idxCommand)
            {
                (stateInfo as AutoResetEvent).Set();
            }
            GC.KeepAlive(this);
        }
    }


}
