/*
 * Holds the settings of one scheduled task: a name, an ordered list of command names, a start
 * time, recurrence counts and days, repeat and duration values, and an enabled flag. The
 * constructor fills every field through init, so a new Task is OneTime, starts now, is enabled,
 * has Repeat off with a repeat value of 1 minute and a duration of 1 hour. Check lets an XML
 * loader test whether the reader sits on a Task element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace MELVOBEX.Model.Val
{
	public class Task
	{
		private static string TAG_MAIN = "Task";

		private string m_name;

		private BindingList<string> m_commands;

		private TaskType m_type;

		private DateTime m_startTime;

		private int m_recurDaily;

		private int m_recurWeekly;

		private List<DayOfWeek> m_dayOfWeek;

		private bool m_repeat;

		private int m_repeatEvery;

		private TaskTimeUnit m_repeatUnit;

		private int m_repeatDuration;

		private TaskTimeUnit m_durationUnit;

		private bool m_enabled;

		public Task ()
		{
			init ();
		}

		public string Name {
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>
		/// CtrlTask binds this list directly, so replacing it through the setter leaves an existing
		/// binding on the old list.
		/// </summary>
		public BindingList<string> Commands {
			get { return m_commands; }
			set { m_commands = value; }
		}

		public TaskType Type {
			get { return m_type; }
			set { m_type = value; }
		}

		public DateTime StartTime {
			get { return m_startTime; }
			set { m_startTime = value; }
		}

		public int RecurDaily {
			get { return m_recurDaily; }
			set { m_recurDaily = value; }
		}

		public int RecurWeekly {
			get { return m_recurWeekly; }
			set { m_recurWeekly = value; }
		}

		public List<DayOfWeek> DayOfWeek {
			get { return m_dayOfWeek; }
			set { m_dayOfWeek = value; }
		}

		public bool Repeat {
			get { return m_repeat; }
			set { m_repeat = value; }
		}

		public int RepeatEvery {
			get { return m_repeatEvery; }
			set { m_repeatEvery = value; }
		}

		public TaskTimeUnit RepeatUnit {
			get { return m_repeatUnit; }
			set { m_repeatUnit = value; }
		}

		public int RepeatDuration {
			get { return m_repeatDuration; }
			set { m_repeatDuration = value; }
		}

		public TaskTimeUnit DurationUnit {
			get { return m_durationUnit; }
			set { m_durationUnit = value; }
		}

		public bool Enabled {
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public override string ToString ()
		{
			return m_name;
		}

		public static bool Check (XmlReader reader)
		{
			// Compares only the current node's name, case-sensitively, and does not move the
			// reader.
			return reader.Name == TAG_MAIN;
		}

		private void init ()
		{
			m_commands = new BindingList<string> ();
			m_type = TaskType.OneTime;
			// Local time from DateTime.Now, so StartTime carries DateTimeKind.Local.
			DateTime now = DateTime.Now;
			m_startTime = now;
			m_recurDaily = 1;
			m_recurWeekly = 1;
			m_dayOfWeek = new List<DayOfWeek> ();
			m_repeat = false;
			m_repeatEvery = 1;
			m_repeatUnit = TaskTimeUnit.Minutes;
			m_repeatDuration = 1;
			m_durationUnit = TaskTimeUnit.Hours;
			m_enabled = true;
		}
	}

	public enum TaskType
	{
		OneTime
	}

	public enum TaskTimeUnit
	{
		Minutes,
		Hours
	}
}
