/*
 * Gives callers one shared instance through which they read and change the tracked folders and
 * file items. Each operation forwards to a single handler created on first use, and creating that
 * handler loads the list file or writes a new one. Status updates do more than the other calls:
 * after the handler changes the record, the whole list is saved and the optional UI callback
 * receives the folder path. SetAllFiles, DeleteAllFiles and DeleteFolderItem change memory only,
 * so a caller who needs them on disk must call Save afterwards.
 */
using System;
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager
{
    /// <summary>
    /// The constructor is private and is called only from the static field initializer, so
    /// s_instance is the only instance, and Instance and this are the same object inside instance
    /// methods.
    /// </summary>
    public class CDtAutoExecutionFilesManager  
    {
        /// <summary>
        /// シングルトンインスタンス。
        /// </summary>
        private static CDtAutoExecutionFilesManager s_instance = new CDtAutoExecutionFilesManager();
        
        /// <summary>
        /// ロガー用 クラス名。
        /// </summary>
        private readonly string LOG_CLASS_NAME = "CDtAutoExecutionFilesManager";

        /// <summary>
        /// AE監視情報操作機能インスタンス。
        /// </summary>
        private CDtAutoExecutionFilesHandler m_autoExecutionFileHandler; 

        /// <summary>
        /// シングルトンインスタスのロード/生成。<br/>
        /// 他クラスからはこのプロパティから呼び出すと良い。
        /// </summary>
        public static CDtAutoExecutionFilesManager Instance
        {
            get
            {
                return s_instance;
            }
        }

        /// <summary>
        ///  AE対象ファイル情報を更新するデリゲート。
        /// </summary>
        public Action<string> UpdateAutoExecutionFilesStatusUIDelegate
        {
            // Optional callback that receives the folder path after each status update; when it is
            // null, nobody is notified.
            get;
            set;
        }

        /// <summary>
        /// イベントハンドラクラスプロパティ。
        /// </summary>
        private CDtAutoExecutionFilesHandler AutoExecutionFileHandler
        {
            //外部からはDataQueueの操作は必ずこのハンドラを通して行うようにする。
            get
            {
                // Built on first access. Its constructor creates CDtAutoExecutionFolderList, which
                // reads the list file or writes a new one, so the first call through here does
                // disk I/O.
                if (m_autoExecutionFileHandler == null)
                {
                    m_autoExecutionFileHandler = new CDtAutoExecutionFilesHandler();
                }
                return m_autoExecutionFileHandler;
            }
        }

        /// <summary>
        /// シングルトンクラスコンストラクタ。
        /// </summary>
        private CDtAutoExecutionFilesManager()
        {
        }

        /// <summary>
        /// AEフォルダ一覧定義ファイル保存処理
        /// </summary>
        public void Save()
        {
            this.AutoExecutionFileHandler.Save();
        }

        /// <summary>
        /// AEフォルダ一覧＋AEファイル一覧の上書き。<br/>
        /// 引数のi_resultListがAEF一覧としてフォルダの中に追加される。既に存在するAEFは追加しない。
        /// </summary>
        /// <param name="i_folderPath">保存場所情報（フォルダパス）。</param>
        /// <param name="i_fileList">登録したいAEF情報。</param>
        public void SetAllFiles(string i_folderPath, IList<CDtAutoExecutionFileItem> i_fileList)
        {
            // Stores in memory only; the handler skips items whose FileName is already present in
            // that folder.
            this.AutoExecutionFileHandler.SetAllFiles(i_folderPath, i_fileList);
        }

        /// <summary>
        /// 対象フォルダに属している以下要件に一致するAEF情報を削除する。以下に合致するもの。<br/>
        ///      <item><description>テスト条件１<br/>
        ///         引数で指定されたフォルダに所属し、引数で指定されたAEF情報（ファイル名称）と一致するAEF情報。</description></item>
        /// </summary>
        /// <param name="i_folderPath">削除対象フォルダパス。</param>
        /// <param name="i_fileList">削除対象AEファイル情報リスト。</param>
        public void DeleteAllFiles(string i_folderPath, IList<CDtAutoExecutionFileItem> i_fileList)
        {
            this.AutoExecutionFileHandler.DeleteAllFiles(i_folderPath, i_fileList);
        }

        /// <summary>
        /// 指定フォルダに属しているAEF一覧情報を取得する。
        /// </summary>
        /// <param name="i_folderPath">対象フォルダパス。</param>
        /// <returns>フォルダ内AEF一覧。</returns>
        public IList<CDtAutoExecutionFileItem> GetAllFiles(string i_folderPath)
        {
            return this.AutoExecutionFileHandler.GetAllFiles(i_folderPath);
        }

        /// <summary>
        /// 対象フォルダをAD対象フォルダ一覧情報から削除する。
        /// </summary>
        /// <param name="i_folderPath">データキュー一覧から削除したいユーザ設定フォルダパス。</param>
        public void DeleteFolderItem(string i_folderPath)
        {
            this.AutoExecutionFileHandler.DeleteFolderItem(i_folderPath);
        }

        /// <summary>
        /// 対象AEF情報の実行ステータスを更新する。<br/>
        /// </summary>
        /// <param name="i_folderPath">対象AEF情報が所属しているフォルダパス。</param>
        /// <param name="i_filePath">対象AEF情報のファイルパス。</param>
        /// <param name="i_status">AE抽出状況。</param>
        public void SetFileExecutionStatus(string i_folderPath, string i_filePath, DtAutoExecutionTaskStatus i_status)
        {
            // Passing null leaves the stored result untouched, because the handler copies result
            // fields only when both results are non-null.
            SetFileExecutionStatus(i_folderPath, i_filePath, i_status, null);
        }

        /// <summary>
        /// 対象AEF情報の実行ステータスを更新する。<br/>
        /// </summary>
        /// <param name="i_folderPath">対象AEFが所属しているフォルダパス。</param>
        /// <param name="i_filePath">対象AEFのファイルパス。</param>
        /// <param name="i_status">AE抽出状況。</param>
        /// <param name="i_result">AE実行結果。</param>
        public void SetFileExecutionStatus(string i_folderPath, string i_filePath, DtAutoExecutionTaskStatus i_status, CDtAutoExecutionResult i_result)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName() , "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_folderPath, i_filePath, i_status, i_result);
                // The record is updated first, then saved, then the UI is told. Save errors other
                // than OutOfMemoryException are logged inside the folder list, so they do not stop
                // the callback.
                this.AutoExecutionFileHandler.SetFileExecutionStatus(i_folderPath, i_filePath, i_status, i_result);
                
                //完了後にファイルの保存を行う
                Instance.Save();

                // The delegate is read into a local once, so the null check and the call act on
                // the same value even if the property is reassigned in between.
                var updateUiAction = this.UpdateAutoExecutionFilesStatusUIDelegate;
                if (updateUiAction != null)
                {
                    updateUiAction(i_folderPath);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 引数に指定されたフォルダパスに格納されているAEファイルし、引数に指定されたAE抽出状況と一致するファイルのみ絞り込んで返す。
        /// </summary>
        /// <param name="i_folderPath">取得先フォルダパス。</param>
        /// <param name="i_status">AE抽出状況プロパティ情報。</param>
        /// <returns>AEファイルリスト。</returns>
        public IList<CDtAutoExecutionFileItem> GetFiles(string i_folderPath, DtAutoExecutionTaskStatus i_status)
        {
            // Returns null for an unknown folder, unlike GetAllFiles, which returns an empty list.
            return this.AutoExecutionFileHandler.GetFiles(i_folderPath, i_status);
        }

        /// <summary>
        /// 引数に指定されたフォルダの移管情報を処理する。
        /// </summary>
        /// <param name="i_oldFolderPath">現在のフォルダパス。</param>
        /// <param name="i_newFolderPath">移管するフォルダパス。</param>
        public void TakeOverAutoExecutionFileItems(string i_oldFolderPath, string i_newFolderPath)
        {
            // Moves the folder and its items to the new path and saves, all under the handler's
            // lock.
            this.AutoExecutionFileHandler.TakeOverAutoExecutionFileItems(i_oldFolderPath, i_newFolderPath);
        }
    }
}
