/*
 * Wraps a CIwLogger fetched by the name "colHandlerNewDM" and forwards function start/end, comment
 * and level-check calls to it. The Logger property creates the logger on first use under a lock on
 * the instance, so Initialize need not be called first. Shutdown and the finalizer set the
 * reference back to null, and the next access fetches the logger again. LogErrorException hands
 * the exception to the logger first. It then writes extra lines, chosen by whether the exception
 * is web, SOAP or other, through the header-based LogComment. That method splits long text into
 * numbered chunks of at most 420 characters.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Services.Protocols;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.NewDM
{
	/// <summary>
	/// 汎用ロガークラスをNewDM切替で使用する為のアダプタークラス。
	/// Selnevel.iW.Common.Library.Log.CIwLoggerを使って実装を行っている。
	/// </summary>
	public class CDtLogging
	{
		#region メンバ
		/// <summary>
		/// ロガー(Selnevel.iW.Common.Library.Log）
		/// </summary>
		private CIwLogger m_logger;

		/// <summary>
		/// ログを表示するためのコメント一行あたりの文字数。
		/// </summary>
		private const int BASE_LENGTH = 420;
		/// <summary>
		/// Separator and labels placed between the header or exception type name and the logged
		/// text.
		/// </summary>
		private const string COLON_STR = " : ";
		private const string EXCEPTION_STR = "-Ex";
		private const string RESPONCE_STR = ".Response : ";
		private const string MESSAGE_STR = ".Message : ";
		private const string DETAIL_STR = ".Detail : ";

		/// <summary>
		/// 引数ログの書式の接尾辞。呼出しIDに付け、引数の文字列を{0}に入れる。
		/// </summary>
		public const string ARG_SUFFIX = "-Arg : {0}";

		/// <summary>
		/// 応答ログの見出しの接尾辞。呼出しIDに付ける。
		/// </summary>
		public const string RES_SUFFIX = "-Res";

		/// <summary>
		/// 優先度ごとのコメントレベル値
		/// </summary>
		public static class Priority
		{
			/// <summary>
			/// 詳細(引数、要求、応答)のコメント
			/// </summary>
			public const uint MIDLOW = CIwLogger.LogLevel.Low;
		}

		/// <summary>
		/// 種別ごとのコメントレベル値
		/// </summary>
		public static class CommentType
		{
			/// <summary>
			/// 警告のコメント
			/// </summary>
			public const uint WARNING = CIwLogger.LogLevel.LEVEL_CAUTION;
		}


		/// <summary>
		/// ロガー(Selnevel.iW.Common.Library.Log）
		/// </summary>
		private CIwLogger Logger
		{
			// Creates the logger on first access, so any logging call works without an earlier
			// Initialize.
			get
			{
				lock (this)
				{
					if (null == m_logger)
					{
						// Initialize assigns through the setter, which locks this again. Monitor
						// locks are reentrant, so the nested lock on the same thread does not
						// block.
						this.Initialize();
					}
				}
				return m_logger;
			}
			set
			{
				lock (this)
				{
					m_logger = value;
				}
			}
		}
		#endregion

		#region デストラクタ
		/// <summary>
		/// デストラクタ
		///	終了処理を行う
		/// </summary>
		~CDtLogging()
		{
			// Only the reference is dropped here, and the next Logger access fetches a logger
			// again.
			Shutdown();
		}
		#endregion

		#region メソッド
		/// <summary>
		/// 初期化処理を行う
		/// </summary>
		public void Initialize()
		{
            this.Logger = CIwLogManager.GetLogger("colHandlerNewDM");
		}

		/// <summary>
		/// 終了処理を行う
		/// </summary>
		public void Shutdown()
		{
			this.Logger = null;
		}


		/// <summary>
		/// 指定したロガーが指定されたコメントレベル値を受け入れるか？
		/// </summary>
		/// <param name="i_commentLevel">コメントレベル値</param>
		/// <returns>trueならば受け入れる</returns>
		public bool IsLogCommentFlg(uint i_commentLevel)
		{
			// The level test is delegated to the logger, which is created first if needed.
			return this.Logger.IsLogCommentFlg(i_commentLevel);
		}

		/// <summary>
		/// 関数開始
		/// </summary>
		/// <param name="i_methodName">メソッド名前空間無し短縮名</param>
		/// <param name="i_format">書式</param>
		/// <param name="i_args">値</param>
		public void LogFunctionStart(string i_methodName, string i_format, params object[] i_args)
		{
			this.Logger.LogFunctionStart(i_methodName, i_format, i_args);
		}

		/// <summary>
		/// 関数終了
		/// </summary>
		/// <param name="i_methodName">メソッド名前空間無し短縮名</param>
		/// <param name="i_format">書式</param>
		/// <param name="i_args">値</param>
		public void LogFunctionEnd(string i_methodName, string i_format, params object[] i_args)
		{
			this.Logger.LogFunctionEnd(i_methodName, i_format, i_args);
		}
		/// <summary>
		/// 関数開始
		/// </summary>
		/// <param name="i_methodName">メソッド名前空間無し短縮名</param>
		/// <param name="i_format">書式</param>
		/// <param name="i_args">値</param>
		public void LogLocalFunctionStart(string i_methodName, string i_format = null, params object[] i_args)
		{
			this.Logger.LogLocalFunctionStart(i_methodName, i_format, i_args);
		}

		/// <summary>
		/// 関数終了
		/// </summary>
		/// <param name="i_methodName">メソッド名前空間無し短縮名</param>
		/// <param name="i_format">書式</param>
		/// <param name="i_args">値</param>
		public void LogLocalFunctionEnd(string i_methodName, string i_format = null, params object[] i_args)
		{
			this.Logger.LogLocalFunctionEnd(i_methodName, i_format, i_args);
		}

		/// <summary>
		/// 例外発生
		/// </summary>
		/// <param name="i_ex">例外</param>
		public void LogErrorException(System.Exception i_ex)
		{
			// A null exception is ignored rather than passed to the logger.
			if (null == i_ex)
			{
				return;
			}
			this.Logger.LogErrorException(i_ex);


			// Only IOException, such as one from reading the response stream, is caught. Any other
			// exception from these detail lines reaches the caller after the basic entry has
			// already been logged.
			try
			{
				// 例外ログ用ヘッダ部分に使用する
				DateTime now = DateTime.Now;
				// The time parts are joined without padding, e.g. 9:05:03.042 gives "95342-Ex".
				// LogComment later appends a chunk number to this header.
				string errorHeader =
					new StringBuilder()
						.Append(now.Hour)
						.Append(now.Minute)
						.Append(now.Second)
						.Append(now.Millisecond)
						.Append(EXCEPTION_STR)
						.ToString();

				// Webサービスのみ如何に詳細なログを出す。
				WebException webEx = i_ex as WebException;
				// Web errors log their status first, then either the HTTP details and response
				// body or just the message.
				if (null != webEx)
				{
					// (1)WebExceptionStatus値はログに出す
					LogComment(
						errorHeader,
						string.Format(CultureInfo.InvariantCulture, "WebExceptionStatus=[{0}]", webEx.Status),
						0x00000002);

					// (2)ProtocolError場合のHttpStatusCode値はログに出す。
					if (null != webEx.Response)
					{
						// The HttpWebResponse cast is made only for ProtocolError, where the
						// response came back from an HTTP server.
						if (WebExceptionStatus.ProtocolError.Equals(webEx.Status))
						{
							HttpStatusCode httpStatusCode = ((HttpWebResponse)webEx.Response).StatusCode;
							LogComment(
								errorHeader,
								string.Format(CultureInfo.InvariantCulture, "HttpStatusCode=[{0}]", httpStatusCode),
								0x00000002);
						}

						// The body is decoded as UTF-8, whatever charset the response declares.
						Stream answer = webEx.Response.GetResponseStream();
						// (3)何か取れる場合は出力しておく
						if (answer.CanRead)
						{
							// Disposing the reader also closes the response stream.
							using (StreamReader reader = new StreamReader(answer, Encoding.UTF8))
							{
								LogComment(
									errorHeader,
									webEx.GetType().FullName + RESPONCE_STR + reader.ReadToEnd(),
									0x00000001);
							}
						}
					}
					else
					{
						// With no response there is no body to read, so only the message is
						// logged.
						LogComment(
							errorHeader,
							MESSAGE_STR + webEx.Message,
							0x00000001);
					}
				}
				else
				{
					// A SOAP fault is found either directly or wrapped exactly one level inside a
					// CDtDMSException. Deeper nesting is not searched.
					SoapException soapEx = i_ex as SoapException;
					if (null == soapEx && i_ex is CDtDMSException)
					{
						soapEx = i_ex.InnerException as SoapException;
					}

					if (null != soapEx)
					{
						// The Detail XML is preferred, and the message is used only when the fault
						// has no Detail node.
						LogComment(
							errorHeader,
							soapEx.GetType().FullName + (null != soapEx.Detail ? DETAIL_STR + soapEx.Detail.OuterXml : MESSAGE_STR + soapEx.Message),
							0x00000004);
					}
					else
					{
						// Any other exception logs its type name and message, e.g.
						// "System.InvalidOperationException : text".
						LogComment(
							errorHeader,
							i_ex.GetType().FullName + COLON_STR + i_ex.Message,
							0x00000008);
					}
				}
			}
			catch (IOException)
			{
				//例外は握りつぶす。
			}
		}

		/// <summary>
		/// コメント
		/// </summary>
		/// <param name="i_level">コメントレベル</param>
		/// <param name="i_format">書式</param>
		/// <param name="i_args">値</param>
		public void LogComment(uint i_level, string i_format, params object[] i_args)
		{
			this.Logger.LogComment(i_level, i_format, i_args);
		}

		#endregion


		/// <summary>
		/// コメントレベル値を指定してログに出す。
		/// </summary>
		/// <param name="i_header">ログ見出し</param>
		/// <param name="i_comment">ログ本文</param>
		/// <param name="i_level">コメントレベル値</param>
		/// <remarks>
		/// この関数はログ本文文字数が多い場合、
		/// 一定の文字数ごとにログを出す。
		/// </remarks>
		public void LogComment(string i_header, string i_comment, uint i_level)
		{
			// A null body writes nothing. An empty string also writes nothing, because the loop
			// below never runs.
			if (null == i_comment)
			{
				return;
			}

			try
			{
				int length = i_comment.Length;

				int index = 0; // コメント配列インデックス値
				int chunkNumber = 0; // 行数


				// E.g. a 1000-character body gives chunks 0 and 1 of 420 characters each and chunk
				// 2 with the last 160. Each line starts with the header, the chunk number and " :
				// ".
				while (index < length)
				{
					StringBuilder sb = new StringBuilder().Append(i_header).Append(chunkNumber).Append(COLON_STR);

					if (length - index <= BASE_LENGTH)
					{
						this.LogComment(i_level, sb.Append(i_comment.Substring(index)).ToString(), null);
						break;
					}
					else
					{
						this.LogComment(i_level, sb.Append(i_comment.Substring(index, BASE_LENGTH)).ToString(), null);
						// Only a full 420-character chunk advances here. The last, shorter or
						// exact-length piece leaves the loop through the break above.
						index += BASE_LENGTH;
						chunkNumber++;
					}
				}
			}
			catch (IOException)
			{
				//例外は握りつぶす。
			}
		}
	}
}
