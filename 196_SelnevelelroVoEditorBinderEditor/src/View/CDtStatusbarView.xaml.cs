using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.View
{
    /// <summary>
    /// ステータスバー。出力用紙サイズと出力用紙枚数を CDtStatusbarViewModel から表示する。
    /// </summary>
    public partial class CDtStatusbarView : UserControl
    {
        /// <summary>
        /// インスタンスを初期化します。（DataContext はバインダー編集モードが設定する）
        /// </summary>
        public CDtStatusbarView()
        {
            this.InitializeComponent();
        }
    }
}
