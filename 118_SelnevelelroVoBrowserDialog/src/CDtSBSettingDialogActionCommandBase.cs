/*
 * Base class for the wizard's action commands. It pairs the requesting window with an optional
 * background worker, and derived classes override the empty Execute and Cancel. The constructor
 * passes the window on to the worker so both refer to the same dialog.
 */
using System.Windows;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 送信ボタン用機能群動作の基底クラスを表すクラスです。
    /// </summary>
    public class CDtSBSettingDialogActionCommandBase
    {
        /// <summary>
        /// Set once by the constructor. The properties only expose these references and provide no
        /// way to replace them.
        /// </summary>
        private CDtSBSettingDialogBusinessWorkerBase m_worker;
        private Window m_window;

        /// <summary>
        /// 送信ボタンをWorkerを取得します。
        /// </summary>
        public CDtSBSettingDialogBusinessWorkerBase Worker
        {
            get { return m_worker; }
        }

        /// <summary>
        /// 送信ボタン要求元ダイアログを取得します。
        /// </summary>
        public Window Window
        {
            get { return m_window; }
        }

        /// <summary>
        /// コントラクタです。
        /// </summary>
        /// <param name="i_window">送信ボタン要求元ダイアログ</param>
        /// <param name="i_worker">送信ボタンをWorker</param>
        public CDtSBSettingDialogActionCommandBase(
            Window i_window, CDtSBSettingDialogBusinessWorkerBase i_worker)
        {
            try
            {
                // Logging uses GetType().Name, so entries carry the derived command's class name
                // rather than this base class.
                CDtDefines.Logger.LogFunctionStart(
                   GetType().Name +
                       "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(
                       System.Reflection.MethodBase.GetCurrentMethod().Name));
                setMember(i_window, i_worker);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                   GetType().Name +
                       "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(
                       System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 動作を実行するメソッドです。
        /// </summary>
        public virtual void Execute()
        {
        }

        /// <summary>
        /// 処理キャンセル時のメソッドです。
        /// </summary>
        public virtual void Cancel()
        {
        }

        private void setMember(
            Window i_window, CDtSBSettingDialogBusinessWorkerBase i_worker)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name +
                    "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(
                    System.Reflection.MethodBase.GetCurrentMethod().Name));

                m_window = i_window;
                m_worker = i_worker;
                // The worker is optional. When one is given, its Window is overwritten with this
                // command's window so the background job reports to the same dialog.
                if (m_worker != null)
                {
                    m_worker.Window = i_window;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name +
                    "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(
                    System.Reflection.MethodBase.GetCurrentMethod().Name));
            }
        }
    }
}
