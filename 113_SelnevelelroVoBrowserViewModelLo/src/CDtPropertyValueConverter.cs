/*
 * Converts a source property's value into the type of a destination property definition, with one
 * public method per destination kind. Every converter first unwraps an extension-property wrapper
 * through getSourceValue, then uses toText, toNumber or its own type tests. Null or blank input
 * gives null, except in the two extension converters, which give an empty-string extension value.
 * Text results are cut to a maximum taken from the destination property or, failing that, from the
 * destination library's index-property rules. CheckDestCabinetRestrictData is a separate step that
 * applies those rules to a converted value.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// コピー・移動元のプロパティ値を、コピー・移動先のプロパティ定義の型に変換するクラス
    /// (<see cref="CDtCopyMoveCommon.GetUpdateItemProperty"/>)。
    /// 変換できない値は例外を投げ、呼び出し元が空の値に置き換える。
    /// </summary>
    public static class CDtPropertyValueConverter
    {
        #region 最大文字数

        /// <summary>
        /// 単一テキスト属性の最大文字数を取得します。
        /// </summary>
        /// <param name="i_itemProperty">属性情報</param>
        /// <param name="i_restrictData">ライブラリの制約データ</param>
        /// <returns>最大文字数 (制限なしの場合は int.MaxValue)</returns>
        [CLSCompliant(false)]
        public static int GetSingleTextMaxLength(CDtItemProperty i_itemProperty, CDtRestrictData i_restrictData)
        {
            // As in CDtIndexPropertyRules: a non-zero property MaxLength wins; otherwise the
            // library's single-text limit applies only when its length check is on. 0 is no limit.
            if (i_itemProperty != null && i_itemProperty.MaxLength != 0)
            {
                // A destination MaxLength of 50 gives 50 whatever the rules say. With MaxLength 0
                // and rules with IsCheckLength true and MaxLength 100, the result is 100; with
                // IsCheckLength false it is int.MaxValue.
                return i_itemProperty.MaxLength;
            }
            CDtIndexPropertyRules rules = getIndexPropertyRules(i_restrictData);
            if (rules != null && rules.IsCheckLength && rules.MaxLength != 0)
            {
                return rules.MaxLength;
            }
            // int.MaxValue is the no-limit value that removeOverLength recognizes in order to skip
            // truncation.
            return int.MaxValue;
        }

        /// <summary>
        /// テキスト内容(複数行)属性の最大文字数を取得します。
        /// </summary>
        /// <param name="i_itemProperty">属性情報</param>
        /// <param name="i_restrictData">ライブラリの制約データ</param>
        /// <returns>最大文字数 (制限なしの場合は int.MaxValue)</returns>
        [CLSCompliant(false)]
        public static int GetNoteTextMaxLength(CDtItemProperty i_itemProperty, CDtRestrictData i_restrictData)
        {
            // The area limit is always checked by CDtIndexPropertyRules, so no check flag here.
            if (i_itemProperty != null && i_itemProperty.MaxLength != 0)
            {
                return i_itemProperty.MaxLength;
            }
            CDtIndexPropertyRules rules = getIndexPropertyRules(i_restrictData);
            // With a property MaxLength of 0, a rules MaxAreaLength of 2000 gives 2000 whatever
            // IsCheckLength says.
            if (rules != null && rules.MaxAreaLength != 0)
            {
                return rules.MaxAreaLength;
            }
            return int.MaxValue;
        }

        #endregion

        #region 変換

        /// <summary>
        /// 単一テキスト(選択肢を含む)へ変換します。先の最大文字数を超える部分は切り捨てます。
        /// </summary>
        [CLSCompliant(false)]
        public static object ConvertToText(CDtItemProperty i_sourceItemProperty, CDtItemProperty i_destItemProperty, bool i_isExtensionPropertyCopyType, CDtRestrictData i_destCabinetRestrictData)
        {
            // A null source value stays null rather than becoming an empty string, so the
            // destination gets no value.
            string text = toText(i_sourceItemProperty);
            if (text == null)
            {
                return null;
            }
            // The length cut applies to the text from toText, so a date-only value is cut as a
            // short date string and a Color as its #AARRGGBB form.
            return removeOverLength(text, GetSingleTextMaxLength(i_destItemProperty, i_destCabinetRestrictData));
        }

        /// <summary>
        /// テキスト内容(複数行)へ変換します。Thereforeライブラリへは改行をCR+LFに揃えます。
        /// </summary>
        [CLSCompliant(false)]
        public static object ConvertToNote(CDtItemProperty i_sourceItemProperty, CDtItemProperty i_destItemProperty, bool i_isExtensionPropertyCopyType, CDtRestrictData i_destCabinetRestrictData, bool i_isDestLibraryTherefore)
        {
            string text = toText(i_sourceItemProperty);
            if (text == null)
            {
                return null;
            }
            if (i_isDestLibraryTherefore)
            {
                // Line breaks are unified before the length cut. Making every break CR+LF can
                // lengthen the text, and cutting afterwards keeps the stored result within the
                // limit.
                text = CDtBrowserConvertUtility.ReplaceNewLineToCRLF(text);
            }
            return removeOverLength(text, GetNoteTextMaxLength(i_destItemProperty, i_destCabinetRestrictData));
        }

        /// <summary>
        /// 変換できない組み合わせの値 (値なし) を返します。
        /// </summary>
        public static object ConvertToNonSupport()
        {
            // Null is the same result the other converters give for an empty source, so an
            // unsupported pair of types leaves the destination empty.
            return null;
        }

        /// <summary>
        /// 数値(double)へ変換します。
        /// </summary>
        [CLSCompliant(false)]
        public static object ConvertToDouble(CDtItemProperty i_sourceItemProperty, bool i_isExtensionPropertyCopyType)
        {
            object number = toNumber(i_sourceItemProperty);
            if (number == null)
            {
                return null;
            }
            return Convert.ToDouble(number, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 整数(int)へ変換します。小数部は切り捨てます (値欠損として事前チェックで通知済み)。
        /// </summary>
        [CLSCompliant(false)]
        public static object ConvertToInt32(CDtItemProperty i_sourceItemProperty, bool i_isExtensionPropertyCopyType)
        {
            object number = toNumber(i_sourceItemProperty);
            if (number == null)
            {
                return null;
            }
            // Out of the int range throws OverflowException.
            return Convert.ToInt32(Math.Truncate(Convert.ToDecimal(number, CultureInfo.CurrentCulture)));
        }

        /// <summary>
        /// 10進数(decimal)へ変換します。先の小数桁数に丸めます。
        /// </summary>
        [CLSCompliant(false)]
        public static object ConvertToDecimal(CDtItemProperty i_sourceItemProperty, CDtItemProperty i_destItemProperty, bool i_isExtensionPropertyCopyType)
        {
            object number = toNumber(i_sourceItemProperty);
            if (number == null)
            {
                return null;
            }
            decimal value = Convert.ToDecimal(number, CultureInfo.CurrentCulture);
            // Rounding happens only for a DecimalCount of 0 to 28, the range Math.Round accepts
            // for decimal; otherwise the value is kept as is. With AwayFromZero, 2.345 at two
            // places gives 2.35 and -2.5 at none gives -3.
            if (i_destItemProperty != null && i_destItemProperty.DecimalCount >= 0 && i_destItemProperty.DecimalCount <= 28)
            {
                value = Math.Round(value, i_destItemProperty.DecimalCount, MidpointRounding.AwayFromZero);
            }
            return value;
        }

        /// <summary>
        /// 日時へ変換します。先が日付のみの場合は時刻を落とします。
        /// </summary>
        [CLSCompliant(false)]
        public static object ConvertToDateTime(CDtItemProperty i_sourceItemProperty, bool i_dateOnly, bool i_isExtensionPropertyCopyType)
        {
            object value = getSourceValue(i_sourceItemProperty);
            DateTime dateTime;
            // Only null or a zero-length string counts as empty here. A whitespace-only string
            // goes on to ParseToDateTime, unlike in toNumber, which trims before its blank test.
            if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
            {
                return null;
            }
            else if (value is DateTime)
            {
                dateTime = (DateTime)value;
            }
            else if (value is string)
            {
                dateTime = CDtBrowserConvertUtility.ParseToDateTime((string)value);
            }
            else
            {
                // Any other type, such as a number, is rejected with InvalidCastException rather
                // than interpreted as a date.
                throw new InvalidCastException("The value can not be converted to DateTime. Type=" + value.GetType());
            }
            // Date keeps the same day at midnight, so a value at 15:30 loses its time when the
            // destination holds dates only.
            return i_dateOnly ? dateTime.Date : dateTime;
        }

        /// <summary>
        /// 真偽値へ変換します。
        /// </summary>
        [CLSCompliant(false)]
        public static object ConvertToBoolean(CDtItemProperty i_sourceItemProperty, bool i_isExtensionPropertyCopyType)
        {
            object value = getSourceValue(i_sourceItemProperty);
            if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
            {
                return null;
            }
            else if (value is bool)
            {
                return value;
            }
            else if (value is string)
            {
                // The string is trimmed before conversion, so " true " is passed on as "true".
                return CDtBrowserConvertUtility.ConvertStringToItemPropertyValue(((string)value).Trim(), typeof(bool));
            }
            throw new InvalidCastException("The value can not be converted to Boolean. Type=" + value.GetType());
        }

        /// <summary>
        /// 色へ変換します。
        /// </summary>
        [CLSCompliant(false)]
        public static object ConvertToColor(CDtItemProperty i_sourceItemProperty)
        {
            object value = getSourceValue(i_sourceItemProperty);
            if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
            {
                return null;
            }
            else if (value is Color)
            {
                return value;
            }
            else if (value is string)
            {
                // Unlike the Boolean case, the string is handed over untrimmed.
                return CDtBrowserConvertUtility.ConvertStringToItemPropertyValue((string)value, typeof(Color));
            }
            throw new InvalidCastException("The value can not be converted to Color. Type=" + value.GetType());
        }

        /// <summary>
        /// 拡張属性(C-Cab汎用数値)へ変換します。値は文字列で持ちます。
        /// 元がnullの場合は空文字の値になります。
        /// </summary>
        [CLSCompliant(false)]
        public static CDtItemExtensionProperty ConvertToExtensionDecimal(CDtItemProperty i_sourceItemProperty, CDtItemProperty i_destItemProperty)
        {
            object number = toNumber(i_sourceItemProperty);
            // A null or blank source gives an empty-string value rather than null, so an extension
            // property object is always returned. Numbers are stored as the text of their double
            // value, so a decimal source passes through double first.
            string value = number == null ? string.Empty : CDtBrowserConvertUtility.ParseToString(Convert.ToDouble(number, CultureInfo.CurrentCulture));
            return new CDtItemExtensionProperty(getExtensionFormat(i_destItemProperty), DtExtensionPropertyType.CCabDecimal, value);
        }

        /// <summary>
        /// 拡張属性(C-Cab汎用選択)へ変換します。値は単一テキストの最大文字数に収めます。
        /// </summary>
        [CLSCompliant(false)]
        public static CDtItemExtensionProperty ConvertToExtensionChoice(CDtItemProperty i_sourceItemProperty, CDtItemProperty i_destItemProperty, bool i_isExtensionPropertyCopyType, CDtRestrictData i_destCabinetRestrictData)
        {
            string text = toText(i_sourceItemProperty);
            // A missing value becomes an empty string. Present text is cut to the single-text
            // limit, not the note limit.
            string value = text == null ? string.Empty : removeOverLength(text, GetSingleTextMaxLength(i_destItemProperty, i_destCabinetRestrictData));
            return new CDtItemExtensionProperty(getExtensionFormat(i_destItemProperty), DtExtensionPropertyType.CCabChoice, value);
        }

        #endregion

        #region 制約チェック

        /// <summary>
        /// 変換後の値が格納先ライブラリの属性の制約を満たすかチェックします。
        /// 満たさない場合は制約データの例外を投げます。
        /// </summary>
        [CLSCompliant(false)]
        public static void CheckDestCabinetRestrictData(CDtItemProperty i_destItemProperty, CDtRestrictData i_destCabinetRestrictData, object i_value, bool i_isExtensionPropertyCopyType)
        {
            CDtIndexPropertyRules rules = getIndexPropertyRules(i_destCabinetRestrictData);
            if (rules == null || i_destItemProperty == null)
            {
                // With no rules or no destination definition there is nothing to check, so no
                // exception can arise.
                return;
            }
            // The check runs on a copy so the destination definition keeps no value.
            CDtItemProperty checkProperty = i_destItemProperty.CloneExceptValue();
            checkProperty.Value = i_value;
            // The rules receive a one-element list holding only this property, so this single
            // value is checked on its own. A violation surfaces as the exception from
            // canUseExtendProperty.
            rules.canUseExtendProperty(new List<CDtItemProperty> { checkProperty });
        }

        #endregion

        #region 内部

        /// <summary>
        /// ライブラリの属性の制約を取得します。
        /// </summary>
        private static CDtIndexPropertyRules getIndexPropertyRules(CDtRestrictData i_restrictData)
        {
            // Null restrict data maps to null rules, which every caller treats as no limit or no
            // check.
            return i_restrictData == null ? null : i_restrictData.DocumentIndexPropertyRules;
        }

        /// <summary>
        /// 元の値を取得します。拡張属性の場合はその中の値です。
        /// </summary>
        private static object getSourceValue(CDtItemProperty i_sourceItemProperty)
        {
            if (i_sourceItemProperty == null)
            {
                return null;
            }
            CDtItemExtensionProperty extensionProperty = i_sourceItemProperty.Value as CDtItemExtensionProperty;
            // When the source holds a CDtItemExtensionProperty, its inner Value is used. This
            // makes wrapped and plain values with the same content convert alike.
            return extensionProperty != null ? extensionProperty.Value : i_sourceItemProperty.Value;
        }

        /// <summary>
        /// 元の値を文字列にします。
        /// </summary>
        private static string toText(CDtItemProperty i_sourceItemProperty)
        {
            object value = getSourceValue(i_sourceItemProperty);
            if (value == null)
            {
                return null;
            }
            else if (value is DateTime && i_sourceItemProperty.DateOnly)
            {
                // "d" is the current culture's short date pattern, so the text follows the user's
                // locale.
                return ((DateTime)value).ToString("d", CultureInfo.CurrentCulture);
            }
            else if (value is Color)
            {
                // Same "#AARRGGBB" form as the working folder's memo color.
                Color color = (Color)value;
                // For example, opaque red (A 255, R 255, G 0, B 0) becomes "#FFFF0000". The
                // invariant culture keeps the hex digits independent of locale.
                return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
            }
            return CDtBrowserConvertUtility.ParseToString(value);
        }

        /// <summary>
        /// 元の値を数値にします。空文字はnull、数値でない値は例外です。
        /// </summary>
        private static object toNumber(CDtItemProperty i_sourceItemProperty)
        {
            object value = getSourceValue(i_sourceItemProperty);
            if (value == null)
            {
                return null;
            }
            string text = value as string;
            if (text != null)
            {
                // Trim is used only for the blank test; ParseToDecimal receives the untrimmed
                // text. A numeric string therefore always comes back as a decimal.
                if (string.IsNullOrEmpty(text.Trim()))
                {
                    return null;
                }
                return CDtBrowserConvertUtility.ParseToDecimal(text);
            }
            // Only these five numeric types pass through unchanged. Any other type, such as short,
            // byte or bool, throws InvalidCastException.
            if (value is double || value is int || value is long || value is decimal || value is float)
            {
                return value;
            }
            throw new InvalidCastException("The value can not be converted to a number. Type=" + value.GetType());
        }

        /// <summary>
        /// 拡張属性の値の型を取得します (先の拡張属性の型、なければ文字列)。
        /// </summary>
        private static Type getExtensionFormat(CDtItemProperty i_destItemProperty)
        {
            CDtItemExtensionProperty destExtensionProperty = i_destItemProperty == null ? null : i_destItemProperty.Value as CDtItemExtensionProperty;
            // Without an extension property on the destination, the value type defaults to string.
            return destExtensionProperty != null ? destExtensionProperty.Format : typeof(string);
        }

        /// <summary>
        /// 最大文字数を超える部分を切り捨てます。
        /// </summary>
        private static string removeOverLength(string i_text, int i_maxLength)
        {
            // int.MaxValue is the no-limit result of both max-length getters, so such text is
            // returned whole without calling RemoveOverLength.
            return i_maxLength == int.MaxValue ? i_text : CDtBrowserConvertUtility.RemoveOverLength(i_text, i_maxLength);
        }

        #endregion
    }
}
