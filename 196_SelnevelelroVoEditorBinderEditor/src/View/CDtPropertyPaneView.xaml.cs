using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.View
{
    /// <summary>
    /// プロパティーペイン。印刷テンプレート・印刷設定・ページ設定を CDtPropertyPaneViewModel から表示する。
    /// </summary>
    public partial class CDtPropertyPaneView : UserControl
    {
        /// <summary>
        /// インスタンスを初期化します。（DataContext はバインダー編集モードが設定する）
        /// </summary>
        public CDtPropertyPaneView()
        {
            this.InitializeComponent();
        }
    }
}
