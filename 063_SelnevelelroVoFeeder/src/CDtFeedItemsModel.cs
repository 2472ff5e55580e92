/*
 * Keeps the items of a feed in a dictionary keyed by guid and records in the reference history
 * which items have been read. AddItem and DeleteItem turn dictionary errors into parse exceptions
 * that carry class code 12. GetItemsDictionary hands out the live dictionary, so callers work on
 * the same entries. ChangeFeedItemState loads the history through CDtRefHistoryManager, adds the
 * item, saves the history and only then updates the item's status.
 */
using System;
using System.Collections.Generic;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder
{
    public class CDtFeedItemsModel
    {
        private const string DATE_TIME_FORMAT = "ddd, dd MMM yyyy HH:mm:ss zzz";

        private string CLASS_ID = "12";

        private Dictionary<string, CDtFeedItem> m_items = new Dictionary<string, CDtFeedItem>();

        public void AddItem(string i_guid, CDtFeedItem i_item)
        {
            string methodID = "01";
            try
            {
                // Dictionary.Add throws for a null guid or for a guid already present; either is
                // rethrown as a parse exception with code 1201001 and the original as inner
                // exception.
                m_items.Add(i_guid, i_item);
            }
            catch (Exception ex)
            {
                throw new CDtFeederParseException("Add Item error.", ex, "FED", CDtFeederUtility.CreateFullErrorCode(CLASS_ID, methodID, "001"));
            }
        }

        public void DeleteItem(string i_guid)
        {
            string methodID = "02";
            try
            {
                // Removing a guid that is not present returns false and throws nothing, so
                // deleting an unknown item changes nothing.
                m_items.Remove(i_guid);
            }
            catch (Exception)
            {
                throw new CDtFeederParseException("Delete Item error.", "FED", CDtFeederUtility.CreateFullErrorCode(CLASS_ID, methodID, "001"));
            }
        }

        public bool IsExistKeyInItems(string i_key)
        {
            return m_items.ContainsKey(i_key);
        }

        public Dictionary<string, CDtFeedItem> GetItemsDictionary()
        {
            // Returns the internal dictionary itself, so any change made by a caller also changes
            // this model.
            return m_items;
        }

        /// <summary>
        /// 新規Feed情報のステートの既読への変更
        /// </summary>
        public void ChangeFeedItemState(string i_guid, DtItemStateType i_state)
        {
            string methodID = "03";
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ChangeFeedItemState"));      //⇐APIL⇒函数開始⇐APIL⇒

                // An unknown guid returns without touching the history file; the finally block
                // still logs the end of the method.
                if (m_items.ContainsKey(i_guid))
                {
                    CDtFeedItem item = null;
                    m_items.TryGetValue(i_guid, out item);
                    //Feed情報のサブジェクト（Guid）より、状態を判定。
                    //既に既読の場合、読み込みしない。
                    if (item.Status == DtItemStateType.Read)
                    {
                        return;
                    }
                    //参照履歴ファイルよりデータを取得する。
                    CDtRefHistoryManager refHistoryManager = new CDtRefHistoryManager();
                    // A null result is treated as an empty history, so the first read item can
                    // still be recorded.
                    Dictionary<string, string> refHistory = refHistoryManager.LoadRefHistory();
                    if (refHistory == null)
                    {
                        refHistory = new Dictionary<string, string>();
                    }
                    // Dictionary.Add throws if the guid is already in the history; that exception
                    // reaches the general catch below and is wrapped with code 1203001.
                    refHistory.Add(i_guid, item.PubDate);
                    refHistoryManager.SaveRefHistory(refHistory);
                    // The status changes only after SaveRefHistory returns, so a failed load or
                    // save leaves the item in its previous state.
                    item.Status = i_state;
                }
                return;
            }
            catch (CDtFeederRefHistoryException)
            {
                // History exceptions pass through unchanged, so callers keep the original error
                // code.
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);      //⇐APIL⇒例外の内容をログ出力する。⇐APIL⇒
                throw new CDtFeederRefHistoryException("ChangeFeedItemState exception error.", ex, "FED", CDtFeederUtility.CreateFullErrorCode(CLASS_ID, methodID, "001"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ChangeFeedItemState"));      //⇐APIL⇒函数終了⇐APIL⇒
            }
        }
    }
}
