/*
 * Holds one timer's settings: a command to run, either a relative wait or a fixed invoke time, and
 * optional repeat and duration spans with their enable flags. The span fields use this namespace's
 * TimeSpan wrapper class, not System.TimeSpan, since a type in the enclosing namespace is found
 * before those brought in by using directives. Beside the saved settings it carries the run-time
 * worker thread, threading timer and wait event, all kept out of serialization; a non-null
 * threading timer is what marks it as running in both ToString and IsWorking. Assign copies one
 * Timer into another, and the copy constructor is built on it.
 */
using System;
using System.Xml.Serialization;
using System.Threading;
using System.Runtime.Serialization;

namespace MELVOBEX.Model.Val
{
    public class Timer
    {
        string m_name;
        string m_command;
        bool m_timeRelative;
        TimeSpan m_waitTime;
        DateTime m_invokeTime;
        bool m_enableRepeat;
        TimeSpan m_repeat;
        bool m_enableDuration;
        TimeSpan m_duration;
        ValueType m_Handle;

        [XmlIgnore]
        [IgnoreDataMember]
        public System.Threading.Thread m_worker;
        [IgnoreDataMember]
        [XmlIgnore]
        public System.Threading.Timer m_timer;
        [IgnoreDataMember]
        [XmlIgnore]
        public System.Threading.AutoResetEvent m_workerState;

        public Timer(Timer src)
        {
            Assign(src);
        }

        public Timer()
        {
            // Defaults: relative mode with a one-minute wait, an invoke time of 9:00:00 on today's
            // date, and one-minute repeat and duration spans; EnableRepeat and EnableDuration stay
            // false as bool defaults, and name and command stay null.
            m_timeRelative = true;
            System.TimeSpan oneMinute = new System.TimeSpan(0, 1, 0);
            m_waitTime = new TimeSpan(ref oneMinute);
            DateTime now = DateTime.Now;
            m_invokeTime = new DateTime(now.Year, now.Month, now.Day, 9, 0, 0);
            // Each field gets its own wrapper, so changing one through Assign does not change
            // the others.
            m_repeat = new TimeSpan(ref oneMinute);
            m_duration = new TimeSpan(ref oneMinute);
        } //---------------------

        public override string ToString()
        {
            // For a timer named Backup this gives Backup : Running while a threading timer is
            // attached and Backup : Disabled otherwise.
            if (m_timer != null ) {
                return string.Format("{0} : Running", m_name);
            }
            else
            {
                return string.Format("{0} : Disabled", m_name);
            }
        }

        #region Properties

        public Timer Assign(Timer src) {
            m_name = src.m_name;
            m_command = src.m_command;
            m_timeRelative = src.m_timeRelative;
            // The span wrappers are copied, so changing one in place leaves the source as it is.
            m_waitTime = new TimeSpan(src.m_waitTime);
            m_invokeTime = src.m_invokeTime;
            m_enableRepeat = src.m_enableRepeat;
            m_repeat = new TimeSpan(src.m_repeat);
            m_enableDuration = src.m_enableDuration;
            m_duration = new TimeSpan(src.m_duration);
            m_Handle = src.m_Handle;
            // The run-time objects are shared, not copied, so the copy and the source then refer
            // to the same thread, timer and event.
            m_worker = src.m_worker;
            m_timer = src.m_timer;
            m_workerState = src.m_workerState;
            return this;
        }

        public string Name {
            set {
                m_name = value;
            }
            get {
                return m_name;
            }
        }
        
        public string Command { 
            set {
                m_command = value;
            }
            get {
                return m_command; 
            }
        }

        public bool TimeRelative { 
            set {
                m_timeRelative = value;
            }
            get {
                return m_timeRelative;
            }
        }
        
        /// <summary>
        /// The setter stores the given wrapper itself, so later changes made to that object through
        /// its Assign methods show up here too.
        /// </summary>
        public TimeSpan WaitTime { 
            set {
                m_waitTime = value;
            }
            get {
                return m_waitTime;
            }
        }

        public DateTime InvokeTime { 
            set {
                m_invokeTime = value;
            }
            get {
                return m_invokeTime;
            }
        }

        public bool EnableRepeat { 
            set {
                m_enableRepeat = value;
            }
            get {
                return m_enableRepeat;
            }
        }
        
        public TimeSpan Repeat { 
            set {
                m_repeat = value;
            }
            get {
                return m_repeat;
            }
        }
        
        public bool EnableDuration { 
            set {
                m_enableDuration = value;
            }
            get {
                return m_enableDuration;
            }
        }
        
        public TimeSpan Duration { 
            set {
                m_duration = value;
            }
            get {
                return m_duration;
            }
        }
        [XmlIgnore]
        [IgnoreDataMember]
        public ValueType Handle
        {
            set
            {
                m_Handle = value;
            }
            get
            {
                return m_Handle;
            }
        }

        #endregion

        /// <summary>
        /// Same test as ToString: working means a threading timer is attached, whatever the thread
        /// and event fields hold.
        /// </summary>
        public bool IsWorking()
        {
            return (m_timer != null) ? true : false;
        } //---------------------
    }
}
