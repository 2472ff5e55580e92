/*
 * Runs the convert protocol handler's core operations on a cabinet folder tree reached through a
 * local or SMB path: connecting, downloading files, listing folder contents with numeric paging
 * keys, reading item properties, checking and performing removal through a recycle bin built on
 * first use, restoring from it, and searching. Connect loads the library settings from XML, and
 * later calls read them: property definitions, path limits, name restrictions and search
 * capability. Listing and single-item reads build items from the file system and fill extension
 * properties and thumbnails from the DB manager through a DBCommunicator opened for each lookup.
 * SimpleSearch splits a condition into one condition per value, merges each DB result with a
 * Windows Search full-text query when the folder is indexable, and keeps only the items that every
 * part found.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.DMS.SMB;
using Selnevel.elroVo.DMS.SMB.FSDItem;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Local;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.DMConvert {
    using CDtAbstractItemData = Selnevel.elroVo.DMS.SMB.CDtAbstractItemData;
    using CDtFileIoApi = Selnevel.elroVo.DMS.SMB.CDtFileIoApi;
    using CDtDotNetIoApiWrapper = Selnevel.elroVo.DMS.SMB.CDtDotNetIoApiWrapper;
    using CDtRecycleBin = Selnevel.elroVo.DMS.Local.CDtRecycleBin;
    /// <summary>
    /// CDtProtocolHandlerConvert ライブラリ処理クラス
    /// </summary>
    /// <remarks>
    /// <para>通信用プロトコルハンドラとしてのコアクラス。機能メソッドは本クラスに実装し、 CDtFileManagerLocal や CDtFileManagerSmb クラスはwrap処理になるよう実装する</para>
    /// </remarks>
    internal class CDtProtocolHandlerConvertCore {

        /// <summary>
        /// レガシーモードの全文検索可否で使用する検索SQLのテンプレートです。
        /// 実行前に{A}の記述箇所にクトークンディレクトリパスを、記述箇所に{B}の記述箇所に検索条件を差し込み実行する。
        /// 全文検索可否が無効の場合、条件式の枝が下記のようになり、高速化のために下記を条件とする。
        /// ・SystemIndexからインデックスを取得
        /// ・スコープ、形式(拡張子)でアイテムを絞込み
        /// ・除外フォルダに属するアイテムを削除
        /// ・検索語に部分一致するアイテムを取得し、結果カラムにファイルパスを返却
        /// (NOTE)多重ワイルドカードを指定した場合、パフォーマンッスが劣化する。
        /// </summary>
        private const string FULLTEXT_SQL_TEMPLATE =
@"SELECT
					System.ItemUrl
				FROM
					systemindex
				WHERE
					SCOPE='{0}'
				AND	System.FileExtension != '.iwx'
				AND	System.FileExtension != '.iwu'
				AND	System.FileExtension != '.iwn'
				AND	NOT(
					System.ItemUrl like '%/$Recycler.DT/%'
				OR	System.ItemUrl like '%/$Recycler.DT'	
				)
				AND ({1}) AND NOT( System.ItemType = 'folder' ) AND System.DateCreated IS NOT NULL";
                                //注意：アイテム数が多い環境では「System.DateCreated IS NOT NULL」を使うのを止める

        /// <summary>
        /// 全文検索結果を格納するテーブル名です。
        /// </summary>
        private const string FULLTEXT_TABLE_NAME = "FullTextSearch";


        /// <summary>
        /// AuthObjectの実値。
        /// </summary>
        private object m_authObj = new object();
        /// <summary>
        /// Windows Search CONTAINS predicate for one full-text word. {0} receives the escaped word,
        /// and the trailing asterisk makes it a prefix match, so abc becomes Contains('"abc*"').
        /// </summary>
        private string FULLTEXT_CONDITION_FORMAT = "Contains('\"{0}*\"')";



        /// <summary>
        /// Only creates the settings object. Nothing is read from XML until Connect calls
        /// LoadSettingsFromXml, so values read before that are whatever the settings constructor
        /// set.
        /// </summary>
        public CDtProtocolHandlerConvertCore() {
            // ライブラリ設定クラスの初期化
            LibrarySettings = new CDtLibrarySettings();

        }

        /// <summary>
        /// ライブラリ設定クラス
        /// </summary>
        internal CDtLibrarySettings LibrarySettings { get; private set; }

        /// <summary>
        /// 初期化設定
        /// </summary>
        internal string CabinetPath {
            get {
                return LibrarySettings.CabinetPath;
            }
            set {
                // The value is stored after TrimSlash, so the getter returns the trimmed form
                // rather than the exact string that was assigned.
                LibrarySettings.CabinetPath = CDtConvertUtilities.TrimSlash(value);
            }
        }

        //=============================
        //
        //       認　証
        //
        /// <summary>
        /// 認証情報
        /// </summary>
        internal object AuthObject {
            get {
                // Starts as a plain new object, so this getter returns null only if null was
                // assigned.
                return m_authObj;
            }
            set {
                m_authObj = value;
            }
        }

        //====================================
        //
        //       接　続／切　断
        //

        internal void Connect() {

            // iwxファイルから初期設定を読み込む
            LibrarySettings.LoadSettingsFromXml();

            // キャビネット機能初期化
            LibrarySettings.InitializeCabinetCapability();

            //SMB/LOCAL 接続試験
            string root = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(CabinetPath); // CabinetPath はタコ足にすでに変換されて渡ってきている
            // When the converted root is not visible as a directory, GetFiles is tried to tell an
            // absent directory apart from other failures. Every path through this block ends in a
            // not-found exception, including the case where GetFiles returns normally.
            if (!Directory.Exists(root)) {
                try {
                    string[] test = Directory.GetFiles(root);
                } catch (DirectoryNotFoundException e) {
                    // SMBに接続している場合、ディレクトリ不在はルート未接続状態を表すのでこちらの例外を返す
                    throw CDtDMSNotFoundException.NewInstance("directory not found.", e);
                } catch (System.Exception e) {
                    // Any exception type other than DirectoryNotFoundException is logged before
                    // being wrapped, so its details are kept in the log as well as in the inner
                    // exception.
                    CDtCnvLogging.Instance.LogErrorException(e);
                    throw CDtDMSNotFoundException.NewInstance("New Msg will be examined if this is outputted", e);
                }
                throw CDtDMSNotFoundException.NewInstance("Library root Not Access. GetFiles is succeed.");
            }

            // The path handed to the notification providers comes from root through the same
            // cabinet-to-local conversion used above.
            string l_localPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(root);
            try {

                // プロバイダの監視を開始
                CDtDBManagerUtility.StartNotificationProviders(l_localPath);
            } catch (System.NullReferenceException) {
                // A NullReferenceException while starting the providers is logged at level 2 and
                // swallowed, so Connect still returns normally. Other exceptions from the
                // providers propagate to the caller.
                CDtCnvLogging.Instance.LogComment(2u, "DBManager Request Error: {0}", l_localPath);
            }
        }


        /// <summary>
        /// キャピネット機能情報を取得します。
        /// </summary>
        internal CDtCabinetCapability GetCabinetCapability() {
            // These getters return what Connect's LoadSettingsFromXml and
            // InitializeCabinetCapability left in LibrarySettings. Called before Connect, they
            // return whatever the settings constructor set.
            return LibrarySettings.CabinetCapability;

        }

        /// <summary>
        /// キャビネットプロパティーのリストを取得します。
        /// </summary>
        /// <returns>キャピネットプロパティーのリスト</returns>
        internal IList<CDtItemProperty> GetCabinetProperties() {
            return this.LibrarySettings.CabinetProperties;

        }

        /// <summary>
        /// アイテムがサポートしている拡張プロパティーの一覧を返す
        /// </summary>
        internal IList<CDtItemProperty> GetExtensionItemProperties() {
            return this.LibrarySettings.ExtensionItemProperties;
        }

        /// <summary>
        /// パス長制限情報を提供
        /// </summary>
        internal CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions() {
            // This definition is passed to the item builders and to the DB manager calls below, so
            // it affects listing, GetItem and both searches.
            return this.LibrarySettings.ItemPropertyDefinition;
        }

        //====================================
        //
        //       ダウンロード
        //

        /// <summary>
        /// ファイルをダウンロードする
        /// </summary>
        /// <param name="i_sourceItem">アイテム</param>
        /// <param name="i_destUrl">ダウンロード先</param>
        /// <param name="i_force">強制</param>
        internal void Download(CDtItem i_sourceItem, string i_destUrl, bool i_force) {
            // Validation runs before any file system access. The item must pass ValidateItem and
            // ValidateIwzTargeted, must lie inside the cabinet, and must not be inside the recycle
            // bin.
            CDtValidator.ValidateItem(i_sourceItem);
            CDtValidator.ValidateIwzTargeted(i_sourceItem);
            CDtValidator.ValidateOutOfCabinet(CabinetPath, i_sourceItem);
            CDtValidator.ValidateRecycleBinTargeted(CabinetPath, i_sourceItem);
            // Only FILE items may be downloaded, and folders and library items are rejected as
            // arguments. A FILE item whose local path is actually a directory is rejected just
            // below as unauthorized.
            if (i_sourceItem.FileType != DtItemType.FILE) {
                throw CDtArgumentException.NewInstance("Method parameter is illegal. i_Item.FileType=" + i_sourceItem.FileType);
            }

            string l_srcUrl = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_sourceItem.Location);
            if (Directory.Exists(l_srcUrl)) {
                throw CDtUnauthorizedAccessException.NewInstance("Folder has specified as i_sourceItem.");
            }

            // The paths are compared without regard to case, so C:\A\x.txt and c:\a\X.TXT count as
            // the same file. With i_force set, no exception is thrown, and the transfer is still
            // attempted with the same source and destination.
            if (String.Equals(l_srcUrl, i_destUrl, StringComparison.OrdinalIgnoreCase)) {
                if (!i_force) {
                    throw CDtDuplicatedException.NewInstance("Download source path was equal to destination path. i_destUrl=" + i_destUrl + ", i_sourceItem.Location=" + i_sourceItem.Location);
                }
            }

            try {

                // The copy runs through CDtFileIoApi rather than File.Copy. i_force is passed
                // through unchanged, and the final false keeps the source in place after copying.
                CDtFileIoApi l_fileIoApi = new CDtFileIoApi(CabinetPath, false);
                l_fileIoApi.documentTransferTransaction(
                    l_srcUrl,
                    i_destUrl,
                    i_force,
                    CDtFileIoApi.DtTransferOperation.Copy,
                    CDtFileIoApi.DtHiddenItemOperation.Normal,
                    true,           // Normal Folder Only.
                    true,           // On File Only.
                    false,          // 隠蔽フォルダは照会しない
                    false           // cannot delete after copy.
                );
            } catch (UnauthorizedAccessException e) {
                // Only UnauthorizedAccessException is translated here. Other exceptions from the
                // transfer propagate unchanged.
                throw CDtUnauthorizedAccessException.NewInstance("It failed in the filesystem operation due to the problem of the access authority. i_sourceItem.Location=" + i_sourceItem.Location + ", i_destUrl=" + i_destUrl, e);
            }
        }

        //====================================
        //
        //       フォルダ配下の取得
        //


        /// <summary>
        /// 指定フォルダ配下の条件に合致するアイテムリストを返す
        /// </summary>
        /// <param name="i_folder">フォルダアイテム</param>
        /// <param name="i_requestingProperties">要求属性リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求</param>
        /// <param name="i_maxCount">アイテム数</param>
        /// <param name="io_pagingKey">ページキー</param>
        /// <returns></returns>
        /// <remarks>Selnevel.elroVo.DMS.IIDMS.FileManger.FolderMemberItemリストを提供する。
        /// サムネイル／全文検索／属性拡張に対応する場合、要求属性リストや \n
        /// サムネイル要求を適切に処理する必要がある。
        /// </remarks>
        internal IList<CDtItem> GetItemList(CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey) {
            // The same cabinet and recycle-bin checks as Download apply. ValidateIwzTargeted is
            // not applied to folders.
            CDtValidator.ValidateItem(i_folder);
            CDtValidator.ValidateOutOfCabinet(CabinetPath, i_folder);
            CDtValidator.ValidateRecycleBinTargeted(CabinetPath, i_folder);
            if (i_folder != null
                && i_folder.FileType != DtItemType.FOLDER
                && i_folder.FileType != DtItemType.LIBRARY) {
                throw CDtArgumentException.NewInstance("Parameter 'Folder' is not FolderItem.");
            }
            // The folder must currently exist on disk as a directory. A location that is missing
            // or is now a file gives not-found rather than an argument error.
            if (getActualItemType(CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_folder.Location)) != DtItemType.FOLDER) {
                throw CDtItemNotFoundException.NewInstance("Couldn't find i_item. i_item.Location=" + i_folder.Location + ", i_item.FileType=" + i_folder.FileType.ToString());

            }
            // A negative count is an error. A count of zero returns an empty list without listing
            // the folder and leaves io_pagingKey as it was.
            if (i_maxCount < 0) {
                throw CDtArgumentException.NewInstance("Parameter 'MaxCount' is under zero.");
            }
            if (i_maxCount == 0) {
                return new List<CDtItem>();
            }

            IList<CDtItem> l_itemList = this.getItemListCore(
                i_folder,
                i_requestingProperties,
                i_thumbnailsRequest,
                i_maxCount,
                ref io_pagingKey);

            // 要求された属性のみを設定しているかチェック
            if (null != i_requestingProperties && 0 != i_requestingProperties.Count) {
                // 要求された属性のみセットされているように矯正
                foreach (CDtItem l_item in l_itemList) {
                    // CorrectExtendProperties trims each item to the requested properties. When no
                    // specific properties were requested, the items keep everything the core
                    // filled in.
                    CDtConvertUtilities.CorrectExtendProperties(l_item, i_requestingProperties);
                }
            }

            // 返却リスト補正
            return l_itemList;

        }

        /// <summary>
        /// フォルダ配下アイテム取得
        /// </summary>
        /// <param name="i_folder"></param>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_thumbnailsRequest"></param>
        /// <param name="i_maxCount"></param>
        /// <param name="io_pagingKey"></param>
        /// <returns></returns>
        private IList<CDtItem> getItemListCore(CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey) {


            // 対象フォルダ配下のアイテムリストを照会する
            CDtDirectoryInfo l_target = new CDtDirectoryInfo(CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_folder.Location));
            // The wrapper lists subfolders and files separately. Folders are added to the list
            // first, so kept folders always come before kept files, each group in the order the
            // wrapper returned it.
            CDtDotNetIoApiWrapper l_dotNetApiWrapper = new CDtDotNetIoApiWrapper(CabinetPath, false);
            CDtDirectoryInfo[] l_childFolders = l_dotNetApiWrapper.DirectoryInfoGetDirectoriesWrap(l_target);
            CDtFileInfo[] l_childFiles = l_dotNetApiWrapper.DirectoryInfoGetFilesWrap(l_target);

            // 一覧を返却用リストに格納し、条件フィルタを掛ける
            List<CDtAbstractItemData> l_fsList = new List<CDtAbstractItemData>();
            foreach (CDtDirectoryInfo l_dir in l_childFolders) {
                // EnableDirectory and EnableFile filter entries before paging. Paging keys
                // therefore count only entries that passed these filters.
                if (CDtValidator.EnableDirectory(l_dir)) {
                    l_fsList.Add(new CDtDirectoryInfoData(l_dir));
                }
            }
            foreach (CDtFileInfo l_file in l_childFiles) {
                if (CDtValidator.EnableFile(l_file)) {
                    l_fsList.Add(new CDtFileInfoData(l_file));
                }
            }
            //
            // 不可視アイテムを含んだ隠蔽フォルダのページキーが指定された場合は取得件数が i_maxCount より少ないことがあり
            // また、 io_pagingKey == null がりたーん値となってしまうのでページキーを逆算し末尾までをスキップさせ対応
            //

            List<CDtItem> l_retList = new List<CDtItem>();

            // ファイルを一つずつ処理する

            int l_pagingKey = parsePagingKey(io_pagingKey);

            // The paging key is the number of filtered entries to skip. For example, with 10
            // entries and key 4, the loop below starts at the fifth entry.
            l_fsList = new List<CDtAbstractItemData>(l_fsList.Skip(l_pagingKey));
            int l_LastIndex = -1;

            // This is decided once for the whole page. When neither an extension property nor a
            // thumbnail is requested, no DBCommunicator is opened at all.
            bool l_isWantingAnyExtProp = CDtDbmUtility.HasExtensionPropety(i_requestingProperties) ||
                CDtDbmUtility.RequestAnyThumbnails(i_thumbnailsRequest);


            for (int i = 0; i < l_fsList.Count; i++) {

                // The loop stops once i_maxCount items have been collected. Entries that recorded
                // an exception are skipped without counting, so one page can scan more than
                // i_maxCount entries.
                if (i_maxCount <= l_retList.Count()) {
                    break;
                }

                // The item is built before the exception check, because the error log below needs
                // its Location.
                CDtItem l_cdtFSDItemEntity = l_fsList[i].GetItem(null, this.LibrarySettings.ItemPropertyDefinition, true);

                if (l_fsList[i].RaisedException != null) {
                    CDtCnvLogging.Instance.LogError("Any exception is occured.(" + l_cdtFSDItemEntity.Location + ")");
                    CDtCnvLogging.Instance.LogErrorException(l_fsList[i].RaisedException);
                    continue;
                }

                if (l_isWantingAnyExtProp) {
                    // A DBCommunicator is opened and disposed for each item that needs DB data,
                    // not once per page.
                    using (DBCommunicator dbmApi = new DBCommunicator(CabinetPath)) {
                        dbmApi.SetExtensionPropsAndThumbnails(
                            l_cdtFSDItemEntity,
                            i_requestingProperties,
                            i_thumbnailsRequest,
                            this.LibrarySettings.ItemPropertyDefinition);
                    }
                }
                l_retList.Add(l_cdtFSDItemEntity);
                // Records the index, within the skipped list, of the last item actually returned.
                // Error entries before it are not revisited by the next page.
                l_LastIndex = i;

            }

            // A next key is produced only when entries remain after the last returned one.
            // Example: 10 entries, key 4 and maximum 3 leave 6 entries, and items 0 to 2 are
            // returned. The last index 2 is less than 5, so the new key is 4+2+1 = 7. If the end
            // was reached or nothing was returned, the key becomes null.
            if (l_LastIndex >= 0 && l_LastIndex < l_fsList.Count - 1) {
                io_pagingKey = (l_pagingKey + l_LastIndex + 1).ToString(CultureInfo.InvariantCulture);
            } else {
                io_pagingKey = null;
            }

            // 結果リスト返却
            return l_retList;

        }

        /// <summary>
        /// ページングキーからスキップ件数を割り出し
        /// </summary>
        /// <param name="i_pagingKey"></param>
        /// <returns></returns>
        /// <remarks>
        /// 不可視アイテムを含んだ隠蔽フォルダのページキーが指定された場合は取得件数が i_maxCount より少ないことがあり
        /// また、 io_pagingKey == null がりたーん値となってしまうのでページキーを逆算するように変更 。
        /// </remarks>
        private static Int32 parsePagingKey(string i_pagingKey) {
            // A null key gives 0, because Convert.ToInt32 maps a null string to zero. Negative
            // numbers are clamped to 0, and non-numeric text such as abc is treated as 0, so a
            // malformed key restarts from the first entry.
            int pagingKey = 0;
            try {
                pagingKey = Convert.ToInt32(i_pagingKey, CultureInfo.InvariantCulture);
                if (pagingKey < 0) {
                    pagingKey = 0;
                }
            } catch (System.FormatException) {
                pagingKey = 0;
            }
            return pagingKey;
        }

        //====================================
        //
        //       アイテム情報取得
        //

        /// <summary>
        /// アイテムの属性プロパティリストを返す
        /// </summary>
        /// <param name="i_item"></param>
        /// <returns></returns>
        /// <remarks>Selnevel.elroVo.DMS.IIDMS.FileManger.FolderMemberProperty リストを提供する。
        /// サムネイル／全文検索／属性拡張に対応する場合、要求属性リストや \n
        /// サムネイル要求を適切に処理する必要がある
        /// </remarks>
        internal IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item) {
            // This goes through GetItem, so it has the same validation, not-found behaviour and
            // type resolution. The list holds the basic properties first, followed by the
            // extension properties.
            CDtItem item = this.GetItem(i_requestingProperties, i_thumbnailsRequest, i_item);

            // アイテムプロパティ
            List<CDtItemProperty> retProperties = new List<CDtItemProperty>(item.BasicProperties.Count + item.ExtendProperties.Count);
            retProperties.AddRange(item.BasicProperties);
            retProperties.AddRange(item.ExtendProperties);

            return retProperties;
        }

        /// <summary>
        /// アイテムを取得
        /// </summary>
        /// <param name="i_item"></param>
        /// <returns></returns>
        /// <remarks>Selnevel.elroVo.DMS.IIDMS.FileManger.FileItemの実装\n
        /// サムネイル対応する場合の要求サムネイルリストシーケンスに準拠し、 \n
        /// シーケンスで要求がない場合は照会を実行しないことを保証する必要がある\n
        /// </remarks>
        internal CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item) {
            CDtValidator.ValidateItem(i_item);
            CDtValidator.ValidateIwzTargeted(i_item);
            CDtValidator.ValidateOutOfCabinet(CabinetPath, i_item);
            CDtValidator.ValidateRecycleBinTargeted(CabinetPath, i_item);

            string l_itemPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_item.Location);
            // Existence is decided from the disk, not from the caller's FileType. A location that
            // is neither a file nor a directory is reported as not found whatever type was
            // requested.
            DtItemType l_actualItemType = getActualItemType(l_itemPath);
            if (l_actualItemType == DtItemType.UNKNOWN) {
                throw CDtItemNotFoundException.NewInstance("Couldn't find i_item. i_item.Location=" + i_item.Location + ", i_item.FileType=" + i_item.FileType.ToString());
            }

            // Only an UNKNOWN type is replaced from the disk, and a caller-supplied FILE, FOLDER
            // or LIBRARY type is kept. getActualItemType never reports LIBRARY, so an UNKNOWN item
            // resolves to FILE or FOLDER only.
            if (i_item.FileType == DtItemType.UNKNOWN) {
                switch (l_actualItemType) {
                    case DtItemType.FILE:
                        i_item = new CDtFileItem(i_item.Location);
                        break;

                    case DtItemType.FOLDER:
                        i_item = new CDtFolderItem(i_item.Location);
                        break;

                    case DtItemType.LIBRARY:
                        break;
                    default:
                        break;
                }
            }

            CDtItem retItem = null;

            // アイテムクラスを生成
            if (i_item.FileType == DtItemType.FILE) {
                // File and folder items always consult the DB manager here. The listing path, by
                // contrast, opens a DBCommunicator only when extension properties or thumbnails
                // are requested.
                retItem = new CDtFileInfoData(new CDtFileInfo(l_itemPath)).GetItem(null, this.LibrarySettings.ItemPropertyDefinition, false);

                // DBの情報を取得
                using (DBCommunicator dbmApi = new DBCommunicator(CabinetPath)) {
                    dbmApi.SetExtensionPropsAndThumbnails(
                        retItem, i_requestingProperties, i_thumbnailsRequest, this.LibrarySettings.ItemPropertyDefinition);
                }
            } else if (i_item.FileType == DtItemType.FOLDER) {
                retItem = new CDtDirectoryInfoData(new CDtDirectoryInfo(l_itemPath)).GetItem(null, this.LibrarySettings.ItemPropertyDefinition, false);

                // DBの情報を取得
                using (DBCommunicator dbmApi = new DBCommunicator(CabinetPath)) {
                    dbmApi.SetExtensionPropsAndThumbnails(
                        retItem, i_requestingProperties, i_thumbnailsRequest, this.LibrarySettings.ItemPropertyDefinition);
                }
            } else if (i_item.FileType == DtItemType.LIBRARY) {
                // Library items take no DB lookup. Their properties come from the cabinet
                // properties held in the settings.
                retItem = getLibraryItem(i_item.Location);
            } else {
                // Reached only when a caller-supplied type is none of FILE, FOLDER or LIBRARY. An
                // UNKNOWN type was either replaced above or caused the not-found exception.
                throw CDtArgumentException.NewInstance("unknown item type. Expected type is [file,folder],but " + i_item.FileType);
            }

            // 要求された属性のみを設定しているかチェック
            CDtConvertUtilities.CorrectExtendProperties(retItem, i_requestingProperties);
            // Logged at level 2 after the property correction, so the log shows the item as it is
            // returned.
            CDtCnvLogging.Instance.LogComment(2u, "GetItem Result Name=[{0}]Modified=[{1}]LastModified=[{2}]", retItem.FileLeafName, retItem.Modified, retItem.LastModified);
            return retItem;
        }

        /// <summary>
        /// File.Exists is checked first. The result is FILE when a file exists there, FOLDER when
        /// only a directory does, and UNKNOWN otherwise, including a null path, since both Exists
        /// methods return false for null.
        /// </summary>
        private static DtItemType getActualItemType(string i_localPath) {
            var l_RetVal = DtItemType.UNKNOWN;
            if (File.Exists(i_localPath)) {
                l_RetVal = DtItemType.FILE;
            } else if (Directory.Exists(i_localPath)) {
                l_RetVal = DtItemType.FOLDER;
            }
            return l_RetVal;
        }

        /// <summary>
        /// DMSライブラリ特有情報(別名情報やアクセス制限情報)の設定
        /// </summary>
        /// <param name="i_location"></param>
        private CDtItem getLibraryItem(string i_location) {
            // Each cabinet property is sorted into BasicProperties or ExtendProperties by its
            // ItemProprtyTypeELROVO, and properties of any other type are dropped. A null list
            // gives a library item to which nothing is added.
            CDtLibraryItem l_RetVal = new CDtLibraryItem(i_location);
            var l_OwnPropList = this.LibrarySettings.CabinetProperties;
            if ( l_OwnPropList != null ) {
                foreach ( CDtItemProperty prop in l_OwnPropList ) {
                    if ( prop.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY ) {
                        l_RetVal.BasicProperties.Add(prop);
                    } else if ( prop.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY ) {
                        l_RetVal.ExtendProperties.Add(prop);
                    }
                }
            }
            return l_RetVal;
        }


        /// <summary>
        /// アイテムをローカルマシンから直接参照させるためのパス
        /// </summary>
        /// <returns>アイテムの直接参照するパス</returns>
        internal static string GetDirectReferencePath(CDtItem i_item) {

            //絶対Locationがある場合はそちらの方を採用する
            string l_string = i_item.EncodedAbsLocation;
            // A non-empty EncodedAbsLocation is returned as it is, without the URI check below.
            if (!string.IsNullOrEmpty(l_string)) {
                return l_string;
            }


            Uri l_uri = null;


            // Location must parse as an absolute URI, otherwise not-found is thrown. The parsed
            // Uri serves only as this check, and the conversion below works on the original
            // string.
            if (!Uri.TryCreate(i_item.Location, UriKind.Absolute, out l_uri)) {//キャビネットパスから、ローカル(ネットワーク)パスに変換する。
                throw CDtDMSNotFoundException.NewInstance("illegal argument location path:=" + i_item.Location);
            }

            return CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_item.Location);

        }

        /// <summary>
        /// アイテム名の制限情報を提供
        /// </summary>
        public string GetNameRestrict() {
            // This string also feeds the recycle bin's location limit through CDtRestrictData when
            // the bin is first built.
            return LibrarySettings.NameRestrict;
        }




        //===============================================
        //
        //     削除処理
        //

        /// <summary>
        /// 削除可否をチェックする
        /// </summary>
        /// <param name="i_item">対象アイテムを指定する</param>
        /// <returns><see langword="TRUE"/> 削除可能な場合<br/>
        /// 削除可否を確認できなかった場合は例外を送出
        /// </returns>
        internal bool CanRemove(CDtItem i_item) {

            // Non-folders always pass. Folders are checked only for the path length and visibility
            // of their contents.
            if (i_item.FileType != DtItemType.FOLDER) {
                // フォルダ以外は処理不要
                return true;
            }

            // フォルダの場合は、パス長範囲を調査する
            CDtDirectoryInfo l_dir = new CDtDirectoryInfo(GetDirectReferencePath(i_item));
            // A folder that no longer exists counts as removable, so removing a missing folder is
            // not refused here.
            if (!l_dir.Exists) {
                // NotFoundの場合は削除対象無し。
                return true;
            }

            // パス長調査
            int l_maxLength = this.LibrarySettings.LocationMaxLength;
            // Only CDtNotVisibleItemFoundException is logged before being rethrown.
            // CDtPathTooLongException passes through unlogged. Locks are not checked, so a true
            // result does not promise that the removal will succeed.
            try {
                checkAllSubItemCanRemove(l_dir, l_maxLength);
            } catch (CDtNotVisibleItemFoundException e) {
                CDtCnvLogging.Instance.LogErrorException(e);
                throw;
            }

            // 【ロック調査はここでは行わない】
            return true;
        }

        /// <summary>
        /// アイテムの削除可否をサブアイテムも含めて判定する
        /// </summary>
        /// <param name="info"></param>
        private void checkAllSubItemCanRemove(CDtDirectoryInfo info, int i_maxPathLength) {
            try {
                // At each level, both files and folders are checked for length before any
                // visibility check or recursion. A too-long child path is therefore reported even
                // when an invisible item sits beside it.
                CDtDotNetIoApiWrapper dotNetApiWrapper = new CDtDotNetIoApiWrapper(CabinetPath, false);
                CDtFileInfo[] files = dotNetApiWrapper.DirectoryInfoGetFilesWrap(info);
                // Compares the character length of each full path with the limit. With a limit of
                // 260, a 261-character full name throws, while exactly 260 passes.
                if (files.Any(x => x.FullName.Length > i_maxPathLength)) {
                    throw CDtPathTooLongException.NewInstance("The file for the path length to exceed " + i_maxPathLength + " characters was discovered.");
                }

                CDtDirectoryInfo[] dirs = dotNetApiWrapper.DirectoryInfoGetDirectoriesWrap(info);
                if (dirs.Any(x => x.FullName.Length > i_maxPathLength)) {
                    throw CDtPathTooLongException.NewInstance("The folder for the path length to exceed " + i_maxPathLength + " characters was discovered.");
                }

                foreach (CDtFileInfo x in files) {
                    CDtValidator.CheckInvisibleAttributes(x);
                }

                // The walk is depth-first: each subfolder is checked for visibility and then fully
                // descended before its next sibling is examined.
                foreach (CDtDirectoryInfo x in dirs) {
                    CDtValidator.CheckInvisibleAttributes(x);

                    // ディレクトリ下にディレクトリが存在する場合は再帰的に下位のディレクトリを調査する
                    checkAllSubItemCanRemove(x, i_maxPathLength);
                }
            } catch (PathTooLongException e) {
                // A framework PathTooLongException raised while listing is wrapped as
                // CDtPathTooLongException. The library's own CDtPathTooLongException is rethrown
                // unchanged.
                throw CDtPathTooLongException.NewInstance("'CheckAllSubItemPathLength' method catched 'System.IO.Path.PathTooLongException'.", e);
            } catch (CDtPathTooLongException) {
                throw;
            }
        }





        /// <summary>
        /// 隠蔽フォルダ用メソッド郡
        /// </summary>
        private CDtRecycleBin m_recyclebin;
        private CDtRecycleBin RecycleBin {
            get {
                // Built on first use and then reused. The cabinet path, the IsABox flag and the
                // location limit are captured at that moment, and changing CabinetPath afterwards
                // does not rebuild the bin.
                if ( this.m_recyclebin == null ) {
                    CDtRestrictData l_data = new CDtRestrictData(this.GetNameRestrict());
                    int l_pathRestrict = l_data.LocationMaxLength;
                    bool l_flgIsABox = this.LibrarySettings.IsABox;
                    this.m_recyclebin = new CDtRecycleBin(this.CabinetPath, l_flgIsABox, l_pathRestrict);
                }
                return this.m_recyclebin;
            }
        }
        /// <summary>
        /// 削除ボックスへの移動
        /// </summary>
        /// <param name="i_item"></param>
        /// <param name="i_force"></param>
        /// <param name="i_operationKind"></param>
        internal void Delete(CDtItem i_item, bool i_force, DtRecycleBinOperation i_operationKind) {
            try {
                // Hands the item to the recycle bin's BinOff. An IOException caused by a full disk
                // becomes CDtDiskFullException, and any other IOException is rethrown as it was.
                this.RecycleBin.BinOff(i_item, i_force, i_operationKind);
            } catch ( IOException ex ) {
                if ( Local.CDtDMSCommonMethod.IsDiskFullCause(ex) ) {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                throw;
            }
        }

        /// <summary>
        /// 隠蔽フォルダ配下のアイテムリストを提供
        /// </summary>
        /// <param name="i_maxCount"></param>
        /// <param name="io_pagingKey"></param>
        /// <returns></returns>
        internal IList<CDtRecycleBinItem> GetRecycleBinItemList(int i_maxCount, ref string io_pagingKey) {
            // io_pagingKey is passed straight to the recycle bin, which reads and updates it.
            return this.RecycleBin.GetRecycleBinItems(i_maxCount, ref io_pagingKey);
        }

        /// <summary>
        /// 削除ボックスのアイテムを削除
        /// </summary>
        /// <param name="i_deleteItems"></param>
        internal void DeleteRecycleBinItems(IList<CDtRecycleBinItem> i_deleteItems) {
            // Clears only the listed items, unlike DeleteRecycleBinItemsAll, which calls the
            // parameterless Clear.
            this.RecycleBin.Clear(i_deleteItems);
        }


        /// <summary>
        /// 削除ボックス内の全てのアイテムを削除
        /// </summary>
        internal void DeleteRecycleBinItemsAll() {
            this.RecycleBin.Clear();
        }


        /// <summary>
        /// 隠蔽フォルダへの復元
        /// </summary>
        /// <param name="i_restoreItems"></param>
        internal void RestoreRecycleBinItems(IList<CDtRecycleBinItem> i_restoreItems) {
            try {
                // The true flag is passed on unchanged. Disk-full IOExceptions are converted in
                // the same way as in Delete.
                this.RecycleBin.Restore(i_restoreItems, true);
            } catch ( IOException ex ) {
                if ( Local.CDtDMSCommonMethod.IsDiskFullCause(ex) ) {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                throw;
            }

        }


        /// <summary>
        /// 隠蔽フォルダへの復元
        /// </summary>
        /// <param name="i_restoreItems"></param>
        /// <param name="i_progress"></param>
        /// <param name="i_cancellationToken"></param>
        internal void RestoreRecycleBinItems(
            IList<CDtRecycleBinItem> i_restoreItems,
            IProgress<string> i_progress,
            CancellationToken i_cancellationToken) {

            try {
                // Same as the other overload, but the progress sink and cancellation token are
                // passed on to Restore. Here the disk-full test is
                // SMB.CDtDMSCommonMethod.IsDiskFullCause.
                this.RecycleBin.Restore(i_restoreItems, true, i_progress, i_cancellationToken);
            } catch ( IOException ex ) {
                if ( SMB.CDtDMSCommonMethod.IsDiskFullCause(ex) ) {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                throw;
            }
        }

        /// <summary>
        /// 属性検索メソッド実体
        /// </summary>
        /// <returns>ヒットしたアイテムリスト</returns>
        /// <remarks>
        /// DBMに問い合わせ、フォルダ配下を検索する。\n
        /// フォルダ配下アイテム検索に近いアクションで相違点は検索条件が入った形。\n
        /// </remarks>
        public IList<CDtItem> AttributeSearch(
            CDtSearchCondition i_searchCondition,
            CDtItem i_folder,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            int i_maxCount,
            ref string io_pagingKey,
            ref bool io_cancel) {
            // 引数チェック
            CDtValidator.ValidateItem(i_folder);
            CDtValidator.ValidateOutOfCabinet(CabinetPath, i_folder);
            CDtValidator.ValidateRecycleBinTargeted(CabinetPath, i_folder);

            IList<CDtItem> l_hitItemList = null;

            // ①【④の検索をDBMを問い合わせる】
            using ( DBCommunicator dbmApi = new DBCommunicator(this.CabinetPath) ) {
                // The DB manager performs the whole search, including paging and cancellation
                // through the ref arguments. This method adds only validation and property
                // trimming.
                l_hitItemList = dbmApi.AttributeSearch(
                    i_searchCondition,
                    i_folder,
                    i_requestingProperties,
                    i_thumbnailsRequest,
                    i_maxCount,
                    ref io_pagingKey,
                    ref io_cancel,
                    this.LibrarySettings.ItemPropertyDefinition);
            }

            // 要求された属性のみを設定しているかチェック
            if ( null != i_requestingProperties && 0 != i_requestingProperties.Count ) {
                // 要求された属性のみセットされているように矯正
                foreach ( CDtItem l_item in l_hitItemList ) {
                    CDtConvertUtilities.CorrectExtendProperties(l_item, i_requestingProperties);
                }
            }

            // ②返却リスト補正
            return l_hitItemList;
        }


        /// <summary>
        /// SimpleSearchメソッドのDMSに提供する実装を行います。
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_folder">検索開始フォルダ</param>
        /// <param name="i_requestingProperties">要求属性リスト</param>
        /// <param name="i_thumbnailsRequest">サムネイル要求</param>
        /// <param name="i_maxCount">アイテムの最大取得件数</param>
        /// <param name="io_pagingKey">ページキー</param>
        /// <returns>ヒットしたアイテムリスト</returns>
        /// <remarks>
        /// 検索条件の項目ごとに属性検索(DBM)を行い、全文検索が可能なフォルダでは
        /// WDSの全文検索結果をマージする。\n
        /// 項目ごとの検索結果は、全項目に共通するアイテムのみを返却する。\n
        /// </remarks>
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition,
                                           CDtItem i_folder,
                                           IList<CDtItemProperty> i_requestingProperties,
                                           CDtThumbnailsRequest i_thumbnailsRequest,
                                           int i_maxCount,
                                           ref string io_pagingKey) {
            // 引数チェック
            CDtValidator.ValidateItem(i_folder);
            CDtValidator.ValidateOutOfCabinet(CabinetPath, i_folder);
            CDtValidator.ValidateRecycleBinTargeted(CabinetPath, i_folder);

            // ①属性検索
            IList<IList<CDtItem>> l_allHitItems = new List<IList<CDtItem>>();
            // Each search value becomes its own condition. For example, a name value and a
            // full-text value run as two separate searches whose results are intersected later. A
            // condition with no values yields no searches and an empty result.
            IList<CDtSearchCondition> l_divedContiditions = divideSearchCondition(i_searchCondition);
            foreach ( CDtSearchCondition l_searchCondition in l_divedContiditions ) {

                IList<CDtItem> l_hitItems = null;

                // ②－１属性検索を行う
                using ( DBCommunicator dbmApi = new DBCommunicator(this.CabinetPath) ) {
                    // A fresh DBCommunicator is used for each divided condition. Unlike
                    // AttributeSearch, this call takes no paging key, so paging is applied
                    // afterwards over the combined list.
                    l_hitItems = dbmApi.SimpleSearch(
                       l_searchCondition,
                       i_folder,
                       i_requestingProperties,
                       i_thumbnailsRequest,
                       this.LibrarySettings.ItemPropertyDefinition);
                }

                // ③WDS検索 DMSライブラリ独自仕様 全文検索可能フォルダ
                IList<CDtItem> l_mergedHitItems = null;
                // Full-text hits are merged only when the settings allow Windows Search and the
                // start folder is an indexing target. Otherwise the DB hits stand alone.
                if ( this.LibrarySettings.CanWDSSearch && CDtConvertUtilities.IsIndexingTargetFolder(i_folder.Location) ) {
                    // ②－２原因文章検索をWDSに問い合わせする
                    IList<string> l_fullTextSearchResult = this.searchFullTextWord(l_searchCondition, i_folder);

                    // ⑤検索結果をマージする
                    l_mergedHitItems = mergeSearchResult(l_hitItems, l_fullTextSearchResult, i_requestingProperties, i_thumbnailsRequest);
                } else {
                    l_mergedHitItems = l_hitItems;
                }
                // One hit list is kept per divided condition, in condition order, for the
                // intersection in getHitItems.
                l_allHitItems.Add(l_mergedHitItems);
            }


            // Paging is done in memory after the intersection, so every page request repeats all
            // of the searches.
            IList<CDtItem> l_retList = CDtConvertUtilities.PagingListItems(getHitItems(l_allHitItems), ref io_pagingKey, i_maxCount);

            // 要求された属性のみを設定しているかチェック
            if ( null != i_requestingProperties && 0 != i_requestingProperties.Count ) {
                // 要求された属性のみセットされているように矯正
                foreach ( CDtItem l_item in l_retList ) {
                    CDtConvertUtilities.CorrectExtendProperties(l_item, i_requestingProperties);
                }
            }


            // ⑥返却リスト補正
            return l_retList;
        }


        /// <summary>
        /// 検索条件を項目ごとに分割する
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <returns>分割した検索条件リスト</returns>
        private static IList<CDtSearchCondition> divideSearchCondition(CDtSearchCondition i_searchCondition) {
            IList<CDtSearchCondition> l_divedSearchCondition = new List<CDtSearchCondition>();
            foreach ( CDtSearchData l_searchData in i_searchCondition.SearchValueList.OfTypeSearchData() ) {
                CDtSearchCondition l_searchCondition = new CDtSearchCondition();
                // Each new condition keeps the item property of the original value but always uses
                // the StartWith operator.
                l_searchCondition.Add(l_searchData.ItemProperty, DtSearchOperator.StartWith);
                l_divedSearchCondition.Add(l_searchCondition);
            }
            return l_divedSearchCondition;
        }


        /// <summary>
        /// 本文全文検索
        /// </summary>
        /// <param name="i_searchCondition"></param>
        /// <param name="i_folder"></param>
        /// <returns></returns>
        private IList<string> searchFullTextWord(CDtSearchCondition i_searchCondition, CDtItem i_folder) {

            // （１２）①【②の全文検索条件をWDSに現在、クトークンデータベースが更新中の可能性を問い合わせする】
            using ( OleDbConnection connection = new OleDbConnection(@"Provider=Search.CollatorDSO;Extended Properties='Application=Windows';") ) {

                // （１２）②【WDSに全文検索条件を問い合わせする事を可能とする】
                connection.Open();

                // （１１）①【検索開始フォルダをWDSの全文検索形式に加工する】
                string l_argument = CDtFileSystemUtility.GetAbsoluteFilePath(i_folder.Location);
                // The scope is file: plus the absolute path with single quotes doubled, so it can
                // sit inside SCOPE='...' in the template.
                string l_scope = "file:" + injection(l_argument);

                // （１１）②【検索条件をWDSの全文検索形式に加工する】
                string l_wds_condition = createWdsCondition(i_searchCondition);

                // （１３）①【クトークンデータベースを条件に検索を行い３へ】
                string l_fulltextSql = string.Format(CultureInfo.InvariantCulture, FULLTEXT_SQL_TEMPLATE, l_scope, l_wds_condition);

                // A DataSet with invariant locale keeps the table's string handling independent of
                // the machine culture.
                using ( DataSet dataSet = new DataSet() { Locale = System.Globalization.CultureInfo.InvariantCulture } )
                using ( OleDbDataAdapter oda = new OleDbDataAdapter(l_fulltextSql, connection) ) {


                    try {

                        // SQLの応答を元にSQLの応答が定義されるアダプタに対し、”.Fill()”を行う
                        CDtCnvLogging.Instance.LogComment(2u, "Execute Wds[FullTextSql]=\"" + l_fulltextSql + "\"");
                        // Any failure while filling is logged and answered with an empty list,
                        // including the case the log message names, a stopped Windows Search
                        // service. The merge then returns the DB hits alone.
                        oda.Fill(dataSet, FULLTEXT_TABLE_NAME);
                    } catch ( System.Exception e ) {
                        CDtCnvLogging.Instance.LogComment(2u, "WSearch Service is stopped.");
                        CDtCnvLogging.Instance.LogErrorException(e);

                        //1度でも確認されたWDSが停止中であると判明したら、動き的にはあきらめる
                        return new List<string>();

                    }

                    DataTable l_dataTable = dataSet.Tables[FULLTEXT_TABLE_NAME];

                    // Select() with no filter returns every row of the filled table.
                    System.Data.DataRow[] l_rows = l_dataTable.Select();

                    IList<string> l_resultList = new List<string>();

                    foreach ( System.Data.DataRow l_row in l_rows ) {

                        string l_itemUrlStr = l_row["System.ItemUrl"] as string;
                        // Rows with a null or empty ItemUrl are skipped.
                        if ( !string.IsNullOrEmpty(l_itemUrlStr) ) {
                            // Drops the first five characters, the file: prefix of System.ItemUrl.
                            // It then trims slashes and maps the local path back to a cabinet id,
                            // so the result can be matched against DB locations.
                            string filePath = l_itemUrlStr.Substring(5);/* file:*/
                            filePath = CDtConvertUtilities.TrimSlash(filePath);
                            filePath = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(filePath);
                            l_resultList.Add(filePath);
                        }

                    }
                    return l_resultList;
                }
            }
        }


        /// <summary>
        /// 検索条件文を加工し、SQLインジェクション対策を行う
        /// </summary>
        /// <param name="i_value"></param>
        /// <returns></returns>
        private static string injection(string i_value) {
            // Doubles every single quote, so O'Neil becomes O''Neil inside a quoted SQL literal.
            // The IgnoreCase option makes no difference for a quote character.
            Regex regex = new Regex("'",
                                       RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            return regex.Replace(i_value, "''");

        }

        /// <summary>
        /// 文章検索条件文
        /// </summary>
        /// <param name="i_searchCondition"></param>
        /// <returns></returns>
        private string createWdsCondition(CDtSearchCondition i_searchCondition) {
            StringBuilder l_condition = new StringBuilder();
            // PadLeft(1) on an empty string gives a single space, which is placed around each AND.
            string l_reportTo = string.Empty.PadLeft(1);
            int l_count = 0;
            l_condition.Append("(");
            foreach ( CDtSearchData l_searchData in i_searchCondition.SearchValueList.OfTypeSearchData() ) {
                if ( l_count > 0 ) {
                    l_condition.Append(l_reportTo).Append("AND").Append(l_reportTo);
                }
                CDtItemProperty l_itemProperty = l_searchData.ItemProperty;
                // Only the FileInLineText property adds a Contains term to the WDS condition. When
                // called from SimpleSearch each condition holds one value, so the result holds at
                // most one Contains term.
                if ( l_itemProperty.Item == "Selnevel.elroVo.FileInLineText" ) {
                    // The value is first bracket-escaped and then has its quotes doubled. For
                    // example, a_b gives (Contains('"a[_]b*"')).
                    string l_value = injection(getEncordedSqlChar(l_itemProperty.Value.ToString()));
                    l_condition.Append(string.Format(CultureInfo.InvariantCulture, FULLTEXT_CONDITION_FORMAT, l_value));
                    l_count++;
                }
            }
            l_condition.Append(")");
            return l_condition.ToString();
        }

        /// <summary>
        /// Characters that are escaped before the value goes into the full-text query. Each
        /// occurrence is wrapped in square brackets.
        /// </summary>
        private static readonly string[] WDS_SQL_ENCORDS = new string[] { "[", "]", "%", "_" };
        /// <summary>
        /// WDS検索文をエンコードする
        /// </summary>
        /// <param name="i_value"></param>
        /// <returns></returns>
        private static string getEncordedSqlChar(string i_value) {
            int l_startIndex = 0;

            while ( true ) {
                // Each pass finds the earliest special character at or after l_startIndex, so
                // occurrences are handled left to right.
                int l_minimum = int.MaxValue;
                for ( int i = 0 ; i < WDS_SQL_ENCORDS.Length ; i++ ) {
                    int l_result = i_value.IndexOf(WDS_SQL_ENCORDS[i], l_startIndex, StringComparison.OrdinalIgnoreCase);
                    if ( l_result != -1 && l_result <= l_minimum ) {
                        l_minimum = l_result;
                    }
                }

                if ( l_minimum == int.MaxValue ) {
                    break;
                }

                // Wraps the found character and moves past the inserted closing bracket, so added
                // brackets are never escaped again. Example: a_b% becomes a[_]b% with the start
                // set to 4, then a[_]b[%]. A lone [ becomes [[].
                i_value = i_value.Insert(l_minimum, "[");
                i_value = i_value.Insert(l_minimum + 2, "]");
                l_startIndex = l_minimum + 3;
            }

            return i_value;
        }

        // WDSからReturnしてくる不正データ考慮
        /// <summary>
        /// 部分一致検索結果とDBにない実在アイテムを抽出し、マージする
        /// </summary>
        /// <param name="i_dbmResult"></param>
        /// <param name="i_wdsResult"></param>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_thumbnailsRequest"></param>
        /// <returns></returns>
        private IList<CDtItem> mergeSearchResult(IList<CDtItem> i_dbmResult, IList<string> i_wdsResult, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest) {
            Dictionary<string, CDtItem> l_hitItems = new Dictionary<string, CDtItem>();
            foreach ( CDtItem l_item in i_dbmResult ) {
                // Keys are slash-trimmed and upper-cased, so locations that differ only in case or
                // in a trailing slash count as the same item.
                string l_itemLocation = CDtConvertUtilities.TrimSlash(l_item.Location).ToUpperInvariant();
                l_hitItems.Add(l_itemLocation, l_item);

            }
            foreach ( string l_itemLocationStr in i_wdsResult ) {
                //（1）物理大小文字の対応
                //（2）DB未登録の全文検索結果対応
                string l_itemLocation = CDtConvertUtilities.TrimSlash(l_itemLocationStr).ToUpperInvariant();
                // A full-text hit is added only when the DB result lacks it and EnableFile accepts
                // the file. The full item is then read through GetItem, which queries the DB again
                // and throws not-found if the file no longer exists.
                if ( !l_hitItems.ContainsKey(l_itemLocation) &&
                    CDtValidator.EnableFile(new CDtFileInfo(CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(l_itemLocationStr))) ) {
                    CDtFileItem l_wdsHitItem = new CDtFileItem(l_itemLocationStr);
                    CDtItem l_adHitItem = this.GetItem(i_requestingProperties, i_thumbnailsRequest, l_wdsHitItem);
                    l_hitItems.Add(l_itemLocation, l_adHitItem);
                }
            }

            // Returns a new list built from the dictionary values: the DB hits plus any full-text
            // hits added above.
            return l_hitItems.Values.ToList<CDtItem>();
        }


        /// <summary>
        /// 検索結果アイテム群から最終戻し予定リストを作る
        /// </summary>
        /// <param name="i_allHitItems"></param>
        /// <returns></returns>
        private static IList<CDtItem> getHitItems(IList<IList<CDtItem>> i_allHitItems) {
            // An empty input list of lists returns an empty result.
            Dictionary<string, CDtItem> l_lastList = null;
            Dictionary<string, CDtItem> l_hitItems = new Dictionary<string, CDtItem>();
            int l_count = 0;
            foreach ( IList<CDtItem> l_currentList in i_allHitItems ) {
                // Each round keeps only the items whose normalised location was in the previous
                // round's result, which gives the intersection of all lists. Example: {A,B,C},
                // {B,C} and {C,D} give {A,B,C}, then {B,C}, then {C}. Each item object kept comes
                // from the latest list.
                l_lastList = new Dictionary<string, CDtItem>(l_hitItems);
                l_hitItems = new Dictionary<string, CDtItem>();
                foreach ( CDtItem l_item in l_currentList ) {
                    string l_itemLocation = CDtConvertUtilities.TrimSlash(l_item.Location).ToUpperInvariant();
                    //2回目以降の検索は、共通アイテムのみファイルリストへ返却する
                    if ( l_count > 0 ) {
                        if ( l_lastList.ContainsKey(l_itemLocation) ) {
                            l_hitItems.Add(l_itemLocation, l_item);
                        }
                    } else {
                        l_hitItems.Add(l_itemLocation, l_item);
                    }
                }
                l_count++;
            }
            return l_hitItems.Values.ToList();
        }

        /// <summary>
        /// サーバ情報の取得を行う
        /// </summary>
        /// <returns></returns>
        public string GetSearchCapability() {
            // Returns the serialized search capability string from the settings as it is.
            return this.LibrarySettings.SerializedSearchCapability;
        }

    } // ～ End of Class
}
