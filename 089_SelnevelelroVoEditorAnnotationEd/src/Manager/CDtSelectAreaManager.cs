/*
 * Keeps one editable selection shape, either a rectangle or a polygon, for the annotation editor.
 * It builds a WPF thumb for the shape, wires routed commands for mouse drag, arrow-key move and
 * handle resize, and reports the selection as bounds or geometry. AddRect or AddPolygon creates a
 * shape view model and its thumb, binds the move and resize commands, stores the view model in
 * m_selectedArea and adds the thumb to SelectAreaCollection. After that, every command handler
 * works on m_selectedArea. Moves are clamped by a CDtMovableAreaInformation that is built when a
 * move starts and dropped when it completes or is cancelled. The crop box used for moves and
 * resizes is the page rectangle at origin (0,0); it is built on first need and reset to empty
 * whenever a shape is added or the area is cleared. The file also defines event arguments for page
 * edit completion.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// 選択範囲マネージャクラス
    /// </summary>
    internal sealed class CDtSelectAreaManager
    {
        #region 定数
        /// <summary>
        /// 最小面積
        /// </summary>
        private const double MINIMUN_AREA_SIZE = 1D;
        #endregion

        #region フィールド
        /// <summary>
        /// 選択範囲
        /// </summary>
        private CDtAbstractShapeViewModel m_selectedArea;

        /// <summary>
        /// 現在のクロッピング領域
        /// </summary>
        private Rect m_currentCropBoxArea;

        /// <summary>
        /// 移動可能な領域情報
        /// </summary>
        private CDtMovableAreaInformation m_movableAreaInfo;

        /// <summary>
        /// ペインデータ
        /// </summary>
        private readonly CDtPaneData m_paneData;

        /// <summary>
        /// AnnotationStatusViewModel
        /// </summary>
        private CDtAnnotationStatusViewModel m_annotationStatusViewModel;
        #endregion

        #region プロパティ
        /// <summary>
        /// 選択範囲オブジェクトコレクション
        /// </summary>
        public ObservableCollection<FrameworkElement> SelectAreaCollection { get; private set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtSelectAreaManager(CDtAnnotationStatusViewModel i_annotationStatusViewModel, CDtPaneData i_paneData)
        {
            // The status view model supplies the page width and height for the crop box, and the
            // pane data is handed to each thumb's adorner. The collection is created here, so
            // SelectAreaCollection is never null after construction. The try/finally pairs the
            // start and end log entries even if an assignment throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                //選択範囲を保持するコレクションを生成
                SelectAreaCollection = new ObservableCollection<FrameworkElement>();
                m_annotationStatusViewModel = i_annotationStatusViewModel;
                m_paneData = i_paneData;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region // ToString メソッド
        /// <summary>
        /// ToString メソッド
        /// </summary>
        public override string ToString()
        {
            // Appending the collection object uses ObservableCollection's inherited ToString, so
            // the text holds the collection's type name, not its thumbs.
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append("SelectAreaCollection : ").Append(SelectAreaCollection);
            return stringBuilder.ToString();
        }
        #endregion

        #region 内部メソッド
        /// <summary>
        /// 選択領域に四角を追加
        /// </summary>
        /// <param name="i_addRect">追加領域</param>
        /// <returns>四角追加オブジェクト。追加できない場合はnull。</returns>
        internal CDtRectThumb AddRect(Rect i_addRect)
        {
            // Stays null on the empty-rectangle path, so callers get null when nothing was added.
            CDtRectThumb rectThumb = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_addRect);

                //空でなかったら（選択領域が存在した場合）
                if (!i_addRect.IsEmpty)
                {
                    CDtRectViewModel selectedArea;
                    // The view model is created with the SizeAll cursor for dragging the whole
                    // shape.
                    selectedArea = new CDtRectViewModel(i_addRect, Cursors.SizeAll);
                    // Width and height both get the same 1-unit minimum from MINIMUN_AREA_SIZE.
                    // Only rectangles receive this call; AddPolygon sets no minimum.
                    selectedArea.SetMinimumSize(MINIMUN_AREA_SIZE, MINIMUN_AREA_SIZE);

                    rectThumb = new CDtRectThumb();

                    // リサイズ可否
                    rectThumb.SetAdornerDataContext(m_paneData);

                    // The adorner's data context, the pane data, is set before the thumb's own
                    // DataContext. This keeps the resize handles' context separate from the shape
                    // view model that the thumb binds to.
                    rectThumb.DataContext = selectedArea;
                    // FindResource throws if the key is not found in the application resources.
                    // The 'as' cast gives a null style if the resource exists but is not a Style.
                    rectThumb.Style = Application.Current.FindResource("SelectRectAreaStyle") as Style;

                    // 移動
                    setMoveCommand(rectThumb);

                    // リサイズ
                    setResizeCommand(rectThumb);

                    // Replaces the previous selection view model. Thumbs already in
                    // SelectAreaCollection are not removed here, so m_selectedArea refers only to
                    // the most recently added shape.
                    m_selectedArea = selectedArea;

                    // The thumb is added to the collection before InitializeAdorner and
                    // BringIntoView run on it.
                    SelectAreaCollection.Add(rectThumb);

                    rectThumb.InitializeAdorner();
                    rectThumb.BringIntoView();
                }
                else
                {
                    //選択範囲をクリア
                    ClearArea();
                }
            }
            finally
            {
                //クロッピング領域を無しにする
                m_currentCropBoxArea = Rect.Empty;
                // This sits in the finally block, so the crop box is emptied on both branches and
                // even if an exception escapes. The next move or resize start then rebuilds it
                // from the current page size.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rectThumb);
            }
            // Returns null when i_addRect was empty and the selection was cleared instead.
            return rectThumb;
        }

        /// <summary>
        /// 選択領域に多角形を追加
        /// </summary>
        /// <param name="i_addPoints">追加領域</param>
        /// <returns>多角形追加オブジェクト。追加できない場合はnull。</returns>
        internal CDtPolygonThumb AddPolygon(System.Collections.Generic.IList<Point> i_addPoints)
        {
            // Stays null when the point list is null, which is the only case treated as "no
            // selection" here.
            CDtPolygonThumb polygonThumb = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_addPoints);

                //空でなかったら（選択領域が存在した場合）
                if (i_addPoints != null)
                {
                    CDtPolygonViewModel selectedArea;
                    // Like the rectangle, the polygon is created with the SizeAll cursor, but no
                    // minimum size is applied.
                    selectedArea = new CDtPolygonViewModel(i_addPoints, Cursors.SizeAll);

                    polygonThumb = new CDtPolygonThumb();

                    // リサイズ可否
                    polygonThumb.SetAdornerDataContext(m_paneData);

                    polygonThumb.DataContext = selectedArea;
                    // Polygons use their own style key. A missing key throws in the same way as in
                    // AddRect.
                    polygonThumb.Style = Application.Current.FindResource("SelectPolygonAreaStyle") as Style;

                    // 移動
                    setMoveCommand(polygonThumb);

                    // リサイズ
                    setResizeCommand(polygonThumb);

                    // As in AddRect, only the newest shape is tracked. Earlier thumbs stay in the
                    // collection until ClearArea runs.
                    m_selectedArea = selectedArea;

                    // The thumb is added before its adorner is initialized and scrolled into view,
                    // the same order as AddRect.
                    SelectAreaCollection.Add(polygonThumb);

                    polygonThumb.InitializeAdorner();
                    polygonThumb.BringIntoView();
                }
                else
                {
                    //選択範囲をクリア
                    ClearArea();
                }
            }
            finally
            {
                //クロッピング領域を無しにする
                m_currentCropBoxArea = Rect.Empty;
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", polygonThumb);
            }
            return polygonThumb;
        }

        /// <summary>
        /// 選択領域をクリアし再描
        /// </summary>
        internal void ClearArea()
        {
            // Resets the selection view model, the crop box and the thumb collection.
            // m_movableAreaInfo is left untouched because the move complete and move cancel
            // handlers discard it themselves.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                m_selectedArea = null;
                m_currentCropBoxArea = Rect.Empty;

                // Clearing the ObservableCollection raises a single Reset notification to bound
                // views.
                SelectAreaCollection.Clear();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// 選択領域情報を返却
        /// </summary>
        /// <returns>選択領域情報</returns>
        internal Rect GetSelectedArea()
        {
            // Rect.Empty is returned when nothing is selected, so callers can test IsEmpty instead
            // of checking for null.
            Rect selectedArea = Rect.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                if (m_selectedArea != null)
                {
                    // Bounds are copied from the view model's X, Y, Width and Height, giving a
                    // polygon its reported bounding values rather than its outline. The Rect
                    // constructor throws if Width or Height is negative.
                    selectedArea = new Rect(m_selectedArea.X, m_selectedArea.Y, m_selectedArea.Width, m_selectedArea.Height);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", selectedArea);
            }
            return selectedArea;
        }

        /// <summary>
        /// 選択領域情報を返却
        /// 返却するモデルはGeometryの実装クラス。
        /// </summary>
        /// <returns>選択領域情報</returns>
        internal Geometry GetSelectedGeometry()
        {
            // Returns null when there is no selection. Otherwise the view model builds the
            // Geometry, for example a polygon outline for AddPolygon shapes.
            Geometry selectedArea = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (m_selectedArea != null)
                {
                    selectedArea = m_selectedArea.GetGeometry();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", selectedArea);
            }
            return selectedArea;
        }

        /// <summary>
        /// 選択されているかどうか
        /// </summary>
        internal bool IsSelected()
        {
            // True after a successful AddRect or AddPolygon, and false after ClearArea or an add
            // with empty input.
            return m_selectedArea != null;
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// サムへ移動に関するコマンドを紐づける
        /// </summary>
        /// <param name="i_thumb">Thumb</param>
        private void setMoveCommand(CDtAbstractShapeThumb i_thumb)
        {
            // Each thumb gets new CommandBinding instances, but all of them point at the static
            // RoutedCommand objects, so every thumb raises the same commands and routes them to
            // this manager's handlers.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_thumb);

                // Move
                CommandBinding moveStartedCmdBinding = new CommandBinding(s_moveStartedCommand, moveStartedCmdExecuted);
                // Mouse drag start and cursor-key start share s_moveStartedCommand.
                // moveStartedCmdExecuted therefore builds the movable-area information that the
                // keyboard handler later needs.
                i_thumb.CommandBindings.Add(moveStartedCmdBinding);
                i_thumb.MoveStartedCommand = s_moveStartedCommand;
                i_thumb.CursorKeyMoveStartedCommand = s_moveStartedCommand;

                // Drag moves and key moves use different commands because the key handler builds
                // its own deltas from the pressed key, while the drag handler reads
                // CDtMoveChangeData from the command parameter.
                CommandBinding movingCmdBinding = new CommandBinding(s_movingCommand, dragMovingCmdExecuted);
                i_thumb.CommandBindings.Add(movingCmdBinding);
                i_thumb.MovingCommand = s_movingCommand;

                CommandBinding cursorKeyMovingCmdBinding = new CommandBinding(s_cursorKeyMovingCommand, cursorKeyMovingCmdExecuted);
                i_thumb.CommandBindings.Add(cursorKeyMovingCmdBinding);
                i_thumb.CursorKeyMovingCommand = s_cursorKeyMovingCommand;

                // Completion and cancellation are also shared between mouse and keyboard, so both
                // paths discard m_movableAreaInfo in the same handlers.
                CommandBinding moveCompletedCmdBinding = new CommandBinding(s_moveCompletedCommand, moveCompletedCmdExecuted);
                i_thumb.CommandBindings.Add(moveCompletedCmdBinding);
                i_thumb.MoveCompletedCommand = s_moveCompletedCommand;
                i_thumb.CursorKeyMoveCompletedCommand = s_moveCompletedCommand;

                CommandBinding moveCancelCmdBinding = new CommandBinding(s_moveCancelCommand, moveCancelCmdExecuted);
                i_thumb.CommandBindings.Add(moveCancelCmdBinding);
                i_thumb.MoveCancelCommand = s_moveCancelCommand;
                // After this, the thumb's InitializeMoveCommandBinding receives the static fix
                // command that FixSelectAreaCursorKeyMove later executes on the focused thumb.
                i_thumb.CursorKeyMoveCancelCommand = s_moveCancelCommand;

                //移動に必要なコマンドバインドを初期化
                i_thumb.InitializeMoveCommandBinding(s_cursorKeyMoveFixCommand);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// サムへリサイズに関するコマンドを紐づける
        /// </summary>
        /// <param name="i_thumb">Thumb</param>
        private void setResizeCommand(CDtAbstractShapeThumb i_thumb)
        {
            // Unlike the move bindings, these four bindings are not added to the thumb here. They
            // are passed to InitializeResizeCommandBinding, with null as its first argument, and
            // the thumb decides where they are attached.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_thumb);

                // Resize
                CommandBinding resizeStartedCmdBinding = new CommandBinding(s_resizeStartedCommand, resizeStartedCmdExecuted);
                CommandBinding resizingCmdBinding = new CommandBinding(s_resizingCommand, resizingCmdExecuted);
                CommandBinding resizeCompletedCmdBinding = new CommandBinding(s_resizeCompletedCommand, resizeCompletedCmdExecuted);
                CommandBinding resizeCancelCmdBinding = new CommandBinding(s_resizeCancelCommand, resizeCancelCmdExecuted);

                //アノテーション変形に必要なコマンドバインドを初期化
                i_thumb.InitializeResizeCommandBinding(null, resizeStartedCmdBinding,
                    resizingCmdBinding, resizeCompletedCmdBinding, resizeCancelCmdBinding);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択領域の移動開始
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="io_args">パラメータ</param>
        private void moveStartedCmdExecuted(
            object i_sender, ExecutedRoutedEventArgs io_args)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_args);

                // 選択領域がNullでなければ
                if (m_selectedArea != null)
                {
                    // A move still marked as running is completed first so that StartMove begins
                    // from a finished state. Then the crop box is built if it is empty, as the
                    // page rectangle at (0,0): a 595 by 842 page gives Rect(0,0,595,842). Last, a
                    // CDtMovableAreaInformation is created from the shape's moving view rect and
                    // that crop box. Later drag or key moves depend on this object existing.
                    if (m_selectedArea.IsMoving)
                    {
                        // 変形画像に対する変形サポートの移動終了
                        m_selectedArea.CompleteMove();
                    }

                    // 選択領域の移動開始
                    m_selectedArea.StartMove();

                    // クロッピング領域が空だったら
                    if (m_currentCropBoxArea.IsEmpty)
                    {
                        // 現在のクロッピング領域を更新
                        updateCurrentCropBoxArea();
                    }

                    // 移動可能領域情報を生成
                    m_movableAreaInfo = new CDtMovableAreaInformation(
                        m_selectedArea.GetMovingViewRect(), m_currentCropBoxArea);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択領域の移動
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="io_args">パラメータ</param>
        private void dragMovingCmdExecuted(
            object i_sender, ExecutedRoutedEventArgs io_args)
        {
            // Expects moveStartedCmdExecuted to have run first so that m_movableAreaInfo exists.
            // The raw drag deltas from CDtMoveChangeData pass through the movable-area
            // information, and only its adjusted deltas reach the shape.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_args);

                // 選択領域がNullでなければ
                if (m_selectedArea != null)
                {
                    // 移動変化データを取得
                    CDtMoveChangeData srcData = io_args.Parameter as CDtMoveChangeData;

                    // 移動可能領域情報で移動
                    CDtMoveChangeData adjustData = m_movableAreaInfo.Move(
                        srcData.HorizontalChange, srcData.VerticalChange);

                    // 移動変化量が0でないならば、移動する
                    if (adjustData == null)
                    {
                        // A null result from the movable-area information means no movement should
                        // be applied. The early return skips Move, and the finally block still
                        // writes the end log.
                        return;
                    }

                    // 選択領域を移動する
                    m_selectedArea.Move(adjustData.HorizontalChange, adjustData.VerticalChange, true);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択領域の移動終了
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="io_args">パラメータ</param>
        private void moveCompletedCmdExecuted(
            object i_sender, ExecutedRoutedEventArgs io_args)
        {
            // IsMoving is read before CompleteMove, so the choice to scroll the sender into view
            // uses the state at the time the command arrived. The finally block discards the
            // movable-area information whether or not a selection exists, so the next move must
            // start again with the start command.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_args);

                // 選択領域がNull以外
                if (m_selectedArea != null)
                {
                    // 変形画像が移動中か
                    bool isMoving = m_selectedArea.IsMoving;

                    // 選択領域の移動完了
                    m_selectedArea.CompleteMove();

                    // 移動中だったら
                    if (isMoving)
                    {
                        // 表示領域に選択領域を表示
                        FrameworkElement senderElement = i_sender as FrameworkElement;
                        // Only senders that are FrameworkElements can be scrolled into view; any
                        // other sender is skipped.
                        if (senderElement != null)
                        {
                            senderElement.BringIntoView();
                        }
                    }
                }
            }
            finally
            {
                // 移動可能領域情報を破棄
                m_movableAreaInfo = null;

                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択領域の移動キャンセル
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="io_args">パラメータ</param>
        private void moveCancelCmdExecuted(
            object i_sender, ExecutedRoutedEventArgs io_args)
        {
            // Cancelling lets the view model restore its pre-move state. As with completion,
            // m_movableAreaInfo is discarded in the finally block.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_args);

                // 選択領域がNull以外
                if (m_selectedArea != null)
                {
                    // 選択領域の移動キャンセル
                    m_selectedArea.CancelMove();
                }
            }
            finally
            {
                // 移動可能領域情報を破棄
                m_movableAreaInfo = null;

                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択領域のキーボードによる移動
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="io_args">パラメータ</param>
        private void cursorKeyMovingCmdExecuted(
            object i_sender, ExecutedRoutedEventArgs io_args)
        {
            // Runs only when the routed source is a thumb and a selection exists. It uses
            // m_movableAreaInfo, which the shared move-start command created.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_args);

                // コマンドの送信元がサムでかつ、選択領域がNullでないならば
                CDtAbstractThumb senderThumb = io_args.Source as CDtAbstractThumb;
                // Both conditions are required: the thumb is needed for BringIntoView, and the
                // selection is needed for Move.
                if (senderThumb != null && m_selectedArea != null)
                {
                    // キープレス結果
                    KeyEventArgs e = io_args.Parameter as KeyEventArgs;

                    // Each key press moves 5 units by default, or 1 unit while either Ctrl key is
                    // down. For example, Right gives (+5, 0), and Ctrl+Up gives (0, -1).
                    double horizontalChange = 0;
                    double verticalChange = 0;
                    double changeValue = 5D;

                    // CTRLキーが押されているかどうか
                    bool isLeftCtrlKey = Keyboard.IsKeyDown(Key.LeftCtrl);
                    bool isRightCtrlKey = Keyboard.IsKeyDown(Key.RightCtrl);

                    // CTRLキーかどうか
                    if (isLeftCtrlKey || isRightCtrlKey)
                    {
                        // 変更値を通常の1/5にする
                        changeValue = 1D;
                    }

                    // Only the first matching arrow key applies, so a press never moves on both
                    // axes. Any other key leaves both deltas at 0, and that zero change is still
                    // passed to the movable-area information.
                    if (e.Key == Key.Right)
                    {
                        horizontalChange = changeValue;
                    }
                    else if (e.Key == Key.Left)
                    {
                        horizontalChange = -changeValue;
                    }
                    else if (e.Key == Key.Up)
                    {
                        verticalChange = -changeValue;
                    }
                    else if (e.Key == Key.Down)
                    {
                        verticalChange = changeValue;
                    }

                    // 移動可能領域情報で移動する
                    CDtMoveChangeData adjustMoveChangeData = m_movableAreaInfo.Move(
                        horizontalChange, verticalChange);

                    // 選択領域を移動
                    if (adjustMoveChangeData != null)
                    {
                        // Only the adjusted deltas are applied. The third argument is false here
                        // and true on the drag path.
                        m_selectedArea.Move(adjustMoveChangeData.HorizontalChange,
                            adjustMoveChangeData.VerticalChange, false);
                    }

                    // 表示領域に、選択領域を表示
                    senderThumb.BringIntoView();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// サポートの変形開始時
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="io_args">パラメータ</param>
        private void resizeStartedCmdExecuted(
            object i_sender, ExecutedRoutedEventArgs io_args)
        {
            // The resize command is raised by the adorner, not the thumb, so the thumb is reached
            // through AdornedElement.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_args);

                // The cast result is used without a null check on the next line.
                CDtAbstractAdorner senderAdorner = io_args.Source as CDtAbstractAdorner;

                // The whole body runs only when the adorned element is a shape thumb that is not
                // moving and a selection exists. Resizing therefore cannot start in the middle of
                // a move.
                CDtAbstractShapeThumb senderThumb = senderAdorner.AdornedElement as CDtAbstractShapeThumb;

                // コマンドの送信元が有効なサムでかつ、移動中でない
                // 選択領域情報がNullではない
                if (senderThumb != null && !senderThumb.IsMoving && m_selectedArea != null)
                {
                    //フォーカスをモデルに移す
                    senderThumb.Focus();

                    // クロッピング領域が空だったら
                    if (m_currentCropBoxArea.IsEmpty)
                    {
                        // 現在のクロッピング領域を更新
                        updateCurrentCropBoxArea();
                    }

                    // 選択領域のリサイズ開始
                    m_selectedArea.StartResize(m_currentCropBoxArea);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択領域のサポートの変形中
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="io_args">パラメータ</param>
        private void resizingCmdExecuted(
            object i_sender, ExecutedRoutedEventArgs io_args)
        {
            // Each resize step passes the handle deltas, handle type, handle ID and Shift state to
            // the view model.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_args);

                // A parameter of any other type becomes null, and the step is ignored.
                CDtResizingCommandData commandData = io_args.Parameter as CDtResizingCommandData;

                // コマンドデータがNullではなく
                // 選択領域情報がNullではない
                // 選択領域が移動中でない
                if (commandData != null && m_selectedArea != null && !m_selectedArea.IsMoving)
                {
                    // 選択領域の変形
                    m_selectedArea.Resize(commandData.HorizontalChange, commandData.VerticalChange,
                        commandData.HandleType, commandData.HandleID, commandData.IsShiftKeyDown);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択領域のサポートの変形終了時
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="io_args">パラメータ</param>
        private void resizeCompletedCmdExecuted(
            object i_sender, ExecutedRoutedEventArgs io_args)
        {
            // Runs only while the view model reports IsResizing. A completion without a matching
            // start, for example one that resizeStartedCmdExecuted rejected during a move, does
            // nothing.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_args);

                // 選択領域情報がNullではない
                // 選択領域の変形中である
                if (m_selectedArea != null && m_selectedArea.IsResizing)
                {
                    // 選択領域の変形終了
                    m_selectedArea.CompleteResize();

                    // 送信元が表示領域にフォーカスをあてる
                    FrameworkElement senderElement = i_sender as FrameworkElement;
                    // Only FrameworkElement senders are scrolled into view after a resize
                    // finishes.
                    if (senderElement != null)
                    {
                        senderElement.BringIntoView();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択領域のサポートの変形キャンセル
        /// </summary>
        /// <param name="i_sender">送信者</param>
        /// <param name="io_args">パラメータ</param>
        private void resizeCancelCmdExecuted(
            object i_sender, ExecutedRoutedEventArgs io_args)
        {
            // Cancel is passed on whenever a selection exists. Unlike completion, IsResizing is
            // not checked first.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_args);

                // 選択領域情報がNullではない
                if (m_selectedArea != null)
                {
                    // 選択領域の変形キャンセル
                    m_selectedArea.CancelResize();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 選択領域キーボード移動固定化コマンド実行
        /// </summary>
        internal void FixSelectAreaCursorKeyMove()
        {
            // Acts only when a selection exists and the window's focused element is a shape thumb.
            // The fix command is then executed with that thumb as its target.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // 選択領域がNullでなければ
                if (m_selectedArea != null)
                {
                    // The focus scope searched is the window that CDtUIUtility returns for the
                    // current thread.
                    IInputElement focusedElement = FocusManager.GetFocusedElement(CDtUIUtility.GetCurrentThreadWindow());
                    if (focusedElement is CDtAbstractShapeThumb && s_cursorKeyMoveFixCommand != null)
                    {
                        // Executing the RoutedCommand with focusedElement as the target routes it
                        // to the binding the thumb set up in InitializeMoveCommandBinding.
                        s_cursorKeyMoveFixCommand.Execute(null, focusedElement);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 現在のクロッピング領域を更新
        /// </summary>
        private void updateCurrentCropBoxArea()
        {
            // Paperサイズでクロッピング領域を作る
            Rect cropBoxArea = new Rect(new Size(m_annotationStatusViewModel.Common.OriginalPageWidth,
                    m_annotationStatusViewModel.Common.OriginalPageHeight));

            // 現在のクロッピング領域を更新
            m_currentCropBoxArea = cropBoxArea;
        }
        #endregion

        #region フィールド
        /// <summary>
        /// 移動開始コマンド
        /// </summary>
        private static RoutedCommand s_moveStartedCommand = new RoutedCommand();

        /// <summary>
        /// 移動中コマンド
        /// </summary>
        private static RoutedCommand s_movingCommand = new RoutedCommand();

        /// <summary>
        /// 移動終了コマンド
        /// </summary>
        private static RoutedCommand s_moveCompletedCommand = new RoutedCommand();

        /// <summary>
        /// 移動キャンセルコマンド
        /// </summary>
        private static RoutedCommand s_moveCancelCommand = new RoutedCommand();

        /// <summary>
        /// キーボード移動コマンド
        /// </summary>
        private static RoutedCommand s_cursorKeyMovingCommand = new RoutedCommand();

        /// <summary>
        /// 選択領域キーボード移動固定化コマンド
        /// </summary>
        private static RoutedCommand s_cursorKeyMoveFixCommand = new RoutedCommand();

        /// <summary>
        /// 変形開始コマンド
        /// </summary>
        private static RoutedCommand s_resizeStartedCommand = new RoutedCommand();

        /// <summary>
        /// 変形中コマンド
        /// </summary>
        private static RoutedCommand s_resizingCommand = new RoutedCommand();

        /// <summary>
        /// 変形終了コマンド
        /// </summary>
        private static RoutedCommand s_resizeCompletedCommand = new RoutedCommand();

        /// <summary>
        /// 変形キャンセルコマンド
        /// </summary>
        private static RoutedCommand s_resizeCancelCommand = new RoutedCommand();
        #endregion
    }

    #region 内部クラス
    /// <summary>
    /// ページ編集完了イベント引数クラス
    /// </summary>
    internal class CDtSourceUpdateCompletedEventArgs : EventArgs
    {
        #region プロパティ
        /// <summary>
        /// ページの配列インデックス値
        /// </summary>
        internal int PageIndex { get; private set; }

        /// <summary>
        /// アノテーションかどうか
        /// </summary>
        internal bool IsAnnotation { get; private set; }

        /// <summary>
        /// 個別編集端末かどうか
        /// </summary>
        internal bool IsIndividually { get; private set; }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// プライベートデフォルトコンストラクタ
        /// </summary>
        private CDtSourceUpdateCompletedEventArgs()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pageIndex">インデックス</param>
        /// <param name="i_isAnnotation">アノテーションかどうか</param>
        /// <param name="i_isIndividually">個別編集端末かどうか</param>
        internal CDtSourceUpdateCompletedEventArgs(int i_pageIndex, bool i_isAnnotation, bool i_isIndividually)
        {
            // The parameterless constructor is private, so every instance is created through this
            // constructor with all three values. The properties have private setters, so they
            // cannot change after construction.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtSourceUpdateCompletedEventArgs", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_isAnnotation, i_isIndividually);
                // PageIndex is stored exactly as given; the constructor does no range check.
                PageIndex = i_pageIndex;
                IsAnnotation = i_isAnnotation;
                IsIndividually = i_isIndividually;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtSourceUpdateCompletedEventArgs");
            }
        }
        #endregion

        #region // ToString メソッド
        /// <summary>
        /// ToString メソッド
        /// </summary>
        public override string ToString()
        {
            // The base ToString gives the type name, which starts the text before the three
            // property values.
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append("Base : ").Append(base.ToString());
            stringBuilder.Append(", PageIndex : ").Append(PageIndex);
            stringBuilder.Append(", IsAnnotation : ").Append(IsAnnotation);
            stringBuilder.Append(", IsIndividually : ").Append(IsIndividually);
            return stringBuilder.ToString();
        }
        #endregion

    }
    #endregion

}
