/*
 * Static checks used before pasting, moving or dragging cabinet items.
 * CheckSameExtensionProperties and CheckConvertLibSameExtensionProperties filter the source and
 * destination extension properties by owner flags. They then try to pair every source property
 * with its own destination property. When that strict pairing fails and the copy-type flag is set,
 * copyTargetExtensionProperties pairs them again more loosely. Results go into the caller's
 * dictionary and list rather than a return value. checkValueLossExtensionProperties runs
 * CheckValueLossExtensionProperty over those pairs to collect destination properties whose values
 * could be lost, judged by format, text type, date-only flag, lengths and decimal counts.
 * CheckSubItem, EqualDragDropItem and EqualCabinetId compare addresses and root paths to decide
 * whether a drop stays in the same cabinet, lands on the dragged item's own parent, or lands on
 * the item itself.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Common.SystemSettings;



namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// フォルダ（キャビネット）の貼付け／移動処理のチェックを行うクラス。
    /// </summary>
    public static class CDtCopyMoveCheckCommon
    {
        #region 方法
        /// <summary>
        /// 貼付け元と貼付け先のキャビネットに同じ拡張属性が存在するかをチェックを行う。
        /// </summary>
        [CLSCompliant(false)]
        public static bool CheckSameExtensionProperties(DtPropertyOwner i_propertyOwner, 
                                                                            IList<CDtItemProperty> i_pasteSourceCabinetExtensionProperties, 
                                                                            IList<CDtItemProperty> i_pasteDestCabinetExtensionProperties, 
                                                                            Dictionary<CDtItemProperty, CDtItemProperty> o_copyTargetExtensionProperties,
                                                                            IList<CDtItemProperty> o_nonCopyTargetDestCabinetExtensionProperties,
                                                                            bool i_isExtensionPropertyCopyType)
        {
            // Each null argument is passed with its name to CDtBrowserUtility.ValidateArgument,
            // and the result replaces the argument. Non-null arguments never reach that call.
            if (i_pasteSourceCabinetExtensionProperties == null) {
                i_pasteSourceCabinetExtensionProperties = CDtBrowserUtility.ValidateArgument<IList<CDtItemProperty>>(i_pasteSourceCabinetExtensionProperties, "i_pasteSourceCabinetExtensionProperties");
            }
            if (i_pasteDestCabinetExtensionProperties == null) {
                i_pasteDestCabinetExtensionProperties = CDtBrowserUtility.ValidateArgument<IList<CDtItemProperty>>(i_pasteDestCabinetExtensionProperties, "i_pasteDestCabinetExtensionProperties");
            }
            if (o_copyTargetExtensionProperties == null) {
                o_copyTargetExtensionProperties = CDtBrowserUtility.ValidateArgument<Dictionary<CDtItemProperty, CDtItemProperty>>(o_copyTargetExtensionProperties, "o_copyTargetExtensionProperties");
            }
            if (o_nonCopyTargetDestCabinetExtensionProperties == null) {
                o_nonCopyTargetDestCabinetExtensionProperties = CDtBrowserUtility.ValidateArgument<IList<CDtItemProperty>>(o_nonCopyTargetDestCabinetExtensionProperties, "o_nonCopyTargetDestCabinetExtensionProperties");
            }

            // Starts as true, so two empty filtered lists (0 == 0) report a match with no pairs
            // added.
            bool isSameExtensionProperties = true;
            IList<CDtItemProperty> sourceCabinetExtensionProperties = new List<CDtItemProperty>();
            {
                // Both sides are filtered by the same owner flags and the IsSystemEditable test in
                // getCabinetExtensionProperties, so only comparable properties are counted.
                sourceCabinetExtensionProperties = getCabinetExtensionProperties(i_propertyOwner, i_pasteSourceCabinetExtensionProperties);
            }
            IList<CDtItemProperty> destCabinetExtensionProperties = new List<CDtItemProperty>();
            {
                destCabinetExtensionProperties = getCabinetExtensionProperties(i_propertyOwner, i_pasteDestCabinetExtensionProperties);
                
            }
            // Working copy, so matched destinations can be removed while
            // destCabinetExtensionProperties stays whole. copyTargetExtensionProperties later
            // rebuilds its own list from that whole list.
            IList<CDtItemProperty> tempDestCabinetExtensionProperties = new List<CDtItemProperty>(destCabinetExtensionProperties);
            // The strict match is one-to-one, so differing counts fail at once. For example, 3
            // source and 4 destination properties go straight to the else branch and leave the
            // dictionary untouched.
            if (sourceCabinetExtensionProperties.Count == tempDestCabinetExtensionProperties.Count) {
                foreach (CDtItemProperty sourceCabinetItemProperty in sourceCabinetExtensionProperties) {
                    // Matches on name, format, text type and editability. getSameExtensionProperty
                    // prefers a candidate with the same Owner.
                    CDtItemProperty destCabinetItemProperty = getSameExtensionProperty(sourceCabinetItemProperty, tempDestCabinetExtensionProperties);
                    if (destCabinetItemProperty == null) {
                        isSameExtensionProperties = false;
                        tempDestCabinetExtensionProperties = null;
                        // Drops the pairs added before the failure, so the looser pairing in
                        // copyTargetExtensionProperties starts from an empty dictionary. Any
                        // entries the caller had already put in are cleared as well.
                        o_copyTargetExtensionProperties.Clear();
                        break;
                    }
                    // Removing the matched destination stops a second source property from pairing
                    // with it. Without this, duplicate display names could map two sources to one
                    // destination.
                    tempDestCabinetExtensionProperties.Remove(destCabinetItemProperty);
                    o_copyTargetExtensionProperties.Add(sourceCabinetItemProperty, destCabinetItemProperty);
                }
            }
            else {
                isSameExtensionProperties = false;
                tempDestCabinetExtensionProperties = null;
            }

            // Looser fallback pairing; it passes false as i_isConvertLib. It does nothing when the
            // strict match succeeded or when i_isExtensionPropertyCopyType is false.
            tempDestCabinetExtensionProperties = copyTargetExtensionProperties(o_copyTargetExtensionProperties,
                                                     o_nonCopyTargetDestCabinetExtensionProperties,
                                                     i_isExtensionPropertyCopyType,
                                                     isSameExtensionProperties,
                                                     sourceCabinetExtensionProperties,
                                                     destCabinetExtensionProperties,
                                                     tempDestCabinetExtensionProperties,
                                                     false);

            // Returns only the strict result. When it is false and the copy-type flag is set, the
            // output dictionary and list may still have been filled by the fallback.
            return isSameExtensionProperties;
        }

        /// <summary>
        /// キャビネット配下のアイテムの拡張属性情報を取得します。
        /// </summary>
        private static IList<CDtItemProperty> getCabinetExtensionProperties(DtPropertyOwner i_propertyOwner, IList<CDtItemProperty> i_pasteCabinetExtensionProperties)
        {
            // Builds a new list, so later removals by CDtCopyMoveCommon.RemoveNonTargetProperties
            // touch this filtered list and not the caller's input.
            IList<CDtItemProperty> extensionProperties = new List<CDtItemProperty>();
            foreach (CDtItemProperty i_pasteCabinetExtensionProperty in i_pasteCabinetExtensionProperties) {
                // Keeps a property only if its Owner contains every bit of i_propertyOwner and it
                // is system-editable. With owner 0b01: a property owner of 0b11 gives 0b01 and is
                // kept, while 0b10 gives 0 and is dropped. An i_propertyOwner of zero lets every
                // owner pass the flag test.
                if ((i_propertyOwner & i_pasteCabinetExtensionProperty.Owner) == i_propertyOwner && i_pasteCabinetExtensionProperty.IsSystemEditable) {
                    extensionProperties.Add(i_pasteCabinetExtensionProperty);
                }
            }
            return extensionProperties;
        }

        /// <summary>
        /// 指定属性情報と同一の拡張属性情報をキャビネット配下から取得します。
        /// </summary>
        /// <param name="i_sourceCabinetItemProperty">検索条件の属性情報</param>
        /// <param name="i_destCabinetExtensionProperties">キャビネット配下の属性一覧</param>
        /// <returns>キャビネットに存在する同一の属性情報</returns>
        private static CDtItemProperty getSameExtensionProperty(CDtItemProperty i_sourceCabinetItemProperty, IList<CDtItemProperty> i_destCabinetExtensionProperties)
        {
            // Stays null when no destination matches. The caller treats null as a failed strict
            // match.
            CDtItemProperty sameCabinetItemProperty = null;

            // DisplayName of the source must be non-null, because Equals is called on it directly.
            string sourceDisplayName = i_sourceCabinetItemProperty.DisplayName;
            Type sourceFormat = i_sourceCabinetItemProperty.Format;
            DtTextType sourceTextType = i_sourceCabinetItemProperty.TextType;
            bool sourceIsSystemEditable = i_sourceCabinetItemProperty.IsSystemEditable;
            DtPropertyOwner sourceOwner = i_sourceCabinetItemProperty.Owner;

            foreach (CDtItemProperty destCabinetItemProperty in i_destCabinetExtensionProperties) {
                string destDisplayName = destCabinetItemProperty.DisplayName;
                Type destFormat = destCabinetItemProperty.Format;
                DtTextType destTextType = destCabinetItemProperty.TextType;
                bool destIsSystemEditable = destCabinetItemProperty.IsSystemEditable;
                DtPropertyOwner destOwner = destCabinetItemProperty.Owner;
                // Display names are compared case-insensitively; format, text type and
                // IsSystemEditable must be equal exactly.
                if (sourceDisplayName.Equals(destDisplayName, StringComparison.OrdinalIgnoreCase)
                    && sourceFormat.Equals(destFormat)
                    && sourceTextType.Equals(destTextType)
                    && sourceIsSystemEditable.Equals(destIsSystemEditable)) {
                    // Each match overwrites the candidate, so without an Owner match the last
                    // matching destination in the list is returned.
                    sameCabinetItemProperty = destCabinetItemProperty;
                    // A match with the same Owner ends the search at once. For example, with
                    // destinations [A(owner X), A(owner Y)], a source A with owner X gets the
                    // first, and a source A with owner Z gets the second.
                    if (sourceOwner.Equals(destOwner)) {
                        break;
                    }
                }
            }
            return sameCabinetItemProperty;
        }

        /// <summary>
        /// ドラッグアイテムがドロップ対象の直下に格納されているかを判定します。
        /// </summary>
        public static bool CheckSubItem(CDtTreeItemViewModel i_dropTargetDirectoryItem, CDtClipboardData i_clipboardData)
        {
            // Null arguments are handed to ValidateArgument in the same way as in
            // CheckSameExtensionProperties.
            if (i_dropTargetDirectoryItem == null) {
                i_dropTargetDirectoryItem = CDtBrowserUtility.ValidateArgument<CDtTreeItemViewModel>(i_dropTargetDirectoryItem, "i_dropTargetDirectoryItem");
            }
            if (i_clipboardData == null) {
                i_clipboardData = CDtBrowserUtility.ValidateArgument<CDtClipboardData>(i_clipboardData, "i_clipboardData");
            }

            bool isSubItem = false;
            // Items from a different cabinet are never counted as direct children, whatever their
            // paths.
            if (!EqualCabinetId(i_dropTargetDirectoryItem, i_clipboardData)) {
                return isSubItem;
            }

            // The drop target's address goes through ConcatSeparator before splitting. Because
            // empty segments are removed, a trailing separator does not change the segment count.
            string dropTargetAddress = i_dropTargetDirectoryItem.ViewItem.Address;
            dropTargetAddress = CDtBrowserPathUtility.ConcatSeparator(dropTargetAddress);

            string[] separator = new string[] { "/" };
            // RemoveEmptyEntries means leading, trailing or doubled "/" do not produce empty
            // segments, so "/a/b/" and "a/b" both give [a, b].
            string[] dropTargetAddresses = dropTargetAddress.Split(separator, StringSplitOptions.RemoveEmptyEntries);

            foreach (CDtCopyItemData item in i_clipboardData.CopyItemDataList) {
                string[] dragItemAddresses = item.FilePath.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                // Only items exactly one segment deeper than the drop target can be direct
                // children. With target [a, b], the item "/a/b/c" (3 segments) is checked, while
                // "/a/b/c/d" (4 segments) is skipped.
                if (dropTargetAddresses.Length + 1 == dragItemAddresses.Length) {

                    bool isSameDir = true;
                    // Every target segment must equal the item's segment at the same position,
                    // ignoring case. For example, "/A/b/c" is under "/a/b", but "/a/x/c" is not.
                    for (int i = 0; i < dropTargetAddresses.Length; i++) {
                        if (!dropTargetAddresses[i].Equals(dragItemAddresses[i], StringComparison.OrdinalIgnoreCase)) {
                            isSameDir = false;
                            break;
                        }
                    }
                    if (isSameDir) {
                        isSubItem = true;
                        // A single direct child is enough to return true. An empty
                        // CopyItemDataList returns false.
                        break;
                    }
                }
            }
            return isSubItem;
        }

        /// <summary>
        /// 同じ環境で、ドラッグ対象のアイテムがドラッグ＆ドロップされた時。、ドロップ対象と、ドラッグアイテムの格納先と同一の場所かを判定します。
        /// </summary>
        public static bool EqualDragDropItem(string i_dropTargetRootAddress, IDtViewItemInfo i_dropTargetViewItemInfo, CDtClipboardData i_clipboardData)
        {
            // Null arguments are handed to ValidateArgument in the same way as in the other public
            // checks.
            if (i_dropTargetRootAddress == null) {
                i_dropTargetRootAddress = CDtBrowserUtility.ValidateArgument<string>(i_dropTargetRootAddress, "i_dropTargetRootAddress");
            }
            if (i_dropTargetViewItemInfo == null) {
                i_dropTargetViewItemInfo = CDtBrowserUtility.ValidateArgument<IDtViewItemInfo>(i_dropTargetViewItemInfo, "i_dropTargetViewItemInfo");
            }
            if (i_clipboardData == null) {
                i_clipboardData = CDtBrowserUtility.ValidateArgument<CDtClipboardData>(i_clipboardData, "i_clipboardData");
            }

            // The clipboard's root folder and root node path must locate the same root as the drop
            // target, ignoring case. Otherwise the item cannot be the drop target itself.
            if (!CDtBrowserPathUtility.EqualsLocation(i_clipboardData.RootFolderPath, i_clipboardData.RootNodePath, i_dropTargetRootAddress, StringComparison.OrdinalIgnoreCase)) {
                return false;
            }

            return equalDragDropItem(i_dropTargetViewItemInfo, i_clipboardData);
        }

        /// <summary>
        /// ドロップ対象とクリップボードデータが同じキャビネットのものかを判定します。
        /// </summary>
        /// <param name="i_dropTargetDirectoryItem">ドロップ対象</param>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        /// <returns>true：同じキャビネット</returns>
        public static bool EqualCabinetId(CDtTreeItemViewModel i_dropTargetDirectoryItem, CDtClipboardData i_clipboardData)
        {
            // Unlike the other public checks, null input here simply returns false and does not go
            // through ValidateArgument.
            if (i_dropTargetDirectoryItem == null || i_dropTargetDirectoryItem.RootNode == null || i_clipboardData == null) {
                return false;
            }

            bool isSameCabinet = false;
            // Stays empty when there is no logical root node. That empty value decides whether the
            // prefix fallback below is tried.
            string logicalRootAddress = string.Empty;
            if (i_dropTargetDirectoryItem.LogicalRootNode != null) {
                logicalRootAddress = i_dropTargetDirectoryItem.LogicalRootNode.ViewItem.Address;
            }
            string rootAddress = i_dropTargetDirectoryItem.RootNode.ViewItem.Address;
            string rootNodePath = i_clipboardData.RootNodePath;
            string rootFolderPath = i_clipboardData.RootFolderPath;
            // First way to match: the physical root must match the clipboard's root folder and
            // node path, and the logical root must match the root folder path. Both comparisons
            // ignore case.
            if (CDtBrowserPathUtility.EqualsLocation(rootFolderPath, rootNodePath, rootAddress, StringComparison.OrdinalIgnoreCase)
                && CDtBrowserPathUtility.EqualsLocation(rootFolderPath, rootFolderPath, logicalRootAddress, StringComparison.OrdinalIgnoreCase)) {
                isSameCabinet = true;
            }
            else if (string.IsNullOrEmpty(logicalRootAddress)) {
                string dropTargetAddress = i_dropTargetDirectoryItem.ViewItem.Address;
                rootFolderPath = CDtBrowserPathUtility.ConcatSeparator(rootFolderPath);
                // Case-insensitive prefix test on the raw address string, so any address that
                // begins with that joined path is treated as being in the same cabinet.
                if (dropTargetAddress.StartsWith(rootFolderPath, StringComparison.OrdinalIgnoreCase)) {
                    isSameCabinet = true;
                }
            }
            return isSameCabinet;
        }

        /// <summary>
        /// ドロップ対象と、ドラッグアイテムの格納先オブジェクトが同じ場所なのかを判定する
        /// </summary>
        /// <param name="i_dropTargetViewItemInfo">ドロップ対象の情報</param>
        /// <param name="i_clipboardData">クリップボードデータ</param>
        private static bool equalDragDropItem(IDtViewItemInfo i_dropTargetViewItemInfo, CDtClipboardData i_clipboardData)
        {
            //ドラッグしたアイテムと同じ場所にドロップされているかのチェック
            foreach (CDtCopyItemData copyItemData in i_clipboardData.CopyItemDataList) {
                // A path match alone is not enough. The dragged item must also be a Library or
                // Folder of the same type as the drop target, so a file whose path matches never
                // returns true.
                if (i_dropTargetViewItemInfo.EqualsLocation(copyItemData.FilePath, StringComparison.OrdinalIgnoreCase)) {
                    // パスが同じ場合には、ファイルタイプも同じかをチェック
                    if (copyItemData.FileType.Equals(DtFileType.Library) ||
                        copyItemData.FileType.Equals(DtFileType.Folder)) {

                        //パスが同じで、かつドロップ対象のタイプがフォルダかキャビネットならdrag item同様と判定する
                        if (copyItemData.FileType.Equals(i_dropTargetViewItemInfo.ViewItemType)) {
                            // Returns on the first qualifying item. Otherwise false, including
                            // when CopyItemDataList is empty.
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// ドロップ対象（およびドラッグ＆ドロップ処理対象アイテム）の属性値（キャビネット固有）が設定済みかチェックを行います。
        /// </summary>
        /// <param name="i_itemPropertyValue">属性値</param>
        /// <returns>true：値あり</returns>
        public static bool HasItemPropertyValue(object i_itemPropertyValue)
        {
            // 属性値をチェック
            if (i_itemPropertyValue == null) {
                // A null value counts as not set.
                return false;
            }

            // 型が文字列、かつ値が空の場合
            string itemPropertyStringValue = i_itemPropertyValue as string;
            // Only the empty string counts as unset among strings. A whitespace string, a zero or
            // any other non-null object counts as a value.
            if (itemPropertyStringValue != null && string.IsNullOrEmpty(itemPropertyStringValue)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 属性情報の値が欠損してしまうかのチェックを行う。
        /// </summary>
        /// <param name="i_sourceItemProperty">比較する元の属性情報</param>
        /// <param name="i_sourceRestrictData">制限値情報</param>
        /// <param name="i_destItemProperty">比較する先の属性情報</param>
        /// <param name="i_destRestrictData">制限値情報</param>
        /// <returns>true：値欠損あり</returns>
        [CLSCompliant(false)]
        public static bool CheckValueLossExtensionProperty(CDtItemProperty i_sourceItemProperty,
                                                            CDtRestrictData i_sourceRestrictData,
                                                            CDtItemProperty i_destItemProperty,
                                                            CDtRestrictData i_destRestrictData)
        {
            // Defaults to no loss. Any combination of formats that matches none of the branches
            // below returns false.
            bool isValueLoss = false;

            if (i_sourceItemProperty == null || i_destItemProperty == null) {
                // A missing property on either side is treated as no loss rather than an error.
                return isValueLoss;
            }

            Type sourceFormat = i_sourceItemProperty.Format;
            DtTextType sourceTextType = i_sourceItemProperty.TextType;
            bool sourceDateOnly = i_sourceItemProperty.DateOnly;
            // Value is converted with "as", so it is null unless it really is a
            // CDtItemExtensionProperty. The isFromCCab... helpers then treat it as not matching.
            CDtItemExtensionProperty sourceExtensionPropertyValue = i_sourceItemProperty.Value as CDtItemExtensionProperty;

            Type destFormat = i_destItemProperty.Format;
            DtTextType destTextType = i_destItemProperty.TextType;
            bool destDateOnly = i_destItemProperty.DateOnly;
            CDtItemExtensionProperty destExtensionPropertyValue = i_destItemProperty.Value as CDtItemExtensionProperty;

            // The branches form one else-if chain keyed mainly on the destination, so only the
            // first branch that matches is applied. A single-line string destination is therefore
            // always decided here, whatever comes later in the chain.
            if (typeof(string).Equals(destFormat) && DtTextType.String.Equals(destTextType)) {
                if (typeof(string).Equals(sourceFormat) && DtTextType.String.Equals(sourceTextType)) {
                    // Single-line to single-line counts as loss only when the source's maximum
                    // length exceeds the destination's. For example, 100 to 50 is a loss, and 50
                    // to 100 is not.
                    isValueLoss = isSingleTextValueLoss(i_sourceItemProperty, i_sourceRestrictData, i_destItemProperty, i_destRestrictData);
                }
                else if (typeof(string).Equals(sourceFormat) && DtTextType.Note.Equals(sourceTextType)) {
                    // Any multi-line note source going into a single-line destination counts as
                    // loss, with no length check.
                    isValueLoss = true;
                }
                else if (CDtBrowserCheckUtility.IsChoiceProperty(i_sourceItemProperty)) {
                    // A choice source into a single-line text destination is judged by the same
                    // maximum-length comparison as text.
                    isValueLoss = isSingleTextValueLoss(i_sourceItemProperty, i_sourceRestrictData, i_destItemProperty, i_destRestrictData);
                }
            }
            else if (typeof(DateTime).Equals(destFormat) && destDateOnly) {
                // A date-only destination is judged by isDateTimeValueLoss. The later numeric
                // branches never see it.
                isValueLoss = isDateTimeValueLoss(i_sourceItemProperty, sourceFormat, sourceTextType, sourceDateOnly);
            }
            else if (CDtBrowserCheckUtility.IsChoiceProperty(i_destItemProperty)) {
                // For a choice destination only a note source is flagged. Other sources are left
                // to the later pruning step, as the existing comment explains.
                if (typeof(string).Equals(sourceFormat) && DtTextType.Note.Equals(sourceTextType)) {
                    isValueLoss = true;
                }
                //選択肢Id情報になるため参照先により値欠損が異なる、よって値の欠損判定はここで行わず刈り戻し時にチェックを行う
            }
            else if (isFromCCabDecimalToCCabDecimal(sourceFormat, sourceExtensionPropertyValue, destFormat, destExtensionPropertyValue)) {
                //小数属性→小数属性は桁数と小数桁数が同じ場合は値欠損としない
                if (!i_sourceItemProperty.MaxLength.Equals(i_destItemProperty.MaxLength)
                    || !i_sourceItemProperty.DecimalCount.Equals(i_destItemProperty.DecimalCount)) {
                    isValueLoss = true;
                }
            }
            else if (typeof(double).Equals(sourceFormat) && typeof(CDtItemExtensionProperty).Equals(destFormat)) {
                isValueLoss = true;
            }
            else if (isFromCCabChoiceToCCabChoice(sourceFormat, sourceExtensionPropertyValue, destFormat, destExtensionPropertyValue)) {
                isValueLoss = isSingleTextValueLoss(i_sourceItemProperty, i_sourceRestrictData, i_destItemProperty, i_destRestrictData);
            }
            else if (isFromStringToCCabChoice(sourceFormat, i_sourceItemProperty, destFormat, destExtensionPropertyValue)) {
                isValueLoss = isSingleTextValueLoss(i_sourceItemProperty, i_sourceRestrictData, i_destItemProperty, i_destRestrictData);
            }
            else if (isCCabChoicePropertyValueLoss(sourceFormat, sourceExtensionPropertyValue, destFormat, i_destItemProperty)) {
                isValueLoss = isSingleTextValueLoss(i_sourceItemProperty, i_sourceRestrictData, i_destItemProperty, i_destRestrictData);
            }
            //小数属性の整数部より小さい数値の場合
            else if (typeof(double).Equals(sourceFormat) && typeof(Int32).Equals(destFormat)) {
                //小数属性は整数部と小数部に値が存在するのでチェックは行わないで値欠損とする
                isValueLoss = true;
            }
            else if (typeof(CDtItemExtensionProperty).Equals(sourceFormat) && typeof(Int32).Equals(destFormat)) {
                //小数属性は整数部と小数部に値が存在するのでチェックは行わないで値欠損とする
                isValueLoss = true;
            }
            else if (typeof(string).Equals(destFormat) && DtTextType.Note.Equals(destTextType)) {
                if (typeof(string).Equals(sourceFormat) && DtTextType.String.Equals(sourceTextType)) {
                    int sourceMaxLength = CDtPropertyValueConverter.GetSingleTextMaxLength(i_sourceItemProperty, i_sourceRestrictData);
                    int destMaxLength = CDtPropertyValueConverter.GetNoteTextMaxLength(i_destItemProperty, i_destRestrictData);
                    if (sourceMaxLength > destMaxLength) {
                        isValueLoss = true;
                    }
                } else if (typeof(string).Equals(sourceFormat) && DtTextType.Note.Equals(sourceTextType)) {
                    int sourceMaxLength = CDtPropertyValueConverter.GetNoteTextMaxLength(i_sourceItemProperty, i_sourceRestrictData);
                    int destMaxLength = CDtPropertyValueConverter.GetNoteTextMaxLength(i_destItemProperty, i_destRestrictData);
                    if (sourceMaxLength > destMaxLength) {
                        isValueLoss = true;
                    }
                }
                else if (CDtBrowserCheckUtility.IsChoiceProperty(i_sourceItemProperty)) {
                    int sourceMaxLength = CDtPropertyValueConverter.GetSingleTextMaxLength(i_sourceItemProperty, i_sourceRestrictData);
                    int destMaxLength = CDtPropertyValueConverter.GetNoteTextMaxLength(i_destItemProperty, i_destRestrictData);
                    if (sourceMaxLength > destMaxLength) {
                        isValueLoss = true;
                    }
                }
            }
            else if (typeof(double).Equals(sourceFormat) && typeof(decimal).Equals(destFormat)) {
                if (!i_sourceItemProperty.MaxLength.Equals(i_destItemProperty.MaxLength)
                    || !i_sourceItemProperty.DecimalCount.Equals(i_destItemProperty.DecimalCount)) {
                    isValueLoss = true;
                }
            }
            else if (typeof(decimal).Equals(sourceFormat) && typeof(decimal).Equals(destFormat)) {
                if (!i_sourceItemProperty.MaxLength.Equals(i_destItemProperty.MaxLength)
                    || !i_sourceItemProperty.DecimalCount.Equals(i_destItemProperty.DecimalCount)) {
                    isValueLoss = true;
                }
            }
            //小数属性の整数部より小さい数値の場合
            else if (typeof(decimal).Equals(sourceFormat) && typeof(Int32).Equals(destFormat)) {
                //小数属性は整数部と小数部に値が存在するのでチェックは行わないで値欠損とする
                isValueLoss = true;
            }
            else if (typeof(decimal).Equals(sourceFormat) && typeof(double).Equals(destFormat)) {
                //小数属性は整数部と小数部に値が存在するのでチェックは行わないで値欠損とする
                isValueLoss = true;
            }

            return isValueLoss;
        }

        /// <summary>
        /// Inverts checkSingleTextPropertyMaxLength: true only when the source's single-text
        /// maximum length exceeds the destination's. When any argument is null that check returns
        /// true, so this returns false.
        /// </summary>
        private static bool isSingleTextValueLoss(CDtItemProperty i_sourceItemProperty,
                                                        CDtRestrictData i_sourceRestrictData,
                                                            CDtItemProperty i_destItemProperty,
                                                            CDtRestrictData i_destRestrictData)
        {
            if (!checkSingleTextPropertyMaxLength(i_sourceItemProperty, i_sourceRestrictData, i_destItemProperty, i_destRestrictData)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called only for a date-only DateTime destination. It decides loss from the source's
        /// format, text type and date-only flag alone.
        /// </summary>
        private static bool isDateTimeValueLoss(CDtItemProperty i_sourceItemProperty,
                                                            Type i_sourceFormat,
                                                            DtTextType i_sourceTextType,
                                                            bool i_sourceDateOnly)
        {
            bool isValueLoss = false;

            // A DateTime source that keeps a time part loses that part in a date-only destination.
            // A date-only DateTime source falls through every branch and reports no loss.
            if (typeof(DateTime).Equals(i_sourceFormat) && !i_sourceDateOnly) {
                isValueLoss = true;
            }
            else if (typeof(string).Equals(i_sourceFormat) && DtTextType.String.Equals(i_sourceTextType)) {
                // ・シ書誌を日付型にはできない　(→値欠損として呼び出し側へ返す)
                isValueLoss = true;
            }
            else if (typeof(string).Equals(i_sourceFormat) && DtTextType.Note.Equals(i_sourceTextType)) {
                // Note text cannot become a date either, so it is flagged like single-line text.
                isValueLoss = true;
            }
            else if (CDtBrowserCheckUtility.IsChoiceProperty(i_sourceItemProperty)) {
                // Choice values are always flagged as loss into a date. Sources that are none of
                // these, such as numbers, report no loss.
                isValueLoss = true;
            }

            return isValueLoss;
        }

        private static bool isFromCCabDecimalToCCabDecimal(Type i_sourceFormat, CDtItemExtensionProperty i_sourceExtensionProperty, Type i_destFormat, CDtItemExtensionProperty i_destExtensionProperty)
        {
            // Requires both formats to be CDtItemExtensionProperty and both converted values to be
            // non-null with PropertyType CCabDecimal.
            if (typeof(CDtItemExtensionProperty).Equals(i_sourceFormat) && typeof(CDtItemExtensionProperty).Equals(i_destFormat)) {
                //source区別
                if (i_sourceExtensionProperty != null && DtExtensionPropertyType.CCabDecimal.Equals(i_sourceExtensionProperty.PropertyType)) {
                    //dest区別
                    if (i_destExtensionProperty != null && DtExtensionPropertyType.CCabDecimal.Equals(i_destExtensionProperty.PropertyType)) {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool isFromCCabChoiceToCCabChoice(Type i_sourceFormat, CDtItemExtensionProperty i_sourceExtensionProperty, Type i_destFormat, CDtItemExtensionProperty i_destExtensionProperty)
        {
            // Same shape as isFromCCabDecimalToCCabDecimal, but both values must be CCabChoice.
            if (typeof(CDtItemExtensionProperty).Equals(i_sourceFormat) && typeof(CDtItemExtensionProperty).Equals(i_destFormat)) {
                //source区別
                if (i_sourceExtensionProperty != null && DtExtensionPropertyType.CCabChoice.Equals(i_sourceExtensionProperty.PropertyType)) {
                    //dest区別
                    if (i_destExtensionProperty != null && DtExtensionPropertyType.CCabChoice.Equals(i_destExtensionProperty.PropertyType)) {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool isFromStringToCCabChoice(Type i_sourceFormat, CDtItemProperty i_sourceItemProperty, Type i_destFormat, CDtItemExtensionProperty i_destExtensionProperty)
        {
            // Source must be a single-line string (not a note) and the destination a non-null
            // CCabChoice extension value. i_sourceItemProperty is non-null here because the caller
            // returns early on null.
            if (typeof(string).Equals(i_sourceFormat) && typeof(CDtItemExtensionProperty).Equals(i_destFormat)) {
                if (DtTextType.String.Equals(i_sourceItemProperty.TextType)) {
                    //dest区別
                    if (i_destExtensionProperty != null && DtExtensionPropertyType.CCabChoice.Equals(i_destExtensionProperty.PropertyType)) {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool isCCabChoicePropertyValueLoss(Type i_sourceFormat, CDtItemExtensionProperty i_sourceExtensionProperty, Type i_destFormat, CDtItemProperty i_destItemProperty)
        {
            // Source must be a CCabChoice extension value and the destination a single-line string
            // property.
            if (typeof(CDtItemExtensionProperty).Equals(i_sourceFormat)) {
                if (typeof(string).Equals(i_destFormat)) {
                    //source区分的書誌独自選択肢データであることを確認
                    if (i_sourceExtensionProperty != null && DtExtensionPropertyType.CCabChoice.Equals(i_sourceExtensionProperty.PropertyType)) {
                        //変換先が単一テキストなら
                        if (DtTextType.String.Equals(i_destItemProperty.TextType)) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region 方法
        /// <summary>
        /// APIの情報から同じ書誌属性が存在するかをチェックを行う。
        /// </summary>
        [CLSCompliant(false)]
        public static bool CheckConvertLibSameExtensionProperties(DtPropertyOwner i_propertyOwner,
                                                                            IList<CDtItemProperty> i_pasteSourceCabinetExtensionProperties,
                                                                            IList<CDtItemProperty> i_pasteDestCabinetExtensionProperties,
                                                                            Dictionary<CDtItemProperty, CDtItemProperty> o_copyTargetExtensionProperties,
                                                                            IList<CDtItemProperty> o_nonCopyTargetDestCabinetExtensionProperties,
                                                                            bool i_isExtensionPropertyCopyType)
        {
            // Null arguments are handed to ValidateArgument in the same way as in
            // CheckSameExtensionProperties.
            if (i_pasteSourceCabinetExtensionProperties == null) {
                i_pasteSourceCabinetExtensionProperties = CDtBrowserUtility.ValidateArgument<IList<CDtItemProperty>>(i_pasteSourceCabinetExtensionProperties, "i_pasteSourceCabinetExtensionProperties");
            }
            if (i_pasteDestCabinetExtensionProperties == null) {
                i_pasteDestCabinetExtensionProperties = CDtBrowserUtility.ValidateArgument<IList<CDtItemProperty>>(i_pasteDestCabinetExtensionProperties, "i_pasteDestCabinetExtensionProperties");
            }
            if (o_copyTargetExtensionProperties == null) {
                o_copyTargetExtensionProperties = CDtBrowserUtility.ValidateArgument<Dictionary<CDtItemProperty, CDtItemProperty>>(o_copyTargetExtensionProperties, "o_copyTargetExtensionProperties");
            }
            if (o_nonCopyTargetDestCabinetExtensionProperties == null) {
                o_nonCopyTargetDestCabinetExtensionProperties = CDtBrowserUtility.ValidateArgument<IList<CDtItemProperty>>(o_nonCopyTargetDestCabinetExtensionProperties, "o_nonCopyTargetDestCabinetExtensionProperties");
            }

            bool isSameExtensionProperties = true;
            IList<CDtItemProperty> sourceCabinetExtensionProperties = new List<CDtItemProperty>();
            {
                // Unlike CheckSameExtensionProperties, source properties are filtered by owner
                // flags only, so source properties that are not system-editable are kept and
                // counted.
                foreach (CDtItemProperty i_pasteCabinetExtensionProperty in i_pasteSourceCabinetExtensionProperties) {
                    if ((i_propertyOwner & i_pasteCabinetExtensionProperty.Owner) == i_propertyOwner) {
                        sourceCabinetExtensionProperties.Add(i_pasteCabinetExtensionProperty);
                    }
                }
            }
            IList<CDtItemProperty> destCabinetExtensionProperties = new List<CDtItemProperty>();
            {
                // Destination properties still need both the owner flags and IsSystemEditable.
                // When the source has extra non-editable properties, the counts differ and the
                // strict match fails.
                foreach (CDtItemProperty i_pasteCabinetExtensionProperty in i_pasteDestCabinetExtensionProperties) {
                    if ((i_propertyOwner & i_pasteCabinetExtensionProperty.Owner) == i_propertyOwner && i_pasteCabinetExtensionProperty.IsSystemEditable) {
                        destCabinetExtensionProperties.Add(i_pasteCabinetExtensionProperty);
                    }
                }
            }
            IList<CDtItemProperty> tempDestCabinetExtensionProperties = new List<CDtItemProperty>(destCabinetExtensionProperties);
            if (sourceCabinetExtensionProperties.Count == tempDestCabinetExtensionProperties.Count) {
                foreach (CDtItemProperty sourceCabinetItemProperty in sourceCabinetExtensionProperties) {
                    // Matching here ignores IsSystemEditable. It compares display name (ignoring
                    // case), format and text type, and prefers a candidate with the same Owner.
                    CDtItemProperty destCabinetItemProperty = getConvertLibSameExtensionProperty(sourceCabinetItemProperty, tempDestCabinetExtensionProperties);
                    if (destCabinetItemProperty == null) {
                        isSameExtensionProperties = false;
                        tempDestCabinetExtensionProperties = null;
                        // Clears partial pairs before the fallback, as in
                        // CheckSameExtensionProperties.
                        o_copyTargetExtensionProperties.Clear();
                        break;
                    }
                    tempDestCabinetExtensionProperties.Remove(destCabinetItemProperty);
                    o_copyTargetExtensionProperties.Add(sourceCabinetItemProperty, destCabinetItemProperty);
                }
            }
            else {
                isSameExtensionProperties = false;
                tempDestCabinetExtensionProperties = null;
            }

            // Same fallback as CheckSameExtensionProperties, but i_isConvertLib is true, which
            // changes how RemoveNonTargetProperties filters the lists.
            tempDestCabinetExtensionProperties = copyTargetExtensionProperties(o_copyTargetExtensionProperties,
                                                     o_nonCopyTargetDestCabinetExtensionProperties,
                                                     i_isExtensionPropertyCopyType,
                                                     isSameExtensionProperties,
                                                     sourceCabinetExtensionProperties,
                                                     destCabinetExtensionProperties,
                                                     tempDestCabinetExtensionProperties,
                                                     true);
            return isSameExtensionProperties;
        }

        /// <summary>
        /// キャビネット型からキャビネット型へ刈り込まれる拡張属性情報を取得します。
        /// </summary>
        private static IList<CDtItemProperty> copyTargetExtensionProperties(Dictionary<CDtItemProperty, CDtItemProperty> o_copyTargetExtensionProperties,
                                                                IList<CDtItemProperty> o_nonCopyTargetDestCabinetExtensionProperties,
                                                                bool i_isExtensionPropertyCopyType,
                                                                bool i_isSameExtensionProperties,
                                                                IList<CDtItemProperty> i_sourceCabinetExtensionProperties,
                                                                IList<CDtItemProperty> i_destCabinetExtensionProperties,
                                                                IList<CDtItemProperty> i_tempDestCabinetExtensionProperties,
                                                                bool i_isConvertLib)
        {
            // Runs only when the strict match failed and the copy-type flag is set; the
            // non-short-circuit & gives the same result as && on two bools. Otherwise the output
            // collections keep whatever the strict pass left.
            if (!i_isSameExtensionProperties & i_isExtensionPropertyCopyType) {
                // Rebuilds the working list from the full filtered destination list, because the
                // strict pass may have set it to null or removed entries from it.
                i_tempDestCabinetExtensionProperties = new List<CDtItemProperty>(i_destCabinetExtensionProperties);

                // 対象外の属性情報の書誌属性名が重複していると正常に項目の重複削除が行えないため事前チェックの段階で削除しておき
                // 刈込情報としてチェック段階では同名属性名は比較できないものとして扱う
                CDtCopyMoveCommon.RemoveNonTargetProperties(i_sourceCabinetExtensionProperties, i_isConvertLib);
                // Both lists handed in here are local filtered copies made by the caller, so these
                // removals never change the caller's input lists.
                CDtCopyMoveCommon.RemoveNonTargetProperties(i_tempDestCabinetExtensionProperties, i_isConvertLib);

                foreach (CDtItemProperty sourceCabinetItemProperty in i_sourceCabinetExtensionProperties) {
                    // Loose pairing via GetSameDisplayNameExtensionProperty. A paired destination
                    // is removed so it cannot be paired twice.
                    CDtItemProperty destCabinetItemProperty = CDtCopyMoveCommon.GetSameDisplayNameExtensionProperty(sourceCabinetItemProperty, i_tempDestCabinetExtensionProperties);
                    if (destCabinetItemProperty != null) {
                        i_tempDestCabinetExtensionProperties.Remove(destCabinetItemProperty);
                        //コピー対象
                        o_copyTargetExtensionProperties.Add(sourceCabinetItemProperty, destCabinetItemProperty);
                    }
                }
                // Destinations left without a source partner are reported as not copied. For
                // example, source [A, B, C] against destination [A, B, D], with A and B paired,
                // leaves D in the output list. C is recorded nowhere.
                foreach (CDtItemProperty destCabinetItemProperty in i_tempDestCabinetExtensionProperties) {
                    o_nonCopyTargetDestCabinetExtensionProperties.Add(destCabinetItemProperty);
                }
            }
            // Returns the working list as it stands after this step. When the fallback was
            // skipped, the list comes back as it was passed in.
            return i_tempDestCabinetExtensionProperties;
        }

        /// <summary>
        /// 書誌属性挿入部品用に同一属性情報の場合を取得
        /// </summary>
        private static CDtItemProperty getConvertLibSameExtensionProperty(CDtItemProperty i_sourceCabinetItemProperty, IList<CDtItemProperty> i_destCabinetExtensionProperties)
        {
            // Stays null when nothing matches, which fails the strict pass in
            // CheckConvertLibSameExtensionProperties.
            CDtItemProperty sameCabinetItemProperty = null;
            string sourceDisplayName = i_sourceCabinetItemProperty.DisplayName;
            Type sourceFormat = i_sourceCabinetItemProperty.Format;
            DtTextType sourceTextType = i_sourceCabinetItemProperty.TextType;
            DtPropertyOwner sourceOwner = i_sourceCabinetItemProperty.Owner;

            foreach (CDtItemProperty destCabinetItemProperty in i_destCabinetExtensionProperties) {
                string destDisplayName = destCabinetItemProperty.DisplayName;
                Type destFormat = destCabinetItemProperty.Format;
                DtTextType destTextType = destCabinetItemProperty.TextType;
                DtPropertyOwner destOwner = destCabinetItemProperty.Owner;
                // As in getSameExtensionProperty, but IsSystemEditable is not compared.
                if (sourceDisplayName.Equals(destDisplayName, StringComparison.OrdinalIgnoreCase) && sourceFormat.Equals(destFormat) && sourceTextType.Equals(destTextType)) {
                    // Without an Owner match the last matching candidate wins; a match with the
                    // same Owner stops the search.
                    sameCabinetItemProperty = destCabinetItemProperty;
                    if (sourceOwner.Equals(destOwner)) {
                        break;
                    }
                }
            }

            return sameCabinetItemProperty;
        }

        /// <summary>
        /// キャビネットからドキュメントへコピーされる属性情報の値載りチェックを行う
        /// </summary>
        /// <param name="i_copyTargetExtensionProperties">事前チェック段階で、=判定できた属性情報</param>
        /// <param name="i_sourceRestrictData">比較の元となる制限値情報</param>
        /// <param name="i_destRestrictData">比較の先となる制限値情報</param>
        /// <param name="o_valueLossExtensionProperties">値欠損してしまう属性情報一覧</param>
        internal static void checkValueLossExtensionProperties(Dictionary<CDtItemProperty, CDtItemProperty> i_copyTargetExtensionProperties,
                                                                                CDtRestrictData i_sourceRestrictData,
                                                                                CDtRestrictData i_destRestrictData,
                                                                                IList<CDtItemProperty> o_valueLossExtensionProperties)
        {
            // Any null argument makes this return silently, leaving the output list unchanged.
            if (i_copyTargetExtensionProperties == null || i_sourceRestrictData == null || i_destRestrictData == null || o_valueLossExtensionProperties == null) {
                return;
            }

            foreach (CDtItemProperty sourceCabinetItemProperty in i_copyTargetExtensionProperties.Keys) {
                // Each pair produced by the pairing step is judged with
                // CheckValueLossExtensionProperty using the two restriction sets.
                CDtItemProperty destCabinetItemProperty = i_copyTargetExtensionProperties[sourceCabinetItemProperty];
                if (CDtCopyMoveCheckCommon.CheckValueLossExtensionProperty(sourceCabinetItemProperty,
                                                                        i_sourceRestrictData,
                                                                        destCabinetItemProperty,
                                                                        i_destRestrictData)) {
                    // The destination side is recorded, so callers learn which target properties
                    // would lose values.
                    o_valueLossExtensionProperties.Add(destCabinetItemProperty);
                }
            }
        }

        /// <summary>
        /// シー単一テキスト属性の文字数チェックを行う。
        /// </summary>
        /// <returns>false：元の最大文字数が先を超える</returns>
        private static bool checkSingleTextPropertyMaxLength(CDtItemProperty i_sourceItemProperty, CDtRestrictData i_sourceRestrictData, CDtItemProperty i_destItemProperty, CDtRestrictData i_destRestrictData)
        {
            // When any argument is null the lengths are not compared and the method returns true,
            // meaning the value is treated as fitting.
            if (i_sourceItemProperty != null && i_sourceRestrictData != null && i_destItemProperty != null && i_destRestrictData != null) {
                int sourceMaxLength = CDtPropertyValueConverter.GetSingleTextMaxLength(i_sourceItemProperty, i_sourceRestrictData);
                int destMaxLength = CDtPropertyValueConverter.GetSingleTextMaxLength(i_destItemProperty, i_destRestrictData);

                // Only a strictly larger source limit fails. For example, 100 to 50 returns false,
                // while 50 to 50 returns true.
                if (sourceMaxLength > destMaxLength) {
                    return false;
                }
            }
            return true;
        }
        #endregion


    }
}
