using Selnevel.iW.Common.Exception;
using System;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// CDtFeederArgumentExceptionクラスです．<br/>
    /// </summary>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtFeederArgumentException : CIwException
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFeederArgumentException()
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        public CDtFeederArgumentException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">送出元となったオブジェクト</param>
        public CDtFeederArgumentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="moduleId">エラーが起きたモジュール名</param>
        /// <param name="returnCode">リターンコード</param>
        public CDtFeederArgumentException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラーメッセージ</param>
        /// <param name="innerException">送出元となったオブジェクト</param>
        /// <param name="i_moduleId">エラーが起きたモジュール名</param>
        /// <param name="i_returnCode">リターンコード</param>
        public CDtFeederArgumentException(string message, Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }
}
