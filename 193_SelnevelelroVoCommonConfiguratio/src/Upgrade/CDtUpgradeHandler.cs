/*
 * Decides whether user data from a previous version needs upgrading and runs that upgrade in only
 * one process at a time. The presence of a temp file marks a finished upgrade, and the previous
 * version from the app environment tells whether there is anything to upgrade. UpgradeAllUserData
 * takes a named mutex without waiting, starts the background component upgrade, and shows a
 * progress dialog. The completion handler then saves the per-component results, closes the dialog
 * and marks the shared status Done. The static checks need no instance, and several paths also
 * create the edition file when it is missing.
 */
using System;

using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Language;
using System.Globalization;

using System.Threading;
using System.IO;
using System.Reflection;
using Selnevel.elroVo.Library.UI;
using System.Windows;
using System.Runtime.InteropServices.ComTypes;

namespace Selnevel.elroVo.Common.Configuration.Upgrade {
    /// <summary>
    /// DTに定義されているアップグレード状態
    /// </summary>
    public enum UpdateStatusKinds {
        /// <summary>アップグレードが必要</summary>
        NeedUpgrade = 0,
        /// <summary>アップグレードが必要なことが確認できた</summary>
        UnDone = 1,
        /// <summary>アップグレードが行われた</summary>
        Done = 2,
        /// <summary>途中でアップグレードを中断し、アプリケーションを終了</summary>
        UnCompleted = 3,
        /// <summary>アップグレードは不要</summary>
        NotNeed = 4,
        /// <summary>アップグレードは中断された</summary>
        Canceled = 5,
        /// <summary>アップグレード処理中です</summary>
        Processing = 6
    }

    /// <summary>
    /// DTに定義されているアップグレード状態
    /// </summary>
    public class CDtUpgradeStatus {
        /// <summary>
        /// アップグレード状態を取得または設定する。
        /// </summary>
        public UpdateStatusKinds UpgradeStatus {
            get;
            set;
        }
        /// <summary>
        /// アップグレードメッセージを取得または設定する。
        /// </summary>
        public string Message {
            get;
            set;
        }
        /// <summary>
        /// アップグレードメッセージを取得または設定する。
        /// </summary>
        public CDtMessageData MessageData {
            get;
            set;
        }
    }

    /// <summary>
    /// DTに定義されているアップグレード状態
    /// （コンポーネントで使用するアップグレード処理結果型）
    /// </summary>
    public class CDtUpgradeResult {
        /// <summary>
        /// アップグレード結果区分を取得または設定する。
        /// </summary>
        public UpgradeResultKinds Result {
            get;
            set;
        }
        /// <summary>
        /// エラーコードを取得または設定する。
        /// </summary>
        public string ErrorCode {
            get;
            set;
        }
    }

    /// <summary>
    /// DTに定義されているアップグレードインタフェース
    /// </summary>
    public class CDtUpgradeHandler : IDisposable {
        /// <summary>
        /// Saves the per-component result list when the worker finishes.
        /// </summary>
        private CDtComponentStatusAccessor m_statusAccessor = null;
        private CDtUpgradeResource m_resource = null;
        /// <summary>
        /// Name shared by every process that runs the upgrade; only the process holding the mutex
        /// performs it, and the others report Processing.
        /// </summary>
        private const string MUTEX_NAME = "Selnevel.elroVo.Common.Utilities.Upgrade.Mutex";
        private CDtUpdateProcessingAsync m_updateProcess = null;
        /// <summary>
        /// Created for each run, closed by upgradeCompleted, and closed again by Dispose if it is
        /// still set.
        /// </summary>
        private CDtProcessingWindow m_processingWindow = null;
        /// <summary>
        /// One status object kept for the handler's lifetime; upgradeCompleted sets it to Done, and
        /// UpgradeAllUserData returns this same instance.
        /// </summary>
        private CDtUpgradeStatus m_upgradeStatus;
        /// <summary>
        /// Used by the static checks, which cannot reach the instance logger.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger( "UPG" );
        private CIwLogger m_logger = CIwLogManager.GetLogger( "UPG" );

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtUpgradeHandler() {
            m_statusAccessor = new CDtComponentStatusAccessor();
            m_resource = new CDtUpgradeResource();
            m_upgradeStatus = new CDtUpgradeStatus();
        }

        /// <summary>
        /// （アップグレード処理実行）アップグレードを行い処理状態を返す。
        /// サイレントアップグレード対応(iPFware)
        /// </summary>
        /// <returns></returns>
        public CDtUpgradeStatus UpgradeAllUserData() {
            Mutex mutex = null;
            try {

                m_logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // This is checked before the done-marker, so when there is no previous version the
                // result is NotNeed and the edition file is not touched here.
                string oldMinorVersion = CIwAppEnvironment.GetPreviousVersion();

                //旧バージョンが存在しない場合は終了
                if( string.IsNullOrEmpty( oldMinorVersion ) ) {
                    m_upgradeStatus.UpgradeStatus = UpdateStatusKinds.NotNeed;
                    m_upgradeStatus.Message = "";
                    m_upgradeStatus.MessageData = null ;
                    return m_upgradeStatus;
                }

                //コピー済みチェック
                if( isUpgrade() ) {
                    //コピー済みの場合は終了
                    m_upgradeStatus.UpgradeStatus = UpdateStatusKinds.Done;
                    m_upgradeStatus.Message = "";
                    m_upgradeStatus.MessageData = null;
                    return m_upgradeStatus;
                }

                CDtComponentUpgradeStatusList statusList = new CDtComponentUpgradeStatusList();

                // Created without initial ownership; WaitOne with a zero timeout only tries to
                // take it, so a second process returns Processing at once instead of blocking.
                mutex = new Mutex( false, MUTEX_NAME );

                //初回起動時に仮フォルダへデータをコピーする ※Launcherで処理
                if( mutex.WaitOne( 0, false ) ) {
                    // 成功
                    try {

                        CIwProductInfo info = CIwAppEnvironment.GetProductInfo();
                        CIwLocaleData localeInfo = CIwLanguage.GetCurrentLocale();
                        // Prefers the current locale code and falls back to the product's original
                        // locale string when no code is set.
                        if( localeInfo != null && !string.IsNullOrEmpty( localeInfo.LocaleCode ) ) {
                            statusList.Locale = localeInfo.LocaleCode;
                        }
                        else {
                            statusList.Locale = info.OriginalLocaleString;
                        }

                        // Invariant formatting gives, for example, major 2, minor 12, revision 0
                        // as "2.12.0" under any culture.
                        statusList.Version = info.MajorVersion.ToString( CultureInfo.InvariantCulture )
                                                        + "." + info.MinorVersion.ToString( CultureInfo.InvariantCulture )
                                                        + "." + info.Revision.ToString( CultureInfo.InvariantCulture );

                        m_logger.LogComment( 65535u, "Upgrade process start" );

                        //アップグレード中のプログレスウィンドウ表示
                        m_processingWindow = new CDtProcessingWindow();

                        //アップグレード処理を非同期で開始
                        m_updateProcess = new CDtUpdateProcessingAsync( statusList );
                        // Subscribes before Execute so the completion event already has a handler
                        // however quickly the worker ends.
                        m_updateProcess.UpgradeCompletedEvent += new EventHandler<UpgradeCompletedEventArgs>( upgradeCompleted );
                        m_updateProcess.Execute( oldMinorVersion );

                        // Shown after the worker has started; upgradeCompleted is what closes it.
                        m_processingWindow.ShowUpgradeDialog();
                    }
                    finally {
                        if( mutex != null ) {
                            // Released even if starting the worker or showing the dialog throws.
                            mutex.ReleaseMutex(); // 解放
                        }
                    }
                }
                else {
                    m_logger.LogComment( 65535u, "Upgrade processing another process" );
                    // The message text and its message data are both looked up from MG_UPG_0004.
                    m_upgradeStatus.UpgradeStatus = UpdateStatusKinds.Processing;
                    m_upgradeStatus.Message = CDtMessageBoxHelper.GetMessageData( "MG_UPG_0004", null ).Message.ToString();
                    m_upgradeStatus.MessageData = CDtMessageBoxHelper.GetMessageData( "MG_UPG_0004", null );
                }

                // On the path that ran the upgrade this is Done only if upgradeCompleted has
                // already run; otherwise it keeps its earlier value, which starts as NeedUpgrade.
                return m_upgradeStatus;
            }
            catch( Exception ex ) {
                m_logger.LogErrorException( ex );
                // Rethrown after logging; the finally block still closes the mutex handle.
                throw;
            }
            finally {

                if( mutex != null ) {
                    mutex.Close();
                }

                m_logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// （アップグレード有無確認）アップグレードは必要かを返す。
        /// （アップグレード中の別プロセスの場合アップグレードは不要）
        /// </summary>
        /// <returns></returns>
        [Obsolete("本メソッドはVer2110FN以前のバージョンとの互換性を維持するためのものです。Ver2120FNからは非推奨ですので、HasUpgradeItemをご利用下さい。")]
        public CDtUpgradeStatus CheckUpgrade() {
            // Builds a fresh status on every call and checks the done-marker before the previous
            // version; UnDone carries the MG_UPG_0005 message.
            m_logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

            CDtUpgradeStatus upgradeStatus = new CDtUpgradeStatus();

            if( isUpgrade() ) {
                upgradeStatus.UpgradeStatus = UpdateStatusKinds.Done;
            }
            else {
                string oldMinorVersion = CIwAppEnvironment.GetPreviousVersion();

                if( string.IsNullOrEmpty( oldMinorVersion ) ) {
                    upgradeStatus.UpgradeStatus = UpdateStatusKinds.NotNeed;
                }
                else {
                    upgradeStatus.UpgradeStatus = UpdateStatusKinds.UnDone;
                    upgradeStatus.Message = CDtMessageBoxHelper.GetMessageData("MG_UPG_0005", "UPG00005").Message.ToString();
                    upgradeStatus.MessageData = CDtMessageBoxHelper.GetMessageData("MG_UPG_0005", "UPG00005");
                }
            }

            m_logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name
                , "uStatus.UpgradeStatus=[{0}]", upgradeStatus.UpgradeStatus );

            return upgradeStatus;
        }

        /// <summary>
        /// （アップグレード有無確認）すでにUpgrade処理が完了していないかをチェックする。
        /// </summary>
        /// <returns>処理完了ならTrue / 処理未完了ならFalse</returns>
        public static bool IsUpgradeDone() {
            // Same check as isUpgrade, so it also creates a missing edition file when the marker
            // exists.
            return isUpgrade();
        }

        /// <summary>
        /// （アップグレード有無確認）アップグレードが必要かをチェックする。
        /// </summary>
        /// <returns>処理未完了かつ旧バージョンが存在していればTrue / それ以外はFalse</returns>
        /// <remarks>DTのマルチドキュメントアプリケーション対応版用のため、
        ///         ファイル吐き出ししない前提。</remarks>
        public static bool IsNeedUpgrade() {
            bool result = false;
            try {
                // Any exception is logged and the result stays false, so a failure looks the same
                // as no upgrade needed.
                if( !isUpgrade() &&
                    !string.IsNullOrEmpty( CIwAppEnvironment.GetPreviousVersion() ) ) {
                    result = true;
                }

                if( !result ) {
                    // When nothing is pending, the edition file is still ensured.
                    createEditionFileIfNotExist();
                }

            }
            catch( Exception ex ) {
                s_logger.LogErrorException( ex );
            }

            return result;
        }
        /// <summary>
        /// アップグレードチェック
        /// </summary>
        /// <returns>処理完了ならTrue / 処理未完了ならFalse</returns>
        private static bool isUpgrade() {
            // Existence of this temp file alone decides whether the upgrade counts as done.
            if( File.Exists( CDtComponentStatusAccessor.FULLPATH_TEMP_FILE_NAME ) ) {
                // プロダクトエディションファイルが存在しない場合は作成する。
                createEditionFileIfNotExist();
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// プロダクトエディションファイルの作成処理
        /// </summary>
        private static void createEditionFileIfNotExist() {
            //プロダクトエディション取得
            EditionType edition = CIwAppEnvironment.GetEdition();

            // Only Standard and Lite have an edition file, and each checks its own path, so an
            // existing file is not rewritten here; any other edition is logged and nothing is
            // created.
            if( edition == EditionType.Standard ) {
                //プロダクトエディションファイルが存在しない場合はスタンダードを作成
                if( !File.Exists( CDtComponentStatusAccessor.FULLPATH_STANDARD_EDITION__FILE ) ) {
                    CDtComponentStatusAccessor.CreateEditionFile( edition );
                }
            }
            else if( edition == EditionType.Lite ) {
                //プロダクトエディションファイルが存在しない場合はライトを作成
                if( !File.Exists( CDtComponentStatusAccessor.FULLPATH_LITE_EDITION__FILE ) ) {
                    CDtComponentStatusAccessor.CreateEditionFile( edition );
                }
            }
            else {
                s_logger.LogError("edition type is none.");
            }
        }


        /// <summary>
        /// アップグレードが終了したときの処理
        /// </summary>
        private void upgradeCompleted( object sender, UpgradeCompletedEventArgs e ) {
            // 記録されていた実行結果を保存する。
            m_statusAccessor.Save( e.UpgradeStatusList );

            // dat_user_dataファイルを作成する
            createEditionFileIfNotExist();

            //アップグレード中のプログレスウィンドウを閉じる
            m_processingWindow.CloseUpgradeDialog();

            // Set to Done whether the result is OK or NG; NG only adds a warning box showing the
            // collected per-component error text.
            m_upgradeStatus.UpgradeStatus = UpdateStatusKinds.Done;

            if( e.ResultKinds == UpgradeResultKinds.NG ) {
                CDtMessageBoxHelper.ShowMessageBox( false, "MG_UPG_0003", e.ErrorMessage );
            }

        }
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose( bool disposing ) {
            // Disposing the update process also disposes its worker and its resource window; each
            // field is nulled so a second call does nothing.
            if( disposing ) {
                if( m_updateProcess != null ) {
                    m_updateProcess.Dispose();
                    m_updateProcess = null;
                }
                if( m_resource != null ) {
                    m_resource.Close();
                    m_resource = null;
                }

                if( m_processingWindow != null ) {
                    m_processingWindow.Close();
                    m_processingWindow = null;
                }
                disposing = false;
            }
        }


        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose() {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
    }
}
