using System;
using System.Collections.Generic;
using System.Linq;

using Selnevel.iW.FaxSendLog.IReader;
using Selnevel.iW.FaxSendLog.IReader.Exception;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.DAO.Fax;
using Selnevel.elroVo.DMS.DBManager.DAO.Fax.ProtocolHandler;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Utility.DBManager;
using Selnevel.elroVo.DMS.Utility.DBManager.Fax;

namespace Selnevel.elroVo.DMS.DBManager.Fax.DAO.ProtocolHandler
{
    /// <summary>
    /// StOAD2.x use this interface to read fax history from PrintAssist DB.<br/>
    /// </summary>
    public class CDtSendHistoryReaderDB : IDtSendLogReader
    {
        /// <summary>
        /// Read search of the DB from the following conditions<br/>
        /// 1.Search the items whose FaxSendTime is the sending date and time or later, sorted in descending order of FaxSendTime<br/>
        /// 2.Take the first item whose FaxDocumentName contains the document ID and whose send time (UTC) is the sending date and time or later<br/>
        /// <br/>
        /// All properties of that item are output. If no item matches, null is returned.<br/>
        /// </summary>
        /// <param name="i_cabinetPath">Database storage folder path</param>
        /// <param name="i_documentID">Document ID of the document to narrow down of the output</param>
        /// <param name="i_sendAfter">Sending date and time</param>
        /// <returns>Output value</returns>
        public IDictionary<string, object> Read(string i_cabinetPath, string i_documentID, DateTime i_sendAfter)
        {
            IDictionary<string, object> result = null;

            // A new manager is initialised for every call. Nothing is cached between reads.
            CDtCustomDBManager manager = new CDtCustomDBManager();
            manager.Intialize(i_cabinetPath);

            CDtSearchCondition sc = null;
            // The database returns only records sent at or after i_sendAfter, newest first.
            sc = addSearchProperty(sc, "FaxSendTime", i_sendAfter, DtSearchOperator.GreaterThanOrEqual);
            sc = addOrderBySearchProperty(sc, "FaxSendTime", i_sendAfter, DtSortDirection.DESC);

            CDtDBItemList itemList = null;
            try
            {
                itemList = manager.AttributeSearch(sc, 0);
            }
            catch (CDtDMSException e)
            {
                // Search failures are rethrown as the reader's exception type, keeping the message
                // and the inner exception.
                throw new CIwSendLogReaderException(e.Message, e.InnerException);
            }
            if (itemList == null || itemList.DBItems == null || itemList.DBItems.Count == 0)
            {
                return null;
            }

            // Because the list is sorted newest first, the first accepted item is the latest send
            // of the document. Contains is a case-sensitive ordinal substring match.
            foreach (CDtDBItem item in itemList.DBItems.Where(x => (x.Properties["FaxDocumentName"] as String).Contains(i_documentID)))
            {
                // The stored time is converted to UTC before comparing, so i_sendAfter is compared
                // as UTC. With a local-kind value 09:30 at UTC+9, the stored time becomes 00:30
                // and is rejected when i_sendAfter is 01:00.
                if (((DateTime)item.Properties["FaxSendTime"]).ToUniversalTime() >= i_sendAfter)
                {
                    result = new Dictionary<string, object>();
                    foreach (string key in item.Properties.Keys)
                    {
                        // The keys and values are copied into a new dictionary, so clearing the
                        // item maps below leaves the result intact.
                        result.Add(key, item.Properties[key] as object);
                    }
                    break;
                }
            }

            if (result == null)
            {
                return null;
            }

            // Property maps of every returned item are emptied once the result has been built.
            foreach (CDtDBItem item in itemList.DBItems)
            {
                if (item.Properties != null)
                {
                    item.Properties.Clear();
                }
            }
            return result;
        }

        /// <summary>
        /// Property used in the search condition is added to the search conditions<br/>
        /// </summary>
        /// <param name="i_target">Object that is designated as the add-metrics</param>
        /// <param name="i_key">Property key</param>
        /// <param name="i_value">Property key value</param>
        /// <param name="i_searchOperator">Search operator</param>
        /// <returns>Search condition</returns>
        static CDtSearchCondition addSearchProperty(CDtSearchCondition i_target, string i_key, object i_value, DtSearchOperator i_searchOperator)
        {
            if (i_target == null)
            {
                i_target = new CDtSearchCondition();
            }
            else
            {
                // Every condition after the first is joined with AND.
                i_target = i_target.And;
            }
            return i_target.Add(getProperty(i_key, i_value), i_searchOperator);
        }

        /// <summary>
        /// OrderBy specification attributes to the search condition<br/>
        /// </summary>
        /// <param name="i_target">Object that is designated as the add-metrics</param>
        /// <param name="i_key">Property key</param>
        /// <param name="i_value">Property key value</param>
        /// <param name="i_sortDirection">Sorting direction</param>
        /// <returns>Search Criteria</returns>
        static CDtSearchCondition addOrderBySearchProperty(CDtSearchCondition i_target, string i_key, object i_value, DtSortDirection i_sortDirection)
        {
            // Expects a condition built by addSearchProperty.
            return i_target.AddOrderBy(getProperty(i_key, i_value), i_sortDirection);
        }

        /// <summary>
        /// Get the property <br/>
        /// </summary>
        /// <param name="i_key">Property key</param>
        /// <param name="i_value">Property key value</param>
        /// <returns>Property</returns>
        static CDtItemProperty getProperty(string i_key, object i_value)
        {
            // The key is prefixed, e.g. "FaxSendTime" becomes "Selnevel.elroVo.FaxSendTime". The
            // property type comes from the value's runtime type.
            CDtItemProperty ret = new CDtItemProperty("Selnevel.elroVo." + i_key,
                i_value.GetType(), null, "Selnevel.elroVo." + i_key, i_key, true, true,
                DtItemProprtyType.BASIC_ITEM_PROPERTY, true, false, true);
            ret.Value = i_value;
            return ret;
        }
    }
}
