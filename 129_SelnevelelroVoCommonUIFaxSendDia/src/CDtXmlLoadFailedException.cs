/*
 * An XML load failure raised by the fax destination code, always tagged with the module id of
 * CDtFaxDestinationManager. NewInstance converts any CDtBaseXmlLoadException into this type and
 * keeps its message, inner exception and return code, so callers can catch one type. When the
 * argument is null it builds an "Unknown Error" exception that has no inner exception or return
 * code.
 */
using System;

using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// XML読み込み失敗例外
    /// </summary>
    [CLSCompliant(false)]
    [Serializable]
    public class CDtXmlLoadFailedException : CDtBaseXmlLoadException
    {
        #region //////// - Constructors - ////////
        /// <summary>
        /// CDtXmlLoadFailedException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_innerException">発生原因の例外</param>
        /// <param name="i_returnCode">戻り値</param>
        public CDtXmlLoadFailedException(string i_message, Exception i_innerException, Int32 i_returnCode)
            : base(i_message, i_innerException, CDtFaxDestinationManager.s_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// CDtXmlLoadFailedException クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_moduleId">モジュールID</param>
        public CDtXmlLoadFailedException(string i_message, string i_moduleId)
            : base(i_message, i_moduleId)
        {
        }
        #endregion

        #region //////// - Public Methods - ////////

        /// <summary>
        /// CDtXmlLoadExceptionから新しいインスタンスを生成します
        /// </summary>
        /// <param name="ex">xml読み込み例外</param>
        /// <returns>新しい CDtXmlLoadFailedException のインスタンス</returns>
        public static CDtXmlLoadFailedException NewInstance(CDtBaseXmlLoadException ex)
        {
            if (ex != null)
            {
                // The module id of the source exception is not copied; the first constructor
                // always uses the manager's id.
                return new CDtXmlLoadFailedException(ex.Message, ex.InnerException, ex._ReturnCode);
            }
            else
            {
                // Uses the constructor without a return code, so whatever default the base class
                // gives applies.
                return new CDtXmlLoadFailedException("Unknown Error", CDtFaxDestinationManager.s_moduleId);
            }
        }
        #endregion
    }

}
