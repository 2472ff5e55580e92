/*
 * Declares a parameterless callback type that answers with a bool.
 */
using System.Windows;

namespace Selnevel.elroVo.Editor.Layout.UI
{
    public delegate bool CanSwitchRibbonTabHandler();
}
