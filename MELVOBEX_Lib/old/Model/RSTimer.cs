/*
 * Holds the settings of one timer: a name, a command string, a relative flag with a wait time, an
 * invoke time, and repeat and duration spans, each with an enable flag. It also carries runtime
 * thread, timer and event references. Save appends the settings as child elements of an RSTimer
 * element under the document's MELVOBEX root, and Load reads them back from such a node by child
 * name. Assign copies every setting and runtime reference from another instance and is used by the
 * copy constructor. Whether the timer counts as running depends only on m_timer being set.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Threading;

namespace MELVOBEX.Model {
	public class RSTimer {
		/*******************************************/
		/*             Member Variables            */
		/*******************************************/
		// Common
		private	String			strName;
		private	String			str_cmd;

		//    -Wait
		private bool			bRelative;
		/// <summary>
		/// WaitTime, Repeat and Duration use the model TimeSpan class from this namespace, which
		/// takes precedence over System.TimeSpan from the using directive; they are references and
		/// stay null if never set.
		/// </summary>
		private TimeSpan		dtWaitdate;

		//    -Time
		private DateTime		dtTime;

		//    -Repeat
		private bool			bRepeat;
		private TimeSpan		dtRepeatTerm;
		private bool			bDuration;
		private TimeSpan		dtDurTerm;

		// Runtime
		private ValueType		objHandle;
		/// <summary>
		/// Runtime state only; kept out of serialization and shared, not cloned, by Assign.
		/// </summary>
		[XmlIgnore()]
		public Thread				m_worker;
		[XmlIgnore()]
		public Timer				m_timer;
		[XmlIgnore()]
		public AutoResetEvent		m_workerState;

		/*******************************************/
		/*             Contructors                 */
		/*******************************************/
		public RSTimer(XmlNode node) {
			// Only Load runs, so any setting whose child node is missing keeps its default: null
			// for strings and spans, false for flags, and DateTime.MinValue for InvokeTime.
			Load(node);
		}

		public RSTimer(RSTimer src) {
			Assign(src);
		}

		public RSTimer() {
			TimeRelative = true;
			WaitTime = new TimeSpan(0, 1, 0);
			DateTime Top = DateTime.Now;
			// InvokeTime defaults to 09:00:00 on the current local date.
			InvokeTime = new DateTime(Top.Year, Top.Month, Top.Day, 9, 0, 0);
			Repeat = new TimeSpan(0, 1, 0);
			Duration = new TimeSpan(0, 1, 0);
		}
		 
		/*******************************************/
		/*             Methods                     */
		/*******************************************/
		#region methods 

		public override String ToString() {
			String str;
			// Example: Name "Alarm" with m_timer set gives "Alarm : Running"; with m_timer null it
			// gives "Alarm : Disabled", whatever m_worker holds.
			if(IsWorking()) {
				str = String.Format("{0} : Running", Name);
			} else {
				str = String.Format("{0} : Disabled", Name);
			}
			return str;
		} //end ToString()

		/// <summary>
		/// Copies every setting and runtime reference from src and returns this. The span objects
		/// and the thread, timer and event are shared with src rather than duplicated, so a change
		/// to any of them shows in both instances.
		/// </summary>
		public RSTimer Assign(RSTimer src) {
			Name = src.Name;
			Command = src.Command;
			TimeRelative = src.TimeRelative;
			WaitTime = src.WaitTime;
			InvokeTime = src.InvokeTime;
			EnableRepeat = src.EnableRepeat;
			Repeat = src.Repeat;
			EnableDuration = src.EnableDuration;
			Duration = src.Duration;
			Handle = src.Handle;
			m_worker = src.m_worker;
			m_timer = src.m_timer;
			m_workerState = src.m_workerState;
			return (this);
		} //end op_assign
		#endregion

		/*******************************************/
		/*             Properties                  */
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

		public String Command {
			get {
				return str_cmd;
			}

			set {
				str_cmd = value;
			}
		} //end public String Command


		public bool TimeRelative {
			get {
				return bRelative;
			}

			set {
				bRelative = value;
			}
		} //end public bool TimeRelative

		public TimeSpan WaitTime {
			get {
				return dtWaitdate;
			}

			set {
				dtWaitdate = value;
			}
		} //end public TimeSpan WaitTime

		public DateTime InvokeTime {
			get {
				return dtTime;
			}

			set {
				dtTime = value;
			}
		} //end public DateTime InvokeTime

		public bool EnableRepeat {
			get {
				return bRepeat;
			}

			set {
				bRepeat = value;
			}
		} //end public bool EnableRepeat

		public TimeSpan Repeat {
			get {
				return dtRepeatTerm;
			}

			set {
				dtRepeatTerm = value;
			}
		} //end public TimeSpan Repeat

		public bool EnableDuration {
			get {
				return bDuration;
			}

			set {
				bDuration = value;
			}
		} //end public bool EnableDuration

		public TimeSpan Duration {
			get {
				return dtDurTerm;
			}

			set {
				dtDurTerm = value;
			}
		} //end public TimeSpan Duration

		[XmlIgnore()]
		public ValueType Handle {
			get {
				return objHandle;
			}

			set {
				objHandle = value;
			}
		} //end public ValueType Handle
		#endregion

		/*******************************************/
		/*                  Methods                */
		/*******************************************/
		#region methods 

		public bool Save(XmlDocument doc) {
			XmlNode node		= null;

			// Only appends under a root element named MELVOBEX; without it nothing is written and
			// false returned.
			XmlNode pnode		= doc.SelectSingleNode("MELVOBEX");
			if(pnode != null) {
				node			= doc.CreateElement("RSTimer");

				// Each call appends a new RSTimer element, so saving twice leaves two entries.
				pnode.AppendChild(node);
				XmlNode child;

				child				= doc.CreateElement("Name");
				child.AppendChild(doc.CreateTextNode(Name));
				node.AppendChild(child);

				child				= doc.CreateElement("Command");
				child.AppendChild(doc.CreateTextNode(Command));
				node.AppendChild(child);

				child				= doc.CreateElement("TimeRelative");
				// Formatting a bool gives True or False, the exact text Load compares against.
				child.AppendChild(doc.CreateTextNode(String.Format("{0}", TimeRelative)));
				node.AppendChild(child);

				child				= doc.CreateElement("WaitTime");
				child.AppendChild(doc.CreateTextNode(WaitTime.ToString()));
				node.AppendChild(child);

				child				= doc.CreateElement("InvokeTime");
				// Only the time of day is kept, in the current culture's long time pattern, e.g.
				// 9:00:00 AM under en-US; when Load parses it back, DateTime.Parse supplies the
				// date of the day the load runs.
				child.AppendChild(doc.CreateTextNode(InvokeTime.ToLongTimeString()));
				node.AppendChild(child);

				child				= doc.CreateElement("EnableRepeat");
				child.AppendChild(doc.CreateTextNode(String.Format("{0}", EnableRepeat)));
				node.AppendChild(child);

				child				= doc.CreateElement("Repeat");
				child.AppendChild(doc.CreateTextNode(Repeat.ToString()));
				node.AppendChild(child);

				child				= doc.CreateElement("EnableDuration");
				child.AppendChild(doc.CreateTextNode(EnableDuration.ToString()));
				node.AppendChild(child);

				child				= doc.CreateElement("Duration");
				child.AppendChild(doc.CreateTextNode(Duration.ToString()));
				node.AppendChild(child);

				return (true);
			}
			else {
				return (false);
			}
		}

		/// <summary>
		/// Sets each property whose child node exists and leaves the rest unchanged; the result is
		/// true only if all nine nodes were found. A text that TimeSpan.Parse or DateTime.Parse
		/// cannot read throws, and the properties set before it stay changed.
		/// </summary>
		public bool Load(XmlNode node) {
			if(node == null) {
				return (false);
			}
			else {
				bool    bree = true;

				XmlNode name		= node.SelectSingleNode("Name");
				if(name != null) {
					Name	= name.InnerText;
				}
				else {
					bree	= false;
				}

				XmlNode cmd			= node.SelectSingleNode("Command");
				if(cmd != null) {
					Command	= cmd.InnerText;
				}
				else {
					bree    = false;
				}

				XmlNode time_relative	= node.SelectSingleNode("TimeRelative");
				if(time_relative != null) {
					// Case-sensitive match on True: a stored value of true or 1 reads as false.
					TimeRelative	= time_relative.InnerText == String.Format("{0}", true);
				}
				else {
					bree    = false;
				}

				XmlNode wait_time			= node.SelectSingleNode("WaitTime");
				if(wait_time != null) {
					// Parses the text that Save wrote, e.g. 1.02:03:04 is 1 day, 2 hours, 3
					// minutes and 4 seconds, then wraps it in the model TimeSpan.
					System.TimeSpan temp	= System.TimeSpan.Parse(wait_time.InnerText);
					WaitTime				= new TimeSpan(ref temp);
				}
				else {
					bree					= false;
				}

				XmlNode time				= node.SelectSingleNode("InvokeTime");
				if(time != null) {
					DateTime temp			= DateTime.Parse(time.InnerText);
					InvokeTime				= temp;
				}
				else {
					bree					= false;
				}

				XmlNode repeat				= node.SelectSingleNode("EnableRepeat");
				if(repeat != null) {
					EnableRepeat			= repeat.InnerText == String.Format("{0}", true);
				}
				else {
					bree					= false;
				}

				XmlNode repeat_term			= node.SelectSingleNode("Repeat");
				if(repeat_term != null) {
					System.TimeSpan temp	= System.TimeSpan.Parse(repeat_term.InnerText);
					Repeat					= new TimeSpan(ref temp);
				}
				else {
					bree					= false;
				}

				XmlNode duration			= node.SelectSingleNode("EnableDuration");
				if(duration != null) {
					EnableDuration			= duration.InnerText == String.Format("{0}", true);
				}
				else {
					bree					= false;
				}

				XmlNode duration_term		= node.SelectSingleNode("Duration");
				if(duration_term != null) {
					System.TimeSpan temp	= System.TimeSpan.Parse(duration_term.InnerText);
					Duration				= new TimeSpan(ref temp);
				}
				else {
					bree					= false;
				}

				return bree;
			}
		} //end Load(XmlNode node)

		/// <summary>
		/// Looks only at m_timer; m_worker and m_workerState are not checked.
		/// </summary>
		public bool IsWorking() {
			bool bWorking = false;
			if(m_timer != null) {
				bWorking = true;
			}
			return bWorking;
		} //end IsWorking()
		#endregion
	} //end RSTimer
} //end MELVOBEX
