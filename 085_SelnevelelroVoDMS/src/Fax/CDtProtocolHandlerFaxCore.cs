using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.DAO.Fax.ProtocolHandler;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// Implementation of Core for ProtocolHandlerFax
    /// </summary>
    internal class CDtProtocolHandlerFaxCore
    {
        private const int LOG_LEVEL_IIDMS_LOCALCABINET = 4;
        private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

        private CDtLibrarySettings m_libSetting;
        private CDtCustomDBManager m_dsm;

        /// <summary> item list client instance </summary>
        protected CDtItemListClient m_ItemListClient;

        // Interface implementation of search service.
        private IDtSearchAPI m_searchApi;

        /// <summary>プラグインのパス</summary>
        private const string PLUGIN_PATH = @"Plugin\Fax";
        private bool m_cabinetAuthorized;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtProtocolHandlerFaxCore()
        {
            this.m_libSetting = new CDtLibrarySettings();
        }

        /// <summary>
        /// LibrarySetting
        /// </summary>
        protected internal CDtLibrarySettings LibrarySetting
        {
            get { return m_libSetting; }
        }

        /// <summary>
        /// ItemListClient
        /// </summary>
        protected CDtItemListClient ItemListClient
        {
            get
            {
                if (this.m_ItemListClient == null)
                {
                    // Created on first use and bound to m_libSetting, which is assigned only in
                    // the constructor.
                    this.m_ItemListClient = new CDtItemListClient(this.m_libSetting);
                }
                return this.m_ItemListClient;
            }
        }

        /// <summary>
        /// SearchAPI
        /// </summary>
        protected IDtSearchAPI SearchAPI
        {
            get
            {
                if (this.m_searchApi == null)
                {
                    this.m_searchApi = createSearchAPI();
                }
                // The environment is reassigned on every access, including on an instance returned
                // by an overriding createSearchAPI.
                this.m_searchApi.CabinetEnvironment = this.m_libSetting;
                return this.m_searchApi;
            }
        }

        /// <summary>
        /// serach API creation method
        /// </summary>
        protected virtual IDtSearchAPI createSearchAPI()
        {
            // DataStoreManager and CabinetDirectPath are fixed when the search API is first
            // created. m_dsm stays null until CabinetPath has been set. A later change of
            // CabinetPath does not update CabinetDirectPath.
            return new CDtSearchAPIDB(this.m_libSetting)
            {
                DataStoreManager = this.m_dsm,
                CabinetDirectPath = GetDirectReferencePath(CDtItemFaxFactory.CreateItemFax(new CDtItem(CabinetPath)))
            };
        }

        /// <summary>
        /// 置き場のパスを取得/格納(Base: LibraryPath)
        /// </summary>
        internal string CabinetPath
        {
            get { return m_libSetting.CabinetPath; }
            set
            {
                m_libSetting.CabinetPath = value;

                // Handling based on that object of the important main change that the storehouse does not exist in ConnectToCabinet.
                if (m_dsm == null)
                {
                    // The manager is created on the first assignment only; later path changes keep
                    // the same instance.
                    m_dsm = new CDtCustomDBManager();
                }
            }
        }

        /// <summary>
        /// アイテムの置き場格納を行う
        /// </summary>
        /// <param name="i_item">格納するアイテム</param>
        /// <param name="i_versionUpType">バージョンアップ種別</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>置き場格納したアイテム</returns>
        internal virtual CDtItem CheckIn(CDtItem i_item, DtVersionType i_versionUpType, string i_checkinComment)
        {
            // Check-in and the other version operations always throw here; they are virtual, so a
            // subclass can supply them.
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by fax library protocolhandler.");
        }

        /// <summary>
        /// アイテムのチェックアウトを行う
        /// </summary>
        /// <param name="i_item">チェックアウトを行うアイテム</param>
        internal virtual void CheckOut(CDtItem i_item)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by fax library protocolhandler.");
        }

        /// <summary>
        ///  アイテムのチェックアウトを取り消す
        /// </summary>
        /// <param name="i_item">チェックアウトを行ったアイテム</param>
        internal virtual void UndoCheckOut(CDtItem i_item)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by fax library protocolhandler.");
        }

        /// <summary>
        /// 指定したアイテムを、指定したバージョンで取り出す
        /// </summary>
        /// <param name="i_item">取り出すアイテム</param>
        /// <param name="i_destUrl">アイテムの取出先のURL</param>
        /// <param name="i_versionString">取り出すバージョン</param>
        /// <param name="i_bForce">取出先にアイテムが存在するときの処理。ユーザに確認する場合はTrue</param>
        internal virtual void DownloadVersion(CDtItem i_item, string i_destUrl, string i_versionString, bool i_bForce)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by fax library protocolhandler.");
        }

        /// <summary>
        /// 指定したアイテムのバージョン情報を取得する
        /// </summary>
        /// <param name="i_item">アイテム</param>
        /// <returns>アイテムの履歴情報</returns>
        internal virtual IList<CDtHistoryInfo> GetVersions(CDtItem i_item)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by fax library protocolhandler.");
        }

        /// <summary>
        /// 指定したアイテムのバージョンを最新バージョンへ戻す
        /// </summary>
        /// <param name="i_item">アイテム</param>
        /// <param name="i_versionString">対象のバージョン</param>
        internal virtual void RestoreVersion(CDtItem i_item, string i_versionString)
        {
            throw CDtDMSNotImplementedException.NewInstance("This method isn't supported by fax library protocolhandler.");
        }

        /// <summary>
        /// This method obtains cabinet's capability data.
        /// </summary>
        /// <returns>Cabinet capability data.</returns>
        internal CDtCabinetCapability GetCabinetCapability()
        {
            // SetCanFileSystemWatcher runs on every call, before the capability object is read.
            LibrarySetting.SetCanFileSystemWatcher();
            return LibrarySetting.CabinetCapability;
        }

        /// <summary>
        /// Gets cabinet properties.
        /// </summary>
        /// <returns>Cabinet properties' list</returns>
        internal IList<CDtItemProperty> GetCabinetProperties()
        {
            return this.m_libSetting.GetCabinetProperties();
        }

        /// <summary>
        /// Get Property
        /// </summary>
        /// <returns></returns>
        internal IList<CDtItemProperty> GetExtensionItemProperties()
        {
            return this.m_libSetting.GetExtensionItemProperties();
        }

        /// <summary>
        ///  This method updates library properties.
        /// </summary>
        /// <param name="i_requestingProperties">library properties</param>
        internal void UpdateCabinetProperties(IList<CDtItemProperty> i_requestingProperties)
        {
            this.m_libSetting.UpdateCabinetProperties(i_requestingProperties);
        }

        /// <summary>
        /// Get item property definitions.
        /// </summary>
        /// <returns></returns>
        internal CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            return this.m_libSetting.GetItemPropertyDefinitions();
        }

        /// <summary>
        /// This method creates folder.
        /// </summary>
        /// <param name="i_newItem">new folder's properties</param>
        internal void CreateFolder(CDtItem i_newItem)
        {
            try
            {
                restoreFileSystemWatcherList();
                ItemListClient.CreateFolder(i_newItem);
            }
            catch (IOException ex)
            {
                // A disk-full IOException becomes CDtDiskFullException; other IOExceptions pass
                // through unchanged.
                if (CDtCommonFunctions.IsDiskFullCause(ex))
                {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                throw;
            }
            catch (CDtLocalUnauthorizedAccessException ex)
            {
                // In a box, an access failure with 1000 or more items is reported as
                // CDtItemMaxCountOverException. Any other access failure is rethrown as is.
                if (LibrarySetting.IsABox && ex.ItemCount >= CDtLibrarySettings.ABOX_ITEM_MAX_COUNT)
                {
                    throw CDtItemMaxCountOverException.NewInstance(ex.Message, ex);
                }
                throw;
            }
        }

        /// <summary>
        /// 指定したアイテムをダウンロードする
        /// </summary>
        /// <param name="i_sourceItem">ダウンロードを行うアイテム</param>
        /// <param name="i_destUrl">アイテムの格納先のURL</param>
        /// <param name="i_bForce">格納先にアイテムが存在するときの処理。ユーザに確認する場合はTrue</param>
        internal void Download(CDtItem i_sourceItem, string i_destUrl, bool i_bForce)
        {
            restoreFileSystemWatcherList();
            ItemListClient.Download(i_sourceItem, i_destUrl, i_bForce);
        }

        /// <summary>
        /// 指定したフォルダに含まれるアイテムのリストを取得する
        /// </summary>
        /// <param name="i_folder">アイテムリストの格納されているフォルダ</param>
        /// <param name="i_requestingProperties">取得するプロパティ。すべてのプロパティを取得する場合はNULL。</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得要求情報。サムネイルを取得しない場合はnull</param>
        /// <param name="i_maxCount">1回の処理で取得する可能性のあるアイテムの最大件数</param>
        /// <param name="io_pagingKey">ページング制御キー。
        /// ・新規の場合は、"" をセットしてコールします。
        ///   返却時は、ページングの有無を予測し、ページングをしないと判断した場合は、null、そうでない場合は文字列が返却されます。
        /// ・続きから処理を行う場合は、文字列をセットしてコールします。
        ///   返却時は、ページングの有無を予測し、ページングを終了すると判断した場合は、null、そうでない場合は文字列が返却されます。
        /// </param>
        /// <returns>アイテムリストの格納されているフォルダに含まれるアイテムのリスト</returns>
        internal IList<CDtItem> GetItemList(CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            restoreFileSystemWatcherList();
            return ItemListClient.GetItemList(i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
        }

        /// <summary>
        /// This method obtains item's properties.
        /// </summary>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_thumbnailsRequest"></param>
        /// <param name="i_item"></param>
        /// <returns></returns>
        internal IList<CDtItemProperty> GetItemProperties(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            restoreFileSystemWatcherList();
            return ItemListClient.GetItemProperties(i_requestingProperties, i_thumbnailsRequest, i_item);
        }

        /// <summary>
        /// This method obtains item's properties.
        /// </summary>
        /// <param name="i_requestingProperties"></param>
        /// <param name="i_thumbnailsRequest"></param>
        /// <param name="i_item"></param>
        /// <returns></returns>
        internal CDtItem GetItem(IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, CDtItem i_item)
        {
            restoreFileSystemWatcherList();
            return ItemListClient.GetItem(i_requestingProperties, i_thumbnailsRequest, i_item);
        }

        /// <summary>
        /// 指定したアイテムにプロパティを設定する
        /// </summary>
        /// <param name="i_item">プロパティを設定するアイテム</param>
        /// <param name="i_properties">アイテムに設定するプロパティのリスト</param>
        internal void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
        {
            restoreFileSystemWatcherList();
            // Validation runs after the watchers are restored, so a rejected call still re-enables
            // them.
            CDtArgumentValidator.ValidateArgument(i_properties);

            try
            {
                ItemListClient.UpdateItemProperties(i_item, i_properties, false);
            }
            catch (IOException ex)
            {
                if (CDtCommonFunctions.IsDiskFullCause(ex))
                {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                // This rethrow is not caught by the System.Exception clause below. An IOException
                // that is not disk-full therefore leaves without the operation-denied mapping.
                throw;
            }
            catch (CDtLocalUnauthorizedAccessException ex)
            {
                // Same 1000-item limit as CreateFolder, checked before the operation-denied
                // mapping.
                if (LibrarySetting.IsABox && ex.ItemCount >= CDtLibrarySettings.ABOX_ITEM_MAX_COUNT)
                {
                    throw CDtItemMaxCountOverException.NewInstance(ex.Message, ex);
                }
                // When the mapping does not apply, the original exception is rethrown unchanged.
                convertToOperationDeniedExcetpion(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                convertToOperationDeniedExcetpion(ex);
                throw;
            }
        }

        /// <summary>
        /// 指定したアイテムを置き場に置く
        /// </summary>
        /// <param name="i_sourceUrl">置き場に置くアイテムのURL</param>
        /// <param name="i_destItem">指定した置き場のアイテム</param>
        /// <param name="i_bForce">置き場にアイテムが存在するときの処理。ユーザに確認する場合はTrue</param>
        /// <param name="i_properties">アイテムに設定するプロパティのリスト</param>
        internal void Upload(string i_sourceUrl, CDtItem i_destItem, bool i_bForce, IList<CDtItemProperty> i_properties)
        {
            restoreFileSystemWatcherList();
            try
            {
                // If UploadCheck throws, no properties are written and nothing is uploaded.
                ItemListClient.UploadCheck(i_sourceUrl, i_destItem, i_bForce);

                // Properties are stored before the file is uploaded. This call passes true where
                // UpdateItemProperties passes false.
                ItemListClient.UpdateItemProperties(i_destItem, i_properties, true);
                ItemListClient.Upload(i_sourceUrl, i_destItem, i_bForce);
            }
            catch (IOException ex)
            {
                if (CDtCommonFunctions.IsDiskFullCause(ex))
                {
                    throw CDtDiskFullException.NewInstance(ex.Message, ex);
                }
                throw;
            }
            catch (CDtLocalUnauthorizedAccessException ex)
            {
                // In a box, an access failure at 960 or more items does not fail the upload. The
                // item is uploaded again into a numbered sibling folder such as "Fax(2)", then
                // "Fax(3)". CreateFolder and UpdateItemProperties use a limit of 1000 instead.
                if (LibrarySetting.IsABox && ex.ItemCount >= CDtLibrarySettings.ABOX_FAX_ITEM_MAX_COUNT)
                {
                    CDtItem nextDestItem = createNextDestItem(i_destItem.Location);
                    // The retry can overflow again and recurse one folder further. Each successful
                    // hop throws its own CDtDuplicatedAndRenamedException, which passes out
                    // through the outer frames. The caller therefore sees only the last hop's
                    // source and target locations.
                    Upload(i_sourceUrl, nextDestItem, i_bForce, i_properties);

                    // The upload has already succeeded when this is thrown. The exception carries
                    // the original and the new location to the caller.
                    throw CDtDuplicatedAndRenamedException.NewInstance("FaxItem Upload successed with rename.", i_destItem.Location,
                        nextDestItem.Location, ex);
                }
                throw;
            }
        }

        /// <summary>
        /// [FaxItem CreationMethod]
        /// Create FaxItem with rise "filename(number)" from parameter.
        /// </summary>
        /// <param name="i_destItemLocation">SourceFaxItem Location</param>
        /// <returns>Created FaxItem</returns>
        private CDtItem createNextDestItem(string i_destItemLocation)
        {
            try
            {
                // Locations are split on '/' (Path.AltDirectorySeparatorChar). A location without
                // '/' makes LastIndexOf return -1 and Substring throw ArgumentOutOfRangeException.
                // That is an ArgumentException, so it surfaces as CDtDMSArgumentException.
                string parentFolderPath = i_destItemLocation.Substring(0, i_destItemLocation.LastIndexOf(Path.AltDirectorySeparatorChar));

                // Worked example: "/a/b/Fax/doc.tif" gives parent "/a/b/Fax", which has no
                // trailing ')'. The number stays 2, and the target becomes "/a/b/Fax(2)/doc.tif".
                int number = 2;
                // For "/a/b/Fax(2)/doc.tif" the parent ends with ')'. The digits between the
                // parentheses give 2, and number becomes 3. The parent is cut back to "/a/b/Fax",
                // and the new folder is "Fax(3)".
                if (parentFolderPath.EndsWith(')'.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    int openParenthesis = parentFolderPath.LastIndexOf('(') + 1;
                    int closeParenthesis = parentFolderPath.LastIndexOf(')');

                    // Non-numeric text between the parentheses raises FormatException, and a value
                    // beyond Int32 raises OverflowException. Both are logged and rethrown as
                    // CDtDMSException.
                    number = Convert.ToInt32(parentFolderPath.Substring(openParenthesis, closeParenthesis - openParenthesis), CultureInfo.InvariantCulture);
                    number++;
                    parentFolderPath = parentFolderPath.Substring(0, parentFolderPath.LastIndexOf('('));
                }

                string folderName = Path.GetFileName(parentFolderPath) + "({0})";
                string childFolderName = string.Format(CultureInfo.CurrentCulture, folderName, number);
                // The new folder is a sibling of the full one, so it is placed under the
                // grandparent path.
                string grandParentFolderPath = parentFolderPath.Substring(0, parentFolderPath.LastIndexOf(Path.AltDirectorySeparatorChar));

                // fillChildFolder returns its path without a trailing '/', so exactly one
                // separator goes before the file name.
                return new CDtFileItem(fillChildFolder(grandParentFolderPath, childFolderName) + Path.AltDirectorySeparatorChar + Path.GetFileName(i_destItemLocation));
            }
            catch (ArgumentException argE)
            {
                s_logger.LogErrorException(argE);
                throw CDtDMSArgumentException.NewInstance("createNextDestItem is failed.", argE);
            }
            catch (FormatException fmtE)
            {
                s_logger.LogErrorException(fmtE);
                throw CDtDMSException.NewInstance("createNextDestItem is failed.", fmtE);
            }
            catch (OverflowException oveE)
            {
                s_logger.LogErrorException(oveE);
                throw CDtDMSException.NewInstance("createNextDestItem is failed.", oveE);
            }
        }

        /// <summary>
        /// [FolderCreationMethod]
        /// </summary>
        /// <param name="i_existFolderPath">ParentFolder Path</param>
        /// <param name="i_childFolderName">Create ChildFolder Name</param>
        /// <returns>Create FolderPath</returns>
        private string fillChildFolder(string i_existFolderPath, string i_childFolderName)
        {
            // Returns the path of the child folder under i_existFolderPath and creates it when
            // absent. An existing entry of that name that is not a folder stops the spill-over
            // with CDtDuplicatedException.
            CDtFolderItem parentFolder = new CDtFolderItem(i_existFolderPath);
            string pagingKey = null;

            // Names are matched ignoring case. SingleOrDefault throws InvalidOperationException if
            // more than one listed entry matches.
            CDtItem existedChildFolder =
                GetItemList(parentFolder, null, null, CDtLibrarySettings.ABOX_ITEM_MAX_COUNT, ref pagingKey)
                .SingleOrDefault(x => x.FileLeafName.Equals(i_childFolderName, StringComparison.OrdinalIgnoreCase));

            if (existedChildFolder == null)
            {
                string destPath = i_existFolderPath + Path.AltDirectorySeparatorChar + i_childFolderName;
                existedChildFolder = new CDtFolderItem(destPath);
                // Creation goes through CreateFolder, so a full disk or a full box gives the same
                // exceptions as a direct folder creation.
                CreateFolder(existedChildFolder);
                return destPath;
            }
            else
            {
                if (existedChildFolder.FileType != DtItemType.FOLDER)
                {
                    throw CDtDuplicatedException.NewInstance("The item which is not a folder existed.");
                }
                return existedChildFolder.Location.TrimEnd(Path.AltDirectorySeparatorChar);
            }
        }

        /// <summary>
        /// 指定したアイテムに対応するファイルへのパスを取得する
        /// </summary>
        /// <param name="i_item">ファイルへのパス取得対象のアイテム</param>
        /// <returns>指定したアイテムに対応するファイルへのパス</returns>
        internal static string GetDirectReferencePath(CDtItem i_item)
        {
            return CDtItemListClient.GetDirectReferencePath(i_item);
        }

        /// <summary>
        /// 指定したアイテムを削除する
        /// </summary>
        /// <param name="i_item">削除を行うアイテム</param>
        /// <param name="i_bForce">Trueを指定すると、ファイルシステムが制限する最大パスの長さ（1024文字）を越える入れ子のサブディレクトリを
        /// 持つ、読み取り専用フォルダ階層を削除する性能が向上する。その他（FALSE）は、アイテムの削除権限がない場合がある。</param>
        internal void Delete(CDtItem i_item, bool i_bForce)
        {
            try
            {
                restoreFileSystemWatcherList();
                string path = CDtItemTransfer.GetAbsoluteFilePath(i_item.Location);

                // Anything that is not an existing directory, including a path where nothing
                // exists, is handed to FileDeleteWrap.
                if (Directory.Exists(path))
                {
                    ItemListClient.DirectoryDeleteWrap(path, i_bForce);
                }
                else
                {
                    ItemListClient.FileDeleteWrap(path);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, including one from path conversion, goes through the
                // operation-denied mapping before being rethrown.
                convertToOperationDeniedExcetpion(ex);
                throw;
            }
        }

        #region IDtSearchAPI メンバ

        /// <summary>
        /// Searches contents by the attribute condition for searching
        /// </summary>
        /// <param name="i_searchCondition">The condition for searching processing</param>
        /// <param name="i_folder">The folder of search target</param>
        /// <param name="i_requestingProperties">The property of item which acquisition is requested.
        /// (Please enter null when requesting all properties.)</param>
        /// <param name="i_thumbnailsRequest">Thumbnail acquisitional request.
        /// (Please enter null not to acquire a thumbnail.)</param>
        /// <param name="i_maxCount">The number of the items which acquisition is requested</param>
        /// <param name="io_pagingKey">Paging control key
        ///  Execute by setting "" at the first time.
        ///  Next time and later, Execute by setting the control key which was returned by "io_pagingKey".
        ///  When this processing ended, "null" is returned by "io_pagingKey".
        /// </param>
        /// <returns>IList<CDtItem> Properties of the item group acquired by search
        /// If there is not applicable data, this method returns empty (Count()==0).</returns>
        public IList<CDtItem> AttributeSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            restoreFileSystemWatcherList();
            return this.SearchAPI.AttributeSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
        }

        /// <summary>
        /// 属性検索を直接行う
        /// </summary>
        /// <param name="i_searchCondition">検索処理の条件</param>
        /// <param name="i_folder">検索対象のフォルダ</param>
        /// <param name="i_requestingProperties">取得を要求するアイテムのプロパティ(全プロパティを要求する場合は、nullを指定する)</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得要求(サムネイルを取得しない場合は、null)</param>
        /// <param name="i_maxCount">取得を要求するアイテム件数</param>
        /// <param name="io_pagingKey">
        ///  初回時は"」を指定して実行します。
        ///  次回以降は、「io_pagingKey」に返却された制御キーを指定して実施します。
        ///  処理が終了した場合、「io_pagingKey」に「null」が返却されます。
        /// </param>
        /// <param name="io_cancel">検索中断フラグ</param>
        /// <returns>属性検索で取得したアイテム群のプロパティ。該当するデータがない場合は空が返却される。</returns>
        public IList<CDtItem> AttributeSearchDirectly(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            restoreFileSystemWatcherList();
            return this.SearchAPI.AttributeSearchDirectly(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
        }

        /// <summary>
        /// Searches contents by the full text search for searching uses the specified condition
        /// </summary>
        /// <param name="i_searchCondition">The condition for searching processing</param>
        /// <param name="i_folder">The folder of search target</param>
        /// <param name="i_requestingProperties">The property of item which acquisition is requested.
        /// (Please enter null when requesting all properties.)</param>
        /// <param name="i_thumbnailsRequest">Thumbnail acquisitional request.
        /// (Please enter null not to acquire a thumbnail.)</param>
        /// <param name="i_maxCount">The number of the items which acquisition is requested</param>
        /// <param name="io_pagingKey">Paging control key
        ///  Execute by setting "" at the first time.
        ///  Next time and later, Execute by setting the control key which was returned by "io_pagingKey".
        ///  When this processing ended, "null" is returned by "io_pagingKey".
        /// </param>
        /// <returns>IList<CDtItem> Properties of the item group acquired by search
        /// If there is not applicable data, this method returns empty (Count()==0).</returns>
        public IList<CDtItem> FullTextSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey)
        {
            restoreFileSystemWatcherList();
            return this.SearchAPI.FullTextSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey);
        }

        /// <summary>
        /// Search by simple search condition
        /// </summary>
        /// <param name="i_searchCondition">Simple search condition</param>
        /// <param name="i_folder">The folder of search target</param>
        /// <param name="i_requestingProperties">The property of item which acquisition is requested.
        /// (Please enter null when requesting all properties.)</param>
        /// <param name="i_thumbnailsRequest">Thumbnail acquisitional request.
        /// (Please enter null not to acquire a thumbnail.)</param>
        /// <param name="i_maxCount">The number of the items which acquisition is requested</param>
        /// <param name="io_pagingKey">Paging control key
        ///  Execute by setting "" at the first time.
        ///  Next time and later, Execute by setting the control key which was returned by "io_pagingKey".
        ///  When this processing ended, "null" is returned by "io_pagingKey".
        /// </param>
        /// <param name="io_cancel">Cancel search flag</param>
        /// <returns>Search result.</returns>
        public IList<CDtItem> SimpleSearch(CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            restoreFileSystemWatcherList();
            return this.SearchAPI.SimpleSearch(i_searchCondition, i_folder, i_requestingProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
        }

        /// <summary>
        /// This method obtains search capability.
        /// </summary>
        /// <returns>
        /// Return search capability's dictionary.
        /// </returns>
        public CDtXmlSerializableDictionary GetSearchCapability()
        {
            return this.SearchAPI.GetSearchCapability();
        }

        #endregion

        /// <summary>
        /// 指定したアイテムが削除可能かどうか評価を行う
        /// </summary>
        /// <param name="i_item">削除可能かどうか評価を行うアイテム</param>
        /// <returns>削除可能な場合Trueを返す。
        /// 削除不可な場合とは対象アイテム配下のアイテムで取り出し処理、フル属性転送処理などが行われた際に
        /// 生成された表示されないファイルや削除する際にロールバックできないアイテムがある場合とする</returns>
        public bool CanRemove(CDtItem i_item)
        {
            restoreFileSystemWatcherList();

            // Files always count as removable here; only folders are inspected.
            if (i_item.FileType != DtItemType.FOLDER)
            {
                return true;
            }
            CDtDirectoryInfo baseInfo = new CDtDirectoryInfo(GetDirectReferencePath(i_item));
            // A folder that does not exist on disk counts as removable.
            if (!baseInfo.Exists)
            {
                return true;
            }

            int maxPathLength = CDtNameRestricts.LocationMaxLength;

            // Check that all item paths are less than the maximum number of characters of file system.
            try
            {
                // The walk either completes or throws, so this method never returns false. A
                // folder that cannot be removed is reported by CDtPathTooLongException or
                // CDtNotVisibleItemFoundException.
                CheckAllSubItemCanRemove(baseInfo, maxPathLength);

            }
            catch (Selnevel.elroVo.DMS.Exception.CDtNotVisibleItemFoundException ex)
            {
                s_logger.LogErrorException(ex);
                throw;
            }

            return true;
        }

        /// <summary>
        /// [Check To All SubItem of CabinetStatus Method]
        /// </summary>
        /// <param name="info">SourceFolderDtDirectoryInfo</param>
        /// <param name="i_maxPathLength">Maximum Path of the file system</param>
        private void CheckAllSubItemCanRemove(CDtDirectoryInfo info, int i_maxPathLength)
        {
            try
            {
                CDtFileInfo[] fileInfos = ItemListClient.DirectoryInfoGetFilesWrap(info);
                // Every file and subfolder of one level is length-checked before any attributes
                // are checked. Each subfolder's own attributes are checked before it is descended
                // into.
                if (fileInfos.Any(x => x.FullName.Length > i_maxPathLength))
                {
                    throw CDtPathTooLongException.NewInstance("The file for the path length to exceed " + i_maxPathLength + " characters was discovered.");
                }

                // Folder
                CDtDirectoryInfo[] subInfos = ItemListClient.DirectoryInfoGetDirectoriesWrap(info);
                if (subInfos.Any(x => x.FullName.Length > i_maxPathLength))
                {
                    throw CDtPathTooLongException.NewInstance("The folder for the path length to exceed " + i_maxPathLength + " characters was discovered.");
                }

                // Visible
                foreach (CDtFileInfo subInfo in fileInfos)
                {
                    checkInvisibleAttributes(subInfo);
                }

                foreach (CDtDirectoryInfo subInfo in subInfos)
                {
                    checkInvisibleAttributes(subInfo);
                    CheckAllSubItemCanRemove(subInfo, i_maxPathLength);
                }
            }
            catch (PathTooLongException ex)
            {
                // The System.IO exception is wrapped here. Parent levels then log the wrapped
                // exception.
                throw CDtPathTooLongException.NewInstance("'CheckAllSubItemPathLength' method catched 'System.IO.Path.PathTooLongException'.", ex);
            }
            catch (CDtPathTooLongException ex)
            {
                // This exception is caught here in the frame that threw it and again in every
                // parent frame, so one too-long path is logged once per recursion level. Example:
                // found three folders below the start, it is logged four times.
                s_logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        ///  Check InvisibleAttributes.
        /// </summary>
        /// <param name="info"></param>
        private static void checkInvisibleAttributes(CDtDirectoryInfo info)
        {
            // Directories have no name exceptions; only their attributes decide.
            if (!CDtDirectoryAccessRightsLocal.EnableAttributes(info))
            {
                s_logger.LogComment(2, "A directory has invalid attributes. path={0}, attributes={1}", info.FullName, info.Attributes);
                throw CDtNotVisibleItemFoundException.NewInstance("This diretory can't be handled.");
            }
        }

        /// <summary>
        ///  Check InvisibleAttributes.
        /// </summary>
        /// <param name="info"></param>
        private static void checkInvisibleAttributes(CDtFileInfo info)
        {
            // Files with the listed extensions and Thumbs.db pass whatever their attributes, and
            // .tmp files always block removal. Any other file depends on its attributes. Extension
            // includes the leading dot and is compared ignoring case.
            if (info.Extension.Equals(".iwf", StringComparison.OrdinalIgnoreCase)
                || info.Extension.Equals(".iwfl", StringComparison.OrdinalIgnoreCase)
                || info.Extension.Equals(".iwfu", StringComparison.OrdinalIgnoreCase)
                || info.Extension.Equals(".iwu", StringComparison.OrdinalIgnoreCase)
                || info.Extension.Equals(".~lock", StringComparison.OrdinalIgnoreCase)
                || info.Extension.Equals(".iwaefo", StringComparison.OrdinalIgnoreCase)
                || info.Name.Equals("Thumbs.db", StringComparison.OrdinalIgnoreCase))
            {
                // Visible files
                return;
            }
            else if (info.Extension.Equals(@".tmp", StringComparison.OrdinalIgnoreCase))
            {
                // Invisible file
                s_logger.LogComment(2, "A File has invalid extension. path={0}", info.FullName);
                throw CDtNotVisibleItemFoundException.NewInstance("This diretory can't be handled.");
            }
            else if (!CDtFileAccessRightsLocal.EnableAttributes(info))
            {
                s_logger.LogComment(2, "A File has invalid attributes. path={0}, attributes={1}", info.FullName, info.Attributes);
                throw CDtNotVisibleItemFoundException.NewInstance("This diretory can't be handled.");
            }
        }

        #region ファイルシステム監視
        private IList<CDtFileSystemWatcher> m_fileSystemWatcherList =
            new Collection<CDtFileSystemWatcher>();
        private object m_watcherLockObj = new object();
        private static CDtFileSystemEventSettingData s_fileSystemEventSettingData = null;

        /// <summary>
        /// 指定したパスをファイルシステム監視対象としてFileSystemWatcherを生成する
        /// </summary>
        /// <param name="i_path">ファイルシステム監視対象</param>
        /// <param name="i_notifyFilter">NotifyFilter</param>
        /// <param name="i_eventHandler">EventHandler</param>
        public void AddFileSystemWatcher(string i_path, NotifyFilters i_notifyFilter, EventHandler<CDtFileSystemEventArgs> i_eventHandler)
        {
            s_logger.LogComment(2, "AddFileSystemWatcher i_path={0}", i_path);

            // Removing first keeps at most one watcher per local path, compared ignoring case. The
            // remove takes the lock on its own before this method takes it.
            RemoveFileSystemWatcher(i_path);

            lock (m_watcherLockObj)
            {

                string localPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_path);

                // The event settings are static and loaded once per process. A failed load is only
                // logged, and the object is kept, so the load is not retried.
                if (s_fileSystemEventSettingData == null)
                {
                    s_fileSystemEventSettingData = new CDtFileSystemEventSettingData();
                    if (!s_fileSystemEventSettingData.LoadsFileSystemSetting(PLUGIN_PATH))
                    {
                        s_logger.LogWarning("Failed load FileSystemEvent setting file.");
                    }
                }

                CDtFileSystemWatcher addWatcher = new CDtFileSystemWatcher(
                    localPath, i_notifyFilter, i_eventHandler, s_fileSystemEventSettingData, "*_update.xml");

                try
                {
                    // A watcher that fails to start is disposed and never listed.
                    // CDtArgumentException passes through unchanged; any other exception is
                    // wrapped in CDtDMSException.
                    addWatcher.Start();
                }
                catch (CDtArgumentException)
                {
                    addWatcher.Dispose();
                    throw;
                }
                catch (System.Exception ex)
                {
                    addWatcher.Dispose();
                    throw CDtDMSException.NewInstance(ex.Message, ex);
                }
                // Added only after Start succeeded, so every listed watcher has been started.
                m_fileSystemWatcherList.Add(addWatcher);
            }
        }

        /// <summary>
        ///  指定したパスをファイルシステム監視対象としてFileSystemWatcherを削除する
        /// </summary>
        /// <param name="i_path">ファイルシステム監視対象</param>
        public void RemoveFileSystemWatcher(string i_path)
        {
            s_logger.LogComment(2, "RemoveFileSystemWatcher i_path={0}", i_path);

            lock (m_watcherLockObj)
            {
                CDtFileSystemWatcher watcher = getFileSystemWatcher(i_path);
                if (watcher != null)
                {
                    // The watcher is stopped and disposed before it leaves the list.
                    watcher.Stop();
                    watcher.Dispose();
                    m_fileSystemWatcherList.Remove(watcher);
                }
            }
        }

        /// <summary>
        /// ファイルシステム監視対象となっている全てのFileSystemWatcher削除する
        /// </summary>
        public void ClearFileSystemWatcher()
        {
            lock (m_watcherLockObj)
            {
                foreach (CDtFileSystemWatcher watcher in this.m_fileSystemWatcherList)
                {
                    s_logger.LogComment(2, "ClearFileSystemWatcher i_path={0}", watcher.Path);
                    watcher.Stop();
                    watcher.Dispose();
                }
                // The list is cleared after the loop, because a collection cannot change while
                // foreach enumerates it.
                this.m_fileSystemWatcherList.Clear();
            }
        }

        /// <summary>
        ///  ファイルシステム監視対象とて指定されている全てのパスを返す
        /// </summary>
        /// <returns>ファイルシステム監視対象とて指定されている全てのパス</returns>
        public IList<string> GetFileSystemWatcherPathList()
        {
            IList<string> list = new Collection<string>();
            if (m_fileSystemWatcherList != null)
            {
                foreach (CDtFileSystemWatcher watcher in this.m_fileSystemWatcherList)
                {
                    // Watchers hold local paths. They are converted back to cabinet ids, the form
                    // AddFileSystemWatcher and RemoveFileSystemWatcher take.
                    string cabinetId = CDtCommonFunctions.ConvertFromLocalPathToCabinetId(watcher.Path);
                    list.Add(cabinetId);
                }
            }

            return list;
        }

        /// <summary>
        /// Callers hold m_watcherLockObj. The given path is converted to local form and compared
        /// ignoring case; the first match wins.
        /// </summary>
        private CDtFileSystemWatcher getFileSystemWatcher(string i_path)
        {
            string localPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_path);
            CDtFileSystemWatcher hitWatcher = null;

            if (m_fileSystemWatcherList != null)
            {
                foreach (CDtFileSystemWatcher watcher in m_fileSystemWatcherList)
                {
                    if (localPath.Equals(watcher.Path, StringComparison.OrdinalIgnoreCase))
                    {
                        hitWatcher = watcher;
                        break;
                    }
                }
            }
            return hitWatcher;
        }

        /// <summary>
        /// Runs at the start of most operations and re-enables any watcher whose event raising has
        /// been switched off. It takes the same lock as add and remove, so the list does not change
        /// during the loop.
        /// </summary>
        private void restoreFileSystemWatcherList()
        {
            lock (m_watcherLockObj)
            {
                // An InvalidOperationException is logged and not rethrown, so the calling
                // operation still runs.
                try
                {
                    foreach (CDtFileSystemWatcher watcher in m_fileSystemWatcherList)
                    {
                        if (!watcher.EnableRaisingEvents)
                        {
                            watcher.EnableRaisingEvents = true;
                        }
                    }
                }
                catch (InvalidOperationException ex)
                {
                    // Not need restore for watcher of deleted folder.
                    s_logger.LogErrorException(ex);
                }
            }
        }
        #endregion

        /// <summary>
        /// Maps to CDtOperationDeniedException only when ex is a CDtUnauthorizedAccessException
        /// wrapping an IOException whose HRESULT is 0x80070005. In every other case it returns
        /// normally, and the caller must rethrow.
        /// </summary>
        private static void convertToOperationDeniedExcetpion(System.Exception ex)
        {
            // アクセス権が操作を行うには十分ではない場合にスローされるCDtUnauthorizedAccessExceptionの場合でも、
            // OSが判定したエラーに起因していない場合は操作拒否にはマッピングしない。
            if (ex is CDtUnauthorizedAccessException && ex.InnerException is IOException
                && Marshal.GetHRForException(ex.InnerException) == unchecked((int)0x80070005))
            {
                throw CDtOperationDeniedException.NewInstance(ex.Message, ex);
            }
        }

        /// <summary>
        /// グループ集計
        /// </summary>
        /// <param name="i_searchCondition">検索条件</param>
        /// <param name="i_item">対象のフォルダ</param>
        /// <param name="i_maxCount">取得要求アイテム数</param>
        /// <returns>取得したアイテム群のプロパティ。該当するデータがない場合は空が返却される。</returns>
        /// <remarks>
        /// i_searchConditionの仕様（ソートキー数、スコープ等）は、DataStoreManager.GroupBySearch仕様書
        /// 引数searchコード　に準じる。
        /// i_maxCountは、戻り値件数の上限件数。
        /// </remarks>
        public IList<CDtGroupByItem> GroupBySearch(CDtSearchCondition i_searchCondition, CDtItem i_item, int i_maxCount)
        {
            return this.SearchAPI.GroupBySearch(i_searchCondition, i_item, i_maxCount);
        }

        /// <summary>
        /// Check available cabinet
        /// </summary>
        public void CheckCabinetExists()
        {
            // ネットワークの場合はドライブ名に対する接続確認を行いドライブがない場合にエラーとして扱う。
            if (CDtWNetFunctions.IsNetworkDrive(CabinetPath))
            {
                // Only network drives are connected first; local paths go straight to the library
                // check.
                checkCabinetAuthorized();
            }

            this.m_libSetting.CheckCabinetExists();
        }

        /// <summary>
        /// ドライブの接続確認
        /// </summary>
        private void checkCabinetAuthorized()
        {
            // The flag is set only after a successful connection. A failed attempt is repeated on
            // every CheckCabinetExists call, while a success is not checked again for this
            // instance.
            if (this.m_cabinetAuthorized)
            {
                return;
            }

            int returnCode = CDtWNetFunctions.AddConnection(IntPtr.Zero, CabinetPath, false);
            // Win32Exception(returnCode).Message supplies the system text for the code; it is used
            // only in the log line.
            s_logger.LogComment(2, "WNetConnect was tried. : LibraryPath = {0},  returnCode = {1}, returnMessage = {2}", CabinetPath, returnCode.ToString(CultureInfo.InvariantCulture), new Win32Exception(returnCode).Message);

            // Return code 55 is reported as CDtDMSIwuNotFoundException, and every other non-zero
            // code as CDtNetworkFolderUnReadyException.
            if (returnCode.Equals(55))
            {
                throw CDtDMSIwuNotFoundException.NewInstance("couldn't connect this library.", new Win32Exception(returnCode));
            }
            else if (!returnCode.Equals(0))
            {
                throw CDtNetworkFolderUnReadyException.NewInstance("couldn't connect this library.", new Win32Exception(returnCode));
            }
            this.m_cabinetAuthorized = true;
        }
    }
}
