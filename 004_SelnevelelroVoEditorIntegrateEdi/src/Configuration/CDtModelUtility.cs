/*
 * Builds a document-model settings object from the system settings accessors and hands it to the
 * model through the model's own task scheduler. Every setting value, including the import flag, is
 * read on the calling thread. Applying the settings, and marking the opened file as the original
 * document when that flag is set, happens later inside the queued action.
 */
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using CD = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Configuration
{
    /// <summary>
    /// ドキュメントモデルへの設定に使用するユーティリティクラスを定義します。
    /// </summary>
    public static class CDtModelUtility
    {
        private const string LOG_CLASS_NAME = nameof(CDtModelUtility);

        #region 公開メソッド

        /// <summary>
        /// モデルに設定を設定します。
        /// </summary>
        /// <param name="i_documentModel">モデル。</param>
        public static void SetDocumentModelsetting(CDtDesktopDocumentModel i_documentModel)
        {
            // PrintOptionを設定する
            CDtDocumentModelSettings documentModelSettings = new CDtDocumentModelSettings();
            // The print options come from the editor settings accessor, while the paper options
            // and the import flag come from the system settings manager.
            documentModelSettings.IsClippingPrintableArea = CD.CDtSettingsAccessor.IsClippingPrintableArea;
            documentModelSettings.IsCenterImpose = CD.CDtSettingsAccessor.IsCenterImpose;
            // カスタム用紙
            documentModelSettings.IsUseCustomPaper = CDtSystemSettingsManager.IsUseCustomPaper;
            // 探索対象の用紙リスト
            documentModelSettings.SetPaperSizeListToSearch(CDtSystemSettingsManager.PaperSizeListToSearch);
            //使用するドキュメント設定
            var isImportOriginalDocument = CDtSystemSettingsManager.IsImportOriginalDocument;

            // The closure captures the already-filled settings object and the flag, so the queued
            // work uses the values read at call time.
            var action = new System.Action(() =>
            {
                i_documentModel.SetDocumentModelSettings(documentModelSettings);

                if (isImportOriginalDocument)
                {
                    // This runs only after the settings object has been applied, because it comes
                    // later in the same action.
                    i_documentModel.SetOpenedFileAsIwbOriginalDocument();
                }

            });
            
            // Queues the action on the model's TaskScheduler so the model's state is changed
            // through its own scheduling.
            CDtModelTaskFactory.RunNew(i_documentModel.TaskScheduler, action);

        }

        #endregion
    }
}
