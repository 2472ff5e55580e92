/*
 * Holds the per-document state of an editing view model on top of its output base: the source and
 * save paths, DMS access data for editable documents, the information kept for documents opened
 * read-only, and a recently-opened-file manager. The constructor picks the editable or read-only
 * branch. onCanEditAfterExecuteAsync then registers the document in the recent-files list.
 * baseOnSaved drops the read-only state, takes DMS data from the save result and registers the new
 * location after a Save As. GetWindowsFolderSaveFilePath returns SaveFilePath only when no DMS
 * file data is attached.
 */
using System;
using System.IO;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.DMS;
using Selnevel.elroVo.Editor.Integrate.Editor.Executor;
using Selnevel.elroVo.DocumentModel.Common;
using System.ComponentModel;
using Selnevel.iW.Common.Library;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 編集画面の保存、終了を除いたコマンドの起動を抑止する為のビューモデルのスーパークラス
    /// </summary>
    public class CDtDocumentViewModelBase : CDtOutputDocumentViewModel
    {
        /// <summary>
        /// Observable Property Attributes
        /// </summary>
        // ドキュメントのファイルパス
        private string _documentFilePath;

        /// <summary>
        /// 参照専用で開いたドキュメントの情報
        /// </summary>
        internal CDtDocumentInformation m_ReadOnlyDocumentInformation;

        /// <summary>
        /// Observable Property Access Methods
        /// </summary>
        public string DocumentFilePath
        {
            get
            {
                return this._documentFilePath;
            }
            protected set
            {
                this._documentFilePath = value;
            }
        }
        // ドキュメントの保存先パス
        private string _saveFilePath;
        public string SaveFilePath
        {
            get
            {
                return this._saveFilePath;
            }
            set
            {
                // Only a changed value runs the extension check and raises the notification, so
                // assigning the same path again has no effect.
                if (this._saveFilePath != value)
                {
                    this._saveFilePath = value;
                    // A path with the .iwb extension calls SetHasInfoOfOnlyIwbScope on the save
                    // manager, and nothing in this setter reverses it if a different extension is
                    // assigned later.
                    if (this._saveFilePath.IsMatchExtension(".iwb"))
                    {
                        this.SaveManager.SetHasInfoOfOnlyIwbScope();
                    }

                    // The notification is raised after the save manager update, so listeners
                    // already see that state.
                    this.NotifyPropertyChanged(nameof(this.SaveFilePath));
                }
            }
        }

        /// <summary>
        /// T4データへの参照
        /// </summary>
        internal CDtDMSAccessData DMSAccessData
        {
            get;
            // Assigned only in the constructor and in baseOnSaved, and may be null for read-only
            // documents or when CreateInstance returns null.
            private set;
        }

        /// <summary>
        /// 最近使用したファイル管理
        /// </summary>
        internal CDtRecentlyOpenedFileManager RecentlyOpenedFileManager
        {
            get;
            // Created in the constructor for both editable and read-only documents, so later calls
            // can use it without a null check.
            private set;
        }

        /// <summary>
        /// ドキュメント読み込みのバックグラウンド処理完了状態を取得する
        /// </summary>
        protected bool IsLaunchDisplayFinished
        {
            get;
            set;
        }

        #region 各種ビューモデル生成処理

        /// <summary>
        /// i_DocumentInformation is dereferenced before any check, so it must not be null.
        /// </summary>
        internal CDtDocumentViewModelBase(CDtDocumentInformation i_DocumentInformation, CDtSaveManager i_saveManager, CDtClosedPrinterInformation i_printerInformation, RequestUpdatePrintersCallback i_requestUpdatePrintersCallback, CDtUtility i_utility, bool i_IsSilentLaunch)
            : base(i_DocumentInformation.DocumentModel, i_saveManager, i_printerInformation, i_requestUpdatePrintersCallback, i_utility, i_IsSilentLaunch)
        {
            // 編集画面である場合
            if (!i_DocumentInformation.ReadOnly)
            {
                // 「開く」で取得したファイル情報がT4の場合、DMSアクセス情報を作成する

                // T4ファイルアクセスを実行するクラスを生成
                CDtT4FileProcessor t4FileProcessor = null;
                // A processor that came with the document information is reused and given the
                // current thread's window as owner; one is built only when there is none and the
                // DMS file data carries T4 data.
                if (i_DocumentInformation.T4FileProcessor != null)
                {
                    i_DocumentInformation.T4FileProcessor.SetOwner(CDtUIUtility.GetCurrentThreadWindow());
                    t4FileProcessor = i_DocumentInformation.T4FileProcessor;
                }
                else if (i_DocumentInformation.DMSFileData?.T4FileData != null)
                {
                    t4FileProcessor = new CDtT4FileProcessor(
                        CDtUIUtility.GetCurrentThreadWindow(),
                        i_DocumentInformation.DMSFileData.T4FileData);
                }

                // With neither a processor nor T4 data, a null processor is passed; the null check
                // below allows DMSAccessData to stay null.
                this.DMSAccessData = CDtDMSAccessData.CreateInstance(i_DocumentInformation.DMSFileData, t4FileProcessor);
                if (this.DMSAccessData != null)
                {
                    // アップロードは不要とする
                    this.DMSAccessData.NeedToUpload = false;
                }
            }
            else
            {
                // 参照専用の場合、与えられた引数をそのまま利用する

                this.m_ReadOnlyDocumentInformation = i_DocumentInformation;
            }

            // Created for every document regardless of the read-only branch.
            this.RecentlyOpenedFileManager = new CDtRecentlyOpenedFileManager();
        }

        #endregion

        #region 各種ビューモデル生成・呼び出し後処理

        /// <summary>
        /// ビューモデル生成後、表示直前の処理
        /// </summary>
        internal void onCanEditAfterExecuteAsync()
        {
            // Any failure while registering recent files is only logged, so showing the view
            // continues.
            try
            {
                this.RecentlyOpenedFileManager.Initialize();

                // 最近使用したファイルへの追加を行います。

                CDtDMSFileData dmsFileData = this.DMSAccessData?.DMSFileData;
                // Editable documents use their DMS data and SaveFilePath; read-only ones replace
                // both with the stored information and DocumentFilePath.
                string filePath = this.SaveFilePath;

                // 参照専用である場合
                if (this.m_ReadOnlyDocumentInformation != null)
                {
                    dmsFileData = this.m_ReadOnlyDocumentInformation.DMSFileData;
                    filePath = this.DocumentFilePath;
                }

                this.addRecentlyOpenedFile(dmsFileData, filePath);
            }
            catch (System.Exception e)
            {
                CDtDefines.Logger.LogError("最近使用したファイルが正しく表示されていない可能性があります");
                CDtDefines.LogErrorException(e);
            }
        }

        /// <summary>
        /// ドキュメント読み込みの全処理完了直後の処理
        /// </summary>        
        internal virtual void onLaunchDisplayFinishedAfterExecuteAsync()
        {
            // プリンタリソースを解放
            this.ReleasePrinterResource();

            // Set after the printer resources are released, so code reading the flag sees them
            // already freed.
            this.IsLaunchDisplayFinished = true;
        }
        
        /// <summary>
        /// 引数の情報をもとに最近使用したファイルに追加を行います。
        /// </summary>
        /// <param name="dmsFileData">DMSファイルデータ</param>
        /// <param name="filePath">ファイルパス</param>
        private void addRecentlyOpenedFile(CDtDMSFileData dmsFileData, string filePath)
        {
            // Library data wins over T4 data, and either wins over a plain path; for those two
            // only the file name is kept, so a path such as C:\docs\a.iwb is passed as a.iwb.
            CDtLibraryFileData libraryFileData = dmsFileData?.LibraryFileData;
            CDtT4FileData t4FileData = dmsFileData?.T4FileData;

            CDtRecentlyOpenedFileInfo recentlyOpenedFileInfo = null;
            if (libraryFileData != null)
            {
                string fileName = Path.GetFileName(filePath);
                recentlyOpenedFileInfo = CDtRecentlyOpenedFileManager.CreateFileInfo(libraryFileData, fileName);
            }
            else if (t4FileData != null)
            {
                string fileName = Path.GetFileName(filePath);
                recentlyOpenedFileInfo = CDtRecentlyOpenedFileManager.CreateFileInfo(t4FileData, fileName);
            }
            else if (!string.IsNullOrEmpty(filePath))
            {
                recentlyOpenedFileInfo = CDtRecentlyOpenedFileManager.CreateFileInfo(filePath);
            }

            // Nothing is added when there is no DMS data and the path is null or empty.
            if (recentlyOpenedFileInfo != null)
            {
                this.RecentlyOpenedFileManager.AddFileInfo(recentlyOpenedFileInfo);
            }
        }

        /// <summary>
        /// ビューモデル生成後、『保存』実行完了直後の処理
        /// </summary>
        internal void baseOnSaved(CDtSaveResult saveResult)
        {
            // 保存が完了したので、参照専用ドキュメント情報は破棄する
            this.m_ReadOnlyDocumentInformation = null;
            // DMSアクセス情報を更新する
            this.DMSAccessData = saveResult.DMSAccessData;

            // 名前を付けて保存であった場合
            if (saveResult.SaveFileResult.HasFlag(DtSaveFileResult.SaveAs))
            {
                // Only results flagged SaveAs are registered, using the new DMS data and the saved
                // path.
                this.addRecentlyOpenedFile(this.DMSAccessData?.DMSFileData, saveResult.FilePath);
            }
        }

        #endregion


        /// <summary>
        /// 参照専用モードで動作させるための情報を取得する
        /// </summary>
        /// <returns>DMSファイルデータ</returns>
        internal CDtDMSFileData GetReadOnlyDMSFileData()
        {
            // Returns null for documents opened for editing and after baseOnSaved has cleared the
            // read-only information.
            return this.m_ReadOnlyDocumentInformation?.DMSFileData;
        }

        /// <summary>
        /// 「Windows フォルダーへ保存」ファイル保存ダイアログで
        /// 指定したファイルパスを取得する。
        /// 指定しなければ空文字を取得する。
        /// </summary>
        /// <returns>Windows フォルダーへ保存したファイルへのパス(Windows フォルダーへ保存する設定の場合のみファイル出力する場合は取得する)</returns>
        internal string GetWindowsFolderSaveFilePath()
        {
            string saveFilePath = "";

            // elroVo または iGCクライアント管理からの起動
            // iW Document Standardからの起動ではクライアント管理と接続しない為、Windows フォルダーへ保存の対象外
            if ((this.DMSAccessData == null) || (this.DMSAccessData.DMSFileData == null))
            {
                saveFilePath = this.SaveFilePath;
            }

            return saveFilePath;
        }

    }
}
