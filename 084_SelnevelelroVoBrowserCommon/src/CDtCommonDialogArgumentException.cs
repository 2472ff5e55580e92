using System;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 共通ダイアログことは設定ライブラリArgumentException型例外.
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtCommonDialogArgumentException : CIwException
    {
        /// <summary>
        /// CDtCommonDialogArgumentExceptionクラスのインスタンスを初期化する.
        /// </summary>
        public CDtCommonDialogArgumentException()
            : base()
        {
        }

        /// <summary>
        /// 指定したエラー メッセージを使用して、CDtCommonDialogArgumentExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        public CDtCommonDialogArgumentException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージと内部例外を使用して、CDtCommonDialogArgumentExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        /// <param name="innerException">現在の例外の発生原因となったスロー例外.</param>
        public CDtCommonDialogArgumentException(string message, global::System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージとモジュールID、エラーコードを使用して、
        /// CDtCommonDialogArgumentExceptionクラスの新しいインスタンスを初期化する。
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ。</param>
        /// <param name="moduleId">モジュールID。</param>
        /// <param name="returnCode">エラーコード。</param>
        public CDtCommonDialogArgumentException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージを使用して、CDtCommonDialogArgumentExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        /// <param name="innerException">現在の例外の発生原因となったスロー例外.</param>
        /// <param name="i_moduleId">モジュールID。</param>
        /// <param name="i_returnCode">エラーコード。</param>
        public CDtCommonDialogArgumentException(string message, global::System.Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }

    /// <summary>
    /// 共通ダイアログことは設定ライブラリBW生成失敗例外.
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtCommonDialogBWCreateFailedException : CIwException
    {
        /// <summary>
        /// CDtCommonDialogBWCreateFailedExceptionクラスのインスタンスを初期化する.
        /// </summary>
        public CDtCommonDialogBWCreateFailedException()
            : base()
        {
        }

        /// <summary>
        /// 指定したエラー メッセージを使用して、CDtCommonDialogBWCreateFailedExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        public CDtCommonDialogBWCreateFailedException(string message) : base(message)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージと内部例外を使用して、CDtCommonDialogBWCreateFailedExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        /// <param name="innerException">現在の例外の発生原因となったスロー例外.</param>
        public CDtCommonDialogBWCreateFailedException(string message, global::System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージとモジュールID、エラーコードを使用して、
        /// CDtCommonDialogBWCreateFailedExceptionクラスの新しいインスタンスを初期化する。
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ。</param>
        /// <param name="moduleId">モジュールID。</param>
        /// <param name="returnCode">エラーコード。</param>
        public CDtCommonDialogBWCreateFailedException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージを使用して、CDtCommonDialogBWCreateFailedExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        /// <param name="innerException">現在の例外の発生原因となったスロー例外.</param>
        /// <param name="i_moduleId">モジュールID。</param>
        /// <param name="i_returnCode">エラーコード。</param>
        public CDtCommonDialogBWCreateFailedException(string message, global::System.Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }

    /// <summary>
    /// 共通ダイアログことは設定ライブラリクローズ失敗例外.
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtCommonDialogCloseFailedException : CIwException
    {
        /// <summary>
        /// CDtCommonDialogCloseFailedExceptionクラスのインスタンスを初期化する.
        /// </summary>
        public CDtCommonDialogCloseFailedException()
            : base()
        {
        }

        /// <summary>
        /// 指定したエラー メッセージを使用して、CDtCommonDialogCloseFailedExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        public CDtCommonDialogCloseFailedException(string message) : base(message)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージと内部例外を使用して、CDtCommonDialogCloseFailedExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        /// <param name="innerException">現在の例外の発生原因となったスロー例外.</param>
        public CDtCommonDialogCloseFailedException(string message, global::System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージとモジュールID、エラーコードを使用して、
        /// CDtCommonDialogCloseFailedExceptionクラスの新しいインスタンスを初期化する。
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ。</param>
        /// <param name="moduleId">モジュールID。</param>
        /// <param name="returnCode">エラーコード。</param>
        public CDtCommonDialogCloseFailedException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージを使用して、CDtCommonDialogCloseFailedExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        /// <param name="innerException">現在の例外の発生原因となったスロー例外.</param>
        /// <param name="i_moduleId">モジュールID。</param>
        /// <param name="i_returnCode">エラーコード。</param>
        public CDtCommonDialogCloseFailedException(string message, global::System.Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }

    /// <summary>
    /// 共通ダイアログことは設定ライブラリインスタンス生成失敗例外.
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtCommonDialogInitializeFailedException : CIwException
    {
        /// <summary>
        /// CDtCommonDialogInitializeFailedExceptionクラスのインスタンスを初期化する.
        /// </summary>
        public CDtCommonDialogInitializeFailedException()
            : base()
        {
        }

        /// <summary>
        /// 指定したエラー メッセージを使用して、CDtCommonDialogInitializeFailedExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        public CDtCommonDialogInitializeFailedException(string message) : base(message)
        {
        }
                
        /// <summary>
        /// 指定したエラー メッセージと内部例外を使用して、CDtCommonDialogInitializeFailedExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        /// <param name="innerException">現在の例外の発生原因となったスロー例外.</param>
        public CDtCommonDialogInitializeFailedException(string message, global::System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージとモジュールID、エラーコードを使用して、
        /// CDtCommonDialogInitializeFailedExceptionクラスの新しいインスタンスを初期化する。
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ。</param>
        /// <param name="i_moduleId">モジュールID。</param>
        /// <param name="i_returnCode">エラーコード。</param>
        public CDtCommonDialogInitializeFailedException(string message, string i_moduleId, int i_returnCode)
            : base(message, i_moduleId, i_returnCode)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージを使用して、CDtCommonDialogInitializeFailedExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        /// <param name="innerException">現在の例外の発生原因となったスロー例外.</param>
        /// <param name="i_moduleId">モジュールID。</param>
        /// <param name="i_returnCode">エラーコード。</param>
        public CDtCommonDialogInitializeFailedException(string message, global::System.Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }

    /// <summary>
    /// 共通ダイアログことは設定ライブラリ不正操作例外.
    /// </summary>
    [Serializable]
    [System.CLSCompliant(false)]
    public class CDtCommonDialogInvalidOperationException : CIwException
    {
        /// <summary>
        /// CDtCommonDialogInvalidOperationExceptionクラスのインスタンスを初期化する.
        /// </summary>
        public CDtCommonDialogInvalidOperationException()
            : base()
        {
        }

        /// <summary>
        /// 指定したエラー メッセージを使用して、CDtCommonDialogInvalidOperationExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        public CDtCommonDialogInvalidOperationException(string message) : base(message)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージと内部例外を使用して、CDtCommonDialogInvalidOperationExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        /// <param name="innerException">現在の例外の発生原因となったスロー例外.</param>
        public CDtCommonDialogInvalidOperationException(string message, global::System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージとモジュールID、エラーコードを使用して、
        /// CDtCommonDialogInvalidOperationExceptionクラスの新しいインスタンスを初期化する。
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ。</param>
        /// <param name="moduleId">モジュールID。</param>
        /// <param name="returnCode">エラーコード。</param>
        public CDtCommonDialogInvalidOperationException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }

        /// <summary>
        /// 指定したエラー メッセージを使用して、CDtCommonDialogInvalidOperationExceptionクラスの新しいインスタンスを初期化する.
        /// </summary>
        /// <param name="message">エラー内容を説明するメッセージ.</param>
        /// <param name="innerException">現在の例外の発生原因となったスロー例外.</param>
        /// <param name="i_moduleId">モジュールID。</param>
        /// <param name="i_returnCode">エラーコード。</param>
        public CDtCommonDialogInvalidOperationException(string message, global::System.Exception innerException, string i_moduleId, int i_returnCode)
            : base(message, innerException, i_moduleId, i_returnCode)
        {
        }
    }
}
