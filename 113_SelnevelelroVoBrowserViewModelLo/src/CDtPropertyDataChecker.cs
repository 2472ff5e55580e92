/*
 * Validates a value the user typed for a document property and turns it into a CDtResultData:
 * Cancel when there is nothing to apply, Error with message data when the input is rejected, and
 * otherwise a result left as it was constructed. The public CheckProperty overloads pass the
 * stored restriction data to checkProperty. That method branches on the property's Format type
 * (string, int/decimal/double, DateTime, or an extension property of decimal or choice kind),
 * parses and normalizes the value into a copy made with CloneExceptValue, and hands the copies to
 * CDtRestrictDataHelper.ExtendPropertyCheck. Restriction failures arrive as typed exceptions from
 * the helper checks and are mapped to messages in one catch list. File names go through
 * editedNameCheck instead, and NamePropertyCheck separately reports whether a rename changes the
 * extension so a confirmation can be shown.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using CDtTextMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtTextMaxLengthOverException;
    using CDtAddressMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException;
    using CDtTextRangeOverException = Selnevel.elroVo.Browser.Common.CDtTextRangeOverException;
    using CDtNumberRangeOverException = Selnevel.elroVo.Browser.Common.CDtNumberRangeOverException;
    using CDtNumberDigitOverException = Selnevel.elroVo.Browser.Common.CDtNumberDigitOverException;
    using CDtDateTimeRangeOverException = Selnevel.elroVo.Browser.Common.CDtDateTimeRangeOverException;
    /// <summary>
    /// プロパティチェックを行うクラスです。
    /// </summary>
    public class CDtPropertyDataChecker : IDtPropertyDataCheckerInterface
    {
        /// <summary>
        /// 項目制約
        /// </summary>
        private CDtRestrictData m_restrictData;

        /// <summary>
        /// When true (the default), a required property whose new value is null or empty makes
        /// checkProperty return Cancel at several points instead of producing a result; setting it
        /// false lets empty values continue into parsing and restriction checks.
        /// </summary>
        public bool DoRequiredPropertyEmptyCheck { get; set; } = true;

        /// <summary>
        /// 新しいインスタンスを生成
        /// </summary>
        public CDtPropertyDataChecker()
        {
        }

        /// <summary>
        /// 新しいインスタンスを生成
        /// </summary>
        /// <param name="i_restrictData">項目制約</param>
        [System.CLSCompliant(false)]
        public CDtPropertyDataChecker(CDtRestrictData i_restrictData) : this()
        {
            // m_restrictData is set only here; an instance made with the parameterless constructor
            // keeps it null, and checkProperty then returns Cancel for every property.
            m_restrictData = i_restrictData;
        }

        #region 各プロパティーの入力チェック
        /// <summary>
        /// 各プロパティーのチェックを行います。
        /// </summary>
        /// <param name="i_value">編集中のプロパティのvalue</param>
        /// <param name="i_oldValue">編集する前のプロパティのvalue</param>
        /// <param name="i_property">編集するプロパティ</param>
        /// <param name="i_window">PropertyEditDefaultControlが配置されているWindow</param>
        /// <param name="i_firstSelectedViewItemInfo">プロパティーの編集対象となったプログレス情報</param>
        /// <returns>チェック結果</returns>
        /// <param name="o_isLostFocus">
        /// プロパティ編集中(タブキー押下)有効な値の場合
        /// または、GlobalSettingの値が有効な値に修正された場合にtrue。
        /// それ以外はfalse。
        /// </param>
        [System.CLSCompliant(false)]
        public CDtResultData CheckProperty(object i_value, object i_oldValue, CDtItemProperty i_itemProperty, Window i_window, IDtViewItemInfo i_firstSelectedViewItemInfo, ref bool o_isLostFocus)
        {
            // i_window is not passed on, and this overload always asks for same-value
            // cancellation, so an unchanged value yields Cancel.
            return this.checkProperty(i_value, i_oldValue, i_itemProperty, m_restrictData, i_firstSelectedViewItemInfo, true);
        }

        /// <summary>
        /// 各プロパティーのチェックを行います。
        /// </summary>
        /// <param name="i_value">編集中のプロパティのvalue</param>
        /// <param name="i_oldValue">編集する前のプロパティのvalue</param>
        /// <param name="i_property">編集するプロパティ</param>
        /// <param name="i_window">PropertyEditDefaultControlが配置されているWindow</param>
        /// <param name="i_firstSelectedViewItemInfo">プロパティーの編集対象となったプログレス情報</param>
        /// <param name="i_isCancelSameValue">同じ値の場合にキャンセルするかどうかのフラグ</param>
        /// <returns>チェック結果</returns>
        /// <param name="o_isLostFocus">
        /// プロパティ編集中(タブキー押下)有効な値の場合
        /// または、GlobalSettingの値が有効な値に修正された場合にtrue。
        /// それ以外はfalse。
        /// </param>
        [System.CLSCompliant(false)]
        public CDtResultData CheckProperty(object i_value, object i_oldValue, CDtItemProperty i_itemProperty, Window i_window, IDtViewItemInfo i_firstSelectedViewItemInfo, bool i_isCancelSameValue, ref bool o_isLostFocus)
        {
            // Same as the other overload except that the caller decides whether an unchanged value
            // is cancelled; with false, an unchanged value still goes through parsing and
            // restriction checks.
            return this.checkProperty(i_value, i_oldValue, i_itemProperty, m_restrictData, i_firstSelectedViewItemInfo, i_isCancelSameValue);
        }

        #endregion

        #region ファイル名入力チェック
        /// <summary>
        /// 名前プロパティのチェックを行います。
        /// </summary>
        /// <param name="i_value">編集中のプロパティのvalue</param>
        /// <param name="i_oldValue">編集する前のプロパティのvalue</param>
        /// <param name="i_firstSelectedViewItemInfo">プロパティーの編集対象となったプログレス情報</param>
        /// <returns>チェック結果</returns>
        [System.CLSCompliant(false)]
        public CDtResultData NamePropertyCheck(object i_value, object i_oldValue, IDtViewItemInfo i_firstSelectedViewItemInfo)
        {
            // Unlike CheckProperty, this path needs no restriction data; it only compares old and
            // new names and inspects the extension.
            return namePropertyCheck(i_value, i_oldValue, i_firstSelectedViewItemInfo);
        }
        #endregion

        #region 拡張プロパティのチェック

        /// <summary>
        /// 拡張プロパティ登録用ダイアログのチェック込みの登録チェック
        /// </summary>
        /// <param name="i_itemProperty">プロパティー</param>
        /// <returns>チェック結果</returns>
        [System.CLSCompliant(false)]
        public static CDtResultData CheckExtensionInfo(CDtItemProperty i_itemProperty)
        {
            // Static, so it can be called without restriction data or an instance.
            return CDtPropertyDataChecker.checkExtensionInfo(i_itemProperty);
        }
        #endregion

        /// <summary>
        /// 各プロパティーのチェックを行います。
        /// </summary>
        /// <param name="i_value">編集中のプロパティのvalue</param>
        /// <param name="i_oldValue">編集する前のプロパティのvalue</param>
        /// <param name="i_property">編集するプロパティ</param>
        /// <param name="i_restrictData">文書情報制約</param>
        /// <param name="i_firstSelectedViewItemInfo">プロパティーの編集対象となったプログレス情報</param>
        /// <param name="i_isCancelSameValue">同じ値の場合にキャンセルするかどうかのフラグ</param>
        /// <returns></returns>
        private CDtResultData checkProperty(object i_value, object i_oldValue, CDtItemProperty i_itemProperty, CDtRestrictData i_restrictData, IDtViewItemInfo i_firstSelectedViewItemInfo, bool i_isCancelSameValue)
        {
            // resultData is returned as built when every check passes; only Cancel and Error paths
            // set Result, so the success state is whatever a new CDtResultData starts with.
            CDtResultData resultData = new CDtResultData();
            try
            {
                // Without a property description or restriction data nothing can be checked, so
                // the edit is dropped as Cancel rather than reported as an error.
                if (i_itemProperty == null || i_restrictData == null)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // This catches a null value for any format before branching; empty strings are
                // handled later per branch because each format converts its input differently.
                if (DoRequiredPropertyEmptyCheck 
                    && i_itemProperty.IsRequired && (i_value == null))
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // resultProperty holds the normalized copy of the edited property, and propertys
                // collects the copies that ExtendPropertyCheck validates after the branch.
                CDtItemProperty resultProperty = null;
                Collection<CDtItemProperty> propertys = new Collection<CDtItemProperty>();

                // 値がstringの場合(TITLE等)
                if (typeof(string).Equals(i_itemProperty.Format))
                {
                    // Both sides are converted with the same utility so the change comparison
                    // below works on like-for-like strings.
                    string valueStr = CDtBrowserConvertUtility.ParseToString(i_value);
                    string oldValueStr = CDtBrowserConvertUtility.ParseToString(i_oldValue);
                    // The comparison runs on the untrimmed strings, before TrimWhiteSpaceAndTab is
                    // applied further down.
                    if (i_isCancelSameValue && !CDtPropertyCheckUtility.CheckStringUpdated(valueStr, oldValueStr))
                    {
                        // 変更なしの場合はキャンセルとする
                        resultData.Result = DtResultType.Cancel;
                        return resultData;
                    }

                    // 〇は入力値に含まれていないかチェックする
                    //  選択肢がある場合は〇は入力可能とする
                    if (CDtBrowserCheckUtility.ContainsBrowserInvalidWords(valueStr))
                    {
                        // The invalid-word rule is waived when the property offers choice items,
                        // so a value picked from a list is never rejected here.
                        if (i_itemProperty.ChoiceItems == null || i_itemProperty.ChoiceItems.Count == 0)
                        {
                            CDtDefines.Logger.LogError("The input value cannot contain 〇.");

                            resultData.Result = DtResultType.Error;
                            resultData.ErrorType = DtResultErrorType.Error;
                            // Each rejection site passes its own error-code key to GetProperty, so
                            // a maintainer can tell which branch produced a shown message.
                            resultData.ErrorMessageData =
                                CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0113",
                                    CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                            return resultData;
                        }
                    }

                    // Checked after the invalid-word test, so a required field that is empty after
                    // conversion cancels quietly rather than erroring.
                    if (DoRequiredPropertyEmptyCheck 
                        && i_itemProperty.IsRequired && string.IsNullOrEmpty(valueStr))
                    {
                        resultData.Result = DtResultType.Cancel;
                        return resultData;
                    }

                    // ファイル名の場合は名前のチェックを行う
                    if ("Selnevel.elroVo.FileLeafName".Equals(i_itemProperty.Item, System.StringComparison.OrdinalIgnoreCase))
                    {
                        // File names leave the method here, so they never reach
                        // ExtendPropertyCheck; exceptions thrown inside editedNameCheck by
                        // FileNameCheck are still caught by the catch list below because the call
                        // sits inside this try.
                        resultData = editedNameCheck(oldValueStr, valueStr, resultData, i_restrictData, i_firstSelectedViewItemInfo);
                        return resultData;
                    }

                    // Leading and trailing spaces and tabs are removed only for the stored value
                    // and the title check.
                    valueStr = CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(valueStr);
                    if ("Selnevel.elroVo.Title".Equals(i_itemProperty.Item, System.StringComparison.OrdinalIgnoreCase))
                    {
                        // DocumentTitleCheck reports a problem by throwing; those exceptions land
                        // in the catch blocks below, where title items get their own message.
                        CDtRestrictDataHelper.DocumentTitleCheck(i_restrictData, valueStr);
                    }
                    // The original property is never given the new value; the clone carries it to
                    // ExtendPropertyCheck.
                    resultProperty = i_itemProperty.CloneExceptValue();
                    resultProperty.Value = valueStr;
                    propertys.Add(resultProperty);
                }
                else if (typeof(double).Equals(i_itemProperty.Format) || typeof(int).Equals(i_itemProperty.Format) || typeof(decimal).Equals(i_itemProperty.Format))
                {
                    // i_value is converted with ToString directly, so callers must pass a non-null
                    // value for numeric formats; the earlier null guard only covers required
                    // properties while DoRequiredPropertyEmptyCheck is set.
                    string valueStr = i_value.ToString();
                    string oldValueStr = i_oldValue == null ? null : i_oldValue.ToString();

                    // 数字の場合は空文字→nullに
                    if (!string.IsNullOrEmpty(valueStr))
                    {
                        // Despite its name, this flag marks FormatException and ArgumentException;
                        // an OverflowException returns on its own with a range message.
                        bool hasOverflow = false;
                        try
                        {
                            // Each numeric type parses the new and old strings with the matching
                            // utility and compares them as nullable values, so an empty old value
                            // counts as null.
                            if (typeof(int).Equals(i_itemProperty.Format))
                            {
                                int value = CDtBrowserConvertUtility.ParseToInt32(valueStr);
                                // The old value is parsed inside the same try, so a malformed old
                                // value also ends in the generic parse error.
                                int? oldValue = string.IsNullOrEmpty(oldValueStr) ? (int?)null : CDtBrowserConvertUtility.ParseToInt32(oldValueStr);
                                if (i_isCancelSameValue && !CDtPropertyCheckUtility.CheckInt32PropertyUpdated(value, oldValue))
                                {
                                    // 変更なしの場合はキャンセルとする
                                    resultData.Result = DtResultType.Cancel;
                                    return resultData;
                                }
                                resultProperty = i_itemProperty.CloneExceptValue();
                                resultProperty.Value = value;
                            }
                            else if (typeof(decimal).Equals(i_itemProperty.Format))
                            {
                                // Same flow as the int case, kept in decimal to avoid rounding
                                // through double.
                                decimal value = CDtBrowserConvertUtility.ParseToDecimal(valueStr);
                                decimal? oldValue = string.IsNullOrEmpty(oldValueStr) ? (decimal?)null : CDtBrowserConvertUtility.ParseToDecimal(oldValueStr);
                                if (i_isCancelSameValue && !CDtPropertyCheckUtility.CheckDecimalPropertyUpdated(value, oldValue))
                                {
                                    // 変更なしの場合はキャンセルとする
                                    resultData.Result = DtResultType.Cancel;
                                    return resultData;
                                }
                                resultProperty = i_itemProperty.CloneExceptValue();
                                resultProperty.Value = value;
                            }
                            else
                            {
                                // Double is the fallback for the remaining numeric format.
                                double value = CDtBrowserConvertUtility.ParseToDouble(valueStr);
                                double? oldValue = string.IsNullOrEmpty(oldValueStr) ? (double?)null : CDtBrowserConvertUtility.ParseToDouble(oldValueStr);
                                if (i_isCancelSameValue && !CDtPropertyCheckUtility.CheckDoubleUpdated(value, oldValue))
                                {
                                    // 変更なしの場合はキャンセルとする
                                    resultData.Result = DtResultType.Cancel;
                                    return resultData;
                                }
                                resultProperty = i_itemProperty.CloneExceptValue();
                                resultProperty.Value = value;
                            }
                        }
                        catch (FormatException ex)
                        {
                            // 数字に変換できない文字列だったら Error
                            CDtDefines.Logger.LogErrorException(ex);
                            // Logged here; the user-facing error is built after the try so both
                            // non-overflow exceptions share one message.
                            hasOverflow = true;
                        }
                        catch (ArgumentException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            hasOverflow = true;
                        }
                        catch (OverflowException ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                            hasOverflow = true;
                            // Overflow means the text was numeric but out of range for the type,
                            // so the message shows the allowed minimum and maximum instead of a
                            // format error.
                            SetParseOverflowErrorMessage(i_itemProperty, i_restrictData, resultData);
                            return resultData;
                        }

                        // Reached only after FormatException or ArgumentException; the message key
                        // is the same as the extension-decimal branch, but the error-code key
                        // differs.
                        if (hasOverflow)
                        {
                            resultData.Result = DtResultType.Error;
                            resultData.ErrorType = DtResultErrorType.Error;
                            resultData.ErrorMessageData =
                                CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SEA_0006",
                                    CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                            return resultData;
                        }
                    }
                    else
                    {
                        // An empty number is treated as clearing the value, which a required
                        // property may not do.
                        if (DoRequiredPropertyEmptyCheck 
                            && i_itemProperty.IsRequired)
                        {
                            // 必須系は何もせず終了
                            resultData.Result = DtResultType.Cancel;
                            return resultData;
                        }

                        // Clearing an already empty value is no change; with i_isCancelSameValue
                        // false it continues and stores null.
                        if (i_isCancelSameValue && i_oldValue == null)
                        {
                            // 変更なしの場合はキャンセルとする
                            resultData.Result = DtResultType.Cancel;
                            return resultData;
                        }

                        // A null value is stored so that ExtendPropertyCheck sees the cleared
                        // property.
                        resultProperty = i_itemProperty.CloneExceptValue();
                        resultProperty.Value = null;
                    }
                    // Every path that falls through to here has set resultProperty, either to a
                    // parsed number or to a null-valued clone.
                    propertys.Add(resultProperty);
                }
                else if (typeof(DateTime).Equals(i_itemProperty.Format))
                {
                    // The clone is made first because the change check below reads
                    // resultProperty.Value and resultProperty.DateOnly.
                    resultProperty = i_itemProperty.CloneExceptValue();
                    // 日付の場合
                    if (i_value == null)
                    {
                        resultProperty.Value = null;
                    }
                    else
                    {
                        string orgStr = string.Empty;
                        try
                        {
                            // If ToString throws ArgumentOutOfRangeException, the utility
                            // conversion is tried instead, so only a text form is needed to decide
                            // emptiness.
                            orgStr = i_value.ToString();
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            orgStr = CDtBrowserConvertUtility.ParseToString(i_value);
                        }
                        // 空文字→nullに
                        if (string.IsNullOrEmpty(orgStr))
                        {
                            resultProperty.Value = null;
                        }
                        else
                        {
                            // The original object, not its text, is parsed, and the result is
                            // stored as UTC.
                            DateTime value = CDtBrowserConvertUtility.ParseToDateTimeUtc(i_value);
                            resultProperty.Value = value;
                        }
                    }
                    // Comparison uses the normalized new value against the raw old value,
                    // honouring DateOnly so that a change of time alone can count as no change for
                    // date-only properties.
                    if (i_isCancelSameValue && !CDtPropertyCheckUtility.CheckDateTimeUpdated(resultProperty.Value, i_oldValue, resultProperty.DateOnly))
                    {
                        // 変更なしの場合はキャンセルとする
                        resultData.Result = DtResultType.Cancel;
                        return resultData;
                    }
                    propertys.Add(resultProperty);
                }
                else if (typeof(CDtItemExtensionProperty).Equals(i_itemProperty.Format))
                {
                    // The extension descriptor comes from the current property value, and the new
                    // value is written into that descriptor object before it is attached to the
                    // clone.
                    CDtItemExtensionProperty extensionProperty = i_itemProperty.Value as CDtItemExtensionProperty;
                    // Only decimal and choice extension kinds are handled; any other kind adds
                    // nothing to propertys.
                    if (extensionProperty != null && extensionProperty.PropertyType.Equals(DtExtensionPropertyType.CCabDecimal))
                    {
                        // As in the numeric branch, i_value must be non-null here.
                        string valueStr = i_value.ToString();
                        if (!string.IsNullOrEmpty(valueStr))
                        {
                            bool hasOverflow = false;
                            try
                            {
                                // User input is parsed with the current culture, while the stored
                                // text below uses the invariant culture.
                                decimal value = Convert.ToDecimal(valueStr, System.Globalization.CultureInfo.CurrentCulture);
                                // 桁数チェック
                                string valueDefaultFormat = value.ToString(System.Globalization.CultureInfo.InvariantCulture);

                                char[] zero = new char[] { '0' };

                                // The number is split into its integer part and fraction, both as
                                // absolute values; for -12.50 that gives 12 and 0.50, and with
                                // MaxLength 5 and DecimalCount 2 maxdigits is 3.
                                decimal int32 = Math.Truncate(Math.Abs(value));
                                decimal dec = Math.Abs(value) - int32;
                                int maxdigits = i_itemProperty.MaxLength - i_itemProperty.DecimalCount;

                                // 整数部は指定された桁数以内
                                if (int32.ToString(System.Globalization.CultureInfo.InvariantCulture).Length > maxdigits)
                                {
                                    // When no integer digits are allowed (maxdigits 0), the
                                    // integer part is still written as "0"; this exception lets
                                    // values under 1, such as 0.5, through while rejecting 1 or
                                    // more.
                                    if (maxdigits != 0 || Math.Abs(value) >= 1)
                                    {
                                        resultData.Result = DtResultType.Error;
                                        resultData.ErrorType = DtResultErrorType.Error;
                                        resultData.ErrorMessageData =
                                            CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0236", maxdigits, i_itemProperty.DecimalCount,
                                                    CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                                        return resultData;
                                    }
                                }
                                // 小数部は（指定桁数＋２）桁以内
                                if (dec.ToString(System.Globalization.CultureInfo.InvariantCulture).TrimEnd(zero).Length > i_itemProperty.DecimalCount + 2)
                                {
                                    resultData.Result = DtResultType.Error;
                                    resultData.ErrorType = DtResultErrorType.Error;
                                    resultData.ErrorMessageData =
                                        CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0236", maxdigits, i_itemProperty.DecimalCount,
                                                CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                                    return resultData;
                                }

                                // The clone receives the extension descriptor below rather than a
                                // plain value.
                                resultProperty = i_itemProperty.CloneExceptValue();

                                // 小数部が0のトリムは文字列で判定する
                                //（decimalで扱うと0.00が0.0になってしまい、元の値と違う値として扱ってしまう）
                                if (dec == 0)
                                {
                                    // Trimming zeros from the text of a whole number would also
                                    // remove integral zeros, turning "10.00" into "1."; truncating
                                    // gives "10".
                                    extensionProperty.Value = Math.Truncate(value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    // A non-zero fraction always leaves a decimal point in the
                                    // text, so trimming only drops fractional zeros: "1.50"
                                    // becomes "1.5".
                                    extensionProperty.Value = valueDefaultFormat.TrimEnd(zero);
                                }
                                // The clone carries the descriptor whose Value now holds the
                                // normalized text.
                                resultProperty.Value = extensionProperty;
                            }
                            catch (FormatException ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                hasOverflow = true;
                            }
                            catch (ArgumentException ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                hasOverflow = true;
                            }
                            catch (OverflowException ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                hasOverflow = true;
                                // Extension properties have a Format that is not int or decimal,
                                // so the range message is built from the double limits and
                                // DocumentIndexPropertyRules.MinNumber/MaxNumber.
                                SetParseOverflowErrorMessage(i_itemProperty, i_restrictData, resultData);
                                return resultData;
                            }

                            // Uses the same message key as the plain numeric branch with a
                            // different error-code key.
                            if (hasOverflow)
                            {
                                resultData.Result = DtResultType.Error;
                                resultData.ErrorType = DtResultErrorType.Error;
                                resultData.ErrorMessageData =
                                    CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_SEA_0006",
                                            CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
                                return resultData;
                            }
                        }
                        else
                        {
                            // An empty entry clears the value unless the property is required.
                            if (DoRequiredPropertyEmptyCheck 
                                && i_itemProperty.IsRequired)
                            {
                                // 必須系は何もせず終了
                                resultData.Result = DtResultType.Cancel;
                                return resultData;
                            }

                            resultProperty = i_itemProperty.CloneExceptValue();
                            // The descriptor's Value is set to null to represent the cleared
                            // entry.
                            extensionProperty.Value = null;
                            resultProperty.Value = extensionProperty;
                        }

                        // The same-value check runs after normalization here, so "5.00" compared
                        // with an old "5" can count as unchanged depending on CheckStringUpdated.
                        if (i_isCancelSameValue && !CDtPropertyCheckUtility.CheckStringUpdated(extensionProperty.Value, i_oldValue))
                        {
                            // 変更なしの場合はキャンセルとする
                            resultData.Result = DtResultType.Cancel;
                            return resultData;
                        }
                        propertys.Add(resultProperty);
                    }
                    else if (extensionProperty != null && extensionProperty.PropertyType.Equals(DtExtensionPropertyType.CCabChoice))
                    {
                        // Choice extension values follow the same steps as the plain string
                        // branch, but the normalized text is written into the extension
                        // descriptor.
                        string valueStr = CDtBrowserConvertUtility.ParseToString(i_value);
                        string oldValueStr = CDtBrowserConvertUtility.ParseToString(i_oldValue);
                        if (i_isCancelSameValue && !CDtPropertyCheckUtility.CheckStringUpdated(valueStr, oldValueStr))
                        {
                            // 変更なしの場合はキャンセルとする
                            resultData.Result = DtResultType.Cancel;
                            return resultData;
                        }

                        // 〇は入力値に含まれていないかチェックする
                        //  選択肢がある場合は〇は入力可能とする
                        if (CDtBrowserCheckUtility.ContainsBrowserInvalidWords(valueStr))
                        {
                            // Choice items waive the invalid-word rule; this site uses its own
                            // error-code key.
                            if (i_itemProperty.ChoiceItems == null || i_itemProperty.ChoiceItems.Count == 0)
                            {
                                CDtDefines.Logger.LogError("The input value cannot contain 〇.");

                                resultData.Result = DtResultType.Error;
                                resultData.ErrorType = DtResultErrorType.Error;
                                resultData.ErrorMessageData =
                                    CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0113",
                                        CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                                return resultData;
                            }
                        }

                        if (DoRequiredPropertyEmptyCheck 
                            && i_itemProperty.IsRequired && string.IsNullOrEmpty(valueStr))
                        {
                            // 必須系は何もせず終了
                            resultData.Result = DtResultType.Cancel;
                            return resultData;
                        }

                        // ファイル名の場合は名前のチェックを行う
                        if ("Selnevel.elroVo.FileLeafName".Equals(i_itemProperty.Item, System.StringComparison.OrdinalIgnoreCase))
                        {
                            // As in the string branch, a file-name item leaves here and skips
                            // ExtendPropertyCheck.
                            resultData = editedNameCheck(oldValueStr, valueStr, resultData, i_restrictData, i_firstSelectedViewItemInfo);
                            return resultData;
                        }

                        // Trimming follows the change check, so the comparison above sees the
                        // untrimmed text.
                        valueStr = CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(valueStr);
                        if ("Selnevel.elroVo.Title".Equals(i_itemProperty.Item, System.StringComparison.OrdinalIgnoreCase))
                        {
                            CDtRestrictDataHelper.DocumentTitleCheck(i_restrictData, valueStr);
                        }
                        // The descriptor is updated before cloning, and the clone then points at
                        // it.
                        extensionProperty.Value = valueStr;
                        resultProperty = i_itemProperty.CloneExceptValue();
                        resultProperty.Value = extensionProperty;

                        propertys.Add(resultProperty);
                    }
                }

                // Runs for every branch that did not return early; for extension kinds other than
                // decimal or choice the list is empty. Violations come back as the typed
                // exceptions caught below.
                CDtRestrictDataHelper.ExtendPropertyCheck(i_restrictData, propertys);
            }
            catch (CDtInvalidItemNameException ex)
            {
                // Each catch logs the exception, marks the result as Error and fills message data;
                // exceptions not listed propagate to the caller.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                // Length overflow is reported differently by item: titles get the range message,
                // other items get one that shows folder and file name limits.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                // タイトルの場合
                if ("Selnevel.elroVo.Title".Equals(i_itemProperty.Item, System.StringComparison.OrdinalIgnoreCase))
                {
                    resultData.ErrorMessageData =
                        CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0062",
                            CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
                // タイトル以外の場合
                else
                {
                    resultData.ErrorMessageData =
                        CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength,
                            ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
                }
            }
            catch (CDtAddressMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                // The address limit from the exception is shown so the user knows how long the
                // full path may be.
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0046", ex.AddressMaxLength,
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtTextRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0062",
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtNumberRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                // The bounds come from the exception as pre-formatted strings.
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0063",
                        ex.MinNumberStr, ex.MaxNumberStr, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtNumberDigitOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                // Digit limits are formatted with the current thread culture for display.
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0236",
                        ex.Int32Count.ToString(System.Threading.Thread.CurrentThread.CurrentCulture),
                        ex.DecimalCount.ToString(System.Threading.Thread.CurrentThread.CurrentCulture),
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));

            }
            catch (CDtDateTimeRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                // Date bounds are also formatted with the current thread culture.
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0064",
                        ex.MinDateTime.ToString(System.Threading.Thread.CurrentThread.CurrentCulture),
                        ex.MaxDateTime.ToString(System.Threading.Thread.CurrentThread.CurrentCulture),
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtInvalidTitleException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                // Title and extension-property exceptions carry ready-made message data, which is
                // passed through unchanged.
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtInvalidExtendPropertyException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            // Reached both after a successful check and after any caught exception.
            return resultData;
        }

        /// <summary>
        /// 指定された項目名のプロパティ情報を取得します。
        /// </summary>
        /// <param name="i_itemPropertyName">項目名</param>
        /// <param name="i_firstSelectedViewItemInfo">プログレス情報</param>
        /// <returns>プロパティ情報</returns>
        private static CDtItemProperty getItemProperty(string i_itemPropertyName, IDtViewItemInfo i_firstSelectedViewItemInfo)
        {
            // Returns null when there is no view item, when it is not a CDtFileItemWrapper, or
            // when the wrapper has no item.
            CDtItemProperty resultData = null;
            if (i_firstSelectedViewItemInfo != null)
            {
                // Only file wrappers are looked up; for any other view item the caller receives
                // null, which the callers treat as "extension editable".
                IDtItemWrapper firstSelectedItem = i_firstSelectedViewItemInfo as CDtFileItemWrapper;
                if (firstSelectedItem == null || firstSelectedItem.Item == null)
                {
                    return null;
                }

                // Basicから取得する
                resultData = firstSelectedItem.Item.BasicProperties.SingleOrDefault(x => x.Item == i_itemPropertyName);
                if (resultData != null)
                {
                    return resultData;
                }

                // Basicから取得できなければ、Extendから取得する
                if (firstSelectedItem.ExtendProperties != null)
                {
                    // Extended properties are searched only when no basic property matched.
                    resultData = firstSelectedItem.Item.ExtendProperties.SingleOrDefault(x => x.Item == i_itemPropertyName);
                }
            }

            return resultData;
        }

        /// <summary>
        /// 編集された名前のチェックを行います。
        /// </summary>
        /// <param name="i_oldName">編集前の名前</param>
        /// <param name="io_newName">編集後の名前</param>
        /// <param name="resultData">チェック結果</param>
        /// <param name="i_restrictData">文書情報制約</param>
        /// <param name="i_firstSelectedViewItemInfo">プロパティーの編集対象となったプログレス情報</param>
        /// <returns>チェック結果</returns>
        private static CDtResultData editedNameCheck(string i_oldName, string io_newName, CDtResultData resultData, CDtRestrictData i_restrictData, IDtViewItemInfo i_firstSelectedViewItemInfo)
        {
            // The passed-in resultData is replaced by a fresh one, so the caller's object is not
            // modified.
            resultData = new CDtResultData();

            // Trimming before the checks means " a.txt " and "a.txt" are treated as the same name.
            io_newName = CDtBrowserConvertUtility.TrimWhiteSpace(io_newName);

            // 空文字の場合、処理を中断する。
            if (string.IsNullOrEmpty(io_newName))
            {
                resultData.Result = DtResultType.Cancel;
                return resultData;
            }

            // 「変更なし」の場合、処理を中断する。
            if (CDtBrowserConvertUtility.EqualsTrimmedString(io_newName, i_oldName))
            {
                // An unchanged name is cancelled regardless of the caller's same-value flag.
                resultData.Result = DtResultType.Cancel;
                return resultData;
            }

            // Each reserved-name check returns its own result; when that result is Error it is
            // returned as is, with its message.
            CDtResultData trushResult = CDtBrowserCheckUtility.CheckItemNameEqualsTrush(io_newName.Trim());
            if (DtResultType.Error.Equals(trushResult.Result))
            {
                resultData = trushResult;
                return resultData;
            }

            // The second reserved-name check is scoped to file items via DtItemType.FILE.
            CDtResultData seitonfaxConfigResult = CDtBrowserCheckUtility.CheckItemNameEqualsSeitonFaxConfigFile(io_newName.Trim(), DtItemType.FILE);
            if (DtResultType.Error.Equals(seitonfaxConfigResult.Result))
            {
                resultData = seitonfaxConfigResult;
                return resultData;
            }

            // パスに使用不可文字が含まれているかチェック
            if (CDtBrowserCheckUtility.ContainsInvalidFileNameChar(io_newName))
            {
                // The error message lists every forbidden character, joined with spaces, so the
                // user can see what to remove.
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                string invalidChars = CDtBrowserCheckUtility.JoinInvalidFileNameCharsWithWhiteSpace();
                string showErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("502");
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0047", invalidChars, showErrorCode);
                return resultData;
            }

            // 名前部分が空文字の場合、変更なしとして返却
            if (string.IsNullOrEmpty(System.IO.Path.GetFileNameWithoutExtension(io_newName)))
            {
                // A name made only of an extension, such as ".txt", has an empty base name and is
                // dropped as Cancel.
                resultData.Result = DtResultType.Cancel;
                return resultData;
            }

            // 拡張子が変更されたかチェックする
            string newExtension = System.IO.Path.GetExtension(io_newName);
            string oldExtension = System.IO.Path.GetExtension(i_oldName);
            // Ordinal comparison is case-sensitive, so renaming "a.txt" to "a.TXT" counts as an
            // extension change.
            if (!newExtension.Equals(oldExtension, StringComparison.Ordinal))
            {
                CDtItemProperty fileExtensionProperty = getItemProperty("Selnevel.elroVo.FileExtension", i_firstSelectedViewItemInfo);
                // When the extension property cannot be found, the change is allowed.
                if (fileExtensionProperty != null && !fileExtensionProperty.IsSystemEditable)
                {
                    // 拡張子が編集不可な場合はエラーとする
                    resultData.Result = DtResultType.Error;
                    // ErrorType is not set on this path, unlike most other Error results.
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0048", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                    return resultData;
                }
            }

            // 文字制約チェック
            int index = i_firstSelectedViewItemInfo.Address.LastIndexOf(i_oldName, StringComparison.OrdinalIgnoreCase);
            // The new path replaces the last occurrence of the old name: Address "root/docs/a.txt"
            // with old name "a.txt" is cut to "root/docs/", joined through ConcatSeparator, and
            // then "b.txt" is appended.
            string address = CDtBrowserPathUtility.ConcatSeparator(i_firstSelectedViewItemInfo.Address.Remove(index)) + io_newName;
            // FileNameCheck signals violations by throwing; checkProperty's catch list turns them
            // into Error results.
            CDtRestrictDataHelper.FileNameCheck(i_restrictData, io_newName, address);

            // Reaching here means the name passed, and the result is returned as constructed.
            return resultData;
        }

        /// <summary>
        /// 名前プロパティを判定する
        /// </summary>
        /// <param name="i_value">入力された値</param>
        /// <param name="i_oldValue">編集前の値</param>
        /// <param name="i_firstSelectedViewItemInfo">プロパティーの編集対象となったプログレス情報</param>
        /// <returns></returns>
        private static CDtResultData namePropertyCheck(object i_value, object i_oldValue, IDtViewItemInfo i_firstSelectedViewItemInfo)
        {
            CDtResultData resultData = new CDtResultData();
            // DetailData false tells the caller that no confirmation is needed; it becomes true
            // only when the extension changes and may be edited.
            resultData.DetailData = false;

            try
            {
                string valueStr = CDtBrowserConvertUtility.ParseToString(i_value);
                string oldValueStr = CDtBrowserConvertUtility.ParseToString(i_oldValue);
                // Both names empty counts as no change.
                if (string.IsNullOrEmpty(valueStr) && string.IsNullOrEmpty(oldValueStr))
                {
                    // どちらとも空文字の場合、問題なし
                    return resultData;
                }

                // 拡張子が変更されたかチェックする
                if (valueStr.Equals(oldValueStr, StringComparison.Ordinal))
                {
                    // 変更なしの場合、問題なし
                    return resultData;
                }
                // Trimming happens only after the equality test, so a value differing from the old
                // one only by surrounding spaces still reaches the extension check.
                valueStr = valueStr.Trim();
                string newExtension = System.IO.Path.GetExtension(valueStr);
                string oldExtension = System.IO.Path.GetExtension(oldValueStr);
                // string.Equals without a comparison argument is ordinal, matching
                // editedNameCheck.
                if (!newExtension.Equals(oldExtension))
                {
                    CDtItemProperty fileExtensionProperty = getItemProperty("Selnevel.elroVo.FileExtension", i_firstSelectedViewItemInfo);
                    if (fileExtensionProperty != null && !fileExtensionProperty.IsSystemEditable)
                    {
                        // 拡張子が編集不可な場合はエラーとする
                        resultData.Result = DtResultType.Error;
                        // This path uses a different error-code key from the one in
                        // editedNameCheck, and does not set ErrorType.
                        resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0048", CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
                        return resultData;
                    }

                    // 拡張子が変更された場合
                    resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0004");

                    // 確認ダイアログを表示
                    resultData.DetailData = true;
                    // Result is not set here, so the caller relies on DetailData and the message
                    // to show the confirmation.
                    return resultData;
                }
            }
            catch (CDtInvalidItemNameException ex)
            {
                // The caught exceptions are logged and mapped to Error results the same way as in
                // checkProperty.
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = ex.DisplayMessageData;
            }
            catch (CDtTextMaxLengthOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                // Length overflow here always uses the folder/file length message, since only
                // names are checked.
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0049", ex.FolderNameMaxLength,
                        ex.FileNameMaxLength, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }
            catch (CDtTextRangeOverException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData =
                    CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0062",
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(ex.HexadecimalErrorCode));
            }

            // Returned with DetailData false whenever the extension is unchanged.
            return resultData;
        }

        /// <summary>
        /// チェック
        /// </summary>
        /// <param name="i_itemProperty">プロパティー</param>
        /// <returns>チェック結果</returns>
        private static CDtResultData checkExtensionInfo(CDtItemProperty i_itemProperty)
        {
            // i_itemProperty must not be null; it is dereferenced without a check.
            CDtResultData resultData = new CDtResultData();

            // 拡張情報がNullの場合
            if (i_itemProperty.ExtensionInfo == null)
            {
                // Missing extension info means there is nothing to register, so Cancel is
                // returned.
                resultData.Result = DtResultType.Cancel;
                return resultData;
            }

            // 拡張情報の表示名またはデフォルト値がNullまたは空文字の場合
            if (string.IsNullOrEmpty(i_itemProperty.ExtensionInfo.DisplayName) || i_itemProperty.ExtensionInfo.DefaultValue == null)
            {
                // A display name and a default value are both needed; an empty string default
                // passes, only null is refused.
                resultData.Result = DtResultType.Cancel;
                return resultData;
            }

            // 正常
            resultData.Result = DtResultType.Success;
            // Only this path reports Success.
            return resultData;
        }

        /// <summary>
        /// Parse時のOverflowExceptionメッセージ設定
        /// </summary>
        /// <param name="i_itemProperty">編集するプロパティ</param>
        /// <param name="i_restrictData">文書情報制約</param>
        /// <param name="io_resultData">チェック結果</param>
        internal static void SetParseOverflowErrorMessage(CDtItemProperty i_itemProperty, CDtRestrictData i_restrictData, CDtResultData io_resultData)
        {
            // Bounds start empty and are filled by the branch matching the property's Format.
            string minValue = string.Empty;
            string maxValue = string.Empty;
            if (typeof(int).Equals(i_itemProperty.Format))
            {
                // Each branch starts from its type's limits, overrides them with the document rule
                // limits, and then with the property's own MinValue/MaxValue when set.
                int minNumber = int.MinValue;
                int maxNumber = int.MaxValue;
                try
                {
                    // Assignments run in order, so a conversion failure keeps whatever was set
                    // before it: if the property MinValue fails to convert, the rule minimum and
                    // maximum stand and the property MaxValue is never applied.
                    minNumber = Convert.ToInt32(i_restrictData.DocumentIndexPropertyRules.MinNumber);
                    maxNumber = Convert.ToInt32(i_restrictData.DocumentIndexPropertyRules.MaxNumber);
                    // #6003 WideData制限チェック時、プロパティの最大値、最小値を参照するように修正
                    if(i_itemProperty.MinValue != null)
                    {
                        // Property limits are converted with the invariant culture, while the rule
                        // limits use the default Convert overload.
                        minNumber = Convert.ToInt32(i_itemProperty.MinValue, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (i_itemProperty.MaxValue != null)
                    {
                        maxNumber = Convert.ToInt32(i_itemProperty.MaxValue, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch (FormatException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (InvalidCastException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (OverflowException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                // Limits are shown with the current thread culture; with rule limits -1000 and
                // 1000 and a property MaxValue of "500", the message shows -1000 and 500.
                minValue = minNumber.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
                maxValue = maxNumber.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
            }
            else if (typeof(decimal).Equals(i_itemProperty.Format))
            {
                // The decimal branch reads MinDecimal/MaxDecimal from the rules instead of
                // MinNumber/MaxNumber.
                decimal minDecimal = decimal.MinValue;
                decimal maxDecimal = decimal.MaxValue; ;
                try
                {
                    minDecimal = Convert.ToDecimal(i_restrictData.DocumentIndexPropertyRules.MinDecimal);
                    maxDecimal = Convert.ToDecimal(i_restrictData.DocumentIndexPropertyRules.MaxDecimal);
                    if(i_itemProperty.MinValue != null)
                    {
                        minDecimal = Convert.ToDecimal(i_itemProperty.MinValue, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if(i_itemProperty.MaxValue != null)
                    {
                        maxDecimal = Convert.ToDecimal(i_itemProperty.MaxValue, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch (FormatException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (InvalidCastException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (OverflowException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                // Formatted for display in the same way as the int bounds.
                minValue = minDecimal.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
                maxValue = maxDecimal.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
            }
            else
            {
                // Double is the fallback for every other Format, including the extension-property
                // format used by the extension decimal branch.
                double minDouble = double.MinValue;
                double maxDouble = double.MaxValue;
                try
                {
                    // The rule limits are assigned directly, without Convert, since they are read
                    // as numbers.
                    minDouble = i_restrictData.DocumentIndexPropertyRules.MinNumber;
                    maxDouble = i_restrictData.DocumentIndexPropertyRules.MaxNumber;
                    if (i_itemProperty.MinValue != null)
                    {
                        minDouble = Convert.ToDouble(i_itemProperty.MinValue, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    if (i_itemProperty.MaxValue != null)
                    {
                        maxDouble = Convert.ToDouble(i_itemProperty.MaxValue, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch (FormatException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (InvalidCastException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                catch (OverflowException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                // Formatted with the current thread culture.
                minValue = minDouble.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
                maxValue = maxDouble.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
            }

            // The result passed in is changed in place; callers return it right after this call.
            io_resultData.Result = DtResultType.Error;
            io_resultData.ErrorType = DtResultErrorType.Error;
            io_resultData.ErrorMessageData =
                CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0063",
                    minValue, maxValue,
                    CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
        }
    }
}
