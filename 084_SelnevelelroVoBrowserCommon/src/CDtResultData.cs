/*
 * Holds the outcome of an operation: a result kind, error details, an arbitrary detail object and
 * a list of messages kept unique by message ID. Setting Result to Failure while ErrorType is still
 * None raises ErrorType to Error. SetResultData takes the result and error fields from another
 * instance and does not touch the message list. Messages go in through AddMessageInformationList,
 * and GetdMessageInformationList picks the ones whose trigger flags match a given result kind.
 */
using System;
using System.Collections.Generic;

using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// 処理結果データを表すクラス
	/// </summary>
	[Serializable]
	public class CDtResultData
	{
		/// <summary>
		/// ユーザーによりアクセスが拒否されました
		/// </summary>
		public const int WIN32_ERROR_CANCELED = 1223;

		/// <summary>処理結果</summary>
		private DtResultType m_result;

		/// <summary>メッセージ情報リスト</summary>
		private IList<CDtMessageInformation> m_messageInformationList;

		/// <summary>メッセージID情報リスト</summary>
		private IList<string> m_messageInformationIDList;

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

			// A Failure result with no error kind yet gets Error, so a failure never reports None;
			// any error kind set earlier is kept.
			set
			{
				m_result = value;
				if ((m_result == DtResultType.Failure) && (ErrorType == DtResultErrorType.None))
				{
					ErrorType = DtResultErrorType.Error;
				}
			}
		}

		/// <summary>
		/// エラーメッセージ
		/// </summary>
		public string ErrorMessage
		{
			// Returns an empty string instead of null when there is no message data object.
			get
			{
				if (null == ErrorMessageData)
				{
					return string.Empty;
				}
				return ErrorMessageData.Message;
			}

			// Creates the message data object on first use, so the assignment below always has a
			// target.
			set
			{
				if (null == ErrorMessageData)
				{
					ErrorMessageData = new CDtMessageData();
				}
				ErrorMessageData.Message = value;
			}
		}

		/// <summary>
		/// エラーメッセージデータ
		/// </summary>
		public CDtMessageData ErrorMessageData { get; set; }

		/// <summary>
		/// エラーの種類
		/// </summary>
		public DtResultErrorType ErrorType { get; set; }

		/// <summary>
		/// 詳細データ
		/// </summary>
		public object DetailData { get; set; }

		/// <summary>
		/// メッセージ情報リスト
		/// </summary>
		public IList<CDtMessageInformation> MessageInformationList
		{
			// This is the internal list itself; adding to it directly skips the ID list, so the
			// duplicate check will not know those IDs.
			get
			{
				return m_messageInformationList;
			}
		}
		#endregion

		/// <summary>
		/// コンストラクタ　処理結果欄外無し
		/// </summary>
		public CDtResultData()
			: this(DtResultType.Success)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_resultType">処理結果欄外無し</param>
		public CDtResultData(DtResultType i_resultType)
		{
			// Result is set through its setter first, and ErrorType is then reset to None.
			Result = i_resultType;
			ErrorMessageData = new CDtMessageData();
			ErrorType = DtResultErrorType.None;
			DetailData = null;
			// Both lists grow together: one holds the entries, the other their IDs for fast
			// duplicate checks.
			m_messageInformationList = new List<CDtMessageInformation>();
			m_messageInformationIDList = new List<string>();
		}

		// ---------------------------------------------------------------
		// パブリック メソッド
		// ---------------------------------------------------------------

		#region パブリック メソッド
		/// <summary>
		/// 処理結果データを設定します。
		/// </summary>
		/// <param name="i_resultData">処理結果データ</param>
		public void SetResultData(CDtResultData i_resultData)
		{
			// A null source is ignored and leaves this object unchanged.
			if (null != i_resultData)
			{
				Result = i_resultData.Result;
				ErrorMessageData = i_resultData.ErrorMessageData;
				// Copied after Result, so the source's error kind wins over any Error that the
				// Result setter just filled in.
				ErrorType = i_resultData.ErrorType;
				DetailData = i_resultData.DetailData;
			}
		}

		/// <summary>
		/// メッセージ情報リストを追加
		/// </summary>
		/// <param name="i_information">メッセージ情報</param>
		public void AddMessageInformationList(CDtMessageInformation i_information)
		{
			// A null argument is handed to CDtBrowserUtility.ValidateArgument, whose return value
			// is used from here on.
			if (null == i_information)
			{
				i_information = CDtBrowserUtility.ValidateArgument<CDtMessageInformation>(i_information, "i_information");
			}

			// The first entry for a MessageID is kept, and any later entry with the same ID is
			// dropped without notice.
			if (false == m_messageInformationIDList.Contains(i_information.MessageID))
			{
				m_messageInformationList.Add(i_information);
				m_messageInformationIDList.Add(i_information.MessageID);
			}
		}

		/// <summary>
		/// メッセージ情報リストを追加
		/// </summary>
		/// <param name="i_id">メッセージID</param>
		/// <param name="i_type">エラータイプ</param>
		/// <param name="i_data">メッセージデータ</param>
		/// <param name="i_trigger">発生タイミング</param>
		public void AddMessageInformationList(
			string i_id,
			DtResultErrorType i_type,
			CDtMessageData i_data,
			DtMessageTrigger i_trigger)
		{
			// Checks the ID first, so no entry object is built for a duplicate.
			if (false == m_messageInformationIDList.Contains(i_id))
			{
				CDtMessageInformation information = new CDtMessageInformation(i_id, i_type, i_data, i_trigger);
				m_messageInformationList.Add(information);
				m_messageInformationIDList.Add(i_id);
			}
		}

		/// <summary>
		/// メッセージ情報リストを取得
		/// </summary>
		/// <param name="i_resultType">処理結果</param>
		/// <returns>メッセージ情報リスト</returns>
		public IList<CDtMessageInformation> GetdMessageInformationList(DtResultType i_resultType)
		{
			List<CDtMessageInformation> list = new List<CDtMessageInformation>();
			// Result kinds other than Success, Failure and Cancel keep None, which makes the
			// method return an empty list.
			DtMessageTrigger trigger = DtMessageTrigger.None;
			if (true == i_resultType.Equals(DtResultType.Success))
			{
				trigger = DtMessageTrigger.Success;
			}
			else if (true == i_resultType.Equals(DtResultType.Failure))
			{
				trigger = DtMessageTrigger.Failure;
			}
			else if (true == i_resultType.Equals(DtResultType.Cancel))
			{
				trigger = DtMessageTrigger.Cancel;
			}

			// トリガーがあれば
			if (DtMessageTrigger.None != trigger)
			{
				foreach (CDtMessageInformation information in m_messageInformationList)
				{
					// 条件を満たせば
					if (DtMessageTrigger.None != (information.MessageTrigger & trigger))
					{
						list.Add(information);
					}
				}
			}
			// A fresh list in insertion order is returned, so changing it does not affect the
			// stored entries.
			return list;
		}
		#endregion

	}

}
