/*
 * Holds the state of one document preview: file paths, page selection, rotation, zoom and viewer
 * settings, scroll offsets and per-page geometry. Many setters compare the new value with the
 * stored one and, only on a change, send the whole current state (setting data, selected pages,
 * total pages, rotation, window type) to CDtBrowserProcessManager.UpdateProperty, so callers never
 * notify separately. Scroll offset changes go through updateSharingOffset to
 * CDtBrowserProcessManager.SharingOffset instead. Page sizes, sticky-note page sizes, page
 * locations and supportable pages are read and replaced under static locks shared by every
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.DocumentModel;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// Show preview data.
    /// </summary>
    public class CDtShowPreviewData
    {
        #region Constants

        // precision for compare
        private const double COMPARE_PRECISION = 1.0E-03;

        #endregion

        #region Fields

        /// <summary>
        /// Volatile, so a write through PreviewCancelRequest is visible to reads on other threads
        /// without taking a lock.
        /// </summary>
        private volatile bool m_previewCancelRequest;
        private IList<int> m_selectedPages = null;
        /// <summary>
        /// Page indexes reported as supportable; read and written only under
        /// s_supportablePagesObject, and while null no page counts as supportable.
        /// </summary>
        private IList<int> m_supportablePages = null;
        private int m_totalPage = 0;
        private DtRotateAngleType m_rotateAngleType = DtRotateAngleType.Rotate0;
        private double m_horizontalOffset;
        private double m_verticalOffset;
        private bool m_isOpenPopupZoomLevel = false; //ZoomLevelポップアップが開いてるかどうか
        /// <summary>
        /// Stays null until AllPageSize is read or SetAllPageSize is called; SetAllPageSize stores
        /// the caller's list itself, not a copy.
        /// </summary>
        private IList<Size> m_allPageSize = null;
        #endregion

        #region Properties
        public CDtDesktopDocumentModelWrapper Wrapper { get; private set; }
        /// <summary>
        /// Creates an empty list on first read so callers never see null; unlike GetPageSize, this
        /// getter takes no lock.
        /// </summary>
        public IList<Size> AllPageSize
        {
            get
            {
                if (this.m_allPageSize == null)
                {
                    m_allPageSize = new List<Size>();
                }
                return this.m_allPageSize;
            }
        }

        public string FilePath { get; set; }

        public string SaveFilePath { get; set; }

        public string LibraryFilePath { get; set; }

        /// <summary>
        /// An unchanged value sends nothing; a new value is stored first so UpdateProperty receives
        /// it together with the current pages, total and window type.
        /// </summary>
        public DtRotateAngleType RotateAngleType
        {
            get
            {
                return this.m_rotateAngleType;
            }

            set
            {
                if (this.m_rotateAngleType != value)
                {
                    this.m_rotateAngleType = value;
                    CDtBrowserProcessManager.UpdateProperty(this.PreviewSettingData, 
                        this.m_selectedPages, this.m_totalPage, this.m_rotateAngleType, this.PreviewWindowType);
                }
            }
        }

        public IList<int> SelectedPages
        {
            get
            {
                return this.m_selectedPages;
            }

            // The != check compares list references, so assigning the same list instance after
            // changing its contents does not call UpdateProperty; outside code sets this through
            // SetSelectedPages.
            private set
            {
                if (this.m_selectedPages != value)
                {
                    this.m_selectedPages = value;
                    CDtBrowserProcessManager.UpdateProperty(this.PreviewSettingData,
                        this.m_selectedPages, this.m_totalPage, this.RotateAngleType, this.PreviewWindowType);
                }
            }
        }

        /// <summary>
        /// A value comparison, so assigning the same page count twice notifies only once.
        /// </summary>
        public int TotalPage
        {
            get
            {
                return this.m_totalPage;
            }

            set
            {
                if (this.m_totalPage != value)
                {
                    this.m_totalPage = value;
                    CDtBrowserProcessManager.UpdateProperty(this.PreviewSettingData,
                        this.m_selectedPages, this.m_totalPage, this.RotateAngleType, this.PreviewWindowType);
                }
            }
        }

        public bool CanUpload
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the preview setting data.
        /// </summary>
        /// <value>
        /// The preview setting data.
        /// </value>
        public CDtPreviewSettingData PreviewSettingData { get; set; }

        /// <summary>
        /// This and the following pass-through properties read and write PreviewSettingData
        /// directly, so they need it non-null; the parameterless constructor creates one, but the
        /// other constructor replaces it with the caller's object.
        /// </summary>
        public int PreviewPaneZoomType
        {
            get
            {
                return this.PreviewSettingData.PreviewPaneZoomType; 
            }
            set
            {
                if (this.PreviewSettingData.PreviewPaneZoomType != value)
                {
                    this.PreviewSettingData.PreviewPaneZoomType = value;
                    CDtBrowserProcessManager.UpdateProperty(this.PreviewSettingData,
                        this.SelectedPages, this.TotalPage, this.RotateAngleType, this.PreviewWindowType);        
                }
            }
        }

        /// <summary>
        /// A percentage: updateSharingOffset multiplies it by 0.01, so 100 means a magnification of
        /// 1.0.
        /// </summary>
        public int PreviewPaneZoom
        {
            get
            {
                return this.PreviewSettingData.PreviewPaneZoom;
            }
            set
            {
                if (this.PreviewSettingData.PreviewPaneZoom != value)
                {
                    this.PreviewSettingData.PreviewPaneZoom = value; 
                    CDtBrowserProcessManager.UpdateProperty(this.PreviewSettingData,
                        this.SelectedPages, this.TotalPage, this.RotateAngleType, this.PreviewWindowType);  
                }
            }
        }


        public bool IsGrabModeChecked
        {
            get
            {
                return this.PreviewSettingData.IsGrabMode;
            }
            set
            {
                if (this.PreviewSettingData.IsGrabMode != value)
                {
                    this.PreviewSettingData.IsGrabMode = value;
                    CDtBrowserProcessManager.UpdateProperty(this.PreviewSettingData,
                        this.SelectedPages, this.TotalPage, this.RotateAngleType, this.PreviewWindowType);
                }
            }
        }

        public BitmapScalingMode BitmapScalingMode
        {
            get
            {
                return this.PreviewSettingData.BitmapScalingMode;
            }
            set
            {
                if (this.PreviewSettingData.BitmapScalingMode != value)
                {
                    this.PreviewSettingData.BitmapScalingMode = value;
                    CDtBrowserProcessManager.UpdateProperty(this.PreviewSettingData, 
                        this.SelectedPages, this.TotalPage, this.RotateAngleType, this.PreviewWindowType);     
                }
            }
        }

        public int ThumbnailZoom
        {
            get
            {
                return this.PreviewSettingData.ThumbnailZoom;
            }
            set
            {
                if (this.PreviewSettingData.ThumbnailZoom != value)
                {
                    this.PreviewSettingData.ThumbnailZoom = value;
                    CDtBrowserProcessManager.UpdateProperty(this.PreviewSettingData,
                        this.SelectedPages, this.TotalPage, this.RotateAngleType, this.PreviewWindowType);
                }
            }
        }

        /// <summary>
        /// Only PDF documents use the stored viewer type; any other loaded document always reports
        /// PagePreview. With no Wrapper the stored value is returned as is.
        /// </summary>
        public DtPreviewViewerType PreviewViewerType
        {
            get
            {
                if (Wrapper != null)
                {
                    if (Wrapper.DocumentType == DtDocumentType.Pdf)
                    {
                        return PreviewSettingData.PreviewViewerType;
                    }

                    return DtPreviewViewerType.PagePreview;
                }

                return PreviewSettingData.PreviewViewerType;
            }
            // Matching the getter, a new value is dropped unless a PDF document is loaded; with
            // Wrapper null or another document type nothing is stored or sent.
            set
            {
                if (PreviewSettingData.PreviewViewerType != value)
                {
                    if (Wrapper != null && Wrapper.DocumentType == DtDocumentType.Pdf)
                    {
                        this.PreviewSettingData.PreviewViewerType = value;
                        CDtBrowserProcessManager.UpdateProperty(this.PreviewSettingData,
                            this.SelectedPages, this.TotalPage, this.RotateAngleType, this.PreviewWindowType);
                    }
                }
            }

        }

        /// <summary>
        /// No change check and no notification, unlike the setting properties.
        /// </summary>
        public bool PreviewCancelRequest
        {
            get
            {
                return this.m_previewCancelRequest;
            }
            set
            {
                this.m_previewCancelRequest = value;
            }
        }
        public double PageVerticalOffset
        {
            get
            {
                return this.m_verticalOffset; 
            }

            // While IgnoreReflectionOffset is true every write is discarded, even a real change.
            // Otherwise the value is stored and shared only when CompareAt returns nonzero for the
            // old and new values at COMPARE_PRECISION (0.001).
            set
            {
                if (!this.IgnoreReflectionOffset && CDtEditorPreviewController.CompareAt(this.m_verticalOffset, value, COMPARE_PRECISION) != 0)
                {
                    this.m_verticalOffset = value;
                    this.updateSharingOffset();
                }
            }
        }
        public double PageHorizontalOffset
        {
            get
            {
                return this.m_horizontalOffset;
            }
            set
            {
                // Same rule as the vertical offset; this value is later shared unscaled by
                // updateSharingOffset.
                if (!this.IgnoreReflectionOffset && CDtEditorPreviewController.CompareAt(this.m_horizontalOffset, value, COMPARE_PRECISION) != 0)
                {
                    this.m_horizontalOffset = value;
                    this.updateSharingOffset();
                }
            }
        }
        public Size PreviewPaneSize { get; set; }
        public bool IsOpenPopupZoomLevel
        {
            get
            {
                return this.m_isOpenPopupZoomLevel;
            }
            set
            {
                this.m_isOpenPopupZoomLevel = value;
            }
        }

        /// <summary>
        /// プレビューウィンドウタイプ
        /// </summary>
        public DtPreviewWindow PreviewWindowType { get; set; }

        public bool ExistOutsideStickyNote { get; set; }

        /// <summary>
        /// When true, both offset setters ignore every assignment, including the ones made by the
        /// second constructor.
        /// </summary>
        public bool IgnoreReflectionOffset { get; set; }

        /// <summary>
        /// If set to true [use page offset].
        /// </summary>
        public bool UsePageOffset { get; set; }

        /// <summary>
        /// Gets or sets the original page vertical offset.
        /// </summary>
        /// <value>
        /// The original page vertical offset.
        /// </value>
        public double OriginalPageVerticalOffset { get; set; }

        /// <summary>
        /// Gets or sets the original page horizontal offset.
        /// </summary>
        /// <value>
        /// The original page horizontal offset.
        /// </value>
        public double OriginalPageHorizontalOffset { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates default setting data and empty sticky-note size and page-location lists, so
        /// their accessors can count and index without null checks; m_allPageSize is left to the
        /// lazy AllPageSize getter.
        /// </summary>
        public CDtShowPreviewData()
        {
            this.PreviewSettingData = new CDtPreviewSettingData();
            this.m_stickyNotePageSize = new List<Size>();
            this.m_pageLocation = new List<Point>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtShowPreviewData"/> class.
        /// </summary>
        /// <param name="i_filePath">The i_file path.</param>
        /// <param name="i_saveFilePath">The i_save file path.</param>
        /// <param name="i_libraryFilePath">The i_library file path.</param>
        /// <param name="i_previewSettingData">The i_preview setting data.</param>
        /// <param name="i_selectedPages">The i_selected pages.</param>
        /// <param name="i_verticalOffset">The i_vertical offset.</param>
        /// <param name="i_horizontalOffset">The i_horizontal offset.</param>
        /// <param name="i_windowSize">Size of the i_window.</param>
        /// <param name="i_previewWindowType">Type of the i_preview window.</param>
        /// <param name="i_canUpload">if set to <c>true</c> [i_can upload].</param>
        public CDtShowPreviewData(CDtDesktopDocumentModelWrapper i_wrapper, string i_filePath, string i_saveFilePath, string i_libraryFilePath, CDtPreviewSettingData i_previewSettingData,
            IList<int> i_selectedPages, double i_verticalOffset, double i_horizontalOffset, Size i_windowSize, bool i_canUpload, DtPreviewWindow i_previewWindowType)
            : this()
        {
            // The window type is set first and PreviewSettingData before the selection and
            // offsets, because those setters immediately call UpdateProperty or SharingOffset with
            // the current window type and zoom.
            this.PreviewWindowType = i_previewWindowType;
            this.Wrapper = i_wrapper;
            this.FilePath = i_filePath;
            this.SaveFilePath = i_saveFilePath;
            this.LibraryFilePath = i_libraryFilePath;
            this.PreviewSettingData = i_previewSettingData;
            // m_selectedPages starts null, so a null i_selectedPages sends no UpdateProperty,
            // while any list does.
            this.SelectedPages = i_selectedPages;
            // Assigned through the setters, so with IgnoreReflectionOffset false (its default) an
            // offset CompareAt finds different from 0 is stored and shared at once.
            this.PageVerticalOffset = i_verticalOffset;
            this.PageHorizontalOffset = i_horizontalOffset;
            this.PreviewPaneSize = i_windowSize;
            this.CanUpload = i_canUpload;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the selected pages.
        /// </summary>
        /// <param name="i_selectedList">The i_selected list.</param>
        public void SetSelectedPages(IList<int> i_selectedList)
        {
            this.SelectedPages = i_selectedList;
        }

        /// <summary>
        /// Stores the caller's list by reference under the supportable-pages lock.
        /// </summary>
        public void SetSupportablePages(IList<int> i_supportablePages)
        {
            lock (s_supportablePagesObject)
            {
                this.m_supportablePages = i_supportablePages;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected (null or empty list). Otherwise true only for a
        /// single selection whose page is not 1: [3] gives true, [1] gives false, and [2, 5] gives
        /// false from the count; the check on SelectedPages[0] can only turn true into false.
        /// </summary>
        public bool? IsPageCheck()
        {
            if (this.SelectedPages == null)
            {
                return default(bool?);
            }

            if (this.SelectedPages.Count == 0)
            {
                return default(bool?);
            }

            var isChecked = false;

            if (this.SelectedPages.Count > 1)
            {
                isChecked = false;
            }
            else
            {
                isChecked = true;
            }

            int step = SelectedPages[0];
            if (step == 1)
            {
                isChecked = false;
            }

            return isChecked;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Stores the caller's list by reference under the shared size lock, so later changes to
        /// that list are seen by GetPageSize.
        /// </summary>
        internal void SetAllPageSize(IList<Size> i_allPageSize)
        {
            lock (s_allPageSizeLockObject)
            {
                this.m_allPageSize = i_allPageSize;
            }
        }

        /// <summary>
        /// Returns Size.Empty for a negative index, an empty list or an index past the end: with 3
        /// sizes, index 2 returns the third and index 3 returns Size.Empty. Reading AllPageSize
        /// inside the lock may create the empty list.
        /// </summary>
        internal Size GetPageSize(int i_pageIndex)
        {
            lock (s_allPageSizeLockObject)
            {
                if (i_pageIndex >= 0 && this.AllPageSize.Count != 0 && this.AllPageSize.Count > i_pageIndex)
                {
                    return this.AllPageSize[i_pageIndex];
                }
            }

            return Size.Empty;
        }

        /// <summary>
        /// Determines whether the page size is supportable.
        /// </summary>
        /// <param name="i_pageIndex">Page index.</param>
        /// <returns>Is Supportable page?</returns>
        internal bool IsSupportablePageSize(int i_pageIndex)
        {
            // A null list, never set, gives false for every index; otherwise a linear Contains
            // over the stored indexes.
            lock (s_supportablePagesObject)
            {
                if (this.m_supportablePages != null)
                {
                    return this.m_supportablePages.Contains(i_pageIndex);
                }
            }

            return false;
        }

        /// <summary>
        /// Copies the input so later changes by the caller do not affect lookups; a null argument
        /// keeps the previous list.
        /// </summary>
        internal void SetStickyNotePageSize(IList<Size> i_pageSizeList)
        {
            lock (s_allPageSizeLockObject)
            {
                if (i_pageSizeList != null)
                {
                    m_stickyNotePageSize = new List<Size>(i_pageSizeList);
                }
            }
        }

        /// <summary>
        /// Out-of-range indexes, including any index while the list is empty, give Size.Empty.
        /// </summary>
        internal Size GetStickyNotePageSize(int i_pageIndex)
        {
            lock (s_allPageSizeLockObject)
            {
                if ((0 <= i_pageIndex) && (i_pageIndex < m_stickyNotePageSize.Count))
                {
                    return m_stickyNotePageSize[i_pageIndex];
                }
            }

            return Size.Empty;
        }

        /// <summary>
        /// Longest side of any sticky-note page: sizes 200x300 and 400x100 give 400; an empty list
        /// gives 0.
        /// </summary>
        internal double GetMaxStickyNotePageLength()
        {
            double maxPageLength = 0d;
            lock (s_allPageSizeLockObject)
            {
                if (0 < m_stickyNotePageSize.Count)
                {
                    maxPageLength = m_stickyNotePageSize.Max(x => Math.Max(x.Width, x.Height));
                }
            }

            return maxPageLength;
        }

        /// <summary>
        /// Copies the input under the same lock as the page sizes rather than a lock of its own; a
        /// null argument keeps the previous list.
        /// </summary>
        internal void SetPageLocation(IList<Point> i_pageLocationList)
        {
            lock (s_allPageSizeLockObject)
            {
                if (i_pageLocationList != null)
                {
                    m_pageLocation = new List<Point>(i_pageLocationList);
                }
            }
        }

        /// <summary>
        /// An out-of-range index returns default(Point), (0,0), which looks the same as a real
        /// location at the origin.
        /// </summary>
        internal Point GetPageLocation(int i_pageIndex)
        {
            lock (s_allPageSizeLockObject)
            {
                if ((0 <= i_pageIndex) && (i_pageIndex < m_pageLocation.Count))
                {
                    return m_pageLocation[i_pageIndex];
                }
            }

            return default(Point);
        }
        #endregion
        #region 私有メソッド

        /// <summary>
        /// Gets all page Size object lock object.
        /// </summary>
        private static object s_allPageSizeLockObject = new object();

        /// <summary>
        /// Supportable pages lock object.
        /// </summary>
        private static object s_supportablePagesObject = new object();

        /// <summary>
        /// スクロールが動いたときに他のプレビューがスクロールもつられて動きの処理
        /// </summary>
        private void updateSharingOffset()
        {
            // PreviewPaneZoom is a percentage, so 150 gives 1.5; a vertical offset of 300 is then
            // shared as Math.Floor(300 / 1.5) = 200, while the horizontal offset is shared as is.
            double magnification = this.PreviewPaneZoom * 0.01;
            double originX = this.PageHorizontalOffset;
            double originY = Math.Floor(this.PageVerticalOffset / magnification);

            CDtBrowserProcessManager.SharingOffset(originX, originY, this.PreviewWindowType);
        }

        /// <summary>
        /// Replaced as a whole by SetStickyNotePageSize and read under s_allPageSizeLockObject; not
        /// null after construction.
        /// </summary>
        private List<Size> m_stickyNotePageSize;

        /// <summary>
        /// Replaced as a whole by SetPageLocation and read under s_allPageSizeLockObject; not null
        /// after construction.
        /// </summary>
        private List<Point> m_pageLocation;

        #endregion
    }
}
