/*
 * Console entry point that runs one custom-action step chosen on the command line. Main reads
 * INSTALLDIR and ProductName from the process environment and maps an /install, /uninstall or
 * /rollback switch to a method name; an optional argument starting with /CDt narrows which class
 * runs. run hands off to execute, which reflects over this assembly, creates every class that
 * exposes a public method with that name and whose full name contains the target, and invokes them
 * in turn with the directory and product name. The first non-zero uint result stops the loop and
 * becomes the process exit code. The logging library is initialized before run and is flushed and
 * shut down afterwards, even if run throws.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CustomAction.Wrap
{
    /// <summary>
    /// CAWrapper class.
    /// </summary>
    internal class CAWrapperExe : LogBase
    {
        /// <summary>
        /// Environment variable name of the install directory.
        /// </summary>
        private const string INSTALLDIR = "INSTALLDIR";

        /// <summary>
        /// Environment variable name of the product name.
        /// </summary>
        private const string ProductName = "ProductName";

        /// <summary>
        /// ERROR_INVALID_PARAMETER
        /// </summary>
        private const int ERROR_INVALID_PARAMETER = 87;

        /// <summary>
        /// Error code returned when execution fails.
        /// </summary>
        private const int ERROR_MOD_NOT_FOUND = 87;

        /// <summary>
        /// LogCategory
        /// </summary>
        protected override string LOG_CATEGORY
        {
            get
            {
                // Category name that LogBase uses when it first fetches the logger for the wrapper
                // itself.
                return "CA.WrapExe";
            }
        }

        /// <summary>
        /// Main
        /// </summary>
        [STAThread]
        private static void Main()
        {
            int result = 0;
            string installPath = Environment.GetEnvironmentVariable("INSTALLDIR", EnvironmentVariableTarget.Process);
            string productName = Environment.GetEnvironmentVariable("ProductName", EnvironmentVariableTarget.Process);
            // If either variable is missing or empty, the process exits with 87 before the logging
            // library is initialized, so nothing is logged for these cases.
            if (string.IsNullOrEmpty(installPath))
            {
                Environment.ExitCode = ERROR_INVALID_PARAMETER;
                return;
            }

            if (string.IsNullOrEmpty(productName))
            {
                Environment.ExitCode = ERROR_INVALID_PARAMETER;
                return;
            }

            string mode = string.Empty;
            try
            {
                // parseMode throws ArgumentException when no recognized switch is present, and
                // that becomes exit code 87.
                mode = parseMode();
            }
            catch (ArgumentException)
            {
                Environment.ExitCode = ERROR_INVALID_PARAMETER;
                return;
            }

            // An empty target means execute applies no class-name filter and runs every class that
            // has the method.
            string target = parseTarget();

            CIwLib.Initialize();
            try
            {
                // The CAWrapperExe instance fetches its logger lazily on its first write, which
                // happens only after CIwLib.Initialize has run.
                result = new CAWrapperExe().run(installPath, productName, mode, target);
            }
            finally
            {
                // This finally block runs even if run throws; the exception then propagates, and
                // ExitCode is never set from result.
                CIwLogManager.LogForceFlush();

                CIwLib.Shutdown();
            }

            Environment.ExitCode = result;
        }

        /// <summary>
        /// run
        /// </summary>
        /// <param name="i_installDir">installDir</param>
        /// <param name="i_ProductName ">productname</param>
        /// <param name="methodname">CA type, CA_Install/CA_Uninstall/CA_Rollback</param>
        /// <param name="target">target class name</param>
        /// <returns>result</returns>
        internal int run(string i_installDir, string i_ProductName, string methodname, string target)
        {
            writeFunctionStart("{0}{1}{2}{3}", i_installDir, i_ProductName, methodname, target);

            int iRet = 0;

            writeLogComment(Environment.GetEnvironmentVariables().ToString());
            writeLogComment(string.Concat(Environment.GetCommandLineArgs()));

            string installpath = i_installDir;
            if (!installpath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                installpath += @"\";
            }

            // The install directory and product name travel as the params array, matching the two
            // string parameters of the CA_* methods; the uint result is cast to int for the exit
            // code.
            iRet = (int)this.execute(".", methodname, target, i_installDir, i_ProductName);

            writeFunctionEnd("{0}", iRet);

            return (iRet);
        }

        /// <summary>
        /// parsemode
        /// </summary>
        /// <returns> mode/returns>
        private static string parseMode()
        {
            var args = Environment.GetCommandLineArgs();

            foreach (string arg in args)
            {
                // The slash test ignores case but the switch compares exactly, so "/Install" is
                // skipped. The first matching argument wins, so "/uninstall /install" yields
                // CA_Uninstall.
                if (arg.StartsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    switch (arg)
                    {
                        case "/install":
                            return "CA_Install";

                        case "/uninstall":
                            return "CA_Uninstall";

                        case "/rollback":
                            return "CA_Rollback";
                    }
                }
            }

            throw new ArgumentException("expected [/install|/uninstall|/rollback]");
        }

        /// <summary>
        /// parsetaget
        /// </summary>
        /// <returns> target/returns>
        private static string parseTarget()
        {
            var args = Environment.GetCommandLineArgs();

            foreach (string arg in args)
            {
                // Example: "/CDtOfficeToolbar" becomes "CDtOfficeToolbar". Replace removes every
                // slash in the argument, and only the first matching argument is used.
                if (arg.StartsWith("/CDt", StringComparison.OrdinalIgnoreCase))
                {
                    return arg.Replace("/", string.Empty);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// executve
        /// </summary>
        /// <param name="seekpath">seek path string</param>
        /// <param name="methodname">method name</param>
        /// <param name="target">target class name</param>
        /// <param name="args">arguments</param>
        /// <returns>result</returns>

        private uint execute(string seekpath, string methodname, string target, params object[] args)
        {
            // This stays ERROR_INVALID_FUNCTION (1) when no class matches, because the invoke loop
            // then has nothing to run.
            uint iRet = (uint)ErrorCodes.ERROR_INVALID_FUNCTION;

            writeFunctionStart(
                "execute",
                "(seekpath={0},methodname={1},target={2},args={3})",
                new object[]
                {
                    seekpath,
                    methodname,
                    target,
                    string.Concat(args)
                });

            try
            {
                Assembly assemble = this.GetType().Assembly;

                ArrayList array = new ArrayList();

                Type[] list = assemble.GetTypes();

                foreach (var type in list)
                {
                    if (type.IsClass)
                    {
                        // Type.GetMethod(string) searches public methods only. A class with
                        // overloads of that name makes it throw AmbiguousMatchException, which the
                        // catch turns into ERROR_MOD_NOT_FOUND.
                        if (type.GetMethod(methodname) == null)
                        {
                            continue;
                        }

                        // The target is matched as a substring of the full name, so
                        // "CDtOfficeToolbar" selects
                        // Selnevel.elroVo.CustomAction.OfficeToolbar.CDtOfficeToolbar and any
                        // other class whose name contains it.
                        if (target.Length == 0 || type.FullName.Contains(target))
                        {
                            // Each instance is created through its parameterless constructor, and
                            // all matching instances are built before any method is invoked.
                            array.Add(assemble.CreateInstance(type.FullName, true, BindingFlags.CreateInstance, null, null, CultureInfo.CurrentCulture, null));
                        }
                    }
                }

                object[] instance_list = array.ToArray();
                foreach (object instance in instance_list)
                {
                    // The unboxing cast works only if the method returns exactly uint. An
                    // exception thrown inside the invoked method arrives wrapped in
                    // TargetInvocationException and is handled by the catch below.
                    iRet = (uint)instance.GetType().InvokeMember(methodname, BindingFlags.InvokeMethod, null, instance, args, CultureInfo.CurrentCulture);
                    // The loop stops at the first non-zero code, so later classes are not run and
                    // that code is returned.
                    if (iRet != (uint)ErrorCodes.ERROR_SUCCESS)
                    {
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                this.writeLogException(exception);
                iRet = ERROR_MOD_NOT_FOUND;
            }
            finally
            {
                // This records the final code in the end log on both the success and the failure
                // paths.
                this.writeFunctionEnd("execute", "(result={0})", new object[] { iRet });
            }

            return iRet;
        }
    }   
}
