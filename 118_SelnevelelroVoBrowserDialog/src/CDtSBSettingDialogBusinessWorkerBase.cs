/*
 * BackgroundWorker subclass for send-button jobs. It adds the requesting window and a cancel flag,
 * and turns on progress reporting and cancellation support when constructed.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Reflection;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 送信ボタン用業務のJobを扱うクラスを表すクラスです。
    /// </summary>
    public class CDtSBSettingDialogBusinessWorkerBase : BackgroundWorker
    {
        /// <summary>
        /// BackgroundWorkerが識別する、送信ボタン要求元ダイアログを取得、または設定します。
        /// </summary>
        public Window Window { get; set; }

        /// <summary>
        /// 処理がキャンセルされたかどうかを取得、または設定します。
        /// </summary>
        public Boolean IsCanceled { get; set; }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtSBSettingDialogBusinessWorkerBase()
        {
            // Enabling both options allows a job to call ReportProgress and CancelAsync without an
            // InvalidOperationException.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);
                
                //複数処理したい場合などに使用する。今のところ未使用。
                WorkerReportsProgress = true;
                //今のところ未使用。
                WorkerSupportsCancellation = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
