/*
 * Shows one panel of command buttons as a window and lets the user run, place, move, resize and
 * delete them, while a CtrlPanel holds the panel's data and does the work. On load the form takes
 * its title, size, location and buttons from the control and registers its window handle. On close
 * it writes size and location back and clears the handle. Dragging a command, a macro or a placed
 * button over the form moves a translucent shadow panel that snaps to the control's grid, and the
 * drop places or moves a button at the shadow. Resizing is a mode started from a button's context
 * menu: the captured mouse sizes the shadow until the next click commits it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
    public partial class FormPanel : Form
    {
        /// <summary>
        /// The control that owns the panel's data; buttons are identified to it by their window
        /// handle.
        /// </summary>
        CtrlPanel m_ctrl;
        /// <summary>
        /// Pixel offset inside a button where the left mouse button went down. MoveButtonShadow
        /// subtracts it so a dragged button's shadow keeps the same point under the pointer.
        /// </summary>
        Point grabMargin;
        /// <summary>
        /// The button in resize mode, or null. While it is set, btn_MouseMove starts no drag, and
        /// the form's mouse moves and clicks resize instead.
        /// </summary>
        Button btnResizing;

        /// <summary>
        /// The subscription made here is removed in FormPanel_FormClosed; removing with a new
        /// delegate works because delegates with the same target and method compare equal.
        /// </summary>
        public FormPanel(CtrlPanel ctrl)
        {
            m_ctrl = ctrl;

            InitializeComponent();

            // Event for Panel Control
            m_ctrl.OnPanelButtonChange += new OnPanelButtonChangeHandler(OnPanelButtonChange);
        }

        #region designer

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelButtonShadow;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ContextMenuStrip contextMenuButton;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertyToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuPanel;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.Label labelGuide;
        private System.Windows.Forms.ToolStripMenuItem resizeToolStripMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPanel));
            this.panelButtonShadow = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuButton = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuPanel = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelGuide = new System.Windows.Forms.Label();
            this.contextMenuButton.SuspendLayout();
            this.contextMenuPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtonShadow
            // 
            this.panelButtonShadow.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.panelButtonShadow, "panelButtonShadow");
            this.panelButtonShadow.Name = "panelButtonShadow";
            // 
            // contextMenuButton
            // 
            this.contextMenuButton.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.resizeToolStripMenuItem,
            this.propertyToolStripMenuItem});
            this.contextMenuButton.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuButton, "contextMenuButton");
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // resizeToolStripMenuItem
            // 
            this.resizeToolStripMenuItem.Name = "resizeToolStripMenuItem";
            resources.ApplyResources(this.resizeToolStripMenuItem, "resizeToolStripMenuItem");
            this.resizeToolStripMenuItem.Click += new System.EventHandler(this.resizeToolStripMenuItem_Click);
            // 
            // propertyToolStripMenuItem
            // 
            this.propertyToolStripMenuItem.Name = "propertyToolStripMenuItem";
            resources.ApplyResources(this.propertyToolStripMenuItem, "propertyToolStripMenuItem");
            this.propertyToolStripMenuItem.Click += new System.EventHandler(this.propertyToolStripMenuItem_Click);
            // 
            // contextMenuPanel
            // 
            this.contextMenuPanel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToolStripMenuItem});
            this.contextMenuPanel.Name = "contextMenuPanel";
            resources.ApplyResources(this.contextMenuPanel, "contextMenuPanel");
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // labelGuide
            // 
            resources.ApplyResources(this.labelGuide, "labelGuide");
            this.labelGuide.Name = "labelGuide";
            // 
            // FormPanel
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelGuide);
            this.Controls.Add(this.panelButtonShadow);
            this.KeyPreview = true;
            this.Name = "FormPanel";
            this.Load += new System.EventHandler(this.FormPanel_Load);
            this.DragLeave += new System.EventHandler(this.FormPanel_DragLeave);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FormPanel_DragDrop);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormPanel_FormClosed);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormPanel_MouseDown);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FormPanel_DragEnter);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormPanel_MouseMove);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.FormPanel_DragOver);
            this.contextMenuButton.ResumeLayout(false);
            this.contextMenuPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Wires a button for the panel: a click runs it, a left press and move start a drag,
        /// right-click opens the button menu, and the tooltip shows its text with the control's
        /// shortcut on a second line. Returns false only for null.
        /// </summary>
        private bool applyButtonAttr(Button btn)
        {
            if (btn == null)
                return false;

            btn.UseVisualStyleBackColor = true;
            btn.Click += new System.EventHandler(this.btnClick);
            btn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btn_MouseDown);
            btn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btn_MouseMove);
            btn.ContextMenuStrip = contextMenuButton;
            this.toolTip.SetToolTip(btn, $"{btn.Text}\n{m_ctrl.GetButtonShortcut(btn.Handle)}");
            return true;
        }

        private void FormPanel_Load(object sender, EventArgs e)
        {
            // Restores the window from the control, the counterpart of what FormPanel_FormClosed
            // saves.
            Text = m_ctrl.GetPanelName();
            Size = m_ctrl.GetWindowSize();
            Location = m_ctrl.GetWindowLocation();

            List<Button> buttonList = new List<Button>();
            m_ctrl.LoadButtons(buttonList);
            // AllowDrop is set true by the designer, so an empty panel loses its guide label here
            // only if SetEditable(false) ran before the form loaded.
            if (0 < buttonList.Count || !AllowDrop)
            {
                // Remove the Guide Label if there are some buttons or the panel is not editable.
                Controls.Remove(labelGuide);
            }
            foreach (var btn in buttonList)
            {
                applyButtonAttr(btn);
                this.Controls.Add(btn);
            }

            // The shadow starts at the control's standard button size, which buttons dropped from
            // a command or macro set take.
            panelButtonShadow.Size = m_ctrl.GetStdBtnSize();
            // Alpha 136 of 255 makes the shadow a partly see-through dark grey over whatever lies
            // beneath.
            panelButtonShadow.BackColor = System.Drawing.Color.FromArgb(136, 17, 17, 17);

            // Registered once the buttons are in place; FormPanel_FormClosed sets it back to null.
            m_ctrl.SetHandle(Handle);
        }

        private void FormPanel_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_ctrl.SetWindowSize(this.Size);
            m_ctrl.SetWindowLocation(this.Location);
            m_ctrl.SetHandle(null);
            m_ctrl.OnPanelButtonChange -= new OnPanelButtonChangeHandler(OnPanelButtonChange);
        }

        private void FormPanel_DragDrop(object sender, DragEventArgs e)
        {
            Debug.Print("MELVOBEX::FormPanel::FormPanel_DragDrop");

            // The drag event gives screen coordinates. The shadow is snapped once more so the drop
            // lands on the cell last shown, then hidden.
            var movePos = this.PointToClient(new Point(e.X, e.Y));
            // GetData gives null when the data is not a Button, so command and macro drops
            // subtract no grab margin.
            MoveButtonShadow((Button)e.Data.GetData(typeof(Button)), movePos);
            panelButtonShadow.Hide();

            if (e.Data.GetDataPresent(typeof(Model.CommandSet)))
            {
                // Only the first non-null command becomes a button; the break ends the loop after
                // it.
                foreach (var cmd in ((Model.CommandSet)e.Data.GetData(typeof(Model.CommandSet))))
                {
                    if (cmd == null)
                        continue;

                    var btn = new Button();
                    btn.Location = panelButtonShadow.Location;
                    btn.Name = cmd.Name;
                    btn.Size = panelButtonShadow.Size;
                    btn.TabIndex = 0;
                    btn.Text = cmd.ToString();
                    applyButtonAttr(btn);
                    this.Controls.Add(btn);

                    // The new button takes the shadow's cell and size, and the control records it
                    // as a command button.
                    m_ctrl.AddCommandButton(btn);
                    break;
                }
            }
            else if (e.Data.GetDataPresent(typeof(Model.MacroSet)))
            {
                foreach (var cmd in ((Model.MacroSet)e.Data.GetData(typeof(Model.MacroSet))))
                {
                    if (cmd == null)
                        continue;

                    var btn = new Button();
                    btn.Location = panelButtonShadow.Location;
                    btn.Name = cmd.Name;
                    btn.Size = panelButtonShadow.Size;
                    btn.TabIndex = 0;
                    btn.Text = cmd.ToString();
                    applyButtonAttr(btn);
                    this.Controls.Add(btn);

                    // Same as the command branch, but the control records the button as a macro
                    // button.
                    m_ctrl.AddMacroButton(btn);
                    break;
                }
            }
            else if (e.Data.GetDataPresent(typeof(Button)))
            {
                // A placed button dragged within the form: only its location changes, and the
                // control is told through MoveButton.
                var btn = (Button)e.Data.GetData(typeof(Button));
                if (btn != null)
                {
                    btn.Location = panelButtonShadow.Location;
                    m_ctrl.MoveButton(btn);
                }
            }
        }

        private void FormPanel_DragEnter(object sender, DragEventArgs e)
        {
            Debug.Print("MELVOBEX::FormPanel::FormPanel_DragEnter");
            Debug.WriteLine(e.Data.GetType());

            // Only these three kinds of data are accepted; any other data gets no drop effect.
            if (e.Data.GetDataPresent(typeof(Model.CommandSet))
                || e.Data.GetDataPresent(typeof(Model.MacroSet))
                || e.Data.GetDataPresent(typeof(Button)))
            {
                e.Effect = DragDropEffects.Move;

                // For a dragged button, ShowButtonShadow then sets the shadow back to the button's
                // current location and gives it the button's size; DragOver moves it on from
                // there.
                var btn = (Button)e.Data.GetData(typeof(Button));
                var movePos = PointToClient(new Point(e.X, e.Y));
                MoveButtonShadow(btn, movePos);
                ShowButtonShadow(btn);

                // The guide label goes away on the first accepted drag.
                Controls.Remove(labelGuide);
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void FormPanel_DragOver(object sender, DragEventArgs e)
        {
            Debug.Print("MELVOBEX::FormPanel::FormPanel_DragOver");

            var movePos = this.PointToClient(new Point(e.X, e.Y));
            MoveButtonShadow((Button)e.Data.GetData(typeof(Button)), movePos);
        }

        private void FormPanel_DragLeave(object sender, EventArgs e)
        {
            panelButtonShadow.Hide();
        }

        private void btnClick(object sender, System.EventArgs e)
        {
            var btn = (Button)sender;
            if (btn != null)
            {
                // The control runs whatever is bound to the button, found by its window handle.
                m_ctrl.Execute(btn.Handle);
            }
        }


        private void btn_MouseDown(object sender, MouseEventArgs e)
        {
            // Recorded on every left press, plain clicks included, since a drag may begin on the
            // next move.
            if ((e.Button == MouseButtons.Left) && ((Button)sender != null))
            {
                grabMargin = new Point(e.X, e.Y);
            }
        }

        /// <summary>
        /// A placed button dragged with the left button on an editable panel is dragged as itself.
        /// </summary>
        private void btn_MouseMove(object sender, MouseEventArgs e)
        {
            // A left-button move on a placed button starts a drag of the button itself; DoDragDrop
            // blocks until the drop or cancel.
            if (e.Button == MouseButtons.Left && AllowDrop && btnResizing == null)
            {
                DoDragDrop((Button)sender, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Puts the shadow on the grid cell under the point; a dragged button keeps its grab margin.
        /// </summary>
        private void MoveButtonShadow(Button btn, Point clientPos)
        {
            if (btn != null)
            {
                // Example: grid size 10, pointer at (57,33) and grab margin (5,8) give (52,25),
                // cell (5,2) and a shadow at (50,20).
                clientPos.Offset(-grabMargin.X, -grabMargin.Y);
            }
            var cell = ToGridCell(clientPos);
            panelButtonShadow.Location = new Point(cell.X * m_ctrl.GetGridSize(), cell.Y * m_ctrl.GetGridSize());
            panelButtonShadow.Show();
        }

        /// <summary>
        /// Pixels to grid cells.
        /// </summary>
        private Point ToGridCell(Point clientPoint)
        {
            // Integer division truncates, so every pixel inside a cell maps to that cell; with
            // grid size 10, pixels 50 to 59 give cell 5.
            return new Point(clientPoint.X / m_ctrl.GetGridSize(), clientPoint.Y / m_ctrl.GetGridSize());
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // SourceControl is the button the menu was opened on, since applyButtonAttr gives each
            // button this menu.
            var btn = (Button)contextMenuButton.SourceControl;
            if (btn != null)
            {
                // Taken off the form first, then out of the control's data.
                this.Controls.Remove(btn);
                m_ctrl.RemoveButton(btn);
            }
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (Control ctrl in this.Controls)
            {
                // Only controls whose type is exactly Button are listed, so the shadow panel and
                // guide label are left out.
                if (ctrl.GetType() == typeof(Button))
                    Debug.Print("{0} {1} {2}", ctrl, ctrl.Location, ctrl.Size);
            }
        }

        /// <summary>
        /// Opens the selected button's properties; they can be changed only on an editable panel.
        /// </summary>
        private void propertyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var btn = (Button)contextMenuButton.SourceControl;
            if (btn != null)
            {
                // The dialog gets the control and the button's handle, not the button.
                var dlg = new DlgCommandButtonProperty(m_ctrl, btn.Handle);
                dlg.SetEditable(AllowDrop);
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Callback of the Panel Control
        /// </summary>
        private void OnPanelButtonChange(IntPtr btnHandle)
        {
            // The control whose handle matches takes its new label from the control.
            foreach (Control ctrl in this.Controls)
            {
                if (ctrl.Handle == btnHandle)
                {
                    ((Button)ctrl).Text = m_ctrl.GetButtonLabel(btnHandle);
                }
            }
        }

        private void ShowButtonShadow(Button btn)
        {
            if (btn != null)
            {
                // Copies the button's bounds, so at the start of a resize the shadow outlines the
                // button exactly.
                panelButtonShadow.Location = btn.Location;
                panelButtonShadow.Size = btn.Size;

                panelButtonShadow.Show();
            }
        }

        private void resizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var btn = (Button)contextMenuButton.SourceControl;
            if (btn != null)
            {
                // Entering resize mode. The form's MouseMove and MouseDown then act on this
                // button.
                btnResizing = btn;
                ShowButtonShadow(btn);

                // Taken once the menu has closed, as closing it releases the capture.
                BeginInvoke(new MethodInvoker(() => Capture = true));
                // Repaints so the shadow shows at once.
                Refresh();
            }
        }

        /// <summary>
        /// posClient and the shadow location are converted to grid cells by ToGridCell. Each side is at
        /// least one cell, measured inclusively from the shadow's top-left cell. For example,
        /// shadow cell (2,3) and pointer cell (4,3) give a size of 3 by 1. The shadow is resized
        /// only if the control accepts the geometry.
        /// </summary>
        private void ResizeButtonShadow(Button btn, Point posClient)
        {
            if (btn != null)
            {
                var resizePos = this.ToGridCell(posClient);
                
                Geometory geom = new Geometory();
                geom.Pos = this.ToGridCell(panelButtonShadow.Location);

                // A pointer cell left of or above the shadow's cell, such as (1,3) for a shadow at
                // (2,3), gives 0 or less and is raised to one cell.
                var width = (resizePos.X + 1 - geom.Pos.X) < 1 ? 1 : (resizePos.X + 1 - geom.Pos.X);
                var height = (resizePos.Y + 1 - geom.Pos.Y) < 1 ? 1 : (resizePos.Y + 1 - geom.Pos.Y);
                geom.Size = new Size(width, height);

                // A size the control rejects leaves the shadow at its last accepted size.
                if (m_ctrl.TestGeometory(btn.Handle, geom))
                {
                    // Cells back to pixels: 3 by 1 cells with grid size 10 give 30 by 10 pixels.
                    panelButtonShadow.Size = new Size(m_ctrl.GetGridSize() * geom.Size.Width, m_ctrl.GetGridSize() * geom.Size.Height);
                }
            }
        }

        private void FormPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // With the capture held, moves over the buttons also reach the form.
            if (btnResizing != null)
            {
                ResizeButtonShadow(btnResizing, new Point(e.X, e.Y));
                Refresh();
            }
        }

        private void FormPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Each click on the form lands here, but it does nothing unless a resize is under way.
            DoResizeButton(new Point(e.X, e.Y));
        }

        private void DoResizeButton(Point pos)
        {
            if (btnResizing != null)
            {
                // The click's own position is applied first, so the committed size is the one
                // under the pointer, as the control accepts it.
                ResizeButtonShadow(btnResizing, pos);
                // The button takes the shadow's size, and then the control records the change.
                btnResizing.Size = panelButtonShadow.Size;
                m_ctrl.ResizeButton(btnResizing);

                btnResizing = null;
                panelButtonShadow.Hide();

                // Clearing btnResizing and releasing the capture end the mode, so buttons can be
                // dragged again.
                Capture = false;
                Refresh();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Each key reaches the control first; a key it handles as a shortcut is consumed and
            // goes no further.
            if (m_ctrl.ExecuteShortcutKey(keyData))
                return true;

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Switches dropping and the delete and resize menu items. The property item stays enabled,
        /// and its dialog is told the state separately.
        /// </summary>
        public void SetEditable(bool editable)
        {
            AllowDrop = editable;
            deleteToolStripMenuItem.Enabled = editable;
            resizeToolStripMenuItem.Enabled = editable;
        }
    }
}
