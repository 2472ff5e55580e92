/*
 * Adds four midpoint resize handles, on the centres of the left, right, top and bottom edges, to
 * the corner handles this adorner inherits. Both constructors build the four thumbs and subscribe
 * each one to the same three drag handlers. ChangeThumbs then rebuilds missing thumbs when the
 * edit limit state becomes None, and removes and unsubscribes them for any other state.
 * ArrangeOverride first lets the base arrange its elements, then places the midpoints on or just
 * outside the layout area. During a resize, Shift presses and releases re-run the resizing command
 * with the current mouse position; other keys go to the base handlers.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation.Handle;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
    /// <summary>
    /// コーナーとミッドポイントに大してサムを配置するクラス
    /// </summary>
    internal class CDtCornerAndMidpointAdorner : CDtCornerAdorner
    {
        /// <summary>
        /// ミッドポイントのサイズ
        /// </summary>
        private const int MIDPOINT_THUMB_SIZE = 7;

        /// <summary>
        /// トラックサムのスタイルキー
        /// </summary>
        private const string TRACK_THUMB_STYLE_KEY = "Track_ThumbStyle";

        /// <summary>
        /// 中央左位置サム
        /// </summary>
        private CDtHandleThumb m_centerLeftThumb = null;
        /// <summary>
        /// 中央右位置サム
        /// </summary>
        private CDtHandleThumb m_centerRightThumb = null;
        /// <summary>
        /// 中央上位置サム
        /// </summary>
        private CDtHandleThumb m_centerTopThumb = null;
        /// <summary>
        /// 中央下位置サム
        /// </summary>
        private CDtHandleThumb m_centerBottomThumb = null;

        /// <summary>
        /// 中央左位置ハンドルのサムの情報
        /// </summary>
        private static readonly CDtHandleSettings CENTER_LEFT_SETTINGS = new CDtHandleSettings(
            MIDPOINT_THUMB_SIZE, Cursors.SizeWE, TRACK_THUMB_STYLE_KEY);
        /// <summary>
        /// 中央右位置ハンドルのサムの情報
        /// </summary>
        private static readonly CDtHandleSettings CENTER_RIGHT_SETTINGS = new CDtHandleSettings(
            MIDPOINT_THUMB_SIZE, Cursors.SizeWE, TRACK_THUMB_STYLE_KEY);
        /// <summary>
        /// 中央上位置ハンドルのサムの情報
        /// </summary>
        private static readonly CDtHandleSettings CENTER_TOP_SETTINGS = new CDtHandleSettings(
            MIDPOINT_THUMB_SIZE, Cursors.SizeNS, TRACK_THUMB_STYLE_KEY);
        /// <summary>
        /// 中央下位置ハンドルのサムの情報
        /// </summary>
        private static readonly CDtHandleSettings CENTER_BOTTOM_SETTINGS = new CDtHandleSettings(
            MIDPOINT_THUMB_SIZE, Cursors.SizeNS, TRACK_THUMB_STYLE_KEY);

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_adornedElement">アドーンド要素。</param>
        internal CDtCornerAndMidpointAdorner(UIElement i_adornedElement) :
            this(i_adornedElement, false, null, null, null, false)
        {
            // The name comes from GetType() rather than a literal, so a derived adorner logs under
            // its own type name. The chained constructor has already built all four thumbs before
            // this body runs, so this body only logs.
            string c_funcName = GetType().Name + "." + MethodBase.GetCurrentMethod().Name;
            // The finally block writes the end log even if the start log call throws.
            try
            {
                s_logger.LogFunctionStart(c_funcName, "Argument = {0}", new object[] { i_adornedElement });
            }
            finally
            {
                s_logger.LogFunctionEnd(c_funcName, string.Empty, null);
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_adornedElement">アドーンド要素。</param>
        /// <param name="i_isOutsideLayoutArea">レイアウト領域外のフラグ。</param>
        /// <param name="i_customStyle">カスタムスタイル。</param>
        /// <param name="i_defaultBorderStyle">デフォルトのボーダースタイル。</param>
        /// <param name="i_activeBorderStyle">アクティブのボーダースタイル。</param>
        /// <param name="i_isBorderDraggable">ドラッグ可能なボーダーのフラグ。</param>
        internal CDtCornerAndMidpointAdorner(System.Windows.UIElement i_adornedElement, bool i_isOutsideLayoutArea, Style i_customStyle, Style i_defaultBorderStyle, Style i_activeBorderStyle, bool i_isBorderDraggable) :
            base(i_adornedElement, i_isOutsideLayoutArea, i_customStyle, i_defaultBorderStyle, i_activeBorderStyle, i_isBorderDraggable)
        {
            // The base constructor has run by this point, so base members such as
            // BuildAdornerThumb and the drag handler helpers can be used here.
            string c_funcName = GetType().Name + "." + MethodBase.GetCurrentMethod().Name;
            try
            {
                // The six arguments are logged in the same order as the parameter list.
                s_logger.LogFunctionStart(c_funcName, "Argument = {0}, {1}, {2}, {3}, {4}, {5}",
                                          new object[] { i_adornedElement, i_isOutsideLayoutArea, i_customStyle, i_defaultBorderStyle, i_activeBorderStyle, i_isBorderDraggable });

                // 左
                m_centerLeftThumb = BuildAdornerThumb(DtResizeHandleType.LeftCenter, CENTER_LEFT_SETTINGS);

                // 右
                m_centerRightThumb = BuildAdornerThumb(DtResizeHandleType.RightCenter, CENTER_RIGHT_SETTINGS);

                // 上
                m_centerTopThumb = BuildAdornerThumb(DtResizeHandleType.TopCenter, CENTER_TOP_SETTINGS);

                // 下
                m_centerBottomThumb = BuildAdornerThumb(DtResizeHandleType.BottomCenter, CENTER_BOTTOM_SETTINGS);


                // All four midpoint thumbs share the same started, delta and completed handlers.
                // Each thumb is built with its own DtResizeHandleType, and that type is what tells
                // one handle from another. ChangeThumbs reuses this pattern when it recreates a
                // thumb, so any change to the handlers here must also be made there.
                AddThumbDragEventHandler(m_centerLeftThumb, DragStartedEventHander, DragDeltaEventHander, DragCompletedEventHander);
                AddThumbDragEventHandler(m_centerRightThumb, DragStartedEventHander, DragDeltaEventHander, DragCompletedEventHander);
                AddThumbDragEventHandler(m_centerTopThumb, DragStartedEventHander, DragDeltaEventHander, DragCompletedEventHander);
                AddThumbDragEventHandler(m_centerBottomThumb, DragStartedEventHander, DragDeltaEventHander, DragCompletedEventHander);
            }
            finally
            {
                // Runs whether or not thumb building throws, so every start log line is paired
                // with an end line.
                s_logger.LogFunctionEnd(c_funcName, string.Empty, null);
            }
        }

        /// <summary>
        /// 情報を文字列として返します。
        /// </summary>
        /// <returns>情報を示す文字列。</returns>
        public override string ToString()
        {
            // Only the base description is formatted, so the midpoint thumbs add nothing to the
            // string.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// ハンドルにマウスをキャプチャさせます。
        /// </summary>
        /// <param name="i_handleType">ハンドルタイプ。</param>
        public override void CaptureMouse(DtResizeHandleType i_handleType)
        {
            // Builds the same runtime-type-qualified name as the constructors for the start and
            // end log entries.
            string c_funcName = GetType().Name + "." + MethodBase.GetCurrentMethod().Name;
            try
            {
                s_logger.LogFunctionStart(c_funcName, "Argument = {0}", new object[] { i_handleType });

                // The four midpoint types are handled here; every other value, including the
                // corners and None, falls through to the base implementation. Each field is
                // null-checked because ChangeThumbs sets it to null while editing is limited. In
                // that state a capture request for a midpoint does nothing and is not passed to
                // the base.
                switch (i_handleType)
                {
                    case DtResizeHandleType.LeftCenter:
                        if (null != m_centerLeftThumb) { m_centerLeftThumb.CaptureMouse(); }
                        break;
                    case DtResizeHandleType.TopCenter:
                        if (null != m_centerTopThumb) { m_centerTopThumb.CaptureMouse(); }
                        break;
                    case DtResizeHandleType.RightCenter:
                        if (null != m_centerRightThumb) { m_centerRightThumb.CaptureMouse(); }
                        break;
                    case DtResizeHandleType.BottomCenter:
                        if (null != m_centerBottomThumb) { m_centerBottomThumb.CaptureMouse(); }
                        break;
                    default:
                        // The default branch lets corner handles keep their inherited capture
                        // behaviour, so a caller can use one entry point for every handle type.
                        base.CaptureMouse(i_handleType);
                        break;
                }
            }
            finally
            {
                // The end entry is logged even if a thumb's CaptureMouse throws.
                s_logger.LogFunctionEnd(c_funcName, string.Empty, null);
            }
        }

        /// <summary>
        /// このメソッドは、レイアウトパスの作成中に<see cref="T:System.Windows.FrameworkElement"/>要素の子を位置決めする際に呼び出されます。
        /// </summary>
        /// <param name="finalSize">親要素が自分自身に指定した最終的な領域を表現する<see cref="T:System.Windows.Size">Size</see>。</param>
        /// <returns>子要素が親に設定した実際の<see cref="T:System.Windows.Size">Size</see>。</returns>
        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            // The name uses the runtime type, so a derived class's ArrangeOverride is logged under
            // that type.
            string c_funcName = GetType().Name + "." + MethodBase.GetCurrentMethod().Name;
            try
            {
                // Uses the local start log variant, as ChangeThumbs and the key handlers do.
                s_logger.LogLocalFunctionStart(c_funcName, "Argument = {0}", new object[] { finalSize });

                // The base arranges its own children first, including the corner thumbs, and its
                // returned size is ignored. This method always returns finalSize unchanged.
                base.ArrangeOverride(finalSize);

                // The midpoints are positioned only when EditLimitState is None. For any other
                // state this method arranges nothing beyond what the base did.
                if (DtAnnotationEditLimitState.None.Equals(EditLimitState))
                {
                    // Every position below is computed from this layout rectangle, not from
                    // finalSize.
                    Rect parentRect = GetLayoutArea();

                    // Midpoint of each axis. For example, Top 10 and Height 100 give centerY 60.
                    // With Left 20 and Width 200, centerX is 120.
                    double centerY = (parentRect.Top + parentRect.Height / 2);
                    double centerX = (parentRect.Left + parentRect.Width / 2);

                    // m_centerLeftThumb
                    if (m_centerLeftThumb != null)
                    {
                        // With IsOutsideLayoutArea the thumb sits wholly left of the edge, with
                        // its right side on parentRect.Left. Otherwise it is centred on the edge.
                        // For a thumb 7 wide with Left 20, x is 13 outside and 16.5 inside. In
                        // both cases it is centred vertically on centerY; with centerY 60 and
                        // height 7, its top is 56.5.
                        if (IsOutsideLayoutArea)
                        {
                            m_centerLeftThumb.Arrange(
                                new Rect(parentRect.Left - m_centerLeftThumb.Width,
                                         centerY - m_centerLeftThumb.Height / 2,
                                         m_centerLeftThumb.Width,
                                         m_centerLeftThumb.Height)
                            );
                        }
                        else
                        {
                            // Half the width overlaps the layout area and half sits outside it.
                            m_centerLeftThumb.Arrange(
                                new Rect(parentRect.Left - m_centerLeftThumb.Width / 2,
                                         centerY - m_centerLeftThumb.Height / 2,
                                         m_centerLeftThumb.Width,
                                         m_centerLeftThumb.Height)
                            );
                        }
                    }

                    // m_centerRightThumb
                    if (m_centerRightThumb != null)
                    {
                        // Outside placement puts the thumb's left side exactly on
                        // parentRect.Right, so no width is subtracted. Inside placement centres it
                        // on the edge. For Right 220 and width 7, x is 220 outside and 216.5
                        // inside.
                        if (IsOutsideLayoutArea)
                        {
                            m_centerRightThumb.Arrange(
                                new Rect(parentRect.Right,
                                         centerY - m_centerRightThumb.Height / 2,
                                         m_centerRightThumb.Width,
                                         m_centerRightThumb.Height)
                            );
                        }
                        else
                        {
                            // Centred on the right edge, mirroring the inside case of the left
                            // thumb.
                            m_centerRightThumb.Arrange(
                                new Rect(parentRect.Right - m_centerRightThumb.Width / 2,
                                         centerY - m_centerRightThumb.Height / 2,
                                         m_centerRightThumb.Width,
                                         m_centerRightThumb.Height)
                            );
                        }
                    }

                    // m_centerTopThumb
                    if (m_centerTopThumb != null)
                    {
                        // The top thumb is centred horizontally on centerX. Outside placement puts
                        // its bottom on parentRect.Top, and inside placement centres it on that
                        // edge. For Top 10 and height 7, y is 3 outside and 6.5 inside.
                        if (IsOutsideLayoutArea)
                        {
                            m_centerTopThumb.Arrange(
                                new Rect(centerX - m_centerTopThumb.Width / 2,
                                         parentRect.Top - m_centerTopThumb.Height,
                                         m_centerTopThumb.Width,
                                         m_centerTopThumb.Height)
                            );
                        }
                        else
                        {
                            // Half the height lies above the top edge and half below it.
                            m_centerTopThumb.Arrange(
                                new Rect(centerX - m_centerTopThumb.Width / 2,
                                         parentRect.Top - m_centerTopThumb.Height / 2,
                                         m_centerTopThumb.Width,
                                         m_centerTopThumb.Height)
                            );
                        }
                    }

                    // m_centerBottomThumb
                    if (m_centerBottomThumb != null)
                    {
                        // Outside placement puts the top of the bottom thumb on parentRect.Bottom,
                        // which mirrors the top thumb. For Bottom 110 and height 7, y is 110
                        // outside and 106.5 inside.
                        if (IsOutsideLayoutArea)
                        {
                            m_centerBottomThumb.Arrange(
                                new Rect(centerX - m_centerBottomThumb.Width / 2,
                                         parentRect.Bottom,
                                         m_centerBottomThumb.Width,
                                         m_centerBottomThumb.Height)
                            );
                        }
                        else
                        {
                            // Centred on the bottom edge, with the same horizontal centring on
                            // centerX as the top thumb.
                            m_centerBottomThumb.Arrange(
                                new Rect(centerX - m_centerBottomThumb.Width / 2,
                                         parentRect.Bottom - m_centerBottomThumb.Height / 2,
                                         m_centerBottomThumb.Width,
                                         m_centerBottomThumb.Height)
                            );
                        }
                    }
                }
            }
            finally
            {
                // The logged return value is finalSize, matching what is returned below regardless
                // of the branch taken.
                s_logger.LogLocalFunctionEnd(c_funcName, "Return = {0}", new object[] { finalSize });
            }

            // The result does not depend on the thumbs, so midpoint placement never changes the
            // size the adorner reports to layout.
            return finalSize;
        }

        /// <summary>
        /// 編集制限状態によってハンドルを変更する。
        /// </summary>
        /// <param name="i_state">編集制限状態。</param>
        protected override void ChangeThumbs(DtAnnotationEditLimitState i_state)
        {
            // Same logging pattern as the other overrides, with a runtime-type-qualified name.
            string c_funcName = GetType().Name + "." + MethodBase.GetCurrentMethod().Name;
            try
            {
                s_logger.LogLocalFunctionStart(c_funcName, "Argument = {0}", new object[] { i_state });

                // The base updates its own thumbs before the midpoints are changed.
                base.ChangeThumbs(i_state);

                // For None, only the missing thumbs are created. The null checks keep a repeated
                // call from adding a second thumb or a second set of handler subscriptions for the
                // same handle. For any other state, the existing midpoints are torn down.
                if (DtAnnotationEditLimitState.None.Equals(i_state))
                {
                    // 左
                    if (m_centerLeftThumb == null)
                    {
                        // Built with the same handle type and settings as in the constructor, so a
                        // restored thumb matches the original in size, cursor and style key.
                        m_centerLeftThumb = BuildAdornerThumb(DtResizeHandleType.LeftCenter, CENTER_LEFT_SETTINGS);
                        // Rebuilt thumbs must be subscribed again here, because the teardown
                        // branch unsubscribed the thumbs they replace.
                        AddThumbDragEventHandler(m_centerLeftThumb, DragStartedEventHander, DragDeltaEventHander, DragCompletedEventHander);
                    }
                    // 右
                    if (m_centerRightThumb == null)
                    {
                        m_centerRightThumb = BuildAdornerThumb(DtResizeHandleType.RightCenter, CENTER_RIGHT_SETTINGS);
                        AddThumbDragEventHandler(m_centerRightThumb, DragStartedEventHander, DragDeltaEventHander, DragCompletedEventHander);
                    }
                    // 上
                    if (m_centerTopThumb == null)
                    {
                        m_centerTopThumb = BuildAdornerThumb(DtResizeHandleType.TopCenter, CENTER_TOP_SETTINGS);
                        AddThumbDragEventHandler(m_centerTopThumb, DragStartedEventHander, DragDeltaEventHander, DragCompletedEventHander);
                    }
                    // 下
                    if (m_centerBottomThumb == null)
                    {
                        m_centerBottomThumb = BuildAdornerThumb(DtResizeHandleType.BottomCenter, CENTER_BOTTOM_SETTINGS);
                        AddThumbDragEventHandler(m_centerBottomThumb, DragStartedEventHander, DragDeltaEventHander, DragCompletedEventHander);
                    }
                }
                else
                {
                    // 左
                    if (m_centerLeftThumb != null)
                    {
                        // Removing the thumb from m_visualChildren takes it off the visual tree,
                        // and detaching the handlers stops drag events from reaching this adorner.
                        // The reference is still needed for both calls, so the field is cleared
                        // last. After that, CaptureMouse and ArrangeOverride skip this thumb.
                        m_visualChildren.Remove(m_centerLeftThumb);
                        RemoveThumbDragEventHandler(m_centerLeftThumb, DragStartedEventHander, DragDeltaEventHander, DragCompletedEventHander);
                        m_centerLeftThumb = null;
                    }
                    // 右
                    if (m_centerRightThumb != null)
                    {
                        // Same teardown order as for the left thumb.
                        m_visualChildren.Remove(m_centerRightThumb);
                        RemoveThumbDragEventHandler(m_centerRightThumb, DragStartedEventHander, DragDeltaEventHander, DragCompletedEventHander);
                        m_centerRightThumb = null;
                    }
                    // 上
                    if (m_centerTopThumb != null)
                    {
                        // Same teardown order: remove the visual, detach the handlers, then clear
                        // the field.
                        m_visualChildren.Remove(m_centerTopThumb);
                        RemoveThumbDragEventHandler(m_centerTopThumb, DragStartedEventHander, DragDeltaEventHander, DragCompletedEventHander);
                        m_centerTopThumb = null;
                    }
                    // 下
                    if (m_centerBottomThumb != null)
                    {
                        // After this block all four midpoint fields are null until the state
                        // returns to None.
                        m_visualChildren.Remove(m_centerBottomThumb);
                        RemoveThumbDragEventHandler(m_centerBottomThumb, DragStartedEventHander, DragDeltaEventHander, DragCompletedEventHander);
                        m_centerBottomThumb = null;
                    }
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(c_funcName, string.Empty, null);
            }
        }

        /// <summary>
        /// 被装飾オブジェクトでプレビューキーダウンイベントが発生した時に実行するメソッドです。
        /// </summary>
        /// <param name="i_sender">イベントの発生元。</param>
        /// <param name="io_eventArgs">イベントの情報</param>
        protected override void AdornedElementPreviewKeyDownEventHandler(object i_sender, KeyEventArgs io_eventArgs)
        {
            try
            {
                // The method name is a literal, so unlike the other overrides it is not qualified
                // by the runtime type.
                s_logger.LogLocalFunctionStart("CDtCornerAndMidpointAdorner.AdornedElementPreviewKeyDownEventHandler",
                                               "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_eventArgs });

                // Nothing happens unless a resize is in progress. With no active handle, keys are
                // not passed to the base either.
                if (!ResizingHandle.Equals(DtResizeHandleType.None))
                {
                    Key key = io_eventArgs.Key;

                    // A Shift key is handled only here and never reaches the base. The command
                    // runs only for a first press that is not an auto-repeat, only when a
                    // ResizingCommand is set, and only when IsCornerResizing returns true. The
                    // repeat check means holding Shift runs the command once, not for every repeat
                    // event.
                    if ((Key.LeftShift == key) || (Key.RightShift == key))
                    {
                        // リサイズコマンドを実行する
                        if (null != ResizingCommand && !io_eventArgs.IsRepeat && IsCornerResizing())
                        {
                            // ドラッグ中のコントロールを取得する。
                            Thumb draggingHandle = GetDraggingHandle();

                            // If no dragging thumb is found, the key press is dropped without
                            // running the command.
                            if (null != draggingHandle)
                            {
                                // The mouse position is taken relative to the dragging thumb, not
                                // the adorned element.
                                Point mousePoint = Mouse.GetPosition(draggingHandle);

                                // Keyboard.Modifiers is read when the event is handled, so the
                                // command receives the modifier state at that moment along with
                                // the active handle and position.
                                CDtResizingCommandData data = new CDtResizingCommandData(
                                            ResizingHandle, mousePoint.X, mousePoint.Y, Keyboard.Modifiers);

                                // This adorner is passed as the command parameter target.
                                ResizingCommand.Execute(data, this);
                            }
                        }
                    }
                    else
                    {
                        // Non-Shift keys during a resize are handled by the base implementation.
                        base.AdornedElementPreviewKeyDownEventHandler(i_sender, io_eventArgs);
                    }
                }
            }
            finally
            {
                // The event arguments are logged as the result.
                s_logger.LogLocalFunctionEnd("CDtCornerAndMidpointAdorner.AdornedElementPreviewKeyDownEventHandler",
                                             "Result1 = {0}", new object[] { io_eventArgs });
            }
        }

        /// <summary>
        /// 被装飾オブジェクトでプレビューキーアップイベントが発生した時に実行するメソッドです。
        /// </summary>
        /// <param name="i_sender">イベントの発生元。</param>
        /// <param name="io_eventArgs">イベントの情報。</param>
        protected override void AdornedElementPreviewKeyUpEventHandler(object i_sender, KeyEventArgs io_eventArgs)
        {
            try
            {
                // Mirrors the key-down handler, with a literal method name in the log.
                s_logger.LogLocalFunctionStart("CDtCornerAndMidpointAdorner.AdornedElementPreviewKeyUpEventHandler",
                                               "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender, io_eventArgs });

                // As on key down, key releases are ignored entirely when no resize is active.
                if (!ResizingHandle.Equals(DtResizeHandleType.None))
                {
                    Key key = io_eventArgs.Key;

                    // Releasing Shift during a corner resize runs the command again, so the resize
                    // can react to the changed modifier state. There is no IsRepeat check here,
                    // because key-up events are not auto-repeated the way key-down events are.
                    if ((Key.LeftShift == key) || (Key.RightShift == key))
                    {
                        // リサイズコマンドを実行する
                        if (null != ResizingCommand && IsCornerResizing())
                        {
                            // ドラッグ中のコントロールを取得する。
                            Thumb draggingHandle = GetDraggingHandle();

                            // Without a dragging thumb the release is dropped.
                            if (null != draggingHandle)
                            {
                                // Same thumb-relative mouse position as on key down.
                                Point mousePoint = Mouse.GetPosition(draggingHandle);

                                // Built like the key-down data: the handle, the thumb-relative
                                // position, and the modifiers read now.
                                CDtResizingCommandData data = new CDtResizingCommandData(
                                            ResizingHandle, mousePoint.X, mousePoint.Y, Keyboard.Modifiers);

                                // Executes with this adorner as the target, as on key down.
                                ResizingCommand.Execute(data, this);
                            }
                        }
                    }
                    else
                    {
                        // Any other key released during a resize goes to the base key-up handler.
                        base.AdornedElementPreviewKeyUpEventHandler(i_sender, io_eventArgs);
                    }
                }
            }
            finally
            {
                // The end entry is logged even if the command or the base handler throws.
                s_logger.LogLocalFunctionEnd("CDtCornerAndMidpointAdorner.AdornedElementPreviewKeyUpEventHandler",
                                             "Result1 = {0}", new object[] { io_eventArgs });
            }
        }
    }
}
