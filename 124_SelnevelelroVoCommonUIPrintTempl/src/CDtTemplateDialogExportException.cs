/*
 * Signals a failed data step while exporting print template settings. Unlike the fixed-code dialog
 * exceptions beside it, it takes the debug message, module ID and error code from the caller and
 * forwards all three to CIwException.
 */
namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{

    using System;
    using System.Diagnostics.CodeAnalysis;

    using Selnevel.iW.Common.Exception;

    /// <summary>
    /// 印刷設定書式設定Dialogエクスポート：データ処理に失敗した場合のエラー
    /// </summary>
    /// <remarks>
    /// 10xx0(初期化処理：1xx00 , Dialog表示：2xx00, 内容チェック：3xx00, ヘルプ：8xx00, システム共通及び致命的なエラー：9xx00)
    /// </remarks>
    [SuppressMessage("Microsoft.Design", "CA1032:CLSCompliant属性をアセンブリに適用します")]
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtTemplateDialogExportException : CIwException
    {

        #region " コンストラクタ "

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_massage">言語依存箇所を設定していないデバック用メッセージ</param>
        /// <param name="i_moduleID">iWBindexの通信ID(iWBind.iWAccountで定義）</param>
        /// <param name="i_errorCode">エラーコード(iWCommonDefineで定義されている）エラー処理識別値（上位1桁）理由（モジュール）識別値（上位2,3桁）アプリケーションNO（上位4,5桁）エラーコード（下位3桁）</param>
        public CDtTemplateDialogExportException(string i_massage, string i_moduleID, int i_errorCode) :
            base(i_massage, i_moduleID, i_errorCode)
        {
            // The inherited return code mirrors whatever code the caller passed.
            // CDtTemplateExportExecutor raises this with "PTD" and 10012 when copying a template
            // to the work folder fails.
            _returnCode = i_errorCode;
        }

        #endregion

    }
}
