using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// DMS Common utilities
    /// </summary>
    internal static class CDtConvertUtilities
    {
        #region public methods
        /// <summary>
        /// Trim slash("/") from itemLocation
        /// </summary>
        /// <param name="i_itemLocation">Item location</param>
        /// <returns>Trimed location</returns>
        public static string TrimSlash(string i_itemLocation)
        {
            string res = i_itemLocation;
            // Only one trailing "/" is removed. Null and empty are returned unchanged, and "\" is
            // never trimmed.
            if (!string.IsNullOrEmpty(i_itemLocation) && i_itemLocation.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                res = i_itemLocation.Substring(0, i_itemLocation.Length - 1);
            }
            return res;
        }

        /// <summary>
        /// Determines whether WDS can search the specified location
        /// </summary>
        /// <param name="i_cabinetPath">A path of cabinet</param>
        /// <returns>Whether WDS can search the specified location</returns>
        public static bool CanWDSSearch(string i_cabinetPath)
        {
            Uri uri = null;
            // A relative path does not parse as an absolute URI and is reported as not searchable.
            if (!Uri.TryCreate(i_cabinetPath, UriKind.Absolute, out uri))
            {
                return false;
            }

            // Network drives are refused before the column check runs.
            if (CDtWNetFunctions.IsNetworkDrive(i_cabinetPath))
            {
                return false;
            }

            if (CDtWSearchInformation.IsDTColumnAvailable(i_cabinetPath))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether or not this directory is targeted to index.
        /// </summary>
        /// <param name="i_location">The inquire directory.</param>
        /// <returns>This directory is targeted to index then return true. Otherwise return false.</returns>
        public static bool IsIndexingTargetFolder(string i_location)
        {
            CDtSearchManagerClass isearch = new CDtSearchManagerClass();
            // Asks the Windows Search "SystemIndex" catalog whether the location is inside its
            // crawl scope.
            return isearch.GetCatalog("SystemIndex").GetCrawlScopeManager().IncludedInCrawlScope(i_location);
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Paging for the entries of i_list
        /// </summary>
        /// <param name="i_list">Target entries</param>
        /// <param name="io_pagingKey">specify a paging key. return the next key.</param>
        /// <param name="i_maxCount">The maximum count of entries per page</param>
        /// <returns>List that reduced entries of i_list</returns>
        internal static IList<CDtItem> PagingListItems(IList<CDtItem> i_list, ref string io_pagingKey, int i_maxCount)
        {
            int startIndex = CDtFileSystemUtility.ParsePagingKey(io_pagingKey);
            List<CDtItem> remainList = new List<CDtItem>(i_list.Skip(startIndex));
            IList<CDtItem> resList = new List<CDtItem>();
            int lastIndex = -1;

            for (int i = 0; i < remainList.Count; i++)
            {
                if (resList.Count >= i_maxCount)
                {
                    break;
                }
                resList.Add(remainList[i]);
                lastIndex = i;
            }

            // With 25 items, start 10 and max 10, entries 10 to 19 are returned and the next key
            // is "20" (lastIndex 9 < 14). From start 20 the 5 remaining entries end the list, so
            // the key becomes null. A max of 0, or a start past the end, gives an empty list and a
            // null key.
            if (lastIndex >= 0 && lastIndex < remainList.Count - 1)
            {
                io_pagingKey = (startIndex + lastIndex + 1).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                io_pagingKey = null;
            }

            return resList;
        }

        /// <summary>
        /// According to i_requestProperties correct the extend properties of the item.
        /// </summary>
        /// <param name="i_item">Correction target item</param>
        /// <param name="i_requestingProperties">Requesting properties</param>
        public static void CorrectExtendProperties(CDtItem i_item, IList<CDtItemProperty> i_requestingProperties)
        {
            if (i_item == null || i_requestingProperties == null)
            {
                return;
            }

            // Items other than CONTAINER and FILE are left untouched.
            if (i_item.FileType != DtItemType.FOLDER && i_item.FileType != DtItemType.FILE)
            {
                return;
            }

            // Convert DtItemType => DtPropertyOwner
            DtPropertyOwner type = i_item.FileType == DtItemType.FOLDER
                                   ? DtPropertyOwner.FOLDER : DtPropertyOwner.FILE;

            // Exclude properties mismatched file type
            List<CDtItemProperty> tmpProperties = new List<CDtItemProperty>(i_item.ExtendProperties);
            // The list is copied first because it is cleared and refilled. Only properties whose
            // Owner includes the item's type are kept.
            i_item.ExtendProperties.Clear();
            foreach (CDtItemProperty prop in tmpProperties)
            {
                if (prop.Owner.HasFlag(type))
                {
                    i_item.ExtendProperties.Add(prop);
                }
            }

            // Set extend properties
            foreach (CDtItemProperty requestingProp in i_requestingProperties)
            {
                // A requested property is added only when its Owner fits the type and no kept
                // property has the same Item. The clone carries no value. SingleOrDefault throws
                // if two kept properties share an Item.
                if (i_item.ExtendProperties.SingleOrDefault(x => x.Item == requestingProp.Item) == null
                    && requestingProp.Owner.HasFlag(type))
                {
                    i_item.ExtendProperties.Add(requestingProp.CloneExceptValue());
                }
            }
        }
        #endregion
    }
}
