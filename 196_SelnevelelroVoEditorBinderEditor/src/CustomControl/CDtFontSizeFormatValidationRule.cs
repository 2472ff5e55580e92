/*
 * Validation rule that accepts a font size entry only when its Name text is already in the form
 * Coerce produces. Coerce parses the text as a number in the current culture, truncates it toward
 * zero to DecimalDigits places and formats it with the pattern in m_format. Validate passes only
 * when the coerced string equals the original text. The DecimalDigits setter rebuilds that pattern
 * whenever the digit count changes.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Controls;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// 文書設定：フォントサイズのコンボボックス形式チェッククラス
    /// </summary>
    public class CDtFontSizeFormatValidationRule : ValidationRule
    {
        /// <summary>
        /// Backing field for DecimalDigits; it is never negative because the setter clamps the
        /// value with Math.Max.
        /// </summary>
        private int _decimalDigits;
        /// <summary>
        /// 数値の書式
        /// </summary>
        private StringBuilder m_format;
        /// <summary>
        /// 小数桁数
        /// </summary>
        public int DecimalDigits
        {
            get { return this._decimalDigits; }
            set
            {
                var dDigits = Math.Max(0, value);
                if (this._decimalDigits != dDigits)
                {
                    // The pattern always has one # after the point, and the loop adds one more per
                    // digit beyond the first. So 2 gives ###.## and 3 gives ###.###, while 0 and 1
                    // both give ###.#.
                    this.m_format = new StringBuilder("###.#");
                    for (int index = 1; index < dDigits; index++)
                        this.m_format = this.m_format.Append("#");
                    this._decimalDigits = dDigits;
                }
            }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFontSizeFormatValidationRule()
            : base()
        {
            this.DecimalDigits = 0;
            // Needed because the setter call above finds _decimalDigits already 0 and builds no
            // pattern; without this line m_format would be null when Coerce runs.
            this.m_format = new StringBuilder("###.#");
        }
        /// <summary>
        /// 文字列表現を返します。
        /// </summary>
        /// <returns>文字列表現を返します。</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} DecimalDigits: {1}", base.ToString(), DecimalDigits);
        }
        /// <summary>
        /// 指定した値が、判別できる形式の文字列であるかを判定する。<br/>
        /// 判別できない場合は、null を返却する。
        /// </summary>
        /// <param name="i_targetValue">判定する文字列</param>
        /// <returns>判定した文字列</returns>
        public string Coerce(string i_targetValue)
        {
            string value = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtFontSizeFormatValidationRule.Coerce", "Argument1 = {0}", i_targetValue);
                double number;
                if (i_targetValue == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_targetValue");
                    CDtDefines.Logger.LogErrorException(exception);
                    throw exception;
                }
                // Parsing accepts a leading sign, thousands separators and exponents. Text that
                // cannot be parsed leaves value null, which Validate treats as invalid.
                if (double.TryParse(i_targetValue, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, CultureInfo.CurrentCulture, out number))
                {
                    //数値を指定桁数で切り捨て
                    int digits = (int)Math.Pow(10, this.DecimalDigits);
                    // This truncates rather than rounds. With DecimalDigits 2, 10.567 becomes
                    // about 1056.7 after scaling, 1056 after truncation and 10.56 after dividing
                    // back.
                    number = Math.Truncate(number * digits);
                    number /= digits;
                    value = number.ToString(this.m_format.ToString(), CultureInfo.CurrentCulture);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtFontSizeFormatValidationRule.Coerce", "Return = {0}", value);
            }
            return value;
        }
        /// <summary>
        /// 検証を実行する
        /// </summary>
        /// <param name="value">検証対象の値</param>
        /// <param name="cultureInfo">検証対象の値に適用するカルチャー</param>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult result = null;
            bool isValid = false;
            string text = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtFontSizeFormatValidationRule.Validate", "Argument1 = {0} : Argument2 = {1}", value, cultureInfo);
                CDtPrintSettingsBasicItemData item = value as CDtPrintSettingsBasicItemData;
                if (item != null && item.Name != null)
                {
                    text = item.Name;
                    string coercedText = this.Coerce(text);
                    // A parseable entry that is not already in this form fails. With DecimalDigits
                    // 0, 12.7 coerces to 12, and where a comma is the group separator 1,000
                    // coerces to 1000, so both are rejected.
                    if (text.Equals(coercedText))
                    {
                        isValid = true;
                    }
                }
                // The entry text is passed as the error content whether or not validation
                // succeeds. A non-item value or a null Name gives an invalid result with empty
                // text.
                result = new ValidationResult(isValid, text);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtFontSizeFormatValidationRule.Validate", "Return = {0}", result);
            }
            return result;
        }
    }
}
