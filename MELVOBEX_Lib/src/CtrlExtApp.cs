using System;
using System.Diagnostics;
using System.IO;
using MELVOBEX.Model.Val;

namespace MELVOBEX
{
    /// <summary>
    /// 外部アプリケーション実行クラス
    /// </summary>
    public static class CtrlExtApp
    {
        /// <summary>
        /// Starts Path with Arg; true when the process started.
        /// </summary>
        public static bool Execute(ExtApp extApp)
        {
            return Start(extApp) != null;
        }

        /// <summary>
        /// Starts Path with Arg and waits for its end; true when it ended with code 0 in time.
        /// </summary>
        public static bool Execute(ExtApp extApp, int timeoutMs)
        {
            Process process = Start(extApp);
            return process != null && process.WaitForExit(timeoutMs) && process.ExitCode == 0;
        }

        public static ExtApp CreateMELVOBEXServiceCmd()
        {
            ExtApp extApp = new ExtApp();
            extApp.Name = "MELVOBEX Service";
            extApp.Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MELVOBEXService.exe");
            return extApp;
        }

        public static ExtApp CreateSystemNetCmd()
        {
            ExtApp extApp = new ExtApp();
            extApp.Name = "net";
            extApp.Path = "net";
            return extApp;
        }

        /// <summary>
        /// A MagicPacket's tool ships beside the program.
        /// </summary>
        private static Process Start(ExtApp extApp)
        {
            string path = extApp is MagicPacket ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, extApp.Path) : extApp.Path;
            try
            {
                return Process.Start(path, extApp.Arg ?? "");
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return null;
            }
        }
    }
}
