/*
 * Shows preview images and their selectable pages in a scrollable panel, and turns mouse and
 * keyboard input into changes to the selection list held by the main thumbnail window. The Loaded
 * handler finds the scroll viewer, the items panel and the adorner layer in the template; most
 * other members quietly do nothing, or throw, until that has run. A left press on empty space
 * starts a rubber-band selection with a dashed adorner, mouse capture and an auto-scroll timer,
 * and the press is resolved on button release, right press or loss of focus. A left press on a
 * page starts, once the mouse passes the system drag distance, a drag out of the pane; when the
 * drop lands outside the pane, OnQueryContinueDrag exports the selected pages to a temporary file
 * in the background. Drags of the internal data format over the pane draw an insert line between
 * images, and OnDrop asks the preview manager to move pages. Arrow, Home and End keys move focus
 * between pages and scroll the target into view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    using DtDirection = Selnevel.elroVo.Editor.Binder.Editor.DtDirection;
    using DtZoomMode = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtZoomMode;
	/// <summary>
	/// プレビュー表示部分を処理する、ItemsControlの派生クラス
	/// </summary>
	public class CDtPreviewItemsControl : ItemsControl
	{
		#region メンバー変数
		/// <summary>
		/// マウスの左クリックした座標
		/// </summary>
		private Point					m_mouseLeftClickPosition;
		/// <summary>
		/// プレビューページ中でマウスの左ボタンを押しているか
		/// </summary>
		private bool					m_isMouseLeftButtonDownOnPreviewPage;
		/// <summary>
		/// ページ選択範囲のドラッグ中であるか
		/// </summary>
		private bool					m_isSelectPageDragging;
		/// <summary>
		/// ページ移動のドラッグ中であるか
		/// </summary>
		private bool					m_isMovePageDragging;
		/// <summary>
		/// ドラッグ中にスクロールするためのタイマー
		/// </summary>
		private DispatcherTimer			m_autoScrollTimer;
		/// <summary>
		/// 選択範囲アドーナの表示部分
		/// </summary>
		private AdornerLayer			m_adornerLayer;
		/// <summary>
		/// 選択範囲を表すアドーナ
		/// </summary>
		private CDtSelectRangeAdorner	m_selectRangeAdorner;
		/// <summary>
		/// 領域内に含まれているプレビューページを格納しておくリスト
		/// </summary>
		private List<CDtPreviewPage>	m_hitTestPreviewPageResult;
		/// <summary>
		/// スクロールの際に制御をしているスクロールビュー
		/// </summary>
		private CDtPreviewScrollViewer	m_childScrollViewer;
		/// <summary>
		/// 画像が表示されているパネル
		/// </summary>
		private CDtPreviewItemsControlPanel		m_previewItemsControlPanel;
		/// <summary>
		/// ページ選択の起点となるページのコレクション上の指標の番号
		/// </summary>
		private CDtSelectablePageData			_rangeStartItem;
		/// <summary>
		/// ドロップするターゲットのZOrder指定
		/// </summary>
		private CDtInsertMarkData				m_insertMarkData;
		/// <summary>
		/// ドロップのマークを表示するアドーナ
		/// </summary>
		private CDtPreviewInsertLineAdorner		m_insertLineAdorner;
		/// <summary>
		/// エクスポート用一時フォルダのパス
		/// </summary>
		private string							m_exportTempFolderPath = null;
		/// <summary>
		/// エクスポート用一時ファイルのパス
		/// </summary>
		private string							m_exportTempFilePath = null;
		/// <summary>
		/// 外部へのドロップ結果
		/// </summary>
		private CDtIpcResultData				m_outerDropResult = null;
		/// <summary>
		/// サマリーを使用するか
		/// </summary>
		private bool							m_useSummary = false;
		/// <summary>
		/// フィードバック時のドラッグ効果
		/// </summary>
		private DragDropEffects					m_feedBackEffects = DragDropEffects.None;
		/// <summary>
		/// プレビューペイン内にドラッグ中であるか
		/// </summary>
		private bool							m_isInPreviewPane = false;
		/// <summary>
		/// 返信番号XMLファイルのパス
		/// </summary>
		private string							m_replyNumberXmlPath = string.Empty;
		/// <summary>
		/// マウスカーソル位置のプロセス種別
		/// </summary>
		private DtMouseCursorProcessTypes		m_mouseCursorProcessType = (DtMouseCursorProcessTypes)0;
		/// <summary>
		/// CDtEditorPreviewManager管理クラス
		/// </summary>
		private CDtEditorPreviewManager			m_editorPreviewManager = null;
		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public CDtPreviewItemsControl()
		{
			//------------------この下にイニシャライズコードを------------------------//
			m_insertMarkData				= new CDtInsertMarkData();
			// Shared buffer for every hit test in this class: each hit-test entry point clears it,
			// the callbacks add pages to it, and callers read it afterwards, so only one hit test
			// may use it at a time.
			m_hitTestPreviewPageResult		= new List<CDtPreviewPage>();

			// The Loaded handler fills m_childScrollViewer, m_previewItemsControlPanel and
			// m_adornerLayer from the template; until it runs those fields are null.
			this.Loaded						+= this.loadedHandler;
			// The timer is created here but stays stopped; a rubber-band drag starts it, and every
			// path that ends or aborts that drag stops it again.
			m_autoScrollTimer				= new DispatcherTimer();
			m_autoScrollTimer.Interval		= CDtPreviewDefines.AUTO_SCROLL_DISPATCHER_TIME_SPAN;
			// Each tick reads the current mouse position and calls scrollAuto, so the view keeps
			// scrolling while the mouse rests near an edge during a rubber-band drag, even without
			// mouse-move events.
			m_autoScrollTimer.Tick			+= this.dispatcherTimerTickHandler;
			//------------------この上にイニシャライズコードを------------------------//
		}

		#endregion

		#region プロパティ
		/// <summary>
		/// ページ選択の起点となるページのコレクション上の指標の番号
		/// </summary>
		public CDtSelectablePageData RangeStartItem
		{
			get
			{
				return this._rangeStartItem;
			}
			set
			{
				// Object.Equals accepts nulls on either side, so the field can be set to or from
				// null here; an equal value leaves the field unchanged.
				if (!Object.Equals(this._rangeStartItem, value))
				{
					this._rangeStartItem = value;
				}
			}
		}


		/// <summary>
		/// DragAndDrop処理の制御フラグ
		/// </summary>
		public bool IsDragStart
		{
			get;
			set;
		}

		/// <summary>
		/// CDtEditorPreviewManager管理クラス
		/// </summary>
		public CDtEditorPreviewManager EditorPreviewManager
		{
			get
			{
				// Fetched lazily from the thumbnail viewer on first read. If no viewer exists yet
				// the getter returns null and tries again on the next read; the UpdateVisibleItem
				// overloads also overwrite this field.
				if (this.m_editorPreviewManager == null)
				{
					CDtMainWindow thumbnailViewer =CDtEditorPreviewManager.GetThumbnailViewer();
					if (thumbnailViewer != null)
					{
						this.m_editorPreviewManager = thumbnailViewer.EditorPreviewManager;
					}
				}
				return this.m_editorPreviewManager;
			}
		}
		#endregion

		#region イベント
		/// <summary>
		/// 選択が完了した時に発生するイベント
		/// </summary>
		public event EventHandler SelectionCompletedHandler;
		#endregion

		#region メソッド
		/// <summary>
		/// PreviewItemsControlPanelのMeasureメソッドを呼び出す
		/// </summary>
		public void MeasureItemsPanel()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("MeasureItemsPanel"));
				// Before Loaded the call does nothing at all; after Loaded, a missing panel or
				// scroll viewer is reported by logging and throwing InvalidOperationException.
				if (this.IsLoaded == true)
				{
					if (this.m_previewItemsControlPanel != null && this.m_childScrollViewer != null)
					{
						// The panel is measured against the scroll viewer's current viewport, so
						// its layout follows the visible area rather than the whole scrollable
						// extent.
						this.m_previewItemsControlPanel.Measure(new Size(this.m_childScrollViewer.ViewportWidth, this.m_childScrollViewer.ViewportHeight));
					}
					else
					{
						InvalidOperationException ex = new InvalidOperationException("InternalControlがnullでした。");
						CDtDefines.Logger.LogError("{0}", ex.Message);
						throw ex;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("MeasureItemsPanel"));
			}
		}

		/// <summary>
		/// 画面の上にあるアイテムの番号を取得する
		/// </summary>
		/// <returns>画面の上にあるアイテムの番号を取得する</returns>
		public int GetVisibleTopItemNo()
		{
			int result = 0;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetVisibleTopItemNo"));
				// Returns 0 when the panel has not been found yet, which callers cannot tell apart
				// from a real item number of 0.
				if (this.m_previewItemsControlPanel != null)
				{
					result = this.m_previewItemsControlPanel.GetVisibleTopItemNo();
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetVisibleTopItemNo"));
			}
			return result;
		}


		/// <summary>
		/// 垂直方向の変化値を取得する
		/// </summary>
		/// <returns>垂直方向の変化値を取得する</returns>
		public double GetVerticalTranslateTransform()
		{
			double result = 0;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetVerticalTranslateTransform"));
				if (this.m_previewItemsControlPanel != null)
				{
					result = this.m_previewItemsControlPanel.VerticalTranslateTransform;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetVerticalTranslateTransform"));
			}
			return result;
		}


		/// <summary>
		/// 指定したアイテムが表示範囲内にあるかどうかを返す
		/// </summary>
		/// <param name="i_imageNo">番目</param>
		/// <param name="i_pageIndexOnImage">ページ目</param>
		/// <returns>true:画面に表示されている場合　false:画面に表示されていない場合</returns>
		public bool IsSelectableItemVisible(int i_imageNo, int i_pageIndexOnImage)
		{
			// Defaults i_isAllVisible to true and forwards to the three-argument overload.
			return this.IsSelectableItemVisible(i_imageNo, i_pageIndexOnImage, true);
		}

		/// <summary>
		/// 指定したアイテムが表示範囲内にあるかどうかを返す
		/// </summary>
		/// <param name="i_imageNo">番目</param>
		/// <param name="i_pageIndexOnImage">ページ目</param>
		/// <param name="i_isAllVisible">ページ、画像が一部でも見えていればtrue</param>
		/// <returns></returns>
		public bool IsSelectableItemVisible(int i_imageNo, int i_pageIndexOnImage, bool i_isAllVisible)
		{
			bool result = false;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("IsSelectableItemVisible"), "Argument1 = {0} : Argument2 = {1}", i_imageNo, i_pageIndexOnImage);
				if (this.m_previewItemsControlPanel != null)
				{
					// The answer comes entirely from the panel; without a panel the result stays
					// false and nothing is thrown.
					result = this.m_previewItemsControlPanel.IsSelectableItemVisible(i_imageNo, i_pageIndexOnImage, i_isAllVisible);
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("IsSelectableItemVisible"), "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// スクロールバーが表示領域内に入るように調節する
		/// </summary>
		public void UpdateVisibleItem(bool i_isForcedScrollToPageTop)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("UpdateVisibleItem"), "Argument1 = {0}", i_isForcedScrollToPageTop);
				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null && window.PreviewData != null && window.PreviewData.SelectedItems != null)
				{
					if (this.m_previewItemsControlPanel != null)
					{
						// Starts at 1 so that, with an empty selection, the view scrolls to the
						// first image. With selected items whose ImageNo values are 4, 2 and 7,
						// the loop below leaves 2.
						int smallestImageNo = 1;
						if (0 < window.PreviewData.SelectedItems.Count)
						{
							smallestImageNo = int.MaxValue;
							CDtSelectablePageData item = null;
							for (int i = 0; i < window.PreviewData.SelectedItems.Count; i++)
							{
								item = window.PreviewData.SelectedItems[i];
								// Null entries are skipped. If every entry is null the value stays
								// int.MaxValue, and the range check in the next overload then
								// rejects it, so no scroll happens.
								if (item != null && item.ImageNo < smallestImageNo)
								{
									smallestImageNo = item.ImageNo;
								}
							}
						}
						this.UpdateVisibleItem(smallestImageNo, i_isForcedScrollToPageTop);
					}
				}
				else
				{
					// Only a missing window, preview data or selection list throws here; a missing
					// panel makes the call a silent no-op.
					InvalidOperationException ex = new InvalidOperationException("選択リストが取得できませんでした。");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("UpdateVisibleItem"));
			}
		}


		/// <summary>
		/// スクロールバーが表示領域内に入るように調節する
		/// </summary>
		/// <param name="i_imageNo"></param>
		/// <param name="i_isForcedScrollToPageTop"></param>
		public void UpdateVisibleItem(int i_imageNo, bool i_isForcedScrollToPageTop)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("UpdateVisibleItem"), "Argument1 = {0} : Argument2 = {1}", i_imageNo, i_isForcedScrollToPageTop);
				if (this.m_previewItemsControlPanel != null)
				{
					CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
					if (window != null && window.PreviewData != null && window.PreviewData.PreviewInfoList != null)
					{
						// Image numbers are 1-based: a list of 10 images accepts values 1 to 10. A
						// value outside that range skips the scroll, but the preview manager is
						// still refreshed below.
						if (0 < i_imageNo && i_imageNo <= window.PreviewData.PreviewInfoList.Count)
						{
							this.m_previewItemsControlPanel.ScrollToItem(i_imageNo, i_isForcedScrollToPageTop);
						}
						// Refreshes the cached manager from the window each time this overload
						// runs with valid preview data.
						this.m_editorPreviewManager = window.EditorPreviewManager;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("UpdateVisibleItem"));
			}
		}

		/// <summary>
		/// スクロールバーが表示領域内に入るように調節する
		/// </summary>
		/// <param name="i_imageNo"></param>
		/// <param name="i_pageIndexOnImage"></param>
		/// <param name="i_isForcedScrollToPageTop"></param>
		/// <param name="i_editorPreviewManager"></param>
		public void UpdateVisibleItem(int i_imageNo, int i_pageIndexOnImage, bool i_isForcedScrollToPageTop, CDtEditorPreviewManager i_editorPreviewManager)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("UpdateVisibleItem"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_imageNo, i_pageIndexOnImage, i_isForcedScrollToPageTop);
				if (this.m_previewItemsControlPanel != null)
				{
					// Scrolls to one page inside an image instead of to the image as a whole.
					m_previewItemsControlPanel.ScrollToSelectableItem(i_imageNo, i_pageIndexOnImage, i_isForcedScrollToPageTop, true);
				}
				// The manager passed in is stored even when the panel is missing and no scroll
				// took place.
				this.m_editorPreviewManager = i_editorPreviewManager;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("UpdateVisibleItem"));
			}
		}

		/// <summary>
		/// 引数にて渡されたアイテムを選択する
		/// </summary>
		/// <param name="i_movingItemData">選択対象アイテム</param>
		public void MovingSelectItem(CDtSelectablePageData i_movingItemData)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("MovingSelectItem"));
				// The modifiers are read once, so every branch below is judged against the same
				// key state.
				ModifierKeys modifierKeys = Keyboard.Modifiers;
				// Ctrl+Shift is tested first because each single-key test below would also match
				// it. With Ctrl alone the selection is left as it is, but the completion event
				// below is still raised.
				if ((modifierKeys & (ModifierKeys.Control | ModifierKeys.Shift)) == (ModifierKeys.Control | ModifierKeys.Shift))
				{
					this.selectingItemOnCtrlAndShiftKeyDown(i_movingItemData);
				}
				else if ((modifierKeys & ModifierKeys.Shift) == ModifierKeys.Shift)
				{
					this.selectingItemOnShiftKeyDown(i_movingItemData);
				}
				else if ((modifierKeys & ModifierKeys.Control) == ModifierKeys.Control)
				{
				}
				else
				{
					this.selectingItemOnNoneKeyDown(i_movingItemData);
				}
				// Listeners are told that selection finished in every branch, including the one
				// that changed nothing.
				CDtSelectionCompletedEventArgs args = new CDtSelectionCompletedEventArgs();
				this.OnSelectionComplated(args);
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("MovingSelectItem"));
			}
		}


		/// <summary>
		/// 引数にて渡されたアイテムを選択する
		/// </summary>
		/// <param name="i_selectingItemData">選択対象アイテム</param>
		public void SelectingItem(CDtSelectablePageData i_selectingItemData)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("SelectingItem"));
				if (i_selectingItemData == null)
				{
					ArgumentNullException ex = new ArgumentNullException("i_selectingItemData");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}

				// Outside a rubber-band drag, the modifier keys choose the handler; Ctrl+Shift
				// comes first for the same reason as in MovingSelectItem.
				if (this.m_isSelectPageDragging == false)
				{
					if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control
						&& (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
					{
						this.selectingItemOnCtrlAndShiftKeyDown(i_selectingItemData);
					}
					else if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
					{
						this.selectingItemOnCtrlKeyDown(i_selectingItemData);
					}
					else if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
					{
						this.selectingItemOnShiftKeyDown(i_selectingItemData);
					}
					else
					{
						this.selectingItemOnNoneKeyDown(i_selectingItemData);
					}
				}
				else if (this.m_isSelectPageDragging == true)
				{
					// Ends a rubber-band drag: the flag is cleared first, then the pages inside
					// the rectangle are selected, then the adorner is removed, which also releases
					// mouse capture and unhooks the focus-loss handler.
					this.m_isSelectPageDragging = false;
					this.selectingHitItems();
					this.deleteSelectRangeAdorner();

					// bug 22241 
					if (this.m_autoScrollTimer != null)
					{
						this.m_autoScrollTimer.Stop();
					}
				}
				// A page click that never became a drag must not leave the move-drag flag set for
				// the next mouse move.
				if (this.m_isMouseLeftButtonDownOnPreviewPage == true)
				{
					this.m_isMovePageDragging = false;
				}
				// Raised after either path, so listeners see the finished selection once per call.
				CDtSelectionCompletedEventArgs args = new CDtSelectionCompletedEventArgs();
				this.OnSelectionComplated(args);
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("SelectingItem"));
			}
		}

		/// <summary>
		/// 引数に渡されたアイテムを選択状態にする
		/// </summary>
		/// <param name="i_selectItemData">選択する対象データインスタンス</param>
		public static void Select(CDtSelectablePageData i_selectItemData)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Select"));
				if (i_selectItemData == null)
				{
					throw new ArgumentNullException("i_selectItemData");
				}

				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null && window.PreviewData != null && window.PreviewData.SelectedItems != null)
				{
					ObservableCollection<CDtSelectablePageData> selectedItems = window.PreviewData.SelectedItems;
					// The Contains check keeps the list free of duplicates, and the Selected flag
					// is only changed together with list membership, so the two stay in step.
					if (selectedItems.Contains(i_selectItemData) == false)
					{
						i_selectItemData.Selected = true;
						selectedItems.Add(i_selectItemData);
					}
				}
				else
				{
					InvalidOperationException ex = new InvalidOperationException("選択リストが取得できませんでした。");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Select"));
			}
		}

		/// <summary>
		/// 引数に渡されたアイテムを選択状態にする
		/// </summary>
		/// <param name="i_selectItemID">選択する対象データインスタンス</param>
		public static void Select(int i_selectItemID)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Select"), "Argument1 = {0}", i_selectItemID);
				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null && window.PreviewData != null && window.PreviewData.PreviewInfoList != null)
				{
					// Looks the ID up among all pages of all images, using the window's full
					// preview list.
					CDtPreviewItemsControl.Select(i_selectItemID, window.PreviewData.PreviewInfoList);
				}
				else
				{
					InvalidOperationException ex = new InvalidOperationException("選択リストが取得できませんでした。");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Select"));
			}
		}

		/// <summary>
		/// 引数に渡されたアイテムを選択状態にする
		/// </summary>
		/// <param name="i_selectItemID">選択する対象データインスタンス</param>
		/// <param name="i_itemsList">検索対象のアイテムリスト</param>
		public static void Select(int i_selectItemID, ObservableCollection<CDtPreviewItemData> i_itemsList)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Select"), "Argument1 = {0}", i_selectItemID);
				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null && window.PreviewData != null && window.PreviewData.SelectedItems != null && i_itemsList != null)
				{
					ObservableCollection<CDtSelectablePageData> selectedItems = window.PreviewData.SelectedItems;
					// If a page with this ID is already selected the call returns without any
					// change.
					IEnumerable<CDtSelectablePageData> result = from SelectedItem in selectedItems
																where SelectedItem.ID == i_selectItemID
																select SelectedItem;
					if (result.Count() == 0)
					{
						int i = 0;
						bool isSet = false;
						// Scans images in order and stops at the first page whose ID matches; an
						// ID that matches no page leaves the selection unchanged and raises no
						// error.
						while (isSet == false && i < i_itemsList.Count)
						{
							CDtPreviewItemData previewItem = i_itemsList[i];
							if (previewItem != null && previewItem.SelectablePageList != null)
							{
								// Within one image the first matching page wins, so later pages
								// with the same ID are never selected by this method.
								IEnumerable<CDtSelectablePageData> itemResult = from SelectablePageItem in previewItem.SelectablePageList
																				where SelectablePageItem.ID == i_selectItemID
																				select SelectablePageItem;
								if (itemResult.Count() > 0)
								{
									CDtSelectablePageData pageItem = itemResult.First();
									pageItem.Selected = true;
									selectedItems.Add(pageItem);
									isSet = true;
								}
							}
							++i;
						}
					}
				}
				else
				{
					InvalidOperationException ex = new InvalidOperationException("選択リストが取得できませんでした。");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Select"));
			}
		}

		/// <summary>
		/// 引数に渡されたアイテムを選択状態から解除する
		/// </summary>
		/// <param name="i_unselectItemData">選択状態から解除する対象データインスタンス</param>
		public static void UnSelect(CDtSelectablePageData i_unselectItemData)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("UnSelect"));
				if (i_unselectItemData == null)
				{
					ArgumentNullException ex = new ArgumentNullException("i_unselectItemData");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null && window.PreviewData != null && window.PreviewData.SelectedItems != null)
				{
					ObservableCollection<CDtSelectablePageData> selectedItems = window.PreviewData.SelectedItems;
					// Membership is tested by reference, and the Selected flag is cleared only
					// when the item really was in the list.
					if (selectedItems.Contains(i_unselectItemData) == true)
					{
						i_unselectItemData.Selected = false;
						selectedItems.Remove(i_unselectItemData);
					}
				}
				else
				{
					InvalidOperationException ex = new InvalidOperationException("選択リストが取得できませんでした。");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("UnSelect"));
			}
		}

		/// <summary>
		/// 引数に渡されたアイテムを選択から解除する
		/// </summary>
		/// <param name="i_unselectItemID">選択から解除する対象データインスタンス</param>
		public static void UnSelect(int i_unselectItemID)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("UnSelect"), "Argument1 = {0}", i_unselectItemID);
				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null && window.PreviewData != null && window.PreviewData.SelectedItems != null)
				{
					ObservableCollection<CDtSelectablePageData> selectedItems = window.PreviewData.SelectedItems;
					int i = 0;
					bool isSet = false;
					// Removes only the first entry with this ID and stops there, so the index
					// never moves past an element that shifted down after Remove.
					while (isSet == false && i < selectedItems.Count)
					{
						if (selectedItems[i] != null)
						{
							if (selectedItems[i].ID.Equals(i_unselectItemID) == true)
							{
								selectedItems[i].Selected = false;
								selectedItems.Remove(selectedItems[i]); 
								isSet = true;
							}
						}
						++i;
					}
				}
				else
				{
					InvalidOperationException ex = new InvalidOperationException("選択リストが取得できませんでした。");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("UnSelect"));
			}
		}

		/// <summary>
		/// 全てのアイテムを選択解除する
		/// </summary>
		public static void UnSelectAll()
		{
			// The default overload lets the window's collection-changed handler see the Clear.
			CDtPreviewItemsControl.UnSelectAll(true);
		}


		/// <summary>
		/// 全てのアイテムを選択解除する
		/// </summary>
		public static void UnSelectAll(bool i_notify)
		{
			CDtMainWindow window = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("UnSelectAll"));
				window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null && window.PreviewData != null && window.PreviewData.SelectedItems != null)
				{
					// With i_notify false the window's handler is detached so the Clear below does
					// not trigger it; the finally block attaches it again even if an exception is
					// thrown.
					if (i_notify == false)
					{
						window.DeleteSelectedItemsCollectionChangedEventHandler();
					}

					ObservableCollection<CDtSelectablePageData> selectedItems = window.PreviewData.SelectedItems;

					// Selected flags are cleared one by one before Clear, because
					// ObservableCollection.Clear raises a Reset notification that does not list
					// the removed items.
					for (int i = 0; i < selectedItems.Count; i++)
					{
						if (selectedItems[i] != null)
						{
							selectedItems[i].Selected = false;
						}
					}
					selectedItems.Clear();
				}
				else
				{
					InvalidOperationException ex = new InvalidOperationException("選択リストが取得できませんでした。");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				// The handler is attached again only when this call detached it, so a notifying
				// call never adds it a second time.
				if (window != null && i_notify == false)
				{
					window.AddSelectedItemsCollectionChangedEventHandler();
				}
				CDtDefines.Logger.LogFunctionEnd("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("UnSelectAll"));
			}
		}


		/// <summary>
		/// 引数に渡されたポイントに対して最初に当たったCDtPreviewPageのインスタンスを返す
		/// </summary>
		/// <param name="i_targetPoint">当たったかどうかを判定するポイント</param>
		/// <returns>引数に渡されたポイントに対して最初に当たったCDtPreviewPageのインスタンス</returns>
		public CDtPreviewPage GetHitPreviewPage(Point i_targetPoint)
		{
			CDtPreviewPage result = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetHitPreviewPage"));
				// hitTestPreviewPagePoint refills the shared buffer, and the point callback stops
				// at the first page it finds, so index 0 is the page under the point.
				if (this.hitTestPreviewPagePoint(i_targetPoint) == true && 0 < this.m_hitTestPreviewPageResult.Count)
				{
					result = this.m_hitTestPreviewPageResult[0];
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("GetHitPreviewPage"));
			}
			return result;
		}
		#endregion

		#region コールバック
		/// <summary>
		/// 引数に渡されたHitTestResultから条件に合ったCDtPreviewPageを抜き出すコールバック
		/// </summary>
		/// <param name="i_result">渡されたHitTestResult</param>
		/// <returns></returns>
		public HitTestResultBehavior HitTestGeometryPreviewPageResultCallback(HitTestResult i_result)
		{
			HitTestResultBehavior result = HitTestResultBehavior.Continue;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("HitTestGeometryPreviewPageResultCallback"));
				if (i_result != null)
				{
					// The geometry test reports how each visual meets the rectangle; any visual
					// that touches it, is fully inside it, or fully contains it is taken as a
					// candidate.
					GeometryHitTestResult geometryHitTestResult = i_result as GeometryHitTestResult;
					IntersectionDetail intersectionDetail = geometryHitTestResult.IntersectionDetail;
					DependencyObject targetObject = null;
					switch (intersectionDetail)
					{
						case IntersectionDetail.FullyContains:
							targetObject = i_result.VisualHit;
							break;
						case IntersectionDetail.Intersects:
							targetObject = i_result.VisualHit;
							break;
						case IntersectionDetail.FullyInside:
							targetObject = i_result.VisualHit;
							break;
						default:
							// Any other intersection result ends the walk, so pages after it in
							// the hit-test order are not collected.
							result = HitTestResultBehavior.Stop;
							break;
					}
					if (targetObject != null)
					{
						// The visual hit is often a child of a page, so the search climbs parents
						// until it reaches a CDtPreviewPage.
						CDtPreviewPage page = CDtPreviewItemsControl.searchPreviewPageFromChild(targetObject);
						if (page != null)
						{
							// A page can be added more than once when several of its child visuals
							// meet the rectangle; Select ignores the repeats because it checks
							// Contains.
							this.m_hitTestPreviewPageResult.Add(page);
						}
					}
				}
				else
				{
					ArgumentNullException ex = new ArgumentNullException("i_result");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("HitTestGeometryPreviewPageResultCallback"));
			}
			return result;
		}


		/// <summary>
		/// 引数に渡されたHitTestResultから条件に合ったCDtPreviewPageを抜き出すコールバック
		/// </summary>
		/// <param name="i_result">渡されたHitTestResult</param>
		/// <returns></returns>
		public HitTestResultBehavior HitTestPointPreviewPageResultCallback(HitTestResult i_result)
		{
			HitTestResultBehavior result = HitTestResultBehavior.Continue;
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("HitTestPointPreviewPageResultCallback"));
				if (i_result != null)
				{
					// Each visual reported for the point is mapped to its enclosing page, if it
					// has one.
					CDtPreviewPage page = CDtPreviewItemsControl.searchPreviewPageFromChild(i_result.VisualHit);
					if (page != null)
					{
						this.m_hitTestPreviewPageResult.Add(page);
						// Stopping at the first page found keeps the buffer to at most one entry
						// for a point test.
						result = HitTestResultBehavior.Stop;
					}
				}
				else
				{
					ArgumentNullException ex = new ArgumentNullException("i_result");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("HitTestPointPreviewPageResultCallback"));
			}
			return result;
		}
		#endregion

		#region マウスイベント
		/// <summary>
		/// マウスの左ボタンアップイベントが発生するとき呼び出されます
		/// </summary>
		/// <param name="e">イベントデータ</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnMouseLeftButtonUp"));
				// A release that did not end a page drag, with neither Ctrl nor Shift held, clears
				// the selection and the range anchor, unless a rubber-band drag is ending, which
				// is handled below.
				if (this.m_isMovePageDragging == false && this.m_isMouseLeftButtonDownOnPreviewPage == false)
				{
					if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control
						&& (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
					{
						if (this.m_isSelectPageDragging == false)
						{
							CDtPreviewItemsControl.UnSelectAll();
							this._rangeStartItem = null;
						}
					}
				}
				else
				{
					// When a page was pressed or moved, the release ends that drag and hides any
					// insert line left from it.
					this.m_isMovePageDragging = false;
					this.setInsertMark(Rect.Empty, DtDirection.None);
				}

				// The rubber-band flag is cleared first so that the selection changes below are
				// not taken as part of an ongoing drag.
				if (this.m_isSelectPageDragging == true)
				{
					this.m_isSelectPageDragging = false;

					CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
					try
					{
						if (window != null)
						{
							// The window's collection handler is detached while many pages are
							// selected one by one; the finally block attaches it again and calls
							// UpdateSelectedItemsCollection once.
							window.DeleteSelectedItemsCollectionChangedEventHandler();
						}

						// A plain rubber-band drag replaces the selection, so the old selection is
						// cleared before the rectangle's pages are added; with Ctrl or Shift held
						// they are added to the existing selection.
						if (this.m_isMovePageDragging == false && this.m_isMouseLeftButtonDownOnPreviewPage == false)
						{
							if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control
								&& (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
							{
								CDtPreviewItemsControl.UnSelectAll();
								this._rangeStartItem = null;
							}
						}

						this.selectingHitItems();
					}
					finally
					{
						if (window != null)
						{
							window.AddSelectedItemsCollectionChangedEventHandler();
							window.UpdateSelectedItemsCollection();
						}
					}

					// The adorner is removed only after selectingHitItems, because that method
					// reads the rectangle from the adorner.
					this.deleteSelectRangeAdorner();

					// bug 22241 
					if (this.m_autoScrollTimer != null)
					{
						this.m_autoScrollTimer.Stop();
					}
				}

				// The flag is cleared on every release so that the next mouse move cannot start a
				// page drag.
				this.m_isMouseLeftButtonDownOnPreviewPage = false;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnMouseLeftButtonUp"));
			}
		}


		/// <summary>
		/// マウスの右ボタンダウンイベントが発生するとき呼び出されます
		/// </summary>
		/// <param name="e">イベントデータ</param>
		protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
		{
			try
			{
				// Overriding without calling the base method keeps the right press from going on
				// to the base class; its only effect is to cancel a pending page drag from an
				// earlier left press.
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnPreviewMouseRightButtonDown"));
				// 親クラスに渡さない
				this.m_isMouseLeftButtonDownOnPreviewPage = false;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnPreviewMouseRightButtonDown"));
			}
		}

		/// <summary>
		/// マウスの左ボタンアップイベントが発生するとき呼び出されます
		/// </summary>
		/// <param name="e">イベントデータ</param>
		protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnPreviewMouseLeftButtonUp"));
				// WPF raises this tunnelling handler before the bubbling OnMouseLeftButtonUp, so
				// both flags are already reset whenever the bubbling handler runs after it.
				this.m_isMouseLeftButtonDownOnPreviewPage = false;
				if (this.m_isMovePageDragging == true)
				{
					this.setInsertMark(Rect.Empty, DtDirection.None);
					this.m_isMovePageDragging = false;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnPreviewMouseLeftButtonUp"));
			}
		}


		/// <summary>
		/// マウスの左ボタンダウンイベントが発生するとき呼び出されます
		/// </summary>
		/// <param name="e">イベントデータ</param>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnPreviewMouseLeftButtonDown"));
				bool isScrollBarBehind = false;
				// The press position in this control's coordinates is the start point for the
				// drag-distance test in OnMouseMove and for the rubber-band rectangle.
				this.m_mouseLeftClickPosition = Mouse.GetPosition(this);
				if (this.m_childScrollViewer != null)
				{
					// A press right of ViewportWidth or below ViewportHeight lies over the scroll
					// bars; with ViewportWidth 800, a press at X 810 counts as such and never
					// starts a rubber-band drag.
					if (this.m_childScrollViewer.ViewportWidth < this.m_mouseLeftClickPosition.X || this.m_childScrollViewer.ViewportHeight < this.m_mouseLeftClickPosition.Y)
					{
						isScrollBarBehind = true;
					}
					// The point hit test also refills the shared buffer, so a press on a page
					// marks the start of a possible page drag.
					bool hit = this.hitTestPreviewPagePoint(Mouse.GetPosition(this));

					if (hit == true)
					{
						this.m_isMouseLeftButtonDownOnPreviewPage = true;
					}
					else if (isScrollBarBehind == false && hit == false)
					{
						// キーボードのフォーカスをセットする
						this.Focus();
						// A null adorner layer means the Loaded handler has not found the panel,
						// so no rubber-band drag can start.
						if (this.m_adornerLayer != null)
						{
							// Capturing the mouse keeps move and release events coming to this
							// control even when the pointer leaves it; if capture fails, no
							// rubber-band drag starts.
							bool isCapture = this.CaptureMouse();
							if (isCapture == true)
							{
								CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
								if (window != null)
								{
									// Losing keyboard focus aborts the drag;
									// deleteSelectRangeAdorner and the handler itself remove this
									// subscription again.
									window.LostKeyboardFocus += this.lostKeyboardFocusEventHandler;

									this.m_isSelectPageDragging = true;
									this.m_autoScrollTimer.Start();
									// The layer is fetched again from the panel before the adorner
									// is added to it.
									this.m_adornerLayer = AdornerLayer.GetAdornerLayer(this.m_previewItemsControlPanel);
									// The start point is translated into panel coordinates because
									// the adorner draws, and is hit-tested, in the panel's space.
									Point clickedPoint = this.TranslatePoint(this.m_mouseLeftClickPosition, this.m_previewItemsControlPanel);
									this.m_selectRangeAdorner = new CDtSelectRangeAdorner(this.m_previewItemsControlPanel, clickedPoint);
									this.m_adornerLayer.Add(this.m_selectRangeAdorner);
								}
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnPreviewMouseLeftButtonDown"));
			}
		}

		/// <summary>
		/// マウスボタンダウンイベントが発生するとき呼び出されます
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			// While the wait cursor is set, presses are marked handled and never reach the base
			// class, so no selection or drag can start during a long operation.
			if (Mouse.OverrideCursor == Cursors.Wait	&& e != null)
			{
				e.Handled = true;
			}
			else
			{
				base.OnPreviewMouseDown(e);
			}
		}

		/// <summary>
		/// マウスボタンアップイベントが発生するとき呼び出されます
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
		{
			// Releases are swallowed under the wait cursor in the same way as presses.
			if (Mouse.OverrideCursor == Cursors.Wait	&& e != null)
			{
				e.Handled = true;
			}
			else
			{
				base.OnPreviewMouseUp(e);
			}
		}

		/// <summary>
		/// マウスの移動イベントが発生するとき呼び出されます
		/// </summary>
		/// <param name="e">イベントデータ</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			#region ASSERT
			if (e == null)
			{
				e = CDtBrowserUtility.ValidateArgument<MouseEventArgs>(e, "e");
			}
			#endregion

			try
			{
				// During a rubber-band drag a redraw is enough: the adorner reads the mouse
				// position itself in OnRender.
				if (this.m_isSelectPageDragging == true && this.m_selectRangeAdorner != null)
				{
					this.m_selectRangeAdorner.InvalidateVisual();
				}
				else if (this.m_isMouseLeftButtonDownOnPreviewPage == true)
				{
					CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
					// Pages in a search window cannot be dragged; the move is only logged.
					if (window != null && window.PreviewWindowType.Equals(DtPreviewWindow.SearchWindow) == true)
					{
						//Dragは何もしない
						CDtDefines.Logger.LogComment(1, "PreviewWindowType is SearchWindow at {0}", this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnMouseMove"));
					}
					else
					{
						double deltaHorizontal = Math.Abs(e.GetPosition(this).X - this.m_mouseLeftClickPosition.X);
						double deltaVertical = Math.Abs(e.GetPosition(this).Y - this.m_mouseLeftClickPosition.Y);

						// The drag begins only after the pointer moves past the system drag
						// distance on either axis; with a minimum of 4, a move of 3 across and 5
						// down starts it.
						if (SystemParameters.MinimumHorizontalDragDistance < deltaHorizontal || SystemParameters.MinimumVerticalDragDistance < deltaVertical)
						{
							CDtShowPreviewData info = this.EditorPreviewManager.PreviewDataCache;
							if (window != null && window.PreviewData != null && window.PreviewData.SelectedItems != null
								 && info != null && info.SelectedPages != null && info.SelectedPages.Count > 0 && info.SelectedPages[0] > 0)
							{
								// The move flag is set and the press flag cleared before the drag
								// begins, so further moves during the drag do not start another
								// one.
								this.m_isMovePageDragging = true;
								this.m_isMouseLeftButtonDownOnPreviewPage = false;
								m_replyNumberXmlPath = string.Empty;

								// In edit mode no data is put on the drag; the flags are simply
								// reset below.
								if (this.EditorPreviewManager.IsEditMode == false)
								{
									CDtCopyItemData copyItemData = new CDtCopyItemData(info.LibraryFilePath, DtFileType.None);
									IList<CDtCopyItemData> itemDataList = new Collection<CDtCopyItemData>();
									itemDataList.Add(copyItemData);

									// Decides whether the extended data object is used; the choice
									// is passed both to CreateDataObject and to setOuterDataObject
									// so both build the same kind of object.
									bool useExportDataObjectEx = CDtBrowserProcessManager.IsNeedUseDataObjectEx(info.LibraryFilePath);

									IDataObject dataObj = CDtBrowserUtility.CreateDataObject(
										DragDropEffects.Copy | DragDropEffects.Move
										, itemDataList
										, null
										, null
										, null
										, info.SelectedPages
										, DtDragSourceType.Browser
										, useExportDataObjectEx);

									// Copy is always offered and Move only for documents with more
									// than one page, so a 1-page document can only be copied; no
									// upload permission, or no View authority on an open document,
									// turns off every effect.
									DragDropEffects allowedEffects = DragDropEffects.Copy;
									if (info.TotalPage > 1)
									{
										allowedEffects |= DragDropEffects.Move;
									}
									if (info.CanUpload == false)
									{
										allowedEffects = DragDropEffects.None;
									}
									CDtDesktopDocumentModelAdapter wrapper = info.Wrapper;
									if (info.Wrapper != null 
										&& wrapper.OpenState != null 
										&& wrapper.OpenState.AuthorityState.HasFlag(elroVo.DocumentModel.DesktopDocumentModel.DtAuthorityState.View) == false)
									{
										allowedEffects = DragDropEffects.None;
									}
									try
									{
										// If the file drop list cannot be set up, the error is
										// logged and the drag still starts with the data already
										// in the object.
										this.setOuterDataObject(dataObj, useExportDataObjectEx);
									}
									catch (Exception ex) 
									{
										CDtDefines.Logger.LogErrorException(ex);
									}

									DragDropEffects result = DragDropEffects.None;
									try
									{
										// IsDragStart and the global dragging state stay set for
										// the whole drag, and the finally block clears them even
										// when the drag throws.
										this.IsDragStart = true;
										CDtBrowserProcessManager.SetDragging(true);
										CDtDragDropManager.GetInstance().Initialize();
										result = CDtDragDropManager.GetInstance().DoDragDrop(this, dataObj, allowedEffects);
									}
									catch (Exception ex)
									{
										CDtDefines.Logger.LogErrorException(ex);
									}
									finally
									{
										CDtBrowserProcessManager.SetDragging(false);
										this.IsDragStart = false;
										// The reply-number XML is deleted only when it was made
										// for a reply-number target, its path is known, and the
										// drag ended with no effect.
										if ((m_mouseCursorProcessType & DtMouseCursorProcessTypes.ReplyNumberLibrary) == DtMouseCursorProcessTypes.ReplyNumberLibrary &&
											!string.IsNullOrEmpty(m_replyNumberXmlPath) && result.Equals(DragDropEffects.None))
										{
											// キャンセルボタンを押された時は残る
											CDtEditorPreviewUtility.DeleteFile(m_replyNumberXmlPath);
										}
										// Export result and summary choice belong to one drag, so
										// they are reset for the next one.
										this.m_outerDropResult = null;
										this.m_useSummary = false;
									}
								}
								// Both flags are reset whether or not drag data was built, so the
								// next mouse move starts fresh.
								this.m_isMovePageDragging = false;
								this.m_isMouseLeftButtonDownOnPreviewPage = false;
							}
						}
					}
				}
			}
			finally
			{
			}
		}


		/// <summary>
		/// ドロップ先に渡すObjectDataを作成する
		/// </summary>
		/// <param name="o_dataObj">設定するデータオブジェクト</param>
		/// <param name="i_useDataEx">DataObjExを使用するかどうか</param>
		private void setOuterDataObject(IDataObject o_dataObj, bool i_useDataEx)
		{
			// The temporary path is a folder plus a name built from the file path, the first
			// selected page and the digit count of the total page count; a 120-page file passes 3.
			// The file itself is written later, by the export in OnQueryContinueDrag.
			this.m_exportTempFolderPath = CDtEditorPreviewUtility.GetExportTempFolderPath();
			string exportTempFileName = CDtEditorPreviewUtility.GetExportTempFileName(
				this.EditorPreviewManager.PreviewDataCache.FilePath,
				this.EditorPreviewManager.PreviewDataCache.SelectedPages[0],
				this.EditorPreviewManager.PreviewDataCache.TotalPage.ToString().Length);

			this.m_exportTempFilePath = System.IO.Path.Combine(this.m_exportTempFolderPath, exportTempFileName);

			StringCollection stringCollection = new StringCollection();
			stringCollection.Add(this.m_exportTempFilePath);

			bool bResult = false;

			if (i_useDataEx)
			{
				CDtDataObjectEx dataObjEx = o_dataObj as CDtDataObjectEx;
				if (dataObjEx != null)
				{
					// ドロップしてからPDFを出力するための関数を設定したのでsetFileDropListを使用する。
					dataObjEx.FileDataListGetFunc = this.getDataObjectExFileDataList;
					dataObjEx.SetFileDropList(stringCollection);
					bResult = true;
				}
			}
			else
			{
				// ドロップ後にPDFを出力
				DataObject dataObj = o_dataObj as DataObject;
				if (dataObj != null)
				{
					// A plain DataObject carries only the future file path; the file exists only
					// after the export has run.
					dataObj.SetFileDropList(stringCollection);
					bResult = true;
				}
			}
			if (bResult == true)
			{
				// Preferred DropEffect is the shell clipboard format that tells the target whether
				// the source prefers copy or move; here it always asks for copy.
				MemoryStream dropEffect = CDtEditorPreviewUtility.GetDropEffectStream(DragDropEffects.Copy);
				o_dataObj.SetData(@"Preferred DropEffect", dropEffect);

				if (this.EditorPreviewManager.IsReplyNumberLibrary)
				{
					// For reply-number libraries the XML path is both stored in the field and
					// added under a custom format, so the drop target and the cleanup in
					// OnMouseMove see the same path.
					this.m_replyNumberXmlPath = CDtOutputBarCommon.GetReplyNumberXmlFilePath();
					o_dataObj.SetData(@"ELROVO_BROWSER_FAXADDRESS", this.m_replyNumberXmlPath);
				}
			}
		}

		/// <summary>
		/// 起動遅延対策のため作成するDataオブジェクトデータリストを取得する
		/// </summary>
		/// <returns>DataObjEx用ファイルオブジェクトデータリスト</returns>
		private DtDataObjectExFileData[] getDataObjectExFileDataList()
		{
			DtDataObjectExFileData[] o_resultArray = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getDataObjectExFileDataList"));
				// Returns null until a temporary path exists, the export has succeeded and the
				// file is on disk; only then does it return a one-element array holding that path.
				if (string.IsNullOrEmpty(this.m_exportTempFilePath))
				{
					return null;
				}

				// m_outerDropResult is set by the background export started in
				// OnQueryContinueDrag, so while the export has not finished the target gets null.
				if (this.m_outerDropResult != null && this.m_outerDropResult.Result == DtResultType.Success)
				{
					if (File.Exists(this.m_exportTempFilePath) == false)
					{
						return null;
					}

					o_resultArray = new DtDataObjectExFileData[1];
					o_resultArray[0] = new DtDataObjectExFileData()
					{
						FilePath = this.m_exportTempFilePath,
					};
					return o_resultArray;
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged and null is returned instead of being passed to the
				// caller.
				CDtDefines.Logger.LogErrorException(ex);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getDataObjectExFileDataList"), "Return = {0}", o_resultArray == null ? (int?)null : o_resultArray.Length);
			}
			return o_resultArray;
		}

		/// <summary>
		/// マウスの右ボタンダウンイベントが発生するとき呼び出されます
		/// </summary>
		/// <param name="e">イベントデータ</param>
		protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnMouseRightButtonDown"));
				// A right press during a rubber-band drag finishes it the same way a left release
				// does: pages are selected, the adorner removed and the timer stopped.
				if (this.m_isSelectPageDragging == true)
				{
					this.m_isSelectPageDragging = false;
					this.selectingHitItems();
					this.deleteSelectRangeAdorner();

					if (this.m_autoScrollTimer != null)
					{
						this.m_autoScrollTimer.Stop();
					}
				}
				else
				{
					// Outside a rubber-band drag, a right press with neither Ctrl nor Shift held
					// clears the selection and the anchor.
					if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control
						&& (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift)
					{
						CDtPreviewItemsControl.UnSelectAll();
						this._rangeStartItem = null;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnMouseRightButtonDown"));
			}
		}
		#endregion

		#region オーバーライド メソッド
		/// <summary>
		/// コンテキストメニューが開かれる前に発生するイベント
		/// </summary>
		/// <param name="e"></param>
		protected override void OnContextMenuOpening(ContextMenuEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnContextMenuOpening"));

				if (e == null)
				{
					ArgumentNullException ex = new ArgumentNullException("e");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}

				// The menu is cleared on every opening and set again at the end only when one
				// should show, so a menu from an earlier opening is never reused.
				this.ContextMenu = null;

				bool isContextMenuShow = false;

				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();

				// Search windows never get this menu.
				if (window != null && window.PreviewWindowType.Equals(DtPreviewWindow.SearchWindow) == true)
				{
					//右クリックはしない
					isContextMenuShow = false;
					CDtDefines.Logger.LogComment(1, "PreviewWindowType is SearchWindow at {0}", this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnContextMenuOpening"));
				}
				else
				{
					DependencyObject targetObject = e.OriginalSource as DependencyObject;
					CDtPreviewPage hitPreviewPage = CDtControlUtilities.GetDependencyObjectFromVisualTree(targetObject, typeof(CDtPreviewPage)) as CDtPreviewPage;
					if (targetObject != null && hitPreviewPage == null)
					{
						// CursorLeft and CursorTop of -1 mean the menu was opened from the
						// keyboard; then it shows only when the focus is on this control or its
						// scroll viewer and something is selected.
						if (e.CursorLeft == -1 && e.CursorTop == -1)
						{
							Type targetType = targetObject.GetType();
							// The type test is exact, so elements of a type derived from these two
							// do not count.
							if (targetType.Equals(typeof(CDtPreviewItemsControl)) || targetType.Equals(typeof(CDtPreviewScrollViewer)))
							{
								if (window != null)
								{
									if (0 < window.PreviewData.SelectedItems.Count)
									{
										isContextMenuShow = true;
									}
								}
							}
						}
					}
					if (hitPreviewPage != null)
					{
						CDtSelectablePageData data = hitPreviewPage.DataContext as CDtSelectablePageData;
						if (data == null)
						{
							InvalidOperationException ex = new InvalidOperationException("バインディングデータが取得できませんでした。");
							CDtDefines.Logger.LogError("{0}", ex.Message);
							throw ex;
						}

						// On a page that is selected and whose grid already has keyboard focus,
						// the menu shows at once.
						if (hitPreviewPage.IsSelected == true && hitPreviewPage.IsKeyboardFocusToChildGrid() == true)
						{
							isContextMenuShow = true;
						}
						else
						{
							CDtPreviewItemsControl previewItemsControl = CDtControlUtilities.GetDependencyObjectFromVisualTree(this, typeof(CDtPreviewItemsControl)) as CDtPreviewItemsControl;
							if (previewItemsControl != null)
							{
								// An unselected page is selected first, with the current modifier
								// keys applied, so the menu acts on the page that was clicked.
								if (hitPreviewPage.IsSelected == false)
								{
									previewItemsControl.SelectingItem(data);
								}
								hitPreviewPage.FocusToChildGrid();
								isContextMenuShow = true;
							}
						}
					}
					if (window != null)
					{
						// With no preview shown, or a cancel pending, the menu is suppressed even
						// after a page was chosen; otherwise the window updates its command states
						// first.
						if (window.ShowPreviewData == null || window.ShowPreviewData.PreviewCancelRequest == true)
						{
							isContextMenuShow = false;
						}
						else
						{
							window.CanExecuteCommands();
						}
					}
				}

				if (isContextMenuShow == true)
				{
					// The menu comes from a resource with this key and has its input gesture text
					// removed before it shows.
					ContextMenu menu = this.FindResource("PageContextMenu") as ContextMenu;
					this.ContextMenu = menu;
					CDtControlUtilities.ClearInputGestureText(this.ContextMenu);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnContextMenuOpening"));
			}
		}


		/// <summary>
		/// ドラッグが進捗し、マウス ポインターのステータスを変更する場合、このドラッグされたイベントに送信されます。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			if (e != null)
			{
				CDtMainWindow thumbnailViewer = CDtEditorPreviewManager.GetThumbnailViewer();
				if (thumbnailViewer != null)
				{
					// Over the external process named by this fixed string, Copy shows the copy
					// cursor and Move the extract cursor.
					if (CDtShellApiConstants.ExistsProcessAtCursor("elroVo.Browser.MainBrowser") == true)
					{
						if ((e.Effects & DragDropEffects.Copy) == DragDropEffects.Copy)
						{
							e.UseDefaultCursors = false;
							Mouse.SetCursor(CDtEditorPreviewUtility.GetPdfCopyCursor());
							e.Handled = true;
						}
						else if ((e.Effects & DragDropEffects.Move) == DragDropEffects.Move)
						{
							e.UseDefaultCursors = false;
							Mouse.SetCursor(CDtEditorPreviewUtility.GetPdfExtractCursor());
							e.Handled = true;
						}
					}
					else
					{
						// Elsewhere, an edit preview inside this pane shows the extract cursor,
						// anywhere outside the pane shows the copy cursor, and a non-edit preview
						// inside the pane keeps the default cursor.
						if ((e.Effects & DragDropEffects.Copy) == DragDropEffects.Copy || (e.Effects & DragDropEffects.Move) == DragDropEffects.Move)
						{
							if (thumbnailViewer.PreviewData.IsEditPreview && m_isInPreviewPane)
							{
								e.UseDefaultCursors = false;
								Mouse.SetCursor(CDtEditorPreviewUtility.GetPdfExtractCursor());
								e.Handled = true;
							}
							// プレビューペイン内で無い、全ページ表示
							else if (m_isInPreviewPane == false)
							{
								e.UseDefaultCursors = false;
								Mouse.SetCursor(CDtEditorPreviewUtility.GetPdfCopyCursor());
								e.Handled = true;
							}
						}
					}
				}
				else
				{
					// With no thumbnail viewer the default cursors are used.
					e.UseDefaultCursors = true;
					e.Handled = true;
				}
				// The last effects are kept because OnQueryContinueDrag starts an export only when
				// Copy was among them.
				this.m_feedBackEffects = e.Effects;
			}
		}


		/// <summary>
		/// コンテンツ領域にドラッグされたイベントに送信されます。
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDragEnter(DragEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnDragEnter"));
				// This flag, set on enter and cleared on leave, tells the feedback and drop logic
				// whether the pointer is over this pane.
				this.m_isInPreviewPane = true;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnDragEnter"));
			}
		}



		/// <summary>
		/// ドロップ領域から離れるためにドラッグされた、または離れそうイベントに送信されます。
		/// </summary>
		/// <param name="e"></param>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
		protected override void OnDragLeave(DragEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnDragLeave"));
				if (e != null && e.Data != null)
				{
					// The insert line is only drawn for the internal format, so only that format
					// clears it when the pointer leaves.
					IList<String> list = new ReadOnlyCollection<string>(e.Data.GetFormats());
					if (list.Contains("BrowserDataFormat"))
					{
						this.setInsertMark(Rect.Empty, DtDirection.None);
					}
				}
				this.m_isInPreviewPane = false;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnDragLeave"));
			}
		}


		/// <summary>
		/// ドラッグ操作を完了するため、ユーザーがマウスボタンを離したときこのドラッグされたイベントに送信されます。
		/// </summary>
		/// <param name="e">送信されたイベントです。この参照は null ではありません。</param>
		protected override void OnDragOver(DragEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnDragOver"));
				if (e == null)
				{
					ArgumentNullException ex = new ArgumentNullException("e");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
				// drag sets the effects and the insert line; marking the event handled keeps the
				// base class from overwriting those effects.
				this.drag(e);
				e.Handled = true;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnDragOver"));
			}
		}

		/// <summary>
		/// ドラッグアンドドロップ操作が中断される前にこのイベントに送信されます。
		/// </summary>
		/// <param name="e">送信されたイベントです。この参照は null ではありません。</param>
		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			if (e == null)
			{
				ArgumentNullException ex = new ArgumentNullException("e");
				CDtDefines.Logger.LogError("{0}", ex.Message);
				throw ex;
			}
			CDtMainWindow thumbnailViewer = CDtEditorPreviewManager.GetThumbnailViewer();
			// A pending preview cancel or a cancel flagged by the drag manager stops the drag at
			// once.
			if ((thumbnailViewer != null && thumbnailViewer.ShowPreviewData.PreviewCancelRequest == true)
				|| CDtDragDropManager.GetInstance().IsDragCancel)
			{
				e.Action = DragAction.Cancel;
				e.Handled = true;
			}
			else if (thumbnailViewer != null && thumbnailViewer.PreviewData != null)
			{
				// With neither button held, the user has just released the drag, so this is where
				// a drop outside the pane is dealt with.
				if ((e.KeyStates & DragDropKeyStates.LeftMouseButton) != DragDropKeyStates.LeftMouseButton
					&& (e.KeyStates & DragDropKeyStates.RightMouseButton) != DragDropKeyStates.RightMouseButton)
				{
					bool onFileMonitorProcess = CDtShellApiConstants.ExistsProcessAtCursor("elroVo.Browser.MainBrowser");
					bool onPrinterMonitorProcess = CDtShellApiConstants.ExistsProcessWindowAtCursor("elroVo.TaskTray.PrinterMonitor");
					// The export runs only when the drop lands outside this pane and not over the
					// external process named in the first test.
					if (onFileMonitorProcess == false && this.m_isInPreviewPane == false)
					{
						// Only a Copy effect leads to an export; any other effect cancels the
						// drop.
						if ((this.m_feedBackEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
						{
							// The cached preview data and owner handle are read here, outside the
							// background worker, and the closure uses these captured values.
							CDtShowPreviewData showPreviewData = this.EditorPreviewManager.PreviewDataCache;
							long ownerWindow = this.EditorPreviewManager.OwnerWindowHandle.ToInt64();
							CDtDialogBase exportDialogBase = CDtEditorPreviewUtility.CreateExportDialig(ownerWindow);

							CDtEditorPreviewUtility.ExecuteBackgroundWorker(
								delegate(object i_sender, DoWorkEventArgs i_e)
								{
									// A failed cache-date check shows an error message and exports
									// nothing, so m_outerDropResult stays null and the file list
									// callback returns null.
									CDtIpcResultData result = CDtBrowserProcessManager.CheckCacheDateTime(showPreviewData.LibraryFilePath);
									if (result.Result == DtResultType.Failure)
									{
										// 動作中のプリンタから操作してPDF出力指定を行った場合でキャッシュ時間でエラーの場合
										const string MG_FLV_0248 = "MG_FLV_0248";
										string DtErrorCode021 = CDtBrowserErrorCodeManager.Instance.GetProperty("021");
										CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(MG_FLV_0248, DtErrorCode021);
										CDtBrowserMessageBoxHelper.ShowMessageBox(exportDialogBase, messageData);
									}
									else

									{
										string fileName = System.IO.Path.GetFileName(showPreviewData.FilePath);

										bool useExportDataObjectEx = CDtBrowserProcessManager.IsNeedUseDataObjectEx(showPreviewData.LibraryFilePath);
										if (useExportDataObjectEx)
										{
											bool onIWEditorProcess = CDtShellApiConstants.ExistsProcessWindowAtCursor("elroVo.Editor.Integrate.EditorProcess");
											// A summary export is chosen when the drop lands on
											// the printer monitor window or on an editor process
											// window, and it changes the exported file name.
											this.m_useSummary = onPrinterMonitorProcess || onIWEditorProcess;
											fileName = CDtBrowserProcessManager.GetExportFileLeafName(showPreviewData.LibraryFilePath, showPreviewData.FilePath, m_useSummary);
										}
										// The export writes into the temporary folder picked in
										// setOuterDataObject; its result is what
										// getDataObjectExFileDataList checks later.
										this.m_outerDropResult = this.EditorPreviewManager.ExportPagesEventHandler(
												showPreviewData.LibraryFilePath,
												showPreviewData.FilePath,
												this.m_exportTempFolderPath,
												fileName);

										if (this.m_outerDropResult.Result == DtResultType.Success)
										{
											if (useExportDataObjectEx)
											{
												CDtPdfEditingInfomation divisionResult = this.m_outerDropResult.DetailData as CDtPdfEditingInfomation;
												// With the extended object, the divided file
												// reported by the export replaces the planned path;
												// a missing detail object leaves the path null.
												this.m_exportTempFilePath = divisionResult?.DivideFilePath;
											}

											if (onPrinterMonitorProcess && !string.IsNullOrEmpty(this.m_replyNumberXmlPath))
											{
												// Dropping on the printer monitor with a
												// reply-number path writes the XML and sets the flag
												// that the cleanup in OnMouseMove checks.
												CDtBrowserProcessManager.CreateReplyNumberXmlFile(this.m_replyNumberXmlPath, this.m_exportTempFilePath);
												this.m_mouseCursorProcessType |= DtMouseCursorProcessTypes.ReplyNumberLibrary;
											}

											// 応答はOKだけど、MessageIDは何か帰ってきているかも
											if (!string.IsNullOrEmpty(this.m_outerDropResult.ErrorMessageID))
											{
												string messageID = this.m_outerDropResult.ErrorMessageID;
												// A successful result may still carry a message ID;
												// the error code defaults to entry 001 unless the
												// result supplies one.
												string error021 = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
												if (!string.IsNullOrEmpty(this.m_outerDropResult.ErrorCode))
												{
													error021 = this.m_outerDropResult.ErrorCode;
												}
												CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(messageID, error021);
												CDtBrowserMessageBoxHelper.ShowMessageBox(exportDialogBase, messageData);
											}
										}
										else if (this.m_outerDropResult.Result == DtResultType.Failure)
										{
											// A failed export shows this message ID and error code
											// 011 unless the result supplies others.
											string messageID = "MG_PRV_0002";
											if (!string.IsNullOrEmpty(this.m_outerDropResult.ErrorMessageID))
											{
												messageID = this.m_outerDropResult.ErrorMessageID;
											}
											string error011 = CDtBrowserErrorCodeManager.Instance.GetProperty("011");
											if (!string.IsNullOrEmpty(this.m_outerDropResult.ErrorCode))
											{
												error011 = this.m_outerDropResult.ErrorCode;
											}
											CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(messageID, error011);
											CDtBrowserMessageBoxHelper.ShowMessageBox(exportDialogBase, messageData);
										}
									}
								},
								exportDialogBase,
								thumbnailViewer);

							//一度Dropしたら、キャンセルできない
							e.Action = DragAction.Drop;
							e.Handled = true;
						}
						else
						{
							// Any effect other than Copy outside the pane ends the drag with no
							// drop.
							e.Action = DragAction.Cancel;
							e.Handled = true;
						}
					}
				}
			}
			// The base class is called on every path, after this method has set the action.
			base.OnQueryContinueDrag(e);
		}

		/// <summary>
		/// 同じウィンドウ間でのドラッグアンドドロップ処理
		/// </summary>
		/// <param name="e">送信されたイベントです。この参照は null ではありません。</param>
		protected override void OnDrop(DragEventArgs e)
		{
			if (e == null)
			{
				ArgumentNullException ex = new ArgumentNullException("e");
				CDtDefines.Logger.LogError("{0}", ex.Message);
				throw ex;
			}
			// The insert line is hidden before anything else, so it never stays on screen after a
			// drop.
			this.setInsertMark(Rect.Empty, DtDirection.None);

			CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
			// On a pending cancel the drop is only marked handled and the base class is not
			// called.
			if ((window != null && window.ShowPreviewData.PreviewCancelRequest == true)
				|| CDtDragDropManager.GetInstance().IsDragCancel)
			{
				e.Handled = true;
			}
			else
			{
				IList<String> list = new ReadOnlyCollection<string>(e.Data.GetFormats());
				if (list.Contains("BrowserDataFormat"))
				{
					CDtClipboardData data = e.Data.GetData("BrowserDataFormat") as CDtClipboardData;
					if (data != null && data.DragSourceType.Equals(DtDragSourceType.Browser))
					{
						// The drop point is taken in panel coordinates, the space that
						// createDropTargetData works in.
						Point targetPoint = e.GetPosition(m_previewItemsControlPanel);
						CDtDropTargetData targetData = this.createDropTargetData(targetPoint);
						if (targetData != null && targetData.TargetPage != null)
						{
							// Pages are moved only in edit preview mode; otherwise nothing moves,
							// though the base class is still called.
							if (window.PreviewData.IsEditPreview)
							{
								//プレビュー編集モード時のみ移動可能
								var selectePages = EditorPreviewManager?.PreviewDataCache?.SelectedPages;
								// The first and last entries of the cached selected page list are
								// taken as the ends of the block being moved.
								int startPageNo = selectePages[0];
								int endPageNo = selectePages[selectePages.Count - 1];
								// ドロップ先のインデックスから移動後のページ番号に変換する
								int targeImageNo = targetData.TargetPage.ImageNo;
								if (targetData.IsBefore)
									targeImageNo -= 1;
								else
									targeImageNo += 1;

								//移動元とドロップ先が同じ位置となる場合は移動しない
								if (selectePages?.Count > 0)
								{
									// A single page dropped onto itself or next to itself stays
									// where it is: page 3 dropped before page 4 gives 3, which
									// matches, so the method returns without calling the base
									// class.
									if (selectePages.Count == 1)
									{
										if (startPageNo == targetData.TargetPage.ImageNo 
											||	startPageNo == targeImageNo)
										{
											return;
										}
									}
									else
									{
										// For a contiguous block, such as pages 3, 4 and 5 (5
										// equals 3 + 3 - 1), a drop on one of those pages or right
										// next to one of them is ignored; a block with gaps skips
										// this test.
										if (endPageNo == (startPageNo + selectePages.Count - 1))
										{
											// 連続ページでドロップの起点が同じなら
											if (selectePages.Contains(targetData.TargetPage.ImageNo) 
												||	selectePages.Contains(targeImageNo))
											{
												return;
											}
										}
									}
								}
								// The manager gets the target image number and the side; the
								// selected pages are read from its own cache.
								EditorPreviewManager.MovePagesEventHandler(targetData.TargetPage.ImageNo, targetData.IsBefore);

							}
						}
						else
						{
							// No drop target under the pointer, foreign data, or another drag
							// source all end with no effect.
							e.Effects = DragDropEffects.None;
						}
					}
					else
					{
						e.Effects = DragDropEffects.None;
					}
				}
				else
				{
					e.Effects = DragDropEffects.None;
				}
				base.OnDrop(e);
			}
		}
		#endregion

		#region オーバーライド コントロールキーダウン
		/// <summary>
		/// キーが押された時に呼び出されるメソッド
		/// </summary>
		/// <param name="e">イベントデータ</param>
		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnPreviewKeyDown"));
				#region ASSERT
				if (e == null)
				{
					e = CDtBrowserUtility.ValidateArgument<KeyEventArgs>(e, "e");
				}
				#endregion

				// Only arrow, Home and End move focus; other keys are passed to the scroll viewer
				// when this control itself has focus, then to the base class.
				FocusNavigationDirection direction = FocusNavigationDirection.Down;

				bool isFocusMove = true;
				switch (e.Key)
				{
					case Key.Up:
						direction = FocusNavigationDirection.Up;
						break;
					case Key.Down:
						direction = FocusNavigationDirection.Down;
						break;
					case Key.Left:
						direction = FocusNavigationDirection.Left;
						break;
					case Key.Right:
						direction = FocusNavigationDirection.Right;
						break;
					case Key.Home:
						direction = FocusNavigationDirection.First;
						break;
					case Key.End:
						direction = FocusNavigationDirection.Last;
						break;
					default:
						if (this.m_previewItemsControlPanel != null && this.m_childScrollViewer != null)
						{
							if (this.IsFocused)
							{
								this.m_childScrollViewer.KeyDownEventRoute(e);
							}
						}
						isFocusMove = false;
						break;
				}

				if (isFocusMove == true)
				{
					// moveFocus marks the key handled when it moves focus and otherwise passes it
					// to the base class itself.
					this.moveFocus(direction, e);
				}
				else
				{
					base.OnPreviewKeyDown(e);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnPreviewKeyDown"));
			}
		}
		#endregion

		#region プライベート メソッド
		/// <summary>
		/// イベントToDrag&Drop
		/// </summary>
		/// <param name="i_dragEventArgs"></param>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Unrestricted = true)]
		private void drag(DragEventArgs i_dragEventArgs)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("drag"));
				if (i_dragEventArgs != null)
				{
					IList<String> list = new ReadOnlyCollection<string>(i_dragEventArgs.Data.GetFormats());
					if (list.Contains("BrowserDataFormat"))
					{
						// Scrolling near the edges while dragging; once the view has scrolled,
						// automatic scrolling to the insert line is turned off so the two scrolls
						// do not fight.
						bool isScrolled = this.scrollAuto(i_dragEventArgs.GetPosition(this));
						if (isScrolled)
						{
							this.m_insertMarkData.CanScrollToInsertMark = false;
						}

						CDtShowPreviewData info = this.EditorPreviewManager.PreviewDataCache;
						// When every page is selected, as with 5 of 5, there is nothing left to
						// reorder, so no effect is allowed and no insert line is drawn.
						if (info.TotalPage == info.SelectedPages.Count)
						{
							i_dragEventArgs.Effects = DragDropEffects.None;
						}

						if (i_dragEventArgs.Effects != DragDropEffects.None)
						{
							bool isSet = false;
							CDtClipboardData data = i_dragEventArgs.Data.GetData("BrowserDataFormat") as CDtClipboardData;
							if (data != null && data.DragSourceType.Equals(DtDragSourceType.Browser))
							{
								// Drags from this pane always count as moves here.
								i_dragEventArgs.Effects = DragDropEffects.Move;
								Point p = i_dragEventArgs.GetPosition(m_previewItemsControlPanel);
								CDtDropTargetData dropTargetData = this.createDropTargetData(p);
								if (dropTargetData != null)
								{
									this.setInsertMark(dropTargetData.InsertMarkArea, dropTargetData.Direction);
									isSet = true;
								}
							}
							if (isSet == false)
							{
								// With no target under the pointer, any earlier insert line is
								// hidden.
								this.setInsertMark(Rect.Empty, DtDirection.None);
							}
						}
					}
					else
					{
						// Data without the internal format cannot be dropped here.
						i_dragEventArgs.Effects = DragDropEffects.None;
					}
				}
				else
				{
					ArgumentNullException ex = new ArgumentNullException("i_dragEventArgs");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("drag"));
			}
		}


		/// <summary>
		/// DispatcherTimerのTickイベントで呼び出されるメソッド
		/// </summary>
		/// <param name="i_sender">イベントの送信者</param>
		/// <param name="i_args">イベントデータ</param>
		private void dispatcherTimerTickHandler(object i_sender, EventArgs i_args)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("dispatcherTimerTickHandler"));
				if (this.m_childScrollViewer != null)
				{
					Point mousePosition = Mouse.GetPosition(this);
					this.scrollAuto(mousePosition);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("dispatcherTimerTickHandler"));
			}
		}


		/// <summary>
		/// 自動スクロール処理を行う関数
		/// </summary>
		/// <param name="i_mousePosition"></param>
		/// <returns></returns>
		private bool scrollAuto(Point i_mousePosition)
		{
			bool result = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("scrollAuto"));
				if (this.m_childScrollViewer != null)
				{
					double previousVertical = this.m_childScrollViewer.VerticalOffset;
					double previousHorizontal = this.m_childScrollViewer.HorizontalOffset;
					// A 15-pixel band at each edge triggers a one-line scroll: with ViewportHeight
					// 600, a pointer at Y 590 leaves 10, which is under 15, so the view scrolls
					// down. The two axes are tested separately, so a corner scrolls both ways.
					if (15 > i_mousePosition.Y)
					{
						this.m_childScrollViewer.LineUp();
					}
					else if (15 > this.m_childScrollViewer.ViewportHeight - i_mousePosition.Y)
					{
						this.m_childScrollViewer.LineDown();
					}
					if (15 > i_mousePosition.X)
					{
						this.m_childScrollViewer.LineLeft();
					}
					else if (15 > this.m_childScrollViewer.ViewportWidth - i_mousePosition.X)
					{
						this.m_childScrollViewer.LineRight();
					}
					double currentVertical = this.m_childScrollViewer.VerticalOffset;
					double currentHorizontal = this.m_childScrollViewer.HorizontalOffset;
					// Counts as scrolled only if an offset changed by at least 1 after rounding: a
					// change of 0.4 rounds to 0 and counts as no scroll.
					if (1 <= Math.Round(Math.Abs(previousVertical - currentVertical))
						|| 1 <= Math.Round(Math.Abs(previousHorizontal - currentHorizontal)))
					{
						result = true;
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("scrollAuto"));
			}
			return result;
		}


		/// <summary>
		/// 子オブジェクトに含まれているCDtPreviewPageを探す
		/// </summary>
		/// <param name="i_targetObject">探し出すオブジェクト</param>
		/// <returns>含まれているCDtPreviewPage</returns>
		private static CDtPreviewPage searchPreviewPageFromChild(DependencyObject i_targetObject)
		{
			CDtPreviewPage result = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("searchPreviewPageFromChild"));
				bool isEnded = false;
				DependencyObject targetObject = i_targetObject;
				// Climbs visual parents until it meets a page or runs past the root, so null means
				// the starting visual lies outside every page.
				while (isEnded == false && targetObject != null)
				{
					result = targetObject as CDtPreviewPage;
					if (result != null)
					{
						isEnded = true;
					}
					else
					{
						targetObject = VisualTreeHelper.GetParent(targetObject);
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("searchPreviewPageFromChild"));
			}
			return result;
		}


		/// <summary>
		/// 選択範囲表すアドーナを削除する
		/// </summary>
		private void deleteSelectRangeAdorner()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("deleteSelectRangeAdorner"));
				if (this.m_adornerLayer != null && this.m_selectRangeAdorner != null)
				{
					// Both references are checked, and the adorner field is cleared so that a
					// second call removes nothing.
					this.m_adornerLayer.Remove(this.m_selectRangeAdorner);
					this.m_selectRangeAdorner = null;
				}
			}
			finally
			{
				// Capture release and unsubscribing run in the finally block, even when no adorner
				// was present.
				this.ReleaseMouseCapture();
				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();

				if (window != null)
				{
					window.LostKeyboardFocus -= this.lostKeyboardFocusEventHandler;
				}
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("deleteSelectRangeAdorner"));
			}
		}


		/// <summary>
		/// 引数に渡されたポイントが、CDtPreviewItemsControlに登録されたコレクションに含まれているかを判定するメソッド
		/// </summary>
		/// <param name="i_targetPoint">コレクションに含まれているか判定するポイント</param>
		/// <returns>含まれている場合はtrue、それ以外はfalse</returns>
		private bool hitTestPreviewPagePoint(Point i_targetPoint)
		{
			bool result = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("hitTestPreviewPagePoint"));
				// The buffer is cleared first so the result reflects only this point.
				this.m_hitTestPreviewPageResult.Clear();
				Point point = i_targetPoint;
				// The whole control is hit-tested, scroll bars included; the callback keeps only
				// pages.
				VisualTreeHelper.HitTest(this, null, new HitTestResultCallback(this.HitTestPointPreviewPageResultCallback), new PointHitTestParameters(point));
				if (0 < this.m_hitTestPreviewPageResult.Count)
				{
					result = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("hitTestPreviewPagePoint"));
			}
			return result;
		}


		/// <summary>
		/// CDtSelectablePageDataの座標の変換
		/// </summary>
		/// <param name="i_targetPoint">座標</param>
		/// <param name="i_page">ページ</param>
		/// <returns>CDtSelectablePageDataの座標のうちCDtPreviewItemsControlPanelが対応する座標</returns>
		private Point translatePreviewItemsControlPanelPoint(Point i_targetPoint, CDtSelectablePageData i_page)
		{
			Point result = i_targetPoint;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("translatePreviewItemsControlPanelPoint"));
				// Panel to page coordinates: the image rectangle, looked up by zero-based index
				// ImageNo - 1, and the page's division offset are subtracted; a point (250,130)
				// with the image at (200,100) and division at (10,0) gives (40,30).
				Rect previewImageRect = this.m_previewItemsControlPanel.GetPreviewImageRect(i_page.ImageNo - 1);
				result = new Point(i_targetPoint.X - previewImageRect.X - i_page.DivisionArea.X, i_targetPoint.Y - previewImageRect.Y - i_page.DivisionArea.Y);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("translatePreviewItemsControlPanelPoint"));
			}
			return result;
		}


		/// <summary>
		/// CDtSelectablePageDataの座標の変換
		/// </summary>
		/// <param name="i_targetPoint">座標</param>
		/// <param name="i_page">ページ</param>
		/// <returns>CDtPreviewItemsControlPanelの座標のうちCDtSelectablePageDataが対応する座標</returns>
		private Point translateSelectablePagePoint(Point i_targetPoint, CDtSelectablePageData i_page)
		{
			Point result = i_targetPoint;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("translateSelectablePagePoint"));
				Rect previewImageRect = this.m_previewItemsControlPanel.GetPreviewImageRect(i_page.ImageNo - 1);
				// The reverse of translatePreviewItemsControlPanelPoint: (40,30) with the same
				// rectangles gives back (250,130).
				result = new Point(i_targetPoint.X + previewImageRect.X + i_page.DivisionArea.X, i_targetPoint.Y + previewImageRect.Y + i_page.DivisionArea.Y);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("translateSelectablePagePoint"));
			}
			return result;
		}


		/// <summary>
		/// CDtPreviewItemsControlに登録されているIHitTestableコレクションと選択範囲を表すアドーナが当たっているかどうかを判定するメソッド
		/// </summary>
		/// <returns>選択範囲を表すアドーナに当たっている場合はtrue、それ以外はfalse</returns>
		private bool hitTestPreviewPageSelectRangeAdorner()
		{
			bool result = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("hitTestPreviewPageSelectRangeAdorner"));
				if (this.m_selectRangeAdorner != null)
				{
					// The rectangle is in panel coordinates because the adorner's start point was
					// translated into the panel.
					RectangleGeometry rectangeGeometry = new RectangleGeometry(this.m_selectRangeAdorner.SelectRangeRect);
					this.m_hitTestPreviewPageResult.Clear();
					// Only the panel is hit-tested, so scroll bars and other parts of this control
					// are never treated as pages.
					VisualTreeHelper.HitTest(this.m_previewItemsControlPanel, null, new HitTestResultCallback(this.HitTestGeometryPreviewPageResultCallback), new GeometryHitTestParameters(rectangeGeometry));
					if (0 < this.m_hitTestPreviewPageResult.Count)
					{
						result = true;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("hitTestPreviewPageSelectRangeAdorner"));
			}
			return result;
		}


		/// <summary>
		/// ドロップできるかを判定するメソッド
		/// 取り敢えずは全てのデータをドロップできるようにしておく
		/// </summary>
		private static bool canDrop()
		{
			return true;
		}


		/// <summary>
		/// 選択終了時のイベント
		/// </summary>
		/// <param name="i_args">イベントデータ</param>
		protected virtual void OnSelectionComplated(EventArgs i_args)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnSelectionComplated"));
				// The event is raised only when a handler is attached.
				if (this.SelectionCompletedHandler != null)
				{
					this.SelectionCompletedHandler(this, i_args);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnSelectionComplated"));
			}
		}

		/// <summary>
		/// 初めの位置にあるページをプレビューページから取得する
		/// </summary>
		/// <returns></returns>
		private CDtPreviewPage getFirstPreviewPage()
		{
			CDtPreviewPage result = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getFirstPreviewPage"));
				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				int firstPreviewItemNo = 0;
				// Takes the first image, then its container, the layouted page inside it, and its
				// first page; a missing link at any level throws CIwException, which getTargetPage
				// catches so it can try again after layout.
				CDtPreviewItemData previewItemData = window.PreviewData.PreviewInfoList[firstPreviewItemNo];
				if (previewItemData != null)
				{
					DependencyObject firstPreviewItem_ContentPresenter = base.ItemContainerGenerator.ContainerFromItem(previewItemData);
					if (firstPreviewItem_ContentPresenter != null)
					{
						// The first visual child of the item container is expected to be a
						// CDtPreviewLayoutedPage.
						CDtPreviewLayoutedPage firstPreviewLayoutedPage = VisualTreeHelper.GetChild(firstPreviewItem_ContentPresenter, 0) as CDtPreviewLayoutedPage;
						if (firstPreviewLayoutedPage != null)
						{
							ItemContainerGenerator itemContainerGenerator = firstPreviewLayoutedPage.ItemsControl.ItemContainerGenerator;
							DependencyObject firstSelectablePage_ContentPresenter = itemContainerGenerator.ContainerFromItem(previewItemData.SelectablePageList[0]);
							if (firstSelectablePage_ContentPresenter != null)
							{
								result = VisualTreeHelper.GetChild(firstSelectablePage_ContentPresenter, 0) as CDtPreviewPage;
							}
							else
							{
								throw new CIwException("原稿ページのContentPresenter未発見", "ITP", Convert.ToInt32(DtErrorCode.UnknownError, CultureInfo.InvariantCulture));
							}
						}
						else
						{
							throw new CIwException("印刷ページ未発見", "ITP", Convert.ToInt32(DtErrorCode.UnknownError, CultureInfo.InvariantCulture));
						}
					}
					else
					{
						throw new CIwException("印刷ページのContentPresenter未発見", "ITP", Convert.ToInt32(DtErrorCode.UnknownError, CultureInfo.InvariantCulture));
					}
				}
				else
				{
					throw new CIwException("印刷ページデータ未発見", "ITP", Convert.ToInt32(DtErrorCode.UnknownError, CultureInfo.InvariantCulture));
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getFirstPreviewPage"));
			}
			return result;
		}

		/// <summary>
		/// 最後の位置にあるページをプレビューページから取得する
		/// </summary>
		/// <returns></returns>
		private CDtPreviewPage getLastPreviewPage()
		{
			CDtPreviewPage result = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getLastPreviewPage"));
				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				// Uses the last image in the list and walks the same container chain as
				// getFirstPreviewPage.
				int firstPreviewItemNo = window.PreviewData.PreviewInfoList.Count - 1;
				CDtPreviewItemData previewItemData = window.PreviewData.PreviewInfoList[firstPreviewItemNo];
				if (previewItemData != null)
				{
					DependencyObject firstPreviewItem_ContentPresenter = base.ItemContainerGenerator.ContainerFromItem(previewItemData);
					if (firstPreviewItem_ContentPresenter != null)
					{
						CDtPreviewLayoutedPage firstPreviewLayoutedPage = VisualTreeHelper.GetChild(firstPreviewItem_ContentPresenter, 0) as CDtPreviewLayoutedPage;
						if (firstPreviewLayoutedPage != null)
						{
							ItemContainerGenerator itemContainerGenerator = firstPreviewLayoutedPage.ItemsControl.ItemContainerGenerator;
							DependencyObject firstSelectablePage_ContentPresenter = itemContainerGenerator.ContainerFromItem(previewItemData.SelectablePageList[0]);
							if (firstSelectablePage_ContentPresenter != null)
							{
								result = VisualTreeHelper.GetChild(firstSelectablePage_ContentPresenter, 0) as CDtPreviewPage;
							}
							else
							{
								throw new CIwException("原稿ページのContentPresenter未発見", "ITP", Convert.ToInt32(DtErrorCode.UnknownError, CultureInfo.InvariantCulture));
							}
						}
						else
						{
							throw new CIwException("印刷ページ未発見", "ITP", Convert.ToInt32(DtErrorCode.UnknownError, CultureInfo.InvariantCulture));
						}
					}
					else
					{
						throw new CIwException("印刷ページのContentPresenter未発見", "ITP", Convert.ToInt32(DtErrorCode.UnknownError, CultureInfo.InvariantCulture));
					}
				}
				else
				{
					throw new CIwException("印刷ページデータ未発見", "ITP", Convert.ToInt32(DtErrorCode.UnknownError, CultureInfo.InvariantCulture));
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getLastPreviewPage"));
			}
			return result;
		}

		/// <summary>
		/// 現在選択されているページをプレビューページから取得する
		/// </summary>
		/// <returns></returns>
		private CDtPreviewPage getSelectedPreviewPage()
		{
			CDtPreviewPage result = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getSelectedPreviewPage"));
				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				ObservableCollection<CDtSelectablePageData> selectedItems = window.PreviewData.SelectedItems;
				// An empty selection returns null without throwing.
				if (0 < selectedItems.Count)
				{
					CDtPreviewItemData previewItemData = null;
					int index = 0;
					// The last entry of the selection is used; the image is found by comparing
					// ImageNo values one by one.
					CDtSelectablePageData data = selectedItems[selectedItems.Count - 1];
					for(index = 0; index < window.PreviewData.PreviewInfoList.Count; index++)
					{
						CDtPreviewItemData item = window.PreviewData.PreviewInfoList[index];
						if (item.ImageNo == data.ImageNo)
						{
							previewItemData = item;
							break;
						}
					}
					if (previewItemData != null)
					{
						DependencyObject selectePage_ContentPresenter = base.ItemContainerGenerator.ContainerFromItem(previewItemData);
						if (selectePage_ContentPresenter != null)
						{
							CDtPreviewLayoutedPage selectePageLayoutedPage = VisualTreeHelper.GetChild(selectePage_ContentPresenter, 0) as CDtPreviewLayoutedPage;
							if (selectePageLayoutedPage != null)
							{
								ItemContainerGenerator itemContainerGenerator = selectePageLayoutedPage.ItemsControl.ItemContainerGenerator;
								// The page container is found through the inner ItemsControl of
								// the layouted page, because pages live in a nested ItemsControl.
								DependencyObject firstSelectablePage_ContentPresenter = itemContainerGenerator.ContainerFromItem(data);
								if (firstSelectablePage_ContentPresenter != null)
								{
									result = VisualTreeHelper.GetChild(firstSelectablePage_ContentPresenter, 0) as CDtPreviewPage;
								}
								else
								{
									throw new CIwException("原稿ページのContentPresenter未発見", "ITP", Convert.ToInt32(DtErrorCode.UnknownError, CultureInfo.InvariantCulture));
								}
							}
							else
							{
								throw new CIwException("印刷ページ未発見", "ITP", Convert.ToInt32(DtErrorCode.UnknownError, CultureInfo.InvariantCulture));
							}
						}
						else
						{
							throw new CIwException("印刷ページのContentPresenter未発見", "ITP", Convert.ToInt32(DtErrorCode.UnknownError, CultureInfo.InvariantCulture));
						}
					}
					else
					{
						throw new CIwException("印刷ページデータ未発見", "ITP", Convert.ToInt32(DtErrorCode.UnknownError, CultureInfo.InvariantCulture));
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getSelectedPreviewPage"));
			}
			return result;
		}

		/// <summary>
		/// フォーカスを指定した方向へ移動させる
		/// </summary>
		/// <param name="i_direction"></param>
		/// <param name="i_selectablePageData"></param>
		private void moveFocusToPreviewPage(FocusNavigationDirection i_direction, CDtSelectablePageData i_selectablePageData)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("moveFocusToPreviewPage"));
				UIElement focusedElement = Keyboard.FocusedElement as UIElement;

				if (focusedElement != null)
				{
					CDtSelectablePageData hitPageData = null;
					// For arrow keys the target is found with PredictFocus from the focused
					// element; for Home and End it is the page data passed in.
					if (FocusNavigationDirection.Up.Equals(i_direction)        ||
					    FocusNavigationDirection.Down.Equals(i_direction)      ||
					    FocusNavigationDirection.Right.Equals(i_direction)     ||
					    FocusNavigationDirection.Left.Equals(i_direction))
					{
						FrameworkElement fe = focusedElement.PredictFocus(i_direction) as FrameworkElement;
						if (fe != null)
						{
							hitPageData = fe.DataContext as CDtSelectablePageData;
						}
					}
					else
					{
						hitPageData = i_selectablePageData;
					}
					if (hitPageData != null)
					{
						bool isSelect = false;

						FrameworkElement focusedFrameworkElement = focusedElement as FrameworkElement;
						CDtSelectablePageData focusedElementData = null;
						if (focusedFrameworkElement != null)
						{
							focusedElementData = focusedFrameworkElement.DataContext as CDtSelectablePageData;
						}
						if (focusedElementData != null)
						{
							// For arrow keys, focus moves only when the panel reports the two
							// images as nearby; with no page data on the focused element, focus
							// moves anyway.
							isSelect = this.m_previewItemsControlPanel.IsNearby(focusedElementData.ImageNo, hitPageData.ImageNo);
						}
						else
						{
							isSelect = true;
						}

						if (FocusNavigationDirection.First.Equals(i_direction) ||
						    FocusNavigationDirection.Last.Equals(i_direction))
						{
							// Home and End always move focus, whatever the panel reports.
							isSelect = true;
						}

						if (isSelect == true)
						{
							TraversalRequest tRequest = new TraversalRequest(i_direction);
							focusedElement.MoveFocus(tRequest);

							CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
			    			// The page's index inside its image is needed by the visibility test
			    			// and by the page-level scroll.
			    			int ipageIndexOnImage = window.PreviewData.PreviewInfoList[hitPageData.ImageNo - 1].SelectablePageList.IndexOf(hitPageData);
							bool isVisible = this.m_previewItemsControlPanel.IsSelectableItemVisible(hitPageData.ImageNo, ipageIndexOnImage, true);

							if (!isVisible)
							{
								// In whole-page zoom the view scrolls to the whole image; in other
								// zoom modes it scrolls to the page inside the image.
								if (window.ZoomMode.Equals(DtZoomMode.WholePage))
								{
									this.m_previewItemsControlPanel.ScrollToItem(hitPageData.ImageNo, false);
								}
								else
								{
									this.m_previewItemsControlPanel.ScrollToSelectableItem(hitPageData.ImageNo, ipageIndexOnImage, false, true);
								}
							}
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("moveFocusToPreviewPage"));
			}
		}

		/// <summary>
		/// Loadedイベントで呼ばれるメソッド
		/// </summary>
		/// <param name="i_sender">イベントの送信者</param>
		/// <param name="i_e">イベントデータ</param>
		private void loadedHandler(Object i_sender, RoutedEventArgs i_e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("loadedHandler"));
				// The scroll viewer must be the template part with this name; if it is missing,
				// every field that depends on it stays null.
				this.m_childScrollViewer = this.Template.FindName("PreviewScrollViewer", this) as CDtPreviewScrollViewer;
				if (this.m_childScrollViewer != null)
				{
					ItemsPresenter itemsPresenter = this.m_childScrollViewer.Content as ItemsPresenter;
					int i = 0;
					// Searches the ItemsPresenter's direct children for the panel and stops at the
					// first match; if none matches, the handler throws.
					while (this.m_previewItemsControlPanel == null && i < VisualTreeHelper.GetChildrenCount(itemsPresenter))
					{
						this.m_previewItemsControlPanel = VisualTreeHelper.GetChild(itemsPresenter, i) as CDtPreviewItemsControlPanel;
						i++;
					}

					if (this.m_previewItemsControlPanel != null)
					{
						// The adorner layer found here is also what lets a rubber-band drag start
						// in OnPreviewMouseLeftButtonDown.
						this.m_adornerLayer = AdornerLayer.GetAdornerLayer(this.m_previewItemsControlPanel);
					}
					else
					{
						InvalidOperationException ex = new InvalidOperationException("ItemsPanelTemplateが取得できませんでした");
						CDtDefines.Logger.LogError("{0}", ex.Message);
						throw ex;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("loadedHandler"));
			}
		}


		/// <summary>
		/// フォーカスが外れたイベント
		/// </summary>
		/// <param name="i_sender">イベントの送信者</param>
		/// <param name="i_e">イベントデータ</param>
		private void lostKeyboardFocusEventHandler(Object i_sender, KeyboardFocusChangedEventArgs i_e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("lostKeyboardFocusEventHandler"));
				// Losing focus cancels a pending page drag and ends a rubber-band drag without
				// selecting anything, unlike a mouse release.
				this.m_isMouseLeftButtonDownOnPreviewPage = false;
				if (this.m_isSelectPageDragging == true)
				{
					this.m_isSelectPageDragging = false;
					this.deleteSelectRangeAdorner();
					if (this.m_autoScrollTimer != null)
					{
						this.m_autoScrollTimer.Stop();
					}
				}
				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null)
				{
					// The handler removes its own subscription, so each subscription made when a
					// drag starts fires at most once.
					window.LostKeyboardFocus -= lostKeyboardFocusEventHandler;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("lostKeyboardFocusEventHandler"));
			}
		}


		/// <summary>
		/// 当たり判定を取り選択可能なアイテムを選択するメソッド
		/// </summary>
		private void selectingHitItems()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectingHitItems"));
				// hitTestPreviewPageSelectRangeAdorner clears the buffer again, so this clear only
				// matters when no adorner is present.
				this.m_hitTestPreviewPageResult.Clear();
				if (this.hitTestPreviewPageSelectRangeAdorner() && 0 < this.m_hitTestPreviewPageResult.Count)
				{
					for (int i = 0; i < this.m_hitTestPreviewPageResult.Count; i++)
					{
						// Panel offset updates are paused while pages are selected; the finally
						// block starts them again once.
						this.m_previewItemsControlPanel.StopUpdateOffset();
						if (this.m_hitTestPreviewPageResult[i] != null && this.m_hitTestPreviewPageResult[i].DataContext != null)
						{
							CDtSelectablePageData data = this.m_hitTestPreviewPageResult[i].DataContext as CDtSelectablePageData;
							if (data != null)
							{
								// Select skips pages already in the list, so repeated hits of the
								// same page add it only once.
								CDtPreviewItemsControl.Select(data);
							}
						}
					}
				}

				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				// Without an anchor, or with neither Ctrl nor Shift held, the last selected page
				// becomes the new anchor for later Shift clicks.
				if (this._rangeStartItem == null || (
					(Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control
					&& (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.Shift))
				{
					if (window != null && window.PreviewData != null && window.PreviewData.SelectedItems != null)
					{
						ObservableCollection<CDtSelectablePageData> selectedItems = window.PreviewData.SelectedItems;
						if (0 < selectedItems.Count && selectedItems[0] != null)
						{
							// The first entry is checked for null, but the anchor taken is the
							// last entry.
							this._rangeStartItem = selectedItems[selectedItems.Count - 1];
						}
					}
				}

				CDtSelectionCompletedEventArgs args = new CDtSelectionCompletedEventArgs();
				// Raised even when the rectangle hit nothing.
				this.OnSelectionComplated(args);
			}
			finally
			{
				this.m_previewItemsControlPanel.StartUpdateOffset();
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectingHitItems"));
			}
		}

		/// <summary>
		/// CtrlキーとShiftキーが押された状態で選択コレクションに渡されたアイテムを追加する
		/// </summary>
		/// <param name="i_selectingItemData">選択コレクションに登録するアイテム</param>
		private void selectingItemOnCtrlAndShiftKeyDown(CDtSelectablePageData i_selectingItemData)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectingItemOnCtrlAndShiftKeyDown"));
				if (i_selectingItemData == null)
				{
					ArgumentNullException ex = new ArgumentNullException("i_selectingItemData");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}

				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null && window.PreviewData != null && window.PreviewData.SelectedItems != null)
				{
					if (this._rangeStartItem != null)
					{
						this.m_previewItemsControlPanel.StopUpdateOffset();
						// Ctrl+Shift adds the range from the anchor to the clicked page and keeps
						// pages outside it selected; with no anchor, the clicked page is selected
						// and becomes the anchor.
						selectItemsRange(this._rangeStartItem, i_selectingItemData, false);
					}
					else
					{
						CDtPreviewItemsControl.Select(i_selectingItemData);
						this._rangeStartItem = i_selectingItemData;
					}
				}
				else
				{
					InvalidOperationException ex = new InvalidOperationException("選択リストが取得できませんでした。");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				// Offset updates are started again in the finally block, also on the path that
				// never paused them.
				this.m_previewItemsControlPanel.StartUpdateOffset();
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectingItemOnCtrlAndShiftKeyDown"));
			}
		}


		/// <summary>
		/// Shiftキーが押された状態で選択コレクションに渡されたアイテムを追加する
		/// </summary>
		/// <param name="i_selectingItemData">選択コレクションに登録するアイテム</param>
		private void selectingItemOnShiftKeyDown(CDtSelectablePageData i_selectingItemData)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectingItemOnShiftKeyDown"));
				if (i_selectingItemData == null)
				{
					ArgumentNullException ex = new ArgumentNullException("i_selectingItemData");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}

				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null && window.PreviewData != null && window.PreviewData.SelectedItems != null)
				{
					if (this._rangeStartItem != null)
					{
						this.m_previewItemsControlPanel.StopUpdateOffset();
						// Shift selects the range from the anchor to the clicked page and clears
						// every page outside it; the anchor stays where it was.
						selectItemsRange(this._rangeStartItem, i_selectingItemData, true);
					}
					else
					{
						CDtPreviewItemsControl.Select(i_selectingItemData);
						this._rangeStartItem = i_selectingItemData;
					}
				}
				else
				{
					InvalidOperationException ex = new InvalidOperationException("選択リストが取得できませんでした。");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				this.m_previewItemsControlPanel.StartUpdateOffset();
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectingItemOnShiftKeyDown"));
			}
		}

		/// <summary>
		/// Ctrlキーが押されている状態で選択コレクションに渡されたアイテムを追加する
		/// </summary>
		/// <param name="i_selectingItemData">選択コレクションに登録するアイテム</param>
		private void selectingItemOnCtrlKeyDown(CDtSelectablePageData i_selectingItemData)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectingItemOnCtrlKeyDown"));
				if (i_selectingItemData == null)
				{
					ArgumentNullException ex = new ArgumentNullException("i_selectingItemData");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}

				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null && window.PreviewData != null && window.PreviewData.SelectedItems != null)
				{
					ObservableCollection<CDtSelectablePageData> selectedItems = window.PreviewData.SelectedItems;
					if (selectedItems.Contains(i_selectingItemData) == true)
					{
						// Ctrl toggles the clicked page, and the clicked page becomes the new
						// anchor either way.
						CDtPreviewItemsControl.UnSelect(i_selectingItemData);
					}
					else
					{
						CDtPreviewItemsControl.Select(i_selectingItemData);
					}
					this._rangeStartItem = i_selectingItemData;
				}
				else
				{
					InvalidOperationException ex = new InvalidOperationException("選択リストが取得できませんでした。");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectingItemOnCtrlKeyDown"));
			}
		}

		/// <summary>
		/// どのキーも押されていない状態で選択コレクションに渡されたアイテムを追加する
		/// </summary>
		/// <param name="i_selectingItemData">選択コレクションに登録するアイテム</param>
		private void selectingItemOnNoneKeyDown(CDtSelectablePageData i_selectingItemData)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectingItemOnNoneKeyDown"));
				if (i_selectingItemData == null)
				{
					ArgumentNullException ex = new ArgumentNullException("i_selectingItemData");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}

				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null && window.PreviewData != null && window.PreviewData.SelectedItems != null)
				{
					ObservableCollection<CDtSelectablePageData> selectedItems = window.PreviewData.SelectedItems;
					// Clicking a page that is already selected moves it to the front and removes
					// all other entries from the end backward; with [A,B,C] and a click on B the
					// list becomes [B,A,C], then [B], and B's Selected flag never changes.
					if (selectedItems.Contains(i_selectingItemData) == true)
					{
						int index = selectedItems.IndexOf(i_selectingItemData);
						selectedItems.Move(index, 0);
						// The loop stops at index 1, which keeps the clicked page at index 0.
						for (int i = selectedItems.Count - 1; 0 < i && i < selectedItems.Count; i--)
						{
							if (selectedItems[i] != null)
							{
								CDtPreviewItemsControl.UnSelect(selectedItems[i]);
							}
						}
					}
					else
					{
						// An unselected page clears the old selection without notifying the
						// window, then is selected with notification, so listeners see a single
						// change.
						CDtPreviewItemsControl.UnSelectAll(false);
						CDtPreviewItemsControl.Select(i_selectingItemData);
					}
					// A plain click always moves the anchor to the clicked page.
					this._rangeStartItem = i_selectingItemData;
				}
				else
				{
					InvalidOperationException ex = new InvalidOperationException("選択リストが取得できませんでした。");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectingItemOnNoneKeyDown"));
			}
		}


		/// <summary>
		/// 選択されたアイテムの範囲を選択する
		/// </summary>
		/// <param name="i_rangeStartItem">始点コレクションアイテム</param>
		/// <param name="i_rangeEndItem">終点コレクションアイテム</param>
		/// <param name="i_isUnSelectOutsideRange">選択範囲外はを解除するかどうか</param>
		private static void selectItemsRange(CDtSelectablePageData i_rangeStartItem, CDtSelectablePageData i_rangeEndItem, bool i_isUnSelectOutsideRange)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectItemsRange"));
				if (i_rangeStartItem == null)
				{
					throw new ArgumentNullException("i_rangeStartItem");
				}
				if (i_rangeEndItem == null)
				{
					throw new ArgumentNullException("i_rangeEndItem");
				}

				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				if (window != null && window.PreviewData != null && window.PreviewData.PreviewInfoList != null)
				{
					ObservableCollection<CDtPreviewItemData> previewInfoList = window.PreviewData.PreviewInfoList;
					ObservableCollection<CDtSelectablePageData> selectItemList = new ObservableCollection<CDtSelectablePageData>();
					bool isSetRange = false;
					bool isSetEnd = false;
					bool isEnded = false;
					try
					{
						// The window's handler is detached for the whole walk and attached again
						// in the finally block, followed by a single
						// UpdateSelectedItemsCollection.
						window.DeleteSelectedItemsCollectionChangedEventHandler();
						for (int i = 0; i < previewInfoList.Count; i++)
						{
							if (previewInfoList[i] != null && previewInfoList[i].SelectablePageList != null)
							{
								ObservableCollection<CDtSelectablePageData> pageList = previewInfoList[i].SelectablePageList;
								for (int j = 0; j < pageList.Count; j++)
								{
									if (pageList[j] != null)
									{
										// Walks every page in display order: the first of anchor
										// or end item opens the range and the second closes it; if
										// both are the same page, the range opens and closes
										// there.
										if (pageList[j].Equals(i_rangeStartItem) && pageList[j].Equals(i_rangeEndItem))
										{
											isSetRange = true;
											isSetEnd = true;
										}
										else if (pageList[j].Equals(i_rangeStartItem) || pageList[j].Equals(i_rangeEndItem))
										{
											if (isSetRange == false)
											{
												isSetRange = true;
											}
											else
											{
												isSetEnd = true;
											}
										}
										
										if (isSetRange == true && isEnded == false)
										{
											// Pages in the range are first removed from the
											// selection and then added again in order, so the list
											// order is rebuilt from scratch.
											CDtPreviewItemsControl.UnSelect(pageList[j]);
											int startIndex = previewInfoList[i_rangeStartItem.ImageNo - 1].SelectablePageList.IndexOf(i_rangeStartItem);
											int endIndex = previewInfoList[i_rangeEndItem.ImageNo - 1].SelectablePageList.IndexOf(i_rangeEndItem);
											// When the anchor comes first on screen, pages are
											// appended; otherwise each is put at the front. With
											// anchor page 5 and a click on page 2, the walk
											// 2,3,4,5 yields [5,4,3,2], so the list always runs
											// from the anchor to the clicked page.
											if (i_rangeStartItem.ImageNo < i_rangeEndItem.ImageNo ||
											    (i_rangeStartItem.ImageNo == i_rangeEndItem.ImageNo && startIndex <= endIndex))
											{
												selectItemList.Add(pageList[j]);
											}
											else
											{
												selectItemList.Insert(0, pageList[j]);
											}
										}
										else if (i_isUnSelectOutsideRange == true)
										{
											// When i_isUnSelectOutsideRange is set, pages before
											// and after the range are deselected as the walk
											// passes them.
											CDtPreviewItemsControl.UnSelect(pageList[j]);
										}
										
										// isEnded is set only after the closing page is handled,
										// so that page is still part of the range.
										if (isSetEnd == true)
										{
											isEnded = true;
										}
									}
								}
							}
						}
						foreach (CDtSelectablePageData item in selectItemList)
						{
							// Select runs in list order, so the selection ends with the clicked
							// page, which getSelectedPreviewPage then treats as current.
							CDtPreviewItemsControl.Select(item);
						}
					}
					finally
					{
						window.AddSelectedItemsCollectionChangedEventHandler();
						window.UpdateSelectedItemsCollection();
					}
				}
				else
				{
					InvalidOperationException ex = new InvalidOperationException("プレビューデータが取得できませんでした。");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtPreviewItemsControl." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("selectItemsRange"));
			}
		}
		#endregion

		#region ドロップ先の処理
		/// <summary>
		/// ドロップ先の情報を格納したオブジェクトを作成する
		/// </summary>
		/// <param name="i_targetPoint"></param>
		/// <returns></returns>
		private CDtDropTargetData createDropTargetData(Point i_targetPoint)
		{
			CDtDropTargetData resultData = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("createDropTargetData"));
				if (m_previewItemsControlPanel != null)
				{
					CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
					// First the image under the point is looked for; its first page becomes the
					// target, and the side is judged in that page's own coordinates.
					int index = m_previewItemsControlPanel.GetHitPreviewImageIndex(i_targetPoint);
					if (0 <= index)
					{
						CDtPreviewItemData itemData = window.PreviewData.PreviewInfoList[index];
						if (itemData != null)
						{
							CDtSelectablePageData firstPage = itemData.SelectablePageList[0];
							if (firstPage != null)
							{
								resultData = new CDtDropTargetData();
								resultData.TargetPage = firstPage;
								Point pageP = this.translatePreviewItemsControlPanelPoint(i_targetPoint, firstPage);
								resultData.Direction = this.isItemMousePosition(firstPage, pageP);
								resultData.IsBefore = this.isBeforeDirection(firstPage, resultData.Direction);
								resultData.InsertMarkArea = this.createInserMarkArea(resultData.TargetPage, resultData.IsBefore);
							}
						}
					}
					else
					{
						// Between images, the nearest item and the half it lies in decide the
						// search: the left half searches forward and inserts before, the right
						// half searches backward and inserts after.
						index = m_previewItemsControlPanel.GetHitPreviewItemIndex(i_targetPoint);
						if (0 <= index)
						{
							bool isReverseSequence = false;
							bool isLeft = m_previewItemsControlPanel.IsItemMousePositionLeft(index, i_targetPoint);
							if (!isLeft)
							{
								isReverseSequence = true;
							}
							resultData = this.createDropTargetData(index, isReverseSequence);
						}
					}
				}
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				// Any exception is logged and treated as no target, so callers simply hide the
				// insert line.
				resultData = null;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("createDropTargetData"));
			}
			return resultData;
		}


		/// <summary>
		/// ドロップ先の情報を格納したオブジェクトを作成する
		/// </summary>
		/// <param name="i_startItemIndex"></param>
		/// <param name="i_isReverseSequence"></param>
		/// <returns></returns>
		private CDtDropTargetData createDropTargetData(int i_startItemIndex, bool i_isReverseSequence)
		{
			CDtDropTargetData resultData = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("createDropTargetData"));
				bool isReverse = i_isReverseSequence;
				// If nothing is found in the requested direction, the search turns around; this
				// handles gaps at the very start or end of the list.
				CDtSelectablePageData firstPageData = this.getFirstPreviewPageData(i_startItemIndex, isReverse);
				if (firstPageData == null)
				{
					isReverse = !isReverse;
					firstPageData = this.getFirstPreviewPageData(i_startItemIndex, isReverse);
				}
				if (firstPageData != null)
				{
					resultData = new CDtDropTargetData();
					resultData.TargetPage = firstPageData;
					// A forward search finds the page after the gap, so the drop goes before it
					// with a Left mark; a backward search finds the page before the gap, so the
					// drop goes after it with a Right mark.
					resultData.IsBefore = !isReverse;
					if (resultData.IsBefore)
					{
						resultData.Direction = DtDirection.Left;
					}
					else
					{
						resultData.Direction = DtDirection.Right;
					}
					resultData.InsertMarkArea = this.createInserMarkArea(resultData.TargetPage, resultData.IsBefore);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("createDropTargetData"));
			}
			return resultData;
		}


		/// <summary>
		/// 挿入のマークを表す座標領域を返す
		/// </summary>
		/// <param name="i_dropTargetPage">挿入のマークを表したいページ</param>
		/// <param name="i_isBefore">挿入は前方か</param>
		/// <returns>挿入のマークを表す座標領域</returns>
		private Rect createInserMarkArea(CDtSelectablePageData i_dropTargetPage, bool i_isBefore)
		{
			Rect result = Rect.Empty;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("createInserMarkArea"));
				if (i_dropTargetPage != null)
				{
					// The panel's rectangle lookups take zero-based indexes.
					int pageNo = i_dropTargetPage.ImageNo - 1;
					double left = 0;
					double top = 0;
					double bottom = 0;
					Rect baseRect = this.m_previewItemsControlPanel.GetPreviewImageRect(pageNo);
					if (!baseRect.IsEmpty)
					{
						top = baseRect.Top;
						bottom = baseRect.Bottom;

						int nearyageNo = -1;
						if (i_isBefore)
						{
							nearyageNo = pageNo - 1;
						}
						else
						{
							nearyageNo = pageNo + 1;
						}
						// When the neighbour is in the same row, the line goes halfway across the
						// gap and spans the height of both; with this image's right edge at 300
						// and the neighbour's left edge at 320, the line is at 310.
						bool isSameRow = this.m_previewItemsControlPanel.IsSameRow(pageNo, nearyageNo);
						if (isSameRow)
						{
							Rect nearRect = this.m_previewItemsControlPanel.GetPreviewImageRect(nearyageNo);
							if (!nearRect.IsEmpty)
							{
								top = Math.Min(nearRect.Top, top);
								bottom = Math.Max(nearRect.Bottom, bottom);
								if (baseRect.Left < nearRect.Left)
								{
									left = baseRect.Right;
									left += (nearRect.Left - baseRect.Right) / 2;
								}
								else
								{
									left = baseRect.Left;
									left -= (baseRect.Left - nearRect.Right) / 2;
								}
							}
						}
						else
						{
							// At the end of a row the line sits 10 pixels outside the image, on
							// the side of the drop.
							if (i_isBefore)
							{
								left = baseRect.Left - 10;
							}
							else
							{
								left = baseRect.Right + 10;
							}
						}
						// The line is kept 3 pixels inside both panel edges: with a content width
						// of 1000, a position of 999 becomes 997.
						if (left < 3)
						{
							left = 3;
						}
						double maxWidth = Math.Max(this.m_previewItemsControlPanel.ViewportWidth, this.m_previewItemsControlPanel.ExtentWidth);
						if (maxWidth <= left + 3)
						{
							left = maxWidth - 3;
						}
						// A rectangle of zero width from top to bottom, which is a vertical line.
						result = new Rect(new Point(left, top), new Point(left, bottom));
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("createInserMarkArea"));
			}
			return result;
		}


		/// <summary>
		/// 表示されている範囲内で、条件を満たしたCDtSelectablePageDataインスタンスを返す
		/// </summary>
		/// <param name="i_startItemIndex"></param>
		/// <param name="i_isReverseSequence"></param>
		/// <returns></returns>
		private CDtSelectablePageData getFirstPreviewPageData(int i_startItemIndex, bool i_isReverseSequence)
		{
			CDtSelectablePageData result = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getFirstPreviewPageData"));
				CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
				ObservableCollection<CDtPreviewItemData> selectedItems = window.PreviewData.PreviewInfoList;
				// Images are visited from the start index, forward or backward; in each one, the
				// first non-null page from the front or the back is taken, and null is returned if
				// none is found.
				for (int i = i_startItemIndex; 0 <= i && i < selectedItems.Count; )
				{
					ObservableCollection<CDtSelectablePageData> pageList = selectedItems[i].SelectablePageList;
					int j = 0;
					if (i_isReverseSequence)
					{
						j = pageList.Count - 1;
					}
					// An empty page list leaves j at 0 or -1, which this test rejects, so the
					// search moves on to the next image.
					if (0 <= j && j < pageList.Count)
					{
						while (0 <= j && j < pageList.Count)
						{
							result = pageList[j];
							if (result != null)
							{
								break;
							}
							if (!i_isReverseSequence)
							{
								j++;
							}
							else
							{
								j--;
							}
						}
						if (result != null)
						{
							break;
						}
					}
					if (!i_isReverseSequence)
					{
						i++;
					}
					else
					{
						i--;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getFirstPreviewPageData"));
			}
			return result;
		}


		/// <summary>
		/// 前か後ろか位置
		/// </summary>
		/// <param name="i_targetItem">判定対象</param>
		/// <param name="i_position">判定する位置</param>
		/// <returns>判定対象の左側：Left、それ以外：Right</returns>
		private DtDirection isItemMousePosition(CDtSelectablePageData i_targetItem, Point i_position)
		{
			DtDirection result = DtDirection.None;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("isItemMousePosition"));
				if (i_targetItem == null)
				{
					throw new ArgumentNullException("i_targetItem");
				}
				// Only Left or Right ever comes out of this, so isBeforeDirection never receives
				// None from this path.
				result = this.isItemMousePositionLeft(i_targetItem, i_position) ? DtDirection.Left : DtDirection.Right;
				return result;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("isItemMousePosition"));
			}
		}


		/// <summary>
		/// 対象の左側にマウスがあるかを判定するメソッド
		/// </summary>
		/// <param name="i_targetItem">判定対象</param>
		/// <param name="i_position">判定する位置</param>
		/// <returns>対象の左側に位置するならtrue、それ以外はfalse</returns>
		private bool isItemMousePositionLeft(CDtSelectablePageData i_targetItem, Point i_position)
		{
			bool result = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("isItemMousePositionLeft"));
				if (i_targetItem != null)
				{
					// The position is compared with half the page's division width, so it must be
					// in page-local coordinates; with width 200, X 80 gives true.
					double center = i_targetItem.DivisionArea.Width / 2;
					if (i_position.X < center)
					{
						result = true;
					}
				}
				else
				{
					ArgumentNullException ex = new ArgumentNullException("i_targetItem");
					CDtDefines.Logger.LogError("{0}", ex.Message);
					throw ex;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("isItemMousePositionLeft"));
			}
			return result;
		}


		/// <summary>
		/// 前に位置するかを判定する
		/// </summary>
		/// <param name="i_targetItem">判定対象</param>
		/// <param name="i_direction">向き</param>
		/// <returns>前に位置する場合はtrue、それ以外はfalse</returns>
		private bool isBeforeDirection(CDtSelectablePageData i_targetItem, DtDirection i_direction)
		{
			bool result = false;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("isBeforeDirection"));
				if (i_targetItem == null)
				{
					throw new ArgumentNullException("i_targetItem");
				}
				bool? temp;
				temp = null;
				// Only Left and Right are valid; any other direction throws
				// InvalidOperationException.
				if (i_direction == DtDirection.Left)
				{
					temp = true;
				}
				else if (i_direction == DtDirection.Right)
				{
					temp = false;
				}
				if (temp != null && temp.HasValue)
				{
					result = (bool)temp;
				}
				else
				{
					throw new InvalidOperationException("不正な方向です");
				}
				return result;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("isBeforeDirection"));
			}
		}


		/// <summary>
		/// 挿入位置を表すため、選択可能な領域に対して背景色を指定する
		/// </summary>
		/// <param name="i_rect">指定する対象を表す領域</param>
		/// <param name="i_direction">選択可能な領域のうち広がり方向</param>
		private void setInsertMark(Rect i_rect, DtDirection i_direction)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("setInsertMark"));
				// Each call removes the old line first, so an empty rectangle only hides it.
				this.removeInsertLineAdorner();
				if (!i_rect.IsEmpty)
				{
					if (this.m_childScrollViewer != null && this.m_previewItemsControlPanel != null)
					{
						// A new adorner is made on every call and added to the panel's layer.
						this.m_insertLineAdorner = new CDtPreviewInsertLineAdorner(this.m_previewItemsControlPanel);
						this.m_adornerLayer = AdornerLayer.GetAdornerLayer(this.m_previewItemsControlPanel);
						this.m_adornerLayer.Add(this.m_insertLineAdorner);
						Rect rect = CDtPreviewInsertLineAdorner.GetInsertMarkRect(i_rect, i_direction);
						// Update allows scrolling only when the rectangle differs from the
						// previous call, so repeated DragOver events at the same spot do not
						// scroll again.
						this.m_insertMarkData.Update(rect);
						if (m_insertMarkData.CanScrollToInsertMark)
						{
							// The mark is translated into scroll-viewer coordinates and tested
							// against the viewport rectangle.
							Point p = this.m_previewItemsControlPanel.TranslatePoint(rect.TopLeft, m_childScrollViewer);
							Rect r = new Rect(p, rect.Size);
							Rect vr = new Rect(0, 0, m_childScrollViewer.ViewportWidth, m_childScrollViewer.ViewportHeight);
							bool hitTest = r.IntersectsWith(vr);
							if (!hitTest)
							{
								// When the mark is off screen, the view first scrolls along the
								// axis of the mark's direction.
								double position = this.getInsertMarkVisiblePosition(rect, i_direction);
								switch (i_direction)
								{
									case DtDirection.Left:
									case DtDirection.Right:
										this.m_previewItemsControlPanel.SetHorizontalOffset(position);
										break;
									case DtDirection.Top:
									case DtDirection.Bottom:
										this.m_previewItemsControlPanel.SetVerticalOffset(position);
										break;
								}
							}
							// If the mark is still off screen, the other axis is scrolled as well,
							// to one of the two positions computed below.
							p = this.m_previewItemsControlPanel.TranslatePoint(rect.TopLeft, m_childScrollViewer);
							r = new Rect(p, rect.Size);
							bool hitTest2 = r.IntersectsWith(vr);
							if (!hitTest2)
							{
								switch (i_direction)
								{
									case DtDirection.Left:
									case DtDirection.Right:
										double upPosition = this.getInsertMarkVisiblePosition(rect, DtDirection.Top);
										double downPosition = this.getInsertMarkVisiblePosition(rect, DtDirection.Bottom);
										// The two vertical candidates are compared by their
										// distance from the current vertical offset, and one of
										// them is applied.
										double diffUp = Math.Abs(upPosition - this.m_previewItemsControlPanel.VerticalOffset);
										double diffDown = Math.Abs(downPosition - this.m_previewItemsControlPanel.VerticalOffset);
										if (diffDown <= diffUp)
										{
											this.m_previewItemsControlPanel.SetVerticalOffset(upPosition);
										}
										else
										{
											this.m_previewItemsControlPanel.SetVerticalOffset(downPosition);
										}
										break;
									case DtDirection.Top:
									case DtDirection.Bottom:
										double leftPosition = this.getInsertMarkVisiblePosition(rect, DtDirection.Left);
										double rihtPosition = this.getInsertMarkVisiblePosition(rect, DtDirection.Right);
										// The horizontal candidates are compared by their absolute
										// values.
										double diffLeft = Math.Abs(leftPosition);
										double diffRight = Math.Abs(rihtPosition);
										if (diffRight <= diffLeft)
										{
											this.m_previewItemsControlPanel.SetHorizontalOffset(leftPosition);
										}
										else
										{
											this.m_previewItemsControlPanel.SetHorizontalOffset(rihtPosition);
										}
										break;
								}
							}
						}
						// The line is drawn from the original rectangle and direction, not from
						// the adjusted mark rectangle used for scrolling.
						this.m_insertLineAdorner.SetInsertMark(i_rect, i_direction);
					}
					else
					{
						// Without the scroll viewer and panel the line cannot be shown, so this
						// throws.
						InvalidOperationException ex = new InvalidOperationException("カレットの表示ができません");
						CDtDefines.Logger.LogError("{0}", ex.Message);
						throw ex;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("setInsertMark"));
			}
		}


		/// <summary>
		/// 指定した座標が含まれているアイテムの座標を取得する
		/// </summary>
		/// <param name="i_itemData">アイテム</param>
		/// <param name="i_point">座標</param>
		/// <returns>指定した座標が含まれている座標</returns>
		private int getContainedPageIndex(CDtPreviewItemData i_itemData, Point i_point)
		{
			int result = -1;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getContainedPageIndex"));
				// Returns the index of the first page whose division area contains the point, or
				// -1 when none does.
				for (int i = 0; i < i_itemData.SelectablePageList.Count; i++)
				{
					CDtSelectablePageData page = i_itemData.SelectablePageList[i];
					if (page.ImageDivisionArea.Contains(i_point))
					{
						result = i;
						break;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getContainedPageIndex"));
			}
			return result;
		}


		/// <summary>
		/// 挿入位置をしらせるためのアドーナを削除する
		/// </summary>
		private void removeInsertLineAdorner()
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("removeInsertLineAdorner"));
				// Both references are checked, and the field is cleared so that a later call
				// removes nothing.
				if (this.m_adornerLayer != null && this.m_insertLineAdorner != null)
				{
					this.m_adornerLayer.Remove(this.m_insertLineAdorner);
					this.m_insertLineAdorner = null;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("removeInsertLineAdorner"));
			}
		}


		/// <summary>
		/// 表示させる指定した位置を返す（上下左右）
		/// </summary>
		/// <param name="i_insertMarkRect"></param>
		/// <param name="i_direction"></param>
		/// <returns></returns>
		private double getInsertMarkVisiblePosition(Rect i_insertMarkRect, DtDirection i_direction)
		{
			double result = 0.0;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getInsertMarkVisiblePosition"));
				switch (i_direction)
				{
					case DtDirection.Right:
						// If the offset is at or left of the edge, the result puts the edge 5
						// pixels inside the right side of the viewport: edge 1200 with viewport
						// width 800 gives 405. Otherwise the result is 5 pixels left of the edge.
						if (this.m_previewItemsControlPanel.HorizontalOffset <= i_insertMarkRect.Right)
						{
							result = i_insertMarkRect.Right - this.m_childScrollViewer.ViewportWidth + 5;
						}
						else
						{
							result = i_insertMarkRect.Right - 5;
						}
						break;
					case DtDirection.Left:
						// The same rule as for Right, applied to the mark's left edge.
						if (this.m_previewItemsControlPanel.HorizontalOffset <= i_insertMarkRect.Left)
						{
							result = i_insertMarkRect.Left - this.m_childScrollViewer.ViewportWidth + 5;
						}
						else
						{
							result = i_insertMarkRect.Left - 5;
						}
						break;
					case DtDirection.Top:
						// The same rule on the vertical axis: top 900 with viewport height 600
						// gives 305.
						if (this.m_previewItemsControlPanel.VerticalOffset <= i_insertMarkRect.Top)
						{
							result = i_insertMarkRect.Top - this.m_childScrollViewer.ViewportHeight + 5;
						}
						else
						{
							result = i_insertMarkRect.Top - 5;
						}
						break;
					case DtDirection.Bottom:
						if (this.m_previewItemsControlPanel.VerticalOffset <= i_insertMarkRect.Bottom)
						{
							result = i_insertMarkRect.Bottom - this.m_childScrollViewer.ViewportHeight + 5;
						}
						else
						{
							result = i_insertMarkRect.Top - 5;
						}
						break;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("getInsertMarkVisiblePosition"));
			}
			return result;
		}
		#endregion
		#region キー処理
		/// <summary>
		/// 方向キーにてフォーカスを移動させるメソッド
		/// </summary>
		/// <param name="i_direction">フォーカスの移動方向</param>
		/// <param name="i_e">イベントデータ</param>
		private void moveFocus(FocusNavigationDirection i_direction, KeyEventArgs i_e)
		{
			CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();
			FrameworkElement focusedElement = FocusManager.GetFocusedElement(window) as FrameworkElement;
			CDtPreviewPage hitPage = null;
			CDtSelectablePageData hitPageData = null;
			bool isHandled = false;
			if (FocusNavigationDirection.Up.Equals(i_direction) ||
			    FocusNavigationDirection.Down.Equals(i_direction) ||
			    FocusNavigationDirection.Right.Equals(i_direction) ||
			    FocusNavigationDirection.Left.Equals(i_direction))
			{
				// For arrow keys, a page holding focus is used directly; otherwise the last
				// selected page is used, and with no selection the key is marked handled without
				// moving focus.
				if (focusedElement != null && focusedElement.TemplatedParent != null &&
				    focusedElement.TemplatedParent.GetType().Equals(typeof(CDtPreviewPage)))
				{
					hitPage = focusedElement.TemplatedParent as CDtPreviewPage;
					hitPageData = hitPage.DataContext as CDtSelectablePageData;
				}
				else
				{
					if (0 < window.PreviewData.SelectedItems.Count)
					{
						int index = window.PreviewData.SelectedItems.Count - 1;
						hitPageData = window.PreviewData.SelectedItems[index];
					}
					else
					{
						isHandled = true;
					}
				}
			}
			else if (FocusNavigationDirection.First.Equals(i_direction))
			{
				// Home goes to the first page of the first image.
				hitPageData = window.PreviewData.PreviewInfoList[0].SelectablePageList[0];
			}
			else if (FocusNavigationDirection.Last.Equals(i_direction))
			{
				// End goes to the first page of the last image.
				hitPageData = window.PreviewData.PreviewInfoList[window.PreviewData.PreviewInfoList.Count - 1].SelectablePageList[0];
			}
			if (hitPageData != null)
			{
				// The view scrolls first, so the target's container exists before getTargetPage
				// looks for it.
				this.scrollToTargetItem(window, hitPageData);
				if (hitPage == null)
				{
					hitPage = this.getTargetPage(i_direction);
				}
				if (hitPage != null)
				{
					if (hitPage.IsKeyboardFocusWithin == false)
					{
						// The page's grid is focused only if focus is not already inside the page.
						hitPage.FocusToChildGrid();
					}
					isHandled = true;
				}
			}
			if (isHandled == true)
			{
				// Focus is moved and the key marked handled only when a target page was found or
				// no selection existed; otherwise the key goes to the base class.
				this.moveFocusToPreviewPage(i_direction, hitPageData);
				i_e.Handled = true;
			}
			else
			{
				base.OnPreviewKeyDown(i_e);
			}
		}


		/// <summary>
		/// フォーカスが外れているとき、スクロール位置を先頭にするためのスクロールさせるメソッド
		/// </summary>
		/// <param name="i_window">メインウィンドウ</param>
		/// <param name="i_targetPageData">スクロールさせる基準となるページ</param>
		private void scrollToTargetItem(CDtMainWindow i_window, CDtSelectablePageData i_targetPageData)
		{
			if (i_window != null && i_targetPageData != null)
			{
				// Here the visibility test accepts partial visibility (false), whereas
				// moveFocusToPreviewPage asks for full visibility.
				int index = i_window.PreviewData.PreviewInfoList[i_targetPageData.ImageNo - 1].SelectablePageList.IndexOf(i_targetPageData);
				bool isVisible = this.m_previewItemsControlPanel.IsSelectableItemVisible(i_targetPageData.ImageNo, index, false);
				if (!isVisible)
				{
					if (i_window.ZoomMode.Equals(DtZoomMode.WholePage))
					{
						this.m_previewItemsControlPanel.ScrollToItem(i_targetPageData.ImageNo, false);
					}
					else
					{
						this.m_previewItemsControlPanel.ScrollToSelectableItem(i_targetPageData.ImageNo, index, false, true);
					}
				}
			}
		}


		/// <summary>
		/// 指定されたフォーカスの移動 により フォーカスを受け取る次の方向を判定する
		/// </summary>
		/// <param name="i_direction">指定されたフォーカスの移動</param>
		/// <returns>フォーカスを受け取る次の方向</returns>
		private CDtPreviewPage getTargetPage(FocusNavigationDirection i_direction)
		{
			CDtPreviewPage result = null;
			try
			{
				if (FocusNavigationDirection.Up.Equals(i_direction) ||
				    FocusNavigationDirection.Down.Equals(i_direction) ||
				    FocusNavigationDirection.Right.Equals(i_direction) ||
				    FocusNavigationDirection.Left.Equals(i_direction))
				{
					// The three getters throw CIwException when a container is not generated yet,
					// as after a scroll.
					result = this.getSelectedPreviewPage();
				}
				else if (FocusNavigationDirection.First.Equals(i_direction))
				{
					result = this.getFirstPreviewPage();
				}
				else if (FocusNavigationDirection.Last.Equals(i_direction))
				{
					result = this.getLastPreviewPage();
				}
			}
			catch (CIwException)
			{
				try
				{
					if (FocusNavigationDirection.Up.Equals(i_direction) ||
					    FocusNavigationDirection.Down.Equals(i_direction) ||
					    FocusNavigationDirection.Right.Equals(i_direction) ||
					    FocusNavigationDirection.Left.Equals(i_direction))
					{
						Func<CDtPreviewPage> getSelectedPreviewPageDelegate = this.getSelectedPreviewPage;
						// The retry runs through Dispatcher.Invoke at Loaded priority, so pending
						// layout work runs first; if that also fails, the error is logged and null
						// is returned.
						result = this.Dispatcher.Invoke(DispatcherPriority.Loaded, getSelectedPreviewPageDelegate) as CDtPreviewPage;
					}
					else if (FocusNavigationDirection.First.Equals(i_direction))
					{
						Func<CDtPreviewPage> getFirstPreviewPageDelegate = this.getFirstPreviewPage;
						result = this.Dispatcher.Invoke(DispatcherPriority.Loaded, getFirstPreviewPageDelegate) as CDtPreviewPage;
					}
					else if (FocusNavigationDirection.Last.Equals(i_direction))
					{
						Func<CDtPreviewPage> getLastPreviewPageDelegate = this.getLastPreviewPage;
						result = this.Dispatcher.Invoke(DispatcherPriority.Loaded, getLastPreviewPageDelegate) as CDtPreviewPage;
					}
				}
				catch (CIwException ex)
				{
					CDtDefines.Logger.LogErrorException(ex);
					result = null;
				}
			}
			finally
			{
			}
			return result;
		}
		#endregion

		#region プレビュー再生成時に縮小コンテキストメニュー/ズームバーメニューが開いたままになる不具合を修正
		/// <summary>
		/// プレビュー表示部再生成時にポップアップを閉じる
		/// </summary>
		internal void ClosePreviewPanelPopup()
		{
			ContextMenu verticalScrollBarContextMenu = null;
			ContextMenu horizontalScrollBarContextMenu = null;
			CDtMainWindow window = CDtEditorPreviewManager.GetThumbnailViewer();

			// The scroll bars' context menus, this control's menu and the window's toolbar are
			// collected and passed to ClosePopup in one call.
			if (m_childScrollViewer != null)
			{
				if (m_childScrollViewer.ImageViewerVerticalScrollBar != null)
				{
					verticalScrollBarContextMenu = m_childScrollViewer.ImageViewerVerticalScrollBar.ContextMenu;
				}
				if (m_childScrollViewer.ImageViewerHorizontalScrollBar != null)
				{
					horizontalScrollBarContextMenu = m_childScrollViewer.ImageViewerHorizontalScrollBar.ContextMenu;
				}
			}
			if (window != null)
			{
				CDtPreviewUtility.ClosePopup(verticalScrollBarContextMenu, horizontalScrollBarContextMenu, this.ContextMenu,
						window.m_controlToolBar, null);
			}
		}
		#endregion

		#region クラス CDtSelectRangeAdorner
		/// <summary>
		/// 選択範囲を表すアドーナ
		/// </summary>
		private class CDtSelectRangeAdorner : Adorner
		{
			#region メンバー変数
			/// <summary>
			/// 選択範囲の始まりの点
			/// </summary>
			private Point m_startingPoint;
			/// <summary>
			/// 選択範囲アドーナ
			/// </summary>
			private Rect _selectRangeRect;
			#endregion

			#region コンストラクタ

			/// <summary>
			/// デフォルトコンストラクタ
			/// </summary>
			/// <param name="i_adornedElement">基になる要素</param>
			public CDtSelectRangeAdorner(UIElement i_adornedElement)
				: base(i_adornedElement)
			{
				try
				{
					CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
					// Without a start point the rectangle starts at the panel origin.
					this.m_startingPoint = new Point();
				}
				finally
				{
					CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
				}
			}


			/// <summary>
			/// 選択範囲アドーナ表すコンストラクタ
			/// </summary>
			/// <param name="i_adornedElement">基になる要素</param>
			/// <param name="i_clickedPoint">開始点</param>
			public CDtSelectRangeAdorner(UIElement i_adornedElement, Point i_clickedPoint)
				: base(i_adornedElement)
			{
				try
				{
					CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
					// The start point must already be in panel coordinates, as the caller passes
					// it.
					this.m_startingPoint = i_clickedPoint;
				}
				finally
				{
					CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor"));
				}
			}
			#endregion

			#region プロパティ

			/// <summary>
			/// 選択範囲アドーナ
			/// </summary>
			public Rect SelectRangeRect
			{
				get
				{
					return this._selectRangeRect;
				}
			}
			#endregion

			#region パブリック/プロテクテッド メソッド
			/// <summary>
			/// オブジェクトの文字列表現は、このオブジェクトとオーバーラップの文字列表現の結果です。
			/// </summary>
			/// <returns>オブジェクトの文字列表現</returns>
			public override string ToString()
			{
				return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString()) +
																						 String.Format(CultureInfo.CurrentCulture, " SelectRangeRect: {0}", this._selectRangeRect);
			}

			#endregion

			#region オーバーライド メソッド
			/// <summary>
			/// アドーナが基本要素を覆うときに、実装された呼び出して任意のカスタム描画処理を提供します。
			/// </summary>
			/// <param name="i_drawingContext">呼びされたプロセス描画のメソッド。</param>
			protected override void OnRender(DrawingContext i_drawingContext)
			{
				try
				{
					CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnRender"));
					if (i_drawingContext != null)
					{
						// The rectangle is rebuilt from the current mouse position on every
						// render, so calling InvalidateVisual from OnMouseMove is enough to follow
						// the pointer.
						this.updateSelectRangeRect();
						DtRectangleLineVisibility visibility = this.calculateRectangleLineVisibility();
						Pen selectRangePan = new Pen(CDtPreviewDefines.SELECT_RANGE_BRUSH, 1.5);
						selectRangePan.DashStyle = CDtPreviewDefines.SELECT_RANGE_PEN_DASH_STYLE;
						Rect renderRect = this.calculateRenderRect();

						// Each edge is drawn separately so that edges whose start point lies
						// outside the viewport can be left out.
						if ((visibility & DtRectangleLineVisibility.Left) == DtRectangleLineVisibility.Left)
						{
							i_drawingContext.DrawLine(selectRangePan, renderRect.TopLeft, renderRect.BottomLeft);
						}
						if ((visibility & DtRectangleLineVisibility.Top) == DtRectangleLineVisibility.Top)
						{
							i_drawingContext.DrawLine(selectRangePan, renderRect.TopLeft, renderRect.TopRight);
						}
						if ((visibility & DtRectangleLineVisibility.Right) == DtRectangleLineVisibility.Right)
						{
							i_drawingContext.DrawLine(selectRangePan, renderRect.TopRight, renderRect.BottomRight);
						}
						if ((visibility & DtRectangleLineVisibility.Bottom) == DtRectangleLineVisibility.Bottom)
						{
							i_drawingContext.DrawLine(selectRangePan, renderRect.BottomLeft, renderRect.BottomRight);
						}
					}
					else
					{
						ArgumentNullException ex = new ArgumentNullException("i_drawingContext");
						CDtDefines.Logger.LogError("{0}", ex.Message);
						throw ex;
					}
				}
				finally
				{
					CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("OnRender"));
				}
			}
			#endregion

			#region プライベート メソッド
			/// <summary>
			/// 選択範囲の矩形を更新する
			/// </summary>
			private void updateSelectRangeRect()
			{
				try
				{
					CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("updateSelectRangeRect"));
					Point mouseMovedPoint = Mouse.GetPosition(this.AdornedElement);

					CDtPreviewItemsControlPanel adornedElement = this.AdornedElement as CDtPreviewItemsControlPanel;

					if (adornedElement != null)
					{
						// The pointer is clamped to the visible part of the panel: with
						// VerticalOffset 400 and ViewportHeight 300, a pointer at Y 750 becomes
						// 700.
						if (mouseMovedPoint.Y < adornedElement.VerticalOffset)
						{
							mouseMovedPoint.Y = adornedElement.VerticalOffset;
						}
						else if (adornedElement.VerticalOffset + adornedElement.ViewportHeight < mouseMovedPoint.Y)
						{
							mouseMovedPoint.Y = adornedElement.VerticalOffset + adornedElement.ViewportHeight;
						}
						if (mouseMovedPoint.X < adornedElement.HorizontalOffset)
						{
							mouseMovedPoint.X = adornedElement.HorizontalOffset;
						}
						else if (adornedElement.HorizontalOffset + adornedElement.ViewportWidth < mouseMovedPoint.X)
						{
							mouseMovedPoint.X = adornedElement.HorizontalOffset + adornedElement.ViewportWidth;
						}
					}

					// Rect(Point, Point) puts the two corners in order, so dragging up or left
					// still gives a positive size.
					this._selectRangeRect = new Rect(this.m_startingPoint, mouseMovedPoint);
				}
				finally
				{
					CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("updateSelectRangeRect"));
				}
			}


			/// <summary>
			/// 選択範囲の矩形を表示可能かどうかから調整して値を返す
			/// </summary>
			/// <returns>描画する選択範囲の矩形</returns>
			private Rect calculateRenderRect()
			{
				Rect resultRect = this._selectRangeRect;
				try
				{
					CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("calculateRenderRect"));
					Point topLeft = this._selectRangeRect.TopLeft; ;
					Point bottomRight = this._selectRangeRect.BottomRight;

					CDtPreviewItemsControlPanel adornedElement = this.AdornedElement as CDtPreviewItemsControlPanel;

					if (adornedElement != null)
					{
						// The drawn rectangle is clipped to the viewport; because of else-if, each
						// axis clips at most one side per render.
						if (topLeft.Y < adornedElement.VerticalOffset)
						{
							topLeft.Y = adornedElement.VerticalOffset;
						}
						else if (adornedElement.VerticalOffset + adornedElement.ViewportHeight < bottomRight.Y)
						{
							bottomRight.Y = adornedElement.VerticalOffset + adornedElement.ViewportHeight;
						}
						if (topLeft.X < adornedElement.HorizontalOffset)
						{
							topLeft.X = adornedElement.HorizontalOffset;
						}
						else if (adornedElement.HorizontalOffset + adornedElement.ViewportWidth < bottomRight.X)
						{
							bottomRight.X = adornedElement.HorizontalOffset + adornedElement.ViewportWidth;
						}
					}
					resultRect = new Rect(topLeft, bottomRight);
				}
				finally
				{
					CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("calculateRenderRect"));
				}
				return resultRect;
			}

			/// <summary>
			/// どの向きの線を描画するか判定するメソッド
			/// </summary>
			/// <returns>どの向きの線を描画するか</returns>
			private DtRectangleLineVisibility calculateRectangleLineVisibility()
			{
				DtRectangleLineVisibility result = DtRectangleLineVisibility.None;
				try
				{
					CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("calculateRectangleLineVisibility"));
					CDtPreviewItemsControlPanel adornedElement = this.AdornedElement as CDtPreviewItemsControlPanel;

					if (adornedElement != null)
					{
						// An edge is drawn only when the start point is inside the viewport on
						// that side: with VerticalOffset 400, a start at Y 350 hides the top edge.
						if (adornedElement.VerticalOffset <= this.m_startingPoint.Y)
						{
							result = result | DtRectangleLineVisibility.Top;
						}
						if (this.m_startingPoint.Y <= adornedElement.VerticalOffset + adornedElement.ViewportHeight)
						{
							result = result | DtRectangleLineVisibility.Bottom;
						}
						if (adornedElement.HorizontalOffset <= this.m_startingPoint.X)
						{
							result = result | DtRectangleLineVisibility.Left;
						}
						if (this.m_startingPoint.X <= adornedElement.HorizontalOffset + adornedElement.ViewportWidth)
						{
							result = result | DtRectangleLineVisibility.Right;
						}
					}
				}
				finally
				{
					CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("calculateRectangleLineVisibility"));
				}
				return result;
			}
			#endregion
		}
		#endregion

		/// <summary>
		/// 挿入のマークの高さ、位置を管理するデータ格納クラス
		/// </summary>
		private class CDtInsertMarkData
		{
			/// <summary>
			/// 挿入のマークの領域
			/// </summary>
			private Rect m_insertMarkArea;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			internal CDtInsertMarkData()
			{
				// The mark starts empty and scrolling to it is allowed until the first Update.
				m_insertMarkArea = Rect.Empty;
				this.CanScrollToInsertMark = true;
			}

			internal bool CanScrollToInsertMark
			{
				get;
				set;
			}
			
			/// <summary>
			/// 変更した場合の処理
			/// </summary>
			/// <param name="i_insertMarkArea"></param>
			public void Update(Rect i_insertMarkArea)
			{
				try
				{
					bool isDifference = false;
					Rect value = i_insertMarkArea;
					// Rect.Equals compares the values, so passing the same rectangle twice makes
					// the second call turn scrolling off.
					if (!m_insertMarkArea.Equals(i_insertMarkArea))
					{
						isDifference = true;
					}
					m_insertMarkArea = value;
					// The flag is overwritten on every call: true after a change, false when the
					// rectangle is the same as the last one.
					this.CanScrollToInsertMark = isDifference;
				}
				finally
				{
				}
			}


			/// <summary>
			/// toString
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString()) +
																						 String.Format(CultureInfo.CurrentCulture, " CanScrollToInsertMark: {0}", CanScrollToInsertMark);
			}
		}
	}
}
