/*
 * Runs as a console entry point for font cache custom actions. Main takes a mode from a
 * "/install", "/uninstall", "/rollback", "/repair" or "/check" switch. For every mode except
 * check, it also requires INSTALLDIR and ProductName from the process environment. It then calls
 * run between CIwLib.Initialize and a log flush plus shutdown. run maps install and repair to
 * creating the font cache, uninstall and rollback to deleting it, and check to probing the font
 * cache API; its return value becomes the process exit code.
 */
using System;
using System.Security.AccessControl;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.FontCache;

namespace Selnevel.elroVo.CustomAction.Wrap
{
	internal	class	CAFontCache : LogBase
	{
		public	CAFontCache()
		{
		}

        const string INSTALLDIR = "INSTALLDIR";
        const string ProductName = "ProductName";

        const int ERROR_SUCCESS = 0;
        const int ERROR_FAILED = -1;

        /// <summary>
        /// This exit code is set when no mode switch is given or a required environment value is
        /// missing or empty.
        /// </summary>
        const int ERROR_INVALID_PARAMETER = 87;
        const int ERROR_MOD_NOT_FOUND = 87;
		
        protected override string LOG_CATEGORY
        {
            get { return "CA.WrapExe"; }
        }

        [STAThread]
        static void Main()
        {
            string mode = "";
            // The prefix test ignores case, but the switch cases match exactly, so "/Install" and
            // unknown switches leave mode unchanged; when several valid switches appear, the last
            // one wins.
            foreach (string s in Environment.GetCommandLineArgs())
            {
                if (s.StartsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                // install uninstall rollback repair check
                    switch (s)
                    {
                        case "/install":
                            mode = "install";
                            break;
                        case "/uninstall":
                            mode = "uninstall";
                            break;
                        case "/rollback":
                            mode = "rollback";
                            break;
                        case "/repair":
                            mode = "repair";
                            break;
                        case "/check":
                            mode = "check";
                            break;
                    }//switch (s)
                }//if (s.StartsWith("/", StringComparison.OrdinalIgnoreCase))
            }//foreach (string s in Environment.GetCommandLineArgs())

            if (string.IsNullOrEmpty(mode))
            {
                Environment.ExitCode = ERROR_INVALID_PARAMETER;
                return;
            }

            int exitCode = 0;
            string installDir = "";
            string strProductName = "";
            // Check mode needs no install context, so it skips the environment lookup and passes
            // empty strings to run.
            if (string.Compare(mode, "check", StringComparison.OrdinalIgnoreCase) != 0)
            {
                installDir = Environment.GetEnvironmentVariable(INSTALLDIR, EnvironmentVariableTarget.Process);
                strProductName = Environment.GetEnvironmentVariable(ProductName, EnvironmentVariableTarget.Process);
                if (string.IsNullOrEmpty(installDir))
                {
                    Environment.ExitCode = ERROR_INVALID_PARAMETER;
                    return;
                }
                if (string.IsNullOrEmpty(strProductName))
                {
                    Environment.ExitCode = ERROR_INVALID_PARAMETER;
                    return;
                }
            }

            CIwLib.Initialize();
            try
            {
                CAFontCache instance = new CAFontCache();
                exitCode = instance.run(installDir, strProductName, mode);
            }
            finally
            {
                // The log is flushed and the library shut down even if run throws; in that case
                // the exception propagates past the exit-code assignment below.
                CIwLogManager.LogForceFlush();
                CIwLib.Shutdown();
            }

            Environment.ExitCode = exitCode;
        }

		internal	int	run(string	i_installDir, string i_ProductName, string	mode)
        {
			writeFunctionStart("{0}{1}{2}", i_installDir, i_ProductName, mode);

            int retVal = 0;
            bool bResult = false;
            // Only check can fail the process. Install, repair, uninstall and rollback record
            // their result only in the log and return 0; a mode not listed would also return 0,
            // though Main never passes one.
            switch (mode)
            {
                case "install":
                case "repair":
                    bResult = CDtFontCache.CreateFontCacheAtInstall();
                    break;

                case "uninstall":
                case "rollback":
                    bResult = CDtFontCache.DeleteFontCacheAtInstall();
                    break;

                case "check":
                    bResult = CDtFontCache.CheckFontCacheAPI();
                    if (!bResult)
                    {
                        // With check, a false API probe gives exit code -1.
                        retVal = ERROR_FAILED;
                    }
                    break;
            }

            writeFunctionEnd("mode={0} result={1} exitcode={2}", mode, bResult, retVal);

            return retVal;
        }
	}
}
