/*
 * Keeps the data a property pane shows for the selected items. Each property is keyed by its Item
 * string in four parallel collections: an info dictionary, a display-order list, a dictionary of
 * initial values and a dictionary of edit values. The constructors and AddPropertyItemData fill
 * all four together. The Set, Update, Clear and Reset methods then change the item property's
 * Value along with the initial or edit entries. HasUpdated and GetUpdatedPropertiesList walk the
 * order list and compare each edit value with its initial value through CheckUpdated, which
 * chooses a comparison by the property's Format type. Extension-format values are copied into new
 * objects, so the pane's values never share an instance with the item property's own Value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;


namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    ///     プロパティパネル表示データを保持するクラス
    /// </summary>
    public class CDtPropertyPaneData
    {
        /// <remarks>アイテムプロパティ一覧プロパティ（要素：プロパティID、値：CDtItemPropertyInfoオブジェクト）</remarks>
        private Dictionary<string, CDtItemPropertyInfo> m_itemPropertyDataDictionary =
            new Dictionary<string, CDtItemPropertyInfo>();
        /// <summary>
        ///「読み取り専用」と「編集可」が混ざった場合の値を保持する。
        /// </summary>
        /// <remarks>「読み取り専用」と「編集可」が混ざった場合の値を保持する。
        ///         編集中は、Dictionary内での値管理だけで、「OK」時にアイテムプロパティ情報の値を変更する。</remarks>
        private Dictionary<string, object> m_itemPropertyEditValueDictionary = new Dictionary<string, object>();
        /// <summary>アイテム名を一覧で表示するときの順番</summary>
        private List<string> m_itemPropertyList = new List<string>();
        /// <remarks>プロパティ一覧の初期値</remarks>
        private Dictionary<string, object> m_propertyOldDataDictionary = new Dictionary<string, object>();
        /// <remarks>編集可能プロパティの数</remarks>
        private int m_editablePropertyCount;
        /// <summary>親ライブラリの情報</summary>
        private string m_parentLocation;
        /// <summary>ルートライブラリの情報</summary>
        private string m_rootLocation;
        /// <remarks>物理PC上の規定ルートライブラリの物理パス情報</remarks>
        private string m_rootLibraryLocation;
        /// <remarks>選択された表示アイテム情報リスト</remarks>
        private IList<IDtViewItemInfo> m_propertyDisplayViewItemInfoList;
        /// <remarks>選択中アイテムの種別</remarks>
        private DtDisplayItemType m_itemType;
        /// <remarks>編集されたプロパティID</remarks>
        private string m_editId = string.Empty;

        /// <summary>
        ///     アイテムプロパティ一覧
        /// </summary>
        public Dictionary<string, CDtItemPropertyInfo> ItemPropertyDataDictionary
        {
            // The live dictionary is returned, not a copy, so a caller that adds or removes
            // entries changes this instance. Its keys must stay the same as those in the order
            // list and in the two value dictionaries.
            get { return m_itemPropertyDataDictionary; }
        }

        /// <summary>
        ///     プロパティパネルで編集中または「複数項目」の場合値を保持する。
        /// </summary>
        public Dictionary<string, object> ItemPropertyEditValueDictionary
        {
            // After SetItemPropertyValue, UpdateItemPropertyValue or ResetItemPropertyValue,
            // double, int and decimal properties hold a formatted string here rather than the raw
            // number.
            get { return m_itemPropertyEditValueDictionary; }
        }

        /// <summary>
        ///     アイテム名を一覧で表示するときの順番を保持する
        /// </summary>
        public IList<string> PropertyItemList
        {
            // Insertion order of the property IDs. Index lookups in GetPropertyItemData(int) and
            // SetPropertyItemData(int) resolve through this list, and HasUpdated and
            // GetUpdatedPropertiesList iterate it.
            get { return m_itemPropertyList; }
        }

        /// <summary>
        ///     プロパティ初期値一覧
        /// </summary>
        public Dictionary<string, object> PropertyOldDataDictionary
        {
            // Baseline used by HasUpdated and GetUpdatedPropertiesList. SetItemPropertyValue
            // replaces entries here, while UpdateItemPropertyValue leaves them alone.
            get { return m_propertyOldDataDictionary; }
        }

        /// <summary>
        ///     編集可能なプロパティ数
        /// </summary>
        public int EditablePropertyCount
        {
            // Raised by each AddPropertyItemData call for a user-editable property and fully
            // recounted by SetPropertyItemData(string). The constructors do not change it.
            get { return m_editablePropertyCount; }
        }

        /// <summary>
        ///     親ライブラリの物理パス情報
        /// </summary>
        public string ParentLocation
        {
            get { return m_parentLocation; }
            set { m_parentLocation = value; }
        }

        /// <summary>
        ///     ルートライブラリの物理パス情報
        /// </summary>
        public string RootLocation
        {
            get { return m_rootLocation; }
            set { m_rootLocation = value; }
        }

        /// <summary>
        ///     選択された表示アイテム情報
        /// </summary>
        public IList<IDtViewItemInfo> PropertyDisplayViewItemInfoList
        {
            // Stays null until a SetSelectedItemsList overload receives a non-null item, or a
            // non-empty list.
            get { return m_propertyDisplayViewItemInfoList; }
        }

        /// <summary>
        ///     物理PC上の規定ルートライブラリ情報を取得、設定する
        /// </summary>
        public string RootLibraryLocation
        {
            get { return m_rootLibraryLocation; }
            set { m_rootLibraryLocation = value; }
        }

        /// <summary>
        /// 編集可能かどうかのフラグを取得、設定する
        /// </summary>
        public bool CanEdit { get; set; }

        /// <summary>
        /// プロパティを選択し元の値に戻す操作を行ったかどうかのフラグを取得、設定する
        /// </summary>
        public bool IsOldEditMode { get; set; }

        /// <summary>
        ///     プロパティの編集を行ったプロパティID
        /// </summary>
        public string EditId
        {
            // ResetItemPropertyValue writes the ID of the property it reset here.
            get { return m_editId; }
            set { m_editId = value; }
        }

        #region #11 プロパティパネル表示データを保持するクラスに、選択アイテム種別と自動展開かどうかをセットするプロパティを追加する
        /// <summary>
        /// プロパティパネルで表示する選択アイテム種別を取得、設定する
        /// </summary>
        public DtDisplayItemType ItemType
        {
            // Also set by the list constructors, which pass the same value to every
            // CDtItemPropertyInfo they create.
            get { return m_itemType; }
            set { m_itemType = value; }
        }

        /// <summary>
        /// ライブラリ作成/リネーム/インポート完了後に当該ライブラリが自動的にツリー表示展開されたかどうかのフラグ（プロパティパネル表示データ格納用）
        /// </summary>
        public bool IsAutoUpdate { get; set; }

        #region #32 ファイルを上書きする際に確認メッセージを表示する
        /// <summary>
        /// ファイル上書きの際に、ファイルが更新されていることを示す上書き警告メッセージを表示したかどうか
        /// </summary>
        public bool IsShownMessageWithCheck { get; set; }
        #endregion
        #endregion

        /// <summary>
        ///     プロパティパネル表示データを保持するクラスを生成する
        /// </summary>
        public CDtPropertyPaneData()
        {
        }

        /// <summary>
        ///     プロパティパネル表示データを保持するクラスを生成する
        /// </summary>
        /// <param name="i_list">表示するアイテムプロパティ（アイテム名をKeyに持つCDtItemProperty）のリスト</param>
        /// <param name="i_itemType">選択中アイテムの種別</param>
        [System.CLSCompliant(false)]
        public CDtPropertyPaneData(IList<CDtItemProperty> i_list, DtDisplayItemType i_itemType)
        {
            // Properties from this constructor never go through setExtensionProperty, so extension
            // values are not copied here.
            m_itemType = i_itemType;
            // A null list gives an instance with four empty collections.
            if (null != i_list)
            {
                foreach (var property in i_list)
                {
                    // Invisible properties are skipped entirely, so no ID for them reaches any
                    // collection. An invisible property's ID therefore makes later indexer lookups
                    // throw KeyNotFoundException.
                    if (property.IsVisible)
                    {
                        // Dictionary.Add throws on a duplicate or null Item. A repeated ID in the
                        // list therefore stops construction at its second occurrence.
                        m_itemPropertyDataDictionary.Add(property.Item, new CDtItemPropertyInfo(property, i_itemType));
                        m_itemPropertyList.Add(property.Item);

                        // The initial entry and the edit entry below both hold the same Value
                        // reference, so a fresh instance reports no updates.
                        m_propertyOldDataDictionary.Add(property.Item, property.Value);

                        // Edit value starts equal to the initial value; the pane changes it later.
                        m_itemPropertyEditValueDictionary.Add(property.Item, property.Value);
                    }
                }
            }
        }

        /// <summary>
        /// プロパティパネル表示データを保持するクラスを生成する（CA用）
        /// </summary>
        /// <param name="i_basicList">表示するアイテムプロパティ（ファイル固定プロパティ）リスト</param>
        /// <param name="i_extendList">表示するアイテムプロパティ（ファイル拡張プロパティ）リスト</param>
        /// <param name="i_itemType">選択中アイテムの種別</param>
        [System.CLSCompliant(false)]
        public CDtPropertyPaneData(IList<CDtItemProperty> i_basicList, IList<CDtItemProperty> i_extendList,
                                   DtDisplayItemType i_itemType)
        {
            // Basic properties are added first and extended ones after, so the display order lists
            // every basic property before any extended one.
            m_itemType = i_itemType;
            if (null != i_basicList)
            {
                // Same per-property steps as the single-list constructor.
                foreach (var property in i_basicList)
                {
                    if (property.IsVisible)
                    {
                        // An ID present in both lists throws ArgumentException when the extended
                        // copy is added.
                        m_itemPropertyDataDictionary.Add(property.Item, new CDtItemPropertyInfo(property, i_itemType));
                        m_itemPropertyList.Add(property.Item);
                        m_propertyOldDataDictionary.Add(property.Item, property.Value);
                        m_itemPropertyEditValueDictionary.Add(property.Item, property.Value);
                    }
                }
            }
            // Either list may be null on its own; only the non-null one contributes.
            if (null != i_extendList)
            {
                foreach (var property in i_extendList)
                {
                    if (property.IsVisible)
                    {
                        // Extended properties get the same item type and go through the same four
                        // inserts.
                        m_itemPropertyDataDictionary.Add(property.Item, new CDtItemPropertyInfo(property, i_itemType));
                        m_itemPropertyList.Add(property.Item);
                        m_propertyOldDataDictionary.Add(property.Item, property.Value);
                        m_itemPropertyEditValueDictionary.Add(property.Item, property.Value);
                    }
                }
            }
        }

        /// <summary>
        ///     編集可能プロパティ、それ以外のプロパティそれぞれで1件ずつ呼び出され、
        ///     プロパティ一覧とプロパティに表示するデータを保持する
        /// </summary>
        /// <param name="i_itemProperty">プロパティ一覧とプロパティに表示するデータ</param>
        /// <param name="i_itemType">選択中アイテムの種別</param>
        [System.CLSCompliant(false)]
        public void AddPropertyItemData(CDtItemProperty i_itemProperty, DtDisplayItemType i_itemType)
        {
            // null 参照以下の判定は一つのメソッド内で初期化してしまうと、StyleCop に引っかかるため、処理を一つのメソッドに集約できない。
            if (null == i_itemProperty)
            {
                // Reached only for a null argument. Whatever ValidateArgument returns replaces the
                // argument and is dereferenced on the next check.
                i_itemProperty = CDtBrowserUtility.ValidateArgument<CDtItemProperty>(i_itemProperty, "i_itemProperty");
            }

            // IsVisibleがfalseか、Nullの場合、プロパティパネルに表示しない
            if (i_itemProperty.IsVisible && (false == string.IsNullOrEmpty(i_itemProperty.Item)))
            {
                // This overload always marks the property as fully acquired by passing true.
                setExtensionProperty(i_itemProperty, i_itemType, true);

                if (i_itemProperty.IsUserEditable)
                {
                    // Only properties that passed the visibility and non-empty-ID test count. For
                    // example, adding three visible properties of which two are user-editable
                    // leaves the count at 2.
                    m_editablePropertyCount++;
                }
            }
        }

        /// <summary>
        /// プロパティを追加
        /// <para></para>
        /// このメソッドは、情報取得処理が完了していない場合はプロパティ修正を抑止する場面で使用する
        /// </summary>
        /// <param name="i_itemProperty">プロパティ</param>
        /// <param name="i_itemType">選択アイテム種別</param>
        /// <param name="i_isCompletedAcquisition">情報取得処理が完了しているかどうか</param>
        [System.CLSCompliant(false)]
        public void AddPropertyItemData(CDtItemProperty i_itemProperty, DtDisplayItemType i_itemType, bool i_isCompletedAcquisition)
        {
            // null 参照以下の判定は一つのメソッド内で初期化してしまうと、StyleCop に引っかかるため、処理を一つのメソッドに集約できない。
            if (null == i_itemProperty)
            {
                // Same null handling as the two-argument overload.
                i_itemProperty = CDtBrowserUtility.ValidateArgument<CDtItemProperty>(i_itemProperty, "i_itemProperty");
            }

            // IsVisibleがfalseか、Nullの場合、プロパティパネルに表示しない
            if (i_itemProperty.IsVisible && (false == string.IsNullOrEmpty(i_itemProperty.Item)))
            {
                // The caller's acquisition flag is stored in the new CDtItemPropertyInfo, and
                // UpdateIsCompletedAcquisition can change it later.
                setExtensionProperty(i_itemProperty, i_itemType, i_isCompletedAcquisition);

                if (i_itemProperty.IsUserEditable)
                {
                    // Counting matches the two-argument overload.
                    m_editablePropertyCount++;
                }
            }
        }

        /// <summary>
        ///     アイテムに表示するデータを取得する
        /// </summary>
        /// <param name="i_listNum">編集可能アイテム番号</param>
        /// <returns>発見したアイテム一覧の中にあるアイテム情報</returns>
        public CDtItemPropertyInfo GetPropertyItemData(int i_listNum)
        {
            // Only the upper bound is checked. With three properties, index 3 returns null, while
            // index -1 reaches the List indexer and throws ArgumentOutOfRangeException.
            if (i_listNum < m_itemPropertyList.Count)
            {
                // The index selects an ID from the order list, and the ID selects the info.
                return m_itemPropertyDataDictionary[m_itemPropertyList[i_listNum]];
            }
            return null;
        }

        /// <summary>
        ///     アイテムに表示するデータを取得する
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <returns>発見したアイテム一覧の中にあるアイテム情報</returns>
        public CDtItemPropertyInfo GetPropertyItemData(string i_propertyId)
        {
            // An unknown ID returns null. A null ID makes ContainsKey throw ArgumentNullException.
            if (m_itemPropertyDataDictionary.ContainsKey(i_propertyId))
            {
                return m_itemPropertyDataDictionary[i_propertyId];
            }
            return null;
        }

        /// <summary>
        ///     アイテムプロパティを取得する
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <returns>アイテムプロパティ</returns>
        [System.CLSCompliant(false)]
        public CDtItemProperty GetItemProperty(string i_propertyId)
        {
            if (m_itemPropertyDataDictionary.ContainsKey(i_propertyId))
            {
                // Returns the CDtItemProperty held inside the info, the same object the setters
                // modify.
                return m_itemPropertyDataDictionary[i_propertyId].ItemProperty;
            }
            return null;
        }

        /// <summary>
        ///     アイテムプロパティの値を取得する
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <returns>アイテムプロパティの値</returns>
        public object GetItemPropertyValue(string i_propertyId)
        {
            if (m_itemPropertyDataDictionary.ContainsKey(i_propertyId))
            {
                // Format is compared by exact Type equality; a subclass of the extension type
                // takes the else branch.
                if (m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (CDtItemExtensionProperty)))
                {
                    // 個別の値はCDtExtensionPropertyのValueに入っている。
                    var arguments = m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Value as CDtItemExtensionProperty;
                    if (arguments != null)
                    {
                        // For extension properties, the caller gets the inner value, not the
                        // wrapper object.
                        return arguments.Value;
                    }
                }
                else
                {
                    // All non-extension formats return the raw Value as stored.
                    return m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Value;
                }
            }
            // Reached for an unknown ID, or for an extension-format property whose Value is not a
            // CDtItemExtensionProperty.
            return null;
        }

        /// <summary>
        ///     アイテムに表示するデータを設定する
        /// </summary>
        /// <param name="i_listNum">リストの項目</param>
        /// <param name="i_propertyInfo">アイテム情報</param>
        public void SetPropertyItemData(int i_listNum, CDtItemPropertyInfo i_propertyInfo)
        {
            // An index outside the order list throws before anything is removed. The order list
            // itself is unchanged because the ID stays the same.
            m_itemPropertyDataDictionary.Remove(m_itemPropertyList[i_listNum]);
            // Unlike the string overload, this one leaves the editable count as it was.
            m_itemPropertyDataDictionary.Add(m_itemPropertyList[i_listNum], i_propertyInfo);
        }

        /// <summary>
        ///     アイテムに表示するデータを設定する
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_propertyInfo">アイテム情報</param>
        public void SetPropertyItemData(string i_propertyId, CDtItemPropertyInfo i_propertyInfo)
        {
            // Dictionaryで値の再設定だけする
            m_itemPropertyDataDictionary.Remove(i_propertyId);
            // If the ID was not present, Remove just returns false and Add inserts a new entry.
            // That ID is not in the order list, so the update checks never visit it.
            m_itemPropertyDataDictionary.Add(i_propertyId, i_propertyInfo);

            // Recounts editable properties over every info, because the replaced info may differ
            // in IsUserEditable.
            setEditableCount();
        }

        /// <summary>
        ///     プロパティアイテムのValueを更新する
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_value">設定値</param>
        public void SetItemPropertyValue(string i_propertyId, object i_value)
        {
            // 値にExpensionPropertyが入っている場合、新しいオブジェクトを作り直す
            var extensionProperty = i_value as CDtItemExtensionProperty;
            // Extension values take a separate path so the dictionaries get their own object
            // instead of the caller's.
            if (extensionProperty != null)
            {
                // One copy is made, and the same copy goes into both the initial and the edit
                // dictionary. The item property itself receives i_value unchanged.
                var newValue = new CDtItemExtensionProperty(extensionProperty.Format,
                                                            extensionProperty.PropertyType,
                                                            extensionProperty.Value);

                // An unknown ID throws KeyNotFoundException here, before either value dictionary
                // is touched.
                m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Value = i_value;
                // The new value becomes the baseline, so the update checks compare later edits
                // against it.
                m_propertyOldDataDictionary[i_propertyId] = newValue;
                // Same object reference as the initial entry just written.
                m_itemPropertyEditValueDictionary[i_propertyId] = newValue;
            }
            else
            {
                // ItemPropertyは参照型なので、ValueのSetだけすれば反映される
                m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Value = i_value;
                // The baseline is replaced here too, unlike in UpdateItemPropertyValue.
                m_propertyOldDataDictionary[i_propertyId] = i_value;

                // PropertyPaneControlのTextBoxにValueを表示させるのでValue値をEditValueに再セットする
                if (m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (double)) ||
                    m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (int)) ||
                    m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (decimal)))
                {
                    // 数値型は桁数と小数点以下の数を指定するための文字列フォーマット加工を施した文字列を設定する
                    m_itemPropertyEditValueDictionary[i_propertyId] = CDtBrowserConvertUtility.ParseToString(i_value);
                }
                else
                {
                    // Formats outside double, int and decimal, long included, keep the raw object
                    // as the edit value.
                    m_itemPropertyEditValueDictionary[i_propertyId] = i_value;
                }
            }
        }

        /// <summary>
        ///     プロパティアイテムのValueを更新する
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_value">設定値</param>
        public void UpdateItemPropertyValue(string i_propertyId, object i_value)
        {
            // ItemPropertyは参照型なので、ValueのSetだけすれば反映される
            m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Value = i_value;

            // PropertyPaneControlのTextBoxにValueを表示させるのでValue値をEditValueに再セットする
            if (m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (double)) ||
                m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (int)) ||
                m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (decimal)))
            {
                // 数値型は桁数と小数点以下の数を指定するための文字列フォーマット加工を施した文字列を設定する
                m_itemPropertyEditValueDictionary[i_propertyId] = CDtBrowserConvertUtility.ParseToString(i_value);
            }
            else
            {
                // Unlike SetItemPropertyValue, the initial-value entry is left untouched, so
                // HasUpdated compares this new edit value against the earlier baseline.
                m_itemPropertyEditValueDictionary[i_propertyId] = i_value;
            }
        }

        /// <summary>
        ///     アイテムプロパティの付加パラメータを更新する
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_choiceItems">項目リスト</param>
        /// <param name="i_dateOnly">日付のみかどうか</param>
        /// <param name="i_textType">テキストタイプ</param>
        /// <param name="i_owner">オーナ</param>
        /// <param name="i_maxLength">文字列再大長</param>
        /// <param name="i_maxValue">入力値の最大値</param>
        /// <param name="i_minValue">入力値の最小値</param>
        /// <param name="i_decimalCount">小数点以下の桁数</param>
        /// <param name="i_isNullable">Boolean型をNullableで扱うかどうか</param>
        /// <param name="i_defaultValue"> デフォルト値</param>
        [System.CLSCompliant(false)]
        public void UpdateItemPropertySubParameter(string i_propertyId,
                                                   IList<object> i_choiceItems,
                                                   bool i_dateOnly,
                                                   DtTextType i_textType,
                                                   DtPropertyOwner i_owner,
                                                   int i_maxLength,
                                                   object i_maxValue,
                                                   object i_minValue,
                                                   int i_decimalCount,
                                                   bool i_isNullable,
                                                   object i_defaultValue)
        {
            // A null choice list keeps whatever choices the property already has. Every other
            // parameter below is overwritten unconditionally.
            if (null != i_choiceItems)
            {
                // An unknown ID throws KeyNotFoundException at the first indexer access, here or
                // on the DateOnly line.
                m_itemPropertyDataDictionary[i_propertyId].ItemProperty.SetChoiceItems(i_choiceItems);
            }
            m_itemPropertyDataDictionary[i_propertyId].ItemProperty.DateOnly = i_dateOnly;
            m_itemPropertyDataDictionary[i_propertyId].ItemProperty.TextType = i_textType;
            m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Owner = i_owner;
            m_itemPropertyDataDictionary[i_propertyId].ItemProperty.MaxLength = i_maxLength;
            m_itemPropertyDataDictionary[i_propertyId].ItemProperty.MaxValue = i_maxValue;
            m_itemPropertyDataDictionary[i_propertyId].ItemProperty.MinValue = i_minValue;
            m_itemPropertyDataDictionary[i_propertyId].ItemProperty.DecimalCount = i_decimalCount;
            m_itemPropertyDataDictionary[i_propertyId].ItemProperty.IsBooleanNullable = i_isNullable;
            m_itemPropertyDataDictionary[i_propertyId].ItemProperty.DefaultValue = i_defaultValue;
        }

        /// <summary>
        ///     アイテムプロパティのValueをクリアする（不明プロパティを意図的に削除する場合に使う）
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        public void ClearItemPropertyValue(string i_propertyId)
        {
            // An unknown ID throws KeyNotFoundException before anything is cleared.
            var property = m_itemPropertyDataDictionary[i_propertyId];
            // Extension properties keep their wrapper objects and only have their inner Value
            // cleared.
            if (property.ItemProperty.Format.Equals(typeof (CDtItemExtensionProperty)))
            {
                var itemProperty = property.ItemProperty.Value as CDtItemExtensionProperty;
                if (itemProperty != null)
                {
                    // Clears the inner value of the object the item property holds.
                    itemProperty.Value = null;
                }

                // For properties added through setExtensionProperty, this entry and the edit entry
                // are the same object, so the two clears below hit one instance.
                var oldEditProperty = m_propertyOldDataDictionary[i_propertyId] as CDtItemExtensionProperty;
                if (oldEditProperty != null)
                {
                    // A wrapper that is not an extension object is left as it is.
                    oldEditProperty.Value = null;
                }

                var editProperty = m_itemPropertyEditValueDictionary[i_propertyId] as CDtItemExtensionProperty;
                if (editProperty != null)
                {
                    // Clearing here makes the pane show an empty value for the property.
                    editProperty.Value = null;
                }
            }
            else
            {
                // ItemPropertyは参照型なので、ValueのSetだけすれば反映される
                m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Value = null;
                // Baseline and edit value both become null, so the cleared property does not count
                // as changed against its initial value.
                m_propertyOldDataDictionary[i_propertyId] = null;
                // The item property, the baseline and the edit value all end up null together.
                m_itemPropertyEditValueDictionary[i_propertyId] = null;
            }
        }

        /// <summary>
        ///     アイテムプロパティのValueを初期値に戻す
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        public void ResetItemPropertyValue(string i_propertyId)
        {
            // An unknown ID throws KeyNotFoundException before any change.
            var oldValue = m_propertyOldDataDictionary[i_propertyId];

            // ExtensionPropertyの場合は新しいオブジェクトを作りなおす。
            var extensionProperty = oldValue as CDtItemExtensionProperty;
            // For extension baselines, a fresh copy is made, so later edits cannot alter the
            // stored initial object.
            if (extensionProperty != null)
            {
                // The same new copy is given to the item property and to the edit dictionary. The
                // baseline object stays separate, so each reset copies again.
                var newProperty = new CDtItemExtensionProperty(extensionProperty.Format,
                                                               extensionProperty.PropertyType,
                                                               extensionProperty.Value);

                // Extensionのプロパティにプロパティの初期値を戻す。
                m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Value = newProperty;
                m_itemPropertyEditValueDictionary[i_propertyId] = newProperty;

                // Records which property was reset, as the non-extension path does.
                EditId = i_propertyId;

                // Returning here skips the numeric formatting below, which does not apply to
                // extension values.
                return;
            }

            // ItemPropertyは参照型なので、ValueのSetだけすれば反映される
            m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Value = oldValue;

            // PropertyPaneControlのTextBoxにValueを表示させるのでValue値をEditValueに再セットする
            if (m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (double)) ||
                m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (int)) ||
                m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (decimal)))
            {
                // 数値型は桁数と小数点以下の数を指定するための文字列フォーマット加工を施した文字列を設定する
                m_itemPropertyEditValueDictionary[i_propertyId] = CDtBrowserConvertUtility.ParseToString(oldValue);
            }
            else
            {
                // Non-numeric baselines are restored as the same object stored in the initial
                // dictionary.
                m_itemPropertyEditValueDictionary[i_propertyId] = oldValue;
            }

            // EditId always ends as the last reset property's ID, whichever path was taken.
            EditId = i_propertyId;
        }

        /// <summary>
        ///     情報取得処理が完了しているかを更新する
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_isCompletedAcquisition">情報取得処理が完了しているかどうか</param>
        public void UpdateIsCompletedAcquisition(string i_propertyId, bool i_isCompletedAcquisition)
        {
            // Only the info's flag changes; the property's values are not touched.
            m_itemPropertyDataDictionary[i_propertyId].IsCompletedAcquisition = i_isCompletedAcquisition;
        }

        /// <summary>
        ///     インスタンス内の全プロパティの編集値と編集前の値が異なるかを判定する
        /// </summary>
        /// <returns>true:異なるプロパティが1件以上ある false:異なるプロパティが1件もない</returns>
        public bool HasUpdated()
        {
            // 編集前と編集後のコレクションの要素数は常に同じ
            foreach (var propertyId in m_itemPropertyList)
            {
                // Passing true compares each edit value with the stored initial value, not with
                // the item property's current Value.
                var result = CheckUpdated(propertyId, true);

                // Null means CheckUpdated has no comparison for this Format, so the
                // unknown-property check decides instead.
                if (!result.HasValue)
                {
                    // プロパティの型[String|DateTime|Double]の判定メソッドはnullを次のif文で判定するが、
                    // 不明プロパティはいずれにも当たらないので直接ここで判定する。
                    if (CDtPropertyCheckUtility.CheckUnknownPropertyUpdated(m_itemPropertyEditValueDictionary[propertyId],
                                                                            m_propertyOldDataDictionary[propertyId]))
                    {
                        // Stops at the first changed property in display order; later properties
                        // are not checked.
                        return true;
                    }
                    // An unknown-format property that has not changed moves on to the next ID.
                    continue;
                }
                if (result.Value)
                {
                    return true;
                }
            }
            // Also returned for an empty instance with no properties.
            return false;
        }

        /// <summary>
        ///     編集値と指定された値が異なるかを判定する※「String」型を判定する場合は呼び出し側でnullチェックを行うこと※
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_isOldValue">もとの値か現在の値か</param>
        /// <returns>true:異なる false:変わらない、null：判定対象外のプロパティ型</returns>
        protected bool? CheckUpdated(string i_propertyId, bool i_isOldValue)
        {
            // Relies on every ID in the order list also being a key here. If one is missing, this
            // throws KeyNotFoundException.
            var editedvalue = m_itemPropertyEditValueDictionary[i_propertyId];
            // When i_isOldValue is true the baseline dictionary supplies the value; when false,
            // the item property's current Value does.
            var oldValue = GetOldValue(i_propertyId, i_isOldValue);
            // Formats are matched by exact Type equality. For example, typeof(int?) matches none
            // of the branches and ends at the null return.
            if (m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (string)))
            {
                if (CDtPropertyCheckUtility.CheckStringUpdated(editedvalue, oldValue))
                {
                    return true;
                }
            }
            else if (m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (double)))
            {
                // Doubles use the dedicated double comparison, whatever form the edit value holds.
                if (CDtPropertyCheckUtility.CheckDoubleUpdated(editedvalue, oldValue))
                {
                    return true;
                }
            }
            else if (m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (DateTime)))
            {
                // The as DateTime? casts give null for string or null values. When either side
                // holds a real DateTime, the date comparison runs with the property's DateOnly
                // setting.
                var editedDate = editedvalue as DateTime?;
                var oldDate = oldValue as DateTime?;
                if (editedDate.HasValue || oldDate.HasValue)
                {
                    // DateOnly is passed so the comparison can apply the property's date-only
                    // setting.
                    if (CDtPropertyCheckUtility.CheckDateTimeUpdated(editedvalue,
                                                                     oldValue,
                                                                     m_itemPropertyDataDictionary[i_propertyId].ItemProperty.DateOnly))
                    {
                        return true;
                    }
                }
                else if (CDtPropertyCheckUtility.CheckStringUpdated(editedvalue, oldValue))
                {
                    // DateTimeプロパティに値が入っていない場合Stringと同じ判定をする
                    return true;
                }
            }
            else if (m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (bool)))
            {
                // Booleans use the dedicated boolean comparison, whatever form the edit value
                // holds.
                if (CDtPropertyCheckUtility.CheckBooleanPropertyUpdated(editedvalue, oldValue))
                {
                    return true;
                }
            }
            else if (m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (long)))
            {
                // Long values have their own comparison, even though the setters leave them
                // unformatted.
                if (CDtPropertyCheckUtility.CheckInt64PropertyUpdated(editedvalue, oldValue))
                {
                    return true;
                }
            }
            else if (m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (int)))
            {
                // Int values are compared by the Int32 helper.
                if (CDtPropertyCheckUtility.CheckInt32PropertyUpdated(editedvalue, oldValue))
                {
                    return true;
                }
            }
            else if (m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (decimal)))
            {
                // Decimal values are compared by the decimal helper.
                if (CDtPropertyCheckUtility.CheckDecimalPropertyUpdated(editedvalue, oldValue))
                {
                    return true;
                }
            }
            else if (m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Format.Equals(typeof (CDtItemExtensionProperty)))
            {
                // Extension properties compare the two wrapper objects through the helper.
                if (CDtPropertyCheckUtility.CheckExtensionPropertyUpdated(editedvalue, oldValue))
                {
                    return true;
                }
            }
            else
            {
                // 判定対象外のプロパティ
                return null;
            }

            // A handled format whose helper found no difference ends here.
            return false;
        }

        /// <summary>
        ///     指定されたプロパティIDに対する初期値または現在の値を取得する
        /// </summary>
        /// <param name="i_propertyId">プロパティID</param>
        /// <param name="i_isOldValue">もとの値か現在の値か</param>
        /// <returns>データ型に依存しない値</returns>
        protected object GetOldValue(string i_propertyId, bool i_isOldValue)
        {
            if (i_isOldValue)
            {
                // Baseline value kept in the initial dictionary.
                return m_propertyOldDataDictionary[i_propertyId];
            }

            // Current value held by the item property; this throws KeyNotFoundException for an
            // unknown ID.
            return m_itemPropertyDataDictionary[i_propertyId].ItemProperty.Value;
        }

        /// <summary>
        ///     更新のあったプロパティIDのみを取得する※「String」型の判定にnullを除く※
        /// </summary>
        /// <returns>更新プロパティリスト（型無し）</returns>
        [System.CLSCompliant(false)]
        public IList<CDtItemProperty> GetUpdatedPropertiesList()
        {
            // A new list is built on every call, so the caller may change it freely.
            IList<CDtItemProperty> editList = new List<CDtItemProperty>();

            // 編集前と編集後のコレクションの要素数は常に同じ
            foreach (var propertyId in m_itemPropertyList)
            {
                // Comparison is against the stored initial values, the same as in HasUpdated.
                var result = CheckUpdated(propertyId, true);

                // Unhandled formats use their own rule. The edit value counts as empty when it is
                // null, an empty string or not a string at all, and then it is an update only if
                // the baseline is non-null. For example, edit "" with baseline 5 is added, while
                // edit "" with baseline null is not.
                if (!result.HasValue)
                {
                    // 判定対象外のプロパティは、編集値が空で初期値がある場合に更新ありとする
                    if (string.IsNullOrEmpty(m_itemPropertyEditValueDictionary[propertyId] as string) &&
                        m_propertyOldDataDictionary[propertyId] != null)
                    {
                        // The list carries the CDtItemProperty objects themselves, not the edit
                        // values.
                        editList.Add(m_itemPropertyDataDictionary[propertyId].ItemProperty);
                    }

                    // Unhandled formats never reach the result check below.
                    continue;
                }
                if (result.Value)
                {
                    // Properties appear in display order.
                    editList.Add(m_itemPropertyDataDictionary[propertyId].ItemProperty);
                }
            }
            // Empty when nothing changed or there are no properties.
            return editList;
        }

        /// <summary>
        ///     選択されている表示アイテムを取得する
        /// </summary>
        /// <param name="i_selectedViewItemInfo">選択されたアイテムの表示アイテム情報</param>
        public void SetSelectedItemsList(IDtViewItemInfo i_selectedViewItemInfo)
        {
            // A null argument leaves the current selection exactly as it was.
            if (i_selectedViewItemInfo != null)
            {
                if (m_propertyDisplayViewItemInfoList == null)
                {
                    // Created lazily, with room for the single item.
                    m_propertyDisplayViewItemInfoList = new List<IDtViewItemInfo>(1);
                }
                else
                {
                    // Any earlier selection is dropped, so the list ends up holding only this
                    // item.
                    m_propertyDisplayViewItemInfoList.Clear();
                }
                m_propertyDisplayViewItemInfoList.Add(i_selectedViewItemInfo);
            }
        }

        #region #58 プロパティパネル内に表示アイテムのプロパティをすべて表示する
        /// <summary>
        /// 選択されているアイテムを取得する
        /// </summary>
        /// <param name="i_selectedItemsList">選択アイテムのリスト</param>
        public void SetSelectedItemsList(IList i_selectedItemsList)
        {
            // A null or empty argument clears an existing list but does not create one.
            if (i_selectedItemsList != null && i_selectedItemsList.Count > 0)
            {
                if (m_propertyDisplayViewItemInfoList == null)
                {
                    // Capacity matches the incoming count.
                    m_propertyDisplayViewItemInfoList = new List<IDtViewItemInfo>(i_selectedItemsList.Count);
                }
                else
                {
                    m_propertyDisplayViewItemInfoList.Clear();
                }
                for (var count = 0; count < i_selectedItemsList.Count; count++)
                {
                    var dtViewItemInfo = i_selectedItemsList[count] as IDtViewItemInfo;
                    // One element that is not an IDtViewItemInfo empties the whole list and stops,
                    // so a mixed input leaves no selection.
                    if (null == dtViewItemInfo)
                    {
                        m_propertyDisplayViewItemInfoList.Clear();
                        return;
                    }
                    // Items keep their incoming order.
                    m_propertyDisplayViewItemInfoList.Add(dtViewItemInfo);
                }
            }
            else
            {
                if (m_propertyDisplayViewItemInfoList != null)
                {
                    // Clearing keeps the list object, so PropertyDisplayViewItemInfoList stays
                    // non-null once it has been created.
                    m_propertyDisplayViewItemInfoList.Clear();
                }
            }
        }
        #endregion

        /// <summary>
        ///     編集可能プロパティ数カウントを更新する
        /// </summary>
        /// <returns>編集可能プロパティ数</returns>
        private int setEditableCount()
        {
            // Resets to zero and recounts from the dictionary, instead of adjusting the previous
            // total.
            m_editablePropertyCount = 0;

            if (m_itemPropertyDataDictionary != null)
            {
                foreach (var info in m_itemPropertyDataDictionary.Values)
                {
                    // Infos with a null ItemProperty are skipped rather than counted.
                    if (info.ItemProperty != null)
                    {
                        if (info.ItemProperty.IsUserEditable)
                        {
                            m_editablePropertyCount++;
                        }
                    }
                }
            }

            return m_editablePropertyCount;
        }

        /// <summary>
        ///     編集可能プロパティ、それ以外のプロパティそれぞれで1件ずつ呼び出され、
        ///     プロパティ一覧とプロパティに表示するデータを保持する
        /// </summary>
        /// <param name="i_itemProperty">プロパティ一覧とプロパティに表示するデータ</param>
        /// <param name="i_itemType">選択中アイテムの種別</param>
        /// <param name="i_isCompletedAcquisition">情報取得処理が完了しているかどうか</param>
        private void setExtensionProperty(CDtItemProperty i_itemProperty,
                                          DtDisplayItemType i_itemType,
                                          bool i_isCompletedAcquisition)
        {
            // CDtItemPropertyのValueが操作実施者と日時のExtensionPropertyの場合は各プロパティに値をセットする。
            if (i_itemProperty.Format.Equals(typeof (CDtItemExtensionProperty)))
            {
                // If Value is not an extension object, arguments is null and resetValue stays
                // null. Both the initial and edit entries are then null while the item keeps its
                // Value.
                var arguments = i_itemProperty.Value as CDtItemExtensionProperty;

                CDtItemExtensionProperty resetValue = null;

                if (arguments != null)
                {
                    // アイテムプロパティが参照型のため、ExtensionPropertyも参照型となる。
                    // したがって、値を変更するオブジェクト(新規にインスタンスを生成したCDtExtensionProperty)と
                    // 操作対象アイテムオブジェクトのExtensionPropertyを分ける。
                    // ※同一オブジェクトの場合、一覧表示ボタン押下時にプロパティの編集値とアイテムオブジェクトの値が
                    //   異なるかというチェック時に問題が発生する。
                    var newProperty = new CDtItemExtensionProperty(arguments.Format,
                                                                   arguments.PropertyType,
                                                                   arguments.Value);
                    // After this, the caller's CDtItemProperty holds the copy instead of its
                    // original extension object.
                    i_itemProperty.Value = newProperty;

                    // プロパティが初期値に戻ることへの対応
                    resetValue = new CDtItemExtensionProperty(arguments.Format,
                                                              arguments.PropertyType,
                                                              arguments.Value);
                }

                // This is the first insert, so a duplicate ID throws here before the order list or
                // either value dictionary is changed.
                m_itemPropertyDataDictionary.Add(i_itemProperty.Item,
                                                 new CDtItemPropertyInfo(i_itemProperty,
                                                                         i_itemType,
                                                                         i_isCompletedAcquisition));
                m_itemPropertyList.Add(i_itemProperty.Item);
                // The initial and edit entries hold the same resetValue instance, which is why
                // ClearItemPropertyValue can clear it once for both.
                m_propertyOldDataDictionary.Add(i_itemProperty.Item, resetValue);
                m_itemPropertyEditValueDictionary.Add(i_itemProperty.Item, resetValue);
            }
            else
            {
                // Non-extension values are stored by reference in all three places, with no copy.
                m_itemPropertyDataDictionary.Add(i_itemProperty.Item, new CDtItemPropertyInfo(i_itemProperty, i_itemType, i_isCompletedAcquisition));
                m_itemPropertyList.Add(i_itemProperty.Item);
                // For reference-type values, this baseline is the same object as the item's Value.
                m_propertyOldDataDictionary.Add(i_itemProperty.Item, i_itemProperty.Value);
                m_itemPropertyEditValueDictionary.Add(i_itemProperty.Item, i_itemProperty.Value);
            }
        }
    }
}
