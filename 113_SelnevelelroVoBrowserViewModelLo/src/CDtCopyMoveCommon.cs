/*
 * Combines copy and move selections and works out the names, paths and extended property values
 * their destinations get. MergeCopyMoveData first collects the top-most selected folders into a
 * dictionary keyed by item, dropping any folder that lies under another, and then adds only the
 * files that are not inside a kept folder. The name builders form destination paths from a base
 * name, an optional glossary word and a generation number in parentheses. The property methods map
 * source extended properties onto a destination cabinet's properties and fill gaps with cabinet
 * default values or extension display names. Every value conversion goes through
 * GetUpdateItemProperty and convertValue, which pick a CDtPropertyValueConverter method by
 * destination type.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;

    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Common.Utility;

    /// <summary>
    /// コピー/移動共通処理クラス。
    /// </summary>
    public static class CDtCopyMoveCommon
    {
        /// <summary>
        /// コピー/移動のデータを統合します。
        /// </summary>
        /// <param name="i_copyMoveItems">コピー/移動対象アイテム情報リスト</param>
        /// <returns>統合後のコピー/移動のリスト</returns>
        public static IList<CDtCopyItemData> MergeCopyMoveData(IList<CDtCopyItemData> i_copyMoveItems)
        {
            List<CDtCopyItemData> resultDataList = new List<CDtCopyItemData>();
            Dictionary<CDtCopyItemData, string[]> mergeFolderDictionary = new Dictionary<CDtCopyItemData, string[]>();
            // Paths are split on forward slashes only, and empty segments are dropped, so "/a//b/"
            // and "a/b" both become ["a", "b"] and compare as the same folder.
            string[] separator = new string[] { "/" };

            // A null or empty input skips both passes and yields an empty list, never null.
            if (i_copyMoveItems != null && i_copyMoveItems.Count > 0)
            {
                // The folder pass must finish first. The file pass tests each file against the
                // final set of kept folders, so running it earlier would keep files whose ancestor
                // folder is added later.
                addMergeFolderDictionary(i_copyMoveItems, mergeFolderDictionary, separator);
                addResultDataList(i_copyMoveItems, resultDataList, mergeFolderDictionary, separator);
            }

            return resultDataList;
        }

        /// <summary>
        /// 統合対象フォルダ情報をディクショナリに追加します。
        /// </summary>
        /// <param name="i_copyMoveItems">コピー/移動対象アイテム情報リスト</param>
        /// <param name="io_mergeFolderDictionary">統合対象フォルダ情報ディクショナリ</param>
        /// <param name="i_separator">セパレータ</param>
        private static void addMergeFolderDictionary(IList<CDtCopyItemData> i_copyMoveItems, Dictionary<CDtCopyItemData, string[]> io_mergeFolderDictionary, string[] i_separator)
        {
            foreach (CDtCopyItemData itemData in i_copyMoveItems)
            {
                // Only items typed as folders are considered here. Items with an empty path are
                // skipped and so never appear in the result.
                if (DtFileType.Folder.Equals(itemData.FileType))
                {
                    string filePath = itemData.FilePath;
                    if (string.IsNullOrEmpty(filePath))
                    {
                        continue;
                    }

                    string[] splitFilePath = filePath.Split(i_separator, StringSplitOptions.RemoveEmptyEntries);

                    // The keys are copied to an array because the loop below may remove entries,
                    // and removing from a dictionary while enumerating its Keys collection would
                    // throw.
                    CDtCopyItemData[] keys = new CDtCopyItemData[io_mergeFolderDictionary.Keys.Count];            
                    io_mergeFolderDictionary.Keys.CopyTo(keys, 0);
                    bool isAdd = true;

                    foreach (CDtCopyItemData key in keys)
                    {
                        if (io_mergeFolderDictionary.ContainsKey(key))
                        {
                            string[] addedPath = io_mergeFolderDictionary[key];
                            // When the kept path has no more segments than the new one, the kept
                            // folder may be an ancestor of the new folder or equal to it. If every
                            // kept segment matches, the new folder is already covered and is not
                            // added. Example: kept "a/b" and new "A/b/c" give isAdd false, and a
                            // repeat of "a/b" is dropped the same way.
                            if (addedPath.Length <= splitFilePath.Length)
                            {
                                bool isParent = true;
                                for (int i = 0; i < addedPath.Length; ++i)
                                {
                                    // Segments are compared whole and without regard to case, so
                                    // "a/bc" is not treated as inside "a/b", while "A/B/c" is.
                                    if (!addedPath[i].Equals(splitFilePath[i], StringComparison.OrdinalIgnoreCase))
                                    {
                                        isParent = false;
                                        break;
                                    }
                                }

                                if (isParent)
                                {
                                    isAdd = false;
                                }
                            }
                            else
                            {
                                // Here the kept folder is deeper. If the new path is a prefix of
                                // it, the kept entry is removed so the new ancestor replaces it.
                                // Example: kept "a/b/c" and "a/d" with new "a" removes both, and
                                // since isAdd stays true, "a" is then added. The loop does not
                                // stop at the first removal, so one pass can remove several
                                // descendants.
                                bool isContained = true;
                                for (int i = 0; i < splitFilePath.Length; ++i)
                                {
                                    if (!splitFilePath[i].Equals(addedPath[i], StringComparison.OrdinalIgnoreCase))
                                    {
                                        isContained = false;
                                        break;
                                    }
                                }

                                if (isContained)
                                {
                                    io_mergeFolderDictionary.Remove(key);
                                }
                            }
                        }
                    }

                    // The dictionary value holds the split segments, so later comparisons need no
                    // re-splitting.
                    if (isAdd)
                    {
                        io_mergeFolderDictionary.Add(itemData, splitFilePath);
                    }
                }
            }
        }

        /// <summary>
        /// 統合後のデータリストを作成します。
        /// </summary>
        /// <param name="i_copyMoveItems">コピー/移動対象アイテム情報リスト</param>
        /// <param name="io_resultDataList">戻り値となるリスト</param>
        /// <param name="i_mergeFolderDictionary">統合対象フォルダ情報ディクショナリ</param>
        /// <param name="i_separator">セパレータ</param>
        private static void addResultDataList(IList<CDtCopyItemData> i_copyMoveItems, List<CDtCopyItemData> io_resultDataList, Dictionary<CDtCopyItemData, string[]> i_mergeFolderDictionary, string[] i_separator)
        {
            // Kept folders go into the result first, in the dictionary's enumeration order, so all
            // folders come before any file.
            foreach (CDtCopyItemData key in i_mergeFolderDictionary.Keys)
            {
                io_resultDataList.Add(key);
            }

            foreach (CDtCopyItemData itemData in i_copyMoveItems)
            {
                // Only items typed as files are filtered here. An item typed as neither folder nor
                // file is added by neither pass and drops out of the merged list, as does a file
                // with an empty path.
                if (DtFileType.File.Equals(itemData.FileType))
                {
                    string filePath = itemData.FilePath;
                    if (string.IsNullOrEmpty(filePath))
                    {
                        continue;
                    }

                    string[] splitFilePath = filePath.Split(i_separator, StringSplitOptions.RemoveEmptyEntries);

                    bool isAdd = true;
                    foreach (CDtCopyItemData key in i_mergeFolderDictionary.Keys)
                    {
                        string[] addedPath = i_mergeFolderDictionary[key];
                        // The minus one reserves the last segment for the file's own name, so a
                        // folder must have strictly fewer segments to contain the file. Example:
                        // folder "a/b" (2 segments) and file "a/b/x.txt" (3 segments) give 2 <= 2,
                        // and both leading segments match, so the file is covered and skipped. A
                        // file "a/c/x.txt" fails at the second segment and is kept.
                        if (addedPath.Length <= splitFilePath.Length - 1)
                        {
                            bool isContained = true;
                            for (int i = 0; i < addedPath.Length; ++i)
                            {
                                if (!addedPath[i].Equals(splitFilePath[i], StringComparison.OrdinalIgnoreCase))
                                {
                                    isContained = false;
                                    break;
                                }
                            }

                            if (isContained)
                            {
                                isAdd = false;
                                break;
                            }
                        }
                    }

                    if (isAdd)
                    {
                        // Files not under any kept folder keep their input order and follow the
                        // folders.
                        io_resultDataList.Add(itemData);
                    }
                }
            }
        }

        /// <summary>
        /// 複製名コピー対象格納先のアイテム情報を取得します。
        /// </summary>
        /// <param name="i_innerCopyTargetFolderItem">インナーコピー対象親フォルダのアイテム情報</param>
        /// <param name="i_sourceItem">コピー対象元のアイテム情報</param>
        /// <param name="i_generationNumber">世代番号</param>
        /// <param name="i_glossary">用語/規則</param>
        /// <param name="i_customizeFileName">コピー先ファイル名カスタマイズ</param>
        /// <returns>複製名コピー対象格納先のアイテム情報</returns>
        [CLSCompliant(false)]
        public static CDtItem GetCopyNameDestItem(IDtViewItemInfo i_innerCopyTargetFolderItem, CDtItem i_sourceItem, uint i_generationNumber, string i_glossary, string i_customizeFileName)
        {
            try
            {
                // Start and end logging sit in try and finally, so the end entry is written even
                // when an exception leaves the method.
                CDtDefines.Logger.LogFunctionStart("CDtCopyMoveCommon." + CIwLogger.GetMethodName(), null);
                if (i_sourceItem == null)
                {
                    // The value returned by ValidateArgument replaces the null argument. The same
                    // pattern is used for the reference arguments of the other public methods
                    // here.
                    i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
                }

                if (i_innerCopyTargetFolderItem == null)
                {
                    i_innerCopyTargetFolderItem = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_innerCopyTargetFolderItem, "i_innerCopyTargetFolderItem");
                }

                CDtItem resultItem = null;
                string formatString = string.Empty;

                if (DtItemType.FILE.Equals(i_sourceItem.FileType))
                {
                    // The base name comes from the source location, or from the customized name
                    // when one is given. The extension always comes from the source location, so
                    // an extension in the customized name is discarded. Example: source "doc.pdf"
                    // with customized name "plan.txt" yields base "plan" and extension ".pdf".
                    string fileName = Path.GetFileNameWithoutExtension(i_sourceItem.Location);
                    if (i_customizeFileName != null)
                    {
                        fileName = Path.GetFileNameWithoutExtension(i_customizeFileName);
                    }

                    string fileExtension = Path.GetExtension(i_sourceItem.Location);

                    // A generation of 0 or 1 produces a name without a number. Only 2 and above
                    // append " (n)".
                    if (i_generationNumber > 1)
                    {
                        // With an empty glossary, the format puts no space before {2}, which then
                        // adds nothing, so no stray blank appears. Otherwise a single space
                        // separates the base name from the glossary.
                        if (string.IsNullOrEmpty(i_glossary))
                        {
                            formatString = "{0}{1}{2} ({3}){4}";
                        }
                        else
                        {
                            formatString = "{0}{1} {2} ({3}){4}";
                        }
                        // Example: glossary "copy", generation 3 and source "report.pdf" give the
                        // folder address with its separator, followed by "report copy (3).pdf".
                        // With no glossary the name would be "report (3).pdf".
                        resultItem = CDtCommonDataUtility.CreateItem(string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, formatString, CDtBrowserPathUtility.ConcatSeparator(i_innerCopyTargetFolderItem.Address), fileName, i_glossary, i_generationNumber, fileExtension), DtItemType.FILE);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(i_glossary))
                        {
                            formatString = "{0}{1}{2}{3}";
                        }
                        else
                        {
                            formatString = "{0}{1} {2}{3}";
                        }
                        resultItem = CDtCommonDataUtility.CreateItem(string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, formatString, CDtBrowserPathUtility.ConcatSeparator(i_innerCopyTargetFolderItem.Address), fileName, i_glossary, fileExtension), DtItemType.FILE);
                    }
                }
                else if (DtItemType.FOLDER.Equals(i_sourceItem.FileType))
                {
                    // Folders take the last segment of the source location, and no extension is
                    // split off, so a name such as "v1.2" keeps its dot.
                    string folderName = Path.GetFileName(i_sourceItem.Location);
                    if (i_generationNumber > 1)
                    {
                        if (string.IsNullOrEmpty(i_glossary))
                        {
                            formatString = "{0}{1}{2} ({3})";
                        }
                        else
                        {
                            formatString = "{0}{1} {2} ({3})";
                        }

                        // Example: folder "docs", glossary "copy" and generation 2 give the
                        // address with its separator, followed by "docs copy (2)".
                        resultItem = CDtCommonDataUtility.CreateItem(string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, formatString, CDtBrowserPathUtility.ConcatSeparator(i_innerCopyTargetFolderItem.Address), folderName, i_glossary, i_generationNumber), DtItemType.FOLDER);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(i_glossary))
                        {
                            formatString = "{0}{1}{2}";
                        }
                        else
                        {
                            formatString = "{0}{1} {2}";
                        }

                        resultItem = CDtCommonDataUtility.CreateItem(string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, formatString, CDtBrowserPathUtility.ConcatSeparator(i_innerCopyTargetFolderItem.Address), folderName, i_glossary), DtItemType.FOLDER);
                    }
                }

                // Null is returned when the source type is neither FILE nor FOLDER.
                return resultItem;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCopyMoveCommon." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 上書禁止コピー/移動格納先のアイテム情報を取得します。
        /// </summary>
        /// <param name="i_destItem">格納先のアイテム情報</param>
        /// <param name="i_generationNumber">世代番号</param>
        /// <param name="i_glossary">用語/規則</param>
        /// <param name="i_clipboardMode">移動モードかどうか</param>
        /// <returns>上書禁止コピー/移動格納先のアイテム情報</returns>
        [CLSCompliant(false)]
        public static CDtItem GetNoOverwriteDestItem(CDtItem i_destItem, uint i_generationNumber, string i_glossary, DragDropEffects i_clipboardMode)
        {
            if (i_destItem == null)
            {
                i_destItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_destItem, "i_destItem");
            }

            // The name is built from the destination's own location rather than from a folder
            // address. The extension is cut by length: for "/a/b/report.pdf" the extension ".pdf"
            // (4 characters) leaves "/a/b/report". With no extension, GetExtension returns an
            // empty string and the whole location is kept.
            string fileExtension = Path.GetExtension(i_destItem.Location);
            int fileExtensionIndex = i_destItem.Location.Length - fileExtension.Length;
            string removeExtensionString = i_destItem.Location.Remove(fileExtensionIndex);
            // Every branch creates a FILE item, whatever the type of the destination item.
            CDtItem resultItem = null;
            // In move mode the generation is always appended, even when it is 1, as in
            // "/a/b/report (1).pdf", and the glossary is not used.
            if (DragDropEffects.Move.Equals(i_clipboardMode))
            {
                resultItem = CDtCommonDataUtility.CreateItem(string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0} ({1}){2}", removeExtensionString, i_generationNumber, fileExtension), DtItemType.FILE);
            }
            else
            {
                // In copy mode the glossary always follows a space. Generation 2 gives
                // "/a/b/report copy (2).pdf", and generation 1 or 0 gives "/a/b/report copy.pdf".
                if (i_generationNumber > 1)
                {
                    resultItem = CDtCommonDataUtility.CreateItem(string.Format(
                        System.Threading.Thread.CurrentThread.CurrentCulture,
                        "{0} {1} ({2}){3}",
                        removeExtensionString,
                        i_glossary,
                        i_generationNumber,
                        fileExtension), DtItemType.FILE);
                }
                else
                {
                    resultItem = CDtCommonDataUtility.CreateItem(string.Format(
                        System.Threading.Thread.CurrentThread.CurrentCulture,
                        "{0} {1}{2}",
                        removeExtensionString,
                        i_glossary,
                        fileExtension), DtItemType.FILE);
                }
            }

            return resultItem;
        }

        /// <summary>
        /// 重複を防いだ上書禁止コピー/移動格納先のパスを取得します。
        /// </summary>
        /// <param name="i_exportFilePath">エクスポートファイルのファイルパス</param>
        /// <returns>既存ファイルと重複しないファイルパス</returns>
        public static string GetNoOverwriteDestFilePath(string i_exportFilePath)
        {
            // Numbering starts at 2, so the first candidate reads as the second copy of the export
            // file.
            uint copyCount = 2;
            string destFilePath = null;
            // GetDirectoryName returns the folder without a trailing separator, so one is appended
            // before the file name is joined on.
            string destFileDirectory = Path.GetDirectoryName(i_exportFilePath) + Path.DirectorySeparatorChar;
            string exportFileName = Path.GetFileNameWithoutExtension(i_exportFilePath);
            string exportFileExtension = Path.GetExtension(i_exportFilePath);

            // The loop always formats at least one candidate and stops at the first one that
            // File.Exists reports as absent. Example: for "C:\out\data.csv" with "data (2).csv"
            // already present, the result is "C:\out\data (3).csv". Only files are checked, not
            // folders of the same name.
            do
            {
                destFilePath = string.Format(
                    System.Threading.Thread.CurrentThread.CurrentCulture, 
                    "{0}{1} ({2}){3}",
                    destFileDirectory,
                    exportFileName,
                    copyCount,
                    exportFileExtension);

                // The counter is raised after formatting, so the returned path carries the number
                // that was tested, not the incremented one.
                copyCount++;
            }
            while (File.Exists(destFilePath));

            return destFilePath;
        }

        /// <summary>
        /// 複製名複製対象格納先のアイテム情報を取得します。
        /// </summary>
        /// <param name="i_innerCopyTargetFolderItem">インナーコピー対象親フォルダのアイテム情報</param>
        /// <param name="i_sourceItem">コピー対象元のアイテム情報</param>
        /// <param name="i_generationNumber">世代番号</param>
        /// <returns>複製名コピー対象格納先のアイテム情報</returns>
        [CLSCompliant(false)]
        public static CDtItem GetReproductionDestItem(IDtViewItemInfo i_innerCopyTargetFolderItem, CDtItem i_sourceItem, uint i_generationNumber)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCopyMoveCommon." + CIwLogger.GetMethodName(), null);
                if (i_sourceItem == null)
                {
                    i_sourceItem = CDtBrowserUtility.ValidateArgument<CDtItem>(i_sourceItem, "i_sourceItem");
                }

                if (i_innerCopyTargetFolderItem == null)
                {
                    i_innerCopyTargetFolderItem = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_innerCopyTargetFolderItem, "i_innerCopyTargetFolderItem");
                }

                CDtItem resultItem = null;

                if (DtItemType.FILE.Equals(i_sourceItem.FileType))
                {
                    // Files go into the target folder with the generation always appended, even
                    // for 1. For "report.pdf" and generation 2 the result is the folder address
                    // with its separator, followed by "report (2).pdf".
                    string fileName = Path.GetFileNameWithoutExtension(i_sourceItem.Location);
                    string fileExtension = Path.GetExtension(i_sourceItem.Location);
                    resultItem = CDtCommonDataUtility.CreateItem(string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0}{1} ({2}){3}", CDtBrowserPathUtility.ConcatSeparator(i_innerCopyTargetFolderItem.Address), fileName, i_generationNumber, fileExtension), DtItemType.FILE);
                }
                else if (DtItemType.FOLDER.Equals(i_sourceItem.FileType))
                {
                    // Folders are named from the full source location, not from the target
                    // folder's address, so the duplicate sits beside the original: "/lib/docs"
                    // with generation 3 becomes "/lib/docs (3)".
                    resultItem = CDtCommonDataUtility.CreateItem(string.Format(System.Threading.Thread.CurrentThread.CurrentCulture, "{0} ({1})", i_sourceItem.Location, i_generationNumber), DtItemType.FOLDER);
                }

                // Null is returned for a source that is neither FILE nor FOLDER.
                return resultItem;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCopyMoveCommon." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 格納先、コピー対象の拡張プロパティの情報をもとに更新対象の拡張プロパティを取得する。
        /// </summary>
        /// <param name="i_desteCabinet">格納先キャビネットの情報</param>
        /// <param name="i_sourceItemExtendProperties">コピー対象のアイテム情報の拡張プロパティデータ</param>
        /// <param name="i_copyTargetExtensionProperties">コピー対象となる拡張プロパティの情報</param>
        /// <param name="i_nonCopyTargetDestCabinetExtensionProperties">非コピー対象となった格納先キャビネット拡張プロパティの情報</param>
        /// <param name="i_isExtensionPropertyCopyType">拡張プロパティコピータイプ（空：true、不一致：false）</param>
        /// <returns>コピー後のアイテム情報</returns>
        [CLSCompliant(false)]
        public static IList<CDtItemProperty> GetUpdateExtensionProperties(CDtCabinet i_desteCabinet, IList<CDtItemProperty> i_sourceItemExtendProperties, Dictionary<CDtItemProperty, CDtItemProperty> i_copyTargetExtensionProperties, IList<CDtItemProperty> i_nonCopyTargetDestCabinetExtensionProperties, bool i_isExtensionPropertyCopyType)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCopyMoveCommon." + CIwLogger.GetMethodName(), null);
                if (i_desteCabinet == null)
                {
                    i_desteCabinet = CDtBrowserUtility.ValidateArgument<CDtCabinet>(i_desteCabinet, "i_desteCabinet");
                }

                if (i_sourceItemExtendProperties == null)
                {
                    i_sourceItemExtendProperties = CDtBrowserUtility.ValidateArgument<IList<CDtItemProperty>>(i_sourceItemExtendProperties, "i_sourceItemExtendProperties");
                }

                if (i_copyTargetExtensionProperties == null)
                {
                    i_copyTargetExtensionProperties = CDtBrowserUtility.ValidateArgument<Dictionary<CDtItemProperty, CDtItemProperty>>(i_copyTargetExtensionProperties, "i_copyTargetExtensionProperties");
                }

                if (i_nonCopyTargetDestCabinetExtensionProperties == null)
                {
                    i_nonCopyTargetDestCabinetExtensionProperties = CDtBrowserUtility.ValidateArgument<IList<CDtItemProperty>>(i_nonCopyTargetDestCabinetExtensionProperties, "i_nonCopyTargetDestCabinetExtensionProperties");
                }

                // The result holds converted copies of matched source properties in source order.
                // These are followed by blanked copies of the destination properties that receive
                // nothing.
                IList<CDtItemProperty> resultItem = new List<CDtItemProperty>();
                foreach (CDtItemProperty sourceItemProperty in i_sourceItemExtendProperties)
                {
                    // Each source property is matched against the dictionary keys by Item using
                    // ordinary string equality, which is case-sensitive. The matching key's value
                    // is the destination property the data goes into. A source property without a
                    // matching key is left out of the result.
                    foreach (CDtItemProperty targetItemProperty in i_copyTargetExtensionProperties.Keys)
                    {
                        if (sourceItemProperty.Item.Equals(targetItemProperty.Item))
                        {
                            CDtItemProperty destItemProperty = i_copyTargetExtensionProperties[targetItemProperty];

                            // Conversion uses the destination cabinet's restriction data and its
                            // library flag, so the same source value can come out differently per
                            // cabinet.
                            CDtItemProperty updateItem = GetUpdateItemProperty(
                                sourceItemProperty,
                                destItemProperty,
                                i_desteCabinet.RestrictData,
                                i_isExtensionPropertyCopyType,
                                i_desteCabinet.IsThereforeLibrary);
                            resultItem.Add(updateItem);
                            // Only the first matching key is used for each source property.
                            break;
                        }
                    }
                }

                foreach (CDtItemProperty destItemProperty in i_nonCopyTargetDestCabinetExtensionProperties)
                {
                    // Destination properties outside the copy target are cloned without their
                    // value and given an explicit empty one. An extension property keeps its own
                    // format and kind with an empty string, and any other format gets null.
                    CDtItemProperty clonedItem = destItemProperty.CloneExceptValue();
                    if (typeof(CDtItemExtensionProperty).Equals(clonedItem.Format))
                    {
                        CDtItemExtensionProperty value = clonedItem.Value as CDtItemExtensionProperty;
                        if (value != null)
                        {
                            clonedItem.Value = 
                                new CDtItemExtensionProperty(
                                value.Format,
                                value.PropertyType,
                                string.Empty);
                        }
                        else
                        {
                            // When the extension value is missing, an empty extension value of
                            // decimal kind with string format is used instead.
                            clonedItem.Value =
                                new CDtItemExtensionProperty(
                                typeof(string),
                                DtExtensionPropertyType.CCabDecimal,
                                string.Empty);
                        }
                    }
                    else
                    {
                        clonedItem.Value = null;
                    }

                    resultItem.Add(clonedItem);
                }

                if (resultItem.Count == 0)
                {
                    // An empty result is returned as null rather than as an empty list, so callers
                    // must test for null.
                    resultItem = null;
                }

                return resultItem;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCopyMoveCommon." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 格納先、初期値設定の拡張プロパティの情報をもとに更新対象の拡張プロパティを取得する。
        /// </summary>
        /// <param name="i_desteCabinet">格納先キャビネットの情報</param>
        /// <param name="i_defaultValueExtensionProperties">初期値の拡張プロパティリスト</param>
        /// <param name="i_properties">対象のプロパティの情報</param>
        /// <returns>更新対象の拡張プロパティ</returns>
        [CLSCompliant(false)]
        public static IList<CDtItemProperty> GetUpdateDefaultValueExtensionProperties(CDtCabinet i_desteCabinet, IList<CDtItemProperty> i_defaultValueExtensionProperties, IList<CDtItemProperty> i_properties)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtCopyMoveCommon." + CIwLogger.GetMethodName(), null);
                // A null default list is filled from the cabinet's own defaults. An empty but
                // non-null list is used as given.
                if (i_defaultValueExtensionProperties == null)
                {
                    i_defaultValueExtensionProperties = GetDefaultValueExtensionProperties(i_desteCabinet);
                }

                if (i_defaultValueExtensionProperties == null || i_defaultValueExtensionProperties.Count == 0)
                {
                    // With no defaults, the caller's list is returned as the same instance, which
                    // may be null.
                    return i_properties;
                }

                IList<CDtItemProperty> resultItems = null;
                if (i_properties == null)
                {
                    resultItems = new List<CDtItemProperty>();
                }
                else
                {
                    // The list is copied, but the property objects inside it are shared. Filling a
                    // found property's value below therefore also changes that object in the
                    // caller's list.
                    resultItems = new List<CDtItemProperty>(i_properties);
                }

                foreach (CDtItemProperty defaultValueProperty in i_defaultValueExtensionProperties)
                {
                    // Items are compared with ==, which is case-sensitive for strings.
                    // SingleOrDefault throws if two properties in the working list share an Item.
                    CDtItemProperty foundItem = resultItems.SingleOrDefault(x => x.Item == defaultValueProperty.Item);
                    if (foundItem == null)
                    {
                        // A property with no entry yet is added as a clone of the default
                        // definition. The clone takes the DefaultValue if set, otherwise the
                        // extension display name together with the ExtensionInfo. With neither,
                        // the clone is added as CloneExceptValue leaves it.
                        CDtItemProperty clonedProperty = defaultValueProperty.CloneExceptValue();
                        if (defaultValueProperty.DefaultValue != null)
                        {
                            clonedProperty.Value = defaultValueProperty.DefaultValue;
                        }
                        else if (defaultValueProperty.ExtensionInfo != null)
                        {
                            clonedProperty.ExtensionInfo = defaultValueProperty.ExtensionInfo;
                            clonedProperty.Value = defaultValueProperty.ExtensionInfo.DisplayName;
                        }

                        resultItems.Add(clonedProperty);
                    }
                    else if (!CDtCopyMoveCheckCommon.HasItemPropertyValue(foundItem.Value))
                    {
                        // An existing property whose value counts as empty by HasItemPropertyValue
                        // is filled the same way, DefaultValue first. A non-empty value is never
                        // overwritten.
                        if (defaultValueProperty.DefaultValue != null)
                        {
                            foundItem.Value = defaultValueProperty.DefaultValue;
                        }
                        else if (defaultValueProperty.ExtensionInfo != null)
                        {
                            // Only the display name is set here. Unlike the added-clone case,
                            // ExtensionInfo is not copied onto the existing property.
                            foundItem.Value = defaultValueProperty.ExtensionInfo.DisplayName;
                        }
                    }
                }

                return resultItems;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtCopyMoveCommon." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 格納先キャビネットの初期値を持つ拡張プロパティを取得する。
        /// </summary>
        /// <param name="i_desteCabinet">格納先キャビネット</param>
        /// <returns>初期値を持つ拡張プロパティ</returns>
        [CLSCompliant(false)]
        public static IList<CDtItemProperty> GetDefaultValueExtensionProperties(CDtCabinet i_desteCabinet)
        {
            IList<CDtItemProperty> resultItems = new List<CDtItemProperty>();
            if (i_desteCabinet == null)
            {
                // A null cabinet yields an empty list, not null.
                return resultItems;
            }

            // One checker, built from the cabinet's restriction data, is reused for every
            // property.
            CDtPropertyDataChecker propertyChecker = new CDtPropertyDataChecker(i_desteCabinet.RestrictData);
            foreach (CDtItemProperty property in i_desteCabinet.ExtensionProperties)
            {
                try
                {
                    // A property without a usable default value but with ExtensionInfo is judged
                    // only by CheckExtensionInfo. The continue below then skips the default-value
                    // checks for it.
                    bool isCheck = CDtCopyMoveCheckCommon.HasItemPropertyValue(property.DefaultValue);
                    if (!isCheck && property.ExtensionInfo != null)
                    {
                        isCheck = true;
                        CDtResultData extensionResultData = CDtPropertyDataChecker.CheckExtensionInfo(property);
                        if (extensionResultData.Result.Equals(DtResultType.Success))
                        {
                            resultItems.Add(property);
                        }
                        else
                        {
                            CDtDefines.Logger.LogComment(
                                15u,
                                "Property extensionInfo check Error. Property:{0} DefaultValue:{1} DisplayName:{2} ErrorMessage:{3} at {4}",
                                property.Item,
                                property.ExtensionInfo.DefaultValue,
                                property.ExtensionInfo.DisplayName,
                                extensionResultData.ErrorMessage,
                                "CDtCopyMoveCommon." + CIwLogger.GetMethodName());
                        }

                        continue;
                    }

                    // A property with neither a default value nor ExtensionInfo is skipped.
                    if (!isCheck)
                    {
                        continue;
                    }

                    // A default value on a property that is not system editable is ignored.
                    if (!property.IsSystemEditable)
                    {
                        continue;
                    }

                    bool isCorrected = false;
                    // The default value is validated against the cabinet's restrictions, with no
                    // window and no view item passed to the checker.
                    CDtResultData resultData = propertyChecker.CheckProperty(
                        property.DefaultValue,
                        null,
                        property,
                        (Window)null,
                        (IDtViewItemInfo)null,
                        ref isCorrected);

                    if (!resultData.Result.Equals(DtResultType.Success))
                    {
                        CDtDefines.Logger.LogComment(
                            15u,
                            "Property defaultValue check Error. Property:{0} DefaultValue:{1} ErrorMessage:{2} at {3}",
                            property.Item,
                            property.DefaultValue,
                            resultData.ErrorMessage,
                            "CDtCopyMoveCommon." + CIwLogger.GetMethodName());
                        // A failed check is logged and the property is left out.
                        continue;
                    }
                }
                catch (Exception e)
                {
                    // An exception while checking one property is logged and only that property is
                    // skipped. The remaining properties are still processed.
                    CDtDefines.Logger.LogErrorException(e);
                    continue;
                }

                // This point is reached only when the default value is present, the property is
                // system editable and the check succeeded.
                resultItems.Add(property);
            }

            return resultItems;
        }

        /// <summary>
        /// 拡張プロパティの情報を更新する。
        /// </summary>
        /// <param name="i_category">格納先カテゴリー</param>
        /// <param name="i_properties">拡張プロパティ</param>
        /// <returns>更新後の拡張プロパティ</returns>
        [CLSCompliant(false)]
        public static IList<CDtItemProperty> GetUpdateDefaultExtensionInfoProperties(CDtCabinet i_category, IList<CDtItemProperty> i_properties)
        {
            IList<CDtItemProperty> resultProperties = new List<CDtItemProperty>();
            // Starting from an empty list means a null cabinet leaves every input property
            // unchanged.
            IList<CDtItemProperty> destCabinetExtensionProperties = new List<CDtItemProperty>();
            if (i_category != null)
            {
                // Only cabinet properties that carry ExtensionInfo can replace an input property.
                destCabinetExtensionProperties = i_category.ExtensionProperties.Where(property => property.ExtensionInfo != null).ToArray();
            }

            if (i_properties != null)
            {
                foreach (CDtItemProperty sourceItem in i_properties)
                {
                    // Matching is by Item with case-sensitive ==. SingleOrDefault throws if the
                    // cabinet has two such properties with the same Item.
                    CDtItemProperty destItemProperty = destCabinetExtensionProperties.SingleOrDefault(property => property.Item == sourceItem.Item);
                    if (destItemProperty != null)
                    {
                        // The replacement is a clone of the cabinet property with its value reset
                        // to the extension display name, so the input's own value is discarded.
                        CDtItemProperty cloneItem = destItemProperty.CloneExceptValue();
                        cloneItem.Value = destItemProperty.ExtensionInfo.DisplayName;
                        cloneItem.ExtensionInfo = destItemProperty.ExtensionInfo;
                        destItemProperty = cloneItem;
                    }
                    else
                    {
                        // Unmatched properties pass through as the same instances.
                        destItemProperty = sourceItem;
                    }

                    resultProperties.Add(destItemProperty);
                }
            }

            // The output has the same count and order as the input, and a null input gives an
            // empty list.
            return resultProperties;
        }

        /// <summary>
        /// プロパティをマージする。
        /// </summary>
        /// <param name="i_targetItems">目標アイテム情報リスト</param>
        /// <param name="i_sourceItems">ソースアイテム情報リスト</param>
        /// <returns>マージ後の情報</returns>
        [CLSCompliant(false)]
        public static IList<CDtItemProperty> MergeItemPropertyList(IList<CDtItemProperty> i_targetItems, IList<CDtItemProperty> i_sourceItems)
        {
            IList<CDtItemProperty> resultItem = new List<CDtItemProperty>();
            // With both lists present, the result lists source properties in their order and then
            // target-only properties. For shared Items, the source supplies the definition and the
            // target supplies the value.
            if (i_targetItems != null && i_sourceItems != null)
            {
                foreach (CDtItemProperty sourceItem in i_sourceItems)
                {
                    // Items are matched with case-sensitive ==. SingleOrDefault throws if the
                    // target list has two properties with the same Item.
                    CDtItemProperty targetItem = i_targetItems.SingleOrDefault(property => property.Item == sourceItem.Item);
                    if (targetItem == null)
                    {
                        resultItem.Add(sourceItem);
                    }
                    else
                    {
                        // Example: target A=1 and C=3 with source A (no value) and B give A cloned
                        // from source with value 1, then B, then C.
                        CDtItemProperty clonedItem = sourceItem.CloneExceptValue();
                        clonedItem.Value = targetItem.Value;
                        resultItem.Add(clonedItem);
                    }
                }

                foreach (CDtItemProperty targetItem in i_targetItems)
                {
                    // Searching the growing result also skips targets already merged. A duplicate
                    // Item in the result makes SingleOrDefault throw.
                    if (resultItem.SingleOrDefault(property => property.Item == targetItem.Item) == null)
                    {
                        resultItem.Add(targetItem);
                    }
                }
            }
            else
            {
                // If either list is null, the other is returned as the same instance, not a copy.
                // When both are null the result is null.
                if (i_sourceItems == null)
                {
                    resultItem = i_targetItems;
                }
                else
                {
                    resultItem = i_sourceItems;
                }
            }

            return resultItem;
        }

        /// <summary>
        /// 値落ちされた拡張プロパティを取得する。
        /// </summary>
        /// <param name="i_copyFilesTargetExtensionProperties">ファイル場合のコピー先の拡張プロパティ</param>
        /// <param name="i_copyFoldersTargetExtensionProperties">フォルダの場合のコピー先の拡張プロパティ</param>
        /// <param name="i_sourceRestrictData">コピー対象制限データ</param>
        /// <param name="i_destRestrictData">格納先制限データ</param>
        /// <returns>値落ちされたコレクション</returns>
        [CLSCompliant(false)]
        public static IList<CDtItemProperty> GetValueLossExtensionProperties(Dictionary<CDtItemProperty, CDtItemProperty> i_copyFilesTargetExtensionProperties, Dictionary<CDtItemProperty, CDtItemProperty> i_copyFoldersTargetExtensionProperties, CDtRestrictData i_sourceRestrictData, CDtRestrictData i_destRestrictData)
        {
            IList<CDtItemProperty> valueLossItems = new List<CDtItemProperty>();
            // Both passes receive the same list, so whatever the file pass adds comes before what
            // the folder pass adds. Both passes use the same source and destination restriction
            // data.
            CDtCopyMoveCheckCommon.checkValueLossExtensionProperties(i_copyFilesTargetExtensionProperties, i_sourceRestrictData, i_destRestrictData, valueLossItems);
            CDtCopyMoveCheckCommon.checkValueLossExtensionProperties(i_copyFoldersTargetExtensionProperties, i_sourceRestrictData, i_destRestrictData, valueLossItems);

            return valueLossItems;
        }

        /// <summary>
        /// 更新後のアイテムプロパティを取得する。
        /// </summary>
        /// <param name="i_sourceItemProperty">コピー対象のアイテムプロパティ</param>
        /// <param name="i_destItemProperty">格納先のアイテムプロパティ</param>
        /// <param name="i_destCabinetRestrictData">格納先カビネットの制限</param>
        /// <param name="i_isExtensionPropertyCopyType">拡張プロパティコピータイプ（空：true、不一致：false）</param>
        /// <param name="isDestLibraryTherefore">コピー先がライブラリ場合True/フォルダ場合False</param>
        /// <returns>更新後のアイテムプロパティ</returns>
        [CLSCompliant(false)]
        public static CDtItemProperty GetUpdateItemProperty(CDtItemProperty i_sourceItemProperty, CDtItemProperty i_destItemProperty, CDtRestrictData i_destCabinetRestrictData, bool i_isExtensionPropertyCopyType, bool isDestLibraryTherefore)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtCopyMoveCommon." + CIwLogger.GetMethodName(), null);
                if (i_sourceItemProperty == null)
                {
                    i_sourceItemProperty = CDtBrowserUtility.ValidateArgument<CDtItemProperty>(i_sourceItemProperty, "i_sourceItemProperty");
                }

                if (i_destItemProperty == null)
                {
                    i_destItemProperty = CDtBrowserUtility.ValidateArgument<CDtItemProperty>(i_destItemProperty, "i_destItemProperty");
                }

                // The result starts as the destination property without its value. Its definition
                // therefore comes from the destination, and only the value is derived from the
                // source.
                CDtItemProperty retItemProperty = i_destItemProperty.CloneExceptValue();
                object value = null;
                Type sourceFormat = null;
                Type destFormat = null;
                // Conversion runs in its own try, so a failing converter yields a fallback value
                // instead of an exception. The null-argument validation above sits outside it.
                try
                {
                    sourceFormat = i_sourceItemProperty.Format;
                    destFormat = i_destItemProperty.Format;

                    // Null or empty names and formats are logged as fixed placeholder text, so the
                    // log line is always complete.
                    CDtDefines.Logger.LogComment(
                        15u,
                        "Convert Property DisplayName [{0} -> {1}]",
                        string.IsNullOrEmpty(i_sourceItemProperty.DisplayName) ? "NullOrEmpty" : i_sourceItemProperty.DisplayName,
                        string.IsNullOrEmpty(i_destItemProperty.DisplayName) ? "NullOrEmpty" : i_destItemProperty.DisplayName);

                    CDtDefines.Logger.LogComment(
                        15u,
                        "Convert Property Item [{0} -> {1}] : Format [{2} -> {3}]",
                        string.IsNullOrEmpty(i_sourceItemProperty.Item) ? "NullOrEmpty" : i_sourceItemProperty.Item,
                        string.IsNullOrEmpty(i_destItemProperty.Item) ? "NullOrEmpty" : i_destItemProperty.Item,
                        sourceFormat == null ? "Null" : sourceFormat.ToString(),
                        destFormat == null ? "Null" : destFormat.ToString());

                    // A source value is converted by destination format through convertValue. The
                    // result is then passed, with the destination restriction data, to
                    // CheckDestCabinetRestrictData.
                    if (i_sourceItemProperty.Value != null)
                    {
                        // 標準変換
                        value = convertValue(i_sourceItemProperty, i_destItemProperty, i_destCabinetRestrictData, i_isExtensionPropertyCopyType, destFormat, isDestLibraryTherefore);

                        // 格納先の制限に従って値を調整
                        CDtPropertyValueConverter.CheckDestCabinetRestrictData(
                            i_destItemProperty, 
                            i_destCabinetRestrictData, 
                            value, 
                            i_isExtensionPropertyCopyType);
                    }
                    else if (typeof(CDtItemExtensionProperty).Equals(destFormat))
                    {
                        // With no source value, only an extension-typed destination gets a value.
                        // The kind of the destination's current extension value picks the decimal
                        // or choice converter, and any other kind is unsupported. For other
                        // formats the value stays null.
                        CDtItemExtensionProperty destExtensionProperty = i_destItemProperty.Value as CDtItemExtensionProperty;
                        if (destExtensionProperty != null)
                        {
                            DtExtensionPropertyType propertyType = destExtensionProperty.PropertyType;
                            if (DtExtensionPropertyType.CCabDecimal.Equals(propertyType))
                            {
                                value = CDtPropertyValueConverter.ConvertToExtensionDecimal(i_sourceItemProperty, i_destItemProperty);
                            }
                            else if (DtExtensionPropertyType.CCabChoice.Equals(propertyType))
                            {
                                value = CDtPropertyValueConverter.ConvertToExtensionChoice(i_sourceItemProperty, i_destItemProperty, i_isExtensionPropertyCopyType, i_destCabinetRestrictData);
                            }
                            else
                            {
                                value = CDtPropertyValueConverter.ConvertToNonSupport();
                            }
                        }
                        else
                        {
                            // A destination without an extension value falls back to the decimal
                            // converter, called with no properties.
                            value = CDtPropertyValueConverter.ConvertToExtensionDecimal(null, null);
                        }
                    }
                }
                catch (Exception e)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    // After a failure, an extension-typed destination still receives an empty
                    // extension value, keeping its format and kind when known. Every other format
                    // gets null.
                    if (typeof(CDtItemExtensionProperty).Equals(destFormat))
                    {
                        CDtItemExtensionProperty destExtensionProperty = i_destItemProperty.Value as CDtItemExtensionProperty;
                        if (destExtensionProperty != null)
                        {
                            value = new CDtItemExtensionProperty(
                                destExtensionProperty.Format,
                                destExtensionProperty.PropertyType,
                                string.Empty);
                        }
                        else
                        {
                            // Without a destination extension value, the fallback is string text
                            // typed as a choice (text) value.
                            value = new CDtItemExtensionProperty(
                                typeof(string),
                                DtExtensionPropertyType.CCabChoice,
                                string.Empty);
                        }
                    }
                    else
                    {
                        value = null;
                    }
                }

                // Assigned after the try, so the result always carries either the converted value
                // or the fallback.
                retItemProperty.Value = value;

                CDtDefines.Logger.LogComment(
                    15u,
                    "Convert Property Value [{0}] -> [{1}] at {2}",
                    i_sourceItemProperty.Value == null ? "Null" : i_sourceItemProperty.Value,
                    retItemProperty.Value == null ? "Null" : retItemProperty.Value,
                    "CDtCopyMoveCommon." + CIwLogger.GetMethodName());
                return retItemProperty;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtCopyMoveCommon." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Picks a converter by destination type. Each branch sets the value once, and an
        /// unrecognised type falls through to ConvertToNonSupport.
        /// </summary>
        private static object convertValue(CDtItemProperty i_sourceItemProperty, CDtItemProperty i_destItemProperty, CDtRestrictData i_destCabinetRestrictData, bool i_isExtensionPropertyCopyType, Type i_destType, bool isDestLibraryTherefore)
        {
            object value;
            if (typeof(string).Equals(i_destType))
            {
                // For strings, the destination's text type decides between plain text and note
                // conversion. Only the note converter receives the library flag.
                DtTextType textType = i_destItemProperty.TextType;

                if (DtTextType.Text.Equals(textType))
                {
                    value = CDtPropertyValueConverter.ConvertToText(i_sourceItemProperty, i_destItemProperty, i_isExtensionPropertyCopyType, i_destCabinetRestrictData);
                }
                else if (DtTextType.Note.Equals(textType))
                {
                    value = CDtPropertyValueConverter.ConvertToNote(i_sourceItemProperty, i_destItemProperty, i_isExtensionPropertyCopyType, i_destCabinetRestrictData, isDestLibraryTherefore);
                }
                else if (CDtBrowserCheckUtility.IsChoiceProperty(i_destItemProperty))
                {
                    // A choice property that is neither Text nor Note is converted as plain text.
                    value = CDtPropertyValueConverter.ConvertToText(i_sourceItemProperty, i_destItemProperty, i_isExtensionPropertyCopyType, i_destCabinetRestrictData);
                }
                else
                {
                    value = CDtPropertyValueConverter.ConvertToNonSupport();
                }
            }
            else if (typeof(double).Equals(i_destType))
            {
                // The double, Int32 and bool converters see only the source property and the copy
                // type. Decimal also gets the destination, and DateTime gets the destination's
                // date-only flag.
                value = CDtPropertyValueConverter.ConvertToDouble(i_sourceItemProperty, i_isExtensionPropertyCopyType);
            }
            else if (typeof(Int32).Equals(i_destType))
            {
                value = CDtPropertyValueConverter.ConvertToInt32(i_sourceItemProperty, i_isExtensionPropertyCopyType);
            }
            else if (typeof(decimal).Equals(i_destType))
            {
                value = CDtPropertyValueConverter.ConvertToDecimal(i_sourceItemProperty, i_destItemProperty, i_isExtensionPropertyCopyType);
            }
            else if (typeof(DateTime).Equals(i_destType))
            {
                value = CDtPropertyValueConverter.ConvertToDateTime(i_sourceItemProperty, i_destItemProperty.DateOnly, i_isExtensionPropertyCopyType);
            }
            else if (typeof(bool).Equals(i_destType))
            {
                value = CDtPropertyValueConverter.ConvertToBoolean(i_sourceItemProperty, i_isExtensionPropertyCopyType);
            }
            else if (typeof(System.Drawing.Color).Equals(i_destType))
            {
                // Colour conversion takes the source alone, and the copy type is not passed.
                value = CDtPropertyValueConverter.ConvertToColor(i_sourceItemProperty);
            }
            else if (typeof(CDtItemExtensionProperty).Equals(i_destType))
            {
                // Extension-typed destinations use the same choice of converter as the null-source
                // branch of GetUpdateItemProperty.
                CDtItemExtensionProperty destExtensionProperty = i_destItemProperty.Value as CDtItemExtensionProperty;
                if (destExtensionProperty != null)
                {
                    DtExtensionPropertyType propertyType = destExtensionProperty.PropertyType;
                    if (DtExtensionPropertyType.CCabDecimal.Equals(propertyType))
                    {
                        value = CDtPropertyValueConverter.ConvertToExtensionDecimal(i_sourceItemProperty, i_destItemProperty);
                    }
                    else if (DtExtensionPropertyType.CCabChoice.Equals(propertyType))
                    {
                        value = CDtPropertyValueConverter.ConvertToExtensionChoice(i_sourceItemProperty, i_destItemProperty, i_isExtensionPropertyCopyType, i_destCabinetRestrictData);
                    }
                    else
                    {
                        value = CDtPropertyValueConverter.ConvertToNonSupport();
                    }
                }
                else
                {
                    value = CDtPropertyValueConverter.ConvertToExtensionDecimal(null, null);
                }
            }
            else
            {
                value = CDtPropertyValueConverter.ConvertToNonSupport();
            }

            return value;
        }

        /// <summary>
        /// 拡張プロパティを格納先キャビネット毎に取捨選択する。
        /// </summary>
        /// <param name="i_extensionProperties">キャビネットの拡張プロパティ</param>
        /// <param name="i_isConvertLib">ライブラリとして設定を行っているかどうか</param>
        [CLSCompliant(false)]
        public static void RemoveNonTargetProperties(IList<CDtItemProperty> i_extensionProperties, bool i_isConvertLib)
        {
            if (i_extensionProperties == null)
            {
                i_extensionProperties = CDtBrowserUtility.ValidateArgument<IList<CDtItemProperty>>(i_extensionProperties, "i_extensionProperties");
            }

            CDtItemProperty targetItem = null;
            // The search stops at the first property that is either the annotation flag, or the
            // folder colour when not converting to a library. At most one property is removed per
            // call: whichever of these comes first.
            foreach (CDtItemProperty item in i_extensionProperties)
            {
                if ("Selnevel.elroVo.HasAnnotation".Equals(item.Item) ||
                    ("Selnevel.elroVo.FolderColor".Equals(item.Item) && !i_isConvertLib))
                {
                    targetItem = item;
                    break;
                }
            }

            if (targetItem != null)
            {
                // Removal happens after the loop, since removing from the list during the foreach
                // would break the enumeration.
                i_extensionProperties.Remove(targetItem);
            }
        }

        /// <summary>
        /// 同名拡張プロパティをもつ格納先キャビネットプロパティ情報を取得する。
        /// </summary>
        /// <param name="i_sourceCabinetItemProperty">コピー対象キャビネット情報</param>
        /// <param name="i_destCabinetExtensionProperties">格納先キャビネットのカテゴリー拡張プロパティ</param>
        /// <returns>同名拡張プロパティ情報プロパティ情報</returns>
        [CLSCompliant(false)]
        public static CDtItemProperty GetSameDisplayNameExtensionProperty(CDtItemProperty i_sourceCabinetItemProperty, IList<CDtItemProperty> i_destCabinetExtensionProperties)
        {
            if (i_sourceCabinetItemProperty == null)
            {
                i_sourceCabinetItemProperty = CDtBrowserUtility.ValidateArgument<CDtItemProperty>(i_sourceCabinetItemProperty, "i_sourceCabinetItemProperty");
            }

            if (i_destCabinetExtensionProperties == null)
            {
                i_destCabinetExtensionProperties = CDtBrowserUtility.ValidateArgument<IList<CDtItemProperty>>(i_destCabinetExtensionProperties, "i_destCabinetExtensionProperties");
            }

            CDtItemProperty properties = null;
            // The memo, memo colour and page count properties are matched by Item name alone,
            // without regard to case, and the first match wins.
            if ("Selnevel.elroVo.HasMemo".Equals(i_sourceCabinetItemProperty.Item) ||
                "Selnevel.elroVo.Memo".Equals(i_sourceCabinetItemProperty.Item) ||
                "Selnevel.elroVo.MemoColor".Equals(i_sourceCabinetItemProperty.Item) ||
                "Selnevel.elroVo.TotalPages".Equals(i_sourceCabinetItemProperty.Item))
            {
                string propertyItem = i_sourceCabinetItemProperty.Item;

                foreach (CDtItemProperty destCategoryProperty in i_destCabinetExtensionProperties)
                {
                    string comparePropertyItem = destCategoryProperty.Item;

                    if (propertyItem.Equals(comparePropertyItem, StringComparison.OrdinalIgnoreCase))
                    {
                        properties = destCategoryProperty;
                        break;
                    }
                }
            }
            else if (!"Selnevel.elroVo.HasAnnotation".Equals(i_sourceCabinetItemProperty.Item))
            {
                // Any other property except the annotation flag is matched by display name. The
                // annotation flag always yields null.
                string propertyDisplayName = i_sourceCabinetItemProperty.DisplayName;
                string propertyItem = i_sourceCabinetItemProperty.Item;
                // isBreak stays true until the first display-name match is recorded, and that
                // match serves as the fallback result.
                bool isBreak = true;

                foreach (CDtItemProperty destCategoryProperty in i_destCabinetExtensionProperties)
                {
                    string compareDisplayName = destCategoryProperty.DisplayName;
                    string compareItemName = destCategoryProperty.Item;

                    if (propertyDisplayName.Equals(compareDisplayName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (isBreak)
                        {
                            isBreak = false;
                            properties = destCategoryProperty;
                        }

                        // A display-name match that also has the same Item replaces the fallback
                        // and ends the search. Example: source "Owner"/"X.Owner" with destination
                        // entries "Owner"/"Y.Owner" and then "owner"/"X.Owner" returns the second
                        // entry.
                        if (propertyItem.Equals(compareItemName, StringComparison.OrdinalIgnoreCase))
                        {
                            properties = destCategoryProperty;
                            break;
                        }
                    }
                }
            }

            // Null is returned when nothing matches.
            return properties;
        }
    }
}
