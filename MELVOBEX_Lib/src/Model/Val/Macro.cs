/*
 * A named macro holding its command list, a step interval in seconds that defaults to 1, and a
 * window handle that both XML and data-contract serialization skip.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.Serialization;


namespace MELVOBEX.Model.Val
{
	public class Macro
	{
		private string name;
		private MacroCommands commands;
		private decimal interval;
		private ValueType handle;

		private static string TAG_MAIN = "Macro";

		public Macro()
		{
			this.Commands = new MacroCommands();
			this.Interval = 1;
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public MacroCommands Commands
		{
			get
			{
				return commands;
			}
			set
			{
				commands = value;
			}
		}

		public decimal Interval
		{
			get
			{
				return interval;
			}
			set
			{
				interval = value;
			}
		}

		[IgnoreDataMember]
		[XmlIgnore]
		public ValueType Handle
		{
			get
			{
				return handle;
			}
			set
			{
				handle = value;
			}
		}

		public override String ToString()
		{
			return name;
		}

		/// <summary>
		/// Compares only the reader's current node name with "Macro"; the node type is not checked.
		/// </summary>
		public static bool Check(XmlReader reader)
		{
			return (reader.Name == Macro.TAG_MAIN);
		}
	}
}
