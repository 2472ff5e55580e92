using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>キーからリボンタブを生成するデリゲート</summary>
    /// <param name="i_key">キー</param>
    /// <returns>リボンタブ</returns>
    public delegate RibbonTab CreateRibbonTabDelegate(string i_key);
}
