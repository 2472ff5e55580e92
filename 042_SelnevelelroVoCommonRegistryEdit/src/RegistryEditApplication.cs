using Microsoft.Win32;
using System;
using System.Windows;

namespace Selnevel.elroVo.Common.RegistryEdit
{
    public class RegistryEditApplication : Application
    {
        public RegistryEditApplication()
        {
        }

        private void application_Startup(object i_sender, StartupEventArgs i_e)
        {
            Environment.ExitCode = 0;
            if (i_e.Args.Length == 0)
            {
            }
            else if (i_e.Args[0].Equals("set"))
            {
                setReg();
            }
            else if (i_e.Args[0].Equals("delete"))
            {
                deleteReg();
            }
            Shutdown();
        }

        private static void setReg()
        {
            try
            {
                using (RegistryKey jobTracking = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Selnevel\FaxDrv\JobTracking"))
                {
                    jobTracking.SetValue("AppID", 1767326804);
                    jobTracking.SetValue("SustenancePeriod", 30000);
                }
            }
            catch (Exception)
            {
                Environment.ExitCode = -1;
            }
        }

        private static void deleteReg()
        {
            try
            {
                using (RegistryKey faxDrv = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Selnevel\FaxDrv", true))
                {
                    faxDrv.DeleteSubKey("JobTracking", false);
                }
            }
            catch (Exception)
            {
                Environment.ExitCode = -1;
            }
        }

        private void application_DispatcherUnhandledException(object i_sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs i_e)
        {
        }

        private void application_Exit(object i_sender, ExitEventArgs i_e)
        {
        }
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            this.Startup += new System.Windows.StartupEventHandler(this.application_Startup);
            this.Exit += new System.Windows.ExitEventHandler(this.application_Exit);
            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(this.application_DispatcherUnhandledException);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public static void Main()
        {
            Selnevel.elroVo.Common.RegistryEdit.RegistryEditApplication app = new Selnevel.elroVo.Common.RegistryEdit.RegistryEditApplication();
            app.InitializeComponent();
            app.Run();
        }
    }
}
