/*
 * Edits one button of a CtrlPanel in a modal property dialog; the button is identified by the
 * controller and handle given to the constructor. Load reads the button's name, label, macro flag,
 * shortcut and keywords from the controller, and splits the shortcut into a modifier checklist and
 * a key combo box. OK writes the label, shortcut and keywords back and closes with
 * DialogResult.OK, while Cancel writes nothing. SetEditable turns the dialog into a view mode by
 * disabling its inputs, and the shortcut inputs are enabled only while the shortcut checkbox is
 * both checked and enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace MELVOBEX
{
    /// <summary>
    /// ボタンプロパティダイアログ
    /// </summary>
    public class DlgCommandButtonProperty : Form
    {
        private Label labelCommand;
        /// <summary>
        /// Public, like textLabel, so other code holding the dialog can reach it directly; of the
        /// two, only textLabel's text is written back on OK.
        /// </summary>
        public TextBox textName;
        private Button btnCancel;
        private Button btnOK;
        public TextBox textLabel;
        private Label labelLabel;
        /// <summary>
        /// Holds modifier entries loaded from resources. Load and OK find them by the exact texts
        /// Alt, Ctrl and Shift, so those resource strings must keep these values, or IndexOf
        /// returns -1 and the checklist calls throw.
        /// </summary>
        private CheckedListBox chkListModifier;
        /// <summary>
        /// Uses the drop-down list style, so only keys from shortcutKeyList can be picked. Its Text
        /// is the enum name of the chosen Keys value, such as F5.
        /// </summary>
        private ComboBox comboKey;
        private CheckBox checkShortcut;
        private Label label1;
        /// <summary>
        /// Keywords are exchanged with the controller as an array of lines, one entry per line of
        /// this multi-line box.
        /// </summary>
        private TextBox textKeywords;
        private Label label2;
        private TableLayoutPanel tableLayoutPanel1;
        private ToolTip toolTip1;
        private Label labelMacro;
        /// <summary>
        /// Container that owns toolTip1 and is disposed in Dispose.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// 編集対象コントローラ
        /// </summary>
        private CtrlPanel m_controller;

        /// <summary>
        /// 編集対象ボタンのハンドル
        /// </summary>
        private IntPtr m_btnHandle;

        /// <summary>
        /// ショートカットキーのコンボボックスに表示する値
        /// </summary>
        private BindingList<Keys> shortcutKeyList = null;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="controller">編集対象コントローラ</param>
        /// <param name="btnHandle">編集対象ボタンのハンドル</param>
        public DlgCommandButtonProperty(CtrlPanel controller, IntPtr btnHandle)
        {
            // The handle is used only as the key passed to the controller's getters and setters to
            // address the button.
            m_controller = controller;
            m_btnHandle = btnHandle;

            // If designer setup or list building throws, the partly built form is disposed before
            // the exception goes on, because the caller never receives a reference it could
            // dispose.
            try
            {
                this.InitializeComponent();

                // ショートカットキーのコンボボックスを初期化
                this.shortcutKeyList = new BindingList<Keys>();
                // The list offers letters, digits, navigation and editing keys, F1 to F24 and
                // numeric keypad keys. Modifiers are left out because they are chosen in
                // chkListModifier.
                this.shortcutKeyList.Add(Keys.A);
                this.shortcutKeyList.Add(Keys.B);
                this.shortcutKeyList.Add(Keys.C);
                this.shortcutKeyList.Add(Keys.D);
                this.shortcutKeyList.Add(Keys.E);
                this.shortcutKeyList.Add(Keys.F);
                this.shortcutKeyList.Add(Keys.G);
                this.shortcutKeyList.Add(Keys.H);
                this.shortcutKeyList.Add(Keys.I);
                this.shortcutKeyList.Add(Keys.J);
                this.shortcutKeyList.Add(Keys.K);
                this.shortcutKeyList.Add(Keys.L);
                this.shortcutKeyList.Add(Keys.M);
                this.shortcutKeyList.Add(Keys.N);
                this.shortcutKeyList.Add(Keys.O);
                this.shortcutKeyList.Add(Keys.P);
                this.shortcutKeyList.Add(Keys.Q);
                this.shortcutKeyList.Add(Keys.R);
                this.shortcutKeyList.Add(Keys.S);
                this.shortcutKeyList.Add(Keys.T);
                this.shortcutKeyList.Add(Keys.U);
                this.shortcutKeyList.Add(Keys.V);
                this.shortcutKeyList.Add(Keys.W);
                this.shortcutKeyList.Add(Keys.X);
                this.shortcutKeyList.Add(Keys.Y);
                this.shortcutKeyList.Add(Keys.Z);
                this.shortcutKeyList.Add(Keys.D0);
                this.shortcutKeyList.Add(Keys.D1);
                this.shortcutKeyList.Add(Keys.D2);
                this.shortcutKeyList.Add(Keys.D3);
                this.shortcutKeyList.Add(Keys.D4);
                this.shortcutKeyList.Add(Keys.D5);
                this.shortcutKeyList.Add(Keys.D6);
                this.shortcutKeyList.Add(Keys.D7);
                this.shortcutKeyList.Add(Keys.D8);
                this.shortcutKeyList.Add(Keys.D9);
                this.shortcutKeyList.Add(Keys.Up);
                this.shortcutKeyList.Add(Keys.Down);
                this.shortcutKeyList.Add(Keys.Left);
                this.shortcutKeyList.Add(Keys.Right);
                this.shortcutKeyList.Add(Keys.Back);
                this.shortcutKeyList.Add(Keys.Return);
                this.shortcutKeyList.Add(Keys.Insert);
                this.shortcutKeyList.Add(Keys.Delete);
                this.shortcutKeyList.Add(Keys.Home);
                this.shortcutKeyList.Add(Keys.End);
                this.shortcutKeyList.Add(Keys.Prior);
                this.shortcutKeyList.Add(Keys.Next);
                this.shortcutKeyList.Add(Keys.Escape);
                this.shortcutKeyList.Add(Keys.Space);
                this.shortcutKeyList.Add(Keys.Tab);
                this.shortcutKeyList.Add(Keys.Snapshot);
                this.shortcutKeyList.Add(Keys.Scroll);
                this.shortcutKeyList.Add(Keys.Pause);
                this.shortcutKeyList.Add(Keys.F1);
                this.shortcutKeyList.Add(Keys.F2);
                this.shortcutKeyList.Add(Keys.F3);
                this.shortcutKeyList.Add(Keys.F4);
                this.shortcutKeyList.Add(Keys.F5);
                this.shortcutKeyList.Add(Keys.F6);
                this.shortcutKeyList.Add(Keys.F7);
                this.shortcutKeyList.Add(Keys.F8);
                this.shortcutKeyList.Add(Keys.F9);
                this.shortcutKeyList.Add(Keys.F10);
                this.shortcutKeyList.Add(Keys.F11);
                this.shortcutKeyList.Add(Keys.F12);
                this.shortcutKeyList.Add(Keys.F13);
                this.shortcutKeyList.Add(Keys.F14);
                this.shortcutKeyList.Add(Keys.F15);
                this.shortcutKeyList.Add(Keys.F16);
                this.shortcutKeyList.Add(Keys.F17);
                this.shortcutKeyList.Add(Keys.F18);
                this.shortcutKeyList.Add(Keys.F19);
                this.shortcutKeyList.Add(Keys.F20);
                this.shortcutKeyList.Add(Keys.F21);
                this.shortcutKeyList.Add(Keys.F22);
                this.shortcutKeyList.Add(Keys.F23);
                this.shortcutKeyList.Add(Keys.F24);
                this.shortcutKeyList.Add(Keys.NumLock);
                this.shortcutKeyList.Add(Keys.Decimal);
                this.shortcutKeyList.Add(Keys.Subtract);
                this.shortcutKeyList.Add(Keys.Divide);
                this.shortcutKeyList.Add(Keys.Multiply);
                this.shortcutKeyList.Add(Keys.NumPad0);
                this.shortcutKeyList.Add(Keys.NumPad1);
                this.shortcutKeyList.Add(Keys.NumPad2);
                this.shortcutKeyList.Add(Keys.NumPad3);
                this.shortcutKeyList.Add(Keys.NumPad4);
                this.shortcutKeyList.Add(Keys.NumPad5);
                this.shortcutKeyList.Add(Keys.NumPad6);
                this.shortcutKeyList.Add(Keys.NumPad7);
                this.shortcutKeyList.Add(Keys.NumPad8);
                this.shortcutKeyList.Add(Keys.NumPad9);
                // Binding makes the Keys values themselves the combo items, which Load selects by
                // value and OK reads back as text.
                this.comboKey.DataSource = this.shortcutKeyList;
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes toolTip1, which was created inside it;
            // base.Dispose then releases the form and its child controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated setup. Texts, sizes and positions come from the form's resources,
        /// keyed by control name, so renaming a control also needs matching resource keys.
        /// AcceptButton and CancelButton make Enter trigger OK and Escape trigger Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgCommandButtonProperty));
            this.labelCommand = new System.Windows.Forms.Label();
            this.textName = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.textLabel = new System.Windows.Forms.TextBox();
            this.labelLabel = new System.Windows.Forms.Label();
            this.chkListModifier = new System.Windows.Forms.CheckedListBox();
            this.comboKey = new System.Windows.Forms.ComboBox();
            this.checkShortcut = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textKeywords = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelMacro = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelCommand
            // 
            this.labelCommand.AccessibleDescription = null;
            this.labelCommand.AccessibleName = null;
            resources.ApplyResources(this.labelCommand, "labelCommand");
            this.labelCommand.Font = null;
            this.labelCommand.Name = "labelCommand";
            this.toolTip1.SetToolTip(this.labelCommand, resources.GetString("labelCommand.ToolTip"));
            // 
            // textName
            // 
            this.textName.AccessibleDescription = null;
            this.textName.AccessibleName = null;
            resources.ApplyResources(this.textName, "textName");
            this.textName.BackgroundImage = null;
            this.textName.Font = null;
            this.textName.Name = "textName";
            this.toolTip1.SetToolTip(this.textName, resources.GetString("textName.ToolTip"));
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.toolTip1.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.toolTip1.SetToolTip(this.btnOK, resources.GetString("btnOK.ToolTip"));
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // textLabel
            // 
            this.textLabel.AccessibleDescription = null;
            this.textLabel.AccessibleName = null;
            resources.ApplyResources(this.textLabel, "textLabel");
            this.textLabel.BackgroundImage = null;
            this.textLabel.Font = null;
            this.textLabel.Name = "textLabel";
            this.toolTip1.SetToolTip(this.textLabel, resources.GetString("textLabel.ToolTip"));
            // 
            // labelLabel
            // 
            this.labelLabel.AccessibleDescription = null;
            this.labelLabel.AccessibleName = null;
            resources.ApplyResources(this.labelLabel, "labelLabel");
            this.labelLabel.Font = null;
            this.labelLabel.Name = "labelLabel";
            this.toolTip1.SetToolTip(this.labelLabel, resources.GetString("labelLabel.ToolTip"));
            // 
            // chkListModifier
            // 
            this.chkListModifier.AccessibleDescription = null;
            this.chkListModifier.AccessibleName = null;
            resources.ApplyResources(this.chkListModifier, "chkListModifier");
            this.chkListModifier.BackgroundImage = null;
            this.chkListModifier.CheckOnClick = true;
            this.chkListModifier.Font = null;
            this.chkListModifier.FormattingEnabled = true;
            this.chkListModifier.Items.AddRange(new object[] {
                resources.GetString("chkListModifier.Items"),
                resources.GetString("chkListModifier.Items1"),
                resources.GetString("chkListModifier.Items2")});
            this.chkListModifier.Name = "chkListModifier";
            this.toolTip1.SetToolTip(this.chkListModifier, resources.GetString("chkListModifier.ToolTip"));
            // 
            // comboKey
            // 
            this.comboKey.AccessibleDescription = null;
            this.comboKey.AccessibleName = null;
            resources.ApplyResources(this.comboKey, "comboKey");
            this.comboKey.BackgroundImage = null;
            this.comboKey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboKey.Font = null;
            this.comboKey.FormattingEnabled = true;
            this.comboKey.Name = "comboKey";
            this.toolTip1.SetToolTip(this.comboKey, resources.GetString("comboKey.ToolTip"));
            // 
            // checkShortcut
            // 
            this.checkShortcut.AccessibleDescription = null;
            this.checkShortcut.AccessibleName = null;
            resources.ApplyResources(this.checkShortcut, "checkShortcut");
            this.checkShortcut.BackgroundImage = null;
            this.checkShortcut.Font = null;
            this.checkShortcut.Name = "checkShortcut";
            this.toolTip1.SetToolTip(this.checkShortcut, resources.GetString("checkShortcut.ToolTip"));
            this.checkShortcut.UseVisualStyleBackColor = true;
            this.checkShortcut.CheckedChanged += new System.EventHandler(this.checkShortcut_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // textKeywords
            // 
            this.textKeywords.AcceptsReturn = true;
            this.textKeywords.AccessibleDescription = null;
            this.textKeywords.AccessibleName = null;
            resources.ApplyResources(this.textKeywords, "textKeywords");
            this.textKeywords.BackgroundImage = null;
            this.textKeywords.Font = null;
            this.textKeywords.Name = "textKeywords";
            this.toolTip1.SetToolTip(this.textKeywords, resources.GetString("textKeywords.ToolTip"));
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AccessibleDescription = null;
            this.tableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackgroundImage = null;
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textKeywords, 1, 0);
            this.tableLayoutPanel1.Font = null;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.toolTip1.SetToolTip(this.tableLayoutPanel1, resources.GetString("tableLayoutPanel1.ToolTip"));
            // 
            // labelMacro
            // 
            this.labelMacro.AccessibleDescription = null;
            this.labelMacro.AccessibleName = null;
            resources.ApplyResources(this.labelMacro, "labelMacro");
            this.labelMacro.Font = null;
            this.labelMacro.Name = "labelMacro";
            this.toolTip1.SetToolTip(this.labelMacro, resources.GetString("labelMacro.ToolTip"));
            // 
            // DlgCommandButtonProperty
            // 
            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.labelMacro);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.checkShortcut);
            this.Controls.Add(this.chkListModifier);
            this.Controls.Add(this.comboKey);
            this.Controls.Add(this.labelLabel);
            this.Controls.Add(this.labelCommand);
            this.Controls.Add(this.textLabel);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgCommandButtonProperty";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.DlgCommandButtonProperty_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// フォームロード処理
        /// </summary>
        /// <param name="sender">dummy</param>
        /// <param name="e">dummy</param>
        private void DlgCommandButtonProperty_Load(object sender, EventArgs e)
        {
            // ボタン名を設定
            this.textName.Text = this.m_controller.GetName(this.m_btnHandle);

            // ラベルを設定
            this.textLabel.Text = this.m_controller.GetButtonLabel(this.m_btnHandle);

            // マクロボタンの場合、ラベル名を変更。
            if (this.m_controller.IsMacroButton(this.m_btnHandle))
            {
                // A macro button shows labelMacro in place of labelCommand.
                this.labelCommand.Visible = false;
                this.labelMacro.Visible = true;
            }

            // ショートカットキーを設定
            // The stored shortcut is shown in view mode too, when SetEditable(false) ran before the
            // form loads.
            Keys key = this.m_controller.GetButtonShortcut(this.m_btnHandle);
            // Keys.None means no shortcut is stored for the button.
            if (key != Keys.None)
            {
                this.checkShortcut.Checked = true;
                this.chkListModifier.SetItemChecked(
                    this.chkListModifier.Items.IndexOf("Alt"), (key & Keys.Alt) != 0 ? true : false);
                this.chkListModifier.SetItemChecked(
                    this.chkListModifier.Items.IndexOf("Ctrl"), (key & Keys.Control) != 0 ? true : false);
                this.chkListModifier.SetItemChecked(
                    this.chkListModifier.Items.IndexOf("Shift"), (key & Keys.Shift) != 0 ? true : false);
                // Clearing the three modifier bits leaves the base key to select in comboKey. For
                // example, Ctrl+Shift+F5 is Keys.F5 | Keys.Control | Keys.Shift, which yields
                // Keys.F5.
                Keys standardKey = key & ~Keys.Control & ~Keys.Alt & ~Keys.Shift;
                this.comboKey.SelectedItem = standardKey;
            }
            else
            {
                // Setting Checked to false when it is already false raises no CheckedChanged, so
                // the explicit state update at the end of Load is what disables the key controls
                // in this case.
                this.checkShortcut.Checked = false;
            }

            // キーワードを設定
            this.textKeywords.Lines = this.m_controller.GetKeywords(this.m_btnHandle);

            // その他のコントロールの有効／無効を設定
            this.updateShortcutKeyEnabledState();
        }

        /// <summary>
        /// OKボタンクリック処理
        /// </summary>
        /// <param name="sender">dummy</param>
        /// <param name="e">dummy</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // ラベルを更新
            this.m_controller.SetButtonLabel(this.m_btnHandle, this.textLabel.Text);

            // ショートカットキーを更新
            if (this.checkShortcut.Checked)
            {
                // Modifier states are read by item text, using the same lookup as in Load.
                bool bAlt = this.chkListModifier.GetItemChecked(this.chkListModifier.Items.IndexOf("Alt"));
                bool bCtrl = this.chkListModifier.GetItemChecked(this.chkListModifier.Items.IndexOf("Ctrl"));
                bool bShift = this.chkListModifier.GetItemChecked(this.chkListModifier.Items.IndexOf("Shift"));
                // The key goes in as the combo's display text, the Keys enum name such as F5,
                // together with the three flags; the result of CShortcutKeyConfig.translate is
                // what gets stored for the button.
                this.m_controller.SetButtonShortcut(
                    this.m_btnHandle, CShortcutKeyConfig.translate(bAlt, bCtrl, bShift, this.comboKey.Text));
            }
            else
            {
                // ショートカットキー指定なし
                this.m_controller.SetButtonShortcut(this.m_btnHandle, Keys.None);
            }

            // キーワードを更新
            this.m_controller.SetKeywords(this.m_btnHandle, this.textKeywords.Lines);

            // 変更を適用, ダイアログを閉じる
            this.DialogResult = DialogResult.OK;
            // Only this handler writes changes to the controller; Cancel closes the dialog without
            // writing anything.
            this.Close();
        }

        /// <summary>
        /// キャンセルボタンクリック処理
        /// </summary>
        /// <param name="sender">dummy</param>
        /// <param name="e">dummy</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // 変更を破棄, ダイアログを閉じる
            this.Close();
        }

        /// <summary>
        /// ショートカットキーのレイアウト有効／無効の状態を更新する
        /// </summary>
        private void updateShortcutKeyEnabledState()
        {
            // Both controls follow the checkbox, so a key and modifiers can be chosen only while a
            // shortcut is turned on and the dialog is editable.
            this.chkListModifier.Enabled = this.checkShortcut.Checked && this.checkShortcut.Enabled;
            this.comboKey.Enabled = this.checkShortcut.Checked && this.checkShortcut.Enabled;
        }

        /// <summary>
        /// ショートカットキーのチェック状態が変更したときの処理
        /// </summary>
        /// <param name="sender">dummy</param>
        /// <param name="e">dummy</param>
        private void checkShortcut_CheckedChanged(object sender, EventArgs e)
        {
            // Also runs when Load sets Checked in code, so the key controls follow every change of
            // the checkbox, not only user clicks.
            this.updateShortcutKeyEnabledState();
        }

        /// <summary>
        /// ダイアログの編集モード／表示モードを設定
        /// </summary>
        /// <param name="editable">編集モード</param>
        public void SetEditable(bool editable)
        {
            // If this is called before the form loads, Load's final state update recomputes the
            // key controls from checkShortcut.Enabled, so with editable false they stay disabled
            // even when a shortcut is stored. btnOK stays enabled in either mode.
            this.textLabel.Enabled = editable;
            this.checkShortcut.Enabled = editable;
            this.chkListModifier.Enabled = editable;
            this.comboKey.Enabled = editable;
            this.textKeywords.Enabled = editable;
        }
    }
}
