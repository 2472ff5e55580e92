/*
 * Supplies the Excel-specific values that the CDtExportOOXmlProcessor base class reads through
 * overridden properties: message IDs for export and range errors, title and filter IDs for the
 * save dialog, texts for the progress dialog, the error code, the OOXML conversion type and the
 * location of the settings file. Apart from these overrides it adds nothing, and its public
 * constructor passes the window and document model straight to the base class.
 */
using System.IO;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    using iW.Common.Library.Data;
    using elroVo.CommonUI.SettingDialog;
    using elroVo.DocumentModel.DesktopDocumentModel;

    /// <summary>
    /// Excel出力に必要な情報と制御を保持するクラス
    /// </summary>
    /// <vm version="1.0.1">2015/12/12</vm>
    internal class CDtExportExcelProcessor : CDtExportOOXmlProcessor
    {
        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtExportExcelProcessor";

        /// <summary>
        /// 出力エラーが起こったことを表すエラーメッセージID
        /// </summary>
        private const string COMMON_EXPORT_ERROR_MESSAGE_ID = "MG_ITE_0198";

        /// <summary>
        /// 出力範囲が不正であることを表すエラーメッセージID
        /// </summary>
        private const string OUTPUT_RANGE_ERROR_MESSAGE_ID = "MG_ITE_0197";

        /// <summary>
        /// 保存先を選択するダイアログのタイトルに用いる文字列ID
        /// </summary>
        private const string EXPORT_DIALOG_TITLE_ID = "GL_ITE_1016_0021";

        /// <summary>
        /// 保存先を選択するダイアログのフィルタに用いる文字列ID
        /// </summary>
        private const string EXPORT_DIALOG_FILTER_ID = "GL_ITE_1016_0020";

        /// <summary>
        /// 出力ダイアログのタイトルに用いる文字列ID
        /// </summary>
        private const string EXPORTING_DIALOG_TITLE_ID = "GL_ITE_1031_0001";

        /// <summary>
        /// 出力中ダイアログの補足情報用文字列ID
        /// </summary>
        private const string EXPORTING_TEXT_ID = "GL_ITE_1031_0002";

        /// <summary>
        /// OCR実行中中ダイアログの補足情報用文字列ID
        /// </summary>
        private const string RUNNING_OCR_TEXT_ID = "GL_ITE_1031_0003";

        /// <summary>
        /// Excel出力設定ファイル名
        /// </summary>
        private const string EXCEL_SETTING_FILE_NAME = "ExcelSetting.xml";

        /// <summary>
        /// Excel出力設定ファイルフルパス
        /// </summary>
        private static readonly string s_excelSettingsFileFullPath = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Neutral), EXCEL_SETTING_FILE_NAME);

        /// <summary>
        /// 出力エラーが起こったことを表すエラーメッセージID
        /// </summary>
        protected override string CommonExportErrorMessageID
        {
            // Returns a resource ID string, not the message text itself.
            get { return COMMON_EXPORT_ERROR_MESSAGE_ID; }
        }

        /// <summary>
        /// 出力範囲が不正であることを表すエラーメッセージID
        /// </summary>
        protected override string OutputRangeErrorMessageID
        {
            // Likewise a resource ID, used for the range error rather than a general failure.
            get { return OUTPUT_RANGE_ERROR_MESSAGE_ID; }
        }

        /// <summary>
        /// Excelエラーコード
        /// </summary>
        protected override CDtDefines.DtErrorCode ExportErrorCode
        {
            // The error code that stands for a failed Excel export.
            get { return CDtDefines.DtErrorCode.ExportExcelError; }
        }

        /// <summary>
        /// 出力設定画面の種別
        /// </summary>
        protected override DtOOXmlConvertType ConvertType
        {
            // Selects the Excel variant of the OOXML output settings.
            get { return DtOOXmlConvertType.Excel; }
        }

        /// <summary>
        /// 保存先を選択するダイアログのタイトルに用いる文字列ID
        /// </summary>
        protected override string ExportDialogTitleID
        {
            // Like TitleId in CDtSaveFileDialogData, the title and filter values are resource
            // keys, not display text.
            get { return EXPORT_DIALOG_TITLE_ID; }
        }

        /// <summary>
        /// 保存先を選択するダイアログのフィルタに用いる文字列ID
        /// </summary>
        protected override string ExportDialogFilterID
        {
            get { return EXPORT_DIALOG_FILTER_ID; }
        }

        /// <summary>
        /// 出力ダイアログのタイトルに用いる文字列ID
        /// </summary>
        protected override string ExportingDialogTitleID
        {
            // Three IDs for the progress dialog follow: its title, the text shown while exporting,
            // and the text shown while OCR runs.
            get { return EXPORTING_DIALOG_TITLE_ID; }
        }

        /// <summary>
        /// 出力中ダイアログの補足情報用文字列ID
        /// </summary>
        protected override string ExportingTextID
        {
            get { return EXPORTING_TEXT_ID; }
        }

        /// <summary>
        /// OCR実行中中ダイアログの補足情報用文字列ID
        /// </summary>
        protected override string RunningOCRTextID
        {
            get { return RUNNING_OCR_TEXT_ID; }
        }

        /// <summary>
        /// Excel出力設定ファイルフルパス
        /// </summary>
        protected override string SettingsFileFullPath
        {
            // The path is built once, when the type is initialized, from the neutral-locale local
            // application data folder for IntegrateEditor joined with ExcelSetting.xml.
            get { return s_excelSettingsFileFullPath; }
        }

        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        private CDtExportExcelProcessor()
        {
        }

        /// <summary>
        /// コンストラクタ(Publicメソッド)
        /// </summary>
        /// <param name="i_mainWindow">メインウィンドウ</param>
        /// <param name="i_desktopDocumentModel">ドキュメントモデル</param>
        public CDtExportExcelProcessor(Window i_mainWindow, CDtDesktopDocumentModel i_desktopDocumentModel)
            : base(i_mainWindow, i_desktopDocumentModel)
        {
        }
    }
}
