/*
 * Backs the document root of a tree view. It owns the list of chapter items and an expanded flag
 * that raises change notification through the base OnPropertyChanged only when its value changes.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
	using System.ComponentModel;
	using System;
	using System.Windows;
	using System.Collections.ObjectModel;

	/// <summary>
	/// TreeView の ドキュメントに対応するデータです。
	/// </summary>
	public class CDtTreeViewDocumentItemData : CDtItemData
	{
		/// <summary>プロパティ情報： Expanded</summary>
		public static readonly string PROPERTY_NAME_IS_EXPANDED = "IsExpanded";

		/// <summary>章のリストが格納されます。</summary>
		private ObservableCollection<CDtTreeViewChapterItemData> _chapters;

		/// <summary>展開状態のサンプルです。</summary>
		private bool _isExpanded;

		/// <summary>
		/// 初期化付きのデフォルトコンストラクタです。
		/// </summary>
		public CDtTreeViewDocumentItemData()
		{
			try
			{
				_chapters = new ObservableCollection<CDtTreeViewChapterItemData>();
				// The document starts expanded, unlike chapter and page items, which start
				// collapsed.
				_isExpanded = true;
			}
			catch (System.Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
		}

		/// <summary>
		/// 自身のインスタンスを文字列に変換します。
		/// </summary>
		/// <returns>文字列に変換したもの。</returns>
		public override string ToString()
		{
			// The IsExpanded label is built from the constant, so it follows that constant's
			// value. A new instance prints "Base: <base> Chapters: <collection> IsExpanded: True".
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} Chapters: {1} " + PROPERTY_NAME_IS_EXPANDED + ": {2}", base.ToString(), _chapters, _isExpanded);
		}

		/// <summary>
		/// 章を取得します。
		/// </summary>
		public ObservableCollection<CDtTreeViewChapterItemData> Chapters
		{
			get { return _chapters; }
		}

		/// <summary>
		/// 展開状態の取得・設定を行います。
		/// </summary>
		public bool IsExpanded
		{
			get
			{
				return _isExpanded;
			}
			set
			{
				// Setting the current value again raises no PropertyChanged.
				if (!Equals(_isExpanded, value))
				{
					_isExpanded = value;
					this.OnPropertyChanged(PROPERTY_NAME_IS_EXPANDED);
				}
			}
		}
	}
}
