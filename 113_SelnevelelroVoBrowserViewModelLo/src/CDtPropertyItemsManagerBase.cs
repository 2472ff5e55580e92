/*
 * Builds the data behind a property pane from the items selected in a browser view, using display
 * settings read from an XML file when the object is constructed. The constructor stores the file
 * name in a static field shared by every instance. It then loads the file from the neutral data
 * folder and turns each child element of its root, together with the root's assemblyName
 * attribute, into display data. Depending on the file name, that display data is either a single
 * object or a dictionary keyed by item type. The list overload builds rows from the first selected
 * item and then checks every further item against them, clearing values that differ and returning
 * an empty pane when the shapes disagree; the single-item overload only builds the rows.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プロパティペインのアイテムリストマネージャのクラス
    /// </summary>
    public class CDtPropertyItemsManagerBase : IDtPropertyItemsManager
    {
        /// <summary>
        /// デフォルトプロパティファイルパズ
        /// </summary>
        private static string s_defaultXmlFilePath;
        /// <summary>
        /// プロパティペインの表示用データ
        /// </summary>
        private CDtPropertyPaneDisplayData m_propertyPaneDisplayData;
        /// <summary>
        /// プロパティペインの表示用データの辞書
        /// </summary>
        internal Dictionary<CDtPropertyUniqueData, CDtPropertyPaneDisplayData> m_propertyPaneDisplayDataDictionary = new Dictionary<CDtPropertyUniqueData, CDtPropertyPaneDisplayData>();

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_xmlFilePath">xmlファイルパス</param>
        public CDtPropertyItemsManagerBase(string i_xmlFilePath)
        {
            // プロパティファイルのファイル名を格納する
            s_defaultXmlFilePath = i_xmlFilePath;

            // 初期化処理を実行する
            initialize();
        }

        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// プロパティペインのデータを作成する
        /// </summary>
        /// <param name="i_selectedDirectoryItem">カレントディレクトリ</param>
        /// <param name="i_selectedItems">選択アイテム</param>
        /// <returns>プロパティペインのデータ</returns>
        public virtual CDtPropertyPaneData CreatePropertyPaneData(CDtTreeItemViewModel i_selectedDirectoryItem, IList<IDtViewItemInfo> i_selectedItems)
        {
            if (i_selectedItems == null)
            {
                // A null list is handed to CDtBrowserUtility.ValidateArgument under its parameter
                // name, and the loop below iterates whatever that call returns.
                i_selectedItems = CDtBrowserUtility.ValidateArgument<IList<IDtViewItemInfo>>(i_selectedItems, "i_selectedItems");
            }

            // The pane is filled in place across all items; every early return below discards it
            // and hands back a fresh, empty CDtPropertyPaneData instead.
            CDtPropertyPaneData propertyPaneData = new CDtPropertyPaneData();

            // プロパティペインの表示用データに存在しない追加の拡張プロパティ名を保持する
            List<string> additionalItemList = new List<string>();

            // Only the first item builds rows; each later item is compared against what the first
            // one produced.
            bool is_first = true;

            // Holds the first folder's non-visible extension properties keyed by Item, so later
            // folders can be checked against them; Dictionary.Add throws if two of them share an
            // Item.
            Dictionary<string, CDtItemProperty> hiddenExtendPropertiesDictionary = new Dictionary<string, CDtItemProperty>();

            foreach (IDtViewItemInfo selectedItem in i_selectedItems)
            {
                // Both casts are taken up front; _folderItem is non-null only for working folders
                // and drives the folder-specific checks for later items.
                CDtAbstractViewItemInfo abstractViewItemInfo = selectedItem as CDtAbstractViewItemInfo;
                CDtWorkingFolderItem _folderItem = selectedItem as CDtWorkingFolderItem;

                if (abstractViewItemInfo == null)
                {
                    // An item of any other type, at any position in the selection, ends the whole
                    // build with an empty pane.
                    return new CDtPropertyPaneData();
                }

                if (is_first)
                {
                    string glossaryText = string.Empty;
                    DtDisplayItemType tmpItemType = DtDisplayItemType.NULL;
                    // The first matching wrapper type sets both the local type and the pane's
                    // ItemType; when none matches, tmpItemType stays NULL and ItemType keeps
                    // whatever the new pane object was given.
                    if (abstractViewItemInfo is CDtCategoryRecycleBinItemWrapper)
                    {
                        tmpItemType = DtDisplayItemType.CATEGORY_RECYCLE_BIN;
                        propertyPaneData.ItemType = DtDisplayItemType.CATEGORY_RECYCLE_BIN;
                    }
                    else if (abstractViewItemInfo is CDtRecycleBinItemWrapper)
                    {
                        tmpItemType = DtDisplayItemType.RECYCLE_BIN;
                        propertyPaneData.ItemType = DtDisplayItemType.RECYCLE_BIN;
                    }
                    else if (abstractViewItemInfo is CDtWorkingFolderItem)
                    {
                        tmpItemType = DtDisplayItemType.FOLDER;
                        propertyPaneData.ItemType = DtDisplayItemType.FOLDER;
                        if (_folderItem == null)
                            return new CDtPropertyPaneData();
                    }
                    else if (abstractViewItemInfo is CDtCheckoutFolderItem)
                    {
                        tmpItemType = DtDisplayItemType.DRAWER;
                        propertyPaneData.ItemType = DtDisplayItemType.DRAWER;
                    }

                    // Each configured visible id becomes one basic row, in list order, unless the
                    // drawer rule below skips it.
                    foreach (string langId in this.m_propertyPaneDisplayData.VisibilityPropertyIdList)
                    {
                        // 用語集のキーが登録されている場合は用語集、無い場合は空文字を取得する
                        if (this.m_propertyPaneDisplayData.LabelGlossaryIdDictionary.ContainsKey(langId))
                        {
                            // The label comes from the localized glossary entry whose key the
                            // display data maps to this id.
                            glossaryText = CDtBrowserLocalizeData.Instance.GetProperty(this.m_propertyPaneDisplayData.LabelGlossaryIdDictionary[langId]);
                        }
                        else
                        {
                            glossaryText = string.Empty;
                        }

                        // The value chosen here also fixes the row's type: its runtime type, or
                        // object when it is null, so a folder row with no value is typed object.
                        object propValue;
                        // A value is read through reflection only when an assembly name is
                        // configured and the id maps to a property name; the type name passed is
                        // the item's own runtime type.
                        if (this.m_propertyPaneDisplayData.AssemblyName != null && this.m_propertyPaneDisplayData.PropertyNameDictionary.ContainsKey(langId))
                        {
                            try
                            {
                                // アセンブリを動的に読み込む
                                propValue = CDtAssemblyHelper.GetProperty(this.m_propertyPaneDisplayData.AssemblyName, abstractViewItemInfo.GetType().FullName, this.m_propertyPaneDisplayData.PropertyNameDictionary[langId], abstractViewItemInfo);

                                // For folders, a null or empty extension becomes string.Empty, so
                                // the first folder's row holds "" rather than null; the later
                                // merge relies on this to keep an empty extension instead of
                                // clearing it.
                                if (tmpItemType.Equals(DtDisplayItemType.FOLDER) && "Selnevel.elroVo.FileExtension".Equals(langId, StringComparison.Ordinal)
                                    && string.IsNullOrEmpty(Convert.ToString(propValue, Thread.CurrentThread.CurrentCulture)))
                                {
                                    propValue = string.Empty;
                                }
                            }
                            catch (MissingMethodException ex)
                            {
                                // Only MissingMethodException is caught and logged; a folder then
                                // gets null and any other item "", while other exceptions from the
                                // reflective read leave this method.
                                CDtDefines.Logger.LogErrorException(ex);

                                if (tmpItemType.Equals(DtDisplayItemType.FOLDER))
                                {
                                    propValue = null;
                                }
                                else
                                {
                                    propValue = string.Empty;
                                }
                            }
                        }
                        else
                        {
                            // Without a reflection mapping, a folder row gets no value and every
                            // other item shows its FileLeafName in that row.
                            if (tmpItemType.Equals(DtDisplayItemType.FOLDER))
                            {
                                propValue = null;
                            }
                            else
                            {
                                propValue = abstractViewItemInfo.FileLeafName;
                            }
                        }

                        bool isInputLimitedToCandidates = false;
                        // For drawers, the Id row is left out when its value is not a non-empty
                        // string, so it never reaches additionalItemList; the count check for
                        // later items depends on this.
                        if (DtDisplayItemType.DRAWER.Equals(tmpItemType))
                        {
                            // 試用IDが無い場合は表示しない
                            if ("Selnevel.elroVo.Id".Equals(langId) && string.IsNullOrEmpty(propValue as string))
                            {
                                continue;
                            }
                        }
                        else if (DtDisplayItemType.CATEGORY_RECYCLE_BIN.Equals(propertyPaneData.ItemType))
                        {
                            // Rows for a category recycle bin only accept values from their
                            // candidate list.
                            isInputLimitedToCandidates = true;
                        }

                        // プロパティ情報を作成する。
                        propertyPaneData.AddPropertyItemData(
                            new CDtItemProperty(
                            /* アイテムの識別子 */           langId,
                            /* アイテムの型 */               propValue != null ? propValue.GetType() : typeof(object),
                            /* アイテムの値 */               propValue,
                            /* アイテム名(Id) */             langId,
                            /* 表示ラベル */                 glossaryText,
                            /* 必須フラグ */                 m_propertyPaneDisplayData.PropertyDetailParameterDictionary[langId].IsRequired,
                            /* 表示フラグ */                 m_propertyPaneDisplayData.PropertyDetailParameterDictionary[langId].IsVisible,
                            /* プロパティタイプ */           DtItemProprtyType.BASIC_ITEM_PROPERTY,
                            /* 複数行入力 */                 false,
                            /* ユーザ編集可能フラグ */       m_propertyPaneDisplayData.PropertyDetailParameterDictionary[langId].IsUserEditable,
                            /* システム編集可能フラグ */     m_propertyPaneDisplayData.PropertyDetailParameterDictionary[langId].IsSystemEditable),
                            tmpItemType);
                        // Every basic row gets the same sub-parameters: no candidates, string
                        // text, owned by file and folder, maximum length 0, no change handler,
                        // priority 0 and not an approval attribute.
                        propertyPaneData.UpdateItemPropertySubParameter(langId, /* テキスト候補 */ null,
                            /* テキスト候補にセットされた値のみ入力可 */ isInputLimitedToCandidates, /* テキストのタイプ */ DtTextType.String, /* プロパティの所有者 */ DtPropertyOwner.FILE | DtPropertyOwner.FOLDER, /* 文字最大長 */ 0, /* プロパティ変更時のハンドラメソッド */ null, /* プロパティ変更時のハンドラメソッドの引数 */ null, /* プロパティの優先順 */ 0, /* 承認用の属性かどうか */ false, /* 承認者情報 */ null);

                        // Records the id so later items can be checked for the same set and number
                        // of rows.
                        additionalItemList.Add(langId);
                    }

                    // フォルダ選択時には拡張プロパティを表示する
                    if (DtDisplayItemType.FOLDER.Equals(tmpItemType))
                    {
                        // Each of the first folder's extension properties is either shown as a row
                        // or kept aside when hidden; both kinds are recorded in
                        // additionalItemList.
                        foreach (CDtItemProperty property in _folderItem.ExtendProperties)
                        {
                            if (property.IsVisible)
                            {
                                // 値を更新しても拡張プロパティに影響しないよう新たにプロパティを作る
                                // プロパティの値をフォルダ毎に更新した場合に
                                // 複数のフォルダを選択した時に正しい情報が表示できない問題を回避するための処理
                                object propValue = property.Value;
                                // The pane gets a copy carrying the same value, so clearing a
                                // merged value in the pane leaves the folder's own property
                                // untouched.
                                CDtItemProperty cloneProperty = property.CloneExceptValue();
                                cloneProperty.Value = propValue;
                                // Extension rows are registered under CABINET_FILE rather than the
                                // folder type used for the basic rows.
                                propertyPaneData.AddPropertyItemData(cloneProperty, DtDisplayItemType.CABINET_FILE);
                            }
                            else
                            {
                                // 非表示の拡張プロパティの情報を保持する
                                hiddenExtendPropertiesDictionary.Add(property.Item, property);
                            }
                            additionalItemList.Add(property.Item);
                        }

                        // Folders start editable; the check after merging a later folder may turn
                        // this off.
                        propertyPaneData.CanEdit = true;
                    }

                    // From now on each item takes the comparison branch.
                    is_first = false;
                }
                else
                {
                    // A folder must account for exactly the entries recorded from the first item:
                    // e.g. 3 visible ids plus 2 extension properties on the first folder give 5,
                    // so a later folder with 3 extension properties expects 6 and the pane comes
                    // back empty.
                    if (_folderItem != null)
                    {
                        int addedItemCount = additionalItemList.Count;
                        if (!addedItemCount.Equals(_folderItem.ExtendProperties.Count + this.m_propertyPaneDisplayData.VisibilityPropertyIdList.Count))
                            return new CDtPropertyPaneData();
                    }
                    else
                    {
                        // Non-folder items are checked against fixed counts: 4 by default, 5 for a
                        // drawer whose CDtItem has a non-empty ID, 2 for a category recycle bin;
                        // the configured list must match these numbers.
                        int itemCount = 4;
                        if (DtDisplayItemType.DRAWER.Equals(propertyPaneData.ItemType))
                        {
                            CDtItem item = abstractViewItemInfo.ItemInfo as CDtItem;

                            // The expected count follows the current item while the recorded count
                            // follows the first: if the first drawer had its Id row skipped (4
                            // entries) and a later drawer has an ID (expects 5), the pane comes
                            // back empty.
                            if (item != null && !String.IsNullOrEmpty(item.ID))
                            {
                                itemCount = 5;  // Autonaming有りの場合は｢試用ID｣1個分追加
                            }
                        }
                        else if (DtDisplayItemType.CATEGORY_RECYCLE_BIN.Equals(propertyPaneData.ItemType))
                        {
                            // Category recycle bins expect two rows.
                            itemCount = 2;
                        }

                        // フォルダの拡張プロパティを除いたプロパティ数チェック
                        int addedItemCount = additionalItemList.Count;
                        // A count different from the expected one yields an empty pane.
                        if (!addedItemCount.Equals(itemCount))
                            return new CDtPropertyPaneData();
                    }

                    // Second pass over the configured ids for the current item, to merge its
                    // values into the rows built from the first.
                    foreach (string itemName in this.m_propertyPaneDisplayData.VisibilityPropertyIdList)
                    {
                        // Every configured id, except the Id row skipped for drawers without an
                        // ID, must have produced a row for the first item. Otherwise the selection
                        // is treated as inconsistent.
                        if (!additionalItemList.Contains(itemName))
                        {
                            if (DtDisplayItemType.DRAWER.Equals(propertyPaneData.ItemType) && "Selnevel.elroVo.Id".Equals(itemName))
                                continue;
                            return new CDtPropertyPaneData();
                        }

                        // プロパティの値を更新する。
                        object propValue;
                        // The current item's value is read the same way as for the first item, but
                        // without turning an empty folder extension into "".
                        if (this.m_propertyPaneDisplayData.AssemblyName != null && this.m_propertyPaneDisplayData.PropertyNameDictionary.ContainsKey(itemName))
                        {
                            // フォルダの複数選択時はファイル名をユーザ編集不可にする
                            if (_folderItem != null && "Selnevel.elroVo.FileLeafName".Equals(itemName, StringComparison.Ordinal))
                            {
                                // With more than one folder selected, the FileLeafName row is made
                                // non-editable; the row is read, changed and stored back for each
                                // further folder.
                                CDtItemPropertyInfo localInfo = propertyPaneData.GetPropertyItemData(itemName);
                                if (localInfo != null)
                                {
                                    localInfo.ItemProperty.IsUserEditable = false;
                                    propertyPaneData.SetPropertyItemData(itemName, localInfo);
                                }
                            }

                            try
                            {
                                // アセンブリを動的に読み込む
                                propValue = CDtAssemblyHelper.GetProperty(this.m_propertyPaneDisplayData.AssemblyName, abstractViewItemInfo.GetType().FullName, this.m_propertyPaneDisplayData.PropertyNameDictionary[itemName], abstractViewItemInfo);
                            }
                            catch (MissingMethodException ex)
                            {
                                CDtDefines.Logger.LogErrorException(ex);
                                // Same fallbacks as for the first item: null for folders, "" for
                                // other items when the property is missing.
                                if (_folderItem != null)
                                {
                                    propValue = null;
                                }
                                else
                                {
                                    propValue = string.Empty;
                                }
                            }
                        }
                        else
                        {
                            // Without a reflection mapping, the value falls back to null for
                            // folders and to FileLeafName for other items.
                            if (_folderItem != null)
                            {
                                propValue = null;
                            }
                            else
                            {
                                propValue = abstractViewItemInfo.FileLeafName;
                            }
                        }

                        // 値の取得
                        object propertyValue = propertyPaneData.GetItemPropertyValue(itemName);
                        // A row whose pane value is already null, or equal to this item's value by
                        // object.Equals, is left as it is; only differing values go on to be
                        // cleared.
                        if (propertyValue == null || propertyValue.Equals(propValue))
                            continue;

                        // Extension rows need special handling because the first folder holds ""
                        // while a later folder may report null: e.g. "" against null is not equal,
                        // but both convert to empty strings, so the row stays "" instead of being
                        // cleared.
                        if (_folderItem != null && "Selnevel.elroVo.FileExtension".Equals(itemName, StringComparison.Ordinal))
                        {
                            string extProperty = Convert.ToString(propertyValue, Thread.CurrentThread.CurrentCulture);
                            string extValue = Convert.ToString(propValue, Thread.CurrentThread.CurrentCulture);

                            if (string.IsNullOrEmpty(extProperty) && string.IsNullOrEmpty(extValue))
                            {
                                // 両方空文字の場合は、空文字のままにする
                                propertyPaneData.SetItemPropertyValue(itemName, string.Empty);
                            }
                            else
                            {
                                // Extensions that truly differ are cleared like any other row.
                                propertyPaneData.ClearItemPropertyValue(itemName);
                            }
                        }
                        else
                        {
                            // 値をクリアする。
                            propertyPaneData.ClearItemPropertyValue(itemName);
                        }
                    }

                    // Every extension property of the current folder must match the first
                    // folder's: known by Item, and of the same kind as the stored copy; any
                    // mismatch yields an empty pane.
                    if (_folderItem != null)
                    {
                        foreach (CDtItemProperty itemProperty in _folderItem.ExtendProperties)
                        {
                            // An Item that the first item never recorded means the folders differ.
                            if (!additionalItemList.Contains(itemProperty.Item))
                                return new CDtPropertyPaneData();

                            if (itemProperty.IsVisible)
                            {
                                // A visible property must exist as a row, be of the same kind as
                                // that row, and appear in the pane's item list.
                                if (!propertyPaneData.ItemPropertyDataDictionary.ContainsKey(itemProperty.Item))
                                    return new CDtPropertyPaneData();
                                if (!isEqualPropertyType(propertyPaneData.GetItemProperty(itemProperty.Item), itemProperty))
                                    return new CDtPropertyPaneData();
                                if (!propertyPaneData.PropertyItemList.Contains(itemProperty.Item))
                                    return new CDtPropertyPaneData();

                                // Values that differ between folders are cleared so the pane shows
                                // no single value for them.
                                object propertyValue = propertyPaneData.GetItemPropertyValue(itemProperty.Item);

                                // 拡張子だけは別に取得する
                                if (itemProperty.Format.Equals(typeof(CDtItemExtensionProperty)))
                                {
                                    // For extension-format properties the pane value is compared
                                    // with the Value wrapped inside the CDtItemExtensionProperty,
                                    // not with the wrapper itself.
                                    CDtItemExtensionProperty extensionProperty = itemProperty.Value as CDtItemExtensionProperty;

                                    if (propertyValue != null && extensionProperty != null && !propertyValue.Equals(extensionProperty.Value))
                                    {
                                        // 値をクリアする。
                                        propertyPaneData.ClearItemPropertyValue(itemProperty.Item);
                                    }
                                }
                                else
                                {
                                    // Any other format is compared directly with the property's
                                    // value; a null pane value is never cleared.
                                    if (propertyValue != null && !propertyValue.Equals(itemProperty.Value))
                                    {
                                        // 値をクリアする。
                                        propertyPaneData.ClearItemPropertyValue(itemProperty.Item);
                                    }
                                }
                            }
                            else
                            {
                                // 非表示の拡張プロパティの整合性チェック
                                if (!hiddenExtendPropertiesDictionary.ContainsKey(itemProperty.Item))
                                {
                                    // A property hidden here but visible on the first folder is
                                    // missing from the hidden dictionary, so the selection is
                                    // treated as inconsistent.
                                    return new CDtPropertyPaneData();
                                }
                                // A hidden property must also agree in kind with the first
                                // folder's hidden copy.
                                if (!isEqualPropertyType(hiddenExtendPropertiesDictionary[itemProperty.Item], itemProperty))
                                {
                                    return new CDtPropertyPaneData();
                                }
                            }
                        }

                        // 編集可能なプロパティがない場合
                        if (propertyPaneData.EditablePropertyCount < 1)
                        {
                            // Checked again after each further folder; once no row is editable,
                            // editing is switched off for the pane.
                            propertyPaneData.CanEdit = false;
                        }
                    }
                }
            }

            // Reached only when every item passed its checks; an empty selection gives the new
            // pane with no rows.
            return propertyPaneData;
        }

        /// <summary>
        /// プロパティペインのデータを作成する。
        /// </summary>
        /// <param name="i_selectedDirectoryItem">カレントディレクトリ</param>
        /// <param name="i_selectedItem">選択アイテム</param>
        /// <returns>プロパティペインのデータ</returns>
        public virtual CDtPropertyPaneData CreatePropertyPaneData(CDtTreeItemViewModel i_selectedDirectoryItem, IDtViewItemInfo i_selectedItem)
        {
            // Single-item form: builds the rows for one item without any comparison or count
            // checks.
            CDtPropertyPaneData propertyPaneData = new CDtPropertyPaneData();

            // プロパティペインの表示用データに存在しない追加の拡張プロパティ名を保持する
            List<string> additionalItemList = new List<string>();

            Dictionary<string, CDtItemProperty> hiddenExtendPropertiesDictionary = new Dictionary<string, CDtItemProperty>();

            // A null or non-matching item makes the cast yield null, which leads to the empty pane
            // below.
            CDtAbstractViewItemInfo abstractViewItemInfo = i_selectedItem as CDtAbstractViewItemInfo;
            CDtWorkingFolderItem _folderItem = i_selectedItem as CDtWorkingFolderItem;

            if (abstractViewItemInfo == null)
            {
                return new CDtPropertyPaneData();
            }

            string glossaryText = string.Empty;
            DtDisplayItemType tmpItemType = DtDisplayItemType.NULL;
            // Only the recycle-bin wrappers are checked in this chain.
            if (abstractViewItemInfo is CDtCategoryRecycleBinItemWrapper)
            {
                tmpItemType = DtDisplayItemType.CATEGORY_RECYCLE_BIN;
                propertyPaneData.ItemType = DtDisplayItemType.CATEGORY_RECYCLE_BIN;
            }
            else if (abstractViewItemInfo is CDtRecycleBinItemWrapper)
            {
                tmpItemType = DtDisplayItemType.RECYCLE_BIN;
                propertyPaneData.ItemType = DtDisplayItemType.RECYCLE_BIN;
            }

            // This second chain runs on its own after the first, so a match here overrides a
            // recycle-bin type set above.
            if (abstractViewItemInfo is CDtCategorySearchItemWrapper)
            {
                tmpItemType = DtDisplayItemType.CATEGORY_SEARCH;
                propertyPaneData.ItemType = DtDisplayItemType.CATEGORY_SEARCH;
            }
            else if (abstractViewItemInfo is CDtWorkingFolderItem)
            {
                // Working folders get the folder rules below: null values for unmapped rows and
                // extension-property rows.
                tmpItemType = DtDisplayItemType.FOLDER;
                propertyPaneData.ItemType = DtDisplayItemType.FOLDER;
                if (_folderItem == null)
                    return new CDtPropertyPaneData();
            }
            else if (abstractViewItemInfo is CDtCheckoutFolderItem)
            {
                tmpItemType = DtDisplayItemType.DRAWER;
                propertyPaneData.ItemType = DtDisplayItemType.DRAWER;
            }

            // Same row building as for the first item of a list, but with no drawer Id skip and no
            // candidate restriction.
            foreach (string langId in this.m_propertyPaneDisplayData.VisibilityPropertyIdList)
            {
                // 用語集のキーが登録されている場合は用語集、無い場合は空文字を取得する
                if (this.m_propertyPaneDisplayData.LabelGlossaryIdDictionary.ContainsKey(langId))
                {
                    glossaryText = CDtBrowserLocalizeData.Instance.GetProperty(this.m_propertyPaneDisplayData.LabelGlossaryIdDictionary[langId]);
                }
                else
                {
                    glossaryText = string.Empty;
                }

                object propValue;
                // A reflective read is used only when an assembly name is configured and the id
                // maps to a property name.
                if (this.m_propertyPaneDisplayData.AssemblyName != null && this.m_propertyPaneDisplayData.PropertyNameDictionary.ContainsKey(langId))
                {
                    try
                    {
                        // アセンブリを動的に読み込む
                        propValue = CDtAssemblyHelper.GetProperty(this.m_propertyPaneDisplayData.AssemblyName, abstractViewItemInfo.GetType().FullName, this.m_propertyPaneDisplayData.PropertyNameDictionary[langId], abstractViewItemInfo);

                        if (tmpItemType.Equals(DtDisplayItemType.FOLDER) && "Selnevel.elroVo.FileExtension".Equals(langId, StringComparison.Ordinal)
                            && string.IsNullOrEmpty(Convert.ToString(propValue, Thread.CurrentThread.CurrentCulture)))
                        {
                            propValue = string.Empty;
                        }
                    }
                    catch (MissingMethodException ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);

                        // When the property is missing, the exception is logged and the value
                        // falls back to null for folders and "" for other items.
                        if (tmpItemType.Equals(DtDisplayItemType.FOLDER))
                        {
                            propValue = null;
                        }
                        else
                        {
                            propValue = string.Empty;
                        }
                    }
                }
                else
                {
                    // Without a mapping, folders get null and other items show their FileLeafName.
                    if (tmpItemType.Equals(DtDisplayItemType.FOLDER))
                    {
                        propValue = null;
                    }
                    else
                    {
                        propValue = abstractViewItemInfo.FileLeafName;
                    }
                }

                // プロパティ情報を作成する。
                propertyPaneData.AddPropertyItemData(
                    new CDtItemProperty(
                    /* アイテムの識別子 */           langId,
                    /* アイテムの型 */               propValue != null ? propValue.GetType() : typeof(object),
                    /* アイテムの値 */               propValue,
                    /* アイテム名(Id) */             langId,
                    /* 表示ラベル */                 glossaryText,
                    /* 必須フラグ */                 m_propertyPaneDisplayData.PropertyDetailParameterDictionary[langId].IsRequired,
                    /* 表示フラグ */                 m_propertyPaneDisplayData.PropertyDetailParameterDictionary[langId].IsVisible,
                    /* プロパティタイプ */           DtItemProprtyType.BASIC_ITEM_PROPERTY,
                    /* 複数行入力 */                 false,
                    /* ユーザ編集可能フラグ */       m_propertyPaneDisplayData.PropertyDetailParameterDictionary[langId].IsUserEditable,
                    /* システム編集可能フラグ */     m_propertyPaneDisplayData.PropertyDetailParameterDictionary[langId].IsSystemEditable),
                    tmpItemType);
                // Input is never limited to candidates here, even for a category recycle bin.
                propertyPaneData.UpdateItemPropertySubParameter(langId, /* テキスト候補 */ null,
                    /* テキスト候補にセットされた値のみ入力可 */ false, /* テキストのタイプ */ DtTextType.String, /* プロパティの所有者 */ DtPropertyOwner.FILE | DtPropertyOwner.FOLDER, /* 文字最大長 */ 0, /* プロパティ変更時のハンドラメソッド */ null, /* プロパティ変更時のハンドラメソッドの引数 */ null, /* プロパティの優先順 */ 0, /* 承認用の属性かどうか */ false, /* 承認者情報 */ null);

                additionalItemList.Add(langId);
            }

            // フォルダ選択時には拡張プロパティを表示する
            if (DtDisplayItemType.FOLDER.Equals(tmpItemType))
            {
                // Visible extension properties are added as copies under CABINET_FILE; hidden ones
                // are only collected.
                foreach (CDtItemProperty property in _folderItem.ExtendProperties)
                {
                    if (property.IsVisible)
                    {
                        // 値を更新しても拡張プロパティに影響しないよう新たにプロパティを作る
                        // プロパティの値をフォルダ毎に更新した場合に
                        // 複数のフォルダを選択した時に正しい情報が表示できない問題を回避するための処理
                        object propValue = property.Value;
                        CDtItemProperty cloneProperty = property.CloneExceptValue();
                        cloneProperty.Value = propValue;
                        propertyPaneData.AddPropertyItemData(cloneProperty, DtDisplayItemType.CABINET_FILE);
                    }
                    else
                    {
                        // 非表示の拡張プロパティの情報を保持する
                        hiddenExtendPropertiesDictionary.Add(property.Item, property);
                    }
                    additionalItemList.Add(property.Item);
                }

                // A single folder always stays editable; the editable-count check exists only in
                // the list overload.
                propertyPaneData.CanEdit = true;
            }

            // Returns the pane for this one item.
            return propertyPaneData;
        }

        /// <summary>
        /// 初期化処理を行う
        /// </summary>
        private void initialize()
        {
            // デフォルトプロパティファイルのアイテム群を取得
            XmlElement defaultPropertyFileRootNode = loadDefaultData() as XmlElement;

            // ダイアログ表示用データを初期化する
            setPropertyPaneDisplayData(defaultPropertyFileRootNode);
        }

        /// <summary>
        /// デフォルトデータを読み込む
        /// </summary>
        /// <returns>デフォルトのプロパティファイル内容</returns>
        private static IXPathNavigable loadDefaultData()
        {
            // XMLドキュメントを作る
            System.Xml.XmlDocument defaultPropertyFileInfo = new System.Xml.XmlDocument();

            // ファイルアクセスオブジェクトを生成する
            CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();

            // 設定ファイル名を結合してファイル名をフルパスにする
            string tmpXmlFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH + s_defaultXmlFilePath;

            // XMLファイルを読み込む
            xmlFileAccess.LoadXmlFile(ref defaultPropertyFileInfo, tmpXmlFilePath);

            // ドキュメントの最上部の要素を返す
            return defaultPropertyFileInfo.DocumentElement;
        }

        /// <summary>
        /// 表示用データを作成する
        /// </summary>
        /// <param name="i_defaultPropertyFileRootNode">デフォルトプロパティファイルのルートノード</param>
        private void setPropertyPaneDisplayData(IXPathNavigable i_defaultPropertyFileRootNode)
        {
            // Without a root element the method returns early and leaves both display-data fields
            // unset.
            XmlElement defaultPropertyFileRootNode = i_defaultPropertyFileRootNode as XmlElement;
            if (i_defaultPropertyFileRootNode == null)
            {
                return;
            }

            // プロパティ属性情報を取得
            XmlAttributeCollection attributeCollection = defaultPropertyFileRootNode.Attributes;
            // The assembly name comes from the root's assemblyName attribute and is empty when the
            // attribute is absent; every display-data object built below shares it.
            string assemblyName = string.Empty;
            if (attributeCollection != null)
            {
                System.Xml.XmlNode xmlAttribute = attributeCollection.GetNamedItem("assemblyName");
                if (xmlAttribute != null)
                {
                    assemblyName = xmlAttribute.Value;
                }
            }

            // Only element children are used; text, comment and other nodes are passed over.
            for (int index = 0; index < defaultPropertyFileRootNode.ChildNodes.Count; index++)
            {
                XmlElement displayProperty = defaultPropertyFileRootNode.ChildNodes[index] as XmlElement;

                if (displayProperty != null && displayProperty.Attributes != null)
                {
                    // For the cabinet file name (compared with current-culture rules), each child
                    // is filed under a key built from its itemType attribute rather than becoming
                    // the single display data.
                    if (s_defaultXmlFilePath.Equals("DefaultCabinetPropertyPaneItemInfo.xml", StringComparison.CurrentCulture))
                    {
                        string tmpPropertyType = displayProperty.Attributes.GetNamedItem("itemType").Value;
                        CDtPropertyUniqueData metaPaneusedPropertyUniqueData = null;
                        if (!string.IsNullOrEmpty(tmpPropertyType))
                        {
                            // Only Library, Folder and File map to MAIN_LIBRARY, CABINET_FOLDER
                            // and CABINET_FILE; any other itemType value adds nothing.
                            if (tmpPropertyType.Equals("Library"))
                            {
                                metaPaneusedPropertyUniqueData = new CDtPropertyUniqueData(null, DtDisplayItemType.MAIN_LIBRARY);
                                this.m_propertyPaneDisplayDataDictionary.Add(metaPaneusedPropertyUniqueData, new CDtPropertyPaneDisplayData(assemblyName, displayProperty));
                            }
                            else if (tmpPropertyType.Equals("Folder"))
                            {
                                metaPaneusedPropertyUniqueData = new CDtPropertyUniqueData(null, DtDisplayItemType.CABINET_FOLDER);
                                this.m_propertyPaneDisplayDataDictionary.Add(metaPaneusedPropertyUniqueData, new CDtPropertyPaneDisplayData(assemblyName, displayProperty));
                            }
                            else if (tmpPropertyType.Equals("File"))
                            {
                                metaPaneusedPropertyUniqueData = new CDtPropertyUniqueData(null, DtDisplayItemType.CABINET_FILE);
                                this.m_propertyPaneDisplayDataDictionary.Add(metaPaneusedPropertyUniqueData, new CDtPropertyPaneDisplayData(assemblyName, displayProperty));
                            }
                        }
                    }
                    else
                    {
                        // For every other file, each element child replaces the previous one, so
                        // the last element child is the one CreatePropertyPaneData uses; e.g. with
                        // three children, the third wins.
                        this.m_propertyPaneDisplayData = new CDtPropertyPaneDisplayData(assemblyName, displayProperty);
                    }
                }
            }
        }

        /// <summary>
        /// 拡張プロパティのタイプが等しいかを判定する
        /// </summary>
        /// <param name="i_mergedItemProperty">タイプ1</param>
        /// <param name="i_compareItemProperty">タイプ2</param>
        /// <returns>判定結果</returns>
        private static bool isEqualPropertyType(CDtItemProperty i_mergedItemProperty, CDtItemProperty i_compareItemProperty)
        {
            // Two properties count as the same kind only when their settings match; their values
            // are never compared.
            if (i_mergedItemProperty == null || i_compareItemProperty == null)
            {
                return false;
            }
            // Items are compared ordinally, ignoring case.
            if (!i_mergedItemProperty.Item.Equals(i_compareItemProperty.Item, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            // The system-editable, user-editable, visible and required flags must all match.
            if (i_mergedItemProperty.IsSystemEditable != i_compareItemProperty.IsSystemEditable)
            {
                return false;
            }
            if (i_mergedItemProperty.IsUserEditable != i_compareItemProperty.IsUserEditable)
            {
                return false;
            }
            if (i_mergedItemProperty.IsVisible != i_compareItemProperty.IsVisible)
            {
                return false;
            }
            if (i_mergedItemProperty.IsRequired != i_compareItemProperty.IsRequired)
            {
                return false;
            }
            // Display names must match under current-culture rules.
            if (!i_mergedItemProperty.DisplayName.Equals(i_compareItemProperty.DisplayName, StringComparison.CurrentCulture))
            {
                return false;
            }
            // Formats must be equal; further checks depend on that format, and any format other
            // than DateTime or string needs nothing more.
            if (i_mergedItemProperty.Format.Equals(i_compareItemProperty.Format))
            {
                // Dates must agree on whether only the date part is used.
                if (typeof(DateTime).Equals(i_mergedItemProperty.Format))
                {
                    if (i_mergedItemProperty.DateOnly != i_compareItemProperty.DateOnly)
                    {
                        return false;
                    }
                }
                else if (typeof(string).Equals(i_mergedItemProperty.Format))
                {
                    // Strings must share a TextType and must both have, or both lack, a choice
                    // list.
                    if (!i_mergedItemProperty.TextType.Equals(i_compareItemProperty.TextType))
                    {
                        return false;
                    }
                    if (i_mergedItemProperty.ChoiceItems == null)
                    {
                        if (i_compareItemProperty.ChoiceItems != null)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (i_compareItemProperty.ChoiceItems == null)
                        {
                            return false;
                        }
                        // Only the number of choices is compared: lists ["A","B"] and ["C","D"]
                        // count as equal.
                        if (i_mergedItemProperty.ChoiceItems.Count != i_compareItemProperty.ChoiceItems.Count)
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                // Different formats always mean different kinds.
                return false;
            }
            return true;
        }
        #endregion メソッド
    }
}
