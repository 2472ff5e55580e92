/*
 * Runs one search against a cabinet. The condition is converted with ToSearchData, and an empty
 * result is returned when there is nothing to search. Otherwise one of four cabinet search calls
 * is chosen from the condition's type and the i_isDirectly flag. The page key and the cancel flag
 * travel by reference through the chosen call. The items, after the cabinet's
 * RemoveExceededLocationLengthItem, are returned with the possibly updated page key in a
 * CDtSearchResultItem.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// This class can execute the search with search condition.
    /// </summary>
    public static class CDtSearchPlugInManager
    {
        /// <summary>
        /// Log level of the search trace comments.
        /// </summary>
        private const uint LogLevelSpec = 15u;

        /// <summary>
        /// Search with given search condition.
        /// </summary>
        /// <param name="i_pgKey">Pg key</param>
        /// <param name="i_cabinet">Cabinet information</param>
        /// <param name="i_condition">Search condition</param>
        /// <param name="i_folder">Search folder</param>
        /// <param name="i_isDirectly">Search method</param>
        /// <param name="i_maxCount">Maximum count of result items</param>
        /// <param name="i_usedDB">whether reference DB or not</param>
        /// <param name="i_usedIndexToSimple">whether search with index or not</param>
        /// <param name="io_isSearchCancel">Search cancel flag</param>
        /// <returns>
        /// Search result items included pgKey and search result items.
        /// </returns>
        [CLSCompliant(false)]
        public static CDtSearchResultItem
            DoSearch(
            string i_pgKey,
            CDtCabinet i_cabinet,
            IDtSearchCondition i_condition,
            CDtItem i_folder,
            bool i_isDirectly,
            int i_maxCount,
            bool i_usedDB,
            bool i_usedIndexToSimple,
            ref bool io_isSearchCancel)
        {
            // Null arguments go through ValidateArgument, whose return value replaces them.
            if (i_cabinet == null)
            {
                i_cabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(
                    i_cabinet,
                    "i_cabinet");
            }
            if (i_condition == null)
            {
                i_condition = CDtBrowserUtility.ValidateArgument<IDtSearchCondition>(
                    i_condition,
                    "i_condition");
            }

            // Conversion happens before any check, so each condition class's ToSearchData decides
            // what counts as empty; for example, an easy condition holding only spaces adds no
            // clause.
            CDtSearchCondition searchCondition = i_condition.ToSearchData();

            //検索ワードが0文字で登録OFFになっている
            //CDtCategorySearchEasyCondition以外の場合
            if (0 == searchCondition.CurrentSearchValueList.Count)
            {
                CDtCategorySearchCondition csCond = searchCondition as CDtCategorySearchCondition;
                // An empty value list returns early, except for a CDtCategorySearchCondition whose
                // SearchWord is non-empty.
                if ((null == csCond) || (true == string.IsNullOrEmpty(csCond.SearchWord)))
                {
                    // The early result carries null items and an empty page key, so callers must
                    // allow a null SearchResult.
                    return new CDtSearchResultItem(null, string.Empty);
                }
            }

            // The same disabled annotation properties are passed to every branch.
            IList<CDtItemProperty> disableProperties =
                i_cabinet.DisableAnnotationProperties;

            IList<CDtItem> cabinetItems = null;
            // Type checks come first, so i_isDirectly matters only for conditions that are neither
            // easy type. i_usedDB reaches SimpleSearch and AttributeSearch but not
            // AttributeSearchDirectly, and i_usedIndexToSimple reaches only the first
            // SimpleSearch.
            if (i_condition is CDtSearchEasyCondition)
            {
                CDtDefines.Logger.LogComment(
                    LogLevelSpec, 
                    "IDtProtocolHandler:SimpleSearch at {0}",
                    "CDtSearchPlugInManager." + CIwLogger.GetMethodName("DoSearch"));
                cabinetItems = i_cabinet.SimpleSearch(
                    searchCondition,
                    i_folder,
                    disableProperties,
                    null,
                    i_maxCount,
                    ref i_pgKey,
                    ref io_isSearchCancel,
                    i_usedDB,
                    i_usedIndexToSimple);
            }
            else if (i_condition is CDtCategorySearchEasyCondition)
            {
                // This branch requires the cabinet to be a CDtCategory. Otherwise the as-cast
                // below yields null and the call throws NullReferenceException.
                CDtDefines.Logger.LogComment(
                    LogLevelSpec, 
                    "IDtProtocolHandler:SimpleSearch at {0}",
                    "CDtSearchPlugInManager." + CIwLogger.GetMethodName("DoSearch"));
                // Search Category cast to CDtCategory.
                cabinetItems = (i_cabinet as CDtCategory).
                    SimpleSearch(
                    searchCondition,
                    i_folder,
                    disableProperties,
                    null,
                    i_maxCount,
                    ref i_pgKey,
                    ref io_isSearchCancel);
            }
            else if (i_isDirectly)
            {
                CDtDefines.Logger.LogComment(
                    LogLevelSpec, 
                    "IDtProtocolHandler:AttributeSearchDirectly at {0}",
                    "CDtSearchPlugInManager." + CIwLogger.GetMethodName("DoSearch"));
                cabinetItems = i_cabinet.AttributeSearchDirectly(
                    searchCondition,
                    i_folder,
                    disableProperties,
                    null,
                    i_maxCount,
                    ref i_pgKey,
                    ref io_isSearchCancel);
            }
            else
            {
                CDtDefines.Logger.LogComment(
                    LogLevelSpec, 
                    "IDtProtocolHandler:AttributeSearch at {0}",
                    "CDtSearchPlugInManager." + CIwLogger.GetMethodName("DoSearch"));
                cabinetItems =
                    i_cabinet.AttributeSearch(
                    searchCondition,
                    i_folder,
                    disableProperties,
                    null,
                    i_maxCount,
                    ref i_pgKey,
                    ref io_isSearchCancel,
                    i_usedDB);
            }

            // Applied to whatever list the chosen branch produced.
            i_cabinet.RemoveExceededLocationLengthItem(cabinetItems);
            // i_pgKey now holds the value the search wrote back through ref, which is the key for
            // fetching the remaining results.
            return new CDtSearchResultItem(cabinetItems, i_pgKey);
        }
    }
}
