namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    using Selnevel.iW.Common.Exception;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    ///------------------------------------------------
    /// <summary>
    ///   CCDSDK.DLLの解放エラーを管理するクラス。
    /// </summary>
    /// <remarks>
    ///   CCDSDK.DLLの解放に失敗すればスローされる例外クラスである。
    /// </remarks>
    /// <threadsafety static="has_instance" instance="yes"/>
    ///------------------------------------------------
    [Serializable]
    public class CIwTerminationException : CIwException
    {
        #region 定数

        /// <summary>
        /// 例外メッセージを設定する
        /// </summary>
        private const string MESSAGE = "CCDSDKのDLL解放に失敗しました";

        #endregion

        #region フィールド
        private uint _errorCode;
        #endregion
        #region プロパティ
        /// <summary>
        /// 例外の原因となった、CCDSDKから返却されるエラーコードを取得する。
        /// </summary>
        /// <remarks>
        /// CCDSDKの解放に失敗した場合、ここで査定されたエラーコードを参照できる。<br/>
        ///<br/>
        /// |エラーコード|意味|
        /// |:----|:----|
        /// |CCD_IO_OK|正常終了(CCD_OKと等しい値)|
        /// |CCD_IO_ERR_UNSUPPORT|CCDがサポートしていない画像ファイル全般に共通なエラーが発生した|
        /// |CCD_IO_ERR_NO_MEMORY|CCDの処理中にメモリ不足になった(CCD_ERR_NOMEMORYと等しい値)|
        /// |CCD_IO_ERR_ATTACH_TWAIN|TWAINの初期化エラーです。RICOH_TWAINと干渉した時に起こります。RICOH_TWAINと同時使用不可です。アンインストールしてください。|
        /// |CCD_WR_ERR_FIND_MODULE|CCDの処理中にモジュールが見つからなかった(CCD_ERR_FIND_MODULEと等しい値)|
        /// |CCD_CPX_ERR_LICENSE|CCD製品のライセンスが認められない(CCD_ERR_LICENSEと等しい値)   |
        /// |CCD_CPX_ERR_API_ACCESS|DLLが正しく無い可能性があります。エラーメッセージ付きでDLLを更新してください。|
        /// |CCD_WR_ERR_CPX_INIT|PFDDW_ICC.DLLの解凍に失敗しました。LiScan版Zip-Noneを実行しているPCにインストールを行ってください。|
        /// </remarks>
        public uint ErrorCode
        {
            // Returns the raw toolkit code. It is set only by the uint constructor; every other
            // constructor leaves it at 0.
            get
            {
                return _errorCode;
            }

            set
            {
                _errorCode = value;
                // The base return code is an int. In an unchecked context a toolkit code above
                // int.MaxValue arrives there negative; for example, 4294967295 is stored as -1,
                // while ErrorCode keeps the unsigned value. The uint constructor stores the
                // toolkit's code there, whereas the other constructors pass TerminateError (2).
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
        /// <param name="i_message">
        /// エラーメッセージ
        /// </param>
        /// <param name="i_ex">
        /// ラップするInnerException
        /// </param>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwTerminationException"/>
        public CIwTerminationException(string i_message, Exception i_ex)
          : base(i_message, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.TerminateError)
        {
        }

        /// <summary>
        /// クラスのインスタンスを初期化する　その2
        /// </summary>
        /// <remarks>
        /// メッセージは指定させる<br/>
        /// </remarks>
        /// <param name="i_message">
        /// エラーメッセージ
        /// </param>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwTerminationException"/>
        public CIwTerminationException(string i_message)
          : base(i_message, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.TerminateError)
        {
        }

        /// <summary>
        /// クラスのインスタンスを初期化する　その3
        /// </summary>
        /// <remarks>
        /// ラップするInnerExceptionを指定<br/>
        /// </remarks>
        /// <param name="i_ex">
        /// ラップするInnerException
        /// </param>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwTerminationException"/>
        public CIwTerminationException(Exception i_ex)
          : base(MESSAGE, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.TerminateError)
        {
        }

        /// <summary>
        /// クラスのインスタンスを初期化する　その4
        /// </summary>
        /// <param name="i_errorCode">
        /// エラーコード
        /// </param>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwTerminationException"/>
        public CIwTerminationException(uint i_errorCode) : base(MESSAGE, CDtDefines.MODULE_ID)
        {
            // 1 エラーコードを保持する
            ErrorCode = i_errorCode;
        }

        /// <summary>
        /// クラスのインスタンスを初期化する　その5
        /// </summary>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwTerminationException"/>
        public CIwTerminationException()
          : base(MESSAGE, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.TerminateError)
        {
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
        [SecurityPermission(SecurityAction.LinkDemand, Flags =SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null info throws ArgumentNullException before any value is added to the
            // serialization data.
            if (info != null)
            {
                // The base state is serialized first, then _errorCode as a uint under
                // "_errorCode". Changing that key changes the serialized form.
                base.GetObjectData(info, context);

                // 1.指定されたシリアル化情報のうち，シリアル化データに追加するメンバを設定する。
                info.AddValue("_errorCode", _errorCode);
            }
            else
            {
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
            // Uses the current culture. A code that was never set prints as 0.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ErrorCode: {1}", base.ToString(), ErrorCode);
        }
        #endregion
    }
}
