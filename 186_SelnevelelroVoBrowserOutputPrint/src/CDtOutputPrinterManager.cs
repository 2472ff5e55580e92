/*
 * Builds printer icon entries for an output bar, stores them in user XML and reads them back, and
 * starts an external editor process to print or preview documents on a chosen printer. Printer
 * lists come from the installed Windows printers, filtered and shaped by CDtPrinterUtility; icon
 * data travels between CDtOutputPrinterIconInfo objects and XmlElement nodes through CreateIcon,
 * AddIcon and EditIcon. Template fields on an icon are filled from CDtTemplateSelectDialog, and
 * each template preview is saved as a PNG in its own new folder. A single shared instance is
 * created by GetInstance and keeps the logic view model that initializeWorkIcon uses to look up a
 * fallback label. Most methods are static and log their start and end in a try/finally, so the end
 * entry is written even on early returns and exceptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.XPath;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.PrintTemplateDialog;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Browser.Output.Printer
{
    /// <summary>
    /// プリンターエリアの動的処理を管理するクラスです。
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "処理の都合上これ以上削減できない。")]
    internal class CDtOutputPrinterManager : CDtOutputIconEditManager
    {
        #region フィールド

        /// <summary>
        /// The one shared instance. GetInstance creates it on its first call and returns it on
        /// every later call.
        /// </summary>
        private static CDtOutputPrinterManager s_outputPrinterManager;

        /// <summary>
        /// Logic view model captured by the first GetInstance call. Only initializeWorkIcon reads
        /// it, to look up the label used when no printer is found.
        /// </summary>
        private CDtLogicViewModel m_logicVM;

        #endregion フィールド

        #region XML定数

        /// <summary>
        /// プリンター名情報を格納するXMLのノード名。
        /// </summary>
        private const string OUTPUT_XMLNODE_PRINTER_NAME = "PrinterName";

        /// <summary>
        /// 分厚い束印刷を行うかどうかを格納するXMLのノード名。
        /// </summary>
        private const string OUTPUT_XMLNODE_PRINTER_BINDER = "Binder";

        /// <summary>
        /// 分厚い束印刷アイコンを表示するかどうかを格納するXMLのノード名。
        /// </summary>
        private const string OUTPUT_XMLNODE_PRINTER_BINDER_DISPLAY = "BinderDisplay";

        /// <summary>
        /// 印刷テンプレート情報を格納するXMLのノード名。
        /// </summary>
        private const string OUTPUT_XMLNODE_PRINTER_TEMPLATE = "Template";

        /// <summary>
        /// 印刷テンプレートファイル名情報を格納するXMLのノード名。
        /// </summary>
        private const string OUTPUT_XMLNODE_PRINTER_TEMPLATE_FILENAME = "FileName";

        /// <summary>
        /// 印刷テンプレートファイルのパス情報を格納するXMLのノード名。
        /// </summary>
        private const string OUTPUT_XMLNODE_PRINTER_TEMPLATE_PATH = "Path";

        /// <summary>
        /// 印刷テンプレートの表示用イメージファイルのパス情報を格納するXMLのノード名。
        /// </summary>
        private const string OUTPUT_XMLNODE_PRINTER_TEMPLATE_IMAGEPATH = "ImagePath";

        /// <summary>
        /// ステータスを表示するかどうかのフラグを格納するXMLのノード名。
        /// </summary>
        private const string OUTPUT_XMLNODE_PRINTER_DEVICE = "DeviceStatus";

        /// <summary>
        /// リモートを表示するかどうかのフラグを格納するXMLのノード名。
        /// </summary>
        private const string OUTPUT_XMLNODE_PRINTER_REMOTE = "RemoteUI";

        #endregion XML定数

        #region コンストラクタ

        /// <summary>
        /// CDtPrinterManagerクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_logicVM">論理が行う処理のビューモデル</param>
        private CDtOutputPrinterManager(CDtLogicViewModel i_logicVM)
        {
            // Only the first GetInstance call runs this constructor, so the view model stored here
            // is the one from that first call.
            m_logicVM = i_logicVM;
        }

        #endregion コンストラクタ

        #region パブリックメソッド

        /// <summary>
        /// プリンターマネージャーのインスタンス取得
        /// </summary>
        /// <param name="i_logicVM">論理が行う処理のビューモデル</param>
        /// <returns>マネージャーのインスタンスを返します</returns>
        public static CDtOutputPrinterManager GetInstance(CDtLogicViewModel i_logicVM)
        {
            // A later call with a different view model still gets the existing instance, and its
            // argument is not used.
            if (null == s_outputPrinterManager)
            {
                s_outputPrinterManager = new CDtOutputPrinterManager(i_logicVM);
            }

            return s_outputPrinterManager;
        }

        /// <summary>
        /// 現在有効な印刷機デバイス名を取得します。
        /// プリンタドライバが存在しないデバイス名は除外します。
        /// </summary>
        /// <returns>印刷機デバイスの一覧</returns>
        public static IList<string> GetPrinterNames()
        {
            // The try/finally pairs the start and end log entries. The end entry is still written
            // when the Win32Exception branch returns early.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                PrinterSettings.StringCollection printerNames = null;
                try
                {
                    // Reading InstalledPrinters asks the print spooler and can throw
                    // Win32Exception. That case is logged and turned into a null result, so
                    // callers must check for null as well as for an empty list.
                    printerNames = PrinterSettings.InstalledPrinters;
                }
                catch (Win32Exception win32Ex)
                {
                    CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", win32Ex.Message, win32Ex.ErrorCode);
                    return null;
                }

                IList<string> list = new List<string>();
                // The StringCollection is copied into an IList because the CDtPrinterUtility
                // helpers take list arguments.
                foreach (string item in printerNames)
                {
                    list.Add(item);
                }

                // Unlike GetCCDPrinterNames, this path first keeps only the devices that
                // GetValidDriverDevices accepts, then sorts them alphabetically before the final
                // device selection with the flags true and false.
                List<string> printerList = CDtPrinterUtility.GetValidDriverDevices(list) as List<string>;
                printerList.Sort();

                return CDtPrinterUtility.GetPrinterDevices(printerList, true, false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 現在有効なCCD機デバイス名を取得します。
        /// CCD機もしくは、Ledcloud機を取得します。
        /// </summary>
        /// <returns>印刷機デバイスの一覧</returns>
        public static IList<string> GetCCDPrinterNames()
        {
            // Same enumeration and null-on-Win32Exception rule as GetPrinterNames, but without the
            // driver filter, and the last call passes false as its first flag instead of true.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                PrinterSettings.StringCollection printerNames = null;
                try
                {
                    printerNames = PrinterSettings.InstalledPrinters;
                }
                catch (Win32Exception win32Ex)
                {
                    CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", win32Ex.Message, win32Ex.ErrorCode);
                    return null;
                }

                List<string> list = new List<string>();
                foreach (string item in printerNames)
                {
                    list.Add(item);
                }

                // The full installed list is sorted before GetPrinterDevices selects from it, so
                // any order that GetPrinterDevices keeps comes from this alphabetical sort.
                list.Sort();

                return CDtPrinterUtility.GetPrinterDevices(list, false, false);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 印刷機デバイスの存在を判定する。
        /// </summary>
        /// <param name="deviceName">デバイス名</param>
        /// <returns>判定結果。
        /// 取得失敗の場合はnullを返却</returns>
        public static bool? ExistPrinterName(string deviceName)
        {
            // Returns a three-state answer: false when the driver check drops the name, true or
            // false from the device check, and null when either helper returns null.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Printer={0}", deviceName);

                List<string> list = new List<string>();
                // Wraps the single name in a list so it can go through the same helpers as a full
                // printer enumeration.
                list.Add(deviceName);

                IList<string> resultList = CDtPrinterUtility.GetValidDriverDevices(list);
                if (null != resultList)
                {
                    // A name rejected by GetValidDriverDevices yields false right away, so the
                    // device check only ever sees names that passed the driver check.
                    if (false == resultList.Contains(deviceName))
                    {
                        return false;
                    }

                    // Runs the same device selection as GetPrinterNames (flags true and false).
                    // For a valid name "P1", the result is true if "P1" is in the returned list
                    // and false if it is not.
                    IList<string> printerList = CDtPrinterUtility.GetPrinterDevices(resultList, true, false);
                    if (null != printerList)
                    {
                        return printerList.Contains(deviceName);
                    }
                }

                // Reached only when one of the helpers returned null, so the caller can tell a
                // failed lookup from a printer that does not exist.
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// IwMioPrintを実行して、印刷する。
        /// </summary>
        /// <param name="printerName">プリンター名</param>
        /// <param name="fileInfoXmlPath">fileInfo.xmlのパス</param>
        /// <param name="faxAddressXmlPath">FaxAddress.xmlのパス</param>
        /// <param name="templateFileName">テンプレートのファイル名</param>
        /// <param name="process">プロセス</param>
        /// <returns>印刷結果</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool Print(string printerName, string fileInfoXmlPath, string faxAddressXmlPath, string templateFileName, Process process)
        {
            // The caller owns the Process object and any Exited handler on it. This method only
            // sets the start information and starts the process; it does not wait for the process
            // to finish.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Printer={0}", printerName);

                // The editor's relative path and its print option string both come from the shared
                // output bar data.
                CDtOutputBarData dtData = CDtOutputBarData.GetInstance();

                //--起動するアプリの指定
                process.StartInfo.FileName = CDtBrowserApplicationPathManager.InstallPath + dtData.GetStringData(DtOutputBarStringData.BinderEditor);

                // A missing executable is reported before any start is tried, with an error code
                // already set, so the CDtOutputBarException handler below rethrows it unchanged.
                if (!File.Exists(process.StartInfo.FileName))
                {
                    string errorCode = CDtOutputBarException.GetErrorCode("001");
                    throw new CDtOutputBarException(
                        CDtOutputBarException.GetErrorMessage("MG_OTB_0068", errorCode),
                        errorCode);
                }

                // Print always sends a /template argument, unlike PrintPreview, which leaves the
                // template out when it is empty.
                if (string.IsNullOrEmpty(templateFileName))
                {
                    //IwMioPrintにパラメータを渡すと、ユーザの設定したデフォルトテンプレート(ProgramData内)が選択される。
                    //テンプレートを使わない場合は" "で渡す。
                    templateFileName = " ";
                }

                //--起動オプションの指定
                process.StartInfo.Arguments = dtData.GetStringData(DtOutputBarStringData.BinderEditorPrintOption)
                                                + " " + quoteArgument(fileInfoXmlPath)
                                                + " " + quoteArgument(printerName)
                                                + " /template " + quoteArgument(templateFileName);

                // The fax address argument is added only when a path is given, after the template
                // argument.
                if (!string.IsNullOrEmpty(faxAddressXmlPath))
                {
                    process.StartInfo.Arguments += " /faxaddress " + quoteArgument(faxAddressXmlPath);
                }

                //IwMioPrintにパラメータを渡すと、アノテーション付き印刷する設定がデフォルトで有効となるため、
                // アノテーション無し印刷を有効していた場合、アノテーション無し印刷とするためのパラメータを渡す。。
                if (!CDtOutputSettings.GetInstance().GetItem("AnnotationBinderPrint", true))
                {
                    // The AnnotationBinderPrint setting is read with true as its default, so this
                    // flag is added only when that setting is explicitly false.
                    process.StartInfo.Arguments += " /unprintannotation ";
                }

                //ウィンドウで開始しないように設定する
                process.StartInfo.CreateNoWindow = true;

                //プロセスのExitedイベントを有効にする
                process.EnableRaisingEvents = true;

                // The full command line is logged at warning level before start, so it is in the
                // log even if Start throws.
                CDtDefines.Logger.LogWarning("StartProcess:{0} {1} at {2}", process.StartInfo.FileName, process.StartInfo.Arguments, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Start throws Win32Exception when the executable cannot be run, for example when
                // the user cancels an elevation prompt. The handler below covers that case.
                process.Start();
                // true only means the process was started. The print result itself is not checked
                // here.
                return true;
            }
            catch (CDtOutputBarException outputEx)
            {
                // An exception raised inside this method already has its code. One with an empty
                // code gets a code derived from the exception and the generic print failure
                // message before it is rethrown.
                if (string.IsNullOrEmpty(outputEx.ErrorCode))
                {
                    outputEx.ErrorCode = CDtOutputBarException.GetErrorCode(outputEx);
                    outputEx.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0031", outputEx.ErrorCode);
                }

                throw;
            }
            catch (Win32Exception win32Ex)
            {
                // This handler comes before the broader SystemException handler because
                // Win32Exception derives from SystemException, and it must see start failures
                // first.
                CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", win32Ex.Message, win32Ex.ErrorCode);

                //ERROR_CANCELLED
                if (win32Ex.NativeErrorCode == 1223)
                {
                    // A cancelled start is a normal outcome, not an error, so it gives false
                    // instead of an exception.
                    return false;
                }

                // Any other Win32 failure is wrapped with the original exception as its inner
                // exception, so the native error stays available to callers.
                string errorCode = CDtOutputBarException.GetErrorCode("011");
                throw new CDtOutputBarException(
                    CDtOutputBarException.GetErrorMessage("MG_OTB_0031", errorCode),
                    win32Ex,
                    errorCode);
            }
            catch (SystemException sysEx)
            {
                // Any other runtime failure, such as an invalid operation on the Process object,
                // is logged and wrapped with its own error code.
                CDtDefines.Logger.LogErrorException(sysEx);
                string errorCode = CDtOutputBarException.GetErrorCode("021");
                throw new CDtOutputBarException(
                    CDtOutputBarException.GetErrorMessage("MG_OTB_0031", errorCode),
                    sysEx,
                    errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// IwMioPrintを実行して、印刷前の編集を行う。
        /// </summary>
        /// <param name="printerName">プリンター名</param>
        /// <param name="fileInfoXmlPath">fileInfo.xmlのパス</param>
        /// <param name="faxAddressXmlPath">FaxAddress.xmlのパス</param>
        /// <param name="templateFileName">テンプレートファイル名</param>
        /// <param name="i_editorProcessManager">エディタプロセスのマネージャー</param>
        /// <param name="i_iconVM">印刷機アイコンのビューモデル</param>
        /// <returns>印刷のプレビューや編集が完了した場合はtrue</returns>
        public static bool PrintPreview(string printerName, string fileInfoXmlPath, string faxAddressXmlPath, string templateFileName, CDtEditorProcessManager i_editorProcessManager, CDtOutputIconViewModel i_iconVM)
        {
            // Builds the editor's startup arguments as separate array items instead of one command
            // string, so no quoting is needed here, unlike in Print.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Printer={0}", printerName);

                CDtOutputBarData dtData = CDtOutputBarData.GetInstance();

                IList<string> startupInfoList = new Collection<string>();

                // The argument order is: binder option, fileInfo path, /printer with the name,
                // then optional /template and /faxaddress pairs. Each switch is followed directly
                // by its value.
                startupInfoList.Add(dtData.GetStringData(DtOutputBarStringData.BinderEditorBinderOption));
                startupInfoList.Add(fileInfoXmlPath);
                startupInfoList.Add("/printer");
                startupInfoList.Add(printerName);

                // An empty template name drops the /template pair entirely instead of sending a
                // blank value as Print does.
                if (!string.IsNullOrEmpty(templateFileName))
                {
                    startupInfoList.Add("/template");
                    startupInfoList.Add(templateFileName);
                }

                if (!string.IsNullOrEmpty(faxAddressXmlPath))
                {
                    startupInfoList.Add("/faxaddress");
                    startupInfoList.Add(faxAddressXmlPath);
                }

                // The parsed startup information is handed to CDtOutputIconHelper, and its boolean
                // result is returned as the method's result.
                return CDtOutputIconHelper.RunEditorWorkerSync(i_iconVM, i_editorProcessManager, CDtStartupInformation.ParseCommandLine(startupInfoList.ToArray()), string.Empty);
            }
            catch (CDtOutputBarException)
            {
                // Errors that are already CDtOutputBarException pass through unchanged, so their
                // codes and messages are kept.
                throw;
            }
            catch (Exception ex)
            {
                // Every other exception, not only SystemException as in Print, is logged and
                // wrapped with its own error code.
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtOutputBarException.GetErrorCode("041");
                throw new CDtOutputBarException(
                    CDtOutputBarException.GetErrorMessage("MG_OTB_0031", errorCode),
                    ex,
                    errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プリンターアイコンの情報を作成します。
        /// </summary>
        /// <param name="i_printerName">プリンター名</param>
        /// <param name="i_basicXml">基本情報</param>
        /// <param name="i_isFirstStartUp">ユーザ情報</param>
        /// <returns>作成したプリンターアイコンの情報</returns>
        public CDtOutputPrinterIconInfo CreateIconInfo(string i_printerName, IXPathNavigable i_basicXml, bool i_isFirstStartUp)
        {
            // Builds a new icon in this order: basic XML values, then printer fields when a name
            // is given, then the default template.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Printer={0}", i_printerName);

                CDtOutputPrinterIconInfo iconInfo = new CDtOutputPrinterIconInfo();

                // Basic values are applied first, so the printer fields set below replace any
                // matching values they brought in.
                this.SetBasicIconInfoFromXml(iconInfo, i_basicXml);

                // With a null printer name the icon keeps only the basic XML values and the
                // template settings.
                if (null != i_printerName)
                {
                    iconInfo.DisplayName = i_printerName;
                    CDtOutputBarData dtData = CDtOutputBarData.GetInstance();
                    int maxPrinterNameLength = dtData.GetNumericData(DtOutputBarNumericData.MaxIconDisplayLength);

                    // The display name is cut to MaxIconDisplayLength characters, and the full name
                    // stays in PrinterName. Example: with a limit of 20, a 25-character name shows
                    // its first 20.
                    if (i_printerName.Length > maxPrinterNameLength)
                    {
                        iconInfo.DisplayName = i_printerName.Substring(0, maxPrinterNameLength);
                    }
                    else
                    {
                        iconInfo.DisplayName = i_printerName;
                    }

                    iconInfo.PrinterName = i_printerName;

                    CDtOutputDeviceManager deviceInfoGetter = CDtOutputDeviceManager.GetInstance();
                    // Device information is fetched here only for calls that are not first
                    // startup. The return value is not used, and the device manager is then
                    // queried directly for status and address.
                    if (false == i_isFirstStartUp)
                    {
                        //ツールヒントの表示内容のみの取得
                        deviceInfoGetter.GetTargetPrinterInfo(i_printerName);
                    }

                    // IsDisplayStatus and RemoteUI are worked out from the live device manager,
                    // not read from XML. RemoteUI is the configured header string followed by the
                    // device address.
                    iconInfo.IsDisplayStatus = deviceInfoGetter.IsTargetDevice(i_printerName);
                    iconInfo.RemoteUI = dtData.GetStringData(DtOutputBarStringData.RemoteUIHeader) + deviceInfoGetter.GetTargetDeviceAddress(i_printerName);
                    // New printer icons always start with the binder display turned off.
                    iconInfo.IsBinderDisplay = false;
                }

                // initializeTemplate does not throw for a template failure. It clears the template
                // fields and turns off IsBinder instead, so icon creation still succeeds.
                iconInfo = initializeTemplate(iconInfo);

                return iconInfo;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 印刷テンプレートの表示用イメージを作成します。
        /// </summary>
        /// <param name="templateIcon">印刷テンプレートの表示用イメージ</param>
        /// <returns>印刷テンプレートの表示用イメージのパス</returns>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static string CreateTemplateIcon(BitmapSource templateIcon)
        {
            // The stream is declared outside the try so the finally block can close it even if
            // encoding fails partway.
            FileStream stream = null;

            try
            {
                // A new unique folder is created on every call, so each saved preview gets its own
                // path and never overwrites one still referenced by another icon.
                string templateImageFolder = CDtOutputBarCommon.CreateUniqueFolder(CDtOutputBarCommon.GetTemplateImageFolderPath());
                string path = templateImageFolder + Path.DirectorySeparatorChar + "TemplateIcon.png";
                CDtDefines.Logger.LogComment(15, "CreateFile:{0} at {1}", path, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // FileMode.Create would replace an existing file, though the new folder normally
                // holds none.
                stream = new FileStream(path, FileMode.Create);

                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(templateIcon));
                // The bitmap is written as a single-frame PNG. Any I/O or encoding exception goes
                // to the caller after the stream is closed.
                encoder.Save(stream);

                return path;
            }
            finally
            {
                if (null != stream)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// プリンターアイコンにデフォルトの印刷テンプレートを設定する。
        /// </summary>
        /// <param name="printerIconInfo">プリンターアイコン</param>
        /// <returns>プリンターアイコン</returns>
        public static CDtOutputPrinterIconInfo SetDefaultTemplate(CDtOutputPrinterIconInfo printerIconInfo)
        {
            // Changes the given icon in place and returns the same object. On failure the icon may
            // be left with only some template fields updated.
            try
            {
                CDtTemplateItem defaultTemplate = new CDtTemplateItem();

                defaultTemplate = CDtTemplateSelectDialog.GetDefaultTemplate();

                // Name and file name come from the default template item. Only the file name part
                // of its path is stored, for example "report.xml" from a path ending in
                // "\report.xml".
                printerIconInfo.TemplateName = defaultTemplate.Name;
                printerIconInfo.TemplateFileName = Path.GetFileName(defaultTemplate.FilePath);
                // Each call writes a new PNG through CreateTemplateIcon and stores its path on the
                // icon.
                printerIconInfo.TemplateImageFilePath = CreateTemplateIcon(defaultTemplate.Icon);
            }
            catch (Exception ex)
            {
                // Every exception, including ones from the dialog or the PNG writer, becomes a
                // CDtOutputBarException with a template-specific message. The original exception
                // is only logged, not attached as an inner exception.
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtOutputBarException.GetErrorCode("031");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0088", errorCode), errorCode);
            }

            return printerIconInfo;
        }

        /// <summary>
        /// プリンターアイコンの印刷テンプレートのイメージを更新する
        /// </summary>
        /// <param name="printerIconInfo">プリンターアイコン</param>
        /// <returns>印刷テンプレートの更新(プリンターアイコンの印刷テンプレート情報とイメージの変更)が行われた場合はtrue。行われなかった場合はfalse。</returns>
        public static bool UpdateTemplateImage(ref CDtOutputPrinterIconInfo printerIconInfo)
        {
            // true means the icon's template fields were changed, either refreshed from the
            // current template or reset after an error. false means the stored template file was
            // not found and the icon is unchanged.
            try
            {
                // The lookup uses the stored file name only, so an icon with no template file name
                // is handed to DoesExist as it stands.
                if (CDtTemplateSelectDialog.DoesExist(printerIconInfo.TemplateFileName))
                {
                    CDtTemplateItem templateItem = CDtTemplateSelectDialog.GetTemplateItemFromFileName(printerIconInfo.TemplateFileName);
                    printerIconInfo.TemplateName = templateItem.Name;
                    printerIconInfo.TemplateFileName = Path.GetFileName(templateItem.FilePath);
                    // A new preview PNG is written on every successful refresh, even if the
                    // template image has not changed.
                    printerIconInfo.TemplateImageFilePath = CreateTemplateIcon(templateItem.Icon);
                    return true;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // On any error the icon falls back to the default template, or has its template
                // cleared if that also fails, and true is returned because the fields did change.
                printerIconInfo = initializeTemplate(printerIconInfo);
                return true;
            }

            return false;
        }

        /// <summary>
        /// プリンターアイコンの印刷テンプレートの表示名を更新する
        /// </summary>
        /// <param name="printerIconInfo">プリンターアイコン</param>
        /// <returns>印刷テンプレートの更新(プリンターアイコンの印刷テンプレートの表示名の変更)が行われた場合はtrue。行われなかった場合はfalse。</returns>
        public static bool UpdateTemplateName(ref CDtOutputPrinterIconInfo printerIconInfo)
        {
            // Acts only on a non-null icon whose template is enabled and whose template name is
            // missing. Icons that already have a name are left alone and give false.
            if (null != printerIconInfo && true == printerIconInfo.IsEnabledTemplate && string.IsNullOrEmpty(printerIconInfo.TemplateName))
            {
                try
                {
                    // If the template file no longer exists, the name is set to empty, and true is
                    // still returned because the lookup was carried out.
                    if (CDtTemplateSelectDialog.DoesExist(printerIconInfo.TemplateFileName))
                    {
                        CDtTemplateItem templateItem = CDtTemplateSelectDialog.GetTemplateItemFromFileName(printerIconInfo.TemplateFileName);
                        printerIconInfo.TemplateName = templateItem.Name;
                    }
                    else
                    {
                        printerIconInfo.TemplateName = string.Empty;
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    // A failed lookup is logged and reported as false, leaving the icon's name as
                    // it was.
                    CDtDefines.Logger.LogErrorException(ex);
                }
            }

            return false;
        }

        #endregion パブリックメソッド

        #region プロテクトメソッド

        /// <summary>
        /// 要素からプリンターアイコン情報を作成します。
        /// </summary>
        /// <param name="userNavi">ユーザXMLの情報</param>
        /// <param name="basicNavi">基本XMLの情報</param>
        /// <returns>作成したアイコン情報</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "処理上これ以上は削減できない。")]
        public override CDtOutputIconInfo CreateIcon(IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            // Chooses one of three paths by the kind of user element: a default element becomes
            // one icon per found printer, a default work element becomes one work icon, and any
            // other element is read field by field.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Only XmlElement input is supported. Any other navigable gives null.
                XmlElement element = userNavi as XmlElement;

                if (null == element)
                {
                    return null;
                }

                CDtOutputPrinterIconInfo iconInfo = null;

                if (IsDefaultXmlElement(element))
                {
                    // Uses the unfiltered printer list, so the driver check in GetPrinterNames
                    // does not limit these icons. A null or empty list leaves iconInfo null and
                    // adds nothing to the XML.
                    IList<string> printerNames = GetCCDPrinterNames();
                    // MaxIconCount caps how many child nodes the document element may hold before
                    // further printers are skipped.
                    int maxTaskBarIcons = CDtOutputBarData.GetInstance().GetNumericData(DtOutputBarNumericData.MaxIconCount);
                    if ((null != printerNames) && (0 != printerNames.Count))
                    {
                        bool isFirstStartUp = true;

                        foreach (string printerName in printerNames)
                        {
                            // Passing true skips the tooltip-only device lookup in CreateIconInfo
                            // for each printer.
                            CDtOutputPrinterIconInfo newIconInfo = this.CreateIconInfo(printerName, basicNavi, true);

                            this.SetBasicIconInfoFromXml(newIconInfo, basicNavi);

                            //ユーザ情報の場合、先頭をGetIconInfo呼出時に生成したXmlを使用し、
                            //後続はデフォルトで作成されていた要素をコピーして作成
                            if (isFirstStartUp)
                            {
                                //GetIconInfoで作成する要素
                                this.AddIcon(newIconInfo, userNavi, basicNavi);
                                // Only the first printer's icon is returned to the caller. The
                                // others exist only as new XML elements and are expected to be
                                // read back later.
                                iconInfo = newIconInfo;
                                isFirstStartUp = false;
                            }
                            else
                            {
                                //印刷機上限
                                XmlNode docElement = element.OwnerDocument.DocumentElement;
                                // Counts every child node of the document element, including the
                                // default element itself. With a limit of 5 and only this element
                                // present, printers 2 to 5 are appended and printers 6 onward are
                                // skipped.
                                if (docElement.HasChildNodes && docElement.ChildNodes.Count < maxTaskBarIcons)
                                {
                                    // Each extra printer gets a fresh OutputButton element created
                                    // in the same document, so it can be appended under the
                                    // document element.
                                    XmlElement clone = element.OwnerDocument.CreateElement("OutputButton");
                                    this.AddIcon(newIconInfo, clone, basicNavi);

                                    // The new element is marked as default and first. isFirst is
                                    // removed again when the element is later read through the
                                    // field-by-field path below.
                                    clone.SetAttribute("isDefault", bool.TrueString);
                                    clone.SetAttribute("isFirst", bool.TrueString);
                                    docElement.AppendChild(clone);
                                }
                            }
                        }
                    }
                }
                else if (IsDefaultWorkXmlElement(element))
                {
                    // A default work element becomes a single icon for the system default printer,
                    // or for a fallback choice.
                    iconInfo = initializeWorkIcon(userNavi, basicNavi);
                }
                else
                {
                    // Field-by-field path: basic XML is read first and user XML second, so user
                    // values are applied last.
                    iconInfo = new CDtOutputPrinterIconInfo();

                    this.SetBasicIconInfoFromXml(iconInfo, basicNavi);

                    this.SetBasicIconInfoFromXml(iconInfo, userNavi);

                    if (element.HasChildNodes)
                    {
                        // Child elements are matched by exact, case-sensitive name. Unknown
                        // children are ignored here, except inside Template.
                        foreach (XmlNode node in element.ChildNodes)
                        {
                            if (node.Name.Equals(OUTPUT_XMLNODE_PRINTER_NAME))
                            {
                                if (node.FirstChild is XmlText)
                                {
                                    XmlText text = node.FirstChild as XmlText;
                                    // Only a text first child is read. An empty element or one
                                    // whose first child is another element leaves the field
                                    // unchanged.
                                    iconInfo.PrinterName = text.Data;
                                }
                            }
                            else if (node.Name.Equals(OUTPUT_XMLNODE_PRINTER_BINDER))
                            {
                                if (node.FirstChild is XmlText)
                                {
                                    XmlText text = node.FirstChild as XmlText;
                                    // bool.Parse accepts only True or False (any case, with
                                    // surrounding white space). Any other text throws
                                    // FormatException, which is not caught in this method.
                                    iconInfo.IsBinder = bool.Parse(text.Data);
                                }
                            }
                            else if (node.Name.Equals(OUTPUT_XMLNODE_PRINTER_BINDER_DISPLAY))
                            {
                                if (node.FirstChild is XmlText)
                                {
                                    XmlText text = node.FirstChild as XmlText;
                                    iconInfo.IsBinderDisplay = bool.Parse(text.Data);
                                }
                            }
                            else if (node.Name.Equals(OUTPUT_XMLNODE_PRINTER_TEMPLATE))
                            {
                                if (node.HasChildNodes)
                                {
                                    // Children to remove are collected first and removed after the
                                    // loop, because removing nodes from ChildNodes during the
                                    // foreach would break the enumeration.
                                    IList<XmlNode> removeTargetNodes = new Collection<XmlNode>();
                                    bool hasFileName = false;

                                    foreach (XmlNode childNode in node.ChildNodes)
                                    {
                                        if (childNode.Name.Equals(OUTPUT_XMLNODE_PRINTER_TEMPLATE_FILENAME))
                                        {
                                            if (childNode.FirstChild is XmlText)
                                            {
                                                XmlText text = childNode.FirstChild as XmlText;
                                                iconInfo.TemplateFileName = text.Data;
                                                // hasFileName records that a FileName text was
                                                // found. The Path handling below uses it, so it
                                                // works no matter where FileName sits among the
                                                // children.
                                                hasFileName = true;
                                            }
                                        }
                                        else if (childNode.Name.Equals(OUTPUT_XMLNODE_PRINTER_TEMPLATE_IMAGEPATH))
                                        {
                                            if (childNode.FirstChild is XmlText)
                                            {
                                                XmlText text = childNode.FirstChild as XmlText;
                                                iconInfo.TemplateImageFilePath = text.Data;
                                            }
                                        }
                                        else
                                        {
                                            // Everything in Template other than FileName and
                                            // ImagePath is removed from the XML, including Path
                                            // once it has been handled.
                                            removeTargetNodes.Add(childNode);
                                        }
                                    }

                                    //LedCloudで保存した情報の場合、Pathが存在するので、Pathからファイル名を取得してTemplateFileNameに設定する。
                                    //LedCloudを経由すると、XMLはPathを持つ形式になるので、BrowserのXML機能を使用する前に
                                    //FileNameを持った構成になる様に置換え、付随する不要なノードを削除。
                                    if (removeTargetNodes.Count > 0)
                                    {
                                        foreach (XmlNode removeNode in removeTargetNodes)
                                        {
                                            // A Path child becomes a FileName child only when no
                                            // FileName was present. For Path "C:\T\report.xml" the
                                            // icon and the new node get "report.xml".
                                            if (removeNode.Name.Equals(OUTPUT_XMLNODE_PRINTER_TEMPLATE_PATH) && !hasFileName)
                                            {
                                                if (removeNode.FirstChild is XmlText)
                                                {
                                                    XmlText path = removeNode.FirstChild as XmlText;
                                                    iconInfo.TemplateFileName = Path.GetFileName(path.Data);
                                                }

                                                // SetNode is called even if the Path element has no
                                                // text, in which case it writes the icon's current
                                                // TemplateFileName.
                                                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_PRINTER_TEMPLATE_FILENAME, iconInfo.TemplateFileName, node);
                                            }

                                            // Removing the node changes the loaded XML, so the
                                            // caller's document no longer holds the discarded
                                            // children.
                                            node.RemoveChild(removeNode);
                                        }
                                    }
                                }
                            }
                            else if (node.Name.Equals(OUTPUT_XMLNODE_PRINTER_DEVICE))
                            {
                                if (node.FirstChild is XmlText)
                                {
                                    XmlText text = node.FirstChild as XmlText;
                                    iconInfo.IsDisplayStatus = bool.Parse(text.Data);
                                }
                            }
                            else if (node.Name.Equals(OUTPUT_XMLNODE_PRINTER_REMOTE))
                            {
                                if (node.FirstChild is XmlText)
                                {
                                    XmlText text = node.FirstChild as XmlText;
                                    iconInfo.RemoteUI = text.Data;
                                }
                            }
                        }
                    }

                    // Removing isFirst here means the marker set on cloned elements lasts only
                    // until the element is first read.
                    if (element.HasAttribute("isFirst"))
                    {
                        element.RemoveAttribute("isFirst");
                    }
                }

                return iconInfo;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイコンの情報からXML要素、属性の作成を行います。
        /// </summary>
        /// <param name="addIconInfo">追加するアイコンの情報</param>
        /// <param name="userNavi">ユーザXMLの情報</param>
        /// <param name="basicNavi">基本XMLの情報</param>
        public override void AddIcon(CDtOutputIconInfo addIconInfo, IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            // Writes a printer icon's fields under the given user element. Bool values are written
            // with the invariant culture as True or False, which bool.Parse in CreateIcon reads
            // back.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                XmlElement userElement = userNavi as XmlElement;
                CDtOutputPrinterIconInfo addPrinterIconInfo = addIconInfo as CDtOutputPrinterIconInfo;

                // Does nothing unless the target is an XmlElement and the icon is a printer icon.
                // No error is raised in either case.
                if (null == userElement || null == addPrinterIconInfo)
                {
                    return;
                }

                // The basic icon fields are written first, then the printer-specific child nodes.
                this.SetXmlFromBasicIconInfo(addIconInfo, userElement);
                SetNode(OUTPUT_XMLNODE_PRINTER_NAME, addPrinterIconInfo.PrinterName, userElement);
                SetNode(OUTPUT_XMLNODE_PRINTER_DEVICE, addPrinterIconInfo.IsDisplayStatus.ToString(CultureInfo.InvariantCulture), userElement);
                SetNode(OUTPUT_XMLNODE_PRINTER_REMOTE, addPrinterIconInfo.RemoteUI, userElement);
                SetNode(OUTPUT_XMLNODE_PRINTER_BINDER, addPrinterIconInfo.IsBinder.ToString(CultureInfo.InvariantCulture), userElement);
                SetNode(OUTPUT_XMLNODE_PRINTER_BINDER_DISPLAY, addPrinterIconInfo.IsBinderDisplay.ToString(CultureInfo.InvariantCulture), userElement);
                // SetNode with a null value is used to get or create the Template container. Its
                // FileName and ImagePath children are written only if an element comes back.
                XmlElement templateInfo = SetNode(OUTPUT_XMLNODE_PRINTER_TEMPLATE, null, userElement) as XmlElement;

                if (null != templateInfo)
                {
                    SetNode(OUTPUT_XMLNODE_PRINTER_TEMPLATE_FILENAME, addPrinterIconInfo.TemplateFileName, templateInfo);
                    SetNode(OUTPUT_XMLNODE_PRINTER_TEMPLATE_IMAGEPATH, addPrinterIconInfo.TemplateImageFilePath, templateInfo);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイコンの情報からXML要素、属性の更新を行います。
        /// </summary>
        /// <param name="editIconInfo">編集するアイコンの情報</param>
        /// <param name="editNavi">ユーザXMLの情報</param>
        public override void EditIcon(CDtOutputIconInfo editIconInfo, IXPathNavigable editNavi)
        {
            // Same writing steps as AddIcon, applied to an existing element. AddIcon and EditIcon
            // must be changed together to keep the stored format the same.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                XmlElement userElement = editNavi as XmlElement;
                CDtOutputPrinterIconInfo editPrinterIconInfo = editIconInfo as CDtOutputPrinterIconInfo;

                // Non-element targets and icons of other types are skipped without error.
                if (null == userElement || null == editPrinterIconInfo)
                {
                    return;
                }

                this.SetXmlFromBasicIconInfo(editIconInfo, userElement);
                SetNode(OUTPUT_XMLNODE_PRINTER_NAME, editPrinterIconInfo.PrinterName, userElement);
                SetNode(OUTPUT_XMLNODE_PRINTER_DEVICE, editPrinterIconInfo.IsDisplayStatus.ToString(CultureInfo.InvariantCulture), userElement);
                SetNode(OUTPUT_XMLNODE_PRINTER_REMOTE, editPrinterIconInfo.RemoteUI, userElement);
                SetNode(OUTPUT_XMLNODE_PRINTER_BINDER, editPrinterIconInfo.IsBinder.ToString(CultureInfo.InvariantCulture), userElement);
                SetNode(OUTPUT_XMLNODE_PRINTER_BINDER_DISPLAY, editPrinterIconInfo.IsBinderDisplay.ToString(CultureInfo.InvariantCulture), userElement);
                // The Template container is fetched or created in the same way as in AddIcon, so
                // an edited element ends up with the same structure as a newly added one.
                XmlElement templateInfo = SetNode(OUTPUT_XMLNODE_PRINTER_TEMPLATE, null, userElement) as XmlElement;

                if (null != templateInfo)
                {
                    SetNode(OUTPUT_XMLNODE_PRINTER_TEMPLATE_FILENAME, editPrinterIconInfo.TemplateFileName, templateInfo);
                    SetNode(OUTPUT_XMLNODE_PRINTER_TEMPLATE_IMAGEPATH, editPrinterIconInfo.TemplateImageFilePath, templateInfo);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion プロテクトメソッド

        #region プライベートメソッド

        /// <summary>
        /// コマンドライン引数として安全に渡せるよう、値を引用符で囲みエスケープします。
        /// </summary>
        /// <param name="value">引数の値</param>
        /// <returns>引用符で囲んだ引数</returns>
        private static string quoteArgument(string value)
        {
            // A null value becomes an empty quoted argument "" so the argument position is kept.
            if (null == value)
            {
                return "\"\"";
            }

            // Backslashes that come right before a double quote are doubled, and the quote is
            // escaped, following the Windows command-line parsing rules. For example, a\"b becomes
            // a\\\"b.
            string escaped = Regex.Replace(value, @"(\\*)""", "$1$1\\\"");
            // Trailing backslashes are doubled so they do not escape the closing quote. For
            // example, C:\dir\ becomes C:\dir\\ and then "C:\dir\\".
            escaped = Regex.Replace(escaped, @"(\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// アイコンに印刷テンプレートの初期化する
        /// </summary>
        /// <param name="i_iconInfo">プリンターアイコンの情報</param>
        /// <returns>印刷テンプレートを初期化したプリンターアイコンの情報</returns>
        private static CDtOutputPrinterIconInfo initializeTemplate(CDtOutputPrinterIconInfo i_iconInfo)
        {
            // The input is kept as the result first, so the catch block can still clear fields on
            // the same object if SetDefaultTemplate fails.
            CDtOutputPrinterIconInfo printerIconInfo = i_iconInfo;
            try
            {
                printerIconInfo = CDtOutputPrinterManager.SetDefaultTemplate(i_iconInfo);
                // IsBinder is turned on only when a default template was applied.
                printerIconInfo.IsBinder = true;
            }
            catch (CDtOutputBarException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // If the default template cannot be loaded, binder printing is turned off and all
                // template fields are cleared to null.
                printerIconInfo.IsBinder = false;
                printerIconInfo.TemplateName = null;
                printerIconInfo.TemplateFileName = null;
                printerIconInfo.TemplateImageFilePath = null;
            }

            return printerIconInfo;
        }

        /// <summary>
        /// プリンターアイコン情報を作成します。
        /// </summary>
        /// <param name="io_userNavi">作成するアイコンのXML情報</param>
        /// <param name="i_basicNavi">作成するアイコンのXML基本情報</param>
        /// <returns>作成したアイコン情報</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "処理の都合上これ以上削減できない。")]
        private CDtOutputPrinterIconInfo initializeWorkIcon(IXPathNavigable io_userNavi, IXPathNavigable i_basicNavi)
        {
            // Picks the printer for the work icon: the system default printer if it is in the
            // list, otherwise the first listed name.
            IList<string> printerNames = GetCCDPrinterNames();
            string selectCandidatePrinterDevice;
            if ((null == printerNames) || (0 == printerNames.Count))
            {
                // With no printers, the icon shows the text of the GL_RIB_2000_0093 resource
                // instead of a device name.
                selectCandidatePrinterDevice = this.m_logicVM.Agent.TryFindResource("GL_RIB_2000_0093") as string;
            }
            else
            {
                // A new PrintDocument starts with the system default printer's settings, which is
                // how the default printer's name is read here. The document is disposed right
                // after.
                using (PrintDocument printDocument = new PrintDocument())
                {
                    string defaultPrinterName = printDocument.PrinterSettings.PrinterName;

                    if (printerNames.Contains(defaultPrinterName))
                    {
                        selectCandidatePrinterDevice = defaultPrinterName;
                    }
                    else
                    {
                        // Falls back to the first name in the list returned by GetCCDPrinterNames
                        // when the system default printer is not among them.
                        selectCandidatePrinterDevice = printerNames[0];
                    }
                }
            }

            //作業時にデフォルトを削除したらプリンターアイコンを表示する。
            CDtOutputPrinterIconInfo iconInfo = this.CreateIconInfo(selectCandidatePrinterDevice, i_basicNavi, true);

            // The work icon always gets this fixed Id, replacing any Id set from the basic XML by
            // CreateIconInfo.
            iconInfo.Id = "PRINT_DOCUMENT_RIBBONTAB_PRINTER_BUTTON";

            this.SetBasicIconInfoFromXml(iconInfo, i_basicNavi);

            // The new icon is written into the given user element, so the work element is replaced
            // by ordinary printer icon fields.
            this.AddIcon(iconInfo, io_userNavi, i_basicNavi);

            return iconInfo;
        }
        #endregion プライベートメソッド
    }
}
