using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.View
{
    /// <summary>
    /// 作業ペインでドラッグ中のフィールド範囲を示す矩形です。
    /// </summary>
    /// <remarks>
    /// CDtWorkPaneViewModel adds it to the field collection while the left button drags over the
    /// page (selection or a new field's area), sets its size and canvas position on every move and
    /// removes it when the drag ends; CDtWorkPaneFieldOperation reads the area back from it.
    /// </remarks>
    public class CDtSelectField : Border
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSelectField()
        {
            this.BorderBrush = SystemColors.HighlightBrush;
            this.BorderThickness = new Thickness(1);
            // A see-through fill keeps the page visible; the mouse goes on to the page below.
            this.Background = new SolidColorBrush(Color.FromArgb(0x20, SystemColors.HighlightColor.R, SystemColors.HighlightColor.G, SystemColors.HighlightColor.B));
            this.IsHitTestVisible = false;
        }
    }
}
