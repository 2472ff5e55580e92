/*
 * Wraps one lock-manager object from the shared library around a single document path.
 * StartFileLockControl checks the extension, creates the manager, takes the lock, and turns each
 * expected exception into a DtFileLockResult. EndFileLockControl later releases the lock and drops
 * the manager. Only one manager is held at a time, so each successful Start must be paired with
 * End before the next Start. When a Start fails, the manager is discarded but any lock-holder
 * information read during the failure is kept in LockInfoData for the caller.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.iW.Common.Library.Lock;
using Selnevel.iW.Common.Library.Log;
using CIwLockInfoData = Selnevel.iW.Common.Library.Lock.CIwLockInfoData;
using CIwLockManagerImpl = Selnevel.iW.Common.Library.Lock.CIwLockManagerImpl;
using CIwInvalidOperationException = Selnevel.iW.Common.Library.Exception.CIwInvalidOperationException;
using CIwItemLockedException = Selnevel.iW.Common.Library.Exception.CIwItemLockedException;
using CIwItemNotFoundException = Selnevel.iW.Common.Library.Exception.CIwItemNotFoundException;
using DtLockType = Selnevel.iW.Common.Library.Exception.DtLockType;

namespace Selnevel.elroVo.Editor.Integrate.Common {
    /// <summary>
    /// 統合エディタ用ファイルロック管理クラス
    /// 
    ///  クラス利用の流れ
    ///  　ファイルロック取得時 :
    ///     　→StartFileLockControl()呼び出し →　エラーが発生していない場合
    ///  　　 →　開きたいファイルのオープン処理 → 成功
    ///  　　　→　オープンファイルの透過処理終了時EndFileLockControl()呼び出しでロック解除
    ///　　　　　　　
    ///  　　　　　オープン処理で失敗・オープンファイルの透過処理終了
    ///  　　　　→オープンファイルの透過処理終了時EndFileLockControl()呼び出しでロック解除
    /// 
    /// </summary>
    public sealed class CDtFileLockManager : IDisposable {
        #region メンバ定数宣言

        //関連有無を調べる対象とするファイルとその拡張子
        //PDFの場合 : .PDF
        //IWAの場合 : .IWB
        //DOCXの場合 : .DOCX
        //XLSXの場合 : .XLSX
        //またロック取得が必要なディレクトリにlockファイルを配置するので取得するファイルのファイル名にはLOCKファイル名は選択出来ないように制御しています 
        //選択できる拡張子
        private const string FILE_TYPE_PDF = ".PDF";
        /// <summary>
        /// Extensions are compared ordinally after ToUpperInvariant, so these constants must stay
        /// upper case and include the leading dot that Path.GetExtension returns.
        /// </summary>
        private const string FILE_TYPE_IWB = ".IWB";
        private const string FILE_TYPE_DOCX = ".DOCX";
        private const string FILE_TYPE_XLSX = ".XLSX";
        #endregion

        #region メンバ変数宣言
        /// <summary>
        /// ファイルロック操作用メンバ
        /// </summary>
        private EvnoBexLockManager m_fileLockManager;

        #endregion
        // Dispose用フラグ
        private bool m_disposed;
                /// <summary>
        /// ロック情報
        /// </summary>
        public CIwLockInfoData LockInfoData {
            // Set only when a lock attempt fails with a LockFile-type CIwItemLockedException, and
            // then only if reading succeeds. It survives the cleanup after a failed Start and is
            // cleared by EndFileLockControl and by Dispose.
            get;
            private set;
        }           /// <summary>
        /// ファイルロックManagerクラスのコンストラクター
        /// </summary>
        public CDtFileLockManager () {
            //操作用メンバの初期化(保険NULLのはず)
            this.m_fileLockManager = null;
            // A fresh instance has no manager, so IsFileLockManagerExists is false until a Start
            // succeeds.
            this.LockInfoData = null;
            m_disposed = false;
        }
                /// <summary>
        /// クラスの破棄処理
        /// </summary>
        public void Dispose () {
            // Finalization is suppressed because Dispose(true) already releases the manager.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
                /// <summary>
        /// クラスの破棄処理の本体
        /// </summary>
        /// <param name="i_disposing">
        /// true : managedリソースを直接破棄
        /// false : managedリソースの破棄はファイナライザ任せ(Disposeメソッド未使用？)
        /// </param>
        private void Dispose (bool i_disposing) {
            // The flag makes repeated Dispose calls do nothing.
            if (this.m_disposed ==  true) {
                //２重にdisposeを呼ぶのを防ぐ
            } else {
                if (i_disposing) {
                    //managedリソースの破棄
                    //ロック情報格納クラスの開放
                    if (this.LockInfoData ==  null) {
                        //null参照の場合は何もしない
                    } else{
                        this.LockInfoData = null;
                    }
                    
                    //ファイルロック管理クラスの開放
                    if (this.m_fileLockManager ==  null) {
                        //null参照の場合は何もしない
                    } else {
                        // The manager is disposed here without calling unlockOpenFile; releasing
                        // the lock is done through EndFileLockControl.
                        this.m_fileLockManager.Dispose();
                        this.m_fileLockManager = null;
                    }
                    
                    // The flag is set only on the disposing path, so a call with false leaves the
                    // object still disposable.
                    this.m_disposed = true;
                }
            }
        }
                /// <summary>
        /// ファイルロック制御管理クラスが存在するかどうかの判定を行う処理
        /// true : 存在する
        /// false : null参照
        /// </summary>
        /// <returns></returns>
        public bool IsFileLockManagerExists () {
            // True from a successful StartFileLockControl until EndFileLockControl or Dispose;
            // after a failed Start the finally block has already removed the manager, so it is
            // false.
            bool f_isFileLockManagerExists = false;
            
            try {
                CDtDefines.Logger.LogFunctionStart (this.GetType ().Name + "." + MethodBase.GetCurrentMethod ().Name, null);
                
                if (m_fileLockManager != null) {
                    f_isFileLockManagerExists = true;
                }
                
            } finally {
                CDtDefines.Logger.LogFunctionEnd (this.GetType ().Name + "." + MethodBase.GetCurrentMethod ().Name,
                    "Return = {0}", f_isFileLockManagerExists);
            }
            
            return f_isFileLockManagerExists;
        }
        /// <summary>
        /// ロック処理(ファイルオープン処理の前に呼ぶ)
        /// LOCKディレクトリにロックファイルを作成し、ファイルのロックを行う
        /// </summary>
        public DtFileLockResult StartFileLockControl (CDtFileInfo i_fileInfo) {
            // Starts as Success, and any branch or catch that changes it causes the finally block
            // to discard the manager.
            DtFileLockResult f_lockingResult = DtFileLockResult.Success;
            
            try {
                CDtDefines.Logger.LogFunctionStart (
                    this.GetType ().Name + "." + MethodBase.GetCurrentMethod ().Name, "Argument1 = {0}", i_fileInfo);
                
                //入力値の検査
                if (i_fileInfo ==  null) {
                    // ArgumentNullException derives from ArgumentException, so the catch below
                    // turns a null argument into ErrorArgument instead of letting it reach the
                    // caller.
                    ArgumentNullException e = new ArgumentNullException ("i_fileInfo");
                    CDtDefines.Logger.LogError ("{0}", e.Message);
                    throw e;
                }
                
                //ロック処理対象ファイルタイプかクラスチェック
                if (isFileTypeToLock (i_fileInfo.FilePath) ==  true) {
                    //対応可能ファイル
                    
                    //ロック管理クラスの作成
                    createFileLockManager (i_fileInfo.FilePath);
                    
                    //現在開かれているファイルかどうかを調べる
                    bool f_isOpen = i_fileInfo.IsOpen;
                    
                    // An already open file is checked for write access first. Without write access
                    // it is reported as ErrorUnauthorizedAccess without attempting a lock, and the
                    // manager that was just created is discarded in finally.
                    if (f_isOpen ==  true) {
                        //既に開かれている場合の処理
                        //---------------------------
                        
                        //現在のアクセス権限の状態を更新
                        i_fileInfo.RefrectAccessRights ();
                        
                        //オープンされているファイルは書込状態で開くので、書込可能かどうかを判定
                        if ((i_fileInfo.AccessRights & DtFileAccessRights.Write) !=  DtFileAccessRights.Write) {
                            //オープンされているファイルに対して書込権限がない場合(読込権限のみの場合)
                            //ファイルロック制御上はUnauthorizedAccessExceptionの例外を一般化して処理をしますので、
                            //自分で例外を起こしたものとして扱います
                            //UnauthorizedAccessExceptionを発生した場合の処理とここをくくったものとして扱います
                            f_lockingResult = DtFileLockResult.ErrorUnauthorizedAccess;
                        } else {
                            //オープンされている場合は書込ロックのため、ロック処理が成功するかは確認する
                            try {
                                // f_isOpen is true on this path, so lockOpenFile requests
                                // DtLockMode.AllowRead. A CIwInvalidOperationException from it is
                                // reported as ErrorUnauthorizedAccess.
                                this.lockOpenFile (f_isOpen);
                            }catch (CIwInvalidOperationException) {
                                // Only this inner call maps CIwInvalidOperationException; the same
                                // exception from the not-open branch below is not caught by this
                                // method.
                                f_lockingResult = DtFileLockResult.ErrorUnauthorizedAccess;
                            }
                        }
                    } else{
                        //新規オープンファイルの場合の処理
                        //-------------------------------------
                        
                        //ファイルロック取得処理
                        //共通ライブラリ側で書込可能か調べているので、ここでは失敗しないはず。
                        this.lockOpenFile (f_isOpen);
                    }
                    
                } else if (isSupportFileType (i_fileInfo.FilePath) ==  true) {
                    //統合エディタが開ける（サポートしている）ファイルだが、ファイルロックの対象ではないファイル
                    
                    //特殊な戻り値が設定されています
                    f_lockingResult = DtFileLockResult.LockUnavailable;
                    
                } else {
                    //統合エディタでサポートしていないファイルタイプだった場合
                    
                    //特殊な戻り値が設定されています
                    f_lockingResult = DtFileLockResult.ErrorNotSupported;
                }
                
            }catch (ArgumentException e) {
                // Path.GetExtension or the library constructor can raise argument errors, and
                // these end up here, as does an ArgumentNullException from lockOpenFile when no
                // manager was created.
                CDtDefines.Logger.LogErrorException (e);
                f_lockingResult = DtFileLockResult.ErrorArgument;
            }catch (PathTooLongException e) {
                CDtDefines.Logger.LogErrorException (e);
                // The IO-related catches each map one exception type to its own result code, so a
                // caller can tell a long path, a missing file and a missing directory apart.
                f_lockingResult = DtFileLockResult.ErrorPathTooLong;
            }catch (NotSupportedException e) {
                CDtDefines.Logger.LogErrorException (e);
                // NotSupportedException raised during the lock shares its result code with an
                // unsupported extension, so ErrorNotSupported has two causes.
                f_lockingResult = DtFileLockResult.ErrorNotSupported;
            }catch (FileNotFoundException e) {
                CDtDefines.Logger.LogErrorException (e);
                f_lockingResult = DtFileLockResult.ErrorItemNotFound;
            }catch (DirectoryNotFoundException e) {
                CDtDefines.Logger.LogErrorException (e);
                // An InvalidOperationException from createFileLockManager, raised when a manager
                // already exists, matches none of these catches and propagates to the caller.
                f_lockingResult = DtFileLockResult.ErrorDirectoryNotFound;
            }catch (UnauthorizedAccessException) {
                //ここの例外処理は常に起こる可能性がある
                f_lockingResult = DtFileLockResult.ErrorUnauthorizedAccess;
                //アクセス権限の状態を更新しておく
                if (i_fileInfo != null) {
                    // This exception is not logged; instead the access rights are refreshed so the
                    // caller sees their current state. The null check guards against the
                    // ArgumentNullException path.
                    i_fileInfo.RefrectAccessRights ();
                }
            } catch (CIwItemLockedException e) {
                // The lock info is read before the finally block disposes the manager, because
                // readLockUserName needs the manager.
                CDtDefines.Logger.LogErrorException (e);
                // Only LockFile reads lock info. OriginalFile gives the
                // same ErrorItemLocked result with LockInfoData unchanged.
                if (e.LockType == DtLockType.LockFile) {
                    //他のアプリケーションがロックをかけてる場合、通常、ロックファイルはロックをかけたユーザが保持しているフォルダに存在するため
                    //その情報を取得する。
                    this.LockInfoData = this.readLockUserName ();

                    // For a LockFile conflict the holder's information is kept through the
                    // cleanup, since deleteLockManager is called with true.
                    f_lockingResult = DtFileLockResult.ErrorItemLocked;
                } else if(DtLockType.OriginalFile == e.LockType) {
                    //自アプリケーションがロックしてたらロックは解除しない。
                    //正常に動作してる可能性があるため自アプリケーションがそもそもロックしてた場合は何も解除しない。
                    f_lockingResult = DtFileLockResult.ErrorItemLocked;
                } else {
                    //ここには来ない。
                    f_lockingResult = DtFileLockResult.ErrorGeneral;
                }
                
            }catch (CIwItemNotFoundException e) {
                CDtDefines.Logger.LogErrorException (e);
                f_lockingResult = DtFileLockResult.ErrorItemNotFound;
            }finally {
                //ロック成功でない場合はロック管理クラスの破棄を行う
                if (DtFileLockResult.Success != f_lockingResult) {
                    // On any failure the manager is disposed but LockInfoData is kept, so the
                    // caller can show who holds the lock. On Success the manager stays alive until
                    // EndFileLockControl.
                    this.deleteLockManager (true);
                }
                
                CDtDefines.Logger.LogFunctionEnd (
                    this.GetType ().Name + "." + MethodBase.GetCurrentMethod ().Name, "Return = {0}", f_lockingResult);
            }
            // Every failure that is caught comes back as a value rather than an exception; only
            // uncaught types such as InvalidOperationException escape.
            return f_lockingResult;
        }
        /// <summary>
        /// ロック解除処理(ファイルオープンを行った後にそのドキュメントの透過透過処理が終了した際に呼ぶ処理)
        /// 対象ディレクトリ上のロックファイルを削除する
        /// </summary>
        public void EndFileLockControl () {
            //ロック解除
            this.unlockOpenFile ();
            
            //ロック管理クラス(インスタンスメンバ)の破棄
            this.deleteLockManager (false);
            
        }
        /// <summary>
        /// ロック処理の対象ファイルタイプである事を確認するメソッド
        /// true : 対象ファイルタイプ
        /// false : 対象でないファイルタイプ
        /// </summary>
        /// <param name="i_fileName"></param>
        /// <returns></returns>
        private bool isFileTypeToLock (string i_fileName) {
            // Example: "Report.pdf" gives ".pdf", which becomes ".PDF" and is true; "scan.tif"
            // gives ".TIF" and is accepted by the image check; an empty or null name is false.
            bool f_isTarget = false;
            
            try {
                CDtDefines.Logger.LogFunctionStart (
                    this.GetType ().Name + "." + MethodBase.GetCurrentMethod ().Name, "Argument1 = {0}", i_fileName);
                
                if (string.IsNullOrEmpty (i_fileName) ==  false) {
                    string f_extension = Path.GetExtension (i_fileName);
                    f_extension = f_extension.ToUpperInvariant ();
                    
                    if (string.CompareOrdinal (f_extension, FILE_TYPE_PDF) ==  0) {
                        //PDFファイル
                        f_isTarget = true;
                        
                    } else if (string.CompareOrdinal (f_extension, FILE_TYPE_IWB) ==  0) {
                        //IWBファイル
                        f_isTarget = true;
                        
                    } else if (string.CompareOrdinal (f_extension, FILE_TYPE_DOCX) ==  0) {
                        //DOCXファイル
                        f_isTarget = true;
                        
                    } else if (string.CompareOrdinal (f_extension, FILE_TYPE_XLSX) ==  0) {
                        //XLSXファイル
                        f_isTarget = true;
                    } else if (isSupportImageExtension(f_extension)) {
                        //画像ファイル
                        f_isTarget = true;
                    }
                    
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd (
                    this.GetType ().Name + "." + MethodBase.GetCurrentMethod ().Name, "Return = {0}", f_isTarget);
            }
            // The TIFF extensions are accepted through isSupportImageExtension, so lockable types
            // are PDF, IWB, DOCX, XLSX, TIF and TIFF.
            return f_isTarget;
        }
        /// <summary>
        /// 統合エディタで読み込み可能なファイルタイプであることを確認するメソッド
        /// 
        /// </summary>
        /// <param name="i_fileName"></param>
        /// <returns></returns>
        /// <remarks>
        /// isFileTypeToLock以上で既に判定されている可能性があるが、PJ印刷で使用する場合、
        /// PDF,IWB,DOCX,XLSXの4タイプ以外のファイル形式のロック要求とプロジェクト印刷での
        /// サポートチェックでは判定が必要なため、このメソッドを用意しました。
        /// </remarks>
        private bool isSupportFileType (string i_fileName) {
            // Same test as isFileTypeToLock but without XLSX. A file accepted here and rejected
            // there makes StartFileLockControl return LockUnavailable instead of
            // ErrorNotSupported.
            bool f_isSupport = false;
            
            try {
                CDtDefines.Logger.LogFunctionStart (
                    this.GetType ().Name + "." + MethodBase.GetCurrentMethod ().Name, "Argument1 = {0}", i_fileName);
                
                if (string.IsNullOrEmpty (i_fileName) ==  false) {
                    string f_extension = Path.GetExtension (i_fileName);
                    f_extension = f_extension.ToUpperInvariant ();
                    
                    //PDFファイルかどうか
                    //IWBファイルかどうか
                    //DOCXファイルかどうか
                    if (string.CompareOrdinal (f_extension, FILE_TYPE_PDF) ==  0
                        || string.CompareOrdinal (f_extension, FILE_TYPE_IWB) ==  0
                        || string.CompareOrdinal (f_extension, FILE_TYPE_DOCX) ==  0) {
                        //統合エディタが対象とする形式
                        f_isSupport = true;
                    }else if (isSupportImageExtension(f_extension)) {
                        //画像ファイル
                        f_isSupport = true;
                    }
                    //XLSXはエディタが読み込まないので加えていません
                    
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd (
                    this.GetType ().Name + "." + MethodBase.GetCurrentMethod ().Name, "Return = {0}", f_isSupport);
            }
            // Null or empty names are never supported.
            return f_isSupport;
        }
        /// <summary>
        /// 画像ファイルの拡張子かどうか
        /// </summary>
        /// <param name="i_extension"></param>
        /// <returns></returns>
        private static bool isSupportImageExtension(string i_extension) {
            // Callers must pass the already upper-cased extension, because the comparison is
            // ordinal: ".tif" would not match.
            bool f_isSupport = false;
            try {
                CDtDefines.Logger.LogFunctionStart(
                    "CDtFileLockManager." + CIwLogger.GetMethodName("isSupportImageExtension"),
                    "Argument1 = {0}", i_extension);
                // Only these two spellings count as image files.
                var extensions = new List<string>(){".TIFF", ".TIF" };
                foreach (var extension in extensions) {
                    if (string.CompareOrdinal(i_extension, extension) == 0) {
                        f_isSupport = true;
                        break;
                    }
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd(
                    "CDtFileLockManager." + CIwLogger.GetMethodName("isSupportImageExtension"),
                    "Return = {0}", f_isSupport);
            }
            return f_isSupport;
        }
        /// <summary>
        /// ロック管理用のクラスを作成するメソッド
        ///  　ロック管理クラスのコンストラクタの呼び出しでディレクトリの作成とディレクトリ内にロックフォルダを
        ///  　作成します、ディレクトリ名はLOCKになります。
        /// </summary>
        /// <param name="i_filePath"></param>
        /// <returns></returns>
        private void createFileLockManager (string i_filePath) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart (
                    MethodBase.GetCurrentMethod ().DeclaringType.Name + "." + MethodBase.GetCurrentMethod ().Name,
                    "Argument1 = {0}", i_filePath);
                
                // A second manager is refused. Calling StartFileLockControl twice without
                // EndFileLockControl therefore throws from here.
                if (this.m_fileLockManager != null) {
                    //ロック管理用クラスがある場合の処理
                    InvalidOperationException e = new InvalidOperationException ("m_fileLockManager != null");
                    CDtDefines.Logger.LogError ("Argument1 = {0}", e.Message);
                    throw e;
                    
                } else {
                    if (string.IsNullOrEmpty (i_filePath) ==  true) {
                        CDtDefines.Logger.LogError ("Argument1 = {0}", "i_filePath is empty");
                        // An empty path returns without creating a manager, and lockOpenFile then
                        // throws ArgumentNullException, which Start maps to ErrorArgument.
                        return;
                    } else {
                        // The library object is bound to this path; Lock, Unlock, ReadLockInfo and
                        // Dispose are all later called on it.
                        this.m_fileLockManager = new CIwLockManagerImpl (i_filePath);
                    }
                }
                
            } catch (Exception e) {
                CDtDefines.Logger.LogErrorException (e);
                // The rethrow keeps the original exception type, so the caller's catch blocks
                // still classify it.
                throw;
                
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd (
                    MethodBase.GetCurrentMethod ().DeclaringType.Name + "." + MethodBase.GetCurrentMethod ().Name, null);
            }
        }
        /// <summary>
        /// ファイルのロック管理クラスからオープンファイルのロック処理
        /// IsAllowedReadがtrueなら(読込権限あり)
        /// 読込権限ありで書込ロック処理
        /// IsAllowedReadがfalse(読込権限なし)は読込ロック加える予定なし
        /// </summary>
        /// <param name="i_isAllowRead"></param>
        /// <returns></returns>
        private void lockOpenFile (bool i_isAllowRead) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart (MethodBase.GetCurrentMethod ().DeclaringType.Name + "." + MethodBase.GetCurrentMethod ().Name,
                    "Argument1 = {0}", i_isAllowRead);
                
                //内部メンバのファイルロック管理クラスのロック処理
                if (this.m_fileLockManager ==  null) {
                    //ファイルロック管理クラスが割り当てられていない場合
                    ArgumentNullException e = new ArgumentNullException ("m_fileLockManager");
                    CDtDefines.Logger.LogError ("{0}", e.Message);
                    throw e;
                    
                } else {
                    // StartFileLockControl passes IsOpen here: an already open file gets
                    // AllowRead mode, and a new one gets the default Lock() overload.
                    if (i_isAllowRead) {
                        //開かれているファイルに対する読込権限がある場合の処理
                        //--------------------------------------------------
                        
                        //ファイルに対する読込権限がある場合は読込制御を行う
                        this.m_fileLockManager.Lock (DtLockMode.AllowRead);
                    } else {
                        //開かれているファイルに対する読込権限がない場合の処理
                        //もしくは　新規ロックをする書込モードでかけるダイアログロックの処理
                        //--------------------------------------------------
                        
                        this.m_fileLockManager.Lock ();
                    }
                    
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd (MethodBase.GetCurrentMethod ().DeclaringType.Name + "." + MethodBase.GetCurrentMethod ().Name, null);
            }
        }
        /// <summary>
        /// ロック情報を読み込むcIwLockInfoクラスを取得する
        /// </summary>
        /// <returns></returns>
        private CIwLockInfoData readLockUserName () {
            // Null is the result both when no manager exists and when ReadLockInfo fails, so
            // ErrorItemLocked can come with a null LockInfoData.
            CIwLockInfoData f_lockInfo = null;

            try {
                CDtDefines.Logger.LogLocalFunctionStart (
                    MethodBase.GetCurrentMethod ().DeclaringType.Name + "." + MethodBase.GetCurrentMethod ().Name, null);

                if (this.m_fileLockManager ==  null) {
                    //ファイルロック管理クラスが割り当てられていない場合
                    ArgumentNullException e = new ArgumentNullException ("m_fileLockManager");
                    CDtDefines.Logger.LogError ("{0}", e.Message);
                    throw e;

                } else {
                    //ロック情報を取得
                    f_lockInfo = this.m_fileLockManager.ReadLockInfo ();
                }
            } catch (Exception) {
                //何もしない（nullが返ればよし）
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd (
                    MethodBase.GetCurrentMethod ().DeclaringType.Name + "." + MethodBase.GetCurrentMethod ().Name,
                    "Result = {0}", f_lockInfo);
            }
            return f_lockInfo;
        }
        /// <summary>
        /// ファイルを開いた際のロック解除を行う処理
        /// 戻り値はDtFileUnlockResult型で返却します。
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// ファイルオープン前のロック処理が失敗した場合も、この処理を呼んでください。
        /// ロック処理が失敗した場合はロックが保たれているはずがないので、この処理を
        /// 呼んでも何もしません。
        ///
        /// また、他のアプリケーションを起動する機会のあるアプリケーションの場合は
        /// アプリケーション終了時にロック解除を行ってください。
        /// </remarks>
        private DtFileUnlockResult unlockOpenFile () {
            // Success is also the result when there is no manager, for example after a failed
            // Start, so calling End after a failure is harmless.
            DtFileUnlockResult f_unlockResult = DtFileUnlockResult.Success;
            
            try {
                CDtDefines.Logger.LogLocalFunctionStart (
                    MethodBase.GetCurrentMethod ().DeclaringType.Name + "." + MethodBase.GetCurrentMethod ().Name, null);
                
                if (this.m_fileLockManager != null) {
                    // EndFileLockControl ignores the returned value, so unlock errors are visible
                    // only in the log.
                    this.m_fileLockManager.Unlock ();
                }
            } catch (CIwInvalidOperationException e) {
                CDtDefines.Logger.LogErrorException (e);
                f_unlockResult = DtFileUnlockResult.ErrorInvalidOperation;
            } catch (UnauthorizedAccessException e) {
                CDtDefines.Logger.LogErrorException (e);
                f_unlockResult = DtFileUnlockResult.ErrorUnauthorized;
            } catch (Exception e) {
                CDtDefines.Logger.LogErrorException (e);
                // The specific catches come first; every other exception becomes ErrorGeneral and
                // is never rethrown.
                f_unlockResult = DtFileUnlockResult.ErrorGeneral;
            }finally {
                CDtDefines.Logger.LogLocalFunctionEnd (
                    MethodBase.GetCurrentMethod ().DeclaringType.Name + "." + MethodBase.GetCurrentMethod ().Name, "Return = {0}", f_unlockResult);
            }
            return f_unlockResult;
        }
        /// <summary>
        /// ロック管理クラスを削除する
        /// </summary>
        /// <param name="i_isPreserveLockInfoData">true : ロック情報を保持する</param>
        private void deleteLockManager (bool i_isPreserveLockInfoData) {
            // True keeps LockInfoData for the caller after a failed Start; false, from
            // EndFileLockControl, clears it as well.
            try {
                CDtDefines.Logger.LogLocalFunctionStart (
                    MethodBase.GetCurrentMethod ().DeclaringType.Name + "." + MethodBase.GetCurrentMethod ().Name, null);
                
                //LockInfoDataを保持するかを確認する
                if (i_isPreserveLockInfoData ==  false) {
                    //i_isPreserveLockInfoDataがfalseの場合の処理
                    //-------------------------------------------
                    
                    //ロック情報保持クラスの解放
                    if (this.LockInfoData !=  null) {
                        this.LockInfoData = null;
                    }
                }
                
                //ロック管理クラスの解放
                if (this.m_fileLockManager !=  null) {
                    // Disposing and nulling the manager lets a later StartFileLockControl create a
                    // new one without hitting the InvalidOperationException guard.
                    this.m_fileLockManager.Dispose();
                    this.m_fileLockManager = null;
                }
                
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd (
                    MethodBase.GetCurrentMethod ().DeclaringType.Name + "." + MethodBase.GetCurrentMethod ().Name, null);
            }
        }
    }
}
