/*
 * Signals that initializing the print template settings dialog failed: the constructor passes an
 * empty message, module ID "PTD" and the fixed code 10003 to CIwException.
 */
namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Selnevel.iW.Common.Exception;

    /// <summary>
    /// 印刷設定書式設定Dialog：Initialize処理に失敗した場合のエラー
    /// </summary>
    /// <remarks>
    /// 10xx0(初期化処理：1xx00 , Dialog表示：2xx00, 内容チェック：3xx00, ヘルプ：8xx00, システム共通及び致命的なエラー：9xx00)
    /// </remarks>
    [SuppressMessage("Microsoft.Design", "CA1032:CLSCompliant属性をアセンブリに適用します")]
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtTemplateDialogInitializeFailedException : CIwException
    {

        #region " コンストラクタ "

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtTemplateDialogInitializeFailedException() :
            base("", "PTD", 10003)
        {
            // The inherited _returnCode is set to the same 10003 that was given to the base
            // constructor.
            _returnCode = 10003;
        }

        #endregion
    }

}
