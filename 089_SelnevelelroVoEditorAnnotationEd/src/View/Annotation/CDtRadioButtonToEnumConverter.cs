using System;
using System.Globalization;
using System.Windows.Data;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation
{
  /// <summary>
  ///     ラジオボタンの選択状態と列挙値を相互に変換するConverterです。
  /// </summary>
  ///
  public class CDtRadioButtonToEnumConverter : IValueConverter
  {
    #region メソッド

    /// <summary>
    ///     値変換メソッドです。
    /// </summary>
    ///
    /// <param name='value'>
    ///     入力値
    /// </param>
    /// <param name='targetType'>
    ///     出力の型
    /// </param>
    /// <param name='parameter'>
    ///     パラメータ
    /// </param>
    /// <param name='culture'>
    ///     カルチャー情報
    /// </param>
    ///
    /// <returns>
    ///     変換した値
    /// </returns>
    ///
    /// <exception cref="ArgumentNullException">
    ///      value または parameter に null 参照が入力された場合に発生します。
    /// </exception>
    public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
    {
      // Null is rejected with an exception rather than treated as unselected.
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }
      if (parameter == null)
      {
        throw new ArgumentNullException("parameter");
      }

      // The comparison is an ordinal, case-sensitive text match. An enum value Left matches the
      // parameter "Left" but not "left".
      return value.ToString() == parameter.ToString();
    }
    /// <summary>
    ///     値逆変換メソッドです。
    /// </summary>
    ///
    /// <param name='value'>
    ///     入力値
    /// </param>
    /// <param name='targetType'>
    ///     出力の型
    /// </param>
    /// <param name='parameter'>
    ///     パラメータ
    /// </param>
    /// <param name='culture'>
    ///     カルチャー情報
    /// </param>
    ///
    /// <returns>
    ///      変換した値
    /// </returns>
    ///
    /// <exception cref="ArgumentNullException">
    ///      value または parameter に null 参照が入力された場合に発生します。
    /// </exception>
    /// <exception cref="InvalidOperationException">
    ///      value が false の場合に発生します。
    /// </exception>
    public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
    {
      if (value == null)
      {
        throw new ArgumentNullException("value");
      }
      if (parameter == null)
      {
        throw new ArgumentNullException("parameter");
      }

      // value must be a bool, or this cast throws. Enum.Parse requires targetType to be an enum
      // and parameter to name one of its members, matched case-sensitively.
      if ((bool)value)
      {
        return System.Convert.ChangeType(Enum.Parse(targetType, parameter.ToString()), targetType, CultureInfo.CurrentCulture);
      }

      // 選択が解除された場合は列挙値に変換できないため例外とする
      throw new InvalidOperationException();
    }

    #endregion
  }
}
