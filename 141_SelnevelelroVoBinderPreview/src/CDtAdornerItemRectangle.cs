/*
 * Holds a rectangle overlay item: an outline width kept both as an unscaled original and as a
 * value derived for the current scale, plus an outline colour. From outside this class the width
 * can be set only through OriginalLineWidth, and ChangeScale derives LineWidth from it. Clone,
 * Equals, GetHashCode and ToString each cover both widths and the colour on top of the base item.
 */
namespace Selnevel.elroVo.Binder.Preview
{
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Media;

  /// <summary>
  /// 長方形要素情報クラスです
  /// </summary>
  internal class CDtAdornerItemRectangle : CDtAdornerItem
  {
    /// <summary>ログに出力するクラス名</summary>
    private const string LOG_CLASS_NAME = "CDtAdornerItemRectangle";

    #region プロパティ

    /// <summary>
    /// 要素の種類を取得します
    /// </summary>
    public override DtAdornerItemKind Kind
    {
      get
      {
        return DtAdornerItemKind.Rectangle;
      }
    }

    /// <summary>
    /// 長方要素情報の線の太さ
    /// </summary>
    /// <remarks>
    /// スケールを加算した後の線の太さです
    /// </remarks>
    public double LineWidth { get; private set; }

    /// <summary>
    /// 長方要素情報の線の太さ
    /// </summary>
    /// <remarks>
    /// スケールを加算する前の線の太さです
    /// </remarks>
    public double OriginalLineWidth { get; set; }

    /// <summary>
    /// ライン要素の線色
    /// </summary>
    public System.Windows.Media.Color LineColor { get; set; }

    #endregion // プロパティ

    #region コンストラクタ
    /// <summary>
    /// コンストラクタ
    /// デフォルトコンストラクタです
    /// </summary>
    public CDtAdornerItemRectangle() : base()
    {
      // A new item starts with zero widths and black until OriginalLineWidth is set and
      // ChangeScale is called.
      this.LineWidth = 0;
      this.OriginalLineWidth = 0;
      // This colour is the WPF System.Windows.Media.Color type, not the System.Drawing.Color used
      // by the line item.
      this.LineColor = System.Windows.Media.Colors.Black;
    }

    #endregion // コンストラクタ

    #region オーバーライドメソッド

    /// <summary>
    /// 倍率を変更する。
    /// </summary>
    /// <param name="i_scale">倍率（0 より大きい値を指定。1 は等倍）</param>
    public override void ChangeScale(double i_scale)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(CDtAdornerItemRectangle.LOG_CLASS_NAME + ".ChangeScale", "Argument1 = {0}", i_scale);

        // Zero or negative scales throw before base.ChangeScale runs, so neither the base state
        // nor LineWidth changes; the finally block still logs the end entry.
        if (0 >= i_scale)
        {
          throw new ArgumentOutOfRangeException("i_scale");
        }

        base.ChangeScale(i_scale);

        // Always derived from the original, so repeated calls do not compound: an original width
        // of 2 gives 1 at scale 0.5 and 6 at scale 3, whatever scale came before.
        this.LineWidth = this.OriginalLineWidth * i_scale;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(CDtAdornerItemRectangle.LOG_CLASS_NAME + ".ChangeScale");
      }
    }

    /// <summary>
    /// このインスタンスのコピーを返す。
    /// </summary>
    /// <returns>コピーされたインスタンス</returns>
    public override CDtAdornerItem Clone()
    {
      string methodName = CDtAdornerItemRectangle.LOG_CLASS_NAME + ".Clone";
      // Created before the try so that the finally block can log it as the return value.
      CDtAdornerItemRectangle clone = new CDtAdornerItemRectangle();

      try
      {
        CDtDefines.LOGGER.LogFunctionStart(methodName);

        clone.OriginalItemArea = new Rect(this.OriginalItemArea.Location, this.OriginalItemArea.Size);
        clone.ItemArea = new Rect(this.ItemArea.Location, this.ItemArea.Size);
        clone.Opacity = this.Opacity;
        // The private setter is reachable inside the class, so the clone keeps the current scaled
        // width without a ChangeScale call.
        clone.LineWidth = this.LineWidth;
        clone.OriginalLineWidth = this.OriginalLineWidth;
        clone.LineColor = this.LineColor;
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
        CDtAdornerItemRectangle other = obj as CDtAdornerItemRectangle;

        if (other != null)
        {
          // Both widths are compared, so two items with the same scaled width but different
          // originals are unequal.
          result =
            base.Equals(other)
            && this.LineWidth.Equals(other.LineWidth)
            && this.OriginalLineWidth.Equals(other.OriginalLineWidth)
            && this.LineColor.Equals(other.LineColor);
        }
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
        // XORs the same values Equals compares, so two items that Equals treats as equal get the
        // same hash as long as their base hashes agree.
        hashCode = base.GetHashCode()
          ^ this.LineWidth.GetHashCode()
          ^ this.OriginalLineWidth.GetHashCode()
          ^ this.LineColor.GetHashCode();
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

      return hashCode;
    }

    /// <summary>
    /// 文字列に変換します
    /// </summary>
    /// <returns>文字列</returns>
    public override string ToString()
    {
      // Joins the base text and each property as "Name: value" pieces separated by spaces,
      // formatted with the current culture.
      return
        String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString())
        + String.Format(CultureInfo.CurrentCulture, " LineWidth: {0}", this.LineWidth)
        + String.Format(CultureInfo.CurrentCulture, " OriginalLineWidth: {0}", this.OriginalLineWidth)
        + String.Format(CultureInfo.CurrentCulture, " LineColor: {0}", this.LineColor);
    }
    #endregion // オーバーライドメソッド
  }
}
