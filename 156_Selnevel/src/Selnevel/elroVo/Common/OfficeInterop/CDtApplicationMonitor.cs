/*
 * Watches for an Office application to release a file and checks whether an Office 2003 install
 * can handle the file's format. A caller sets m_FilePath and calls CloseCheckStart, which starts a
 * background thread running CloseCheckerThread. That thread keeps trying to open the file for
 * append, and treats the first successful open as the sign that the file was released. It then
 * runs OnAfterClose and raises ClosedMonitorEvent, or passes a wrapped exception to that event if
 * something fails. The m_Sw writer is shared between that thread and Dispose. The registry helpers
 * read keys under HKEY_CLASSES_ROOT, and WriteOpenErrorRptFile appends COM failure details to a
 * report file in the temp folder.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Threading;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Globalization;
using System.Security;


namespace Selnevel.elroVo.Common.OfficeInterop
{
	/// <summary>
    /// アプリケーション終了監視処理を実装するクラスです。
	/// </summary>
	/// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
	internal class CDtApplicationMonitor : IDisposable
    {
        /*****************************************
         * Constants
         ******************************************/
        /// <summary>ファイルチェック最大試行回数</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        private const int CLOSECHECK_LOOP_MAX = 60;

        /// <summary>ファイルチェック試行休止時間（ミリ秒）</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        private const int CLOSECHECK_SLEEP_TIME = 500;

        /// <summary>互換パックインストールレジストリパス</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        private const string COMPATIBILITY_PACK_INSTALL_REG = "\\Installer\\Products\\00002109020011400000000000F01FEC";

        /// <summary>ソフトバージョンレジストリパス</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        private const string WORD_VERSION_REG = "\\Word.Application\\CurVer";

        /// <summary>Word2003バージョン名</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        private const string WORD_2003_VALUE = "Word.Application.11";

        /// <summary>Wordコンバータ用レジストリパス</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        private const string WORD_CONV_REG = "\\CLSID\\{BC7ADC2B-CC8C-48d2-A820-1BC605B0D3C7}";
        /// <summary>
        /// Same CLSID as WORD_CONV_REG but under Wow6432Node. IsInstalledCompatibilityPack looks
        /// here only when the key without Wow6432Node is missing.
        /// </summary>
        private const string WORD_CONV_REG64 = "\\Wow6432Node\\CLSID\\{BC7ADC2B-CC8C-48d2-A820-1BC605B0D3C7}";

        /// <summary>ソフトバージョンレジストリパス</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        private const string EXCEL_VERSION_REG = "\\Excel.Application\\CurVer";

        /// <summary>Excel2003バージョン名</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        private const string EXCEL_2003_VALUE = "Excel.Application.11";

        /// <summary>Excelコンバータ用レジストリパス</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        private const string EXCEL_CONV_REG = "\\CLSID\\{82780E93-DEDB-4666-8CEF-E83D451CC53E}";
        /// <summary>
        /// Excel counterpart of WORD_CONV_REG64, used as the second fallback after EXCEL_CONV_REG.
        /// </summary>
        private const string EXCEL_CONV_REG64 = "\\Wow6432Node\\CLSID\\{82780E93-DEDB-4666-8CEF-E83D451CC53E}";

        /// <summary>iWDTエラーログファイル名</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        private const string ELROVO_OFFICEINTEROP_RPT_FILENAME = "elroVo.OfficeInterop.rpt";

        /// <summary>
        /// Guards the check-and-set of m_CloseEventFlag, so that only one checker thread can raise
        /// the success notification, even if CloseCheckStart was called more than once.
        /// </summary>
        private object m_LockObject = new object();
        /// <summary>Office2007形式の拡張子</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.2.0.0</remarks>
        private string[] WORD_2007_EXTENTIONS = { ".docx", ".docm" };
        /// <summary>
        /// Matched with string.Equals, which is ordinal and case-sensitive, so ".XLSX" does not
        /// match ".xlsx". The template extensions also appear in EXCEL_2007_TEMPLATE_EXTENTIONS.
        /// </summary>
        private string[] EXCEL_2007_EXTENTIONS = { ".xlsx", ".xlsm", ".xltx", ".xltm", ".xlsb", ".xlam" };
        /// <summary>
        /// Used only by IsUseCompatibilityPack, which treats these two extensions specially
        /// whatever the install state of the compatibility pack.
        /// </summary>
        private string[] EXCEL_2007_TEMPLATE_EXTENTIONS = { ".xltx", ".xltm" };


        /*****************************************
         * メンバー変数
         ******************************************/
        /// <summary>閉じる監視イベント</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.5.0</remarks>
        internal DtClosedMonitorEventHandler ClosedMonitorEvent;

        /// <summary>パス</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.5.0</remarks>
        protected string m_FilePath;

        /// <summary>イベント処理終了フラグ(処理が複数回呼ばれないように制御)</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.5.0</remarks>
        protected bool m_CloseEventFlag;

        /// <summary>独自チェック用ストリーム</summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        private StreamWriter m_Sw;
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        internal CDtApplicationMonitor()
        {
            // The constructor only logs. Nothing here sets m_FilePath, yet it must hold the target
            // path before CloseCheckStart, because the checker thread opens that path.
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region デストラクタ
        /// <summary>
        /// デストラクタ
        /// </summary>
        /// <remarks>CIwRApplicationMonitor web.config Ver1.3.0</remarks>
        ~CDtApplicationMonitor()
        {
            // The finalizer calls Dispose(true), not false, so a finalized instance still tries to
            // close m_Sw. Every exception is caught and logged so that none escapes the finalizer
            // thread.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                Dispose(true);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region ファイルを開く
        /// <summary>
        /// ファイルを開く
        /// </summary>
        /// <param name="i_filePath">開くファイルのパス</param>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        internal virtual void Open(string i_filePath)
        {
            // The base Open only logs. i_filePath is not stored here, so m_FilePath is unchanged
            // by this call.
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "i_filePath={0}", i_filePath);

            CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region ファイルを閉じた後の処理
        /// <summary>
        /// ファイルを閉じた後の処理
        /// </summary>
        /// <remarks>派生クラスが実装する</remarks>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        protected virtual void OnAfterClose()
        {
            // Called on the checker thread after the file has become writable, and before
            // ClosedMonitorEvent is raised. An exception thrown here is rethrown and then reported
            // through the event with a CDtClosedMonitorException.
            CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

            CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
        }
        #endregion

        #region リソース解放処理
        /// <summary>
        /// リソース解放処理
        /// </summary>
        /// <param name="disposing">マネージド リソースを解放する場合は true。解放しない場合は false</param>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        protected virtual void Dispose(bool disposing)
        {
            // Only EncoderFallbackException and TargetException are caught here. Other exceptions
            // from m_Sw.Close reach the caller, and Dispose() logs them.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // m_Sw is normally null, because the checker thread closes and clears it right
                // after each open. It is non-null only if Dispose runs while a check attempt holds
                // the writer.
                if (disposing && (m_Sw != null))
                {
                    m_Sw.Close();
                }
            }
            catch (System.Text.EncoderFallbackException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (TargetException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                // m_Sw is cleared in finally even when Close threw, so a later Dispose or the
                // checker's own finally does not try to close the same writer again.
                m_Sw = null;

                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region リソース解放処理
        /// <summary>
        /// リソース解放処理
        /// </summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        public void Dispose()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // If Dispose(true) throws, the catch below skips SuppressFinalize, so the
                // finalizer will still run Dispose(true) later.
                Dispose(true);
                // Stops the finalizer from repeating Dispose(true) after a dispose that succeeded.
                System.GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region 閉じるチェック
        /// <summary>
        /// 閉じるチェック
        /// </summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        protected void CloseCheckStart()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Each call starts a new thread, and nothing here stops several checkers from
                // running on the same instance. The lock on m_CloseEventFlag is what keeps their
                // success events from repeating.
                Thread checkerThread = new Thread(new ThreadStart(this.CloseCheckerThread));
                // A background thread does not keep the process alive. If the process ends during
                // the up-to-30-second polling, the check stops with no event.
                checkerThread.IsBackground = true;
                // Returns at once. The outcome arrives later through ClosedMonitorEvent, raised on
                // the worker thread rather than the caller's thread.
                checkerThread.Start();
            }
            catch (Exception ex)
            {
                // Only failures to create or start the thread reach this catch. They are logged
                // and rethrown to the caller, so no event is raised for them.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        /// <summary>
        /// クローズチェックスレッド
        /// </summary>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        protected void CloseCheckerThread()
        {
            // True means an append-mode open succeeded, which the code reads as the file having
            // been released. It does not mean the file is open.
            Boolean isFileOpen = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                #region チェックループ
                // Up to CLOSECHECK_LOOP_MAX attempts, with a CLOSECHECK_SLEEP_TIME pause after
                // each failure. Worst case: 60 × 500 ms = about 30 seconds plus the time spent in
                // open attempts, before the timeout branch runs.
                for (int i = 0; i < CLOSECHECK_LOOP_MAX; ++i)
                {
                    try
                    {
                        // Opening with append = true does not truncate the file. It also creates
                        // the file if it is missing, so a deleted file counts as released and
                        // leaves an empty file behind. The writer goes into the shared field so
                        // that Dispose can close it if it runs meanwhile.
                        m_Sw = new StreamWriter(m_FilePath, true);
                        m_Sw.Close();
                        // The field is cleared right after Close, so the finally block and Dispose
                        // find nothing left to close on the normal path.
                        m_Sw = null;
                        isFileOpen = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        // Every failure is handled the same way, whether a sharing lock, a missing
                        // directory or denied access: it is logged, followed by a 500 ms wait and
                        // another attempt.
                        CDtDefines.Logger.LogErrorException(ex);
                        Thread.Sleep(CLOSECHECK_SLEEP_TIME);
                    }
                }
                #endregion

                // When all attempts fail, the else branch only logs a timeout. ClosedMonitorEvent
                // is not raised and OnAfterClose does not run.
                if (isFileOpen)
                {
                    #region ファイルクローズ処理
                    try
                    {
                        // Runs before the flag check, so with several checker threads OnAfterClose
                        // can run more than once, even though the event is raised only once.
                        OnAfterClose();
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        // The rethrow sends the exception to the outer catch, which wraps it and
                        // reports it through the event. m_CloseEventFlag then stays false.
                        throw;
                    }
                    #endregion
                    // The test and the set of m_CloseEventFlag happen under one lock, so only the
                    // first thread to get here raises the success event. Nothing shown resets the
                    // flag.
                    lock (m_LockObject)
                    {
                        if (false == m_CloseEventFlag)
                        {
                            m_CloseEventFlag = true;
                            // A null second argument tells the handler that the close was detected
                            // without error.
                            this.ClosedMonitorEvent(m_FilePath, null);
                        }
                    }
                }
                else
                {
                    CDtDefines.Logger.LogComment(15, "Close Monitor Timeout:" + this.m_FilePath);
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the loop, from OnAfterClose and from the success handler
                // itself. It wraps them in CDtClosedMonitorException, keeping the original as the
                // inner exception.
                CDtClosedMonitorException dtClosedMonitorEx = new CDtClosedMonitorException("Closed Monitor Exception.", ex);
                CDtDefines.Logger.LogErrorException(dtClosedMonitorEx);
                // This error notification does not check or set m_CloseEventFlag. It can therefore
                // follow a success notification if the success handler threw.
                this.ClosedMonitorEvent(m_FilePath, dtClosedMonitorEx);
            }
            finally
            {
                // Releases any writer still held, for example when an exception left m_Sw set. A
                // failed Close is only logged, and the field is cleared in every case.
                if (m_Sw != null)
                {
                    try
                    {
                        m_Sw.Close();
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        m_Sw = null;
                    }
                }
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region 互換パック使用判定
        /// <summary>
        /// 互換パック使用判定
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_type">Officeアプリケーション種別</param>
        /// <returns>互換パックが必要で未インストール：true、それ以外：false</returns>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        protected bool IsCompatibilityPackError(string i_filePath, DtOfficeApplicationType i_type)
        {
            // The result is true only when the registered version string is the 2003 one, the
            // extension is in the 2007 list for that application type, and
            // IsInstalledCompatibilityPack returns false. Every other path returns false.
            Boolean errorFlag = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "i_filePath={0}, i_type={1}", i_filePath, i_type);
                // These locals are filled by the switch below from the Word or Excel constants,
                // and drive the same checks for both applications.
                string[] extentions = null; //ファイル拡張子配列
                string versionRegString = ""; //Officeバージョン用レジストリパス
                string verString2003 = ""; //2003バージョン
                string convRegString = ""; //コンバータレジストリパス
                string convRegString64 = "";    //64bit:コンバータレジストリパス

                // アクセスできない場合や、実行が許可されていないレジストリを開こうとした場合、アクセス許可
                //が無い場合に「System.Security.SecurityException」、読み取りに伴うI/Oエラーが発
                //生した場合に「System.IO.IOException」、レジストリ キーが削除対象として自分自身をマークされている場
                //合に「System.UnauthorizedAccessException」の例外が発生する可能性があります。
                switch (i_type)
                {
                    case DtOfficeApplicationType.Word:
                        extentions = WORD_2007_EXTENTIONS;
                        versionRegString = WORD_VERSION_REG;
                        verString2003 = WORD_2003_VALUE;
                        convRegString = WORD_CONV_REG;
                        convRegString64 = WORD_CONV_REG64;
                        break;
                    case DtOfficeApplicationType.Excel:
                        extentions = EXCEL_2007_EXTENTIONS;
                        versionRegString = EXCEL_VERSION_REG;
                        verString2003 = EXCEL_2003_VALUE;
                        convRegString = EXCEL_CONV_REG;
                        convRegString64 = EXCEL_CONV_REG64;
                        break;
                    default:
                        // Any application type other than Word or Excel returns false without
                        // reading the registry.
                        CDtDefines.Logger.LogComment(1, "FileType None");
                        return errorFlag;
                }
                // Reads HKCR\Word.Application\CurVer or HKCR\Excel.Application\CurVer. If the key
                // is missing, OpenSubKey returns null and the result stays false.
                using (RegistryKey verKey = Registry.ClassesRoot.OpenSubKey(versionRegString))
                {
                    CDtDefines.Logger.LogComment(1, "Reg Open");

                    // verKeyがnullの場合は、指定したキーが存在しなかったということを表しています
                    if (verKey != null)
                    {
                        CDtDefines.Logger.LogComment(1, "Reg Open Key not null");
                        // The empty name reads the key's default value. A missing or empty value
                        // leaves the result false.
                        string verString = (string)verKey.GetValue("");
                        //指定したキーが存在して、そのキーに内容が書いてあるのならvalueはnullではありません。
                        if (!string.IsNullOrEmpty(verString))
                        {
                            CDtDefines.Logger.LogComment(1, "Version not null");
                            // Exact, case-sensitive comparison with the 2003 version string.
                            // Example: CurVer "Excel.Application.11" with "report.xlsx" and none
                            // of the three install keys present gives true, while
                            // "Excel.Application.12" gives false with no extension check.
                            if (string.Equals(verString, verString2003))
                            { //2003
                                CDtDefines.Logger.LogComment(1, "Opened by Office2003");
                                // 先ず2003だった事は大前提でここまで来ます。
                                string ext = System.IO.Path.GetExtension(i_filePath);
                                // Path.GetExtension returns an empty string for a path with no
                                // extension, which skips the check and returns false.
                                if (!string.IsNullOrEmpty(ext))
                                {
                                    // 拡張子取得できたらファイルタイプは判るはずだ.
                                    foreach (string s in extentions)
                                    {
                                        if (string.Equals(ext, s))
                                        {
                                            CDtDefines.Logger.LogComment(1, "Extention is Office2007Ver");
                                            // The compatibility-pack check runs only after the
                                            // first matching extension, and break ends the scan
                                            // whatever it returns.
                                            if (IsInstalledCompatibilityPack(convRegString, convRegString64))
                                            {
                                                // OK.インストールされていたから2007形式でも扱える.
                                            }
                                            else
                                            {
                                                errorFlag = true; //機能上にエラー発見.
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return errorFlag;
            }
            catch (Exception ex)
            {
                // Any exception, including the registry exceptions listed above, is treated as "no
                // error" and returns false.
                CDtDefines.Logger.LogErrorException(ex);
                errorFlag = false;
                return errorFlag;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,"result={0}", errorFlag);
            }
        }

        /// <summary>
        /// 互換パック使用判定
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_type">Officeアプリケーション種別</param>
        /// <returns>互換パック使用： true,互換パック未使用：false</returns>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        protected bool IsUseCompatibilityPack(string i_filePath, DtOfficeApplicationType i_type)
        {
            // i_type is only logged. Only the Excel version key and the Excel template extensions
            // are checked, whatever application type is passed.
            Boolean errorFlag = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "i_filePath={0}, i_type={1}", i_filePath, i_type);
                string[] extentions = null; //ファイル拡張子配列
                string versionRegString = ""; //Officeバージョン用レジストリパス
                string verString2003 = ""; //2003バージョン
                                           // アクセスできない場合や、実行が許可されていないレジストリを開こうとした場合、アクセス許可
                                           //が無い場合に「System.Security.SecurityException」、読み取りに伴うI/Oエラーが発
                                           //生した場合に「System.IO.IOException」、レジストリ キーが削除対象として自分自身をマークされている場
                                           //合に「System.UnauthorizedAccessException」の例外が発生する可能性があります。
                                           //2010で拡張子が.xltx,.xltmがExcel2003で開く場合XLAutoOpenでFileサイズがなど取得できないので
                                           //2003からして欲しいようだ
                extentions = EXCEL_2007_TEMPLATE_EXTENTIONS;
                // Uses the Excel CurVer key even when the caller passes Word.
                versionRegString = EXCEL_VERSION_REG;
                verString2003 = EXCEL_2003_VALUE;
                // A missing key, or a missing or empty default value, leaves the result false.
                using (RegistryKey verKey = Registry.ClassesRoot.OpenSubKey(versionRegString))
                {
                    CDtDefines.Logger.LogComment(1, "Reg Open");
                    // verKeyがnullの場合は、指定したキーが存在しなかったということを表しています
                    if (verKey != null)
                    {
                        CDtDefines.Logger.LogComment(1, "Reg Open not null");
                        string verString = (string)verKey.GetValue("");
                        //指定したキーが存在して、そのキーに内容が書いてあるのならvalueはnullではありません。
                        if (!string.IsNullOrEmpty(verString))
                        {
                            CDtDefines.Logger.LogComment(1, "version not null");
                            // Example: CurVer "Excel.Application.11" with "book.xltm" gives true,
                            // while "book.xlsx" gives false. Unlike IsCompatibilityPackError, the
                            // compatibility-pack install state is never consulted.
                            if (string.Equals(verString, verString2003))
                            { //2003
                                CDtDefines.Logger.LogComment(1, "Opened by Office2003");
                                // 先ず2003だった事は大前提でここまで来ます。
                                string ext = System.IO.Path.GetExtension(i_filePath);
                                if (!string.IsNullOrEmpty(ext))
                                {
                                    // 拡張子取得できたらファイルタイプは判るはずだ.
                                    foreach (string s in extentions)
                                    {
                                        if (string.Equals(ext, s))
                                        { //excelの場合は
                                            CDtDefines.Logger.LogComment(1, "Extention is xltx, xltm");
                                            // Setting errorFlag here means the file needs the
                                            // compatibility pack. The returned flag carries no
                                            // error beyond that.
                                            errorFlag = true; //機能上にエラー発見.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return errorFlag;
            }
            catch (Exception ex)
            {
                // Any failure to read the registry returns false, the same result as "pack not
                // used".
                CDtDefines.Logger.LogErrorException(ex);
                errorFlag = false;
                return errorFlag;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", errorFlag);
            }
        }

        /// <summary>
        /// 互換パックインストール判定
        /// </summary>
        /// <param name="conv_reg">コンバータ用レジストリパス</param>
        /// <param name="conv_reg64">コンバータ用レジストリパス64bit用</param>
        /// <returns>インストール済み： true,未インストール：false</returns>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        protected bool IsInstalledCompatibilityPack(string conv_reg,string conv_reg64)
        {
            // Starts true and becomes false only when all three keys are missing: the Installer
            // product key, the converter CLSID, and the Wow6432Node converter CLSID. Any one key
            // found counts as installed.
            Boolean isInstalled = true;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "conv_reg={0}, conv_reg64={1}", conv_reg, conv_reg64);
                // The Installer\Products product key is the first proof of installation. When it
                // exists, the converter keys are not read at all.
                using (RegistryKey verKey = Registry.ClassesRoot.OpenSubKey(COMPATIBILITY_PACK_INSTALL_REG))
                {
                    if (verKey == null)
                    { //未インストールだった場合は
                        CDtDefines.Logger.LogComment(1, "Not Installed OfficeCompatibilityPack");
                        // Checked only when the product key is missing. Finding this CLSID alone
                        // makes the result true.
                        using (RegistryKey convKey = Registry.ClassesRoot.OpenSubKey(conv_reg))
                        {
                            if (convKey == null)
                            {
                                CDtDefines.Logger.LogComment(1, "Not Installed Office2007(or2010) OfficeConverter");
                                // The last fallback. If the CLSID appears only under Wow6432Node,
                                // the result is still true.
                                using (RegistryKey convKey64 = Registry.ClassesRoot.OpenSubKey(conv_reg64))
                                {
                                    if (convKey64 == null)
                                    {
                                        CDtDefines.Logger.LogComment(1, "Not Installed Office2007(or2010) OfficeConverter at Wow6432Node");
                                        isInstalled = false;
                                    }
                                }
                            }
                        }
                    }
                }
                return isInstalled;
            }
            catch (Exception ex)
            {
                // An exception returns false here, which IsCompatibilityPackError turns into true,
                // so a registry read error there reports the pack as missing.
                CDtDefines.Logger.LogErrorException(ex);
                isInstalled = false;
                return isInstalled;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", isInstalled);
            }
        }
        #endregion

        /// <summary>
        /// オープン時のエラーをファイルに出力する
        /// </summary>
        /// <param name="i_ex">COMErrorExceptionオブジェクト</param>
        /// <remarks>CDtApplicationMonitor web.config Ver1.3.0</remarks>
        protected void WriteOpenErrorRptFile(System.Runtime.InteropServices.COMException i_ex)
        {
            try
            {
                // Appends one entry per call to elroVo.OfficeInterop.rpt in the user's temp folder,
                // so entries from several failed opens accumulate in one file. Each entry ends
                // with a blank line. Only the listed exception types are caught and logged; others
                // reach the caller.
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                #region 一時ディレクトリにエラーレポート出力
                #region ※発生条件
                //現象としてはファイルオープン処理で
                //システムが保持しているテンポラリディレクトリのファイル書き込み権限が無い場合や
                //物理的にいっぱいだったり、起こり得ないのだが通信エラーなどで発生.
                #endregion
                #region ※Windowsで扱われる例外
                // サーバー側のセキュリティ関連で起きる可能性のある、「IO系」「Windows系」の例外をまとめた.

                // IO名前空間例外
                // ----------------------------------------------------------
                // Exception      		| Description
                // ------------------------------------------------------- --
                //                      |ファイルが見つからなかった時に発生する例外
                // FileNotFoundException|
                // ------------------------------------------------------- --
                //                      |ファイル名が無効な形式でファイル リスト
                //DirectoryNotFoundException|ボックス(picture box など）に表示されている場合に発生し
                //                      |システムで使用できない形式ファイルを選択した場合に発生する例外。
                // ------------------------------------------------------- --
                //                      |保護されたメモリを読み書きしようとした場合、ドライブが準
                //IOException          |備されていない、またはファイルを読み書きしようとした場合、
                //                      |メディアエラーなど、何らかの I/O エラーが発生した場合に例
                //                      |外が発生する場所を参照する完全なパスが、そのフォルトの最
                //                      |大長を超える場合に発生する例外。
                // ------------------------------------------------------- --
                //ArgumentException     | IOの引数が無効な値である場合に発生する例外。
                //NotSupportedException | ファイル名が、半角コロンを含むストリーム名(Windows NT関連)の形式である場合に発生する例外。
                //FileNotFoundException | IOを使用して存在しないファイルにアクセスしようとしたときに発生する例外。


                // WindowsのセキュリティやNTFS・ACLによる管理者権限のファイル操作例外
                // ----------------------------------------------------------
                //Exception               | Description
                // --------------------------------------------------------- -
                // SecurityException      | セキュリティ違反を検出した場合に発生する例外。
                // --------------------------------------------------------- -
                // UnauthorizedAccessException   | .NET 2.0から追加された例外。基礎となる
                //                      | オペレーティング システムでエラーが発生した場合に発生 例外。
                //                      | ファイル IO 関数がアクセスを否定された場合でも発生

                #endregion
                string tempDirPath = System.IO.Path.GetTempPath() + System.IO.Path.DirectorySeparatorChar
                    + ELROVO_OFFICEINTEROP_RPT_FILENAME;

                //一時ファイルはC:\Users\<%USERNAME%>\AppData\Local\Temp
                String errMessage = "";
                // If formatting fails, the entry is still written with an empty time field.
                String timeString = "";
                // 時間の取得でフォーマットして文字列に変換するときの例外チェック
                try
                {
                    // The yyyyMMdd-HHmmss pattern gives, for example, "20240101-093015" for local
                    // time 09:30:15 on that day.
                    timeString = DateTime.Now.ToString("yyyyMMdd-HHmmss", CultureInfo.CurrentCulture);
                }
                catch (FormatException ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                }
                // ErrorCode is the int HRESULT printed in decimal, so failure codes appear as
                // negative numbers. The two trailing newlines leave a blank line between appended
                // entries.
                errMessage += "Time   :" + timeString + Environment.NewLine
                    + "ErrorCode :" + i_ex.ErrorCode + Environment.NewLine
                    + " Source     : " + i_ex.Source + Environment.NewLine
                    + " Exception  : " + i_ex.GetType().FullName + " : " + i_ex.Message + Environment.NewLine
                    + i_ex.StackTrace + Environment.NewLine + Environment.NewLine;

                // 書けなかった場合は、それはそれで
                // 放棄する正規ルートなので無視する.
                File.AppendAllText(tempDirPath, errMessage);
                #endregion
            }
            // パスが長すぎる場合や、不正な文字が含まれている場合、指定したパスがサポートしていないデバイスを
            // 指している場合に「System.ArgumentException」、指定したパスに存在しない場合に
            // 「System.IO.FileNotFoundException」の例外が発生する可能性があります。
            // 書き込みアクセスできない場合に「System.UnauthorizedAccessException」、OpenやCopy、Moveメソッドを使って
            // 書き込み中に別のプロセスが書き込みした場合に「System.IO.IOException」の例外が発生する可能性があります。
            catch (ArgumentException ex)
            {
                // Each of the listed exception types is only logged, so the method returns
                // normally even when nothing was written.
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (System.IO.IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (NotSupportedException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (TargetException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (SecurityException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
	}
}
