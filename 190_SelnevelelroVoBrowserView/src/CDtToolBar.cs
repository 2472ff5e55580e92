/*
 * A WPF ToolBar subclass that adds no members or behavior of its own.
 */
using System.Windows.Controls;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// ツールバー
    /// </summary>
    public class CDtToolBar : ToolBar
    {
        public CDtToolBar()
        {
        }
    }
}
