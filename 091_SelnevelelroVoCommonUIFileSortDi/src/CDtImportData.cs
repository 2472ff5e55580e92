using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	/// <summary>
	/// 取込データクラス
	/// </summary>
	/// <remarks>
	/// One entry of an import list: a chapter (with its files as Children) or a file. Value is the
	/// chapter name or the file path, Location the item's address in a library. The Browser puts a
	/// list of these on a drag's data object, so an entry is serializable.
	/// </remarks>
	[Serializable]
	public class CDtImportData
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_value">値(章名またはファイルパス)</param>
		public CDtImportData(string i_value)
			: this(i_value, DtImportCheckResult.None)
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_value">値(章名またはファイルパス)</param>
		/// <param name="i_checkResult">ファイルのチェック結果</param>
		public CDtImportData(string i_value, DtImportCheckResult i_checkResult)
		{
			this.Value = i_value;
			this.CheckResult = i_checkResult;
			this.m_attributes = new Dictionary<string, string>();
			this.m_children = new List<CDtImportData>();
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// 値(章名またはファイルパス)
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// 格納場所
		/// </summary>
		public string Location { get; set; }

		/// <summary>
		/// ライブラリのパス
		/// </summary>
		public string LibraryPath { get; set; }

		/// <summary>
		/// 付加情報(アイテム種別やアイテムオブジェクト)
		/// </summary>
		public object Tag { get; set; }

		/// <summary>
		/// 属性一覧
		/// </summary>
		public IDictionary<string, string> Attributes
		{
			get { return this.m_attributes; }
		}

		/// <summary>
		/// 子データ一覧
		/// </summary>
		public IList<CDtImportData> Children
		{
			get { return this.m_children; }
		}

		/// <summary>
		/// 子データを持つかどうか
		/// </summary>
		public bool HasChildren
		{
			get { return this.m_children.Count > 0; }
		}

		/// <summary>
		/// ファイルのチェック結果
		/// </summary>
		public DtImportCheckResult CheckResult { get; set; }

		/// <summary>
		/// ファイルの準備結果
		/// </summary>
		public DtDataPrepareResult PrepareResult { get; set; }

		/// <summary>
		/// ファイル名を取り込み時に取得する必要があるかどうか
		/// </summary>
		public bool NeedGetFileLeafName { get; set; }
		#endregion

		#region メンバ変数
		/// <summary>
		/// 属性一覧
		/// </summary>
		private Dictionary<string, string> m_attributes;

		/// <summary>
		/// 子データ一覧
		/// </summary>
		private List<CDtImportData> m_children;
		#endregion
	}
}
