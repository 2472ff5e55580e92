/*
 * Background worker base for editing send buttons, with progress reporting and cancellation turned
 * on. showWizard opens the send-button wizard using the worker's LogicViewModel and
 * SendRegisterInformation, so both must be set before it is called. It writes the outcome into the
 * result object it is given, and on success also the chosen button data.
 */
using System.ComponentModel;
using System.Reflection;
using Selnevel.elroVo.Browser.Dialog;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// 送信ボタン編集処理のバックグラウンド処理
    /// </summary>
    public class CDtSBSettingBusinessWorkerBase : BackgroundWorker
    {
        /// <summary>
        /// Logic層ビューモデルのプロパティ
        /// </summary>
        public Browser.ViewModel.Logic.CDtLogicViewModel LogicViewModel { get; set; }

        /// <summary>
        /// 送信ボタン編集ウィザード情報プロパティ
        /// </summary>
        public CDtSBSettingRegisterInformation SendRegisterInformation { get; set; }

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSBSettingBusinessWorkerBase()
        {
            // Derived workers only add a DoWork handler. Progress reporting and cancellation are
            // switched on here, once, for all of them.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 進捗状況を出来るようにする
                this.WorkerReportsProgress = true;
                // キャンセルを出来るようにする
                this.WorkerSupportsCancellation = true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        /// <summary>
        /// 送付ボタン編集ダイアログの表示メソッド
        /// </summary>
        /// <param name="i_wizardResult">ウィザードダイアログの実行結果</param>
        /// <returns>ウィザードダイアログの実行結果</returns>
        internal CDtResultData showWizard(CDtResultData i_wizardResult)
        {

            // Wizardダイアログの作成
            CDtDialogData data = new CDtDialogData(LogicViewModel.Agent.OwnerWindow, null, null,
                new object[] { 
                        SendRegisterInformation, 
                        this.LogicViewModel.InputBarManager.SendButtonDocument,
                        new FolderCheckDelegate(CDtSBSettingCabinetUtility.FolderCheck),
                        this.LogicViewModel });

            // The wizard receives, in order, the registration info, the input bar's send-button
            // document, a FolderCheck delegate for checking a destination, and the view model.
            CDtSBSettingWizardDialog dialog =
                CDtDialogHelper.CreateDialogBaseInstance(
                typeof(CDtSBSettingWizardDialog), data) as CDtSBSettingWizardDialog;

            // Wizardダイアログを開く
            DtBrowserDialogResult result = dialog.ShowDialog();

            // ウィザードダイアログの実行結果が "Cancel" の場合は処理を終わる
            if (result.Equals(DtBrowserDialogResult.Cancel))
            {
                // Only Cancel counts as cancelled. Any other dialog result falls through and is
                // treated as success.
                i_wizardResult.Result = DtResultType.Cancel;
                return i_wizardResult;
            }

            // ウィザードダイアログの実行結果が "OK" の場合はボタン定義情報を一時的に保持する
            i_wizardResult.Result = DtResultType.Success;
            // The same result object that came in is changed and returned. On success it carries
            // the wizard's SendButtonData as DetailData.
            i_wizardResult.DetailData = dialog.SendRegisterInformation.SendButtonData;

            return i_wizardResult;
        }
    }
}
