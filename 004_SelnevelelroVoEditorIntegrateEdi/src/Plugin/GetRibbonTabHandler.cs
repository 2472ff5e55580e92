using System.Windows.Controls.Ribbon;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// リボンタブを取得する処理
    /// </summary>
    /// <returns>リボンタブ</returns>
    public delegate RibbonTab GetRibbonTabHandler();
}
