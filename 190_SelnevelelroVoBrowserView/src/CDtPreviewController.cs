/*
 * Drives the preview pane's zoom and its page-by-page vertical scrolling for the pane it is given,
 * acting as that pane's IDtPreviewOwnerControl. Zoom commands and scroll requests are not drawn
 * here; they become CDtPreviewArgs or RequestPreview calls on the pane's RequestManager. Scrolling
 * works on a table of top and bottom scroll borders, one pair per page. The table is cached in the
 * pane's ControlData and rebuilt whenever rotation, zoom or viewer size change. GetScrollPosition,
 * SetPagePopup and GetCurrentPageGrabMovableBounds all read that table. All shared state lives on
 * the pane (PreviewInfo, ControlData and the inner panel), so the controller holds only the pane
 * and the request receiver started in the constructor.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Browser.View
{
	/// <summary>
	/// プレビューペイン制御クラス
	/// </summary>
	public class CDtPreviewController : IDtPreviewOwnerControl
	{
		#region メンバ変数

		/// <summary>
		/// インスタンス変数宣言
		/// </summary>
		private CDtPreviewPane m_previewPane;

		/// <summary>
		/// プレビュー要求受付クラスのインスタンス変数宣言
		/// </summary>
		private CDtPreviewRequestReceiver m_previewRequestReceiver;
		#endregion

		#region インターフェース実装

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_previewPane">プレビューペイン</param>
		public CDtPreviewController(CDtPreviewPane i_previewPane)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

				if (i_previewPane == null)
				{
					i_previewPane = CDtBrowserUtility.ValidateArgument<CDtPreviewPane>(i_previewPane, "i_previewPane");
				}

				this.m_previewPane = i_previewPane;

				// 次ページへ移動、前ページへ戻るボタンのツールチップに設定する文字列をテキストマネージャから取得、設定する
				CDtViewUtility.SetToolTipText("GL_PRV_0001_0007", this.m_previewPane.m_imageViewer.PrevPageButton);
				CDtViewUtility.SetToolTipText("GL_PRV_0001_0009", this.m_previewPane.m_imageViewer.NextPageButton);

				// プレビューペイン左上のページ数表示を初期化
				this.m_previewPane.PreviewInfo.PreviewItem = null;
				this.m_previewPane.PreviewInfo.IsCanceling = false;
				this.m_previewPane.PreviewInfo.IsBusy = false;
				this.m_previewPane.PreviewInfo.FilePath = null;

				// m_selectText is the overlay that SetDisplayMessage shows for
				// DtDisplayMessageType.NoSelect, so the pane starts in the no-selection state.
				this.m_previewPane.m_selectText.Visibility = System.Windows.Visibility.Visible;

				//内部クラス初期化
				this.m_previewRequestReceiver = new CDtPreviewRequestReceiver(this.m_previewPane);
				// The receiver is created and started only after the pane's preview state above
				// has been reset, so it begins against an empty preview.
				this.m_previewRequestReceiver.StartReceive();
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
			}
		}

		/// <summary>
		/// ディスプレイ倍率変更処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void ExecuteZoom(object sender, ExecutedRoutedEventArgs e)
		{
			if (e == null)
			{
				return;
			}

			// Without a current preview item both the rotate path and the zoom path are dropped,
			// so zoom commands issued before anything is previewed have no effect.
			if (this.m_previewPane.PreviewInfo.PreviewItem == null)
			{
				return;
			}

			// A CDtZoomCommandData parameter is sent as a single Rotate request that carries both
			// its zoom type and its angle. It skips the string parsing and the RequestZoom
			// bookkeeping below.
			CDtZoomCommandData zoomCommandData = e.Parameter as CDtZoomCommandData;
			if (zoomCommandData != null)
			{
				CDtPreviewArgs args = new CDtPreviewArgs(DtPreviewRequest.Rotate, this.m_previewPane.WindowKind);
				args.ZoomType = zoomCommandData.ZoomType;
				args.Rotate = zoomCommandData.RotateAngle;
				this.m_previewPane.RequestManager.Enqueue(args);
				return;
			}

			string parameter = e.Parameter as string;
			if (string.IsNullOrEmpty(parameter))
			{
				return;
			}

			try
			{
				// Parameter codes: "0" is ignored, "1" is fit width, "2" is fit page (the toolbar's
				// page width and whole page buttons, the zoom dialog and the delayed zoom), and anything
				// else is a percentage such as "150". Non-numeric text raises FormatException and
				// out-of-range text raises OverflowException; both are logged and the request is
				// dropped.
				int newZoom = Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
				// -1 is not a real DtZoomSettingType. It marks "no change" and makes the request
				// return at the check that follows the if-chain.
				DtZoomSettingType newZoomType = (DtZoomSettingType)(-1);
				int realNewZoom = 0;
				if (newZoom == 0)
				{
					// 0%ズームの要求は行わない（無効なズーム変更要求）
					return;
				}
				else if (newZoom == 1)
				{
					// フィット幅
					newZoomType = DtZoomSettingType.FitWidth;
				}
				else if (newZoom == 2)
				{
					// フィットページ
					newZoomType = DtZoomSettingType.FitPage;
				}
				else
				{
					// 等倍
					// プレビュー要求中のものが存在するかチェックし存在しなければ現ペイン表示に基づいた値で要求
					int currentZoom = (this.m_previewPane.ControlData.RequestZoom == 0)
										? this.m_previewPane.PreviewInfo.Zoom
										: this.m_previewPane.ControlData.RequestZoom;

					// A percentage is sent only when it differs from the pending or shown zoom, or
					// when the pane is in a fit mode. For example, while the pane shows Arbitrary
					// 150 with no pending request, "150" leaves the sentinel in place and is
					// dropped. "200" becomes Arbitrary 200, and "150" while in FitPage becomes
					// Arbitrary 150.
					if ((this.m_previewPane.PreviewInfo.ZoomType != DtZoomSettingType.Arbitrary)
						|| (currentZoom != newZoom))
					{
						newZoomType = DtZoomSettingType.Arbitrary;
						realNewZoom = newZoom;
					}
				}

				if (newZoomType == (DtZoomSettingType)(-1))
				{
					// 無効なズーム変更要求
					return;
				}

				if ((newZoomType == DtZoomSettingType.Arbitrary) && (realNewZoom == 0))
				{
					//0%時は描画要求を行わない
					return;
				}

				if (this.m_previewPane.PreviewInfo.PreviewItem == null)
				{
					// プレビューペインポップアップ消去
					CDtPreviewUtility.ClosePreviewPanePopup(this.m_previewPane);
					return;
				}

				// Storing the pending percentage makes the next request compare against it (see
				// currentZoom above) instead of the zoom still on screen. A repeat of the same
				// value before the redraw is therefore dropped.
				if (newZoomType == DtZoomSettingType.Arbitrary)
				{
					// ダブルクリック連打による要求改造を行うため
					this.m_previewPane.ControlData.RequestZoom = realNewZoom;
				}

				// For the fit modes realNewZoom stays 0, so Zoom is 0 and only ZoomType carries
				// the request.
				CDtPreviewArgs arg = new CDtPreviewArgs(DtPreviewRequest.ChangeZoom, this.m_previewPane.WindowKind);
				arg.Zoom = realNewZoom;
				arg.ZoomType = newZoomType;
				this.m_previewPane.RequestManager.Enqueue(arg);
			}
			catch (FormatException formatExp)
			{
				CDtDefines.Logger.LogErrorException(formatExp);
				return;
			}
			catch (OverflowException overFlowExp)
			{
				CDtDefines.Logger.LogErrorException(overFlowExp);
				return;
			}
		}

		/// <summary>
		/// プレビュー用の設定情報、選択ページ、総ページ数、回転角度を共有するためのメソッド
		/// </summary>
		/// <param name="i_previewSettingData"></param>
		/// <param name="i_selectPages"></param>
		/// <param name="i_totalPage"></param>
		/// <param name="i_angleType"></param>
		public void SharingPreviewData(CDtPreviewSettingData i_previewSettingData,
			IList<int> i_selectPages,
			int i_totalPage,
			DtRotateAngleType i_angleType)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("SharingPreviewData"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_previewSettingData, i_selectPages, i_totalPage, i_angleType);
				// A null settings object updates nothing at all, including the editor's page
				// selection, page total and rotation below.
				if (i_previewSettingData != null)
				{
					// Default settings are neither stored nor applied, but the page data further
					// down is still shared.
					if (!i_previewSettingData.IsDefault)
					{
						// The settings are stored for the main or the search window according to
						// the pane's kind. For any other kind nothing is stored, but the values
						// are still applied to the pane.
						if (this.m_previewPane.WindowKind == DtPreviewWindow.MainWindow)
						{
							CDtUserSettings.PreviewPaneXmlDocument.PreviewSettingData = i_previewSettingData;
						}
						else if (this.m_previewPane.WindowKind == DtPreviewWindow.SearchWindow)
						{
							CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewSettingData = i_previewSettingData;
						}

						this.m_previewPane.PreviewInfo.ZoomType = (DtZoomSettingType)i_previewSettingData.PreviewPaneZoomType;
						this.m_previewPane.PreviewInfo.Zoom = i_previewSettingData.PreviewPaneZoom;
						this.m_previewPane.PreviewInfo.ThumbnailZoom = i_previewSettingData.ThumbnailZoom;
						// The grab button is written only when its state differs from the
						// settings.
						if (this.m_previewPane.ToolBar.GrabModeButton.IsChecked != i_previewSettingData.IsGrabMode)
						{
							this.m_previewPane.ToolBar.GrabModeButton.IsChecked = i_previewSettingData.IsGrabMode;
						}

						// 補間モード
						if (true.Equals(CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneBitmapScalingMode.Equals(i_previewSettingData.BitmapScalingMode)) == false)
						{
							CDtPreviewUtility.SetBitmapScalingMode(this.m_previewPane, i_previewSettingData.BitmapScalingMode);
						}
					}

					this.m_previewPane.PreviewInfo.SetSelectPagesInEditor(i_selectPages);
					this.m_previewPane.PreviewInfo.TotalPageInEditor = i_totalPage;
					this.m_previewPane.PreviewInfo.RotateAngleTypeInEditor = i_angleType;

				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("SharingPreviewData"));
			}
		}

		/// <summary>
		/// プレビュー用のオフセット値を受け取り共有する
		/// </summary>
		/// <param name="i_horizontalOffset"></param>
		/// <param name="i_verticalOffset"></param>
		public void SharingOffset(double i_horizontalOffset, double i_verticalOffset)
		{
			// calculateScrollPosition reads these offsets back. When scrolling to a given position
			// it adds ManualVerticalOffset, scaled by Zoom/100, to the target page's top border.
			this.m_previewPane.m_innerPanel.ManualHorizontalOffset = i_horizontalOffset;
			this.m_previewPane.m_innerPanel.ManualVerticalOffset = i_verticalOffset;
		}

		/// <summary>
		/// 縦スクロールバーの移動先の値を取得
		/// </summary>
		/// <param name="i_desiredOffset"></param>
		/// <param name="i_specialScrolling"></param>
		/// <returns></returns>
		public double GetScrollPosition(double i_desiredOffset, bool i_specialScrolling)
		{
			try
			{
				// Returns either a fixed vertical offset for the viewer or NaN. NaN also covers a
				// page change, where the new page is drawn by the request made below. Without a
				// plugin or a file path there is nothing to scroll, so the change flags are
				// cleared.
				if (this.m_previewPane.ControlData.PluginInfo == null ||
					string.IsNullOrEmpty(this.m_previewPane.PreviewInfo.FilePath))
				{
					this.m_previewPane.m_innerPanel.IsHorizontalOffsetChanged = false;
					this.m_previewPane.m_innerPanel.IsVerticalOffsetChanged = false;
					return double.NaN;
				}

				// The computed position is kept in ControlData. Each early exit below clears it,
				// except the page-change path at the end.
				this.m_previewPane.ControlData.ScrollPosition = calculateScrollPosition(i_desiredOffset, i_specialScrolling);

				// A fixed position means the page does not change (same page, a nudge near a
				// border, or no page table), so its offset is returned directly. When there is no
				// page table that offset is NaN.
				if (this.m_previewPane.ControlData.ScrollPosition.IsFixed)
				{
					double result = this.m_previewPane.ControlData.ScrollPosition.VerticalOffset;
					this.m_previewPane.ControlData.ScrollPosition = null;
					return result;
				}

				// While the user drags with the grab tool, no page change is requested and the
				// offset is left to the viewer.
				if (this.m_previewPane.IsDuringGrab)
				{
					this.m_previewPane.ControlData.ScrollPosition = null;
					this.m_previewPane.m_innerPanel.IsHorizontalOffsetChanged = false;
					this.m_previewPane.m_innerPanel.IsVerticalOffsetChanged = false;
					return double.NaN;
				}

				if (this.m_previewPane.ControlData.PluginInfo == null ||
					string.IsNullOrEmpty(this.m_previewPane.PreviewInfo.FilePath))
				{
					this.m_previewPane.ControlData.ScrollPosition = null;
					this.m_previewPane.m_innerPanel.IsHorizontalOffsetChanged = false;
					this.m_previewPane.m_innerPanel.IsVerticalOffsetChanged = false;
					return double.NaN;
				}

				//スクロールを別のページにおこなうので横縦のスクロールをできなくする
				this.m_previewPane.m_innerPanel.CanVerticallyScroll = false;
				this.m_previewPane.m_innerPanel.CanHorizontallyScroll = false;
				//メニューの表示を更新する
				CommandManager.InvalidateRequerySuggested();

				// When the viewer has focus its controls are disabled as well, and the flag passed
				// to RequestPreview is false instead of true. The two calls differ only in that
				// argument.
				if (this.m_previewPane.ControlData.IsFocuedViewer)
				{
					foreach (Control i in this.m_previewPane.ControlData.GetControl())
					{
						i.IsEnabled = false;
					}

					// PageIndex is zero-based, so one is added to get the one-based numbering used
					// by PreviewInfo.SelectPage; for example, index 2 requests page 3.
					this.m_previewPane.RequestManager.RequestPreview(DtPreviewCancelType.ScrollPage,
						this.m_previewPane.PreviewInfo.FilePath,
						(this.m_previewPane.ControlData.ScrollPosition.PageIndex + 1),
						this.m_previewPane.PreviewInfo.ZoomType,
						this.m_previewPane.PreviewInfo.Zoom,
						this.m_previewPane.PreviewInfo.ItemInfo,
						this.m_previewPane.PreviewInfo.RootItem,
						false,
						this.m_previewPane.ControlData.CanUpload,
						this.m_previewPane.ControlData.IsGroupingView);
				}
				else
				{
					this.m_previewPane.RequestManager.RequestPreview(DtPreviewCancelType.ScrollPage,
						this.m_previewPane.PreviewInfo.FilePath,
						(this.m_previewPane.ControlData.ScrollPosition.PageIndex + 1),
						this.m_previewPane.PreviewInfo.ZoomType,
						this.m_previewPane.PreviewInfo.Zoom,
						this.m_previewPane.PreviewInfo.ItemInfo,
						this.m_previewPane.PreviewInfo.RootItem,
						true,
						this.m_previewPane.ControlData.CanUpload,
						this.m_previewPane.ControlData.IsGroupingView);
				}

				// The result is NaN here as well, but unlike the other exits ScrollPosition is
				// left set.
				return double.NaN;
			}
			catch (Exception exp)
			{
				// Any failure is logged and gets the same reset as the early exits, so exceptions
				// do not propagate to the caller.
				CDtDefines.Logger.LogErrorException(exp);
				this.m_previewPane.ControlData.ScrollPosition = null;
				this.m_previewPane.m_innerPanel.IsHorizontalOffsetChanged = false;
				this.m_previewPane.m_innerPanel.IsVerticalOffsetChanged = false;
				return double.NaN;
			}
		}

		/// <summary>
		/// i_desiredOffset までスクロールしたあと、画像端で止まるような高さに補正して返す
		/// </summary>
		/// <param name="i_desiredOffset">補正前の高さ。DesiredVerticalOffset</param>
		/// <returns>補正後の縦スクロール位置</returns>
		public double AdjustInPage(double i_desiredOffset)
		{
			// Clamps the desired offset into the selected page's scroll range [pageTop,
			// pageBottom]. Without a file, or with no selected page (SelectPage below 1), the
			// offset is returned unchanged.
			double resultVerticalOffset = i_desiredOffset;

			if (string.IsNullOrEmpty(this.m_previewPane.PreviewInfo.FilePath) || this.m_previewPane.PreviewInfo.SelectPage < 1)
			{
				return resultVerticalOffset;
			}

			int pageIndex = this.m_previewPane.PreviewInfo.SelectPage - 1;
			double pageTop = 0;
			double pageBottom = 0;

			// pageTop is the sum of the spaces of all earlier pages, which is the offset at which
			// the selected page starts.
			for (int i = 0; i < pageIndex; i++)
			{
				pageTop += this.m_previewPane.PreviewPageCommon.GetPageSpace(i);
			}

			double pageSpace = this.m_previewPane.PreviewPageCommon.GetPageSpace(pageIndex);
			double viewHeight = this.m_previewPane.m_imageViewer.ActualHeight;
			// Only a scroll bar set to Visible is subtracted; a bar in any other visibility mode
			// is not considered here.
			if (this.m_previewPane.m_imageViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Visible)
			{
				//横スクロールバーが表示されている場合は
				//横スクロールバーの高さを引く
				viewHeight -= SystemParameters.HorizontalScrollBarHeight;
			}
			// Example: each page has a space of 1000, page 3 is selected and the view height is
			// 600. That gives pageTop 2000 and pageBottom 2400, so 1900 becomes 2000, 2500 becomes
			// 2400 and 2200 is kept. A page no taller than the view gets pageBottom equal to
			// pageTop and is pinned to its top.
			pageBottom = pageTop + Math.Max(0, pageSpace - viewHeight);

			if (resultVerticalOffset < pageTop)
			{
				resultVerticalOffset = pageTop;
			}
			else if (resultVerticalOffset > pageBottom)
			{
				resultVerticalOffset = pageBottom;
			}

			return resultVerticalOffset;
		}

		/// <summary>
		/// 指定された移動先縦スクロール位置からプレビューするページのIndexを算出する
		/// </summary>
		/// <param name="i_desiredOffset"></param>
		/// <param name="i_specialScrolling"></param>
		/// <returns></returns>
		private CDtScrollPosition calculateScrollPosition(double i_desiredOffset, bool i_specialScrolling)
		{
			// Decides which page an offset belongs to and where to scroll. It returns a
			// CDtScrollPosition whose last argument marks it as fixed, meaning the page stays the
			// same and the offset can be used as is.
			int totalPageCount = this.m_previewPane.PreviewInfo.TotalPage;
			int prevPageIndex = this.m_previewPane.PreviewInfo.SelectPage - 1;
			double prevVerticalOffset = this.m_previewPane.m_imageViewer.VerticalOffset;
			double nextVerticalOffset = i_desiredOffset;

			IList<CDtInternalPreviewPageData> cacheData = getPreviewPageCache();
			if (cacheData == null || cacheData.Count == 0)
			{
				// With no page table (page sizes not yet known), the position is fixed at page 0
				// with a NaN offset.
				return new CDtScrollPosition(0, double.NaN, true);
			}

			double[] topBorderList = cacheData.Select(item => item.TopBorder).ToArray<double>();
			double[] bottomBorderList = cacheData.Select(item => item.BottomBorder).ToArray<double>();

			int nextPageIndex = getNextPageIndex(
				prevVerticalOffset,
				nextVerticalOffset,
				topBorderList,
				bottomBorderList,
				totalPageCount,
				prevPageIndex);

			// When no page is found, or the page is the same, the desired offset is kept and the
			// page does not change.
			if (nextPageIndex == -1 || prevPageIndex == nextPageIndex)
			{
				return new CDtScrollPosition(prevPageIndex, i_desiredOffset, true);
			}

			// ページ変わったけど距離が1の時特別に0.01ずらしてスクロール変更イベントの発生を促す
			if (Math.Abs(nextPageIndex - prevPageIndex) == 1 && true == (!i_specialScrolling))
			{
				double offsetDiff = 0.01;
				if (nextPageIndex > prevPageIndex)
				{
					// Example with page 0 spanning 0 to 400 and page 1 starting at 1000: from
					// offset 100, a scroll to 500 selects page 1, but the result is first fixed at
					// 399.99 on page 0. The next scroll starts from 399.99, which is not below
					// that value, so it moves on to page 1. The upward case mirrors this at the
					// current page's top border plus 0.01.
					double slightlyUpValue = bottomBorderList[prevPageIndex];
					slightlyUpValue -= offsetDiff;
					if (prevVerticalOffset < slightlyUpValue)
					{
						return new CDtScrollPosition(prevPageIndex, slightlyUpValue, true);
					}
				}
				else
				{
					double slightlyDownValue = topBorderList[prevPageIndex];
					slightlyDownValue += offsetDiff;
					if (prevVerticalOffset > slightlyDownValue)
					{
						return new CDtScrollPosition(prevPageIndex, slightlyDownValue, true);
					}
				}
			}

			// A real page change moves to the new page's top border when going down or when
			// special scrolling is on. When going up it moves to the new page's bottom border, so
			// the view lands at the end of the previous page.
			if (nextPageIndex > prevPageIndex || i_specialScrolling != false)
			{
				// 下方向にスクロールする or 指定された位置までスクロールするボタン処理
				nextVerticalOffset = topBorderList[nextPageIndex];

				// ManualVerticalOffset is an unscaled offset within the page; multiplying it by
				// Zoom/100 turns it into pane units, so 200 at zoom 150 adds 300.
				// GetPageVerticalOffset performs the reverse conversion.
				if (i_specialScrolling != false)
				{
					// スクロール量指定
					nextVerticalOffset = (this.m_previewPane.m_innerPanel.ManualVerticalOffset * this.m_previewPane.PreviewInfo.Zoom / 100) + nextVerticalOffset;
				}
			}
			else
			{
				// 上方向にスクロールする
				nextVerticalOffset = bottomBorderList[nextPageIndex];
			}

			// The result is not fixed, so GetScrollPosition requests the new page to be drawn.
			return new CDtScrollPosition(nextPageIndex, nextVerticalOffset, false);
		}

		/// <summary>
		/// ページの情報をキャッシュから取得する
		/// </summary>
		/// <returns></returns>
		private IList<CDtInternalPreviewPageData> getPreviewPageCache()
		{
			//現在のプレビューの状態(回転、等倍率可変)でキャッシュの内容が不適切かチェック
			CDtInternalPreviewPageKeyData currentPreviewPageKeyData = new CDtInternalPreviewPageKeyData();
			// The key holds every value the borders depend on. A change in rotation, zoom type,
			// zoom or viewer size makes the cached table unusable.
			currentPreviewPageKeyData.RotateAngle = this.m_previewPane.ControlData.RotateAngle;
			currentPreviewPageKeyData.ZoomType = this.m_previewPane.PreviewInfo.ZoomType;
			currentPreviewPageKeyData.Zoom = this.m_previewPane.PreviewInfo.Zoom;
			currentPreviewPageKeyData.ViewHeight = this.m_previewPane.m_imageViewer.ActualHeight;
			currentPreviewPageKeyData.ViewWidth = this.m_previewPane.m_imageViewer.ActualWidth;

			if (!this.m_previewPane.ControlData.HasPreviewPageDataCache(currentPreviewPageKeyData))
			{
				//計算済みの値が使用できない場合、再度計算を行う
				List<CDtInternalPreviewPageData> pageDataListCache = new List<CDtInternalPreviewPageData>();

				double curTopBorder = 0;
				int totalPageCount = this.m_previewPane.PreviewInfo.TotalPage;

				for (int i = 0; i < totalPageCount; i++)
				{
					//プレビューの高さ=縦スクロールバーの移動幅
					double marginArea = currentPreviewPageKeyData.ViewHeight;
					// If any page size is missing, the whole table is dropped and null is handed
					// on. Callers therefore see no table until all sizes exist.
					if (this.m_previewPane.ControlData.ImageSize == null || this.m_previewPane.ControlData.ImageSize.Count <= i)
					{
						//ページのサイズ情報が取得出来ていない場合、または
						//現在の回転角度でないページサイズ情報しか取得出来ていない場合は
						//キャッシュの情報を破棄してキャンセルを行う。
						pageDataListCache = null;
						break;
					}

					Size pageSize = this.m_previewPane.ControlData.ImageSize[i];
					// space is the distance from this page's top border to the next page's top
					// border. marginArea starts as the viewer height and is reduced below by the
					// horizontal scroll bar height when that bar is expected.
					double space = this.m_previewPane.PreviewPageCommon.GetPageSpace(pageSize);//ページのスペース
					double scale = this.m_previewPane.PreviewPageCommon.GetPageScale(pageSize);//等倍描画との比率
					double pageWidth = pageSize.Width * scale;//等倍描画との比率を乗じたページの横幅
					double pageHeight = pageSize.Height * scale;//等倍描画の比率を乗じたページの縦幅
					double pageExtentWidth = pageWidth;

					// At 90 or 270 degrees the page lies on its side, so its height is the width
					// it takes up horizontally.
					if (currentPreviewPageKeyData.RotateAngle == 90 || currentPreviewPageKeyData.RotateAngle == 270)
					{
						pageExtentWidth = pageHeight;
					}

					// A horizontal scroll bar is assumed when the viewport is narrower than the
					// page extent plus MarginWidth. This applies at any arbitrary zoom, but in the
					// fit modes only when the scale is exactly 0.05.
					if (currentPreviewPageKeyData.ZoomType == DtZoomSettingType.Arbitrary)
					{
						// 任意倍率

						// ページが表示されているエリアの横幅：ScrollBar の表示不表示を考えて小さめに返ってくることもある
						if (this.m_previewPane.m_imageViewer.ViewportWidth < pageExtentWidth + CDtPreviewConstants.MarginWidth)
						{
							// 横スクロールバーの高さ分小さく
							marginArea -= SystemParameters.HorizontalScrollBarHeight;
						}
					}
					else if (scale.Equals(0.050000D) && this.m_previewPane.m_imageViewer.ViewportWidth < pageExtentWidth + CDtPreviewConstants.MarginWidth)
					{
						// 横スクロールバーの高さ分小さく
						marginArea -= SystemParameters.HorizontalScrollBarHeight;
					}

					CDtInternalPreviewPageData pageData = new CDtInternalPreviewPageData(currentPreviewPageKeyData);
					pageData.TopBorder = curTopBorder;
					// Example with spaces of 1000 and a margin area of 600: page 0 spans 0 to 400
					// and page 1 spans 1000 to 1400. A page shorter than the margin area has equal
					// top and bottom borders.
					pageData.BottomBorder = curTopBorder + Math.Max(0, space - marginArea);

					pageDataListCache.Add(pageData);
					curTopBorder += space;
				}

				// The new table, or null when a size was missing, is handed to ControlData, and
				// the method returns whatever ControlData then gives back. Callers check that
				// result for null and for an empty list.
				this.m_previewPane.ControlData.SetPreviewPageCache(pageDataListCache);
			}

			return this.m_previewPane.ControlData.GetPreviewPageCache();
		}

		/// <summary>
		/// 現在の縦スクロール値を利用し、
		/// 全ページのページの較差情報と、パラメータで与えられた即位の縦スクロール値から、
		/// 表示するページのIndeを算出して返す
		/// </summary>
		/// <param name="i_prevVerticalOffset"></param>
		/// <param name="i_nextVerticalOffset"></param>
		/// <param name="i_topBorderList"></param>
		/// <param name="i_bottomBorderList"></param>
		/// <param name="i_totalPageCount"></param>
		/// <param name="i_prevPageIndex"></param>
		/// <returns></returns>
		private static int getNextPageIndex(
			double i_prevVerticalOffset,
			double i_nextVerticalOffset,
			double[] i_topBorderList,
			double[] i_bottomBorderList,
			int i_totalPageCount,
			int i_prevPageIndex)
		{
			// -1 means no page was found. Only the upward scan can leave it, when the offset lies
			// above page 0's top border, and calculateScrollPosition then keeps the current page.
			int index = -1;

			if (double.IsNegativeInfinity(i_nextVerticalOffset))
			{
				// -Inf (上端に移動する時)
				index = 0;
			}
			else if (double.IsPositiveInfinity(i_nextVerticalOffset))
			{
				// +Inf (下端に移動する時)
				index = i_totalPageCount - 1;
			}
			else
			{
				double verticalOffsetDiff = 0.001;
				// The offsets are compared with a tolerance of 0.001. A zero result keeps the
				// current page, and a negative one is handled as scrolling down.
				int diff = CDtPreviewUtility.CompareAt(i_prevVerticalOffset, i_nextVerticalOffset, verticalOffsetDiff);
				if (diff == 0)
				{
					index = i_prevPageIndex;
				}
				else if (diff < 0)
				{
					// 下にスクロール
					for (int i = 0; i < i_totalPageCount; i++)
					{
						// Scrolling down picks the first page whose bottom border is at or past
						// the target; for example, 500 with pages spanning 0–400 and 1000–1400
						// gives page 1. A target beyond every bottom border selects the last page.
						if (CDtPreviewUtility.CompareAt(i_nextVerticalOffset, i_bottomBorderList[i], verticalOffsetDiff) <= 0)
						{
							// 見つかった
							index = i;
							break;
						}
					}

					if (index == -1)
					{
						// 見つからなかった
						index = i_totalPageCount - 1;
					}
				}
				else
				{
					// 上にスクロール
					for (int i = i_totalPageCount - 1; i >= 0; i--)
					{
						// Scrolling up scans from the last page and picks the first one whose top
						// border is at or before the target; for example, 500 gives page 0,
						// because page 1 starts at 1000.
						if (CDtPreviewUtility.CompareAt(i_nextVerticalOffset, i_topBorderList[i], verticalOffsetDiff) >= 0)
						{
							// 見つかった
							index = i;
							break;
						}
					}
				}
			}

			return index;
		}

		/// <summary>
		/// プレビューペイン全体のスクロールからページ単位のスクロールへ変換する
		/// </summary>
		/// <param name="i_offset"></param>
		/// <returns></returns>
		public double GetPageVerticalOffset(double i_offset)
		{
			// Converts a pane offset into an offset inside the selected page at 100% zoom. It
			// returns 0 when page sizes or the plugin are not available.
			decimal pageVerticalOffset = default(decimal);

			if (this.m_previewPane.ControlData.ImageSize != null &&
				this.m_previewPane.ControlData.ImageSize.Count > 0 &&
				this.m_previewPane.ControlData.PluginInfo != null)
			{
				// A single-page document has no page start to subtract.
				if (this.m_previewPane.PreviewInfo.TotalPage == 1)
				{
					pageVerticalOffset = (decimal)i_offset;
				}
				else
				{
					int pageIndex = this.m_previewPane.PreviewInfo.SelectPage - 1;

					double pageSpace = 0;

					for (int i = 0; i < pageIndex; i++)
					{
						pageSpace += this.m_previewPane.PreviewPageCommon.GetPageSpace(i);
					}

					pageVerticalOffset = (decimal)i_offset - ((decimal)pageSpace);
				}

				// Example: one earlier page of space 1000, an offset of 1300 and a zoom of 150
				// give (1300 - 1000) / 150 * 100 = 200. Because the arithmetic uses decimal, a
				// Zoom of 0 throws DivideByZeroException, and a NaN or infinite offset throws
				// OverflowException at the decimal cast.
				pageVerticalOffset = pageVerticalOffset / (decimal)this.m_previewPane.PreviewInfo.Zoom * 100;
			}

			return (double)pageVerticalOffset;
		}

		/// <summary>
		/// Up/Down または Redo/Undo 可能か取得するための値を受け取り共有する
		/// </summary>
		/// <param name="i_undoRedoType"></param>
		public void SetUndoRedoType(DtUndoRedoType i_undoRedoType)
		{
			this.m_previewPane.PreviewInfo.UndoRedoType = i_undoRedoType;
		}

		/// <summary>
		/// 最大倍率を受け取り共有する
		/// </summary>
		/// <param name="i_maxZoomRate"></param>
		public void SetMaxZoomRate(int i_maxZoomRate)
		{
			this.m_previewPane.PreviewInfo.MaxZoomRate = i_maxZoomRate;
		}

		/// <summary>
		/// ページポップアップを表示するための値を受け取り共有する
		/// </summary>
		/// <param name="i_offset"></param>
		public void SetPagePopup(double i_offset)
		{
			// Special scrolling is passed, so the 0.01 nudge is skipped. The popup shows the
			// one-based page that the offset falls on, or page 1 when there is no page table.
			CDtScrollPosition scrollPosition = this.calculateScrollPosition(i_offset, true);
			if (scrollPosition != null)
			{
				this.m_previewPane.PagePopupData.SetPagePopup(scrollPosition.PageIndex + 1, this.m_previewPane.PreviewInfo.TotalPage);
			}
		}

		/// <summary>
		/// 横スクロールバーの移動先の値を取得
		/// </summary>
		/// <param name="i_offset"></param>
		public void SharingHorizontalOffset(double i_offset)
		{
			// Both offset callbacks return without doing anything. This class takes offsets only
			// through SharingOffset and GetScrollPosition.
			return;
		}

		/// <summary>
		/// 縦スクロールバーの移動先の値を取得
		/// </summary>
		/// <param name="i_offset"></param>
		public void SharingVerticalOffset(double i_offset)
		{
			return;
		}

		/// <summary>
		/// 上下ボタンでページ送りするかどうか
		/// </summary>
		public bool IsOverridePageScroll
		{
			get { return false; }
		}

		/// <summary>
		/// 次のスクロールへ
		/// </summary>
		public bool PageDown()
		{
			//プレビューペインはIsOverridePageScrollがfalseなので使われない
			return true;
		}

		/// <summary>
		/// 前のスクロールへ
		/// </summary>
		public bool PageUp()
		{
			//プレビューペインはIsOverridePageScrollがfalseなので使われない
			return true;
		}

		/// <summary>
		/// グラブでスクロールするページの境界
		/// </summary>
		/// <returns></returns>
		internal Rect GetCurrentPageGrabMovableBounds()
		{
			// Builds the rectangle the grab tool may scroll within for the selected page: full
			// extent width, and vertically from the page's top border to its bottom border. Its
			// height is the page's scroll range, not the page height, and is 0 for a page shorter
			// than the view. An empty Rect is returned when no page is selected or there is no
			// page table.
			Rect bounds = new Rect();

			// 現在スクロールしているページの範囲を取得
			int pageIndex = this.m_previewPane.PreviewInfo.SelectPage - 1;
			if (0 <= pageIndex)
			{
				// プレビューページのサイズキャッシュを取得
				var previewPageCache = this.getPreviewPageCache();
				// The null-coalescing -1 makes a null table fail the count test the same way an
				// empty table does.
				if (0 < (previewPageCache?.Count ?? -1))
				{
					var pageData = previewPageCache.ElementAt(pageIndex);
					if (pageData != null)
					{
						bounds.X = 0;
						bounds.Y = pageData.TopBorder;
						bounds.Width = this.m_previewPane.m_innerPanel.ExtentWidth;
						bounds.Height = pageData.BottomBorder - bounds.Y;
					}
				}
			}

			return bounds;
		}

		#endregion
	}
}
