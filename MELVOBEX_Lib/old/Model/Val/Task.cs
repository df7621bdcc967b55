/*
 * Holds the settings of one scheduled task: a name, a list of command strings, a TaskType, a start
 * time, daily and weekly recurrence counts, a list of weekdays, an enabled flag, and optional
 * repetition given as an interval and a duration, each with its own TaskTimeUnit. Every field is
 * filled by init from the constructor, so a new Task is complete without further setup. The class
 * only stores values; ToString shows the name and Check recognises a Task element by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace MELVOBEX.Model.Val
{
    public class Task
    {
        #region member variables

        string m_name;
        BindingList<String> m_commands;
        TaskType m_type;
        DateTime m_startTime;
        int m_recurDaily;
        int m_recurWeekly;
        /// <summary>
        /// The element type here is System.DayOfWeek: in a type position C# looks only for types,
        /// so the property of the same name declared below does not hide it.
        /// </summary>
        List<DayOfWeek> m_dayOfWeek;
        bool m_repeat;
        int m_repeatEvery;
        TaskTimeUnit m_repeatUnit;
        int m_repeatDuration;
        TaskTimeUnit m_durationUnit;
        bool m_enabled;

        #endregion

        public Task()
        {
            init();
        }

        public string Name {
            set
            {
                m_name = value;
            }
            get { return m_name; }
        }
        public BindingList<String> Commands {
            set
            {
                m_commands = value;
            }
            get
            {
                return m_commands;
            }
        }
        public TaskType Type {
            set
            {
                m_type = value;
            }
            get
            {
                return m_type;
            }
        }
        public DateTime StartTime {
            set
            {
                m_startTime = value;
            }
            get
            {
                return m_startTime;
            }
        }
        public int RecurDaily {
            set
            {
                m_recurDaily = value;
            }
            get
            {
                return m_recurDaily;
            }
        }
        public int RecurWeekly {
            set
            {
                m_recurWeekly = value;
            }
            get
            {
                return m_recurWeekly;
            }
        }
        public List<DayOfWeek> DayOfWeek
        {
            set
            {
                m_dayOfWeek = value;
            }
            get
            {
                return m_dayOfWeek;
            }
        }
        public bool Repeat {
            set {
                m_repeat = value;
            }
            get {
                return m_repeat;
            }
        }
        public int RepeatEvery
        {
            set
            {
                m_repeatEvery = value;
            }
            get
            {
                return m_repeatEvery;
            }
        }
        public TaskTimeUnit RepeatUnit
        {
            set
            {
                m_repeatUnit = value;
            }
            get
            {
                return m_repeatUnit;
            }
        }
        public int RepeatDuration
        {
            set
            {
                m_repeatDuration = value;
            }
            get
            {
                return m_repeatDuration;
            }
        }
        public TaskTimeUnit DurationUnit
        {
            set
            {
                m_durationUnit = value;
            }
            get
            {
                return m_durationUnit;
            }
        }
        public bool Enabled
        {
            set
            {
                m_enabled = value;
            }
            get
            {
                return m_enabled;
            }
        }
        
        /// <summary>
        /// Returns Name, which is null until set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        static String TAG_MAIN = "Task";
        public static bool Check(XmlReader reader)
        {
            // The conditional gives the same result as the bare comparison; the current node's
            // name must be exactly Task, prefix included.
            return (reader.Name == TAG_MAIN) ? true : false;

        }

        /// <summary>
        /// Defaults: TaskType Once starting at the time of construction, recurrence counts of 1, no
        /// weekdays chosen, Repeat off with RepeatEvery 1 in Minute and RepeatDuration 1 in Hour,
        /// and enabled. A Task built now and saved later keeps that construction time as StartTime
        /// unless it is changed.
        /// </summary>
        void init()
        {
            Commands = new BindingList<String>();
            Type = TaskType.Once;
            StartTime = DateTime.Now;
            RecurDaily = 1;
            RecurWeekly = 1;
            DayOfWeek = new List<DayOfWeek>();
            Repeat = false;
            RepeatEvery = 1;
            RepeatUnit = TaskTimeUnit.Minute;
            RepeatDuration = 1;
            DurationUnit = TaskTimeUnit.Hour;
            Enabled = true;
        }
    }
}
