using System.Windows;

namespace Selnevel.elroVo.Library.UI
{
	/// <summary>
	/// メッセージボックスの結果データクラス。
	/// </summary>
	public class CDtMessageBoxResultData
	{
		/// <summary>
		/// メッセージボックスの結果を設定または取得する。
		/// </summary>
		public DtMessageResult MessageResult { get; set; }

		/// <summary>
		/// 初期設定。
		/// </summary>
		public CDtMessageBoxResultData()
		{
			MessageResult = DtMessageResult.None;
			CheckBoxResult = false;
		}

		/// <summary>
		/// 結果を指定する場合の設定。
		/// </summary>
		/// <param name="i_messageResult">メッセージボックスの結果。</param>
		/// <param name="i_checkBoxResult">チェックボックスの結果。</param>
		public CDtMessageBoxResultData(DtMessageResult i_messageResult, bool i_checkBoxResult)
		{
			MessageResult = i_messageResult;
			CheckBoxResult = i_checkBoxResult;
		}

		/// <summary>
		/// コピーコンストラクタ。
		/// </summary>
		/// <param name="i_baseResultData">コピー元になるオブジェクト。</param>
		public CDtMessageBoxResultData(
			CDtMessageBoxResultData i_baseResultData)
		{
			// With a null source both properties keep their type defaults instead of the explicit
			// None and false set by the parameterless constructor.
			if (i_baseResultData != null)
			{
				MessageResult = i_baseResultData.MessageResult;
				CheckBoxResult = i_baseResultData.CheckBoxResult;
			}
		}

		/// <summary>
		/// メッセージボックスでチェック状態になっているか確認する。
		/// true : チェックされている / false : チェックされていない
		/// </summary>
		public bool CheckBoxResult { get; set; }
	}
}
