namespace MELVOBEX
{
	partial class FormMacro
	{
		private System.ComponentModel.IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMacro));
			this.panel1 = new System.Windows.Forms.Panel();
			this.numInterval = new System.Windows.Forms.NumericUpDown();
			this.rSMacroBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.btnExecute = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnWait = new System.Windows.Forms.Button();
			this.listCommands = new System.Windows.Forms.ListBox();
			this.contextMenuCommand = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panelShadow = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numInterval)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rSMacroBindingSource)).BeginInit();
			this.contextMenuCommand.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = null;
			this.panel1.AccessibleName = null;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackgroundImage = null;
			this.panel1.Controls.Add(this.numInterval);
			this.panel1.Controls.Add(this.btnExecute);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.btnWait);
			this.panel1.Font = null;
			this.panel1.Name = "panel1";
			// 
			// numInterval
			// 
			this.numInterval.AccessibleDescription = null;
			this.numInterval.AccessibleName = null;
			resources.ApplyResources(this.numInterval, "numInterval");
			this.numInterval.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.rSMacroBindingSource, "Interval", true));
			this.numInterval.Font = null;
			this.numInterval.Maximum = new decimal(new int[] {
			600,
			0,
			0,
			0});
			this.numInterval.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numInterval.Name = "numInterval";
			this.numInterval.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// rSMacroBindingSource
			// 
			this.rSMacroBindingSource.DataSource = typeof(MELVOBEX.Model.Val.Macro);
			// 
			// btnExecute
			// 
			this.btnExecute.AccessibleDescription = null;
			this.btnExecute.AccessibleName = null;
			resources.ApplyResources(this.btnExecute, "btnExecute");
			this.btnExecute.BackgroundImage = null;
			this.btnExecute.Font = null;
			this.btnExecute.Name = "btnExecute";
			this.btnExecute.UseVisualStyleBackColor = true;
			this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Font = null;
			this.label2.Name = "label2";
			// 
			// btnWait
			// 
			this.btnWait.AccessibleDescription = null;
			this.btnWait.AccessibleName = null;
			resources.ApplyResources(this.btnWait, "btnWait");
			this.btnWait.BackgroundImage = null;
			this.btnWait.Font = null;
			this.btnWait.Name = "btnWait";
			this.btnWait.UseVisualStyleBackColor = true;
			this.btnWait.Click += new System.EventHandler(this.btnWait_Click);
			// 
			// listCommands
			// 
			this.listCommands.AccessibleDescription = null;
			this.listCommands.AccessibleName = null;
			this.listCommands.AllowDrop = true;
			resources.ApplyResources(this.listCommands, "listCommands");
			this.listCommands.BackgroundImage = null;
			this.listCommands.ContextMenuStrip = this.contextMenuCommand;
			this.listCommands.FormattingEnabled = true;
			this.listCommands.Name = "listCommands";
			this.listCommands.DragOver += new System.Windows.Forms.DragEventHandler(this.listCommands_DragOver);
			this.listCommands.DragDrop += new System.Windows.Forms.DragEventHandler(this.listCommands_DragDrop);
			this.listCommands.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listCommands_MouseMove);
			this.listCommands.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listCommands_MouseDown);
			this.listCommands.DragEnter += new System.Windows.Forms.DragEventHandler(this.listCommands_DragEnter);
			this.listCommands.DragLeave += new System.EventHandler(this.listCommands_DragLeave);
			// 
			// contextMenuCommand
			// 
			this.contextMenuCommand.AccessibleDescription = null;
			this.contextMenuCommand.AccessibleName = null;
			resources.ApplyResources(this.contextMenuCommand, "contextMenuCommand");
			this.contextMenuCommand.BackgroundImage = null;
			this.contextMenuCommand.Font = null;
			this.contextMenuCommand.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.deleteToolStripMenuItem});
			this.contextMenuCommand.Name = "contextMenuCommand";
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.AccessibleDescription = null;
			this.deleteToolStripMenuItem.AccessibleName = null;
			resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
			this.deleteToolStripMenuItem.BackgroundImage = null;
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.ShortcutKeyDisplayString = null;
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AccessibleDescription = null;
			this.tableLayoutPanel1.AccessibleName = null;
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.BackgroundImage = null;
			this.tableLayoutPanel1.Font = null;
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panel2
			// 
			this.panel2.AccessibleDescription = null;
			this.panel2.AccessibleName = null;
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackgroundImage = null;
			this.panel2.Controls.Add(this.panelShadow);
			this.panel2.Controls.Add(this.listCommands);
			this.panel2.Font = null;
			this.panel2.Name = "panel2";
			// 
			// panelShadow
			// 
			this.panelShadow.AccessibleDescription = null;
			this.panelShadow.AccessibleName = null;
			this.panelShadow.AllowDrop = true;
			resources.ApplyResources(this.panelShadow, "panelShadow");
			this.panelShadow.BackColor = System.Drawing.SystemColors.ButtonShadow;
			this.panelShadow.BackgroundImage = null;
			this.panelShadow.Font = null;
			this.panelShadow.Name = "panelShadow";
			this.panelShadow.DragDrop += new System.Windows.Forms.DragEventHandler(this.listCommands_DragDrop);
			this.panelShadow.DragEnter += new System.Windows.Forms.DragEventHandler(this.listCommands_DragEnter);
			// 
			// FormMacro
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Font = null;
			this.Icon = null;
			this.Name = "FormMacro";
			this.Load += new System.EventHandler(this.FormMacro_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMacro_FormClosed);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numInterval)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rSMacroBindingSource)).EndInit();
			this.contextMenuCommand.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.BindingSource rSMacroBindingSource;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnExecute;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numInterval;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnWait;
		private System.Windows.Forms.ListBox listCommands;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panelShadow;
		private System.Windows.Forms.ContextMenuStrip contextMenuCommand;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
	}
}
