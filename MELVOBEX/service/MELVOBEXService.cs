/*
 * Hosts ServerController as a Windows service. Main either registers or removes the executable
 * through the install helper, or hands a MELVOBEXService to the service control manager, which
 * then calls OnStart and OnStop. OnStart configures the controller from GetInstance for service
 * mode and initialises it from MELVOBEX.xml in the program's base directory. OnStop ends it
 * through GetInstance again. The install helper finds MELVOBEXServiceInstaller by its RunInstaller
 * attribute and registers the service under SERVICE_NAME as LocalSystem.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using System.ServiceProcess;

namespace MELVOBEX
{
    /// <summary>
    /// The MELVOBEX service: runs ServerController in service mode, with the settings file of the
    /// program beside it.
    /// </summary>
    public class MELVOBEXService : ServiceBase
    {
        /// <summary>
        /// Used by both the service and its installer, so the registered name matches the name the
        /// running service reports.
        /// </summary>
        public const string SERVICE_NAME = "MELVOBEX";

        public MELVOBEXService()
        {
            ServiceName = SERVICE_NAME;
        }

        /// <summary>
        /// /install registers the service, /install /u removes it; otherwise the service runs.
        /// </summary>
        static void Main(string[] args)
        {
            // Only the first argument is tested for /install, and /u counts only as the second, so
            // "/u /install" runs the service instead.
            if (0 < args.Length && args[0] == "/install")
            {
                string exe = Assembly.GetExecutingAssembly().Location;
                // InstallHelper takes the assembly path last, with /u before it to uninstall.
                ManagedInstallerClass.InstallHelper(1 < args.Length && args[1] == "/u" ? new[] { "/u", exe } : new[] { exe });
                return;
            }
            // Run blocks until the service stops.
            ServiceBase.Run(new MELVOBEXService());
        }

        protected override void OnStart(string[] args)
        {
            ServerController controller = ServerController.GetInstance();
            controller.SetMode(ServerController.Mode.Service);
            // Network requests are routed back into the same controller, log text goes to
            // Console.WriteLine, and status changes are ignored.
            controller.SetHandler((idx, netReq) => controller.ProcessNetworkRequest(idx, netReq), Console.WriteLine, status => { });
            // BaseDirectory is used rather than the current directory, which for a service is not
            // the program folder.
            controller.Init(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MELVOBEX.xml"));
        }

        protected override void OnStop()
        {
            ServerController.GetInstance().Fin();
        }
    }

    [RunInstaller(true)]
    public class MELVOBEXServiceInstaller : Installer
    {
        public MELVOBEXServiceInstaller()
        {
            ServiceProcessInstaller process = new ServiceProcessInstaller();
            // LocalSystem runs the service without a user account, so installing asks for no
            // credentials.
            process.Account = ServiceAccount.LocalSystem;
            ServiceInstaller service = new ServiceInstaller();
            service.ServiceName = MELVOBEXService.SERVICE_NAME;
            service.DisplayName = MELVOBEXService.SERVICE_NAME;
            Installers.Add(process);
            Installers.Add(service);
        }
    }
}
