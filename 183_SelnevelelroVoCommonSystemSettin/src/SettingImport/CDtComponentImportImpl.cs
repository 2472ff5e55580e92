/*
 * Imports user settings from a work folder that holds an ExportFileInfo.xml.
 * ShowMessageImportConfirm reads the file's Application entries, turns them into plugin headers
 * and asks the user to confirm. ImportUserData checks the file's version, picks the plugins to
 * process, backs each one up, imports each one and rolls back the attempted ones when an import
 * fails. Both methods first merge the glossary and message resources that their dialogs use, and
 * both read the plugin list held by CDtSystemSettingsPluginLoader. All dialog and plugin work goes
 * through the owner window's Dispatcher.
 */
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.Plugin;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Library.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml;

namespace Selnevel.elroVo.Common.SystemSettings.SettingImport
{
  using CDtDefines = Selnevel.elroVo.Common.SystemSettings.Common.CDtDefines;
  public class CDtComponentImportImpl : IDtComponentImport
  {
    #region メンバ変数
    #region private static
    /// <summary>バックアップフォルダ名</summary>
    private const string BACKUP_FOLDERNAME = "backup";
    /// <summary>システム設定用のGlossaryファイル名</summary>
    private const string SYSTEMSETTING_GLOSSARY_FILE_NAME = "gl_elrovo_system_setting.xaml";
    /// <summary>共通Glossaryファイル名</summary>
    private const string SHARE_GLOSSARY_FILE_NAME = "gl_elrovo_share.xaml";
    /// <summary>システム設定用のMessageファイル名</summary>
    private const string SYSTEMSETTING_MESSAGE_FILE_NAME = "ms_elrovo_system_settings.xml";
    #endregion
    #endregion

    #region メソッド
    /// <summary>
    /// UserData取込
    /// </summary>
    /// <param name="i_settingID">取込対象の設定ID</param>
    /// <param name="i_workFolderPath">取込ファイルが配置されたフォルダ</param>
    /// <param name="i_ownerWindow">ダイアログの親Window</param>
    /// <returns>取込結果</returns>
    [System.CLSCompliant(false)]
    public CDtImportResult ImportUserData(string i_settingID, string i_workFolderPath, Window i_ownerWindow)
    {
      CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_settingID, i_workFolderPath);
      // The result starts as NG and is only switched to OK after every selected plugin has both
      // backed up and imported, so each early exit and each failure below reports NG.
      var result = new CDtImportResult();
      result.Result = DtImportResultKinds.NG;

      //□□□ パラメータチェック
      if (string.IsNullOrEmpty(i_settingID) || string.IsNullOrEmpty(i_workFolderPath))
      {
        // An empty setting ID or work folder stops here, before any resources are loaded or the
        // export file is read.
        CDtDefines.Logger.LogError("invalid parameter. i_settingID=[{0}], i_workFolderPath=[{1}]", i_settingID, i_workFolderPath);
        return result;
      }

      // This list is filled through the ref argument of checkExportFileVersion, from the
      // ApplicationList in ExportFileInfo.xml.
      IList<DtApplicationType> targetTypes = null;

      //□□□ Glossaryなどの設定
      loadResource();

      //□□□ ワークフォルダを取得して、ExportFileInfo.xmlを読込み
      //□□□   ExportFileInfo.xmlが存在しない場合、
      //□□□   または Versionタグの値が Version 2.0以上の場合はエラー
      if (!checkExportFileVersion(i_ownerWindow, i_workFolderPath, i_settingID, ref targetTypes))
      {
        // This return comes before the try block, so on a version or file failure the finally
        // below does not run and the plugin loader is not unloaded.
        return result;
      }

      try
      {
        ObservableCollection<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>> plugins = null;
        // For "SystemSettingsPart" (case-insensitive) only the plugins named in the export file
        // are processed; any other ID processes every loaded plugin.
        if (i_settingID.Equals("SystemSettingsPart", StringComparison.OrdinalIgnoreCase))
        {
          plugins = new ObservableCollection<Lazy<IDtSystemSettingsPlugin, IDtSystemSettingsPluginMetadata>>();
          foreach (var plugin in CDtSystemSettingsPluginLoader.Plugins)
          {
            // targetTypes is non-null here, because checkExportFileVersion returns false for this
            // ID when the list is null or empty.
            if (targetTypes.Contains(plugin.Metadata.Key))
            {
              plugins.Add(plugin);
            }
          }
        }
        else
        {
          // This is the loader's own collection, not a copy, so the loops below run over exactly
          // the loaded plugins.
          plugins = CDtSystemSettingsPluginLoader.Plugins;
        }

        // Both branches give the same path: a folder without a trailing separator gets one before
        // Path.Combine, so "work" and "work" plus a separator both lead to the "backup" subfolder.
        string backUpFolderPath = i_workFolderPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.OrdinalIgnoreCase)
          ? Path.Combine(i_workFolderPath, BACKUP_FOLDERNAME)
          : Path.Combine(i_workFolderPath + Path.DirectorySeparatorChar, BACKUP_FOLDERNAME);

        // Dispatcher.Invoke runs the delegate synchronously on the window's thread, so
        // result.Result is final by the time Invoke returns.
        i_ownerWindow.Dispatcher.Invoke(() =>
        {

          // Backups stop at the first plugin that fails. Plugins that were already backed up are
          // not rolled back, and no import is attempted.
          bool backUpResult = true;
          //□□□ バックアップ実施
          foreach (var plugin in plugins)
          {
            var topPlugin = plugin.Value.GetRootSettingUnit();
            if (plugin.Value.BackUpSystemSetting(backUpFolderPath, i_ownerWindow))
            {
              CDtDefines.Logger.LogComment(2u, "BackUpSystemSetting success. [{0}]", plugin.Metadata.Key);
            }
            else
            {
              //□□□ バックアップ失敗時はループを抜けて、即バックアップをRollbackする。
              backUpResult = false;
              CDtDefines.Logger.LogError("BackUpSystemSetting failed. [{0}]", plugin.Metadata.Key);
              break;
            }
          }

          //□□□ バックアップ成功時、システム設定取込を実施
          if (backUpResult)
          {
            bool importResult = true;

            // A plugin's key is recorded before its import is attempted, so the plugin that fails
            // is included in the rollback together with the ones that succeeded before it.
            Collection<DtApplicationType> registerTypes = new Collection<DtApplicationType>();
            foreach (var plugin in plugins)
            {
              registerTypes.Add(plugin.Metadata.Key);
              if (plugin.Value.ImportSystemSetting(i_workFolderPath, i_ownerWindow))
              {
                CDtDefines.Logger.LogComment(2u, "ImportSystemSetting success. [{0}]", plugin.Metadata.Key);
              }
              else
              {
                importResult = false;
                CDtDefines.Logger.LogError("ImportSystemSetting failed. [{0}]", plugin.Metadata.Key);
                break;
              }
            }

            if (importResult)
            {
              //□□□ 取込成功時は、結果を成功に設定する
              result.Result = DtImportResultKinds.OK;
            }
            else
            {
              // Rollback walks the whole plugin list but only acts on recorded keys. For example,
              // with plugins A, B and C where B fails, A and B are rolled back and C, which was
              // never imported, is left alone.
              foreach (var plugin in plugins)
              {
                if (registerTypes.Contains(plugin.Metadata.Key))
                {
                  // The rollback outcome is only logged, at error level whether it succeeded or
                  // not; it does not change the NG result.
                  var rollBackResult = plugin.Value.RollBackSystemSetting(backUpFolderPath, i_ownerWindow);
                  CDtDefines.Logger.LogError("execute RollBackSystemSetting result=[{0}]. [{1}]", rollBackResult,plugin.Metadata.Key);
                }
              }
            }
          }
          else
          {
            // □□□システム設定取込でBackUpに失敗した場合は
            // □□□ 取込側の不整合を発生させない為にここで処理を終了する
            return;
          }
        });
      }
      catch (Exception ex)
      {
        // An exception from a plugin or from the dispatcher call is logged and swallowed, so the
        // caller sees whatever result had been set before it was thrown.
        CDtDefines.Logger.LogErrorException(ex);
      }
      finally
      {
        // □□□Userdata取込後のため、プラグインのアンロードを行う
        CDtSystemSettingsPluginLoader.UnLoad();

        // The loader has already been unloaded by the finally block at this point, on every path
        // that entered the try block, whether the import succeeded, failed or threw.
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
      }
      return result;
    }

    /// <summary>
    /// GlossaryとMessageファイルを設定する
    /// </summary>
    private static void loadResource()
    {
      // The glossaries are merged before the FindResource call below; WPF's FindResource throws
      // when it cannot find the key in any dictionary.
      CDtGlossaryHelper.AddGlossaryResource(System.Windows.Application.Current.Resources.MergedDictionaries, SYSTEMSETTING_GLOSSARY_FILE_NAME);
      CDtGlossaryHelper.AddGlossaryResource(System.Windows.Application.Current.Resources.MergedDictionaries, SHARE_GLOSSARY_FILE_NAME);
      // The looked-up string is passed to the message helper together with the message file name.
      string libKeyWord = System.Windows.Application.Current.FindResource("GL_SIE_0001_0001") as string;
      // □□□メッセージファイルの指定を行う
      CDtMessageBoxHelper.LoadXml(SYSTEMSETTING_MESSAGE_FILE_NAME, libKeyWord);  // Messageファイルの指定
    }

    /// <summary>
    /// 確認メッセージを表示する（OK/Cancel）
    /// </summary>
    /// <param name="i_window">親Window</param>
    /// <param name="i_workDirectory">取込ファイルが配置されたフォルダ</param>
    /// <returns>メッセージ結果</returns>
    public static CDtMessageBoxResultData ShowMessageImportConfirm(Window i_window, string i_workDirectory)
    {
      // Null is returned when no confirmation dialog was shown: on an exception, or when the
      // export file names no usable types.
      CDtMessageBoxResultData messageResult = null;
      try
      {
        CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_workDirectory=[{0}]", i_workDirectory);
        loadResource();

        // Passing a null root makes getTargetTypes load ExportFileInfo.xml from the folder itself.
        IList<DtApplicationType> targetTypes = getTargetTypes(i_workDirectory, null);
        if (targetTypes != null && targetTypes.Count > 0)
        {
          IList<string> headerList = getTargetTypesHeader(targetTypes);
          i_window.Dispatcher.Invoke(new Action(() =>
          {
            string strHeader = null;
            foreach (string header in headerList)
            {
              string strTitle = string.Format(CultureInfo.CurrentCulture, System.Windows.Application.Current.FindResource("GL_SSD_0013_0003") as string, header);
              // strHeader starts as null, and concatenating with null yields just the right side,
              // so two headers give a newline, the first formatted title, a newline and the second
              // title.
              strHeader += string.Format(CultureInfo.CurrentCulture, "\n{0}", strTitle);
            }
            CDtDefines.Logger.LogComment(2u, "import target=[{0}]", strHeader);
            // The returned dialog result is passed back to the caller, who decides from it whether
            // to go on with the import.
            messageResult = CDtMessageBoxHelper.ShowMessageBox(i_window, false, "MG_SIE_0025", strHeader);
          }));
        }
        else
        {
          i_window.Dispatcher.Invoke(new Action(() =>
          {
            CDtDefines.Logger.LogError("targetTypes is null or empty.");
            // This inner Invoke is made from the dispatcher thread, where Dispatcher.Invoke runs
            // the delegate directly. The error dialog's result is not kept, so the method returns
            // null.
            i_window.Dispatcher.Invoke(new Action(() =>
            {
              CDtMessageBoxHelper.ShowMessageBox(i_window, false, "MG_SIE_0014", "SSG03002");
            }));
          }));
        }
      }
      catch (Exception ex)
      {
        CDtDefines.Logger.LogErrorException(ex);
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
      }
      return messageResult;
    }

    #region ここから private static メソッド
    /// <summary>
    /// 取込対象のTypeを取得する
    /// </summary>
    /// <param name="i_workDirectory">取込ファイルが配置されたフォルダ</param>
    /// <param name="i_root">読込済みのルート要素</param>
    /// <returns>取込対象のType</returns>
    private static IList<DtApplicationType> getTargetTypes(string i_workDirectory, XmlElement i_root)
    {
      // The list is created only when the first valid type is found, so callers get null rather
      // than an empty list when there is nothing to import.
      List<DtApplicationType> targetTypes = null;
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        XmlElement root = null;
        // checkExportFileVersion passes in the root it has already loaded, so the file is read
        // only once on that path.
        if (i_root == null)
        {
          // 取込対象フォルダにあるExportInfoの読込み
          string exportFilePath = System.IO.Path.Combine(i_workDirectory, "ExportFileInfo.xml");
          XmlDocument doc = new XmlDocument();
          CIwFile.Load(ref doc, exportFilePath);
          root = doc.DocumentElement;
        }
        else
        {
          root = i_root;
        }

        // A missing ApplicationList element, or one with no children, leaves the result null.
        var applicationList = root.SelectSingleNode("ApplicationList") as XmlElement;
        if (applicationList != null && applicationList.ChildNodes != null && applicationList.ChildNodes.Count > 0)
        {
          foreach (XmlNode item in applicationList.ChildNodes)
          {
            // The element name is compared case-insensitively, and any other child nodes are
            // skipped.
            if (item.Name.Equals("Application", StringComparison.OrdinalIgnoreCase))
            {
              var xmlElement = item as XmlElement;
              if (xmlElement != null)
              {
                string strType = xmlElement.GetAttribute("type");
                CDtDefines.Logger.LogComment(2u, "type value = [{0}]", strType);
                DtApplicationType type = DtApplicationType.None;
                // Enum.TryParse is case-sensitive here and also accepts numeric strings. A failed
                // parse or the value None skips the entry, while duplicate entries are all added.
                if (Enum.TryParse(strType, out type) && type != DtApplicationType.None)
                {
                  CDtDefines.Logger.LogComment(2u, "add targetTypes = [{0}]", type);
                  if (targetTypes == null)
                  {
                    targetTypes = new List<DtApplicationType>();
                  }
                  targetTypes.Add(type);
                }
              }
            }
          }
        }
      }
      finally
      {
        // This finally only logs; exceptions from loading or reading the XML propagate to the
        // caller's catch.
        CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "targetTypes.Count=[{0}]", targetTypes != null ? targetTypes.Count.ToString(CultureInfo.InvariantCulture) : "null");
      }
      return targetTypes;
    }

    /// <summary>
    /// 取込対象のタイトルを取得する
    /// </summary>
    /// <param name="i_targetTypes">取込対象のType</param>
    /// <returns>取込対象のタイトル</returns>
    private static IList<string> getTargetTypesHeader(IList<DtApplicationType> i_targetTypes)
    {
      List<string> headerList = null;
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
        if (i_targetTypes != null && i_targetTypes.Count > 0)
        {
          headerList = new List<string>();
          foreach (var type in i_targetTypes)
          {
            foreach (var plugin in CDtSystemSettingsPluginLoader.Plugins)
            {
              // Only the first plugin whose key matches is used for each type. A type with no
              // loaded plugin adds no header.
              if (type.Equals(plugin.Metadata.Key))
              {
                // 検索された区分がなしの場合そのままRootSettingUnitのTextを使う
                // それ以外の場合GroupTypeKeyのHeaderを使う
                if (plugin.Metadata.GroupType != DtGroupType.None)
                {
                  string strHeader = getGroupHeader(plugin.Metadata.GroupType);
                  // Group headers are added once. For example, two types that both belong to the
                  // Editor group produce a single header, while ungrouped plugins always add their
                  // own header.
                  if (headerList.Contains(strHeader))
                  {
                    break;
                  }
                  else
                  {
                    headerList.Add(strHeader);
                  }
                }
                else
                {
                  // The root unit's Header is taken only if it is a string; otherwise null is
                  // added.
                  headerList.Add(plugin.Value.GetRootSettingUnit().Header as string);
                }
                break;
              }
            }
          }
        }
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "headerList.Count=[{0}]", headerList != null ? headerList.Count.ToString(CultureInfo.InvariantCulture) : "null");
      }
      return headerList;
    }

    /// <summary>
    /// 取込対象のGroupタイトルを取得する
    /// </summary>
    /// <param name="i_group">Group区分</param>
    /// <returns>Groupタイトル</returns>
    private static string getGroupHeader(DtGroupType i_group)
    {
      string strGroupHeader = null;
      // Only the Editor group has a glossary title; every other group type gives null.
      if (i_group == DtGroupType.Editor)
      {
        strGroupHeader = System.Windows.Application.Current.FindResource("GL_SSD_0003_0001") as string;
      }
      return strGroupHeader;
    }

    /// <summary>
    /// バージョンをチェックする
    /// ExportFileVersion 2.0以上の場合はフォルダに入っているファイルが読込めないため
    /// でパージョンをチェックして、取り込めないエラーメッセージを画面に表示する
    /// </summary>
    /// <param name="i_window">親Window</param>
    /// <param name="i_workDirectory">取込ファイルが配置されたフォルダ</param>
    /// <param name="i_settingID">取込対象の設定ID</param>
    /// <param name="o_targetTypes">取込対象のType</param>
    private static bool checkExportFileVersion(Window i_window, string i_workDirectory, string i_settingID, ref IList<DtApplicationType> o_targetTypes)
    {
      // 結果を想定して正常に設定する
      bool result = true;
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_workDirectory=[{0}], i_settingID=[{1}]", i_workDirectory, i_settingID);
        // 取込対象フォルダにあるExportInfoの読込み
        string exportFilePath = System.IO.Path.Combine(i_workDirectory, "ExportFileInfo.xml");
        XmlDocument doc = new XmlDocument();
        CIwFile.Load(ref doc, exportFilePath);
        var root = doc.DocumentElement;
        // A missing Version element makes versionItem null, so GetAttribute throws and the catch
        // below shows MG_SSD_0012 and returns false.
        var versionItem = root.SelectSingleNode("Version") as XmlElement;
        string strVersion = versionItem.GetAttribute("value");
        CDtDefines.Logger.LogComment(2u, "exportFileVersion=[{0}]", strVersion);

        // The target types are read before the version is parsed, so the ref argument is set even
        // when the version check fails.
        o_targetTypes = getTargetTypes(i_workDirectory, root);

        // System.Version needs at least major and minor parts, so a value such as "1" throws and
        // takes the catch path.
        Version vExportFile = new Version(strVersion);
        Version vUse = new Version("1.0");

        // バージョンが対象より高い場合のチェック
        // 全体設定の場合:バージョンErrorまたは取込対象がない場合はエラー
        // それ以外の場合:バージョンErrorの場合はエラー
        if (vExportFile.Major > vUse.Major || (i_settingID.Equals("SystemSettingsPart", StringComparison.OrdinalIgnoreCase) && (o_targetTypes == null || o_targetTypes.Count == 0)))
        {
          // Only the major number is compared: "1.9" passes, while "2.0" fails because its major 2
          // is greater than 1.
          result = false;
          CDtDefines.Logger.LogError("exportFileVersion=[{0}]", strVersion);
          i_window.Dispatcher.Invoke(new Action(() =>
          {
            CDtMessageBoxHelper.ShowMessageBox(i_window, false, "MG_SIE_0014", "SSG03001");
          }));
        }
      }
      catch (Exception ex)
      {
        // Any failure to load or parse the file also counts as a failed check and shows an error
        // dialog on the window's thread.
        result = false;
        CDtDefines.Logger.LogErrorException(ex);
        i_window.Dispatcher.Invoke(new Action(() =>
        {
          CDtMessageBoxHelper.ShowMessageBox(i_window, false, "MG_SSD_0012", "SSG03001");
        }));
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result=[{0}]", result);
      }
      return result;
    }
    #endregion
    #endregion
  }
}
