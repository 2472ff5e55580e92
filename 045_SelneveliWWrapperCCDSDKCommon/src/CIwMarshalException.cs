namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    using Selnevel.iW.Common.Exception;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Globalization;

    ///------------------------------------------------------
    /// <summary>
    ///   マネージとアンマネージ間の変換エラーを管理するクラス。
    /// </summary>
    /// <remarks>
    ///   .NETアプリ（マネージ）とC言語のDLL（アンマネージ）間の変換に失敗時スローする例外クラス。
    /// </remarks>
    /// <threadsafety static="has_instance" instance="yes"/>
    ///-------------------------------------------------------
    [Serializable]
    public class CIwMarshalException : CIwException
    {
        #region 定数

        /// <summary>
        /// 例外メッセージを設定する
        /// </summary>
        private const string MESSAGE = "マネージ-アンマネージの相互変換に失敗しました";

        #endregion 定数

        #region メソッド

        /// <summary>
        ///   クラスのインスタンスを初期化する その0<br/>
        /// </summary>
        /// <remarks>
        ///   ラップするInner Exceptionを指定<br/>
        /// </remarks>
        /// <param name="i_message"> エラーメッセージ </param>
        /// <param name="i_ex"> Innerになる例外 </param>
        /// <returns>
        ///   本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwMarshalException"/>
        public CIwMarshalException(string i_message, Exception i_ex)
          : base(i_message, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.MarshalError)
        {
        }

        /// <summary>
        ///   クラスのインスタンスを初期化する その1<br/>
        /// </summary>
        /// <remarks>
        ///   エラーメッセージを指定<br/>
        /// </remarks>
        /// <param name="i_message"> エラーメッセージ </param>
        /// <returns>
        ///   本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwMarshalException"/>
        public CIwMarshalException(string i_message)
          : base(i_message, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.MarshalError)
        {
        }

        /// <summary>
        ///   クラスのインスタンスを初期化する その2<br/>
        /// </summary>
        /// <remarks>
        ///   ラップするInner Exceptionを指定<br/>
        /// </remarks>
        /// <param name="i_ex"> Innerになる例外 </param>
        /// <returns>
        ///   本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwMarshalException"/>
        public CIwMarshalException(Exception i_ex)
          : base(MESSAGE, i_ex, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.MarshalError)
        {
        }

        /// <summary>
        ///   クラスのインスタンスを初期化する その3<br/>
        /// </summary>
        /// <returns>
        ///   本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwMarshalException"/>
        public CIwMarshalException()
          : base(MESSAGE, CDtDefines.MODULE_ID, (int)CDtDefines.IwErrorCode.MarshalError)
        {
        }

        /// <summary>
        ///   このクラスのオブジェクトの情報を文字列に変換する。
        /// </summary>
        /// <remarks>
        ///   戻り値：string型
        /// </remarks>
        /// <returns>
        ///   ベースのToString()を返却。
        /// </returns>
        /// <seealso cref="CIwMarshalException.ToString"/>
        public override string ToString()
        {
            // Every constructor passes MarshalError (4) as the return code, and this class keeps
            // no fields of its own. That is why there is no GetObjectData override, and why the
            // text is just the base text behind a "Base:" prefix, formatted with the current
            // culture.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
        #endregion メソッド
    }
}
