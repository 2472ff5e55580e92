/*
 * Turns a page of item data into items and advances a numeric paging key. Entries that raised an
 * exception are logged when a logger was supplied and then skipped. Conversion stops once the
 * requested maximum is reached.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;


namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// for result synthesis or fix up
	/// </summary>
	internal class CDtItemTransfer
    {
        private CIwLogger		m_logger;

		#region method
		#region interface from parent

		/// <summary>
		/// Example: 5 entries, i_maxCount 3, none failing. Indexes 0 to 2 are kept, so convertCount
		/// is 2, and the loop breaks at index 3. Since 2 &lt; 4, a key parsing to 10 becomes "13".
		/// </summary>
		public IList<CDtItem>
			GetCutoutList( IList<CDtAbstractItemData> i_list, ref string io_pagingKey,  int i_maxCount, IList<CDtItemProperty> i_requestingProperties, CDtCabinetItemPropertyDefinition i_propertyDefinition  )
		{
			var items = new List<CDtItem>();

		    var convertCount = -1;

            for (int index = 0; index < i_list.Count; index++)
		    {
		        var item = i_list[index].GetItem(i_requestingProperties, i_propertyDefinition, true);

                // Failed entries are not counted toward i_maxCount and do not move convertCount.
                if (i_list[index].RaisedException != null)
		        {
                    if (m_logger != null)
                    {
                        m_logger.LogError("Any exception is occured.(" + item.Location + ")");//ログ出力
                        m_logger.LogErrorException(i_list[index].RaisedException);
                    }
                    continue;
		        }

                // The check runs before adding, so the loop reaches one index past the last kept
                // item before it stops.
                if (i_maxCount <= items.Count)
                {
					break;
                }

                items.Add(item);
		        convertCount = index;
            }

		    // A value of -1 means nothing was kept; reaching the last index means the list is used
		    // up. In both cases the key is cleared.
		    if (convertCount >= 0 && convertCount < i_list.Count -1)
		    {
                io_pagingKey = ( CDtFileSystemUtility.ParsePagingKey( io_pagingKey ) + convertCount +1).ToString( System.Globalization.CultureInfo.InvariantCulture );
		    } else {
			    io_pagingKey = null;
		    }

			return items;
		}

		#endregion
		#endregion

		#region constructor

		internal CDtItemTransfer()
		{

		}

        internal CDtItemTransfer(CIwLogger i_logger)
        {
            this.m_logger = i_logger;
		}
        #endregion
    }
}
