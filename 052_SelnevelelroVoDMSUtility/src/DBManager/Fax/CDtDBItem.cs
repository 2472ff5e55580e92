/*
 * Wraps one database row as a name-to-value dictionary, plus a list of such rows.
 * CDtDBItemList.GetDBItem finds the single row whose given column equals a value, and
 * CDtDBItem.GetProperty reads a column back as text.
 */
using System.Collections.Generic;
using System.Linq;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.Utility.DBManager.Fax
{
    public class CDtDBItem
    {
        private IDictionary<string, object> m_propeties;

        public CDtDBItem(IDictionary<string, object> i_properies)
        {
            m_propeties = i_properies;
        }

        public IDictionary<string, object> Properties => m_propeties;

        /// <summary>
        /// Returns string.Empty when the dictionary is null, lacks the name, or holds null for it.
        /// Otherwise it returns the value's ToString(), so a stored 5 comes back as "5".
        /// </summary>
        public string GetProperty(string i_propertyName)
        {
            string result = string.Empty;

            if (m_propeties != null && m_propeties.ContainsKey(i_propertyName) &&  m_propeties[i_propertyName] != null)
            {
                result = m_propeties[i_propertyName].ToString();
            }

            return result;
        }
    }

    public class CDtDBItemList
    {
        private static CIwLogger s_logger = CIwLogManager.GetLogger("DMS.DBM");

        private IList<CDtDBItem> m_dbItems;

        public CDtDBItemList(IList<CDtDBItem> i_properies)
        {
            m_dbItems = i_properies;
        }

        public IList<CDtDBItem> DBItems => m_dbItems;

        /// <summary>
        /// Returns null for a null or empty list. Single needs exactly one match: zero or two
        /// matching rows throw InvalidOperationException, which is logged and leaves the result
        /// null. The stored value is compared with object.Equals against the string, so a row must
        /// hold a string to match.
        /// </summary>
        public CDtDBItem GetDBItem(string i_keyName, string i_itemValue)
        {
            CDtDBItem result = null;

            if (m_dbItems == null)
            {
                return result;
            }

            if (m_dbItems.Count == 0)
            {
                return result;
            }

            try
            {
                result = m_dbItems.Single(x => x.Properties[i_keyName].Equals(i_itemValue));
            }
            catch (System.ArgumentException e)
            {
                s_logger.LogErrorException(e);
                s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Failed to GetDBItem");
            }
            catch (System.InvalidOperationException e)
            {
                s_logger.LogErrorException(e);
                s_logger.LogComment(Selnevel.iW.Common.Library.Log.CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Failed to GetDBItem");
            }

            return result;
        }
    }
}
