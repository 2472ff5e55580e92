using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The installer custom action of the Therefore add-in (116, Selnevel.elroVo.CustomAction.exe) run as Windows
    /// Installer runs it: a switch on the command line, INSTALLDIR and ProductName in the environment, the result as
    /// the exit code. /install registers the add-in under the install folder, /uninstall removes it again.
    /// </summary>
    public class CustomActionTest
    {
        /// <summary>The add-in's class registration (64-bit view), written by 116 CDtThereforeRegistryUtility.</summary>
        private const string ADDIN_SERVER_KEY = @"SOFTWARE\Classes\Wow6432Node\CLSID\{A1799B21-E46A-437B-9915-9378B8AC052D}\InprocServer32";

        [Fact]
        public void InstallRegistersTheAddInUnderTheInstallFolderAndUninstallRemovesIt()
        {
            string installDir = Path.Combine(Path.GetTempPath(), "CustomActionTest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(installDir);
            try
            {
                Assert.Equal(0, runCustomAction("/install", installDir));
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ADDIN_SERVER_KEY))
                {
                    Assert.NotNull(key);
                    Assert.Contains(Path.GetFileName(installDir), (string)key.GetValue("CodeBase"));
                }

                Assert.Equal(0, runCustomAction("/uninstall", installDir));
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ADDIN_SERVER_KEY))
                {
                    Assert.Null(key);
                }
            }
            finally
            {
                Directory.Delete(installDir, true);
            }
        }

        [Fact]
        public void WithoutTheInstallFolderInTheEnvironmentItEndsWithInvalidParameter()
        {
            Assert.Equal(87, runCustomAction("/install", null));
        }

        /// <summary>
        /// Runs the custom action beside the tests and returns its exit code.
        /// </summary>
        private static int runCustomAction(string i_switch, string i_installDir)
        {
            string folder = Path.GetDirectoryName(typeof(CustomActionTest).Assembly.Location);
            string exe = Path.Combine(folder, "Selnevel.elroVo.CustomAction.exe");
            ProcessStartInfo info;
            if (Type.GetType("Mono.Runtime") != null)
            {
                info = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + exe + "\" " + i_switch);
            }
            else
            {
                info = new ProcessStartInfo(exe, i_switch);
            }
            info.UseShellExecute = false;
            info.WorkingDirectory = folder;
            info.EnvironmentVariables.Remove("INSTALLDIR");
            if (i_installDir != null)
            {
                info.EnvironmentVariables["INSTALLDIR"] = i_installDir;
            }
            info.EnvironmentVariables["ProductName"] = "elroVo";

            using (Process process = Process.Start(info))
            {
                Assert.True(process.WaitForExit(120000));
                return process.ExitCode;
            }
        }
    }
}
