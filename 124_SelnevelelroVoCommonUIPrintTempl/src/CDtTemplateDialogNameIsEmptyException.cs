/*
 * Signals that a template name was empty. It is internal and has no CLSCompliant attribute, and it
 * passes an empty message, "PTD" and code 10006 to CIwException.
 */
namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{

    using System;
    using System.Diagnostics.CodeAnalysis;

    using Selnevel.iW.Common.Exception;
    /// <summary>
    /// 印刷設定書式設定Dialog：書式名が空文字であったの場合のエラー
    /// </summary>
    /// <remarks>
    /// 10xx0(初期化処理：1xx00 , Dialog表示：2xx00, 内容チェック：3xx00, ヘルプ：8xx00, システム共通及び致命的なエラー：9xx00)
    /// </remarks>
    [SuppressMessage("Microsoft.Design", "CA1032:CLSCompliant属性をアセンブリに適用します")]
    [Serializable()]
    internal class CDtTemplateDialogNameIsEmptyException : CIwException
    {

        #region " コンストラクタ "

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtTemplateDialogNameIsEmptyException() :
            base("", "PTD", 10006)
        {
            // The inherited return code is kept equal to the 10006 passed to the base.
            _returnCode = 10006;
        }

        #endregion
    }
}
