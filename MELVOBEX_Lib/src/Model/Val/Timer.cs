/*
 * Holds the settings of a scheduled command plus references to the objects that run it.
 * TimeRelative chooses between waiting WaitTime and firing at InvokeTime, and EnableRepeat and
 * EnableDuration switch on the Repeat and Duration spans. The worker thread, threading timer and
 * AutoResetEvent are public fields excluded from XML and data-contract serialization and are set
 * outside this class. A non-null m_timer is the running state that ToString and IsWorking report.
 */
using System;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;

namespace MELVOBEX.Model.Val
{
    public class Timer
    {
        private string      m_name;
        private string      m_command;
        private bool        m_timeRelative;
        private TimeSpan    m_waitTime;
        private DateTime    m_invokeTime;    // Default:09:00:00 (Set when created)
        private bool        m_enableRepeat;  // Default:false
        private TimeSpan    m_repeat;        // Default:00:01:00
        private bool        m_enableDuration;    // Default:false
        private TimeSpan    m_duration;      // Default:00:01:00

        //The following member variables are not serialized.
        [IgnoreDataMember]
        [XmlIgnore]
        public  Thread                  m_worker;
        /// <summary>
        /// Only this field's null test decides the running state here; setting it to null makes
        /// ToString and IsWorking report the timer as disabled.
        /// </summary>
        [IgnoreDataMember]
        [XmlIgnore]
        public  System.Threading.Timer  m_timer;
        [IgnoreDataMember]
        [XmlIgnore]
        public  AutoResetEvent          m_workerState;

        private ValueType               m_handle;

        public Timer(Timer src)
        {
            // The copy shares the source's TimeSpan objects and running handles through Assign.
            Assign(src);
        }
        public Timer()
        {
            var     now      = DateTime.Now;
            // The default fire time is today at 09:00:00 local time, which may already be past,
            // e.g. for a timer created at 15:30.
            var     invoke   = new DateTime(now.Year, now.Month, now.Day, 9, 0, 0);
            var     oneMinute = new System.TimeSpan(0, 1, 0);

            m_timeRelative   = true;
            // Each span gets its own wrapper; System.TimeSpan is a struct, so the ref constructor
            // copies the one-minute value and the three spans stay independent.
            m_waitTime       = new TimeSpan(ref oneMinute);
            m_invokeTime     = invoke;
            m_repeat         = new TimeSpan(ref oneMinute);
            m_duration       = new TimeSpan(ref oneMinute);
        }
        public override string ToString()
        {
            // A timer named "Backup" shows "Backup : Running" while m_timer is set.
            if (m_timer != null) {  // Running
                return $"{m_name} : Running";
            }
            else {  // Disabled
                return $"{m_name} : Disabled";
            }
        }
        /// <summary>
        /// Copies references, not clones: the TimeSpan wrappers are shared, so Assign on the copy's
        /// WaitTime also changes the source, and a copy of a running timer reports running too.
        /// </summary>
        public Timer Assign(Timer src)
        {
            m_name           = src.m_name;
            m_command        = src.m_command;
            m_timeRelative   = src.m_timeRelative;
            m_waitTime       = src.m_waitTime;
            m_invokeTime     = src.m_invokeTime;
            m_enableRepeat   = src.m_enableRepeat;
            m_repeat         = src.m_repeat;
            m_enableDuration = src.m_enableDuration;
            m_duration       = src.m_duration;
            m_handle         = src.m_handle;

            m_worker         = src.m_worker;
            m_timer          = src.m_timer;
            m_workerState    = src.m_workerState;

            return this;
        }
        public string Name {
            get {
                return m_name;
            }
            set {
                m_name = value;
            }
        }
        public string Command {
            get {
                return m_command;
            }
            set {
                m_command = value;
            }
        }
        public bool TimeRelative {
            get {
                return m_timeRelative;
            }
            set {
                m_timeRelative = value;
            }
        }
        public TimeSpan WaitTime {
            get {
                return m_waitTime;
            }
            set {
                m_waitTime = value;
            }
        }
        public DateTime InvokeTime {
            get {
                return m_invokeTime;
            }
            set {
                m_invokeTime = value;
            }
        }
        public bool EnableRepeat {
            get {
                return m_enableRepeat;
            }
            set {
                m_enableRepeat = value;
            }
        }
        public TimeSpan Repeat {
            get {
                return m_repeat;
            }
            set {
                m_repeat = value;
            }
        }
        public bool EnableDuration {
            get {
                return m_enableDuration;
            }
            set {
                m_enableDuration = value;
            }
        }
        public TimeSpan Duration {
            get {
                return m_duration;
            }
            set {
                m_duration = value;
            }
        }
        /// <summary>
        /// The opaque handle is left out of both serializers, so it is lost when settings are saved
        /// and read back.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public ValueType Handle {
            get {
                return m_handle;
            }
            set {
                m_handle = value;
            }
        }
        public bool IsWorking()
        {
            return (m_timer != null);
        }
    }
}
