/*
 * Static helpers that read and update the document database behind a cabinet's library. Each query
 * method first rejects null input and any library that fails
 * CDtCommonFunctions.IsSMBUsedDBLibrary. It then asks the cabinet's DB manager only when
 * CanUseDBData is true, and returns a fallback value otherwise. SetCrawlState and UpdateDbCache do
 * not use the DB manager; they send their data over IPC through the getter from
 * CDtDbmUtility.GetExtendedInfo. The fallback differs per method: -1 for GetDocumentCount, 0 for
 * both GetLibDocumentCount overloads, an empty dictionary, null, or false, so each caller must
 * check for its own method's value.
 */
using Selnevel.elroVo.Browser.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility;
using System.IO;
using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;
using Selnevel.elroVo.DMS.DBManager.DAO.SMB.ProtocolHandler;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using System.Collections.Specialized;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// [CDtDBAccessHelper] 
    /// - このクラスは、DBアクセス共通クラスです。
    /// </summary>
    public static class CDtDBAccessHelper
    {
        #region メソッド

        #region public method

        /// <summary>
        /// [GetDocumentCount] 
        ///  - 指定されたラベルにあるアイテムのドキュメント件数を取得するメソッドです。
        /// [備考]
        ///  - なし
        /// </summary>
        /// <returns>
        ///  [空白] : 取得失敗又はDBが無効です。
        ///  [空白以外] : 指定されたラベルのドキュメント件数
        ///  
        /// [Comments]
        ///  
        /// [Return]
        /// </returns>
        /// <exception cref="Exception">
        /// [int]
        /// </exception>
        /// <param name="i_cabinet">検索対象となるキャビネット情報です。</param>
        /// <param name="i_item">ドキュメント件数を取得したいラベル</param>
        /// <remarks>
        /// @date 2015/01/09
        /// ・目的：リリース三種対応改修 
        /// </remarks>
        [CLSCompliant(false)]
        public static int GetDocumentCount(CDtCabinet i_cabinet, CDtItem i_item)
        {
            // Any missing input returns -1 rather than 0, so a caller can tell "no count
            // available" from a label that holds zero documents.
            if (i_cabinet == null || i_cabinet.LibraryData == null || i_item == null)
            {
                return -1;
            }
            // A library for which IsSMBUsedDBLibrary is false has no database to ask, so the same
            // -1 is returned.
            if (!CDtCommonFunctions.IsSMBUsedDBLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile, i_cabinet.LibraryData.LibraryMode))
            {
                return -1;
            }
            // Starts at -1 so that a library whose DB manager reports CanUseDBData as false still
            // yields -1.
            int i_docCount = -1;
            if (i_cabinet.GetDBManagerInstance().CanUseDBData)
            {
                // The manager counts documents for the item, using the property definitions that
                // the cabinet's protocol handler reports for that same item.
                i_docCount = i_cabinet.GetDBManagerInstance().GetDBDocCount(i_item, i_cabinet.ProtocolHandler.GetItemPropertyDefinitions(i_item));
            }

            return i_docCount;
        }

        /// <summary>
        /// [GetLibDocumentCount] 
        ///  - 指定されたキャビネットのルートフォルダ以下のドキュメント件数を取得するメソッドです。
        /// [備考]
        ///  - なし
        /// </summary>
        /// <returns>
        ///  [0] : 取得失敗又はDBが無効です。
        ///  [0以外] : 指定されたキャビネットのルートフォルダ以下のドキュメント件数
        ///  
        /// [Comments]
        ///  
        /// [Return]
        /// </returns>
        /// <exception cref="Exception">
        /// [int]
        /// </exception>
        /// <param name="i_cabinet">検索対象となるキャビネット情報です。</param>
        /// <remarks>
        /// @date 2015/01/09
        /// ・目的：リリース三種対応改修 
        /// </remarks>
        [CLSCompliant(false)]
        public static int GetLibDocumentCount(CDtCabinet i_cabinet)
        {
            // Unlike GetDocumentCount, this overload falls back to 0, so a failed lookup and an
            // empty library look the same to the caller.
            if (i_cabinet == null || i_cabinet.LibraryData == null)
            {
                return 0;
            }
            if (!CDtCommonFunctions.IsSMBUsedDBLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile, i_cabinet.LibraryData.LibraryMode))
            {
                return 0;
            }
            int i_docCount = 0;
            // Without usable DB data the count stays at 0.
            if (i_cabinet.GetDBManagerInstance().CanUseDBData)
            {
                // The library root path is turned into an item twice, once for the count and once
                // to fetch the property definitions; both items describe the same root folder.
                i_docCount = i_cabinet.GetDBManagerInstance().GetDBDocCount(CDtCommonDataUtility.CreateItem(i_cabinet.LibraryData.LibraryRootPath), i_cabinet.ProtocolHandler.GetItemPropertyDefinitions(CDtCommonDataUtility.CreateItem(i_cabinet.LibraryData.LibraryRootPath)));
            }

            return i_docCount;
        }

        /// <summary>
        /// [GetLibDocumentCount] 
        ///  - 指定されたキャビネットのルートフォルダ以下のドキュメント件数を取得するメソッド(効率化のための対応)です。
        /// [備考]
        ///  - なし
        /// </summary>
        /// <returns>
        ///  [0] : 取得失敗又はDBが無効です。
        ///  [0以外] : 指定されたキャビネットのルートフォルダ以下のドキュメント件数
        ///  
        /// [Comments]
        ///  
        /// [Return]
        /// </returns>
        /// <exception cref="Exception">
        /// [int]
        /// </exception>
        /// <param name="i_cabinet">検索対象となるキャビネット情報です。</param>
        /// <param name="i_limit">ドキュメント件数の上限値です。</param>
        /// <remarks>
        /// @date 2015/01/09
        /// ・目的：リリース三種対応改修 
        /// </remarks>
        [CLSCompliant(false)]
        public static int GetLibDocumentCount(CDtCabinet i_cabinet, int i_limit)
        {
            if (i_cabinet == null || i_cabinet.LibraryData == null)
            {
                return 0;
            }
            if (!CDtCommonFunctions.IsSMBUsedDBLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile, i_cabinet.LibraryData.LibraryMode))
            {
                return 0;
            }
            int i_docCount = 0;
            if (i_cabinet.GetDBManagerInstance().CanUseDBData)
            {
                // Same steps as the overload without a limit, except that i_limit is passed
                // unchanged to GetDBDocCount, which decides how it bounds the count.
                i_docCount = i_cabinet.GetDBManagerInstance().GetDBDocCount(CDtCommonDataUtility.CreateItem(i_cabinet.LibraryData.LibraryRootPath), i_limit, i_cabinet.ProtocolHandler.GetItemPropertyDefinitions(CDtCommonDataUtility.CreateItem(i_cabinet.LibraryData.LibraryRootPath)));
            }

            return i_docCount;
        }

        /// <summary>
        /// [GetNonCrawlTargetList] 
        ///  - DBに不登録となっているフォルダのフルパスの一覧を返却します
        /// [備考]
        ///  - なし
        /// </summary>
        /// <returns>
        ///  [空白] : 取得失敗又はDBが無効です。
        ///  [空白以外] : フルパスの配列
        ///  
        /// [Comments]
        ///  
        /// [Return]
        /// </returns>
        /// <exception cref="Exception">
        /// [IDictionary<string, int>]
        /// </exception>
        /// <param name="i_cabinet">検索対象となるキャビネット情報です。</param>
        /// <remarks>
        /// @date 2014/07/20
        /// ・変更理由：ドキュメント機能改善（DB更新抑止）対応のために、BrowserからDBクロール状態を設定する処理を追加 
        /// @date 2015/01/09
        /// ・変更理由：リリース三種対応改修
        /// </remarks>
        [CLSCompliant(false)]
        public static IDictionary<string, int> GetNonCrawlTargetList(CDtCabinet i_cabinet)
        {
            // Each early exit builds a new empty dictionary, so on these paths callers can
            // enumerate the result without a null check.
            if (i_cabinet == null || i_cabinet.LibraryData == null)
            {
                return new Dictionary<string, int>();
            }
            if (!CDtCommonFunctions.IsSMBUsedDBLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile, i_cabinet.LibraryData.LibraryMode))
            {
                return new Dictionary<string, int>();
            }
            Dictionary<string, int> i_nonCrawlTargetList = new Dictionary<string, int>();
            if (i_cabinet.GetDBManagerInstance().CanUseDBData)
            {
                // When DB data is usable, the empty dictionary is replaced by the manager's
                // non-crawl list.
                i_nonCrawlTargetList = i_cabinet.GetDBManagerInstance().GetDBNonCrawlList() as Dictionary<string, int>;
            }
            return i_nonCrawlTargetList;
        }

        /// <summary>
        /// [GetCrawlInfo] 
        /// 指定されたキャビネットのDBクロールの状態を取得します。クロール状態が終了の場合で、終了情報ファイルから終了状態が「中断」および「異常」の場合は、クロール情報を一時保存領域から復元し、終了情報ファイルを削除する処理を実行します。
        /// [備考]
        ///  - なし
        /// </summary>
        /// <returns>
        ///  クロール状態オブジェクト
        /// </returns>
        /// <param name="i_cabinet">検索対象となるキャビネット情報です。</param>
        /// <exception cref="Exception">
        /// [CDtCrawlInfo]
        /// </exception>
        /// <remarks>
        /// @date 2014/07/20
        /// ・変更理由：ドキュメント機能改善（DB更新抑止）対応のために、BrowserからDBクロール状態を設定する処理を追加 
        /// </remarks>
        [CLSCompliant(false)]
        public static CDtCrawlInfo GetCrawlInfo(CDtCabinet i_cabinet)
        {
            // This method also requires the cabinet to be connected, and every rejection returns
            // null, so callers must null-check the crawl info.
            if (i_cabinet == null || i_cabinet.LibraryData == null || !i_cabinet.IsConnected)
            {
                return null;
            }
            if (!CDtCommonFunctions.IsSMBUsedDBLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile, i_cabinet.LibraryData.LibraryMode))
            {
                return null;
            }
            CDtCrawlInfo i_dtCrawInfo = null;
            if (i_cabinet.GetDBManagerInstance().CanUseDBData)
            {
                // Here the cabinet's Address, not LibraryRootPath, identifies the library to the
                // DB manager and is also the item whose property definitions are fetched.
                i_dtCrawInfo = i_cabinet.GetDBManagerInstance().GetCrawlInfo(i_cabinet.Address, i_cabinet.ProtocolHandler.GetItemPropertyDefinitions(CDtCommonDataUtility.CreateItem(i_cabinet.Address)));
            }
            return i_dtCrawInfo;
        }

        /// <summary>
        /// [SetCrawlState] 
        ///  - クロール状態設定情報ファイルにDBクロール対象フォルダ一覧、DBクロール除外フォルダ一覧を記載します。
        /// [備考]
        ///  - i_cabinet.LibraryDataがnullまたは
        ///  - i_crawlTargetListがnullの場合は処理を行わない。
        ///  - i_nonCrawlTargetListがnullの場合は処理を行わない
        ///  - 両リストのカウントが0の場合は処理を行わない
        ///  - キャビネット情報がnullの場合は処理を行わない
        ///  - ラベルスマートブラウザでない場合は処理を行わない
        /// </summary>
        /// <returns>
        /// なし
        /// </returns>
        /// <param name="i_cabinet">ドキュメント件数を取得するキャビネット情報です。</param>
        /// <param name="i_crawlTargetList">DBクロール対象フォルダ一覧</param>
        /// <param name="i_nonCrawlTargetList">DBクロール除外フォルダ一覧</param>
        /// <exception cref="Exception">
        /// [void]
        /// </exception>
        /// <remarks>
        /// @date 2014/07/20
        /// ・変更理由：ドキュメント機能改善（DB更新抑止）対応のために、BrowserからDBクロール状態を設定する処理を追加 
        /// @date 2015/01/09
        /// ・変更理由：リリース三種対応改修
        /// </remarks>
        public static void SetCrawlState(CDtAbstractRootItemInfo i_cabinet, IList<string> i_crawlTargetList, IList<string> i_nonCrawlTargetList)
        {
            // The parameter is the abstract root item type, so any root item with LibraryData is
            // accepted, not only a CDtCabinet.
            if (i_cabinet == null || i_cabinet.LibraryData == null || i_crawlTargetList == null || i_nonCrawlTargetList == null)
            {
                return;
            }
            // Nothing is sent only when both lists are empty; one empty list together with a
            // non-empty one is still sent.
            if (i_crawlTargetList.Count == 0 && i_nonCrawlTargetList.Count == 0)
            {
                return;
            }
            if (!CDtCommonFunctions.IsSMBUsedDBLibrary(i_cabinet.LibraryData.ProtoclolHandlerAssemblyFile, i_cabinet.LibraryData.LibraryMode))
            {
                return;
            }
            // Unlike the query methods, there is no DB manager or CanUseDBData check here; the
            // request goes straight to the IPC getter.
            CDtExtendedInfoIpcGetter i_extendedGetter = CDtDbmUtility.GetExtendedInfo();
            CDtIpcCrawlSettingInfoArgument i_requestArg = new CDtIpcCrawlSettingInfoArgument();
            // The receiver gets a local path converted from the cabinet ID held in
            // LibraryRootPath.
            i_requestArg.LibraryPath = CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_cabinet.LibraryData.LibraryRootPath);
            i_requestArg.SetCrawlTargetList(i_crawlTargetList.ToArray());
            i_requestArg.SetNonCrawlTargetList(i_nonCrawlTargetList.ToArray());

            // StartNotificationProvidersByCrawlTargetSetting is called for the same local path
            // whether SetCrawlState succeeds or throws. On failure it runs before the bare throw,
            // which rethrows the original exception with its stack trace intact.
            try
            {
                i_extendedGetter.SetCrawlState(i_requestArg);
            }
            catch
            {
                CDtDBManagerUtility.StartNotificationProvidersByCrawlTargetSetting(CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_cabinet.LibraryData.LibraryRootPath));
                throw;
            }
            CDtDBManagerUtility.StartNotificationProvidersByCrawlTargetSetting(CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_cabinet.LibraryData.LibraryRootPath));

        }

        /// <summary>
        /// [IsMaxDbSizeOver] 
        ///  - Dbが最大サイズ以上となっているか、確認します。
        /// [備考]
        ///  - i_cabinet.LibraryDataがnullの場合
        /// </summary>
        /// <returns>
        /// bool型　True:Dbが最大サイズ以上　false:未満
        /// </returns>
        /// <param name="i_cabinet">キャビネット情報です。</param>
        /// <exception cref="Exception">
        /// [string]
        /// </exception>
        /// <remarks>
        /// @date 2014/07/20
        /// ・変更理由：ドキュメント機能改善（DB更新抑止）対応
        /// @date 2015/01/09
        /// ・変更理由：リリース三種対応改修
        /// </remarks>
        public static bool IsMaxDbSizeOver(CDtAbstractRootItemInfo i_cabinet)
        {
            bool i_isMaxDbSizeOver = false;
            // Only a CDtCabinet has a DB manager here; any other root item type fails the null
            // check and yields false.
            CDtCabinet cabinet = i_cabinet as CDtCabinet;
            if (cabinet == null || cabinet.LibraryData == null)
            {
                return i_isMaxDbSizeOver;
            }
            if (!CDtCommonFunctions.IsSMBUsedDBLibrary(cabinet.LibraryData.ProtoclolHandlerAssemblyFile, cabinet.LibraryData.LibraryMode))
            {
                return i_isMaxDbSizeOver;
            }
            if (cabinet.GetDBManagerInstance().CanUseDBData)
            {
                // The size check is made for the local path converted from the library root path's
                // cabinet ID.
                i_isMaxDbSizeOver = cabinet.GetDBManagerInstance().IsMaxDbSizeOver(CDtCommonFunctions.ConvertFromCabinetIdToLocalPath(i_cabinet.LibraryData.LibraryRootPath));
            }

            return i_isMaxDbSizeOver;
        }

        /// <summary>
        /// [UpdateDbCache] 
        ///  - Dbに補遺情報を更新する処理を行います。
        /// [備考]
        ///  - i_cabinet.LibraryDataがnullの場合
        /// </summary>
        /// <returns>
        /// なし
        /// </returns>
        /// <param name="i_libraryRootPath">ライブラリのルートパスです。</param>
        /// <param name="i_saveFilePath">保存対象ファイル</param>
        /// <param name="i_annotationTextList">補遺文言リスト</param>
        /// <param name="i_hasAnnotation">補遺情報フラグ</param>
        /// <param name="i_totalPageNum">総ページ数</param>
        /// <param name="i_pdfThumbnailSet">PDT(3つのサイズのBitmapデータ)</param>
        /// <exception cref="Exception">
        /// [void]
        /// </exception>
        [CLSCompliant(false)]
        public static void UpdateDbCache(string i_libraryRootPath, string i_saveFilePath, StringCollection i_annotationTextList, bool i_hasAnnotation, long i_totalPageNum, CDtPDFThumbnailSet i_pdfThumbnailSet)
        {
            //Ipc引数の生成
            string ipcReceiverSaveFilePath = CDtCommonFunctions.GetLocalUriString(i_saveFilePath);

            // If no file exists at the converted path, the method returns without sending anything
            // and without logging.
            if (File.Exists(ipcReceiverSaveFilePath))
            {
                //Ipc送信側で作成時刻、更新時刻、ファイルサイズをとってIPCの引数に入れて送る方がいいと思います。
                //Ipc受信側で割り込みがあると、それらの値が不正な値になる可能性が有りえます。
                FileInfo fixInfo = new FileInfo(ipcReceiverSaveFilePath);
                // The file's creation and last write times are sent as UTC file times together
                // with its length in bytes, and the path is passed through ReplaceEnFromSlash
                // first.
                CDtIpcExtendedInfoArgument ipcExtendedInfoArgument = new CDtIpcExtendedInfoArgument(CDtCommonFunctions.ReplaceEnFromSlash(ipcReceiverSaveFilePath),
                    fixInfo.CreationTime.ToFileTimeUtc(), fixInfo.LastWriteTime.ToFileTimeUtc(), fixInfo.Length);

                ipcExtendedInfoArgument.HasAnnotation = i_hasAnnotation;
                ipcExtendedInfoArgument.TotalPages = i_totalPageNum;

                // A null annotation list is sent as a null array; otherwise the StringCollection
                // is copied into an array of the same length.
                string[] annotationTexts = null;
                if (i_annotationTextList != null)
                {
                    annotationTexts = new string[i_annotationTextList.Count];
                    i_annotationTextList.CopyTo(annotationTexts, 0);
                }
                ipcExtendedInfoArgument.SetTexts(annotationTexts);

                // Each thumbnail size is optional: only the bitmaps that are present are converted
                // to byte arrays, and a null set sends none.
                if (i_pdfThumbnailSet != null)
                {
                    if (i_pdfThumbnailSet.BigBmp != null)
                    {
                        ipcExtendedInfoArgument.SetThumbnailL(CDtThumbnailUtility.ImageToByteArray(i_pdfThumbnailSet.BigBmp));
                    }
                    if (i_pdfThumbnailSet.MiddleBmp != null)
                    {
                        ipcExtendedInfoArgument.SetThumbnailM(CDtThumbnailUtility.ImageToByteArray(i_pdfThumbnailSet.MiddleBmp));
                    }
                    if (i_pdfThumbnailSet.SmallBmp != null)
                    {
                        ipcExtendedInfoArgument.SetThumbnailS(CDtThumbnailUtility.ImageToByteArray(i_pdfThumbnailSet.SmallBmp));
                    }
                }

                CDtExtendedInfoIpcGetter i_extendedGetter = CDtDbmUtility.GetExtendedInfo();

                // Only a RemotingException is caught; it is logged at message level and the method
                // returns normally, while any other exception from SetDocument reaches the caller.
                try
                {
                    //IPC通知
                    i_extendedGetter.SetDocument(i_libraryRootPath, ipcExtendedInfoArgument);
                }
                catch (System.Runtime.Remoting.RemotingException i_remotingException)
                {
                    //IPC通信失敗
                    string logStr = new StringBuilder(i_remotingException.GetType().FullName).Append(":").Append(i_remotingException.Message).Append(":").Append(i_remotingException.StackTrace).ToString();
                    CDtDefines.Logger.LogComment((uint)CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "CDtExtendedInfoIpcGetter.SetDocument() : {0}", logStr);
                }
            }
        }
        #endregion
        #endregion
    }
}
