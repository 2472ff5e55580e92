/*
 * Drives one document's round trip with the document server behind CDtCategory: download and check
 * out, collect index data or a check-in comment, upload, and undo a checkout. A processor starts
 * either from a reserved path in a fresh work directory (new registration) or from existing
 * CDtT4FileData. After a first upload it builds that data itself, so FilePath and Dispose switch
 * over to it. PreviewUpload must run before Upload, because it creates the category and stores the
 * index data or comment that Upload consumes and clears. A named mutex taken by StartAccess and
 * released by EndAccess or Dispose keeps processors from working at the same time. Most failures
 * in the public operations are routed through the nested handler to a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.Windows;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Therefore;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// Therefore 連携機能のファイル単位処理クラスです。
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtT4FileProcessor : IDisposable
    {
        /// <summary>
        /// Turns an exception from one of four operations into a message ID plus an error code for
        /// a message box. Each handler starts from its own default message and a code pair of
        /// module "ICP" and a per-kind number; a CIwException replaces that pair with its own.
        /// </summary>
        private static class CDtHandleException
        {
            internal enum DtKind
            {
                PreviewUpload,
                Upload,
                UndoCheckOut,
                Download
            }
            internal static void Run(DtKind kind, Window owner, Exception ex)
            {
                // Each of the four declared kinds has a case; a value with no case shows nothing.
                switch (kind)
                {
                    case DtKind.PreviewUpload:
                        handleExceptionPreviewUpload(owner, ex);
                        break;
                    case DtKind.Upload:
                        handleExceptionUpload(owner, ex);
                        break;
                    case DtKind.UndoCheckOut:
                        handleExceptionUndoCheckOut(owner, ex);
                        break;
                    case DtKind.Download:
                        handleExceptionDownload(owner, ex);
                        break;
                }
            }

            /// <summary>
            /// A user cancel shows nothing. Any other Therefore error code goes through the shared
            /// mapper, so THEREFORE_TIMEOUT becomes MG_ITE_0165, while an unmapped code keeps
            /// MG_ITE_0167.
            /// </summary>
            private static void handleExceptionPreviewUpload(Window owner, Exception ex)
            {
                // GUIDエラー処理修正
                // 基本となるメッセージはプレビューエラーとする
                string messageID = "MG_ITE_0167"; //プレビューエラー
                bool isHandleEnd = false;

                // エラー内容を元にメッセージを設定します
                CDtThereforeException thereforeExceptionH = ex as CDtThereforeException;
                // Only CDtThereforeException carries an ErrorCode; every other exception type
                // keeps the default message.
                if (thereforeExceptionH != null)
                {
                    switch (thereforeExceptionH.ErrorCode)
                    {
                        case CDtThereforeException.ErrorKind.USER_CANCEL:
                            isHandleEnd = true;
                            break;
                        default:
                            messageID = getMessageIDThereforeException(thereforeExceptionH.ErrorCode);
                            break;
                    }
                }

                // 処理終了でない場合、メッセージを表示します
                if (!isHandleEnd)
                {
                    // Fallback code for exceptions that carry no module and return code. The
                    // preview handler uses 0, upload 1, undo-checkout 2 and download 1.
                    string ModuleId = "ICP";
                    int ErrorId = 0;
                    CIwException iwEx = ex as CIwException;
                    if (iwEx != null)
                    {
                        ModuleId = iwEx._ModuleId;
                        ErrorId = iwEx._ReturnCode;
                    }
                    // For example, a plain InvalidOperationException here shows MG_ITE_0167 with a
                    // code built from "ICP" and 0.
                    CDtCommonMessageBox.ShowMessageBox(owner, messageID, CDtCommonMessageBox.FormatErrorCode(ModuleId, ErrorId));
                }
            }
            /// <summary>
            /// The three upload-specific codes are mapped first, and the rest go to the shared
            /// mapper. There is no cancel case here, so USER_CANCEL falls to the mapper and still
            /// shows a message.
            /// </summary>
            private static void handleExceptionUpload(Window owner, Exception ex)
            {
                // GUIDエラー処理修正
                // 基本となるメッセージはプレビューエラーとする
                string messageID = "MG_ITE_0167"; //プレビューエラー

                // エラー内容を元にメッセージを設定します
                CDtThereforeException thereforeExceptionH = ex as CDtThereforeException;
                if (thereforeExceptionH != null)
                {
                    switch (thereforeExceptionH.ErrorCode)
                    {
                        case CDtThereforeException.ErrorKind.UPLOAD_INVALID_FILE_NAME:
                            messageID = "MG_ITE_0168";
                            break;
                        case CDtThereforeException.ErrorKind.FILE_NOT_FOUND:
                            messageID = "MG_ITE_0169";
                            break;
                        case CDtThereforeException.ErrorKind.UPLOAD_PATH_TOO_LONG:
                            messageID = "MG_ITE_0174";
                            break;
                        default:
                            messageID = getMessageIDThereforeException(thereforeExceptionH.ErrorCode);
                            break;
                    }
                }
                
                string ModuleId = "ICP";
                int ErrorId = 1;
                CIwException iwEx = ex as CIwException;
                if (iwEx != null)
                {
                    ModuleId = iwEx._ModuleId;
                    ErrorId = iwEx._ReturnCode;
                }
                CDtCommonMessageBox.ShowMessageBox(owner, messageID, CDtCommonMessageBox.FormatErrorCode(ModuleId, ErrorId));
            }
            /// <summary>
            /// Every exception except a Therefore user cancel shows the same fixed message; only
            /// the error code part varies.
            /// </summary>
            private static void handleExceptionUndoCheckOut(Window owner, Exception ex)
            {
                // T4で警告が返された場合は内容ガイダンスを表示せず処理を終了する
                // 基本となるメッセージは予期しないエラー
                CDtThereforeException thereforeEx = ex as CDtThereforeException;
                if (thereforeEx != null)
                {
                    // A cancel returns before any message, so the user sees nothing for it.
                    if (thereforeEx.ErrorCode == CDtThereforeException.ErrorKind.USER_CANCEL)
                    {
                        return;
                    }
                }
                string ModuleId = "ICP";
                int ErrorId = 2;
                CIwException iwEx = ex as CIwException;
                if (iwEx != null)
                {
                    ModuleId = iwEx._ModuleId;
                    ErrorId = iwEx._ReturnCode;
                }
                CDtCommonMessageBox.ShowMessageBox(owner, "MG_ITE_0164", CDtCommonMessageBox.FormatErrorCode(ModuleId, ErrorId));
            }
            /// <summary>
            /// Download-path codes are mapped first. Other Therefore codes go to the mapper with
            /// MG_ITE_0176 as the fallback, so UPLOAD_INVALID_FILE_NAME yields MG_ITE_0176 here
            /// rather than MG_ITE_0167.
            /// </summary>
            private static void handleExceptionDownload(Window owner, Exception ex)
            {
                // GUIDエラー処理修正
                // 基本となるメッセージは予期しないエラー
                string messageID = "MG_ITE_0176";

                bool isHandleEnd = false;

                // エラー内容を元にメッセージを設定します
                CDtThereforeException thereforeException = ex as CDtThereforeException;
                // The invalid-path check below is reached only for exceptions that are not
                // CDtThereforeException.
                if(thereforeException != null)
                {
                    switch (thereforeException.ErrorCode)
                    {
                        // ユーザによるキャンセルのエラーが発生した場合は終了
                        case CDtThereforeException.ErrorKind.USER_CANCEL:
                            isHandleEnd = true;
                            break;
                        case CDtThereforeException.ErrorKind.DOWNLOAD_PATH_INVALID:
                            messageID = "MG_ITE_0007";
                            break;
                        case CDtThereforeException.ErrorKind.DOWNLOAD_PATH_TOO_LONG:
                            messageID = "MG_ITE_0177";
                            break;
                        default:
                            messageID = getMessageIDThereforeException(thereforeException.ErrorCode, messageID);
                            break;
                    }
                }
                else if (ex is CDtThereforeInvalidPathException)
                {
                    // パス不正の場合
                    messageID = "MG_ITE_0007";
                }

                string ModuleId = "ICP";
                int ErrorId = 1;
                CIwException iwEx = ex as CIwException;
                if (iwEx != null)
                {
                    ModuleId = iwEx._ModuleId;
                    ErrorId = iwEx._ReturnCode;
                }

                // 処理終了でない場合、メッセージを表示します
                if (!isHandleEnd)
                {
                    CDtCommonMessageBox.ShowMessageBox(owner, messageID, CDtCommonMessageBox.FormatErrorCode(ModuleId, ErrorId));
                }
            }

            /// <summary>
            /// Maps the two Therefore codes shared by all handlers and otherwise returns the
            /// caller's fallback, which is MG_ITE_0167 when none is passed.
            /// </summary>
            private static string getMessageIDThereforeException(CDtThereforeException.ErrorKind t4ErrorKind, string messageID = "MG_ITE_0167")
            {
                switch (t4ErrorKind)
                {
                    case CDtThereforeException.ErrorKind.THEREFORE_TIMEOUT:
                        messageID = "MG_ITE_0165";
                        break;
                    case CDtThereforeException.ErrorKind.ZIP_FILES_MAX_OVER:
                        messageID = "MG_ITE_0166";
                        break;
                    default:
                        break;
                }

                return messageID;
            }
        }

        /// <summary>
        /// ドキュメントモデル再構築で最新バージョンを取得するフラグです。
        /// </summary>
        private const int RECENT_VERSION_NUMBER = 0;

        /// T4インデックス情報ダイアログや、T4チェックインコメントダイアログのオーナー
        private System.Windows.Window m_Owner;
        /// T4のカテゴリアクセス提供クラスのインスタンス
        private CDtCategory m_Category;
        /// T4インデックス情報
        private object m_IndexObject;
        /// チェックインコメント
        private string m_CheckInComment;
        /// 多重起動を抑止するためのMutexオブジェクト
        private System.Threading.Mutex m_Mutex;
        /// Mutexのウェイト結果が得られているか
        private bool m_ReadyAccess;
        /// T4から始めた際は、T4ファイルデータ
        private CDtT4FileData m_T4FileData;
        /// 新規でT4から始めた際の、予約ファイルパス
        private string m_reservedFilePath;
        /// 複数ファイルが選択されているかどうか
        protected bool IsMultiDoc { get; set; }

        /// Therefore連携のための、ファイル構成情報を渡す
        public CDtT4FileData T4FileData { get { return this.m_T4FileData; } }

        /// 開いているファイルのファイルパスを取得する
        public string FilePath
        {
            // Before the first upload only the reserved path exists. Once m_T4FileData is set, by
            // a constructor or by Upload, its OpenFilePath wins.
            get
            {
                if (m_T4FileData != null)
                {
                    return m_T4FileData.OpenFilePath;
                }
                return m_reservedFilePath;
            }
        }
        /// <summary>排他制御Mutex名</summary>
        private string T4FILE_PROCESSOR_MUTEX_NAME = "t4FileProcessor_MutexName";
        #region コンストラクタ
        /// <summary>
        /// ローカルファイルで、待避有りの状態としてから始めるコンストラクタです。
        /// </summary>
        /// <param name="owner">自社Win32アプリケーションのウインドウハンドル、他責で解放管理してください</param>
        /// <param name="fileName">ファイル名(フルパスではありません)</param>
        public CDtT4FileProcessor(System.Windows.Window owner, string fileName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", owner, fileName);

                m_Owner = owner;
                // The file itself is not written here. createFilePath makes a new work directory
                // and joins the name to it, so "doc.txt" becomes <work dir>\doc.txt; Dispose later
                // deletes that directory.
                m_reservedFilePath = createFilePath(fileName);
                IsMultiDoc = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// ローカルファイルを開いている状態としてから始めるコンストラクタです。
        /// 一般的なコンテンツアプリケーションの仕組みの場合は、こちらを使用してください。
        /// </summary>
        /// <param name="owner">自社Win32アプリケーションのウインドウハンドル、他責で解放管理してください</param>
        /// <param name="t4FileData">データを渡す<see cref="CDtT4FileData" /></param>
        public CDtT4FileProcessor(System.Windows.Window owner, CDtT4FileData t4FileData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", owner, t4FileData);
                
                m_Owner = owner;
                // The passed object is kept by reference and written to later: Download sets its
                // open path, category name and root folder.
                m_T4FileData = t4FileData;
                IsMultiDoc = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        /// <summary>
        /// Leaves both m_T4FileData and m_reservedFilePath unset, so FilePath returns null until
        /// Upload creates file data.
        /// </summary>
        protected CDtT4FileProcessor(System.Windows.Window owner)
        {
            m_Owner = owner;
            IsMultiDoc = false;
        }

        /// <summary>
        /// アンマネージドリソースの解放に使用します。
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // ファイナライザの呼び出しを抑止
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// アンマネージドリソースの解放に使用します。
        /// </summary>
        /// <param name="disposing">trueの場合はDisposeから呼び出されています。</param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Cleanup runs in a fixed order: release the category, delete the work directory,
                // then release the mutex, so the lock is held until the files are gone.
                if (disposing)
                {
                    if (m_Category != null)
                    {
                        m_Category.Dispose();
                        m_Category = null;
                    }
                    // 作業ディレクトリの削除失敗はエラーログのみで、処理シーケンスにはかかわらない
                    string workPath = "";
                    // The directory comes from the document data's root folder if present,
                    // otherwise from the reserved path's parent. With neither, nothing is deleted.
                    if (m_T4FileData != null)
                    {
                        workPath = m_T4FileData.RootFolderPath;
                        m_T4FileData = null;
                    }
                    else if (!string.IsNullOrEmpty(m_reservedFilePath))
                    {
                        workPath = System.IO.Path.GetDirectoryName(m_reservedFilePath);
                    }
                    // 対象ディレクトリが無い・アクセスできない等の例外が発生するが、処理継続とする
                    try
                    {
                        if (!string.IsNullOrEmpty(workPath))
                        {
                            CDtThereforeUtility.DeleteThereforeDirectory(workPath);
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                    }
                    // Runs even when directory deletion failed, because that failure is caught
                    // just above.
                    EndAccess();
                }
            }
            catch (Exception ex)
            {
                // Dispose itself does not throw. An exception from an earlier step, such as the
                // category's Dispose, is logged, and the steps after it are skipped.
                CDtDefines.Logger.LogErrorException(ex);
                //ただメソッドを抜けるのみで、スルー
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region 排他開始・終了
        /// <summary>
        /// 排他制御の開始を行います
        /// </summary>
        public bool StartAccess()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // This public form shows the busy message when the lock is taken; UndoCheckOut
                // uses the quiet form and shows its own message instead.
                return this.startAccess(true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        private bool startAccess(bool showErrMsg)
        {
            // A new handle to the named mutex is opened on every call. Because the name is shared,
            // processors in other processes of the same session contend for it too.
            m_Mutex = new System.Threading.Mutex(false, T4FILE_PROCESSOR_MUTEX_NAME);
            // With a zero timeout the call never waits; it only reports whether the mutex was free
            // now. The result is stored so EndAccess knows whether this instance owns it.
            m_ReadyAccess = m_Mutex.WaitOne(0, false);
            if (!m_ReadyAccess)
            {
                if (showErrMsg)
                {
                    // 実立ち上げOK、T4連携中でさらに操作されますと先でエラーとなりますので、先手を打ちます。
                    CDtCommonMessageBox.ShowMessageBox(m_Owner, "MG_ITE_0162");
                }
            }
            // True means this instance holds the mutex until EndAccess or Dispose.
            return m_ReadyAccess;
        }
        /// <summary>
        /// 排他制御の終了を行います
        /// </summary>
        public void EndAccess()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                //T4用Mutexの排他終了
                if (m_Mutex != null)
                {
                    // startAccess で True だったので、ReleaseMutex
                    if (m_ReadyAccess)
                    {
                        try
                        {
                            // A Mutex is owned by a thread, so EndAccess should run on the thread
                            // that called StartAccess. Any exception here is swallowed and the
                            // handle is still closed.
                            m_Mutex.ReleaseMutex();
                        }
                        catch (Exception)
                        {
                            //処理を止めたくないので、全部受ける "All exceptions caught and ignored."
                        }
                        m_ReadyAccess = false;
                    }
                    try
                    {
                        // The handle is closed whether or not the mutex was owned, since
                        // startAccess opened one either way.
                        m_Mutex.Close();
                    }
                    catch (Exception)
                    {
                        //処理を止めたくないので、全部受ける "All exceptions caught and ignored."
                    }
                    m_Mutex = null;
                }
            }
            catch (Exception ex)
            {
                //処理を止めたくないので、全部受ける "All exceptions caught and ignored."
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region ダウンロード
        /// <summary>
        /// ドキュメントをダウンロードしてチェックアウトします。
        /// </summary>
        /// <returns>true.ダウンロード成功</returns>
        public bool Download()
        {
            bool ret = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Download"));

                //参照先カテゴリの復元
                if (m_Category == null)
                {
                    // Needs m_T4FileData. If it is null, this access throws and ends in the
                    // download error handling with code ICP/1.
                    m_Category = CDtCategory.CreateInstance(this.m_T4FileData.CategoryID);
                }
                // Each download gets a fresh work directory, which becomes the document's
                // RootFolderPath on success and is deleted by Dispose.
                string downloadFolder = CDtThereforeUtility.CreateThereforeDirectory();
                //ドキュメントバージョンは編集対象に使うので：0最新版       
                Dictionary<string, string> fileNames = m_Category.Download(this.m_T4FileData.DocumentID, RECENT_VERSION_NUMBER, downloadFolder);
                // ファイルのリネーム
                ICollection<string> backupFiles = CDtThereforeUtility.RenameDownloadedThereforeFiles(fileNames, downloadFolder);
                //Launch=0なら、起動物はデジタルファイル１つ
                if (CDtThereforeUtility.GetThereforeDownloadedFilesLaunchType(fileNames) == DtT4LaunchType.Open)
                {
                    // Checkout runs before the data is updated, so if it throws, m_T4FileData
                    // keeps its earlier paths and the catch below reports the failure.
                    CheckOut();
                    // Only the first renamed file is taken as the file to open.
                    this.m_T4FileData.OpenFilePath = backupFiles.First();
                    this.m_T4FileData.CategoryName = this.m_Category.Name;
                    this.m_T4FileData.RootFolderPath = downloadFolder;
                }
                else
                {
                    ret = false;
                    CDtCommonMessageBox.ShowMessageBox(m_Owner, "MG_ITE_0006");
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one rethrown by CheckOut, is logged, shown through the
                // download handler and reported as false; nothing propagates.
                ret = false;
                CDtDefines.Logger.LogErrorException(ex);
                CDtHandleException.Run(CDtHandleException.DtKind.Download ,m_Owner, ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Download"),
                    "Return = {0}", ret);
            }

            return ret;
        }
        #endregion

        #region チェックイン（プレビュー）
        /// <summary>
        /// Prepares state for Upload without sending anything: it creates the category if needed
        /// and stores either index data for a new registration or a check-in comment for an
        /// existing document.
        /// </summary>
        public bool PreviewUpload()
        {
            bool ret = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // With no category, a known document creates the category from its ID and asks for
                // a comment, while no document lets the user pick a category and fill in index
                // data. An existing category only asks for a comment and requires document data.
                if (this.m_Category == null)
                {
                    if (m_T4FileData != null)
                    {
                        //検索・選択でオリジナルバージョンによるチェックイン
                        m_Category = CDtCategory.CreateInstance(this.m_T4FileData.CategoryID);
                        //チェックイン時コメント
                        m_CheckInComment = m_Category.ShowCheckinCommentDialog();
                    }
                    else
                    {
                        //カテゴリを選択して、Thereforeに初回登録
                        m_Category = CDtCategory.CreateInstance();
                        try
                        {
                            // IsMultiDoc is true only after a multi-file constructor or
                            // UploadFileList saw more than one file.
                            m_IndexObject = m_Category.ShowIndexEditDialog(0, IsMultiDoc);
                        }
                        catch
                        {
                            // The half-made category is dropped so the next PreviewUpload takes
                            // the new-registration path again instead of the comment-only path.
                            // The exception then reaches the outer catch.
                            if (m_Category != null)
                            {
                                m_Category.Dispose();
                            }
                            m_Category = null;
                            throw;
                        }
                        //初回登録時のコメント不要につき無し
                    }
                }
                else
                {
                    //チェックアウト後の更新：チェックイン時コメントのみ
                    if (m_T4FileData != null)
                    {
                        //チェックイン時コメント
                        m_CheckInComment = m_Category.ShowCheckinCommentDialog();
                    }
                    else
                    {
                        //if/else対象外
                        throw new System.InvalidOperationException("上書き保存であるはず");
                    }
                }
            }
            catch (Exception ex)
            {
                // A user cancel from either dialog arrives here as an exception. Through the
                // preview handler it shows no message but still returns false.
                ret = false;
                CDtDefines.Logger.LogErrorException(ex);
                CDtHandleException.Run(CDtHandleException.DtKind.PreviewUpload, m_Owner, ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }
            return ret;
        }
        #endregion
        #region チェックイン
        /// <summary>
        /// Sends the document once PreviewUpload or Download has created the category. An existing
        /// document is updated under its ID; a new one is sent with 0 and gets its ID back from the
        /// server.
        /// </summary>
        public bool Upload()
        {
            bool ret = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Without a category this throws, and the upload handler shows MG_ITE_0167 with
                // code ICP/1.
                if (this.m_Category == null)
                {
                    throw new System.InvalidOperationException();
                }
                
                int destDocNo = 0;                  // 上書き保存時はT4ドキュメント番号、保存先キャビネットのドキュメント番号
                string path;
                // For a processor built from a file name, destDocNo stays 0 and path is the
                // reserved path, such as <work dir>\doc.txt.
                if (this.m_T4FileData != null)
                {
                    destDocNo = this.m_T4FileData.DocumentID;
                    path = this.m_T4FileData.OpenFilePath;
                }
                else
                {
                    path = this.m_reservedFilePath;
                }
                // A processor with neither file data nor a reserved path, such as one from the
                // protected constructor, stops here.
                if (string.IsNullOrEmpty(path))
                {
                    throw new System.InvalidOperationException();
                }
                // アップロード
                destDocNo = upload(path, destDocNo, m_IndexObject, m_CheckInComment);
                // 終わったら、格納データクリア
                m_IndexObject = null;
                // Index data and comment are used up by this upload, so a later upload needs
                // another PreviewUpload to supply them.
                m_CheckInComment = null;
                // 初回登録ならファイルデータを作成
                if (this.m_T4FileData == null)
                {
                    // After a first registration the processor switches to document mode. The
                    // returned ID, the category and the file's folder form new file data, and the
                    // reserved path is emptied so FilePath and Dispose use the new data.
                    string rootDir = System.IO.Path.GetDirectoryName(path);
                    this.m_T4FileData = new CDtT4FileData(destDocNo, path, this.m_Category.ID, this.m_Category.Name, rootDir);
                    this.m_reservedFilePath = "";
                }
            }
            catch (Exception ex)
            {
                ret = false;
                CDtDefines.Logger.LogErrorException(ex);
                // 汎用例外ハンドラを呼び出す
                CDtHandleException.Run(CDtHandleException.DtKind.Upload, m_Owner, ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// アップロードを行います。
        /// </summary>
        /// <param name="filePathList">ファイルパス一覧</param>
        /// <returns>true.アップロード成功</returns>
        public bool UploadFileList(IList<string> filePathList)
        {
            // Validates the list, marks multi-document mode for more than one path, then uploads
            // each path as its own new document through Upload(string).
            try
            {
                // Null or empty lists are logged and return false without touching IsMultiDoc.
                if (filePathList == null)
                {
                    CDtDefines.Logger.LogError("Argument is null");
                    return false;
                }
                else if (filePathList.Count == 0)
                {
                    CDtDefines.Logger.LogError("filePathList.Count is 0");
                    return false;
                }
                else if (filePathList.Count > 1)
                {
                    // ※フラグ取得テストなのでUpload実行時に取得する
                    this.IsMultiDoc = true;
                }
                foreach (string path in filePathList)
                {
                    // The folders are compared case-insensitively. A path outside FilePath's
                    // directory is only logged and is still uploaded.
                    if (!string.Equals(System.IO.Path.GetDirectoryName(path),
                        System.IO.Path.GetDirectoryName(this.FilePath), StringComparison.OrdinalIgnoreCase))
                    {
                        CDtDefines.Logger.LogError("UnExpected T4 FilePath.");
                    }
                    Upload(path);
                }
                // Every path has been attempted by now. Per-file results are not collected,
                // because Upload(string) reports its own failures and returns without throwing.
                return true;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            }
        }

        /// <summary>
        /// Always uploads as a new document with ID 0 and creates no file data, unlike Upload().
        /// The multi-file uploader reaches it through a delegate, so every file shares this
        /// processor's category, index data and comment, and none of them are cleared here.
        /// </summary>
        protected bool Upload(string filePath)
        {
            bool ret = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                if (this.m_Category == null)
                {
                    throw new System.InvalidOperationException();
                }
                // アップロード
                upload(filePath, 0, m_IndexObject, m_CheckInComment);
            }
            catch (Exception ex)
            {
                ret = false;
                CDtDefines.Logger.LogErrorException(ex);
                // 汎用例外ハンドラを呼び出す
                CDtHandleException.Run(CDtHandleException.DtKind.Upload, m_Owner, ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// Logged wrapper around the category upload that returns the server's document number. It
        /// passes the stored m_IndexObject and m_CheckInComment fields to the category, and
        /// exceptions propagate to the caller after the end log.
        /// </summary>
        private int upload(string filePath, int destDocNo, object indexData, string comment)
        {
            int ret = 0;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result1 = {0} : Result2 = {1} : Result3 = {2}", destDocNo, indexData, comment);
                ret = this.m_Category.Upload(filePath, destDocNo, m_IndexObject, m_CheckInComment);
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }
        }

        #endregion

        #region チェックアウト
        /// <summary>
        /// Requires a category and document data with a non-zero document ID. Any missing piece
        /// throws InvalidOperationException, which is logged and rethrown so the caller's handler,
        /// such as Download's, reports it.
        /// </summary>
        public void CheckOut()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                if (this.m_Category == null)
                {
                    throw new System.InvalidOperationException();
                }
                if (this.m_T4FileData == null)
                {
                    throw new System.InvalidOperationException();
                }
                if (this.m_T4FileData.DocumentID == 0)
                {
                    throw new System.InvalidOperationException();
                }
                m_Category.CheckOut(this.m_T4FileData.DocumentID);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // 呼び出し元で処理するので、再Throw
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// ドキュメントの非チェックアウト処理
        /// </summary>
        public void UndoCheckOut()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // Nothing happens for a document that was never registered, that is, with no data
                // or with ID 0.
                if (this.m_T4FileData != null 
                    && this.m_T4FileData.DocumentID != 0)
                {
                    try
                    {
                        // The quiet lock attempt is used so that only MG_ITE_0163 is shown when
                        // the lock is taken, not startAccess's own message as well.
                        if (startAccess(false))
                        {
                            if (this.m_Category == null)
                            {
                                // The category may be missing when the processor was built only
                                // from file data, as in CDtT4Utility.DisposeT4Info.
                                m_Category = CDtCategory.CreateInstance(this.T4FileData.CategoryID);
                            }
                            m_Category.UndoCheckOut(this.m_T4FileData.DocumentID);
                        }
                        else
                        {
                            CDtCommonMessageBox.ShowMessageBox(m_Owner, "MG_ITE_0163");
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.Logger.LogErrorException(ex);
                        CDtHandleException.Run(CDtHandleException.DtKind.UndoCheckOut, m_Owner, ex);
                    }
                    finally
                    {
                        // Always runs; it releases the mutex only if this call acquired it and
                        // closes the handle either way.
                        EndAccess();
                    }
                }
            }
            catch (Exception ex)
            {
                // The outer catch only logs, so UndoCheckOut never throws to its caller.
                CDtDefines.Logger.LogErrorException(ex);
                // 汎用例外ハンドラは通さない
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion
        #region 補助
        public void SetOwner(System.Windows.Window owner)
        {
            // Message boxes shown after this call use the new owner.
            m_Owner = owner;
        }

        /// <summary>
        /// Creates a new work directory on every call and returns the full path inside it; the file
        /// itself is not created.
        /// </summary>
        private static string createFilePath(string fileName)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", fileName);

                string thereforeDir = CDtThereforeUtility.CreateThereforeDirectory();
                return System.IO.Path.Combine(thereforeDir, fileName);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
