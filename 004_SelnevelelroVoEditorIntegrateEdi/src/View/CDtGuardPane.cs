using System.Collections.Generic;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// メインウィンドウのペインのガード。起動中や出力・アップロードの間、ペインがマウス操作を受けないようにする。
    /// </summary>
    /// <remarks>
    /// Guarding turns off hit testing on the ribbon, navigation, work, property and status bar
    /// panes and remembers each pane's own setting; removing the guard restores those settings.
    /// Guarding an already guarded window changes nothing.
    /// </remarks>
    public class CDtGuardPane
    {
        #region フィールド

        /// <summary>ガード中のペインとガード前のヒットテストの設定</summary>
        private readonly Dictionary<UIElement, bool> m_guardedPanes = new Dictionary<UIElement, bool>();

        #endregion

        #region 公開メソッド

        /// <summary>
        /// ウィンドウのペインをガードする
        /// </summary>
        /// <param name="i_window">メインウィンドウ</param>
        public void AddPaneGuard(CDtMainWindow i_window)
        {
            if (i_window == null)
            {
                return;
            }

            foreach (UIElement pane in getPanes(i_window))
            {
                if (pane != null && !this.m_guardedPanes.ContainsKey(pane))
                {
                    this.m_guardedPanes.Add(pane, pane.IsHitTestVisible);
                    pane.IsHitTestVisible = false;
                }
            }
        }

        /// <summary>
        /// ウィンドウのペインのガードを解除する
        /// </summary>
        /// <param name="i_window">メインウィンドウ</param>
        public void RemovePaneGuard(CDtMainWindow i_window)
        {
            if (i_window == null)
            {
                return;
            }

            foreach (UIElement pane in getPanes(i_window))
            {
                bool isHitTestVisible;
                if (pane != null && this.m_guardedPanes.TryGetValue(pane, out isHitTestVisible))
                {
                    pane.IsHitTestVisible = isHitTestVisible;
                    this.m_guardedPanes.Remove(pane);
                }
            }
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// ウィンドウのペイン
        /// </summary>
        /// <param name="i_window">メインウィンドウ</param>
        /// <returns>ペイン</returns>
        private static IEnumerable<UIElement> getPanes(CDtMainWindow i_window)
        {
            return new UIElement[] { i_window.Ribbon, i_window.Navigation, i_window.WorkPaneFrame, i_window.PropertyPane, i_window.StatusBar };
        }

        #endregion
    }
}
