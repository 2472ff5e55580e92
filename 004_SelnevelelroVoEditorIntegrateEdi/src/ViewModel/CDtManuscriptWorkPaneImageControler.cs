/*
 * Renders the manuscript pane's current page image and keeps the overlays for sticky notes that
 * sit outside the page in step with it, all through the shared ImageCreator held by the common
 * status view model. UpdateImage asks for a render, either synchronously or asynchronously.
 * setImage posts each asynchronous result to the UI dispatcher, and pageImageUpdate then publishes
 * CurrentImage, the page and sticky-note rectangles, and calls the completion delegate.
 * Sticky-note work starts only after RegisterStickyNoteImageEvent(true) has hooked the creator
 * events, the document change command and the Saved event. Results return through
 * stickyNoteImageChanged and are folded into StickyNotePages, which never keeps an entry for the
 * current page. The fields that carry state between calls are the cache status, the previous page
 * index and the pending and initialized flags, and SetDispatcher must run before any asynchronous
 * result arrives.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 原稿ペイン イメージ制御(VM)
    /// </summary>
    public class CDtManuscriptWorkPaneImageControler : CDtViewModelBase
    {
        #region 定数

        /// <summary>
        /// ページサイズ調整値
        /// </summary>
        private const double PAGESIZE_ADJUDTMENT_VALUE = 0.5;

        /// <summary>
        /// 付箋注釈サイズ調整値
        /// </summary>
        private const double STICKYNOTESIZE_ADJUDTMENT_VALUE = 0.9;

        /// <summary>
        /// 影効果不透明度
        /// </summary>
        private const double SHADOW_EFFECT_OPACITY = 0.7;

        #endregion

        #region フィールド宣言

        /// <summary>
        /// イメージ作成終了アクション
        /// </summary>
        private CDtManuscriptWorkPaneImageComplete m_manuscriptWorkPaneImageComplete;

        /// <summary>
        /// UIDispatcher
        /// </summary>
        private Dispatcher m_uiDispatcher;

        /// <summary>
        /// 共通ステータスViewModel
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>
        /// 付箋注釈イメージ変更を検知した時の判定用ページ番号
        /// </summary>
        private int m_prevCurrentPageIndex;

        /// <summary>
        /// 付箋注釈画像の更新有無
        /// </summary>
        private bool m_isUpdateStickyNoteImage;

        /// <summary>
        /// ページ外付箋注釈有無
        /// </summary>
        private bool m_existOutsideStickyNoteInDocument;

        /// <summary>
        /// 付箋注釈イメージの初期化フラグ
        /// </summary>
        private bool m_initializedStickyNoteCache;

        /// <summary>
        /// ページ変更イベントに登録しているならtrue
        /// </summary>
        private bool m_isRegisterdLoadEvent;

        /// <summary>
        /// ドキュメント子ページ変更通知コマンド
        /// </summary>
        private ICommand m_notifyDocumentChangeCommand;

        /// <summary>
        /// イメージキャッシュ状態
        /// </summary>
        private DtImageChacheStatus m_imageChacheStatus;

        /// <summary>
        /// イメージ余白
        /// </summary>
        private Thickness _imageMargin = new Thickness(20d);

        #endregion

        #region プロパティ

        /// <summary>
        /// イメージ余白
        /// </summary>
        public Thickness ImageMargin
        {
            get { return this._imageMargin; }
            // Raises the change notification on every assignment, even when the margin is
            // unchanged.
            set
            {
                this._imageMargin = value;
                this.NotifyPropertyChanged("ImageMargin");
            }
        }

        /// <summary>
        /// 現在表示イメージ
        /// </summary>
        public ImageSource CurrentImage
        {
            get { return this._currentImage; }
            // Set by pageImageUpdate, which assigns null when the data or its image is missing, so
            // bindings must accept a null source.
            internal set 
            {
                this._currentImage = value; 
                this.NotifyPropertyChanged("CurrentImage");
            }
        }

        /// <summary>
        /// ページ外付箋注釈倍率      
        /// ※画面に見せている倍率ではない。(付箋注釈イメージのキャッシュ済み倍率)
        /// </summary>
        public double OutsideStickyNoteScale { get; private set; }

        /// <summary>
        /// ページ外付箋注釈の画像出力有無
        /// </summary>
        public bool IsOutputOutsideStickyNote
        {
            get { return this._isOutputOutsideStickyNote; }
            internal set
            {
                // Compares before assigning, so assigning the same value again raises no
                // notification; UpdateImage reads this value into each render request.
                if (this._isOutputOutsideStickyNote != value)
                {
                    this._isOutputOutsideStickyNote = value;
                    this.NotifyPropertyChanged("IsOutputOutsideStickyNote");
                }
            }
        }

        /// <summary>
        /// ページ外付箋注釈の表示用ページ矩形
        /// </summary>
        public Rect PageBounds
        {
            // Holds Rect.Empty whenever the last applied result had no sticky-note page data;
            // ChangeManuscriptPageScale tests for that and leaves it unscaled.
            get { return this._pageBounds; }
            internal set
            {
                this._pageBounds = value;
                this.NotifyPropertyChanged("PageBounds");
            }
        }

        /// <summary>
        /// ページ外付箋注釈の表示用矩形リスト
        /// </summary>
        public ObservableCollection<Rect> OutsideStickyNoteBounds
        {
            // pageImageUpdate and ChangeManuscriptPageScale always replace the whole collection
            // instead of mutating it, so one notification covers the list; it is null when there
            // is nothing to overlay.
            get { return this._outsideStickyNoteBounds; }
            internal set
            {
                this._outsideStickyNoteBounds = value;
                this.NotifyPropertyChanged("OutsideStickyNoteBounds");
            }
        }

        /// <summary>
        /// 影効果不透明度
        /// </summary>
        public double ShadowEffectOpacity
        {
            // pageImageUpdate sets this to 0 while the off-page overlay is shown and to
            // SHADOW_EFFECT_OPACITY (0.7) otherwise.
            get { return this._shadowEffectOpacity; }
            internal set
            {
                this._shadowEffectOpacity = value;
                this.NotifyPropertyChanged("ShadowEffectOpacity");
            }
        }

        /// <summary>
        /// ページ外付箋注釈の表示状態
        /// </summary>
        public bool IsOtherPageStickyNote
        {
            // Master switch for sticky-note work: both canUpdateStickyNoteImage and
            // updateExistOutsideStickyNoteInDocument return false while it is off.
            get { return this._isOtherPageStickyNote; }
            internal set
            {
                if (this._isOtherPageStickyNote != value)
                {
                    this._isOtherPageStickyNote = value;
                    this.NotifyPropertyChanged("IsOtherPageStickyNote");
                }
            }
        }

        /// <summary>
        /// 付箋注釈ページデータリスト(ページ単位の付箋注釈矩形)
        /// </summary>
        public ObservableCollection<CDtStickyNotePageData> StickyNotePages
        {
            get 
            {
                // Created on first read, so callers can Clear, Add or query it without a null
                // check.
                if (this._stickyNotePages == null)
                {
                    this._stickyNotePages = new ObservableCollection<CDtStickyNotePageData>();
                }
                return this._stickyNotePages;
            }
            private set 
            {
                this._stickyNotePages = value;
                this.NotifyPropertyChanged("StickyNotePages");
            }
        }

        /// <summary>
        /// 付箋注釈ページデータ更新中状態
        /// </summary>
        public bool StickyNotesDataUpdating
        {
            get{ return this._stickyNotesDataUpdating; }
            internal set
            {
                // RebuildStickyNoteImage and the ChangedPageIndex handler set this to true around
                // their bulk edits of StickyNotePages and reset it in a finally block.
                if (this._stickyNotesDataUpdating != value)
                {
                    this._stickyNotesDataUpdating = value;
                    this.NotifyPropertyChanged("StickyNotesDataUpdating");
                }
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtManuscriptWorkPaneImageControler()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_commonStatusViewModel">共通ステータスViewModel</param>
        /// <param name="i_imageCompleteAction">イメージ作成終了アクション</param>
        public CDtManuscriptWorkPaneImageControler(CDtCommonStatusViewModel i_commonStatusViewModel, CDtManuscriptWorkPaneImageComplete i_imageCompleteAction)
        {
            this.m_commonStatusViewModel = i_commonStatusViewModel;
            this.m_manuscriptWorkPaneImageComplete = i_imageCompleteAction;
            // -1 means no previous page is known, so UpdatePreviousStickyNoteImage skips its
            // previous-page branch until CreateStickyNoteImage or a page change records a real
            // index.
            this.m_prevCurrentPageIndex = -1;
            this.m_isUpdateStickyNoteImage = false;
            this.m_existOutsideStickyNoteInDocument = false;
            this.m_initializedStickyNoteCache = false;
            this.m_isRegisterdLoadEvent = false;
            // The command runs executeDocumentChange and can execute only after the launch display
            // has finished; RegisterStickyNoteImageEvent(true) adds it to the document view
            // model's change-notification list.
            this.m_notifyDocumentChangeCommand = new CDtRelayCommand(
                executeDocumentChange
                , param => this.m_commonStatusViewModel.LaunchDisplayFinished);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// Dispatcherの設定
        /// </summary>
        /// <param name="i_uiDispatcher">UIDispatcher</param>
        public void SetDispatcher(Dispatcher i_uiDispatcher)
        {
            // Rejects null up front; setImage calls this dispatcher without a null check, while
            // the sticky-note handlers skip their work if it is missing.
            if (i_uiDispatcher == null)
            {
                throw new ArgumentNullException("i_uiDispatcher");
            }
            this.m_uiDispatcher = i_uiDispatcher;
        }

        /// <summary>
        /// ページ外付箋注釈の画像と付箋注釈矩形の倍率変更
        /// </summary>
        /// <param name="i_newScale">表示している倍率</param>
        public void ChangeManuscriptPageScale(double i_newScale)
        {
            // 付箋注釈画像の倍率との差分
            double diffScale = i_newScale / this.OutsideStickyNoteScale;

            // Worked example: with a cached scale of 1.0 and a new scale of 1.5, diffScale is 1.5,
            // so PageBounds (10,20)-(110,220) becomes (15,30)-(165,330). Because
            // OutsideStickyNoteScale is then set to 1.5, a later call with 0.75 multiplies by 0.5
            // and does not compound the earlier change.
            double left = 0;
            double top = 0;
            double right = 0;
            double bottom = 0;
            
            // Rect.Empty has infinite coordinates, so it is kept as is rather than multiplied.
            if (!this.PageBounds.IsEmpty)
            {
                left = this.PageBounds.Left * diffScale;
                top = this.PageBounds.Top * diffScale;
                right = this.PageBounds.Right * diffScale;
                bottom = this.PageBounds.Bottom * diffScale;
                this.PageBounds = new Rect(new Point(left, top), new Point(right, bottom));
            }

            if (this.OutsideStickyNoteBounds != null)
            {
                // Builds a new list and assigns it once, so the property setter raises a single
                // notification for all rescaled rectangles.
                var newScalBounds = new ObservableCollection<Rect>();

                foreach (var bound in this.OutsideStickyNoteBounds)
                {
                    left = bound.Left * diffScale;
                    top = bound.Top * diffScale;
                    right = bound.Right * diffScale;
                    bottom = bound.Bottom * diffScale;

                    newScalBounds.Add(new Rect(new Point(left, top), new Point(right, bottom)));
                }

                this.OutsideStickyNoteBounds = newScalBounds;
            }
            
            // Recorded last, because diffScale above must be computed against the old scale.
            this.OutsideStickyNoteScale = i_newScale;
        }

        /// <summary>
        /// キャッシュクリア
        /// </summary>
        public void ClearCache()
        {
            // Only resets the status; the displayed image stays until the next render. The next
            // UpdateImage call will then render, because rendering happens only while the status
            // is None.
            this.m_imageChacheStatus = DtImageChacheStatus.None;
        }

        /// <summary>
        /// 画像クリア
        /// </summary>
        public void ClearImage()
        {
            // pageImageUpdate(null) applies only while the status is None or Chacheing. After an
            // image has been applied (Chached), this call changes nothing unless ClearCache runs
            // first.
            this.pageImageUpdate(null);
        }

        /// <summary>
        /// イメージ更新
        /// </summary>
        /// <param name="i_updateCache">キャッシュを更新するならtrue</param>
        /// <param name="i_async">イメージ作成は非同期を使うならtrue</param>
        /// <param name="i_isScrolled">スクロール操作</param>
        /// <param name="i_beforeClearImage">画像クリアをしてからイメージ作成するならtrue</param>
        public void UpdateImage(bool i_updateCache, bool i_async, bool i_isScrolled, bool i_beforeClearImage)
        {
            // Clearing first forces the overload below to render, since it skips rendering when a
            // cached or in-progress image exists.
            if (i_updateCache)
            {
                this.ClearCache();
            }
            this.UpdateImage(i_async, i_isScrolled, i_beforeClearImage);
        }

        /// <summary>
        /// イメージ更新
        /// </summary>
        /// <param name="i_async">イメージ作成は非同期を使うならtrue</param>
        /// <param name="i_isScrolled">スクロール操作</param>
        /// <param name="i_beforeClearImage">画像クリアをしてからイメージ作成するならtrue</param>
        public void UpdateImage(bool i_async, bool i_isScrolled, bool i_beforeClearImage)
        {
            var documentViewModel = this.m_commonStatusViewModel.DocumentViewModel;

            // Cancels this controller's own in-flight asynchronous render, so an older request
            // cannot land after the one issued below.
            if (this.m_currentCreateImageTask != null)
            {
                this.m_commonStatusViewModel.ImageCreator.Cancel(this.m_currentCreateImageTask);
                this.m_currentCreateImageTask = null;
            }
            
            // 先行して発行されている付箋注釈イメージ作成依頼を取り消し
            var cancelStickyNotePageImage = this.m_commonStatusViewModel.ImageCreator.CancelStickyNoteImageTask();
            // done is true only when the sticky-note cancel succeeded and rendering is allowed.
            // Any branch that issues a render or re-queues tasks clears it, and otherwise
            // completeCreatePageImage runs directly at the end.
            var enableImageCreate = this.enableImageCreate();
            var done = cancelStickyNotePageImage && enableImageCreate;

            // Renders only from the None status; with Chacheing or Chached this call only cancels
            // tasks and, if done holds, refreshes sticky notes.
            if (enableImageCreate && (this.m_imageChacheStatus == DtImageChacheStatus.None))
            {
                // 先行して発行されているイメージ作成依頼を取り消し
                var cancelTaskList = this.m_commonStatusViewModel.ImageCreator.CancelToAsyncTaskAll();

                if (i_async)
                {
                    // 指定されているページ番号が不正になっていたら、画像をクリア
                    if (documentViewModel.CurrentPageIndex < 0)
                    {
                        // The status is set to Chacheing first so that pageImageUpdate(null)
                        // passes its status check and clears the displayed image.
                        this.m_imageChacheStatus = DtImageChacheStatus.Chacheing;
                        this.pageImageUpdate(null);
                    }
                    else
                    {
                        // 画像クリアをしてからイメージ作成する
                        if (i_beforeClearImage)
                        {
                            // An empty data object has no Image, so pageImageUpdate skips the
                            // scale check, clears CurrentImage and the overlay, and marks the
                            // status Chached.
                            var currentImage = new CDtImageCreateData();
                            currentImage.IsScrolled = i_isScrolled;
                            this.pageImageUpdate(currentImage);
                        }

                        // Must come after the optional clear above, which left the status Chached;
                        // Chacheing lets the asynchronous result pass pageImageUpdate's status
                        // check.
                        this.m_imageChacheStatus = DtImageChacheStatus.Chacheing;
                        
                        // 非同期でイメージ作成
                        var createPageImageData = new CDtCreateImageArgs();
                        createPageImageData.Index = documentViewModel.CurrentPageIndex;
                        createPageImageData.Scale = this.m_commonStatusViewModel.Zoom;
                        createPageImageData.IsOutputAnnotation = this.m_commonStatusViewModel.DisplayedAnnotation;
                        createPageImageData.IsOutputVariable = false;
                        createPageImageData.IsOutputOutsideStickyNote = this.IsOutputOutsideStickyNote;
                        // setImage receives the finished data and posts it to the UI dispatcher
                        // before anything is displayed.
                        createPageImageData.CompleteCreateImageAction = this.setImage;
                        createPageImageData.DocumentModel = documentViewModel.DocumentModel;
                        createPageImageData.IsScrolled = i_isScrolled;

                        // The task is kept so that the next UpdateImage call can cancel it.
                        this.m_currentCreateImageTask = this.m_commonStatusViewModel.ImageCreator.CreateAsync(createPageImageData);

                        // 終了時の処理はイメージ作成終了時に行う
                        done = false;
                    }
                }
                else
                {
                    CDtImageCreateData data = null;

                    // 指定されているページ番号が不正になっていたら、何もしない
                    if (0 <= documentViewModel.CurrentPageIndex)
                    {
                        // Set before the synchronous call so that pageImageUpdate accepts the
                        // returned data.
                        this.m_imageChacheStatus = DtImageChacheStatus.Chacheing;

                        // 同期でイメージ作成
                        var createPageImageData = new CDtCreateImageArgs();
                        createPageImageData.Index = documentViewModel.CurrentPageIndex;
                        createPageImageData.Scale = this.m_commonStatusViewModel.Zoom;
                        createPageImageData.IsOutputAnnotation = this.m_commonStatusViewModel.DisplayedAnnotation;
                        createPageImageData.IsOutputVariable = false;
                        createPageImageData.IsOutputOutsideStickyNote = this.IsOutputOutsideStickyNote;
                        createPageImageData.IsScrolled = i_isScrolled;

                        // If this returns null, nothing is shown and the status stays Chacheing
                        // until ClearCache resets it.
                        data = this.m_commonStatusViewModel.ImageCreator.CreateSynchronously(documentViewModel.DocumentModel, createPageImageData);
                        // Cleared even on this synchronous path, so the direct completion call at
                        // the end is skipped here as well.
                        done = false;
                    }

                    // With a negative page index, data stays null and the current image is left
                    // untouched, unlike the asynchronous branch, which clears it.
                    if (data != null)
                    {
                        this.pageImageUpdate(data);
                        // The render's warning is shown only after the image has been applied.
                        this.m_commonStatusViewModel.DocumentViewModel.ShowDocumentImageWarning(data.Warning);
                    }
                }

                // 非同期処理の再要求
                if (cancelTaskList.Count > 0)
                {
                    // Re-queues the requests cancelled above so that other pending renders still
                    // complete.
                    this.m_commonStatusViewModel.ImageCreator.CreateAsync(cancelTaskList);
                    done = false;
                }
            }

            // 全ての作成が終了
            if (done)
            {
                // 全ての作成が終了した場合は終了時の処理を実行
                this.completeCreatePageImage(this, new EventArgs());
            }
        }

        /// <summary>
        /// イメージユーティリティイベントの登録
        /// </summary>
        /// <param name="i_loadChange">プラグインユーティリティの初期ロード/変更</param>
        public void RegisterStickyNoteImageEvent(bool i_loadChange)
        {
            // イメージ作成終了イベントを一度だけ登録
            this.UnRegisterStickyNoteImageEvent(i_loadChange);
            // Unsubscribing first keeps each handler attached once, however often this is called;
            // removing a handler that is not attached has no effect in C#.
            this.m_commonStatusViewModel.ImageCreator.StickyNoteImageChanged += this.stickyNoteImageChanged;
            this.m_commonStatusViewModel.ImageCreator.NotifyCompleteCreatePageImage += this.completeCreatePageImage;

            // プラグインユーティリティの初期ロード/変更で登録イベントを初期化
            if (i_loadChange)
            {
                // The Contains check keeps the command in the list at most once.
                if (!this.m_commonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Contains(this.m_notifyDocumentChangeCommand))
                {
                    this.m_commonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Add(this.m_notifyDocumentChangeCommand);
                }

                // The unregister call above already removed any earlier Saved handler, so
                // documentSaved is attached once.
                this.m_commonStatusViewModel.Saved += documentSaved;
                // This flag is one of the four conditions in canUpdateStickyNoteImage, so no
                // sticky-note image is requested before a registration with i_loadChange true.
                this.m_isRegisterdLoadEvent = true;
            }
        }

        /// <summary>
        /// イメージユーティリティイベントの登録解除
        /// </summary>
        /// <param name="i_loadChange">プラグインユーティリティの初期ロード/変更</param>
        public void UnRegisterStickyNoteImageEvent(bool i_loadChange)
        {
            // The creator events are always detached; the command, the Saved handler and the flag
            // are undone only when i_loadChange is true.
            this.m_commonStatusViewModel.ImageCreator.StickyNoteImageChanged -= this.stickyNoteImageChanged;
            this.m_commonStatusViewModel.ImageCreator.NotifyCompleteCreatePageImage -= this.completeCreatePageImage;

            // 無駄なキャッシュを残さない為に（ドキュメント変更通知コマンドはプラグインユーティリティ単位の登録）
            if (i_loadChange)
            {
                if (this.m_commonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Contains(this.m_notifyDocumentChangeCommand))
                {
                    this.m_commonStatusViewModel.DocumentViewModel.NotifyDocumentChangeCommandList.Remove(this.m_notifyDocumentChangeCommand);
                }

                this.m_commonStatusViewModel.Saved -= documentSaved;
                // Clearing the flag makes canUpdateStickyNoteImage false, so every later
                // sticky-note request is skipped until the next registration with i_loadChange
                // true.
                this.m_isRegisterdLoadEvent = false;
            }
        }

        /// <summary>
        /// 付箋注釈画像作成
        /// </summary>
        public void CreateStickyNoteImage()
        {
            try
            {
                // Drops all page data before the cache is rebuilt, because its rectangles refer to
                // images that are about to be discarded.
                if (0 < this.StickyNotePages.Count)
                {
                    this.StickyNotePages.Clear();
                }

                // ページ外付箋注釈の要素を保持しているならトレースON
                this.updateExistOutsideStickyNoteInDocument();

                // Needs the overlay switch on, off-page notes present in the document, an open or
                // new document, and load events registered.
                if (this.canUpdateStickyNoteImage())
                {
                    // Starts from a fresh cache and marks it initialized, which lets
                    // RebuildStickyNoteImage and executeDocumentChange reuse it later.
                    this.m_commonStatusViewModel.ImageCreator.InitializeStickyNoteImageCache();
                    this.m_initializedStickyNoteCache = true;

                    // No page index list is set here, unlike UpdatePreviousStickyNoteImage, which
                    // restricts its request to a single page.
                    var createParam = new CDtCreateStickyNoteImageParameter();
                    createParam.PageScale = this.m_commonStatusViewModel.Zoom;
                    this.m_commonStatusViewModel.ImageCreator.CreateStickyNoteImageAsync(createParam);
                    // A full request has just been issued, so the pending-update flag set by
                    // document changes is cleared.
                    this.m_isUpdateStickyNoteImage = false;
                }

                // Recorded even when no request was made, so the next page switch knows which page
                // was left.
                this.m_prevCurrentPageIndex = this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex;
            }
            catch (Exception e)
            {
                // Logs the exception and rethrows it unchanged to the caller.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// 切替前の付箋注釈画像更新
        /// </summary>
        public void UpdatePreviousStickyNoteImage()
        {
            try
            {
                // When sticky-note updates are not possible, m_prevCurrentPageIndex is left as it
                // was.
                if (this.canUpdateStickyNoteImage())
                {
                    // 最新のページ番号
                    var currentIndex = this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex;

                    // ページインデックスを初期化した時や、ページの総数以上の時はイベント時にイメージ作成
                    if (0 <= this.m_prevCurrentPageIndex && this.m_prevCurrentPageIndex < this.m_commonStatusViewModel.DocumentViewModel.Pages.Count)
                    {
                        // 付箋注釈ページデータを更新する必要があるなら、現在のページデータを無効にする(前へ移動した時などで、古いページデータが残っている可能性がある為)
                        var removeItems = this.StickyNotePages.Where(item => item.PageIndex == currentIndex);
                        // StickyNotePages never holds the page being shown, so a stale entry for
                        // the new current page is removed; only the first match is taken.
                        if (removeItems.Any())
                        {
                            this.StickyNotePages.Remove(removeItems.First());
                        }

                        // The bounds check above keeps this index valid, and the null-conditional
                        // below also covers a null page entry.
                        var prevPageData = this.m_commonStatusViewModel.DocumentViewModel.Pages[this.m_prevCurrentPageIndex];
                        if (prevPageData?.ExistOutsideStickyNote == true)
                        {
                            // Example: leaving page 3 for page 4 removes any entry for 4 here and
                            // adds page 3's data, either from the cache or after a new render.
                            var prevPageIndexes = new List<int> { this.m_prevCurrentPageIndex };

                            // 付箋注釈画像更新中は、付箋注釈ページデータの更新が入る可能性がある為、イメージキャッシュ判定
                            var existCacheImage = true;
                            // After a document change, the cache may lack this page at the current
                            // zoom, so it is checked; otherwise the cache is assumed to hold it.
                            if (this.m_isUpdateStickyNoteImage)
                            {
                                var cachedPageIndexes = this.m_commonStatusViewModel.ImageCreator.GetCachedStickyNotePageIndex(this.m_commonStatusViewModel.Zoom);
                                existCacheImage = (cachedPageIndexes != null && cachedPageIndexes.Contains(prevPageIndexes.First()));
                            }

                            // The single-page render returns its data through
                            // stickyNoteImageChanged, so StickyNotePages is not touched here.
                            if (!existCacheImage)
                            {
                                var createParam = new CDtCreateStickyNoteImageParameter();
                                createParam.PageScale = this.m_commonStatusViewModel.Zoom;
                                createParam.SetPageIndex(prevPageIndexes);

                                this.m_commonStatusViewModel.ImageCreator.CreateStickyNoteImageAsync(createParam);
                            }
                            else
                            {
                                // The cache already has the image, so page data is read from it at
                                // once; udpateStickyNotePageData still skips the current page.
                                this.udpateStickyNotePageData(prevPageIndexes, null);
                            }

                            this.m_isUpdateStickyNoteImage = false;
                        }
                    }
                    // Updated only after the previous page has been handled, because the branch
                    // above reads the old value.
                    this.m_prevCurrentPageIndex = currentIndex;

                    // Ends with a general request at the current zoom; UpdateStickyNoteImage
                    // repeats the canUpdateStickyNoteImage check.
                    this.UpdateStickyNoteImage();
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// 付箋注釈画像更新
        /// </summary>
        public void UpdateStickyNoteImage()
        {
            try
            {
                // Sends no page list and does not touch StickyNotePages; any results come back
                // through stickyNoteImageChanged.
                if (this.canUpdateStickyNoteImage())
                {
                    var createParam = new CDtCreateStickyNoteImageParameter();
                    createParam.PageScale = this.m_commonStatusViewModel.Zoom;
                    this.m_commonStatusViewModel.ImageCreator.CreateStickyNoteImageAsync(createParam);
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// 付箋注釈画像再構築
        /// </summary>
        public void RebuildStickyNoteImage()
        {
            try
            {
                // Both values are read once, so every page in the loop below is compared and
                // fetched against the same page and zoom.
                var currentPageIndex = this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                var currentScale = this.m_commonStatusViewModel.Zoom;

                // ページ外付箋注釈の要素を保持しているならトレースON
                this.updateExistOutsideStickyNoteInDocument();

                // An initialized cache is reused; otherwise this only initializes it when possible
                // and issues no render.
                if (this.m_initializedStickyNoteCache)
                {
                    try
                    {
                        this.StickyNotesDataUpdating = true;
                        // Cleared first, because the list is rebuilt from whatever the cache
                        // holds.
                        this.StickyNotePages.Clear();

                        if (!this.m_commonStatusViewModel.ImageCreator.CheckStickyNoteImageCache())
                        {
                            // イメージキャッシュが不正なら初期化
                            this.m_commonStatusViewModel.ImageCreator.InitializeStickyNoteImageCache();
                            // A failed cache check leaves StickyNotePages empty; entries come back
                            // only through later updates.
                            CDtDefines.Logger.LogComment(1, "付箋注釈イメージのキャッシュに不整合があったためキャッシュを再構築しました。");
                        }
                        else
                        {
                            var cachedPageIndexes = this.m_commonStatusViewModel.ImageCreator.GetCachedStickyNotePageIndex(currentScale);
                            // Only pages cached at the current zoom are added, and the current
                            // page is left out to match the rule that StickyNotePages never holds
                            // it.
                            foreach (var pageIndex in cachedPageIndexes)
                            {
                                // 現在のページ以外のキャッシュがある時はデータを更新
                                if (currentPageIndex != pageIndex)
                                {
                                    CDtStickyNotePageData updatedStickyNoteData = this.m_commonStatusViewModel.ImageCreator.GetStickyNotePageData(pageIndex, currentScale);
                                    if (updatedStickyNoteData != null)
                                    {
                                        this.StickyNotePages.Add(updatedStickyNoteData);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Reset in finally, so the flag cannot stay true if a cache call throws.
                        this.StickyNotesDataUpdating = false;
                    }
                }
                else
                {
                    // 画面イメージ作成のタイミングで付箋注釈イメージのキャッシュ作成を要求がない場合はタイミング外になっているので
                    // ここで初期化と画像を更新
                    if (this.canUpdateStickyNoteImage())
                    {
                        // The flag is set only here and in the other initialization paths, which
                        // are what make later rebuilds reuse the cache.
                        this.m_commonStatusViewModel.ImageCreator.InitializeStickyNoteImageCache();
                        this.m_initializedStickyNoteCache = true;
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
        }

        #endregion

        #region メソッド　プライベート        

        /// <summary>
        /// ページ外付箋注釈の要素トレース
        /// </summary>
        private void updateExistOutsideStickyNoteInDocument()
        {
            // Reset first, so the flag is false whenever any precondition below fails, even if it
            // was true before.
            this.m_existOutsideStickyNoteInDocument = false;
            // The document is queried only when the overlay switch is on, the launch display has
            // finished, and the document has at least one page.
            if (this.IsOtherPageStickyNote && this.m_commonStatusViewModel.LaunchDisplayFinished && (0 < this.m_commonStatusViewModel.DocumentViewModel.PageCount))
            {
                // ページ外付箋注釈の要素を保持しているならトレースON
                this.m_existOutsideStickyNoteInDocument = this.m_commonStatusViewModel.ImageCreator.ExistOutsideStickyNoteInDocument();
            }
        }

        /// <summary>
        /// 付箋注釈画像を更新できる状態か
        /// </summary>
        /// <returns>OKならtrue</returns>
        private bool canUpdateStickyNoteImage()
        {
            // All four conditions must hold; m_existOutsideStickyNoteInDocument is only as current
            // as the last updateExistOutsideStickyNoteInDocument call.
            return (this.IsOtherPageStickyNote
                && this.m_existOutsideStickyNoteInDocument
                && this.m_commonStatusViewModel.DocumentViewModel.IsOpenOrCreate
                && this.m_isRegisterdLoadEvent);
        }

        /// <summary>
        /// 付箋注釈ページデータのメソッド
        /// </summary>
        /// <param name="i_addPageIndexes">追加ページ番号の列挙</param>
        /// <param name="i_removePageIndexes">削除ページ番号の列挙</param>
        private void udpateStickyNotePageData(IEnumerable<int> i_addPageIndexes, IEnumerable<int> i_removePageIndexes)
        {
            // 削除
            if (i_removePageIndexes != null)
            {
                // Removals run before additions, so an index listed in both ends with fresh data.
                foreach (var removeIndex in i_removePageIndexes)
                {
                    // Removes only the first entry for each index; the add loop below likewise
                    // keeps at most one entry per index.
                    var removeItems = this.StickyNotePages.Where(item => item.PageIndex == removeIndex);
                    if (removeItems.Any())
                    {
                        this.StickyNotePages.Remove(removeItems.First());
                    }
                }
            }

            // 追加
            if (i_addPageIndexes != null)
            {
                // The current page is never added, since its notes belong to the main page image
                // rather than to the overlay list.
                var currentPageIndex = this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                foreach (var addIndex in i_addPageIndexes)
                {
                    if (addIndex != currentPageIndex)
                    {
                        // 古いデータが残っているようなら消しておく
                        var oldData = this.StickyNotePages.Where(item => item.PageIndex == addIndex);
                        if (oldData.Any())
                        {
                            this.StickyNotePages.Remove(oldData.First());
                        }

                        // Reads at the current zoom; a null result means the cache has no data for
                        // this page, and the page is simply left out.
                        var updatedStickyNoteData = this.m_commonStatusViewModel.ImageCreator.GetStickyNotePageData(addIndex, this.m_commonStatusViewModel.Zoom); 
                        if (updatedStickyNoteData != null)
                        {
                            this.StickyNotePages.Add(updatedStickyNoteData);
                        }
                    }
                }
            }
        }

        #region イベント

        /// <summary>
        /// 付箋注釈イメージの更新通知
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント引数</param>
        private void stickyNoteImageChanged(object sender, CDtStickyNoteImageChangedEventArgs e)
        {
            // Both handled cases post their work to the UI dispatcher at ApplicationIdle; if
            // SetDispatcher was never called, nothing happens, and other statuses are ignored.
            switch (e.Status)
            {
                // 付箋注釈ページデータのみ更新
                case DtStickyNoteImageChangeStatus.UpdatePage:
                    this.m_uiDispatcher?.BeginInvoke(new Action(() => this.udpateStickyNotePageData(e.AddPageIndexes, e.RemovePageIndexes)), DispatcherPriority.ApplicationIdle);
                    break;
                // 付箋注釈画像のキャッシュを削除
                case DtStickyNoteImageChangeStatus.ChangedPageIndex:
                    // Unlike UpdatePage, this case also raises StickyNotesDataUpdating around the
                    // update, and resets it in finally even if the update throws.
                    this.m_uiDispatcher?.BeginInvoke(new Action(() => 
                    {
                        try
                        {
                            this.StickyNotesDataUpdating = true;
                            this.udpateStickyNotePageData(e.AddPageIndexes, e.RemovePageIndexes);
                        }
                        finally
                        {
                            this.StickyNotesDataUpdating = false;
                        }
                    }), DispatcherPriority.ApplicationIdle);
                    break;
            }
        }

        /// <summary>
        /// イメージ作成終了
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント引数</param>
        private void completeCreatePageImage(object sender, EventArgs e)
        {
            // The page render has finished, so an update of the sticky-note images is requested;
            // this only happens when canUpdateStickyNoteImage allows it.
            this.UpdateStickyNoteImage();
        }

        /// <summary>
        /// 保存処理完了
        /// </summary>
        /// <param name="sender">イベントの発生元</param>
        /// <param name="e">イベント引数</param>
        private void documentSaved(object sender, EventArgs e)
        {
            // 保存時に付箋注釈ページデータを更新できるなら更新
            if (this.canUpdateStickyNoteImage())
            {
                // 付箋注釈画像作成
                this.CreateStickyNoteImage();
            }
            else if (this.m_initializedStickyNoteCache)
            {
                // 付箋注釈イメージキャッシュを初期化
                this.m_commonStatusViewModel.ImageCreator.InitializeStickyNoteImageCache();
            }
        }
        
        #endregion

        #region DocumentModelChange

        /// <summary>
        /// ドキュメント変更内容に応じたイメージの更新
        /// </summary>
        /// <param name="i_args">ドキュメント変更通知イベントの引数</param>
        private void executeDocumentChange(object i_args)
        {
            // Arguments of any other type are ignored.
            var changeEventArgs = i_args as CDtChangeEventArgs;
            if (changeEventArgs != null)
            {
                // A null PageSettingsList gives a null count, and the comparison 0 < null is
                // false, so nothing runs.
                if (0 < changeEventArgs.PageSettingsList?.Count)
                {
                    // ページ外付箋注釈の要素を保持しているならトレースON
                    this.updateExistOutsideStickyNoteInDocument();

                    if (this.m_initializedStickyNoteCache)
                    {
                        // Marks the sticky-note cache as possibly stale for
                        // UpdatePreviousStickyNoteImage. Moves, deletes, adds and updates are then
                        // applied in that order, so later index shifts build on earlier ones.
                        this.m_isUpdateStickyNoteImage = true;

                        // 移動
                        this.movePage(changeEventArgs);

                        // 削除
                        this.removePage(changeEventArgs);

                        // 追加
                        this.addPage(changeEventArgs);

                        // 更新
                        this.updatePage(changeEventArgs);
                    }
                    else if (this.canUpdateStickyNoteImage())
                    {
                        // With no cache yet, it is only initialized here, so the index remapping
                        // below has nothing to act on.
                        this.m_commonStatusViewModel.ImageCreator.InitializeStickyNoteImageCache();
                        this.m_initializedStickyNoteCache = true;
                    }

                    // Reset to the current page, because the page indexes may have shifted.
                    this.m_prevCurrentPageIndex = this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                    if (this.m_initializedStickyNoteCache)
                    {
                        // 現在のページに影響があるかの判定
                        var findEventArgs = changeEventArgs.PageSettingsList.Where(x =>
                                                            x.OldPageIndex == this.m_prevCurrentPageIndex
                                                            || x.NewPageIndex == this.m_prevCurrentPageIndex);
                        // Example: with the current page at 2, a change whose OldPageIndex or
                        // NewPageIndex is 2 skips this request; a change only to page 5 triggers a
                        // full sticky-note update.
                        if (!findEventArgs.Any())
                        {
                            // 現在のページを更新したわけでなければ付箋注釈画像を更新
                            this.UpdateStickyNoteImage();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ページ移動
        /// </summary>
        /// <param name="changeEventArgs">編集画面への通知用の引数</param>
        private void movePage(CDtChangeEventArgs changeEventArgs)
        {
            // Old and new indexes go into two lists in the same order, so the i-th old index pairs
            // with the i-th new one; moves of 1→3 and 4→0 send [1,4] and [3,0].
            var movePages = changeEventArgs.PageSettingsList.Where(item => item.Kind == CDtPageChangeSettings.DtKind.Move);
            if (movePages.Any())
            {
                var oldPageIndex = movePages.Select(item => item.OldPageIndex).ToList();
                var newPageIndex = movePages.Select(item => item.NewPageIndex).ToList();
                this.m_commonStatusViewModel.ImageCreator.MovePageIndex(oldPageIndex, newPageIndex);
            }
        }

        /// <summary>
        /// ページ削除
        /// </summary>
        /// <param name="changeEventArgs">編集画面への通知用の引数</param>
        private void removePage(CDtChangeEventArgs changeEventArgs)
        {
            // Deletes are keyed by their old index, because the page no longer has a new position.
            var removePageIndexes = changeEventArgs.PageSettingsList.Where(item => item.Kind == CDtPageChangeSettings.DtKind.Delete).Select(item => item.OldPageIndex);
            if (removePageIndexes.Any())
            {
                this.m_commonStatusViewModel.ImageCreator.RemovePageIndex(removePageIndexes.ToList());
            }
        }

        /// <summary>
        /// ページ追加
        /// </summary>
        /// <param name="changeEventArgs">編集画面への通知用の引数</param>
        private void addPage(CDtChangeEventArgs changeEventArgs)
        {
            // Adds are keyed by their new index, because the page had no old position.
            var addPageIndexes = changeEventArgs.PageSettingsList.Where(item => item.Kind == CDtPageChangeSettings.DtKind.Add).Select(item => item.NewPageIndex);
            if (addPageIndexes.Any())
            {
                this.m_commonStatusViewModel.ImageCreator.AddPageIndex(addPageIndexes.ToList());
            }
        }

        /// <summary>
        /// ページ更新
        /// </summary>
        /// <param name="changeEventArgs">編集画面への通知用の引数</param>
        private void updatePage(CDtChangeEventArgs changeEventArgs)
        {
            // Updated pages are keyed by their new index; the query is deferred and is evaluated
            // again wherever it is enumerated below.
            var updatePages = changeEventArgs.PageSettingsList.Where(item => item.Kind == CDtPageChangeSettings.DtKind.Update).Select(item => item.NewPageIndex);
            if (updatePages.Any())
            {
                // The StickyNotePages removal runs later at idle, while the cache removal below
                // runs immediately, so page data for these pages is dropped and later reloaded
                // only after a new render.
                this.m_uiDispatcher?.BeginInvoke(new Action(() => this.udpateStickyNotePageData(null, updatePages)), DispatcherPriority.ApplicationIdle);

                // 付箋注釈キャッシュに反映する必要があるのでキャッシュクリア
                this.m_commonStatusViewModel.ImageCreator.RemoveStickyNoteImageCache(updatePages.ToList());
            }
        }

        #endregion

        #region イメージ作成

        /// <summary>
        /// 作成イメージを画面に反映
        /// </summary>
        /// <param name="i_createData">イメージ作成用データ</param>
        private void setImage(CDtImageCreateData i_createData)
        {
            try
            {
                // The log lines record when the result is posted to the dispatcher, not when it is
                // applied.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_createData);
                
                // Uses m_uiDispatcher directly, so SetDispatcher must run before the first
                // asynchronous render completes. The image and its warning are applied together on
                // the UI thread.
                this.m_uiDispatcher.BeginInvoke((Action)(() =>
                    {
                        this.pageImageUpdate(i_createData);
                        this.m_commonStatusViewModel.DocumentViewModel.ShowDocumentImageWarning(i_createData.Warning);
                    }));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ページ画像を更新
        /// </summary>
        /// <param name="i_createData">イメージ作成用データ</param>
        private void pageImageUpdate(CDtImageCreateData i_createData)
        {
            // setImage stays true unless the result carries an image rendered at a scale other
            // than the current zoom.
            bool setImage = true;
            if (this.m_commonStatusViewModel != null)
            {
                // イメージが無い時は倍率判定をしない
                var chacheImage = (i_createData == null || i_createData.Image == null) ? true : false;
                if (!chacheImage)
                {
                    // A result rendered at an older zoom is dropped: for example, data at 1.0
                    // arriving after zoom changed to 1.5 is ignored, and the status stays
                    // Chacheing.
                    if (i_createData.Scale != this.m_commonStatusViewModel.Zoom)
                    {
                        setImage = false;
                    }
                }

                if (setImage)
                {
                    // Only None or Chacheing accepts a result; once Chached, later arrivals are
                    // ignored until ClearCache or UpdateImage resets the status.
                    if ((this.m_imageChacheStatus == DtImageChacheStatus.None) || (this.m_imageChacheStatus == DtImageChacheStatus.Chacheing))
                    {
                        this.m_imageChacheStatus = DtImageChacheStatus.Chached;
                        this.CurrentImage = i_createData?.Image;
                        
                        if (i_createData != null)
                        {
                            // This is the scale that ChangeManuscriptPageScale later divides by
                            // when it rescales the overlay.
                            this.OutsideStickyNoteScale = i_createData.Scale;
                        }

                        // プレビュー画像作成用のデータを用いて仮想紙が貼り付く大きさ・ページ外付箋注釈が貼りつく大きさを決める
                        if(i_createData?.StickyNotePageImageData != null)
                        {
                            // Shifts rectangles so that the sticky-note image's top-left becomes
                            // the origin; image bounds at (-40,-30) give the vector (40,30), which
                            // moves a page at (0,0) to (40,30).
                            var adjustmentPoint = new Vector(
                                -i_createData.StickyNotePageImageData.StickyNotePageImageBounds.Left,
                                -i_createData.StickyNotePageImageData.StickyNotePageImageBounds.Top);

                            var originalPageBounds = Rect.Offset(i_createData.StickyNotePageImageData.OriginalPageBounds, adjustmentPoint);
                            PageBounds = this.convertPageBounds(originalPageBounds);

                            var newBoundsList = new List<Rect>();
                            // Each note rectangle gets the same shift as the page, so notes keep
                            // their position relative to the page.
                            foreach (var srcBound in i_createData.StickyNotePageImageData.OutsideStickyNoteBoundsList)
                            {
                                var srcBoundsSetBasePoint = Rect.Offset(srcBound, adjustmentPoint);
                                newBoundsList.Add(this.convertStickyNoteBounds(srcBoundsSetBasePoint));
                            }

                            OutsideStickyNoteBounds = new ObservableCollection<Rect>(newBoundsList);
                            // The shadow is hidden while the off-page overlay is shown.
                            ShadowEffectOpacity = 0d;

                            var page = this.m_commonStatusViewModel.DocumentViewModel.CurrentPage;
                            if (page != null)
                            {
                                // 付箋注釈ページデータを更新できてないなら、付箋注釈ページデータを更新
                                if (!page.IsUpdatedStickyNoteInfo)
                                {
                                    // Page data is filled from this render only if the page has
                                    // not been updated yet, and the image bounds are stored on the
                                    // page in every case.
                                    page.UpdateOutsideStickyNote(i_createData.StickyNotePageImageData);
                                }
                                page.StickyNotePageImageBounds = i_createData.StickyNotePageImageData.StickyNotePageImageBounds;
                            }
                        }
                        else
                        {
                            // No overlay data: the rectangles are cleared and the normal shadow is
                            // restored.
                            PageBounds = Rect.Empty;
                            OutsideStickyNoteBounds = null;
                            ShadowEffectOpacity = SHADOW_EFFECT_OPACITY;
                        }

                        // The completion delegate runs for every accepted result, including a null
                        // one from ClearImage.
                        if(this.m_manuscriptWorkPaneImageComplete != null)
                        {
                            this.m_manuscriptWorkPaneImageComplete(i_createData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ページ外付箋注釈の仮想紙矩形を表示用に変換
        /// </summary>
        /// <param name="i_pageBounds">仮想紙矩形</param>
        /// <returns>表示用付箋注釈矩形</returns>
        private Rect convertPageBounds(Rect i_pageBounds)
        {
            // 表示している倍率を使うので、ここでは編集画面の拡大率使用
            var zoom = this.m_commonStatusViewModel.Zoom;

            // Example at zoom 1.5 with page (10,20)-(110,220): left 15 and top 30; right is
            // Math.Round(110.5×1.5 = 165.75) = 166 and bottom is Math.Round(220.5×1.5 = 330.75) =
            // 331. Math.Round rounds halves to even by default.
            double left = Math.Round(i_pageBounds.Left * zoom);
            double top = Math.Round(i_pageBounds.Top * zoom);
            double right = Math.Round((i_pageBounds.Right + PAGESIZE_ADJUDTMENT_VALUE) * zoom);
            double bottom = Math.Round((i_pageBounds.Bottom + PAGESIZE_ADJUDTMENT_VALUE) * zoom);

            return new Rect(new Point(left, top), new Point(right, bottom));
        }

        /// <summary>
        /// ページ外付箋注釈の付箋注釈矩形を表示用に変換
        /// </summary>
        /// <param name="i_stickyNoteBounds">付箋注釈矩形</param>
        /// <returns>表示用付箋注釈矩形</returns>
        private Rect convertStickyNoteBounds(Rect i_stickyNoteBounds)
        {
            // 表示している倍率を使うので、ここでは編集画面の拡大率使用
            var zoom = this.m_commonStatusViewModel.Zoom;

            // Floor on the top-left and Ceiling on the bottom-right only ever grow the rectangle.
            // At zoom 1.5, (10.3,20.1)-(50.2,60.4) gives left 15, top 30, right ceil(51.1×1.5 =
            // 76.65) = 77 and bottom ceil(61.3×1.5 = 91.95) = 92.
            double left = Math.Floor(i_stickyNoteBounds.Left * zoom);
            double top = Math.Floor(i_stickyNoteBounds.Top * zoom);
            double right = Math.Ceiling((i_stickyNoteBounds.Right + STICKYNOTESIZE_ADJUDTMENT_VALUE) * zoom);
            double bottom = Math.Ceiling((i_stickyNoteBounds.Bottom + STICKYNOTESIZE_ADJUDTMENT_VALUE) * zoom);

            return new Rect(new Point(left, top), new Point(right, bottom));
        }

        /// <summary>
        /// イメージを作成できる場合、true
        /// </summary>
        /// <returns>
        /// イメージを作成できる場合、true。イメージを作成できない場合、false
        /// </returns>
        private bool enableImageCreate()
        {
            // Each check runs only if the earlier ones passed, so later properties are not read
            // once one fails.
            bool enableImageCreate = true;

            // 画面更新できない
            if (enableImageCreate)
            {
                enableImageCreate = this.m_commonStatusViewModel.CanUpdateView;
            }

            // ファイルを開いていない
            if (enableImageCreate)
            {
                enableImageCreate = this.m_commonStatusViewModel.DocumentViewModel.IsOpenOrCreate;
            }

            // 原稿モードではない
            if (enableImageCreate)
            {
                // Rendering is allowed only while the current editing mode shows the manuscript
                // work pane.
                enableImageCreate = this.m_commonStatusViewModel.ModeManager.CurrentEditingMode.WorkPaneInfo.WorkPaneStyle == DtWorkPaneStyle.Manuscript;
            }
            return enableImageCreate;
        }
        #endregion

        #endregion

        #region メンバ変数

        /// <summary>
        /// イメージ作成タスク
        /// </summary>
        Task m_currentCreateImageTask;

        /// <summary>
        /// 現在表示イメージ
        /// </summary>
        private ImageSource _currentImage;

        /// <summary>
        /// ページ外付箋注釈の画像を出力するならtrue
        /// </summary>
        private bool _isOutputOutsideStickyNote;

        /// <summary>
        /// 仮想紙矩形
        /// </summary>
        private Rect _pageBounds;

        /// <summary>
        /// ページ外付箋注釈の矩形リスト
        /// </summary>
        private ObservableCollection<Rect> _outsideStickyNoteBounds;

        /// <summary>
        /// 影効果不透明度
        /// </summary>
        private double _shadowEffectOpacity;

        /// <summary>
        /// ページ外付箋注釈の表示状態
        /// </summary>
        private bool _isOtherPageStickyNote;

        /// <summary>
        /// 付箋注釈ページデータ
        /// </summary>
        private ObservableCollection<CDtStickyNotePageData> _stickyNotePages;

        /// <summary>
        /// 付箋注釈ページデータの更新中ならtrue
        /// </summary>
        private bool _stickyNotesDataUpdating;

        #endregion
    }
}
