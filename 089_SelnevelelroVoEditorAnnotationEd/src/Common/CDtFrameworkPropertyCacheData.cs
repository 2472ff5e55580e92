namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    using Selnevel.elroVo.Editor.Integrate.Editor;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;

    /// <summary>
    /// 保持情報キャッシュ用クラス
    /// </summary>
    internal class CDtFrameworkPropertyCacheData
    {
        #region クラス内プロパティ定義

        /// <summary>
        /// 元Paneの幅取得
        /// </summary>
        internal double OriginalPaneWidth { get; set; }

        /// <summary>
        /// 元Pageの高さ取得
        /// </summary>
        internal double OriginalPageHeight { get; set; }

        /// <summary>
        /// 垂直方向へスクロール可能かを取得
        /// </summary>
        internal bool CanVerticallyScroll { get; set; }

        /// <summary>
        /// ズーム倍率
        /// </summary>
        internal double Zoom { get; set; }

        /// <summary>
        /// カレントフォーカス
        /// </summary>
        internal DtPane CurrentFocusedPane { get; set; }

        /// <summary>
        /// ガードモード
        /// </summary>
        internal bool GuardingPane { get; set; }

        /// <summary>
        /// ページの傾き
        /// </summary>
        internal double Angle { get; set; }

        /// <summary>
        /// 現在のページインデックス
        /// </summary>
        internal int CurrentPageIndex { get; set; }

        /// <summary>
        /// 総ページ数
        /// </summary>
        internal int PageCount { get; set; }

        /// <summary>
        /// インポート中か
        /// </summary>
        internal bool IsImporting { get; set; }

        /// <summary>
        /// 注釈のDisplayON表示状態
        /// </summary>
        internal bool DisplayedAnnotation { get; set; }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtFrameworkPropertyCacheData()
        {
        }
    }
}
