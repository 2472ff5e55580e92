/*
 * ListView that starts with the system-color horizontal icon style and switches to another style
 * resource when UseStyle becomes DesktopColor. The change callback acts only on DesktopColor; no
 * other value changes the style. After a template is applied, the StackPanel named
 * HorizontalIconStackPanel is fetched and the wheel handler is attached. From then on, a positive
 * wheel Delta scrolls that panel one line left, and zero or a negative Delta scrolls it one line
 * right. The wheel event is not marked handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// 水平に表示するListView
    /// </summary>
    public class CDtHorizontalIconListView : ListView
    {

        #region 依存プロパティ

        /// <summary>
        /// 表示スタイルを取得または設定するプロパティ。
        /// </summary>
        public DtListViewStyle UseStyle
        {
            get { return (DtListViewStyle)GetValue(UseStyleProperty); }
            set { SetValue(UseStyleProperty, value); }
        }

        /// <summary>
        /// 依存プロパティの登録。
        /// </summary>
        public static readonly DependencyProperty UseStyleProperty =
            DependencyProperty.Register("UseStyle"
                                      , typeof(DtListViewStyle)
                                      , typeof(CDtHorizontalIconListView)
                                      , new FrameworkPropertyMetadata(DtListViewStyle.SystemColor,
                                                                      onValueChanged));
        #endregion

        /// <summary>
        /// ListViewItemパネルとして使用しているStackPanelのインスタンス
        /// </summary>
        private StackPanel m_stackPanel;

        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        public CDtHorizontalIconListView()
        {
            // FindResource throws if the key cannot be resolved from this control. Because the
            // change callback does not run for the default SystemColor value, this line is what
            // applies the initial style.
            this.Style = this.FindResource("ListViewStyle_HorizontalIcon_SystemColor") as Style;
        }

        /// <summary>
        /// テンプレートが割り当てられました。
        /// </summary>
        /// <remarks>
        /// 割り当てられたテンプレート内の各コントロールを探索し各インスタンスを取得します。
        /// </remarks>
        public override void OnApplyTemplate()
        {
            // The base call runs first. Only after this does the panel lookup happen and the wheel
            // handler get attached, so wheel scrolling works only once a template has been
            // applied.
            base.OnApplyTemplate();

            // StackPanelを取得
            this.m_stackPanel = this.Template.FindName("HorizontalIconStackPanel", this) as StackPanel;

            //マウスホイールイベントの設定
            this.PreviewMouseWheel += itemsPanelMouseWheel;
        }

        /// <summary>
        /// マウスホイール操作時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">イベント送信者</param>
        /// <param name="io_e">マウスホイールイベントオブジェクト</param>
        private void itemsPanelMouseWheel(object i_sender, MouseWheelEventArgs io_e)
        {
            //操作量により判断
            if (io_e.Delta > 0)
            {
                //左へスクロール
                this.m_stackPanel.LineLeft();
            }
            else
            {
                //右へスクロール
                this.m_stackPanel.LineRight();
            }
        }

        /// <summary>
        /// プロパティ値変更時のイベントハンドラ
        /// </summary>
        /// <param name="io_element">対象のCDtHorizontalIconListViewオブジェクト</param>
        /// <param name="io_args">変更値</param>
        private static void onValueChanged(DependencyObject io_element,
                                           DependencyPropertyChangedEventArgs io_args)
        {
            //対象インスタンスを取得
            CDtHorizontalIconListView horizontalIconListView = io_element as CDtHorizontalIconListView;

            //変更後のプロパティ値がDesktopColorの場合
            if ((DtListViewStyle)io_args.NewValue == DtListViewStyle.DesktopColor)
            {
                //DesktopColor用のStyleを適用
                horizontalIconListView.Style = horizontalIconListView.FindResource("ListViewStyle_HorizontalIcon") as Style;
            }
        }
    }
}
