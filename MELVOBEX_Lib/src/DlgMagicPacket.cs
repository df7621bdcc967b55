/*
 * Edits a Magic Packet command made of a name, a host, and a MAC address split over six
 * two-character boxes, mac0 to mac5. DlgMagicPacket_Load and btnOK_Click both work on m_models[0].
 * The Load handler fills the form from it, and the OK handler writes the boxes back joined without
 * separators. btnConvert_Click fills the boxes by running GetMAC.exe from the program's folder
 * with the host as its argument, then cutting the output into pairs. Init does nothing, so the
 * form's data comes only through the Load handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELVOBEX.Library;
using MELVOBEX.Model.Val;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using static MELVOBEX.Library.User32;
using System.Runtime.CompilerServices;

namespace MELVOBEX
{
    public class DlgMagicPacket : DlgCmd
    {
        protected override void Dispose(bool disposing)
        {
            try
            {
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

        System.Windows.Forms.Label label1;

        System.Windows.Forms.Label labelName;

        System.Windows.Forms.TextBox textName;

        System.Windows.Forms.Button btnCancel;

        System.Windows.Forms.Button btnOK;
        System.Windows.Forms.Label lblArg;

        System.Windows.Forms.Panel pnlPath;

        System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

        System.Windows.Forms.Panel pnlArg;

        System.Windows.Forms.Panel pnlName;
        System.Windows.Forms.Panel pnlBtn;
        System.Windows.Forms.TextBox textHost;
        System.Windows.Forms.TextBox mac0;
        System.Windows.Forms.Panel panel1;

        System.Windows.Forms.Button btnConvert;

        System.Windows.Forms.Label label6;
        System.Windows.Forms.Label label5;
        System.Windows.Forms.Label label4;
        System.Windows.Forms.Label label3;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.TextBox mac5;
        System.Windows.Forms.TextBox mac4;
        System.Windows.Forms.TextBox mac3;
        System.Windows.Forms.TextBox mac2;
        System.Windows.Forms.TextBox mac1;
        System.ComponentModel.Container components;

        public DlgMagicPacket()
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
                // exception propagates.
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// コマンド編集
        /// </summary>
        public override void Init(List<Command> models)
        {
        }

        private void DisposeComponents()
        {
            System.ComponentModel.Container container = components;
            if (container != null)
            {
                container.Dispose();
            }
        }

        // 'メモ: 以下のプロシージャは Windows Form デザイナで必要です
        // 'Windows Form デザイナを使用して変更できます。
        // 'コード エディタでは変更しないでください。
        void InitializeComponent()
        {
            label1 = new System.Windows.Forms.Label();
            labelName = new System.Windows.Forms.Label();
            textName = new System.Windows.Forms.TextBox();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            lblArg = new System.Windows.Forms.Label();
            pnlPath = new System.Windows.Forms.Panel();
            textHost = new System.Windows.Forms.TextBox();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            pnlName = new System.Windows.Forms.Panel();
            panel1 = new System.Windows.Forms.Panel();
            btnConvert = new System.Windows.Forms.Button();
            pnlArg = new System.Windows.Forms.Panel();
            label6 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            mac5 = new System.Windows.Forms.TextBox();
            mac4 = new System.Windows.Forms.TextBox();
            mac3 = new System.Windows.Forms.TextBox();
            mac2 = new System.Windows.Forms.TextBox();
            mac1 = new System.Windows.Forms.TextBox();
            mac0 = new System.Windows.Forms.TextBox();
            pnlBtn = new System.Windows.Forms.Panel();
            pnlPath.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            pnlName.SuspendLayout();
            panel1.SuspendLayout();
            pnlArg.SuspendLayout();
            pnlBtn.SuspendLayout();
            SuspendLayout();
            //label1
            label1.AutoSize = true;
            label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label1.Location = new System.Drawing.Point(3, 8);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(126, 12);
            label1.TabIndex = 32;
            label1.Text = "Hostname / IP Address";
            //labelName
            labelName.AutoSize = true;
            labelName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            labelName.Location = new System.Drawing.Point(3, 8);
            labelName.Name = "labelName";
            labelName.Size = new System.Drawing.Size(34, 12);
            labelName.TabIndex = 33;
            labelName.Text = "Name";
            //textName
            textName.Location = new System.Drawing.Point(135, 5);
            textName.Name = "textName";
            textName.Size = new System.Drawing.Size(171, 19);
            textName.TabIndex = 0;
            //btnCancel
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            btnCancel.Location = new System.Drawing.Point(231, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            //btnOK
            btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            btnOK.Location = new System.Drawing.Point(150, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 0;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            //lblArg
            lblArg.AutoSize = true;
            lblArg.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblArg.Location = new System.Drawing.Point(3, 8);
            lblArg.Name = "lblArg";
            lblArg.Size = new System.Drawing.Size(76, 12);
            lblArg.TabIndex = 36;
            lblArg.Text = "MAC Address";
            //pnlPath
            pnlPath.Controls.Add(label1);
            pnlPath.Controls.Add(textHost);
            pnlPath.Location = new System.Drawing.Point(0, 32);
            pnlPath.Margin = new System.Windows.Forms.Padding(0);
            pnlPath.Name = "pnlPath";
            pnlPath.Size = new System.Drawing.Size(317, 32);
            pnlPath.TabIndex = 1;
            //textHost
            textHost.Location = new System.Drawing.Point(135, 5);
            textHost.Name = "textHost";
            textHost.Size = new System.Drawing.Size(171, 19);
            textHost.TabIndex = 0;
            //flowLayoutPanel1
            flowLayoutPanel1.Controls.Add(pnlName);
            flowLayoutPanel1.Controls.Add(pnlPath);
            flowLayoutPanel1.Controls.Add(panel1);
            flowLayoutPanel1.Controls.Add(pnlArg);
            flowLayoutPanel1.Controls.Add(pnlBtn);
            flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(318, 161);
            flowLayoutPanel1.TabIndex = 38;
            //pnlName
            pnlName.Controls.Add(labelName);
            pnlName.Controls.Add(textName);
            pnlName.Location = new System.Drawing.Point(0, 0);
            pnlName.Margin = new System.Windows.Forms.Padding(0);
            pnlName.Name = "pnlName";
            pnlName.Size = new System.Drawing.Size(317, 32);
            pnlName.TabIndex = 0;
            //panel1
            panel1.Controls.Add(btnConvert);
            panel1.Location = new System.Drawing.Point(0, 64);
            panel1.Margin = new System.Windows.Forms.Padding(0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(317, 32);
            panel1.TabIndex = 2;
            //btnConvert
            btnConvert.Location = new System.Drawing.Point(195, 3);
            btnConvert.Name = "btnConvert";
            btnConvert.Size = new System.Drawing.Size(51, 23);
            btnConvert.TabIndex = 0;
            btnConvert.Text = "↓";
            btnConvert.UseVisualStyleBackColor = true;
            btnConvert.Click += btnConvert_Click;
            //pnlArg
            pnlArg.Controls.Add(label6);
            pnlArg.Controls.Add(label5);
            pnlArg.Controls.Add(label4);
            pnlArg.Controls.Add(label3);
            pnlArg.Controls.Add(label2);
            pnlArg.Controls.Add(mac5);
            pnlArg.Controls.Add(mac4);
            pnlArg.Controls.Add(mac3);
            pnlArg.Controls.Add(mac2);
            pnlArg.Controls.Add(mac1);
            pnlArg.Controls.Add(mac0);
            pnlArg.Controls.Add(lblArg);
            pnlArg.Location = new System.Drawing.Point(0, 96);
            pnlArg.Margin = new System.Windows.Forms.Padding(0);
            pnlArg.Name = "pnlArg";
            pnlArg.Size = new System.Drawing.Size(317, 32);
            pnlArg.TabIndex = 3;
            //label6
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(277, 8);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(7, 12);
            label6.TabIndex = 5;
            label6.Text = ":";
            label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //label5
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(247, 8);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(7, 12);
            label5.TabIndex = 4;
            label5.Text = ":";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //label4
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(217, 8);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(7, 12);
            label4.TabIndex = 3;
            label4.Text = ":";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //label3
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(187, 8);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(7, 12);
            label3.TabIndex = 2;
            label3.Text = ":";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //label2
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(157, 8);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(7, 12);
            label2.TabIndex = 1;
            label2.Text = ":";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //mac5
            mac5.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            mac5.Location = new System.Drawing.Point(285, 5);
            mac5.MaxLength = 2;
            mac5.Name = "mac5";
            mac5.Size = new System.Drawing.Size(21, 19);
            mac5.TabIndex = 9;
            mac5.Text = "00";
            mac5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //mac4
            mac4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            mac4.Location = new System.Drawing.Point(255, 5);
            mac4.MaxLength = 2;
            mac4.Name = "mac4";
            mac4.Size = new System.Drawing.Size(21, 19);
            mac4.TabIndex = 8;
            mac4.Text = "00";
            mac4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //mac3
            mac3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            mac3.Location = new System.Drawing.Point(225, 5);
            mac3.MaxLength = 2;
            mac3.Name = "mac3";
            mac3.Size = new System.Drawing.Size(21, 19);
            mac3.TabIndex = 7;
            mac3.Text = "00";
            mac3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //mac2
            mac2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            mac2.Location = new System.Drawing.Point(195, 5);
            mac2.MaxLength = 2;
            mac2.Name = "mac2";
            mac2.Size = new System.Drawing.Size(21, 19);
            mac2.TabIndex = 6;
            mac2.Text = "00";
            mac2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //mac1
            mac1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            mac1.Location = new System.Drawing.Point(165, 5);
            mac1.MaxLength = 2;
            mac1.Name = "mac1";
            mac1.Size = new System.Drawing.Size(21, 19);
            mac1.TabIndex = 5;
            mac1.Text = "00";
            mac1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //mac0
            mac0.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            mac0.Location = new System.Drawing.Point(135, 5);
            mac0.MaxLength = 2;
            mac0.Name = "mac0";
            mac0.Size = new System.Drawing.Size(21, 19);
            mac0.TabIndex = 0;
            mac0.Text = "00";
            mac0.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            //pnlBtn
            pnlBtn.Controls.Add(btnOK);
            pnlBtn.Controls.Add(btnCancel);
            pnlBtn.Location = new System.Drawing.Point(0, 128);
            pnlBtn.Margin = new System.Windows.Forms.Padding(0);
            pnlBtn.Name = "pnlBtn";
            pnlBtn.Size = new System.Drawing.Size(317, 32);
            pnlBtn.TabIndex = 4;
            //DlgMagicPacket
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 12.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(318, 161);
            Controls.Add(flowLayoutPanel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DlgMagicPacket";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Magic Packetコマンドのプロパティ";
            Load += new System.EventHandler(DlgMagicPacket_Load);
            pnlPath.ResumeLayout(false);
            pnlPath.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            pnlName.ResumeLayout(false);
            pnlName.PerformLayout();
            panel1.ResumeLayout(false);
            pnlArg.ResumeLayout(false);
            pnlArg.PerformLayout();
            pnlBtn.ResumeLayout(false);
            ResumeLayout(false);
        }

        #region イベントハンドラ
        void btnOK_Click(object sender, EventArgs e)
        {
            // Entry 0 is the command being edited, or null for a new one; the name is checked
            // for both.
            MagicPacket model = (MagicPacket)m_models[0];
            if (ValidateCommandName(textName.Text) == false)
            {
                textName.Focus();
                textName.SelectAll();
                return;
            }
            if (model == null)
            {
                model = new MagicPacket();
            }
            model.Name = textName.Text;

            model.Host = textHost.Text;
            // Arg stores the pairs with no separators, so 00, 1A, 2B, 3C, 4D and 5E become
            // 001A2B3C4D5E. A blank box makes Arg shorter than 12, and DlgMagicPacket_Load then
            // leaves the boxes at their defaults.
            model.Arg = mac0.Text + mac1.Text + mac2.Text + mac3.Text + mac4.Text + mac5.Text;

            // The model is appended even when it came from entry 0, so after an edit the same
            // object sits both at index 0 and at the end of m_models.
            m_models.Add(model);
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        void DlgMagicPacket_Load(object sender, EventArgs e)
        {
            MagicPacket model = (MagicPacket)m_models[0];
            if (model != null)
            {
                textName.Text = model.Name;
                textHost.Text = model.Host;
                // Values shorter than 12 leave every box at its default 00. From 001A2B3C4D5E, the
                // pairs at offsets 0, 2, 4, 6, 8 and 10 give 00, 1A, 2B, 3C, 4D and 5E.
                if (12 <= model.Arg.Length)
                {
                    mac0.Text = model.Arg.Substring(0, 2);
                    mac1.Text = model.Arg.Substring(2, 2);
                    mac2.Text = model.Arg.Substring(4, 2);
                    mac3.Text = model.Arg.Substring(6, 2);
                    mac4.Text = model.Arg.Substring(8, 2);
                    mac5.Text = model.Arg.Substring(10, 2);
                }
            }
        }

        void btnConvert_Click(object sender, EventArgs e)
        {
            string[] cmds = System.Environment.GetCommandLineArgs();
            string text = null;

            ProcessStartInfo psInfo = new ProcessStartInfo();
            // The directory of the first command-line argument locates the running program's
            // folder, where GetMAC.exe is looked for.
            psInfo.FileName = Path.Combine(System.IO.Path.GetDirectoryName(cmds[0]), "GetMAC.exe");
            psInfo.CreateNoWindow = true;
            psInfo.UseShellExecute = false;
            psInfo.RedirectStandardOutput = true;
            // Double quotes are stripped from the host and the rest is wrapped in quotes, so a
            // host with spaces stays one argument. An empty host becomes an empty quoted argument.
            psInfo.Arguments = "\"" + (textHost.Text ?? "").Replace("\"", "") + "\"";
            // Standard output is read to the end before the using block disposes the process.
            using (Process p = Process.Start(psInfo))
                text = p.StandardOutput.ReadToEnd();

            // Text such as 00-1A-2B-3C-4D-5E plus a line break is 19 characters long, and its
            // pairs start every third character, at 0, 3, 6, 9, 12 and 15, skipping the
            // separators. Output of 17 characters or fewer, empty output included, clears all six
            // boxes instead.
            if (17 < text.Length)
            {
                mac0.Text = text.Substring(0, 2);
                mac1.Text = text.Substring(3, 2);
                mac2.Text = text.Substring(6, 2);
                mac3.Text = text.Substring(9, 2);
                mac4.Text = text.Substring(12, 2);
                mac5.Text = text.Substring(15, 2);
            }
            else
            {
                mac0.Text = "";
                mac1.Text = "";
                mac2.Text = "";
                mac3.Text = "";
                mac4.Text = "";
                mac5.Text = "";
            }
        }
        #endregion
    }
}
