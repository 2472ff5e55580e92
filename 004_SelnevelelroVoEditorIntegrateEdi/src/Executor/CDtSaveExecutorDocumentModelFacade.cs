/*
 * Gives the save executor access to a desktop document model: it can read and set the document
 * name, save over the current file or save to a new path, and read the model's state after a save.
 * Every model access in this class is wrapped in a delegate and passed to
 * CDtModelTaskFactory.RunNew together with the model's own TaskScheduler. The getters let that
 * delegate write into local variables and return them once RunNew has returned.
 */
using System.Threading.Tasks;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// 保存エグゼキュータのドキュメントモデル窓口
    /// </summary>
    internal class CDtSaveExecutorDocumentModelFacade
    {
        #region DocumentModel
        /// <summary>
        /// Document model supplied at construction; each method reads or writes it only inside a
        /// delegate that runs on its TaskScheduler.
        /// </summary>
        private CDtDesktopDocumentModel m_DocumentModel;
        #endregion

        #region コンストラクタ
        internal CDtSaveExecutorDocumentModelFacade(CDtDesktopDocumentModel documentModel)
        {
            m_DocumentModel = documentModel;
        }

        #endregion

        #region PublicMethod
        /// <summary>
        /// ドキュメント名を取得するメソッド
        /// </summary>
        internal string GetDocumentName()
        {
            // Starts empty and is overwritten by the delegate, so the returned string is the
            // model's name only if RunNew has run the delegate by the time it returns.
            string documentName = "";

            System.Action targetAction = delegate
            {
                documentName = m_DocumentModel.DocumentName;
            };
            
            CDtModelTaskFactory.RunNew(m_DocumentModel.TaskScheduler, targetAction);

            return documentName;
        }

        /// <summary>
        /// ドキュメント名を設定するメソッド
        /// </summary>
        internal void SetDocumentName(string documentName)
        {
            System.Action targetAction = delegate
            {
                m_DocumentModel.DocumentName = documentName;
            };

            CDtModelTaskFactory.RunNew(m_DocumentModel.TaskScheduler, targetAction);
        }

        /// <summary>
        /// 上書き保存するメソッド
        /// </summary>
        internal void Save()
        {
            System.Action targetAction = delegate
            {
                // Uses DtSaveMode.Normal, the same mode SaveAs passes.
                m_DocumentModel.Save(DtSaveMode.Normal);
            };

            CDtModelTaskFactory.RunNew(m_DocumentModel.TaskScheduler, targetAction);
        }

        /// <summary>
        /// 名前を付けて保存するメソッド
        /// </summary>
        /// <param name="filePath">保存ファイルパス</param>
        /// <param name="i_documentType">ドキュメント形式</param>
        /// <param name="i_saveSettings">保存設定</param>
        internal void SaveAs(string filePath, DtDocumentType i_documentType, CDtSaveSettings i_saveSettings)
        {
            System.Action targetAction = delegate
            {
                // The path, format and settings are passed through unchanged.
                m_DocumentModel.SaveAs(filePath, i_documentType, i_saveSettings, DtSaveMode.Normal);
            };

            CDtModelTaskFactory.RunNew(m_DocumentModel.TaskScheduler, targetAction);
        }

        /// <summary>
        /// 保存後のモデル情報を取得する
        /// </summary>
        /// <param name="o_isFailedToSetOpenedFileAsIwbOriginalDocument">開いたファイルをiwb化に失敗したかを格納する変数</param>
        /// <param name="o_documentType">ドキュメント形式を格納する変数</param>
        internal void GetSavedModelInformation(out bool o_isFailedToSetOpenedFileAsIwbOriginalDocument, out DtDocumentType o_documentType)
        {
            // C# requires out parameters to be assigned before return; these defaults (false and
            // Iwb) are replaced at the end with what the delegate read.
            o_isFailedToSetOpenedFileAsIwbOriginalDocument = false;
            o_documentType = DtDocumentType.Iwb;

            // Locals are needed because an anonymous method cannot capture out parameters, so the
            // delegate writes these and they are copied out after RunNew.
            bool isFailedToSetOpenedFileAsIwbOriginalDocument = false;
            DtDocumentType documentType = DtDocumentType.Iwb;

            System.Action targetAction = delegate
            {
                isFailedToSetOpenedFileAsIwbOriginalDocument = m_DocumentModel.IsFailedToSetOpenedFileAsIwbOriginalDocument;
                documentType = m_DocumentModel.DocumentType;
            };

            CDtModelTaskFactory.RunNew(m_DocumentModel.TaskScheduler, targetAction);

            o_isFailedToSetOpenedFileAsIwbOriginalDocument = isFailedToSetOpenedFileAsIwbOriginalDocument;
            o_documentType = documentType;
        }
        #endregion
    }
}
