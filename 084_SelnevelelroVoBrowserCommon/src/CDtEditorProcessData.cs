using System;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// WindowsおよびOfficeエディタのプロセス情報を保持するクラス
	/// </summary>
	public class CDtEditorProcessData
	{
		/// <summary>
		/// プレビュービューワのハンドルを取得または設定します
		/// </summary>
		public IntPtr PageViewerWindowHandle { get; set; }

		/// <summary>
		/// サムネイルビューワのハンドルを取得または設定します
		/// </summary>
		public IntPtr ThumbnailViewerWindowHandle { get; set; }

		/// <summary>
		/// 表示させるプレビューの種類プロパティを取得または設定します
		/// </summary>
		public DtPreviewViewerType PreviewViewerType
		{
			get
			{
				// Page-only mode overrides the stored type on read only. The stored value is kept
				// and is returned again once the mode is turned off.
				if(PageViewerOnlyMode)
				{
					return DtPreviewViewerType.PagePreview;
				}
				return m_previewViewType;
			}
			set
			{
				m_previewViewType = value;
			}
		}

		/// <summary>
		/// 表示させるプレビューの種類を保持するメンバ変数
		/// </summary>
		private DtPreviewViewerType m_previewViewType;

		/// <summary>
		/// プレビュービューワのみ表示させるモードプロパティを取得または設定します
		/// </summary>
		public bool PageViewerOnlyMode { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtEditorProcessData()
		{
			// Both handles start at IntPtr.Zero. The preview type keeps its enum default until it
			// is set.
			PageViewerWindowHandle = IntPtr.Zero;
			ThumbnailViewerWindowHandle = IntPtr.Zero;
			PageViewerOnlyMode = false;
		}
	}
}
