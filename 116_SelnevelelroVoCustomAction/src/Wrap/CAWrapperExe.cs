/*
 * Runs as a standalone process launched by an MSI custom action. It reads the install directory
 * and product name from process environment variables, takes the mode from a /install, /uninstall
 * or /rollback argument and an optional class filter from a /CDt… argument. It then reflects over
 * its own assembly to call the matching CA_Install, CA_Uninstall or CA_Rollback method on each
 * selected class. The library is initialized before that work, and its log is flushed and the
 * library shut down in a finally block afterwards. The uint result of the invoked methods becomes
 * the process exit code, so 0 reports success to the installer and any other value reports
 * failure.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CustomAction.Wrap
{
    /// <summary>
    /// Inherits the logger from LogBase under category CA.WrapExe, along with the ErrorCodes values
    /// used below as the default and failure results.
    /// </summary>
    internal class CAWrapperExe : LogBase
    {
        /// <summary>
        /// Name of the process environment variable that holds the installation directory; Main
        /// exits with code 87 when it is missing or empty.
        /// </summary>
        private const string INSTALLDIR = "INSTALLDIR";

        //CAのmsi上の引数取得に使用。rem文字列定数のため変更しない。
        private const string ProductName = "ProductName";

        #region const
        //int型のエラー返答型
        private const int ERROR_INVALID_PARAMETER = 87;
        /// <summary>
        /// execute returns this when any exception escapes class discovery or invocation; it has
        /// the same value as ERROR_INVALID_PARAMETER, so the exit code alone does not tell these
        /// cases apart.
        /// </summary>
        private const int ERROR_MOD_NOT_FOUND = 87;
        #endregion //const

        #region properties

        protected override string LOG_CATEGORY
        {
            get { return "CA.WrapExe"; }
        }
        #endregion //properties

        #region methods
        [STAThread]
        private static void Main()
        {
            int hresult = 0;

            //実行に必要な環境変数の取得。管理者権限のため、Process変数に格納されている。
            string installDir = Environment.GetEnvironmentVariable(INSTALLDIR, EnvironmentVariableTarget.Process);
            string productName = Environment.GetEnvironmentVariable(ProductName, EnvironmentVariableTarget.Process);

            // Both variables are required. A missing or empty value ends the process with exit
            // code 87 before the library is initialized, without running any class or writing to
            // the log.
            if(string.IsNullOrEmpty(installDir))
            {
                Environment.ExitCode = ERROR_INVALID_PARAMETER;
                return;
            }
            if(string.IsNullOrEmpty(productName))
            {
                Environment.ExitCode = ERROR_INVALID_PARAMETER;
                return;
            }

            //CAでインストール/アンインストール/ロールバックかの判定を引数から判定する。
            string methodname = string.Empty;
            try
            {
                // parseMode throws ArgumentException when no mode argument is present, and that
                // becomes exit code 87 here.
                methodname = parseMode();
            }
            catch (ArgumentException)
            {
                Environment.ExitCode = ERROR_INVALID_PARAMETER;
                return;
            }

            //inwards方式の切換はこの引数の有無にて判断する。
            string target = parseTarget();


            //ライブラリの初期処理。
            CIwLib.Initialize();
            // The flush and shutdown sit in finally so the log is written out even if run throws;
            // in that case the exception still propagates and the exit code assignment below is
            // not reached.
            try
            {
                //実行。
                hresult = new CAWrapperExe().run(installDir, productName, methodname, target);
            }
            finally
            {
                //ここで、実行ログがログファイルに確実に残るようにする。
                CIwLogManager.LogForceFlush();

                //ライブラリの終了処理。
                CIwLib.Shutdown();
            }

            //ErrorLevelにより、MSI側での異常検知を可能にする。
            Environment.ExitCode = hresult;
        }

        /// <summary>
        /// 主にメソッド処理を実行する。
        /// </summary>
        /// <param name="i_installDir">インストールディレクトリ。</param>
        /// <param name="i_ProductName">製品名</param>
        /// <param name="methodname">処理モード</param>
        /// <param name="target">処理対象のクラス名</param>
        /// <returns>HRESULT値と同等の値。</returns>
        internal int run(string i_installDir, string i_ProductName, string methodname, string target)
        {
            // The four parameters are logged back to back with no separator, e.g.
            // C:\App\ProductCA_InstallCDtTherefore.
            writeFunctionStart("{0}{1}{2}{3}", i_installDir, i_ProductName, methodname, target);
            int hresult = 0;

            writeLogComment(Environment.GetEnvironmentVariables().ToString());
            // GetCommandLineArgs returns the executable path as its first element, followed by the
            // mode argument and any /CDt argument.
            writeLogComment(string.Concat(Environment.GetCommandLineArgs()));

            string installPath = i_installDir;
            if (!installPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                installPath += @"\";
            }
            // The raw install directory and the product name are passed as a two-element array to
            // match the (string, string) signature of the CA methods, which add the trailing
            // backslash themselves. The "." search path is only logged by execute.
            hresult = (int)execute(".", methodname, target,
                new object[] { i_installDir, i_ProductName });

            writeFunctionEnd("{0}", hresult);
            return hresult;
        }

        /// <summary>
        /// Checks the command-line arguments in order and returns the method name for the first one
        /// that is exactly /install, /uninstall or /rollback. The switch is case-sensitive, so
        /// /Install is skipped, and other slash arguments such as /CDtTherefore fall through. If
        /// nothing matches, ArgumentException is thrown.
        /// </summary>
        private static string parseMode()
        {
            foreach (string arg in Environment.GetCommandLineArgs())
            {
                if (!arg.StartsWith("/", StringComparison.OrdinalIgnoreCase)) continue;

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
            throw new ArgumentException("expected [/install|/uninstall|/rollback]");
        }

        //CAのmsi記載の引数から、CDtを持っているかを検査する。
        private static string parseTarget()
        {
            // Returns the first argument that starts with /CDt (ignoring case) with every slash
            // removed, so /CDtTherefore gives CDtTherefore. Without such an argument the empty
            // string is returned, which execute treats as no filter.
            foreach (string arg in Environment.GetCommandLineArgs())
            {
                if (arg.StartsWith("/CDt", StringComparison.OrdinalIgnoreCase))
                {
                    return arg.Replace("/", string.Empty);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 指定メソッドを持つクラスのインスタンスを生成し、順にメソッドを実行する。
        /// </summary>
        /// <param name="seekpath">検索パス</param>
        /// <param name="methodname">実行するメソッド名</param>
        /// <param name="target">処理対象のクラス名（空の場合は全て）</param>
        /// <param name="args">メソッドに渡す引数</param>
        /// <returns>実行結果</returns>
        private uint execute(string seekpath, string methodname, string target, object[] args)
        {
            // Stays ERROR_INVALID_FUNCTION (1) when no class matches, so a mode or filter that
            // selects nothing ends the process with exit code 1.
            uint result = (uint)ErrorCodes.ERROR_INVALID_FUNCTION;
            writeFunctionStart("execute", "(seekpath={0},methodname={1},target={2},args={3})", new object[] { seekpath, methodname, target, string.Concat(args) });
            try
            {
                // Only the types of this same assembly are searched.
                Assembly assembly = GetType().Assembly;
                ArrayList objectList = new ArrayList();
                var typelist = assembly.GetTypes();

                foreach (var type in typelist)
                {
                    // A class qualifies when it has a public method named after the mode and, if a
                    // filter was given, its full name contains the filter as a case-sensitive
                    // substring. For example, Selnevel.elroVo.CustomAction.Wrap.CDtTherefore
                    // contains CDtTherefore. Each qualifying class is constructed with no
                    // arguments.
                    if (type.IsClass)
                    {
                        //メソッドを持たない場合は、作業対象とはしない。
                        if (type.GetMethod(methodname) == null)
                        {
                            continue;
                        }
                        if (string.IsNullOrEmpty(target) || type.FullName.Contains(target))
                        {
                            // コンストラクタを呼び出してインスタンスを生成
                            objectList.Add(assembly.CreateInstance(
                                type.FullName, true,
                                BindingFlags.CreateInstance, null,
                                null, CultureInfo.CurrentCulture, null));
                        }
                    }
                }

                // All qualifying classes are constructed before any CA method runs, so a failing
                // constructor stops the pass before any of them is invoked. Invocation then
                // follows the order GetTypes returned, and each call receives the same argument
                // array.
                object[] objectArray = objectList.ToArray();
                for (int loop = 0; loop < objectArray.Length; loop++)
                {
                    // The return value is unboxed straight to uint, so every target method must
                    // return UInt32. A nonzero result stops the loop and becomes the final result;
                    // classes after it are not run.
                    result = (uint)objectArray[loop].GetType().InvokeMember(methodname,
                        BindingFlags.InvokeMethod, null, objectArray[loop], args, CultureInfo.CurrentCulture);
                    if (result != 0)
                    {
                        break;
                    }
                }
            }
            catch (Exception exp)
            {
                // Constructor failures, invoked-method failures (which InvokeMember delivers
                // wrapped in TargetInvocationException) and cast failures all end up here and
                // become 87.
                writeLogException(exp);
                result = ERROR_MOD_NOT_FOUND;
            }
            finally
            {
                writeFunctionEnd("execute", "(result={0})", new object[] { result });
            }

            return result;
        }
        #endregion //methods
    }
}
