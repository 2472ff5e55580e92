/*
 * Static helpers wrap calls to an IDtProtocolHandler with null guards and status logging.
 * GetCabinetCapability finds the capability either from the library item directly or by walking up
 * from a folder path to the nearest item of type LIBRARY. Upload and CheckIn first refresh the
 * cabinet's restriction data from the same handler and run the name checks on that data, then
 * forward to the handler. GetItem forwards a lookup, and AllThumbnailsRequest supplies a request
 * with every thumbnail size enabled.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.HotFolder.AutoImport
{
    /// <summary>
    /// HotFolderでのアップロード結果
    /// </summary>
    public enum DtHFUploadResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,

        /// <summary>
        /// 失敗処理(メッセージなし＋次のファイルへ)
        /// </summary>
        FailureNoMsgNextFile,

        /// <summary>
        /// 失敗処理(失敗メッセージ＋次のファイルへ)
        /// </summary>
        FailureNextFile,

        /// <summary>
        /// 失敗処理(失敗メッセージ＋処理終了)
        /// </summary>
        FailureEndUpload,
    }

    /// <summary>
    /// Holds no state besides its logger, so its methods can be called from anywhere without setup.
    /// </summary>
    public static class CDtProtocolHandlerHelper
    {
        /// <summary>
        /// ログレベル(ステータス)
        /// </summary>
        private const uint LOG_LEVEL_STATUS = 15;

        /// <summary>
        /// Logger
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("MHA");

        /// <summary>
        /// サムネイル取得リクエストをすべて"true"で作成
        /// </summary>
        [CLSCompliant(false)]
        public static CDtThumbnailsRequest AllThumbnailsRequest
        {
            get
            {
                // A new request object is built on each read, so a caller that changes one does
                // not affect requests others obtained.
                return new CDtThumbnailsRequest()
                {
                    Thumbnails_L = true,
                    Thumbnails_M = true,
                    Thumbnails_S = true
                };
            }
        }

        /// <summary>
        /// キャビネット機能を取得する
        /// </summary>
        /// <param name="i_protocolHandler">プロトコルハンドラ</param>
        /// <param name="i_folderPath">パス</param>
        /// <returns>キャビネット機能</returns>
        [CLSCompliant(false)]
        public static CDtCabinetCapability GetCabinetCapability(IDtProtocolHandler i_protocolHandler, string i_folderPath)
        {
            // The trace is written before the null check, so even a call with a null handler
            // leaves a log line; that call returns null.
            s_logger.LogComment(LOG_LEVEL_STATUS, "IDtProtocolHandler:GetCabinetCapability at {0} :{1}", MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, i_folderPath);

            if (i_protocolHandler == null)
            {
                return null;
            }

            CDtCabinetCapability cabinetCapability = null;

            CDtItem item = null;

            CDtItem cabinet = null;

            // When the library registered under the handler's CabinetPath has LibraryType 3, the
            // capability is read from a LIBRARY item for that path and no walk takes place.
            if (CDtLibraryManager.GetInstance().GetLibrary(i_protocolHandler.CabinetPath).LibraryType == 3)
            {
                item = CDtCommonDataUtility.CreateItem(
                        i_protocolHandler.CabinetPath,
                        DtItemType.LIBRARY);

                cabinetCapability = i_protocolHandler.GetCabinetCapability(item);
            }
            else
            {
                item = CDtCommonDataUtility.CreateItem(
                        i_protocolHandler.CabinetPath,
                        DtItemType.FILE);

                // Otherwise the cabinet path itself is fetched as a FILE item, and the FileType
                // the handler reports decides whether a walk up the folder tree is needed.
                cabinet = i_protocolHandler.GetItem(
                                                      null,
                                                      null,
                                                      item);

                string folderPath = i_folderPath;
                // The walk starts at i_folderPath, not at CabinetPath, and checks each ancestor in
                // turn.
                if (cabinet.FileType == DtItemType.FOLDER)
                {
                    int backSeparatorIndex = 0;
                    do
                    {
                        item = null;
                        cabinet = null;

                        item = CDtCommonDataUtility.CreateItem(
                                folderPath,
                                DtItemType.FILE);

                        cabinet = i_protocolHandler.GetItem(
                                                              null,
                                                              null,
                                                              item);

                        // The nearest ancestor reported as LIBRARY supplies the capability, and
                        // the walk stops there.
                        if (cabinet.FileType == DtItemType.LIBRARY)
                        {
                            cabinetCapability = i_protocolHandler.GetCabinetCapability(cabinet);
                            break;
                        }

                        string noSeparatorFolderPath = CDtBrowserPathUtility.RemoveLastSeparator(folderPath);
                        backSeparatorIndex = noSeparatorFolderPath.LastIndexOf("/", System.StringComparison.OrdinalIgnoreCase);
                        // Cuts back to the parent path: from a stripped path "/a/b", the last
                        // slash is at index 2, so the next path is "/a". From "/a" the index is 0,
                        // so "/a" is the last level examined, and the method returns null if no
                        // level was a LIBRARY.
                        folderPath = noSeparatorFolderPath.Substring(0, backSeparatorIndex);
                    }
                    while (backSeparatorIndex > 0);
                }
                else
                {
                    // A cabinet item that is not a folder supplies the capability itself.
                    cabinetCapability = i_protocolHandler.GetCabinetCapability(cabinet);
                }
            }

            return cabinetCapability;
        }

        /// <summary>
        /// 登録メソッド
        /// </summary>
        /// <param name="i_cabinet">キャビネットの情報</param>
        /// <param name="i_protocolHandler">接続先コネクションリスト</param>
        /// <param name="i_sourcePath">ソースパス</param>
        /// <param name="i_destItem">Destアイテム</param>
        /// <param name="i_force">強制フラグ</param>
        /// <param name="i_bUpdateThumbnailCache">サムネ更新フラグ</param>
        /// <param name="i_properties">登録属性</param>
        [CLSCompliant(false)]
        public static void Upload(
                        CDtHotFolderCabinet i_cabinet,
                        IDtProtocolHandler i_protocolHandler,
                        string i_sourcePath,
                        CDtItem i_destItem,
                        bool i_force,
                        bool i_bUpdateThumbnailCache,
                        IList<CDtItemProperty> i_properties
                        )
        {
            // If the cabinet, handler or destination item is null, the method returns without
            // uploading and without any error. The source path and the properties are not checked
            // here.
            if (i_cabinet != null &&
                i_protocolHandler != null &&
                i_destItem != null)
            {
                // The restriction data is reloaded from this handler just before the name check,
                // so the rules applied are those of the library being uploaded to, not those of an
                // earlier call.
                i_cabinet.SetRestrictData(i_protocolHandler);
                CDtRestrictDataHelper.FolderFileNameCheck(i_cabinet.RestrictData, i_destItem);

                s_logger.LogComment(LOG_LEVEL_STATUS, "IDtProtocolHandler:Upload {0} -> {1} at {2}", i_sourcePath, i_destItem.Location, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                i_protocolHandler.Upload(
                                        i_sourcePath,
                                        i_destItem,
                                        i_force,
                                        i_bUpdateThumbnailCache,
                                        i_properties);
            }
        }

        /// <summary>
        /// アイテムを取得する
        /// </summary>
        /// <param name="i_protocolHandler">プロトコルハンドラ</param>
        /// <param name="i_requestingProperties">取得情報</param>
        /// <param name="i_thumbnail">サムネイルリクエスト</param>
        /// <param name="i_item">アイテム</param>
        /// <returns>アイテム</returns>
        [CLSCompliant(false)]
        public static CDtItem GetItem(
            IDtProtocolHandler i_protocolHandler,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnail,
            CDtItem i_item)
        {
            // Returns null without logging when either argument is null; otherwise the handler's
            // result is passed back unchanged.
            if (i_item == null || i_protocolHandler == null)
            {
                return null;
            }

            s_logger.LogComment(LOG_LEVEL_STATUS, "IDtProtocolHandler:GetItem {0} at {1}", i_item.Location, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            return i_protocolHandler.GetItem(i_requestingProperties, i_thumbnail, i_item);
        }

        /// <summary>
        /// チェックイン
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_protocolHandler">プロトコルハンドラ</param>
        /// <param name="i_item">アイテム</param>
        /// <param name="i_versionUpType">バーション番号のアップ方法</param>
        /// <param name="i_checkinComment">チェックインコメント</param>
        /// <returns>チェックイン後のアイテム</returns>
        [CLSCompliant(false)]
        public static CDtItem CheckIn(
                                      CDtHotFolderCabinet i_cabinet,
                                      IDtProtocolHandler i_protocolHandler,
                                      CDtItem i_item,
                                      DtVersionType i_versionUpType,
                                      string i_checkinComment)
        {
            // 前後の空白文字(全角スペース・タブを含む)をトリミングする
            string strCheckinComment = i_checkinComment;
            if (!string.IsNullOrEmpty(strCheckinComment))
            {
                char[] trimChars = { ' ', '\u3000', '\t' };
                strCheckinComment = strCheckinComment.Trim(trimChars);
            }

            // With any of the three arguments null, no check runs and nothing is checked in; the
            // caller gets null.
            if (i_cabinet == null || i_protocolHandler == null || i_item == null)
            {
                return null;
            }

            i_cabinet.SetRestrictData(i_protocolHandler);
            CDtRestrictDataHelper.FolderFileNameCheck(i_cabinet.RestrictData, i_item);
            // The comment check sees the trimmed text, so surrounding blanks do not count toward
            // what the restriction data validates.
            CDtRestrictDataHelper.DocumentVersionCommentCheck(i_cabinet.RestrictData, strCheckinComment);

            s_logger.LogComment(LOG_LEVEL_STATUS, "IDtProtocolHandler:CheckIn {0} at {1}", i_item.Location, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            // The trimmed comment, not the caller's original, is what the handler stores.
            return i_protocolHandler.CheckIn(i_item, i_versionUpType, strCheckinComment);
        }
    }
}
