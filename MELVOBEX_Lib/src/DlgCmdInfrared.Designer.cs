namespace MELVOBEX
{
    partial class DlgCmdInfrared
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnCheck;
        private System.Windows.Forms.CheckBox chkSerialPort;
        private System.Windows.Forms.CheckBox chkOutPort;
        private System.Windows.Forms.Label labelOutPort;
        private System.Windows.Forms.Label labelSerialPort;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.ComboBox comboBoxPortName;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.TextBox textName;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Panel panelOutPort;
        private System.Windows.Forms.RadioButton radioOutPort1;
        private System.Windows.Forms.RadioButton radioOutPort4;
        private System.Windows.Forms.RadioButton radioOutPort2;
        private System.Windows.Forms.RadioButton radioOutPort3;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgCmdInfrared));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.textName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.panelOutPort = new System.Windows.Forms.Panel();
            this.radioOutPort1 = new System.Windows.Forms.RadioButton();
            this.radioOutPort4 = new System.Windows.Forms.RadioButton();
            this.radioOutPort2 = new System.Windows.Forms.RadioButton();
            this.radioOutPort3 = new System.Windows.Forms.RadioButton();
            this.btnCheck = new System.Windows.Forms.Button();
            this.comboBoxPortName = new System.Windows.Forms.ComboBox();
            this.chkSerialPort = new System.Windows.Forms.CheckBox();
            this.chkOutPort = new System.Windows.Forms.CheckBox();
            this.labelOutPort = new System.Windows.Forms.Label();
            this.labelSerialPort = new System.Windows.Forms.Label();
            this.btnTest = new System.Windows.Forms.Button();
            this.panelOutPort.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // textName
            // 
            resources.ApplyResources(this.textName, "textName");
            this.textName.Name = "textName";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // panelOutPort
            // 
            this.panelOutPort.Controls.Add(this.radioOutPort1);
            this.panelOutPort.Controls.Add(this.radioOutPort4);
            this.panelOutPort.Controls.Add(this.radioOutPort2);
            this.panelOutPort.Controls.Add(this.radioOutPort3);
            resources.ApplyResources(this.panelOutPort, "panelOutPort");
            this.panelOutPort.Name = "panelOutPort";
            // 
            // radioOutPort1
            // 
            resources.ApplyResources(this.radioOutPort1, "radioOutPort1");
            this.radioOutPort1.Name = "radioOutPort1";
            this.radioOutPort1.UseVisualStyleBackColor = true;
            // 
            // radioOutPort4
            // 
            resources.ApplyResources(this.radioOutPort4, "radioOutPort4");
            this.radioOutPort4.Name = "radioOutPort4";
            this.radioOutPort4.UseVisualStyleBackColor = true;
            // 
            // radioOutPort2
            // 
            resources.ApplyResources(this.radioOutPort2, "radioOutPort2");
            this.radioOutPort2.Name = "radioOutPort2";
            this.radioOutPort2.UseVisualStyleBackColor = true;
            // 
            // radioOutPort3
            // 
            resources.ApplyResources(this.radioOutPort3, "radioOutPort3");
            this.radioOutPort3.Name = "radioOutPort3";
            this.radioOutPort3.UseVisualStyleBackColor = true;
            // 
            // btnCheck
            // 
            resources.ApplyResources(this.btnCheck, "btnCheck");
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.UseVisualStyleBackColor = true;
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // comboBoxPortName
            // 
            this.comboBoxPortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPortName.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPortName, "comboBoxPortName");
            this.comboBoxPortName.Name = "comboBoxPortName";
            this.comboBoxPortName.Sorted = true;
            // 
            // chkSerialPort
            // 
            this.chkSerialPort.Checked = true;
            this.chkSerialPort.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkSerialPort, "chkSerialPort");
            this.chkSerialPort.Name = "chkSerialPort";
            this.chkSerialPort.UseVisualStyleBackColor = true;
            this.chkSerialPort.CheckedChanged += new System.EventHandler(this.chkSerialPort_CheckedChanged);
            // 
            // chkOutPort
            // 
            this.chkOutPort.Checked = true;
            this.chkOutPort.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.chkOutPort, "chkOutPort");
            this.chkOutPort.Name = "chkOutPort";
            this.chkOutPort.UseVisualStyleBackColor = true;
            this.chkOutPort.CheckedChanged += new System.EventHandler(this.chkOutPort_CheckedChanged);
            // 
            // labelOutPort
            // 
            resources.ApplyResources(this.labelOutPort, "labelOutPort");
            this.labelOutPort.Name = "labelOutPort";
            // 
            // labelSerialPort
            // 
            resources.ApplyResources(this.labelSerialPort, "labelSerialPort");
            this.labelSerialPort.Name = "labelSerialPort";
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, "btnTest");
            this.btnTest.Name = "btnTest";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // DlgCmdInfrared
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.chkSerialPort);
            this.Controls.Add(this.labelSerialPort);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnCheck);
            this.Controls.Add(this.chkOutPort);
            this.Controls.Add(this.labelOutPort);
            this.Controls.Add(this.comboBoxPortName);
            this.Controls.Add(this.panelOutPort);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgCmdInfrared";
            this.ShowInTaskbar = false;
            this.panelOutPort.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
