/*
 * Serves one cabinet through a CDtCustomDBManager, filling items' extended properties and
 * thumbnails and running searches. SetExtensionPropsAndThumbnails asks the DB manager first. For
 * file items, depending on the state it gets back, it can also fetch document info, thumbnails and
 * user indexes over IPC, and can fall back to OS-cached thumbnails. AttributeSearch runs on a
 * rebuilt copy of the caller's search condition, validates it and pages the hits, while
 * SimpleSearch passes its arguments straight through. Disposing releases the DB manager once.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.DMConvert;
using Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;
using Selnevel.elroVo.DMS.SMB;
using Selnevel.elroVo.DMS.Utility;
using CDtStopWatch = Selnevel.elroVo.DMS.DBManager.DMConvert.CDtStopWatch;

namespace Selnevel.elroVo.DMS.DMConvert
{
    /// <summary>
    /// Database Communication
    /// </summary>
    class DBCommunicator : IDisposable
    {
        #region private field

        /// <summary>
        /// Created and initialized in the public constructor, and released in Dispose.
        /// </summary>
        CDtCustomDBManager m_dbm;
        /// <summary>
        /// Makes repeated Dispose calls do nothing.
        /// </summary>
        bool m_disposed;

        #endregion

        #region constructor

        /// <summary>
        /// Blocks construction without a cabinet path.
        /// </summary>
        private DBCommunicator()
        {
        }

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="i_cabinetPath">cabinetPath</param>
        public DBCommunicator(string i_cabinetPath)
        {
            m_dbm = new CDtCustomDBManager();
            // The manager is initialized for the cabinet before any search or overwrite uses it.
            m_dbm.Intialize(i_cabinetPath);
        }
        #endregion

        #region Internal Method

            /// <summary>
            /// try update Item
            /// </summary>
            /// <param name="io_targetItem">Target Item</param>
            /// <param name="i_requestingProperties">Requested Attribute</param>
            /// <param name="i_thumbnailsRequest">Request thumbnail</param>
            /// <param name="i_itemPropertyDefinition">Definition of extended property</param>
        internal void SetExtensionPropsAndThumbnails(CDtItem io_targetItem, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
        {
            // When extension properties are requested, the item's extended list is replaced with
            // value-less clones of exactly those properties, so the later overwrite fills only
            // what was asked for.
            if (CDtDbmUtility.HasExtensionPropety(i_requestingProperties))
            {
                io_targetItem.ExtendProperties.Clear();
                foreach (CDtItemProperty prop in i_requestingProperties)
                {
                    if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                    {
                        io_targetItem.ExtendProperties.Add(prop.CloneExceptValue());
                    }
                }
            }

            DtExtendedInfoState state = DtExtendedInfoState.None;

            using (CDtStopWatch.StopWatch("Start DBManager Access"))
            {
                // The returned state decides which fallbacks run below.
                state = m_dbm.TryOverwriteItem(io_targetItem, i_thumbnailsRequest, i_itemPropertyDefinition);
            }
 
            // The fallbacks apply only to file items; other items keep whatever the DB manager
            // filled in.
            CDtFileItem targetFile = io_targetItem as CDtFileItem;
            if (targetFile != null)
            {
                if (CDtDbmUtility.RequireOverwriteExProperty(state))
                {
                    // The IPC result replaces the DB manager's state, and that new state feeds the
                    // thumbnail decision below.
                    state = tryOverwriteItemIpc(targetFile, i_thumbnailsRequest, i_itemPropertyDefinition);
                }

                // When the DB manager's thumbnails cannot be used for this extension and state,
                // thumbnails are taken from the OS cache and the reason is logged.
                if (!CDtDbmUtility.UseThumbnailsFromDBM(targetFile.FileExtension, state))
                {
                    CDtOSThumbnailUtilities.SettingThumbnail(targetFile, i_thumbnailsRequest, i_itemPropertyDefinition);
                    CDtCnvLogging.Instance.LogComment(2, "GetThumbnail From OSCache because :{0} path={1}", state, targetFile.Location);
                }
            }
        }

        /// <summary>
        /// overwrite file item by iWMS Ipc
        /// </summary>
        /// <param name="io_item">target item</param>
        /// <param name="i_thumbnailsRequest">request thumbnail</param>
        /// <param name="i_itemPropertyDefinition">plugin property definition</param>
        /// <returns>state</returns>
        private static DtExtendedInfoState tryOverwriteItemIpc(CDtFileItem io_item, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
        {
            // A RemotingException on the first attempt triggers exactly one retry; a second one is
            // logged at level 2, any other exception is logged as an error, and both cases return
            // None.
            try
            {
                try
                {
                    return tryOverwriteItemIpcSub(io_item, i_thumbnailsRequest, i_itemPropertyDefinition);
                }
                catch (System.Runtime.Remoting.RemotingException)
                {
                    return tryOverwriteItemIpcSub(io_item, i_thumbnailsRequest, i_itemPropertyDefinition);
                }
            }
            catch (System.Runtime.Remoting.RemotingException)
            {
                CDtCnvLogging.Instance.LogComment(2, "System.Runtime.Remoting.RemotingException : method={0} ", MethodBase.GetCurrentMethod().Name);
            }
            catch (System.Exception e)
            {
                CDtCnvLogging.Instance.LogErrorException(e);
            }
            return DtExtendedInfoState.None;//Error
        }
        private static DtExtendedInfoState tryOverwriteItemIpcSub(CDtFileItem io_item, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
        {
            string encodedUri = CDtCommonFunctions.ReplaceEnFromSlash(io_item.EncodedAbsLocation);

            // The IPC argument carries the encoded location, extension, creation and modification
            // times as UTC file times, and the size.
            var ipcArg = new CDtIpcExtendedInfoArgument(DtExtendedInfoMethod.All,
                encodedUri, io_item.FileExtension,
                io_item.Created.ToFileTimeUtc(), io_item.Modified.ToFileTimeUtc(), io_item.FileSize);

            DtExtendedInfoState busyIwmsReason = DtExtendedInfoState.None;


            CDtExtendedInfoIpcGetter communicationClient = CDtDbmUtility.GetExtendedInfo();

            // The item's extended properties are indexed by name; duplicate names make
            // Dictionary.Add throw, which the caller's catch turns into None.
            Dictionary<string, CDtItemProperty> tempProps = new Dictionary<string, CDtItemProperty>();
            foreach (CDtItemProperty prop in io_item.ExtendProperties)
            {
                tempProps.Add(prop.Item, prop);
            }

            using (CDtStopWatch.StopWatch("Get Document"))
            {
                // Each result field is written only when the item holds a property of that name,
                // so unrequested values are dropped.
                CDtIpcExtendedInfoResult info = communicationClient.GetDocument(ipcArg);
                SetProp(tempProps, "Selnevel.elroVo.HasAnnotation", info.HasAnnotation);
                SetProp(tempProps, "Selnevel.elroVo.TotalPages", info.TotalPages);
                SetProp(tempProps, "Selnevel.elroVo.HasMemo", info.HasMemo);
                SetProp(tempProps, "Selnevel.elroVo.Memo", info.Memo);
                // The memo color arrives as an ARGB value and is converted before it is stored.
                SetProp(tempProps, "Selnevel.elroVo.MemoColor", CDtDbmUtility.ColorFromArgb(info.MemoColor));
                SetProp(tempProps, "Selnevel.elroVo.ConvertCategory1", info.ConvertCategory1);
                SetProp(tempProps, "Selnevel.elroVo.ConvertCategory2", info.ConvertCategory2);
                SetProp(tempProps, "Selnevel.elroVo.ConvertCategory3", info.ConvertCategory3);
                SetProp(tempProps, "Selnevel.elroVo.ConvertTag", info.ConvertTag);
                SetProp(tempProps, "Selnevel.elroVo.ConvertAuthor", info.ConvertAuthor);
                SetProp(tempProps, "Selnevel.elroVo.ConvertComment", info.ConvertComment);

                busyIwmsReason = info.State;
            }

            // Each requested thumbnail size costs a separate IPC call, and each result is stored
            // as a basic property under that size's name.
            if (i_thumbnailsRequest != null)
            {
                using (CDtStopWatch.StopWatch("Get ThumbnailSet"))
                {
                    CDtIpcExtendedInfoResult info = null;


                    if (i_thumbnailsRequest.Thumbnails_S)
                    {
                        info = communicationClient.GetThumbnailS(ipcArg);
                        CDtThumbnail thumb = createCDtThumbnail(info.GetThumbnailS());

                        if (thumb != null) CDtDbmUtility.SetItemBasicProperties(io_item, thumb, "Selnevel.elroVo.ThumbnailS", i_itemPropertyDefinition);
                    }
                    if (i_thumbnailsRequest.Thumbnails_M)
                    {
                        info = communicationClient.GetThumbnailM(ipcArg);
                        CDtThumbnail thumb = createCDtThumbnail(info.GetThumbnailM());

                        if (thumb != null) CDtDbmUtility.SetItemBasicProperties(io_item, thumb, "Selnevel.elroVo.ThumbnailM", i_itemPropertyDefinition);
                    }
                    if (i_thumbnailsRequest.Thumbnails_L)
                    {
                        info = communicationClient.GetThumbnailL(ipcArg);
                        CDtThumbnail thumb = createCDtThumbnail(info.GetThumbnailL());
                        
                        if (thumb != null) CDtDbmUtility.SetItemBasicProperties(io_item, thumb, "Selnevel.elroVo.ThumbnailL", i_itemPropertyDefinition);
                    }

                    // The state comes from the last thumbnail call made, so L wins over M, and M
                    // over S.
                    if (info != null)
                    {
                        busyIwmsReason = info.State;
                    }
                }
            }

            using (CDtStopWatch.StopWatch("Get UserIndexes"))
            {
                //Userindex
                CDtIpcExtendedInfoResult info = communicationClient.GetUserIndexes(ipcArg);
                // User index values arrive as strings with a type name; each is converted to that
                // type and stored only in a matching requested property, and other names are
                // ignored.
                CDtIwzProperty[] indexes = info.GetUserIndexes();
                if (indexes != null)
                {
                    foreach (CDtIwzProperty prop in indexes)
                    {
                        CDtItemProperty ip = null;
                        if (tempProps.TryGetValue(prop.Name, out ip))
                        {
                            Type t = CDtCommonFunctions.GetTypeFromTypeName(prop.TypeName);
                            ip.Value = CDtDbmUtility.ConvertStringToItemPropertyValue(prop.Value, t);
                        }
                    }
                    // The state is updated only when indexes were returned.
                    busyIwmsReason = info.State;
                }
            }



            // The result is the state of the last stage that reported one.
            return busyIwmsReason;
        }

        /// <summary>
        /// Null bytes give an empty thumbnail with no image; otherwise the bytes are decoded into
        /// an ImageSource, freezing is attempted, and the image is attached.
        /// </summary>
        private static CDtThumbnail createCDtThumbnail(byte[] thumb)
        {
            CDtThumbnail th = new CDtThumbnail();
            if (thumb == null)
            {
                return th;
            }

            ImageSource imgSource = CDtThumbnailUtility.ByteArrayToImageSource(thumb);
            CDtThumbnailUtility.TryFreeze(imgSource);

            th.Thumbnail = imgSource;

            return th;
        }
        /// <summary>
        /// Dictionary Value set
        /// </summary>
        /// <param name="props"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private static void SetProp(Dictionary<string, CDtItemProperty> props, string key, object value)
        {
            CDtItemProperty prop = null;
            // A key the item does not hold is skipped silently.
            if (props.TryGetValue(key, out prop))
            {
                prop.Value = value;
            }
        }
        #endregion
        #region private Method

        /// <summary>
        /// Search Item
        /// </summary>
        /// <param name="i_searchCondition">Search Condition</param>
        /// <param name="i_folder">Info of Cabinet Item</param>
        /// <param name="i_requestingProperties">Requested Attribute</param>
        /// <param name="i_thumbnailsRequest">Thumbnail Attribute</param>
        /// <param name="i_maxCount">MaxCount</param>
        /// <param name="io_pagingKey">Paging key</param>
        /// <param name="io_cancel">Cancel flag</param>
        /// <param name="i_itemPropertyDefinition">Plugin Properity definition</param>
        /// <returns>Items</returns>
        public IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder,
                                              IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest,
                                              int i_maxCount, ref string io_pagingKey, ref bool io_cancel, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
        {
            // The search works on a rebuilt copy, so the caller's condition is left as it was.
            CDtSearchCondition searchCondition = rebuildSearchCondition(i_searchCondition);
            CDtDMSCommonMethod.ValidateSearchApiArguments(searchCondition, i_folder, i_maxCount, false, true);

            // A limit of zero returns an empty list, but only after validation has passed.
            if (i_maxCount == 0) return new List<CDtItem>();

            // The cancel flag is checked once, before the query starts.
            if (io_cancel)
            {
                CDtCnvLogging.Instance.LogComment(1, "Search is canceled.[{0}]:[{1}]", MethodBase.GetCurrentMethod().Name, "init");
                return new List<CDtItem>();
            }
            IList<CDtItemProperty> itemPps = i_requestingProperties ?? new List<CDtItemProperty>();

            IList<CDtItem> searchItems = m_dbm.GetSearchHitList(searchCondition, i_folder, itemPps, i_thumbnailsRequest, i_itemPropertyDefinition);
            // The hits are cut down to at most i_maxCount, and io_pagingKey is updated through ref
            // for the next page.
            return CDtConvertUtilities.PagingListItems(searchItems, ref io_pagingKey, i_maxCount);

        }

        /// <summary>
        /// Search Item
        /// </summary>
        /// <param name="i_searchCondition">Search Condition</param>
        /// <param name="i_folder">Info of Cabinet Item</param>
        /// <param name="i_requestingProperties">Requested Attribute</param>
        /// <param name="i_thumbnailsRequest">Thumbnail Attribute</param>
        /// <param name="i_itemPropertyDefinition">Plugin Properity definition</param>
        /// <returns>Items</returns>
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
        {
            // Unlike AttributeSearch, this does no copying, validation, cancel check or paging.
            CDtSearchCondition searchCondition = i_searchCondition;
            IList<CDtItemProperty> itemPps = i_requestingProperties ?? new List<CDtItemProperty>();

            return m_dbm.GetSimpleSearchHitList(searchCondition, i_folder, itemPps, i_thumbnailsRequest, i_itemPropertyDefinition);
        }

        /// <summary>
        /// Clone Search Condition to destory SearchValueList
        /// </summary>
        /// <param name="i_searchCondition">Original Search Condition</param>
        /// <returns>Clone Search Condition</returns>
        protected static CDtSearchCondition rebuildSearchCondition(CDtSearchCondition i_searchCondition)
        {
            // Only SearchItemType and the value tree are carried over; other members keep their
            // defaults.
            CDtSearchCondition searchCondition = new CDtSearchCondition();
            searchCondition.SearchItemType = i_searchCondition.SearchItemType;

            // The original top-level values become one non-negated group inside
            // CurrentSearchValueList.
            cloneSearchValueList(i_searchCondition.SearchValueList, searchCondition.CurrentSearchValueList);
            return searchCondition;
        }

        /// <summary>
        /// Clone SearchValueList 
        /// </summary>
        /// <param name="i_original">Original SearchValueList</param>
        /// <param name="i_destination">Clone destination SearchValueList</param>
        private static void cloneSearchValueList(CDtSearchValueList i_original, CDtSearchValueList i_destination)
        {
            CDtSearchValueList paren = new CDtSearchValueList(i_destination, false);
            cloneSearchValueListSub(i_original, paren);
            i_destination.Add(paren);
        }

        /// <summary>
        /// Clone SearchValueList 
        /// </summary>
        /// <param name="i_sourceSearchValueList">Original SearchValueList</param>
        /// <param name="o_destSearchValueList">Clone destination SearchValueList</param>
        private static void cloneSearchValueListSub(CDtSearchValueList i_sourceSearchValueList, CDtSearchValueList o_destSearchValueList)
        {
            // Strings and CDtSearchData entries are added as the same references, nested lists are
            // recreated with their IsNot flag and filled recursively, and other entry types are
            // skipped; for example [A, "x", [B]] becomes a group holding A, "x" and a new group
            // holding B.
            for (int i = 0; i < i_sourceSearchValueList.Count; i++)
            {
                if (i_sourceSearchValueList[i] is string)
                {
                    o_destSearchValueList.Add(i_sourceSearchValueList[i]);
                    continue;
                }
                if (i_sourceSearchValueList[i] is CDtSearchData)
                {
                    CDtSearchData sd = (CDtSearchData)i_sourceSearchValueList[i];

                    o_destSearchValueList.Add(sd);
                    continue;
                }

                if (i_sourceSearchValueList[i] is CDtSearchValueList)
                {
                    CDtSearchValueList paren = new CDtSearchValueList(o_destSearchValueList, ((CDtSearchValueList)i_sourceSearchValueList[i]).IsNot);
                    o_destSearchValueList.Add(paren);
                    cloneSearchValueListSub((CDtSearchValueList)i_sourceSearchValueList[i], paren);
                }
            }
        }

        #endregion

        #region IDisposable 実装

        /// <summary>
        /// Dispose
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                m_disposed = true;

                // The manager is disposed only on an explicit Dispose, and the flag is set first
                // so later calls do nothing.
                if (disposing && m_dbm != null)
                {
                    m_dbm.Dispose();
                }
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector not to run a finalizer for this object.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
