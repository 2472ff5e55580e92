/*
 * Runs searches over a local file-system cabinet by walking directories instead of querying an
 * index. AttributeSearchDirectly and SimpleSearch check the folder and then share one engine. The
 * engine copies the search condition, expanding each annotation condition into one condition per
 * numbered annotation property. It then collects every hit below the folder through a linear
 * seeker, skips the paging offset and converts one page of hits into items with thumbnails.
 * Index-based attribute search and full-text search throw NotSupportedException. The capability
 * dictionary is built once and kept in a static field shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.DMS.Local
{
    /// <summary>
    /// CDtSearchAPIFSDimplements interface CDtSearchAPIclass.
    ///  GP's FSD CSEARCH API encapsulation.
    /// </summary>
    internal class CDtSearchAPIFSD : IDtSearchAPI
    {
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

        /// <summary>
        /// Item list client given at construction; the engine passes it to the seeker for each
        /// search.
        /// </summary>
        private CDtItemListClient m_itemListClient;
        internal CDtItemListClient ItemListClient { get { return m_itemListClient; } }

        /// <summary>
        /// How many numbered annotation properties one annotation condition expands into; the loop
        /// passes numbers 1 to 50 to GetItemPropertyAnnotationName.
        /// </summary>
        protected const int MAX_ANNOTATION_ITEM_NO = 50;

        #region Basic method

        /// <summary>
        /// Only m_env and the seeker are set here; the public CabinetEnvironment property is
        /// separate and is not filled by this constructor.
        /// </summary>
        internal CDtSearchAPIFSD(CDtItemListClient i_itemListClient, CDtCabinetEnvironment i_env)
        {
            m_itemListClient = i_itemListClient;
            m_env = i_env;
            // The seeker is built from the same environment as m_env and kept for every search
            // made through this instance.
            m_seeker = new CDtSearchAPIFSDLinearSeek(m_env);
        }

        protected CDtCabinetEnvironment m_env;

        protected CDtSearchAPIFSDLinearSeek m_seeker;

        /// <summary>
        /// AttributeSearchDirectly, SimpleSearch and the engine read this property rather than
        /// m_env, so it must be set before any search call.
        /// </summary>
        public CDtCabinetEnvironment CabinetEnvironment
        {
            get;
            set;
        }

        /// <summary>
        /// Copy CDtSearchData parent object of object generation, information will have set high-speed search to recognize only
        /// I'll go to an object generated in.
        /// However I don't copy the value.
        /// </summary>
        private CDtSearchData cloneSearchData(CDtSearchData i_original, int i_AnnotationChangeNo)
        {
            CDtSearchData searchData = null;

            CDtItemProperty property = null;

            // If the item name is Selnevel.elroVo.Annotation of memo, AnnotationChangeNo appended
            if (string.Equals(i_original.ItemProperty.Item, "Selnevel.elroVo.Annotation", StringComparison.Ordinal))
            {
                // The numbered annotation property is looked up by its Item name among the
                // extension properties, cloned without its value, and given the value of the
                // original condition; SingleOrDefault throws if more than one definition has that
                // name.
                property = m_env.PropertyDefinition.ExtensionProperties.SingleOrDefault(x => x.Item == CDtItemDefineLocal.GetItemPropertyAnnotationName(i_AnnotationChangeNo)).CloneExceptValue();
                property.Value = i_original.ItemProperty.Value;
            }
            else
            {
                // Non-annotation conditions reuse the original property object, so the new search
                // data and the source share it.
                property = i_original.ItemProperty;
            }

            if (property != null)
            {
                // searchData stays null only when no property was found; otherwise the original
                // search operator is kept.
                searchData = new CDtSearchData(property, i_original.SearchOperator);
            }

            return searchData;
        }

        /// <summary>
        /// Copy CDtSearchValueList object.
        /// </summary>
        /// <param name="i_original"></param>
        private void cloneSearchValueList(CDtSearchValueList i_original, CDtSearchValueList i_destination)
        {
            // The new list gets i_destination as its parent, is filled from the source, and is
            // then added to i_destination, so the whole copied tree sits one level below the
            // destination root.
            CDtSearchValueList destRootSearchValueList = new CDtSearchValueList(i_destination, false); // Set the CDtSearchValueList to add to Value of i_destination

            cloneSearchValueListSub(i_original, destRootSearchValueList);

            i_destination.Add(destRootSearchValueList);
        }

        /// <summary>
        /// Copy CDtSearchValueList object.
        /// </summary>
        /// <param name="i_sourceSearchValueList"></param>
        /// <param name="o_destSearchValueList"></param>
        private void cloneSearchValueListSub(CDtSearchValueList i_sourceSearchValueList, CDtSearchValueList o_destSearchValueList)
        {
            // Source entries are visited in order: operator strings are copied as they are, search
            // data is reused or expanded, and nested lists are rebuilt with the same IsNot flag.
            // The grouping and negation of the source tree are therefore kept.
            for (int i = 0; i < i_sourceSearchValueList.Count; i++)
            {
                if (i_sourceSearchValueList[i] is string)
                {
                    o_destSearchValueList.Add(i_sourceSearchValueList[i]);
                }
                else if (i_sourceSearchValueList[i] is CDtSearchData)
                {
                    CDtSearchData sourceSearchData = (CDtSearchData)i_sourceSearchValueList[i];

                    object targetObject = null;

                    // If the item name is Selnevel.elroVo.Annotation of memo, AnnotationChangeNo appended
                    if (string.Equals(sourceSearchData.ItemProperty.Item, "Selnevel.elroVo.Annotation", StringComparison.Ordinal))
                    {
                        // The condition is expanded over every annotation property, joined by AND or OR depending on the search operator
                        var listObject = new CDtAnnotationSearchValueList(o_destSearchValueList, false);
                        
                        string searchOpe = string.Empty;

                        // The operator chooses the join: for Equals, every annotation slot must
                        // match; for any other operator, one slot is enough. For example,
                        // Annotation Equals "x" becomes slot1 = "x" AND slot2 = "x" and so on up
                        // to slot50.
                        if (sourceSearchData.SearchOperator == DtSearchOperator.Equals)
                        {
                            searchOpe = "AND";
                        }
                        else
                        {
                            searchOpe = "OR";
                        }

                        // j runs from 0 to 49, so the annotation numbers passed on are 1 to 50.
                        for (int j = 0; j < MAX_ANNOTATION_ITEM_NO; j++)
                        {
                            // Each entry gets its own property clone, so the 50 expanded
                            // conditions do not share a property object.
                            CDtSearchData newSearchData = cloneSearchData(sourceSearchData, j+1);

                            listObject.Add(newSearchData);

                            // The joining operator is left out after the last entry. The group
                            // therefore holds 50 conditions and 49 operators, with no operator
                            // left hanging at the end.
                            if (j != MAX_ANNOTATION_ITEM_NO - 1)
                            {
                                listObject.Add(searchOpe);
                            }
                        }

                        // The expanded list takes the place of the single annotation condition and
                        // works as a bracketed group inside the parent list.
                        targetObject = listObject;
                    }
                    else
                    {
                        targetObject = sourceSearchData;
                    }

                    o_destSearchValueList.Add(targetObject);
                }
                else if (i_sourceSearchValueList[i] is CDtSearchValueList)
                {
                    // Copy CDtSearchValueList object.
                    CDtSearchValueList clonedList = new CDtSearchValueList(o_destSearchValueList, ((CDtSearchValueList)i_sourceSearchValueList[i]).IsNot);
                    // The nested copy is added to the parent before it is filled by the recursive
                    // call, so its position matches the source even when the recursion goes deep.
                    o_destSearchValueList.Add(clonedList);
                    cloneSearchValueListSub((CDtSearchValueList)i_sourceSearchValueList[i], clonedList);
                }
            }
        }

        /// <summary>
        /// Builds a new condition from the copied and annotation-expanded value list and carries
        /// over SearchItemType. The caller's condition is not modified.
        /// </summary>
        protected CDtSearchCondition rebuildSearchCondition(CDtSearchCondition i_searchCondition)
        {
            CDtSearchCondition newSearchCondition = new CDtSearchCondition();

            cloneSearchValueList(i_searchCondition.SearchValueList, newSearchCondition.CurrentSearchValueList);

            newSearchCondition.SearchItemType = i_searchCondition.SearchItemType;

            return newSearchCondition;
        }

        /// <summary>
        /// Copy of the CDtSearchCondition object.

        /// Conversion property value description, If the search condition contains a property of memo.
        /// </summary>
        /// <param name="i_searchCondition"></param>
        protected bool rebuildSearchConditionForMemo(CDtSearchCondition i_searchCondition, 
                                                                out CDtSearchCondition o_searchCondition)
        {
            // Works like rebuildSearchCondition, but replaces Memo conditions with a HasMemo
            // check. The return value tells whether any Memo condition was found.
            CDtSearchCondition newSearchCondition = new CDtSearchCondition();

            CDtSearchValueList destSearchValueList = newSearchCondition.CurrentSearchValueList;

            CDtSearchValueList sourceSearchValueList = i_searchCondition.SearchValueList;

            CDtSearchValueList clonedList = new CDtSearchValueList(destSearchValueList, false);
            
            // Set to true by the recursive walk as soon as any level holds a Memo condition; it is
            // never reset to false.
            bool containsMemoProp = false;

            cloneSearchValueListSubForMemo(sourceSearchValueList, clonedList, ref containsMemoProp);

            destSearchValueList.Add(clonedList);

            o_searchCondition = newSearchCondition;

            o_searchCondition.SearchItemType = i_searchCondition.SearchItemType;

            return containsMemoProp;
        }

        private void cloneSearchValueListSubForMemo(CDtSearchValueList i_sourceSearchValueList,
                                                                    CDtSearchValueList o_destSearchValueList,
                                                                    ref bool io_containsMemoProp)
        {
            for (int i = 0; i < i_sourceSearchValueList.Count; i++)
            {
                if (i_sourceSearchValueList[i] is string)
                {
                    o_destSearchValueList.Add(i_sourceSearchValueList[i]);
                }

                else if (i_sourceSearchValueList[i] is CDtSearchData)
                {
                    CDtSearchData sourceSearchData = (CDtSearchData)i_sourceSearchValueList[i];

                    object targetObject = null;

                    // The Memo match uses the string == operator, which is an exact ordinal
                    // comparison.
                    if (sourceSearchData.ItemProperty.Item == "Selnevel.elroVo.Memo")
                    {
                        // If contains the property of memo, Description convert to HasMemo-Flag
                        CDtItemProperty property = m_env.PropertyDefinition.GetExtensionItemProperty("Selnevel.elroVo.HasMemo");
                        // The HasMemo condition always searches for true and keeps the Memo
                        // condition's operator. The Memo text itself is not carried over.
                        property.Value = true;
                        targetObject = new CDtSearchData(property, sourceSearchData.SearchOperator);
                        io_containsMemoProp = true;
                    }
                    else
                    {
                        targetObject = sourceSearchData;
                    }

                    o_destSearchValueList.Add(targetObject);
                }

                else if (i_sourceSearchValueList[i] is CDtSearchValueList)
                {
                    // Copy CDtSearchValueList object
                    CDtSearchValueList clonedList = new CDtSearchValueList(o_destSearchValueList, ((CDtSearchValueList)i_sourceSearchValueList[i]).IsNot);

                    // As in the annotation copy, the nested list is added first and then filled
                    // recursively, and it keeps its IsNot flag.
                    o_destSearchValueList.Add(clonedList);

                    cloneSearchValueListSubForMemo((CDtSearchValueList)i_sourceSearchValueList[i], clonedList, ref io_containsMemoProp);
                }
            }
        }

        #endregion

        #region WDSSearchMethodCeption process

        /// <summary>
        /// The static cache is shared by all instances. It is filled on the first read, and
        /// IsWDSSearchError is taken from the cabinet path of whichever instance reads it first;
        /// later instances get that same dictionary.
        /// </summary>
        private static CDtXmlSerializableDictionary s_cabinetCapability = null;
        private CDtXmlSerializableDictionary SEARCH_CAPABILITY
        {
            get
            {
                if (null == s_cabinetCapability)
                {
                    CDtXmlSerializableDictionary dictionary = new CDtXmlSerializableDictionary();
                    dictionary["CanFullTextSearch"] = false;
                    dictionary["CanSimpleSearch"] = true;
                    dictionary["CanAttributeSearch"] = false;
                    dictionary["CanAttributeSearchDirectly"] = true;
                    dictionary["PropdescInstalled"] = false;
                    // The capabilities state file/folder-separated simple and direct attribute
                    // search, with a stated hit limit of 2000. Index-based attribute search and
                    // full-text search are declared unavailable, which matches the methods that
                    // throw.
                    dictionary["MaxHitCount"] = 2000;
                    dictionary["CanFileAndFolderDivided"] = true;
                    dictionary["HasMemoSearchCapability"] = 1;
                    dictionary["IsWDSSearchError"] = CDtWSearchInformation.IsWDSSearchError(m_env.CabinetPath, false, false);

                    s_cabinetCapability = dictionary;
                }

                return s_cabinetCapability;
            }
        }

        /// <summary>
        /// Attribute search (WDS-Index/WDS cooperation)
        /// </summary>
        /// <param name="i_searchCondition"></param>
        /// <param name="i_folder"></param>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_maxCount"></param>
        /// <param name="io_pagingKey"></param>
        /// <returns></returns>
        public virtual IList<CDtItem> AttributeSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey)
        {
            // Attribute search through an index is not offered here; callers must use
            // AttributeSearchDirectly.
            throw new NotSupportedException("This cabinet isn't support attribute search with WDS-Index.");
        }

        /// <summary>
        /// Search in directory
        /// </summary>
        /// <param name="i_searchCondition"></param>
        /// <param name="i_folder"></param>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_maxCount"></param>
        /// <param name="io_pagingKey"></param>
        /// <param name="io_cancel"></param>
        /// <returns></returns>
        public IList<CDtItem> AttributeSearchDirectly(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            // The folder argument is checked first, and then its location is checked against the
            // cabinet path, before any search work starts.
            CDtArgumentValidator.ValidateArgument(i_folder);

            // Verification of Location
            CDtArgumentValidator.ValidateItemLocation(this.CabinetEnvironment.CabinetPath, i_folder);
            
            // Search method set to attribute search. memo is searched with a normal attribute search.
            return AttributeSearchDirectlyEngine(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel, DtAttributeSearchResultType.BothFileAndDirectory);
        }

        /// <summary>
        /// Search in directory
        /// </summary>
        /// <param name="i_searchCondition"></param>
        /// <param name="i_folder"></param>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_maxCount"></param>
        /// <param name="io_pagingKey"></param>
        /// <param name="io_cancel"></param>
        /// <returns></returns>
        protected IList<CDtItem> AttributeSearchDirectlyEngine(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel,
            DtAttributeSearchResultType resultType)
        {
            // The search runs on the rebuilt copy, so annotation expansion happens before
            // validation and seeking.
            CDtSearchCondition searchCondition = rebuildSearchCondition(i_searchCondition);
            CDtDMSCommonMethod.ValidateSearchApiArguments(
                searchCondition, // for allow null
                i_folder, i_maxCount, false, true);

            // A maximum count of zero returns an empty list without touching the file system.
            if (i_maxCount == 0)
            {
                return new List<CDtItem>();
            }
            
            CDtDirectoryInfo di;
            try
            {
                // A folder path that is too long for the platform is logged and gives an empty
                // result instead of an exception.
                di = new CDtDirectoryInfo(CDtFileSystemUtility.GetAbsoluteFilePath(i_folder.Location));
            }
            catch (PathTooLongException e)
            {
                CDtItemListClient.logIgnoreException(e);
                return new List<CDtItem>();
            }

            // The seeker collects every hit below the folder in one pass, whatever the page size.
            // It is given the cabinet's absolute path, the result type and the item type, and
            // io_cancel is passed by reference.
            IList<CDtAbstractItemData> fileSystemDataList = m_seeker.SetAllHitFileSystemData(
                di,                                                                     // specified in i_folder
                (searchCondition == null) ? null : searchCondition.SearchValueList,     // search condition
                CDtFileSystemUtility.GetAbsoluteFilePath(CabinetEnvironment.CabinetPath),        // cabinet item path
                ItemListClient,
                resultType,
                searchCondition.SearchItemType, 
                ref io_cancel);

            // The list is passed by reference, so the filter may replace it with a new list.
            CDtItemListClient.FilterFileAndDirectory(ref fileSystemDataList);

            // The paging key becomes a skip count. For example, an offset of 100 drops the first
            // 100 hits. GetCutoutList then takes up to i_maxCount items and receives io_pagingKey
            // by reference for the next page.
            int offset = CDtItemListClient.getPagingKey(io_pagingKey);
            fileSystemDataList = new List<CDtAbstractItemData>(fileSystemDataList.Skip(offset));
            
            // Convert CDtAbstractItemData into CDtItem and set those values
            IList<CDtItem> hitItemList = new CDtItemTransfer().GetCutoutList(fileSystemDataList, ref io_pagingKey, i_maxCount,
                                                                            i_requestingProperties, CabinetEnvironment.PropertyDefinition);

            // Thumbnail setting
            CDtOSThumbnailUtilities.SettingThumbnail(hitItemList, i_thumbnailsRequest, CabinetEnvironment.PropertyDefinition);

            // Hit list return
            return hitItemList;
        }

        /// <summary>
        /// Full-text search
        /// </summary>
        /// <param name="i_searchCondition"></param>
        /// <param name="i_folder"></param>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_maxCount"></param>
        /// <param name="io_pagingKey"></param>
        public virtual IList<CDtItem> FullTextSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey)
        {
            // Full-text search is not offered for this cabinet type.
            throw new NotSupportedException("This cabinet isn't support full text search with WDS-Index.");
        }

        /// <summary>
        /// Filing cabinet for the simple search (WDS-Index/OSFS)
        /// </summary>
        public virtual IList<CDtItem> SimpleSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel)
        {
            // SimpleSearch runs the same folder and location checks as AttributeSearchDirectly. It
            // then turns the simple condition into an attribute condition using the cabinet's
            // property definition, and uses the same engine over both files and directories.
            CDtArgumentValidator.ValidateArgument(i_folder);

            CDtArgumentValidator.ValidateItemLocation(this.CabinetEnvironment.CabinetPath, i_folder);

            CDtSimpleSearchConditionConverter converter = new CDtSimpleSearchConditionConverter(this.CabinetEnvironment.PropertyDefinition);
            CDtSearchCondition con = converter.Convert(i_searchCondition);

            return AttributeSearchDirectlyEngine(con, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel, DtAttributeSearchResultType.BothFileAndDirectory);
        }

        public virtual CDtXmlSerializableDictionary GetSearchCapability()
        {
            // Returns the shared cached dictionary itself, so any change a caller makes to it is
            // seen by every instance.
            return SEARCH_CAPABILITY;
        }

        #endregion
    }

    /// <summary>
    /// Search value list holding the expanded annotation conditions.
    /// </summary>
    public class CDtAnnotationSearchValueList : CDtSearchValueList
    {
        /// <summary>
        /// Marks a group made by annotation expansion; it adds no members and passes parent and
        /// negation to the base list.
        /// </summary>
        public CDtAnnotationSearchValueList(CDtSearchValueList i_parent, bool i_isNot) : base(i_parent, i_isNot) { }
    }
}
