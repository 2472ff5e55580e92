/*
 * A serializable record of a PDF edited in a viewer: the source path, the path after splitting,
 * the pages shown, the total page count and the page being edited. The two index-list methods
 * split zero-based page indexes at the edited page, which is treated as one-based. One method
 * returns the indexes before that page, and the other returns that page and every page after it.
 * DisplayPageList never hands out a null or empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// ビューワで編集したPDFファイルの情報
	/// </summary>
	[Serializable]
	public class CDtPdfEditingInfomation
	{
		/// <summary>
		/// 編集元ファイルのパスを取得または設定します
		/// </summary>
		public string DivideFilePath { get; set; }

		/// <summary>
		/// 分割後ファイルのファイルパスプロパティを取得または設定します
		/// </summary>
		public string AfterDivideFilePath { get; set; }

		/// <summary>
		/// ビューワに編集していたページリストを取得または設定します
		/// </summary>
		private IList<int> m_displayPageList;
		public IList<int> DisplayPageList
		{
			get
			{
				// Only the first element is tested for a negative value; for example, {-1, 3} is
				// replaced by {0}, while {2, -1} is kept. The replacement is stored, so the
				// fallback persists. The constructor's default is {1}, whereas this fallback is
				// {0}.
				if(m_displayPageList == null || m_displayPageList.Count == 0 || m_displayPageList[0] < 0)
				{
					m_displayPageList = new List<int>() { 0 }; // Default Value
				}
				return m_displayPageList;
			}
		}

		/// <summary>
		/// 編集元ファイルの総ページ数を取得または設定します
		/// </summary>
		public int SourceTotalPage { get; set; }

		/// <summary>
		/// 編集対象ページ数
		/// </summary>
		public int EditingPage { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtPdfEditingInfomation()
		{
			DivideFilePath = string.Empty;
			AfterDivideFilePath = string.Empty;
			// The parameterless object starts with page list {1} and both page counts at 0.
			m_displayPageList = new List<int>() { 1 }; // Default Value
			SourceTotalPage = 0;
			EditingPage = 0;
		}
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_divideFilePath">編集元ファイルのパス</param>
		/// <param name="i_afterDivideFilePath">分割後ファイルのパス</param>
		/// <param name="i_displayPageList">ビューワに編集していたページリスト</param>
		/// <param name="i_sourceTotalPage">編集元ファイルの総ページ数</param>
		/// <param name="i_editingPage">編集対象ページ</param>
		public CDtPdfEditingInfomation(string i_divideFilePath, string i_afterDivideFilePath, IList<int> i_displayPageList, int i_sourceTotalPage, int i_editingPage)
		{
			DivideFilePath = i_divideFilePath;
			AfterDivideFilePath = i_afterDivideFilePath;
			m_displayPageList = i_displayPageList;
			SourceTotalPage = i_sourceTotalPage;
			EditingPage = i_editingPage;
		}

		/// <summary>
		/// 編集対象ページと分割ファイルの対応を取得します
		/// </summary>
		/// <returns>編集対象ページと分割ファイルの対応</returns>
		public IList<int> GetDivideIndexListUnderEditingPage()
		{
			int firstIndex = 0;
			// For EditingPage 3 this gives Range(0, 2) = {0, 1}, and EditingPage 1 gives an empty
			// list. EditingPage 0 makes the count -1, which Enumerable.Range rejects with
			// ArgumentOutOfRangeException, so EditingPage must be at least 1.
			int lastIndex = EditingPage - 2;
			return Enumerable.Range(firstIndex, lastIndex - firstIndex + 1).ToList();
		}

		/// <summary>
		/// 編集対象ページと分割後ファイルのインデックス対応を取得します
		/// </summary>
		/// <returns>編集対象ページ以降のインデックスリスト</returns>
		public IList<int> GetDivideIndexListOverEditingPage()
		{
			int firstIndex = EditingPage - 1;
			int lastIndex = SourceTotalPage - 1;
			// For EditingPage 3 and SourceTotalPage 5 this gives Range(2, 3) = {2, 3, 4}.
			// EditingPage may be at most SourceTotalPage + 1, since a larger value makes the count
			// negative and Enumerable.Range throws.
			return Enumerable.Range(firstIndex, lastIndex - firstIndex + 1).ToList();
		}

		/// <summary>
		/// ビューワに編集したページリストを設定します
		/// </summary>
		/// <param name="i_displayPageList">ビューワに編集したページリスト</param>
		public void SetDisplayPageList(IList<int> i_displayPageList)
		{
			m_displayPageList = i_displayPageList;
		}

		/// <summary>
		/// 文字列表現を取得します。
		/// </summary>
		/// <returns>文字列表現。</returns>
		public override string ToString()
		{
			// Reading DisplayPageList here goes through its getter, so a null, empty or
			// negative-first list is replaced with {0} as a side effect.
			return new StringBuilder().Append("DivideFilePath : ").Append(DivideFilePath).Append(", AfterDivideFilePath : ").Append(AfterDivideFilePath).Append(", DisplayPageList : ").Append(DisplayPageList).Append(", SourceTotalPage : ").Append(SourceTotalPage).Append(", EditingPage : ").Append(EditingPage).ToString();
		}
	}
}
