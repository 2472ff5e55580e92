#region using

using System;
using System.Resources;

using System.Runtime.Serialization;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;

#endregion


namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// CPDFLのAPIとの通信で発生した例外を処理するクラス
    /// </summary>
    [Serializable()]
    public class CIwAPIException : CIwException
    {
        #region Private Member

        private static CIwLogger s_logger =
                CIwLogManager.GetLogger("PCM");

        /// <summary>
        /// Default text for the constructors that take no message of their own.
        /// </summary>
        private const string MESSAGE = "CPDFLのAPIがエラーを返却しました";

        /// <summary>ErrorCodeをプレーン変数で受け取っておく。</summary>
        private IwErrorCode _errorCode;

        #endregion
        #region Constructor

        /// <br>Note		: 引数あるコンストラクタ</br>
        public CIwAPIException(
            string i_message,
            System.Exception i_exception)
            : base(
                i_message,
                i_exception,
                "PDM",
                -3)
        {
        }

        /// <br>Note		: 引数あるコンストラクタ</br>
        public CIwAPIException(string i_message)
            : base(
                i_message,
                "PDM",
                -3)
        {
        }

        /// <summary>
        /// Exception for an error the CPDFL engine returned, without a detailed error code.
        /// </summary>
        /// <param name="i_errorCode">The engine's error code.</param>
        public CIwAPIException(IwErrorCode i_errorCode)
            : this(i_errorCode, 0)
        {
        }

        /// <summary>
        /// Exception for an error the CPDFL engine returned: its error code and detailed error code.
        /// </summary>
        /// <param name="i_errorCode">The engine's error code.</param>
        /// <param name="i_detailedErrorCode">The engine's detailed error code.</param>
        public CIwAPIException(IwErrorCode i_errorCode, uint i_detailedErrorCode)
            : base(
                MESSAGE + " (" + i_errorCode + ", " + i_detailedErrorCode + ")",
                "PDM")
        {
            // The code is set through the property, so the shared return code follows it.
            this.ErrorCode = i_errorCode;
        }

        /// <br>Note		: 引数あるコンストラクタ</br>
        public CIwAPIException(System.Exception i_exception)
            : base(
                MESSAGE,
                i_exception,
                "PDM",
                -3)
        {
        }

        /// <br>Note		: 引数なしコンストラクタ</br>
        public CIwAPIException()
            : base(
                MESSAGE,
                "PDM",
                -3)
        {
        }

        /// <br>Note		: シリアル化データから復元するコンストラクタ</br>
        protected CIwAPIException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
            _errorCode = (IwErrorCode)info.GetValue("_errorCode", typeof(IwErrorCode));
        }

        /// <br>Note		: ISerializable実装のGetObjectDataメソッド(オーバーライド)</br>
        /// 
        /// <Param name="info">SerializationInfoオブジェクト</Param>
        /// <Param name="context">StreamingContextオブジェクト</Param>
        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            System.Exception ex = null;
            ArgumentNullException exArgNull = null;

            try
            {
                if (null != info)
                {
                    // Base exception data is written first, then this class's own field under the
                    // key "_errorCode"; renaming that key changes the serialized form.
                    base.GetObjectData(info, context);

                    // 独自
                    info.AddValue("_errorCode", _errorCode);
                }
                else
                {
                    // A null info is rejected with an ArgumentNullException naming the parameter
                    // instead of being passed to the base.
                    exArgNull = new ArgumentNullException("info");
                    throw exArgNull;
                }
            }
            catch (System.Exception e)
            {
                ex = e;
                throw ex;
            }
        }

        /// <br>Note		: オブジェクトの文字列表現を返却します。</br>
        /// 
        /// <returns>このオブジェクトの文字列表現</returns>
        public override string ToString()
        {
            // The result is the base text followed by the error code, formatted with the current
            // culture.
            string returnString = string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0} " +
                " ErrorCode: {1}",
                base.ToString(),
                this._errorCode);

            return returnString;
        }

        #endregion


        #region Public Properties

        /// <summary>ErrorCodeを取得・設定する。</summary>
        public IwErrorCode ErrorCode
        {
            get { return this._errorCode; }
            set
            {
                // Assign only through this setter so the shared return code stays equal to the
                // numeric error code; until set, _errorCode keeps its default.
                this._errorCode = value;
                // Exception共通クラスのReturnCodeを設定する。
                this._returnCode = (int)value;
            }
        }
        #endregion
    }
}
