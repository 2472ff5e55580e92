/*
 * Builds one page of items from a list of source entries and advances the paging key. Each entry
 * is converted with GetItem. Entries that raised an exception are logged when a logger is present,
 * and are always skipped. Collection stops once i_maxCount items are held. The paging key is then
 * moved past the last entry taken, or cleared when no later entries remain.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using System.Globalization;

namespace Selnevel.elroVo.DMS.Local
{
    internal class CDtItemTransfer
    {
        private CIwLogger m_logger;


        public IList<CDtItem> GetCutoutList(
            IList<CDtAbstractItemData> i_list,
            ref string io_pagingKey,
            int i_maxCount,
            IList<CDtItemProperty> i_requestingProperties,
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition) {


            IList<CDtItem> items = new List<CDtItem>();

            int lastSourceIdx = -1;

            for (int i = 0; i < i_list.Count; i++)
            {
                // GetItem runs before the error check, so newItem.Location is available for the
                // log message.
                CDtItem newItem = i_list[i].GetItem(
                    i_requestingProperties,
                    i_itemPropertyDefinition,
                    true);

                if (i_list[i].RaisedException != null)
                {
                    if (m_logger != null)
                    {
                        m_logger.LogError(
                            "Any exception is occured.(" + newItem.Location + ")");
                        m_logger.LogErrorException(i_list[i].RaisedException);
                    }
                    continue;
                }
                // The limit is checked after conversion, so the entry that ends the loop is
                // converted but not kept. With i_maxCount of 0, nothing is added.
                if (i_maxCount <= items.Count)
                {
                    break;
                }

                items.Add(newItem);
                lastSourceIdx = i;
            }

            // A new key is built from the parsed old key plus lastSourceIdx + 1, formatted with
            // the invariant culture. If the last entry taken is the list's final entry, or nothing
            // was taken, the key becomes null. A key is still produced when only failing entries
            // follow the last one taken.
            if (lastSourceIdx >= 0 &&
                lastSourceIdx < i_list.Count - 1)
            {
                io_pagingKey = (
                        CDtFileSystemUtility.ParsePagingKey(io_pagingKey) + lastSourceIdx + 1
                    ).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                io_pagingKey = null;
            }

            return items;
        }
    }
}
