namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    using Selnevel.iW.Common.Exception;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    ///----------------------------------------------------------------
    /// <summary>
    ///   CCDSDK.DLLからの例外を管理するクラス。
    /// </summary>
    /// <remarks>
    ///   CCDSDK.dllからの例外を通知するためのクラス。<br/>
    ///   CCDSDK側のAPIがエラー時にこのエラーがスローされる。<br/>
    ///   このエラーは、大きく以下に分類される。<br/>
    ///   <br/>
    ///   - ColIwCddOpenDocumentpEx()内でスローされるエラー<br/>
    ///   - 以外の関数でスローされるエラー
    /// </remarks>
    /// <threadsafety static="has_instance" instance="yes"/>
    ///----------------------------------------------------------------
    [Serializable]
    public class CIwAPIException : CIwException
    {
        #region 定数

        /// <summary>
        /// 例外メッセージを設定する。
        /// </summary>
        private const string MESSAGE = "CCDSDKのAPIがエラーを返却しました";

        #endregion

        #region フィールド

        /// <summary>
        /// [CIwCddOpenDocumentpEx()]時のエラー時の戻り値を格納するフィールド。
        /// </summary>
        private IwReturnCode _errorCode;
        #endregion

        #region プロパティ

        /// <summary>
        /// CIwCddOpenDocumentpEx()時のエラー時の戻り値を取得する。
        /// </summary>
        /// <remarks>
        /// - ColIwCddOpenDocumentpEx()でエラーがスローされた場合、ここで査定されたエラーコードを参照できる。<br/>
        /// - 通常、戻り値は0である。<br/>
        ///<br/>
        /// 以下に例外一覧を示す。詳細はhandlはCIwCddOpenDocumentpEx()関数参照。<br/>
        ///
        /// |例外一覧|
        /// |:----|
        /// |CIW_CDS_OPENDOC_E_ALREADY|
        /// |CIW_CDS_OPENDOC_E_NOTSUP|
        /// |CIW_CDS_OPENDOC_E_VERIFY|
        /// |CIW_CDS_OPENDOC_E_ARGUMENT|
        /// |CIW_CDS_OPENDOC_E_NOMEMORY|
        /// |CIW_CDS_OPENDOC_E_PRIVILEGE|
        /// </remarks>
        public IwReturnCode ErrorCode
        {
            // Returns the stored toolkit return code. It keeps its default value unless one of the
            // two constructors taking an IwReturnCode has set it.
            get
            {
                return _errorCode;
            }

            set
            {
                _errorCode = value;
                // The code is also copied into the base return code. The constructors taking an
                // IwReturnCode therefore report the toolkit's own value there, while the other
                // constructors report CcdSdkError (3). Keep both assignments together so ErrorCode
                // and the base return code always agree.
                _returnCode = (int)value;
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// クラスのインスタンスを初期化する　その1
        /// </summary>
        /// <remarks>
        /// ラップするInnerExceptionを指定<br/>
        /// </remarks>
        /// <param name="i_errorCode">
        /// CIwCddOpenDocumentpEx()時のエラー時の戻り値
        /// </param>
        /// <param name="i_ex">
        ///   ラップするInnerException
        /// </param>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="ErrorCode"/>
        public CIwAPIException(IwReturnCode i_errorCode, Exception i_ex) : base(MESSAGE, i_ex, CDtDefines.MODULE_ID)
        {
            // 1 ラッパーした例外＋エラーコードを保持する
            ErrorCode = i_errorCode;
        }

        /// <summary>
        /// クラスのインスタンスを初期化する　その2
        /// </summary>
        /// <remarks>
        /// メッセージとInnerExceptionを指定<br/>
        /// </remarks>
        /// <param name="i_message">
        /// 例外メッセージ
        /// </param>
        /// <param name="i_ex">
        /// Tのベースの例外
        /// </param>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwAPIException"/>
        public CIwAPIException(string i_message, Exception i_ex)
          : base(i_message, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.CcdSdkError)
        {
        }

        /// <summary>
        /// クラスのインスタンスを初期化する　その3
        /// </summary>
        /// <remarks>
        /// エラーメッセージを指定<br/>
        /// </remarks>
        /// <param name="i_message">
        ///   例外メッセージ
        /// </param>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwAPIException"/>
        public CIwAPIException(string i_message)
          : base(i_message, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.CcdSdkError)
        {
        }

        /// <summary>
        /// クラスのインスタンスを初期化する　その4
        /// </summary>
        /// <remarks>
        /// InnerExceptionを指定<br/>
        /// </remarks>
        /// <param name="i_ex">
        /// ラップするInnerException
        /// </param>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwAPIException"/>
        public CIwAPIException(Exception i_ex)
            : base(MESSAGE, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.CcdSdkError)
        {
        }

        /// <summary>
        /// クラスのインスタンスを初期化する　その5
        /// </summary>
        /// <remarks>
        /// エラーコードを指定<br/>
        /// </remarks>
        /// <param name="i_errorCode">
        /// CIwCddOpenDocumentpEx()時のエラー時の戻り値
        /// </param>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="ErrorCode"/>
        public CIwAPIException(IwReturnCode i_errorCode) : base(MESSAGE, CDtDefines.MODULE_ID)
        {
            // 1 エラーコードを保持する
            ErrorCode = i_errorCode;
        }

        /// <summary>
        /// クラスのインスタンスを初期化する　その6
        /// </summary>
        /// <remarks>
        /// 何も指定しない<br/>
        /// </remarks>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwAPIException"/>
        public CIwAPIException()
          : base(MESSAGE, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.CcdSdkError)
        {
        }

        /// <summary>
        /// シリアル化されたデータからクラスのインスタンスを初期化する。
        /// </summary>
        /// <param name="info">
        /// [SerializationInfo] シリアル化されたオブジェクトデータ。
        /// </param>
        /// <param name="context">
        /// [StreamingContext]  このシリアル化ストリームのソースと宛先。
        /// </param>
        protected CIwAPIException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
            _errorCode = (IwReturnCode)info.GetValue("_errorCode", typeof(IwReturnCode));
        }

        /// <summary>
        /// シリアライズ化するためのメソッド。
        /// </summary>
        /// <param name="info">
        /// [SerializationInfo] シリアル化するオブジェクトデータ。
        /// </param>
        /// <param name="context">
        /// [StreamingContext]  このシリアル化ストリームのソースと宛先。
        /// </param>
        /// <returns>
        /// 戻り値は本メソッドなし。
        /// </returns>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags =SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null info throws ArgumentNullException before anything is written, so no partial
            // record is produced.
            if (info != null)
            {
                // Base data is written first, then _errorCode is added under the key "_errorCode".
                // Any code reading the data back must use that exact key, so renaming the string
                // changes the serialized form.
                base.GetObjectData(info, context);

                // 1.指定されたシリアル化情報のうち，シリアル化データに追加するメンバを設定する。
                info.AddValue("_errorCode", _errorCode);
            }
            else
            {
                // The parameter name passed here is the one the caller sees in the exception.
                throw new ArgumentNullException("info");
            }
        }

        /// <summary>
        /// このクラスのオブジェクトの情報を文字列に変換するメソッド。
        /// </summary>
        /// <remarks>
        /// 戻り値:string
        /// </remarks>
        /// <returns>
        /// [string]ベースのToString()＋エラーコード
        /// </returns>
        public override string ToString()
        {
            // Formatted with the current culture, so the numeric parts of the text can differ
            // between machines. ErrorCode is always shown, even when no constructor set it.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ErrorCode: {1}", base.ToString(), ErrorCode);
        }
        #endregion
    }
}
