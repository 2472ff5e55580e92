/*
 * Builds and caches the column layouts for the browser's file-list grids, with a separate cache
 * for ordinary cabinets, fax libraries, the fax recipient list and personal document categories.
 * Each cache is a dictionary keyed by a library root path. A getter returns the stored layout for
 * that key, or clones the matching default layout and stores the clone. The first time, it
 * reshapes that layout against the cabinet's property definitions through
 * changeColumnFromDefinition and marks it adjusted. createColumnFormat must build the fax and
 * category defaults before those getters run, while the recipient default is built on the first
 * recipient request. SetAdjust flips the adjusted flag so a layout is reshaped again,
 * RemoveListViewFormatDictionary drops cached entries for a cabinet, and SaveViewInfo with
 * setXmlElement writes each non-empty cache to its own user XML file, which createUserColumnFormat
 * later reads back.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    ///DtCabinetのカラムフォーマット情報を管理するクラス
    /// </summary>
    public class CDtCabinetGridViewManager : CDtGridViewManagerBase
    {
        #region Const

        /// <summary>
        /// FAX送信先の初期ソートカラムID
        /// </summary>
        private readonly string FAXLIBRARY_RECIPIENTLIST_DEFAULT_SORT_COLUMN_ID = "Selnevel.elroVo.FaxRecipientName";

        /// <summary>
        /// FAX送信先の初期ソート指示フラグ（昇順/降順ソート）
        /// </summary>
        private readonly bool FAXLIBRARY_RECIPIENTLIST_DEFAULT_SORT_DIRECTION = true;

        #endregion Const

        #region メンバー変数

        #region file name

        /// <summary>
        /// FAXライブラリカラム情報管理用デフォルトXMLファイル名を指定
        /// </summary>
        private string m_defaultFaxColumnXmlFileName = string.Empty;

        /// <summary>
        /// FAXライブラリカラム情報管理用ユーザファイル名を指定
        /// </summary>
        private string m_userFaxColumnXmlFileName = string.Empty;

        /// <summary>
        /// グループウェア送信先リストカラム情報管理用デフォルトXMLファイル名を指定
        /// </summary>
        private string m_defaultRecipientListColumnXmlFileName = string.Empty;

        /// <summary>
        /// グループウェア送信先リストカラム情報管理用ユーザファイル名を指定
        /// </summary>
        private string m_userRecipientListColumnXmlFileName = string.Empty;

        /// <summary>
        /// 個人文書分類カラム情報管理用デフォルトXMLファイル名を指定
        /// </summary>
        private string m_defaultCategoryColumnXmlFileName = string.Empty;

        /// <summary>
        /// 個人文書分類カラム情報管理用ユーザファイル名を指定
        /// </summary>
        private string m_userCategoryColumnXmlFileName = string.Empty;
        #endregion

        #region カラム情報
        /// <summary>
        /// FAXライブラリの初期ソートカラムID
        /// </summary>
        private readonly string FAXLIBRARY_DEFAULT_SORT_COLUMN_ID = "Selnevel.elroVo.FaxSendTime";

        /// <summary>
        /// FAXライブラリの初期ソート指示フラグ（昇順/降順ソート）
        /// </summary>
        private readonly bool FAXLIBRARY_DEFAULT_SORT_DIRECTION = false;
        #endregion

        #region Dictionary

        #region カラムコンフィグDictionary
        /// <summary>
        /// ライブラリルートパスとカラムコンフィグを格納する<see cref="Dictionary{Key,Value}"/>オブジェクトを指定
        /// </summary>
        private Dictionary<string, CDtColumnConfig> m_columnConfigFormatDictionary;

        /// <summary>
        /// FAXライブラリルートパスとカラムコンフィグを格納する<see cref="Dictionary{Key,Value}"/>オブジェクトを指定
        /// </summary>
        private Dictionary<string, CDtColumnConfig> m_faxLibraryColumnConfigFormatDictionary;

        /// <summary>
        /// グループウェア送信先リストルートパスとカラムコンフィグを格納する<see cref="Dictionary{Key,Value}"/>オブジェクトを指定
        /// </summary>
        private Dictionary<string, CDtColumnConfig> m_recipientColumnConfigFormatDictionary;

        /// <summary>
        /// 個人文書分類ルートパスとカラムコンフィグを格納する<see cref="Dictionary{Key,Value}"/>オブジェクトを指定
        /// </summary>
        private Dictionary<string, CDtColumnConfig> m_categoryColumnConfigFormatDictionary;
        #endregion

        #region デフォルトカラムコンフィグDictionary
        /// <summary>
        /// FAXライブラリのデフォルトカラムコンフィグを指定
        /// </summary>
        private CDtColumnConfig m_faxLibraryDefaultColumnConfigFormat;

        /// <summary>
        /// グループウェア送信先リストのデフォルトカラムコンフィグを指定
        /// </summary>
        private CDtColumnConfig m_recipientListDefaultColumnConfigFormat;

        /// <summary>
        /// 個人文書分類のデフォルトカラムコンフィグを指定
        /// </summary>
        private CDtColumnConfig m_categoryDefaultColumnConfigFormat;
        #endregion

        #endregion

        #endregion

        #region コンストラクタ

        /// <summary>
        ///ファイル カラム情報を読み込む
        /// </summary>
        public CDtCabinetGridViewManager()
        {
            //ファイル カラム情報デフォルトファイル名
            this.m_defaultColumnXmlFileName = "DefaultFileListViewCabinetColumnInfo.xml";
            //ファイル カラム情報管理用ファイル名
            this.m_userColumnXmlFileName = "FileListViewCabinetColumnInfo.xml";

            //FAXライブラリカラム情報管理名
            this.m_defaultFaxColumnXmlFileName = "DefaultFileListViewFAXColumnInfo.xml";
            //FAXライブラリカラム情報管理名
            this.m_userFaxColumnXmlFileName = "FileListViewFaxColumnInfo.xml";

            //グループウェア送信先リストカラム情報管理名
            this.m_defaultRecipientListColumnXmlFileName = "DefaultRecipientListColumnInfo.xml";
            //グループウェア送信先リストカラム情報管理名
            this.m_userRecipientListColumnXmlFileName = "RecipientListColumnInfo.xml";

            //カラムコンフィグ情報格納用Dictionaryの生成
            this.m_columnConfigFormatDictionary = new Dictionary<string, CDtColumnConfig>();

            //カラムコンフィグ情報格納用Dictionaryの生成
            this.m_faxLibraryColumnConfigFormatDictionary = new Dictionary<string, CDtColumnConfig>();
            //カラムコンフィグ情報格納用Dictionaryの生成
            this.m_recipientColumnConfigFormatDictionary = new Dictionary<string, CDtColumnConfig>();

            //個人文書分類カラム情報管理名
            this.m_defaultCategoryColumnXmlFileName = "DefaultFileListViewCategoryColumnInfo.xml";
            //個人文書分類カラム情報管理名
            this.m_userCategoryColumnXmlFileName = "FileListViewCategoryColumnInfo.xml";
            //カラムコンフィグ情報格納用Dictionaryの生成
            this.m_categoryColumnConfigFormatDictionary = new Dictionary<string, CDtColumnConfig>();
        }
        #endregion

        #region publicメソッド

        /// <summary>
        ///パラメータ情報より、Dictionaryからカラム情報を取得する
        /// </summary>
        /// <param name="i_parentItem">取得対象アイテム</param>
        /// <param name="i_logicViewModel">カラム情報が見つからない場合に作成するために使用するパラメータ情報</param>
        /// <returns>カラム情報</returns>
        public override CDtColumnConfig GetGridView(CDtTreeItemViewModel i_parentItem, CDtLogicViewModel i_logicViewModel)
        {
            // A null view model is passed through ValidateArgument with its parameter name, and
            // the result replaces it; this overload does not otherwise read the view model,
            // because every layout it returns comes from defaults built earlier.
            if (i_logicViewModel is null)
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>(i_logicViewModel, "i_logicViewModel");
            }
            // Without a parent item there is no root cabinet to key the cache on, so no layout is
            // returned and the caller must handle null.
            if (i_parentItem is null)
            {
                return null;
            }

            // The layout is chosen by the logical root, not by the parent item itself, so every
            // folder under one cabinet shares the single layout stored for that cabinet's library
            // root path. A root whose view item is not a CDtCabinet yields null.
            CDtCabinet logicRootNode = i_parentItem.LogicalRootNode.ViewItem as CDtCabinet;
            if (logicRootNode is null)
            {
                return null;
            }
            // A cabinet that is not connected gets no layout, so its property definitions are
            // never read and no cache entry is created for it.
            if (!logicRootNode.IsConnected == true)
            {
                return null;
            }

            //探索・FAXライブラリ
            CDtColumnConfig gridView;
            // Search results and fax libraries both use the fax cache and the fax default;
            // everything else is either a category or a plain cabinet.
            if ((!(i_parentItem.ViewItem is CDtSearchItemWrapper)) && (!logicRootNode.IsFaxLibrary))
            {
                // The exact runtime type is compared, so only an object whose type is CDtCategory
                // itself takes the category path; a class derived from it, like any other
                // CDtCabinet, uses the cabinet cache.
                if (typeof(CDtCategory).Equals(logicRootNode.GetType()))
                {
                    CDtCategory category = logicRootNode as CDtCategory;
                    gridView = this.getCategoryColumnConfig(category);
                }
                else
                {
                    gridView = this.getCabinetColumnConfig(logicRootNode);
                }
            }
            else
            {
                // An empty exclusion list lets every qualifying basic property become a column.
                // This path relies on createColumnFormat having set the fax default, because
                // getFaxColumnConfig clones that default whenever the library has no cached entry
                // yet.
                gridView = getFaxColumnConfig(
                    logicRootNode,
                    this.m_faxLibraryDefaultColumnConfigFormat,
                    FAXLIBRARY_DEFAULT_SORT_COLUMN_ID,
                    ref this.m_faxLibraryColumnConfigFormatDictionary,
                    new Collection<string>()
                    );
            }

            return gridView;
        }

        /// <summary>
        ///パラメータ情報より、Dictionaryからカラム情報を取得する
        /// </summary>
        /// <param name="i_parentItem">取得対象アイテム</param>
        /// <param name="i_logicViewModel">カラム情報が見つからない場合に作成するために使用するパラメータ情報</param>
        /// <param name="i_gridViewType">取得するグリッドのタイプ</param>
        /// <returns>カラム情報</returns>
        public override CDtColumnConfig GetGridView(CDtTreeItemViewModel i_parentItem, CDtLogicViewModel i_logicViewModel, DtGridViewType i_gridViewType)
        {
            // Only the recipient list is handled in this overload; every other grid type falls
            // through to the two-argument overload and the grid type is then ignored.
            if (i_gridViewType == DtGridViewType.RecipientList)
            {
                if (i_parentItem is null)
                {
                    return null;
                }

                // The same checks as the two-argument overload apply: a non-cabinet logical root
                // or a disconnected cabinet yields null and nothing is cached.
                CDtCabinet logicRootNode = i_parentItem.LogicalRootNode.ViewItem as CDtCabinet;
                if (logicRootNode is null)
                {
                    return null;
                }
                if (!logicRootNode.IsConnected == true)
                {
                    return null;
                }

                // The recipient default is built lazily on the first recipient request, unlike the
                // fax and category defaults built in createColumnFormat. Building it also loads
                // the user recipient file into the recipient cache, which is why it runs before
                // getFaxColumnConfig looks that cache up.
                if (null==this.m_recipientListDefaultColumnConfigFormat)
                {
                    this.m_recipientListDefaultColumnConfigFormat = createFaxListColumnFormat(
                        i_logicViewModel, 
                        i_gridViewType, 
                        this.m_defaultRecipientListColumnXmlFileName, 
                        this.m_userRecipientListColumnXmlFileName,
                        this.FAXLIBRARY_RECIPIENTLIST_DEFAULT_SORT_COLUMN_ID,
                        this.FAXLIBRARY_RECIPIENTLIST_DEFAULT_SORT_DIRECTION,
                        ref this.m_recipientColumnConfigFormatDictionary
                        );
                }

                //送信先リストはUIに見せるにはメールと同じ構造にしているが送信先リスト独自の要素として送信先リストが受信した回数の情報を追加する。
                Collection<string> notAdd = new Collection<string>();
                // FaxSendCount is kept out of the columns added automatically from basic
                // properties. It still shows if the default or user layout already lists it,
                // because the exclusion list is consulted only when new columns are added, not
                // when existing ones are pruned.
                notAdd.Add("Selnevel.elroVo.FaxSendCount");
                CDtColumnConfig gridView = getFaxColumnConfig(
                    logicRootNode,
                    this.m_recipientListDefaultColumnConfigFormat,
                    FAXLIBRARY_RECIPIENTLIST_DEFAULT_SORT_COLUMN_ID,
                    ref this.m_recipientColumnConfigFormatDictionary,
                    notAdd
                    );

                // The sort is reset on every call, so whatever sort key or direction is stored for
                // the recipient list, the returned layout is sorted by recipient name with the
                // direction flag set to true.
                gridView.SortKey = FAXLIBRARY_RECIPIENTLIST_DEFAULT_SORT_COLUMN_ID;
                gridView.IsAscend = FAXLIBRARY_RECIPIENTLIST_DEFAULT_SORT_DIRECTION;

                return gridView;
            }
            else
            {
                return this.GetGridView(i_parentItem, i_logicViewModel);
            }
        }

        #region changeColumnFromDefinition
        /// <summary>
        /// プロパティ情報よりインスタンスのプロパティ情報を作成する
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_columnConfigFormat"></param>
        /// <param name="i_notAddPropertyList"></param>
        /// <param name="i_isVisibleAddedExtendProperty"></param>
        /// <returns>文書分類分カラム情報格納用インスタンスを生成し返却</returns>
        private static CDtColumnConfig changeColumnFromDefinition(
            CDtCabinet i_cabinet, 
            CDtColumnConfig i_columnConfigFormat, 
            Collection<string> i_notAddPropertyList,
            bool i_isVisibleAddedExtendProperty
            )
        {
            // 値がnullの場合、エラーとなるので、カラムの数だけループするのは、取得できている場合のみ
            Collection<CDtColumnInfo> removeList = new Collection<CDtColumnInfo>();
            // First pass: each column is checked against the cabinet's property definitions, basic
            // columns against BasicProperties and extend columns against
            // DisableAnnotationProperties. Failing columns are only collected here and removed
            // after the loop, so AllColumns is not changed while it is being enumerated.
            foreach (CDtColumnInfo column in i_columnConfigFormat.AllColumns)
            {
                if (!column.IsExtend)
                {
                    // When BasicProperties is null the basic columns are neither checked nor
                    // removed, so they keep whatever header, binding and type the layout already
                    // held.
                    if (i_cabinet.BasicProperties != null)
                    {
                        bool isAddToUndefined = true;
                        for (int propertyIndex = 0; propertyIndex < i_cabinet.BasicProperties.Count; propertyIndex++)
                        {
                            //id格納
                            CDtItemProperty property = i_cabinet.BasicProperties[propertyIndex];
                            // A column is kept only if its property is both visible and owned by
                            // FILE or FOLDER. When the ID matches but either test fails, the
                            // loop breaks with isAddToUndefined still true, so the column is
                            // removed exactly as if no property had matched.
                            if (property.Item.Equals(column.ID, StringComparison.OrdinalIgnoreCase))
                            {
                                if (property.IsVisible)
                                {
                                    if (((property.Owner & DtPropertyOwner.FILE) == DtPropertyOwner.FILE)
                                        || ((property.Owner & DtPropertyOwner.FOLDER) == DtPropertyOwner.FOLDER)
                                        )
                                    {
                                        // A matching column takes the property's display name as
                                        // its header. This is what lets the cabinet and category
                                        // getters' all-headers-present test pass and mark the
                                        // layout adjusted.
                                        column.Header = " " + property.DisplayName;  // 表示名は見映え上スペースを足す

                                        // Only a column with no binding, or one already bound into
                                        // PropertiesDataDictionary, is rebound. A column bound
                                        // elsewhere, such as an icon source taken from the default
                                        // XML, keeps its binding and cell setup. Example: for
                                        // property X the binding becomes
                                        // PropertiesDataDictionary[X] with a left-aligned text
                                        // cell.
                                        if (string.IsNullOrEmpty(column.BindingPath) || column.BindingPath.StartsWith("PropertiesDataDictionary", StringComparison.Ordinal))
                                        {
                                            column.BindingPath = "PropertiesDataDictionary[" + property.Item + "]";
                                            setControlEachCell(column, "Text", "Left", true);
                                            column.DataType = getColumnDataType(property, column.ColumnType);
                                        }
                                        isAddToUndefined = false;
                                        break; //ループを抜ける
                                    }
                                }
                                isAddToUndefined = true;
                                break;
                            }
                        }

                        if (isAddToUndefined)
                        {
                            // The unread, auto-execution and category-icon columns have no backing
                            // basic property, so they survive the prune even when nothing in
                            // BasicProperties matches them.
                            if (!"Selnevel.elroVo.UnreadStatus".Equals(column.ID, StringComparison.OrdinalIgnoreCase)
                                && !"Selnevel.elroVo.AutoExecutionStatus".Equals(column.ID, StringComparison.OrdinalIgnoreCase)
                                && !"Selnevel.elroVo.CategoryDocumentIcon".Equals(column.ID, StringComparison.OrdinalIgnoreCase)
                                )
                            {
                                removeList.Add(column);
                            }
                        }
                    } // i_cabinet.BasicProperties!=null

                }
                else
                {
                    // Extend columns are checked against DisableAnnotationProperties; when that
                    // list is null they are kept unchanged, just as basic columns are when
                    // BasicProperties is null.
                    if (i_cabinet.DisableAnnotationProperties != null)
                    {
                        bool isAddToUndefined = true;
                        for (int propertyIndex = 0; propertyIndex < i_cabinet.DisableAnnotationProperties.Count; propertyIndex++)
                        {
                            //id格納
                            CDtItemProperty property = i_cabinet.DisableAnnotationProperties[propertyIndex];
                            if (property.Item.Equals(column.ID, StringComparison.OrdinalIgnoreCase))
                            {
                                // HasMemo passes this test even when its property is hidden, so a
                                // memo icon column is not pruned for being invisible; it still
                                // needs FILE or FOLDER ownership to stay.
                                if (property.IsVisible || property.Item.Equals("Selnevel.elroVo.HasMemo", StringComparison.OrdinalIgnoreCase))
                                {
                                    if (((property.Owner & DtPropertyOwner.FILE) == DtPropertyOwner.FILE)
                                        || ((property.Owner & DtPropertyOwner.FOLDER) == DtPropertyOwner.FOLDER)
                                        )
                                    {
                                        column.Header = " " + property.DisplayName;  // 表示名は見映え上スペースを足す

                                        if (string.IsNullOrEmpty(column.BindingPath) || column.BindingPath.StartsWith("PropertiesDataDictionary", StringComparison.Ordinal))
                                        {
                                            column.BindingPath = "PropertiesDataDictionary[" + property.Item + "]";
                                            setControlEachCell(column, "Text", "Left", true);
                                            column.DataType = getColumnDataType(property, column.ColumnType);
                                        }
                                        isAddToUndefined = false;
                                        break; //ループを抜ける
                                    }
                                }
                                isAddToUndefined = true;
                                break;
                            }
                        }

                        if (isAddToUndefined)
                        {
                            // Unlike the basic pass, no extend column is exempt: any extend column
                            // that is unmatched, hidden (other than HasMemo) or not owned by FILE
                            // or FOLDER is removed.
                            removeList.Add(column);
                        }
                    }
                }
            }
            // Removal happens before the add passes, so a removed column's property can return as
            // a new column. IsCheckout, for example, is pruned when hidden but is re-added below
            // as an icon column if FILE or FOLDER owns it.
            foreach (CDtColumnInfo remove in removeList)
            {
                i_columnConfigFormat.AllColumns.Remove(remove);
            }


            // Second pass: basic properties that are not shown yet become new columns. A property
            // is skipped when it is in the exclusion list or when a column with the same ID
            // already exists, compared without case, so reshaping a layout again adds nothing
            // twice.
            if (i_cabinet.BasicProperties != null)
            {
                for (int propertyIndex = 0; propertyIndex < i_cabinet.BasicProperties.Count; propertyIndex++)
                {
                    CDtItemProperty property = i_cabinet.BasicProperties[propertyIndex];

                    bool isNotAddProperty = false;
                    foreach (string notAddProperty in i_notAddPropertyList)
                    {
                        if (property.Item.Equals(notAddProperty, StringComparison.OrdinalIgnoreCase))
                        {
                            isNotAddProperty = true;
                            break;
                        }
                    }
                    if (isNotAddProperty)
                    {
                        continue;
                    }

                    foreach (CDtColumnInfo added in i_columnConfigFormat.AllColumns)
                    {
                        if (property.Item.Equals(added.ID, StringComparison.OrdinalIgnoreCase))
                        {
                            isNotAddProperty = true;
                            break;
                        }
                    }
                    if (isNotAddProperty)
                    {
                        continue;
                    }


                    // IsCheckout is inserted at the front as a 50-wide icon column bound to
                    // CheckOutIconSource. It is added whenever the property is owned by FILE
                    // or FOLDER, even if the property is not visible.
                    if (property.Item.Equals("Selnevel.elroVo.IsCheckout", StringComparison.OrdinalIgnoreCase))
                    {
                        if (((property.Owner & DtPropertyOwner.FILE) == DtPropertyOwner.FILE)
                            || ((property.Owner & DtPropertyOwner.FOLDER) == DtPropertyOwner.FOLDER)
                            )
                        {

                            CDtColumnInfo column = new CDtColumnInfo();
                            column.BindingPath = "CheckOutIconSource";

                            setControlEachCell(column, "Icon", "Left", false);

                            setHeaderStyleEachColumn(column, property.Item, 50d, "Basic", true);
                            setIconName(column);
                            column.Header = " " + property.DisplayName;  // // 表示名は見映え上スペースを足す

                            column.DataType = getColumnDataType(property, column.ColumnType);
                            // Front insertion puts checkout first for now; an extend HasMemo
                            // column from the third pass is also inserted at index 0 and so ends
                            // up ahead of it.
                            i_columnConfigFormat.AllColumns.Insert(0, column);
                            continue;
                        }
                    }
                    // Other basic properties need both visibility and FILE or FOLDER ownership.
                    // They are appended in BasicProperties order as 100-wide left-aligned text
                    // columns, with the final header-style flag false.
                    if (property.IsVisible)
                    {
                        if (((property.Owner & DtPropertyOwner.FILE) == DtPropertyOwner.FILE)
                            || ((property.Owner & DtPropertyOwner.FOLDER) == DtPropertyOwner.FOLDER)
                            )
                        {
                            CDtColumnInfo column = new CDtColumnInfo();
                            column.BindingPath = "PropertiesDataDictionary[" + property.Item + "]";

                            setControlEachCell(column, "Text", "Left", true);

                            setHeaderStyleEachColumn(column, property.Item, 100d, "Basic", false);
                            column.Header = " " + property.DisplayName;  // // 表示名は見映え上スペースを足す
                            column.DataType = getColumnDataType(property, column.ColumnType);
                            i_columnConfigFormat.AllColumns.Add(column);
                        }
                    }
                }
            }   //if (i_cabinet.BasicProperties != null)

            // Third pass: extension properties from DisableAnnotationProperties that have no
            // column yet are added. Unlike the second pass, the exclusion list is not consulted
            // here.
            if (i_cabinet.DisableAnnotationProperties != null)
            {
                for (int propertyIndex = 0; propertyIndex < i_cabinet.DisableAnnotationProperties.Count; propertyIndex++)
                {
                    CDtItemProperty property = i_cabinet.DisableAnnotationProperties[propertyIndex];

                    bool isNotAddProperty = false;
                    foreach (CDtColumnInfo added in i_columnConfigFormat.AllColumns)
                    {
                        if (property.Item.Equals(added.ID, StringComparison.OrdinalIgnoreCase))
                        {
                            isNotAddProperty = true;
                            break;
                        }
                    }
                    if (isNotAddProperty)
                    {
                        continue;
                    }

                    // HasMemo and HasAnnotation become 50-wide icon columns. They are added
                    // regardless of IsVisible, provided they are owned by FILE or FOLDER.
                    if (property.Item.Equals("Selnevel.elroVo.HasMemo", StringComparison.OrdinalIgnoreCase)
                        || property.Item.Equals("Selnevel.elroVo.HasAnnotation", StringComparison.OrdinalIgnoreCase)
                        )
                    {
                        if (((property.Owner & DtPropertyOwner.FILE) == DtPropertyOwner.FILE)
                            || ((property.Owner & DtPropertyOwner.FOLDER) == DtPropertyOwner.FOLDER)
                            )
                        {
                            CDtColumnInfo column = new CDtColumnInfo();

                            string header = string.Empty;
                            string bindingPath = string.Empty;
                            // The memo header comes from a localized resource rather than the
                            // property's display name, while the annotation header uses the
                            // display name; both get the leading space the other headers get.
                            if (property.Item.Equals("Selnevel.elroVo.HasMemo", StringComparison.OrdinalIgnoreCase))
                            {
                                header = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0055");      // // 表示名は見映え上スペースを足す
                                bindingPath = BINDING_PATH_ICON_MEMO;
                            }
                            else if (property.Item.Equals("Selnevel.elroVo.HasAnnotation", StringComparison.OrdinalIgnoreCase))
                            {
                                header = " " + property.DisplayName;      // // 表示名は見映え上スペースを足す
                                bindingPath = BINDING_PATH_ICON_ANNOTATION;
                            }
                            column.Header = header;
                            column.BindingPath = bindingPath;

                            setControlEachCell(column, "Icon", "Left", false);

                            bool attachBaseColor = true;
                            if (property.Item.Equals("Selnevel.elroVo.HasMemo", StringComparison.OrdinalIgnoreCase))
                            {
                                attachBaseColor = true;
                            }
                            else
                            {
                                attachBaseColor = false;
                            }
                            // Both icons are 50 wide with the Extend header type; memo passes the
                            // header-style flag true and annotation false.
                            setHeaderStyleEachColumn(column, property.Item, 50d, "Extend", attachBaseColor);
                            setIconName(column);

                            column.DataType = getColumnDataType(property, column.ColumnType);
                            if (property.Item.Equals("Selnevel.elroVo.HasMemo", StringComparison.OrdinalIgnoreCase))
                            {
                                // Worked order: with existing columns [A, B], a FILE-owned
                                // IsCheckout basic property, then HasMemo and HasAnnotation
                                // extension properties, the list ends as [Memo, Checkout, A, B,
                                // Annotation].
                                i_columnConfigFormat.AllColumns.Insert(0, column);  //メモ情報の絵文字は左寄せ固定とする
                            }
                            else
                            {
                                i_columnConfigFormat.AllColumns.Add(column);
                            }
                            continue;
                        }
                    }

                    if (property.IsVisible)
                    {
                        if (((property.Owner & DtPropertyOwner.FILE) == DtPropertyOwner.FILE)
                            || ((property.Owner & DtPropertyOwner.FOLDER) == DtPropertyOwner.FOLDER)
                            )
                        {
                            CDtColumnInfo column = new CDtColumnInfo();
                            column.BindingPath = "PropertiesDataDictionary[" + property.Item + "]";

                            setControlEachCell(column, "Text", "Left", true);

                            // Visible FILE- or FOLDER-owned extension properties are appended as
                            // 100-wide text columns. Their header-style flag comes from the
                            // caller, true for categories and false for cabinets and fax grids,
                            // except TotalPages, which always gets false.
                            bool attachBaseColor = i_isVisibleAddedExtendProperty;
                            if (property.Item.Equals("Selnevel.elroVo.TotalPages", StringComparison.OrdinalIgnoreCase))
                            {
                                attachBaseColor = false;
                            }
                            setHeaderStyleEachColumn(column, property.Item, 100d, "Extend", attachBaseColor);

                            column.Header = " " + property.DisplayName;  // // 表示名は見映え上スペースを足す
                            column.DataType = getColumnDataType(property, column.ColumnType);
                            i_columnConfigFormat.AllColumns.Add(column);
                        }
                    }
                }
            }   //if (i_cabinet.DisableAnnotationProperties != null)

            // The instance passed in is changed in place and returned, so callers that already
            // stored it in a cache see the reshaped columns without storing it again.
            return i_columnConfigFormat;
        }
        #endregion

        #region removeListViewFormatDictionary

        /// <summary>
        /// キャビネットの切断/接続状態を更新する
        /// </summary>
        /// <param name="i_cabinetUniqueData">キャビネットのユニークキー情報</param>
        /// <param name="i_libraryList">ライブラリ情報一覧</param>
        [CLSCompliant(false)]
        public void RemoveListViewFormatDictionary(CDtCabinetUniqueData i_cabinetUniqueData, IList<CDtLibraryData> i_libraryList)
        {
            //切り離し対象を検索
            bool removeTarget = RemoveListViewFormatDictionary(i_cabinetUniqueData, i_libraryList, this.m_columnConfigFormatDictionary);
            // The dictionaries are tried in the order cabinet, fax, category, and the search stops
            // at the first one that removed a key, so a path cached in more than one of them is
            // dropped only from the first. The recipient cache is never touched by this overload.
            if (!removeTarget)
            {
                //FAX送信ライブラリ内フォルダ別一覧設定情報Dictionaryから切離し
                removeTarget = RemoveListViewFormatDictionary(i_cabinetUniqueData, i_libraryList, this.m_faxLibraryColumnConfigFormatDictionary);
            }
            if (!removeTarget)
            {
                //文書分類内フォルダ別一覧設定情報Dictionaryから切離し
                removeTarget = RemoveListViewFormatDictionary(i_cabinetUniqueData, i_libraryList, this.m_categoryColumnConfigFormatDictionary);
            }
        }

        /// <summary>
        /// キャビネットの切断/接続状態を更新する
        /// </summary>
        /// <param name="i_cabinetUniqueData">キャビネットのユニークキー情報</param>
        /// <param name="i_libraryList">ライブラリ情報一覧</param>
        /// <param name="i_gridViewType">グリッドのタイプ情報</param>
        [CLSCompliant(false)]
        public void RemoveListViewFormatDictionary(CDtCabinetUniqueData i_cabinetUniqueData, IList<CDtLibraryData> i_libraryList, DtGridViewType i_gridViewType)
        {
            // Only the recipient grid uses its own cache here; any other type runs the three-cache
            // search of the overload above and ignores the grid type.
            if (i_gridViewType == DtGridViewType.RecipientList)
            {
                RemoveListViewFormatDictionary(i_cabinetUniqueData, i_libraryList, this.m_recipientColumnConfigFormatDictionary);
            }
            else
            {
                this.RemoveListViewFormatDictionary(i_cabinetUniqueData, i_libraryList);
            }
        }
        #endregion

        #region SetAdjust

        /// <summary>
        /// 指定した親アイテム以下についてカラム調整を無効化対象カラムを追加する
        /// </summary>
        /// <param name="i_parentItem">取得対象アイテム</param>
        /// <param name="i_isAdjust">カラム調整フラグ</param>
        /// <returns>
        /// true:正常に完了した場合
        /// false:失敗した場合
        /// </returns>
        public bool SetAdjust(CDtTreeItemViewModel i_parentItem, bool i_isAdjust)
        {
            CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(), null,  null);

            if (i_parentItem is null)
            {
                return false;
            }

            // The fallback is the cabinet dictionary, the FileLeafName sort and the cabinet
            // default. A search-result or fax-library parent switches to the fax set. A category root switches to
            // the category set with an empty sort key, and because that test runs last, a search
            // item under a category root also uses the category set.
            Dictionary<string, CDtColumnConfig> tmpDictionary = this.m_columnConfigFormatDictionary;
            string defaultSortKey = "Selnevel.elroVo.FileLeafName";
            CDtColumnConfig backup = this.m_defaultColumnConfigFormat;

            //FAXライブラリ
            if ((i_parentItem.ViewItem is CDtSearchItemWrapper) || ((i_parentItem.LogicalRootNode?.ViewItem as CDtCabinet)?.IsFaxLibrary == true))
            {
                tmpDictionary = this.m_faxLibraryColumnConfigFormatDictionary;
                defaultSortKey = this.FAXLIBRARY_DEFAULT_SORT_COLUMN_ID;
                backup = this.m_faxLibraryDefaultColumnConfigFormat;
            }

            if (i_parentItem.RootNode.ViewItem is CDtCategory)
            {
                tmpDictionary = this.m_categoryColumnConfigFormatDictionary;
                defaultSortKey = String.Empty;
                backup = this.m_categoryDefaultColumnConfigFormat;
            }

            // The dictionary is passed by ref, but the inner SetAdjust never replaces it; only the
            // IsAdjusted flags of the cached entries it finds change.
            bool retStatus1 = SetAdjust(i_parentItem, i_isAdjust, ref tmpDictionary, backup, defaultSortKey);

            CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(), null, null);
            return retStatus1;
        }

        /// <summary>
        /// 指定した親アイテム以下についてカラム調整を無効化対象カラムを追加する
        /// </summary>
        /// <param name="i_parentItem">取得対象アイテム</param>
        /// <param name="i_isAdjust">調整フラグ</param>
        /// <param name="i_gridViewType">グリッドの種別</param>
        /// <returns>
        /// true:正常に完了した場合
        /// false:失敗した場合
        /// </returns>
        public bool SetAdjust(CDtTreeItemViewModel i_parentItem, bool i_isAdjust, DtGridViewType i_gridViewType)
        {
            if (i_gridViewType == DtGridViewType.RecipientList)
            {
                // Recipient grids use the recipient cache, the recipient default and the
                // recipient-name sort key instead of the selection made in the two-argument
                // overload.
                return SetAdjust(
                        i_parentItem, 
                        i_isAdjust, 
                        ref this.m_recipientColumnConfigFormatDictionary, 
                        this.m_recipientListDefaultColumnConfigFormat, 
                        this.FAXLIBRARY_RECIPIENTLIST_DEFAULT_SORT_COLUMN_ID
                        );
            }
            else
            {
                return this.SetAdjust(i_parentItem, i_isAdjust);
            }
        }

        /// <summary>
        /// 指定した親アイテム以下についてカラム調整を無効化対象カラムを追加する
        /// </summary>
        /// <param name="i_parentItem">親アイテム</param>
        /// <param name="i_isAdjust">カラム調整フラグ</param>
        /// <param name="io_formatDictionary">カラムコンフィグ情報格納用Dictionary</param>
        /// <param name="i_defaultColumnFormat">デフォルトカラムコンフィグ</param>
        /// <param name="i_sortKey">ソートキー</param>
        /// <returns>
        /// true:正常に完了した場合
        /// false:失敗した場合
        /// </returns>
        private static bool SetAdjust(
            CDtTreeItemViewModel i_parentItem,
            bool i_isAdjust,
            ref Dictionary<string, CDtColumnConfig> io_formatDictionary,
            CDtColumnConfig i_defaultColumnFormat,
            string i_sortKey

            )
        {
            try
            {
                // 実行開始をログファイルへ記録
                CDtDefines.Logger.LogFunctionStart(
                    "CDtCabinetGridViewManager." + CIwLogger.GetMethodName(), null, null);

                if (null == i_parentItem)
                {
                    return false;
                }

                // Collects the cache keys whose flag should change. An item with a logical root
                // yields exactly one key, that cabinet's library root path. Otherwise a root node
                // implementing IDtRootItemInfo yields every cached key under its root node path,
                // covering all libraries below that root in one call.
                IList<string> rootPathList = new List<string>();
                if (null != i_parentItem.LogicalRootNode)
                {
                    CDtCabinet logicRootNode = i_parentItem.LogicalRootNode.ViewItem as CDtCabinet;
                    if (null == logicRootNode || null == logicRootNode.CabinetUniqueData)
                    {
                        // A logical root that is not a cabinet, or a cabinet with no unique data,
                        // makes the call report failure without changing any entry.
                        return false;
                    }
                    string tmpKey = CDtBrowserPathUtility.ConcatSeparator(logicRootNode.CabinetUniqueData.LibraryRootPath);
                    rootPathList.Add(tmpKey);

                }
                else if (null != i_parentItem.RootNode)
                {
                    IDtRootItemInfo rootNode = i_parentItem.RootNode.ViewItem as IDtRootItemInfo;
                    if (null != rootNode)
                    {
                        foreach (string key in io_formatDictionary.Keys)
                        {
                            // Both sides go through ConcatSeparator, as keys do when the getters
                            // store them, and the prefix test ignores case, so one root path can
                            // select several cached library entries.
                            if (CDtBrowserPathUtility.ConcatSeparator(key).StartsWith(CDtBrowserPathUtility.ConcatSeparator(rootNode.CabinetUniqueData.RootNodePath), StringComparison.OrdinalIgnoreCase))
                            {
                                rootPathList.Add(key);
                            }
                        }
                    }
                }

                foreach (string rootPath in rootPathList)
                {
                    CDtColumnConfig format;

                    if (!string.IsNullOrEmpty(rootPath) && io_formatDictionary.ContainsKey(rootPath))
                    {
                        io_formatDictionary.TryGetValue(rootPath, out format);
                    }
                    else
                    {
                        format = i_defaultColumnFormat.Clone() as CDtColumnConfig;
                        format.SortKey = i_sortKey;
                    }
                    // Setting IsAdjusted false on a cached entry makes the next cabinet, fax or
                    // category getter run changeColumnFromDefinition on it again; setting it true
                    // stops further reshaping.
                    format.IsAdjusted = i_isAdjust;
                }

            }
            catch (ArgumentNullException ex)
            {
                // Only ArgumentNullException is caught; it is logged and reported as failure, and
                // the finally block still logs the end of the call.
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            }
            finally
            {
                // 実行終了をログファイルへ記録
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtCabinetGridViewManager." + CIwLogger.GetMethodName(), null, null);
            }

            // True is returned even when no key matched, including when the parent item has
            // neither a logical root nor a root node.
            return true;
        }
        #endregion

        #region SaveViewInfo
        /// <summary>
        /// カラムの情報を記録する
        /// </summary>
        public override void SaveViewInfo()
        {
            //デフォルト
            base.SaveViewInfo();

            // FAXライブラリを探索した場合
            if (this.m_faxLibraryColumnConfigFormatDictionary.Count > 0)
            {
                //FAXライブラリ情報の保存
                this.SaveViewInfo(this.m_userFaxColumnXmlFileName);
            }

            // 送信先リストを探索した場合
            if (this.m_recipientColumnConfigFormatDictionary.Count > 0)
            {
                //送信先リスト情報の保存
                this.SaveViewInfo(this.m_userRecipientListColumnXmlFileName);
            }
            
            // 個人文書分類を探索した場合
            if (this.m_categoryColumnConfigFormatDictionary.Count > 0)
            {
                //個人文書分類情報の保存
                this.SaveViewInfo(this.m_userCategoryColumnXmlFileName);
            }
        }
        #endregion

        #endregion

        #region protectedメソッド

        /// <summary>
        /// ユーザー毎のカラム情報をデフォルトから作成
        /// </summary>
        /// <param name="i_defaultColumnFileRootNode">iXPathNavigable変換前デフォルトカラム情報ドキュメントノード配下</param>
        /// <param name="i_userColumnFileLibraryNodeList">ユーザのカラム情報</param>
        /// <param name="i_logicViewModel">対象ロジック情報</param>
        protected override void createUserColumnFormat(
            IXPathNavigable i_defaultColumnFileRootNode,
            IList<XmlNode> i_userColumnFileLibraryNodeList,
            CDtLogicViewModel i_logicViewModel)
        {
            // The cabinet cache is built with all three options on: the unread icon column,
            // command-bound style and the auto-execution icon column. Fax and recipient user files
            // are read with both icon columns off.
            createUserColumnFormat(
                    i_defaultColumnFileRootNode, 
                    i_userColumnFileLibraryNodeList,
                    i_logicViewModel,
                    this.m_columnConfigFormatDictionary,
                    true,       // 未読状態のアイコン列を付加するか
                    true,       // コマンドに対応した列か
                    true        // 自動実行状態アイコン列を付加するか
                    );
        }

        /// <summary>
        /// ユーザー毎のカラム情報をデフォルトから作成
        /// </summary>
        /// <param name="i_defaultColumnFileRootNode">iXPathNavigable変換前デフォルトカラム情報ドキュメントノード配下</param>
        /// <param name="i_userColumnFileLibraryNodeList">ユーザのカラム情報</param>
        /// <param name="i_logicViewModel">対象ロジック情報</param>
        /// <param name="io_formatDictionay">保存先のカラム格納辞書</param>
        /// <param name="i_attachUnreadStatusColumn">未読状態のアイコン列を付加するかどうか</param>
        /// <param name="i_isSetCommandtoStyle">コマンドに対応した列か</param>
        /// <param name="i_attachAutoExecutionStatusColumn">自動実行状態アイコン列を付加するかどうか</param>
        private void createUserColumnFormat(
            IXPathNavigable i_defaultColumnFileRootNode,
            IList<XmlNode> i_userColumnFileLibraryNodeList,
            CDtLogicViewModel i_logicViewModel,
            Dictionary<string, CDtColumnConfig> io_formatDictionay,
            bool i_attachUnreadStatusColumn,
            bool i_isSetCommandtoStyle,
            bool i_attachAutoExecutionStatusColumn)
        {
            // A null list goes through ValidateArgument, and the loop below then iterates whatever
            // that call returns.
            if (i_userColumnFileLibraryNodeList is null)
            {
                i_userColumnFileLibraryNodeList = CDtBrowserUtility.ValidateArgument<IList<XmlNode>>(i_userColumnFileLibraryNodeList, "i_userColumnFileLibraryNodeList");
            }
            // Each user Library node becomes one cached layout keyed by its libraryPath attribute,
            // the same attribute setXmlElement writes. Nodes with a missing or empty libraryPath
            // are skipped.
            for (int i = 0; i < i_userColumnFileLibraryNodeList.Count; i++)
            {
                XmlAttributeCollection attributes = i_userColumnFileLibraryNodeList[i].Attributes;

                XmlNode libraryPath = attributes.GetNamedItem("libraryPath");
                if (libraryPath != null && !string.IsNullOrEmpty(libraryPath.Value))
                {
                    string targetLibraryRootPath = libraryPath.Value;
                    string sortTargetColumnId = attributes.GetNamedItem("sortTargetColumn").Value;
                    // isAscSort is read with Convert.ToBoolean, which accepts True or False in any
                    // letter case, matching the bool.ToString text that setXmlElement writes.
                    bool isAscSort = Convert.ToBoolean(attributes.GetNamedItem("isAscSort").Value, CultureInfo.InvariantCulture);

                    Collection<CDtColumnInfo> allColumnCollection = new Collection<CDtColumnInfo>();
                    this.setColumnCollection(allColumnCollection, i_defaultColumnFileRootNode, i_userColumnFileLibraryNodeList[i], isAscSort, sortTargetColumnId, i_logicViewModel, i_attachUnreadStatusColumn, i_isSetCommandtoStyle, i_attachAutoExecutionStatusColumn);
                    // A Library node that yields no columns adds no entry, so the getters later
                    // fall back to cloning the default for that path. Dictionary.Add throws
                    // ArgumentException if two Library nodes share a libraryPath or the key is
                    // already cached.
                    if (allColumnCollection.Count > 0)
                    {
                        CDtColumnConfig columnConfigFormat = new CDtColumnConfig();
                        columnConfigFormat.SetColumns(allColumnCollection);
                        // Only the sort key is stored on the layout itself; the direction read
                        // from the file reaches the sorted column's IsAscSort through
                        // setColumnCollection.
                        columnConfigFormat.SortKey = sortTargetColumnId;
                        columnConfigFormat.GridId = targetLibraryRootPath;
                        io_formatDictionay.Add(targetLibraryRootPath, columnConfigFormat);
                    }
                }

            }
        }

        /// <summary>
        ///カラム一覧ファイル情報に変換する
        /// </summary>
        /// <param name="i_listViewColumnDocument">カラム情報ドキュメント</param>
        /// <param name="i_listViewColumnDocumentNode">iXPathNavigable変換後カラム情報ドキュメントノード</param>
        protected override void setXmlElement(IXPathNavigable i_listViewColumnDocument, IXPathNavigable i_listViewColumnDocumentNode)
        {
            //変換
            XmlDocument xmldocument = i_listViewColumnDocument as XmlDocument;

            // A document that is not an XmlDocument writes nothing. Otherwise the source cache is
            // chosen by the ending of the document's BaseURI, ignoring case.
            if (xmldocument != null)
            {
                // The file names are tested in the order fax, recipient, category; a document
                // whose name matches none of them is filled from the cabinet cache.
                if (xmldocument.BaseURI.EndsWith(this.m_userFaxColumnXmlFileName, StringComparison.OrdinalIgnoreCase))
                {
                    //FAXライブラリ
                    setXmlElement(i_listViewColumnDocument, i_listViewColumnDocumentNode, this.m_faxLibraryColumnConfigFormatDictionary);
                }
                else if (xmldocument.BaseURI.EndsWith(this.m_userRecipientListColumnXmlFileName, StringComparison.OrdinalIgnoreCase))
                {
                    //送信先リスト
                    setXmlElement(i_listViewColumnDocument, i_listViewColumnDocumentNode, this.m_recipientColumnConfigFormatDictionary);
                }
                else if (xmldocument.BaseURI.EndsWith(this.m_userCategoryColumnXmlFileName, StringComparison.OrdinalIgnoreCase))
                {
                    //個人文書分類
                    setXmlElement(i_listViewColumnDocument, i_listViewColumnDocumentNode, this.m_categoryColumnConfigFormatDictionary);
                }
                else
                {
                    //キャビネット
                    setXmlElement(i_listViewColumnDocument, i_listViewColumnDocumentNode, this.m_columnConfigFormatDictionary);
                }
            }
        }

        /// <summary>
        /// カラム格納用配列初期化
        /// </summary>
        /// <param name="i_logicViewModel">対象ロジック</param>
        protected override void createColumnFormat(CDtLogicViewModel i_logicViewModel)
        {
            // The base defaults are built first, then the fax default, which also loads the user
            // fax file into the fax cache, then the category default, which loads the user
            // category file. The recipient default is left for GetGridView to build on demand.
            base.createColumnFormat(i_logicViewModel);

            //FAXライブラリのカラム情報を生成
            this.m_faxLibraryDefaultColumnConfigFormat = createFaxListColumnFormat(i_logicViewModel, DtGridViewType.FaxLibrary, this.m_defaultFaxColumnXmlFileName, this.m_userFaxColumnXmlFileName, this.FAXLIBRARY_DEFAULT_SORT_COLUMN_ID, this.FAXLIBRARY_DEFAULT_SORT_DIRECTION, ref this.m_faxLibraryColumnConfigFormatDictionary);

            //個人文書分類のカラム情報を生成
            this.m_categoryDefaultColumnConfigFormat = this.createCategoryColumnFormat(i_logicViewModel);
        }
        #endregion

        #region privateメソッド

        #region createUnreadStatusColumn
        /// <summary>
        /// 未読表示するための情報作成
        /// </summary>
        /// <param name="i_columnInfo"></param>
        /// <returns>未読情報格納<see cref="CDtColumnInfo"/>オブジェクト</returns>
        private static CDtColumnInfo createUnreadStatusColumn(CDtColumnInfo i_columnInfo)
        {
            // The passed instance is changed in place and returned. The column binds to
            // UnreadStatusImageSource, is 50 wide with a localized header and a header icon, and
            // is forced visible and checked.
            i_columnInfo.BindingPath = "UnreadStatusImageSource";

            setHeaderStyleEachColumn(i_columnInfo, "Selnevel.elroVo.UnreadStatus", 50d, "Basic", false);

            i_columnInfo.Header = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0017");      // // 表示名は見映え上スペースを足す
            i_columnInfo.ColumnType = DtColumnStyle.Icon;           // アイコンなのでアイコンタイプに変更
            i_columnInfo.DataType = DtColumnDataType.COLUMN_DATA_TYPE_IMAGE;    // アイコンを持ってくるのでアイコンタイプに変更
            i_columnInfo.IsVisible = true;      // OFFにしても見える
            i_columnInfo.IsChecked = true;      // 常にON
            i_columnInfo.HeaderIconName = "ico_column_unread.png";
            return i_columnInfo;
        }
        #endregion

        #region createAutoExecutionStatusColumn
        /// <summary>
        /// 自動実行ステータス表示するための情報作成
        /// </summary>
        /// <param name="i_columnInfo">カラム情報</param>
        /// <returns>自動実行状態情報格納<see cref="CDtColumnInfo"/>オブジェクト</returns>
        private static CDtColumnInfo createAutoExecutionStatusColumn(CDtColumnInfo i_columnInfo)
        {
            // Same shape as the unread column, but bound to AutoExecutionStatusIconImageSource
            // with its own localized header and no header icon name.
            i_columnInfo.BindingPath = "AutoExecutionStatusIconImageSource";

            setHeaderStyleEachColumn(i_columnInfo, "Selnevel.elroVo.AutoExecutionStatus", 50d, "Basic", false);

            i_columnInfo.Header = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0019");      // // 表示名は見映え上スペースを足す
            i_columnInfo.ColumnType = DtColumnStyle.Icon;           // アイコンなのでアイコンタイプに変更
            i_columnInfo.DataType = DtColumnDataType.COLUMN_DATA_TYPE_IMAGE;    // アイコンを持ってくるのでアイコンタイプに変更
            i_columnInfo.IsVisible = true;      // OFFにしても見える
            i_columnInfo.IsChecked = true;      // 常にON
            return i_columnInfo;
        }
        #endregion

        #region createCategoryDocumentIconColumn
        /// <summary>
        /// 個人文書分類アイコンを表示するための情報作成
        /// </summary>
        /// <param name="i_columnInfo"></param>
        /// <returns>個人文書分類アイコン情報格納<see cref="CDtColumnInfo"/>オブジェクト</returns>
        private static CDtColumnInfo createCategoryDocumentIconColumn(CDtColumnInfo i_columnInfo)
        {
            // Category icon column bound to IconImageSource with a file header icon; unlike the
            // unread and auto-execution columns, its header-style flag is true.
            i_columnInfo.BindingPath = "IconImageSource";

            setHeaderStyleEachColumn(i_columnInfo, "Selnevel.elroVo.CategoryDocumentIcon", 50d, "Basic", true);

            i_columnInfo.Header = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0018");      // // 表示名は見映え上スペースを足す
            i_columnInfo.ColumnType = DtColumnStyle.Icon;           // アイコンなのでアイコンタイプに変更
            i_columnInfo.DataType = DtColumnDataType.COLUMN_DATA_TYPE_IMAGE;    // アイコンを持ってくるのでアイコンタイプに変更
            i_columnInfo.IsVisible = true;      // OFFにしても見える
            i_columnInfo.IsChecked = true;      // 常にON
            i_columnInfo.HeaderIconName = "ico_column_file.png";
            return i_columnInfo;
        }
        #endregion

        #region getColumnDataType
        /// <summary>
        /// プロパティ情報よりカラム情報を更新
        /// </summary>
        /// <param name="i_property">プロパティオブジェクト</param>
        /// <param name="i_columnType">DtColumnStyleの値</param>
        /// <returns>カスタム列データ型DtColumnDataTypeの値</returns>
        private static DtColumnDataType getColumnDataType(CDtItemProperty i_property, DtColumnStyle i_columnType)
        {
            // A null property gives UNKNOWN. An icon column is IMAGE whatever the property's type.
            // Otherwise Format decides: DateTime is DATETIME, long, double, int or decimal is
            // NUMERIC, bool is BOOLEAN, and any other type, such as float or string, is STRING.
            if (i_property is null)
            {
                return DtColumnDataType.COLUMN_DATA_TYPE_UNKNOWN;
            }

            if (i_columnType.Equals(DtColumnStyle.Icon))
            {
                return DtColumnDataType.COLUMN_DATA_TYPE_IMAGE;
            }

            if (i_property.Format.Equals(typeof(DateTime)))
            {
                return DtColumnDataType.COLUMN_DATA_TYPE_DATETIME;
            }
            else if (i_property.Format.Equals(typeof(long))
                || i_property.Format.Equals(typeof(double))
                || i_property.Format.Equals(typeof(int))
                || i_property.Format.Equals(typeof(decimal))
                )
            {
                return DtColumnDataType.COLUMN_DATA_TYPE_NUMERIC;
            }
            else if (i_property.Format.Equals(typeof(bool)))
            {
                return DtColumnDataType.COLUMN_DATA_TYPE_BOOLEAN;
            }

            return DtColumnDataType.COLUMN_DATA_TYPE_STRING;
        }
        #endregion

        #region RemoveListViewFormatDictionary

        /// <summary>
        /// Dictionary情報を切り離しを行う
        /// </summary>
        /// <param name="i_cabinetUniqueData">キャビネットのユニークキー情報</param>
        /// <param name="i_libraryList">ライブラリ情報一覧</param>
        /// <param name="io_formatDictionary">カラム情報格納用Dictionary</param>
        /// <returns>
        /// true:切り離しを行った場合
        /// false:切り離しを行わない場合
        /// </returns>
        private static bool RemoveListViewFormatDictionary(CDtCabinetUniqueData i_cabinetUniqueData, IList<CDtLibraryData> i_libraryList, Dictionary<string, CDtColumnConfig> io_formatDictionary)
        {
            // Reports whether any key was removed. On ArgumentNullException the error is logged
            // and the status reached so far is returned, so removals already made stay in effect.
            bool status = false;
            try
            {
                // 引数のnullチェック
                CDtDefines.Logger.LogFunctionStart(
                        "CDtCabinetGridViewManager." + CIwLogger.GetMethodName(),
                        "Cabinet={0}",
                        i_cabinetUniqueData == null ? string.Empty : (string.IsNullOrEmpty(i_cabinetUniqueData.LibraryRootPath) ? i_cabinetUniqueData.RootNodePath : i_cabinetUniqueData.LibraryRootPath)
                        );

                // Null arguments go through ValidateArgument with their parameter names. The start
                // log above already handles a null unique data by logging an empty cabinet name.
                if (i_cabinetUniqueData is null)
                {
                    i_cabinetUniqueData = CDtBrowserUtility.ValidateArgument<CDtCabinetUniqueData>(i_cabinetUniqueData, "i_cabinetUniqueData");
                }
                if (i_libraryList is null)
                {
                    i_libraryList = CDtBrowserUtility.ValidateArgument<IList<CDtLibraryData>>(i_libraryList, "i_libraryList");
                }

                //切り離しするキーを作成
                string tmpKey = CDtBrowserPathUtility.ConcatSeparator(i_cabinetUniqueData.LibraryRootPath);
                // An empty library key means the cabinet is identified only by its root node path,
                // as a category is; every cached key under that root then becomes a candidate
                // instead of one exact key.
                if (string.IsNullOrEmpty(tmpKey))
                {
                    //文書分類
                    List<string> removeList = new List<string>();

                    //切り離し対象を検索
                    foreach (string key in io_formatDictionary.Keys)
                    {
                        string tmpRootNodePath = CDtBrowserPathUtility.ConcatSeparator(i_cabinetUniqueData.RootNodePath);

                        // A key under the root node path is kept if it also lies under some listed
                        // library other than one whose root equals the root node path. Example:
                        // root R with libraries R and R/L keeps key R/L/x but removes key R/y.
                        if (key.StartsWith(tmpRootNodePath, StringComparison.OrdinalIgnoreCase))
                        {
                            bool isStartWithLibrary = true;
                            foreach (CDtLibraryData library in i_libraryList)
                            {
                                //ニュートラルライブラリの場合はスルー
                                if (tmpRootNodePath.Equals(CDtBrowserPathUtility.ConcatSeparator(library.LibraryRootPath), StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }

                                if (CDtBrowserPathUtility.ConcatSeparator(key).StartsWith(CDtBrowserPathUtility.ConcatSeparator(library.LibraryRootPath), StringComparison.OrdinalIgnoreCase))
                                {
                                    isStartWithLibrary = false;
                                    break;
                                }
                            }
                            if (isStartWithLibrary)
                            {
                                removeList.Add(key);
                            }
                        }
                    }
                    // Status becomes true when at least one key is removed; the keys are gathered
                    // first and removed after the scan, so the dictionary is not changed while its
                    // keys are enumerated.
                    if (removeList.Count > 0)
                    {
                        status = true;
                    }
                    //切り離し
                    foreach (string removeKey in removeList)
                    {
                        io_formatDictionary.Remove(removeKey);
                    }
                }
                else
                {
                    // With a library key only that exact entry is considered. It is kept when the
                    // list holds a different, non-SMB library whose root is a prefix of the key,
                    // so a library nested inside another listed library keeps its layout. A
                    // library whose root equals the key never blocks removal.
                    if (io_formatDictionary.ContainsKey(tmpKey))
                    {
                        bool isStartWithLibrary = true;
                        foreach (CDtLibraryData library in i_libraryList)
                        {
                            if ((!tmpKey.Equals(CDtBrowserPathUtility.ConcatSeparator(library.LibraryRootPath),StringComparison.OrdinalIgnoreCase)) 
                                && (tmpKey.StartsWith(CDtBrowserPathUtility.ConcatSeparator(library.LibraryRootPath), StringComparison.OrdinalIgnoreCase))
                                && !CDtCommonFunctions.IsSMBLibrary(library.ProtoclolHandlerAssemblyFile))
                            {
                                isStartWithLibrary = false;
                                break;
                            }
                        }
                        if (isStartWithLibrary)
                        {
                            //切り離し
                            io_formatDictionary.Remove(tmpKey);
                            status = true;
                        }
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                //終了ログ
                CDtDefines.Logger.LogFunctionEnd(
                        "CDtCabinetGridViewManager." + CIwLogger.GetMethodName(), null, null);
            }
            return status;
        }
        #endregion

        #region setXmlElement

        /// <summary>
        ///カラム一覧ファイル情報に変換する
        /// </summary>
        /// <param name="i_listViewColumnDocument">カラム情報ドキュメント</param>
        /// <param name="i_listViewColumnDocumentNode">iXPathNavigable変換後カラム情報ドキュメントノード</param>
        /// <param name="i_formatDictionary">カラムコンフィグ情報格納用Dictionary</param>
        private static void setXmlElement(IXPathNavigable i_listViewColumnDocument, IXPathNavigable i_listViewColumnDocumentNode, Dictionary<string, CDtColumnConfig> i_formatDictionary)
        {
            // Writes one Library element per cached key, with libraryPath, sortTargetColumn and
            // isAscSort attributes, and one Item child per column in display order;
            // createUserColumnFormat reads the same attribute names back.
            XmlDocument xmlDocument = i_listViewColumnDocument as XmlDocument;
            XmlNode xmlNode = i_listViewColumnDocumentNode as XmlNode;

            XmlElement libraryNode = null;
            foreach (string key in i_formatDictionary.Keys)
            {
                libraryNode = xmlDocument.CreateElement("Library");

                libraryNode.SetAttribute("libraryPath", key);

                string sortColumnID = string.Empty;
                string sortAscending = bool.TrueString;
                if (i_formatDictionary[key] != null)
                {
                    sortColumnID = i_formatDictionary[key].SortKey;
                    // When IsAscend has no value the direction is written as True; bool.ToString
                    // gives True or False, which Convert.ToBoolean reads back.
                    sortAscending = i_formatDictionary[key].IsAscend.HasValue ? i_formatDictionary[key].IsAscend.Value.ToString() : bool.TrueString;
                }
                libraryNode.SetAttribute("sortTargetColumn", sortColumnID);
                libraryNode.SetAttribute("isAscSort", sortAscending);
                // The Library element is attached to the target node first and then filled with
                // its Item children, so Item order in the file matches AllColumns order.
                xmlNode.AppendChild(libraryNode);
                foreach (CDtColumnInfo columnInfo in i_formatDictionary[key].AllColumns)
                {
                    XmlElement columnInfoNode = xmlDocument.CreateElement("Item");
                    setItemElementAttributes(columnInfo, columnInfoNode, true);
                    libraryNode.AppendChild(columnInfoNode);
                }
            }
        }
        #endregion

        #region setColumnCollection

        /// <summary>
        /// 共通カラム情報を作成
        /// </summary>
        /// <param name="io_allColumnCollection">全てのカラム情報</param>
        /// <param name="i_defaultColumnRootNode">デフォルトXMLライブラリノード</param>
        /// <param name="i_libraryNode">ローカルのカラム情報</param>
        /// <param name="i_isAscSort">昇降指定</param>
        /// <param name="i_sortTargetColumnId">昇順に必要なカラムID</param>
        /// <param name="i_logicViewModel">対象のロジック情報</param>
        /// <param name="i_attachUnReadColumn">未読状態のアイコン列を付加するかどうか</param>
        /// <param name="i_isSetCommandToStyle">it's設定は作成したColumnInfoはStyleに設定するのかどうか(trueだったら設定する)</param>
        /// <param name="i_attachAutoExecutionStatusColumn">自動実行状態アイコン列を付加するかどうか</param>
        protected override void setColumnCollection(
            Collection<CDtColumnInfo> io_allColumnCollection,
            IXPathNavigable i_defaultColumnRootNode,
            IXPathNavigable i_libraryNode,
            bool i_isAscSort,
            string i_sortTargetColumnId,
            CDtLogicViewModel i_logicViewModel,
            bool i_attachUnReadColumn,
            bool i_isSetCommandToStyle,
            bool i_attachAutoExecutionStatusColumn
            )
        {
            // A null collection goes through ValidateArgument first. The navigable inputs are then
            // used as XmlNode, and a null user node selects default mode.
            if (io_allColumnCollection is null)
            {
                io_allColumnCollection = CDtBrowserUtility.ValidateArgument<Collection<CDtColumnInfo>>(io_allColumnCollection, "io_allColumnCollection");
            }

            XmlNode defaultRootNode = i_defaultColumnRootNode as XmlNode;
            XmlNode columnLibraryNodeList = i_libraryNode as XmlNode;

            string id = string.Empty;
            double width = 0;
            string type = string.Empty;
            string columnAlign = string.Empty;
            string control = string.Empty;
            string bindingPath = string.Empty;

            //Visible設定情報
            bool isVisible = false;

            // Default mode: each element child of the default root with a non-empty id and a
            // non-empty type becomes a column in document order. Elements lacking either
            // attribute, and non-element children, are skipped without error.
            if (i_libraryNode == null)
            {
                for (int columnIndex = 0; columnIndex < defaultRootNode.ChildNodes.Count; columnIndex++)
                {
                    XmlElement columnItemRootNode = defaultRootNode.ChildNodes[columnIndex] as XmlElement;
                    if (columnItemRootNode != null)
                    {
                        XmlAttributeCollection attributes = columnItemRootNode.Attributes;
                        XmlNode typeNode = attributes.GetNamedItem("type");
                        XmlNode columnAlignNode = attributes.GetNamedItem("textAlignment");
                        XmlNode controlNode = attributes.GetNamedItem("control");
                        XmlNode bindingPathNode = attributes.GetNamedItem("bindingPath");

                        //Visible設定情報
                        XmlNode isVisibleNode = attributes.GetNamedItem("isVisible");

                        id = getIdValue(attributes);

                        if (!string.IsNullOrEmpty(id))
                        {
                            width = getWidthValue(attributes);

                            if (typeNode != null && !string.IsNullOrEmpty(typeNode.Value))
                            {
                                type = typeNode.Value;
                                // A missing textAlignment, control or bindingPath falls back to
                                // Left, Text and no binding. These values are reset for each
                                // element, so nothing carries over from the previous column.
                                columnAlign = "Left";
                                if (columnAlignNode != null)
                                {
                                    columnAlign = columnAlignNode.Value;
                                }

                                control = "Text";
                                if (controlNode != null)
                                {
                                    control = controlNode.Value;
                                }

                                bindingPath = string.Empty;
                                if (bindingPathNode != null)
                                {
                                    bindingPath = bindingPathNode.Value;
                                }

                                //Visible設定情報
                                if (isVisibleNode != null && !string.IsNullOrEmpty(isVisibleNode.Value))
                                {
                                    // When present, isVisible must be the text true or false in
                                    // any letter case; bool.Parse throws FormatException on
                                    // anything else, and it is not caught here. A missing or empty
                                    // attribute means false.
                                    isVisible = bool.Parse(isVisibleNode.Value);

                                }
                                else
                                {
                                    isVisible = false;
                                }

                                CDtColumnInfo column = new CDtColumnInfo();

                                //IDはソートキーと比較し格納
                                if (id.Equals(i_sortTargetColumnId, StringComparison.OrdinalIgnoreCase))
                                {
                                    // Only the column whose id equals the sort target, ignoring
                                    // case, is marked current and takes the requested direction;
                                    // every other column is ascending and not current. A null sort
                                    // target matches no column.
                                    column.IsAscSort = i_isAscSort;
                                    column.IsCurrentSort = true;
                                }
                                else
                                {
                                    column.IsAscSort = true;
                                    column.IsCurrentSort = false;
                                }

                                // BindingPathを設定
                                column.BindingPath = bindingPath;

                                //IDが設定されていない場合はとりあえずIDには設定ファイルの値を格納。
                                if (string.IsNullOrEmpty(column.ID))
                                {
                                    column.ID = id;
                                }

                                //テキスト表示、左寄せ、ON
                                setControlEachCell(column, control, columnAlign, true);

                                //列ヘッダ作成
                                setHeaderStyleEachColumn(column, id, width, type, isVisible);

                                setIconName(column);

                                column.DataType = getColumnDataType(id);

                                io_allColumnCollection.Add(column);

                            }
                        }
                    }
                }

                //未読状態だけOFFの場合も見えるので初期列に差す。
                if (i_attachUnReadColumn)
                {
                    CDtColumnInfo colInfo = new CDtColumnInfo();
                    colInfo = createUnreadStatusColumn(colInfo);
                    io_allColumnCollection.Insert(0, colInfo);
                }

                //自動実行状態アイコン列を付加するかどうか
                if (i_attachAutoExecutionStatusColumn)
                {
                    // Both icon columns go to index 0, auto-execution last. With both options on
                    // and default columns [Name, Date], the result is [AutoExecution, Unread,
                    // Name, Date].
                    CDtColumnInfo colInfo = new CDtColumnInfo();
                    colInfo = createAutoExecutionStatusColumn(colInfo);
                    io_allColumnCollection.Insert(0, colInfo);
                }
            }
            else
            {
                //ローカル
                for (int columnIndex = 0; columnIndex < columnLibraryNodeList.ChildNodes.Count; columnIndex++)
                {
                    // User mode: columns follow the order of the user's Item elements. Width, type
                    // and visibility come from the user entry; alignment, control and binding are
                    // reset for each item and then taken from the default element with the same
                    // id.
                    XmlElement columnItemLocalNode = columnLibraryNodeList.ChildNodes[columnIndex] as XmlElement;
                    if (columnItemLocalNode != null)
                    {
                        XmlAttributeCollection attributes = columnItemLocalNode.Attributes;
                        XmlNode typeNode = attributes.GetNamedItem("type");

                        //Visible設定情報
                        XmlNode isVisibleNode = attributes.GetNamedItem("isVisible");

                        id = getIdValue(attributes);

                        if (!string.IsNullOrEmpty(id))
                        {
                            width = getWidthValue(attributes);

                            if (typeNode != null && !string.IsNullOrEmpty(typeNode.Value))
                            {
                                type = typeNode.Value;
                                columnAlign = "Left";
                                control = "Text";
                                bindingPath = string.Empty;

                                //Visible設定情報
                                if (isVisibleNode != null && !string.IsNullOrEmpty(isVisibleNode.Value))
                                {
                                    isVisible = bool.Parse(isVisibleNode.Value);

                                }
                                else
                                {
                                    isVisible = false;
                                }


                                // The three icon columns skip the default lookup, because their
                                // binding and cell setup come from the create helpers below.
                                if (!"Selnevel.elroVo.UnreadStatus".Equals(id, StringComparison.OrdinalIgnoreCase) &&
                                    !"Selnevel.elroVo.AutoExecutionStatus".Equals(id, StringComparison.OrdinalIgnoreCase) &&
                                    !"Selnevel.elroVo.CategoryDocumentIcon".Equals(id, StringComparison.OrdinalIgnoreCase))
                                {
                                    //デフォルトのカラム情報を読み出し
                                    bool isFound = false;
                                    for (int columnIndexDefault = 0; columnIndexDefault < defaultRootNode.ChildNodes.Count; columnIndexDefault++)
                                    {
                                        XmlNode columnItemNode = defaultRootNode.ChildNodes[columnIndexDefault];

                                        if (columnItemNode != null)
                                        {
                                            XmlAttributeCollection defaultAttributes = columnItemNode.Attributes;

                                            XmlNode idNodeDefault;
                                            if (defaultAttributes != null)
                                            {
                                                idNodeDefault = defaultAttributes.GetNamedItem("id");
                                                if (idNodeDefault != null)
                                                {
                                                    // This id match is case-sensitive, unlike the other
                                                    // id tests in this method, so a user id that differs
                                                    // from the default only in letter case gets no
                                                    // default alignment, control or binding.
                                                    if (id.Equals(idNodeDefault.Value))
                                                    {
                                                        isFound = true;

                                                        XmlNode columnAlignNode = defaultAttributes.GetNamedItem("textAlignment");
                                                        XmlNode controlNode = defaultAttributes.GetNamedItem("control");
                                                        XmlNode bindingPathNode = defaultAttributes.GetNamedItem("bindingPath");
                                                        if (columnAlignNode != null)
                                                        {
                                                            columnAlign = columnAlignNode.Value;
                                                        }
                                                        if (controlNode != null)
                                                        {
                                                            control = controlNode.Value;
                                                        }
                                                        if (bindingPathNode != null)
                                                        {
                                                            bindingPath = bindingPathNode.Value;
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    //テキスト表示、左寄せ、ON
                                    if (!isFound)
                                    {
                                        // An annotation column that the default XML does not list
                                        // still becomes an icon cell bound to the annotation
                                        // image. Any other unknown id stays a left-aligned text
                                        // cell with no binding.
                                        if ("Selnevel.elroVo.HasAnnotation".Equals(id, StringComparison.OrdinalIgnoreCase))
                                        {
                                            control = "Icon";
                                            bindingPath = BINDING_PATH_ICON_ANNOTATION;
                                        }
                                    }
                                }

                                CDtColumnInfo column = new CDtColumnInfo();

                                //IDはソートキーと比較し格納
                                if (id.Equals(i_sortTargetColumnId, StringComparison.OrdinalIgnoreCase))
                                {
                                    column.IsAscSort = i_isAscSort;
                                    column.IsCurrentSort = true;
                                }
                                else
                                {
                                    column.IsAscSort = true;
                                    column.IsCurrentSort = false;
                                }
                                column.ID = id;


                                //未読表示するための情報を格納しているかどうか
                                if ("Selnevel.elroVo.UnreadStatus".Equals(id, StringComparison.OrdinalIgnoreCase))
                                {
                                    // With the unread option off, a saved unread column is left
                                    // out of the layout, and likewise for auto-execution below.
                                    // The category icon column has no such option and is always
                                    // kept.
                                    if (!i_attachUnReadColumn)
                                    {
                                        continue;
                                    }
                                    column = createUnreadStatusColumn(column);
                                }

                                //自動実行状態表示するための情報を格納しているかどうか
                                else if ("Selnevel.elroVo.AutoExecutionStatus".Equals(id, StringComparison.OrdinalIgnoreCase))
                                {
                                    if (!i_attachAutoExecutionStatusColumn)
                                    {
                                        continue;
                                    }
                                    column = createAutoExecutionStatusColumn(column);
                                }

                                //個人文書分類の情報を格納しているかどうか
                                else if ("Selnevel.elroVo.CategoryDocumentIcon".Equals(id, StringComparison.OrdinalIgnoreCase))
                                {
                                    column = createCategoryDocumentIconColumn(column);
                                }
                                else
                                {
                                    // BindingPath を設定
                                    column.BindingPath = bindingPath;
                                    //テキスト表示、左寄せ、ON
                                    setControlEachCell(column, control, columnAlign, true);
                                }

                                //列ヘッダ作成
                                setHeaderStyleEachColumn(column, id, width, type, isVisible);

                                setIconName(column);

                                column.DataType = getColumnDataType(id);

                                io_allColumnCollection.Add(column);
                            }
                        }
                    }

                }
            }
        }
        #endregion

        #region getValue

        /// <summary>
        /// カラム情報より<see cref="XmlAttributeCollection"/>オブジェクトのID情報を取得
        /// </summary>
        /// <param name="i_attributeCollection">カラム情報格納<see cref="XmlAttributeCollection"/>オブジェクト</param>
        /// <returns>IDの値</returns>
        private static string getIdValue(XmlAttributeCollection i_attributeCollection)
        {
            // Returns null, not empty, when there is no id attribute; the callers test the result
            // with IsNullOrEmpty.
            string id = string.Empty;

            id = i_attributeCollection.GetNamedItem("id")?.Value;

            return id;
        }

        /// <summary>
        /// カラム情報より<see cref="XmlAttributeCollection"/>オブジェクトの列幅を表す値を取得
        /// </summary>
        /// <param name="i_attributeCollection">カラム情報格納<see cref="XmlAttributeCollection"/>オブジェクト</param>
        /// <returns>カラム幅</returns>
        private static double getWidthValue(XmlAttributeCollection i_attributeCollection)
        {
            // Width is parsed with the invariant culture. A missing or empty attribute, or the
            // text NaN, gives 100. Example: a width of 80.5 gives 80.5. Text that is not a number
            // throws FormatException to the caller.
            double width = 0;

            XmlNode widthNode = i_attributeCollection.GetNamedItem("width");
            if (widthNode != null && !string.IsNullOrEmpty(widthNode.Value))
            {
                width = double.Parse(widthNode.Value, CultureInfo.InvariantCulture);

                if (double.IsNaN(width))
                {
                    width = 100d;
                }
            }
            else
            {
                width = 100d;
            }

            return width;
        }
        #endregion

        #region キャビネットのカラムコンフィグ情報取得
        /// <summary>
        /// CDtCabinetのカラムコンフィグ情報を取得する
        /// </summary>
        /// <param name="i_cabinet">取得対象キャビネット</param>
        /// <returns>キャビネットのカラムコンフィグ情報</returns>
        private CDtColumnConfig getCabinetColumnConfig(CDtCabinet i_cabinet)
        {
            // The cache key is the library root path through ConcatSeparator. A cabinet with no
            // unique data gets the empty key, so all such cabinets share one entry.
            CDtCabinetUniqueData i_cabinetUniqueData = i_cabinet.CabinetUniqueData;

            // スレッドセーフ対応用に、ロック
            CDtColumnConfig gridView = null;
            // The static lock serializes this getter with getCategoryColumnConfig across all
            // instances; the other members that read or change the caches in this class do not
            // take it.
            lock (s_LockColumnConfigFormatDictionaryObject)
            {
                try
                {
                    string tmpKey = string.Empty;
                    if (i_cabinetUniqueData != null)
                    {
                        tmpKey = CDtBrowserPathUtility.ConcatSeparator(i_cabinetUniqueData.LibraryRootPath);
                    }
                    if (this.m_columnConfigFormatDictionary.ContainsKey(tmpKey))
                    {
                        this.m_columnConfigFormatDictionary.TryGetValue(tmpKey, out gridView);
                    }
                    else
                    {
                        // On a miss the cabinet default is cloned, given the FileLeafName sort key
                        // and the cache key as GridId, and stored before it is reshaped. The
                        // stored object is therefore the one changed in place below.
                        CDtColumnConfig format = this.m_defaultColumnConfigFormat.Clone() as CDtColumnConfig;
                        format.SortKey = "Selnevel.elroVo.FileLeafName";
                        format.GridId = tmpKey;
                        this.m_columnConfigFormatDictionary.Add(tmpKey, format);
                        gridView = format;
                    }
                    // The layout is marked adjusted only when every column has a non-empty header;
                    // if any header is still empty, the reshape runs again on the next call for
                    // this cabinet.
                    if (!gridView.IsAdjusted)
                    {
                        Collection<string> notAddPropertyList = new Collection<string>();
                        gridView = changeColumnFromDefinition(i_cabinet, gridView, notAddPropertyList, false);
                        if (gridView.AllColumns.FirstOrDefault(x => string.IsNullOrEmpty(x.Header)) == null)
                        {
                            gridView.IsAdjusted = true;
                        }
                    }
                    // The write-back only replaces an existing entry and never adds one; both
                    // branches above have already stored the layout under this key.
                    if (this.m_columnConfigFormatDictionary.ContainsKey(tmpKey))
                    {
                        this.m_columnConfigFormatDictionary[tmpKey] = gridView;
                    }
                }
                catch (ArgumentNullException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    // On ArgumentNullException an empty layout is returned without being cached,
                    // so the next call for the same cabinet tries again.
                    return new CDtColumnConfig();
                }
            }

            return gridView;
        }
        #endregion

        #region createFaxListColumnFormat
        /// <summary>
        /// FAXライブラリのカラム情報格納用インスタンスを生成する
        /// </summary>
        /// <param name="i_logicViewModel">カラム情報が見つからない場合に作成するために使用する情報</param>
        /// <param name="i_gridViewType">処理対象パネルのタイプ</param>
        /// <param name="i_defultFileName">初期ファイル名称</param>
        /// <param name="i_userFileName">ユーザーファイル名称</param>
        /// <param name="i_sortColumn">ソート対象の列</param>
        /// <param name="i_sortDirection">ソート方向</param>
        /// <param name="io_formatDictionary">格納対象ファイル辞書</param>
        /// <returns>FAXライブラリカラム情報格納作成し返却</returns>
        private CDtColumnConfig createFaxListColumnFormat(CDtLogicViewModel i_logicViewModel, DtGridViewType i_gridViewType, string i_defultFileName, string i_userFileName, string i_sortColumn, bool i_sortDirection, ref Dictionary<string, CDtColumnConfig> io_formatDictionary)
        {
            // Recipient lists build their columns without command-bound style, and fax libraries
            // with it. Both read property references as the FAX type and never attach the unread
            // or auto-execution icon columns.
            bool isSetCommandToStyle = true;
            if (i_gridViewType == DtGridViewType.RecipientList)
            {
                isSetCommandToStyle = false;
            }

            XmlNode rootNode = loadDefaultData(i_defultFileName) as XmlNode;

            //プロパティ参照情報の解析
            analyzePropertyReferenceInfo(rootNode, DtPropertyReferenceType.FAX);

            //FAXライブラリのカラム情報を生成
            CDtColumnConfig columnConfigDefault = base.createDefaultColumnFormat(rootNode, i_logicViewModel, i_sortColumn, i_sortDirection, false, isSetCommandToStyle, false);    //ライブラリキャビネットのデフォルト列情報が自動実行ステータスを持っている必要はないはずなので、falseに

            //ユーザー情報データ
            IList<XmlNode> informationFaxList = loadUserData(i_userFileName);

            // User entries go straight into the dictionary passed by ref, so the caller's cache is
            // filled as a side effect; only the default layout is returned.
            if (informationFaxList != null && informationFaxList.Count > 0)
            {
                //ユーザー毎のカラム情報をデフォルトから作成
                this.createUserColumnFormat(rootNode, informationFaxList, i_logicViewModel, io_formatDictionary, false, isSetCommandToStyle, false);       //ライブラリキャビネットのユーザー列情報が自動実行ステータスを持っている必要はないはずなので、falseに
            }
            return columnConfigDefault;
        }
        #endregion

        #region getFaxColumnConfig
        /// <summary>
        /// FAXライブラリキャビネットのカラムコンフィグ情報を取得する
        /// </summary>
        /// <param name="i_cabinet">取得対象アイテム</param>
        /// <param name="i_defaultColumn">デフォルトカラムコンフィグ</param>
        /// <param name="i_sortColumn">ソート対象の列</param>
        /// <param name="io_formatDictionary">カラムコンフィグ情報格納用Dictionary</param>
        /// <param name="i_notAddPropertyList">i_updateColumnItemInfoForCabinetModeにて追加したくないプロパティリスト</param>
        /// <returns>取得したFAXライブラリキャビネットのカラムコンフィグ情報</returns>
        private static CDtColumnConfig getFaxColumnConfig(CDtCabinet i_cabinet, CDtColumnConfig i_defaultColumn, string i_sortColumn, ref Dictionary<string, CDtColumnConfig> io_formatDictionary, Collection<string> i_notAddPropertyList)
        {
            // Same lookup-or-clone pattern as getCabinetColumnConfig, but static and without the
            // lock, using the caller's default, sort key and exclusion list.
            CDtCabinetUniqueData i_cabinetUniqueData = i_cabinet.CabinetUniqueData;

            CDtColumnConfig gridView = null;
            try
            {
                string tmpKey = string.Empty;
                if (i_cabinetUniqueData != null)
                {
                    tmpKey = CDtBrowserPathUtility.ConcatSeparator(i_cabinetUniqueData.LibraryRootPath);
                }
                if (io_formatDictionary.ContainsKey(tmpKey))
                {
                    io_formatDictionary.TryGetValue(tmpKey, out gridView);
                }
                else
                {
                    CDtColumnConfig format = i_defaultColumn.Clone() as CDtColumnConfig;
                    format.SortKey = i_sortColumn;
                    format.GridId = tmpKey;
                    io_formatDictionary.Add(tmpKey, format);
                    gridView = format;
                }
                // Unlike the cabinet and category getters, the layout is marked adjusted right
                // after one reshape, even if some headers are still empty.
                if (!gridView.IsAdjusted)
                {
                    gridView = changeColumnFromDefinition(i_cabinet, gridView, i_notAddPropertyList, false);
                    gridView.IsAdjusted = true;
                }
                if (io_formatDictionary.ContainsKey(tmpKey))
                {
                    io_formatDictionary[tmpKey] = gridView;
                }
            }
            catch (ArgumentNullException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // On failure an empty layout is returned without being cached.
                return new CDtColumnConfig();
            }

            return gridView;
        }
        #endregion

        #region createCategoryColumnFormat
        /// <summary>
        /// 個人文書分類のカラム情報格納用インスタンスを生成する
        /// </summary>
        /// <param name="i_logicViewModel">カラム情報が見つからない場合に作成するために使用する情報</param>
        /// <returns>文書分類カラム情報格納用インスタンスを生成し返却</returns>
        private CDtColumnConfig createCategoryColumnFormat(CDtLogicViewModel i_logicViewModel)
        {
            // Category properties are read as the Category reference type, and the default has no
            // sort column. User category entries are built with all three options on.
            XmlNode rootNode = loadDefaultData(this.m_defaultCategoryColumnXmlFileName) as XmlNode;

            //プロパティ参照情報の解析
            analyzePropertyReferenceInfo(rootNode, DtPropertyReferenceType.Category);

            //個人文書分類のカラム情報を生成
            CDtColumnConfig columnConfigDefault = base.createDefaultColumnFormat(rootNode, i_logicViewModel, (string)null);

            //ユーザー情報データ
            IList<XmlNode> informationCategoryList = loadUserData(this.m_userCategoryColumnXmlFileName);
            if (informationCategoryList != null && informationCategoryList.Count > 0)
            {
                //ユーザー毎のカラム情報をデフォルトから作成
                this.createUserColumnFormat(rootNode, informationCategoryList, i_logicViewModel, this.m_categoryColumnConfigFormatDictionary, true, true, true); // 個人文書分類には未読表示するための情報格納と自動実行ステータス表示するため情報を格納するよう設定
            }
            return columnConfigDefault;
        }
        #endregion

        #region getCategoryColumnConfig
        /// <summary>
        /// 個人文書分類内ライブラリキャビネットのカラムコンフィグ情報を取得する
        /// </summary>
        /// <param name="i_category"></param>
        /// <returns>
        /// 個人文書分類カラムコンフィグ
        /// </returns>
        private CDtColumnConfig getCategoryColumnConfig(CDtCategory i_category)
        {
            // Same key rule and lock as getCabinetColumnConfig, but a fresh entry gets an empty
            // sort key and extra columns before the reshape.
            CDtCabinetUniqueData cabinetUniqueData = i_category.CabinetUniqueData;
            // スレッドセーフ対応用に、ロック
            CDtColumnConfig gridView = null;
            lock (s_LockColumnConfigFormatDictionaryObject)
            {
                try
                {
                    string tmpKey = string.Empty;
                    if (cabinetUniqueData != null)
                    {
                        tmpKey = CDtBrowserPathUtility.ConcatSeparator(cabinetUniqueData.LibraryRootPath);
                    }
                    if (this.m_categoryColumnConfigFormatDictionary.ContainsKey(tmpKey))
                    {
                        this.m_categoryColumnConfigFormatDictionary.TryGetValue(tmpKey, out gridView);
                    }
                    else
                    {
                        CDtColumnConfig format = this.m_categoryDefaultColumnConfigFormat.Clone() as CDtColumnConfig;
                        format.SortKey = string.Empty;
                        format.GridId = tmpKey;
                        this.m_categoryColumnConfigFormatDictionary.Add(tmpKey, format);
                        gridView = format;

                        // カテゴリの「ファイル」にCategoryDocumentIconを挿入する
                        // 挿入する位置は、Summary列の前
                        int iInsertIndex = 0;
                        // The category icon goes just before the Summary column, or at index 0
                        // when there is none. Example: [Name, Summary, Size] becomes [Name, Icon,
                        // Summary, Size], and the insertion point moves to 2.
                        for (int i = 0; i < format.AllColumns.Count; i++)
                        {
                            if (format.AllColumns[i].ID.Equals("Selnevel.elroVo.Summary", StringComparison.OrdinalIgnoreCase)) 
                            {
                                iInsertIndex = i;
                                break;
                            }
                        }

                        // 個人文書分類アイコンを挿入する
                        CDtColumnInfo colInfoConversion = new CDtColumnInfo();
                        colInfoConversion = createCategoryDocumentIconColumn(colInfoConversion);
                        format.AllColumns.Insert(iInsertIndex, colInfoConversion);
                        iInsertIndex++;


                        // Extension properties that have no column yet are inserted at the running
                        // insertion point, which advances after each insert. Continuing the
                        // example, a visible FILE-owned property P gives [Name, Icon, P, Summary,
                        // Size].
                        if (i_category.ExtensionProperties != null)
                        {
                            for (int propertyIndex = 0; propertyIndex < i_category.ExtensionProperties.Count; propertyIndex++)
                            {
                                CDtItemProperty property = i_category.ExtensionProperties[propertyIndex];

                                bool isNotAdd = false;
                                foreach (CDtColumnInfo added in format.AllColumns)
                                {
                                    if (property.Item.Equals(added.ID, StringComparison.OrdinalIgnoreCase))
                                    {
                                        isNotAdd = true;
                                        break;
                                    }
                                }
                                if (isNotAdd)
                                {
                                    continue;
                                }

                                if (property.Item.Equals("Selnevel.elroVo.HasMemo", StringComparison.OrdinalIgnoreCase)
                                    || property.Item.Equals("Selnevel.elroVo.HasAnnotation", StringComparison.OrdinalIgnoreCase)
                                    )
                                {
                                    string header           = string.Empty;
                                    string bindingPath = string.Empty;
                                    if (property.Item.Equals("Selnevel.elroVo.HasMemo", StringComparison.OrdinalIgnoreCase))
                                    {
                                        header = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0055");      // // 表示名は見映え上スペースを足す
                                        bindingPath = BINDING_PATH_ICON_MEMO;
                                    }
                                    else if (property.Item.Equals("Selnevel.elroVo.HasAnnotation", StringComparison.OrdinalIgnoreCase))
                                    {
                                        header = " " + property.DisplayName;      // // 表示名は見映え上スペースを足す
                                        bindingPath = BINDING_PATH_ICON_ANNOTATION;
                                    }

                                    CDtColumnInfo column = new CDtColumnInfo();
                                    column.Header = header;
                                    column.BindingPath = bindingPath;
                                    setControlEachCell(column, "Icon", "Left", false);
                                    setHeaderStyleEachColumn(column, property.Item, 50d, "Extend", false);
                                    setIconName(column);

                                    column.DataType = getColumnDataType(property, column.ColumnType);
                                    if (property.Item.Equals("Selnevel.elroVo.HasMemo", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // HasMemo is placed at index 0, while HasAnnotation goes
                                        // to the running insertion point like the text columns.
                                        format.AllColumns.Insert(0, column);  //メモ情報の絵文字は左寄せ固定とする
                                    }
                                    else
                                    {
                                        format.AllColumns.Insert(iInsertIndex, column);
                                        iInsertIndex++;
                                    }
                                    continue;
                                }
                                if (property.IsVisible)
                                {
                                    // Only FILE ownership counts here, unlike the
                                    // FILE-or-FOLDER test used in changeColumnFromDefinition.
                                    if ((property.Owner & DtPropertyOwner.FILE) == DtPropertyOwner.FILE)
                                    {
                                        // Only FILE ownership counts in this loop. TotalPages is
                                        // inserted like the other properties, but with the
                                        // header-style flag false.
                                        bool isVisible = true;
                                        if (property.Item.Equals("Selnevel.elroVo.TotalPages", StringComparison.OrdinalIgnoreCase))
                                        {
                                            isVisible = false;
                                        }
                                        CDtColumnInfo column = new CDtColumnInfo();
                                        column.BindingPath = "PropertiesDataDictionary[" + property.Item + "]";

                                        setControlEachCell(column, "Text", "Left", true);

                                        setHeaderStyleEachColumn(column, property.Item, 100d, "Extend", isVisible);
                                        column.Header = " " + property.DisplayName;  // // 表示名は見映え上スペースを足す

                                        column.DataType = getColumnDataType(property, column.ColumnType);
                                        format.AllColumns.Insert(iInsertIndex, column);
                                        iInsertIndex++;

                                    }
                                }

                            }   // for (int propertyIndex = 0; propertyIndex < i_category.ExtensionProperties.Count; propertyIndex++)
                        }   // if (i_category.ExtensionProperties != null)
                    }
                    if (!gridView.IsAdjusted)
                    {
                        Collection<string> notAddPropertyList = new Collection<string>();
                        // The category is passed as its cabinet base with the extend flag true, so
                        // extension columns added by the reshape get that header-style flag,
                        // except TotalPages.
                        gridView = changeColumnFromDefinition(i_category, gridView, notAddPropertyList, true);

                        if (gridView.AllColumns.FirstOrDefault(x => string.IsNullOrEmpty(x.Header)) == null)
                        {
                            gridView.IsAdjusted = true;
                        }
                    }
                    if (this.m_categoryColumnConfigFormatDictionary.ContainsKey(tmpKey))
                    {
                        this.m_categoryColumnConfigFormatDictionary[tmpKey] = gridView;
                    }
                }
                catch (ArgumentNullException ex)
                {
                    // Unlike the cabinet getter, a failure here does not return at once; the new
                    // empty layout is returned after the lock is released and is not cached.
                    CDtDefines.Logger.LogErrorException(ex);
                    gridView = new CDtColumnConfig();
                }
            }

            return gridView;
        }
        #endregion

        #endregion

        #region メンバー変数
        /// <summary>
        /// カラムコンフィグ情報を格納する<see cref="Dictionary{Key,Value}"/>オブジェクトにアクセスするロックオブジェクトを指定
        /// </summary>
        private static object s_LockColumnConfigFormatDictionaryObject = new object();
        #endregion
    }
}
