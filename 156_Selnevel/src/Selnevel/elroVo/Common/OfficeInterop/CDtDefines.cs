using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Exception;


namespace Selnevel.elroVo.Common.OfficeInterop
{
	/// <summary>
	/// 定数クラス
	/// </summary>
	/// <remarks>elroVo Ver 2.6.5.0</remarks>
	internal static class CDtDefines
	{        
        /*****************************************
        * Trace Code course
        ******************************************/
        /// <summary>モジュールＩＤ</summary>        
        /// <remarks>com Ver 1.0.1.0</remarks>
        internal const string MODULE_ID = "OFI";

        /// <summary>コンポーネントＩＤ</summary>        
        /// <remarks>com Ver 1.0.1.0</remarks>
        internal const string COMPONENT_ID = "OfficeInterop";

        /// <summary>
        /// Retry count and pause in milliseconds, meant to be used as a pair. Ten tries with 1000
        /// ms between them give roughly 9 to 10 seconds of waiting in the worst case.
        /// </summary>
        internal const int RETRY_LOOP_MAX = 10;
        internal const int RETRY_SLEEP_TIME = 1000;

        /// <summary>
        /// Filled on the first read of Logger rather than when the type is loaded.
        /// </summary>
        private static CIwLogger s_logger;
        /// <summary>ロガー</summary>        
        /// <remarks>elroVo Ver 2.6.5.0</remarks>
        internal static CIwLogger Logger
        {
            get
            {
                // The null test makes GetLogger run once in the usual case, and later reads return
                // the stored instance.
                if (s_logger == null)
                {
                    // All classes in this namespace log through this one logger, keyed by
                    // MODULE_ID "OFI". ApplicationMonitor uses it from both the caller's thread
                    // and the checker thread.
                    s_logger = CIwLogManager.GetLogger(MODULE_ID);
                }
                return s_logger;
            }
        }        
    }

    #region 例外
    /// <summary>
	/// DtArgumentExceptionの例外
	/// </summary>
	/// <example>Ver1.0.0.1を呼ぶ。</example>
	/// <remarks>CDtDefines Ver1.3.0</remarks>
	[Serializable]
    [CLSCompliant(false)]
	public class CDtArgumentException : CIwException
    {
		/// <summary>例外を初期化します。</summary>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtArgumentException()
			: base()
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtArgumentException(string i_message)
			: base(i_message)
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtArgumentException(string i_message, Exception i_innerException)
			: base(i_message, i_innerException)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtArgumentException(string i_message, string i_moduleId)
			: base(i_message, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtArgumentException(string i_message, Exception i_innerException, string i_moduleId)
			: base(i_message, i_innerException, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtArgumentException(string i_message, string i_moduleId, int i_returnCode)
			: base(i_message, i_moduleId, i_returnCode)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtArgumentException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
			: base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
			// NOP
		}
	}

	/// <summary>
	/// PIAが見つからない場合の例外です。
	/// </summary>
	/// <example>Ver1.0.0.1を呼ぶ。</example>
	/// <remarks>CDtDefines Ver1.3.0</remarks>
	[Serializable]
    [CLSCompliant(false)]
	public class CDtPIANotFoundException : CIwException
    {
		#region CIwException派生　コンストラクタ

		/// <summary>例外を初期化します。</summary>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPIANotFoundException()
			: base()
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPIANotFoundException(string i_message)
			: base(i_message)
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <remarks>CDtDefines  Ver1.3.0</remarks>
		public CDtPIANotFoundException(string i_message, Exception i_innerException)
			: base(i_message, i_innerException)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPIANotFoundException(string i_message, string i_moduleId)
			: base(i_message, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPIANotFoundException(string i_message, Exception i_innerException, string i_moduleId)
			: base(i_message, i_innerException, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPIANotFoundException(string i_message, string i_moduleId, int i_returnCode)
			: base(i_message, i_moduleId, i_returnCode)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPIANotFoundException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
			: base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
			// NOP
		}

		#endregion
	}

	/// <summary>
	/// StartupExceptionの例外
	/// </summary>
	/// <example>Ver1.0.0.1を呼ぶ。</example>
	/// <remarks>CDtDefines Ver1.3.0</remarks>
	[Serializable]
    [CLSCompliant(false)]
	public class CDtStartupException : CIwException
    {
		/// <summary>例外を初期化します。</summary>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtStartupException()
			: base()
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtStartupException(string i_message)
			: base(i_message)
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtStartupException(string i_message, Exception i_innerException)
			: base(i_message, i_innerException)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtStartupException(string i_message, string i_moduleId)
			: base(i_message, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtStartupException(string i_message, Exception i_innerException, string i_moduleId)
			: base(i_message, i_innerException, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtStartupException(string i_message, string i_moduleId, int i_returnCode)
			: base(i_message, i_moduleId, i_returnCode)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtStartupException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
			: base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
			// NOP
		}
	}

	/// <summary>
	/// OpenExceptionの例外
	/// </summary>
	/// <example>Ver1.0.0.1を呼ぶ。</example>
	/// <remarks>CDtDefines Ver1.3.0</remarks>
	[Serializable]
    [CLSCompliant(false)]
	public class CDtOpenException : CIwException
    {
		/// <summary>例外を初期化します。</summary>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtOpenException()
			: base()
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtOpenException(string i_message)
			: base(i_message)
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtOpenException(string i_message, Exception i_innerException)
			: base(i_message, i_innerException)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtOpenException(string i_message, string i_moduleId)
			: base(i_message, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtOpenException(string i_message, Exception i_innerException, string i_moduleId)
			: base(i_message, i_innerException, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtOpenException(string i_message, string i_moduleId, int i_returnCode)
			: base(i_message, i_moduleId, i_returnCode)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines</remarks>
		public CDtOpenException(string i_message, Exception innerException, string i_moduleId, int i_returnCode)
			: base(i_message, innerException, i_moduleId, i_returnCode)
        {
			// NOP
		}
	}

	/// <summary>
	/// PrintExceptionの例外
	/// </summary>
	/// <example>Ver1.0.0.1を呼ぶ。</example>
	/// <remarks>CDtDefines Ver1.3.0</remarks>
	[Serializable]
    [CLSCompliant(false)]
	public class CDtPrintException : CIwException
    {
		/// <summary>例外を初期化します。</summary>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPrintException()
			: base()
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPrintException(string i_message)
			: base(i_message)
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPrintException(string i_message, Exception i_innerException)
			: base(i_message, i_innerException)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPrintException(string i_message, string i_moduleId)
			: base(i_message, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPrintException(string i_message, Exception i_innerException, string i_moduleId)
			: base(i_message, i_innerException, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPrintException(string i_message, string i_moduleId, int i_returnCode)
			: base(i_message, i_moduleId, i_returnCode)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtPrintException(string i_message, Exception innerException, string i_moduleId, int i_returnCode)
			: base(i_message, innerException, i_moduleId, i_returnCode)
        {
			// NOP
		}
	}

	/// <summary>
	/// CloseExceptionの例外
	/// </summary>
	/// <example>Ver1.0.0.1を呼ぶ。</example>
	/// <remarks>CDtDefines Ver1.3.0</remarks>
	[Serializable]
    [CLSCompliant(false)]
	public class CDtCloseException : CIwException
    {
		/// <summary>例外を初期化します。</summary>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCloseException()
			: base()
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCloseException(string i_message)
			: base(i_message)
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCloseException(string i_message, Exception i_innerException)
			: base(i_message, i_innerException)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCloseException(string i_message, string i_moduleId)
			: base(i_message, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCloseException(string i_message, Exception i_innerException, string i_moduleId)
			: base(i_message, i_innerException, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCloseException(string i_message, string i_moduleId, int i_returnCode)
			: base(i_message, i_moduleId, i_returnCode)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCloseException(string i_message, Exception innerException, string i_moduleId, int i_returnCode)
			: base(i_message, innerException, i_moduleId, i_returnCode)
        {
			// NOP
		}

	}

	/// <summary>
	/// CanPrintSheetExceptionの例外
	/// </summary>
	/// <example>Ver1.0.0.1を呼ぶ。</example>
	/// <remarks>CDtDefines Ver1.3.0</remarks>
	[Serializable]
    [CLSCompliant(false)]
	public class CDtCanPrintSheetException : CIwException
    {
		/// <summary>例外を初期化します。</summary>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCanPrintSheetException()
			: base()
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCanPrintSheetException(string i_message)
			: base(i_message)
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCanPrintSheetException(string i_message, Exception i_innerException)
			: base(i_message, i_innerException)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCanPrintSheetException(string i_message, string i_moduleId)
			: base(i_message, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCanPrintSheetException(string i_message, Exception i_innerException, string i_moduleId)
			: base(i_message, i_innerException, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCanPrintSheetException(string i_message, string i_moduleId, int i_returnCode)
			: base(i_message, i_moduleId, i_returnCode)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtCanPrintSheetException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
			: base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
			// NOP
		}
	}


	/// <summary>
	/// CDtDocumentNullExceptionの例外
	/// </summary>
	/// <example>Ver1.0.0.1を呼ぶ。</example>
	/// <remarks>CDtDefines Ver1.3.0</remarks>
	[Serializable]
    [CLSCompliant(false)]
	public class CDtDocumentNullException : CIwException
    {
		/// <summary>例外を初期化します。</summary>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtDocumentNullException()
			: base()
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtDocumentNullException(string i_message)
			: base(i_message)
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtDocumentNullException(string i_message, Exception i_innerException)
			: base(i_message, i_innerException)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtDocumentNullException(string i_message, string i_moduleId)
			: base(i_message, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtDocumentNullException(string i_message, Exception i_innerException, string i_moduleId)
			: base(i_message, i_innerException, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtDocumentNullException(string i_message, string i_moduleId, int i_returnCode)
			: base(i_message, i_moduleId, i_returnCode)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtDocumentNullException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
			: base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
			// NOP
		}
	}

	/// <summary>
	/// CDtNoPrinterExceptionの例外
	/// </summary>
	/// <example>Ver1.0.0.1を呼ぶ。</example>
	/// <remarks>CDtDefines Ver1.3.0</remarks>
	[Serializable]
    [CLSCompliant(false)]
	public class CDtNoPrinterException : CIwException
    {
		/// <summary>例外を初期化します。</summary>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtNoPrinterException()
			: base()
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtNoPrinterException(string i_message)
			: base(i_message)
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtNoPrinterException(string i_message, Exception i_innerException)
			: base(i_message, i_innerException)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtNoPrinterException(string i_message, string i_moduleId)
			: base(i_message, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtNoPrinterException(string i_message, Exception i_innerException, string i_moduleId)
			: base(i_message, i_innerException, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtNoPrinterException(string i_message, string i_moduleId, int i_returnCode)
			: base(i_message, i_moduleId, i_returnCode)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtNoPrinterException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
			: base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
			// NOP
		}
	}

	/// <summary>
	/// CDtFileNotFoundExceptionの例外
	/// </summary>
	/// <example>Ver1.0.0.1を呼ぶ。</example>
	/// <remarks>CDtDefines Ver1.3.0</remarks>
	[Serializable]
    [CLSCompliant(false)]
	public class CDtFileNotFoundException : CIwException
    {

		/// <summary>例外を初期化します。</summary>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtFileNotFoundException()
			: base()
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtFileNotFoundException(string i_message)
			: base(i_message)
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtFileNotFoundException(string i_message, Exception i_innerException)
			: base(i_message, i_innerException)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtFileNotFoundException(string i_message, string i_moduleId)
			: base(i_message, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtFileNotFoundException(string i_message, Exception i_innerException, string i_moduleId)
			: base(i_message, i_innerException, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtFileNotFoundException(string i_message, string i_moduleId, int i_returnCode)
			: base(i_message, i_moduleId, i_returnCode)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtFileNotFoundException(string i_message, Exception innerException, string i_moduleId, int i_returnCode)
			: base(i_message, innerException, i_moduleId, i_returnCode)
        {
			// NOP
		}
    }
    
    /// <summary>
	/// CDtAlreadyOpenExceptionの例外
	/// </summary>
	/// <example>Ver1.0.0.1を呼ぶ。</example>
	/// <remarks>CDtDefines Ver1.3.0</remarks>
	[Serializable]
    [CLSCompliant(false)]
	public class CDtAlreadyOpenException : CIwException
    {

		/// <summary>例外を初期化します。</summary>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtAlreadyOpenException()
			: base()
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtAlreadyOpenException(string i_message)
			: base(i_message)
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtAlreadyOpenException(string i_message, Exception i_innerException)
			: base(i_message, i_innerException)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtAlreadyOpenException(string i_message, string i_moduleId)
			: base(i_message, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtAlreadyOpenException(string i_message, Exception i_innerException, string i_moduleId)
			: base(i_message, i_innerException, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtAlreadyOpenException(string i_message, string i_moduleId, int i_returnCode)
			: base(i_message, i_moduleId, i_returnCode)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtAlreadyOpenException(string i_message, Exception innerException, string i_moduleId, int i_returnCode)
			: base(i_message, innerException, i_moduleId, i_returnCode)
        {
			// NOP
		}
    }

	/// <summary>
	/// ReadOnlyExceptionの例外
	/// </summary>
	/// <example>Ver1.0.0.1を呼ぶ。</example>
	/// <remarks>CDtDefines Ver1.3.0</remarks>
	[Serializable]
    [CLSCompliant(false)]
	public class CDtReadOnlyException : CIwException
    {

		/// <summary>例外を初期化します。</summary>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtReadOnlyException()
			: base()
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtReadOnlyException(string i_message)
			: base(i_message)
        {
			// NOP
		}

		/// <summary>指定エラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtReadOnlyException(string i_message, Exception i_innerException)
			: base(i_message, i_innerException)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtReadOnlyException(string i_message, string i_moduleId)
			: base(i_message, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtReadOnlyException(string i_message, Exception i_innerException, string i_moduleId)
			: base(i_message, i_innerException, i_moduleId)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtReadOnlyException(string i_message, string i_moduleId, int i_returnCode)
			: base(i_message, i_moduleId, i_returnCode)
        {
			// NOP
		}

		/// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
		/// <param name="i_message">例外メッセージ</param>
		/// <param name="innerException">内部例外</param>
		/// <param name="i_moduleId">エラーの発生したモジュールID</param>
		/// <param name="i_returnCode">エラーの発生したモジュールID</param>
		/// <remarks>CDtDefines Ver1.3.0</remarks>
		public CDtReadOnlyException(string i_message, Exception innerException, string i_moduleId, int i_returnCode)
			: base(i_message, innerException, i_moduleId, i_returnCode)
        {
			// NOP
		}
    }

    /// <summary>
    /// CloseCheckTimeoutExceptionの例外
    /// </summary>
    /// <example>Ver1.0.0.1を呼ぶ。</example>
    /// <remarks>CDtDefines Ver1.3.0</remarks>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtCloseCheckTimeoutException : CIwException
    {

        /// <summary>例外を初期化します。</summary>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtCloseCheckTimeoutException()
            : base()
        {
            // NOP
        }

        /// <summary>指定エラーメッセージで例外を初期化します。</summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtCloseCheckTimeoutException(string i_message)
            : base(i_message)
        {
            // NOP
        }

        /// <summary>指定エラーメッセージで例外を初期化します。</summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_innerException">内部例外</param>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtCloseCheckTimeoutException(string i_message, Exception i_innerException)
            : base(i_message, i_innerException)
        {
            // NOP
        }

        /// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_moduleId">エラーの発生したモジュールID</param>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtCloseCheckTimeoutException(string i_message, string i_moduleId)
            : base(i_message, i_moduleId)
        {
            // NOP
        }

        /// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_innerException">内部例外</param>
        /// <param name="i_moduleId">エラーの発生したモジュールID</param>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtCloseCheckTimeoutException(string i_message, Exception i_innerException, string i_moduleId)
            : base(i_message, i_innerException, i_moduleId)
        {
            // NOP
        }

        /// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_moduleId">エラーの発生したモジュールID</param>
        /// <param name="i_returnCode">エラーの発生したモジュールID</param>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtCloseCheckTimeoutException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
            // NOP
        }

        /// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_innerException">内部例外</param>
        /// <param name="i_moduleId">エラーの発生したモジュールID</param>
        /// <param name="i_returnCode">エラーの発生したモジュールID</param>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtCloseCheckTimeoutException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
            // NOP
        }
    }

    /// <summary>
    /// ClosedMonitorExceptionの例外
    /// </summary>
    /// <example>Ver1.0.0.1を呼ぶ。</example>
    /// <remarks>CDtDefines Ver1.3.0</remarks>
    [Serializable]
    [CLSCompliant(false)]
    public class CDtClosedMonitorException : CIwException
    {

        /// <summary>例外を初期化します。</summary>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtClosedMonitorException()
            : base()
        {
            // NOP
        }

        /// <summary>指定エラーメッセージで例外を初期化します。</summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtClosedMonitorException(string i_message)
            : base(i_message)
        {
            // NOP
        }

        /// <summary>指定エラーメッセージで例外を初期化します。</summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_innerException">内部例外</param>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtClosedMonitorException(string i_message, Exception i_innerException)
            : base(i_message, i_innerException)
        {
            // NOP
        }

        /// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_moduleId">エラーの発生したモジュールID</param>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtClosedMonitorException(string i_message, string i_moduleId)
            : base(i_message, i_moduleId)
        {
            // NOP
        }

        /// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_innerException">内部例外</param>
        /// <param name="i_moduleId">エラーの発生したモジュールID</param>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtClosedMonitorException(string i_message, Exception i_innerException, string i_moduleId)
            : base(i_message, i_innerException, i_moduleId)
        {
            // NOP
        }

        /// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_moduleId">エラーの発生したモジュールID</param>
        /// <param name="i_returnCode">エラーの発生したモジュールID</param>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtClosedMonitorException(string i_message, string i_moduleId, int i_returnCode)
            : base(i_message, i_moduleId, i_returnCode)
        {
            // NOP
        }

        /// <summary>効果の大きいエラーメッセージで例外を初期化します。</summary>
        /// <param name="i_message">例外メッセージ</param>
        /// <param name="i_innerException">内部例外</param>
        /// <param name="i_moduleId">エラーの発生したモジュールID</param>
        /// <param name="i_returnCode">エラーの発生したモジュールID</param>
        /// <remarks>CDtDefines Ver1.3.0</remarks>
        public CDtClosedMonitorException(string i_message, Exception i_innerException, string i_moduleId, int i_returnCode)
            : base(i_message, i_innerException, i_moduleId, i_returnCode)
        {
            // NOP
        }
    }
    #endregion
}
