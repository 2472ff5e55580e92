/*
 * Exposes the editor's shared status to the annotation editor by wrapping a
 * CDtCommonStatusViewModel, together with the undo/redo manager, save manager and utility taken
 * from the editor parameter at construction. Most properties and methods read or forward straight
 * through to that view model or to its ManuscriptWorkPaneViewModel, DocumentViewModel,
 * CanEditProperty and ImportProcessor. StartListening subscribes to their change and sticky-note
 * events and re-raises them as this object's own PropertyChanged notifications and typed events.
 * StopListening detaches and snapshots a set of values, so the next StartListening raises
 * notifications only for values that changed while detached. The document-model accessors throw
 * InvalidOperationException when no model exists, and GetPDFModel also requires the caller to run
 * on the document model's task scheduler. Dispose stops listening and drops the view model
 * reference, after which IsValid is false.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// コモンステータス内情報アクセス機能ファサードです。
    /// </summary>
    /// <remarks>
    /// 機能説明： コモンステータス内情報をアクセスする為の機能群です。
    /// </remarks>
    public sealed class CDtCommonStatusFacade : CDtViewModelBase, IDtCommonStatusAccess
    {
        /// <summary>ログ用クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtCommonStatusFacade";

        /// <summary>
        /// 破棄済みフラグ
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// リスニング中フラグ
        /// </summary>
        private bool m_listening;

        /// <summary>
        /// オープン済みフラグ
        /// </summary>
        private bool m_opened;

        /// <summary>
        /// コモンステータスビューモデル
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;
        
        /// <summary>
        /// Undo/Redoマネージャ
        /// </summary>
        private CDtUndoRedoManager m_undoRedoManager;

        /// <summary>
        /// 上書き保存マネージャ
        /// </summary>
        private CDtSaveManager m_saveManager;
        
        /// <summary>ユーティリティクラス</summary>
        private CDtUtility m_utility;
        
        /// <summary>Framework処理キャッシュデータ</summary>
        private CDtFrameworkPropertyCacheData m_frameworkProertyCache;

        /// <summary>
        /// [CDtCommonStatusFacade]を初期化します。
        /// </summary>
        /// <param name="i_editorParameter">エディタの初期化情報</param>
        internal CDtCommonStatusFacade(CDtEditorParameter i_editorParameter)
        {
            // コモンステータスビューモデル情報を取得
            this.m_commonStatusViewModel = i_editorParameter.CommonStatusViewModel;
            // Undo/Redoマネージャを取得
            this.m_undoRedoManager = i_editorParameter.UndoRedoManager;
            // 上書き保存マネージャを取得
            this.m_saveManager = i_editorParameter.SaveManager;
            // ユーティリティクラスを取得
            this.m_utility = i_editorParameter.Utility;
        }
        
        /// <summary>
        /// Dispose(GC.SuppressFinalize呼び出しあり)
        /// </summary>
        public void Dispose()
        {
            // The private dispose does its cleanup only on the first call because of the
            // m_disposed flag, so calling Dispose again only writes the start and end log entries.
            this.dispose(true);
            // Finalize実装時に使用
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>文字列</returns>
        /// <remarks>
        /// 機能説明： 各情報を文字列に変換します。
        /// </remarks>
        public override string ToString()
        {
            // Builds one comma-separated line for logging from base.ToString() and the facade's
            // state, in the order appended. IsValid, IsOpened, CurrentPage and TemporaryPath do
            // not read through m_commonStatusViewModel, but every other entry does. The whole
            // string can therefore only be built while the view model reference is still set,
            // which means before Dispose.
            StringBuilder loggingMessage = new StringBuilder();
            loggingMessage.Append("Base : ").Append(base.ToString());
            loggingMessage.Append(", IsValid : ").Append(this.IsValid);
            loggingMessage.Append(", IsOpened : ").Append(this.IsOpened);
            loggingMessage.Append(", IsMainWindowActive : ").Append(this.IsMainWindowActive);
            loggingMessage.Append(", IsNavigationPaneVisible : ").Append(this.IsNavigationPaneVisible);
            loggingMessage.Append(", IsPropertyPaneVisible : ").Append(this.IsPropertyPaneVisible);
            loggingMessage.Append(", IsStarting : ").Append(this.IsStarting);
            loggingMessage.Append(", IsEnding : ").Append(this.IsEnding);
            loggingMessage.Append(", IsFinishedLaunch : ").Append(this.IsFinishedLaunch);
            loggingMessage.Append(", IsDuringSaveAndSend : ").Append(this.IsDuringSaveAndSend);
            loggingMessage.Append(", IsDuringUndoRedo : ").Append(this.IsDuringUndoRedo);
            loggingMessage.Append(", Zoom : ").Append(this.Zoom);
            loggingMessage.Append(", CurrentFocusedPane : ").Append(this.CurrentFocusedPane);
            loggingMessage.Append(", GuardingPane : ").Append(this.GuardingPane);
            loggingMessage.Append(", DisplayedAnnotation : ").Append(this.DisplayedAnnotation);
            loggingMessage.Append(", EditCommands : ").Append(this.EditCommands);
            loggingMessage.Append(", EditingModeManager : ").Append(this.EditingModeManager);
            loggingMessage.Append(", OriginalPageWidth : ").Append(this.OriginalPageWidth);
            loggingMessage.Append(", OriginalPageHeight : ").Append(this.OriginalPageHeight);
            loggingMessage.Append(", CanVerticallyScroll : ").Append(this.CanVerticallyScroll);
            loggingMessage.Append(", PageCount : ").Append(this.PageCount);
            loggingMessage.Append(", CurrentPageIndex : ").Append(this.CurrentPageIndex);
            loggingMessage.Append(", CurrentPage : ").Append(this.CurrentPage);
            loggingMessage.Append(", IsEditableDocument : ").Append(this.IsEditableDocument);
            loggingMessage.Append(", IsImporting : ").Append(this.IsImporting);
            loggingMessage.Append(", CanEditDocument : ").Append(this.CanEditDocument);
            // TemporaryPath is computed by a call into m_utility on every read, so building this
            // log string also makes that call.
            loggingMessage.Append(", TemporaryPath : ").Append(this.TemporaryPath);
            return loggingMessage.ToString();
        }

        /// <summary>表示倍率変更イベント</summary>
        public event EventHandler ZoomChanged;

        /// <summary>現在ページ変更イベント</summary>
        public event EventHandler CurrentPageChanged;

        /// <summary>現在ページインデックス変更イベント</summary>
        public event EventHandler CurrentPageIndexChanged;

        /// <summary>現在ページ角度変更イベント</summary>
        public event EventHandler CurrentPageAngleChanged;

        /// <summary>本体ウインドウアクティブ変更イベント</summary>
        public event EventHandler IsMainWindowActiveChanged;

        /// <summary>セキュリティ変更イベント</summary>
        public event EventHandler CanEditChanged;

        /// <summary>起動処理完了イベント</summary>
        public event EventHandler LaunchDisplayFinishedChanged;
        
        /// <summary>注釈表示切り替え完了イベント</summary>
        public event EventHandler DisplayAnnotationChanged;

        /// <summary>フルスクリーン変更イベント</summary>
        public event EventHandler IsFullScreenModeChanged;

        /// <summary>付箋へジャンプ要求イベント</summary>
        /// <remarks>ライブラリで定義していない為、ローカルで型キャストして処理する(Exchangeも同様)</remarks>
        [CLSCompliant(false)]
        public event EventHandler<CDtJumpStickyNoteEventArgs> JumpStickyNote;

        /// <summary>オープンイベント</summary>
        internal event EventHandler Opened;

        /// <summary>クローズイベント</summary>
        internal event EventHandler Closed;

        /// <summary>起動処理完了イベント</summary>
        internal event EventHandler LaunchFinished;

        /// <summary>現在ページ変更中イベント</summary>
        internal event EventHandler CurrentPageChanging;

        /// <summary>画像更新完了</summary>
        internal event EventHandler CurrentImageChanged;

        /// <summary>
        /// 有効かどうか(コモンステータスビューモデルが構築されたらtrue)
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Stays true from construction for as long as the editor parameter supplied a view
                // model, and turns false once dispose clears the reference. The view-model-backed
                // members below read through that reference without checking it, so they rely on
                // this being true.
                return this.m_commonStatusViewModel != null;
            }
        }

        /// <summary>
        /// オープン済みフラグ
        /// </summary>
        public bool IsOpened
        {
            get
            {
                // Holds the facade's own record of the open state. It is set when
                // DocumentViewModel.IsOpenOrCreate is seen true, either during StartListening or
                // in the document change handler, and cleared when that handler sees the value
                // turn false. It is not re-read from the document view model when accessed, so it
                // can lag while the facade is not listening.
                return this.m_opened;
            }
        }

        /// <summary>
        /// 本体ウインドウがアクティブかどうか
        /// </summary>
        public bool IsMainWindowActive
        {
            get
            {
                // The value is read live from the view model. A change reaches subscribers as
                // IsMainWindowActiveChanged followed by PropertyChanged for this name, but only
                // while the facade is listening; it is not part of the StopListening snapshot.
                return this.m_commonStatusViewModel.IsMainWindowActive;
            }
        }
        
        /// <summary>
        /// 目次ペイン表示フラグ
        /// </summary>
        public bool IsNavigationPaneVisible
        {
            get
            {
                // Reads and writes go straight to the view model, and this facade keeps no copy.
                // The change handler raises PropertyChanged under the same name when the view
                // model reports the change, so a write here comes back as a notification only
                // while listening.
                return this.m_commonStatusViewModel.IsNavigationPaneVisible;
            }

            set
            {
                this.m_commonStatusViewModel.IsNavigationPaneVisible = value;
            }
        }

        /// <summary>
        /// ネイティブ機能プロパティペイン表示フラグ
        /// </summary>
        public bool IsPropertyPaneVisible
        {
            get
            {
                // Forwards exactly like IsNavigationPaneVisible, and both names share one case in
                // the change handler.
                return this.m_commonStatusViewModel.IsPropertyPaneVisible;
            }

            set
            {
                this.m_commonStatusViewModel.IsPropertyPaneVisible = value;
            }
        }
        
        /// <summary>
        /// リボンが最小化されているか？
        /// </summary>
        public bool IsRibbonMinimized
        {
            get
            {
                // Calls a method on the view model on every read instead of reading a stored
                // value. No change notification is relayed for this property.
                return m_commonStatusViewModel.IsRibbonMinimized();
            }
        }
        
        /// <summary>
        /// 起動中かどうか
        /// </summary>
        public bool IsStarting
        {
            get
            {
                // Relayed under the same name when the view model reports a change to IsStarting,
                // and likewise for IsEnding below.
                return this.m_commonStatusViewModel.IsStarting;
            }
        }

        /// <summary>
        /// 終了中かどうか
        /// </summary>
        public bool IsEnding
        {
            get
            {
                return this.m_commonStatusViewModel.IsEnding;
            }
        }

        /// <summary>
        /// 起動処理が完了したかどうか
        /// </summary>
        public bool IsFinishedLaunch
        {
            get
            {
                // Backed by the view model's LaunchFinished property. Its change is surfaced as
                // PropertyChanged for IsFinishedLaunch on any value, and as the internal
                // LaunchFinished event only when the new value is true.
                return this.m_commonStatusViewModel.LaunchFinished;
            }
        }

        /// <summary>
        /// 上書き保存・送信実行中かどうか
        /// </summary>
        public bool IsDuringSaveAndSend
        {
            get
            {
                // Reads OuterOutputIconProcessing from the view model, while the change handler
                // publishes this name when the view model reports SaveAndSendProcessing.
                return this.m_commonStatusViewModel.OuterOutputIconProcessing;
            }
        }

        /// <summary>
        /// Undo/Redo実行中かどうか
        /// </summary>
        public bool IsDuringUndoRedo
        {
            get
            {
                // Backed by UndoingRedoing, and the change handler translates that name to
                // IsDuringUndoRedo.
                return this.m_commonStatusViewModel.UndoingRedoing;
            }
        }

        /// <summary>
        /// 表示倍率
        /// </summary>
        public double Zoom
        {
            get
            {
                // Read-only here. While listening, a change arrives as ZoomChanged followed by
                // PropertyChanged("Zoom"). A change found through the snapshot on StartListening
                // produces only the PropertyChanged notification.
                return this.m_commonStatusViewModel.Zoom;
            }
        }
        
        /// <summary>
        /// 現在のフォーカスペインを取得
        /// </summary>
        /// <remarks>
        /// NextとPreviousは現状なし
        /// </remarks>
        [CLSCompliant(false)]
        public DtPane CurrentFocusedPane
        {
            get
            {
                // Included in the StopListening snapshot and compared with != on re-listen, so the
                // comparison uses DtPane's equality.
                return this.m_commonStatusViewModel.CurrentFocusedPane;
            }
        }

        /// <summary>
        /// ワークエリア切り替え処理中であるかどうか
        /// </summary>
        public bool GuardingPane
        {
            get
            {
                return this.m_commonStatusViewModel.GuardingPane;
            }

            set
            {
                // Writes only when the value differs, so assigning the current value again leaves
                // the view model untouched. CanVerticallyScroll and ExtendMode use the same
                // compare-then-write pattern.
                if (this.m_commonStatusViewModel.GuardingPane != value)
                {
                    this.m_commonStatusViewModel.GuardingPane = value;
                }
            }
        }
        
        /// <summary>
        /// 注釈表示状態
        /// </summary>
        public bool DisplayedAnnotation
        {
            get
            {
                return this.m_commonStatusViewModel.DisplayedAnnotation;
            }

            set
            {
                // Writes without comparing first, so every assignment reaches the view model.
                // Changes come back as DisplayAnnotationChanged followed by PropertyChanged.
                this.m_commonStatusViewModel.DisplayedAnnotation = value;
            }
        }

        /// <summary>
        /// 編集系共通コマンド群取得
        /// </summary>
        [CLSCompliant(false)]
        public CDtCommonEditCommands EditCommands
        {
            get
            {
                // The view model exposes this as CommonEditCommands, and the change handler relays
                // it under the facade name EditCommands.
                return this.m_commonStatusViewModel.CommonEditCommands;
            }
        }
        
        /// <summary>
        /// 編集モードマネージャ取得
        /// </summary>
        [CLSCompliant(false)]
        public CDtEditingModeManager EditingModeManager
        {
            get
            {
                // The view model exposes this as ModeManager and it is relayed as
                // EditingModeManager. IsCurrentEditMode queries the same manager.
                return this.m_commonStatusViewModel.ModeManager;
            }
        }

        /// <summary>編集可能かどうか</summary>
        public bool CanEdit
        {
            get
            {
                // No PropertyChanged is relayed for CanEdit. The handler raises only
                // CanEditChanged, and only when the reported value is true.
                return this.m_commonStatusViewModel.CanEdit;
            }
        }

        /// <summary>起動時の表示処理が完了したかどうか</summary>
        public bool LaunchDisplayFinished
        {
            get
            {
                // As with CanEdit, only the LaunchDisplayFinishedChanged event is raised, and only
                // when the reported value is true; no PropertyChanged is sent.
                return this.m_commonStatusViewModel.LaunchDisplayFinished;
            }
        }

        /// <summary>原寸ページ幅</summary>
        public double OriginalPageWidth
        {
            get
            {
                // Comes from the manuscript work pane view model, whose handler relays this name
                // unchanged. It is cached under the field name OriginalPaneWidth and compared
                // again on re-listen.
                return this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageWidth;
            }
        }

        /// <summary>原寸ページ高さ</summary>
        public double OriginalPageHeight
        {
            get
            {
                return this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.OriginalPageHeight;
            }
        }

        /// <summary>垂直スクロール制御タイプ</summary>
        public bool CanVerticallyScroll
        {
            get
            {
                return this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.CanVerticallyScroll;
            }

            set
            {
                // Compares before writing, as GuardingPane does, so an unchanged value causes no
                // write to the work pane.
                if (this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.CanVerticallyScroll != value)
                {
                    this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.CanVerticallyScroll = value;
                }
            }
        }

        /// <summary>領域外クリック時の拡張動作モード</summary>
        [CLSCompliant(false)]
        public DtExtendMode ExtendMode
        {
            get
            {
                return this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ExtendMode;
            }

            set
            {
                // Uses the same compare-then-write pattern, but nothing relays changes to this
                // value and it is not part of the snapshot.
                if (this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ExtendMode != value)
                {
                    this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ExtendMode = value;
                }
            }
        }

        /// <summary>グラブモードのドラック操作開始状態</summary>
        public bool IsGrabDragStart
        {
            get
            {
                // Read live from the work pane. There is no change relay for this value.
                return this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.IsGrabDragStart;
            }
        }

        /// <summary>現在ページ変更中かどうか</summary>
        public bool IsChangingCurrentAndSelectedPages
        {
            get
            {
                return this.m_commonStatusViewModel.DocumentViewModel.IsChangingCurrentAndSelectedPages;
            }
        }

        /// <summary>
        /// 総ページ数
        /// </summary>
        public int PageCount
        {
            get
            {
                // Relayed under the same name from the document view model, and also compared
                // against the snapshot on re-listen.
                return this.m_commonStatusViewModel.DocumentViewModel.PageCount;
            }
        }

        /// <summary>
        /// 現在ページのインデックス
        /// </summary>
        /// <remarks> 
        /// 0オリジンで返却する
        /// </remarks>
        public int CurrentPageIndex
        {
            get
            {
                // The index is 0-based. A change raises CurrentPageIndexChanged with the original
                // PropertyChangedEventArgs as its argument, and then PropertyChanged under this
                // name.
                return this.m_commonStatusViewModel.DocumentViewModel.CurrentPageIndex;
            }
        }

        /// <summary>
        /// 表示中のページ
        /// </summary>
        [CLSCompliant(false)]
        public CDtPageViewModel CurrentPage { get; private set; }

        /// <summary>
        /// 書き込める文書かどうか
        /// </summary>
        public bool IsEditableDocument
        {
            get
            {
                // Relayed as IsEditableDocument when the document view model reports
                // EditableDocument.
                return this.m_commonStatusViewModel.DocumentViewModel.EditableDocument;
            }
        }

        /// <summary>
        /// 保護ビューであるかどうか
        /// </summary>
        public bool IsProtectionMode
        {
            get
            {
                // Read live; no change relay exists for this value.
                return this.m_commonStatusViewModel.DocumentViewModel.ProtectionMode;
            }
        }

        /// <summary>
        /// インポート中であるかどうか
        /// </summary>
        public bool IsImporting
        {
            get
            {
                // Goes through ImportProcessor, which StartListening also subscribes to in order
                // to relay IsImporting.
                return this.m_commonStatusViewModel.ImportProcessor.IsImporting;
            }
        }

        /// <summary>
        /// 編集可能かどうか
        /// </summary>
        /// <remarks> 
        /// 現状保護ビューの制御しか考慮しない。
        /// </remarks>
        public bool CanEditDocument
        {
            get
            {
                // Goes through CanEditProperty, whose CanEditDocument change is relayed under the
                // same name.
                return this.m_commonStatusViewModel.CanEditProperty.CanEditDocument;
            }
        }

        /// <summary>
        /// テンポラリパス
        /// </summary>
        public string TemporaryPath
        {
            get
            {
                // Each read calls the utility with the fixed key "Annotation", and nothing is
                // stored on this object.
                return this.m_utility.GetLocalTempPathEveryWindowAndCreateFolder("Annotation");
            }
        }

        /// <summary>
        /// モードに応じてリボングループが選択されているか
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <returns>選択されているかどうか</returns>
        public bool IsCurrentEditMode(string i_modeKey)
        {
            // Delegates to the mode manager that is also exposed as EditingModeManager.
            return this.m_commonStatusViewModel.ModeManager.IsCurrentEditMode(i_modeKey);
        }

        /// <summary>
        /// テンプレートタイプに応じてタブが選択されているか
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <returns>選択されているかどうか</returns>
        public bool IsCurrentNavigationTabMode(string i_modeKey)
        {
            // Answered by the view model itself rather than by the mode manager that
            // IsCurrentEditMode uses.
            return this.m_commonStatusViewModel.IsCurrentNavigationTabMode(i_modeKey);
        }

        /// <summary>
        /// 目次ペインが表示されているか
        /// </summary>
        /// <returns>目次ペインが表示されているかどうか</returns>
        public bool IsCurrentNavigationPaneVisible()
        {
            return this.m_commonStatusViewModel.IsCurrentNavigationPaneVisible();
        }

        /// <summary>
        /// 原寸とフルスケールサイズが等倍であると考えた場合の現在のマウスの位置をページ内に変換して取得(0.0～1.0)
        /// </summary>
        /// <returns>マウスの位置</returns>
        public Point GetFullScaleMousePositionToPage()
        {
            return this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.GetFullScaleMousePositionToPage();
        }

        /// <summary>
        /// 表示領域座標を取得
        /// </summary>
        /// <returns>表示領域座標</returns>
        public Rect GetManuscriptWorkPaneGetViewportArea()
        {
            // Both area getters are plain pass-throughs to the work pane view model and keep no
            // copy.
            return this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.GetViewportArea();
        }

        /// <summary>
        /// 表示可能領域座標を取得
        /// </summary>
        /// <returns>表示可能領域座標</returns>
        public Rect GetManuscriptWorkPaneScrollableArea()
        {
            return this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.GetScrollableArea();
        }

        /// <summary>
        /// 現在画面表示システム依存Pxのスクロールビューの点を論理接続画面のモニター座標へ変換する
        /// </summary>
        /// <param name="i_scrollViewerPoint">画面表示システム依存の単位（Pixel）で計測された、スクロールビュー上の座標(画面表示システム依存のPx)</param>
        /// <returns>モニター上の座標(画面表示システム依存のPx)</returns>
        public Point GetPositionToScreen(Point i_scrollViewerPoint)
        {
            // Takes a point in device pixels. Use GetDIPPositionToScreen instead when the point is
            // in device-independent units, since both return device pixels.
            return this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.GetPositionToScreen(i_scrollViewerPoint);
        }

        /// <summary>
        /// 現在画面表示システム非依存DIPのスクロールビューの点を論理接続画面のモニター座標へ変換する
        /// </summary>
        /// <param name="i_scrollViewerPoint">画面表示システム非依存の単位（DIP）で計測された、スクロールビュー上の座標</param>
        /// <returns>モニター上の座標(画面表示システム依存のPx)</returns>
        public Point GetDIPPositionToScreen(Point i_scrollViewerPoint)
        {
            return this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.GetDIPPositionToScreen(i_scrollViewerPoint);
        }

        /// <summary>
        /// 枠内に対象物を出来る限り中心に移動させる処理を行う
        /// </summary>
        /// <param name="i_frameworkElement">対象物のインスタンス</param>
        public void ScrollForCenteringObject(FrameworkElement i_frameworkElement)
        {
            this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ScrollForCenteringObject(i_frameworkElement);
        }

        /// <summary>
        /// 起動処理完了ハンドラ
        /// </summary>
        public void OnLaunchFinishedHandler()
        {
            m_commonStatusViewModel.OnLaunchFinishedHandler(EventArgs.Empty);
        }

        /// <summary>
        /// Undo/Redo以外の編集を行った場合
        /// </summary>
        public void ModifiedExceptUndoRedo()
        {
            // Goes to the save manager captured at construction, not to the view model. Dispose
            // does not clear that reference, so this call does not depend on the view model still
            // being set.
            this.m_saveManager.ModifiedExceptUndoRedo();
        }

        /// <summary>
        /// エディタが編集可能であるかどうか(モードの状態等に関係なく、純粋な状態のみ確認する)
        /// </summary>
        /// <returns>編集可能ならtrue、編集不可ならfalse</returns>
        public bool CanEditPageWithoutModeStatus()
        {
            return m_commonStatusViewModel.CanEditProperty.CanEditPageWithoutModeStatus;
        }

        /// <summary>
        /// 文書ビューに現在ページを合わせる
        /// </summary>
        public void BringIntoViewCurrentPage()
        {
            this.m_commonStatusViewModel.OnBringIntoViewCurrentPage();
        }

        /// <summary>
        /// 文書ビューの右クリック時のコンテキストメニューをセットする
        /// </summary>
        /// <param name="i_contextMenu">文書ビューの右クリック時のコンテキストメニュー</param>
        public void SetManuscriptWorkPaneContextMenu(ContextMenu i_contextMenu)
        {
            this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.SetContextMenu(i_contextMenu);
        }

        /// <summary>
        /// 引数に指定されたページをカレントページとして扱うように要求をおこなう
        /// </summary>
        /// <param name="i_pageIndex">カレントページにしたいページ</param>
        /// <remarks>
        /// カレントページをサムネイルで決定する時のみ利用する
        /// </remarks>
        public void SetCurrentPageWithSelectPage(int i_pageIndex)
        {
            this.m_commonStatusViewModel.DocumentViewModel.SetCurrentPageWithSelectPage(i_pageIndex);
        }

        /// <summary>
        /// CanEditChangedイベント呼び出し
        /// </summary>
        public void OnCanEditHandler()
        {
            // Only forwards to the view model. The facade's own CanEditChanged is raised from the
            // CanEdit case of the property-change handler, not from here.
            this.m_commonStatusViewModel.OnCanEditHandler();
        }

        /// <summary>
        /// LaunchDisplayFinishedChangedイベント呼び出し
        /// </summary>
        public void OnLaunchDisplayFinishedHandler()
        {
            // Likewise, LaunchDisplayFinishedChanged is raised from the property-change handler's
            // LaunchDisplayFinished case, not directly here.
            this.m_commonStatusViewModel.OnLaunchDisplayFinishedHandler();
        }

        /// <summary>
        /// グラブ操作中ボタン押下を詳細操作の開始ボタン押下と判定させる為に
        /// 内部フラグを落とす
        /// </summary>
        public void CancelGrabDragMove()
        {
            try
            {
                // Start and end logging sit in try/finally, so the end entry is written even when
                // the forwarded call throws. The logged accessors below follow the same pattern.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CancelGrabDragMove");
                this.m_commonStatusViewModel.ManuscriptWorkPaneViewModel.CancelGrabDragMove();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CancelGrabDragMove");
            }
        }

        /// <summary>
        /// 保護ビュー以外でパッケージ機能を実行できるかどうか
        /// </summary>
        /// <returns>保護ビュー以外で実行できる場合はtrue</returns>
        public bool CanExecuteExceptProtectionMode()
        {
            return this.m_commonStatusViewModel.CanExecuteExceptProtectionMode();
        }

        /// <summary>
        /// CommonStatusViewModelを取得する
        /// </summary>
        /// <returns>CommonStatusViewModel</returns>
        internal CDtCommonStatusViewModel GetCommonStatusViewModel()
        {
            CDtCommonStatusViewModel Ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetCommonStatusViewModel");
           
                // The field is cleared by dispose, so this returns null after Dispose.
                Ret = m_commonStatusViewModel;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetCommonStatusViewModel", "Return = {0}", Ret);
            }
            return Ret;
        }
        
        /// <summary>
        /// DocumentViewModelを取得する
        /// </summary>
        /// <returns>DocumentViewModel</returns>
        internal CDtDocumentViewModel GetDocumentViewModel()
        {
            CDtDocumentViewModel Ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDocumentViewModel");
           
                // Reads through the view model, so this must be called before Dispose.
                Ret = m_commonStatusViewModel.DocumentViewModel;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDocumentViewModel", "Return = {0}", Ret);
            }
            return Ret;
        }
        
        /// <summary>
        /// Undo/Redoマネージャを取得する
        /// </summary>
        /// <returns>Undo/Redoマネージャ</returns>
        internal CDtUndoRedoManager GetUndoRedoManager()
        {
            CDtUndoRedoManager Ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetUndoRedoManager");
           
                // Returns the manager captured at construction; dispose does not clear it.
                Ret = m_undoRedoManager;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetUndoRedoManager", "Return = {0}", Ret);
            }
            return Ret;
        }

        /// <summary>
        /// 上書き保存マネージャを取得する
        /// </summary>
        /// <returns>上書き保存マネージャ</returns>
        internal CDtSaveManager GetSaveManager()
        {
            CDtSaveManager Ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetSaveManager");

                Ret = this.m_saveManager;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetSaveManager", "Return = {0}", Ret);
            }
            return Ret;
        }
        
        /// <summary>
        /// ユーティリティクラスを取得する
        /// </summary>
        /// <returns>ユーティリティクラス</returns>
        internal CDtUtility GetUtility()
        {
            CDtUtility Ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetUtility");
           
                Ret = m_utility;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetUtility", "Return = {0}", Ret);
            }
            return Ret;
        }
        
        /// <summary>
        /// エディタ固有識別子を取得する取得する
        /// </summary>
        /// <returns>エディタ固有識別子</returns>
        internal string GetEditorID()
        {
            // Starts as string.Empty, so the end log shows an empty id if the utility call throws.
            string Ret = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetEditorID");
                
                Ret = m_utility.GetEditorID();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetEditorID", "Return = {0}", Ret);
            }
            return Ret;
        }
        
        /// <summary>
        /// 描画可否情報更新
        /// </summary>
        /// <param name="i_value">描画可否を指定</param>
        internal void SetCanUpdateView(bool i_value)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetCanUpdateView", "Argument1 = {0}", i_value);
                // Written straight through. No relay or snapshot covers CanUpdateView, and the
                // same holds for IsEditing below.
                this.m_commonStatusViewModel.CanUpdateView = i_value;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetCanUpdateView");
            }
        }

        /// <summary>
        /// 編集中情報更新
        /// </summary>
        /// <param name="i_value">編集中かどうかを指定</param>
        internal void SetIsEditing(bool i_value)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetIsEditing", "Argument1 = {0}", i_value);

                this.m_commonStatusViewModel.IsEditing = i_value;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetIsEditing");
            }
        }

        /// <summary>
        /// 文書に対して変更を行ったことを通知するコマンドを格納
        /// </summary>
        /// <param name="i_command">文書に対して変更を行ったことを通知するコマンド</param>
        internal void AddNotifyDocumentChangeCommand(ICommand i_command)
        {
            // The direct cast throws InvalidCastException if DocumentViewModel is not a
            // CDtOutputDocumentViewModel. The document-model accessors below use the same cast.
            CDtOutputDocumentViewModel viewModel = (CDtOutputDocumentViewModel)this.m_commonStatusViewModel.DocumentViewModel;
            // Registered commands live in the document view model's list, so each Add needs a
            // matching RemoveNotifyDocumentChangeCommand with the same instance.
            viewModel.NotifyDocumentChangeCommandList.Add(i_command);
        }
        
        /// <summary>
        /// 文書に対して変更を行ったことを通知するコマンドを削除
        /// </summary>
        /// <param name="i_command">文書に対して変更を行ったことを通知するコマンド</param>
        internal void RemoveNotifyDocumentChangeCommand(ICommand i_command)
        {
            CDtOutputDocumentViewModel viewModel = (CDtOutputDocumentViewModel)this.m_commonStatusViewModel.DocumentViewModel;
            viewModel.NotifyDocumentChangeCommandList.Remove(i_command);
        }
        
        /// <summary>
        /// ドキュメントモデルが存在するかどうか
        /// </summary>
        /// <returns>true：ドキュメントモデルは存在する, false：ドキュメントモデルは存在しない</returns>
        /// <remarks>
        /// <p>ドキュメントモデルが存在するかどうかを判定する。</p>
        /// <p>この判定はUndo/Redoマネージャで扱っているドキュメントモデルが
        /// 存在するかどうかを判定するものであることに注意すること。</p>
        /// <p>メモ 特に判定は特に必要とは思われないが
        /// Undo/Redoマネージャ側で行っていた処理を移動しただけ。</p>
        /// </remarks>
        internal bool ExistsDocumentModel()
        {
            bool ret = false;
            // Performs the same cast as AddNotifyDocumentChangeCommand, so a different view model
            // type throws here rather than returning false.
            CDtOutputDocumentViewModel viewModel = (CDtOutputDocumentViewModel)this.m_commonStatusViewModel.DocumentViewModel;
            // Only the DocumentModel reference is checked. A true result does not by itself mean
            // GetPDFModel will succeed, because that method also needs the scheduler match.
            if (viewModel.DocumentModel != null)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// タスクスケジューラを取得する
        /// </summary>
        /// <returns>タスクスケジューラ</returns>
        /// <exception cref="System.InvalidOperationException">ドキュメントモデルが存在しません</exception>
        /// <remarks>
        /// <p>注意1：このメソッドはドキュメントモデルが存在しなければ実行できない。</p>
        /// </remarks>
        internal CDtModelTaskScheduler GetTaskScheduler()
        {
            CDtModelTaskScheduler Ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetTaskScheduler");
                // Checked first so that a missing model produces a logged
                // InvalidOperationException instead of a null dereference on DocumentModel.
                if (!ExistsDocumentModel())
                {
                    CDtDefines.LOGGER.LogError("DocumentModelが存在しません");
                    throw new InvalidOperationException("DocumentModelが存在しません");
                }

                CDtOutputDocumentViewModel viewModel = (CDtOutputDocumentViewModel)this.m_commonStatusViewModel.DocumentViewModel;
                // Callers use this scheduler to queue work that may then call GetPDFModel, which
                // accepts only tasks running on it.
                Ret = viewModel.DocumentModel.TaskScheduler;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetTaskScheduler", "Return = {0}", Ret);
            }
            return Ret;
        }
        
        /// <summary>
        /// ドキュメントモデルを取得する
        /// </summary>
        /// <returns>ドキュメントモデル</returns>
        /// <exception cref="System.InvalidOperationException">ドキュメントモデルが存在しません</exception>
        /// <remarks>
        /// <p>注意1：このメソッドはドキュメントモデルが存在しなければ実行できない。</p>
        /// </remarks>
        internal CDtDesktopDocumentModel GetDocumentModel()
        {
            CDtDesktopDocumentModel Ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetDocumentModel");
                // The same existence check as GetTaskScheduler, with the same logged exception.
                if (!ExistsDocumentModel())
                {
                    CDtDefines.LOGGER.LogError("DocumentModelが存在しません");
                    throw new InvalidOperationException("DocumentModelが存在しません");
                }

                CDtOutputDocumentViewModel viewModel = (CDtOutputDocumentViewModel)this.m_commonStatusViewModel.DocumentViewModel;
                Ret = viewModel.DocumentModel;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetDocumentModel", "Return = {0}", Ret);
            }
            return Ret;
        }
        
        /// <summary>
        /// PDFドキュメントモデルを取得する
        /// </summary>
        /// <returns>PDFドキュメントモデル</returns>
        /// <exception cref="System.InvalidOperationException">
        /// <p>ドキュメントモデルが存在しません</p>
        /// <p>適切なTaskSchedulerによるタスク実行ではありません</p>
        /// </exception>
        /// <remarks>
        /// <p>注意1：このメソッドはドキュメントモデルが存在しなければ実行できない。</p>
        /// <p>
        /// 注意2：このメソッドは使用可能な状態にあるドキュメントモデルが取得できる
        /// TaskSchedulerを経由したタスクの中でしか実行できない。</p>
        /// </remarks>
        internal CDtPDFModel GetPDFModel()
        {
            CDtPDFModel Ret = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPDFModel");
                // The first of two preconditions: the model must exist, and the current scheduler
                // must be the model's own.
                if (!ExistsDocumentModel())
                {
                    CDtDefines.LOGGER.LogError("DocumentModelが存在しません");
                    throw new InvalidOperationException("DocumentModelが存在しません");
                }
                CDtOutputDocumentViewModel viewModel = (CDtOutputDocumentViewModel)this.m_commonStatusViewModel.DocumentViewModel;
                // TaskScheduler.Current is the scheduler of the running task, or
                // TaskScheduler.Default outside any task. The ids therefore match only when this
                // is called from a task queued to the document model's scheduler, unless that
                // scheduler is the default one. For example, a call from ordinary UI-thread code
                // sees Default's id, the ids differ, and an exception is thrown.
                if (TaskScheduler.Current.Id !=
                    viewModel.DocumentModel.TaskScheduler.Id)
                {
                    CDtDefines.LOGGER.LogError("適切なTaskSchedulerによるタスク実行ではありません");
                    throw new InvalidOperationException("適切なTaskSchedulerによるタスク実行ではありません");                 
                }
                // Reached only after both checks pass. Ret is logged in finally either way, so a
                // failed call logs a null return.
                Ret = viewModel.DocumentModel.GetPDFModel();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPDFModel", "Return = {0}", Ret);
            }
            return Ret;
        }
        
        /// <summary>
        /// リスニングを開始する
        /// </summary>
        /// <remarks>
        /// データに変更があった場合にイベントを発生させたい場合、開始する
        /// </remarks>
        internal void StartListening()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".StartListening");

                // The m_listening guard keeps repeated calls from attaching handlers twice.
                // Handlers are attached to the work pane, the image controller, the sticky-note
                // event, the document view model and the current page, then to the status view
                // model, CanEditProperty and ImportProcessor; after that Opened may fire, and
                // finally the snapshot comparison runs.
                if (!this.m_listening && this.m_commonStatusViewModel != null)
                {
                    // データバインディング取得用データ変更イベント登録
                    m_commonStatusViewModel.ManuscriptWorkPaneViewModel.PropertyChanged += this.manuscriptWorkPaneViewModelPropertyChangedEventHandler;
                    m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ImageController.PropertyChanged += this.imageControllerPropertyChangedEventHandler;
                    m_commonStatusViewModel.ManuscriptWorkPaneViewModel.JumpStickyNote += this.jumpStickyNoteEventHandler;
                    m_commonStatusViewModel.DocumentViewModel.PropertyChanged += this.documentViewModelPropertyChangedEventHandler;
                    // Attaching to the current page here seeds CurrentPage. After that, the
                    // document handler's CurrentPage case moves the subscription from page to
                    // page.
                    if (this.m_commonStatusViewModel.DocumentViewModel.CurrentPage != null)
                    {
                        this.m_commonStatusViewModel.DocumentViewModel.CurrentPage.PropertyChanged += this.currentPagePropertyChangedEventHandler;
                        this.CurrentPage = this.m_commonStatusViewModel.DocumentViewModel.CurrentPage;
                    }

                    this.m_commonStatusViewModel.PropertyChanged += this.commonStatusViewModelPropertyChangedEventHandler;
                    this.m_commonStatusViewModel.CanEditProperty.PropertyChanged += this.canEditPropertyPropertyChangedEventHandler;
                    this.m_commonStatusViewModel.ImportProcessor.PropertyChanged += this.importProcessorPropertyChangedEventHandler;

                    // Covers a document that was already open before listening began, for which no
                    // IsOpenOrCreate change will arrive. Checking m_opened keeps Opened from
                    // firing twice for the same open.
                    if (this.m_commonStatusViewModel.DocumentViewModel.IsOpenOrCreate && !this.m_opened)
                    {
                        m_opened = true;
                        if (this.Opened != null)
                        {
                            this.Opened(this, EventArgs.Empty);
                        }
                    }

                    // DtAnnotationEditControlのプロパティと接続する
                    notifyFrameworkPropertyChange();
                }

                // Set even when the view model is null, in which case a later StopListening only
                // clears CurrentPage.
                this.m_listening = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".StartListening");
            }
        }
        
        /// <summary>
        /// リスニングを停止する
        /// </summary>
        /// <remarks>
        /// データに変更があった場合にイベントを発生させたいのを止めたい場合、停止する
        /// </remarks>
        internal void StopListening()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".StopListening");

                // Without a prior StartListening nothing is detached and no snapshot is taken, so
                // the next StartListening has nothing to compare.
                if (this.m_listening)
                {
                    if (this.m_commonStatusViewModel != null)
                    {
                        // データバインディング取得用データ変更イベント解除
                        m_commonStatusViewModel.ManuscriptWorkPaneViewModel.PropertyChanged -= this.manuscriptWorkPaneViewModelPropertyChangedEventHandler;
                        m_commonStatusViewModel.ManuscriptWorkPaneViewModel.ImageController.PropertyChanged -= this.imageControllerPropertyChangedEventHandler;
                        m_commonStatusViewModel.ManuscriptWorkPaneViewModel.JumpStickyNote -= this.jumpStickyNoteEventHandler;
                        m_commonStatusViewModel.DocumentViewModel.PropertyChanged -= this.documentViewModelPropertyChangedEventHandler;
                        // Detaches from the page the document view model holds now. While
                        // listening, the CurrentPage handler keeps the subscription on that same
                        // page.
                        if (this.m_commonStatusViewModel.DocumentViewModel.CurrentPage != null)
                        {
                            this.m_commonStatusViewModel.DocumentViewModel.CurrentPage.PropertyChanged -= this.currentPagePropertyChangedEventHandler;
                        }

                        this.m_commonStatusViewModel.PropertyChanged -= this.commonStatusViewModelPropertyChangedEventHandler;
                        this.m_commonStatusViewModel.CanEditProperty.PropertyChanged -= this.canEditPropertyPropertyChangedEventHandler;
                        this.m_commonStatusViewModel.ImportProcessor.PropertyChanged -= this.importProcessorPropertyChangedEventHandler;

                        // The snapshot is taken after detaching. Values that change from here on
                        // reach subscribers only through the comparison in the next
                        // StartListening.
                        cacheFrameworkProperty();
                    }

                    // Cleared so that CurrentPage is null whenever the facade is not listening.
                    this.CurrentPage = null;
                }

                this.m_listening = false;

                CDtDefines.LOGGER.LogPerformance("◆" + LOG_CLASS_NAME + ".StopListening." + CIwLogger.GetMethodName("StopListening"));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".StopListening");
            }
        }

        /// <summary>
        /// プロパティを削除する
        /// </summary>
        /// <param name="i_disposing">マネージドリソースを破棄するかどうか</param>
        private void dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".dispose", "Argument1 = {0}", i_disposing);

                // The i_disposing argument is always true when called from Dispose, and the
                // m_disposed check makes the cleanup one-time. StopListening runs first because
                // detaching needs the view model. The snapshot it creates is discarded right
                // after, and the view model reference is cleared last.
                if (i_disposing && !m_disposed)
                {
                    // リスニングを停止
                    this.StopListening();

                    // フレームワークキャッシュ処理をクリア
                    this.m_frameworkProertyCache = null;

                    // コモンステータスビューモデルが生成済みの場合
                    if (this.m_commonStatusViewModel != null)
                    {
                        // 変数をクリア
                        this.m_commonStatusViewModel = null;
                    }

                    // 破棄済みフラグを立てる
                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".dispose");
            }
        }
        
        /// <summary>
        /// CommonStatusViewModelのPropertyChangedイベント[コールバック]
        /// </summary>
        /// <param name="i_sender">イベント発生元オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void commonStatusViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".commonStatusViewModelPropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Translates view-model property names into this facade's names and typed events,
                // and ignores names that are not listed. Where both are raised, the typed event
                // fires before PropertyChanged.
                switch (i_args.PropertyName)
                {
                case "IsMainWindowActive":
                    if (IsMainWindowActiveChanged != null)
                    {
                        this.IsMainWindowActiveChanged(this, EventArgs.Empty);
                    }
                    base.NotifyPropertyChanged("IsMainWindowActive");
                    break;

                case "IsNavigationPaneVisible":
                case "IsPropertyPaneVisible":
                    base.NotifyPropertyChanged(i_args.PropertyName);
                    break;

                case "IsStarting":
                    base.NotifyPropertyChanged("IsStarting");
                    break;

                case "IsEnding":
                    base.NotifyPropertyChanged("IsEnding");
                    break;

                case "LaunchFinished":
                    // The LaunchFinished event fires only on a true value, while PropertyChanged
                    // for IsFinishedLaunch is raised for either value.
                    if (this.IsFinishedLaunch)
                    {
                        if (this.LaunchFinished != null)
                        {
                            this.LaunchFinished(this, EventArgs.Empty);
                        }
                    }
                    base.NotifyPropertyChanged("IsFinishedLaunch");
                    break;

                case "CanEdit":
                    // Only a change reported with CanEdit now true raises CanEditChanged. A change
                    // to false raises nothing, and no PropertyChanged is sent.
                    if (this.CanEdit)
                    {
                        if (this.CanEditChanged != null)
                        {
                            this.CanEditChanged(this, EventArgs.Empty);
                        }
                    }

                    break;

                case "LaunchDisplayFinished":
                    // Same rule as CanEdit: the event fires only when the value is true, and no
                    // PropertyChanged is sent.
                    if (this.LaunchDisplayFinished)
                    {
                        if (this.LaunchDisplayFinishedChanged != null)
                        {
                            this.LaunchDisplayFinishedChanged(this, EventArgs.Empty);
                        }
                    }

                    break;

                // The source name SaveAndSendProcessing is published under the facade name
                // IsDuringSaveAndSend.
                case "SaveAndSendProcessing":
                    base.NotifyPropertyChanged("IsDuringSaveAndSend");
                    break;

                case "UndoingRedoing":
                    base.NotifyPropertyChanged("IsDuringUndoRedo");
                    break;

                case "Zoom":
                    // ZoomChanged subscribers run before PropertyChanged subscribers.
                    if(this.ZoomChanged != null)
                    {
                        this.ZoomChanged(this, EventArgs.Empty);
                    }
                    base.NotifyPropertyChanged("Zoom");
                    break;

                case "CurrentFocusedPane":
                    base.NotifyPropertyChanged("CurrentFocusedPane");
                    break;

                case "GuardingPane":
                    base.NotifyPropertyChanged("GuardingPane");
                    break;

                case "DisplayedAnnotation":
                    // Raises the typed event first and then PropertyChanged, the same pair the
                    // snapshot comparison raises for this value.
                    if (DisplayAnnotationChanged != null)
                    {
                        DisplayAnnotationChanged(this, EventArgs.Empty);
                    }
                    base.NotifyPropertyChanged("DisplayedAnnotation");
                    break;

                case "CommonEditCommands":
                    base.NotifyPropertyChanged("EditCommands");
                    break;

                case "ModeManager":
                    base.NotifyPropertyChanged("EditingModeManager");
                    break;

                case "IsFullScreenMode":
                    // Only entering full screen raises IsFullScreenModeChanged, and leaving it
                    // raises nothing. The value is read from the view model, not from the event
                    // args.
                    if (this.IsFullScreenModeChanged != null && m_commonStatusViewModel.IsFullScreenMode)
                    {
                        this.IsFullScreenModeChanged(this, EventArgs.Empty);
                    }
                    break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".commonStatusViewModelPropertyChangedEventHandler");
            }
        }
        
        /// <summary>
        /// ManuscriptWorkPaneViewModelのPropertyChangedイベント[コールバック]
        /// </summary>
        /// <param name="i_sender">イベント発生元オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void manuscriptWorkPaneViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".manuscriptWorkPaneViewModelPropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // OriginalPageWidth, OriginalPageHeight and CanVerticallyScroll are relayed under
                // the same names. ExtendMode and IsGrabDragStart changes are not relayed.
                switch (i_args.PropertyName)
                {
                case "OriginalPageWidth":
                    base.NotifyPropertyChanged("OriginalPageWidth");
                    break;

                case "OriginalPageHeight":
                    base.NotifyPropertyChanged("OriginalPageHeight");
                    break;

                case "CanVerticallyScroll":
                    base.NotifyPropertyChanged("CanVerticallyScroll");
                    break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".manuscriptWorkPaneViewModelPropertyChangedEventHandler");
            }
        }

        /// <summary>
        /// DocumentViewModelのPropertyChangedイベント[コールバック]
        /// </summary>
        /// <param name="i_sender">イベント発生元オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void documentViewModelPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".documentViewModelPropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // The sender is treated as the document view model, and the IsOpenOrCreate and
                // CurrentPage cases read its state through this reference.
                CDtDocumentViewModel sender = i_sender as CDtDocumentViewModel;

                switch (i_args.PropertyName)
                {
                case "IsOpenOrCreate":
                    // Opened and Closed fire only when m_opened actually flips, so repeated true
                    // or repeated false reports raise nothing. For example, the sequence true,
                    // true, false raises one Opened and then one Closed.
                    if (sender.IsOpenOrCreate)
                    {
                        if (!this.m_opened)
                        {
                            m_opened = true;
                            if (this.Opened != null)
                            {
                                this.Opened(this, EventArgs.Empty);
                            }
                        }
                    }
                    else
                    {
                        if (this.m_opened)
                        {
                            m_opened = false;
                            if (this.Closed != null)
                            {
                                this.Closed(this, EventArgs.Empty);
                            }
                        }
                    }

                    break;

                case "PageCount":
                    base.NotifyPropertyChanged("PageCount");
                    break;

                case "CurrentPageIndex":
                    if (this.CurrentPageIndexChanged != null)
                    {
                        // The original PropertyChangedEventArgs is passed as the EventArgs, so
                        // handlers can cast it back to read the property name.
                        this.CurrentPageIndexChanged(this, (EventArgs)i_args);
                    }

                    base.NotifyPropertyChanged("CurrentPageIndex");
                    break;
                    
                case "CurrentPage":
                    // Page changes reported while no document is open or created are skipped
                    // entirely. CurrentPage and its Angle subscription then stay on the previous
                    // page.
                    if (sender.IsOpenOrCreate)
                    {
                        // CurrentPageChanging goes out before the switch, while CurrentPage still
                        // holds the old page.
                        if (this.CurrentPageChanging != null)
                        {
                            this.CurrentPageChanging(this, EventArgs.Empty);
                        }

                        if (this.CurrentPage != null)
                        {
                            // Detaching from the old page first stops Angle changes on pages that
                            // are no longer current from being relayed.
                            this.CurrentPage.PropertyChanged -= this.currentPagePropertyChangedEventHandler;
                        }
    
                        this.CurrentPage = this.m_commonStatusViewModel.DocumentViewModel.CurrentPage;
                        if (this.CurrentPage != null)
                        {
                            this.CurrentPage.PropertyChanged += this.currentPagePropertyChangedEventHandler;
                        }

                        if (this.CurrentPageChanged != null)
                        {
                            // CurrentPageChanged receives the original args, as
                            // CurrentPageIndexChanged does, and PropertyChanged("CurrentPage")
                            // follows it.
                            this.CurrentPageChanged(this, (EventArgs)i_args);
                        }

                        base.NotifyPropertyChanged("CurrentPage");
                    }              
                    break;
                    
                case "EditableDocument":
                    base.NotifyPropertyChanged("IsEditableDocument");
                    break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".documentViewModelPropertyChangedEventHandler");
            }
        }
        
        /// <summary>
        /// ImportProcessorのPropertyChangedイベント[コールバック]
        /// </summary>
        /// <param name="i_sender">イベント発生元オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void importProcessorPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".importProcessorPropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // Only IsImporting is relayed from the import processor.
                switch (i_args.PropertyName)
                {
                case "IsImporting":
                    base.NotifyPropertyChanged("IsImporting");
                    break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".importProcessorPropertyChangedEventHandler");
            }
        }
        
        /// <summary>
        /// CanEditPropertyのPropertyChangedイベント[コールバック]
        /// </summary>
        /// <param name="i_sender">イベント発生元オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void canEditPropertyPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".canEditPropertyPropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                switch (i_args.PropertyName)
                {
                case "CanEditDocument":
                    base.NotifyPropertyChanged("CanEditDocument");
                    break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".canEditPropertyPropertyChangedEventHandler");
            }
        }
        
        /// <summary>
        /// CurrentPageViewModelのPropertyChangedイベント[コールバック]
        /// </summary>
        /// <param name="i_sender">イベント発生元オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void currentPagePropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".currentPagePropertyChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                switch (i_args.PropertyName)
                {
                // Only Angle is relayed, and only as the CurrentPageAngleChanged event; no
                // PropertyChanged is raised.
                case "Angle":
                    // 現在ページ角度変更
                    if (CurrentPageAngleChanged != null)
                    {
                        CurrentPageAngleChanged(this, EventArgs.Empty);
                    }

                    break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".currentPagePropertyChangedEventHandler");
            }
        }

        /// <summary>
        /// ImageControllerのPropertyChangedイベント（コールバック）
        /// </summary>
        /// <param name="i_sender">イベント発生元オブジェクト</param>
        /// <param name="i_args">イベント引数</param>
        private void imageControllerPropertyChangedEventHandler(object i_sender, PropertyChangedEventArgs i_args)
        {
            // Unlike the other change handlers, this one writes no function log. Only CurrentImage
            // is relayed, as the internal CurrentImageChanged event.
            switch (i_args.PropertyName)
            {
                case "CurrentImage":
                    // 画像更新
                    if (CurrentImageChanged != null)
                    {
                        CurrentImageChanged(this, EventArgs.Empty);
                    }

                    break;
            }
        }

        /// <summary>
        /// フレームワークに公開しているプロパティの現在値をキャッシュする
        /// </summary>
        /// <remarks>
        /// キャッシュされた値と最新の値を利用してイベントを発火させる
        /// </remarks>
        private void cacheFrameworkProperty()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".cacheFrameworkProperty");

                // A new snapshot object is created each time, replacing any earlier one.
                m_frameworkProertyCache = new CDtFrameworkPropertyCacheData();
                m_frameworkProertyCache.CurrentPageIndex = this.CurrentPageIndex;
                m_frameworkProertyCache.OriginalPaneWidth = this.OriginalPageWidth;
                m_frameworkProertyCache.OriginalPageHeight = this.OriginalPageHeight;
                m_frameworkProertyCache.CanVerticallyScroll = this.CanVerticallyScroll;
                m_frameworkProertyCache.CurrentFocusedPane = this.CurrentFocusedPane;
                m_frameworkProertyCache.GuardingPane = this.GuardingPane;
                // Angle is left at its default when there is no current page. The comparison also
                // skips Angle when there is no current page at re-listen time.
                if (this.m_commonStatusViewModel.DocumentViewModel.CurrentPage != null)
                {
                    m_frameworkProertyCache.Angle = this.m_commonStatusViewModel.DocumentViewModel.CurrentPage.Angle;
                }
                m_frameworkProertyCache.PageCount = this.PageCount;
                m_frameworkProertyCache.IsImporting = this.IsImporting;
                m_frameworkProertyCache.Zoom = this.Zoom;
                m_frameworkProertyCache.DisplayedAnnotation = this.DisplayedAnnotation;                
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".cacheFrameworkProperty");
            }
        }

        /// <summary>
        /// フレームワークに公開しているプロパティを作りなおす
        /// </summary>
        private void notifyFrameworkPropertyChange()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".notifyFrameworkPropertyChange");

                // The cache is null on the first StartListening and after Dispose, so nothing is
                // raised in those cases.
                if (m_frameworkProertyCache != null)
                {
                    // Each value that differs from its snapshot gets one PropertyChanged, and
                    // equal values raise nothing. For example, Zoom cached as 1.0 at StopListening
                    // and now 1.5 produces PropertyChanged("Zoom") but not ZoomChanged.
                    if (m_frameworkProertyCache.CurrentPageIndex != this.CurrentPageIndex)
                    {
                        base.NotifyPropertyChanged("CurrentPageIndex");
                    }
                    if (m_frameworkProertyCache.OriginalPaneWidth != this.OriginalPageWidth)
                    {
                        base.NotifyPropertyChanged("OriginalPageWidth");
                    }
                    if (m_frameworkProertyCache.OriginalPageHeight != this.OriginalPageHeight)
                    {
                        base.NotifyPropertyChanged("OriginalPageHeight");
                    }
                    if (m_frameworkProertyCache.CanVerticallyScroll != this.CanVerticallyScroll)
                    {
                        base.NotifyPropertyChanged("CanVerticallyScroll");
                    }
                    if (m_frameworkProertyCache.CurrentFocusedPane != this.CurrentFocusedPane)
                    {
                        base.NotifyPropertyChanged("CurrentFocusedPane");
                    }
                    if (m_frameworkProertyCache.GuardingPane != this.GuardingPane)
                    {
                        base.NotifyPropertyChanged("GuardingPane");
                    }
                    // An Angle difference raises CurrentPageAngleChanged instead of
                    // PropertyChanged, matching the live relay. If the page changed while
                    // detached, the new page's angle is compared with the old page's cached angle.
                    if (this.m_commonStatusViewModel.DocumentViewModel.CurrentPage != null &&
                         m_frameworkProertyCache.Angle != this.m_commonStatusViewModel.DocumentViewModel.CurrentPage.Angle)
                    {
                        if (this.CurrentPageAngleChanged != null)
                        {
                            this.CurrentPageAngleChanged(this, EventArgs.Empty);
                        }
                    }
                    if (m_frameworkProertyCache.PageCount != this.PageCount)
                    {
                        base.NotifyPropertyChanged("PageCount");
                    }
                    if (m_frameworkProertyCache.IsImporting != this.IsImporting)
                    {
                        base.NotifyPropertyChanged("IsImporting");
                    }
                    if (m_frameworkProertyCache.Zoom != this.Zoom)
                    {
                        base.NotifyPropertyChanged("Zoom");
                    }
                    // DisplayedAnnotation raises both DisplayAnnotationChanged and
                    // PropertyChanged, as the live handler does.
                    if (m_frameworkProertyCache.DisplayedAnnotation != this.DisplayedAnnotation)
                    {
                        if (DisplayAnnotationChanged != null)
                        {
                            DisplayAnnotationChanged(this, EventArgs.Empty);
                        }
                        base.NotifyPropertyChanged("DisplayedAnnotation");
                    }
                }

                // The snapshot is dropped after use, so each snapshot is compared at most once.
                m_frameworkProertyCache = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".notifyFrameworkPropertyChange");
            }
        }

        /// <summary>
        /// 付箋へジャンプ要求のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント処理させているコードのインスタンス</param>
        /// <param name="i_args">JumpStickyNoteイベント上で行われるイベントの情報</param>
        private void jumpStickyNoteEventHandler(object i_sender, CDtJumpStickyNoteEventArgs i_args)
        {
            // Re-raised with the work pane's original sender and args, not with this facade as the
            // sender.
            if (this.JumpStickyNote != null)
            {
                this.JumpStickyNote(i_sender, i_args);
            }
        }
    }
}
