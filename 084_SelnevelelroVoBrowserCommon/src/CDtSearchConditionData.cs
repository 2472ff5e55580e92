/*
 * Holds a saved search condition: quick-search text and a fixed number of detail-search rows, each
 * spread across parallel lists. Each list index is one row. An instance is built either with
 * default rows or from the attributes of an XML element. It is shown in browser views through
 * IDtViewItemInfo, where most display members return constants and most setters are ignored. The
 * display name is derived lazily from whichever search mode is enabled. Setters of search-relevant
 * values refresh UpdateTime. EqualsData compares two conditions field by field and row by row, and
 * Clone builds a copy with its own row lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 検索条件情報
    /// </summary>
    [Serializable]
    public class CDtSearchConditionData : IDtViewItemInfo, ICloneable, IDtLocationData, IDtRenameInfo, IDtCommandArgs, INotifyPropertyChanged
    {
        /// <summary>
        /// 識別ID
        /// </summary>
        private string m_id;

        /// <summary>
        /// バージョン情報
        /// </summary>
        private string m_ver;

        /// <summary>
        /// クイック検索有効フラグ
        /// </summary>
        private bool m_easySearchValid = true;

        /// <summary>
        /// 検索条件名
        /// </summary>
        private string m_searchConditionName;

        /// <summary>
        /// アドレスバー表示文字列
        /// </summary>
        private string m_addressBar = string.Empty;

        /// <summary>
        /// 検索対象保存場所
        /// </summary>
        private string m_location = string.Empty;

        /// <summary>
        /// 検索対象保存場所(ライブラリ部)
        /// </summary>
        private string m_locationLibrary = string.Empty;

        /// <summary>
        /// 検索対象保存場所(キャビネット部)
        /// </summary>
        private object m_locationRootTreeViewItem;

        /// <summary>
        /// 検索対象保存場所(キャビネット部)
        /// </summary>
        private object m_cabinet;

        /// <summary>
        /// 検索対象保存場所名
        /// </summary>
        private string m_root = string.Empty;

        /// <summary>
        /// クイック検索文字列
        /// </summary>
        private string m_easySearchWordList = string.Empty;

        /// <summary>
        /// 詳細検索有効フラグ
        /// </summary>
        private bool m_detailSearchValidd;

        /// <summary>
        /// 詳細検索論理和フラグ
        /// </summary>
        private bool m_deitalSearchAndOperator = true;

        /// <summary>
        /// 属性
        /// </summary>
        private IList<int> m_property = new List<int>();

        /// <summary>
        /// 属性名
        /// </summary>
        private IList<string> m_propertyName = new List<string>();

        /// <summary>
        /// 項目名
        /// </summary>
        private IList<string> m_itemName = new List<string>();

        /// <summary>
        /// 検索演算子
        /// </summary>
        private IList<DtSearchOperator> m_operator = new List<DtSearchOperator>();

        /// <summary>
        /// 検索値
        /// </summary>
        /// <remarks>検索値の消去には Remove() は使用せず 空文字を代入する事。<br/>
        /// 空文字と消去では仕様が異なる</remarks>
        private IList<string> m_value = new List<string>();

        /// <summary>
        /// 入力文字列の種別
        /// </summary>
        private IList<DtSearchValueType> m_valueType = new List<DtSearchValueType>();

        /// <summary>
        /// 項目属性
        /// </summary>
        private IList<CDtItemProperty> m_itemProperty = new List<CDtItemProperty>();

        /// <summary>
        /// 最終更新時刻
        /// </summary>
        private DateTime m_lastModifiedTime;

        /// <summary>
        /// 未使用項目検索フラグ
        /// </summary>
        private bool m_isUnusedIndexSearch;

        /// <summary>
        /// DBの未使用項目情報検索フラグ
        /// </summary>
        private bool m_isUnusedDataBaseSearch;

        /// <summary>
        /// カテゴリ：ドキュメント本文
        /// </summary>
        private bool m_isCategoryContentsSearch = true;

        /// <summary>
        /// カテゴリ：インデックス
        /// </summary>
        private bool m_isCategoryIndexSearch = true;

        /// <summary>
        /// カテゴリ：追加属性
        /// </summary>
        private bool m_iIsCategorySynonymDictionarySearch = true;

        /// <summary>
        /// 検索対象のアイテムタイプ
        /// </summary>
        private string m_searchItemType = string.Empty;

        /// <summary>
        /// 編集モード状態(編集中ならtrue)
        /// </summary>
        private bool m_isEditMode;

        /// <summary>
        /// 編集モード
        /// </summary>
        private string m_editText = string.Empty;

        /// <summary>
        /// 編集前のフォルダ名
        /// </summary>
        private string m_oldText = string.Empty;

        #region Contructor
        /// <summary>
        /// 検索条件データ生成
        /// </summary>
        /// <param name="i_id">識別ID</param>
        /// <param name="i_ver">バージョン</param>
        public CDtSearchConditionData(string i_id, string i_ver)
        {
            // The version string matters later: the XML constructor reads item names only when a
            // version is present, and Clone copies item names only when SearchVer is non-empty.
            m_id = i_id;
            m_ver = i_ver;
            // A new condition counts as modified at creation, in local time.
            m_lastModifiedTime = DateTime.Now;

            // Fills every parallel list with the same number of default rows, so index i means the
            // same row in each list. A row whose property is -1 is skipped when the name is
            // derived, because getConditionName only uses rows with a property of 0 or more. Clone
            // relies on these pre-filled rows, since it writes into them by index instead of
            // adding.
            for (int i = 0; i < CDtDetailSearchConstants.MAX_PROPERTY_NUM; i++)
            {
                this.m_property.Add(-1);
                this.m_propertyName.Add(
                    CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0015"));
                this.m_itemName.Add("Selnevel.elroVo.FileLeafName");
                this.m_operator.Add(DtSearchOperator.Contains);
                this.m_value.Add(string.Empty);
                this.m_valueType.Add(DtSearchValueType.NoneType);
            }
        }

        /// <summary>
        /// 検索条件データ生成
        /// </summary>
        /// <param name="navigable">設定情報</param>
        public CDtSearchConditionData(IXPathNavigable navigable)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
                // The as-cast gives null for any other navigable type. The check below then
                // throws, but that ArgumentException is caught by this constructor's own handler.
                // The caller therefore gets an object that holds only field initializers, with a
                // null id.
                XmlElement elem = navigable as XmlElement;

                if (!(navigable is XmlElement))
                {
                    throw new ArgumentException("ArgumentException : XmlElement");
                }

                XmlAttributeCollection attribCollect = elem.Attributes;
                // Required attributes are read straight through .Value. A missing one raises
                // NullReferenceException, which is caught below and logged: fields read before it
                // keep their values, the rest keep their initializers, and construction still
                // succeeds.
                m_id = attribCollect.GetNamedItem("m_id").Value;

                // The version attribute is optional. Without it m_ver stays null, which the row
                // loop below treats as an unversioned file.
                if (attribCollect.GetNamedItem("ver") != null)
                {
                    m_ver = attribCollect.GetNamedItem("ver").Value;
                }

                m_location = attribCollect.GetNamedItem("m_location").Value;
                m_locationLibrary = attribCollect.GetNamedItem("locationLibrary").Value;

                // When no root attribute exists, the library part stands in for it. For example,
                // locationLibrary="LibA" with no root gives Root "LibA".
                if (attribCollect.GetNamedItem("root") != null)
                {
                    m_root = attribCollect.GetNamedItem("root").Value;
                }
                else
                {
                    m_root = m_locationLibrary;
                }

                m_easySearchWordList = attribCollect.GetNamedItem("m_easySearchWordList").Value;

                // The stored name is only trimmed here. Unlike the SearchConditionName setter, it
                // is not passed through CDtSearchUtility.GetSearchConditionName.
                m_searchConditionName =
                            attribCollect.GetNamedItem("m_searchConditionName").Value.Trim();

                // bool.Parse accepts only "true" or "false", ignoring case and surrounding white
                // space. Any other text throws FormatException, which neither catch block handles,
                // so it leaves the constructor (the finally block still logs the end).
                m_easySearchValid = bool.Parse(
                    attribCollect.GetNamedItem("m_easySearchValid").Value);
                m_detailSearchValidd = bool.Parse(
                    attribCollect.GetNamedItem("m_detailSearchValidd").Value);
                m_deitalSearchAndOperator =
                    bool.Parse(attribCollect.GetNamedItem("m_deitalSearchAndOperator").Value);

                // Files without an item type search every type, via SEARCH_TARGET_ALL.
                if (attribCollect.GetNamedItem("m_searchItemType") != null)
                {
                    m_searchItemType =
                        attribCollect.GetNamedItem("m_searchItemType").Value;
                }
                else
                {
                    m_searchItemType = CDtDetailSearchConstants.SEARCH_TARGET_ALL;
                }

                // When the flag was never written, an initial value is taken from the library
                // named by the locationLibrary attribute. IsSaveAfterInitial is then raised so the
                // owner can tell that this condition should be written back with the new
                // attribute.
                XmlNode childNode = attribCollect.GetNamedItem("m_isUnusedIndexSearch");
                if (childNode != null)
                {
                    m_isUnusedIndexSearch = bool.Parse(childNode.Value);
                }
                else
                {
                    try
                    {
                        // A failed library lookup or evaluation is logged and swallowed. The flag
                        // then keeps its default of false, and IsSaveAfterInitial is still set
                        // just below.
                        CDtLibraryData lib = CDtLibraryManager.GetInstance().GetLibrary(
                            this.m_locationLibrary);
                        this.m_isUnusedIndexSearch = CDtSearchUtility.GetInitialValueUnusedIndex(lib, false);
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                    }

                    this.IsSaveAfterInitial = true;
                }

                // Same pattern as the index flag, but the fallback is a fixed false rather than a
                // library-derived value.
                XmlNode isUnusedDBChildNode = attribCollect.GetNamedItem("m_isUnusedDataBaseSearch");
                if (isUnusedDBChildNode != null)
                {
                    m_isUnusedDataBaseSearch = bool.Parse(isUnusedDBChildNode.Value);
                }
                else
                {
                    this.m_isUnusedDataBaseSearch = false;
                    this.IsSaveAfterInitial = true;
                }

                // Attribute names carry a 1-based row number. Row i = 0 reads m_property_1,
                // m_operator_1, m_value_1 and m_valueType_1. Every row's attributes are required;
                // one missing row attribute stops the loop through the NullReferenceException
                // handler and leaves the lists shorter than the full row count.
                for (int i = 0; i < CDtDetailSearchConstants.MAX_PROPERTY_NUM; i++)
                {
                    int index = i + 1;
                    string name = "m_property_" + index;
                    // The lists start empty from their field initializers in this constructor, so
                    // rows are appended. After a complete loop each list holds MAX_PROPERTY_NUM
                    // entries.
                    m_property.Add(int.Parse(attribCollect.GetNamedItem(name).Value, CultureInfo.InvariantCulture));

                    // Unversioned data stores display names and no item names, so m_itemName stays
                    // empty; compSearchConditionDataProperty accounts for that shorter list.
                    // Versioned data stores item names instead, and the display name is reset to
                    // the localized default text.
                    if (string.IsNullOrEmpty(this.m_ver))
                    {
                        name = "m_propertyName_" + index;
                        this.m_propertyName.Add(attribCollect.GetNamedItem(name).Value);
                    }
                    else
                    {
                        name = "m_itemName_" + index;
                        this.m_itemName.Add(attribCollect.GetNamedItem(name).Value);
                        this.m_propertyName.Add(
                            CDtBrowserLocalizeData.Instance.GetProperty("GL_SEA_0002_0015"));
                    }

                    name = "m_operator_" + index;
                    // Operators and value types are stored as invariant-culture integers and cast
                    // to their enums. The cast does not check that the number is a defined member.
                    this.m_operator.Add((DtSearchOperator)int.Parse(
                        attribCollect.GetNamedItem(name).Value, CultureInfo.InvariantCulture));
                    name = "m_value_" + index;
                    this.m_value.Add(
                        attribCollect.GetNamedItem(name).Value.ToString(CultureInfo.InvariantCulture));
                    name = "m_valueType_" + index;
                    this.m_valueType.Add(
                        (DtSearchValueType)int.Parse(
                                attribCollect.GetNamedItem(name).Value,
                                CultureInfo.InvariantCulture));
                }

                // The saved modification time replaces the value that a normally built instance
                // gets at creation. It is parsed with the invariant culture, so the file text must
                // be in that format.
                this.m_lastModifiedTime = DateTime.Parse(
                    attribCollect.GetNamedItem("m_lastModifiedTime").Value, CultureInfo.InvariantCulture);

                // The three category attributes are optional. When one is absent, its field keeps
                // its initializer of true. They are set through properties that do not touch the
                // modification time.
                XmlNode category = attribCollect.GetNamedItem("isCategoryContentsSearch");
                if (category != null)
                {
                    this.IsCategoryContentsSearch = bool.Parse(category.Value);
                }

                category = attribCollect.GetNamedItem("isCategoryIndexSearch");
                if (category != null)
                {
                    this.IsCategoryIndexSearch = bool.Parse(category.Value);
                }

                category = attribCollect.GetNamedItem("isCategorySynonymDictionary");
                if (category != null)
                {
                    this.IsCategorySynonymDictionarySearch = bool.Parse(category.Value);
                }
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (NullReferenceException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // Runs on every exit, including a FormatException that propagates, so start and
                // end log entries always pair up.
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
            }
        }
        #endregion Contructor

        /// <summary>
        /// 通知イベント
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
        public event PropertyChangedEventHandler PropertyChanged;

        #region IDtViewItemInfo プロパティ

        /// <summary>
        /// 表示名
        /// </summary>
        public string FileLeafName
        {
            get
            {
                return this.SearchConditionName;
            }

            set
            {
                // Renaming goes through the SearchConditionName setter, which trims and normalizes
                // the text. Only this path raises a change notification for the name; setting
                // SearchConditionName directly raises none.
                SearchConditionName = value;
                NotifyPropertyChanged("FileLeafName");
            }
        }

        /// <summary>
        /// 表示アイテムの種類
        /// </summary>
        public virtual DtFileType ViewItemType
        {
            get
            {
                return DtFileType.None;
            }
        }

        /// <summary>
        /// PlugIN 名称
        /// </summary>
        public virtual string PlugInName
        {
            get
            {
                return "CabinetPlugIn";
            }
        }

        /// <summary>
        /// 格納先
        /// </summary>
        public virtual string Address
        {
            get
            {
                return string.Empty;
            }

            // Assignments are ignored; Address always reads as an empty string.
            protected set
            {
                ;
            }
        }

        /// <summary>
        /// 展開可能
        /// </summary>
        public virtual bool CanExpand
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 出力可能
        /// </summary>
        public virtual bool CanOutput
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 出力可能
        /// </summary>
        public virtual bool CanMultiOutput
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// ショートカット出力可能
        /// </summary>
        public virtual bool CanShortcut
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// ホットフォルダ送信可能
        /// </summary>
        public virtual bool CanHotFolderSend
        {
            get
            {
                return false;
            }
        }

        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:DoNotPassLiteralsAsLocalizedParameters",
            MessageId = "Selnevel.iW.Common.Library.Log.CIwLogger.Debug(System.String)")]

        /// <summary>
        /// アイコンを取得する
        /// </summary>
        public virtual ImageSource IconImageSource
        {
            get
            {
                // Only access and I/O failures while loading the icon are logged and turned into a
                // null icon. Any other exception from the icon manager reaches the binding or
                // caller.
                try
                {
                    return CDtIconManager.Instance.GetSearchConditionIcon();
                }
                catch (System.UnauthorizedAccessException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
                catch (System.IO.IOException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// 大サムネイル用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource LargeThumbnailImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// 中サムネイル用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource MiddleThumbnailImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// 小サムネイル用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource SmallThumbnailImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// 大サムネイル用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource LargeThumbnailIconImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// 中サムネイル用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource MiddleThumbnailIconImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// 小サムネイル用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource SmallThumbnailIconImageSource
        {
            get;
            set;
        }

        /// <summary>
        /// 展開アイコン画像を取得する
        /// </summary>
        public virtual ImageSource NavigationExpandedIconImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 折りたたみアイコン画像を取得する
        /// </summary>
        public virtual ImageSource NavigationCollapsedIconImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 接続解除アイコン画像を取得する
        /// </summary>
        public virtual ImageSource NavigationDisconnectIconImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 監視時サムネイル 用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource MonitoringThumbnailIconImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 自動実行監視時フォルダ用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource AutoExecutionMonitoringFolderIconImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 自動実行済フォルダ用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource AutoExecutionFolderThumbnailIconImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 仕訳監視時フォルダ用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource SeitonMonitoringIconImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 仕訳フォルダ用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource SeitonIconImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 仕訳フォルダ用サムネイル 用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource SeitonLargeThumbnailIconImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 仕訳フォルダ用サムネイル 用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource SeitonMediumThumbnailIconImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 仕訳フォルダ用サムネイル 用アイコン画像を取得する
        /// </summary>
        public virtual ImageSource SeitonSmallThumbnailIconImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 仕訳先フォルダ又はメモフォルダであるかを取得、設定する
        /// </summary>
        public virtual bool IsSearchResult
        {
            get;
            set;
        }

        /// <summary>
        /// カット済みである場合は true。
        /// </summary>
        public virtual bool IsCutItem
        {
            get;
            set;
        }

        /// <summary>
        /// 表示ファイルのタイプ名
        /// </summary>
        public virtual string TypeName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// テキストのフォント太さを取得する
        /// </summary>
        public virtual FontWeight TextFontWeight
        {
            get
            {
                return FontWeights.Normal;
            }
        }

        /// <summary>
        /// DtPropertiesData辞書
        /// </summary>
        public virtual CDtExceptionlessDictionary<string, object> PropertiesDataDictionary
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// プロパティ拡張属性取得完了状態
        /// </summary>
        public virtual bool IsExtensionPropertyCompletedAcquisition
        {
            get
            {
                return true;
            }

            // Assignments are ignored. A search condition always reports its extended properties
            // as fully acquired.
            set
            {
                ;
            }
        }

        /// <summary>
        /// 検索条件ではログオン情報が存在しない
        /// </summary>
        public virtual string LogOnUserName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 検索条件では非アクティブはないので常にアクティブを表す
        /// </summary>
        public virtual bool IsActive
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// フォルダナビゲーションが拡張されているかを取得、設定する
        /// </summary>
        public virtual bool IsExpanded
        {
            get
            {
                return false;
            }

            set
            {
                // Assignments are ignored, so a navigation tree can never show this item as
                // expanded.
                ;
            }
        }

        /// <summary>
        /// パンくずリストなどで、元のままの画像を必要
        /// </summary>
        public virtual ImageSource NavigationImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 最大文字数
        /// </summary>
        public virtual int DisplayNameMaxLength
        {
            get
            {
                // The rename limit for search conditions comes from CDtSearchUtility, not from a
                // file-name rule.
                return CDtSearchUtility.COND_NAME_MAX_SIZE;
            }
        }

        /// <summary>
        /// 記録媒体の表示名
        /// </summary>
        public virtual string DisplayFileLeafName
        {
            get
            {
                // Reads through FileLeafName and so through getConditionName. Displaying a
                // condition can therefore derive and store its name, or throw, as described there.
                return this.FileLeafName;
            }
        }

        /// <summary>
        /// 監視設定フォルダ
        /// </summary>
        public virtual bool IsMonitorSettingFolder
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 監視対象フォルダ
        /// </summary>
        public virtual bool IsMonitoringFolder
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 自動実行フォルダ
        /// </summary>
        public virtual bool IsAutoExecutionFolder
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 監視無効状態
        /// </summary>
        public virtual bool IsSuspended
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 無効状態でない監視対象フォルダ
        /// </summary>
        public virtual bool IsEnabledMonitoringFolder
        {
            get
            {
                // Since IsMonitoringFolder is false here, this is false too unless a subclass
                // overrides IsMonitoringFolder.
                return this.IsMonitoringFolder;
            }
        }

        /// <summary>
        /// 元になるアイテム情報
        /// </summary>
        public virtual object ItemInfo
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// アイテム数
        /// </summary>
        public virtual int ItemCount
        {
            get
            {
                return -1;
            }

            // Assignments are ignored; -1 is always reported as the item count.
            set
            {
                ;
            }
        }

        /// <summary>
        /// 展開子要素依存の表示判定
        /// </summary>
        public virtual bool IsVisibleExpandIconDependentItem
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 展開アイコン表示判定
        /// </summary>
        public virtual bool IsVisibleExpandIcon
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 未読状態アイコン画像を取得する
        /// </summary>
        public virtual ImageSource UnreadStatusImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 未読状態アイコンの表示状態を取得する
        /// </summary>
        public virtual Visibility UnreadStatusVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 自動実行状態
        /// </summary>
        public virtual DtAutoExecutionItemStatus AutoExecutionStatus
        {
            get
            {
                return DtAutoExecutionItemStatus.FileNotExecuted;
            }
        }

        /// <summary>
        /// 自動実行状態アイコン画像を取得する
        /// </summary>
        public virtual ImageSource AutoExecutionStatusIconImageSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// 自動実行状態アイコンの表示状態を取得する
        /// </summary>
        public virtual Visibility AutoExecutionStatusIconVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 自動実行状態ツールチップの表示状態を取得する
        /// </summary>
        public virtual Visibility AutoExecutionStatusToolTipVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 自動実行状態ツールチップテキストを取得します。
        /// </summary>
        public virtual string AutoExecutionStatusToolTipText
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 表示アイテム情報の種類
        /// </summary>
        public virtual DtViewItemInfoType ViewItemInfoType
        {
            get
            {
                return DtViewItemInfoType.SearchCondition;
            }
        }

        /// <summary>
        /// ファイル名を変更できるかを示す値を取得する
        /// </summary>
        public virtual bool CanRename
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 編集モード状態(編集中ならtrue)を取得または設定する
        /// </summary>
        public bool IsEditMode
        {
            get
            {
                return this.m_isEditMode;
            }

            set
            {
                this.m_isEditMode = value;
                // The event is raised on every assignment, even when the value is unchanged.
                this.onNotifyPropertyChanged("IsEditMode");
            }
        }

        /// <summary>
        /// 編集モード
        /// </summary>
        public string EditName
        {
            get
            {
                // The edit text is stored raw and normalized through GetSearchConditionName on
                // each read, so the bound editor shows the normalized form.
                return CDtSearchUtility.GetSearchConditionName(this.m_editText);
            }

            set
            {
                this.m_editText = value;
                this.onNotifyPropertyChanged("EditName");
            }
        }

        /// <summary>
        /// 編集前のフォルダ名
        /// </summary>
        public string OldName
        {
            get
            {
                return this.m_oldText;
            }

            set
            {
                this.m_oldText = value;
                this.onNotifyPropertyChanged("OldName");
            }
        }
        #endregion IDtViewItemInfo プロパティ

        #region 内部プロパティ
        /// <summary>
        /// 識別ID
        /// </summary>
        public string Id
        {
            get
            {
                return this.m_id;
            }
        }

        /// <summary>
        /// バージョン
        /// </summary>
        public string SearchVer
        {
            get
            {
                return this.m_ver;
            }

            set
            {
                this.m_ver = value;
            }
        }

        /// <summary>
        /// 検索条件名
        /// </summary>
        public string SearchConditionName
        {
            get
            {
                // Reading the name may compute and cache it when none is stored yet; see
                // getConditionName.
                return getConditionName();
            }

            set
            {
                // Non-null names are trimmed and then normalized. Null is stored as is, which
                // makes the next read derive the name again from the current search settings.
                if (value != null)
                {
                    m_searchConditionName = CDtSearchUtility.GetSearchConditionName(
                                                value.Trim());
                }
                else
                {
                    m_searchConditionName = value;
                }
            }
        }

        /// <summary>
        /// 検索対象保存場所
        /// </summary>
        public string Location
        {
            get
            {
                return this.m_location;
            }

            set
            {
                // Changing where the search runs counts as an edit and stamps UpdateTime.
                this.m_location = value;
                updateLastModifiedTime();
            }
        }

        /// <summary>
        /// 保存場(フォルダ)の識別情報
        /// </summary>
        public string IdLocation
        {
            get
            {
                return this.Location;
            }

            set
            {
                // Goes through Location, so setting IdLocation also stamps UpdateTime.
                this.Location = value;
            }
        }

        /// <summary>
        /// 検索対象保存場所(ライブラリ部)
        /// </summary>
        public string LocationLibrary
        {
            get
            {
                return this.m_locationLibrary;
            }

            set
            {
                // Unlike Location, the library, root, tree item and cabinet setters leave
                // UpdateTime unchanged.
                this.m_locationLibrary = value;
            }
        }

        /// <summary>
        /// 検索対象保存場所(キャビネット部)
        /// </summary>
        public object LocationRootTreeViewItem
        {
            get
            {
                return this.m_locationRootTreeViewItem;
            }

            set
            {
                this.m_locationRootTreeViewItem = value;
            }
        }

        /// <summary>
        /// 検索対象保存場所(キャビネット部)
        /// </summary>
        public object Cabinet
        {
            get
            {
                return this.m_cabinet;
            }

            set
            {
                this.m_cabinet = value;
            }
        }

        /// <summary>
        /// 検索対象保存場所のキャビネット
        /// </summary>
        public string Root
        {
            get
            {
                return this.m_root;
            }

            set
            {
                this.m_root = value;
            }
        }

        /// <summary>
        /// アドレスバー表示文字列
        /// </summary>
        public string AddressBar
        {
            get
            {
                return this.m_addressBar;
            }

            set
            {
                this.m_addressBar = value;
            }
        }

        /// <summary>
        /// クイック検索有効フラグ
        /// </summary>
        public bool EasySearchValid
        {
            get
            {
                return this.m_easySearchValid;
            }

            set
            {
                this.m_easySearchValid = value;
                // The quick-search and detail-search switches and texts all stamp UpdateTime when
                // set, because they change what the search finds.
                updateLastModifiedTime();
            }
        }

        /// <summary>
        /// クイック検索文字列
        /// </summary>
        public string EasySearchWordList
        {
            get
            {
                return this.m_easySearchWordList;
            }

            set
            {
                this.m_easySearchWordList = value;
                updateLastModifiedTime();
            }
        }

        /// <summary>
        /// 詳細検索有効フラグ
        /// </summary>
        public bool DetailSearchValid
        {
            get
            {
                return this.m_detailSearchValidd;
            }

            set
            {
                this.m_detailSearchValidd = value;
                updateLastModifiedTime();
            }
        }

        /// <summary>
        /// 詳細検索論理和フラグ
        /// </summary>
        public bool DetailSearchAndOperator
        {
            get
            {
                return this.m_deitalSearchAndOperator;
            }

            set
            {
                this.m_deitalSearchAndOperator = value;
                updateLastModifiedTime();
            }
        }

        /// <summary>
        /// 詳細検索条件での比較検索対象
        /// </summary>
        public IList<int> SearchProperty
        {
            get
            {
                // Returns the live list, not a copy. Element writes through this list, as Clone
                // does, change the row without stamping UpdateTime. The same holds for the other
                // row-list getters below.
                return this.m_property;
            }
        }

        /// <summary>
        /// 詳細検索条件での比較検索対象プロパティ表示名
        /// </summary>
        public IList<string> SearchPropertyName
        {
            get
            {
                return this.m_propertyName;
            }
        }

        /// <summary>
        /// 詳細検索条件での比較検索対象項目名
        /// </summary>
        public IList<string> SearchItemName
        {
            get
            {
                return this.m_itemName;
            }
        }

        /// <summary>
        /// 詳細検索条件での比較演算子
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        [CLSCompliant(false)]
        public IList<DtSearchOperator> SearchOperator
        {
            get
            {
                return this.m_operator;
            }
        }

        /// <summary>
        /// 詳細検索条件での比較値
        /// </summary>
        public IList<string> SearchValue
        {
            get
            {
                return this.m_value;
            }
        }

        /// <summary>
        /// 詳細検索条件での比較値のDocumentProperty種別
        /// </summary>
        public IList<DtSearchValueType> ValueType
        {
            get
            {
                return this.m_valueType;
            }
        }

        /// <summary>
        /// 属性
        /// </summary>
        [CLSCompliant(false)]
        public IList<CDtItemProperty> SearchItemProperty
        {
            get
            {
                return this.m_itemProperty;
            }
        }

        /// <summary>
        /// 最終更新時刻
        /// </summary>
        public DateTime UpdateTime
        {
            get
            {
                // Reflects the last timestamping setter, Set method or name derivation, or the
                // time restored from XML. There is no setter, so only those paths move it.
                return this.m_lastModifiedTime;
            }
        }

        /// <summary>
        /// 未使用項目検索フラグ
        /// </summary>
        public bool IsUnusedIndexSearch
        {
            get
            {
                return this.m_isUnusedIndexSearch;
            }

            set
            {
                // These flags and the category flags do not stamp UpdateTime and do not take part
                // in EqualsData.
                this.m_isUnusedIndexSearch = value;
            }
        }

        /// <summary>
        /// DBの未使用項目情報検索フラグ
        /// </summary>
        public bool IsUnusedDataBaseSearch
        {
            get
            {
                return this.m_isUnusedDataBaseSearch;
            }

            set
            {
                this.m_isUnusedDataBaseSearch = value;
            }
        }

        /// <summary>
        /// 検索対象のアイテムタイプ
        /// </summary>
        public string SearchItemType
        {
            get
            {
                return this.m_searchItemType;
            }

            set
            {
                this.m_searchItemType = value;
            }
        }

        /// <summary>
        /// カテゴリ：ドキュメント本文
        /// </summary>
        public bool IsCategoryContentsSearch
        {
            get
            {
                return this.m_isCategoryContentsSearch;
            }

            set
            {
                this.m_isCategoryContentsSearch = value;
            }
        }

        /// <summary>
        /// カテゴリ：インデックス
        /// </summary>
        public bool IsCategoryIndexSearch
        {
            get
            {
                return this.m_isCategoryIndexSearch;
            }

            set
            {
                this.m_isCategoryIndexSearch = value;
            }
        }

        /// <summary>
        /// カテゴリ：追加属性
        /// </summary>
        public bool IsCategorySynonymDictionarySearch
        {
            get
            {
                return this.m_iIsCategorySynonymDictionarySearch;
            }

            set
            {
                this.m_iIsCategorySynonymDictionarySearch = value;
            }
        }

        /// <summary>
        /// 初期化のあとに保存する必要があるかどうか
        /// </summary>
        public bool IsSaveAfterInitial { get; private set; }

        /// <summary>
        /// 検索保存場所の状態
        /// </summary>
        public DtSearchLocationType SearchLocationType { get; set; }

        /// <summary>
        /// インデックス検索の簡易検索を可能にするか
        /// </summary>
        public bool CanIndexSearchEasyMode { get; set; }
        #endregion 内部プロパティ

        #region private メソッド
        /// <summary>
        /// 最終更新時刻を更新
        /// </summary>
        private void updateLastModifiedTime()
        {
            // Local time from DateTime.Now, not UTC.
            m_lastModifiedTime = DateTime.Now;
        }

        /// <summary>
        /// 検索条件名を取得する
        /// </summary>
        /// <returns>検索条件名</returns>
        private string getConditionName()
        {
            // A stored name is returned as is. This includes one read from XML, which was only
            // trimmed.
            if (m_searchConditionName != null)
            {
                return m_searchConditionName;
            }

            // Quick search wins when both modes are enabled. The word list goes through the
            // SearchConditionName setter, so it is trimmed and normalized twice (once here and
            // once in the setter).
            if (m_easySearchValid)
            {
                SearchConditionName =
                    CDtSearchUtility.GetSearchConditionName(m_easySearchWordList);
            }
            else if (m_detailSearchValidd)
            {
                string searchCondition = string.Empty;
                // Picks the first row that has a property of 0 or more and a non-empty value. For
                // example, with properties [-1, 3, 5] and values ["a", "", "true"], row 0 is
                // skipped for its property, row 1 for its empty value, and row 2's value is used.
                // This loop reads m_value and m_valueType at the same indexes, so those lists must
                // be at least as long as m_property.
                for (int i = 0; i < m_property.Count; i++)
                {
                    if ((m_property[i] >= 0) && !string.IsNullOrEmpty(m_value[i]))
                    {
                        searchCondition = getSearchConditionName(m_value[i], m_valueType[i]);
                        break;
                    }
                }

                // Only the detail branch stamps UpdateTime. Merely reading the name of a
                // detail-search condition therefore changes UpdateTime the first time.
                updateLastModifiedTime();

                // When no row qualifies, the empty string is normalized and stored. The name is
                // then non-null and is not derived again.
                SearchConditionName =
                    CDtSearchUtility.GetSearchConditionName(searchCondition);
            }
            else
            {
                // With no stored name and neither mode enabled, no name can be derived. This
                // exception reaches whoever read SearchConditionName, FileLeafName,
                // DisplayFileLeafName or EqualsData.
                throw new InvalidOperationException();
            }

            return m_searchConditionName;
        }

        /// <summary>
        /// リストブロック対応
        /// </summary>
        /// <param name="i_value">値</param>
        /// <param name="i_type">タイプ</param>
        /// <returns>検索条件名</returns>
        private static string getSearchConditionName(string i_value, DtSearchValueType i_type)
        {
            string returnvalue = string.Empty;

            // Boolean values are turned into their display text, and color values into a color
            // name. For any other type, or a color that converts to an empty result, the raw value
            // is used as the name.
            if (i_type == DtSearchValueType.BooleanType)
            {
                returnvalue = CDtBrowserConvertUtility.ConvertBooleanStrToString(i_value);
            }
            else if (i_type == DtSearchValueType.Color)
            {
                returnvalue = CDtBrowserConvertUtility.MemoColorConditionNameToMemoColorString(i_value);

                if (string.IsNullOrEmpty(returnvalue))
                {
                    returnvalue = i_value;
                }
            }
            else
            {
                returnvalue = i_value;
            }

            return returnvalue;
        }

        /// <summary>
        /// 検索条件比較オペレータ
        /// </summary>
        /// <param name="i_compData">比較検索条件データ</param>
        /// <returns>データが一致している場合はtrue</returns>
        private bool compSearchConditionDataOperator(CDtSearchConditionData i_compData)
        {
            // The loop runs over this instance's rows and indexes the other's list at the same
            // positions. The other condition must have at least as many operators, or indexing
            // throws.
            for (int i = 0; i < m_operator.Count; i++)
            {
                if (!m_operator[i].Equals(i_compData.SearchOperator[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 検索条件比較属性
        /// </summary>
        /// <param name="i_compData">比較検索条件データ</param>
        /// <returns>データが一致している場合はtrue</returns>
        private bool compSearchConditionDataProperty(CDtSearchConditionData i_compData)
        {
            for (int i = 0; i < m_property.Count; i++)
            {
                // The property number is checked first, then the item name of the same row.
                if (!m_property[i].Equals(i_compData.SearchProperty[i]))
                {
                    return false;
                }

                // A row has an item name on one side only when the other side was loaded without a
                // version, and such rows compare unequal.
                if ((i < m_itemName.Count) != (i < i_compData.SearchItemName.Count))
                {
                    return false;
                }

                // Both sides have an item name for this row here, so they are compared with
                // case-sensitive ordinal string equality.
                if ((i < m_itemName.Count) && !m_itemName[i].Equals(i_compData.SearchItemName[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 検索条件比較値
        /// </summary>
        /// <param name="i_compData">比較検索条件データ</param>
        /// <returns>データが一致している場合はtrue</returns>
        private bool compSearchConditionDataValue(CDtSearchConditionData i_compData)
        {
            // string.Equals is ordinal and case-sensitive, so "A" and "a" differ. A null value on
            // this side would throw, which is why values are cleared with empty strings.
            for (int i = 0; i < m_value.Count; i++)
            {
                if (!m_value[i].Equals(i_compData.SearchValue[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 検索条件比較文字列種別
        /// </summary>
        /// <param name="i_compData">比較検索条件データ</param>
        /// <returns>データが一致している場合はtrue</returns>
        private bool compSearchConditionDataValueType(
                CDtSearchConditionData i_compData)
        {
            for (int i = 0; i < m_valueType.Count; i++)
            {
                // Value types are compared as enum values per row, over this instance's row count.
                if (!m_valueType[i].Equals(i_compData.ValueType[i]))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion private メソッド

        #region IDtViewItemInfo メソッド

        /// <summary>
        /// 表示アイテム情報の同値判定を行います。
        /// </summary>
        /// <param name="i_data">比較する表示アイテム情報</param>
        /// <returns>
        /// 表示アイテム情報が同値の場合は <code>true</code>。それ以外は <code>false</code>。
        /// </returns>
        public virtual bool EqualsItem(IDtViewItemInfo i_data)
        {
            // Anything that is not a CDtSearchConditionData casts to null, and EqualsData then
            // returns false.
            return this.EqualsData(i_data as CDtSearchConditionData);
        }

        /// <summary>
        /// 表示アイテム情報の任意の要素を更新します。
        /// </summary>
        /// <param name="i_data">更新する表示アイテム情報</param>
        public virtual void UpdateData(IDtViewItemInfo i_data)
        {
        }

        /// <summary>
        /// プロパティの変更を通知します。
        /// </summary>
        /// <param name="i_propertyName">プロパティ名。</param>
        public virtual void NotifyPropertyChanged(string i_propertyName)
        {
            // Lets subclasses and callers raise PropertyChanged for any property name, including
            // names this class never raises by itself.
            this.onNotifyPropertyChanged(i_propertyName);
        }

        /// <summary>
        /// セットフォーカスをしています。
        /// </summary>
        /// <param name="i_isEmphasis">強調表示させるかどうか</param>
        public virtual void SetEmphasis(bool i_isEmphasis)
        {
        }

        /// <summary>
        /// キャッシュしているデータを消去する
        /// </summary>
        public virtual void ClearCacheData()
        {
        }

        /// <summary>
        /// 保存場所が同じかを比較する
        /// </summary>
        /// <param name="i_location">保存場所</param>
        /// <returns>true - i_location と自身の保存場所が同じ。</returns>
        public virtual bool EqualsLocation(string i_location)
        {
            // The default comparison ignores case, so "\\Srv\Cab" and "\\srv\cab" count as the
            // same location.
            return this.EqualsLocation(i_location, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 保存場所が同じかを比較する
        /// </summary>
        /// <param name="i_location">保存場所</param>
        /// <param name="i_stringComparison">StringComparison 列挙型の値の 1 つで、比較規則を指定します。</param>
        /// <returns>true - i_location と自身の保存場所が同じ。</returns>
        public virtual bool EqualsLocation(string i_location, StringComparison i_stringComparison)
        {
            // A null argument never matches. A null Location on this side also gives false,
            // because Equals with a null string returns false.
            if (i_location != null && i_location.Equals(this.Location, i_stringComparison))
            {
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// コマンド機能ログファイル用の文字列を生成する
        /// </summary>
        /// <returns>生成したコマンド機能ログファイル用の文字列</returns>
        public string ToCommandLogString()
        {
            // Only the id, search flags and item type appear in the log line. Row contents and the
            // search words are not written.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0} IsUnusedIndexSearch:{1}, IsUnusedDataBaseSearch:{2}, IsCategoryContentsSearch:{3}, IsCategoryIndexSearch:{4}, IsCategorySynonymDictionarySearch:{5} SearchItemType:{6}", Id, IsUnusedIndexSearch, IsUnusedDataBaseSearch, IsCategoryContentsSearch, IsCategoryIndexSearch, IsCategorySynonymDictionarySearch, SearchItemType);
        }

        /// <summary>
        /// 詳細検索条件での比較検索対象を設定します。
        /// </summary>
        /// <param name="i_searchProperty">詳細検索条件での比較検索対象。</param>
        public void SetSearchProperty(IList<int> i_searchProperty)
        {
            // Stores the caller's list reference, so later changes by the caller show up here. The
            // list should keep one entry per row, because Clone, the comparers and
            // getConditionName index all row lists by position.
            this.m_property = i_searchProperty;
            updateLastModifiedTime();
        }

        /// <summary>
        /// 詳細検索条件での比較検索対象プロパティ表示名を設定する
        /// </summary>
        /// <param name="i_propertyName">詳細検索条件での比較検索対象プロパティ表示名</param>
        public void SetSearchPropertyName(IList<string> i_propertyName)
        {
            // Display names and item names are replaced without stamping UpdateTime. Item names
            // still take part in EqualsData.
            this.m_propertyName = i_propertyName;
        }

        /// <summary>
        /// 詳細検索条件での比較検索対象項目名を設定します。
        /// </summary>
        /// <param name="i_itemName">詳細検索条件での比較検索対象項目名。</param>
        public void SetSearchItemName(IList<string> i_itemName)
        {
            this.m_itemName = i_itemName;
        }

        /// <summary>
        /// 詳細検索条件での比較演算子を設定します。
        /// </summary>
        /// <param name="i_operator">詳細検索条件での比較演算子。</param>
        [CLSCompliant(false)]
        public void SetSearchOperator(
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "iWatDocFW なのでそのまま")] IList<DtSearchOperator> i_operator)
        {
            // Replacing operators, values or value types stamps UpdateTime, just like replacing
            // properties.
            this.m_operator = i_operator;
            updateLastModifiedTime();
        }

        /// <summary>
        /// 詳細検索条件での比較値を設定します。
        /// </summary>
        /// <param name="i_value">詳細検索条件での比較値。</param>
        public void SetSearchValue(IList<string> i_value)
        {
            this.m_value = i_value;
            updateLastModifiedTime();
        }

        /// <summary>
        /// 入力文字列の種別を設定する
        /// </summary>
        /// <param name="i_valueType">入力文字列の種別</param>
        public void SetValueType(IList<DtSearchValueType> i_valueType)
        {
            this.m_valueType = i_valueType;
            updateLastModifiedTime();
        }

        /// <summary>
        /// 属性を設定します。
        /// </summary>
        /// <param name="i_itemProperty">属性。</param>
        [CLSCompliant(false)]
        public void SetSearchItemProperty(
            [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "iWatDocFW なのでそのまま")] IList<CDtItemProperty> i_itemProperty)
        {
            // Item properties are neither timestamped nor compared. Clone copies them only when
            // the list holds exactly one entry per row.
            this.m_itemProperty = i_itemProperty;
        }

        /// <summary>
        /// 同値かどうかを判定する。
        /// </summary>
        /// <param name="i_compData">比較検索条件データ</param>
        /// <returns>同値判定結果</returns>
        public bool EqualsData(CDtSearchConditionData i_compData)
        {
            // A null argument is never equal.
            if (i_compData == null)
            {
                return false;
            }

            // Scalar fields are checked before the row lists. Each string is compared
            // case-sensitively by ordinal. This side's AddressBar, EasySearchWordList, Location,
            // LocationLibrary and Root must be non-null, or the call throws.
            if (!AddressBar.Equals(i_compData.AddressBar))
            {
                return false;
            }

            if (!DetailSearchAndOperator.Equals(i_compData.DetailSearchAndOperator))
            {
                return false;
            }

            if (!DetailSearchValid.Equals(i_compData.DetailSearchValid))
            {
                return false;
            }

            if (!EasySearchValid.Equals(i_compData.EasySearchValid))
            {
                return false;
            }

            if (!EasySearchWordList.Equals(i_compData.EasySearchWordList))
            {
                return false;
            }

            if (!Location.Equals(i_compData.Location))
            {
                return false;
            }

            if (!LocationLibrary.Equals(i_compData.LocationLibrary))
            {
                return false;
            }

            if (!Root.Equals(i_compData.Root))
            {
                return false;
            }

            // Reads the name on both sides. This may derive a name, stamp UpdateTime or throw
            // InvalidOperationException as described in getConditionName, so comparing is not free
            // of side effects.
            if (!SearchConditionName.Equals(i_compData.SearchConditionName))
            {
                return false;
            }

            // Row lists are compared last. Display names, item properties, category flags,
            // unused-item flags, item type, id and version never affect the result.
            if (!compSearchConditionDataOperator(i_compData))
            {
                return false;
            }

            if (!compSearchConditionDataProperty(i_compData))
            {
                return false;
            }

            if (!compSearchConditionDataValue(i_compData))
            {
                return false;
            }

            if (!compSearchConditionDataValueType(i_compData))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 検索条件をコピーする
        /// </summary>
        /// <returns>検索条件データ</returns>
        public object Clone()
        {
            // The copy always gets id "0" and the source's version. Its constructor pre-fills
            // every row list, and the loop below overwrites those rows in place.
            var copyData = new CDtSearchConditionData("0", this.SearchVer);

            // If any source row list is null, the copy keeps all default rows and default scalar
            // fields.
            if ((this.SearchProperty == null) ||
                (this.SearchPropertyName == null) ||
                (this.SearchItemName == null) ||
                (this.SearchOperator == null) ||
                (this.SearchValue == null) ||
                (this.ValueType == null))
            {
                return copyData;
            }

            // Values are copied element by element into the copy's own lists, so later row edits
            // on either object do not affect the other. The source lists must hold at least
            // MAX_PROPERTY_NUM entries.
            for (int i = 0; i < CDtDetailSearchConstants.MAX_PROPERTY_NUM; i++)
            {
                copyData.SearchProperty[i] = this.SearchProperty[i];
                copyData.SearchPropertyName[i] = this.SearchPropertyName[i];
                // Item names are copied only for versioned data, matching the XML constructor. For
                // unversioned data the copy keeps the default item name in every row.
                if (!string.IsNullOrEmpty(this.SearchVer))
                {
                    copyData.SearchItemName[i] = this.SearchItemName[i];
                }

                copyData.SearchOperator[i] = this.SearchOperator[i];
                copyData.SearchValue[i] = this.SearchValue[i];
                copyData.ValueType[i] = this.ValueType[i];
                // Each row gets a new CDtItemProperty with the display name, format and text type
                // copied over. The copy's item property list starts empty, so it ends with one
                // entry per row.
                if ((this.SearchItemProperty != null) && (this.SearchItemProperty.Count == CDtDetailSearchConstants.MAX_PROPERTY_NUM))
                {
                    var itemProperty = new CDtItemProperty();
                    itemProperty.DisplayName = this.SearchItemProperty[i].DisplayName;
                    itemProperty.Format = this.SearchItemProperty[i].Format;
                    itemProperty.TextType = this.SearchItemProperty[i].TextType;
                    copyData.SearchItemProperty.Add(itemProperty);
                }
            }

            // Location and the search switches are assigned through setters that stamp the copy's
            // UpdateTime with the current time. The source's name is not copied, so the copy
            // derives its own name from these values on first read, and AddressBar keeps its empty
            // default.
            copyData.IsUnusedIndexSearch = this.IsUnusedIndexSearch;
            copyData.DetailSearchAndOperator = this.DetailSearchAndOperator;
            copyData.DetailSearchValid = this.DetailSearchValid;
            copyData.EasySearchValid = this.EasySearchValid;
            copyData.EasySearchWordList = this.EasySearchWordList;
            copyData.Location = this.Location;
            copyData.LocationLibrary = this.LocationLibrary;
            copyData.LocationRootTreeViewItem = this.LocationRootTreeViewItem;
            copyData.Cabinet = this.Cabinet;
            copyData.Root = this.Root;
            copyData.SearchItemType = this.SearchItemType;
            copyData.IsUnusedDataBaseSearch = this.IsUnusedDataBaseSearch;
            copyData.IsCategoryContentsSearch = this.IsCategoryContentsSearch;
            copyData.IsCategoryIndexSearch = this.IsCategoryIndexSearch;
            copyData.IsCategorySynonymDictionarySearch = this.IsCategorySynonymDictionarySearch;

            return copyData;
        }

        /// <summary>
        /// 通知イベントを発生させるメソッド
        /// </summary>
        /// <param name="i_propertyName">通知を発生させるプロパティの名前</param>
        protected void onNotifyPropertyChanged(string i_propertyName)
        {
            // Nothing is raised when no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }
    }
}
