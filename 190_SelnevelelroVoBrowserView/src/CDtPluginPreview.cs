/*
 * Shows one page of the current file through a preview plug-in picked by its extension, and does
 * every control update through the window's dispatcher so that the work can run off the UI thread.
 * GetPreviewData looks up the plug-in, lets initializePlugIn open the file once per file and
 * plug-in pair, clamps the page and works out the zoom, then takes the page image from the cache
 * or the plug-in and hands it to displayPage. All state lives in the preview pane's PreviewInfo
 * and ControlData. Only m_initializedFilePath is kept here, and together with
 * ControlData.PluginInfo and InitPlugin it decides whether the plug-in can be reused.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{
    #region CDtPluginPreview

    /// <summary>
    /// プレビュープラグイン (ファイル形式ごとのビューア) によるプレビュー。
    /// プラグインマネージャからファイルの拡張子に対応するプラグインを取得して
    /// <see cref="CDtPreviewControlData.PluginInfo"/> に設定し、ページの画像を取得して表示します。
    /// </summary>
    public class CDtPluginPreview
    {
        #region メンバー変数

        /// <summary>
        /// プレビューペイン
        /// </summary>
        private CDtPreviewPane m_previewPane;

        /// <summary>
        /// プラグインを初期化したファイルのパス
        /// </summary>
        private string m_initializedFilePath;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_previewPane">プレビューペイン</param>
        public CDtPluginPreview(CDtPreviewPane i_previewPane)
        {
            // The pane is the only state source; every later step reads and writes its PreviewInfo
            // and ControlData rather than keeping copies here.
            m_previewPane = i_previewPane;
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// プレビューデータを取得して表示します (グループ化表示)。
        /// </summary>
        /// <param name="i_pageNum">ページ番号 (1 始まり)</param>
        /// <param name="i_zoomType">倍率指定</param>
        /// <param name="i_zoom">倍率指定の倍率 (%)</param>
        /// <returns>プレビュー結果情報</returns>
        public CDtResultData GetPreviewData(int i_pageNum, DtZoomSettingType i_zoomType, int i_zoom)
        {
            return GetPreviewData(i_pageNum, i_zoomType, i_zoom, false);
        }

        /// <summary>
        /// プレビューデータを取得して表示します。
        /// </summary>
        /// <param name="i_pageNum">ページ番号 (1 始まり、0 は先頭ページ)</param>
        /// <param name="i_zoomType">倍率指定</param>
        /// <param name="i_zoom">倍率指定の倍率 (%)</param>
        /// <param name="i_isSelectPlugin">拡張子に対応するプラグインがなく、プラグインを選んでプレビューするか</param>
        /// <returns>
        /// プレビュー結果情報。表示した場合は DisplayThumbnail、キャンセルされた場合は Cancel、
        /// プレビューできるプラグインがない場合は None、プラグインでエラーが起きた場合はエラーメッセージを持つ None
        /// </returns>
        public CDtResultData GetPreviewData(int i_pageNum, DtZoomSettingType i_zoomType, int i_zoom, bool i_isSelectPlugin)
        {
            // Success is only a starting value: every return path below overwrites Result, so the
            // finally block logs the outcome that was actually returned.
            CDtResultData resultData = new CDtResultData(DtResultType.Success);

            try
            {
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("GetPreviewData"),
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageNum, i_zoomType, i_zoom, i_isSelectPlugin);

                // The cancel flag is checked again after initialization, after the image fetch,
                // before display and inside displayPage, because each of these steps can take long
                // and the flag may change in between.
                if (m_previewPane.PreviewInfo.IsCanceling)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                string filePath = m_previewPane.PreviewInfo.FilePath;
                CDtPreviewControlData controlData = m_previewPane.ControlData;

                // 拡張子に対応するプレビュー項目とプラグインを取得する。
                // 選択できるプラグインは拡張子に対応するものだけなので、対応がなければプレビューなし (None) とする。
                CDtPreviewItem previewItem = (controlData.PreviewItemManager == null) ? null : controlData.PreviewItemManager.GetPreviewItem(filePath);
                // Without a preview item manager both lookups yield null, so the call ends with
                // None before any plug-in is touched.
                IDtPreviewPlugIn plugIn = (controlData.PreviewItemManager == null) ? null : controlData.PreviewItemManager.GetPreviewPlugIn(filePath, controlData.PlugInManager);
                if (previewItem == null || plugIn == null)
                {
                    CDtDefines.Logger.LogComment(15u, "No preview plug-in for {0} (select plug-in: {1})", filePath, i_isSelectPlugin);
                    resultData.Result = DtResultType.None;
                    return resultData;
                }

                // プラグインの初期化 (別のファイル、別のプラグインの場合は前のプラグインを終了する)
                this.initializePlugIn(plugIn, previewItem, filePath);

                // Initialization may have opened a new file and read all page sizes, so
                // cancellation is checked again before more plug-in work.
                if (m_previewPane.PreviewInfo.IsCanceling)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // 表示するページ (グループ化表示では選択中のグループのページに読み替える)
                int totalPage = m_previewPane.PreviewInfo.TotalPage;
                // The page is clamped into 1..totalPage; with 5 pages, 0 becomes 1 and 9 becomes
                // 5. With 0 pages it becomes 1 and then 0, which the second test turns into None.
                int selectPage = i_pageNum;
                if (selectPage < 1)
                {
                    selectPage = 1;
                }
                if (selectPage > totalPage)
                {
                    selectPage = totalPage;
                }
                if (selectPage < 1)
                {
                    // ページがないファイル
                    resultData.Result = DtResultType.None;
                    return resultData;
                }
                int framePage = selectPage;
                // In grouping view selectPage is the position in the group's page list, while
                // framePage is the page number the plug-in knows; only framePage goes to GetFrame,
                // and the cache and ImageSize use selectPage.
                if (controlData.IsGroupingView && controlData.GroupingPreviewHelper != null && controlData.GroupingPreviewHelper.Args != null)
                {
                    framePage = controlData.GroupingPreviewHelper.GetSelectedPageNum(selectPage);
                }

                m_previewPane.PreviewInfo.SelectPage = selectPage;
                m_previewPane.PreviewInfo.ZoomType = i_zoomType;
                // A zoom of zero or less keeps the stored value here; Zoom is replaced by the
                // computed percentage a few lines below in either case.
                if (i_zoom > 0)
                {
                    m_previewPane.PreviewInfo.Zoom = i_zoom;
                }

                // 表示倍率 (%) は画面の大きさから決まるので UI スレッドで求める。
                // イメージ系プラグインの画像は 100% で取得し、表示時に倍率をかける。
                bool isImagePlugIn = isScaledOnDisplay(previewItem.ItemPluginName);
                int zoomPercent = 100;
                // Invoke blocks until the UI thread has run the lambda, so zoomPercent is set
                // before it is read. ImageSize is zero-based, hence selectPage - 1; a scale of
                // 0.755 floors to 75.
                controlData.Window.Dispatcher.Invoke(DispatcherPriority.Render, new Action(() =>
                {
                    Size pageSize = controlData.ImageSize[selectPage - 1];
                    zoomPercent = (int)Math.Floor(m_previewPane.PreviewPageCommon.GetPageScale(pageSize, i_zoomType) * 100d);
                }));
                // Very small scales floor to 0, for example 0.004 gives 0, and are raised to 1 so
                // the plug-in is never asked for a zero magnification.
                if (zoomPercent < 1)
                {
                    zoomPercent = 1;
                }
                m_previewPane.PreviewInfo.Zoom = zoomPercent;
                // Image plug-ins always get 100 and are scaled when shown, so their cached image
                // serves every zoom; other plug-ins render and cache one image per magnification.
                int magnification = isImagePlugIn ? 100 : zoomPercent;

                // ページの画像 (取得済みならキャッシュから)
                CDtPreviewBitmapData bitmapData = m_previewPane.PreviewCommon.GetCacheBitmapData(selectPage, magnification);
                // The cache is keyed by the page position and magnification; only on a miss is the
                // plug-in asked to render.
                if (bitmapData == null)
                {
                    BitmapSource frame = plugIn.GetFrame(framePage, magnification);
                    // A null frame means no preview without an error message, unlike an exception,
                    // which adds one.
                    if (frame == null)
                    {
                        resultData.Result = DtResultType.None;
                        return resultData;
                    }
                    // A frozen bitmap can be read from other threads, which lets the UI thread
                    // show an image created on this one.
                    if (frame.CanFreeze && !frame.IsFrozen)
                    {
                        // UI スレッドで表示するため
                        frame.Freeze();
                    }

                    // PageNumber stores selectPage rather than framePage so later cache lookups by
                    // page position find this entry.
                    bitmapData = new CDtPreviewBitmapData()
                    {
                        TotalPage = totalPage,
                        PageNumber = selectPage,
                        Magnification = magnification,
                        BitmapFrame = frame,
                        PlugInName = previewItem.ItemPluginName,
                        PageBounds = new Rect(0, 0, frame.Width, frame.Height),
                    };
                    // The list is cleared by initializePlugIn whenever a different file or plug-in
                    // is opened, so cached images never belong to another file.
                    controlData.BitmapDataList.Add(bitmapData);
                }

                if (m_previewPane.PreviewInfo.IsCanceling)
                {
                    resultData.Result = DtResultType.Cancel;
                    return resultData;
                }

                // 表示する
                controlData.Window.Dispatcher.Invoke(DispatcherPriority.Render, new Action(() =>
                {
                    this.displayPage(bitmapData);
                }));

                // 表示したプレビューの完了は呼び出し元が通知する
                resultData.Result = m_previewPane.PreviewInfo.IsCanceling ? DtResultType.Cancel : DtResultType.DisplayThumbnail;
                // Cancellation can arrive while the page is being shown, so the result is decided
                // only after the dispatcher call returns.
                return resultData;
            }
            catch (CDtPreviewFinalizeException)
            {
                // 呼び出し元 (プレビュー実行処理) がログだけを出力する
                throw;
            }
            catch (Exception ex)
            {
                // プラグインの初期化・ページ数・ページサイズ・画像の取得に失敗した場合はエラーメッセージを持つ「データなし」を返す。
                // 呼び出し元がプラグイン情報を初期化してエラーメッセージを表示する。
                CDtDefines.Logger.LogErrorException(ex);
                // The exception type is turned into a code from 001 to 005 by getErrorCode, and
                // the message MG_FLV_0019 is built with that code's property;
                // CDtPreviewFinalizeException never reaches here because it is rethrown above.
                resultData.Result = DtResultType.None;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserErrorCodeManager.Instance.GetProperty(getErrorCode(ex)));
                return resultData;
            }
            finally
            {
                // Runs on every early return and on the rethrown finalize exception as well, so
                // each start log has a matching end log.
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("GetPreviewData"), "Return = {0}", resultData.Result);
            }
        }

        #endregion

        #region プライベートメソッド

        /// <summary>
        /// プラグインを初期化し、プレビュー情報 (プラグイン、総ページ数、ページサイズ、最大倍率) を設定します。
        /// 同じファイルを同じプラグインで初期化済みの場合は何もしません (ページめくり、ズーム)。
        /// </summary>
        /// <param name="i_plugIn">プラグイン</param>
        /// <param name="i_previewItem">プレビュー項目</param>
        /// <param name="i_filePath">ファイルパス</param>
        private void initializePlugIn(IDtPreviewPlugIn i_plugIn, CDtPreviewItem i_previewItem, string i_filePath)
        {
            CDtPreviewControlData controlData = m_previewPane.ControlData;

            // Reuse needs the very same plug-in instance, InitPlugin still true and the same path
            // ignoring case; page turns and zoom changes meet this and skip reopening the file.
            bool isInitialized = controlData.InitPlugin
                && object.ReferenceEquals(controlData.PluginInfo, i_plugIn)
                && string.Equals(m_initializedFilePath, i_filePath, StringComparison.OrdinalIgnoreCase);

            if (!isInitialized)
            {
                // The previous plug-in is finalized only if it was actually initialized, and
                // InitPlugin is cleared at once so a failure below does not leave the old plug-in
                // marked as open.
                if (controlData.PluginInfo != null && controlData.InitPlugin)
                {
                    controlData.PluginInfo.FinalizeOperation();
                    controlData.InitPlugin = false;
                }
                controlData.BitmapDataList.Clear();

                // PluginInfo and InitPlugin are set only after InitializeOperation returns; if it
                // throws, the exception reaches GetPreviewData's handler and the next call starts
                // over.
                i_plugIn.InitializeOperation(i_filePath);
                controlData.PluginInfo = i_plugIn;
                controlData.InitPlugin = true;
                m_initializedFilePath = i_filePath;
                m_previewPane.PreviewInfo.PreviewItem = i_previewItem;

                // Sizes are read at 100%, so ImageSize holds unscaled page sizes, which the zoom
                // calculation and the maximum zoom rate both expect.
                IList<Size> pageSizeList = i_plugIn.GetAllPageSize(100);
                controlData.SetImageSize(pageSizeList);
                m_previewPane.PreviewInfo.TotalPage = i_plugIn.GetFilePageNum();
            }

            // グループ化表示では、選択中のグループのページと共通ページだけを並べる
            if (controlData.IsGroupingView && controlData.GroupingPreviewHelper != null && controlData.GroupingPreviewHelper.Args != null)
            {
                // This runs even when the plug-in is reused, so switching groups replaces
                // ImageSize and TotalPage; a null list gives 0 pages, which GetPreviewData reports
                // as None.
                IList<Size> groupPageSizeList = controlData.GroupingPreviewHelper.SetGroupPagePreviewArea(i_plugIn.GetAllPageSize(100));
                controlData.SetImageSize(groupPageSizeList);
                m_previewPane.PreviewInfo.TotalPage = (groupPageSizeList == null) ? 0 : groupPageSizeList.Count;
            }

            // 最大倍率は一番長いページの辺から決まる
            IList<Size> imageSize = controlData.ImageSize;
            if (imageSize != null && imageSize.Count > 0)
            {
                // The longest side of any page decides the limit; for pages of 600x800 and
                // 1000x700 it is 1000. The slider is a control, so it is updated on the UI thread.
                double maxPageLength = imageSize.Max(size => Math.Max(size.Width, size.Height));
                int maxZoomRate = CDtBrowserUtility.GetPreviewMaxZoomRate(maxPageLength);
                controlData.Window.Dispatcher.Invoke(DispatcherPriority.Render, new Action(() =>
                {
                    m_previewPane.ToolBar.ZoomSliderData.MaxZoomRate = maxZoomRate;
                }));
            }
        }

        /// <summary>
        /// ページの画像を表示します (UI スレッド)。
        /// </summary>
        /// <param name="i_bitmapData">ページの画像</param>
        private void displayPage(CDtPreviewBitmapData i_bitmapData)
        {
            // Called through the dispatcher, so cancellation may have been requested after
            // GetPreviewData's last check.
            if (m_previewPane.PreviewInfo.IsCanceling)
            {
                return;
            }

            // 他のプレビューとメッセージを消す
            m_previewPane.PreviewDisplayMessageCommon.SetDisplayMessage(DtDisplayMessageType.None);
            // Other preview surfaces are hidden first so that only the image viewer stays visible;
            // the preview host is touched only if it exists.
            m_previewPane.m_loading.Visibility = Visibility.Hidden;
            m_previewPane.m_thumbnailBorder.Visibility = Visibility.Hidden;
            if (m_previewPane.ExistsPreviewHost)
            {
                m_previewPane.PreviewHost.Visibility = Visibility.Hidden;
            }
            m_previewPane.WebBrowser.Visibility = Visibility.Hidden;

            // 画像と表示領域
            BitmapSource bitmapSource = m_previewPane.PreviewCommon.SetBitmapData(i_bitmapData);
            // The image control is sized from the bitmap that SetBitmapData returns, which for
            // image plug-ins is the image scaled for display.
            m_previewPane.PreviewPageCommon.SetPreviewImageControlSize(bitmapSource);
            m_previewPane.m_previewImage.Visibility = Visibility.Visible;
            m_previewPane.m_imageViewer.Visibility = Visibility.Visible;
            m_previewPane.m_innerPanel.Visibility = Visibility.Visible;
            m_previewPane.PreviewPageCommon.SetPagePreviewArea(true);

            // ツールバー
            m_previewPane.SetControlVisibility(Visibility.Visible);
            // Page numbers are formatted with the thread's current culture.
            m_previewPane.ToolBar.CurrentPageText.Text = m_previewPane.PreviewInfo.SelectPage.ToString(Thread.CurrentThread.CurrentCulture);
            m_previewPane.ToolBar.TotalPageText.Content = m_previewPane.PreviewInfo.TotalPage.ToString(Thread.CurrentThread.CurrentCulture);

            CDtGroupingPreviewHelper groupingHelper = m_previewPane.ControlData.GroupingPreviewHelper;
            if (m_previewPane.ControlData.IsGroupingView && groupingHelper != null && groupingHelper.Args != null)
            {
                // IsTurnGroup is reset only after the group list and combo box are refreshed, so a
                // new group switch is accepted only after this display.
                groupingHelper.SetGroupNameList();
                groupingHelper.DisplayGroupComboBox();
                // グループ切り替えによる表示が終わったので、次の切り替えを受け付ける
                groupingHelper.IsTurnGroup = false;
            }

            // ページめくりで使用不可にしたコントロールを戻し、フォーカスを戻す
            object[] controls = m_previewPane.ControlData.GetControl();
            // Every control that GetControl returns is enabled again; each element is cast to
            // Control, so only controls may be registered there.
            foreach (Control control in controls)
            {
                control.IsEnabled = true;
            }
            int focusControl = m_previewPane.ControlData.FocusControl;
            // A FocusControl outside the array, such as a negative value, moves the focus nowhere.
            if (focusControl >= 0 && focusControl < controls.Length)
            {
                ((Control)controls[focusControl]).Focus();
            }
        }

        /// <summary>
        /// 画像を 100% で取得し、表示時に倍率をかけるプラグインか (<see cref="CDtPreviewCommon.SetBitmapData"/>)
        /// </summary>
        /// <param name="i_plugInName">プラグイン名</param>
        /// <returns>イメージ系プラグインの場合は true</returns>
        private static bool isScaledOnDisplay(string i_plugInName)
        {
            // The comparison is exact and case-sensitive; any other plug-in name renders at the
            // zoomed magnification.
            return "ImageViewerPlugIn".Equals(i_plugInName) || "DMImageViewerPlugIn".Equals(i_plugInName);
        }

        /// <summary>
        /// プラグインの例外に対応するエラーコード (このクラスでの失敗箇所の番号) を取得します。
        /// </summary>
        /// <param name="i_exception">例外</param>
        /// <returns>エラーコード</returns>
        private static string getErrorCode(Exception i_exception)
        {
            // The checks run in order and the first match wins; any other exception, such as one
            // from the pane or the dispatcher, maps to 005.
            if (i_exception is CDtPreviewInitializeException)
            {
                return "001";
            }
            if (i_exception is CDtPreviewGetFilePageNumException)
            {
                return "002";
            }
            if (i_exception is CDtPreviewGetAllPageSizeException)
            {
                return "003";
            }
            if (i_exception is CDtPreviewGetFrameException)
            {
                return "004";
            }
            return "005";
        }

        #endregion
    }

    #endregion
}
