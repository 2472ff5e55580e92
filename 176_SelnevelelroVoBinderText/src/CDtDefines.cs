/*
 * Holds the module identifier, the error codes and the single logger that the classes of this
 * module share. The logger is created from MODULE_ID in the static initializer.
 * CDtNotAlignWidthException passes MODULE_ID and a DtErrorCode value to its base class.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Text
{
    /// <summary>
    /// モジュール情報の定数宣言を行います
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Dt", Justification = "~CDt")]
    internal static class CDtDefines
    {
        /// <summary>
        /// Values start at 1, so NotAlignWidthError is 2; CDtNotAlignWidthException casts it to int
        /// for its base constructor.
        /// </summary>
        public enum DtErrorCode : int
        {
            /// <summary>
            /// フォントが一致しない
            /// </summary>
            InvalidFontError = 1,

            /// <summary>
            /// 指定した横幅に合わない時
            /// </summary>
            NotAlignWidthError,
        }

        /// <summary>
        /// 識別子
        /// </summary>
        public const string MODULE_ID = "BTX";

        /// <summary>
        /// Loggerクラスのインスタンス
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "変更不要")]
        public static readonly CIwLogger LOGGER = CIwLogManager.GetLogger(MODULE_ID);
    }
}
