using MELVOBEX;
using MELVOBEX.Model.Val;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MELVOBEX
{
	/// <summary>
	/// Links a Panel model to its Windows Forms buttons by window handle, converts between pixels
	/// and grid cells, and sends commands or runs macros.
	/// </summary>
	public class CtrlPanel
	{
		private OnPanelButtonChangeHandler m_onPanelButtonChange;

		private MELVOBEX.Model.Val.Panel m_model;

		private NetworkRequester m_requester;

		private Controller m_parent;

		public event OnPanelButtonChangeHandler OnPanelButtonChange
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// The accessors are synchronized so that concurrent subscribers cannot lose each
				// other's combined delegate.
				this.m_onPanelButtonChange = (OnPanelButtonChangeHandler)Delegate.Combine(this.m_onPanelButtonChange, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_onPanelButtonChange = (OnPanelButtonChangeHandler)Delegate.Remove(this.m_onPanelButtonChange, value);
				GC.KeepAlive(this);
			}
		}

		public CtrlPanel(MELVOBEX.Model.Val.Panel model, Controller parent)
		{
			this.m_model = model;
			// Commands go to the local host unless a requester is passed to the internal
			// constructor.
			this.m_requester = new NetworkRequester("localhost");
			this.m_parent = parent;
		}

		internal CtrlPanel(MELVOBEX.Model.Val.Panel model, Controller parent, NetworkRequester requster)
		{
			this.m_model = model;
			this.m_requester = requster;
			this.m_parent = parent;
		}

		/// <summary>
		/// Command buttons are searched before macros, so a handle found in both lists sends its
		/// command. Returns false when no button matches.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Execute(ValueType btn)
		{
			foreach (CommandButton current in this.m_model.Commands)
			{
				if (current.handle == (IntPtr)btn)
				{
					bool flag = this.m_requester.Send(current.command);
					GC.KeepAlive(this);
					return flag;
				}
			}
			foreach (MacroButton macroButton in this.m_model.Macros)
			{
				if (macroButton.handle == (IntPtr)btn)
				{
					this.m_parent.ExecuteMacro(macroButton.macroName);
					GC.KeepAlive(this);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The standard button is three cells wide and one cell high, for example 69x23 pixels at
		/// scale 23.
		/// </summary>
		public Size GetStdBtnSize()
		{
			Size size = new Size(this.m_model.Scale * 3, this.m_model.Scale);
			Size size1 = size;
			GC.KeepAlive(this);
			return size1;
		}

		public int GetGridSize()
		{
			int scale = this.m_model.Scale;
			GC.KeepAlive(this);
			return scale;
		}

		/// <summary>
		/// Always returns true. The button's Name becomes the command string.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool AddCommandButton(Button btn)
		{
			CommandButton commandButton = new CommandButton()
			{
				command = btn.Name
			};
			this.SetPanelButtonProperty(commandButton, btn);
			this.m_model.Commands.Add(commandButton);
			GC.KeepAlive(this);
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool AddMacroButton(Button btn)
		{
			MacroButton macroButton = new MacroButton()
			{
				macroName = btn.Name
			};
			this.SetPanelButtonProperty(macroButton, btn);
			this.m_model.Macros.Add(macroButton);
			GC.KeepAlive(this);
			return true;
		}

		/// <summary>
		/// Returns directly after Remove, so the list is never enumerated again after it has
		/// changed.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool RemoveButton(Button btn)
		{
			foreach (CommandButton current in this.m_model.Commands)
			{
				if (current.handle == btn.Handle)
				{
					this.m_model.Commands.Remove(current);
					GC.KeepAlive(this);
					return true;
				}
			}
			foreach (MacroButton macroButton in this.m_model.Macros)
			{
				if (macroButton.handle == btn.Handle)
				{
					this.m_model.Macros.Remove(macroButton);
					GC.KeepAlive(this);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Integer division rounds pixels down to whole cells. At scale 23, x=50 is stored as cell
		/// 2, so the position snaps when the button is reloaded.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool MoveButton(Button btn)
		{
			PanelButton panelButton;
			Point size;
			IntPtr handle = btn.Handle;
			panelButton = this.FindPanelButton(handle);
			if (panelButton != null)
			{
				Point location = btn.Location;
				size = btn.Location;
				Point point = new Point(size.X / this.m_model.Scale, location.Y / this.m_model.Scale);
				panelButton.geometory.Pos = point;
				GC.KeepAlive(this);
				return true;
			}
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool ResizeButton(Button btn)
		{
			PanelButton panelButton;
			Size size;
			IntPtr handle = btn.Handle;
			panelButton = this.FindPanelButton(handle);
			if (panelButton != null)
			{
				Size size1 = btn.Size;
				size = btn.Size;
				Size size2 = new Size(size.Width / this.m_model.Scale, size1.Height / this.m_model.Scale);
				panelButton.geometory.Size = size2;
				GC.KeepAlive(this);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Appends a new control for every stored button and gives each one the next tab index.
		/// Returns false even when buttons were added.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool LoadButtons(List<Button> btns)
		{
			// A null list is rejected before any button handles are created.
			if (btns == null)
			{
				return false;
			}
			Button button = null;
			foreach (CommandButton current in this.m_model.Commands)
			{
				button = this.CreateButton(current);
				button.Name = current.command;
				button.TabIndex = btns.Count;
				btns.Add(button);
			}
			foreach (MacroButton macroButton in this.m_model.Macros)
			{
				button = this.CreateButton(macroButton);
				button.Name = macroButton.macroName;
				button.TabIndex = btns.Count;
				btns.Add(button);
			}
			GC.KeepAlive(this);
			return false;
		}

		public string GetPanelName()
		{
			string name = this.m_model.Name;
			GC.KeepAlive(this);
			return name;
		}

		public Size GetWindowSize()
		{
			Size windowSize = this.m_model.WindowSize;
			GC.KeepAlive(this);
			return windowSize;
		}

		/// <summary>
		/// A static window keeps its stored size, and the call returns false to say the value was
		/// ignored.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool SetWindowSize(Size clientSize)
		{
			if (!this.m_model.WindowStatic)
			{
				this.m_model.WindowSize = clientSize;
				GC.KeepAlive(this);
				return true;
			}
			return false;
		}

		public Point GetWindowLocation()
		{
			Point windowLocation = this.m_model.WindowLocation;
			GC.KeepAlive(this);
			return windowLocation;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool SetWindowLocation(Point windowLocation)
		{
			if (!this.m_model.WindowStatic)
			{
				this.m_model.WindowLocation = windowLocation;
				GC.KeepAlive(this);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the command or macro name. Returns an empty string when no button has this
		/// handle.
		/// </summary>
		public string GetName(IntPtr btnHandle)
		{
			foreach (CommandButton current in this.m_model.Commands)
			{
				if (current.handle == btnHandle)
				{
					string str = current.command;
					GC.KeepAlive(this);
					return str;
				}
			}
			foreach (MacroButton macroButton in this.m_model.Macros)
			{
				if (macroButton.handle == btnHandle)
				{
					string macroName = macroButton.macroName;
					GC.KeepAlive(this);
					return macroName;
				}
			}
			GC.KeepAlive(this);
			return "";
		}

		public string GetButtonLabel(IntPtr btnHandle)
		{
			PanelButton panelButton = this.FindPanelButton(btnHandle);
			if (panelButton != null)
			{
				string label = panelButton.label;
				GC.KeepAlive(this);
				return label;
			}
			GC.KeepAlive(this);
			return "";
		}

		public Keys GetButtonShortcut(IntPtr btnHandle)
		{
			PanelButton panelButton = this.FindPanelButton(btnHandle);
			if (panelButton != null)
			{
				// Uses the implicit conversion from CShortcutKeyConfig to Keys.
				Keys keys = panelButton.ShortcutKey;
				GC.KeepAlive(this);
				return keys;
			}
			GC.KeepAlive(this);
			return Keys.None;
		}

		public void SetButtonLabel(IntPtr btnHandle, string btnLabel)
		{
			OnPanelButtonChangeHandler onPanelButtonChangeHandler;
			PanelButton panelButton = this.FindPanelButton(btnHandle);
			if (panelButton != null)
			{
				panelButton.label = btnLabel;
				// The handler is copied to a local first, so a subscriber removed on another
				// thread cannot make the delegate null between the check and the call.
				onPanelButtonChangeHandler = this.m_onPanelButtonChange;
				if (onPanelButtonChangeHandler != null)
				{
					onPanelButtonChangeHandler(btnHandle);
				}
			}
		}

		public void SetButtonShortcut(IntPtr btnHandle, Keys shortcutKey)
		{
			PanelButton panelButton = this.FindPanelButton(btnHandle);
			if (panelButton != null)
			{
				panelButton.ShortcutKey.op_Assign(shortcutKey);
			}
			GC.KeepAlive(this);
		}

		public void SetHandle(ValueType handle)
		{
			this.m_model.Handle = handle;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Checks that tgt, given in grid cells, overlaps no stored button apart from the one with
		/// this handle. Pass null to check against every button.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool TestGeometory(ValueType handle, Geometory tgt)
		{
			Size size = tgt.Size;
			Point pos = tgt.Pos;
			Rectangle rectangle = new Rectangle(pos, size);
			foreach (CommandButton current in this.m_model.Commands)
			{
				if (!this.TestPanelButton(handle, ref rectangle, current))
				{
					GC.KeepAlive(this);
					return false;
				}
			}
			foreach (MacroButton macroButton in this.m_model.Macros)
			{
				if (!this.TestPanelButton(handle, ref rectangle, macroButton))
				{
					GC.KeepAlive(this);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The first button whose shortcut matches wins, and command buttons are checked before
		/// macros.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool ExecuteShortcutKey(Keys keyData)
		{
			foreach (CommandButton commandButton in this.m_model.Commands)
			{
				if ((Keys)commandButton.ShortcutKey == keyData)
				{
					IntPtr intPtr1 = commandButton.handle;
					bool flag1 = this.Execute(intPtr1);
					GC.KeepAlive(this);
					return flag1;
				}
			}
			foreach (MacroButton current in this.m_model.Macros)
			{
				if ((Keys)current.ShortcutKey == keyData)
				{
					IntPtr intPtr = current.handle;
					bool flag = this.Execute(intPtr);
					GC.KeepAlive(this);
					return flag;
				}
			}
			GC.KeepAlive(this);
			return false;
		}

		public void SetKeywords(IntPtr btnHandle, string[] keywords)
		{
			PanelButton panelButton = this.FindPanelButton(btnHandle);
			if (panelButton != null)
			{
				panelButton.Keywords = keywords;
			}
			GC.KeepAlive(this);
		}

		public string[] GetKeywords(IntPtr btnHandle)
		{
			PanelButton panelButton = this.FindPanelButton(btnHandle);
			if (panelButton != null)
			{
				string[] keywords = panelButton.Keywords;
				GC.KeepAlive(this);
				return keywords;
			}
			GC.KeepAlive(this);
			return new string[0];
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsMacroButton(IntPtr btnHandle)
		{
			foreach (MacroButton macroButton in this.m_model.Macros)
			{
				if (btnHandle == macroButton.handle)
				{
					GC.KeepAlive(this);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Stores the control's pixel geometry as grid cells, rounding down, together with its
		/// handle and text. Always returns true.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private bool SetPanelButtonProperty(PanelButton panelButton, Button btn)
		{
			IntPtr handle;
			Size size;
			Size size1;
			Point size2;
			Point location = btn.Location;
			size2 = btn.Location;
			Point point1 = new Point(size2.X / this.m_model.Scale, location.Y / this.m_model.Scale);
			panelButton.geometory.Pos = point1;
			size1 = btn.Size;
			size = btn.Size;
			Size size3 = new Size(size.Width / this.m_model.Scale, size1.Height / this.m_model.Scale);
			panelButton.geometory.Size = size3;
			handle = btn.Handle;
			panelButton.handle = handle;
			panelButton.label = btn.Text;
			GC.KeepAlive(this);
			return true;
		}

		/// <summary>
		/// Reading button.Handle forces the native window to be created, so the stored handle is
		/// valid from this point for lookups.
		/// </summary>
		private Button CreateButton(PanelButton panelButton)
		{
			Size size;
			Size size1;
			Point point1;
			Button button = new Button();
			Point location = panelButton.geometory.Pos;
			point1 = panelButton.geometory.Pos;
			Point point2 = new Point(this.m_model.Scale * point1.X, this.m_model.Scale * location.Y);
			button.Location = point2;
			size1 = panelButton.geometory.Size;
			size = panelButton.geometory.Size;
			Size size3 = new Size(this.m_model.Scale * size.Width, this.m_model.Scale * size1.Height);
			button.Size = size3;
			button.Text = panelButton.label;
			button.UseVisualStyleBackColor = true;
			IntPtr handle = button.Handle;
			panelButton.handle = handle;
			GC.KeepAlive(this);
			return button;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool TestPanelButton(ValueType handle, ref Rectangle tgtRect, PanelButton panelButton)
		{
			Size size;
			Point point;
			// The button being tested is skipped so it cannot overlap with itself while it is
			// moved.
			if (handle != null && panelButton.handle == (IntPtr)handle)
			{
				GC.KeepAlive(this);
				return true;
			}
			size = panelButton.geometory.Size;
			point = panelButton.geometory.Pos;
			Rectangle rectangle = new Rectangle(point, size);
			Rectangle rectangle1 = Rectangle.Intersect(tgtRect, rectangle);
			// Rectangles that only touch along an edge give an empty intersection, so adjacent
			// buttons are allowed.
			if (rectangle1.Width != 0 && rectangle1.Height != 0)
			{
				GC.KeepAlive(this);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns null when no stored button has this handle.
		/// </summary>
		private PanelButton FindPanelButton(IntPtr btnHandle)
		{
			foreach (CommandButton commandButton in this.m_model.Commands)
			{
				if (commandButton.handle == btnHandle)
				{
					GC.KeepAlive(this);
					return commandButton;
				}
			}
			foreach (MacroButton current in this.m_model.Macros)
			{
				if (current.handle == btnHandle)
				{
					GC.KeepAlive(this);
					return current;
				}
			}
			return null;
		}
	}
}
