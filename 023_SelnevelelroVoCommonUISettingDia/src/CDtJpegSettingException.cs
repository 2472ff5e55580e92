/*
 * Exception type for the print and JPEG setting dialogs, built on CIwException. Every constructor
 * forwards its arguments to the matching base constructor and then sets the inherited _returnCode
 * to DtSettingDialogErrorCode.GeneralError. ToString adds a "Base: " prefix to the base text.
 */
namespace Selnevel.elroVo.CommonUI.SettingDialog {
    using System;
    using System.Globalization;
    using Selnevel.iW.Common.Exception;

    /// <summary>
    /// 印刷設定ダイアログ、Jpeg設定ダイアログで利用する例外クラス.
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtJpegSettingException : CIwException {
        /// <summary>構築子</summary>
        public CDtJpegSettingException()
            : base() {

            // Convert.ToInt32 on the enum yields its underlying integer value.
            _returnCode = Convert.ToInt32(DtSettingDialogErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }

        /// <summary>構築子</summary>
        /// <param name="message">文字列形式で格納されているメッセージ</param>
        public CDtJpegSettingException(string message)
            : base(message) {

            _returnCode = Convert.ToInt32(DtSettingDialogErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }

        /// <summary>構築子</summary>
        /// <param name="message">文字列形式で格納されているメッセージ</param>
        /// <param name="innerException">内部で発生した例外</param>
        public CDtJpegSettingException(string message, Exception innerException)
            : base(message, innerException) {

            _returnCode = Convert.ToInt32(DtSettingDialogErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }

        /// <summary>構築子</summary>
        /// <param name="message">文字列形式で格納されているメッセージ</param>
        /// <param name="moduleId">処理中にエラーが発生した要素ID</param>
        /// <param name="returnCode">発生したエラーに対する戻り値</param>
        public CDtJpegSettingException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode) {

            // This runs after the base constructor, so the returnCode argument passed to base is
            // replaced by GeneralError in the stored field.
            _returnCode = Convert.ToInt32(DtSettingDialogErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }
        /// <summary>構築子</summary>
        /// <param name="message">文字列形式で格納されているメッセージ</param>
        /// <param name="innerException">内部で発生した例外</param>
        /// <param name="i_moduleId">処理中にエラーが発生した要素ID</param>
        /// <param name="i_returnCode">発生したエラーに対する戻り値</param>
        public CDtJpegSettingException(string message, Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode) {

            // As above, i_returnCode is forwarded to base, but _returnCode ends up as
            // GeneralError.
            _returnCode = Convert.ToInt32(DtSettingDialogErrorCode.GeneralError, CultureInfo.InvariantCulture);
        }

        /// <summary>現在の例外の概要を表示します。</summary>
        /// <returns>概要の文字列形式</returns>
        public override string ToString() {
            // CurrentCulture affects only the formatting call; the base text is inserted
            // unchanged.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
