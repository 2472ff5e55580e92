/*
 * Code-behind for the extended print ribbon tab that only loads its markup; its content and
 * behavior come from the markup and its data context.
 */
using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Binder.Editor.View
{
    /// <summary>
    /// 「拡張印刷」リボンタブ。タブのリソースにあるリボングループを、CDtExtraPrintRibbonViewModel が並べる。
    /// </summary>
    public partial class CDtExtraPrintRibbonView : RibbonTab
    {
        /// <summary>
        /// インスタンスを初期化します。（DataContext はバインダー編集モードが設定する）
        /// </summary>
        public CDtExtraPrintRibbonView()
        {
            this.InitializeComponent();
        }
    }
}
