/*
 * Connects a preview pane's toolbar and size changes to the page preview. The constructor
 * subscribes handlers to the pane and its toolbar and creates one grab-mode handler; that
 * handler's mouse handlers are attached to the preview image only while the grab button is
 * checked, and Dispose(bool) removes everything. Resizing and rotation rebuild the shown bitmap
 * from a cache keyed by selected page and zoom, which is the Zoom value only when the zoom type is
 * Arbitrary and 100 otherwise. For the XPS plug-in outside Arbitrary zoom, resizing and rotation
 * instead go through the Zoom navigation command. Page entry, the zoom step buttons and the zoom
 * dialog button turn user input into a preview request, a Zoom command parameter or a pushed
 * settings command. The resize and rotate handlers act only while PreviewInfo.IsBusy is false, and
 * reset the display through PreviewCommon on OutOfMemoryException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// プレビューツールバー イベントハンドルクラス
    /// </summary>
    public class CDtPreviewToolBarEventHandler : IDisposable
    {
        #region メンバ変数

        /// <summary>
        /// プレビューペイン
        /// </summary>
        private CDtPreviewPane m_previewPane;

        /// <summary>
        /// グラブツールイベントハンドルクラス
        /// </summary>
        private CDtPreviewGrabModeEventHandler m_previewGrabModeEventHandler;

        /// <summary>
        /// リソース解放済みフラグ
        /// </summary>
        private bool m_disposed;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_previewPane">プレビューペイン</param>
        public CDtPreviewToolBarEventHandler( CDtPreviewPane i_previewPane )
        {
            // The finally block writes the end log entry whether the constructor finishes or one
            // of the subscriptions below throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( ".ctor" ) );

                // 引数のnullチェック
                if ( null == i_previewPane )
                {
                    // This line runs only when the argument is null. The helper's return value
                    // replaces the argument, so the pane stored below is whatever ValidateArgument
                    // returns.
                    i_previewPane = CDtBrowserUtility.ValidateArgument<CDtPreviewPane>( i_previewPane, "i_previewPane" );
                }

                m_previewPane               = i_previewPane;
                // The grab handler is built once here, but its mouse handlers reach the preview
                // image only in grabModeButtonCheckedHandler. Keeping one instance lets check,
                // uncheck and Dispose(bool) build equal delegates for += and -=.
                m_previewGrabModeEventHandler = new CDtPreviewGrabModeEventHandler( m_previewPane );

                // Every subscription made in this constructor has a matching removal in
                // Dispose(bool). A handler added here without a removal there would keep this
                // object reachable from the pane's events.
                m_previewPane.SizeChanged += new SizeChangedEventHandler( this.sizeChangedHandler );
                m_previewPane.ToolBar.LeftButton.Click += new RoutedEventHandler( this.leftButtonClickHandler );
                m_previewPane.ToolBar.RightButton.Click += new RoutedEventHandler( this.rightButtonClickHandler );
                m_previewPane.ToolBar.CurrentPageText.KeyDown += new KeyEventHandler( this.pageTextKeyDownHandler );
                m_previewPane.ToolBar.CurrentPageText.IsKeyboardFocusedChanged += new DependencyPropertyChangedEventHandler( this.pageTextKeyboardFocusedChangedHandler );
                m_previewPane.ToolBar.CurrentPageText.GotKeyboardFocus += new KeyboardFocusChangedEventHandler( this.pageTextGotKeyboardFocusHandler );
                m_previewPane.ToolBar.ZoomSettingDialogButton.Click += new RoutedEventHandler( this.zoomSettingDialogButtonClickHandler );

                // Grab mode follows Checked and Unchecked rather than Click, so setting IsChecked
                // from code also attaches or detaches the grab mouse handlers.
                m_previewPane.ToolBar.GrabModeButton.Checked += new RoutedEventHandler( this.grabModeButtonCheckedHandler );
                m_previewPane.ToolBar.GrabModeButton.Unchecked += new RoutedEventHandler( this.grabModeButtonUncheckedHandler );
                // Only Unchecked is subscribed for this button, and its handler immediately sets
                // IsChecked back to true.
                m_previewPane.ToolBar.PageViewChangeButton.Unchecked += new RoutedEventHandler( this.pageViewChangeButtonClickEventHandler );

                // Zoom in and zoom out share setZoom, which steps the zoom by 10 percent and
                // clamps the result to 5..200.
                m_previewPane.ToolBar.ZoomInButton.Click += new RoutedEventHandler( this.zoomInButtonClickEventHandler );
                m_previewPane.ToolBar.ZoomOutButton.Click += new RoutedEventHandler( this.zoomOutButtonClickEventHandler );

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( ".ctor" ) );
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtPreviewToolBarEventHandler()
        {
            // The finalizer passes false, so only the disposed flag is set. Event removal and
            // disposal of the grab handler run only through the public Dispose().
            this.Dispose( false );
        }
        #endregion

        #region サイズ変更イベントハンドラ

        /// <summary>
        /// サイズ変更時のイベントハンドラ
        /// </summary>
        /// <param name="sender">送出元</param>
        /// <param name="e">イベント発生時に発生するイベントデータを含む SizeChangedEventArgs</param>
        private void sizeChangedHandler( object sender, SizeChangedEventArgs e )
        {

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "sizeChangedHandler" ) );

#region サムネイル対応

                // Without a preview file there is nothing to lay out, so the handler returns
                // before touching either the thumbnail or the page controls.
                if ( false == m_previewPane.PreviewInfo.Exists )
                {
                    return;
                }

                // A non-null thumbnail source means the pane shows a thumbnail instead of a
                // rendered page. The thumbnail is sized to the pane, and the page path below is
                // skipped by the return.
                if ( null != m_previewPane.ControlData.ThumbnailImageSource )
                {
                    // サムネイルの場合
                    m_previewPane.m_thumbnailImage.Width  = 0;

                    // プレビューペインのサイズが、デフォルトの余白を加味しない場合マイナス値になるため、加味して処理する
                    if ( 0 < ( m_previewPane.ActualWidth - CDtPreviewConstants.DEFAULT_MARGIN.Left - CDtPreviewConstants.DEFAULT_MARGIN.Right ) )
                    {
                        // Example with margins of 10 on each side: an ActualWidth of 300 gives a
                        // thumbnail width of 280. A pane of 20 or narrower leaves the width at the
                        // 0 set above.
                        m_previewPane.m_thumbnailImage.Width = m_previewPane.ActualWidth - CDtPreviewConstants.DEFAULT_MARGIN.Left - CDtPreviewConstants.DEFAULT_MARGIN.Right;
                    }
                    // The height is reset to 0 first for the same reason, so a pane too small for
                    // margins and toolbar ends with height 0.
                    m_previewPane.m_thumbnailImage.Height = 0;
                    // The height also subtracts the toolbar area's ActualHeight, so the thumbnail
                    // fits below it. Keeping the value above zero matters because WPF rejects a
                    // negative Height.
                    if ( 0 < ( m_previewPane.ActualHeight - CDtPreviewConstants.DEFAULT_MARGIN.Top - CDtPreviewConstants.DEFAULT_MARGIN.Bottom - m_previewPane.m_controlToolBarArea.ActualHeight ) )
                    {
                        m_previewPane.m_thumbnailImage.Height = m_previewPane.ActualHeight - CDtPreviewConstants.DEFAULT_MARGIN.Top - CDtPreviewConstants.DEFAULT_MARGIN.Bottom - m_previewPane.m_controlToolBarArea.ActualHeight;
                    }

                    // サムネイルの場合はサイズ変更時は何もしない
                    return;
                }
#endregion

                // A SelectPage of 0 means no page is selected yet. Exists is already known to be
                // true here, because of the earlier return.
                if ( true == m_previewPane.PreviewInfo.Exists && 0 == m_previewPane.PreviewInfo.SelectPage )
                {
                    // 初期状態の場合は何もしない
                    return;
                }

                // ビジーでない場合のみ実行。
                if ( false == m_previewPane.PreviewInfo.IsBusy )
                {
                    // In Arbitrary mode the viewer follows the pane size directly, minus the
                    // toolbar area, and no bitmap is rebuilt.
                    if ( DtZoomSettingType.Arbitrary == m_previewPane.PreviewInfo.ZoomType )
                    {
                        // プレビューバーの表示エリアがサイズ変更になったらページプレビューエリアを再設定する。
                        m_previewPane.m_imageViewer.Width  = m_previewPane.ActualWidth;
                        // Math.Max keeps the height at zero or more when the toolbar is taller
                        // than the pane. For example, a 40 pane with a 60 toolbar gives 0 rather
                        // than -20.
                        m_previewPane.m_imageViewer.Height = Math.Max( 0.0, m_previewPane.ActualHeight - m_previewPane.m_controlToolBarArea.ActualHeight );

                        // ページプレビューエリアを再設定する。
                        m_previewPane.PreviewPageCommon.SetPagePreviewArea( true );
                    }
                    else
                    {
                        // For the XPS plug-in, the new layout comes from the Zoom command once the
                        // resize has settled, not from the bitmap cache.
                        if ( m_previewPane.PreviewInfo.PreviewItem.ItemPluginName.Equals( "XPSViewerPlugIn" ) )
                        {
                            // 画面サイズ変更が反映されてからズームを実行
                            executeDelayZoom( ( ( sender as CDtPreviewPane ).Dispatcher ) );
                        }
                        else
                        {
                            // This branch is only reached when ZoomType is not Arbitrary, so the
                            // cache is always looked up at 100 here.
                            int zoom = m_previewPane.PreviewInfo.Zoom;
                            if ( m_previewPane.PreviewInfo.ZoomType != DtZoomSettingType.Arbitrary )
                            {
                                // 標準表示, 標準幅合わせの場合は 100% に
                                zoom = 100;
                            }
                            // The cache is looked up by selected page and zoom. A miss shows
                            // message MG_FLV_0019 with error code property "061" and leaves the
                            // current image as it is.
                            CDtPreviewBitmapData cacheBitmapData = m_previewPane.PreviewCommon.GetCacheBitmapData( m_previewPane.PreviewInfo.SelectPage, zoom );
                            if ( null == cacheBitmapData )
                            {
                                CDtDefines.Logger.LogError( "bitmapSource is null" );
                                CDtMessageData ret = CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty( "061" ) } );
                                m_previewPane.PreviewCommon.ErrorMessageDisplay( ret );
                                return;
                            }

                            // The panel and viewer stay hidden while the bitmap and control size
                            // are applied, and are shown again only after SetPagePreviewArea has
                            // run.
                            m_previewPane.m_innerPanel.Visibility  = Visibility.Hidden;
                            m_previewPane.m_imageViewer.Visibility = Visibility.Hidden;

                            // SetBitmapData turns the cached entry into the BitmapSource whose
                            // size then drives SetPreviewImageControlSize.
                            BitmapSource bitmapSource = m_previewPane.PreviewCommon.SetBitmapData( cacheBitmapData );

                            // コントロールの大きさを画像のサイズに合わせる。
                            m_previewPane.PreviewPageCommon.SetPreviewImageControlSize( bitmapSource );

                            // ページプレビューエリアを再設定する。
                            m_previewPane.PreviewPageCommon.SetPagePreviewArea( true );

                            m_previewPane.m_imageViewer.Visibility = Visibility.Visible;
                            m_previewPane.m_innerPanel.Visibility  = Visibility.Visible;
                        }
                    }
                }
            }
            catch ( System.OutOfMemoryException ex )
            {
                // Only OutOfMemoryException is caught here. The display is reset and message
                // display disabled, and any other exception propagates to the event's caller.
                CDtDefines.Logger.LogErrorException( ex );

                m_previewPane.PreviewCommon.InitializeDisplayHandler();
                m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler();

                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "sizeChangedHandler" ) );

            }
        }
        #endregion

        #region ツールバー

        #region 左回転ボタンクリック
        /// <summary>
        /// 左回転ボタンクリック時のイベントハンドラ
        /// </summary>
        /// <param name="sender">送出元</param>
        /// <param name="e">イベント発生時に発生するイベントデータを含む RoutedEventArgs</param>
        private void leftButtonClickHandler( object sender, RoutedEventArgs e )
        {

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "leftButtonClickHandler" ) );

                // ビジーでない場合処理を実行する。
                if ( false == m_previewPane.PreviewInfo.IsBusy )
                {
                    //ツールバーの左ボタンにフォーカスを当てる
                    m_previewPane.ToolBar.LeftButton.Focus();

                    // Left rotation turns 90 degrees counter-clockwise: 0 goes to 270, 90 to 0,
                    // 180 to 90 and 270 to 180.
                    int nextAngle = 0;
                    // setNextAngel writes the angle back to RotateAngle as plain degrees, and it
                    // is read here through the DtRotateAngleType cast. A value that matches no
                    // case takes the default branch.
                    switch ( (DtRotateAngleType)m_previewPane.ControlData.RotateAngle )
                    {
                        case DtRotateAngleType.Rotate0:
                            nextAngle = 270;
                            break;
                        case DtRotateAngleType.Rotate90:
                            nextAngle = 0;
                            break;
                        case DtRotateAngleType.Rotate180:
                            nextAngle = 90;
                            break;
                        case DtRotateAngleType.Rotate270:
                            nextAngle = 180;
                            break;
                        // An unknown angle reports MG_FLV_0019 with error code property "071" and
                        // returns without rotating.
                        default:
                            CDtDefines.Logger.LogError( "m_rotateAngle is invalid" );

                            CDtMessageData ret = CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty( "071" ) } );
                            m_previewPane.PreviewCommon.ErrorMessageDisplay( ret );
                            return;
                    }

                    // The rotation work is shared with the right button. A retry failure inside
                    // setNextAngel rethrows OutOfMemoryException, which the catch below handles.
                    this.setNextAngel( nextAngle );
                }
            }
            catch ( System.OutOfMemoryException ex )
            {
                // This reset matches the one in the size handler. It also covers the
                // OutOfMemoryException that setNextAngel rethrows after three failed attempts.
                CDtDefines.Logger.LogErrorException( ex );

                m_previewPane.PreviewCommon.InitializeDisplayHandler();
                m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler();

                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "leftButtonClickHandler" ) );
            }
        }
        #endregion

        #region 右回転ボタンクリック
        /// <summary>
        /// 右回転ボタンクリック時のイベントハンドラ
        /// </summary>
        /// <param name="sender">送出元</param>
        /// <param name="e">イベント発生時に発生するイベントデータを含む RoutedEventArgs</param>
        private void rightButtonClickHandler( object sender, RoutedEventArgs e )
        {

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "rightButtonClickHandler" ) );

                // ビジーでない場合処理を実行する。
                if ( false == m_previewPane.PreviewInfo.IsBusy )
                {

                    //ツールバーの右ボタンにフォーカスを当てる
                    m_previewPane.ToolBar.RightButton.Focus();

                    // Right rotation turns 90 degrees clockwise: 0 goes to 90, 90 to 180, 180 to
                    // 270 and 270 back to 0. This is the inverse of the left button's table.
                    int nextAngle = 0;
                    switch ( (DtRotateAngleType)m_previewPane.ControlData.RotateAngle )
                    {
                        case DtRotateAngleType.Rotate0:
                            nextAngle = 90;
                            break;
                        case DtRotateAngleType.Rotate90:
                            nextAngle = 180;
                            break;
                        case DtRotateAngleType.Rotate180:
                            nextAngle = 270;
                            break;
                        case DtRotateAngleType.Rotate270:
                            nextAngle = 0;
                            break;
                        // The error path is the same as for the left button, but uses error code
                        // property "081".
                        default:
                            CDtDefines.Logger.LogError( "m_rotateAngle is invalid" );

                            CDtMessageData ret = CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty( "081" ) } );
                            m_previewPane.PreviewCommon.ErrorMessageDisplay( ret );
                            return;
                    }

                    // The rotation work is shared with the left button.
                    this.setNextAngel( nextAngle );
                }
            }
            catch ( System.OutOfMemoryException ex )
            {
                // This handles OutOfMemoryException, including the one setNextAngel rethrows after
                // its retries are used up.
                CDtDefines.Logger.LogErrorException( ex );

                m_previewPane.PreviewCommon.InitializeDisplayHandler();
                m_previewPane.PreviewDisplayMessageCommon.DisableMessageDisplayHandler();

                return;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "rightButtonClickHandler" ) );
            }
        }
        #endregion

        #region 左/右回転サブ処理
        /// <summary>
        /// 左/右回転サブ処理
        /// </summary>
        /// <param name="i_nextAngle">次の回転角度</param>
        private void setNextAngel( int i_nextAngle )
        {
            // For the XPS plug-in outside the arbitrary zoom, rotation goes through the Zoom command with
            // the current ZoomType. RotateAngle is not written here on that path.
            if ( true == m_previewPane.PreviewInfo.PreviewItem.ItemPluginName.Equals( "XPSViewerPlugIn" )
              && DtZoomSettingType.Arbitrary != m_previewPane.PreviewInfo.ZoomType )
            {
                // The command parameter carries the current zoom type and the new angle. The
                // command's receiver applies both, and this handler does not touch the image.
                CDtZoomCommandData data = new CDtZoomCommandData();
                data.ZoomType = m_previewPane.PreviewInfo.ZoomType;
                data.RotateAngle = i_nextAngle;
                NavigationCommands.Zoom.Execute( data, null );
            }
            else
            {
                // The new angle is stored before the cache lookup. It stays stored even when the
                // lookup misses and the method returns early.
                m_previewPane.ControlData.RotateAngle = i_nextAngle;

                // Example: ZoomType FitWidth with Zoom 75 looks up the cache at 100, while
                // ZoomType Arbitrary with Zoom 75 looks it up at 75.
                int zoom = m_previewPane.PreviewInfo.Zoom;

                if ( m_previewPane.PreviewInfo.ZoomType != DtZoomSettingType.Arbitrary )
                {
                    // 標準表示, 標準幅合わせの場合は 100% に
                    zoom = 100;
                }

                // A cache miss reports MG_FLV_0019 with error code property "082" and returns,
                // leaving the image blank because its Source has not been restored.
                CDtPreviewBitmapData cacheBitmapData = m_previewPane.PreviewCommon.GetCacheBitmapData( m_previewPane.PreviewInfo.SelectPage, zoom );
                if ( null == cacheBitmapData )
                {
                    CDtDefines.Logger.LogError( "bitmapSource is null" );
                    CDtMessageData ret = CDtBrowserMessageBoxHelper.GetMessageData( "MG_FLV_0019", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty( "082" ) } );
                    m_previewPane.PreviewCommon.ErrorMessageDisplay( ret );
                    return;
                }

                ///////////////////////////////////////////
                //  Clear the existing bitmapSource.
                ///////////////////////////////////////////
                m_previewPane.m_previewImage.Source = null;

                // The image source is cleared and a collection forced before the new bitmap is
                // built. This way the control no longer references the old image when memory is
                // needed for the new one.
                CDtViewUtility.CollectGarbageCollection();

                // Up to three attempts are made. Each OutOfMemoryException triggers a collection,
                // a 100 ms wait and a retry, while a success breaks out. For example, fail, fail,
                // success leaves retryCount at 2 and throws nothing.
                BitmapSource bitmapSource = null;
                int retryCount            = 0;
                Exception retryException  = null;
                do
                {
                    try
                    {
                        bitmapSource = m_previewPane.PreviewCommon.SetBitmapData( cacheBitmapData );
                        // magnificate receives the current ZoomType, so it writes back the same
                        // type and only the image and its size change.
                        this.magnificate( bitmapSource, m_previewPane.PreviewInfo.ZoomType, cacheBitmapData.PlugInName );
                        m_previewPane.PreviewPageCommon.SetPagePreviewArea( true );
                    }
                    catch ( OutOfMemoryException expError )
                    {
                        retryException = expError;
                        CDtViewUtility.CollectGarbageCollection();
                        Thread.Sleep( 100 ); // 0.1秒待機
                        retryCount++;
                        // In a do-while, continue jumps to the while test, so the third failure
                        // sets retryCount to 3 and ends the loop.
                        continue;
                    }
                    break;
                } while ( retryCount < 3 );

                // After three failures the last OutOfMemoryException is thrown to the calling
                // rotate handler's OutOfMemoryException catch.
                if ( retryCount >= 3 )
                {
                    throw retryException;
                }
            }
        }
        #endregion

        #region テキストボックスキーダウン
        /// <summary>
        /// テキストボックスキーダウン時のイベントハンドラ
        /// </summary>
        /// <param name="sender">送出元</param>
        /// <param name="e">イベント発生時に発生するイベントデータを含む KeyEventArgs</param>
        private void pageTextKeyDownHandler( object sender, KeyEventArgs e )
        {

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "pageTextKeyDownHandler" ) );

                // enterキーが押されていない場合、処理を終了する。
                if ( Key.Return != e.Key )
                {
                    return;
                }

                // The sender is the CurrentPageText box this handler was attached to in the
                // constructor. Non-Return keys have already returned before e.Handled is set, so
                // they keep their normal text editing.
                TextBox textBox = sender as TextBox;

                // テキストエリアがフォーカスを持っていない場合、処理を終了する。
                // Windows7 で DataGrid上から、Up, Downキー押下した場合、ツールバーを経由しIntegerUpDownにフォーカスがきてしまうため対応
                if ( false == textBox.IsFocused )
                {
                    return;
                }

                // テキストボックスに入力された文字列
                string inputString = textBox.Text;

                // The inner finally marks Return as handled on every path below, including a
                // rejected number and a grab in progress. Valid input only reaches
                // RequestManager.RequestPreview when the file exists, and this handler itself does
                // not change SelectPage.
                try
                {
                    // グラブ中の場合、表示をプレビューが表示しているページに戻す。
                    if ( true == m_previewPane.IsDuringGrab )
                    {
                        m_previewPane.ToolBar.CurrentPageText.Visibility = System.Windows.Visibility.Visible;
                        // During a grab the typed number is discarded, and the box shows the
                        // displayed page again.
                        m_previewPane.ToolBar.CurrentPageText.Text       = m_previewPane.PreviewInfo.SelectPage.ToString( Thread.CurrentThread.CurrentCulture );
                        return;
                    }

                    // 文字列を整数に変換
                    int inputPageNo = Convert.ToInt32( inputString, Thread.CurrentThread.CurrentCulture );

                    // ページ番号がページ数外か、プレビューが表示しているページと同じだった場合。
                    if ( ( 1 > inputPageNo ) || ( m_previewPane.PreviewInfo.TotalPage < inputPageNo ) || ( inputPageNo == m_previewPane.PreviewInfo.SelectPage ) )
                    {
                        // 表示をプレビューが表示しているページに戻す。
                        m_previewPane.ToolBar.CurrentPageText.Visibility = System.Windows.Visibility.Visible;
                        // Example with TotalPage 12 and page 3 shown: input 0, 13 or 3 resets the
                        // text to 3, while input 7 goes on to the preview request with the current
                        // zoom type and zoom.
                        m_previewPane.ToolBar.CurrentPageText.Text       = m_previewPane.PreviewInfo.SelectPage.ToString( Thread.CurrentThread.CurrentCulture );
                        return;
                    }

                    // ファイルの存在確認
                    if ( m_previewPane.PreviewInfo.Exists )
                    {
                        // プレビュー中止キャンセル
                        m_previewPane.RequestManager.RequestPreview(
                            DtPreviewCancelType.Cancel_1,
                            m_previewPane.PreviewInfo.FilePath, inputPageNo,
                            m_previewPane.PreviewInfo.ZoomType, m_previewPane.PreviewInfo.Zoom,
                            m_previewPane.PreviewInfo.ItemInfo, m_previewPane.PreviewInfo.RootItem,
                            true, m_previewPane.ControlData.CanUpload,
                            m_previewPane.ControlData.IsGroupingView );
                    }
                }
                catch ( Exception ex )
                {
                    // Convert.ToInt32 throws FormatException for text such as "abc" or an empty
                    // box, and OverflowException for numbers outside the int range. Both cases
                    // only restore the shown page number.
                    if ( ( ex is FormatException ) || ( ex is OverflowException ) )
                    {
                        CDtDefines.Logger.LogErrorException( ex );

                        // 表示をプレビューが表示しているページに戻す。
                        m_previewPane.ToolBar.CurrentPageText.Visibility = System.Windows.Visibility.Visible;
                        m_previewPane.ToolBar.CurrentPageText.Text       = m_previewPane.PreviewInfo.SelectPage.ToString( Thread.CurrentThread.CurrentCulture );
                        return;
                    }
                    else
                    {
                        // Any other exception is rethrown with its stack kept, after the inner
                        // finally has set e.Handled.
                        throw;
                    }
                }
                finally
                {
                    e.Handled = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "pageTextKeyDownHandler" ) );
            }
        }
        #endregion

        #region テキストボックスフォーカスチェンジ
        /// <summary>
        /// テキストボックスフォーカスチェンジ時のハンドラ
        /// </summary>
        /// <param name="sender">送出元</param>
        /// <param name="e">値の変更が行われた時にブール値イベントが発生する DependencyPropertyChanged</param>
        private void pageTextKeyboardFocusedChangedHandler( object sender, DependencyPropertyChangedEventArgs e )
        {

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "pageTextKeyboardFocusedChangedHandler" ) );

                // NewValue is the boxed bool of IsKeyboardFocused, and its ToString gives "True"
                // or "False". The reset below therefore runs when the box loses keyboard focus.
                string newValue = e.NewValue.ToString();

                if ( !"True".Equals( newValue ) )
                {
                    try
                    {
                        //表示をプレビューが表示しているページに戻す。
                        m_previewPane.ToolBar.CurrentPageText.Visibility = System.Windows.Visibility.Visible;
                        // Leaving the box discards any number typed but not submitted. For
                        // example, typing 9 and clicking elsewhere shows 3 again while page 3 is
                        // displayed.
                        m_previewPane.ToolBar.CurrentPageText.Text       = m_previewPane.PreviewInfo.SelectPage.ToString( Thread.CurrentThread.CurrentCulture );
                    }
                    catch ( Exception ex )
                    {
                        // This catch handles the same two exception types as the key handler,
                        // logging them and repeating the same reset; any other exception is
                        // rethrown.
                        if ( ( ex is FormatException ) || ( ex is OverflowException ) )
                        {
                            CDtDefines.Logger.LogErrorException( ex );

                            m_previewPane.ToolBar.CurrentPageText.Visibility = System.Windows.Visibility.Visible;
                            m_previewPane.ToolBar.CurrentPageText.Text       = m_previewPane.PreviewInfo.SelectPage.ToString( Thread.CurrentThread.CurrentCulture );
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "pageTextKeyboardFocusedChangedHandler" ) );
            }
        }
        #endregion

        #region テキストボックスキーボードフォーカス取得
        /// <summary>
        /// テキストボックスキーボードフォーカス取得のハンドラ
        /// </summary>
        /// <param name="sender">送出元</param>
        /// <param name="e">イベント発生時に発生するイベントデータを含む KeyboardFocusChangedEventArgs</param>
        private void pageTextGotKeyboardFocusHandler( object sender, KeyboardFocusChangedEventArgs e )
        {
            // Unlike the other handlers, this one has no busy check and no start or end log.
            if ( null != e )
            {
                // 変更前のフォーカスがツールバーである場合
                ToolBar oldToolBar = e.OldFocus as ToolBar;

                // trueの場合は、Toolbarを通らずにフォーカスを取得した場合
                bool isDirectlyToFocus = true;

                // フォーカスがツールバーを経由していなければ、ツールバーにフォーカスはない
                if ( null != oldToolBar )
                {
                    // An OldFocus that is a ToolBar means focus arrived by moving through the
                    // toolbar. Any other previous element, or none, counts as direct.
                    isDirectlyToFocus = false;
                }

                // マウスオーバーの場合、またはツールバーを経由せずにフォーカスが変更された場合は、テキストを選択する
                if (    e.NewFocus.IsMouseOver
                    || (   ( e.OldFocus != e.NewFocus )
                        && ( isDirectlyToFocus ) ) )
                {
                    // Text is selected when the pointer is over the newly focused element, or when
                    // focus came directly from a different element. Arriving through the toolbar
                    // without the mouse over the box leaves the selection alone.
                    m_previewPane.ToolBar.CurrentPageText.Select( 0, 0 );
                    // SelectAll is queued on the pane's dispatcher instead of being called now, so
                    // it runs after the current focus event has finished. Select(0, 0) clears any
                    // selection until then.
                    m_previewPane.Dispatcher.BeginInvoke( (Action)m_previewPane.ToolBar.CurrentPageText.SelectAll );
                }
            }
        }
        #endregion

        #region 拡大・縮小設定ダイアログボタンクリック
        /// <summary>
        /// 拡大・縮小設定ダイアログボタンクリック時のハンドラ
        /// </summary>
        /// <param name="sender">送出元</param>
        /// <param name="e">イベント発生時に発生するイベントデータを含む RoutedEventArgs</param>
        private void zoomSettingDialogButtonClickHandler( object sender, RoutedEventArgs e )
        {

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "zoomSettingDialogButtonClickHandler" ) );

                // This builds a Magnify request for this pane's window kind with the current zoom
                // and type, plus the percents for standard view and standard width fit. Both
                // percents are 0 when the page sizes are not known.
                CDtPreviewArgs ea = new CDtPreviewArgs( DtPreviewRequest.Magnify, m_previewPane.WindowKind );
                ea.Zoom                      = m_previewPane.PreviewInfo.Zoom;
                ea.ZoomType                  = m_previewPane.PreviewInfo.ZoomType;
                ea.StandardViewProspectZoom  = this.getStandardViewProspectScale();
                ea.StandardViewWidthZoom     = this.getStandardViewWidthScale();
                ea.IsBrowserProcess          = true;
                ea.IsEnabledStandardView     = true;
                ea.IsEnabledStandardViewWidth= true;

                // The dialog is raised through PushZoomSettingCommand; this handler applies no
                // zoom itself and has no busy check.
                m_previewPane.PushZoomSettingCommand( ea );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "zoomSettingDialogButtonClickHandler" ) );
            }

        }
        #endregion

        #region 標準プレビュー表示にチェック外す
        /// <summary>
        /// 標準プレビュー表示にチェック外す時のイベントハンドラ
        /// </summary>
        /// <param name="sender">送出元</param>
        /// <param name="e">イベント発生時に発生するイベントデータを含む RoutedEventArgs</param>
        /// <remarks>IsThreeStateがTrueの場合にCheckedが登録できないため、XAML上で参照しているPageViewChangeButton_Uncheckedイベントハンドラを使用する.</remarks>
        private void pageViewChangeButtonClickEventHandler( object sender, RoutedEventArgs e )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "pageViewChangeButtonClickEventHandler" ) );

                // トグルボタンをチェックON状態にして、カスタムプレビュー表示と標準プレビュー表示の切り替えを行う
                m_previewPane.ToolBar.PageViewChangeButton.IsChecked = true;

                // Marking the event handled stops the Unchecked routing here, after IsChecked has
                // been set back to true.
                e.Handled = true;

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "pageViewChangeButtonClickEventHandler" ) );
            }
        }
        #endregion

        #region グラブ中の場合
        /// <summary>
        /// グラブ中の場合のイベントハンドラ
        /// </summary>
        /// <param name="sender">送出元</param>
        /// <param name="e">イベント発生時に発生するイベントデータを含む RoutedEventArgs</param>
        private void grabModeButtonCheckedHandler( object sender, RoutedEventArgs e )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "grabModeButtonCheckedHandler" ) );

                // グラブ機能のイベントを登録
                m_previewPane.m_previewImage.MouseEnter += new MouseEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseEnterEventHandler );
                // Each += in this handler has a matching -= in grabModeButtonUncheckedHandler and
                // in Dispose(bool). Those are built from the same instance methods, so the
                // removals find these delegates.
                m_previewPane.m_previewImage.MouseLeave += new MouseEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseLeaveEventHandler );
                m_previewPane.m_previewImage.MouseMove += new MouseEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseMoveEventHandler );
                m_previewPane.m_previewImage.MouseUp += new MouseButtonEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseUpEventHandler );
                m_previewPane.m_previewImage.MouseDown += new MouseButtonEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseDownEventHandler );

                // The unchecked handler makes the same InitDragStatus call, so drag state is reset
                // both when grab mode starts and when it ends.
                m_previewGrabModeEventHandler.InitDragStatus();

                // プレビューペインでグラブツールが checkedされた場合
                if ( DtPreviewWindow.MainWindow == m_previewPane.WindowKind )
                {
                    // The choice is saved separately for each window kind. A pane of any other
                    // WindowKind changes no setting.
                    CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneIsGrabMode = true;
                }
                // 検索結果プレビューペインでグラブツールがcheckedされた場合
                else if ( DtPreviewWindow.SearchWindow == m_previewPane.WindowKind )
                {
                    CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneIsGrabMode = true;
                }

                // Focus moves to the grab button every time it is checked, whatever the zoom type.
                m_previewPane.ToolBar.GrabModeButton.Focus();

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "grabModeButtonCheckedHandler" ) );
            }
        }
        #endregion

        #region グラブをやめる場合
        /// <summary>
        /// グラブをやめる場合のイベントハンドラ
        /// </summary>
        /// <param name="sender">送出元</param>
        /// <param name="e">イベント発生時に発生するイベントデータを含む RoutedEventArgs</param>
        private void grabModeButtonUncheckedHandler( object sender, RoutedEventArgs e )
        {

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "grabModeButtonUncheckedHandler" ) );

                // グラブ機能のイベントを登録を消す
                m_previewPane.m_previewImage.MouseEnter -= new MouseEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseEnterEventHandler );
                m_previewPane.m_previewImage.MouseLeave -= new MouseEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseLeaveEventHandler );
                m_previewPane.m_previewImage.MouseMove -= new MouseEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseMoveEventHandler );
                m_previewPane.m_previewImage.MouseUp -= new MouseButtonEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseUpEventHandler );
                m_previewPane.m_previewImage.MouseDown -= new MouseButtonEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseDownEventHandler );

                //ドラッグ中のフラグをすべて落とす。カーソルも戻す
                m_previewGrabModeEventHandler.InitDragStatus();
                // Setting Cursor to null drops any cursor set on the image, so it falls back to
                // the cursor inherited from its parent.
                m_previewPane.m_previewImage.Cursor = null;

                // プレビューペインでグラブツールが checked を外された場合
                if ( DtPreviewWindow.MainWindow == m_previewPane.WindowKind )
                {
                    // This clears the saved grab-mode setting for the main window pane, mirroring
                    // the checked handler.
                    CDtUserSettings.PreviewPaneXmlDocument.PreviewPaneIsGrabMode = false;
                }
                // 検索結果プレビューペインでグラブツールが checked を外された場合
                else if ( DtPreviewWindow.SearchWindow == m_previewPane.WindowKind )
                {
                    CDtUserSettings.PreviewPaneXmlDocument.SearchPreviewPaneIsGrabMode = false;
                }

                // 100%表示以外の場合はグラブモードボタンにフォーカスを設定
                if ( DtZoomSettingType.FitPage != m_previewPane.PreviewInfo.ZoomType )
                {
                    // The code checks FitPage: with FitPage the button does not take focus, and
                    // any other zoom type focuses it.
                    m_previewPane.ToolBar.GrabModeButton.Focus();
                }

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "grabModeButtonUncheckedHandler" ) );
            }
        }
        #endregion

        #region 拡大時の処理
        /// <summary>
        /// 拡大ボタンクリック時のイベントハンドラ
        /// </summary>
        /// <param name="sender">送出元</param>
        /// <param name="e">イベント発生時に発生するイベントデータを含む RoutedEventArgs</param>
        private void zoomInButtonClickEventHandler( object sender, RoutedEventArgs e )
        {
            try
            {
                // This log line uses a fixed class name instead of GetType().Name as the other
                // handlers do, so a subclass would log under this name.
                CDtDefines.Logger.LogLocalFunctionStart( "CDtPreviewToolBarEventHandler." + CIwLogger.GetMethodName( "zoomInButtonClickEventHandler" ) );

                // There is no busy check here; setZoom does all the work and may send nothing.
                this.setZoom( /*i_isZoomIn*/ true );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( "CDtPreviewToolBarEventHandler." + CIwLogger.GetMethodName( "zoomInButtonClickEventHandler" ) );
            }
        }
        #endregion

        #region 縮小時の処理
        /// <summary>
        /// 縮小ボタンクリック時のイベントハンドラ
        /// </summary>
        /// <param name="sender">送出元</param>
        /// <param name="e">イベント発生時に発生するイベントデータを含む RoutedEventArgs</param>
        private void zoomOutButtonClickEventHandler( object sender, RoutedEventArgs e )
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( "CDtPreviewToolBarEventHandler." + CIwLogger.GetMethodName( "zoomOutButtonClickEventHandler" ) );

                this.setZoom( /*i_isZoomIn*/ false );
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( "CDtPreviewToolBarEventHandler." + CIwLogger.GetMethodName( "zoomOutButtonClickEventHandler" ) );
            }
        }
        #endregion

        #region 拡大の処理と縮小の処理をまとめたメソッド
        /// <summary>
        /// 拡大または縮小の処理
        /// </summary>
        /// <param name="i_isZoomIn">true:拡大時の処理 false:縮小時の処理</param>
        private void setZoom( bool i_isZoomIn )
        {
            // The base is RequestZoom when it is non-zero and the shown Zoom otherwise, so a
            // pending requested value takes precedence.
            int temp = (0 == m_previewPane.ControlData.RequestZoom ? m_previewPane.PreviewInfo.Zoom : m_previewPane.ControlData.RequestZoom);
            if ( true == i_isZoomIn )
            {
                // 拡大
                temp += 10;
            }
            else
            {
                // 縮小
                temp -= 10;
            }

            // Example: a base of 8 zoomed out gives -2, clamped to 5; a base of 195 zoomed in
            // gives 205, clamped to 200. RoundZoomRate is applied after clamping.
            if ( 5 > temp )
            {
                temp = 5;
            }
            else if ( 200 < temp )
            {
                temp = 200;
            }

            temp = m_previewPane.PreviewPageCommon.RoundZoomRate( temp );
            // This recomputes the same base as above. If rounding lands on it, for example at the
            // 200 limit when RoundZoomRate leaves 200 unchanged, no command is sent.
            int currentzoom = (0 == m_previewPane.ControlData.RequestZoom ? m_previewPane.PreviewInfo.Zoom : m_previewPane.ControlData.RequestZoom);
            // 拡大/縮小ボタンを押してもZoomRateが変わらない場合
            if ( temp == currentzoom )
            {
                return;
            }

            // The command parameter is the percent as text formatted with the current culture, for
            // example "110" after zooming in from 100.
            string zoomRate = temp.ToString( Thread.CurrentThread.CurrentCulture );

            // The same Zoom command also receives CDtZoomCommandData from setNextAngel and the
            // short strings from executeDelayZoom, so its receiver gets several parameter kinds.
            NavigationCommands.Zoom.Execute( zoomRate, null );
        }
        #endregion

        #region プレビューを表示する
        /// <summary>
        /// 拡大処理
        /// </summary>
        /// <param name="i_bitmapSource">表示のベースとなる BitmapSource</param>
        /// <param name="i_nextMagnification">次の拡大設定</param>
        /// <param name="i_pluginName">プラグイン名</param>
        private void magnificate( BitmapSource i_bitmapSource, DtZoomSettingType i_nextMagnification, string i_pluginName )
        {

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart( this.GetType().Name + "." + CIwLogger.GetMethodName( "magnificate" ) );

                // The viewer and panel are hidden while the source and control size change, as in
                // the size handler, and shown again before ZoomType is written.
                m_previewPane.m_innerPanel.Visibility  = Visibility.Hidden;
                m_previewPane.m_imageViewer.Visibility = Visibility.Hidden;

                // When called from setNextAngel, the previous Source has already been set to null
                // and collected before this assignment.
                m_previewPane.m_previewImage.Source = i_bitmapSource;

                // ページプレビューエリアを再設定する。
                m_previewPane.PreviewPageCommon.SetPreviewImageControlSize( i_bitmapSource );

                m_previewPane.m_imageViewer.Visibility = Visibility.Visible;
                m_previewPane.m_innerPanel.Visibility  = Visibility.Visible;

                // The zoom type is written last, after the image is visible again. setNextAngel
                // passes the current type, so the value stays the same there.
                m_previewPane.PreviewInfo.ZoomType = i_nextMagnification;

            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd( this.GetType().Name + "." + CIwLogger.GetMethodName( "magnificate" ) );
            }
        }
        #endregion

        #region スケール計算と比較
        /// <summary>
        /// 標準表示の拡大率を取得
        /// </summary>
        /// <returns>標準表示の拡大率(%)</returns>
        private int getStandardViewProspectScale()
        {
            // ImageSize is indexed by page number minus one. The method returns 0 when the list is
            // null or empty or SelectPage is outside 1..Count; for example, 5 sizes with
            // SelectPage 6 returns 0.
            IList<Size> sizeList = m_previewPane.ControlData.ImageSize;
            int selectPage = m_previewPane.PreviewInfo.SelectPage;
            if ( (null == sizeList) || (0 == sizeList.Count) || (sizeList.Count < selectPage) || (0 >= selectPage) )
            {
                return 0;
            }
            Size pageSize = sizeList[ selectPage - 1 ];
            // The page scale is turned into a floored whole percent. For example, a scale of
            // 0.8567 becomes 85.67 and then 85.
            return Convert.ToInt32( Math.Floor( m_previewPane.PreviewPageCommon.GetPageScale( pageSize, DtZoomSettingType.FitPage ) * 100 ), System.Globalization.CultureInfo.InvariantCulture );
        }

        /// <summary>
        /// 標準幅合わせの拡大率を取得
        /// </summary>
        /// <returns>標準幅合わせの拡大率(%)</returns>
        private int getStandardViewWidthScale()
        {
            // This uses the same bounds check and page index as getStandardViewProspectScale and
            // returns 0 in the same cases.
            IList<Size> sizeList = m_previewPane.ControlData.ImageSize;
            int selectPage = m_previewPane.PreviewInfo.SelectPage;
            if ( (null == sizeList) || (0 == sizeList.Count) || (sizeList.Count < selectPage) || (0 >= selectPage) )
            {
                return 0;
            }
            Size pageSize = sizeList[ selectPage - 1 ];
            // FitWidth is the zoom type used for the standard width fit. The result is floored to
            // a whole percent in the same way.
            return Convert.ToInt32( Math.Floor( m_previewPane.PreviewPageCommon.GetPageScale( pageSize, DtZoomSettingType.FitWidth ) * 100 ), System.Globalization.CultureInfo.InvariantCulture );
        }
        #endregion

        #region 画面サイズ変更後にzoomを実行する
        /// <summary>
        /// 画面サイズ変更後にzoomを実行する
        /// </summary>
        /// <param name="i_currentDispatcher">イベント処理するスレッド</param>
        private void executeDelayZoom( Dispatcher i_currentDispatcher )
        {
            // The pane size is captured now. Both queued actions compare against it and give up if
            // a later resize has changed it, so only the last of a burst of SizeChanged events
            // reaches the Zoom command.
            double width = m_previewPane.ActualWidth;
            double height = m_previewPane.ActualHeight;
            string zoomString = string.Empty;

            // Only FitPage and FitWidth get a parameter string. Any other zoom type leaves
            // zoomString as string.Empty, which is still passed to the command.
            switch ( m_previewPane.PreviewInfo.ZoomType )
            {
                case DtZoomSettingType.FitPage:
                    zoomString = "2";
                    break;
                case DtZoomSettingType.FitWidth:
                    zoomString = "1";
                    break;
                default:
                    break;
            }

            // The first stage runs at Background priority, behind pending input and layout work.
            // It then sleeps for SizeChangedDelayTimerInterval milliseconds when that setting is
            // positive.
            Action action = ( () =>
            {
                //　ドラッグ中でなくても、大きさを変える前にsizeChangedHandlerが呼ばれて
                //　サイズを変えるまでに何回も呼び出されるので一番最後の物だけ処理を進める
                if ( ( m_previewPane.ActualWidth != width ) || ( m_previewPane.ActualHeight != height ) )
                {
                    return;
                }
                //  Thread.Sleep fix timing issue.
                if ( CDtUserSettings.PreviewCustomizeXmlDocument.SizeChangedDelayTimerInterval > 0 )
                {
                    // The sleep blocks the dispatcher thread this action runs on, so nothing else
                    // on that thread is processed for that many milliseconds.
                    Thread.Sleep( CDtUserSettings.PreviewCustomizeXmlDocument.SizeChangedDelayTimerInterval );
                }
                Action action2 = ( () =>
                {
                    //　以下の２つのイベントが処理する前に、頻繁にがリサイズされている可能性があるので
                    //　ZOOM処理前にチェック
                    if ( ( m_previewPane.ActualWidth != width ) || ( m_previewPane.ActualHeight != height ) )
                    {
                        return;
                    }
                    NavigationCommands.Zoom.Execute( zoomString, null );

                    return;
                } );
                // The second stage is queued at Background again, so work that arrived during the
                // sleep is processed before the size is checked a second time.
                i_currentDispatcher.BeginInvoke( action2, DispatcherPriority.Background );

                return;
            } );
            // executeDelayZoom returns at once, and the zoom happens later on i_currentDispatcher.
            // sizeChangedHandler passes the sender pane's dispatcher here.
            i_currentDispatcher.BeginInvoke( action, DispatcherPriority.Background );
        }

        #endregion

        #endregion  //ツールバー

        #region リソース解放
        /// <summary>
        /// リソース解放
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) removes the handlers and disposes the grab handler. SuppressFinalize
            // then keeps the finalizer from calling Dispose(false) later.
            this.Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// リソース解放
        /// </summary>
        /// <param name="i_disposing">リソース解放フラグ</param>
        private void Dispose( bool i_disposing )
        {
            // 既に解放済みの場合
            if ( false == m_disposed )
            {
                // リソース開放
                if ( true == i_disposing )
                {
                    // PreviewPaneがnull以外の場合のみ
                    if ( null != m_previewPane )
                    {
                        #region サイズ変更イベントハンドラ
                        // Each removal builds a new delegate from the same method and target. That
                        // delegate compares equal to the one added in the constructor, so -=
                        // removes it.
                        m_previewPane.SizeChanged -= new SizeChangedEventHandler( this.sizeChangedHandler );
                        #endregion

                        #region ツールバー
                        #region 左回転ボタンクリック
                        m_previewPane.ToolBar.LeftButton.Click -= new RoutedEventHandler( this.leftButtonClickHandler );
                        #endregion

                        #region 右回転ボタンクリック
                        m_previewPane.ToolBar.RightButton.Click -= new RoutedEventHandler( this.rightButtonClickHandler );
                        #endregion

                        #region テキストボックスキーダウン
                        m_previewPane.ToolBar.CurrentPageText.KeyDown -= new KeyEventHandler( this.pageTextKeyDownHandler );
                        #endregion

                        #region テキストボックスフォーカスチェンジ
                        m_previewPane.ToolBar.CurrentPageText.IsKeyboardFocusedChanged -= new DependencyPropertyChangedEventHandler( this.pageTextKeyboardFocusedChangedHandler );
                        #endregion

                        #region テキストボックスキーボードフォーカス取得
                        m_previewPane.ToolBar.CurrentPageText.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler( this.pageTextGotKeyboardFocusHandler );
                        #endregion

                        #region 拡大・縮小設定ダイアログボタンクリック
                        m_previewPane.ToolBar.ZoomSettingDialogButton.Click -= new RoutedEventHandler( this.zoomSettingDialogButtonClickHandler );
                        #endregion

                        #region 拡大ボタンクリック
                        m_previewPane.ToolBar.ZoomInButton.Click -= new RoutedEventHandler( this.zoomInButtonClickEventHandler );
                        #endregion

                        #region 縮小ボタンクリック
                        m_previewPane.ToolBar.ZoomOutButton.Click -= new RoutedEventHandler( this.zoomOutButtonClickEventHandler );
                        #endregion

                        #region グラブ中の場合
                        // GrabModeButton and PageViewChangeButton are null-checked here, while the
                        // other toolbar members are used directly, as in the constructor.
                        if ( null != m_previewPane.ToolBar.GrabModeButton )
                        {
                            m_previewPane.ToolBar.GrabModeButton.Checked -= new RoutedEventHandler( this.grabModeButtonCheckedHandler );
                            #endregion

                            #region グラブをやめる場合
                            m_previewPane.ToolBar.GrabModeButton.Unchecked -= new RoutedEventHandler( this.grabModeButtonUncheckedHandler );
                            #endregion
                        }

                        #region 標準プレビュー表示にチェック外す
                        if ( null != m_previewPane.ToolBar.PageViewChangeButton )
                        {
                            m_previewPane.ToolBar.PageViewChangeButton.Unchecked -= new RoutedEventHandler( this.pageViewChangeButtonClickEventHandler );
                        }
                        #endregion
                        #endregion

                        #region グラブ操作用Imageが存在する場合はグラブ用イベントの削除
                        // Grab handlers are removed whether or not grab mode is on. Removing a
                        // delegate that was never added leaves the event unchanged.
                        if ( null != m_previewPane.m_previewImage )
                        {
                            m_previewPane.m_previewImage.MouseEnter -= new MouseEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseEnterEventHandler );
                            m_previewPane.m_previewImage.MouseLeave -= new MouseEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseLeaveEventHandler );
                            m_previewPane.m_previewImage.MouseMove -= new MouseEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseMoveEventHandler );
                            m_previewPane.m_previewImage.MouseUp -= new MouseButtonEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseUpEventHandler );
                            m_previewPane.m_previewImage.MouseDown -= new MouseButtonEventHandler( m_previewGrabModeEventHandler.PreviewImageMouseDownEventHandler );
                        }
                        #endregion
                    }

                    // grabModeEventHandlerがnull以外の場合のみ
                    if ( null != m_previewGrabModeEventHandler )
                    {
                        // The grab handler is disposed only after its delegates have been removed
                        // from the image, and the field is cleared so the next call skips it.
                        m_previewGrabModeEventHandler.Dispose();
                        m_previewGrabModeEventHandler = null;
                    }
                }
                // The flag is set on both the Dispose() and finalizer paths, so any later call
                // does nothing.
                m_disposed = true;
            }
            return;
        }
        #endregion
    }
}
