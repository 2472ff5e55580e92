/*
 * Runs a page-by-page document preview pane. It takes requests from the toolbar, the page text
 * box, the mouse wheel, scrolling, rotation and resizing, and hands rendering to one background
 * STA thread. That thread waits on a manual-reset event, renders the current page at the current
 * zoom and keeps up to ten bitmaps keyed by page number and zoom. It then marshals display onto
 * the dispatcher. Every page gets a size record, and the records are stacked vertically into one
 * scroll extent, so offsets map to pages and convert to page-relative offsets stored on the
 * window's PreviewData. A second event marks a render in progress, and a cancellation token lets a
 * scroll-driven request interrupt it and re-request afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Terminal;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.CommonUI.StickyNote;
using Selnevel.elroVo.Editor.Integrate.DocumentModel;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
	/// <summary>
	/// プレビュー制御クラス
	/// </summary>
	public class CDtEditorPreviewController : IDtPreviewOwnerControl
	{
		#region イベント

		/// <summary>
		/// ページ倍率を変更したイベント
		/// </summary>
		public event EventHandler ChangePageZoom;

		#endregion

		#region メンバ変数

		/// <summary>
		/// プレビューウィンドウ
		/// </summary>
		private CDtEditorPreviewWindow m_previewWindow;

		/// <summary>
		/// プレビューイメージ情報
		/// </summary>
		private volatile Collection<CDtPreviewBitmapData> m_bitmapDataList;

		/// <summary>
		/// プレビューイメージ情報排他用オブジェクト
		/// </summary>
		private readonly object m_bitmapDataListLock = new object();

		/// <summary>
		/// イメージ作成スレッド
		/// </summary>
		private volatile Thread m_getBitmapDataThread;

		/// <summary>
		/// イメージ作成スレッド制御用イベントハンドル
		/// </summary>
		private volatile EventWaitHandle m_receiveEventWaitHandler;

		/// <summary>
		/// プラグイン処理中か
		/// </summary>
		private volatile bool m_pluginBusy;

		/// <summary>
		/// フォーカスされているか
		/// </summary>
		private volatile bool m_isFocus;

		/// <summary>
		/// フォーカス対象となるコントロール
		/// </summary>
		private volatile object[] m_control;

		/// <summary>
		/// フォーカスをあてるコントロールの配列番号
		/// </summary>
		private volatile int m_focusControl;

		/// <summary>
		/// 栞と付箋の横スクロールバー
		/// </summary>
		private ScrollBar m_imageViewerHorizontalScrollBar;

		/// <summary>
		/// 栞と付箋の縦スクロールバー
		/// </summary>
		private ScrollBar m_imageViewerVerticalScrollBar;

		/// <summary>
		/// ローディングWaitタイマ
		/// </summary>
		private DispatcherTimer m_loadingTimer;

		/// <summary>
		/// モデルラッパー管理クラス
		/// </summary>
		private CDtDesktopDocumentModelWrapperManager m_modelWrapperManager;

		/// <summary>
		/// Previewコントロール用ビューモデル
		/// </summary>
		private CDtEditorPreviewViewModel m_previewViewModel;

		/// <summary>
		/// ページ単位のプレビューサイズ
		/// </summary>
		private List<CDtPagePreviewSizeData> m_pageSizeData;

		/// <summary>
		/// 付箋のみイメージ作成タスク管理クラス
		/// </summary>
		private CDtStickyNoteImageTaskManager m_imageTaskManager;

		/// <summary>
		/// イメージ作成中の同時制御用イベント
		/// </summary>
		private volatile EventWaitHandle m_createImageEvent;

		/// <summary>
		/// 中断命令用CancellationToken
		/// </summary>
		private volatile CancellationTokenSource m_suspendPreviewToken;

		/// <summary>
		/// 中断命令待ちタスク
		/// </summary>
		private volatile Task m_createImageWaitTask;

		/// <summary>
		/// 中断命令待ちタスク排他用オブジェクト
		/// </summary>
		private static object s_waitTaskLockObject = new object();

		#endregion

		#region 定数定義

		/// <summary>
		/// 余白 (表示の最適化をしない場合)
		/// </summary>
		private static int IMAGEMARGIN = 5;

		/// <summary>
		/// 余白 横幅 (表示の最適化をしない場合)
		/// </summary>
		private static int IMAGEMARGIN_WIDTH = IMAGEMARGIN * 2;

		/// <summary>
		/// 余白 高さ (表示の最適化をしない場合)
		/// </summary>
		private static int IMAGEMARGIN_HEIGHT = IMAGEMARGIN * 2;

		/// <summary>
		/// 浮動小数点の比較精度
		/// </summary>
		private static double COMPARE_PRECISION = 0.001;

		#endregion

		#region ネストクラス

		/// <summary>
		/// ページ単位のプレビューサイズクラス
		/// </summary>
		private class CDtPagePreviewSizeData
		{
			/// <summary>
			/// 表示ページのインデックス
			/// </summary>
			public int PageIndex { get; private set; }

			/// <summary>
			/// 表示画像の大きさ（回転考慮済み）
			/// </summary>
			public Size PreviewSize { get; private set; }

			/// <summary>
			/// 表示領域の大きさ（分割領域を含まない結果部の大きさ）
			/// </summary>
			public Size ViewportSize { get; private set; }

			/// <summary>
			/// スクロール可能範囲
			/// </summary>
			public Size ScrollableSize { get; private set; }

			/// <summary>
			/// スクロール可能範囲内における、該当ページの先頭位置
			/// </summary>
			public double TopPageOffset { get; private set; }

			/// <summary>
			/// スクロール可能範囲内における、該当ページの表示文章末
			/// </summary>
			public double ScrollBorderBottom { get; private set; }

			/// <summary>
			/// ページ送りの向き情報（回転考慮済み）
			/// </summary>
			public bool IsChangeDirection { get; private set; }

			/// <summary>
			/// Viewport高さが、表示予定画像の高さを下回るか
			/// </summary>
			public bool IsHeightProtrudes { get; set; }

			/// <summary>
			/// Viewport横幅が、表示予定画像の横幅を下回るか
			/// </summary>
			public bool IsWidthProtrudes { get; set; }

			#region 生成

			/// <summary>
			/// 新インスタンスを初期化する
			/// </summary>
			private CDtPagePreviewSizeData()
			{
				//空
			}

			/// <summary>
			/// 新インスタンスを初期化する
			/// </summary>
			/// <param name="i_pageIndex">ページ番号（0～）</param>
			public CDtPagePreviewSizeData(int i_pageIndex)
				: this()
			{
				this.PageIndex = i_pageIndex;
			}

			#endregion

			#region publicメソッド

			/// <summary>
			/// プレビューサイズ周りの値を更新する
			/// </summary>
			/// <param name="i_preview">表示ページ画像の大きさ</param>
			/// <param name="i_viewPort">表示領域の大きさ</param>
			/// <param name="i_isChangeDirection">向き情報</param>
			public void UpdatePreviewSize(Size i_preview, Size i_viewPort, bool i_isChangeDirection)
			{
				this.PreviewSize = i_preview;
				this.ViewportSize = i_viewPort;
				this.IsChangeDirection = i_isChangeDirection;

				// The scrollable size is the larger of image and viewport on each axis, so a page
				// smaller than the pane still takes a full viewport in the stacked extent.
				// Example: preview 600x900 with viewport 800x700 gives scrollable 800x900,
				// IsHeightProtrudes true and IsWidthProtrudes false.
				var scrollableWidth = Math.Max(i_preview.Width, i_viewPort.Width);
				var scrollableHeight = Math.Max(i_preview.Height, i_viewPort.Height);

				// Both protrusion flags are cleared before being tested, so calling this method
				// again on the same record reflects only the newest sizes.
				this.IsHeightProtrudes = false;
				if (i_viewPort.Height < i_preview.Height)
				{
					this.IsHeightProtrudes = true;
				}

				this.IsWidthProtrudes = false;
				if (i_viewPort.Width < i_preview.Width)
				{
					this.IsWidthProtrudes = true;
				}

				this.ScrollableSize = new Size(scrollableWidth, scrollableHeight);
			}

			/// <summary>
			/// スクロール範囲内における、該当ページの先頭位置周りの値を更新する
			/// </summary>
			/// <param name="i_offset">先頭ページからの累積値</param>
			public void UpdateTopPageOffset(double i_offset)
			{
				this.TopPageOffset = i_offset;
				// The bottom border is the page top plus the part of the image taller than the
				// viewport, floored at zero. Example: offset 900, preview height 900 and viewport
				// 700 give 1100, while a page that fits gives bottom equal to top. It reads
				// PreviewSize and ViewportSize, so UpdatePreviewSize must run first.
				this.ScrollBorderBottom = i_offset + Math.Max(0, this.PreviewSize.Height - this.ViewportSize.Height);
			}

			#endregion
		}

		/// <summary>
		/// スクロール位置情報クラス
		/// </summary>
		private class CDtScrollPosition
		{
			/// <summary>
			/// 新インスタンスを初期化する
			/// </summary>
			internal CDtScrollPosition()
			{
				this.PageIndex = 0;
				this.VerticalOffset = 0D;
				this.IsFixed = false;
			}

			/// <summary>
			/// スクロール位置を指定して、新インスタンスを初期化する
			/// </summary>
			/// <param name="i_pageIndex">ページインデックス(0～)</param>
			/// <param name="i_verticalOffset">縦オフセット</param>
			/// <param name="i_isFixed">固定フラグ</param>
			internal CDtScrollPosition(int i_pageIndex, double i_verticalOffset, bool i_isFixed)
			{
				// IsFixed true marks a position that needs no page switch; GetScrollPosition
				// returns such an offset directly, while a false value makes it change the current
				// page and request a new render.
				this.PageIndex = i_pageIndex;
				this.VerticalOffset = i_verticalOffset;
				this.IsFixed = i_isFixed;
			}

			/// <summary>
			/// ページインデックス（0～）
			/// </summary>
			internal int PageIndex { get; set; }

			/// <summary>
			/// 縦オフセット
			/// </summary>
			internal double VerticalOffset { get; set; }

			/// <summary>
			/// 固定フラグ
			/// </summary>
			internal bool IsFixed { get; set; }

			/// <summary>
			/// 文字列を返却する
			/// </summary>
			/// <returns>デバック用文字列</returns>
			public override string ToString()
			{
				// Debug text only; base.ToString supplies the type name in front of the three
				// values.
				return String.Format(CultureInfo.CurrentCulture, @"Base: {0} PageIndex: {1} VerticalOffset: {2} IsFixed: {3}", base.ToString(), this.PageIndex, this.VerticalOffset, this.IsFixed);
			}
		}

		#endregion

		#region 宣言

		/// <summary>
		/// プレビューモデルラッパー管理プロパティ
		/// </summary>
		public CDtDesktopDocumentModelWrapperManager ModelWrapperManager
		{
			get { return this.m_modelWrapperManager; }
		}

		/// <summary>
		/// 現在ページ
		/// </summary>
		public int CurrentPage
		{
			get
			{
				// The current page is the 1-based first entry of the selection. It reads as 0 when
				// there is no data or no selection, and the rest of the class treats 0 as "nothing
				// to show": rendering cancels and resize handling returns.
				if (this.m_previewWindow.PreviewData != null &&
					this.m_previewWindow.PreviewData.SelectedPages != null &&
					this.m_previewWindow.PreviewData.SelectedPages.Count > 0)
				{
					return this.m_previewWindow.PreviewData.SelectedPages[0];
				}

				return 0;
			}
			set
			{
				// The setter does nothing unless a selection already exists, so assigning a page
				// with no PreviewData or an empty selection is silently dropped.
				if (this.m_previewWindow.PreviewData != null &&
					this.m_previewWindow.PreviewData.SelectedPages != null &&
					this.m_previewWindow.PreviewData.SelectedPages.Count > 0)
				{
					if (this.m_previewWindow.PreviewData.SelectedPages[0] == value)
					{
						// 値に変化がない場合は更新しない。
						return;
					}

					// The old 1-based page is turned into a 0-based index for the sticky-note
					// refresh.
					int oldIndex = this.m_previewWindow.PreviewData.SelectedPages[0] - 1;

					// The refresh for the page being left is queued at ApplicationIdle, so it runs
					// after the selection change below and after pending layout. It rebuilds that
					// page's sticky-note entry, which setPagePreviewArea removes while the page is
					// current.
					this.m_previewWindow.Dispatcher?.BeginInvoke(new Action(() =>
					{
						// まずは前ページ付箋のスケーリングを戻す
						this.updateStickyNotePageData(new List<int>() { oldIndex });
					}), DispatcherPriority.ApplicationIdle);

					// The selection is replaced by a list holding only the new page.
					var list = new List<int>();
					list.Add(value);
					this.m_previewWindow.PreviewData.SetSelectedPages(list);
				}
			}
		}

		/// <summary>
		/// ズーム値
		/// </summary>
		public DtZoomSettingType Magnification
		{
			get
			{
				// The zoom type is stored as an int on the preview data and cast to the enum here;
				// without data it reads as Undefined.
				if (this.m_previewWindow.PreviewData != null)
				{
					return (DtZoomSettingType)this.m_previewWindow.PreviewData.PreviewPaneZoomType;
				}

				return DtZoomSettingType.Undefined;
			}
			set
			{
				// The setter writes only when the int value differs and drops the assignment when
				// there is no data.
				if (this.m_previewWindow.PreviewData != null)
				{
					var renderType = (int)value;
					if (this.m_previewWindow.PreviewData.PreviewPaneZoomType == renderType)
					{
						//値に変化がない場合は更新しない。
						return;
					}

					this.m_previewWindow.PreviewData.PreviewPaneZoomType = renderType;
				}
			}
		}

		/// <summary>
		/// プレビュー要求キャンセル判定プロパティ
		/// </summary>
		public bool PreviewCancelRequest
		{
			get
			{
				// Missing data counts as a pending cancel, so render and display paths stop when
				// PreviewData has been cleared.
				if (this.m_previewWindow.PreviewData != null)
				{
					return this.m_previewWindow.PreviewData.PreviewCancelRequest;
				}

				return true;
			}
		}

		/// <summary>
		/// フレーム表示時にフォーカスを栞と付箋にするか
		/// </summary>
		public bool IsFocusedViewer
		{
			get
			{
				return this.m_isFocusedViewer;
			}

			set
			{
				this.m_isFocusedViewer = value;
			}
		}

		/// <summary>
		/// 栞と付箋横スクロールバープロパティ
		/// </summary>
		public ScrollBar ImageViewerHorizontalScrollBar
		{
			get
			{
				// The scroll bar is found by its template part name on first use and cached; it
				// stays null while the image viewer does not exist, and the setter can replace or
				// reset the cached instance.
				if (this.m_previewWindow.m_imageViewer == null)
				{
					return null;
				}

				// The lookup is retried on each get until it succeeds, because only a non-null
				// result is cached.
				if (this.m_imageViewerHorizontalScrollBar == null)
				{
					this.m_imageViewerHorizontalScrollBar = CDtViewGetUtility.GetScrollBar(
						this.m_previewWindow.m_imageViewer,
						"PART_HorizontalScrollBar");
				}

				return this.m_imageViewerHorizontalScrollBar;
			}
			set
			{
				this.m_imageViewerHorizontalScrollBar = value;
			}
		}

		/// <summary>
		/// 栞と付箋縦スクロールバープロパティ
		/// </summary>
		public ScrollBar ImageViewerVerticalScrollBar
		{
			get
			{
				if (this.m_previewWindow.m_imageViewer == null)
				{
					return null;
				}

				if (this.m_imageViewerVerticalScrollBar == null)
				{
					this.m_imageViewerVerticalScrollBar = CDtViewGetUtility.GetScrollBar(
						this.m_previewWindow.m_imageViewer,
						"PART_VerticalScrollBar");
				}

				return this.m_imageViewerVerticalScrollBar;
			}
			set
			{
				this.m_imageViewerVerticalScrollBar = value;
			}
		}

		/// <summary>
		/// プレビュー対象データ
		/// </summary>
		private CDtShowPreviewData PreviewData
		{
			get { return this.m_previewWindow.PreviewData; }
		}

		/// <summary>
		/// LayoutCalculation用に切り捨て済みの計算Viewポート幅
		/// </summary>
		public double LayoutCalculationViewWidth
		{
			get
			{
				// The width is floored to whole pixels so the fit-zoom and viewport calculations
				// work on integral sizes.
				return Math.Floor(this.PreviewData.PreviewPaneSize.Width);
			}
		}

		/// <summary>
		/// LayoutCalculation用に切り捨て済みの計算Viewポート高さ
		/// </summary>
		public double LayoutCalculationViewHeight
		{
			get
			{
				// The height excludes the toolbar area above the image viewer before flooring.
				// Example: pane 700.6 with toolbar 40 gives 660.
				return Math.Floor(this.PreviewData.PreviewPaneSize.Height - this.m_previewWindow.m_controlToolBarArea.ActualHeight);
			}
		}

		/// <summary>
		/// イメージ作成ループ制御用フラグ
		/// </summary>
		private volatile bool m_isThreadLoop = false;

		/// <summary>
		/// スクロール位置
		/// </summary>
		private volatile CDtScrollPosition m_scrollPosition = null;

		/// <summary>
		/// 栞と付箋にフォーカスを当てるか
		/// </summary>
		private bool m_isFocusedViewer = false;

		#endregion

		#region 構築／破棄

		/// <summary>
		/// 新しいコントローラーの初期化
		/// </summary>
		/// <param name="i_previewWindow">プレビュー表示ペイン</param>
		public CDtEditorPreviewController(CDtEditorPreviewWindow i_previewWindow)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());
				if (i_previewWindow == null)
				{
					i_previewWindow = CDtBrowserUtility.ValidateArgument<CDtEditorPreviewWindow>(i_previewWindow, "i_previewPane");
				}

				// Every handler and calculation below dereferences m_previewWindow, so this field
				// is set before any event subscription.
				this.m_previewWindow = i_previewWindow;
				// The model wrapper manager is taken from the window's preview manager, so
				// wrappers released here with Preview usage belong to that shared manager.
				this.m_modelWrapperManager = this.m_previewWindow.EditorPreviewManager.ModelWrapperManager;

				//ボタンのクッリクイベントを追加する
				this.m_previewWindow.m_controlToolBar.LeftButton.Click += this.leftButtonClickHandler;
				// Each subscription made here is removed in finalizeEventHandler; a new
				// subscription should be added in both places.
				this.m_previewWindow.m_controlToolBar.RightButton.Click += this.rightButtonClickHandler;
				this.m_previewWindow.m_controlToolBar.CurrentPageText.KeyDown += this.pageTextKeyDownHandler;
				this.m_previewWindow.m_controlToolBar.CurrentPageText.IsKeyboardFocusedChanged += this.pageTextKeyboardFocusedChangedHandler;
				this.m_previewWindow.m_controlToolBar.CurrentPageText.GotKeyboardFocus += this.pageTextGotKeyboardFocusHandler;
				this.m_previewWindow.m_controlToolBar.CurrentPageText.LostKeyboardFocus += this.pageTextLostKeyboardFocusHandler;
				this.m_previewWindow.m_controlToolBar.ZoomSettingDialogButton.Click += this.zoomSettingDialogButtonClickHandler;

				// 個別ページを左右に90度回転するボタンクリックイベント登録する
				this.m_previewWindow.m_controlToolBar.RotateLeftPageButton.Click += this.rotateLeftPageButtonClickHandler;
				this.m_previewWindow.m_controlToolBar.RotateRightPageButton.Click += this.rotateRightPageButtonClickHandler;

				//ツールバーの拡大のコントロールをイベントに追加する
				this.m_previewWindow.m_controlToolBar.ZoomInButton.Click += this.zoomInButtonClickEventHandler;
				this.m_previewWindow.m_controlToolBar.ZoomOutButton.Click += this.zoomOutButtonClickEventHandler;

				//サイズ変更イベントを追加する
				this.m_previewWindow.SizeChanged += this.sizeChangedHandler;

				//カーソルキーのイベント追加する
				this.m_previewWindow.m_imageViewer.GotKeyboardFocus += this.imageViewerGotKeyboardFocusHandler;
				this.m_previewWindow.m_imageViewer.LostKeyboardFocus += this.imageViewerLostKeyboardFocusHandler;

				//マウスホイールイベント追加する
				this.m_previewWindow.m_imageViewer.PreviewMouseWheel += this.imageViewerMouseWheelEventHandler;

				// 表示に関するイベントを追加
				this.m_previewWindow.m_imageViewer.IsVisibleChanged += this.imageViewerIsVisibleChangedHandler;

				// The bitmap cache starts empty; ClearBitmapDataList later replaces the collection
				// rather than reusing it.
				this.m_bitmapDataList = null;
				this.m_bitmapDataList = new Collection<CDtPreviewBitmapData>();

				this.m_pluginBusy = false;

				//イメージ作成指示用イベントの作成
				string name = string.Format(CultureInfo.CurrentCulture, "SELNEVEL_ELROVO_EVENT_HANDLE_PDF_PREVIEW_{0}", m_previewWindow.PreviewWindowType.ToString());
				name = CDtBrowserUtility.GetTerminalExclusiveName(CDtTerminalManager.DtExclusiveType.Event, name);
				// This is a named manual-reset event that starts unsignalled, so the worker blocks
				// until a request calls Set. Being named, it is an operating-system event that any
				// handle opened with the same name shares.
				this.m_receiveEventWaitHandler = new EventWaitHandle(false, EventResetMode.ManualReset, name);

				// プレビューイメージ作成中はイメージ作成のタスクを実行しないようにするためのイベント
				this.m_createImageEvent = new EventWaitHandle(true, EventResetMode.ManualReset);

				//Focus対象コントロールの配列
				this.m_control = new object[16];
				// Array slots act as identifiers stored in m_focusControl. Slots 9 and 10 must
				// stay the previous and next page buttons because bitmapImageDisplayHandler tests
				// those numbers. initializePreview walks the array in slot order and keeps the
				// first focused control it finds.
				this.m_control[0] = this.m_previewWindow.m_controlToolBar.ZoomButton;
				this.m_control[1] = this.m_previewWindow.m_controlToolBar.ZoomWholePageButton;
				this.m_control[13] = this.m_previewWindow.m_controlToolBar.ZoomPageWidthButton;
				this.m_control[14] = this.m_previewWindow.m_controlToolBar.ZoomInButton;
				this.m_control[15] = this.m_previewWindow.m_controlToolBar.ZoomOutButton;
				this.m_control[2] = this.m_previewWindow.m_controlToolBar.LeftButton;
				this.m_control[3] = this.m_previewWindow.m_controlToolBar.RightButton;
				this.m_control[4] = this.m_previewWindow.m_controlToolBar.CurrentPageText;
				this.m_control[5] = this.m_previewWindow.m_controlToolBar.GrabModeButton;
				this.m_control[6] = this.m_previewWindow.m_controlToolBar.PageViewChangeButton;
				this.m_control[7] = this.m_previewWindow.m_controlToolBar.ThumbnailViewChangeButton;
				this.m_control[8] = this.m_previewWindow.m_controlToolBar.GroupComboBox;
				this.m_control[9] = this.m_previewWindow.m_imageViewer.PrevPageButton;
				this.m_control[10] = this.m_previewWindow.m_imageViewer.NextPageButton;
				this.m_control[11] = this.m_previewWindow.m_controlToolBar.RotateLeftPageButton;
				this.m_control[12] = this.m_previewWindow.m_controlToolBar.RotateRightPageButton;
				// -1 means there is no focused control to restore after the next display.
				this.m_focusControl = -1;

				//ローディングタイマの初期化
				this.m_loadingTimer = new DispatcherTimer();
				// The interval is read in milliseconds from the user settings. The tick handler
				// stops the timer, so it fires once per start and shows the loading indicator only
				// when a render takes longer than this interval.
				var interval = CDtUserSettings.PreviewCustomizeXmlDocument.PreviewCustomizeLoadingTimerInterval;
				this.m_loadingTimer.Interval = new TimeSpan(0, 0, 0, 0, interval);
				this.m_loadingTimer.Tick += this.loadingTimerTickHandler;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~CDtEditorPreviewController()
		{
			// The finalizer disposes the suspend token, closes both wait handles and removes the
			// event subscriptions made in the constructor.
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				if (this.m_suspendPreviewToken != null)
				{
					this.m_suspendPreviewToken.Dispose();
					this.m_suspendPreviewToken = null;
				}

				if (this.m_createImageEvent != null)
				{
					this.m_createImageEvent.Close();
					this.m_createImageEvent = null;
				}

				if (this.m_receiveEventWaitHandler != null)
				{
					this.m_receiveEventWaitHandler.Close();
				}

				this.finalizeEventHandler();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		#endregion

		#region Public function

		/// <summary>
		/// プレビュー表示を要求する。
		/// </summary>
		/// <param name="i_isFocus">フォーカスフラグ（ true:フォーカスが当たっている）</param>
		/// <returns>処理結果</returns>
		public CDtIpcResultData RequestPreviewDisplay(bool i_isFocus)
		{
			// A plain request is not a suspend, so it starts the loading timer and signals the
			// worker directly.
			return this.RequestPreviewDisplay(i_isFocus, false);
		}

		/// <summary>
		/// プレビュー表示を要求する。
		/// </summary>
		/// <param name="i_isFocus">フォーカスフラグ（ true:フォーカスが当たっている）</param>
		/// <param name="i_isSuspend">中止から再開するか</param>
		/// <returns>処理結果</returns>
		public CDtIpcResultData RequestPreviewDisplay(bool i_isFocus, bool i_isSuspend)
		{
			var result = new CDtIpcResultData();
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// Without preview data the request fails immediately and nothing else is touched.
				var previewData = this.m_previewWindow.PreviewData;
				if (previewData == null)
				{
					result.Result = DtResultType.Failure;
					return result;
				}

				// m_isFocus is read by initializePreview to decide whether the currently focused
				// toolbar control is remembered.
				this.m_isFocus = i_isFocus;

				// With page turning, initializePreview clears the shown image and applies the
				// rotation but keeps the viewer and toolbar visible.
				this.initializePreview(true);

				//Wait表示用タイマ起動
				if (this.m_loadingTimer != null && !i_isSuspend)
				{
					// The timer is not started for suspend requests because
					// setTemporaryPagePreviewArea already makes the loading indicator visible.
					this.m_loadingTimer.Start();
				}

				//拡大縮小取得
				this.m_previewViewModel.BitmapScalingMode = previewData.BitmapScalingMode;

				//拡大縮小計算
				if (this.Magnification != DtZoomSettingType.Zoom0)
				{
					// For the fit modes (every type except Zoom0) the real percentage depends on
					// the pane and the page, so it is recomputed before the worker reads
					// PreviewPaneZoom. A result of zero or less is not stored.
					int zoom = this.getCurrentZoomValue();
					if (0 < zoom)
					{
						this.PreviewData.PreviewPaneZoom = zoom;
					}
				}

				//イメージ作成スレッド起動
				if (this.m_getBitmapDataThread == null || !this.m_getBitmapDataThread.IsAlive)
				{
					// The worker is started only when none is alive. m_isThreadLoop is set before
					// Start so the loop body runs, and the STA background thread does not keep the
					// process alive.
					this.m_isThreadLoop = true;
					this.m_getBitmapDataThread = null;
					this.m_getBitmapDataThread = new Thread(this.doWorkGetBitmapDataAndDisplay);
					this.m_getBitmapDataThread.SetApartmentState(ApartmentState.STA);
					this.m_getBitmapDataThread.IsBackground = true;
					this.m_getBitmapDataThread.Start();
					this.m_pluginBusy = false;
				}

				// A suspend request goes through suspendPreviewRequest, which may cancel a render
				// that is already running instead of queueing behind it.
				if (i_isSuspend)
				{
					this.suspendPreviewRequest();
				}
				else
				{
					// Each normal request gets a fresh token, so a cancel aimed at an earlier
					// render cannot stop this one.
					if (this.m_suspendPreviewToken != null)
					{
						this.m_suspendPreviewToken.Dispose();
						this.m_suspendPreviewToken = null;
					}

					// The worker resets the event right after waking, so several Set calls made
					// before it wakes merge into one render. That render reads the latest
					// CurrentPage and zoom.
					this.m_suspendPreviewToken = new CancellationTokenSource();

					//イメージ作成スレッドにイメージ作成を指示。
					this.m_receiveEventWaitHandler.Set();
				}

				return result;
			}
			catch (AbandonedMutexException exception)
			{
				// A fail result with an error message id, error code and connection-error display
				// type is returned in place of the exception.
				CDtDefines.Logger.LogErrorException(exception);

				result.Result = DtResultType.Failure;
				result.ErrorMessageID = "MG_FLV_0019";
				result.ErrorCode = CDtBrowserErrorCodeManager.Instance.GetProperty("001");
				result.DisplayMessageType = DtDisplayMessageType.ConnectionError;
				return result;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// プレビュー表示処理をキャンセルする。
		/// </summary>
		/// <param name="i_collectGarbage">プラグインリソースをGCするかどうか</param>
		public void CancelPreviewDisplay(bool i_collectGarbage)
		{
			try
			{
				try
				{
					CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());
					// Cancelling only does work while preview data exists; with no data the call
					// just logs.
					if (this.m_previewWindow.PreviewData != null)
					{
						// Cancelling the token makes the running render throw at its next
						// checkPreviewCancelRequest. ObjectDisposedException is ignored when the
						// worker or the waiter task has already disposed that source.
						if (m_suspendPreviewToken != null)
						{
							try
							{
								m_suspendPreviewToken.Cancel();
								m_suspendPreviewToken.Dispose();
								this.m_suspendPreviewToken = null;
							}
							catch (ObjectDisposedException)
							{
							}
						}

						// The same lock guards the waiter task's continuation. Disposing a task
						// that has not finished throws InvalidOperationException, and in that case
						// the continuation disposes it later.
						lock (s_waitTaskLockObject)
						{
							if (m_createImageWaitTask != null)
							{
								try
								{
									m_createImageWaitTask.Dispose();
									this.m_createImageWaitTask = null;
								}
								catch (ObjectDisposedException)
								{
								}
								catch (InvalidOperationException)
								{
									// 未完了のタスクは完了後の継続処理で破棄される
								}
							}
						}

						// The viewer and toolbar are hidden first, then
						// initializePluginInformation releases the wrapper and sets PreviewData to
						// null.
						this.initializePreview(false);

						//フォーカスフラグFalse
						IsFocusedViewer = false;

						//プラグインが保持している情報を初期化する。
						this.initializePluginInformation(i_collectGarbage);
					}
				}
				catch (AbandonedMutexException exception)
				{
					CDtDefines.Logger.LogErrorException(exception);
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// プレビュー表示処理を終了する。
		/// </summary>
		public void TerminatePreview()
		{
			CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

			// Order matters on shutdown. Clearing the loop flag first means that when Set wakes
			// the blocked worker it finds PreviewData null, skips the body and leaves the loop;
			// WaitCancelComplete then waits for the busy flag.
			this.m_isThreadLoop = false;
			this.CancelPreviewDisplay(true);
			this.m_receiveEventWaitHandler.Set();
			this.WaitCancelComplete();

			CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
		}

		/// <summary>
		/// プレビュー処理終了を待機する。
		/// </summary>
		public void WaitCancelComplete()
		{
			// The method polls every 500 ms and calls DoEvents between sleeps, so the UI thread is
			// not simply blocked while the worker finishes; the worker marshals its display with
			// Dispatcher.Invoke.
			if (this.m_pluginBusy)
			{
				while (this.m_pluginBusy)
				{
					Thread.Sleep(500);
					CDtBrowserUtility.DoEvents();
				}
			}
		}

		/// <summary>
		/// プレビューイメージ情報を削除する
		/// </summary>
		/// <param name="i_collectGarbage">プラグインリソース破棄の要否</param>
		public void ClearBitmapDataList(bool i_collectGarbage)
		{
			// The collection is swapped under the lock, so getCacheBitmapData running on another
			// thread never sees a half-cleared list. The garbage collection runs outside the lock
			// and only on request.
			lock (this.m_bitmapDataListLock)
			{
				this.m_bitmapDataList.Clear();
				this.m_bitmapDataList = null;
				this.m_bitmapDataList = new Collection<CDtPreviewBitmapData>();
			}

			// プラグインリソースを破棄する
			if (i_collectGarbage)
			{
				CDtViewUtility.CollectGarbageCollection();
			}
		}

		/// <summary>
		/// Previewコントロール用ビューモデルを登録する
		/// </summary>
		/// <param name="i_viewModel">ビューモデル</param>
		public void SetPreviewViewModel(CDtEditorPreviewViewModel i_viewModel)
		{
			// A null model is ignored. Most display methods dereference m_previewViewModel, so
			// this must be called before any preview request.
			if (i_viewModel != null)
			{
				this.m_previewViewModel = i_viewModel;

				this.m_previewViewModel.StickyNoteJumpCommand = new CDtRelayCommand(this.stickyNoteJumpExecute);
			}
		}

		/// <summary>
		/// 付箋単独プレビュー時に付箋単独ページを作る場合、付箋レイアウトに定義される付箋の最大サイズを計算する
		/// </summary>
		public void InitializeStickyNoteImageCreator()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtEditorPreviewController." + CIwLogger.GetMethodName());

				// The view-model flag is updated on every call, but the task manager is created
				// only when outside sticky notes exist and the document has more than one page. It
				// is built once, reused, and its cache is reset on each call.
				this.m_previewViewModel.IsOtherPageStickyNote = PreviewData.ExistOutsideStickyNote;
				this.m_previewViewModel.StickyNotePages.Clear();

				// 文書外付箋が存在し、複数ページの場合のみ付箋のみイメージ作成タスクを走らせる
				if (PreviewData.ExistOutsideStickyNote &&
					1 < PreviewData.TotalPage)
				{
					// Without a source model no manager is created, and m_imageTaskManager stays
					// as it was.
					var model = PreviewData?.Wrapper?.SourceInstance;
					if (model != null)
					{
						if (this.m_imageTaskManager == null)
						{
							this.m_imageTaskManager = new CDtStickyNoteImageTaskManager(model);
							this.m_imageTaskManager.Initialize();
							this.m_imageTaskManager.ImageChanged += this.stickyNoteImageChanged;
						}

						this.m_imageTaskManager.InitializeCache();
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtEditorPreviewController." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// 付箋単独ページイメージ作成に使用するクラスを破棄する
		/// </summary>
		public void DestroyStickyNoteImageCreator()
		{
			// The bound sticky-note collection is cleared on the dispatcher thread, synchronously
			// when called from another thread; this method is reached from the worker through
			// initializePluginInformation.
			Action action = () =>
			{
				this.m_previewViewModel.StickyNotePages.Clear();
			};

			if (this.m_previewWindow.Dispatcher.CheckAccess())
			{
				action();
			}
			else
			{
				this.m_previewWindow.Dispatcher.Invoke(DispatcherPriority.Normal, action);
			}

			// Unsubscribing before Terminate stops late image events from reaching
			// updateStickyNotePageData once the manager is gone.
			if (this.m_imageTaskManager != null)
			{
				this.m_imageTaskManager.ImageChanged -= this.stickyNoteImageChanged;
				this.m_imageTaskManager.Terminate();
				this.m_imageTaskManager = null;
			}
		}

		/// <summary>
		/// 現在選択中ページのグラブ移動可能範囲を取得する
		/// </summary>
		/// <returns>グラブ移動可能範囲</returns>
		internal Rect GetCurrentPageGrabMovableBounds()
		{
			// The grab area is the current page's band in the stacked extent: Y is its top and the
			// height is its scroll range. Example: top 900, bottom border 1100 and width 800 give
			// (0, 900, 800, 200). A page that fits has height 0, and missing size data gives the
			// default empty Rect.
			var result = default(Rect);

			var index = this.CurrentPage - 1;
			var size = this.getSizeData(index);
			if (size != null)
			{
				result.X = 0D;
				result.Y = size.TopPageOffset;
				result.Width = size.ScrollableSize.Width;
				result.Height = size.ScrollBorderBottom - size.TopPageOffset;
			}

			return result;
		}

		#endregion

		#region Private function

		/// <summary>
		/// プレビューの表示を初期化する。
		/// </summary>
		/// <param name="i_turnPage">ページ送りをするかどうか</param>
		private void initializePreview(bool i_turnPage)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// The old image is cleared first so a stale page is not shown during the new
				// render.
				this.m_previewViewModel.PageImage = null;
				this.m_previewViewModel.RotateAngle = (int)this.PreviewData.RotateAngleType;

				// A full reset, used by cancel, hides the viewer and every toolbar control and
				// forgets focus; a page turn keeps them visible.
				if (!i_turnPage)
				{
					this.m_previewWindow.m_imageViewer.Visibility = Visibility.Hidden;
				}

				// 待機表示用タイマストップ
				if (this.m_loadingTimer != null && this.m_loadingTimer.IsEnabled)
				{
					this.m_loadingTimer.Stop();
				}

				this.m_previewWindow.m_loading.Visibility = Visibility.Hidden;

				// Focus対象のGotFocus有効または無効
				if (!i_turnPage)
				{
					this.m_previewWindow.m_controlToolBar.ZoomButton.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.ZoomWholePageButton.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.ZoomPageWidthButton.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.ZoomInButton.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.ZoomOutButton.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.LeftButton.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.RightButton.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.CurrentPageText.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.TotalPageText.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.GrabModeButton.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.PageViewChangeButton.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.ThumbnailViewChangeButton.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.RotateLeftPageButton.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.RotateRightPageButton.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_controlToolBar.Visibility = Visibility.Hidden;

					this.m_focusControl = -1;
				}
				else
				{
					//フォーカスが当たっていた場所を取得
					if (this.m_isFocus)
					{
						// When focused, the slot of the first control that has focus is saved for
						// bitmapImageDisplayHandler to restore. If no control has focus,
						// m_focusControl keeps its previous value.
						int i = 0;
						foreach (Control control in this.m_control)
						{
							if (control.IsFocused)
							{
								this.m_focusControl = i;
								break;
							}

							i++;
						}
					}
					else
					{
						// Without focus nothing is restored after the next display.
						this.m_focusControl = -1;
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// プラグインが保持している情報の初期化を行う。
		/// </summary>
		/// <param name="i_collectGarbage">プラグインリソースをGCするかどうか</param>
		private void initializePluginInformation(bool i_collectGarbage)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "i_collectGarbage {0}", i_collectGarbage);

				// The reset runs only while data exists. It drops any pending scroll position and
				// re-enables panel scrolling, which GetScrollPosition may have turned off. It then
				// releases the wrapper, clears PreviewData, empties the cache and destroys the
				// sticky-note creator. Exceptions are logged and not rethrown, so the worker loop
				// and cancel paths carry on.
				if (this.m_previewWindow.PreviewData != null)
				{
					this.m_scrollPosition = null;
					this.m_previewWindow.m_innerPanel.CanVerticallyScroll = true;
					this.m_previewWindow.m_innerPanel.CanHorizontallyScroll = true;

					// The wrapper is read from PreviewData, so it is released before PreviewData
					// is set to null.
					this.ModelWrapperManager.Delete(this.m_previewWindow.PreviewData.Wrapper, DtDocumentUsageMode.Preview);

					this.m_previewWindow.PreviewData = null;

					this.ClearBitmapDataList(i_collectGarbage);

					this.DestroyStickyNoteImageCreator();
				}
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// プレビューのイメージを作成する。
		/// </summary>
		private void doWorkGetBitmapDataAndDisplay()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());
				// Each pass waits for a signal, renders and displays one page. Leaving the loop,
				// whether the flag is cleared or OutOfMemoryException is rethrown, ends in the
				// outer finally, which resets all preview state. The thread then ends, and the
				// next RequestPreviewDisplay starts a new one.
				while (this.m_isThreadLoop)
				{
					try
					{
						// The reset follows the wait at once, so a Set that arrives during the
						// render leaves the event signalled and causes one more pass; requests are
						// merged but not lost.
						this.m_receiveEventWaitHandler.WaitOne();

						//非シグナル状態に設定
						this.m_receiveEventWaitHandler.Reset();

						// continue still runs the finally below, so the render event is set again
						// and the busy flag is cleared even for skipped passes.
						if (this.m_previewWindow.PreviewData == null || this.PreviewCancelRequest || this.m_previewWindow.EditorPreviewManager.PreviewCancelRequest)
						{
							// プレビュー対象がない、またはキャンセル要求中の場合は処理しない
							continue;
						}

						// Resetting marks a render as in progress for suspendPreviewRequest and
						// the waiter task. The busy flag set further down is what the loading
						// timer, resize and rotate handlers check.
						this.m_createImageEvent.Reset();
						CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "preview image create event reset.");

						// 中断命令があるか
						checkPreviewCancelRequest();

						// Path, page and zoom are copied once here. A change made later needs a
						// new signal to be picked up.
						CDtShowPreviewData previewData = this.m_previewWindow.PreviewData;
						string documentFilePath = previewData.FilePath;
						string saveFilePath = previewData.SaveFilePath;
						string libraryFilePath = previewData.LibraryFilePath;
						int pageNum = this.CurrentPage;
						int zoom = previewData.PreviewPaneZoom;

						// An empty document path clears everything instead of rendering.
						if (string.IsNullOrEmpty(documentFilePath))
						{
							this.initializePluginInformation(true);
							continue;
						}

						// 表示ファイル名が前と異なるなら、CheckInしたファイル名と異なるので、CheckIn状態を解除する。
						if (previewData.Wrapper != null)
						{
							// When the path no longer matches the wrapper's document, ignoring
							// case, that wrapper is released from Preview usage;
							// getBitmapDataAndDisplay then reads the wrapper from PreviewData
							// again.
							if (!documentFilePath.Equals(previewData.Wrapper.DocumentFilePath, StringComparison.OrdinalIgnoreCase))
							{
								// 別文書に変わったらCheckInされている文書をCheckOutする。
								this.ModelWrapperManager.Delete(previewData.Wrapper, DtDocumentUsageMode.Preview);
							}
						}

						// 中断命令があるか
						checkPreviewCancelRequest();

						//要求後からカウント
						this.m_pluginBusy = true;

						//ドキュメント情報とプレビュー用情報を更新する。
						CDtIpcResultData resultData = this.getBitmapDataAndDisplay(
							documentFilePath,
							saveFilePath,
							libraryFilePath,
							pageNum,
							zoom);

						// A failure or a cancel clears all preview state. A message is shown only
						// for a failure that carries no message id: EditorRunning when the wrapper
						// is in Editor usage, otherwise a creation error. The local copy of the
						// preview data is still usable after the window's copy is cleared.
						if (DtResultType.Failure.Equals(resultData.Result) ||
							DtResultType.Cancel.Equals(resultData.Result))
						{
							this.initializePluginInformation(true);
							if (DtResultType.Failure.Equals(resultData.Result) &&
								string.IsNullOrEmpty(resultData.ErrorMessageID) &&
								previewData != null)
							{
								//checkoutされている場合は編集不可のメッセージを、チェックアウトできない場合はチェックアウトできないエラーメッセージを表示する。
								if (previewData.Wrapper != null && DtDocumentUsageMode.Editor.Equals(previewData.Wrapper.DocumentUsageMode))
								{
									CDtDefines.Logger.LogComment(CDtLogLevel.For_Debug, "DocumentUsageMode is EditorRunning. at {0}", GetType().Name + "." + CIwLogger.GetMethodName());

									CDtBrowserProcessManager.DisplayMessage(DtDisplayMessageType.EditorRunning, previewData.FilePath, this.m_previewWindow.PreviewWindowType);
								}
								else
								{
									CDtBrowserProcessManager.DisplayMessage(DtDisplayMessageType.CreatePreviewErr, previewData.FilePath, this.m_previewWindow.PreviewWindowType);
								}
							}
						}

						previewData = null;
					}
					catch (System.Security.SecurityException exception)
					{
						CDtDefines.Logger.LogErrorException(exception);
					}
					catch (System.UnauthorizedAccessException exception)
					{
						CDtDefines.Logger.LogErrorException(exception);
					}
					catch (NotSupportedException exception)
					{
						CDtDefines.Logger.LogErrorException(exception);
					}
					catch (AbandonedMutexException exception)
					{
						CDtDefines.Logger.LogErrorException(exception);
					}
					catch (System.NullReferenceException exception)
					{
						CDtDefines.Logger.LogErrorException(exception);
					}
					catch (OperationCanceledException)
					{
						//中断の場合は特に何もせずに次のループへ
					}
					catch (Exception exception)
					{
						// Unexpected exceptions are logged and the loop goes on. A cancellation
						// from checkPreviewCancelRequest is caught just above and ends the pass
						// silently.
						CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "イメージ作成スレッドで予期していない例外が発生。（{0}）", exception);
						CDtDefines.Logger.LogErrorException(exception);

						// Only OutOfMemoryException leaves the loop, through the outer finally.
						if (exception is OutOfMemoryException)
						{
							throw;
						}
					}
					finally
					{
						// Every exit from the pass, including continue and rethrow, sets the
						// render event and clears the busy flag, so the waiter task and
						// WaitCancelComplete are released.
						this.m_createImageEvent.Set();

						//プラグインの処理終了
						this.m_pluginBusy = false;

						CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "preview image create event set.");
					}
				}
			}
			finally
			{
				//プレビュー対象表示データをクリアする
				this.initializePluginInformation(true);
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// プラグインに指定したページのプレビューデータを取得し、プレビュー結果画像を表示する。
		/// </summary>
		/// <param name="i_documentFilePath">文書ファイルパス</param>
		/// <param name="i_saveFilePath">編集情報フォルダパス</param>
		/// <param name="i_libraryFilePath">ライブラリファイルパス</param>
		/// <param name="i_pageNum">ページ番号</param>
		/// <param name="i_zoom">表示倍率</param>
		/// <returns>処理結果データ</returns>
		private CDtIpcResultData getBitmapDataAndDisplay(string i_documentFilePath, string i_saveFilePath, string i_libraryFilePath, int i_pageNum, int i_zoom)
		{
			// The result starts as Success and each early exit overwrites it. The method is called
			// from the worker and also on the UI thread by ExecuteZoom and the resize handler, so
			// the display step below checks dispatcher access.
			var resultData = new CDtIpcResultData();
			resultData.Result = DtResultType.Success;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// The window's data is read again rather than trusted from the caller, and a
				// cleared PreviewData counts as a cancel.
				CDtShowPreviewData previewData = this.m_previewWindow.PreviewData;
				if (previewData == null)
				{
					resultData.Result = DtResultType.Cancel;
					return resultData;
				}

				var wrapper = previewData.Wrapper;
				if (wrapper == null)
				{
					resultData.Result = DtResultType.Cancel;
					return resultData;
				}

				// Only a wrapper in Preview usage is rendered. Editor usage becomes a cancel with
				// the EditorRunning display type, and any other usage becomes a failure.
				if (!DtDocumentUsageMode.Preview.Equals(wrapper.DocumentUsageMode))
				{
					if (DtDocumentUsageMode.Editor.Equals(wrapper.DocumentUsageMode))
					{
						resultData.Result = DtResultType.Cancel;
						resultData.DisplayMessageType = DtDisplayMessageType.EditorRunning;
					}
					else
					{
						resultData.Result = DtResultType.Failure;
					}

					return resultData;
				}

				// This checks the preview data's cancel flag, separate from the suspend token
				// checked right after.
				if (this.PreviewCancelRequest)
				{
					resultData.Result = DtResultType.Cancel;
					return resultData;
				}

				// 中断命令があるか
				checkPreviewCancelRequest();

				// The bitmap record is filled and cached only when the cache misses.
				CDtPreviewBitmapData bitmapData = new CDtPreviewBitmapData();
				BitmapSource bitmapSource = null;

				// Page 0 means no selection, so there is nothing to render.
				if (i_pageNum == 0)
				{
					resultData.Result = DtResultType.Cancel;
					return resultData;
				}

				// The pane size at the start of the render goes to the display step, which throws
				// the image away when the pane has since changed by more than one pixel.
				Size paneSize = new Size(previewData.PreviewPaneSize.Width, previewData.PreviewPaneSize.Height);

				int zoom = i_zoom;
				// The cache is keyed only by page number and zoom percentage. A hit skips
				// rendering and goes straight to display with the requested zoom.
				CDtPreviewBitmapData cachedBitmapData = this.getCacheBitmapData(i_pageNum, zoom);
				CDtStickyNotePagePreviewImageData stickyNotePageImageData = null;
				if (cachedBitmapData == null)
				{
					try
					{
						// In the fit modes the zoom is recomputed for the current pane and page. A
						// different result is written back, and it is the recomputed value that
						// keys the cache entry and the display.
						if (this.Magnification != DtZoomSettingType.Zoom0)
						{
							zoom = this.getCurrentZoomValue();

							if (zoom != i_zoom &&
								this.m_previewWindow.PreviewData != null)
							{
								this.m_previewWindow.PreviewData.PreviewPaneZoom = zoom;
							}
						}

						// Page numbers are 1-based here, and IsSupportablePageSize takes a 0-based
						// index; an unsupported page size is a failure.
						if (!previewData.IsSupportablePageSize(i_pageNum - 1))
						{
							resultData.Result = DtResultType.Failure;
							return resultData;
						}

						DtPageImageWarning imageWarning = DtPageImageWarning.None;

						// 中断命令があるか
						if (!this.PreviewCancelRequest)
						{
							// The sticky-note page image is tried first. An exception from that
							// lookup is only logged, and the plain page image is fetched below.
							checkPreviewCancelRequest();

							// 付箋分のイメージが作成済みか確認する
							try
							{
								// A non-null result supplies both the image and its warning, and
								// the sticky-note data it carries is copied into the bitmap record
								// further down.
								stickyNotePageImageData = this.ModelWrapperManager.GetPreviewPageImage(
									wrapper,
									DtDocumentUsageMode.Preview,
									i_pageNum,
									zoom);

								if (stickyNotePageImageData != null)
								{
									bitmapSource = stickyNotePageImageData.Image;
									imageWarning = stickyNotePageImageData.ImageWaring;
								}
							}
							catch (Exception exception)
							{
								CDtDefines.Logger.LogErrorException(exception);
							}
						}

						// The plain page image is rendered only when no sticky-note image was
						// found. The current cancel flag is passed in, and the warning is returned
						// through the ref argument.
						if (bitmapSource == null)
						{
							// 中断命令があるか
							checkPreviewCancelRequest();

							//プレビュー用に画像を取得する。
							bitmapSource = this.ModelWrapperManager.GetPageImage(
								wrapper,
								DtDocumentUsageMode.Preview,
								i_pageNum,
								zoom,
								ref imageWarning,
								this.PreviewCancelRequest);
						}

						// The memory warning is shown only when the wrapper's IsFirstImageWarning
						// accepts this warning.
						if (imageWarning == DtPageImageWarning.NotSufficientMemoryStop &&
							wrapper.IsFirstImageWarning(imageWarning))
						{
							// メモリ不足警告メッセージ表示
							CDtBrowserProcessManager.ShowMessageBox(
								this.m_previewWindow.PreviewData.LibraryFilePath,
								this.m_previewWindow.PreviewWindowType,
								"MG_FLV_0319");
						}
					}
					catch (Exception exception)
					{
						// Errors other than cancellation are only logged here; bitmapSource then
						// stays null and becomes a failure a few steps below. Cancellation is
						// rethrown to the worker loop.
						CDtDefines.Logger.LogErrorException(exception);

						if (exception is OperationCanceledException)
						{
							throw;
						}
					}

					// Cancellation is checked again after the possibly long render, before
					// anything is cached.
					if (this.PreviewCancelRequest)
					{
						resultData.Result = DtResultType.Cancel;
						return resultData;
					}

					// 中断命令があるか
					checkPreviewCancelRequest();

					// A null image becomes a failure and is not cached.
					if (bitmapSource == null)
					{
						resultData.Result = DtResultType.Failure;
						return resultData;
					}

					// The entry records the zoom actually used, which can differ from i_zoom in
					// the fit modes.
					bitmapData.TotalPage = previewData.TotalPage;
					bitmapData.PageNumber = i_pageNum;
					bitmapData.Magnification = zoom;
					bitmapData.BitmapFrame = bitmapSource; //BitmapFrame(BitmapSource)はThreadSafe(Frozen)

					// Every bitmap created here gets the same fixed plug-in name.
					bitmapData.PlugInName = "PDFViewerPlugIn";

					// 対象ページに付箋がある場合
					if (stickyNotePageImageData != null)
					{
						// Sticky-note pages also carry the original page bounds and the outside
						// note bounds used for layout.
						bitmapData.ExistOutsideStickyNote = stickyNotePageImageData.ExistOutsideStickyNote;
						bitmapData.PageBounds = stickyNotePageImageData.OriginalPageBounds;
						bitmapData.SetOutsideStickyNoteBoundsList(stickyNotePageImageData.OutsideStickyNoteBoundsList);
						// The trimming offset is the negated top-left of the sticky-note image
						// bounds. Example: bounds starting at (-40, 0) give (40, 0).
						bitmapData.TrimmingOffset = new Vector(-stickyNotePageImageData.StickyNotePageImageBounds.Left, -stickyNotePageImageData.StickyNotePageImageBounds.Top);
					}
					
					// The flag lets the forced collection run after the lock is released.
					bool isOldestRemoved = false;
					lock (this.m_bitmapDataListLock)
					{
						this.m_bitmapDataList.Add(bitmapData);

						//追加した場合、10を超えて保持していたら、先頭を削除する
						if (this.m_bitmapDataList.Count > 10)
						{
							// Keeps at most ten rendered pages. Adding an eleventh removes the oldest
							// by insertion order, not the least recently shown. A collection then
							// forces the dropped bitmap out, outside the lock.
							this.m_bitmapDataList.RemoveAt(0);
							isOldestRemoved = true;
						}
					}
					if (isOldestRemoved)
					{
						CDtViewUtility.CollectGarbageCollection();
					}
				}

				// The cancel check comes after caching, so a cancelled render still leaves its
				// bitmap available to later requests.
				if (this.PreviewCancelRequest)
				{
					resultData.Result = DtResultType.Cancel;
					return resultData;
				}

				// 中断命令があるか
				checkPreviewCancelRequest();

				// The wrapper is copied into a local for the closure below.
				var wrapperFix = wrapper;
				// On the worker the display runs through a synchronous Invoke at Background
				// priority. The render thread therefore waits until the image is on screen, and
				// the busy flag stays set until then.
				if (m_previewWindow.Dispatcher.CheckAccess())
				{
					this.bitmapImageDisplayHandler(wrapperFix, i_pageNum, zoom, paneSize);
				}
				else
				{
					Action action = () =>
					{
						this.bitmapImageDisplayHandler(wrapperFix, i_pageNum, zoom, paneSize);
					};

					m_previewWindow.Dispatcher.Invoke(DispatcherPriority.Background, action);
				}

				// Sticky-note images for the other pages are started at the zoom just used, and
				// only when the task manager exists.
				this.m_imageTaskManager?.CreateImageAsync(zoom);

				// A cancel raised during display is still reported, even though the image has
				// already been shown.
				if (this.PreviewCancelRequest)
				{
					resultData.Result = DtResultType.Cancel;
				}

				return resultData;
			}
			catch (Exception exception)
			{
				// Cancellation is rethrown so the worker loop handles it quietly; anything else
				// becomes a failure.
				CDtDefines.Logger.LogErrorException(exception);

				if (exception is OperationCanceledException)
				{
					throw;
				}

				resultData.Result = DtResultType.Failure;
				return resultData;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// 指定したページの表示倍率のCacheイメージ情報を取得する。
		/// </summary>
		/// <param name="i_pageNum">ページ番号</param>
		/// <param name="i_zoom">表示倍率</param>
		/// <returns>イメージ情報</returns>
		private CDtPreviewBitmapData getCacheBitmapData(int i_pageNum, int i_zoom)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// 指定したページの表示倍率Cacheがあるか
				lock (this.m_bitmapDataListLock)
				{
					// This is a linear search under the lock over at most ten entries, returning
					// the first entry that matches both page and zoom. Rotation and pane size are
					// not part of the key.
					foreach (CDtPreviewBitmapData bitmapData in this.m_bitmapDataList)
					{
						if (bitmapData.PageNumber == i_pageNum)
						{
							if (bitmapData.Magnification == i_zoom)
							{
								return bitmapData;
							}
						}
					}
				}

				return null;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// イメージ作成スレッドを中断させる。
		/// </summary>
		private void checkPreviewCancelRequest()
		{
			try
			{
				// A null token means no suspend is active, so nothing is checked.
				m_suspendPreviewToken?.Token.ThrowIfCancellationRequested();
			}
			catch (ObjectDisposedException exception)
			{
				// A token disposed by a racing CancelPreviewDisplay or suspend is treated exactly
				// like a cancel.
				throw new OperationCanceledException("Tokenが破棄された", exception);
			}
		}

		/// <summary>
		/// プレビューイメージを取得する。
		/// </summary>
		/// <param name="i_wrapper">モデルラッパー</param>
		/// <param name="i_bitmapData">イメージ情報</param>
		private void setBitmapData(CDtDesktopDocumentModelWrapper i_wrapper, CDtPreviewBitmapData i_bitmapData)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// The method does nothing when PreviewData has been cleared.
				CDtShowPreviewData previewData = this.m_previewWindow.PreviewData;
				if (previewData == null)
				{
					return;
				}

				// The wrapper turns the cached frame into the bitmap to show at Rotate0. Rotation
				// is applied through the view model's RotateAngle, which initializePreview and
				// rotatePreview set.
				BitmapSource bitmapSource = i_wrapper.GetCachedBitmap(i_bitmapData.BitmapFrame, DtRotateAngleType.Rotate0);

				this.m_previewViewModel.PageImage = bitmapSource;
				// The image size is in pixels and feeds getCurrentScrollableSize in fixed-zoom
				// mode.
				this.m_previewViewModel.ImageSize = new Size(bitmapSource.PixelWidth, bitmapSource.PixelHeight);
				this.m_previewViewModel.UpdateCurrentPreviewData(i_bitmapData);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// 付箋ジャンプを実行する
		/// </summary>
		/// <param name="i_parameter">対象の付箋アノテーションインスタンス</param>
		private void stickyNoteJumpExecute(object i_parameter)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtEditorPreviewController." + CIwLogger.GetMethodName());

				// The annotation's page index is 0-based and CurrentPage is 1-based. UsePageOffset
				// makes scrollToSpecification use the page-relative offsets after the jump.
				if (i_parameter is CDtStickyNoteAnnotationData data)
				{
					// ページオフセットを使用して移動する
					PreviewData.UsePageOffset = true;

					// The jump is ignored when no page is selected, because the CurrentPage setter
					// needs an existing selection.
					this.CurrentPage = data.PageIndex + 1;

					CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "Jump Other Page by 付箋. (JumpPage:{0})", this.CurrentPage);

					// 再描画要求
					this.RequestPreviewDisplay(true);
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtEditorPreviewController." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// 付箋単独プレビューのイメージ生成イベントハンドラ
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void stickyNoteImageChanged(object sender, CDtStickyNoteImageChangedEventArgs e)
		{
			switch (e.Status)
			{
				case DtStickyNoteImageChangeStatus.UpdatePage: // 生成
					// The current page is left out because setPagePreviewArea removes its entry
					// while it is shown.
					var currentIndex = this.CurrentPage - 1;
					// The filter is a lazy query, so it is enumerated later on the dispatcher
					// against the event's list.
					var addPageIndexes = e.AddPageIndexes.Where(item => item != currentIndex);
					if (addPageIndexes.Any())
					{
						this.m_previewWindow.Dispatcher?.BeginInvoke(new Action(() =>
						{
							this.updateStickyNotePageData(addPageIndexes);
						}), DispatcherPriority.ApplicationIdle);
					}

					break;

				case DtStickyNoteImageChangeStatus.CompleteAll: // 完了
					CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "付箋イメージ作成完了");
					break;

				default:
					CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "Notify 付箋 image create event. (Status:{0})", e.Status);
					break;
			}
		}

		/// <summary>
		/// 付箋単独イメージ作成イベント時にViewへ伝えるデータを更新する
		/// </summary>
		/// <param name="i_addPageIndexes">付箋単独イメージが作成されたページ番号</param>
		private void updateStickyNotePageData(IEnumerable<int> i_addPageIndexes)
		{
			// For each page, the existing entry is removed and a fresh one is added at the current
			// zoom. When the manager returns no data, the page just loses its entry.
			if (this.m_imageTaskManager != null &&
				i_addPageIndexes != null)
			{
				foreach (int addIndex in i_addPageIndexes)
				{
					// 新規データを作成するために既存のデータは一旦削除
					var find = this.m_previewViewModel.StickyNotePages.Where(x => x.PageIndex == addIndex);
					// Only the first matching entry is removed, so at most one entry per page is
					// expected.
					if (find.Any())
					{
						this.m_previewViewModel.StickyNotePages.Remove(find.First());
					}

					// 対象データ追加
					var data = this.m_imageTaskManager.GetPageData(addIndex, this.PreviewData.PreviewPaneZoom);
					// The data comes from the manager's cache at PreviewPaneZoom.
					if (data != null)
					{
						this.m_previewViewModel.StickyNotePages.Add(data);
					}
				}
			}
		}

		/// <summary>
		/// プレビュー表示を中断する
		/// </summary>
		private void suspendPreviewRequest()
		{
			// A placeholder for the target page is shown at once, with the loading indicator,
			// before any rendering.
			this.setTemporaryPagePreviewArea();

			// イメージ作成中でないか
			if (this.m_createImageEvent.WaitOne(0))
			{
				// The render event is signalled, so nothing is rendering: a new render with a
				// fresh token is started directly.
				if (this.m_suspendPreviewToken != null)
				{
					this.m_suspendPreviewToken.Dispose();
					this.m_suspendPreviewToken = null;
				}

				this.m_suspendPreviewToken = new CancellationTokenSource();

				// イメージ作成スレッドにイメージ作成を指示。
				this.m_receiveEventWaitHandler.Set();
			}
			else
			{
				// A render is running, so its token is cancelled and it stops at the next check.
				// The waiter below then asks for the page again.
				CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "preview cancel request.");
				this.m_suspendPreviewToken?.Cancel();
			}

			// イメージ作成完了後に再要求するタスクを作成する
			lock (s_waitTaskLockObject)
			{
				// At most one waiter exists at a time; later suspend calls rely on the waiter that
				// is already pending.
				if (this.m_createImageWaitTask == null)
				{
					// The task is created unstarted, so the field and the continuation are in
					// place before it runs. The continuation needs the same lock, so it cannot
					// clear the field before the assignment below.
					Task waitTask = new Task(() =>
					{
						CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "waiting task Start... (RequestPageIndex:{0}, IsTemporaryPage:{1}, NowPageIndex:{2})",
							this.CurrentPage - 1, this.m_previewViewModel.IsTemporaryPage, this.m_previewViewModel.PageIndex);

						// This blocks a thread-pool thread until the current render ends.
						this.m_createImageEvent.WaitOne();

						// 再生成
						if (this.m_suspendPreviewToken != null)
						{
							this.m_suspendPreviewToken.Dispose();
							this.m_suspendPreviewToken = null;
						}

						// A fresh token replaces the cancelled one, so the next render is not
						// cancelled at once.
						this.m_suspendPreviewToken = new CancellationTokenSource();

						// 生成後の最終確認
						Action action = () =>
						{
							// On the dispatcher the state is checked once more. A new normal
							// request is made only if the view model still shows a placeholder or
							// a page other than the requested one.
							int requestPageIndex = this.CurrentPage - 1;
							if (this.m_previewViewModel.IsTemporaryPage || requestPageIndex != this.m_previewViewModel.PageIndex)
							{
								CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "retry Request PreviewDisplay. (RequestPageIndex:{0}, IsTemporaryPage:{1}, NowPageIndex:{2})", requestPageIndex, this.m_previewViewModel.IsTemporaryPage, this.m_previewViewModel.PageIndex);
								this.RequestPreviewDisplay(true);
							}
						};

						this.m_previewWindow.Dispatcher.BeginInvoke(action);
					});

					// The continuation disposes the finished task and clears the field under the
					// lock, so the next suspend can create a new waiter.
					waitTask.ContinueWith((task) =>
					{
						lock (s_waitTaskLockObject)
						{
							CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "waiting task Dispose. (Id:{0}, Task.Status:{1})", this.m_createImageWaitTask?.Id, this.m_createImageWaitTask?.Status);

							waitTask?.Dispose();
							this.m_createImageWaitTask = null;

							CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "waiting task Disposed... (task:{0})", this.m_createImageWaitTask);
						}
					});

					this.m_createImageWaitTask = waitTask;
					waitTask.Start();

					CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "set waiting task to member. (Id:{0}, Task.Status:{1})", this.m_createImageWaitTask?.Id, this.m_createImageWaitTask?.Status);
				}
				else
				{
					// A skipped creation is logged with the pending waiter's id and status.
					CDtDefines.Logger.LogComment(CDtLogLevel.Inside, "!!!! waiting !!!! skip create waiting task. (Id:{0}, Task.Status:{1})", this.m_createImageWaitTask?.Id, this.m_createImageWaitTask?.Status);
				}
			}
		}

		#endregion

		#region イベントハンドラ

		/// <summary>
		/// ズームインボタンクリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void zoomInButtonClickEventHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtEditorPreviewController." + CIwLogger.GetMethodName());

				// One click zooms in by 10 percentage points through setZoom.
				this.setZoom(true);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtEditorPreviewController." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// ズームアウトボタンクリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void zoomOutButtonClickEventHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtEditorPreviewController." + CIwLogger.GetMethodName());

				// One click zooms out by 10 percentage points through setZoom.
				this.setZoom(false);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtEditorPreviewController." + CIwLogger.GetMethodName());
			}
		}

		#endregion

		#region Preview and Invariable photo

		#region プレビュー全体の制御（コンストラクタとかイベントハンドラ群とか）

		/// <summary>
		/// 終了処理
		/// </summary>
		private void finalizeEventHandler()
		{
			// This mirrors the constructor's subscriptions, with null checks on the toolbar and
			// the viewer.
			if (this.m_previewWindow != null)
			{
				if (this.m_previewWindow.m_controlToolBar != null)
				{
					//ボタンのクリックイベントを削除する
					this.m_previewWindow.m_controlToolBar.LeftButton.Click -= this.leftButtonClickHandler;
					this.m_previewWindow.m_controlToolBar.RightButton.Click -= this.rightButtonClickHandler;
					this.m_previewWindow.m_controlToolBar.CurrentPageText.KeyDown -= this.pageTextKeyDownHandler;
					this.m_previewWindow.m_controlToolBar.CurrentPageText.IsKeyboardFocusedChanged -= this.pageTextKeyboardFocusedChangedHandler;
					this.m_previewWindow.m_controlToolBar.CurrentPageText.GotKeyboardFocus -= this.pageTextGotKeyboardFocusHandler;
					this.m_previewWindow.m_controlToolBar.CurrentPageText.LostKeyboardFocus -= this.pageTextLostKeyboardFocusHandler;
					this.m_previewWindow.m_controlToolBar.ZoomSettingDialogButton.Click -= this.zoomSettingDialogButtonClickHandler;

					// 個別ページを左右に90度回転するボタンクリックイベントを削除する
					this.m_previewWindow.m_controlToolBar.RotateLeftPageButton.Click -= this.rotateLeftPageButtonClickHandler;
					this.m_previewWindow.m_controlToolBar.RotateRightPageButton.Click -= this.rotateRightPageButtonClickHandler;

					//ツールバーの拡大のコントロールのイベントを削除する
					this.m_previewWindow.m_controlToolBar.ZoomInButton.Click -= this.zoomInButtonClickEventHandler;
					this.m_previewWindow.m_controlToolBar.ZoomOutButton.Click -= this.zoomOutButtonClickEventHandler;
				}

				//サイズ変更イベントを削除する
				this.m_previewWindow.SizeChanged -= this.sizeChangedHandler;

				if (this.m_previewWindow.m_imageViewer != null)
				{
					//カーソルキーのイベント削除する
					this.m_previewWindow.m_imageViewer.GotKeyboardFocus -= this.imageViewerGotKeyboardFocusHandler;
					this.m_previewWindow.m_imageViewer.LostKeyboardFocus -= this.imageViewerLostKeyboardFocusHandler;

					//マウスホイールイベント削除する
					this.m_previewWindow.m_imageViewer.PreviewMouseWheel -= this.imageViewerMouseWheelEventHandler;

					// 表示に関するイベントを削除
					this.m_previewWindow.m_imageViewer.IsVisibleChanged -= this.imageViewerIsVisibleChangedHandler;
				}
			}
		}

		#endregion

		#region プレビュー・イメージ表示制御

		#region イメージ表示

		/// <summary>
		/// プレビューのイメージを表示する。
		/// </summary>
		/// <param name="i_wrapper">モデルラッパー</param>
		/// <param name="i_pageNumber">ページ番号</param>
		/// <param name="i_zoom">表示倍率</param>
		/// <param name="i_paneSize">プレビュー時に使用したペインの大きさ</param>
		private void bitmapImageDisplayHandler(CDtDesktopDocumentModelWrapper i_wrapper, int i_pageNumber, int i_zoom, Size i_paneSize)
		{
			try
			{
				// The method runs on the dispatcher thread for every display path.
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				CDtDefines.Logger.LogComment(
					CDtLogLevel.Inside,
					"bitmapImageDisplayHandler (pageNumber:{0}, zoom:{1})",
					i_pageNumber,
					i_zoom);

				// The loading timer is stopped first so the indicator cannot appear after the
				// image is ready.
				if (this.m_loadingTimer != null && this.m_loadingTimer.IsEnabled)
				{
					this.m_loadingTimer.Stop();
				}

				// On a cancel the method returns before any control is made visible.
				if (this.PreviewCancelRequest)
				{
					return;
				}

				// Showing the image, the panel and every toolbar button undoes the hiding done by
				// initializePreview(false).
				this.m_previewWindow.m_loading.Visibility = Visibility.Hidden;
				this.m_previewWindow.m_previewImage.Visibility = Visibility.Visible;
				this.m_previewWindow.m_innerPanel.Visibility = Visibility.Visible;
				this.m_previewWindow.m_imageViewer.Visibility = Visibility.Visible;
				this.m_previewWindow.m_controlToolBar.Visibility = Visibility.Visible;

				this.m_previewWindow.m_controlToolBar.ZoomButton.Visibility = Visibility.Visible;
				this.m_previewWindow.m_controlToolBar.ZoomWholePageButton.Visibility = Visibility.Visible;
				this.m_previewWindow.m_controlToolBar.ZoomPageWidthButton.Visibility = Visibility.Visible;
				this.m_previewWindow.m_controlToolBar.ZoomInButton.Visibility = Visibility.Visible;
				this.m_previewWindow.m_controlToolBar.ZoomOutButton.Visibility = Visibility.Visible;
				this.m_previewWindow.m_controlToolBar.LeftButton.Visibility = Visibility.Visible;
				this.m_previewWindow.m_controlToolBar.RightButton.Visibility = Visibility.Visible;
				this.m_previewWindow.m_controlToolBar.GrabModeButton.Visibility = Visibility.Visible;
				this.m_previewWindow.m_controlToolBar.PageViewChangeButton.Visibility = Visibility.Visible;
				this.m_previewWindow.m_controlToolBar.ThumbnailViewChangeButton.Visibility = Visibility.Visible;

				this.m_previewWindow.m_controlToolBar.RotateLeftPageButton.Visibility = Visibility.Visible;
				this.m_previewWindow.m_controlToolBar.RotateRightPageButton.Visibility = Visibility.Visible;

				// Focusも有効
				this.m_previewWindow.m_controlToolBar.ZoomButton.IsEnabled = true;
				this.m_previewWindow.m_controlToolBar.ZoomWholePageButton.IsEnabled = true;
				this.m_previewWindow.m_controlToolBar.ZoomPageWidthButton.IsEnabled = true;
				this.m_previewWindow.m_controlToolBar.ZoomInButton.IsEnabled = true;
				this.m_previewWindow.m_controlToolBar.ZoomOutButton.IsEnabled = true;
				this.m_previewWindow.m_controlToolBar.LeftButton.IsEnabled = true;
				this.m_previewWindow.m_controlToolBar.RightButton.IsEnabled = true;
				this.m_previewWindow.m_controlToolBar.CurrentPageText.IsEnabled = true;
				// Grab mode is unavailable in whole-page mode (Zoom100), where it is also
				// unchecked.
				if (this.Magnification != DtZoomSettingType.Zoom100)
				{
					this.m_previewWindow.m_controlToolBar.GrabModeButton.IsEnabled = true;
				}
				else
				{
					this.m_previewWindow.m_controlToolBar.GrabModeButton.IsChecked = false;
					this.m_previewWindow.m_controlToolBar.GrabModeButton.IsEnabled = false;
				}

				this.m_previewWindow.m_controlToolBar.PageViewChangeButton.IsEnabled = true;
				CDtShowPreviewData previewData = this.m_previewWindow.PreviewData;
				// Thumbnails and per-page rotation are offered only for PDF documents.
				if (i_wrapper.DocumentType == DtDocumentType.Pdf)
				{
					this.m_previewWindow.m_controlToolBar.ThumbnailViewChangeButton.IsEnabled = true;
					// Rotation is disabled in edit mode, and otherwise enabled only in the main
					// window when the data allows upload.
					if (this.m_previewWindow.EditorPreviewManager.IsEditMode)
					{
						this.m_previewWindow.m_controlToolBar.RotateLeftPageButton.IsEnabled = false;
						this.m_previewWindow.m_controlToolBar.RotateRightPageButton.IsEnabled = false;
					}
					else if (DtPreviewWindow.MainWindow.Equals(i_wrapper.PreviewWindowType) && (previewData?.CanUpload ?? false))
					{
						this.m_previewWindow.m_controlToolBar.RotateLeftPageButton.IsEnabled = true;
						this.m_previewWindow.m_controlToolBar.RotateRightPageButton.IsEnabled = true;
					}
					else
					{
						this.m_previewWindow.m_controlToolBar.RotateLeftPageButton.IsEnabled = false;
						this.m_previewWindow.m_controlToolBar.RotateRightPageButton.IsEnabled = false;
					}
				}
				else
				{
					this.m_previewWindow.m_controlToolBar.ThumbnailViewChangeButton.IsEnabled = false;
					this.m_previewWindow.m_controlToolBar.RotateLeftPageButton.IsEnabled = false;
					this.m_previewWindow.m_controlToolBar.RotateRightPageButton.IsEnabled = false;
				}

				// チェック
				this.m_previewWindow.m_controlToolBar.ThumbnailViewChangeButton.IsChecked = false;       // サムネイル一覧
				this.m_previewWindow.m_controlToolBar.PageViewChangeButton.IsChecked = true;       // ページ表示

				// 先頭ページ送りボタンの有効無効切り替え
				if (this.CurrentPage == 1)
				{
					// The previous-page button is disabled on page 1.
					this.m_previewWindow.m_imageViewer.PrevPageButton.IsEnabled = false;
				}
				else
				{
					this.m_previewWindow.m_imageViewer.PrevPageButton.IsEnabled = true;
				}

				// 最終ページ送りボタンの有効無効切り替え
				int totalPage = 0;
				// The total is 0 without data, so the next-page button stays enabled in that case.
				if (previewData != null)
				{
					totalPage = previewData.TotalPage;
				}

				if (this.CurrentPage == totalPage)
				{
					this.m_previewWindow.m_imageViewer.NextPageButton.IsEnabled = false;
				}
				else
				{
					this.m_previewWindow.m_imageViewer.NextPageButton.IsEnabled = true;
				}

				// The saved focus slot is restored once and then cleared. Slots 9 and 10 move to
				// the other page button when the saved one is now disabled. Example: the next
				// button had focus and the last page is now shown, so the previous button gets
				// focus.
				if (this.m_focusControl != -1)
				{
					var obj = this.m_control[this.m_focusControl] as Control;
					// The slot number alone decides the page-button branch.
					if (this.m_focusControl == 9)
					{
						//前ページ送りボタンが無効の場合は、次ページ送りボタンへ
						if (!this.m_previewWindow.m_imageViewer.PrevPageButton.IsEnabled)
						{
							this.m_previewWindow.m_imageViewer.NextPageButton.Focus();
						}
						else
						{
							obj.Focus();
						}
					}
					else if (this.m_focusControl == 10)
					{
						//次ページ送りボタンが無効の場合は、前ページ送りボタンへ
						if (!this.m_previewWindow.m_imageViewer.NextPageButton.IsEnabled)
						{
							this.m_previewWindow.m_imageViewer.PrevPageButton.Focus();
						}
						else
						{
							obj.Focus();
						}
					}
					else
					{
						obj.Focus();
					}

					// Clearing the slot keeps later displays from moving focus again.
					this.m_focusControl = -1;
				}
				else
				{
					//フォーカス可能な場所がページイメージ
					if (this.m_isFocusedViewer)
					{
						// With no saved slot, the viewer takes focus only when it had keyboard
						// focus before.
						this.m_previewWindow.m_imageViewer.Focus();
					}
				}

				this.m_previewWindow.m_controlToolBar.CurrentPageText.Visibility = Visibility.Visible;
				this.m_previewWindow.m_controlToolBar.TotalPageText.Visibility = Visibility.Visible;

				// 現在ページ、全体のページ
				string currentPage = this.CurrentPage.ToString(Thread.CurrentThread.CurrentCulture);
				// Both numbers are formatted with the current culture, and the total is inserted
				// into a localized resource string.
				string total = totalPage.ToString(Thread.CurrentThread.CurrentCulture);
				this.m_previewWindow.m_controlToolBar.CurrentPageText.Text = currentPage;
				this.m_previewWindow.m_controlToolBar.TotalPageText.Content = CDtBrowserLocalizeData.Instance.GetProperty("GL_PRV_0001_0014", total);          // ページバー

				// The image is read from the cache by page and zoom. When it is missing, the
				// toolbar stays updated but no image is set.
				CDtPreviewBitmapData bitmapData = this.getCacheBitmapData(i_pageNumber, i_zoom);
				if (bitmapData == null)
				{
					CDtDefines.Logger.LogError("bitmapSource is null");
					return;
				}

				// A render is discarded when the pane changed by more than one pixel on either
				// axis since the render started, except in fixed-zoom mode (Zoom0), where the
				// image size does not depend on the pane. Example: 800x600 captured and 800.6x600
				// now is accepted with a log line, while 802x600 returns.
				DtZoomSettingType zoomType = (DtZoomSettingType)previewData.PreviewPaneZoomType;

				//プレビューウィンドウの大きさとキャッシュしたイメージを作成した時のウィンドウのサイズが違う場合は、無視する。
				if ((CDtEditorPreviewController.CompareAt(previewData.PreviewPaneSize.Width, i_paneSize.Width, 1D) != 0
					|| CDtEditorPreviewController.CompareAt(previewData.PreviewPaneSize.Height, i_paneSize.Height, 1D) != 0)
					&& zoomType != DtZoomSettingType.Zoom0)
				{
					//イメージを作成したウィンドウサイズと現在のプレビューウィンドウサイズが異なる。

					CDtDefines.Logger.LogComment(CDtLogLevel.For_Debug, "Cache Bitmap size is different from the preview window size. at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
					CDtDefines.Logger.LogComment(CDtLogLevel.For_Debug, "preview window size={0} != now window size={1}. at {2}", i_paneSize, previewData.PreviewPaneSize, GetType().Name + "." + CIwLogger.GetMethodName());

					return;
				}

				if (!(previewData.PreviewPaneSize.Equals(i_paneSize)) && zoomType != DtZoomSettingType.Zoom0)
				{
					//ウィンドウの大きさとキャッシュしたイメージを作成した時のウィンドウのサイズが違うが、許容の範囲内の場合ログを出力する。

					CDtDefines.Logger.LogComment(
						CDtLogLevel.For_Debug,
						"Different cache bitmap size, but it in the acceptable range. before=({0}) / after=({1}). at {2}",
						i_paneSize,
						previewData.PreviewPaneSize,
						GetType().Name + "." + CIwLogger.GetMethodName());
				}

				// Order matters. The image goes in first because layout reads the page bounds it
				// updates; then the layout is computed and scrolled, then scrolling is enabled,
				// then a pending scroll position is applied.
				this.setBitmapData(i_wrapper, bitmapData);

				//画像とスクロールバーの表示を調整する。
				this.setPagePreviewArea(true);

				//スクロールを有効にする
				this.m_previewWindow.m_innerPanel.CanVerticallyScroll = true;
				// Both directions are enabled again here because GetScrollPosition disables them
				// while a page switch is pending.
				this.m_previewWindow.m_innerPanel.CanHorizontallyScroll = true;

				// A position saved by GetScrollPosition is clamped to the new scrollable height,
				// applied with the changed flag set, and then dropped.
				if (this.m_scrollPosition != null)
				{
					//可動域を越えるスクロールになる場合は、可動域内でスクロールする
					if (this.m_previewWindow.m_imageViewer.ScrollableHeight < this.m_scrollPosition.VerticalOffset)
					{
						this.m_scrollPosition.VerticalOffset = this.m_previewWindow.m_imageViewer.ScrollableHeight;
					}

					this.m_previewWindow.m_innerPanel.IsVerticalOffsetChanged = true;
					this.m_previewWindow.m_innerPanel.SetVerticalOffset(this.m_scrollPosition.VerticalOffset);

					this.m_scrollPosition = null;
				}
				else
				{
					// Without a pending position, an offset past the end is pulled back to the
					// scrollable height.
					if (this.m_previewWindow.m_imageViewer.ScrollableHeight < this.m_previewWindow.m_imageViewer.VerticalOffset)
					{
						this.m_previewWindow.m_innerPanel.SetVerticalOffset(this.m_previewWindow.m_imageViewer.ScrollableHeight);
					}
				}
			}
			//アプリケーションが利用出来るメモリ量を超えた場合発生するのでException.
			catch (OutOfMemoryException exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
			}
			catch (Exception exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
				CDtDefines.Logger.LogPerformanceEnd("PreviewDownloadFileCommand");
			}
		}

		#endregion

		#region イメージ・プレビュー制御

		/// <summary>
		/// サイズ変更イベントハンドラー
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void sizeChangedHandler(object sender, SizeChangedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// Resizes during a render are ignored; the render that is running uses the pane
				// size captured when it started.
				if (this.m_pluginBusy)
				{
					return;
				}

				//プレビュー表示データ情報
				CDtShowPreviewData previewData = this.m_previewWindow.PreviewData;
				// Only the page-preview viewer with a wrapper, a page and a file path reacts to
				// resizing.
				if (previewData == null)
				{
					return;
				}

				//表示対象外ならスキップ
				if (!DtPreviewViewerType.PagePreview.Equals(previewData.PreviewViewerType))
				{
					return;
				}

				// Page 0 or an empty path means no page is shown yet.
				if (previewData.Wrapper == null || this.CurrentPage == 0 || string.IsNullOrEmpty(previewData.FilePath))
				{
					return;
				}

				//サイズ変更を行った時はインスタンスの値も更新する
				if (this.m_previewWindow.PreviewData != null)
				{
					// The new render size is stored in PreviewPaneSize, which every sizing
					// calculation reads.
					this.m_previewWindow.PreviewData.PreviewPaneSize = this.m_previewWindow.RenderSize;
				}

				//表示画像情報を更新する。
				if (this.Magnification == DtZoomSettingType.Zoom0)
				{
					// In fixed-zoom mode the image does not change with the pane, so only the
					// layout is redone, keeping the page-relative offsets.
					this.PreviewData.UsePageOffset = true;
					this.setPagePreviewArea(true);

					return;
				}

				Size paneSize = new Size(previewData.PreviewPaneSize.Width, previewData.PreviewPaneSize.Height);

				// In the fit modes the zoom follows the pane, and a cached bitmap at the new zoom
				// is reused when one exists.
				int zoom = this.getCurrentZoomValue();
				CDtPreviewBitmapData cachedBitmapData = this.getCacheBitmapData(this.CurrentPage, zoom);
				if (cachedBitmapData == null)
				{
					// On a cache miss the current image is laid out without scrolling first, and a
					// render is then scheduled in two dispatcher stages.
					this.setPagePreviewArea(false);

					//キャッシュが無い場合は、中身イメージを再生成する。
					Action<double, double, int, string> action = (i_paneWidth, i_paneHeight, i_changedZoom, i_filePath) =>
					{
						try
						{
							// Every resize queues its own check. A stage returns when a later
							// resize changed the pane size beyond 0.001 or the file path changed,
							// so only the latest size goes on to render.
							if (this.m_previewWindow.PreviewData == null)
							{
								//プレビュー表示データの削除処理が入った場合は何もしない
								return;
							}

							//ペインサイズやファイルが変わっている場合は何もしない
							if (CompareAt(this.m_previewWindow.PreviewData.PreviewPaneSize.Width, i_paneWidth, 0.001) != 0
									|| CompareAt(this.m_previewWindow.PreviewData.PreviewPaneSize.Height, i_paneHeight, 0.001) != 0
									|| !this.m_previewWindow.PreviewData.FilePath.Equals(i_filePath, StringComparison.OrdinalIgnoreCase))
							{
								return;
							}

							// The 300 ms pause runs on the dispatcher thread before the second
							// stage is queued.
							Thread.Sleep(300);

							// The second stage checks the same conditions again and also stops on
							// a cancel request.
							Action<double, double, int, string> action2 = (i_width, i_height, i_zoom, i_path) =>
							{
								if (this.m_previewWindow.PreviewData == null)
								{
									//プレビュー表示データの削除処理が入った場合は何もしない
									return;
								}

								//上記Sleep中に、ファイル、ペインサイズの情報が変更されている可能性があるので、中断
								if (CompareAt(this.m_previewWindow.PreviewData.PreviewPaneSize.Width, i_width, 0.001) != 0
									|| CompareAt(this.m_previewWindow.PreviewData.PreviewPaneSize.Height, i_height, 0.001) != 0
									|| !this.m_previewWindow.PreviewData.FilePath.Equals(i_path, StringComparison.OrdinalIgnoreCase))
								{
									return;
								}

								// The preview data is read again here because it may have been
								// cleared while the stage was queued.
								CDtShowPreviewData previewDataFix = this.m_previewWindow.PreviewData;
								if (previewDataFix == null || previewDataFix.PreviewCancelRequest)
								{
									return;
								}

								string documentFilePath = previewDataFix.FilePath;
								string saveFilePath = previewDataFix.SaveFilePath;
								string libraryFilePath = previewDataFix.LibraryFilePath;
								int pageNum = this.CurrentPage;

								//ドキュメント情報とプレビュー用情報を更新する。
								if (this.m_previewWindow.PreviewData != null)
								{
									this.m_previewWindow.PreviewData.PreviewPaneZoom = i_zoom;
								}

								// The render runs right here on the UI thread rather than on the
								// worker, so getBitmapDataAndDisplay displays through its direct
								// branch.
								CDtIpcResultData resultData = this.getBitmapDataAndDisplay(documentFilePath, saveFilePath, libraryFilePath, pageNum, i_zoom);
								if (DtResultType.Failure.Equals(resultData.Result))
								{
									CDtDefines.Logger.LogError("bitmapSource is null");
								}
							};

							// Both stages run at Background priority, below input and rendering.
							this.m_previewWindow.Dispatcher.BeginInvoke(action2, DispatcherPriority.Background, i_paneWidth, i_paneHeight, i_changedZoom, i_filePath);
						}
						catch (Exception exception)
						{
							CDtDefines.Logger.LogErrorException(exception);
						}
					};

					// The queued values are the pane size, zoom and path at the time of this
					// resize, and the stages compare against them.
					this.m_previewWindow.Dispatcher.BeginInvoke(action, DispatcherPriority.Background, previewData.PreviewPaneSize.Width, previewData.PreviewPaneSize.Height, zoom, previewData.FilePath);
				}
				else
				{
					// The viewer and panel are hidden while the cached image is swapped in, and
					// shown again afterwards.
					this.m_previewWindow.m_innerPanel.Visibility = Visibility.Hidden;
					this.m_previewWindow.m_imageViewer.Visibility = Visibility.Hidden;

					//プレビューウィンドウの大きさとキャッシュしたイメージを作成した時のウィンドウのサイズが違う場合は、無視する。
					if ((CompareAt(previewData.PreviewPaneSize.Width, paneSize.Width, 1D) != 0
						|| CompareAt(previewData.PreviewPaneSize.Height, paneSize.Height, 1D) != 0)
						&& (DtZoomSettingType)previewData.PreviewPaneZoomType != DtZoomSettingType.Zoom0)
					{
						//イメージを作成したウィンドウサイズと現在のプレビューウィンドウサイズが異なる。

						CDtDefines.Logger.LogComment(CDtLogLevel.For_Debug, "Cache Bitmap size is different from the preview window size. at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
						CDtDefines.Logger.LogComment(CDtLogLevel.For_Debug, "preview window size={0} != now window size={1}. at {2}", paneSize, previewData.PreviewPaneSize, GetType().Name + "." + CIwLogger.GetMethodName());

						return;
					}

					// The cached bitmap is set and laid out with scrolling, as after a normal
					// render.
					this.setBitmapData(previewData.Wrapper, cachedBitmapData);
					this.setPagePreviewArea(true);
					this.m_previewWindow.m_imageViewer.Visibility = Visibility.Visible;
					this.m_previewWindow.m_innerPanel.Visibility = Visibility.Visible;
				}
			}
			catch (OutOfMemoryException exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// 左回転ボタンクリックイベントハンドラー
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void leftButtonClickHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// Rotation needs preview data and is ignored during a render.
				CDtShowPreviewData previewData = this.m_previewWindow.PreviewData;
				if (previewData == null)
				{
					return;
				}

				if (this.m_pluginBusy)
				{
					return;
				}

				// Focus is moved to the clicked button.
				this.m_previewWindow.m_controlToolBar.LeftButton.Focus();

				//イメージの回転方向を取得
				DtRotateAngleType angle = DtRotateAngleType.Rotate0;
				// Turns the view 90 degrees counter-clockwise: 0 becomes 270, 90 becomes 0, 180
				// becomes 90 and 270 becomes 180. An unknown value is logged and nothing rotates.
				switch (previewData.RotateAngleType)
				{
					case DtRotateAngleType.Rotate0:
						angle = DtRotateAngleType.Rotate270;
						break;
					case DtRotateAngleType.Rotate90:
						angle = DtRotateAngleType.Rotate0;
						break;
					case DtRotateAngleType.Rotate180:
						angle = DtRotateAngleType.Rotate90;
						break;
					case DtRotateAngleType.Rotate270:
						angle = DtRotateAngleType.Rotate180;
						break;
					default:
						CDtDefines.Logger.LogError("m_rotateAngle is invalid");
						return;
				}

				this.rotatePreview(angle);
			}
			//アプリケーションが利用出来るメモリ量を超えた場合発生するのでException.
			catch (OutOfMemoryException exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// 右回転ボタンクリックイベントハンドラー
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void rightButtonClickHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				CDtShowPreviewData previewData = this.m_previewWindow.PreviewData;
				if (previewData == null)
				{
					return;
				}

				if (this.m_pluginBusy)
				{
					return;
				}

				this.m_previewWindow.m_controlToolBar.RightButton.Focus();

				//イメージの回転方向を取得
				DtRotateAngleType angle = DtRotateAngleType.Rotate0;
				// Turns the view 90 degrees clockwise: 0 becomes 90, 90 becomes 180, 180 becomes
				// 270 and 270 becomes 0.
				switch (previewData.RotateAngleType)
				{
					case DtRotateAngleType.Rotate0:
						angle = DtRotateAngleType.Rotate90;
						break;
					case DtRotateAngleType.Rotate90:
						angle = DtRotateAngleType.Rotate180;
						break;
					case DtRotateAngleType.Rotate180:
						angle = DtRotateAngleType.Rotate270;
						break;
					case DtRotateAngleType.Rotate270:
						angle = DtRotateAngleType.Rotate0;
						break;
					default:
						CDtDefines.Logger.LogError("m_rotateAngle is invalid");
						return;
				}

				this.rotatePreview(angle);
			}
			//アプリケーションが利用出来るメモリ量を超えた場合発生するのでException.
			catch (OutOfMemoryException exception)
			{
				CDtDefines.Logger.LogErrorException(exception);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// プレビューを回転する。
		/// </summary>
		/// <param name="i_nextAngle">回転方向</param>
		private void rotatePreview(DtRotateAngleType i_nextAngle)
		{
			// The angle is stored first because the fit-zoom calculation swaps the page width and
			// height for 90 and 270.
			this.PreviewData.RotateAngleType = i_nextAngle;

			Size paneSize = new Size(this.PreviewData.PreviewPaneSize.Width, this.PreviewData.PreviewPaneSize.Height);

			// Fixed-zoom mode keeps the stored percentage.
			int zoom = this.PreviewData.PreviewPaneZoom;

			// In the fit modes the zoom is recomputed for the rotated page size and stored.
			if (this.Magnification != DtZoomSettingType.Zoom0)
			{
				zoom = this.getCurrentZoomValue();
				this.PreviewData.PreviewPaneZoom = zoom;
			}

			// The view model's angle rotates the shown image; the cached bitmap itself is not
			// re-rendered.
			this.m_previewViewModel.RotateAngle = (int)i_nextAngle;

			// The cache key does not include rotation, so a cached bitmap at the resulting zoom is
			// reused. If there is none, a full render is requested.
			CDtPreviewBitmapData cachedBitmapData = this.getCacheBitmapData(this.CurrentPage, zoom);
			if (cachedBitmapData == null)
			{
				this.RequestPreviewDisplay(true);
				return;
			}

			// 回転前のイメージデータコレクトガベージ
			CDtViewUtility.CollectGarbageCollection();

			// The display is attempted up to three times on OutOfMemoryException, with a
			// collection and a 100 ms sleep between tries. The third failure is rethrown.
			for (int i = 0; i < 3; i++)
			{
				// A pane size change of more than one pixel outside fixed-zoom mode ends the
				// attempts without showing anything.
				try
				{
					//プレビューウィンドウの大きさとキャッシュしたイメージを作成した時のウィンドウのサイズが違う場合は、無視する。
					if ((CompareAt(this.PreviewData.PreviewPaneSize.Width, paneSize.Width, 1D) != 0
						|| CompareAt(this.PreviewData.PreviewPaneSize.Height, paneSize.Height, 1D) != 0)
						&& (DtZoomSettingType)this.PreviewData.PreviewPaneZoomType != DtZoomSettingType.Zoom0)
					{
						//イメージを作成したウィンドウサイズと現在のプレビューウィンドウサイズが異なる。

						CDtDefines.Logger.LogComment(CDtLogLevel.For_Debug, "Cache Bitmap size is different from the preview window size. at {0}", GetType().Name + "." + CIwLogger.GetMethodName());
						CDtDefines.Logger.LogComment(CDtLogLevel.For_Debug, "preview window size={0} != now window size={1}. at {2}", paneSize, this.PreviewData.PreviewPaneSize, GetType().Name + "." + CIwLogger.GetMethodName());

						break;
					}

					// A successful display breaks out of the retry loop at once.
					this.setBitmapData(PreviewData.Wrapper, cachedBitmapData);
					this.setPagePreviewArea(true);

					break;
				}
				catch (OutOfMemoryException)
				{
					// Memory is collected before the retry or the rethrow.
					CDtViewUtility.CollectGarbageCollection();
					if (3 <= i + 1)
					{
						throw;
					}

					Thread.Sleep(100);
					continue;
				}
			}
		}

		#endregion

		#region 個ページ単位で回転

		/// <summary>
		/// ボタン（左90度回転）のクリックイベントハンドラー
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">オブジェクト</param>
		private void rotateLeftPageButtonClickHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// Per-page rotation is handed off as a PDF command id; it does not change the
				// preview angle here.
				CDtBrowserProcessManager.ExecutePdfCommand((int)DtCommandId.PdfRotateLeft);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// ボタン（右90度回転）のクリックイベントハンドラー
		/// </summary>
		/// <param name="sender">イベント送信元</param>
		/// <param name="e">オブジェクト</param>
		private void rotateRightPageButtonClickHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// Per-page rotation to the right is handed off as a PDF command id as well.
				CDtBrowserProcessManager.ExecutePdfCommand((int)DtCommandId.PdfRotateRight);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		#endregion

		#region ページ切り替え処理

		/// <summary>
		/// ページテキストフォーカス時のキー入力イベントハンドラー
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void pageTextKeyDownHandler(object sender, KeyEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// Only the Return key commits the typed page.
				if (!Key.Return.Equals(e.Key))
				{
					return;
				}

				//TextboxにFocusが当たっていない場合は対象外とする。
				TextBox currentPageText = sender as TextBox;
				// The key is ignored unless the text box itself has focus.
				if (!currentPageText.IsFocused)
				{
					return;
				}

				// The typed text is read before any checks.
				string targetPageString = currentPageText.Text;

				try
				{
					//グラブ中は、ページ移動しない
					if (this.m_previewWindow.IsDuringGrab)
					{
						// During a grab the text is reset to the current page and no page change
						// happens.
						this.m_previewWindow.m_controlToolBar.CurrentPageText.Visibility = Visibility.Visible;
						string currentPage = this.CurrentPage.ToString(Thread.CurrentThread.CurrentCulture);
						this.m_previewWindow.m_controlToolBar.CurrentPageText.Text = currentPage;
						return;
					}

					// The text is parsed with the current culture. Values below 1, above the
					// total, or equal to the current page reset the text. Example: with 12 pages,
					// "15" and "0" reset it, "5" moves to page 5, and "abc" lands in the
					// FormatException handler below.
					int targetPage = Convert.ToInt32(targetPageString, Thread.CurrentThread.CurrentCulture);
					if ((targetPage < 1) || ((null != this.m_previewWindow.PreviewData) && (this.m_previewWindow.PreviewData.TotalPage < targetPage)) || (targetPage == this.CurrentPage))
					{
						this.m_previewWindow.m_controlToolBar.CurrentPageText.Visibility = Visibility.Visible;
						string currentPage = this.CurrentPage.ToString(Thread.CurrentThread.CurrentCulture);
						this.m_previewWindow.m_controlToolBar.CurrentPageText.Text = currentPage;
						return;
					}

					//グラブでしていた状況を移動後に初期化する。
					PreviewData.UsePageOffset = true;

					// UsePageOffset is set just before, so the new page starts from the stored
					// page-relative offsets.
					this.CurrentPage = targetPage;

					this.RequestPreviewDisplay(true);
				}
				catch (FormatException exception)
				{
					// A non-numeric or overflowing entry resets the text to the current page.
					CDtDefines.Logger.LogErrorException(exception);

					//例外が発生した場合は、元の画面表示にもどす
					this.m_previewWindow.m_controlToolBar.CurrentPageText.Visibility = Visibility.Visible;
					string currentPage = this.CurrentPage.ToString(Thread.CurrentThread.CurrentCulture);
					this.m_previewWindow.m_controlToolBar.CurrentPageText.Text = currentPage;
				}
				catch (OverflowException exception)
				{
					CDtDefines.Logger.LogErrorException(exception);

					//数値が範囲外の場合はここに入ってくる
					//例外が発生した場合は、元の画面表示にもどす
					this.m_previewWindow.m_controlToolBar.CurrentPageText.Visibility = Visibility.Visible;
					string currentPage = this.CurrentPage.ToString(Thread.CurrentThread.CurrentCulture);
					this.m_previewWindow.m_controlToolBar.CurrentPageText.Text = currentPage;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// ページテキストからフォーカスを外れた際のイベントハンドラー
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void pageTextKeyboardFocusedChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// The property value is compared as text. Losing focus resets the box to the
				// current page, so typing that was never committed is dropped.
				string currentKeyboardFocused = e.NewValue.ToString();
				if ("True".Equals(currentKeyboardFocused))
				{
					return;
				}

				try
				{
					//フォーカスが当たっていない状態で以下を処理する
					this.m_previewWindow.m_controlToolBar.CurrentPageText.Visibility = Visibility.Visible;
					// This is the same reset as in the key handler.
					string currentPage = this.CurrentPage.ToString(Thread.CurrentThread.CurrentCulture);
					this.m_previewWindow.m_controlToolBar.CurrentPageText.Text = currentPage;
				}
				catch (FormatException exception)
				{
					CDtDefines.Logger.LogErrorException(exception);

					//例外が発生した場合は、元の画面表示にもどす
					this.m_previewWindow.m_controlToolBar.CurrentPageText.Visibility = Visibility.Visible;
					string currentPage = this.CurrentPage.ToString(Thread.CurrentThread.CurrentCulture);
					this.m_previewWindow.m_controlToolBar.CurrentPageText.Text = currentPage;
				}
				catch (OverflowException exception)
				{
					CDtDefines.Logger.LogErrorException(exception);

					//数値が範囲外の場合はここに入ってくる
					//例外が発生した場合は、元の画面表示にもどす
					this.m_previewWindow.m_controlToolBar.CurrentPageText.Visibility = Visibility.Visible;
					string currentPage = this.CurrentPage.ToString(Thread.CurrentThread.CurrentCulture);
					this.m_previewWindow.m_controlToolBar.CurrentPageText.Text = currentPage;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName());
			}
		}

		/// <summary>
		/// ページテキストフォーカス時のイベントハンドラー
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void pageTextGotKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (e != null)
			{
				// The selection is cleared and all text is selected when focus arrives by mouse,
				// or from something other than a ToolBar. SelectAll is queued and runs after the
				// focus change.
				ToolBar oldFocus = e.OldFocus as ToolBar;

				bool isOldFocusNull = true;
				if (oldFocus != null)
				{
					isOldFocusNull = false;
				}

				// OldFocus and NewFocus are compared as references, and a ToolBar that gives up
				// focus does not count.
				if (e.NewFocus.IsMouseOver || (e.OldFocus != e.NewFocus && isOldFocusNull))
				{
					// 一度選択状態をクリア
					this.m_previewWindow.m_controlToolBar.CurrentPageText.Select(0, 0);

					//イベント実行後にできるだけ操作を妨げないようにする為BeginInvokeで実行する
					Action action = this.m_previewWindow.m_controlToolBar.CurrentPageText.SelectAll;
					// SelectAll goes through BeginInvoke so it runs after this focus event has
					// finished.
					this.m_previewWindow.Dispatcher.BeginInvoke(action);
				}

				// Shift + Tabキー かどうか
				if (Keyboard.IsKeyDown(Key.Tab) &&
					(Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) &&
					e.OldFocus is ScrollViewer &&
					e.NewFocus == this.m_previewWindow.m_controlToolBar.CurrentPageText &&
					this.m_previewWindow.EditorPreviewManager.TabOrderSettableFlg)
				{
					// Shift+Tab from a ScrollViewer into the page box hands tab-order handling to
					// the process manager, but only when the preview manager allows it.
					CDtBrowserProcessManager.SetTabOrder(FocusNavigationDirection.Previous, this.m_previewWindow.PreviewWindowType);
				}
			}
		}

		/// <summary>
		/// ページテキストフォーカス出た際のイベントハンドラー
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void pageTextLostKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (e != null)
			{
				// Tab out of the page box into a ScrollViewer is forwarded the same way, moving
				// forward.
				if (Keyboard.IsKeyDown(Key.Tab) &&
					e.NewFocus is ScrollViewer)
				{
					// Forward tab order is handed to the process manager for this preview window
					// type.
					CDtBrowserProcessManager.SetTabOrder(FocusNavigationDirection.Next, this.m_previewWindow.PreviewWindowType);
				}
			}
		}

		#endregion

		#region ズーム設定ダイアログ表示

		/// <summary>
		/// ズーム設定ボタンクリックイベントハンドラー
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void zoomSettingDialogButtonClickHandler(object sender, RoutedEventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart("CDtEditorPreviewController." + CIwLogger.GetMethodName());

				// Both fit percentages for the current page are computed for the dialog, next to
				// the current zoom type and percentage.
				var index = this.CurrentPage - 1;
				double scale = this.getStandardViewPageScale(index);
				double widthScale = this.getStandardViewWidthPageScale(index);
				var zoomData = new CDtZoomSettingArgs();
				zoomData.ZoomType = this.Magnification;
				zoomData.ZoomValue = this.PreviewData.PreviewPaneZoom;
				zoomData.PreviewWindow = m_previewWindow.PreviewWindowType;
				zoomData.IsUseStandardView = true;
				zoomData.StandardViewZoomValue = CDtEditorPreviewController.convertZoomValue(scale);
				zoomData.IsUseStandardViewWidth = true;
				zoomData.StandardViewWidthZoomValue = CDtEditorPreviewController.convertZoomValue(widthScale);

				// The dialog receives every value in one argument object.
				CDtBrowserProcessManager.ShowZoomSettingDialog(zoomData);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd("CDtEditorPreviewController." + CIwLogger.GetMethodName());
			}
		}

		#endregion

		#region カーソルキー対応

		/// <summary>
		/// 栞と付箋でキーボードフォーカス時のイベントハンドラー
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void imageViewerGotKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
		{
			//フォーカスをあてた場合
			this.IsFocusedViewer = true;
		}

		/// <summary>
		/// 栞と付箋でキーボードフォーカスがはずれた時のイベントハンドラー
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void imageViewerLostKeyboardFocusHandler(object sender, KeyboardFocusChangedEventArgs e)
		{
			// The flag is kept while a scroll position is pending, because GetScrollPosition reads
			// it to decide the focus argument of the page request.
			if (this.m_scrollPosition == null)
			{
				//フォーカスが外れた場合
				this.IsFocusedViewer = false;
			}
		}

		/// <summary>
		/// 栞と付箋の表示状態が変わった時のイベントハンドラー
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void imageViewerIsVisibleChangedHandler(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Becoming hidden closes every popup on the preview panel.
			if (e.NewValue != null && typeof(bool).Equals(e.NewValue.GetType()))
			{
				bool isShow = (bool)e.NewValue;

				//非表示になった場合はPopupを閉じる
				if (!isShow)
				{
					this.ClosePreviewPanePopup();
				}
			}
		}

		/// <summary>
		/// プレビューイメージが表示されているPanel上で開いているPopupを閉じる
		/// </summary>
		public void ClosePreviewPanePopup()
		{
			// The scroll bar getters do the lazy template lookup, so their context menus can be
			// collected even on the first call.
			ContextMenu vsbCtxMenu = null;
			ContextMenu hsbCtxMenu = null;
			ContextMenu imgCtxMenu = null;

			if (this.ImageViewerVerticalScrollBar != null)
			{
				vsbCtxMenu = this.ImageViewerVerticalScrollBar.ContextMenu;
			}

			if (this.ImageViewerHorizontalScrollBar != null)
			{
				hsbCtxMenu = this.ImageViewerHorizontalScrollBar.ContextMenu;
			}

			if (this.m_previewWindow.m_previewImage != null)
			{
				imgCtxMenu = this.m_previewWindow.m_previewImage.ContextMenu;
			}

			// The viewer's own context menu is closed directly; the other menus go to ClosePopup.
			if (this.m_previewWindow.m_imageViewer != null &&
				this.m_previewWindow.m_imageViewer.ContextMenu != null)
			{
				if (this.m_previewWindow.m_imageViewer.ContextMenu.IsOpen)
				{
					this.m_previewWindow.m_imageViewer.ContextMenu.IsOpen = false;
				}
			}

			// ClosePopup receives the scroll-bar and image menus along with the toolbar and the
			// page popup data.
			CDtPreviewUtility.ClosePopup(
				vsbCtxMenu, hsbCtxMenu, imgCtxMenu, this.m_previewWindow.m_controlToolBar, this.m_previewWindow.PagePopupData);
		}

		#endregion

		#region マウスホイールイベント

		/// <summary>
		/// マウスホイールイベントのイベントハンドラー
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void imageViewerMouseWheelEventHandler(object sender, MouseWheelEventArgs e)
		{
			//Ctrlキー以外をおされた状態の場合は対象外
			if (!Keyboard.Modifiers.Equals(ModifierKeys.Control))
			{
				return;
			}

			//差分が、0の場合は処理しない。
			if (e.Delta == 0)
			{
				return;
			}

			// Only the exact Control modifier with a non-zero delta gets here; the event is marked
			// handled so the viewer does not scroll as well.
			e.Handled = true;

			//マウスホイールの値が0より大きい場合は、ズームイン。
			//逆の場合はズームアウト
			bool isZoomIn = 0 < e.Delta;

			// A positive delta zooms in and a negative delta zooms out, by one step each.
			this.setZoom(isZoomIn);
		}

		/// <summary>
		/// 表示倍率変更を実行する
		/// </summary>
		/// <param name="i_isZoomIn">ズームインか</param>
		private void setZoom(bool i_isZoomIn)
		{
			// Zooming needs preview data.
			var previewData = this.m_previewWindow.PreviewData;
			if (previewData == null)
			{
				return;
			}

			// The step is 10 percentage points, clamped to 5–200 and then to the toolbar's
			// maximum. Example: 195 becomes 200, or 150 when the maximum is 150; 8 zooming out
			// becomes 5. A value that does not change returns without any command.
			var rate = previewData.PreviewPaneZoom;

			//ズームイン
			if (i_isZoomIn)
			{
				rate += 10;
			}
			//ズームアウト
			else
			{
				rate -= 10;
			}

			//最小と最大はそろえる
			if (rate < 5)
			{
				rate = 5;
			}
			else if (rate > 200)
			{
				rate = 200;
			}

			//最大はPreviewToolBarで管理する最大の値にそろえる
			if (rate > this.m_previewWindow.m_controlToolBar.ZoomSliderData.MaxZoomRate)
			{
				// The toolbar's maximum is applied after the fixed range.
				rate = this.m_previewWindow.m_controlToolBar.ZoomSliderData.MaxZoomRate;
			}

			//値が変わっていない場合は更新しない。
			if (rate == previewData.PreviewPaneZoom)
			{
				return;
			}

			//フォーカスが栞と付箋やツールバーにない場合は栞と付箋にフォーカスをあてる
			if (!this.m_previewWindow.m_imageViewer.IsKeyboardFocusWithin
				&& !this.m_previewWindow.m_controlToolBar.IsKeyboardFocusWithin)
			{
				// When neither the viewer nor the toolbar holds keyboard focus, focus is queued to
				// move to the viewer at Send priority.
				this.m_previewWindow.Dispatcher.BeginInvoke(
					new Action(() =>
					{
						Keyboard.Focus(this.m_previewWindow.m_imageViewer);
					}),
					DispatcherPriority.Send);
			}

			// The percentage is sent as a string through the WPF Zoom navigation command.
			// ExecuteZoom reads a string parameter in the same form.
			string zoomPercentage = rate.ToString(Thread.CurrentThread.CurrentCulture);
			NavigationCommands.Zoom.Execute(zoomPercentage, null);
		}

		#endregion

		/// <summary>
		/// 表示倍率を変更する
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		public void ExecuteZoom(object sender, ExecutedRoutedEventArgs e)
		{
			// The command is ignored without event arguments, preview data or a parameter.
			if (e == null)
			{
				return;
			}

			var previewData = this.m_previewWindow.PreviewData;
			if (previewData == null)
			{
				return;
			}

			// The parameter must be a string, parsed with the invariant culture.
			string zoomPercentage = e.Parameter as string;
			if (string.IsNullOrEmpty(zoomPercentage))
			{
				return;
			}

			// Codes 1 and 2 select the fit modes: 1 is page width (Zoom101) and 2 is whole page
			// (Zoom100), both computed for the current page. Any other value is a fixed
			// percentage.
			int targetZoom = Convert.ToInt32(zoomPercentage, CultureInfo.InvariantCulture);

			DtZoomSettingType zoomType = DtZoomSettingType.Undefined;
			// Undefined left after the branches means nothing changes.
			int realTargetZoom = 0;
			if (targetZoom == 0)
			{
				// 0の場合は処理しない
				return;
			}
			else if (targetZoom == 1)
			{
				// The page-width fit gives the percentage actually shown.
				zoomType = DtZoomSettingType.Zoom101;
				var scale = this.getStandardViewWidthPageScale(this.CurrentPage - 1);
				realTargetZoom = CDtEditorPreviewController.convertZoomValue(scale);
			}
			else if (targetZoom == 2)
			{
				zoomType = DtZoomSettingType.Zoom100;
				var scale = this.getStandardViewPageScale(this.CurrentPage - 1);
				realTargetZoom = CDtEditorPreviewController.convertZoomValue(scale);
			}
			else if (this.Magnification != DtZoomSettingType.Zoom0 || previewData.PreviewPaneZoom != targetZoom)
			{
				// A fixed percentage applies unless fixed mode already uses that value. Example:
				// "150" while fixed at 150 stays Undefined and returns, while "150" in whole-page
				// mode switches to Zoom0 at 150.
				zoomType = DtZoomSettingType.Zoom0;
				realTargetZoom = targetZoom;
			}

			// 無変化
			if (zoomType.Equals(DtZoomSettingType.Undefined))
			{
				return;
			}

			// 倍率指定で倍率が0の場合は処理しない
			if (zoomType.Equals(DtZoomSettingType.Zoom0) && realTargetZoom == 0)
			{
				return;
			}

			if (previewData.PreviewCancelRequest)
			{
				//キャンセル要求中は、表示対象外とする。
				this.ClosePreviewPanePopup();
			}
			else
			{
				// During a cancel request only the popups are closed.
				string documentFilePath = previewData.FilePath;
				string saveFilePath = previewData.SaveFilePath;
				string libraryFilePath = previewData.LibraryFilePath;
				var pageNum = this.CurrentPage;

				// 表示倍率取得
				if (this.m_previewWindow.PreviewData != null)
				{
					//後処理で表示倍率が取得されるので、取得される場所で値を更新しておく
					this.Magnification = zoomType;
					// The type and percentage are stored before rendering, because the render path
					// and setPagePreviewArea read them back from PreviewData.
					this.m_previewWindow.PreviewData.PreviewPaneZoom = realTargetZoom;
				}

				// The render runs synchronously on the calling thread and displays through
				// getBitmapDataAndDisplay.
				var resultData = this.getBitmapDataAndDisplay(documentFilePath, saveFilePath, libraryFilePath, pageNum, realTargetZoom);

				if (DtResultType.Failure.Equals(resultData.Result) || DtResultType.Cancel.Equals(resultData.Result))
				{
					//プレビュー表示データをクリアする
					this.initializePluginInformation(true);

					if (DtResultType.Failure.Equals(resultData.Result) && string.IsNullOrEmpty(resultData.ErrorMessageID))
					{
						CDtBrowserProcessManager.DisplayMessage(DtDisplayMessageType.CreatePreviewErr, previewData.FilePath, this.m_previewWindow.PreviewWindowType);
					}
				}
			}
		}

		/// <summary>
		/// ページの表示倍率を変更する
		/// </summary>
		/// <param name="i_magnification">表示方法</param>
		/// <param name="i_zoom">表示倍率</param>
		public void ChangePageZoomEventHandler(DtZoomSettingType i_magnification, int i_zoom)
		{
			// Subscribers receive a List<int> as the sender: the zoom type as an int first, then
			// the percentage. The event is raised without a null check.
			var data = new List<int>();
			data.Add((int)i_magnification);
			data.Add(i_zoom);

			// This runs at the end of every setPagePreviewArea.
			this.ChangePageZoom(data, EventArgs.Empty);
		}

		/// <summary>
		/// 待機中に表示されるタイマイベント
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">イベント引数</param>
		private void loadingTimerTickHandler(object sender, EventArgs e)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName());

				// The timer is stopped on every tick, so it fires once per start.
				if (this.m_loadingTimer != null && this.m_loadingTimer.IsEnabled)
				{
					this.m_loadingTimer.Stop();
				}

				// The indicator is shown only when a render is still running and no placeholder
				// page is already on screen.
				if (this.m_pluginBusy && !this.m_previewViewModel.IsTemporaryPage)
				{
					// ローディング表示
					CDtDefines.Logger.LogComment(15u, "m_loading is Visible");
					this.m_previewWindow.m_loading.Visibility = Visibility.Visible;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "pluginBusy = {0}", this.m_pluginBusy);
			}
		}

		#endregion

		#region プレビュー・イメージ表示制御に関連する共通処理

		/// <summary>
		/// 現在の表示実倍率を得る
		/// </summary>
		/// <returns>表示実倍率</returns>
		private int getCurrentZoomValue()
		{
			// The zoom follows the current page; getPageScale picks the scale by zoom type.
			int index = this.CurrentPage - 1;
			double scale = this.getPageScale(index);
			return CDtEditorPreviewController.convertZoomValue(scale);
		}

		/// <summary>
		/// 整数表示用の表示率に変更
		/// </summary>
		/// <param name="i_scale">倍率</param>
		/// <returns>表示率</returns>
		private static int convertZoomValue(double i_scale)
		{
			// The scale is turned into a whole percentage with Math.Round, which rounds halves to
			// even. Example: 0.8567 becomes 86 and 0.125 becomes 12.
			return (int)Math.Round(i_scale * 100);
		}

		/// <summary>
		/// 指定したページの表示倍率を得る
		/// </summary>
		/// <param name="i_pageIndex">ページのインデックス</param>
		/// <returns>ページ倍率</returns>
		private double getPageScale(int i_pageIndex)
		{
			// Zoom100 is whole page and Zoom101 is page width; every other type uses the stored
			// percentage.
			double result = 0D;

			if (this.Magnification == DtZoomSettingType.Zoom100)
			{
				result = this.getStandardViewPageScale(i_pageIndex);
			}
			else if (this.Magnification == DtZoomSettingType.Zoom101)
			{
				result = this.getStandardViewWidthPageScale(i_pageIndex);
			}
			else
			{
				result = this.getSelectPageScale();
			}

			return result;
		}

		/// <summary>
		/// 標準（全体）表示時の倍率を得る
		/// </summary>
		/// <param name="i_pageIndex">標準表示計算用のページインデックス(0～)</param>
		/// <returns>倍率</returns>
		private double getStandardViewPageScale(int i_pageIndex)
		{
			// The page size already accounts for rotation.
			Size targetPageSize = this.getRotateOriginalPageSize(i_pageIndex, DtZoomSettingType.Zoom100);

			// 余白を除いた表示領域
			double viewWidth = this.LayoutCalculationViewWidth - CDtEditorPreviewController.IMAGEMARGIN_WIDTH;
			// The margins, 5 pixels on each side, are removed from both axes.
			double viewHeight = this.LayoutCalculationViewHeight - CDtEditorPreviewController.IMAGEMARGIN_HEIGHT;

			// 複数ページの場合は、縦スクロールバーの表示幅を差し引いた状態で計算する
			if (1 < this.PreviewData.TotalPage)
			{
				viewWidth -= SystemParameters.VerticalScrollBarWidth;
			}

			// The smaller of the two ratios makes the whole page fit. Example: view 810x630 with
			// multiple pages loses a scroll bar (17, for instance) to give 793 wide; an A4-sized
			// page of 595x842 gives min(1.3328, 0.7482), floored to 0.74.
			double scaleWidth = viewWidth / targetPageSize.Width;
			double scaleHeight = viewHeight / targetPageSize.Height;
			double scale = Math.Min(scaleWidth, scaleHeight);

			// 最小倍率、最大倍率の範囲に収める
			double minZoomRate = 0.05;
			// The scale is clamped between 5 % and the lower of 200 % and the toolbar maximum. The
			// floor to whole percent keeps the page size and its origin consistent.
			double maxZoomRate = Math.Min(200D, this.m_previewWindow.m_controlToolBar.ZoomSliderData.MaxZoomRate) * 0.01;
			if (scale < minZoomRate)
			{
				scale = minZoomRate;
			}
			else if (maxZoomRate < scale)
			{
				scale = maxZoomRate;
			}

			// 全体表示時はスケールで切り捨てて、表示するページのサイズと表示の起点の整合をとって描画にずれが出ないようにする
			return Math.Floor(scale * 100) * 0.01;
		}

		/// <summary>
		/// 標準（ページ幅）表示時の倍率を得る
		/// </summary>
		/// <param name="i_pageIndex">標準表示計算用のページインデックス(0～)</param>
		/// <returns>倍率</returns>
		private double getStandardViewWidthPageScale(int i_pageIndex)
		{
			// isScrollWidth records whether a vertical bar was already allowed for.
			bool isScrollWidth = false;

			// Page width fit uses the rotated page size with sticky-note height mixed in.
			Size targetPageSize = this.getRotateOriginalPageSize(i_pageIndex, DtZoomSettingType.Zoom101);

			// 余白を除いた表示領域
			double viewWidth = this.LayoutCalculationViewWidth - CDtEditorPreviewController.IMAGEMARGIN_WIDTH;

			// 複数ページの場合は、縦スクロールバーの表示幅を差し引いた状態で計算する
			double viewHeight = this.LayoutCalculationViewHeight - CDtEditorPreviewController.IMAGEMARGIN_HEIGHT;
			if (1 < this.PreviewData.TotalPage)
			{
				viewWidth -= SystemParameters.VerticalScrollBarWidth;
				isScrollWidth = true; // 複数ページはスクロールバーを考慮した状態で計算している
			}

			// ページ幅を指定して全体が見えない状態（縦にスクロールが必要）
			double scale = viewWidth / targetPageSize.Width;
			// A single page that overflows vertically at width fit gets the vertical bar's width
			// subtracted, and the scale is recomputed. Example: view 810x630 and a 595x842 page
			// give 1.361 and a height of 1146, above 630, so (810-17)/595 = 1.3328, floored to
			// 1.33.
			if (!isScrollWidth && viewHeight < (targetPageSize.Height * scale))
			{
				// 縦スクロールバーの表示幅を考慮して再計算する
				viewWidth -= SystemParameters.VerticalScrollBarWidth;
				scale = viewWidth / targetPageSize.Width;
			}

			// 最小倍率、最大倍率の範囲に収める
			double minZoomRate = 0.05;
			double maxZoomRate = Math.Min(200D, this.m_previewWindow.m_controlToolBar.ZoomSliderData.MaxZoomRate) * 0.01;
			if (scale < minZoomRate)
			{
				scale = minZoomRate;
			}
			else if (maxZoomRate < scale)
			{
				scale = maxZoomRate;
			}

			// 全体表示時はスケールで切り捨てて、表示するページのサイズと表示の起点の整合をとって描画にずれが出ないようにする
			return Math.Floor(scale * 100) * 0.01;
		}

		/// <summary>
		/// 表示倍率で指定しているスケールを得る
		/// </summary>
		/// <returns>スケール</returns>
		private double getSelectPageScale()
		{
			// Fixed mode uses the stored percentage as a scale: 150 becomes 1.5.
			return this.PreviewData.PreviewPaneZoom * 0.01;
		}

		/// <summary>
		/// 回転により縦横が入れ替わるか
		/// </summary>
		/// <returns>90度、270度の場合はtrue</returns>
		private bool isChangePreviewDirection()
		{
			// Only 90 and 270 swap width and height.
			bool result = false;

			switch (this.PreviewData.RotateAngleType)
			{
				case DtRotateAngleType.Rotate90:
				case DtRotateAngleType.Rotate270:
					result = true;
					break;
			}

			return result;
		}

		/// <summary>
		/// 向き（回転角）に応じて、ページサイズを回転する。
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス(0～)</param>
		/// <param name="i_zoomType">表示方法</param>
		/// <returns>回転を加味したページサイズ</returns>
		private Size getRotateOriginalPageSize(int i_pageIndex, DtZoomSettingType i_zoomType)
		{
			// Whole-page fit uses the bare page size, swapped for 90 and 270.
			var result = new Size();

			// swapが必要か(90度、270度)
			Size pageSize = this.PreviewData.GetPageSize(i_pageIndex);
			// The swap flag is also used to pick axes in the page-width case.
			bool isChangeDirection = this.isChangePreviewDirection();

			switch (i_zoomType)
			{
				case DtZoomSettingType.Zoom100:
					break;

				case DtZoomSettingType.Zoom101:
					// With sticky notes, page width fit keeps one axis from the page and takes the
					// other from the sticky-note page size.
					var stickyNoteSizePair = this.PreviewData.GetStickyNotePageSize(i_pageIndex);
					if (!stickyNoteSizePair.IsEmpty)
					{
						// 付箋ページはswap処理不要(処理済み)
						var w = isChangeDirection ? stickyNoteSizePair.Width : pageSize.Width;
						var h = isChangeDirection ? pageSize.Height : stickyNoteSizePair.Height;
						pageSize = new Size(w, h);
					}

					break;

				case DtZoomSettingType.Zoom0:
				default:
					// In fixed mode the whole sticky-note page size replaces the page size when it
					// is not empty, and is then swapped if rotated.
					var pair = this.PreviewData.GetStickyNotePageSize(i_pageIndex);
					if (!pair.IsEmpty)
					{
						// 付箋ページはswap処理不要(処理済み)
						pageSize = pair;
					}

					break;
			}

			// For 90 and 270 the width and height are exchanged.
			if (isChangeDirection)
			{
				result = new Size(pageSize.Height, pageSize.Width); // 横向き縦向き切り替え
			}
			else
			{
				result = pageSize;
			}

			return result;
		}

		/// <summary>
		/// プレビュー可動域として利用する大きさの値
		/// </summary>
		/// <param name="i_pageIndex">ページインデックス(0～)</param>
		/// <returns>プレビュー可動域</returns>
		private Size getPreviewTargetSize(int i_pageIndex)
		{
			// The size is rounded up to whole pixels. Example: 595x842 at 0.74 gives 440.3 and
			// 623.08, so 441x624.
			Size originalPageSize = this.getRotateOriginalPageSize(i_pageIndex, this.Magnification);

			double scale = getPageScale(i_pageIndex);
			// Ceiling keeps a partial pixel inside the scroll range.
			double width = Math.Ceiling(originalPageSize.Width * scale);
			double height = Math.Ceiling(originalPageSize.Height * scale);

			return new Size(width, height);
		}

		/// <summary>
		/// 表示結果部に相当する大きさを得る
		/// </summary>
		/// <param name="i_pageWidth">ページ横幅</param>
		/// <param name="i_pageHeight">ページ縦幅</param>
		/// <returns>表示結果部の大きさ</returns>
		private Size getViewportSize(double i_pageWidth, double i_pageHeight)
		{
			// スクロールバーの表示有無を踏まえて、幅、高さが決まる
			double viewportWidth = this.LayoutCalculationViewWidth;
			// A vertical bar is assumed when there are several pages or the content is taller than
			// the view. A horizontal bar is assumed when the content is wider than what remains.
			// That bar can make a single page too tall, which then also costs a vertical bar.
			double viewportHeight = this.LayoutCalculationViewHeight;

			bool hasVertiBar = false;
			if (1 < this.PreviewData.TotalPage || (viewportHeight < i_pageHeight))
			{
				viewportWidth -= SystemParameters.VerticalScrollBarWidth;
				hasVertiBar = true;
			}

			// Example: a single page, view 800x600 and content 900x500 give no vertical bar, then
			// 600-17 = 583 high; 500 still fits, so the result is 800x583.
			if (viewportWidth < i_pageWidth)
			{
				viewportHeight -= SystemParameters.HorizontalScrollBarHeight;

				if (!hasVertiBar && viewportHeight < i_pageHeight)
				{
					viewportWidth -= SystemParameters.VerticalScrollBarWidth;
				}
			}

			// Both sides are floored at zero for very small panes.
			return new Size(Math.Max(0, viewportWidth), Math.Max(0, viewportHeight));
		}

		/// <summary>
		/// 全ページ分の情報を保有する
		/// </summary>
		private void makePagePreviewSizeList()
		{
			// The whole list is rebuilt from scratch on each layout, one record per page in order,
			// so a record's index equals its PageIndex.
			var totalPage = this.PreviewData.TotalPage;

			var pages = Enumerable.Range(0, totalPage);
			// The rotation flag is read once for all pages.
			var isChangeDirection = this.isChangePreviewDirection();

			this.m_pageSizeData = new List<CDtPagePreviewSizeData>();

			// In whole-page mode every page takes exactly one viewport, computed for an empty page
			// so only the multi-page bar counts. Its bottom border therefore equals its top.
			if (this.Magnification == DtZoomSettingType.Zoom100)
			{
				// 表示結果部の切り捨て前の大きさ
				var viewportSize = this.getViewportSize(0D, 0D);

				var top = 0D;
				foreach (var pageIndex in pages)
				{
					var data = new CDtPagePreviewSizeData(pageIndex);
					// The viewport is used as both the preview and the viewport size.
					data.UpdatePreviewSize(viewportSize, viewportSize, isChangeDirection);
					data.UpdateTopPageOffset(top);

					this.m_pageSizeData.Add(data);

					// The tops are accumulated from the scrollable heights. Example: three pages
					// with a 700-high viewport get tops 0, 700 and 1400.
					top += data.ScrollableSize.Height;
				}
			}
			else
			{
				var top = 0D;
				foreach (var pageIndex in pages)
				{
					// Other modes use each page's scaled size plus the 10-pixel margins, with a
					// viewport sized for that page.
					var targetSize = this.getPreviewTargetSize(pageIndex);

					// Example: a 441x624 target becomes 451x634.
					var pageSize = new Size(targetSize.Width + IMAGEMARGIN_WIDTH, targetSize.Height + IMAGEMARGIN_HEIGHT);
					var viewportSize = this.getViewportSize(pageSize.Width, pageSize.Height);

					var data = new CDtPagePreviewSizeData(pageIndex);
					data.UpdatePreviewSize(pageSize, viewportSize, isChangeDirection);
					data.UpdateTopPageOffset(top);

					this.m_pageSizeData.Add(data);

					top += data.ScrollableSize.Height;
				}
			}
		}

		/// <summary>
		/// ページ単位情報を備えた一覧から、対象を指定ページを抽出する
		/// </summary>
		/// <param name="i_pageIndex">抽出対象ページのインデックス</param>
		/// <returns>サイズ情報</returns>
		private CDtPagePreviewSizeData getSizeData(int i_pageIndex)
		{
			// Returns null when the list has not been built yet, since the lifted comparison is
			// false, or when the index is not below the count.
			if (i_pageIndex < this.m_pageSizeData?.Count)
			{
				return this.m_pageSizeData[i_pageIndex];
			}

			return null;
		}

		/// <summary>
		/// 表示可能なようにオフセット値を補正する
		/// </summary>
		/// <param name="i_desiredOffset">StackPanelの測定結果の値</param>
		/// <returns>補正済みの値</returns>
		public double AdjustInPage(double i_desiredOffset)
		{
			// The offset is clamped into the current page's band in the stacked extent. Example:
			// top 900 and bottom 1100 turn 1200 into 1100 and 850 into 900.
			var result = i_desiredOffset;

			// With no file or page 0 the offset is returned unchanged.
			if (!string.IsNullOrEmpty(this.PreviewData?.FilePath) && (0 < this.CurrentPage))
			{
				var index = this.CurrentPage - 1;

				var top = 0D;
				var bottom = 0D;
				// Without size data both bounds stay 0, so any positive offset becomes 0.
				var size = this.getSizeData(index);
				if (size != null)
				{
					// topPageOffsetとBottom
					top = size.TopPageOffset;
					bottom = size.ScrollBorderBottom;
				}

				// The top bound is checked first; the bottom bound applies only when the offset is
				// not above the top.
				if (result < top)
				{
					result = top;
				}
				else if (bottom < result)
				{
					result = bottom;
				}
			}

			return result;
		}

		/// <summary>
		/// 可動域内で、スクロール対象のオフセット値を得る。
		/// </summary>
		/// <param name="i_desiredOffset">要求するオフセット値</param>
		/// <param name="i_specialScrolling">特殊スクロールか</param>
		/// <returns>要求したオフセット値に近い値</returns>
		public double GetScrollPosition(double i_desiredOffset, bool i_specialScrolling)
		{
			// The result is also kept in m_scrollPosition, so the display after the page switch
			// can apply it.
			var option = this.calculateScrollPosition(i_desiredOffset, i_specialScrolling);
			this.m_scrollPosition = option;

			// A fixed position stays on the same page: the pending position is dropped and its
			// offset returned.
			if (option.IsFixed)
			{
				var offset = option.VerticalOffset;
				this.m_scrollPosition = null;

				return offset;
			}

			//グラブ移動中はスルーする
			if (this.m_previewWindow.IsDuringGrab)
			{
				// During a grab NaN is returned and no page change is made.
				return double.NaN;
			}

			//特殊スクロール以外はスクロールを止める
			if (!i_specialScrolling)
			{
				// Normal scrolling freezes the panel until bitmapImageDisplayHandler enables it
				// again, and command states are refreshed.
				this.m_previewWindow.m_innerPanel.CanVerticallyScroll = false;
				this.m_previewWindow.m_innerPanel.CanHorizontallyScroll = false;
				CommandManager.InvalidateRequerySuggested();
			}

			bool isSpecialScrolling = i_specialScrolling;
			// The page switch happens before the request so the worker renders the new page.
			this.CurrentPage = option.PageIndex + 1;

			// Special scrolling goes through the suspend path, which can interrupt a render
			// already running.
			if (this.m_isFocusedViewer)
			{
				this.RequestPreviewDisplay(false, isSpecialScrolling);
			}
			else
			{
				this.RequestPreviewDisplay(this.m_previewWindow.IsActive, isSpecialScrolling);
			}

			return option.VerticalOffset;
		}

		/// <summary>
		/// スクロール時にオフセット値から画面位置を特定する
		/// </summary>
		/// <param name="i_desiredOffset">Panelに表示しているオフセット値</param>
		/// <param name="i_specialScrolling">特殊スクロールか</param>
		/// <returns>スクロール後の各情報（次回ページ切り替え時に利用する）</returns>
		private CDtScrollPosition calculateScrollPosition(double i_desiredOffset, bool i_specialScrolling)
		{
			// An offset far enough away picks a page from the stacked layout, and the new offset
			// is the top or bottom of that page.
			CDtScrollPosition result = null;

			// 終了処理時などのプレビューが走らないケース
			if (this.PreviewData?.PreviewCancelRequest ?? true)
			{
				// With no data, or during a cancel, the desired offset is accepted unchanged on
				// page 0.
				result = new CDtScrollPosition(0, i_desiredOffset, true);
				return result;
			}

			// The total pages and the current 0-based index drive the page choice.
			var totalPage = this.PreviewData.TotalPage; // 全ページ数
			var currentIndex = this.CurrentPage - 1;    // 現在のページインデックス
			var toPageIndex = -1;                       // 移動先ページインデックス(0～)。

			// The viewer's current offset is compared with the desired one to get the scroll
			// direction.
			var nowVerticalOffset = this.m_previewWindow.m_imageViewer.VerticalOffset; // 現在のスクロール位置
			var nextVerticalOffset = i_desiredOffset;                                   // 要求するスクロール位置

			if (double.IsNegativeInfinity(nextVerticalOffset))
			{
				// 先頭ページまで戻った
				toPageIndex = 0;
			}
			else if (double.IsPositiveInfinity(nextVerticalOffset))
			{
				// 最終ページまで進んだ
				toPageIndex = totalPage - 1;
			}
			else
			{
				// The comparison tolerance is 0.001.
				var precision = CDtEditorPreviewController.COMPARE_PRECISION;
				// Equal offsets stay on the current page; a larger desired offset scrolls forward
				// and a smaller one backward.
				var offsetComparison = CDtEditorPreviewController.CompareAt(nowVerticalOffset, nextVerticalOffset, precision);
				if (offsetComparison == 0)
				{
					toPageIndex = currentIndex;
				}
				else if (offsetComparison < 0)
				{
					// Special forward scrolling picks the page whose top is reached and never goes
					// back past the current page. Normal forward scrolling picks the first page
					// whose bottom border is not yet passed.
					if (i_specialScrolling)
					{
						// 次ページ方向に特殊スクロール
						toPageIndex = this.getOffsetPageIndex(nextVerticalOffset);
						if (toPageIndex < currentIndex)
						{
							toPageIndex = currentIndex;
						}
					}
					else
					{
						//次ページ方向に移動
						toPageIndex = this.getScrollBorderPageIndex(nextVerticalOffset);
					}
				}
				else
				{
					// Special backward scrolling uses the bottom-border search and never goes past
					// the current page. Normal backward scrolling picks the last page whose top is
					// at or above the offset.
					if (i_specialScrolling)
					{
						// 前ページ方向に特殊スクロール
						toPageIndex = this.getScrollBorderPageIndex(nextVerticalOffset);
						if (currentIndex < toPageIndex)
						{
							toPageIndex = currentIndex;
						}
					}
					else
					{
						// 前ページ方向に移動
						toPageIndex = this.getOffsetPageIndex(nextVerticalOffset);
					}
				}
			}

			// An offset before every page top (-1) or the same page means no page change.
			if (toPageIndex == -1 || currentIndex == toPageIndex)
			{
				// ページ移動なし
				result = new CDtScrollPosition(currentIndex, i_desiredOffset, true);
				return result;
			}

			// A normal scroll toward an adjacent page first snaps to the current page's edge, 0.01
			// inside, unless it is already there. Example: bottom border 1100, viewer at 1000,
			// desired 1150 gives fixed 1099.99; the next scroll moves on to the following page.
			if ((Math.Abs(toPageIndex - currentIndex) == 1) && !i_specialScrolling)
			{
				// 現在ページの先頭か末端に位置を補正する
				const double gap = 0.01;
				double offset = 0D;

				// The current page's size data gives that edge.
				var current = this.getSizeData(currentIndex);
				if (currentIndex < toPageIndex)
				{
					offset = current.ScrollBorderBottom;
					offset -= gap;
					if (nowVerticalOffset < offset)
					{
						result = new CDtScrollPosition(currentIndex, offset, true);
						return result;
					}
				}
				else
				{
					offset = current.TopPageOffset;
					offset += gap;
					if (offset < nowVerticalOffset)
					{
						result = new CDtScrollPosition(currentIndex, offset, true);
						return result;
					}
				}
			}

			// The target page is entered at its top going forward or when scrolling specially, and
			// at its bottom border going backward, so the edge nearest the old page shows.
			var to = this.getSizeData(toPageIndex);
			// Special scrolling always enters at the page top.
			if (currentIndex < toPageIndex || i_specialScrolling)
			{
				nextVerticalOffset = to.TopPageOffset;
				if (i_specialScrolling && double.IsInfinity(i_desiredOffset))
				{
					//ページ内の縦オフセット値を加味する
					nextVerticalOffset += this.PreviewData.PageVerticalOffset;
				}
			}
			else
			{
				// Going back lands on the earlier page's bottom border.
				nextVerticalOffset = to.ScrollBorderBottom;
			}

			// IsFixed false makes GetScrollPosition switch the page and request a render.
			result = new CDtScrollPosition(toPageIndex, nextVerticalOffset, false);
			return result;
		}

		/// <summary>
		/// ページ境界のスクロールを元にページを特定する
		/// </summary>
		/// <param name="i_nextVerticalOffset">境界で判定するスクロールオフセット値</param>
		/// <returns>ページ番号（0～）</returns>
		private int getScrollBorderPageIndex(double i_nextVerticalOffset)
		{
			// The pages are searched in order; -1 means the offset is beyond every bottom border.
			var result = -1;

			foreach (var item in this.m_pageSizeData)
			{
				// An offset up to the precision past the border still counts as inside that page.
				var compare = CDtEditorPreviewController.CompareAt(i_nextVerticalOffset, item.ScrollBorderBottom, CDtEditorPreviewController.COMPARE_PRECISION);
				if (compare <= 0)
				{
					result = item.PageIndex;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// ページ先頭位置を元にページを特定する
		/// </summary>
		/// <param name="i_nextVerticalOffset">比較するスクロールオフセット値</param>
		/// <returns>ページ番号（0～）</returns>
		private int getOffsetPageIndex(double i_nextVerticalOffset)
		{
			// The pages are searched from the last; -1 means the offset lies before the first
			// page's top.
			var result = -1;

			// A copy is reversed so the stored list keeps its order.
			var list = this.m_pageSizeData.ToList();
			list.Reverse();

			foreach (var item in list)
			{
				var compare = CDtEditorPreviewController.CompareAt(item.TopPageOffset, i_nextVerticalOffset, CDtEditorPreviewController.COMPARE_PRECISION);
				if (compare <= 0)
				{
					result = item.PageIndex;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// プレビュー描画情報を一旦初期化し、各ページについての情報を設定する
		/// </summary>
		/// <param name="i_isScroll">スクロールを実施するか</param>
		private void setPagePreviewArea(bool i_isScroll)
		{
			// 栞と付箋の表示Panel高さ調整
			this.updateImageViewerHeight();

			//現在の倍率の値を設定する
			this.PreviewData.PreviewPaneZoom = this.getCurrentZoomValue();

			//表示サイズを作る
			this.makePagePreviewSizeList();

			// The current and last page indices are 0-based.
			int currentPageIndex = this.CurrentPage - 1;
			int lastPageIndex = this.PreviewData.TotalPage - 1;

			var current = this.getSizeData(currentPageIndex); // 現在表示のページ
			var last = this.getSizeData(lastPageIndex);       // 最終ページ
			// The extent is as wide as the current page's scrollable width and as tall as all
			// pages stacked. Example: three pages of 900 give a height of 2700.
			var width = current.ScrollableSize.Width;         // 現在のページが収まるように調整
			// The last page's top plus its height gives the total stacked height.
			var height = last.TopPageOffset + last.ScrollableSize.Height;

			// 現在ページが横にはみ出さず、他ページがはみ出す場合は、横スクロールバーの高さを加える
			if (current.IsWidthProtrudes == false)
			{
				// When another page protrudes horizontally but the current one does not, the
				// horizontal bar's height is added to the extent.
				var isWidthProtrudesResult = this.m_pageSizeData.Where(item => item.IsWidthProtrudes == true);
				if (isWidthProtrudesResult.Any())
				{
					height += SystemParameters.HorizontalScrollBarHeight;
				}
			}

			// ページ単位のスクロールを有効にしておく
			this.m_previewWindow.m_innerPanel.SetExtentSize(new Size(width, height));

			//ビューモデルを更新
			this.m_previewViewModel.TopPageOffset = current.TopPageOffset;
			// The view model's top offset and content size locate the current page inside the
			// extent.
			this.m_previewViewModel.ContentSize = current.ScrollableSize;

			//Page単位の表示へ対応する
			this.layoutCurrentPage();

			// 表示ページの付箋単独データは削除する
			var result = this.m_previewViewModel.StickyNotePages.Where(x => x.PageIndex == currentPageIndex);
			// The page now shown drops its separate sticky-note entry.
			if (result.Any())
			{
				this.m_previewViewModel.StickyNotePages.Remove(result.First());
			}

			// The page popup follows the current page.
			this.m_previewWindow.PagePopupData.CurrentPage = this.CurrentPage;

			if (i_isScroll)
			{
				this.scrollToSpecification();
			}

			//ページの表示倍率を変更するイベントを発生する。
			this.ChangePageZoomEventHandler(Magnification, this.PreviewData.PreviewPaneZoom);
		}

		/// <summary>
		/// ページ単位のプレビューを仮表示する
		/// </summary>
		private void setTemporaryPagePreviewArea()
		{
			// The placeholder uses the page's location and size at the stored zoom. It reads size
			// data from the previous layout, so setPagePreviewArea must already have run for this
			// page count.
			int index = this.CurrentPage - 1;
			// The origin comes from the preview data's page location.
			var origin = this.PreviewData.GetPageLocation(index);
			var size = this.PreviewData.GetPageSize(index);
			this.m_previewViewModel.SetTemporaryCurrentPageData(new Rect(origin, size), this.PreviewData.PreviewPaneZoom);

			// The placeholder uses the same top offset and content size a real render would.
			var data = this.getSizeData(index);
			this.m_previewViewModel.TopPageOffset = data.TopPageOffset;
			this.m_previewViewModel.ContentSize = data.ScrollableSize;
			this.layoutCurrentPage();

			string currentPage = this.CurrentPage.ToString(Thread.CurrentThread.CurrentCulture);
			this.m_previewWindow.m_controlToolBar.CurrentPageText.Text = currentPage;
			this.m_previewWindow.PagePopupData.CurrentPage = this.CurrentPage;

			// The loading indicator is shown right away, without waiting for the timer.
			this.m_previewWindow.m_loading.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// 栞と付箋のView部の高さを調整する
		/// </summary>
		private void updateImageViewerHeight()
		{
			//値がマイナスの場合は高さ0にする
			if (this.m_previewWindow.GetPreviewPaneSize(false) - this.m_previewWindow.m_controlToolBarArea.ActualHeight < 0)
			{
				// A toolbar taller than the pane leaves the viewer at height 0.
				this.m_previewWindow.m_imageViewer.Height = 0;
				return;
			}

			// The viewer takes the pane height minus the toolbar area.
			this.m_previewWindow.m_imageViewer.Height = this.m_previewWindow.GetPreviewPaneSize(false) - this.m_previewWindow.m_controlToolBarArea.ActualHeight;
		}

		/// <summary>
		/// 表示中ページが収まるスクロール可能範囲の大きさを取得する
		/// </summary>
		/// <returns>現在のスクロール可能範囲の大きさ</returns>
		private Size getCurrentScrollableSize()
		{
			// The pixel size of the image includes any sticky-note area around the page.
			var current = this.m_previewViewModel.ImageSize;

			// Whole-page fit measures only the page on both axes. Page width fit measures the page
			// on the width axis, or the height axis when rotated. Fixed mode keeps the full image.
			if (this.Magnification == DtZoomSettingType.Zoom100)
			{
				current.Width = this.m_previewViewModel.PageBounds.Width;
				current.Height = this.m_previewViewModel.PageBounds.Height;
			}
			else if (this.Magnification == DtZoomSettingType.Zoom101)
			{
				if (this.isChangePreviewDirection())
				{
					current.Height = this.m_previewViewModel.PageBounds.Height;
				}
				else
				{
					current.Width = this.m_previewViewModel.PageBounds.Width;
				}
			}

			return current;
		}

		/// <summary>
		/// 表示中ページにおける付箋使用時の調整前原点を取得する
		/// </summary>
		/// <returns>付箋使用時の調整前原点</returns>
		private Point getCurrentOrigPageTopLeft()
		{
			// This is the page's top-left inside the image.
			var current = this.m_previewViewModel.PageBounds.TopLeft;

			if (this.Magnification == DtZoomSettingType.Zoom100)
			{
				// 付箋トリム計算済み分をリセットする
				current.X = 0D;
				current.Y = 0D;
			}
			else if (this.Magnification == DtZoomSettingType.Zoom101)
			{
				if (this.isChangePreviewDirection())
				{
					current.Y = 0D;
				}
				else
				{
					current.X = 0D;
				}
			}

			return current;
		}

		/// <summary>
		/// ページ単位で表示するための各座標情報を調整する
		/// </summary>
		private void layoutCurrentPage()
		{
			// The layout reads the current page's record from the last makePagePreviewSizeList.
			int index = this.CurrentPage - 1;
			CDtPagePreviewSizeData data = this.getSizeData(index);

			double scrollWidth = 0D;
			double scrollHeight = 0D;
			double layoutOffsetX = 0D;
			double layoutOffsetY = 0D;
			double viewportWidth = 0D;
			double viewportHeight = 0D;

			// For 90 and 270 the viewport is computed for the page and its sides are exchanged
			// back into unrotated terms.
			var isDirection = this.isChangePreviewDirection();
			if (isDirection)
			{
				// 表示領域の大きさ
				var viewportSize = this.getViewportSize(data.PreviewSize.Width, data.PreviewSize.Height);

				// The swap returns the viewport to the axes of the unrotated image.
				viewportWidth = viewportSize.Height;
				viewportHeight = viewportSize.Width;

				var previewHeight = data.PreviewSize.Height;
				var previewWidth = data.PreviewSize.Width;

				// Each side is the larger of preview and viewport on the exchanged axes.
				scrollWidth = Math.Max(previewHeight, viewportWidth);
				scrollHeight = Math.Max(previewWidth, viewportHeight);

				// Half the difference between the sides, rounded down, goes on the longer side's
				// axis and is negative. Example: 900 wide and 700 high give LayoutOffset (-100,
				// 0).
				if (scrollHeight < scrollWidth)
				{
					layoutOffsetX = Math.Floor((scrollHeight - scrollWidth) * 0.5D);
				}
				else
				{
					layoutOffsetY = Math.Floor((scrollWidth - scrollHeight) * 0.5D);
				}
			}
			else
			{
				// Unrotated pages use the record's scrollable and viewport sizes as they are.
				scrollWidth = data.ScrollableSize.Width;
				scrollHeight = data.ScrollableSize.Height;

				viewportWidth = data.ViewportSize.Width;
				viewportHeight = data.ViewportSize.Height;
			}

			// The layout size and offset go to the view model before the margins are taken off.
			this.m_previewViewModel.PageLayoutSize = new Size(scrollWidth, scrollHeight);
			this.m_previewViewModel.LayoutOffset = new Point(layoutOffsetX, layoutOffsetY);

			// The page bounds size is the page part of the image.
			Size paneSize = this.m_previewViewModel.PageBounds.Size;
			Size currentScrollableSize = this.getCurrentScrollableSize();
			Point currentOrigPageTopLeft = this.getCurrentOrigPageTopLeft();

			// 余白を加味して縦横長を調整する
			scrollWidth -= CDtEditorPreviewController.IMAGEMARGIN_WIDTH;
			// The margins are removed on both sides of both axes.
			scrollHeight -= CDtEditorPreviewController.IMAGEMARGIN_HEIGHT;
			viewportWidth -= CDtEditorPreviewController.IMAGEMARGIN_WIDTH;
			viewportHeight -= CDtEditorPreviewController.IMAGEMARGIN_HEIGHT;

			// 描画する四角と、四角を覆う部分を加味して調整する
			double left = 0D;
			double top = 0D;
			double right = 0D;
			double bottom = 0D;

			// X（横軸）
			{
				// cutSpace is the image width outside the page, and rightSpace the part right of
				// the page.
				double cutSpace = currentScrollableSize.Width - paneSize.Width;
				double nowPageX = currentOrigPageTopLeft.X;
				double rightSpace = cutSpace - nowPageX;

				// 分割画像の大きさからレイアウト調整余地を得る
				double cutGap = viewportWidth - currentScrollableSize.Width;
				// The free viewport width is split into a rounded-up left share and a rounded-down
				// right share.
				double ceilCutGap = Math.Ceiling(cutGap * 0.5);
				double floorCutGap = Math.Floor(cutGap * 0.5);
				// Any width still left over is split again so the page is centred. Example:
				// viewport 790, image 500, page 400 at x 50: shares of 145 each leave 100, so both
				// become 195, and left is max(50, 195) = 195.
				double remainCutGap = viewportWidth - (ceilCutGap + floorCutGap + paneSize.Width);
				// Only a positive remainder is added.
				if (remainCutGap > 0D)
				{
					ceilCutGap += Math.Ceiling(remainCutGap * 0.5);
					floorCutGap += remainCutGap - Math.Ceiling(remainCutGap * 0.5);
				}

				// Each side keeps at least the image's own space beside the page.
				left = Math.Max(nowPageX, ceilCutGap);
				right = Math.Max(rightSpace, floorCutGap);

				// paneSizeとのあわせこみで小さな差が出たとき対応で先頭位置をずらす
				if (nowPageX < ceilCutGap)
				{
					// When the sum exceeds the scroll width, the left side is pulled back by the
					// excess. In the example, 195 + 195 + 400 = 790 leaves no excess.
					double overSize = left + right + paneSize.Width - scrollWidth;
					if (overSize > 0D)
					{
						left -= overSize;
					}
				}
			}

			// Y(縦方向)
			{
				// The vertical axis uses the same steps with heights, top and bottom.
				double cutSpace = currentScrollableSize.Height - paneSize.Height;
				double nowPageY = currentOrigPageTopLeft.Y;
				double bottomSpace = cutSpace - nowPageY;

				// 分割画像の大きさからレイアウト調整余地を得る
				double cutGap = viewportHeight - currentScrollableSize.Height;
				double ceilCutGap = Math.Ceiling(cutGap * 0.5);
				double floorCutGap = Math.Floor(cutGap * 0.5);
				double remainCutGap = viewportHeight - (ceilCutGap + floorCutGap + paneSize.Height);
				if (remainCutGap > 0D)
				{
					ceilCutGap += Math.Ceiling(remainCutGap * 0.5);
					floorCutGap += remainCutGap - Math.Ceiling(remainCutGap * 0.5);
				}

				top = Math.Max(nowPageY, ceilCutGap);
				bottom = Math.Max(bottomSpace, floorCutGap);

				// paneSizeとのあわせこみで小さな差が出たとき対応で先頭位置をずらす
				if (nowPageY < ceilCutGap)
				{
					double overSize = top + bottom + paneSize.Height - scrollHeight;
					if (overSize > 0D)
					{
						top -= overSize;
					}
				}
			}

			// ページ描画の先頭座標を計算
			var pagePoint = new Point(left + CDtEditorPreviewController.IMAGEMARGIN, top + CDtEditorPreviewController.IMAGEMARGIN);
			// The drawing point is the left and top plus the 5-pixel margin, shifted against the
			// trimming offset.
			pagePoint.Offset(this.m_previewViewModel.TrimmingOffset.X * -1D, this.m_previewViewModel.TrimmingOffset.Y * -1D);

			// 座標の基礎をページ用に再設定
			var imagePoint = pagePoint;
			// The image point is shifted back by the page bounds so the whole image, notes
			// included, lands with its page at pagePoint.
			imagePoint.Offset(this.m_previewViewModel.PageBounds.X * -1D, this.m_previewViewModel.PageBounds.Y * -1D);

			//レイアウト用データを設定する
			this.m_previewViewModel.PageOffset = pagePoint;
			this.m_previewViewModel.ImageOffset = imagePoint;
		}

		/// <summary>
		/// 意図した表示ページ位置にスクロールする
		/// </summary>
		private void scrollToSpecification()
		{
			// The target page's record and its top-left inside the image are read first.
			int index = this.CurrentPage - 1;
			CDtPagePreviewSizeData data = this.getSizeData(index);
			Point currentOrigPageTopLeft = this.getCurrentOrigPageTopLeft();

			// スクロール前にレイアウトを更新する
			this.m_previewWindow.m_imageViewer.UpdateLayout();

			// スクロール有無設定リセット
			this.m_previewWindow.m_innerPanel.IsHorizontalOffsetChanged = false;
			// The layout update just above makes the extent and viewport current before scrolling.
			// Both changed flags are then cleared.
			this.m_previewWindow.m_innerPanel.IsVerticalOffsetChanged = false;

			// Each axis is scrolled only while the panel allows it.
			if (this.m_previewWindow.m_innerPanel.CanHorizontallyScroll)
			{
				double horizontalOffset = 0D;
				// Without UsePageOffset the raw offsets saved by the last Sharing call are used,
				// such as where a grab ended.
				if (this.PreviewData.UsePageOffset == false)
				{
					//グラブなどでプレビューを移動して、到着先のページをプレビューしたい場合は、グラブの到着先位置を使用する。
					horizontalOffset = this.PreviewData.OriginalPageHorizontalOffset;
				}
				else
				{
					// With UsePageOffset the page-relative offset is used, shifted by the page's x
					// inside the image.
					horizontalOffset = this.PreviewData.PageHorizontalOffset;

					// X（横軸）
					if (0D < currentOrigPageTopLeft.X)
					{
						horizontalOffset += currentOrigPageTopLeft.X;

						// ページ部分が表示Panelより小さい場合は、中央に寄せる
						if (this.m_previewViewModel.PageBounds.Width < data.ViewportSize.Width)
						{
							// A page narrower than the viewport is centred by subtracting half the
							// gap, rounded up.
							horizontalOffset -= Math.Ceiling((data.ViewportSize.Width - this.m_previewViewModel.PageBounds.Width) * 0.5D);
						}
					}
				}

				// The chosen offset is saved back so the next page keeps it.
				this.SharingHorizontalOffset(horizontalOffset);

				this.m_previewWindow.m_imageViewer.ScrollToHorizontalOffset(horizontalOffset);
			}

			if (this.m_previewWindow.m_innerPanel.CanVerticallyScroll)
			{
				double verticalOffset = 0D;
				// The vertical offset is chosen the same way as the horizontal one.
				if (this.PreviewData.UsePageOffset == false)
				{
					//グラブなどでプレビューを移動して、到着先のページをプレビューしたい場合は、グラブの到着先位置を使用する。
					verticalOffset = this.PreviewData.OriginalPageVerticalOffset;
				}
				else
				{
					// The page-relative vertical offset is used with UsePageOffset.
					verticalOffset = this.PreviewData.PageVerticalOffset;

					// Y(縦方向)
					if (0D < currentOrigPageTopLeft.Y)
					{
						verticalOffset += currentOrigPageTopLeft.Y;

						// ページ部分が表示Panelより小さい場合は、中央に寄せる
						if (this.m_previewViewModel.PageBounds.Height < data.ViewportSize.Height)
						{
							verticalOffset -= Math.Ceiling((data.ViewportSize.Height - this.m_previewViewModel.PageBounds.Height) * 0.5D);
						}
					}
				}

				// ページ内のスクロールレンジ上限補正
				double range = data.ScrollBorderBottom - data.TopPageOffset;
				// The offset is capped at the page's scroll range. Example: top 900 and range 200
				// turn a request of 350 into 200, scrolled to 1100.
				if (range < verticalOffset)
				{
					verticalOffset = range;
				}

				// The page-relative value is saved before the page top is added.
				this.SharingVerticalOffset(verticalOffset);

				// Adding the page top turns the page-relative offset into an extent offset.
				verticalOffset += data.TopPageOffset;

				this.m_previewWindow.m_imageViewer.ScrollToVerticalOffset(verticalOffset);
			}

			// The flag is cleared so the next display uses the saved raw offsets unless a
			// navigation sets it again.
			this.PreviewData.UsePageOffset = false;
		}

		/// <summary>
		/// 現在のページの縦オフセット値を得る
		/// </summary>
		/// <param name="i_offset">全体に対するオフセット値</param>
		/// <returns>オフセット値</returns>
		public double GetPageVerticalOffset(double i_offset)
		{
			// Converts an extent offset into one relative to the current page, rounded down. The
			// result is 0 when no page sizes are known.
			double result = 0D;

			// A null AllPageSize fails the lifted comparison.
			if (0 < this.PreviewData?.AllPageSize?.Count)
			{
				result = i_offset;
				var index = this.CurrentPage - 1;
				// Page 1 starts at 0, so its offset is only floored.
				if (0 < index)
				{
					var top = 0D;
					var size = this.getSizeData(index);
					if (size != null)
					{
						top = size.TopPageOffset;
					}

					result = i_offset - top;
				}
			}

			// Example: offset 1050.7 on a page whose top is 900 gives 150.
			return Math.Floor(result);
		}

		/// <summary>
		/// ページのPopup位置を設定する
		/// </summary>
		/// <param name="i_offset">オフセット値</param>
		public void SetPagePopup(double i_offset)
		{
		}

		/// <summary>
		/// 同一ページで移動した横座標を保存する
		/// </summary>
		/// <param name="i_offset">オフセット値</param>
		public void SharingHorizontalOffset(double i_offset)
		{
			// Stores the page-relative offset, floored at 0, and the raw offset. Example: offset
			// 120 with the page at x 50 stores 70 and 120.
			if (this.PreviewData != null)
			{
				var pageTopLeftPoint = this.getCurrentOrigPageTopLeft();
				// A page-relative offset that would be negative is clamped to 0.
				this.PreviewData.PageHorizontalOffset = Math.Max(i_offset - pageTopLeftPoint.X, 0);
				this.PreviewData.OriginalPageHorizontalOffset = i_offset;
			}
		}

		/// <summary>
		/// 同一ページで移動した縦座標を保存する
		/// </summary>
		/// <param name="i_offset">オフセット値</param>
		public void SharingVerticalOffset(double i_offset)
		{
			if (this.PreviewData != null)
			{
				// The vertical values are stored the same way as the horizontal ones.
				var pageTopLeftPoint = this.getCurrentOrigPageTopLeft();
				this.PreviewData.PageVerticalOffset = Math.Max(i_offset - pageTopLeftPoint.Y, 0);
				this.PreviewData.OriginalPageVerticalOffset = i_offset;
			}
		}

		/// <summary>
		/// ページ単位のスクロール処理をオーバーライドするか
		/// </summary>
		/// <returns>オーバーライドするか</returns>
		public bool IsOverridePageScroll
		{
			// Page scrolling is always handled by this controller.
			get { return true; }
		}

		/// <summary>
		/// 次ページに切り替えをして、プレビューを実施する
		/// </summary>
		/// <returns>結果</returns>
		public bool PageDown()
		{
			// The result is true only when the page changed and a render was requested.
			bool isComplete = false;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtEditorPreviewController." + CIwLogger.GetMethodName());

				// At the last page nothing happens.
				int totalPageCount = this.PreviewData.TotalPage;
				int destPage = this.CurrentPage;
				// The destination page is 1-based.
				if (destPage < totalPageCount)
				{
					destPage++;

					//グラブでしていた状況を移動後に初期化する。
					this.PreviewData.UsePageOffset = true;

					this.CurrentPage = destPage;
					// UsePageOffset is set before moving, and the request passes focus false.
					this.RequestPreviewDisplay(false);
					isComplete = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtEditorPreviewController." + CIwLogger.GetMethodName(), "Return = {0}", isComplete);
			}

			return isComplete;
		}

		/// <summary>
		/// 前ページに切り替えをして、プレビューを実施する
		/// </summary>
		/// <returns>結果</returns>
		public bool PageUp()
		{
			// The result is true only when the page changed.
			bool isComplete = false;

			try
			{
				CDtDefines.Logger.LogFunctionStart("CDtEditorPreviewController." + CIwLogger.GetMethodName());

				int destPage = this.CurrentPage;
				// On page 1 nothing happens; otherwise the previous page is requested the same
				// way.
				if (1 < destPage)
				{
					destPage--;

					//グラブでしていた状況を移動後に初期化する。
					this.PreviewData.UsePageOffset = true;

					this.CurrentPage = destPage;
					this.RequestPreviewDisplay(false);
					isComplete = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtEditorPreviewController." + CIwLogger.GetMethodName(), "Return = {0}", isComplete);
			}

			return isComplete;
		}

		/// <summary>
		/// double値を指定した精度で比較する。
		/// </summary>
		/// <param name="i_valueA">比較対象A</param>
		/// <param name="i_valueB">比較対象B</param>
		/// <param name="i_precision">小数点の有効精度</param>
		/// <returns>同じ場合は、0。</returns>
		public static int CompareAt(double i_valueA, double i_valueB, double i_precision)
		{
			// NaN, infinite values or a precision below double.Epsilon fall back to a plain
			// CompareTo.
			if (double.IsNaN(i_valueA) || double.IsNaN(i_valueB) || double.IsInfinity(i_valueA) || double.IsInfinity(i_valueB)
				|| i_precision < double.Epsilon)
			{
				return i_valueA.CompareTo(i_valueB);
			}

			// Values within the precision compare equal. Example: (100.0005, 100, 0.001) gives 0
			// and (100.002, 100, 0.001) gives 1.
			double sa = i_valueA - i_valueB;
			if (Math.Abs(sa) <= i_precision)
			{
				return 0;
			}

			// Outside the precision only the sign of the difference is returned.
			return sa < 0 ? -1 : 1;
		}
		#endregion
		#endregion
	}
}
