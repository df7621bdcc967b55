/*
 * Dialog that edits one or several Infrared commands at once: Init copies the given commands and
 * loads the first one's serial port and output port into the controls, and OnOK writes the fields
 * back when the user confirms. With one command every field is written; with several, the name is
 * left alone, and the port and output port are written only when their apply checkboxes are
 * ticked, which also enable or disable the matching controls. Two buttons use the controller from
 * the DlgCmd base: one probes the chosen serial port and one sends a test copy of the command.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
    public partial class DlgCmdInfrared : DlgCmd
    {
        /// <summary>
        /// Filled by Init and never cleared, so each call to Init adds to the commands already
        /// held.
        /// </summary>
        private List<Infrared> m_commands = new List<Infrared>();

        public DlgCmdInfrared()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the dialog from the first command; with several, the apply checkboxes start
        /// unticked.
        /// </summary>
        public override void Init(List<Command> models)
        {
            // Each model must be an Infrared or the cast throws, and the list must not be empty,
            // since the first entry is read below.
            foreach (Command model in models)
            {
                m_commands.Add((Infrared)model);
            }
            // Editable, so a port that is not listed can be typed.
            comboBoxPortName.DropDownStyle = ComboBoxStyle.DropDown;
            // Ports present at this moment are added; the designer sets Sorted, so they appear in
            // name order.
            comboBoxPortName.Items.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            comboBoxPortName.Text = m_commands[0].PortName;
            SetOutPort(m_commands[0].OutPort);
            if (m_commands.Count == 1)
            {
                textName.Text = m_commands[0].Name;
            }
            chkSerialPort.Checked = (m_commands.Count == 1);
            chkOutPort.Checked = (m_commands.Count == 1);
            setEnableState();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            OnOK();
        } //---------------------

        private void OnOK()
        {
            if (ValidateCommandName(textName.Text) == false) {
                textName.Focus();
                textName.SelectAll();
            }
            else {
                foreach (Infrared command in m_commands)
                {
                    // Only a single edit renames; in a multi edit the name box is not applied.
                    if (m_commands.Count == 1)
                    {
                        command.Name = textName.Text;
                    }
                    if ((m_commands.Count == 1) || (chkSerialPort.Checked == true)) {
                        // An empty port box keeps each command's old port name instead of clearing
                        // it.
                        if (comboBoxPortName.Text != "")
                        {
                            command.PortName = comboBoxPortName.Text;
                        }
                    }
                    if ((m_commands.Count == 1) || (chkOutPort.Checked == true))
                    {
                        // GetOutPort gives 0 when no radio button is checked, and that 0 is stored
                        // as is.
                        command.OutPort = GetOutPort();
                    }
                }
                DialogResult = DialogResult.OK;
                Close();
            }
        } //---------------------

        /// <summary>
        /// Clears all four buttons first, so a value outside 1 to 4, such as 0, leaves none
        /// checked; for example 3 checks only radioOutPort3.
        /// </summary>
        private void SetOutPort(int outPort)
        {
            radioOutPort1.Checked = false;
            radioOutPort2.Checked = false;
            radioOutPort3.Checked = false;
            radioOutPort4.Checked = false;
            
            if (1 == outPort)
            {
                radioOutPort1.Checked = true;
            }
            else if (2 == outPort)
            {
                radioOutPort2.Checked = true;
            }
            else if (3 == outPort)
            {
                radioOutPort3.Checked = true;
            }
            else if (4 == outPort)
            {
                radioOutPort4.Checked = true;
            }
        } //---------------------

        private int GetOutPort()
        {
            if (radioOutPort1.Checked == true)
            {
                return 1;
            }
            if (radioOutPort2.Checked == true)
            {
                return 2;
            }
            if (radioOutPort3.Checked == true)
            {
                return 3;
            }
            if (radioOutPort4.Checked == true)
            {
                return 4;
            }
            return 0;
        } //---------------------

        private void setEnableState()
        {
            comboBoxPortName.Enabled = chkSerialPort.Checked;
            btnCheck.Enabled = chkSerialPort.Checked;
            panelOutPort.Enabled = chkOutPort.Checked;
        } //---------------------

        private void chkSerialPort_CheckedChanged(object sender, EventArgs e)
        {
            setEnableState();
        }

        private void chkOutPort_CheckedChanged(object sender, EventArgs e)
        {
            setEnableState();
        }

        private void btnCheck_Click(object sender, EventArgs e)
        {
            // Casting a null controller gives null, so with no controller the button does nothing;
            // a successful probe shows no message.
            ServerController controller = (ServerController)m_controller;

            if (controller != null)
            {
                if (controller.TestSerialPort(comboBoxPortName.Text) == false)
                {
                    MessageBox.Show(Parent, "Device not found.\nPlease select another serial port.", "Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            ServerController controller = (ServerController)m_controller;

            // Works only for a single command; it sends a new Infrared with that command's Data
            // and the dialog's current port and output port, so testing leaves the stored command
            // unchanged.
            if (controller != null && m_commands.Count == 1)
            {
                Infrared command = new Infrared();
                command.Data = m_commands[0].Data;
                command.OutPort = GetOutPort();
                command.PortName = comboBoxPortName.Text;

                controller.Send(command);
            }
        }
    }
}
