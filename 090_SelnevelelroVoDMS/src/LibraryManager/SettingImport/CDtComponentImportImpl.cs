/*
 * Receives a setting-import request from an external component and, for the "Library" setting ID
 * only, hands the working folder to CDtImportLibrary, returning its result. The static LoadXml,
 * SaveXml and ShowMessageBox helpers are called back by CDtImportLibrary for every file read, file
 * write and message box during that import. ShowMessageBox runs the message box on the owner
 * window's dispatcher thread through the private delegate. The result starts as NG, so an empty or
 * unrecognised setting ID returns NG without any import work.
 */
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Library.UI;
using System;
using System.IO;
using System.Windows;
using System.Xml;

namespace Selnevel.elroVo.DMS.LibraryManager.SettingImport
{
    /// <summary>
    /// 外部コンポーネントからの設定インポートの実装クラス
    /// </summary>
    public class CDtComponentImportImpl : IDtComponentImport
    {
        /// <summary> xmlファイル読み込み関数のデリゲートをラップし、mapファイル直参照がないようにする </summary>
        /// <param name="io_xml">取得先となるXmlDocumentインスタンス</param>
        /// <param name="i_xmlPath">開くxmlファイルのパス</param>
        /// <param name="i_isBackup">あるときはバックアップファイルを開く</param> 
        internal static void LoadXml(ref XmlDocument io_xml, string i_xmlPath, bool i_isBackup)
        {
            // CDtImportLibrary passes false when it reads source files from the working folder and
            // true when it reads the system's current target files; each value selects a different
            // CIwFile.Load overload here.
            if (i_isBackup)
            {
                CIwFile.Load(ref io_xml, i_xmlPath);
            }
            else
            {
                CIwFile.Load(ref io_xml, i_xmlPath, i_isBackup);
            }
        }

        /// <summary> xmlファイル書き込み関数のデリゲートをラップし、mapファイル直参照がないようにする </summary>
        /// <param name="i_xml">XmlDocumentインスタンス</param>
        /// <param name="i_saveXmlPath">保存先のxmlパス</param>
        internal static void SaveXml(XmlDocument i_xml, string i_saveXmlPath)
        {
            // The target folder is created first so that saving a file to a new location, such as
            // a plugin config that did not exist yet, does not fail for a missing directory.
            var dirName = Path.GetDirectoryName(i_saveXmlPath);

            if (!Directory.Exists(dirName))
            {
                Directory.CreateDirectory(dirName);
            }

            CIwFile.Save(i_xml, i_saveXmlPath);
        }
        /// <summary> 「ShowMessageBox」関数のデリゲートをラップし、mapファイル直参照がないようにする </summary>
        /// <param name="i_ownerWindow">メッセージボックスのウィンドウオーナー</param>
        /// <param name="i_messageData">メッセージを表示させるための情報</param>
        internal static CDtMessageBoxResultData ShowMessageBox(Window i_ownerWindow, CDtMessageData i_messageData)
        {
            // Dispatcher.Invoke runs the helper synchronously on the thread that owns the window
            // and blocks the caller until the box is closed, so the import can call this from
            // another thread. The "as" cast yields null if the helper returns anything that is not
            // CDtMessageBoxResultData.
            return i_ownerWindow.Dispatcher.Invoke(new showMessageBoxDelegate(CDtMessageBoxHelper.ShowMessageBox), i_ownerWindow, i_messageData) as CDtMessageBoxResultData;
        }

        /// <summary> 
        /// 外部コンポーネントから設定インポートする
        /// </summary>
        /// <param name="i_settingID">インポートする設定ID(ライブラリ設定の場合は"Library")</param>
        /// <param name="i_workFolderPath">ワーキングフォルダのパス</param>
        /// <param name="i_ownerWindow">メッセージボックスのウィンドウオーナー</param>
        /// <returns>
        /// インポート処理の結果
        /// </returns>
        [System.CLSCompliant(false)]
        public CDtImportResult ImportUserData(string i_settingID, string i_workFolderPath, Window i_ownerWindow)
        {
            CDtImportResult importResult = new CDtImportResult();
            importResult.Result = DtImportResultKinds.NG;

            try
            {
                CDtLogging.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_settingID, i_workFolderPath);

                // An empty setting ID is only logged; the NG result is returned without showing a
                // message box.
                if (string.IsNullOrEmpty(i_settingID))
                {
                    CDtLogging.LogError("i_settingID is null or empty.");
                    return importResult;
                }

                // If the application resources do not contain this key yet, the browser message
                // file is loaded so that the message boxes raised later by the import have their
                // texts.
                if (Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME_FORLIB") == null)
                {
                    // ブラウザのメッセージファイルが読み込まれていない場合
                    CDtMessageBoxHelper.LoadXml("ms_elrovo_browser.xml", CDtLibraryManager.GetInstance().GetResourceValueForLibraryManager("GL_ELROVO_BROWSER_APPNAME_FORLIB"));
                }

                // The comparison ignores case, so "library" also matches; any other ID leaves the
                // result at NG.
                if ("Library".Equals(i_settingID, StringComparison.OrdinalIgnoreCase))
                {
                    CDtImportLibrary library = new CDtImportLibrary();
                    // The returned object is a CDtImportResultEx, which carries the message data
                    // used for the import's error box.
                    importResult = library.ImportUserData(i_workFolderPath ,i_ownerWindow);
                }
            }
            finally
            {
                // Runs even when an exception escapes, so every start log has a matching end log;
                // exceptions are not caught in this method.
                CDtLogging.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", importResult);
            }
            return importResult;
        }

        /// <summary>
        /// 「ShowMessageBox」関数のデリゲートを主言語のライブラリから呼べるようにする
        /// </summary>
        /// <param name="i_ownerWindow">メッセージボックスのウィンドウオーナー</param>
        /// <param name="i_messageData">メッセージを表示させるための情報</param>
        private delegate CDtMessageBoxResultData showMessageBoxDelegate(Window i_ownerWindow, CDtMessageData i_messageData);
    }
}
