/*
 * Provides static helpers for WPF browser windows. GetCommandBindings and GetInputBindings read
 * binding definitions from XML and keep only the entries whose windowType fits the running browser
 * type, using MatchXmlConfigurationFileWindowType. Both resolve commands by id through
 * CDtMenuItemCommandsManager. Command handlers are created by reflection with the window view
 * model as their constructor argument and are attached to each binding's Executed and CanExecute
 * events through SetEventHandler. Other helpers move a window onto the primary screen when it is
 * off screen, build toolbar button info from XML through one shared core method, and set bindings
 * in code; the class keeps no state beyond a constant.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.CommonUI.ToolBarDialog;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
  /// <summary>
  /// UIにかかわる処理を行う。
  /// </summary>
  public static class CDtUIViewModelUtility
  {
    #region フィールド

    /// <summary>
    /// ディスプレイのエリアに対する判定サイズ
    /// </summary>
    private const double DISPLAY_AREA_JUDGE_SIZE = 30.0;

    #endregion フィールド

    #region メソッド

    #region 公開メソッド

    /// <summary>
    /// コマンドパラメータのイベント引数を取得する。トリガー (MVVM toolkit) が CDtTriggerActionCommandArgs に包んで渡す引数も取り出す。
    /// </summary>
    /// <typeparam name="T">イベント引数の型</typeparam>
    /// <param name="i_param">コマンドパラメータ</param>
    /// <returns>イベント引数。型が違う場合は null</returns>
    internal static T GetEventArgs<T>(object i_param) where T : EventArgs
    {
      // Tries the parameter itself first, so a command that is handed the event args directly
      // works. Only when that cast fails is the parameter unwrapped from
      // CDtTriggerActionCommandArgs. A null parameter, another wrapper type or args of another
      // type all yield null, so callers must check the result.
      T eventArgs = i_param as T;
      if (eventArgs == null)
      {
        var triggerArgs = i_param as Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior.CDtTriggerActionCommandArgs;
        eventArgs = (triggerArgs != null) ? triggerArgs.EventArgs as T : null;
      }
      return eventArgs;
    }

    #region GetWindowViewPoint

    /// <summary>
    /// ウィンドウにおけるプライマリディスプレイにウィンドウを表示するための座標を取得する。
    /// </summary>
    /// <param name="i_baseWindowWidth">基準になるウィンドウの幅</param>
    /// <param name="i_baseWindowHeight">基準になるウィンドウの高さ</param>
    /// <param name="i_baseWindowTop">基準になるウィンドウのTop</param>
    /// <param name="i_baseWindowLeft">基準になるウィンドウのLeft</param>
    /// <param name="i_isUseWorkingArea">真：作業領域で判定する、偽：画面全体で判定する</param>
    /// <returns>プライマリディスプレイにウィンドウを表示するための座標</returns>
    public static System.Windows.Point GetWindowViewPoint(double i_baseWindowWidth, double i_baseWindowHeight, double i_baseWindowTop, double i_baseWindowLeft, bool i_isUseWorkingArea)
    {
      // The try/finally pairs the start and end log entries on both return paths, and also when an
      // exception other than CDtScreenException escapes.
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart("CDtUIViewModelUtility." + CIwLogger.GetMethodName("GetWindowViewPoint"), null, null);
        // Starts as off screen and is cleared only when some screen's judge area contains the
        // window. The center values stay 0,0 unless the primary screen is visited without
        // matching, so if enumeration fails before reaching it, the fallback point is (0,0).
        bool isWindowOutOfScreen = true;
        double displayCenterTop = 0.0;
        double displayCenterLeft = 0.0;
        try
        {
          foreach (CDtScreen screen in CDtScreen.AllScreens)
          {
            Rectangle dispArea;
            if (i_isUseWorkingArea)
            {
              // ディスプレイ表示ならばタスクバーを考慮する
              dispArea = screen.WorkingArea;
            }
            else
            {
              // 表示画面が隠れない座標決定ならばタスクバーを考慮しない
              dispArea = screen.Bounds;
            }
            if (isWindowOutOfScreen)
            {
              // The window counts as visible on a screen when its top edge lies between the area's
              // Top and 30 above its Bottom, and its horizontal center lies between Left and
              // Right; the window height plays no part. Example: an area of 1920x1080 at 0,0 and a
              // 400-wide window at Left 1800 give a center of 2000, past Right 1920, so there is
              // no match. A Top of 1060 would also fail, because 1080 - 30 = 1050.
              if (dispArea.Top <= i_baseWindowTop &&
                  dispArea.Bottom - DISPLAY_AREA_JUDGE_SIZE >= i_baseWindowTop &&
                  dispArea.Left <= i_baseWindowLeft + (i_baseWindowWidth / 2.0) &&
                  dispArea.Right >= i_baseWindowLeft + (i_baseWindowWidth / 2.0))
              {
                // ウィンドウが表示判定エリア内に表示されているならば、ウィンドウ画面外ではないことを明示する
                isWindowOutOfScreen = false;
                // Stopping at the first matching screen can leave the primary center unset, which
                // does not matter because the original coordinates are then returned.
                break;
              }
              else
              {
                // プライマリディスプレイの中心座標を設定
                if (screen.Primary)
                {
                  // Rectangle sizes are int, so Height / 2 truncates before the double
                  // subtraction: a 1080-high area and a 600-high window give 540 - 300 = 240. Only
                  // the area's size is used; its Top and Left are not added.
                  displayCenterTop = (dispArea.Height / 2) - (i_baseWindowHeight / 2.0);
                  displayCenterLeft = (dispArea.Width / 2) - (i_baseWindowWidth / 2.0);
                }
              }
            }
          }
        }
        catch (CDtScreenException exc)
        {
          // Screen enumeration errors are logged, not rethrown, so the method still returns a
          // point built from whatever was gathered before the failure.
          CDtDefines.Logger.LogErrorException(exc);
          CDtDefines.Logger.LogError("LastWin32Error:{0}", exc.LastWin32Error);
        }

        // System.Windows.Point takes (x, y), so Left comes before Top in both returns.
        if (isWindowOutOfScreen)
        {
          // ウィンドウ画面外の場合はプライマリディスプレイ中央に表示する
          return new System.Windows.Point(displayCenterLeft, displayCenterTop);
        }
        else
        {
          // ウィンドウ画面外でない場合は従来のウィンドウ座標を返却
          return new System.Windows.Point(i_baseWindowLeft, i_baseWindowTop);
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd("CDtUIViewModelUtility." + CIwLogger.GetMethodName("GetWindowViewPoint"), null, null);
      }
    }

    #endregion

    #region GetCommandBindings

    /// <summary>
    /// ウインドウのCommandsプロパティ(CommandBindingCollectionオブジェクト)に設定するCommandBindingオブジェクトを取得する。
    /// </summary>
    /// <param name="i_commandBindingListXmlFilePath">コマンドバインド定義XMLファイルのパス</param>
    /// <param name="i_windowVM">ウィンドウのViewModel</param>
    /// <param name="i_browserType">起動したブラウザの種類</param>
    /// <returns>Commandsプロパティに設定するCommandBindingオブジェクトのインスタンス</returns>
    public static CommandBindingCollection GetCommandBindings(string i_commandBindingListXmlFilePath, CDtWindowViewModelBase i_windowVM, DtBrowserType i_browserType)
    {
      // The matching end entry is in the finally block, so it is written whether the bindings load
      // or the wrapped exception is thrown.
      CDtDefines.Logger.LogFunctionStart(string.Concat("CDtUIViewModelUtility.", CIwLogger.GetMethodName("GetCommandBindings")), null, null);

      // コマンドビドニングで使用するイベントハンドラを保持するクラスのインスタンスをキャッシュするDictionary
      // key：クラスIDを示す文字列、value：クラスインスタンス
      var eventHandlerInstanceCache = new Dictionary<String, object>();

      // コマンドビドニングの取得に失敗したコマンド情報を保持しておき、エラー時に出力する
      XmlNode eventHandlerNode = null;
      XmlNode commandNode = null;

      // 返却用のオブジェクトを生成
      CommandBindingCollection commandBindingsList = new CommandBindingCollection();

      try
      {
        // コマンドビドニングを取得するために必要なXMLファイルの情報を取得する
        XmlDocument doc = new XmlDocument();
        CDtXmlFileAccess xmlAccess = new CDtXmlFileAccess();
        xmlAccess.LoadXmlFile(ref doc, i_commandBindingListXmlFilePath);

        // イベントハンドラを保持するクラスのインスタンスを生成＆キャッシュする
        XmlNode dictionaryEventHandlerNode = doc.DocumentElement.SelectSingleNode("EventHandlerClassDictionary");
        // The root must contain EventHandlerClassDictionary and Commands elements.
        // SelectSingleNode returns null for a missing one, and the resulting exception is caught
        // below and rethrown as CDtBrowserXmlLoadException, as is any missing attribute whose
        // Value is read.
        for (int eventHandlerCount = 0; eventHandlerCount < dictionaryEventHandlerNode.ChildNodes.Count; eventHandlerCount++)
        {
          XmlAttributeCollection eventHandlerNodeAttributes = dictionaryEventHandlerNode.ChildNodes[eventHandlerCount].Attributes;
          // Stored before any other attribute is read, so that if this entry fails the catch block
          // can log its classId.
          eventHandlerNode = eventHandlerNodeAttributes.GetNamedItem("classId");

          // Handler classes are instantiated only for entries whose windowType fits the browser
          // type, and each gets the window view model as its single constructor argument.
          if (MatchXmlConfigurationFileWindowType(eventHandlerNodeAttributes.GetNamedItem("windowType").Value, i_browserType))
          {
            XmlNode assemblyStrNode = eventHandlerNodeAttributes.GetNamedItem("assemblyString");
            XmlNode classNameNode = eventHandlerNodeAttributes.GetNamedItem("className");
            var createdInstance = CDtAssemblyHelper.CreateInstance(assemblyStrNode.Value, classNameNode.Value, new object[] { i_windowVM });
            // Dictionary.Add throws on a classId repeated among the included entries, which aborts
            // the whole load through the catch block.
            eventHandlerInstanceCache.Add(eventHandlerNode.Value, createdInstance);
          }

          // Cleared after each entry so that a later failure, including one in the Commands loop,
          // is not logged under this classId.
          eventHandlerNode = null;
        }

        // CommandBindingオブジェクトを生成する
        XmlNode commlistNode = doc.DocumentElement.SelectSingleNode("Commands");
        for (int commandCount = 0; commandCount < commlistNode.ChildNodes.Count; commandCount++)
        {
          XmlAttributeCollection commandAttributes = commlistNode.ChildNodes[commandCount].Attributes;

          // CommandIdを保存しておく
          commandNode = commandAttributes.GetNamedItem("commandId");

          // Commands are filtered by the same windowType rule as the handler classes.
          if (MatchXmlConfigurationFileWindowType(commandAttributes.GetNamedItem("windowType").Value, i_browserType))
          {
            XmlNode execEventHandlerNode = commandAttributes.GetNamedItem("executedEventHandlerClassId");
            XmlNode execEventHandlerMethodNode = commandAttributes.GetNamedItem("executedEventHandler");
            XmlNode canExecEventHandlerNode = commandAttributes.GetNamedItem("canExecuteEventHandlerClassId");
            XmlNode canExecEventHandlerMethodNode = commandAttributes.GetNamedItem("canExecuteEventHandler");

            RoutedCommand command = CDtMenuItemCommandsManager.GetMenuItemCommand(commandNode.Value);

            // The indexer throws KeyNotFoundException when a command names a classId that is
            // absent or was filtered out for this browser type. An included command may therefore
            // only reference handler classes that are also included.
            object execEventHandler = eventHandlerInstanceCache[execEventHandlerNode.Value];
            object canExecEventHandler = eventHandlerInstanceCache[canExecEventHandlerNode.Value];
            // コマンドビドニングに対してイベントハンドラを設定する。
            var commandBinding = new CommandBinding(command);
            // Executed and CanExecute are public events of CommandBinding, which SetEventHandler
            // finds by name. The named methods must have signatures that the event delegate types
            // accept.
            SetEventHandler(commandBinding, "Executed", execEventHandlerMethodNode.Value, execEventHandler);
            SetEventHandler(commandBinding, "CanExecute", canExecEventHandlerMethodNode.Value, canExecEventHandler);

            // コマンドビドニングを追加する
            commandBindingsList.Add(commandBinding);
          }

          // Reset so that an error after the loop is not logged under this commandId.
          commandNode = null;
        } // コマンドの数だけ繰り返す
      }
      catch (Exception e)
      {
        CDtDefines.Logger.LogErrorException(e);

        // Because each node is cleared after its entry, at most one of the two is set when an
        // error occurs, which identifies the phase. If loading the file itself failed, neither is
        // set and only the exception is logged.
        if (eventHandlerNode != null)
        {
          string errorClassId = eventHandlerNode.Value;
          CDtDefines.Logger.LogError("Error ClassId = {0}", errorClassId);
        }

        if (commandNode != null)
        {
          string errorCommandId = commandNode.Value;
          CDtDefines.Logger.LogError("Error CommandId = {0}", errorCommandId);
        }

        // Every failure, of any type, reaches the caller as CDtBrowserXmlLoadException with the
        // original as inner exception. No partially filled collection is returned.
        throw new CDtBrowserXmlLoadException("XML設定ファイルの読込み時にエラーが発生しました。", e);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(string.Concat("CDtUIViewModelUtility.", CIwLogger.GetMethodName("GetCommandBindings")), null, null);
      }

      return commandBindingsList;
    }

    #endregion

    #region GetInputBindings

    /// <summary>
    /// ウインドウのInputBindingsプロパティ(CommandBindingCollectionオブジェクト)に設定するInputBindingオブジェクトを取得する。
    /// </summary>
    /// <param name="i_inputBindingListXmlFilePath">キーバインド定義XMLファイルのパス</param>
    /// <param name="i_window">InputBindingが定義されるウインドウクラスのインスタンス</param>
    /// <param name="i_browserType">起動したブラウザの種類</param>
    /// <returns>Inputバインディングオブジェクトのインスタンス</returns>
    public static InputBindingCollection GetInputBindings(string i_inputBindingListXmlFilePath, UIElement i_window, DtBrowserType i_browserType)
    {
      // 返却用のオブジェクトを生成
      InputBindingCollection inputBindingsList = new InputBindingCollection();
      try
      {
        // Logging start sits inside the try, so the end entry in the finally is paired with it on
        // every exit.
        CDtDefines.Logger.LogFunctionStart("CDtUIViewModelUtility." + CIwLogger.GetMethodName("GetInputBindings"), null, null);

        // キーバインドを取得するために必要なXMLファイルの情報を取得する
        var candidate = CDtInputBindingsManager.GetInstance().GetInputBindings(i_inputBindingListXmlFilePath);

        // InputBindingオブジェクトを生成する
        foreach (CDtInputBindingData inputBindingData in candidate)
        {
          // 引数で指定したウインドウタイプでフィルタリングを行う。
          if (!MatchXmlConfigurationFileWindowType(inputBindingData.WindowType, i_browserType))
          {
            continue;
          }

          Key key = Key.None;
          ModifierKeys modifier = ModifierKeys.None;
          string displayString = string.Empty;

          // System.Windows.Input.ApplicationCommandsに定義されている値の場合はプロパティ値を取得する
          if (inputBindingData.ApplicationCommandsProperty == null)
          {
            // ApplicationCommandsで定義されていない値はEnumの値を利用する
            // DisplayStringエスキース文字列を取得
            if (!string.IsNullOrEmpty(inputBindingData.Resource))
            {
              // The cast requires i_window to be a Window on this path. FindResource throws when
              // the key is absent, and a resource that is not a string leaves the display text
              // null.
              displayString = (i_window as Window).FindResource(inputBindingData.Resource) as string;
            }
            key = inputBindingData.MainKey;
            modifier = inputBindingData.ModifierKeys;
          }
          else
          {
            // ApplicationCommandsで定義されている値はプロパティからアクセスし利用する
            var value = inputBindingData.ApplicationCommandsProperty.GetValue(null, null);
            // The property is read as a static property (null target) and must yield a
            // RoutedUICommand whose first input gesture is a KeyGesture. Key, modifiers and
            // display text all come from that gesture, so entries of this kind ignore MainKey,
            // ModifierKeys and Resource.
            var command = value as RoutedUICommand;
            var gesture = command.InputGestures[0] as KeyGesture;
            key = gesture.Key;
            modifier = gesture.Modifiers;
            displayString = gesture.DisplayString;
          }

          // The condition reduces to: no Application value, or one containing "Browser" as a
          // case-sensitive substring. Other entries are read but not turned into bindings.
          if (string.IsNullOrEmpty(inputBindingData.Application) ||
            (!string.IsNullOrEmpty(inputBindingData.Application) && inputBindingData.Application.Contains("Browser")))
          {
            // KeyGesture's constructor rejects key and modifier pairs that WPF does not accept as
            // a gesture, such as Key.A with ModifierKeys.None, by throwing NotSupportedException.
            // That exception propagates to the caller.
            KeyGesture keyGesture = new KeyGesture(key, modifier, displayString);

            // The command is looked up by id through the same CDtMenuItemCommandsManager call as
            // in GetCommandBindings.
            KeyBinding inputBinding = new KeyBinding(CDtMenuItemCommandsManager.GetMenuItemCommand(inputBindingData.CommandId), keyGesture);
            if (i_window == null)
            {
              i_window = CDtBrowserUtility.ValidateArgument<UIElement>(i_window, "i_window");
            }

            // Bindings are only collected here; attaching them to the window is up to the caller.
            inputBindingsList.Add(inputBinding);
          }
        }
        return inputBindingsList;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd("CDtUIViewModelUtility." + CIwLogger.GetMethodName("GetInputBindings"), null, null);
      }
    }

    #endregion

    #region MatchXmlConfigurationFileWindowType

    /// <summary>
    /// XML設定ファイルのWindowType属性指定がブラウザの起動しているブラウザタイプに合致するか判定する。
    /// </summary>
    /// <param name="i_windowType">設定ファイルのウインドウタイプ</param>
    /// <param name="i_browserType">起動したブラウザの種類</param>
    /// <returns>合致コマンドバインド情報Boolean、真：合致する、偽：合致しない</returns>
    public static bool MatchXmlConfigurationFileWindowType(String i_windowType, DtBrowserType i_browserType)
    {
      // The comparison is exact, case-sensitive equality with the enum member names, so a null,
      // empty or unknown windowType never matches. For example, "All" matches every browser type,
      // while "Agent" matches only MainBrowser and Search.
      bool returnBoolean = false;

      if (DtXmlConfigurationFileWindowType.All.ToString().Equals(i_windowType))
      {
        returnBoolean = true;
      }
      else if (DtXmlConfigurationFileWindowType.Agent.ToString().Equals(i_windowType))
      {
        if (DtBrowserType.MainBrowser.Equals(i_browserType) ||
            DtBrowserType.Search.Equals(i_browserType))
        {
          returnBoolean = true;
        }
      }
      else if (DtXmlConfigurationFileWindowType.AgentAndPublic.ToString().Equals(i_windowType))
      {
        // AgentAndPublic is the Agent set plus FaxLibraryBrowser.
        if (DtBrowserType.MainBrowser.Equals(i_browserType) ||
            DtBrowserType.Search.Equals(i_browserType) ||
            DtBrowserType.FaxLibraryBrowser.Equals(i_browserType))
        {
          returnBoolean = true;
        }
      }

      return returnBoolean;
    }

    #endregion

    #region SetEventHandler

    /// <summary>
    /// 指定したクラスの指定したメソッドで指定したイベントを処理するイベントハンドラを設定する。
    /// </summary>
    /// <param name="i_control">イベント処理を適用するクラス</param>
    /// <param name="i_eventName">適用するイベント名</param>
    /// <param name="i_methodName">イベント処理に使用するメソッド名</param>
    /// <param name="i_eventHandler">イベント処理を行うメソッドが定義されているクラスのインスタンスハンドル</param>
    public static void SetEventHandler(object i_control, string i_eventName, string i_methodName, object i_eventHandler)
    {
      if (i_control == null)
      {
        i_control = CDtBrowserUtility.ValidateArgument<object>(i_control, "i_control");
      }

      // GetEvent finds public events by name only; an unknown name yields null, and reading
      // EventHandlerType on the next line then fails.
      EventInfo eventInfo = i_control.GetType().GetEvent(i_eventName);

      Type eventHandlerType = eventInfo.EventHandlerType;

      ParameterInfo[] eventParameterInfo = eventHandlerType.GetMethod("Invoke").GetParameters();

      Type[] eventTypeArray = new Type[eventParameterInfo.Length];
      for (int i = 0; i < eventParameterInfo.Length; i++)
      {
        eventTypeArray[i] = eventParameterInfo[i].ParameterType;
      }

      if (i_eventHandler == null)
      {
        i_eventHandler = CDtBrowserUtility.ValidateArgument<object>(i_eventHandler, "i_eventHandler");
      }

      // GetMethod(name) searches public methods only. An overloaded name throws
      // AmbiguousMatchException, and a missing one gives null, which CreateDelegate rejects.
      MethodInfo methodInfo = i_eventHandler.GetType().GetMethod(i_methodName);

      // The delegate binds i_eventHandler as its target, and CreateDelegate throws if the method
      // signature does not fit eventHandlerType. Once added, the event keeps the handler instance
      // reachable for as long as i_control is.
      Delegate dlgt = Delegate.CreateDelegate(eventHandlerType, i_eventHandler, methodInfo);
      eventInfo.AddEventHandler(i_control, dlgt);
    }

    #endregion

    #region CreateToolBarButtonInfo

    /// <summary>
    /// 共通部品、選択ダイアログのツールバー定義XMLファイルの情報を元に送信のコマンド情報を保持するオブジェクトを生成する。
    /// </summary>
    /// <param name="i_toolBarElement">定義XML情報</param>
    /// <returns>ツールバーボタン情報</returns>
    public static CDtToolBarButtonInfo CreateToolBarButtonInfo(System.Xml.XPath.IXPathNavigable i_toolBarElement)
    {
      // The two public factories differ only in the concrete object passed to the core method,
      // which branches on that exact type.
      CDtToolBarButtonInfo createToolBarButtonInfo = new CDtToolBarButtonInfo();
      return createToolBarButtonInfoCore(i_toolBarElement, createToolBarButtonInfo);
    }

    /// <summary>
    /// 保存先カテゴリ検索ダイアログのツールバー定義XMLファイルの情報を元に送信のコマンド情報を保持するオブジェクトを生成する。
    /// </summary>
    /// <param name="i_toolBarElement">定義XML情報</param>
    /// <returns>ツールバーボタン情報</returns>
    public static CDtToolBarButtonInfo CreateCategorySearchDialogToolBarButtonInfo(System.Xml.XPath.IXPathNavigable i_toolBarElement)
    {
      CDtToolBarButtonInfo createToolBarButtonInfo = new CDtCategorySearchDialogToolBarButtonInfo();
      return createToolBarButtonInfoCore(i_toolBarElement, createToolBarButtonInfo);
    }

    /// <summary>
    /// ツールバー定義XMLファイルの情報を元に送信のコマンド情報を保持するオブジェクトを生成する。
    /// 生成されたオブジェクトをパラメータで受け取る。
    /// </summary>
    /// <param name="i_toolBarElement">定義XML情報</param>
    /// <param name="o_toolBarButtonInfo">ツールバーボタン情報</param>
    private static CDtToolBarButtonInfo createToolBarButtonInfoCore(System.Xml.XPath.IXPathNavigable i_toolBarElement, CDtToolBarButtonInfo o_toolBarButtonInfo)
    {
      string prmXmlValue = string.Empty;
      CDtToolBarButtonInfo returnObject = o_toolBarButtonInfo;

      // Input that is not an XmlElement makes xmlElement null and the next line throw, since this
      // path has no early return. The id attribute must parse as an invariant-culture integer; a
      // missing attribute reads as empty, and Int32.Parse throws FormatException.
      System.Xml.XmlElement xmlElement = i_toolBarElement as System.Xml.XmlElement;
      returnObject.ToolBarElement = xmlElement;
      returnObject.Name = xmlElement.Name;
      returnObject.ButtonKind = xmlElement.GetAttribute("buttonKind");
      returnObject.Id = Int32.Parse(xmlElement.GetAttribute("id"), System.Globalization.CultureInfo.InvariantCulture);

      // For each ToolTip child, the key is the first attribute of that child's last child. With
      // several ToolTip children, the last one wins.
      foreach (var node in xmlElement.ChildNodes)
      {
        System.Xml.XmlElement toolTipElement = node as System.Xml.XmlElement;
        if (toolTipElement != null && (toolTipElement.Name.Equals("ToolTip")))
        {
          prmXmlValue = toolTipElement.LastChild.Attributes[0].Value.Trim();
          // A key not found in the application resources, or a resource that is not a string,
          // leaves the text null.
          returnObject.ToolTipText = System.Windows.Application.Current.Resources[prmXmlValue] as string;
        }
      }

      // The button text key comes from the element's last child, whichever node that is, so the
      // definition must place the text-bearing node last. An element without children throws here.
      prmXmlValue = xmlElement.LastChild.Attributes[0].Value.Trim();
      returnObject.ButtonText = System.Windows.Application.Current.Resources[prmXmlValue] as string;

      // commandid属性で指定されているメニューのCommandに対して、対応するコマンドのインスタンスを保持しておきます。
      String commandId = xmlElement.GetAttribute("commandId");
      // CommandId is kept for both variants, but the RoutedCommand is resolved only for the plain
      // variant. Because the check compares exact types, a subclass of
      // CDtCategorySearchDialogToolBarButtonInfo would still get a Command.
      if (!string.IsNullOrEmpty(commandId))
      {
        returnObject.CommandId = xmlElement.GetAttribute("commandId");
        // ひな形検索ダイアログのコマンド取得は行わない
        if (!o_toolBarButtonInfo.GetType().Equals(typeof(CDtCategorySearchDialogToolBarButtonInfo)))
        {
          returnObject.Command = CDtMenuItemCommandsManager.GetMenuItemCommand(xmlElement.GetAttribute("commandId"));
        }
      }

      // The icon source also depends on the exact type. The category-search variant asks
      // CDtIconManager; the others build a ribbon image, and the cast leaves it null if that image
      // is not a BitmapImage.
      if (o_toolBarButtonInfo.GetType().Equals(typeof(CDtCategorySearchDialogToolBarButtonInfo)))
      {
        returnObject.HeaderBitmapImage = CDtIconManager.Instance.GetCategorySearchDialogIcon(xmlElement.GetAttribute("image"));
      }
      else
      {
        returnObject.HeaderBitmapImage = CDtBrowserImageUtility.CreateRibbonImageSource(xmlElement.GetAttribute("image")) as System.Windows.Media.Imaging.BitmapImage;
      }

      // The raw image attribute value is kept alongside the loaded image.
      returnObject.BitmapFileName = xmlElement.GetAttribute("image");

      // 設定項目「ツールバーにテキストを表示する。」
      returnObject.LabelVisibility = CDtUserSettings.ToolBarXmlDocument.ToolBarTextVisibility;

      return returnObject;
    }

    /// <summary>
    /// 共通部品、選択ダイアログのツールバー定義XMLファイルの情報を元にセパレータを表すオブジェクトを生成する。
    /// </summary>
    /// <param name="i_toolBarElement">定義XML情報</param>
    /// <returns>セパレータを表すツールバーボタン情報</returns>
    public static CDtToolBarButtonInfo CreateToolBarSeparatorInfo(System.Xml.XPath.IXPathNavigable i_toolBarElement)
    {
      // Input that is not an XmlElement returns an empty info instead of throwing. The id must
      // still parse as an integer, and the text lookup is skipped when the element has no
      // children.
      CDtToolBarButtonInfo returnObject = new CDtToolBarButtonInfo();
      System.Xml.XmlElement xmlElement = i_toolBarElement as System.Xml.XmlElement;

      if (xmlElement == null)
        return returnObject;

      returnObject.Name = xmlElement.Name;
      returnObject.Id = Int32.Parse(xmlElement.GetAttribute("id"), System.Globalization.CultureInfo.InvariantCulture);

      if (xmlElement.LastChild != null)
      {
        string prmXmlValue = xmlElement.LastChild.Attributes[0].Value.Trim();
        returnObject.ButtonText = System.Windows.Application.Current.Resources[prmXmlValue] as string;
      }

      return returnObject;
    }

    /// <summary>
    /// PDF起動用コンテキストメニューのヘッダを取得する。
    /// </summary>
    /// <param name="i_grossaryID">グロサリーID</param>
    /// <param name="i_currentGrossaryID">基部の実際に起動する拡張子に対応するグロサリーID</param>
    /// <returns>コンテキストメニューのヘッダ</returns>
    public static string GetPdfApplicationOpenContextMenuHeader(string i_grossaryID, string i_currentGrossaryID)
    {
      string headerString = null;

      // Without an associated application name, the plain resource i_grossaryID is used. With one,
      // the i_currentGrossaryID resource serves as a composite format string whose {0} receives
      // the name. string.Format throws ArgumentNullException if that resource is missing or not a
      // string.
      var appName = CDtAssociatedApplicationManager.Instance.GetApplicationName();

      if (string.IsNullOrWhiteSpace(appName))
      {
        // 起動アプリケーション名が取得できない場合は起動が可能アプリケーションを表す文字列を使用
        headerString = Application.Current.Resources[i_grossaryID] as string;
      }
      else
      {
        // 起動アプリケーション名が取得できた場合は起動アプリ名を表す文字列を使用
        headerString = string.Format(System.Globalization.CultureInfo.CurrentCulture, Application.Current.Resources[i_currentGrossaryID] as string, appName);
      }

      return headerString;
    }

    #endregion

    /// <summary>
    /// FAXアイテムのチェック
    /// </summary>
    /// <param name="i_viewItemInfo">表示アイテム情報</param>
    /// <returns>真：FAXアイテムである、偽：FAXアイテムでない</returns>
    internal static bool CheckFaxItem(IDtViewItemInfo i_viewItemInfo)
    {
      // Both the view item and its ItemInfo are null-checked so the type test never sees null;
      // subclasses of CDtFaxItem also count as fax items.
      if (i_viewItemInfo == null || i_viewItemInfo.ItemInfo == null)
      {
        return false;
      }

      return (i_viewItemInfo.ItemInfo is Selnevel.elroVo.Common.Data.CDtFaxItem);
    }

    #region SetBindingVisibility

    /// <summary>
    /// VisibilityをDataContextのIsVisibleにバインドする
    /// </summary>
    /// <param name="i_dependencyObject">バインド先オブジェクト</param>
    public static void SetBindingVisibility(DependencyObject i_dependencyObject)
    {
      // Because the source is the element itself and the path starts at DataContext, the binding
      // follows DataContext changes. With TwoWay mode and the converter, IsVisible true shows the
      // element and false collapses it. Setting Visibility writes back true only for Visible, and
      // does so at once because of PropertyChanged.
      var binding = new Binding();
      binding.Source = i_dependencyObject;
      binding.Path = new PropertyPath("DataContext.IsVisible");
      binding.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
      binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
      binding.Mode = BindingMode.TwoWay;
      BindingOperations.SetBinding(i_dependencyObject, UIElement.VisibilityProperty, binding);
    }

    #endregion

    /// <summary>
    /// ItemsSourceをDataContextのRibbonGroupListにバインドする
    /// </summary>
    /// <param name="i_dependencyObject">バインド先オブジェクト</param>
    public static void SetBindingItemsSource(DependencyObject i_dependencyObject)
    {
      // Uses the same self-source pattern as SetBindingVisibility, but with ItemsSource's default
      // mode, so the group list flows only into the control.
      var binding = new Binding();
      binding.Source = i_dependencyObject;
      binding.Path = new PropertyPath("DataContext.RibbonGroupList");
      BindingOperations.SetBinding(i_dependencyObject, System.Windows.Controls.ItemsControl.ItemsSourceProperty, binding);
    }

    #endregion 公開メソッド

    #endregion メソッド

  } // CDtUIViewModelUtility
} // Selnevel.elroVo.Browser.ViewModel.UI
