/*
 * Draws a selection rectangle outline over the element it decorates. Setting SelectionRect or
 * RenderPen triggers a new render through AffectsRender. On render, the rectangle is first clamped
 * to the scrolled viewport when the element implements IScrollInfo. It is then stroked as four
 * lines with RenderPen. An empty SelectionRect draws nothing, so assigning Rect.Empty hides the
 * outline.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane
{
  /// <summary>
  /// 選択矩形Adornerクラス。
  /// </summary>
  class CDtSelectionRectAdorner : Adorner
  {
    /// <summary>
    /// 選択矩形依存関係プロパティ。
    /// </summary>
    public static readonly DependencyProperty SelectionRectProperty =
        DependencyProperty.Register( "SelectionRect", typeof( Rect ),
                                       typeof( CDtSelectionRectAdorner ), 
                                       new FrameworkPropertyMetadata( Rect.Empty, FrameworkPropertyMetadataOptions.AffectsRender ));

    /// <summary>
    /// 描画Pen依存関係プロパティ。
    /// </summary>
    public static readonly DependencyProperty RenderPenProperty =
        DependencyProperty.Register( "RenderPen", typeof( Pen ),
                                        typeof( CDtSelectionRectAdorner ), 
                                        new FrameworkPropertyMetadata( null, FrameworkPropertyMetadataOptions.AffectsRender ));

    /// <summary>
    /// 選択矩形を取得/設定する。
    /// </summary>
    /// <value>選択矩形。マウス座標で表現する。</value>
    public Rect SelectionRect
    {
      get
      {
        return (Rect)GetValue( SelectionRectProperty );
      }
      set
      {
        SetValue( SelectionRectProperty, value );
      }
    }

    /// <summary>
    /// 描画Penを取得/設定する。
    /// </summary>
    /// <value>描画Pen。</value>
    public Pen RenderPen
    {
      get
      {
        return (Pen)GetValue( RenderPenProperty );
      }
      set
      {
        SetValue( RenderPenProperty, value );
      }
    }

    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="i_adornedElement">Adornerを付加するUIElement。</param>
    internal CDtSelectionRectAdorner( UIElement i_adornedElement )
      : base( i_adornedElement )
    {
    }

    /// <summary>
    /// 文字表現を取得する。
    /// </summary>
    /// <returns>文字表現。</returns>
    public override string ToString()
    {
      // Gives a debug text with the base description and both property values.
      StringBuilder buffer = new StringBuilder();
      buffer.Append( "Base: " ).Append( base.ToString() );
      buffer.Append( " SelectionRect: " ).Append( SelectionRect );
      buffer.Append( " RenderPen: " ).Append( RenderPen );
      return buffer.ToString();
    }

    protected override void OnRender( DrawingContext drawingContext )
    {
      if ( drawingContext != null )
      {
        // Rect.Empty is the registered default, so nothing is drawn until a rectangle is assigned.
        if ( !SelectionRect.IsEmpty )
        {
          // 描画矩形を算出する
          Rect renderRect = calculateRenderRect();

          // 点線矩形の描画
          drawingContext.DrawLine( RenderPen, renderRect.TopLeft, renderRect.BottomLeft );
          drawingContext.DrawLine( RenderPen, renderRect.TopLeft, renderRect.TopRight );
          drawingContext.DrawLine( RenderPen, renderRect.TopRight, renderRect.BottomRight );
          drawingContext.DrawLine( RenderPen, renderRect.BottomLeft, renderRect.BottomRight );
        }
      }
    }

    #region プライベートメソッド

    /// <summary>描画矩形を算出する。</summary>
    /// <returns>描画矩形。</returns>
    private Rect calculateRenderRect()
    {
      Rect renderRect = SelectionRect;

      // For elements that do not scroll, the selection rectangle is drawn exactly as given.
      IScrollInfo scrollInfo = AdornedElement as IScrollInfo;
      if ( scrollInfo != null )
      {
        // 描画矩形
        Point topLeft = SelectionRect.TopLeft;
        Point bottomRight = SelectionRect.BottomRight;

        // 現在の表示範囲からはみ出していないか
        if ( topLeft.Y < scrollInfo.VerticalOffset )
        {
          // For example, with VerticalOffset 100 and a selection spanning Y 50 to 250, the top
          // edge moves to 100 and the drawn height becomes 150.
          topLeft.Y = scrollInfo.VerticalOffset;
        }
        else if ( scrollInfo.VerticalOffset + scrollInfo.ViewportHeight < bottomRight.Y )
        {
          // With VerticalOffset 100 and ViewportHeight 300, a bottom at 450 is pulled back to 400,
          // the lower edge of the visible area.
          bottomRight.Y = scrollInfo.VerticalOffset + scrollInfo.ViewportHeight;
        }

        // The horizontal axis follows the same rule, using HorizontalOffset and ViewportWidth.
        if ( topLeft.X < scrollInfo.HorizontalOffset )
        {
          topLeft.X = scrollInfo.HorizontalOffset;
        }
        else if ( scrollInfo.HorizontalOffset + scrollInfo.ViewportWidth < bottomRight.X )
        {
          bottomRight.X = scrollInfo.HorizontalOffset + scrollInfo.ViewportWidth;
        }

        // The Rect constructor that takes two points orders the corners itself, so the result
        // always has a non-negative width and height.
        renderRect = new Rect( topLeft, bottomRight );
      }

      return renderRect;
    }

    #endregion
  }
}
