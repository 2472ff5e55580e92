using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// 「ツール」リボンタブ。タブのリソースにあるリボングループ (OLE、Bates番号) を、ビューモデルが並べる。
    /// </summary>
    public partial class CDtToolRibbonTab : RibbonTab
    {
        /// <summary>
        /// 「ツール」リボンタブを生成する
        /// </summary>
        public CDtToolRibbonTab()
        {
            this.InitializeComponent();
        }
    }
}
