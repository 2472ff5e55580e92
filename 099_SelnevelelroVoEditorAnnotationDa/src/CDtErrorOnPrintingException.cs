using System;
using System.Globalization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// 印刷機構による例外
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtErrorOnPrintingException : CIwException
    {
        /// <summary>
        /// エラーオブジェクトの初期化を行うコンストラクタです。
        /// </summary>
        public CDtErrorOnPrintingException()
        {
            // Every constructor sets the same GeneralError code; Convert.ToInt32 yields the enum's
            // underlying number. This overload passes no module ID to the base.
            this._returnCode = Convert.ToInt32(DtAddRenderingErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// エラーオブジェクトの初期化を行うコンストラクタです。
        /// </summary>
        /// <param name="i_message">作成中の例外の原因を説明するメッセージ (null 可)</param>
        public CDtErrorOnPrintingException(string i_message)
            : base(i_message, CDtDefines.MODULE_ID)
        {
            // The message and MODULE_ID go to the base; only the return code is set here.
            this._returnCode = Convert.ToInt32(DtAddRenderingErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// エラーオブジェクトの初期化を行うコンストラクタです。
        /// </summary>
        /// <param name="i_message">作成中の例外の原因を説明するメッセージ (null 可)</param>
        /// <param name="i_ex">
        /// 現在の例外の原因である例外参照。 内部例外が含まれていない場合は null 参照 (Visual Basic では Nothing)
        /// </param>
        public CDtErrorOnPrintingException(string i_message, Exception i_ex)
            : base(i_message, i_ex, CDtDefines.MODULE_ID)
        {
            this._returnCode = Convert.ToInt32(DtAddRenderingErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// プロパティ値をログ出力する際の文字列に変換して返す
        /// </summary>
        /// <returns>Log出力時に出力する文字列</returns>
        public override string ToString()
        {
            // Prefixes the base text with "Base: ". The culture argument affects nothing, since
            // only a string is inserted.
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0}", base.ToString());
        }
    }// クラス終了
}
