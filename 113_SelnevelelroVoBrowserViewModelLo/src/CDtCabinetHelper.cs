/*
 * Supplies a cabinet's capability settings, falling back to one shared default object when none is
 * available. It turns exceptions from cabinet-related fetches into result objects that carry a
 * result kind, an error type and message data. The five acquisition-error methods each log the
 * exception and branch on its type. Every CIwException is passed to setAcquisitionErrorDataCommon,
 * which tests subtypes in a fixed order. The file also runs the fax-library licence check and
 * registry cleanup, shows messages on the UI dispatcher thread, and chooses message IDs from the
 * kind of view item selected, with most of these choices going through isCategoryItem.
 */
using System;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DocumentModel;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// ViewModel のロジック層での機能関数クラス
    /// </summary>
    public static class CDtCabinetHelper
    {
        #region フィールド
        /// <summary>
        /// 一時的に利用するキャビネットのデフォルト実装
        /// </summary>
        private static CDtCabinetCapability s_tempDefaultCabinetCapability = null;
        #endregion

        #region メソッド

        /// <summary>
        /// Cabinet InformationがNullの場合、テスト用のCabinet InformationのObjectを返す
        /// </summary>
        /// <param name="i_cabinet">入力用Cabinet Informationのオブジェクト</param>
        /// <returns>Cabinet Informationのオブジェクトを返す</returns>
        internal static CDtCabinetCapability getCabinetCapabilityOrDefault(CDtCabinet i_cabinet)
        {
            // The cabinet's own capability is returned only when both the cabinet and its
            // CabinetCapability are non-null. Otherwise the code falls through to the shared
            // default.
            if (null != i_cabinet && null != i_cabinet.CabinetCapability)
            {
                return i_cabinet.CabinetCapability;
            }

            //キャビネット情報が取れない場合はデフォルトのキャビネットをセットしとく
            if (null == s_tempDefaultCabinetCapability)
            {
                // The default is built on the first fallback and then kept in the static field, so
                // every later fallback returns this same instance. Any property a caller changes
                // on it is seen by all later callers that get the default.
                s_tempDefaultCabinetCapability = new CDtCabinetCapability();
                s_tempDefaultCabinetCapability.RequireCheckout = false;            //チェックアウト要否有フラグ = DtCheckoutMethodType.無
                s_tempDefaultCabinetCapability.UndoCheckoutManagement = false; // チェックアウト取消の管理有無フラグ = false:無(DtUndoCheckoutManagementType.無)
                s_tempDefaultCabinetCapability.CompleteDeleteManagement = true;    // 完全削除管理の有無フラグ = DtCompleteDeleteManagementType.有
                s_tempDefaultCabinetCapability.CheckinManagement = false;          // チェックイン管理有無フラグ = DtCheckinManagementType.無
                s_tempDefaultCabinetCapability.HistoryManagement = DtHistoryManagementType.NONE;    //履歴管理有無フラグ = DtHistoryManagementType.無
                s_tempDefaultCabinetCapability.LicenseManagement = false;          // ライセンス管理有無フラグ = false
                s_tempDefaultCabinetCapability.AuthorizedFunction = false;         // アンロック管理有無フラグ = false
                s_tempDefaultCabinetCapability.FileDirectReference = true;         // ファイル直接参照機能の有無フラグ = true
                s_tempDefaultCabinetCapability.FolderColorManagement = false;      // フォルダ色管理の有無フラグ = false
                s_tempDefaultCabinetCapability.RecycleBinManagement = false;         // 削除アイテム管理の有無 = false
                s_tempDefaultCabinetCapability.AcceptLocationSharing = false;        // 位置共有を許可するかどうか(Shortcut作成可能か) = false
                // This value is read once, when the default is first built. It is not read again
                // on later calls, because the object is cached.
                s_tempDefaultCabinetCapability.ItemListMaxCount = CDtProtocolHandlerHelper.MethodGetItemListMaxCount;     // アイテムリストの一覧に表示出来る最大数
                s_tempDefaultCabinetCapability.ViewLogOnUserName = false;        // ログオンユーザ名の表示可否
                s_tempDefaultCabinetCapability.CanAttributeSearch = false;       // 属性検索可否
                // The two flags are combined with bitwise OR, so the default allows both upload
                // and download.
                s_tempDefaultCabinetCapability.UploadDownloadCapability = DtUploadDownloadCapability.Upload | DtUploadDownloadCapability.Download;      // アップロードダウンロード方式区分
                s_tempDefaultCabinetCapability.CanCreateFolder = true;           //子カテゴリの作成可否
                // Copy and move are both enabled here, through the two combined flags.
                s_tempDefaultCabinetCapability.CopyMoveCapability = DtCopyMoveCapability.InnerCopy | DtCopyMoveCapability.InnerMove;     // コピー/移動の可否
                s_tempDefaultCabinetCapability.DeleteCapability = DtDeleteCapability.NormalDelete;       // 削除の可否
                s_tempDefaultCabinetCapability.CheckinCommentManagement = DtCheckinCommentType.Disabled; // チェックインコメント管理区分
                s_tempDefaultCabinetCapability.VersionUpWithPropertyChanged = false;     // 属性変更時バージョンアップ区分
            }

            // Callers get the shared cached instance rather than a fresh copy.
            return s_tempDefaultCabinetCapability;
        }

        /// <summary>
        /// CDtResultData設定：Cabinet Information取得エラー共通部
        /// </summary>
        /// <param name="ex">発生例外</param>
        /// <param name="i_cabinet">対象キャビネット情報</param>
        /// <returns>CDtResultDataオブジェクト</returns>
        internal static CDtResultData setCabinetCapabilityAcquisitionErrorData(Exception ex, CDtCabinet i_cabinet)
        {
            // Every exception is logged first and then mapped. CIwException goes to the shared
            // mapping, which is the only place i_cabinet is used. WebException gives MG_FLV_0074
            // with SystemError. IOException gives MG_FLV_0045, and anything else gives
            // MG_FLV_0019, both with ErrorType Error. The five acquisition-error methods differ only
            // in their fixed error code keys, which here are 051, 061 and 071.
            CDtResultData resultData = new CDtResultData();

            // エラーログ
            CDtDefines.Logger.LogErrorException(ex);

            // 例外から結果設定
            CIwException iwEx = ex as CIwException;

            // The CIwException test comes first. Only exceptions that are not CIwException reach
            // the WebException, IOException and catch-all branches, which use fixed error-code
            // keys.
            if (null != iwEx)
            {
                //発生したエラーで処理を分ける

                setAcquisitionErrorDataCommon(i_cabinet, iwEx, resultData);
            }
            else if (ex is System.Net.WebException)
            {
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0074",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("051"));
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.SystemError;
            }
            else if (ex is System.IO.IOException)
            {
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("061"));
            }
            else
            {
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("071"));
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
            }

            // Each call returns a new result object, so results from separate failures never share
            // state.
            return resultData;
        }

        /// <summary>
        /// CDtResultData設定：Cabinet Information取得エラー共通部
        /// </summary>
        /// <param name="ex">発生例外</param>
        /// <param name="i_cabinet">対象キャビネット情報</param>
        /// <returns>CDtResultDataオブジェクト</returns>
        internal static CDtResultData setCabinetPropertiesAcquisitionErrorData(Exception ex, CDtCabinet i_cabinet)
        {
            // Uses the same mapping as the capability method, but with error-code keys 081, 091
            // and 101 for web, IO and other exceptions. For example, an IOException gives
            // MG_FLV_0045 with the code looked up under "091".
            CDtResultData resultData = new CDtResultData();

            // エラーログ
            CDtDefines.Logger.LogErrorException(ex);

            // 例外から結果設定
            CIwException iwEx = ex as CIwException;

            // CIwException is tested first. Only exceptions that are not CIwException reach the
            // fixed-key branches below.
            if (null != iwEx)
            {
                //発生したエラーで処理を分ける

                setAcquisitionErrorDataCommon(i_cabinet, iwEx, resultData);
            }
            else if (ex is System.Net.WebException)
            {
                // A WebException is the only non-CIwException case here that is marked
                // SystemError.
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0074",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("081"));
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.SystemError;
            }
            else if (ex is System.IO.IOException)
            {
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("091"));
            }
            else
            {
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("101"));
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
            }

            // The returned object is always newly created in this call.
            return resultData;
        }

        /// <summary>
        /// CDtResultData設定：CIwPluginBase.ItemPropertyDefinition取得エラー共通部
        /// </summary>
        /// <param name="ex">発生例外</param>
        /// <param name="i_cabinet">対象キャビネット情報</param>
        /// <returns>CDtResultDataオブジェクト</returns>
        internal static CDtResultData setCabinetItemPropertyDefinitionAcquisitionErrorData(
            Exception ex, CDtCabinet i_cabinet)
        {
            // Same mapping as the other acquisition-error methods, with keys 111, 121 and 131. For
            // example, an unrecognised exception gives MG_FLV_0019 with the code found under
            // "131".
            CDtResultData resultData = new CDtResultData();

            // エラーログ
            CDtDefines.Logger.LogErrorException(ex);

            // 例外から結果設定
            CIwException iwEx = ex as CIwException;

            // Any CIwException, including its subtypes, is handed to the common mapping. There its
            // own _ReturnCode, not a fixed key, chooses the error code.
            if (null != iwEx)
            {
                //発生したエラーで処理を分ける
                setAcquisitionErrorDataCommon(i_cabinet, iwEx, resultData);
            }
            else if (ex is System.Net.WebException)
            {
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0074",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("111"));
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.SystemError;
            }
            else if (ex is System.IO.IOException)
            {
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("121"));
            }
            else
            {
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("131"));
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
            }

            return resultData;
        }

        /// <summary>
        /// CDtResultData設定：Restrictデータ取得エラー共通部
        /// </summary>
        /// <param name="ex">発生例外</param>
        /// <param name="i_cabinet">対象キャビネット情報</param>
        /// <returns>CDtResultDataオブジェクト</returns>
        internal static CDtResultData setRestrictDataAcquisitionErrorData(Exception ex, CDtCabinet i_cabinet)
        {
            // Same mapping, with keys 141, 151 and 161 for web, IO and other exceptions.
            CDtResultData resultData = new CDtResultData();

            // エラーログ
            CDtDefines.Logger.LogErrorException(ex);

            // 例外から結果設定
            CIwException iwEx = ex as CIwException;

            // CIwException is handled by the common mapping, where i_cabinet can influence the
            // message ID.
            if (null != iwEx)
            {
                //発生したエラーで処理を分ける
                setAcquisitionErrorDataCommon(i_cabinet, iwEx, resultData);
            }
            else if (ex is System.Net.WebException)
            {
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0074",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("141"));
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.SystemError;
            }
            else if (ex is System.IO.IOException)
            {
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("151"));
            }
            else
            {
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("161"));
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
            }

            return resultData;
        }

        /// <summary>
        /// CDtResultData設定：Search Capability取得エラー共通部
        /// </summary>
        /// <param name="ex">発生例外</param>
        /// <param name="i_cabinet">対象キャビネット情報</param>
        /// <returns>CDtResultDataオブジェクト</returns>
        internal static CDtResultData setSearchCapabilityAcquisitionErrorData(Exception ex, CDtCabinet i_cabinet)
        {
            // Same mapping, with keys 171, 181 and 191. For example, an IOException gives
            // MG_FLV_0045 with key "181" and ErrorType Error.
            CDtResultData resultData = new CDtResultData();

            // エラーログ
            CDtDefines.Logger.LogErrorException(ex);

            // 例外から結果設定
            CIwException iwEx = ex as CIwException;

            // CIwException goes to the common mapping. The later branches cover only .NET
            // exceptions.
            if (null != iwEx)
            {
                //発生したエラーで処理を分ける
                setAcquisitionErrorDataCommon(i_cabinet, iwEx, resultData);
            }
            else if (ex is System.Net.WebException)
            {
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0074",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("171"));
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.SystemError;
            }
            else if (ex is System.IO.IOException)
            {
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0045",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("181"));
            }
            else
            {
                resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(ex, "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("191"));
                resultData.Result = DtResultType.Error;
                resultData.ErrorType = DtResultErrorType.Error;
            }

            // Each call returns its own new result object.
            return resultData;
        }

        /// <summary>
        /// 例外から結果設定のコモン部分
        /// iWDT仕様書_ブラウザ機能.xls 共通取得エラー時(取得エラーの結果設定)
        /// </summary>
        /// <param name="i_cabinet">対象キャビネット情報</param>
        /// <param name="i_cIwEx">.Net一般的な例外以外</param>
        /// <param name="io_resultData">アクションの結果</param>
        private static void setAcquisitionErrorDataCommon(CDtCabinet i_cabinet, CIwException i_cIwEx, CDtResultData io_resultData)
        {
            // The licence cast is done once, up front. It is non-null only for a
            // CDtInvalidLicenseException and is used in the licence branch further down.
            CDtInvalidLicenseException invalideLicenseEx = i_cIwEx as CDtInvalidLicenseException;

            // The checks run in a fixed order and each returns as soon as it matches. An exception
            // that matches several of the tested types is handled by the first one listed.
            if (i_cIwEx is CDtCredentialException)
            {
                //CredentialException（資格情報例外）

                io_resultData.Result = DtResultType.Failure;
                // A credential failure sets no ErrorMessageData. The caller has only
                // E005BrowserNeedLogon and ErrorType Error to act on, and any message data is whatever
                // the result object already held.
                io_resultData.ErrorType = DtResultErrorType.Error;

                return;
            }

            if (i_cIwEx is CDtNetworkFolderUnReadyException)
            {
                //NetworkFolderUnReadyException（ネットワークフォルダ・アンレディ例外）

                io_resultData.Result = DtResultType.Error;
                // A network folder that is not ready is reported as SystemError. Its message ID is
                // passed through ConvertDifferentCommonMessageId together with the cabinet, so the
                // cabinet can change which message is shown.
                io_resultData.ErrorType = DtResultErrorType.SystemError;
                // The error code is looked up from the exception's _ReturnCode rather than from a
                // fixed key.
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(i_cIwEx,
                    CDtMessageDataCommon.ConvertDifferentCommonMessageId(i_cabinet, "MG_FLV_0108"),
                    CDtBrowserErrorCodeManager.Instance.GetProperty(i_cIwEx._ReturnCode));

                return;
            }

            // This test comes before the CDtDMSNotFoundException test, so an exception that
            // matches both gets MG_FLV_0115.
            if (i_cIwEx is CDtDMSIwuNotFoundException)
            {
                //IwuNotFoundExceptionの場合 無効なメッセージIDを掲載している問題に対するプロダクトバックログ73@5.6対応の追加処理

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(i_cIwEx, "MG_FLV_0115",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(i_cIwEx._ReturnCode));
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.SystemError;

                return;
            }

            // MG_FLV_0075 with SystemError, with the error code again taken from the exception's
            // _ReturnCode.
            if (i_cIwEx is CDtDMSNotFoundException)
            {
                //任意のDMSのIPアドレスが見つからない場合

                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(i_cIwEx, "MG_FLV_0075",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(i_cIwEx._ReturnCode));
                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.SystemError;

                return;
            }

            // An access-rights failure gets MG_FLV_0010 with ErrorType Error rather than
            // SystemError.
            if (i_cIwEx is CDtUnauthorizedAccessException)
            {
                //Acquisitionの「対象Itemが存在しますが　アクセス権を持たない場合」

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(i_cIwEx, "MG_FLV_0010",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(i_cIwEx._ReturnCode));

                return;
            }

            // Every licence message also receives the product version, language and comment
            // carried by the exception. These are passed ahead of the error code.
            if (null != invalideLicenseEx)
            {
                //無効なライセンス

                if (DtInvalidLicenseErrorType.UnavailableCAL.Equals(invalideLicenseEx.ErrorType))
                {
                    // The licence error type maps to a message ID: UnavailableCAL and None give
                    // 0057, ExpirationDate gives 0058, UnknownVersion gives 0059,
                    // InvalidLicenseAtDMS gives 0060, and NotInstall gives 0061.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        i_cIwEx, "MG_FLV_0057",
                        invalideLicenseEx.DMSProductVersion, invalideLicenseEx.DMSLanguage,
                        invalideLicenseEx.DMSComment, CDtBrowserErrorCodeManager.Instance.GetProperty(invalideLicenseEx._ReturnCode));
                }
                else if (DtInvalidLicenseErrorType.ExpirationDate.Equals(invalideLicenseEx.ErrorType))
                {
                    // An expired licence uses MG_FLV_0058, with the same extra arguments as the
                    // other licence cases.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        i_cIwEx, "MG_FLV_0058",
                        invalideLicenseEx.DMSProductVersion, invalideLicenseEx.DMSLanguage, invalideLicenseEx.DMSComment,
                        CDtBrowserErrorCodeManager.Instance.GetProperty(invalideLicenseEx._ReturnCode));
                }
                else if (DtInvalidLicenseErrorType.UnknownVersion.Equals(invalideLicenseEx.ErrorType))
                {
                    // An unknown version uses MG_FLV_0059.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        i_cIwEx, "MG_FLV_0059",
                        invalideLicenseEx.DMSProductVersion, invalideLicenseEx.DMSLanguage, invalideLicenseEx.DMSComment,
                        CDtBrowserErrorCodeManager.Instance.GetProperty(invalideLicenseEx._ReturnCode));
                }
                else if (DtInvalidLicenseErrorType.NotInstall.Equals(invalideLicenseEx.ErrorType))
                {
                    // The NotInstall case uses MG_FLV_0061, which is out of numeric order with
                    // 0060 below.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        i_cIwEx, "MG_FLV_0061",
                        invalideLicenseEx.DMSProductVersion, invalideLicenseEx.DMSLanguage, invalideLicenseEx.DMSComment,
                        CDtBrowserErrorCodeManager.Instance.GetProperty(invalideLicenseEx._ReturnCode));
                }
                else if (DtInvalidLicenseErrorType.None.Equals(invalideLicenseEx.ErrorType))
                {
                    // None shares message MG_FLV_0057 with UnavailableCAL. Only the error code
                    // looked up from the exception's _ReturnCode can differ.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        i_cIwEx, "MG_FLV_0057",
                        invalideLicenseEx.DMSProductVersion, invalideLicenseEx.DMSLanguage, invalideLicenseEx.DMSComment,
                        CDtBrowserErrorCodeManager.Instance.GetProperty(invalideLicenseEx._ReturnCode));
                }
                else if (DtInvalidLicenseErrorType.InvalidLicenseAtDMS.Equals(invalideLicenseEx.ErrorType))
                {
                    // A licence found invalid at the DMS uses MG_FLV_0060.
                    io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        i_cIwEx, "MG_FLV_0060",
                        invalideLicenseEx.DMSProductVersion, invalideLicenseEx.DMSLanguage, invalideLicenseEx.DMSComment,
                        CDtBrowserErrorCodeManager.Instance.GetProperty(invalideLicenseEx._ReturnCode));
                }

                // These two assignments apply to every licence error type. An ErrorType not listed
                // above still gets E004BrowserError and ErrorType Error, but ErrorMessageData stays
                // unset.
                io_resultData.Result = DtResultType.Error;
                // ErrorType Error is set for every licence case, whichever message was chosen.
                io_resultData.ErrorType = DtResultErrorType.Error;

                return;
            }

            // For a missing item, the message ID comes from
            // GetMessageId_MG_FLV_0041_OR_MG_THR_0003 with the cabinet passed as the view item. A
            // null cabinet gives MG_FLV_0041, and a fax-library cabinet that is not a category
            // item gives MG_FHL_0014.
            if (i_cIwEx is CDtItemNotFoundException)
            {
                //ItemNotFoundException（Itemが見つからない例外）

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.Error;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(i_cIwEx,
                    CDtCabinetHelper.GetMessageId_MG_FLV_0041_OR_MG_THR_0003(i_cabinet), CDtBrowserErrorCodeManager.Instance.GetProperty(i_cIwEx._ReturnCode));

                return;
            }
            // A resource threshold failure gets MG_FLV_0230 and is marked SystemError.
            if (i_cIwEx is CDtResourceThresholdException)
            {
                //CDtResourceThresholdException（リソース閾値エラー例外）

                io_resultData.Result = DtResultType.Error;
                io_resultData.ErrorType = DtResultErrorType.SystemError;
                io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(i_cIwEx, "MG_FLV_0230",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(i_cIwEx._ReturnCode));

                return;
            }

            // Any other CIwException gets the same MG_FLV_0019 message as the catch-all for .NET
            // exceptions. Here, however, the error code comes from the exception's _ReturnCode.
            io_resultData.Result = DtResultType.Error;
            io_resultData.ErrorType = DtResultErrorType.Error;
            io_resultData.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(i_cIwEx, "MG_FLV_0019",
                CDtBrowserErrorCodeManager.Instance.GetProperty(i_cIwEx._ReturnCode));
        }
        /// <summary>
        /// FaxLibのライセンサーを行う
        /// </summary>
        /// <param name="i_ownerWindowInfo">オーナーウインドウ情報</param>
        /// <param name="i_logicViewModel">LogicViewModel</param>
        /// <returns>ライセンスチェックの結果を返します</returns>
        internal static DtFaxLicenseResult doFaxLibLicenseCertification(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo,
            CDtLogicViewModel i_logicViewModel)
        {
            // 処理結果
            DtFaxLicenseResult licenseCheckResult = DtFaxLicenseResult.Failure;

            // If the view model or its Agent is null, Failure is returned without running any
            // check.
            if (null != i_logicViewModel && null != i_logicViewModel.Agent)
            {
                // The check runs inside the action given to Agent.Invoke. The method returns
                // whatever licenseCheckResult holds once Invoke has returned.
                i_logicViewModel.Agent.Invoke(new Action(() =>
                {
                    licenseCheckResult = CDtFaxLibraryCommon.DoFaxLibLicenseCertification(i_ownerWindowInfo);

                    // After each check, inside the same action, the browser is notified with the
                    // name "IsValidFaxLibLicence".
                    i_logicViewModel.Agent.Browser.NotifyUpdate("IsValidFaxLibLicence");
                }));
            }
            return licenseCheckResult;
        }
        /// <summary>
        /// FaxLibLicenseDB用Registryの削除を行います
        /// </summary>
        /// <param name="o_resultData">結果データ</param>
        internal static void deleteRegistry(CDtResultData o_resultData)
        {
            // The process object is created before the try block so that the finally block can
            // always dispose it. The registry key starts as null for the same reason.
            System.Diagnostics.Process iwCliExProcess = new System.Diagnostics.Process();
            Microsoft.Win32.RegistryKey gStrRegKey = null;

            try
            {
                // The key is opened only to test whether it exists. The actual deletion is done by
                // an external program.
                gStrRegKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                    "SOFTWARE\\Selnevel\\FaxDrv\\JobTracking");

                // If the key does not exist, nothing is run and o_resultData is left exactly as
                // the caller passed it.
                if (null != gStrRegKey)
                {
                    // Closeしておかないとエラーが発生する。
                    gStrRegKey.Close();
                    // The key is cleared after closing, so the finally block does not close it a
                    // second time.
                    gStrRegKey = null;

                    // The install path and the file name are joined by plain concatenation, with
                    // no separator added between them.
                    iwCliExProcess.StartInfo.FileName = CIwAppEnvironment.GetInstallPath()
                                                  + "elroVo.Common.RegistryEdit.exe";
                    iwCliExProcess.StartInfo.Arguments = "delete";
                    iwCliExProcess.Start();
                    // WaitForExit blocks the calling thread until the external tool ends, so the
                    // exit code can be read safely.
                    iwCliExProcess.WaitForExit();

                    // A non-zero exit gives MG_FHL_0034 with key "231". The exception path uses
                    // the same message with key "251", so the two failures differ only in their
                    // error code.
                    if (0 != iwCliExProcess.ExitCode)
                    {
                        o_resultData.Result = DtResultType.Error;
                        o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper
                            .GetMessageData("MG_FHL_0034",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("231"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while opening the key, starting the tool or waiting for it
                // is logged here and turned into an error result, so none of them reach the
                // caller.
                CDtDefines.Logger.LogErrorException(ex);

                o_resultData.Result = DtResultType.Error;
                o_resultData.ErrorMessageData = CDtBrowserMessageBoxHelper
                    .GetMessageData("MG_FHL_0034", CDtBrowserErrorCodeManager.Instance.GetProperty("251"));
            }
            finally
            {
                // The finally block runs on every path, so the process object is disposed whether
                // or not the tool was started.
                if (null != iwCliExProcess)
                {
                    iwCliExProcess.Dispose();
                }

                // The key is still open here only if an exception was thrown after OpenSubKey but
                // before the explicit Close above.
                if (null != gStrRegKey)
                {
                    gStrRegKey.Close();
                }
            }
        }

        /// <summary>
        /// 全文検索用のItemPropertyを生成し、返します
        /// </summary>
        /// <returns>全文検索用のItemProperty</returns>
        internal static CDtItemProperty getFullTextSearchConditonPiece()
        {
            // Each call builds a new CDtItemProperty for the FileInLineText property, so callers
            // never share an instance.
            return new CDtItemProperty("Selnevel.elroVo.FileInLineText", typeof(string), null, null, null, false, true,
                DtItemProprtyType.BASIC_ITEM_PROPERTY, true, false, false);
        }

        /// <summary>
        /// 結果情報に基づいてメッセージを表示する
        /// </summary>
        /// <param name="i_resultData">結果情報データクラス</param>
        internal static void showMessageInformationData(CDtResultData i_resultData)
        {
            // CheckAccess is true on the UI thread, and in that case the message is shown directly
            // against the main window.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                CDtCabinetActionCommandUtility.ShowMessageInformationData(Application.Current.MainWindow,
                    i_resultData);
            }
            else
            {
                // Dispatcher.Invoke is synchronous, so a background caller waits until the message
                // has been handled on the UI thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CDtCabinetActionCommandUtility.ShowMessageInformationData(Application.Current.MainWindow,
                        i_resultData);
                });
            }
        }

        /// <summary>
        /// メッセージボックスを表示する
        /// </summary>
        /// <param name="i_messageData">メッセージ情報</param>
        internal static void showMessageBox(CDtMessageData i_messageData)
        {
            // Same pattern as above: the message box is shown directly when already on the UI
            // thread, and otherwise it is marshalled to that thread.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                CDtBrowserMessageBoxHelper.ShowMessageBox(Application.Current.MainWindow, i_messageData);
            }
            else
            {
                // The calling thread blocks here until the UI thread has finished showing the
                // message box.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(Application.Current.MainWindow, i_messageData);
                });
            }
        }

        #region 特殊メッセージID返却用メソッド

        /// <summary>
        /// ビューの上で選択中になっているアイテムの信号情報から、該当するエラーメッセージIDを返します
        /// /// エラーメッセージID:
        /// READに使用するエラーメッセージID
        /// --MG_ADR_0001:ルートキャビネット対象null
        /// --MG_ADR_0007:ルートキャビネット属性情報・権限情報取得失敗
        /// --MG_THR_0003:指定したアイテムまたは同名のファイルが、他のユーザにより操作されました。
        /// </summary>
        /// <param name="i_treeItemViewModel">ViewModelの上で選択中になっているアイテムの信号情報</param>
        /// <param name="i_exception">発生した例外</param>
        /// <returns>エラーメッセージID</returns>
        public static string GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(
            CDtTreeItemViewModel i_treeItemViewModel, System.Exception i_exception)
        {
            // The root item is found without risk of a null reference. A null tree item or root
            // node leaves the value null, and the overload below then returns MG_ADR_0001.
            IDtViewItemInfo rootItemInfo = null;
            if (null != i_treeItemViewModel && null != i_treeItemViewModel.RootNode)
            {
                rootItemInfo = i_treeItemViewModel.RootNode.ViewItem;
            }
            return GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(rootItemInfo, i_exception);
        }

        /// <summary>
        /// ビューの上で選択中になっているアイテムの信号情報から、該当するエラーメッセージIDを返します
        /// </summary>
        /// <param name="i_rootItemInfo">ViewModelの上で選択中になっているアイテムの信号情報(精査対象がルートかそうでないか判別するため)</param>
        /// <param name="i_exception">発生した例外</param>
        /// <returns>エラーメッセージID</returns>
        /// <remarks>
        /// エラーメッセージID:
        /// READに使用するエラーメッセージID
        /// --MG_ADR_0001:ルートキャビネット対象null
        /// --MG_ADR_0007:ルートキャビネット属性情報・権限情報取得失敗
        /// --MG_THR_0003:指定したアイテムまたは同名のファイルが、他のユーザにより操作されました。
        /// </remarks>
        public static string GetMessageId_MG_ADR_0001_OR_MG_ADR_0007_OR_MG_THR_0003(IDtViewItemInfo i_rootItemInfo,
            System.Exception i_exception)
        {
            // 選択中の信号が「ルートキャビネット」かどうか調べます
            if (!(i_rootItemInfo is CDtCategory))
            {
                //「ルートキャビネット」じゃない場合、「ルートキャビネット対象null」のメッセージIDを返します
                return "MG_ADR_0001";
            }

            //「ルートキャビネット」の場合、「ルートキャビネット対象null」か「ルートキャビネット属性情報・権限情報取得失敗」のメッセージIDを返します
            //（両方メッセージ文章は同じ）

            if (null != i_exception && i_exception is CDtItemNotFoundException)
            {
                // DMS上のアイテムが削除されてる・・・場合
                return "MG_THR_0003";
            }

            // This line is reached only when the root is a CDtCategory and the exception is null
            // or not a CDtItemNotFoundException. For example, a CDtCategory root with a
            // WebException gives MG_ADR_0007.
            return "MG_ADR_0007";
        }

        /// <summary>
        /// ビューの上で選択中になっているアイテムの信号情報から、該当するエラーメッセージIDを返します
        /// エラーメッセージID:
        /// UNREADに使用するエラーメッセージID
        /// --MG_ADR_0003:ルートキャビネット対象null
        /// --MG_ADR_0008:ルートキャビネット属性情報・権限情報返却
        /// </summary>
        /// <param name="i_treeItemViewModel">ViewModelの上で選択中になっているアイテムの信号情報</param>
        /// <returns>エラーメッセージID</returns>
        public static string GetMessageId_MG_ADR_0003_OR_MG_ADR_0008(CDtTreeItemViewModel i_treeItemViewModel)
        {
            // Follows the same null-safe path to the root as the READ variant. A missing root ends
            // in MG_ADR_0003.
            IDtViewItemInfo rootItemInfo = null;
            if (null != i_treeItemViewModel && null != i_treeItemViewModel.RootNode)
            {
                rootItemInfo = i_treeItemViewModel.RootNode.ViewItem;
            }
            return GetMessageId_MG_ADR_0003_OR_MG_ADR_0008(rootItemInfo);
        }

        /// <summary>
        /// ビューの上で選択中になっているアイテムの信号情報から、該当するエラーメッセージIDを返します
        /// エラーメッセージID:
        /// UNREADに使用するエラーメッセージID
        /// --MG_ADR_0003:ルートキャビネット対象null
        /// --MG_ADR_0008:ルートキャビネット属性情報・権限情報返却
        /// </summary>
        /// <param name="i_rootItemInfo">ViewModelの上で選択中になっているアイテムの信号情報(精査対象がルートかそうでないか判別するため)</param>
        /// <returns>エラーメッセージID</returns>
        public static string GetMessageId_MG_ADR_0003_OR_MG_ADR_0008(IDtViewItemInfo i_rootItemInfo)
        {
            // 選択中の信号が「ルートキャビネット」かどうか調べます
            if (!(i_rootItemInfo is CDtCategory))
            {
                //「ルートキャビネット」じゃない場合、「ルートキャビネット対象null」のメッセージIDを返します
                return "MG_ADR_0003";
            }

            //「ルートキャビネット」の場合、「ルートキャビネット属性情報・権限情報返却」のメッセージIDを返します
            return "MG_ADR_0008";
        }

        /// <summary>
        /// ビューの上で選択中になっているアイテムの信号情報から、該当するエラーメッセージIDを返します
        /// /// エラーメッセージID:
        /// LABEL EDITに使用するエラーメッセージID
        /// --MG_FLV_0183:アイテム名変更失敗
        /// --MG_THR_0001:指定したフォルダまたは同名のフォルダ、もしくは当該フォルダとの同名のフィルタを、他のユーザが操作されました。
        /// </summary>
        /// <param name="i_treeItemViewModel">ViewModelの上で選択中になっているアイテムの信号情報</param>
        /// <returns>エラーメッセージID</returns>
        public static string GetMessageId_MG_FLV_0183_OR_MG_THR_0001(CDtTreeItemViewModel i_treeItemViewModel)
        {
            // Unlike the methods above, this uses the item's own ViewItem, not the root's, so the
            // check applies to the item that was actually selected.
            IDtViewItemInfo itemInfo = null;
            if (null != i_treeItemViewModel)
            {
                itemInfo = i_treeItemViewModel.ViewItem;
            }
            return GetMessageId_MG_FLV_0183_OR_MG_THR_0001(itemInfo);
        }

        /// <summary>
        /// ビューの上で選択中になっているアイテムの信号情報から、該当するエラーメッセージIDを返します
        /// /// エラーメッセージID:
        /// LABEL EDITに使用するエラーメッセージID
        /// --MG_FLV_0183:アイテム名変更失敗
        /// --MG_THR_0001:指定したフォルダまたは同名のフォルダ、もしくは当該フォルダとの同名のフィルタを、他のユーザが操作されました。
        /// </summary>
        /// <param name="i_itemInfo">ViewModelの上で選択中になっているアイテムの信号情報(精査対象がフォルダかそうでないか判別するため)</param>
        /// <returns>エラーメッセージID</returns>
        public static string GetMessageId_MG_FLV_0183_OR_MG_THR_0001(IDtViewItemInfo i_itemInfo)
        {
            // A null item is not a category item, so it gives MG_FLV_0183.
            if (isCategoryItem(i_itemInfo))
            {
                //「ルートキャビネット」ではなく、かつ「フォルダ」の場合、「フォルダ名変更失敗」か
                //もしくは「【ワーカー】指定したフォルダまたは同名のフォルダを、他のユーザに操作されました。」のメッセージIDを返します。
                //（文章は似ているが、別物）
                return "MG_THR_0001";
            }

            //それ以外の場合、「アイテム名変更失敗」のメッセージIDを返します
            return "MG_FLV_0183";
        }

        /// <summary>
        /// ビューの上で選択中になっているアイテムの信号情報から、該当するエラーメッセージIDを返します
        /// /// エラーメッセージID:
        /// Refresh等のNavigationに使用するエラーメッセージID
        /// --MG_FLV_0041:ナビゲーション失敗
        /// --MG_THR_0003:指定したアイテムまたは同名のファイルが、他のユーザにより操作されました
        /// </summary>
        /// <param name="i_itemInfo">ViewModelの上で選択中になっているアイテムの信号情報(精査対象がフォルダかそうでないか判別するため)</param>
        /// <returns>エラーメッセージID</returns>
        public static string GetMessageId_MG_FLV_0041_OR_MG_THR_0003(IDtViewItemInfo i_itemInfo)
        {
            // A null item skips both checks and gives MG_FLV_0041.
            if (null != i_itemInfo)
            {
                // The category check runs first. A FaxLibrary view item type therefore gets
                // MG_THR_0003, not the fax message below.
                if (isCategoryItem(i_itemInfo))
                {
                    //「ルートキャビネット」または「フォルダ」の場合、
                    //「【ワーカー】指定したアイテムまたは同名のファイルが、他のユーザに操作されました。」のメッセージIDを返します。
                    return "MG_THR_0003";
                }

                // The cast is needed only to read IsFaxLibrary, and it is null for anything that
                // is not a CDtCabinet.
                CDtCabinet cabinet = i_itemInfo as CDtCabinet;

                // Faxライブラリではメッセージを変える、Faxライブラリはプロダクトでは扱わない(鎖情報をプロダクトに送らない)
                if (i_itemInfo is CDtFaxItemWrapper || i_itemInfo is CDtSearchItemWrapper ||
                    cabinet != null && cabinet.IsFaxLibrary)
                {
                    //「FaxItemWrapper（または、SearchItemWrapper など）」の場合、「Faxライブラリナビゲーション失敗」のメッセージIDを返します
                    return "MG_FHL_0014";
                }
            }

            //それ以外の場合、「ナビゲーション失敗」のメッセージIDを返します
            return "MG_FLV_0041";
        }

        /// <summary>
        /// ビューの上で選択中になっているアイテムの信号情報から、該当するエラーメッセージIDを返します
        /// /// エラーメッセージID:
        /// NewFolderに使用するエラーメッセージID
        /// --MG_FLV_0099:登録失敗
        /// --MG_THR_0004:作成先（親フォルダ）が、他のユーザにより操作されました。
        /// </summary>
        /// <param name="i_itemInfo">ViewModelの上で選択中になっているアイテムの信号情報(精査対象がフォルダかそうでないか判別するため)</param>
        /// <returns>エラーメッセージID</returns>
        public static string GetMessageId_MG_FLV_0099_OR_MG_THR_0004(IDtViewItemInfo i_itemInfo)
        {
            // A null item is not a category item, so it gives MG_FLV_0099.
            if (isCategoryItem(i_itemInfo))
            {
                //「ルートキャビネット」、または「フォルダ」の場合、「作成先（親フォルダ）が、他のユーザにより操作されました。」のメッセージIDを返します
                return "MG_THR_0004";
            }

            //それ以外の場合、「登録失敗」のメッセージIDを返します
            return "MG_FLV_0099";
        }

        /// <summary>
        /// ビューの上で選択中になっているアイテムの信号情報から、該当するエラーメッセージIDを返します
        /// /// エラーメッセージID:
        /// ※803. チェックアウト取消エラーメッセージの修正
        /// --MG_FLV_0132:属性情報が格納されたフォルダ配下の取消不可
        /// --MG_THR_0021:属性情報が格納されたフォルダのチェックアウト取消不可
        /// </summary>
        /// <param name="i_rootItemInfo">ViewModelの上で選択中になっているアイテムの信号情報(精査対象がフォルダかそうでないか判別するため)</param>
        /// <returns>エラーメッセージID</returns>
        public static string GetMessageId_MG_FLV_0132_OR_MG_THR_0021(IDtViewItemInfo i_rootItemInfo)
        {
            // A null item gives MG_FLV_0132.
            if (isCategoryItem(i_rootItemInfo))
            {
                //「ルートキャビネット」、または「フォルダ」の場合、「属性情報が格納されたフォルダのチェックアウト取消不可」のメッセージIDを返します
                return "MG_THR_0021";
            }

            //それ以外の場合、「属性情報が格納されたフォルダ配下の取消不可」のメッセージIDを返します
            return "MG_FLV_0132";
        }

        /// <summary>
        /// 注釈のキャビネットの内容を取得するかどうか（Historyフォルダに格納されている注釈か）isCabinetが渡されていなく、かつ、isHistory引数が渡されているかを判定し、isCabinetを置き換える
        /// </summary>
        /// <param name="i_isCabinet">対象がキャビネットかどうか</param>
        /// <param name="i_isHistory">Historyかどうか</param>
        /// <returns>取得してきたisCabinet</returns>
        public static bool IsCabinetOrIsShapeHistory(bool i_isCabinet, bool? i_isHistory)
        {
            // Returns true only when i_isCabinet is true and i_isHistory is null. For example,
            // (true, false) gives false because the nullable holds a value, (true, null) gives
            // true, and (false, anything) gives false.
            if (i_isCabinet && i_isHistory != null)
            {
                return false;
            }
            else
            {
                return i_isCabinet;
            }
        }

        /// <summary>
        /// キャビネットによる文言の変更を行うかどうか
        /// キャビネットによる文言の変更に対応しているかを返します
        /// </summary>
        /// <param name="i_itemInfo">ViewModelの上で選択中になっているアイテムの信号情報(精査対象がフォルダかそうでないか判別するため)</param>
        /// <returns>対応していればTrue</returns>
        private static bool isCategoryItem(IDtViewItemInfo i_itemInfo)
        {
            // A null item is treated as not a category item, so each caller falls back to its
            // second message ID.
            if (null != i_itemInfo)
            {
                // Six view item types count as category items, compared through Equals on the
                // ViewItemInfoType value.
                if (DtViewItemInfoType.FaxLibrary.Equals(i_itemInfo.ViewItemInfoType) ||
                    DtViewItemInfoType.OwnedSystemFaxQueryResults.Equals(i_itemInfo.ViewItemInfoType) ||
                    DtViewItemInfoType.OwnedFaxResultRoot.Equals(i_itemInfo.ViewItemInfoType) ||
                    DtViewItemInfoType.SearchResultReportDisplay.Equals(i_itemInfo.ViewItemInfoType) ||
                    DtViewItemInfoType.AnnotationDisplay.Equals(i_itemInfo.ViewItemInfoType) ||
                    DtViewItemInfoType.HistoryRoot.Equals(i_itemInfo.ViewItemInfoType))
                {
                    //「DMSFaxRoot」を含めた６項目の場合は精査対象
                    return true;
                }
                else
                {
                    // ItemWrapperがFileItemWrapper用のものだった場合

                    CDtFileItemWrapper fileItemWrapper = i_itemInfo as CDtFileItemWrapper;

                    // A file item wrapper counts only when IsThereforeItem is true. Other wrapper
                    // types, or non-wrappers, fall through to false.
                    if (null != fileItemWrapper && fileItemWrapper.IsThereforeItem)
                    {
                        // ThereforeItemの場合も精査対象
                        return true;
                    }
                }
            }
            // Reached for a null item, for any other view item type, and for file wrappers that
            // are not Therefore items.
            return false;
        }

        #endregion

        #endregion
    }
}
