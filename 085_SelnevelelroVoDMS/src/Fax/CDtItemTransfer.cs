/*
 * Builds the item lists and thumbnails that the Fax handler returns. GetCutoutList turns raw item
 * data into at most a requested number of items, skips entries that raised exceptions, and
 * rewrites the paging key to the next offset or to null. GetAbsoluteFilePath checks that a
 * location is a well-formed URI and then converts it to a file-system path. SettingThumbNail uses
 * that path to find each file and, for each requested size, attaches a frozen bitmap under a fixed
 * property name. Rendering is handed to the CDtThumbnailCreator held by the instance, and
 * rendering failures are swallowed rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Security.Permissions;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using UTIL = Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.Fax
{
    /// <summary>
    /// 移送用のアイテムクラス群
    /// </summary>
    internal class CDtItemTransfer
    {
        #region 定数

        /// <summary>
        /// 大きいサムネイルのサイズ
        /// </summary>
        public static readonly Size LARGE_THUMBNAIL_SIZE = new Size(256, 256);

        /// <summary>
        /// 中くらいのサムネイルのサイズ
        /// </summary>
        public static readonly Size MEDIUM_THUMBNAIL_SIZE = new Size(96, 96);

        /// <summary>
        /// 小さいサムネイルのサイズ
        /// </summary>
        public static readonly Size SMALL_THUMBNAIL_SIZE = new Size(48, 48);

        #endregion

        #region メンバ

        /// <summary>ログＩＦ</summary>
        private CIwLogger m_logger;

        /// <summary>
        /// サムネイル作成クラス
        /// </summary>
        protected CDtThumbnailCreator m_thumbnailCreator = new CDtThumbnailCreator();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtItemTransfer()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logger">ログIF</param>
        internal CDtItemTransfer(CIwLogger i_logger)
        {
            // The logger stays null when the parameterless constructor is used; GetCutoutList
            // checks for that before logging.
            m_logger = i_logger;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// アイテムリストを取得(ページング対応)
        /// </summary>
        /// <param name="i_list">アイテム情報領域からのアイテムリスト</param>
        /// <param name="io_pagingKey">ページキー　nullの場合、次情報無し　※ページキーはファイルシステムでは必要な情報なので、削除しないこと</param>
        /// <param name="i_maxCount">１リクエストで返却する最大アイテム数</param>
        /// <param name="i_requestingProperties">属性</param>
        /// <param name="i_environment">DMSプロトコルハンドラ環境</param>
        /// <returns>アイテムクラスのリスト</returns>
        public IList<CDtItem> GetCutoutList(IList<CDtAbstractItemData> i_list, ref string io_pagingKey, int i_maxCount
            , IList<CDtItemProperty> i_requestingProperties, CDtLibrarySettings i_environment)
        {
            IList<CDtItem> itemList = new List<CDtItem>();
            // index holds the position in i_list of the last item added, or -1 if none was added,
            // and it decides the paging key below.
            int index = -1;
            for (int idx = 0; idx < i_list.Count; idx++)
            {
                // RaisedException is read after GetItem, so a failure recorded while building the
                // item is caught below, and the item's Location is still available for the log.
                var item = i_list[idx].GetItem(i_requestingProperties, i_environment.PropertyDefinition, true);

                if (i_list[idx].RaisedException != null)
                {
                    if (null != m_logger)
                    {
                        m_logger.LogError("Any exception is occured.(" + item.Location + ")");
                        m_logger.LogErrorException(i_list[idx].RaisedException);
                    }
                    // Failed entries are skipped and do not count toward i_maxCount.
                    continue;
                }

                // The limit is tested before adding, so with i_maxCount 0 nothing is added and the
                // paging key becomes null.
                if (i_maxCount <= itemList.Count)
                {
                    break;
                }
                itemList.Add(item);
                index = idx;
            }

            // ページキーの形式は「数値」
            if (index >= 0 && index < i_list.Count - 1)
            {
                // Example: with an incoming key worth 10, 50 entries, a limit of 20 and no
                // failures, entries 0 to 19 are added, index is 19 and the new key is 10 + 19 + 1
                // = 30. The key is also set when every entry after index was skipped for an
                // exception.
                io_pagingKey = (CDtItemListClient.GetPagingKey(io_pagingKey) + index + 1).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // Null tells the caller there is no next page, because either nothing was added or
                // the last entry of i_list was added.
                io_pagingKey = null;
            }

             return itemList;
        }

        /// <summary>
        /// locationパラメータから実際のファイルシステムのパスを取得する
        /// </summary>
        /// <param name="i_locationString">locationパラメータ文字列</param>
        /// <returns>実際のファイルシステムのパス</returns>
        public static string GetAbsoluteFilePath(string i_locationString)
        {
            Uri location = null;
            try
            {
                // The Uri is built only to reject malformed input; the conversion below uses the
                // original string.
                location = new Uri(i_locationString);
            }
            catch (UriFormatException u)
            {
                // A malformed location is reported as a not-found exception that wraps the
                // UriFormatException.
                throw CDtDMSNotFoundException.NewInstance("illegal argument location path:=" + i_locationString + ", uri:=" + location, u);
            }

            return UTIL.CDtCommonItemOperation.LocationToPathFullName(i_locationString);
        }

        /// <summary>
        /// エンジンパスの配下に存在するパスかを判定する。
        /// </summary>
        /// <param name="i_fileSystemPath">ファイルシステムのパス</param>
        /// <param name="i_environment">DMSプロトコルハンドラ環境</param>
        /// <returns>エンジンパスの配下に存在する場合はtrue</returns>
        public static bool IsInnerCabinetPath(string i_fileSystemPath, CDtLibrarySettings i_environment)
        {
            // A missing environment returns false. The rest is 052 CDtFileSystemUtility's test:
            // a missing path or cabinet gives false, and the separator-bounded prefix test is
            // made ignoring case after the same slash conversion on both sides.
            return i_environment != null
                && UTIL.CDtFileSystemUtility.IsInnerCabinetPath(i_fileSystemPath, i_environment.CabinetPath);
        }

        /// <summary>
        /// サムネイルを設定する
        /// </summary>
        /// <param name="io_itemList">サムネイルを設定するアイテムリスト</param>
        /// <param name="i_thumbnailsRequest">サムネイルのリクエスト</param>
        /// <param name="i_itemPropertyDefinition">キャビネット、フォルダ、ファイルのプロパティの定義情報</param>
        public void SettingThumbNail(IList<CDtItem> io_itemList, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
        {
            if (null != i_thumbnailsRequest)
            {
                for (int i = 0; i < io_itemList.Count; i++)
                {
                    // Folders get no thumbnail; every other item is passed on as a CDtFileItem.
                    if (io_itemList[i].FileType != DtItemType.FOLDER)
                    {
                        SettingThumbNail(io_itemList[i] as CDtFileItem, i_thumbnailsRequest, i_itemPropertyDefinition);
                    }
                }
            }
        }

        /// <summary>
        /// サムネイルを設定する
        /// </summary>
        /// <param name="io_item">サムネイルを設定するファイルアイテム</param>
        /// <param name="i_thumbnailsRequest">サムネイルのリクエスト</param>
        /// <param name="i_itemPropertyDefinition">キャビネット、フォルダ、ファイルのプロパティの定義情報</param>
        public void SettingThumbNail(CDtFileItem io_item, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
        {
            if (null != i_thumbnailsRequest)
            {
                // The path is resolved once and shared by all three sizes; an invalid location
                // throws here before any thumbnail is made.
                string absoluteFilePath = GetAbsoluteFilePath(io_item.Location);

                // Each size flag is tested on its own, so one request can attach up to three
                // thumbnails to the item.
                if (i_thumbnailsRequest.Thumbnails_S)
                {
                    SettingThumbnail(io_item, absoluteFilePath, "Selnevel.elroVo.ThumbnailS", SMALL_THUMBNAIL_SIZE, i_itemPropertyDefinition);
                }
                if (i_thumbnailsRequest.Thumbnails_M)
                {
                    SettingThumbnail(io_item, absoluteFilePath, "Selnevel.elroVo.ThumbnailM", MEDIUM_THUMBNAIL_SIZE, i_itemPropertyDefinition);
                }
                if (i_thumbnailsRequest.Thumbnails_L)
                {
                    SettingThumbnail(io_item, absoluteFilePath, "Selnevel.elroVo.ThumbnailL", LARGE_THUMBNAIL_SIZE, i_itemPropertyDefinition);
                }
            }
        }

        /// <summary>
        /// サムネイルをアイテムに設定する。
        /// </summary>
        /// <param name="io_item">サムネイルを設定するアイテム</param>
        /// <param name="absoluteFilePath">ファイルの絶対パス</param>
        /// <param name="propertyName">属性名</param>
        /// <param name="size">サムネイルのサイズ</param>
        /// <param name="i_itemPropertyDefinition">プロパティ定義情報</param>
        private void SettingThumbnail(CDtFileItem io_item, string absoluteFilePath, string propertyName, Size size, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition)
        {
            // GetThumbnail returns an object even when rendering fails, with a null image in that
            // case, and that object is stored like any other.
            CDtThumbnail thumbnail = GetThumbnail(absoluteFilePath, size);
            if (null != thumbnail)
            {
                // SingleOrDefault throws if the item already holds more than one property with
                // this name.
                CDtItemProperty prop = io_item.BasicProperties.SingleOrDefault(x => x.Item == propertyName);
                if (prop == null)
                {
                    var desc = i_itemPropertyDefinition.GetBasicItemProperty(propertyName);

                    // A missing property is created from the cabinet's definition, copied without
                    // its value, so it carries the definition's metadata.
                    CDtItemProperty newProp = desc.CloneExceptValue();
                    newProp.Value = thumbnail;
                    io_item.BasicProperties.Add(newProp);
                }
                else
                {
                    prop.Value = thumbnail;
                }
            }
        }

        /// <summary>
        /// 指定されたファイルパスのサムネイル画像作成
        /// </summary>
        /// <param name="i_absoluteFilePath">絶対パス</param>
        /// <param name="i_size">サイズ</param>
        /// <returns>サムネイル</returns>
        public CDtThumbnail GetThumbnail(string i_absoluteFilePath, Size i_size)
        {
            CDtThumbnail result = new CDtThumbnail();
            result.Thumbnail = null;

            // Any exception from rendering is swallowed, which leaves result.Thumbnail null.
            try
            {
                BitmapSource bmpSrc = GetBitmapSource(i_absoluteFilePath, i_size);

                if (null != bmpSrc)
                {
                    // Freezing makes the bitmap read-only so it can be used from other threads;
                    // CanFreeze guards against the exception Freeze throws when a bitmap cannot be
                    // frozen.
                    if (bmpSrc.CanFreeze)
                    {
                        bmpSrc.Freeze();
                    }
                    result.Thumbnail = bmpSrc;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// サムネイル作成
        /// </summary>
        /// <param name="i_absoluteFilePath">絶対パス</param>
        /// <param name="i_requestSize">指定されたサムネイルのサイズ</param>
        /// <returns>生成サムネイル</returns>
        [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
        private BitmapSource GetBitmapSource(string i_absoluteFilePath, Size i_requestSize)
        {
            // The attribute on this method demands unmanaged-code permission from callers before
            // the creator is invoked.
            return this.m_thumbnailCreator.GetThumbnailSource(i_absoluteFilePath, i_requestSize);
        }
        #endregion
    }
}
