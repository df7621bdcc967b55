using MELVOBEX.Model.Val;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MELVOBEX
{
    /// <summary>
    /// Base for the per-type edit dialogs; create picks the subclass from the first model's type.
    /// </summary>
    public abstract class DlgCmd : System.Windows.Forms.Form
    {
        public System.Collections.Generic.List<Command> m_models;

        // Controller for the Main screen
        protected Controller m_controller;

        // Constructor
        public DlgCmd()
        {
        }

        // Pure virtual procedure
        public abstract void Init(System.Collections.Generic.List<MELVOBEX.Model.Val.Command> models);

        // Create instance from "models"
        public static DlgCmd create(System.Collections.Generic.List<MELVOBEX.Model.Val.Command> models)
        {
            // Check running type
            if (models.Count == 0)
            {
                // An empty list gets no dialog, so callers must handle a null result.
                return null;
            }
            MELVOBEX.DlgCmd dlgCmd;
            // Only the first model decides the dialog; a mixed list is treated as all of that
            // type.
            if (models[0].GetType() == typeof(MELVOBEX.Model.Val.ExtApp))
            {
                // Runnable application
                dlgCmd = new MELVOBEX.DlgExtApp();
            }
            else if (models[0].GetType() == typeof(MELVOBEX.Model.Val.KeyEvent))
            {
                // HID
                dlgCmd = new MELVOBEX.DlgCmdKeyboard();
            }
            else if (models[0].GetType() == typeof(MELVOBEX.Model.Val.MagicPacket))
            {
                // Wake On LAN
                dlgCmd = new MELVOBEX.DlgMagicPacket();
            }
            else
            {
                // Exact type comparison, so subclasses of these command types fall through to this
                // unhandled path.
                if (!(models[0].GetType() == typeof(MELVOBEX.Model.Val.Infrared)))
                {
                    // Other
                    System.Diagnostics.Debug.Print("Error : Unhandled");
                    return null;
                }
                // Infrared
                dlgCmd = new MELVOBEX.DlgCmdInfrared();
            }
            // Models are stored before Init so Init and later handlers can use them.
            dlgCmd.m_models = models;

            // Initialize DlgCmd
            dlgCmd.Init(models);

            // Get controller
            dlgCmd.m_controller = ServerController.GetInstance();

            // Success
            return dlgCmd;
        }


        // Validate command name
        public bool ValidateCommandName(string newName)
        {
            // Set counterpart; a dialog made without create has none and uses the program's own.
            ServerController serverController = (ServerController)(this.m_controller ?? ServerController.GetInstance());

            // Case of single model
            if (m_models.Count == 1)
            {
                // Case of empty
                if (newName == "")
                {
                    MessageBox.Show(this, "Enter command name");
                    return false;
                }

                // Check duplicated name
                if (!serverController.ValidateCommandName(m_models[0], newName))
                {
                    MessageBox.Show(this, "Duplicated command name");
                    return false;
                }
            }

            // Okay
            return true;
        }
    }
}
