using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Common.Data;

using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

using Selnevel.elroVo.DMS.Local.FSDItem;
using Selnevel.elroVo.DMS.Local.IwzToolkit;

namespace Selnevel.elroVo.DMS.Local
{
    /// <summary>
    ///  Wrapper class of dotnet API in order to use FSD 
    /// </summary>
    internal class CDtSearchAPIFSDLinearSeek : CDtDotNetIoApiWrapper
    {
        /// <summary>
        /// Manage CabinetData 
        /// </summary>
        private CDtCabinetEnvironment m_cabinetEnvironment;

        // search result true
        internal const int HIT_TRUE = 2;
        // search result false
        internal const int HIT_FALSE = 1;
        // search result Unknown
        internal const int HIT_VALID = 0;

        /// <summary>
        /// Use compare option
        /// </summary>
        private readonly CompareOptions USE_COMPARE_OPTIONS = CompareOptions.IgnoreCase |
                                                    CompareOptions.IgnoreKanaType |
                                                    CompareOptions.IgnoreWidth;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_env">CabinetInfo instance.</param>
        internal CDtSearchAPIFSDLinearSeek(CDtCabinetEnvironment i_env)
            : base(i_env.CabinetPath, i_env.IsABox)
        {
            this.m_cabinetEnvironment = i_env;
        }

        /// <summary>
        /// Get the specified cabinet of all hit files as AbstractItemData.
        /// </summary>
        /// <param name="i_directoryInfo">Cabinet directory</param>
        /// <param name="i_searchValueCollection">Search request information</param>
        /// <param name="i_cabinetAbsolutePath">cabinet absolute path</param>
        /// <param name="i_itemListClient">item list client</param>
        /// <param name="resultType">Attribute search results type</param>
        /// <param name="searchItemType">filter on type of search result</param>
        /// <param name="io_cancel">For search interrupted</param>
        /// <returns>List of Abstractitemdata hit files and directory.</returns>
        public IList<CDtAbstractItemData> SetAllHitFileSystemData(CDtDirectoryInfo i_directoryInfo, 
                                                                  CDtSearchValueList i_searchValueCollection,
                                                                  String i_cabinetAbsolutePath,
                                                                  CDtItemListClient i_itemListClient,
                                                                  DtAttributeSearchResultType resultType,
                                                                  DtSearchItemTypeValue searchItemType,
                                                                  ref bool io_cancel)
        {
            System.Collections.Generic.List<CDtAbstractItemData> outList = new System.Collections.Generic.List<CDtAbstractItemData>();
            CDtDirectoryInfo cabinetDirectoryInfo = new CDtDirectoryInfo(i_cabinetAbsolutePath);

            // Recursion starts at layer 0, which is the layer ExcludeSelf refers to.
            SetAllHitFileSystemData(outList, i_directoryInfo, i_searchValueCollection, 0, cabinetDirectoryInfo.FullName, i_itemListClient, resultType, searchItemType, ref io_cancel);

            return outList;
        }
        
        /// <summary>
        ///  Get all hit files at the specified directory.
        /// </summary>
        /// <param name="allList">Array all hit files</param>
        /// <param name="directoryInfo">Directory</param>
        /// <param name="searchValueCollection">Dt data hit information</param>
        /// <param name="layer">Current layer</param>
        /// <param name="i_cabinetAbsolutePath">cabinet absolut path</param>
        /// <param name="i_itemListClient">item list client</param>
        /// <param name="resultType">Attribute search results type</param>
        /// <param name="searchItemType">filter on type of search result</param>
        /// <param name="io_cancel">For search interrupted.</param>
        /// <returns>total hit file size</returns>
        private Int64 SetAllHitFileSystemData(System.Collections.Generic.List<CDtAbstractItemData> allList,
                                              CDtDirectoryInfo directoryInfo,
                                              CDtSearchValueList searchValueCollection,
                                              int layer,
                                              String i_cabinetAbsolutePath,
                                              CDtItemListClient i_itemListClient,
                                              DtAttributeSearchResultType resultType,
                                              DtSearchItemTypeValue searchItemType,
                                              ref bool io_cancel)
        {
            // Cancel is checked on entry, after the files and after the subdirectories. Items
            // already added to allList stay there, so a cancelled search returns a partial list.
            if (io_cancel)
            {
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Search is canceled.[" + CIwLogger.GetMethodName("SetAllHitFileSystemData") + "]:[init]");
                return 0;
            }

            // Do not check the directory information of the "dt": but as in C:\ is," character to represent the new directory
            String driveDir = new String(new Char[] { System.IO.Path.VolumeSeparatorChar, System.IO.Path.DirectorySeparatorChar });
            // A drive root such as C:\ ends with the volume and directory separators, so it skips
            // the enableDirectory check and is always searched.
            if (!directoryInfo.FullName.EndsWith(driveDir, StringComparison.CurrentCulture)
                    && !CDtItemListClient.enableDirectory(directoryInfo))
            {
                return 0;
            }

            // file
            if (searchItemType != DtSearchItemTypeValue.FOLDER)
            {
                allList.AddRange(getSubFiles(directoryInfo, searchValueCollection, ref io_cancel));
            }
            if (io_cancel)
            {
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Search is canceled.[" + CIwLogger.GetMethodName("SetAllHitFileSystemData") + "]:[file]");
                return 0;
            }

            // search results in the retrieval and subdirectories to include subdirectories
            Int64 result = 0;
            if ((resultType & DtAttributeSearchResultType.Recursive) == DtAttributeSearchResultType.Recursive)
            {
                CDtDirectoryInfo[] list = null;

                // File search for subdirectories.
                if (directoryInfo.FullName.Length > CDtNameRestricts.LocationMaxLength)
                {
                    // These two checks throw out of the whole search. Listing errors just below
                    // are different: they are logged and skip only this subtree. Both checks run
                    // only in recursive mode.
                    throw CDtPathTooLongException.NewInstance("Directory('" + directoryInfo.FullName + "') is Too Long.");
                }
                // Determines whether the directory which you are checking exists.
                if (!directoryInfo.Exists)
                {
                    throw CDtDMSNotFoundException.NewInstance("Directory('" + directoryInfo.FullName + "') is lost.");
                }
                try
                {
                    list = this.DirectoryInfoGetDirectoriesWrap(directoryInfo);
                }
                catch (System.IO.PathTooLongException ex)
                {
                    CDtItemListClient.logIgnoreException(ex);
                }
                catch (CDtDMSException ex)
                {
                    CDtItemListClient.logIgnoreException(ex);
                }

                // Subdirectory file search DMS is due to the case that the array will be null, it is guarding the treatment NullPointerException
                if (list != null)
                {
                    // Subdirectories are searched before this directory is itself tested, so each
                    // directory entry follows its files and subfolders in the result list.
                    for (int i = 0; i < list.Length; i++)
                    {
                        // A folder named exactly "$Recycler.DT" is skipped together with
                        // everything beneath it. The name is compared ordinally and
                        // case-sensitively.
                        if (!list[i].Name.Equals("$Recycler.DT"))
                        {
                            result += SetAllHitFileSystemData(allList, list[i], searchValueCollection, layer + 1, i_cabinetAbsolutePath, i_itemListClient, resultType, searchItemType, ref io_cancel);
                        }
                    }
                }
            }
            if (io_cancel)
            {
                s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Search is canceled.[" + CIwLogger.GetMethodName("SetAllHitFileSystemData") + "]:[directory]");
                return 0;
            }

            // Processing Directory
            try
            {
                // EXCLUDE_DIRECTORY drops every directory entry. ExcludeSelf drops only the
                // starting directory at layer 0, so subdirectories found by recursion stay
                // candidates.
                if (searchItemType != DtSearchItemTypeValue.DOCUMENT)
                {
                    // Decides whether to include I created in the search target
                    if (layer != 0
                        || (resultType & DtAttributeSearchResultType.ExcludeSelf) != DtAttributeSearchResultType.ExcludeSelf)
                    {
                        CDtDirectoryInfoData directoryData = new CDtDirectoryInfoData(directoryInfo);
                        int hitStatus = HIT_FALSE;
                        try
                        {
                            if (searchValueCollection != null)
                            {
                                hitStatus = IsHitData(directoryData, searchValueCollection, searchValueCollection.Count);
                            }
                        }
                        catch (CDtDMSException ex)
                        {
                            // A condition error on a directory is logged and leaves HIT_FALSE, so
                            // the directory is left out. The exception is a null or empty
                            // condition list, where the directory is always added.
                            CDtItemListClient.logIgnoreException(ex);
                        }
                        if (searchValueCollection == null || searchValueCollection.Count == 0
                                || hitStatus == HIT_TRUE)
                        {
                            allList.Add(directoryData);
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // An access failure here drops only this directory's own entry. Files and
                // subfolders already collected stay in allList.
                CDtItemListClient.logIgnoreException(ex);
            }

            return result;
        }

        /// <summary>
        /// Acquires a file immediately under the directory
        /// </summary>
        /// <param name="directoryInfo">Directory info</param>
        /// <param name="searchValueCollection">Search value collection</param>
        /// <param name="io_cancel">For search interrupted.</param>
        /// <returns>all hit files</returns>
        private System.Collections.Generic.List<CDtAbstractItemData> getSubFiles(CDtDirectoryInfo directoryInfo,
                                            CDtSearchValueList searchValueCollection,
                                            ref bool io_cancel)
        {
            System.Collections.Generic.List<CDtAbstractItemData> allList = new System.Collections.Generic.List<CDtAbstractItemData>();
            CDtFileInfo[] files = null;
            CDtFileInfo file = null;
            try
            {
                files = this.DirectoryInfoGetFilesWrap(directoryInfo);
            }
            catch (PathTooLongException ex)
            {
                CDtItemListClient.logIgnoreException(ex);
            }
            catch (CDtDMSException ex)
            {
                CDtItemListClient.logIgnoreException(ex);
            }

            // files is not null
            if (files != null)
            {
                // get extension iwn and iwx file 
                String iwxExt = CDtFileIwz.FileExtension;
                // The first pass indexes this directory's .iwx and .iwn files by name, and the
                // second pass pairs each other file with one of them.
                System.Collections.Generic.Dictionary<String, CDtFileInfo> IwExtFilelist = new System.Collections.Generic.Dictionary<String, CDtFileInfo>();
                CDtFileInfo iwExtFile = null;

                foreach (CDtFileInfo fi in files)
                {
                    if (io_cancel)
                    {
                        s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Search is canceled.[" + CIwLogger.GetMethodName("getSubFiles") + "]:[extension]");
                        return allList;
                    }
                    String extension = fi.Extension;
                    if (extension.Equals(".iwx", StringComparison.OrdinalIgnoreCase)
                        || extension.Equals(".iwn", StringComparison.OrdinalIgnoreCase))
                    {
                        IwExtFilelist.Add(fi.Name, fi);
                    }
                }

                // generate hidden flag for each file
                for (int i = 0; i < files.Length; i++)
                {
                    // Cancelling here returns the files matched so far, and the caller still adds
                    // them before it checks the flag.
                    if (io_cancel)
                    {
                        s_logger.LogComment(CIwLogger.LogLevel.LEVEL_CAUTION, "Search is canceled.[" + CIwLogger.GetMethodName("getSubFiles") + "]:[file]");
                        return allList;
                    }
                    file = files[i];
                    // Files with the .iwx, .iwn or .iwu extension are never returned as results
                    // themselves.
                    String extension = file.Extension;
                    // continue if file is iwx or iwn or iwu, hidden file
                    if(!extension.Equals(".iwx", StringComparison.OrdinalIgnoreCase)
                        && !extension.Equals(".iwn", StringComparison.OrdinalIgnoreCase)
                        && !extension.Equals(".iwu", StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            // The key is the full file name with CDtFileIwz.FileExtension
                            // appended; for example, report.pdf looks up report.pdf plus that
                            // extension. The dictionary uses the default case-sensitive comparer.
                            if (IwExtFilelist.ContainsKey(file.Name + iwxExt))
                            {
                                iwExtFile = IwExtFilelist[file.Name + iwxExt];
                            }
                            else
                            {
                                iwExtFile = null;
                            }

                            CDtFileInfoData stem = new CDtFileInfoData(file, iwExtFile);
                            // A null or empty condition list matches every file.
                            if (searchValueCollection == null || searchValueCollection.Count == 0
                                    || IsHitData(stem, searchValueCollection, searchValueCollection.Count) == HIT_TRUE)
                            {
                                // [Condition excluded file upload] case and SW01 is if.
                                if (m_cabinetEnvironment.IsIwuHidden
                                        && !CDtFileAccessRightsLocal.EnableAttributes(file))
                                {
                                    // When IsIwuHidden is set, a matched file that fails
                                    // EnableAttributes is dropped here instead of being added.
                                    continue;
                                }
                                allList.Add(stem);
                            }
                        }
                        catch (CDtDMSException ex)
                        {
                            // A failure on one file skips only that file, and the log shows the
                            // inner exception when there is one.
                            System.Exception innerEx = null;
                            if (ex.InnerException != null)
                            {
                                innerEx = ex.InnerException;
                            }
                            else
                            {
                                innerEx = ex;
                            }
                            s_logger.LogComment(CIwLogger.LogLevel.Debug,
                                "Ignore file [{3}] : method={0} : ex={1} : message={2}",
                                CIwLogger.GetMethodName("getSubFiles"),
                                innerEx.GetType().Name,
                                innerEx.Message,
                                files[i]);
                        }
                        catch (System.IO.IOException ex)
                        {
                            s_logger.LogComment(CIwLogger.LogLevel.Debug,
                                "Ignore file [{3}] : method={0} : ex={1} : message={2}",
                                CIwLogger.GetMethodName("getSubFiles"),
                                ex.GetType().Name, ex.Message, files[i]);
                        }
                    }
                }
            }
            return allList;
        }

        /// <summary>
        /// Compare the value of the file and the decision value (own job.
        /// </summary>
        /// <remarks>If began to hit, such as (null, null, "OR", null, null), it is determined to be a hit.</remarks>
        /// <remarks>The element number of non-hit, such as (null, null, "AND", null, null) if you have a match, but is determined as a mismatch.</remarks>
        /// <remarks>If you enter a string that begins with "OR" or consists of only "OR" specification mistakes, you will be unable to specify a judgment.</remarks>
        /// <param name="targetItem">DirInfo for confirming the search.</param>
        /// <param name="searchValue">Search DT data information object array.(Lower level is Object type.)</param>
        /// <param name="searchValueLength">Array length.</param>
        /// <returns>Hit status (HIT_TRUE, HIT_FALSE or HIT_VALID).</returns>
        internal int IsHitData(CDtAbstractItemData targetItem, CDtSearchValueList searchValue, int searchValueLength)
        {
            //Search Temporary storage variable
            int preSearchResult = HIT_FALSE;
            //Temporary storage Searched conditions 
            Object instance = null;
            //Empty array first then storage
            CDtSearchValueList emptyArray = null;

            // The list is read strictly left to right, with no precedence between AND and OR. Each
            // condition or nested list replaces the running result. An "OR" string returns
            // HIT_TRUE at once if the running result is true, and any other string returns
            // HIT_FALSE at once if it is false. Example: with A false, (A, "AND", B, "OR", C)
            // returns HIT_FALSE without evaluating B or C. An empty list returns HIT_FALSE, which
            // is why callers treat an empty list as a match before calling here.
            bool hasIwzFile = targetItem.HasIwzFile();

            //Count up of hit is done if there is no deficiency in the number of the metadata of inner type from object Array to shift.
            //Reduce an object at a time while comparing first from the array start, and a place carrying the next object is done
            //Define the special feature
            CDtSearchData searchData = null;
            //Start-up in the array., OR 
            for (int i = 0; i < searchValueLength; i++)
            {
                //Read out conditions
                instance = searchValue[i];

                searchData = instance as CDtSearchData;
                if (searchData != null)
                {
                    preSearchResult = IsHitData(targetItem, searchData);
                    //Hit judge processing.
                    if (preSearchResult == HIT_VALID)
                    {
                        // HIT_VALID from any condition or nested list ends evaluation of every
                        // enclosing list with that value.
                        return HIT_VALID;
                    }
                }
                else if (instance is CDtSearchValueList)
                {
                    // As another array that is included again in the object, recursive function .
                    emptyArray = (CDtSearchValueList)instance;

                    // A target without an annotation file never matches an annotation sub-list. If
                    // that list has IsNot set, the false result is inverted below and becomes
                    // HIT_TRUE.
                    if (emptyArray is CDtAnnotationSearchValueList)
                    {
                        if (!hasIwzFile)
                        {
                            // the target has no annotation, so return hit false.
                            preSearchResult = HIT_FALSE;
                        } else {
                            preSearchResult = IsHitData(targetItem, emptyArray, emptyArray.Count);
                        }
                    }
                    else
                    {
                        preSearchResult = IsHitData(targetItem, emptyArray, emptyArray.Count);
                    }
                    //Hit judge processing.
                    if (preSearchResult == HIT_VALID)
                    {
                        return HIT_VALID;
                    }

                    //If NOT condition is "the above and so forth" if there, translate OR using the changeover switch.
                    if (emptyArray.IsNot)
                    {
                        // Inversion runs after the HIT_VALID check, so only HIT_TRUE and HIT_FALSE
                        // are ever flipped.
                        if (preSearchResult == HIT_TRUE)
                        {
                            preSearchResult = HIT_FALSE;
                        }
                        else
                        {
                            preSearchResult = HIT_TRUE;
                        }
                    }

                }
                else if (instance is String)
                {
                    // Processing of "Or" 
                    if (instance.Equals("OR"))
                    {
                        // Summary passed hit in the preceding conditions if, do not need any subsequent processing is judged as a hit and so forth. If you are using an algorithm it is in "AND", mismatch predecessor if, hit subsequent conditions have become will be adopted as the result. Sufficient here I have in the past, the subsequent judgment does not hit processing conditions. .
                        if (preSearchResult == HIT_TRUE)
                        {
                            return HIT_TRUE;
                        }
                        //Because a mismatch in the processing of "AND", and it is IGNORE and nothing to do.
                    }
                    else
                    {
                        // Processing of "AND". 
                        // If it does not include the "OR" that, if the prior condition was passed foul regardless of the number of subsequent conditions, and it is judged nonconforming.
                        if (preSearchResult == HIT_FALSE)
                        {
                            return HIT_FALSE;
                        }
                    }
                }
                else
                {
                    // If you are in the array, its types of metadata assuming that does not correspond as an error.
                    throw CDtArgumentException.NewInstance("An unsupported type(" + instance.GetType() + ") is in the array.");
                }
            }

            //Return the result.
            return preSearchResult;
        }

        /// <summary>
        /// Compare the value of the file and the decision value (for one item)
        /// </summary>
        /// <param name="targetItem">DirInfo for confirming the search.</param>
        /// <param name="searchData">Condition item holds a metadata instance. In this project you instantiate this type, but in other projects may be inherited from this type.</param>
        /// <returns>hit true or hit false.</returns>
        private int IsHitData(CDtAbstractItemData targetItem, CDtSearchData searchData)
        {
            CDtItemProperty itemProperty = searchData.ItemProperty;

            String itemName = itemProperty.Item;

            // Get file value.
            Object fileValue = targetItem.GetValue(itemName, itemProperty.Format);
            // Comparison file does not have the item is false.
            if (fileValue == null)
            {
                // An item lacking the property, or a condition without a value, never matches, so
                // NOT_EQUAL also fails for such items. Only a NOT list around the condition turns
                // that into a hit.
                return HIT_FALSE;
            }

            // Get judge value
            Object compValue = itemProperty.Value;
            if (compValue == null)
            {
                return HIT_FALSE;
            }

            if (!judgeValue(fileValue, compValue, searchData.SearchOperator))
            {
                return HIT_FALSE;
            }

            return HIT_TRUE;
        }

        /// <summary>
        /// Logic determination.
        /// </summary>
        /// <param name="fileValue">File value</param>
        /// <param name="compValue">Value for comparison</param>
        /// <param name="operatorType">Comparison operator</param>
        /// <returns>Judging result</returns>
        private bool judgeValue(Object fileValue, Object compValue, DtSearchOperator operatorType)
        {
            try
            {
                // Character string.
                string str_fileValue = fileValue as string;
                // Value for is String[is n't determined by the above compValue is a value that can be narrowing. ]
                String str_compValue = compValue as String;

                // Partial match
                if (operatorType == DtSearchOperator.Contains)
                {
                    // Partial, prefix and suffix matches ignore case, kana type and character
                    // width under the current culture. They work only on strings: a non-string
                    // value leaves the cast null, CompareInfo throws, and the catch below turns
                    // that into NotSupportedException.
                    return CultureInfo.CurrentCulture.CompareInfo.LastIndexOf(
                                        str_fileValue, str_compValue, USE_COMPARE_OPTIONS) != -1;
                }
                else if (operatorType == DtSearchOperator.StartWith)
                {
                    // Forward match or postscript integral coincidence, the independent determination without any comparison.
                    return CultureInfo.CurrentCulture.CompareInfo.IsPrefix(str_fileValue, str_compValue, USE_COMPARE_OPTIONS);
                }
                else if (operatorType == DtSearchOperator.EndWith)
                {
                    return CultureInfo.CurrentCulture.CompareInfo.IsSuffix(str_fileValue, str_compValue, USE_COMPARE_OPTIONS);
                }

                // For the comparison.()
                int compareResult;
                DateTime dateFileValue;
                // The time check
                if (fileValue is DateTime)
                {
                    // Comparison value
                    DateTime dateCompValue = ((DateTime)compValue);
                    // Only the comparison value is converted to UTC, and ToUniversalTime treats a
                    // Local or Unspecified value as local time. The file value is compared as it
                    // stands.
                    if (dateCompValue.Kind == DateTimeKind.Utc)
                    {
                        dateFileValue = (DateTime)fileValue;
                        compareResult = CompareToDateTime(dateFileValue, dateCompValue);
                    }
                    else
                    {
                        dateFileValue = (DateTime)fileValue;
                        compareResult = CompareToDateTime(dateFileValue, dateCompValue.ToUniversalTime());
                    }
                }
                else
                {
                    // if dirvalue is Color, conduct "Equals method" forcifully.
                    if (fileValue is Color)
                    {
                        //  if dirvalue is a Color, conduct "Equals method" forcifully.
                        Color fileColor = (Color)fileValue;
                        Color compColor = (Color)compValue;
                        // Color.Equals also compares how the color was created, so a named color
                        // and the same ARGB value built with FromArgb are not equal.
                        return fileColor.Equals(compColor);
                    }
                    if (fileValue.GetType().IsPrimitive)
                    {
                        // All numeric values. Because of compare long, I need a very small index Double may be truncated timestamp file., Double when converted to  . 00:00:00.0010, including some floating-point calculation error hit. 
                        compareResult = Convert.ToDouble(fileValue, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(compValue, CultureInfo.InvariantCulture));
                    }
                    else if (str_fileValue != null)
                    {
                        // String. Partial, forward, rear integral determine earlier ,  coincides here to compare. 
                        compareResult = CultureInfo.CurrentCulture.CompareInfo.Compare(
                                    str_fileValue, str_compValue, USE_COMPARE_OPTIONS);
                    }
                    else
                    {
                        // Other types. Cast dirValue. If it is a class I did not define is IComparable, there is a class incompatibility exception. 
                        compareResult = (fileValue as IComparable).CompareTo(compValue);
                    }
                }

                if (operatorType == DtSearchOperator.Equals)
                {
                    return compareResult == 0;
                }
                else if (operatorType == DtSearchOperator.NotEquals)
                {
                    return compareResult != 0;
                }
                else if (operatorType == DtSearchOperator.GreaterThanOrEqual)
                {
                    // GREATER and LESS include equality, while GT and LT are strict. An operator
                    // not handled here falls through and returns false.
                    return compareResult >= 0;
                }
                else if (operatorType == DtSearchOperator.LessThanOrEqual)
                {
                    return compareResult <= 0;
                }
                else if (operatorType == DtSearchOperator.GreaterThan)
                {
                    return compareResult > 0;
                }
                else if (operatorType == DtSearchOperator.LessThan)
                {
                    return compareResult < 0;
                }
            }
            catch (System.Exception e)
            {
                // Every failure inside the comparison reaches the caller as NotSupportedException
                // with both values in the message. This includes a cast error when the two values
                // have different types.
                throw new NotSupportedException("It was not possible to compare appropriately." +
                                               "[dirValue='" + fileValue + "',compValue='" + compValue + "',operatorType='" + operatorType + "']", e);
            }

            return false;
        }

        /// <summary>
        /// Compares the State Date of Time class. Time difference up to the second level does not generate the diagnosis is processed in case equal. To 7 decimal place is retained , because you ignore the 8th place hit so it on earlier 
        /// </summary>
        /// <param name="fileValue">File value</param>
        /// <param name="compValue">Value for comparison</param>
        /// <returns>number</returns>
        private static int CompareToDateTime(DateTime fileValue, DateTime compValue)
        {
            // DateTime ticks are 100 ns, so 10,000,000 ticks is one second, and both sides are cut
            // down to whole seconds before comparing. Example: 12:00:00.2 and 12:00:00.9 compare
            // equal, while 12:00:00.9 and 12:00:01.0 do not.
            long left = fileValue.Ticks - (fileValue.Ticks % 10000000);
            long right = compValue.Ticks - (compValue.Ticks % 10000000);
            return left.CompareTo(right);
        }
        /// <summary>
        /// The log output class
        /// </summary>
        protected static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

    }

}
