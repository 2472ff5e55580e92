/*
 * Positions an insertion line along one side of a target rectangle for the work pane. The base
 * adorner supplies the line. GetInsertMarkRect turns a rectangle and a direction into a
 * zero-thickness rectangle lying on the chosen edge. SetInsertMark uses that result to set the
 * line's start and end points: horizontal for Top and Bottom, vertical for Left and Right. Both
 * methods reject an empty rectangle with a logged ArgumentException.
 */
using System;
using System.Linq;

using System.Windows;

using Selnevel.elroVo.Editor.Binder.Editor.CustomControl;

namespace Selnevel.elroVo.Editor.Binder.Editor.View.WorkPane
{
  /// <summary>
  /// ワークペイン用挿入線描画アドーナクラス。
  /// </summary>
  class CDtWorkPaneInsertLineAdorner : CDtAbstractInsertLineAdorner
  {
    /// <summary>ログ出力用クラス名。</summary>
    private const string LOG_CLASS_NAME = "CDtWorkPaneInsertLineAdorner";

    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="i_adornedElement">Adornerを付加する UIElement。</param>
    public CDtWorkPaneInsertLineAdorner( UIElement i_adornedElement )
      : base( i_adornedElement  )
    {
      // The constructor only logs, and all setup is left to the base adorner.
      try
      {
        //--ログ（開始）
        CDtDefines.Logger.LogFunctionStart( LOG_CLASS_NAME + ".CDtWorkPaneInsertLineAdorner",
                                            "Argument1 = {0}", i_adornedElement );
      }

      finally
      {
        //--ログ（終了）
        CDtDefines.Logger.LogFunctionEnd( LOG_CLASS_NAME + ".CDtWorkPaneInsertLineAdorner" );
      }
    }

    /// <summary>
    /// 指定された矩形において、基準方向における挿入線矩形を取得する。
    /// </summary>
    /// <param name="i_rect">対象矩形。</param>
    /// <param name="i_direction">方向。</param>
    /// <returns>指定された矩形において、基準方向における挿入線矩形。</returns>
    /// <exception cref="System.ArgumentException">
    /// 矩形指定が不正な場合など。
    /// </exception>
    public static Rect GetInsertMarkRect( Rect i_rect, DtDirection i_direction )
    {
      // Starts as Rect.Empty, so if the argument check throws, the finally block logs Empty as the
      // return value.
      Rect rect = Rect.Empty;

      try
      {
        //--ログ（開始）
        CDtDefines.Logger.LogFunctionStart(
          LOG_CLASS_NAME + ".GetInsertMarkRect",
          "Argument1 = {0} : Argument2 = {1}", i_rect, i_direction );

        //--引数チェック
        if ( i_rect.IsEmpty )
        {
          ArgumentException ex = new ArgumentException(
                                      "矩形指定が不正", "i_rect" );
          CDtDefines.Logger.LogError( "{0}", ex.Message );
          throw ex;
        }

        //--各種寸法取得
        Point point = i_rect.TopLeft; //--左上座標。
        Size size = i_rect.Size; //--幅高さ。

        //--向きによって計算
        Point from = new Point();
        Point to = new Point();
        // Each case produces a line along one edge. For i_rect at (10,20) with size 100x50, Right
        // gives (110,20) to (110,70), a rectangle of width 0 and height 50. Bottom gives (10,70)
        // to (110,70), a rectangle of width 100 and height 0.
        switch ( i_direction )
        {
        //--ページの上 → （仮想）ページ下 の座標と等しい
        case DtDirection.Right:
          from = new Point( point.X + size.Width, point.Y );
          to = new Point( point.X + size.Width, point.Y + size.Height );
          break;
        //--ページの下 → （仮想）ページ上 の座標と等しい
        case DtDirection.Left:
          from = new Point( point.X, point.Y );
          to = new Point( point.X, point.Y + size.Height );
          break;
        //--ページの左 → （仮想）ページ右 の座標と等しい
        case DtDirection.Top:
          from = new Point( point.X, point.Y );
          to = new Point( point.X + size.Width, point.Y );
          break;
        //--ページの右 → （仮想）ページ左 の座標と等しい
        case DtDirection.Bottom:
          from = new Point( point.X, point.Y + size.Height );
          to = new Point( point.X + size.Width, point.Y + size.Height );
          break;
        }

        //--矩形作成
        rect = new Rect( from, to );

      }

      finally
      {
        //--ログ（終了）
        CDtDefines.Logger.LogFunctionEnd(
          LOG_CLASS_NAME + ".GetInsertMarkRect",
          "Return = {0}", rect );
      }

      return rect;

    }

    /// <summary>
    /// 情報付き文字列を取得する。
    /// </summary>
    /// <returns>文字列</returns>
    public override string ToString()
    {
        // Adds nothing beyond the base description.
        return  string.Format( System.Globalization.CultureInfo.CurrentCulture,
                               "Base: {0}", base.ToString() );
    }

    /// <summary>挿入マークをセット。</summary>
    /// <param name="i_rect">対象矩形。</param>
    /// <param name="i_direction">方向。</param>
    public void SetInsertMark( Rect i_rect, DtDirection i_direction )
    {
      try
      {
        //--ログ（開始）
        CDtDefines.Logger.LogFunctionStart(
          LOG_CLASS_NAME + ".SetInsertMark",
          "Argument1 = {0} : Argument2 = {1}", i_rect, i_direction );

        //--引数チェック
        if ( i_rect.IsEmpty )
        {
          // The empty check runs here before GetInsertMarkRect is called, so the error is logged
          // under this method and the insertion line is not touched.
          ArgumentException ex = new ArgumentException(
                                      "矩形指定が不正", "i_rect" );
          CDtDefines.Logger.LogError( "{0}", ex.Message );
          throw ex;
        }

        //--矩形取得
        Rect rect = GetInsertMarkRect( i_rect, i_direction );

        //--値指定
        if ( i_direction.Equals( DtDirection.Top ) || i_direction.Equals( DtDirection.Bottom ) )
        {
          // For Top and Bottom the mark rectangle has zero height, so the edge from TopLeft to
          // TopRight is the whole horizontal line.
          InsertLine.StartPoint = rect.TopLeft;
          InsertLine.EndPoint = rect.TopRight;
        }
        else
        {
          // For Left, Right and any other direction, the line runs vertically from TopLeft to
          // BottomLeft, which spans the zero-width mark rectangle.
          InsertLine.StartPoint = rect.TopLeft;
          InsertLine.EndPoint = rect.BottomLeft;
        }

      }

      finally
      {
        //--ログ（終了）
        CDtDefines.Logger.LogFunctionEnd(
          LOG_CLASS_NAME + ".SetInsertMark" );
      }
    }
  }
}
