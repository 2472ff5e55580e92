/*
 * Starts the feeder executable from the install folder with the "manual" argument, which the
 * constant names as the manual viewer, and reports any failure in a message box. The constructor
 * and the execute handler log their entry and exit. The can-execute handler reports the command as
 * available. The execute handler catches every exception, logs it and shows a message, so no
 * exception propagates to the caller.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// フィーダヘルプを起動するコマンドです
    /// </summary>
    internal class CDtFeederInformationCommand
    {
        #region Constants
        // ヘルプアプリケーションファイル名
        private const string FEEDER_NAME = "elroVo.Feeder.exe";

        // 説明書ビューアを立ち上げるコマンドライン引数
        private const string FEEDER_ARGUMENT_MANUAL = "manual";
        #endregion // Constants
        #region Constructors / Destructor
        /// <summary>
        /// Logs only its own entry and exit; the class holds no instance state, so constructing it
        /// has no other effect.
        /// </summary>
        internal CDtFeederInformationCommand()
        {
            try
            {
                // ロガー処理
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // ロガー処理
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion // Constructors / Destructor

        #region method
        /// <summary>
        /// フィーダヘルプ実行コマンド ハンドラ
        /// </summary>
        /// <param name="parameter">ハンドラパラメータ</param>
        internal void FeederInformationCmdExeHandler(object parameter)
        {
            try
            {
                #region Log Function Start

                // The handler parameter is only written to the log; it plays no part in starting
                // the feeder.
                CDtDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    parameter);

                #endregion
                // The file name is appended to the install path by plain string concatenation, so
                // the path returned by CIwAppEnvironment.GetInstallPath must already end with a
                // directory separator or the resulting file name will not resolve.
                ProcessStartInfo processStartInfo = new ProcessStartInfo()
                {
                    FileName = CIwAppEnvironment.GetInstallPath() + FEEDER_NAME,
                    Arguments = FEEDER_ARGUMENT_MANUAL
                };

                // Process.Start returns once the process is launched; the handler neither waits
                // for the feeder nor keeps the returned process object.
                Process.Start(processStartInfo);
            }
            catch (CIwException exceptionInformation)
            {
                // A library exception carries its own module id and return code, and these become
                // the error code shown with message MG_ITE_0018.
                CDtDefines.Logger.LogErrorException(exceptionInformation);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),"MG_ITE_0018",CDtMessageBox.FormatErrorCode(exceptionInformation._ModuleId, exceptionInformation._ReturnCode));
            }
            catch (Exception exceptionInformation)
            {
                // Any other exception is shown with the same message but a fixed error code built
                // from "ITE" and 90.
                CDtDefines.Logger.LogErrorException(exceptionInformation);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),"MG_ITE_0018",CDtMessageBox.FormatErrorCode("ITE", 90));
            }
            finally
            {
                #region Log Funciton End

                CDtDefines.Logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                #endregion
            }
        }

        /// <summary>
        /// フィーダヘルプ実行コマンド 実行可能判断ハンドラ
        /// </summary>
        /// <param name="parameter">実行可能判断ハンドラ引数</param>
        /// <returns>下記です
        ///  true : 実行可能
        ///  false : 実行不可能
        /// </returns>
        internal bool FeederInformationCmdCanExeHandler(object parameter)
        {
            try
            {
                // The command reports itself as executable in every state, so its availability
                // never depends on the parameter.
                return true;
            }
            catch (Exception exceptionInformation)
            {
                CDtDefines.Logger.LogErrorException(exceptionInformation);
                return false;
            }
        }

        public override string ToString()
        {
            // Prefixes the base object's text with "Base: ", formatted with the current culture.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion // method
    }
}
