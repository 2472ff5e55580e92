/*
 * Gathers static helpers for the preview windows: keyboard shortcut bindings, cached cursors,
 * temporary export paths and file names, background work with a progress dialog, and building
 * per-image preview item data. The shortcut methods share one convention: each KeyBinding's
 * CommandParameter is a two-element string array of command ID and button ID, and the Moves add,
 * edit and remove methods find their own bindings by it. CreatePreviewItemData calls
 * DetermineLayoutMargin and then createSelectablePageDataCollection, and both it and the margin
 * step read the current zoom or rotation from the thumbnail viewer that CDtEditorPreviewManager
 * returns. The cursor getters fill their static fields on first use and reuse them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.PageSize;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    using DtZoomMode = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtZoomMode;
  /// <summary>
  /// ユーティリティクラスです。
  /// </summary>
  internal static class CDtEditorPreviewUtility
  {
    #region Internal member variables

    /// <summary>
    /// Matches any uppercase ASCII letter anywhere in the text. SetMovesInputBindings uses it to
    /// decide whether a ShortcutKey value is worth parsing as a Key name, so "F5" passes while "5"
    /// or an all-lowercase "a" is skipped.
    /// </summary>
    internal static Regex s_rgx = new Regex("[A-Z]");
    #endregion

    #region マウスカーソル

    /// <summary>
    /// Grab-on cursor, null until GetGrabOnCursor first loads it from its .cur file.
    /// </summary>
    private static Cursor s_grabOnCursor = null;

    /// <summary>
    /// Grab-off cursor, null until GetGrabOffCursor first loads it.
    /// </summary>
    private static Cursor s_grabOffCursor = null;

    /// <summary>
    /// Page-copy cursor, null until GetPdfCopyCursor first loads it.
    /// </summary>
    private static Cursor s_pdfCopyCursor = null;

    /// <summary>
    /// Page-extract cursor, null until GetPdfExtractCursor first loads it.
    /// </summary>
    private static Cursor s_pdfExtractCursor = null;
    #endregion

    /// <summary>
    /// InputBindingsを設定する。
    /// </summary>
    /// <param name="i_inputBindingListXmlFilePath">ショートカットキー設定ファイルパス。</param>
    /// <param name="i_window">ウィンドウ。</param>
    /// <param name="i_command">ICommand。</param>
    public static void SetInputBindings(
      string i_inputBindingListXmlFilePath,
      UIElement i_window,
      ICommand i_command)
    {
      // The try/finally pairs the start log with the end log, so the end is logged even when a
      // binding step throws.
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
        // Only a null window is passed to ValidateArgument; a non-null window goes on unchanged.
        if (i_window == null)
        {
          i_window = CDtBrowserUtility.ValidateArgument<UIElement>(i_window, "i_window");
        }

        // Each entry read from the shortcut file becomes at most one KeyBinding on the window.
        IList<CDtInputBindingData> input_bindings =
          CDtInputBindingsManager.GetInstance().GetInputBindings(i_inputBindingListXmlFilePath);
        foreach (CDtInputBindingData data in input_bindings)
        {
          Key key = Key.None;
          ModifierKeys modifier_key = ModifierKeys.None;
          string key_string = string.Empty;
          // The key comes from one of two sources: entries with no ApplicationCommandsProperty
          // take key and modifiers from the entry and the display text from a window resource,
          // while the other entries borrow everything from a built-in routed command.
          if (data.ApplicationCommandsProperty == null)
          {
            if (!string.IsNullOrEmpty(data.Resource))
            {
              // The display text is looked up in the window's resources under the key in Resource;
              // a resource that is not a string gives null through the as cast.
              Window window = i_window as Window;
              key_string = window.FindResource(data.Resource) as string;
            }

            key = data.MainKey;
            modifier_key = data.ModifierKeys;
          }
          else
          {
            // The property is read as a static property, hence the null target, and its value is
            // used as a RoutedUICommand.
            RoutedUICommand command =
              data.ApplicationCommandsProperty.GetValue(null, null) as RoutedUICommand;
            InputGestureCollection inputGestures = command.InputGestures;
            // Only the first input gesture of that command is used, so its key, modifiers and
            // display string are taken as they are.
            KeyGesture keyGesture = inputGestures[0] as KeyGesture;
            key = keyGesture.Key;
            modifier_key = keyGesture.Modifiers;
            key_string = keyGesture.DisplayString;
          }

          // Entries are bound only when Application is empty or contains "Browser"
          // (case-sensitive); for example "Browser,Editor" is bound and "Editor" is skipped.
          if (string.IsNullOrEmpty(data.Application) ||
              (!string.IsNullOrEmpty(data.Application) && data.Application.Contains("Browser")))
          {
            KeyGesture gesture = new KeyGesture(key, modifier_key, key_string);
            KeyBinding keybind = new KeyBinding(i_command, gesture);
            // The second element is left empty to keep the two-element shape.
            // RemoveAllMovesInputBindings tells bindings apart only by the first element, so these
            // stay as long as CommandId differs from the Moves command ID.
            keybind.CommandParameter = new string[] { data.CommandId, string.Empty };
            i_window.InputBindings.Add(keybind);
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
      }
    }

    /// <summary>
    /// Movesを含めたInputBindingsを設定する。
    /// </summary>
    /// <param name="i_userOutputBarListXmlFilePath">ショートカットキー設定ファイルパス。</param>
    /// <param name="i_window">ウィンドウ。</param>
    /// <param name="i_command">ICommand。</param>
    public static void SetMovesInputBindings(
      string i_userOutputBarListXmlFilePath,
      UIElement i_window,
      ICommand i_command)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
        if (i_window == null)
        {
          i_window = CDtBrowserUtility.ValidateArgument<UIElement>(i_window, "i_window");
        }

        // UserOutputBarリストを解析する。
        XmlDocument xmlDocument = new XmlDocument();
        // The whole file is loaded into xmlDocument through the ref parameter before any node is
        // read.
        CDtXmlFileAccess xmlFileAccess = new CDtXmlFileAccess();
        xmlFileAccess.LoadXmlFile(ref xmlDocument, i_userOutputBarListXmlFilePath);

        XmlNode root = xmlDocument.DocumentElement;
        // Each child of the root element is one entry; only entries whose functionName attribute
        // is exactly "ActionFolder" produce bindings.
        foreach (XmlNode node in root.ChildNodes)
        {
          XmlNode functionName = node.Attributes.GetNamedItem("functionName");
          if (functionName.Value.Equals("ActionFolder"))
          {
            Key key = Key.None;
            string id = string.Empty;
            // The entry's child elements are scanned in order; if ShortcutKey or ID appears more
            // than once, the last one wins.
            foreach (XmlNode childNode in node.ChildNodes)
            {
              if (childNode.Name.Equals("ShortcutKey"))
              {
                if (s_rgx.IsMatch(childNode.InnerText))
                {
                  // The text is parsed as a Key member name, for example "F" becomes Key.F.
                  key = (Key)Enum.Parse(typeof(Key), childNode.InnerText);
                }
              }
              else if (childNode.Name.Equals("ID"))
              {
                id = childNode.InnerText;
              }
            }

            // Entries with no usable key are skipped here; AddMovesInputBindings also skips an
            // entry whose ID is blank.
            if (!Key.None.Equals(key))
            {
              AddMovesInputBindings(i_window, key, id, i_command);
            }
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
      }
    }

    /// <summary>
    /// Movesに設定されているInputBindingsをすべて削除する。
    /// </summary>
    /// <param name="i_window">ウィンドウ。</param>
    public static void RemoveAllMovesInputBindings(UIElement i_window)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
        if (i_window == null)
        {
          i_window = CDtBrowserUtility.ValidateArgument<UIElement>(i_window, "i_window");
        }

        // MovesのコマンドIDを取得する。
        string movesCommandId =
          605103.ToString(Thread.CurrentThread.CurrentCulture);
        // Matches are gathered first and removed in a second loop, because removing from
        // InputBindings while enumerating it would invalidate the enumerator.
        IList<KeyBinding> input_bindings = new List<KeyBinding>();
        foreach (KeyBinding keyBind in i_window.InputBindings)
        {
          // CommandParameterを判定し、Movesに関するInputBindingsであれば削除候補にする。
          string[] commandParameter = keyBind.CommandParameter as string[];
          // Only two-element arrays are considered, the shape written by both SetInputBindings and
          // AddMovesInputBindings.
          if (commandParameter.Length == 2)
          {
            string command = commandParameter[0];
            // Every binding whose first element is the Moves command ID is removed, whatever
            // button ID it carries.
            if (movesCommandId.Equals(command))
            {
              input_bindings.Add(keyBind);
            }
          }
        }

        foreach (KeyBinding keyBind in input_bindings)
        {
          // 削除候補だったInputBindingsを削除する。
          i_window.InputBindings.Remove(keyBind);
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
      }
    }

    /// <summary>
    /// MovesのInputBindingsを追加する。
    /// </summary>
    /// <param name="i_window">ウィンドウ。</param>
    /// <param name="i_key">ショートカットキー。</param>
    /// <param name="i_id">ボタンID。</param>
    /// <param name="i_command">コマンド。</param>
    public static void AddMovesInputBindings(
      UIElement i_window, Key i_key, string i_id, ICommand i_command)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
        if (i_window == null)
        {
          i_window = CDtBrowserUtility.ValidateArgument<UIElement>(i_window, "i_window");
        }

        // MovesのコマンドIDを取得する。
        string movesCommandId =
          605103.ToString(Thread.CurrentThread.CurrentCulture);
        // Nothing is added when the key is None or the ID is null, empty or whitespace, and no
        // error is reported.
        if (!Key.None.Equals(i_key) && !string.IsNullOrWhiteSpace(i_id))
        {
          // Ctrl+Shift+キーのショートカットキーを生成。
          KeyGesture gesture =
            new KeyGesture(i_key, ModifierKeys.Control | ModifierKeys.Shift);
          KeyBinding keybind = new KeyBinding(i_command, gesture);
          // The pair of Moves command ID and button ID is what RemoveMovesInputBindings matches
          // on. No duplicate check is made here, so adding the same button twice leaves two
          // bindings.
          keybind.CommandParameter = new string[] { movesCommandId, i_id };
          i_window.InputBindings.Add(keybind);
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
      }
    }

    /// <summary>
    /// InputBindingsの変更を行う。
    /// </summary>
    /// <param name="i_window">ウィンドウ。</param>
    /// <param name="i_key">ショートカットキー。</param>
    /// <param name="i_id">ボタンID。</param>
    /// <param name="i_command">コマンド。</param>
    public static void EditMovesInputBindings(
      UIElement i_window, Key i_key, string i_id, ICommand i_command)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
        if (i_window == null)
        {
          i_window = CDtBrowserUtility.ValidateArgument<UIElement>(i_window, "i_window");
        }

        // Removing before adding keeps one binding per button. If the new key is None or the ID is
        // blank, the old binding is still removed and nothing replaces it.
        RemoveMovesInputBindings(i_window, i_id);
        AddMovesInputBindings(i_window, i_key, i_id, i_command);
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
      }
    }

    /// <summary>
    /// MovesのInputBindingsを削除する。
    /// </summary>
    /// <param name="i_window">ウィンドウ。</param>
    /// <param name="i_id">ボタンID。</param>
    public static void RemoveMovesInputBindings(UIElement i_window, string i_id)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
        if (i_window == null)
        {
          i_window = CDtBrowserUtility.ValidateArgument<UIElement>(i_window, "i_window");
        }

        // A null ID goes to ValidateArgument; an empty ID is allowed and matches bindings whose
        // second element is empty.
        if (i_id == null)
        {
          i_id = CDtBrowserUtility.ValidateArgument<string>(i_id, "i_id");
        }

        // MovesのコマンドIDを取得する。
        string movesCommandId =
          605103.ToString(Thread.CurrentThread.CurrentCulture);
        // Holds the last matching binding found, so each call removes at most one binding; if a
        // button was added twice, one copy remains.
        KeyBinding keyBinding = null;
        foreach (KeyBinding keyBind in i_window.InputBindings)
        {
          // CommandParameterを判定し、Movesに関するInputBindingsであれば削除候補にする。
          string[] commandParameter = keyBind.CommandParameter as string[];
          if (commandParameter.Length == 2)
          {
            string command = commandParameter[0];
            string id = commandParameter[1];
            // Both the command ID and the button ID must match, so non-Moves bindings with the
            // same second element are kept.
            if (movesCommandId.Equals(command) && i_id.Equals(id))
            {
              keyBinding = keyBind;
            }
          }
        }

        if (keyBinding != null)
        {
          // 削除候補だったInputBindingsを削除する。
          i_window.InputBindings.Remove(keyBinding);
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
      }
    }

    /// <summary>
    /// プレビュー画面の種類を返す
    /// </summary>
    /// <returns>プレビュー画面の種類</returns>
    public static DtPreviewWindow GetPreviewWindowType()
    {
      // Initialised before the try so the finally block can log a value even if the thread checks
      // throw.
      DtPreviewWindow previewWindow = DtPreviewWindow.None;
      try
      {
        CDtDefines.Logger.LogFunctionStart(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
        // The window type is found by comparing the calling thread with each preview's dispatcher
        // thread. A preview without a dispatcher never matches because its thread is null. MainWindow
        // is checked first, and any other thread gives None.
        if (Thread.CurrentThread.Equals(CDtEditorPreviewMain.DispatcherForBrowserWindowPreview?.Thread))
        {
          previewWindow = DtPreviewWindow.MainWindow;
        }
        else if (Thread.CurrentThread.Equals(CDtEditorPreviewMain.DispatcherForSearchWindowPreview?.Thread))
        {
          previewWindow = DtPreviewWindow.SearchWindow;
        }

        return previewWindow;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "PreviewWindowType:{0}", previewWindow.ToString());
      }
    }

    /// <summary>
    /// 指定したページがサポートされているページサイズかどうかを示す値を返す
    /// </summary>
    /// <param name="i_wrapper">ラッパーオブジェクト</param>
    /// <param name="i_maxPageLength">ページの最大長</param>
    /// <param name="i_pageIndex">指定宛先のページ番号（編集後）</param>
    /// <returns>ページサイズの判定結果</returns>
    public static bool IsSupportablePageSize(IDtDesktopDocumentModelWrapper i_wrapper, double i_maxPageLength, int i_pageIndex)
    {
      // A null wrapper counts as unsupported rather than throwing.
      if (i_wrapper == null)
      {
        return false;
      }

      // For TIFF the wrapper judges the single page itself and i_maxPageLength is not used.
      if (i_wrapper.DocumentType == elroVo.DocumentModel.DesktopDocumentModel.DtDocumentType.Tif)
      {
        // TIFF
        return i_wrapper.IsSupportablePageSize(new Collection<int> { i_pageIndex });
      }
      else
      {
        // 非TIFFの場合、ページの大きさを取得
        if (CIwPageSize.IsOverMaxPageSizeOfPixel(i_maxPageLength))
        {
          // サポート外
          CDtDefines.Logger.LogError("PageSize is not supported. index:{0} length:{1}", i_pageIndex, i_maxPageLength);
          return false;
        }
      }

      // Reached for non-TIFF pages within the pixel limit.
      return true;
    }

    /// <summary>
    /// 掴めるマークのマウスカーソルを取得する。
    /// </summary>
    /// <returns>マウスカーソル。</returns>
    public static Cursor GetGrabOnCursor()
    {
      // The cursor file is loaded from the image data folder on the first call and the same Cursor
      // object is returned afterwards.
      if (s_grabOnCursor == null)
      {
        s_grabOnCursor =
          new Cursor(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + @"grab_on.cur");
      }

      return s_grabOnCursor;
    }

    /// <summary>
    /// 掴んでいる手のマウスカーソルを取得する。
    /// </summary>
    /// <returns>マウスカーソル。</returns>
    public static Cursor GetGrabOffCursor()
    {
      // Same lazy load as GetGrabOnCursor, from grab_off.cur.
      if (s_grabOffCursor == null)
      {
        s_grabOffCursor =
          new Cursor(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + @"grab_off.cur");
      }

      return s_grabOffCursor;
    }

    /// <summary>
    /// PDFでのページの複製のマウスカーソルを取得する。
    /// </summary>
    /// <returns>マウスカーソル。</returns>
    public static Cursor GetPdfCopyCursor()
    {
      // Same lazy load, from page_copy.cur.
      if (s_pdfCopyCursor == null)
      {
        s_pdfCopyCursor =
          new Cursor(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + @"page_copy.cur");
      }

      return s_pdfCopyCursor;
    }

    /// <summary>
    /// PDFでのページの抽出のマウスカーソルを取得する。
    /// </summary>
    /// <returns>マウスカーソル。</returns>
    public static Cursor GetPdfExtractCursor()
    {
      // Same lazy load, from page_extract.cur.
      if (s_pdfExtractCursor == null)
      {
        s_pdfExtractCursor =
          new Cursor(CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + @"page_extract.cur");
      }

      return s_pdfExtractCursor;
    }

    /// <summary>
    ///  サムネイルビューワのページ番号からサーバのページ番号の変換処理
    /// </summary>
    /// <param name="i_targetPages">サムネイルビューアのページ番号（0..n）</param>
    /// <returns>サーバのページ番号(1..n)</returns>
    public static IList<int> ConvertPageIndexList(IList<int> i_targetPages)
    {
      return CDtBrowserConvertUtility.ConvertPageIndexList(i_targetPages);
    }

    /// <summary>
    /// 写真を配置する階層にあたるMarginのプロパティを決める
    /// </summary>
    /// <param name="i_information">画像情報（渡されてくる情報。形式はImageInformation）</param>
    /// <returns>階層を配置するMarginのプロパティ</returns>
    public static Thickness DetermineLayoutMargin(CDtImageInformation i_information)
    {
      // Thickness is a value type, so changing margin below alters only this local copy and never
      // the MARGIN_ONE_SIDE constant.
      Thickness margin = CDtPreviewDefines.MARGIN_ONE_SIDE;

      try
      {
        CDtDefines.Logger.LogFunctionStart("CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
        // The image information is only checked for null; none of its values affect the margin.
        if (i_information != null)
        {
          // 写真のMarginを再設定する
          // 拡大縮小個別対応で、単体で実施する
          CDtMainWindow thumbnailViewer = CDtEditorPreviewManager.GetThumbnailViewer();
          DtZoomMode zoomMode = thumbnailViewer.ZoomMode;
          // In WholePage mode each pair of opposite sides is set to the larger of the two, for
          // example Left 10 and Right 0 both become 10. Any other zoom mode returns the constant
          // unchanged.
          if (DtZoomMode.WholePage.Equals(zoomMode))
          {
            double maxMargin = Math.Max(margin.Left, margin.Right);
            margin.Left = maxMargin;
            margin.Right = maxMargin;

            maxMargin = Math.Max(margin.Top, margin.Bottom);
            margin.Top = maxMargin;
            margin.Bottom = maxMargin;
          }
        }
        else
        {
          // A null argument is logged and then thrown as ArgumentNullException; the finally block
          // still logs the end.
          ArgumentNullException exprAndException = new ArgumentNullException("i_information");
          CDtDefines.Logger.LogError("{0}", exprAndException.Message);

          throw exprAndException;
        }
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd("CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
      }

      return margin;
    }

    /// <summary>
    /// プレビュー変更用一時フォルダパスを取得する。
    /// </summary>
    /// <returns>プレビュー変更用一時フォルダパス</returns>
    public static string GetExportTempFolderPath()
    {
      string tempPath = null;
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

        // 隔離親フォルダパスを取得する。
        string parentPath = CDtBrowserDataFileConstants.LOCAL_TEMPORARY_FOLDER_PATH + @"DragDrop";

        // すでに隔離フォルダとして使われているフォルダが被らないように取得する。
        string randomFolderName = null;
        bool isDecideTmpPath = false;
        // Names are drawn until one does not exist yet. The directory is not created here, so the
        // caller must create it.
        Random rand = new Random();
        while (!isDecideTmpPath)
        {
          // 適度な乱数の最大値を取る場合は999999999で。
          randomFolderName = rand.Next(999999999).ToString(CultureInfo.InvariantCulture);
          tempPath = parentPath + Path.DirectorySeparatorChar + randomFolderName;
          isDecideTmpPath = (!Directory.Exists(tempPath));
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
      }

      return tempPath;
    }

    /// <summary>
    /// プレビュー変更用一時ファイル名を取得する。
    /// </summary>
    /// <param name="i_targetFilePath">変更対象ファイルパス。</param>
    /// <param name="i_diviedNum">分割数。</param>
    /// <param name="i_digitNum">分割番号の桁数。</param>
    /// <returns>プレビュー変更用一時ファイル名</returns>
    public static string GetExportTempFileName(string i_targetFilePath, int i_diviedNum, int i_digitNum)
    {
      string fileName = null;
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
        // A positive digit count pads the number with zeros. For "report.pdf", 3 and 4 the result
        // is "report _0003.pdf"; with a digit count of 0 it is "report _3.pdf". The space before
        // the underscore is part of the format.
        string format = (i_digitNum > 0) ? "{0} _{1:D" + i_digitNum + "}{2}" : "{0} _{1}{2}";

        // 一時ファイルパスを作成する
        string fileNameWithoutExt = Path.GetFileNameWithoutExtension(i_targetFilePath);
        string ext = Path.GetExtension(i_targetFilePath);
        // Only the file name is returned; the folder part of i_targetFilePath is dropped.
        fileName = String.Format(Thread.CurrentThread.CurrentCulture, format, fileNameWithoutExt, i_diviedNum, ext);
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
      }

      return fileName;
    }

    /// <summary>
    /// バックグラウンド処理実行。
    /// </summary>
    /// <param name="i_doWorkEventHandler">実行時のメソッド。</param>
    /// <param name="i_dialogBase">ダイアログベース。</param>
    /// <param name="i_window">ウィンドウ。</param>
    public static void ExecuteBackgroundWorker(
      DoWorkEventHandler i_doWorkEventHandler, CDtDialogBase i_dialogBase, Window i_window)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
        using (var bw = new System.ComponentModel.BackgroundWorker())
        {
          // Only a CDtCopyDialog is shown and closed; any other dialog type, or null, runs the
          // work without a dialog.
          CDtCopyDialog copyDialog = i_dialogBase as CDtCopyDialog;
          bw.DoWork += i_doWorkEventHandler;
          // The completion handler undoes the wait cursors set after the start and closes the
          // dialog.
          bw.RunWorkerCompleted += (i_sender, i_e) =>
          {
            i_window.Cursor = null;
            CDtBrowserProcessManager.SetMouseCursor(null);
            if (copyDialog != null)
            {
              copyDialog.Close();
            }
          };

          // 処理開始。
          bw.RunWorkerAsync();
          // The wait cursor is set after RunWorkerAsync; the completion handler clears it again.
          i_window.Cursor = Cursors.Wait;
          CDtBrowserProcessManager.SetMouseCursor(Cursors.Wait.ToString());
          if (copyDialog != null)
          {
            // ShowDialog blocks until the completion handler closes it, so with a copy dialog the
            // method returns only after the work ends; without one it returns right after
            // starting.
            copyDialog.ShowDialog(); // カーソルが変わらない。
          }
        }
      }
      catch (InvalidOperationException ex) // 二重押しをすると発生するのでcatchする。
      {
        CDtDefines.Logger.LogErrorException(ex);
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtEditorPreviewUtility." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
      }
    }

    /// <summary>
    /// Effectsが被されたMemoryStreamを取得する。
    /// </summary>
    /// <param name="i_effects">DropEventArgsのEffectsの値。</param>
    /// <returns>Effectsが被されたMemoryStream。</returns>
    public static MemoryStream GetDropEffectStream(DragDropEffects i_effects)
    {
      MemoryStream dragstream = getMemoryStream();
      // The effect is written as four bytes with its value in the low byte, for example Move (2)
      // gives 02 00 00 00.
      byte[] dropEffect = { (byte)i_effects, 0, 0, 0 };
      dragstream.Write(dropEffect, 0, dropEffect.Length);
      // After the write the stream position is 4, at the end, so a reader must rewind before
      // reading.
      dragstream.SetLength(dropEffect.Length);
      return dragstream;
    }

    /// <summary>
    /// MemoryStreamを取得する。
    /// </summary>
    /// <returns>MemoryStream。</returns>
    private static MemoryStream getMemoryStream()
    {
      return new MemoryStream();
    }

    /// <summary>
    /// ファイルを削除する
    /// </summary>
    /// <param name="i_fileName">ファイルパス</param>
    public static void DeleteFile(string i_fileName)
    {
      try
      {
        // A missing file is not an error; nothing happens.
        if (File.Exists(i_fileName))
        {
          File.Delete(i_fileName);
        }
      }
      catch (ArgumentException ex)
      {
        CDtDefines.Logger.LogErrorException(ex);
      }
      catch (IOException ex)
      {
        CDtDefines.Logger.LogErrorException(ex);
      }
      catch (NotSupportedException ex)
      {
        CDtDefines.Logger.LogErrorException(ex);
      }
      catch (UnauthorizedAccessException ex)
      {
        CDtDefines.Logger.LogErrorException(ex);
      }
    }

    /// <summary>
    /// エクスポート用プログレスダイアログ作成。
    /// </summary>
    /// <param name="i_browserWindowHandle">ブラウザウィンドウハンドル。</param>
    /// <returns>プログレスダイアログ。</returns>
    public static CDtDialogBase CreateExportDialig(long i_browserWindowHandle)
    {
      // The options array is positional, labelled by the inline comments; the desktop-copy flag is
      // false and only the message text is supplied besides it.
      CDtDialogData dialogData = new CDtDialogData(
                                  i_browserWindowHandle,
                                  CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0035"), // ダイアログのタイトルとして使用するテキスト。
                                  CDtBrowserImageUtility.GetBrowserIcon(), // ダイアログのアイコンとして使用するイメージ。
                                  new object[] {null, // CDtCopyDialog.IS_QUERY_STOP_COMMAND
                                                false, // CDtCopyDialog.IS_DESKTOP_COPY
                                                null, // CDtCopyDialog.DESKTOP_COPY_COMMTAND
                                                null, // CDtCopyDialog.IS_SHEET_SEARCH_COPY
                                                CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0019_0036") // プログレスダイアログ用Message。
                                  });
      // The returned object is a CDtCopyDialog, the type that ExecuteBackgroundWorker shows while
      // the work runs.
      return CDtDialogHelper.CreateDialogBaseInstance(typeof(CDtCopyDialog), dialogData);
    }

    /// <summary>
    /// CDtPreviewItemDataを作成する
    /// </summary>
    /// <param name="i_information">画像情報（渡されてくる情報。形式はImageInformation）</param>
    /// <returns>画像１枚に対しての情報</returns>
    public static CDtPreviewItemData CreatePreviewItemData(CDtImageInformation i_information)
    {
      CDtPreviewItemData previewItemData = null;

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtEditorPreviewManager." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

        // アプリケーション情報取得
        CDtMainWindow thumbnailViewer = CDtEditorPreviewManager.GetThumbnailViewer();

        // CDtPreviewItemDataデータ
        previewItemData = new CDtPreviewItemData();
        // ID is zero-based while ImageNo is one-based, so ImageNo 3 gives ID 2.
        previewItemData.ID = i_information.ImageNo - 1;
        previewItemData.ImageInformation = i_information;
        previewItemData.ImageNo = i_information.ImageNo;
        previewItemData.Angle = (int)thumbnailViewer.ShowPreviewData.RotateAngleType;
        previewItemData.ScalingMode = thumbnailViewer.ScalingMode;

        // 回転時
        if (DtRotateAngleType.Rotate0.Equals(thumbnailViewer.ShowPreviewData.RotateAngleType) ||
            DtRotateAngleType.Rotate180.Equals(thumbnailViewer.ShowPreviewData.RotateAngleType))
        {
          previewItemData.Height = i_information.ImageSize.Height;
          previewItemData.Width = i_information.ImageSize.Width;
        }
        else
        {
          previewItemData.Height = i_information.ImageSize.Width;
          previewItemData.Width = i_information.ImageSize.Height;
        }

        // The margin is fixed before the rectangle is built, but it is added to the size only
        // afterwards, so the selectable area covers just the image.
        previewItemData.Margin = DetermineLayoutMargin(i_information);

        // 矩形を作成
        Rect rect = new Rect(new Size(previewItemData.Width, previewItemData.Height));

        // ページ分割エリアのサイズを作成
        createSelectablePageDataCollection(rect, previewItemData.ImageNo, previewItemData.SelectablePageList);

        // Marginの足しこみ
        previewItemData.Height += previewItemData.Margin.Top + previewItemData.Margin.Bottom;
        previewItemData.Width += previewItemData.Margin.Left + previewItemData.Margin.Right;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtEditorPreviewManager." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
      }

      return previewItemData;
    }

    /// <summary>
    /// CDtSelectablePageData（描画領域）を作成する
    /// </summary>
    /// <param name="i_rectangle">矩形</param>
    /// <param name="i_imageNo">画像番号</param>
    /// <param name="io_dataCollection">区切り広さデータリスト</param>
    private static void createSelectablePageDataCollection(
      Rect i_rectangle, int i_imageNo, ObservableCollection<CDtSelectablePageData> io_dataCollection)
    {
      CDtSelectablePageData selectablePageData;

      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(
          "CDtEditorPreviewManager." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));

        // 引数エラー判定
        if (io_dataCollection == null)
        {
          ArgumentNullException exprAndException = new ArgumentNullException("io_dataCollection");

          CDtDefines.Logger.LogError("{0}", exprAndException.Message);
          throw exprAndException;
        }

        // Each image gets exactly one area, placed at the origin and covering the whole rectangle.
        selectablePageData = new CDtSelectablePageData();

        selectablePageData.ID = i_imageNo - 1;
        selectablePageData.ImageNo = i_imageNo;
        selectablePageData.Height = i_rectangle.Height;
        selectablePageData.Width = i_rectangle.Width;
        selectablePageData.X = 0;
        selectablePageData.Y = 0;
        // Rect.Offset returns a shifted copy, and with zero offsets both areas equal the input
        // rectangle.
        selectablePageData.DivisionArea = Rect.Offset(i_rectangle, 0, 0);
        selectablePageData.ImageDivisionArea = Rect.Offset(i_rectangle, 0, 0);
        io_dataCollection.Add(selectablePageData);
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(
          "CDtEditorPreviewManager." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
      }
    }
  }
}
