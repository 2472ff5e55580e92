/*
 * Keeps the stamp list and the electronic-seal list that the annotation editor shows, rebuilding
 * each from data under the common facade's TemporaryPath. ReflectStampList and
 * ReflectSignatureList each create a fresh control, run its repetition check, initialize it, and
 * normalize the items through getCorrectStampDataList or getCorrectESealDataList. They then queue
 * updateStampDataCollection or updateSignatureDataCollection on the UI dispatcher, which refills
 * the bound collection and raises ObjectDataModified once per passed change. IsLoadingData is a
 * counter shared by both reloads and the favorite manager: it goes up when work starts and down
 * when the queued UI update completes. Single saved items are swapped in by BaseID through the
 * Replace methods. Stamps saved before the stamp list exists are buffered and applied on the next
 * stamp update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// ユーザデータマネージャーの機能を提供します。
    /// </summary>
    public class CDtUserDataManager : INotifyPropertyChanged, IDisposable
    {
        /// <summary>ログ出力するためのクラス名。</summary>
        private const string TYPE_CLASS_NAME = "CDtUserDataManager";

        /// <summary>
        /// データ更新の完了を通知するデリゲート。
        /// </summary>
        /// <typeparam name="TData">データの型</typeparam>
        /// <typeparam name="TControl">各印影管理のコントロールクラスの型</typeparam>
        /// <param name="i_dataList">データ一覧</param>
        /// <param name="i_control">管理情報</param>
        /// <param name="i_modifiedList">データ変更情報一覧</param>
        private delegate void UpdateDataCollection<TData, TControl>(IList<TData> i_dataList, TControl i_control, IList<CDtObjectDataModifiedEventArgs> i_modifiedList);

        /// <summary>
        /// Annotation再反映の利用者データ変更通知イベント。
        /// </summary>
        internal event EventHandler<CDtObjectDataModifiedEventArgs> ObjectDataModified;

        /// <summary>
        /// 本ライブラリプロパティ変更時通知イベント。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set once Dispose(bool) has run, so repeated Dispose calls return at once and do not
        /// unhook handlers twice.
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// Supplies TemporaryPath for both reloads and CanEdit for Initialize; Dispose sets it to
        /// null after removing the CanEditChanged handler.
        /// </summary>
        private CDtCommonStatusFacade m_commonFacade;
        /// <summary>
        /// Gives access to the UI Dispatcher that the collection updates are marshalled to, and to
        /// the wait cursor shown during reloads.
        /// </summary>
        private IDtCommonUIAccess m_uiAccess;
        /// <summary>
        /// Used only by RegisterManageProc; the same instance is also handed to the favorite
        /// manager in the constructor.
        /// </summary>
        private CDtProcManager m_procManager;
        /// <summary>
        /// Counts loads that are still in progress rather than holding a flag, so overlapping
        /// reloads and favorite-manager loads do not end each other's loading state.
        /// </summary>
        private int m_loadingTaskCount;

        /// <summary>スタンプ印影管理</summary>
        private ObservableCollection<CDtStampDataViewModel> _stampDataCollection;
        /// <summary>電子印影管理</summary>
        private ObservableCollection<CDtESealData> _signatureDataCollection;

        /// <summary>
        /// 本データが読み込み中か否かを示す値を取得せます。
        /// </summary>
        public bool IsLoadingData
        {
            // A load is in progress while at least one started load has not yet reported that it
            // finished.
            get { return 0 < m_loadingTaskCount; }
            // Assigning true increments the counter and assigning false decrements it, so every
            // true must be matched by exactly one false. For example, with two overlapping reloads
            // the counter goes 0→1→2→1→0.
            private set
            {
                bool oldValue = 0 < m_loadingTaskCount;
                if (value)
                {
                    ++m_loadingTaskCount;
                }
                else
                {
                    --m_loadingTaskCount;
                }

                // PropertyChanged fires only when the counter crosses zero. In the 0→1→2→1→0
                // example it fires on the first step and on the last step only.
                if (oldValue != (0 < m_loadingTaskCount))
                {
                    OnPropertyChanged("IsLoadingData");
                }
            }
        }

        /// <summary>
        /// スタンプ印影管理を取得します。
        /// </summary>
        public IList<CDtStampDataViewModel> StampDataCollection
        {
            get
            {
                // The getter hands out the live ObservableCollection, so callers that Insert or
                // RemoveAt through this IList raise collection-change notifications for any bound
                // view.
                return _stampDataCollection;
            }

            private set
            {
                // Only updateStampDataCollection assigns this, and it always passes a new
                // ObservableCollection, so the field keeps the observable type that bindings need.
                if (_stampDataCollection != value)
                {
                    _stampDataCollection = value as ObservableCollection<CDtStampDataViewModel>;
                    OnPropertyChanged("StampDataCollection");
                }
            }
        }

        /// <summary>
        /// 電子印影管理を取得します。
        /// </summary>
        public IList<CDtESealData> SignatureDataCollection
        {
            get
            {
                // The getter returns the live collection; it stays null until the first
                // updateSignatureDataCollection has run on the dispatcher.
                return _signatureDataCollection;
            }

            private set
            {
                if (_signatureDataCollection != value)
                {
                    // Only updateSignatureDataCollection assigns this, and it passes a new
                    // ObservableCollection; later reloads clear and refill that same instance.
                    _signatureDataCollection = value as ObservableCollection<CDtESealData>;
                    OnPropertyChanged("SignatureDataCollection");
                }
            }
        }

        /// <summary>個人素材のアノテーション管理を取得します。</summary>
        public CDtUserFavoriteAnnotationDataManager FavoriteDataManager { get; private set; }

        /// <summary>
        /// スタンプを排他するためのオブジェクト
        /// </summary>
        private object m_lockReflectStamp = new object();

        /// <summary>
        /// 電子印影を排他するためのオブジェクト
        /// </summary>
        private object m_lockReflectESeal = new object();
        /// <summary>
        /// Holds stamp data passed to ReplaceImpressionStampData while StampDataCollection is null
        /// or empty. updateStampDataCollection consumes the buffer and then clears it.
        /// </summary>
        private List<CDtStampData> m_impressionStampData = new List<CDtStampData>();
        /// <summary>
        /// CDtUserDataManager クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="i_commonFacade">共通ステータスファサード</param>
        /// <param name="i_uiAccess">共通UIアクセス</param>
        /// <param name="i_procManager">プロキシ管理クラス</param>
        internal CDtUserDataManager(CDtCommonStatusFacade i_commonFacade, IDtCommonUIAccess i_uiAccess, CDtProcManager i_procManager)
        {
            // Each dependency is checked before anything is wired. A null argument is logged and
            // causes an ArgumentNullException, and no event subscription is made in that case.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                if (i_commonFacade == null)
                {
                    CDtDefines.LOGGER.LogError("i_commonFacadeにnullは渡せません");
                    throw new ArgumentNullException("i_commonFacade");
                }

                if (i_uiAccess == null)
                {
                    CDtDefines.LOGGER.LogError("i_uiAccessにnullは渡せません");
                    throw new ArgumentNullException("i_uiAccess");
                }
                if (i_procManager == null)
                {
                    CDtDefines.LOGGER.LogError("i_procManagerにnullは渡せません");
                    throw new ArgumentNullException("i_procManager");
                }
                this.m_commonFacade = i_commonFacade;
                this.m_uiAccess = i_uiAccess;
                // Subscribing here lets the favorite data be initialized later, once editing
                // becomes allowed; Dispose removes this handler.
                this.m_commonFacade.CanEditChanged += new EventHandler(this.canEditChangedEventHandler);

                // The favorite manager shares the same facade, UI access and proc manager. Its
                // PropertyChanged is forwarded so that its loading state feeds this object's
                // IsLoadingData counter.
                this.FavoriteDataManager = new CDtUserFavoriteAnnotationDataManager(i_commonFacade, i_uiAccess, i_procManager);
                this.FavoriteDataManager.PropertyChanged += this.favoriteAnnodationDataMangerPropertyChanged;
                this.m_procManager = i_procManager;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region ICDtDisposable メンバー

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) removes the handlers and disposes the favorite manager; the m_disposed
            // guard makes any repeat call a no-op.
            Dispose(true);
            // ファイナライズの呼び出しを抑制します。
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 管理・非管理リソースを解放します。
        /// </summary>
        /// <param name="i_disposeManaged">管理リソースのみ破棄するなら true。それ以外なら false。</param>
        private void Dispose(bool i_disposeManaged)
        {
            // A second Dispose call returns here, so the favorite manager is not disposed twice
            // and the handlers are not removed twice.
            if (this.m_disposed)
            {
                return;
            }

            // Only the true path does any work: it detaches this object from the favorite manager
            // and from the facade so that neither keeps calling into a disposed instance.
            if (i_disposeManaged == true)
            {
                if (this.FavoriteDataManager != null)
                {
                    // The handler is removed before the favorite manager is disposed and the
                    // reference is cleared, so the manager cannot raise it again into this object.
                    this.FavoriteDataManager.PropertyChanged -= this.favoriteAnnodationDataMangerPropertyChanged;
                    this.FavoriteDataManager.Dispose();
                    this.FavoriteDataManager = null;
                }

                if (this.m_commonFacade != null)
                {
                    // A freshly created EventHandler still removes the earlier subscription,
                    // because delegate equality compares the target and the method.
                    this.m_commonFacade.CanEditChanged -= new EventHandler(this.canEditChangedEventHandler);
                    this.m_commonFacade = null;
                }
            }

            // 破棄完了
            this.m_disposed = true;
        }

        #endregion

        /// <summary>
        /// このインスタンスの文字列表現。
        /// </summary>
        /// <returns>このインスタンスの文字列表現。</returns>
        public override string ToString()
        {
            // Append(object) writes each value's ToString(); a collection that is still null adds
            // nothing after its label.
            StringBuilder sb = new StringBuilder();
            sb.Append("IsLoadingData : ").Append(this.IsLoadingData);
            sb.Append(", StampDataCollection : ").Append(this.StampDataCollection);
            sb.Append(", SignatureDataCollection : ").Append(this.SignatureDataCollection);
            sb.Append(", FavoriteDataManager : ").Append(this.FavoriteDataManager);
            return sb.ToString();
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        internal void Initialize()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".Initialize");

                // Favorite data is loaded only while editing is allowed. If CanEdit is false now,
                // canEditChangedEventHandler calls this method again when it turns true.
                if (this.m_commonFacade.CanEdit)
                {
                    this.FavoriteDataManager.Initialize();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".Initialize");
            }
        }

        /// <summary>
        /// Registers the "ReflectFavoriteAnnotation" name with the proc manager in the Disp
        /// section; nothing else is done here.
        /// </summary>
        internal void RegisterManageProc()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".RegisterManageProc");

                this.m_procManager.RegisterManageProc("ReflectFavoriteAnnotation", DtProcSection.Disp);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".RegisterManageProc");
            }
        }

        /// <summary>
        /// Stamp一覧を再反映を行います。
        /// </summary>
        /// <param name="i_modifiedEventArgsList">データ変更情報一覧</param>
        internal void ReflectStampList(IList<CDtObjectDataModifiedEventArgs> i_modifiedEventArgsList)
        {
            // Note : このメソッド自体が何度も呼ばれる可能性があるので、文字列で開始・終了にせず、識別できるユニークなIDを指定
            CDtDefines.LOGGER.LogPerformanceStart("ReflectStampList");

            // Declared outside the try block so the finally block can see whether a UI update was
            // actually queued.
            IDtStampControl stampControl = null;
            // The value stays null if anything before or during BeginInvoke fails, so the finally
            // block ends the loading state immediately instead of waiting on the dispatcher.
            DispatcherOperation op = null;    // 非同期処理が完了しているならnull
            // The lock on m_lockReflectStamp makes concurrent stamp reloads run one at a time.
            // Seal reloads use their own lock, so a stamp reload and a seal reload can run side by
            // side.
            try
            {
                // IsLoadingData is raised right after this log line. Every path out of the try
                // block, including exceptions, reaches the finally block that lowers it again.
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".ReflectStampList", "Argument1 = {0}", i_modifiedEventArgsList);

                // 読み込み中に設定
                this.IsLoadingData = true;

                // 処理は時間がかかるので待機カーソルを表示
                using (this.m_uiAccess.SetOverrideCursorWait(DispatcherPriority.Loaded))
                {
                    // DB処理は完了まで処理をブロックしたいのでここで排他
                    lock (this.m_lockReflectStamp)
                    {
                        // 各印影管理を作成
                        stampControl = new CDtStampControl();
                        // 手入力署名・図形のチェックでStampData.xmlの更新が行われるので先に処理を行う
                        try
                        {
                            // Any exception from the repetition check is only logged, so the
                            // reload continues with whatever data Initialize can read afterwards.
                            stampControl.RepetitionStampCheck(this.m_commonFacade.TemporaryPath);
                        }
                        catch (Exception exp)
                        {
                            // 手入力署名・図形管理処理でエラーが発生した場合は利用者データの取得に影響しないためログを出力して新規作成を行う
                            CDtDefines.LOGGER.LogErrorException(exp);
                        }
                        // 利用者データの取得
                        try
                        {
                            // データベースの初期化
                            stampControl.Initialize(this.m_commonFacade.TemporaryPath);
                        }
                        catch (System.IO.FileNotFoundException exp)
                        {
                            // Only these four I/O and XML failures are absorbed, and reading then
                            // continues with the control as it is. Any other exception type leaves
                            // the method, and the finally block clears the loading state because
                            // op is still null.
                            CDtDefines.LOGGER.LogErrorException(exp);
                        }
                        catch (System.Xml.XmlException exp)
                        {
                            CDtDefines.LOGGER.LogErrorException(exp);
                        }
                        catch (System.UnauthorizedAccessException exp)
                        {
                            CDtDefines.LOGGER.LogErrorException(exp);
                        }
                        catch (System.IO.DirectoryNotFoundException exp)
                        {
                            CDtDefines.LOGGER.LogErrorException(exp);
                        }

                        // 以前使用した印影から現在使用可能な印影に変換したものを取得する
                        try
                        {
                            // The list is normalized on the calling thread, inside the lock, and
                            // passed to the dispatcher together with the control and the change
                            // list. Any exception here or in BeginInvoke is discarded without
                            // logging, op stays null, and the collection keeps its previous
                            // contents.
                            IList<CDtStampData> stampDataList = getCorrectStampDataList(stampControl);

                            // UI更新処理をUIスレッドに委譲(データ変更情報一覧渡し)
                            op = this.m_uiAccess.Dispatcher.BeginInvoke(new UpdateDataCollection<CDtStampData, IDtStampControl>(this.updateStampDataCollection), DispatcherPriority.Loaded, stampDataList, stampControl, i_modifiedEventArgsList);
                        }
                        catch (System.UnauthorizedAccessException)
                        {
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            finally
            {
                // When an update was queued, the counter is lowered only after the dispatcher has
                // run updateStampDataCollection. This keeps IsLoadingData true until the bound
                // list has actually been refilled.
                if (op != null)
                {
                    // UI処理が終わったらIsLoadingData更新
                    op.Completed += (object s, EventArgs e) =>
                    {
                        // 読み込み終了
                        this.IsLoadingData = false;
                    };
                }
                else
                {
                    // UI処理が終わっていれば、IsLoadingData更新
                    this.IsLoadingData = false;
                }
                // The end-of-function log sits in the finally block and is written on every exit
                // path.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".ReflectStampList");
            }

           
            // This performance end mark sits after the try/finally, so it is written only when the
            // method returns normally.
            CDtDefines.LOGGER.LogPerformanceEnd("ReflectStampList");
        }

        /// <summary>
        /// 電子印影一覧を再反映を行います。
        /// </summary>
        /// <param name="i_modifiedEventArgsList">データ変更情報一覧</param>
        internal void ReflectSignatureList(IList<CDtObjectDataModifiedEventArgs> i_modifiedEventArgsList)
        {
            // Note : このメソッド自体が何度も呼ばれる可能性があるので、文字列で開始・終了にせず、識別できるユニークなIDを指定
            CDtDefines.LOGGER.LogPerformanceStart("ReflectSignatureList");

            // Mirrors ReflectStampList step for step, but uses the seal control, its own lock and
            // updateSignatureDataCollection.
            IDtESealControl eSealControl = null;
            // The value stays null on any failure up to and including BeginInvoke, so the finally
            // block then decrements the loading counter at once.
            DispatcherOperation op = null;    // 非同期処理が完了しているならnull
            // The lock on m_lockReflectESeal makes concurrent seal reloads run one at a time
            // without blocking stamp reloads.
            try
            {
                // Every IsLoadingData increment below is paired with exactly one decrement in the
                // finally block, either immediately or when the queued operation completes.
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".ReflectSignatureList", "Argument1 = {0}", i_modifiedEventArgsList);

                // 読み込み中に設定
                this.IsLoadingData = true;

                // 処理は時間がかかるので待機カーソルを表示
                using (this.m_uiAccess.SetOverrideCursorWait(DispatcherPriority.Loaded))
                {
                    // DB処理は完了まで処理をブロックしたいのでここで排他
                    lock (this.m_lockReflectESeal)
                    {
                        // 各印影管理を作成
                        eSealControl = new CDtESealControl();
                        // 手入力署名管理のチェックでESealData.xmlの更新が行われるので先に処理を行う
                        try
                        {
                            // Errors from the seal repetition check are logged and ignored, so
                            // Initialize still runs afterwards.
                            eSealControl.RepetitionESealCheck(this.m_commonFacade.TemporaryPath);
                        }
                        catch (Exception exp)
                        {
                            // 手入力署名管理で処理でエラーが発生した場合は利用者データの取得に影響しないためログを出力して新規作成を行う
                            CDtDefines.LOGGER.LogErrorException(exp);
                        }

                        // 利用者データの取得
                        try
                        {
                            // データベースの初期化
                            eSealControl.Initialize(this.m_commonFacade.TemporaryPath);
                        }
                        catch (System.IO.FileNotFoundException exp)
                        {
                            // Missing files, malformed XML, denied access and missing directories
                            // are logged and the reload goes on. Other exception types leave the
                            // method through the finally block.
                            CDtDefines.LOGGER.LogErrorException(exp);
                        }
                        catch (System.Xml.XmlException exp)
                        {
                            CDtDefines.LOGGER.LogErrorException(exp);
                        }
                        catch (System.UnauthorizedAccessException exp)
                        {
                            CDtDefines.LOGGER.LogErrorException(exp);
                        }
                        catch (System.IO.DirectoryNotFoundException exp)
                        {
                            CDtDefines.LOGGER.LogErrorException(exp);
                        }

                        // 以前使用した印影から現在使用可能な印影に変換したものを取得する
                        try
                        {
                            // Exceptions while normalizing or queueing are swallowed silently,
                            // which leaves SignatureDataCollection unchanged and op null.
                            IList<CDtESealData> esealList = getCorrectESealDataList(eSealControl);

                            // UI更新処理をUIスレッドに委譲(データ変更情報一覧渡し)
                            op = this.m_uiAccess.Dispatcher.BeginInvoke(new UpdateDataCollection<CDtESealData, IDtESealControl>(this.updateSignatureDataCollection), DispatcherPriority.Loaded, esealList, eSealControl, i_modifiedEventArgsList);
                        }
                        catch (System.UnauthorizedAccessException)
                        {
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            finally
            {
                // With a queued operation, IsLoadingData falls only once the dispatcher has
                // completed updateSignatureDataCollection.
                if (op != null)
                {
                    // UI処理が終わったらIsLoadingData更新
                    op.Completed += (object s, EventArgs e) =>
                    {
                        // 読み込み終了
                        this.IsLoadingData = false;
                    };
                }
                else
                {
                    // UI処理が終わっていれば、IsLoadingData更新
                    this.IsLoadingData = false;
                }
                // Written on every exit path, including when an exception propagates.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".ReflectSignatureList");
            }

            // Reached only on a normal return.
            CDtDefines.LOGGER.LogPerformanceEnd("ReflectSignatureList");
        }

        /// <summary>
        /// 印影を署名データで入れ替える
        /// </summary>
        /// <param name="i_savedData">保存した署名データ</param>
        internal void ReplaceImpressionSignatureData(CDtESealData i_savedData)
        {
            // SignatureDataCollection is dereferenced without a null check, so it is expected to
            // have been filled by an earlier updateSignatureDataCollection.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".ReplaceImpressionSignatureData", "Argument1 = {0}", i_savedData);

                // A null argument does nothing. There is no buffering here, unlike the stamp path,
                // so a save made before the list exists is not applied later.
                if (i_savedData != null)
                {
                    // Every entry with a matching BaseID is replaced, not just the first. Because
                    // the Count is unchanged after each insert-and-remove pair, the index stays
                    // valid.
                    for (int index = 0; index < this.SignatureDataCollection.Count; index++ )
                    {
                        if (this.SignatureDataCollection[index].BaseID == i_savedData.BaseID)
                        {
                            CDtESealData temp = this.SignatureDataCollection[index];
                            // The saved object takes over the listed entry's visibility, so saving
                            // an item does not show or hide it in the list.
                            i_savedData.IsVisible = temp.IsVisible;
                            // Inserting at the same index and then removing the old entry, which
                            // has moved to index + 1, keeps the item's position. Bound views
                            // receive an add notification followed by a remove notification.
                            this.SignatureDataCollection.Insert(index, i_savedData);
                            this.SignatureDataCollection.RemoveAt(index + 1);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".ReplaceImpressionSignatureData");
            }
        }
       
        /// <summary>
        /// 印影をスタンプデータで入れ替える
        /// </summary>
        /// <param name="i_savedData">スタンプデータ</param>
        internal void ReplaceImpressionStampData(CDtStampData i_savedData)
        {
            try
            {
                // The argument is logged before anything is checked, so a null save still appears
                // in the trace.
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + ".ReplaceImpressionStampData", "Argument1 = {0}", i_savedData);

                // Null saves are ignored. A non-empty list is patched in place; otherwise the data
                // waits in m_impressionStampData until the next updateStampDataCollection.
                if (i_savedData != null)
                {
                    // 利用者データマネージャのコレクションが存在場合
                    if (this.StampDataCollection != null && this.StampDataCollection.Count > 0)
                    {
                        // All entries whose StampData has the saved BaseID are replaced, and the
                        // list length stays constant throughout the loop.
                        for (int index = 0; index < this.StampDataCollection.Count; index++)
                        {
                            if (this.StampDataCollection[index].StampData.BaseID == i_savedData.BaseID)
                            {
                                // The visible state is read from the old entry before the
                                // replacement view model is built.
                                CDtStampData storeData = this.StampDataCollection[index].StampData;
                                i_savedData.IsVisible = storeData.IsVisible;
                                // Each replacement gets a new view model wrapping the saved data,
                                // inserted at the old position; the old entry then sits at index +
                                // 1 and is removed.
                                this.StampDataCollection.Insert(index, new CDtStampDataViewModel(i_savedData));
                                this.StampDataCollection.RemoveAt(index + 1);
                            }
                        }
                    }
                    else
                    {
                        // データの再取得終了後に入れ替えるためにリストに保持しておく
                        this.m_impressionStampData.Add(i_savedData);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + ".ReplaceImpressionStampData");
            }
        }

        // ◆◇◆◇ 以下、プライベートメソッド ◇◆◇◆
        #region プライベートメソッド

        /// <summary>
        /// PropertyChangedを呼ぶメソッド
        /// </summary>
        /// <param name="i_propertyName"></param>
        protected void OnPropertyChanged(string i_propertyName)
        {
            // The handler is invoked on whatever thread assigns the property; for the collection
            // properties this is the dispatcher thread used by the update methods.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }

        /// <summary>
        /// 正しいStampDataのリストを取得する
        /// </summary>
        /// <param name="i_stampControl">スタンプ印影管理</param>
        /// <returns>正しいStampDataのリスト</returns>
        private static IList<CDtStampData> getCorrectStampDataList(IDtStampControl i_stampControl)
        {
            // Holds the non-impression stamps in the order the control returns them. Impression
            // records only ever replace entries in this list; they are never appended on their
            // own.
            IList<CDtStampData> temp = new List<CDtStampData>();

            try
            {
                // Impression records whose IsPlacement is false are grouped by BaseID. Those with
                // IsPlacement true are skipped and never returned.
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".getCorrectStampDataList", "Argument1 = {0}", i_stampControl);
                // 複製した印影データを配置した地点に置き換えるために保持する辞書型
                IDictionary<string, IList<CDtStampImpressionData>> beingPlacedStampData = new Dictionary<string, IList<CDtStampImpressionData>>();

                // 取得したスタンプデータデータリストを検索する検索条件を設定する
                i_stampControl.FindStampData(true);
                // FindStampData(true) sets up the query, and NextStampData is read until it
                // returns null, so the control is consumed once per call.
                for (CDtStampData stampData = i_stampControl.NextStampData(); stampData != null; stampData = i_stampControl.NextStampData())
                {
                    // The type test separates impression records, which feed the dictionary, from
                    // base stamp records, which go into temp.
                    if (stampData as CDtStampImpressionData != null)
                    {
                        if (!((CDtStampImpressionData)stampData).IsPlacement)
                        {
                            // Creates the per-BaseID list on first sight, so several impressions
                            // of the same stamp collect together.
                            if (!beingPlacedStampData.ContainsKey(stampData.BaseID))
                            {
                                beingPlacedStampData.Add(stampData.BaseID, new List<CDtStampImpressionData>());
                            }

                            beingPlacedStampData[stampData.BaseID].Add(stampData as CDtStampImpressionData);
                        }
                    }
                    else
                    {
                        // Only text stamps are validated. Other stamp types go into temp
                        // unchanged, apart from the freezing done below.
                        if (CDtStampDataUtility.IsTextStamp(stampData.StampType))
                        {
                            // checkTextStamp corrects the object in place. When it reports a
                            // change, the corrected stamp is written back through the control.
                            if (!checkTextStamp(ref stampData))
                            {
                                try
                                {
                                    // The write-back may fail with ArgumentException; that is
                                    // logged and the corrected in-memory object is still returned.
                                    i_stampControl.ReplaceStampData(stampData);
                                }
                                catch (ArgumentException ex)
                                {
                                    CDtDefines.LOGGER.LogErrorException(ex);
                                    // 差し替え対象のスタンプが存在しないため、ログだけ出力して無視する
                                }
                            }
                        }

                        // 取得したスタンプリストの中から置き換えたスタンプ印影と間違ったスタンプ印影を差し替える
                        temp.Add(stampData);
                    }
                }

                // Second pass: each base stamp that has collected impressions is swapped for the
                // newest one. The Count does not change because entries are only replaced.
                for (int i = 0; i < temp.Count; i++)
                {
                    // 設置したスタンプは履歴から除外する
                    CDtStampData temporaryData = temp[i];

                    if (beingPlacedStampData.ContainsKey(temporaryData.BaseID))
                    {
                        // OrderByDescending on ImpressionDate followed by First selects the latest
                        // impression; for example, of two impressions dated 10:00 and 11:00 the
                        // 11:00 one replaces the base entry.
                        temporaryData = beingPlacedStampData[temporaryData.BaseID].OrderByDescending(a => a.ImpressionDate).First();

                        // For a default image stamp, the impression takes the base entry's
                        // ImageSource. Other stamps keep the impression's own image.
                        if (temp[i].Stamp == Stamps.Default && temp[i].StampType == StampTypes.ImageStamp)
                        {
                            temporaryData.ImageSource = temp[i].ImageSource;
                        }

                        // 設置前のスタンプ表示非表示の状態を保持する
                        temporaryData.IsVisible = temp[i].IsVisible;
                        // 新しい印影設置日時の譜面印影を現在表示するスタンプ一覧に置き換える
                        temp[i] = temporaryData;
                    }

                    // ｽﾀﾝﾌﾟ縦字列文字列毎にｽﾀﾝﾌﾟ文字列情報を設定
                    foreach (var blockData in temporaryData.StampBlockData)
                    {
                        // フォントの前景色
                        if (blockData.FontData.Foreground != null)
                        {
                            // Freezing makes these brushes and decorations read-only, which WPF
                            // requires before objects created on this thread are used by the
                            // dispatcher thread in updateStampDataCollection.
                            blockData.FontData.Foreground.Freeze();
                        }

                        // テキスト修飾
                        if (blockData.FontData.TextDecorationCollection != null)
                        {
                            // Every decoration in the collection is frozen, including defaults
                            // that checkTextStamp may have created.
                            foreach (var it in blockData.FontData.TextDecorationCollection)
                            {
                                it.Freeze();
                            }
                        }
                    }

                    // ｽﾀﾝﾌﾟ図形色情報を保存する
                    if (temporaryData.StampShapeData.Background != null && temporaryData.StampShapeData.Background.CanFreeze)
                    {
                        // The background is frozen only when CanFreeze allows it, so a brush that
                        // cannot be frozen is left as it is.
                        temporaryData.StampShapeData.Background.Freeze();
                    }
                }
            }
            finally
            {
                // The returned list is logged even when an exception is leaving the method.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".getCorrectStampDataList", "Return = {0}", temp);
            }

            return temp;
        }

        /// <summary>
        /// 正しいESealDataのリストを取得する
        /// </summary>
        /// <param name="i_eSealControl">電子印影管理</param>
        /// <returns>正しいESealDataのリスト</returns>
        private static IList<CDtESealData> getCorrectESealDataList(IDtESealControl i_eSealControl)
        {
            // Same two-pass scheme as the stamp version, but impressions are grouped when
            // IsWarrant is true, and those with IsWarrant false are dropped.
            IList<CDtESealData> temp = new List<CDtESealData>();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".getCorrectESealDataList", "Argument1 = {0}", i_eSealControl);

                // 複製した印影データを配置した地点に置き換えるために保持する辞書型
                IDictionary<string, IList<CDtESealImpressionData>> beingPlacedSignatureData = new Dictionary<string, IList<CDtESealImpressionData>>();

                // 取得した印影データリストを検索する検索条件を設定する
                i_eSealControl.FindESealData(true);
                // FindESealData(true) followed by NextESealData until null walks the control's
                // seals once.
                for (CDtESealData eSealData = i_eSealControl.NextESealData(); eSealData != null; eSealData = i_eSealControl.NextESealData())
                {
                    if (eSealData as CDtESealImpressionData != null)
                    {
                        // Only warrant impressions are collected by BaseID; non-warrant
                        // impressions appear nowhere in the result.
                        if (((CDtESealImpressionData)eSealData).IsWarrant)
                        {
                            if (!beingPlacedSignatureData.ContainsKey(eSealData.BaseID))
                            {
                                beingPlacedSignatureData.Add(eSealData.BaseID, new List<CDtESealImpressionData>());
                            }

                            beingPlacedSignatureData[eSealData.BaseID].Add(eSealData as CDtESealImpressionData);
                        }
                    }
                    else
                    {
                        // The && short-circuits, so checkTextESeal runs only for text seals, and
                        // only a seal it actually changed is written back.
                        if ((eSealData.ESealType == ESealTypes.TextESeal) && !checkTextESeal(ref eSealData))
                        {
                            // 正しい電子印影に置き換える
                            try
                            {
                                // An ArgumentException from the write-back is logged, and the
                                // corrected seal is still added to the result.
                                i_eSealControl.ReplaceESealData(eSealData);
                            }
                            catch (ArgumentException ex)
                            {
                                CDtDefines.LOGGER.LogErrorException(ex);
                                // 差し替え対象の電子印影が存在しないため、ログだけ出力して無視する
                            }    
                        }

                        // 取得した印影リストの中から置き換えた印影と間違った印影を差し替える
                        temp.Add(eSealData);
                    }
                }

                // Second pass: base seals with collected impressions are replaced by the
                // impression that has the latest ImpressionDate.
                for (int i = 0; i < temp.Count; i++)
                {
                    // 配置済みの署名・印影を履歴から除外するため、新しく最後署名・印影を配置した譜面と入れ替える
                    CDtESealData temporaryData = temp[i];

                    if (beingPlacedSignatureData.ContainsKey(temporaryData.BaseID))
                    {
                        // The newest ImpressionDate wins; impressions whose BaseID has no base
                        // seal in temp are never returned.
                        temporaryData = beingPlacedSignatureData[temporaryData.BaseID].OrderByDescending(a => a.ImpressionDate).First();

                        if (temp[i].ESealType == ESealTypes.TextESeal)
                        {
                            // Text seals keep the base entry's ImageSource on the chosen
                            // impression; other seal types keep the impression's own image.
                            temporaryData.ImageSource = temp[i].ImageSource;
                        }

                        // 設置前の印影表示非表示の状態を保持する
                        temporaryData.IsVisible = temp[i].IsVisible;
                        // 新しい印影設置日時の譜面印影を現在表示する印影一覧に置き換える
                        temp[i] = temporaryData;
                    }

                    // フォントの前景色
                    if (temporaryData.Foreground != null)
                    {
                        // Frozen so the brush can be read by the dispatcher thread that runs
                        // updateSignatureDataCollection; there is no background freeze here,
                        // unlike the stamp path.
                        temporaryData.Foreground.Freeze();
                    }

                    // テキスト修飾
                    if (temporaryData.TextDecorationCollection != null)
                    {
                        // Each decoration is frozen by index, including those of entries replaced
                        // by impressions.
                        for (int index = 0; index < temporaryData.TextDecorationCollection.Count; index++)
                        {
                            temporaryData.TextDecorationCollection[index].Freeze();
                        }
                    }
                }
            }
            finally
            {
                // The result is logged on every exit path.
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".getCorrectESealDataList", "Return = {0}", temp);
            }

            return temp;
        }

        /// <summary>
        /// スタンプがチェック対象として正しいかを判定する
        /// </summary>
        /// <param name="i_textStamp">文字列の修飾情報とキーが入っているスタンプデータ</param>
        /// <returns>チェック結果</returns>
        private static bool checkTextStamp(ref CDtStampData i_textStamp)
        {
            // Stays true only if no field needs correcting; any correction below sets it to false
            // and also updates the object in place.
            bool result = true;
            // FindResource throws if a key is missing, and the direct casts throw if a resource
            // has another type; either exception reaches the caller's catch in ReflectStampList.
            string defaultStampFontType = (Application.Current.FindResource("StampDefaultFont") as string);
            double stampMinSize = (double)Application.Current.FindResource("MinimumFontSize");
            double stampMaxSize = (double)Application.Current.FindResource("MaxFontSize");
            // フォントサイズはスタンプと足並みを揃えるため、再描画時にスタンプと同じ値に変換したものを使うことで対応する
            string defaultStampFontSize = string.Format(CultureInfo.InvariantCulture, "{0}", (double)Application.Current.FindResource("DefaultFontSize"));
            Color defaultColor = (Color)Application.Current.FindResource("TextStampBeginData_ForegroundColor");
            bool isFontSize = false;

            foreach (var block in i_textStamp.StampBlockData)
            {
                // Reset for each block, so a valid size in one block does not excuse an invalid
                // size in the next.
                isFontSize = false;

                if (block.FontData.FontFamily == null)
                {
                    block.FontData.FontFamily = new FontFamily(defaultStampFontType);
                    result = false;
                }

                // An empty size, unparseable text or a value outside the inclusive range from
                // MinimumFontSize to MaxFontSize all end with the default size. For example, "abc"
                // makes Convert throw, the exception is swallowed, and the size is replaced.
                if (!string.IsNullOrEmpty(block.FontData.FontSize))
                {
                    try
                    {
                        double fontSize = Convert.ToDouble(block.FontData.FontSize, CultureInfo.InvariantCulture);
                        // Both bounds are inclusive, so a size exactly equal to MinimumFontSize or
                        // MaxFontSize is kept.
                        if (fontSize <= stampMaxSize && stampMinSize <= fontSize)
                        {
                            isFontSize = true;
                        }
                    }
                    catch (Exception)
                    {
                        // 数値が取得できなくても例外処理はしない
                    }
                }

                if (!isFontSize)
                {
                    block.FontData.FontSize = defaultStampFontSize;
                    result = false;
                }

                // A missing foreground becomes a new SolidColorBrush; getCorrectStampDataList
                // freezes it later unless the entry is replaced by an impression.
                if (block.FontData.Foreground == null)
                {
                    block.FontData.Foreground = new SolidColorBrush(defaultColor);
                    result = false;
                }
            }

            // Opacity is checked once for the whole stamp, not per block; any value outside 0 to
            // 1, such as 1.5 or -0.2, is reset to 1.
            if (i_textStamp.Opacity < 0 || 1 < i_textStamp.Opacity)
            {
                i_textStamp.Opacity = 1;
                result = false;
            }

            // The ref parameter is never reassigned here, so the caller sees the same object with
            // its corrections applied.
            return result;
        }

        /// <summary>
        /// 電子印影がチェック対象として正しいかを判定する
        /// </summary>
        /// <param name="i_textESeal">文字列の修飾情報とキーが入っている電子印影データ</param>
        /// <returns></returns>
        private static bool checkTextESeal(ref CDtESealData i_textESeal)
        {
            // Same rules as checkTextStamp for a single seal, without blocks and without an
            // opacity check; true means nothing had to be changed.
            bool result = true;
            if (i_textESeal.FontFamily == null)
            {
                // The default font resource is looked up only when a font family is actually
                // missing.
                string defaultESealFontType = (Application.Current.FindResource("SignatureDefaultFont") as string);
                i_textESeal.FontFamily = new FontFamily(defaultESealFontType);
                result = false;
            }

            // The same size bounds apply as for stamps; both are inclusive.
            double esealMinSize = (double)Application.Current.FindResource("MinimumFontSize");
                double esealMaxSize = (double)Application.Current.FindResource("MaxFontSize");
                bool isFontSize = false;
            // An empty or null size goes straight to the default, just as an unparseable or
            // out-of-range value does.
            if (!string.IsNullOrEmpty(i_textESeal.FontSize))
            {
                try
                {
                    double fontSize = Convert.ToDouble(i_textESeal.FontSize, CultureInfo.InvariantCulture);
                    if (fontSize <= esealMaxSize && esealMinSize <= fontSize)
                    {
                        isFontSize = true;
                    }
                }
                catch (Exception)
                {
                    // 数値が取得できなくても例外処理はしない
                }
            }

            if (!isFontSize)
            {
                // The default size is formatted with the invariant culture, so later parsing with
                // the invariant culture reads it back correctly.
                i_textESeal.FontSize = string.Format(CultureInfo.InvariantCulture, "{0}", (double)Application.Current.FindResource("DefaultFontSize"));
                result = false;
            }

            if (i_textESeal.Foreground == null)
            {
                // The default colour resource is read only when the foreground is null; the new
                // brush is frozen later by getCorrectESealDataList.
                Color defaultColor = (Color)Application.Current.FindResource("TextESealBeginData_ForegroundColor");
                i_textESeal.Foreground = new SolidColorBrush(defaultColor);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// スタンプ一覧を更新します。
        /// </summary>
        /// <param name="i_stampDataList">スタンプデータ一覧</param>
        /// <param name="i_stampControl">スタンプ管理</param>
        /// <param name="i_modifiedEventArgsList">データ変更情報一覧</param>
        private void updateStampDataCollection(IList<CDtStampData> i_stampDataList, IDtStampControl i_stampControl, IList<CDtObjectDataModifiedEventArgs> i_modifiedEventArgsList)
        {
            // This method runs on the dispatcher thread, queued by ReflectStampList. Its
            // completion is what lowers IsLoadingData for that reload.
            CDtDefines.LOGGER.LogPerformanceStart("updateStampDataCollection");

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".updateStampDataCollection", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_stampDataList, i_stampControl, i_modifiedEventArgsList);

                // データコレクションの初期化
                if (this.StampDataCollection == null)
                {
                    // On the first run a new collection is created and PropertyChanged is raised.
                    // Later runs clear and refill the same instance, so existing bindings stay
                    // attached.
                    this.StampDataCollection = new ObservableCollection<CDtStampDataViewModel>();
                }
                else
                {
                    this.StampDataCollection.Clear();
                }

                // True when stamps saved during a reload are waiting in the buffer to override the
                // freshly read data.
                bool isMemoryExistence = false;
                // Note:メモリ上に譜面印影形式の印影データが存在するか
                if (this.m_impressionStampData.Count() > 0)
                {
                    isMemoryExistence = true;
                    // Reversing puts the most recently saved entries first. Since the loop below
                    // stops at the first match, the newest save wins; for example, saves X1 then
                    // X2 with the same BaseID become [X2, X1], and X2 is used.
                    this.m_impressionStampData.Reverse();
                }

                // 印影データを入れる
                for (int i = 0; i < i_stampDataList.Count(); i++)
                {
                    // 印刷等のスタンプ印影データの取得
                    CDtStampData temp = i_stampDataList[i];
                    // Each listed stamp is checked against the buffer by BaseID, and a buffered
                    // item replaces it after taking over its visibility.
                    if (isMemoryExistence)
                    {
                        // メモリ上にある最新の署名・印影データに置き換える
                        // Note:譜面印影のように署名・印影の履歴情報を保持しているデータ形式にも対応
                        foreach (var item in this.m_impressionStampData)
                        {
                            if (temp.BaseID == item.BaseID)
                            {
                                item.IsVisible = temp.IsVisible;
                                temp = item;
                                break;
                            }
                        }
                    }
                    this.StampDataCollection.Add(new CDtStampDataViewModel(temp));
                }

                // The buffer is emptied after use; buffered stamps whose BaseID never matched are
                // dropped here.
                if (isMemoryExistence)
                {
                    this.m_impressionStampData.Clear();
                }

                // 外部イベントの通知
                if (i_modifiedEventArgsList != null)
                {
                    // Handlers receive one call per change entry, in list order, after the
                    // collection has been refilled.
                    if (ObjectDataModified != null)
                    {
                        foreach (CDtObjectDataModifiedEventArgs it in i_modifiedEventArgsList)
                        {
                            ObjectDataModified(this, it);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".updateStampDataCollection");
            }

            CDtDefines.LOGGER.LogPerformanceEnd("updateStampDataCollection");
        }

        /// <summary>
        /// 電子印影一覧を更新します。
        /// </summary>
        /// <param name="i_esealList">電子印影一覧</param>
        /// <param name="i_eSealControl">電子印影管理</param>
        /// <param name="i_modifiedEventArgsList">データ変更情報一覧</param>
        private void updateSignatureDataCollection(IList<CDtESealData> i_esealList, IDtESealControl i_eSealControl, IList<CDtObjectDataModifiedEventArgs> i_modifiedEventArgsList)
        {
            // Runs on the dispatcher thread for ReflectSignatureList, and its completion lowers
            // that reload's IsLoadingData count.
            CDtDefines.LOGGER.LogPerformanceStart("updateSignatureDataCollection");

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + ".updateSignatureDataCollection", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_esealList, i_eSealControl, i_modifiedEventArgsList);

                // データコレクションの初期化
                if (this.SignatureDataCollection == null)
                {
                    // Created on the first run, with PropertyChanged raised; later runs reuse and
                    // refill the same instance.
                    this.SignatureDataCollection = new ObservableCollection<CDtESealData>();
                }
                else
                {
                    this.SignatureDataCollection.Clear();
                }

                // 取得した印影データを新規コレクションに詰める
                foreach (CDtESealData it in i_esealList)
                {
                    this.SignatureDataCollection.Add(it);
                }

                // 外部イベントの通知
                if (i_modifiedEventArgsList != null)
                {
                    // Change notifications are raised only after the new seal list is in place,
                    // once per entry.
                    if (ObjectDataModified != null)
                    {
                        foreach (CDtObjectDataModifiedEventArgs it in i_modifiedEventArgsList)
                        {
                            ObjectDataModified(this, it);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + ".updateSignatureDataCollection");
            }

            CDtDefines.LOGGER.LogPerformanceEnd("updateSignatureDataCollection");
        }

        #region 共通機能イベントハンドラ
        /// <summary>
        /// Reacts to every CanEdit change but acts only when editing becomes allowed; Initialize
        /// checks CanEdit again before loading favorites.
        /// </summary>
        private void canEditChangedEventHandler(object i_sender, EventArgs io_args)
        {
            if (this.m_commonFacade.CanEdit)
            {
                this.Initialize();
            }
        }
        #endregion

        /// <summary>
        /// 個人素材のアノテーションデータ一覧の<c>PropertyChanged</c>をキャッチします。
        /// </summary>
        /// <param name="i_sender">送信オブジェクト。本引数が示すオブジェクトは、 CDtUserFavoriteAnnotationDataManager クラスのプロパティを公開する <c>INotifyPropertyChanged</c> を実装しています。</param>
        /// <param name="i_args">イベント引数。本引数のプロパティに、発生したイベントのデータが格納されています。</param>
        private void favoriteAnnodationDataMangerPropertyChanged(object i_sender, PropertyChangedEventArgs i_args)
        {
            // Only the favorite manager's loading flag is mirrored. Each notification moves the
            // shared counter one step toward the favorite manager's current value, so its loads
            // overlap correctly with the stamp and seal reloads.
            if (i_args.PropertyName.Equals("IsLoadingData"))
            {
                this.IsLoadingData = this.FavoriteDataManager.IsLoadingData;
            }
        }
        #endregion
    }
}
