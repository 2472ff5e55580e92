/*
 * Lets the user pan the work pane's scroll viewer by holding the left mouse button and dragging.
 * Pressing the button records the point, shows the grab cursor, captures the mouse and sets
 * IsGrabDragStart, which turns off wheel, key and Home/End scrolling on the controls. Each mouse
 * move that leaves the system drag threshold around the last recorded point scrolls by the
 * pointer's travel, clamped to bounds from the layouter, then records the new point. Releasing the
 * button or leaving the viewer calls InitDragStatus, which releases capture, clears the cursor
 * override and turns scrolling back on.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.Editor.Integrate.Editor.Resources;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// つかみ処理実行クラス
    /// </summary>
    public class CDtManuscriptWorkPaneGrabExecutor
    {
        #region メンバ変数
        /// <summary>
        /// 原稿作業ウィンドウのコントロールクラス。
        /// </summary>
        private CDtManuscriptWorkPaneViewControls m_controls;
        /// <summary>
        /// Supplies the movable bounds, read again at the start of each move that passes the drag
        /// threshold.
        /// </summary>
        private CDtManuscriptWorkPaneLayouter m_layouter;
        /// <summary>
        /// グラブ移動可能領域。
        /// </summary>
        private Rect m_grabMovableBounds;
        #endregion

        /// <summary>
        /// 左キングが押された時のマウスの位置
        /// </summary>
        private Point? _mouseLeftDownPoint;

        /// <summary>
        /// 左キングが押された時のマウスの位置を取得
        /// </summary>
        public Point? MouseLeftDownPoint
        {
            // Null when no grab is in progress; after a pan step it holds the last move point, not
            // the original press point.
            get { return _mouseLeftDownPoint; }
        }

        /// <summary>
        /// グラブのドラッグ　フラグ
        /// </summary>
        private bool _isGrabDragStart;

        /// <summary>
        /// グラブのドラッグ　フラグ
        /// </summary>
        public bool IsGrabDragStart
        {
            get
            {
                return _isGrabDragStart;
            }
            // Besides storing the flag, the setter switches scrolling on the controls: true
            // disables wheel and key scrolling and suppresses Home/End scrolling, false re-enables
            // them.
            private set
            {
                // With no controls or inner panel, only the flag is stored and scrolling is left
                // as it was.
                if (m_controls != null && m_controls.InnerPanel != null)
                {
                    if (value == true)
                    {
                        m_controls.InnerPanel.CanMouseWheelScroll = false;
                        m_controls.InnerPanel.CanKeyScroll = false;
                        m_controls.WorkPaneScrollViewer.IsSuppressionHomeEndScroll = true;
                    }
                    else
                    {
                        m_controls.InnerPanel.CanMouseWheelScroll = true;
                        m_controls.InnerPanel.CanKeyScroll = true;
                        m_controls.WorkPaneScrollViewer.IsSuppressionHomeEndScroll = false;
                    }
                }
                _isGrabDragStart = value;
            }
        }

        /// <summary>
        /// Being private, it leaves the constructor that takes controls and a layouter as the only
        /// way for other classes to create an instance.
        /// </summary>
        private CDtManuscriptWorkPaneGrabExecutor()
        {

        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_controls">原稿作業ウィンドウのコントロールクラス。</param>
        public CDtManuscriptWorkPaneGrabExecutor(CDtManuscriptWorkPaneViewControls i_controls, CDtManuscriptWorkPaneLayouter i_layouter)
        {
            // A null controls argument is ignored, leaving m_controls null, so every mouse handler
            // then returns early.
            UpdateManuscriptWorkPaneControls(i_controls);
            m_layouter = i_layouter;
            // Starts empty and is replaced from the layouter before it is first used for clamping.
            m_grabMovableBounds = new Rect();
        }

        /// <summary>
        /// <see cref="Selnevel.elroVo.Editor.Integrate.Editor.CDtManuscriptWorkPane.ScrollViewerManuscriptWorPaneScrollViewerPreviewMouseMoveTriggerAction"/>コマンド実行メソッド。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        public void PreviewMouseMoveExecute(object i_parameter)
        {
            if (m_controls == null)
            {
                return;
            }

            // i_parameter must be a CDtTriggerActionCommandArgs carrying MouseEventArgs; otherwise
            // the member access on the null result throws.
            CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
            MouseEventArgs mea = args.EventArgs as MouseEventArgs;
            Point point = mea.GetPosition(m_controls.WorkPaneScrollViewer);

            bool isDragStart = false;
            if (IsGrabDragStart && _mouseLeftDownPoint.HasValue)
            {
                // The dead zone is a rectangle of the system minimum drag size centred on the last
                // point; with both distances 4 it spans 2 units on each side, and a move inside it
                // does not scroll.
                Rect mouseDownRect = new Rect(_mouseLeftDownPoint.Value.X - SystemParameters.MinimumHorizontalDragDistance / 2,
                                            _mouseLeftDownPoint.Value.Y - SystemParameters.MinimumVerticalDragDistance / 2,
                                            SystemParameters.MinimumHorizontalDragDistance,
                                            SystemParameters.MinimumVerticalDragDistance);
                if (!mouseDownRect.Contains(point))
                {
                    isDragStart = true;
                    m_grabMovableBounds = m_layouter.GetCurrentPageGrabMovableBounds();
                }
            }

            if (isDragStart)
            {
                // tempOffsetViertical holds the new horizontal offset and tempOffsetHorizontal the
                // new vertical one; dragging left or up moves the content the other way. Example:
                // HorizontalOffset 100, last X 50, current X 30 gives 120, cut to 110 if the
                // bounds width is 110.
                double tempOffsetViertical = m_controls.WorkPaneScrollViewer.HorizontalOffset + (_mouseLeftDownPoint.Value.X - point.X);
                double tempOffsetHorizontal = m_controls.WorkPaneScrollViewer.VerticalOffset + (_mouseLeftDownPoint.Value.Y - point.Y);

                // Horizontal offset is kept within 0 to bounds width, vertical offset within the
                // bounds' top to bottom.
                if (tempOffsetViertical < 0)
                {
                    tempOffsetViertical = 0;
                }
                else if (m_grabMovableBounds.Width < tempOffsetViertical)
                {
                    tempOffsetViertical = m_grabMovableBounds.Width;
                }
                if (tempOffsetHorizontal < m_grabMovableBounds.Top)
                {
                    tempOffsetHorizontal = m_grabMovableBounds.Top;
                }
                else if (m_grabMovableBounds.Bottom < tempOffsetHorizontal)
                {
                    tempOffsetHorizontal = m_grabMovableBounds.Bottom;
                }

                m_controls.WorkPaneScrollViewer.ScrollToHorizontalOffset(tempOffsetViertical);
                m_controls.WorkPaneScrollViewer.ScrollToVerticalOffset(tempOffsetHorizontal);
                // Moving the reference point makes each step relative, so the next move must leave
                // the dead zone around this point to scroll again.
                _mouseLeftDownPoint = point;
            }
        }

        /// <summary>
        /// <see cref="Selnevel.elroVo.Editor.Integrate.Editor.CDtManuscriptWorkPane.ScrollViewerManuscriptWorPaneScrollViewerPreviewMouseLeftButtonDownTriggerAction"/>コマンド実行メソッド。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        public void PreviewMouseLeftButtonDownExecute(object i_parameter)
        {
            string funcName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtDefines.Logger.LogFunctionStart(funcName, "Argument1 = {0}", i_parameter);
            try
            {
                if (m_controls == null)
                {
                    return;
                }

                CDtTriggerActionCommandArgs args = i_parameter as CDtTriggerActionCommandArgs;
                MouseButtonEventArgs mbea = args.EventArgs as MouseButtonEventArgs;
                // Only a press with the left button down starts a grab.
                if (mbea.LeftButton == MouseButtonState.Pressed)
                {
                    Point point = mbea.GetPosition(m_controls.WorkPaneScrollViewer);
                    _mouseLeftDownPoint = point;
                    Mouse.OverrideCursor = CDtBitmapUriSources.GRAB_ON_CURSOR;
                    // Capture keeps move and button-up events coming to the viewer while the
                    // pointer is outside it.
                    Mouse.Capture(m_controls.WorkPaneScrollViewer);
                    IsGrabDragStart = true;
                    // Asks WPF to re-query CanExecute on commands, since the grab state has
                    // changed.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// <see cref="Selnevel.elroVo.Editor.Integrate.Editor.CDtManuscriptWorkPane.ScrollViewerManuscriptWorPaneScrollViewerPreviewMouseLeftButtonUpTriggerAction"/>コマンド実行メソッド。
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        public void PreviewMouseLeftButtonUpExecute(object parameter)
        {
            string funcName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtDefines.Logger.LogFunctionStart(funcName, "Argument1 = {0}", parameter);
            try
            {
                if (m_controls == null)
                {
                    return;
                }

                CDtTriggerActionCommandArgs args = parameter as CDtTriggerActionCommandArgs;
                MouseButtonEventArgs mbea = args.EventArgs as MouseButtonEventArgs;
                // Reset happens only when the left button is reported released in this event.
                if (mbea.LeftButton == MouseButtonState.Released)
                {
                    if (_mouseLeftDownPoint.HasValue)
                    {
                        Mouse.OverrideCursor = CDtBitmapUriSources.GRAB_OFF_CURSOR;
                    }
                    // When a grab was active, InitDragStatus clears the cursor override again and
                    // releases capture.
                    InitDragStatus();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// <see cref="Selnevel.elroVo.Editor.Integrate.Editor.CDtManuscriptWorkPane.ScrollViewerManuscriptWorPaneScrollViewerMouseLeaveTriggerAction"/>コマンド実行メソッド。
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        public void MouseLeaveExecute(object parameter)
        {
            string funcName = MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name;
            CDtDefines.Logger.LogFunctionStart(funcName, "Argument1 = {0}", parameter);
            try
            {
                // Leaving the viewer ends any grab, resetting its state the same way a button
                // release does.
                InitDragStatus();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// <see cref="Selnevel.elroVo.Editor.Integrate.Editor.CDtManuscriptWorkPane"/>のドラッグ成功前にキャンセルされた時
        ///  D&amp;D状態を初期化
        /// </summary>
        public void InitDragStatus()
        {
            // Cursor, capture and scrolling are restored only if a grab was active; the recorded
            // point is cleared in every case.
            if (_isGrabDragStart)
            {
                Mouse.OverrideCursor = null;
                if (m_controls != null)
                {
                    m_controls.WorkPaneScrollViewer.ReleaseMouseCapture();
                }

                // Set through the property so wheel, key and Home/End scrolling are turned back
                // on.
                IsGrabDragStart = false;
            }

            _mouseLeftDownPoint = null;
        }

        /// <summary>
        ///  原稿作業ウィンドウのコントロールクラスを更新。
        /// </summary>
        /// <param name="i_controls">原稿作業ウィンドウのコントロールクラス</param>
        internal void UpdateManuscriptWorkPaneControls(CDtManuscriptWorkPaneViewControls i_controls)
        {
            // Null is ignored, so earlier controls stay in use rather than being cleared.
            if (i_controls != null)
            {
                m_controls = i_controls;
            }
        }
    }
}
