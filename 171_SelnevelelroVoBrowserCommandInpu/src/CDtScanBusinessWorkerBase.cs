/*
 * Background worker base for input-bar scans, with progress reporting and cancellation turned on
 * and a settable LogicViewModel. It attaches no DoWork handler itself.
 */
using Selnevel.elroVo.Browser.ViewModel.Logic;
using System.ComponentModel;
using System.Reflection;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// スキャン処理を行うワーカークラス。
    /// </summary>
    public class CDtScanBusinessWorkerBase:BackgroundWorker
    {
        /// <summary>
        /// Logic層ビューモデルのプロパティ。
        /// </summary>
        public CDtLogicViewModel LogicViewModel { get; set; }

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtScanBusinessWorkerBase()
        {
            // Both flags are set at construction time, so ReportProgress and CancelAsync can be
            // used on any derived worker.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 進捗状況を出来るように設定
                this.WorkerReportsProgress = true;
                // キャンセルを出来るように設定
                this.WorkerSupportsCancellation = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
