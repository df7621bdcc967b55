using System;
using System.Windows.Forms;

namespace MELVOBEX
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FormMain());
        }
    }
}

/// <summary>
/// Process helpers called from the forms.
/// </summary>
static class Module1
{
    public static void exit(int code)
    {
        Environment.Exit(code);
    }
}
