/*
 * Builds and parses the location strings that identify browser items, and creates the item objects
 * that carry them. A category item location has a query part after '?' made of '&'-separated
 * key=value pairs for SCID, DocID and Extension. The private getQueryParameterValue and
 * containsQueryParameterKey read these pairs, and the Create*Location methods write them. The
 * CreateItem and CreateFileItem factories copy any DocID found in the location into the item's
 * Selnevel.elroVo.Id basic property through setDocumentID. Library lookups go through the
 * CDtLibraryManager singleton, and its known failure exceptions are logged and turned into null.
 * The class holds only constants, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.Browser;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>DtBrowserの公開データ構造を管理する静的クラス。DtBrowserアセンブリの公開データ構造はこのユーティリティを使って操作するように実装する。</summary>
    public static class CDtCommonDataUtility
    {
        #region Const

        /// <summary>Thereforeプラグインプロパティ名</summary>
        public const string ACCESSINFO_PLUG_IN_NAME_THEREFORE = "Selnevel.elroVo.DMS.Therefore.CDtAccessInfo";

        /// <summary>Localプラグインプロパティ名</summary>
        public const string ACCESSINFO_PLUG_IN_NAME_LOCAL = "Selnevel.elroVo.DMS.Local.CDtAccessInfo";

        /// <summary>Sampleプラグインプロパティ名</summary>
        public const string ACCESSINFO_PLUG_IN_NAME_SAMPLE = "Selnevel.elroVo.DMS.SampleLibrary.CDtAccessInfo";

        /// <summary>SMBプラグインプロパティ名</summary>
        public const string ACCESSINFO_PLUG_IN_NAME_SMB = "Selnevel.elroVo.DMS.SMB.CDtAccessInfo";

        /// <summary>Thereforeアドレスのクエリストリング開始記号</summary>
        public const string THEREFORE_URL_SUFFIX = "?";

        /// <summary>Thereforeアドレスのクエリストリングの各パラメータセパレータ</summary>
        public const string THEREFORE_URL_QUERY_PARAMETER_SEPARATOR = "&";

        /// <summary>Thereforeアドレスのクエリストリングのキーバリューセパレータ</summary>
        public const string THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR = "=";

        /// <summary>Thereforeアドレスのクエリストリング"検索条件ID(SCID)"、"ドキュメントID(DocID)"、"拡張子(Extension)"のキー</summary>
        public const string THEREFORE_URL_QUERY_PARAMETER_KEY_SEARCH_CONDITION_ID = "SCID";
        /// <summary>
        /// Keys are matched ignoring case by getQueryParameterValue and containsQueryParameterKey,
        /// so 'docid=' in a location is found just as 'DocID=' is.
        /// </summary>
        public const string THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID = "DocID";
        public const string THEREFORE_URL_QUERY_PARAMETER_KEY_FILEEXTENSION = "Extension";

        /// <summary>ThereforeカテゴリのDtCategorySearchItemIDに設定されている文字列(最終掲示版文書用) </summary>
        public const string CATEGORY_NEW_SEARCH_ITEM_ID = "New00000000";

        /// <summary>
        /// GetCategorySearchItemType classes a search condition ID that starts with this text, in
        /// any letter case, as a local search item. This check runs before the comparison with
        /// CATEGORY_NEW_SEARCH_ITEM_ID.
        /// </summary>
        public const string CATEGORY_LOCAL_SEARCH_ITEM_ID_PREFIX = "Local";
        
        /// <summary>
        /// Both CreateCategoryImportFileItem overloads write this value as the DocID.
        /// HasQueryParameterDocumentID still returns true for it because the value is not empty.
        /// </summary>
        private const string CATEGORY_IMPORT_NEW_FILE_ITEM_ID = "0";

        #endregion

        #region CreateItem

        /// <summary>
        /// 新規のCDtItemを生成する
        /// </summary>
        /// <param name="i_location">文書の位置情報</param>
        /// <returns>固有情報、文書メタ情報</returns>
        [CLSCompliant(false)]
        public static CDtItem CreateItem(string i_location)
        {
            // The constructor receives the location first, and setDocumentID then copies any DocID
            // from it into the Id basic property. Without a DocID, the item keeps whatever the
            // constructor set.
            CDtItem dtItem = new CDtItem(i_location);
            setDocumentID(i_location, dtItem);

            return dtItem;
        }

        /// <summary>
        /// 新規のCDtItemを生成する
        /// </summary>
        /// <param name="i_location">文書の位置情報</param>
        /// <param name="i_itemType">ファイルタイプ</param>
        /// <returns>文書情報</returns>
        [CLSCompliant(false)]
        public static CDtItem CreateItem(string i_location, DtItemType i_itemType)
        {
            // Works like the single-argument overload, except that the item type is passed to the
            // constructor.
            CDtItem dtItem = new CDtItem(i_location, i_itemType);
            setDocumentID(i_location, dtItem);

            return dtItem;
        }

        /// <summary>
        /// 新規のCDtFileItemを生成する
        /// </summary>
        /// <param name="i_location">文書の位置情報</param>
        /// <returns>固有情報、文書メタ情報</returns>
        [CLSCompliant(false)]
        public static CDtFileItem CreateFileItem(string i_location)
        {
            // Same flow as CreateItem: construct from the location, then copy any DocID into the
            // Id property.
            CDtFileItem fileItem = new CDtFileItem(i_location);
            setDocumentID(i_location, fileItem);

            return fileItem;
        }

        /// <summary>
        /// 新規のCDtFileItemを生成する
        /// </summary>
        /// <param name="i_location">アイテムの位置情報</param>
        /// <param name="i_basics">アイテムプロパティ(基本)のリスト</param>
        /// <param name="i_extensions">アイテムプロパティ(拡張)のリスト</param>
        /// <returns>固有情報、文書メタ情報</returns>
        [CLSCompliant(false)]
        public static CDtFileItem CreateFileItem(string i_location, IList<CDtItemProperty> i_basics, IList<CDtItemProperty> i_extensions)
        {
            // 既存の引数無しを維持しモジュール間の影響を排除する。
            return CreateFileItem(i_location, i_basics, i_extensions, DtItemType.UNKNOWN);
        }

        /// <summary>
        /// 新規のCDtFileItemを生成する
        /// </summary>
        /// <param name="i_location">アイテムの位置情報</param>
        /// <param name="i_basics">アイテムプロパティ(基本)のリスト</param>
        /// <param name="i_extensions">アイテムプロパティ(拡張)のリスト</param>
        /// <param name="i_itemType">ファイルタイプ</param>
        /// <returns>文書情報</returns>
        [CLSCompliant(false)]
        public static CDtFileItem CreateFileItem(string i_location, IList<CDtItemProperty> i_basics, IList<CDtItemProperty> i_extensions, DtItemType i_itemType)
        {
            // The property lists may already supply a location. Only when the constructed item has
            // none is i_location applied, and only then is the DocID from i_location copied, so a
            // location that came from i_basics is not overwritten or parsed again here.
            CDtFileItem fileItem = new CDtFileItem(i_basics, i_extensions);
            // FileType is set on every path, including when the property lists already supplied a
            // location.
            fileItem.FileType = i_itemType;
            if (string.IsNullOrEmpty(fileItem.Location))
            {
                fileItem.Location = i_location;
                setDocumentID(i_location, fileItem);
            }

            return fileItem;
        }

        /// <summary>
        /// 新規のCDtFolderItemを生成する
        /// </summary>
        /// <param name="i_location">フォルダの位置情報</param>
        /// <returns>固有情報、格納情報</returns>
        [CLSCompliant(false)]
        public static CDtFolderItem CreateFolderItem(string i_location)
        {
            // Unlike the file factories, this gives the folder no Id property taken from the
            // location.
            return new CDtFolderItem(i_location);
        }

        /// <summary>
        /// 新規のCDtFolderItemを生成する
        /// </summary>
        /// <param name="i_basics">アイテムプロパティ(基本)のリスト</param>
        /// <param name="i_extensions">アイテムプロパティ(拡張)のリスト</param>
        /// <returns>固有情報、格納情報</returns>
        [CLSCompliant(false)]
        public static CDtFolderItem CreateFolderItem(IList<CDtItemProperty> i_basics, IList<CDtItemProperty> i_extensions)
        {
            // Both lists go straight to the constructor; this method does no location or Id
            // handling.
            return new CDtFolderItem(i_basics, i_extensions);
        }

        /// <summary>
        /// novaカテゴリ用のCDtCategorySearchItemを生成する
        /// </summary>
        /// <param name="i_categoryAddress">カテゴリのアドレス</param>
        /// <param name="i_id">検索条件のid</param>
        /// <param name="i_name">検索条件名</param>
        /// <param name="i_searchItemProperties">検索項目とその値</param>
        /// <returns>検索条件アイテム</returns>
        [CLSCompliant(false)]
        public static CDtCategorySearchItem CreateCategorySearchItem(string i_categoryAddress, string i_id, string i_name, IList<CDtItemProperty> i_searchItemProperties)
        {
            // The location starts empty and is filled at the end by
            // SetSearchCondtionLocationQueryParameter, which builds it from ID. ID must therefore
            // be assigned before that final call.
            CDtCategorySearchItem categorySearchItem = new CDtCategorySearchItem(string.Empty);

            categorySearchItem.ID = i_id;
            categorySearchItem.Name = i_name;
            categorySearchItem.FileType = DtItemType.CATEGORYSEARCH;

            // A null or empty list leaves the item with no search item properties. Otherwise each
            // entry goes through SetSearchItemProperty in list order.
            if (i_searchItemProperties != null && i_searchItemProperties.Count > 0)
            {
                foreach (var searchItemProperty in i_searchItemProperties)
                {
                    categorySearchItem.SetSearchItemProperty(searchItemProperty);
                }
            }

            //検索条件の位置情報を生成
            SetSearchCondtionLocationQueryParameter(i_categoryAddress, categorySearchItem);

            return categorySearchItem;
        }

        /// <summary>
        /// novaカテゴリ用のCDtCategorySearchItemを生成する
        /// </summary>
        /// <param name="i_categoryAddress">カテゴリのアドレス</param>
        /// <param name="i_fullLocation">フルパス</param>
        /// <returns>検索条件アイテム</returns>
        [CLSCompliant(false)]
        public static CDtCategorySearchItem CreateCategorySearchItem(string i_categoryAddress, string i_fullLocation)
        {
            // 必須項目が無ければ終了する
            if (string.IsNullOrEmpty(i_categoryAddress))
            {
                // Both inputs are required; if either is null or empty, ArgumentException is
                // thrown before any parsing.
                throw new ArgumentException("i_categoryAddress is null or empty.");
            }

            if (string.IsNullOrEmpty(i_fullLocation))
            {
                throw new ArgumentException("i_fullLocation is null or empty.");
            }

            // Reads the SCID value from the query part, for example '?SCID=7&DocID=3' yields '7'.
            // If the key is absent the result is an empty string, which then becomes the item ID.
            var id = CDtCommonDataUtility.getQueryParameterValue(i_fullLocation, THEREFORE_URL_QUERY_PARAMETER_KEY_SEARCH_CONDITION_ID);

            // 最後のフォルダ名(id部分を除く)を取得。
            var name = CDtBrowserPathUtility.GetFolderName(CDtBrowserPathUtility.GetFolderPath(i_fullLocation, false));

            // An empty list is passed, so the result has no search item properties. Its location
            // is rebuilt from i_categoryAddress and the ID rather than copied from i_fullLocation.
            IList<CDtItemProperty> items = new List<CDtItemProperty>();

            return CreateCategorySearchItem(i_categoryAddress, id, name, items);
        }

        #endregion

        #region CastItem

        /// <summary>
        /// ダウンロード可能なアイテムに変換する
        /// </summary>
        /// <param name="io_item">置換対象のアイテム</param>
        /// <returns>ダウンロード可能なアイテム。置換できなかった場合はnull</returns>
        [CLSCompliant(false)]
        public static CDtFileItem CastFileItem(CDtItem io_item)
        {
            // Returns null, without throwing, for null input and for any item that is not a
            // CDtFileItem.
            return io_item as CDtFileItem;
        }

        #endregion

        #region アイテムプロパティ(基本)

        /// <summary>
        /// 固有情報からプロパティを取得する
        /// </summary>
        /// <param name="i_item">固有情報</param>
        /// <param name="i_key">プロパティキー</param>
        /// <returns>プロパティの値</returns>
        [CLSCompliant(false)]
        public static object GetBasicPropertyValue(CDtItem i_item, string i_key)
        {
            // ポインタがnullの場合は例外を避けてnullを返す
            try
            {
                // A null item or a null property list gives null instead of an exception.
                if (null == i_item || null == i_item.BasicProperties)
                {
                    return null;
                }

                // Single throws InvalidOperationException when no property has this key and also
                // when more than one does. The catch below turns both cases into null, so callers
                // cannot tell a missing key from a duplicated one.
                var property = i_item.BasicProperties.Single(x => x.Item == i_key);
                if (null == property)
                {
                    return null;
                }

                return property.Value;
            }
            catch (InvalidOperationException)
            {
                // Singleで抽出する際に確実に一件に絞れるキーでなく、見つけられない場合はnullを返す
                return null;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// ファイルの位置情報を渡してフォルダの位置情報を得る<br/>
        /// 変換規則は以下の通り
        /// ・予備情報ソースの場合、ファイルの位置情報から、ファイルが格納されているフォルダ(検索条件)の位置情報を得る
        ///   クエリパラメータには「?SCID={検索条件ID}」が付与されていることが前提なのでこれに基づき変換する
        /// </summary>
        /// <param name="i_fileLocation">ファイルの位置情報</param>
        /// <returns>フォルダの位置情報</returns>
        public static string ConvertFileLocationToFolderLocation(string i_fileLocation)
        {
            // Delegates with no trailing separator added.
            return ConvertFileLocationToFolderLocation(i_fileLocation, false);
        }

        /// <summary>
        /// ファイルの位置情報を渡してフォルダの位置情報を得る<br/>
        /// 変換規則は以下の通り
        /// ・予備情報ソースの場合、ファイルの位置情報から、ファイルが格納されているフォルダ(検索条件)の位置情報を得る
        ///   クエリパラメータには「?SCID={検索条件ID}」が付与されていることが前提なのでこれに基づき変換する
        /// </summary>
        /// <param name="i_fileItemLocation">ファイルの位置情報</param>
        /// <param name="i_isConcatSeparator">ロケーションの最後にセパレータを付与するかどうかのフラグ</param>
        /// <returns>フォルダの位置情報</returns>
        public static string ConvertFileLocationToFolderLocation(string i_fileItemLocation, bool i_isConcatSeparator)
        {
            // 空白なら何もせずに返す
            if (string.IsNullOrEmpty(i_fileItemLocation))
            {
                // Null or empty input is returned unchanged, so null stays null.
                return i_fileItemLocation;
            }

            // If the location's library has the ACCESSINFO_PLUG_IN_NAME_THEREFORE type, the folder
            // is the search condition's full location, rebuilt from the path and its SCID. For any
            // other location, including one whose library lookup fails, everything from the last
            // '/' on is dropped, so 'lib/docs/a.txt' becomes 'lib/docs'. A location of the other
            // kind that has no '/' makes Substring throw ArgumentOutOfRangeException, because
            // LastIndexOf returns -1.
            string folderLocation = string.Empty;

            // 予備情報ソースを判断
            if (CDtCommonDataUtility.IsThererfore(i_fileItemLocation))
            {
                // 予備情報ソースならそのカテゴリのフルパスを取得する。
                folderLocation = CDtCommonDataUtility.CreateCategorySearchConditionFullLocation(i_fileItemLocation);
            }
            else
            {
                // 予備情報ソースじゃなかったら、 先頭から"/"で区切って最後の"/"を除いたものを返す
                folderLocation = i_fileItemLocation.Substring(0, i_fileItemLocation.LastIndexOf("/", StringComparison.OrdinalIgnoreCase));
            }

            // The flag is applied after either branch, so it affects both kinds of location in the
            // same way.
            if (i_isConcatSeparator)
            {
                folderLocation = CDtBrowserPathUtility.ConcatSeparator(folderLocation);
            }

            return folderLocation;
        }

        /// <summary>
        /// ExProperty固有のライブラリか否か
        /// </summary>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <returns>true:ExProperty固有のライブラリ, false:ExProperty固有のライブラリではない</returns>
        public static bool IsThererfore(string i_libraryPath)
        {
            // Lookup failures inside GetLibraryData are logged there and arrive here as null,
            // which this method reports as false.
            var libraryData = CDtCommonDataUtility.GetLibraryData(i_libraryPath);

            if (null == libraryData)
            {
                return false;
            }

            return CDtCommonDataUtility.IsThererfore(libraryData);
        }

        /// <summary>
        /// ExProperty固有のライブラリか否か
        /// </summary>
        /// <param name="i_libraryData">アクセス情報DLLから返却されるライブラリ情報</param>
        /// <returns>true:ExProperty固有のライブラリ, false:ExProperty固有のライブラリではない</returns>
        [CLSCompliant(false)]
        public static bool IsThererfore(CDtLibraryData i_libraryData)
        {
            // nullチェック
            if (null != i_libraryData && CDtCommonDataUtility.ACCESSINFO_PLUG_IN_NAME_THEREFORE == i_libraryData.AccessInfoType)
            {
                // The match compares AccessInfoType exactly, case-sensitively, with the plug-in
                // type constant. Any other plug-in type, such as Local, Sample or SMB, gives
                // false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// LibraryManagerから指定したライブラリ情報を取得する
        /// </summary>
        /// <param name="i_libraryPath">取得対象のライブラリのパス</param>
        /// <returns>取得したライブラリ情報</returns>
        [CLSCompliant(false)]
        public static CDtLibraryData GetLibraryData(string i_libraryPath)
        {
            CDtLibraryData libraryData = null;
            
            try
            {
                // Resolves the path through the shared CDtLibraryManager instance; a null result
                // is logged as a warning and returned as null.
                libraryData = CDtLibraryManager.GetInstance().GetLibrary(i_libraryPath);

                if (null == libraryData)
                {
                    CDtDefines.Logger.LogWarning("GetLibrary is failed : CDtLibraryManager.GetLibrary()");
                    return null;
                }
            }
            catch (CDtXmlLoadException ex)
            {
                // Four failure types (XML load, duplicated library, library not found and resolve
                // timeout) are each logged and turned into null. Any other exception propagates to
                // the caller.
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            }
            catch (CDtLibraryDuplicatedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            }
            catch (CDtLibraryNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            }
            catch (CDtLibraryResolveTimeoutException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            }

            return libraryData;
        }

        /// <summary>
        /// 文書IDが設定されているかどうかを判定する。
        /// </summary>
        /// <param name="i_location">対象のロケーション</param>
        /// <returns>結果bool値</returns>
        public static bool HasQueryParameterDocumentID(string i_location)
        {
            // ロケーションがnullの場合は何もしない
            if (string.IsNullOrEmpty(i_location))
            {
                return false;
            }

            // ファイルIDを取得
            var docID = getQueryParameterValue(i_location, THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID);

            // ファイルIDが取れなかった場合はfalseを返す
            if (string.IsNullOrEmpty(docID))
            {
                // Only a non-empty DocID counts. 'DocID=' with no value gives false, while the
                // import marker 'DocID=0' gives true.
                return false;
            }

            return true;
        }

        /// <summary>
        /// クエリパラメータ付きのロケーションから、クエリパラメータを除いたロケーションを取得する。
        /// </summary>
        /// <param name="i_location">クエリパラメータ付きのロケーション</param>
        /// <param name="i_isConcatSeparator">ロケーションに「/」を付与するかどうか</param>
        /// <returns>クエリパラメータを除いたロケーション</returns>
        public static string GetLocationWithoutQueryParameter(string i_location, bool i_isConcatSeparator)
        {
            if (string.IsNullOrEmpty(i_location))
            {
                // Null or empty input comes back unchanged.
                return i_location;
            }

            // クエリパラメータの接頭辞を探してなかったらそのまま返す
            if (i_location.IndexOf(THEREFORE_URL_SUFFIX, StringComparison.OrdinalIgnoreCase) == -1)
            {
                // With no '?' anywhere, the location has no query part and is returned as it is.
                // The separator is left untouched even when i_isConcatSeparator is set.
                return i_location;
            }

            // 最後のアイテム名を除いた残りの部分を取得する。
            var result = CDtBrowserPathUtility.GetFolderPath(CDtBrowserPathUtility.RemoveLastSeparator(i_location), false);

            // The trailing separator is removed before GetFolderPath, so the segment that gets
            // dropped is the last one, which holds the query part. The flag then decides whether
            // the result ends with a separator.
            if (i_isConcatSeparator)
            {
                // ロケーションに「/」を付与する場合
                return CDtBrowserPathUtility.ConcatSeparator(result);
            }
            else
            {
                // ロケーションに「/」を付与しない場合
                return CDtBrowserPathUtility.RemoveLastSeparator(result);
            }
        }

        /// <summary>
        /// クエリパラメータ付きのロケーションから、ロケーションを除いたクエリパラメータを取得する。
        /// </summary>
        /// <param name="i_location">クエリパラメータ付きのロケーション</param>
        /// <returns>クエリパラメータ</returns>
        public static string GetQueryParameter(string i_location)
        {
            if (string.IsNullOrEmpty(i_location))
            {
                // For null or empty input, and for a location with no '?', the result is an empty
                // string, never null. This lets getQueryParameterValue and
                // containsQueryParameterKey test the result with IsNullOrEmpty alone.
                return string.Empty;
            }

            // クエリパラメータの接頭辞を探してなかったら終了
            if (i_location.IndexOf(THEREFORE_URL_SUFFIX, StringComparison.OrdinalIgnoreCase) == -1)
            {
                return string.Empty;
            }

            // 最後のアイテム名の部分を取得する。
            return CDtBrowserPathUtility.GetFolderName(i_location);
        }

        /// <summary>
        /// fileItemのlocationから、Therefore文書IDを取得する。
        /// </summary>
        /// <param name="i_location">ファイルの位置情報</param>
        /// <returns>文書ID</returns>
        public static string GetDocumentID(string i_location)
        {
            // Returns an empty string when the location has no DocID. The value stops at the next
            // '&', so it never includes a following Extension parameter.
            return getQueryParameterValue(i_location, THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID);
        }

        #region  カテゴリファイル用のアイテム

        /// <summary>
        /// 文書の取込用のファイルアイテムを生成する
        /// </summary>
        /// <param name="i_parentFolderAddress">取込先フォルダのアドレス</param>
        [CLSCompliant(false)]
        public static CDtFileItem CreateCategoryImportFileItem(string i_parentFolderAddress)
        {
            // The location is the address passed through ConcatSeparator followed by '?DocID=0'.
            // The file item created from it then gets Id '0' through setDocumentID.
            return CreateFileItem(CDtBrowserPathUtility.ConcatSeparator(i_parentFolderAddress) + "?" + THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID + THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + CATEGORY_IMPORT_NEW_FILE_ITEM_ID);
        }

        /// <summary>
        /// 文書の取込用のファイルアイテムを生成する
        /// </summary>
        /// <param name="i_parentViewItemInfo">取込先フォルダの情報(文書一覧)</param>
        [CLSCompliant(false)]
        public static CDtFileItem CreateCategoryImportFileItem(IDtViewItemInfo i_parentViewItemInfo)
        {
            // Null view info gives null rather than an item.
            if (null == i_parentViewItemInfo)
            {
                return null;
            }

            string location = null;

            // The location form depends on the view type. A category appends '?DocID=0' to its
            // address. A new, global or local search item appends '&DocID=0' to its location,
            // which already holds an SCID. A file first reduces its location to the search
            // condition full location. Any other type appends '&DocID=0' if its location already
            // has an SCID, and otherwise appends '?DocID=0' to its address.
            if (i_parentViewItemInfo.ViewItemInfoType.Equals(DtViewItemInfoType.Category))
            {
                // フォルダを抽出している場合は「フォルダの位置情報/?DocID=0」
                location = CDtBrowserPathUtility.ConcatSeparator(i_parentViewItemInfo.Address) + "?" + THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID + THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + CATEGORY_IMPORT_NEW_FILE_ITEM_ID;
            }
            else if (i_parentViewItemInfo.ViewItemInfoType.Equals(DtViewItemInfoType.CategoryNewSearchItem)
                  || i_parentViewItemInfo.ViewItemInfoType.Equals(DtViewItemInfoType.CategoryGlobalSearchItem)
                  || i_parentViewItemInfo.ViewItemInfoType.Equals(DtViewItemInfoType.CategoryLocalSearchItem))
            {
                // 検索条件/最終掲示文書抽出を抽出した場合は
                // 検索条件の位置情報&DocID=0
                location = i_parentViewItemInfo.Location + "&" + THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID + THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + CATEGORY_IMPORT_NEW_FILE_ITEM_ID;
            }
            else if (i_parentViewItemInfo.ViewItemInfoType.Equals(DtViewItemInfoType.File))
            {
                // 表示中のものがファイル
                // 検索条件の位置情報?SCID=｛検索条件ID｝&DocID=0
                location = CDtCommonDataUtility.GetCategorySearchConditionFullLocation(i_parentViewItemInfo.Location) + "&" + THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID + THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + CATEGORY_IMPORT_NEW_FILE_ITEM_ID;
            }
            else
            {
                // それ以外、アドレスは下位の子ではない且つSCID付
                if (containsQueryParameterKey(i_parentViewItemInfo.Location, THEREFORE_URL_QUERY_PARAMETER_KEY_SEARCH_CONDITION_ID))
                {
                    // 以下の形式
                    // 指定された文書&DocID=0
                    location = CDtBrowserPathUtility.RemoveLastSeparator(i_parentViewItemInfo.Location) + "&" + THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID + THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + CATEGORY_IMPORT_NEW_FILE_ITEM_ID;
                }
                else
                {
                    // それ以外
                    // 以下の形式
                    // 指定された文書/?DocID=0
                    location = CDtBrowserPathUtility.ConcatSeparator(i_parentViewItemInfo.Address) + "?" + THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID + THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + CATEGORY_IMPORT_NEW_FILE_ITEM_ID;
                }
            }

            // Every branch ends here, so each import item gets Id '0' from the DocID in its
            // location.
            return CreateFileItem(location);
        }

        /// <summary>
        /// 現在ダウンロード中の元となっている親アイテムの位置情報と渡されたアイテムIDから、評価できるファイル位置情報を生成する
        /// ex.) {親アイテムの位置情報}/?SCID={検索条件ID}&amp;DocID={文書ID}&amp;Extension=.{拡張子}
        /// <param name="i_baseItem">CDtItem</param>
        /// <param name="io_item">CDtItem</param>
        /// </summary>
        [CLSCompliant(false)]
        public static void SetFileLocationQueryParameter(CDtItem i_baseItem, CDtItem io_item)
        {
            // A null base item throws ArgumentException, and so does a base item whose location is
            // null or empty. The base location then becomes the parent location for the overload
            // below.
            if (null == i_baseItem)
            {
                throw new ArgumentException("i_baseItem is null.");
            }

            if (string.IsNullOrEmpty(i_baseItem.Location))
            {
                throw new ArgumentException("i_baseItem.Location is null or Empty.");
            }

            // ファイルの位置情報をセット
            CDtCommonDataUtility.SetFileLocationQueryParameter(i_baseItem.Location, io_item);
        }

        /// <summary>
        /// 現在ダウンロード中の元となっている親アイテムの位置情報と渡されたアイテムIDから、評価できるファイル位置情報を生成する
        /// ex.) {親アイテムの位置情報}/?SCID={検索条件ID}&amp;DocID={文書ID}&amp;Extension=.{拡張子}
        /// <param name="i_parentItemLocation">親アイテムの位置情報</param>
        /// <param name="io_item">CDtItem</param>
        /// </summary>
        [CLSCompliant(false)]
        public static void SetFileLocationQueryParameter(string i_parentItemLocation, CDtItem io_item)
        {
            // Only CDtFileItem instances are accepted; anything else, including null, throws
            // ArgumentException.
            CDtFileItem fileItem = io_item as CDtFileItem;

            if (null == fileItem)
            {
                throw new ArgumentException("fileItem is null.");
            }

            // ファイルの位置情報の設定
            fileItem.Location = CreateCategoryFileLocation(i_parentItemLocation, fileItem);

            // ファイルリーフネームを持っていない場合は、新規でセットする
            if (string.IsNullOrEmpty(fileItem.FileLeafName))
            {
                // ファイルIDを取得
                string id = fileItem.ID;

                // 拡張子を取得
                string extension = fileItem.FileExtension;

                // リーフネームを作成
                string fileLeafName = id + "." + extension;

                // ファイル一覧で項目がない場合サーバーにアクセスしにいくので
                // それを防止するために、ここでファイルリーフネームの項目をCDTItemに保持する
                CDtItemProperty fileLeafNameProeprty = new CDtItemProperty(
                    "Selnevel.elroVo.FileLeafName",
                    typeof(string),
                    fileLeafName,
                    "Selnevel.elroVo.FileLeafName");

                // The leaf name is the ID, a dot and the extension, so ID '10' with extension
                // 'pdf' gives '10.pdf'. The property is added only when FileLeafName is empty, so
                // an existing leaf name is kept.
                fileItem.BasicProperties.Add(fileLeafNameProeprty);
            }
        }

        /// <summary>
        /// ファイルのロケーションを生成する。
        /// </summary>
        /// <param name="i_parentItemLocation">フォルダのロケーション</param>
        /// <param name="i_item">ファイルを表すアイテム</param>
        /// <returns>ファイルのロケーション</returns>
        [CLSCompliant(false)]
        public static string CreateCategoryFileLocation(string i_parentItemLocation, CDtItem i_item)
        {
            // The cast happens before the type check. The 'is' test below throws ArgumentException
            // for null or non-file items before the cast result is ever used.
            CDtFileItem fileItem = i_item as CDtFileItem;

            if (!(i_item is CDtFileItem))
            {
                throw new ArgumentException("fileItem is null.");
            }

            // ロケーション(検索条件以外)を取得
            string address = CDtCommonDataUtility.GetLocationWithoutQueryParameter(i_parentItemLocation, true);

            // 検索条件IDを取得
            string searchConditionID = getQueryParameterValue(i_parentItemLocation, THEREFORE_URL_QUERY_PARAMETER_KEY_SEARCH_CONDITION_ID);

            // A missing SCID is only logged, and the location is still built with an empty value,
            // giving '?SCID=&DocID=...'. As an example, SCID '5', ID '10' and extension 'pdf'
            // produce the address after ConcatSeparator followed by
            // '?SCID=5&DocID=10&Extension=.pdf'. GetCategoryFileName later reads this back as
            // '10.pdf'.
            if (string.IsNullOrEmpty(searchConditionID))
            {
                CDtDefines.Logger.LogComment(15u, "searchConditionID is null or empty.");
            }

            // 文書IDを取得
            string id = fileItem.ID;

            // 拡張子を取得
            string extension = fileItem.FileExtension;

            // 文書IDの設定
            return CDtBrowserPathUtility.ConcatSeparator(address) + "?"
                + THEREFORE_URL_QUERY_PARAMETER_KEY_SEARCH_CONDITION_ID + THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + searchConditionID
                + THEREFORE_URL_QUERY_PARAMETER_SEPARATOR 
                + THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID + THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + id
                + THEREFORE_URL_QUERY_PARAMETER_SEPARATOR
                + THEREFORE_URL_QUERY_PARAMETER_KEY_FILEEXTENSION + THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + "."
                + extension;
        }

        /// <summary>
        /// ファイルのロケーションを生成する。
        /// </summary>
        /// <param name="i_categoryAddress">カテゴリのロケーション</param>
        /// <param name="i_item">ファイルを表すアイテム</param>
        /// <returns>ファイルのロケーション</returns>
        [CLSCompliant(false)]
        public static string CreateCategoryFileIdLocation(string i_categoryAddress, CDtItem i_item)
        {
            // Builds the category address after ConcatSeparator followed by '?DocID={ID}', with no
            // SCID or Extension, unlike CreateCategoryFileLocation. A null or non-file item throws
            // ArgumentException.
            CDtFileItem fileItem = i_item as CDtFileItem;

            if (null == fileItem)
            {
                throw new ArgumentException("fileItem is null.");
            }

            return CDtBrowserPathUtility.ConcatSeparator(i_categoryAddress)
                 + CDtCommonDataUtility.THEREFORE_URL_SUFFIX
                 + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + fileItem.ID;
        }

        /// <summary>
        /// 位置情報のクエリパラメータから文書IDを取得し、アイテムのIDプロパティに設定する。
        /// 既にIDプロパティがある場合は上書きし、ない場合は新規で追加する。
        /// </summary>
        /// <param name="i_location">文書の位置情報</param>
        /// <param name="item">文書アイテム</param>
        private static void setDocumentID(string i_location, CDtItem item)
        {
            // If the location has no DocID, the item is left untouched.
            var documentID = CDtCommonDataUtility.getQueryParameterValue(i_location, THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID);

            if (string.IsNullOrEmpty(documentID))
            {
                return;
            }

            // An existing 'Selnevel.elroVo.Id' property gets the new value in place.
            // SingleOrDefault throws InvalidOperationException if that key appears more than once
            // in the list, and that exception is not caught here.
            if (null != item.BasicProperties && item.BasicProperties.Count > 0)
            {
                // 何かしらのプロパティが入っている段階でリストに古いIDがある。上書きする。
                CDtItemProperty idProperty = item.BasicProperties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.Id");

                if (null != idProperty)
                {
                    // 既存のIDを上書き
                    idProperty.Value = documentID;
                    return;
                }
            }

            // 存在しなかったので新規で追加する。
            CDtItemProperty idItemProperty = new CDtItemProperty("Selnevel.elroVo.Id", typeof (string), documentID, "Selnevel.elroVo.Id", isReadOnly: true);
            // Reached when the list is empty or has no Id property; the new property is read-only.
            item.BasicProperties.Add(idItemProperty);
        }

        /// <summary>
        /// ファイルの位置情報からファイル名称を生成する
        /// </summary>
        public static string GetCategoryFileName(string i_location)
        {
            if (string.IsNullOrEmpty(i_location))
            {
                return string.Empty;
            }

            // ファイルIDを取得
            var documentID = CDtCommonDataUtility.getQueryParameterValue(i_location, THEREFORE_URL_QUERY_PARAMETER_KEY_DOCUMENT_ID);
            var fileExtension = CDtCommonDataUtility.getQueryParameterValue(i_location, THEREFORE_URL_QUERY_PARAMETER_KEY_FILEEXTENSION);

            // The name is the DocID followed by the Extension value, which the location stores
            // with its dot, so 'DocID=10&Extension=.pdf' gives '10.pdf'. No DocID gives an empty
            // string, while a missing Extension leaves the ID on its own.
            if (string.IsNullOrEmpty(documentID))
            {
                return string.Empty;
            }
            else
            {
                return documentID + fileExtension;
            }
        }

        #endregion

        #region  カテゴリ検索条件用のアイテム

        /// <summary>
        /// ロケーションから、カテゴリ検索条件のフルパスを取得する。
        /// </summary>
        /// <param name="i_location">ロケーション</param>
        /// <returns>カテゴリ検索条件のフルパス</returns>
        public static string GetCategorySearchConditionFullLocation(string i_location)
        {
            // Null or empty input comes back unchanged.
            if (string.IsNullOrEmpty(i_location))
            {
                return i_location;
            }

            // Rebuilds the folder path, then ConcatSeparator, then '?SCID={id}', which drops DocID
            // and Extension. A missing SCID still leaves '?SCID=' with an empty value.
            var address = CDtBrowserPathUtility.GetFolderPath(i_location, true);
            var id = CDtCommonDataUtility.getQueryParameterValue(i_location, THEREFORE_URL_QUERY_PARAMETER_KEY_SEARCH_CONDITION_ID);

            return CDtBrowserPathUtility.ConcatSeparator(address)
                 + CDtCommonDataUtility.THEREFORE_URL_SUFFIX
                 + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_SEARCH_CONDITION_ID + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + id;
        }

        /// <summary>
        /// 検索条件IDを取得する
        /// </summary>
        /// <param name="i_location">アイテムの位置情報</param>
        /// <returns>検索条件ID</returns>
        public static string GetCategorySearchItemID(string i_location)
        {
            // Returns an empty string when the location has no SCID.
            return getQueryParameterValue(i_location, THEREFORE_URL_QUERY_PARAMETER_KEY_SEARCH_CONDITION_ID);
        }

        /// <summary>
        /// 検索条件のタイプを判別する。
        /// </summary>
        /// <param name="i_location">アイテムの位置情報</param>
        /// <returns>検索条件のタイプ</returns>
        public static DtViewItemInfoType GetCategorySearchItemType(string i_location)
        {
            // None is the result when there is no SCID or its value is empty.
            DtViewItemInfoType itemType = DtViewItemInfoType.None;

            // 検索条件IDを取得する
            var searchConditionID = CDtCommonDataUtility.getQueryParameterValue(i_location, THEREFORE_URL_QUERY_PARAMETER_KEY_SEARCH_CONDITION_ID);

            // The order of checks matters. The Local prefix is tested first, then an exact
            // case-insensitive match with CATEGORY_NEW_SEARCH_ITEM_ID, and any other ID is global.
            // For example 'local12' is local, 'new00000000' is the new item and '42' is global.
            if (!string.IsNullOrEmpty(searchConditionID))
            {
                // ローカル検索条件かグローバル検索条件かのID識別をするために使う。
                if (searchConditionID.StartsWith(CATEGORY_LOCAL_SEARCH_ITEM_ID_PREFIX, StringComparison.OrdinalIgnoreCase))
                {
                    // ローカルの場合
                    itemType = DtViewItemInfoType.CategoryLocalSearchItem;
                }
                else if (searchConditionID.Equals(CATEGORY_NEW_SEARCH_ITEM_ID, StringComparison.OrdinalIgnoreCase))
                {
                    // 最終掲示板
                    itemType = DtViewItemInfoType.CategoryNewSearchItem;
                }
                else
                {
                    // グローバルの場合
                    itemType = DtViewItemInfoType.CategoryGlobalSearchItem;
                }
            }

            return itemType;
        }

        /// <summary>
        /// CDtItemのロケーションのクエリパラメータに検索条件IDを入れる
        /// </summary>
        /// <param name="i_categoryAddress">カテゴリのアドレス</param>
        /// <param name="io_item">検索条件</param>
        [CLSCompliant(false)]
        public static void SetSearchCondtionLocationQueryParameter(string i_categoryAddress, CDtItem io_item)
        {
            // Only a CDtCategorySearchItem is accepted, and its whole location is replaced with
            // the one built from the category address and its current ID.
            var categorySearchItem = io_item as CDtCategorySearchItem;

            if (null == categorySearchItem)
            {
                throw new ArgumentException("categorySearchItem is null.");
            }

            categorySearchItem.Location = CreateCategorySearchConditionLocation(i_categoryAddress, categorySearchItem);
        }

        /// <summary>
        /// 検索条件のロケーションを生成する。
        /// </summary>
        /// <param name="i_categoryAddress">カテゴリのアドレス</param>
        /// <param name="i_item">検索条件を表すアイテム</param>
        /// <returns>検索条件のロケーション</returns>
        [CLSCompliant(false)]
        public static string CreateCategorySearchConditionLocation(string i_categoryAddress, CDtItem i_item)
        {
            // Follows the same type rule as SetSearchCondtionLocationQueryParameter: a null item
            // or a non-search item throws ArgumentException.
            CDtCategorySearchItem categorySearchItem = i_item as CDtCategorySearchItem;

            if (null == categorySearchItem)
            {
                throw new ArgumentException("categorySearchItem is null.");
            }

            // Gives the address after ConcatSeparator followed by '?SCID={ID}', without the
            // condition name. ID is read as it is now, so it must already be set.
            return CDtBrowserPathUtility.ConcatSeparator(i_categoryAddress)
                + CDtCommonDataUtility.THEREFORE_URL_SUFFIX
                + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_SEARCH_CONDITION_ID + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + categorySearchItem.ID;
        }

        /// <summary>
        /// 検索条件位置情報のフルパスを生成する
        /// </summary>
        /// <param name="i_categoryAddress">カテゴリのアドレス</param>
        /// <param name="i_item">検索条件を表すアイテム</param>
        /// <returns>検索条件のロケーション</returns>
        [CLSCompliant(false)]
        public static string CreateCategorySearchConditionFullLocation(string i_categoryAddress, CDtItem i_item)
        {
            var categorySearchItem = i_item as CDtCategorySearchItem;

            if (null == categorySearchItem)
            {
                throw new ArgumentException("categorySearchItem is null.");
            }

            // Unlike CreateCategorySearchConditionLocation, this inserts the condition Name as its
            // own path segment. For example, address 'cat', Name 'Q' and ID '7' give 'cat' and
            // 'Q', each passed through ConcatSeparator, followed by '?SCID=7'.
            return CDtBrowserPathUtility.ConcatSeparator(i_categoryAddress)
                + CDtBrowserPathUtility.ConcatSeparator(categorySearchItem.Name)
                + CDtCommonDataUtility.THEREFORE_URL_SUFFIX
                + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_SEARCH_CONDITION_ID + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + categorySearchItem.ID;
        }

        /// <summary>
        /// ファイルの位置情報から、検索条件のフルパスを取得する
        /// </summary>
        /// <param name="i_fileItemLocation">ファイルの位置情報</param>
        /// <returns>検索条件のフルパス</returns>
        public static string CreateCategorySearchConditionFullLocation(string i_fileItemLocation)
        {
            // Has the same shape as GetCategorySearchConditionFullLocation, but skips the empty
            // check and the ConcatSeparator step on the folder path.
            // ConvertFileLocationToFolderLocation uses this overload.
            var address = CDtBrowserPathUtility.GetFolderPath(i_fileItemLocation, true);
            string id = CDtCommonDataUtility.GetCategorySearchItemID(i_fileItemLocation);

            return address + CDtCommonDataUtility.THEREFORE_URL_SUFFIX + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_SEARCH_CONDITION_ID + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR + id;
        }

        #endregion

        /// <summary>
        /// URLのクエリストリングから指定したキーのクエリパラメータの値を取得する。
        /// </summary>
        /// <param name="i_location">ロケーション</param>
        /// <param name="i_queryParameterKey">クエリパラメータのキー</param>
        /// <returns>クエリパラメータの値</returns>
        private static string getQueryParameterValue(string i_location, string i_queryParameterKey)
        {
            // A null or empty location or key gives an empty string. Every exit returns a non-null
            // string.
            if (string.IsNullOrEmpty(i_location))
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(i_queryParameterKey))
            {
                return string.Empty;
            }

            // クエリパラメータ部分を取得
            var queryParameters = CDtCommonDataUtility.GetQueryParameter(i_location);

            if (string.IsNullOrEmpty(queryParameters))
            {
                return string.Empty;
            }

            // 指定したキーのクエリパラメータを取得
            var key = CDtCommonDataUtility.THEREFORE_URL_SUFFIX + i_queryParameterKey + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR;

            // 先頭文字数
            var keyLen = key.Length;

            // Searches first for '?KEY=' and then for '&KEY=', both ignoring case, so a key is
            // found whether it is the first parameter or a later one. keyLen follows whichever
            // form matched, so the value starts right after its '='.
            var keyIndex = queryParameters.IndexOf(key, StringComparison.OrdinalIgnoreCase);

            // 見つからなかったときの不具合対応
            if (keyIndex == -1)
            {
                // 頭に"?"じゃなくて、"&"がついていても探しに行くように修正
                key = CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_SEPARATOR + i_queryParameterKey + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR;

                // 先頭文字数を再設定
                keyLen = key.Length;

                // 再検索
                keyIndex = queryParameters.IndexOf(key, StringComparison.OrdinalIgnoreCase);
            }

            // If neither form is found the result is an empty string, the same as when the query
            // part is absent.
            if (keyIndex == -1)
            {
                return string.Empty;
            }

            // キーを除いたパラメータの部分を取得
            var value = queryParameters.Substring(keyIndex + keyLen);
            var separatorIndex = value.IndexOf(CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_SEPARATOR, StringComparison.OrdinalIgnoreCase);

            // The value runs to the next '&' or to the end. For example, in
            // '?SCID=12&DocID=34&Extension=.pdf' the key DocID misses '?DocID=' but matches
            // '&DocID=' at index 8. The rest, '34&Extension=.pdf', is then cut to '34'.
            if (separatorIndex != -1)
            {
                value = value.Substring(0, separatorIndex);
            }

            // パラメータの値を返却
            return value;
        }

        /// <summary>
        /// URLのクエリストリングに指定したキーのクエリパラメータが含まれるかどうかを判定する。
        /// </summary>
        /// <param name="i_location">ロケーション</param>
        /// <param name="i_queryParameterKey">クエリパラメータのキー</param>
        /// <returns>true:含まれる, false:含まれない</returns>
        private static bool containsQueryParameterKey(string i_location, string i_queryParameterKey)
        {
            // Performs the same two-form lookup as getQueryParameterValue, but only presence
            // matters, so 'SCID=' with an empty value still counts as present.
            if (string.IsNullOrEmpty(i_location))
            {
                return false;
            }

            if (string.IsNullOrEmpty(i_queryParameterKey))
            {
                return false;
            }

            // クエリパラメータ部分を取得
            var queryParameters = CDtCommonDataUtility.GetQueryParameter(i_location);

            if (string.IsNullOrEmpty(queryParameters))
            {
                return false;
            }

            // 指定したキーのクエリパラメータを取得
            var key = CDtCommonDataUtility.THEREFORE_URL_SUFFIX + i_queryParameterKey + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR;
            var keyIndex = queryParameters.IndexOf(key, StringComparison.OrdinalIgnoreCase);

            // 見つからなかったときの不具合対応
            if (keyIndex == -1)
            {
                // 頭に"?"じゃなくて、"&"がついていても探しに行く
                key = CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_SEPARATOR + i_queryParameterKey + CDtCommonDataUtility.THEREFORE_URL_QUERY_PARAMETER_KEY_VALUE_SEPARATOR;
                // 再検索
                keyIndex = queryParameters.IndexOf(key, StringComparison.OrdinalIgnoreCase);
            }

            if (keyIndex == -1)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
