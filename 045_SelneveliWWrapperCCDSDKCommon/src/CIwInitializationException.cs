namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    using Selnevel.iW.Common.Exception;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    ///--------------------------------------------------------------------
    /// <summary>
    ///   CCDSDK.DLLの初期化エラーを管理するクラス。
    /// </summary>
    /// <remarks>
    ///   CCDSDK.DLLの初期化に失敗すればスローされる例外クラスである。
    /// </remarks>
    /// <threadsafety static="has_instance" instance="yes"/>
    ///-------------------------------------------------------------------
    [Serializable]
    public class CIwInitializationException : CIwException
    {
        #region 定数

        /// <summary>
        ///   例外メッセージを設定する
        /// </summary>
        private const string MESSAGE = "CCDSDKのDLLロードに失敗しました";

        #endregion 定数

        #region フィールド
        private uint _errorCode;
        #endregion フィールド

        #region プロパティ
        /// <summary>
        /// 例外の原因となった、CCDSDKから返却されるエラーコードを取得する。
        /// </summary>
        /// <remarks>
        /// CCDSDKのロードに失敗した場合、ここで査定されたエラーコードを参照できる。<br/>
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
                // The base return code is an int, so a toolkit code above int.MaxValue is stored
                // there as a negative number in an unchecked context. For example, 4294967295
                // becomes -1, while ErrorCode itself still returns 4294967295. The uint
                // constructor ends up with the raw toolkit code in the base return code, whereas
                // the other constructors pass InitializeError (1).
                _returnCode = (int)value;
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        ///   クラスのインスタンスを初期化する その1
        /// </summary>
        /// <remarks> ラップするInner Exceptionを指定<br/>
        /// </remarks>
        /// <param name="i_message">エラーメッセージ</param>
        /// <param name="i_ex"> ラップするInner Exception</param>
        /// <returns>
        ///   本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwInitializationException"/>
        public CIwInitializationException(string i_message, Exception i_ex)
          : base(i_message, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.InitializeError)
        {
        }

        /// <summary>
        ///  クラスのインスタンスを初期化する その2
        /// </summary>
        /// <remarks>エラーメッセージを指定<br/>
        /// </remarks>
        /// <param name="i_message">エラーメッセージ</param>
        /// <returns>
        ///   本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwInitializationException"/>
        public CIwInitializationException(string i_message)
          : base(i_message, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.InitializeError)
        {
        }

        /// <summary>
        ///  クラスのインスタンスを初期化する その3
        /// </summary>
        /// <remarks>
        ///   ラップするInner Exceptionを指定<br/>
        /// </remarks>
        /// <param name="i_ex">ラップするInner Exception</param>
        /// <returns>
        ///   本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwInitializationException"/>
        public CIwInitializationException(Exception i_ex)
          : base(MESSAGE, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.InitializeError)
        {
        }

        /// <summary>
        ///  クラスのインスタンスを初期化する その4
        /// </summary>
        /// <remarks>
        ///   エラーコードを指定<br/>
        /// </remarks>
        /// <param name="i_errorCode">エラーコード</param>
        /// <returns>
        ///  本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwInitializationException"/>
        public CIwInitializationException(uint i_errorCode) : base(MESSAGE, CDtDefines.MODULE_ID)
        {
            // 1 エラーコードを保持する
            ErrorCode = i_errorCode;
        }

        /// <summary>
        /// クラスのインスタンスを初期化する　その5
        /// </summary>
        /// <remarks>
        /// 何も指定しない<br/>
        /// </remarks>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwInitializationException"/>
        public CIwInitializationException()
          : base(MESSAGE, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.InitializeError)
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
            // A null info throws ArgumentNullException before anything is written, so no partial
            // record is produced.
            if (info != null)
            {
                // Base data goes first, then _errorCode is added as a uint under the key
                // "_errorCode". A reader must use the same key and type.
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
        /// このオブジェクトの情報を文字列に変換するメソッド。
        /// </summary>
        /// <remarks>
        /// 戻り値:string
        /// </remarks>
        /// <returns>
        /// [string]ベースのToString()＋エラーコード
        /// </returns>
        public override string ToString()
        {
            // Uses the current culture. ErrorCode is printed as a plain unsigned number, 0 when it
            // was never set.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ErrorCode: {1}", base.ToString(),ErrorCode);
        }
        #endregion
    }
}
