/*
 * Lists, reads and updates items of a fax library stored on the file system. GetItemList validates
 * the folder and enumerates its subdirectories and files. It filters them into one work list, with
 * directories first and each main file paired with its .iwf, .iwfl and .iwfu side files. It skips
 * as many entries as the paging key says and lets CDtItemTransfer cut out the page and add
 * thumbnails. GetItem normalises the cabinet prefix of the location, resolves an UNKNOWN type from
 * disk, then builds a file, folder or library item, and GetItemProperties flattens that item's
 * properties. UpdateItemProperties strips name and extension before handing the rest to
 * updateIwzFile; all of these share the m_libSetting and m_itemTransfer fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;

using Selnevel.elroVo.DMS.Fax.FSDItem;

using static System.Reflection.MethodBase;

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// アイテムリストクライアント
    /// </summary>
    partial class CDtItemListClient : CDtFileIoApi
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="i_cabinetEnvironment">ライブラリ設定</param>
        internal CDtItemListClient(CDtLibrarySettings i_cabinetEnvironment)
            : base(i_cabinetEnvironment)
        {
        }

        /// <summary>
        /// 指定フォルダ直下のアイテム一覧をファイルシステムから取得する。
        /// </summary>
        /// <param name="i_folder">取得先フォルダ</param>
        /// <param name="i_requestingProperties">要求プロパティ</param>
        /// <param name="i_thumbnailsRequest">要求サムネイル。null可</param>
        /// <param name="i_maxCount">最大取得件数</param>
        /// <param name="io_pagingKey">入力時の頭出しとなるキー（読み飛ばし件数）/出力時の次ページ頭出しとなるキー。nullは渡さないこと。</param>
        /// <returns>指定フォルダ直下のアイテムのリスト</returns>
        /// <exception cref="CDtUnauthorizedAccessException">アイテム取得に失敗、<para />
        /// (1)ファイルシステムの操作の失敗にて発生。発生要因の例は以下のとおり。<para />
        /// OSの一般的なⅠ／Ｏエラー<para />
        /// OS上の権限エラー<para />
        /// (2)ファイルシステム情報はⅠ／Ｏ取得済み。
        /// 読み込み可能なファイルアイテム条件<para />
        /// (2-1)拡張子在り：(3)読み込み不能なファイルアイテム条件を満たさないのものの一覧<para />
        /// (2-2)拡張子なし：読み取り属性が無く続行不能以外を一覧に含める。続行不能は無視しログに記録する。
        /// </exception>
        /// <exception cref="CDtLocalUnauthorizedAccessException">読み込み不能なアイテム条件<para />
        /// (3-1)一般的なⅠ／Ｏエラーとなる条件<para />
        /// (3-2)OS上のアクセス権限エラーとなりうる条件<para />
        /// (3-3)IWFファイルのエラー<para />
        /// </exception>
        internal IList<CDtItem> GetItemList(
            CDtItem i_folder
            , IList<CDtItemProperty> i_requestingProperties
            , CDtThumbnailsRequest i_thumbnailsRequest
            , int i_maxCount
            , ref string io_pagingKey )
        {
            // Checks run in this order: argument, type (only FOLDER or LIBRARY pass), location
            // inside the library, then existence. Each failure throws before any directory is
            // enumerated.
            CDtArgumentValidator.ValidateArgument(i_folder);
            if (i_folder != null && i_folder.FileType != DtItemType.FOLDER && i_folder.FileType != DtItemType.LIBRARY)
            {
                throw CDtArgumentException.NewInstance("Parameter 'Folder' is not FolderItem.");
            }
            CDtArgumentValidator.ValidateItemLocation(m_libSetting, i_folder);
            CDtArgumentValidator.ValidateExistsAnyone(i_folder);

            // A negative count is rejected. Zero returns an empty list early, without touching the
            // file system and without changing io_pagingKey.
            if (i_maxCount < 0)
            {
                throw CDtArgumentException.NewInstance("Parameter 'MaxCount' is under zero.");
            }
            if (i_maxCount == 0)
            {
                return new List<CDtItem>();
            }
            // Files are read before directories, but the work list receives directories first and
            // then files. Paging offsets therefore count every directory ahead of any file.
            var directoryInfoFs = new CDtDirectoryInfo(CDtCommonItemOperation.LocationToPathFullName(i_folder.Location));
            var fileInfos = DirectoryInfoGetFilesWrap(directoryInfoFs);

            IList<CDtAbstractItemData> hitList = new List<CDtAbstractItemData>();
            filterDirectory(DirectoryInfoGetDirectoriesWrap(directoryInfoFs), ref hitList);
            filterFile(fileInfos, ref hitList);

            // The paging key is a skip count held as text. GetPagingKey turns non-numeric or
            // negative keys into 0; for example, a key of "40" drops the first 40 entries of the
            // combined list.
            int skipCount = GetPagingKey(io_pagingKey);

            // If the skip count is larger than the number of entries, Skip yields an empty
            // sequence rather than throwing, so the page comes back empty.
            hitList = new List<CDtAbstractItemData>(hitList.Skip(skipCount));

            // Paging is split: skipping happens here, while the page-size limit and the outgoing
            // key are left to GetCutoutList, which receives io_pagingKey by reference. Requested
            // properties are applied while the items are built.
            IList<CDtItem> file = new CDtItemTransfer().GetCutoutList(
               hitList
               , ref io_pagingKey
               , i_maxCount
               , i_requestingProperties
               , m_libSetting
               );
            // Thumbnails are filled in only after the page is cut, so only the items actually
            // returned are processed.
            m_itemTransfer.SettingThumbNail(file, i_thumbnailsRequest, m_libSetting.PropertyDefinition);
            return file;
        }


        /// <summary>
        /// 指定アイテム直下のアイテムをファイルシステムから取得する。meta情報のAttribute（属性）は今回取得しない。
        /// </summary>
        /// <param name="i_requestingProperties">要求プロパティ</param>
        /// <param name="i_thumbnailsRequest">要求サムネイル</param>
        /// <param name="i_item">アイテム</param>
        /// <returns>指定アイテム</returns>
        /// <exception cref="CDtUnauthorizedAccessException">アイテム取得に失敗、<para />
        /// アイテムの直下のItemを取得して権限等エラーが発生した場合<para />
        /// (1)ファイルシステムの操作の失敗にて発生。発生要因の例は以下のとおり。<para />
        /// OSの一般的なⅠ／Ｏエラー<para />
        /// OS上の権限エラー<para />
        /// (2)ファイルシステム情報取得済み<para />
        /// IWVファイルのエラー<para />
        /// IWVファイルの構造に壊れ注記<para />
        /// メタ情報が一部 / 全部壊れ<para />
        /// (3)IWVファイル異常時に動作は以下のとおり<para />
        ///　(3-1)拡張子在り：特定のフォルダアイテムの直下のItemを返却マイ形式の壊れの一部 / 全部を返却する場合、以下の動作をする。<para />
        /// (Ctoolkitvからの返却値を、Coreの返却値にする規約は以下のとおり。必要なアトリビュートがなかった場合には、Coreから適切なExceptionを通知。)<para />
        /// プロパティ、どのプロパティも該当がない、もしくはマイ形式の壊れを含む場合→空文字を返却<para />
        /// サムネイル、　どのサムネイルもない、もしくはマイ形式の壊れを含む場合→サムネイルを 空文字を返却<para />
        /// (3-2)拡張子なし：単一のアイテムでマイ形式の1部/コアを返却した場合、直ぐに何かしらのエラー　エラーコード：221を返却<para />
        /// </exception>
        /// <exception cref="CDtLocalUnauthorizedAccessException">
        /// アイテム取得に失敗、<para />
        /// (1)拡張子なし：ファイルアイテム指定時に条件を満たしていない場合 Ⅰ／Ｏの最終的な対応のうち失敗するもの以外<para />
        /// (2)拡張子在り：IWF（IWD　マイ形式）ファイルが壊れた場合<para />
        /// エラー要因は以下のとおりである<para />
        /// 存在しないアイテム<para />
        /// 読み込み範囲を超えたもの<para />
        /// 構造の壊れもの<para />
        /// 指定アイテムの要求した属性等情報フィルターに存在しないもの。<para />
        /// (指定アイテムが指定属性を所有しない条件も存在する）<para />
        /// </exception>
        internal CDtItem GetItem(
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtItem i_item)
        {
            // The location is normalised first so that the validators and the path conversion
            // below see the library's own spelling of the cabinet path. This changes the caller's
            // item in place.
            refineItemLocationCase(i_item);
            // An UNKNOWN type is resolved by probing the disk and written back onto i_item. If
            // neither a file nor a directory exists, the type stays UNKNOWN and reaches the
            // default branch, unless validation rejects it first.
            if (i_item.FileType == DtItemType.UNKNOWN)
            {
                i_item.FileType = getItemTypeIfUnknown(i_item);
            }
            CDtArgumentValidator.ValidateItemLocation(m_libSetting, i_item);
            CDtArgumentValidator.ValidateExistsAnyone(i_item);

            string path = CDtItemTransfer.GetAbsoluteFilePath(i_item.Location);
            switch (i_item.FileType)
            {
                case DtItemType.FILE:
                    CDtItem fileItem;
                    // When no properties but some thumbnails are requested, a CDtFaxItem is built
                    // from the caller's own basic properties instead of reading the file's
                    // metadata from disk.
                    if (i_requestingProperties == null && i_thumbnailsRequest != null)
                    {
                        fileItem = new CDtFaxItem(i_item.Location);
                        foreach (CDtItemProperty prop in i_item.BasicProperties)
                        {
                            fileItem.BasicProperties.Add(prop);
                        }
                    }
                    else
                    {
                        // Otherwise the file and its side files are read through CDtFileInfoData
                        // with the requested properties. The as-cast yields null if the result is
                        // not a CDtFileItem.
                        fileItem = new CDtFileInfoData(new CDtFileInfo(path)).GetItem(i_requestingProperties, m_libSetting.PropertyDefinition, false) as CDtFileItem;
                    }
                    // Thumbnails are applied for both branches before the item is returned.
                    m_itemTransfer.SettingThumbNail(fileItem as CDtFileItem, i_thumbnailsRequest, m_libSetting.PropertyDefinition);
                    return fileItem;
                case DtItemType.FOLDER:
                    // Only UnauthorizedAccessException is wrapped, with the path added to the
                    // message; any other failure propagates unchanged.
                    try
                    {
                        return new CDtDirectoryInfoData(new CDtDirectoryInfo(path)).GetItem(i_requestingProperties, m_libSetting.PropertyDefinition, false);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        throw CDtUnauthorizedAccessException.NewInstance("could't access directory or sub items(includes dt.iwn)." + path, ex);
                    }
                case DtItemType.LIBRARY:
                    // Library items are not read from disk; they are built from the location and
                    // the configured cabinet properties.
                    return getLibraryItem(i_item);

                default:
                    // Reached for UNKNOWN when the path is neither a file nor a directory, and for
                    // any other type value.
                    throw CDtArgumentException.NewInstance("unknown item type. Expected type is [file,folder],but " + i_item.FileType);
            }
        }


        /// <summary>
        /// アイテムプロパティのみをファイルシステムから取得する。
        /// </summary>
        /// <param name="i_requestingProperties">要求プロパティ</param>
        /// <param name="i_thumbnailsRequest">要求サムネイル</param>
        /// <param name="i_item">アイテム</param>
        /// <returns>指定アイテムのプロパティリスト</returns>
        internal IList<CDtItemProperty> GetItemProperties(
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtItem i_item)
        {
            // The whole item is loaded through GetItem, so the same validation, type probing and
            // thumbnail work apply here. The result lists basic properties first, then extended
            // ones, with capacity sized to hold both.
            CDtItem item = GetItem(i_requestingProperties, i_thumbnailsRequest, i_item);
            List<CDtItemProperty> properties = new List<CDtItemProperty>(item.BasicProperties.Count + item.ExtendProperties.Count);
            properties.AddRange(item.BasicProperties);
            properties.AddRange(item.ExtendProperties);
            return properties;
        }

        /// <summary>
        /// アイテムのプロパティを更新する。
        /// </summary>
        /// <param name="i_item">更新するアイテム</param>
        /// <param name="i_properties"> アイテムに更新するプロパティ。
        ///  名前と拡張子のプロパティは更新対象から除外する。
        ///  ディレクトリの場合は何もしない。
        /// </param>
        /// <param name="i_isUpload">アップロード時の更新か</param>
        /// <exception cref="CDtDuplicatedException">指定アイテムに対して更新不可されている属性を使った場合</exception>
        /// <exception cref="CDtBadParameterException">不手際により i_item （id含む)　 or i_properties に変な値をコアから入力で渡した場合</exception>
        /// <exception cref="CDtUnauthorizedAccessException">不手際でアイテムが存在しない。またはアクセス権限がない。壊れている等エラー時に発生する。</exception>
        /// <exception cref="CDtNoSpaceException">ハードディスクの容量不足</exception>
        /// <exception cref="CDtDirectoryPostableException">ディレクトリにある IFW　要素が ABOX パスの最大値を超える場合（JOBによる登録）</exception>
        /// <exception cref="CDtLocalUnauthorizedAccessException">不手際で権限がない。</exception>
        internal void UpdateItemProperties(CDtItem i_item, IList<CDtItemProperty> i_properties, Boolean i_isUpload)
        {
            // All three validators run before the input list is copied or inspected.
            CDtArgumentValidator.ValidateItemLocation(m_libSetting, i_item);
            CDtArgumentValidator.ValidateUpdatePropertiesArgument(i_properties);
            CDtArgumentValidator.ValidateDateTimeArgument(i_properties);

            // Working on a copy lets name and extension be removed without altering the caller's
            // list.
            IList<CDtItemProperty> cutProperties = new List<CDtItemProperty>(i_properties);

            // SingleOrDefault throws InvalidOperationException if two properties share the key, so
            // a duplicated name or extension entry fails here before anything is written.
            CDtItemProperty name = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.Name");
            CDtItemProperty extension = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.FileExtension");

            if (name != null)
            {
                cutProperties.Remove(name);
            }
            if (extension != null)
            {
                cutProperties.Remove(extension);
            }

            // The item is passed both as source and as target. updateIwzFile returns without
            // writing for non-files or for an empty remaining list, so a request carrying only
            // name and extension changes nothing.
            updateIwzFile(i_item, i_item, cutProperties, i_isUpload);
        }

        #region Ⅰ／Ｏ依存しない内部使用メソッド群
        /// <summary>
        /// サムネイル返却情報付き IDirectoryInfo 配列を FileItem 配列に変換する。
        /// </summary>
        /// <param name="i_dirInfos">サムネイル返却情報付き IDirectoryInfo 配列</param>
        /// <param name="o_hitList">絞り込みワークリスト</param>
        private static void filterDirectory(
            CDtDirectoryInfo[] i_dirInfos
        ,   ref IList<CDtAbstractItemData> o_hitList
            )
        {
            // Each directory is handled on its own. An access or DMS exception on one directory is
            // logged and that directory skipped, so one unreadable entry does not fail the whole
            // listing; directories rejected by EnableDirectory are also left out.
            for (int iCount = 0; iCount < i_dirInfos.Length; iCount++)
            {
                try
                {
                    if (!EnableDirectory(i_dirInfos[iCount]))
                    {
                        continue;
                    }
                    o_hitList.Add(new CDtDirectoryInfoData(i_dirInfos[iCount]));
                }
                catch (UnauthorizedAccessException ignore)
                {
                    LogIgnoreException(ignore);
                }
                catch (CDtDMSException ignore)
                {
                    LogIgnoreException(ignore);
                }
            }
        }

        /// <summary>
        /// サムネイル返却情報付き IFileInfo 配列を FileItem 配列に変換する。
        /// </summary>
        /// <param name="i_fileInfos">サムネイル返却情報付き IFileInfo 配列</param>
        /// <param name="o_hitList">絞り込みワークリスト</param>
        private static void filterFile(
            CDtFileInfo[] i_fileInfos
        ,   ref IList<CDtAbstractItemData> o_hitList
            )
        {
            // The first pass indexes side files by full name so the second pass can find them by
            // appending an extension to each main file's name. Side-file extensions are matched
            // ignoring case here.
            Dictionary<string, CDtFileInfo> filterWork = new Dictionary<string, CDtFileInfo>();
            foreach (CDtFileInfo fileInfo in i_fileInfos)
            {
                if (fileInfo.Extension.Equals(".iwf", StringComparison.OrdinalIgnoreCase)
                || fileInfo.Extension.Equals(".iwfl", StringComparison.OrdinalIgnoreCase)
                || fileInfo.Extension.Equals(".iwfu", StringComparison.OrdinalIgnoreCase)
                    )
                {
                    filterWork.Add(fileInfo.Name, fileInfo);
                }
            }
            for (int i = 0; i < i_fileInfos.Length; i++)
            {
                CDtFileInfo jobFileInfo = i_fileInfos[i];
                // enableFile drops side files, temporary files and other excluded entries, so only
                // main files get a data entry.
                if (!enableFile(jobFileInfo))
                {
                    continue;
                }
                // Each side file is optional, and a missing one is passed as null. For a main file
                // a.tif the lookups are a.tif.iwf, a.tif.iwfl and a.tif.iwfu; the dictionary key
                // is case-sensitive, so a.tif.IWF is not paired.
                CDtFileInfo jobMetaDataFile = filterWork.ContainsKey(jobFileInfo.Name + ".iwf")
                                                    ? filterWork[jobFileInfo.Name + ".iwf"] : null;
                CDtFileInfo jobFaxSpecDataFile = filterWork.ContainsKey(jobFileInfo.Name + ".iwfl")
                                                    ? filterWork[jobFileInfo.Name + ".iwfl"] : null;
                CDtFileInfo jobFaxUpdateDataFile = filterWork.ContainsKey(jobFileInfo.Name + ".iwfu")
                                                    ? filterWork[jobFileInfo.Name + ".iwfu"] : null;

                CDtFileInfoData jobData = new CDtFileInfoData(
                    jobFileInfo
                ,   jobMetaDataFile
                ,   jobFaxSpecDataFile
                ,   jobFaxUpdateDataFile
                    );
                o_hitList.Add(jobData);
            }
        }

        /// <summary>
        /// アイテム列挙向けのフィルタリングを行い、採用可能か可否判定を呼び出し元へ返却する。
        /// </summary>
        /// <param name="i_fileInfo">サムネイル返却情報付き IFileInfo</param>
        /// <returns>採用可能フラグ（true:採用可能、false:除外かつCoreへ返却しない）</returns>
        private static Boolean enableFile(CDtFileInfo i_fileInfo)
        {
            // Exclusion checks run in order: side files, temp and lock files, .iwaefo, Thumbs.db,
            // then the access-attribute check. The first match returns false. The .iwf and .iwu
            // tests use String.Equals without a comparison type, which is ordinal and
            // case-sensitive, so they exclude only lower-case extensions.
            try
            {
                string extension = i_fileInfo.Extension;

                //ファイルシステム層が知る必要がない専用ファイル
                if (extension.Equals(".iwf"))
                {
                    return false;
                }
                else if (extension.Equals(".iwu"))
                {
                    return false;
                }
                else if (extension.Equals(".iwfl", StringComparison.OrdinalIgnoreCase)
                    || extension.Equals(".iwfu", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                //一時ファイル
                if (extension.Equals(".tmp", StringComparison.OrdinalIgnoreCase)
                    || extension.Equals(".~lock", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                if (extension.Equals(".iwaefo", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                if (i_fileInfo.Name.Equals("Thumbs.db", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                if (!CDtFileAccessRightsLocal.EnableAttributes(i_fileInfo))
                {
                    return false;
                }
            }
            catch (PathTooLongException ignore)
            {
                LogIgnoreException(ignore);
                return false;
            }
            return true;
        }
        #endregion
        #region Ⅰ／Ｏ依存しない子メソッド群
        /// <summary>
        /// 指定位置の Item に含まれる保存場所パスをキャビネットパスから直打ち保存場所に変換する（直打値がすでに入っていれば何もしない）。
        /// XCabinetの規約として、キャビネットパスを指定したのであれば直値スラッシュnbspに、
        /// 省略した場合はすでに直値アドレスが入っている。
        /// </summary>
        /// <param name="i_item">指定位置の Item<para />
        /// キャビネットパスのみなのか、cabinetpath/entrypath/ 実際のパスまで自分でくっつけた形式なのかＸｃａｂｉｎｅｔの仕様。
        /// </param>
        private void refineItemLocationCase(CDtItem i_item)
        {
            // The cabinet path and the location both pass through ReplaceSlashFromEn before a
            // case-insensitive prefix test. On a match, the location's prefix is replaced by the
            // cabinet path exactly as configured and the rest is kept. For example, cabinet C:\Cab
            // and location c:\cab\a\b.tif become C:\Cab\a\b.tif.
            if (i_item == null)
            {
                throw CDtArgumentException.NewInstance("i_item is null.");
            }
            String cLocationCase = m_libSetting.CabinetPath;
            string cLocationKey = CDtCommonFunctions.ReplaceSlashFromEn(cLocationCase);

            if (CDtCommonFunctions.ReplaceSlashFromEn(i_item.Location).StartsWith(cLocationKey, StringComparison.OrdinalIgnoreCase))
            {
                i_item.Location = cLocationCase + i_item.Location.Substring(cLocationCase.Length);
            }
        }

        /// <summary>
        /// 指定アイテムを返却する。
        /// </summary>
        /// <param name="i_item">指定アイテム</param>
        /// <returns>アイテム</returns>
        private CDtItem getLibraryItem(CDtItem i_item)
        {
            // Called from GetItem only for LIBRARY items. When cabinet properties are configured,
            // they replace the item's default properties.
            CDtLibraryItem libraryItem = new CDtLibraryItem(i_item.Location);
            if (i_item.FileType != DtItemType.LIBRARY)
            {
                return libraryItem;
            }
            //ライブラリアイテムの場合、ライブラリ設定のキャビネットプロパティでアイテム情報を埋める。
            IList<CDtItemProperty> cabinetItemProperties = m_libSetting.CabinetProperties;
            // Without cabinet properties, the item keeps whatever properties its constructor gave
            // it.
            if (cabinetItemProperties == null)
            {
                return libraryItem;
            }
            //プロパティをクリア
            libraryItem.BasicProperties.Clear();
            libraryItem.ExtendProperties.Clear();
            // Cabinet properties are sorted by property type into the basic and extended lists;
            // properties of any other type are dropped.
            foreach (CDtItemProperty prop in cabinetItemProperties)
            {
                if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.BASIC_ITEM_PROPERTY)
                {
                    libraryItem.BasicProperties.Add(prop);
                }
                else if (prop.ItemProprtyTypeELROVO == DtItemProprtyType.EXTENSION_ITEM_PROPERTY)
                {
                    libraryItem.ExtendProperties.Add(prop);
                }
            }
            return libraryItem;
        }

        /// <summary>
        /// 指定アイテムアイテムのファイルタイプが不明な場合、ファイルシステムからファイルタイプを探し返却する。
        /// </summary>
        /// <param name="i_judgeItem">指定アイテム</param>
        /// <returns>アイテム</returns>
        /// <exception cref="CDtDMSArgumentException">Ｃｏｒｅからの仕様に対してBadオブジェクト（Null,empty(完全　0文字列)</exception>
        private static DtItemType getItemTypeIfUnknown(CDtItem i_judgeItem)
        {
            // Only an UNKNOWN type is probed, and a known type is returned unchanged. The item
            // itself is not modified. A file wins over a directory, and if neither exists at the
            // path the result stays UNKNOWN.
            if (i_judgeItem == null || string.IsNullOrEmpty(i_judgeItem.Location))
            {
                throw CDtDMSArgumentException.NewInstance("Parameter error has occurred. i_unknownItem is null or empty.");
            }
            DtItemType fileType = i_judgeItem.FileType;

            if (i_judgeItem.FileType == DtItemType.UNKNOWN)
            {
                string path = CDtItemTransfer.GetAbsoluteFilePath(i_judgeItem.Location);
                if (File.Exists(path))
                {
                    fileType = DtItemType.FILE;
                }
                else if (Directory.Exists(path))
                {
                    fileType = DtItemType.FOLDER;
                }
            }
            return fileType;
        }
        #endregion
    }
}
