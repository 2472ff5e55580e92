using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Exception;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    using DtImageUpdateEffect = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.DtImageUpdateEffect;
    using DtImageCreateState = Selnevel.elroVo.Editor.Binder.Editor.DtImageCreateState;
    using DtZoomMode = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtZoomMode;
    /// <summary>
    /// プレビュー画面のレイアウトプレビュー用クラスです。
    /// </summary>
    public partial class CDtPreviewPanel : Grid, IDisposable
    {
        /// <summary>
        /// 拡大縮小の概念を表す倍率の最大値を定義します。
        /// this.Zoomとの整合をとるために、this.Zoomで使用している値と同じになることに注意。
        /// </summary>
        private class CDtLogicalZoomData
        {
            public CDtLogicalZoomData()
            {
            }

            /// <summary>
            /// Largest page height among the pages last scanned by createLogicalZoomData, including
            /// that page's top and bottom layout margins; calculateLogicalZoom divides the viewport
            /// by it. A value of 0 means no maximum is recorded, which is the state after Reset or
            /// after SetMaxHeight(0, 0, 0, 0) clears a maximum that has become stale.
            /// </summary>
            public double MaxHeight { get; private set; }
            public double MaxWidth { get; private set; }

            /// <summary>
            /// Builds a Thickness whose left and right come from the widest page and whose top and
            /// bottom come from the tallest page. These can be two different pages, so the result
            /// need not match the margin of any single page.
            /// </summary>
            public Thickness Margin
            {
                get
                {
                    return new Thickness(
                        this.m_leftMargin,
                        this.m_topMargin,
                        this.m_rightMargin,
                        this.m_bottomMargin
                    );
                }
            }

            /// <summary>
            /// 1-based image number of the page that set each maximum. createLogicalZoomData
            /// compares these against incoming page numbers and the cutoff page to decide whether a
            /// maximum must be cleared and rescanned; 0 means none is recorded and nothing can
            /// match.
            /// </summary>
            public int MaxHeightImageNo { get; private set; }
            public int MaxWidthImageNo { get; private set; }
            private double m_leftMargin;
            private double m_topMargin;
            private double m_rightMargin;
            private double m_bottomMargin;
            public override string ToString()
            {
                return string.Format(
                    CultureInfo.CurrentCulture,
                    "Base: {0} MaxHeight: {1} MaxWidth: {2} Margin: {3} MaxHeightImageNo: {4} MaxWidthImageNo: {5}",
                    base.ToString(),
                    MaxHeight,
                    MaxWidth,
                    Margin,
                    MaxHeightImageNo,
                    MaxWidthImageNo
                );
            }

            /// <summary>
            /// Field-by-field copy that gives createLogicalZoomData a working object it can clear
            /// and raise. The stored m_logicalZoomData therefore stays unchanged until
            /// getLogicalZoom assigns the finished result back.
            /// </summary>
            public CDtLogicalZoomData Clone()
            {
                CDtLogicalZoomData ret = null;

                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                    ret = new CDtLogicalZoomData();

                    ret.MaxHeight = MaxHeight;
                    ret.MaxWidth = MaxWidth;
                    ret.MaxHeightImageNo = this.MaxHeightImageNo;
                    ret.MaxWidthImageNo = this.MaxWidthImageNo;

                    ret.m_leftMargin = this.m_leftMargin;
                    ret.m_topMargin = this.m_topMargin;
                    ret.m_rightMargin = this.m_rightMargin;
                    ret.m_bottomMargin = this.m_bottomMargin;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                }

                return ret;
            }

            /// <summary>
            /// Updates only the vertical half (height, top and bottom margin, source page) and
            /// leaves the width half untouched. Passing all zeros marks the height maximum as
            /// unknown so that the next scan can set it from any page.
            /// </summary>
            public void SetMaxHeight(double i_height, double i_top, double i_bottom, int i_imageNo)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                    this.MaxHeight = i_height;
                    this.m_topMargin = i_top;
                    this.m_bottomMargin = i_bottom;
                    this.MaxHeightImageNo = i_imageNo;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                }
            }

            /// <summary>
            /// Horizontal counterpart of SetMaxHeight. It is called with zeros to invalidate the
            /// width maximum and with a page's width plus left and right margins when that page
            /// becomes the widest.
            /// </summary>
            public void SetMaxWidth(double i_width, double i_left, double i_right, int i_imageNo)
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                    this.MaxWidth = i_width;
                    this.m_leftMargin = i_left;
                    this.m_rightMargin = i_right;
                    this.MaxWidthImageNo = i_imageNo;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                }
            }

            /// <summary>
            /// Clears both maxima, their page numbers and all four margins. The next
            /// createLogicalZoomData pass then finds the largest page from scratch instead of
            /// keeping an earlier maximum; UpdatePreview does this for non-append updates in
            /// whole-page mode, and zoomModeChangedHandler does it on a switch to Normal.
            /// </summary>
            public void Reset()
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                    this.MaxHeight = 0;
                    this.MaxWidth = 0;
                    this.MaxHeightImageNo = 0;
                    this.MaxWidthImageNo = 0;
                    this.m_leftMargin = 0;
                    this.m_topMargin = 0;
                    this.m_rightMargin = 0;
                    this.m_bottomMargin = 0;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                }
            }
        }

        /// <summary>
        /// Result bundle of createPreviewItemDataCollection. It holds the 0-based indices that were
        /// replaced or appended, the complete new item collection, and the 0-based indices whose
        /// cached images must be removed from the cache manager.
        /// </summary>
        private class CDtPreviewItemDataCreationResult
        {
            public CDtPreviewItemDataCreationResult()
            {
                // All three members start as empty collections, so a caller reading a result never
                // meets a null list even before createPreviewItemDataCollection assigns its own
                // lists.
                this.ChangedIndexList = new List<int>();
                this.CreatedCollection = new ObservableCollection<CDtPreviewItemData>();
                this.ClearCacheImageIndexList = new List<int>();
            }
            public List<int> ChangedIndexList { get; internal set; }
            public ObservableCollection<CDtPreviewItemData> CreatedCollection { get; internal set; }
            public List<int> ClearCacheImageIndexList { get; internal set; }

            public override string ToString()
            {
                return string.Format(
                    CultureInfo.CurrentCulture,
                    "Base: {0} ChangedIndexList: {1} CreatedCollection: {2} ClearCacheImageIndexList: {3}",
                    base.ToString(),
                    ChangedIndexList,
                    CreatedCollection,
                    ClearCacheImageIndexList
                );
            }
        }

        /// <summary>
        /// Creates the cache manager and an empty logical zoom record and sets the flags to their
        /// idle state. In that state no rescale is pending, merging is allowed and the zoom counts
        /// as calculated. The panel can only be built while the thumbnail viewer window exists,
        /// because the zoom handlers must be attached to it.
        /// </summary>
        public CDtPreviewPanel()
        {
            InitializeComponent();

            this.m_cacheManager = new CDtPreviewCacheManager();
            this.m_logicalZoomData = new CDtLogicalZoomData();
            this.m_isUpdatingAll = false;
            this.m_isZoomChangeCompleted = true;
            this.m_allowPreviewDataMerge = true;
            this.m_isZoomCalculated = true;
            // The panel subscribes to the window's zoom value and zoom mode events here;
            // zoomChangedHandler rebuilds every item at the new scale, and zoomModeChangedHandler
            // recomputes the fit zoom.
            CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
            if (win != null)
            {
                win.ZoomChangedEventHandler += zoomChangedHandler;
                win.ZoomModeChangedEventHandler += zoomModeChangedHandler;
            }
            else
            {
                InvalidOperationException exp = new InvalidOperationException("MainWindowが取得できませんでした");
                CDtDefines.Logger.LogError("{0}", exp.Message);
                throw exp;
            }
        }

        /// <summary>
        /// Set by InitializePreviewImageCreator and used by the double-click handler to switch to
        /// the page viewer.
        /// </summary>
        private CDtEditorPreviewManager m_editorPreviewManager = null;

        /// <summary>
        /// プレビュー画像作成インスタンスが初期化済みであるか否かを取得します。
        /// </summary>
        public bool IsImageCreatorInitialized
        {
            // True once InitializePreviewImageCreator has created the creator; the start, stop and
            // update methods throw InvalidOperationException while it is false.
            get
            {
                return (m_imageCreator != null);
            }
        }

        #region private メンバ変数
        /// <summary>
        /// Written by the scroll-retry thread in threadProc and by StopThread; the retry loop keeps
        /// running while it is false.
        /// </summary>
        private bool m_isVisible = false;
        private bool m_isDisposed;
        /// <summary>
        /// Cleared by zoomChangedHandler and zoomModeChangedHandler, and set again by
        /// scrollChangedHandler or loadedHandler once the scroll position has been restored after a
        /// layout change.
        /// </summary>
        private bool m_isUpdatedScrollPosition;
        private bool m_isZoomCalculated;
        /// <summary>
        /// When false, createPreviewItemDataCollection replaces every existing item instead of
        /// reusing matching ones, which forces all thumbnails to be recreated. Both
        /// updateAllPreviewPageData overloads set it back to true in their finally blocks.
        /// </summary>
        private bool m_allowPreviewDataMerge;
        /// <summary>
        /// 1-based image number to scroll to after a zoom or viewport change; 0 means no pending
        /// target, in which case UpdateVisibleImage uses its overload without an image number.
        /// </summary>
        private int m_scrollToItem;
        private CDtPreviewImageCreator m_imageCreator;
        private CDtPreviewCacheManager m_cacheManager;
        /// <summary>
        /// Set by handleImageCreationFailure. While set, StartCreatingImage does not start the
        /// creator and pages entering the view get the failure image; every update resets it.
        /// </summary>
        private bool m_hasImageCreationFailureOccurred;
        /// <summary>
        /// Records an explicit stop request. The update methods' finally blocks and
        /// treatCreateImageException consult it so they do not restart creation that a caller
        /// stopped deliberately.
        /// </summary>
        private bool m_isStopCreatingImageCalling;
        private CDtLogicalZoomData m_logicalZoomData;
        /// <summary>
        /// True only for the duration of a non-append UpdatePreview call; the finally block there
        /// clears it.
        /// </summary>
        private bool m_isUpdatingAll;
        /// <summary>
        /// Set to false by an append update; updatePreview then rescales the incoming page
        /// information to the window's current zoom before applying it and sets the flag back to
        /// true.
        /// </summary>
        private bool m_isZoomChangeCompleted;
        /// <summary>
        /// Zoom values are integer percentages, so dividing by this gives a scale factor: a zoom of
        /// 150 becomes 1.5.
        /// </summary>
        private const double ZOOM_CONVERT_VALUE = 100.0d;
        /// <summary>
        /// Background thread started by the list-based MoveCurrentPage that repeatedly scrolls
        /// until the target page is visible; StopThread aborts it and sets it to null.
        /// </summary>
        private Thread m_updateVisibleThread;

        #endregion

        #region IDisposable メンバ
        /// <summary>
        /// ContentBlockの解放を行います。
        /// </summary>
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Follows the standard dispose pattern: managed cleanup runs through the virtual
                // overload, and finalization is suppressed afterwards.
                this.Dispose( true );
                GC.SuppressFinalize( this );
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        public override string ToString()
        {
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base:{0}",
                base.ToString()
            );
        }

        /// <summary>
        /// リソースの解放を行います。
        /// </summary>
        /// <param name="i_disposing">マネージリソースを解放するかどうか</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Cleanup runs only on the first disposing call. The disposed flag is set in
                // finally even when i_disposing is false, so a later Dispose(true) after that does
                // nothing.
                if (i_disposing && !m_isDisposed)
                {
                    if (null != m_imageCreator)
                    {
                        m_imageCreator.Dispose();
                    }
                    // The scroll-retry thread is stopped after the creator has been disposed, so a
                    // thread still running does not keep driving scrolling on a panel that is
                    // being torn down.
                    StopThread();
                }
            }
            finally
            {
                // Marking the panel disposed in finally means that even if the creator's Dispose
                // throws, the cleanup is not attempted a second time.
                m_isDisposed = true;
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion

        #region public メソッド
        /// <summary>
        /// プレビュー画像作成インスタンスを初期化します。
        /// </summary>
        /// <param name="i_editorPreviewManager">プレビュー管理インスタンス</param>
        public void InitializePreviewImageCreator(CDtEditorPreviewManager i_editorPreviewManager)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // The manager is stored before the creator check, so a second call replaces the
                // stored manager before it throws. The image creator can be created only once per
                // panel.
                m_editorPreviewManager = i_editorPreviewManager;
                if (null == m_imageCreator)
                {
                    m_imageCreator = new CDtPreviewImageCreator(m_editorPreviewManager);
                    // Completion events from the creator arrive through this handler, which routes
                    // success, failure and retry to the UI thread.
                    m_imageCreator.CreateImageCompletedHandler += createImageCompletedEventHandler;
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("PreviewImageCreator has already initialized.");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// プレビュー表示時の使用メモリを設定します。
        /// </summary>
        public void SetUsedMemoryAtShowPreview()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // The cache manager is created in the constructor, so the null branch only guards
                // against unexpected state.
                if (null != m_cacheManager)
                {
                    m_cacheManager.SetUsedMemoryAtShowPreview();
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("m_cacheManagerがnullです");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// プレビューキャッシュの閾値を設定します。
        /// </summary>
        /// <param name="i_cacheThreshold">キャッシュの閾値</param>
        public void SetPreviewCacheThreshold(int i_cacheThreshold)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // A negative threshold is rejected; zero is passed through to the cache manager
                // unchanged.
                if (i_cacheThreshold < 0)
                {
                    ArgumentOutOfRangeException exp = new ArgumentOutOfRangeException("i_cacheThreshold");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                if (null != m_cacheManager)
                {
                    m_cacheManager.SetCacheThreshold(i_cacheThreshold);
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("m_cacheManagerがnullです");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ページIDから選択可能ページの情報を取得します。
        /// </summary>
        /// <param name="i_pageID">ページID</param>
        /// <returns>該当するページ情報。見つからない場合はnull</returns>
        public static CDtSelectablePageData GetSelectablePageDataFromPageID(int i_pageID)
        {
            CDtSelectablePageData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

                // This overload searches the window's current PreviewInfoList. A missing window,
                // missing preview data or missing list is treated as an error rather than as "not
                // found".
                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                if (null != win && null != win.PreviewData && null != win.PreviewData.PreviewInfoList)
                {
                    result = GetSelectablePageDataFromPageID(i_pageID, win.PreviewData.PreviewInfoList);
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("プレビュー情報を取得できませんでした。");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);
            }

            return result;
        }

        /// <summary>
        /// ページIDから選択可能ページの情報を取得します。
        /// </summary>
        /// <param name="i_pageID">ページID</param>
        /// <param name="i_previewItemDataCollection">検索対象のプレビュー情報</param>
        /// <returns>該当するページ情報。見つからない場合はnull</returns>
        public static CDtSelectablePageData GetSelectablePageDataFromPageID(int i_pageID, ObservableCollection<CDtPreviewItemData> i_previewItemDataCollection)
        {
            CDtSelectablePageData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

                if (null != i_previewItemDataCollection)
                {
                    bool isFound = false;
                    // Linear search over every item and then over each item's selectable pages;
                    // the isFound flag ends both loops at the first page whose ID matches, so with
                    // duplicate IDs the earliest item wins. Null items and null page lists are
                    // skipped, and null is returned when nothing matches.
                    for (int itemIndex = 0; !isFound && itemIndex < i_previewItemDataCollection.Count; itemIndex++)
                    {
                        if (null != i_previewItemDataCollection[itemIndex] &&
                            null != i_previewItemDataCollection[itemIndex].SelectablePageList)
                        {
                            ObservableCollection<CDtSelectablePageData> pageList = i_previewItemDataCollection[itemIndex].SelectablePageList;
                            for (int pageIndex = 0; !isFound && pageIndex < pageList.Count; pageIndex++)
                            {
                                // ID comparison uses Equals on the int ID, so only an exact match
                                // counts.
                                if (null != pageList[pageIndex] && i_pageID.Equals(pageList[pageIndex].ID))
                                {
                                    result = pageList[pageIndex];
                                    isFound = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("プレビュー情報を取得できませんでした。");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);
            }

            return result;
        }

        /// <summary>
        /// 選択アイテムのうち一番左上にあるページ情報を取得します。
        /// </summary>
        /// <returns>一番左上の選択アイテム。選択がない場合はnull</returns>
        public static CDtSelectablePageData GetSelectedFirstPageItemData()
        {
            CDtSelectablePageData result = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                if (null != win && null != win.PreviewData &&
                    null != win.PreviewData.PreviewInfoList &&
                    null != win.PreviewData.SelectedItems)
                {
                    ObservableCollection<CDtPreviewItemData> previewInfoList = win.PreviewData.PreviewInfoList;
                    ObservableCollection<CDtSelectablePageData> selectedItems = win.PreviewData.SelectedItems;
                    // With no items or no selection the method returns null rather than throwing.
                    if (0 < previewInfoList.Count && 0 < selectedItems.Count)
                    {
                        // Starts at int.MaxValue so that any real index compares as smaller; it is
                        // only read once firstItem is set.
                        int firstPageIndex = int.MaxValue;
                        CDtSelectablePageData firstItem = null;

                        for (int selectedIndex = 0; selectedIndex < selectedItems.Count; selectedIndex++)
                        {
                            CDtSelectablePageData selectedItem = selectedItems[selectedIndex];
                            // ImageNo is 1-based and must point into PreviewInfoList; a selected
                            // item outside 1..Count, or a null entry, means the selection and the
                            // item list are out of sync.
                            if (null == selectedItem || selectedItem.ImageNo < 1 || previewInfoList.Count < selectedItem.ImageNo)
                            {
                                InvalidOperationException exp = new InvalidOperationException("選択アイテムのデータが不正です。");
                                CDtDefines.Logger.LogError("{0}", exp.Message);
                                throw exp;
                            }

                            int pageIndex = int.MinValue;
                            // The item that owns a selected page is looked up by position, ImageNo
                            // - 1, and the page's place within that item's SelectablePageList is
                            // its left-to-right order.
                            CDtPreviewItemData itemData = previewInfoList[selectedItem.ImageNo - 1];
                            if (null != itemData && null != itemData.SelectablePageList)
                            {
                                pageIndex = itemData.SelectablePageList.IndexOf(selectedItem);
                            }

                            if (pageIndex < 0)
                            {
                                InvalidOperationException exp = new InvalidOperationException("ページデータが不正です。");
                                CDtDefines.Logger.LogError("{0}", exp.Message);
                                throw exp;
                            }

                            // Upper-left means the smallest ImageNo first, with ties broken by the
                            // position inside that image's page list. For example, selected pages
                            // at (image 3, index 1), (image 2, index 4) and (image 2, index 0)
                            // give (image 2, index 0).
                            bool isUpperLeft = false;
                            if (null == firstItem)
                            {
                                isUpperLeft = true;
                            }
                            else if (selectedItem.ImageNo == firstItem.ImageNo)
                            {
                                isUpperLeft = (pageIndex < firstPageIndex);
                            }
                            else
                            {
                                isUpperLeft = (selectedItem.ImageNo < firstItem.ImageNo);
                            }

                            if (isUpperLeft)
                            {
                                firstItem = selectedItem;
                                firstPageIndex = pageIndex;
                            }

                            //先頭ページの先頭が見つかったらそれ以上の検索は不要
                            if (1 == firstItem.ImageNo && 0 == firstPageIndex)
                            {
                                break;
                            }
                        }

                        result = firstItem;
                    }
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("プレビュー情報を取得できませんでした。");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);
            }

            return result;
        }

        /// <summary>
        /// 一番左上の選択アイテムが表示されるようにスクロールします。
        /// </summary>
        public void ScrollSelectedFirstItemIntoView()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                CDtSelectablePageData selectedFirstItem = GetSelectedFirstPageItemData();
                if (null != selectedFirstItem)
                {
                    CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                    if (null != win)
                    {
                        // In whole-page mode each image is one scroll unit, so scrolling is by
                        // image number; otherwise it is by the selectable page's ID so that a page
                        // inside a multi-page image is brought into view.
                        if (win.ZoomMode.Equals(DtZoomMode.WholePage))
                        {
                            UpdateVisibleImage(selectedFirstItem.ImageNo, false);
                        }
                        else
                        {
                            UpdateVisibleSelectablePage(selectedFirstItem.ID, false);
                        }
                    }
                    else
                    {
                        InvalidOperationException exp = new InvalidOperationException("MainWindowを取得できませんでした。");
                        CDtDefines.Logger.LogError("{0}", exp.Message);
                        throw exp;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定した画像が表示されるようにスクロールします。
        /// </summary>
        /// <param name="i_targetImageNo">表示する画像番号</param>
        /// <param name="i_scrollToItemTop">アイテムの先頭までスクロールするかどうか</param>
        public void UpdateVisibleImage(int i_targetImageNo, bool i_scrollToItemTop)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                if (null != win && null != win.PreviewData && null != win.PreviewData.PreviewInfoList)
                {
                    // Nothing scrolls when there are no items. A target of 0 or less uses the
                    // overload without an image number, which is how a cleared m_scrollToItem is
                    // handled.
                    if (0 < win.PreviewData.PreviewInfoList.Count)
                    {
                        if (0 < i_targetImageNo)
                        {
                            PreviewArea.UpdateVisibleItem(i_targetImageNo, i_scrollToItemTop);
                        }
                        else
                        {
                            PreviewArea.UpdateVisibleItem(i_scrollToItemTop);
                        }
                    }
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("プレビュー情報を取得できませんでした。");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定した選択可能ページが表示されるようにスクロールします。
        /// </summary>
        /// <param name="i_pageID">ページID</param>
        /// <param name="i_scrollToItemTop">アイテムの先頭までスクロールするかどうか</param>
        public void UpdateVisibleSelectablePage(int i_pageID, bool i_scrollToItemTop)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                if (null != win && null != win.PreviewData && null != win.PreviewData.PreviewInfoList)
                {
                    if (0 < win.PreviewData.PreviewInfoList.Count)
                    {
                        int selectablePageIndex = -1;
                        // The page ID is resolved to its owning image and to its index within that
                        // image's page list, which is what PreviewArea needs to scroll to a single
                        // page.
                        CDtSelectablePageData pageData = GetSelectablePageDataFromPageID(i_pageID);
                        if (null != pageData)
                        {
                            // ImageNo is 1-based, so the owning item sits at ImageNo - 1; if the
                            // page is not in that item's list, the index stays -1 and no scroll
                            // happens.
                            CDtPreviewItemData itemData = win.PreviewData.PreviewInfoList[pageData.ImageNo - 1];
                            if (null != itemData)
                            {
                                selectablePageIndex = itemData.SelectablePageList.IndexOf(pageData);
                            }

                            if (0 <= selectablePageIndex)
                            {
                                PreviewArea.UpdateVisibleItem(
                                    pageData.ImageNo, selectablePageIndex, i_scrollToItemTop, win.EditorPreviewManager);
                            }
                        }
                        else
                        {
                            // An ID that matches no selectable page is reported as an argument
                            // error, while an empty item list returns silently.
                            ArgumentOutOfRangeException exp = new ArgumentOutOfRangeException("i_pageID");
                            CDtDefines.Logger.LogError("{0}", exp.Message);
                            throw exp;
                        }
                    }
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("プレビュー情報を取得できませんでした。");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// プレビューを更新します。
        /// </summary>
        /// <param name="i_isAppend">途中から追加されたデータかどうか</param>
        /// <param name="i_information">更新情報</param>
        /// <param name="i_isRemakeImage">画像を作り直すかどうか</param>
        public void UpdatePreview(bool i_isAppend, CDtImageUpdateInformation i_information, bool i_isRemakeImage)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // m_isUpdatingAll is true for the rest of a full (non-append) update and is read
                // again after the zoom is set.
                if (!i_isAppend)
                {
                    m_isUpdatingAll = true;
                }

                // Once merging is disabled, either here by a remake request or by a zoom handler,
                // it stays disabled until the next updateAllPreviewPageData finally block
                // re-enables it.
                if (m_allowPreviewDataMerge)
                {
                    m_allowPreviewDataMerge = !i_isRemakeImage;
                }

                bool isZoomChanged = false;
                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                if (DtZoomMode.WholePage.Equals(win.ZoomMode))
                {
                    if (!i_isAppend)
                    {
                        // A full update in whole-page mode drops the stored maxima so that the fit
                        // zoom is derived only from the new page set.
                        m_logicalZoomData.Reset();
                    }

                    if (null != i_information)
                    {
                        // For an append, getLogicalZoom combines the stored pages with the new
                        // ones, and CutoffImageNo limits which pages count for the single-page or
                        // multi-page viewport choice.
                        int calculatedZoom = getLogicalZoom(
                            i_information.InformationList, i_isAppend, i_information.CutoffImageNo);
                        if (!win.Zoom.Equals(calculatedZoom))
                        {
                            //拡大率の変更によりプレビューが更新された場合は以降の更新を行わない
                            win.Zoom = calculatedZoom;
                            // For a non-append call m_isUpdatingAll is true here unless setting
                            // win.Zoom led to a nested UpdatePreview that cleared it in its
                            // finally. Only in that nested case is isZoomChanged set and this
                            // outer update skipped, because the nested call already rebuilt the
                            // items at the new zoom.
                            if (!m_isUpdatingAll && !i_isAppend)
                            {
                                isZoomChanged = true;
                            }
                        }
                    }
                }

                if (!isZoomChanged)
                {
                    if (i_isAppend)
                    {
                        // Append data may have been scaled for an older zoom, so updatePreview is
                        // told to rescale it to win.Zoom first.
                        m_isZoomChangeCompleted = false;
                    }
                    updatePreview(i_isAppend, i_information, null);
                }
            }
            finally
            {
                // Cleared in finally so that a thrown exception cannot leave later calls believing
                // a full update is in progress.
                m_isUpdatingAll = false;
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 画像の作成を停止します。
        /// </summary>
        public void StopCreatingImage()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Sets the explicit-stop flag before asking the creator to stop normally (false),
                // so the update methods' finally blocks will not restart creation on their own.
                if (null != m_imageCreator)
                {
                    m_isStopCreatingImageCalling = true;
                    m_imageCreator.StopCreatingImage(false);
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("m_imageCreatorがnullです");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 画像の作成を即時に停止します。
        /// </summary>
        public void DeadStopCreatingImage()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null != m_imageCreator)
                {
                    // Same as StopCreatingImage but passes true to the creator's stop, which this
                    // method's name describes as an immediate stop.
                    m_isStopCreatingImageCalling = true;
                    m_imageCreator.StopCreatingImage(true);
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("m_imageCreatorがnullです");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 画像の作成を開始します。
        /// </summary>
        /// <returns>作成を開始した場合はtrue</returns>
        public bool StartCreatingImage()
        {
            bool result = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null != m_imageCreator)
                {
                    // The explicit-stop flag is cleared even when a recorded creation failure
                    // prevents starting; in that case the method returns false and the creator
                    // stays stopped.
                    m_isStopCreatingImageCalling = false;
                    if (!m_hasImageCreationFailureOccurred)
                    {
                        m_imageCreator.StartCreatingImage();
                        result = true;
                    }
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("m_imageCreatorがnullです");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }

            return result;
        }

        /// <summary>
        /// 現在のページ番号をツールバーに表示します。
        /// </summary>
        public static void DisplayCurrentPage()
        {
            CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
            if (null != win && null != win.PreviewData && null != win.PreviewData.SelectedItems)
            {
                string currentPageText = string.Empty;
                // The toolbar shows a page number only when exactly one page is selected; with
                // zero or several selected, the field is cleared.
                if (1 == win.PreviewData.SelectedItems.Count)
                {
                    currentPageText = win.PreviewData.SelectedItems[0].ImageNo.ToString(Thread.CurrentThread.CurrentCulture);
                }
                win.m_controlToolBar.CurrentPageText.Text = currentPageText;
            }
        }

        /// <summary>
        /// 入力されたページ番号のページへ移動します。
        /// </summary>
        /// <param name="sender">ページ番号入力欄</param>
        /// <param name="e">キーイベントの引数</param>
        public void MoveCurrentPage(object sender, KeyEventArgs e)
        {
            try
            {
                try
                {
                    CDtDefines.Logger.LogLocalFunctionStart(
                        this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                    // Only the Return key triggers navigation; other keys pass through without
                    // effect.
                    if (null == e || e.Key != Key.Return)
                    {
                        return;
                    }

                    CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                    if (null == win || null == win.PreviewData || null == win.PreviewData.PreviewInfoList)
                    {
                        return;
                    }

                    TextBox currentPageTextBox = sender as TextBox;
                    // The page box must have focus, so a Return delivered while focus is elsewhere
                    // is ignored.
                    if (!currentPageTextBox.IsFocused)
                    {
                        return;
                    }

                    // Parsing uses the current culture; non-numeric text raises FormatException
                    // and too-large text raises OverflowException, and both are caught below to
                    // restore the displayed number.
                    int pageNo = Convert.ToInt32(currentPageTextBox.Text, Thread.CurrentThread.CurrentCulture);
                    int pageCount = win.PreviewData.PreviewInfoList.Count;
                    // Out-of-range input such as 5 with only 3 pages is not clamped; the field is
                    // reset to the current page instead.
                    if (pageNo < 1 || pageCount < pageNo)
                    {
                        DisplayCurrentPage();
                        return;
                    }

                    // The selection is replaced with the single page, and PreviewArea is asked to
                    // bring that image to the top of the view.
                    CDtPreviewItemsControl.UnSelectAll();
                    int pageIndex = pageNo - 1;
                    CDtPreviewItemsControl.Select(pageIndex);
                    PreviewArea.RangeStartItem = GetSelectablePageDataFromPageID(pageIndex);
                    UpdateVisibleImage(pageNo, true);
                }
                catch (FormatException err)
                {
                    CDtDefines.Logger.LogErrorException(err);
                    DisplayCurrentPage();
                }
                catch (OverflowException err)
                {
                    CDtDefines.Logger.LogErrorException(err);
                    DisplayCurrentPage();
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定したページを選択し、先頭のページへ移動します。
        /// </summary>
        /// <param name="i_pages">選択するページ番号</param>
        /// <param name="i_itemsList">プレビュー情報</param>
        public void MoveCurrentPage(IList<int> i_pages, ObservableCollection<CDtPreviewItemData> i_itemsList)
        {
            try
            {
                try
                {
                    CDtDefines.Logger.LogFunctionStart(
                        this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                    CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                    if (null == win || null == i_itemsList || null == i_pages)
                    {
                        return;
                    }

                    // Only the first requested page decides where to scroll; the rest are just
                    // selected.
                    int pageCount = i_itemsList.Count;
                    int pageNo = 0;
                    if (0 < i_pages.Count)
                    {
                        pageNo = i_pages[0];
                    }

                    // An empty list leaves pageNo at 0, which is treated like an invalid page and
                    // only refreshes the toolbar text.
                    if (pageNo < 1)
                    {
                        DisplayCurrentPage();
                        return;
                    }

                    // Too-large page numbers are clamped rather than rejected: [7] with 5 items
                    // scrolls to page 5.
                    if (pageCount < pageNo)
                    {
                        pageNo = pageCount;
                    }

                    TextBox currentPageTextBox = win.m_controlToolBar.CurrentPageText;
                    if (null == currentPageTextBox)
                    {
                        DisplayCurrentPage();
                        return;
                    }

                    string currentPageText = string.Empty;
                    // The toolbar shows the number only for a single-page request, matching
                    // DisplayCurrentPage's rule for a single selection.
                    if (1 == i_pages.Count)
                    {
                        currentPageText = Convert.ToString(pageNo, Thread.CurrentThread.CurrentCulture);
                    }
                    currentPageTextBox.Text = currentPageText;

                    CDtPreviewItemsControl.UnSelectAll();
                    int pageIndex = pageNo - 1;
                    // Each converted index is selected against i_itemsList rather than the
                    // window's current list, because this runs before the new list is assigned to
                    // PreviewData.
                    IList<int> pageIndexList = CDtBrowserConvertUtility.ConvertPageIndexList(i_pages);
                    foreach (int selectIndex in pageIndexList)
                    {
                        CDtPreviewItemsControl.Select(selectIndex, i_itemsList);
                    }
                    PreviewArea.RangeStartItem = GetSelectablePageDataFromPageID(pageIndex, i_itemsList);

                    //表示されるまでスクロールを繰り返すスレッドを開始します。
                    StopThread();
                    // The scroll is retried from a background STA thread because the target page
                    // may not be laid out yet. StopThread first ensures that this panel runs at
                    // most one such thread.
                    m_updateVisibleThread = new Thread(new ParameterizedThreadStart(threadProc));
                    m_updateVisibleThread.SetApartmentState(ApartmentState.STA);
                    m_updateVisibleThread.IsBackground = true;
                    m_updateVisibleThread.Name = "UpdateVisible_SelectedItem";
                    // threadProc expects exactly this two-element array of the page number and the
                    // window's Dispatcher, and returns at once for any other shape.
                    m_updateVisibleThread.Start(new object[] { pageNo, win.Dispatcher });
                }
                catch (FormatException err)
                {
                    CDtDefines.Logger.LogErrorException(err);
                    DisplayCurrentPage();
                }
                catch (OverflowException err)
                {
                    CDtDefines.Logger.LogErrorException(err);
                    DisplayCurrentPage();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 表示位置更新スレッドを停止します。
        /// </summary>
        public void StopThread()
        {
            // m_isVisible is set before Abort so that the retry loop's condition also ends it if
            // the thread reaches its next check.
            if (null != m_updateVisibleThread && m_updateVisibleThread.IsAlive)
            {
                m_isVisible = true;
                m_updateVisibleThread.Abort();
                m_updateVisibleThread = null;
            }
        }
        #endregion

        #region private メソッド

        /// <summary>
        /// プレビュー情報から画像情報の一覧を取得します。
        /// </summary>
        /// <returns></returns>
        private static List<CDtImageInformation> getImageInformationsFromPreviewItemData()
        {
            List<CDtImageInformation> previewImages = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                ObservableCollection<CDtPreviewItemData> previewItemDataCollection = win.PreviewData.PreviewInfoList;
                // The result is a new List, so callers such as getLogicalZoom and
                // createLogicalZoomData can add and remove entries without altering
                // PreviewInfoList, although the entries themselves are the items' own information
                // objects.
                IEnumerable<CDtImageInformation> imageInformations = previewItemDataCollection.Select(information => information.ImageInformation);
                previewImages = imageInformations.ToList();
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);
            }

            return previewImages;
        }

        /// <summary>
        /// レイアウトサイズからマージンを決定します。
        /// </summary>
        /// <param name="i_information">計算対象</param>
        /// <returns>計算結果</returns>
        private static Thickness determineLayoutMargin(CDtImageInformation i_information)
        {
            // Starts from the one-sided default margin. In whole-page mode each axis is made
            // symmetric by taking the larger side, for example left 4 and right 10 become 10 and
            // 10. Other modes return the default unchanged.
            Thickness result = CDtPreviewDefines.MARGIN_ONE_SIDE;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

                if (null != i_information)
                {
                    CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                    switch (win.ZoomMode)
                    {

                        case DtZoomMode.WholePage:

                            double maxMargin = Math.Max(result.Left, result.Right);
                            result.Left = maxMargin;
                            result.Right = maxMargin;

                            maxMargin = Math.Max(result.Top, result.Bottom);
                            result.Top = maxMargin;
                            result.Bottom = maxMargin;

                            break;
                        default:
                            break;

                    }
                }
                else
                {
                    ArgumentNullException exp = new ArgumentNullException("i_information");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

            }

            return result;
        }

        private void updateSelectedItemInformation(ObservableCollection<CDtPreviewItemData> i_itemsList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                if (win != null && null != win.PreviewData && null != win.PreviewData.SelectedItems)
                {
                    CDtPreviewData previewData = win.PreviewData;
                    if (0 < previewData.SelectedItems.Count && null != this.PreviewArea)
                    {
                        #region 履歴情報更新
                        // Selected IDs are copied first because clearing SelectedItems would
                        // otherwise lose them before they can be re-selected against the new
                        // items.
                        int[] selectedItemIDArray = new int[previewData.SelectedItems.Count];
                        for (int count = 0; count < previewData.SelectedItems.Count; count++)
                        {
                            selectedItemIDArray[count] = previewData.SelectedItems[count].ID;
                        }

                        try
                        {
                            // 選択アイテム情報変更中にアイテム情報の再描画が発生した時に、
                            // 選択アイテムをコントロールに反映させると選択解除イベントが呼ばれるため
                            // 選択アイテム情報変更中に再描画が発生しないようにイベント解除する。
                            win.DeleteSelectedItemsCollectionChangedEventHandler();
                            // The collection-changed handler is detached only while clearing and
                            // is reattached in finally, so a failed Clear still leaves the window
                            // listening.
                            previewData.SelectedItems.Clear();
                        }
                        finally
                        {
                            win.AddSelectedItemsCollectionChangedEventHandler();
                        }

                        // Each saved ID is selected again in i_itemsList, so the selection now
                        // points at the new page objects instead of the ones being replaced.
                        for (int selectedItemIDArrayIndex = 0;
                            selectedItemIDArrayIndex < selectedItemIDArray.Length;
                            selectedItemIDArrayIndex++)
                        {
                            CDtPreviewItemsControl.Select(
                                selectedItemIDArray[selectedItemIDArrayIndex],
                                i_itemsList);
                        }
                        #endregion
                    }
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("プレビュー情報が取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

            }
        }

        /// <summary>
        /// PreviewItemDataを、レイアウトされた画像のマージンを加味してマージします。
        /// </summary>
        /// <param name="i_currentData">旧データ</param>
        /// <param name="i_newData">新データ</param>
        /// <param name="i_isWithoutImageInformationComparison">CDtImageInformationの比較を省略するかどうか</param>
        /// <returns>比較結果</returns>
        private static CDtPreviewItemData mergePreviewItemData(CDtPreviewItemData i_currentData, CDtPreviewItemData i_newData, bool i_isWithoutImageInformationComparison)
        {
            // The new item is always the one returned. When it matches the old item, it takes over
            // the old item's creation state, updated flag, name and thumbnail, so an
            // already-rendered image is reused instead of being recreated.
            CDtPreviewItemData result = i_newData;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

                bool isEqual = false;
                if (null != i_currentData &&
                    null != i_newData)
                {
                    // Height, width and margin must all be equal, and ImageInformation must also
                    // be equal unless the caller asks to skip it.
                    isEqual = i_currentData.Height.Equals(i_newData.Height);

                    if (isEqual)
                    {
                        isEqual = i_currentData.Width.Equals(i_newData.Width);
                    }

                    if (isEqual)
                    {
                        isEqual = i_currentData.Margin.Equals(i_newData.Margin);
                    }

                    if (isEqual && !i_isWithoutImageInformationComparison)
                    {
                        isEqual = i_currentData.ImageInformation.Equals(i_newData.ImageInformation);
                    }

                    if (isEqual)
                    {
                        bool isSelectablePageListEqual = false;
                        // The page lists count as equal only when both exist, have the same count,
                        // and each pair in which both entries are non-null is equal. A null list
                        // on either side makes the items unequal.
                        if (null != i_currentData.SelectablePageList &&
                            null != i_newData.SelectablePageList)
                        {
                            if (i_currentData.SelectablePageList.Count.Equals(i_newData.SelectablePageList.Count))
                            {
                                isSelectablePageListEqual = true;

                                for (int index = 0; (isSelectablePageListEqual && index < i_currentData.SelectablePageList.Count); index++)
                                {
                                    if (null != i_currentData.SelectablePageList[index] &&
                                        null != i_newData.SelectablePageList[index])
                                    {
                                        isSelectablePageListEqual = i_currentData.SelectablePageList[index].Equals(i_newData.SelectablePageList[index]);
                                    }
                                }
                            }
                        }

                        if (!isSelectablePageListEqual)
                        {
                            isEqual = false;
                        }
                    }

                    if (isEqual)
                    {
                        // Copying IconSource here is what lets createPreviewItemDataCollection
                        // tell a reused thumbnail apart from a lost one.
                        result.ImageState = i_currentData.ImageState;
                        result.IsUpdated = i_currentData.IsUpdated;
                        result.Name = i_currentData.Name;
                        result.IconSource = i_currentData.IconSource;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

            }

            return result;
        }

        /// <summary>
        /// PreviewItemDataのコレクションを作成します。
        /// </summary>
        /// <param name="i_currentCollection">現在のコレクション</param>
        /// <param name="i_isMergeAllowed">現在のコレクションのマージを許可するかどうか</param>
        /// <param name="i_information">更新情報</param>
        /// <param name="i_forcedRemakeImageNoList">強制的に作り直すページの配列</param>
        /// <returns></returns>
        private static CDtPreviewItemDataCreationResult createPreviewItemDataCollection(
            ObservableCollection<CDtPreviewItemData> i_currentCollection,
            bool i_isMergeAllowed,
            CDtImageUpdateInformation i_information,
            IList<int> i_forcedRemakeImageNoList)
        {
            CDtPreviewItemDataCreationResult result = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

                if (null == i_currentCollection)
                {
                    ArgumentNullException exp = new ArgumentNullException("i_currentCollection");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                if (null == i_information)
                {
                    ArgumentNullException exp = new ArgumentNullException("i_information");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                if (null == i_information.InformationList)
                {
                    ArgumentException exp = new ArgumentException("i_informationが不正");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                #region 作成変数定義
                result = new CDtPreviewItemDataCreationResult();
                List<int> clearCacheImageIndexList = new List<int>();
                List<int> changedIndexList = new List<int>();

                // Works on a copy so that the window's current list stays intact; the caller
                // decides how to apply the result.
                ObservableCollection<CDtPreviewItemData> createdCollection
                    = new ObservableCollection<CDtPreviewItemData>(i_currentCollection);

                List<int> forcedRemakeImageNoList = null;
                // Forced-remake numbers are honoured only when merging is allowed; when it is not,
                // every item is recreated anyway, so an empty list is used.
                if (null != i_forcedRemakeImageNoList & i_isMergeAllowed)
                {
                    forcedRemakeImageNoList = new List<int>(i_forcedRemakeImageNoList);
                }
                else
                {
                    forcedRemakeImageNoList = new List<int>();
                }
                #endregion

                #region 途中開始処理
                // A cutoff inside the current range means that page and everything after it will
                // be supplied again, so those positions are removed first.
                int startImageNo = i_information.CutoffImageNo;
                if (0 < startImageNo && startImageNo <= createdCollection.Count)
                {
                    int max = createdCollection.Count - 1;
                    int min = Math.Max(0, i_information.CutoffImageNo - 1);

                    // Removal runs from the end so that the indices stay valid. With 10 items and
                    // cutoff 7, indices 9, 8, 7 and 6 are removed and queued for cache clearing,
                    // leaving 6 items.
                    for (int index = max; min <= index; index--)
                    {
                        createdCollection.RemoveAt(index);
                        clearCacheImageIndexList.Add(index);
                    }
                }
                #endregion

                #region 値取得
                List<CDtImageInformation> informationList = i_information.InformationList;
                Int32 informationCount = informationList.Count;
                #endregion

                for (int infomationListIndex = 0; infomationListIndex < informationCount; infomationListIndex++)
                {
                    #region 作成
                    CDtImageInformation information = informationList[infomationListIndex];
                    // ImageNo is 1-based; a value of 0 or less is mapped to index 0 rather than to
                    // a negative index.
                    int currentIndex = Math.Max(0, information.ImageNo - 1);
                    CDtPreviewItemData newData = CDtEditorPreviewUtility.CreatePreviewItemData(information);

                    // Pages that land inside the existing range either merge with or replace the
                    // item at that position; pages beyond it are appended.
                    if (currentIndex < createdCollection.Count)
                    {
                        bool exchange = true;
                        if (i_isMergeAllowed)
                        {
                            if (null != forcedRemakeImageNoList
                            && 0 < forcedRemakeImageNoList.Count)
                            {
                                // Forced-remake entries are 1-based page numbers and each one is
                                // consumed when matched. For example, forced [3] with a page whose
                                // ImageNo is 3 is replaced instead of merged, and the list becomes
                                // empty.
                                int forceRemakeIndex = forcedRemakeImageNoList.IndexOf(currentIndex + 1);
                                if (0 <= forceRemakeIndex)
                                {
                                    exchange = false;
                                    forcedRemakeImageNoList.RemoveAt(forceRemakeIndex);
                                }
                            }
                        }
                        else
                        {
                            // With merging disallowed, as after a zoom change, every in-range item
                            // is replaced and its cache entry cleared.
                            exchange = false;
                        }

                        if (exchange)
                        {
                            // For a FadeIn update, image information differences are ignored when
                            // matching, and the merged item is then marked as still creating.
                            bool isWithoutImageInformationComparison
                                = (i_information.Effect == DtImageUpdateEffect.FadeIn);

                            // The merge compares against the item in the original collection at
                            // that position, not against the copy being built.
                            CDtPreviewItemData currentData = i_currentCollection[currentIndex];
                            CDtPreviewItemData exchangedData
                                = mergePreviewItemData(currentData, newData, isWithoutImageInformationComparison);
                            createdCollection[currentIndex] = exchangedData;

                            changedIndexList.Add(currentIndex);

                            if (null != currentData.IconSource && null == exchangedData.IconSource)
                            {
                                //表示したい画像があるハズが画像が表示されていない場合それは生成不良なのでクリアキャッシュ対象の配列に加える
                                clearCacheImageIndexList.Add(currentIndex);
                            }

                            // A faded-in item keeps its old thumbnail but is marked Creating and
                            // not updated, so it is queued again when it is within the preview
                            // area.
                            if (isWithoutImageInformationComparison)
                            {
                                exchangedData.ImageState = DtImageCreateState.Creating;
                                exchangedData.IsUpdated = false;
                            }
                        }
                        else
                        {
                            // A replaced item starts with no image, so its cache entry is queued
                            // for removal as well.
                            createdCollection[currentIndex] = newData;
                            changedIndexList.Add(currentIndex);
                            clearCacheImageIndexList.Add(currentIndex);
                        }
                    }
                    else
                    {
                        // An appended item's changed index is its actual position at the end of
                        // the collection, which matters if page numbers skip ahead.
                        changedIndexList.Add(createdCollection.Count);
                        createdCollection.Add(newData);
                    }
                    #endregion
                }

                // Any forced-remake page that matched no incoming page is treated as an invalid
                // request.
                if (0 < forcedRemakeImageNoList.Count)
                {
                    ArgumentException exp = new ArgumentException("i_forcedRemakeImageNoListの指定が不正");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                result.ClearCacheImageIndexList = clearCacheImageIndexList;
                result.ChangedIndexList = changedIndexList;
                result.CreatedCollection = createdCollection;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);
            }

            return result;
        }

        /// <summary>
        /// プレビューを更新します。
        /// </summary>
        /// <param name="i_isAppend">途中から追加されたデータかどうか</param>
        /// <param name="i_information">更新情報</param>
        /// <param name="i_forcedRemakeImageNoList">強制的に作り直すページの配列</param>
        private void updatePreview(
            bool i_isAppend,
            CDtImageUpdateInformation i_information,
            List<int> i_forcedRemakeImageNoList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                #region 拡大率修正
                // Applies the deferred rescale requested by an append update: the incoming list is
                // scaled in place to the current zoom, and the flag is cleared so that later
                // updates skip this step.
                if (!m_isZoomChangeCompleted)
                {
                    CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                    i_information.InformationList = changeImageInformationZoom(i_information.InformationList, win.Zoom, false);
                    m_isZoomChangeCompleted = true;
                }
                #endregion

                // updatePreview passes its forced-remake list straight through; UpdatePreview
                // always passes null here.
                updateAllPreviewPageData(i_isAppend, i_information, i_forcedRemakeImageNoList);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// すべてのプレビュー情報を更新します。
        /// ページ数からプレビューを更新します。
        /// </summary>
        /// <param name="i_isAppend">最初から描画するかどうか</param>
        /// <param name="i_pageCount">ページ数</param>
        public void UpdateAllPreviewPageData(bool i_isAppend, int i_pageCount)
        {
            // Rebuilds the items from the page count alone, without re-selecting pages.
            updateAllPreviewPageData(i_isAppend, i_pageCount, false, null);
        }
        /// <summary>
        /// すべてのプレビュー情報を更新します。
        /// ページ数からプレビューを更新します。
        /// </summary>
        /// <param name="i_isAppend">最初から描画するかどうか</param>
        /// <param name="i_pageCount">ページ数</param>
        public void UpdateAllPreviewPageData(bool i_isAppend, int i_pageCount, IList<int> i_selectPages)
        {
            // Same rebuild, followed by selecting i_selectPages and scrolling to the first of
            // them.
            updateAllPreviewPageData(i_isAppend, i_pageCount, true, i_selectPages);
        }

        /// <summary>
        /// すべてのプレビュー情報を更新します。
        /// ページ数からプレビューを更新します。
        /// </summary>
        /// <param name="i_isAppend">最初から描画するかどうか</param>
        /// <param name="i_pageCount">ページ数</param>
        /// <param name="i_isReselectPages">選択ページを再選択する</param>
        /// <param name="i_selectPages">選択ページ</param>
        private void updateAllPreviewPageData(bool i_isAppend, int i_pageCount, bool i_isReselectPages, IList<int> i_selectPages)
        {
            bool isCreating = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                ObservableCollection<CDtPreviewItemData> itemsList = null;
                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();

                //リセット処理
                try
                {
                    // Image creation must be set up before any rebuild, because the method stops,
                    // clears and restarts the creator.
                    if (null == m_imageCreator)
                    {
                        InvalidOperationException exp = new InvalidOperationException("インスタンスの状態が不正です");
                        CDtDefines.Logger.LogError("{0}", exp.Message);
                        throw exp;
                    }

                    // A full rebuild stops a running creator and empties its queue; isCreating
                    // remembers that it was running so that finally can start it again.
                    if (!i_isAppend)
                    {
                        if (!m_imageCreator.IsStopped)
                        {
                            StopCreatingImage();
                            isCreating = true;
                        }
                        m_imageCreator.ClearCreatePageQueue();
                    }

                    m_hasImageCreationFailureOccurred = false;
                    CDtPreviewData data = win.PreviewData;

                    // A cancel request causes an early return before the list is touched; the
                    // finally block still restarts creation and re-enables merging.
                    if (win.ShowPreviewData.PreviewCancelRequest)
                    {
                        return;
                    }

                    #region 決定したページ数分のプレビュー情報を作成
                    itemsList = new ObservableCollection<CDtPreviewItemData>();

                    // Each page is built from the window's size list at the current zoom, so page
                    // n uses SizeList[n - 1]; the cancel request is checked on every iteration so
                    // that long page counts can stop early.
                    for (int pageNo = 1; pageNo <= i_pageCount; pageNo++)
                    {
                        if (win.ShowPreviewData.PreviewCancelRequest)
                        {
                            return;
                        }

                        CDtImageInformation information = new CDtImageInformation();
                        information.OriginalImageSizeWithoutFrame = win.SizeList[pageNo - 1];
                        information.ImageNo = pageNo;
                        information.ChangeScale(win.Zoom / ZOOM_CONVERT_VALUE);
                        CDtPreviewItemData newData = CDtEditorPreviewUtility.CreatePreviewItemData(information);
                        itemsList.Add(newData);
                    }
                    #endregion

                    if (win.ShowPreviewData.PreviewCancelRequest)
                    {
                        return;
                    }

                    //一括更新時は情報を表示画像に適用し、イベントを発行させます。
                    data.PreviewInfoList.Clear();
                    // The selection and the range-start item are re-resolved against the new items
                    // before the list is assigned, so they never point at objects from the old
                    // list.
                    updateSelectedItemInformation(itemsList);
                    updateRangeStartItem(itemsList);
                    // The selected pages are stored in ShowPreviewData only when the list is
                    // non-empty.
                    if (i_isReselectPages)
                    {
                        MoveCurrentPage(i_selectPages, itemsList);
                        if (i_selectPages != null && i_selectPages.Count > 0)
                        {
                            win.ShowPreviewData.SetSelectedPages(i_selectPages);
                        }

                    }
                    // Assigning the property is what makes the new items visible to the preview
                    // area.
                    data.PreviewInfoList = itemsList;


                }
                catch (Exception err)
                {
                    CDtDefines.Logger.LogErrorException(err);
                    throw;
                }
            }
            finally
            {
                // Creation restarts if this call stopped it, or if it was already stopped without
                // an explicit StopCreatingImage request. If a recorded failure blocks the start,
                // only a warning is logged.
                if (isCreating || (m_imageCreator.IsStopped && !m_isStopCreatingImageCalling))
                {
                    bool isStarted = StartCreatingImage();
                    if (!isStarted)
                    {
                        CDtDefines.Logger.LogWarning("{0}", "StartCreatingImage()失敗");
                    }
                }
                // Merging is re-enabled here, so a no-merge request from a zoom handler or a
                // remake flag covers exactly one rebuild.
                m_allowPreviewDataMerge = true;
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// すべてのプレビュー情報を更新します。
        /// </summary>
        /// <param name="i_isAppend">最初から描画するかどうか</param>
        /// <param name="i_information">各ページ情報</param>
        /// <param name="i_forcedRemakeImageNoList">強制的に作り直すページの配列</param>
        private void updateAllPreviewPageData(
            bool i_isAppend,
            CDtImageUpdateInformation i_information,
            IList<int> i_forcedRemakeImageNoList)
        {
            bool isCreating = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null == i_information)
                {
                    ArgumentNullException exp = new ArgumentNullException("i_information");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                if (null == m_imageCreator)
                {
                    InvalidOperationException exp = new InvalidOperationException("インスタンスの状態が不正です");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();

                //リセット処理
                if (!i_isAppend)
                {
                    if (!m_imageCreator.IsStopped)
                    {
                        StopCreatingImage();
                        isCreating = true;
                    }
                    m_imageCreator.ClearCreatePageQueue();
                }

                // Each rebuild clears the recorded failure, so new items can be rendered again.
                m_hasImageCreationFailureOccurred = false;
                CDtPreviewData data = win.PreviewData;

                //作成対象データを作成します。
                CDtPreviewItemDataCreationResult createdData
                    = createPreviewItemDataCollection(
                        data.PreviewInfoList,
                        this.m_allowPreviewDataMerge,
                        i_information,
                        i_forcedRemakeImageNoList
                    );

                #region キャッシュ更新
                // 変更のあったページのキャッシュを削除します。

                int imageCount = win.PreviewData.PreviewInfoList.Count;

                // Only indices that exist in the current list are removed from the cache;
                // positions that are only being added have no cache entry.
                for (int previewUpdateImageIndex = 0;
                    previewUpdateImageIndex < createdData.ClearCacheImageIndexList.Count;
                    previewUpdateImageIndex++)
                {
                    int targetImageIndex = createdData.ClearCacheImageIndexList[previewUpdateImageIndex];

                    if (targetImageIndex < imageCount)
                    {
                        m_cacheManager.Remove(targetImageIndex);
                    }
                }
                #endregion

                if (i_isAppend)
                {
                    #region キャッシュ削除
                    int previewInfoCount = win.PreviewData.PreviewInfoList.Count;

                    // For an append, the live list is first trimmed to the new length so that
                    // pages cut off by the cutoff disappear.
                    if (0 < previewInfoCount)
                    {
                        int createdUpdateCollectionCount = createdData.CreatedCollection.Count;

                        while (createdUpdateCollectionCount < previewInfoCount)
                        {
                            previewInfoCount--;
                            data.PreviewInfoList.RemoveAt(previewInfoCount);
                        }
                    }
                    #endregion

                    #region プレビュー情報を表示画像に適用
                    // Changes are applied one item at a time so that each one raises its own
                    // collection event. With 10 current items, cutoff 7 and new pages 7, 8 and 9,
                    // the list is trimmed to 9 and indices 6, 7 and 8 are each replaced by
                    // RemoveAt plus Insert.
                    for (int index = 0; index < createdData.ChangedIndexList.Count; index++)
                    {
                        //PreviewInfoを更新します。更新ごと（現状は1ページごと）にイベントを発行させます。
                        int datind = createdData.ChangedIndexList[index];
                        CDtPreviewItemData itemToModify = createdData.CreatedCollection[datind];

                        if (win.PreviewData.PreviewInfoList.Count <= datind)
                        {
                            win.PreviewData.PreviewInfoList.Add(itemToModify);
                        }
                        else
                        {
                            win.PreviewData.PreviewInfoList.RemoveAt(datind);
                            win.PreviewData.PreviewInfoList.Insert(datind, itemToModify);
                        }
                    }

                    // The live list has just been edited in place, so the selection and the range
                    // start are resolved against it rather than against the created copy.
                    updateSelectedItemInformation(win.PreviewData.PreviewInfoList);
                    updateRangeStartItem(win.PreviewData.PreviewInfoList);
                    #endregion
                }
                else
                {
                    #region リセット
                    // A full update replaces the whole list at once instead of editing it item by
                    // item.
                    data.PreviewInfoList.Clear();
                    #endregion

                    #region プレビュー情報を表示画像に適用
                    //一括更新時は情報を表示画像に適用し、イベントを発行させます。

                    updateSelectedItemInformation(createdData.CreatedCollection);
                    updateRangeStartItem(createdData.CreatedCollection);

                    data.PreviewInfoList = createdData.CreatedCollection;
                    #endregion
                }
            }
            catch (Exception err)
            {
                CDtDefines.Logger.LogErrorException(err);
                throw;
            }
            finally
            {
                // Creation is restarted under the same rule as in the page-count overload, and
                // merging is re-enabled even when an exception is rethrown.
                if (isCreating || (m_imageCreator.IsStopped && !m_isStopCreatingImageCalling))
                {
                    bool isStarted = StartCreatingImage();
                    if (!isStarted)
                    {
                        CDtDefines.Logger.LogWarning("{0}", "StartCreatingImage()失敗");
                    }
                }
                m_allowPreviewDataMerge = true;
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        private void zoomChangedHandler(object i_sender, CDtZoomChangedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                if (win != null && null != win.PreviewData &&
                    null != win.PreviewData.SelectedItems &&
                    null != win.PreviewData.PreviewInfoList)
                {
                    // A zoom change invalidates the current scroll position; scrollChangedHandler
                    // or loadedHandler restores it later.
                    this.m_isUpdatedScrollPosition = false;
                    if (0 < win.PreviewData.PreviewInfoList.Count)
                    {   //表示位置を記憶
                        // With no selection, the top visible image is remembered so that the view
                        // can return to it after re-layout; with a selection, the selection drives
                        // scrolling instead.
                        if (0 == win.PreviewData.SelectedItems.Count)
                        {
                            this.m_scrollToItem = PreviewArea.GetVisibleTopItemNo();
                        }
                    }
                    if (!win.IsPreviewPanelInitialized)
                    {
                        win.InitializePreviewPanel();
                    }
                    // Merging is disabled so that every item is replaced and every cached image is
                    // cleared, because the thumbnails must be rendered again at the new size.
                    m_allowPreviewDataMerge = false;
                    CDtImageUpdateInformation imageUpdateInformation = new CDtImageUpdateInformation();
                    List<CDtImageInformation> imageInformationList = new List<CDtImageInformation>();
                    // Each page's information is cloned before rescaling, so the current items
                    // stay unchanged until the rebuild swaps them out.
                    foreach (CDtPreviewItemData itemData in win.PreviewData.PreviewInfoList)
                    {
                        CDtImageInformation info = itemData.ImageInformation.Clone();
                        info.ChangeScale(win.Zoom / ZOOM_CONVERT_VALUE);
                        imageInformationList.Add(info);
                    }

                    imageUpdateInformation.InformationList = imageInformationList;
                    // This goes through the panel held by the window, not necessarily this
                    // instance, as a full non-append update without a forced remake.
                    win.PreviewPanel.UpdatePreview(false, imageUpdateInformation, false);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

            }
        }

        /// <summary>
        /// 画像情報を変更します。
        /// </summary>
        /// <param name="i_informationList">画像情報</param>
        /// <param name="i_zoom">変更後の画像情報</param>
        /// <param name="i_isCloneReturn">コピーを返すかどうか</param>
        private static List<CDtImageInformation> changeImageInformationZoom(List<CDtImageInformation> i_informationList, int i_zoom, bool i_isCloneReturn)
        {
            List<CDtImageInformation> result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

                if (null == i_informationList)
                {
                    ArgumentNullException exp = new ArgumentNullException("i_informationList");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
                // The zoom must lie within the preview limits and also must not exceed the toolbar
                // slider's maximum rate.
                if (i_zoom < CDtPreviewDefines.ZOOM_MINIMUM || CDtPreviewDefines.ZOOM_MAXIMUM < i_zoom)
                {
                    ArgumentOutOfRangeException exp = new ArgumentOutOfRangeException("i_zoom");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                if (null != win && win.m_controlToolBar.ZoomSliderData.MaxZoomRate < i_zoom)
                {
                    ArgumentOutOfRangeException exp = new ArgumentOutOfRangeException("i_zoom");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                double zoomRate = i_zoom / ZOOM_CONVERT_VALUE;

                int count = i_informationList.Count;
                // With i_isCloneReturn true, scaled copies are returned in a new list and the
                // input is left alone; with false, the input entries are scaled in place and the
                // same list is returned. A zoom of 75 gives a factor of 0.75.
                if (i_isCloneReturn)
                {
                    result = new List<CDtImageInformation>();
                }
                else
                {
                    result = i_informationList;
                }
                for (int index = 0; index < count; index++)
                {
                    if (i_isCloneReturn)
                    {
                        result.Add(CDtImageInformation.ChangeScale(i_informationList[index], zoomRate));
                    }
                    else
                    {
                        result[index].ChangeScale(zoomRate);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

            }

            return result;
        }
        private void zoomModeChangedHandler(object i_sender, CDtZoomModeChangedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                if (null != win &&
                    null != win.PreviewData &&
                    null != win.PreviewData.PreviewInfoList)
                {
                    if (null != i_e)
                    {
                        //履歴初期化
                        this.m_isUpdatedScrollPosition = false;

                        bool isUpdated = false;

                        // Any mode other than Normal gets a freshly computed fit zoom from all
                        // current pages. Normal mode instead drops the stored maxima, so that a
                        // later switch back recomputes them from scratch.
                        if (!i_e.ZoomMode.Equals(DtZoomMode.Normal))
                        {
                            int calculatedZoom = getLogicalZoom();

                            // When the computed zoom differs, setting win.Zoom is the only action
                            // taken here, and the scroll and merge bookkeeping below is skipped.
                            if (!calculatedZoom.Equals(win.Zoom))
                            {
                                win.Zoom = calculatedZoom;
                                isUpdated = true;
                            }
                        }
                        else
                        {
                            this.m_logicalZoomData.Reset();
                        }

                        // When the zoom value did not change, the top visible image is remembered,
                        // the panel is initialised if needed, and merging is disabled for the next
                        // rebuild.
                        if (!isUpdated)
                        {
                            if (0 == win.PreviewData.SelectedItems.Count)
                            {
                                m_scrollToItem = PreviewArea.GetVisibleTopItemNo();
                            }
                            if (!win.IsPreviewPanelInitialized)
                            {
                                win.InitializePreviewPanel();
                            }
                            m_allowPreviewDataMerge = false;
                        }
                    }
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("MainWindowが取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

            }
        }

        /// <summary>
        /// 最小のズームサイズを論理倍率から求める
        /// </summary>
        /// <param name="i_imageInformation">画像情報</param>
        /// <param name="i_isAppendUpdate">差し込み更新かどうか</param>
        /// <param name="i_cutoffImageNo">差し込み更新開始ページ</param>
        /// <returns></returns>
        private int getLogicalZoom(IList<CDtImageInformation> i_imageInformation, bool i_isAppendUpdate, int i_cutoffImageNo)
        {
            int result = 0;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null == i_imageInformation)
                {
                    ArgumentNullException exp = new ArgumentNullException("i_imageInformation");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                // A full update supplies every page, but an append supplies only new pages, so
                // createLogicalZoomData is told whether it must rebuild the complete page set.
                bool isEntireInformation = !i_isAppendUpdate;
                CDtLogicalZoomData zoomData = createLogicalZoomData(i_imageInformation, i_cutoffImageNo, isEntireInformation);

                IList<CDtImageInformation> informations = i_imageInformation;

                // For an append, the single-page or multi-page decision is based on the stored
                // pages plus any new page whose index lies past the stored count; pages that
                // overlap the stored range are not added twice.
                if (i_isAppendUpdate)
                {
                    informations = getImageInformationsFromPreviewItemData();
                    for (int index = 0; index < i_imageInformation.Count; index++)
                    {
                        CDtImageInformation currentInformation = i_imageInformation[index];
                        int targetIndex = currentInformation.ImageNo - 1;
                        if (targetIndex >= informations.Count)
                        {
                            informations.Add(currentInformation);
                        }
                    }
                }

                bool isMultiPage = false;
                // With a cutoff, only pages before it count, and Take(2) stops the scan once two
                // are found. For example, cutoff 2 leaves only page 1, so the layout is treated as
                // single-page.
                if (0 < i_cutoffImageNo)
                {
                    var resultTargetImageInformations = informations.Where(item => item.ImageNo < i_cutoffImageNo);
                    if (1 < resultTargetImageInformations.Take(2).Count())
                    {
                        isMultiPage = true;
                    }
                    else
                    {
                        isMultiPage = false;
                    }
                }
                else
                {
                    isMultiPage = (1 < informations.Count);
                }
                result = calculateLogicalZoom(zoomData, isMultiPage);

                // The new maxima are stored so that the next append can compare against them.
                m_logicalZoomData = zoomData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }

            return result;
        }

        /// <summary>
        /// 最小のズームサイズを論理倍率から求める
        /// </summary>
        /// <returns></returns>
        private int getLogicalZoom()
        {
            int result = 0;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                List<CDtImageInformation> previewImages = getImageInformationsFromPreviewItemData();
                CDtLogicalZoomData zoomData = createLogicalZoomData(previewImages, 0, true);
                //プレビューが1ページかどうかで計算が変わる
                bool isMultiPage = (1 < previewImages.Count);
                // The multi-page case reserves room for a vertical scrollbar when the viewport is
                // measured.
                result = calculateLogicalZoom(zoomData, isMultiPage);

                this.m_logicalZoomData = zoomData;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }

            return result;
        }

        /// <summary>
        /// 最小のズームサイズを論理倍率から求める
        /// </summary>
        /// <param name="i_logicalZoomData">論理的な拡大率</param>
        /// <param name="i_isMultiplePage">複数ページかどうか</param>
        /// <returns></returns>
        private int calculateLogicalZoom(CDtLogicalZoomData i_logicalZoomData, bool i_isMultiplePage)
        {
            int ret = 0;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                if (null == i_logicalZoomData)
                {
                    ArgumentNullException excep = new ArgumentNullException("i_logicalZoomData");
                    CDtDefines.Logger.LogError("{0}", excep.Message);
                    throw excep;
                }
                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();

                if (null != win)
                {
                    // MaxWidth and MaxHeight include margins; calculateWidthZoom and
                    // calculateHeightZoom subtract them again to get the bare page size.
                    Size imageSizeWithMargin = new Size(i_logicalZoomData.MaxWidth, i_logicalZoomData.MaxHeight);
                    Thickness margin = i_logicalZoomData.Margin;
                    double zoom = 0;

                    // Only whole-page mode computes a fit. It takes the smaller of the width and
                    // height fits so that the page fits both ways, and truncates, so 0.8567
                    // becomes 85. In other modes zoom stays 0, which clamps to the minimum.
                    if (win.ZoomMode.Equals(DtZoomMode.WholePage))
                    {
                        Size areaSize = getAvailableViewport(i_isMultiplePage);

                        double widthZoom = calculateWidthZoom(
                            imageSizeWithMargin, areaSize, margin);
                        double heightZoom = calculateHeightZoom(
                            imageSizeWithMargin, areaSize, margin);
                        if (widthZoom < heightZoom)
                        {
                            zoom = widthZoom;
                        }
                        else
                        {
                            zoom = heightZoom;
                        }
                    }
                    // double丸め誤差吸収
                    ret = (int)Math.Truncate(zoom * ZOOM_CONVERT_VALUE);
                    // 最大許容範囲で丸め込む
                    if (ret < CDtPreviewDefines.ZOOM_MINIMUM)
                    {
                        ret = CDtPreviewDefines.ZOOM_MINIMUM;
                    }
                    else if (CDtPreviewDefines.ZOOM_MAXIMUM < ret)
                    {
                        ret = CDtPreviewDefines.ZOOM_MAXIMUM;
                    }

                    // After the fixed limits are applied, the slider's maximum rate caps the
                    // result as well, so the zoom never exceeds what the toolbar can show.
                    if (ret > win.m_controlToolBar.ZoomSliderData.MaxZoomRate)
                    {
                        ret = win.m_controlToolBar.ZoomSliderData.MaxZoomRate;
                    }
                    this.m_isZoomCalculated = true;
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("MainWindowが取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

            }

            return ret;
        }

        /// <summary>
        /// 縦スクロールバーの出方によって使用可能なビュー領域を求めます。
        /// </summary>
        /// <param name="i_isVerticalScrollBarVisible">強制的に常に出るものとして扱う場合はtrue</param>
        /// <returns>計算結果</returns>
        private Size getAvailableViewport(bool i_isVerticalScrollBarVisible)
        {
            Size result = Size.Empty;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                ScrollBar verticalScrollBar = null;
                ScrollBar holizontalScrollBar = null;
                // The ScrollViewer is looked up by name in PreviewArea's template. If it is not
                // found, Size.Empty is returned unchanged.
                ScrollViewer scrollViewer = PreviewArea.Template.FindName("PreviewScrollViewer", PreviewArea) as ScrollViewer;

                if (null != scrollViewer)
                {
                    // The viewport size excludes visible scrollbars, so their size is added back
                    // to get the full area.
                    result = new Size(scrollViewer.ViewportWidth, scrollViewer.ViewportHeight);
                    verticalScrollBar = scrollViewer.Template.FindName("PART_VerticalScrollBar", scrollViewer) as ScrollBar;
                    holizontalScrollBar = scrollViewer.Template.FindName("PART_HorizontalScrollBar", scrollViewer) as ScrollBar;

                    // Both template scrollbars must be found before any correction is made;
                    // otherwise the raw viewport size is used.
                    if (null != verticalScrollBar && null != holizontalScrollBar)
                    {
                        if (verticalScrollBar.Visibility.Equals(Visibility.Visible))
                        {
                            result.Width += verticalScrollBar.Width;
                        }

                        if (holizontalScrollBar.Visibility.Equals(Visibility.Visible))
                        {
                            result.Height += holizontalScrollBar.Height;
                        }

                        // 強制的に縦のスクロールバーを出すことを想定して、
                        // ビュー領域の幅を小さくみつもります。
                        if (i_isVerticalScrollBarVisible)
                        {
                            // For multiple pages the width is reduced by one vertical scrollbar
                            // and floored at 0. For example, a viewport of 800 with a visible
                            // 17-pixel bar becomes 817 and then 800 again.
                            result.Width = Math.Max(
                                (result.Width - verticalScrollBar.Width), 0);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

            }

            return result;
        }

        /// <summary>
        /// 幅だけからズーム値を計算する
        /// </summary>
        /// <param name="i_imageSizeWithMargin">画像サイズ</param>
        /// <param name="i_areaSize">表示できるサイズ</param>
        /// <param name="i_margin">マージン</param>
        /// <returns>計算結果</returns>
        private static double calculateWidthZoom(Size i_imageSizeWithMargin, Size i_areaSize, Thickness i_margin)
        {
            double ret = 0;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

                // The guard makes sure the divisor, the page width without margins, is positive,
                // and returns 0 otherwise.
                double horizontalMargin = i_margin.Left + i_margin.Right;
                if (0 < i_imageSizeWithMargin.Width && horizontalMargin < i_imageSizeWithMargin.Width)
                {   //ゼロ除算防止
                    // Both margins are subtracted, plus their difference, which leaves room equal
                    // to twice the larger margin. With area 817, left and right 10 and width 620,
                    // usable is 797 over 600, giving about 1.328.
                    double usableWidth = i_areaSize.Width - horizontalMargin;
                    usableWidth -= Math.Abs(i_margin.Left - i_margin.Right);
                    ret = usableWidth / (i_imageSizeWithMargin.Width - horizontalMargin);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

            }

            return ret;
        }

        /// <summary>
        /// 高さだけからズーム値を計算する
        /// </summary>
        /// <param name="i_imageSizeWithMargin">画像サイズ</param>
        /// <param name="i_areaSize">表示サイズ</param>
        /// <param name="i_margin">マージンサイズ</param>
        /// <returns>計算結果</returns>
        private static double calculateHeightZoom(Size i_imageSizeWithMargin, Size i_areaSize, Thickness i_margin)
        {
            double ret = 0;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

                // Same calculation vertically: the usable height is the area minus top and bottom
                // margins and their difference, divided by the page height without margins, with 0
                // when that height is not positive.
                double VerticalMargin = i_margin.Top + i_margin.Bottom;
                if (0 < i_imageSizeWithMargin.Height && VerticalMargin < i_imageSizeWithMargin.Height)
                {   //ゼロ除算防止
                    double usableHeight = i_areaSize.Height - (i_margin.Top + i_margin.Bottom);
                    usableHeight -= Math.Abs(i_margin.Top - i_margin.Bottom);
                    ret = usableHeight / (i_imageSizeWithMargin.Height - VerticalMargin);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

            }

            return ret;
        }

        /// <summary>
        /// 画像幅高さ最大値の情報を生成
        /// </summary>
        /// <param name="i_imageInformationList">画像情報リスト</param>
        /// <param name="i_cutoffImageNo">差し込み更新開始ページ</param>
        /// <param name="i_isEntireInformation">保存している情報全てかどうか</param>
        /// <returns></returns>
        private CDtLogicalZoomData createLogicalZoomData(IList<CDtImageInformation> i_imageInformationList, int i_cutoffImageNo, bool i_isEntireInformation)
        {

            CDtLogicalZoomData ret = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null == i_imageInformationList)
                {
                    ArgumentNullException exp = new ArgumentNullException("i_imageInformationList");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }

                // Starts from a copy of the stored maxima so that pages not involved in this
                // update keep contributing.
                ret = this.m_logicalZoomData.Clone();
                bool calculate = false;
                int currentMaxHeightImageNo = ret.MaxHeightImageNo;
                int currentMaxWidthImageNo = ret.MaxWidthImageNo;
                // If a page that set a maximum is supplied again, its size may have changed, so
                // that maximum is cleared and must be found again by rescanning.
                if (0 < currentMaxHeightImageNo || 0 < currentMaxWidthImageNo)
                {
                    IEnumerable<int> currentMaxSizeImageNos = i_imageInformationList.Where(image =>
                        (image.ImageNo.Equals(currentMaxHeightImageNo)) ||
                        (image.ImageNo.Equals(currentMaxWidthImageNo))
                    ).Select(image => image.ImageNo);

                    foreach (int imageNo in currentMaxSizeImageNos)
                    {
                        if (currentMaxHeightImageNo.Equals(imageNo))
                        {
                            ret.SetMaxHeight(0, 0, 0, 0);
                            calculate = true;
                        }

                        if (currentMaxWidthImageNo.Equals(imageNo))
                        {
                            ret.SetMaxWidth(0, 0, 0, 0);
                            calculate = true;
                        }
                    }
                }

                //差し込み更新開始ページ以降に最大値がある場合はリセット
                currentMaxHeightImageNo = ret.MaxHeightImageNo;
                currentMaxWidthImageNo = ret.MaxWidthImageNo;
                // Pages from the cutoff onward are being replaced, so a maximum set by one of them
                // is cleared as well. For example, a height maximum from page 4 is cleared when
                // the cutoff is 3.
                if (0 < i_cutoffImageNo)
                {
                    if (i_cutoffImageNo <= currentMaxHeightImageNo)
                    {
                        ret.SetMaxHeight(0, 0, 0, 0);
                        calculate = true;
                    }

                    if (i_cutoffImageNo <= currentMaxWidthImageNo)
                    {
                        ret.SetMaxWidth(0, 0, 0, 0);
                        calculate = true;
                    }
                }

                List<CDtImageInformation> informationList = null;
                // The full page set is rebuilt only when partial data cleared a maximum; otherwise
                // scanning just the incoming pages can only raise the kept maxima.
                if (!i_isEntireInformation && calculate)
                {
                    //情報が一部で計算が必要な場合は情報全体を作ります。(ex.差込更新時)
                    informationList = getImageInformationsFromPreviewItemData();
                    if (0 < informationList.Count)
                    {
                        //append時は途中のInformationを消してから足さなければならない
                        //ページが欠ける場合は置き換え、増える場合は追加
                        if (0 < i_cutoffImageNo && i_cutoffImageNo <= informationList.Count)
                        {
                            // Stored pages from the cutoff onward are dropped, because the
                            // incoming list supplies them again.
                            int startPageNoMax = i_cutoffImageNo - 1;
                            informationList.RemoveRange(startPageNoMax, informationList.Count - startPageNoMax);
                        }
                        for (int extraPageNoIndex = 0; extraPageNoIndex < i_imageInformationList.Count; extraPageNoIndex++)
                        {
                            CDtImageInformation currentExtraInformation = i_imageInformationList[extraPageNoIndex];
                            int extraInsertIndex = currentExtraInformation.ImageNo - 1;
                            // Incoming pages are inserted at ImageNo - 1, or appended when that
                            // position lies past the end of the list.
                            if (informationList.Count < extraInsertIndex)
                            {
                                informationList.Add(currentExtraInformation);
                            }
                            else
                            {
                                informationList.Insert(extraInsertIndex, currentExtraInformation);
                            }
                        }
                    }
                    else
                    {
                        //保存情報がない場合は今回の情報のみで計算
                        informationList = new List<CDtImageInformation>(i_imageInformationList);
                    }
                }
                else
                {
                    //差し込み更新以外は今の情報セットで計算する
                    informationList = new List<CDtImageInformation>(i_imageInformationList);
                }
                double maxHeight = ret.MaxHeight;
                double maxWidth = ret.MaxWidth;
                foreach (CDtImageInformation information in informationList)
                {
                    Size itemSize = information.GetOriginalImageSize();
                    Thickness margin = determineLayoutMargin(information);
                    // Each page is measured at its original size plus its layout margin; a larger
                    // height or width replaces the maximum together with its margins and page
                    // number.
                    double height = (itemSize.Height + margin.Top + margin.Bottom);
                    if (maxHeight < height)
                    {
                        maxHeight = height;
                        ret.SetMaxHeight(
                            height, margin.Top, margin.Bottom, information.ImageNo);
                    }

                    double width = (itemSize.Width + margin.Left + margin.Right);
                    if (maxWidth < width)
                    {
                        maxWidth = width;
                        ret.SetMaxWidth(width, margin.Left, margin.Right, information.ImageNo);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

            }

            return ret;
        }

        /// <summary>
        /// スクロールバーマウス操作イベントハンドラ
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        private void scrollChangedHandler(object i_sender, ScrollChangedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null != i_e)
                {
                    CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                    if (win != null)
                    {
                        if (null != win.PreviewData &&
                            null != win.PreviewData.PreviewInfoList && null != win.PreviewData.SelectedItems)
                        {
                            //ズーム変更が必要かどうか
                            bool isZoomChange = false;
                            //スクロール位置を更新するかどうか
                            bool isUpdateScroll = false;
                            //ズーム変更時の表示位置
                            int visirbleTopImageIndex = 0;

                            // Scroll handling applies only when there are items.
                            if (0 < win.PreviewData.PreviewInfoList.Count)
                            {
                                // The first scroll event after a zoom change or load restores the
                                // pending position, because otherwise the view stays wherever the
                                // re-layout left it.
                                if (!this.m_isUpdatedScrollPosition)
                                {
                                    //スクロール位置を更新しないとスクロールが変な位置に行く
                                    isUpdateScroll = true;
                                }
                                else
                                {
                                    // After the position has been restored, only a viewport size
                                    // change in whole-page mode triggers any work.
                                    if (win.ZoomMode.Equals(DtZoomMode.WholePage))
                                    {
                                        if (this.m_isUpdatedScrollPosition)
                                        {
                                            if (0 != i_e.ViewportHeightChange ||
                                                 0 != i_e.ViewportWidthChange)
                                            {
                                                if (0 == win.PreviewData.SelectedItems.Count)
                                                {
                                                    // With no selection, the top visible image is
                                                    // estimated from the vertical translation and the
                                                    // viewport height from before the change.
                                                    double value = Math.Abs(PreviewArea.GetVerticalTranslateTransform());

                                                    // When the viewport shrank and the content moved up,
                                                    // the movement is added back to the offset, so the
                                                    // estimate refers to the position before the change.
                                                    if (i_e.VerticalChange < 0 && i_e.ViewportHeightChange < 0)
                                                    {
                                                        value -= i_e.VerticalChange;
                                                    }

                                                    // Integer division plus 1 gives a 1-based image
                                                    // number. For example, an offset of 1500 with a
                                                    // previous viewport height of 600 gives image 3.
                                                    double viewPortHeight = i_e.ViewportHeight - i_e.ViewportHeightChange;
                                                    visirbleTopImageIndex = (int)Math.Truncate(value / viewPortHeight) + 1;
                                                }
                                                //表示領域変更時はサイズ修正
                                                isZoomChange = true;

                                                isUpdateScroll = true;
                                            }
                                        }
                                    }
                                }
                            }

                            // A resized viewport needs a new fit zoom; the remembered image is
                            // kept as the scroll target whether or not the zoom value changed.
                            if (isZoomChange)
                            {
                                int calculatedZoom = getLogicalZoom();
                                if (!calculatedZoom.Equals(win.Zoom))
                                {
                                    win.Zoom = calculatedZoom;
                                    this.m_scrollToItem = visirbleTopImageIndex;
                                }
                                else
                                {
                                    if (win.ZoomMode.Equals(DtZoomMode.WholePage))
                                    {
                                        //値が等しい場合でも位置は戻す
                                        this.m_scrollToItem = visirbleTopImageIndex;
                                    }
                                }
                            }
                            if (isUpdateScroll)
                            {
                                bool isSelectedItemVisible = false;
                                // Outside whole-page mode, when there is no pending target and
                                // pages are selected, the scroll is skipped if the upper-left
                                // selected page is already visible.
                                bool isForceUpdate = !win.ZoomMode.Equals(DtZoomMode.WholePage);
                                if (isForceUpdate)
                                {
                                    if (0 == this.m_scrollToItem)
                                    {
                                        if (0 < win.PreviewData.SelectedItems.Count)
                                        {
                                            //一番左上の選択アイテムを取得
                                            CDtSelectablePageData selectedFirstItem = GetSelectedFirstPageItemData();
                                            if (selectedFirstItem != null)
                                            {
                                                int visibleTopImageIndex = selectedFirstItem.ImageNo - 1;
                                                int visibleTopSelectablePageIndex = -1;
                                                if (0 <= visibleTopImageIndex &&
                                                    visibleTopImageIndex < win.PreviewData.PreviewInfoList.Count &&
                                                    win.PreviewData.PreviewInfoList[visibleTopImageIndex] != null &&
                                                    win.PreviewData.PreviewInfoList[visibleTopImageIndex].SelectablePageList != null)
                                                {
                                                    visibleTopSelectablePageIndex =
                                                        win.PreviewData.PreviewInfoList[visibleTopImageIndex].
                                                        SelectablePageList.IndexOf(selectedFirstItem);
                                                }

                                                if (0 <= visibleTopSelectablePageIndex)
                                                {
                                                    isSelectedItemVisible = PreviewArea.IsSelectableItemVisible(
                                                        selectedFirstItem.ImageNo,
                                                        visibleTopSelectablePageIndex
                                                    );
                                                }
                                                else
                                                {
                                                    InvalidOperationException exp
                                                        = new InvalidOperationException("ページデータが不正です。");
                                                    CDtDefines.Logger.LogError("{0}", exp.Message);
                                                    throw exp;
                                                }
                                            }
                                        }
                                    }
                                }

                                // An m_scrollToItem of 0 scrolls through the overload without an
                                // image number.
                                if (!isSelectedItemVisible)
                                {
                                    UpdateVisibleImage(
                                        this.m_scrollToItem,
                                        true
                                    );
                                }
                                // The target is consumed and the position marked as restored, so
                                // later scroll events do not jump back.
                                this.m_scrollToItem = 0;
                                this.m_isUpdatedScrollPosition = true;
                            }
                        }
                        else
                        {
                            InvalidOperationException exp = new InvalidOperationException("プレビュー情報を取得できませんでした。");
                            CDtDefines.Logger.LogError("{0}", exp.Message);
                            throw exp;
                        }

                    }
                    else
                    {
                        InvalidOperationException exp = new InvalidOperationException("MainWindowが取得できませんでした");
                        CDtDefines.Logger.LogError("{0}", exp.Message);
                        throw exp;
                    }
                }
                else
                {
                    ArgumentNullException exp = new ArgumentNullException("i_e");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        private void previewKeyDownEventHandler(object sender, KeyEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                     this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null != e)
                {
                    CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                    if (win != null)
                    {
                        // Tab handling applies only to edit previews. The key state is read from
                        // Keyboard rather than from the event arguments, so Shift on either side
                        // reverses the direction.
                        if (win.PreviewData.IsEditPreview)
                        {
                            if (Keyboard.IsKeyDown(Key.Tab))
                            {
                                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                                {
                                    CDtBrowserProcessManager.SetTabOrder(FocusNavigationDirection.Previous, DtPreviewWindow.MainWindow);
                                }
                                else
                                {
                                    CDtBrowserProcessManager.SetTabOrder(FocusNavigationDirection.Next, DtPreviewWindow.MainWindow);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// プレビュー画面でマウスホイールを操作したときの処理を行います。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        private void previewMouseWheelHandler(object i_sender, MouseWheelEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null != i_e)
                {
                    // Ctrl plus the wheel changes the zoom instead of scrolling, and the event is
                    // marked handled so that the area does not also scroll.
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                    {
                        //拡大率修正処理
                        changeZoomMouseWheel(i_e.Delta);

                        CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                        if (null != win)
                        {
                            // The focus visual style is removed around the Keyboard.Focus call and
                            // then restored.
                            var style = win.PreviewPanel.PreviewArea.FocusVisualStyle;
                            win.PreviewPanel.PreviewArea.FocusVisualStyle = null;
                            Keyboard.Focus(win.PreviewPanel.PreviewArea);
                            win.PreviewPanel.PreviewArea.FocusVisualStyle = style;
                        }

                        i_e.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// マウスホイールで拡大率を変更する
        /// </summary>
        /// <param name="i_mouseWheelDelta">マウスホイール操作量</param>
        private static void changeZoomMouseWheel(int i_mouseWheelDelta)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);

                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                if (null != win)
                {
                    // Wheel zoom always switches to Normal mode first, because a manual zoom
                    // replaces the fit-to-page zoom.
                    win.ZoomMode = DtZoomMode.Normal;

                    // A positive delta zooms in by the fixed step; zero or a negative delta zooms
                    // out by the same step.
                    if (0 < i_mouseWheelDelta)
                    {
                        win.Zoom = win.Zoom + CDtPreviewDefines.MOUSE_WHEEL_CHANGE_ZOOM;
                    }
                    else
                    {
                        win.Zoom = win.Zoom - CDtPreviewDefines.MOUSE_WHEEL_CHANGE_ZOOM;
                    }
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("MainWindowが取得できませんでした");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    "CDtPreviewPane." + CIwLogger.GetMethodName(), null);
            }
        }

        private void loadedHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // The fit zoom is computed on load only when it is marked as not yet calculated,
                // and win.Zoom is set only if the value differs.
                if (!this.m_isZoomCalculated)
                {
                    CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                    if (null != win)
                    {
                        this.m_isZoomCalculated = true;
                        int zoom = getLogicalZoom();
                        if (!zoom.Equals(win.Zoom))
                        {
                            win.Zoom = zoom;
                        }
                    }
                }

                // After loading there is no pending scroll target, and later scroll events are
                // treated as ordinary scrolling.
                this.m_scrollToItem = 0;
                this.m_isUpdatedScrollPosition = true;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// プレビューエリアにレイアウトされるページが、プレビューエリア内に入ったか否かが変更されたときのイベント処理を行います。
        /// </summary>
        /// <param name="i_sender">イベントの発行元</param>
        /// <param name="i_e">イベントの引数</param>
        private void previewLayoutedPageIsWithinPreviewAreaChangedHandler(object i_sender, EventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                bool isSenderSet = false;
                if (null != i_sender)
                {
                    CDtPreviewLayoutedPage itemComponent = i_sender as CDtPreviewLayoutedPage;

                    if (null != itemComponent)
                    {
                        CDtPreviewItemData itemData = itemComponent.DataContext as CDtPreviewItemData;
                        if (null != itemData)
                        {
                            //生成に失敗しているアイテムは処理対象外
                            bool isCandidateForClearCache = !itemData.ImageState.Equals(DtImageCreateState.CreateFailure);

                            // Pages that failed to render are left alone. Any other page gets the
                            // failure image once a failure has been recorded, which stops further
                            // rendering.
                            if (isCandidateForClearCache)
                            {
                                //画像作成の失敗が発生している場合は失敗画像に差し替えます。

                                if (!m_hasImageCreationFailureOccurred)
                                {
                                    // A page entering the view is either registered as cached, if
                                    // already rendered, or queued for rendering.
                                    if (itemData.IsWithinPreviewArea)
                                    {
                                        if (itemData.IsUpdated)
                                        {
                                            //キャッシュにのみ追加する
                                            m_cacheManager.Add(itemData.ImageNo - 1);
                                        }
                                        else
                                        {
                                            addCreatePageQueue(itemData);
                                        }
                                    }
                                    else
                                    {
                                        //キャッシュが作られていないデータであればキャッシュを増やしてはいけない

                                        if (itemData.IsUpdated)
                                        {
                                            // A rendered page leaving the view is the point where
                                            // the cache is checked against its threshold; pages
                                            // never rendered add nothing.
                                            bool isOverThreshold = m_cacheManager.IsOverThreshold();
                                            if (isOverThreshold)
                                            {
                                                //キャッシュが閾値を超えていればクリアします
                                                m_cacheManager.ClearCache(true);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    setFailureImage(itemData);
                                }
                            }

                            isSenderSet = true;
                        }
                    }

                    // The sender must be a laid-out page whose DataContext is item data; anything
                    // else is an error.
                    if (!isSenderSet)
                    {
                        InvalidOperationException exp = new InvalidOperationException("senderが不正です");
                        CDtDefines.Logger.LogError("{0}", exp.Message);
                        throw exp;
                    }
                }
                else
                {
                    ArgumentNullException exp = new ArgumentNullException("i_sender");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ページを生成キューに登録します。
        /// </summary>
        /// <param name="i_itemData"></param>
        private void addCreatePageQueue(CDtPreviewItemData i_itemData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null != m_imageCreator)
                {
                    if (null != i_itemData)
                    {
                        // Only items not yet rendered are queued; ImageIndex gets the 1-based
                        // image number.
                        if (!i_itemData.IsUpdated)
                        {
                            CDtCreateImageData newQueueData = new CDtCreateImageData();
                            newQueueData.ImageIndex = i_itemData.ImageNo;
                            newQueueData.PreviewItemData = i_itemData;

                            m_imageCreator.AddCreatePageQueue(newQueueData);
                            // Queuing restarts a running creator but does not start a stopped one,
                            // so an explicit stop stays in effect.
                            if (!m_imageCreator.IsStopped)
                            {
                                StartCreatingImage();
                            }
                            // The item is marked Creating after queuing, so its display can show
                            // that rendering is in progress.
                            i_itemData.ImageState = DtImageCreateState.Creating;

                        }
                    }
                    else
                    {
                        ArgumentNullException exp = new ArgumentNullException("i_itemData");
                        CDtDefines.Logger.LogError("{0}", exp.Message);
                        throw exp;
                    }
                }
                else
                {
                    InvalidOperationException exp
                        = new InvalidOperationException("PreviewImageCreatorが作成されていません");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 作成が完了したときのイベント処理を行います。
        /// </summary>
        /// <param name="i_sender"></param>
        /// <param name="i_e"></param>
        private void createImageCompletedEventHandler(object i_sender, CDtCreateImageCompletedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                CDtPreviewImageCreator imageCreator = i_sender as CDtPreviewImageCreator;
                if (null != imageCreator)
                {
                    if (null != i_e)
                    {
                        #region 処理開始
                        //エラー発生
                        if (i_e.IsFailed && i_e.Exception == null)
                        {
                            // A failure without an exception only swaps in the failure image, on
                            // the UI thread, and creation continues.
                            Action<CDtPreviewItemData> createFailure = setFailureImage;
                            this.Dispatcher.BeginInvoke(
                                DispatcherPriority.Normal,
                                createFailure, i_e.PreviewItemData);
                        }

                        if (i_e.IsFailed && i_e.Exception != null)
                        {
                            // 作成が失敗した場合は作成を停止し、例外処理を行います。
                            // メモリが足りない場合(OutOfMemoryException)はメモリを空けて再度作成を試みます。
                            m_imageCreator.StopCreatingImage(false);

                            Action<Exception, CDtPreviewItemData> createFailure = treatCreateImageException;
                            this.Dispatcher.BeginInvoke(
                                DispatcherPriority.Normal,
                                createFailure, i_e.Exception, i_e.PreviewItemData);
                            // An out-of-memory failure is marked for retry while RetryCount is 3
                            // or less. Otherwise, or for any other exception,
                            // treatCreateImageException reports a creation failure.
                            if (i_e.Exception.GetType().Equals(typeof(OutOfMemoryException)) &&
                                i_e.PreviewItemData.RetryCount <= 3)
                            {
                                i_e.IsRetrying = true;
                            }
                        }

                        // A result that is neither cancelled nor being retried is shown through
                        // setCreatedImage, which also handles the IsFailed case there.
                        if (!i_e.IsCanceled)
                        {
                            if (!i_e.IsRetrying)
                            {
                                // 作成が成功したら画像を表示します。  
                                Action<CDtCreateImageCompletedEventArgs> createFailure = setCreatedImage;
                                this.Dispatcher.BeginInvoke(
                                    DispatcherPriority.Normal,
                                    createFailure, i_e);
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        //イベント引数がない場合は画像作成の失敗として扱います。
                        Action<string> createFailure = handleImageCreationFailure;
                        // Missing event arguments are treated as a general failure, which stops
                        // creation and marks every queued page as failed.
                        this.Dispatcher.BeginInvoke(
                            DispatcherPriority.Normal,
                            createFailure, "MG_BSR_0006");
                    }
                }
                else
                {
                    // A non-null sender that is not the creator is ignored; only a null sender is
                    // an error.
                    if (null == i_sender)
                    {
                        ArgumentNullException exp = new ArgumentNullException("i_sender");
                        CDtDefines.Logger.LogError("{0}", exp.Message);
                        throw exp;
                    }
                }


            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// イメージ生成処理失敗時の処理を行います。
        /// 通常コントロールにのせるようのスレッドからの呼び出しに限る
        /// </summary>
        /// <param name="i_resourceKey"></param>
        private void handleImageCreationFailure(string i_resourceKey)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (null != m_imageCreator)
                {
                    // Stops the creator and sets the failure flag, which blocks StartCreatingImage
                    // until the next update clears it.
                    m_imageCreator.StopCreatingImage(false);
                    m_hasImageCreationFailureOccurred = true;

                    // Every queued page is marked as failed before the queue is cleared, so none
                    // of them stays shown as Creating.
                    CDtCreateImageData[] queue = m_imageCreator.GetCreatePageQueue();

                    if (null != queue)
                    {
                        for (int index = 0; index < queue.Length; index++)
                        {
                            #region キューにあるアイテムを失敗画像に差し替え
                            setFailureImage(queue[index].PreviewItemData);
                            #endregion
                        }
                    }

                    //キューをクリアします。
                    m_imageCreator.ClearCreatePageQueue();
                }
                else
                {
                    InvalidOperationException exp = new InvalidOperationException("PreviewImageCreatorが作成されていません");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 失敗画像に差し替え
        /// </summary>
        /// <param name="i_targetItemData">差し替え対象の表示に必要な情報の保存クラス</param>
        private void setFailureImage(CDtPreviewItemData i_targetItemData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // Marking the item updated with a failure state means it is never queued again,
                // and it still counts for cache threshold checks.
                if (null != i_targetItemData)
                {
                    //画像は明示的にクリアしておきます。
                    i_targetItemData.IconSource = null;
                    i_targetItemData.IsUpdated = true;

                    //更新済みではあるのでいつでもキャッシュの対象として認識されます
                    i_targetItemData.ImageState = DtImageCreateState.CreateFailure;
                }
                else
                {
                    ArgumentNullException exp = new ArgumentNullException("i_targetItemData");
                    CDtDefines.Logger.LogError("{0}", exp.Message);
                    throw exp;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ページ情報に画像を作成します。
        /// </summary>
        /// <param name="i_createdInformation">作成した画像の情報</param>
        private void setCreatedImage(CDtCreateImageCompletedEventArgs i_createdInformation)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                if (null != win &&
                    null != win.PreviewData && null != win.PreviewData.PreviewInfoList)
                {
                    // PageIndex is 1-based. The result is used only if the item at that position
                    // is still the same object and still within the preview area, because the item
                    // may have been replaced while the request was queued.
                    if (i_createdInformation.PageIndex - 1 < win.PreviewData.PreviewInfoList.Count)
                    {
                        CDtPreviewItemData itemData = win.PreviewData.PreviewInfoList[i_createdInformation.PageIndex - 1];
                        //キューにあった間に差し替えられたアイテムへの不正な再表示を防止
                        if (i_createdInformation.PreviewItemData == itemData
                            && itemData.IsWithinPreviewArea)
                        {
                            if (i_createdInformation.IsFailed)
                            {
                                setFailureImage(itemData);
                            }
                            else
                            {
                                // The bitmap goes through the wrapper's cache at rotation 0, and
                                // the item's angle is then set from the current rotation setting.
                                itemData.IconSource = win.ShowPreviewData.Wrapper.GetCachedBitmap(
                                    (BitmapSource)i_createdInformation.Image, 
                                    DtRotateAngleType.Rotate0
                                );

                                itemData.Angle = (int)win.ShowPreviewData.RotateAngleType;

                                // A null cached bitmap is treated as a creation failure.
                                if (null == itemData.IconSource)
                                {
                                    setFailureImage(itemData);
                                }
                                else
                                {
                                    //レイアウトの基礎情報となる画像サイズを設定
                                    itemData.ImageInformation.ImageSize = new Size(
                                        ((BitmapSource)itemData.IconSource).PixelWidth,
                                        ((BitmapSource)itemData.IconSource).PixelHeight
                                    );

                                    // The pixel size is recorded as the image size, and the item
                                    // is registered in the cache at index ImageNo - 1.
                                    itemData.IsUpdated = true;
                                    //作成済みとしてキャッシュに登録
                                    itemData.ImageState = DtImageCreateState.Created;
                                    m_cacheManager.Add(itemData.ImageNo - 1);
                                }
                            }
                        }
                        else
                        {
                            //手放します。
                            i_createdInformation.Image = null;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 画像の作成に失敗したときのエラー処理を行います。
        /// </summary>
        /// <param name="i_catchException">発生した例外</param>
        /// <param name="i_itemData">作り直したい対象ページのデータ</param>
        private void treatCreateImageException(Exception i_catchException, CDtPreviewItemData i_itemData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                if (i_catchException != null && null != i_itemData)
                {
                    // Out-of-memory errors are retried: up to 3 retries are allowed, and a count
                    // above 3 becomes a creation failure.
                    if (i_catchException.GetType().Equals(typeof(OutOfMemoryException)))
                    {
                        //メモリ不足例外が発生した場合は再試行回数の上限までイメージの作成を再度試みます。
                        if (3 < i_itemData.RetryCount)
                        {
                            handleImageCreationFailure("MG_BSR_0006");
                        }
                        else
                        {
                            // Only a page within the preview area clears the whole cache and
                            // counts a retry. A page outside it is just resumed without
                            // incrementing its count.
                            if (i_itemData.IsWithinPreviewArea)
                            {
                                //キャッシュを全てクリアして再度登録します
                                m_cacheManager.ClearCache(false);
                                i_itemData.RetryCount++;
                            }

                            //作成停止とされていなければ作成を続行します。
                            if (!m_isStopCreatingImageCalling)
                            {
                                m_imageCreator.StartCreatingImage();
                            }
                        }
                    }
                    else
                    {
                        //メモリ以外の例外は作成失敗として扱います
                        handleImageCreationFailure("MG_FLV_0019");
                    }
                }
                else
                {
                    // A missing exception or item is treated as a general failure.
                    handleImageCreationFailure("MG_FLV_0019");
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 現在のズーム設定から範囲選択の起点のページ情報を再設定する
        /// </summary>
        /// <param name="i_itemsList"></param>
        private void updateRangeStartItem(ObservableCollection<CDtPreviewItemData> i_itemsList)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // The range-start item is resolved by ID in the new list. Only an exact
                // CDtSelectablePageData keeps a match; any other type, or an ID that is not found,
                // becomes null.
                if (null != this.PreviewArea.RangeStartItem)
                {
                    CDtSelectablePageData final = null;
                    Type currentRangeStartItemType = this.PreviewArea.RangeStartItem.GetType();

                    if (currentRangeStartItemType == typeof(CDtSelectablePageData))
                    {
                        final = CDtPreviewPanel.GetSelectablePageDataFromPageID(
                            this.PreviewArea.RangeStartItem.ID, i_itemsList);
                    }

                    this.PreviewArea.RangeStartItem = final;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion

        #region CDtPreviewPanel.xamlイベント
        /// <summary>
        /// プレビューエリア上で選択ページ上でマウスダブルクリックを処理します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void previewPageMouseDoubleClickHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();
                // Double-click opens the page viewer only outside edit previews and only when
                // exactly one page is selected.
                if (null != win &&
                    null != win.PreviewData &&
                    false == win.PreviewData.IsEditPreview &&
                    null != win.PreviewData.SelectedItems &&
                    1 == win.PreviewData.SelectedItems.Count
                    )
                {
                    //プラグインからの高速表示の場合はプレビュー切り替えを行わない。
                    //データ生成が終わっていないので切り替えると関数中で例外が発生する。
                    if (null == win.ShowPreviewData || win.ShowPreviewData.PreviewCancelRequest)
                    {
                        CDtDefines.Logger.LogComment(15u,
                            "PageViewChange is not executed. at {0}", this.GetType().Name + "." + CIwLogger.GetMethodName());
                        // The switch is skipped when preview data is missing or a cancel has been
                        // requested.
                        return;
                    }

                    // The 1-based ImageNo is passed as the page number to the page viewer.
                    int displayPageNo = win.PreviewData.SelectedItems[0].ImageNo;

                    // The viewer receives the 1-based image number and the current rotation.
                    m_editorPreviewManager.ChangePreviewViewer(
                        DtPreviewViewerType.PagePreview,
                        new List<int> { displayPageNo },
                        (Int32)win.ShowPreviewData.RotateAngleType
                    );
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// プレビュー画面コンテキストメニューの「編集起動」等の
        /// ブラウザ画面のPDF編集コマンドを実行する処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuClosedEventHandler(object sender, RoutedEventArgs e)
        {
            CDtMainWindow win = CDtEditorPreviewManager.GetThumbnailViewer();

            // A command ID recorded by the menu is run when the menu closes. Edit start has its
            // own entry point, and any other ID goes to the PDF command path.
            if (null != win &&
                0 != win.ExecuteCommandId
            )
            {
                if (Convert.ToInt32(DtCommandId.EditStart, CultureInfo.CurrentCulture) ==
                    win.ExecuteCommandId)
                {
                    CDtBrowserProcessManager.EditStart();
                }
                else
                {
                    //メニューに対応したコマンドを呼び出す
                    CDtBrowserProcessManager.ExecutePdfCommand(win.ExecuteCommandId);
                }

                // Resetting the ID to 0 means a later close without a new choice runs nothing.
                win.ExecuteCommandId = 0;
            }
        }
        #endregion

        #region 現在表示ページを移動（スレッド）
        private void threadProc(object i_args)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                object[] args = i_args as object[];
                // Anything other than the page number and the Dispatcher ends the thread without
                // scrolling.
                if (i_args == null || args == null || args.Length != 2)
                {
                    return;
                }
                int pageNumber = (int)args[0];
                Dispatcher disp = args[1] as Dispatcher;

                int loop = 0;
                // The loop runs until the page is visible, StopThread sets the flag, or 101
                // attempts are made; with a 100 ms sleep each time, that is about 10 seconds.
                m_isVisible = false;
                while (!m_isVisible)
                {

                    if (loop > 100)
                    {
                        break;
                    }

                    // Invoke is synchronous, so each attempt finishes on the UI thread before the
                    // sleep.
                    disp.Invoke(new Action(()=>{
                        try
                        {
                            UpdateVisibleImage(pageNumber, true);
                            // Visibility is checked for the page's first selectable item.
                            m_isVisible = PreviewArea.IsSelectableItemVisible(pageNumber, 0, false);
                        }
                        catch(Exception)
                        {
                            // Any exception during an attempt ends the loop instead of retrying.
                            m_isVisible = true;
                        }
                    }));

                    Thread.Sleep(100);
                    loop++;
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion
    }
}
