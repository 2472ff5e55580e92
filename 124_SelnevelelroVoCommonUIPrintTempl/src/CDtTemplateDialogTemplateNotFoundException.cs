/*
 * Signals an unregistered print template settings ID: the constructor gives CIwException an empty
 * message, module ID "PTD" and the fixed code 10002.
 */
namespace Selnevel.elroVo.CommonUI.PrintTemplateDialog
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Selnevel.iW.Common.Exception;

    /// <summary>
    /// 印刷設定書式設定Dialog：未登録の印刷設定書式設定IDの場合のエラー
    /// </summary>
    /// <remarks>
    /// 10xx0(初期化処理：1xx00 , Dialog表示：2xx00, 内容チェック：3xx00, ヘルプ：8xx00, システム共通及び致命的なエラー：9xx00)
    /// </remarks>
    [SuppressMessage("Microsoft.Design", "CA1032:CLSCompliant属性をアセンブリに適用します")]
    [Serializable()]
    [CLSCompliant(false)]
    public class CDtTemplateDialogTemplateNotFoundException : CIwException
    {

        #region " コンストラクタ "

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtTemplateDialogTemplateNotFoundException() :
            base("", "PTD", 10002)
        {
            // The inherited _returnCode repeats the 10002 passed to the base constructor.
            _returnCode = 10002;
        }

        #endregion
    }
}
