using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Finds the edit box of the focused item of the browser's panes (the part of the view getters that
    /// needs the edit box control).
    /// </summary>
    public static partial class CDtViewGetUtility
    {
        #region 公開メソッド

        /// <summary>
        /// Returns the edit box of the focused item in the first of the panes that holds the
        /// keyboard focus: the edit box around the focused element, or the one inside it (a
        /// focused list or tree item).
        /// </summary>
        /// <param name="i_panes">panes, in order of precedence</param>
        /// <returns>edit box, or null when no pane holds the focus or the focused item has none</returns>
        public static CDtEditBox GetFocusedItemEditBox(params UserControl[] i_panes)
        {
            if (i_panes == null)
            {
                return null;
            }
            DependencyObject focused = Keyboard.FocusedElement as DependencyObject;
            if (focused == null)
            {
                return null;
            }
            foreach (UserControl pane in i_panes)
            {
                if (pane == null || !pane.IsKeyboardFocusWithin)
                {
                    continue;
                }
                CDtEditBox editBox = FindVisualAncestorEx<CDtEditBox>(focused) ?? FindVisualChildEx<CDtEditBox>(focused);
                if (editBox != null)
                {
                    return editBox;
                }
            }
            return null;
        }
        #endregion 公開メソッド
    }
}
