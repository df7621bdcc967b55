/*
 * Holds the settings of a scheduled task: a name, a bindable list of command strings and a task
 * type. It also holds a start time, daily and weekly recurrence counts with a list of weekdays, a
 * repeat interval with its unit, a duration with its unit and an enabled flag. Both constructors
 * call init first so every field has a default, and the XmlReader constructor then calls Load.
 * Check tells whether the reader's current node is named Task.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;

namespace MELVOBEX.Model {
	public class RSTask {

		/*******************************************/
		/*          Member variables               */
		/*******************************************/
		private String					strName;
		/// <summary>
		/// init always sets a new empty list, but the Commands setter can replace it with any list,
		/// null included.
		/// </summary>
		private BindingList<String>			lstCmd;
		private TaskType				eType;

		private DateTime				dtStart;
		// Recur daily
		private int						nRecurDaily;
		// Recur weekly
		private int						nRecurWeekly;
		/// <summary>
		/// Starts empty; the same list object is handed out through the DayOfWeek property, so
		/// callers change it in place.
		/// </summary>
		private List<DayOfWeek>			lstDayOfWeek;

		// Repeat check box
		private bool					bRepeat;
		/// <summary>
		/// Number of RepeatUnit units between repeats; the default is 1 with MINUTES.
		/// </summary>
		private int						nRepeatEvery;
		private TaskTimeUnit			eRepeatUnit;
		// For duration parameter
		private int						nDuration;
		/// <summary>
		/// Unit for the RepeatDuration value; the default is HOURS.
		/// </summary>
		private TaskTimeUnit			eDurntUnit;

		private bool					bEnabled;

		/*******************************************/
		/*             Contructors                 */
		/*******************************************/
		public RSTask(XmlReader reader) {
			init();
			// Load is called on an object that already holds every default from init.
			Load(reader);
		} //end RSTask(XmlReader reader)

		public RSTask() {
			init();
		}
		 

		/*******************************************/
		/*             Properties                 */
		/*******************************************/
		#region get_set 
		public String Name {
			get {
				return strName;
			}

			set {
				strName = value;
			}
		} //end public String Name

		public BindingList<String> Commands {
			get {
				return lstCmd;
			}

			set {
				lstCmd = value;
			}
		} //end public BindingList<String> Commands

		public TaskType Type {
			get {
				return eType;
			}

			set {
				eType = value;
			}
		} //end public TaskType Type

		/*
		 * Time and Date
		 */
		public DateTime StartTime {
			get {
				return dtStart;
			}

			set {
				dtStart = value;
			}
		} //end public DateTime StartTime

		public int RecurDaily {
			get {
				return nRecurDaily;
			}

			set {
				nRecurDaily = value;
			}
		}

		public int RecurWeekly {
			get {
				return nRecurWeekly;
			}

			set {
				nRecurWeekly = value;
			}
		}

		public List<DayOfWeek> DayOfWeek {
			get {
				return lstDayOfWeek;
			}

			set {
				lstDayOfWeek = value;
			}
		}

		/*
		 * Repeat
		 */
		public bool Repeat {
			get {
				return bRepeat;
			}

			set {
				bRepeat = value;
			}
		} //end public bool Repeat

		public int RepeatEvery {
			get {
				return nRepeatEvery;
			}

			set {
				nRepeatEvery = value;
			}
		} //end public int RepeatEvery

		public TaskTimeUnit RepeatUnit {
			get {
				return eRepeatUnit;
			}

			set {
				eRepeatUnit = value;
			}
		} //end public TaskTimeUnit RepeatUnit

		/*
		 * Duration
		 */
		public int RepeatDuration {
			get {
				return nDuration;
			}

			set {
				nDuration = value;
			}
		}

		public TaskTimeUnit DurationUnit {
			get {
				return eDurntUnit;
			}

			set {
				eDurntUnit = value;
			}
		}

		/*
		 * Enable
		 */
		public bool Enabled {
			get {
				return bEnabled;
			}

			set {
				bEnabled = value;
			}
		} //end public bool Enabled
		#endregion

		/*******************************************/
		/*              Methods                    */
		/*******************************************/
		#region methods 
		public override String ToString() {
			return Name;
		} //end override ToString()

		static private readonly String TAG_MAIN = "Task";

		public bool Save(XmlTextWriter writer) {
			return (true);
		} //end Save(XmlTextWriter writer)

		public bool Load(XmlReader reader) {
			return false;
		} //end Load(XmlReader reader)

		/// <summary>
		/// Only the node name is compared, so both the Task start tag and its end tag match.
		/// </summary>
		static public bool Check(XmlReader reader) {
			return (reader.Name == TAG_MAIN);
		}

		// Initialize methods
		private void init() {
			// Main
			Commands		= new BindingList<string>();
			Type			= TaskType.O_TIME;
			// DateTime.Now gives local time, so StartTime defaults to the moment the task object
			// is made.
			StartTime		= DateTime.Now;

			RecurDaily		= 1;
			RecurWeekly		= 1;
			DayOfWeek		= new List<DayOfWeek>();

			// Repeat is off by default, while RepeatEvery with RepeatUnit and RepeatDuration with
			// DurationUnit still start at 1 MINUTES and 1 HOURS.
			Repeat			= false;
			RepeatEvery		= 1;
			RepeatUnit		= TaskTimeUnit.MINUTES;
			RepeatDuration		= 1;
			DurationUnit	= TaskTimeUnit.HOURS;

			// Enable
			Enabled			= true;
		}
		#endregion
	} //end RSTask
} //end MELVOBEX
