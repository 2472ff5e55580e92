/*
 * Shared helper that every preview frame uses to reset and drive one CDtPreviewPane, whose
 * ControlData, PreviewInfo and WPF elements it reads and writes directly.
 * InitializePluginInformation shuts down the current plugin and clears page, rotation,
 * bitmap-cache and zoom state. InitializeDisplayHandler hides and releases the visual surfaces.
 * SetBitmapData and GetCacheBitmapData build and look up the bitmaps shown in the preview image.
 * Errors follow one path: DoErrorMessageDisplayHanlder marshals to the window's dispatcher,
 * ErrorMessageDisplayHandler shows the dialog, and SetPreviewItemStatus then pushes an Invalid
 * status update.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.View {
    /// <summary>
    /// 各プレビューフレームのクラスで行う共通処理クラスです。
    /// </summary> 
    public class CDtPreviewCommon {
        /// <summary>
        /// Pane whose state every method here reads and mutates; it is assigned once in the
        /// constructor, and only InitializeEditorPreviewInformation checks it for null.
        /// </summary>
        private CDtPreviewPane m_previewPane;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_previewPane">プレビューペインクラスのインスタンス</param>
        /// <exception cref="System.ArgumentNullException">Argument i_previewPane is null.</exception>
        public CDtPreviewCommon(CDtPreviewPane i_previewPane) {
            try {
                // Each method brackets its work with start/end log calls, with the end call in
                // finally so it is written even when an exception escapes.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));

                // ValidateArgument is reached only for a null pane, so a non-null pane skips it;
                // an exception raised there leaves the field unassigned.
                if (i_previewPane == null) {
                    //例外を発生させる
                    i_previewPane = CDtBrowserUtility.ValidateArgument<CDtPreviewPane>(i_previewPane, "i_previewPane");
                }

                m_previewPane = i_previewPane;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }

        }

        /// <summary>
        /// プラグイン情報を初期化します。
        /// </summary>
        public void InitializePluginInformation() {
            //プラグイン情報の初期化をする
            InitializePluginInformation(true, false);
        }

        /// <summary>
        /// プラグイン情報を初期化します。
        /// </summary>
        /// <param name="doGabageCollection">ガベージコレクションの実行有無</param>
        /// <param name="i_isSameFile">同一ファイルフラグ [true:同一ファイル]</param>
        public void InitializePluginInformation(bool doGabageCollection, bool i_isSameFile) {
            // Only the TurnPage reset runs unconditionally; everything else runs only while a
            // plugin is present. Exceptions are logged and reported as error code "021" instead of
            // propagating. The parameterless overload passes garbage collection on and same-file
            // off.
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("InitializePluginInformation"));

                //ページめくり処理の実行有無をfalseに設定する
                m_previewPane.ControlData.TurnPage = false;

                //表示可能なプラグインに存在する場合
                if (m_previewPane.ControlData.PluginInfo != null) {
                    //プラグインが初期化されている場合
                    if (m_previewPane.ControlData.InitPlugin) {
                        //プラグインの初期化(終了処理)
                        m_previewPane.ControlData.PluginInfo.FinalizeOperation();
                    }

                    //プラグインが初期化されていないことを設定する
                    m_previewPane.ControlData.InitPlugin = false;

                    // When the same file is reopened the previous rotation is kept, so a user's
                    // rotation survives the reload; a different file starts at 0 degrees.
                    if (!i_isSameFile) {
                        //回転角度を初期化する
                        m_previewPane.ControlData.RotateAngle = 0;
                    }

                    //全体の総ページ数を初期化する
                    m_previewPane.PreviewInfo.TotalPage = 0;

                    //選択ページを初期化する
                    m_previewPane.PreviewInfo.SelectPage = 0;

                    //エディタからのプレビュー表示情報を初期化する
                    InitializeEditorPreviewInformation();

                    //ページ単位のサムネイルイメージの情報を初期化
                    m_previewPane.ControlData.ThumbnailImageSource = null;

                    //プレビュー対象となっているアイテムを初期化する
                    m_previewPane.PreviewInfo.PreviewItem = null;

                    //表示可能なプラグインをリセットする
                    m_previewPane.ControlData.PluginInfo = null;

                    //ビットマップデータリストの初期化
                    m_previewPane.ControlData.BitmapDataList.Clear();
                    // The old list is emptied first, then replaced by a fresh empty collection, so
                    // later readers such as GetCacheBitmapData iterate a non-null, empty list.
                    m_previewPane.ControlData.SetBitmapDataList(null);
                    m_previewPane.ControlData.SetBitmapDataList(new Collection<CDtPreviewBitmapData>());

                    //画像サイズの情報を初期化
                    m_previewPane.ControlData.SetImageSize(null);

                    //ズーム情報の初期化
                    m_previewPane.ToolBar.ZoomSliderData.MaxZoomRate = 0;

                    // Collection runs only on request, after all references to the old plugin,
                    // thumbnails and bitmaps have been dropped above, so they can be reclaimed.
                    if (doGabageCollection) {
                        //ガベージコレクションの実行
                        CDtViewUtility.CollectGarbageCollection();
                    }
                }
            } catch (Exception e) {
                // An exception thrown while dispatching the message in this catch block is not
                // caught; it leaves the method after the finally block logs.
                CDtDefines.Logger.LogErrorException(e);

                //エラーメッセージを表示する
                DoErrorMessageDisplayHanlder("021");

            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("InitializePluginInformation"));

            }
        }

        /// <summary>
        /// エディタプレビュー表示情報を初期化します。
        /// </summary>
        public void InitializeEditorPreviewInformation() {
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("InitializeEditorPreviewInformation"));

                // Guarded because this is also public and may run before PreviewInfo exists; with
                // a null pane or PreviewInfo it does nothing.
                if (m_previewPane != null && m_previewPane.PreviewInfo != null) {
                    //編集中の総ページ数を初期化する
                    m_previewPane.PreviewInfo.TotalPageInEditor = 0;

                    //編集中の選択ページを初期化する
                    m_previewPane.PreviewInfo.SetSelectPagesInEditor(new Collection<int>() { 0 });

                    //編集中の回転角度を初期化する
                    m_previewPane.PreviewInfo.RotateAngleTypeInEditor = DtRotateAngleType.Rotate0;
                }

            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("InitializeEditorPreviewInformation"));

            }
        }

        /// <summary>
        /// プレビュー表示画面を初期化します。
        /// </summary>
        public void InitializeDisplayHandler() {
            // Clears image and thumbnail sources so bitmaps are no longer referenced, hides every
            // surface, and releases hosts only if they exist. The controls are then re-enabled.
            // Any exception is only logged, so a failure midway leaves the reset partly done.
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("InitializeDisplayHandler"));

                //プレビューイメージエリアのイメージソースをクリアする
                m_previewPane.m_previewImage.Source = null;

                //プレビューイメージエリアをHiddenにする
                m_previewPane.m_previewImage.Visibility = Visibility.Hidden;

                //プレビューイメージのパーツ用のパネルをHiddenにする
                m_previewPane.m_innerPanel.Visibility = Visibility.Hidden;

                //ImageViewerエリアをHiddenにする
                m_previewPane.m_imageViewer.Visibility = Visibility.Hidden;

                //ローディングエリアをHiddenにする
                m_previewPane.m_loading.Visibility = Visibility.Hidden;

                //サムネイルイメージエリアのイメージソースをクリアする
                m_previewPane.m_thumbnailImage.Source = null;

                //サムネイルイメージエリアのサイズを初期化する
                m_previewPane.m_thumbnailImage.Height = 0;
                // With both dimensions at 0 the thumbnail takes no layout space until a new size
                // is set.
                m_previewPane.m_thumbnailImage.Width = 0;

                //サムネイルイメージのボーダーをHiddenにする
                m_previewPane.m_thumbnailBorder.Visibility = Visibility.Hidden;

                //プレビューペインコントロールをHiddenにする
                m_previewPane.SetControlVisibility(Visibility.Hidden);

                //PreviewHostが存在する場合
                if (m_previewPane.ExistsPreviewHost) {
                    //PreviewHostをHiddenにする
                    m_previewPane.PreviewHost.Visibility = Visibility.Hidden;
                }

                //WebBrowserをHiddenにする
                m_previewPane.WebBrowser.Visibility = Visibility.Hidden;

                //WebBrowserPreviewHostが存在する場合
                if (m_previewPane.ExistsWebBrowserPreviewHost) {
                    //WebBrowserPreviewHostをリリースする
                    m_previewPane.WebBrowserPreviewHost.ReleasePreview(m_previewPane.WebBrowserPreviewHostBorder);
                }

                //EditorProcessHostが存在する場合
                if (m_previewPane.ExistsEditorProcessHost) {
                    //EditorProcessHostをリリースする
                    m_previewPane.EditorProcessHost.ReleasePreview(m_previewPane.EditorProcessHostBorder);
                }

                //コントロールをEnabledにする
                foreach (System.Windows.Controls.Control item in m_previewPane.ControlData.GetControl()) {
                    // Each control returned by GetControl is re-enabled, undoing any disabling
                    // done while a preview was loading.
                    item.IsEnabled = true;
                }
            } catch (Exception e) {
                // Swallowed after logging; unlike InitializePluginInformation no error dialog is
                // shown.
                CDtDefines.Logger.LogErrorException(e);

            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("InitializeDisplayHandler"));
            }
        }

        /// <summary>
        /// エラーメッセージ表示を実行します。
        /// </summary>
        /// <param name="i_errorCode">エラーコード</param>
        /// <exception cref="System.InvalidOperationException">呼び出し先がメインスレッドと関連つけられていない場合、即ちメインスレッドが終了した場合</exception>
        public void DoErrorMessageDisplayHanlder(string i_errorCode) {
            //エラーメッセージを表示する
            CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0019", CDtBrowserErrorCodeManager.Instance.GetProperty(i_errorCode));
            // Invoke is synchronous, so the caller waits while ErrorMessageDisplayHandler runs on
            // the window's UI thread at Render priority. The message text comes from the error
            // code's property, wrapped in message "MG_FLV_0019".
            ErrorMessageDisplayHandlerDelegate handler = new ErrorMessageDisplayHandlerDelegate(ErrorMessageDisplayHandler);
            this.m_previewPane.ControlData.Window.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Render, handler, messageData);
        }

        /// <summary>
        /// エラーメッセージ表示を実行します。
        /// </summary>
        /// <param name="i_messageData">ユーザーメッセージデータ</param>
        public void ErrorMessageDisplayHandler(CDtMessageData i_messageData) {
            // The display-message state is set to Error and the item is marked Invalid even when
            // the message data is null; only the dialog is skipped.
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ErrorMessageDisplayHandler"));

                //表示メッセージの表示要否判定を変更する
                this.m_previewPane.PreviewDisplayMessageCommon.SetDisplayMessage(DtDisplayMessageType.Error);

                //エラーメッセージを表示する
                if (i_messageData != null) {
                    CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_previewPane.ControlData.Window, i_messageData);
                }

                //プレビューアイテムの状態を初期化して、オフラインにする
                SetPreviewItemStatus(DtPreviewItemStatus.Invalid);

            } catch (Exception e) {
                CDtDefines.Logger.LogErrorException(e);

            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ErrorMessageDisplayHandler"));
            }
        }

        /// <summary>
        /// エラーメッセージ表示を実行します。
        /// </summary>
        /// <param name="i_messageData">ユーザーメッセージデータ</param>
        public void ErrorMessageDisplay(CDtMessageData i_messageData) {
            // Unlike ErrorMessageDisplayHandler, this runs on the calling thread, has no null
            // check or catch, and leaves the item status unchanged.
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ErrorMessageDisplay"));

                //エラーメッセージを表示する
                CDtBrowserMessageBoxHelper.ShowMessageBox(this.m_previewPane.ControlData.Window, i_messageData);

            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ErrorMessageDisplay"));

            }
        }

        /// <summary>
        /// BrowserのプレビューをキャンセルしてTempファイルをクリアします。
        /// </summary>
        public void CancelWebBrowserPreview() {
            // Only COMException from the browser is caught and logged; any other exception
            // propagates to the caller.
            try {
                //キャンセル対象のURLが表示されている場合
                if (m_previewPane.m_webBrowser.Source != null) {
                    m_previewPane.m_webBrowser.Source = null;
                }
            } catch (System.Runtime.InteropServices.COMException e) {
                CDtDefines.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// WebBrowserの解放を行います。
        /// </summary>
        public void ReleaseWebBrowser() {
            // Cancellation happens only while keyboard focus is inside the window; otherwise this
            // call does nothing.
            if (m_previewPane.ControlData.Window.IsKeyboardFocusWithin) {
                //WebBrowserInLayout使用時のよるWebBrowserプレビュー時のトンネリングを解消するため、キャンセル処理を追加 
                //WebBrowserプレビューCancel
                CancelWebBrowserPreview();
            }
        }

        /// <summary>
        /// ビットマップデータ情報を設定します。
        /// </summary>
        /// <param name="i_bitmapData">ビットマップデータの情報</param>
        /// <returns>ビットマップイメージを返却する。</returns>
        /// <exception cref="System.ArgumentNullException">Argument i_bitmapData is null.</exception>
        public BitmapSource SetBitmapData(CDtPreviewBitmapData i_bitmapData) {
            // Stays null only if an exception leaves the method, in which case nothing is
            // returned.
            BitmapSource cachedBitmap = null; ;

            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetBitmapData"));

                //引数の妥当性検証
                if (i_bitmapData == null) {
                    i_bitmapData = CDtBrowserUtility.ValidateArgument<CDtPreviewBitmapData>(i_bitmapData, "i_bitmapData");
                }

                //プラグイン名がImageViewerPlugInの場合
                if ("ImageViewerPlugIn".Equals(i_bitmapData.PlugInName) || "DMImageViewerPlugIn".Equals(i_bitmapData.PlugInName)) {
                    //DPI情報よりBitmapFrameの拡大率を求める（※既定値は96dpi）
                    double zoomDpiX = 96d / i_bitmapData.BitmapFrame.DpiX;
                    // Both factors rescale pixels to a 96-dpi basis: a 300-dpi frame gets 96/300 =
                    // 0.32, so a 3000-pixel-wide scan becomes 960 pixels at 100% zoom.
                    double zoomDpiY = 96d / i_bitmapData.BitmapFrame.DpiY;

                    //Zoom指定が％指定（Zoom Type=0）かFit指定（Zoom Type=1）かで処理を変える
                    double zoomRateX = 0;
                    double zoomRateY = 0;

                    // Arbitrary zoom is a percentage: Zoom 150 gives 1.5, and with the 0.32 DPI
                    // factor the 3000-pixel scan becomes 3000 × 0.48 = 1440 pixels.
                    if (m_previewPane.PreviewInfo.ZoomType == DtZoomSettingType.Arbitrary) {
                        zoomRateX = m_previewPane.PreviewInfo.Zoom / 100d;
                        zoomRateY = m_previewPane.PreviewInfo.Zoom / 100d;
                    } else {
                        //選択しているページの画像サイズ情報を取得
                        System.Collections.Generic.IList<Size> imageSizes = m_previewPane.ControlData.ImageSize;
                        int imageSizeIndex = m_previewPane.PreviewInfo.SelectPage;

                        // SelectPage is 1-based, so it must be between 1 and the number of
                        // ImageSize entries; page 1 reads entry 0.
                        Size imageData = imageSizes[imageSizeIndex - 1];
                        // Fit mode uses one scale from the page size for both axes, which keeps
                        // the aspect ratio.
                        zoomRateY = zoomRateX = m_previewPane.PreviewPageCommon.GetPageScale(imageData);
                    }

                    //TransformedBitmapクラスを使用して、拡大率を元のBitmapFrameに対して設定する
                    cachedBitmap = new TransformedBitmap(i_bitmapData.BitmapFrame, new ScaleTransform(zoomDpiX * zoomRateX, zoomDpiY * zoomRateY));
                } else {
                    //CachedBitmapクラスを使用して、ビットマップフレームから指定して直接初期化する
                    cachedBitmap = new CachedBitmap(i_bitmapData.BitmapFrame, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                }

                // Rotation is applied to the Image element as a LayoutTransform rather than to the
                // bitmap, so layout reserves the rotated bounds; the angle is the one
                // InitializePluginInformation resets.
                TransformGroup tg = new TransformGroup();
                tg.Children.Add(new RotateTransform(m_previewPane.ControlData.RotateAngle));
                m_previewPane.m_previewImage.LayoutTransform = tg;

                // Freezing makes the bitmap immutable, which lets it be used from other threads
                // and returned to callers without being changed.
                cachedBitmap.Freeze();

                //表示可能領域全体に拡大する
                m_previewPane.m_previewImage.Stretch = Stretch.Fill;

                //プレビューイメージエリアにビットマップデータをセットする
                m_previewPane.m_previewImage.Source = cachedBitmap;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetBitmapData"));
            }

            // Returns the same frozen bitmap that was assigned to the preview image.
            return cachedBitmap;
        }

        /// <summary>
        /// ビットマップデータの取得を行います。
        /// </summary>
        /// <param name="i_pageNum">プレビューページ</param>
        /// <param name="i_zoom">Zoom倍率</param>
        /// <returns>ビットマップデータ（存在しない場合はnull）</returns>
        public CDtPreviewBitmapData GetCacheBitmapData(int i_pageNum, int i_zoom) {
            // Returns the first entry in list order that matches the page. For the two
            // image-viewer plugin names i_zoom is ignored and only a 100% entry qualifies, because
            // SetBitmapData applies the zoom itself; other plugins need the exact magnification.
            // Example: page 3 at zoom 200 matches an image-viewer entry for page 3 at 100, while
            // another plugin's page-3 entry at 150 is skipped.
            CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetCacheBitmapData"), "Argument1 = {0} : Argument2 = {1}", i_pageNum, i_zoom);
            try {
                //リストから、指定した名前とページが存在するかどうかかのチェック
                foreach (CDtPreviewBitmapData data in m_previewPane.ControlData.BitmapDataList) {
                    // Entries for other pages are skipped regardless of plugin or magnification.
                    if (data.PageNumber == i_pageNum) {
                        //プラグイン名がImageViewerPlugInの場合
                        if ("ImageViewerPlugIn".Equals(data.PlugInName) || "DMImageViewerPlugIn".Equals(data.PlugInName)) {
                            //なおかつ、Zoomがデフォルト(100%)の時
                            if (data.Magnification == 100) {
                                return data;
                            } else {
                                //再描画する
                                continue;
                            }

                            //プラグイン名がImageViewerPlugIn以外
                        } else {
                            //Zoom倍率が等しい場合
                            if (data.Magnification == i_zoom) {
                                return data;
                            } else {
                                //再描画する
                                continue;
                            }
                        }
                    }
                }

                // Null means no usable cached bitmap, including when the list is empty, so the
                // caller has to render the page.
                return null;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetCacheBitmapData"));
            }
        }

        /// <summary>
        /// プレビューアイテムの状態を設定する
        /// </summary>
        /// <param name="i_itemStatus">プレビューアイテムの状態</param>
        public void SetPreviewItemStatus(DtPreviewItemStatus i_itemStatus) {
            // Builds an UpdateStatus request tagged with the pane's WindowKind and hands it to the
            // pane, which raises the status event.
            try {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("SetPreviewItemStatus"));

                //プレビュー引数情報を生成する
                var args = new CDtPreviewArgs(DtPreviewRequest.UpdateStatus, m_previewPane.WindowKind);

                //プレビューアイテムの状態を設定する
                args.Status = i_itemStatus;

                //Eventの発火
                m_previewPane.PushUpdateStatusCommand(args);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("SetPreviewItemStatus"));
            }

        }

        /// <summary>
        /// プレビュー要求引数を元にIsEditPreviewプロパティの設定を行う
        /// </summary>
        /// <param name="i_args">プレビュー要求引数インスタンス</param>
        public void SetIsEditPreview(CDtPreviewArgs i_args) {
            // Unlike the constructor and SetBitmapData, this throws directly instead of using
            // ValidateArgument.
            if (i_args == null) {
                throw new ArgumentNullException("i_args", "Argument i_args is null.");
            }
             
            // Both flags are copied as given, replacing whatever the previous request set.
            m_previewPane.PreviewInfo.IsEditPreview = i_args.IsEditPreview;
            m_previewPane.PreviewInfo.IsModified = i_args.IsModified;
        }
    }
}
