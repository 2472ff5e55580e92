/*
 * Manages the fax output icon: it lists installed printers that qualify as fax devices, turns a
 * chosen printer into icon data, and reads and writes that data as named child elements of a user
 * XML element. Sending launches an external editor process, whose path and option come from the
 * output bar settings, and passes the file-info, printer and devmode values as quoted arguments;
 * preview instead hands an argument array to the editor worker and waits for its result. Icon data
 * is built by CreateIconInfo or by the XML reader in CreateIcon, and AddIcon or EditIcon write
 * back the same element names that reader expects. One manager instance is kept in a static field,
 * built with the view model passed to the first GetInstance call, while the device queries and
 * send methods are static. Failures while sending become output bar exceptions carrying an error
 * code, except one native Win32 code, which returns false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.FaxSendDialog;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Browser.Output.Fax
{
    internal class CDtOutputFaxManager : CDtOutputIconEditManager
    {
        #region Static
        /// <summary>
        /// Shared instance, created on the first GetInstance call and returned by every later one.
        /// </summary>
        private static CDtOutputFaxManager s_outputFaxManager = null;
        #endregion

        #region メンバ変数
        /// <summary>
        /// Supplies the resource lookup that CreateIcon uses for the placeholder name when no fax
        /// printer is found.
        /// </summary>
        private CDtLogicViewModel m_logicVM;
        #endregion

        #region 定数
        /// <summary>
        /// Element names shared by the reader in CreateIcon and the writers AddIcon and EditIcon;
        /// renaming one changes both the saved format and what is read back.
        /// </summary>
        private const string OUTPUT_XMLNODE_FAX_NAME = "FaxName";
        private const string OUTPUT_XMLNODE_FAX_DEVICE = "DeviceStatus";
        private const string OUTPUT_XMLNODE_FAX_REMOTE = "RemoteUI";
        private const string OUTPUT_XMLNODE_FAX_SPECIFIED_FAX_SEND_TYPE = "SpecifiedFaxSendType";
        private const string OUTPUT_XMLNODE_FAX_REPLY_NUMBER = "ReplyNumber";
        private const string OUTPUT_XMLNODE_FAX_REPLY_NUMBER_PATH = "CabinetPath";
        private const string OUTPUT_XMLNODE_FAX_REPLY_NUMBER_ID = "PropertyId";
        private const string OUTPUT_XMLNODE_FAX_USE_DEFAULT_FAX_ADDRESS = "UseDefaultFaxAddress";
        private const string OUTPUT_XMLNODE_FAX_DEFAULT_FAX_ADDRESS_LIST = "DefaultFaxAddressList";
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_logicVM">ロジックViewModel</param>
        private CDtOutputFaxManager(CDtLogicViewModel i_logicVM)
        {
            m_logicVM = i_logicVM;
        }
        #endregion

        #region プライベートメソッド

        /// <summary>
        /// 送信先宛先設定のデフォルト宛先表一覧をセットする
        /// </summary>
        /// <param name="i_faxAddressList">宛先表一覧</param>
        /// <param name="i_parentNavi">親Navi</param>
        private static void setDefaultFaxAddressListNode(IList<CDtFaxAddress> i_faxAddressList, IXPathNavigable i_parentNavi)
        {
            // The list element is obtained through SetNode under the user element, and its
            // children are then rebuilt from the given list.
            IXPathNavigable listNavi = CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FAX_DEFAULT_FAX_ADDRESS_LIST, null, i_parentNavi);
            if (listNavi != null)
            {
                var listNode = listNavi as XmlNode;
                if ((listNode != null) && listNode.HasChildNodes)
                {
                    // Old entries are removed first, so writing the list again replaces it rather
                    // than appending; RemoveAll on an element also drops its attributes.
                    listNode.RemoveAll();
                }
                CDtFaxAddressFile.WriteList(listNode, i_faxAddressList);
            }
        }

        /// <summary>
        /// 送信先宛先設定のデフォルト宛先表一覧を作成する
        /// </summary>
        /// <param name="io_defaultFaxAddressList">出力先の宛先表一覧</param>
        /// <param name="i_node">XmlNode</param>
        private static void createDefaultFaxAddressList(IList<CDtFaxAddress> io_defaultFaxAddressList, XmlNode i_node)
        {
            // A null target list is rejected before Clear is reached.
            if (io_defaultFaxAddressList == null)
            {
                throw new ArgumentNullException("io_defaultFaxAddressList");
            }
            // Clearing first means that if the user XML held two list elements, the icon keeps
            // only the entries of the last one read.
            io_defaultFaxAddressList.Clear();

            var faxAddressList = CDtFaxAddressFile.ReadList(i_node);
            foreach (var rowData in faxAddressList)
            {
                io_defaultFaxAddressList.Add(rowData);
            }
        }

        /// <summary>
        /// コマンドライン引数として安全に引用符で囲む
        /// </summary>
        /// <param name="i_value">引数の値</param>
        /// <returns>引用符で囲んだ引数</returns>
        private static string quoteArgument(string i_value)
        {
            // Quotes a value with the backslash rules of standard Windows argument parsing, so the
            // launched process reads it back unchanged; a null value becomes an empty quoted
            // argument.
            var builder = new StringBuilder("\"");
            if (i_value != null)
            {
                int backslashes = 0;
                foreach (char c in i_value)
                {
                    // Backslashes are only counted here, because how many to emit depends on
                    // whether a quote follows them.
                    if (c == '\\')
                    {
                        backslashes++;
                        continue;
                    }
                    if (c == '"')
                    {
                        // Before a quote, n backslashes become 2n+1: each one is doubled and one
                        // more escapes the quote, so x\"y is written as "x\\\"y".
                        builder.Append('\\', backslashes * 2 + 1);
                    }
                    else
                    {
                        // Backslashes not followed by a quote are literal to the parser and are
                        // written back unchanged.
                        builder.Append('\\', backslashes);
                    }
                    backslashes = 0;
                    builder.Append(c);
                }
                // Trailing backslashes are doubled so the closing quote added next is not read as
                // escaped; C:\dir\ becomes "C:\dir\\".
                builder.Append('\\', backslashes * 2);
            }
            builder.Append('"');
            return builder.ToString();
        }
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// マネージャ取得
        /// </summary>
        /// <returns>Faxマネージャ</returns>
        public static CDtOutputFaxManager GetInstance(CDtLogicViewModel i_logicVM)
        {
            // The argument is used only when the instance is first created; later calls return the
            // existing instance whatever view model they pass.
            if (s_outputFaxManager == null)
            {
                s_outputFaxManager = new CDtOutputFaxManager(i_logicVM);
            }
            return s_outputFaxManager;
        }

        /// <summary>
        /// Fax名一覧を取得
        /// </summary>
        /// <returns>Fax名一覧</returns>
        public static IList<string> GetFaxNames()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                PrinterSettings.StringCollection printerNames = null;
                try
                {
                    // InstalledPrinters can throw Win32Exception, which the handler below answers
                    // by returning null.
                    printerNames = PrinterSettings.InstalledPrinters;
                }
                catch (Win32Exception ex)
                {
                    // システムに接続しているプリンタ、及び、起動しているプロセスに応じてWin32Exceptionが発生することは想定されるので
                    // 単純にログを出力して処理を継続する
                    CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", ex.Message, ex.ErrorCode);
                    // Null, not an empty list, signals that printers could not be enumerated;
                    // CreateIcon treats both cases the same.
                    return null;
                }
                // Names are copied into a List so they can be sorted before filtering.
                List<string> list = new List<string>();
                foreach (string name in printerNames)
                {
                    list.Add(name);
                }

                // 文字列昇順で並び替え
                list.Sort();

                // The sorted names go to GetFaxDevices, and its result is returned as it is.
                return CDtPrinterUtility.GetFaxDevices(list);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 指定したプリンタ名がFax機能を持っているかを確認
        /// </summary>
        /// <param name="deviceName">プリンタ名</param>
        /// <returns>判定結果（true:存在、false:存在せず）</returns>
        public static bool? ExistFaxName(string deviceName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Fax={0}", deviceName);

                // A one-element list lets a single name go through the same fax-device filter that
                // GetFaxNames uses.
                var devices = new List<string>();
                devices.Add(deviceName);
                var faxDevices = CDtPrinterUtility.GetFaxDevices(devices);

                if (faxDevices != null)
                {
                    // True only if the filter keeps the name; the null below means the filter
                    // returned no list, so existence is unknown rather than false.
                    return faxDevices.Contains(deviceName);
                }

                // 存在確認不可
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Fax実行
        /// </summary>
        /// <param name="i_devModePath">dvmファイルパス</param>
        /// <param name="i_faxName">Faxプリンタ名</param>
        /// <param name="i_fileInfoXmlPath">FileInfoファイルパス</param>
        /// <param name="i_jobName">ジョブ名</param>
        /// <param name="i_process">プロセス情報</param>
        /// <returns>アプリの Fax を行うかどうか</returns>
        /// <exception cref="CDtOutputBarException">Outputバーに関する例外</exception>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool Fax(string i_devModePath, string i_faxName, string i_fileInfoXmlPath, string i_jobName, Process i_process)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Fax={0}", i_faxName);

                CDtOutputBarData outputBarData = CDtOutputBarData.GetInstance();

                // The executable path is the install path joined directly to the configured
                // relative name, with no separator added, so the configured value must fit that
                // concatenation.
                i_process.StartInfo.FileName = CDtBrowserApplicationPathManager.InstallPath + outputBarData.GetStringData(DtOutputBarStringData.BinderEditor);

                // Checking the file first turns a missing executable into error code 003 instead
                // of a Win32Exception from Start.
                if (!File.Exists(i_process.StartInfo.FileName))
                {
                    // 「関連アプリを見つけることが出来ません。アプリケーションが確実にインストールされていることをご確認ください。」
                    var errorCode = CDtOutputBarException.GetErrorCode("003");
                    throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0068", errorCode), errorCode);
                }

                // The fax option is inserted without quoting, so it can hold several switches. The
                // positional values after it keep a fixed order: file info, fax name, devmode
                // path, then /jobname.
                i_process.StartInfo.Arguments = outputBarData.GetStringData(DtOutputBarStringData.BinderEditorFaxOption) + " " + quoteArgument(i_fileInfoXmlPath) + " " + quoteArgument(i_faxName) + " " + quoteArgument(i_devModePath) + " /jobname " + quoteArgument(i_jobName);

                // The AnnotationBinderFax setting counts as true when absent; only when it is
                // false is /unprintannotation appended after the /jobname pair.
                if (!CDtOutputSettings.GetInstance().GetItem("AnnotationBinderFax", true))
                {
                    // Fax印刷関連ファイル印刷OFF
                    i_process.StartInfo.Arguments += " /unprintannotation";
                }
                i_process.StartInfo.CreateNoWindow = true;
                // Without EnableRaisingEvents the Process would not raise Exited, so a handler
                // attached by the caller would never run.
                i_process.EnableRaisingEvents = true;

                CDtDefines.Logger.LogWarning("StartProcess:{0} {1} at {2}", i_process.StartInfo.FileName, i_process.StartInfo.Arguments, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Start returns without waiting, so true only means the editor was launched; the
                // caller keeps the Process to follow it.
                i_process.Start();
                return true;
            }
            catch (CDtOutputBarException ex)
            {
                // An output bar exception that arrives without a code gets one derived from the
                // exception, plus the generic MG_OTB_0031 message; one that already has a code is
                // rethrown untouched.
                if (String.IsNullOrEmpty(ex.ErrorCode))
                {
                    // ログ出力済みとしてうめる
                    ex.ErrorCode = CDtOutputBarException.GetErrorCode(ex);
                    ex.ErrorMessageData = CDtOutputBarException.GetErrorMessage("MG_OTB_0031", ex.ErrorCode);
                }
                throw;
            }
            catch (Win32Exception ex)
            {
                // Cancel Processパターン
                CDtDefines.Logger.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", ex.Message, ex.ErrorCode);
                // Win32Exception derives from SystemException, so this handler must stay above the
                // SystemException one. Native code 1223 returns false with no message; any other
                // native code becomes error 004.
                if (ex.NativeErrorCode == 1223)
                {
                    // 処理キャンセルとしてアプリケーション終了も発生しない正常キャンセルとして扱いメッセージは通さない
                    return false;
                }
                // それ以外は失敗メッセージ
                var errorCode = CDtOutputBarException.GetErrorCode("004");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0031", errorCode), ex, errorCode);
            }
            catch (SystemException ex)
            {
                // 予期せぬエラー
                CDtDefines.Logger.LogErrorException(ex);
                // Other system exceptions map to error 001; exceptions outside SystemException
                // that are not output bar exceptions pass through unwrapped.
                var errorCode = CDtOutputBarException.GetErrorCode("001");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0031", errorCode), ex, errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プレビュー実行
        /// </summary>
        /// <param name="faxName">Faxプリンタ名</param>
        /// <param name="fileInfoXmlPath">FileInfoへのパス</param>
        /// <param name="i_defaultFaxAddressFilePath">送信設定のデフォルト宛先表ファイルへのパス</param>
        /// <param name="faxAddressXmlPath">宛先表ファイルへのパス</param>
        /// <param name="i_editorProcessManager">エディタプロセスマネージャ</param>
        /// <param name="i_iconVM">アイコンViewModel</param>
        /// <returns>成功の場合はtrue、失敗の場合はfalse</returns>
        /// <exception cref="CDtOutputBarException">Outputバーに関する例外</exception>
        public static bool FaxPreview(string faxName, string fileInfoXmlPath, string i_defaultFaxAddressFilePath, string faxAddressXmlPath, CDtEditorProcessManager i_editorProcessManager, CDtOutputIconViewModel i_iconVM)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Fax={0}", faxName);

                CDtOutputBarData outputBarData = CDtOutputBarData.GetInstance();

                // Options and values are separate array elements given to ParseCommandLine, so
                // unlike Fax no quoting is applied.
                IList<string> previewParams = new Collection<string>();
                previewParams.Add(outputBarData.GetStringData(DtOutputBarStringData.BinderEditorBinderOption));
                previewParams.Add(fileInfoXmlPath);
                previewParams.Add("/printer");
                previewParams.Add(faxName);

                // A null or empty path drops both the switch and its value, so each optional
                // switch appears only together with a value.
                if (!String.IsNullOrEmpty(i_defaultFaxAddressFilePath))
                {
                    previewParams.Add("/defaultfaxaddress");
                    previewParams.Add(i_defaultFaxAddressFilePath);
                }

                if (!String.IsNullOrEmpty(faxAddressXmlPath))
                {
                    previewParams.Add("/faxaddress");
                    previewParams.Add(faxAddressXmlPath);
                }
                // The result of the synchronous editor run is returned directly; a false result
                // raises no exception here.
                return CDtOutputIconHelper.RunEditorWorkerSync(
                       i_iconVM, i_editorProcessManager, CDtStartupInformation.ParseCommandLine(previewParams.ToArray()), string.Empty);
            }
            catch (CDtOutputBarException)
            {
                // Rethrown unchanged so that an error code set deeper down is not replaced by code
                // 007.
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // Any other exception, including ones outside SystemException, is logged and
                // wrapped with code 007.
                var errorCode = CDtOutputBarException.GetErrorCode("007");
                throw new CDtOutputBarException(CDtOutputBarException.GetErrorMessage("MG_OTB_0031", errorCode), ex, errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 出力アイコン情報生成
        /// </summary>
        /// <param name="i_printerName">Faxプリンタ名</param>
        /// <param name="i_basicXml">基本情報XML</param>
        /// <returns></returns>
        public CDtOutputFaxIconInfo CreateIconInfo(string i_printerName, IXPathNavigable i_basicXml)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Fax={0}", i_printerName);

                //戻り値
                CDtOutputFaxIconInfo faxIconInfo = new CDtOutputFaxIconInfo();

                // アイコンの基本情報をセットする
                SetBasicIconInfoFromXml(faxIconInfo, i_basicXml);

                // Faxプリンタ名を設定する
                if (i_printerName != null)
                {
                    CDtOutputBarData outputBarData = CDtOutputBarData.GetInstance();
                    // The maximum display length limits only DisplayName; FaxName keeps the full
                    // printer name.
                    int displayNameLength = outputBarData.GetNumericData(DtOutputBarNumericData.MaxIconDisplayLength);

                    //設定値が制限文字数より長かったら短くしておく。
                    //Outputにfaxプリンタ名を反映させる
                    if (i_printerName.Length > displayNameLength)
                    {
                        // Example: with a limit of 10, a 12-character name keeps its first 10
                        // characters for display.
                        faxIconInfo.DisplayName = i_printerName.Substring(0, displayNameLength);
                    }
                    else
                    {
                        faxIconInfo.DisplayName = i_printerName;
                    }

                    //  FAX送信情報のDefault値を設定する
                    faxIconInfo.FaxName = i_printerName;
                    // Default send type for a newly built icon; for a saved icon, the reader in
                    // CreateIcon takes the value from the XML instead.
                    faxIconInfo.SpecifiedFaxSendType = DtSpecifiedFaxSendType.IndividuallyBinder;

                    // ステータスの管理対象デバイスかどうか  
                    CDtOutputDeviceManager deviceMgr = CDtOutputDeviceManager.GetInstance();
                    // Status display is enabled only for printers that the device manager treats
                    // as target devices.
                    faxIconInfo.IsDisplayStatus = deviceMgr.IsTargetDevice(i_printerName);

                    // リモートUIの起動文字列を作る
                    faxIconInfo.RemoteUI = outputBarData.GetStringData(DtOutputBarStringData.RemoteUIHeader) + deviceMgr.GetTargetDeviceAddress(i_printerName);
                }

                // When the printer name is null, the returned info carries only the basic settings
                // from the XML.
                return faxIconInfo;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイコン生成
        /// </summary>
        /// <param name="userNavi">生成user情報navi</param>
        /// <param name="basicNavi">基本情報navi</param>
        /// <returns>生成アイコン情報</returns>
        public override CDtOutputIconInfo CreateIcon(IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // user情報XmlNode作成
                var userNode = userNavi as XmlElement;
                // Only an XmlElement user node is handled; anything else yields null instead of an
                // icon.
                if (userNode == null)
                {
                    return null;
                }

                // 戻り値
                CDtOutputFaxIconInfo faxIconInfo = null;
                // user情報Navi作成
                if (CDtOutputBaseManager.IsDefaultWorkXmlElement(userNode))
                {
                    // ワークファイルが空の場合：最初に見つかったプリンタを追加
                    var faxNames = GetFaxNames();
                    string printerName = null;
                    // Null (enumeration failed) and empty are treated alike: a localized message
                    // takes the place of the printer name and becomes both the display name and
                    // FaxName.
                    if (faxNames == null || faxNames.Count == 0)
                    {
                        // 表示名変更 [Fax印刷可能なプリンタがありません。]

                        printerName = m_logicVM.Agent.TryFindResource("GL_RIB_2000_0091") as string;
                    }
                    else
                    {
                        // GetFaxNamesの戻り値はソートされている
                        using (var printDocument = new PrintDocument())
                        {
                            // The system default printer is chosen when it is one of the fax
                            // devices; otherwise the first name in the list is used.
                            string defaultPrinter = printDocument.PrinterSettings.PrinterName;
                            if (faxNames.Contains(defaultPrinter))
                            {
                                printerName = defaultPrinter;
                            }
                            else
                            {
                                printerName = faxNames[0];
                            }
                        }
                    }

                    // CreateIconInfo fills the printer-specific fields; the Id is then fixed and
                    // the basic XML applied again before AddIcon writes everything into the user
                    // element.
                    var iconInfo = CreateIconInfo(printerName, basicNavi);

                    iconInfo.Id = "FAX_RIBBONTAB_FAX_BUTTON";
                    SetBasicIconInfoFromXml(iconInfo, basicNavi);
                    // Writing back here stores the chosen printer and its settings in the user
                    // element itself.
                    AddIcon(iconInfo, userNavi, basicNavi);
                    faxIconInfo = iconInfo;
                }
                else
                {
                    // For a saved icon, the basic XML is applied first and the user XML second, so
                    // a property set by both ends with the user value; printer fields then come
                    // only from the child elements below.
                    faxIconInfo = new CDtOutputFaxIconInfo();
                    SetBasicIconInfoFromXml(faxIconInfo, basicNavi);
                    SetBasicIconInfoFromXml(faxIconInfo, userNavi);

                    if (userNode.HasChildNodes)
                    {
                        foreach (XmlNode node in userNode.ChildNodes)
                        {
                            // Names are compared ordinally and case-sensitively; unknown child
                            // elements are skipped, and a field whose element has no leading text
                            // node keeps its default.
                            if (node.Name.Equals(OUTPUT_XMLNODE_FAX_NAME))
                            {
                                if (node.FirstChild is XmlText)
                                {
                                    XmlText xmlText = node.FirstChild as XmlText;
                                    faxIconInfo.FaxName = xmlText.Data;
                                }
                                continue;
                            }
                            if (node.Name.Equals(OUTPUT_XMLNODE_FAX_DEVICE))
                            {
                                if (node.FirstChild is XmlText)
                                {
                                    XmlText xmlText = node.FirstChild as XmlText;
                                    // Boolean.Parse accepts True or False in any letter case and
                                    // throws FormatException on other text; this method does not
                                    // catch it.
                                    faxIconInfo.IsDisplayStatus = Boolean.Parse(xmlText.Data);
                                }
                                continue;
                            }
                            if (node.Name.Equals(OUTPUT_XMLNODE_FAX_REMOTE))
                            {
                                if (node.FirstChild is XmlText)
                                {
                                    XmlText xmlText = node.FirstChild as XmlText;
                                    faxIconInfo.RemoteUI = xmlText.Data;
                                }
                                continue;
                            }
                            if (node.Name.Equals(OUTPUT_XMLNODE_FAX_SPECIFIED_FAX_SEND_TYPE))
                            {
                                if (node.FirstChild is XmlText)
                                {
                                    XmlText xmlText = node.FirstChild as XmlText;
                                    // Converting the text to a send type is left to
                                    // SetSpecifiedFaxSendType, the counterpart of
                                    // GetSpecifiedFaxSendTypeText used when saving.
                                    faxIconInfo.SetSpecifiedFaxSendType(xmlText.Data);
                                }
                                continue;
                            }
                            if (node.Name.Equals(OUTPUT_XMLNODE_FAX_USE_DEFAULT_FAX_ADDRESS))
                            {
                                XmlText xmlText = node.FirstChild as XmlText;

                                bool useDefaultFaxAddress = false;
                                // TryParse keeps the current value when the text is not a boolean,
                                // unlike the DeviceStatus branch.
                                if (Boolean.TryParse(xmlText.Data, out useDefaultFaxAddress))
                                {
                                    faxIconInfo.UseDefaultFaxAddress = useDefaultFaxAddress;
                                }
                                continue;
                            }
                            if (node.Name.Equals(OUTPUT_XMLNODE_FAX_DEFAULT_FAX_ADDRESS_LIST))
                            {
                                // An empty list element leaves the icon's existing address list as
                                // it is.
                                if (node.HasChildNodes == false)
                                {
                                    continue;
                                }
                                createDefaultFaxAddressList(faxIconInfo.DefaultFaxAddressList, node);
                            }
                        }
                    }
                }
                return faxIconInfo;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイコン情報をXMLに追加する
        /// </summary>
        /// <param name="addIconInfo">アイコン情報</param>
        /// <param name="userNavi">user情報Navi</param>
        /// <param name="basicNavi">基本情報Navi（使用しない）</param>
        public override void AddIcon(CDtOutputIconInfo addIconInfo, IXPathNavigable userNavi, IXPathNavigable basicNavi)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                var userNode = userNavi as XmlElement;
                var faxIconInfo = addIconInfo as CDtOutputFaxIconInfo;
                // User nodes that are not elements and icons of another type are ignored without
                // an error.
                if (userNode == null || faxIconInfo == null)
                {
                    return;
                }

                // Base fields are written before the fax fields, and each fax field goes through
                // SetNode under the element name that CreateIcon reads.
                SetXmlFromBasicIconInfo(addIconInfo, userNode);
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FAX_NAME, faxIconInfo.FaxName, userNode);
                // Booleans serialize as True or False, which both Boolean.Parse and
                // Boolean.TryParse read back.
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FAX_DEVICE, faxIconInfo.IsDisplayStatus.ToString(global::System.Globalization.CultureInfo.InvariantCulture), userNode);
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FAX_REMOTE, faxIconInfo.RemoteUI, userNode);

                string sendFaxTypeText = faxIconInfo.GetSpecifiedFaxSendTypeText();
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FAX_SPECIFIED_FAX_SEND_TYPE, sendFaxTypeText, userNode);
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FAX_USE_DEFAULT_FAX_ADDRESS, faxIconInfo.UseDefaultFaxAddress.ToString(), userNode);
                // The address list is rebuilt from scratch, so entries removed from the icon also
                // disappear from the XML.
                setDefaultFaxAddressListNode(faxIconInfo.DefaultFaxAddressList, userNode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アイコン情報をXMLに編集する
        /// </summary>
        /// <param name="editIconInfo">アイコン情報</param>
        /// <param name="userNavi">user情報Navi</param>
        public override void EditIcon(CDtOutputIconInfo editIconInfo, IXPathNavigable userNavi)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                var userNode = userNavi as XmlElement;
                var faxIconInfo = editIconInfo as CDtOutputFaxIconInfo;
                // EditIcon writes the same elements in the same order as AddIcon, so a change to
                // the saved format has to be made in both.
                if (userNode == null || faxIconInfo == null)
                {
                    return;
                }

                SetXmlFromBasicIconInfo(editIconInfo, userNode);
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FAX_NAME, faxIconInfo.FaxName, userNode);
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FAX_DEVICE, faxIconInfo.IsDisplayStatus.ToString(global::System.Globalization.CultureInfo.InvariantCulture), userNode);
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FAX_REMOTE, faxIconInfo.RemoteUI, userNode);

                string sendFaxTypeText = faxIconInfo.GetSpecifiedFaxSendTypeText();
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FAX_SPECIFIED_FAX_SEND_TYPE, sendFaxTypeText, userNode);
                CDtOutputBaseManager.SetNode(OUTPUT_XMLNODE_FAX_USE_DEFAULT_FAX_ADDRESS, faxIconInfo.UseDefaultFaxAddress.ToString(), userNode);
                setDefaultFaxAddressListNode(faxIconInfo.DefaultFaxAddressList, userNode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
