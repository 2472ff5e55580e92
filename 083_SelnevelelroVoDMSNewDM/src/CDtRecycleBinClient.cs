/*
 * Lists, restores and deletes recycle bin entries of a site through the environment's web service
 * communicator, keeping only entries whose directory lies under the cabinet's root folder. Listing
 * pages through the service in batches of m_fetchBufferSize, filters each batch by that root, and
 * skips entries already returned, using a numeric paging key that the caller passes back.
 * Restoring tries one batch call first; if that throws CDtItemNotFoundException, it recreates each
 * missing original folder chain and then restores the remaining items one by one. Each public
 * method first calls CheckCabinetExists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.NewDM.WebDocumentService;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Handler of HTTP protocol for NewDM, for viewing recycle bin items.
    /// </summary>
    internal class CDtRecycleBinClient
    {
        /// <summary>
        /// Gets or sets the ClientEnvironment of System.
        /// </summary>
        private CDtClientEnvironment ClientEnvironment { get; set; }
        /// <summary>
        /// Row limit for each web service query, so fetchItems and getRecycleBinIDAll walk the
        /// service's positions in steps of this size.
        /// </summary>
        private int m_fetchBufferSize = 255;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_environment">ClientEnvironment of System.</param>
        public CDtRecycleBinClient(CDtClientEnvironment i_environment)
        {
            this.ClientEnvironment = i_environment;
        }

        /// <summary>
        /// Get list of recycle bin item.
        /// </summary>
        /// <param name="i_maxCount">The max number of item to get.</param>
        /// <param name="io_pagingKey">For paging.</param>
        /// <returns>item list.</returns>
        public IList<CDtRecycleBinItem> GetRecycleBinItemList(int i_maxCount, ref string io_pagingKey)
        {
            // Runs before the argument checks, so a missing cabinet is reported even for a zero or
            // negative count.
            this.ClientEnvironment.CheckCabinetExists();
            if (i_maxCount < 0)
            {
                throw CDtArgumentException.NewInstance(
                    "Argument i_maxCount expected positive number, but given [" + i_maxCount + "]");
            }

            if (i_maxCount == 0)
            {
                return new List<CDtRecycleBinItem>();
            }

            // The paging key is the number of filtered items already returned. Example: key "10"
            // with i_maxCount 5 returns the 11th to 15th matching items and sets the key to "15".
            var startIndex = getStartIndex(io_pagingKey);
            var bRemain = true;
            var result = this.fetchItems(i_maxCount, startIndex, ref bRemain);
            io_pagingKey = (startIndex + result.Count).ToString(new NumberFormatInfo());

            // fetchItems sets bRemain only when the page was filled. A short page therefore ends
            // paging with a null key, while a full page keeps a key even if nothing follows it.
            if (!bRemain)
            {
                io_pagingKey = null;
            }

            return result;
        }

        /// <summary>
        /// Restore recycle bin items.
        /// </summary>
        /// <param name="i_restoreItems">Restore items.</param>
        public void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems)
        {
            this.ClientEnvironment.CheckCabinetExists();
            // Null or empty input returns without calling the service, but only after the cabinet
            // check.
            if (i_restoreItems == null || i_restoreItems.Count == 0)
            {
                return;
            }

            var idArray = createIdArray(i_restoreItems);
            try
            {
                // Restores all items in one call; if that call throws CDtItemNotFoundException,
                // the per-item path below takes over.
                this.restoreRecycleBinItems(idArray);
            }
            catch (CDtItemNotFoundException)
            {
                this.restoreOriginalLocation(i_restoreItems, idArray);
            }
        }

        private void restoreOriginalLocation(IList<CDtRecycleBinItem> i_restoreItems, string[] idArray)
        {
            // Re-reads the bin so that items no longer in it are skipped rather than restored a
            // second time.
            var existsIdArray = this.getRecycleBinIDAll();
            foreach (var id in idArray)
            {
                if (existsIdArray.Contains(id))
                {
                    // Single throws if i_restoreItems holds the same ID more than once.
                    var restoreItem = i_restoreItems.Single(x => x.ID.Equals(id));
                    // The folder chain is recreated before the single-item restore, so the restore
                    // has a location to return the item to.
                    createOriginalLocationFolder(
                        restoreItem.OriginalLocation,
                        new CDtCustomItemOperationClient(this.ClientEnvironment));
                    this.restoreRecycleBinItems(new[] { id });
                }
            }
        }

        /// <summary>
        /// Delete recycle bin items.
        /// </summary>
        /// <param name="i_deleteItems">Delete items.</param>
        public void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems)
        {
            this.ClientEnvironment.CheckCabinetExists();
            if (i_deleteItems == null || i_deleteItems.Count == 0)
            {
                return;
            }

            var idArray = createIdArray(i_deleteItems);
            this.deleteRecycleBinItems(idArray);
        }

        /// <summary>
        /// Delete all items in recycle bin.
        /// </summary>
        public void DeleteRecycleBinAll()
        {
            this.ClientEnvironment.CheckCabinetExists();
            // Collects only IDs under this cabinet's root, so entries from other locations stay in
            // the bin; an empty result makes no delete call.
            var idArray = this.getRecycleBinIDAll();
            this.deleteRecycleBinItems(idArray);
        }

        private string getOriginalCabinetPath()
        {
            // Drops the first character of RootFolder and ensures a trailing slash, e.g.
            // "/sites/a" becomes "sites/a/".
            var cabinetPath = this.ClientEnvironment.RootFolder.Substring(1);
            if (!cabinetPath.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                cabinetPath += "/";
            }

            return cabinetPath;
        }

        private List<CDtRecycleBinItem> fetchItems(int i_maxCount, int startIndex, ref bool bRemain)
        {
            var items = new List<CDtRecycleBinItem>(i_maxCount);
            string position = null;
            RecycleBinItemList result = null;
            var countIndex = 0;
            var library = this.getOriginalCabinetPath();
            bRemain = false;
            do
            {
                // position is null on the first call and afterwards holds the service's
                // continuation position. The loop ends when the service returns no position, a
                // null result or an empty batch.
                result = this.getRecycleBinItemList(position, this.m_fetchBufferSize);
                if (result == null || result.Count == 0)
                {
                    break;
                }

                position = result.ItemCollectionPosition;
                // Appending "/" to DirName makes the prefix test match whole path segments:
                // "sites/ab/" does not start with "sites/a/", while "sites/a" itself matches.
                var filteringItems = result.RecycleBinItemArray.Where(item => (item.DirName + "/")
                    .StartsWith(library, StringComparison.OrdinalIgnoreCase));

                for (var i = 0; i < filteringItems.Count(); i++)
                {
                    // countIndex counts every matching item across batches, including skipped
                    // ones, so it lines up with startIndex; a negative startIndex skips nothing.
                    countIndex++;
                    if (countIndex > startIndex)
                    {
                        items.Add(createRecycleBinItem(filteringItems.ElementAt(i)));
                    }

                    // Because i_maxCount is above zero here, this cannot fire while items are
                    // still being skipped, since items is empty then.
                    if (i_maxCount == items.Count)
                    {
                        bRemain = true;
                        return items;
                    }
                }
            }
            while (position != null);

            return items;
        }

        private RecycleBinItemList getRecycleBinItemList(string i_position, int i_returnMaxCount)
        {
            var query = new RecycleBinQuery();
            query.ItemCollectionPosition = i_position;
            query.IsAscending = true;
            // Results are ordered by DirName ascending so that separate paging calls see items in
            // the same order, which the positional paging key depends on.
            query.OrderBy = "DirName";
            query.IsAscending = true;
            query.RowLimit = i_returnMaxCount;

            return this.ClientEnvironment.WebServiceCommunicator.GetRecycleBinItemList(
                this.ClientEnvironment.SitePath,
                query);
        }

        /// <summary>
        /// A null key means the first page (0). Keys that are not integers or that overflow Int32
        /// are rethrown as CDtArgumentException. The culture-independent NumberFormatInfo matches
        /// the one GetRecycleBinItemList uses to write the key.
        /// </summary>
        private static int getStartIndex(string pagingKey)
        {
            var startIndex = 0;
            if (pagingKey != null)
            {
                try
                {
                    startIndex = int.Parse(pagingKey, new NumberFormatInfo());
                }
                catch (FormatException e)
                {
                    throw CDtArgumentException.NewInstance(e.Message, e);
                }
                catch (OverflowException e)
                {
                    throw CDtArgumentException.NewInstance(e.Message, e);
                }
            }

            return startIndex;
        }

        private string[] getRecycleBinIDAll()
        {
            var idList = new List<string>();
            string position = null;
            do
            {
                var result = this.getRecycleBinItemList(position, this.m_fetchBufferSize);
                if (result == null || result.Count == 0)
                {
                    break;
                }

                position = result.ItemCollectionPosition;
                // Applies the same cabinet-root filter as fetchItems, so delete-all and the
                // restore fallback see the same items as the listing.
                var fetchedIdList = result.RecycleBinItemArray.Where(item => (item.DirName + "/")
                    .StartsWith(this.getOriginalCabinetPath(), StringComparison.OrdinalIgnoreCase))
                    .Select(item => item.ID);
                idList.AddRange(fetchedIdList);
            }
            while (position != null);

            return idList.ToArray();
        }

        private static string[] createIdArray(IList<CDtRecycleBinItem> i_items)
        {
            return i_items.Select(item => item.ID).ToArray();
        }

        private void restoreRecycleBinItems(string[] i_idArray)
        {
            // A null or empty array makes no service call; a false result from the service raises
            // CDtDMSException.
            if (i_idArray != null && i_idArray.Length != 0)
            {
                if (!this.ClientEnvironment.WebServiceCommunicator.RestoreRecycleBinItems(this.ClientEnvironment.SitePath, i_idArray))
                {
                    throw CDtDMSException.NewInstance("failed to RestoreRecycleBinItems.");
                }
            }
        }

        private void deleteRecycleBinItems(string[] i_idArray)
        {
            // Follows the same rules as restoreRecycleBinItems: no call for empty input, and
            // CDtDMSException when the service reports failure.
            if (i_idArray != null && i_idArray.Length != 0)
            {
                if (!this.ClientEnvironment.WebServiceCommunicator.DeleteRecycleBinItems(this.ClientEnvironment.SitePath, i_idArray))
                {
                    throw CDtDMSException.NewInstance("failed to DeleteRecycleBinItems.");
                }
            }
        }

        private CDtRecycleBinItem createRecycleBinItem(RecycleBinItem src)
        {
            // Service item types 1 and 2 map to FOLDER and any other value to DOCUMENT;
            // OriginalLocation is built by createFullPath from the entry's DirName.
            return new CDtRecycleBinItem
            {
                ID = src.ID,
                Author = src.CreatedByName,
                DeleteTime = src.DeletedDate,
                OriginalLocation = createFullPath(src.DirName),
                FileLeafName = src.LeafName,
                FileSize = src.Size,
                ItemType = src.ItemType == 1 || src.ItemType == 2 ? DtItemType.FOLDER : DtItemType.DOCUMENT
            };
        }

        private string createFullPath(string dirName)
        {
            var webAppPath = this.ClientEnvironment.WebAppPath;
            // Joins with '/', e.g. a web app path P and DirName "sites/a/Docs" give
            // "P/sites/a/Docs".
            return webAppPath + Path.AltDirectorySeparatorChar + dirName;
        }

        private void createOriginalLocationFolder(string originalLocation, CDtCustomItemOperationClient customClient)
        {
            // Recursive: when creation throws CDtItemNotFoundException, the parent URL is created
            // first and this folder is retried. CDtDuplicatedException means the folder already
            // exists and is ignored. Recursion stops at the first ancestor that can be created or
            // already exists.
            var parentItem = new CDtFolderItem(originalLocation);

            try
            {
                customClient.CreateFolder(parentItem);
            }
            catch (CDtItemNotFoundException)
            {
                createOriginalLocationFolder(CDtItemParser.GetParentItemUrl(parentItem), customClient);
                customClient.CreateFolder(parentItem);
            }
            catch (CDtDuplicatedException)
            {
            }
        }
    }
}
