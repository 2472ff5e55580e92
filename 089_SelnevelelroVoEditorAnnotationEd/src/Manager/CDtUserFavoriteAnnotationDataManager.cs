/*
 * Keeps the in-memory list of favorite annotation groups for the quick-input favorite area in step
 * with the favorite data that CDtFavoriteAnnotationControl keeps on disk. Initialize starts a
 * background load that splits index entries into usable and damaged ones, then queues the usable
 * ones to the UI dispatcher, where one ObservableCollection is cleared and refilled in place. Each
 * editing operation takes a named session-wide mutex without waiting and re-reads the on-disk
 * index to check that it still matches the in-memory item; it then changes files and collection
 * and releases the mutex. On a mismatch it shows MG_ANO_0151 and reloads everything from disk.
 * Rename and insert-style changes copy the item's folder to a new GUID folder first, copy it back
 * if the index update throws, and raise ObjectDataModified for other listeners.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Selnevel.elroVo.Common.SystemSettings.Common;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.InputTextDialog;
    using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
    using Selnevel.elroVo.Editor.Annotation.FileControl;
    using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
    using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;
    using Selnevel.elroVo.Editor.Annotation.SettingsImportExport;
    using Selnevel.elroVo.Editor.Integrate.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Library.UI;
    using Selnevel.iW.Common.Library.Log;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;
    using CDtShowMessageBox = Selnevel.elroVo.Editor.Annotation.Editor.CDtShowMessageBox;

    /// <summary>
    /// クイック入力 お気に入りエリア データマネージャ クラス
    /// </summary>
    public class CDtUserFavoriteAnnotationDataManager : ViewModelBase, IDisposable
    {
        /// <summary>
        /// お気に入りボタンのデフォルトサイズ
        /// </summary>
        private static Size DEFAULT_FAVORITE_BUTTON_SIZE = new Size(50, 50);

        /// <summary>
        /// お気に入り名文字列最大長
        /// </summary>
        private static int MAX_FAVORITE_NAME_LENGTH = 50;

        /// <summary>
        /// 破棄済みフラグ
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// UIアクセスクラス
        /// </summary>
        private IDtCommonUIAccess m_uiAccess;

        /// <summary>
        /// 仕様基盤クラス
        /// </summary>
        private CDtCommonStatusFacade m_commonFacade;

        /// <summary>
        /// 他エディタでないことの証明に利用するミューテックス
        /// </summary>
        private Mutex m_mutex;

        /// <summary>
        /// お気に入り描画オブジェクトを格納するコレクション
        /// </summary>
        private ObservableCollection<CDtFavoriteAnnotationData> _favoriteDataCollection;

        /// <summary>
        /// お気に入りデータ読み込み中かどうか
        /// </summary>
        private bool _isLoadingData;

        /// <summary>
        /// プロセスマネージャクラス
        /// </summary>
        private CDtProcManager m_procManager;

        /// <summary>
        /// お気に入りエリアボタンのサイズ
        /// </summary>
        private Size _favoriteButtonSize = DEFAULT_FAVORITE_BUTTON_SIZE;

        /// <summary>
        /// Event which occurs if object data is modified.
        /// </summary>
        internal event EventHandler<CDtObjectDataModifiedEventArgs> ObjectDataModified;

        /// <summary>
        /// 現在データ読み込み中かどうか
        /// </summary>
        public bool IsLoadingData
        {
            get
            {
                return _isLoadingData;
            }

            private set
            {
                // Raises the notification only when the flag actually changes;
                // reflectFavoriteAnnotationData sets it true at the start of the background load
                // and false in its finally block.
                if (_isLoadingData != value)
                {
                    _isLoadingData = value;
                    NotifyPropertyChanged("IsLoadingData");
                }
            }
        }

        /// <summary>
        /// お気に入りのデータ
        /// </summary>
        [System.CLSCompliant(false)]
        public IList<CDtFavoriteAnnotationData> FavoriteDataCollection
        {
            get
            {
                // Stays null until the first updateFavoriteDataCollection call creates it, and
                // RegisterFavoriteAnnotation, MoveFavoriteData and ConfirmAndUpdateFavoriteData
                // dereference it, so they rely on that first load having run.
                return _favoriteDataCollection;
            }

            private set
            {
                if (_favoriteDataCollection != value)
                {
                    // The cast keeps only ObservableCollection instances, so any other IList would
                    // be stored as null; the only caller passes a new ObservableCollection once,
                    // and later refreshes reuse that instance.
                    _favoriteDataCollection = value as ObservableCollection<CDtFavoriteAnnotationData>;
                    NotifyPropertyChanged("FavoriteDataCollection");
                }
            }
        }

        /// <summary>
        /// お気に入りエリアボタンのアイコンサイズを取得し、プロパティに格納
        /// </summary>
        public Size FavoriteButtonSize
        {
            get
            {
                return _favoriteButtonSize;
            }

            private set
            {
                // Size.Equals compares width and height; the value starts at the 50x50 default and
                // changes only when the favorite file header supplies a non-empty size during the
                // load.
                if (!Size.Equals(_favoriteButtonSize, value))
                {
                    _favoriteButtonSize = value;
                    NotifyPropertyChanged("FavoriteButtonSize");
                }
            }
        }

        #region インスタンスメソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtUserFavoriteAnnotationDataManager()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_commonFacade">仕様基盤クラス</param>
        /// <param name="i_uiAccess">UIクラスインスタンス</param>
        /// <param name="i_procManager">プロセスマネージャインスタンス</param>
        internal CDtUserFavoriteAnnotationDataManager(CDtCommonStatusFacade i_commonFacade, IDtCommonUIAccess i_uiAccess, CDtProcManager i_procManager)
            : base()
        {
            m_commonFacade = i_commonFacade;
            m_uiAccess = i_uiAccess;
            // The mutex is created unowned under a name in the Local\ namespace, so every process
            // in the same Windows session that opens this name shares one lock; beginEdit and
            // CanEdit probe it without waiting.
            m_mutex = new Mutex(false, "Local\\elroVo.EditingFavorite");
            // The process manager is told CompleteManageProc("ReflectFavoriteAnnotation") after
            // every collection refill.
            m_procManager = i_procManager;
        }

        #region IDisoposableメンバ

        /// <summary>
        /// 破棄処理
        /// </summary>
        public void Dispose()
        {
            // Disposes the mutex and drops the facade reference; a second call does nothing
            // because Dispose(bool) checks m_disposed first.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// 文字列表現を取得
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            string retStr = string.Empty;
            // The label and value parts are joined with no separators, giving text such as
            // "Base:...IsLoadingData:False" directly followed by "FavoriteButtonSize:" and the
            // size.
            retStr = string.Format(CultureInfo.CurrentCulture, "Base:{0}{1}:{2}{3}:{4}", base.ToString(), "IsLoadingData", this.IsLoadingData, "FavoriteButtonSize", this.FavoriteButtonSize);
            StringBuilder favoriteDataCollectionAppend = new StringBuilder("FavoriteDataCollection:{");

            // The collection part, e.g. "FavoriteDataCollection:{a,b,}" with a comma after each
            // item, is appended only once the collection has been created by a load.
            if (this.FavoriteDataCollection != null)
            {
                foreach (CDtFavoriteAnnotationData data in this.FavoriteDataCollection)
                {
                    favoriteDataCollectionAppend.Append(data);
                    favoriteDataCollectionAppend.Append(",");
                }

                favoriteDataCollectionAppend.Append("}");
                retStr = retStr + favoriteDataCollectionAppend;
            }

            return retStr;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        internal void Initialize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(Initialize)));
                // Loading starts only when the facade allows editing and no collection exists yet;
                // the work runs on a thread-pool task, so Initialize returns at once and the
                // collection appears later when the dispatcher runs the queued refill.
                if (this.m_commonFacade.CanEdit)
                {
                    if (null == this.FavoriteDataCollection)
                    {
                        Task.Factory.StartNew(this.reflectFavoriteAnnotationData);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(Initialize)));
            }
        }

        /// <summary>
        /// 対象のお気に入りIDの存在チェックおよびデータ取得
        /// </summary>
        /// <param name="i_favoriteAnnotationId">お気に入りアノテーションID</param>
        /// <returns>お気に入りIDの存在チェック結果</returns>
        internal bool ConfirmAndUpdateFavoriteData(string i_favoriteAnnotationId)
        {
            bool ret = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(ConfirmAndUpdateFavoriteData)), "Argument1 = {0}", i_favoriteAnnotationId);

                // A one-element ID list asks the index for just this entry.
                List<string> favoriteList = new List<string> { i_favoriteAnnotationId };
                IDtFavoriteAnnotationControl favoriteFileControler = new CDtFavoriteAnnotationControl();
                favoriteFileControler.Initialize();
                IList<CDtFavoriteAnnotationData> resultList = favoriteFileControler.GetFavoriteAnnotationIndex(favoriteList);

                // An empty result means the entry is gone from the on-disk index: the user sees
                // MG_ANO_0151, the collection is reread from disk, and true is returned; when the
                // entry exists the method returns false.
                if (resultList.Count == 0)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0151", string.Empty);
                    updateFavoriteDataCollection();
                    ret = true;
                    return ret;
                }

                // The controller is handed the in-memory collection before the lookup below;
                // First() throws unless the ID is also present in that collection, so index and
                // collection must both contain it.
                favoriteFileControler.SetFavoriteAnnotationData(this.FavoriteDataCollection);
                // Full data for this ID is read only when the in-memory item has no child entries
                // yet; an item that already has children skips the read.
                if (0 == this.FavoriteDataCollection.Where(data => data.FavoriteAnnotationID.Equals(i_favoriteAnnotationId)).First().FavoriteAnnotationChildList.Count)
                {
                    favoriteFileControler.GetFavoriteAnnotationData(favoriteList);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(ConfirmAndUpdateFavoriteData)), "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// お気に入りアノテーション登録
        /// </summary>
        /// <param name="i_sortedViewModelList">ソート済みViewモデルリスト</param>
        internal void RegisterFavoriteAnnotation(IList<CDtAbstractAnnotationViewModel> i_sortedViewModelList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(RegisterFavoriteAnnotation)), "Argument1 = {0}", i_sortedViewModelList);
                // When the mutex is held elsewhere nothing is registered and no message is shown.
                if (this.beginEdit())
                {
                    try
                    {
                        // アノテーション情報作成
                        CDtFavoriteAnnotationData favoriteAnnotationData = new CDtFavoriteAnnotationData
                        {
                            FavoriteAnnotationID = Guid.NewGuid().ToString()
                        };

                        // Children are created in the order of the sorted list and each is tied to
                        // the new GUID, so that order is what gets stored.
                        foreach (CDtAbstractAnnotationViewModel viewModel in i_sortedViewModelList)
                        {
                            // アノテーションオブジェクトデータ情報作成し、Listにまとめて、アノテーション情報に格納する
                            CDtFavoriteAnnotationChildData childAnnotationData = CDtFavoriteAnnotationDataCreator.CreateFavoriteAnnotationChildData(viewModel, favoriteAnnotationData.FavoriteAnnotationID);
                            favoriteAnnotationData.FavoriteAnnotationChildList.Add(childAnnotationData);
                        }

                        // アノテーションの外接矩形からツールチップサイズを決定
                        List<Rect> tempForSizeCalculateRectList = new List<Rect>();
                        // Each view model's X, Y, Width and Height becomes one rectangle; the
                        // union of all of them decides between the two tooltip sizes in
                        // calculateTooltipSize.
                        foreach (CDtAbstractAnnotationViewModel viewModel in i_sortedViewModelList)
                        {
                            Rect annotationRect = new Rect(viewModel.X, viewModel.Y, viewModel.Width, viewModel.Height);
                            tempForSizeCalculateRectList.Add(annotationRect);
                        }

                        favoriteAnnotationData.FavoriteTooltipSize = calculateTooltipSize(tempForSizeCalculateRectList);

                        // アノテーション情報よりイメージを作成して、ファイルパスを、アノテーション情報に格納する
                        string fileName = CDtFavoriteAnnotationDataCreator.CreateFavoriteButtonImage(
                            favoriteAnnotationData.FavoriteAnnotationID,
                            i_sortedViewModelList,
                            favoriteAnnotationData.FavoriteTooltipSize);
                        // The button image is drawn from the same view models at the tooltip size
                        // just chosen, and its file path is stored on the entry before the entry
                        // is written.
                        favoriteAnnotationData.FavoriteAnnotationImagePath = fileName;

                        // お気に入りエリアフォルダに保存処理。
                        IDtFavoriteAnnotationControl favoriteFileControler = new CDtFavoriteAnnotationControl();
                        // The damaged-file check runs before Initialize on this fresh controller;
                        // the new entry is then written as a one-item list, and it is added to the
                        // collection only after that write returns.
                        favoriteFileControler.CheckDamagedFile();

                        favoriteFileControler.Initialize();
                        favoriteFileControler.RegisterFavoriteAnnotation(new List<CDtFavoriteAnnotationData> { favoriteAnnotationData });

                        // お気に入りエリアのコレクションに登録
                        this.FavoriteDataCollection.Add(favoriteAnnotationData);
                    }
                    finally
                    {
                        // Releasing in finally keeps the mutex from staying held when image
                        // creation or saving throws.
                        this.endEdit();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(RegisterFavoriteAnnotation)));
            }
        }

        /// <summary>
        /// お気に入りアノテーション削除
        /// </summary>
        /// <param name="i_favoriteAnnotationData">お気に入りアノテーション情報</param>
        internal void UnregisterFavoriteAnnotation(CDtFavoriteAnnotationData i_favoriteAnnotationData)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(UnregisterFavoriteAnnotation)), "Argument1 = {0}", i_favoriteAnnotationData);
                if (this.beginEdit())
                {
                    try
                    {
                        // The index is queried for this one ID so a removal is attempted only for
                        // an entry that still exists on disk.
                        List<string> favoriteList = new List<string> { i_favoriteAnnotationData.FavoriteAnnotationID };
                        IDtFavoriteAnnotationControl favoriteFileControler = new CDtFavoriteAnnotationControl();
                        favoriteFileControler.Initialize();
                        IList<CDtFavoriteAnnotationData> resultList = favoriteFileControler.GetFavoriteAnnotationIndex(favoriteList);

                        // SetCanUpdateView(true) is set before the confirmation dialog opens; a
                        // missing entry instead takes the MG_ANO_0151 branch and a full reload.
                        if (resultList.Count > 0)
                        {
                            // 現状mainviewだけでしかお気に入り登録されていない
                            m_commonFacade.SetCanUpdateView(true);

                            // 確認ダイアログを出す
                            var result = CDtShowMessageBox.ShowMessageBox("MG_ANO_0118", string.Empty);

                            // Any answer other than Yes leaves collection and files untouched; on
                            // Yes the item leaves the collection first, then its data folder, then
                            // its index entry, and only then are listeners told.
                            if (DtMessageResult.Yes == result)
                            {
                                string favoriteID = i_favoriteAnnotationData.FavoriteAnnotationID;
                                this.FavoriteDataCollection.Remove(i_favoriteAnnotationData);
                                string favoriteDataPath = CDtFolderControl.GetFavoriteAnnotationDataPath(favoriteID);
                                DirectoryInfo info = new DirectoryInfo(favoriteDataPath);

                                if (info.Exists)
                                {
                                    // Delete(true) removes the folder together with all files and
                                    // subfolders in it.
                                    info.Delete(true);
                                }

                                favoriteFileControler.UnregisterFavoriteAnnotation(favoriteList);

                                // 他視点オブジェクトデータに削除イベント通知
                                if (this.ObjectDataModified != null)
                                {
                                    // Removal passes the removed ID and an empty string as the
                                    // third argument, whereas an insert-style change passes the
                                    // new ID there.
                                    CDtObjectDataModifiedEventArgs eventArgs = new CDtObjectDataModifiedEventArgs(DtAddButtonType.FavoriteAnnotation, i_favoriteAnnotationData.FavoriteAnnotationID, string.Empty);
                                    this.ObjectDataModified.Invoke(this, eventArgs);
                                }
                            }
                        }
                        else
                        {
                            CDtShowMessageBox.ShowMessageBox("MG_ANO_0151", string.Empty);
                            updateFavoriteDataCollection();
                        }
                    }
                    finally
                    {
                        this.endEdit();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(UnregisterFavoriteAnnotation)));
            }
        }

        /// <summary>
        /// お気に入りエリア入れ替え
        /// </summary>
        /// <param name="i_fromIndex">入れ替え開始Index</param>
        /// <param name="i_toIndex">入れ替え先Index</param>
        internal void MoveFavoriteData(int i_fromIndex, int i_toIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(MoveFavoriteData)), "Argument1 = {0} : Argument2 = {1}", i_fromIndex, i_toIndex);

                // fromIndex must name an existing item (0 to Count-1) while toIndex may equal
                // Count, meaning after the last item; with 4 items, from 0 to 4 is accepted and
                // from 4 is rejected.
                if (i_fromIndex < 0 || this.FavoriteDataCollection.Count <= i_fromIndex)
                {
                    ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_fromIndex");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Both range checks run before the mutex is taken; their exceptions go through the
                // catch below, which also reloads the collection before rethrowing.
                if (i_toIndex < 0 || this.FavoriteDataCollection.Count < i_toIndex)
                {
                    ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException("i_toIndex");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                if (this.beginEdit())
                {
                    try
                    {
                        IDtFavoriteAnnotationControl favoriteFileControler = new CDtFavoriteAnnotationControl();
                        favoriteFileControler.Initialize();
                        // An empty ID list reads the whole index here, which is then compared
                        // position by position with the collection.
                        IList<CDtFavoriteAnnotationData> resultList = favoriteFileControler.GetFavoriteAnnotationIndex(new List<string>());
                        // The move happens only if the stored order, IDs and names still match;
                        // collection and file index are moved with the same pair of indexes, and
                        // equal indexes skip both.
                        if (this.isEqualsFavoriteIndexData(resultList))
                        {
                            if (i_fromIndex != i_toIndex)
                            {
                                this.moveFavoriteDataCollectionItem(i_fromIndex, i_toIndex);
                                favoriteFileControler.MoveFavoriteIndexData(i_fromIndex, i_toIndex);
                            }
                        }
                        else
                        {
                            CDtShowMessageBox.ShowMessageBox("MG_ANO_0151", string.Empty);
                            updateFavoriteDataCollection();
                        }
                    }
                    finally
                    {
                        this.endEdit();
                    }
                }
            }
            catch (Exception exception)
            {
                // お気に入り内容を別のEditorで更新した状況でも、同じオブジェクトドロップで入れ替えが発生しうるので
                updateFavoriteDataCollection();
                // The reload in this catch runs for any failure, including the range checks, so
                // the collection is back in disk order when the exception reaches the caller.
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(MoveFavoriteData)));
            }
        }

        /// <summary>
        /// お気に入り名称設定
        /// </summary>
        /// <param name="io_favoriteAnnotationData">お気に入りアノテーション情報</param>
        internal void SetFavoriteName(CDtFavoriteAnnotationData io_favoriteAnnotationData)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(SetFavoriteName)), "Argument1 = {0}", io_favoriteAnnotationData);
                if (this.beginEdit())
                {
                    try
                    {
                        // The input dialog starts with the item's current name as its text.
                        CDtInputTextDialogViewModel viewModel = new CDtInputTextDialogViewModel(io_favoriteAnnotationData.FavoriteName);
                        IDtFavoriteAnnotationControl favoriteFileControler = new CDtFavoriteAnnotationControl();
                        favoriteFileControler.Initialize();
                        IList<CDtFavoriteAnnotationData> resultList = favoriteFileControler.GetFavoriteAnnotationIndex(new List<string> { io_favoriteAnnotationData.FavoriteAnnotationID });
                        // The rename goes ahead only if the index still has this ID under the same
                        // name by ordinal comparison; a different stored name is handled like a
                        // missing entry, with MG_ANO_0151 and a reload.
                        if (resultList.Count > 0 && string.CompareOrdinal(resultList[0].FavoriteName, io_favoriteAnnotationData.FavoriteName) == 0)
                        {
                            // Title, prompt and button captions come from application resources,
                            // and MaxInputLength limits the new name to 50 characters.
                            string title = Application.Current.FindResource("GL_ANO_0118_0001") as string;
                            string contents = Application.Current.FindResource("GL_ANO_0118_0002") as string;
                            string okButton = Application.Current.FindResource("GL_ANO_0118_0003") as string;
                            string cancelButton = Application.Current.FindResource("GL_ANO_0118_0004") as string;
                            viewModel.SetGlossery(title, contents, okButton, cancelButton);
                            viewModel.MaxInputLength = MAX_FAVORITE_NAME_LENGTH;
                            CDtInputTextDialog dlg = new CDtInputTextDialog(viewModel);
                            // The dialog is owned by the current thread's window and opens
                            // centered on it.
                            dlg.Owner = CDtUIUtility.GetCurrentThreadWindow();
                            dlg.Icon = CDtUIUtility.GetIcon();
                            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                            // 現状mainviewだけでしかお気に入り登録されていない
                            m_commonFacade.SetCanUpdateView(true);

                            // ShowDialog returns a nullable bool; only an explicit true with text
                            // that differs from the current name counts as a rename, so Cancel or
                            // an unchanged name ends here.
                            var result = dlg.ShowDialog();
                            CDtDefines.LOGGER.LogCommand(false, dlg.GetType().FullName, "Result[{0}]", result);

                            if (result == true && string.Equals(io_favoriteAnnotationData.FavoriteName, viewModel.Text) == false)
                            {
                                // The rename moves the item's data to a fresh GUID folder: files
                                // are copied there and the old folder is removed, then the
                                // controller gets the old ID, the new name and the new ID.
                                string newFavoriteID = Guid.NewGuid().ToString();
                                string originalPath = CDtFolderControl.GetFavoriteAnnotationDataPath(io_favoriteAnnotationData.FavoriteAnnotationID);
                                string newPath = CDtFolderControl.GetFavoriteAnnotationDataPath(newFavoriteID);
                                replaceFavoriteDataDirectory(originalPath, newPath, true);
                                try
                                {
                                    favoriteFileControler.SetFavoriteAnnotationName(io_favoriteAnnotationData.FavoriteAnnotationID, viewModel.Text, newFavoriteID);

                                    // 他視点オブジェクトデータに変更イベント通知
                                    if (this.ObjectDataModified != null)
                                    {
                                        // Listeners receive the old ID and an empty string.
                                        CDtObjectDataModifiedEventArgs eventArgs = new CDtObjectDataModifiedEventArgs(DtAddButtonType.FavoriteAnnotation, io_favoriteAnnotationData.FavoriteAnnotationID, string.Empty);
                                        this.ObjectDataModified.Invoke(this, eventArgs);
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // If the index update or a listener throws, the data is copied
                                    // back into the original ID folder and the exception is
                                    // rethrown without reloading the collection.
                                    replaceFavoriteDataDirectory(newPath, originalPath, true);
                                    CDtDefines.LOGGER.LogErrorException(exception);
                                    throw;
                                }

                                // On success the whole collection is reread from disk so it shows
                                // what the controller stored.
                                this.updateFavoriteDataCollection();
                            }
                        }
                        else
                        {
                            CDtShowMessageBox.ShowMessageBox("MG_ANO_0151", string.Empty);
                            updateFavoriteDataCollection();
                        }
                    }
                    finally
                    {
                        this.endEdit();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(SetFavoriteName)), "Result1 = {0}", io_favoriteAnnotationData);
            }
        }

        /// <summary>
        /// お気に入り情報エクスポート
        /// </summary>
        internal void ExportFavoriteAnnotationData()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(ExportFavoriteAnnotationData)));
                // Export needs the mutex; when it is held elsewhere only an information log entry
                // is written and no dialog appears.
                if (this.beginEdit())
                {
                    try
                    {
                        IDtFavoriteAnnotationControl favoriteFileControler = new CDtFavoriteAnnotationControl();
                        favoriteFileControler.Initialize();
                        // Full data for every entry is read, the collection is refilled from it,
                        // and the same list is handed to the export dialog.
                        IList<CDtFavoriteAnnotationData> resultList = favoriteFileControler.GetFavoriteAnnotationData(new List<string>());
                        this.updateFavoriteDataCollection(resultList);

                        // With at least one entry, application resources are added before any
                        // image is made and the export dialog gets createPreviewImage as the
                        // callback that draws each preview; an empty list shows MG_ANO_0150
                        // instead.
                        if (resultList.Count > 0)
                        {
                            // ImageSource生成のため
                            CDtEditingModeDelegates.AddApplicationResource();

                            // エクスポートダイアログ表示処理を開始
                            CDtComponentExport.ExportFavorite(resultList, CDtUIUtility.GetCurrentThreadWindow(), this.createPreviewImage);
                        }
                        else
                        {
                            CDtShowMessageBox.ShowMessageBox("MG_ANO_0150", string.Empty);
                        }
                    }
                    finally
                    {
                        this.endEdit();
                    }
                }
                else
                {
                    CDtDefines.LOGGER.LogInformation("他Editorで使用中のためエクスポートを実行できませんでした。");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(ExportFavoriteAnnotationData)));
            }
        }

        /// <summary>
        /// 編集が可能かどうかを判定
        /// </summary>
        /// <returns>boolean value.</returns>
        internal bool CanEdit()
        {
            // Probes the lock without keeping it: a successful non-blocking wait is released at
            // once, so the result only says whether the lock was free at that moment.
            bool isLocked = false;
            try
            {
                // WaitOne(0) returns immediately; Mutex ownership is per thread and recursive, so
                // a thread that already holds it through beginEdit also gets true here.
                isLocked = this.m_mutex.WaitOne(0);
            }
            catch (AbandonedMutexException)
            {
                // 取得できない状態になっているちゃんと終了できていないと発生する
                isLocked = true;
            } 
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                isLocked = false;
            }
            finally
            {
                // A thread that receives AbandonedMutexException has acquired the mutex, which is
                // why that case counts as locked and is released here as well; other exceptions
                // give false without a release.
                if (isLocked == true)
                {
                    this.m_mutex.ReleaseMutex();
                }
            }

            return isLocked;
        }

        /// <summary>
        /// お気に入りのインサートスタイル設定
        /// </summary>
        /// <param name="io_favoriteAnnotationData">お気に入りIndexデータ</param>
        /// <param name="i_isFreeInsert">自由挿入スタイルの設定値</param>
        internal void SetFavoriteInsertStyle(CDtFavoriteAnnotationData io_favoriteAnnotationData, bool i_isFreeInsert)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(SetFavoriteInsertStyle)), "Argument1 = {0}", io_favoriteAnnotationData);
                if (this.beginEdit())
                {
                    try
                    {
                        IDtFavoriteAnnotationControl favoriteFileControler = new CDtFavoriteAnnotationControl();
                        favoriteFileControler.Initialize();
                        IList<CDtFavoriteAnnotationData> resultList = favoriteFileControler.GetFavoriteAnnotationIndex(new List<string> { io_favoriteAnnotationData.FavoriteAnnotationID });
                        // The change proceeds only when the stored IsFreeInsert equals the
                        // in-memory value; the inner check then skips the work if the item already
                        // has the requested style.
                        if (resultList.Count > 0 && resultList[0].IsFreeInsert == io_favoriteAnnotationData.IsFreeInsert)
                        {
                            if (io_favoriteAnnotationData.IsFreeInsert != i_isFreeInsert)
                            {
                                string newFavoriteID = string.Empty;
                                string newPath = string.Empty;
                                // A new GUID is drawn again until no folder of that name exists
                                // under the Favorite folder of the local application data path.
                                do
                                {
                                    newFavoriteID = Guid.NewGuid().ToString();
                                    newPath = Path.Combine(CDtFolderControl.GetFolderPath(FolderControls.LocalApplicationDataNeutral), "Favorite", newFavoriteID);
                                }
                                while (Directory.Exists(newPath));

                                string newFavoritePath = CDtFolderControl.GetFavoriteAnnotationDataPath(newFavoriteID);
                                string originalPath = CDtFolderControl.GetFavoriteAnnotationDataPath(io_favoriteAnnotationData.FavoriteAnnotationID);
                                // The item's data is copied from the old ID folder to the new one
                                // before the controller updates the index with the old ID, the new
                                // style and the new ID.
                                replaceFavoriteDataDirectory(originalPath, newFavoritePath, true);
                                try
                                {
                                    favoriteFileControler.SetFavoriteInsertStyle(io_favoriteAnnotationData.FavoriteAnnotationID, i_isFreeInsert, newFavoriteID);

                                    // 他視点オブジェクトデータに変更イベント通知
                                    if (this.ObjectDataModified != null)
                                    {
                                        // Listeners receive both the old and the new ID so they
                                        // can follow the renamed entry.
                                        CDtObjectDataModifiedEventArgs eventArgs = new CDtObjectDataModifiedEventArgs(DtAddButtonType.FavoriteAnnotation, io_favoriteAnnotationData.FavoriteAnnotationID, newFavoriteID);
                                        this.ObjectDataModified.Invoke(this, eventArgs);
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // On failure the data is copied back into the original ID
                                    // folder and the exception is rethrown without a reload.
                                    replaceFavoriteDataDirectory(newFavoritePath, originalPath, true);
                                    CDtDefines.LOGGER.LogErrorException(exception);
                                    throw;
                                }

                                // On success the collection is reread from disk.
                                this.updateFavoriteDataCollection();
                            }
                        }
                        else
                        {
                            CDtShowMessageBox.ShowMessageBox("MG_ANO_0151", string.Empty);
                            updateFavoriteDataCollection();
                        }
                    }
                    finally
                    {
                        this.endEdit();
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(SetFavoriteInsertStyle)), "Result1 = {0}", io_favoriteAnnotationData);
            }
        }

        /// <summary>
        /// お気に入りのインサートスタイル切替
        /// </summary>
        /// <param name="io_favoriteAnnotationData">お気に入りIndexデータ</param>
        internal void SwitchFavoriteInsertStyle(CDtFavoriteAnnotationData io_favoriteAnnotationData)
        {
            // Passes the negation of the in-memory value, so a free-insert item is switched off
            // and any other item switched on.
            this.SetFavoriteInsertStyle(io_favoriteAnnotationData, !io_favoriteAnnotationData.IsFreeInsert);
        }

        /// <summary>
        /// すべてのお気に入りのインサートスタイル設定
        /// </summary>
        /// <param name="i_isFreeInsert">自由挿入スタイルの設定値</param>
        internal void SetAllFavoriteInsertStyle(bool i_isFreeInsert)
        {
            // One index query checks every ID first; if fewer entries come back than IDs were
            // sent, nothing changes and the collection is reloaded. This method takes no mutex
            // itself, since each per-item call takes and releases it.
            List<string> myFavoriteIDList = getFavoriteIDList(this.FavoriteDataCollection);

            IDtFavoriteAnnotationControl favoriteFileControler = new CDtFavoriteAnnotationControl();
            favoriteFileControler.Initialize();
            if (favoriteFileControler.GetFavoriteAnnotationIndex(myFavoriteIDList).Count == myFavoriteIDList.Count)
            {
                foreach (string id in myFavoriteIDList)
                {
                    // The item is looked up by ID in the current collection on every pass, because
                    // each successful change refills the collection with newly read objects.
                    CDtFavoriteAnnotationData data = getFavoriteDataFromID(this.FavoriteDataCollection, id);
                    this.SetFavoriteInsertStyle(data, i_isFreeInsert);
                }
            }
            else
            {
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0151", string.Empty);
                updateFavoriteDataCollection();
            }
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        /// <param name="i_disposeManaged">true:マネージオブジェクトを破棄、false:マネージオブジェクトを破棄しない</param>
        private void Dispose(bool i_disposeManaged)
        {
            // Repeat calls return at once, so the mutex is disposed only once.
            if (this.m_disposed)
            {
                return;
            }

            if (i_disposeManaged)
            {
                // マネージドオブジェクト正常終了処理
                if (null != this.m_commonFacade)
                {
                    this.m_commonFacade = null;
                }

                if (null != this.m_mutex)
                {
                    this.m_mutex.Dispose();
                    this.m_mutex = null;
                }
            }

            this.m_disposed = true;
        }

        /// <summary>
        /// お気に入りアノテーションデータをデータマネージャーにリフレクトする
        /// </summary>
        private void reflectFavoriteAnnotationData()
        {
            // Runs on the task started by Initialize, not on the UI thread.
            CDtDefines.LOGGER.LogPerformanceStart(nameof(reflectFavoriteAnnotationData));
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(reflectFavoriteAnnotationData)));
                this.IsLoadingData = true;

                IDtFavoriteAnnotationControl favoritFileControl = new CDtFavoriteAnnotationControl();
                favoritFileControl.Initialize();

                // ヘッダ情報のみ読み込み
                favoritFileControl.ReadFavoriteAnnotationBaseData();

                // An empty size from the header keeps the current value, which is the 50x50
                // default on first load.
                if (!favoritFileControl.FavoriteButtonSize.IsEmpty)
                {
                    this.FavoriteButtonSize = favoritFileControl.FavoriteButtonSize;
                }

                // インデックスファイルを読み込んでお気に入りアノテーションデータを取得
                IList<CDtFavoriteAnnotationData> resultList = favoritFileControl.GetFavoriteAnnotationIndex(new List<string>());

                // 利用可能なデータと欠損データを振り分け
                IList<CDtFavoriteAnnotationData> availableList = new List<CDtFavoriteAnnotationData>();
                IList<string> damagedFileList = new List<string>();

                foreach (CDtFavoriteAnnotationData data in resultList)
                {
                    List<string> tmpList = new List<string> { data.FavoriteAnnotationID };
                    // Each entry is checked on its own; usable entries are kept for display, and
                    // the others are gathered so the index can drop them in one call.
                    if (favoritFileControl.IsFavoriteIndexDataAvailable(tmpList, true))
                    {
                        availableList.Add(data);
                    }
                    else
                    {
                        damagedFileList.Add(data.FavoriteAnnotationID);
                    }
                }

                // 欠損予備データがある場合は登録解除
                if (0 < damagedFileList.Count)
                {
                    favoritFileControl.UnregisterFavoriteAnnotationIndex(damagedFileList);
                }

                // The refill is queued to the UI dispatcher at Loaded priority rather than done on
                // this worker thread; BeginInvoke returns at once, so IsLoadingData becomes false
                // before the refill has run.
                this.m_uiAccess.Dispatcher.BeginInvoke(new Action<IList<CDtFavoriteAnnotationData>>(this.updateFavoriteDataCollection), DispatcherPriority.Loaded, availableList);
            }
            catch (Exception exception)
            {
                // An exception is logged and not rethrown; no refill is queued then, so
                // CompleteManageProc is not reached on this path.
                CDtDefines.LOGGER.LogErrorException(exception);
            }
            finally
            {
                this.IsLoadingData = false;
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(reflectFavoriteAnnotationData)));
            }

            CDtDefines.LOGGER.LogPerformanceEnd(nameof(reflectFavoriteAnnotationData));
        }

        /// <summary>
        /// お気に入りアノテーションデータの移動処理／ObserverbleCollection処理を分けた
        /// </summary>
        /// <param name="i_fromIndex">入れ換え開始Index</param>
        /// <param name="i_toIndex">入れ換え先Index</param>
        private void moveFavoriteDataCollectionItem(int i_fromIndex, int i_toIndex)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(moveFavoriteDataCollectionItem)), "Argument1 = {0} : Argument2 = {1}", i_fromIndex, i_toIndex);
                // toIndex is an insertion point counted before removal, while
                // ObservableCollection.Move takes the final position, so a forward move subtracts
                // one: with [A,B,C,D], 0 to 4 gives Move(0,3) and [B,C,D,A], 3 to 0 gives
                // Move(3,0) and [D,A,B,C], 1 to 2 gives Move(1,1), no change.
                if (i_fromIndex < i_toIndex)
                {
                    this._favoriteDataCollection.Move(i_fromIndex, i_toIndex - 1);
                }
                else
                {
                    this._favoriteDataCollection.Move(i_fromIndex, i_toIndex);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(moveFavoriteDataCollectionItem)));
            }
        }

        /// <summary>
        /// Indexデータの内容が同一かどうかを判定
        /// </summary>
        /// <param name="i_destinationData">判定先Indexデータ</param>
        /// <returns>内容同一かどうか</returns>
        private bool isEqualsFavoriteIndexData(IList<CDtFavoriteAnnotationData> i_destinationData)
        {
            bool result = true;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(isEqualsFavoriteIndexData)), "Argument1 = {0}", i_destinationData);
                // Lists match only with equal counts and, at each position, ordinally equal IDs
                // and names; [A,B] against [B,A] fails at position 0, and the same IDs with one
                // renamed entry fail on the name.
                if (i_destinationData.Count == this.FavoriteDataCollection.Count)
                {
                    for (int i = 0; i < i_destinationData.Count; i++)
                    {
                        if (string.CompareOrdinal(i_destinationData[i].FavoriteAnnotationID, this.FavoriteDataCollection[i].FavoriteAnnotationID) != 0)
                        {
                            result = false;
                            break;
                        }

                        if (string.CompareOrdinal(i_destinationData[i].FavoriteName, this.FavoriteDataCollection[i].FavoriteName) != 0)
                        {
                            result = false;
                            break;
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(isEqualsFavoriteIndexData)), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// コレクションの更新
        /// </summary>
        private void updateFavoriteDataCollection()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(updateFavoriteDataCollection)));

                // Reads full data for all entries, not only the index, and refills the collection
                // from it.
                IDtFavoriteAnnotationControl favoriteFileControler = new CDtFavoriteAnnotationControl();
                favoriteFileControler.Initialize();
                IList<CDtFavoriteAnnotationData> resultList = favoriteFileControler.GetFavoriteAnnotationData(new List<string>());
                this.updateFavoriteDataCollection(resultList);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(updateFavoriteDataCollection)));
            }
        }

        /// <summary>
        /// ObservableCollectionの更新
        /// </summary>
        /// <param name="i_favoriteList">更新用データ</param>
        private void updateFavoriteDataCollection(IList<CDtFavoriteAnnotationData> i_favoriteList)
        {
            CDtDefines.LOGGER.LogPerformanceStart(nameof(updateFavoriteDataCollection));
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(updateFavoriteDataCollection)), "Argument1 = {0}", i_favoriteList);
                // The collection is created once through the property so PropertyChanged is
                // raised; later calls clear and refill the same instance, so holders of the
                // reference keep seeing current contents.
                if (null == this._favoriteDataCollection)
                {
                    this.FavoriteDataCollection = new ObservableCollection<CDtFavoriteAnnotationData>();
                }

                this.FavoriteDataCollection.Clear();
                foreach (CDtFavoriteAnnotationData data in i_favoriteList)
                {
                    this.FavoriteDataCollection.Add(data);
                }
            }
            finally
            {
                // Completion of "ReflectFavoriteAnnotation" is reported after every refill
                // attempt, including refreshes after edits and refills that throw.
                this.m_procManager.CompleteManageProc("ReflectFavoriteAnnotation");
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(updateFavoriteDataCollection)));
            }

            CDtDefines.LOGGER.LogPerformanceEnd(nameof(updateFavoriteDataCollection));
        }

        /// <summary>
        /// 編集開始
        /// </summary>
        /// <returns>他エディタでないことを証明できたかどうか</returns>
        private bool beginEdit()
        {
            bool result = false;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(beginEdit)));
                // Non-blocking; a true result leaves the mutex owned by this thread until endEdit,
                // and an abandoned mutex also counts as acquired. Each caller pairs this with
                // endEdit in finally on the same thread, because Mutex ownership is per thread.
                result = this.m_mutex.WaitOne(0);
            }
            catch (AbandonedMutexException)
            {
                // 取得できない状態になっているちゃんと終了できていないと発生する
                result = true;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and treated as not acquired, so the caller skips its
                // work.
                CDtDefines.LOGGER.LogErrorException(ex);
                result = false;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(beginEdit)), "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 編集終了
        /// </summary>
        private void endEdit()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(endEdit)));
                // ReleaseMutex throws ApplicationException when the calling thread does not own
                // the mutex; it is logged and swallowed so the callers' finally blocks do not
                // throw.
                this.m_mutex.ReleaseMutex();
            }
            catch (ApplicationException appEx)
            {
                CDtDefines.LOGGER.LogErrorException(appEx);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(endEdit)));
            }
        }

        /// <summary>
        /// プレビュー画像を作る
        /// </summary>
        /// <param name="i_id">お気に入りユニークID</param>
        /// <param name="i_size">プレビュー画像サイズ</param>
        /// <returns>プレビュー画像</returns>
        private ImageSource createPreviewImage(string i_id, Size i_size)
        {
            ImageSource imageSource = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(createPreviewImage)), "Argument1 = {0} : Argument2 = {1}", i_id, i_size);

                // The shadow calculation window is opened before drawing and closed in finally,
                // even when drawing fails.
                CDtPDFModelCommon.InitializeCalculateShadowWindow(null);

                // お気に入りデータ読み込み
                IDtFavoriteAnnotationControl favFileControl = new CDtFavoriteAnnotationControl();
                favFileControl.Initialize();
                // First() needs at least one entry for this ID; that entry is turned back into
                // view models and drawn at the requested size.
                IList<CDtAbstractAnnotationViewModel> viewModel = CDtFavoriteAnnotationDataCreator.ConvertFavoriteAnnotationToAnnotationViewModel(favFileControl.GetFavoriteAnnotationData(new List<string> { i_id }).First());

                // エクスポート用にイメージデータを作成
                imageSource = CDtFavoriteAnnotationDataCreator.CreateFavoriteImage(viewModel, i_size);
                // Freezing makes the image read-only and usable from threads other than the one
                // that created it.
                imageSource.Freeze();
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtPDFModelCommon.CloseCalculateShadowWindow();
                CDtDefines.LOGGER.LogLocalFunctionEnd(nameof(CDtUserFavoriteAnnotationDataManager) + "." + CIwLogger.GetMethodName(nameof(createPreviewImage)), "Return = {0}", imageSource);
            }

            return imageSource;
        }

        /// <summary>
        /// 対象フォルダの削除と対象フォルダからのファイルをコピー
        /// </summary>
        /// <param name="i_sourceDirectoryPath">コピー元フォルダパス</param>
        /// <param name="i_destinationDirectoryPath">コピー先フォルダパス</param>
        /// <param name="i_copySubDirectories">サブディレクトリをコピーするかどうか</param>
        private static void replaceFavoriteDataDirectory(string i_sourceDirectoryPath, string i_destinationDirectoryPath, bool i_copySubDirectories)
        {
            // The source folder must exist, otherwise InvalidOperationException is thrown before
            // anything is copied.
            DirectoryInfo info = new DirectoryInfo(i_sourceDirectoryPath);
            if (!info.Exists)
            {
                InvalidOperationException exception = new InvalidOperationException("i_sourceDirectoryPath");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // The destination is created if missing, and files of the same name already there are
            // overwritten.
            if (!Directory.Exists(i_destinationDirectoryPath))
            {
                Directory.CreateDirectory(i_destinationDirectoryPath);
            }

            foreach (FileInfo file in info.GetFiles())
            {
                string tempPath = Path.Combine(i_destinationDirectoryPath, file.Name);
                file.CopyTo(tempPath, true);
            }

            // Subfolders are copied by recursion, and each recursive call removes its own source
            // subfolder after copying.
            if (i_copySubDirectories)
            {
                foreach (DirectoryInfo subdir in info.GetDirectories())
                {
                    string tempPath = Path.Combine(i_destinationDirectoryPath, subdir.Name);
                    replaceFavoriteDataDirectory(subdir.FullName, tempPath, i_copySubDirectories);
                }
            }

            // The source folder is then deleted with its contents; a failed delete is ignored, so
            // the copy stays and the source may remain as well.
            if (info.Exists)
            {
                try
                {
                    info.Delete(true);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// ボタン表示のときにツールチップで表示するサイズの計算を行う
        /// </summary>
        /// <param name="i_annotationRectList">対象のアノテーション情報リスト</param>
        /// <returns>ツールチップで表示するサイズ</returns>
        private static Size calculateTooltipSize(List<Rect> i_annotationRectList)
        {
            // The first rectangle seeds the bounds and each later one is merged with Union; an
            // empty list leaves Rect.Empty, whose size reaches neither limit, so the smaller size
            // results.
            Rect calcRect = Rect.Empty;

            foreach (Rect targetRect in i_annotationRectList)
            {
                if (calcRect.IsEmpty)
                {
                    calcRect = targetRect;
                }
                else
                {
                    calcRect.Union(targetRect);
                }
            }

            // Rectangles (0,0,100,50) and (200,100,50,50) union to 250x150, under both limits,
            // giving 165x135; a union at least 330 wide or 270 high gives 330x270.
            if (330 <= calcRect.Size.Width || 270 <= calcRect.Size.Height)
            {
                return new Size(330, 270);
            }
            else
            {
                return new Size(165, 135);
            }
        }

        /// <summary>
        /// お気に入りIDリスト取得
        /// </summary>
        /// <param name="i_favoriteAnnotationList">お気に入りアノテーションリスト</param>
        /// <returns>IDリスト</returns>
        private static List<string> getFavoriteIDList(IList<CDtFavoriteAnnotationData> i_favoriteAnnotationList)
        {
            // IDs come out in collection order, one per item.
            List<string> retList = new List<string>();

            foreach (CDtFavoriteAnnotationData data in i_favoriteAnnotationList)
            {
                retList.Add(data.FavoriteAnnotationID);
            }

            return retList;
        }

        /// <summary>
        /// ID情報よりお気に入り情報を取得
        /// </summary>
        /// <param name="i_favoriteAnnotationList">リスト</param>
        /// <param name="i_favoriteID">検索するID</param>
        /// <returns>お気に入り情報</returns>
        private static CDtFavoriteAnnotationData getFavoriteDataFromID(IList<CDtFavoriteAnnotationData> i_favoriteAnnotationList, string i_favoriteID)
        {
            // Returns the first item whose ID matches ordinally, or null when none does.
            CDtFavoriteAnnotationData retData = null;

            foreach (CDtFavoriteAnnotationData data in i_favoriteAnnotationList)
            {
                if (string.CompareOrdinal(i_favoriteID, data.FavoriteAnnotationID) == 0)
                {
                    retData = data;
                    break;
                }
            }

            return retData;
        }

        #endregion
    }
}
