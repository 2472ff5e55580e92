using System;
using System.Windows;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// クリップボードに格納するデータ
	/// </summary>
	[Serializable]
	public class CDtClipboardData
	{
		/// <summary>
		/// クリップボード上で一意に取得するためのデータ形式
		/// </summary>
		public const string DATA_FORMAT_BROWSER_DATA_FORMAT = "BrowserDataFormat";
		
		/// <summary>
		/// プラグイン名
		/// </summary>
		private string m_plugInName;

		/// <summary>
		/// クリップボードにコピーしたファイル情報リスト
		/// </summary>
		private IList<CDtCopyItemData> m_copyItemDataList;

		/// <summary>
		/// ドラッグ元の種別
		/// </summary>
		private DtDragSourceType m_dragSourceType;

		/// <summary>
		/// クリップボードにコピーしたファイル情報リストを取得します
		/// </summary>
		public IList<CDtCopyItemData> CopyItemDataList
		{
			get
			{
				return m_copyItemDataList;
			}
		}

		/// <summary>
		/// プラグイン名
		/// </summary>
		public string PlugInName
		{
			get
			{
				return m_plugInName;
			}
		}

		/// <summary>
		/// ドラッグ元の種別
		/// </summary>
		public DtDragSourceType DragSourceType
		{
			get
			{
				return m_dragSourceType;
			}
		}

		/// <summary>
		/// クリップボード操作のモードプロパティを取得または設定します
		/// Copy or cut or link
		/// </summary>
		public DragDropEffects ClipboardMode { get; set; }

		/// <summary>
		/// 操作元のルートのノードへのパスプロパティを取得または設定します
		/// </summary>
		public string RootNodePath { get; set; }

		/// <summary>
		/// 操作元のルートのノードが属するフォルダまでのパスプロパティを取得または設定します
		/// </summary>
		public string RootFolderPath { get; set; }

		/// <summary>
		/// プラグインのクリップボードデータプロパティを取得または設定します
		/// </summary>
		public object DetailData { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtClipboardData()
		{
			// The item list starts null, so GetFilePaths and GetFileTypes need SetFilePaths or the
			// full constructor first. The drag source type keeps its enum default.
			m_copyItemDataList = null;
			ClipboardMode = DragDropEffects.None;
			m_plugInName = string.Empty;
			RootNodePath = null;
			RootFolderPath = null;
			DetailData = null;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_copyItemData">クリップボードへコピーするファイル情報リスト</param>
		/// <param name="i_clipboardMode">クリップボードの動作モード</param>
		/// <param name="i_plugInName">プラグイン名</param>
		/// <param name="i_rootNodePath">操作元のルートのノードへのパス</param>
		/// <param name="i_rootFolderPath">操作元のルートのノードが属するフォルダまでのパス</param>
		/// <param name="i_detailData">プラグインのクリップボードデータ</param>
		/// <param name="i_dragSourceType">ドラッグ元の種別</param>
		public CDtClipboardData(IList<CDtCopyItemData> i_copyItemData, DragDropEffects i_clipboardMode, 
								string i_plugInName, string i_rootNodePath, string i_rootFolderPath, 
								object i_detailData, DtDragSourceType i_dragSourceType)
		{
			// The list is stored by reference, not copied. Because the class is Serializable, the
			// items and DetailData must also be serializable whenever this object is serialized.
			m_copyItemDataList = i_copyItemData;
			ClipboardMode = i_clipboardMode;
			m_plugInName = i_plugInName;
			RootNodePath = i_rootNodePath;
			RootFolderPath = i_rootFolderPath;
			DetailData = i_detailData;
			m_dragSourceType = i_dragSourceType;
		}

		/// <summary>
		/// クリップボードにコピーしたファイルパスを配列で取得します。
		/// </summary>
		public string[] GetFilePaths()
		{
			// Output follows the list order, as GetFileTypes does, so index i in both arrays
			// refers to the same item.
			string[] ret_filePaths = new string[this.m_copyItemDataList.Count];
			for( int i = 0; i < this.m_copyItemDataList.Count; i = i + 1 )
			{
				ret_filePaths[i] = this.m_copyItemDataList[i].FilePath;
			}

			return ret_filePaths;
		}

		/// <summary>
		/// クリップボードにコピーしたファイル種別を配列で取得します。
		/// </summary>
		public DtFileType[] GetFileTypes()
		{
			DtFileType[] ret_fileTypes = new DtFileType[this.m_copyItemDataList.Count];
			for( int i = 0; i < this.m_copyItemDataList.Count; i = i + 1 )
			{
				ret_fileTypes[i] = this.m_copyItemDataList[i].FileType;
			}

			return ret_fileTypes;
		}

		/// <summary>
		/// クリップボードにコピーするファイルパスリストを設定する
		/// </summary>
		/// <param name="i_copyItemData">クリップボードへコピーするファイル情報リスト</param>
		public void SetFilePaths(IList<CDtCopyItemData> i_copyItemData)
		{
			// Replaces only the item list. ClipboardMode, the root paths and DetailData are left
			// unchanged.
			m_copyItemDataList = i_copyItemData;
		}
	}
}
