/*
 * Handles the print-template step of an import through the binder accessor of the import target.
 * SetPrintTemplate loads the named template through the accessor and checks it against the
 * document's print settings. The caller then either applies the conflict resolution with
 * ApplyPrintTemplate or discards it with CancelPrintTemplate. The accessor is fixed at
 * construction and holds the state between these calls. Each call writes a start log entry and
 * writes its end entry in a finally block, so the end entry appears even when the accessor throws.
 */
using System;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.Internal;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// インポートの設定（印刷テンプレートの指定・適用・取消）を行うクラス。
    /// PrepareImportで作成され、インポートの準備中に使用する。
    /// </summary>
    public class CDtImportOptionSetting
    {
        #region フィールド

        /// <summary>
        /// ログ用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImportOptionSetting";

        /// <summary>
        /// インポート先のバインダーアクセサ
        /// </summary>
        private readonly CDtBinderAccessor m_binderAccessor;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        /// <param name="i_binderAccessor">インポート先のバインダーアクセサ</param>
        /// <exception cref="ArgumentNullException">i_binderAccessorがnullの場合</exception>
        internal CDtImportOptionSetting(CDtBinderAccessor i_binderAccessor)
        {
            // A null accessor is rejected here, so the methods below use it without further
            // checks.
            if (i_binderAccessor == null)
            {
                throw new ArgumentNullException("i_binderAccessor");
            }

            m_binderAccessor = i_binderAccessor;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// インポートするファイルに印刷テンプレートを設定し、印刷設定との競合を確認する。
        /// </summary>
        /// <param name="i_printTemplateName">印刷テンプレート名</param>
        /// <returns>印刷テンプレート情報の取込結果</returns>
        public DtImportPrintTemplateSettingResult SetPrintTemplate(string i_printTemplateName)
        {
            // None remains the result only if the accessor throws; the finally block then logs
            // None before the exception leaves.
            var result = DtImportPrintTemplateSettingResult.None;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetPrintTemplate", "Argument1 = {0}", i_printTemplateName);

                // Order matters here. A template that cannot be loaded returns
                // NotFoundPrintTemplateFile and skips the conflict check. The conflict check runs
                // only on a loaded template, and a true from it means a conflict was found.
                if (!m_binderAccessor.SetPrintTemplateForImport(i_printTemplateName))
                {
                    // 印刷テンプレートが読み込めなかった
                    result = DtImportPrintTemplateSettingResult.NotFoundPrintTemplateFile;
                }
                else if (m_binderAccessor.ResolveConflictPrintTemplateByImport())
                {
                    // 印刷テンプレートと文書の印刷設定が競合した
                    result = DtImportPrintTemplateSettingResult.ConflictPrintTemplate;
                }
                else
                {
                    result = DtImportPrintTemplateSettingResult.NoProblem;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetPrintTemplate", "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 設定した印刷テンプレートによる競合解決の結果を文書に適用する。
        /// </summary>
        public void ApplyPrintTemplate()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ApplyPrintTemplate");

                m_binderAccessor.ApplyConflictResolutionResult();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ApplyPrintTemplate");
            }
        }

        /// <summary>
        /// 設定した印刷テンプレートを適用せずに破棄する。
        /// </summary>
        public void CancelPrintTemplate()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CancelPrintTemplate");

                m_binderAccessor.CancelAllPrintSettings();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CancelPrintTemplate");
            }
        }

        #endregion
    }
}
