/*
 * Connects a WinForms panel window to its Panel model. It turns on-screen buttons into model
 * entries whose position and size are stored in grid cells of Scale pixels. It rebuilds Button
 * controls from those entries, and runs a button's action when the button is clicked or its
 * shortcut key is pressed. Buttons are matched to entries by window handle, which is only set when
 * LoadButtons, AddCommandButton or AddMacroButton reads a control's Handle, so handle lookups find
 * nothing before then. A command button sends its command text through a NetworkRequester, a macro
 * button passes its macro name to the parent Controller, and every lookup scans Commands before
 * Macros and stops at the first match.
 */
using MELVOBEX;
using MELVOBEX.Model.Val;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MELVOBEX
{
	public class CtrlPanel
	{
		/// <summary>
		/// Backing delegate for OnPanelButtonChange; only SetButtonLabel raises it, passing the
		/// handle of the button whose label changed.
		/// </summary>
		private OnPanelButtonChangeHandler m_onPanelButtonChange;

		private MELVOBEX.Model.Val.Panel m_model;

		/// <summary>
		/// Sends command text for command buttons; the public constructor points it at localhost,
		/// while the internal constructor takes a requester from the caller.
		/// </summary>
		private NetworkRequester m_requester;

		private Controller m_parent;

		public event OnPanelButtonChangeHandler OnPanelButtonChange
		{
			// Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
			// calls cannot overwrite each other's combined delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_onPanelButtonChange = (OnPanelButtonChangeHandler)Delegate.Combine(this.m_onPanelButtonChange, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_onPanelButtonChange = (OnPanelButtonChangeHandler)Delegate.Remove(this.m_onPanelButtonChange, value);
			}
		}

		public CtrlPanel(MELVOBEX.Model.Val.Panel model, Controller parent)
		{
			this.m_model = model;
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
		/// Finds the entry whose handle matches and runs it. A command returns its Send result, a
		/// macro is handed to the parent and reports true, and an unknown handle returns false. btn
		/// must be a boxed IntPtr, because the unboxing cast throws for any other type.
		/// </summary>
		public bool Execute(ValueType btn)
		{
			foreach (CommandButton current in this.m_model.Commands)
			{
				if (current.handle == (IntPtr)btn)
				{
					return this.m_requester.Send(current.command);
				}
			}
			foreach (MacroButton macroButton in this.m_model.Macros)
			{
				if (macroButton.handle == (IntPtr)btn)
				{
					this.m_parent.ExecuteMacro(macroButton.macroName);
					return true;
				}
			}
			return false;
		}

		public Size GetStdBtnSize()
		{
			// A standard button is three grid cells wide and one tall; with the default Scale of
			// 23 that is 69 by 23 pixels.
			return new Size(this.m_model.Scale * 3, this.m_model.Scale);
		}

		public int GetGridSize()
		{
			return this.m_model.Scale;
		}

		public bool AddCommandButton(Button btn)
		{
			// The control's Name becomes the command text that Execute later sends.
			CommandButton commandButton = new CommandButton()
			{
				command = btn.Name
			};
			this.SetPanelButtonProperty(commandButton, btn);
			this.m_model.Commands.Add(commandButton);
			return true;
		}

		public bool AddMacroButton(Button btn)
		{
			MacroButton macroButton = new MacroButton()
			{
				macroName = btn.Name
			};
			this.SetPanelButtonProperty(macroButton, btn);
			this.m_model.Macros.Add(macroButton);
			return true;
		}

		public bool RemoveButton(Button btn)
		{
			foreach (CommandButton current in this.m_model.Commands)
			{
				// Removing inside foreach works only because the method returns at once; going on
				// with the loop after Remove would throw on the next iteration.
				if (current.handle == btn.Handle)
				{
					this.m_model.Commands.Remove(current);
					return true;
				}
			}
			foreach (MacroButton macroButton in this.m_model.Macros)
			{
				if (macroButton.handle == btn.Handle)
				{
					this.m_model.Macros.Remove(macroButton);
					return true;
				}
			}
			return false;
		}

		public bool MoveButton(Button btn)
		{
			PanelButton panelButton = this.FindPanelButton(btn.Handle);
			if (panelButton != null)
			{
				// Pixels are divided by Scale with integer truncation: with Scale 23 a button
				// dropped at x = 50 is stored as column 2 and is recreated at x = 46.
				panelButton.geometory.Pos = new Point(btn.Location.X / this.m_model.Scale, btn.Location.Y / this.m_model.Scale);
				return true;
			}
			return false;
		}

		public bool ResizeButton(Button btn)
		{
			PanelButton panelButton = this.FindPanelButton(btn.Handle);
			if (panelButton != null)
			{
				panelButton.geometory.Size = new Size(btn.Size.Width / this.m_model.Scale, btn.Size.Height / this.m_model.Scale);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Appends one Button per model entry, commands first, and gives each a TabIndex equal to
		/// its index in btns, so tab order continues after any buttons already in the list.
		/// Creating each control also writes its new handle into the model entry, which later
		/// lookups depend on.
		/// </summary>
		public bool LoadButtons(List<Button> btns)
		{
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
			return false;
		}

		public string GetPanelName()
		{
			return this.m_model.Name;
		}

		public Size GetWindowSize()
		{
			return this.m_model.WindowSize;
		}

		public bool SetWindowSize(Size clientSize)
		{
			// A static window keeps its stored size, and the false result tells the caller the
			// change was refused.
			if (!this.m_model.WindowStatic)
			{
				this.m_model.WindowSize = clientSize;
				return true;
			}
			return false;
		}

		public Point GetWindowLocation()
		{
			return this.m_model.WindowLocation;
		}

		public bool SetWindowLocation(Point windowLocation)
		{
			// Same WindowStatic guard as SetWindowSize.
			if (!this.m_model.WindowStatic)
			{
				this.m_model.WindowLocation = windowLocation;
				return true;
			}
			return false;
		}

		public string GetName(IntPtr btnHandle)
		{
			foreach (CommandButton current in this.m_model.Commands)
			{
				if (current.handle == btnHandle)
				{
					return current.command;
				}
			}
			foreach (MacroButton macroButton in this.m_model.Macros)
			{
				if (macroButton.handle == btnHandle)
				{
					return macroButton.macroName;
				}
			}
			// An empty string means the handle belongs to no button.
			return "";
		}

		public string GetButtonLabel(IntPtr btnHandle)
		{
			PanelButton panelButton = this.FindPanelButton(btnHandle);
			if (panelButton != null)
			{
				return panelButton.label;
			}
			return "";
		}

		public Keys GetButtonShortcut(IntPtr btnHandle)
		{
			PanelButton panelButton = this.FindPanelButton(btnHandle);
			if (panelButton != null)
			{
				return panelButton.ShortcutKey;
			}
			return Keys.None;
		}

		public void SetButtonLabel(IntPtr btnHandle, string btnLabel)
		{
			OnPanelButtonChangeHandler onPanelButtonChangeHandler;
			PanelButton panelButton = this.FindPanelButton(btnHandle);
			if (panelButton != null)
			{
				panelButton.label = btnLabel;
				// The delegate is copied to a local before the null check, so a handler removed in
				// between cannot leave a null to invoke.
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
				// Updates the existing CShortcutKeyConfig in place through Assign instead of
				// replacing it; unlike SetButtonLabel, this raises no change event.
				panelButton.ShortcutKey.Assign(shortcutKey);
			}
		}

		public void SetHandle(ValueType handle)
		{
			this.m_model.Handle = handle;
		}

		/// <summary>
		/// Returns true when tgt, given in grid cells, overlaps no button. When handle is not null
		/// it names the button being moved or resized, so that button is not tested against itself.
		/// </summary>
		public bool TestGeometory(ValueType handle, Geometory tgt)
		{
			Rectangle rectangle = new Rectangle(tgt.Pos, tgt.Size);
			foreach (CommandButton current in this.m_model.Commands)
			{
				if (!this.TestPanelButton(handle, ref rectangle, current))
				{
					return false;
				}
			}
			foreach (MacroButton macroButton in this.m_model.Macros)
			{
				if (!this.TestPanelButton(handle, ref rectangle, macroButton))
				{
					return false;
				}
			}
			return true;
		}

		public bool ExecuteShortcutKey(Keys keyData)
		{
			// The first button whose shortcut equals keyData is run through Execute with its boxed
			// handle, so a key shared by two buttons only triggers the one found first.
			foreach (CommandButton commandButton in this.m_model.Commands)
			{
				if ((Keys)commandButton.ShortcutKey == keyData)
				{
					return this.Execute(commandButton.handle);
				}
			}
			foreach (MacroButton current in this.m_model.Macros)
			{
				if ((Keys)current.ShortcutKey == keyData)
				{
					return this.Execute(current.handle);
				}
			}
			return false;
		}

		public void SetKeywords(IntPtr btnHandle, string[] keywords)
		{
			PanelButton panelButton = this.FindPanelButton(btnHandle);
			if (panelButton != null)
			{
				panelButton.Keywords = keywords;
			}
		}

		public string[] GetKeywords(IntPtr btnHandle)
		{
			PanelButton panelButton = this.FindPanelButton(btnHandle);
			if (panelButton != null)
			{
				return panelButton.Keywords;
			}
			// An unknown handle yields an empty array, never null.
			return new string[0];
		}

		public bool IsMacroButton(IntPtr btnHandle)
		{
			foreach (MacroButton macroButton in this.m_model.Macros)
			{
				if (btnHandle == macroButton.handle)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies the control's geometry in grid cells, its handle and its text into the entry;
		/// reading btn.Handle makes WinForms create the window handle if it does not exist yet.
		/// </summary>
		private bool SetPanelButtonProperty(PanelButton panelButton, Button btn)
		{
			panelButton.geometory.Pos = new Point(btn.Location.X / this.m_model.Scale, btn.Location.Y / this.m_model.Scale);
			panelButton.geometory.Size = new Size(btn.Size.Width / this.m_model.Scale, btn.Size.Height / this.m_model.Scale);
			panelButton.handle = btn.Handle;
			panelButton.label = btn.Text;
			return true;
		}

		/// <summary>
		/// Converts grid cells back to pixels by multiplying by Scale. Reading button.Handle
		/// creates the control's window handle at once, so the entry can be matched by it.
		/// </summary>
		private Button CreateButton(PanelButton panelButton)
		{
			Button button = new Button();
			button.Location = new Point(this.m_model.Scale * panelButton.geometory.Pos.X, this.m_model.Scale * panelButton.geometory.Pos.Y);
			button.Size = new Size(this.m_model.Scale * panelButton.geometory.Size.Width, this.m_model.Scale * panelButton.geometory.Size.Height);
			button.Text = panelButton.label;
			button.UseVisualStyleBackColor = true;
			panelButton.handle = button.Handle;
			return button;
		}

		private bool TestPanelButton(ValueType handle, ref Rectangle tgtRect, PanelButton panelButton)
		{
			// A button never collides with itself.
			if (handle != null && panelButton.handle == (IntPtr)handle)
			{
				return true;
			}
			Rectangle rectangle = Rectangle.Intersect(tgtRect, new Rectangle(panelButton.geometory.Pos, panelButton.geometory.Size));
			// Intersect returns an empty rectangle for rectangles that only share an edge, so
			// touching buttons pass: tgt at (0,0) sized 3x1 and a button at (3,0) give width 0 and
			// are accepted.
			if (rectangle.Width != 0 && rectangle.Height != 0)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shared lookup for the per-button getters and setters; returns null when no entry has the
		/// handle.
		/// </summary>
		private PanelButton FindPanelButton(IntPtr btnHandle)
		{
			foreach (CommandButton commandButton in this.m_model.Commands)
			{
				if (commandButton.handle == btnHandle)
				{
					return commandButton;
				}
			}
			foreach (MacroButton current in this.m_model.Macros)
			{
				if (current.handle == btnHandle)
				{
					return current;
				}
			}
			return null;
		}
	}
}
