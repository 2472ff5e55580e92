/*
 * Keeps a hidden, zero-size, borderless window with a Canvas as content. Its Left and Top equal
 * the virtual screen width and height, which puts it off the visible area. Callers can therefore
 * place elements into a live visual tree. The window is created on the first Action call and
 * reused afterwards. Creating it also subscribes to DisplaySettingsChanged through CIwPairAction,
 * which returns a key that Dispose hands back to unsubscribe.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// 見えない領域に常駐Windowを生成するクラス
    /// </summary>
    public class CDtResidentWindowManager : IDisposable
    {
        /// <summary>
        /// 現在のインスタンスが Dispose 済みかどうかの値
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// 常駐しているWindow
        /// </summary>
        private Window _residentWindow;

        /// <summary>
        /// ディスプレイの設定が変更されたときのイベントを購読する時に作成したキー
        /// </summary>
        private object m_displaySettingsChangedEventKey;

        /// <summary>
        /// インスタンスのリソースを解放します
        /// </summary>
        public void Dispose()
        {
            // publicなDispose()メソッドは必ず呼ばれるので ここに GC.SuppressFinalize(this) を書くのがイディオム。
            Dispose(true);

            // デストラクタは呼ばない
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 常駐Windowを生成します。
        /// </summary>
        private void residentWindow()
        {
            // Only the first call creates the window. Later calls reuse the same window and
            // canvas.
            if (_residentWindow == null)
            {
                _residentWindow = new Window();
                _residentWindow.Content = new Canvas();
                _residentWindow.Width = 0;
                _residentWindow.Height = 0;
                // The position equals the full virtual screen size, which puts the window's corner
                // at the far right and bottom. The display-change handler re-applies the same two
                // values.
                _residentWindow.Left = SystemParameters.VirtualScreenWidth;
                _residentWindow.Top = SystemParameters.VirtualScreenHeight;
                _residentWindow.WindowStyle = WindowStyle.None;
                _residentWindow.SizeToContent = SizeToContent.WidthAndHeight;
                _residentWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                _residentWindow.ShowInTaskbar = false;
                // The window is shown so that its canvas is part of a live visual tree when Action
                // uses it.
                _residentWindow.Show();

                // ディスプレイの設定が変更されたら、常駐Windowの位置を右下のデフォルトの領域に戻すイベントを購読
                Action action = () => SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
                // ExecuteFirstAction runs the subscribe action and returns a key, along with the
                // flag and the log text passed here. Dispose needs this stored key to run the
                // matching unsubscribe.
                m_displaySettingsChangedEventKey = CIwPairAction.ExecuteFirstAction(
                    action,
                    true,
                    string.Format(CultureInfo.CurrentCulture, "{0}.{1} : {2}.{3} += {4}",
                      nameof(CDtResidentWindowManager), nameof(residentWindow),
                      nameof(SystemEvents), nameof(SystemEvents.DisplaySettingsChanged),
                      "SystemEvents_DisplaySettingsChanged"));
            }
        }

        /// <summary>
        /// 常駐Window上のCanvasに描画を行うデリゲート
        /// </summary>
        /// <param name="i_action">常駐Window上のCanvasに描画を行うデリゲート</param>
        public void Action(Action<Canvas> i_action)
        {
            if (i_action == null)
            {
                throw new ArgumentNullException("i_action");
            }

            this.residentWindow();
            // The delegate receives the canvas created with the window. All children are cleared
            // right after the delegate returns, so nothing stays between calls. If the delegate
            // throws, the clear is skipped.
            var resident_canvas = this._residentWindow.Content as Canvas;
            // 常駐Windowにアクセス
            i_action.Invoke(resident_canvas);

            // 測定終了
            resident_canvas.Children.Clear();
        }

        /// <summary>
        /// ディスプレイの設定が変更された時に発生するイベント
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント引数</param>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // After Dispose the window field is null, so a display change that still arrives does
            // nothing.
            if (this._residentWindow != null)
            {
                this._residentWindow.Left = SystemParameters.VirtualScreenWidth;
                this._residentWindow.Top = SystemParameters.VirtualScreenHeight;
            }
        }

        /// <summary>
        /// インスタンスのリソースを破棄します
        /// </summary>
        /// <param name="i_disposing">現在のインスタンスがマネージドリソースを
        ///     破棄する場合は True。
        ///     アンマネージドリソースによって参照されているオブジェクトを破棄する場合は False。</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    new object[] { i_disposing });

                if (!this.m_disposed)
                {
                    // The window is closed and the event unsubscribed only when disposing is true
                    // and a window exists. The disposed flag is set in every case, so a later call
                    // does nothing.
                    if (i_disposing && _residentWindow != null)
                    {
                        this._residentWindow.Close();
                        this._residentWindow = null;
                        // The key is present only if residentWindow ran its subscription. The key
                        // is cleared once used.
                        if (m_displaySettingsChangedEventKey != null)
                        {
                            // アクションを取得して購読を解除
                            Action action = () => SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
                            CIwPairAction.ExecuteSecondAction(
                                m_displaySettingsChangedEventKey, action);
                            m_displaySettingsChangedEventKey = null;
                        }
                    }

                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                        "Return = {0}", new object[] { });
            }
        }
    }
}
