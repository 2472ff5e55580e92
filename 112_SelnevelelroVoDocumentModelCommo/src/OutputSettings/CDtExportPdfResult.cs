/*
 * Result of a PDF export, adding annotation information for an IWX update and any PDF/A error
 * information. Both values are read-only and are set only by the constructor that takes
 * CDtOutputEventArgs. The module-ID constructors leave both null.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common.OutputSettings
{
    /// <summary>
    /// Export-PDF処理の実行結果を返すクラス
    /// </summary>
    public class CDtExportPdfResult : CDtOutputResult
    {
        /// <summary>
        /// IWX更新のためのアノテーション情報
        /// </summary>
        private CDtIwxUpdateAnnotationInfo _iwxUpdateAnnotationInfo;
        /// <summary>
        /// PDF/A生成の際に検出されたエラー情報
        /// </summary>
        private CDtPdfAErrorInfo _pdfAErrorInfo;

        /// <summary>
        /// IWX更新のためのアノテーション情報プロパティ
        /// </summary>
        public CDtIwxUpdateAnnotationInfo IwxUpdateAnnotationInfo
        {
            // Returns the stored value as it is; this is null unless the event-args constructor
            // received a non-null value.
            get
            {
                return _iwxUpdateAnnotationInfo;
            }
        }

        /// <summary>
        /// PDF/A生成の際に検出されたエラー情報プロパティ
        /// </summary>
        public CDtPdfAErrorInfo PdfAErrorInfo { get { return _pdfAErrorInfo; } }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtExportPdfResult() { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        public CDtExportPdfResult(string i_moduleId)
            : base(i_moduleId)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_result">出力結果</param>
        public CDtExportPdfResult(string i_moduleId, DtOutputResultCode i_result)
            : base(i_moduleId, i_result)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_moduleId">モジュールID</param>
        /// <param name="i_result">出力結果</param>
        /// <param name="i_returnCode">エラーの戻り値</param>
        public CDtExportPdfResult(string i_moduleId, DtOutputResultCode i_result, int i_returnCode)
            : base(i_moduleId, i_result, i_returnCode)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_outputEventArgs">出力処理情報</param>
        /// <param name="i_iwxUpdateAnnotationInfo">IWX更新のためのアノテーション情報</param>
        public CDtExportPdfResult(CDtOutputEventArgs i_outputEventArgs, CDtIwxUpdateAnnotationInfo i_iwxUpdateAnnotationInfo)
            : base(i_outputEventArgs)
        {
            _iwxUpdateAnnotationInfo = i_iwxUpdateAnnotationInfo;
            // The PDF/A errors come from the event args, not from a separate parameter. A null
            // i_outputEventArgs makes this line throw, unless the base constructor has already
            // thrown.
            _pdfAErrorInfo = i_outputEventArgs.PdfAErrorInfo;
        }

        /// <summary>
        /// 描画用文字列の設定
        /// </summary>
        /// <returns>描画用文字列</returns>
        public override string ToString()
        {
            // A null field prints as empty, so a result from the module-ID constructors shows both
            // labels with nothing after them.
            return ((FormattableString)
                $"Base:{base.ToString()}, IwxUpdateAnnotationInfo: {IwxUpdateAnnotationInfo}, PdfAErrorInfo: {PdfAErrorInfo}").ToString(CultureInfo.CurrentCulture);
        }
    }
}
