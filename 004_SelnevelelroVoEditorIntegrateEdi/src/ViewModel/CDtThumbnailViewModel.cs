/*
 * Keeps one list item's page thumbnail and creates it in the background only while the item is
 * both displayed and enabled for image creation. SetIsDisplay, EnableImageCreate and UpdateImage
 * each funnel into updateCache, which uses the cache status to decide whether to start a new
 * asynchronous creation, cancel a running one, or do nothing. The image creator later calls
 * setImage, which queues the result onto the captured UI dispatcher to update the image and
 * status. The size command copies the bound ListViewItem's size plus padding into ItemWidth and
 * ItemHeight.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 下キャッシュのViewModel
    /// EditorのListBoxItemにバインドして、キャッシュを作成する
    /// </summary>
    public class CDtThumbnailViewModel : CDtViewModelBase
    {
        #region Private Member

        #region Constant

        /// <summary>
        /// Zoom factor passed as the Scale of every thumbnail creation request in updateCache.
        /// </summary>
        public const double SCALE_THUMBNAIL = 0.1;

        #endregion

        #region Members

        /// <summary>
        /// 共通のステータス
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>
        /// 表示している画像
        /// </summary>
        private ImageSource _thumbnailImage;

        /// <summary>
        /// キャッシュの再構成が必要か判定する為の画像のステータス
        /// </summary>
        private DtImageChacheStatus _chacheStatus;

        /// <summary>
        /// 画像の半透明表示設定
        /// </summary>
        private bool _isDisplay;

        /// <summary>
        /// UIのDispatcherクラス
        /// </summary>
        private Dispatcher m_uiDispatcher;

        /// <summary>
        /// 画像作成のＴａｓｋ
        /// </summary>
        private System.Threading.Tasks.Task m_task;

        /// <summary>
        /// アイテムの横幅
        /// </summary>
        private double _itemWidth;

        /// <summary>
        /// アイテムの高さ
        /// </summary>
        private double _itemHeight;

        #endregion

        #region Commands
        /// <summary>
        /// アイテムのサイズ調整コマンド
        /// </summary>
        private CDtIntegrateRelayCommand m_settingListViewItemSizeCommand;

        #endregion

        /// <summary>
        /// 画像作成処理の有効化設定
        /// </summary>
        private bool m_enableImageCreate;

        #endregion

        #region Public

        /// <summary>
        /// 表示している画像をを取得・設定する。
        /// </summary>
        /// <value>
        /// 表示している画像
        /// </value>
        public ImageSource ThumbnailImage
        {
            get
            {
                return _thumbnailImage;
            }
            set
            {
                // Assigning null resets the cache status to None even when the image is already
                // null, so the next updateCache may start a new creation.
                if (value == null)
                {
                    _chacheStatus = DtImageChacheStatus.None;
                }
                // The change notification fires only when the reference actually changes, but the
                // status reset above happens regardless.
                if (!object.Equals(_thumbnailImage, value))
                {
                    _thumbnailImage = value;
                    NotifyPropertyChanged("ThumbnailImage");
                }
            }
        }

        /// <summary>
        /// 表示領域内か判別するフラグを取得する。
        /// </summary>
        /// <value>
        /// 表示領域内ならtrue
        /// </value>
        public bool IsDisplay
        {
            get
            {
                return _isDisplay;
            }
        }

        /// <summary>
        /// 表示領域内フラグを設定
        /// </summary>
        /// <param name="i_isDisplay">表示領域内状態</param>
        /// <param name="i_index">index</param>
        public void SetIsDisplay(bool i_isDisplay, int i_index)
        {
            // updateCache runs only when the flag flips. For example, an item scrolling into view
            // with creation enabled and status None starts a creation. Scrolling out while
            // creation is running cancels it. Scrolling out after the image is cached leaves the
            // image in place.
            if (!_isDisplay.Equals(i_isDisplay))
            {
                _isDisplay = i_isDisplay;
                updateCache(i_index);
            }
        }

        /// <summary>
        /// 共通のステータスを取得・設定する。
        /// </summary>
        /// <value>
        /// 共通のステータス
        /// </value>
        public CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                return m_commonStatusViewModel;
            }
            // Set only from the editor-parameter constructor. updateCache dereferences it whenever
            // it starts or cancels a creation, so that constructor must have been used before
            // creation can begin.
            private set
            {
                if (!object.Equals(m_commonStatusViewModel, value))
                {
                    m_commonStatusViewModel = value;
                    NotifyPropertyChanged("CommonStatusViewModel");
                }
            }
        }

        /// <summary>
        /// アイテムの横幅を取得・設定する。
        /// </summary>
        /// <value>
        /// アイテムの横幅
        /// </value>
        public double ItemWidth
        {
            get
            {
                return _itemWidth;
            }
            // Equals on double skips the notification when the same size is set again, avoiding
            // redundant layout updates.
            set
            {
                if (!_itemWidth.Equals(value))
                {
                    _itemWidth = value;
                    NotifyPropertyChanged("ItemWidth");
                }
            }
        }

        /// <summary>
        /// アイテムの高さを取得・設定する
        /// </summary>
        /// <value>
        /// アイテムの高さ
        /// </value>
        public double ItemHeight
        {
            get
            {
                return _itemHeight;
            }
            set
            {
                if (!_itemHeight.Equals(value))
                {
                    _itemHeight = value;
                    NotifyPropertyChanged("ItemHeight");
                }
            }
        }

        /// <summary>
        /// サイズ変更イベントのコマンド
        /// </summary>
        public ICommand SizeChangeCommand
        {
            get
            {
                // The command is built lazily on first access and reused for every later binding
                // read.
                if (null == m_settingListViewItemSizeCommand)
                {
                    m_settingListViewItemSizeCommand = new CDtIntegrateRelayCommand((parameter) =>
                    {
                        sizeChangeCommandExcute(parameter);
                    }, false);
                }

                return m_settingListViewItemSizeCommand;
            }
        }

        #endregion

        #region Contructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtThumbnailViewModel()
            : base()
        {
            // The try/finally pairs the start and end log entries even if initialisation throws.
            try
            {  // ログ関数開始処理
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                //基本のメンバの初期化
                ThumbnailImage = null;
                // The ThumbnailImage assignment above already resets the status to None. Here it
                // is set once more alongside the display flag so the item starts undisplayed and
                // uncached.
                _chacheStatus = DtImageChacheStatus.None;
                _isDisplay = false;
            }
            finally
            {  // ログ関数終了処理
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期化付きholder付きのコンストラクタ
        /// </summary>
        /// <param name="i_editorParameter">エディタのパラメータ</param>
        public CDtThumbnailViewModel(CDtEditorParameter i_editorParameter)
            : this()
        {
            CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            try
            {
                // Rejects a missing parameter, because the shared status and image creator come
                // from it.
                if (i_editorParameter == null)
                {
                    throw new ArgumentNullException("i_editorParameter");
                }

                CommonStatusViewModel = i_editorParameter.CommonStatusViewModel;

                //UIスレッドのDispatcher取得
                m_uiDispatcher = CDtUIUtility.GetDispatcher();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region その他

        /// <summary>
        /// ページキャッシュを有効にする（画像作成処理を作動させる）かどうかを設定
        /// </summary>
        /// <param name="i_enable">キャッシュ有効化設定</param>
        /// <param name="i_index">index</param>
        public void EnableImageCreate(bool i_enable, int i_index)
        {
            // Like SetIsDisplay, this only triggers updateCache on an actual change. Disabling
            // creation while one is running cancels it through the same cancel branch.
            if (!m_enableImageCreate.Equals(i_enable))
            {
                m_enableImageCreate = i_enable;
                updateCache(i_index);
            }
        }
        /// <summary>
        /// 画像を強制的に更新する
        /// </summary>
        /// <param name="i_index">index</param>
        public void UpdateImage(int i_index)
        {
            try
            {  // ログ関数開始処理
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // Resetting the status to None first means updateCache takes the start branch
                // rather than the cancel branch. A new creation therefore begins whenever the item
                // is displayed and enabled, even if an image is already cached.
                _chacheStatus = DtImageChacheStatus.None;
                updateCache(i_index);
            }
            finally
            {  // ログ関数終了処理
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 値一覧用文字列取得
        /// </summary>
        /// <returns>値一覧用文字列</returns>
        public override string ToString()
        {
            // Appends the display flag to the base description, for the value-list string.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} IsDisplay: {1} ", base.ToString(), IsDisplay);
        }

        #endregion

        #region Private

        #region メソッド：コントローラー

        /// <summary>
        /// キャッシュの更新
        /// </summary>
        /// <param name="i_index">index</param>
        private void updateCache(int i_index)
        {
            try
            {  // ログ関数開始処理
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                // createStart is false on entry, so both status checks below run. Only one of them
                // can match, because the status is either None or Chacheing at that point.
                bool createStart = false;

                //作成開始判定 （未作成＆表示後に処理）
                if (!createStart && _chacheStatus == DtImageChacheStatus.None)
                {
                    // Creation needs both conditions. A displayed item with creation disabled
                    // stays at None and is picked up later when EnableImageCreate(true) calls back
                    // in.
                    if (IsDisplay && m_enableImageCreate)
                    {
                        createStart = true;
                    }
                }

                //作成開始判定 （作成中だが表示範囲外になった場合を判定）
                if (!createStart && _chacheStatus == DtImageChacheStatus.Chacheing)
                {
                    //キャンセル判定
                    if (!IsDisplay || !m_enableImageCreate)
                    {
                        // The task stored from the previous CreateAsync call is handed back for
                        // cancellation. The status returns to None so that a later display or
                        // enable can restart creation.
                        CommonStatusViewModel.ImageCreator.Cancel(m_task);
                        _chacheStatus = DtImageChacheStatus.None;
                    }
                }

                if (createStart)
                {
                    // The status is set to Chacheing before the request is issued. Repeated calls
                    // while the task runs therefore fall into neither branch and do not start
                    // duplicates.
                    _chacheStatus = DtImageChacheStatus.Chacheing;
                    CDtCreateImageArgs createArgs = new CDtCreateImageArgs();
                    createArgs.Index = i_index;
                    createArgs.Scale = CDtThumbnailViewModel.SCALE_THUMBNAIL;
                    // Annotation output follows the shared display setting. Variables are always
                    // output, and sticky notes outside the page are never output for thumbnails.
                    createArgs.IsOutputAnnotation = m_commonStatusViewModel.DisplayedAnnotation;
                    createArgs.IsOutputVariable = true;
                    createArgs.IsOutputOutsideStickyNote = false;
                    // setImage is the completion callback. It runs on whatever thread the image
                    // creator uses, which is why it marshals back to the UI dispatcher.
                    createArgs.CompleteCreateImageAction = setImage;
                    createArgs.DocumentModel = CommonStatusViewModel.DocumentViewModel.DocumentModel;
                    m_task = CommonStatusViewModel.ImageCreator.CreateAsync(createArgs);
                }
            }
            finally
            {  // ログ関数終了処理
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイテムのサイズ変更時のイベント処理
        /// </summary>
        /// <param name="parameter">parameter</param>
        private void sizeChangeCommandExcute(object parameter)
        {
            var listViewItem = parameter as ListViewItem;
            if (listViewItem != null)
            {
                // Padding is added to the actual size. For example, ActualHeight 100 with top and
                // bottom padding of 4 gives ItemHeight 108. Parameters that are not a ListViewItem
                // are ignored.
                this.ItemHeight = listViewItem.ActualHeight + listViewItem.Padding.Top + listViewItem.Padding.Bottom;
                this.ItemWidth = listViewItem.ActualWidth + listViewItem.Padding.Left + listViewItem.Padding.Right;
            }
        }


        private void setImage(CDtImageCreateData i_createData)
        {
            try
            {  // ログ関数開始処理
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_createData);

                // The status and image are changed only inside the queued action, so they are
                // updated on the dispatcher thread rather than on the creator's thread.
                m_uiDispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // A result with an image marks the cache as Chached and forwards any
                        // warning to the document view model. A missing result or image resets to
                        // None so the item can be created again later.
                        if (i_createData != null && i_createData.Image != null)
                        {
                            ThumbnailImage = i_createData.Image;
                            _chacheStatus = DtImageChacheStatus.Chached;

                            m_commonStatusViewModel.DocumentViewModel.ShowDocumentImageWarning(i_createData.Warning);
                        }
                        else
                        {
                            ThumbnailImage = null;
                            _chacheStatus = DtImageChacheStatus.None;
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception while applying the result is absorbed. The item is
                        // returned to None instead of staying in Chacheing, which would block both
                        // the start and cancel branches.
                        ThumbnailImage = null;
                        _chacheStatus = DtImageChacheStatus.None;
                    }
                }), null);

                // The token source is disposed on the calling thread right after the action is
                // queued. The queued action reads only Image and Warning, not the token source.
                if (i_createData.CancellationTokenSource != null)
                {
                    i_createData.CancellationTokenSource.Dispose();
                    i_createData.CancellationTokenSource = null;
                }
            }
            finally
            {  // ログ関数終了処理
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion

        #endregion

    }
}
