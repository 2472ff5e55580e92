/*
 * Moves selected annotations and annotation groups on a page, or duplicates them when Ctrl is
 * held, by mouse drag or by cursor keys, through WPF commands that GetCommandBinding maps to
 * private handlers. Each gesture runs as prepare, start, repeated moving steps, and then
 * completion or cancel. The start handlers call StartMove on the selected movable view models and
 * store a CDtMovableAreaInformation in m_movableAreaInfo. Each moving step passes its raw offset
 * through that object and moves every selected item by the adjusted amount, and completion commits
 * the first movable item's final change through AnnotationEdit. The completion and cancel handlers
 * clear m_movableAreaInfo and the operating state in finally blocks, so moving commands that
 * arrive outside a gesture do nothing. A lone selected text memo is handled on its own path, and
 * vertical scrolling is turned off at start and back on at the end unless the thumb is a temporary
 * signature annotation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel {
    /// <summary>
    /// アノテーションの移動操作を行うクラスです。 
    /// </summary>
    class CDtAnnotationMoveExecutor : CDtAnnotationOperatingExecutorBase {
        #region define
        /// <summary>ログ出力用クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtAnnotationMoveExecutor";
        #endregion

        #region field
        #region フィールド
        /// <summary>移動可能領域情報</summary>
        private CDtMovableAreaInformation m_movableAreaInfo;
        #endregion
        #region デリゲート
        /// <summary>アノテーショングループ移動中ビュー追加デリゲート</summary>
        private System.Action<CDtAnnotationGroupViewModel> m_addAnnotationGroupMovingViewsDelegate;
        /// <summary>アノテーショングループ移動中ビュー破棄デリゲート</summary>
        private System.Action<CDtAnnotationGroupViewModel> m_removeAnnotationGroupMovingViewsDelegate;
        /// <summary>選択完了機能コール通知デリゲート</summary>
        private System.Action<DtChangeSelectedEventCallRequest, object, bool, uint?, PopupVisibleAction> m_annotationSelectionCompletedDelegate;
        #endregion
        #endregion

        #region constructor
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_anntoationStatusViewModel">アノテーションステータスViewModel</param>
        /// <param name="i_updateOperatingStateDelegate">操作状態更新デリゲート</param>
        /// <param name="i_executeMovePreparingDelegate">アノテーション移動準備時コマンド実行デリゲート</param>
        /// <param name="i_canExecuteMovePreparingDelegate">アノテーション移動準備時コマンド実行可能デリゲート</param>
        /// <param name="i_addAnnotationGroupMovingViewsDelegate">アノテーショングループ移動中ビュー追加デリゲート</param>
        /// <param name="i_removeAnnotationGroupMovingViewsDelegate">アノテーショングループ移動中ビュー破棄デリゲート</param>
        /// <param name="i_annotationSelectionCompletedDelegate">選択完了機能コール通知デリゲート</param>
        internal CDtAnnotationMoveExecutor(CDtAnnotationStatusViewModel i_anntoationStatusViewModel, System.Action<DtOperatingType> i_updateOperatingStateDelegate, System.Action<CDtAbstractThumb, object> i_executeMovePreparingDelegate, System.Predicate<CDtAbstractAnnotationThumb> i_canExecuteMovePreparingDelegate, System.Action<CDtAnnotationGroupViewModel> i_addAnnotationGroupMovingViewsDelegate, System.Action<CDtAnnotationGroupViewModel> i_removeAnnotationGroupMovingViewsDelegate, System.Action<DtChangeSelectedEventCallRequest, object, bool, uint?, PopupVisibleAction> i_annotationSelectionCompletedDelegate)
            : base(i_anntoationStatusViewModel, i_updateOperatingStateDelegate, i_executeMovePreparingDelegate, i_canExecuteMovePreparingDelegate) {
            // The base constructor keeps the status view model, the operating state delegate and
            // the two preparing delegates. These three are stored here: the add and remove
            // delegates are invoked with a group view model while moving and at completion or
            // cancel, and the third one is called after a group's child selection has been
            // reduced.
            this.m_addAnnotationGroupMovingViewsDelegate = i_addAnnotationGroupMovingViewsDelegate;
            this.m_removeAnnotationGroupMovingViewsDelegate = i_removeAnnotationGroupMovingViewsDelegate;
            this.m_annotationSelectionCompletedDelegate = i_annotationSelectionCompletedDelegate;
        }
        #endregion
        #endregion

        #region method
        #region パブリック関数
        /// <summary>
        /// オペレーションに紐付くコマンドバインド情報を取得します
        /// </summary>
        /// <param name="i_command">コマンド</param>
        /// <returns>コマンドバインド情報</returns>
        internal override CommandBinding GetCommandBinding(ICommand i_command) {
            // Stays null for any command that is not listed below, so the caller gets no binding
            // for commands this executor does not handle.
            CommandBinding t_commandBinding = null;
            // Only the preparing command gets a can-execute handler. The drag and cursor-key
            // phases are bound with execute handlers only.
            if (CDtPageObjectCommands.MovePreparingCommand.Equals(i_command)) {
                t_commandBinding = new CommandBinding(i_command, this.movePreparingCmdExecuted, this.movePreparingCanCmdExecuted);

            } else if (CDtPageObjectCommands.MoveStartedCommand.Equals(i_command)) {
                t_commandBinding = new CommandBinding(i_command, this.dragMoveStartedCmdExecuted);

            } else if (CDtPageObjectCommands.MovingCommand.Equals(i_command)) {
                t_commandBinding = new CommandBinding(i_command, this.dragMovingCmdExecuted);

            } else if (CDtPageObjectCommands.MoveCompletedCommand.Equals(i_command)) {
                t_commandBinding = new CommandBinding(i_command, this.dragMoveCompletedCmdExecuted);

            } else if (CDtPageObjectCommands.MoveCancelCommand.Equals(i_command)) {
                t_commandBinding = new CommandBinding(i_command, this.dragMoveCancelCmdExecuted);

            } else if (CDtPageObjectCommands.CursorKeyMoveStartedCommand.Equals(i_command)) {
                // The cursor-key phases are a second, parallel set that share m_movableAreaInfo
                // with the drag set. A key start that runs while an area is already stored reuses
                // that area instead of building a new one.
                t_commandBinding = new CommandBinding(i_command, this.cursorKeyMoveStartedCmdExecuted);

            } else if (CDtPageObjectCommands.CursorKeyMovingCommand.Equals(i_command)) {
                t_commandBinding = new CommandBinding(i_command, this.cursorKeyMovingCmdExecuted);

            } else if (CDtPageObjectCommands.CursorKeyMoveCompletedCommand.Equals(i_command)) {
                t_commandBinding = new CommandBinding(i_command, this.cursorKeyMoveCompletedCmdExecuted);

            } else if (CDtPageObjectCommands.CursorKeyMoveCancelCommand.Equals(i_command)) {
                t_commandBinding = new CommandBinding(i_command, this.cursorKeyMoveCancelCmdExecuted);

            }

            // Null for an unmatched command.
            return t_commandBinding;
        }

        #endregion

        #region プライベート関数

        /// <summary>
        /// 移動準備時コマンドの可能判定処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="io_args">イベント引数</param>
        private void movePreparingCanCmdExecuted(object i_sender, CanExecuteRoutedEventArgs io_args) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationMoveExecutor.movePreparingCanCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // An annotation thumb leaves the decision to the base class's preparing predicate.
                CDtAbstractAnnotationThumb t_thumb = io_args.Source as CDtAbstractAnnotationThumb;
                if (t_thumb != null) {
                    io_args.CanExecute = this.m_canExecutePreparingDelegate(t_thumb);
                }
                else {
                    // A group thumb may prepare only if it is not already moving and is in the
                    // same focus scope as the UI. Any other source leaves CanExecute at its
                    // incoming value.
                    CDtAnnotationGroupThumb t_groupThumb = io_args.Source as CDtAnnotationGroupThumb;
                    if (t_groupThumb != null && !t_groupThumb.IsMoving && this.m_annotationStatusViewModel.UI.IsSameFocusScope(t_groupThumb)) {
                        io_args.CanExecute = true;
                    }
                }
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationMoveExecutor.movePreparingCanCmdExecuted");
            }
        }

        /// <summary>
        /// 移動準備時コマンドの実行処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="io_args">イベント引数</param>
        private void movePreparingCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationMoveExecutor.movePreparingCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // The source becomes null when it is not a thumb. It is handed on together with
                // the command parameter to the base class's preparing delegate without a check
                // here.
                CDtAbstractThumb t_thumb = io_args.Source as CDtAbstractThumb;
                this.m_executePreparingDelegate(t_thumb, io_args.Parameter);
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationMoveExecutor.movePreparingCmdExecuted");
            }
        }

        /// <summary>
        /// アノテーション移動開始時コマンド(ドラッグ)の実行処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="io_args">イベント引数</param>
        private void dragMoveStartedCmdExecuted(object i_sender, System.Windows.Input.ExecutedRoutedEventArgs io_args) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationMoveExecutor.dragMoveStartedCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // A source that is not a thumb, or a thumb that is not movable, skips selection
                // and move start, but the handler still turns vertical scrolling off below.
                CDtAbstractThumb t_thumb = io_args.Source as CDtAbstractThumb;

                if (t_thumb != null && t_thumb.IsMovable) {
                    //アノテーションが選択されていない場合、選択状態にする
                    CDtAnnotationGroupThumb t_groupThumb = i_sender as CDtAnnotationGroupThumb;
                    CDtAnnotationGroupViewModel t_selectedGroupViewModel = null;
                    if (t_groupThumb != null) {
                        // The group comes from the sender, not from the source. Its view model is
                        // looked up among the selected groups by the group thumb's ID, and it
                        // stays null when that group is not selected.
                        t_selectedGroupViewModel = this.m_annotationStatusViewModel.Selection.GetSelectedGroupViewModelFromID(t_groupThumb.ID);
                    }
                    // Reduces a group whose child is selected to just the focused thumb's
                    // annotation before the move starts. The returned flag tells whether that
                    // reduction happened.
                    bool t_changedSelection = this.changeSelectionInnerGroupAnnotation(t_thumb.ID, t_selectedGroupViewModel);

                    bool t_isDuplication = false;

                    // With Ctrl held, the gesture becomes a duplication instead of a move. Each
                    // item's IsDuplicating flag is set from this value in startMoveAnnotations.
                    if (this.m_annotationStatusViewModel.UI.IsModifiersCtrl()) {
                        //コントロールキー押下で複製
                        //枠ドラッグで選択されているグループに対して操作を行った場合は選択状態を維持
                        if (t_selectedGroupViewModel != null && t_groupThumb.IsBorderDragStarted && !t_changedSelection) {
                            // A group that was border-dragged and whose selection was not just
                            // reset is unselected before duplicating. The group thumb is non-null
                            // here because the selected group view model was only looked up
                            // through it.
                            this.m_annotationStatusViewModel.Selection.UnSelectGroup(t_selectedGroupViewModel.ID, true);

                        }

                        // If the document cannot be edited or annotations cannot be copied, the
                        // handler returns here. No move starts, and this call does not turn
                        // vertical scrolling off.
                        if (!this.m_annotationStatusViewModel.Common.CanEditDocument || !this.m_annotationStatusViewModel.AnnotationEdit.CanCopyAnnotation()) {
                            //文書編集不可またはアノテーション複製不可の場合は複製しない
                            return;
                        }
                        t_isDuplication = true;
                    }

                    //移動開始処理
                    this.startMoveAnnotations(t_isDuplication, t_thumb);
                }

                //縦スクロール不可制御
                this.m_annotationStatusViewModel.Common.CanVerticallyScroll = false;
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationMoveExecutor.dragMoveStartedCmdExecuted");
            }
        }
        /// <summary>
        /// グループ内アノテーション選択状態変更
        /// </summary>
        /// <param name="i_targetAnnotationID">選択処理対象アノテーションID</param>
        /// <param name="i_targetGroupViewModel">選択処理対象グループ</param>
        /// <returns>グループ内アノテーションに選択状態変更を行ったかどうか</returns>
        private bool changeSelectionInnerGroupAnnotation(uint i_targetAnnotationID, CDtAnnotationGroupViewModel i_targetGroupViewModel) {
            // Returns false and leaves the selection alone when no group is given or when the
            // group's IsChildSelected is false.
            bool t_hasChangedSelection = false;
            if (i_targetGroupViewModel != null && i_targetGroupViewModel.IsChildSelected) {
                //移動対象グループ内のアノテーションの非選択状態が存在している場合
                //フォーカスを持つアノテーションを選択状態とし、他を非選択状態とする
                t_hasChangedSelection = true;
                // Every child of the group that is currently selected is unselected. The focused
                // annotation's ID is then passed to the selection-completed delegate with the
                // SynchronousForThumb request and no popup action.
                foreach (uint t_id in i_targetGroupViewModel.GetChildIDList()) {
                    if (this.m_annotationStatusViewModel.Selection.IsAnnotationSelected(t_id, false)) {
                        this.m_annotationStatusViewModel.Selection.UnSelectAnnotation(t_id);
                    }
                }

                //選択完了機能コール
                this.m_annotationSelectionCompletedDelegate(DtChangeSelectedEventCallRequest.SynchronousForThumb, false, false, i_targetAnnotationID, null);
            }
            // dragMoveStartedCmdExecuted uses true to keep a border-dragged group selected when
            // duplicating.
            return t_hasChangedSelection;
        }

        /// <summary>
        /// 移動対象アノテーション移動開始処理
        /// </summary>
        /// <param name="i_isDuplication">移動対象アノテーション複製かどうか</param>
        /// <param name="i_textmemoThumb">Thumb</param>
        private void startMoveAnnotations(bool i_isDuplication, CDtAbstractThumb i_textmemoThumb) {
            // Annotations are read with false and groups with true. Every handler in this class
            // uses that same argument pair, so start, moving, completion and cancel act on the
            // same items as long as the selection does not change in between.
            IList<CDtAbstractAnnotationViewModel> t_annViewModels = this.m_annotationStatusViewModel.Selection.GetSelectedAnnotations(false);
            IList<CDtAnnotationGroupViewModel> t_groupViewModels = this.m_annotationStatusViewModel.Selection.GetSelectedGroups(true);
            // Starts as Rect.Empty, so the first Union simply takes the first rectangle. It stays
            // empty when every counted item is a sticky note or stamp, or when every item is
            // skipped.
            Rect t_totalUnionRect = Rect.Empty;
            // Sticky notes and stamps are collected apart from the union because
            // calculateStickyNoteAnnotationMovableArea lets them move under a looser bound than
            // other annotations.
            List<Rect> t_permanentNoteRectList = new List<Rect>();

            foreach (CDtAbstractAnnotationViewModel t_viewModel in t_annViewModels) {
                // When duplicating, items without the Duplicate capability are neither started nor
                // counted in the area, so they stay where they are and are not copied.
                if (i_isDuplication && !CDtAnnotationUIUtility.CheckAnnotationCapability(t_viewModel, DtAnnotationCapabilities.Duplicate)) {
                    //アノテーション複製の場合で複製不可のアノテーションは対象外
                    continue;
                }

                if (!t_viewModel.IsMovable) {
                    continue;
                }

                // Set inside the loop, so the state becomes DragMoving only when at least one item
                // actually starts moving.
                this.m_updateOperatingStateDelegate(DtOperatingType.DragMoving);
                t_viewModel.StartMove();
                // completeMove later chooses between duplicate and move from the IsDuplication of
                // the CDtMoveChangeData that CompleteMove returns.
                t_viewModel.IsDuplicating = i_isDuplication;

                // For a lone text memo, the area is replaced rather than unioned and depends on
                // the kind of thumb, through getTextMemoRect. There is only one annotation in that
                // case, so there are no sticky notes to collect.
                if (isTextMemoOnly(t_annViewModels, t_groupViewModels)) {
                    //テキストメモのみが最初アンドラッグ移動開始された場合は
                    //Thumbのサイズに対してViewModel側のRectサイズ決定処理を呼ぶ
                    t_totalUnionRect = getTextMemoRect(i_textmemoThumb, t_viewModel);

                }
                else {
                    Rect t_rect = t_viewModel.GetMovingViewRect();

                    // Stamps get the same special treatment as sticky notes.
                    if (t_viewModel.AnnotationType == AnnotationTypes.StickyNote || t_viewModel.AnnotationType == AnnotationTypes.Stamp) {
                        //付箋注釈の場合は、可動範囲から特別に扱うためリストに追加
                        t_permanentNoteRectList.Add(t_rect);
                    }
                    else {
                        t_totalUnionRect.Union(t_rect);
                    }
                }
            }

            // Groups follow the same skip rules. Their area is built from each child's drawing
            // info, with each child checked for the sticky note or stamp type one by one.
            foreach (CDtAnnotationGroupViewModel t_viewModel in t_groupViewModels) {
                if (i_isDuplication && !CDtAnnotationUIUtility.CheckGroupCapability(t_viewModel, DtAnnotationCapabilities.Duplicate)) {
                    //アノテーション複製の場合で複製不可のアノテーションは対象外
                    continue;
                }

                if (!t_viewModel.IsMovable) {
                    continue;
                }

                this.m_updateOperatingStateDelegate(DtOperatingType.DragMoving);
                t_viewModel.StartMove();
                t_viewModel.IsDuplicating = i_isDuplication;

                foreach (CDtAbstractAnnotationDrawingInfo t_info in t_viewModel.GetChildDrawingInfoList()) {
                    Rect t_rect = new Rect(t_info.X, t_info.Y, t_info.Width, t_info.Height);

                    if (t_info.AnnotationType == AnnotationTypes.StickyNote || t_info.AnnotationType == AnnotationTypes.Stamp) {
                        //付箋注釈の場合は、可動範囲から特別に扱うためリストに追加
                        t_permanentNoteRectList.Add(t_rect);
                    }
                    else {
                        t_totalUnionRect.Union(t_rect);
                    }
                }
            }

            // The crop box is the unscaled page anchored at the origin, for example (0,0) with
            // size 600x800 for a page of that original size.
            Rect t_cropBoxArea = new Rect(0, 0, this.m_annotationStatusViewModel.Common.OriginalPageWidth, this.m_annotationStatusViewModel.Common.OriginalPageHeight);

            //アノテーションの範囲
            Rect t_annotationArea = t_totalUnionRect;
            //切り抜き領域
            Rect t_stickyNoteMovableArea = t_cropBoxArea;

            // Without sticky notes or stamps, the annotation area is the plain union and the
            // movable area is the whole crop box.
            if (t_permanentNoteRectList.Count > 0) {
                //付箋注釈が存在する場合移動できる範囲が変わるので以下方法で移動可能範囲を求める
                //１．チェック対象のアノテーションの範囲とアノテーションを切り抜いた領域の中で、アノテーションが付箋注釈をよけて移動できる限界値を求める。
                //２．移動可能領域の限界値を元にチェック対象のアノテーションを移動させた場合に、付箋注釈を含んだ処理後のアノテーション範囲、移動可能領域を求める。
                calculateStickyNoteAnnotationMovableArea(t_totalUnionRect, t_cropBoxArea, t_permanentNoteRectList, out t_annotationArea, out t_stickyNoteMovableArea);

                //XOR表示の制約上、付箋を移動した場合、付箋とキャプションを重ねて配置できなくなってしまった
                //付箋とキャプションを無理やり重ねるための処理
                Rect t_maxDisplayPageRect = CDtAnnotationUIUtility.GetMaxDisplayPageRect(this.m_annotationStatusViewModel.Common.Zoom,
                                                                                         this.m_annotationStatusViewModel.Common.OriginalPageWidth,
                                                                                         this.m_annotationStatusViewModel.Common.OriginalPageHeight,
                                                                                         this.m_annotationStatusViewModel.Common.CurrentPage.StickyNotePageImageBounds,
                                                                                         this.m_annotationStatusViewModel.Common.CurrentPage.ManuscriptPageBounds);
                // The sticky note area is clipped to the maximum display rectangle only when it
                // sticks out of it. An area that is already inside is left exactly as computed.
                if (!t_maxDisplayPageRect.Contains(t_stickyNoteMovableArea)) {
                    t_stickyNoteMovableArea.Intersect(t_maxDisplayPageRect);
                }
            }
            // The second rectangle is the union with the annotation area, so it always contains
            // the first rectangle, even when the sticky note area was clipped smaller.
            this.m_movableAreaInfo = new CDtMovableAreaInformation(t_annotationArea, Rect.Union(t_annotationArea, t_stickyNoteMovableArea));
        }


        /// <summary>
        /// 付箋注釈を含んだアノテーションの移動可能領域を計算
        /// </summary>
        /// <param name="i_annotationsRect">アノテーションの範囲</param>
        /// <param name="i_cropBoxArea">切り抜き領域</param>
        /// <param name="i_stickyNoteRects">付箋注釈の矩形リスト</param>
        /// <param name="o_includeStickyNoteAnnotationsRect">付箋注釈を含んだアノテーションの範囲</param>
        /// <param name="o_movableCropBoxArea">移動可能な切り抜き領域</param>
        private static void calculateStickyNoteAnnotationMovableArea(Rect i_annotationsRect, Rect i_cropBoxArea, IList<Rect> i_stickyNoteRects, out Rect o_includeStickyNoteAnnotationsRect, out Rect o_movableCropBoxArea) {

            // Both outputs must be assigned because they are out parameters. They are overwritten
            // further down.
            o_includeStickyNoteAnnotationsRect = Rect.Empty;
            o_movableCropBoxArea = Rect.Empty;

            //アノテーション情報より、手前、上、下、奥の移動オフセットを求める
            double t_nearOffsetX = double.MinValue;
            // The four values are the allowed shifts of the whole selection. Near and up are the
            // lowest X and Y offsets, and far and bottom are the highest ones. MinValue and
            // MaxValue leave a direction unbounded until a rectangle limits it, which is the case
            // when there are no ordinary annotations.
            double t_upOffsetY = double.MinValue;
            double t_farOffsetX = double.MaxValue;
            double t_bottomOffsetY = double.MaxValue;



            //アノテーションの存在がなければ付箋オフセットのみを利用して移動可能範囲を求める。
            if (!i_annotationsRect.IsEmpty) {
                //切り抜き領域とアノテーション矩形のオフセット量を算出したいので、切り抜き領域とアノテーション矩形の先頭頂点の差分を取り
                //切り抜き領域の終わりの頂点の間の差分をとる
                Vector t_offsetFromTopLeft = i_cropBoxArea.TopLeft - i_annotationsRect.TopLeft;
                // Example: with a crop box of (0,0) size 600x800 and annotations at (100,100) size
                // 200x100, near is -100, up is -100, far is 300 and bottom is 600. These are the
                // shifts that keep the annotations inside the page.
                t_nearOffsetX = t_offsetFromTopLeft.X;
                t_upOffsetY = t_offsetFromTopLeft.Y;

                Vector t_offsetFromBottomRight = i_cropBoxArea.BottomRight - i_annotationsRect.BottomRight;
                t_farOffsetX = t_offsetFromBottomRight.X;
                t_bottomOffsetY = t_offsetFromBottomRight.Y;
            }

            //切り抜き領域と付箋リストの領域矩形から、オフセット量を算出する
            foreach (Rect t_rect in i_stickyNoteRects) {
                //付箋注釈の手前オフセットは領域先頭とアノテーションの最後尾、上オフセットは領域先頭と付箋の最後尾
                {

                    // A sticky note only has to keep touching the page, so its bottom-right corner
                    // may travel as far as the crop's top-left corner. Math.Max keeps the tighter
                    // bound. A note at (400,50) size 20x20 gives (-420,-70), so up tightens to -70
                    // and near stays -100.
                    Vector t_offsetFromTopLeft = i_cropBoxArea.TopLeft - t_rect.BottomRight;
                    t_nearOffsetX = Math.Max(t_nearOffsetX, t_offsetFromTopLeft.X);
                    t_upOffsetY = Math.Max(t_upOffsetY, t_offsetFromTopLeft.Y);
                }

                //付箋注釈の奥オフセットは領域最後尾と付箋の先頭、下オフセットは領域最後尾とアノテーションの先頭
                {
                    // In the same way, the note's top-left corner may travel as far as the crop's
                    // bottom-right corner. In the example that is (600-400, 800-50) = (200,750),
                    // so far tightens to 200 and bottom stays 600.
                    Vector t_offsetFromBottomRight = i_cropBoxArea.BottomRight - t_rect.TopLeft;
                    t_farOffsetX = Math.Min(t_farOffsetX, t_offsetFromBottomRight.X);
                    t_bottomOffsetY = Math.Min(t_bottomOffsetY, t_offsetFromBottomRight.Y);
                }
            }


            //実際に求められたオフセット量をもとに、移動後の付箋注釈を含めた全アノテーションの移動可能範囲を求める
            o_movableCropBoxArea = i_cropBoxArea;
            // Both results start from the inputs and only grow. The annotation rect is widened by
            // every unshifted note, so (100,100) size 200x100 plus the example note becomes
            // (100,50) size 320x150. Shifted by the extreme offsets, that rect still fits inside
            // the widened movable area.
            o_includeStickyNoteAnnotationsRect = i_annotationsRect;

            foreach (Rect t_rect in i_stickyNoteRects) {
                {
                    //手前、上方向に移動する優先度をあげたいので、手前、上に移動した畳み込むようにUnionしていく

                    Rect t_offsetStickyNoteRectRect = Rect.Offset(t_rect, t_nearOffsetX, t_upOffsetY);
                    // Each note is placed at both extreme shifts, and the area is widened to hold
                    // it. In the example the note lands at (300,-20) and at (600,650), so the area
                    // grows to (0,-20) size 620x820.
                    o_movableCropBoxArea.Union(t_offsetStickyNoteRectRect);

                    //手前、奥はアノテーションの縦方向取り得る値以下になる
                    Rect t_farOffsetStickyNoteRectRect = Rect.Offset(t_rect, t_farOffsetX, t_bottomOffsetY);
                    o_movableCropBoxArea.Union(t_farOffsetStickyNoteRectRect);

                    //付箋注釈はアノテーションの取り得る範囲に含む
                    o_includeStickyNoteAnnotationsRect.Union(t_rect);
                }
            }

        }

        /// <summary>
        /// 移動完了時コマンド(ドラッグ)の実行処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="io_args">イベント引数</param>
        private void dragMoveCompletedCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args) {
            // Read before the try block so the finally block can still test it, even when it is
            // null.
            CDtAbstractThumb t_currentThumb = io_args.Source as CDtAbstractThumb;
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationMoveExecutor.dragMoveCompletedCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // Drag completion always asks completeMove to keep the result selected.
                if (t_currentThumb != null) {
                    //移動終了処理
                    this.completeMove(true, t_currentThumb);
                }
            }
            finally {
                // Reset in finally so the gesture ends even if the commit throws. Until a start
                // handler stores a new area, moving commands are ignored.
                this.m_updateOperatingStateDelegate(DtOperatingType.None);
                this.m_movableAreaInfo = null;

                //縦スクロール可能制御
                if (!CDtWorkPaneAnnotationManager.IsTemporarySignatureAnnotation(t_currentThumb)) {
                    // Vertical scrolling stays off when the thumb belongs to a temporary signature
                    // annotation.
                    this.m_annotationStatusViewModel.Common.CanVerticallyScroll = true;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationMoveExecutor.dragMoveCompletedCmdExecuted");
            }
        }

        /// <summary>
        /// 移動取消時コマンド(ドラッグ)の実行処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="io_args">イベント引数</param>
        private void dragMoveCancelCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args) {
            CDtAbstractThumb t_currentThumb = io_args.Source as CDtAbstractThumb;
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationMoveExecutor.dragMoveCancelCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // Every selected annotation and group has CancelMove called on it. A source that
                // is not a thumb cancels nothing but still goes through the finally reset.
                if (t_currentThumb != null) {
                    //移動取消処理
                    foreach (CDtAbstractAnnotationViewModel t_viewModel in this.m_annotationStatusViewModel.Selection.GetSelectedAnnotations(false)) {
                        //移動開始状態を取り消す
                        t_viewModel.CancelMove();
                    }

                    foreach (CDtAnnotationGroupViewModel t_viewModel in this.m_annotationStatusViewModel.Selection.GetSelectedGroups(true)) {
                        //移動開始状態を取り消す
                        t_viewModel.CancelMove();

                        // Moving views are removed only for movable groups, which matches the only
                        // groups the moving handlers add them for.
                        if (t_viewModel.IsMovable) {
                            //移動中ビューを削除
                            this.m_removeAnnotationGroupMovingViewsDelegate.Invoke(t_viewModel);
                        }
                    }
                }
            }
            finally {
                this.m_updateOperatingStateDelegate(DtOperatingType.None);
                this.m_movableAreaInfo = null;

                //縦スクロール可能制御
                if (!CDtWorkPaneAnnotationManager.IsTemporarySignatureAnnotation(t_currentThumb)) {
                    this.m_annotationStatusViewModel.Common.CanVerticallyScroll = true;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationMoveExecutor.dragMoveCancelCmdExecuted");
            }
        }

        /// <summary>
        /// アノテーション移動中コマンド(ドラッグ)の実行処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="io_args">イベント引数</param>
        private void dragMovingCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationMoveExecutor.dragMovingCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                CDtAbstractThumb t_thumb = io_args.Source as CDtAbstractThumb;
                // Ignored unless a start handler has stored a movable area. After completion or
                // cancel the area is null again.
                if (t_thumb != null && this.m_movableAreaInfo != null) {
                    // The parameter carries the raw drag change that is fed to the movable area
                    // below.
                    CDtMoveChangeData t_moveData = io_args.Parameter as CDtMoveChangeData;

                    //変更量と移動可能領域から、実際の移動量を求める
                    CDtMoveChangeData t_adjustedData = this.m_movableAreaInfo.Move(t_moveData.HorizontalChange, t_moveData.VerticalChange);

                    // A null result from the movable area ends this step without moving any item.
                    if (t_adjustedData == null) {
                        return;
                    }

                    double t_horizontalChange = t_adjustedData.HorizontalChange;
                    double t_verticalChange = t_adjustedData.VerticalChange;

                    //移動処理
                    IList<CDtAbstractAnnotationViewModel> t_viewModels = this.m_annotationStatusViewModel.Selection.GetSelectedAnnotations(false);
                    IList<CDtAnnotationGroupViewModel> t_groupViewModels = this.m_annotationStatusViewModel.Selection.GetSelectedGroups(true);
                    // A lone text memo moves through its own overload. The third argument is true
                    // only when the source's runtime type is exactly CDtLineAnnotationThumb, so a
                    // thumb of a derived type gets false.
                    if (isTextMemoOnly(t_viewModels, t_groupViewModels)) {
                        //テキストメモのみ
                        //アノテーションと吹き出しが連動して動く場合と分離して動く場合とで場合分け
                        if (t_thumb.GetType().Equals(typeof(CDtLineAnnotationThumb))) {
                            (t_viewModels[0] as CDtTextMemoAnnotationViewModel).Move(t_horizontalChange, t_verticalChange, true);
                        } else {
                            (t_viewModels[0] as CDtTextMemoAnnotationViewModel).Move(t_horizontalChange, t_verticalChange, false);
                        }

                        // Only the single memo needs clearing here. In the other branch each
                        // annotation is cleared in the loop.
                        t_viewModels[0].IsUnSelectReserved = false;
                    }
                    else {
                        //移動
                        foreach (CDtAbstractAnnotationViewModel t_viewModel in t_viewModels) {
                            t_viewModel.Move(t_horizontalChange, t_verticalChange);
                            //移動が実行されたので、アノテーション非選択は無効化する
                            t_viewModel.IsUnSelectReserved = false;
                        }
                    }

                    foreach (CDtAnnotationGroupViewModel t_viewModel in t_groupViewModels) {
                        // The add delegate runs for a movable group whose IsMoving is false before
                        // this step's Move. Groups that are not movable are still given the Move
                        // call.
                        if (t_viewModel.IsMovable && !t_viewModel.IsMoving) {
                            //コントロールキー押下でなく、初回のグループ移動の場合は移動中ビューを追加
                            this.m_addAnnotationGroupMovingViewsDelegate(t_viewModel);
                        }

                        //移動
                        t_viewModel.Move(t_horizontalChange, t_verticalChange);

                        //移動が実行されたので、アノテーション非選択は無効化する
                        t_viewModel.IsUnSelectReserved = false;
                        // Besides clearing IsUnSelectReserved, the group also drops its selection
                        // reservation once a real move has happened.
                        t_viewModel.ClearSelectionReservation();
                    }
                }
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationMoveExecutor.dragMovingCmdExecuted");
            }
        }

        /// <summary>
        /// アノテーション移動開始時コマンド(キー押下)の実行処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="io_args">イベント引数</param>
        private void cursorKeyMoveStartedCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationMoveExecutor.cursorKeyMoveStartedCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                //サイズ変更中ではない場合は移動開始処理を開始する
                CDtAbstractThumb t_thumb = io_args.Source as CDtAbstractThumb;
                // Unlike the drag start, a resizing thumb is excluded. Ctrl does not mean
                // duplication here, and no text memo sizing is applied.
                if (t_thumb != null && !t_thumb.IsResizing && t_thumb.IsMovable) {
                    //アノテーションが選択されていない場合、選択状態にする
                    CDtAnnotationGroupThumb t_groupThumb = i_sender as CDtAnnotationGroupThumb;
                    CDtAnnotationGroupViewModel t_selectedGroupViewModel = null;
                    if (t_groupThumb != null) {
                        t_selectedGroupViewModel = this.m_annotationStatusViewModel.Selection.GetSelectedGroupViewModelFromID(t_groupThumb.ID);
                    }

                    // The same reduction of a group's child selection as in
                    // changeSelectionInnerGroupAnnotation, written out here.
                    if (t_selectedGroupViewModel != null && t_selectedGroupViewModel.IsChildSelected) {
                        //移動対象グループ内のアノテーションの非選択状態が存在している場合
                        //フォーカスを持つアノテーションを選択状態とし、他を非選択状態とする
                        foreach (uint t_id in t_selectedGroupViewModel.GetChildIDList()) {
                            if (this.m_annotationStatusViewModel.Selection.IsAnnotationSelected(t_id, false)) {
                                this.m_annotationStatusViewModel.Selection.UnSelectAnnotation(t_id);
                            }
                        }

                        //選択完了機能コール
                        this.m_annotationSelectionCompletedDelegate(DtChangeSelectedEventCallRequest.SynchronousForThumb, false, false, t_thumb.ID, null);
                    }
                    
                    //移動対象アノテーションを特定する
                    IList<CDtAbstractAnnotationViewModel> t_viewModels = this.m_annotationStatusViewModel.Selection.GetSelectedAnnotations(false);
                    Rect t_annotationArea = Rect.Empty;
                    List<Rect> t_permanentNoteRectList = new List<Rect>();
                    // The area is built only when none is stored. Later key starts before
                    // completion or cancel keep the existing area and do not call StartMove again.
                    if (this.m_movableAreaInfo == null) {
                        //初回移動の場合は、移動中の情報を設定し、移動可能領域を算出
                        foreach (CDtAbstractAnnotationViewModel t_viewModel in t_viewModels) {
                            if (t_viewModel.IsMovable) {
                                // Set per started item, so the state becomes CursorKeyMoving only
                                // when at least one movable item exists.
                                this.m_updateOperatingStateDelegate(DtOperatingType.CursorKeyMoving);
                                t_viewModel.StartMove();

                                Rect t_rect = t_viewModel.GetMovingViewRect();

                                if (t_viewModel.AnnotationType == AnnotationTypes.StickyNote || t_viewModel.AnnotationType == AnnotationTypes.Stamp) {
                                    //付箋注釈の場合は、可動範囲から特別に扱うためリストに追加
                                    t_permanentNoteRectList.Add(t_rect);
                                }
                                else {
                                    t_annotationArea.Union(t_rect);
                                }
                            }
                        }

                        foreach (CDtAnnotationGroupViewModel t_viewModel in this.m_annotationStatusViewModel.Selection.GetSelectedGroups(true)) {
                            if (t_viewModel.IsMovable) {
                                this.m_updateOperatingStateDelegate(DtOperatingType.CursorKeyMoving);
                                t_viewModel.StartMove();
                                foreach (CDtAbstractAnnotationDrawingInfo t_info in t_viewModel.GetChildDrawingInfoList()) {
                                    Rect t_rect = new Rect(t_info.X, t_info.Y, t_info.Width, t_info.Height);
                                    if (t_info.AnnotationType == AnnotationTypes.StickyNote || t_info.AnnotationType == AnnotationTypes.Stamp) {
                                        //付箋注釈の場合は、可動範囲から特別に扱うためリストに追加
                                        t_permanentNoteRectList.Add(t_rect);
                                    }
                                    else {
                                        t_annotationArea.Union(t_rect);
                                    }
                                }
                            }
                        }

                        // From here the computation matches startMoveAnnotations, including the
                        // sticky note offsets and the clip to the maximum display rectangle.
                        Rect t_cropBoxArea = new Rect(0, 0, this.m_annotationStatusViewModel.Common.OriginalPageWidth, this.m_annotationStatusViewModel.Common.OriginalPageHeight);

                        //アノテーションの範囲
                        Rect t_annotationRect = t_annotationArea;
                        //切り抜き領域
                        Rect t_stickyNoteMovableArea = t_cropBoxArea;

                        if (t_permanentNoteRectList.Count > 0) {
                            //付箋注釈が存在する場合移動できる範囲が変わるので以下方法で移動可能範囲を求める
                            //１．チェック対象のアノテーションの範囲とアノテーションを切り抜いた領域の中で、アノテーションが付箋注釈をよけて移動できる限界値を求める。
                            //２．移動可能領域の限界値を元にチェック対象のアノテーションを移動させた場合に、付箋注釈を含んだ処理後のアノテーション範囲、移動可能領域を求める。
                            calculateStickyNoteAnnotationMovableArea(t_annotationArea, t_cropBoxArea, t_permanentNoteRectList, out t_annotationRect, out t_stickyNoteMovableArea);

                            //XOR表示の制約上、付箋を移動した場合、付箋とキャプションを重ねて配置できなくなってしまった
                            //付箋とキャプションを無理やり重ねるための処理
                            Rect t_maxDisplayPageRect = this.getMaxDisplayPageRect();
                            if (!t_maxDisplayPageRect.Contains(t_stickyNoteMovableArea)) {
                                t_stickyNoteMovableArea.Intersect(t_maxDisplayPageRect);
                            }
                        }
                        // As in the drag start, the bounds are the union with the annotation rect,
                        // so they always contain it.
                        this.m_movableAreaInfo = new CDtMovableAreaInformation(t_annotationRect, Rect.Union(t_annotationRect, t_stickyNoteMovableArea));
                    }
                }
                //縦スクロール不可制御
                this.m_annotationStatusViewModel.Common.CanVerticallyScroll = false;
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationMoveExecutor.cursorKeyMoveStartedCmdExecuted");
            }
        }

        /// <summary>
        /// 移動を行ったときに、アノテーションを含む領域の制約をうけるが、それを超えて表示可能な領域
        /// </summary>
        /// <returns>移動を行ったときに、アノテーションを含む領域の制約をうけるが、それを超えて表示可能な領域</returns>
        private Rect getMaxDisplayPageRect() {
            // Uses the same arguments as the inline call in startMoveAnnotations: the zoom, the
            // unscaled page size, and the current page's sticky note image bounds and manuscript
            // bounds.
            return CDtAnnotationUIUtility.GetMaxDisplayPageRect(this.m_annotationStatusViewModel.Common.Zoom,
                                                                                     this.m_annotationStatusViewModel.Common.OriginalPageWidth,
                                                                                     this.m_annotationStatusViewModel.Common.OriginalPageHeight,
                                                                                     this.m_annotationStatusViewModel.Common.CurrentPage.StickyNotePageImageBounds,
                                                                                     this.m_annotationStatusViewModel.Common.CurrentPage.ManuscriptPageBounds);
        }

        /// <summary>
        /// アノテーション移動中コマンド(キー押下)の実行処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="io_args">イベント引数</param>
        private void cursorKeyMovingCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationMoveExecutor.cursorKeyMovingCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                //サイズ変更中ではない時はカーソルキー操作を行う
                CDtAbstractThumb t_thumb = io_args.Source as CDtAbstractThumb;
                // Does nothing while resizing or before a key start has stored a movable area.
                if (t_thumb != null && !t_thumb.IsResizing && this.m_movableAreaInfo != null) {
                    RoutedEventArgs t_keyEventArgs = io_args.Parameter as RoutedEventArgs;
                    // Only one axis changes per event. The first matching arrow key in the order
                    // right, left, up, down wins, and Y grows downward, so Ctrl+Up gives (0,-1).
                    // With no arrow key both values stay 0.
                    double t_horizontalChange = 0;
                    double t_verticalChange = 0;
                    //移動量
                    double t_changeValue = 5;

                    // The step is 5 by default and 1 with Ctrl held.
                    if (this.m_annotationStatusViewModel.UI.IsModifiersCtrl()) {
                        //Ctrlキー押下で微調整(1pix)
                        t_changeValue = 1;
                    }

                    //移動処理
                    if (this.m_annotationStatusViewModel.UI.IsKeyDownRight(t_keyEventArgs)) {
                        //右
                        t_horizontalChange = t_changeValue;
                    } else if (this.m_annotationStatusViewModel.UI.IsKeyDownLeft(t_keyEventArgs)) {
                        //左
                        t_horizontalChange = -t_changeValue;
                    } else if (this.m_annotationStatusViewModel.UI.IsKeyDownUp(t_keyEventArgs)) {
                        //上
                        t_verticalChange = -t_changeValue;
                    } else if (this.m_annotationStatusViewModel.UI.IsKeyDownDown(t_keyEventArgs)) {
                        //下
                        t_verticalChange = t_changeValue;
                    }

                    //移動処理
                    //無制限に移動できてしまうので移動可能範囲の制約(Move内部)を受けている
                    IList<CDtAbstractAnnotationViewModel> t_viewModels = this.m_annotationStatusViewModel.Selection.GetSelectedAnnotations(false);

                    // The step goes through the same movable area as dragging, so a step near an
                    // edge may come back smaller. A null result skips both the move and
                    // BringIntoView.
                    CDtMoveChangeData t_info = this.m_movableAreaInfo.Move(t_horizontalChange, t_verticalChange);
                    if (t_info == null) {
                        return;
                    }
                    t_horizontalChange = t_info.HorizontalChange;
                    t_verticalChange = t_info.VerticalChange;
                    // Unlike dragging, there is no lone text memo branch and IsUnSelectReserved is
                    // not cleared.
                    foreach (CDtAbstractAnnotationViewModel t_viewModel in t_viewModels) {
                        t_viewModel.Move(t_horizontalChange, t_verticalChange);
                    }

                    foreach (CDtAnnotationGroupViewModel t_viewModel in this.m_annotationStatusViewModel.Selection.GetSelectedGroups(true)) {
                        // Groups get the same first-step handling of their moving views as in
                        // dragging.
                        if (t_viewModel.IsMovable && !t_viewModel.IsMoving) {
                            //移動対象かつ初回のグループ移動の場合は移動中ビューを追加
                            this.m_addAnnotationGroupMovingViewsDelegate(t_viewModel);
                        }

                        //移動
                        t_viewModel.Move(t_horizontalChange, t_verticalChange);
                    }

                    //BringIntoView()を呼ぶことで移動後でも常にフォーカスを得ている中心座標が見える位置に行く
                    t_thumb.BringIntoView();
                }
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationMoveExecutor.cursorKeyMovingCmdExecuted");
            }
        }

        /// <summary>
        /// アノテーション移動完了時コマンド(キー押下)の実行処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="io_args">イベント引数</param>
        private void cursorKeyMoveCompletedCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args) {
            CDtAbstractThumb t_thumb = io_args.Source as CDtAbstractThumb;
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationMoveExecutor.cursorKeyMoveCompletedCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // Whether the result stays selected defaults to true. Only a parameter whose type
                // is exactly bool overrides it, and a false makes completeMove unselect everything
                // after the commit.
                bool t_canSelect = true;
                if (io_args.Parameter != null && io_args.Parameter.GetType().Equals(typeof(bool))) {
                    t_canSelect = (bool)io_args.Parameter;
                }

                // The commit runs only while the thumb reports IsMoving. Otherwise only the
                // finally cleanup runs.
                if (t_thumb != null && t_thumb.IsMoving) {
                    //処理後のアノテーションを選択可能か判定する
                    this.completeMove(t_canSelect, t_thumb);
                }
            }
            finally {
                this.m_updateOperatingStateDelegate(DtOperatingType.None);
                this.m_movableAreaInfo = null;

                //縦スクロール可能制御
                if (!CDtWorkPaneAnnotationManager.IsTemporarySignatureAnnotation(t_thumb)) {
                    this.m_annotationStatusViewModel.Common.CanVerticallyScroll = true;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationMoveExecutor.cursorKeyMoveCompletedCmdExecuted");
            }
        }

        /// <summary>
        /// アノテーション移動取消時コマンド(キー押下)の実行処理
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="io_args">イベント引数</param>
        private void cursorKeyMoveCancelCmdExecuted(object i_sender, ExecutedRoutedEventArgs io_args) {
            CDtAbstractThumb t_thumb = io_args.Source as CDtAbstractThumb;
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationMoveExecutor.cursorKeyMoveCancelCmdExecuted", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

                // Like the drag cancel, except that nothing is cancelled unless the thumb reports
                // IsMoving.
                if (t_thumb != null && t_thumb.IsMoving) {
                    foreach (CDtAbstractAnnotationViewModel t_viewModel in this.m_annotationStatusViewModel.Selection.GetSelectedAnnotations(false)) {
                        //移動開始状態を取り消す
                        t_viewModel.CancelMove();
                    }

                    foreach (CDtAnnotationGroupViewModel t_viewModel in this.m_annotationStatusViewModel.Selection.GetSelectedGroups(true)) {
                        //移動開始状態を取り消す
                        t_viewModel.CancelMove();

                        if (t_viewModel.IsMovable) {
                            //移動中ビューを削除
                            this.m_removeAnnotationGroupMovingViewsDelegate.Invoke(t_viewModel);
                        }
                    }
                }
            }
            finally {
                this.m_updateOperatingStateDelegate(DtOperatingType.None);
                this.m_movableAreaInfo = null;

                //縦スクロール可能制御
                if (!CDtWorkPaneAnnotationManager.IsTemporarySignatureAnnotation(t_thumb)) {
                    this.m_annotationStatusViewModel.Common.CanVerticallyScroll = true;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationMoveExecutor.cursorKeyMoveCancelCmdExecuted");
            }
        }

        /// <summary>
        /// アノテーション移動終了処理
        /// </summary>
        /// <param name="i_canSelect">処理後のアノテーションを選択状態にするか</param>
        /// <param name="i_focusedThumb">フォーカスを持っていたThumb情報</param>
        private void completeMove(bool i_canSelect, CDtAbstractThumb i_focusedThumb) {
            try {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationMoveExecutor.completeMove", "Argument1 = {0} : Argument2 = {1}", i_canSelect, i_focusedThumb);

                // Holds the first movable item's change. Its horizontal and vertical values become
                // the committed offset, and its IsDuplication chooses between move and duplicate.
                CDtMoveChangeData t_changeData = null;  //移動終了位置の変更量
                IList<CDtAbstractAnnotationViewModel> t_viewModels = new List<CDtAbstractAnnotationViewModel>();
                IList<CDtAnnotationGroupViewModel> t_groupViewModels = new List<CDtAnnotationGroupViewModel>();
                //テキストメモのみの操作の時に使用し、処理の共通化を行う

                bool t_isAnnotationBelongToGroup = false;
                // The selection is read with the same argument pair as at start, so these are the
                // items that StartMove was called on.
                IList<CDtAbstractAnnotationViewModel> t_annViewModels = this.m_annotationStatusViewModel.Selection.GetSelectedAnnotations(false);
                IList<CDtAnnotationGroupViewModel> t_groupViewModelList = this.m_annotationStatusViewModel.Selection.GetSelectedGroups(true);

                // t_canResizing gates the whole commit. It becomes false only for a moving lone
                // text memo whose move is not total when CanAllowResizing refuses it.
                bool t_canResizing = true;
                bool t_shouldOutsideWork = false;
                //吹き出しとしての処理が必要かどうか
                if (isTextMemoOnly(t_annViewModels, t_groupViewModelList)) {
                    //resize中のみを対象とするために、MoveCompletedコマンドではTotalMoveかどうかの情報を取得しない
                    bool? t_isTotalMove = isTotalMove(t_annViewModels.FirstOrDefault());
                    // Only an explicit false counts. A null result, meaning the item is not a
                    // moving text memo, takes the normal path.
                    if (t_isTotalMove == false) {
                        //移動中のみ
                        t_shouldOutsideWork = true;
                    }
                }

                //移動状態にあるアノテーションは移動状態を終了する
                if (t_shouldOutsideWork && t_annViewModels[0].IsMoving) {
                    t_canResizing = CDtAnnotationOperatingExecutorBase.CanAllowResizing(t_annViewModels[0]);

                    // After this cancel nothing below completes the move. t_changeData stays null,
                    // so no edit is issued and the selection is kept.
                    if (!t_canResizing) {
                        //リサイズ不可の場合は移動取消を行う
                        t_annViewModels[0].CancelMove();
                    }
                }

                if (t_canResizing) {
                    //移動状態のアノテーションを移動状態を終了させる
                    foreach (CDtAbstractAnnotationViewModel t_viewModel in t_annViewModels) {
                        // CompleteMove is called on every selected annotation before the movable
                        // check, but only movable ones are collected for the commit.
                        CDtMoveChangeData t_viewChange = t_viewModel.CompleteMove();
                        if (t_viewModel.IsMovable) {
                            t_viewModels.Add(t_viewModel);

                            // Only the first value is kept. The first movable annotation's change
                            // wins, and a group's change is used only when no annotation
                            // qualified.
                            if (t_changeData == null) {
                                //多重選択状態での移動終了処理は最初の結果を終了後の位置情報とする
                                t_changeData = t_viewChange;
                            }

                            if (!t_isAnnotationBelongToGroup) {
                                t_isAnnotationBelongToGroup = t_viewModel.BelongsToGroup;
                            }
                        }
                    }

                    foreach (CDtAnnotationGroupViewModel t_groupViewModel in t_groupViewModelList) {
                        // As with annotations, CompleteMove runs on every selected group, and only
                        // movable groups have their moving views removed and are committed.
                        CDtMoveChangeData t_viewChange = t_groupViewModel.CompleteMove();

                        if (t_groupViewModel.IsMovable) {
                            //グループ移動中ビューを削除
                            this.m_removeAnnotationGroupMovingViewsDelegate.Invoke(t_groupViewModel);

                            t_groupViewModels.Add(t_groupViewModel);

                            if (t_changeData == null) {
                                //多重選択状態での移動終了処理は最初の結果を終了後の位置情報とする
                                t_changeData = t_viewChange;
                            }
                        }
                    }
                }

                // When no movable item produced a change, nothing is committed and the selection
                // is not cleared.
                if (t_changeData != null) {
                    // This is the text memo path where only the body moved. It is committed as a
                    // resize rather than a move.
                    if (t_shouldOutsideWork) {
                        //コメントのみの場合

                        List<Point> t_currentRectPoints = null;

                        CDtTextBoxAnnotationThumb t_thumb = null;
                        Point t_beginPoint;
                        t_beginPoint = new Point();        //移動開始時のRectの左上
                        t_currentRectPoints = new List<Point>();
                        // The left-center, bottom-center and right-center handle positions
                        // describe the box after the move. Together with the left-top begin point
                        // they are sent as a resize from the right-center handle.
                        t_currentRectPoints.Add(t_annViewModels[0].GetResizePosition(DtResizeHandleType.LeftCenter));
                        t_currentRectPoints.Add(t_annViewModels[0].GetResizePosition(DtResizeHandleType.BottomCenter));
                        t_currentRectPoints.Add(t_annViewModels[0].GetResizePosition(DtResizeHandleType.RightCenter));
                        // An as-cast, so the branches below act for CDtTextBoxAnnotationThumb or a
                        // derived type. Any other focused thumb leaves this path without issuing
                        // an edit.
                        t_thumb = i_focusedThumb as CDtTextBoxAnnotationThumb;

                        if (!t_changeData.IsDuplication) {
                            //移動をフォーカスアノテーションの大きさを基準にResizePEAnnotationCommandコマンドを用いて処理する
                            if (t_thumb != null) {
                                //サイズ変更の情報
                                t_beginPoint = t_annViewModels[0].GetResizePosition(DtResizeHandleType.LeftTop);
                                this.m_annotationStatusViewModel.AnnotationEdit.ResizeAnnotation(t_annViewModels[0], DtResizeHandleType.RightCenter, t_beginPoint, t_currentRectPoints);
                            }
                        }
                        else {
                            //複製を通常のResizePEAnnotationを使って特別処理
                            if (t_thumb != null) {
                                t_beginPoint = t_annViewModels[0].GetResizePosition(DtResizeHandleType.LeftTop);
                                // A duplicate carries the same resize arguments as the resize
                                // call, together with true and the focused thumb's ID.
                                this.m_annotationStatusViewModel.AnnotationEdit.DuplicateAnnotation(t_viewModels, t_groupViewModels, DtResizeHandleType.RightCenter, t_beginPoint,
                                    t_currentRectPoints, true, i_focusedThumb.ID);
                            }
                        }
                    }
                    else {
                        if (!t_changeData.IsDuplication) {
                            //移動
                            this.m_updateOperatingStateDelegate(DtOperatingType.None);
                            // The operating state is reset before the edit call. The offset
                            // travels as a Point whose X and Y are the change's horizontal and
                            // vertical values.
                            this.m_annotationStatusViewModel.AnnotationEdit.MoveAnnotation(t_viewModels, t_groupViewModels,
                                new Point(t_changeData.HorizontalChange, t_changeData.VerticalChange), i_canSelect, i_focusedThumb.ID);
                        }
                        else {
                            //複製
                            this.m_annotationStatusViewModel.AnnotationEdit.DuplicateAnnotation(t_viewModels, t_groupViewModels,
                                new Point(t_changeData.HorizontalChange, t_changeData.VerticalChange), i_canSelect, i_focusedThumb.ID);
                        }
                    }

                    // Runs after the edit call only when the caller asked not to keep the result
                    // selected, for example a key completion that passed false.
                    if (!i_canSelect) {
                        this.m_annotationStatusViewModel.Selection.UnSelectAll(false);
                    }
                }
            }
            finally {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtAnnotationMoveExecutor.completeMove");
            }
        }

        /// <summary>
        /// テキストメモのみかどうか判定
        /// </summary>
        /// <param name="i_annotationList">アノテーションリスト</param>
        /// <param name="i_groupList">グループリスト</param>
        /// <returns>テキストメモのみかどうか</returns>
        private static bool isTextMemoOnly(IList<CDtAbstractAnnotationViewModel> i_annotationList, IList<CDtAnnotationGroupViewModel> i_groupList) {
            // True only for exactly one annotation, no groups, and that annotation being a text
            // memo. A null group list counts as zero groups, and a null annotation list gives
            // false.
            bool t_isTextMemoOnly = false;
            if (i_annotationList != null) {
                int totalCount = i_annotationList.Count;
                if (i_groupList != null) {
                    totalCount += i_groupList.Count;
                }

                if (i_annotationList.Count == 1 && totalCount == 1 && i_annotationList[0] is CDtTextMemoAnnotationViewModel) {
                    t_isTextMemoOnly = true;
                }
            }
            return t_isTextMemoOnly;
        }

        /// <summary>
        /// 指定したThumbに従って吹き出し以外を含むサイズに変更する
        /// </summary>
        /// <param name="i_thumb">Thumb</param>
        /// <param name="i_viewModel">全アノテーション</param>
        /// <returns>最終位置</returns>
        private static Rect getTextMemoRect(CDtAbstractThumb i_thumb, CDtAbstractAnnotationViewModel i_viewModel) {
            // Compares exact runtime types: only a CDtTextBoxAnnotationThumb itself selects
            // GetMovingViewRect(true), and every other thumb, including a derived type, uses the
            // ordinary rect. The thumb is dereferenced, so it must not be null.
            Rect t_rect = Rect.Empty;
            //Thumbの種類に応じてViewModelの範囲決定処理を変更する
            if (i_thumb.GetType().Equals(typeof(CDtTextBoxAnnotationThumb))) {
                //TextBoxを基準にしてアノテーション領域を決める
                t_rect = (i_viewModel as CDtTextMemoAnnotationViewModel).GetMovingViewRect(true);
            } else {
                //LineかCannotMovedを基準にしてアノテーション領域を決める
                t_rect = i_viewModel.GetMovingViewRect();
            }

            return t_rect;
        }

        /// <summary>
        /// Three-valued: null when the item is not a text memo, is not moving, or is null from
        /// FirstOrDefault, and otherwise the memo's IsTotalMove.
        /// </summary>
        private static bool? isTotalMove(CDtAbstractAnnotationViewModel i_viewModel) {
            bool? t_retVal = null;
            CDtTextMemoAnnotationViewModel t_viewModel = i_viewModel as CDtTextMemoAnnotationViewModel;
            if (t_viewModel != null && t_viewModel.IsMoving) {
                t_retVal = t_viewModel.IsTotalMove;
            }
            return t_retVal;
        }
        #endregion
        #endregion 
    }
}
