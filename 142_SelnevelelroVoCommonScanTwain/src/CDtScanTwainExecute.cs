/*
 * Hidden, off-screen form that drives one TWAIN scan session and passes results back to the host
 * application through delegates. StartScan loads the TWAIN library and opens the data source
 * manager. It then picks a scanner, showing the selection dialog when no usable driver name is
 * known, and opens and enables the source. From then on the form is registered as a message
 * filter, and PreFilterMessage hands each Windows message to TWAIN while the source is enabled,
 * transferring images when the driver reports a transfer is ready. finishScan walks m_twainState
 * back down, closing each opened layer in reverse order, then frees the library, removes the
 * filter and closes the form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Security.Permissions;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// Twainスキャンコントローラークラスです。
    /// </summary>
    public sealed class CDtScanTwainExecute : Form, IMessageFilter
    {
        #region member variables

        /// <summary>Logger</summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MST");

        /// <summary> 制御用ステート変数 </summary>
        private DtTwainState m_twainState = DtTwainState.PreSession;

        /// <summary> スキャナーのTWAINドライバー名称(起動時は本体アプリから渡される)</summary>
        private string m_twainDriverName = string.Empty;

        /// <summary> 本体アプリから渡されるウィンドウハンドル </summary>
        private IntPtr m_ownerWindowHandle = IntPtr.Zero;

        /// <summary>twainインスタンスオブジェクト</summary>
        private CDtTwain m_twainInstance;

        /// <summary>スキャン後に取得したファイル情報の受け渡しに使うデリゲートメソッド</summary>
        private ScannedFilesHandler m_getScannedFiles;

        /// <summary>ドライバー名変更用のデリゲートメソッド</summary>
        private ChangedDriverNameHandler m_setChangedDriverName;

        /// <summary>twain.dllのハンドルを管理するクラスオブジェクト</summary>
        private CDtLibraryMethods m_libraryMethods;

        /// <summary>スキャン終了後にダイアログを自動クローズするかどうか</summary>
        private bool m_closeAfterScan = false;

        /// <summary>モーダルかのフラグ</summary>
        private bool m_isModal;

        #endregion


        #region public

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_twainDriverName">プロパティファイルに指定されたドライバー名称</param>
        /// <param name="i_getScannedFiles">スキャンが完了して保存した時点で呼ばれるデリゲート</param>
        /// <param name="i_changedDriverName">ドライバー名が変更された際に呼ばれるデリゲート</param>
        /// <param name="i_ownerWindowHandle">スキャン機能を利用するアプリケーションのウィンドウハンドル</param>
        /// <param name="i_closeAfterScan">スキャン終了後にダイアログを自動クローズするかどうか（クローズするならtrue）</param>
        /// <param name="i_isModal">モーダルかモードレスか（モーダルならtrue）</param>
        public CDtScanTwainExecute(string i_twainDriverName, ScannedFilesHandler i_getScannedFiles,
                    ChangedDriverNameHandler i_changedDriverName, IntPtr i_ownerWindowHandle, bool i_closeAfterScan, bool i_isModal)
        {
            // Only stores the arguments; no window handle, library load or TWAIN call happens
            // until StartScan.
            try
            {
                /// ロギング
                m_logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    CIwLogger.GetMethodName(".ctor"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : " +
                    "Argument4 = {3} : Argument5 = {4} : Argument6 = {5}",
                    i_twainDriverName, i_getScannedFiles, i_changedDriverName,
                    i_ownerWindowHandle, i_closeAfterScan, i_isModal);

                m_twainDriverName = i_twainDriverName;

                // スキャン終了時のイベントハンドラを登録
                m_getScannedFiles = i_getScannedFiles;
                // Invoked later without a null check: m_setChangedDriverName after the scanner
                // selection dialog, m_getScannedFiles after a transfer that produced files.
                m_setChangedDriverName = i_changedDriverName;

                // 親ウィンドウのハンドルを設定
                m_ownerWindowHandle = i_ownerWindowHandle;

                // スキャン後にダイアログを自動クローズするかどうかのフラグの設定
                m_closeAfterScan = i_closeAfterScan;

                // モーダルモード指定判定
                m_isModal = i_isModal;
            }
            finally
            {
                /// ロギング
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スキャン開始明示用メソッド
        /// </summary>
        /// <returns>true···成功・ false···失敗</returns>
        public bool StartScan()
        {
            // Set on the failure paths so the finally block calls finishScan; a successful start
            // leaves the session open for PreFilterMessage.
            bool isError = false;
            try
            {
                #region 初起動時処理

                //// ロギング
                this.m_logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // ハンドルが生成されていない場合は、起動失敗として終了
                if (this.Handle == IntPtr.Zero)
                {
                    // 「初期化処理に失敗しました。(MST02010)」のメッセージを作成
                    string key = "MST02010";
                    // Reading Handle above creates the window if it does not exist yet, so a zero
                    // value means window creation failed.
                    CDtMessageStrings strings = CDtMessageStrings.Instance;
                    CDtMessageData messageData = strings.GetPropertyData("MG_IMP_0001", key);

                    // 例外処理
                    throw new CDtTwainControllerException(messageData);
                }

                //// ここからはFormを隠してつくるために小細工
                //// ウィンドウサイズとその内部表示領域を0とする。
                this.AutoScaleBaseSize = new Size(0, 0);
                // With the zero size, the off-screen position and Hide below, the form has a
                // handle for TWAIN but shows nothing.
                this.ClientSize = new Size(0, 0);

                // ウィンドウタイトルにスキャナ名をセットする
                this.Text = m_twainDriverName;

                // レイアウト処理を再開する。
                this.ResumeLayout(false);

                // フォームの表示位置をスクリーンの外に設定する。
                Top = -200;
                Left = -200;

                // 非表示にして最初非アクティブにしておく。
                this.Hide();
                // Stays disabled until finishScan re-enables it just before closing.
                this.Enabled = false;

                // モーダルでの起動時は、子ウィンドウスタイルに変更して親ウィンドウを設定する
                if (m_isModal)
                {
                    // スタイル情報を取得
                    long style = NativeMethods.GetWindowLong(this.Handle, NativeMethods.GWL_STYLE);
                    // & binds tighter than |, so this clears WS_POPUP and then sets WS_CHILD; for
                    // example a style of WS_POPUP | WS_VISIBLE becomes WS_CHILD | WS_VISIBLE.
                    style = style & ~NativeMethods.WS_POPUP | NativeMethods.WS_CHILD;

                    // SetWindowLongに失敗した場合は、起動失敗として終了
                    if (NativeMethods.SetWindowLong(this.Handle, NativeMethods.GWL_STYLE, (int)style) == 0)
                    {
                        // 「初期化処理に失敗しました。(MST02011)」のメッセージを作成
                        string key = "MST02011";
                        // SetWindowLong returns the previous style value, and a zero return is
                        // treated as failure.
                        CDtMessageStrings strings = CDtMessageStrings.Instance;
                        CDtMessageData messageData = strings.GetPropertyData("MG_IMP_0001", key);

                        // 例外処理
                        throw new CDtTwainControllerException(messageData);
                    }

                    // SetParent(子ハンドル, 親ハンドル)
                    NativeMethods.SetParent(this.Handle, m_ownerWindowHandle);
                }
                #endregion

                #region 初回開始※twainインスタンスオブジェクトは毎度新しく生成する。
                // メッセージフィルターを登録する。
                Application.AddMessageFilter(this);

                // Library.dllのデリゲート取得
                m_libraryMethods = new CDtLibraryMethods();
                // The library methods are loaded before CDtTwain is created because the new
                // instance is given this object to make its calls through.
                m_libraryMethods.LoadLibraryMethods();

                // DSMロード状態に遷移する。
                m_twainState = DtTwainState.DSMLoaded;

                // twain.dllのインスタンスを生成する
                m_twainInstance = new CDtTwain(m_twainDriverName, m_libraryMethods);

                // DSM(TWAINデータソースマネージャ)をオープンする。
                m_twainInstance.OpenDataSourceManager(this.Handle);
                // Each state change follows the call it records, so if a later step throws,
                // finishScan undoes only what actually succeeded.
                m_twainState = DtTwainState.DSMOpen;

                // ドライバー名が取得できない場合、またはスキャナの選択に失敗した場合は、
                // スキャナ選択ダイアログを表示する
                if (isDriverNameEmpty() || !m_twainInstance.ExecuteSelect(m_ownerWindowHandle))
                {
                    // 親ウィンドウハンドルが指定されている場合は、
                    // TWAIN DLLの初期処理後に親がリセットされるため、TWAIN初期処理を再実行する
                    if (m_ownerWindowHandle != IntPtr.Zero)
                    {
                        // DSM(TWAINデータソースマネージャ)をクローズした後、親ウィンドウを指定して再度オープンする。
                        m_twainInstance.CloseDataSourceManager();
                        // This branch runs when isDriverNameEmpty, which also shows a message box,
                        // reports no name, or when ExecuteSelect fails; ExecuteSelect is skipped
                        // for an empty name. With an owner window the manager is reopened against
                        // it before the dialog, and the state is updated after each close and open
                        // so a failure in between still unwinds correctly.
                        m_twainState = DtTwainState.DSMLoaded;
                        m_twainInstance.OpenDataSourceManager(m_ownerWindowHandle);
                        m_twainState = DtTwainState.DSMOpen;
                    }

                    // TWAINスキャナ選択の表示
                    m_twainDriverName = m_twainInstance.SettingSelect();

                    // twainドライバー名が設定されない場合は起動失敗
                    if (string.IsNullOrEmpty(m_twainDriverName))
                    {
                        // No scanner was chosen, so the finally block releases everything opened
                        // so far and the caller gets false rather than an exception.
                        isError = true;

                        return false;
                    }

                    // twainドライバー名を本体側に返却する。
                    m_setChangedDriverName(m_twainDriverName);

                    // 親ウィンドウハンドルが指定されている場合は、
                    // 自ウィンドウを指定してTWAIN初期処理を再実行する
                    if (m_ownerWindowHandle != IntPtr.Zero)
                    {
                        // DSM(TWAINデータソースマネージャ)をクローズした後、自ウィンドウを指定して再度オープンする。
                        m_twainInstance.CloseDataSourceManager();
                        // After the dialog the manager is reopened on this form's handle, the same
                        // handle it was first opened with.
                        m_twainState = DtTwainState.DSMLoaded;
                        m_twainInstance.OpenDataSourceManager(this.Handle);
                        m_twainState = DtTwainState.DSMOpen;
                    }
                }

                // ソース（スキャナ)をオープンする
                m_twainInstance.OpenDataSource();
                m_twainState = DtTwainState.DSOpen;

                // ADF設定を行なう。
                m_twainInstance.SetAdfCapability();

                // ソース（スキャナ)の有効化を行なう
                m_twainInstance.EnableDataSource();

                // ソースが無効な場合は起動失敗として終了。
                if (m_twainInstance.EnableDS)
                {
                    // ソース（スキャナ)有効
                    m_twainState = DtTwainState.DSEnabled;
                }
                else
                {
                    //// falseで終わらせてスキャン実行前終了処理で抜ける。
                    isError = true;

                    // A source that does not become enabled ends the start quietly: finishScan
                    // runs in the finally block and false is returned.
                    return false;
                }

                #endregion

                // The session stays open; images then arrive through PreFilterMessage, and
                // finishScan runs later when the scan ends.
                return true;
            }
            catch (CDtTwainControllerException tcexception)
            {
                isError = true;

                m_logger.LogErrorException(tcexception);

                // Rethrown only after the finally block has called finishScan, so the caller sees
                // the error with TWAIN already released.
                throw;
            }
            finally
            {
                // 処理中にエラーが発生した場合は、スキャナを解放し終了する。
                if (isError)
                {
                    finishScan();
                }

                // ロギング
                m_logger.LogFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スキャン終了処理
        /// </summary>
        public void finishScan()
        {
            try
            {
                // ロギング
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." +MethodBase.GetCurrentMethod().Name);
                CDtScanParameters scanParams = new CDtScanParameters();
                scanParams.ScanFinish = true;

                // twain.dllの状態に応じて終了処理を行う。
                if (m_twainInstance != null)
                {
                    // 転送準備状態の時は転送をリセットする
                    if (m_twainState == DtTwainState.TransferReady)
                    {
                        // The checks fall through in order, each moving the state one level down,
                        // so a single call unwinds from any state. For example, from TransferReady
                        // it resets the transfer, disables and closes the source and closes the
                        // manager, ending at DSMLoaded; from DSMLoaded or PreSession it makes no
                        // TWAIN call.
                        m_twainInstance.XferReset();
                        m_twainState = DtTwainState.DSEnabled;
                    }

                    // ソースが有効状態(状態５)の時は無効化を行う
                    if (m_twainState == DtTwainState.DSEnabled)
                    {
                        m_twainInstance.DisableDataSource();
                        m_twainState = DtTwainState.DSOpen;
                    }

                    // ソースがオープン(状態４)の時はクローズを行う
                    if (m_twainState == DtTwainState.DSOpen)
                    {
                        m_twainInstance.CloseDataSource();
                        m_twainState = DtTwainState.DSMOpen;
                    }

                    // DSMがオープン(状態３)の時はクローズを行う
                    if (m_twainState == DtTwainState.DSMOpen)
                    {
                        m_twainInstance.CloseDataSourceManager();
                        m_twainState = DtTwainState.DSMLoaded;
                    }
                    // Cleared so a second call skips the TWAIN steps.
                    m_twainInstance = null;
                }

                // twain.dllをFreeLibraryする。
                if (m_libraryMethods != null)
                {
                    // Freed only after the TWAIN calls above are done, since the TWAIN instance
                    // was built on these library methods.
                    m_libraryMethods.FreeLibraryHandle();
                    m_libraryMethods = null;
                }

                // メッセージフィルタの解除を行う。
                Application.RemoveMessageFilter(this);

                this.Enabled = true;

                this.Activate();

                // Re-enabled and activated before Close; this runs at the end of every session,
                // whether it failed or finished.
                this.Close();

                return;
            }
            catch (CDtTwainControllerException)
            {
                // Controller exceptions propagate; any other exception during cleanup is logged
                // and swallowed, so StartScan and PreFilterMessage, which call this from finally
                // blocks, do not get a second, unrelated error.
                throw;
            }
            catch (Exception exception)
            {
                m_logger.LogErrorException(exception);
                return;
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 【IMessageFilterインターフェースの実装】
        /// 
        /// メッセージディスパッチ前にポンプから常に呼び出される．
        /// TRUE　---メッセージをコンシュームする場合
        /// FALSE ---その他の場合
        /// </summary>
        /// <param name="i_msg">メッセージ</param>
        /// <returns>true...メッセージのコンシュームを意味する
        ///  		false...何もせずメッセージを通過させること</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        bool IMessageFilter.PreFilterMessage(ref Message i_msg)
        {
            // ret holds the transfer result; isError here also means the scan is complete, not
            // only that something failed, and in either case finishScan runs in the finally block.
            bool ret = true; // 画像転送結果
            bool isError = false; // エラーフラグ

            try
            {
                DT_WIN_MESSAGE winMsg = new DT_WIN_MESSAGE();
                // The cursor position and time of the message are read through the library methods
                // and packed with the message fields into the structure passed to TWAIN.
                UInt32 messagePos = m_libraryMethods.GetMessagePos();

                //// Message情報を取得し、メッセージ情報のコンバート
                winMsg.hwnd = i_msg.HWnd;
                winMsg.msg = (UInt32)i_msg.Msg;
                winMsg.wParam = i_msg.WParam;
                winMsg.lParam = i_msg.LParam;
                winMsg.time = (UInt32)m_libraryMethods.GetMessageTime();

                //// messagePos内から下位16ビットと上位16ビットに分けて、x,yにいれる
                winMsg.x = (Int32)(messagePos & 0xFFFF);
                winMsg.y = (Int32)((messagePos & 0xFFFF0000) >> 16);

                // ソースが有効な場合のみ、スキャナドライバからのメッセージをデコードする。
                if (m_twainState == DtTwainState.DSEnabled)
                {
                    // CheckTwainEvent returns 0xFFFF for a message that is not a TWAIN event.
                    UInt16 evnt = m_twainInstance.CheckTwainEvent(winMsg);

                    // TWAINのイベントでない場合はメッセージを通過させる
                    if (evnt == 0xFFFF)
                    {
                        return false;
                    }

                    switch (evnt)
                    {
                        // 転送準備完了メッセージの場合
                        case NativeMethods.MSG_XFERREADY:
                            {
                                // 画像転送を行う。
                                ret = transferImage();

                                // スキャン後にダイアログの自動クローズフラグ状態で閉じるかどうか判断
                                if (!m_closeAfterScan && ret)
                                {
                                    // 成功時は何もしない
                                }
                                else
                                {
                                    // 失敗時、もしくはm_closeAfterScanがtrueの場合はスキャンを完了させる
                                    isError = true;
                                }
                                // A successful transfer with m_closeAfterScan false keeps the
                                // session open for more pages; a failed transfer, or any transfer
                                // when m_closeAfterScan is true, marks the scan done so finishScan
                                // runs.
                                break;
                            }
                        // 処理不要のメッセージ
                        case NativeMethods.MSG_NULL:
                            break;
                        // 終了メッセージだったらスキャン完了
                        case NativeMethods.MSG_CLOSEDSOK:
                        case NativeMethods.MSG_CLOSEDSREQ:
                            // Either close message from the source ends the session through
                            // finishScan.
                            isError = true;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // While the source is not enabled, every message passes through untouched.
                    return false;
                }
                // TWAIN events, including MSG_NULL and unrecognized ones, are consumed and never
                // reach normal dispatch.
                return true;
            }
            catch (CDtTwainControllerException tcexception)
            {
                isError = true;
                m_logger.LogErrorException(tcexception);
                throw;
            }
            catch (Exception exception)
            {
                isError = true;

                m_logger.LogErrorException(exception);

                // 「スキャン中に不明なエラーが発生しました。(MST02050)」のメッセージを作成
                string key = "MST02050";
                CDtMessageStrings strings = CDtMessageStrings.Instance;
                // Any unexpected error is turned into a controller exception with the MST02050
                // message, carrying the original exception along.
                CDtMessageData messageData = strings.GetPropertyData("MG_IMP_0001", key);

                // 例外生成
                throw new CDtTwainControllerException(messageData, exception);
            }
            finally
            {
                // エラーの場合はダイアログを完了させる。
                if (isError)
                {
                    // Runs before the exception leaves this method, so TWAIN is released and the
                    // filter removed even when the error escapes to the message loop.
                    finishScan();
                }
            }
        }

        #endregion


        #region private

        /// <summary>
        /// 画像転送メソッド
        /// </summary>
        /// <returns>true･･･成功　false･･･失敗</returns>
        private bool transferImage()
        {
            // Any exit with isError set deletes the files gathered so far in the finally block;
            // the false return from the transfer-mechanism check does not set it.
            bool isError = false;

            // 転送用ファイルListのオブジェクト生成
            ArrayList localFileList = null;
            TWRC twainResult = TWRC.Success;

            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);


                //// 一時フォルダのファイル全て削除
                DeleteOldScanFile();

                // 転送準備状態へ移行
                m_twainState = DtTwainState.TransferReady;

                // 転送方式の設定に失敗した場合は、転送をリセットしてfalseで返る
                if (m_twainInstance.GetXferMech() == false)
                {
                    // isError stays false and the state stays TransferReady, so the finishScan
                    // that PreFilterMessage runs on this false result starts its unwinding from
                    // there.
                    m_twainInstance.XferReset();
                    return false;
                }

                // リスト生成
                localFileList = new ArrayList();

                // 画像転送を行う
                twainResult = m_twainInstance.NativeTransferImage(ref localFileList);

                // ソース有効状態に遷移する(状態５)
                this.m_twainState = DtTwainState.DSEnabled;

                // ユーザキャンセル指定
                if (twainResult == TWRC.Cancel)
                {
                    // A user cancel is not reported as an error: the listed files are deleted and
                    // false makes PreFilterMessage finish the session.
                    isError = true;
                    return false;
                }

                // 失敗した場合はエラー
                if (twainResult != TWRC.Success)
                {
                    isError = true;
                    // 「転送処理に失敗しました。(MST02030)」のメッセージを作成
                    string key = "MST02030";
                    CDtMessageStrings strings = CDtMessageStrings.Instance;
                    CDtMessageData messageData = strings.GetPropertyData("MG_IMP_0001", key);

                    // Caught by PreFilterMessage, which logs it, calls finishScan and rethrows.
                    throw new CDtTwainControllerException(messageData);
                }

                // スキャンファイルが0件だった場合は、通知せずに終了する
                if (localFileList.Count == 0)
                {
                    // No files means no callback; true keeps the session going unless
                    // m_closeAfterScan is set.
                    return true;
                }

                // 正常終了の場合はスキャンファイルを通知する
                m_getScannedFiles(localFileList);

                return true;
            }
            catch (CDtTwainControllerException)
            {
                isError = true;
                throw;
            }
            finally
            {
                // スキャンデータ転送中エラー時の終了処理
                if (isError)
                {
                    // Runs before a thrown controller exception leaves the method.
                    m_twainInstance.fileListDelete(localFileList);
                }

                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 前回スキャンデータファイル削除処理
        /// </summary>
        private void DeleteOldScanFile()
        {
            // Clears files, not subfolders, from the scan temp folder before each transfer. Each
            // failed deletion is logged and the loop moves on, and errors listing the folder are
            // logged too, so none of the caught types escapes this method.
            try
            {
                // ロギング
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // 指定フォルダ存在チェック
                if (Directory.Exists(CDtTwainControllerConstants.SCAN_TEMP_FOLDER_PATH))
                {
                    // 指定フォルダ下のファイル全て削除処理
                    foreach (string filepath in Directory.GetFiles(CDtTwainControllerConstants.SCAN_TEMP_FOLDER_PATH))
                    {
                        try
                        {
                            // Logged at level 15 before the attempt, so a failure line follows the
                            // delete line for the same file.
                            m_logger.LogComment(15, "DeleteFile:{0} at {1}", filepath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                            File.Delete(filepath);
                        }
                        catch (DirectoryNotFoundException exception)
                        {
                            m_logger.LogComment(15, "Delete_NG:{0}", filepath);
                            // ロギング
                            m_logger.LogErrorException(exception);
                        }
                        catch (PathTooLongException exception)
                        {
                            m_logger.LogComment(15, "Delete_NG:{0}", filepath);
                            // ロギング
                            m_logger.LogErrorException(exception);
                        }
                        catch (IOException exception)
                        {
                            m_logger.LogComment(15, "Delete_NG:{0}", filepath);
                            // ロギング
                            m_logger.LogErrorException(exception);
                        }
                        catch (NotSupportedException exception)
                        {
                            m_logger.LogComment(15, "Delete_NG:{0}", filepath);
                            // ロギング
                            m_logger.LogErrorException(exception);
                        }
                        catch (UnauthorizedAccessException exception)
                        {
                            m_logger.LogComment(15, "Delete_NG:{0}", filepath);
                            // ロギング
                            m_logger.LogErrorException(exception);
                        }
                  }
                }
            }
            catch (ArgumentNullException exception)
            {
                m_logger.LogError("Get_Old_Scan_File_List_NG");        
                // ロギング
                m_logger.LogErrorException(exception);
            }
            catch (ArgumentException exception)
            {
                m_logger.LogError("Get_Old_Scan_File_List_NG");
                // ロギング
                m_logger.LogErrorException(exception);
            }
            catch (PathTooLongException exception)
            {
                m_logger.LogError("Get_Old_Scan_File_List_NG");
                // ロギング
                m_logger.LogErrorException(exception);
            }
            catch (DirectoryNotFoundException exception)
            {
                m_logger.LogError("Get_Old_Scan_File_List_NG");
                // ロギング
                m_logger.LogErrorException(exception);
            }
            catch (IOException exception)
            {
                m_logger.LogError("Get_Old_Scan_File_List_NG");
                // ロギング
                m_logger.LogErrorException(exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                m_logger.LogError("Get_Old_Scan_File_List_NG");
                // ロギング
                m_logger.LogErrorException(exception);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドライバー名が空かどうかを判定し、
        /// 空の場合はメッセージを表示する。
        /// </summary>
        /// <returns>true･･･ドライバー名が空　false･･･ドライバー名あり</returns>
        private bool isDriverNameEmpty()
        {
            // An empty name shows the MST02060 message box before true is returned, so the user
            // sees that message and then the selection dialog from StartScan.
            try
            {
                // ロギング
                m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // ドライバー名が取得できていない場合
                if (string.IsNullOrEmpty(m_twainDriverName))
                {
                    //// 「スキャナと接続出来ません。(MST02060)」
                    string key = "MST02060";
                    // The UI message is built in three steps: GetPropertyData formats the
                    // MG_IMP_0008 text with the code, the copy constructor makes a separate
                    // record, and CreateMessageData adds the application caption. The box is owned
                    // by the process main window and its result is ignored.
                    CDtMessageBoxHelper.ShowMessageBox(
                                            CDtMessageBoxHelper.CreateMessageData(
                                            new CDtMessageData(
                                                CDtMessageStrings.Instance.GetPropertyData(
                                                    "MG_IMP_0008", key))));

                    return true;
                }

                return false;
            }
            finally
            {
                m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
