using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// ListView色セット列挙型
    /// </summary>
    public enum DtListViewStyle
    {
        /// <summary>
        /// システム色
        /// </summary>
        SystemColor,

        /// <summary>
        /// デスクトップの色
        /// </summary>
        DesktopColor,
    }
}
