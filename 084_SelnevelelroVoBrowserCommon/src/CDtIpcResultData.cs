/*
 * Carries a result kind together with error details (error kind, message resource ID, error code,
 * an exception and a display format) plus a detail object. Each value is a plain property except
 * Result, whose setter turns a Failure with no error kind into Error. GetResultData passes only
 * the result and error kind on to a CDtResultData, and ToString formats part of the state as text.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Browser.Common
{

	/// <summary>
	/// 処理結果データを表すクラス
	/// </summary>
	[Serializable]
	public class CDtIpcResultData
	{
		/// <summary>処理結果</summary>
		private DtResultType m_result;

		/// <summary>エラーの種類</summary>
		private DtResultErrorType m_errorType;

		/// <summary>エラーメッセージリソースID</summary>
		private string m_errorMessageID;

		/// <summary>エラーコード</summary>
		private string m_errorCode;

		/// <summary>内部エラー情報</summary>
		private Exception m_innerException;

		/// <summary>メッセージ表示形式</summary>
		private DtDisplayMessageType m_displayMessageType;

		/// <summary>詳細データ</summary>
		private object m_detailData;

		// ---------------------------------------------------------------
		// プロパティ
		// ---------------------------------------------------------------

		#region プロパティ
		/// <summary>
		/// 処理結果
		/// </summary>
		public DtResultType Result
		{
			get
			{
				return m_result;
			}

			// A failure with ErrorType still None is given Error; an error kind set earlier is
			// kept.
			set
			{
				m_result = value;
				if ((m_result == DtResultType.Failure) && (m_errorType == DtResultErrorType.None))
				{
					m_errorType = DtResultErrorType.Error;
				}
			}
		}

		/// <summary>
		/// エラーの種類
		/// </summary>
		public DtResultErrorType ErrorType
		{
			get
			{
				return m_errorType;
			}

			set
			{
				m_errorType = value;
			}
		}

		/// <summary>
		/// エラーメッセージリソースID
		/// </summary>
		public string ErrorMessageID
		{
			get
			{
				return m_errorMessageID;
			}

			set
			{
				m_errorMessageID = value;
			}
		}

		/// <summary>
		/// エラーコード
		/// </summary>
		public string ErrorCode
		{
			get
			{
				return m_errorCode;
			}

			set
			{
				m_errorCode = value;
			}
		}

		/// <summary>
		/// 内部エラー情報
		/// </summary>
		public Exception InnerException
		{
			get
			{
				return m_innerException;
			}

			set
			{
				m_innerException = value;
			}
		}

		/// <summary>
		/// メッセージ表示形式
		/// </summary>
		public DtDisplayMessageType DisplayMessageType
		{
			get
			{
				return m_displayMessageType;
			}

			set
			{
				m_displayMessageType = value;
			}
		}

		/// <summary>
		/// 詳細データ
		/// </summary>
		public object DetailData
		{
			get
			{
				return m_detailData;
			}

			set
			{
				m_detailData = value;
			}
		}
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtIpcResultData()
		{
			// The constructor writes the fields directly, so the Result setter does not run, and
			// strings start empty rather than null.
			m_result = DtResultType.Success;
			m_errorType = DtResultErrorType.None;
			m_errorMessageID = string.Empty;
			m_errorCode = string.Empty;
			m_innerException = null;
			m_displayMessageType = DtDisplayMessageType.None;
			m_detailData = null;
		}

		// ---------------------------------------------------------------
		// パブリック メソッド
		// ---------------------------------------------------------------

		#region パブリック メソッド
		/// <summary>
		/// 処理結果データを取得します。
		/// </summary>
		/// <param name="io_resultData">処理結果データ</param>
		public void GetResultData(CDtResultData io_resultData)
		{
			// Nothing happens for a null target; the message ID, error code, exception, display
			// format and detail data are never transferred.
			if (null != io_resultData)
			{
				io_resultData.Result = m_result;
				// Written after Result, so this object's error kind replaces any Error that the
				// target's Result setter may have filled in.
				io_resultData.ErrorType = m_errorType;
			}
		}

		/// <summary>
		/// 文字列化
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			// InvariantCulture keeps the text the same on every machine; the error code, exception
			// and detail data are left out.
			return string.Format(
				CultureInfo.InvariantCulture,
				"Result:{0} ErrorType:{1} ErrorMessageID:{2} DisplayMessageType:{3}",
				m_result,
				m_errorType,
				m_errorMessageID,
				m_displayMessageType);
		}
		#endregion

	}

}
