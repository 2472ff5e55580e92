/*
 * Makes a WPF button whose selection follows focus and which highlights itself while something is
 * dragged over it. Gaining mouse or keyboard focus sets IsSelected to true, and losing it sets
 * IsSelected to false, unless m_nowFocusing is raised. When IsSelected turns true while the parent
 * does not hold keyboard focus, a background dispatcher action focuses the parent with that flag
 * raised. This keeps the focus events it causes from overwriting the selection, and the action
 * clears the selection if the button is disabled. IsDragOver is set on preview drag enter for most
 * data formats and cleared on drag leave, drop or mouse move.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// 出力領域ボタンとして使用するボタン
    /// </summary>
    public class CDtOutputCustomButton : Button
    {
        /// <summary>
        /// ドラッグ中かどうか
        /// </summary>
        public static readonly DependencyProperty IsDragOverProperty =
            DependencyProperty.Register(
                "IsDragOver",
                typeof(bool),
                typeof(CDtOutputCustomButton),
                new PropertyMetadata(false));
        /// <summary>
        /// 選択中状態かどうかを表現する
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(
                "IsSelected",
                typeof(bool),
                typeof(CDtOutputCustomButton),
                new PropertyMetadata(false, onIsSelectedPropertyChanged));
        /// <summary>
        /// フォーカス設定中かのフラグ　ON=設定中
        /// </summary>
        private bool m_nowFocusing = false;

        /// <summary>
        /// ドラッグ中かどうか
        /// </summary>
        public bool IsDragOver
        {
            get
            {
                // Defaults to false. It is set only by OnPreviewDragEnter and cleared by
                // OnPreviewDragLeave, OnPreviewDrop and OnPreviewMouseMove.
                return (bool)GetValue(IsDragOverProperty);
            }
            set
            {
                SetValue(IsDragOverProperty, value);
            }
        }

        /// <summary>
        /// 選択中状態かどうか
        /// </summary>
        public bool IsSelected
        {
            get
            {
                // Defaults to false. Setting it to true runs onIsSelectedPropertyChanged, which
                // may queue a focus change to the parent.
                return (bool)GetValue(IsSelectedProperty);
            }
            set
            {
                SetValue(IsSelectedProperty, value);
            }
        }

        /// <summary>
        /// 選択中状態かどうかが変更された時のイベントに対して使用するメソッド
        /// </summary>
        /// <param name="dep">ボタンのコンテナ</param>
        /// <param name="e">イベント引数</param>
        private static void onIsSelectedPropertyChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
        {
            // Only instances of this class are handled; any other DependencyObject returns without
            // effect.
            var button = dep as CDtOutputCustomButton;
            if (button == null)
            {
                return;
            }
            // Only a change to true does any work; clearing the selection needs no focus handling.
            if ((bool)e.NewValue)
            {
                var parent = button.Parent as UIElement;
                // The parent must be a UIElement that does not already hold keyboard focus within.
                // A null parent, or one of another type, skips the deferred focus.
                if (parent != null && !parent.IsKeyboardFocusWithin)
                {
                    // キーフォーカスがContorolにないとTabで移動時に一つ目からのフォーカス移動したときに不具合が発生する
                    // フォーカス設定中の選択状態変更はm_nowFocusingで抑止する
                    Action act = () =>
                        {
                            try
                            {
                                // While the flag is raised, the four focus overrides ignore the
                                // focus changes caused by parent.Focus(), so this button losing
                                // focus does not set IsSelected back to false.
                                button.m_nowFocusing = true;
                                parent.Focus();
                                // A disabled button does not stay selected, so the selection made
                                // by the caller is undone once focus has moved to the parent.
                                if (!button.IsEnabled )
                                {
                                    button.IsSelected = false;
                                }
                            }
                            finally
                            {
                                // The reset sits in finally, so an exception from Focus cannot
                                // leave the overrides ignoring every later focus change.
                                button.m_nowFocusing = false;
                            }
                        };
                    // Background priority defers the focus change until after the current property
                    // callback and pending higher-priority work.
                    parent.Dispatcher.BeginInvoke(act, DispatcherPriority.Background);
                }
            }
        }

        /// <summary>
        /// プレビュードラッグに対するハンドラのオーバーライド
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewDragEnter(DragEventArgs e)
        {
            if (e == null)
            {
                // A null argument is handed to ValidateArgument with its parameter name before
                // e.Data is read.
                e = CDtBrowserUtility.ValidateArgument<DragEventArgs>(e, "e");
            }
            if (e.Data.GetDataPresent("BrowserDataFormat"))
            {
                // ブラウザからのドラッグの場合は強調表示する
                this.IsDragOver = true;
                return;
            }

            // Data from another output button, a file drop or a shell item list gets no highlight;
            // any other format does. For example, a plain text drag has none of the three formats
            // and sets IsDragOver to true.
            if (!e.Data.GetDataPresent("CDtOutputButton") &&
                !e.Data.GetDataPresent(DataFormats.FileDrop) &&
                !e.Data.GetDataPresent("Shell IDList Array"))
            {
                this.IsDragOver = true;
            }
        }

        /// <summary>
        /// プレビュードラッグに対するハンドラのオーバーライド
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewDragLeave(DragEventArgs e)
        {
            this.IsDragOver = false;
        }

        /// <summary>
        /// プレビュードロップに対するハンドラのオーバーライド
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewDrop(DragEventArgs e)
        {
            this.IsDragOver = false;
        }

        /// <summary>
        /// プレビューマウスムーブに対するハンドラのオーバーライド
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            // ドラッグ状態が解除されずに残る場合があるため、
            // マウスムーブによりドラッグ状態を解除できるようにする。
            if (this.IsDragOver)
            {
                this.IsDragOver = false;
            }

            base.OnPreviewMouseMove(e);
        }

        /// <summary>
        /// フォーカス時のイベントハンドラのオーバーライド
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Mouse focus and keyboard focus both select on gain and deselect on loss, and all
            // four overrides share the same m_nowFocusing guard.
            if (!m_nowFocusing)
            {
                this.IsSelected = true;
            }
            base.OnGotFocus(e);
        }

        /// <summary>
        /// フォーカス消失時のイベントハンドラのオーバーライド
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            if (!m_nowFocusing)
            {
                this.IsSelected = false;
            }
            base.OnLostFocus(e);
        }
        #region オーバーライド
        /// <summary>
        /// キーボードフォーカス時のイベントハンドラのオーバーライド
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if(!m_nowFocusing)
            {
                this.IsSelected = true;
            }
            base.OnGotKeyboardFocus(e);
        }

        /// <summary>
        /// キーボードフォーカス消失時のイベントハンドラのオーバーライド
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (!m_nowFocusing)
            {
                this.IsSelected = false;
            }
            base.OnLostKeyboardFocus(e);
        }

        /// <summary>
        /// マウス左ボタン押下イベント用ハンドラのオーバーライド
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // MouseLeftButtonDownイベント中にFocusイベントも走ってしまうが、
            // IsSelectedプロパティ変更時にFocusを当てると、FocusVisualStyleが設定されてしまう。
            // よってMouseLeftButtonDownの間だけFocusableをFalse(Focus不可)にして、
            // Focusイベント中にFocusアクションを発生させないようにする。
            this.Focusable = false;

            base.OnMouseLeftButtonDown(e);

            // Focusable is restored after the base handler, so Tab and programmatic focus can
            // still reach the button after the click.
            this.Focusable = true;
        }
        #endregion
    }
}
