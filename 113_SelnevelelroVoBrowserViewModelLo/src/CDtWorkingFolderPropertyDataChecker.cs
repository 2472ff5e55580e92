/*
 * Validates edits to working-folder item properties before they are applied. It returns a
 * CDtResultData whose Result is Failure when an edit is dropped quietly (unchanged, empty or
 * missing value), or Error with message data when the input is invalid. The public entry points
 * hand off to static private helpers and pass along the restrict data held since construction.
 * checkProperty branches on the property's Format type, puts a normalized copy of the value into a
 * property clone, and sends the clones to CDtRestrictDataHelper.ExtendPropertyCheck, whose
 * exceptions become messages. File-name edits go instead to editedNameCheck, which checks
 * characters, extension and the resulting full path. namePropertyCheck looks only at extension
 * changes.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;

    using Selnevel.iW.Common.Exception;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Common.Utility;
    using CDtTextMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtTextMaxLengthOverException;
    using CDtAddressMaxLengthOverException = Selnevel.elroVo.Browser.Common.CDtAddressMaxLengthOverException;
    using CDtTextRangeOverException = Selnevel.elroVo.Browser.Common.CDtTextRangeOverException;
    using CDtNumberRangeOverException = Selnevel.elroVo.Browser.Common.CDtNumberRangeOverException;
    using CDtNumberDigitOverException = Selnevel.elroVo.Browser.Common.CDtNumberDigitOverException;
    using CDtDateTimeRangeOverException = Selnevel.elroVo.Browser.Common.CDtDateTimeRangeOverException;

    /// <summary>
    /// ワーキングフォルダのプロパティ更新時のチェックを行います。
    /// </summary>
    public class CDtWorkingFolderPropertyDataChecker : IDtPropertyDataCheckerInterface {
        #region private 変数
        /// <summary>
        /// 制約データ
        /// </summary>
        private CDtRestrictData m_restrictData;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public CDtWorkingFolderPropertyDataChecker() {
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        [CLSCompliant(false)]
        public CDtWorkingFolderPropertyDataChecker(CDtRestrictData i_restrictData) : this() {
            // Stored once and passed unchanged to every check. With the parameterless constructor
            // it stays null and is still handed to the restrict helpers.
            this.m_restrictData = i_restrictData;
        }

        #endregion コンストラクタ

        #region publicメソッド
        /// <summary>
        /// プロパティの更新時チェックを行います。
        /// </summary>
        /// <param name="i_value">チェック対象更新値</param>
        /// <param name="i_oldValue">プロパティ値</param>
        /// <param name="i_itemProperty">更新対象アイテムプロパティ</param>
        /// <param name="i_window">親ウィンドウ</param>
        /// <param name="i_firstSelectedViewItemInfo">一つ目の選択アイテム</param>
        /// <param name="o_isLostFocus">フォーカスがはずれているか</param>
        /// <returns>チェック結果</returns>
        [CLSCompliant(false)]
        public CDtResultData CheckProperty(
            object i_value,
            object i_oldValue,
            CDtItemProperty i_itemProperty,
            Window i_window,
            IDtViewItemInfo i_firstSelectedViewItemInfo,
            ref bool o_isLostFocus) {
            // This overload always treats an unchanged value as a cancel, the same as calling the
            // other overload with i_isCancelSameValue set to true.
            return checkProperty(i_value, i_oldValue, i_itemProperty, this.m_restrictData, i_firstSelectedViewItemInfo, true);
        }

        /// <summary>
        /// プロパティの更新時チェックを行います。
        /// </summary>
        /// <param name="i_value">チェック対象更新値</param>
        /// <param name="i_oldValue">プロパティ値</param>
        /// <param name="i_itemProperty">更新対象アイテムプロパティ</param>
        /// <param name="i_window">親ウィンドウ</param>
        /// <param name="i_firstSelectedViewItemInfo">一つ目の選択アイテム</param>
        /// <param name="i_isCancelSameValue">元値と渡された値が同じであっても、その値を引数で指定された値として返す場合はFalse</param>
        /// <param name="o_isLostFocus">フォーカスがはずれているか</param>
        /// <returns>チェック結果</returns>
        [CLSCompliant(false)]
        public CDtResultData CheckProperty(
            object i_value,
            object i_oldValue,
            CDtItemProperty i_itemProperty,
            Window i_window,
            IDtViewItemInfo i_firstSelectedViewItemInfo,
            bool i_isCancelSameValue,
            ref bool o_isLostFocus) {
            // Passes the caller's choice through. With false, an unchanged value goes on through
            // the remaining checks instead of ending as Failure, except for file names, which
            // editedNameCheck cancels when unchanged whatever the flag.
            return checkProperty(i_value, i_oldValue, i_itemProperty, this.m_restrictData, i_firstSelectedViewItemInfo, i_isCancelSameValue);
        }

        /// <summary>
        /// リネーム時のキャンセルのみをチェックするメソッドです
        /// </summary>
        /// <param name="i_value">チェック対象更新値</param>
        /// <param name="i_oldValue">プロパティ値</param>
        /// <param name="i_firstSelectedViewItemInfo">一つ目の選択アイテム</param>
        /// <returns>チェック結果</returns>
        [CLSCompliant(false)]
        public CDtResultData NamePropertyCheck(object i_value, object i_oldValue, IDtViewItemInfo i_firstSelectedViewItemInfo) {
            // Unlike CheckProperty, this path uses no restrict data and looks only at emptiness,
            // equality and the extension.
            return namePropertyCheck(i_value, i_oldValue, i_firstSelectedViewItemInfo);
        }
        #endregion publicメソッド
        #region privateメソッド
        /// <summary>
        /// プロパティの更新時チェックを行います。
        /// </summary>
        /// <param name="i_value">チェック対象更新値</param>
        /// <param name="i_oldValue">プロパティ値</param>
        /// <param name="i_itemProperty">更新対象アイテムプロパティ</param>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_firstSelectedViewItemInfo">一つ目の選択アイテム</param>
        /// <param name="i_isCancelSameValue">元値と渡された値が同じであっても、その値を引数で指定された値として返す場合はFalse</param>
        /// <returns>チェック結果</returns>
        private static CDtResultData checkProperty(
            object i_value,
            object i_oldValue,
            CDtItemProperty i_itemProperty,
            CDtRestrictData i_restrictData,
            IDtViewItemInfo i_firstSelectedViewItemInfo,
            bool i_isCancelSameValue) {
            // Result keeps the value set by the constructor when every check passes. Each early
            // return sets Failure or Error on this object or on a replacement.
            CDtResultData retValue = new CDtResultData();

            try {
                // プロパティ情報なしは更新失敗
                if (i_itemProperty == null) {
                    retValue.Result = DtResultType.Failure;
                    return retValue;
                }

                // プロパティ情報がなしは更新失敗
                if (i_itemProperty.IsRequired && i_value == null) {
                    retValue.Result = DtResultType.Failure;
                    return retValue;
                }

                CDtItemProperty checkItemProperty = null;
                // Each branch puts at most one normalized copy into this list. A Format other than
                // string, double, decimal or DateTime leaves the list empty and goes straight to
                // ExtendPropertyCheck with no values.
                Collection<CDtItemProperty> checkItemPropertyList = new Collection<CDtItemProperty>();
                if (typeof(string).Equals(i_itemProperty.Format)) {
                    string value = CDtBrowserConvertUtility.ParseToString(i_value);
                    string oldValue = CDtBrowserConvertUtility.ParseToString(i_oldValue);
                    // 値が同じでキャンセルの場合は、処理を終了
                    if (i_isCancelSameValue && !CDtPropertyCheckUtility.CheckStringUpdated(value, oldValue)) {
                        retValue.Result = DtResultType.Failure;
                        return retValue;
                    }

                    // プロパティ値のチェック 不正な文字チェック
                    if (CDtBrowserCheckUtility.ContainsBrowserInvalidWords(value)) {
                        // プロパティがプルダウン以外の場合
                        if (i_itemProperty.ChoiceItems == null || i_itemProperty.ChoiceItems.Count == 0) {
                            CDtDefines.Logger.LogError("The input value cannot contain 〇.");
                            retValue = new CDtResultData();
                            retValue.Result = DtResultType.Error;
                            retValue.ErrorType = DtResultErrorType.Error;
                            retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                                null, CDtMessageId.MG_FLV_0113, CDtBrowserErrorCodeManager.Instance.GetProperty("001"));

                            return retValue; // 処理中断
                        }
                    }

                    // Tested after the invalid-word check, so an empty required value is a cancel
                    // rather than an error.
                    if (i_itemProperty.IsRequired && String.IsNullOrEmpty(value)) {
                        retValue.Result = DtResultType.Failure;
                        return retValue;
                    }

                    // 名称変更の場合、リネームメソッドに飛ばすように各アイテムの名称変更処理から飛んでいきます。
                    if ("Selnevel.elroVo.FileLeafName".Equals(i_itemProperty.Item, StringComparison.OrdinalIgnoreCase)) {
                        // File-name edits return the helper's result directly and never reach
                        // ExtendPropertyCheck. Exceptions thrown inside the helper are still
                        // caught by this method's handlers.
                        retValue = editedNameCheck(oldValue, value, retValue, i_restrictData, i_firstSelectedViewItemInfo);
                        return retValue;
                    } else {
                        // Only non-name strings are trimmed of spaces and tabs, and this happens
                        // after the required check. The required check therefore sees the
                        // untrimmed text.
                        value = CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(value);

                        // The candidate value is set on the object returned by CloneExceptValue,
                        // not on i_itemProperty itself.
                        checkItemProperty = i_itemProperty.CloneExceptValue();
                        checkItemProperty.Value = value;
                        checkItemPropertyList.Add(checkItemProperty);
                    }
                }

                else if (typeof(double).Equals(i_itemProperty.Format) ||
                    typeof(decimal).Equals(i_itemProperty.Format)) {
                    // Numeric input is handled as text first. An empty string is treated further
                    // down as leaving the field without a value.
                    string value = i_value.ToString();
                    string oldValue = i_oldValue == null ? null : i_oldValue.ToString();
                    if (!String.IsNullOrEmpty(value)) {
                        bool error = false;
                        try {
                            if (typeof(decimal).Equals(i_itemProperty.Format)) {
                                decimal dv = CDtBrowserConvertUtility.ParseToDecimal(value);
                                // An empty old value is passed to the update check as null rather
                                // than parsed.
                                decimal? old = String.IsNullOrEmpty(oldValue) ? default(decimal?) : CDtBrowserConvertUtility.ParseToDecimal(oldValue);

                                // 値が同じでキャンセルの場合は、処理を終了
                                if (i_isCancelSameValue && !CDtPropertyCheckUtility.CheckDecimalPropertyUpdated(dv, old)) {
                                    retValue.Result = DtResultType.Failure;
                                    return retValue;
                                }
                                checkItemProperty = i_itemProperty.CloneExceptValue();
                                checkItemProperty.Value = dv;
                            } else {
                                double dbv = CDtBrowserConvertUtility.ParseToDouble(value);
                                double? old = String.IsNullOrEmpty(oldValue) ? default(double?) : CDtBrowserConvertUtility.ParseToDouble(oldValue);

                                // 値が同じでキャンセルの場合は、処理を終了
                                if (i_isCancelSameValue && !CDtPropertyCheckUtility.CheckDoubleUpdated(dbv, old)) {
                                    retValue.Result = DtResultType.Failure;
                                    return retValue;
                                }
                                checkItemProperty = i_itemProperty.CloneExceptValue();
                                checkItemProperty.Value = dbv;
                            }
                        } catch (FormatException e) {
                            CDtDefines.Logger.LogErrorException(e);
                            error = true;
                        } catch (ArgumentException e) {
                            CDtDefines.Logger.LogErrorException(e);
                            error = true;
                        } catch (OverflowException e) {
                            CDtDefines.Logger.LogErrorException(e);
                            error = true;

                            CDtPropertyDataChecker.SetParseOverflowErrorMessage(i_itemProperty, i_restrictData, retValue);
                            return retValue;
                        }
                        if (error) {
                            retValue.Result = DtResultType.Error;
                            retValue.ErrorType = DtResultErrorType.Error;
                            retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                                null, CDtMessageId.MG_SEA_0006, CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                            return retValue;
                        }
                    } else {
                        if (i_itemProperty.IsRequired) {
                            retValue.Result = DtResultType.Failure;
                            return retValue;
                        }
                        // 値が同じでキャンセルの場合は、処理を終了
                        if (i_isCancelSameValue && i_oldValue == null) {
                            retValue.Result = DtResultType.Failure;
                            return retValue;
                        }
                        checkItemProperty = i_itemProperty.CloneExceptValue();
                        // When the field is left empty, a null Value is what reaches
                        // ExtendPropertyCheck.
                        checkItemProperty.Value = null;
                    }
                    checkItemPropertyList.Add(checkItemProperty);
                } else if (typeof(DateTime).Equals(i_itemProperty.Format)) {
                    checkItemProperty = i_itemProperty.CloneExceptValue();
                    if (i_value == null) {
                        checkItemProperty.Value = null;
                    } else {
                        // The string form is used only to decide whether the value is empty. The
                        // stored value is converted from i_value itself by ParseToDateTimeUtc.
                        string csString = string.Empty;

                        try {
                            csString = i_value.ToString();
                        } catch (ArgumentOutOfRangeException) {
                            // ToStringで値がMaxValueまたはMinValueの範囲外の場合はCanonStyleとみなす
                            csString = CDtBrowserConvertUtility.ParseToString(i_value);
                        }

                        if (String.IsNullOrEmpty(csString)) {
                            checkItemProperty.Value = null;
                        } else {
                            DateTime dt = CDtBrowserConvertUtility.ParseToDateTimeUtc(i_value);
                            checkItemProperty.Value = dt;
                        }
                    }

                    // 値が同じでキャンセルの場合は、処理を終了
                    if (i_isCancelSameValue && !CDtPropertyCheckUtility.CheckDateTimeUpdated(checkItemProperty.Value, i_oldValue, checkItemProperty.DateOnly)) {
                        retValue.Result = DtResultType.Failure;
                        return retValue;
                    }
                    checkItemPropertyList.Add(checkItemProperty);
                }

                // Every normalized copy is checked against the restrict data here. The violations
                // handled below arrive as exceptions, each mapped to its own message id and to the
                // hexadecimal error code the exception carries.
                CDtRestrictDataHelper.ExtendPropertyCheck(i_restrictData, checkItemPropertyList);
            } catch (CDtInvalidItemNameException e) {
                CDtDefines.Logger.LogErrorException(e);
                retValue.Result = DtResultType.Error;
                retValue.ErrorType = DtResultErrorType.Error;
                // Name and extended-property exceptions already carry display message data, which
                // is used as it is.
                retValue.ErrorMessageData = e.DisplayMessageData;
            } catch (CDtTextMaxLengthOverException e) {
                CDtDefines.Logger.LogErrorException(e);
                retValue.Result = DtResultType.Error;
                retValue.ErrorType = DtResultErrorType.Error;
                // The message receives both the folder-name and the file-name limit, whichever one
                // was exceeded.
                retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                    e, CDtMessageId.MG_FLV_0049, e.FolderNameMaxLength, e.FileNameMaxLength,
                                                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(e.HexadecimalErrorCode));
            } catch (CDtAddressMaxLengthOverException e) {
                CDtDefines.Logger.LogErrorException(e);
                retValue.Result = DtResultType.Error;
                retValue.ErrorType = DtResultErrorType.Error;
                retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                                    e, CDtMessageId.MG_FLV_0180, e.AddressMaxLength,
                                                                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(e.HexadecimalErrorCode));
            } catch (CDtTextRangeOverException e) {
                CDtDefines.Logger.LogErrorException(e);
                retValue = new CDtResultData();
                retValue.Result = DtResultType.Error;
                retValue.ErrorType = DtResultErrorType.Error;
                retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0062,
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(e.HexadecimalErrorCode));
            } catch (CDtNumberRangeOverException e) {
                CDtDefines.Logger.LogErrorException(e);
                retValue = new CDtResultData();
                retValue.Result = DtResultType.Error;
                retValue.ErrorType = DtResultErrorType.Error;
                retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0063,
                    e.MinNumberStr, e.MaxNumberStr, CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(e.HexadecimalErrorCode));
            } catch (CDtNumberDigitOverException e) {
                CDtDefines.Logger.LogErrorException(e);
                retValue = new CDtResultData();
                retValue.Result = DtResultType.Error;
                retValue.ErrorType = DtResultErrorType.Error;
                // Digit counts here, and the date limits below, are formatted with the current
                // thread's culture.
                retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0236,
                    e.Int32Count.ToString(Thread.CurrentThread.CurrentCulture),
                    e.DecimalCount.ToString(Thread.CurrentThread.CurrentCulture),
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(e.HexadecimalErrorCode));
            } catch (CDtDateTimeRangeOverException e) {
                CDtDefines.Logger.LogErrorException(e);
                retValue = new CDtResultData();
                retValue.Result = DtResultType.Error;
                retValue.ErrorType = DtResultErrorType.Error;
                retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0064,
                    e.MinDateTime.ToString(Thread.CurrentThread.CurrentCulture), e.MaxDateTime.ToString(Thread.CurrentThread.CurrentCulture),
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(e.HexadecimalErrorCode));
            } catch (CDtInvalidExtendPropertyException e) {
                CDtDefines.Logger.LogErrorException(e);
                retValue = new CDtResultData();
                retValue.Result = DtResultType.Error;
                retValue.ErrorType = DtResultErrorType.Error;
                retValue.ErrorMessageData = e.DisplayMessageData;
            }
            // Reached after a successful ExtendPropertyCheck or after one of the handlers above
            // has filled in the error.
            return retValue;
        }

        /// <summary>
        ///  プロパティデータから指定したアイテムプロパティを取得します。
        /// </summary>
        /// <param name="i_itemPropertyName">アイテムプロパティ名前</param>
        /// <param name="i_firstSelectedViewItemInfo">一つ目の選択アイテム情報</param>
        /// <returns>指定したアイテムプロパティ</returns>
        private static CDtItemProperty getItemProperty(string i_itemPropertyName, IDtViewItemInfo i_firstSelectedViewItemInfo) {
            // Returns null when no item is given, when it is not a working-folder item, or when
            // neither list holds the name. SingleOrDefault throws InvalidOperationException if a
            // list holds the name more than once.
            CDtItemProperty property = null;
            if (i_firstSelectedViewItemInfo != null) {
                // ワーキングフォルダアイテム以外であれば、nullを返す
                CDtWorkingFolderItem workingFolderItem = i_firstSelectedViewItemInfo as CDtWorkingFolderItem;
                if (workingFolderItem == null) {
                    return null;
                }

                // 基本情報から名称に一致するアイテムプロパティ取得
                property = workingFolderItem.BasicProperties.SingleOrDefault(x => x.Item == i_itemPropertyName);
                // Basic properties win over extended ones with the same name. ExtendProperties may
                // be null, and is then skipped.
                if (property != null) {
                    return property;
                }

                // それでも見つからなければ、拡張情報から名称に一致するアイテムプロパティ取得
                if (workingFolderItem.ExtendProperties != null) {
                    property = workingFolderItem.ExtendProperties.SingleOrDefault(x => x.Item == i_itemPropertyName);
                }
            }
            return property;
        }

        /// <summary>
        /// 名称変更時のチェック処理です。異常があればその原因や値を固定化する値などをユーザーに通知するためのデータを生成して返します。
        /// </summary>
        /// <param name="i_oldName">変更前の名称</param>
        /// <param name="i_newName">ユーザーが入力した名称</param>
        /// <param name="i_resultData">戻り値データ</param>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_firstSelectedViewItemInfo">一つ目の選択アイテム</param>
        /// <returns>戻り値データ</returns>
        private static CDtResultData editedNameCheck(
            string i_oldName, string i_newName, CDtResultData i_resultData, CDtRestrictData i_restrictData, IDtViewItemInfo i_firstSelectedViewItemInfo) {
            // The passed-in result is replaced, so nothing from the caller's object carries into
            // this check.
            i_resultData = new CDtResultData();

            // The trimmed name is what every later step uses, including the extension comparison
            // and the full-path check.
            i_newName = CDtBrowserConvertUtility.TrimWhiteSpace(i_newName);
            if (String.IsNullOrEmpty(i_newName)) {
                // 空文字の場合はキャンセル処理
                i_resultData.Result = DtResultType.Failure;
                return i_resultData;
            }

            if (CDtBrowserConvertUtility.EqualsTrimmedString(i_newName, i_oldName)) {
                // 値に変化がない場合（前後の空白・Tab文字を除く）はキャンセル処理
                i_resultData.Result = DtResultType.Failure;
                return i_resultData;
            }

            if (CDtBrowserCheckUtility.ContainsInvalidFileNameChar(i_newName)) {
                // 変更した値にファイル名禁則文字が含まれているか
                i_resultData.Result = DtResultType.Error;
                i_resultData.ErrorType = DtResultErrorType.Error;

                // 無効文字列取得
                string invalidValue = CDtBrowserCheckUtility.JoinInvalidFileNameCharsWithWhiteSpace();
                string errorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("502");
                i_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtMessageId.MG_FLV_0047, invalidValue, errorCode);
                return i_resultData;
            }

            // ファイル名にそもそも含まれていない場合はキャンセル処理
            if (String.IsNullOrEmpty(Path.GetFileNameWithoutExtension(i_newName))) {
                // A name that is only an extension, such as ".txt", has an empty base name and is
                // cancelled.
                i_resultData.Result = DtResultType.Failure;
                return i_resultData;
            }

            // 拡張子が変更されているか
            string newExtension = Path.GetExtension(i_newName);
            // Extensions are compared ordinally, so a change of case alone, such as ".PDF" to
            // ".pdf", counts as a change.
            string oldExtension = Path.GetExtension(i_oldName);

            if (!newExtension.Equals(oldExtension, StringComparison.Ordinal)) {
                // 拡張子を変更する事ができる設定になっているか
                CDtItemProperty itemProperty = getItemProperty("Selnevel.elroVo.FileExtension", i_firstSelectedViewItemInfo);
                // A missing extension property does not block the change. Only a present one
                // marked not system-editable does.
                if (itemProperty != null && !itemProperty.IsSystemEditable) {
                    // できない場合
                    i_resultData.Result = DtResultType.Error;
                    i_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                                 null, CDtMessageId.MG_FLV_0048, CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
                    return i_resultData;
                }
                // できる場合は処理続行する
            }

            // 最大ファイルパス長チェック
            CDtWorkingFolderItem fi = i_firstSelectedViewItemInfo as CDtWorkingFolderItem;
            // Finds the last backslash in the item's current path so that the folder part can be
            // kept and the file name swapped.
            int lastIndex = fi.DocumentFilePath.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase);
            // True when at least one character follows the last backslash. "C:\dir\a.txt" (length
            // 12, last backslash at 6) passes because 12 >= 8, while "C:\dir\" (length 7) fails.
            // With no backslash, lastIndex is -1, Remove(0) gives an empty folder, and the check
            // runs on the bare new name.
            if (fi.DocumentFilePath.Length >= lastIndex + 2) {
                // Builds the path the item would have after the rename: the folder part with its
                // trailing backslash plus the new name, for example "C:\dir\b.txt".
                string checkFilePath = Path.Combine(fi.DocumentFilePath.Remove(lastIndex + 1), i_newName);
                // Exceptions thrown here propagate to checkProperty's handlers, which turn them
                // into error results.
                CDtRestrictDataHelper.FileNameCheck(i_restrictData, i_newName, checkFilePath);
            } else {
                // 「\」が存在した位置が文字列の後ろから数えて2文字以内にあった場合、ファイル名チェックエラー
                i_resultData.Result = DtResultType.Error;
                i_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                    null, CDtMessageId.MG_FLV_0019, CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                return i_resultData;
            }

            // Reaching here means no check failed, so the result keeps its initial Result value.
            return i_resultData;
        }

        /// <summary>
        /// 名称系のチェックを行います
        /// </summary>
        /// <param name="i_value">チェック対象更新値</param>
        /// <param name="i_oldValue">変更される前の値</param>
        /// <param name="i_firstSelectedViewItemInfo">一つ目の選択アイテム</param>
        /// <returns>チェック結果</returns>
        private static CDtResultData namePropertyCheck(object i_value, object i_oldValue, IDtViewItemInfo i_firstSelectedViewItemInfo) {
            CDtResultData retValue = new CDtResultData();
            // DetailData stays false on every return except the allowed extension change below.
            retValue.DetailData = false;
            try {
                string value = CDtBrowserConvertUtility.ParseToString(i_value);
                string oldValue = CDtBrowserConvertUtility.ParseToString(i_oldValue);
                // 両方空白ならスルー
                if (String.IsNullOrEmpty(value) && String.IsNullOrEmpty(oldValue)) {
                    return retValue;
                }
                // 値が変わっていなければスルー
                if (value.Equals(oldValue, StringComparison.Ordinal)) {
                    // Equality here is exact and ordinal, before any trimming. A change in
                    // surrounding spaces alone is not caught here and goes on to the extension
                    // check.
                    return retValue;
                }
                // 無効文字列はリネーム文字列に含まれているため、チェックは行わない
                // 前後の空白文字は除く
                value = value.Trim();
                // Only the new value is trimmed; the old one is used as given.
                string newExtension = Path.GetExtension(value);
                string oldExtension = Path.GetExtension(oldValue);
                // 拡張子が変更されていないかチェック
                if (!newExtension.Equals(oldExtension)) {
                    // 拡張子を変更する事ができる設定になっているか
                    CDtItemProperty itemProperty = getItemProperty("Selnevel.elroVo.FileExtension", i_firstSelectedViewItemInfo);
                    // Uses error code "031", where editedNameCheck uses "021" for the same
                    // message.
                    if (itemProperty != null && !itemProperty.IsSystemEditable) {
                        // できない場合
                        retValue.Result = DtResultType.Error;
                        retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                                                 null, CDtMessageId.MG_FLV_0048, CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                        return retValue;
                    }

                    // できる場合でもリネーム確認を促す
                    retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, CDtMessageId.MG_FLV_0004);
                    // Result is left at its initial value, so this outcome differs from a plain
                    // pass only by DetailData and the message.
                    retValue.DetailData = true;
                    return retValue;
                }
            } catch (CDtInvalidItemNameException e) {
                // These handlers mirror checkProperty's for name, text-length and text-range
                // exceptions. No restrict-data check runs in this method.
                CDtDefines.Logger.LogErrorException(e);
                retValue.Result = DtResultType.Error;
                retValue.ErrorType = DtResultErrorType.Error;
                retValue.ErrorMessageData = e.DisplayMessageData;
            } catch (CDtTextMaxLengthOverException e) {
                CDtDefines.Logger.LogErrorException(e);
                retValue.Result = DtResultType.Error;
                retValue.ErrorType = DtResultErrorType.Error;
                retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                                               e, CDtMessageId.MG_FLV_0049, e.FolderNameMaxLength, e.FileNameMaxLength,
                                               CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(e.HexadecimalErrorCode));
            } catch (CDtTextRangeOverException e) {
                CDtDefines.Logger.LogErrorException(e);
                retValue = new CDtResultData();
                retValue.Result = DtResultType.Error;
                retValue.ErrorType = DtResultErrorType.Error;
                retValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(e, CDtMessageId.MG_FLV_0062,
                    CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(e.HexadecimalErrorCode));
            }
            return retValue;
        }
        #endregion privateメソッド

    }


}
