/*
 * Acts as a thin facade over the protocol-handler helpers, so callers get one object for checkout
 * and check-in, copy and move, download and upload, versions, searches, the recycle bin,
 * capabilities and watchers. Each method follows the same pattern: log entry, pass the arguments
 * unchanged to one static helper, then log exit in a finally block, so the exit entry is written
 * even when the helper throws and the exception still reaches the caller. Static properties build
 * new thumbnail request objects and read numeric limits from configuration through
 * GetNumberProperty. Several methods cast the cabinet root with as to CDtCabinet before
 * delegating, and others pass it through untouched.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using System.IO;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
	/// <summary>
	/// プロトコルハンドラ補助クラス
	/// </summary>
    public class CDtProtocolHandlerHelper
    {
        /// <summary>
        /// サムネイル取得用のオブジェクト
        /// </summary>
		[CLSCompliant(false)]
        public static CDtThumbnailsRequest AllThumbnailsRequest
        {
            // Each read builds and returns a new request object rather than a shared instance, so
            // a caller that changes the flags on its copy does not affect any other caller.
            get
            {
                // All three sizes (L, M and S) are set to true, so a single request asks for every
                // thumbnail size at once.
                return new CDtThumbnailsRequest()
                    {
                        Thumbnails_L = true,
                        Thumbnails_M = true,
                        Thumbnails_S = true
                    };
            }
        }

        /// <summary>
        /// 大サムネイル取得用のオブジェクト
        /// </summary>
		[CLSCompliant(false)]
        public static CDtThumbnailsRequest LargeThumbnailRequest
        {
            // Like the other thumbnail properties, each read returns a newly constructed object,
            // so the flags are safe to change locally after reading.
            get
            {
                // Only the large flag is true. Medium and small are set to false explicitly, so
                // the request asks for exactly one size.
                return new CDtThumbnailsRequest()
                    {
                        Thumbnails_L = true,
                        Thumbnails_M = false,
                        Thumbnails_S = false
                    };
            }
        }

        /// <summary>
        /// 中サムネイル取得用のオブジェクト
        /// </summary>
		[CLSCompliant(false)]
        public static CDtThumbnailsRequest MiddleThumbnailRequest
        {
            // Each read returns a new object, so changes to its flags stay with the caller that
            // read it.
            get
            {
                // Only the medium flag is true. Large and small are false.
                return new CDtThumbnailsRequest()
                    {
                        Thumbnails_L = false,
                        Thumbnails_M = true,
                        Thumbnails_S = false
                    };
            }
        }

        /// <summary>
        /// 小サムネイル取得用のオブジェクト
        /// </summary>
		[CLSCompliant(false)]
        public static CDtThumbnailsRequest SmallThumbnailRequest
        {
            // Each read returns a new object, so flag changes made by one caller do not reach
            // other callers.
            get
            {
                // Only the small flag is true. Large and medium are false.
                return new CDtThumbnailsRequest()
                    {
                        Thumbnails_L = false,
                        Thumbnails_M = false,
                        Thumbnails_S = true
                    };
            }
        }

        /// <summary>
        /// サムネイルなし取得用のオブジェクト
        /// </summary>
		[CLSCompliant(false)]
        public static CDtThumbnailsRequest NoneThumbnailRequest
        {
            // Each read returns a new object whose three flags start out false, and a caller may
            // set any of them afterwards.
            get
            {
                // All three flags are false, so a request built from this property asks for no
                // thumbnail at all.
                return new CDtThumbnailsRequest()
                    {
                        Thumbnails_L = false,
                        Thumbnails_M = false,
                        Thumbnails_S = false
                    };
            }
        }

        /// <summary>
        /// GetItemListメソッドで取得するリストの、最大件数を取得します。
        /// </summary>
        public static int MethodGetItemListMaxCount
        {
            // The value is not cached here. Every read calls GetNumberProperty again, so a
            // configuration change can show up on the next read.
            get
            {
                // The fallback 100 is passed both as an int and as the string "100", so the helper
                // has the same default in either form. The key names the GetItemList per-call
                // maximum.
                return GetNumberProperty(100, "ProtocolHandler.GetItemList.MaxCount", "100");
            }
        }
        
        /// <summary>
        /// GetItemListメソッドで取得するリストの、最大件数を取得します。
        /// CSV開く/保存、トランスポーネット印刷の一覧取得で使用します。
        /// </summary>
        public static int MethodGetItemListTotalMaxCount
        {
            // Re-read from configuration on every access, just like the per-call limit above.
            get
            {
                // The fallback is 5000, given in both int and string form. This total limit is
                // much larger than the per-call limit of 100, which it sits alongside.
                return GetNumberProperty(5000, "ProtocolHandler.GetItemList.TotalMaxCount", "5000");
            }
        }
        
        /// <summary>
        /// 品質向上モードの上限件数を取得します。
        /// </summary>
        public static int DBManagerQualityGuaranteeDocumentCount
        {
            // Read through the same GetNumberProperty path as the two list limits, on every
            // access.
            get
            {
                // The fallback is 20000, passed as both the int and the string default, under a
                // key in the DBManager section rather than the ProtocolHandler section.
                return GetNumberProperty(20000, "DBManager.QualityGuarantee.DocumentCount", "20000");
            }
        }

        #region プロトコルハンドラ補助メソッド
        /// <summary>
        /// 指定されたキャビネットのゴミ箱取得。
        /// </summary>
        /// <param name="i_cabinetAddress">キャビネット格納先パス。</param>
        /// <param name="i_thumbnailsRequest">サムネイル取得を指定。</param>
        /// <param name="i_logOnUserName">ログオンされているユーザID。</param>
        /// <returns>取得したゴミ箱情報。</returns>
        [CLSCompliant(false)]
        [SecurityCritical]
        public static CDtRecycleBin GetRecycleBinViewItemInfo(string i_cabinetAddress, CDtThumbnailsRequest i_thumbnailsRequest, string i_logOnUserName)
        {
            // Because this method is static and has no instance, its log entries use the literal
            // class-name prefix instead of this.GetType().Name.
            try
            {
                // The start log entry is built from the fixed class name, a dot, and the value
                // returned by GetMethodName.
                CDtDefines.Logger.LogFunctionStart("CDtProtocolHandlerHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The cabinet address, the thumbnail request and the logon user name pass
                // unchanged to the recycle-bin helper, and its result is returned as is.
                return CDtProtocolHandlerRecycleBinHelper.GetRecycleBinViewItemInfo(i_cabinetAddress, i_thumbnailsRequest, i_logOnUserName);
            }
            finally
            {
                // This runs in finally, so the end log entry is written whether the helper returns
                // normally or throws. No catch exists, so exceptions propagate to the caller.
                CDtDefines.Logger.LogFunctionEnd("CDtProtocolHandlerHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 数値のプロパティ値を取得する。
        /// </summary>
        /// <param name="i_defaultMaxCount">Keyが登録されていない時の初期値</param>
        /// <param name="i_key">取得するキー</param>
        /// <param name="i_defaultValue">デフォルト値</param>
        /// <returns>プロパティ値</returns>
        public static int GetNumberProperty(int i_defaultMaxCount, string i_key, string i_defaultValue)
        {
            // This static method is what the three limit properties above go through. Each
            // property read therefore produces one start and one end log entry from here.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtProtocolHandlerHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Both defaults and the key pass straight to the common helper. How the key is
                // looked up and which default wins is decided there, not here.
                return CDtProtocolHandlerCommonHelper.GetNumberProperty(i_defaultMaxCount, i_key, i_defaultValue);
            }
            finally
            {
                // The end entry is written in finally, so a failing lookup still produces a
                // matching end entry before its exception propagates.
                CDtDefines.Logger.LogFunctionEnd("CDtProtocolHandlerHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ファイルのロックを検知するエラーを考慮して、強制上書きフラグをセットする
        /// </summary>
        /// <param name="i_destItem">上書きされる先</param>
        /// <param name="i_force">強制上書きフラグ</param>
        /// <returns>強制上書きフラグ</returns>
        [CLSCompliant(false)]
        public static bool GetForceParameterForFileLockRetry(CDtItem i_destItem, bool i_force)
        {
            // Static, so the log entries use the fixed class-name prefix.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtProtocolHandlerHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Both the destination item and the incoming force flag go to the common helper,
                // and the flag it returns is passed back unchanged. The caller uses that returned
                // flag in place of the one it passed in.
                return CDtProtocolHandlerCommonHelper.GetForceParameterForFileLockRetry(i_destItem, i_force);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtProtocolHandlerHelper." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
        #endregion

        #region No.016
        /// <summary>
        /// ロケーションの長さエラー時に、除外するアイテムを削除する
        /// </summary>
        /// <param name="i_cabinet">処理対象のキャビネット</param>
        /// <param name="io_itemList">オープンフォルダ直下のアイテム</param>
        /// <returns>ロケーションの長城エラー時のリスト</returns>
        [CLSCompliant(false)]
        public virtual IList<CDtItem> RemoveExceededLocationLengthItem(CDtAbstractRootItemInfo i_cabinet, IList<CDtItem> io_itemList)
        {
            // Instance methods log with this.GetType().Name, so when a subclass is used its own
            // type name appears in the log instead of the base class name.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The cabinet is cast with as, so a root that is not a CDtCabinet reaches the
                // helper as null. The list passes by reference and is returned from the helper as
                // given.
                return CDtProtocolHandlerCommonHelper.RemoveExceededLocationLengthItem(i_cabinet as CDtCabinet, io_itemList);
            }
            finally
            {
                // Written in finally, so every start entry above gets a matching end entry even on
                // failure.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
        #endregion

        #region プロトコルハンドラメソッド - チェックイン・アウトAPI

        /// <summary>
        /// チェックアウトします。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_item">チェックアウトを行うオブジェクト。</param>
        [CLSCompliant(false)]
        public virtual void CheckOut(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item)
        {
            // Virtual, so a subclass may replace this forwarding. An override that does not call
            // the base method also skips these log entries.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Unlike CheckIn, the cabinet root passes to the helper without a cast, typed as
                // the abstract root.
                CDtProtocolHandlerCheckInOutHelper.CheckOut(i_cabinet, i_item);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// チェックインします。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_item">チェックインを行うオブジェクト。</param>
        /// <param name="i_versionUpType">バージョンアップの方式。</param>
        /// <param name="i_checkinComment">チェックインコメント。</param>
        /// <returns><see cref="CDtItem" />。</returns>
        [CLSCompliant(false)]
        public virtual CDtItem CheckIn(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item, DtVersionType i_versionUpType, string i_checkinComment)
        {
            // Returns the item produced by the check-in helper rather than the item passed in.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The cabinet is narrowed with as to CDtCabinet, while CheckOut and UndoCheckOut
                // pass the abstract root. The version-up type and comment go through unchanged.
                return CDtProtocolHandlerCheckInOutHelper.CheckIn(i_cabinet as CDtCabinet, i_item, i_versionUpType, i_checkinComment);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// チェックアウトを取り消します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_item">対象のアイテム。</param>
        [CLSCompliant(false)]
        public virtual void UndoCheckOut(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item)
        {
            // Pairs with CheckOut. Both pass the cabinet root without a cast.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                
                // Forwards to the same check-in/out helper that CheckOut and CheckIn use.
                CDtProtocolHandlerCheckInOutHelper.UndoCheckOut(i_cabinet, i_item);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region プロトコルハンドラメソッド - コピー・移動API

        /// <summary>
        /// 拡張コピー機能を使用できるか確認します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_destCabinet">対象コピー先キャビネットのルート要素。</param>
        /// <returns>true:使用可能、false:使用不能。</returns>
        [CLSCompliant(false)]
        public virtual bool CanUseExtensionFunction(CDtAbstractRootItemInfo i_cabinet, CDtAbstractRootItemInfo i_destCabinet)
        {
            // This answers the same kind of question ExtensionCopy and ExtensionMove depend on.
            // Both roots pass uncast to the common helper.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The boolean comes straight from the helper. The source and destination roots are
                // passed in that order.
                return CDtProtocolHandlerCommonHelper.CanUseExtensionFunction(i_cabinet, i_destCabinet);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
        

        /// <summary>
        /// 拡張コピーを行います。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_sourceItem">コピー元のオブジェクト。</param>
        /// <param name="i_destItem">コピー先のオブジェクト。</param>
        /// <param name="i_force">強制上書きするかどうか。</param>
        [CLSCompliant(false)]
        public virtual void ExtensionCopy(CDtAbstractRootItemInfo i_cabinet, CDtItem i_sourceItem, CDtItem i_destItem, bool i_force)
        {
            // No result is returned. Any failure surfaces only as an exception from the helper,
            // after the end log entry is written.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Only the source cabinet is cast to CDtCabinet. The destination item and the
                // force flag pass through as given.
                CDtProtocolHandlerCopyMoveHelper.ExtensionCopy(i_cabinet as CDtCabinet, i_sourceItem, i_destItem, i_force);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }


        /// <summary>
        /// 拡張移動を行います。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_sourceItem">移動元のオブジェクト。</param>
        /// <param name="i_destItem">移動先のオブジェクト。</param>
        /// <param name="i_force">強制上書きするかどうか。</param>
        /// <param name="i_logicViewModel">削除を行ったキャビネットパスを通知するのに使用する。</param>
        [CLSCompliant(false)]
        public virtual void ExtensionMove(CDtAbstractRootItemInfo i_cabinet, CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, CDtLogicViewModel i_logicViewModel)
        {
            // Unlike ExtensionCopy, this also takes the logic view model, which the helper
            // receives for reporting the cabinet path it deleted from.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The cabinet is cast with as before the call, and the other four arguments,
                // including the view model, are forwarded in the same order.
                CDtProtocolHandlerCopyMoveHelper.ExtensionMove(i_cabinet as CDtCabinet, i_sourceItem, i_destItem, i_force, i_logicViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region プロトコルハンドラメソッド - ダウンロード・アップロード・バージョンアップドキュメントAPI

        /// <summary>
        /// ダウンロードを行います。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_sourceItem">ダウンロード対象オブジェクトのコンテナ要素。</param>
        /// <param name="i_destPath">保存先のファイルパス。</param>
        /// <param name="i_force">強制上書きするかどうか。</param>
        [CLSCompliant(false)]
        public virtual void Download(CDtAbstractRootItemInfo i_cabinet, CDtItem i_sourceItem, string i_destPath, bool i_force)
        {
            // This plain download has no version argument. DownloadVersion below covers a specific
            // version through a different helper.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The cabinet root passes to the common helper without a cast, along with the
                // destination file path and the force flag.
                CDtProtocolHandlerCommonHelper.Download(i_cabinet, i_sourceItem, i_destPath, i_force);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
        #endregion

        #region プロトコルハンドラメソッド - バージョン

        /// <summary>
        /// バージョン一覧を取得します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_item">取得対象オブジェクトのコンテナ要素。</param>
        /// <returns>バージョン情報のコンテナ要素。</returns>
        [CLSCompliant(false)]
        public virtual IList<CDtHistoryInfo> GetVersions(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item)
        {
            // The returned list is whatever the version helper builds. This method neither copies
            // nor filters it.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Both arguments pass uncast to the version helper.
                return CDtProtocolHandlerVersionHelper.GetVersions(i_cabinet, i_item);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// バージョンを復元します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_item">コンテナ要素のオブジェクト。</param>
        /// <param name="i_versionValue">復元するバージョンの値。</param>
        [CLSCompliant(false)]
        public virtual void RestoreVersion(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item, string i_versionValue)
        {
            // This three-argument overload carries no check-in comment. The four-argument overload
            // below adds one and forwards to a matching helper overload.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Forwards to the version helper's three-argument RestoreVersion.
                CDtProtocolHandlerVersionHelper.RestoreVersion(i_cabinet, i_item, i_versionValue);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
        
        /// <summary>
        /// バージョンを復元します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_item">コンテナ要素のオブジェクト。</param>
        /// <param name="i_versionValue">復元するバージョンの値。</param>
        /// <param name="i_checkinComment">復元するバージョンのコメント。</param>
        [CLSCompliant(false)]
        public virtual void RestoreVersion(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item, string i_versionValue, string i_checkinComment)
        {
            // Same as the overload above, plus a comment for the restored version.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Forwards to the helper's four-argument RestoreVersion, with the comment passed
                // last.
                CDtProtocolHandlerVersionHelper.RestoreVersion(i_cabinet, i_item, i_versionValue, i_checkinComment);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定したバージョンをダウンロードします。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_sourceItem">ダウンロード対象オブジェクトのコンテナ要素。</param>
        /// <param name="i_destPath">保存先のファイルパス。</param>
        /// <param name="i_versionValue">ダウンロードするバージョンの値。</param>
        /// <param name="i_force">強制上書きするかどうか。</param>
        [CLSCompliant(false)]
        public virtual void DownloadVersion(CDtAbstractRootItemInfo i_cabinet, CDtItem i_sourceItem, string i_destPath, string i_versionValue, bool i_force)
        {
            // Takes the version value between the destination path and the force flag, and the
            // helper receives them in that same order.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Goes to the version helper, not to the common helper that plain Download uses.
                CDtProtocolHandlerVersionHelper.DownloadVersion(i_cabinet, i_sourceItem, i_destPath, i_versionValue, i_force);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region プロトコルハンドラメソッド - キャビネットAPI

        /// <summary>
        /// フォルダを作成します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_newItem">作成対象のオブジェクト。</param>
        [CLSCompliant(false)]
        public virtual void CreateFolder(CDtAbstractRootItemInfo i_cabinet, CDtItem i_newItem)
        {
            // The item to create is passed in, and nothing is returned.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The cabinet is cast with as to CDtCabinet, so a root of another type reaches the
                // helper as null.
                CDtProtocolHandlerCommonHelper.CreateFolder(i_cabinet as CDtCabinet, i_newItem);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region プロトコルハンドラメソッド - ゴミ箱API

        /// <summary>
        /// 選択したゴミ箱アイテムを復元します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_restoreItems">復元対象のゴミ箱情報オブジェクトのコンテナ要素。</param>
        /// <param name="i_progress">進捗状況。</param>
        /// <param name="i_cancellationToken">キャンセルトークン</param>
        [CLSCompliant(false)]
        public virtual void RestoreRecycleBinItems(CDtAbstractRootItemInfo i_cabinet, IList<CDtRecycleBinItem> i_restoreItems, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            // Progress and cancellation pass through untouched. This method neither reports
            // progress nor checks the token itself.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The cabinet root passes uncast to the recycle-bin helper, together with the list
                // of items to restore.
                CDtProtocolHandlerRecycleBinHelper.RestoreRecycleBinItems(i_cabinet, i_restoreItems, i_progress, i_cancellationToken);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 選択したゴミ箱アイテムを削除します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_deleteItems">削除対象のゴミ箱情報オブジェクトのコンテナ要素。</param>
        [CLSCompliant(false)]
        public virtual void DeleteRecycleBinItems(CDtAbstractRootItemInfo i_cabinet, IList<CDtRecycleBinItem> i_deleteItems)
        {
            // Has neither a progress reporter nor a cancellation token, unlike
            // RestoreRecycleBinItems and Delete.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Forwards the abstract root and the chosen recycle-bin items unchanged.
                CDtProtocolHandlerRecycleBinHelper.DeleteRecycleBinItems(i_cabinet, i_deleteItems);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ゴミ箱アイテムをすべて削除します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        public virtual void DeleteRecycleBinItemsAll(CDtAbstractRootItemInfo i_cabinet)
        {
            // Empties the whole recycle bin, so no item list is taken.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Unlike the selective delete above, this casts the cabinet to CDtCabinet before
                // calling the helper.
                CDtProtocolHandlerRecycleBinHelper.DeleteRecycleBinItemsAll(i_cabinet as CDtCabinet);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
        #endregion

        #region プロトコルハンドラメソッド - アイテムAPI

        /// <summary>
        /// ObjectIDを参照するためのパスを生成します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_item">対象のアイテム。</param>
        /// <returns>パス</returns>
        [CLSCompliant(false)]
        public virtual string GetDirectReferencePath(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item)
        {
            // The path string comes from the common helper and is returned without change.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Both the abstract root and the item pass through uncast.
                return CDtProtocolHandlerCommonHelper.GetDirectReferencePath(i_cabinet, i_item);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// アイテムオブジェクトを返す。
        /// </summary>
        /// <param name="i_rootElement">対象キャビネットのルート要素。</param>
        /// <param name="i_requestingProperties">取得要求のプロパティ情報。</param>
        /// <param name="i_thumbnail">サムネイルの取得要求情報。</param>
        /// <param name="i_item">取得対象オブジェクトのコンテナ要素。</param>
        /// <returns>取得結果のアイテム情報。</returns>
        [CLSCompliant(false)]
        public virtual CDtItem GetItem(IDtRootItemInfo i_rootElement, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, CDtItem i_item)
        {
            // Takes the IDtRootItemInfo interface rather than the abstract root class used by most
            // other methods.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The requested properties and the thumbnail request are passed in a different
                // order than this method's parameter list puts them: root, properties, thumbnail,
                // then item.
                return CDtProtocolHandlerGetItemHelper.GetItem(i_rootElement, i_requestingProperties, i_thumbnail, i_item);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// アイテムリストオブジェクトを返す。
        /// </summary>
        /// <param name="i_rootElement">対象キャビネットのルート要素。</param>
        /// <param name="i_item">取得対象のコンテナ要素。</param>
        /// <param name="i_requestingProperties">取得要求のプロパティ情報。</param>
        /// <param name="i_thumbnail">サムネイルの取得要求情報。</param>
        /// <param name="i_maxCount">取得件数の最大値。</param>
        /// <param name="i_pagingKey">ページングの情報。</param>
        /// <param name="o_removeExceededLocationLengthItems">ロケーション制限超過によって除外されたアイテム（無い場合はnull）</param>
        /// <returns>アイテム情報のコンテナ要素。</returns>
        [CLSCompliant(false)]
        public virtual IList<CDtItem> GetItemList(IDtRootItemInfo i_rootElement, CDtItem i_item, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, int i_maxCount, ref string i_pagingKey, ref IList<CDtItem> o_removeExceededLocationLengthItems)
        {
            // Both ref parameters are passed on by reference, so whatever the helper writes to the
            // paging key and to the excluded-item list is seen by the caller after return.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The per-call count comes from the caller. MethodGetItemListMaxCount is one
                // source for it, but this method does not apply that limit itself.
                return CDtProtocolHandlerGetItemHelper.GetItemList(i_rootElement, i_item, i_requestingProperties, i_thumbnail, i_maxCount, ref i_pagingKey, ref o_removeExceededLocationLengthItems);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 検索用のアイテムリストオブジェクトを返す。
        /// </summary>
        /// <param name="i_rootElement">対象キャビネットのルート要素。</param>
        /// <param name="i_item">対象のアイテム。</param>
        /// <param name="i_maxCount">最大取得件数。</param>
        /// <param name="o_removeExceededLocationLengthItems">ロケーション制限超過によって除外されたアイテム（無い場合はnull）</param>
        /// <returns>対象アイテム情報のコンテナ要素。</returns>
        [CLSCompliant(false)]
        public virtual IList<CDtItem> GetSearchItemList(IDtRootItemInfo i_rootElement, CDtItem i_item, int i_maxCount, ref IList<CDtItem> o_removeExceededLocationLengthItems)
        {
            // Same excluded-item ref handling as GetItemList, but without paging or a thumbnail
            // request.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Delegated to the search helper rather than to the get-item helper that
                // GetItemList uses.
                return CDtProtocolHandlerSearchHelper.GetSearchItemList(i_rootElement, i_item, i_maxCount, ref o_removeExceededLocationLengthItems);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region プロトコルハンドラメソッド - ファクスAPI

        /// <summary>
        /// 受信者一覧を取得します。
        /// </summary>
        /// <param name="i_rootElement">対象キャビネットのルート要素。</param>
        /// <param name="i_item">取得対象オブジェクトのコンテナ要素。</param>
        /// <returns>受信者情報のコンテナ要素</returns>
        [CLSCompliant(false)]
        public virtual IList<CDtItem> GetRecipientList(IDtRootItemInfo i_rootElement, CDtItem i_item)
        {
            // Takes the interface root and returns the helper's list as is.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Goes to the fax helper.
                return CDtProtocolHandlerFaxLibHelper.GetRecipientList(i_rootElement, i_item);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ファクス情報を更新します。
        /// </summary>
        /// <param name="i_rootElement">対象キャビネットのルート要素。</param>
        /// <param name="i_item">対象のアイテム。</param>
        /// <param name="i_updateProperties">更新対象のプロパティ情報。</param>
        [CLSCompliant(false)]
        public virtual void Update(IDtRootItemInfo i_rootElement, CDtItem i_item, IList<CDtItemProperty> i_updateProperties)
        {
            // Returns nothing, so success is known only when no exception propagates.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The root, the item and the properties to update go to the fax helper unchanged.
                CDtProtocolHandlerFaxLibHelper.Update(i_rootElement, i_item, i_updateProperties);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region プロトコルハンドラメソッド - プロパティAPI

        /// <summary>
        /// メタ情報（読み取り専用のプロパティ値）を取得します。
        /// </summary>
        /// <param name="i_rootElement">対象キャビネットのルート要素。</param>
        /// <param name="i_requestingProperties">取得要求のプロパティ情報。</param>
        /// <param name="i_thumbnail">サムネイルの取得要求情報。</param>
        /// <param name="i_item">取得対象オブジェクトのコンテナ要素。</param>
        /// <returns>プロパティー情報のコンテナ要素。</returns>
        [CLSCompliant(false)]
        public virtual IList<CDtItemProperty> GetItemProperties(IDtRootItemInfo i_rootElement, IList<CDtItemProperty> i_requestingProperties, CDtThumbnailsRequest i_thumbnail, CDtItem i_item)
        {
            // Returns a property list rather than a whole item, using the same argument order as
            // GetItem.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Forwards to the property helper with the interface root.
                return CDtProtocolHandlerPropertyHelper.GetItemProperties(i_rootElement, i_requestingProperties, i_thumbnail, i_item);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region プロトコルハンドラメソッド - 共通API

        /// <summary>
        /// 指定したアイテムリストが削除可能かどうか調べます。
        /// </summary>
        /// <param name="i_rootElement">対象キャビネットのルート要素。</param>
        /// <param name="i_item">削除対象のオブジェクド。</param>
        /// <param name="i_throwCDtPathTooLongException">
        /// ロケーションの文字数オーバー時に、CDtPathTooLongExceptionをスローするかどうか。
        /// （全選択での削除時はfalseを指定する）
        /// </param>
        /// <param name="i_throwCDtNotVisibleItemFoundException">
        /// 非表示アイテム存在時に、CDtNotVisibleItemFoundExceptionをスローするかどうか。
        /// (通常削除処理：true / 全選択での削除時：false）
        /// </param>
        /// <returns>true:削除可能、false:一部または全部削除不可能。</returns>
        [CLSCompliant(false)]
        public virtual bool CanRemove(IDtRootItemInfo i_rootElement, CDtItem i_item, bool i_throwCDtPathTooLongException, bool i_throwCDtNotVisibleItemFoundException)
        {
            // Both throw flags pass through unchanged. Whether a path-length or hidden-item case
            // throws or just yields false is decided by the caller's flags inside the helper.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Forwards to the delete helper, the same helper that Delete uses.
                return CDtProtocolHandlerDeleteHelper.CanRemove(i_rootElement, i_item, i_throwCDtPathTooLongException, i_throwCDtNotVisibleItemFoundException);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region プロトコルハンドラメソッド - 検索API

        /// <summary>
        /// 単純検索を行います。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_searchCondition">検索条件。</param>
        /// <param name="i_folder">検索対象フォルダ。</param>
        /// <param name="i_requestProperties">取得要求のプロパティ情報。</param>
        /// <param name="i_thumbnailsRequest">サムネイルの取得要求情報。</param>
        /// <param name="i_maxCount">取得件数の最大値。</param>
        /// <param name="io_pagingKey">ページング情報。</param>
        /// <param name="io_cancel">処理を中止するかどうかのフラグ。（プロトコルハンドラ内で使用しないことを前提としてrefにしている）</param>
        /// <param name="i_usedDB">インデックスデータベースを使用するか。</param>
        /// <param name="i_usedIndexToSimple">DocuWorks PlatformPro以外で簡易検索時にインデックスを使用するか。（画面表示でない場合はtrue固定。画面表示時は設定に従う）</param>
        /// <returns>検索結果のアイテム情報のコンテナ要素。</returns>
        [CLSCompliant(false)]
        public virtual IList<CDtItem> SimpleSearch(CDtAbstractRootItemInfo i_cabinet, CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel, bool i_usedDB, bool i_usedIndexToSimple)
        {
            // Both ref arguments, the paging key and the cancel flag, are passed on by reference,
            // so changes the helper makes to either are visible to the caller.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // All ten arguments go to the search helper in the same order, including both
                // index-usage flags.
                return CDtProtocolHandlerSearchHelper.SimpleSearch(i_cabinet, i_searchCondition, i_folder, i_requestProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel, i_usedDB, i_usedIndexToSimple);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 詳細条件検索を直接行います。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_searchCondition">検索条件。</param>
        /// <param name="i_folder">検索対象フォルダ。</param>
        /// <param name="i_requestProperties">取得要求のプロパティ情報。</param>
        /// <param name="i_thumbnailsRequest">サムネイルの取得要求情報。</param>
        /// <param name="i_maxCount">取得件数の最大値。</param>
        /// <param name="io_pagingKey">ページング情報。</param>
        /// <param name="io_cancel">処理を中止するかどうかのフラグ。（プロトコルハンドラ内で使用しないことを前提としてrefにしている）</param>
        /// <returns>検索結果のアイテム情報のコンテナ要素。</returns>
        [CLSCompliant(false)]
        public virtual IList<CDtItem> AttributeSearchDirectly(CDtAbstractRootItemInfo i_cabinet, CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel)
        {
            // Has no index-database flag, unlike AttributeSearch below, which takes one extra
            // boolean.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The paging key and the cancel flag pass by reference to the search helper.
                return CDtProtocolHandlerSearchHelper.AttributeSearchDirectly(i_cabinet, i_searchCondition, i_folder, i_requestProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 詳細条件検索を行います。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_searchCondition">検索条件。</param>
        /// <param name="i_folder">検索対象フォルダ。</param>
        /// <param name="i_requestProperties">取得要求のプロパティ情報。</param>
        /// <param name="i_thumbnailsRequest">サムネイルの取得要求情報。</param>
        /// <param name="i_maxCount">取得件数の最大値。</param>
        /// <param name="io_pagingKey">ページング情報。</param>
        /// <param name="io_cancel">処理を中止するかどうかのフラグ。（プロトコルハンドラ内で使用しないことを前提としてrefにしている）</param>
        /// <param name="i_usedDB">インデックスデータベースを使用するか。</param>
        /// <returns>検索結果のアイテム情報のコンテナ要素。</returns>
        [CLSCompliant(false)]
        public virtual IList<CDtItem> AttributeSearch(CDtAbstractRootItemInfo i_cabinet, CDtSearchCondition i_searchCondition, CDtItem i_folder, IList<CDtItemProperty> i_requestProperties, CDtThumbnailsRequest i_thumbnailsRequest, int i_maxCount, ref string io_pagingKey, ref bool io_cancel, bool i_usedDB)
        {
            // Same signature as AttributeSearchDirectly plus i_usedDB, forwarded as the last
            // argument.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Routed to the search helper's AttributeSearch overload with nine arguments.
                return CDtProtocolHandlerSearchHelper.AttributeSearch(i_cabinet, i_searchCondition, i_folder, i_requestProperties, i_thumbnailsRequest, i_maxCount, ref io_pagingKey, ref io_cancel, i_usedDB);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region プロトコルハンドラメソッド - 機能可否API
        /// <summary>
        /// キャビネットの機能サポート情報を取得します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_item">取得対象オブジェクトのコンテナ要素。</param>
        /// <returns>サポート情報。</returns>
        [CLSCompliant(false)]
        public virtual CDtCabinetCapability GetCabinetCapability(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item)
        {
            // Returns the capability object exactly as the cabinet helper produces it.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The abstract root and the item pass uncast.
                return CDtProtocolHandlerCabinetHelper.GetCabinetCapability(i_cabinet, i_item);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// キャビネットがサポートしているプロパティ情報を取得します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_item">取得対象オブジェクトのコンテナ要素。</param>
        /// <returns>プロパティー情報のコンテナ要素。</returns>
        [CLSCompliant(false)]
        public virtual CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item)
        {
            // Gets property definitions from the property helper, not from the cabinet helper that
            // supplies the capabilities.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Forwards both arguments unchanged.
                return CDtProtocolHandlerPropertyHelper.GetItemPropertyDefinitions(i_cabinet, i_item);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 使用ができない文字列を取得します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <returns>文字列。</returns>
        public virtual string GetNameRestrict(CDtAbstractRootItemInfo i_cabinet)
        {
            // Takes only the cabinet root, with no item.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Returns the cabinet helper's string unchanged.
                return CDtProtocolHandlerCabinetHelper.GetNameRestrict(i_cabinet);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 検索機能のサポート情報を取得します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <returns>サポート情報。</returns>
        [CLSCompliant(false)]
        public virtual CDtSearchCapability GetSearchCapability(CDtAbstractRootItemInfo i_cabinet)
        {
            // Search capabilities come from the search helper, while cabinet capabilities come
            // from the cabinet helper.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Forwards the uncast root.
                return CDtProtocolHandlerSearchHelper.GetSearchCapability(i_cabinet);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region プロトコルハンドラメソッド - ゴミ箱API

        /// <summary>
        /// ゴミ箱アイテムリストを返す。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_item">取得対象のコンテナ要素。</param>
        /// <param name="i_maxCount">取得件数の最大値。</param>
        /// <param name="io_pagingKey">ページング情報。</param>
        /// <returns>ゴミ箱アイテム一覧。</returns>
        [CLSCompliant(false)]
        public virtual IList<CDtRecycleBinItem> GetRecycleBinItemList(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item, int i_maxCount, ref string io_pagingKey)
        {
            // The paging key passes by reference, so any key the helper writes is returned to the
            // caller through io_pagingKey.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The count limit and the container item pass through to the recycle-bin helper
                // without checks.
                return CDtProtocolHandlerRecycleBinHelper.GetRecycleBinItemList(i_cabinet, i_item, i_maxCount, ref io_pagingKey);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }


        #endregion

        #region プロトコルハンドラメソッド - ウォッチャ
        #region ファイルシステムウォッチャのOn/Off制御領域
        /// <summary>
        /// 指定されたキャビネットで、ファイルシステムウォッチャを開始します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素</param>
        /// <param name="i_path">ファイルシステムウォッチャのパス</param>
        /// <param name="i_notifyFilters">ファイルシステムウォッチャの通知条件</param>
        /// <param name="i_fileSystemEventHandler">ファイルシステムウォッチャ実行時に動作させるハンドラ</param>
        [CLSCompliant(false)]
        public virtual void AddFileSystemWatcher(CDtAbstractRootItemInfo i_cabinet, string i_path, NotifyFilters i_notifyFilters, EventHandler<CDtFileSystemEventArgs> i_fileSystemEventHandler)
        {
            // The handler is not called here. It is handed to the watcher helper along with the
            // path and the notify filters.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Unlike AddItemsWatcher, the cabinet root passes to the helper without a cast.
                CDtProtocolHandlerWatcherHelper.AddFileSystemWatcher(i_cabinet, i_path, i_notifyFilters, i_fileSystemEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定されたキャビネットで、ファイルシステムウォッチャを停止します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素</param>
        /// <param name="i_path">ファイルシステムウォッチャのパス</param>
        public virtual void RemoveFileSystemWatcher(CDtAbstractRootItemInfo i_cabinet, string i_path)
        {
            // A watcher is identified to the helper by the cabinet and the path. The handler is
            // not passed here.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Forwards the cabinet and the path unchanged.
                CDtProtocolHandlerWatcherHelper.RemoveFileSystemWatcher(i_cabinet, i_path);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
        
        /// <summary>
        /// 指定されたキャビネットで、全てのファイルシステムウォッチャを停止します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素</param>
        public virtual void ClearFileSystemWatcher(CDtAbstractRootItemInfo i_cabinet)
        {
            // Takes no path, so the helper is asked to act on the cabinet as a whole.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Forwards the uncast root.
                CDtProtocolHandlerWatcherHelper.ClearFileSystemWatcher(i_cabinet);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
        
        /// <summary>
        /// 指定されたキャビネットの、ファイルシステムウォッチャで監視されているパスを取得します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素</param>
        /// <returns>ファイルシステムウォッチャのパスのリスト</returns>
        public virtual IList<string> GetFileSystemWatcherPathList(CDtAbstractRootItemInfo i_cabinet)
        {
            // The returned list comes straight from the watcher helper.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Nothing is copied or filtered before returning.
                return CDtProtocolHandlerWatcherHelper.GetFileSystemWatcherPathList(i_cabinet);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
        #endregion
        
        #region アイテムウォッチャのOn/Off制御領域
        /// <summary>
        /// 指定されたキャビネットで、アイテムウォッチャを開始します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素</param>
        /// <param name="i_path">アイテムウォッチャのパス</param>
        /// <param name="i_searchItem">アイテムウォッチャの検索条件</param>
        /// <param name="i_itemsChangedEventHandler">アイテムウォッチャ実行時に動作させるハンドラ</param>
        [CLSCompliant(false)]
        public virtual void AddItemsWatcher(CDtAbstractRootItemInfo i_cabinet, string i_path, CDtItem i_searchItem, EventHandler<CDtItemsChangedEventArgs> i_itemsChangedEventHandler)
        {
            // The search item and the event handler go to the watcher helper, which holds them.
            // Nothing is stored in this class.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The cabinet is cast with as to CDtCabinet here, while RemoveItemsWatcher and the
                // file-system watcher methods pass the abstract root.
                CDtProtocolHandlerWatcherHelper.AddItemsWatcher(i_cabinet as CDtCabinet, i_path, i_searchItem, i_itemsChangedEventHandler);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定されたキャビネットで、アイテムウォッチャを停止します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素</param>
        /// <param name="i_path">アイテムウォッチャのパス</param>
        /// <param name="i_searchItem">アイテムウォッチャの検索条件</param>
        [CLSCompliant(false)]
        public virtual void RemoveItemsWatcher(CDtAbstractRootItemInfo i_cabinet, string i_path, CDtItem i_searchItem)
        {
            // Takes the same path and search item that AddItemsWatcher received, but no handler.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The cabinet passes without a cast, unlike in AddItemsWatcher.
                CDtProtocolHandlerWatcherHelper.RemoveItemsWatcher(i_cabinet, i_path, i_searchItem);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定されたライブラリでアイテムに更新があったことを通知します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_libraryPath">アイテム更新があったライブラリのパス。</param>
        public virtual void InvokeItemsChangedEvent(CDtAbstractRootItemInfo i_cabinet, string i_libraryPath)
        {
            // Forwards a library path to the watcher helper, which raises the items-changed
            // notification. No handler is passed from here.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Both arguments pass uncast.
                CDtProtocolHandlerWatcherHelper.InvokeItemsChangedEvent(i_cabinet, i_libraryPath);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 指定されたキャビネットの、アイテムウォッチャによる監視が登録されているパスを取得します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素</param>
        /// <returns>アイテムウォッチャの検索条件のリスト</returns>
        [CLSCompliant(false)]
        public virtual ICollection<CDtItem> GetItemsWatcherList(CDtAbstractRootItemInfo i_cabinet)
        {
            // Returns an ICollection rather than an IList, exactly as the watcher helper provides
            // it.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Nothing is copied or filtered before returning.
                return CDtProtocolHandlerWatcherHelper.GetItemsWatcherList(i_cabinet);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
        #endregion

        #endregion

        #region プロトコルハンドラメソッド - その他

        /// <summary>
        /// インデックスデータベースに登録していないフォルダー判定を行います。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_location">ファイル返還前の文字列</param>
        /// <param name="isFile">ファイルの場合<c>true</c>、フォルダーの場合<c>false</c>を設定。</param>
        /// <returns>true:インデックスDBにコミットしない、falseコミットする。</returns>
        public virtual bool IsDBExcludeFolder(CDtAbstractRootItemInfo i_cabinet, string i_location, bool isFile)
        {
            // The parameter isFile does not follow the i_ prefix used elsewhere, but it is
            // forwarded like the rest.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The location string and the isFile flag go unchanged to the common helper, which
                // produces the result.
                return CDtProtocolHandlerCommonHelper.IsDBExcludeFolder(i_cabinet, i_location, isFile);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 外部移動を内部移動に置き換えます。
        /// </summary>
        /// <param name="i_sourceCabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_destCabinet">対象キャビネットのルート要素。</param>
        /// <returns>
        /// true:内部移動に置き換える必要あり、
        /// false:内部移動に置き換える必要なし。</returns>
        [CLSCompliant(false)]
        public virtual bool CanReplaceOuterMoveWithInnerMove(CDtAbstractRootItemInfo i_sourceCabinet, CDtAbstractRootItemInfo i_destCabinet)
        {
            // Takes the source cabinet first and the destination cabinet second, and forwards them
            // in that order.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The boolean is decided by the copy/move helper and returned unchanged.
                return CDtProtocolHandlerCopyMoveHelper.CanReplaceOuterMoveWithInnerMove(i_sourceCabinet, i_destCabinet);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        #endregion

        #region プロトコルハンドラメソッド - アップロード・プロパティ更新・コピー・移動・削除・共通処理

        /// <summary>
        /// アップロードを行います。
        /// </summary>
        /// <param name="i_cabinet">対象のキャビネットのルート要素。</param>
        /// <param name="i_sourcePath">アップロードするソースファイルのフルパス。</param>
        /// <param name="i_destItem">アップロード先のアイテム情報。</param>
        /// <param name="i_force">強制上書きフラグ。</param>
        /// <param name="i_bUpdateThumbnailCache">サムネイルキャッシュを更新するか。</param>
        /// <param name="i_properties">登録プロパティー情報。</param>
        /// <param name="i_extractAnnotation">付箋を抽出して登録する場合はtrue、しない場合はfalse。</param>
        /// <param name="i_logicViewModel">プロトコルハンドラの処理を行うクラスのインスタンス。</param>
        /// <param name="i_isLockMySelf">ロック設定するかどうか。trueはロック、falseはロックしない。</param>
        /// <param name="i_annotationText">付せん文字列。</param>
        /// <exception cref="CDtPathTooLongException">ロケーションの長さエラーが発生しました。</exception>
        [CLSCompliant(false)]
        public virtual void Upload(CDtAbstractRootItemInfo i_cabinet, string i_sourcePath, CDtItem i_destItem, bool i_force, bool i_bUpdateThumbnailCache, IList<CDtItemProperty> i_properties,
                                                bool i_extractAnnotation, CDtLogicViewModel i_logicViewModel, bool i_isLockMySelf, string i_annotationText)
        {
            // This ten-argument overload also carries the logic view model and the annotation
            // text. The eight-argument overload below leaves both out.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The cabinet is cast with as to CDtCabinet, and the remaining nine arguments are
                // forwarded in declaration order.
                CDtProtocolHandlerCommonHelper.Upload(i_cabinet as CDtCabinet,
                                                        i_sourcePath,
                                                        i_destItem,
                                                        i_force,
                                                        i_bUpdateThumbnailCache,
                                                        i_properties,
                                                        i_extractAnnotation,
                                                        i_logicViewModel,
                                                        i_isLockMySelf,
                                                        i_annotationText);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// アップロードを行います。
        /// </summary>
        /// <param name="i_cabinet">対象のキャビネットのルート要素。</param>
        /// <param name="i_sourcePath">アップロードするソースファイルのフルパス。</param>
        /// <param name="i_destItem">アップロード先のアイテム情報。</param>
        /// <param name="i_force">強制上書きフラグ。</param>
        /// <param name="i_bUpdateThumbnailCache">サムネイルキャッシュを更新するか。</param>
        /// <param name="i_properties">登録プロパティー情報。</param>
        /// <param name="i_extractAnnotation">付箋を抽出して登録する場合はtrue、しない場合はfalse。</param>
        /// <param name="i_isLockMySelf">ロック設定するかどうか。trueはロック、falseはロックしない。</param>
        /// <exception cref="CDtPathTooLongException">ロケーションの長さエラーが発生しました。</exception>
        [CLSCompliant(false)]
        public virtual void Upload(CDtAbstractRootItemInfo i_cabinet, string i_sourcePath, CDtItem i_destItem, bool i_force, bool i_bUpdateThumbnailCache, IList<CDtItemProperty> i_properties, bool i_extractAnnotation, bool i_isLockMySelf)
        {
            // The short form, with no view model and no annotation text.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Calls the helper's eight-argument Upload after the same as-cast of the cabinet.
                CDtProtocolHandlerCommonHelper.Upload(i_cabinet as CDtCabinet, i_sourcePath, i_destItem, i_force, i_bUpdateThumbnailCache, i_properties, i_extractAnnotation, i_isLockMySelf);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ユーザープロパティを更新します。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_item">更新対象のアイテム。</param>
        /// <param name="i_properties">プロパティ情報。</param>
        /// <param name="i_logicViewModel">プロトコルハンドラの処理を行うクラスのインスタンス。</param>
        [CLSCompliant(false)]
        public virtual void UpdateItemProperties(CDtAbstractRootItemInfo i_cabinet, CDtItem i_item, IList<CDtItemProperty> i_properties, CDtLogicViewModel i_logicViewModel)
        {
            // The view model is passed through to the property helper together with the item and
            // its properties.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // The cabinet is cast with as before the call, and the properties list is
                // forwarded without copying.
                CDtProtocolHandlerPropertyHelper.UpdateItemProperties(i_cabinet as CDtCabinet, i_item, i_properties, i_logicViewModel);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 内部的なコピーを行います。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_sourceItem">コピー元のオブジェクト。</param>
        /// <param name="i_destItem">コピー先のオブジェクト。</param>
        /// <param name="i_force">強制上書きフラグ。</param>
        /// <param name="i_logicViewModel">プロトコルハンドラの処理を行うクラスのインスタンス。</param>
        /// <param name="i_properties">コピーするユーザープロパティにセットするプロパティ。</param>
        [CLSCompliant(false)]
        public virtual void InnerCopy(CDtAbstractRootItemInfo i_cabinet, CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, CDtLogicViewModel i_logicViewModel, IList<CDtItemProperty> i_properties)
        {
            // The properties argument comes last here, after the view model, and the same order is
            // kept in the helper call.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Goes to the copy/move helper after the as-cast of the cabinet.
                CDtProtocolHandlerCopyMoveHelper.InnerCopy(i_cabinet as CDtCabinet, i_sourceItem, i_destItem, i_force, i_logicViewModel, i_properties);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 内部的な移動を行います。
        /// </summary>
        /// <param name="i_cabinet">対象キャビネットのルート要素。</param>
        /// <param name="i_sourceItem">移動元のオブジェクト。</param>
        /// <param name="i_destItem">移動先のオブジェクト。</param>
        /// <param name="i_force">強制上書きフラグ。</param>
        /// <param name="i_logicViewModel">プロトコルハンドラの処理を行うクラスのインスタンス。</param>
        /// <param name="i_properties">移動するユーザープロパティにセットするプロパティ。</param>
        [CLSCompliant(false)]
        public virtual void InnerMove(CDtAbstractRootItemInfo i_cabinet, CDtItem i_sourceItem, CDtItem i_destItem, bool i_force, CDtLogicViewModel i_logicViewModel, IList<CDtItemProperty> i_properties)
        {
            // Same shape as InnerCopy, with move semantics delegated to the helper.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // Same cast and argument order as InnerCopy, calling InnerMove instead.
                CDtProtocolHandlerCopyMoveHelper.InnerMove(i_cabinet as CDtCabinet, i_sourceItem, i_destItem, i_force, i_logicViewModel, i_properties);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// キャビネット設定ダイアログにより削除を行います。
        /// </summary>
        /// <param name="i_rootElement">対象キャビネットのルート要素。</param>
        /// <param name="i_item">削除対象のオブジェクト。</param>
        /// <param name="i_force">強制上書きかどうか。</param>
        /// <param name="i_operationKind">ゴミ箱から削除するかどうか。</param>
        /// <param name="i_logicViewModel">プロトコルハンドラの処理を行うクラスのインスタンス。削除を行ったキャビネットパスを通知するのに使用する。</param>
        /// <param name="i_isLockCheck">削除時、ドキュメントのロックチェックを行うかどうか。true：ロックチェックを行う、false：ロックチェックを行わない。</param>
        /// <param name="i_progress">大量データ削除中の進捗状況をメッセージで通知する。</param>
        /// <param name="i_cancellationToken">キャンセルトークン。</param>
        [CLSCompliant(false)]
        public virtual void Delete(IDtRootItemInfo i_rootElement, CDtItem i_item, bool i_force, DtRecycleBinOperation i_operationKind, CDtLogicViewModel i_logicViewModel, bool i_isLockCheck, IProgress<string> i_progress, CancellationToken i_cancellationToken)
        {
            // Takes the interface root, so no CDtCabinet cast is made. Progress and cancellation
            // are passed to the helper and not handled here.
            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
                // All eight arguments, including the recycle-bin operation kind and the lock-check
                // flag, go to the delete helper in their declared order.
                CDtProtocolHandlerDeleteHelper.Delete(i_rootElement, i_item, i_force, i_operationKind, i_logicViewModel, i_isLockCheck, i_progress, i_cancellationToken);
            }
            finally
            {
                // Runs in finally, so a cancelled or failed delete still logs its end entry before
                // the exception reaches the caller.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
            }
        }
        #endregion
    }
}
