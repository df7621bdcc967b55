/*
 * Holds the serializable description of a panel: its name, grid scale, window size and location,
 * and separate lists of command and macro buttons. Each button inherits grid-cell geometry, label,
 * shortcut and keywords from PanelButton, and adds either command text or a macro name. The window
 * handles on buttons and on the panel are marked to be skipped by XML and data contract
 * serialization, so they exist only while a window is open. The static Check methods report
 * whether an XmlReader's current node has the class's tag name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace MELVOBEX.Model.Val
{
	/// <summary>
	/// Position and size of a button in grid cells, not pixels; CtrlPanel multiplies them by the
	/// panel's Scale to get pixels.
	/// </summary>
	public class Geometory
	{
		private static string TAG_MAIN = "Geometory";

		private Point m_pos;
		private Size m_size;

		public Point Pos
		{
			get
			{
				return this.m_pos;
			}
			set
			{
				this.m_pos = value;
			}
		}

		public Size Size
		{
			get
			{
				return this.m_size;
			}
			set
			{
				this.m_size = value;
			}
		}

		public Geometory()
		{
		}

		public static bool Check(XmlReader reader)
		{
			// Compares only the current node's name, so start and end tags with that name both
			// match.
			return reader.Name == Geometory.TAG_MAIN;
		}
	}

	public class PanelButton
	{
		private Geometory m_geometory;

		private string m_label;

		private CShortcutKeyConfig m_shortcutKey;

		private string[] m_keywords;

		private IntPtr m_handle;

		public Geometory geometory
		{
			get
			{
				return this.m_geometory;
			}
			set
			{
				this.m_geometory = value;
			}
		}

		public string label
		{
			get
			{
				return this.m_label;
			}
			set
			{
				this.m_label = value;
			}
		}

		public CShortcutKeyConfig ShortcutKey
		{
			get
			{
				return this.m_shortcutKey;
			}
			set
			{
				this.m_shortcutKey = value;
			}
		}

		public string[] Keywords
		{
			get
			{
				return this.m_keywords;
			}
			set
			{
				this.m_keywords = value;
			}
		}

		/// <summary>
		/// Window handle of the matching Button control. It is excluded from serialization, so it
		/// stays at its default until CtrlPanel creates or registers the control.
		/// </summary>
		[IgnoreDataMember]
		[XmlIgnore]
		public IntPtr handle
		{
			get
			{
				return this.m_handle;
			}
			set
			{
				this.m_handle = value;
			}
		}

		public PanelButton()
		{
			init();
		}

		/// <summary>
		/// A new button starts with an empty geometory, no shortcut and no keywords.
		/// </summary>
		private void init()
		{
			this.geometory = new Geometory();
			this.ShortcutKey = new CShortcutKeyConfig();
			this.Keywords = new string[0];
		}
	}

	public class CommandButton : PanelButton
	{
		private static string TAG_MAIN = "CommandButton";

		private string m_command;

		public string command
		{
			get
			{
				return this.m_command;
			}
			set
			{
				this.m_command = value;
			}
		}

		public static bool Check(XmlReader reader)
		{
			return reader.Name == CommandButton.TAG_MAIN;
		}
	}

	public class MacroButton : PanelButton
	{
		private string m_macroName;

		public string macroName
		{
			get
			{
				return this.m_macroName;
			}
			set
			{
				this.m_macroName = value;
			}
		}
	}

	public class Panel
	{
		private static string TAG_MAIN = "Panel";

		private string m_name;

		/// <summary>
		/// Pixel size of one grid cell; every button coordinate is multiplied or divided by it.
		/// </summary>
		private int m_scale;

		private List<CommandButton> m_commands;

		private List<MacroButton> m_macros;

		private Size m_windowSize;

		private Point m_windowLocation;

		/// <summary>
		/// When true, CtrlPanel refuses to store a new window size or location.
		/// </summary>
		private bool m_windowStatic;

		private ValueType m_handle;

		public string Name
		{
			get
			{
				return this.m_name;
			}
			set
			{
				this.m_name = value;
			}
		}

		public int Scale
		{
			get
			{
				return this.m_scale;
			}
			set
			{
				this.m_scale = value;
			}
		}

		public List<CommandButton> Commands
		{
			get
			{
				return this.m_commands;
			}
			set
			{
				this.m_commands = value;
			}
		}

		public List<MacroButton> Macros
		{
			get
			{
				return this.m_macros;
			}
			set
			{
				this.m_macros = value;
			}
		}

		public Size WindowSize
		{
			get
			{
				return this.m_windowSize;
			}
			set
			{
				this.m_windowSize = value;
			}
		}

		public Point WindowLocation
		{
			get
			{
				return this.m_windowLocation;
			}
			set
			{
				this.m_windowLocation = value;
			}
		}

		public bool WindowStatic
		{
			get
			{
				return this.m_windowStatic;
			}
			set
			{
				this.m_windowStatic = value;
			}
		}

		/// <summary>
		/// Panel window handle set through CtrlPanel.SetHandle and never serialized.
		/// </summary>
		[IgnoreDataMember]
		[XmlIgnore]
		public ValueType Handle
		{
			get
			{
				return this.m_handle;
			}
			set
			{
				this.m_handle = value;
			}
		}

		public Panel()
		{
			this.init();
		}

		public override string ToString()
		{
			return this.m_name;
		}

		public static bool Check(XmlReader reader)
		{
			return reader.Name == Panel.TAG_MAIN;
		}

		private void init()
		{
			// A new panel starts with 23-pixel cells and a movable 400 by 300 window at the
			// origin. Its button lists start empty, so Commands and Macros are not null after
			// construction.
			this.m_scale = 23;
			Size size = new Size(400, 300);
			this.m_windowSize = size;
			this.m_windowLocation = new Point(0, 0);
			this.m_windowStatic = false;
			this.m_commands = new List<CommandButton>();
			this.m_macros = new List<MacroButton>();
		}
	}
}
