/*
 * Holds the search-condition data for category searches. CDtCategorySearchConditionData keeps the
 * saved conditions of one location in ConditionList and counts them, together with
 * NotSettingGlobalCount, against the container's list limit. It also finds entries by name and ID,
 * and checks a proposed name for forbidden text, duplicates and restrictions, reporting each
 * problem as a Retry or Cancel result with a warning message. CDtCategoryLastSearchConditionData
 * pairs a location with the last used condition and keeps its CDtCategorySearchCondition in step
 * with a CDtSearchConditionDataInfo. CDtSearchConditionDataInfo is the shared record of name,
 * type, ID and search properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections.ObjectModel;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 自前の類似検索条件を管理するためのクラス
    /// </summary>
    public class CDtCategorySearchConditionData
    {

        /// <summary>
        /// 類似検索条件の登録先
        /// </summary>
        public String Location
        {
            // Set only by the location constructor.
            get;
            private set;
        }

        /// <summary>
        /// 類似検索条件一覧
        /// </summary>
        public Collection<CDtSearchConditionDataInfo> ConditionList
        {
            // Created empty by the location constructor. Only the reference is read-only from
            // outside, so callers fill the collection itself.
            get;
            private set;
        }

        /// <summary>
        /// 非設定キャビネットの登録件数
        /// </summary>
        public Int32 NotSettingGlobalCount
        {
            // Added to ConditionList.Count when IsMaxItem checks the limit, so entries held
            // outside this list still use up slots.
            get;
            set;
        }

        /// <summary>
        /// 登録件数上限判定の有無
        /// </summary>
        public Boolean IsMaxItem
        {
            get
            {
                // For example, with a limit of 10, seven listed conditions plus three counted
                // elsewhere make 10, and the limit is reported as reached; nine in total is still
                // below it.
                if ((ConditionList.Count + NotSettingGlobalCount) >= CDtCategorySearchConditionContainer.SEARCH_CONDITION_LIST_MAX_COUNT)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtCategorySearchConditionData()
        {
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="i_location">登録先</param>
        public CDtCategorySearchConditionData(String i_location)
        {
            // Only this constructor creates ConditionList and zeroes NotSettingGlobalCount; the
            // parameterless one sets nothing.
            this.Location = i_location;
            this.ConditionList = new Collection<CDtSearchConditionDataInfo>();
            this.NotSettingGlobalCount = 0;
        }

        /// <summary>
        /// Indexを取得する
        /// </summary>
        /// <param name="i_name">類似検索条件名称</param>
        /// <param name="i_id">類似検索条件ID</param>
        /// <returns>Indexを返却する</returns>
        public Int32 GetIndex(String i_name, String i_id)
        {
            try
            {
                // The start and end log entries wrap the body in try/finally, so the end entry is
                // written on every return path.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
                // A null or empty name or ID never matches and yields -1.
                if (String.IsNullOrEmpty(i_name) || String.IsNullOrEmpty(i_id))
                {
                    return -1;
                }

                for (Int32 i = 0; i < ConditionList.Count; i++)
                {
                    // Name and ID must both match with the ordinal, case-sensitive Equals, and the
                    // first matching position is returned.
                    if (i_name.Equals(ConditionList[i].Name) && i_id.Equals(ConditionList[i].Id))
                    {
                        return i;
                    }
                }

                return -1;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 同名存在チェック処理
        /// </summary>
        /// <param name="i_name">変更名称</param>
        /// <param name="i_id">類似検索条件ID</param>
        /// <returns>正常：DtResultType.Success 異常：DtResultType.Error</returns>
        public CDtResultData CheckSameNameItem(String i_name, String i_id)
        {
            // The result starts as Error and becomes Success only when no check fails. Every early
            // return therefore reports an error, with DetailData saying whether to cancel or
            // retry.
            CDtResultData result = new CDtResultData(DtResultType.Error);

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);

                // A null name is treated as cancelled input rather than as a name to check.
                if (i_name == null)
                {
                    result.DetailData = DtRenameResultType.Cancel;
                    return result;
                }

                // 禁止文字列を含む場合はリトライ
                if (CDtBrowserCheckUtility.IsTrushName(i_name.Trim()))
                {
                    // The forbidden-text check uses the trimmed name, while the duplicate checks
                    // below compare the untrimmed name.
                    result.DetailData = DtRenameResultType.Retry;
                    result.ErrorType = DtResultErrorType.Warning;
                    result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0371",
                        CDtBrowserLocalizeData.Instance.GetProperty("GL_NAV_0002_0006"), CDtBrowserErrorCodeManager.Instance.GetProperty("052"));
                    return result;
                }

                // Only entries whose Type is "Local" count as duplicates. Names are compared
                // ignoring case, so "Report" clashes with an existing "report".
                Boolean same = false;
                // 新規作成
                if (i_id == null)
                {
                    // No ID means a new condition, so any Local entry with the same name is a
                    // clash.
                    foreach (CDtSearchConditionDataInfo condData in ConditionList)
                    {
                        if (condData.Name.Equals(i_name, StringComparison.OrdinalIgnoreCase)
                            && condData.Type.Equals("Local"))
                        {
                            same = true;
                        }
                    }
                }
                else
                {
                    // With an ID the condition is being renamed, so the entry carrying that ID
                    // (compared ignoring case) is skipped. Renaming ID "a1" to its current name
                    // therefore finds only itself and succeeds.
                    for (int i = 0; i < ConditionList.Count; i++)
                    {
                        if (ConditionList[i].Name.Equals(i_name, StringComparison.OrdinalIgnoreCase)
                            && !ConditionList[i].Id.Equals(i_id, StringComparison.OrdinalIgnoreCase)
                            && ConditionList[i].Type.Equals("Local"))
                        {
                            same = true;
                        }
                    }
                }

                // 登録済みの場合はリトライ
                if (same)
                {
                    // A clash gives Retry with warning MG_FLV_0370, and Result stays Error.
                    result.DetailData = DtRenameResultType.Retry;
                    result.ErrorType = DtResultErrorType.Warning;
                    result.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0370", CDtBrowserErrorCodeManager.Instance.GetProperty("062"));
                }
                else
                {
                    result.Result = DtResultType.Success;
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 制約による登録可能文字数のチェック
        /// </summary>
        /// <param name="i_category">種別</param>
        /// <param name="i_conditionName">条件名称</param>
        /// <returns>CDtResultData型のResult</returns>
        public static CDtResultData CheckRestrictNameItem(CDtCategory i_category, String i_conditionName)
        {
            // Static because it checks only the category's restrictions and the name, not this
            // object's list.
            CDtResultData result = new CDtResultData(DtResultType.Error);
            try
            {
                // The log entries use the container class name rather than this type's name.
                CDtDefines.Logger.LogFunctionStart("CDtCategorySearchConditionContainer." + CIwLogger.GetMethodName(), null);

                // A missing name or category gives Cancel, not a validation message.
                if (i_conditionName == null || i_category == null)
                {
                    result.DetailData = DtRenameResultType.Cancel;
                    return result;
                }

                // This helper reports a bad name by throwing. Returning normally means the name
                // passed, so Success is set only after the call.
                CDtRestrictDataHelper.CategorySearchConditionNameCheck(i_category.RestrictData, i_conditionName);
                result.Result = DtResultType.Success;
                return result;

            }
            catch (CDtInvalidItemNameException e)
            {
                // Invalid characters give Retry with a warning built from the exception's own
                // message ID and the offending text.
                CDtDefines.Logger.LogErrorException(e);
                String messageCode = CDtBrowserErrorCodeManager.Instance.GetProperty("022");
                result.DetailData = DtRenameResultType.Retry;
                CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(e, e.MessageId,
                e.InvalidString, messageCode);
                result.ErrorType = DtResultErrorType.Warning;
                result.ErrorMessageData = messageData;
                return result;
            }
            catch (CDtTextMaxLengthOverException e)
            {
                // A name that is too long gives Retry with warning MG_FLV_0373, carrying the
                // allowed maximum length from the exception.
                CDtDefines.Logger.LogErrorException(e);
                String messageCode = CDtBrowserErrorCodeManager.Instance.GetProperty("012");
                result.DetailData = DtRenameResultType.Retry;
                CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(e, "MG_FLV_0373",
                    e.SearchConditionNameMaxLength, messageCode);
                result.ErrorType = DtResultErrorType.Warning;
                result.ErrorMessageData = messageData;
                return result;
            }
            finally
            {
                // Exceptions other than the two caught above leave the method through here after
                // the end log is written.
                CDtDefines.Logger.LogFunctionEnd("CDtCategorySearchConditionContainer." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>類似検索条件情報を返却する</returns>
        public override String ToString()
        {
            // Only Location is written, followed by the line break AppendLine adds; the conditions
            // are not listed.
            StringBuilder result = new StringBuilder();
            result.AppendLine("Location:" + this.Location);
            return result.ToString();
        }
    }

    /// <summary>
    /// 自前の類似検索条件を管理するためのクラス
    /// </summary>
    public class CDtCategoryLastSearchConditionData
    {
        /// <summary>
        /// 条件登録先
        /// </summary>
        public String Location
        {
            get;
            private set;
        }

        /// <summary>
        /// 検索条件
        /// </summary>
        [CLSCompliant(false)]
        public CDtCategorySearchCondition Condition
        {
            get;
            private set;
        }

        /// <summary>
        /// 検索条件情報
        /// </summary>
        public CDtSearchConditionDataInfo ConditionInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="i_location">条件登録先</param>
        public CDtCategoryLastSearchConditionData(String i_location)
        {
            // Starts with an empty condition and an info object whose SearchProperties is an empty
            // list, so both can be enumerated before any update.
            this.Location = i_location;
            this.Condition = new CDtCategorySearchCondition();
            this.ConditionInfo = new CDtSearchConditionDataInfo();
            this.ConditionInfo.SearchProperties = new List<CDtItemProperty>();
        }

        /// <summary>
        /// 条件情報更新
        /// 変更後の内容で検索条件、条件情報を更新する
        /// </summary>
        /// <param name="i_conditionInfo">更新する条件。nullの場合は処理しない</param>
        public void UpdateConditionInfo(CDtSearchConditionDataInfo i_conditionInfo)
        {
            if (i_conditionInfo != null)
            {
                // The given object is stored by reference, so later changes the caller makes to it
                // show through ConditionInfo.
                this.ConditionInfo = i_conditionInfo;
                // The old properties are cleared before the new ones are added, so the condition
                // holds exactly the new list rather than a merge.
                if (this.Condition != null && this.Condition.SearchItemPropertyList != null)
                {
                    this.Condition.SearchItemPropertyList.Clear();
                }

                // Condition receives each property through its Add method, in list order.
                foreach (CDtItemProperty prop in this.ConditionInfo.SearchProperties)
                {
                    this.Condition.Add(prop);
                }
            }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>検索条件を返却する</returns>
        public override String ToString()
        {
            StringBuilder result = new StringBuilder();
            result.AppendLine("Location:" + this.Location);
            return result.ToString();
        }
    }

    /// <summary>
    /// 自前の類似検索条件を管理するためのクラス
    /// </summary>
    public class CDtSearchConditionDataInfo
    {
        /// <summary>
        /// 類似検索条件名称
        /// </summary>
        public String Name
        {
            // Compared ignoring case in CheckSameNameItem and exactly in GetIndex.
            get;
            set;
        }

        /// <summary>
        /// 類似検索条件種別
        /// </summary>
        internal String Type
        {
            // CheckSameNameItem counts an entry as a duplicate only when this equals "Local".
            get;
            set;
        }

        /// <summary>
        /// 類似検索条件ID
        /// </summary>
        public String Id
        {
            // Compared exactly in GetIndex and ignoring case in CheckSameNameItem.
            get;
            set;
        }

        /// <summary>
        /// 検索条件（検索プロパティ）
        /// CDtItemPropertyのList
        /// </summary>
        internal IList<CDtItemProperty> SearchProperties
        {
            // UpdateConditionInfo copies these into the condition of the last-search data.
            get;
            set;
        }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtSearchConditionDataInfo()
        { }
    }
}
