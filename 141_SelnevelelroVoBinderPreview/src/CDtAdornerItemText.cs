/*
 * Holds a text overlay item: the string, plus font settings and a baseline height that are each
 * kept both as unscaled originals and as values derived for the current scale. Callers set
 * OriginalFontSettings and OriginalBaseline; ChangeScale then builds a new FontSettings with the
 * size scaled and recomputes Baseline. The scaled values therefore match the originals only after
 * such a call. Clone copies both font settings into new objects, and Equals, GetHashCode and
 * ToString each cover all five text properties on top of the base item.
 */
namespace Selnevel.elroVo.Binder.Preview
{
  using System;
  using System.Globalization;
  using System.Windows;
  using elroVo.Binder.Common;

  /// <summary>
  /// テキスト要素情報クラスです
  /// </summary>
  internal class CDtAdornerItemText : CDtAdornerItem
  {
    /// <summary>ログに出力するクラス名</summary>
    private const string LOG_CLASS_NAME = "CDtAdornerItemText";

    #region プロパティ

    /// <summary>
    /// 要素の種類を取得します
    /// </summary>
    public override DtAdornerItemKind Kind
    {
      get
      {
        return DtAdornerItemKind.Text;
      }
    }

    /// <summary>
    /// フォント情報
    /// </summary>
    public CDtFontSettings FontSettings { get; private set; }

    /// <summary>
    /// フォント情報（原寸大時のフォント情報）
    /// </summary>
    public CDtFontSettings OriginalFontSettings { get; set; }

    /// <summary>
    /// 文字列
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// 基線位置 Y 座標（高さ）
    /// </summary>
    /// <remarks>
    /// 文字の表示位置上限より計算したフォントサイズの高さ分下方向に進めた文字の基線位置
    /// </remarks>
    public double Baseline { get; private set; }

    /// <summary>
    /// 基線位置 Y 座標（高さ）
    /// </summary>
    /// <remarks>
    /// 文字の表示位置上限より計算したフォントサイズの高さ分下方向に進めた文字の基線位置
    /// （スケールが加算されていない場合のもの）
    /// </remarks>
    public double OriginalBaseline { get; set; }

    #endregion // プロパティ

    #region コンストラクタ
    /// <summary>
    /// コンストラクタ
    /// デフォルトコンストラクタです
    /// </summary>
    public CDtAdornerItemText() : base()
    {
      // Both font settings start as separate default instances. OriginalFontSettings has a public
      // setter, yet ChangeScale and GetHashCode read it without a null check, so it must stay
      // non-null.
      this.FontSettings = new CDtFontSettings();
      this.OriginalFontSettings = new CDtFontSettings();
      this.Text = string.Empty;
      this.Baseline = 0;
      this.OriginalBaseline = 0;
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
        CDtDefines.LOGGER.LogFunctionStart(CDtAdornerItemText.LOG_CLASS_NAME + ".ChangeScale", "Argument1 = {0}", i_scale);

        // Zero or negative scales throw before base.ChangeScale runs, so the item is left
        // unchanged; the finally block still logs the end entry.
        if (0 >= i_scale)
        {
          throw new ArgumentOutOfRangeException("i_scale");
        }

        base.ChangeScale(i_scale);

        // Builds a new object instead of editing the existing one, so a FontSettings reference
        // obtained earlier keeps its old values. Only Size is multiplied; Font, Color and Style
        // carry over. For example, Size 12 and OriginalBaseline 40 at scale 2 give a size of 24
        // and a Baseline of 80.
        this.FontSettings = new CDtFontSettings(
          this.OriginalFontSettings.Font,
          this.OriginalFontSettings.Size * i_scale,
          this.OriginalFontSettings.Color,
          this.OriginalFontSettings.Style);
        this.Baseline = this.OriginalBaseline * i_scale;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(CDtAdornerItemText.LOG_CLASS_NAME + ".ChangeScale");
      }
    }

    /// <summary>
    /// このインスタンスのコピーを返す。
    /// </summary>
    /// <returns>コピーされたインスタンス</returns>
    public override CDtAdornerItem Clone()
    {
      string methodName = CDtAdornerItemText.LOG_CLASS_NAME + ".Clone";
      // Created before the try so that the finally block can log it as the return value.
      CDtAdornerItemText clone = new CDtAdornerItemText();

      try
      {
        CDtDefines.LOGGER.LogFunctionStart(methodName);

        clone.OriginalItemArea = new Rect(this.OriginalItemArea.Location, this.OriginalItemArea.Size);
        clone.ItemArea = new Rect(this.ItemArea.Location, this.ItemArea.Size);
        clone.Opacity = this.Opacity;
        // New CDtFontSettings objects are built from each field, so the clone shares no font
        // settings instance with the source; the copied size and Baseline keep the current scale.
        clone.FontSettings = new CDtFontSettings(
          this.FontSettings.Font,
          this.FontSettings.Size,
          this.FontSettings.Color,
          this.FontSettings.Style);
        clone.OriginalFontSettings = new CDtFontSettings(
          this.OriginalFontSettings.Font,
          this.OriginalFontSettings.Size,
          this.OriginalFontSettings.Color,
          this.OriginalFontSettings.Style);
        // Strings are immutable, so sharing the reference is enough.
        clone.Text = this.Text;
        clone.Baseline = this.Baseline;
        clone.OriginalBaseline = this.OriginalBaseline;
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
        CDtAdornerItemText other = obj as CDtAdornerItemText;

        // object.Equals treats two null settings as equal and otherwise defers to
        // CDtFontSettings.Equals, and the static String.Equals also accepts null on either side.
        if (other != null)
        {
          // 自クラス、及び、親クラスでヌルか型が違う場合は処理をおわる
          result =
            base.Equals(other)
            && object.Equals(this.FontSettings, other.FontSettings)
            && object.Equals(this.OriginalFontSettings, other.OriginalFontSettings)
            && String.Equals(this.Text, other.Text)
            && this.Baseline.Equals(other.Baseline)
            && this.OriginalBaseline.Equals(other.OriginalBaseline);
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
        // Text null maps to 0, but both font settings are called directly and so must be non-null.
        // Every value Equals compares is XORed in, so equal items share a hash as long as the base
        // and CDtFontSettings hashes agree with their Equals.
        hashCode = base.GetHashCode()
          ^ this.FontSettings.GetHashCode()
          ^ this.OriginalFontSettings.GetHashCode()
          ^ (this.Text == null ? 0 : this.Text.GetHashCode())
          ^ this.Baseline.GetHashCode()
          ^ this.OriginalBaseline.GetHashCode();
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
      // Joins the base text and each property as "Name: value" pieces separated by spaces; the
      // font settings are formatted through their own ToString.
      return
        String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString())
        + String.Format(CultureInfo.CurrentCulture, " FontSettings: {0}", this.FontSettings)
        + String.Format(CultureInfo.CurrentCulture, " OriginalFontSettings: {0}", this.OriginalFontSettings)
        + String.Format(CultureInfo.CurrentCulture, " Text: {0}", this.Text)
        + String.Format(CultureInfo.CurrentCulture, " Baseline: {0}", this.Baseline)
        + String.Format(CultureInfo.CurrentCulture, " OriginalBaseline: {0}", this.OriginalBaseline);
    }
    #endregion // オーバーライドメソッド
  }
}
