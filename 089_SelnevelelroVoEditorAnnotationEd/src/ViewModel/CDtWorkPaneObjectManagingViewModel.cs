/*
 * Connects the annotation selection, popup and text-editing state of an annotation editor to the
 * mouse, keyboard, zoom, scroll and window events of one work pane. The view model owns two
 * managers that are built over the same pane data: an annotation manager for thumbs, focus and
 * drag state, and a popup manager for popup adorners. Input handlers first check the current edit
 * mode and whether a temporary e-seal is waiting to be placed. They then either settle that e-seal
 * or change the selection through the shared status view model, and afterwards move focus, capture
 * the mouse or start text editing on the affected thumb. Selection-change events from the status
 * view model are subscribed on first load and removed in Dispose. Each time they fire, they
 * rebuild thumbs and decide whether a popup stays visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.View;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Tracker;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.DataConvert;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// <para>オブジェクト編集系ワークペインのビューモデルクラスです。</para>
    /// </summary>
    internal class CDtWorkPaneObjectManagingViewModel : CDtWorkPaneViewModelBase
    {
        #region Fields

        /// <summary>
        /// <para>ログの出力に使用するクラス名を表します。</para>
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtWorkPaneObjectManagingViewModel";
        /// <summary>
        /// Created in the constructor and set to null in Dispose. Every property below that reads
        /// it checks for null first, so once the pane is disposed those properties return their
        /// defaults instead of reading a released manager.
        /// </summary>
        private CDtWorkPaneAnnotationManager m_annotationManager;
        /// <summary>
        /// Shows, moves and removes the popup adorners, which are kept in
        /// DisplayedPopupAdornerDictionary keyed by annotation ID. Dispose does not clear it; it
        /// only removes its adorners.
        /// </summary>
        private CDtWorkPanePopupManager m_popupManager;

        #endregion

        #region Properties

        /// <summary>
        /// <para>注釈リストを取得します。</para>
        /// </summary>
        /// <value>
        /// <para>注釈リストを取得して返します。</para>
        /// </value>
        public IEnumerable<CDtAbstractThumb> AnnotationCollection
        {
            // Returns null once Dispose has released the annotation manager. Until then it returns
            // the manager's thumb collection, which the selection-changed handler reads through
            // FirstOrDefault.
            get
            {
                if (null == m_annotationManager)
                {
                    return null;
                }
                return m_annotationManager.AnnotationCollection;
            }
        }

        /// <summary>
        /// <para>削除処理実行中フラグを取得または設定します。</para>
        /// </summary>
        /// <value>
        /// <para>削除処理実行中フラグを取得して返します。</para>
        /// </value>
        protected bool DeleteExcuting
        {
            // Reports false when no annotation manager exists, so a disposed pane never looks as
            // if a delete is still running.
            get
            {
                if (null == m_annotationManager)
                {
                    return false;
                }
                return m_annotationManager.DeleteExcuting;
            }

            // Writes made after Dispose are dropped, because the flag is stored only in the
            // annotation manager.
            set
            {
                if (null != m_annotationManager)
                {
                    m_annotationManager.DeleteExcuting = value;
                }
            }
        }

        /// <summary>
        /// <para>属性押印待機中フラグを取得します。</para>
        /// </summary>
        /// <value>
        /// <para>属性押印待機中状態である場合はtrueを、そうでない場合はfalseを返します。</para>
        /// </value>
        protected bool IsDuringTemporaryMode
        {
            // While this is true, the click, right-click and Tab handlers settle the pending
            // e-seal through ChangeESealStatusToSettled and do not change the normal selection.
            get
            {
                if (null == m_annotationManager)
                {
                    return false;
                }
                return m_annotationManager.IsDuringTemporaryMode;
            }
        }
        
        /// <summary>
        /// <para>Grabモード中のキーワード検索であるかフラグを取得または設定します。</para>
        /// </summary>
        /// <value>
        /// <para>Grabモード中のキーワード検索である場合はtrueを、そうでない場合はfalseを返します。</para>
        /// </value>
        protected bool IsSearchInGrabMode
        {
            // Not assigned in this class. SelectAnnotation reads it to choose between the Grab
            // edit mode and the SelectAnnotation edit mode after it selects.
            get;
            set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// <para>CDtWorkPaneObjectManagingViewModelクラスの新しいインスタンスを初期化します。</para>
        /// </summary>
        /// <param name="i_annotationStatusViewModel">
        /// <para>アノテーションのステータスビューモデルクラスのインスタンスを表します。</para>
        /// </param>
        /// <param name="i_shouldExecuteOnCanEditDelegate">
        /// <para>コマンドが実行可能であるかを返すメソッドです。</para>
        /// </param>
        public CDtWorkPaneObjectManagingViewModel(CDtAnnotationStatusViewModel i_annotationStatusViewModel, Func<bool> i_shouldExecuteOnCanEditDelegate)
            : base(i_annotationStatusViewModel, i_shouldExecuteOnCanEditDelegate)
        {
            // The base constructor has already run by this point, so m_paneData is available. Both
            // managers receive the same status view model and the same pane data, which means they
            // act on one shared selection and page.
            m_annotationManager = new CDtWorkPaneAnnotationManager(i_annotationStatusViewModel, m_paneData);
            // The popup manager is subscribed to PopupHideByOneselfEvent right after it is
            // created. A popup that hides itself then sends focus back to the annotation that owns
            // it.
            m_popupManager = new CDtWorkPanePopupManager(i_annotationStatusViewModel, m_paneData);

            // 一度表示されたポップアップが自発的に非表示になった場合のイベントハンドラ登録
            m_popupManager.PopupHideByOneselfEvent += popupHideByOneselfEventHandler;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// <para>コントロールにフォーカスが入った時に実行されるコマンドを取得します。</para>
        /// </summary>
        /// <value>
        /// <para>コントロールにフォーカスが入った時に実行されるコマンドを取得して返します。</para>
        /// </value>
        public ICommand PreviewGotKeyboardFocusCommand
        {
            // The tracer is read without a null check, so this property must not be read after
            // Dispose has cleared the annotation manager.
            get { return m_annotationManager.LogicalFocusedAnnotationTracer.PreviewGotKeyboardFocusCommand; }
        }

        /// <summary>
        /// <para>コントロールからフォーカスが外れた時に実行されるコマンドを取得します。</para>
        /// </summary>
        /// <value>
        /// <para>コントロールからフォーカスが外れた時に実行されるコマンドを取得して返します。</para>
        /// </value>
        public ICommand LostKeyboardFocusCommand
        {
            // Forwards the tracer's lost-focus command. Like the property above, it must only be
            // read while the annotation manager is alive.
            get { return m_annotationManager.LogicalFocusedAnnotationTracer.LostKeyboardFocusCommand; }   
        }

        /// <summary>
        /// <para>ポップアップ表示能かどうかを返すコマンドを取得します。</para>
        /// </summary>
        /// <value>
        /// <para>ポップアップ表示能かどうかを返すコマンドを取得して返します。</para>
        /// </value>
        public ICommand ShowPopupCommand
        {
            get
            {
                // The factory is given a name together with the execute and can-execute delegates.
                // The command is therefore enabled only when canShowPopupExecute returns true.
                return m_commandFactory.GetPageRelayCommand("ShowPopupCommand", showPopupExecute, canShowPopupExecute);
            }
        }

        /// <summary>
        /// <para>ポップアップを表示します。</para>
        /// </summary>
        /// <param name="i_parameter">
        /// <para>コマンドパラメータを表します。</para>
        /// </param>
        private void showPopupExecute(object i_parameter)
        {
            try
            {
                // Logging is placed inside try/finally so that the matching end entry is written
                // even if showing the popup throws.
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".showPopupExecute", "Argument1 = {0}", i_parameter);
                if (null != m_popupManager)
                {
                    // Passing null asks for the page canvas of the pane itself, not of a
                    // particular thumb. The canvas is cast to UIElement to act as the host for the
                    // popup adorner.
                    FrameworkElement pageCanvasElement = AnnotationStatusViewModel.UI.GetPageCanvas(null);
                    // Shows the popup on the page canvas with a Move resize handle. The boolean
                    // flags are passed unchanged to the popup manager, which interprets them.
                    m_popupManager.ShowPopupAdorner(true, false, DtResizeHandleType.Move, (UIElement)pageCanvasElement, true);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".showPopupExecute", null);
            }
        }

        /// <summary>
        /// <para>ポップアップが表示できるかどうかを返す</para>
        /// </summary>
        /// <param name="i_parameter">
        /// <para>コマンドパラメータを表します。</para>
        /// </param>
        /// <returns>
        /// <para>ポップアップを表示できる場合はtrueを、そうでない場合はfalseを返します。</para>
        /// </returns>
        private bool canShowPopupExecute(object i_parameter)
        {
            bool result = false;
            // The command stays disabled until the base class reports that the first load has
            // completed, and also after the popup manager is gone. Only then does the popup
            // manager decide.
            if ((null != m_popupManager) && (m_isFirstLoadedCompleted))
            {
                result = m_popupManager.CanShowPopupExecute();
            }
            return result;
        }

        /// <summary>
        /// <para>現在のインスタンスを表す文字列形式を返します。</para>
        /// </summary>
        /// <returns>
        /// <para>現在のインスタンスを表す文字列形式を返します。</para>
        /// </returns>
        public override string ToString()
        {
            // StringBuilder.Append(object) writes nothing for null. After Dispose the collection
            // part is therefore empty and the two flags read False, for example "Base : ...,
            // AnnotationCollection : , DeleteExcuting : False, IsDuringTemporaryMode : False".
            StringBuilder builder = new StringBuilder();
            builder.Append("Base : ").Append(base.ToString());
            builder.Append(", AnnotationCollection : ").Append(AnnotationCollection);
            builder.Append(", DeleteExcuting : ").Append(DeleteExcuting);
            builder.Append(", IsDuringTemporaryMode : ").Append(IsDuringTemporaryMode);
            return builder.ToString();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// <para>モード変更が完了した際の終了処理を行います。</para>
        /// </summary>
        internal override void ModeChangedFinalize()
        {
            // カーソルキーによる移動操作中だった場合は、修正を行う。
            this.FixCursorKeyMove(false);
            // The cursor-key move is settled just above without reselection (refocus false), and
            // only after that does base finalization run. The mode change is therefore finished
            // with no arrow-key move left open.
            base.ModeChangedFinalize();
        }

        /// <summary>
        /// <para>ストアドレイアウトで、カーソルによる移動操作中だった場合の移動要素の停止を行います。</para>
        /// <para>カーソルキーによる移動操作中だった場合は、ドラッグ動作に移行します。</para>
        /// </summary>
        /// <param name="i_refocus">
        /// <para>再フォーカスを行うかどうかを表します。</para>
        /// <para>true : 再フォーカスを行う。</para>
        /// <para>false : 再フォーカスを行わない。</para>
        /// </param>
        /// <returns>
        /// <para>修正が行われたかどうか</para>
        /// <para>true : 修正を行った</para>
        /// <para>false : 修正を行わなかった</para>
        /// </returns>
        internal bool FixCursorKeyMove(bool i_refocus)
        {
            // Stays false unless the manager is in CursorKeyMoving and a focused, selected
            // annotation or group thumb exists. Callers use true to tell that a pending arrow-key
            // move was turned into a fixed position.
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".FixCursorKeyMove", "Argument1 = {0}", i_refocus);

                // Any other operating state, including a mouse drag, is left untouched by this
                // method.
                if (m_annotationManager.OperatingType == DtOperatingType.CursorKeyMoving)
                {
                    // The target can be a single annotation thumb or a group thumb. Both are
                    // handed to the core settle step unchanged.
                    CDtAbstractThumb targetThumb = m_annotationManager.GetFocusedSelectedAnnotationOrGroupThumb();
                    if (null != targetThumb)
                    {
                        // カーソルキーによる移動操作中のアノテーションをドラッグ移動に操作変更する。
                        IList<CDtAbstractAnnotationViewModel> fixedSelectedList = AnnotationStatusViewModel.Selection.GetSelectedAnnotations(true);
                        // The selected annotations were taken as a snapshot before the settle
                        // step, so ReselectAnnotations can restore the same set afterwards. True
                        // is reported as soon as a target exists, whatever the core step returns.
                        result = true;
                        FixCursorKeyMoveCore(targetThumb);
                        // The group-inner-selection flag is read after the move is settled, and it
                        // is passed along so that reselection keeps selecting either inside the
                        // group or as a whole group.
                        bool isGroupInnerSelect = AnnotationStatusViewModel.Selection.IsGroupInnerSelect();
                        if (i_refocus)
                        {
                            // Reselection happens only on the Tab and F2/Enter paths, which pass
                            // true. ModeChangedFinalize passes false and leaves the selection as
                            // the settle step left it.
                            m_annotationManager.ReselectAnnotations(targetThumb, fixedSelectedList, isGroupInnerSelect);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".FixCursorKeyMove", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// <para>リサイズ操作中の注釈オブジェクト操作の停止を行います。</para>
        /// <para>リサイズ操作中のキャプチャを強制的に解除し、通常状態に復帰させます。</para>
        /// </summary>
        internal static void FixResizingAnnotation()
        {
            // Mouse.Capture(null) releases mouse capture from whichever element holds it. A thumb
            // that is being resized loses capture and the drag ends. The method is static and
            // touches no state of the pane.
            Mouse.Capture(null);
        }

        /// <summary>
        /// <para>注釈オブジェクトドラッグ動作中かどうかを判定します。</para>
        /// </summary>
        /// <returns>
        /// <para>注釈オブジェクトのドラッグ動作中である場合はtrueを、そうでない場合はfalseを返します。</para>
        /// </returns>
        internal bool IsDraggingAnnotation()
        {
            // True when either manager is in a mouse drag, whether moving or resizing. A
            // cursor-key move does not count as dragging here.
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsDraggingAnnotation", null);
                DtOperatingType opType = m_annotationManager.OperatingType;
                if (opType == DtOperatingType.DragMoving || opType == DtOperatingType.DragResizing)
                {
                    result = true;
                }
                // The popup manager is checked even when an annotation drag was already found, so
                // dragging or resizing a popup also counts as an annotation drag.
                opType = m_popupManager.OperatingType;
                if (opType == DtOperatingType.DragMoving || opType == DtOperatingType.DragResizing)
                {
                    result = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsDraggingAnnotation", "Return = {0}", result);
            }
            return result;
        }

        #endregion

        #region Protected Methods
        
        /// <summary>
        /// <para>アンマネージリソースの解放およびマネージリソースの解放処理を行います。</para>
        /// </summary>
        /// <param name="i_isDisposing">
        /// <para>現在の呼び出し状況を表します。</para>
        /// <para>true : Disposeメソッドによる呼び出し状態を表します。</para>
        /// <para>false : ファイナライザなど、ガベージコレクタによる呼び出し状態を表します。</para>
        /// </param>
        protected override void Dispose(bool i_isDisposing)
        {
            // m_disposed comes from the base class. A second call to Dispose skips everything,
            // including the call to base.Dispose.
            if (!m_disposed)
            {
                if (i_isDisposing)
                {
                    // マネージ リソースを解放する。
                    this.AnnotationStatusViewModel.Selection.SelectedAnnotationChanged -= annotationStatusVMSelectedAnnotationChangedEventHandler;
                    // Removes the two handlers that OnLoadedLaunchOnce subscribed. Without this,
                    // the shared status view model would keep calling into a disposed pane.
                    this.AnnotationStatusViewModel.Selection.AnnotationSelectionCompleted -= annotationStatusVMAnnotationSelectionCompletedEventHandler;
                    if (null != m_annotationManager)
                    {
                        // After the manager is disposed, the field is set to null, so the guarded
                        // properties and helpers in this class return false or null from then on.
                        m_annotationManager.Dispose();
                        m_annotationManager = null;
                    }
                    if (null != m_popupManager)
                    {
                        // The popup manager is kept, but its adorners are taken off the canvas so
                        // that no popup stays visible over a disposed pane.
                        m_popupManager.RemovePopupAdorner();
                    }
                }
                // The base class releases its own resources on both the Dispose path and the
                // finalizer path, but only the first time Dispose runs.
                base.Dispose(i_isDisposing);
            }
        }

        /// <summary>
        /// <para>注釈リスト(指定した注釈IDの注釈)を取得します。</para>
        /// </summary>
        /// <param name="i_id">
        /// <para>注釈ID</para>
        /// </param>
        /// <returns>
        /// <para>注釈リストを返します。</para>
        /// </returns>
        protected IList<CDtAbstractAnnotationThumb> GetAnnotationThumbs(uint i_id)
        {
            // Returns null only when the manager is gone. Otherwise the manager's list for that ID
            // is returned. Callers such as isTextAnnotationThumbEditing and
            // captureSelectedAnnotation read Count on it without a null check.
            IList<CDtAbstractAnnotationThumb> result = null;

            if (null != m_annotationManager)
            {
                result = m_annotationManager.GetAnnotationThumbs(i_id);
            }
            return result;
        }

        /// <summary>
        /// <para>グループリストを取得します。</para>
        /// </summary>
        /// <param name="i_id">
        /// <para>グループID</para>
        /// </param>
        /// <returns>
        /// <para>グループリストを返します。</para>
        /// </returns>
        protected CDtAnnotationGroupThumb GetGroupThumbs(uint i_id)
        {
            // Returns null when no manager exists. Otherwise it returns whatever group thumb the
            // manager returns for that group ID.
            CDtAnnotationGroupThumb result = null;

            if (null != m_annotationManager)
            {
                result = m_annotationManager.GetGroupThumbs(i_id);
            }
            return result;
        }

        /// <summary>
        /// <para>現在のページのオブジェクトにフォーカスします。</para>
        /// </summary>
        /// <returns>
        /// <para>フォーカスしたかどうか</para>
        /// <para>true : フォーカスした</para>
        /// <para>false : フォーカスしなかった</para>
        /// </returns>
        protected bool FocusCurrentPageObject()
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".FocusCurrentPageObject", null);
                // The current page object can be null, for example before any page object has been
                // created. In that case the method reports false. Otherwise it reports whether WPF
                // accepted the focus.
                if (null != m_annotationManager.CurrentPageObject)
                {
                    result = m_annotationManager.CurrentPageObject.Focus();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".FocusCurrentPageObject", "Return = {0}", result);
            }
            return result;
        }
        
        /// <summary>
        /// <para>編集中のテキストアノテーションの入力テキストボックス要素を取得します。</para>
        /// </summary>
        /// <returns>
        /// <para>編集中のテキストアノテーションの入力テキストボックス要素を返します。</para>
        /// </returns>
        protected FrameworkElement GetEditingModeTextAnnotationsInnerTextBox()
        {
            FrameworkElement result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".GetEditingModeTextAnnotationsInnerTextBox", null);
                // Walks the directly selected annotations in order and stops at the first one that
                // owns a text box which is being edited. If none does, the method returns null.
                foreach (CDtAbstractAnnotationViewModel annotationViewModel in this.AnnotationStatusViewModel.Selection.GetSelectedAnnotations(false))
                {
                    // One annotation can be drawn by several thumbs. For example, a TextMemo has a
                    // line thumb and a text box thumb, as captureSelectedAnnotation shows.
                    IList<CDtAbstractAnnotationThumb> target = GetAnnotationThumbs(annotationViewModel.ID);
                    if (0 < target.Count)
                    {
                        // The kind of annotation is taken from the first thumb, and the search
                        // strategy is chosen from it.
                        switch (target[0].AnnotationType)
                        {
                            // For these types the text lives in a CDtTextAnnotationThumb. Only a
                            // thumb that is editing and returns a non-null text box is accepted.
                            case AnnotationTypes.Arrow:
                            case AnnotationTypes.Ellipse:
                            case AnnotationTypes.TextMemo:
                                foreach (CDtAbstractAnnotationThumb current in target)
                                {
                                    CDtTextAnnotationThumb textAnnotationThumb = current as CDtTextAnnotationThumb;
                                    if ((null != textAnnotationThumb) && (textAnnotationThumb.IsEditing))
                                    {
                                        FrameworkElement innerTextBox = textAnnotationThumb.GetTextBoxElement();
                                        if (null != innerTextBox)
                                        {
                                            result = innerTextBox;
                                            // This break leaves only the inner foreach. The outer
                                            // loop over the selection stops through the result
                                            // check after the switch.
                                            break;
                                        }
                                    }
                                }
                                break;
                            // The text of a sticky note is edited inside its popup adorner, not in
                            // a thumb. The popup must currently be displayed and in text editing
                            // for its inner text box to be returned.
                            case AnnotationTypes.StickyNote:
                                // Stickyの場合
                                if (true == m_popupManager.DisplayedPopupAdornerDictionary.ContainsKey(target[0].ID))
                                {
                                    CDtPopupAdorner popupAdorner = m_popupManager.DisplayedPopupAdornerDictionary[target[0].ID];
                                    if (popupAdorner.IsTextEditing)
                                    {
                                        FrameworkElement innerTextBox = popupAdorner.GetInnerTextBox();
                                        if (null != innerTextBox)
                                        {
                                            result = innerTextBox;
                                        }
                                    }
                                }
                                break;
                            // Any other annotation type has no text box here, so result stays null
                            // and the next selected annotation is examined.
                            default:
                                break;
                        }
                        // Ends the scan of the selection once a text box has been found, so the
                        // first editing annotation in selection order is the one returned.
                        if (null != result)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".GetEditingModeTextAnnotationsInnerTextBox", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// <para>フォーカスされている選択済みの、注釈(グループの子要素を含め先頭の要素のID)またはグループのIDを取得します。</para>
        /// </summary>
        /// <returns>
        /// <para>フォーカスされている選択済みの、注釈(グループの子要素を含め先頭の要素のID)またはグループのIDを返します。</para>
        /// <para>フォーカスされている選択済みの注釈やグループがない場合は 0 を返します。</para>
        /// </returns>
        protected uint GetFocusedSelectedAnnotationOrGroupID()
        {
            // A result of 0 means that nothing focused is also selected. For a group, the group's
            // own ID is returned.
            uint result = 0u;
            CDtAbstractThumb thumb = m_annotationManager.GetFocusedSelectedAnnotationOrGroupThumb();
            if (null != thumb)
            {
                result = thumb.ID;
            }
            return result;
        }

        /// <summary>
        /// <para>選択された注釈を移動する際の対象の注釈取得及び操作を行います。</para>
        /// </summary>
        /// <param name="i_targetThumb">
        /// <para>移動を行う注釈アノテーションもしくはグループ</para>
        /// </param>
        /// <returns>
        /// <para>修正を行ったかどうか</para>
        /// <para>true : 修正を行った</para>
        /// <para>false : 修正を行わなかった</para>
        /// </returns>
        protected bool FixCursorKeyMoveCore(CDtAbstractThumb i_targetThumb)
        {
            bool result = false;
            // The state is checked again here, so a derived class that calls this directly cannot
            // settle a move that is not in progress. The manager moves the given thumb to its
            // final position.
            if (m_annotationManager.OperatingType == DtOperatingType.CursorKeyMoving)
            {
                m_annotationManager.FixCursorKeyMove(i_targetThumb);
            }
            return result;
        }

        /// <summary>
        /// <para>テキスト編集を開始できる場合に、テキスト編集を開始します。</para>
        /// </summary>
        /// <param name="i_info">
        /// <para>対象アノテーション情報</para>
        /// </param>
        /// <param name="i_isIgnoredHitTest">
        /// <para>ヒットテストを行わない場合はtrueを、行う場合はfalseを表す</para>
        /// </param>
        /// <param name="i_canShowMessage">
        /// <para>メッセージを表示するかどうかを表す文字列</para>
        /// <para>true : メッセージを表示する</para>
        /// <para>false : メッセージを表示しない</para>
        /// </param>
        /// <param name="i_isSelectAll">
        /// <para>テキストの全選択を行うかどうか表すフラグ</para>
        /// <para>true : テキストを全選択する</para>
        /// <para>false : テキストの全選択は行わない</para>
        /// </param>
        /// <returns>
        /// <para>テキスト編集を開始できたかどうか</para>
        /// <para>true : 開始できた</para>
        /// <para>false : 開始できなかった</para>
        /// </returns>
        protected bool TryStartTextEdit(CDtAbstractAnnotationDrawingInfo i_info, bool i_isIgnoredHitTest, bool i_canShowMessage, bool i_isSelectAll)
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".TryStartTextEdit", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_info, i_isIgnoredHitTest, i_canShowMessage, i_isSelectAll);
                // For a document that cannot be edited, the whole method does nothing and returns
                // false.
                if (true == AnnotationStatusViewModel.Common.IsEditableDocument)
                {
                    bool doEdit = false;
                    // -1 tells StartTextEdit that there is no caret position to restore. It stays
                    // -1 for every edit started from the keyboard.
                    int startingCaret = -1;
                    // With a hit test, editing starts only when the click landed in the text edit
                    // area of the annotation. When the hit test is skipped, as on F2 or Enter,
                    // editing is always attempted.
                    if (false == i_isIgnoredHitTest)
                    {
                        doEdit = isHitTextEditArea(i_info);
                    }
                    else
                    {
                        doEdit = true;
                    }
                    // The caret position is taken from the hit test only for text-editable
                    // annotations that were clicked. The caret then lands where the user pointed.
                    IDtTextEditableAnnotationDrawingInfo textAnnotationDrawingInfo = i_info as IDtTextEditableAnnotationDrawingInfo;
                    if ((null != textAnnotationDrawingInfo) && (false == i_isIgnoredHitTest))
                    {
                        // テキスト編集可能なアノテーションの編集開始時カーソル行取得
                        startingCaret = textAnnotationDrawingInfo.IsHitCaretIndex;
                    }
                    
                    // The selection reservation runs only when editing is wanted, and the
                    // follow-up steps run only if it reports true. They send a neutral selection
                    // event, then apply the settings of the focused annotation type.
                    if (doEdit &&
                        AnnotationStatusViewModel.Selection.ExecuteSelectionReservation(true, false))
                    {
                        this.SetChangeSelectNeutral();
                        AnnotationTypes annoType = getFocusedSelectedAnnotationType();
                        switch (annoType)
                        {
                            // None means that no annotation type could be found. In that case, and
                            // for Popup, the current annotation settings are left unchanged.
                            case AnnotationTypes.None:
                            case AnnotationTypes.Popup:
                                // NOP
                                break;
                            default:
                                this.AnnotationStatusViewModel.SetCurrentAnnotationSettings(annoType);
                                break;
                        }
                    }

                    // With messages allowed, CanChangeProperty may still refuse the edit. Without
                    // messages, the hit-test decision alone is used. The value stays false when
                    // doEdit is false.
                    bool canEdit = false;
                    if (i_canShowMessage)
                    {
                        if (doEdit)
                        {
                            canEdit = AnnotationStatusViewModel.CanChangeProperty(true, DtAnnotationPropertyTypes.None);
                        }
                    }
                    else
                    {
                        canEdit = doEdit;
                    }

                    // The index is 0 only when the hit test is skipped and select-all is
                    // requested. On the keyboard path (true, true, true) it is 0. The click path
                    // passes false for the hit-test flag, so it stays -1.
                    int tableCellSelectIndex = -1;
                    if (i_isIgnoredHitTest & i_isSelectAll)
                    {
                        tableCellSelectIndex = 0;
                    }
                    
                    if(canEdit)
                    {
                        // StartTextEdit receives the annotation ID together with the caret and
                        // table-cell values worked out above. Its answer becomes the method
                        // result.
                        result = this.AnnotationStatusViewModel.AnnotationEdit.StartTextEdit(i_info.ID, startingCaret, tableCellSelectIndex);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".TryStartTextEdit", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// <para>署名中の署名を確定状態に変更する処理を行います。</para>
        /// </summary>
        /// <returns>
        /// <para>署名を確定したかどうか</para>
        /// <para>DtSettledSignatureResult.Success : 確定した</para>
        /// <para>DtSettledSignatureResult.Cancel : 不可だった為にキャンセルした</para>
        /// <para>DtSettledSignatureResult.None : 処理が実行されていない</para>
        /// </returns>
        protected DtSettledSignatureResult ChangeESealStatusToSettled()
        {
            // Stays None when no temporary e-seal thumb exists. Callers check only for Cancel, so
            // both None and Success let them go on and focus the work pane.
            DtSettledSignatureResult result = DtSettledSignatureResult.None;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".ChangeESealStatusToSettled", null);
                // Text that is still being edited is committed before the e-seal is settled, so no
                // typed text is left in an open editor.
                if (null != m_annotationManager.GetTemporaryESealThumb())
                {
                    // 編集中のアノテーション確定
                    AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();

                    result = m_annotationManager.SettledESeal();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".ChangeESealStatusToSettled", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// <para>選択ワークペイン用のDtEditModeを判定します。</para>
        /// </summary>
        /// <returns>
        /// <para>選択ワークペイン用のDtEditModeを返します。</para>
        /// </returns>
        protected DtEditMode JudgeModeSelect()
        {
            DtEditMode result = DtEditMode.None;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".JudgeModeSelect", null);
                // SelectAnnotation is the normal result. None remains only if something throws
                // before this assignment, and the finally block then logs it.
                result = DtEditMode.SelectAnnotation;

                // マニュスクリプト検索中の場合
                if (true == AnnotationStatusViewModel.IsManuscriptTextSelectMode)
                {
                    // マニュスクリプトテキスト選択モードとして扱う。
                    result = DtEditMode.SelectManuscript;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".JudgeModeSelect", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// <para>注釈を選択状態とします。</para>
        /// </summary>
        /// <param name="i_drawingInfoList">
        /// <para>選択対象のアノテーション情報リスト</para>
        /// </param>
        protected void SelectAnnotation(IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList)
        {
            // Without a scroll viewer nothing happens, and the current edit mode is not changed
            // either.
            FrameworkElement scrollViewer = AnnotationStatusViewModel.UI.GetScrollViewer(null);
            if (null != scrollViewer)
            {
                // Called with focus on and the page-list flag set. Modifier keys are therefore
                // ignored, the work pane is not focused and no page-change check is made. The
                // returned ID is not used here.
                this.isUpdateSelectedWorkPane(i_drawingInfoList, true, true, scrollViewer);

                // 後続処理
                if (!IsSearchInGrabMode)
                {
                    // 通常モード
                    this.AnnotationStatusViewModel.CurrentEditMode = DtEditMode.SelectAnnotation;
                }
                else
                {
                    // Grabモード通常
                    this.AnnotationStatusViewModel.CurrentEditMode = DtEditMode.Grab;
                }
                // When exactly one sticky note was chosen, its popup is opened on the page canvas.
                // More than one item, or any other type, opens no popup.
                if ((i_drawingInfoList.Count == 1) && (AnnotationTypes.StickyNote == i_drawingInfoList[0].AnnotationType))
                {
                    CDtAbstractAnnotationViewModel targetVM = this.AnnotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(i_drawingInfoList[0].ID, false);

                    FrameworkElement pageCanvasElement = AnnotationStatusViewModel.UI.GetPageCanvas(null);
                    m_popupManager.ShowPopupAdorner(targetVM, (UIElement)pageCanvasElement, false, false, false, DtResizeHandleType.Move);
                }
            }
        }

        /// <summary>
        /// <para>選択状態遷移後の特定操作を実行するメソッド</para>
        /// <para>指定の操作中状態を無効にする為にnullが選択状態変更イベントハンドラ呼び出し時に引数で渡されます。</para>
        /// </summary>
        protected void SetChangeSelectNeutral()
        {
            // AnnotationTypes.None is passed as the neutral value, so listeners leave any
            // type-specific operation they had in progress.
            m_annotationManager.Call_ChangeSelectedEvent(AnnotationTypes.None);
        }

        /// <summary>
        /// <para>選択モード中のマウスポインタの表示を更新する。</para>
        /// </summary>
        protected void UpdateMouseCursorAtSelectAnnotationMode()
        {
            // The mouse position is first converted to a page point by
            // GetFullScaleMousePositionToPage. The cursor info found for that point decides which
            // cursor is shown over an annotation.
            Point fromPt = AnnotationStatusViewModel.Common.GetFullScaleMousePositionToPage();
            CDtOperatableCursorInfo info = AnnotationStatusViewModel.GetOperatableCursorInfo(fromPt);
            AnnotationStatusViewModel.UI.SetOverrideCursor(info, AnnotationTypes.None);
        }

        #endregion

        #region Event Handling Methods

        /// <summary>
        /// <para>ページオブジェクトのロード(初回)時の処理です。</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="i_args">
        /// <para>イベント情報</para>
        /// </param>
        protected override void OnLoadedLaunchOnce(FrameworkElement i_sender, EventArgs i_args)
        {
            // The base class runs first. This hook fires once, so the two selection events are
            // subscribed only once, and Dispose removes them.
            base.OnLoadedLaunchOnce(i_sender, i_args);
            this.AnnotationStatusViewModel.Selection.SelectedAnnotationChanged += annotationStatusVMSelectedAnnotationChangedEventHandler;
            this.AnnotationStatusViewModel.Selection.AnnotationSelectionCompleted += annotationStatusVMAnnotationSelectionCompletedEventHandler;
        }

        /// <summary>
        /// <para>ページオブジェクトロード時の処理です。</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="i_args">
        /// <para>イベント情報</para>
        /// </param>
        protected override void OnLoaded(FrameworkElement i_sender, EventArgs i_args)
        {
            base.OnLoaded(i_sender, i_args);
            // Popup positions are recalculated on every load, because the page layout may have
            // changed while the pane was unloaded.
            m_popupManager.UpdatePopupPosition();
        }

        /// <summary>
        /// <para>ScrollViewerコントロールのスクロール時の処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="i_args">
        /// <para>イベント情報</para>
        /// </param>
        protected override void OnScrollChanged(FrameworkElement i_sender, EventArgs i_args)
        {
            base.OnScrollChanged(i_sender, i_args);
            // Scrolling moves the page under fixed adorners, so popups are repositioned to stay
            // next to their annotations.
            if (null != m_popupManager)
            {
                m_popupManager.UpdatePopupPosition();
            }
        }

        /// <summary>
        /// <para>オブジェクトのヒットテスト時の処理です。</para>
        /// </summary>
        /// <param name="io_parameter">
        /// <para>ヒットテスト用パラメータ情報</para>
        /// </param>
        protected override void OnHitTestObject(CDtWorkPaneViewModelBase.CDtPageObjectHitTestParameters io_parameter)
        {
            // ヒットテスト済みでない かつ 操作モードが選択ツールの場合のみ
            if ((false == io_parameter.IsHit)
                && (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.SelectArea)
                && (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.SelectVertex))
            {
                // When the model cannot be accessed, the hit is marked as taken. The base class
                // and later handlers then treat the click as consumed.
                if (false == AnnotationStatusViewModel.CanModelAccess())
                {
                    io_parameter.IsHit = true;
                }
                else if (io_parameter.IsMouseOverOnPageImage)
                {
                    // Only a pointer over the page image is tested. Elsewhere the parameter is
                    // passed to the base class unchanged.
                    Point fromPt = AnnotationStatusViewModel.Common.GetFullScaleMousePositionToPage();
                    // 対象ページの注釈データの矩形情報を取得する。
                    IList<CDtAbstractAnnotationDrawingInfo> drawingInfoList = AnnotationStatusViewModel.GetAnnotation(AnnotationStatusViewModel.Common.CurrentPageIndex, fromPt);
                    // GetAnnotation returns the annotations under the page point, and the first
                    // entry is treated as the primary hit. Nothing is selected when the list is
                    // null or empty.
                    if ((null != drawingInfoList) && (0 < drawingInfoList.Count))
                    {
                        // In Grab mode the cursor shows what can be done at the point. In the
                        // other modes the override cursor is cleared.
                        if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.Grab)
                        {
                            UpdateMouseCursorAtSelectAnnotationMode();
                        }
                        else
                        {
                            AnnotationStatusViewModel.UI.SetOverrideCursor(null, AnnotationTypes.None);
                        }

                        // In normal mode the click selects through isUpdateSelectedWorkPane. That
                        // call reads the modifier keys, may start text editing, and returns the
                        // annotation or group ID that should take the mouse.
                        if (false == IsDuringTemporaryMode)
                        {
                            uint changedID = isUpdateSelectedWorkPane(drawingInfoList, true, false, io_parameter.ScrollViewer);

                            // 対象のアノテーションがテキスト編集を行っているかどうか
                            if (isTextAnnotationThumbEditing(changedID))
                            {
                                // An annotation that is editing text keeps the mouse for its text
                                // box. The event is marked as handled and no thumb takes capture.
                                io_parameter.IsHandledEvent = true;
                            }
                            else
                            {
                                // ここで対象の注釈にキャプチャさせる事で、対象注釈以外の注釈がキャプチャを取り上げる処理を防止して
                                // 別の注釈上にてマウスアップイベントを受けた事によって対象の注釈の移動が行われない事を防ぐ。
                                captureSelectedAnnotation(changedID, drawingInfoList);
                            }
                        }
                        else
                        {
                            // While an e-seal is pending, only the focused e-seal thumb takes
                            // capture, and only if it is the first hit. No selection change is
                            // made.
                            captureSelectedSignature(drawingInfoList[0].ID, //対象のアノテーションID
                                                     drawingInfoList        //ヒット注釈リスト
                                                   );
                        }
                        // Any annotation under the pointer counts as a hit, whichever branch ran,
                        // so the base class knows that an object took the click.
                        io_parameter.IsHit = true;
                    }
                }
            }
            // The base class is called on every path and receives the updated IsHit and
            // IsHandledEvent values.
            base.OnHitTestObject(io_parameter);
        }
        
        /// <summary>
        /// <para>マウスの左ボタンが押された時かつPageImageControlの上以外の処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="io_args">
        /// <para>イベント結果(イベントの処理状態やイベントによって発生した変更状態)</para>
        /// </param>
        protected override void OnPreviewMouseLeftButtonDownAtOutOfImage(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            // A click outside the page image settles a pending e-seal. The work pane is focused
            // unless settling was cancelled.
            if (IsDuringTemporaryMode)
            {
                if (ChangeESealStatusToSettled() != DtSettledSignatureResult.Cancel) // 属性押印確定
                {
                    //マウスポインタの下にあるアノテーションを取得するため、ワークペインにフォーカスを当てる。
                    AnnotationStatusViewModel.UI.FocusToWorkPane();
                }
            }
            // 別ページがクリックされた場合
            else
            {
                // Without a pending e-seal, text being edited is committed first. Only then is all
                // selection cleared and the base handler run, so no open edit is lost by the
                // deselect.
                AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();
                AnnotationStatusViewModel.Selection.UnSelectAll(true);
                base.OnPreviewMouseLeftButtonDownAtOutOfImage(i_sender, io_args);
            }
        }

        /// <summary>
        /// <para>マウスの左ボタンが押された時かつPageImageControlの上での処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="io_args">
        /// <para>イベント結果(イベントの処理状態やイベントによって発生した変更状態)</para>
        /// </param>
        protected override void OnPreviewMouseLeftButtonDownAtPageImage(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            //Modifierキーの押下、マウスキャプチャがかかっているかの判定
            bool isCtrl = AnnotationStatusViewModel.UI.IsModifiersCtrl();
            bool isShift = AnnotationStatusViewModel.UI.IsModifiersShift();

            // Only a plain click is handled: no Ctrl, no Shift, and no capture held inside the
            // sender. Capture means that a thumb is starting a drag and owns the gesture.
            if ((false == isCtrl) && (false == isShift) && (!i_sender.IsMouseCaptureWithin))
            {
                if (IsDuringTemporaryMode)
                {
                    if (ChangeESealStatusToSettled() != DtSettledSignatureResult.Cancel) // 属性押印確定
                    {
                        //マウスポインタの下にあるアノテーションを取得するため、ワークペインにフォーカスを当てる。
                        AnnotationStatusViewModel.UI.FocusToWorkPane();
                    }
                }
                // 空白エリアがクリックされた場合
                else
                {
                    // ワークペインにフォーカスを当てる、これを行わないとドキュメント上での文字列選択状態解除
                    // が行えない。( i_sender がまず PageImageControl の Slider)
                    AnnotationStatusViewModel.UI.FocusToWorkPane();
                    
                    // Grabならば注釈を未選択状態としない
                    if (this.AnnotationStatusViewModel.CurrentEditMode != DtEditMode.Grab)
                    {
                        // Grab mode keeps the current selection when empty space is clicked. Every
                        // other mode clears it.
                        this.AnnotationStatusViewModel.Selection.UnSelectAll(true);
                    }
                }
            }
        }

        /// <summary>
        /// <para>マウスの左ボタンが離された時の処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="io_args">
        /// <para>イベント結果(イベントの処理状態やイベントによって発生した変更状態)</para>
        /// </param>
        protected override void OnPreviewMouseLeftButtonUp(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            // In SelectVertex mode the selection reservation is not run on mouse up. In other
            // modes a neutral selection event follows only if the reservation reports true. The
            // base class always runs.
            if ((AnnotationStatusViewModel.CurrentEditMode != DtEditMode.SelectVertex)
                && AnnotationStatusViewModel.Selection.ExecuteSelectionReservation(true, false))
            {
                this.SetChangeSelectNeutral();
            }
            base.OnPreviewMouseLeftButtonUp(i_sender, io_args);
        }
        
        /// <summary>
        /// <para>マウスの右ボタンが離された時の処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="io_args">
        /// <para>イベント結果(イベントの処理状態やイベントによって発生した変更状態)</para>
        /// </param>
        protected override void OnPreviewMouseRightButtonUp(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            // Area and vertex selection modes handle the right button entirely in the base class.
            if ((AnnotationStatusViewModel.CurrentEditMode != DtEditMode.SelectArea)
                && (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.SelectVertex))
            {
                // Off the page image, a plain right click clears any selection, or settles a
                // pending e-seal. On the page image, the work moves to
                // mouseRightButtonUpOnPageImage.
                if (false == AnnotationStatusViewModel.UI.IsMouseOverIncludeStickyNotePageImage())
                {
                    //Modifierキーの押下、マウスキャプチャがかかっているかの判定
                    bool isCtrl = AnnotationStatusViewModel.UI.IsModifiersCtrl();
                    bool isShift = AnnotationStatusViewModel.UI.IsModifiersShift();

                    if (!isCtrl && !isShift)
                    {
                        if (false == IsDuringTemporaryMode)
                        {
                            // ワークペインにフォーカスを当てる。
                            AnnotationStatusViewModel.UI.FocusToWorkPane();
                            // 注釈選択状態が１つ以上の場合
                            if (0 < this.AnnotationStatusViewModel.Selection.GetSelectedAnnotations(false).Count)
                            {
                                // UnSelectAll runs only when at least one annotation is selected,
                                // so a right click with nothing selected changes nothing.
                                AnnotationStatusViewModel.Selection.UnSelectAll(true);
                            }
                        }
                        else
                        {
                            // 属性押印確定
                            if (ChangeESealStatusToSettled() != DtSettledSignatureResult.Cancel)
                            {
                                //マウスポインタの下にあるアノテーションを取得するため、ワークペインにフォーカスを当てる。
                                AnnotationStatusViewModel.UI.FocusToWorkPane();
                            }
                        }
                    }
                }
                else
                {
                    // PageImageControlの上の場合
                    mouseRightButtonUpOnPageImage(io_args);
                }
            }
            else
            {
                base.OnPreviewMouseRightButtonUp(i_sender, io_args);
            }
        }
        
        /// <summary>
        /// <para>マウスが動いた時の処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="io_args">
        /// <para>イベント結果(イベントの処理状態やイベントによって発生した変更状態)</para>
        /// </param>
        protected override void OnPreviewMouseMove(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            // Area and vertex selection keep their own mouse-move handling in the base class.
            if ((AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectArea)
                || (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectVertex))
            {
                base.OnPreviewMouseMove(i_sender, io_args);
                return;
            }

            // Read once here. It may be overwritten further down when the event comes from an
            // adorner decorator.
            bool isMouseOnPageImage = AnnotationStatusViewModel.UI.IsMouseOverIncludeStickyNotePageImage();
            // In insert mode only Stamp, Signature, Image and StickyNote get cursor info for the
            // pointer position. Every other type, and a pointer off the page, passes null, and
            // nothing further runs.
            if (AnnotationStatusViewModel.IsCurrentInsertMode)
            {
                // そのポインタをズーム率に応じて操作可能カーソル用へと拡大
                CDtOperatableCursorInfo cursorInfo = null;
                AnnotationTypes type = AnnotationTypes.None;
                if (isMouseOnPageImage)
                {
                    Point fromPt = AnnotationStatusViewModel.Common.GetFullScaleMousePositionToPage();
                    
                    type = AnnotationStatusViewModel.CurrentAnnotationType;
                    switch (type)
                    {
                        case AnnotationTypes.Stamp:
                        case AnnotationTypes.Signature:
                        case AnnotationTypes.Image:
                        case AnnotationTypes.StickyNote:
                            cursorInfo = AnnotationStatusViewModel.GetOperatableCursorInfo(fromPt);
                            break;
                        default:
                            break;
                    }
                }
                this.AnnotationStatusViewModel.UI.SetOverrideCursor(cursorInfo, type);
                return;
            }

            // マウスクリック状態でのポインタ半径内であるかどうかの判定表示を行う。
            // 指定矩形領域検索中には行わない。
            // 指定矩形領域検索中は、マウスアップイベントで既定間隔の選択を行う事とする。
            if ((false == IsSelectingRect)
                && (false == AnnotationStatusViewModel.UI.IsPressedLeftButton(io_args)))
            {
                // オブジェクトの移動もしくは拡大／縮小をしていない場合
                if (AnnotationStatusViewModel.UI.IsAdornerDecorator(io_args.Source))
                {
                    // A move over an adorner decorator is treated as being off the page image, so
                    // the override cursor is cleared instead of showing an annotation cursor.
                    isMouseOnPageImage = false;
                }
                if (isMouseOnPageImage)
                {
                    // The cursor is refreshed first, then the line to any displayed popup is
                    // redrawn according to whether the pointer is over the owner of that popup.
                    UpdateMouseCursorAtSelectAnnotationMode();

                    // 選択状態化の注釈にてポップアップが表示されていた場合は
                    // マウスカーソルが位置する範囲によりポップアップラインの状態を変更する。
                    updatePopupLineView();
                }
                else
                {
                    AnnotationStatusViewModel.UI.SetOverrideCursor(null, AnnotationTypes.None);
                }
            }
            else
            {
                // While a selection rectangle is being drawn or the left button is held, the base
                // class handles the move, for example to drag.
                base.OnPreviewMouseMove(i_sender, io_args);
            }
        }

        /// <summary>
        /// <para>ESCキーが押された時の処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="io_args">
        /// <para>イベント結果(イベントの処理状態やイベントによって発生した変更状態)</para>
        /// </param>
        protected override void OnEscKeyDown(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            // In insert mode, Esc cancels the pending add, restores the selection cursor and sends
            // a neutral selection event. Otherwise the base class handles Esc.
            if (AnnotationStatusViewModel.IsCurrentInsertMode)
            {
                // 追加中の注釈追加をキャンセル
                AnnotationStatusViewModel.CancelAddAnnotation();
                UpdateMouseCursorAtSelectAnnotationMode();
                this.SetChangeSelectNeutral();
            }
            else
            {
                base.OnEscKeyDown(i_sender, io_args);
            }
        }

        /// <summary>
        /// <para>Tabキー押下時の処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="io_args">
        /// <para>イベント結果(イベントの処理状態やイベントによって発生した変更状態)</para>
        /// </param>
        protected override void OnTabKeyDown(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            // 現在のページにフォーカスが当たっているアノテーションを取得する。
            CDtAbstractThumb thumb = m_annotationManager.GetFocusedSelectedAnnotationOrGroupThumb();

            // 操作状態が既定の状態の場合のみタブキーでのフォーカス移動を行えるようにする。
            bool canTabMove = true;
            // A mouse drag blocks Tab navigation. A cursor-key move is settled with reselection
            // before focus moves, so the moved object stays where it was left.
            switch (m_annotationManager.OperatingType)
            {
                case DtOperatingType.DragMoving:
                case DtOperatingType.DragResizing:
                    canTabMove = false;
                    break;
                case DtOperatingType.CursorKeyMoving:
                    this.FixCursorKeyMove(true);
                    break;
            }
            // A popup that is being dragged or resized also blocks Tab.
            switch (m_popupManager.OperatingType)
            {
                case DtOperatingType.DragMoving:
                case DtOperatingType.DragResizing:
                    canTabMove = false;
                    break;
            }
            if (canTabMove)
            {
                // Ctrl+Tab is left to the base class. Only plain Tab and Shift+Tab move focus
                // between annotations here.
                if (AnnotationStatusViewModel.UI.IsModifiersCtrl())
                {
                    base.OnTabKeyDown(i_sender, io_args);
                }
                else
                {
                    IList<CDtAbstractAnnotationDrawingInfo> infoList = null;
                    bool isNormalTabOpe = true;
                    // Shift makes the traversal run backward, and the same direction flag reaches
                    // analyzeNextFocusTarget.
                    if (AnnotationStatusViewModel.UI.IsModifiersShift())
                    {
                        // SHIFT+TABキー下のフォーカス先の取得
                        isNormalTabOpe = false;
                    }
                    // フォーカス対象の注釈を取得する。
                    infoList = getNextFocusTarget(thumb, isNormalTabOpe);

                    // 通常のレイアウトの場合
                    if ((null != infoList) && (0 < infoList.Count))
                    {
                        // With an e-seal pending, Tab settles it instead of moving to the next
                        // annotation.
                        if (IsDuringTemporaryMode)
                        {
                            // 属性押印確定
                            if (ChangeESealStatusToSettled() != DtSettledSignatureResult.Cancel)
                            {
                                //マウスポインタの下にあるアノテーションを取得するため、ワークペインにフォーカスを当てる。
                                AnnotationStatusViewModel.UI.FocusToWorkPane();
                            }
                        }
                        else
                        {
                            // Cancels any pending add, so Tab navigation starts from plain
                            // selection.
                            AnnotationStatusViewModel.CancelAddAnnotation();

                            uint fromID = 0u;
                            if (null != thumb)
                            {
                                fromID = thumb.ID;
                            }
                            // oldFocusID starts as the focused ID and becomes its group ID when
                            // the focused annotation is selected. For example, annotation 12 in
                            // group 7 gives fromID 12 and oldFocusID 7. With nothing focused, both
                            // are 0.
                            uint oldFocusID = fromID;

                            if (null != thumb as CDtAbstractAnnotationThumb)
                            {
                                CDtAbstractAnnotationViewModel selectedAnnotation = AnnotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(fromID, false);
                                if (null != selectedAnnotation)
                                {
                                    oldFocusID = selectedAnnotation.GetGroupID();
                                }
                            }

                            uint focusAnnotationID;
                            uint focusGroupID;
                            
                            // Chooses which annotation and group in the candidate list should take
                            // focus. A selected group member is preferred over the first entry.
                            getNextFocusingID(infoList, out focusAnnotationID, out focusGroupID);

                            // The old selection is cleared before the new one is applied, so Tab
                            // always leaves exactly the new target selected.
                            AnnotationStatusViewModel.Selection.UnSelectAll(false);

                            // Item1 is the ID to show and Item2 decides whether the whole group is
                            // selected. A Group result also makes BringIntoView search by group
                            // ID.
                            Tuple<uint, DtGroupDrawingMode> focusing = analyzeNextFocusTarget(isNormalTabOpe, fromID, oldFocusID, focusAnnotationID, focusGroupID);
                            AnnotationStatusViewModel.Selection.Select(infoList, focusing.Item2, true, true);

                            DtTargetType targetType = DtTargetType.Annotation;
                            if (focusing.Item2.Equals(DtGroupDrawingMode.Group))
                            {
                                targetType = DtTargetType.Group;
                            }
                            AnnotationStatusViewModel.Selection.BringIntoView(DtBringIntoViewSearchMethod.ID, targetType, focusing.Item1, DtBringIntoViewTrigger.UserSelect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// <para>KeyDownイベント時の処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="io_args">
        /// <para>イベント結果(イベントの処理状態やイベントによって発生した変更状態)</para>
        /// </param>
        protected override void OnKeyDown(FrameworkElement i_sender, RoutedEventArgs io_args)
        {
            // F2 and Enter start text editing only when exactly one annotation is selected and no
            // group is selected. Any other selection passes straight to the base class.
            if (AnnotationStatusViewModel.UI.IsKeyDownF2(io_args)
                || AnnotationStatusViewModel.UI.IsKeyDownEnter(io_args))
            {
                IList<CDtAbstractAnnotationViewModel> selectedAnnotationVMs = AnnotationStatusViewModel.Selection.GetSelectedAnnotations(false);
                IList<CDtAnnotationGroupViewModel> selectedGroups = AnnotationStatusViewModel.Selection.GetSelectedGroups(true);
                // 注釈が1つだけ選択され、グループが選択されていない場合のみ処理を実行する
                if ((selectedAnnotationVMs.Count == 1)
                    && (selectedGroups.Count == 0))
                {
                    // 現在選択状態の注釈の編集開始処理を行う。
                    CDtAbstractAnnotationThumb thumb = m_annotationManager.GetFocusedSelectedAnnotationThumb();
                    if (null != thumb)
                    {
                        // Only these line-based types can begin editing from the keyboard. Other
                        // types fall through to the base class.
                        switch (thumb.AnnotationType)
                        {
                            // ラインアノテーション系
                            case AnnotationTypes.Line:
                            case AnnotationTypes.Arrow:
                            case AnnotationTypes.Ellipse:
                            case AnnotationTypes.TextMemo:
                            case AnnotationTypes.Marker:
                                // A pending arrow-key move is settled with reselection first, so
                                // the edit starts on the final position.
                                if (m_annotationManager.OperatingType == DtOperatingType.CursorKeyMoving)
                                {
                                    // カーソルキー操作中
                                    this.FixCursorKeyMove(true);
                                }
                                // Editing starts only from the None state, or if the manager still
                                // reports CursorKeyMoving after settling. Mouse-up and drag states
                                // skip it.
                                if ((DtOperatingType.None == m_annotationManager.OperatingType)
                                    || (m_annotationManager.OperatingType == DtOperatingType.CursorKeyMoving))
                                {
                                    // マウスアップ処理やドラッグ操作中でのないことを条件として編集開始処理を行う。
                                    if (false == isTextAnnotationThumbEditing(thumb.ID))
                                    {
                                        // テキスト編集開始
                                        IList<CDtAbstractAnnotationDrawingInfo> infoList = null;

                                        // 現在のページの注釈リストからヒットテストを行う。
                                        IList<uint> annotationIDList = new List<uint>();
                                        annotationIDList.Add(thumb.ID);
                                        // The annotation is fetched by ID, not by a pointer hit
                                        // test. The edit then skips the hit test, shows messages
                                        // and selects all text, which gives caret -1 and table
                                        // cell 0.
                                        infoList = AnnotationStatusViewModel.GetAnnotation(AnnotationStatusViewModel.Common.CurrentPageIndex, annotationIDList);
                                        if (null != infoList)
                                        {
                                            TryStartTextEdit(infoList[0], true, true, true);
                                            // The key is marked handled once editing was
                                            // attempted, whether or not StartTextEdit succeeded.
                                            io_args.Handled = true;
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            // The base handler runs for every key, including an F2 or Enter that was marked
            // handled above.
            base.OnKeyDown(i_sender, io_args);
        }

        /// <summary>
        /// <para>選択モード切り替え時のイベント</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="i_args">
        /// <para>イベント情報</para>
        /// </param>
        protected override void OnCurrentAnnotationTypeChanged(object i_sender, EventArgs i_args)
        {
            // 注釈編集種類が変更されると選択状態でのポップアップ表示を削除する。
            m_popupManager.RemovePopupAdorner();
            // Popups shown for the old selection are removed before the base class reacts to the
            // new annotation type.
            base.OnCurrentAnnotationTypeChanged(i_sender, i_args);
        }

        /// <summary>
        /// <para>操作モード変更時の処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="i_args">
        /// <para>イベント情報</para>
        /// </param>
        protected override void OnCurrentEditModeChanged(object i_sender, EventArgs i_args)
        {
            // 属性付押印時は縦方向のスクロールを不可とする。
            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectTemporarySignature)
            {
                // Vertical scrolling is turned off only while a temporary signature is being
                // placed. Every other mode turns it back on, so leaving that mode restores
                // scrolling.
                AnnotationStatusViewModel.Common.CanVerticallyScroll = false;
            }
            else
            {
                AnnotationStatusViewModel.Common.CanVerticallyScroll = true;
            }
            base.OnCurrentEditModeChanged(i_sender, i_args);
        }

        /// <summary>
        /// <para>選択ページ変更時の処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="i_args">
        /// <para>イベント情報</para>
        /// </param>
        protected override void OnSelectedPageChanged(object i_sender, EventArgs i_args)
        {
            // When the document has no pages left, a pending annotation add is cancelled, because
            // it has no page to land on.
            if (0 == AnnotationStatusViewModel.Common.PageCount)
            {
                AnnotationStatusViewModel.CancelAddAnnotation();
            }
            base.OnSelectedPageChanged(i_sender, i_args);
        }

        /// <summary>
        /// <para>ズーム値変更時の処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="i_args">
        /// <para>イベント情報</para>
        /// </param>
        protected override void OnZoomChanged(object i_sender, EventArgs i_args)
        {
            // The base class updates the zoom first. The steps below then use the new layout and
            // stop once the annotation manager has been released.
            base.OnZoomChanged(i_sender, i_args);
            if (null == m_annotationManager)
            {
                return;
            }
            // ポップアップの位置を補正する。
            m_popupManager.UpdatePopupPosition();
            // After a zoom, the view is centred on the current page object. While a temporary
            // signature is being placed, the pending e-seal thumb is centred instead.
            CDtAbstractThumb centralObject = m_annotationManager.CurrentPageObject;
            if (AnnotationStatusViewModel.CurrentEditMode == DtEditMode.SelectTemporarySignature)
            {
                centralObject = m_annotationManager.GetTemporaryESealThumb();
            }
            if (null != centralObject)
            {
                // Nothing is scrolled when there is no object to centre.
                AnnotationStatusViewModel.Common.ScrollForCenteringObject(centralObject);
            }
        }

        /// <summary>
        /// <para>メインウィンドウのActive状態が変化した際の処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="i_args">
        /// <para>イベント情報</para>
        /// </param>
        protected override void OnIsMainWindowActiveChanged(object i_sender, EventArgs i_args)
        {
            // This applies only when the main window loses activation, during normal running, on
            // an editable page that can be edited.
            if (false == AnnotationStatusViewModel.Common.IsMainWindowActive)
            {
                if(false == AnnotationStatusViewModel.Common.IsStarting &&
                   false == AnnotationStatusViewModel.Common.IsEnding &&
                   true == AnnotationStatusViewModel.Common.IsEditableDocument &&
                   true == AnnotationStatusViewModel.Common.CanEditPageWithoutModeStatus())
                {
                    if (m_annotationManager.OperatingType == DtOperatingType.CursorKeyMoving)
                    {
                        // A cursor-key move left open is settled through the manager overload
                        // without a target thumb, so deactivating the window does not leave the
                        // move pending.
                        m_annotationManager.FixCursorKeyMove(null, true);
                    }
                }
            }
            base.OnIsMainWindowActiveChanged(i_sender, i_args);
        }

        /// <summary>
        /// <para>イベントパブリッシャから指示された選択中、もしくはフォーカス中オブジェクトへのビュー表示調整要求時
        /// (主に選択中オブジェクト消失時)の処理です。</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="io_args">
        /// <para>ビュー表示要求時に送信される追加パラメータ情報</para>
        /// </param>
        protected override void OnBringIntoViewRequested(object i_sender, CDtBringIntoViewRequestedEventArgs io_args)
        {
            // この PageListItemControl で処理しておくべき対象が含まれている場合
            // それぞれの処理
            base.OnBringIntoViewRequested(i_sender, io_args);
            // The base class runs first. When any target remains, the annotation manager brings
            // the requested annotation or group into view.
            if (false == io_args.Targets.Equals(DtBringIntoViewTargets.None))
            {
                m_annotationManager.BringIntoView(io_args.TargetType, io_args.TargetID, io_args.Trigger);
                // Each XOR flips one flag bit in Targets. For example, Annotation|Group becomes
                // Group after this line and None after the next one.
                io_args.Targets = io_args.Targets ^ DtBringIntoViewTargets.Annotation; //Annotationの要求(以後該当処理なし)有効化
                io_args.Targets = io_args.Targets ^ DtBringIntoViewTargets.Group; //Groupの要求(以後該当処理なし)有効化
            }
        }

        /// <summary>
        /// <para>選択用矩形の選択終了時に実行される処理</para>
        /// <para>このメソッドは、各オブジェクトで個別に実装を行う。</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="i_args">
        /// <para>イベント情報</para>
        /// </param>
        protected override void OnSelectRectFinished(FrameworkElement i_sender, EventArgs i_args)
        {
            // 指定矩形領域検索用ではない操作モードの場合
            if (AnnotationStatusViewModel.CurrentEditMode != DtEditMode.SelectArea)
            {
                // The sender is cast to the selection rectangle tracker so that its corner points
                // can be read.
                CDtSelectRectTracker selectRectTracker = i_sender as CDtSelectRectTracker;
                Point startpoint = selectRectTracker.StartPointProperty;
                Point endpoint = selectRectTracker.EndPointProperty;

                // Group-inner selection is read before SelectRect changes the selection, so the
                // next check can tell whether it was lost.
                bool isGroupInnerSelect = this.AnnotationStatusViewModel.Selection.IsGroupInnerSelect();

                // new Rect(Point, Point) spans both corners in any order. A start of (50,80) and
                // an end of (10,20) give X 10, Y 20, width 40 and height 60.
                this.AnnotationStatusViewModel.Selection.SelectRect(new Rect(startpoint, endpoint));
                
                // 選択状態遷移処理前にグループ内選択になっていてかつ選択状態遷移後にグループ内選択が
                // 解除された場合はグループの最後の選択状態を保存するように調整する。
                if (isGroupInnerSelect && (!this.AnnotationStatusViewModel.Selection.IsGroupInnerSelect()))
                {
                    // 指定矩形選択時には必ずページオブジェクトが生成されている。
                    if ((null != m_annotationManager.CurrentPageObject)
                        && (false == m_annotationManager.CurrentPageObject.IsFocused))
                    {
                        // When a rectangle selection ends group-inner selection, the page object
                        // takes focus back if it does not already have it.
                        m_annotationManager.CurrentPageObject.Focus();
                    }
                }
            }
            else
            {
                base.OnSelectRectFinished(i_sender, i_args);
            }
        }
        
        /// <summary>
        /// <para>注釈マネージャ等から呼び出されるオブジェクトの選択状態変更の終了通知</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="i_args">
        /// <para>選択変更終了通知時に使用する情報</para>
        /// </param>
        private void annotationStatusVMAnnotationSelectionCompletedEventHandler(
            object i_sender,
            CDtAnnotationSelectionCompletedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".annotationStatusVMAnnotationSelectionCompletedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // IsPopupActive has three states. Null focuses the thumb and shows no popup. True
                // focuses it and shows an active popup. False skips focus and shows the popup
                // inactive.
                PopupVisibleAction popupVisibleAction = delegate(CDtAbstractAnnotationThumb v, CDtAbstractAnnotationViewModel vm, bool isLogicalFocus)
                {
                    if ((false == i_args.IsPopupActive.HasValue) || (i_args.IsPopupActive.Value == true))
                    {
                        v.Focus();
                    }

                    if (true == i_args.IsPopupActive.HasValue)
                    {
                        FrameworkElement pageCanvasElement = AnnotationStatusViewModel.UI.GetPageCanvas(v);
                        m_popupManager.ShowPopupAdorner(vm, (UIElement)pageCanvasElement, i_args.IsPopupActive.Value, isLogicalFocus, false, DtResizeHandleType.Move);
                    }
                };
                
                // The manager decides whether and when to run the popup action, using the
                // selection-completed values carried in the event arguments.
                m_annotationManager.AnnotationSelectionCompleted(
                    i_args.ChangeSelectedEventCallRequest,
                    i_args.ChangeSelectedEventUserData,
                    i_args.IsAnnotationActive,
                    i_args.TargetAnnotationID,
                    popupVisibleAction);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".annotationStatusVMAnnotationSelectionCompletedEventHandler", null);
            }
        }

        #endregion

        #region Annotation Status ViewModel Eventhandling Methods

        /// <summary>
        /// <para>アノテーション選択状態遷移時に呼び出される処理</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントパブリッシャ(i_senderを発生させたオブジェクト)</para>
        /// </param>
        /// <param name="i_args">
        /// <para>イベント情報</para>
        /// </param>
        private void annotationStatusVMSelectedAnnotationChangedEventHandler(object i_sender, CDtSelectedAnnotationChangedEventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".annotationStatusVMSelectedAnnotationChangedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // ワークペイン上のThumbの生成対象となるViewModelリストを作成する。
                IEnumerable<CDtAbstractViewModel> targetViewModelList = new List<CDtAbstractViewModel>();
                // Enumerable.Union is evaluated lazily and drops duplicates by default equality. A
                // view model listed twice therefore gets only one thumb.
                if (null != i_args.AnnotationViewModelList)
                {
                    targetViewModelList = targetViewModelList.Union(i_args.AnnotationViewModelList);
                }
                if (null != i_args.GroupViewModelList)
                {
                    // Groups are added to the same list, so thumbs are built for both annotations
                    // and groups and handed to the manager together with the changed data.
                    targetViewModelList = targetViewModelList.Union(i_args.GroupViewModelList);
                }

                // 上記結果よりThumbリストを作成する。
                IEnumerable<CDtAbstractThumb> changedAnnotationThumbList = CDtPageObjectThumbCreator.CreateViews(
                    targetViewModelList,
                    m_paneData,
                    AnnotationStatusViewModel.ClipboardData,
                    m_annotationManager.GetCommandBinding,
                    m_popupManager.GetCommandBinding);
                // 作成したThumbリストをワークペインに流す為の前動作を行う
                m_annotationManager.SelectedAnnotationChanged(changedAnnotationThumbList, i_args.ChangedDataList);

                // ポップアップ表示状態確認
                bool canRemovePopup = true;
                // The popup is kept only when popup view is off and the view model of the first
                // thumb reports IsPopupVisible. In every other case, including an empty
                // collection, all popups are removed.
                if (false == AnnotationStatusViewModel.IsPopupView)
                {
                    CDtAbstractThumb firstObject = AnnotationCollection.FirstOrDefault();
                    if (null != firstObject)
                    {
                        CDtAbstractAnnotationViewModel target = firstObject.DataContext as CDtAbstractAnnotationViewModel;
                        if ((null != target) && (target.IsPopupVisible))
                        {
                            canRemovePopup = false;
                        }
                    }
                }
                if (true == canRemovePopup)
                {
                    m_popupManager.RemovePopupAdorner();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".annotationStatusVMSelectedAnnotationChangedEventHandler", null);
            }
        }

        #endregion
        #region elroVo.Editor.Annotation.Editor.ViewModel.Annotation.CDtAbstractAnnotationPopupViewModel Eventhandling Methods
        /// <summary>
        /// <para>ポップアップ要素が自発的に非表示にされた際のイベントハンドラです。</para>
        /// </summary>
        /// <param name="i_sender">
        /// <para>イベントを呼び出したクラスのインスタンスを表します。</para>
        /// </param>
        /// <param name="i_args">
        /// <para>空のイベントパラメータクラスのインスタンスを表します。</para>
        /// </param>
        private void popupHideByOneselfEventHandler(object i_sender, EventArgs i_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "popupHideByOneselfEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);
                // The sender is taken to be the adorner that hid itself. Its ID sends focus back
                // to the matching annotation.
                CDtPopupAdorner target = i_sender as CDtPopupAdorner;
                this.m_annotationManager.SetFocusToSelectedObject(DtTargetType.Annotation, target.ID);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "popupHideByOneselfEventHandler", null);
            }
        }
        #endregion

        #region Sub Methods

        /// <summary>
        /// <para>現在のワークペインを更新すべきかどうかによって、フォーカスすべきアノテーション、グループのIDを返します。</para>
        /// </summary>
        /// <param name="i_drawingInfoList">
        /// <para>注釈リスト</para>
        /// </param>
        /// <param name="i_focus">
        /// <para>アノテーションにフォーカスを当てるかどうか。[true : フォーカスする] [false : フォーカスしない]</para>
        /// </param>
        /// <param name="i_isPageListChildSelected">
        /// <para>ページ一覧スペースから選択されたかどうかを表す。
        /// [true : ページ一覧スペースから選択された] [false : ワークペインから選択された]</para>
        /// </param>
        /// <param name="i_scrollViewer">
        /// <para>ScrollViewerコントロール</para>
        /// </param>
        /// <returns>
        /// <para>現在のワークペインを更新すべきならばフォーカスすべき注釈、グループIDを返します。</para>
        /// </returns>
        private uint isUpdateSelectedWorkPane(IList<CDtAbstractAnnotationDrawingInfo> i_drawingInfoList, bool i_focus, bool i_isPageListChildSelected, FrameworkElement i_scrollViewer)
        {
            // Stays 0 when the hit list is null or empty, or when focusing the work pane changed
            // the current page.
            uint result = 0u;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".isUpdateSelectedWorkPane", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_drawingInfoList, i_focus, i_isPageListChildSelected, i_scrollViewer);
                if ((null != i_drawingInfoList) && (0 < i_drawingInfoList.Count))
                {
                    // Read before DecideEditingText commits the text, so the later fallback knows
                    // that an edit was open at the moment of the click.
                    bool isEditingText = AnnotationStatusViewModel.IsEditingText();

                    // 編集中のアノテーション(テキストボックスコントロール)確定
                    AnnotationStatusViewModel.AnnotationEdit.DecideEditingText();

                    bool isPageChanged = false;
                    bool isPageListChildSelected = false;
                    // Live modifier keys are used for work-pane clicks. The page-list path forces
                    // None and marks itself as page-list selected, so Ctrl and Shift cannot turn
                    // it into a multi-select.
                    ModifierKeys modifierKeys = Keyboard.Modifiers;
                    if (i_isPageListChildSelected)
                    {
                        // Modifiersは押下による確定
                        isPageListChildSelected = true;
                        modifierKeys = ModifierKeys.None;
                    }
                    else
                    {
                        // 選択に伴うページの現在表示ページ変更有の場合、処理前にページ変更通知が発生するので、
                        // ページの変更が存在するかどうかをフォーカス実行前のページ番号を保存して判定を行う。
                        int currentPageNo = AnnotationStatusViewModel.Common.CurrentPageIndex;
                        // Focusing the work pane can switch the current page. The index is
                        // compared before and after, and a changed page stops all further
                        // selection.
                        AnnotationStatusViewModel.UI.FocusToWorkPane();
                        if (currentPageNo != AnnotationStatusViewModel.Common.CurrentPageIndex)
                        {
                            // ページ一覧スペースから見て、異なるページの選択を行った場合はピックアップしない。
                            isPageChanged = true;
                        }
                    }
                    if (false == isPageChanged)
                    {
                        // For a plain click in the work pane, the page-list flag is replaced by
                        // whether the first hit lies in its text edit area. The double-click flag
                        // follows that same value.
                        if (isPageListChildSelected == false)
                        {
                            if (false == ModifierKeys.Control.Equals(modifierKeys & ModifierKeys.Control))
                            {
                                if (false == ModifierKeys.Shift.Equals(modifierKeys & ModifierKeys.Shift))
                                {
                                    isPageListChildSelected = isHitTextEditArea(i_drawingInfoList[0]);
                                }
                            }
                        }

                        bool setDoubleClickFlg = false;
                        if (isPageListChildSelected)
                        {
                            setDoubleClickFlg = true;
                        }

                        IList<CDtSelectionResult> selectResult;
                        selectResult = AnnotationStatusViewModel.Selection.SelectWithMouseClick(i_drawingInfoList, modifierKeys, isPageListChildSelected, setDoubleClickFlg);

                        // The click selection results are reduced to one annotation ID or group
                        // ID. A result of 0 means that nothing was newly added.
                        uint changedId = getChangedIdFromSelectWithMouseClickResult(i_focus, selectResult);
                        result = changedId;

                        // スクロールビューの作成をここで行うと遅いので再描画のタイミングを変更するように改修
                        if (null != i_scrollViewer)
                        {
                            CDtDefines.LOGGER.LogPerformanceStart("scrollViewer.UpdateLayout");
                            // A synchronous layout pass runs before SetViewInfo and BringIntoView,
                            // so both use the layout after the selection.
                            i_scrollViewer.UpdateLayout();
                            CDtDefines.LOGGER.LogPerformanceEnd("scrollViewer.UpdateLayout");
                        }

                        m_annotationManager.SetViewInfoForAnnotationSelectionChanged(i_focus, changedId, null);

                        AnnotationStatusViewModel.Selection.BringIntoView(
                            DtBringIntoViewSearchMethod.ID, DtTargetType.Annotation | DtTargetType.Group, changedId, DtBringIntoViewTrigger.UserSelect);

                        // ここまででワークペイン内のアノテーションの選択状態遷移が完了

                        // ここから後処理
                        bool doExistencePoint = true;
                        AnnotationTypes type = AnnotationTypes.None;
                        // When nothing was added, the first hit stands in. Its type is kept for
                        // the settings restore below, and the thumb change event is skipped.
                        if (changedId.Equals(0u))
                        {
                            changedId = i_drawingInfoList[0].ID;
                            result = changedId;
                            type = i_drawingInfoList[0].AnnotationType;
                            doExistencePoint = false;
                        }

                        // 編集開始
                        if (false == ModifierKeys.Control.Equals(modifierKeys & ModifierKeys.Control))
                        {
                            if (false == ModifierKeys.Shift.Equals(modifierKeys & ModifierKeys.Shift))
                            {
                                // A plain click also tries to start text editing with a hit test,
                                // messages on and no select-all, so clicking inside the text
                                // places the caret there.
                                TryStartTextEdit(i_drawingInfoList[0], false, true, false);
                            }
                        }

                        CDtAbstractThumb thumb = null;

                        // 他パネル操作時は以下の処理は行わない。
                        if (false == i_isPageListChildSelected)
                        {
                            // 注釈データの矩形情報を取得する。
                            IList<CDtAbstractAnnotationThumb> thumbList = GetAnnotationThumbs(changedId);
                            if ((null != thumbList) && (0 < thumbList.Count))
                            {
                                thumb = thumbList[0];
                            }
                            if (null == thumb)
                            {
                                thumb = GetGroupThumbs(changedId);
                            }
                        }
                        if (doExistencePoint)
                        {
                            // Dispatcher.Invoke runs the thumb change event synchronously on the
                            // UI thread of the scroll viewer, before this method returns.
                            i_scrollViewer.Dispatcher.Invoke(new Action<bool, CDtAbstractThumb>(m_annotationManager.Call_ChangeSelectedEventForThumb), false, thumb);
                        }
                        else
                        {
                            // クリック後のエディットモードを保存する。
                            if (isEditingText)
                            {
                                // The current annotation settings are restored from the hit type
                                // only when text was being edited at the time of the click.
                                AnnotationStatusViewModel.SetCurrentAnnotationSettings(type);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".isUpdateSelectedWorkPane", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// <para>SelectWithMouseClickメソッドの結果より処理すべき注釈もしくはグループのIDを返します。</para>
        /// </summary>
        /// <param name="i_focus">
        /// <para>アノテーションにフォーカスを当てるかどうか。[true : フォーカスする] [false : フォーカスしない]</para>
        /// </param>
        /// <param name="i_selectionResults">
        /// <para>SelectWithMouseClickメソッドによる処理の記録リスト</para>
        /// </param>
        /// <returns>
        /// <para>処理すべき注釈もしくはグループのIDを返します。</para>
        /// </returns>
        private uint getChangedIdFromSelectWithMouseClickResult(bool i_focus, IList<CDtSelectionResult> i_selectionResults)
        {
            uint changedId = 0u;
            if (null != i_selectionResults)
            {
                DtTargetType targetType = DtTargetType.None;
                uint targetID = 0u;
                // Only Add actions count. An added annotation wins at once. An added group is
                // remembered but can be replaced by a later one. For example, [Add Group 7, Add
                // Annotation 12] gives 12.
                foreach (CDtSelectionResult result in i_selectionResults)
                {
                    if (DtAnnotationSelectionChangedAction.Add.Equals(result.Action))
                    {
                        if (DtTargetType.Annotation.Equals(result.Target & DtTargetType.Annotation))
                        {
                            targetType = DtTargetType.Annotation;
                            targetID = result.IDList[0];
                            break;
                        }
                        else if (DtTargetType.Group.Equals(result.Target & DtTargetType.Group))
                        {
                            targetType = DtTargetType.Group;
                            targetID = result.IDList[0];
                        }
                    }
                }
                // changedId is taken before focus is checked. With focus off, the ID is still
                // returned, but it is never swapped for its group.
                changedId = targetID;
                if (false == i_focus)
                {
                    targetType = DtTargetType.None;
                    targetID = 0u;
                }
                if (targetType == DtTargetType.Annotation)
                {
                    // When the annotation is not among the directly selected ones, the lookup is
                    // repeated with true. If it then belongs to a group, the group ID is returned
                    // instead.
                    CDtAbstractAnnotationViewModel changedVM = AnnotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(changedId, false);
                    if (null == changedVM)
                    {
                        changedVM = AnnotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(changedId, true);
                        if ((null != changedVM) && changedVM.BelongsToGroup)
                        {
                            changedId = changedVM.GetGroupID();
                        }
                    }
                }
            }
            return changedId;
        }

        /// <summary>
        /// <para>指定した注釈情報から、テキスト編集可能な注釈情報であるかを判定します。</para>
        /// </summary>
        /// <param name="i_drawingInfo">
        /// <para>アノテーション情報です。</para>
        /// </param>
        /// <returns>
        /// <para>指定したアノテーション情報がテキスト編集可能な注釈情報である場合はtrueを、そうでない場合はfalseを返します。</para>
        /// </returns>
        private static bool isHitTextEditArea(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            bool result = false;
            // Drawing info that cannot be edited as text always reports false, whatever the
            // pointer position.
            IDtTextEditableAnnotationDrawingInfo edit = i_drawingInfo as IDtTextEditableAnnotationDrawingInfo;
            if (null != edit)
            {
                result = edit.IsHitTextEditArea;
            }
            return result;
        }
        
        /// <summary>
        /// <para>対象のアノテーションがテキスト編集中であるかを判定します。</para>
        /// </summary>
        /// <param name="i_targetID">
        /// <para>アノテーションIDを表します。</para>
        /// </param>
        /// <returns>
        /// <para>対象のアノテーションがテキスト編集中である場合はtrueを、そうでない場合はfalseを返します。</para>
        /// </returns>
        private bool isTextAnnotationThumbEditing(uint i_targetID)
        {
            bool result = false;
            // True when any thumb of the annotation is a text thumb in editing state. An ID with
            // no thumbs gives false.
            foreach (CDtAbstractAnnotationThumb thumb in GetAnnotationThumbs(i_targetID))
            {
                CDtTextAnnotationThumb textThumb = thumb as CDtTextAnnotationThumb;
                if ((null != textThumb) && (textThumb.IsEditing))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
        
        /// <summary>
        /// <para>現在、フォーカスがあたっている、もしくは、選択状態のアノテーションの注釈種別と返します。</para>
        /// </summary>
        /// <returns>
        /// <para>現在、フォーカスがあたっている、もしくは、選択状態のアノテーションの注釈種別と返します。</para>
        /// </returns>
        private AnnotationTypes getFocusedSelectedAnnotationType()
        {
            AnnotationTypes type = AnnotationTypes.None;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".getFocusedSelectedAnnotationType", null);
                
                // The focused and selected thumb gives the type when there is one.
                CDtAbstractAnnotationThumb maybeThumb = m_annotationManager.GetFocusedSelectedAnnotationThumb();
                if (null != maybeThumb)
                {
                    type = maybeThumb.AnnotationType;
                }

                if (type.Equals(AnnotationTypes.None))
                {
                    // 選択状態になっているアノテーションがない場合、選択状態になっているアノテーションの注釈種別が
                    // 取得できないので、指示済みの先頭の注釈からアノテーション種別を取得する。
                    CDtAbstractAnnotationViewModel maybeViewModel = AnnotationStatusViewModel.Selection.GetFirstTabIndexObject(AnnotationStatusViewModel.Common.CurrentPageIndex) as CDtAbstractAnnotationViewModel;
                    // Otherwise the type comes from the first object in tab order on the current
                    // page. None is returned when that object is not an annotation.
                    if (null != maybeViewModel)
                    {
                        type = maybeViewModel.AnnotationType;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getFocusedSelectedAnnotationType", "Return = {0}", type);
            }
            return type;
        }
        
        /// <summary>
        /// <para>選択操作済み状態の注釈にてポップアップが表示されていた場合は
        /// マウスカーソルが位置する範囲によりポップアップラインの状態を変更する。</para>
        /// </summary>
        private void updatePopupLineView()
        {
            // Only the keys of the displayed popups are needed. The dictionary is projected to its
            // annotation IDs.
            IEnumerable<uint> displayedPopupIDs = this.m_popupManager.DisplayedPopupAdornerDictionary.Select(
                delegate(KeyValuePair<uint, CDtPopupAdorner> pair)
                {
                    return pair.Key;
                }
                );

            if (0 < displayedPopupIDs.Count())
            {
                // Only the first displayed popup, in dictionary enumeration order, is considered.
                uint maybePopupOwnerID = displayedPopupIDs.ElementAt(0);
                // 選択操作済み状態の注釈にてポップアップが表示されていた場合
                // ただし、選択状態でない注釈にポップアップが表示されていた場合は処理を行わない。
                CDtAbstractAnnotationViewModel popupOwnerViewModel = AnnotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(maybePopupOwnerID, false);
                // A popup owned by an annotation that is not selected is left as it is.
                if (popupOwnerViewModel != null)
                {
                    Point fromPt = AnnotationStatusViewModel.Common.GetFullScaleMousePositionToPage();
                    CDtOperatableCursorInfo mouseOverInfo = AnnotationStatusViewModel.GetOperatableCursorInfo(fromPt);

                    // マウスカーソル下の注釈がポップアップを表示している注釈である場合は
                    // ポップアップラインを着色する。
                    if (popupOwnerViewModel.ID == mouseOverInfo.ID)
                    {
                        // With the pointer over the popup's owner, the line is recalculated with
                        // the adorner's view ratio and highlighted. Otherwise it is recalculated
                        // with double.MinValue and not highlighted.
                        popupOwnerViewModel.CalculatePopupLinePath(this.m_popupManager.DisplayedPopupAdornerDictionary[maybePopupOwnerID].ViewRatio, true);
                    }
                    else
                    {
                        popupOwnerViewModel.CalculatePopupLinePath(double.MinValue, false);
                    }
                }
            }
        }
        
        /// <summary>
        /// <para>Tabキー押下時の次にフォーカスを与える注釈、グループの状態から次にフォーカスを与える注釈ID、グループIDを返します。</para>
        /// </summary>
        /// <param name="i_isForward">
        /// <para>Tabキー順のためのTrue : 順方向、false : 逆方向を表します。</para>
        /// </param>
        /// <param name="i_currentFocusedID">
        /// <para>フォーカスしている注釈またはグループのIDを表します。</para>
        /// </param>
        /// <param name="i_currentFocusedGroupID">
        /// <para>フォーカスしている注釈またはグループが属するグループのIDを表します。</para>
        /// </param>
        /// <param name="i_focusingAnnotationID">
        /// <para>フォーカスする注釈のIDを表します。</para>
        /// </param>
        /// <param name="i_focusingGroupID">
        /// <para>フォーカスする注釈が属するグループのIDを表します。</para>
        /// </param>
        /// <returns>
        /// <para>対象のフォーカス時の状態、フォーカスする注釈、グループのID</para>
        /// </returns>
        private static Tuple<uint, DtGroupDrawingMode> analyzeNextFocusTarget(
            bool i_isForward, uint i_currentFocusedID, uint i_currentFocusedGroupID, uint i_focusingAnnotationID, uint i_focusingGroupID)
        {
            // Starts as the next annotation with no group mode. Only the branches below switch it
            // to the group.
            uint focusTargetID = i_focusingAnnotationID;
            DtGroupDrawingMode focusTargetType = DtGroupDrawingMode.None;
            if (i_isForward)
            {
                // Forward Tab into a different group selects that group. For example, current
                // group 0 and next annotation 5 in group 9 give (9, Group). Staying inside group 9
                // gives (5, None).
                if ((false == i_focusingGroupID.Equals(0u)) //フォーカス対象の注釈がグループに属している場合
                    && (false == i_currentFocusedGroupID.Equals(i_focusingGroupID))) //現在フォーカスしている注釈と異なるグループに属している場合
                {
                    focusTargetType = DtGroupDrawingMode.Group;
                    if (false == i_focusingGroupID.Equals(0u))
                    {
                        focusTargetID = i_focusingGroupID;
                    }
                }
            }
            else // i_isForward==false
            {
                // Backward Tab that lands on the annotation already focused inside a group selects
                // the group. For example, current 5 in group 9 and next 5 in group 9 give (9,
                // Group).
                if ((false == i_currentFocusedGroupID.Equals(0u)) //フォーカスしている注釈がグループに属している場合
                    && i_currentFocusedID.Equals(focusTargetID)) //フォーカスしている注釈に次にフォーカスが模る場合
                {
                    // ただしフォーカスが戻った先がグループの場合
                    focusTargetType = DtGroupDrawingMode.Group;
                    if (false == i_focusingGroupID.Equals(0u))
                    {
                        focusTargetID = i_focusingGroupID;
                    }
                }
            }

            return Tuple.Create<uint, DtGroupDrawingMode>(focusTargetID, focusTargetType);
        }
        
        /// <summary>
        /// <para>Tabキー押下時の次にフォーカスを与える対象を取得します。</para>
        /// </summary>
        /// <param name="i_focusedThumb">
        /// <para>アノテーションサムのインスタンスを表します。</para>
        /// </param>
        /// <param name="i_isForward">
        /// <para>Tabキー順のためのTrue : 順方向、false : 逆方向を表します。</para>
        /// </param>
        /// <returns>
        /// <para>次にフォーカスを与える注釈、グループ情報のリストを返します。</para>
        /// </returns>
        private IList<CDtAbstractAnnotationDrawingInfo> getNextFocusTarget(CDtAbstractThumb i_focusedThumb, bool i_isForward)
        {
            IList<CDtAbstractAnnotationDrawingInfo> result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".getNextFocusTarget", "Argument1 = {0} : Argument2 = {1}", i_focusedThumb, i_isForward);

                // hasFocus is true for an annotation and also when nothing is focused. A group
                // thumb turns it false, which switches the lookup to the group-based next-ID call.
                int currentPageNo = AnnotationStatusViewModel.Common.CurrentPageIndex;
                bool hasFocus = true;
                uint currentSelectedID = 0u;
                uint focusingID = 0u;
                if (null != i_focusedThumb)
                {
                    // Tab does nothing while the focused thumb is resizing, moving or editing
                    // text. The method then returns null and the caller selects nothing.
                    if (i_focusedThumb.IsResizing || i_focusedThumb.IsMoving)
                    {
                        // リサイズまたは移動中の場合は何も行わない。
                        return result;
                    }
                    CDtTextAnnotationThumb textAnnotationthumb = i_focusedThumb as CDtTextAnnotationThumb;
                    if (null != textAnnotationthumb && textAnnotationthumb.IsEditing)
                    {
                        // 編集中の場合は何も行わない。
                        return result;
                    }
                    focusingID = i_focusedThumb.ID;
                    currentSelectedID = i_focusedThumb.ID;
                    if (i_focusedThumb is CDtAnnotationGroupThumb)
                    {
                        hasFocus = false;
                    }
                }

                // Any popup text edit for the focused ID is finished before focus moves away from
                // it.
                m_popupManager.FixPopupTextEdit(focusingID, null);

                uint currentFocusedGroupID = 0u;
                if (hasFocus)
                {
                    CDtAbstractAnnotationViewModel selectedViewModel = AnnotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(focusingID, false);
                    if (null != selectedViewModel)
                    {
                        currentFocusedGroupID = selectedViewModel.GetGroupID();
                    }
                }

                // Collects the candidate IDs on the current page and removes the focused one. Each
                // lookup below removes one more ID.
                IList<uint> pageAllAnnotationID = getPageAnnotationIdList(currentPageNo);

                pageAllAnnotationID.Remove(focusingID);

                // 選択順序に従い、hitしたアノテーションを取得する
                while (0 < pageAllAnnotationID.Count)
                {
                    uint nextTargetAnnotationID = 0u;
                    if (hasFocus)
                    {
                        nextTargetAnnotationID = AnnotationStatusViewModel.Selection.GetNextTabFocusAnnotationID(currentPageNo, focusingID, i_isForward);
                    }
                    else
                    {
                        nextTargetAnnotationID = AnnotationStatusViewModel.Selection.GetNextTabFocusAnnotationIDFromGroupID(currentPageNo, focusingID, i_isForward);
                    }
                    // 0 means that there is no next annotation in tab order, which ends the search
                    // with result still null.
                    if (0u == nextTargetAnnotationID)
                    {
                        break;
                    }
                    pageAllAnnotationID.Remove(nextTargetAnnotationID);

                    // A next ID whose annotation cannot be resolved gives null. That ID is skipped
                    // and becomes the starting point for the next lookup.
                    result = AnnotationStatusViewModel.GetAnnotationOnWholeGroup(currentPageNo, new List<uint>() { nextTargetAnnotationID });
                    if (null != result)
                    {
                        break;
                    }
                    focusingID = nextTargetAnnotationID;
                }

                // アノテーション選択でのSHIFT+TABキー操作では
                // グループ選択状態を維持するような処理を行うようにする。
                if ((!i_isForward) && hasFocus && (!currentFocusedGroupID.Equals(0u)) && (null != result) && (0 < result.Count))
                {
                    // Shift+Tab out of an annotation inside a group: if the result lies outside
                    // the current group, the result is replaced by the whole group of the current
                    // annotation, so the group stays selected.
                    uint resultFocusingGroupID = 0u;
                    if (null != result[0].GroupInfo)
                    {
                        resultFocusingGroupID = result[0].GroupInfo.ID;
                    }
                    if (false == currentFocusedGroupID.Equals(resultFocusingGroupID))
                    {
                        result = AnnotationStatusViewModel.GetAnnotationOnWholeGroup(currentPageNo, new List<uint>() { currentSelectedID });
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getNextFocusTarget", "Return = {0}", result);
            }
            return result;
        }
        
        /// <summary>
        /// <para>Tabキー押下時のフォーカス対象と成るリストから次にフォーカスすべきアノテーション、グループ、グループが属しているかどうかの
        /// 情報を取得します。</para>
        /// </summary>
        /// <param name="i_focusingInfo">
        /// <para>検索対象となるリストを表します。</para>
        /// </param>
        /// <param name="o_focusingID">
        /// <para>対象のアノテーションID</para>
        /// </param>
        /// <param name="o_focusingGroupID">
        /// <para>対象のアノテーションIDが属しているグループID</para>
        /// </param>
        private static void getNextFocusingID(IList<CDtAbstractAnnotationDrawingInfo> i_focusingInfo, out uint o_focusingID, out uint o_focusingGroupID)
        {
            // Both outputs are set to 0 before the scan. The caller must pass a non-empty list,
            // because the fallback below reads the first element.
            o_focusingID = 0u;
            o_focusingGroupID = 0u;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".getNextFocusingID", "Argument1 = {0}", i_focusingInfo);

                // 検索で得た注釈の先頭IDがグループにも属していないかどうかを確認
                foreach (CDtAbstractAnnotationDrawingInfo info in i_focusingInfo)
                {
                    // 対象の注釈がグループに属しているかの情報がある場合
                    if (null != info.GroupInfo)
                    {
                        // サブ情報にグループ間検索結果が入っているかどうかを確認
                        if (info.GroupInfo.Selected)
                        {
                            // A member whose group is selected becomes the focus target. The loop
                            // does not break, so a later selected member of the group overrides
                            // it.
                            o_focusingID = info.ID;
                        }
                        // The group ID always follows the latest grouped entry, even when that
                        // entry is not the focus target.
                        o_focusingGroupID = info.GroupInfo.ID;

                        // break ; しないことで、ここまでで処理対象になった注釈より、検索リスト(推奨リスト)中に
                        // 同グループに属した注釈が存在すればそこを次の注釈選択の対象(選択状態とする)にする事を行うようにしている。
                    }
                    else
                    {
                        // An entry without a group replaces the target. The last such entry, or
                        // the last selected group member, wins.
                        o_focusingID = info.ID;
                    }
                }
                // Fallback: with no target chosen, the first entry is used. For example, [A(3,
                // group 9, not selected)] gives (3, 9).
                if (o_focusingID == 0u)
                {
                    // 選択された注釈にグループ情報が存在しなかった場合はそのまま受け取ったたサブ情報をそのまま使用する。
                    o_focusingID = i_focusingInfo[0].ID;
                }
            }
            finally
            { 
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getNextFocusingID", "Result1 = {0} : Result2 = {1}", o_focusingID, o_focusingGroupID);
            }
        }
        
        /// <summary>
        /// <para>選択された注釈オブジェクトに対してマウスキャプチャを取得します。</para>
        /// </summary>
        /// <param name="i_targetID">
        /// <para>注釈ID</para>
        /// </param>
        /// <param name="i_hitAnnotationInfoList">
        /// <para>アノテーションの情報リスト</para>
        /// </param>
        private void captureSelectedAnnotation(uint i_targetID, IList<CDtAbstractAnnotationDrawingInfo> i_hitAnnotationInfoList)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".captureSelectedAnnotation", "Argument1 = {0} : Argument2 = {1}", i_targetID, i_hitAnnotationInfoList);
                // 選択状態の注釈か
                if (AnnotationStatusViewModel.Selection.IsAnnotationSelected(i_targetID, false))
                {
                    // When the hit annotation is selected directly, one of its thumbs takes mouse
                    // capture. Otherwise the group selected from that child takes capture.
                    CDtAbstractAnnotationViewModel selectedAnnotationVm = AnnotationStatusViewModel.Selection.GetSelectedAnnotationViewModel(i_targetID, false);
                    if (null != selectedAnnotationVm)
                    {
                        // The first hit decides which part of a TextMemo was clicked. It is
                        // compared with the type of the first thumb.
                        CDtAbstractAnnotationDrawingInfo hitInfo = i_hitAnnotationInfoList[0];
                        IList<CDtAbstractAnnotationThumb> selectedAnnotationThumb = GetAnnotationThumbs(selectedAnnotationVm.ID);
                        if (0 < selectedAnnotationThumb.Count)
                        {
                            // A TextMemo has separate line and text box thumbs, so only the part
                            // that was hit takes capture. Every other type captures its first
                            // thumb.
                            if (selectedAnnotationThumb[0].AnnotationType.Equals(hitInfo.AnnotationType)
                                && (selectedAnnotationThumb[0].AnnotationType == AnnotationTypes.TextMemo))
                            {
                                // 選択しているものがテキストメモで特殊処理が必要な場合は以下の処理を行う
                                // ヒットしたのが矢印部分か　ボックス部分かを判定する。
                                CDtAbstractAnnotationThumb target = null;
                                // The hit info is cast to TextMemo drawing info, which is valid
                                // because the hit type was just checked to be TextMemo.
                                if ((hitInfo as CDtTextMemoAnnotationDrawingInfo).IsHitType == TextMemoType.Line)
                                {
                                    // 矢印の部分がクリックされたので矢印の部分にマウスキャプチャを行う。
                                    target = selectedAnnotationThumb.FirstOrDefault(delegate(CDtAbstractAnnotationThumb t)
                                    {
                                        return (t is CDtLineAnnotationThumb);
                                    });
                                }
                                else
                                {
                                    // テキスト行をクリックしたので テキストボックスにマウスキャプチャを行う。
                                    target = selectedAnnotationThumb.FirstOrDefault(delegate(CDtAbstractAnnotationThumb t)
                                    {
                                        return (t is CDtTextBoxAnnotationThumb);
                                    });
                                }

                                if (null != target)
                                {
                                    // No capture happens when the annotation has no thumb of the
                                    // part that was hit.
                                    target.CaptureMouse();
                                }
                            }
                            else
                            {
                                selectedAnnotationThumb[0].CaptureMouse();
                            }
                        }
                    }
                }
                else
                {
                    // The annotation is not directly selected, so the selected group that contains
                    // it is looked up, and the thumb of that group takes capture.
                    CDtAnnotationGroupViewModel selectedGroupMaybeThumbVm = AnnotationStatusViewModel.Selection.GetSelectedGroupViewModelFromChildID(i_targetID);

                    if (null != selectedGroupMaybeThumbVm)
                    {
                        CDtAnnotationGroupThumb selectedGroupThumb = GetGroupThumbs(selectedGroupMaybeThumbVm.ID);
                        if (null != selectedGroupThumb)
                        {
                            selectedGroupThumb.CaptureMouse();
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".captureSelectedAnnotation", null);
            }
        }
        
        /// <summary>
        /// <para>選択された署名オブジェクトに対してマウスキャプチャを行います。</para>
        /// </summary>
        /// <param name="i_targetID">
        /// <para>注釈ID</para>
        /// </param>
        /// <param name="i_hitAnnotationInfoList">
        /// <para>アノテーションの情報リスト</para>
        /// </param>
        private void captureSelectedSignature(uint i_targetID, IList<CDtAbstractAnnotationDrawingInfo> i_hitAnnotationInfoList)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".captureSelectedSignature", "Argument1 = {0} : Argument2 = {1}", i_targetID, i_hitAnnotationInfoList);

                // 選択中の象の署名の取得
                CDtAbstractAnnotationThumb selectedESealThumb = m_annotationManager.GetFocusedSelectedAnnotationThumb();

                // Capture is taken only when the first hit is the focused e-seal thumb. Clicks on
                // any other annotation leave capture unchanged.
                if (null != selectedESealThumb)
                {
                    // 印影と選択印影が同一のものであったか
                    if (selectedESealThumb.ID.Equals(i_hitAnnotationInfoList[0].ID))
                    {
                        // 一致した場合は移動状態とする
                        selectedESealThumb.CaptureMouse();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".captureSelectedSignature", null);
            }
        }
        
        /// <summary>
        /// <para>ページ画像上でのマウス右クリックがリリース時の処理を行います。</para>
        /// </summary>
        /// <param name="io_args">
        /// <para>イベント結果(イベントの処理状態やイベントによって発生した変更状態)</para>
        /// </param>
        private void mouseRightButtonUpOnPageImage(RoutedEventArgs io_args)
        {
            // A right click on an adorner decorator, such as a popup, is ignored here.
            if (AnnotationStatusViewModel.UI.IsAdornerDecorator(io_args.Source))
            {
                return;
            }

            bool isCtrl = AnnotationStatusViewModel.UI.IsModifiersCtrl();
            bool isShift = AnnotationStatusViewModel.UI.IsModifiersShift();

            // Ctrl or Shift right clicks change nothing in this method.
            if (!isCtrl && !isShift)
            {
                // 真下にある注釈を取得
                Point fromPt = AnnotationStatusViewModel.Common.GetFullScaleMousePositionToPage();
                // The annotations under the page point decide between the empty-space branch and
                // the annotation branch.
                IList<CDtAbstractAnnotationDrawingInfo> info = AnnotationStatusViewModel.GetAnnotation(AnnotationStatusViewModel.Common.CurrentPageIndex, fromPt);
                //　取得注釈数、及びコンテキストメニューの表示判定
                if ((null == info) || (0 == info.Count))
                {
                    // Empty space is handled only when no context menu is open, so closing a menu
                    // does not also clear the selection.
                    if (false == IsContextMenuVisible)
                    {
                        if (IsDuringTemporaryMode)
                        {
                            // 属性押印時に空白部分がクリックされた際の処理(属性押印確定)
                            if (ChangeESealStatusToSettled() != DtSettledSignatureResult.Cancel)
                            {
                                //マウスポインタの下にあるアノテーションを取得するため、ワークペインにフォーカスを当てる。
                                AnnotationStatusViewModel.UI.FocusToWorkPane();
                            }
                        }
                        else
                        {
                            //マウスポインタの下にあるアノテーションを取得するため、ワークペインにフォーカスを当てる。
                            AnnotationStatusViewModel.UI.FocusToWorkPane();
                            // In normal mode an empty-space right click focuses the pane and
                            // clears all selection.
                            AnnotationStatusViewModel.Selection.UnSelectAll(true);
                        }
                    }
                }
                // 注釈が存在している場合
                else
                {
                    // 注釈が選択状態であるかどうか
                    bool isAlradySelected = false;

                    // Only the first hit is checked for an existing selection, either directly or
                    // through its group.
                    CDtAbstractAnnotationDrawingInfo targetInfo = info[0];
                    if (null != targetInfo)
                    {
                        isAlradySelected = AnnotationStatusViewModel.Selection.IsAnnotationSelected(targetInfo.ID, false);
                        if ((false == isAlradySelected) && (null != targetInfo.GroupInfo))
                        {
                            isAlradySelected = AnnotationStatusViewModel.Selection.IsGroupSelected(targetInfo.GroupInfo.ID);
                        }
                    }
                    // An annotation that is already selected keeps the current selection, so the
                    // context menu applies to everything selected.
                    if (false == isAlradySelected)
                    {
                        if (IsDuringTemporaryMode)
                        {
                            // 属性押印時に空白部分がクリックされた際の処理(属性押印確定)
                            if (ChangeESealStatusToSettled() != DtSettledSignatureResult.Cancel)
                            {
                                //マウスポインタの下にあるアノテーションを取得するため、ワークペインにフォーカスを当てる。
                                AnnotationStatusViewModel.UI.FocusToWorkPane();
                            }
                        }
                        else
                        {
                            AnnotationStatusViewModel.Selection.UnSelectAll(false);
                            // Selects the hit annotations in group drawing mode after clearing
                            // without notification, so a right click on a group member selects the
                            // whole group.
                            AnnotationStatusViewModel.Selection.Select(info, DtGroupDrawingMode.Group, true, true);
                            FrameworkElement scrollViewer = AnnotationStatusViewModel.UI.GetScrollViewer(null);
                            if (null != scrollViewer)
                            {
                                CDtDefines.LOGGER.LogPerformanceStart("scrollViewer.UpdateLayout");
                                // The layout is refreshed so that BringIntoView measures the new
                                // selection.
                                scrollViewer.UpdateLayout();
                                CDtDefines.LOGGER.LogPerformanceEnd("scrollViewer.UpdateLayout");
                            }
                            DtTargetType searchType = DtTargetType.Annotation;
                            uint targetID = targetInfo.ID;
                            // A grouped hit is brought into view by its group ID. Otherwise the
                            // annotation ID is used.
                            if (null != targetInfo.GroupInfo)
                            {
                                searchType = DtTargetType.Group;
                                targetID = targetInfo.GroupInfo.ID;
                            }
                            AnnotationStatusViewModel.Selection.BringIntoView(DtBringIntoViewSearchMethod.ID, searchType, targetID, DtBringIntoViewTrigger.UserSelect);
                        }
                    }
                    // The thumb change event is sent with no thumb on every path that found
                    // annotations, including ones already selected.
                    m_annotationManager.Call_ChangeSelectedEventForThumb(false, null);
                }
            }
        }
        
        /// <summary>
        /// <para>指定ページ内の注釈のリストのIDリストを返します。</para>
        /// </summary>
        /// <param name="i_pageNumber">
        /// <para>ページ番号を表します。</para>
        /// </param>
        /// <returns>
        /// <para>指定ページ内の注釈のリストのIDリストを返します。</para>
        /// </returns>
        private IList<uint> getPageAnnotationIdList(int i_pageNumber)
        {
            IEnumerable<CDtAbstractAnnotationInfo> target = null;
            // In Signature edit mode only signatures on the page are candidates.
            if (AnnotationStatusViewModel.Common.IsCurrentEditMode("Signature"))
            {
                target = AnnotationStatusViewModel.AnnotationSourceCollection.Where(delegate(CDtAbstractAnnotationInfo annotationInfo)
                {
                    return ((annotationInfo.PageNumber == i_pageNumber) &&
                            (annotationInfo.AppAnnotationType == AnnotationTypes.Signature));
                });
            }
            else
            {
                // In other modes every annotation on the page is a candidate when CanHitAnnotation
                // is true. Otherwise only signatures are.
                target = AnnotationStatusViewModel.AnnotationSourceCollection.Where(delegate(CDtAbstractAnnotationInfo annotationInfo)
                {
                    return ((annotationInfo.PageNumber == i_pageNumber) &&
                            ((AnnotationStatusViewModel.CanHitAnnotation) ||  (annotationInfo.AppAnnotationType == AnnotationTypes.Signature)));
                });
            }
            
            // Returns a new mutable list, so getNextFocusTarget can remove IDs from it without
            // changing the source collection.
            IList<uint> resultList = new List<uint>();
            foreach (CDtAbstractAnnotationInfo info in target)
            {
                resultList.Add(info.AnnotationID);
            }

            return resultList;
        }

        #endregion

    }
}
