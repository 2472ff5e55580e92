using System.Collections;
using System.Collections.Generic;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// ファイル一覧クラス
	/// </summary>
	public class CDtImportDataList : IEnumerator, IEnumerable<CDtImportData>
	{
		#region メンバ変数
		/// <summary>
		/// -1 means before the first item. The non-generic GetEnumerator returns this instance
		/// itself, so the position is shared and moves back only through Reset.
		/// </summary>
		private int m_position = -1;
		#endregion

		#region プロパティ
		/// <summary>
		/// リストの要素
		/// </summary>
		public IList<CDtImportData> InnerList { get { return this.m_innerList; } }

		/// <summary>
		/// 返信FAXのリスト
		/// </summary>
		public IDictionary<string, string> ReplyNumberTable { get { return this.m_replyNumberTable; } }

		/// <summary>
		/// ファイル数
		/// </summary>
		public int FileCount {
			// Counts only items whose CheckResult is not None, so it can be less than
			// InnerList.Count.
			get {
				int count = 0;
				foreach (CDtImportData importData in this.InnerList) {
					if (DtImportCheckResult.None != importData.CheckResult) {
						++count;
					}
				}

				return count;
			}
		}
		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtImportDataList()
		{
			// The reply table stays null until SetReplyNumberTable is called.
			this.m_innerList = new System.Collections.ObjectModel.Collection<CDtImportData>();
		}
		#endregion

		#region IEnumerator メンバ
		/// <summary>
		/// 序数カウンタを進めます。
		/// </summary>
		/// <returns>現在のカウンタの位置が有効な場合は true、カウンタが終わりを超えた場合は false。</returns>
		public bool MoveNext()
		{
			++this.m_position;
			if (this.m_position < this.m_innerList.Count) {
				CDtImportData data = this.m_innerList[this.m_position];
				// Value is replaced by Location only when enumerating through this non-generic
				// enumerator; the generic IEnumerable<CDtImportData> path leaves items untouched.
				if (data != null && !string.IsNullOrEmpty(data.Location)) {
					// 値を格納場所に置き換える
					data.Value = data.Location;
					this.m_innerList[this.m_position] = data;
				}
			}

			return this.m_position < this.m_innerList.Count;
		}

		/// <summary>
		/// 序数カウンタをリストの先頭に設定します。
		/// </summary>
		public void Reset()
		{
			this.m_position = -1;
		}
		#endregion

		#region IEnumerator プロパティ
		/// <summary>
		/// コレクション内の現在の要素を取得します。
		/// </summary>
		public CDtImportData Current
		{
			get
			{
				try {
					return this.m_innerList[this.m_position];
				}
				catch (System.IndexOutOfRangeException) {
					throw new System.InvalidOperationException();
				}
			}
		}

		/// <summary>
		/// コレクション内の現在の要素を取得します。
		/// </summary>
		object IEnumerator.Current
		{
			get
			{
				try {
					return this.m_innerList[this.m_position];
				}
				catch (System.IndexOutOfRangeException) {
					throw new System.InvalidOperationException();
				}
			}
		}
		#endregion

		#region IEnumerable メソッド
		/// <summary>
		/// インデックスの列挙を返します。
		/// </summary>
		/// <returns>インデックスの列挙</returns>
		public IEnumerator GetEnumerator()
		{
			this.Reset();
			return this;
		}
		#endregion

		/// <summary>
		/// IEnumerable<CDtImportData>.GetEnumerator() の実行
		/// </summary>
		/// <returns>インデックスの列挙</returns>
		IEnumerator<CDtImportData> IEnumerable<CDtImportData>.GetEnumerator()
		{
			return this.m_innerList.GetEnumerator();
		}

		/// <summary>
		/// ファイル一覧
		/// </summary>
		private IList<CDtImportData> m_innerList;

		/// <summary>
		/// 返信FAX一覧
		/// </summary>
		private IDictionary<string, string> m_replyNumberTable;

		/// <summary>
		/// 返信FAX情報をセット
		/// </summary>
		/// <param name="i_replyNumberTable">返信FAX情報</param>
		/// <param name="i_isMarge">false:書き換え true:マージ</param>
		internal void SetReplyNumberTable(IDictionary<string, string> i_replyNumberTable, bool i_isMarge)
		{
			// Merging happens only when asked and the current table is non-empty. Otherwise the
			// given dictionary, even null, is stored by reference, not copied, so later changes to
			// it show through.
			if (i_isMarge && this.m_replyNumberTable != null && this.m_replyNumberTable.Count > 0) {
				CDtDataImportUtility.MargeReplyNumberTable(this.m_replyNumberTable, i_replyNumberTable);
				return;
			}

			this.m_replyNumberTable = i_replyNumberTable;
		}
	}
}
