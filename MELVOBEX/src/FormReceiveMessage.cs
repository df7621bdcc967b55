/*
 * A fixed notice shown while the unit waits for an infrared signal; its Cancel button asks the
 * controller to stop receiving. Init must be called before Cancel is clicked, because the
 * constructor leaves m_controller null.
 */
using System;
using System.Windows.Forms;

namespace MELVOBEX
{
    /// <summary>
    /// Shown while the infrared unit waits for a remote's signal; Cancel ends the wait.
    /// </summary>
    public class FormReceiveMessage : Form
    {
        private ServerController m_controller;

        public FormReceiveMessage()
        {
            Label label = new Label();
            label.Text = "Point the remote control at the unit and press the button.";
            label.SetBounds(12, 12, 300, 40);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.SetBounds(237, 60, 75, 25);
            // The click only calls ReceiveCancel; the button has no DialogResult, so the form does
            // not close itself.
            btnCancel.Click += new EventHandler(this.btnCancel_Click);
            Controls.Add(label);
            Controls.Add(btnCancel);
            // Escape triggers the same Cancel handler.
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(324, 97);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Receiving infrared signal";
        }

        public void Init(ServerController controller)
        {
            m_controller = controller;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_controller.ReceiveCancel();
        }
    }
}
