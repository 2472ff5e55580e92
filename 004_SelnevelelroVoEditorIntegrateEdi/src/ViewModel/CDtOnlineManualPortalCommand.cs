/*
 * Opens the online manual portal through CDtManualHelper, passing the window returned by
 * CDtUIUtility.GetCurrentThreadWindow. The constructor and the execute handler log their entry and
 * exit. The execute handler catches every exception, logs it and shows message MG_ITE_0027, so no
 * exception propagates to the caller. The can-execute handler reports the command as available.
 */
using System;
using System.Globalization;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// オンラインマニュアルポータルを起動するコマンドです
    /// </summary>
    internal class CDtOnlineManualPortalCommand
    {
        #region Constructors / Destructor
        /// <summary>
        /// Logs only its own entry and exit; the class holds no instance state.
        /// </summary>
        internal CDtOnlineManualPortalCommand()
        {
            try
            {
                // ロガー処理
                CDtDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                // ロガー処理
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion // Constructors / Destructor

        #region method
        /// <summary>
        /// ポータルサイト起動実行コマンド ハンドラ
        /// </summary>
        /// <param name="parameter">ハンドラパラメータ</param>
        internal void ManualPortalCmdExeHandler(object parameter)
        {
            try
            {
                #region Log Function Start

                // The parameter is written to the log only; the manual helper is not given it.
                CDtDefines.Logger.LogFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                #endregion
                Library.UI.CDtManualHelper.ExecuteOnlineManual(CDtUIUtility.GetCurrentThreadWindow());
            }
            catch (CIwException exceptionInformation)
            {
                // A library exception supplies its own module id and return code, which become the
                // error code shown with the message.
                CDtDefines.Logger.LogErrorException(exceptionInformation);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),"MG_ITE_0027",CDtMessageBox.FormatErrorCode(exceptionInformation._ModuleId, exceptionInformation._ReturnCode));
            }
            catch (Exception exceptionInformation)
            {
                // Any other exception is shown with the same message but a fixed error code built
                // from "ITE" and 90.
                CDtDefines.Logger.LogErrorException(exceptionInformation);
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(),"MG_ITE_0027",CDtMessageBox.FormatErrorCode("ITE", 90));
            }
            finally
            {
                #region Log Funciton End

                CDtDefines.Logger.LogFunctionEnd(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name);

                #endregion
            }
        }

        /// <summary>
        /// ポータルサイト起動実行コマンド 実行可能判断ハンドラ
        /// </summary>
        /// <param name="parameter">実行可能判断ハンドラ引数</param>
        /// <returns>下記です
        ///  true : 実行可能
        ///  false : 実行不可能
        /// </returns>
        internal bool ManualPortalCmdCanExeHandler(object parameter)
        {
            try
            {
                // The command reports itself as executable in every state.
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
