/*
 * Dialog that edits one timer model through a CtrlTimer, sending each control change to it as soon
 * as it happens and leaving commit or rollback to the buttons. Load registers the window handle,
 * copies the model into the controls, fills the action list from the controller's command set and
 * then sets which inputs are enabled. Because the handlers are already wired, those Load
 * assignments also send the values back through the same setters. OK applies and executes, Apply
 * only applies, Cancel discards, and closing clears the handle.
 */
using System;
using System.Windows.Forms;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
    public partial class FormTimer : Form
    {
        /// <summary>
        /// Receives every edit and the apply, execute and discard calls; the form keeps no timer
        /// values of its own.
        /// </summary>
        private CtrlTimer m_ctrl;
        private Controller m_controller;
        public FormTimer(CtrlTimer ctrl, Controller controller)
        {
            m_ctrl = ctrl;
            m_controller = controller;
            InitializeComponent();
        }
        /// <summary>
        /// Enables the relative hour and minute inputs or the absolute time picker to match the
        /// radios, and tells the model which mode is active from the current radio state.
        /// </summary>
        void UpdateTriggerTimeEnabled()
        {
            numAfterHour.Enabled = radioAfter.Checked;
            numAfterMinute.Enabled = radioAfter.Checked;
            dateTimeAt.Enabled = radioAt.Checked;
            m_ctrl.SetTimeRelative(radioAfter.Checked);
        }

        private void radioAfter_CheckedChanged(object sender, EventArgs e)
        {
            UpdateTriggerTimeEnabled();
        }

        private void radioAt_CheckedChanged(object sender, EventArgs e)
        {
            UpdateTriggerTimeEnabled();
        }
        /// <summary>
        /// Repeat inputs and the duration check box follow checkRepeat, but the duration inputs
        /// need both boxes checked, so unchecking repeat also locks a checked duration.
        /// </summary>
        void UpdateRepeatDurationEnabled()
        {
            numRepeatHour.Enabled = checkRepeat.Checked;
            numRepeatMinute.Enabled = checkRepeat.Checked;
            checkDuration.Enabled = checkRepeat.Checked;
            numDurationHour.Enabled = checkRepeat.Checked && checkDuration.Checked;
            numDurationMinute.Enabled = (checkRepeat.Checked && checkDuration.Checked);
        }

        private void checkRepeat_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRepeatDurationEnabled();
            m_ctrl.SetEnableRepeat(checkRepeat.Checked);
        }

        private void checkDuration_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRepeatDurationEnabled();
            m_ctrl.SetEnableDuration(checkDuration.Checked);
        }
        /// <summary>
        /// Clamps value into Minimum..Maximum before assigning, so a stored 30 hours lands as 23 in
        /// a box whose maximum is 23 instead of throwing.
        /// </summary>
        void setAdjustedValue(NumericUpDown num, int value)
        {
            if (value < num.Minimum) num.Value = num.Minimum;
            else if (num.Maximum < value) num.Value = num.Maximum;
            else num.Value = value;
        }

        private void FormTimer_Load(object sender, EventArgs e)
        {
            m_ctrl.SetHandle(Handle);
            var m = m_ctrl.GetModel();
            // When these assignments change a value, they fire the CheckedChanged handlers, which
            // send the loaded values straight back to m_ctrl.
            radioAfter.Checked = m.TimeRelative;
            radioAt.Checked = !m.TimeRelative;
            checkRepeat.Checked = m.EnableRepeat;
            checkDuration.Checked = m.EnableDuration;
            this.Text = m.Name;
            try
            {
                // The picker rejects values outside MinDate..MaxDate, so the stored time is
                // clamped first.
                if (m.InvokeTime < dateTimeAt.MinDate) dateTimeAt.Value = dateTimeAt.MinDate;
                else if (dateTimeAt.MaxDate < m.InvokeTime) dateTimeAt.Value = dateTimeAt.MaxDate;
                else dateTimeAt.Value = m.InvokeTime;

                // Hours come from the whole-hour total and minutes from the minute component, so
                // 90 minutes shows as 1 and 30; a day or more is clamped to the box maximum.
                setAdjustedValue(numAfterHour, (int)((System.TimeSpan)m.WaitTime).TotalHours);
                setAdjustedValue(numAfterMinute, m.WaitTime.Minutes);
                setAdjustedValue(numRepeatHour, (int)((System.TimeSpan)m.Repeat).TotalHours);
                setAdjustedValue(numRepeatMinute, m.Repeat.Minutes);
                setAdjustedValue(numDurationHour, (int)((System.TimeSpan)m.Duration).TotalHours);
                setAdjustedValue(numDurationMinute, m.Duration.Minutes);
            }
            catch (ArgumentOutOfRangeException exception)
            {
                // A range error skips the rest of the block, but the form still finishes loading;
                // the message goes only to debug output.
                System.Diagnostics.Debug.Print(exception.ToString());
            }
            UpdateTriggerTimeEnabled();
            UpdateRepeatDurationEnabled();

            foreach (var command in m_controller.GetCommandSet())
            {
                if (command.Name == null)
                {
                    System.Diagnostics.Debug.Print("command name null");
                    continue;
                }
                comboAction.Items.Add(command.Name);
            }
            // A command that is not in the list gives IndexOf -1, which leaves the box with no
            // selection.
            if(m.Command != null) comboAction.SelectedIndex = comboAction.Items.IndexOf(m.Command);
        }

        private void comboAction_TextUpdate(object sender, EventArgs e)
        {
            m_ctrl.SetAction(comboAction.Text);
        }
        void OnChangeNumAfter()
        {
            // Passes the two decimal values as they are, while the repeat and duration handlers
            // convert to int first.
            m_ctrl.SetWaitTime(numAfterHour.Value, numAfterMinute.Value);
        }
        private void numAfterHour_ValueChanged(object sender, EventArgs e)
        {
            OnChangeNumAfter();
        }

        private void numAfterMinute_ValueChanged(object sender, EventArgs e)
        {
            OnChangeNumAfter();
        }

        private void dateTimeAt_ValueChanged(object sender, EventArgs e)
        {
            m_ctrl.SetInvokeTime(dateTimeAt.Value);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            m_ctrl.ApplyChanges();
            m_ctrl.Execute();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Rolls back the edits that the control handlers have already sent to m_ctrl.
            m_ctrl.DiscardChanges();
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void comboAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_ctrl.SetAction(comboAction.Text);
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Commits without executing or closing, so the dialog stays open for more edits.
            m_ctrl.ApplyChanges();
        }

        private void FormTimer_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_ctrl.SetHandle(null);
        }

        private void numRepeatHour_ValueChanged(object sender, EventArgs e)
        {
            // Either box sends both values, so the model always gets full hours and minutes; this
            // hour box goes up to 24, while the other hour boxes stop at 23.
            m_ctrl.SetRepeat(Decimal.ToInt32(numRepeatHour.Value), Decimal.ToInt32(numRepeatMinute.Value));
        }

        private void numRepeatMinute_ValueChanged(object sender, EventArgs e)
        {
            m_ctrl.SetRepeat(Decimal.ToInt32(numRepeatHour.Value), Decimal.ToInt32(numRepeatMinute.Value));
        }

        private void numDurationHour_ValueChanged(object sender, EventArgs e)
        {
            m_ctrl.SetDuration(Decimal.ToInt32(numDurationHour.Value), Decimal.ToInt32(numDurationMinute.Value));
        }

        private void numDurationMinute_ValueChanged(object sender, EventArgs e)
        {
            m_ctrl.SetDuration(Decimal.ToInt32(numDurationHour.Value), Decimal.ToInt32(numDurationMinute.Value));
        }
    }
}
