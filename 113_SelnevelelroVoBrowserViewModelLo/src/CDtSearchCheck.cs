/*
 * Groups the checks that run before search actions. Window-state checks look at the main browser's
 * status flags, cursor, owned windows and open message boxes to decide whether the search window
 * may act, and some show a warning message when they refuse. Value checks decide whether a
 * condition has anything to search for, flag number and date values that cannot be used, and
 * realign saved condition rows with the current property list. The value check for each row is
 * packed into one bit map, low bits for number errors and bits from 8 up for date errors, which
 * IsProperValues then unpacks to show messages and clear fields.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 検索で使うチェック系の機能を集めた静的クラス
    /// </summary>
    public static class CDtSearchCheck
    {
        /// <summary>
        /// 類似検索条件位置の確認 
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <param name="i_naviTreeItem">処理入力情報ノード</param>
        /// <param name="i_cabinet">キャビネットクラス</param>
        /// <param name="i_location">認登録先</param>
        /// <returns>正常：true 異常：false</returns>
        public static Boolean IsProperSearchConditionLocation(CDtLogicViewModel i_logicViewModel, CDtTreeItemViewModel i_naviTreeItem, CDtCabinet i_cabinet, String i_location)
        {
            // A null view model is passed to ValidateArgument, and its return value is used in
            // place of the argument.
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // Only the main browser runs the location check; any other browser type returns false.
            if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
            {
                Boolean result = false;

                // Without a tree node or a cabinet there is nothing to check, so the answer is
                // false.
                if (i_naviTreeItem == null || i_cabinet == null)
                {
                    result = false;
                }
                else
                {
                    // The command arguments are, in order: a null first slot, the tree node, the
                    // cabinet's address and the location.
                    Object[] eventArgs = new Object[] { null, i_naviTreeItem, i_cabinet.Address, i_location };
                    // If the command is not a synchronous worker, the cast gives null and the
                    // method answers false.
                    IDtSynchronizableBusinessWorker action = 
                        i_logicViewModel.GetActionCommand(DTActionCommandType.SearchConditionCheckLocationCommand, eventArgs) as IDtSynchronizableBusinessWorker;

                    if (action != null)
                    {
                        // Runs the check on the calling thread. Only a CDtResultData with Success
                        // counts as a proper location; any other return value gives false.
                        CDtResultData resultData = action.RunWorkerSync(null) as CDtResultData;
                        if (resultData != null && resultData.Result == DtResultType.Success)
                        {
                            result = true;
                        }
                    }
                }

                return result;
            }
            return false;
        }

        /// <summary>
        /// 検索ウインドウで処理が実行できるか確認する
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <returns>正常：true 異常：false</returns>
        public static Boolean CanExecuteOnSearchWindow(CDtLogicViewModel i_logicViewModel)
        {
            if (i_logicViewModel == null)
            {
                return false;
            }

            // Browsers other than the main one are not restricted here and return true.
            if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
            {
                // Property editing refuses at once. The remaining conditions all feed into result,
                // so any one of them makes the answer false.
                if (i_logicViewModel.Agent.Browser.Status.IsEditProperty)
                {
                    return false;
                }
                else
                {
                    Boolean result = true;
                    if (i_logicViewModel.Agent.Browser.Status.IsRenaming)
                    {
                        result = false;
                    }
                    if (i_logicViewModel.Agent.Browser.Status.IsEditPreview)
                    {
                        result = false;
                    }

                    // A Wait or AppStarting cursor on the browser blocks the action.
                    if (i_logicViewModel.Agent.Browser.Cursor == Cursors.Wait
                        || i_logicViewModel.Agent.Browser.Cursor == Cursors.AppStarting)
                    {
                        result = false;
                    }

                    // Another window owned by the main window, other than the search window,
                    // blocks the action; so does any message box shown through the helper.
                    if (CDtBrowserCheckUtility.IsWindowExceptSearchInOwnedWindows(i_logicViewModel.Agent.OwnerWindow))
                    {
                        result = false;
                    }

                    if (CDtBrowserMessageBoxHelper.IsShowMessageBox)
                    {
                        result = false;
                    }

                    return result;

                }
            }

            return true;
        }

        /// <summary>
        /// 検査条件の値設定欄チェック
        /// </summary>
        /// <param name="i_condition">検索条件</param>
        /// <returns>成功:true 失敗・例外:false</returns>
        public static Boolean CheckValueBox(CDtSearchConditionData i_condition)
        {
            // A null condition has nothing to search for and gives false.
            if (i_condition == null)
            {
                return false;
            }

            Boolean result = false;
            // Words are split on both the ASCII space and the full-width ideographic space.
            char[] splitChars = new char[] { ' ', '　' };

            if (i_condition.EasySearchValid)
            {
                String[] words = i_condition.EasySearchWordList.Split(splitChars);
                System.Collections.ObjectModel.Collection<String> wordCollection = new System.Collections.ObjectModel.Collection<string>();
                for (int wordNum = 0; wordNum < words.Length; wordNum++)
                {
                    if (!String.IsNullOrEmpty(words[wordNum]))
                    {
                        wordCollection.Add(words[wordNum]);
                    }
                }
                if (wordCollection.Count == 0)
                {
                    return result;
                }
                result = true;
            }
            // 検索種別・値共にnullでないことかつ、要素数が一致しているかチェック。
            else if (i_condition.ValueType != null && i_condition.SearchValue != null && i_condition.ValueType.Count == i_condition.SearchValue.Count)
            {
                // One usable row is enough. BooleanType and NoteType rows always count, ChoiceType needs a
                // non-empty string, and other types need IsNotEmptyValue. Empty or mismatched
                // lists leave the result false.
                for (int i = 0; i < i_condition.ValueType.Count; i++)
                {
                    // Result is never set back to false once a row qualifies, so the order of rows
                    // does not matter.
                    if (DtSearchValueType.BooleanType.Equals(i_condition.ValueType[i]))
                    {
                        result = true;
                    }
                    else if (DtSearchValueType.ChoiceType.Equals(i_condition.ValueType[i]))
                    {
                        // ツリー定義の値は空でない場合
                        if (!String.IsNullOrEmpty(i_condition.SearchValue[i]))
                        {
                            result = true;
                        }
                    }
                    else if (DtSearchValueType.NoteType.Equals(i_condition.ValueType[i]))
                    {
                        // メモ条件は常にtrueにする
                        result = true;
                    }
                    else
                    {
                        // Rows of any other value type, such as numbers or dates, depend on
                        // IsNotEmptyValue.
                        if (CDtSearchUtility.IsNotEmptyValue(i_condition.SearchValue[i]))
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 正常範囲内の検索値・検索条件数かどうか
        /// </summary>
        /// <param name="i_searchAgent">検索ウインドウエージェント</param>
        /// <param name="i_condition">検査条件</param>
        /// <returns>true：正常範囲内 false：異常範囲外</returns>
        public static Boolean IsProperValues(CDtUIAgent i_searchAgent, CDtSearchConditionData i_condition)
        {
            if (i_condition == null)
            {
                i_condition = CDtBrowserUtility.ValidateArgument<CDtSearchConditionData>(i_condition, "i_condition");
            }

            // Bit map of bad rows. Bit i marks a number error in row i and bit i+8 a date error in
            // row i, because containsErrorValue returns 1 or 256 and the loop shifts that by the
            // row index. For example, a bad number in row 2 gives 4 and a bad date in row 1 gives
            // 512, so the map is 516.
            UInt32 resultValue = 0;

            // Rows are counted from SearchValue, which containsErrorValue also uses for its range
            // check.
            for (Int32 i = 0; i < i_condition.SearchValue.Count; i++)
            {
                resultValue |= (containsErrorValue(i_condition, i) << i);
            }

            // Messages and clearing happen only for a search-window agent whose property row count
            // equals MAX_PROPERTY_NUM. In every other case the method returns true, even when the
            // map is non-zero.
            if (i_searchAgent != null)
            {
                if (DtBrowserType.Search.Equals(i_searchAgent.Browser.Type))
                {
                    // 条件が上限まで埋まっていてエラー条件がある場合
                    if (resultValue != 0 && i_searchAgent.Browser.Status.SearchViewModel.SearchPropertyViewModels.Count == CDtDetailSearchConstants.MAX_PROPERTY_NUM)
                    {
                        CDtMessageData errorData1 = CDtBrowserMessageBoxHelper.GetMessageData(
                          "MG_SEA_0006", CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
                        CDtMessageData errorData2 = CDtBrowserMessageBoxHelper.GetMessageData(
                          "MG_SEA_0010", CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                        // Each message is shown at most once even when several rows fail, but
                        // every failing row has its value cleared.
                        Boolean dispErr1 = false;
                        Boolean dispErr2 = false;
                        // For map 516: at i=1, bit 512 matches the date mask and MG_SEA_0010 is
                        // shown; at i=2, bit 4 matches the number mask and MG_SEA_0006 is shown.
                        // Rows 1 and 2 both get empty values.
                        for (Int32 i = 0; i < CDtDetailSearchConstants.MAX_PROPERTY_NUM; i++)
                        {
                            UInt32 condLong = 1;
                            UInt32 condShort = (1 << 8);
                            condLong = (condLong << i);
                            condShort = (condShort << i);
                            if ((condLong & resultValue) == condLong)
                            {
                                if (!dispErr1)
                                {
                                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_searchAgent.OwnerWindow, errorData1);
                                    dispErr1 = true;
                                }
                                i_searchAgent.Browser.Status.SearchViewModel.SearchPropertyViewModels[i].SearchValue = String.Empty;
                            }
                            if ((condShort & resultValue) == condShort)
                            {
                                if (!dispErr2)
                                {
                                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_searchAgent.OwnerWindow, errorData2);
                                    dispErr2 = true;
                                }
                                i_searchAgent.Browser.Status.SearchViewModel.SearchPropertyViewModels[i].SearchValue = String.Empty;
                            }
                        }
                        // After the fields are cleared, false tells the caller the values were not
                        // usable.
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 検索項目・検索値が正常範囲内の値であるか
        /// </summary>
        /// <param name="io_condData">検索条件クラス</param>
        /// <param name="i_properties">プロパティリスト</param>
        /// <returns>true：正常範囲内 false：異常範囲外</returns>
        [CLSCompliant(false)]
        public static Boolean IsProperSearchConditionData(CDtSearchConditionData io_condData, IList<CDtItemProperty> i_properties)
        {
            // Starts true and turns false when any row had to be reset or the property list was
            // empty.
            Boolean result = true;

            if (io_condData == null)
            {
                io_condData = CDtBrowserUtility.ValidateArgument<CDtSearchConditionData>(io_condData, "io_condData");
            }

            Boolean checkedAll = true;
            Boolean isInit = false;
            String itemName = String.Empty;

            for (Int32 i = 0; i < io_condData.SearchProperty.Count; i++)
            {
                // 保存済み条件検索処理に使用する場合(判定基準はVersionのNULLかどうか)
                if (String.IsNullOrEmpty(io_condData.SearchVer))
                {
                    // Without a version a row is matched by display name, otherwise by item name;
                    // isProperSearchConditionData applies the same rule on the property side.
                    itemName = io_condData.SearchPropertyName[i];
                }
                else
                {
                    itemName = io_condData.SearchItemName[i];
                }

                // The value type must match as well, so a property with the same name but another
                // format does not count.
                Int32 index = isProperSearchConditionData(i_properties, io_condData.SearchVer, itemName,
                    io_condData.ValueType[i]);

                if (index < 0)
                {
                    // With no properties to fall back on, the loop stops at the first unmatched
                    // row and the result becomes false.
                    if (i_properties == null || i_properties.Count == 0)
                    {
                        io_condData = new CDtSearchConditionData("0", "2.0");
                        isInit = true;
                        break;
                    }

                    // An unmatched row is reset to the first property: its name fields, its first
                    // operator text, an empty value and the value type that property's format
                    // gives. For example, a saved row for an item "X" that no longer exists
                    // becomes a blank row on properties[0].
                    io_condData.SearchProperty[i] = 0;
                    io_condData.SearchPropertyName[i] = i_properties[0].DisplayName;
                    io_condData.SearchItemName[i] = i_properties[0].Item;
                    DtSearchOperator op = CDtDetailSearchConstants.GetSerchOperatorByStr(CDtDetailSearchConstants.GetOperatorText(i_properties[0].Format, i_properties[0].TextType)[0]);
                    io_condData.SearchOperator[i] = op;
                    io_condData.SearchValue[i] = String.Empty;
                    io_condData.ValueType[i] = CDtDetailSearchConstants.GetValueType(i_properties[0].Format, i_properties[0].TextType);

                    // checkedAll is never changed in this method, so any reset row marks the data
                    // as changed.
                    isInit |= checkedAll;
                }
                else
                {
                    // A matched row stores the position of its property in i_properties.
                    io_condData.SearchProperty[i] = index;
                }
            }
            if (isInit)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// 検索ウインドウを操作できるかチェックする
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <param name="i_isExcute">true：実行、検索、以外(停止やキャンセル) false：以外</param>
        /// <param name="i_isSearching">true：検索中，false：検索中以外</param>
        /// <returns>成功：true 失敗・例外：false</returns>
        public static Boolean CheckSearchWindowOperation(CDtLogicViewModel i_logicViewModel, Boolean i_isExcute, Boolean i_isSearching)
        {
            if (i_logicViewModel == null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }

            // Non-main browsers skip all checks and return true.
            if (DtBrowserType.MainBrowser.Equals(i_logicViewModel.Agent.Browser.Type))
            {
                // Messages go to the search window when it exists and to the main window
                // otherwise.
                Window owner = null;
                CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (agent != null)
                {
                    owner = agent.OwnerWindow;
                }
                else
                {
                    owner = i_logicViewModel.Agent.OwnerWindow;
                }
                // Search-window state is checked first and applies whether or not the operation is
                // an execution. A search running with no search window refuses, and so does a
                // search window that is closing.
                if (i_isSearching && agent == null)
                {
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SEA_0019", CDtBrowserErrorCodeManager.Instance.GetProperty("031"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(owner, messageData);
                    return false;
                }
                else if (agent != null && agent.Browser.Status.SearchViewModel.IsClosing)
                {
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SEA_0018", CDtBrowserErrorCodeManager.Instance.GetProperty("041"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(owner, messageData);
                    return false;
                }

                // Stop and cancel operations end here; only executions also check the main
                // browser's edit states.
                if (!i_isExcute)
                {
                    return true;
                }

                // Edit states are tested in the order property, rename, memo, preview. Each shows
                // MG_SEA_0015 with its own error code, and the first one found decides.
                if (i_logicViewModel.Agent.Browser.Status.IsEditProperty)
                {
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SEA_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(owner, messageData);
                    return false;
                }
                else if (i_logicViewModel.Agent.Browser.Status.IsRenaming)
                {
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SEA_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(owner, messageData);
                    return false;
                }
                else if (i_logicViewModel.Agent.Browser.Status.IsEditMemo)
                {
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SEA_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(owner, messageData);
                    return false;
                }
                else if (i_logicViewModel.Agent.Browser.Status.IsEditPreview)
                {
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_SEA_0015", CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                    CDtBrowserMessageBoxHelper.ShowMessageBox(owner, messageData);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// メモ条件の編集中ケースのチェック
        /// </summary>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <returns>true：編集中 false：編集中でない</returns>
        public static Boolean CheckSearchWindowMemoEditing(CDtLogicViewModel i_logicViewModel)
        {
            // Only memo editing in the search window is checked; with no view model or no search
            // window the answer is false.
            Boolean result = false;
            if (i_logicViewModel != null)
            {
                CDtUIAgent agent = i_logicViewModel.GetTargetAgent(DtBrowserType.Search);
                if (agent != null && agent.Browser.Status.IsEditMemo)
                {
                    CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0269", CDtBrowserErrorCodeManager.Instance.GetProperty("191"));
                    // The message is owned by the view model's own agent window, not by the search
                    // window.
                    CDtBrowserMessageBoxHelper.ShowMessageBox(i_logicViewModel.Agent.OwnerWindow, messageData);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 検索項目・検索値が正常範囲内の値であるか
        /// </summary>
        /// <param name="i_properties">プロパティリスト</param>
        /// <param name="i_ver">検索用バージョン</param>
        /// <param name="i_itemName">設定保存用検索項目値</param>
        /// <param name="i_valueType">検索値種別</param>
        /// <returns>正常範囲内のIndex 正常範囲外の場合  負の値</returns>
        private static Int32 isProperSearchConditionData(IList<CDtItemProperty> i_properties, String i_ver, String i_itemName, DtSearchValueType i_valueType)
        {
            // Returns the first matching index, or -1 for a null or empty list or no match.
            Int32 result = -1;
            String itemName = String.Empty;

            if (i_properties == null || i_properties.Count == 0)
            {
                return result;
            }

            for (Int32 i = 0; i < i_properties.Count; i++)
            {
                // The version decides which field is compared, as in IsProperSearchConditionData:
                // DisplayName when it is empty, Item otherwise.
                if (String.IsNullOrEmpty(i_ver))
                {
                    itemName = i_properties[i].DisplayName;
                }
                else
                {
                    itemName = i_properties[i].Item;
                }
                // Name equality is exact and case-sensitive. A row matches only when GetValueType
                // of the property's format and text type equals the saved type.
                if (itemName.Equals(i_itemName))
                {
                    if (CDtDetailSearchConstants.GetValueType(i_properties[i].Format, i_properties[i].TextType).Equals(i_valueType))
                    {
                        result = i;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 指定の検索条件でエラー条件を含んではいないかチェックする
        /// </summary>
        /// <param name="i_condition">検索条件</param>
        /// <param name="i_valueIndex">検査対象となる検索値のインデックス</param>
        /// <returns>32bitの状態マップ 0 != 状態マップ</returns>
        private static UInt32 containsErrorValue(CDtSearchConditionData i_condition, Int32 i_valueIndex)
        {
            // Result codes are 0 when the value is usable, 1 for a number that cannot be converted
            // or an index past SearchValue, and 256 for a date containing invalid words.
            UInt32 result = 0;

            // An index at or beyond SearchValue.Count returns 1 without reading the value or type
            // lists.
            if (i_condition.SearchValue != null && i_condition.SearchValue.Count <= i_valueIndex)
            {
                return 1;
            }

            DtSearchValueType valueType = i_condition.ValueType[i_valueIndex];

            // Value types other than date, number and double return 0 and are not checked.
            if (!DtSearchValueType.DatetimeType.Equals(valueType)
                && !DtSearchValueType.NumberType.Equals(valueType)
                && !DtSearchValueType.DatetimeType.Equals(valueType)
                && !DtSearchValueType.DoubleType.Equals(valueType)
                && !DtSearchValueType.DatetimeType.Equals(valueType)
                && !DtSearchValueType.DatetimeType.Equals(valueType))
            {
                return result;
            }

            string value = i_condition.SearchValue[i_valueIndex];
            // Empty values return 0; emptiness is left to CheckValueBox.
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }
            if (DtSearchValueType.NumberType.Equals(valueType)
                || DtSearchValueType.DoubleType.Equals(valueType))
            {
                // A number or double counts as bad when ConvertSearchNumberStr returns null or
                // empty for it.
                result = (UInt32)1;
                if (string.IsNullOrEmpty(CDtBrowserConvertUtility.ConvertSearchNumberStr(value, valueType)))
                {
                    return result;
                }
                return 0;
            }

            // Only date values go on to the invalid-word check.
            if (!DtSearchValueType.DatetimeType.Equals(valueType)
                && !DtSearchValueType.DatetimeType.Equals(valueType)
                && !DtSearchValueType.DatetimeType.Equals(valueType))
            {
                return result;
            }

            // Date errors set bit 8 so IsProperValues can tell them apart from number errors after
            // shifting.
            if (CDtBrowserCheckUtility.ContainsBrowserInvalidWords(value))
            {
                result |= (1 << 8);
            }

            return result;
        }
    }
}
