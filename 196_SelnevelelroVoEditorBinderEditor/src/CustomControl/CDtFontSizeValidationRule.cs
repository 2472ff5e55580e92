/*
 * Validation rule that clamps numeric text to the Min to Max range and reports success only when
 * clamping leaves the text unchanged. Coerce parses with the current culture and NUMBER_STYLES. It
 * returns the clamped value as text, the input itself when it is already in range, or null when it
 * does not parse. Validate takes a CDtPrintSettingsBasicItemData, runs its Name through Coerce,
 * and builds a ValidationResult whose error content is that Name whether or not validation passes.
 * Min and Max default to the full double range.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// フォントのサイズを規制するValidationRula。
    /// </summary>
    public class CDtFontSizeValidationRule : ValidationRule
    {
        /// <summary>
        /// 数値文字列のスタイル
        /// </summary>
        private const NumberStyles NUMBER_STYLES = NumberStyles.AllowLeadingWhite
                                                 | NumberStyles.AllowTrailingWhite
                                                 | NumberStyles.AllowLeadingSign
                                                 | NumberStyles.AllowDecimalPoint
                                                 | NumberStyles.AllowThousands;

        /// <summary>
        /// 最小値を取得[または]設定します。
        /// </summary>
        public double Min
        {
            get;
            set;
        }

        /// <summary>
        /// 最大値を取得[または]設定します。
        /// </summary>
        public double Max
        {
            get;
            set;
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public CDtFontSizeValidationRule()
            : base()
        {
            //最小値、最大値は無限
            Min = Double.MinValue;
            // Double.MinValue is the most negative double, not the smallest positive one, so with
            // the defaults no finite value gets clamped.
            Max = Double.MaxValue;
        }

        /// <summary>
        /// このオブジェクトのパブリック プロパティの値を表現する文字列を返します。
        /// </summary>
        /// <returns>
        /// このインスタンスを表す文字列を返します。
        /// </returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                                 "Base: {0} Min: {1} Max: {2}",
                                 base.ToString(),
                                 Min,
                                 Max);
        }

        /// <summary>
        /// 規制をします。
        /// </summary>
        /// <returns>規制をした文字列。</returns>
        /// <param name="i_targetValue">ターゲットの文字列。</param>
        public string Coerce(string i_targetValue)
        {
            // Stays null when the text does not parse, so callers get null for non-numeric input.
            string ret = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtFontSizeValidationRule.Validate", "Argument1 = {0}", i_targetValue);

                // Null is rejected with ArgumentNullException. An empty or whitespace-only string
                // instead fails TryParse and yields null.
                if (i_targetValue == null)
                {
                    ArgumentNullException e = new ArgumentNullException("i_targetValue");
                    CDtDefines.Logger.LogErrorException(e);
                    throw e;
                }

                //値のチェックを行う
                double doubleValue = 0;
                // Parsing always uses the current culture, never the culture passed to Validate.
                // Under en-US, " 1,234.5 " parses as 1234.5. Exponents such as "1e3" and currency
                // symbols are not allowed and fail.
                if (Double.TryParse(i_targetValue, NUMBER_STYLES, CultureInfo.CurrentCulture, out doubleValue))
                {
                    double tmp = 0;
                    // Clamping with Min 8 and Max 72 turns 100 into 72 and 4 into 8, while 12
                    // stays 12.
                    tmp = Math.Max(doubleValue, Min);
                    tmp = Math.Min(tmp, Max);
                    // Only a changed value is reformatted. An in-range value returns the caller's
                    // exact string, so "12.0" comes back as "12.0" rather than "12", which is what
                    // Validate's text comparison needs.
                    if (tmp != doubleValue)
                    {
                        // With Max 72, "100" returns "72". That differs from the input, so
                        // Validate reports failure.
                        ret = tmp.ToString(CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        ret = i_targetValue;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtFontSizeValidationRule.Validate", "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// フォントのサイズを規制します。
        /// </summary>
        /// <returns>
        /// 値が範囲内であれば有効、そうでなければ無効を示すValidationResult。
        /// </returns>
        /// <param name="value">Value.</param>
        /// <param name="cultureInfo">Culture info.</param>
        public override ValidationResult Validate(
            object value,
            CultureInfo cultureInfo)
        {
            ValidationResult ret = null;
            bool isSuccess = false;
            String errorText = string.Empty;

            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtFontSizeValidationRule.Validate", "Argument1 = {0} : Argument2 = {1}", value, cultureInfo);

                // Any other value type, a null value or a null Name fails validation with an empty
                // error text.
                CDtPrintSettingsBasicItemData data = value as CDtPrintSettingsBasicItemData;
                if ((data != null) && (data.Name != null))
                {
                    errorText = data.Name;
                    // Success means Coerce returned the same text, that is, the text parsed and
                    // was in range. Non-numeric text makes tmp null, so Equals is false.
                    String tmp = Coerce(errorText);
                    if (errorText.Equals(tmp))
                    {
                        isSuccess = true;
                    }
                }

                // The error content is the original Name even on failure, not a message.
                ret = new ValidationResult(isSuccess, errorText);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtFontSizeValidationRule.Validate", "Return = {0}", ret);
            }

            return ret;
        }
    }
}
