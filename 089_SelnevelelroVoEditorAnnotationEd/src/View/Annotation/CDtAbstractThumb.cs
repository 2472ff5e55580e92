/*
 * Defines the abstract base for annotation thumbs. It keeps their editing state in dependency
 * properties and turns mouse drags and arrow-key presses into routed commands. A drag goes
 * Thumb.DragStarted, then DragDelta for each move, then DragCompleted, and these run
 * MoveStartedCommand, MovingCommand, and either MoveCompletedCommand or MoveCancelCommand. The
 * cancel branch is taken only when the private cancel flag was set before CancelDrag. Arrow keys
 * follow their own path: PreviewKeyDown runs CursorKeyMoveStartedCommand and
 * CursorKeyMovingCommand, and PreviewKeyUp or the fix command runs CursorKeyMoveCompletedCommand.
 * The command properties and the IsMoving state are written by outside code. A derived class
 * supplies the adorner, and InitializeAdorner attaches it once the thumb is in a visual tree;
 * IsMovable and IsResizable changes then push a fresh edit-limit state to that adorner.
 */
#region using directives
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;

#endregion using directives

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    ///  基底クラス(Thumbをベースとしています)
    /// </summary>
    internal abstract class CDtAbstractThumb : Thumb
    {
        /// <summary>ロガー</summary>
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        /// <summary>
        /// IDプロパティ
        /// </summary>
        internal static readonly DependencyProperty IDProperty =
            DependencyProperty.Register("ID", typeof(UInt32), typeof(CDtAbstractThumb),
                                        new FrameworkPropertyMetadata((UInt32)0,
                                                                      FrameworkPropertyMetadataOptions.
                                                                          SubPropertiesDoNotAffectRender));

        /// <summary>
        ///  ZIndexプロパティ
        /// </summary>
        internal static readonly DependencyProperty ZIndexProperty =
            DependencyProperty.Register("ZIndex", typeof(Int32), typeof(CDtAbstractThumb),
                                        new FrameworkPropertyMetadata(default(Int32),
                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        ///  IsDuplicatingプロパティ
        /// </summary>
        internal static readonly DependencyProperty IsDuplicatingProperty =
            DependencyProperty.Register("IsDuplicating", typeof(Boolean), typeof(CDtAbstractThumb),
                                        new FrameworkPropertyMetadata(default(Boolean),
                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        ///  IsMovingプロパティ
        /// </summary>
        internal static readonly DependencyProperty IsMovingProperty =
            DependencyProperty.Register("IsMoving", typeof(Boolean), typeof(CDtAbstractThumb),
                                        new FrameworkPropertyMetadata(default(Boolean),
                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        ///  IResizingsプロパティ
        /// </summary>
        internal static readonly DependencyProperty IsResizingProperty =
            DependencyProperty.Register("IsResizing", typeof(Boolean), typeof(CDtAbstractThumb),
                                        new FrameworkPropertyMetadata(default(Boolean),
                                                                      FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        ///  IsMovablesプロパティ
        /// </summary>
        internal static readonly DependencyProperty IsMovableProperty =
            DependencyProperty.Register("IsMovable", typeof(Boolean), typeof(CDtAbstractThumb),
                                        new FrameworkPropertyMetadata(default(Boolean),
                                                                      FrameworkPropertyMetadataOptions.
                                                                          SubPropertiesDoNotAffectRender,
                                                                      isMovablePropertyChangedCallback));

        /// <summary>
        ///  IsResizablesプロパティ
        /// </summary>
        internal static readonly DependencyProperty IsResizableProperty =
            DependencyProperty.Register("IsResizable", typeof(Boolean), typeof(CDtAbstractThumb),
                                        new FrameworkPropertyMetadata(default(Boolean),
                                                                      FrameworkPropertyMetadataOptions.
                                                                          SubPropertiesDoNotAffectRender,
                                                                      isResizablePropertyChangedCallback));
        /// <summary>
        /// 選択解除しなかった後の移動か
        /// </summary>
        internal static readonly DependencyProperty IsUnSelectReservedProperty =
            DependencyProperty.Register("IsUnSelectReserved", typeof(Boolean), typeof(CDtAbstractThumb),
                                        new FrameworkPropertyMetadata(default(Boolean),
                                                                      FrameworkPropertyMetadataOptions.
                                                                          SubPropertiesDoNotAffectRender));

        /// <summary>
        /// 選択された時に表示されるアンカーの可視設定
        /// </summary>
        internal static readonly DependencyProperty AdornerVisibilityProperty =
            DependencyProperty.Register("AdornerVisibility", typeof(Visibility), typeof(CDtAbstractThumb),
                                        new FrameworkPropertyMetadata(Visibility.Visible,
                                                                      FrameworkPropertyMetadataOptions.
                                                                          SubPropertiesDoNotAffectRender));

        #region 選択時に表示のAdorner

        /// <summary>
        /// Adorner
        /// </summary>
        protected CDtAbstractAdorner m_adorner;

        #endregion 選択時に表示のAdorner

        /// <summary>
        /// ドラッグによる移動がキャンセルされたか
        /// </summary>
        private bool m_isMoveDraggingCanceled;

        #region コマンド定義

        // 移動
        #region マウスによる移動コマンド

        /// <summary>
        /// 移動準備コマンド
        /// </summary>
        internal RoutedCommand MovePreparingCommand { get; set; }

        /// <summary>
        /// 移動開始コマンド
        /// </summary>
        internal RoutedCommand MoveStartedCommand { get; set; }

        /// <summary>
        /// 移動中コマンド
        /// </summary>
        internal RoutedCommand MovingCommand { get; set; }

        /// <summary>
        /// 移動完了コマンド
        /// </summary>
        internal RoutedCommand MoveCompletedCommand { get; set; }

        /// <summary>
        /// 移動キャンセルコマンド
        /// </summary>
        internal RoutedCommand MoveCancelCommand { get; set; }

        #endregion マウスによる移動コマンド

        #region キー操作による移動コマンド

        /// <summary>
        /// キー操作による移動開始コマンド
        /// </summary>
        internal RoutedCommand CursorKeyMoveStartedCommand { get; set; }

        /// <summary>
        /// キー操作中による移動開始コマンド
        /// </summary>
        internal RoutedCommand CursorKeyMovingCommand { get; set; }

        /// <summary>
        /// キー操作による移動完了コマンド
        /// </summary>
        internal RoutedCommand CursorKeyMoveCompletedCommand { get; set; }

        /// <summary>
        /// キー操作による移動キャンセルコマンド
        /// </summary>
        internal RoutedCommand CursorKeyMoveCancelCommand { get; set; }

        #endregion キー操作による移動コマンド

        #endregion コマンド定義

        #region プロパティ定義

        /// <summary>
        /// IDプロパティ
        /// </summary>
        internal UInt32 ID
        {
            // The value defaults to 0 through the metadata above, so a thumb whose ID was never
            // set reads 0.
            get { return (UInt32) GetValue(IDProperty); }
            set { SetValue(IDProperty, value); }
        }

        /// <summary>
        ///  ZIndexプロパティ
        /// </summary>
        internal Int32 ZIndex
        {
            // The constructor binds Panel.ZIndex one-way to this property, so setting it changes
            // the thumb's stacking order inside its parent panel; writing Panel.ZIndex directly
            // does not flow back here.
            get { return (Int32) GetValue(ZIndexProperty); }
            set { SetValue(ZIndexProperty, value); }
        }

        /// <summary>
        ///  IsDuplicatingプロパティ
        /// </summary>
        internal Boolean IsDuplicating
        {
            // Read by DragDeltaEventHander and copied into each CDtMoveChangeData, so the moving
            // command can tell a duplicating drag from a plain move.
            get { return (Boolean) GetValue(IsDuplicatingProperty); }
            set { SetValue(IsDuplicatingProperty, value); }
        }

        /// <summary>
        ///  IsResizingプロパティ
        /// </summary>
        internal Boolean IsResizing
        {
            // Nothing in this class sets it; MeasureOverride reads it to decide whether a layout
            // failure should cancel a resize through the corner adorner.
            get { return (Boolean) GetValue(IsResizingProperty); }
            set { SetValue(IsResizingProperty, value); }
        }

        /// <summary>
        ///  IsMovingプロパティ
        /// </summary>
        internal Boolean IsMoving
        {
            // This class only reads the flag and never sets it, so the handlers behind the start
            // and cancel commands must keep it current; the key handlers use it to tell a first
            // arrow press from a continuing move.
            get { return (Boolean) GetValue(IsMovingProperty); }
            set { SetValue(IsMovingProperty, value); }
        }

        /// <summary>
        ///  IsMovablesプロパティ
        /// </summary>
        internal Boolean IsMovable
        {
            // Changing it runs isMovablePropertyChangedCallback, which recomputes the adorner's
            // edit-limit state. The key-down handler also needs it before it starts any arrow-key
            // move.
            get { return (Boolean) GetValue(IsMovableProperty); }
            set { SetValue(IsMovableProperty, value); }
        }

        /// <summary>
        ///  IsResizablesプロパティ
        /// </summary>
        internal Boolean IsResizable
        {
            // Changing it runs isResizablePropertyChangedCallback, which recomputes the adorner's
            // edit-limit state in the same way IsMovable does.
            get { return (Boolean) GetValue(IsResizableProperty); }
            set { SetValue(IsResizableProperty, value); }
        }

        /// <summary>
        /// 選択解除しなかった後の移動か
        /// </summary>
        internal Boolean IsUnSelectReserved
        {
            // DragDeltaEventHander clears it on every drag step, so a reservation set before a
            // drag does not survive an actual move.
            get { return (Boolean) GetValue(IsUnSelectReservedProperty); }
            set { SetValue(IsUnSelectReservedProperty, value); }
        }

        /// <summary>
        /// 選択された時に表示されるアンカーの可視設定
        /// </summary>
        internal Visibility AdornerVisibility
        {
            get { return (Visibility) GetValue(AdornerVisibilityProperty); }
            set { SetValue(AdornerVisibilityProperty, value); }
        }

        #endregion プロパティ定義

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtAbstractThumb()
        {
            // The logging of function start and end sits in try/finally, so the end entry is
            // written even if setup throws.
            try
            {
                s_logger.LogFunctionStart(
                                          GetType().Name + "." +
                                          MethodBase.GetCurrentMethod().Name);

                // Clearing the template removes the default Thumb visuals, so nothing comes from a
                // template unless something else supplies one.
                Template = null;
                // The thumb must be focusable to receive the key events wired below; without focus
                // the arrow-key and Escape handling never runs.
                Focusable = true;

                // Drag handlers come first, then preview and bubbling key handlers; the bubbling
                // ones only run when the preview handler left the event unhandled.
                DragDelta += DragDeltaEventHander;
                DragStarted += DragStartedEventHander;
                DragCompleted += dragCompletedEventHander;
                PreviewKeyDown += PreviewKeyDownEventHandler;
                PreviewKeyUp += previewKeyUpEventHandler;
                KeyDown += keyDownEventHandler;
                KeyUp += keyUpEventHandler;

                // With the source set to the thumb itself, the binding reads its own ZIndex
                // dependency property, and OneWay keeps Panel.ZIndex a mirror of it.
                Binding zIndexBinding = new Binding("ZIndex")
                                            {Source = this, Mode = BindingMode.OneWay};
                SetBinding(Panel.ZIndexProperty, zIndexBinding);
            }
            finally
            {
                s_logger.LogFunctionEnd(
                                        GetType().Name + "." +
                                        MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>ToString表記</returns>
        public override string ToString()
        {
            // The current culture is used for formatting, so numeric values may render differently
            // per locale; the result starts with the base Thumb's text, then the ten state values
            // in a fixed order.
            return string.Format(CultureInfo.CurrentCulture,
                                 "Base: {0} " +
                                 "ID: {1} " +
                                 "ZIndex: {2} " +
                                 "IsDuplicating: {3} " +
                                 "IsResizing: {4} " +
                                 "IsMoving: {5} " +
                                 "IsMovable: {6} " +
                                 "IsResizable: {7} " +
                                 "IsUnSelectReserved: {8} " +
                                 "AdornerVisibility: {9} ",
                                 base.ToString(),
                                 ID, ZIndex, IsDuplicating, IsResizing, IsMoving, IsMovable, IsResizable, IsUnSelectReserved, AdornerVisibility);
        }

        /// <summary>
        /// Adornerの初期化を行います
        /// </summary>
        internal virtual void InitializeAdorner()
        {
            try
            {
                s_logger.LogFunctionStart(
                                          GetType().Name + "." +
                                          MethodBase.GetCurrentMethod().Name);
                // The adorner layer is looked up from the nearest ancestor that provides one, so
                // the result is null while the thumb is not yet in such a tree.
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                if (layer == null)
                {
                    // Forcing a layout pass gives a freshly added element one more chance to be
                    // connected before the lookup is retried.
                    UpdateLayout();
                    layer = AdornerLayer.GetAdornerLayer(this);
                    if (layer == null)
                    {
                        // If no layer is found even after layout, the call fails with
                        // InvalidOperationException. Callers must add the thumb to the tree first,
                        // as the message says.
                        InvalidOperationException e = new InvalidOperationException("Treeに追加してから呼び出してください");
                        s_logger.LogError("{0}", e.Message);
                        throw e;
                    }
                }

                // Derived classes are expected to create m_adorner; if it is still null, the
                // method only validates the layer and attaches nothing.
                if (m_adorner != null)
                {
                    // The edit-limit state is set before the adorner is added, so its first render
                    // already reflects the current IsMovable and IsResizable values.
                    m_adorner.EditLimitState = GetEditLimitState();
                    layer.Add(m_adorner);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                                        GetType().Name + "." +
                                        MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 矢印キー移動コマンドの初期化を行います
        /// </summary>
        /// <param name="io_fixCommand">矢印キーによる移動確定のコマンド</param>
        internal virtual void InitializeMoveCommandBinding(RoutedCommand io_fixCommand)
        {
            try
            {
                s_logger.LogFunctionStart(
                                          GetType().Name + "." +
                                          MethodBase.GetCurrentMethod().Name, "Argument = {0}", io_fixCommand);

                // A null command is tolerated and simply leaves no binding, so arrow-key moves can
                // then only complete via PreviewKeyUp.
                if (io_fixCommand != null)
                {
                    // The binding lives in this thumb's CommandBindings, so the fix command only
                    // reaches CursorKeyMoveFixCmdExecuted when it is routed through or to this
                    // element.
                    CommandBinding cmdMove = new CommandBinding(
                        io_fixCommand, CursorKeyMoveFixCmdExecuted);
                    CommandBindings.Add(cmdMove);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                                        GetType().Name + "." +
                                        MethodBase.GetCurrentMethod().Name, "Result = {0}", io_fixCommand);
            }
        }

        /// <summary>
        ///  指定のオブジェクトをDataContextに格納します
        /// </summary>
        /// <param name="i_dataContext">DataContextに格納するオブジェクト</param>
        internal virtual void SetAdornerDataContext(object i_dataContext)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                                                   GetType().Name + "." +
                                                   MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_dataContext);
                // With no adorner the data context is silently dropped; call this after the
                // derived class has created m_adorner.
                if (m_adorner != null)
                {
                    m_adorner.DataContext = i_dataContext;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                                                 GetType().Name + "." +
                                                 MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// オブジェクトのRect構造体を返します。
        /// </summary>
        /// <returns>オブジェクトのRect構造体</returns>
        internal virtual Rect GetRect()
        {
            // Canvas.Left and Canvas.Top are read as attached values, so they are NaN unless set,
            // and Width and Height are NaN while sizing is automatic; such a Rect is not usable
            // for hit tests.
            return new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), Width, Height);
        }

        /// <summary>
        /// コントロールの推奨サイズを計測します
        /// </summary>
        /// <param name="constraint">利用可能サイズ</param>
        /// <returns>コントロールの推奨サイズ</returns>
        /// <remarks>
        ///  ドラッグ移動中にマージンが負の値になると、例外が発生します。<br/>
        ///  キーによる移動でも例外が発生することがあります<br/>
        ///  この例外発生時は移動・リサイズをキャンセルします。
        /// </remarks>
        protected override Size MeasureOverride(Size constraint)
        {
            // The result is seeded with the constraint, but every failure path rethrows, so the
            // seed is never actually returned after an exception.
            Size result = constraint;
            try
            {
                // Measuring can throw during a move, for example when a negative margin results,
                // and this catch cancels whatever operation is in progress before passing the
                // error on.
                result = base.MeasureOverride(constraint);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);

                // The move check comes first, so if both IsMoving and IsResizing were set, only
                // the move would be cancelled.
                if (IsMoving)
                {
                    // Mouse capture separates a mouse drag from an arrow-key move: a drag is ended
                    // through Thumb.CancelDrag, while a key move goes through its cancel command.
                    if (IsMouseCaptured)
                    {
                        // The flag must be set before CancelDrag, because CancelDrag leads to
                        // dragCompletedEventHander, which reads it to run MoveCancelCommand
                        // instead of MoveCompletedCommand.
                        m_isMoveDraggingCanceled = true;
                        CancelDrag();
                    }
                    else
                    {
                        // A missing key-cancel command means the key move is not cancelled here,
                        // and only the rethrow remains.
                        if (CursorKeyMoveCancelCommand != null)
                        {
                            CursorKeyMoveCancelCommand.Execute(null, this);
                        }
                    }
                }
                else if (IsResizing)
                {
                    // Only a corner adorner exposes a resize cancel command; any other adorner
                    // type leaves the resize running.
                    CDtCornerAdorner adorner = m_adorner as CDtCornerAdorner;
                    if ((adorner != null) &&
                        (adorner.ResizeCancelCommand != null))
                    {
                        // The command is executed with the adorner as target, because that is
                        // where its binding is expected to be.
                        adorner.ResizeCancelCommand.Execute(null, adorner);
                    }
                }
                // A bare throw keeps the original stack trace, so the layout system still sees the
                // measuring failure after cleanup.
                throw;
            }

            return result;
        }

        /// <summary>
        /// 注釈の編集可能状態を取得します。
        /// </summary>
        /// <returns>注釈の編集可能状態</returns>
        protected virtual DtAnnotationEditLimitState GetEditLimitState()
        {
            // IsResizable is decided first. A resizable thumb returns None whatever IsMovable is,
            // so resizable but not movable also gives None.
            DtAnnotationEditLimitState result = DtAnnotationEditLimitState.None;
            try
            {
                s_logger.LogLocalFunctionStart(
                                               GetType().Name + "." +
                                               MethodBase.GetCurrentMethod().Name);

                // Trace: IsResizable false and IsMovable true gives CannotResize; both false gives
                // CannotEdit; IsResizable true skips the block and stays None.
                if (!IsResizable)
                {
                    result = DtAnnotationEditLimitState.CannotResize;
                    if (!IsMovable)
                    {
                        result = DtAnnotationEditLimitState.CannotEdit;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                                             GetType().Name + "." +
                                             MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 矢印キーによる移動確定操作の実行
        /// </summary>
        /// <param name="i_sender">イベントの送信元</param>
        /// <param name="io_eventArgs">イベント引数</param>
        /// <remarks>
        /// <para>矢印キーによる移動確定操作を実行します。</para>
        /// <para>キー送信元がドラッグ中の場合はイベントを処理しません。</para>
        /// </remarks>
        protected virtual void CursorKeyMoveFixCmdExecuted(
            object i_sender, ExecutedRoutedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                                               GetType().Name + "." +
                                               MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_eventArgs);
                // The fix is ignored during a mouse drag or when no key move is in progress, so it
                // cannot complete a drag or start a completion out of nowhere.
                if (IsMoving && !IsMouseCaptured &&
                    CursorKeyMoveCompletedCommand != null)
                {
                    Boolean moved = true;
                    // Only a boxed Boolean parameter overrides the default. Null or any other type
                    // keeps moved true; for example, a parameter of false completes the move as
                    // not moved.
                    if (io_eventArgs.Parameter != null &&
                        io_eventArgs.Parameter.GetType().Equals(typeof(Boolean)))
                    {
                        moved = (Boolean)(io_eventArgs.Parameter);
                    }
                    // The same completion command is used by previewKeyUpEventHandler, which
                    // always passes true.
                    CursorKeyMoveCompletedCommand.Execute(moved, this);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                                             GetType().Name + "." +
                                             MethodBase.GetCurrentMethod().Name, "Result = {0}",
                                             io_eventArgs);
            }
        }

        /// <summary>
        /// キー入力前の処理を実行します
        /// </summary>
        /// <param name="i_sender">イベント送信元</param>
        /// <param name="io_eventArgs">イベント引き渡し</param>
        protected virtual void PreviewKeyDownEventHandler(object i_sender, KeyEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                                               GetType().Name + "." +
                                               MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_eventArgs);

                // ドラッグ中のキャンセル処理
                if (io_eventArgs.Key == Key.Escape && IsMoving)
                {

                    // Escape only cancels when IsMoving is already true. The cancel route mirrors
                    // MeasureOverride: CancelDrag for a captured mouse drag, the key-cancel
                    // command otherwise.
                    if (IsMouseCaptured)
                    {
                        // Setting the flag before CancelDrag makes the resulting DragCompleted run
                        // MoveCancelCommand rather than MoveCompletedCommand.
                        m_isMoveDraggingCanceled = true;
                        CancelDrag();

                        // Marking Escape handled keeps it from reaching other handlers after the
                        // drag was cancelled.
                        io_eventArgs.Handled = true;
                    }
                    else
                    {
                        // Without a key-cancel command, Escape is left unhandled and the key move
                        // continues.
                        if (CursorKeyMoveCancelCommand != null)
                        {
                            // The key event arguments are passed as the command parameter, whereas
                            // MeasureOverride passes null.
                            CursorKeyMoveCancelCommand.Execute(io_eventArgs, this);
                            io_eventArgs.Handled = true;
                        }
                    }
                }

                // キーによる移動の開始、および移動中の処理
                if (!IsMouseCaptured)
                {
                    // This check runs even after an Escape cancellation above, but Escape is not
                    // an arrow key, so the two branches never both act on one key press.
                    if (io_eventArgs.Key == Key.Down ||
                        io_eventArgs.Key == Key.Up ||
                        io_eventArgs.Key == Key.Left ||
                        io_eventArgs.Key == Key.Right)
                    {
                        // A non-movable thumb ignores arrow keys here, and because no command
                        // runs, the key stays unhandled at this stage; keyDownEventHandler still
                        // marks it handled.
                        if (IsMovable)
                        {
                            // On the first press, start and moving commands both run for the same
                            // key event, so the first press already moves the thumb one step; this
                            // relies on the start command setting IsMoving.
                            if (!IsMoving)
                            {
                                if (CursorKeyMoveStartedCommand != null)
                                {
                                    CursorKeyMoveStartedCommand.Execute(
                                        io_eventArgs, this);
                                }
                                if (CursorKeyMovingCommand != null)
                                {
                                    CursorKeyMovingCommand.Execute(
                                        io_eventArgs, this);
                                }
                            }
                            else
                            {
                                // Once moving, repeated key-down events from a held arrow key each
                                // run only the moving command.
                                if (CursorKeyMovingCommand != null)
                                {
                                    CursorKeyMovingCommand.Execute(
                                        io_eventArgs, this);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                                             MethodBase.GetCurrentMethod().DeclaringType.Name +
                                             "." + MethodBase.GetCurrentMethod().Name,
                                             "Result = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// 移動開始処理
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="io_eventArgs">イベント引数</param>
        protected virtual void DragStartedEventHander(object i_sender, DragStartedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                                               GetType().Name + "." +
                                               MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_eventArgs);
                // ドラッグキャンセル状態を初期化
                m_isMoveDraggingCanceled = false;

                // The cancel flag is cleared first, so a cancel left over from a previous drag
                // cannot turn this drag's completion into a cancel.
                if (MoveStartedCommand != null)
                {
                    MoveStartedCommand.Execute(io_eventArgs, this);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                                             GetType().Name + "." +
                                             MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// 移動中イベントハンドラ
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="io_eventArgs">イベント引数</param>
        protected virtual void DragDeltaEventHander(object i_sender, DragDeltaEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                                               GetType().Name + "." +
                                               MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_eventArgs);
                // Any real drag step drops the reservation, so a thumb that was dragged is not
                // treated like one that was only clicked.
                IsUnSelectReserved = false;
                if (MovingCommand != null)
                {
                    // Each DragDelta creates a new change object with the horizontal and vertical
                    // change from the drag event and the current IsDuplicating value. The moving
                    // command gets only this object and must look up the thumb itself.
                    CDtMoveChangeData changeData = new CDtMoveChangeData
                                                       {
                                                           HorizontalChange =
                                                               io_eventArgs.HorizontalChange,
                                                           VerticalChange =
                                                               io_eventArgs.VerticalChange,
                                                           IsDuplication = IsDuplicating,
                                                       };
                    MovingCommand.Execute(changeData, this);
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                                             GetType().Name + "." +
                                             MethodBase.GetCurrentMethod().Name, "Result = {0}", io_eventArgs);
            }
        }

        /// <summary>
        /// 移動終了処理
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="io_eventArgs">イベント引数</param>
        private void dragCompletedEventHander(object i_sender, DragCompletedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                                               GetType().Name + "." +
                                               MethodBase.GetCurrentMethod().Name,
                                               "Argument = {0}, {1}", i_sender, io_eventArgs);

                // The outcome depends on the private flag, not on DragCompletedEventArgs.Canceled,
                // so only cancellations from the Escape or MeasureOverride paths reach
                // MoveCancelCommand.
                if (m_isMoveDraggingCanceled)
                {
                    if (MoveCancelCommand != null)
                    {
                        MoveCancelCommand.Execute(io_eventArgs, this);
                    }
                }
                else
                {
                    if (MoveCompletedCommand != null)
                    {
                        MoveCompletedCommand.Execute(io_eventArgs, this);
                    }
                }
            }
            finally
            {
                // The flag is reset in finally, so even if a completion or cancel command throws,
                // the next drag starts clean.
                m_isMoveDraggingCanceled = false;
                s_logger.LogLocalFunctionEnd(
                                             GetType().Name + "." +
                                             MethodBase.GetCurrentMethod().Name,
                                             "Result = {0}", io_eventArgs);
            }
        }

        /// <summary>
        ///  キー上昇前の処理を実行します
        /// </summary>
        /// <param name="i_sender">イベント送信元</param>
        /// <param name="io_eventArgs">イベント引き渡し</param>
        private void previewKeyUpEventHandler(object i_sender, KeyEventArgs io_eventArgs)
        {
            // Releasing an arrow key ends a key move immediately, so each press-and-release
            // becomes one complete move operation.
            if (io_eventArgs.Key == Key.Down ||
                io_eventArgs.Key == Key.Up ||
                io_eventArgs.Key == Key.Left ||
                io_eventArgs.Key == Key.Right)
            {
                // IsMovable is checked again here, so if movability is switched off during a key
                // move, releasing the key does not complete it.
                if (IsMovable && IsMoving && !IsMouseCaptured &&
                    CursorKeyMoveCompletedCommand != null)
                {
                    // The completion is always reported as moved (true); only the fix command can
                    // pass false.
                    CursorKeyMoveCompletedCommand.Execute(true, this);
                }
            }
        }

        /// <summary>
        ///  キー下声の処理を実行します<br/>
        ///  ※ここの処理は矢印キー切り替え後の無関係な部品の移動防止の制御のため
        /// </summary>
        /// <param name="i_sender">イベント送信元</param>
        /// <param name="io_eventArgs">イベント引き渡し</param>
        private void keyDownEventHandler(object i_sender, KeyEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                                               GetType().Name + "." +
                                               MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_eventArgs);

                // This handler runs for arrow keys that reached the bubbling stage. Marking them
                // handled stops parent elements from reacting to the same key press.
                if (io_eventArgs.Key == Key.Down ||
                    io_eventArgs.Key == Key.Up ||
                    io_eventArgs.Key == Key.Left ||
                    io_eventArgs.Key == Key.Right)
                {
                    // Setting Handled does not affect the preview handlers, which have already run
                    // by this point.
                    io_eventArgs.Handled = true;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                                             MethodBase.GetCurrentMethod().DeclaringType.Name +
                                             "." + MethodBase.GetCurrentMethod().Name,
                                             "Result = {0}", io_eventArgs);
            }
        }

        /// <summary>
        ///  キー上昇の処理を実行します<br/>
        ///  ※ここの処理は矢印キー切り替え後の無関係な部品の移動防止の制御のため
        /// </summary>
        /// <param name="i_sender">イベント送信元</param>
        /// <param name="io_eventArgs">イベント引き渡し</param>
        private void keyUpEventHandler(object i_sender, KeyEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                                               GetType().Name + "." +
                                               MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", i_sender, io_eventArgs);

                if (io_eventArgs.Key == Key.Down ||
                    io_eventArgs.Key == Key.Up ||
                    io_eventArgs.Key == Key.Left ||
                    io_eventArgs.Key == Key.Right)
                {
                    // The same as the key-down handler: arrow key releases stop at this thumb
                    // after the preview handler has had its turn.
                    io_eventArgs.Handled = true;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                                             MethodBase.GetCurrentMethod().DeclaringType.Name +
                                             "." + MethodBase.GetCurrentMethod().Name,
                                             "Result = {0}", io_eventArgs);
            }
        }

        /// <summary>
        ///  メソッド呼出し元オブジェクトのコールバック処理
        /// </summary>
        /// <param name="i_object">ハンドリング対象のDependencyObjectが保持されるDependencyObject</param>
        /// <param name="io_eventArgs">メソッド呼出し元オブジェクトとメソッド呼出し元気の値</param>
        private static void isResizablePropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                                               "." + MethodBase.GetCurrentMethod().Name,
                                               "Argument = {0}, {1}", i_object, io_eventArgs);

                // The callback receives the changed object only as a DependencyObject, so it casts
                // and skips anything that is not a thumb or has no adorner yet; InitializeAdorner
                // sets the state later in that case.
                CDtAbstractThumb instance = i_object as CDtAbstractThumb;
                if ((instance != null) && (instance.m_adorner != null))
                {
                    // The whole state is recomputed from both flags rather than from the new value
                    // alone, because the result depends on IsMovable as well.
                    DtAnnotationEditLimitState editLimitState =
                        instance.GetEditLimitState();
                    instance.m_adorner.EditLimitState = editLimitState;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                                             MethodBase.GetCurrentMethod().DeclaringType.Name +
                                             "." + MethodBase.GetCurrentMethod().Name,
                                             "Result = {0}", io_eventArgs);
            }
        }

        /// <summary>
        ///  メソッド呼出し元オブジェクトのコールバック処理
        /// </summary>
        /// <param name="i_object">ハンドリング対象のDependencyObjectが保持されるDependencyObject</param>
        /// <param name="io_eventArgs">メソッド呼出し元オブジェクトとメソッド呼出し元気の値</param>
        private static void isMovablePropertyChangedCallback(DependencyObject i_object, DependencyPropertyChangedEventArgs io_eventArgs)
        {
            try
            {
                s_logger.LogLocalFunctionStart(
                                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                                               "." + MethodBase.GetCurrentMethod().Name,
                                               "Argument = {0}, {1}", i_object, io_eventArgs);

                // Same logic as the IsResizable callback: both flags feed GetEditLimitState, so a
                // change to either one must refresh the adorner.
                CDtAbstractThumb instance = i_object as CDtAbstractThumb;
                if ((instance != null) && (instance.m_adorner != null))
                {
                    DtAnnotationEditLimitState editLimitState =
                        instance.GetEditLimitState();
                    instance.m_adorner.EditLimitState = editLimitState;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(
                                             MethodBase.GetCurrentMethod().DeclaringType.Name +
                                             "." + MethodBase.GetCurrentMethod().Name,
                                             "Result = {0}", io_eventArgs);
            }
        }
    }
}
