using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// プレビューで描画した1ページ分の画像（ページ番号・倍率ごとのキャッシュ単位）
	/// </summary>
	public class CDtPreviewBitmapData
	{
		#region フィールド

		/// <summary>
		/// ページ外にはみ出した付箋の領域
		/// </summary>
		private readonly List<Rect> m_outsideStickyNoteBoundsList = new List<Rect>();

		#endregion

		#region プロパティ

		/// <summary>
		/// 総ページ数
		/// </summary>
		public int TotalPage { get; set; }

		/// <summary>
		/// ページ番号（1始まり）
		/// </summary>
		public int PageNumber { get; set; }

		/// <summary>
		/// 描画した倍率（%）
		/// </summary>
		public int Magnification { get; set; }

		/// <summary>
		/// 描画した画像
		/// </summary>
		public BitmapSource BitmapFrame { get; set; }

		/// <summary>
		/// 描画したプラグイン名
		/// </summary>
		public string PlugInName { get; set; }

		/// <summary>
		/// ページ外にはみ出した付箋があるか
		/// </summary>
		public bool ExistOutsideStickyNote { get; set; }

		/// <summary>
		/// 付箋を含まない元のページ領域
		/// </summary>
		public Rect PageBounds { get; set; }

		/// <summary>
		/// 画像の原点からページの原点へのずれ
		/// </summary>
		public Vector TrimmingOffset { get; set; }

		/// <summary>
		/// ページ外にはみ出した付箋の領域
		/// </summary>
		public IList<Rect> OutsideStickyNoteBoundsList
		{
			get { return this.m_outsideStickyNoteBoundsList; }
		}

		#endregion

		#region メソッド

		/// <summary>
		/// ページ外にはみ出した付箋の領域を設定する
		/// </summary>
		/// <param name="i_boundsList">付箋の領域</param>
		public void SetOutsideStickyNoteBoundsList(IEnumerable<Rect> i_boundsList)
		{
			this.m_outsideStickyNoteBoundsList.Clear();
			if (i_boundsList != null)
			{
				this.m_outsideStickyNoteBoundsList.AddRange(i_boundsList);
			}
		}

		#endregion
	}
}
