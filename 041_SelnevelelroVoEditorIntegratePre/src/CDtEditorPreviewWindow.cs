/*
 * Runs the WPF preview window that shows a document's pages and handles grab-mode panning, paging,
 * dragging the selected PDF page out to other windows and processes, and PDF page commands from a
 * context menu. ShowPreview stores a CDtShowPreviewData in PreviewData and asks the
 * CDtEditorPreviewController built in SetPreviewControl to render it; the controller, the toolbar
 * and the mouse, drag and key handlers all read that shared instance. A page drag starts in
 * mouseMoveEventHandler, which prepares the data object through setOuterDataObject;
 * giveFeedbackEventHandler and queryContinueDragEventHandler then steer the drop and export the
 * page to a temporary file that getDataObjectExFileDataList hands out on request. Context-menu
 * commands only record a command id, which contextMenuClosedEventHandler passes on later. Ordinary
 * close requests are refused until ClosePreviewWindow sets the force-close flag.
 */
using System; // using 指示文は、この名前空間で定義されている型を使用することを宣言しています
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.View;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
  /// <summary>プレビュー表示画面クラス</summary>
  public partial class CDtEditorPreviewWindow : Window
  {
    #region メンバ変数の宣言

    /// <summary>ブラウザ本体のプロセス名</summary>
    private const string BROWSER_PROCESS = "elroVo.Browser.MainBrowser";

    /// <summary>プリンタモニタのプロセス名</summary>
    private const string PRINTER_MONITOR_PROCESS = "elroVo.TaskTray.PrinterMonitor";

    /// <summary>
    /// Created in SetPreviewControl rather than in the constructor; until then it is null, and
    /// ShowPreview and CancelPreview skip their controller calls.
    /// </summary>
    private CDtEditorPreviewController m_previewController = null;

    /// <summary>
    /// Owner passed to the constructor; supplies edit mode, the reply-number library flag, the
    /// owner window handle, the page export routine and the shared PreviewDataCache.
    /// </summary>
    private CDtEditorPreviewManager m_editorPreviewManager = null;

    /// <summary>ドラッグ開始判定</summary>
    private bool m_dragStart = false;
    /// <summary>ドラッグ検知（マウスLeftDown時の座標）</summary>
    private Point m_mouseLeftDownPoint = CDtPreviewUtility.DEFAULT_POINT;
    /// <summary>実行するコマンドのID</summary>
    private int m_executeCommandId = 0;
    /// <summary>Executeしたコマンド情報</summary>
    private CDtCanExecuteCommands m_canExecutePdfCommands = null;
    /// <summary>InputBindingCommand Handler</summary>
    private CDtInputBindingCommandHandler m_inputBindingCommandHandler = null;

    /// <summary>プレビュー強制終了フラグ</summary>
    private bool m_forceClosing = false;

    /// <summary>
    /// Folder for the temporary page export, set by setOuterDataObject at each drag start and
    /// reused as the export target when queryContinueDragEventHandler handles the drop.
    /// </summary>
    private string m_exportTempFolderPath = null;

    /// <summary>
    /// Path listed in the drag's file drop list; queryContinueDragEventHandler can replace it with
    /// the file the export produced, and getDataObjectExFileDataList reports it only if that file
    /// exists.
    /// </summary>
    private string m_exportTempFilePath = null;

    /// <summary>
    /// Result of the export run for the current drop; getDataObjectExFileDataList treats anything
    /// but Success as no file, and mouseMoveEventHandler sets it back to null after each drag.
    /// </summary>
    private CDtIpcResultData m_outerDropResult = null;

    /// <summary> ドキュメントサマリー情報使用するかを表す </summary>
    private bool m_useSummary = false;

    /// <summary>
    /// Last Effects value seen by giveFeedbackEventHandler; queryContinueDragEventHandler drops
    /// only when it still contains Copy and cancels otherwise.
    /// </summary>
    private DragDropEffects m_feedBackEffects = DragDropEffects.None;

    /// <summary>プレビュー枠内にマウスがあるか</summary>
    private bool m_isInPreviewPane = false;

    /// <summary>
    /// Path of the reply-number XML prepared for the current drag, empty when the library does not
    /// use reply numbers; cleared at each drag start.
    /// </summary>
    private string m_replyNumberXmlPath = string.Empty;

    /// <summary>
    /// Flags gathered during drops; CopyToPrinterMonitor is set once a reply-number file was filled
    /// for a printer-monitor drop, and with it a drag that ends with no effect deletes that file.
    /// </summary>
    private DtMouseCursorProcessTypes m_mouseCursorProcessType = DtMouseCursorProcessTypes.None;

    /// <summary>ページ移動可能範囲</summary>
    private Rect m_grabMovableBounds = new Rect();

    /// <summary>
    /// Window handle that a Tab press in the current-page text box brings to the foreground; set
    /// from outside through CurrentHandler.
    /// </summary>
    private IntPtr m_currentHandler = IntPtr.Zero;

    /// <summary>
    /// Created lazily by PagePopupData, so that property never returns null.
    /// </summary>
    private CDtPagePopupData m_pagePopupData = null;

    /// <summary>プレビューコントローラ</summary>
    public CDtEditorPreviewController PreviewController { get { return m_previewController; } }
    /// <summary>グラブドラッグ中か否かを示す</summary>
    public bool IsDuringGrab
    {
      // Exposes the flag that previewImageMouseMoveEventHandler sets once a pan begins; writing it
      // from outside does not take or release the mouse capture that the grab handlers manage.
      get { return m_dragStart; }
      set { m_dragStart = value; }
    }

    /// <summary>プレビューパレットに表示中のデータ</summary>
    public CDtShowPreviewData PreviewData { get; set; }

    /// <summary>
    /// Static routed commands bound to this window in SetPreviewControl; markup and menus reach
    /// them through these properties, and each Execute handler only records a command id.
    /// </summary>
    public static ICommand DivideCommand { get { return s_divideCommand; } }

    public static ICommand ExtractCommand { get { return s_extractCommand; } }

    public static ICommand CopyCommand { get { return s_copyCommand; } }

    public static ICommand DeleteCommand { get { return s_deleteCommand; } }
 
    public static ICommand PreviewEditStartCommand { get { return s_previewEditStartCommand; } }

    public static ICommand PdfPagesRotateLeftCommand { get { return s_pagesRotateLeftCommand; } }

    public static ICommand PdfPagesRotate180Command { get { return s_pagesRotate180Command; } }

    public static ICommand PdfPagesRotateRightCommand { get { return s_pagesRotateRightCommand; } }

    public static ICommand PdfPagesExportCommand { get { return s_pagesExportCommand; } }

    /// <summary>プレビューウインドウの表示機能</summary>
    public DtPreviewWindow PreviewWindowType { get; private set; }

    /// <summary>
    /// The RoutedCommand instances carry no logic of their own; their behaviour comes entirely from
    /// the CommandBindings that EntryCommand adds to the window.
    /// </summary>
    private static readonly ICommand s_divideCommand = new RoutedCommand();
    private static readonly ICommand s_extractCommand = new RoutedCommand();
    private static readonly ICommand s_copyCommand = new RoutedCommand();
    private static readonly ICommand s_deleteCommand = new RoutedCommand();
    private static readonly ICommand s_previewEditStartCommand = new RoutedCommand();
    private static readonly ICommand s_pagesRotateLeftCommand = new RoutedCommand();
    private static readonly ICommand s_pagesRotate180Command = new RoutedCommand();
    private static readonly ICommand s_pagesRotateRightCommand = new RoutedCommand();
    private static readonly ICommand s_pagesExportCommand = new RoutedCommand();

    #endregion

    #region プロパティの宣言

    /// <summary>プレビューマネージャ</summary>
    public CDtEditorPreviewManager EditorPreviewManager
    {
      get { return m_editorPreviewManager; }
    }

    #endregion

    #region コンストラクタ

    /// <summary>プレビュー表示画面の初期化</summary>
    /// <param name="i_editorPreviewManager">Editor Preview Manager</param>
    public CDtEditorPreviewWindow(CDtEditorPreviewManager i_editorPreviewManager)
    {
      // The manager and the window type are set before InitializeComponent, so both are in place
      // before any handler wired in markup can read them.
      m_editorPreviewManager = i_editorPreviewManager;

      // プレビューページの種類取得処理
      PreviewWindowType = CDtEditorPreviewUtility.GetPreviewWindowType();

      InitializeComponent();
    }

    #endregion

    #region イベント・ハンドラ

    /// <summary>プレビュー表示ウインドウの初期化処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void previewWindowInitializedHandler(object sender, EventArgs e)
    {
      // Builds the controller and wires every handler; the other methods in this window expect
      // this to have run.
      SetPreviewControl();
    }

    /// <summary>プレビュー表示ウインドウのクローズ処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void previewWindowClosingHandler(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Close requests raised on the window itself, such as from its frame, are cancelled; only
      // ClosePreviewWindow, which sets m_forceClosing before calling Close, lets the window
      // actually close.
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

        // 強制終了リクエスト要求時以外は画面リサイズ枠をクリックによるクローズ依頼をキャンセルする
        if (m_forceClosing == false)
        {
          e.Cancel = true;
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Result1 = {0}"
          , e.Cancel);
      }
    }

    /// <summary>プレビュー表示ウインドウのビューを設定する。</summary>
    public void SetPreviewControl()
    {
      try
      {
        // The controller is created before the wiring below because the zoom event subscription,
        // the inner panel's OwnerControl and the Ctrl+wheel zoom command all use it.
        CDtDefines.Logger.LogFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

        // プレビュー表示コントロールの生成
        m_previewController = new CDtEditorPreviewController(this);

        // 表示エリアのイベントハンドラをセット
        m_previewImage.MouseMove += new MouseEventHandler(mouseMoveEventHandler);
        // The left-button press records the start point that mouseMoveEventHandler measures the
        // drag threshold from; these two handlers are removed while grab mode is on and restored
        // when it ends.
        m_previewImage.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(previewMouseLeftButtonDown);
        // GiveFeedback and QueryContinueDrag steer the page drag this window starts; MouseEnter
        // and MouseLeave keep m_isInPreviewPane, which changes the cursor chosen during that drag.
        this.GiveFeedback += new GiveFeedbackEventHandler(giveFeedbackEventHandler);
        this.QueryContinueDrag += new QueryContinueDragEventHandler(queryContinueDragEventHandler);
        this.MouseEnter += new MouseEventHandler(mouseEnterEventHandler);
        this.MouseLeave += new MouseEventHandler(mouseLeaveEventHandler);

        // Checking the grab button swaps the page-drag handlers for the panning handlers, and
        // unchecking swaps them back.
        m_controlToolBar.GrabModeButton.Checked +=
          new RoutedEventHandler(grabModeButtonCheckedHandler);
        m_controlToolBar.GrabModeButton.Unchecked +=
          new RoutedEventHandler(grabModeButtonUncheckedHandler);

        // Lets the toolbar's zoom slider follow zoom changes made by the controller.
        m_previewController.ChangePageZoom +=
          new EventHandler(m_controlToolBar.ZoomSliderData.ChangePageZoomEventHandler);

        // The page-view button is forced back to checked by its Unchecked handler, so only the
        // thumbnail button actually switches the viewer.
        m_controlToolBar.ThumbnailViewChangeButton.Checked +=
          new RoutedEventHandler(thumbnailViewChangeButtonCheckedEventHandler);
        m_controlToolBar.PageViewChangeButton.Unchecked +=
          new RoutedEventHandler(pageViewChangeButtonUnCheckedEventHandler);

        // The page buttons wrap around at the first and last page.
        m_imageViewer.PrevPageButton.Click +=
          new RoutedEventHandler(prevPageButtonClickHandler);
        m_imageViewer.NextPageButton.Click +=
          new RoutedEventHandler(nextPageButtonClickHandler);

        // Tooltip text is looked up from text keys by CDtViewUtility.
        CDtViewUtility.SetToolTipText("GL_PRV_0001_0007", m_imageViewer.PrevPageButton);
        CDtViewUtility.SetToolTipText("GL_PRV_0001_0009", m_imageViewer.NextPageButton);

        // The inner panel reports to the controller, and the grab handlers set its offset-changed
        // flags before scrolling the viewer.
        CDtPreviewInnerPanel innerPanel = m_innerPanel;
        innerPanel.OwnerControl = m_previewController;

        // Ctrl + MouseWheelによるズーム処理のイベントハンドラ追加
        CDtPreviewUtility.EntryZoomCommand(this, PreviewController.ExecuteZoom);

        // コンテキストメニューを開く際に呼び出すイベントハンドラを設定
        m_previewImage.ContextMenuOpening += new ContextMenuEventHandler(contextMenuContextMenuOpening);
        // Both the image and the viewer can show a context menu; the shared opening handler
        // removes the menus wherever PDF commands do not apply.
        m_imageViewer.ContextMenuOpening += new ContextMenuEventHandler(contextMenuContextMenuOpening);
        // コンテキストメニュー表示・非表示のイベントハンドラを設定
        m_previewImage.PreviewMouseRightButtonDown += new MouseButtonEventHandler(previewImageMouseRightButtonDownEventHandler);
        // The right-button handlers make sure the viewer has keyboard focus before a menu is
        // allowed to open; see the remarks on the down handler.
        m_previewImage.PreviewMouseRightButtonUp += new MouseButtonEventHandler(previewImageMouseRightButtonUpEventHandler);

        // ズームレベルのドロップダウンの開け閉めイベントハンドラを設定
        m_controlToolBar.PopupZoomLevel.Opened += new EventHandler(popupZoomLevelEventHandler);
        // Opened and Closed share one handler, which copies the popup's open state into
        // PreviewData.
        m_controlToolBar.PopupZoomLevel.Closed += new EventHandler(popupZoomLevelEventHandler);

        // Executeしたコマンド情報
        m_canExecutePdfCommands = new CDtCanExecuteCommands(EditorPreviewManager);

        // 分割のCommandBinding
        EntryCommand(this, DivideCommand, executePdfDivide, canPdfDivide);
        // 抜き出しのCommandBinding
        EntryCommand(this, ExtractCommand, executePdfExtract, canPdfExtract);
        // 別ファイルへ移動（コピー）（複製）のCommandBinding
        EntryCommand(this, CopyCommand, executePdfCopy, canPdfCopy);
        // 削除のCommandBinding
        EntryCommand(this, DeleteCommand, executePdfDelete, canPdfDelete);
        // 編集モードに移行のCommandBinding
        EntryCommand(this, PreviewEditStartCommand, executePreviewEditStart, canPreviewEditStart);

        // 左へ90度回転機能
        EntryCommand(this, PdfPagesRotateLeftCommand, executePdfPagesRotateLeft, canPdfPagesRotateLeft);
        // 180度回転機能
        EntryCommand(this, PdfPagesRotate180Command, executePdfPagesRotate180, canPdfPagesRotate180);
        // 右へ90度回転機能
        EntryCommand(this, PdfPagesRotateRightCommand, executePdfPagesRotateRight, canPdfPagesRotateRight);

        // PDFページ書出しのCommandBinding
        EntryCommand(this, PdfPagesExportCommand, executePdfPagesExport, canPdfPagesExport);
        
        // InputBindingCommandのCommandBinding
        m_inputBindingCommandHandler = new CDtInputBindingCommandHandler();
        // Input bindings are set up last; ReloadOutputBarInputBindings and the Add, Edit and
        // Remove methods below all use the handler created here, so they need SetPreviewControl to
        // have run first.
        m_inputBindingCommandHandler.InitializeCommands(this);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
      }
    }

    /// <summary>ICommandとCommandBindingイベントを登録する</summary>
    /// <param name="io_uiElement">UIElement</param>
    /// <param name="i_command">ICommand</param>
    /// <param name="i_executedRoutedEventHandler">Executedイベント</param>
    /// <param name="i_canExecutedRoutedEventHandler">CanExecutedイベント</param>
    public static void EntryCommand(
      UIElement io_uiElement,
      ICommand i_command,
      ExecutedRoutedEventHandler i_executedRoutedEventHandler,
      CanExecuteRoutedEventHandler i_canExecutedRoutedEventHandler)
    {
      // Nothing is registered when the element, the command or the Executed handler is null; a
      // null CanExecute handler is allowed and simply left off the binding.
      if (io_uiElement != null && i_command != null && i_executedRoutedEventHandler != null)
      {
        CommandBinding commandBinding = new CommandBinding(i_command);

        commandBinding.Executed += i_executedRoutedEventHandler;

        if (i_canExecutedRoutedEventHandler != null)
        {
          commandBinding.CanExecute += i_canExecutedRoutedEventHandler;
        }
        // The binding is added to the element's own collection, so it handles the command only
        // when the command is routed through this element.
        io_uiElement.CommandBindings.Add(commandBinding);
      }
    }

    /// <summary>
    /// オプション画面でのInputBindingのホットキーの変更をPreviewWindowに反映する
    /// </summary>
    public void ReloadOutputBarInputBindings()
    {
      // Delegates to the handler created in SetPreviewControl, passing this window as the element
      // whose bindings change.
      m_inputBindingCommandHandler.ReloadOutputBarInputBindings(this);
    }

    /// <summary>InputBindingを追加する</summary>
    /// <param name="i_key">Key</param>
    /// <param name="i_id">ID</param>
    public void AddOutputBarInputBindings(Key i_key, string i_id)
    {
      m_inputBindingCommandHandler.AddOutputBarInputBindings(this, i_key, i_id);
    }

    /// <summary>InputBindingを修正する</summary>
    /// <param name="i_key">Key</param>
    /// <param name="i_id">ID</param>
    public void EditOutputBarInputBindings(Key i_key, string i_id)
    {
      m_inputBindingCommandHandler.EditOutputBarInputBindings(this, i_key, i_id);
    }

    /// <summary>InputBindingを削除する</summary>
    /// <param name="i_id">ID</param>
    public void RemoveOutputBarInputBindings(string i_id)
    {
      m_inputBindingCommandHandler.RemoveOutputBarInputBindings(this, i_id);
    }
    #endregion

    #region メソッド

    /// <summary>プレビュー表示ウインドウを表示する</summary>
    /// <remarks>
    /// このウインドウを利用するすべてのアプリケーションから呼び出すメソッド。<br/>
    /// 現在、ブラウザ本体と編集アプリから利用している。<br/>
    /// </remarks>
    /// <param name="i_showPreviewData">プレビュー表示する為の情報格納クラス</param>
    public CDtIpcResultData ShowPreview(CDtShowPreviewData i_showPreviewData)
    {
      // Starts as Failure, so a window whose controller was never created returns Failure without
      // rendering anything.
      CDtIpcResultData result = new CDtIpcResultData();
      result.Result = DtResultType.Failure;
      try
      {
        CDtDefines.Logger.LogFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}",
          i_showPreviewData);

        // Stored first because the controller's render request and every handler in the window
        // read this shared instance.
        PreviewData = i_showPreviewData;

        // Setting IsChecked raises the grab button's Checked or Unchecked handler when the value
        // changes, which swaps the mouse handlers to the saved grab mode before the page is
        // rendered.
        m_controlToolBar.GrabModeButton.IsChecked = PreviewData.IsGrabModeChecked;

        try
        {
          // 重ね判定エリア座標を調整する
          PreviewData.UsePageOffset = true;
          // PreviewPaneZoom is a percentage: 150 gives a scale of 1.5, so a stored vertical offset
          // of 201 becomes Math.Floor(301.5) = 301. The horizontal offset is passed to the inner
          // panel unscaled.
          double scale = PreviewData.PreviewPaneZoom * 0.01;
          double pageVerticalOffset = Math.Floor(PreviewData.PageVerticalOffset * scale);
          PreviewData.PageVerticalOffset = pageVerticalOffset;
          // IgnoreReflectionOffset stays true only while the offsets are copied into the inner
          // panel; the finally resets it even if one of the assignments throws.
          PreviewData.IgnoreReflectionOffset = true;
          m_innerPanel.ManualHorizontalOffset = PreviewData.PageHorizontalOffset;
          m_innerPanel.ManualVerticalOffset = PreviewData.PageVerticalOffset;
        }
        finally
        {
          PreviewData.IgnoreReflectionOffset = false;
        }

        //
        // Page切り出し、抜き取り、コピーの可否
        //
        m_canExecutePdfCommands.CanUpload = PreviewData.CanUpload;

        // Sticky-note image creation is reset before every display request; this request passes
        // false, while the page buttons pass true.
        if (PreviewController != null)
        {
          // スティッキーノート画像生成機能の初期化
          PreviewController.InitializeStickyNoteImageCreator();
          // 表示要求処理
          result = PreviewController.RequestPreviewDisplay(false);
        }

        return result;
      }
      catch (Exception exception)
      {
        // Exceptions are logged and returned in the result rather than thrown, so callers always
        // receive a result object, here with Failure and the exception attached.
        CDtDefines.Logger.LogErrorException(exception);
        result.Result = DtResultType.Failure;
        result.InnerException = exception;
        return result;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Return = {0}", result);
      }
    }

    /// <summary>
    /// 表示内容を削除し、初期状態に戻す。<br/>
    /// プレビューウィンドウを表示しない。
    /// </summary>
    public void CancelPreview(bool i_collectGarbage)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Argument1 = {0}",
          i_collectGarbage);

        // The page popup is closed before the display is cancelled; i_collectGarbage is passed
        // straight through to the controller.
        if (PreviewController != null)
        {
          PreviewController.ClosePreviewPanePopup();
          PreviewController.CancelPreviewDisplay(i_collectGarbage);
        }

        // ドラッグ中の場合はキャンセル処理
        if (CDtDragDropManager.GetInstance().IsDoingDragDrop == true)
        {
          // A drag still in progress is cancelled too, so nothing is dropped after the content has
          // been cleared.
          CDtDragDropManager.GetInstance().CancelDragDrop();
        }
      }
      catch (Exception exception)
      {
        // Errors are only logged; this method does not throw them to the caller.
        CDtDefines.Logger.LogErrorException(exception);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
      }
    }

    /// <summary>プレビューを終了する</summary>
    /// <remarks>
    /// このウインドウを利用するすべてのアプリケーションから呼び出すメソッド。<br/>
    /// 現在、ブラウザ本体と編集アプリから利用している。<br/>
    /// 
    /// </remarks>
    public void ClosePreviewWindow()
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);

        // The controller is terminated before the flag is raised, so preview work is shut down
        // before the window is allowed to close.
        if (m_previewController != null)
        {
          m_previewController.TerminatePreview();
        }

        // 終了処理前に強制終了フラグをONにして、通常のクローズ依頼操作が行えるようにする
        m_forceClosing = true;

        // Close is only called on a loaded window; previewWindowClosingHandler then sees
        // m_forceClosing and lets it through.
        if (this.IsLoaded)
          this.Close();
      }
      catch (Exception exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), null);
      }
    }

    /// <summary>プレビュー枠のサイズを取得する</summary>
    /// <param name="i_isGetWidth">幅指定フラグ</param>
    /// <returns>プレビュー幅</returns>
    public double GetPreviewPaneSize(bool i_isGetWidth)
    {
      // NaN is only a starting value; every branch below overwrites it.
      double size = double.NaN;

      if (i_isGetWidth == true)
      {
        // Whenever PreviewData is set the result equals the stored width: a different ActualWidth
        // is replaced by it, and an equal one is the same number. For example ActualWidth 300 with
        // a stored 320 returns 320. The window's own width is returned only when PreviewData is
        // null and the width is positive.
        if (this.ActualWidth <= 0 ||
          (PreviewData != null && this.ActualWidth != PreviewData.PreviewPaneSize.Width))
        {
          // リサイズが完了したため、保存している値がウインドウ幅の値より小さい場合は保存している方を設定する
          size = PreviewData.PreviewPaneSize.Width;
        }
        else
        {
          size = this.ActualWidth;
        }
      }
      else
      {
        // Height follows the same rule with one more case: a window no taller than the toolbar
        // area also yields the stored height, for example ActualHeight 40 with a 40-high toolbar.
        if (this.ActualHeight <= 0 ||
          (PreviewData != null && this.ActualHeight != PreviewData.PreviewPaneSize.Height) ||
          (this.ActualHeight - m_controlToolBarArea.ActualHeight) <= 0)
        {
          // リサイズが完了したため、保存している値がウインドウ高さの値より小さい場合は保存している方を設定する
          size = PreviewData.PreviewPaneSize.Height;
        }
        else
        {
          size = this.ActualHeight;
        }
      }

      return size;
    }

    /// <summary>GiveFeedbackが呼ばれた時</summary>
    /// <param name="i_sender">ソース</param>
    /// <param name="i_e">イベント引数</param>
    private void giveFeedbackEventHandler(object i_sender, GiveFeedbackEventArgs i_e)
    {
      // Over the main browser process the cursor shows what the drop will do: the copy cursor when
      // Copy is allowed, otherwise the extract cursor when Move is allowed. Copy is tested first,
      // so Copy|Move shows the copy cursor.
      if (CDtShellApiConstants.ExistsProcessAtCursor(BROWSER_PROCESS))
      {
        if ((i_e.Effects & DragDropEffects.Copy) == DragDropEffects.Copy)
        {
          i_e.UseDefaultCursors = false;
          Mouse.SetCursor(CDtEditorPreviewUtility.GetPdfCopyCursor());
          i_e.Handled = true;
        }
        else if ((i_e.Effects & DragDropEffects.Move) == DragDropEffects.Move)
        {
          i_e.UseDefaultCursors = false;
          Mouse.SetCursor(CDtEditorPreviewUtility.GetPdfExtractCursor());
          i_e.Handled = true;
        }
      }
      else if ((i_e.Effects & DragDropEffects.Copy) == DragDropEffects.Copy ||
        (i_e.Effects & DragDropEffects.Move) == DragDropEffects.Move)
      {
        // Outside the browser the custom copy cursor is used only while the pointer is outside
        // this window; inside it the event is left unhandled and WPF picks its default drag
        // cursor.
        if (m_isInPreviewPane == false)
        {
          // マウスカーソルを移動させた時に設定される規定のカーソルを利用しない
          i_e.UseDefaultCursors = false;
          // コピーカーソルを設定する
          Mouse.SetCursor(CDtEditorPreviewUtility.GetPdfCopyCursor());

          i_e.Handled = true;
        }
      }
      else
      {
        // リクエストしたエフェクトで処理できない、エフェクトを返却した場合、
        // UseDefaultCursors プロパティは、true に設定されます。 
        i_e.UseDefaultCursors = true;
        i_e.Handled = true;
      }

      // Recorded on every call, because queryContinueDragEventHandler chooses between drop and
      // cancel from the most recent value.
      m_feedBackEffects = i_e.Effects;
    }

    /// <summary>MouseMoveの親 (プレビューページ) PreviewMouseLeftButtonDown時の座標</summary>
    /// <param name="i_sender">抽出アイテムオブジェクト</param>
    /// <param name="i_e">イベント引数</param>
    private void previewMouseLeftButtonDown(object i_sender, MouseButtonEventArgs i_e)
    {
      // Taken relative to the window, the same frame mouseMoveEventHandler measures against; the
      // grab handlers store viewer-relative points in this same field, which is why mode switches
      // reset it.
      m_mouseLeftDownPoint = i_e.GetPosition(this);
    }

    /// <summary>マウスで移動したとき</summary>
    /// <param name="i_sender">抽出アイテムオブジェクト</param>
    /// <param name="i_e">イベント引数</param>
    private void mouseMoveEventHandler(object i_sender, MouseEventArgs i_e)
    {
      // A page drag starts only with the left button alone; a right button held at the same time
      // stops it.
      if (i_e.LeftButton == MouseButtonState.Pressed && i_e.RightButton == MouseButtonState.Released)
      {
        // Search windows never start a page drag; the attempt is only logged.
        if (PreviewWindowType.Equals(DtPreviewWindow.SearchWindow) == true)
        {
          CDtDefines.Logger.LogComment(1,
            "PreviewWindowType is SearchWindow at {0}"
            , this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
        }
        else
        {
          // DEFAULT_POINT means no press was recorded, for example because the previous drag
          // already ended and reset it.
          if (CDtPreviewUtility.DEFAULT_POINT.Equals(m_mouseLeftDownPoint))
          {
            return;
          }

          Point currentPoint = i_e.GetPosition(this);
          // Both axes must stay under their limit to return: with a minimum drag distance of 4, a
          // move of 3 by 2 pixels returns here, while 5 by 0 goes on.
          int pixelX = Math.Abs(Convert.ToInt32(currentPoint.X - m_mouseLeftDownPoint.X));
          int pixelY = Math.Abs(Convert.ToInt32(currentPoint.Y - m_mouseLeftDownPoint.Y));
          // ドラッグの領域外まで移動していなかったら、処理をしない
          if (pixelX < SystemParameters.MinimumHorizontalDragDistance &&
            pixelY < SystemParameters.MinimumVerticalDragDistance)
          {
            return;
          }

          // Cleared so that a reply-number path exists only when setOuterDataObject creates one
          // for this drag.
          m_replyNumberXmlPath = string.Empty;

          // ドラッグ開始時のエフェクトを取得
          if (EditorPreviewManager.IsEditMode == false && PreviewData != null
              && PreviewData.Wrapper != null
              && PreviewData.Wrapper.DocumentType == DtDocumentType.Pdf
              && PreviewData.SelectedPages != null
              && PreviewData.SelectedPages.Count > 0 && PreviewData.SelectedPages[0] > 0)
          {
            // ブラウザ外づつみ用放り込みファイルリストにプレビューしているライブラリファイルパスを設定する
            CDtCopyItemData item = new CDtCopyItemData(PreviewData.LibraryFilePath, DtFileType.File);
            // Only reached outside edit mode for a PDF with at least one selected page whose first
            // number is above zero; the drag carries the preview's library file and that first
            // page.
            IList<CDtCopyItemData> fileList = new Collection<CDtCopyItemData>();
            fileList.Add(item);

            // データオブジェクトを生成し、今回はOutlookエクスポート用とIWDT_BROWSER用のデータを登録
            // ドラッグドロップをするデータ
            bool useDataObjectEx = CDtBrowserProcessManager.IsNeedUseDataObjectEx(PreviewData.LibraryFilePath);
            // The data object allows Copy and Move; the effect actually offered to the drag is
            // narrowed below.
            IDataObject dataObj = CDtBrowserUtility.CreateDataObject(
                                    DragDropEffects.Copy | DragDropEffects.Move,
                                    fileList,
                                    null,
                                    null,
                                    null,
                                    PreviewData.SelectedPages[0],
                                    DtDragSourceType.Preview,
                                    useDataObjectEx);

            // Copy is always offered, and Move only when the document has more than one page:
            // TotalPage 1 gives Copy, 3 gives Copy|Move. Upload not allowed, or an open state
            // without View authority, turns the whole offer into None.
            DragDropEffects effect = DragDropEffects.Copy;

            // ページ切り離し機能
            if (PreviewData.TotalPage > 1)
            {
              effect = effect | DragDropEffects.Move;
            }

            // アップロード可不可情報で描画不可の場合は、ドラッグをキャンセルする
            if (PreviewData.CanUpload == false)
            {
              effect = DragDropEffects.None;
            }

            // Open権限情報で権限がない情報の場合は、D&Dをキャンセルする
            if (PreviewData.Wrapper.OpenState != null &&
              !PreviewData.Wrapper.OpenState.AuthorityState.HasFlag(DtAuthorityState.View))
            {
              effect = DragDropEffects.None;
            }

            // Failures while preparing the temporary-file data are logged and the drag still
            // starts, just without that data.
            try
            {
              // 外づつみの為の一時出力処理を入れた外づつみ用データオブジェクト（ファイルパス含む）を生成してdataObjにセットする。
              // データオブジェクトに一時ファイルの作成を事前に行う機能を登録、もしくは、放り込みフォルダのパスを登録する
              setOuterDataObject(dataObj, useDataObjectEx);
            }
            catch (Exception ex)
            {
              CDtDefines.Logger.LogErrorException(ex);
            }

            DragDropEffects dragResult = DragDropEffects.None;
            try
            {
              // The dragging flag is raised around the drag and lowered in finally, even when the
              // drag throws.
              CDtBrowserProcessManager.SetDragging(true);
              CDtDragDropManager.GetInstance().Initialize();

              // ドラッグ開始
              dragResult = CDtDragDropManager.GetInstance().DoDragDrop(this, dataObj, effect);
            }
            catch (Exception EX)
            {
              CDtDefines.Logger.LogErrorException(EX);
            }
            finally
            {
              CDtBrowserProcessManager.SetDragging(false);

              // A reply-number file filled for a printer-monitor drop is deleted when the drag
              // ended with no effect; the empty-path check skips libraries without reply numbers.
              if ((DtMouseCursorProcessTypes.CopyToPrinterMonitor ==
                (m_mouseCursorProcessType & DtMouseCursorProcessTypes.CopyToPrinterMonitor)) &&
                string.IsNullOrEmpty(m_replyNumberXmlPath) == false &&
                DragDropEffects.None.Equals(dragResult) == true)
              {
                CDtEditorPreviewUtility.DeleteFile(m_replyNumberXmlPath);
              }

              // Per-drag state is reset so the next drag's file callback sees no export result
              // until its own export succeeds.
              m_outerDropResult = null;

              // ドキュメントサマリー情報使用するかを表すフラグ初期化
              m_useSummary = false;
            }

            // The start point is reset so further moves with the button still down do not begin a
            // second drag.
            m_mouseLeftDownPoint = CDtPreviewUtility.DEFAULT_POINT;

            i_e.Handled = true;
          }
        }
      }
    }

    /// <summary>外づつみの為の一時出力処理を入れた外づつみ用データオブジェクトを登録する</summary>
    /// <param name="o_dataObj">入出力データオブジェクト</param>
    /// <param name="i_useDataEx">DataObjectEx使用するかどうか[true:使用 false:未使用]</param>
    private void setOuterDataObject(IDataObject o_dataObj, bool i_useDataEx)
    {
      // 出力するフォルダを取得する
      m_exportTempFolderPath = CDtEditorPreviewUtility.GetExportTempFolderPath();

      // 出力するファイル名を取得する
      string fileName = CDtEditorPreviewUtility.GetExportTempFileName(
              PreviewData.FilePath,
              PreviewData.SelectedPages[0],
              PreviewData.TotalPage.ToString(Thread.CurrentThread.CurrentCulture).Length
              );

      // The temporary name is built from the preview's file path, the first selected page and the
      // digit count of the page total, formatted with the current culture; 120 pages passes 3.
      m_exportTempFilePath = Path.Combine(m_exportTempFolderPath, fileName);

      // ドラッグ&ドロップの一時出力処理を事前処理にしない場合に行う。
      // ドラッグ処理が始まればFileDropListから一時ファイルパスが取得できるはず。
      // ドロップ先は、一つのみ受取る事にする
      bool bres = false;
      // A single path is listed, so the drop target receives only one file.
      StringCollection files = new StringCollection { m_exportTempFilePath };

      // With DataObjectEx the list is paired with getDataObjectExFileDataList, which supplies the
      // real file on request; with a plain DataObject only the path is set. A data object of the
      // other type leaves bres false and nothing more is added.
      if (i_useDataEx)
      {
        CDtDataObjectEx dataObjEx = o_dataObj as CDtDataObjectEx;
        if (dataObjEx != null)
        {
          // ファイル出力情報設定
          dataObjEx.FileDataListGetFunc = getDataObjectExFileDataList;
          dataObjEx.SetFileDropList(files);
          bres = true;
        }
      }
      else
      {
        DataObject dataObj = o_dataObj as DataObject;
        if (dataObj != null)
        {
          dataObj.SetFileDropList(files);
          bres = true;
        }
      }

      if (bres)
      {
        // ドロップエフェクト設定
        MemoryStream memo = CDtEditorPreviewUtility.GetDropEffectStream(DragDropEffects.Copy);
        // The preferred drop effect is set to Copy, the shell's hint that the target should copy
        // the file rather than move it.
        o_dataObj.SetData("Preferred DropEffect", memo);

        // For reply-number libraries the XML path is created now and kept both in the data object
        // and in m_replyNumberXmlPath, which the drop handler fills and the post-drag cleanup may
        // delete.
        if (EditorPreviewManager.IsReplyNumberLibrary == true)
        {
          m_replyNumberXmlPath = CDtOutputBarCommon.GetReplyNumberXmlFilePath();
          o_dataObj.SetData("ELROVO_BROWSER_FAXADDRESS", m_replyNumberXmlPath);
        }
      }
    }

    /// <summary>使用するファイル名一覧取得処理を定義（Execプロセスよりコールされる）</summary>
    /// <returns>使用するファイル一覧情報</returns>
    private DtDataObjectExFileData[] getDataObjectExFileDataList()
    {
      DtDataObjectExFileData[] resFileDataList = null;

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        // No temporary path means no drag data was prepared, so no files are reported.
        if (string.IsNullOrEmpty(m_exportTempFilePath))
        {
          return null;
        }

        // 外づつみ用のIPC出力結果OKでファイルパス情報がある場合のみ、生成したファイルパスを返却する
        // 無い場合はファイル名、ファイル数に影響が出ないように現状即時返却する
        // 今回は、１ファイルのみのIPC出力なので、作成できたファイルが１ファイルの可能性を考慮し１ファイルで処理する
        if (m_outerDropResult != null && m_outerDropResult.Result == DtResultType.Success)
        {
          // Files are reported only after the drop's export succeeded and the file exists;
          // otherwise null is returned and the target is offered nothing rather than a missing
          // file.
          if (!File.Exists(m_exportTempFilePath))
          {
            return null;
          }
          // Exactly one entry, matching the single path placed in the file drop list.
          resFileDataList = new DtDataObjectExFileData[1];
          resFileDataList[0] = new DtDataObjectExFileData { FilePath = m_exportTempFilePath };
          return resFileDataList;
        }
      }

      catch (Exception ex)
      {
        CDtDefines.Logger.LogErrorException(ex);
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(), "Return = {0}",
          resFileDataList == null ? null : (int?)resFileDataList.Length);
      }
      // Reached when the export has not succeeded or an exception was logged; resFileDataList is
      // still null in both cases.
      return resFileDataList;
    }

    /// <summary>カーソルがウィンドウの境界の外に移動し、ドラッグアンドドロップ操作が終了する際<br/>
    /// マウスボタンの状態、同時に押さえているキー、現在のドラッグアンドドロップの操作対象のデータなどを、<br/>
    /// アプリケーションで処理できるようになった時</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void queryContinueDragEventHandler(object sender, QueryContinueDragEventArgs e)
    {
      // A null argument is logged and rethrown as ArgumentNullException.
      if (e == null)
      {
        ArgumentNullException ex = new ArgumentNullException("e");
        CDtDefines.Logger.LogError("{0}", ex.Message);
        throw ex;
      }

      // プレビューキャンセル要求・ドラッグキャンセル要求の判定　（入力規制用フラグ利用のため、マウスアップよりも前に行いたい）
      if (PreviewData.PreviewCancelRequest == true ||
          CDtDragDropManager.GetInstance().IsDragCancel == true)
      {
        // A pending preview cancel or a drag cancel from CDtDragDropManager stops the drag on
        // every poll, before the button state is examined.
        e.Action = DragAction.Cancel;
        e.Handled = true;
      }
      else if (PreviewData != null)
      {
        // マウスのボタンがドラッグアンドドロップの開始時にマウスのボタンが押されていない場合、<br/>
        // マウスボタンはアップの状態で、ドラッグアンドドロップが終了します。
        if ((e.KeyStates & DragDropKeyStates.LeftMouseButton) != DragDropKeyStates.LeftMouseButton &&
           (e.KeyStates & DragDropKeyStates.RightMouseButton) != DragDropKeyStates.RightMouseButton)
        {
          // Reached once neither mouse button is down. Over the main browser nothing is set here
          // and WPF finishes the drop normally; elsewhere the code below decides between drop and
          // cancel.
          bool onBrowserProcess = CDtShellApiConstants.ExistsProcessAtCursor(BROWSER_PROCESS);

          // リプライ番号でプリンタモニタで扱われるかどうかを判定
          bool onPrinterMonitorProcess = CDtShellApiConstants.ExistsProcessWindowAtCursor(PRINTER_MONITOR_PROCESS);

          if (onBrowserProcess == false)
          {
            // マウスカーソルを移動させた時に設定される規定のカーソルを利用しない
            if ((m_feedBackEffects & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
              // The host window's handle, as a 64-bit value, owns the export dialog, which in turn
              // parents every message box shown below.
              long hostWindowHandle = EditorPreviewManager.OwnerWindowHandle.ToInt64();

              CDtDialogBase exportDialogBase = CDtEditorPreviewUtility.CreateExportDialig(hostWindowHandle);

              // The worker performs the export; it sets m_outerDropResult and may replace
              // m_exportTempFilePath, the two values getDataObjectExFileDataList reads.
              CDtEditorPreviewUtility.ExecuteBackgroundWorker(
                (i_sender, i_e) =>
                {
                  // The library's cache timestamp is checked first; on Failure only an error
                  // message is shown and no export runs, so m_outerDropResult keeps its earlier
                  // value and a null result reports no file.
                  CDtIpcResultData cpCheck = CDtBrowserProcessManager.CheckCacheDateTime(PreviewData.LibraryFilePath);
                  if (cpCheck.Result == DtResultType.Failure)
                  {
                    // [%1] ブラウザ装置からプレビュー表示を行ってください。
                    string errMsg = "MG_FLV_0248";
                    string errCode = CDtBrowserErrorCodeManager.Instance.GetProperty("021");

                    CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(errMsg, errCode);
                    CDtBrowserMessageBoxHelper.ShowMessageBox(exportDialogBase, messageData);
                  }
                  else
                  {
                    // 初期の出力対象ファイル名は、結果ファイルと同じ名称
                    // プレビュー中のファイルパスからファイル名を取得する
                    string dropFileName = Path.GetFileName(PreviewData.FilePath);

                    // データ情報が設定されているかどうかを判定
                    bool useDataObjectEx = CDtBrowserProcessManager.IsNeedUseDataObjectEx(PreviewData.LibraryFilePath);
                    // With DataObjectEx the output name comes from the library rather than from
                    // the previewed file's name, using the document summary title when the drop
                    // lands on the printer monitor or the editor process.
                    if (useDataObjectEx == true)
                    {
                      // ドロップ先がプリンタモニタまたは編集アプリの場合は、ドキュメントサマリー情報からドキュメントタイトルを取得する
                      bool onAppProcess = CDtShellApiConstants.ExistsProcessWindowAtCursor("elroVo.Editor.Integrate.EditorProcess");
                      m_useSummary = onPrinterMonitorProcess || onAppProcess;

                      // ドキュメントタイトルを取得
                      dropFileName = CDtBrowserProcessManager.GetExportFileLeafName(
                                                                  PreviewData.LibraryFilePath,
                                                                  PreviewData.FilePath,
                                                                  m_useSummary
                                                                  );
                    }

                    //------------------------
                    // 外づつみの任意指定出力処理
                    //------------------------
                    m_outerDropResult = EditorPreviewManager.ExportPagesEventHandler(
                        PreviewData.LibraryFilePath,  // 元ファイル
                        PreviewData.FilePath,
                        m_exportTempFolderPath,       // 出力パス
                        dropFileName);                // 出力ファイル名

                    // On success with DataObjectEx the temporary path becomes the file the export
                    // reports; a DetailData of another type makes it null, and the file callback
                    // then reports nothing.
                    if (m_outerDropResult.Result == DtResultType.Success)
                    {
                      // 出力されたファイルのパスを一時ファイルパスとして保持する
                      if (useDataObjectEx == true)
                      {
                        CDtPdfEditingInfomation divideInfomation = m_outerDropResult.DetailData as CDtPdfEditingInfomation;

                        m_exportTempFilePath = divideInfomation?.DivideFilePath;
                      }

                      // リプライ番号のファイルが必要な場合は更新しておく
                      if (onPrinterMonitorProcess == true && string.IsNullOrEmpty(m_replyNumberXmlPath) == false)
                      {
                        // The reply-number XML is filled with the exported file's path, and the
                        // flag marks it for deletion if the drag ends with no effect.
                        CDtBrowserProcessManager.CreateReplyNumberXmlFile(m_replyNumberXmlPath, m_exportTempFilePath);
                        m_mouseCursorProcessType |= DtMouseCursorProcessTypes.CopyToPrinterMonitor;
                      }

                      // 処理中のエラーがある場合は、注意ダイアログを表示する
                      if (string.IsNullOrEmpty(m_outerDropResult.ErrorMessageID) == false)
                      {
                        // A successful export can still carry a message id; it is shown with the
                        // result's error code when present, else with a default code.
                        string errMsg = m_outerDropResult.ErrorMessageID;
                        string errCode = CDtBrowserErrorCodeManager.Instance.GetProperty("001");

                        // エラーコードが結果データにあるのなら、結果データの物を使う
                        if (string.IsNullOrEmpty(m_outerDropResult.ErrorCode) == false)
                        {
                          errCode = m_outerDropResult.ErrorCode;
                        }

                        CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(errMsg, errCode);
                        CDtBrowserMessageBoxHelper.ShowMessageBox(exportDialogBase, messageData);
                      }
                    }
                    // 切出し(編集反映)で任意指定出力できない場合、エラーダイアログを表示する。
                    else if (m_outerDropResult.Result == DtResultType.Failure)
                    {
                      // Failure uses a fixed message id and a default code, each replaced by the
                      // result's own value when present; any other result value shows nothing.
                      string errMsg = "MG_PRV_0002";
                      if (string.IsNullOrEmpty(m_outerDropResult.ErrorMessageID) == false)
                      {
                        errMsg = m_outerDropResult.ErrorMessageID;
                      }

                      string errCode = CDtBrowserErrorCodeManager.Instance.GetProperty("011");
                      if (string.IsNullOrEmpty(m_outerDropResult.ErrorCode) == false)
                      {
                        errCode = m_outerDropResult.ErrorCode;
                      }

                      CDtMessageData messageData = CDtMessageBoxHelper.GetMessageData(errMsg, errCode);
                      CDtBrowserMessageBoxHelper.ShowMessageBox(exportDialogBase, messageData);
                    }
                  }
                },
                exportDialogBase,
                this
                );

              // The drag is told to drop whatever the export's outcome; problems reach the user
              // only through the messages above.
              e.Action = DragAction.Drop;
              e.Handled = true;
            }
            else
            {
              // Without Copy in the last feedback, for example when only None was reported, the
              // drag is cancelled.
              e.Action = DragAction.Cancel;
              e.Handled = true;
            }
          }
        }
      }
    }

    /// <summary>プレビュー枠内にマウスポインタが入ったとき</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">引数情報</param>
    private void mouseEnterEventHandler(object sender, MouseEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        // m_isInPreviewPane only affects the cursor choice in giveFeedbackEventHandler.
        m_isInPreviewPane = true;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }
    }

    /// <summary>プレビュー枠内からマウスポインタが出たとき</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">引数情報</param>
    private void mouseLeaveEventHandler(object sender, MouseEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        m_isInPreviewPane = false;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }
    }

    #region グラブモード状態処理

    /// <summary>プレビュー枠内グラブモード状態になった時処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">引数情報</param>
    private void grabModeButtonCheckedHandler(object sender, RoutedEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        // Grab mode adds the five panning handlers to the image and resets any half-started pan.
        m_previewImage.MouseEnter +=
          new MouseEventHandler(previewImageMouseEnterEventHandler);
        m_previewImage.MouseLeave +=
          new MouseEventHandler(previewImageMouseLeaveEventHandler);
        m_previewImage.MouseMove +=
          new MouseEventHandler(previewImageMouseMoveEventHandler);
        m_previewImage.MouseUp +=
          new MouseButtonEventHandler(previewImageMouseUpEventHandler);
        m_previewImage.MouseDown +=
          new MouseButtonEventHandler(previewImageMouseDownEventHandler);

        initDragStatus();

        // The page-drag handlers and GiveFeedback are removed through new delegates; delegate
        // equality compares target and method, so these remove the ones added in
        // SetPreviewControl, and no page drag can start while panning.
        m_previewImage.MouseMove -= new MouseEventHandler(mouseMoveEventHandler);
        m_previewImage.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(previewMouseLeftButtonDown);

        // GiveFeedbackハンドラをクリア
        this.GiveFeedback -= new GiveFeedbackEventHandler(giveFeedbackEventHandler);

        // Grabモードのボタンの状態を保存して、ほかの画面でも利用する
        EditorPreviewManager.PreviewDataCache.IsGrabModeChecked = true;

        // Grabを選択したときに、Grabボタンにフォーカスを当てる
        m_controlToolBar.GrabModeButton.Focus();
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }

    }

    /// <summary>プレビュー枠内グラブモード状態になる直前処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">引数情報</param>
    private void grabModeButtonUncheckedHandler(object sender, RoutedEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        // Reverses every subscription made when grab mode was turned on, then restores the
        // page-drag handlers and GiveFeedback.
        m_previewImage.MouseEnter -= new MouseEventHandler(previewImageMouseEnterEventHandler);
        m_previewImage.MouseLeave -= new MouseEventHandler(previewImageMouseLeaveEventHandler);
        m_previewImage.MouseMove -= new MouseEventHandler(previewImageMouseMoveEventHandler);
        m_previewImage.MouseUp -= new MouseButtonEventHandler(previewImageMouseUpEventHandler);
        m_previewImage.MouseDown -= new MouseButtonEventHandler(previewImageMouseDownEventHandler);

        initDragStatus();

        // initDragStatus has just set the grab cursor; clearing it returns the image to its
        // inherited cursor.
        m_previewImage.Cursor = null;
        m_previewImage.MouseMove += new MouseEventHandler(mouseMoveEventHandler);
        m_previewImage.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(previewMouseLeftButtonDown);

        // GiveFeedbackハンドラを追加
        this.GiveFeedback += new GiveFeedbackEventHandler(giveFeedbackEventHandler);

        // Grabモードのボタンの状態を保存して、ほかの画面でも利用する
        EditorPreviewManager.PreviewDataCache.IsGrabModeChecked = false;

        // Grabモードを解除したときに、一時的に、Grabボタンが、表示モードメニューのアイテムに移る為、フォーカスを動かす（見た目NG対策）
        // Grab以外でも表示モードメニューにフォーカスが行くので、条件としている
        if ((DtZoomSettingType)PreviewData.PreviewPaneZoomType == DtZoomSettingType.StandardViewFacingDisplay)
        {
          m_controlToolBar.GrabModeButton.Focus();
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }

    }

    #endregion

    #region Grab状態クリックイベントハンドラ

    /// <summary>
    /// プレビュー枠内Grab状態でクリックに対するイベントハンドラを登録する
    /// </summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">マウス引数</param>
    private void previewImageMouseEnterEventHandler(object sender, MouseEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        // マウスカーソルの設定
        if (m_previewImage.Cursor == null)
        {
          // A grab cursor is set only when none is set, so a grab-on cursor from an active press
          // is kept.
          m_previewImage.Cursor = CDtEditorPreviewUtility.GetGrabOffCursor();
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }

    }

    /// <summary>プレビュー枠内から外れた時のイベントハンドラ</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">引数情報</param>
    private void previewImageMouseLeaveEventHandler(object sender, MouseEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        // Leaving the image ends any pan: the dragging flag is lowered and the capture and start
        // point are reset.
        CDtBrowserProcessManager.SetDragging(false);
        initDragStatus();
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }

    }

    /// <summary>プレビュー枠内でマウスが移動するイベントハンドラ</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">マウス引数</param>
    private void previewImageMouseMoveEventHandler(object sender, MouseEventArgs e)
    {
      // Same cursor fallback as on enter, since moves can arrive after the cursor was cleared.
      if (m_previewImage.Cursor == null)
      {
        m_previewImage.Cursor = CDtEditorPreviewUtility.GetGrabOffCursor();
      }
      // クリック位置取得
      Point mousePoint = e.GetPosition(m_imageViewer);

      // Panning starts once the pointer leaves a box centred on the press point and sized by the
      // system drag distance; with a distance of 4 and a press at (100,100), the box spans 98 to
      // 102 on each axis.
      if (m_dragStart == false &&
          m_mouseLeftDownPoint != CDtPreviewUtility.DEFAULT_POINT)
      {
        Rect r = new Rect(m_mouseLeftDownPoint.X - SystemParameters.MinimumHorizontalDragDistance / 2,
                          m_mouseLeftDownPoint.Y - SystemParameters.MinimumVerticalDragDistance / 2,
                          SystemParameters.MinimumHorizontalDragDistance,
                          SystemParameters.MinimumVerticalDragDistance);

        if (r.Contains(mousePoint) == false)
        {
          m_dragStart = true;
          // Capturing the mouse keeps move events coming even outside the image, and the allowed
          // scroll range is read once per pan.
          m_previewImage.CaptureMouse();
          m_grabMovableBounds = PreviewController.GetCurrentPageGrabMovableBounds();
        }
      }

      if (m_dragStart)
      {
        // Moving the pointer left or up scrolls right or down: offset 100, press x 50 and pointer
        // x 40 give 110.
        double offsetHorizontal =
          m_imageViewer.HorizontalOffset + m_mouseLeftDownPoint.X - mousePoint.X;
        double offsetVertical =
          m_imageViewer.VerticalOffset + m_mouseLeftDownPoint.Y - mousePoint.Y;

        // The horizontal offset is kept between 0 and the bounds' width and the vertical one
        // between the bounds' top and bottom, so a computed -5 becomes 0.
        if (offsetHorizontal < 0)
        {
          offsetHorizontal = 0;
        }
        else if (m_grabMovableBounds.Width < offsetHorizontal)
        {
          offsetHorizontal = m_grabMovableBounds.Width;
        }
        else
        {
          // 横方向のオフセット値が有効範囲内の場合は、そのまま、処理を継続する
        }

        if (offsetVertical < m_grabMovableBounds.Top)
        {
          offsetVertical = m_grabMovableBounds.Top;
        }
        else if (m_grabMovableBounds.Bottom < offsetVertical)
        {
          offsetVertical = m_grabMovableBounds.Bottom;
        }
        else
        {
          // 縦方向のオフセット値が有効範囲内の場合は、そのまま、処理を継続する
        }

        CDtPreviewInnerPanel innerPanel = m_innerPanel;
        // The flags tell the inner panel that the offsets are being changed by hand before the
        // viewer scrolls.
        innerPanel.IsHorizontalOffsetChanged = true;
        innerPanel.IsVerticalOffsetChanged = true;

        m_imageViewer.ScrollToHorizontalOffset(offsetHorizontal);
        m_imageViewer.ScrollToVerticalOffset(offsetVertical);

        // The press point follows the pointer, so each move scrolls only by the change since the
        // previous move.
        m_mouseLeftDownPoint = mousePoint;
      }
    }

    /// <summary>プレビュー枠内でマウスアップ時のイベントハンドラ</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">マウス引数</param>
    private void previewImageMouseUpEventHandler(object sender, MouseButtonEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        // The dragging flag raised on mouse down is lowered on any button release, but the pan
        // ends only once the left button is up.
        CDtBrowserProcessManager.SetDragging(false);

        // 左ボタンが離されている場合
        if (e.LeftButton == MouseButtonState.Released)
        {
          initDragStatus();
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }
    }

    /// <summary>プレビュー枠内でマウスダウン時のイベントハンドラ</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">マウス引数</param>
    private void previewImageMouseDownEventHandler(object sender, MouseButtonEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        // Any button press raises the dragging flag; only a left press records a start point and
        // shows the grab-on cursor, while other buttons reset the pan.
        CDtBrowserProcessManager.SetDragging(true);

        // 左クリックされたら
        if (e.LeftButton == MouseButtonState.Pressed)
        {
          // クリック位置取得
          Point mousePoint = e.GetPosition(m_imageViewer);

          // クリック座標保持
          m_mouseLeftDownPoint = mousePoint;
          m_previewImage.Cursor = CDtEditorPreviewUtility.GetGrabOnCursor();
        }
        // 左クリック以外の場合
        else
        {
          // 状態を切り替え
          initDragStatus();
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }
    }

    /// <summary>マウスドラッグ操作初期化処理</summary>
    private void initDragStatus()
    {
      // The capture is released only if a pan had taken it; the cursor and start point are reset
      // every time.
      if (m_dragStart)
      {
        m_previewImage.ReleaseMouseCapture();
        m_dragStart = false;
      }
      m_previewImage.Cursor = CDtEditorPreviewUtility.GetGrabOffCursor();
      m_mouseLeftDownPoint = CDtPreviewUtility.DEFAULT_POINT;
    }

    #endregion

    #region 表示モード処理

    /// <summary>サムネイル表示モードボタン</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void thumbnailViewChangeButtonCheckedEventHandler(object sender, RoutedEventArgs e)
    {
      // No switch happens while no data is shown or a cancel is pending; otherwise the manager
      // switches to thumbnails with an empty page list and the current rotation.
      if (PreviewData == null || PreviewData.PreviewCancelRequest == true)
      {
        CDtDefines.Logger.LogComment(15,
          "ThumbnailViewChange is not executed. at {0}"
            , this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }
      else
      {
        EditorPreviewManager.ChangePreviewViewer(
          DtPreviewViewerType.ThumbnailPreview,
          new List<int>(),
          (int)PreviewData.RotateAngleType);
      }
    }

    /// <summary>ページ表示モードボタン</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void pageViewChangeButtonUnCheckedEventHandler(object sender, RoutedEventArgs e)
    {
      // Re-checking the button and handling the event stops a click from turning the page-view
      // button off.
      m_controlToolBar.PageViewChangeButton.IsChecked = true;
      e.Handled = true;
    }

    #endregion

    #region 現在表示ページ番号とページ番号に対するコントロール関係の操作

    /// <summary>プレビュー枠左下の前ページに移動するボタンをクリックしたときの処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void prevPageButtonClickHandler(object sender, RoutedEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        // 前ページへ移動ボタンにフォーカスする
        m_imageViewer.PrevPageButton.Focus();

        // Focus moves to the button even when nothing is shown.
        if (PreviewData == null)
        {
          return;
        }

        // Wraps around: with 5 pages, page 1 goes to 5 and page 3 goes to 2. A single-page
        // document does nothing.
        int totalPages = PreviewData.TotalPage;

        // 一ページだけなら、動かせないため何もしない
        if (totalPages == 1)
        {
          return;
        }

        // ボタンクリック前のページ
        int currentPages = PreviewController.CurrentPage;

        // ボタンクリック前ページが１ページ目だった場合、
        if (currentPages == 1)
        {
          // 最終ページへ移動する
          currentPages = totalPages;
        }
        else
        {
          --currentPages;
        }

        // ページ移動
        PreviewData.UsePageOffset = true;

        // 現在のページを変更する
        m_previewController.CurrentPage = currentPages;

        // プレビュー枠内画像の縦横に対する比率を変更して、コントロールにイベントを通知。
        PreviewController.RequestPreviewDisplay(true);
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }
    }

    /// <summary>プレビュー枠左下の次ページに移動するボタンをクリックしたときの処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void nextPageButtonClickHandler(object sender, RoutedEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        m_imageViewer.NextPageButton.Focus();

        if (PreviewData == null)
        {
          return;
        }

        // Wraps the other way: with 5 pages, page 5 or beyond goes to 1 and page 3 goes to 4. Like
        // the previous-page button, this display request passes true.
        int totalPages = PreviewData.TotalPage;

        // 一ページだけなら、動かせないため何もしない
        if (totalPages == 1)
        {
          return;
        }

        // ボタンクリック前のページ
        int currentPages = PreviewController.CurrentPage;

        // ボタンクリック前ページが最終ページだった場合、
        if (totalPages <= currentPages)
        {
          // 一ページ目へ移動する
          currentPages = 1;
        }
        else
        {
          ++currentPages;
        }

        // ページ移動
        PreviewData.UsePageOffset = true;

        // 現在のページを変更する
        PreviewController.CurrentPage = currentPages;

        // プレビュー枠内画像の縦横に対する比率を変更して、コントロールにイベントを通知。
        PreviewController.RequestPreviewDisplay(true);
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }
    }

    #endregion

    #region 分割イベントハンドラ

    /// <summary>判定処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void canPdfDivide(object sender, CanExecuteRoutedEventArgs e)
    {
      // CanExecute keeps its default until m_canExecutePdfCommands exists; afterwards it mirrors
      // that object's flag for the command.
      if (m_canExecutePdfCommands != null)
      {
        e.CanExecute = m_canExecutePdfCommands.CanExecutePdfDivide;
      }
    }

    /// <summary>実行処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void executePdfDivide(object sender, ExecutedRoutedEventArgs e)
    {
      // The id is only stored and the menus closed; contextMenuClosedEventHandler sends the stored
      // id and resets it to zero. Every PDF command below follows this pattern with its own id.
      m_executeCommandId = Convert.ToInt32(DtCommandId.PDFPageDivide, Thread.CurrentThread.CurrentCulture);

      // メニューを閉じる
      if (m_previewImage.ContextMenu != null && m_previewImage.ContextMenu.IsOpen == true)
      {
        m_previewImage.ContextMenu.IsOpen = false;
      }

      if (m_imageViewer.ContextMenu != null && m_imageViewer.ContextMenu.IsOpen == true)
      {
        m_imageViewer.ContextMenu.IsOpen = false;
      }
    }

    #endregion

    #region 抜き出しイベントハンドラ

    /// <summary>判定処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void canPdfExtract(object sender, CanExecuteRoutedEventArgs e)
    {
      if (m_canExecutePdfCommands != null)
      {
        e.CanExecute = m_canExecutePdfCommands.CanExecutePdfExtract;
      }
    }

    /// <summary>実行処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void executePdfExtract(object sender, ExecutedRoutedEventArgs e)
    {
      m_executeCommandId = Convert.ToInt32(DtCommandId.PdfExtract, Thread.CurrentThread.CurrentCulture);

      // メニューを閉じる
      if (m_previewImage.ContextMenu != null && m_previewImage.ContextMenu.IsOpen == true)
      {
        m_previewImage.ContextMenu.IsOpen = false;
      }

      if (m_imageViewer.ContextMenu != null && m_imageViewer.ContextMenu.IsOpen == true)
      {
        m_imageViewer.ContextMenu.IsOpen = false;
      }
    }

    #endregion

    #region コピーイベントハンドラ

    /// <summary>判定処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void canPdfCopy(object sender, CanExecuteRoutedEventArgs e)
    {
      if (m_canExecutePdfCommands != null)
      {
        e.CanExecute = m_canExecutePdfCommands.CanExecutePdfCopy;
      }
    }

    /// <summary>実行処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void executePdfCopy(object sender, ExecutedRoutedEventArgs e)
    {
      // Copy, delete and edit-start each have their own availability flag in
      // m_canExecutePdfCommands.
      m_executeCommandId = Convert.ToInt32(DtCommandId.PdfCopyDocument, Thread.CurrentThread.CurrentCulture);

      // メニューを閉じる
      if (m_previewImage.ContextMenu != null && m_previewImage.ContextMenu.IsOpen == true)
      {
        m_previewImage.ContextMenu.IsOpen = false;
      }

      if (m_imageViewer.ContextMenu != null && m_imageViewer.ContextMenu.IsOpen == true)
      {
        m_imageViewer.ContextMenu.IsOpen = false;
      }
    }

    #endregion

    #region 削除処理ハンドラ

    /// <summary>判定処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void canPdfDelete(object sender, CanExecuteRoutedEventArgs e)
    {
      if (m_canExecutePdfCommands != null)
      {
        e.CanExecute = m_canExecutePdfCommands.CanExecutePdfDelete;
      }
    }

    /// <summary>実行処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
      private void executePdfDelete(object sender, ExecutedRoutedEventArgs e)
    {
      m_executeCommandId = Convert.ToInt32(DtCommandId.PdfDeleteDocument, Thread.CurrentThread.CurrentCulture);

      // メニューを閉じる
      if (m_previewImage.ContextMenu != null && m_previewImage.ContextMenu.IsOpen == true)
      {
        m_previewImage.ContextMenu.IsOpen = false;
      }

      if (m_imageViewer.ContextMenu != null && m_imageViewer.ContextMenu.IsOpen == true)
      {
        m_imageViewer.ContextMenu.IsOpen = false;
      }
    }

    #endregion

    #region 編集モードに入る処理ハンドラ

    /// <summary>判定処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void canPreviewEditStart(object sender, CanExecuteRoutedEventArgs e)
    {
      if (m_canExecutePdfCommands != null)
      {
        e.CanExecute = m_canExecutePdfCommands.CanExecutePreviewEditStart;
      }
    }

    /// <summary>実行処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void executePreviewEditStart(object sender, ExecutedRoutedEventArgs e)
    {
      m_executeCommandId = Convert.ToInt32(DtCommandId.DtFunc_PreviewEditStart, Thread.CurrentThread.CurrentCulture);

      // メニューを閉じる
      if (m_previewImage.ContextMenu != null && m_previewImage.ContextMenu.IsOpen == true)
      {
        m_previewImage.ContextMenu.IsOpen = false;
      }

      if (m_imageViewer.ContextMenu != null && m_imageViewer.ContextMenu.IsOpen == true)
      {
        m_imageViewer.ContextMenu.IsOpen = false;
      }
    }

    #endregion

    #region 回転処理ハンドラ

    #region PDFページ 左へ90度回転

    /// <summary>判定処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void canPdfPagesRotateLeft(object sender, CanExecuteRoutedEventArgs e)
    {
      // All three rotate commands share CanExecutePdfPagesRotate, so they are enabled and disabled
      // together.
      if (m_canExecutePdfCommands != null)
      {
        e.CanExecute = m_canExecutePdfCommands.CanExecutePdfPagesRotate;
      }
    }

    /// <summary>実行処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void executePdfPagesRotateLeft(object sender, ExecutedRoutedEventArgs e)
    {
      // A later command chosen before the id is sent overwrites it; only the last stored id is
      // sent.
      m_executeCommandId = Convert.ToInt32(DtCommandId.PdfRotateLeft, Thread.CurrentThread.CurrentCulture);

      // メニューを閉じる
      if (m_previewImage.ContextMenu != null && m_previewImage.ContextMenu.IsOpen == true)
      {
        m_previewImage.ContextMenu.IsOpen = false;
      }

      if (m_imageViewer.ContextMenu != null && m_imageViewer.ContextMenu.IsOpen == true)
      {
        m_imageViewer.ContextMenu.IsOpen = false;
      }
    }

    #endregion

    #region PDFページ 180度回転

    /// <summary>判定処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void canPdfPagesRotate180(object sender, CanExecuteRoutedEventArgs e)
    {
      if (m_canExecutePdfCommands != null)
      {
        e.CanExecute = m_canExecutePdfCommands.CanExecutePdfPagesRotate;
      }
    }

    /// <summary>実行処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void executePdfPagesRotate180(object sender, ExecutedRoutedEventArgs e)
    {
      m_executeCommandId = Convert.ToInt32(DtCommandId.PdfRotate180, Thread.CurrentThread.CurrentCulture);

      // メニューを閉じる
      if (m_previewImage.ContextMenu != null && m_previewImage.ContextMenu.IsOpen == true)
      {
        m_previewImage.ContextMenu.IsOpen = false;
      }

      if (m_imageViewer.ContextMenu != null && m_imageViewer.ContextMenu.IsOpen == true)
      {
        m_imageViewer.ContextMenu.IsOpen = false;
      }
    }

    #endregion

    #region PDFページ 右へ90度回転

    /// <summary>判定処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void canPdfPagesRotateRight(object sender, CanExecuteRoutedEventArgs e)
    {
      if (m_canExecutePdfCommands != null)
      {
        e.CanExecute = m_canExecutePdfCommands.CanExecutePdfPagesRotate;
      }
    }

    /// <summary>実行処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void executePdfPagesRotateRight(object sender, ExecutedRoutedEventArgs e)
    {
      m_executeCommandId = Convert.ToInt32(DtCommandId.PdfRotateRight, Thread.CurrentThread.CurrentCulture);

      // メニューを閉じる
      if (m_previewImage.ContextMenu != null && m_previewImage.ContextMenu.IsOpen == true)
      {
        m_previewImage.ContextMenu.IsOpen = false;
      }

      if (m_imageViewer.ContextMenu != null && m_imageViewer.ContextMenu.IsOpen == true)
      {
        m_imageViewer.ContextMenu.IsOpen = false;
      }
    }

    #endregion

    #endregion

    #region PDFページ書出し処理ハンドラ

    /// <summary>判定処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void canPdfPagesExport(object sender, CanExecuteRoutedEventArgs e)
    {
      // Page export has a separate availability flag from the other page commands.
      if (m_canExecutePdfCommands != null)
      {
        e.CanExecute = m_canExecutePdfCommands.CanExecutePdfPagesExport;
      }
    }

    /// <summary>実行処理</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">Executeイベント引数</param>
    private void executePdfPagesExport(object sender, ExecutedRoutedEventArgs e)
    {
      m_executeCommandId = Convert.ToInt32(DtCommandId.ExtractPDFPages, Thread.CurrentThread.CurrentCulture);

      // メニューを閉じる
      if (m_previewImage.ContextMenu != null && m_previewImage.ContextMenu.IsOpen == true)
      {
        m_previewImage.ContextMenu.IsOpen = false;
      }

      if (m_imageViewer.ContextMenu != null && m_imageViewer.ContextMenu.IsOpen == true)
      {
        m_imageViewer.ContextMenu.IsOpen = false;
      }
    }

    #endregion

    /// <summary>ContextMenu Closed event handler</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void contextMenuClosedEventHandler(object sender, RoutedEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(),
          "m_executeCommandId={0}", m_executeCommandId
          );

        // Zero means no command was chosen, so closing a menu without a choice sends nothing;
        // after sending, the id is cleared so a later close does not repeat it.
        if (m_executeCommandId != 0)
        {
          // IPCで実行コマンドを送る。
          CDtBrowserProcessManager.ExecutePdfCommand(m_executeCommandId);

          m_executeCommandId = 0;
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }
    }

    /// <summary>Show ContextMenu before event handler</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void contextMenuContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
      // Menus are removed in search windows, for non-PDF documents, and while no data is shown or
      // a cancel is pending; only a PDF preview refreshes command availability before the menu
      // shows.
      if (PreviewWindowType.Equals(DtPreviewWindow.SearchWindow) == true ||
          (PreviewData != null && PreviewData.Wrapper != null &&
          PreviewData.Wrapper.DocumentType != DtDocumentType.Pdf))
      {
        CDtDefines.Logger.LogComment(1,
          "SearchWindow Or Not PDF at {0}"
            , this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        // A null ContextMenu keeps the menu from opening; the right-button-up and Apps-key
        // handlers later restore it from the PreviewImageContextMenu resource.
        m_previewImage.ContextMenu = null;
        m_imageViewer.ContextMenu = null;
      }
      else if (PreviewData == null || PreviewData.PreviewCancelRequest == true)
      {
        m_previewImage.ContextMenu = null;
        m_imageViewer.ContextMenu = null;
      }
      else
      {
        //------------------------
        // PDF操作コンテキストメニュー表示処理
        //------------------------
        if (m_canExecutePdfCommands != null)
        {
          // コンテキストメニューの活性非活性を情報に応じて設定する
          m_canExecutePdfCommands.CanExecuteUpdate();
        }
      }
    }

    /// <summary>Preview Image MouseRightButtonDown event handler</summary>
    /// <remarks>
    /// m_previewImageにContextMenuをセットしていますが、m_previewImageにフォーカスがないと右クリックでContextMenuがOpenしません。
    /// 今回PreviewWindowのマウス操作はすべて、m_imageViewerにフォーカスをセットして行っています。
    /// 右クリックすると同時にフォーカスがないと、コンテキストメニュー操作でコマンドExecute時にm_imageViewerにはCommandBindingがあるので、
    /// 通常ページ移動してしまいます。
    /// その為、フォーカスがm_imageViewerにあることを確認してからContextMenuをフォーカスすることでこのような不具合を防ぎます。
    /// </remarks>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void previewImageMouseRightButtonDownEventHandler(object sender, MouseButtonEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        if (m_imageViewer.IsKeyboardFocused == false)
        {
          // 右クリックしたときに、表示エリアにフォーカスを当てる
          Keyboard.Focus(m_imageViewer);
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }
    }

    /// <summary>Preview Image MouseRightButtonUp event handler</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void previewImageMouseRightButtonUpEventHandler(object sender, MouseButtonEventArgs e)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        // A click that had to move focus suppresses the menu for that click; the next right click
        // with focus on the viewer reloads the menu from the resource.
        if (m_imageViewer.IsKeyboardFocused == false)
        {
          // フォーカスが表示領域にないときは、右クリック時にフォーカスを当てたので、
          // ContextMenuを消して、フォーカスがあったときのみ、リセットしたContextMenuを複製するようにする
          m_previewImage.ContextMenu = null;
          Keyboard.Focus(m_imageViewer);
        }
        else
        {
          // フォーカスが表示領域にあるときは、ContextMenuをリセット（複製）する
          if (m_previewImage.ContextMenu == null)
          {
            m_previewImage.ContextMenu =
              m_previewImage.FindResource("PreviewImageContextMenu") as ContextMenu;
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());
      }
    }

    /// <summary>PopupZoomLevel Opened/Closed event handler</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void popupZoomLevelEventHandler(object sender, EventArgs e)
    {
      // Copies the popup's open state into PreviewData on both Opened and Closed.
      if (PreviewData != null && m_controlToolBar != null)
      {
        CDtDefines.Logger.LogComment(15,
          "PopupZoomLevel IsOpen[{0}] property changed. at{1}"
            , m_controlToolBar.IsOpenPopupZoomLabel, this.GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName());

        PreviewData.IsOpenPopupZoomLevel = m_controlToolBar.IsOpenPopupZoomLabel;
      }
    }

    /// <summary>各ページPopup位置調整(PagePopup.WidthChanged発生時)</summary>
    /// <param name="i_sender">オブジェクト</param>
    /// <param name="i_args">イベント引数</param>
    private void pagePopupSizeChangedHandler(object i_sender, SizeChangedEventArgs i_args)
    {
      // Only width changes move the popup; it is shifted left by its new width plus 25, so a width
      // of 100 gives a horizontal offset of -125.
      if (i_args.WidthChanged == true)
      {
        if (m_imageViewerPagePopup != null && m_imageViewerPagePopup.IsOpen == true)
        {
          m_imageViewerPagePopup.HorizontalOffset = ((i_args.NewSize.Width + 25) * -1);
        }
      }
    }
   
    /// <summary>
    /// F6キー操作時のフォーカス操作に必要な情報
    /// </summary>
    public IntPtr CurrentHandler
    {
      get { return m_currentHandler; }
      set { m_currentHandler = value; }
    }

    /// <summary>
    /// 現在表示ページテキストボックスにフォーカスが与えられたとき
    /// </summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">引数情報</param>
    private void m_currentPageText_KeyDown(object sender, KeyEventArgs e)
    {
      // コントロール間でのフォーカス移動時の不具合不備対応
      // Key値を返却するようにして、テキストボックスで止まっていた所を先へ進むようにした
      if (e.Key.Equals(Key.Tab) == true && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
      {
        // Tab without exactly Shift as the modifiers hands the foreground to the stored window
        // handle and consumes the key, so focus moves on instead of staying in the text box;
        // Shift+Tab keeps normal handling.
        NativeMethods.SetForegroundWindow(m_currentHandler);
        e.Handled = true;
      }
    }

    /// <summary>マウスをDownしたときに呼びされるハンドラ</summary>
    /// <param name="e">マウスイベント引数</param>
    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
      if (e != null)
      {
        // While the window shows the wait cursor every mouse press is swallowed; the same check
        // guards mouse up, key down and the four drag overrides below.
        if (this.Cursor == Cursors.Wait)
        {
          e.Handled = true;
          return;
        }
      }

      // After normal handling, focus moves to the image viewer unless the window already holds
      // focus or the zoom drop-down is open or focused, so clicks on the zoom list are not
      // disturbed.
      base.OnPreviewMouseDown(e);

      // PreviewWindow自体にフォーカスが当たっていなくて、
      // ズームレベルドロップダウンが開いていなかったら、画像を表示している領域へフォーカスする。
      if (this.IsKeyboardFocusWithin == false &&
        m_controlToolBar.PopupZoomLevel.IsOpen == false &&
        m_controlToolBar.PopupZoomLevel.IsKeyboardFocusWithin == false)
      {
        // 画像を表示している領域にフォーカスを移動する
        Keyboard.Focus(m_imageViewer);
      }
    }

    /// <summary>マウスのボタンをDownした状態で、そのElementからReleaseされるとき</summary>
    /// <param name="e">マウスイベント引数</param>
    protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
    {
      if (e != null)
      {
        if (this.Cursor == Cursors.Wait)
        {
          e.Handled = true;
          return;
        }
      }

      base.OnPreviewMouseUp(e);
    }

    /// <summary>キーボードが押されたときに呼び出される</summary>
    /// <param name="e">キー情報</param>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      if (e != null)
      {
        if (this.Cursor == Cursors.Wait)
        {
          e.Handled = true;
          return;
        }

        // Escapeキー以外の入力規制
        if (e.Key != Key.Escape && PagePopupData.IsOpenPagePopup == true)
        {
          // While the page-number popup is open every key except Escape is swallowed.
          e.Handled = true;
          return;
        }

        // Masking a KeyStates value with 0x0001 tests its Down bit and ignores Toggled; left and
        // right keys are OR-ed, so either side counts as pressed.
        if (e.IsDown)
        {
          // Altが押されているか判定
          bool isAltDown =
            (((int)Keyboard.GetKeyStates(Key.LeftAlt) & 0x0001) |
             ((int)Keyboard.GetKeyStates(Key.RightAlt) & 0x0001)) > 0;

          // Deleteキーが押されているか判定（半角スペースの代わりに打つ場合）
          bool isDeletetDown = (
            (int)Keyboard.GetKeyStates(Key.Delete) & 0x0001) > 0;

          // Ctrlが押されているか判定
          bool isCtrlDown =
            (((int)Keyboard.GetKeyStates(Key.LeftCtrl) & 0x0001) |
             ((int)Keyboard.GetKeyStates(Key.RightCtrl) & 0x0001)) > 0;

          // Shiftが押されているか判定
          bool isShiftDown =
            (((int)Keyboard.GetKeyStates(Key.LeftShift) & 0x0001) |
             ((int)Keyboard.GetKeyStates(Key.RightShift) & 0x0001)) > 0;

          // Ctrl/Shiftのみでキーダウンによるキーヒントの表示
          bool isModifierKeyDown =
            Key.LeftCtrl.Equals(e.Key) ||
            Key.RightCtrl.Equals(e.Key) ||
            Key.LeftShift.Equals(e.Key) ||
            Key.RightShift.Equals(e.Key);

          // Ctrl+Shiftショートカットキーが押されたときの表示
          if (isCtrlDown && isShiftDown && isModifierKeyDown)
          {
            // The shortcut tip opens only when the key just pressed is Ctrl or Shift itself and
            // both are down, for example Ctrl held and then Shift pressed.
            if (isCtrlDown && isShiftDown)
            {
              // Ctrl+Shiftショートカットキーが押されたときのキーヒント表示
              CDtBrowserProcessManager.OpenShortcutKeyTip(PreviewWindowType);
            }
          }

          // Altキーが押されたときのキーヒント表示
          // Ctrl、Shift、Deleteキーが同時に押されている場合は表示しない
          if (isAltDown && isCtrlDown == false && isShiftDown == false &&
              isDeletetDown == false)
          {
            // リボンのキーヒント表示
            CDtBrowserProcessManager.OpenRibbonKeyTip(PreviewWindowType);
          }
        }
      }
      base.OnPreviewKeyDown(e);
    }

    /// <summary>キーボードのキーが離されたときに呼び出される</summary>
    /// <param name="e">キー情報</param>
    protected override void OnPreviewKeyUp(KeyEventArgs e)
    {
      // Releasing Ctrl or Shift while the other is not also down closes the shortcut tip; letting
      // go of Shift while Ctrl stays down still closes it, since both must be down to keep it
      // open.
      if (e != null)
      {
        // Appキーが押された時は、メニューが開くようにする
        if (e.Key == Key.Apps)
        {
          // The Apps key gets the same focus rule as a right click, applied to the viewer's menu:
          // no focus removes it, focus reloads it from the resource.
          if (m_imageViewer.IsKeyboardFocused == false)
          {
            m_imageViewer.ContextMenu = null;
          }
          else
          {
            if (m_imageViewer.ContextMenu == null)
            {
              m_imageViewer.ContextMenu =
                m_previewImage.FindResource("PreviewImageContextMenu") as ContextMenu;
            }
          }
        }

        // 　キーヒント表示中のCtrl/Shift単独Up時にはキーヒント表示を閉じる
        if (e.IsUp)
        {
          // Ctrlが押されているか判定
          bool isCtrlDown =
              (((int)Keyboard.GetKeyStates(Key.LeftCtrl) & 0x0001) |
              ((int)Keyboard.GetKeyStates(Key.RightCtrl) & 0x0001)) > 0;

          // Shiftが押されているか判定
          bool isShiftDown =
            (((int)Keyboard.GetKeyStates(Key.LeftShift) & 0x0001) |
            ((int)Keyboard.GetKeyStates(Key.RightShift) & 0x0001)) > 0;

          // Ctrl/Shiftのみでキーアップによるキーヒントの制御
          bool isModifierKeyUp =
                Key.LeftCtrl.Equals(e.Key) ||
                Key.RightCtrl.Equals(e.Key) ||
                Key.LeftShift.Equals(e.Key) ||
                Key.RightShift.Equals(e.Key);

          // Ctrl/Shift単独Upの時か判定
          if (isModifierKeyUp && (isCtrlDown == false || isShiftDown == false))
          {
            // キーヒント画面を閉じる
            CDtBrowserProcessManager.CloseShortcutKeyTip(PreviewWindowType);
          }
        }
      }
      base.OnPreviewKeyUp(e);
    }

    /// <summary>マウスカーソルがプレビューページから外れたとき、アウトプットバーからドロップさせないためにキャンセル用</summary>
    /// <param name="e">イベント引数</param>
    protected override void OnPreviewDragEnter(DragEventArgs e)
    {
      if (e != null)
      {
        // Drag enter, over, drop and leave are all swallowed while the wait cursor shows, so
        // nothing can be dropped onto the window during processing.
        if (this.Cursor == Cursors.Wait)
        {
          e.Handled = true;
          return;
        }
      }

      base.OnPreviewDragEnter(e);
    }

    /// <summary>自プレビューページからアウトプットバーからドロップさせないためにキャンセル用 ドラッグ中に</summary>
    /// <param name="e">イベント引数</param>
    protected override void OnPreviewDragOver(DragEventArgs e)
    {
      if (e != null)
      {
        if (this.Cursor == Cursors.Wait)
        {
          e.Handled = true;
          return;
        }
      }

      base.OnPreviewDragOver(e);
    }

    /// <summary>自プレビューページからアウトプットバーからドロップさせないためにキャンセル用 ドロップ中に</summary>
    /// <param name="e">イベント引数</param>
    protected override void OnPreviewDrop(DragEventArgs e)
    {
      if (e != null)
      {
        if (this.Cursor == Cursors.Wait)
        {
          e.Handled = true;
          return;
        }
      }

      base.OnPreviewDrop(e);
    }

    /// <summary>自プレビューページからアウトプットバーからドロップさせないためにキャンセル用ドラッグ終了時に</summary>
    /// <param name="e">イベント引数</param>
    protected override void OnPreviewDragLeave(DragEventArgs e)
    {
      if (e != null)
      {
        if (this.Cursor == Cursors.Wait)
        {
          e.Handled = true;
          return;
        }
      }

      base.OnPreviewDragLeave(e);
    }

    #region ページ番号（青い縁取り枠）ポップアップ関連

    /// <summary>ページ番号（青い縁取り枠）ポップアップ情報</summary>
    public CDtPagePopupData PagePopupData
    {
      get
      {
        if (m_pagePopupData == null)
        {
          m_pagePopupData = new CDtPagePopupData();

        }
        return m_pagePopupData;
      }
    }

    /// <summary>ImageViewer Thumb DragStarted event handler</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void imageViewerThumbDragStartedEventHandler(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
    {
      if (PagePopupData != null)
      {
        // 垂直スクロールバーのつまみをドラッグした場合のみ、ページ番号ポップアップを表示する
        System.Windows.Controls.Primitives.Thumb thumb = e.OriginalSource as System.Windows.Controls.Primitives.Thumb;
        // Only the thumb of the scroll bar named PART_VerticalScrollBar opens the popup; any other
        // thumb, or one with no ScrollBar ancestor, does nothing.
        System.Windows.Controls.Primitives.ScrollBar scrollBar = CDtViewGetUtility.FindVisualAncestorEx<System.Windows.Controls.Primitives.ScrollBar>(thumb);
        if (scrollBar != null)
        {
          if (scrollBar.Name.Equals("PART_VerticalScrollBar", StringComparison.OrdinalIgnoreCase) == true)
          {
            //　ウィンドウにフォーカスがない場合はフォーカスを移動する
            if (this.IsKeyboardFocusWithin == false)
            {
              // 画像を表示している領域にフォーカスを移動する
              Keyboard.Focus(m_imageViewer);
            }

            // ポップアップの値を設定する
            PagePopupData.CurrentPage = m_previewController.CurrentPage;
            // The popup receives the controller's current page and the data's page total before it
            // is opened.
            PagePopupData.TotalPage = PreviewData.TotalPage;

            // ポップアップを開く
            PagePopupData.IsOpenPagePopup = true;
          }
        }
      }
    }

    /// <summary>ImageViewer Thumb DragCompleted event handler</summary>
    /// <param name="sender">オブジェクト</param>
    /// <param name="e">イベント引数</param>
    private void imageViewerThumbDragCompletedEventHandler(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
    {
      // ドラッグが終了したので、ポップアップを閉じる
      if (PagePopupData != null)
      {
        // Closing the popup also lifts the key block in OnPreviewKeyDown.
        PagePopupData.IsOpenPagePopup = false;
      }
    }

    #endregion

    #endregion

    #region 回転ボタンの有効/無効制御

    /// <summary>
    /// ページ回転ボタンの有効/無効を切り替える。
    /// </summary>
    public void UpdateIsEnabledRotatePageButton()
    {
      // canPdfPagesRotateLeft,canPdfPagesRotate180,canPdfPagesRotateRight共通用メソッド
      // PDFの場合のみ
      if (this.PreviewData?.Wrapper?.DocumentType == DtDocumentType.Pdf)
      {
        // 編集画面の場合は、常に無効
        if (EditorPreviewManager.IsEditMode)
        {
          // Only the left and right rotate buttons are switched; they are enabled only for a PDF
          // outside edit mode that is shown in the main window's preview with upload allowed.
          m_controlToolBar.RotateLeftPageButton.IsEnabled = false;
          m_controlToolBar.RotateRightPageButton.IsEnabled = false;
        }
        // ブラウザのプレビューでアップロード可能な場合は有効
        else if (this.PreviewData != null && DtPreviewWindow.MainWindow.Equals(this.PreviewData.PreviewWindowType) == true && this.PreviewData.CanUpload == true)
        {
          m_controlToolBar.RotateLeftPageButton.IsEnabled = true;
          m_controlToolBar.RotateRightPageButton.IsEnabled = true;
        }
        else
        {
          m_controlToolBar.RotateLeftPageButton.IsEnabled = false;
          m_controlToolBar.RotateRightPageButton.IsEnabled = false;
        }
      }
      // PDF以外は制限もかけないので、回転は使用不可で固定してよい
      else
      {
        // Non-PDF documents get both buttons disabled, the same as in edit mode.
        m_controlToolBar.RotateLeftPageButton.IsEnabled = false;
        m_controlToolBar.RotateRightPageButton.IsEnabled = false;
      }
    }

    #endregion

  }
}
