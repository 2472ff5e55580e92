/*
 * Abstract WPF adorner that paints one line geometry over the element it decorates, using a brush
 * and a pen held in dependency properties. The constructor turns off hit testing for the adorner
 * and creates an empty LineGeometry in InsertLine. Derived classes can move or replace InsertLine
 * through its protected setter. OnRender draws that geometry with the current RenderBrush and
 * RenderPen. Both properties are registered with AffectsRender, so assigning either one
 * invalidates the adorner and causes a redraw.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// 展開先挿入線表示抽象クラス。
    /// </summary>
    public abstract class CDtAbstractInsertLineAdorner : Adorner
    {
        /// <summary>
        /// ログ用クラス名。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtAbstractInsertLineAdorner";
        #region フィールド定義
        /// <summary>
        /// 描画する <see cref="Brush"/>。依存プロパティ。
        /// </summary>
        public static readonly DependencyProperty RenderBrushProperty =
            DependencyProperty.Register("RenderBrush", typeof(Brush), typeof(CDtAbstractInsertLineAdorner),
                new FrameworkPropertyMetadata(default(Brush), FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// 描画する <see cref="Pen"/>。依存プロパティ。
        /// </summary>
        public static readonly DependencyProperty RenderPenProperty =
            DependencyProperty.Register("RenderPen", typeof(Pen), typeof(CDtAbstractInsertLineAdorner),
                new FrameworkPropertyMetadata(default(Pen), FrameworkPropertyMetadataOptions.AffectsRender));
        #endregion フィールド定義

        #region プロパティ定義
        /// <summary>
        /// 描画する <see cref="Brush"/>。
        /// </summary>
        public Brush RenderBrush
        {
            // Returns the local, styled or default value; the registered default is null, so
            // nothing is filled until a brush is assigned.
            get { return (Brush)this.GetValue(RenderBrushProperty); }
            set { this.SetValue(RenderBrushProperty, value); }
        }

        /// <summary>
        /// 描画する <see cref="Pen"/>。
        /// </summary>
        public Pen RenderPen
        {
            // Null by default; see OnRender for what a null pen means for the drawn line.
            get { return (Pen)this.GetValue(RenderPenProperty); }
            set { this.SetValue(RenderPenProperty, value); }
        }

        /// <summary>
        /// 描画する挿入線。
        /// </summary>
        protected LineGeometry InsertLine { get; set; }
        #endregion プロパティ定義

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_adornedElement">装飾対象の要素。</param>
        protected CDtAbstractInsertLineAdorner(UIElement i_adornedElement)
            : base(i_adornedElement)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".CDtAbstractInsertLineAdorner", "Argument1 = {0}", i_adornedElement);
                // Hit tests pass through the adorner, so the line never takes mouse input away
                // from the elements beneath it.
                this.IsHitTestVisible = false;
                // A new LineGeometry has both StartPoint and EndPoint at (0,0), so the drawn line
                // has no length until it is moved.
                this.InsertLine = new LineGeometry();
            }
            finally
            {
                // Runs from finally, so the end entry is logged even when the constructor throws.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".CDtAbstractInsertLineAdorner", null);
            }
        }

        /// <summary>
        /// 文字列表現を返します。
        /// </summary>
        /// <returns>文字列表現を返します。</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Base: ").Append(base.ToString());
            builder.Append(" RenderBrush: ").Append(this.RenderBrush);
            builder.Append(" RenderPen: ").Append(this.RenderPen);
            return builder.ToString();
        }

        /// <summary>
        /// 挿入線を描画します。
        /// </summary>
        /// <param name="drawingContext">描画先。</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".OnRender", "Argument1 = {0}", drawingContext);
                if (drawingContext == null)
                    throw new ArgumentNullException("drawingContext");
                // Either the brush or the pen may be null. A line encloses no area, so the pen is
                // what makes it visible, and a null pen leaves nothing visible.
                drawingContext.DrawGeometry(this.RenderBrush, this.RenderPen, this.InsertLine);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".OnRender", null);
            }
        }
    }
}
