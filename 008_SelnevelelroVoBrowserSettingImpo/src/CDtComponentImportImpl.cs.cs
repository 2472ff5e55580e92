/*
 * Routes a settings import to one of four importers chosen by a case-insensitive ID ("OutputBar",
 * "MonitorTarget", "Extract", "AutoExecutionFolder"). Each importer reads its definition files
 * from the given work folder and returns a CDtImportResult. Before any importer runs, the browser
 * glossary resource and message file are loaded once per process, because the importers build and
 * show message boxes from that data. The static helpers are shared by the importers: LoadXml and
 * SaveXml wrap CDtXmlFileAccess, and SaveXml creates the target folder first. ShowMessageBox runs
 * the dialog on the owner window's dispatcher thread.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Library.UI;
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Windows;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.MonitorTargetManager;
using Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager;
namespace Selnevel.elroVo.Browser.SettingImport
{
    /// <summary>
    /// elroVo Import機能DLL の I/Fクラス。
    /// </summary>
    public class CDtComponentImportImpl : IDtComponentImport
    {
        #region [IDtComponentImport メンバ]

        /// <summary>
        /// ユーザデータ を Import する。
        /// </summary>
        /// <param name="i_settingID">[in]Import対象ID</param>
        /// <param name="i_workFolderPath">[in]定義ファイルが格納されいるフォルダパス</param>
        /// <param name="i_ownerWindow">[in]取り込みインポートウインドウ</param>
        /// <returns>
        ///   <p>Import処理結果</p>
        ///     <p>
        ///       成功・・・DtImportResultKinds.OK
        ///     </p>
        ///     <p>
        ///       失敗・・・DtImportResultKinds.NG
        ///     </p>
        ///   <p>失敗時の原因</p>
        ///     <p>
        ///       なし・・・DtImportErrorType.None
        ///     </p>
        ///     <p>
        ///       ファイル形式エラー・・・DtImportErrorType.Failed
        ///     </p>
        ///     <p>
        ///       バージョンエラー・・・DtImportErrorType.VersionError
        ///     </p>
        ///     <p>
        ///       アクセスエラー・・・DtImportErrorType.IOError
        ///     </p>
        ///     <p>
        ///       その他のエラー・・・DtImportErrorType.Failed
        ///     </p>
        /// </returns>
        [System.CLSCompliant(false)]
        public CDtImportResult ImportUserData(string i_settingID,
                                              string i_workFolderPath,
                                              Window i_ownerWindow)
        {
            //戻り値の初期化
            var o_result = new CDtImportResult();
            // The result starts as NG, so an empty ID or an ID matching none of the four branches
            // returns NG with no error type or message set.
            o_result.Result = DtImportResultKinds.NG;

            // There is no catch here, so exceptions from an importer reach the caller, but the
            // finally block still logs the end of the call with whatever result is current.
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name),
                    "Argument1 = {0} : Argument2 = {1}", i_settingID, i_workFolderPath);
                // Argument Check
                if (string.IsNullOrEmpty(i_settingID))
                {
                    CDtDefines.Logger.LogError("i_settingID is null or empty.");
                    // This early return also passes through the finally block, so the NG result is
                    // logged.
                    return o_result;
                }

                //バッチファイル設定画面はメッセージデータを使用するためここで初期化しておく
                if (!CDtBrowserMessageBoxHelper.IsLoadedGlossary)
                {
                    // The flag is set only after both the glossary and the message file have
                    // loaded, so if either call throws, the next import tries the loading again.
                    CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_browser.xaml");
                    var appName = CDtBrowserLocalizeData.Instance.GetProperty(
                        "GL_ELROVO_BROWSER_APPNAME");
                    CDtBrowserMessageBoxHelper.loadFile("ms_elrovo_browser.xml", appName);
                    CDtBrowserMessageBoxHelper.IsLoadedGlossary = true;
                }

                //対象モジュール別メソッドへ分岐
                if (string.Equals("OutputBar", i_settingID, StringComparison.OrdinalIgnoreCase))
                {
                    var componentImport = new CDtImportOutputBar();
                    // A new importer instance is made for every call, so its per-import fields
                    // start from their defaults each time.
                    o_result = componentImport.ImportUserData(i_workFolderPath, i_ownerWindow);
                }
                else if (string.Equals("MonitorTarget", i_settingID, StringComparison.OrdinalIgnoreCase))
                {
                    var componentImport = new CDtImportMonitorTarget();
                    o_result = componentImport.ImportUserData(i_workFolderPath, i_ownerWindow);
                }
                else if (string.Equals("Extract", i_settingID, StringComparison.OrdinalIgnoreCase))
                {
                    var componentImport = new CDtImportExtract();
                    o_result = componentImport.ImportUserData(i_workFolderPath, i_ownerWindow);
                }
                else if (string.Equals("AutoExecutionFolder", i_settingID, StringComparison.OrdinalIgnoreCase))
                {
                    var componentImport = new CDtImportAutoExecutionTarget();
                    o_result = componentImport.ImportUserData(i_workFolderPath, i_ownerWindow);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    this.GetType().Name + "." + CIwLogger.GetMethodName(MethodInfo.GetCurrentMethod().Name),
                    "Return = {0}", o_result);
            }
            return o_result;
        }
        #endregion
        internal static void LoadXml(ref XmlDocument io_xml, string i_xmlPath, bool i_isBackup)
        {
            // The backup flag is passed through unchanged; the auto-execution importer passes
            // false for the work-folder file and true for the installed file.
            CDtXmlFileAccess.Load(ref io_xml, i_xmlPath, i_isBackup);
        }

        internal static void SaveXml(XmlDocument i_xml, string i_xmlPath)
        {
            // Creates the target path's folder when it is absent, so a first import can write the
            // file even when no installed settings folder exists yet.
            var xmlFolderPath = Path.GetDirectoryName(i_xmlPath);
            if (!Directory.Exists(xmlFolderPath))
            {
                Directory.CreateDirectory(xmlFolderPath);
            }
            CDtXmlFileAccess.Save(i_xml, i_xmlPath);
        }


        internal static CDtMessageBoxResultData ShowMessageBox(Window i_ownerWindow, CDtMessageData i_messageData)
        {
            // Dispatcher.Invoke runs the dialog on the thread that owns the window and blocks
            // until it returns, so importers can call this from any thread; the as cast yields
            // null if the returned object is not a CDtMessageBoxResultData.
            return i_ownerWindow.Dispatcher.Invoke(new ShowMessageBoxDelegate(CDtBrowserMessageBoxHelper.ShowMessageBox), i_ownerWindow, i_messageData) as CDtMessageBoxResultData;
        }
    }
}
