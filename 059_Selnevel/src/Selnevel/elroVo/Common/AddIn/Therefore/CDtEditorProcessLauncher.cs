/*
 * Starts the external editor for a document event. LaunchEditorProcess chooses an open or import
 * path from the event model given to the constructor. It asks CDtThereforeSettingsManager to write
 * a launch XML file into the model's trigger directory, then startEditorProcess runs the editor
 * executable from the install directory with that XML path as its argument. Most failures leave
 * LaunchEditorProcess as a CDtThereforeAddInLaunchEditorException, and anything unexpected becomes
 * a CDtThereoforeAddInValidateException. Each carries a code built by
 * CDtErrorCodeDefinition.CreateFullErrorCode from the module, class and method IDs. Performance
 * and function start and end are logged around the whole call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.AddIn.Therefore.ThereforeException;
using Selnevel.elroVo.Common.Therefore;

namespace Selnevel.elroVo.Common.AddIn.Therefore
{
    /// <summary>
    ///  エディタプロセスの起動を行うクラス
    /// </summary>
    internal class CDtEditorProcessLauncher
    {
        /// <summary>クラスID</summary>
        private string CLASS_ID = "04";

        /// <summary>PIM標準画面エディタ実行ファイル名</summary>
        private const string EDITOR_EXE_NAME = "elroVo.Editor.Integrate.EditorProcess.exe";

        /// <summary>
        /// PIM標準画面エディタ実行ファイル用オプション
        /// </summary>
        private const string OPTION_NAME_THEREFORE = "/t4";

        /// <summary>オプションの区切り文字</summary>
        private const string SPACE = " ";

        /// <summary>
        /// DT_INSTALL_DIRECTORYの取得
        /// </summary>
        private string DT_INSTALL_DIRECTORY = CIwAppEnvironment.GetInstallPath();

        /// <summary>エディタ起動タイプ不正時のメッセージ</summary>
        private const string MS_EDITORLAUNCHTYPE_ERROR = "EditorLaunchType is not Supported.";

        /// <summary>
        /// Therefore用のイベントモデルを設定
        /// </summary>
        private CDtThereforeEventModel m_t4EventModel;

        /// <summary>
        /// 編集対象ファイル名を設定
        /// </summary>
        private string m_openFilePath;

        /// <summary>
        ///　コンストラクタ、フィールドに値を設定する。
        /// </summary>
        public CDtEditorProcessLauncher(CDtThereforeEventModel i_eventModel)
        {
            // The model is stored and read only when LaunchEditorProcess runs, so its launch type,
            // paths and document fields must be set before that call. DT_INSTALL_DIRECTORY is
            // resolved by its field initializer once per instance, before this body runs.
            m_t4EventModel = i_eventModel;
        }

        /// <summary>
        /// エディタプロセスの起動を行う
        /// </summary>
        public void LaunchEditorProcess()
        {
            // With CLASS_ID "04" and MODULE_ID "MAT" this gives codes starting with "MAT0401". For
            // example, EDITOR_LAUNCHTYPE_ERROR (301) becomes "MAT0401301", which
            // CDtMessageBoxUtility maps to the message key MG_MAT_0005.
            const string methodID = "01";

            // The catch clauses run from specific to general. ObjectDisposedException derives from
            // InvalidOperationException and must come before it. The add-in's own exception must
            // come before Exception so it is not wrapped a second time.
            try
            {
                //パフォーマンスログ
                CDtThereforeAddInDefines.Logger.LogPerformanceStart(MethodBase.GetCurrentMethod().Name);

                //関数開始ログ
                CDtThereforeAddInDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);

                // xmlファイル名を生成する。
                string uniqueXMLFileName = CDtThereforeUtility.CreateUniqueXMLFileName();

                // 一時格納用フォルダにxmlが作られているとして、それをフルパスにして取得する。
                string xmlFilePath = Path.Combine(m_t4EventModel.TriggerDirectory, uniqueXMLFileName);

                // Open writes an open XML with the single file path, checkout document number,
                // category and read-only flag. Import hands over the whole saved file list. Any
                // other launch type throws here, before any XML is written or a process is
                // started.
                if (m_t4EventModel.EditrLaunchType == DtEditorLaunchType.Open)
                {
                    // 開くファイルは1個しか持っていないはずなので、FirstでSavedFilePathListをつかむ。
                    m_openFilePath = m_t4EventModel.SavedFilePathList.First();
                    // m_openFilePath was just set from the first saved path. An empty
                    // SavedFilePathList makes First throw InvalidOperationException, which the
                    // catch below reports as VALID_PATH_NULL.
                    CDtThereforeSettingsManager.WriteOpenXml(
                        xmlFilePath,
                        m_t4EventModel.TriggerDirectory,
                        m_openFilePath,
                        m_t4EventModel.CheckOutDocNo,
                        m_t4EventModel.CheckOutDocumentCategoryNo,
                        m_t4EventModel.CheckOutDocumentCategoryName,
                        m_t4EventModel.ReadOnlyFlag);
                }
                else if (m_t4EventModel.EditrLaunchType == DtEditorLaunchType.Import)
                {
                    // The import XML receives every path in SavedFilePathList rather than only one
                    // file.
                    CDtThereforeSettingsManager.WriteImportXml(xmlFilePath, m_t4EventModel.TriggerDirectory, m_t4EventModel.SavedFilePathList);
                }
                else
                {
                    // EditorLaunchTypeは変な値を持っていた。
                    throw new CDtThereforeAddInLaunchEditorException(
                        MS_EDITORLAUNCHTYPE_ERROR,
                        CDtErrorCodeDefinition.CreateFullErrorCode(
                            CDtThereforeAddInDefines.MODULE_ID,
                            CLASS_ID,
                            methodID,
                            CDtErrorCodeDefinition.EDITOR_LAUNCHTYPE_ERROR));
                }

                // プロセスを起動する。
                Process editorProcess = startEditorProcess(xmlFilePath);
                // Process.Start returns null when no new process resource is started, and that
                // case is reported as an internal error. The returned process is neither awaited
                // nor kept, so the editor runs independently of this call.
                if (editorProcess == null)
                {
                    // プロセスはnullであってほしくはない。
                    throw new CDtThereforeAddInLaunchEditorException(
                        "editor process object is null.",
                        CDtErrorCodeDefinition.CreateFullErrorCode(
                            CDtThereforeAddInDefines.MODULE_ID,
                            CLASS_ID,
                            methodID,
                            CDtErrorCodeDefinition.INTERNAL_ERROR));
                }
            }
            catch (ObjectDisposedException exp)
            {
                // Logged, then rethrown wrapped with EDITOR_LAUNCH_FILEOPEN_ERROR so callers get
                // one exception type that carries a code.
                CDtThereforeAddInDefines.Logger.LogErrorException(exp);
                throw new CDtThereforeAddInLaunchEditorException(
                    "process object was diposed.",
                    exp,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        CDtThereforeAddInDefines.MODULE_ID,
                        CLASS_ID,
                        methodID,
                        CDtErrorCodeDefinition.EDITOR_LAUNCH_FILEOPEN_ERROR));
            }
            catch (InvalidOperationException exp)
            {
                // Besides Process.Start failures, this also catches First on an empty
                // SavedFilePathList, which is why the code is VALID_PATH_NULL.
                CDtThereforeAddInDefines.Logger.LogErrorException(exp);
                throw new CDtThereforeAddInLaunchEditorException(
                    "parameter is null.",
                    exp,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        CDtThereforeAddInDefines.MODULE_ID,
                        CLASS_ID,
                        methodID,
                        CDtErrorCodeDefinition.VALID_PATH_NULL));
            }
            catch (System.ComponentModel.Win32Exception exp)
            {
                // Process.Start raises Win32Exception when the operating system cannot start the
                // executable; it is mapped to EDITOR_LAUNCH_FILEOPEN_ERROR.
                CDtThereforeAddInDefines.Logger.LogErrorException(exp);
                throw new CDtThereforeAddInLaunchEditorException(
                    "file open error.",
                    exp,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        CDtThereforeAddInDefines.MODULE_ID,
                        CLASS_ID,
                        methodID,
                        CDtErrorCodeDefinition.EDITOR_LAUNCH_FILEOPEN_ERROR));
            }
            catch (FileNotFoundException exp)
            {
                // Mapped to EDITOR_LAUNCH_PROCESS_ENVIRONMENT_VARIABLE_ERROR (305), padded into
                // the code "MAT0401305".
                CDtThereforeAddInDefines.Logger.LogErrorException(exp);
                throw new CDtThereforeAddInLaunchEditorException(
                    "environment variable error.",
                    exp,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        CDtThereforeAddInDefines.MODULE_ID,
                        CLASS_ID,
                        methodID,
                        CDtErrorCodeDefinition.EDITOR_LAUNCH_PROCESS_ENVIRONMENT_VARIABLE_ERROR));
            }
            catch (ArgumentException exp)
            {
                // ArgumentNullException derives from ArgumentException. A null or invalid path
                // part given to Path.Combine therefore lands here as VALID_PATH_INVALID.
                CDtThereforeAddInDefines.Logger.LogErrorException(exp);
                throw new CDtThereforeAddInLaunchEditorException(
                    "path error.",
                    exp,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        CDtThereforeAddInDefines.MODULE_ID,
                        CLASS_ID,
                        methodID,
                        CDtErrorCodeDefinition.VALID_PATH_INVALID));
            }
            catch (CDtThereforeAddInLaunchEditorException exp)
            {
                // The bad launch type and null process exceptions thrown inside the try already
                // carry their codes. They are only logged and rethrown with their stack intact.
                CDtThereforeAddInDefines.Logger.LogErrorException(exp);
                throw;
            }
            catch (Exception exp)
            {
                // Anything else is wrapped with INTERNAL_ERROR. That value, 1, is padded to "001",
                // giving "MAT0401001".
                CDtThereforeAddInDefines.Logger.LogErrorException(exp);
                throw new CDtThereoforeAddInValidateException(
                    "exception error.",
                    exp,
                    CDtErrorCodeDefinition.CreateFullErrorCode(
                        CDtThereforeAddInDefines.MODULE_ID,
                        CLASS_ID,
                        methodID,
                        CDtErrorCodeDefinition.INTERNAL_ERROR));
            }
            finally
            {
                //関数終了ログ
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);
                // The finally runs on success and on every exception, so each start log entry gets
                // a matching end entry.
                CDtThereforeAddInDefines.Logger.LogPerformanceEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// エディタプロセスを開始する。
        /// </summary>
        /// <param name="i_xmlFilePath">起動の情報が詰まっているxmlのパス</param>
        /// <returns>エディタプロセスのインスタンス</returns>
        private Process startEditorProcess(string i_xmlFilePath)
        {
            // The try/finally only logs. Exceptions from Process.Start pass straight up to
            // LaunchEditorProcess, which classifies them.
            try
            {
                //関数開始ログ
                CDtThereforeAddInDefines.Logger.LogFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    i_xmlFilePath);

                StringBuilder arguments = new StringBuilder();

                arguments.Append(OPTION_NAME_THEREFORE);
                arguments.Append(SPACE);
                arguments.Append("\"" + i_xmlFilePath + "\"");

                // The executable is looked up in the install directory read when this instance was
                // created.
                return Process.Start(
                    Path.Combine(DT_INSTALL_DIRECTORY, EDITOR_EXE_NAME),
                    arguments.ToString());
            }
            finally
            {
                //関数終了ログ
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
