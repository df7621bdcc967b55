/*
 * Edits and runs one macro through a CtrlMacro, with the list box bound to the controller's
 * command list. Drag-and-drop either inserts infrared commands dragged in as a CommandSet or
 * reorders the list's own selected items. A thin panel marks the insertion point during a drag.
 * Progress callbacks from the run's worker thread are marshalled to the UI thread, which
 * highlights the current step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using MELVOBEX.Model;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
	public partial class FormMacro : Form
	{
		CtrlMacro m_ctrl;

		public FormMacro(CtrlMacro ctrl)
		{
			this.m_ctrl = ctrl;
			InitializeComponent();
		}

		/// <summary>
		/// True only when the data holds a CommandSet with at least one Infrared, which matches
		/// what AddCommand keeps. A failed cast counts as false.
		/// </summary>
		private bool hasRSCommandData(DragEventArgs e)
		{
			if (e == null)
				return false;

			if (!e.Data.GetDataPresent(typeof(CommandSet)))
			{
				return false;
			}

			try
			{
				CommandSet cs = (CommandSet)e.Data.GetData(typeof(CommandSet));
				foreach (Command cmd in cs)
				{
					Infrared ir = cmd as Infrared;
					if (ir != null)
					{
						return true;
					}
				}
			}
			catch (InvalidCastException)
			{
				return false;
			}
			return false;
		}

		private void listCommands_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				ListBox.SelectedObjectCollection so = this.listCommands.SelectedItems;
				if (0 < so.Count)
				{
					// The selection collection itself is the drag payload. DragDrop tells it apart
					// from an external CommandSet and reorders instead of inserting.
					listCommands.DoDragDrop(this.listCommands.SelectedItems, DragDropEffects.All);
				}
			}
		}

		/// <summary>
		/// Also wired to the marker panel, so a drop onto the marker still reaches DragDrop. Any
		/// other payload is refused and the marker is hidden.
		/// </summary>
		private void listCommands_DragEnter(object sender, DragEventArgs e)
		{
			Console.WriteLine(e.Data.GetType());
			if ((!e.Data.GetDataPresent(typeof(ListBox.SelectedObjectCollection))) &&
				(!e.Data.GetDataPresent(typeof(CommandSet))))
			{
				e.Effect = DragDropEffects.None;
				this.panelShadow.Visible = false;
				return;
			}
			e.Effect = DragDropEffects.Move;
			this.panelShadow.Visible = true;

		}

		private void listCommands_DragOver(object sender, DragEventArgs e)
		{
			// マウスポインタの画面上での位置を取得
			Point sp1 = new Point(e.X, e.Y);

			// マウスポインタのクライアント上での位置を取得
			Point sp2 = this.listCommands.PointToClient(sp1);

			// マウスポインタが乗っている行番号を調べる
			int tgtIdx = this.listCommands.IndexFromPoint(sp2);
			if (0 <= tgtIdx && tgtIdx < this.listCommands.Items.Count)
			{
				// ターゲットアイテムの矩形を取得
				// （lb.ItemHeightだと高さが２倍の場合に挿入線位置がずれる）
				Rectangle slRect = this.listCommands.GetItemRectangle(tgtIdx);

				// ターゲットアイテム矩形の左上座標位置を取得
				// （上とあわせて実情に合わせた補正をしている）
				Point sp3 = slRect.Location;

				// クライアント座標に変換
				Point sp4 = this.listCommands.PointToScreen(sp3);
				// The marker lives in the list's parent panel, so the item's corner is converted
				// from list to screen to parent coordinates.
				Point sp5 = this.panelShadow.Parent.PointToClient(sp4);

				// ターゲットを指し示す目印の位置に持ってくる
				this.panelShadow.Location = sp5;
			}
			else if (0 < this.listCommands.Items.Count)
			{

				// ターゲットアイテムの矩形を取得
				// （lb.ItemHeightだと高さが２倍の場合に挿入線位置がずれる）
				Rectangle slRect = this.listCommands.GetItemRectangle(this.listCommands.Items.Count - 1);

				// ターゲットアイテム矩形の左上座標位置を取得
				// （上とあわせて実情に合わせた補正をしている）
				Point sp = slRect.Location;
				// Below the last item the marker sits at that item's bottom edge: an item at Y 32
				// with height 16 puts it at Y 48.
				Point sp3 = new Point(sp.X, slRect.Location.Y + slRect.Height);

				// クライアント座標に変換
				Point sp4 = this.listCommands.PointToScreen(sp3);
				Point sp5 = this.panelShadow.Parent.PointToClient(sp4);

				// ターゲットを指し示す目印の位置に持ってくる
				this.panelShadow.Location = sp5;
			}
			else
			{
				// ターゲットを指し示す目印の位置に持ってくる
				Point slp = this.listCommands.Location;
				this.panelShadow.Location = slp;
			}
			Size sl = new Size(this.listCommands.Width, 2);
			this.panelShadow.Size = sl;
		}

		private void listCommands_DragDrop(object sender, DragEventArgs e)
		{
			this.panelShadow.Visible = false;

			Point sp1 = new Point(e.X, e.Y);
			Point sp2 = this.listCommands.PointToClient(sp1);
			// IndexFromPoint returns -1 below the last item, and both branches treat that as an
			// append.
			int tgtIdx = this.listCommands.IndexFromPoint(sp2);
			System.Diagnostics.Debug.Print("tgtIdx {0}", tgtIdx);

			if (this.hasRSCommandData(e))
			{
				m_ctrl.AddCommand(tgtIdx, e.Data);

				if (0 <= tgtIdx && tgtIdx < this.listCommands.Items.Count)
				{
					this.listCommands.SetSelected(tgtIdx, true);
				}
				else
				{
					this.listCommands.SetSelected(this.listCommands.Items.Count - 1, true);
				}
			}
			else if (e.Data.GetDataPresent(typeof(ListBox.SelectedObjectCollection)) == true)
			{
				ListBox.SelectedObjectCollection sl = (ListBox.SelectedObjectCollection)e.Data.GetData(typeof(ListBox.SelectedObjectCollection));
				BindingList<object> commands = m_ctrl.GetDataSource();
				int newSelectedIndex;

				// Each item is removed and re-inserted, so an item above the target shifts the
				// target up by one. The selection changes as items move, so a copy is walked.
				foreach (Object item in new System.Collections.ArrayList(sl))
				{
					int currentTopIndex = this.listCommands.TopIndex;
					newSelectedIndex = this.listCommands.Items.IndexOf(item);

					// When the pointer is on the selected row, the index stays the item's own, so
					// the item is reinserted in place.
					if ((0 <= tgtIdx) && (tgtIdx < this.listCommands.Items.Count) && (tgtIdx != this.listCommands.SelectedIndex))
					{
						newSelectedIndex = tgtIdx;
						if (this.listCommands.Items.IndexOf(item) < tgtIdx)
						{
							// For example, item 1 dropped on row 3 is reinserted at 2, which lands
							// it just before the item that was under the pointer.
							newSelectedIndex = tgtIdx - 1;
						}
					}
					else if (tgtIdx == -1)
					{
						// Count is read before the removal, so Count - 1 is the last slot once the
						// item goes back in: with 4 items, the item ends at index 3.
						newSelectedIndex = commands.Count - 1;
					}

					commands.Remove(item);
					commands.Insert(newSelectedIndex, item);

					this.listCommands.SetSelected(newSelectedIndex, true);

					// Selecting can scroll the list, so the earlier scroll position is restored.
					this.listCommands.TopIndex = currentTopIndex;
				}
			}
		}

		private void listCommands_DragLeave(object sender, EventArgs e)
		{
			this.panelShadow.Visible = false;
		}

		private void FormMacro_Load(object sender, EventArgs e)
		{
			// Reading Handle creates the window handle if needed. The model keeps it until the
			// form closes.
			IntPtr handle = this.Handle;
			m_ctrl.SetHandle(handle);
			Macro m = m_ctrl.GetModel();
			this.Text = m.Name;
			this.listCommands.DataSource = m_ctrl.GetDataSource();
			m_ctrl.OnExecuteSendCommand += this.OnExecuteSendCommand;
			// Adding the model to the binding source ties numInterval to Macro.Interval, and
			// ResetItem refreshes the bound controls.
			this.rSMacroBindingSource.Add(m);
			this.rSMacroBindingSource.ResetItem(0);
		}

		private void btnExecute_Click(object sender, EventArgs e)
		{
			m_ctrl.Execute();
		}

		private void OnExecuteSendCommandInMain(int idx)
		{
			// Indexes past the list are ignored. The form is disabled at step 0 and enabled again
			// at the last step.
			if (idx < this.listCommands.Items.Count)
			{
				if (0 == idx)
				{
					this.Enabled = false;
				}

				this.listCommands.SetSelected( idx, true );

				if (idx == (this.listCommands.Items.Count - 1))
				{
					this.Enabled = true;
				}
			}
		}

		private void OnExecuteSendCommand( int idx)
		{
			// Called from the timer thread. Calls that arrive before the handle exists are
			// dropped; otherwise BeginInvoke queues them without blocking the worker.
			if (this.IsHandleCreated)
			{
				if (this.InvokeRequired)
				{
					object[] parLis = { idx };
					this.BeginInvoke(new OnExecuteSendCommandHandler(this.OnExecuteSendCommandInMain), parLis);
				}
				else
				{
					this.OnExecuteSendCommandInMain( idx );
				}
			}
		}

		private void btnWait_Click(object sender, EventArgs e)
		{
			m_ctrl.AddWait();
		}

		private void FormMacro_FormClosed(object sender, FormClosedEventArgs e)
		{
			m_ctrl.SetHandle(null);
		}

		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// With nothing selected the index is -1, which RemoveCommand ignores.
			m_ctrl.RemoveCommand(this.listCommands.SelectedIndex);
		}

		/// <summary>
		/// A right-click also selects the row under the pointer, so the menu's delete removes that
		/// row. A press on empty space clears the selection.
		/// </summary>
		private void listCommands_MouseDown(object sender, MouseEventArgs e)
		{
			Point sp = e.Location;
			int tgtIdx = this.listCommands.IndexFromPoint(sp);

			if ((0 <= tgtIdx) && (tgtIdx < this.listCommands.Items.Count))
			{
				this.listCommands.SetSelected(tgtIdx, true);
			}
			else if ((0 <= this.listCommands.SelectedIndex) && (this.listCommands.SelectedIndex < this.listCommands.Items.Count))
			{
				this.listCommands.SetSelected(this.listCommands.SelectedIndex, false);
			}
		}

		public void SetEditable( bool editable )
		{
			this.btnWait.Enabled = editable;
			this.numInterval.Enabled = editable;
			this.listCommands.Enabled = editable;
		}
	}
}
