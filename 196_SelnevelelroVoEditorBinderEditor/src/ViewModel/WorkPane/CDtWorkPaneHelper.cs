/*
 * Bundles four collaborators (an image creator, a cache manager, a layout manager and a zoom
 * calculator) that the matching Create methods build, and forwards most calls to them. The Create
 * methods must run before the forwarding methods, because each forwarder dereferences its field
 * directly and throws NullReferenceException while that field is null. CheckImageCreatorNull,
 * IsCacheManagerNull and IsLayoutManagerNull let callers test this first. Starting and stopping
 * preview creation also passes two gates: the one-shot flag set by InitializeCreatingImage, and
 * view and document state read through the binder status view model. Disposal releases only the
 * image creator, and CalculateViewportSize is a stateless helper that corrects a viewport size for
 * scroll bars.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.Editor.Integrate.Editor;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
	/// <summary>
	/// CDtBinderWorkPaneViewModelの処理支援クラス
	/// IDisposableを実装することで、リソース解放要求への対応を実現する
	/// </summary>
	internal class CDtWorkPaneHelper : IDisposable
	{
		#region メンバ変数

		/// <summary>
		/// Set by Dispose(Boolean) and never cleared, so once it is true, later Dispose calls skip
		/// the release step.
		/// </summary>
		private Boolean m_isDisposed;

		/// <summary>
		/// Supplied by the constructor, passed to each new image creator, and read by
		/// enableImageCreate to decide whether creation may run.
		/// </summary>
		private CDtBinderStatusViewModel m_binderStatusViewModel;

		/// <summary>
		/// プレビューデータ作成処理 保持オブジェクト
		/// </summary>
		private CDtImageCreator m_imageCreator;

		/// <summary>
		/// キャッシュ制御 保持オブジェクト
		/// </summary>
		private CDtCacheManager m_cacheManager;

		/// <summary>
		/// ページレイアウト情報の取得と更新 保持オブジェクト
		/// </summary>
		private CDtLayoutManager m_layoutManager;

		/// <summary>
		/// ズーム倍率の取得と性質判別特化処理 保持オブジェクト
		/// </summary>
		private CDtZoomCalculator m_zoomCalculator;

		/// <summary>
		/// フラグ変数 IsInitializeCreatingImageメソッド呼出し済か否か
		/// </summary>
		private Boolean m_initializeCreateImage;

		#endregion

		#region 公開メソッド - コンストラクタ・デストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		internal CDtWorkPaneHelper(CDtBinderStatusViewModel i_binderStatusViewModel)
		{
			// Only the status view model is stored here; every collaborator field stays null until
			// its Create method is called.
			m_binderStatusViewModel = i_binderStatusViewModel;
		}

		#endregion

		#region 公開メソッド - IDisposableメンバ

		/// <summary>
		/// Standard disposal entry point: it releases managed resources through Dispose(true) and
		/// then tells the runtime not to finalize this object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);

			GC.SuppressFinalize(this);
		}

		#endregion

		#region 非公開メソッド - プレビューデータ作成処理保持オブジェクト操作フレーム - CDtPreviewImageCreator

		/// <summary>
		/// プレビューデータ作成処理保持オフジェクト
		/// </summary>
		internal void CreateImageCreator(EventHandler<CDtCreationCompletedEventArgs> i_eventHandler)
		{
			// Each call replaces m_imageCreator with a fresh creator that shares this helper's
			// status view model.
			m_imageCreator = new CDtImageCreator(m_binderStatusViewModel);
			// The caller's handler is attached to CreationCompleted so that the caller hears about
			// finished creations from this creator.
			m_imageCreator.CreationCompleted += i_eventHandler;
			// The new creator is put into the stopped state without waiting, and
			// StartCreatingImage or UpdateCreatingImage can only restart it after
			// InitializeCreatingImage has run.
			m_imageCreator.StopCreatingImage(false);
		}

		/// <summary>
		/// 描画要求変更通知プロパティ処理保持オフジェクト
		/// </summary>
		internal void CreateLayoutManager()
		{
			// Replaces any previous layout manager, and IsLayoutManagerNull reports false from
			// here on.
			m_layoutManager = new CDtLayoutManager();
		}

		/// <summary>
		/// 描画要求変更通知プロパティ処理保持オフジェクト
		/// </summary>
		internal void CreateCacheManager()
		{
			// Replaces any previous cache manager, and IsCacheManagerNull reports false from here
			// on.
			m_cacheManager = new CDtCacheManager();
		}

		/// <summary>
		/// ズーム計算オブジェクト
		/// </summary>
		internal void CreateZoomCalculator()
		{
			// Replaces any previous zoom calculator; the zoom forwarders below need this call
			// first.
			m_zoomCalculator = new CDtZoomCalculator();
		}

		/// <summary>
		/// プレビューデータ作成要求をCDtPreviewImageCreatorオブジェクトのキューに追加する
		/// </summary>
		/// <param name="i_printPageViewModel">プレビューデータ作成要求対象ページ</param>
		internal void EnqueueCreationRequest(CDtPrintPageViewModel i_printPageViewModel)
		{
			// Throws NullReferenceException if CreateImageCreator has not run or the helper has
			// been disposed; CheckImageCreatorNull can be used to guard this.
			m_imageCreator.EnqueueCreationRequest(i_printPageViewModel);
		}

		/// <summary>
		/// プレビューデータ作成要求をCDtPreviewImageCreatorから取得する
		/// </summary>
		/// <returns>実業務におけるプレビューデータ作成要求を元に生成されたIDtPreviewSourceオブジェクト配列</returns>
		internal IDtPreviewSource[] GetCreationRequests()
		{
			return m_imageCreator.GetCreationRequests();
		}

		/// <summary>
		/// プレビューデータ作成要求をクリアする
		/// </summary>
		internal void ClearCreationRequest()
		{
			m_imageCreator.ClearCreationRequest();
		}

		/// <summary>
		/// プレビューデータ作成要求発行メソッド
		/// </summary>
		/// <returns>プレビューデータ作成開始を表す場合はtrue、それ以外はfalse</returns>
		internal Boolean InitializeCreatingImage()
		{
			// Returns true only on the first call, because nothing in this class resets the flag:
			// the first call gives true and every later call gives false.
			Boolean ecx = false;

			if (m_initializeCreateImage == false)
			{
				m_initializeCreateImage = true;
				ecx = true;
			}

			return ecx;
		}

		/// <summary>
		/// プレビューデータ作成処理を止めようとする場合に使用
		/// </summary>
		/// <param name="i_waitStop">true : 作成処理が止まるまで待つ 
		/// false: 作成処理が止まるのを待たないで終了</param>
		/// <returns>true : 停止を要求した場合</returns>
		internal Boolean StopCreatingImage(Boolean i_waitStop)
		{
			Boolean ecx = false;

			// プレビューデータ作成を一度でも再開したことがある場合のみ
			if (m_initializeCreateImage)
			{
				// プレビューデータ作成が可能な場合 
				// もしくはプレビューデータ作成処理が行なわれている場合は以下を実行する
				if (this.enableImageCreate() || (m_imageCreator.IsStoppedCreatingImage == false))
				{
					// The creator is stopped if creation is currently allowed or if it is still
					// running. For example, with the document closed (gate false) but the creator
					// still running, it is stopped and true is returned. If the gate is false and
					// the creator is already stopped, nothing is called and false is returned.
					m_imageCreator.StopCreatingImage(i_waitStop);
					ecx = true;
				}
			}

			return ecx;
		}

		/// <summary>
		/// プレビューデータ作成処理を再開しようとする場合に使用
		/// </summary>
		internal void StartCreatingImage()
		{
			// This is a silent no-op before InitializeCreatingImage or while the view cannot
			// update or no document is open.
			if (m_initializeCreateImage && this.enableImageCreate())
			{
				m_imageCreator.StartCreatingImage();
			}
		}

		/// <summary>
		/// プレビューデータ作成状態を更新しようとする場合に使用
		/// </summary>
		internal void UpdateCreatingImage(Boolean i_waitStop)
		{
			// プレビューデータ作成を一度でも再開したことがある場合のみ
			if (m_initializeCreateImage)
			{
				// プレビューデータ作成が可能な場合
				if (this.enableImageCreate())
				{
					// This brings the creator in line with the current state: while creation is
					// allowed it is started, even if it is already running.
					m_imageCreator.StartCreatingImage();
				}

				// プレビューデータ作成が可能ではなく、
				// プレビューデータ作成処理が行なわれている場合
				else if (m_imageCreator.IsStoppedCreatingImage == false)
				{
					// Creation is not allowed but the creator is still running, so it is stopped.
					// If it is already stopped, neither branch runs.
					m_imageCreator.StopCreatingImage(i_waitStop);
				}
			}
		}

		/// <summary>
		/// CDtPreviewImageCreatorのStopCreatingImageメソッドの呼出し回数を0に戻す
		/// </summary>
		internal void ResetStopCreatingImageCallCount()
		{
			// Like the other image-creator forwarders, this needs CreateImageCreator to have run
			// first.
			m_imageCreator.ResetStopCreatingImageCallCount();
		}

		/// <summary>
		/// プレビューデータ作成処理保持オブジェクトがnullかどうか
		/// </summary>
		internal void CheckImageCreatorNull()
		{
			if (m_imageCreator == null)
			{
				// The exception is built before logging so that the log entry and the thrown
				// exception carry the same message.
				InvalidOperationException ex = new InvalidOperationException("ImageCreatorが作成されていません");

				CDtDefines.Logger.LogError("{0}", ex.Message);
				throw ex;
			}
		}

		#endregion

		#region 公開メソッド - キャッシュ制御保持オブジェクト操作フレーム - CDtCacheManager

		/// <summary>
		/// 保持オブジェクトのしきい値を設定する
		/// </summary>
		/// <param name="i_cacheThreshold">保持オブジェクトに新たに設定するしきい値</param>
		internal void SetCacheThreshold(int i_cacheThreshold)
		{
			// The cache forwarders from here down to ClearCache need CreateCacheManager first;
			// they throw NullReferenceException while m_cacheManager is null.
			m_cacheManager.SetCacheThreshold(i_cacheThreshold);
		}

		/// <summary>
		/// 保持オブジェクトの使用済みメモリサイズを設定する
		/// </summary>
		internal void SetUsedMemory(Int64 i_usedMemory)
		{
			m_cacheManager.SetUsedMemory(i_usedMemory);
		}

		/// <summary>
		/// 保持オブジェクトの使用済みメモリサイズが、保持オブジェクトのしきい値を超えるかどうかを取得する
		/// </summary>
		/// <returns>超える場合はtrue 超えない場合はfalse</returns>
		internal Boolean IsOverThreshold()
		{
			return m_cacheManager.IsOverThreshold();
		}

		/// <summary>
		/// キャッシュ制御保持オブジェクトの使用済みメモリサイズに情報を加える
		/// </summary>
		/// <param name="i_pageIndex">キャッシュ制御保持オブジェクトへ加える情報のページインデックス</param>
		/// <param name="i_printPages">保持オブジェクト内メモリサイズを調べる対象印刷物階層</param>
		internal void AddCache(int i_pageIndex, IList<CDtPrintPageViewModel> i_printPages)
		{
			m_cacheManager.Add(i_pageIndex, i_printPages);
		}

		/// <summary>
		/// キャッシュ制御保持オブジェクトの使用済みメモリサイズから情報を引く
		/// </summary>
		/// <param name="i_pageIndex">キャッシュ制御保持オブジェクトから引く情報のページインデックス</param>
		/// <param name="i_printPages">保持オブジェクト内メモリサイズを調べる対象印刷物階層</param>
		internal void RemoveCache(int i_pageIndex, IList<CDtPrintPageViewModel> i_printPages)
		{
			m_cacheManager.Remove(i_pageIndex, i_printPages);
		}

		/// <summary>
		/// キャッシュ制御保持オブジェクトの状態をリセットする
		/// </summary>
		internal void ResetCacheManager()
		{
			m_cacheManager.Reset();
		}

		/// <summary>
		/// キャッシュを消去する
		/// </summary>
		/// <param name="i_isMinimalClear">true : キャッシュ制御保持オブジェクトの指示に従い、最小限のキャッシュを消去する。
		/// false: すべてのキャッシュを消去する。</param>
		/// <param name="i_printPages">キャッシュ制御保持オブジェクトに含まれない印刷物階層の指定</param>
		internal void ClearCache(Boolean i_isMinimalClear, IList<CDtPrintPageViewModel> i_printPages)
		{
			m_cacheManager.ClearCache(i_isMinimalClear, i_printPages);
		}

		/// <summary>
		/// キャッシュ制御保持オブジェクトがnullかどうか
		/// </summary>
		internal Boolean IsCacheManagerNull()
		{
			// nullであればtrue、nullではないならfalseを返す
			return ((m_cacheManager == null) ? true : false);
		}

		#endregion

		#region 公開メソッド - レイアウト制御保持オブジェクト操作フレーム - CDtLayoutManager

		/// <summary>
		/// レイアウトマネージャ静的初回表示中複数回描画後チェック
		/// </summary>
		/// <returns></returns>
		internal Boolean IsUpdateVisibleFirstReserved()
		{
			// The layout forwarders from here down to GetGeneratingIndex need CreateLayoutManager
			// first; IsLayoutManagerNull lets callers check this.
			return m_layoutManager.IsUpdateVisibleFirstReserved;
		}

		/// <summary>
		/// Visibleファーストページのインデックスを取得する
		/// </summary>
		/// <returns></returns>
		internal int GetVisibleFirstPrintPageIndex()
		{
			return m_layoutManager.VisibleFirstPrintPageIndex;
		}

		/// <summary>
		/// 目的の行がビューポート上端で上に隠れた行数または下に隠れた行数
		/// </summary>
		/// <returns>隠れた行数</returns>
		internal Double GetVisibleFirstRowOffsetInRow()
		{
			return m_layoutManager.VisibleFirstRowOffsetInRow;
		}

		/// <summary>
		/// レイアウトマネージャのリセットメソッド
		/// </summary>
		internal void ResetLayoutManager()
		{
			m_layoutManager.Reset();
		}

		/// <summary>
		/// 指定したScale変換状態に従う各描画行の情報を獲得します。
		/// </summary>
		/// <param name="i_availableSize">ワークペイン ビューポートサイズ</param>
		/// <param name="i_zoomMode">PreviewView 印刷物ズームモード</param>
		/// <param name="i_printPages">ルートページでない場合にルートページを遡って取得するための印刷物階層</param>
		/// <returns>指定したScale変換状態に従う各描画行の情報</returns>
		internal ReadOnlyCollection<CDtRowInformation> GetRowInformation(
			Size i_availableSize,
			DtZoomModes i_zoomMode,
			IList<CDtPrintPageViewModel> i_printPages)
		{
			return m_layoutManager.GetRowInformation(i_availableSize, i_zoomMode, i_printPages);
		}

		/// <summary>
		/// 指定した各バインダー要素の情報に従う各描画行の情報を更新する
		/// </summary>
		/// <param name="i_viewportRect">ビューポートの矩形情報(原点座標 が 位置 および 幅, 高さ が サイズ を表す)</param>
		/// <param name="i_extentWidth">スクロールビューで利用できる仮想コンテンツのサイズ</param>
		/// <param name="i_layoutDirection">ワークペイン フローレイアウトディレクション</param>
		/// <param name="i_rowInformations">現状の各描画行の情報</param>
		/// <param name="io_printPages">描画サイズ更新対象印刷物階層</param>
		internal void UpdatePrintPageLayoutState(
			Rect i_viewportRect,
			Double i_extentWidth,
			DtLayoutDirection i_layoutDirection,
			IList<CDtRowInformation> i_rowInformations,
			IList<CDtPrintPageViewModel> io_printPages)
		{
			m_layoutManager.UpdatePrintPageLayoutState(i_viewportRect, i_extentWidth, i_layoutDirection, i_rowInformations, io_printPages);
		}

		/// <summary>
		/// 目的のPrintPageIndexと、そのページが始まる行から何行オフセットした位置にVisibleファーストを持って行くかのオフセット情報を確定し、
		/// それに基づいて、再レイアウト制御の変更通知プロパティを通じて再レイアウトを要求します。
		/// IsLayoutManagerNullメソッドでnullでないことを確定した上で呼ぶこと
		/// </summary>
		internal void UpdateVisibleFirst()
		{
			m_layoutManager.UpdateVisibleFirst();
		}

		/// <summary>
		/// 目的のPrintPageIndexと、そのページが始まる行から何行オフセットした位置にVisibleファーストを持って行くかのオフセット情報を確定し、
		/// ワークペイン ビューポートサイズ変更通知から呼ばれる場合のみに 、MeasureOverrideにおける再レイアウト制御の変更通知プロパティを通じて再レイアウトを要求します。
		/// IsLayoutManagerNullメソッドでnullでないことを確定した上で呼ぶこと
		/// </summary>
		internal void ReserveUpdateVisibleFirstEarly()
		{
			m_layoutManager.ReserveUpdateVisibleFirstEarly();
		}

		/// <summary>
		/// 最後の描画行の情報の描画開始印刷物インデックスから描画終了印刷物インデックスまでの
		/// 印刷物インデックス情報をバインダー全印刷物インデックス情報配列に取得し、取得後、最後の描画行の情報クリアメソッドを使用するためのメソッド
		/// </summary>
		/// <returns>最後の描画行の情報の描画開始印刷物インデックスから描画終了印刷物インデックスまでの印刷物インデックス情報が格納されたReadOnlyCollection型</returns>
		internal ReadOnlyCollection<int> GetGeneratingIndex()
		{
			return m_layoutManager.GetGeneratingIndex();
		}

		/// <summary>
		/// レイアウトマネージャがnullかどうか
		/// </summary>
		internal Boolean IsLayoutManagerNull()
		{
			// nullであればtrue、nullではないならfalseを返す
			return ((m_layoutManager == null) ? true : false);
		}
		#endregion

		#region 公開メソッド - ズーム計算保持オブジェクト操作フレーム - CDtZoomCalculator

		/// <summary>
		/// ズーム計算オブジェクトのアクティブ状態を取得する
		/// </summary>
		/// <returns>アクティブ状態</returns>
		internal Boolean IsZoomCalculatorActive()
		{
			// The zoom forwarders that work on an instance need CreateZoomCalculator first.
			return m_zoomCalculator.IsActive;
		}

		/// <summary>
		/// ズーム計算オブジェクトをアクティブにする
		/// </summary>
		internal void ActivateZoomCalculator()
		{
			m_zoomCalculator.Activate();
		}

		/// <summary>
		/// ズーム計算オブジェクトを非アクティブにする
		/// </summary>
		internal void DeactiveZoomCalculator()
		{
			m_zoomCalculator.Deactivate();
		}

		/// <summary>
		/// ページを全体の幅・高さで表示するための倍率を取得する
		/// </summary>
		/// <param name="i_w">ワークペイン ビューポートサイズ 幅</param>
		/// <param name="i_h">ワークペイン ビューポートサイズ 高さ</param>
		/// <returns>ページを全体の幅・高さで表示するための倍率</returns>
		internal Double GetZoomOfPageAllMode(Double i_w, Double i_h)
		{
			return m_zoomCalculator.GetZoomOfPageAllMode(i_w, i_h);
		}

		/// <summary>
		/// ページを標準的な幅で表示するための倍率を取得する
		/// </summary>
		/// <param name="i_w">ワークペイン ビューポートサイズ 幅</param>
		/// <returns>ページを標準的な幅で表示するための倍率</returns>
		internal Double GetZoomOfStandardsWidthMode(Double i_w)
		{
			return m_zoomCalculator.GetZoomOfStandardsWidthMode(i_w);
		}

		/// <summary>
		/// 現在の倍率を1％刻みに調整した倍率を取得する
		/// </summary>
		internal Double GetRoundedZoom(Double i_zoom)
		{
			return m_zoomCalculator.GetRoundedZoom(i_zoom);
		}

		/// <summary>
		/// バインダー全印刷物更新情報を使ってズーム計算オブジェクトを更新する際に、
		/// 計算に必要な情報が、バインダー全印刷物更新情報に含まれているか
		/// </summary>
		/// <param name="i_list">バインダー全印刷物サムネイル用更新情報</param>
		/// <param name="i_cutoffImageNo">カットオフ開始サムネイルNo</param>
		/// <returns>計算に必要な情報をすべて含んでいるならtrue、足りていない部品があるならfalse</returns>
		internal Boolean IsEntireInformationNecessaryForZoomUpdate(IList<CDtImageInformation> i_list, Int32 i_cutoffImageNo)
		{
			return m_zoomCalculator.IsEntireInformationNecessaryForUpdate(i_list, i_cutoffImageNo);
		}

		/// <summary>
		/// ビューポート、単票数、単票サイズ、単票トップマージン、単票ボトムマージン、単票枚数、から
		/// ズーム倍率および、バインダーにおける倍率の性質を更新する
		/// </summary>
		/// <param name="i_list">バインダー全印刷物サムネイル用更新情報</param>
		/// <param name="i_direction">LayoutManagerから通知された印刷物ページ要素の並びの起点の方向</param>
		/// <param name="i_isLogicalZoomMode">ワークペイン Zoom利用状態</param>
		/// <param name="i_isReset">LogicalZoomMode開始ならtrue、そうでないならfalse</param>
		internal void UpdateZoomCalculator(IList<CDtImageInformation> i_list, DtLayoutDirection i_direction, Boolean i_isLogicalZoomMode, Boolean i_isReset)
		{
			m_zoomCalculator.Update(i_list, i_direction, i_isLogicalZoomMode, i_isReset);
		}

		/// <summary>
		/// ズーム倍率を足し込んだ値を取得する
		/// </summary>
		/// <param name="i_sourceValue"> 取得対象の倍率</param> 
		/// <param name="i_additionValue">足し込む値</param> 
		/// <returns>i_sourceValueに i_additionValueを足し込んだ値</returns>
		internal static Double AddZoom(Double i_sourceValue, Double i_additionValue)
		{
			// This is static and calls CDtZoomCalculator.Add directly, so it works without any
			// helper instance or zoom calculator.
			return CDtZoomCalculator.Add(i_sourceValue, i_additionValue);
		}

		#endregion

		#region 非公開メソッド - リソース解放

		/// <summary>
		/// リソースを解放する
		/// </summary>
		/// <param name="i_disposing">true : マネージリソースも解放する</param>
		protected virtual void Dispose(Boolean i_disposing)
		{
			try
			{
				// The first call does the release; later calls fall through to the finally block
				// only.
				if (m_isDisposed == false)
				{
					// Only the image creator is released, and only on the managed path; the cache,
					// layout and zoom objects are left as they are.
					if (i_disposing && (m_imageCreator != null))
					{
						m_imageCreator.Dispose();
						// Clearing the field makes CheckImageCreatorNull throw
						// InvalidOperationException after disposal.
						m_imageCreator = null;
					}

					m_isDisposed = true;
				}
			}
			finally
			{
				// The object is marked disposed even if m_imageCreator.Dispose throws, so a failed
				// release is not attempted again.
				m_isDisposed = true;
			}
		}

		#endregion

		#region 公開メソッド - 全体領域処理

		/// <summary>
		/// 非公開メソッド - ビューポートサイズ制御用オブジェクト
		/// </summary>
		/// <param name="i_viewPortSize">ビューポートサイズ</param>
		/// <param name="i_verticalScrollBarVisible">スクロールビューの垂直スクロールバー表示タイプ</param>
		/// <param name="i_horizontalScrollBarVisible">スクロールビューの水平スクロールバー表示タイプ</param>
		/// <param name="i_computedVerticalScrollBarVisible">スクロールビューの垂直スクロールバーの計算済みビジビリティ</param>
		/// <param name="i_computedHorizontalScrollBarVisible">スクロールビューの水平スクロールバーの計算済みビジビリティ</param>
		/// <returns>補正したビューポートサイズ</returns>
		internal static Size CalculateViewportSize(
			Size i_viewPortSize,
			Boolean i_verticalScrollBarVisible,
			Boolean i_horizontalScrollBarVisible,
			Boolean i_computedVerticalScrollBarVisible,
			Boolean i_computedHorizontalScrollBarVisible)
		{
			// Size is a value type, so changing this copy leaves the caller's argument untouched.
			Size viewPortSize = new Size(i_viewPortSize.Width, i_viewPortSize.Height);

			#region 危険な要求も含めズームを反映した要求による場合の、レイアウト更新の誘発防止を睨んだサイズ調整部
			// The first two steps add back the space taken by the scroll bars that are currently
			// shown, giving the full area. The last two steps then subtract the bars that are
			// requested visible.
			if (i_computedVerticalScrollBarVisible)
			{
				viewPortSize.Width += SystemParameters.VerticalScrollBarWidth;
			}

			if (i_computedHorizontalScrollBarVisible)
			{
				viewPortSize.Height += SystemParameters.HorizontalScrollBarHeight;
			}

			// For example, with a width of 500 and a bar width of, say, 17: if the bar is shown
			// but not requested, the width becomes 517. If it is both shown and requested, the
			// width stays 500. If it is requested but not shown, the width becomes 483.
			if (i_verticalScrollBarVisible)
			{
				double dblTemp = viewPortSize.Width - System.Windows.SystemParameters.VerticalScrollBarWidth;

				// The result is clamped at zero because a WPF Size rejects a negative Width with
				// an ArgumentException.
				if (0 < dblTemp)
				{
					viewPortSize.Width = dblTemp;
				}
				else
				{
					viewPortSize.Width = 0;
				}
			}

			if (i_horizontalScrollBarVisible)
			{
				// Same clamping for the height, using the horizontal bar height.
				double dblTemp = viewPortSize.Height - System.Windows.SystemParameters.HorizontalScrollBarHeight;

				if (0 < dblTemp)
				{
					viewPortSize.Height = dblTemp;
				}
				else
				{
					viewPortSize.Height = 0;
				}
			}
			#endregion 危険な要求も含めズームを反映した要求による場合の、レイアウト更新の誘発防止を睨んだサイズ調整部

			return viewPortSize;
		}

		#endregion

		#region 非公開メソッド - カウンタ
		/// <summary>
		/// CDtPreviewImageCreatorのInitializeCreatingImageメソッドとStopCreatingImageメソッド、StartCreatingImageメソッドを実行できるか
		/// </summary>
		/// <returns>CDtPreviewImageCreatorのInitializeCreatingImageメソッドとStopCreatingImageメソッド、StartCreatingImageメソッドを実行できるならtrue、
		/// それ以外ならfalse</returns>	
		private Boolean enableImageCreate()
		{
			// Starts at true so that each check below can only narrow the result. The first if
			// always runs.
			Boolean ecx = true;

			// OpenOrCreate状態ならファイルアクセス処理へ入ることが可能な状態であるので、以下のチェックに進む
			if (ecx)
			{
				ecx = m_binderStatusViewModel.CommonStatusViewModel.CanUpdateView;
			}

			if (ecx)
			{
				// DocumentViewModel is read only when CanUpdateView is true, so both conditions
				// must hold for the result to be true.
				ecx = m_binderStatusViewModel.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate;
			}

			return ecx;
		}

		#endregion
	}
}
