/*
 * The main window of the program. It shows the controller's command grid, the panel, timer and
 * macro lists, and a log with a time stamp on each row, and it turns menu, button, mouse and drag
 * events into calls on the ServerController that the constructor obtains. The constructor hooks
 * this form's callbacks into the controller; because those callbacks can arrive on other threads,
 * each is passed to the UI thread with BeginInvoke before it touches a control. FormMain_Load
 * binds the four lists to the controller's collections and then calls Init. After that, most
 * handlers pass a list's SelectedIndex straight to the controller or use it to index the matching
 * set. Macros can be reordered by dragging, with panelShadow drawn as a thin insertion line.
 * Unless the controller reports a license, timerExit ends the process when it ticks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Reflection;
using System.Drawing;

using MELVOBEX.Model;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
	public partial class FormMain : Form
	{
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.ContextMenuStrip contextMenuCommand;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem propertyToolStripMenuItem;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
		private System.Windows.Forms.Button btnPanelCreate;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem ファイルFToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuOpen;
		private System.Windows.Forms.ToolStripMenuItem menuSaveAs;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem menuExit;
		private System.Windows.Forms.ToolStripMenuItem ヘルプHToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem バージョン情報AToolStripMenuItem;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		private System.Windows.Forms.Button btnMacroCreate;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.GroupBox groupCommand;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
		private System.Windows.Forms.Button btnPanelClear;
		/// <summary>
		/// Log rows hold two columns: the time and the status text added by
		/// OnStatusTextChangeInMain.
		/// </summary>
		private System.Windows.Forms.ListView listLog;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolStripContainer toolStripContainer1;
		private System.Windows.Forms.ListBox listPanel;
		private System.Windows.Forms.ContextMenuStrip contextMenuPanel;
		private System.Windows.Forms.ToolStripMenuItem menuPanelShow;
		private System.Windows.Forms.ToolStripMenuItem menuPanelDelete;
		private System.Windows.Forms.ToolStripMenuItem menuPanelProperty;
		private System.Windows.Forms.ColumnHeader columnHeaderTime;
		private System.Windows.Forms.ColumnHeader columnHeaderLog;
		private System.Windows.Forms.ToolStripMenuItem menuImport;
		private System.Windows.Forms.Button btnMacroClear;
		private System.Windows.Forms.BindingSource bindingSource1;
		private System.Windows.Forms.ListBox listMacro;
		private System.Windows.Forms.ContextMenuStrip contextMenuMacro;
		private System.Windows.Forms.ToolStripMenuItem menuMacroShow;
		private System.Windows.Forms.ToolStripMenuItem menuMacroDelete;
		private System.Windows.Forms.ToolStripMenuItem menuMacroProperty;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
		private System.Windows.Forms.Button btnTimerNew;
		private System.Windows.Forms.Button btnTimerClear;
		private System.Windows.Forms.ListBox listTimer;
		private System.Windows.Forms.ContextMenuStrip contextMenuTimer;
		private System.Windows.Forms.ToolStripMenuItem menuTimerShow;
		private System.Windows.Forms.ToolStripMenuItem menuTimerDelete;
		private System.Windows.Forms.ToolStripMenuItem menuTimerProperty;
		/// <summary>
		/// A thin bar that DropItemOver moves over the list item under the cursor to mark where a
		/// dragged macro will land; every drag exit or drop hides it.
		/// </summary>
		private System.Windows.Forms.Panel panelShadow;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.ToolStripMenuItem executeToolStripMenuItem;
		private System.Windows.Forms.Button btnProperty;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnSend1;
		private System.Windows.Forms.ToolStripMenuItem serviceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem installToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem uninstallToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem startToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem restartToolStripMenuItem;
		/// <summary>
		/// A drop-down that btnNew_Click opens below btnNew; each item creates one kind of new
		/// command through showNewCmdDlg.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip menuNewCmd;
		private System.Windows.Forms.ToolStripMenuItem menuItemKeyboardEvent;
		private System.Windows.Forms.ToolStripMenuItem menuItemExternalApplication;
		private System.Windows.Forms.ToolStripMenuItem menuNew;
		private System.Windows.Forms.ToolStripMenuItem menuImportFile;
		private System.Windows.Forms.ToolStripMenuItem menuImportLibrary;
		/// <summary>
		/// A read-only grid bound to the controller's CommandSet; each row's DataBoundItem is the
		/// Command that send, delete, drag and the property dialog act on.
		/// </summary>
		private System.Windows.Forms.DataGridView viewCmd;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem webSiteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem magicPacketToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuInfraredSignal;
		private System.Windows.Forms.ToolStripMenuItem toolToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem checkArpTableToolStripMenuItem;
		/// <summary>
		/// This timer is enabled when the form is created; only FormMain_Load turns it off, and
		/// only when the controller reports a license.
		/// </summary>
		private System.Windows.Forms.Timer timerExit;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The shared controller that owns the data sets and does all sending, importing, service
		/// work and infrared receiving for this form.
		/// </summary>
		private ServerController m_controller;
		/// <summary>
		/// Looks up localized message strings, such as the delete and clear-all prompts, by key.
		/// </summary>
		private ResourceManager m_myRes;
		/// <summary>
		/// The open infrared receive dialog, kept so that a Ready status from another thread can
		/// close it.
		/// </summary>
		FormReceiveMessage formMsg = null;

		/// <summary>
		/// Builds the controls first, then hooks this form into the controller, so every handler
		/// the controller may call already has its controls in place.
		/// </summary>
		public FormMain()
		{
			try
			{
				InitializeComponent();

				this.m_controller = ServerController.GetInstance();
				// The controller is switched to Application mode before any handler is registered
				// with it.
				this.m_controller.SetMode (ServerController.Mode.Application);
				this.m_controller.OnCommandSelectionChange += new OnCommandSelectionChangeHandler (this.OnCommandSelectionChange);
				// One call registers three callbacks at once: network client requests, status text
				// changes and infrared status changes.
				this.m_controller.SetHandler(new OnClientRequestHandler(this.OnClientRequest),
					                         new OnChangeStatusTextHandler(this.OnStatusTextChange),
					                         new CtrlInfrared.OnChangeInfraredStatusHandler(this.OnChangeInfraredStatus));
				this.m_controller.OnUpdateTimerList += new OnUpdateTimerListHandler(this.OnUpdateTimerList);
				m_myRes = new ResourceManager("MELVOBEX.MyResources", System.Reflection.Assembly.GetExecutingAssembly());
			}
			catch
			{
				// Calls the base Dispose directly, not this class's override, so ReleaseResources
				// and the controller's Fin do not run for a form whose construction failed; the
				// exception is then rethrown.
				base.Dispose(true);
				throw;
			}
		}

		/// <summary>
		/// Runs only from Dispose(true). It disposes everything registered in components (context
		/// menus, tooltip, binding source, timerExit) and then shuts down the controller.
		/// </summary>
		private void ReleaseResources()
		{
			if (components != null)
			{
				components.Dispose();
			}

			this.m_controller.Fin ();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Creates every control and menu, applies the localized resources, and wires the events.
		/// Layout is suspended before the setup and resumed after it, so the form lays itself out
		/// only once.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.groupCommand = new System.Windows.Forms.GroupBox();
			this.viewCmd = new System.Windows.Forms.DataGridView();
			this.contextMenuCommand = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.propertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panel7 = new System.Windows.Forms.Panel();
			this.panelShadow = new System.Windows.Forms.Panel();
			this.btnNew = new System.Windows.Forms.Button();
			this.btnProperty = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnSend1 = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.listPanel = new System.Windows.Forms.ListBox();
			this.contextMenuPanel = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuPanelShow = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPanelDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuPanelProperty = new System.Windows.Forms.ToolStripMenuItem();
			this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
			this.btnPanelCreate = new System.Windows.Forms.Button();
			this.btnPanelClear = new System.Windows.Forms.Button();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this.listTimer = new System.Windows.Forms.ListBox();
			this.contextMenuTimer = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuTimerShow = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTimerDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuTimerProperty = new System.Windows.Forms.ToolStripMenuItem();
			this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
			this.btnTimerNew = new System.Windows.Forms.Button();
			this.btnTimerClear = new System.Windows.Forms.Button();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.listMacro = new System.Windows.Forms.ListBox();
			this.contextMenuMacro = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuMacroShow = new System.Windows.Forms.ToolStripMenuItem();
			this.executeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuMacroDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuMacroProperty = new System.Windows.Forms.ToolStripMenuItem();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.btnMacroCreate = new System.Windows.Forms.Button();
			this.btnMacroClear = new System.Windows.Forms.Button();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.listLog = new System.Windows.Forms.ListView();
			this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLog = new System.Windows.Forms.ColumnHeader();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.ファイルFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuNew = new System.Windows.Forms.ToolStripMenuItem();
			this.menuOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuImport = new System.Windows.Forms.ToolStripMenuItem();
			this.menuImportFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuImportLibrary = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
			this.serviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.installToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.uninstallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.startToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.restartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.toolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.checkArpTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ヘルプHToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.webSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.バージョン情報AToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.menuNewCmd = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuInfraredSignal = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemKeyboardEvent = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemExternalApplication = new System.Windows.Forms.ToolStripMenuItem();
			this.magicPacketToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
			this.timerExit = new System.Windows.Forms.Timer(this.components);
			this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.tableLayoutPanelMain.SuspendLayout();
			this.groupCommand.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.viewCmd)).BeginInit();
			this.contextMenuCommand.SuspendLayout();
			this.panel7.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.contextMenuPanel.SuspendLayout();
			this.flowLayoutPanel4.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.tableLayoutPanel4.SuspendLayout();
			this.contextMenuTimer.SuspendLayout();
			this.flowLayoutPanel5.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.contextMenuMacro.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.menuNewCmd.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
			// 
			// toolStripContainer1.BottomToolStripPanel
			// 
			resources.ApplyResources(this.toolStripContainer1.BottomToolStripPanel, "toolStripContainer1.BottomToolStripPanel");
			this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
			this.toolTip1.SetToolTip(this.toolStripContainer1.BottomToolStripPanel, resources.GetString("toolStripContainer1.BottomToolStripPanel.ToolTip"));
			// 
			// toolStripContainer1.ContentPanel
			// 
			resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
			this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer2);
			this.toolTip1.SetToolTip(this.toolStripContainer1.ContentPanel, resources.GetString("toolStripContainer1.ContentPanel.ToolTip"));
			resources.ApplyResources(this.toolStripContainer1.LeftToolStripPanel, "toolStripContainer1.LeftToolStripPanel");
			this.toolTip1.SetToolTip(this.toolStripContainer1.LeftToolStripPanel, resources.GetString("toolStripContainer1.LeftToolStripPanel.ToolTip"));
			this.toolStripContainer1.Name = "toolStripContainer1";
			resources.ApplyResources(this.toolStripContainer1.RightToolStripPanel, "toolStripContainer1.RightToolStripPanel");
			this.toolTip1.SetToolTip(this.toolStripContainer1.RightToolStripPanel, resources.GetString("toolStripContainer1.RightToolStripPanel.ToolTip"));
			this.toolTip1.SetToolTip(this.toolStripContainer1, resources.GetString("toolStripContainer1.ToolTip"));
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			resources.ApplyResources(this.toolStripContainer1.TopToolStripPanel, "toolStripContainer1.TopToolStripPanel");
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
			this.toolTip1.SetToolTip(this.toolStripContainer1.TopToolStripPanel, resources.GetString("toolStripContainer1.TopToolStripPanel.ToolTip"));
			// 
			// statusStrip1
			// 
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
			this.statusStrip1.Name = "statusStrip1";
			this.toolTip1.SetToolTip(this.statusStrip1, resources.GetString("statusStrip1.ToolTip"));
			// 
			// toolStripStatusLabel
			// 
			resources.ApplyResources(this.toolStripStatusLabel, "toolStripStatusLabel");
			this.toolStripStatusLabel.Name = "toolStripStatusLabel";
			// 
			// splitContainer2
			// 
			resources.ApplyResources(this.splitContainer2, "splitContainer2");
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
			this.splitContainer2.Panel1.Controls.Add(this.tableLayoutPanelMain);
			this.toolTip1.SetToolTip(this.splitContainer2.Panel1, resources.GetString("splitContainer2.Panel1.ToolTip"));
			// 
			// splitContainer2.Panel2
			// 
			resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
			this.splitContainer2.Panel2.Controls.Add(this.tabControl1);
			this.toolTip1.SetToolTip(this.splitContainer2.Panel2, resources.GetString("splitContainer2.Panel2.ToolTip"));
			this.toolTip1.SetToolTip(this.splitContainer2, resources.GetString("splitContainer2.ToolTip"));
			// 
			// tableLayoutPanelMain
			// 
			resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
			this.tableLayoutPanelMain.Controls.Add(this.groupCommand, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.panel7, 1, 0);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			this.toolTip1.SetToolTip(this.tableLayoutPanelMain, resources.GetString("tableLayoutPanelMain.ToolTip"));
			// 
			// groupCommand
			// 
			resources.ApplyResources(this.groupCommand, "groupCommand");
			this.groupCommand.Controls.Add(this.viewCmd);
			this.groupCommand.Name = "groupCommand";
			this.groupCommand.TabStop = false;
			this.toolTip1.SetToolTip(this.groupCommand, resources.GetString("groupCommand.ToolTip"));
			// 
			// viewCmd
			// 
			resources.ApplyResources(this.viewCmd, "viewCmd");
			this.viewCmd.AllowDrop = true;
			this.viewCmd.AllowUserToAddRows = false;
			this.viewCmd.AllowUserToDeleteRows = false;
			this.viewCmd.AllowUserToResizeRows = false;
			this.viewCmd.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.viewCmd.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.viewCmd.ContextMenuStrip = this.contextMenuCommand;
			this.viewCmd.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.viewCmd.Name = "viewCmd";
			this.viewCmd.ReadOnly = true;
			this.viewCmd.RowHeadersVisible = false;
			this.viewCmd.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.viewCmd.RowTemplate.Height = 21;
			this.viewCmd.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.toolTip1.SetToolTip(this.viewCmd, resources.GetString("viewCmd.ToolTip"));
			this.viewCmd.DataSourceChanged += new System.EventHandler(this.viewCmd_DataSourceChanged);
			this.viewCmd.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.viewCmd_RowsAdded);
			this.viewCmd.DragOver += new System.Windows.Forms.DragEventHandler(this.viewCmd_DragOver);
			this.viewCmd.MouseMove += new System.Windows.Forms.MouseEventHandler(this.viewCmd_MouseMove);
			this.viewCmd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listData_MouseDown);
			// 
			// contextMenuCommand
			// 
			resources.ApplyResources(this.contextMenuCommand, "contextMenuCommand");
			this.contextMenuCommand.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.propertyToolStripMenuItem});
			this.contextMenuCommand.Name = "contextMenuStrip1";
			this.toolTip1.SetToolTip(this.contextMenuCommand, resources.GetString("contextMenuCommand.ToolTip"));
			// 
			// deleteToolStripMenuItem
			// 
			resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// propertyToolStripMenuItem
			// 
			resources.ApplyResources(this.propertyToolStripMenuItem, "propertyToolStripMenuItem");
			this.propertyToolStripMenuItem.Name = "propertyToolStripMenuItem";
			this.propertyToolStripMenuItem.Click += new System.EventHandler(this.propertyToolStripMenuItem_Click);
			// 
			// panel7
			// 
			resources.ApplyResources(this.panel7, "panel7");
			this.panel7.Controls.Add(this.panelShadow);
			this.panel7.Controls.Add(this.btnNew);
			this.panel7.Controls.Add(this.btnSend1);
			this.panel7.Controls.Add(this.btnProperty);
			this.panel7.Controls.Add(this.btnDelete);
			this.panel7.Name = "panel7";
			this.toolTip1.SetToolTip(this.panel7, resources.GetString("panel7.ToolTip"));
			// 
			// panelShadow
			// 
			resources.ApplyResources(this.panelShadow, "panelShadow");
			this.panelShadow.BackColor = System.Drawing.SystemColors.ButtonShadow;
			this.panelShadow.Name = "panelShadow";
			this.toolTip1.SetToolTip(this.panelShadow, resources.GetString("panelShadow.ToolTip"));
			this.panelShadow.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelShadow_MouseMove);
			// 
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Name = "btnNew";
			this.toolTip1.SetToolTip(this.btnNew, resources.GetString("btnNew.ToolTip"));
			this.btnNew.UseVisualStyleBackColor = true;
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnProperty
			// 
			resources.ApplyResources(this.btnProperty, "btnProperty");
			this.btnProperty.Name = "btnProperty";
			this.toolTip1.SetToolTip(this.btnProperty, resources.GetString("btnProperty.ToolTip"));
			this.btnProperty.UseVisualStyleBackColor = true;
			this.btnProperty.Click += new System.EventHandler(this.btnProperty_Click);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Name = "btnDelete";
			this.toolTip1.SetToolTip(this.btnDelete, resources.GetString("btnDelete.ToolTip"));
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnSend1
			// 
			resources.ApplyResources(this.btnSend1, "btnSend1");
			this.btnSend1.Name = "btnSend1";
			this.toolTip1.SetToolTip(this.btnSend1, resources.GetString("btnSend1.ToolTip"));
			this.btnSend1.UseVisualStyleBackColor = true;
			this.btnSend1.Click += new System.EventHandler(this.btnSend_Click);
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage5);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.toolTip1.SetToolTip(this.tabControl1, resources.GetString("tabControl1.ToolTip"));
			// 
			// tabPage1
			// 
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Controls.Add(this.tableLayoutPanel3);
			this.tabPage1.Name = "tabPage1";
			this.toolTip1.SetToolTip(this.tabPage1, resources.GetString("tabPage1.ToolTip"));
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.listPanel, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.flowLayoutPanel4, 1, 0);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.toolTip1.SetToolTip(this.tableLayoutPanel3, resources.GetString("tableLayoutPanel3.ToolTip"));
			// 
			// listPanel
			// 
			resources.ApplyResources(this.listPanel, "listPanel");
			this.listPanel.ContextMenuStrip = this.contextMenuPanel;
			this.listPanel.Name = "listPanel";
			this.toolTip1.SetToolTip(this.listPanel, resources.GetString("listPanel.ToolTip"));
			this.listPanel.SelectedIndexChanged += new System.EventHandler(this.listPanel_SelectedIndexChanged);
			this.listPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listPanel_MouseDown);
			// 
			// contextMenuPanel
			// 
			resources.ApplyResources(this.contextMenuPanel, "contextMenuPanel");
			this.contextMenuPanel.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuPanelShow,
            this.menuPanelDelete,
            this.menuPanelProperty});
			this.contextMenuPanel.Name = "contextMenuPanel";
			this.toolTip1.SetToolTip(this.contextMenuPanel, resources.GetString("contextMenuPanel.ToolTip"));
			// 
			// menuPanelShow
			// 
			resources.ApplyResources(this.menuPanelShow, "menuPanelShow");
			this.menuPanelShow.Name = "menuPanelShow";
			this.menuPanelShow.Click += new System.EventHandler(this.showToolStripMenuItem_Click);
			// 
			// menuPanelDelete
			// 
			resources.ApplyResources(this.menuPanelDelete, "menuPanelDelete");
			this.menuPanelDelete.Name = "menuPanelDelete";
			this.menuPanelDelete.Click += new System.EventHandler(this.menuPanelDelete_Click);
			// 
			// menuPanelProperty
			// 
			resources.ApplyResources(this.menuPanelProperty, "menuPanelProperty");
			this.menuPanelProperty.Name = "menuPanelProperty";
			this.menuPanelProperty.Click += new System.EventHandler(this.menuPanelProperty_Click);
			// 
			// flowLayoutPanel4
			// 
			resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
			this.flowLayoutPanel4.Controls.Add(this.btnPanelCreate);
			this.flowLayoutPanel4.Controls.Add(this.btnPanelClear);
			this.flowLayoutPanel4.Name = "flowLayoutPanel4";
			this.toolTip1.SetToolTip(this.flowLayoutPanel4, resources.GetString("flowLayoutPanel4.ToolTip"));
			// 
			// btnPanelCreate
			// 
			resources.ApplyResources(this.btnPanelCreate, "btnPanelCreate");
			this.btnPanelCreate.Name = "btnPanelCreate";
			this.toolTip1.SetToolTip(this.btnPanelCreate, resources.GetString("btnPanelCreate.ToolTip"));
			this.btnPanelCreate.UseVisualStyleBackColor = true;
			this.btnPanelCreate.Click += new System.EventHandler(this.CreatePanel_Click);
			// 
			// btnPanelClear
			// 
			resources.ApplyResources(this.btnPanelClear, "btnPanelClear");
			this.btnPanelClear.Name = "btnPanelClear";
			this.toolTip1.SetToolTip(this.btnPanelClear, resources.GetString("btnPanelClear.ToolTip"));
			this.btnPanelClear.UseVisualStyleBackColor = true;
			this.btnPanelClear.Click += new System.EventHandler(this.btnPanelClear_Click);
			// 
			// tabPage5
			// 
			resources.ApplyResources(this.tabPage5, "tabPage5");
			this.tabPage5.Controls.Add(this.tableLayoutPanel4);
			this.tabPage5.Name = "tabPage5";
			this.toolTip1.SetToolTip(this.tabPage5, resources.GetString("tabPage5.ToolTip"));
			this.tabPage5.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel4
			// 
			resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
			this.tableLayoutPanel4.Controls.Add(this.listTimer, 0, 0);
			this.tableLayoutPanel4.Controls.Add(this.flowLayoutPanel5, 1, 0);
			this.tableLayoutPanel4.Name = "tableLayoutPanel4";
			this.toolTip1.SetToolTip(this.tableLayoutPanel4, resources.GetString("tableLayoutPanel4.ToolTip"));
			// 
			// listTimer
			// 
			resources.ApplyResources(this.listTimer, "listTimer");
			this.listTimer.ContextMenuStrip = this.contextMenuTimer;
			this.listTimer.Name = "listTimer";
			this.toolTip1.SetToolTip(this.listTimer, resources.GetString("listTimer.ToolTip"));
			this.listTimer.SelectedIndexChanged += new System.EventHandler(this.listTimer_SelectedIndexChanged);
			this.listTimer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listTimer_MouseDown);
			// 
			// contextMenuTimer
			// 
			resources.ApplyResources(this.contextMenuTimer, "contextMenuTimer");
			this.contextMenuTimer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTimerShow,
            this.menuTimerDelete,
            this.menuTimerProperty});
			this.contextMenuTimer.Name = "contextMenuPanel";
			this.toolTip1.SetToolTip(this.contextMenuTimer, resources.GetString("contextMenuTimer.ToolTip"));
			// 
			// menuTimerShow
			// 
			resources.ApplyResources(this.menuTimerShow, "menuTimerShow");
			this.menuTimerShow.Name = "menuTimerShow";
			this.menuTimerShow.Click += new System.EventHandler(this.menuTimerShow_Click);
			// 
			// menuTimerDelete
			// 
			resources.ApplyResources(this.menuTimerDelete, "menuTimerDelete");
			this.menuTimerDelete.Name = "menuTimerDelete";
			this.menuTimerDelete.Click += new System.EventHandler(this.menuTimerDelete_Click);
			// 
			// menuTimerProperty
			// 
			resources.ApplyResources(this.menuTimerProperty, "menuTimerProperty");
			this.menuTimerProperty.Name = "menuTimerProperty";
			this.menuTimerProperty.Click += new System.EventHandler(this.menuTimerProperty_Click);
			// 
			// flowLayoutPanel5
			// 
			resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
			this.flowLayoutPanel5.Controls.Add(this.btnTimerNew);
			this.flowLayoutPanel5.Controls.Add(this.btnTimerClear);
			this.flowLayoutPanel5.Name = "flowLayoutPanel5";
			this.toolTip1.SetToolTip(this.flowLayoutPanel5, resources.GetString("flowLayoutPanel5.ToolTip"));
			// 
			// btnTimerNew
			// 
			resources.ApplyResources(this.btnTimerNew, "btnTimerNew");
			this.btnTimerNew.Name = "btnTimerNew";
			this.toolTip1.SetToolTip(this.btnTimerNew, resources.GetString("btnTimerNew.ToolTip"));
			this.btnTimerNew.UseVisualStyleBackColor = true;
			this.btnTimerNew.Click += new System.EventHandler(this.btnTimerNew_Click);
			// 
			// btnTimerClear
			// 
			resources.ApplyResources(this.btnTimerClear, "btnTimerClear");
			this.btnTimerClear.Name = "btnTimerClear";
			this.toolTip1.SetToolTip(this.btnTimerClear, resources.GetString("btnTimerClear.ToolTip"));
			this.btnTimerClear.UseVisualStyleBackColor = true;
			this.btnTimerClear.Click += new System.EventHandler(this.btnTimerClear_Click);
			// 
			// tabPage2
			// 
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Controls.Add(this.tableLayoutPanel1);
			this.tabPage2.Name = "tabPage2";
			this.toolTip1.SetToolTip(this.tabPage2, resources.GetString("tabPage2.ToolTip"));
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.listMacro, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 1, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.toolTip1.SetToolTip(this.tableLayoutPanel1, resources.GetString("tableLayoutPanel1.ToolTip"));
			// 
			// listMacro
			// 
			resources.ApplyResources(this.listMacro, "listMacro");
			this.listMacro.AllowDrop = true;
			this.listMacro.ContextMenuStrip = this.contextMenuMacro;
			this.listMacro.Name = "listMacro";
			this.toolTip1.SetToolTip(this.listMacro, resources.GetString("listMacro.ToolTip"));
			this.listMacro.SelectedIndexChanged += new System.EventHandler(this.listMacro_SelectedIndexChanged);
			this.listMacro.DragDrop += new System.Windows.Forms.DragEventHandler(this.listMacro_DragDrop);
			this.listMacro.DragOver += new System.Windows.Forms.DragEventHandler(this.listMacro_DragOver);
			this.listMacro.DragLeave += new System.EventHandler(this.listMacro_DragLeave);
			this.listMacro.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listMacro_MouseDown);
			this.listMacro.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listMacro_MouseMove);
			// 
			// contextMenuMacro
			// 
			resources.ApplyResources(this.contextMenuMacro, "contextMenuMacro");
			this.contextMenuMacro.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuMacroShow,
            this.executeToolStripMenuItem,
            this.menuMacroDelete,
            this.menuMacroProperty});
			this.contextMenuMacro.Name = "contextMenuMacro";
			this.toolTip1.SetToolTip(this.contextMenuMacro, resources.GetString("contextMenuMacro.ToolTip"));
			// 
			// menuMacroShow
			// 
			resources.ApplyResources(this.menuMacroShow, "menuMacroShow");
			this.menuMacroShow.Name = "menuMacroShow";
			this.menuMacroShow.Click += new System.EventHandler(this.menuMacroShow_Click);
			// 
			// executeToolStripMenuItem
			// 
			resources.ApplyResources(this.executeToolStripMenuItem, "executeToolStripMenuItem");
			this.executeToolStripMenuItem.Name = "executeToolStripMenuItem";
			this.executeToolStripMenuItem.Click += new System.EventHandler(this.executeToolStripMenuItem_Click);
			// 
			// menuMacroDelete
			// 
			resources.ApplyResources(this.menuMacroDelete, "menuMacroDelete");
			this.menuMacroDelete.Name = "menuMacroDelete";
			this.menuMacroDelete.Click += new System.EventHandler(this.menuMacroDelete_Click);
			// 
			// menuMacroProperty
			// 
			resources.ApplyResources(this.menuMacroProperty, "menuMacroProperty");
			this.menuMacroProperty.Name = "menuMacroProperty";
			this.menuMacroProperty.Click += new System.EventHandler(this.menuMacroProperty_Click);
			// 
			// flowLayoutPanel2
			// 
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Controls.Add(this.btnMacroCreate);
			this.flowLayoutPanel2.Controls.Add(this.btnMacroClear);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			this.toolTip1.SetToolTip(this.flowLayoutPanel2, resources.GetString("flowLayoutPanel2.ToolTip"));
			// 
			// btnMacroCreate
			// 
			resources.ApplyResources(this.btnMacroCreate, "btnMacroCreate");
			this.btnMacroCreate.Name = "btnMacroCreate";
			this.toolTip1.SetToolTip(this.btnMacroCreate, resources.GetString("btnMacroCreate.ToolTip"));
			this.btnMacroCreate.UseVisualStyleBackColor = true;
			this.btnMacroCreate.Click += new System.EventHandler(this.btnMacroCreate_Click);
			// 
			// btnMacroClear
			// 
			resources.ApplyResources(this.btnMacroClear, "btnMacroClear");
			this.btnMacroClear.Name = "btnMacroClear";
			this.toolTip1.SetToolTip(this.btnMacroClear, resources.GetString("btnMacroClear.ToolTip"));
			this.btnMacroClear.UseVisualStyleBackColor = true;
			this.btnMacroClear.Click += new System.EventHandler(this.btnMacroClear_Click);
			// 
			// tabPage4
			// 
			resources.ApplyResources(this.tabPage4, "tabPage4");
			this.tabPage4.Controls.Add(this.listLog);
			this.tabPage4.Name = "tabPage4";
			this.toolTip1.SetToolTip(this.tabPage4, resources.GetString("tabPage4.ToolTip"));
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// listLog
			// 
			resources.ApplyResources(this.listLog, "listLog");
			this.listLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTime,
            this.columnHeaderLog});
			this.listLog.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listLog.HideSelection = false;
			this.listLog.Name = "listLog";
			this.toolTip1.SetToolTip(this.listLog, resources.GetString("listLog.ToolTip"));
			this.listLog.UseCompatibleStateImageBehavior = false;
			this.listLog.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderTime
			// 
			resources.ApplyResources(this.columnHeaderTime, "columnHeaderTime");
			// 
			// columnHeaderLog
			// 
			resources.ApplyResources(this.columnHeaderLog, "columnHeaderLog");
			// 
			// menuStrip1
			// 
			resources.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ファイルFToolStripMenuItem,
            this.serviceToolStripMenuItem,
            this.toolToolStripMenuItem,
            this.ヘルプHToolStripMenuItem});
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolTip1.SetToolTip(this.menuStrip1, resources.GetString("menuStrip1.ToolTip"));
			// 
			// ファイルFToolStripMenuItem
			// 
			resources.ApplyResources(this.ファイルFToolStripMenuItem, "ファイルFToolStripMenuItem");
			this.ファイルFToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNew,
            this.menuOpen,
            this.menuImport,
            this.menuSaveAs,
            this.toolStripSeparator1,
            this.menuExit});
			this.ファイルFToolStripMenuItem.Name = "ファイルFToolStripMenuItem";
			// 
			// menuNew
			// 
			resources.ApplyResources(this.menuNew, "menuNew");
			this.menuNew.Name = "menuNew";
			this.menuNew.Click += new System.EventHandler(this.menuNew_Click);
			// 
			// menuOpen
			// 
			resources.ApplyResources(this.menuOpen, "menuOpen");
			this.menuOpen.Name = "menuOpen";
			this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// menuImport
			// 
			resources.ApplyResources(this.menuImport, "menuImport");
			this.menuImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuImportFile,
            this.menuImportLibrary});
			this.menuImport.Name = "menuImport";
			// 
			// menuImportFile
			// 
			resources.ApplyResources(this.menuImportFile, "menuImportFile");
			this.menuImportFile.Name = "menuImportFile";
			this.menuImportFile.Click += new System.EventHandler(this.menuImportFile_Click);
			// 
			// menuImportLibrary
			// 
			resources.ApplyResources(this.menuImportLibrary, "menuImportLibrary");
			this.menuImportLibrary.Name = "menuImportLibrary";
			this.menuImportLibrary.Click += new System.EventHandler(this.menuImportLibrary_Click);
			// 
			// menuSaveAs
			// 
			resources.ApplyResources(this.menuSaveAs, "menuSaveAs");
			this.menuSaveAs.Name = "menuSaveAs";
			this.menuSaveAs.Click += new System.EventHandler(this.名前を付けて保存AToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// menuExit
			// 
			resources.ApplyResources(this.menuExit, "menuExit");
			this.menuExit.Name = "menuExit";
			this.menuExit.Click += new System.EventHandler(this.終了XToolStripMenuItem_Click);
			// 
			// serviceToolStripMenuItem
			// 
			resources.ApplyResources(this.serviceToolStripMenuItem, "serviceToolStripMenuItem");
			this.serviceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.installToolStripMenuItem,
            this.uninstallToolStripMenuItem,
            this.toolStripSeparator2,
            this.startToolStripMenuItem,
            this.stopToolStripMenuItem,
            this.restartToolStripMenuItem,
            this.toolStripSeparator3});
			this.serviceToolStripMenuItem.Name = "serviceToolStripMenuItem";
			this.serviceToolStripMenuItem.DropDownOpening += new System.EventHandler(this.serviceToolStripMenuItem_DropDownOpening);
			// 
			// installToolStripMenuItem
			// 
			resources.ApplyResources(this.installToolStripMenuItem, "installToolStripMenuItem");
			this.installToolStripMenuItem.Name = "installToolStripMenuItem";
			this.installToolStripMenuItem.Click += new System.EventHandler(this.installToolStripMenuItem_Click);
			// 
			// uninstallToolStripMenuItem
			// 
			resources.ApplyResources(this.uninstallToolStripMenuItem, "uninstallToolStripMenuItem");
			this.uninstallToolStripMenuItem.Name = "uninstallToolStripMenuItem";
			this.uninstallToolStripMenuItem.Click += new System.EventHandler(this.uninstallToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			// 
			// startToolStripMenuItem
			// 
			resources.ApplyResources(this.startToolStripMenuItem, "startToolStripMenuItem");
			this.startToolStripMenuItem.Name = "startToolStripMenuItem";
			this.startToolStripMenuItem.Click += new System.EventHandler(this.startToolStripMenuItem_Click);
			// 
			// stopToolStripMenuItem
			// 
			resources.ApplyResources(this.stopToolStripMenuItem, "stopToolStripMenuItem");
			this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
			this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
			// 
			// restartToolStripMenuItem
			// 
			resources.ApplyResources(this.restartToolStripMenuItem, "restartToolStripMenuItem");
			this.restartToolStripMenuItem.Name = "restartToolStripMenuItem";
			this.restartToolStripMenuItem.Click += new System.EventHandler(this.restartToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			// 
			// toolToolStripMenuItem
			// 
			resources.ApplyResources(this.toolToolStripMenuItem, "toolToolStripMenuItem");
			this.toolToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkArpTableToolStripMenuItem});
			this.toolToolStripMenuItem.Name = "toolToolStripMenuItem";
			// 
			// checkArpTableToolStripMenuItem
			// 
			resources.ApplyResources(this.checkArpTableToolStripMenuItem, "checkArpTableToolStripMenuItem");
			this.checkArpTableToolStripMenuItem.Name = "checkArpTableToolStripMenuItem";
			this.checkArpTableToolStripMenuItem.Click += new System.EventHandler(this.checkArpTableToolStripMenuItem_Click);
			// 
			// ヘルプHToolStripMenuItem
			// 
			resources.ApplyResources(this.ヘルプHToolStripMenuItem, "ヘルプHToolStripMenuItem");
			this.ヘルプHToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.webSiteToolStripMenuItem,
            this.バージョン情報AToolStripMenuItem});
			this.ヘルプHToolStripMenuItem.Name = "ヘルプHToolStripMenuItem";
			// 
			// webSiteToolStripMenuItem
			// 
			resources.ApplyResources(this.webSiteToolStripMenuItem, "webSiteToolStripMenuItem");
			this.webSiteToolStripMenuItem.Name = "webSiteToolStripMenuItem";
			this.webSiteToolStripMenuItem.Click += new System.EventHandler(this.webSiteToolStripMenuItem_Click);
			// 
			// バージョン情報AToolStripMenuItem
			// 
			resources.ApplyResources(this.バージョン情報AToolStripMenuItem, "バージョン情報AToolStripMenuItem");
			this.バージョン情報AToolStripMenuItem.Name = "バージョン情報AToolStripMenuItem";
			this.バージョン情報AToolStripMenuItem.Click += new System.EventHandler(this.バージョン情報AToolStripMenuItem_Click);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			this.toolTip1.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
			// 
			// menuNewCmd
			// 
			resources.ApplyResources(this.menuNewCmd, "menuNewCmd");
			this.menuNewCmd.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuInfraredSignal,
            this.menuItemKeyboardEvent,
            this.menuItemExternalApplication,
            this.magicPacketToolStripMenuItem});
			this.menuNewCmd.Name = "menuNewCmd";
			this.toolTip1.SetToolTip(this.menuNewCmd, resources.GetString("menuNewCmd.ToolTip"));
			// 
			// menuInfraredSignal
			// 
			resources.ApplyResources(this.menuInfraredSignal, "menuInfraredSignal");
			this.menuInfraredSignal.Name = "menuInfraredSignal";
			this.menuInfraredSignal.Click += new System.EventHandler(this.menuInfraredSignal_Click);
			// 
			// menuItemKeyboardEvent
			// 
			resources.ApplyResources(this.menuItemKeyboardEvent, "menuItemKeyboardEvent");
			this.menuItemKeyboardEvent.Name = "menuItemKeyboardEvent";
			this.menuItemKeyboardEvent.Click += new System.EventHandler(this.menuItemKeyboardEvent_Click);
			// 
			// menuItemExternalApplication
			// 
			resources.ApplyResources(this.menuItemExternalApplication, "menuItemExternalApplication");
			this.menuItemExternalApplication.Name = "menuItemExternalApplication";
			this.menuItemExternalApplication.Click += new System.EventHandler(this.menuItemExternalApplication_Click);
			// 
			// magicPacketToolStripMenuItem
			// 
			resources.ApplyResources(this.magicPacketToolStripMenuItem, "magicPacketToolStripMenuItem");
			this.magicPacketToolStripMenuItem.Name = "magicPacketToolStripMenuItem";
			this.magicPacketToolStripMenuItem.Click += new System.EventHandler(this.magicPacketToolStripMenuItem_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.DefaultExt = "xml";
			this.openFileDialog1.FileName = "RS-Command.xml";
			resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.DefaultExt = "xml";
			this.saveFileDialog1.FileName = "RS-Command.xml";
			resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
			// 
			// timerExit
			// 
			this.timerExit.Enabled = true;
			this.timerExit.Interval = 86400000;
			this.timerExit.Tick += new System.EventHandler(this.timerExit_Tick);
			// 
			// FormMain
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStripContainer1);
			this.Controls.Add(this.panel1);
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "FormMain";
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormMain_KeyPress);
			this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.groupCommand.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.viewCmd)).EndInit();
			this.contextMenuCommand.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			this.contextMenuPanel.ResumeLayout(false);
			this.flowLayoutPanel4.ResumeLayout(false);
			this.tabPage5.ResumeLayout(false);
			this.tableLayoutPanel4.ResumeLayout(false);
			this.contextMenuTimer.ResumeLayout(false);
			this.flowLayoutPanel5.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.contextMenuMacro.ResumeLayout(false);
			this.flowLayoutPanel2.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.menuNewCmd.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void radioPortOpen_Clicked(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// KeyPreview is on, so keys reach this handler before the focused control; it does
		/// nothing, and the keys go on as usual.
		/// </summary>
		private void FormMain_KeyDown(object sender, KeyEventArgs e)
		{
		}

		private void FormMain_KeyPress(object sender, KeyPressEventArgs e)
		{
		}

		/// <summary>
		/// Binds the lists before calling Init, so whatever Init loads into the controller's sets
		/// is already shown.
		/// </summary>
		private void FormMain_Load(object sender, EventArgs e)
		{
			// These lists display the controller's set objects themselves, so a list position
			// equals a set index, which the Show, Delete and Property handlers rely on.
			this.listPanel.DataSource   = this.m_controller.GetRSPanelSet ();
			this.listMacro.DataSource   = this.m_controller.GetRSMacroSet ();
			this.listTimer.DataSource   = this.m_controller.GetRSTimerSet ();
			this.viewCmd.DataSource     = this.m_controller.GetCommandSet ();

			Text = "MELVOBEX";

			// Init receives null here; what it does with that argument is decided inside the
			// controller.
			this.m_controller.Init (null);

			// A licensed run stops timerExit, so the process is no longer ended on its tick, and
			// the grant is logged.
			if (this.m_controller.IsLicensed()) {
				this.timerExit.Enabled = false;
				OnStatusTextChange ("License is granted.");
			}
		}

		private void btnLED_Click(object sender, EventArgs e)
		{
			
		}
	    
		/// <summary>
		/// Sends only the Command bound to SelectedRows[0]; with no row selected nothing happens,
		/// and with several rows selected only that one is sent.
		/// </summary>
		private void btnSend_Click(object sender, EventArgs e)
		{
            if (0 < this.viewCmd.SelectedRows.Count) {
                DataGridViewRow r = this.viewCmd.SelectedRows[0];
                this.m_controller.Send ((Command)r.DataBoundItem);
            }
		}

		private void buttonExport_Click(object sender, EventArgs e)
		{
			if( saveFileDialog1.ShowDialog(this) == DialogResult.OK ) {
				this.m_controller.Export(saveFileDialog1.FileName);
			}
		}

		/// <summary>
		/// Deletes every selected command after a localized OK/Cancel prompt; Cancel leaves
		/// everything as it is.
		/// </summary>
		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
            if (MessageBox.Show (m_myRes.GetString ("messageConfirmDelete"),
				                 "",
				                 MessageBoxButtons.OKCancel) != DialogResult.OK) {
            } else {
                // The commands are copied into a list first, because removing them from the bound
                // set removes grid rows and so changes SelectedRows while it would still be
                // enumerated.
                List<Command> deleteList = new List<Command> ();

                foreach( DataGridViewRow r in this.viewCmd.SelectedRows ) {
                    deleteList.Add ((Command)r.DataBoundItem);
                }
                    
                CommandSet set = this.m_controller.GetCommandSet ();
				foreach (Command c in deleteList) {
                    Debug.Print ("remove {0}", c.Name);
					set.Remove (c);
				}
            }
		}

        void propertyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.ShowCommandPropertyDialog ();
        }

        /// <summary>
        /// Opens one DlgCmd for all selected commands at once. Nothing happens with no selection,
        /// and if DlgCmd.create returns null no dialog is shown.
        /// </summary>
        void ShowCommandPropertyDialog()
        {
            if (this.viewCmd.SelectedRows.Count <= 0) {
                return;
            }

            List<Command> target = new List<Command> ();
            foreach (DataGridViewRow r in this.viewCmd.SelectedRows) {
                target.Add ((Command)r.DataBoundItem);
            }

            DlgCmd dlg = DlgCmd.create (target);
            if (dlg != null) {
                if (dlg.ShowDialog (this) == DialogResult.OK) {
                    // After OK, each edited command is reset in the controller so that the grid
                    // redraws its new values.
                    foreach (Command c in target) {
                        this.m_controller.ResetItem (c);
                    }
                }
                dlg.Dispose ();
            }
        }

		private void buttonClear_Click(object sender, EventArgs e)
		{
            if (MessageBox.Show("Delete all commands?",  "",MessageBoxButtons.YesNo ) == DialogResult.Yes) {
                this.m_controller.GetCommandSet ().Clear();
			}
		}

		/// <summary>
		/// A left double-click on the grid opens the property dialog when Alt is held and sends the
		/// first selected command when no modifier is held; any other modifier does nothing.
		/// </summary>
		private void listData_MouseDown(object sender, MouseEventArgs e)
		{
            if (2 <= e.Clicks &&
                e.Button == MouseButtons.Left) {
                if (Control.ModifierKeys == Keys.Alt) {
                    this.ShowCommandPropertyDialog ();
                } else if (Control.ModifierKeys == 0) {
                    if (0 != this.viewCmd.SelectedRows.Count) {
                        DataGridViewRow r = this.viewCmd.SelectedRows [0];
                        this.m_controller.Send ((Command)r.DataBoundItem);
                    }
                }
            }
            Debug.Print ("{0} {1} {2}", "MELVOBEX::FormMain::listData_MouseDown", e.Button, e.Clicks);
		}

		/// <summary>
		/// Leaves exactly one item selected: it clears the selection, then selects idx only if it
		/// is a valid item index. It is called from DropItem, where the list holds at least one
		/// item.
		/// </summary>
		private void OnListSelectionChange(ListBox listBox, int idx)
		{
			listBox.SelectedIndex = -1;
			listBox.ClearSelected ();

			listBox.SetSelected (0, false);
			if (0 <= idx && idx < listBox.Items.Count) {
				listBox.SetSelected (idx, true);
                Debug.Print ("select {0}", idx);
			}
		}

		/// <summary>
		/// The controller reports a command selection change here, and the handler ignores it.
		/// </summary>
		private void OnCommandSelectionChange(int idx)
		{
		}

		/// <summary>
		/// Must run on the UI thread. It shows the text in the status bar and adds a log row whose
		/// first column is DateTime.Now formatted by the current culture, then scrolls so that the
		/// newest row is visible.
		/// </summary>
		private void OnStatusTextChangeInMain(string statusText)
        {
            toolStripStatusLabel.Text = statusText;

            ListViewItem lvi;
            ListViewItem.ListViewSubItem sub;
            DateTime now;

            now = DateTime.Now;
            lvi = new ListViewItem(string.Format("{0}", now));
            sub = new ListViewItem.ListViewSubItem(lvi, statusText);
            lvi.SubItems.Add(sub);

            listLog.Items.Add(lvi);
            listLog.EnsureVisible(listLog.Items.Count - 1);
        }

		/// <summary>
		/// Safe to call from any thread. Text that arrives before the window handle exists is
		/// dropped, because BeginInvoke cannot be used without a handle.
		/// </summary>
		private void OnStatusTextChange (string statusText)
		{
			if (true == this.IsHandleCreated) {
				if (this.InvokeRequired) {
					this.BeginInvoke (new OnChangeStatusTextHandler (this.OnStatusTextChangeInMain),
						              new object[]{ statusText });
				} else {
					this.OnStatusTextChangeInMain (statusText);
				}
			}

		}

        /// <summary>
        /// Ready closes the receive dialog that menuInfraredSignal_Click opened. formMsg keeps
        /// its reference after closing, so Close may run again on an already closed form.
        /// </summary>
        void OnChangeInfraredStatusInMain(CtrlInfrared.Status status)
        {
            switch( status ) {
            case CtrlInfrared.Status.Ready:
                if (null!=this.formMsg) {
                    this.formMsg.Close ();
                }
                break;
            }
        }

        /// <summary>
        /// Like OnStatusTextChange, it drops the status if there is no handle yet and otherwise
        /// runs OnChangeInfraredStatusInMain on the UI thread.
        /// </summary>
        void OnChangeInfraredStatus(CtrlInfrared.Status status)
        {
            if (true == this.IsHandleCreated) {
                if (this.InvokeRequired) {
                    this.BeginInvoke (new CtrlInfrared.OnChangeInfraredStatusHandler (this.OnChangeInfraredStatusInMain), new object[]{ status });
                } else {
                    this.OnChangeInfraredStatusInMain (status);
                }
            }
        }

		/// <summary>
		/// Runs on the UI thread. It logs the request, lets the controller handle it, and then logs
		/// either "done" or "failed" depending on the boolean result.
		/// </summary>
		void ClientRequestInMain(int idxClient, string netReq)
		{
			this.m_controller.ChangeStatusText (2, "Request:" + netReq + " ...");
			if (this.m_controller.ProcessNetworkRequest (idxClient, netReq)) {
				this.m_controller.ChangeStatusText (2, "Request:" + netReq + " ... done");
			} else {
				this.m_controller.ChangeStatusText (2, "Request:" + netReq + " ... failed");
			}
		}

		/// <summary>
		/// Posts the request to the UI thread without waiting. The argument order (client index,
		/// then request text) must match the ClientRequestInMain signature.
		/// </summary>
		void OnClientRequest(int idxClient, string netReq)
		{
			object[] args = new object[2];
			args [0] = idxClient;
			args [1] = netReq;
			this.BeginInvoke (new OnClientRequestHandler (this.ClientRequestInMain), args);
		}



		/// <summary>
		/// Puts the selected items that are Macro objects into a new MacroSet and starts a drag
		/// with it; items of any other type are left out. DoDragDrop returns only when the drag
		/// ends.
		/// </summary>
		private void DragListItems(ListBox listBox)
		{
			ListBox.SelectedObjectCollection objs = listBox.SelectedItems;
			if (0 < objs.Count) {
				MacroSet s = new MacroSet ();
				foreach (object obj in objs) {
					Macro m;
					m = obj as Macro;
					if (null != m) {
						s.Add (m);
					}
				}
				listBox.DoDragDrop (s, DragDropEffects.All);
			}
		}

        void listData_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {

        }

        /// <summary>
        /// Holding the left button while moving over the grid starts a drag carrying a CommandSet
        /// of the selected rows' commands; viewCmd_DragOver accepts only that type.
        /// </summary>
        void viewCmd_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) {
                if (0 < this.viewCmd.SelectedRows.Count) {
                    CommandSet s = new CommandSet ();
                    foreach (DataGridViewRow r in this.viewCmd.SelectedRows) {
                        Command c;
                        c = (Command)r.DataBoundItem;
                        if (null != c) {
                            s.Add (c);
                        }
                    }
                    this.viewCmd.DoDragDrop (s, DragDropEffects.All);
                }
            }
        }

		/// <summary>
		/// Shows the Move effect only for MacroSet data. The shadow bar is hidden while the cursor
		/// is over the bar itself and shown otherwise; any other data type hides it.
		/// </summary>
		private void DropItemOver(ListBox listBox, DragEventArgs e)
		{
            Debug.WriteLine (e.Data.GetType ());
			if (true == e.Data.GetDataPresent (typeof(MacroSet))) {
				e.Effect = DragDropEffects.Move;
				Size shadowSize = this.panelShadow.Size;
				Point shadowP = this.panelShadow.Location;
				Rectangle shadowRect = new Rectangle (shadowP, shadowSize);

				Point p = new Point (e.X, e.Y);
				// Screen coordinates are turned into the shadow's parent's client coordinates,
				// because that is the space its Location and bounds are measured in.
				Point cp = this.panelShadow.Parent.PointToClient (p);
                Debug.Print("rect{0} cp{1}", shadowRect, cp);
                this.panelShadow.Visible = (false == shadowRect.Contains (cp)) ? true : false;
			} else {
				e.Effect = DragDropEffects.None;
				this.panelShadow.Visible = false;
			}

			// Whatever the data type, the bar is moved to the top edge of the item under the
			// cursor. The item's top-left is converted from list-client to screen to the bar's
			// parent coordinates. For example, an item rectangle of (0,45,200,15) gives a bar 200
			// wide and 2 high at that point.
			Point p2 = new Point (e.X, e.Y);
			Point lp2 = listBox.PointToClient (p2);
			int i2 = listBox.IndexFromPoint (lp2);
			if (0 <= i2 && i2 < listBox.Items.Count) {
				Rectangle rect = listBox.GetItemRectangle (i2);
				Point cp2 = rect.Location;
				Point sp2 = listBox.PointToScreen (cp2);
				Point pp2 = this.panelShadow.Parent.PointToClient (sp2);

				this.panelShadow.Location = pp2;
				Size sz2 = new Size (rect.Width, 2);
				this.panelShadow.Size = sz2;
			}
		}


		private void listData_DragOver(object sender, DragEventArgs e)
		{
		}

		/// <summary>
		/// The drop target for grid drags: only a CommandSet gets the Move effect, and anything
		/// else is refused.
		/// </summary>
		private void viewCmd_DragOver(object sender, DragEventArgs e)
		{
            Debug.WriteLine (e.Data.GetType ());
			if (true == e.Data.GetDataPresent (typeof(CommandSet))) {
				e.Effect = DragDropEffects.Move;
			} else {
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Moves each dragged macro in the bound MacroSet to just before the item it was dropped
		/// on. Drops outside any item, or onto the selected item, are ignored.
		/// </summary>
		void DropItem(ListBox listBox, DragEventArgs e)
		{
			this.panelShadow.Visible = false;

			if (true == e.Data.GetDataPresent (
				            typeof(MacroSet))) {
				Point p = new Point (e.X, e.Y);
				Point lp = listBox.PointToClient (p);
				int sel = listBox.IndexFromPoint (lp);
				if (0 <= sel && sel < listBox.Items.Count &&
					sel != listBox.SelectedIndex) {
					MacroSet srcSet = (MacroSet)e.Data.GetData (typeof(MacroSet));

					// The list's DataSource is the controller's macro set, so the reordering
					// happens in the model and not only in the display.
					MacroSet destSet = (MacroSet)listBox.DataSource;
					foreach (object obj in srcSet) {
						Macro m;
						m = obj as Macro;
						if (null != m) {
							int top = listBox.TopIndex;
							int to = sel;
							// Removing an item that sits above the target shifts the target up by
							// one. For A,B,C,D, dropping A (index 0) on C (index 2) gives to=1 and
							// the order B,A,C,D; dropping D (index 3) on B (index 1) keeps to=1
							// and gives A,D,B,C.
							if (listBox.Items.IndexOf (obj) < sel) {
								to = sel - 1;
							}
							destSet.Remove (m);
							destSet.Insert (to, m);
                            Debug.Print ("sel {0}", to);
							this.OnListSelectionChange (listBox, to);
							// The scroll position is restored after the remove and insert, so the
							// list does not jump.
							listBox.TopIndex = top;
						}
					}
				}
			}
		}

		private void listData_DragDrop(object sender, DragEventArgs e)
		{
		}

		private void listData_DragLeave(object sender, System.EventArgs e)
		{
			this.panelShadow.Visible = false;
		}
		
		/// <summary>
		/// Writes all data to the chosen file through the controller's Export; cancelling the
		/// dialog does nothing.
		/// </summary>
		private void 名前を付けて保存AToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if( saveFileDialog1.ShowDialog(this) == DialogResult.OK ) {
				this.m_controller.Export (saveFileDialog1.FileName);
			}
		}

		private void menuOpen_Click(object sender, System.EventArgs e)
		{
            // Because of short-circuit evaluation, the file dialog opens only after the clear-all
            // prompt is accepted or skipped, and the current data is cleared only after a file has
            // been chosen.
            if (this.confirmClearAll ("messageConfirmClearAllOpen") &&
				openFileDialog1.ShowDialog (this) == DialogResult.OK) {
                this.m_controller.ChangeStatusText (3, "Open FileName:" + openFileDialog1.FileName);
                this.SuspendLayout ();
                // The data is cleared and then imported, so the opened file replaces the current
                // content instead of being added to it.
                this.m_controller.ClearAll ();
                this.m_controller.Import (this.openFileDialog1.FileName);
                this.ResumeLayout (false);
            }
		}

		private void 終了XToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void バージョン情報AToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetEntryAssembly();
			object[] atts;
			string copyright;
			atts = asm.GetCustomAttributes(
				typeof(System.Reflection.AssemblyCopyrightAttribute), false);
			copyright = "";
			if( null != atts && 0 < atts.Length ) {
				copyright = ((System.Reflection.AssemblyCopyrightAttribute)atts[0]).Copyright;
			}
			System.Reflection.AssemblyName asmname = asm.GetName();
			System.Windows.Forms.MessageBox.Show(
				string.Format("{0} Version {1}\n{2} {3}", 
				Application.ProductName, asmname.Version, copyright, Application.CompanyName), "Version",
				System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.None);
		}

		/// <summary>
		/// True only when SelectedIndex lies in 0..Count-1; no selection (-1) and an empty list
		/// both give false.
		/// </summary>
		private bool ValidSelectedIndex(ListBox list) {
			bool result;
			if( 0 <= list.SelectedIndex &&
				list.SelectedIndex < list.Items.Count ) {
				result = true;
			} else {
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Selects the last item on the assumption that NewPanel appended the new panel, then opens
		/// that panel's view.
		/// </summary>
		private void CreatePanel_Click(object sender, EventArgs e)
		{
			this.m_controller.NewPanel ();
			this.listPanel.SelectedIndex = listPanel.Items.Count-1;
			this.m_controller.ShowPanelView(this.listPanel.SelectedIndex);
		}

		/// <summary>
		/// Passes SelectedIndex unchecked; listPanel_SelectedIndexChanged disables this menu item
		/// when the index is invalid.
		/// </summary>
		private void showToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.m_controller.ShowPanelView (this.listPanel.SelectedIndex);
		}

		/// <summary>
		/// Deletes only after a valid selection and a Yes answer, by passing the index to the
		/// controller.
		/// </summary>
		private void menuPanelDelete_Click(object sender, EventArgs e)
		{
			if (true == ValidSelectedIndex (this.listPanel) &&
				MessageBox.Show ("Delete this panel?", "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
				this.m_controller.DeletePanel (this.listPanel.SelectedIndex);
			}
		}

		/// <summary>
		/// Opens the property dialog for the panel at the selected index, with the controller
		/// passed to it.
		/// </summary>
		private void showSelectedPanelPropertyDialog() {
			if( true == ValidSelectedIndex (this.listPanel) ) {
				DlgPanelProperty d = new DlgPanelProperty (
					                     this.m_controller.GetRSPanelSet()[this.listPanel.SelectedIndex], 
					                     this.m_controller);
				d.ShowDialog (this);
			}
		}

		private void menuPanelProperty_Click(object sender, EventArgs e)
		{
			this.showSelectedPanelPropertyDialog ();
		}

		/// <summary>
		/// A left double-click opens the property dialog with Alt held or the panel view with no
		/// modifier. Any press then selects the item under the pointer, so a right-click selects
		/// that item before its context menu opens.
		/// </summary>
		private void listPanel_MouseDown(object sender, MouseEventArgs e)
		{
			if (2 <= e.Clicks &&
				e.Button == MouseButtons.Left) {
				if( Control.ModifierKeys == Keys.Alt ) {
					showSelectedPanelPropertyDialog ();
				} else if (Control.ModifierKeys == 0) {
					this.m_controller.ShowPanelView (this.listPanel.SelectedIndex);
				}
			}

			// マウスポインタの座標
			Point p = e.Location;

			// マウスの位置のリストボックスのインデックス番号
			int i = this.listPanel.IndexFromPoint(p);
			// 選択
			if (0 <= i && i < this.listPanel.Items.Count) {
				this.listPanel.SetSelected (i, true);
			}
		}

		/// <summary>
		/// Show is enabled only when the selected panel's Handle is null; Delete and Property are
		/// enabled whenever the selection is valid.
		/// </summary>
		private void listPanel_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (true == this.ValidSelectedIndex (this.listPanel)) {
                this.menuPanelShow.Enabled = (null == (this.listPanel.SelectedItem as MELVOBEX.Model.Val.Panel).Handle)? true: false;
			} else {
				this.menuPanelShow.Enabled = false;
			}

			this.menuPanelDelete.Enabled = this.ValidSelectedIndex (this.listPanel);
			this.menuPanelProperty.Enabled = this.ValidSelectedIndex (this.listPanel);
		}

		/// <summary>
		/// Clears all panels through the controller after a Yes/No prompt.
		/// </summary>
		private void btnPanelClear_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show ("Delete all panels?", "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
				this.m_controller.ClearPanel ();
			}
		}

		/// <summary>
		/// NewMacro may return null; in that case nothing is selected or shown.
		/// </summary>
		private void btnMacroCreate_Click(object sender, EventArgs e)
		{
			if (null != this.m_controller.NewMacro ()) {
				this.listMacro.SelectedIndex = listMacro.Items.Count - 1;
				this.m_controller.ShowMacroView (this.listMacro.SelectedIndex);
			}
		}

		/// <summary>
		/// Clears all macros through the controller after a Yes/No prompt.
		/// </summary>
		private void btnMacroClear_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show ("Delete all macro?", "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
				this.m_controller.ClearMacro ();
			}
		}

		/// <summary>
		/// Passes SelectedIndex unchecked; listMacro_SelectedIndexChanged disables this item when
		/// the index is invalid.
		/// </summary>
		private void menuMacroShow_Click(object sender, EventArgs e)
		{
			this.m_controller.ShowMacroView (this.listMacro.SelectedIndex);
		}

		/// <summary>
		/// Deletes only after a valid selection and a Yes answer.
		/// </summary>
		private void menuMacroDelete_Click(object sender, EventArgs e)
		{
			if (true == ValidSelectedIndex (this.listMacro) &&
				MessageBox.Show ("Delete this macro?", "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
				this.m_controller.DeleteMacro (this.listMacro.SelectedIndex);
			}
		}

		/// <summary>
		/// Opens the property dialog for the macro at the selected index, with the controller
		/// passed to it.
		/// </summary>
		private void showSelectedMacroPropertyDialog() {
			if (true == this.ValidSelectedIndex (this.listMacro)) {
				DlgMacroProperty d = new DlgMacroProperty (
					this.m_controller.GetRSMacroSet() [this.listMacro.SelectedIndex], 
					this.m_controller);
				d.ShowDialog (this);
			}
		}

		private void menuMacroProperty_Click(object sender, EventArgs e)
		{
			showSelectedMacroPropertyDialog ();
		}

		/// <summary>
		/// The same mouse handling as listPanel_MouseDown, applied to macros.
		/// </summary>
		private void listMacro_MouseDown(object sender, MouseEventArgs e)
		{
			if (2 <= e.Clicks &&
				e.Button == MouseButtons.Left) {
				if( Control.ModifierKeys == Keys.Alt ) {
					showSelectedMacroPropertyDialog ();
				} else if (Control.ModifierKeys == 0) {
					this.m_controller.ShowMacroView (this.listMacro.SelectedIndex);
				}
			}

			// マウスポインタの座標
			Point p = e.Location;

			// マウスの位置のリストボックスのインデックス番号
			int i = this.listMacro.IndexFromPoint(p);
			// 選択
			if (0 <= i && i < this.listMacro.Items.Count) {
				this.listMacro.SetSelected (i, true);
			}
		}

		/// <summary>
		/// Show is enabled only when the selected macro's Handle is null; Delete and Property
		/// follow the selection being valid.
		/// </summary>
		private void listMacro_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool valid = this.ValidSelectedIndex (this.listMacro);
			if (true == valid) {
                this.menuMacroShow.Enabled = (null == (this.listMacro.SelectedItem as Macro).Handle)? true: false;
			} else {
				this.menuMacroShow.Enabled = false;
			}

			this.menuMacroDelete.Enabled  = valid;
			this.menuMacroProperty.Enabled  = valid;
		}

		/// <summary>
		/// Unlike btnMacroCreate_Click, this does not check the result; it selects the last item
		/// and opens its view.
		/// </summary>
		private void btnTimerNew_Click(object sender, System.EventArgs e)
        {
            this.m_controller.NewTimer ();
			this.listTimer.SelectedIndex = listTimer.Items.Count - 1;
			this.m_controller.ShowTimerView (this.listTimer.SelectedIndex);
		}

		private void menuTimerShow_Click(object sender, EventArgs e)
		{
			this.m_controller.ShowTimerView (this.listTimer.SelectedIndex);
		}

		/// <summary>
		/// Deletes only after a valid selection and a Yes answer.
		/// </summary>
		private void menuTimerDelete_Click(object sender, EventArgs e)
		{
			if (true == ValidSelectedIndex (this.listTimer) &&
				MessageBox.Show ("Delete this timer?", "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
				this.m_controller.DeleteTimer (this.listTimer.SelectedIndex);
			}
		}

		/// <summary>
		/// Clears all timers through the controller after a Yes/No prompt.
		/// </summary>
		private void btnTimerClear_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show ("Delete all timer?", "", MessageBoxButtons.YesNo) == DialogResult.Yes) {
				this.m_controller.ClearTimer ();
			}
		}

		/// <summary>
		/// Opens the property dialog for the timer at the selected index, with the controller
		/// passed to it.
		/// </summary>
		private void showSelectedTimerPropertyDialog() {
			if (true == this.ValidSelectedIndex (this.listTimer)) {
				DlgTimerProperty d = new DlgTimerProperty (
					this.m_controller.GetRSTimerSet()[this.listTimer.SelectedIndex], 
					this.m_controller);
				d.ShowDialog (this);
			}
		}

		private void menuTimerProperty_Click(object sender, EventArgs e)
		{
			this.showSelectedTimerPropertyDialog ();
		}

		/// <summary>
		/// Show is enabled only when the selected timer's Handle is null; Delete and Property
		/// follow the selection being valid.
		/// </summary>
		private void listTimer_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool valid = this.ValidSelectedIndex (this.listTimer);
			if (true == valid) {
				this.menuTimerShow.Enabled = (null == (this.listTimer.SelectedItem as MELVOBEX.Model.Val.Timer).Handle)? true: false;
			} else {
				this.menuTimerShow.Enabled = false;
			}

			this.menuTimerDelete.Enabled  = valid;
			this.menuTimerProperty.Enabled  = valid;
		}

		/// <summary>
		/// Resets every timer item so that the list redraws its text; idx is not used. Count is
		/// read again on each pass, so with 3 timers it resets items 0, 1 and 2. The Count &gt; 0
		/// guard keeps the do-while loop from running on an empty set.
		/// </summary>
		void OnUpdateTimerListInMain(int idx)
		{
			int i = 0;
			if( 0 < this.m_controller.GetRSTimerSet().Count ) {
				do {
					this.m_controller.GetRSTimerSet ().ResetItem (i);
					i++;
				} while( i < this.m_controller.GetRSTimerSet().Count);
			}
		}

		/// <summary>
		/// Like the other callbacks, it drops the update when there is no handle yet and otherwise
		/// runs the refresh on the UI thread.
		/// </summary>
		void OnUpdateTimerList(int idx)
		{
			if (true == this.IsHandleCreated) {
				if (this.InvokeRequired) {
					this.BeginInvoke (new OnUpdateTimerListHandler (this.OnUpdateTimerListInMain),
						new object[]{ idx });
				} else {
					this.OnUpdateTimerListInMain (idx);
				}
			}
		}

		/// <summary>
		/// The same mouse handling as listPanel_MouseDown, applied to timers.
		/// </summary>
		private void listTimer_MouseDown(object sender, MouseEventArgs e)
		{
			if (2 <= e.Clicks &&
				e.Button == MouseButtons.Left) {
				if( Control.ModifierKeys == Keys.Alt ) {
					showSelectedTimerPropertyDialog ();
				} else if (Control.ModifierKeys == 0) {
					this.m_controller.ShowTimerView (this.listTimer.SelectedIndex);
				}
			}

			// マウスポインタの座標
			Point p = e.Location;

			// マウスの位置のリストボックスのインデックス番号
			int i = this.listTimer.IndexFromPoint(p);
			// 選択
			if (0 <= i && i < this.listTimer.Items.Count) {
				this.listTimer.SetSelected (i, true);
			}
		}

        /// <summary>
        /// Any mouse move with the left button held starts a drag of the selected macros.
        /// </summary>
        void listMacro_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) {
                this.DragListItems (this.listMacro);
            }
        }

		private void listMacro_DragDrop(object sender, DragEventArgs e)
		{
			this.DropItem (this.listMacro, e);
		}

		private void listMacro_DragLeave(object sender, EventArgs e)
		{
			this.panelShadow.Visible = false;
		}

		/// <summary>
		/// This is where the insertion bar is positioned while macros are dragged over the list.
		/// </summary>
		private void listMacro_DragOver(object sender, DragEventArgs e)
		{
			DropItemOver (this.listMacro, e);
		}

		/// <summary>
		/// Hides the bar as soon as the mouse moves over it outside a drag.
		/// </summary>
		private void panelShadow_MouseMove(object sender, MouseEventArgs e)
		{
			this.panelShadow.Visible = false;
		}

		/// <summary>
		/// Runs the macro at the current SelectedIndex through the controller.
		/// </summary>
		private void executeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.m_controller.ExecuteMacro (this.listMacro.SelectedIndex);
		}

		/// <summary>
		/// Opens the new-command menu at (0, button height) relative to btnNew, which places it
		/// just below the button.
		/// </summary>
		private void btnNew_Click(object sender, EventArgs e)
		{
			Size sz = this.btnNew.Size;
			Point p = new Point (0, sz.Height);
			this.menuNewCmd.Show (this.btnNew, p);
		}

		/// <summary>
		/// Reuses the context menu handler, so the button also asks for confirmation and deletes
		/// every selected row.
		/// </summary>
		private void btnDelete_Click(object sender, EventArgs e)
		{
			this.deleteToolStripMenuItem_Click (sender, e);
		}

		private void btnProperty_Click(object sender, EventArgs e)
		{
			this.propertyToolStripMenuItem_Click (sender, e);
		}

		private void installToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.m_controller.ServiceInstall ();
		}

		private void uninstallToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.m_controller.ServiceUninstall ();
		}

		/// <summary>
		/// The notice uses an OK-only box, so the user cannot cancel; the start is always attempted
		/// after it.
		/// </summary>
		private void startToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ResourceManager myRes = new ResourceManager("MELVOBEX.MyResources", System.Reflection.Assembly.GetExecutingAssembly());
			MessageBox.Show (myRes.GetString ("messageServiceStartConfirm"));
			if (false == this.m_controller.ServiceStart ()) {
				MessageBox.Show ("Failed");
			}
		}

		private void stopToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (false == this.m_controller.ServiceStop ()) {
				MessageBox.Show ("Failed");
			}
		}

		/// <summary>
		/// Starts only if the stop succeeded; a failure of either step shows a single "Failed"
		/// message.
		/// </summary>
		private void restartToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (true == this.m_controller.ServiceStop ()) {
				if (false == this.m_controller.ServiceStart ()) {
					MessageBox.Show ("Failed");
				}
			} else {
				MessageBox.Show ("Failed");
			}
		}

		/// <summary>
		/// Sets which items are enabled each time the menu opens. Not installed: Install only.
		/// Installed and stopped: Uninstall and Start. Installed and running: Uninstall, Stop and
		/// Restart.
		/// </summary>
		private void serviceToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			if (false == this.m_controller.IsServiceInstalled ()) {
				this.installToolStripMenuItem.Enabled = true;
				this.uninstallToolStripMenuItem.Enabled = false;

				this.startToolStripMenuItem.Enabled = false;
				this.stopToolStripMenuItem.Enabled = false;
				this.restartToolStripMenuItem.Enabled = false;
			} else {
				this.installToolStripMenuItem.Enabled = false;
				this.uninstallToolStripMenuItem.Enabled = true;

				if (false == this.m_controller.IsServiceRunning ()) {
					this.startToolStripMenuItem.Enabled = true;
					this.stopToolStripMenuItem.Enabled = false;
					this.restartToolStripMenuItem.Enabled = false;
				} else {
					this.startToolStripMenuItem.Enabled = false;
					this.stopToolStripMenuItem.Enabled = true;
					this.restartToolStripMenuItem.Enabled = true;
				}
            }
		}

		private void btnNewCommand_Click(object sender, System.EventArgs e)
		{
            this.menuInfraredSignal_Click (sender, e);
		}

        /// <summary>
        /// Wraps the new command in a one-item list for DlgCmd. On OK it adds the dialog's edited
        /// model, m_models[0], to the controller. The result is returned so that callers such as
        /// menuInfraredSignal_Click can go on only after OK.
        /// </summary>
        DialogResult showNewCmdDlg(Command cmd)
        {
            DialogResult result;
            List<Command> l = new List<Command> (1);
            l.Add (cmd);
            DlgCmd d = DlgCmd.create(l);
            result = d.ShowDialog (this);
            if (DialogResult.OK == result) {
                this.m_controller.AddCommand(d.m_models[0]);
            }
            d.Dispose ();
            return result;
        }

        void menuItemKeyboardEvent_Click(object sender, System.EventArgs e)
        {
            this.showNewCmdDlg (new KeyEvent ());
        }


        void menuItemExternalApplication_Click(object sender, System.EventArgs e)
        {
            this.showNewCmdDlg (new ExtApp ());
        }

        void magicPacketToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.showNewCmdDlg (new MagicPacket ());
        }

        /// <summary>
        /// Returns true at once when all four sets are empty. Otherwise it asks with the
        /// messageConfirmClearAll resource string and returns true only for OK.
        /// </summary>
        bool confirmClearAll(string strtblKey)
        {
            if (0 != this.m_controller.GetCommandSet ().Count ||
                0 != this.m_controller.GetRSPanelSet ().Count ||
                0 != this.m_controller.GetRSTimerSet ().Count ||
                0 != this.m_controller.GetRSMacroSet ().Count) {
                if (MessageBox.Show (this.m_myRes.GetString ("messageConfirmClearAll"),
                        "",
                        MessageBoxButtons.OKCancel) != DialogResult.OK) {
                    return false;
                }
            }
            return true;
        }

		/// <summary>
		/// Empties all data once clearing is confirmed or there was nothing to confirm.
		/// </summary>
		private void menuNew_Click(object sender, System.EventArgs e)
		{
            if (this.confirmClearAll ("messageConfirmClearAll")) {
                this.m_controller.ClearAll ();
            }
		}

		/// <summary>
		/// Unlike menuOpen_Click, this does not call ClearAll first, so the imported file is loaded
		/// on top of the current data.
		/// </summary>
		private void menuImportFile_Click(object sender, System.EventArgs e)
		{
            if (openFileDialog1.ShowDialog (this) == DialogResult.OK) {
                this.m_controller.ChangeStatusText (3, "FileName:" + openFileDialog1.FileName);
                this.SuspendLayout ();
                this.m_controller.Import (this.openFileDialog1.FileName);
                this.ResumeLayout (false);
            }
		}

        /// <summary>
        /// Shows the library's name, type and description, and imports it when confirmed.
        /// </summary>
        unsafe void menuImportLibrary_Click(object sender, System.EventArgs e)
        {
            if (openFileDialog1.ShowDialog (this) == DialogResult.OK) {
                // The whole file is read once; the same text is used for the preview and for the
                // import.
                string xml = System.IO.File.ReadAllText (this.openFileDialog1.FileName);
                string name, type, desc;
                // The parser writes name, type and description through the pointers; a false
                // result means the text is not a library, and nothing is imported.
                if (!ServerController.ParseLibraryXml (xml, &name, &type, &desc)) {
                    MessageBox.Show ("Not a library file.");
                } else if (MessageBox.Show (string.Format ("Name: {0}\nType: {1}\n\n{2}", name, type, desc),
                                            "Import library", MessageBoxButtons.OKCancel) == DialogResult.OK) {
                    this.m_controller.ImportXml (xml);
                }
            }
        }

        void viewCmd_DataSourceChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Runs on every row addition: it keeps the Name column visible and first and hides Type at
        /// position 1. The null checks allow for a bound type that has no such column.
        /// </summary>
        void viewCmd_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (null != viewCmd.Columns ["Name"]) {
                viewCmd.Columns ["Name"].Visible = true;
                viewCmd.Columns ["Name"].DisplayIndex = 0;
            }
            if (null != viewCmd.Columns ["Type"]) {
                viewCmd.Columns ["Type"].Visible = false;
                viewCmd.Columns ["Type"].DisplayIndex = 1;
            }
        }

        /// <summary>
        /// Opens the product web site with the system's default handler.
        /// </summary>
        void webSiteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Process.Start ("http://www.vendor-site.example/");
        }

        /// <summary>
        /// A new infrared command is recorded only after its dialog is accepted. The receive dialog
        /// is stored in formMsg before ReceiveStart, so a Ready status can close it.
        /// </summary>
        void menuInfraredSignal_Click(object sender, System.EventArgs e)
        {
            Infrared cmd = new Infrared ();
            if (this.showNewCmdDlg (cmd) == DialogResult.OK) {
                FormReceiveMessage f = new FormReceiveMessage ();
                this.formMsg = f;
                f.Init (this.m_controller);
                // Receiving starts before ShowDialog because ShowDialog blocks until the form
                // closes, and a Ready status is what closes it.
                this.m_controller.ReceiveStart (cmd);
                f.ShowDialog (this);
                f.Dispose ();
            }
        }

        /// <summary>
        /// Opens a console that runs arp -a; /K keeps the window open afterward so that the table
        /// can be read.
        /// </summary>
        void checkArpTableToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Process.Start("cmd.exe", "/K \"arp -a\"");
        }

        /// <summary>
        /// Ends the whole process with code 1 when the timer elapses, for runs in which
        /// FormMain_Load did not disable the timer.
        /// </summary>
        void timerExit_Tick(object sender, System.EventArgs e)
        {
            global::Module1.exit (1);
        }

        #region Dispose

        /// <summary>
        /// With disposing true, the controls and controller are released first, and the finally
        /// block still runs the base Dispose if Fin throws. The finalizer path skips
        /// ReleaseResources and goes straight to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try {
                    this.ReleaseResources ();
                } finally {
                    base.Dispose (true);
                }
            } else {
                base.Dispose (false);
            }
        }

        #endregion
    }
}
