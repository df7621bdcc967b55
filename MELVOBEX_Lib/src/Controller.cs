/*
 * Abstract base that owns the configuration and a single ModelSet of commands, panels, macros,
 * tasks and timers. It provides the shared operations on them: creating items with default names,
 * renaming, deleting, clearing, repairing duplicate names and opening their form windows.
 * Subclasses supply the GetCtrl factories and view entry points, which ShowView, ExecuteMacro and
 * the forms use to get a controller for one model item. Init has to load the configuration before
 * the log level or the license can be read from it. UI layers learn of changes through four
 * events, each raised through a local copy of its delegate.
 */
using System;
using System.Net.Sockets;
using System.Xml;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using System.Windows.Forms;
using System.Threading;

using System.ServiceModel;
using MELVOBEX.Model;
using MELVOBEX.Model.Val;
using Timer = MELVOBEX.Model.Val.Timer;
using Panel = MELVOBEX.Model.Val.Panel;

namespace MELVOBEX
{
    public abstract class Controller
    {
        public static int SERVER_TCP_PORT = 9995;

        public static string NETREQ_LIST = "LIST";
        public static string NETREQ_LED = "LED";
        public static string NETREQ_COMMAND = "COMMAND";
        public static string NETREQ_MACRO = "MACRO";

        public static string NETREQ_END_LIST = "<999ENDOFLIST>";
        public static string NETREQ_BYE = "BYE";
        public static string NETREQ_READY = "READY";

        public event OnConnectionChangeHandler OnConnectionChange;
        public event OnCommandSelectionChangeHandler OnCommandSelectionChange;
        public event OnChangeStatusTextHandler OnStatusTextChange;
        public event OnUpdateTimerListHandler OnUpdateTimerList;

        /// <summary>
        /// Verbosity threshold. ChangeStatusText forwards a message only when its level is at or
        /// below this value, and Init may overwrite it from the LogLevel element.
        /// </summary>
        protected int m_logLevel = 2;
        protected Conf conf;

        public abstract void CloseConnection();
        public abstract CtrlTimer GetCtrl(MELVOBEX.Model.Val.Timer model);
        public abstract CtrlTask GetCtrl(MELVOBEX.Model.Val.Task model);
        public abstract CtrlMacro GetCtrl(MELVOBEX.Model.Val.Macro model);
        public abstract CtrlPanel GetCtrl(MELVOBEX.Model.Val.Panel model);
        public abstract void ShowPanelView(int idx);
        public abstract void ShowMacroView(int idx);

        /// <summary>
        /// The getters below return the live collections of this set rather than copies, and a
        /// subclass may replace the whole set.
        /// </summary>
        protected ModelSet modelSet = new ModelSet();

        public Controller()
        {
            conf = new Conf();
        }

        public virtual bool Init(string configFilePath)
        {
            // The file is loaded first. LogLevel is searched for at any depth, and only the first
            // match is used.
            conf.Load(configFilePath);
            XmlDocument doc = conf.GetDoc();
            if (doc != null)
            {
                XmlNode node = doc.SelectSingleNode("//LogLevel");
                if (node != null)
                {
                    System.Diagnostics.Debug.WriteLine("nLogLevel " + node.InnerText);
                    // A LogLevel that is not a whole number makes Int32.Parse throw, and Init does
                    // not catch it.
                    m_logLevel = Int32.Parse(node.InnerText);
                }
            }
            return true;
        }

        public virtual bool Fin()
        {
            return true;
        }

        public bool IsLicensed()
        {
            XmlDocument doc = conf.GetDoc();
            if (doc != null)
            {
                XmlNode node = doc.SelectSingleNode("//License");
                if (node != null)
                {
                    string blank = "";
                    // Whitespace is removed anywhere in the text, not only at the ends, so a key
                    // that is wrapped over several lines or indented in the file still matches the
                    // fixed string it is compared with.
                    string license = node.InnerText.Trim().Replace("\n", blank).Replace("\r", blank).Replace("\t", blank).Replace(" ", blank);
                    return license == "LICENSE_KEY_PLACEHOLDER";
                }
            }
            // A missing document or a missing License element counts as unlicensed.
            return false;
        }

        public MELVOBEX.Model.CommandSet GetCommandSet()
        {
            return modelSet.command;
        }

        public MELVOBEX.Model.PanelSet GetRSPanelSet()
        {
            return modelSet.panel;
        }
        public MELVOBEX.Model.MacroSet GetRSMacroSet()
        {
            return modelSet.macro;
        }
        public MELVOBEX.Model.TaskSet GetRSTaskSet()
        {
            return modelSet.task;
        }
        public MELVOBEX.Model.TimerSet GetRSTimerSet()
        {
            return modelSet.timer;
        }
        public bool HasCommandName(string name)
        {
            return HasCommandName(name, -1);
        }
        public bool HasCommandName(string name, int excludeIdx)
        {
            return GetCommandIdx(name, excludeIdx) >= 0 ? true : false;
        }
        public int GetCommandIdx(string name)
        {
            return GetCommandIdx(name, -1);
        }
        /// <summary>
        /// Returns the first index whose Name matches, skipping excludeIdx so that a rename can
        /// check for clashes with the other items only. Passing -1 skips nothing. Example: for
        /// names A, B, A with excludeIdx 0, looking up A gives 2.
        /// </summary>
        public int GetCommandIdx(string name, int excludeIdx)
        {
            for (int idx = 0; idx < modelSet.command.Count; ++idx)
            {
                if (idx == excludeIdx) continue;
                if (modelSet.command[idx].Name == name)
                {
                    return idx;
                }
            }
            return -1;
        }

        public void ChangeStatusText(int logLevel, string message)
        {
            // Example: with m_logLevel 2, a level 4 message is dropped. With m_logLevel 3, a level
            // 3 message is printed to debug output and also passed to OnStatusTextChange.
            if (m_logLevel >= logLevel)
            {
                if (logLevel >= 3)
                {
                    System.Diagnostics.Debug.Print(message);
                }
                // Copying the delegate before the null test means a handler removed on another
                // thread between the test and the call cannot cause a NullReferenceException.
                OnChangeStatusTextHandler handler = OnStatusTextChange;
                if (handler != null)
                {
                    handler(message);
                }
            }
        }

        public MELVOBEX.Model.Val.Panel NewPanel()
        {
            MELVOBEX.Model.Val.Panel panel = new MELVOBEX.Model.Val.Panel();
            // The number is the count before adding, so the first panel is named New Panel 0.
            // Unlike NewMacro, no uniqueness check is made.
            panel.Name = String.Format("New Panel {0}", modelSet.panel.Count);
            modelSet.panel.Add(panel);
            return panel;
        }
        public MELVOBEX.Model.Val.Macro NewMacro()
        {
            // Candidates run from count+1 up to 2*count+1, stopping at the first free name. With
            // two macros it tries New Macro 3, then 4, then 5. That gives count+1 distinct names
            // against count existing macros, so one of them is always free.
            int MACRO_NO_OFFSET = 1;
            int maxOffset = modelSet.macro.Count + MACRO_NO_OFFSET;
            String name = String.Format("New Macro {0}", modelSet.macro.Count + MACRO_NO_OFFSET);
            if (!CheckMacroName(name))
            {
                bool found = false;
                while (MACRO_NO_OFFSET < maxOffset)
                {
                    MACRO_NO_OFFSET += 1;
                    name = String.Format("New Macro {0}", modelSet.macro.Count + MACRO_NO_OFFSET);
                    if (CheckMacroName(name))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return null;
                }
            }
            MELVOBEX.Model.Val.Macro macro = new MELVOBEX.Model.Val.Macro();
            macro.Name = name;
            modelSet.macro.Add(macro);
            return macro;
        }
        public MELVOBEX.Model.Val.Task NewTask()
        {
            MELVOBEX.Model.Val.Task task = new MELVOBEX.Model.Val.Task();
            task.Name = String.Format("New Task {0}", modelSet.task.Count);
            modelSet.task.Add(task);
            return task;
        }
        public MELVOBEX.Model.Val.Timer NewTimer()
        {
            MELVOBEX.Model.Val.Timer timer = new MELVOBEX.Model.Val.Timer();
            timer.Name = String.Format("New Timer {0}", modelSet.timer.Count);
            modelSet.timer.Add(timer);
            return timer;
        }

        public bool SetName(Macro model, String name)
        {
            // An unchanged name returns early, because CheckMacroName would otherwise find this
            // macro itself and reject the name.
            if (model.Name == name)
            {
                return true;
            }
            if (CheckMacroName(name) == false)
            {
                MessageBox.Show("Duplicated Macro Name");
                return false;
            }
            model.Name = name;
            // ResetItem raises the list's item-changed notification so that anything bound to the
            // list redraws the renamed entry. The model's Handle and new name are then passed to
            // UpdateFormView.
            modelSet.macro.ResetItem(modelSet.macro.IndexOf(model));
            Utility.UpdateFormView(model.Handle, name);
            return true;
        }

        public void SetName(Timer model, String name)
        {
            // Timer and panel names are set without a duplicate check. CheckDuplicatedNames can
            // rename clashing items later.
            model.Name = name;
            modelSet.timer.ResetItem(modelSet.timer.IndexOf(model));
            Utility.UpdateFormView(model.Handle, name);
        }

        public void SetName(Panel model, String name)
        {
            model.Name = name;
            modelSet.panel.ResetItem(modelSet.panel.IndexOf(model));
            Utility.UpdateFormView(model.Handle, name);
        }

        public void ShowTimerView(int idx)
        {
            if (0 <= idx && idx < modelSet.timer.Count)
            {
                ShowView(modelSet.timer[idx]);
            }
        }
        public void DeletePanel(int idx)
        {
            if (0 <= idx && idx < modelSet.panel.Count)
            {
                // The form is closed before the item is removed, while the index still refers to
                // it.
                Utility.CloseFormView(modelSet.panel[idx].Handle);
                modelSet.panel.RemoveAt(idx);
            }
        }
        public void DeleteMacro(int idx)
        {
            if (0 <= idx && idx < modelSet.macro.Count)
            {
                Utility.CloseFormView(modelSet.macro[idx].Handle);
                modelSet.macro.RemoveAt(idx);
            }
        }
        public void DeleteTimer(int idx)
        {
            if (0 <= idx && idx < modelSet.timer.Count)
            {
                Timer timer = modelSet.timer[idx];
                Thread worker = timer.m_worker;
                // A running worker thread needs confirmation. Cancel leaves the timer in place,
                // and OK stops it through CtrlTimer.Abort before its form is closed and the timer
                // is removed.
                if (worker != null && worker.IsAlive)
                {
                    if (MessageBox.Show("Timer is now working. Stop it?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != DialogResult.OK)
                    {
                        return;
                    }
                    CtrlTimer.Abort(timer);
                }
                Utility.CloseFormView(timer.Handle);
                modelSet.timer.RemoveAt(idx);
            }
        }

        public void ClearPanel()
        {
            CloseAllPanelView();
            modelSet.panel.Clear();
        }
        public void ClearMacro()
        {
            CloseAllMacroView();
            modelSet.macro.Clear();
        }
        public void ClearTimer()
        {
            // The prompt appears once for each running timer. A single Cancel stops the whole
            // clear with nothing removed. Once all prompts are accepted, CloseAllTimerView aborts
            // the running workers.
            foreach (Timer timer in modelSet.timer)
            {
                Thread worker = timer.m_worker;
                if (worker != null && worker.IsAlive)
                {
                    if (MessageBox.Show("Some timers are now working. Stop them?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != DialogResult.OK)
                    {
                        return;
                    }
                }
            }
            CloseAllTimerView();
            modelSet.timer.Clear();
        }

        public bool ClearAll()
        {
            // Commands are cleared first and without a prompt. If the timer prompt is then
            // cancelled, the commands, panels and macros are already gone while the timers remain,
            // and the result is still true.
            modelSet.command.Clear();
            ClearPanel();
            ClearMacro();
            ClearTimer();
            return true;
        }

        public bool ExecuteMacro(String name)
        {
            // Uses the first macro with that name and returns its Execute result. Returns false
            // when no macro matches.
            foreach (MELVOBEX.Model.Val.Macro macro in modelSet.macro)
            {
                if (macro.Name == name)
                {
                    return GetCtrl(macro).Execute();
                }
            }
            return false;
        }
        public void ExecuteMacro(int idx)
        {
            // An out-of-range index does nothing, and the Execute result is discarded.
            if (idx < 0 || modelSet.macro.Count <= idx)
            {
                return;
            }
            GetCtrl(modelSet.macro[idx]).Execute();
        }

        protected void RaiseOnConnectionChange(string address, int idx)
        {
            OnConnectionChangeHandler handler = OnConnectionChange;
            if (handler != null)
            {
                handler(address, idx);
            }
        }
        protected void RaiseOnCommandSelectionChange(int idx)
        {
            OnCommandSelectionChangeHandler handler = OnCommandSelectionChange;
            if (handler != null)
            {
                handler(idx);
            }
        }
        protected void RaiseOnStatusTextChange(string statusText)
        {
            OnChangeStatusTextHandler handler = OnStatusTextChange;
            if (handler != null)
            {
                handler(statusText);
            }
        }
        protected void RaiseOnUpdateTimerList(int idx)
        {
            OnUpdateTimerListHandler handler = OnUpdateTimerList;
            if (handler != null)
            {
                handler(idx);
            }
        }

        protected bool CheckDuplicatedNames()
        {
            // The |= operator always evaluates its right side, so all four lists are checked even
            // after an earlier one has changed.
            bool changed = CheckDuplicatedNamesCommand();
            changed |= CheckDuplicatedNamesPanel();
            changed |= CheckDuplicatedNamesTimer();
            changed |= CheckDuplicatedNamesMacro();
            return changed;
        }
        protected bool CheckDuplicatedNamesCommand()
        {
            bool changed = false;
            for (int i = 0; i < modelSet.command.Count; ++i)
            {
                for (int j = i + 1; j < modelSet.command.Count; ++j)
                {
                    // A non-null result from MendName becomes the new name of the later item j. A
                    // null result leaves the item as it is.
                    string newName = Utility.MendName(modelSet.command[i].Name, modelSet.command[j].Name);
                    if (newName != null)
                    {
                        modelSet.command[j].Name = newName;
                        modelSet.command.ResetItem(j);
                        changed = true;
                    }
                }
            }
            // A renamed item may now match another name, so the whole pass repeats until a pass
            // changes nothing. The return value reports whether the first pass changed anything.
            if (changed)
            {
                CheckDuplicatedNamesCommand();
            }
            return changed;
        }
        protected bool CheckDuplicatedNamesPanel()
        {
            bool changed = false;
            for (int i = 0; i < modelSet.panel.Count; ++i)
            {
                for (int j = i + 1; j < modelSet.panel.Count; ++j)
                {
                    string newName = Utility.MendName(modelSet.panel[i].Name, modelSet.panel[j].Name);
                    if (newName != null)
                    {
                        modelSet.panel[j].Name = newName;
                        modelSet.panel.ResetItem(j);
                        changed = true;
                    }
                }
            }
            if (changed)
            {
                CheckDuplicatedNamesPanel();
            }
            return changed;
        }
        protected bool CheckDuplicatedNamesTimer()
        {
            bool changed = false;
            for (int i = 0; i < modelSet.timer.Count; ++i)
            {
                for (int j = i + 1; j < modelSet.timer.Count; ++j)
                {
                    string newName = Utility.MendName(modelSet.timer[i].Name, modelSet.timer[j].Name);
                    if (newName != null)
                    {
                        modelSet.timer[j].Name = newName;
                        modelSet.timer.ResetItem(j);
                        changed = true;
                    }
                }
            }
            if (changed)
            {
                CheckDuplicatedNamesTimer();
            }
            return changed;
        }
        protected bool CheckDuplicatedNamesMacro()
        {
            bool changed = false;
            for (int i = 0; i < modelSet.macro.Count; ++i)
            {
                for (int j = i + 1; j < modelSet.macro.Count; ++j)
                {
                    string newName = Utility.MendName(modelSet.macro[i].Name, modelSet.macro[j].Name);
                    if (newName != null)
                    {
                        modelSet.macro[j].Name = newName;
                        modelSet.macro.ResetItem(j);
                        changed = true;
                    }
                }
            }
            if (changed)
            {
                CheckDuplicatedNamesMacro();
            }
            return changed;
        }


        /// <summary>
        /// Same as RaiseOnUpdateTimerList. ClientController passes this method to each CtrlTimer as
        /// its timer-list callback.
        /// </summary>
        protected void UpdateTimerList(int idx)
        {
            OnUpdateTimerListHandler handler = OnUpdateTimerList;
            if (handler != null)
            {
                handler(idx);
            }
        }

        protected void CloseAllPanelView()
        {
            foreach (MELVOBEX.Model.Val.Panel panel in modelSet.panel)
            {
                Utility.CloseFormView(panel.Handle);
            }
        }
        protected void CloseAllMacroView()
        {
            foreach (MELVOBEX.Model.Val.Macro macro in modelSet.macro)
            {
                Utility.CloseFormView(macro.Handle);
            }
        }
        protected void CloseAllTimerView()
        {
            // Running workers are aborted here without a prompt. Callers that want confirmation,
            // such as ClearTimer, ask before calling.
            foreach (MELVOBEX.Model.Val.Timer timer in modelSet.timer)
            {
                Thread worker = timer.m_worker;
                if (worker != null && worker.IsAlive)
                {
                    CtrlTimer.Abort(timer);
                }
                Utility.CloseFormView(timer.Handle);
            }
        }

        protected void ShowView(Timer model)
        {
            // A null Handle means no form is open for this model, so a new one is created.
            // Otherwise the existing window is looked up and brought to the front, and nothing
            // happens when the handle no longer maps to a control.
            if (model.Handle == null)
            {
                FormTimer formTimer = new FormTimer(GetCtrl(model), this);
                formTimer.Show();
            }
            else
            {
                Control ctrl = Control.FromHandle((IntPtr)model.Handle);
                if (ctrl != null)
                {
                    ctrl.BringToFront();
                }
            }
        }
        protected void ShowView(Macro model, bool editable)
        {
            if (model.Handle == null)
            {
                // The macro form receives only its controller, while the timer form also receives
                // this controller.
                FormMacro formMacro = new FormMacro(GetCtrl(model));
                formMacro.SetEditable(editable);
                formMacro.Show();
            }
            else
            {
                Control ctrl = Control.FromHandle((IntPtr)model.Handle);
                if (ctrl != null)
                {
                    ctrl.BringToFront();
                }
            }
        }
        protected void ShowView(Panel model, bool editable)
        {
            if (model.Handle == null)
            {
                FormPanel formPanel = new FormPanel(GetCtrl(model));
                formPanel.SetEditable(editable);
                formPanel.Show();
            }
            else
            {
                Control ctrl = Control.FromHandle((IntPtr)model.Handle);
                if (ctrl != null)
                {
                    ctrl.BringToFront();
                }
            }
        }

        /// <summary>
        /// True means the name is free. The comparison is exact and case-sensitive.
        /// </summary>
        protected bool CheckMacroName(String name)
        {
            foreach (MELVOBEX.Model.Val.Macro macro in modelSet.macro)
            {
                if (macro.Name == name)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
