using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane {
    /// <summary>
    /// CDtWorkPaneScrollViewer
    /// </summary>
    /// <remarks>
    /// CDtWorkPaneScrollViewer override ScrollViewer for CDtWorkPane control.
    /// This control can get actual vertical offset when Scroll changed event is raise.
    /// Unlike horizontal offset that same size of scroll position,
    /// Vertical offset don't have same size. so we should store actual vertical offset.
    /// </remarks>
    internal class CDtWorkPaneScrollViewer : ScrollViewer {
        #region DependencyProperty

        /// <summary>
        /// ActualVerticalOffset
        /// </summary>
        public static readonly DependencyProperty ActualVerticalOffsetProperty = DependencyProperty.Register("ActualVerticalOffset", typeof(Double), typeof(CDtWorkPaneScrollViewer));
        #endregion

        #region 入出力パラメータプロパティの定義
        /// <summary>
        /// 入出力パラメータ：ActualVerticalOffset
        /// </summary>
        public Double ActualVerticalOffset {
            get {
                return (Double)GetValue(ActualVerticalOffsetProperty);
            }
            set {
                SetValue(ActualVerticalOffsetProperty, value);
            }
        }
        #endregion

        #region 初期化処理(本体・コンストラクタ)

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtWorkPaneScrollViewer() {
        }
        #endregion

        #region ScrollViewer の仮想メソッド

        /// <summary>
        /// オブジェクトが持つ文字列表現を返します。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString() {
            return String.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }

        /// <summary>
        /// Call OnKeyDown manually.
        /// </summary>
        /// <param name="i_args">i_args</param>
        /// <remarks>
        /// CDtPageView is child control of CDtScrollViewer.
        /// CDtWorkPaneScrollViewer don't override OnKeyDown, because CDtScrollViewer consume the command.
        /// CDtPageView's keydown event can execute only by calling manually.
        /// </remarks>
        internal void KeyDownEventRoute(KeyEventArgs i_args) {
            // Exposes the protected ScrollViewer.OnKeyDown, so its default key scrolling runs only
            // for keys routed here explicitly.
            base.OnKeyDown(i_args);
        }

        /// <summary>
        /// Grab a ScrollInfo of ScrollViewer in WPF. Calculate real offset.
        /// In case more than 1517 pages, VericalOffset isn't equal real offset of page.
        /// </summary>
        /// <param name="i_args">Event args</param>
        protected override void OnScrollChanged(ScrollChangedEventArgs i_args) {
            //Initialize value for avoid NULL.
            Double realVerticalOffset = i_args.VerticalOffset;

            // When the scroll info is a CDtLayoutPanel, its own vertical offset replaces the
            // event's value. Otherwise the event's VerticalOffset is stored as is.
            CDtLayoutPanel ScrollInfo = this.ScrollInfo as CDtLayoutPanel;
            if (ScrollInfo != null) {
                realVerticalOffset = ScrollInfo.GetActualVerticalOffset();
            }
            // This is set before the base call, which raises ScrollChanged. Handlers of that event
            // therefore already see the new ActualVerticalOffset.
            ActualVerticalOffset = realVerticalOffset;

            base.OnScrollChanged(i_args);
        }
        #endregion
    }
}
