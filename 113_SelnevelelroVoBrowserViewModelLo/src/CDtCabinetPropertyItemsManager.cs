/*
 * Builds the data shown in a property pane for one or more items selected in a browser tree whose
 * root is a cabinet: file wrappers, folder wrappers, cabinets and sites. The base class receives
 * the name of an XML definition file and exposes m_propertyPaneDisplayDataDictionary, from which
 * setUniqueData picks the keys for the library, folder and file display definitions once, at
 * construction. For a single item, CreatePropertyPaneData calls one of the create*PropertyPaneData
 * builders, chosen by the item's runtime type. For several items, the first one is built the same
 * way and each later item is folded in by a composePropertyPaneDataItem overload that clears pane
 * values differing from that item's, so the pane ends up holding the values the selection shares.
 * A disconnected root, an unsupported item, a mixed selection or a failed merge each yield an
 * empty CDtPropertyPaneData, and SortFilePropertyList reorders file properties by the file
 * definition.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic {
    public class CDtCabinetPropertyItemsManager : @CDtPropertyItemsManagerBase {
        /// <summary>
        /// Key for the display definition used for cabinets and sites that carry LibraryData.
        /// setUniqueData replaces this placeholder with the dictionary key whose DisplayItemType is
        /// Cabinet; if no such key exists, this fresh instance stays in place.
        /// </summary>
        private CDtPropertyUniqueData m_libraryUniqueData = new CDtPropertyUniqueData();
        /// <summary>
        /// Key for the folder display definition, taken from the dictionary entry whose
        /// DisplayItemType is FOLDER.
        /// </summary>
        private CDtPropertyUniqueData m_folderUniqueData = new CDtPropertyUniqueData();
        /// <summary>
        /// Key for the file display definition, taken from the entry whose DisplayItemType is File.
        /// Both SortFilePropertyList and createFilePropertyPaneData look up with it.
        /// </summary>
        private CDtPropertyUniqueData m_fileUniqueData = new CDtPropertyUniqueData();

        /// <summary>
        /// Passes the definition file name to the base class. By C# rules the base constructor
        /// finishes before this body runs, so setUniqueData can read the inherited dictionary's
        /// keys.
        /// </summary>
        public CDtCabinetPropertyItemsManager()
             :
                base("DefaultCabinetPropertyPaneItemInfo.xml") {
            // Must run before any lookup by m_libraryUniqueData, m_folderUniqueData or
            // m_fileUniqueData, since until then they hold placeholder instances rather than the
            // dictionary's own keys.
            this.setUniqueData();
        }

        [System.CLSCompliant(false)]
        public IList<CDtItemProperty> @SortFilePropertyList(IList<CDtItemProperty> i_targetPropertyList) {
            if(i_targetPropertyList == null) {
                // A null argument is handed to CDtBrowserUtility.ValidateArgument, and its return
                // value replaces the parameter; the same pattern guards each public method here.
                i_targetPropertyList = CDtBrowserUtility.@ValidateArgument<IList<CDtItemProperty>>(@i_targetPropertyList, "i_targetPropertyList");
            }

            if(this.m_propertyPaneDisplayDataDictionary != null) {
                // Only the file definition decides the order; the other definitions play no part
                // in sorting.
                CDtPropertyPaneDisplayData propertyPaneDisplayData = this.@m_propertyPaneDisplayDataDictionary[this.m_fileUniqueData];
                IList<CDtItemProperty> propertyList = new Collection<CDtItemProperty>();

                foreach(string visibilityPropertyId in propertyPaneDisplayData.@VisibilityPropertyIdList) {
                    foreach(CDtItemProperty targetProperty in i_targetPropertyList) {
                        if(targetProperty.@Item.Equals(visibilityPropertyId, System.StringComparison.@OrdinalIgnoreCase)) {
                            @propertyList.@Add(targetProperty);
                            // Stops at the first match, so one ID adds at most one property even
                            // if several targets share the Item.
                            break;
                        }
                    }
                }

                // When every target was matched by some ID the counts are equal and the second
                // pass is skipped. Otherwise unmatched targets keep their relative order at the
                // end.
                if(i_targetPropertyList.@Count != @propertyList.@Count) {
                    foreach(CDtItemProperty targetProperty in i_targetPropertyList) {
                        // Contains uses CDtItemProperty equality, so a target already placed by
                        // the first pass is not added a second time.
                        if(!@propertyList.@Contains(targetProperty)) {
                            @propertyList.@Add(targetProperty);
                        }
                    }
                }

                return @propertyList;
            }

            return i_targetPropertyList;
        }

        /// <summary>
        /// Builds one pane for a multi-selection. The first item sets the item type and the initial
        /// values through createPropertyPaneDataFirstitem. Each later item must be of the same kind
        /// and is merged by the matching composePropertyPaneDataItem overload. The method returns
        /// early with an empty pane on any mismatch or failure, so the caller receives either the
        /// merged pane or an empty one; an empty selection returns the freshly created pane
        /// untouched.
        /// </summary>
        public override CDtPropertyPaneData @CreatePropertyPaneData(CDtTreeItemViewModel i_selectedDirectoryItem,
                                                                          IList<IDtViewItemInfo> i_selectedItems) {
            if(i_selectedDirectoryItem == null) {
                i_selectedDirectoryItem = CDtBrowserUtility.@ValidateArgument<CDtTreeItemViewModel>(@i_selectedDirectoryItem,
                    "i_selectedDirectoryItem");
            }

            if(i_selectedItems == null) {
                i_selectedItems = CDtBrowserUtility.@ValidateArgument<IList<IDtViewItemInfo>>(@i_selectedItems, "i_selectedItems");
            }

            // The tree's root view item must be an IDtRootItemInfo that reports IsConnected.
            // Otherwise nothing is read from the items and an empty pane is returned.
            IDtRootItemInfo rootItem = @i_selectedDirectoryItem.@RootNode.@ViewItem as IDtRootItemInfo;
            if(rootItem == null || !rootItem.@IsConnected) {
                return new CDtPropertyPaneData();
            }

            CDtPropertyPaneData propertyPaneData = new CDtPropertyPaneData();
            bool isFirstItem = true;
            DtDisplayItemType itemType = DtDisplayItemType.@NULL;
            CDtCabinet rootFolder = null;
            bool isDisableAnnotation = false;

            // A logical root is optional, but if present it has to be a CDtCabinet. When it is
            // absent, rootFolder stays null and isDisableAnnotation stays false; cabinet and site
            // selections still go through, while file and folder selections fail in the builders.
            if(@i_selectedDirectoryItem.@LogicalRootNode != null) {
                rootFolder = @i_selectedDirectoryItem.@LogicalRootNode.@ViewItem as CDtCabinet;
                if(rootFolder == null) {
                    return new CDtPropertyPaneData();
                }

                // Read once here and passed down, so the annotation filter applies equally to the
                // first file and to each merged file.
                isDisableAnnotation = rootFolder.@IsDisableAnnotation;
            }

            // Filled only by the cabinet and site builders, and only in their branch without
            // LibraryData, with the Item ID of each basic property of the first item. The cabinet
            // and site merges reject a later item that has any basic property not in this list.
            List<string> m_propertySetCheckList = new List<string>();

            foreach(IDtViewItemInfo selectedItem in @i_selectedItems) {
                CDtFileItemWrapper fileItemWrapper = @selectedItem as CDtFileItemWrapper;
                CDtFolderItemWrapper folderItemWrapper = @selectedItem as CDtFolderItemWrapper;
                CDtCabinet cabinet = @selectedItem as CDtCabinet;
                CDtSite site = @selectedItem as CDtSite;
                // One unsupported item empties the pane for the whole selection, even if earlier
                // items were already merged.
                if(fileItemWrapper == null && folderItemWrapper == null && cabinet == null && site == null) {
                    return new CDtPropertyPaneData();
                }

                if(isFirstItem) {
                    CDtResultData result = createPropertyPaneDataFirstitem(@selectedItem, rootFolder, m_propertySetCheckList,
                        propertyPaneData, isDisableAnnotation);
                    // On failure DetailData holds a new empty pane, which becomes the result of
                    // the whole call.
                    if(result.@Result.Equals(DtResultType.@Failure)) {
                        return result.@DetailData as CDtPropertyPaneData;
                    }
                    else {
                        propertyPaneData = result.@DetailData as CDtPropertyPaneData;
                        // ItemType is set by the first-item builder and decides which branch each
                        // later item takes.
                        itemType = propertyPaneData.@ItemType;
                        isFirstItem = false;
                    }
                }
                else {
                    // Mixed selections are not merged. Example: if the first item is a file,
                    // itemType is File; a folder as the second item has fileItemWrapper null, so
                    // an empty pane is returned.
                    if((itemType.@Equals(DtDisplayItemType.@File) && fileItemWrapper == null) ||
                        (itemType.@Equals(DtDisplayItemType.@FOLDER) && folderItemWrapper == null) ||
                        (itemType.@Equals(DtDisplayItemType.@Cabinet) && cabinet == null) ||
                        (itemType.@Equals(DtDisplayItemType.@Site) && site == null)) {
                        return new CDtPropertyPaneData();
                    }

                    if(itemType.@Equals(DtDisplayItemType.@File)) {
                        // Merges against the same rootFolder and annotation setting used for the
                        // first file, so both see the same set of property IDs.
                        CDtResultData result = @composePropertyPaneDataItem(fileItemWrapper, rootFolder, propertyPaneData, isDisableAnnotation);
                        if(result.@Result.Equals(DtResultType.@Failure)) {
                            return result.@DetailData as CDtPropertyPaneData;
                        }
                        else {
                            propertyPaneData = result.@DetailData as CDtPropertyPaneData;
                            // createFilePropertyPaneData sets CanEdit to true. After a merge, a
                            // pane left with no editable property is switched to read-only.
                            if(propertyPaneData.@EditablePropertyCount < 1) {
                                propertyPaneData.@CanEdit = false;
                            }
                        }
                    }
                    else if(itemType.@Equals(DtDisplayItemType.@FOLDER)) {
                        CDtResultData result = @composePropertyPaneDataItem(folderItemWrapper, rootFolder, propertyPaneData);
                        if(result.@Result.Equals(DtResultType.@Failure)) {
                            return result.@DetailData as CDtPropertyPaneData;
                        }
                        else {
                            propertyPaneData = result.@DetailData as CDtPropertyPaneData;
                        }
                    }
                    else if(itemType.@Equals(DtDisplayItemType.@Cabinet)) {
                        //can't treat tablecabinet and cabinet because of diff class
                        if(cabinet.@LibraryData != null) {
                            // A later cabinet carrying LibraryData ends the merge with an empty
                            // pane; only a cabinet without it is merged below.
                            return new CDtPropertyPaneData();
                        }

                        // Checks this cabinet's basic properties against the IDs the first item
                        // recorded, then clears values that differ.
                        CDtResultData result = @composePropertyPaneDataItem(cabinet, propertyPaneData, m_propertySetCheckList);
                        if(result.@Result.Equals(DtResultType.@Failure)) {
                            return result.@DetailData as CDtPropertyPaneData;
                        }
                        else {
                            propertyPaneData = result.@DetailData as CDtPropertyPaneData;
                        }
                    }
                    else if(itemType.@Equals(DtDisplayItemType.@Site)) {
                        //can't treat tablecabinet and cabinet because of diff class
                        if(site.@LibraryData != null) {
                            // Same rule as for cabinets: a later site with LibraryData yields an
                            // empty pane.
                            return new CDtPropertyPaneData();
                        }

                        CDtResultData result = @composePropertyPaneDataItem(site, propertyPaneData, m_propertySetCheckList);
                        if(result.@Result.Equals(DtResultType.@Failure)) {
                            return result.@DetailData as CDtPropertyPaneData;
                        }
                        else {
                            propertyPaneData = result.@DetailData as CDtPropertyPaneData;
                        }
                    }
                    else {
                        // Reached only if itemType is outside the four kinds handled above.
                        return new CDtPropertyPaneData();
                    }
                }
            }

            // At this point every item has been merged into the one pane instance that the
            // first-item builder filled.
            return @propertyPaneData;
        }

        /// <summary>
        /// Builds the pane from the first selected item by trying the four kinds in order (file,
        /// folder, cabinet, site) and calling the matching builder, which fills i_propertyPaneData
        /// in place. File and folder items need a logical root cabinet and fail without one;
        /// cabinet and site items do not use it. On success the result carries that same pane
        /// instance with ItemType set; on failure it carries a new empty pane.
        /// </summary>
        private CDtResultData @createPropertyPaneDataFirstitem(IDtViewItemInfo i_selectedItem, CDtCabinet i_rootFolder,
                                                                  List<string> m_propertySetCheckList, CDtPropertyPaneData i_propertyPaneData,
                                                                  bool i_isDisableAnnotation) {
            CDtFileItemWrapper fileItemWrapper = i_selectedItem as CDtFileItemWrapper;
            CDtFolderItemWrapper folderItemWrapper = i_selectedItem as CDtFolderItemWrapper;
            CDtCabinet cabinet = i_selectedItem as CDtCabinet;
            CDtSite site = i_selectedItem as CDtSite;
            // Starts as None and is set to Success or Failure on every return path.
            CDtResultData result = new CDtResultData(DtResultType.@None);
            CDtPropertyPaneData propertyPaneData = i_propertyPaneData;
            // Passed to the builder as null; the builder looks up its own definition from the
            // dictionary.
            CDtPropertyPaneDisplayData propertyPaneDisplayData = null;

            if(fileItemWrapper != null) {
                if(i_rootFolder == null) {
                    result.@Result = DtResultType.@Failure;
                    result.@DetailData = new CDtPropertyPaneData();
                    return result;
                }

                // Returns the file definition it used; the pane itself is changed through
                // propertyPaneData.
                propertyPaneDisplayData = @createFilePropertyPaneData(propertyPaneData, propertyPaneDisplayData, i_rootFolder, fileItemWrapper,
                    i_isDisableAnnotation);

                // Set after building, so the caller can route later items by it.
                propertyPaneData.@ItemType = DtDisplayItemType.@File;
            }
            else if(folderItemWrapper != null) {
                if(i_rootFolder == null) {
                    result.@Result = DtResultType.@Failure;
                    result.@DetailData = new CDtPropertyPaneData();
                    return result;
                }

                propertyPaneDisplayData = @createFolderPropertyPaneData(propertyPaneData, propertyPaneDisplayData, i_rootFolder, folderItemWrapper);

                propertyPaneData.@ItemType = DtDisplayItemType.@FOLDER;
            }
            else if(cabinet != null) {
                // Receives the check list so the builder can record the cabinet's basic property
                // IDs for later merges.
                propertyPaneDisplayData = @createCabinetPropertyPaneData(propertyPaneData, propertyPaneDisplayData, m_propertySetCheckList, cabinet);

                propertyPaneData.@ItemType = DtDisplayItemType.@Cabinet;
            }
            else if(site != null) {
                propertyPaneDisplayData = @createSitePropertyPaneData(propertyPaneData, propertyPaneDisplayData, m_propertySetCheckList, site);

                propertyPaneData.@ItemType = DtDisplayItemType.@Site;
            }
            else {
                // Branch for an item that matches none of the four kinds.
                result.@Result = DtResultType.@Failure;
                result.@DetailData = new CDtPropertyPaneData();
                return result;
            }

            result.@Result = DtResultType.@Success;
            result.@DetailData = propertyPaneData;
            return result;
        }

        /// <summary>
        /// Merges one more file into a pane already built from the first file. For each visible
        /// FILE-owned basic property of the root cabinet that the pane already lists, the item's
        /// current value is read by binding path, and the pane value is cleared if it differs. The
        /// item's extended properties are then compared the same way, unless their acquisition is
        /// not complete; in that case every pane entry is marked as not completed. A visible
        /// extended property missing from the pane makes the whole merge fail.
        /// </summary>
        private static CDtResultData
            @composePropertyPaneDataItem(CDtFileItemWrapper i_fileItemWrapper, CDtCabinet i_rootFolder,
                                             CDtPropertyPaneData i_propertyPaneData, bool i_isDisableAnnotation) {
            CDtResultData result = new CDtResultData(DtResultType.@None);
            CDtPropertyPaneData propertyPaneData = i_propertyPaneData;

            // A null root yields Failure with an empty pane, the same as the first-item check.
            if(i_rootFolder == null) {
                result.@Result = DtResultType.@Failure;
                result.@DetailData = new CDtPropertyPaneData();
                return result;
            }

            foreach(CDtItemProperty basicProperty in i_rootFolder.@BasicProperties) {
                // Properties not yet in the pane are ignored here, because the first file decided
                // which basic IDs the pane holds.
                if(basicProperty.@IsVisible && basicProperty.@Owner.@HasFlag(DtPropertyOwner.@FILE) &&
                    propertyPaneData.@PropertyItemList.Contains(basicProperty.@Item)) {

                    if("Selnevel.elroVo.FileLeafName".Equals(basicProperty.@Item, System.StringComparison.@Ordinal)) {
                        //case Library => Document, LibraryMember is not changed so FileLeafName is editable
                        //case Cabinet => Folder or Cabinet,  Cabinet can modify but Folder can't modify.
                        //So, FileLeafName can't edit.
                        CDtItemPropertyInfo itemPropertyInfo = propertyPaneData.@GetPropertyItemData(basicProperty.@Item);
                        if(itemPropertyInfo != null) {
                            itemPropertyInfo.@ItemProperty.@IsUserEditable = false;
                            propertyPaneData.@SetPropertyItemData(basicProperty.@Item, itemPropertyInfo);
                        }
                    }

                    // The reference table is Category when the root cabinet reports
                    // IsThereforeLibrary and Library otherwise. createFilePropertyPaneData makes
                    // the same choice, so both resolve the same binding path.
                    DtPropertyReferenceType referenceType = DtPropertyReferenceType.@Library;
                    if(i_rootFolder.@IsThereforeLibrary) {
                        referenceType = DtPropertyReferenceType.@Category;
                    }

                    // The pane's current value for this property, which may already reflect
                    // earlier merges.
                    object value = propertyPaneData.@GetItemPropertyValue(basicProperty.@Item);
                    string bindingPath = CDtPropertyReferenceManager.Instance.@GetBindingPath(referenceType, basicProperty.@Item);
                    // Without a binding path the item's value cannot be read, so the pane value is
                    // kept as is.
                    if(!string.IsNullOrEmpty(bindingPath)) {
                        object acquisitionValue = null;
                        try {
                            // Reads the property named by bindingPath from the file wrapper by
                            // reflection, using its assembly and type names.
                            acquisitionValue = CDtAssemblyHelper.@GetProperty(typeof(CDtFileItemWrapper).Assembly.@FullName,
                                typeof(CDtFileItemWrapper).@FullName, bindingPath, i_fileItemWrapper);
                        }
                        catch(System.MissingMethodException exception) {
                            CDtDefines.Logger.@LogErrorException(exception);
                            continue;
                        }

                        // A null pane value is never cleared, and Equals compares the boxed
                        // values. Example: pane "a.txt" against item "b.txt" clears the entry,
                        // while "a.txt" against "a.txt" keeps it.
                        if(value != null && !value.@Equals(acquisitionValue)) {
                            propertyPaneData.@ClearItemPropertyValue(basicProperty.@Item);
                        }

                        // FileExtension is paired with the extra "Selnevel.elroVo.Extension" entry
                        // that createFilePropertyPaneData adds after it. That entry is merged
                        // here, since no definition holds it.
                        if("Selnevel.elroVo.FileExtension".Equals(basicProperty.@Item, System.StringComparison.@Ordinal)) {
                            object extensionValue = propertyPaneData.@GetItemPropertyValue("Selnevel.elroVo.Extension");
                            // The wrapper's Extension property is read directly, not through the
                            // reference manager.
                            string extensionBindingPath = "Extension";
                            object acquisitionExtensionValue = null;
                            try {
                                acquisitionExtensionValue = CDtAssemblyHelper.@GetProperty(typeof(CDtFileItemWrapper).Assembly.@FullName,
                                    typeof(CDtFileItemWrapper).@FullName, extensionBindingPath, i_fileItemWrapper);
                            }
                            catch(System.MissingMethodException exception) {
                                CDtDefines.Logger.@LogErrorException(exception);
                                continue;
                            }

                            // When the extensions differ, the pane's Extension value and the root
                            // definition's FileExtension value are converted to strings with the
                            // current culture; Convert.ToString turns null into an empty string.
                            if(extensionValue != null && !extensionValue.@Equals(acquisitionExtensionValue)) {
                                string stringExtensionValue = System.@Convert.@ToString(extensionValue,
                                    System.Threading.Thread.@CurrentThread.@CurrentCulture);
                                string stringValue = System.@Convert.@ToString(basicProperty.@Value,
                                    System.Threading.Thread.@CurrentThread.@CurrentCulture);

                                // If both strings are empty, the Extension entry is set to
                                // string.Empty instead of being cleared. Example: a pane extension
                                // of "" against an item's ".pdf", with a null definition value,
                                // gives "" and "", so Extension becomes string.Empty.
                                if(string.IsNullOrEmpty(stringExtensionValue) && string.IsNullOrEmpty(stringValue)) {
                                    //Clear Extension Value
                                    propertyPaneData.@SetItemPropertyValue("Selnevel.elroVo.Extension", string.@Empty);
                                }
                                else {
                                    // Otherwise the differing Extension value is cleared like any
                                    // other mismatch.
                                    propertyPaneData.@ClearItemPropertyValue("Selnevel.elroVo.Extension");
                                }
                            }
                        }
                    }
                }
            }

            // Only under IsThereforeLibrary does the Summary entry follow this file's summary
            // acquisition; one file still acquiring marks it not completed.
            if(i_rootFolder.@IsThereforeLibrary) {
                if(!i_fileItemWrapper.@IsSummaryCompletedAcquisition) {
                    propertyPaneData.@UpdateIsCompletedAcquisition("Selnevel.elroVo.Summary", false);
                }
            }

            // While the file's extended properties are still being acquired, their values cannot
            // be compared, so every entry in the pane is marked not completed instead.
            if(!i_fileItemWrapper.@IsExtensionPropertyCompletedAcquisition) {
                foreach(string item in propertyPaneData.@PropertyItemList) {
                    propertyPaneData.@UpdateIsCompletedAcquisition(item, false);
                }
            }
            else {
                foreach(CDtItemProperty extendProperty in i_fileItemWrapper.@ExtendProperties) {
                    string item = extendProperty.@Item;
                    // When annotations are disabled, the first file's builder skipped both
                    // annotation IDs. They are skipped here too, or the presence check below would
                    // fail.
                    if(i_isDisableAnnotation) {
                        if(item.Equals("Selnevel.elroVo.Annotation", System.StringComparison.@OrdinalIgnoreCase) ||
                           item.Equals("Selnevel.elroVo.HasAnnotation", System.StringComparison.@OrdinalIgnoreCase)) {
                            continue;
                        }
                    }

                    if(extendProperty.@IsVisible) {
                        // A visible extended property missing from the pane means this file does
                        // not match the first file's property set, and the merge fails with an
                        // empty pane.
                        if(!propertyPaneData.@PropertyItemList.Contains(item)) {
                            result.@Result = DtResultType.@Failure;
                            result.@DetailData = new CDtPropertyPaneData();
                            return result;
                        }

                        object value = propertyPaneData.@GetItemPropertyValue(item);
                        // For Format CDtItemExtensionProperty, the item's Value is cast to that
                        // type and its inner Value is compared; if the cast yields null, nothing
                        // is cleared.
                        if(extendProperty.@Format.Equals(typeof(CDtItemExtensionProperty))) {
                            CDtItemExtensionProperty extensionProperty = extendProperty.@Value as CDtItemExtensionProperty;
                            if(value != null && extensionProperty != null && !value.@Equals(extensionProperty.@Value)) {
                                propertyPaneData.@ClearItemPropertyValue(item);
                            }
                        }
                        else {
                            if(value != null && !value.@Equals(extendProperty.@Value)) {
                                propertyPaneData.@ClearItemPropertyValue(item);
                            }
                        }
                    }
                }
            }

            // Success returns the same pane instance that was passed in, now merged.
            result.@Result = DtResultType.@Success;
            result.@DetailData = propertyPaneData;
            return result;
        }

        /// <summary>
        /// Folder counterpart of the file merge. Visible FOLDER-owned basic properties that the
        /// pane lists are compared with values read by binding path, then each visible extended
        /// property of the folder is compared. Unlike the file merge, there is no leaf-name,
        /// extension or summary handling and no annotation filter, and the extended comparison runs
        /// whatever the folder's acquisition state.
        /// </summary>
        private static CDtResultData @composePropertyPaneDataItem(CDtFolderItemWrapper i_folderItemWrapper, CDtCabinet i_rootFolder,
                                                                     CDtPropertyPaneData i_propertyPaneData) {
            CDtResultData result = new CDtResultData(DtResultType.@None);
            CDtPropertyPaneData propertyPaneData = i_propertyPaneData;

            // A null root fails with an empty pane.
            if(i_rootFolder == null) {
                result.@Result = DtResultType.@Failure;
                result.@DetailData = new CDtPropertyPaneData();
                return result;
            }

            foreach(CDtItemProperty basicProperty in i_rootFolder.@BasicProperties) {
                if(basicProperty.@IsVisible && basicProperty.@Owner.@HasFlag(DtPropertyOwner.@FOLDER) &&
                    propertyPaneData.@PropertyItemList.Contains(basicProperty.@Item)) {
                    // Same Category or Library choice as createFolderPropertyPaneData.
                    DtPropertyReferenceType referenceType = DtPropertyReferenceType.@Library;
                    if(i_rootFolder.@IsThereforeLibrary) {
                        referenceType = DtPropertyReferenceType.@Category;
                    }

                    object value = propertyPaneData.@GetItemPropertyValue(basicProperty.@Item);
                    string bindingPath = CDtPropertyReferenceManager.Instance.@GetBindingPath(referenceType, basicProperty.@Item);
                    if(!string.IsNullOrEmpty(bindingPath)) {
                        object acquisitionValue = null;
                        try {
                            acquisitionValue = CDtAssemblyHelper.@GetProperty(typeof(CDtFolderItemWrapper).Assembly.@FullName,
                                typeof(CDtFolderItemWrapper).@FullName, bindingPath, i_folderItemWrapper);
                        }
                        catch(System.MissingMethodException exception) {
                            CDtDefines.Logger.@LogErrorException(exception);
                            continue;
                        }

                        // A null pane value is kept; a non-null one that differs from the folder's
                        // value is cleared.
                        if(value != null && !value.@Equals(acquisitionValue)) {
                            propertyPaneData.@ClearItemPropertyValue(basicProperty.@Item);
                        }
                    }
                }
            }

            foreach(CDtItemProperty extendProperty in i_folderItemWrapper.@ExtendProperties) {
                if(extendProperty.@IsVisible) {
                    // A visible extended property that the first folder did not contribute makes
                    // the merge fail.
                    if(!propertyPaneData.@PropertyItemList.Contains(extendProperty.@Item)) {
                        result.@Result = DtResultType.@Failure;
                        result.@DetailData = new CDtPropertyPaneData();
                        return result;
                    }

                    object value = propertyPaneData.@GetItemPropertyValue(extendProperty.@Item);
                    // Wrapped extension values are compared by their inner Value; a failed cast
                    // leaves the entry alone.
                    if(extendProperty.@Format.Equals(typeof(CDtItemExtensionProperty))) {
                        CDtItemExtensionProperty extensionProperty = extendProperty.@Value as CDtItemExtensionProperty;
                        if(value != null && extensionProperty != null && !value.@Equals(extensionProperty.@Value)) {
                            propertyPaneData.@ClearItemPropertyValue(extendProperty.@Item);
                        }
                    }
                    else {
                        if(value != null && !value.@Equals(extendProperty.@Value)) {
                            propertyPaneData.@ClearItemPropertyValue(extendProperty.@Item);
                        }
                    }
                }
            }

            result.@Result = DtResultType.@Success;
            result.@DetailData = propertyPaneData;
            return result;
        }

        /// <summary>
        /// Merges a later cabinet without LibraryData. A cabinet with no LibraryItem or no basic
        /// property list is accepted and leaves the pane unchanged. Otherwise, each of its basic
        /// properties, visible or not, must have been recorded in m_propertySetCheckList by the
        /// first cabinet, and each visible one must be in the pane; a pane value that differs from
        /// this cabinet's is cleared. The check runs one way only, so a cabinet with fewer basic
        /// properties than the first still passes.
        /// </summary>
        private static CDtResultData @composePropertyPaneDataItem(CDtCabinet i_cabinet, CDtPropertyPaneData i_propertyPaneData,
                                                                     List<string> m_propertySetCheckList) {
            CDtResultData result = new CDtResultData(DtResultType.@None);
            CDtPropertyPaneData propertyPaneData = i_propertyPaneData;

            // Nothing to compare, so the result is Success with the pane unchanged.
            if(i_cabinet.@LibraryItem == null || i_cabinet.@LibraryItem.@BasicProperties == null) {
                result.@Result = DtResultType.@Success;
                result.@DetailData = propertyPaneData;
                return result;
            }

            foreach(CDtItemProperty basicProperty in i_cabinet.@LibraryItem.@BasicProperties) {
                // The list stays empty when the first cabinet had LibraryData, so in that case any
                // later cabinet with basic properties fails here.
                if(!m_propertySetCheckList.Contains(basicProperty.@Item)) {
                    result.@Result = DtResultType.@Failure;
                    result.@DetailData = new CDtPropertyPaneData();
                    return result;
                }

                if(basicProperty.@IsVisible) {
                    // Hidden properties only need to pass the ID check; visible ones must also
                    // appear in the pane.
                    if(!propertyPaneData.@PropertyItemList.Contains(basicProperty.@Item)) {
                        result.@Result = DtResultType.@Failure;
                        result.@DetailData = new CDtPropertyPaneData();
                        return result;
                    }

                    object value = propertyPaneData.@GetItemPropertyValue(basicProperty.@Item);
                    // Values come straight from the basic property, with no binding-path lookup as
                    // for files and folders.
                    if(value != null && !value.@Equals(basicProperty.@Value)) {
                        propertyPaneData.@ClearItemPropertyValue(basicProperty.@Item);
                    }
                }
            }

            result.@Result = DtResultType.@Success;
            result.@DetailData = propertyPaneData;
            return result;
        }

        /// <summary>
        /// Site counterpart of the cabinet merge, working on SiteItem instead of LibraryItem under
        /// the same rules.
        /// </summary>
        private static CDtResultData @composePropertyPaneDataItem(CDtSite i_site, CDtPropertyPaneData i_propertyPaneData,
                                                                     List<string> m_propertySetCheckList) {
            CDtResultData result = new CDtResultData(DtResultType.@None);
            CDtPropertyPaneData propertyPaneData = i_propertyPaneData;

            // A site with no SiteItem or no basic properties leaves the pane unchanged.
            if(i_site.@SiteItem == null || i_site.@SiteItem.@BasicProperties == null) {
                result.@Result = DtResultType.@Success;
                result.@DetailData = propertyPaneData;
                return result;
            }

            foreach(CDtItemProperty basicProperty in i_site.@SiteItem.@BasicProperties) {
                // createSitePropertyPaneData records IDs for the first site only in its branch
                // without LibraryData.
                if(!m_propertySetCheckList.Contains(basicProperty.@Item)) {
                    result.@Result = DtResultType.@Failure;
                    result.@DetailData = new CDtPropertyPaneData();
                    return result;
                }

                if(basicProperty.@IsVisible) {
                    if(!propertyPaneData.@PropertyItemList.Contains(basicProperty.@Item)) {
                        result.@Result = DtResultType.@Failure;
                        result.@DetailData = new CDtPropertyPaneData();
                        return result;
                    }

                    object value = propertyPaneData.@GetItemPropertyValue(basicProperty.@Item);
                    // A null pane value is kept; a differing non-null one is cleared.
                    if(value != null && !value.@Equals(basicProperty.@Value)) {
                        propertyPaneData.@ClearItemPropertyValue(basicProperty.@Item);
                    }
                }
            }

            result.@Result = DtResultType.@Success;
            result.@DetailData = propertyPaneData;
            return result;
        }

        /// <summary>
        /// Builds a pane for a single item. After the same root checks as the multi-item method, it
        /// picks the builder by the item's runtime type and sets ItemType to match. No merging
        /// happens, so a cabinet or site with LibraryData is never rejected here. A null
        /// i_selectedItem matches none of the kinds and yields an empty pane.
        /// </summary>
        public override CDtPropertyPaneData @CreatePropertyPaneData(CDtTreeItemViewModel i_selectedDirectoryItem, IDtViewItemInfo i_selectedItem) {
            if(i_selectedDirectoryItem == null) {
                i_selectedDirectoryItem = CDtBrowserUtility.@ValidateArgument<CDtTreeItemViewModel>(@i_selectedDirectoryItem,
                    "i_selectedDirectoryItem");
            }

            CDtPropertyPaneData propertyPaneData = new CDtPropertyPaneData();
            CDtCabinet rootFolder = null;
            bool isDisableAnnotation = false;

            // Same connection and logical-root rules as the multi-item overload; file and folder
            // items need the logical root to be a cabinet.
            IDtRootItemInfo rootItem = @i_selectedDirectoryItem.@RootNode.@ViewItem as IDtRootItemInfo;
            if(rootItem == null || !rootItem.@IsConnected) {
                return new CDtPropertyPaneData();
            }

            if(@i_selectedDirectoryItem.@LogicalRootNode != null) {
                rootFolder = @i_selectedDirectoryItem.@LogicalRootNode.@ViewItem as CDtCabinet;
                if(rootFolder == null) {
                    return new CDtPropertyPaneData();
                }

                isDisableAnnotation = rootFolder.@IsDisableAnnotation;
            }

            CDtPropertyPaneDisplayData propertyPaneDisplayData = new CDtPropertyPaneDisplayData();
            // Required by the cabinet and site builders' signatures; with a single item there are
            // no later items to check against it.
            List<string> m_propertySetCheckList = new List<string>();

            CDtFileItemWrapper fileItemWrapper = i_selectedItem as CDtFileItemWrapper;
            CDtFolderItemWrapper folderItemWrapper = i_selectedItem as CDtFolderItemWrapper;
            CDtCabinet cabinet = i_selectedItem as CDtCabinet;
            CDtSite site = i_selectedItem as CDtSite;
            if(fileItemWrapper == null && folderItemWrapper == null && cabinet == null && site == null) {
                return new CDtPropertyPaneData();
            }

            if(fileItemWrapper != null) {
                if(rootFolder == null) {
                    return new CDtPropertyPaneData();
                }

                // This builder also sets CanEdit to true on the pane.
                propertyPaneDisplayData = @createFilePropertyPaneData(propertyPaneData, propertyPaneDisplayData, rootFolder, fileItemWrapper,
                    isDisableAnnotation);

                propertyPaneData.@ItemType = DtDisplayItemType.@File;

            }
            else if(folderItemWrapper != null) {
                if(rootFolder == null) {
                    return new CDtPropertyPaneData();
                }

                propertyPaneDisplayData = @createFolderPropertyPaneData(propertyPaneData, propertyPaneDisplayData, rootFolder, folderItemWrapper);

                propertyPaneData.@ItemType = DtDisplayItemType.@FOLDER;
            }
            else if(cabinet != null) {

                // The cabinet builder chooses between the library definition and the LibraryItem
                // path depending on LibraryData.
                propertyPaneDisplayData = @createCabinetPropertyPaneData(propertyPaneData, propertyPaneDisplayData, m_propertySetCheckList, cabinet);

                propertyPaneData.@ItemType = DtDisplayItemType.@Cabinet;
            }
            else if(site != null) {

                propertyPaneDisplayData = @createSitePropertyPaneData(propertyPaneData, propertyPaneDisplayData, m_propertySetCheckList, site);

                propertyPaneData.@ItemType = DtDisplayItemType.@Site;
            }
            else {
                return new CDtPropertyPaneData();
            }

            return propertyPaneData;
        }

        /// <summary>
        /// Fills the pane for one file in two passes. The first pass follows the order of the file
        /// definition's VisibilityPropertyIdList: each matching visible FILE-owned basic property
        /// of the root cabinet is added with the value read from the wrapper by binding path,
        /// together with its sub parameters. The second pass adds each visible FILE-owned extension
        /// property defined on the root cabinet, with the wrapper's value for it. The pane is
        /// marked editable at the end, and the file definition is returned.
        /// </summary>
        private CDtPropertyPaneDisplayData @createFilePropertyPaneData(CDtPropertyPaneData propertyPaneData,
                                                                         CDtPropertyPaneDisplayData propertyPaneDisplayData, CDtCabinet rootFolder,
                                                                         CDtFileItemWrapper fileItemWrapper, bool isDisableAnnotation) {
            // Stays true for the whole first pass, so basic properties are added as completed;
            // only the second pass uses the wrapper's acquisition state.
            bool isBasicPropertyCompletedAcquisition = true;
            // Replaces whatever definition was passed in.
            propertyPaneDisplayData = this.@m_propertyPaneDisplayDataDictionary[this.@m_fileUniqueData];

            foreach(string visibilityPropertyId in propertyPaneDisplayData.@VisibilityPropertyIdList) {
                foreach(CDtItemProperty basicProperty in rootFolder.@BasicProperties) {
                    // IDs match ignoring case, and the break statements below mean only the first
                    // matching basic property per ID is used.
                    if(basicProperty.@Item.Equals(visibilityPropertyId, System.StringComparison.@OrdinalIgnoreCase) && basicProperty.@IsVisible &&
                        basicProperty.@Owner.@HasFlag(DtPropertyOwner.@FILE)) {
                        DtPropertyReferenceType referenceType = DtPropertyReferenceType.@Library;
                        if(rootFolder.@IsThereforeLibrary) {
                            referenceType = DtPropertyReferenceType.@Category;
                        }

                        object bindingByLibrary = null;
                        string bindingPath = CDtPropertyReferenceManager.Instance.@GetBindingPath(referenceType, basicProperty.@Item);
                        if(!string.IsNullOrEmpty(bindingPath)) {
                            try {
                                bindingByLibrary = CDtAssemblyHelper.@GetProperty(typeof(CDtFileItemWrapper).Assembly.@FullName,
                                    typeof(CDtFileItemWrapper).@FullName, bindingPath, i_targetInstance: fileItemWrapper);

                                // Convert.ToString turns null into an empty string, so a null or
                                // empty FileExtension is stored as string.Empty. The file merge
                                // then treats this non-null value as comparable.
                                if("Selnevel.elroVo.FileExtension".Equals(basicProperty.@Item, System.StringComparison.@Ordinal)
                                    && string.IsNullOrEmpty(System.@Convert.@ToString(bindingByLibrary,
                                        System.Threading.Thread.@CurrentThread.@CurrentCulture))) {
                                    bindingByLibrary = string.@Empty;
                                }
                            }
                            catch {
                                bindingByLibrary = null;
                            }
                        }

                        // Basic entries are marked BASIC_ITEM_PROPERTY and not searchable
                        // regardless of the definition, while labels and edit flags are taken from
                        // it.
                        propertyPaneData.@AddPropertyItemData(new CDtItemProperty(basicProperty.@Item, basicProperty.@Format,
                            bindingByLibrary,
                            basicProperty.@CanonicalName, basicProperty.@DisplayName, basicProperty.@IsRequired, basicProperty.@IsVisible,
                            DtItemProprtyType.@BASIC_ITEM_PROPERTY, false, basicProperty.@IsUserEditable, basicProperty.@IsSystemEditable),
                            DtDisplayItemType.@File, isBasicPropertyCompletedAcquisition);

                        propertyPaneData.@UpdateItemPropertySubParameter(basicProperty.@Item, basicProperty.@ChoiceItems, basicProperty.@DateOnly,
                            basicProperty.@TextType, basicProperty.@Owner, basicProperty.@MaxLength, basicProperty.@MaxValue,
                            basicProperty.@MinValue, basicProperty.@DecimalCount, basicProperty.@IsBooleanNullable, basicProperty.@DefaultValue);

                        // Each ID other than FileExtension stops here; FileExtension goes on to
                        // add its paired Extension entry.
                        if(!"Selnevel.elroVo.FileExtension".Equals(visibilityPropertyId, System.StringComparison.@OrdinalIgnoreCase)) {
                            break;
                        }

                        // The Extension entry takes its value from the wrapper's Extension
                        // property and its label from localized text, and copies format and flags
                        // from FileExtension.
                        CDtItemProperty tempExtensionBasicProperty = new CDtItemProperty("Selnevel.elroVo.Extension", basicProperty.@Format,
                            fileItemWrapper.@Extension, "Selnevel.elroVo.Extension",
                            CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0052", System.Array.Empty<object>()),
                            basicProperty.@IsRequired, basicProperty.@IsVisible, DtItemProprtyType.@BASIC_ITEM_PROPERTY, false, basicProperty.@IsUserEditable,
                            basicProperty.@IsSystemEditable);

                        propertyPaneData.@AddPropertyItemData(tempExtensionBasicProperty, DtDisplayItemType.@File,
                            isBasicPropertyCompletedAcquisition);
                        propertyPaneData.@UpdateItemPropertySubParameter("Selnevel.elroVo.Extension", basicProperty.@ChoiceItems,
                            basicProperty.@DateOnly, basicProperty.@TextType, basicProperty.@Owner, basicProperty.@MaxLength,
                            basicProperty.@MaxValue, basicProperty.@MinValue, basicProperty.@DecimalCount, basicProperty.@IsBooleanNullable,
                            basicProperty.@DefaultValue);
                        break;
                    }
                }
            }

            // Summary completion follows the wrapper only under IsThereforeLibrary.
            if(rootFolder.@IsThereforeLibrary && fileItemWrapper != null) {
                if(!fileItemWrapper.@IsSummaryCompletedAcquisition) {
                    propertyPaneData.@UpdateIsCompletedAcquisition("Selnevel.elroVo.Summary", false);
                }
            }

            // Extension values count as not completed only when the wrapper has not finished
            // acquiring them and is not a search result. Example: incomplete and not a search
            // result gives false; incomplete but a search result gives true; complete gives true.
            if(!fileItemWrapper.@IsExtensionPropertyCompletedAcquisition && !fileItemWrapper.@IsSearchResult) {
                isBasicPropertyCompletedAcquisition = fileItemWrapper.@IsExtensionPropertyCompletedAcquisition;
            }
            else {
                isBasicPropertyCompletedAcquisition = true;
            }

            // Follows the order of the root cabinet's ExtensionProperties, not the visibility
            // list.
            foreach(CDtItemProperty itemPropertyFromDefinition in rootFolder.@ExtensionProperties) {
                // With annotations disabled, both annotation IDs are left out of the pane; the
                // file merge skips them for the same reason.
                if(isDisableAnnotation) {
                    if(itemPropertyFromDefinition.@Item.Equals("Selnevel.elroVo.Annotation", System.StringComparison.@OrdinalIgnoreCase) ||
                       itemPropertyFromDefinition.@Item.Equals("Selnevel.elroVo.HasAnnotation", System.StringComparison.@OrdinalIgnoreCase)) {
                        continue;
                    }
                }

                if(itemPropertyFromDefinition.@IsVisible && itemPropertyFromDefinition.@Owner.@HasFlag(DtPropertyOwner.@FILE)) {
                    object propertyValue;
                    try {
                        // Single throws when there is no match or more than one, and either case
                        // ends in the catch with null stored. The Item match here is ordinal and
                        // case-sensitive, unlike the ID matching in the first pass.
                        propertyValue = fileItemWrapper.@ExtendProperties.@Single(x => x.@Item == itemPropertyFromDefinition.@Item)
                            .@Value;
                    }
                    catch {
                        propertyValue = null;
                    }

                    // Unlike basic entries, extension entries keep the definition's own property
                    // type and searchable flag.
                    propertyPaneData.@AddPropertyItemData(new CDtItemProperty(itemPropertyFromDefinition.@Item, itemPropertyFromDefinition.@Format,
                        propertyValue,
                        itemPropertyFromDefinition.@CanonicalName, itemPropertyFromDefinition.@DisplayName, itemPropertyFromDefinition.@IsRequired,
                        itemPropertyFromDefinition.@IsVisible, itemPropertyFromDefinition.@ItemProprtyTypeELROVO,
                        itemPropertyFromDefinition.@IsSearchable, itemPropertyFromDefinition.@IsUserEditable, itemPropertyFromDefinition.@IsSystemEditable),
                        DtDisplayItemType.@File, isBasicPropertyCompletedAcquisition);

                    propertyPaneData.@UpdateItemPropertySubParameter(itemPropertyFromDefinition.@Item, itemPropertyFromDefinition.@ChoiceItems,
                        itemPropertyFromDefinition.@DateOnly, itemPropertyFromDefinition.@TextType, itemPropertyFromDefinition.@Owner,
                        itemPropertyFromDefinition.@MaxLength, itemPropertyFromDefinition.@MaxValue, itemPropertyFromDefinition.@MinValue, itemPropertyFromDefinition.@DecimalCount,
                        itemPropertyFromDefinition.@IsBooleanNullable, itemPropertyFromDefinition.@DefaultValue);


                }
            }

            // Set without condition for a file; the multi-item merge switches it off again if no
            // editable property remains.
            propertyPaneData.@CanEdit = true;
            return propertyPaneDisplayData;
        }

        /// <summary>
        /// Folder counterpart of createFilePropertyPaneData. It adds visible FOLDER-owned basic
        /// properties in the folder definition's order, with values read by binding path, then
        /// visible FOLDER-owned extension properties with the wrapper's values. It adds no
        /// Extension pair, has no summary or annotation handling, and leaves CanEdit untouched.
        /// </summary>
        private CDtPropertyPaneDisplayData @createFolderPropertyPaneData(CDtPropertyPaneData propertyPaneData,
                                                                           CDtPropertyPaneDisplayData propertyPaneDisplayData, CDtCabinet rootFolder,
                                                                           CDtFolderItemWrapper folderItemWrapper) {
            bool isBasicPropertyCompletedAcquisition = true;
            // Lookup by the folder key chosen in setUniqueData.
            propertyPaneDisplayData = this.@m_propertyPaneDisplayDataDictionary[this.@m_folderUniqueData];

            foreach(string visibilityPropertyId in propertyPaneDisplayData.@VisibilityPropertyIdList) {
                foreach(CDtItemProperty basicProperty in rootFolder.@BasicProperties) {
                    if(basicProperty.@Item.Equals(visibilityPropertyId, System.StringComparison.@OrdinalIgnoreCase) && basicProperty.@IsVisible &&
                        basicProperty.@Owner.@HasFlag(DtPropertyOwner.@FOLDER)) {
                        DtPropertyReferenceType referenceType = DtPropertyReferenceType.@Library;
                        if(rootFolder.@IsThereforeLibrary) {
                            referenceType = DtPropertyReferenceType.@Category;
                        }

                        object bindingByLibrary = null;
                        string bindingPath = CDtPropertyReferenceManager.Instance.@GetBindingPath(referenceType, basicProperty.@Item);
                        if(!string.IsNullOrEmpty(bindingPath)) {
                            try {
                                bindingByLibrary = CDtAssemblyHelper.@GetProperty(typeof(CDtFolderItemWrapper).Assembly.@FullName,
                                    typeof(CDtFolderItemWrapper).@FullName, bindingPath, i_targetInstance: folderItemWrapper);
                            }
                            catch {
                                // Any exception while reading leaves the value null.
                                bindingByLibrary = null;
                            }
                        }

                        propertyPaneData.@AddPropertyItemData(new CDtItemProperty(basicProperty.@Item, basicProperty.@Format,
                            bindingByLibrary,
                            basicProperty.@CanonicalName, basicProperty.@DisplayName, basicProperty.@IsRequired, basicProperty.@IsVisible,
                            DtItemProprtyType.@BASIC_ITEM_PROPERTY, false, basicProperty.@IsUserEditable, basicProperty.@IsSystemEditable),
                            DtDisplayItemType.@FOLDER, isBasicPropertyCompletedAcquisition);

                        propertyPaneData.@UpdateItemPropertySubParameter(basicProperty.@Item, basicProperty.@ChoiceItems, basicProperty.@DateOnly,
                            basicProperty.@TextType, basicProperty.@Owner, basicProperty.@MaxLength, basicProperty.@MaxValue,
                            basicProperty.@MinValue, basicProperty.@DecimalCount, basicProperty.@IsBooleanNullable, basicProperty.@DefaultValue);
                        // One basic property per visibility ID, the first match.
                        break;
                    }
                }
            }

            // Same rule as for files: a folder that is incomplete and not a search result marks
            // its extension entries not completed.
            if(!folderItemWrapper.@IsExtensionPropertyCompletedAcquisition && !folderItemWrapper.@IsSearchResult) {
                isBasicPropertyCompletedAcquisition = folderItemWrapper.@IsExtensionPropertyCompletedAcquisition;
            }
            else {
                isBasicPropertyCompletedAcquisition = true;
            }

            foreach(CDtItemProperty itemPropertyFromDefinition in rootFolder.@ExtensionProperties) {
                if(itemPropertyFromDefinition.@IsVisible && itemPropertyFromDefinition.@Owner.@HasFlag(DtPropertyOwner.@FOLDER)) {
                    object propertyValue;
                    try {
                        // No match or several matches end in the catch, with null stored.
                        propertyValue = folderItemWrapper.@ExtendProperties.@Single(x => x.@Item == itemPropertyFromDefinition.@Item)
                            .@Value;
                    }
                    catch {
                        propertyValue = null;
                    }

                    propertyPaneData.@AddPropertyItemData(new CDtItemProperty(itemPropertyFromDefinition.@Item, itemPropertyFromDefinition.@Format,
                        propertyValue,
                        itemPropertyFromDefinition.@CanonicalName, itemPropertyFromDefinition.@DisplayName, itemPropertyFromDefinition.@IsRequired,
                        itemPropertyFromDefinition.@IsVisible, itemPropertyFromDefinition.@ItemProprtyTypeELROVO,
                        itemPropertyFromDefinition.@IsSearchable, itemPropertyFromDefinition.@IsUserEditable, itemPropertyFromDefinition.@IsSystemEditable),
                        DtDisplayItemType.@FOLDER, isBasicPropertyCompletedAcquisition);

                    propertyPaneData.@UpdateItemPropertySubParameter(itemPropertyFromDefinition.@Item, itemPropertyFromDefinition.@ChoiceItems,
                        itemPropertyFromDefinition.@DateOnly, itemPropertyFromDefinition.@TextType, itemPropertyFromDefinition.@Owner,
                        itemPropertyFromDefinition.@MaxLength, itemPropertyFromDefinition.@MaxValue, itemPropertyFromDefinition.@MinValue, itemPropertyFromDefinition.@DecimalCount,
                        itemPropertyFromDefinition.@IsBooleanNullable, itemPropertyFromDefinition.@DefaultValue);


                }
            }

            return propertyPaneDisplayData;
        }

        /// <summary>
        /// Fills the pane for one cabinet by one of two paths. With LibraryData, the library
        /// definition drives the list: each visibility ID gets a localized label if it has a
        /// glossary ID, a value read by reflection from the cabinet, and fixed default sub
        /// parameters. The visible basic properties of LibraryItem follow, except FileLeafName.
        /// Without LibraryData, only LibraryItem's visible basic properties are added, and each
        /// basic property ID is recorded in m_propertySetCheckList for later merges. The library
        /// definition is returned in the first case and the passed-in one in the second.
        /// </summary>
        private CDtPropertyPaneDisplayData @createCabinetPropertyPaneData(CDtPropertyPaneData propertyPaneData,
                                                                            CDtPropertyPaneDisplayData propertyPaneDisplayData,
                                                                            List<string> m_propertySetCheckList, CDtCabinet cabinet) {
            if(cabinet.@LibraryData != null) {
                propertyPaneDisplayData = this.@m_propertyPaneDisplayDataDictionary[this.@m_libraryUniqueData];
                string itemValue = string.@Empty;
                object propertyValue;
                foreach(string visibilityPropertyId in propertyPaneDisplayData.@VisibilityPropertyIdList) {
                    // IDs without a glossary entry get an empty label.
                    if(propertyPaneDisplayData.@LabelGlossaryIdDictionary.ContainsKey(visibilityPropertyId)) {
                        itemValue = CDtBrowserLocalizeData.Instance.GetProperty(
                            propertyPaneDisplayData.@LabelGlossaryIdDictionary[visibilityPropertyId], System.Array.Empty<object>());
                    }
                    else {
                        itemValue = string.@Empty;
                    }

                    // Reflection needs both an assembly name on the definition and a property name
                    // mapped for this ID; otherwise the value is null.
                    if(propertyPaneDisplayData.@AssemblyName != null &&
                        propertyPaneDisplayData.@PropertyNameDictionary.ContainsKey(visibilityPropertyId)) {
                        try {
                            // Uses the cabinet's runtime type name, so a subclass is looked up
                            // under its own type.
                            propertyValue = CDtAssemblyHelper.@GetProperty(propertyPaneDisplayData.@AssemblyName, cabinet.@GetType().@FullName,
                                propertyPaneDisplayData.@PropertyNameDictionary[visibilityPropertyId], cabinet);
                        }
                        catch(System.MissingMethodException exception) {
                            CDtDefines.Logger.@LogErrorException(exception);
                            propertyValue = null;
                        }
                    }
                    else {
                        propertyValue = null;
                    }

                    // Format is the value's runtime type, or object when the value is null. The
                    // required, visible and edit flags come from
                    // PropertyDetailParameterDictionary, which is indexed directly by each
                    // visibility ID.
                    propertyPaneData.@AddPropertyItemData(new CDtItemProperty(visibilityPropertyId,
                        (propertyValue != null ? propertyValue.@GetType() : typeof(object)), propertyValue,
                        visibilityPropertyId, itemValue,
                        propertyPaneDisplayData.@PropertyDetailParameterDictionary[visibilityPropertyId].@IsRequired,
                        propertyPaneDisplayData.@PropertyDetailParameterDictionary[visibilityPropertyId].@IsVisible,
                        DtItemProprtyType.@BASIC_ITEM_PROPERTY, false, propertyPaneDisplayData.@PropertyDetailParameterDictionary[visibilityPropertyId].@IsUserEditable,
                        propertyPaneDisplayData.@PropertyDetailParameterDictionary[visibilityPropertyId].@IsSystemEditable), DtDisplayItemType.@Cabinet);

                    // These entries get empty sub parameters, with FOLDER as owner, no choices, no
                    // text type and zero limits.
                    propertyPaneData.@UpdateItemPropertySubParameter(visibilityPropertyId, null, false, DtTextType.@None,
                        DtPropertyOwner.@FOLDER, 0, null, null, 0, false, null);
                }

                if(cabinet.@LibraryItem != null && cabinet.@LibraryItem.@BasicProperties != null) {
                    foreach(CDtItemProperty basicProperty in cabinet.@LibraryItem.@BasicProperties) {
                        if(basicProperty.@IsVisible) {
                            // The leaf name is left out in the library case.
                            if(basicProperty.@Item.Equals("Selnevel.elroVo.FileLeafName", System.StringComparison.@OrdinalIgnoreCase)) {
                                continue;
                            }

                            propertyValue = basicProperty.@Value;
                            // The pane receives a clone made by CloneExceptValue, which is then
                            // given the original's value.
                            CDtItemProperty tempProperty = basicProperty.@CloneExceptValue();
                            tempProperty.@Value = propertyValue;

                            // Added with item type File, not Cabinet.
                            propertyPaneData.@AddPropertyItemData(tempProperty, DtDisplayItemType.@File);
                        }
                    }
                }
            }
            else {
                if(cabinet.@LibraryItem != null && cabinet.@LibraryItem.@BasicProperties != null) {
                    foreach(CDtItemProperty basicProperty in cabinet.@LibraryItem.@BasicProperties) {
                        if(basicProperty.@IsVisible) {
                            object propertyValue = basicProperty.@Value;
                            CDtItemProperty tempProperty = basicProperty.@CloneExceptValue();
                            tempProperty.@Value = propertyValue;

                            propertyPaneData.@AddPropertyItemData(tempProperty, DtDisplayItemType.@File);
                        }

                        // Recorded whether visible or not, so the cabinet merge can reject a later
                        // cabinet that has an ID this one lacks.
                        m_propertySetCheckList.Add(basicProperty.@Item);
                    }
                }
            }

            return propertyPaneDisplayData;
        }

        /// <summary>
        /// Site counterpart of createCabinetPropertyPaneData. With LibraryData, the library
        /// definition drives the pane, followed by SiteItem's visible basic properties except
        /// FileLeafName. Without it, SiteItem's visible basic properties are added and all of its
        /// basic property IDs are recorded in the check list. Entries from the definition are
        /// tagged with DtDisplayItemType.Cabinet here as well.
        /// </summary>
        private CDtPropertyPaneDisplayData @createSitePropertyPaneData(CDtPropertyPaneData propertyPaneData,
                                                                         CDtPropertyPaneDisplayData propertyPaneDisplayData,
                                                                         List<string> m_propertySetCheckList, CDtSite site) {
            if(site.@LibraryData != null) {
                // Sites share the library definition key with cabinets.
                propertyPaneDisplayData = this.@m_propertyPaneDisplayDataDictionary[this.@m_libraryUniqueData];
                string itemValue = string.@Empty;
                object propertyValue;
                foreach(string visibilityPropertyId in propertyPaneDisplayData.@VisibilityPropertyIdList) {
                    if(propertyPaneDisplayData.@LabelGlossaryIdDictionary.ContainsKey(visibilityPropertyId)) {
                        itemValue = CDtBrowserLocalizeData.Instance.GetProperty(
                            propertyPaneDisplayData.@LabelGlossaryIdDictionary[visibilityPropertyId], System.Array.Empty<object>());
                    }
                    else {
                        itemValue = string.@Empty;
                    }

                    if(propertyPaneDisplayData.@AssemblyName != null &&
                        propertyPaneDisplayData.@PropertyNameDictionary.ContainsKey(visibilityPropertyId)) {
                        try {
                            // Reads by reflection using the site's runtime type name.
                            propertyValue = CDtAssemblyHelper.@GetProperty(propertyPaneDisplayData.@AssemblyName, site.@GetType().@FullName,
                                propertyPaneDisplayData.@PropertyNameDictionary[visibilityPropertyId], site);
                        }
                        catch(System.MissingMethodException exception) {
                            CDtDefines.Logger.@LogErrorException(exception);
                            propertyValue = null;
                        }
                    }
                    else {
                        propertyValue = null;
                    }

                    propertyPaneData.@AddPropertyItemData(new CDtItemProperty(visibilityPropertyId,
                        (propertyValue != null ? propertyValue.@GetType() : typeof(object)), propertyValue,
                        visibilityPropertyId, itemValue,
                        propertyPaneDisplayData.@PropertyDetailParameterDictionary[visibilityPropertyId].@IsRequired,
                        propertyPaneDisplayData.@PropertyDetailParameterDictionary[visibilityPropertyId].@IsVisible,
                        DtItemProprtyType.@BASIC_ITEM_PROPERTY, false, propertyPaneDisplayData.@PropertyDetailParameterDictionary[visibilityPropertyId].@IsUserEditable,
                        propertyPaneDisplayData.@PropertyDetailParameterDictionary[visibilityPropertyId].@IsSystemEditable), DtDisplayItemType.@Cabinet);

                    // Same fixed default sub parameters as the cabinet builder.
                    propertyPaneData.@UpdateItemPropertySubParameter(visibilityPropertyId, null, false, DtTextType.@None,
                        DtPropertyOwner.@FOLDER, 0, null, null, 0, false, null);
                }

                if(site.@SiteItem != null && site.@SiteItem.@BasicProperties != null) {
                    foreach(CDtItemProperty basicProperty in site.@SiteItem.@BasicProperties) {
                        if(basicProperty.@IsVisible) {
                            if(basicProperty.@Item.Equals("Selnevel.elroVo.FileLeafName", System.StringComparison.@OrdinalIgnoreCase)) {
                                continue;
                            }

                            propertyValue = basicProperty.@Value;
                            CDtItemProperty tempProperty = basicProperty.@CloneExceptValue();
                            tempProperty.@Value = propertyValue;

                            propertyPaneData.@AddPropertyItemData(tempProperty, DtDisplayItemType.@File);
                        }
                    }
                }
            }
            else {
                if(site.@SiteItem != null && site.@SiteItem.@BasicProperties != null) {
                    foreach(CDtItemProperty basicProperty in site.@SiteItem.@BasicProperties) {
                        if(basicProperty.@IsVisible) {
                            object propertyValue = basicProperty.@Value;
                            CDtItemProperty tempProperty = basicProperty.@CloneExceptValue();
                            tempProperty.@Value = propertyValue;

                            propertyPaneData.@AddPropertyItemData(tempProperty, DtDisplayItemType.@File);
                        }

                        // Each SiteItem basic property ID is recorded, visible or not.
                        m_propertySetCheckList.Add(basicProperty.@Item);
                    }
                }
            }

            return propertyPaneDisplayData;
        }

        /// <summary>
        /// Scans the inherited dictionary's keys and keeps one lookup key per display item type:
        /// Cabinet for the library definition, and FOLDER and File for the other two. Keys of any
        /// other type are ignored, and if several keys share a type, the last one in enumeration
        /// order wins.
        /// </summary>
        private void @setUniqueData() {
            foreach(CDtPropertyUniqueData uniqueData in this.@m_propertyPaneDisplayDataDictionary.Keys) {
                if(uniqueData.@DisplayItemType.@Equals(DtDisplayItemType.@Cabinet)) {
                    this.m_libraryUniqueData = uniqueData;
                }
                else if(uniqueData.@DisplayItemType.@Equals(DtDisplayItemType.@FOLDER)) {
                    this.m_folderUniqueData = uniqueData;
                }
                else if(uniqueData.@DisplayItemType.@Equals(DtDisplayItemType.@File)) {
                    this.m_fileUniqueData = uniqueData;
                }
            }
        }
    }
}
