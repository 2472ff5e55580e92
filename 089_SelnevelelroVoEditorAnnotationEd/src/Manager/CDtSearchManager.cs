/*
 * Runs a stepwise find-next and find-previous search over the pages of a document, covering
 * handwritten text through the PDF model facade and annotation comments from a supplied
 * collection. DoSearch starts taskManageSearcher as a worker task and blocks until that task has
 * hooked the cancel token. The task then orders page and target pointers with getSearchOrder and
 * hands each one to dispatchSearchProcessing, which runs taskSearcher and stops at the first hit.
 * Count and info delegates registered per target in two dictionaries do the lookups; the
 * annotation pair shares m_searchedItems, so an info call reads the list built by the last count
 * call. The last hit, the first hit of a run and a rewind pointer are kept under a static lock and
 * decide whether the next call continues or starts over. Events are raised synchronously on the UI
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
	/// <summary>
	/// 検索情報をシリアル化しながら処理するClass
	/// </summary>
	internal sealed class CDtSearchManager : IDisposable
	{
		/// <summary>
		/// このクラスの名前
		/// </summary>
		private const string CLASS_NAME = "CDtSearchManager.";

		#region 内部フィールド

		/// <summary>
		/// 処理 完了 値
		/// </summary>
		internal const int PROGRESS_COMPLETE_VALUE = 100;

		#endregion // 内部フィールド

		#region 内部イベント

		/// <summary>
		/// 検索が開始されたときのイベント
		/// </summary>
		internal event SearchStartedHandler SearchStarted;

		/// <summary>
		/// 検索が完了されたときのイベント
		/// </summary>
		internal event SearchFinishedHandler SearchFinished;

		/// <summary>
		/// 検索の進捗が変化したときのイベント
		/// </summary>
		internal event SearchProgressChangedHandler SearchProgressChanged;

		/// <summary>
		/// 検索が見つかったときのイベント
		/// </summary>
		internal event SearchFoundHandler SearchFound;

		#endregion // 内部イベント

		#region 内部プロパティ

		/// <summary>
		/// 検索されたページの番号 を取得する
		/// </summary>
		internal int CurrentSearchPageNumber
		{
			get
			{
				return m_currentSearchPageNumber;
			}

			private set
			{
				m_currentSearchPageNumber = value;
				// The value is stored first and then replaced by int.MinValue when it lies outside
				// 0 to m_pageCount - 1, so m_pageCount must already hold the new count. With 5
				// pages, 4 is kept while 5 or -1 become int.MinValue, and getSearchOrder then
				// finds no start page and orders every page.
				if (value < 0 || m_pageCount <= value)
				{
					m_currentSearchPageNumber = int.MinValue;
				}
			}
		}

		/// <summary>
		/// 現在の検索目標
		/// </summary>
		internal DtSearchTargets CurrentSearchTarget { get { return m_currentPointer.SearchTarget; } }

		/// <summary>
		/// 検索 タスク ステータス
		/// </summary>
		internal TaskStatus SearchTaskStatus { get { return m_searchManageTask.Status; } }

		#endregion	// 内部プロパティ

		#region 内部構造体

		/// <summary>
		/// ポインタを検索
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
		internal struct DT_SEARCH_POINTER
		{
			#region 内部プロパティ

			/// <summary>
			/// ページ番号
			/// </summary>
			internal int PageNumber { get; set; }

			/// <summary>
			/// 検索ターゲット
			/// </summary>
			internal DtSearchTargets SearchTarget { get; set; }

			/// <summary>
			/// 検索方向
			/// </summary>
			internal DtSearchDirection SearchDirection { get; set; }

			/// <summary>
			/// カウント
			/// </summary>
			internal int Count { get; set; }

			/// <summary>
			/// 索引
			/// </summary>
			internal int Index { get; set; }

			/// <summary>
			/// 索引の制限
			/// </summary>
			internal int LimitIndex { get; set; }

			#endregion // 内部プロパティ

			#region 内部フィールド

			/// <summary>
			/// codeanalysis
			/// </summary>
			[SuppressMessage("Microsoft.StyleCop.CSharp.LayoutRules", "SA1201:ElementsMustAppearInTheCorrectOrder", Justification = "StaticMemberOrder")]
			internal static readonly DT_SEARCH_POINTER Empty = new DT_SEARCH_POINTER()
			{
				PageNumber = int.MinValue,
				SearchTarget = DtSearchTargets.None,
				SearchDirection = DtSearchDirection.None,
				Count = int.MinValue,
				Index = int.MinValue,
				LimitIndex = int.MinValue,
			};

			#endregion // 内部フィールド

			#region Methods

			/// <summary>
			/// 文字列に変換
			/// </summary>
			/// <returns>文字列</returns>
			public override string ToString()
			{
				return string.Format(
					CultureInfo.CurrentCulture,
					"PageNumber: {0} SearchTarget: {1} SearchDirection: {2} Count: {3} Index: {4} LimitIndex: {5}",
					this.PageNumber,
					this.SearchTarget,
					this.SearchDirection,
					this.Count,
					this.Index,
					this.LimitIndex);
			}

			#endregion // Methods
		}

		#endregion // 内部構造体

		#region Constructors

		/// <summary>
		/// constructor
		/// </summary>
		internal CDtSearchManager()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

				// UI用のスレッドの大元のスレッドを取得する
				m_uiDispatcher = CDtUIUtility.GetDispatcher();

				// m_searchCancelToken is disposed and replaced on every effective Cancel, while
				// m_searcherShutdownToken lives as long as this object and is handed as the
				// cancellation token to each per-pointer task.
				m_searchCancelToken = new CancellationTokenSource();
				m_searcherShutdownToken = new CancellationTokenSource();

				// 検索データ情報を退避する変数の初期化
				m_currentSearchData = new CDtSearchData();

				// 検索ポインタの情報を退避する変数の初期化
				this.InitializeCurrentData();

				// 検索戻しポインタの情報を退避する変数の初期化
				m_newSearchRewinderPointer = DT_SEARCH_POINTER.Empty;

				// Both dictionaries start empty; Initialize registers the default handwritten-text
				// and annotation delegates, and each Set...SearchMethod call replaces one pair.
				m_getSearchCount =
					new Dictionary<DtSearchTargets, GetSearchCountHandler>();
				m_getSearchInfo =
					new Dictionary<DtSearchTargets, GetSearchInfoHandler>();

				// 検索管理 クラスの固有に使用するオブジェクトの設定
				m_manageTaskHandle = new AutoResetEvent(false);
				// TaskScheduler.FromCurrentSynchronizationContext throws when the current thread
				// has no synchronization context, so this object must be built on such a thread,
				// usually the UI thread; every handwritten-text search step and rewind later runs
				// through this scheduler.
				m_manuscriptSearcherScheduler = TaskScheduler.FromCurrentSynchronizationContext();
				// Auto-reset, so each Set from UpdateSearchPage or Cancel releases one wait in the
				// page-readiness loop of taskManageSearcher.
				m_searchPageEventWaitHandle = new AutoResetEvent(false);
				// With no check handler, a search never waits for a page to become ready.
				m_searchPageChecakHandler = null;

				m_disposed = false;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
			}

			return;
		}

		#endregion // Constructors

		#region Disposal
		/// <summary>
		/// Object disposal
		/// </summary>
		public void Dispose()
		{
			// Cancel runs first so a running search is asked to stop before its tokens and wait
			// handles are torn down.
			this.Cancel();
			this.Dispose(true);
			GC.SuppressFinalize(this);
			return;
		}

		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="i_disposeManaged">Dispose managed resources</param>
		private void Dispose(bool i_disposeManaged)
		{
			// s_lockObject is static, so disposal is serialized across all instances, and
			// m_disposed makes every later call return at once.
			lock (s_lockObject)
			{
				if (m_disposed)
				{
					return;
				}
				if (i_disposeManaged)
				{
					if (m_searchCancelToken != null)
					{
						m_searchCancelToken.Dispose();
						m_searchCancelToken = null;
					}

					if (m_searcherShutdownToken != null)
					{
						m_searcherShutdownToken.Dispose();
						m_searcherShutdownToken = null;
					}

					if (m_manageTaskHandle != null)
					{
						m_manageTaskHandle.Close();
						m_manageTaskHandle = null;
					}

					if (m_searchPageEventWaitHandle != null)
					{
						m_searchPageEventWaitHandle.Dispose();
						m_searchPageEventWaitHandle = null;
					}

					// CDtEditorController.Initializedで初期化してらメモリリークは発生しないので脆弱性はない
					// Fortifyでの検査では 未解放と検知するので, Disposeで開放とした
					m_searchWordHistoryDataCollection = null;

					if (m_searchedItems != null)
					{
						m_searchedItems.Clear();
						m_searchedItems = null;
					}

					// Only the references are dropped; the facade and the collections come from
					// the caller of Initialize and are not disposed here.
					m_pdfModelFacade = null;
					m_annotationSourceCollection = null;
				}
				m_disposed = true;
			}
			return;
		}

		#endregion // Disposal

		#region Methods

		/// <summary>
		/// 文字列に変換
		/// </summary>
		/// <returns>文字列</returns>
		public override string ToString()
		{
			return string.Format(
				CultureInfo.CurrentCulture,
				"CurrentSearchPageNumber: {0}, CurrentSearchTarget: {1}",
				this.CurrentSearchPageNumber,
				this.CurrentSearchTarget);
		}

		#endregion // Methods

		#region 内部メソッド
		/// <summary>
		/// initialize
		/// </summary>
		/// <param name="i_pdfModelFacade">PDFModel外面</param>
		/// <param name="i_searchWordHistoryDataCollection">検索ワード履歴データ コレクション</param>
		/// <param name="i_annotationSourceCollection">アノテーション オブジェクト元のコレクション</param>
		internal void Initialize(
			CDtPDFModelFacade i_pdfModelFacade,
			ObservableCollection<string> i_searchWordHistoryDataCollection,
			IEnumerable<CDtAbstractAnnotationInfo> i_annotationSourceCollection)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtSearchManager.Initialize",
					"Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
					i_pdfModelFacade,
					i_searchWordHistoryDataCollection,
					i_annotationSourceCollection);

				// Only references are stored: the history collection is edited in place by
				// AddSearchHistory, and the annotation collection is copied afresh on each
				// annotation count, so later changes to it are seen by the next search.
				m_pdfModelFacade = i_pdfModelFacade;
				m_searchWordHistoryDataCollection = i_searchWordHistoryDataCollection;
				m_annotationSourceCollection = i_annotationSourceCollection;

				// 初期化時点では、手書きテキスト検索を行う機能を有効にしておく
				this.SetManuscriptTextSearchMethod(getManuscriptSearchCount, getManuscriptSearchInfo);

				// 初期化時点では、アノテーション検索を行う機能を有効にしておく
				this.SetAnnotationSearchMethod(getSearchCount, getSearchInfo);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(
					"CDtSearchManager.Initialize",
					null);
			}

			return;
		}

		/// <summary>
		/// 検索対象ページ チェックにおいてこの処理を追加
		/// </summary>
		/// <param name="i_searchPageChecakHandler">検索対象ページ チェック ハンドラ</param>
		internal void SetSearchPageChecakHandler(SearchPageCheckHandler i_searchPageChecakHandler)
		{
			// taskManageSearcher asks this handler before searching each new page; while it
			// returns false the search blocks until UpdateSearchPage or Cancel signals. Passing
			// null removes the wait.
			m_searchPageChecakHandler = i_searchPageChecakHandler;
			return;
		}

		/// <summary>
		/// ページ情報を更新する
		/// </summary>
		internal void UpdateSearchPage()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

				// Wakes the page-readiness loop once so it asks the check handler again; if no
				// search is waiting, the event stays set and the next wait returns at once.
				m_searchPageEventWaitHandle.Set();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
			}

			return;
		}

		/// <summary>
		/// 検索履歴に追加 する
		/// </summary>
		/// <param name="i_searchWord">検索ワード</param>
		internal void AddSearchHistory(string i_searchWord)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtSearchManager.AddSearchHistory",
					"Argument1 = {0}",
					i_searchWord);

				string searchWord = i_searchWord;

				// A null or empty word leaves the history unchanged.
				if (!string.IsNullOrEmpty(searchWord))
				{
					int sameCollectionIndex = -1;

					for (int collectionIndex = 0;
						collectionIndex < m_searchWordHistoryDataCollection.Count;
						collectionIndex++)
					{
						string storedSearchWord =
							m_searchWordHistoryDataCollection[collectionIndex];

						// 文字列が一致したかどうか
						if (searchWord.Equals(storedSearchWord, StringComparison.Ordinal))
						{
							sameCollectionIndex = collectionIndex;
						}
					}

					// 検索履歴にすでに登録してるかどうか
					bool isRegistered = false;

					// もし検索ワードがあったら そのコレクションを上にあげる
					if (0 <= sameCollectionIndex)
					{
						isRegistered = true;
						// Move keeps the count unchanged and raises one move notification on the
						// observable collection.
						m_searchWordHistoryDataCollection.Move(sameCollectionIndex, 0);
					}

					// 上にあげずに新規登録する場合は 上に挿入
					if (!isRegistered)
					{
						m_searchWordHistoryDataCollection.Insert(0, searchWord);
					}

					// 制限回数を超えていた場合は, 降順に削除
					if (HISTORY_MAX < m_searchWordHistoryDataCollection.Count)
					{
						// One removal per call is enough because each call adds at most one entry:
						// with 10 entries a new word makes 11 and index 10, the oldest, is
						// dropped.
						m_searchWordHistoryDataCollection.RemoveAt(HISTORY_MAX);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(
					"CDtSearchManager.AddSearchHistory",
					null);
			}

			return;
		}

		/// <summary>
		/// 手書きテキストの検索メソッドの設定をする
		/// </summary>
		/// <param name="i_searchCount">検索順にした デリゲート</param>
		/// <param name="i_searchInfo">検索情報にした デリゲート</param>
		internal void SetManuscriptTextSearchMethod(GetSearchCountHandler i_searchCount, GetSearchInfoHandler i_searchInfo)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtSearchManager.SetManuscriptTextSearchMethod",
					"Argument = {0}, {1}",
					i_searchCount,
					i_searchInfo);

				// 手書きテキストの検索順
				if (m_getSearchCount.ContainsKey(DtSearchTargets.Manuscript))
				{
					m_getSearchCount.Remove(DtSearchTargets.Manuscript);
				}
				// Remove then Add replaces any earlier delegate, so the last registration wins; a
				// null delegate may be stored and is skipped by the null checks in taskSearcher
				// and taskRewinder.
				m_getSearchCount.Add(DtSearchTargets.Manuscript, i_searchCount);

				// 手書きテキストの検索情報
				if (m_getSearchInfo.ContainsKey(DtSearchTargets.Manuscript))
				{
					m_getSearchInfo.Remove(DtSearchTargets.Manuscript);
				}
				m_getSearchInfo.Add(DtSearchTargets.Manuscript, i_searchInfo);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(
					"CDtSearchManager.SetManuscriptTextSearchMethod",
					string.Empty);
			}

			return;
		}

		/// <summary>
		/// アノテーションの検索メソッドの設定をする
		/// </summary>
		/// <param name="i_searchCount">検索順にした デリゲート</param>
		/// <param name="i_searchInfo">検索情報にした デリゲート</param>
		internal void SetAnnotationSearchMethod(GetSearchCountHandler i_searchCount, GetSearchInfoHandler i_searchInfo)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
					"Argument = {0}, {1}",
					i_searchCount,
					i_searchInfo);

				// アノテーションの検索順
				if (m_getSearchCount.ContainsKey(DtSearchTargets.Annotation))
				{
					m_getSearchCount.Remove(DtSearchTargets.Annotation);
				}
				// The default annotation pair shares m_searchedItems, so a replacement count
				// delegate and info delegate should be set together.
				m_getSearchCount.Add(DtSearchTargets.Annotation, i_searchCount);

				// アノテーションの検索情報
				if (m_getSearchInfo.ContainsKey(DtSearchTargets.Annotation))
				{
					m_getSearchInfo.Remove(DtSearchTargets.Annotation);
				}
				m_getSearchInfo.Add(DtSearchTargets.Annotation, i_searchInfo);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
					string.Empty);
			}

			return;
		}

		/// <summary>
		/// 動的検索情報と 前回の検索情報を退避する初期化
		/// </summary>
		internal void InitializeCurrentData()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

				// 同じ変数に対して複数のスレッドがアクセスする際のための排他制御を行う
				lock (s_pointerLock)
				{
					// Resetting both pointers to Empty makes the next taskManageSearcher run start
					// a new search, since continuing needs a non-Empty current pointer.
					m_currentPointer = DT_SEARCH_POINTER.Empty;
					m_firstPointer = DT_SEARCH_POINTER.Empty;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
			}

			return;
		}

		/// <summary>
		/// もし 処理が失敗した時は、前回の検索情報を初期に登録する
		/// </summary>
		internal void InitializeRewinderPointer()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					"CDtSearchManager.InitializeRewinderPointer", string.Empty);

				// 同じ変数に対して複数のスレッドがアクセスする際のための排他制御を行う
				lock (s_pointerLock)
				{
					// Clears the pointer used to rewind handwritten-text state when a new search
					// is cancelled or finds nothing.
					m_newSearchRewinderPointer = DT_SEARCH_POINTER.Empty;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(
					"CDtSearchManager.InitializeRewinderPointer", string.Empty);
			}

			return;
		}

		/// <summary>
		/// 検索データ情報を渡して,検索を開始する
		/// </summary>
		/// <param name="i_data">検索データ情報</param>
		/// <param name="i_pageCount">ページ数</param>
		/// <param name="i_currentPageIndex">基準ページインデックス</param>
		internal void DoSearch(
			CDtSearchData i_data,
			int i_pageCount,
			int i_currentPageIndex)
		{
			// Blocks the caller until the started task has registered its cancel callback and
			// signalled m_manageTaskHandle, so a Cancel issued right after this returns reaches
			// that task; the search itself continues in the background on a clone of the data.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
					"Argument = {0}, {1}",
					i_data,
					i_pageCount);

				// m_pageCount is assigned before the property so the start page is range-checked
				// against the new count.
				m_pageCount = i_pageCount;
				this.CurrentSearchPageNumber = i_currentPageIndex;

				// タスクが検索処理の前に終了するのを避けるために
				// 検索データ情報は複製を渡す
				m_searchManageTask = Task.Factory.StartNew(
					taskManageSearcher, i_data.CloneCurrentValue());

				// 操作可能になるまで待機する
				m_manageTaskHandle.WaitOne();
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
			}

			return;
		}

		/// <summary>
		/// 処理を停止する
		/// </summary>
		/// <returns>停止する要求を送らせたのかどうか</returns>
		internal bool Cancel()
		{
			bool isRequestCancel = false;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

				// Only a task that is waiting or running is cancelled; for a finished task nothing
				// is touched and false is returned.
				if (m_searchManageTask != null)
				{
					switch (m_searchManageTask.Status)
					{
						case TaskStatus.WaitingForActivation:
						case TaskStatus.WaitingToRun:
						case TaskStatus.Running:
							// The page event is set first so a search blocked in the
							// page-readiness loop wakes up and can see the flag.
							m_searchPageEventWaitHandle.Set();
							// Cancelling fires the callback registered in taskManageSearcher,
							// which sets that run's isCanceled flag. The source is then disposed
							// and replaced, so the next DoSearch registers on a fresh, uncancelled
							// token.
							m_searchCancelToken.Cancel();
							m_searchCancelToken.Dispose();
							m_searchCancelToken = new CancellationTokenSource();

							isRequestCancel = true;
							break;

						default:
							break;
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", isRequestCancel);
			}

			return isRequestCancel;
		}

		/// <summary>
		/// 登録された処理順に従い 実際に処理を呼ぶ メソッド
		/// </summary>
		/// <param name="i_sourceNumber">元の番号</param>
		/// <param name="i_searchDirection">検索方向</param>
		/// <param name="i_isCircle">検索が繰り返しているかどうか</param>
		/// <param name="i_minNumber">最小値</param>
		/// <param name="i_maxNumber">最大値</param>
		/// <returns>処理された結果の番目</returns>
		private int getDirectedNumber(int i_sourceNumber, DtSearchDirection i_searchDirection, bool i_isCircle, int i_minNumber, int i_maxNumber)
		{
			// taskSearcher calls this with wrap-around off and checks 0 <= result < count itself,
			// so a step past either end counts as no further hit on that page.
			int returnNumber = int.MinValue;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
					"Argument = {0}, {1}, {2}, {3}, {4}",
					i_sourceNumber,
					i_searchDirection,
					i_isCircle,
					i_minNumber,
					i_maxNumber);

				// Direction None returns the source value unchanged.
				int index = i_sourceNumber;
				if (i_searchDirection == DtSearchDirection.Next)
				{
					// 次を検索
					++index;
					// i_maxNumber is exclusive: with min 0 and max 3, Next from 2 gives 3 without
					// wrap-around and 0 with it.
					if (i_isCircle && i_maxNumber <= index)
					{
						index = i_minNumber;
					}
				}
				else if (i_searchDirection == DtSearchDirection.Previous)
				{
					// 前を検索
					--index;
					// With min 0 and max 3, Previous from 0 gives -1 without wrap-around and 2
					// with it.
					if (i_isCircle && index < i_minNumber)
					{
						index = i_maxNumber - 1;
					}
				}

				if (i_minNumber <= index || index <= i_maxNumber)
				{
					returnNumber = index;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", returnNumber);
			}

			return returnNumber;
		}

		/// <summary>
		/// 検索の順をとる メソッド
		/// </summary>
		/// <param name="i_searchOption">検索オプション</param>
		/// <param name="i_searchDirection">検索方向</param>
		/// <param name="i_startPointer">開始ポインタ</param>
		/// <param name="i_limitPointer">制限ポインタ</param>
		/// <returns>検索の順をポインタリスト</returns>
		private IList<DT_SEARCH_POINTER> getSearchOrder(
			DtSearchOption i_searchOption,
			DtSearchDirection i_searchDirection,
			DT_SEARCH_POINTER i_startPointer, DT_SEARCH_POINTER i_limitPointer)
		{
			List<DT_SEARCH_POINTER> orderList = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
					"Argument = {0}, {1}, {2}, {3}",
					i_searchOption, i_searchDirection, i_startPointer, i_limitPointer);

				// 索引を検索
				DT_SEARCH_POINTER startPointer = i_startPointer;
				DT_SEARCH_POINTER limitPointer = i_limitPointer;

				if (i_searchDirection != DtSearchDirection.None)
				{
					// Targets come in the order Enum.GetValues returns them, which is sorted by
					// value, minus None; that order decides which target is searched first on a
					// page.
					IList<DtSearchTargets> targets = new List<DtSearchTargets>();
					foreach (DtSearchTargets searchTarget
						in Enum.GetValues(typeof(DtSearchTargets)))
					{
						targets.Add(searchTarget);
					}
					targets.Remove(DtSearchTargets.None);

					// もし手書きテキストをチェックしない場合は追加しない
					if ((i_searchOption & DtSearchOption.IncludeAnnotation) == 0)
					{
						// Without the IncludeAnnotation flag, annotation pointers are left out of
						// the order entirely.
						targets.Remove(DtSearchTargets.Annotation);
					}

					int startIndex = int.MinValue;
					int limitIndex = int.MinValue;

					// 現在のページを探す
					int currentPage = m_currentSearchPageNumber;
					// A continued search starts from the page of the stored pointer; a new search
					// uses m_currentSearchPageNumber, which is int.MinValue after an out-of-range
					// start and then matches no page.
					if (!startPointer.Equals(DT_SEARCH_POINTER.Empty))
					{
						currentPage = startPointer.PageNumber;
					}

					// 索引を検索
					int index = 0;
					// One pointer per page and target in page order: with 3 pages and targets A
					// and B the list is p0A, p0B, p1A, p1B, p2A, p2B, positions 0 to 5.
					List<DT_SEARCH_POINTER> pointerList = new List<DT_SEARCH_POINTER>();
					for (int pageCount = 0; pageCount < m_pageCount; pageCount++)
					{
						foreach (DtSearchTargets currentTarget in targets)
						{
							// 新規
							DT_SEARCH_POINTER pointer = DT_SEARCH_POINTER.Empty;
							pointer.PageNumber = pageCount;
							pointer.SearchTarget = currentTarget;
							pointer.SearchDirection = i_searchDirection;

							// 検索ポインタを探す
							if ((startIndex < 0) && (currentPage == pageCount))
							{
								// With no stored target, the first target on the start page
								// becomes the start. Otherwise only the stored target does, and it
								// inherits the stored Count and Index so taskSearcher resumes
								// after the last hit instead of at the top of the page.
								if (startPointer.SearchTarget == DtSearchTargets.None)
								{
									// 検索ポインタが無し
									startIndex = index;

								}
								else if (startPointer.SearchTarget == currentTarget)
								{
									// 現在見ているページの検索ポインタ
									pointer.Count = startPointer.Count;
									pointer.Index = startPointer.Index;

									startIndex = index;
								}
							}

							if ((limitIndex < 0)
								&& (limitPointer.PageNumber == pageCount)
								&& (limitPointer.SearchTarget == currentTarget))
							{
								// The limit is the first hit of the current run; its Index goes
								// into LimitIndex so taskSearcher treats arriving at that hit
								// again as no hit.
								pointer.LimitIndex = limitPointer.Index;

								limitIndex = index;
							}

							pointerList.Add(pointer);

							++index;
						}
					}

					if (i_searchDirection == DtSearchDirection.Previous)
					{
						// Reversal mirrors positions: with 6 entries, position 2 becomes 5 - 2 =
						// 3.
						pointerList.Reverse();

						if (0 <= startIndex)
						{
							startIndex = (index - 1) - startIndex;

							if (startPointer.Equals(DT_SEARCH_POINTER.Empty))
							{
								// 新規検索の場合, その先頭に位置する索引に合わせる
								int startPageNumber =
									pointerList[startIndex].PageNumber;

								// A new Previous search starts at the first entry of its page in
								// reversed order. With pages 0 to 2, targets A and B and start
								// page 1, the mirrored start is 3 (p1A); stepping back, p1B at 2
								// shares the page and p2A at 1 does not, so the start becomes 2
								// (p1B).
								--startIndex;
								for (; 0 <= startIndex; --startIndex)
								{
									if (pointerList[startIndex].PageNumber != startPageNumber)
									{
										break;
									}
								}

								++startIndex;
							}
						}

						if (0 <= limitIndex)
						{
							limitIndex = (index - 1) - limitIndex;
						}
					}

					// もし 索引の値が 無効の場合は 全検索.もし0目ので, 制限目と異なるなら 全検索
					if ((startIndex < 0 || (startIndex == 0 && startIndex != limitIndex)))
					{
						// 全検索
						orderList = pointerList;
					}
					// もし 制限目の番目が 存在しない　または 
					// 開始目法が制限目法より小さいなら 指定範囲だけの検索
					else if (limitIndex < 0)
					{
						// With no limit, the order runs from the start to the end of the list and
						// does not wrap around to the entries before the start.
						orderList = new List<DT_SEARCH_POINTER>(
							pointerList.GetRange(startIndex, index - (startIndex)));
					}
					else if (startIndex < limitIndex)
					{
						// The limit entry is excluded: start 2 and limit 5 give entries 2, 3 and
						// 4.
						orderList = new List<DT_SEARCH_POINTER>(
							pointerList.GetRange(startIndex, limitIndex - (startIndex)));
					}
					else
					{
						// Reached when the start is at or after the limit; when both are the same
						// entry, that pointer carries both the resume Index and the LimitIndex, so
						// taskSearcher stops on that page when it comes back to the first hit.
						orderList = new List<DT_SEARCH_POINTER>(
							pointerList.GetRange(startIndex, index - (startIndex)));
					}
				}
				else
				{
					// 検索情報を更新するため, ポインタを作る
					startPointer.SearchDirection = DtSearchDirection.None;
					// Direction None asks only to redisplay the stored hit, so that single pointer
					// is returned with its direction cleared.
					orderList = new List<DT_SEARCH_POINTER>()
					{
						startPointer,
					};
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", orderList);
			}

			return orderList;
		}
		#endregion // 内部メソッド

		#region private event

		/// <summary>
		/// 起動された場合
		/// </summary>
		/// <param name="i_searchData">検索データ</param>
		/// <param name="i_isContinuousSearch">継続的な検索かどうか</param>
		private void onStarted(CDtSearchData i_searchData, bool i_isContinuousSearch)
		{
			// Dispatcher.Invoke runs the handlers on the UI thread and blocks the search task
			// until they return.
			if ((SearchStarted != null) && (i_searchData != null))
			{
				// UIスレッドに同期させる
				m_uiDispatcher.Invoke(SearchStarted, i_searchData, i_isContinuousSearch);
			}
			return;
		}

		/// <summary>
		/// 完了になる場合
		/// </summary>
		/// <param name="i_searchData">検索データ</param>
		/// <param name="i_result">検索の結果</param>
		private void onFinished(CDtSearchData i_searchData, DtSearchResults i_result)
		{
			// m_searchException is cleared at the start of each run and set only in its catch
			// block, so handlers receive an exception only with the Error result.
			if ((SearchFinished != null) && (i_searchData != null))
			{
				// UIスレッドに同期させる
				m_uiDispatcher.Invoke(SearchFinished, i_searchData, i_result, m_searchException);
			}
			return;
		}

		/// <summary>
		/// キャンセルされる場合
		/// </summary>
		/// <param name="i_searchData">検索データ</param>
		private void onCanceled(CDtSearchData i_searchData)
		{
			this.onFinished(i_searchData, DtSearchResults.Cancel);
			return;
		}

		/// <summary>
		/// エラーが発生する場合
		/// </summary>
		/// <param name="i_searchData">検索データ</param>
		private void onError(CDtSearchData i_searchData)
		{
			this.onFinished(i_searchData, DtSearchResults.Error);
			return;
		}

		/// <summary>
		/// 検索の進捗が変化した場合
		/// </summary>
		/// <param name="i_searchData">検索データ</param>
		/// <param name="i_pageNumber">検索されたページの番号</param>
		/// <param name="i_currentProgress">現在の進捗</param>
		/// <param name="i_completeProgress">進捗が完了</param>
		private void onProgressChanged(CDtSearchData i_searchData, int i_pageNumber, int i_currentProgress, int i_completeProgress)
		{
			if (SearchProgressChanged != null)
			{
				// Progress counts the current entry as reached: entry 4 of 10 gives (4 + 1) * 100
				// / 10 = 50, and the last entry gives 100. The divisor is the order length, which
				// is at least 1 whenever the search loop calls this.
				int value = ((i_currentProgress + 1) * PROGRESS_COMPLETE_VALUE) / i_completeProgress;

				// UIスレッドに同期させる
				m_uiDispatcher.Invoke(
					SearchProgressChanged, i_searchData,
					value, i_pageNumber, m_pageCount);
			}
			return;
		}

		/// <summary>
		/// 検索が見つかったときのイベント
		/// </summary>
		/// <param name="i_searchData">検索データ</param>
		/// <param name="i_target">検索ターゲット</param>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_foundObject">見つかったオブジェクト</param>
		private void onSearchFound(CDtSearchData i_searchData, DtSearchTargets i_target, int i_pageNumber, object i_foundObject)
		{
			// Raised from the task running taskSearcher for each hit, before that hit is stored as
			// the current pointer.
			if (SearchFound != null)
			{
				// UIスレッドに同期させる
				m_uiDispatcher.Invoke(
					SearchFound, i_searchData,
					i_target, i_pageNumber, i_foundObject);
			}
			return;
		}

		#endregion // private event

		#region private task

		/// <summary>
		/// 検索を処理するタスクを処理する
		/// </summary>
		/// <param name="i_state">検索データのオブジェクト</param>
		private void taskManageSearcher(object i_state)
		{
			// Begin the search
			CDtSearchData searchData = null;

			// タスクが中断されたかどうか.
			// 派生の処理からタスク停止要請が来た場合は true になり, 停止する
			bool isCanceled = false;
			// Registered on the token source current at this moment; Cancel replaces the source
			// after cancelling it, so the next run registers on a fresh one. The callback runs on
			// the cancelling thread, the flag is read between steps, and the signal right after
			// this releases DoSearch.
			m_searchCancelToken.Token.Register(() =>
			{
				isCanceled = true;
			});

			// set the flag that handle the outside from
			m_manageTaskHandle.Set();

			// 検索ポインタを元に戻すタスク
			Task restoreTask = null;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
					"Argument = {0}",
					i_state);

				// 処理結果を格納する
				m_searchException = null;

				// 前回の検索を継続する場合はtrue,　そうでない場合はfalse
				bool isContinuousSearch = false;

				// 検索情報を作成 && もし 検索方法が変わったら true 標準情報を読み出し
				searchData = i_state as CDtSearchData;
				// These locals stay Empty for a new search, so getSearchOrder gets Empty start and
				// limit pointers and picks the start from the page given to DoSearch.
				DT_SEARCH_POINTER currentPointer = DT_SEARCH_POINTER.Empty;
				DT_SEARCH_POINTER firstPointer = DT_SEARCH_POINTER.Empty;

				DT_SEARCH_POINTER searchPointer = DT_SEARCH_POINTER.Empty;
				// Continuing needs search data that IsSame finds equal to the data of the last
				// successful run, plus a stored hit. The first hit is reused as a limit only when
				// the direction is unchanged, so reversing direction searches on without a stop
				// point.
				if (searchData.IsSame(m_currentSearchData))
				{
					// 同じ変数に対して複数のスレッドがアクセスする際のための排他制御を行う
					lock (s_pointerLock)
					{
						currentPointer = m_currentPointer;
						if (m_firstPointer.SearchDirection == searchData.SearchDirection)
						{
							firstPointer = m_firstPointer;
						}
					}

					if (!currentPointer.Equals(DT_SEARCH_POINTER.Empty))
					{
						isContinuousSearch = true;
					}
				}
				else
				{
					// 検索方向がNoneの場合はUIを再描画してるだけなので
					// 前の情報を検索する必要は無い
					if (searchData.SearchDirection == DtSearchDirection.None)
					{
						// Returns without raising any event; the finally block still runs.
						return;
					}
				}

				// 検索指示により,ページの番号を決める
				IList<DT_SEARCH_POINTER> searchOrder = this.getSearchOrder(
					searchData.SearchOption, searchData.SearchDirection,
					currentPointer, firstPointer);

				// 検索順が 存在する場合は
				if (searchOrder != null)
				{
					// 初期のページ番号
					int currentHitPage = int.MinValue;

					// 検索初期化
					this.onStarted(searchData, isContinuousSearch);

					// 検索ポインタを保存
					m_searcherSearchData = searchData;

					for (int searchRankIndex = 0, maxSearchRank = searchOrder.Count;
							searchRankIndex < maxSearchRank;
							searchRankIndex++)
					{
						// 外部で終了をしようするとしてるのかどうか
						if (isCanceled)
						{
							break;
						}

						// On each page change, progress is reported, then the loop asks the check
						// handler again after every signal of the page event from UpdateSearchPage
						// or Cancel, reporting progress each time.
						if (currentHitPage != searchOrder[searchRankIndex].PageNumber)
						{
							// ページが変わったら
							currentHitPage = searchOrder[searchRankIndex].PageNumber;

							// 検索準備
							this.onProgressChanged(m_searcherSearchData, currentHitPage, searchRankIndex, maxSearchRank);

							// ページがレンダリング準備される前は, 次のページに行く
							while ((m_searchPageChecakHandler != null)
								&& !m_searchPageChecakHandler(currentHitPage)
								&& !isCanceled)
							{
								// 検索準備
								this.onProgressChanged(m_searcherSearchData, currentHitPage, searchRankIndex, maxSearchRank);

								// 整理中のページに該当する場合は, 次をクリアするまで待機
								m_searchPageEventWaitHandle.WaitOne();
							}

							// 外部で終了をしようするとしてるのかどうか
							if (isCanceled)
							{
								break;
							}
						}

						// Blocks until taskSearcher finishes on its scheduler; an exception inside
						// it arrives here as an AggregateException and ends the run through the
						// catch below.
						searchPointer = this.dispatchSearchProcessing(searchOrder[searchRankIndex]);

						// 目が違えば 抜出す
						if (!searchPointer.Equals(DT_SEARCH_POINTER.Empty))
						{
							break;
						}
					}
				}

				// 前回にポインタがあり, 処理に失敗した場合は 元の状態に戻す
				if (isContinuousSearch && searchPointer.Equals(DT_SEARCH_POINTER.Empty))
				{
					// A continued search that found nothing rewinds to the previous hit by
					// recounting its page with the previous search data; a handwritten-text rewind
					// runs on the captured scheduler like handwritten-text searches, and the
					// rewind task is awaited in the finally block.
					if (searchData.SearchDirection != DtSearchDirection.None)
					{
						restoreTask = new Task(this.taskRewinder, currentPointer);

						if (currentPointer.SearchTarget == DtSearchTargets.Manuscript)
						{
							// からく文字列情報側の場合は
							// その処理対象のスレッドと合わせる
							restoreTask.Start(m_manuscriptSearcherScheduler);
						}
						else
						{
							restoreTask.Start();
						}
					}
					else
					{
						// Noneの場合は,検索中断とする
						// Noneの場合は,検索によって,検索情報が消える事を避ける
						isCanceled = true;
					}
				}

				// 検索完了
				if (isCanceled)
				{
					// 検索を続行していない場合は,新しい検索を作る
					if (!isContinuousSearch)
					{
						// キャンセルの場合の検索戻し情報とされた情報
						DT_SEARCH_POINTER newSearchRewinderPointer = DT_SEARCH_POINTER.Empty;

						// 同じ変数に対して複数のスレッドがアクセスする際のための排他制御を行う
						lock (s_pointerLock)
						{
							// A cancelled new search rewinds handwritten-text state to the hit of
							// the last successful search, if there was one, and then clears the
							// stored pointers so the next call starts fresh.
							newSearchRewinderPointer = m_newSearchRewinderPointer;
						}

						// 手書テキストの情報 以外の情報は, 戻される必要がない
						if (!newSearchRewinderPointer.Equals(DT_SEARCH_POINTER.Empty)
							&& (newSearchRewinderPointer.SearchTarget == DtSearchTargets.Manuscript))
						{
							// キャンセルになる時, 検索戻しを行う
							restoreTask = new Task(this.taskRewinder, newSearchRewinderPointer);
							restoreTask.Start(m_manuscriptSearcherScheduler);
						}

						this.InitializeCurrentData();
					}

					this.onCanceled(searchData);
				}
				else
				{
					// 検察結果により,　検索ポイントの決まる
					DtSearchResults searchResult = DtSearchResults.NotFound;

					if (!searchPointer.Equals(DT_SEARCH_POINTER.Empty))
					{
						searchResult = DtSearchResults.Found;

						if (searchPointer.SearchDirection != DtSearchDirection.None)
						{
							// 検索を行うポインタが見つかった場合は, そのポインタに更新する
							// 同じ変数に対して複数のスレッドがアクセスする際のための排他制御を行う
							lock (s_pointerLock)
							{
								// A real hit becomes the current pointer with its limit cleared,
								// so a later continuation is not cut short by this run's limit.
								// The first hit of a run is kept as the stop point for
								// continuations in the same direction. A redisplay with direction
								// None leaves all of these unchanged.
								m_currentPointer = searchPointer;
								m_currentPointer.LimitIndex = int.MinValue;

								if (firstPointer.Equals(DT_SEARCH_POINTER.Empty))
								{
									m_firstPointer = searchPointer;
								}

								// 検索戻しポインタを更新する値として退避
								m_newSearchRewinderPointer = m_currentPointer;
							}

							// Kept for the IsSame check of the next run; the page field is written
							// directly, so the range check in the property setter is not applied.
							m_currentSearchData = m_searcherSearchData;
							m_currentSearchPageNumber = searchPointer.PageNumber;
						}
					}
					else
					{
						// Completed means a continued search ran out of entries without a new hit;
						// NotFound means a new search found nothing.
						if (isContinuousSearch)
						{
							// 検索継続をしておいた時に, 戻される検索ポインタが無し場合は完了
							searchResult = DtSearchResults.Completed;
						}
						else
						{
							// キャンセルの場合の検索戻し情報とされた情報
							DT_SEARCH_POINTER newSearchRewinderPointer = DT_SEARCH_POINTER.Empty;

							// 同じ変数に対して複数のスレッドがアクセスする際のための排他制御を行う
							lock (s_pointerLock)
							{
								newSearchRewinderPointer = m_newSearchRewinderPointer;
							}

							// 手書テキストの情報 以外の情報は, 戻される必要がない
							if (!newSearchRewinderPointer.Equals(DT_SEARCH_POINTER.Empty)
								&& (newSearchRewinderPointer.SearchTarget == DtSearchTargets.Manuscript))
							{
								// キャンセルになる時, 検索戻しを行う
								restoreTask = new Task(this.taskRewinder, newSearchRewinderPointer);
								// Same handwritten-text rewind as for a cancelled new search.
								restoreTask.Start(m_manuscriptSearcherScheduler);
							}
						}

						// 結果による初期化
						this.InitializeCurrentData();
					}

					// 完了と見る
					this.onFinished(searchData, searchResult);
				}
			}
			catch (Exception exception)
			{
				// Any exception ends the run with the Error result, and the exception is kept so
				// the finished event can pass it on.
				CDtDefines.LOGGER.LogErrorException(exception);

				// 例外処理を保持
				m_searchException = exception;

				// 例外と見る
				this.onError(searchData);
			}
			finally
			{
				if (restoreTask != null)
				{
					// 有終 確保された値を使ってるとしてる他のタスクを取り上げてから終了する
					try
					{
						// Waits for the rewind so it ends before this task completes, even though
						// the finished event has already been raised; its errors are logged and
						// not rethrown.
						restoreTask.Wait();
					}
					catch (AggregateException exception)
					{
						CDtDefines.LOGGER.LogErrorException(exception);
					}

					restoreTask.Dispose();
				}

				CDtDefines.LOGGER.LogLocalFunctionEnd(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
			}

			return;
		}

		/// <summary>
		/// 検索ポインタを元の配置で戻す
		/// </summary>
		/// <param name="i_state">検索ポインタ値が入っているオブジェクト</param>
		private void taskRewinder(object i_state)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
					"Argument = {0}",
					i_state);

				// The pointer arrives boxed as task state. Calling the count delegate for its page
				// with m_currentSearchData rebuilds the per-page state the delegates keep, such as
				// m_searchedItems for annotations; the returned count is discarded.
				DT_SEARCH_POINTER pointer = (DT_SEARCH_POINTER)i_state;
				DtSearchTargets searchTarget = pointer.SearchTarget;
				int pageNumber = pointer.PageNumber;

				if (m_getSearchCount.ContainsKey(searchTarget)
					&& (m_getSearchCount[searchTarget] != null))
				{
					// 退避しておいたの検索されたターゲットの数を取ってくる
					m_getSearchCount[searchTarget](pageNumber, m_currentSearchData);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
			}

			return;
		}

		/// <summary>
		/// 検索を処理するタスクを処理する
		/// </summary>
		/// <param name="i_state">検索ポインターのオブジェクト</param>
		/// <returns>検索ポインタ</returns>
		private DT_SEARCH_POINTER taskSearcher(object i_state)
		{
			DT_SEARCH_POINTER returnSearchPointer = DT_SEARCH_POINTER.Empty;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
					"Argument = {0}",
					i_state);

				DT_SEARCH_POINTER searchPointer = (DT_SEARCH_POINTER)i_state;
				DtSearchTargets searchTarget = searchPointer.SearchTarget;
				int pageNumber = searchPointer.PageNumber;
				DtSearchDirection searchDirection = searchPointer.SearchDirection;

				bool isDoSearch = false;

				// 検索オブジェクトのカウントが取得してない なら
				if (searchPointer.Count <= 0)
				{
					// Empty pointers carry int.MinValue as Count, so a page not yet counted is
					// counted now, while a resumed handwritten-text pointer with a positive Count
					// reuses it.
					isDoSearch = true;
				}

				// アノテーションの場合は, 常に再計算にする
				if (searchTarget == DtSearchTargets.Annotation)
				{
					// An annotation pointer is recounted each time because the default count
					// delegate rebuilds m_searchedItems, which getSearchInfo reads.
					isDoSearch = true;
				}

				// 標準検索の方向が無い なら
				if (searchDirection == DtSearchDirection.None)
				{
					isDoSearch = true;
				}

				// ある処理結果を参照して 検索
				if (isDoSearch
					&& m_getSearchCount.ContainsKey(searchTarget)
					&& (m_getSearchCount[searchTarget] != null))
				{
					// 索引数
					int count = m_getSearchCount[searchTarget](pageNumber, m_searcherSearchData);
					// For a redisplay, a changed count means the stored hit no longer matches, so
					// the pointer is dropped and nothing is reported.
					if (searchDirection == DtSearchDirection.None)
					{
						if (searchPointer.Count != count)
						{
							// 現材では存在しないオブジェクトを処理中の場合は, 無視する
							searchPointer = DT_SEARCH_POINTER.Empty;
						}
					}
					else
					{
						// 取得したページの検索数
						searchPointer.Count = count;

						if ((0 < searchPointer.Count) && (searchPointer.Index < 0))
						{
							// 先頭の索引がまだ決まっていない場合は, 初期化
							searchPointer.Index = -1;

							if (searchPointer.SearchDirection == DtSearchDirection.Previous)
							{
								// A fresh pointer gets Index -1 for Next or count for Previous, so
								// the step below lands on 0 or count - 1; with 4 hits, Next starts
								// at 0 and Previous at 3.
								searchPointer.Index = count;
							}

							// 検索する数に合う索引の制限を行う
							if (count <= searchPointer.LimitIndex)
							{
								// A limit beyond the page's current count is pulled back to the
								// last hit: a limit of 5 with 3 hits becomes 2.
								searchPointer.LimitIndex = count - 1;
							}
						}
					}
				}

				// Steps one hit without wrap-around; a step past either end leaves the index
				// outside 0 to Count - 1, so this entry returns Empty and the manager moves to the
				// next one. With 3 hits and Index 2, Next gives 3.
				if (0 < searchPointer.Count)
				{
					// 処理方向
					if (searchDirection != DtSearchDirection.None)
					{
						// 新規の場合は index を得る必要がない
						searchPointer.Index = this.getDirectedNumber(
							searchPointer.Index, searchDirection, false, 0, searchPointer.Count);
					}

					// もし 有効な索引なら (未検索の場合は, 0になる)
					if ((0 <= searchPointer.Index) && (searchPointer.Index < searchPointer.Count))
					{
						// Arriving at LimitIndex means the run has come back to its first hit, so
						// this entry reports no hit.
						if ((searchDirection != DtSearchDirection.None)
							&& (searchPointer.Index == searchPointer.LimitIndex))
						{
							// 制限の索引に達した場合は 見つからなかったとする
							returnSearchPointer = DT_SEARCH_POINTER.Empty;
						}
						else
						{
							// A null info object also counts as no hit; a non-null one is reported
							// through SearchFound before the pointer is returned.
							object findObject = null;
							if (m_getSearchInfo.ContainsKey(searchTarget)
								&& (m_getSearchInfo[searchTarget] != null))
							{
								// 一段階検索情報を総得る
								findObject = m_getSearchInfo[searchTarget](pageNumber, searchPointer.Index);
							}

							// 検索が見つかった場合
							if (findObject != null)
							{
								this.onSearchFound(m_searcherSearchData, searchTarget, pageNumber, findObject);
								returnSearchPointer = searchPointer;
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", returnSearchPointer);
			}

			return returnSearchPointer;
		}

		/// <summary>
		/// 処理するターゲットを渡して処理を依頼する
		/// </summary>
		/// <param name="i_state">検索するポインタ</param>
		/// <returns>検索ポインタ</returns>
		private DT_SEARCH_POINTER dispatchSearchProcessing(DT_SEARCH_POINTER i_state)
		{
			DT_SEARCH_POINTER returnSearchPointer = DT_SEARCH_POINTER.Empty;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
					"Argument = {0}",
					i_state);

				// The task runs on the captured synchronization-context scheduler for handwritten
				// text and on the default scheduler otherwise; reading Result blocks this worker
				// until it completes.
				using (Task<DT_SEARCH_POINTER> task =
					new Task<DT_SEARCH_POINTER>(
						taskSearcher, i_state, m_searcherShutdownToken.Token))
				{
					if (i_state.SearchTarget == DtSearchTargets.Manuscript)
					{
						// 手書きテキストの場合は タスクを処理するスレッドを指定する
						task.Start(m_manuscriptSearcherScheduler);
					}
					else
					{
						task.Start();
					}

					returnSearchPointer = task.Result;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(
					this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", returnSearchPointer);
			}

			return returnSearchPointer;
		}

		#endregion task

		#region survey methods

		/// <summary>
		/// 手書きテキストの検索件数を開示げする メソッド
		/// </summary>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_searchData">検索データ情報</param>
		/// <returns>手書きテキストの検索件数</returns>
		private int getManuscriptSearchCount(int i_pageNumber, CDtSearchData i_searchData)
		{
			int count = 0;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(
					"CDtSearchManager.getManuscriptSearchCount",
					"Argument1 = {0} : Argument2 = {1}",
					i_pageNumber,
					i_searchData);

				// Returns 0 when the search data or the facade is missing.
				if (i_searchData != null)
				{
					// 手書きテキストのオプションを作る
					IList<string> optimizedWordList = new List<string> { i_searchData.SearchWord };
					DtSearchMode optimizedMode = i_searchData.SearchMode;
					// The IncludeAnnotation flag is cleared only in this local copy before the
					// options reach the facade; the search data itself is not changed.
					DtSearchOption optimizedOption = i_searchData.SearchOption;

					// アノテーションの場合は, 追加処理
					optimizedOption &= ~DtSearchOption.IncludeAnnotation;

					if (m_pdfModelFacade != null)
					{
						count = m_pdfModelFacade.GetManuscriptSearchCount(
							i_pageNumber, optimizedWordList, optimizedMode, optimizedOption);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(
					"CDtSearchManager.getManuscriptSearchCount",
					"Return = {0}",
					count);
			}

			return count;
		}

		/// <summary>
		/// 手書きテキストの検索情報を取得する
		/// </summary>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_wordIndex">手書きテキストの靴道単語の索引</param>
		/// <returns>手書きテキストの検索情報</returns>
		private CDtTextSelectionPropertySettings getManuscriptSearchInfo(int i_pageNumber, int i_wordIndex)
		{
			CDtTextSelectionPropertySettings foundObject = null;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(
					"CDtSearchManager.getManuscriptSearchInfo",
					"Argument1 = {0} : Argument2 = {1}",
					i_pageNumber,
					i_wordIndex);

				if (m_pdfModelFacade != null)
				{
					// The page number is only logged; the facade receives the hit index alone.
					foundObject = m_pdfModelFacade.GetManuscriptSearchInfo(i_wordIndex);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(
					"CDtSearchManager.getManuscriptSearchInfo",
					"Return = {0}",
					foundObject);
			}

			return foundObject;
		}

		/// <summary>
		/// アノテーションの検索件数を開示げする メソッド
		/// </summary>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_searchData">検索データ情報</param>
		/// <returns>手書きテキストの検索件数</returns>
		private int getSearchCount(int i_pageNumber, CDtSearchData i_searchData)
		{
			int count = 0;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(
					"CDtSearchManager.getSearchCount",
					"Argument1 = {0} : Argument2 = {1}",
					i_pageNumber,
					i_searchData);

				if (i_searchData != null)
				{
					IList<string> searchWordList = new List<string>();
					// Only Exact mode puts the word into the list; in any other mode the list
					// stays empty, so no comment matches and the count is 0.
					if (i_searchData.SearchMode == DtSearchMode.Exact)
					{
						searchWordList.Add(i_searchData.SearchWord);
					}

					// 大文字と小文字の区別
					CompareOptions compareOptions = CompareOptions.None;
					// Case, kana type and width are each ignored unless the matching option flag
					// is set; with none of the flags set, all three are ignored.
					if (!i_searchData.SearchOption.HasFlag(DtSearchOption.CaseSensitive))
					{
						compareOptions |= CompareOptions.IgnoreCase;
					}

					// カタカナの区別
					if (!i_searchData.SearchOption.HasFlag(DtSearchOption.NotIgnoreKanaType))
					{
						compareOptions |= CompareOptions.IgnoreKanaType;
					}

					// 全角と半角の区別
					if (!i_searchData.SearchOption.HasFlag(DtSearchOption.NotIgnoreWidth))
					{
						compareOptions |= CompareOptions.IgnoreWidth;
					}

					// 手書きテキスト 及び ハイライトは, 除外する
					IList<AnnotationTypes> excludeAnnotationTypes = new List<AnnotationTypes>
						{
							AnnotationTypes.Ink,
							AnnotationTypes.Marker,
						};

					// Matching is a substring test with the current UI culture's
					// CompareInfo.IndexOf under these options.
					CompareInfo compare = CultureInfo.CurrentUICulture.CompareInfo;

					// 元のコレクションを複製して検索する
					IList<CDtAbstractAnnotationInfo> foundAnnotations =
						new List<CDtAbstractAnnotationInfo>(m_annotationSourceCollection);

					// The result replaces m_searchedItems, sorted by location with the source
					// manager's comparer, so getSearchInfo indexes into the list from the last
					// count call whatever page it is given.
					m_searchedItems =
						foundAnnotations
						.Where(
						a =>
							// ページが合致しているかどうか
							i_pageNumber.Equals(a.PageNumber)
							// 手書きテキスト 及び ハイライトは, 除外する
							&& !excludeAnnotationTypes.Contains(a.AppAnnotationType)
							// 一のアノテーションの中で
							// 一つのアノテーションのコメントが対象の単語である
							&& CDtAnnotationUIUtility
								.GetAnnotationCommentStrings(a)
								.Any(
									c => searchWordList
										.Any(w => 0 <= compare.IndexOf(c, w, compareOptions))))
									.OrderBy(a => a, CDtSourceManager.AnnotationComparerByLocation)
									.ToList();

					count = m_searchedItems.Count;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(
					"CDtSearchManager.getSearchCount",
					"Return = {0}",
					count);
			}

			return count;
		}

		/// <summary>
		/// アノテーションの検索情報を取得する
		/// </summary>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_wordIndex">注釈文章の索引</param>
		/// <returns>アノテーションの検索情報</returns>
		private CDtAbstractAnnotationInfo getSearchInfo(int i_pageNumber, int i_wordIndex)
		{
			CDtAbstractAnnotationInfo foundObject = null;

			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(
					"CDtSearchManager.getSearchInfo",
					"Argument1 = {0} : Argument2 = {1}",
					i_pageNumber,
					i_wordIndex);

				// Returns null for an index at or past the end; the page argument is only logged.
				if (i_wordIndex < m_searchedItems.Count)
				{
					foundObject = m_searchedItems[i_wordIndex];
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(
					"CDtSearchManager.getSearchInfo",
					"Return = {0}",
					foundObject);
			}

			return foundObject;
		}
		#endregion // survey methods

		#region private fields

		/// <summary>
		/// 最大制限数
		/// </summary>
		private const int HISTORY_MAX = 10;

		/// <summary>
		/// 是否がdisposeされる
		/// </summary>
		private bool m_disposed;

		/// <summary>
		/// ラム接続
		/// </summary>
		private static object s_lockObject = new object();

		/// <summary>
		/// ページの合計数
		/// </summary>
		private int m_pageCount;

		/// <summary>
		/// 検索されたページの番号
		/// </summary>
		private int m_currentSearchPageNumber;

		/// <summary>
		/// キャンセルを見る ヌン変数
		/// </summary>
		private CancellationTokenSource m_searcherShutdownToken;

		/// <summary>
		/// 現在に検索される 検索データ情報を退避しておく変数
		/// </summary>
		private CDtSearchData m_searcherSearchData;

		/// <summary>
		/// 検索にかかる 取得する処理の辞書, Keyに対しては 検索のターゲット
		/// </summary>
		private IDictionary<DtSearchTargets, GetSearchCountHandler> m_getSearchCount;

		/// <summary>
		/// 検索にかかる 検索された情報を渡す処理の辞書, Keyに対しては 検索のターゲット
		/// </summary>
		private IDictionary<DtSearchTargets, GetSearchInfoHandler> m_getSearchInfo;

		/// <summary>
		/// 手書きの検索スレッドのスケジュル
		/// </summary>
		private TaskScheduler m_manuscriptSearcherScheduler;

		/// <summary>
		/// 検索を行う制御に関するタスク
		/// </summary>
		private Task m_searchManageTask;

		/// <summary>
		/// 検索制御タスクを準備してるかどうかを知らせるイベント
		/// </summary>
		private AutoResetEvent m_manageTaskHandle;

		/// <summary>
		/// 検索を終了させるため
		/// </summary>
		private CancellationTokenSource m_searchCancelToken;

		/// <summary>
		/// UIを操作するスレッドディスパックチャ
		/// </summary>
		private Dispatcher m_uiDispatcher;

		/// <summary>
		/// 現在の検索データ情報
		/// </summary>
		private CDtSearchData m_currentSearchData;

		/// <summary>
		/// ロック対象になるオブジェクト
		/// </summary>
		private static object s_pointerLock = new object();

		/// <summary>
		/// 現在の検索のポインタ
		/// </summary>
		private DT_SEARCH_POINTER m_currentPointer;

		/// <summary>
		/// 連続的な検索を開始する前の最初の検索ポインタ
		/// </summary>
		private DT_SEARCH_POINTER m_firstPointer;

		/// <summary>
		/// 新たに検索を開始する前のポインタを記録しておくための束
		/// </summary>
		private DT_SEARCH_POINTER m_newSearchRewinderPointer;

		/// <summary>
		/// ページ検索の準備ができているかを知らせるイベント
		/// </summary>
		private EventWaitHandle m_searchPageEventWaitHandle;

		/// <summary>
		/// 検索対象になるページチェック
		/// </summary>
		private SearchPageCheckHandler m_searchPageChecakHandler;

		/// <summary>
		/// 検索で発生された例外情報
		/// </summary>
		private Exception m_searchException;

		/// <summary>
		/// 検索ワードの記録
		/// </summary>
		private ObservableCollection<string> m_searchWordHistoryDataCollection;

		/// <summary>
		/// 検索されたオブジェクト値
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "CDtEditorControllerインスタンスが有ったら消えずにいて大丈夫です")]
		private IList<CDtAbstractAnnotationInfo> m_searchedItems;

		/// <summary>
		/// PDF読込モジュールのfacade
		/// </summary>
		private CDtPDFModelFacade m_pdfModelFacade;

		/// <summary>
		/// アノテーションを読み取るコレクション元
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "このクラスでは,プロパティを設定するだけです")]
		private IEnumerable<CDtAbstractAnnotationInfo> m_annotationSourceCollection;

		#endregion // private fields
	}
}
