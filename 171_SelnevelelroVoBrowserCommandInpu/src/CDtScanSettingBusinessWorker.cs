/*
 * Lets the user change the scan settings in a modal dialog, as a background worker. The DoWork
 * handler, hooked up in the constructor, reads the saved parameters from the XML settings file and
 * passes them to scanSettingDialog through the view model's agent. It writes back whatever the
 * dialog returns, then deletes the file if the saved TWAIN driver name is empty. The dialog method
 * returns null when the user does not confirm or when it throws, and the worker treats null as
 * "keep the file as it is". LogicViewModel must be set before the worker runs, because both
 * methods go through its Agent.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.ViewModel.Logic;
namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// 入力スキャン設定ビジネスワーカークラス
    /// </summary>
    public class CDtScanSettingBusinessWorker : CDtScanBusinessWorkerBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtScanSettingBusinessWorker() : base()
        {
            // The try/finally makes sure the end-of-function log is written even if subscribing
            // throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                // The handler is attached once per instance, so every RunWorkerAsync call on this
                // worker runs doWorkScanSetting.
                this.DoWork += new DoWorkEventHandler(this.doWorkScanSetting);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スキャン設定ビジネスワーカー処理
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void doWorkScanSetting(object sender, DoWorkEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                // The current saved settings become the starting values shown in the dialog.
                CDtScanParameters oldScanParameters = CDtScanFileEdit.ReadXmlFile();

                // The dialog is reached through the agent's Invoke at Normal dispatcher priority
                // rather than opened directly here. The delegate's result comes back as object, so
                // the as-cast turns anything that is not CDtScanParameters into null.
                CDtScanParameters newScanParameters = this.LogicViewModel.Agent.Invoke(DispatcherPriority.Normal, new ScanSettingDialogHandler(this.scanSettingDialog), oldScanParameters) as CDtScanParameters;
                // A null result means the dialog was not confirmed or failed, and the saved file
                // is left unchanged.
                if (newScanParameters != null)
                {
                    CDtScanFileEdit.WriteXmlFile(newScanParameters);
                }

                // The file is read again after any write, so the check covers both the newly saved
                // and the unchanged settings. For example, a driver name of "" has Length 0, and
                // the file is deleted.
                if (CDtScanFileEdit.ReadXmlFile().TwainDriverName.Length == 0)
                {
                    CDtScanFileEdit.XmlFileDelete();
                }
            }
            catch (CDtScanException scanEx)
            {
                // Only CDtScanException is handled here. Any other exception leaves the handler,
                // and BackgroundWorker reports it to the completion handlers as e.Error.
                CDtDefines.Logger.LogErrorException(scanEx);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 'スキャン設定ダイアログ '処理
        /// </summary>
        /// <param name="i_scanParameters">スキャンパラメータ</param>
        /// <returns>スキャンパラメータ</returns>
        private CDtScanParameters scanSettingDialog(CDtScanParameters i_scanParameters)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);

                // The parameters travel as the only element of the dialog data's object array.
                object[] objects = { i_scanParameters };
                CDtDialogData dialogData = new CDtDialogData(this.LogicViewModel.Agent.OwnerWindow, null, null, objects);

                // スキャン設定画面を開く
                CDtScanSettingDialog settingDialog = CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtScanSettingDialog),
                    dialogData) as CDtScanSettingDialog;

                // ShowDialog blocks until the dialog closes, so DialogResult is final when it is
                // checked below.
                settingDialog.ShowDialog();

                CDtScanParameters newScanParameters = null;
                // DialogResult is a nullable bool, and only true counts. Both false and null leave
                // the result null.
                if (settingDialog.DialogResult == true)
                {
                    newScanParameters = settingDialog.ScanParameters;
                }

                return newScanParameters;
            }
            catch (CDtScanException scanEx)
            {
                CDtDefines.Logger.LogErrorException(scanEx);
                // Returning null makes the caller skip the write, exactly as if the user had
                // cancelled.
                return null;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Other exceptions also become null, so nothing escapes the delegate into the
                // worker's Invoke call.
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name
                    + CIwLogger.WORD_DOT + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 'スキャン設定ダイアログ '処理
        /// </summary>
        /// <param name="scanParameters">スキャンパラメータ</param>
        /// <returns>スキャンパラメータ</returns>
        private delegate CDtScanParameters ScanSettingDialogHandler(CDtScanParameters scanParameters);

    } // _class CDtScanSettingBusinessWorker
} // _namespace Selnevel.elroVo.Browser.Command.Input
