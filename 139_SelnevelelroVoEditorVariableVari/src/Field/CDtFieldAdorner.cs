using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Field
{
    /// <summary>
    /// フィールドの枠 (リサイズハンドル) を表示するアドーナーです。
    /// </summary>
    /// <remarks>
    /// The adorner shows one control over the adorned element (a field's ContentUI or ImageFrame)
    /// and stretches it to the element's size. UIUtility.GetFieldAdornerControl finds the control
    /// through this class, and CDtUIFieldViewModel shows, hides and disables it with the field's
    /// selection.
    /// </remarks>
    public class CDtFieldAdorner : Adorner
    {
        /// <summary>
        /// アドーナーに表示するコントロール
        /// </summary>
        private FrameworkElement m_control;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_adornedElement">枠を表示する要素</param>
        /// <param name="i_control">アドーナーに表示するコントロール</param>
        public CDtFieldAdorner(UIElement i_adornedElement, FrameworkElement i_control)
            : base(i_adornedElement)
        {
            if (i_control == null)
            {
                throw new ArgumentNullException("i_control");
            }

            this.m_control = i_control;
            // The control is both the logical and the visual child, so elements inside it find
            // this adorner as their parent and it takes part in hit testing.
            this.AddLogicalChild(this.m_control);
            this.AddVisualChild(this.m_control);
        }

        /// <summary>
        /// アドーナーに表示するコントロール
        /// </summary>
        public FrameworkElement Control
        {
            get { return this.m_control; }
        }

        /// <summary>
        /// ビジュアル子要素の数 (コントロールひとつ)
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        /// <summary>
        /// ビジュアル子要素を取得します。
        /// </summary>
        /// <param name="index">インデックス (0 のみ)</param>
        /// <returns>コントロール</returns>
        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return this.m_control;
        }

        /// <summary>
        /// コントロールを装飾対象の要素の大きさで測定します。
        /// </summary>
        /// <param name="constraint">制約</param>
        /// <returns>装飾対象の要素の大きさ</returns>
        protected override Size MeasureOverride(Size constraint)
        {
            Size size = this.AdornedElement.RenderSize;
            this.m_control.Measure(size);
            return size;
        }

        /// <summary>
        /// コントロールを装飾対象の要素に重ねて配置します。
        /// </summary>
        /// <param name="finalSize">最終的な大きさ</param>
        /// <returns>最終的な大きさ</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            this.m_control.Arrange(new Rect(this.AdornedElement.RenderSize));
            return finalSize;
        }
    }
}
