/*
 * Holds one window's preview settings as a serializable snapshot and moves them between the caller
 * and CDtUserSettings.PreviewPaneXmlDocument. GetPreviewSettingData copies the current values in
 * for the main or search window and marks the snapshot as filled. SetPreviewSettingData writes
 * another snapshot's values back through the document's properties, so clamping and change-only
 * saving apply, then reads the stored results back into this instance. A snapshot that was never
 * filled has IsDefault true and is refused by SetPreviewSettingData.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using Selnevel.elroVo.Common;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// プレビューの設定情報を管理するクラス
    /// </summary>
    [Serializable]
    public class CDtPreviewSettingData
    {
        #region プロパティ
        /// <summary>
        /// プレビューウインドウの拡大率
        /// </summary>
        /// <remarks>単位:%</remarks>
        public int PreviewPaneZoom { get; set; }

        /// <summary>
        /// プレビューウインドウの拡大率の調整方式
        /// </summary>
        public int PreviewPaneZoomType { get; set; }

        /// <summary>
        /// プレビューウインドウへの描画開始の待機時間
        /// </summary>
        /// <remarks>単位:ミリ秒</remarks>
        public int PreviewPaneWaitTime { get; set; }

        /// <summary>
        /// プレビュー表示ハンドラを動かすウェイト時間
        /// </summary>
        /// <remarks>単位:ミリ秒</remarks>
        public int PreviewHandlerWaitTime { get; set; }

        /// <summary>
        /// プレビューウインドウのカーソル形状
        /// </summary>
        public bool IsGrabMode { get; set; }

        /// <summary>
        /// プレビューウインドウの画像のスケール方式
        /// </summary>
        public BitmapScalingMode BitmapScalingMode { get; set; }

        /// <summary>
        /// サムネイルの表示倍率
        /// </summary>
        /// <remarks>単位:%</remarks>
        public int ThumbnailZoom { get; set; }

        /// <summary>
        /// 最後に使用したプレビュービューア
        /// </summary>
        public DtPreviewViewerType PreviewViewerType { get; set; }

        /// <summary>
        /// デフォルトフラグ
        /// </summary>
        public bool IsDefault
        {
            get
            {
                // Stays true from construction until GetPreviewSettingData loads one of the two
                // windows. A newly created snapshot filled only through its setters is therefore
                // ignored by SetPreviewSettingData.
                return m_isDafault;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// プレビュー設定クラスから設定を取得する
        /// </summary>
        /// <param name="i_previewWindow">プレビューウインドウ種別</param>
        public void GetPreviewSettingData(DtPreviewWindow i_previewWindow)
        {
            // A window value that is neither Main nor Search matches no branch. The properties and
            // IsDefault are then left unchanged.
            if (i_previewWindow == DtPreviewWindow.MainWindow)
            {
                PreviewPaneZoom = CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneZoom;
                PreviewPaneZoomType = CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneZoomType;
                PreviewPaneWaitTime = CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneWaitTime;
                PreviewHandlerWaitTime = CDtUserSettings.PreviewPaneXmlDocument.PreviewHandlerWaitTime;
                IsGrabMode = CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneIsGrabMode;
                BitmapScalingMode = CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneBitmapScalingMode;
                ThumbnailZoom = CDtUserSettings.PreviewPaneXmlDocument.ThumbnailZoom;
                PreviewViewerType = CDtUserSettings.PreviewPaneXmlDocument.PreviewViewerType;
                m_isDafault = false;
            }
            else if (i_previewWindow == DtPreviewWindow.SearchWindow)
            {
                PreviewPaneZoom = CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneZoom;
                PreviewPaneZoomType = CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneZoomType;
                // The search snapshot reads the same wait times and scaling mode as the main one,
                // because the document keeps only one of each.
                PreviewPaneWaitTime = CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneWaitTime;
                PreviewHandlerWaitTime = CDtUserSettings.PreviewPaneXmlDocument.PreviewHandlerWaitTime;
                IsGrabMode = CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneIsGrabMode;
                BitmapScalingMode = CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneBitmapScalingMode;
                ThumbnailZoom = CDtUserSettings.PreviewPaneXmlDocument.SearchThumbnailZoom;
                PreviewViewerType = CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewViewerType;
                m_isDafault = false;
            }
        }
        
        /// <summary>
        /// プレビュー設定クラスに設定を反映する
        /// </summary>
        /// <param name="i_previewSettingData">プレビュー設定情報</param>
        /// <param name="i_previewWindow">プレビューウインドウ種別</param>
        public void SetPreviewSettingData(CDtPreviewSettingData i_previewSettingData, DtPreviewWindow i_previewWindow)
        {
            // A null or never-filled snapshot is refused without writing anything. This stops a
            // blank snapshot from resetting every setting to zero.
            if (i_previewSettingData == null || i_previewSettingData.IsDefault)
            {
                return;
            }
            if (i_previewWindow == DtPreviewWindow.MainWindow)
            {
                // The zoom type is assigned before the zoom, so the zoom setter's log line shows
                // the new type. Each assignment that changes a value requests its own save.
                CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneZoomType = i_previewSettingData.PreviewPaneZoomType;
                CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneZoom = i_previewSettingData.PreviewPaneZoom;
                CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneWaitTime = i_previewSettingData.PreviewPaneWaitTime;
                CDtUserSettings.PreviewPaneXmlDocument.PreviewHandlerWaitTime = i_previewSettingData.PreviewHandlerWaitTime;
                CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneIsGrabMode = i_previewSettingData.IsGrabMode;
                CDtUserSettings.PreviewPaneXmlDocument.ThumbnailZoom = i_previewSettingData.ThumbnailZoom;
                CDtUserSettings.PreviewPaneXmlDocument.PreviewViewerType = i_previewSettingData.PreviewViewerType;
            }
            else if (i_previewWindow == DtPreviewWindow.SearchWindow)
            {
                CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneZoomType = i_previewSettingData.PreviewPaneZoomType;
                CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneZoom = i_previewSettingData.PreviewPaneZoom;
                // Writing the wait times from the search snapshot also changes them for the main
                // window, because the two windows share these values.
                CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneWaitTime = i_previewSettingData.PreviewPaneWaitTime;
                CDtUserSettings.PreviewPaneXmlDocument.PreviewHandlerWaitTime = i_previewSettingData.PreviewHandlerWaitTime;
                CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneIsGrabMode = i_previewSettingData.IsGrabMode;
                CDtUserSettings.PreviewPaneXmlDocument.SearchThumbnailZoom = i_previewSettingData.ThumbnailZoom;
                CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewViewerType = i_previewSettingData.PreviewViewerType;
            }
            // Reads the stored values back into this instance, not the argument. Adjusted values
            // show up here: a zoom of 300 is stored as 200, and a viewer type of Unknown keeps the
            // old type. The scaling mode is never written, so it always comes from the document.
            GetPreviewSettingData(i_previewWindow);
        }

        /// <summary>
        /// toString
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // The wait times are left out of this text form.
            return string.Format(CultureInfo.InvariantCulture,
                "Zoom:{0} ZoomType:{1} IsGrabMode:{2} BitmapScalingMode:{3} ThumbnailZoom:{4} Type:{5}",
                PreviewPaneZoom,
                PreviewPaneZoomType,
                IsGrabMode,
                BitmapScalingMode,
                ThumbnailZoom,
                PreviewViewerType);
        }
        #endregion

        #region データメンバ

        /// <summary>デフォルトフラグ</summary>
        private bool m_isDafault = true;

        #endregion
    }
}
