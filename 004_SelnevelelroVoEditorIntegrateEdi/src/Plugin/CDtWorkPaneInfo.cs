/*
 * Describes an editing mode's work pane: the delegate that builds the view, its style and preview
 * option, and zoom state loaded lazily from the mode. Zoom and ZoomMode both call loadZoomInfo
 * before reading or writing. As a result, the mode's zoom data is fetched once on first access,
 * and later assignments are never overwritten by that fetch. Without a zoom delegate the values
 * start at zero and the enum's default.
 */
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 編集モードが提供する作業ウィンドウの情報
    /// </summary>
    public class CDtWorkPaneInfo
    {
        #region メンバ変数

        /// <summary>作業ウィンドウの拡大縮小情報取得処理</summary>
        private readonly GetWorkPaneInfoDataHandler m_getWorkPaneInfoData;

        /// <summary>拡大縮小情報を編集モードから読み込んだかどうか</summary>
        private bool m_isZoomInfoLoaded;

        /// <summary>拡大縮小率</summary>
        private double m_zoom;

        /// <summary>拡大縮小モード</summary>
        private DtZoomModes m_zoomMode;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 作業ウィンドウの情報を生成する
        /// </summary>
        /// <param name="editModeKey">編集モードのキー</param>
        /// <param name="workPaneDelegate">作業ウィンドウのビュー取得処理</param>
        /// <param name="workPaneStyle">作業ウィンドウのスタイル</param>
        public CDtWorkPaneInfo(string editModeKey, GetWorkPaneHandler workPaneDelegate, DtWorkPaneStyle workPaneStyle)
            : this(editModeKey, workPaneDelegate, workPaneStyle, null, null)
        {
        }

        /// <summary>
        /// 作業ウィンドウの情報を生成する
        /// </summary>
        /// <param name="editModeKey">編集モードのキー</param>
        /// <param name="workPaneDelegate">作業ウィンドウのビュー取得処理</param>
        /// <param name="workPaneStyle">作業ウィンドウのスタイル</param>
        /// <param name="workPaneInfoDataDelegate">作業ウィンドウの拡大縮小情報取得処理</param>
        /// <param name="zoomMagnificationDelegate">拡大縮小率取得処理</param>
        public CDtWorkPaneInfo(string editModeKey, GetWorkPaneHandler workPaneDelegate, DtWorkPaneStyle workPaneStyle, GetWorkPaneInfoDataHandler workPaneInfoDataDelegate, GetZoomMagnificationHandler zoomMagnificationDelegate)
        {
            this.EditModeKey = editModeKey;
            this.GetWorkPane = workPaneDelegate;
            this.WorkPaneStyle = workPaneStyle;
            // May be null, which is what the three-argument constructor passes; loadZoomInfo then
            // leaves the zoom fields at their defaults.
            m_getWorkPaneInfoData = workPaneInfoDataDelegate;
            this.GetZoomMagnification = zoomMagnificationDelegate;
        }

        #endregion

        #region プロパティ

        /// <summary>編集モードのキー</summary>
        public string EditModeKey { get; private set; }

        /// <summary>作業ウィンドウのビュー取得処理</summary>
        public GetWorkPaneHandler GetWorkPane { get; private set; }

        /// <summary>作業ウィンドウのスタイル</summary>
        public DtWorkPaneStyle WorkPaneStyle { get; set; }

        /// <summary>拡大縮小率取得処理 (ない場合は null)</summary>
        public GetZoomMagnificationHandler GetZoomMagnification { get; private set; }

        /// <summary>原稿作業ウィンドウのプレビューオプション</summary>
        public DtWorkPanePreviewOption PreviewOption { get; set; }

        /// <summary>拡大縮小率 (初めて読むときに編集モードの拡大縮小情報を読み込む)</summary>
        public double Zoom
        {
            get
            {
                loadZoomInfo();
                return m_zoom;
            }
            set
            {
                // Loading before storing matters: otherwise a set followed by the first get would
                // replace the assigned value with the mode's value.
                loadZoomInfo();
                m_zoom = value;
            }
        }

        /// <summary>拡大縮小モード (初めて読むときに編集モードの拡大縮小情報を読み込む)</summary>
        public DtZoomModes ZoomMode
        {
            get
            {
                loadZoomInfo();
                return m_zoomMode;
            }
            set
            {
                loadZoomInfo();
                m_zoomMode = value;
            }
        }

        #endregion

        #region 内部処理

        /// <summary>
        /// 編集モードの拡大縮小情報を一度だけ読み込む
        /// </summary>
        private void loadZoomInfo()
        {
            if (!m_isZoomInfoLoaded)
            {
                // The flag is set before the delegate runs, so the delegate is called at most once
                // per instance.
                m_isZoomInfoLoaded = true;
                // With no delegate the fields keep their defaults: Zoom 0.0 and the zero value of
                // DtZoomModes.
                if (m_getWorkPaneInfoData != null)
                {
                    // For example, data with zoom 1.5 sets m_zoom to 1.5 and m_zoomMode to its
                    // mode, and later gets return these until a setter changes them.
                    CDtWorkPaneZoomInfoData infoData = m_getWorkPaneInfoData();
                    m_zoom = infoData.Zoom;
                    m_zoomMode = infoData.ZoomMode;
                }
            }
        }

        #endregion
    }
}
