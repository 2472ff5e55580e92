/*
 * Implements the Office toolbar custom-action steps, which the wrapper calls by name: CA_Install,
 * CA_Uninstall and CA_Rollback. Each one adds a trailing backslash to the install directory if it
 * lacks one, calls a private worker, and turns the worker's boolean into a uint code of 0 or 1016.
 * The install worker does nothing beyond logging, so install succeeds unless an exception is
 * raised. The uninstall worker builds a CDtOfficeToolbarStatus, gives it the path and product
 * name, unregisters all users and then asks whether the toolbar is still enabled. Rollback reuses
 * the uninstall path, and any exception is logged with its inner-exception chain and reported as
 * 1016.
 */
using System;
using Selnevel.elroVo.CustomAction.Wrap;
using Selnevel.elroVo.OfficeToolbar;

namespace Selnevel.elroVo.CustomAction.OfficeToolbar
{
    /// <summary>
    /// CDtOfficeToolbar class
    /// </summary>
    internal class CDtOfficeToolbar : LogBase
    {
        /// <summary>
        /// LogCategory
        /// </summary>
        protected override string LOG_CATEGORY
        {
            get
            {
                // Category name that LogBase uses when it first fetches the shared logger for this
                // class.
                return "CA.OfficeToolbar";
            }
        }

        /// <summary>
        /// CDtOfficeToolbar
        /// </summary>
        public CDtOfficeToolbar()
        {
        }

        /// <summary>
        /// CDtOfficeToolbar Install
        /// </summary>
        /// <param name="i_installDir">installdir</param>
        /// <param name="i_productName">productname</param>
        /// <returns>result 0(sucess) 1016(error)</returns>
        public uint CA_Install(string i_installDir, string i_productName)
        {
            // Every exit path of this method, including the catch, pairs this with a
            // writeFunctionEnd call, so start and end log entries stay balanced.
            writeFunctionStart();
            // getInstallPath runs inside the try, so a null i_installDir, where calling EndsWith
            // on null throws NullReferenceException, is reported as 1016 instead of escaping to
            // the wrapper.
            try
            {
                // Get installation path
                string installPath = getInstallPath(i_installDir);

                // Regist dll infomation
                writeLogComment("CallMethod 'DllInfomationOperator.DoInstall' (Start)");
                bool truefalse = this.DoInstall(installPath, i_productName);
                writeLogComment("CallMethod 'DllInfomationOperator.DoInstall' (End)");

                if (truefalse)
                {
                    writeLogComment("CallMethodResult 'DllInfomationOperator.DoInstall' (Regist Complete)");
                    writeFunctionEnd();
                    return (uint)ErrorCodes.ERROR_SUCCESS;
                }
                else
                {
                    writeLogComment("CallMethodResult 'DllInfomationOperator.DoInstall' (Regist NotComplete)");
                    writeFunctionEnd();
                    // A false result gets the same 1016 code as an exception, so the caller cannot
                    // tell the two apart from the return value.
                    return (uint)ErrorCodes.ERROR_REGISTRY_IO_FAILED;
                }
            }
            catch (Exception exception)
            {
                writeLogComment("{0}", exception.Message);

                // The do-while logs the outer exception as entry [0] and then follows
                // InnerException; an exception with one inner exception produces entries [0] and
                // [1].
                Exception exctemp = exception;
                int i = 0;
                do
                {
                    writeLogComment("[{0}]{1}", i, exctemp.ToString());
                    i++;
                    exctemp = exctemp.InnerException;
                }
                while (exctemp != null);

                writeFunctionEnd();
                return (uint)ErrorCodes.ERROR_REGISTRY_IO_FAILED;
            }
        }

        /// <summary>
        /// CDtOfficeToolbar Uninstall
        /// </summary>
        /// <param name="i_installDir">installdir</param>
        /// <param name="i_productName">productname</param>
        /// <returns>result 0(sucess) 1016(error)</returns>
        public uint CA_Uninstall(string i_installDir, string i_productName)
        {
            writeFunctionStart();
            try
            {
                // Get installation path
                string installPath = getInstallPath(i_installDir);

                writeFunctionStart();
                writeLogComment("MakeInstance 'DllInfomationOperator' (End)");

                // Regist dll infomation
                writeLogComment("CallMethod 'DllInfomationOperator.DoUninstall' (Start)");
                // DoUninstall returns true only when Office is found and IsEnabled still reports
                // true after UnregisterAllUsers, so its true means the opposite of DoInstall's
                // true.
                bool truefalse = this.DoUninstall(installPath, i_productName);
                writeLogComment("CallMethod 'DllInfomationOperator.DoUninstall' (Start)");

                // Return resutl
                if (truefalse)
                {
                    // A true result here is treated as failure and returns 1016. A false result
                    // returns 0, and that includes the case where no Office installation is
                    // detected.
                    writeLogComment("CallMethodResult 'DllInfomationOperator.DoUninstall' (Regist NotComplete)");
                    writeFunctionEnd("result={0}", (uint)ErrorCodes.ERROR_REGISTRY_IO_FAILED);
                    return (uint)ErrorCodes.ERROR_REGISTRY_IO_FAILED;
                }
                else
                {
                    writeLogComment("CallMethodResult 'DllInfomationOperator.DoUninstall' (Regist Complete)");
                    writeFunctionEnd("result={0}", (uint)ErrorCodes.ERROR_SUCCESS);
                    return (uint)ErrorCodes.ERROR_SUCCESS;
                }
            }
            catch (Exception exception)
            {
                writeLogComment("{0}", exception.Message);

                Exception exctemp = exception;
                int i = 0;
                do
                {
                    writeLogComment("[{0}]{1}", i, exctemp.ToString());
                    i++;
                    exctemp = exctemp.InnerException;
                }
                while (exctemp != null);

                writeFunctionEnd();
                return (uint)ErrorCodes.ERROR_REGISTRY_IO_FAILED;
            }
        }

        /// <summary>
        /// CDtOfficeToolbar Rollback
        /// </summary>
        /// <param name="i_installDir">installdir</param>
        /// <param name="i_productName">productname</param>
        /// <returns>result 0(sucess) 1016(error)</returns>
        public uint CA_Rollback(string i_installDir, string i_productName)
        {
            writeFunctionStart();
            // Rollback has no undo logic of its own; it runs the full uninstall, with its logging
            // and exception handling, and passes the uninstall code through unchanged.
            uint iRet = this.CA_Uninstall(i_installDir, i_productName);
            writeFunctionEnd();
            return iRet;
        }

        /// <summary>
        /// getInstallPath
        /// </summary>
        /// <param name="i_installDir">installdir</param>
        /// <returns>install path</returns>
        private static string getInstallPath(string i_installDir)
        {
            string muk = i_installDir;
            // Example: "C:\Prog" becomes "C:\Prog\", "C:\Prog\" is returned as it is, and an empty
            // string becomes "\".
            if (!muk.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                muk += @"\";
            }

            return muk;
        }

        /// <summary>
        /// CDtOfficeToolbar Install
        /// </summary>
        /// <param name="i_installPath">installpath</param>
        /// <param name="i_productName">productname</param>
        /// <returns>result true(sucess) false(error)</returns>
        private bool DoInstall(string i_installPath, string i_productName)
        {
            int iRet = 0;

            this.writeFunctionStart("{0} {1} {2} {3}", iRet, iRet, i_installPath, i_productName);

            // Always returns true
            this.writeFunctionEnd("{0}", true);
            return true;
        }

        /// <summary>
        /// CDtOfficeToolbar Uninstall
        /// </summary>
        /// <param name="i_installPath">installpath</param>
        /// <param name="i_productName">product name</param>
        /// <returns>result</returns>
        private bool DoUninstall(string i_installPath, string i_productName)
        {
            int iRet = 0;

            this.writeFunctionStart("{0} {1}", iRet, iRet);

            bool result = false;
            // The path and application name are set on this status object before
            // UnregisterAllUsers and the status queries run against it.
            CDtOfficeToolbarStatus obj = new CDtOfficeToolbarStatus();

            writeLogComment("SetPath 'CDtOfficeToolbarInstall.Install' (Start)");
            obj.SetInstallPath(i_installPath);
            writeLogComment("SetPath 'CDtOfficeToolbarInstall.Install' (End)");

            writeLogComment("SetApplicationName 'CDtOfficeToolbarInstall.Install' (Start)");
            obj.SetApplicationName(i_productName);
            writeLogComment("SetApplicationName 'CDtOfficeToolbarInstall.Install' (End)");

            // Unregister user
            writeLogComment("CallMethod 'CDtOfficeToolbarStatus.UnregisterAllUsers' (Start)");
            obj.UnregisterAllUsers();
            writeLogComment("CallMethod 'CDtOfficeToolbarStatus.UnregisterAllUsers' (End)");

            // Check Installed Office Application
            writeLogComment("GetStatus 'CDtOfficeToolbarStatus.IsEnabled' (Start)");
            // IsEnabled is consulted only when Office is present; without Office the result is
            // forced to false, which CA_Uninstall maps to success.
            if (obj.IsOfficeInstalled())
            {
                result = obj.IsEnabled();
                if (result)
                {
                    writeLogComment("GetStatus 'CDtOfficeToolbarStatus.IsEnabled' (End)(Exists or not office installed)");
                }
                else
                {
                    writeLogComment("GetStatus 'CDtOfficeToolbarStatus.IsEnabled' (End)(NotExists)");
                }
            }
            else
            {
                result = false;
            }

            // The logged value is the raw boolean, not the uint code that CA_Uninstall derives
            // from it.
            this.writeFunctionEnd("OfficeTb Unregister result' {0}", result);
            return result;
        }
    }
}
