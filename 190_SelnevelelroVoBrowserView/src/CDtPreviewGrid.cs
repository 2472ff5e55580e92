/*
 * Holds the state of a document preview on a Grid so that UI elements can bind to it: the item,
 * file path, page counts, editor page selection and rotation, zoom and edit flags. Each setter
 * stores the value in a volatile field, then queues a Dispatcher.BeginInvoke call that copies that
 * field into the matching "Actual..." dependency property. Setters can therefore run on any
 * thread, while the dependency properties change only on the grid's dispatcher thread. Getters
 * return the fields at once, so the dependency properties lag behind until the queued work runs.
 * The editor page list is published only through SetSelectPagesInEditor.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Bindings should target the Actual... dependency properties, because the plain properties
    /// below raise no change notification of their own.
    /// </summary>
    public class CDtPreviewGrid : Grid
    {

        #region ===== Fields and Properties =====

        #region Fields

        /// <summary>
        /// The backing fields are volatile because a setter may write them on one thread while
        /// getters and the queued dispatcher actions read them on another; each read then fetches
        /// the current value instead of a cached copy.
        /// </summary>
        private volatile IDtViewItemInfo m_item;

        private volatile string m_filePath;

        private volatile int m_page;

        private volatile int m_totalPage;

        private volatile int m_totalPageInEditor;

        private volatile IList<int> m_selectPagesInEditor;

        private volatile DtRotateAngleType m_rotateAngleTypeInEditor;

        #region Fields of Preview Items

        /// <summary>
        /// No dependency property mirrors this field, so nothing bound to the grid learns when it
        /// changes.
        /// </summary>
        private volatile CDtPreviewItem m_previewItem;

        #endregion

        #region Fields of Zoom Settings

        private int m_zoom;

        private int m_thumbnailZoom;

        private volatile DtZoomSettingType m_zoomType;

        /// <summary>
        /// Starts at 0 while ActualMaxZoomRate defaults to 200, so MaxZoomRate and
        /// ActualMaxZoomRate disagree until the MaxZoomRate setter is first called.
        /// </summary>
        private int m_MaxZoomRate;        

        #endregion

        #region Fields of Edit Action

        private volatile bool m_isPreviewEdit;

        private volatile DtUndoRedoType m_undoRedoType;

        private volatile bool m_isModified;

        private volatile bool m_isBusy;

        private volatile bool m_isCanceling;

        #endregion

        /// <summary>
        /// Every BeginInvoke in the setters below uses this priority. Changing it affects only
        /// updates queued afterwards; actions already queued keep the priority they were given.
        /// </summary>
        private System.Windows.Threading.DispatcherPriority m_bindPriority = System.Windows.Threading.DispatcherPriority.DataBind;

        #endregion

        #region Dependency Properties

        /// <summary>
        /// These wrappers only call GetValue and SetValue. Setting one directly does not touch the
        /// backing field, so the plain getter keeps returning the old value, and the next plain
        /// setter overwrites the direct change.
        /// </summary>
        public IDtViewItemInfo ActualItemInfo
        {
            get { return (IDtViewItemInfo)GetValue(ItemProperty); }
            set { SetValue(ItemProperty, value); }
        }

        public string ActualFilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        public int ActualSelectPage
        {
            get { return (int)GetValue(SelectPageProperty); }
            set { SetValue(SelectPageProperty, value); }
        }

        public int ActualTotalPage
        {
            get { return (int)GetValue(TotalPageProperty); }
            set { SetValue(TotalPageProperty, value); }
        }

        public IList<int> ActualSelectPagesInEditor
        {
            get { return (IList<int>)GetValue(SelectPagesInEditorProperty); }
            set { SetValue(SelectPagesInEditorProperty, value); }
        }

        public int ActualTotalPageInEditor
        {
            get { return (int)GetValue(TotalPageInEditorProperty); }
            set { SetValue(TotalPageInEditorProperty, value); }
        }

        public DtRotateAngleType ActualRotateAngleTypeInEditor
        {
            get { return (DtRotateAngleType)GetValue(RotateAngleTypeInEditorProperty); }
            set { SetValue(RotateAngleTypeInEditorProperty, value); }
        }

        public int ActualZoom
        {
            get { return (int)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        public int ActualThumbnailZoom
        {
            get { return (int)GetValue(ThumbnailZoomProperty); }
            set { SetValue(ThumbnailZoomProperty, value); }
        }

        public DtZoomSettingType ActualZoomType
        {
            get { return (DtZoomSettingType)GetValue(ZoomTypeProperty); }
            set { SetValue(ZoomTypeProperty, value); }
        }

        public int ActualMaxZoomRate
        {
            get { return (int)GetValue(MaxZoomRateProperty); }
            set { SetValue(MaxZoomRateProperty, value); }
        }

        public bool ActualIsEditPreview
        {
            get { return (bool)GetValue(IsEditPreviewProperty); }
            set { SetValue(IsEditPreviewProperty, value); }
        }

        public DtUndoRedoType ActualUndoRedoType
        {
            get { return (DtUndoRedoType)GetValue(UndoRedoTypeProperty); }
            set { SetValue(UndoRedoTypeProperty, value); }
        }

        public bool ActualIsModified
        {
            get { return (bool)GetValue(IsModifiedProperty); }
            set { SetValue(IsModifiedProperty, value); }
        }

        public bool ActualIsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public bool ActualIsCanceling
        {
            get { return (bool)GetValue(IsCancelingProperty); }
            set { SetValue(IsCancelingProperty, value); }
        }

        /// <summary>
        /// Each property is registered under the name of its Actual... wrapper, so a binding path
        /// such as ActualZoom reaches the same value that the wrapper reads and writes.
        /// </summary>
        public static readonly DependencyProperty ItemProperty = DependencyProperty.Register("ActualItemInfo", typeof(IDtViewItemInfo), typeof(CDtPreviewGrid), new PropertyMetadata(null));

        /// <summary>
        /// The default is string.Empty while m_filePath starts as null. Exists treats both as "no
        /// file".
        /// </summary>
        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register("ActualFilePath", typeof(string), typeof(CDtPreviewGrid), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty SelectPageProperty = DependencyProperty.Register("ActualSelectPage", typeof(int), typeof(CDtPreviewGrid), new PropertyMetadata(0));

        public static readonly DependencyProperty TotalPageProperty = DependencyProperty.Register("ActualTotalPage", typeof(int), typeof(CDtPreviewGrid), new PropertyMetadata(0));

        public static readonly DependencyProperty SelectPagesInEditorProperty = DependencyProperty.Register("ActualSelectPagesInEditor", typeof(IList<int>), typeof(CDtPreviewGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty TotalPageInEditorProperty = DependencyProperty.Register("ActualTotalPageInEditor", typeof(int), typeof(CDtPreviewGrid), new PropertyMetadata(0));

        public static readonly DependencyProperty RotateAngleTypeInEditorProperty = DependencyProperty.Register("ActualRotateAngleTypeInEditor", typeof(DtRotateAngleType), typeof(CDtPreviewGrid), new PropertyMetadata(DtRotateAngleType.Rotate0));

        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register("ActualZoom", typeof(int), typeof(CDtPreviewGrid), new PropertyMetadata(0));

        public static readonly DependencyProperty ThumbnailZoomProperty = DependencyProperty.Register("ActualThumbnailZoom", typeof(int), typeof(CDtPreviewGrid), new PropertyMetadata(0));

        /// <summary>
        /// The default is DzsNull, while m_zoomType starts at the enum's zero value, so ZoomType
        /// and ActualZoomType may differ until ZoomType is first set.
        /// </summary>
        public static readonly DependencyProperty ZoomTypeProperty = DependencyProperty.Register("ActualZoomType", typeof(DtZoomSettingType), typeof(CDtPreviewGrid), new PropertyMetadata(DtZoomSettingType.DzsNull));

        public static readonly DependencyProperty MaxZoomRateProperty = DependencyProperty.Register("ActualMaxZoomRate", typeof(int), typeof(CDtPreviewGrid), new PropertyMetadata(200));

        public static readonly DependencyProperty IsEditPreviewProperty = DependencyProperty.Register("ActualIsEditPreview", typeof(bool), typeof(CDtPreviewGrid), new PropertyMetadata(false));

        public static readonly DependencyProperty UndoRedoTypeProperty = DependencyProperty.Register("ActualUndoRedoType", typeof(DtUndoRedoType), typeof(CDtPreviewGrid), new PropertyMetadata(DtUndoRedoType.Normal));

        public static readonly DependencyProperty IsModifiedProperty = DependencyProperty.Register("ActualIsModified", typeof(bool), typeof(CDtPreviewGrid), new PropertyMetadata(false));

        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("ActualIsBusy", typeof(bool), typeof(CDtPreviewGrid), new PropertyMetadata(false));

        public static readonly DependencyProperty IsCancelingProperty = DependencyProperty.Register("ActualIsCanceling", typeof(bool), typeof(CDtPreviewGrid), new PropertyMetadata(false));

        #endregion

        #region Properties

        /// <summary>
        /// Internal so that code in the same assembly can choose how urgently bound values follow
        /// the fields.
        /// </summary>
        internal System.Windows.Threading.DispatcherPriority BindPriority { get { return m_bindPriority; } set { m_bindPriority = value; } }

        public IDtViewItemInfo ItemInfo
        {
            get { return m_item; }
            // The lambda reads m_item when it runs, not the value that was passed in. If a worker
            // sets A and then B before the dispatcher runs, both queued actions write B, so
            // ActualItemInfo never shows A. BeginInvoke returns at once, so even a call made on
            // the UI thread leaves ActualItemInfo stale until the queue is processed.
            set { m_item = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualItemInfo = m_item; }), BindPriority); }
        }

        /// <summary>
        /// A plain auto-property with no dependency property and no dispatch.
        /// </summary>
        public IDtViewItemInfo RootItem { get; set; }

        /// <summary>
        /// FilePath and ItemInfo both have valid values
        /// </summary>
        public bool Exists { get { return ItemInfo != null && (!string.IsNullOrEmpty(FilePath)); } }

        public string FilePath
        {
            get { return m_filePath; }
            // Same pattern as ItemInfo: the field changes now, and ActualFilePath follows later on
            // the dispatcher.
            set { m_filePath = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualFilePath = m_filePath; }), BindPriority); }
        }

        public int SelectPage
        {
            get { return m_page; }
            // No range check against TotalPage is made here; any int is stored and published as
            // given.
            set { m_page = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualSelectPage = m_page; }), BindPriority); }
        }

        public int TotalPage
        {
            get { return m_totalPage; }
            set { m_totalPage = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualTotalPage = m_totalPage; }), BindPriority); }
        }

        public int TotalPageInEditor
        {
            get { return m_totalPageInEditor; }
            // Kept apart from TotalPage, so the editor's page count and the document's page count
            // are published independently.
            set { m_totalPageInEditor = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualTotalPageInEditor = m_totalPageInEditor; }), BindPriority); }
        }

        /// <summary>
        /// Read-only, so replacing the list goes through SetSelectPagesInEditor.
        /// </summary>
        public IList<int> SelectPagesInEditor
        {
            get
            {
                // The getter never returns null. A list created lazily here is not published, so
                // ActualSelectPagesInEditor stays null until SetSelectPagesInEditor is called.
                // Adding or removing through the returned list is not announced to bindings
                // either.
                if (m_selectPagesInEditor == null)
                {
                    m_selectPagesInEditor = new List<int>();
                }
                return m_selectPagesInEditor;
            }
        }

        /// <summary>
        /// Passing null publishes null to ActualSelectPagesInEditor, and the next read of
        /// SelectPagesInEditor then creates a new empty list that is not published.
        /// </summary>
        public void SetSelectPagesInEditor(IList<int> i_newList)
        {
            m_selectPagesInEditor = i_newList;
            // The dependency property receives the same list object held in the field, so later
            // edits to that list are visible through both, but they raise no change notice.
            this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualSelectPagesInEditor = m_selectPagesInEditor; }), BindPriority);
        }        

        public DtRotateAngleType RotateAngleTypeInEditor
        {
            get { return m_rotateAngleTypeInEditor; }
            // The dependency property defaults to Rotate0, while the field starts at the enum's
            // zero value until this setter runs.
            set { m_rotateAngleTypeInEditor = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualRotateAngleTypeInEditor = m_rotateAngleTypeInEditor; }), BindPriority); }
        }

        public CDtPreviewItem PreviewItem
        {
            get { return m_previewItem; }
            // Only the field is written; no dispatcher work is queued.
            set { m_previewItem = value; }
        }

        public int Zoom
        {
            get { return m_zoom; }
            // No clamp against MaxZoomRate is applied here; the value is stored and published
            // unchanged.
            set { m_zoom = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualZoom = m_zoom; }), BindPriority); }
        }

        public int ThumbnailZoom
        {
            get { return m_thumbnailZoom; }
            // Independent of Zoom: setting one does not change or republish the other.
            set { m_thumbnailZoom = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualThumbnailZoom = m_thumbnailZoom; }), BindPriority); }
        }

        public DtZoomSettingType ZoomType
        {
            get { return m_zoomType; }
            set { m_zoomType = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualZoomType = m_zoomType; }), BindPriority); }
        }

        public int MaxZoomRate
        {
            get { return m_MaxZoomRate; }
            set { m_MaxZoomRate = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualMaxZoomRate = m_MaxZoomRate; }), BindPriority); }
        }

        public bool IsEditPreview
        {
            get { return m_isPreviewEdit; }
            // Backed by m_isPreviewEdit and published to ActualIsEditPreview.
            set { m_isPreviewEdit = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualIsEditPreview = m_isPreviewEdit; }), BindPriority); }
        }

        public DtUndoRedoType UndoRedoType
        {
            get { return m_undoRedoType; }
            // ActualUndoRedoType defaults to Normal until this setter's queued action runs.
            set { m_undoRedoType = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualUndoRedoType = m_undoRedoType; }), BindPriority); }
        }

        public bool IsModified
        {
            get { return m_isModified; }
            // Reading IsModified from any thread returns the latest value at once; only
            // ActualIsModified waits for the dispatcher.
            set { m_isModified = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualIsModified = m_isModified; }), BindPriority); }
        }

        public bool IsBusy
        {
            get { return m_isBusy; }
            // Actions queued at the same priority run in the order they were queued. Setting
            // IsBusy and then IsCanceling therefore updates ActualIsBusy first, unless
            // BindPriority changed between the two calls.
            set { m_isBusy = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualIsBusy = m_isBusy; }), BindPriority); }
        }

        public bool IsCanceling
        {
            get { return m_isCanceling; }
            // As with every setter here, the queued action reads m_isCanceling at run time, so
            // rapid toggles publish only the last value.
            set { m_isCanceling = value; this.Dispatcher.BeginInvoke(new System.Action(() => { this.ActualIsCanceling = m_isCanceling; }), BindPriority); }
        }

        #endregion

        #endregion
    }
}
