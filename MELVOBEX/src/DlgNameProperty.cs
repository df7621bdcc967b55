/*
 * Small modal dialogs that edit the name of a panel, macro or timer. The abstract base builds the
 * form and, on OK, passes the typed text to the subclass's SetName. Each subclass keeps its model
 * and forwards the text to the controller's SetName overload for that type. Only the macro dialog
 * can refuse a name, by returning the controller's result; the panel and timer dialogs always
 * accept.
 */
using System;
using System.Windows.Forms;
using MELVOBEX.Model.Val;
using Panel = MELVOBEX.Model.Val.Panel;
using Timer = MELVOBEX.Model.Val.Timer;

namespace MELVOBEX
{
    /// <summary>
    /// Edits the name of a panel, macro or timer through the controller's SetName, which also
    /// renames its open window.
    /// </summary>
    public abstract class DlgNameProperty : Form
    {
        /// <summary>
        /// Protected so that subclasses can call the SetName overloads on it.
        /// </summary>
        protected ServerController m_controller;
        private TextBox textName = new TextBox();

        protected DlgNameProperty(string title, string name, ServerController controller)
        {
            m_controller = controller;
            Label labelName = new Label();
            labelName.Text = "Name";
            labelName.SetBounds(12, 15, 60, 20);
            textName.Text = name;
            textName.SetBounds(80, 12, 230, 20);
            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.SetBounds(154, 48, 75, 25);
            // Unlike Cancel, OK has no DialogResult, so clicking it does not close the dialog;
            // btnOK_Click decides.
            btnOK.Click += new EventHandler(this.btnOK_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            // Cancel closes the dialog by its DialogResult alone, with no handler.
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(235, 48, 75, 25);
            Controls.AddRange(new Control[] { labelName, textName, btnOK, btnCancel });
            // Enter clicks OK and Escape clicks Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(322, 85);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = title;
        }

        /// <summary>
        /// False keeps the dialog open.
        /// </summary>
        protected abstract bool SetName(string name);

        private void btnOK_Click(object sender, EventArgs e)
        {
            // When SetName returns false, the dialog stays open with the typed text kept for
            // another try.
            if (SetName(textName.Text))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    public class DlgPanelProperty : DlgNameProperty
    {
        private Panel m_model;

        public DlgPanelProperty(Panel model, ServerController controller) : base("Panel property", model.Name, controller)
        {
            m_model = model;
        }

        protected override bool SetName(string name)
        {
            // Any result from the controller is ignored, so the dialog always closes.
            m_controller.SetName(m_model, name);
            return true;
        }
    }

    public class DlgMacroProperty : DlgNameProperty
    {
        private Macro m_model;

        public DlgMacroProperty(Macro model, ServerController controller) : base("Macro property", model.Name, controller)
        {
            m_model = model;
        }

        protected override bool SetName(string name)
        {
            // A false from the controller keeps the dialog open.
            return m_controller.SetName(m_model, name);
        }
    }

    public class DlgTimerProperty : DlgNameProperty
    {
        private Timer m_model;

        public DlgTimerProperty(Timer model, ServerController controller) : base("Timer property", model.Name, controller)
        {
            m_model = model;
        }

        protected override bool SetName(string name)
        {
            // As with panels, the dialog closes whatever the controller did.
            m_controller.SetName(m_model, name);
            return true;
        }
    }
}
