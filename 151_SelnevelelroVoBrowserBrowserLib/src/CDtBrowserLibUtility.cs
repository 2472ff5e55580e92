/*
 * Parses numeric return codes, maps browser types to class ID strings, loads the glossary and
 * message resources once, and loads the assemblies that common dialogs need. Both LoadGlossary
 * overloads share the IsLoadedGlossary flag on CDtBrowserMessageBoxHelper, so whichever runs first
 * decides the application name passed to loadFile, and later calls return at once.
 * PrepareCommonDialog loads a fixed list of assemblies in order and logs its start and end. It
 * logs any exception without rethrowing it, so the caller gets no sign that loading failed.
 */
using System;
using System.Globalization;
using System.Windows;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.BrowserLib
{
  /// <summary>
  /// BrowserLibのユーティリティ。
  /// </summary>
  public static class CDtBrowserLibUtility
  {
    /// <summary>
    /// 返却値を作る。
    /// </summary>
    /// <param name="i_returnCode">値</param>
    /// <returns>値</returns>
    internal static int CreateReturnCode(string i_returnCode)
    {
      // ファイル数を計算
      int fileCount = 0;
      // Null, non-numeric and out-of-int-range text all yield 0, because the catch blocks return
      // fileCount before it is assigned. For example, "3" gives 3 and " 12 " gives 12, since
      // surrounding spaces are allowed, while "abc" or "99999999999" gives 0.
      try
      {
        fileCount = int.Parse(i_returnCode, CultureInfo.InvariantCulture);
        return fileCount;
      }
      catch (ArgumentNullException)
      {
        // Parse threw before any assignment, so this is still 0.
        return fileCount;
      }
      catch (FormatException)
      {
        return fileCount;
      }
      catch (OverflowException)
      {
        return fileCount;
      }
    }

    /// <summary>
    /// ブラウザタイプからクラスIDに変換する。
    /// </summary>
    /// <param name="i_browserType">ブラウザタイプ。</param>
    /// <returns>クラスID。</returns>
    public static string ConvertBrowserTypeToClassId(DtBrowserType i_browserType)
    {
      // ブラウザタイプからクラスIDに変換する。
      string classId = "10";
      // The checks run in order and the first match wins; every other type, including Invalid,
      // keeps the default "10".
      if (DtBrowserType.DataBaseConnectionManager.Equals(i_browserType))
      {
        classId = "11";
      }
      else if (DtBrowserType.CrawlScopeSetting.Equals(i_browserType))
      {
        classId = "12";
      }
      else if (CDtBrowserCheckUtility.IsFolderBrowserDialog(i_browserType))
      {
        // This is reached only for types other than the two above, so a folder browser type is
        // tested last.
        classId = "13";
      }

      return classId;
    }

    /// <summary>
    /// 用語集を読み込む。
    /// </summary>
    internal static void LoadGlossary()
    {
      // すでに用語集を読み込んでいれば終了。
      if (CDtBrowserMessageBoxHelper.IsLoadedGlossary)
      {
        // Returning here keeps gl_elrovo_browser.xaml from being merged into the application
        // resources a second time.
        return;
      }

      // アプリケーション名
      string applicationNameKey = Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") as string;

      // 用語集ファイルの読み込み
      CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_browser.xaml");
      // The name was read before gl_elrovo_browser.xaml was merged, so a value that exists only in
      // that file is not seen here. A null or empty result falls back to the localize data.
      if (string.IsNullOrEmpty(applicationNameKey))
      {
        applicationNameKey = CDtBrowserLocalizeData.Instance.GetProperty("GL_ELROVO_BROWSER_APPNAME");
      }

      // Messageリソースからメッセージを取得できるようにベースネームを教えてくれる
      CDtBrowserMessageBoxHelper.loadFile("ms_elrovo_browser.xml", applicationNameKey);

      // The flag is set only after both loads finish; if either throws, it stays false and the
      // next call tries again.
      CDtBrowserMessageBoxHelper.IsLoadedGlossary = true;
    }

    /// <summary>
    /// 用語集を読み込む。
    /// </summary>
    /// <param name="i_caption">キャプション</param>
    internal static void LoadGlossary(string i_caption)
    {
      // すでに用語集を読み込んでいれば終了。
      if (CDtBrowserMessageBoxHelper.IsLoadedGlossary)
      {
        return;
      }

      // アプリケーション名
      string applicationNameKey = i_caption;

      // 用語集ファイルの読み込み
      CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_browser.xaml");
      // The passed caption takes priority here, and no resource lookup is made; only a null or
      // empty caption falls back to the localize data.
      if (string.IsNullOrEmpty(applicationNameKey))
      {
        applicationNameKey = CDtBrowserLocalizeData.Instance.GetProperty("GL_ELROVO_BROWSER_APPNAME");
      }

      // Messageリソースからメッセージを取得できるようにベースネームを教えてくれる
      CDtBrowserMessageBoxHelper.loadFile("ms_elrovo_browser.xml", applicationNameKey);

      // This sets the same flag as the parameterless overload, so after either one has run, the
      // other does nothing.
      CDtBrowserMessageBoxHelper.IsLoadedGlossary = true;
    }

    /// <summary>
    /// 共通ダイアログの準備をする。
    /// </summary>
    public static void PrepareCommonDialog()
    {
      CDtDefines.Logger.LogFunctionStart("CDtBrowserLibUtility." + CIwLogger.GetMethodName("PrepareCommonDialog"));
      // Each assembly is loaded by file name with an empty second argument, in the order listed.
      try
      {
        // 共通dll
        CDtAssemblyHelper.LoadAssembly("elroVo.Browser.Common.dll", string.Empty);

        // リソースdll
        CDtAssemblyHelper.LoadAssembly("elroVo.Browser.Resource.dll", string.Empty);

        // Viewdll
        CDtAssemblyHelper.LoadAssembly("elroVo.Browser.View.dll", string.Empty);

        // BrowserLibdll
        CDtAssemblyHelper.LoadAssembly("elroVo.Browser.BrowserLib.dll", string.Empty);

        // ViewModelUIdll
        CDtAssemblyHelper.LoadAssembly("elroVo.Browser.ViewModelUI.dll", string.Empty);

        // ViewModelCommondll
        CDtAssemblyHelper.LoadAssembly("elroVo.Browser.ViewModelCommon.dll", string.Empty);

        // ViewModelLogicdll
        CDtAssemblyHelper.LoadAssembly("elroVo.Browser.ViewModelLogic.dll", string.Empty);

        // ApplicationCommanddll
        CDtAssemblyHelper.LoadAssembly("elroVo.Browser.ApplicationCommand.dll", string.Empty);

        // ConnectionManagerdll
        CDtAssemblyHelper.LoadAssembly("elroVo.DMS.ConnectionManager.dll", string.Empty);

        // IIDMSdll
        CDtAssemblyHelper.LoadAssembly("elroVo.DMS.IIDMS.dll", string.Empty);

        // LibraryManagerdll
        CDtAssemblyHelper.LoadAssembly("elroVo.DMS.LibraryManager.dll", string.Empty);

        // AccessInfodll
        CDtAssemblyHelper.LoadAssembly("elroVo.DMS.AccessInfo.dll", string.Empty);

        // ProtocolHandlerdll
        CDtAssemblyHelper.LoadAssembly("elroVo.DMS.ProtocolHandler.dll", string.Empty);

        // ConnectionInfoManagerdll
        CDtAssemblyHelper.LoadAssembly("elroVo.DMS.ConnectionInfoManager.dll", string.Empty);

        // CabinetCommanddll
        CDtAssemblyHelper.LoadAssembly("elroVo.Browser.CabinetCommand.dll", string.Empty);

        // OutputCommanddll
        CDtAssemblyHelper.LoadAssembly("elroVo.Browser.OutputCommand.dll", string.Empty);

        // Dialogdll
        CDtAssemblyHelper.LoadAssembly("elroVo.Browser.Dialog.dll", string.Empty);

        // InputCommanddll
        CDtAssemblyHelper.LoadAssembly("elroVo.Browser.InputCommand.dll", string.Empty);

        // MonitorTargetManagerdll
        CDtAssemblyHelper.LoadAssembly("elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager.dll", string.Empty);
      }
      catch (Exception ex)
      {
        // The exception is swallowed after it is logged, so assemblies after the one that failed
        // are not loaded.
        CDtDefines.Logger.LogErrorException(ex);
      }
      finally
      {
        // The end is logged whether loading succeeded or failed.
        CDtDefines.Logger.LogFunctionEnd("CDtBrowserLibUtility." + CIwLogger.GetMethodName("PrepareCommonDialog"));
      }
    }
  }
}
