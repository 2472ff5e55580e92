using System;
using System.Security.Permissions;
using Selnevel.iW.Common.Exception;

namespace Selnevel.iW.FaxSendLog.IReader.Exception
{
    /// <summary>
    /// <para>FAX送受信履歴テーブル読み込み機能で発生する例外クラス。</para>
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CIwSendLogReaderException : CIwException
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CIwSendLogReaderException()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">発生した例外を説明する</param>
        public CIwSendLogReaderException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">発生した例外を説明する</param>
        /// <param name="innerException">例外の原因についての情報を提供する</param>
        public CIwSendLogReaderException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">発生した例外を説明する</param>
        /// <param name="i_moduleId">例外が発生したモジュールのID</param>
        public CIwSendLogReaderException(string message, string i_moduleId)
            : base(message, i_moduleId)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">発生した例外を説明する</param>
        /// <param name="innerException">例外の原因についての情報を提供する</param>
        /// <param name="i_moduleId">例外が発生したモジュールのID</param>
        public CIwSendLogReaderException(string message, System.Exception innerException, string i_moduleId)
            : base(message, innerException, i_moduleId)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">発生した例外を説明する</param>
        /// <param name="i_moduleId">例外が発生したモジュールのID</param>
        /// <param name="i_returnCode">Exception発生時の戻り値</param>
        public CIwSendLogReaderException(string message, string i_moduleId, int i_returnCode)
            : base(message, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">発生した例外を説明する</param>
        /// <param name="innerException">例外の原因についての情報を提供する</param>
        /// <param name="i_moduleId">例外が発生したモジュールのID</param>
        /// <param name="i_returnCode">Exception発生時の戻り値</param>
        public CIwSendLogReaderException(string message, System.Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }
}
