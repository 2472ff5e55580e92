using System;
using System.Collections.Generic;

using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Log;                        // 20221201 iW-1888_Stack_HangUp対応 append
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.SMB.FSDItem;
using Selnevel.elroVo.DMS.Utility;
using System.Globalization;
using System.IO;

namespace Selnevel.elroVo.DMS.SMB
{
    /// <summary>
    /// Walks a cabinet directory tree with .NET IO and collects the files and folders that match a
    /// nested condition list.
    /// </summary>
    internal class CDtSearchAPIFSDLinearSeek : CDtDotNetIoApiWrapper
    {
        /// <summary>
        /// "Hit" is True.
        /// </summary>
        private const int HIT_TRUE = 2;

        /// <summary>
        /// "Hit" is False.
        /// </summary>
        private const int HIT_FALSE = 1;

        /// <summary>
        /// Due to the not "Hit" of the main search condition, judgment is no plan.
        /// </summary>
        /// <remarks>
        /// If "Hit" is False in main condition "A1 and A2 and OR A3 and A4", the plan is no.
        /// </remarks>
        private const int HIT_VALID = 0;

        /// <summary>
        /// String operators ignore case, kana type and width under the current culture, so
        /// full-width and half-width forms of a name compare equal.
        /// </summary>
        private readonly CompareOptions USE_COMPARE_OPTIONS = CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;

        protected static CIwLogger s_logger = CIwLogManager.GetLogger("tocolHandlerSMB");

        /// <summary>
        /// キャビネット環境を使用してインスタンスを初期化する
        /// </summary>
        /// <param name="i_env"></param>
        internal CDtSearchAPIFSDLinearSeek(CDtNetworkDriveCabinetEnvironment i_env) : 
            base(i_env.CabinetPath, i_env.IsFat32)
        {
        }

        /// <summary>
        /// Starts at layer 0, with the cabinet path normalized through CDtDirectoryInfo.FullName.
        /// On cancel the list still holds every hit added before the flag was seen, so the caller
        /// gets a partial result.
        /// </summary>
        public IList<CDtAbstractItemData> SetAllHitFileSystemData(CDtDirectoryInfo i_directoryInfo,
                                                                          CDtSearchValueList i_searchValueCollection,
                                                                          string i_cabinetAbsolutePath,
                                                                          CDtItemListClient i_itemListClient,
                                                                          DtAttributeSearchResultType resultType,
                                                                          DtSearchItemTypeValue searchItemType,
                                                                          ref bool io_cancel)
        {

            List<CDtAbstractItemData> allFileSystemItemList = new List<CDtAbstractItemData>();
            // Issue-no:#851791 2011/11/28 The specification changed CDtPostComparer.CompareTo(Item, IObject) and it addressed it S.
            // When search candition doesn't have search item, SearchPropertyList is null reference exception.
            this.SetAllHitFileSystemData(
                allFileSystemItemList,
                i_directoryInfo,
                i_searchValueCollection,
                0,
                new CDtDirectoryInfo(i_cabinetAbsolutePath).FullName,
                i_itemListClient,
                resultType,
                searchItemType,
                ref io_cancel);

            // Issue-no:#851791 2011/11/28 The specification changed CDtPostComparer.CompareTo(Item, IObject) and it addressed it E.

            return allFileSystemItemList;
        }

        /// <summary>
        /// 
        /// About assessing is "Hit"
        /// There are cases where you judge and when it is not judged both.
        /// It is important to judge.
        /// Because when you don't have to determine, it is confident easily "Hit" is completed.
        /// Logically, to don't have to determine is thought mean "Hit" is True.
        /// </summary>
        /// <remarks>
        /// When you are in a state that cannot be obtained Directory, layer zero, I
        /// You will become "can not be obtained" Directory of return once.
        /// Case where using Sting.Length is unwell to determine the length of the character string of the actual file system.
        /// When using directionInfo.FullName.Length is not unwell decide the maximum character length of directory name.
        /// (Issue#2011/11/15-0884977)
        /// </remarks>
        private long SetAllHitFileSystemData(
            List<CDtAbstractItemData> allList,
            CDtDirectoryInfo directoryInfo,
            CDtSearchValueList searchValueCollection,
            int layer,
            string i_cabinetAbsolutePath,
            CDtItemListClient i_itemListClient,
            DtAttributeSearchResultType resultType,
            DtSearchItemTypeValue searchItemType,
            ref bool io_cancel)
        {
            // io_cancel is checked on entry, after the files, after the subdirectories and before
            // each file. Cancellation therefore takes effect between entries, not at once.
            if (io_cancel)
            {
                // キャンセルになったので、解析終了
                s_logger.LogComment(1u, "Search is canceled." + "[" + CIwLogger.GetMethodName("SetAllHitFileSystemData") + "]:[init]");
                return 0;
            }

            // When EnableDirectory rejects a directory, it is skipped along with its whole
            // subtree. The one exception is layer 0, when the directory is the root of a drive.
            if (false == CDtItemListClient.EnableDirectory(directoryInfo))
            {
                bool isSuccess = false;
                if (0 == layer)
                {
                    // DriveInfo throws ArgumentException for a path it cannot map to a drive.
                    // isSuccess then stays false and the directory is skipped.
                    try
                    {
                        // #1424341 SMB id:Selnevel.elroVo.EncodedAbsLoaction not found Exception G8 (SMB-???-Equals-???-005)
                        // Issue-No: #852269 2012/3/2 GetDiscRoot() DtmWatcher change to GetDrives() from .Net 4.
                        DriveInfo Drive = new DriveInfo(directoryInfo.FullName);
                        // Only an exact match with the drive root's full name counts. Any other
                        // rejected start directory returns no hits.
                        if (Drive.RootDirectory.FullName.Equals(directoryInfo.FullName))
                        {
                            // i_rootDirectory is also applicable, if application is DTM and root node.
                            isSuccess = true;
                        }
                    }
                    catch (ArgumentException)
                    {
                        // Issue-No.sddd00032056 2012/12/11 Handling of the "?" code of search files registered on the smb cabinet Add
                        // CDtItemListクライアントでも同様の対応をしているので、ここでは処理を読み飛ばす。
                    }

                }

                if (false == isSuccess)
                {
                    return 0;
                }
            }

            // If searchItemType is "Directory" don't search file.
            if (searchItemType != DtSearchItemTypeValue.FOLDER)
            {
                // Add the hit file
                allList.AddRange(this.getSubFiles(directoryInfo, searchValueCollection, ref io_cancel));
            }

            if (io_cancel)
            {
                // キャンセルになったので、解析終了
                s_logger.LogComment(1u, "Search is canceled." + "[" + CIwLogger.GetMethodName("SetAllHitFileSystemData") + "]:[file]");
                return 0;
            }

            // Recursive search sub-directory
            long excludedCount = 0;
            // Hits are appended in this order: files first, then each subdirectory's subtree
            // depth-first, then the directory itself. A folder therefore always follows its
            // contents in the list.
            if ((resultType & DtAttributeSearchResultType.Recursive) == DtAttributeSearchResultType.Recursive)
            {

                // directly under
                CDtDirectoryInfo[] subDirectories = null;
                // When there are more than the maximum directory length, you cannot acquire, and get this Exception.
                if (directoryInfo.FullName.Length > CDtNameRestricts.LocationMaxLength)
                {
                    // Issue-no.sddd00030299 2012/8/7 If it is more than the maximum directory length, it considers it to be unable to get to DMS.
                    throw CDtPathTooLongException.NewInstance("Directory('" + directoryInfo.FullName + "') is Too Long.");
                }
                // お前使用する直前の状態を確認する
                if (!directoryInfo.Exists)
                {
                    // Issue-No.sddd00030338 2012/8/9 SMB-DTM-Search directory Lost Add
                    throw CDtDMSNotFoundException.NewInstance("Directory('" + directoryInfo.FullName + "') is lost.");
                }
                // The length and existence checks above abort the whole search. A listing failure
                // only logs and leaves subDirectories null, so only this subtree is skipped.
                try
                {
                    subDirectories = this.DirectoryInfoGetDirectoriesWrap(directoryInfo);
                }
                catch (PathTooLongException ex)
                {
                    CDtItemListClient.logIgnoreException(ex);
                }
                catch (CDtDMSException ex)
                {
                    CDtItemListClient.logIgnoreException(ex);
                }


                if (subDirectories != null)
                {
                    // Each subdirectory goes one layer deeper, so ExcludeSelf and the drive-root
                    // exception apply only to the start directory.
                    for (int i = 0; i < subDirectories.Length; ++i)
                    {
                        // If there is no access right to the directory, is ignored
                        excludedCount += this.SetAllHitFileSystemData(
                            allList,
                            subDirectories[i],
                            searchValueCollection,
                            layer + 1,
                            i_cabinetAbsolutePath,
                            i_itemListClient,
                            resultType,
                            searchItemType,
                            ref io_cancel);
                    }
                }
            }

            if (io_cancel)
            {
                // キャンセルになったので、解析終了
                s_logger.LogComment(1u, "Search is canceled." + "[" + CIwLogger.GetMethodName("SetAllHitFileSystemData") + "]:[directory]");
                return 0;
            }

            // At layer 0, ExcludeSelf keeps the start directory out of the result. Subdirectories
            // are always candidates.
            try
            {
                // If searchItemType is "File" don't search directory.
                if (searchItemType != DtSearchItemTypeValue.DOCUMENT)
                {
                    // Add the self hit Directory
                    if (layer != 0 ||
                       (resultType & DtAttributeSearchResultType.ExcludeSelf) != DtAttributeSearchResultType.ExcludeSelf)
                    {
                        // Creating the data object can throw UnauthorizedAccessException. The
                        // outer catch then drops just this directory.
                        CDtDirectoryInfoData allDataInfo = new CDtDirectoryInfoData(directoryInfo);
                        // Stays HIT_FALSE if matching throws, so a directory whose check fails is
                        // left out unless there are no conditions.
                        int allHit = HIT_FALSE;
                        try
                        {
                            if (searchValueCollection != null)
                            {
                                allHit = this.IsHitData(allDataInfo, searchValueCollection, searchValueCollection.Count);
                            }
                        }
                        catch (CDtDMSException e)
                        {
                            // Search in the directory is the state where there is an error
                            // When you have set display condition "name", failure in the creation of CDtItemProperty.("arg1" is incorrect.)
                            CDtItemListClient.logIgnoreException(e);
                        }

                        // Did you hit or search conditions are not specified?
                        // #1703279 SMB検索(DXSV-X) Fix S id:SMB-UPD-SearchAPIFSDLinearSeek-001
                        if (searchValueCollection == null || searchValueCollection.Count == 0 || allHit == HIT_TRUE)
                        // #1703279 SMB検索(DXSV-X) Fix E
                        {
                            // Item information Directory is maintained in the array
                            allList.Add(allDataInfo);
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                // invisible directory handling
                // In DotNetIO10 "FileInfo.Length Properties and Refresh Method" , return False
                // In OrangeIO "FileInfo.Length Properties and Refresh Method" , throw UnauthorizedAccessException
                CDtItemListClient.logIgnoreException(ex);
            }

            return excludedCount;
        }

        /// <summary>
        /// Get the file information that hit the search condition from the specified folder (without recursive retrieval)
        /// </summary>
        private List<CDtAbstractItemData> getSubFiles(
            CDtDirectoryInfo directoryInfo,
            CDtSearchValueList searchValueCollection,
            ref bool io_cancel
            )
        {
            List<CDtAbstractItemData> allList = new List<CDtAbstractItemData>();

            // Save subordinate file
            CDtFileInfo[] subFiles = null;
            // A failed listing logs and yields an empty list instead of failing the search.
            try
            {
               
                // directly under
                subFiles = this.DirectoryInfoGetFilesWrap(directoryInfo);
            }
            catch (PathTooLongException ex)
            {
                CDtItemListClient.logIgnoreException(ex);
            }
            catch (CDtDMSException ex)
            {
                CDtItemListClient.logIgnoreException(ex);
            }

            if (subFiles != null)
            {
                // If the file accompanying the condition
                for (int i = 0; i < subFiles.Length; ++i)
                {
                    // On cancel, the files matched so far are still returned.
                    if (io_cancel)
                    {
                 
                        // キャンセルになったので、解析終了
                        s_logger.LogComment(1u, "Search is canceled." + "[" + CIwLogger.GetMethodName("getSubFiles") + "]:[file]");
                        return allList;
                    }

                    CDtFileInfo subFile = subFiles[i];
                    try
                    {
         
                        // The EnableAttributes check runs only after a match. A matching file it
                        // rejects is dropped without logging.
                        CDtFileInfoData allFileInfo = new CDtFileInfoData(subFile);
                        // I do not have the search condition, or Hit if it is
                        if (searchValueCollection == null || searchValueCollection.Count == 0 ||
                            this.IsHitData(allFileInfo, searchValueCollection, searchValueCollection.Count) == HIT_TRUE)
                        {
                   
                            // If you don't have access rights Attribute, is excluded from the search results
                            if (false == CDtFileAccessRightsSMB.EnableAttributes(subFile))
                            {
                                continue;
                            }

                            // Item information file is maintained in the array
                            allList.Add(allFileInfo);
                        }
                    }
                    catch (CDtDMSException ex)
                    {
                        // Logs the inner exception when there is one. Either way only this file is
                        // skipped and the loop goes on.
                        System.Exception logTarget = null;
                        if (ex.InnerException != null)
                        {
                            logTarget = ex.InnerException;
                        }
                        else
                        {
                            logTarget = ex;
                        }
                        s_logger.LogComment(
                            2u,
                            "Ignore file [{3}] : method={0} : ex={1} : message={2}",
                            new object[]{
                                CIwLogger.GetMethodName("getSubFiles"),
                                logTarget.GetType().Name,
                                logTarget.Message,
                                subFiles[i]});
                    }
                    catch (IOException ex)
                    {
                        s_logger.LogComment(
                            2u,
                            "Ignore file [{3}] : method={0} : ex={1} : message={2}",
                            new object[]{
                                CIwLogger.GetMethodName("getSubFiles"),
                                ex.GetType().Name,
                                ex.Message,
                                subFiles[i]});
                    }
                }
            }

            return allList;
        }

        /// <summary>
        /// 
        /// I wondered whether I hit the search condition
        /// </summary>
        /// <param name="targetItem">Item to search for</param>
        /// <param name="searchValue">Search criteria list</param>
        /// <param name="searchValueLength">Search the length (depth) of condition list</param>
        /// <returns>Whether or HIT_TRUE false HIT_FALSE</returns>
        /// <remarks>
        /// A little further explanation about HIT_FALSE
        /// In the case of "A1 or A2" Y (File here) "A1 and A2 and OR A3 and A4" in the search condition of the future
        /// If A1 and A2 is False (HIT_FALSE), but the plan when the final determination does not compulsorily no plan
        /// In if not to make a final determination means not attached to the end was to consider in the decision is True
        /// In this case, we think the final determination "real hit"
        /// </remarks>
        private int IsHitData(CDtAbstractItemData targetItem, CDtSearchValueList searchValue, int searchValueLength)
        {

            // Elements are conditions (CDtSearchData or a nested list) separated by operator
            // strings. Because result starts at HIT_FALSE, an empty list never hits, which is why
            // callers treat an empty list as a match before calling this.
            int result = HIT_FALSE;

            object child = null;
            CDtSearchValueList searchValueCollection = null;
            CDtSearchData searchData = null;

            // Operators are applied left to right with early exit and no precedence. With [A,
            // "AND", B, "OR", C], a false A returns HIT_FALSE without evaluating C. With [A, "OR",
            // B], a true A returns HIT_TRUE without evaluating B.
            for (int i = 0; i < searchValueLength; i++)
            {
                child = searchValue[i];
                searchData = child as CDtSearchData;
                if (searchData != null)
                {
                    // Individuals search downstream
                    result = this.IsHitData(targetItem, searchData);
                    if (result == HIT_VALID)
                    {
                        // There is no possibility target for individual HIT
                        return HIT_VALID;
                    }
                }
                else
                {
                    searchValueCollection = child as CDtSearchValueList;
                    if (searchValueCollection != null)
                    {
                        // Collection deeper search
                        result = this.IsHitData(targetItem, searchValueCollection, searchValueCollection.Count);
                        if (result == HIT_VALID)
                        {
                            // There is no possibility target for individual HIT
                            return HIT_VALID;
                        }
                        //大括弧処理
                        if (searchValueCollection.IsNot)
                        {
                            // "I do not" is take the inversion of the final determination.
                            // I.e. "Non (A AND B)" means "Not A OR Not B"
                            if (result == HIT_TRUE)
                            {
                                // NOT applies to a nested list's combined result. A single
                                // CDtSearchData is never inverted here.
                                result = HIT_FALSE;
                            }
                            else
                            {
                                result = HIT_TRUE;
                            }
                        }
                    }
                    else
                    {
                        string operatorManager = child as string;
                        if (operatorManager != null)
                        {

                            // The comparison is case-sensitive, so any operator string other than
                            // exactly "OR", including "or", is handled as AND.
                            if (operatorManager.Equals("OR"))
                            {
                                // When combining relationship is OR you already HIT
                                if (result == HIT_TRUE)
                                {
                                    return HIT_TRUE;
                                }
                            }
                            else
                            {
                                // When combining relationship is AND you already do not HIT
                                if (result == HIT_FALSE)
                                {
                                    return HIT_FALSE;
                                }
                            }

                        }
                        else
                        {
                            // Any element that is not a condition, a list or a string aborts the
                            // whole match with an exception.
                            throw CDtArgumentException.NewInstance("An unsupported type(" + child.GetType() + ") is in the array.");
                        }
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// I wondered on condition Item individuals whether to match.
        /// </summary>
        /// <returns>Whether or HIT_TRUE false HIT_FALSE</returns>
        private int IsHitData(CDtAbstractItemData targetItem, CDtSearchData searchData)
        {
            CDtItemProperty searchItemProperty = searchData.ItemProperty;

            // item Global name after processing is acquired. (Return value type not included)
            string targetSearchItem = searchItemProperty.Item;

            // Item of information analysis corresponding to search criteria is acquired
            object fileValue = targetItem.GetValue(targetSearchItem, searchItemProperty.Format);
            // A missing value on either side counts as no hit rather than as an error.
            if (fileValue == null)
            {
                return HIT_FALSE;
            }

            // The "value" portion of the search condition values (including return type)
            object compValue = searchItemProperty.Value;
            if (compValue == null)
            {
                return HIT_FALSE;
            }

            // Is created, size or date modified
            if (!this.judgeValue(fileValue, compValue, searchData.SearchOperator))
            {
                return HIT_FALSE;
            }
            else
            {
                return HIT_TRUE;
            }
        }

        /// <summary>
        /// Change the return value of judgment by the data type
        /// </summary>
        /// <param name="fileValue">Values of the item</param>
        /// <param name="compValue">Comparison value</param>
        /// <param name="operatorType">Operator</param>
        /// <returns>Whether or true valid false</returns>
        /// <remarks>
        /// new Item is related to and deleted the case where you are adding a new "type" to the search target
        /// Comes the same function to compare to IComparable is retained, if you are hit is required to add the need judgment here
        /// (Click this chronological order, I added a folder size)
        /// </remarks>
        /// Issue-No:#848445 2011/10/14 #848445 Fixing a survey result incorrectly. Was changed inequality judgment. S
        /// Issue-No:#827713 2011/11/07 Add DTM search condition yy ( Before or Feature ) S  
        private bool judgeValue(object fileValue, object compValue, DtSearchOperator operatorType)
        {
            bool isVaild;
            
            // Any failure in here, such as a null string for Partial or a non-DateTime compValue
            // against a date, is rethrown as NotSupportedException carrying both values and the
            // operator.
            try
            {
                // string "judge" part
                string fileString = fileValue as string;
                string compString = compValue as string;

                if (operatorType == DtSearchOperator.Contains)
                {
                    // Partial is a containment test. LastIndexOf returns -1 only when compString
                    // does not occur, so "Report" matches "PORT".
                    isVaild = CultureInfo.CurrentCulture.CompareInfo.LastIndexOf(fileString, compString, USE_COMPARE_OPTIONS) != -1;
                }
                else if (operatorType == DtSearchOperator.StartWith)
                {
                    isVaild = CultureInfo.CurrentCulture.CompareInfo.IsPrefix(fileString, compString, USE_COMPARE_OPTIONS);
                }
                else if (operatorType == DtSearchOperator.EndWith)
                {
                    isVaild = CultureInfo.CurrentCulture.CompareInfo.IsSuffix(fileString, compString, USE_COMPARE_OPTIONS);
                }
                else
                {

                    // Otherwise comparison Typed, in the future IComparable is expected to
                    int compare = 0;
                    // The order of the type checks matters. DateTime comes first, then primitives
                    // compared as double (an int 1024 and a long 1024 are equal), then strings,
                    // then IComparable.
                    if (fileValue is DateTime)
                    {
                        // compValue not UTC, you convert the UTC
                        if (((DateTime)compValue).Kind == System.DateTimeKind.Utc)
                        {
                            compare = CompareToDateTime((DateTime)fileValue, (DateTime)compValue);
                        }
                        else
                        {
                            // compValue is brought to UTC, and ToUniversalTime treats an
                            // Unspecified kind as local time. fileValue is compared as given.
                            compare = CompareToDateTime((DateTime)fileValue, ((DateTime)compValue).ToUniversalTime());
                        }
                    }
                    else if (fileValue.GetType().IsPrimitive)
                    {
                        // Issue-No:#848445 2011/10/14 #848445 Fixing a survey result incorrectly S.
                        compare = Convert.ToDouble(fileValue, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(compValue, CultureInfo.InvariantCulture));
                        // Issue-No:#848445 2011/10/14 #848445 Fixing a survey result incorrectly E.
                    }
                
                    // Character string
                    else if (fileString != null)
                    {
                        // String comparison using culture-specific rule
                        compare = CultureInfo.CurrentCulture.CompareInfo.Compare(fileString, compString, USE_COMPARE_OPTIONS);
                    }
                    else
                    {
                        // Reached for non-primitive, non-string values such as decimal. A value
                        // that is not IComparable fails here and surfaces as
                        // NotSupportedException.
                        compare = (fileValue as IComparable).CompareTo(compValue);
                    }

                    // Only the sign of compare is used. An operator not listed here returns false
                    // without an error.
                    if (operatorType == DtSearchOperator.Equals)
                    {
                        isVaild = compare == 0;
                    }
                    else if (operatorType == DtSearchOperator.NotEquals)
                    {
                        isVaild = compare != 0;
                    }
                    else if (operatorType == DtSearchOperator.GreaterThanOrEqual)
                    {
                        isVaild = compare >= 0;
                    }
                    else if (operatorType == DtSearchOperator.LessThanOrEqual)
                    {
                        isVaild = compare <= 0;
                    }
                    else if (operatorType == DtSearchOperator.GreaterThan)
                    {
                        isVaild = compare > 0;
                    }
                    else if (operatorType == DtSearchOperator.LessThan)
                    {
                        isVaild = compare < 0;
                    }
                    else
                    {
                        // NOP
                        return false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new NotSupportedException("It was not possible to compare appropriately."
                    + "[dirValue='" + fileValue + "',compValue='" + compValue + "',operatorType='" + operatorType + "']", ex);
            }
            
            return isVaild;
        }
     // Issue-No:#848445 2011/10/14 #848445 修正 MODE E
     // Issue-No:#827713 2011/11/07 Add DTM Search Condition yy ( Before or Feature ) E 

        /// <summary>
        /// Accurate to seconds
        /// </summary>
        private static int CompareToDateTime(DateTime fileValue, DateTime compValue)
        {
            // One second is 10,000,000 ticks. Subtracting the remainder truncates to whole
            // seconds, so 12:00:00.9 and 12:00:00.1 compare equal.
            long tempDate1 = (fileValue.Ticks - (fileValue.Ticks % 10000000));
            long tempDate2 = (compValue.Ticks - (compValue.Ticks % 10000000));
            // The outer CompareTo(0) maps the result to -1, 0 or 1.
            return tempDate1.CompareTo(tempDate2).CompareTo(0);
        }
    }
}
