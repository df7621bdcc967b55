/*
 * Dialog for creating or editing an external-program entry with a name, a program path and an
 * argument string. On load it copies the first model from m_models into the text boxes. OK checks
 * the name through ValidateCommandName, creating a new ExtApp first if no list was given, then
 * writes the three fields back and closes with DialogResult.OK. The file picker seeds itself from
 * the current path, and SetMessage turns the name row into a message line.
 */
using MELVOBEX.Model.Val;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Panel = System.Windows.Forms.Panel;

namespace MELVOBEX
{
    public class DlgExtApp : DlgCmd
    {
        private Button btnSelectPath;
        private Label label1;
        private Label labelName;
        private TextBox textPath;
        private TextBox textName;
        private Button btnCancel;
        private Button btnOK;
        private Label lblArg;
        private TextBox textArg;
        private OpenFileDialog openFileDialog;
        private Panel pnlPath;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel pnlArg;
        private Panel pnlName;
        private Panel pnlBtn;
        private Container components;

        /// <summary>
        /// If InitializeComponent throws, the form is disposed before the exception leaves the
        /// constructor, so a half-built dialog is released.
        /// </summary>
        public DlgExtApp()
        {
            bool flag = false;
            try
            {
                InitializeComponent();
                flag = true;
            }
            finally
            {
                if(!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Owned components are released first, and the base Dispose still runs if that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                try
                {
                    DisposeComponents();

                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
        
        private void DisposeComponents()
        {
            Container container = components;
            if(container != null)
            {
                container.Dispose();
            }
        }

        private void InitializeComponent()
        {
            this.btnSelectPath = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.textPath = new System.Windows.Forms.TextBox();
            this.textName = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblArg = new System.Windows.Forms.Label();
            this.textArg = new System.Windows.Forms.TextBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.pnlPath = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlArg = new System.Windows.Forms.Panel();
            this.pnlName = new System.Windows.Forms.Panel();
            this.pnlBtn = new System.Windows.Forms.Panel();
            this.pnlPath.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.pnlArg.SuspendLayout();
            this.pnlName.SuspendLayout();
            this.pnlBtn.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSelectPath
            // 
            this.btnSelectPath.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSelectPath.Location = new System.Drawing.Point(249, 5);
            this.btnSelectPath.Name = "btnSelectPath";
            this.btnSelectPath.Size = new System.Drawing.Size(20, 19);
            this.btnSelectPath.TabIndex = 34;
            this.btnSelectPath.Text = "...";
            this.btnSelectPath.UseVisualStyleBackColor = true;
            this.btnSelectPath.Click += new System.EventHandler(this.btnSelectPath_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(3, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(28, 12);
            this.label1.TabIndex = 32;
            this.label1.Text = "Path";
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelName.Location = new System.Drawing.Point(3, 12);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(34, 12);
            this.labelName.TabIndex = 33;
            this.labelName.Text = "Name";
            // 
            // textPath
            // 
            this.textPath.Location = new System.Drawing.Point(98, 5);
            this.textPath.Name = "textPath";
            this.textPath.Size = new System.Drawing.Size(145, 19);
            this.textPath.TabIndex = 31;
            // 
            // textName
            // 
            this.textName.Location = new System.Drawing.Point(98, 5);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(171, 19);
            this.textName.TabIndex = 30;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(194, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 29;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOK.Location = new System.Drawing.Point(113, 0);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 28;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblArg
            // 
            this.lblArg.AutoSize = true;
            this.lblArg.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblArg.Location = new System.Drawing.Point(3, 8);
            this.lblArg.Name = "lblArg";
            this.lblArg.Size = new System.Drawing.Size(54, 12);
            this.lblArg.TabIndex = 36;
            this.lblArg.Text = "Argument";
            // 
            // textArg
            // 
            this.textArg.Location = new System.Drawing.Point(98, 5);
            this.textArg.Name = "textArg";
            this.textArg.Size = new System.Drawing.Size(171, 19);
            this.textArg.TabIndex = 35;
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Program|*.exe|All Files|*.*";
            // 
            // pnlPath
            // 
            this.pnlPath.Controls.Add(this.label1);
            this.pnlPath.Controls.Add(this.textPath);
            this.pnlPath.Controls.Add(this.btnSelectPath);
            this.pnlPath.Location = new System.Drawing.Point(3, 33);
            this.pnlPath.Name = "pnlPath";
            this.pnlPath.Size = new System.Drawing.Size(278, 24);
            this.pnlPath.TabIndex = 37;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.pnlName);
            this.flowLayoutPanel1.Controls.Add(this.pnlPath);
            this.flowLayoutPanel1.Controls.Add(this.pnlArg);
            this.flowLayoutPanel1.Controls.Add(this.pnlBtn);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(284, 123);
            this.flowLayoutPanel1.TabIndex = 38;
            // 
            // pnlArg
            // 
            this.pnlArg.Controls.Add(this.lblArg);
            this.pnlArg.Controls.Add(this.textArg);
            this.pnlArg.Location = new System.Drawing.Point(3, 63);
            this.pnlArg.Name = "pnlArg";
            this.pnlArg.Size = new System.Drawing.Size(278, 24);
            this.pnlArg.TabIndex = 39;
            // 
            // pnlName
            // 
            this.pnlName.Controls.Add(this.labelName);
            this.pnlName.Controls.Add(this.textName);
            this.pnlName.Location = new System.Drawing.Point(3, 3);
            this.pnlName.Name = "pnlName";
            this.pnlName.Size = new System.Drawing.Size(278, 24);
            this.pnlName.TabIndex = 39;
            // 
            // pnlBtn
            // 
            this.pnlBtn.Controls.Add(this.btnOK);
            this.pnlBtn.Controls.Add(this.btnCancel);
            this.pnlBtn.Location = new System.Drawing.Point(3, 93);
            this.pnlBtn.Name = "pnlBtn";
            this.pnlBtn.Size = new System.Drawing.Size(278, 24);
            this.pnlBtn.TabIndex = 39;
            // 
            // DlgExtApp
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 123);
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgExtApp";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DlgExtApp";
            this.Load += new System.EventHandler(this.DlgExtApp_Load);
            this.pnlPath.ResumeLayout(false);
            this.pnlPath.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.pnlArg.ResumeLayout(false);
            this.pnlArg.PerformLayout();
            this.pnlName.ResumeLayout(false);
            this.pnlName.PerformLayout();
            this.pnlBtn.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void btnSelectPath_Click(object sender, System.EventArgs e)
        {
            // Path.GetFileName and GetDirectoryName throw ArgumentException on a path they reject,
            // such as one with invalid characters; the picker then opens without a preset.
            try
            {
                openFileDialog.FileName = System.IO.Path.GetFileName(textPath.Text);
                openFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(textPath.Text);
            }
            catch(ArgumentException)
            {
            }

            if(openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                textPath.Text = openFileDialog.FileName;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no model given the dialog creates a new one; either way the name is checked
            // first.
            if(m_models == null)
            {
                m_models = new List<Command>();
                m_models.Add(new ExtApp());
            }
            // A rejected name returns focus to the name box with its text selected and leaves the
            // dialog open with nothing written. The list created above stays, so a retry reuses
            // that ExtApp instead of adding a second one.
            if(!ValidateCommandName(textName.Text))
            {
                this.textName.Focus();
                this.textName.SelectAll();
                return;
            }
            
            // Only the first entry of m_models is read and written, and it must be an ExtApp for
            // the cast to succeed.
            ExtApp model = (ExtApp)m_models[0];
            model.Name = textName.Text;
            model.Path = textPath.Text;
            model.Arg = textArg.Text;
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void DlgExtApp_Load(object sender, EventArgs e)
        {
            ExtApp model;
            // With no models the boxes stay empty, ready for a new entry.
            if(m_models != null)
            {
                model = (ExtApp)m_models[0];
                textName.Text = model.Name;
                textPath.Text = model.Path;
                textArg.Text = model.Arg;
            }
        }

        public override void Init(List<Command> models)
        {
        }

        /// <summary>
        /// Reuses the name row's label to show the message and hides the name box beside it.
        /// </summary>
        public void SetMessage(string message)
        {
            labelName.Text = message;
            textName.Visible = false;
        }
    }
}
