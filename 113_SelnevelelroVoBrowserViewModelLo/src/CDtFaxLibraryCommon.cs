/*
 * Decides whether the fax library may be used by activating its license, and caches the answer in
 * s_isValidFaxLibLicense, a nullable flag shared by both public entry points.
 * DoFaxLibLicenseCertification is the interactive path: it builds the certificate data and tool
 * paths under the install folder and locale, and activates through tryActivate. faxLibActivation
 * then maps the license type to dialogs, a run of the certificate tool, and a result.
 * IsValidFaxLibLicense is the quiet path: it returns the cached flag, stores false outside the
 * Japanese specification, or calls getFaxLibLicense, which activates without dialogs and caches
 * the outcome. tryActivate wraps executeActivate with timed retries.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;
    using System.Diagnostics;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Interop;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.ACP4F;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// ファックスライブラリ共通
    /// </summary>
    public static class CDtFaxLibraryCommon
    {
        /// <summary>
        /// Number of retries after the first failed attempt, so there are up to 4 activation calls
        /// in total.
        /// </summary>
        private const int MAX_ACTIVATE_TRYCOUNT = 3;

        /// <summary>
        /// Milliseconds slept before each retry; with 3 retries, an activation that keeps failing
        /// blocks the calling thread for at least 15 seconds.
        /// </summary>
        private const int WAIT_TIME_ACTIVATE = 5000;

        /// <summary>
        /// null means not yet decided; true or false is the cached outcome that
        /// IsValidFaxLibLicense returns without activating again.
        /// </summary>
        private static bool? s_isValidFaxLibLicense;

        /// <summary>
        /// ファックスライブラリ使用の可否を取得して、可どうに合わせたライセンスの認証を行う。(日本固有仕様)
        /// </summary>
        /// <param name="i_ownerWindowInfo">オーナーウィンドウ情報</param>
        /// <returns>true：成功、false：失敗</returns>
        [ System.Security.Permissions.EnvironmentPermissionAttribute( System.Security.Permissions.SecurityAction.Demand, Unrestricted = true ) ]
        public static DtFaxLicenseResult DoFaxLibLicenseCertification( CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo )
        {
            DtFaxLicenseResult result = DtFaxLicenseResult.Failure;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( nameof( CDtFaxLibraryCommon ) + "." + CIwLogger.GetMethodName( ), null );

                // Only a cached true short-circuits; after a cached false this method activates
                // again and may show dialogs.
                if( s_isValidFaxLibLicense.HasValue && s_isValidFaxLibLicense.Value == true )
                {
                    return DtFaxLicenseResult.Success;
                }
                //パスを取得
                string isPath = CDtBrowserApplicationPathManager.InstallPath;
                string localeString = CIwAppEnvironment.GetProductInfo( ).OriginalLocaleString;

                // Certificate data is read from <install>\<locale>\SPSCert4F and the tool is
                // <install>\<locale>\SPS4F\SPSCertificate.exe; getFaxLibLicense builds the same
                // data path.
                string certFilePath = Path.Combine( isPath, localeString );
                certFilePath = Path.Combine( certFilePath, "SPSCert4F" );

                string applicationName = "FaxLibrary";

                string certExePath = Path.Combine( isPath, localeString );
                certExePath = Path.Combine( certExePath, "SPS4F" );
                certExePath = Path.Combine( certExePath, "SPSCertificate.exe" );

                // Any exception from activation after tryActivate's retries, or from
                // faxLibActivation such as a failed process start, is shown to the user and turned
                // into Failure.
                try
                {
                    CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "certFilePath = [{0}]", certFilePath );
                    CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "applicationName = [{0}]", applicationName );
                    CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "certExePath = [{0}]", certExePath );

                    // ファックスライブラリのライセンス取得
                    result = faxLibActivation( tryActivate( certFilePath, applicationName ),
                                               i_ownerWindowInfo,
                                               certExePath );
                }
                catch( Exception e )
                {
                    CDtDefines.Logger.LogErrorException( e );
                    showFaxLibActivationError( e, certExePath );
                    result = DtFaxLicenseResult.Failure;
                }

                // Only Success caches true, including the Success returned after the certificate
                // tool exits with 0, where no further activation call is made;
                // CertificationCancel, ProcessCancel and Failure all cache false.
                if( DtFaxLicenseResult.Success.Equals( result ) )
                {
                    s_isValidFaxLibLicense = true;
                }
                else
                {
                    s_isValidFaxLibLicense = false;
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( nameof( CDtFaxLibraryCommon ) + "." + CIwLogger.GetMethodName( ), null );
            }
        }

        /// <summary>
        /// ファクスライブラリの利用可否を判定する。
        /// </summary>
        /// <returns>判定結果(true:有効な状態,false:有効でない状態)</returns>
        [ System.Security.Permissions.EnvironmentPermissionAttribute( System.Security.Permissions.SecurityAction.Demand, Unrestricted = true ) ]
        public static bool IsValidFaxLibLicense( )
        {
            bool result = false;

            // Any cached value is returned as is, so this method activates at most once until
            // DoFaxLibLicenseCertification changes the flag.
            if( s_isValidFaxLibLicense.HasValue )
            {
                result = s_isValidFaxLibLicense.Value;
            }
            else
            {
                // 日本仕様以外の場合は判定しない
                if( !CDtBrowserCheckUtility.IsJapanSpecification( ) )
                {
                    // Outside the Japanese specification false is cached, so later calls return it
                    // straight from the flag without checking the specification again.
                    result = false;
                    s_isValidFaxLibLicense = result;
                    return result;
                }

                // getFaxLibLicense sets the flag itself and can block for the retry waits.
                result = getFaxLibLicense( );
            }

            return result;
        }

        /// <summary>
        /// リトライ制御付きライセンス認証処理
        /// </summary>
        /// <param name="certFilePath">認証データファイルパス</param>
        /// <param name="applicationName">アプリケーション名</param>
        /// <returns>ライセンスタイプ</returns>
        private static uint tryActivate( string certFilePath, string applicationName )
        {
            // Initial value, which the finally block logs only when no attempt returned a license
            // type.
            const uint ACTIVATE_FAIL = 0x7FFFFFFF;

            CDtDefines.Logger.LogFunctionStart( nameof( CDtFaxLibraryCommon ) + "." + CIwLogger.GetMethodName( ), null );
            uint licenseType = ACTIVATE_FAIL;
            try
            {
                // ライセンス認証を行う(失敗時はリトライする)
                licenseType = executeActivate( certFilePath, applicationName );
                return licenseType;
            }
            catch( Exception e )
            {
                CDtDefines.Logger.LogErrorException( e );
                // Attempts 2 to 4, each after a WAIT_TIME_ACTIVATE sleep; the first call that
                // succeeds returns at once.
                for( int ii = 1; ii <= MAX_ACTIVATE_TRYCOUNT; ii++ )
                {
                    try
                    {
                        Thread.Sleep( WAIT_TIME_ACTIVATE );
                        licenseType = executeActivate( certFilePath, applicationName );
                        return licenseType;
                    }
                    catch( Exception retryE )
                    {
                        CDtDefines.Logger.LogErrorException( retryE );
                    }
                }

                // ここまでライセンス認証成功していない場合は例外を送出する
                CDtDefines.Logger.LogError( "Failed Activatation" );
                // The bare throw rethrows the exception from the first attempt, so callers see
                // that failure and not the one from the last retry.
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "licenseType = [{0}]", licenseType );
                CDtDefines.Logger.LogFunctionEnd( nameof( CDtFaxLibraryCommon ) + "." + CIwLogger.GetMethodName( ), null );
            }
        }

        /// <summary>
        /// ライセンス認証実行処理
        /// </summary>
        /// <param name="certFilePath">認証データファイルパス</param>
        /// <param name="applicationName">アプリケーション名</param>
        /// <returns>ライセンスタイプ</returns>
        private static uint executeActivate( string certFilePath, string applicationName )
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart( nameof( CDtFaxLibraryCommon ) + "." + CIwLogger.GetMethodName( ), null );

                //ライセンス認証
                AppCert authLicense = new AppCert( certFilePath, applicationName );
                // Each attempt creates a new AppCert; Activate runs before GetLicenseType is read,
                // and an exception from either is logged and rethrown so that tryActivate can
                // retry.
                authLicense.Activate( 0, null );
                return authLicense.GetLicenseType( );
            }
            catch( Exception e )
            {
                CDtDefines.Logger.LogErrorException( e );
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( nameof( CDtFaxLibraryCommon ) + "." + CIwLogger.GetMethodName( ), null );
            }
        }

        /// <summary>
        /// 対象のドキュメントモデルのメニューがディスエーブルになるかの判定を行なう
        /// </summary>
        /// <param name="i_logicViewModel">ロジックビューモデル</param>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>ビューがファックスライブラリでメニューがライブラリタブ用の場合、true</returns>
        public static bool IsFaxLibraryTabSelectedMenuDisable( CDtLogicViewModel i_logicViewModel, CDtCommandParameter i_commandParameter )
        {
            // 引数設定
            if( i_logicViewModel == null )
            {
                i_logicViewModel = CDtBrowserUtility.ValidateArgument<CDtLogicViewModel>( i_logicViewModel, "i_logicViewModel" );
            }

            // ファクスライブラリ有効の場合
            if( i_logicViewModel.Agent.NavigationHelper.IsFaxLibraryActive )
            {
                // ファクスライブラリからの参照は無効
                if( i_commandParameter != null && DtBrowserType.FaxLibraryBrowser.Equals( i_commandParameter.BrowserType ) )
                {
                    // Returns true only when the fax library is active and the command is not from
                    // the fax library browser; a null command parameter counts as not from it.
                    // Example: active with a null parameter gives true, active with
                    // FaxLibraryBrowser gives false, inactive gives false.
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// ファックスライブラリのライセンス認証
        /// </summary>
        /// <param name="i_licenseType">ライセンスタイプ</param>
        /// <param name="i_ownerWindowInfo">オーナーウィンドウ情報</param>
        /// <param name="i_certExePath">証明exe格納パス</param>
        /// <returns>true：成功、false：失敗</returns>
        private static DtFaxLicenseResult faxLibActivation( uint i_licenseType, CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, string i_certExePath )
        {
            DtFaxLicenseResult result = DtFaxLicenseResult.Failure;

            // Maps the activated license type to a DtFaxLicenseResult; only the two OPERATION
            // types succeed without any user action.
            switch( i_licenseType )
            {
                case (uint)EFaxLicenseType.FAX_4F_LICENSE_NONE:
                case (uint)EFaxLicenseType.FAX_4F_LICENSE_NO_BINDED:
                case (uint)EFaxLicenseType.FAX_4F_LICENSE_FEATURE_NOT_LISCENCED:
                    // For the none, not-bound and feature-not-licensed types, a dialog with the
                    // owner window asks about creating a user certificate; any answer other than
                    // Yes gives ProcessCancel.
                    CDtMessageBoxResultData messageResult = CDtBrowserMessageBoxHelper.ShowMessageBox( i_ownerWindowInfo,
                                                                                                       CDtBrowserMessageBoxHelper.GetMessageData( "MG_BSR_0023" ) );
                    if( messageResult.MessageResult == DtMessageResult.Yes )
                    {
                        //ユーザー証明書作成exeを起動する
                        CDtDefines.Logger.LogWarning( "StartProcess:{0} at {1}", i_certExePath, nameof( CDtFaxLibraryCommon ) + "." + CIwLogger.GetMethodName( ) );
                        // The tool runs without arguments and this thread waits for it to exit.
                        // Exit code 0 becomes Success and any other code CertificationCancel, and
                        // the license type is not read again.
                        Process withUserCertProcess = Process.Start( i_certExePath );
                        withUserCertProcess.WaitForExit( );
                        if( withUserCertProcess.ExitCode != 0 )//ユーザー証明書作成がユーザーキャンセルの場合、途中終了する。
                        {
                            result = DtFaxLicenseResult.CertificationCancel;
                        }
                        else
                        {
                            //正常にユーザー証明書を作成の場合、引き続きライセンス認証を行う。
                            result = DtFaxLicenseResult.Success;
                        }
                    }
                    else
                    {
                        //業務続ける
                        result = DtFaxLicenseResult.ProcessCancel;
                    }
                    break;
                case (uint)EFaxLicenseType.FAX_4F_LICENSE_OPERATION_100: //常時有効（正規ライセンス）使用可
                case (uint)EFaxLicenseType.FAX_4F_LICENSE_OPERATION_300: //常時有効（試用期間）使用可
                    result = DtFaxLicenseResult.Success;
                    break;
                // 閉局時間外エラー
                case (uint)EFaxLicenseType.FAX_4F_LICENSE_NO_OPERATION_300: //時間内使用不可（試用期間）
                    // This case, the two expiration cases and any unlisted type each show
                    // MG_FHL_0015 without an owner window, with a different error-code property,
                    // and all give Failure.
                    CDtBrowserMessageBoxHelper.ShowMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_FHL_0015",
																										  new string[] { CDtBrowserErrorCodeManager.Instance.GetProperty( "001" ) } ) );
                    result = DtFaxLicenseResult.Failure;
                    break;
                // 有効期限外エラー
                case (uint)EFaxLicenseType.FAX_4F_LICENSE_OVER_EXPIRATION_300: //試用期間（有効期限外）
                    CDtBrowserMessageBoxHelper.ShowMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_FHL_0015",
                                                                                                          new string[] { CDtBrowserErrorCodeManager.Instance.GetProperty( "011" ) } ) );
                    result = DtFaxLicenseResult.Failure;
                    break;
                case (uint)EFaxLicenseType.FAX_4F_LICENSE_OVER_EXPIRATION_100://正規ライセンス（有効期限外）
                    CDtBrowserMessageBoxHelper.ShowMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_FHL_0015",
                                                                                                          new string[] { CDtBrowserErrorCodeManager.Instance.GetProperty( "021" ) } ) );
                    result = DtFaxLicenseResult.Failure;
                    break;
                // ライセンスが無効です
                default:
                    CDtBrowserMessageBoxHelper.ShowMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_FHL_0015",
                                                                                                          new string[] { CDtBrowserErrorCodeManager.Instance.GetProperty( "031" ) } ) );
                    result = DtFaxLicenseResult.Failure;
                    break;
            }

            return result;
        }

        /// <summary>
        /// エラー表示
        /// </summary>
        /// <param name="i_ex">例外</param>
        /// <param name="i_certExePath">証明exeの格納パス</param>
        private static void showFaxLibActivationError( Exception i_ex, string i_certExePath )
        {
            // An AppCertException gets its own message and a repair run; any other exception gets
            // only the MG_FHL_0015 message.
            AppCertException withUserCertEx = i_ex as AppCertException;
            if( withUserCertEx != null )
            {
                // The error code is logged as 8 uppercase hex digits; for example, 255 logs as
                // 0x000000FF.
                CDtDefines.Logger.LogError( "{0} ErrorCode:0x{1:X8}", withUserCertEx.GetType( ).ToString( ), withUserCertEx.GetErrorCode( ) );
                CDtBrowserMessageBoxHelper.ShowMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_FHL_0032",
                                                                                                      new string[] { CDtBrowserErrorCodeManager.Instance.GetProperty( "041" ) } ) );
                // サイレント修復起動
                CDtDefines.Logger.LogWarning( "StartProcess:{0} at {1}", i_certExePath + " " + "/Repair", nameof( CDtFaxLibraryCommon ) + "." + CIwLogger.GetMethodName( ) );
                // Started with /Repair after ShowMessageBox returns and not waited on, so the
                // caller's Failure result comes back while the repair may still be running.
                Process repairProcess = Process.Start( i_certExePath, "/Repair" );
            }
            else
            {
                CDtBrowserMessageBoxHelper.ShowMessageBox( CDtBrowserMessageBoxHelper.GetMessageData( "MG_FHL_0015",
                                                                                                      new string[] { CDtBrowserErrorCodeManager.Instance.GetProperty( "051" ) } ) );
            }
        }

        /// <summary>
        /// ライセンスを判定する
        /// </summary>
        /// <returns>判定結果(true:有効、false:無効)</returns>
        private static bool getFaxLibLicense( )
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart( nameof( CDtFaxLibraryCommon ) + "." + CIwLogger.GetMethodName( ), null );

                //パスを取得
                string isPath = CDtBrowserApplicationPathManager.InstallPath;
                string localeString = CIwAppEnvironment.GetProductInfo( ).OriginalLocaleString;

                // Same certificate data path as DoFaxLibLicenseCertification; no tool path is
                // built because this path shows no dialog and runs no tool.
                string certFilePath = Path.Combine( isPath, localeString );
                certFilePath = Path.Combine( certFilePath, "SPSCert4F" );

                string applicationName = "FaxLibrary";

                CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "certFilePath = [{0}]", certFilePath );
                CDtDefines.Logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "applicationName = [{0}]", applicationName );

                // ファックスライブラリのライセンス判定
                uint licenseType = tryActivate( certFilePath, applicationName );

                // Only the two OPERATION types count as valid; every other type gives false,
                // including those for which faxLibActivation would offer certificate creation.
                if( licenseType == (uint)EFaxLicenseType.FAX_4F_LICENSE_OPERATION_100 || licenseType == (uint)EFaxLicenseType.FAX_4F_LICENSE_OPERATION_300 )
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch( Exception e )
            {
                // Activation that still fails after all retries ends here as false instead of
                // propagating.
                CDtDefines.Logger.LogErrorException( e );

                result = false;
            }
            finally
            {
                // Set in finally so every outcome, including an exception, is cached, and later
                // IsValidFaxLibLicense calls skip activation.
                s_isValidFaxLibLicense = result;
                CDtDefines.Logger.LogFunctionEnd( nameof( CDtFaxLibraryCommon ) + "." + CIwLogger.GetMethodName( ),
                                                  "Result={0}", result );
            }

            return result;
        }
    }
}
