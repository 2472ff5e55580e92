/*
 * Holds a polyline overlay item whose bend points and stroke width are each kept twice: once as
 * unscaled originals and once as values derived for the current scale. Callers fill OriginalPoints
 * and OriginalLineThickness, and ChangeScale then rebuilds Points and LineThickness from them, so
 * the scaled values match the originals only after a ChangeScale call. Clone, Equals and
 * GetHashCode each cover both point lists and the stroke settings. The constructor, ChangeScale
 * and Clone log a start entry and an end entry around their work.
 */
namespace Selnevel.elroVo.Binder.Preview
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using System.Windows;
  using System.Windows.Media;
  using Selnevel.iW.Common.Library.Log;

  /// <summary>
  /// ライン要素情報クラスです
  /// </summary>
  internal class CDtAdornerItemLine : CDtAdornerItem
  {
    /// <summary>ログに出力するクラス名</summary>
    private const string LOG_CLASS_NAME = "CDtAdornerItemLine";

    #region プロパティ

    /// <summary>
    /// 要素の種類を取得します
    /// </summary>
    public override DtAdornerItemKind Kind
    {
      get
      {
        return DtAdornerItemKind.Line;
      }
    }

    /// <summary>
    /// ライン要素の折れ点情報を取得します
    /// </summary>
    public List<Point> Points
    {
      get
      {
        // Returns the live list rather than a copy; anything a caller adds here directly is thrown
        // away by the next ChangeScale, which clears and rebuilds this list.
        return this._points;
      }
    }

    /// <summary>
    /// ライン要素の折れ点情報（スケールが加算されていない場合のもの）を取得
    /// </summary>
    public List<Point> OriginalPoints
    {
      get
      {
        // Also returned live; this list is the source ChangeScale scales from, so edits made here
        // show up in Points only after the next ChangeScale.
        return this._originalPoints;
      }
    }

    /// <summary>
    /// ライン要素の線パターンを取得または設定します
    /// </summary>
    public DoubleCollection LinePattern { get; set; }

    /// <summary>
    /// ライン要素の線太さを取得または設定します
    /// </summary>
    /// <remarks>
    /// スケールを加算した後の線の太さです
    /// </remarks>
    public double LineThickness { get; set; }

    /// <summary>
    /// ライン要素の線太さを取得または設定します
    /// </summary>
    /// <remarks>
    /// スケールを加算する前の線の太さです
    /// </remarks>
    public double OriginalLineThickness { get; set; }

    /// <summary>
    /// ライン要素の線色を取得または設定します
    /// </summary>
    public System.Drawing.Color LineColor { get; set; }

    #endregion // プロパティ

    #region フィールド
    /// <summary>ライン要素の折れ点情報</summary>
    private List<Point> _points = new List<Point>();

    /// <summary>ライン要素の折れ点情報（スケールが加算されていない場合のもの）</summary>
    private List<Point> _originalPoints = new List<Point>();

    #endregion  // フィールド

    #region コンストラクタ
    /// <summary>
    /// コンストラクタ
    /// デフォルトコンストラクタです
    /// </summary>
    public CDtAdornerItemLine()
    {
      string methodName = CDtAdornerItemLine.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor");
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(methodName);

        // 処理なし
      }
      finally
      {
        // Placed in finally so that each start entry gets a matching end entry.
        CDtDefines.LOGGER.LogFunctionEnd(methodName);
      }
    }
    #endregion // コンストラクタ

    #region オーバーライドメソッド

    /// <summary>
    /// 文字列に変換します
    /// </summary>
    /// <returns>文字列</returns>
    public override string ToString()
    {
      // Passes label and value pairs, covering the base item's text, both point lists and every
      // stroke property, formatted with the current culture.
      return CIwToStringFormatter.Format(
          CultureInfo.CurrentCulture,
          "Base", base.ToString(),
          "Kind", this.Kind,
          "Points", this.Points,
          "OriginalPoints", this.OriginalPoints,
          "LinePattern", this.LinePattern,
          "LineThickness", this.LineThickness,
          "OriginalLineThickness", this.OriginalLineThickness,
          "LineColor", this.LineColor);
    }

    /// <summary>
    /// 倍率を変更する。
    /// </summary>
    /// <param name="i_scale">倍率（0 より大きい値を指定。1 は等倍）</param>
    public override void ChangeScale(double i_scale)
    {
      string methodName = CDtAdornerItemLine.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ChangeScale");

      try
      {
        CDtDefines.LOGGER.LogFunctionStart(methodName, "Argument1 = {0}", i_scale);

        // Zero or negative scales are rejected before base.ChangeScale runs, so a bad value leaves
        // the item unchanged; the finally block still logs the end entry.
        if (0 >= i_scale)
        {
          throw new ArgumentOutOfRangeException("i_scale");
        }

        // Lets the base class apply the scale before the line-specific values are derived.
        base.ChangeScale(i_scale);

        //----------
        // 折れ点
        this.Points.Clear();
        // Scaling always starts from the originals, so calling with 2 and then 3 gives three times
        // the original, not six; for example, a thickness of 2 at scale 1.5 becomes 3.
        this.LineThickness = this.OriginalLineThickness * i_scale;
        foreach (Point originalPoint in this.OriginalPoints)
        {
          // Each coordinate is multiplied separately, so (10, 20) at scale 1.5 becomes (15, 30);
          // Points ends with the same count and order as OriginalPoints.
          Point scaledPoint = new Point(originalPoint.X * i_scale, originalPoint.Y * i_scale);
          this.Points.Add(scaledPoint);
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(methodName);
      }
    }

    /// <summary>
    /// このインスタンスのコピーを返す。
    /// </summary>
    /// <returns>コピーされたインスタンス</returns>
    public override CDtAdornerItem Clone()
    {
      string methodName = CDtAdornerItemLine.LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Clone");
      // Created before the try so that the finally block can log it as the return value.
      CDtAdornerItemLine clone = new CDtAdornerItemLine();

      try
      {
        CDtDefines.LOGGER.LogFunctionStart(methodName);

        clone.OriginalItemArea = new Rect(this.OriginalItemArea.Location, this.OriginalItemArea.Size);
        clone.ItemArea = new Rect(this.ItemArea.Location, this.ItemArea.Size);
        clone.Opacity = this.Opacity;
        // DoubleCollection is a reference type and is assigned rather than copied, so the clone
        // and the source share one pattern instance.
        clone.LinePattern = this.LinePattern;
        clone.LineThickness = this.LineThickness;
        clone.OriginalLineThickness = this.OriginalLineThickness;
        clone.LineColor = this.LineColor;
        // Point is a structure, so each Add copies the value into the clone's own list; the clone
        // keeps the current scaled points without needing a ChangeScale call.
        foreach (Point point in this.Points)
        {
          clone.Points.Add(point);
        }

        foreach (Point originalPoint in this.OriginalPoints)
        {
          clone.OriginalPoints.Add(originalPoint);
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(methodName, "Return = {0}", clone);
      }

      return clone;
    }

    /// <summary>
    /// 指定オブジェクトが等しいかどうか比較する。
    /// </summary>
    /// <param name="obj">比較対象オブジェクト</param>
    /// <returns>等しい場合 True、等しくない場合 False</returns>
    public override bool Equals(object obj)
    {
      bool result = false;

      try
      {
        // Null or an object of another type makes the cast yield null, which leaves result false.
        CDtAdornerItemLine other = obj as CDtAdornerItemLine;

        if (other != null)
        {
          // 自クラス、及び、親クラスでヌルか型が違う場合は処理をおわる
          result = base.Equals(other) && this.LineThickness.Equals(other.LineThickness) && this.LineColor.Equals(other.LineColor);
          if (result)
          {
            // Two null patterns count as equal and one null pattern against a set one counts as
            // unequal; two set patterns must hold the same values in the same order.
            if ((this.LinePattern != null) && (other.LinePattern != null))
            {
              result = this.LinePattern.SequenceEqual(other.LinePattern);
            }
            else if ((this.LinePattern == null) && (other.LinePattern == null))
            {
              // 処理なし
            }
            else
            {
              result = false;
            }

            if (result)
            {
              // The lists must match element by element in order, so the same points in a
              // different order, or one extra point, make the items unequal.
              result = this.Points.SequenceEqual(other.Points);
            }

            if (result)
            {
              result = this.OriginalPoints.SequenceEqual(other.OriginalPoints);
            }
          }
        }
      }
      catch (Exception e)
      {
        // Logs the exception, then rethrows it with a bare throw, which keeps the original stack
        // trace.
        CDtDefines.LOGGER.LogErrorException(e);
        throw;
      }
      finally
      {
        // 処理なし
      }

      return result;
    }

    /// <summary>
    /// このインスタンスのハッシュコードを取得する。
    /// </summary>
    /// <returns>ハッシュコード</returns>
    public override int GetHashCode()
    {
        int hashCode = 0;
      try
      {
        // XORs every value Equals compares and folds each list with multiply-by-31 so that element
        // order counts. The two point lists start from different seeds, 0 and 17. At scale 1 both
        // lists hold the same points: a single point p folds to h(p) in one list and to 527 ^ h(p)
        // in the other, and these XOR to 527 instead of cancelling to 0.
        hashCode = base.GetHashCode() ^
          this.Points.Aggregate(0, (h, p) => (h * 31) ^ p.GetHashCode()) ^
          this.OriginalPoints.Aggregate(17, (h, p) => (h * 31) ^ p.GetHashCode()) ^
          (this.LinePattern == null ? 0 : this.LinePattern.Aggregate(0, (h, d) => (h * 31) ^ d.GetHashCode())) ^
          this.LineThickness.GetHashCode() ^
          this.LineColor.GetHashCode();
      }
      catch (Exception e)
      {
        CDtDefines.LOGGER.LogErrorException(e);
        throw;
      }
      finally
      {
        // 処理なし
      }

      return hashCode;
    }
    #endregion // オーバーライドメソッド
  }
}
