using System;
using System.Windows.Forms;

namespace MELVOBEX
{
    /// <summary>
    /// Helpers shared by the controllers for the windows opened on a model, and for names.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Sets the caption of the open window with this handle; a null handle means none is open.
        /// </summary>
        public static void UpdateFormView(ValueType handle, string name)
        {
            Control ctrl = handle == null ? null : Control.FromHandle((IntPtr)handle);
            if (ctrl != null)
            {
                ctrl.Text = name;
            }
        }

        public static void CloseFormView(ValueType handle)
        {
            Form form = handle == null ? null : Control.FromHandle((IntPtr)handle) as Form;
            if (form != null)
            {
                form.Close();
            }
        }

        /// <summary>
        /// Returns a new name, different from both, when other equals kept; otherwise null.
        /// </summary>
        public static string MendName(string kept, string other)
        {
            return other == kept ? String.Format("{0} (2)", other) : null;
        }
    }
}
