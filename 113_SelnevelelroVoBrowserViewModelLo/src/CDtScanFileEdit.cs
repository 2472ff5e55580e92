/*
 * Keeps the scanner's default settings in a per-user XML file and checks scan file names against a
 * forbidden-name list read from a second XML file. ReadXmlFile creates the settings file with
 * default values when it is missing, loads it and turns its attributes into a CDtScanParameters.
 * WriteXmlFile writes a CDtScanParameters back into the same elements. Both wrap file and XML
 * failures into CDtScanException, each with its own error code, and delete the settings file first
 * so the next read starts again from defaults. CheckScanFileNameString builds the forbidden-name
 * list on first use and keeps it in a static field for later calls.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Scan.Twain;
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.CommonUI.SettingDialog;
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// スキャン設定ダイアログのロジック実装以外のメソッドクラスです。
    /// </summary>
    public static class CDtScanFileEdit
    {
        #region メンバー

        /// <summary>
        /// ファイル名禁止リスト
        /// </summary>
        private static ArrayList s_restrictList = null;

        /// <summary>
        /// スキャンデフォルト設定 XML ファイルパス
        /// </summary>
        private static readonly string ScanSettinXmlFilePath;

        /// <summary>
        /// 作業フォルダ
        /// </summary>
        private static readonly string TemporaryFolderPath;

        /// <summary>
        /// ファイル名禁止 XML ファイルパス
        /// </summary>
        private static readonly string ScanNameRestrictXmlFilePath;

        #endregion

        #region static CDtScanFileEdit()
        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static CDtScanFileEdit()
        {
            // The app-data path and the folder name are concatenated as given, with no separator
            // inserted between them; only the folder and the file name are joined with
            // Path.DirectorySeparatorChar. An exception thrown in this static constructor would
            // surface as TypeInitializationException on every later use of the class.
            ScanSettinXmlFilePath = CDtBrowserApplicationPathManager.LocalUserNeutralAppDataPath
                + CDtBrowserDataFileConstants.SCAN_SETTING_XML_FOLDER_NAME
                + Path.DirectorySeparatorChar
                + CDtBrowserDataFileConstants.SCAN_SETTING_XML_FILE_NAME;
            // The work folder path ends with a separator, so a file name can be appended to
            // WorkFolderPath directly.
            TemporaryFolderPath = CIwAppEnvironment.GetLocalTempPath("Common")
                + Path.DirectorySeparatorChar
                + CDtBrowserDataFileConstants.SCAN_TEMPORARY_SAVE_FOLDER_NAME
                + Path.DirectorySeparatorChar;
            // The data folder constant and the file name are joined exactly as given, with no
            // separator added here.
            ScanNameRestrictXmlFilePath = CDtBrowserDataFileConstants.NEUTRAL_XML_DATA_FOLDER_PATH
                + CDtBrowserDataFileConstants.SCAN_FILE_RESTRICT_XML_FILE_NAME;
        }
        #endregion

        #region 用語定義

        #region Document ID

        #region CDtBrowserApp_STU_001「Browserスキャン設定 xmlファイル定義」
        /// <summary>
        /// ReadXmlFile, WriteXmlFile and createDefaultSettingFile all use these element and
        /// attribute names, so changing one changes the file format, and files already on disk
        /// would no longer match.
        /// </summary>
        private const string XML_ROOT_NODE_SCAN_SETTINGS = "ScanSettings";
        private const string XML_NODE_SCAN_SETTING = "ScanSetting";
        /// <summary>
        /// Each attribute of the ScanSetting element holds one CDtScanParameters property as text,
        /// with enum values stored by member name.
        /// </summary>
        public const string XML_ATTR_TWAIN_DRIVER_NAME = "TwainDriverName";
        public const string XML_ATTR_STORAGE_FORMAT = "StorageFormat";
        public const string XML_ATTR_DOCUMENT_NAME_TYPE = "DocumentNameType";
        public const string XML_ATTR_FILE_NAME = "FileName";
        public const string XML_ATTR_START_NUM = "StartNum";
        public const string XML_ATTR_IMAGE_ORDER = "ImageOrder";
        public const string XML_ATTR_SAVE_OPTION = "SaveOption";
        public const string XML_ATTR_SAVE_OPTION_PAGE_NUM = "SaveOptionPageNum";
        public const string XML_ATTR_IMAGE_ROTATE = "ImageRotate";
        /// <summary>
        /// ScanDetailSetting sits beside ScanSetting under the root and holds the SearchablePdf,
        /// Word and Excel child elements.
        /// </summary>
        private const string XML_NODE_SCAN_DETAIL_SETTING = "ScanDetailSetting";
        private const string XML_NODE_SEARCHABLE_PDF = "SearchablePdf";
        private const string XML_NODE_WORD = "Word";
        private const string XML_NODE_EXCEL = "Excel";
        #endregion

        #endregion

        #endregion // 用語定義

        #region 公開メソッド

        #region public static CDtScanParameters ReadXmlFile()
        /// <summary>
        /// スキャンデフォルト設定 XML ファイル読み込み
        /// </summary>
        public static CDtScanParameters ReadXmlFile()
        {
            // Everything in this try block runs under the catch clauses below, including the
            // default file creation. Each clause deletes the settings file and logs. The
            // CDtScanException clause rethrows unchanged, and the others wrap the error with codes
            // 010 to 016 under message id MG_IMP_0001.
            try
            {
                // ロガー_開始ログ出力
                CDtDefines.Logger.LogFunctionStart("CDtScanFileEdit." + CIwLogger.GetMethodName());

                // The parent folder is created up front because, when the file is missing, the
                // default file is written into it just below.
                DirectoryInfo parentDir = Directory.GetParent(ScanSettinXmlFilePath);
                if (!Directory.Exists(parentDir.FullName))
                {
                    CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", parentDir.FullName, "CDtScanFileEdit." + CIwLogger.GetMethodName());
                    Directory.CreateDirectory(parentDir.FullName);
                }

                // A missing file is replaced by one that holds the defaults before loading. On a
                // first run the load below therefore reads that new file rather than taking the
                // hard-coded branch.
                if (!File.Exists(ScanSettinXmlFilePath))
                {
                    //デフォルト設定xmlファイルの作成
                    createDefaultSettingFile(ScanSettinXmlFilePath);
                }

                //引数.スキャンデフォルト設定 XML ファイルパスのデフォルト設定XMLファイルを読み込む
                XmlDocument fileXmlDoc = new XmlDocument();
                // The branch that reads attributes runs when LoadXmlFile returns false, and the
                // hard-coded defaults are used when it returns true. This return value is used
                // only for that choice.
                Boolean resultLoad = new CDtXmlFileAccess().LoadXmlFile(ref fileXmlDoc, ScanSettinXmlFilePath);

                // These stay null when the document has no ScanDetailSetting node. The converters
                // below then receive null, the same input createDefaultSettingFile passes to get
                // defaults.
                XmlElement xePdfSetting = null;
                XmlElement xeWordSetting = null;
                XmlElement xeExcelSetting = null;
                CDtScanParameters scanParameters = new CDtScanParameters();
                //xmlファイルが存在した場合
                if (!resultLoad)
                {
                    // The root must have a ScanSetting child, since its attributes are read
                    // without a null check; GetAttribute returns an empty string for any attribute
                    // that is absent.
                    XmlElement docuemnt = fileXmlDoc.DocumentElement;
                    XmlElement xeScanSetting = docuemnt[XML_NODE_SCAN_SETTING];

                    string twainDriverName = xeScanSetting.GetAttribute(XML_ATTR_TWAIN_DRIVER_NAME);
                    string storageFormat = xeScanSetting.GetAttribute(XML_ATTR_STORAGE_FORMAT);
                    string documentNameType = xeScanSetting.GetAttribute(XML_ATTR_DOCUMENT_NAME_TYPE);
                    string fileName = xeScanSetting.GetAttribute(XML_ATTR_FILE_NAME);
                    string startNum = xeScanSetting.GetAttribute(XML_ATTR_START_NUM);
                    string imageOrder = xeScanSetting.GetAttribute(XML_ATTR_IMAGE_ORDER);
                    string saveOption = xeScanSetting.GetAttribute(XML_ATTR_SAVE_OPTION);
                    string saveOptionPageNum = xeScanSetting.GetAttribute(XML_ATTR_SAVE_OPTION_PAGE_NUM);
                    string imageRotate = xeScanSetting.GetAttribute(XML_ATTR_IMAGE_ROTATE);

                    scanParameters.TwainDriverName = twainDriverName;
                    // Enum.Parse matches member names case-sensitively and also accepts numeric
                    // strings, so StorageFormat="Binder" becomes DtStorageFormatType.Binder. An
                    // empty or unknown value throws ArgumentException, which none of the catch
                    // clauses below handle, so it leaves the method without the file being
                    // deleted.
                    scanParameters.StorageFormat = (DtStorageFormatType)Enum.Parse(typeof(DtStorageFormatType), storageFormat);
                    scanParameters.DocumentNameType
                        = (DtDocumentNameType)Enum.Parse(typeof(DtDocumentNameType), documentNameType);
                    // FileName, StartNum and SaveOptionPageNum are copied as strings, with no
                    // parsing or range check here.
                    scanParameters.FileName = fileName;
                    scanParameters.StartNum = startNum;
                    scanParameters.ImageOrder = (DtImageOrderType)Enum.Parse(typeof(DtImageOrderType), imageOrder);
                    scanParameters.SaveOption = (DtSaveOptionType)Enum.Parse(typeof(DtSaveOptionType), saveOption);
                    scanParameters.SaveOptionPageNum = saveOptionPageNum;
                    scanParameters.ImageRotate = (DtImageRotateType)Enum.Parse(typeof(DtImageRotateType), imageRotate);

                    // 高度設定のノード
                    XmlElement xeScanDetailSetting = docuemnt[XML_NODE_SCAN_DETAIL_SETTING];
                    // A file without the detail node still loads: the three detail elements stay
                    // null and get default settings below.
                    if (xeScanDetailSetting != null)
                    {
                        // When the detail node exists but one of these children is missing, the
                        // indexer returns null for that child alone.
                        xePdfSetting = xeScanDetailSetting[XML_NODE_SEARCHABLE_PDF];
                        xeWordSetting = xeScanDetailSetting[XML_NODE_WORD];
                        xeExcelSetting = xeScanDetailSetting[XML_NODE_EXCEL];
                    }
                }
                //存在しなかった場合
                else
                {
                    // These values differ from the file that createDefaultSettingFile writes in
                    // two places. That file stores an empty FileName and StartNum, while this
                    // branch uses "scan" and "0001".
                    scanParameters.TwainDriverName = "";
                    scanParameters.StorageFormat = DtStorageFormatType.Binder;
                    scanParameters.DocumentNameType = DtDocumentNameType.CurrentDate;
                    scanParameters.FileName = "scan";
                    scanParameters.StartNum = "0001";
                    scanParameters.ImageOrder = DtImageOrderType.FromFirst;
                    scanParameters.SaveOption = DtSaveOptionType.AllPage;
                    scanParameters.SaveOptionPageNum = "2";
                    scanParameters.ImageRotate = DtImageRotateType.NoRotate;
                }

                // 高度設定。XMLファイルからの取得に失敗した場合、デフォルトが返却される。
                scanParameters.SPdfSettingData =
                    CDtSPdfSettingXmlUtility.ConvertToSPdfSettingsData(DtSPdfConvertType.Scan, xePdfSetting);
                // Word and Excel go through the same converter and are told apart only by the
                // DtOOXmlConvertType value.
                scanParameters.WordSettingsData =
                    CDtOOXmlSettingXmlUtility.ConvertToOOXmlSettingsData(DtOOXmlConvertType.Word, xeWordSetting);
                scanParameters.ExcelSettingsData =
                    CDtOOXmlSettingXmlUtility.ConvertToOOXmlSettingsData(DtOOXmlConvertType.Excel, xeExcelSetting);

                // 作業フォルダ
                scanParameters.WorkFolderPath = TemporaryFolderPath;
                // WorkFolderPath is set the same way on both branches, and it is identical for
                // every call because TemporaryFolderPath is fixed when the class is initialized.
                return scanParameters;
            }
            catch (CDtScanException e)
            {
                // This clause also catches the CDtScanException thrown by
                // createDefaultSettingFile, so a half-written default file is deleted and rebuilt
                // on the next call; throw; keeps the original stack trace and error code.
                XmlFileDelete();
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (System.UnauthorizedAccessException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[010]
                string errorCode = CDtScanException.GetErrorCode("010", DtScanErrorMessageType.E1);
                // GetErrorCode turns the local number 010 into an error code. That code supplies
                // the module id and is passed along with the shared message id MG_IMP_0001; only
                // the number differs between the clauses of this method.
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (PathTooLongException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[011]
                string errorCode = CDtScanException.GetErrorCode("011", DtScanErrorMessageType.E1);
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (DirectoryNotFoundException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[012]
                string errorCode = CDtScanException.GetErrorCode("012", DtScanErrorMessageType.E1);
                // DirectoryNotFoundException and PathTooLongException derive from IOException, so
                // their clauses have to stay above the IOException clause; C# rejects a catch
                // clause that an earlier one already covers.
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (IOException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[013]
                string errorCode = CDtScanException.GetErrorCode("013", DtScanErrorMessageType.E1);
                // This clause receives every IOException that the two subclass clauses above did
                // not match.
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (XmlException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[014]
                string errorCode = CDtScanException.GetErrorCode("014", DtScanErrorMessageType.E1);
                // An XmlException reaching this point deletes the settings file, so the next call
                // recreates it with defaults instead of failing again on the same content.
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (NotSupportedException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[015]
                string errorCode = CDtScanException.GetErrorCode("015", DtScanErrorMessageType.E1);
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (System.Security.SecurityException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[016]
                string errorCode = CDtScanException.GetErrorCode("016", DtScanErrorMessageType.E1);
                // SecurityException is the last clause; any exception type not listed here passes
                // through with only the end log written.
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);
            }
            finally
            {
                // ロガー_終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtScanFileEdit." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region public static void WriteXmlFile(CDtScanParameters i_scanParameters)
        /// <summary>
        /// スキャンデフォルト設定 XML ファイル書き込み
        /// </summary>
        /// <param name="i_scanParameters">スキャン情報</param>
        public static void WriteXmlFile(CDtScanParameters i_scanParameters)
        {
            // This method only updates an existing file. No default file is created here, and when
            // LoadXmlFile returns true it returns without saving anything. Failures delete the
            // settings file and are wrapped with codes 020 to 027.
            try
            {
                // ロガー_開始ログ出力
                CDtDefines.Logger.LogFunctionStart("CDtScanFileEdit." + CIwLogger.GetMethodName());

                // ValidateArgument is reached only for a null argument, and its result replaces
                // i_scanParameters before any property is read.
                if (i_scanParameters == null)
                {
                    // 引数.スキャン情報
                    i_scanParameters = CDtBrowserUtility.ValidateArgument<CDtScanParameters>(i_scanParameters, "i_scanParameters");
                }

                //スキャン情報を適切に変換(modelよりVal取得)
                string twainDriverName = i_scanParameters.TwainDriverName;
                // Enum ToString gives the member name; for example, DtImageRotateType.NoRotate
                // becomes "NoRotate", the text that Enum.Parse in ReadXmlFile turns back into the
                // same value.
                string storageFormat = i_scanParameters.StorageFormat.ToString();
                string documentNameType = i_scanParameters.DocumentNameType.ToString();
                string fileName = i_scanParameters.FileName;
                string startNum = i_scanParameters.StartNum;
                string imageOrder = i_scanParameters.ImageOrder.ToString();
                string saveOption = i_scanParameters.SaveOption.ToString();
                string saveOptionPageNum = i_scanParameters.SaveOptionPageNum;
                string imageRotate = i_scanParameters.ImageRotate.ToString();



                //引数.スキャンデフォルト設定 XML ファイルパスのデフォルト設定XMLファイルを読み込む
                XmlDocument fileXmlDoc = new XmlDocument();
                CDtXmlFileAccess access = new CDtXmlFileAccess();
                // This uses the same convention as ReadXmlFile: a false result is taken to mean a
                // loaded document.
                if (!access.LoadXmlFile(ref fileXmlDoc, ScanSettinXmlFilePath))
                {
                    // The root must already contain ScanSetting, because its attributes are set in
                    // place and the element is never created here.
                    XmlNode xmlNode = fileXmlDoc.DocumentElement;
                    //リターンパラメータとコントロールの値を比較して、異なるattributeは、更新する
                    XmlElement xeScanSetting = xmlNode[XML_NODE_SCAN_SETTING];
                    // Every attribute is set unconditionally, which overwrites the stored value
                    // whether or not it changed.
                    xeScanSetting.SetAttribute(XML_ATTR_TWAIN_DRIVER_NAME, twainDriverName);
                    xeScanSetting.SetAttribute(XML_ATTR_STORAGE_FORMAT, storageFormat);
                    xeScanSetting.SetAttribute(XML_ATTR_DOCUMENT_NAME_TYPE, documentNameType);
                    xeScanSetting.SetAttribute(XML_ATTR_FILE_NAME, fileName);
                    xeScanSetting.SetAttribute(XML_ATTR_START_NUM, startNum);
                    xeScanSetting.SetAttribute(XML_ATTR_IMAGE_ORDER, imageOrder);
                    xeScanSetting.SetAttribute(XML_ATTR_SAVE_OPTION, saveOption);
                    xeScanSetting.SetAttribute(XML_ATTR_SAVE_OPTION_PAGE_NUM, saveOptionPageNum);
                    xeScanSetting.SetAttribute(XML_ATTR_IMAGE_ROTATE, imageRotate);

                    // 高度設定
                    XmlElement xeScanDetailSetting = xmlNode[XML_NODE_SCAN_DETAIL_SETTING];
                    XmlElement xePdfSetting = null;
                    XmlElement xeWordSetting = null;
                    XmlElement xeExcelSetting = null;

                    // ノードがない場合は作成
                    if (xeScanDetailSetting == null)
                    {
                        // A file without ScanDetailSetting gets the whole subtree appended after
                        // the existing nodes, with empty SearchablePdf, Word and Excel elements
                        // for the converters to fill.
                        xeScanDetailSetting = fileXmlDoc.CreateElement(XML_NODE_SCAN_DETAIL_SETTING);
                        xmlNode.AppendChild(xeScanDetailSetting);
                        xePdfSetting = fileXmlDoc.CreateElement(XML_NODE_SEARCHABLE_PDF);
                        xeScanDetailSetting.AppendChild(xePdfSetting);
                        xeWordSetting = fileXmlDoc.CreateElement(XML_NODE_WORD);
                        xeScanDetailSetting.AppendChild(xeWordSetting);
                        xeExcelSetting = fileXmlDoc.CreateElement(XML_NODE_EXCEL);
                        xeScanDetailSetting.AppendChild(xeExcelSetting);
                    }
                    // ノードがある場合はノードを取得
                    else
                    {
                        // If the detail node exists but one of its children is missing, the
                        // indexer returns null, and that null is passed on to ConvertToXmlElement
                        // as it stands.
                        xePdfSetting = xeScanDetailSetting[XML_NODE_SEARCHABLE_PDF];
                        xeWordSetting = xeScanDetailSetting[XML_NODE_WORD];
                        xeExcelSetting = xeScanDetailSetting[XML_NODE_EXCEL];
                    }

                    // The converters write the three settings objects into these elements in
                    // place, so the single save below stores them together with the ScanSetting
                    // attributes.
                    CDtSPdfSettingXmlUtility.ConvertToXmlElement(i_scanParameters.SPdfSettingData, xePdfSetting);
                    CDtOOXmlSettingXmlUtility.ConvertToXmlElement(DtOOXmlConvertType.Word, i_scanParameters.WordSettingsData, xeWordSetting);
                    CDtOOXmlSettingXmlUtility.ConvertToXmlElement(DtOOXmlConvertType.Excel, i_scanParameters.ExcelSettingsData, xeExcelSetting);

                    // The document is saved once, after every change has been made, to the same
                    // path it was loaded from.
                    access.SaveXmlFile(fileXmlDoc, ScanSettinXmlFilePath);
                }
                return;
            }
            catch (XmlException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[020]
                string errorCode = CDtScanException.GetErrorCode("020", DtScanErrorMessageType.E1);
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);
            }
            catch (PathTooLongException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[021]
                string errorCode = CDtScanException.GetErrorCode("021", DtScanErrorMessageType.E1);
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (DirectoryNotFoundException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[022]
                string errorCode = CDtScanException.GetErrorCode("022", DtScanErrorMessageType.E1);
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (System.UnauthorizedAccessException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[023]
                string errorCode = CDtScanException.GetErrorCode("023", DtScanErrorMessageType.E1);
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (FileNotFoundException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[024]
                string errorCode = CDtScanException.GetErrorCode("024", DtScanErrorMessageType.E1);
                // FileNotFoundException is another IOException subclass and must stay above the
                // IOException clause, for the same reason as in ReadXmlFile. Its code 024 has no
                // counterpart in the read codes.
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (IOException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[025]
                string errorCode = CDtScanException.GetErrorCode("025", DtScanErrorMessageType.E1);
                // This clause receives every IOException not matched by the three subclass clauses
                // above.
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (NotSupportedException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[026]
                string errorCode = CDtScanException.GetErrorCode("026", DtScanErrorMessageType.E1);
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (System.Security.SecurityException e)
            {
                //xmlファイル削除
                XmlFileDelete();
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[027]
                string errorCode = CDtScanException.GetErrorCode("027", DtScanErrorMessageType.E1);
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            finally
            {
                // ロガー_終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtScanFileEdit." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region public static void XmlFileDelete()
        /// <summary>
        /// スキャンデフォルト設定XMLファイル削除
        /// </summary>
        public static void XmlFileDelete()
        {
            // Deletion errors of the listed types are logged and swallowed, so the catch clauses
            // above can call this without having their own exception replaced. File.Delete does
            // not throw when the file alone is absent, only when its folder is missing.
            try
            {
                // ロガー_開始ログ出力
                CDtDefines.Logger.LogFunctionStart("CDtScanFileEdit." + CIwLogger.GetMethodName());

                CDtDefines.Logger.LogComment(15, "DeleteFile:{0} at {1}", ScanSettinXmlFilePath, "CDtScanFileEdit." + CIwLogger.GetMethodName());
                File.Delete(ScanSettinXmlFilePath);

            }
            catch (DirectoryNotFoundException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (PathTooLongException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            catch (IOException ex)
            {
                // PathTooLongException and DirectoryNotFoundException must stay ahead of this
                // clause because both derive from IOException.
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
            finally
            {
                // ロガー_終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtScanFileEdit." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region public static void CreateScanRestrictList()
        /// <summary>
        /// スキャンファイル名禁止リスト作成
        /// </summary>
        public static void CreateScanRestrictList()
        {
            // This method has no catch clause, so exceptions raised while reading the restrict
            // file propagate to the caller.
            XmlDocument scanRestrictXmlDoc = readScanNameRestrict();
            XmlNode formatNode = null;
            XmlNode docScanRestrict = scanRestrictXmlDoc.DocumentElement;
            // With no root element, the method returns without assigning s_restrictList, which
            // leaves it at whatever value it held before.
            if (docScanRestrict != null)
            {
                // Only the first direct child of the root named fileName is used, and the name
                // match is case-sensitive.
                foreach (XmlNode xml in docScanRestrict.ChildNodes)
                {
                    if (xml.Name == "fileName")
                    {
                        formatNode = xml;
                        break;
                    }
                }
                // The list is replaced as soon as a root exists. A root without a fileName node
                // therefore yields an empty list, which is kept for every later call and forbids
                // nothing.
                s_restrictList = new ArrayList();

                if (formatNode != null)
                {
                    // The loop casts each child of fileName to XmlElement, so a comment or text
                    // node directly under fileName throws InvalidCastException.
                    foreach (XmlElement xe in formatNode)
                    {
                        if (xe.Name.Equals("format"))
                        {
                            // Only format elements whose type attribute is exactly perf are
                            // collected, and a missing type reads as an empty string and is
                            // skipped. For example, format type="perf" with inner text abc adds
                            // "abc" to the list.
                            if (xe.GetAttribute("type").Equals("perf"))
                            {
                                s_restrictList.Add(xe.InnerText);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region public static Boolean XmlFileCheck()
        /// <summary>
        /// デフォルト設定値XMLファイル有無確認
        /// </summary>
        public static Boolean XmlFileCheck()
        {
            // This reports only whether the settings file exists, not whether it can be loaded or
            // parsed.
            if (!File.Exists(ScanSettinXmlFilePath))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region public static Boolean CheckScanFileNameString(string i_fileName)
        /// <summary>
        /// スキャンファイル名禁止対象文字列の判定
        /// </summary>
        /// <param name="i_fileName">判定文字列</param>
        public static Boolean CheckScanFileNameString(string i_fileName)
        {
            try
            {
                // ロガー_開始ログ出力
                CDtDefines.Logger.LogFunctionStart("CDtScanFileEdit." + CIwLogger.GetMethodName());


                // The list is shared static state built on first use and then reused; it is not
                // reloaded when the restrict file changes later.
                if (s_restrictList == null)
                {
                    CreateScanRestrictList();
                }

                // Without a loaded list no name is forbidden. The build is tried again next call.
                if (s_restrictList == null)
                {
                    return true;
                }

                // The whole name is compared, not a substring. With the list holding "abc", the
                // input "ABC" returns false because OrdinalIgnoreCase ignores case, while "abc1"
                // returns true.
                foreach (string restrictName in s_restrictList)
                {

                    if (String.Compare(i_fileName, restrictName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // A false result means the name is forbidden, and a true result means it
                        // is allowed.
                        return false;
                    }

                }

                // A null i_fileName compares unequal to every entry and therefore reaches this
                // line and returns true.
                return true;
            }
            finally
            {
                // ロガー_終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtScanFileEdit." + CIwLogger.GetMethodName());
            }
        }


        #endregion

        #endregion

        #region プライベートメソッド

        #region private static void createDefaultSettingFile(string i_xmlFilePath)
        /// <summary>
        /// デフォルト設定xmlファイルの作成
        /// </summary>
        /// <param name="i_xmlFilePath">xmlファイルパス</param>
        private static void createDefaultSettingFile(string i_xmlFilePath)
        {
            // The whole default document is built in memory and saved in one call. Errors are
            // wrapped with codes 030 to 033 without deleting anything here; ReadXmlFile's
            // CDtScanException clause then deletes the file.
            try
            {
                //ロガー_開始ログ出力
                CDtDefines.Logger.LogLocalFunctionStart("CDtScanFileEdit." + CIwLogger.GetMethodName());

                XmlDocument settingXmlDoc = new XmlDocument();

                //XMLファイル作成

                //xml宣言ノード
                XmlDeclaration xmlDeclaration = settingXmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                settingXmlDoc.AppendChild(xmlDeclaration);

                //[ScanSettings]ノード 作成
                XmlElement xeScanSettings = settingXmlDoc.CreateElement(XML_ROOT_NODE_SCAN_SETTINGS);
                xeScanSettings.SetAttribute("xmlns", "");
                settingXmlDoc.AppendChild(xeScanSettings);

                //[ScanSetting]ノード 作成
                XmlElement xeScanSetting = settingXmlDoc.CreateElement(XML_NODE_SCAN_SETTING);
                // Enum attributes are written as the member names that ReadXmlFile parses back.
                // FileName and StartNum are written empty, so a freshly created file yields empty
                // values for both.
                xeScanSetting.SetAttribute(XML_ATTR_TWAIN_DRIVER_NAME, "");
                xeScanSetting.SetAttribute(XML_ATTR_STORAGE_FORMAT, "Binder");
                xeScanSetting.SetAttribute(XML_ATTR_DOCUMENT_NAME_TYPE, "CurrentDate");
                xeScanSetting.SetAttribute(XML_ATTR_FILE_NAME, "");
                xeScanSetting.SetAttribute(XML_ATTR_START_NUM, "");
                xeScanSetting.SetAttribute(XML_ATTR_IMAGE_ORDER, "FromFirst");
                xeScanSetting.SetAttribute(XML_ATTR_SAVE_OPTION, "AllPage");
                xeScanSetting.SetAttribute(XML_ATTR_SAVE_OPTION_PAGE_NUM, "2");
                xeScanSetting.SetAttribute(XML_ATTR_IMAGE_ROTATE, "NoRotate");
                xeScanSettings.AppendChild(xeScanSetting);

                // 高度設定
                XmlElement xeScanDetailSetting = settingXmlDoc.CreateElement(XML_NODE_SCAN_DETAIL_SETTING);
                // The detail elements start empty and are filled below, which gives the file the
                // shape that WriteXmlFile expects when it looks them up.
                xeScanSettings.AppendChild(xeScanDetailSetting);
                XmlElement xePdfSetting = settingXmlDoc.CreateElement(XML_NODE_SEARCHABLE_PDF);
                xeScanDetailSetting.AppendChild(xePdfSetting);
                XmlElement xeWordSetting = settingXmlDoc.CreateElement(XML_NODE_WORD);
                xeScanDetailSetting.AppendChild(xeWordSetting);
                XmlElement xeExcelSetting = settingXmlDoc.CreateElement(XML_NODE_EXCEL);
                xeScanDetailSetting.AppendChild(xeExcelSetting);

                // デフォルト値を取得して書き戻す
                CDtSPdfSettingsData pdfSettings = CDtSPdfSettingXmlUtility.ConvertToSPdfSettingsData(DtSPdfConvertType.Scan, null);
                // Passing null to the converters gives the default settings, which
                // ConvertToXmlElement then writes into the new empty elements. The stored detail
                // defaults therefore come from the same source that ReadXmlFile falls back to.
                CDtOOXmlSettingsData wordSettings = CDtOOXmlSettingXmlUtility.ConvertToOOXmlSettingsData(DtOOXmlConvertType.Word, null);
                CDtOOXmlSettingsData excelSettings = CDtOOXmlSettingXmlUtility.ConvertToOOXmlSettingsData(DtOOXmlConvertType.Excel, null);
                CDtSPdfSettingXmlUtility.ConvertToXmlElement(pdfSettings, xePdfSetting);
                CDtOOXmlSettingXmlUtility.ConvertToXmlElement(DtOOXmlConvertType.Word, wordSettings, xeWordSetting);
                CDtOOXmlSettingXmlUtility.ConvertToXmlElement(DtOOXmlConvertType.Excel, excelSettings, xeExcelSetting);

                //設定xmlファイルの保存
                CDtXmlFileAccess access = new CDtXmlFileAccess();
                // The extra false argument is passed only on this first save; WriteXmlFile calls
                // the two-argument form.
                access.SaveXmlFile(settingXmlDoc, i_xmlFilePath, false);

                return;
            }
            catch (System.UnauthorizedAccessException e)
            {
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[030]
                string errorCode = CDtScanException.GetErrorCode("030", DtScanErrorMessageType.E1);
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (IOException e)
            {
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[031]
                string errorCode = CDtScanException.GetErrorCode("031", DtScanErrorMessageType.E1);
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (System.Security.SecurityException e)
            {
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[032]
                string errorCode = CDtScanException.GetErrorCode("032", DtScanErrorMessageType.E1);
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            catch (InvalidOperationException e)
            {
                //ロガー出力（エラー）
                CDtDefines.Logger.LogErrorException(e);
                //取込み処理中にエラーが発生しました。[033]
                string errorCode = CDtScanException.GetErrorCode("033", DtScanErrorMessageType.E1);
                // InvalidOperationException is caught only in this method, under code 033. Like
                // the other wrapped errors, it reaches ReadXmlFile as a CDtScanException.
                throw new CDtScanException(
                    CDtScanException.GetErrorMessage("MG_IMP_0001", errorCode),
                    e,
                    CDtScanException.GetModuleId(errorCode),
                    errorCode);

            }
            finally
            {
                //ロガー_終了ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd("CDtScanFileEdit." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #region static private XmlDocument readScanNameRestrict()
        /// <summary>
        /// scanNameRestrict読み込み
        /// </summary>
        static private XmlDocument readScanNameRestrict()
        {
            // Unlike the settings file, no default restrict file is created when it is missing.
            try
            {
                // ロガー_開始ログ出力
                CDtDefines.Logger.LogFunctionStart("CDtScanFileEdit." + CIwLogger.GetMethodName());
                //ファイル名禁止 XML ファイルを読み込む
                XmlDocument fileXmlDoc = new XmlDocument();
                // The load result is ignored and the document is returned in every case;
                // CreateScanRestrictList checks DocumentElement for null instead. With no catch
                // clause, load exceptions reach the caller after the end log is written.
                Boolean loadResult = new CDtXmlFileAccess().LoadXmlFile(ref fileXmlDoc, ScanNameRestrictXmlFilePath);
                return fileXmlDoc;
            }
            finally
            {
                // ロガー_終了ログ出力
                CDtDefines.Logger.LogFunctionEnd("CDtScanFileEdit." + CIwLogger.GetMethodName());
            }

        }
        #endregion

        #endregion
    }
}
