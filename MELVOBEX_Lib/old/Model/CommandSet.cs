using System;
using System.ComponentModel;

namespace MELVOBEX.Model
{
    // List of commands
    public class CommandSet : BindingList<MELVOBEX.Model.Val.Command>
    {
        /// <summary>
        /// BindingList raises change notifications so bound controls refresh when commands are
        /// added or removed.
        /// </summary>
        public CommandSet()
        {
        }

        // Check whether a command of the given type exists
        public bool Contains(Type type)
        {
            foreach (MELVOBEX.Model.Val.Command command in this)
            {
                // Returns true on the first match; an empty set returns false.
                if (command.GetType() == type)
                {
                    return true;
                }
            }
            return false;
        }
    }

    // List of panels
    public class PanelSet : BindingList<MELVOBEX.Model.Val.Panel>
    {
        public PanelSet()
        {
        }
    }

    // List of macros
    public class MacroSet : BindingList<MELVOBEX.Model.Val.Macro>
    {
        public MacroSet()
        {
        }
    }

    // List of tasks
    public class TaskSet : BindingList<MELVOBEX.Model.Val.Task>
    {
        public TaskSet()
        {
        }
    }

    // List of timers
    public class TimerSet : BindingList<MELVOBEX.Model.Val.Timer>
    {
        public TimerSet()
        {
        }
    }

    // List of addresses
    public class AddressHistory : BindingList<string>
    {
        public AddressHistory()
        {
        }
    }
}
