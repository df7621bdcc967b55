namespace MELVOBEX
{
    partial class FormTimer
    {
        /// <summary>
        /// デザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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

        #region コンポーネント デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTimer));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.comboAction = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioAfter = new System.Windows.Forms.RadioButton();
            this.radioAt = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.dateTimeAt = new System.Windows.Forms.DateTimePicker();
            this.numAfterMinute = new System.Windows.Forms.NumericUpDown();
            this.numAfterHour = new System.Windows.Forms.NumericUpDown();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numDurationMinute = new System.Windows.Forms.NumericUpDown();
            this.numDurationHour = new System.Windows.Forms.NumericUpDown();
            this.numRepeatMinute = new System.Windows.Forms.NumericUpDown();
            this.numRepeatHour = new System.Windows.Forms.NumericUpDown();
            this.checkDuration = new System.Windows.Forms.CheckBox();
            this.checkRepeat = new System.Windows.Forms.CheckBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAfterMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAfterHour)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDurationMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDurationHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRepeatMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRepeatHour)).BeginInit();
            this.panel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel5, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.label7);
            this.panel3.Controls.Add(this.comboAction);
            this.panel3.Name = "panel3";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // comboAction
            // 
            resources.ApplyResources(this.comboAction, "comboAction");
            this.comboAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAction.FormattingEnabled = true;
            this.comboAction.Name = "comboAction";
            this.comboAction.SelectedIndexChanged += new System.EventHandler(this.comboAction_SelectedIndexChanged);
            this.comboAction.TextUpdate += new System.EventHandler(this.comboAction_TextUpdate);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.radioAfter);
            this.panel1.Controls.Add(this.radioAt);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.dateTimeAt);
            this.panel1.Controls.Add(this.numAfterMinute);
            this.panel1.Controls.Add(this.numAfterHour);
            this.panel1.Name = "panel1";
            // 
            // radioAfter
            // 
            resources.ApplyResources(this.radioAfter, "radioAfter");
            this.radioAfter.Checked = true;
            this.radioAfter.Name = "radioAfter";
            this.radioAfter.TabStop = true;
            this.radioAfter.UseVisualStyleBackColor = true;
            this.radioAfter.CheckedChanged += new System.EventHandler(this.radioAfter_CheckedChanged);
            // 
            // radioAt
            // 
            resources.ApplyResources(this.radioAt, "radioAt");
            this.radioAt.Name = "radioAt";
            this.radioAt.UseVisualStyleBackColor = true;
            this.radioAt.CheckedChanged += new System.EventHandler(this.radioAt_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dateTimeAt
            // 
            resources.ApplyResources(this.dateTimeAt, "dateTimeAt");
            this.dateTimeAt.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimeAt.Name = "dateTimeAt";
            this.dateTimeAt.ShowUpDown = true;
            this.dateTimeAt.ValueChanged += new System.EventHandler(this.dateTimeAt_ValueChanged);
            // 
            // numAfterMinute
            // 
            resources.ApplyResources(this.numAfterMinute, "numAfterMinute");
            this.numAfterMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numAfterMinute.Name = "numAfterMinute";
            this.numAfterMinute.ValueChanged += new System.EventHandler(this.numAfterMinute_ValueChanged);
            // 
            // numAfterHour
            // 
            resources.ApplyResources(this.numAfterHour, "numAfterHour");
            this.numAfterHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.numAfterHour.Name = "numAfterHour";
            this.numAfterHour.ValueChanged += new System.EventHandler(this.numAfterHour_ValueChanged);
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.label2);
            this.panel4.Controls.Add(this.numDurationMinute);
            this.panel4.Controls.Add(this.numDurationHour);
            this.panel4.Controls.Add(this.numRepeatMinute);
            this.panel4.Controls.Add(this.numRepeatHour);
            this.panel4.Controls.Add(this.checkDuration);
            this.panel4.Controls.Add(this.checkRepeat);
            this.panel4.Name = "panel4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // numDurationMinute
            // 
            resources.ApplyResources(this.numDurationMinute, "numDurationMinute");
            this.numDurationMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numDurationMinute.Name = "numDurationMinute";
            this.numDurationMinute.ValueChanged += new System.EventHandler(this.numDurationMinute_ValueChanged);
            // 
            // numDurationHour
            // 
            resources.ApplyResources(this.numDurationHour, "numDurationHour");
            this.numDurationHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.numDurationHour.Name = "numDurationHour";
            this.numDurationHour.ValueChanged += new System.EventHandler(this.numDurationHour_ValueChanged);
            // 
            // numRepeatMinute
            // 
            resources.ApplyResources(this.numRepeatMinute, "numRepeatMinute");
            this.numRepeatMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numRepeatMinute.Name = "numRepeatMinute";
            this.numRepeatMinute.ValueChanged += new System.EventHandler(this.numRepeatMinute_ValueChanged);
            // 
            // numRepeatHour
            // 
            resources.ApplyResources(this.numRepeatHour, "numRepeatHour");
            this.numRepeatHour.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numRepeatHour.Name = "numRepeatHour";
            this.numRepeatHour.ValueChanged += new System.EventHandler(this.numRepeatHour_ValueChanged);
            // 
            // checkDuration
            // 
            resources.ApplyResources(this.checkDuration, "checkDuration");
            this.checkDuration.Name = "checkDuration";
            this.checkDuration.UseVisualStyleBackColor = true;
            this.checkDuration.CheckedChanged += new System.EventHandler(this.checkDuration_CheckedChanged);
            // 
            // checkRepeat
            // 
            resources.ApplyResources(this.checkRepeat, "checkRepeat");
            this.checkRepeat.Name = "checkRepeat";
            this.checkRepeat.UseVisualStyleBackColor = true;
            this.checkRepeat.CheckedChanged += new System.EventHandler(this.checkRepeat_CheckedChanged);
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.btnApply);
            this.panel5.Controls.Add(this.btnCancel);
            this.panel5.Controls.Add(this.btnOK);
            this.panel5.Name = "panel5";
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FormTimer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FormTimer";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormTimer_FormClosed);
            this.Load += new System.EventHandler(this.FormTimer_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAfterMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAfterHour)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDurationMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDurationHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRepeatMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRepeatHour)).EndInit();
            this.panel5.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox comboAction;
        private System.Windows.Forms.DateTimePicker dateTimeAt;
        private System.Windows.Forms.CheckBox checkRepeat;
        private System.Windows.Forms.RadioButton radioAfter;
        private System.Windows.Forms.RadioButton radioAt;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numAfterMinute;
        private System.Windows.Forms.NumericUpDown numAfterHour;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numDurationMinute;
        private System.Windows.Forms.NumericUpDown numDurationHour;
        private System.Windows.Forms.NumericUpDown numRepeatMinute;
        private System.Windows.Forms.NumericUpDown numRepeatHour;
        private System.Windows.Forms.CheckBox checkDuration;
        private System.Windows.Forms.Button btnApply;
    }
}
