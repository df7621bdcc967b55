/*
 * Edits a keyboard command. Init copies the KeyEvent at models[0] into the form, the user edits
 * the name, the target window's class and title and a list of key combinations, and btnOK_Click
 * writes them back. Keys travel as text: Init and textKey_PreviewKeyDown turn Keys values into
 * strings with KeysConverter, and btnOK_Click parses each list entry back the same way, so every
 * entry must be text that converter can read. The target window can be typed in, or picked by
 * pressing btnSelectWindow and then clicking anywhere on screen; the capturing field links those
 * two handlers.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using MELVOBEX.Library;
using MELVOBEX.Model.Val;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using MELVOBEX;
using System.Runtime.CompilerServices;
using static MELVOBEX.Library.User32;

namespace MELVOBEX
{
    public partial class DlgCmdKeyboard : DlgCmd
    {
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Owned components are freed only on an explicit dispose, and base.Dispose sits in
                // finally so it still runs if that step throws.
                if (disposing)
                {
                    DisposeComponents();
                }
            }

            finally
            {
                base.Dispose(disposing);
            }
        }

        System.Windows.Forms.Button btnCancel;

        System.Windows.Forms.Button btnOK;
        System.Windows.Forms.Label labelName;
        System.Windows.Forms.TextBox textName;
        System.Windows.Forms.CheckBox chkTitle;
        System.Windows.Forms.TextBox textTitle;
        System.Windows.Forms.TextBox textClass;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.Button btnSelectWindow;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.ListBox listKeys;
        System.Windows.Forms.TextBox textKey;
        System.Windows.Forms.Button btnRemove;
        System.Windows.Forms.Button btnAdd;
        System.ComponentModel.Container components;

        /// <summary>
        /// True from btnSelectWindow_Click until the next mouse down, so ordinary clicks on the
        /// form are not taken as a window pick.
        /// </summary>
        bool capturing;

        public DlgCmdKeyboard()
        {
            bool flag = false;
            try
            {
                InitializeComponent();
                flag = true;
            }
            finally
            {
                // If InitializeComponent throws, the half-built form is disposed before the
                // exception leaves the constructor.
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        private void DisposeComponents()
        {
            System.ComponentModel.Container container = components;
            if (container != null)
            {
                container.Dispose();
            }
        }

        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgCmdKeyboard));
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            labelName = new System.Windows.Forms.Label();
            textName = new System.Windows.Forms.TextBox();
            chkTitle = new System.Windows.Forms.CheckBox();
            textTitle = new System.Windows.Forms.TextBox();
            textClass = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            btnSelectWindow = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            listKeys = new System.Windows.Forms.ListBox();
            textKey = new System.Windows.Forms.TextBox();
            btnRemove = new System.Windows.Forms.Button();
            btnAdd = new System.Windows.Forms.Button();
            SuspendLayout();
            //btnCancel
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            //btnOK
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            //labelName
            resources.ApplyResources(labelName, "labelName");
            labelName.Name = "labelName";
            //textName
            resources.ApplyResources(textName, "textName");
            textName.Name = "textName";
            //chkTitle
            resources.ApplyResources(chkTitle, "chkTitle");
            chkTitle.Checked = true;
            chkTitle.CheckState = System.Windows.Forms.CheckState.Checked;
            chkTitle.Name = "chkTitle";
            chkTitle.UseVisualStyleBackColor = true;
            chkTitle.CheckStateChanged += chkTitle_CheckStateChanged;
            //textTitle
            resources.ApplyResources(textTitle, "textTitle");
            textTitle.Name = "textTitle";
            //textClass
            resources.ApplyResources(textClass, "textClass");
            textClass.Name = "textClass";
            //label1
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            //btnSelectWindow
            resources.ApplyResources(btnSelectWindow, "btnSelectWindow");
            btnSelectWindow.Name = "btnSelectWindow";
            btnSelectWindow.UseVisualStyleBackColor = true;
            btnSelectWindow.Click += btnSelectWindow_Click;
            //label2
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            //listKeys
            listKeys.FormattingEnabled = true;
            resources.ApplyResources(listKeys, "listKeys");
            listKeys.Name = "listKeys";
            //textKey
            textKey.AcceptsReturn = true;
            textKey.AcceptsTab = true;
            resources.ApplyResources(textKey, "textKey");
            textKey.Name = "textKey";
            textKey.PreviewKeyDown += textKey_PreviewKeyDown;
            textKey.KeyDown += textKey_KeyDown;
            //btnRemove
            resources.ApplyResources(btnRemove, "btnRemove");
            btnRemove.Name = "btnRemove";
            btnRemove.UseVisualStyleBackColor = true;
            btnRemove.Click += btnRemove_Click;
            //btnAdd
            resources.ApplyResources(btnAdd, "btnAdd");
            btnAdd.Name = "btnAdd";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += btnAdd_Click;
            //$this
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(textKey);
            Controls.Add(listKeys);
            Controls.Add(label2);
            Controls.Add(btnAdd);
            Controls.Add(btnRemove);
            Controls.Add(btnSelectWindow);
            Controls.Add(chkTitle);
            Controls.Add(textTitle);
            Controls.Add(label1);
            Controls.Add(labelName);
            Controls.Add(textClass);
            Controls.Add(textName);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgCmdKeyboard";
            ShowInTaskbar = false;
            Load += new System.EventHandler(DlgCmdKeyboard_Load);
            MouseClick += DlgCmdKeyboard_MouseClick;
            Click += DlgCmdKeyboard_Click;
            MouseDown += DlgCmdKeyboard_MouseDown;
            ResumeLayout(false);
            PerformLayout();
        }

        public override void Init(System.Collections.Generic.List<Command> models)
        {
            // Only the first entry is read, and it must be a KeyEvent or the cast throws.
            KeyEvent model = (KeyEvent)models[0];
            KeysConverter keysCnv = new KeysConverter();
            textName.Text = model.Name;
            textClass.Text = model.WindowClass;
            textTitle.Text = model.WindowTitle;
            // Setting Checked raises CheckStateChanged when the value changes, which also enables
            // or disables textTitle to match.
            chkTitle.Checked = model.UseTitle;
            foreach (CShortcutKeyConfig key in model.Keys)
            {
                // Each stored key is cast to Keys and shown as converter text such as
                // Ctrl+Shift+A, the same form btnOK_Click parses back.
                listKeys.Items.Add(keysCnv.ConvertToString((Keys)key));
            }
        }

        void btnAdd_Click(object sender, EventArgs e)
        {
            // Empty text is skipped, but duplicates are not checked, so the same combination can
            // be listed twice.
            if (textKey.Text != "")
            {
                listKeys.Items.Add(textKey.Text);
            }
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            if (ValidateCommandName(textName.Text) == false)
            {
                textName.Focus();
                textName.SelectAll();
                return;
            }
            KeyEvent model = (KeyEvent)m_models[0];
            KeysConverter keysCnv = new KeysConverter();
            model.Name = textName.Text;
            model.WindowClass = textClass.Text;
            model.WindowTitle = textTitle.Text;
            model.UseTitle = chkTitle.Checked;
            // The key list is rebuilt from the list box, so entries removed in the dialog drop out
            // of the model.
            model.Keys.Clear();
            foreach (string item in listKeys.Items)
            {
                CShortcutKeyConfig key = new CShortcutKeyConfig();
                // ConvertFromString throws on text that KeysConverter cannot parse, so each entry
                // must be converter text.
                key.Assign((Keys)keysCnv.ConvertFromString(item));
                model.Keys.Add(key);
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Ends the window pick: the window under the pointer gives its class and title.
        /// </summary>
        void DlgCmdKeyboard_MouseDown(object sender, MouseEventArgs e)
        {
            if (!capturing)
            {
                return;
            }
            // Capture is released first, so later mouse input goes to other windows as usual.
            capturing = false;
            ReleaseCapture();
            Cursor.Current = Cursors.Default;
            // While capture is held, e.Location is in this form's client coordinates even when the
            // click lands outside it, so it is mapped to screen coordinates before
            // WindowFromPoint.
            Point screen = PointToScreen(e.Location);
            IntPtr hWnd = WindowFromPoint(new POINT { X = screen.X, Y = screen.Y });
            // Class names and titles longer than the 256-character buffer come back truncated.
            System.Text.StringBuilder text = new System.Text.StringBuilder(256);
            GetClassName(hWnd, text, text.Capacity);
            textClass.Text = text.ToString();
            text.Clear();
            GetWindowText(hWnd, text, text.Capacity);
            textTitle.Text = text.ToString();
        }

        void DlgCmdKeyboard_Load(object sender, EventArgs e)
        {
        }

        void btnSelectWindow_Click(object sender, EventArgs e)
        {
            // SetCapture sends the next mouse down to this form wherever it happens on screen, and
            // DlgCmdKeyboard_MouseDown then reads the window under it.
            SetCapture((int)Handle);
            capturing = true;
            Cursor.Current = Cursors.Cross;
        }

        void DlgCmdKeyboard_MouseClick(object sender, MouseEventArgs e)
        {
        }

        void DlgCmdKeyboard_Click(object sender, EventArgs e)
        {
        }

        void textKey_KeyDown(object sender, KeyEventArgs e)
        {
            // Suppressing the key press keeps typed characters out of textKey, so its text is only
            // what PreviewKeyDown wrote.
            e.SuppressKeyPress = true;
        }

        void textKey_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            KeysConverter keysCnv = new KeysConverter();
            // KeyData carries the modifiers, so holding Ctrl and pressing C shows Ctrl+C rather
            // than just C.
            textKey.Text = keysCnv.ConvertToString(e.KeyData);
        }

        void btnRemove_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, which this first test turns away.
            if (0 <= listKeys.SelectedIndex)
            {
                if (listKeys.SelectedIndex < listKeys.Items.Count)
                {
                    listKeys.Items.RemoveAt(listKeys.SelectedIndex);
                }
            }
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        void chkTitle_CheckStateChanged(object sender, EventArgs e)
        {
            textTitle.Enabled = chkTitle.Checked;
        }
    }
}
