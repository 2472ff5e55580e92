/*
 * Code-behind for the property pane title that only loads its markup.
 */
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.View
{
    /// <summary>
    /// プロパティーペインのタイトル。
    /// </summary>
    public partial class CDtPropertyPaneTitleView : UserControl
    {
        /// <summary>
        /// インスタンスを初期化します。（DataContext はバインダー編集モードが設定する）
        /// </summary>
        public CDtPropertyPaneTitleView()
        {
            this.InitializeComponent();
        }
    }
}
