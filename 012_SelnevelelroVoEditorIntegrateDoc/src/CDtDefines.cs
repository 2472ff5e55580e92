/*
 * Holds the identifiers that the document output code shares: the module, component and
 * application names, the prefix for cancel event names, the logger lookup and the numeric error
 * codes reported by export and print failures. CDtExportImageProcessor reads MODULE_ID when it
 * builds a cancel result, and it reads Logger for every trace line it writes.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    /// <summary>
    /// Logger is a property rather than a field, so each access calls CIwLogManager.GetLogger with
    /// MODULE_ID again. The enum members carry explicit numbers, so ExportImageError always
    /// converts to 97 and reordering the members does not change any value.
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>Module ID</summary>
        internal const string MODULE_ID = "IDO";

        /// <summary>Component ID</summary>
        public const string COMPONENT_ID = "IntegrateEditor";

        /// <summary>App Name</summary>
        public const string APP_NAME = "IntegrateEditor";

        /// <summary>
        /// logger object
        /// </summary>
        internal static CIwLogger Logger { get { return CIwLogManager.GetLogger(MODULE_ID); } }

        /// <summary>
        /// Cancel event definition
        /// </summary>
        internal const string CANCEL_EVENT_NAME_PREFIX = "IDOPrintDocumentCancelEvent";

        /// <summary>
        /// Error code
        /// </summary>
        public enum DtErrorCode
        {
            /// <summary>印刷処理でエラーが発生した場合</summary>
            PrintError = 15,

            /// <summary>pdf作成処理でエラーが発生した場合</summary>
            ExportPdfError = 16,

            /// <summary>印刷可能なプリンタが1台もない時</summary> 
            NoInstalledPrinterWarning = 24,

            /// <summary>予期せぬプリンタが選択された場合</summary> 
            PrintInvalidPrinterError = 38,

            /// <summary>可変印刷起動失敗数が上限値に達した場合</summary> 
            VariablePrintStartUpError = 82,

            /// <summary>製本上限ページ数を越えて印刷が行われた場合</summary> 
            PaperCountOutOfBookletFoldingLimitError = 87,

            /// <summary>WORD出力時、予期せぬエラーが発生した場合</summary> 
            ExportWordError = 96,

            /// <summary>画像出力時、予期せぬエラーが発生した場合</summary> 
            ExportImageError = 97,

            /// <summary>excel出力時、予期せぬエラーが発生した場合</summary> 
            ExportExcelError = 98,

            /// <summary>部単位で印刷ができなかった場合（１部印刷のみ許可）</summary> 
            PrintSubsetStapleAndTabPaperWithOneCopiesError = 99,
        }
    }
}
