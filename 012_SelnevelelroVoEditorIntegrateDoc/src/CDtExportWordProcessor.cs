/*
 * Word variant of the OOXml export processor. It supplies fixed message and resource IDs, the Word
 * conversion type and the settings file path, and leaves the export flow to its base classes.
 */
using System.Windows;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.CommonUI.SettingDialog;
using System.IO;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Editor.Integrate.DocumentOutput
{
    /// <summary>
    /// Word形式のEDOCファイルへの出力を行うProcessor
    /// </summary>
    internal class CDtExportWordProcessor : CDtExportOOXmlProcessor
    {
        #region プロパティ
        /// <summary>エクスポート常用データ作成エラー</summary>
        protected override CDtDefines.DtErrorCode ExportErrorCode
        {
            // Used by the base class, with module "IDO", as the error code for Word export
            // failures without their own code.
            get { return CDtDefines.DtErrorCode.ExportWordError; }
        }

        /// <summary>共通エクスポートエラー メッセージID</summary>
        protected override string CommonExportErrorMessageID
        {
            // Common message for Word export failures, shown by the base class's fallback cases.
            get { return "MG_ITE_0196"; }
        }

        /// <summary>出力範囲が不正な時のエラーメッセージID</summary>
        protected override string OutputRangeErrorMessageID
        {
            // Shown when the requested page range is invalid but not an empty chapter.
            get { return "MG_ITE_0197"; }
        }

        /// <summary>保存ファイルダイアログタイトルID</summary>
        protected override string ExportDialogTitleID
        {
            get { return "GL_ITE_1016_0011"; }
        }

        /// <summary>保存ファイルダイアログフィルタID</summary>
        protected override string ExportDialogFilterID
        {
            get { return "GL_ITE_1016_0010"; }
        }

        /// <summary>出力中ダイアログタイトルID</summary>
        protected override string ExportingDialogTitleID
        {
            get { return "GL_ITE_1027_0001"; }
        }

        /// <summary>出力中メッセージID</summary>
        protected override string ExportingTextID
        {
            get { return "GL_ITE_1027_0002"; }
        }

        /// <summary>OCR実行中を示すメッセージID</summary>
        protected override string RunningOCRTextID
        {
            get { return "GL_ITE_1027_0003"; }
        }

        /// <summary>環境設定ファイルのパス</summary>
        protected override string SettingsFileFullPath
        {
            get
            {
                // Computed once when the type is initialized, so every instance shares one path:
                // `WordSetting.xml` in the local app data folder for "IntegrateEditor" and the
                // current locale.
                return s_wordSettingsFileFullPath;
            }
        }

        /// <summary>出力ファイルの変換形式</summary>
        protected override DtOOXmlConvertType ConvertType
        {
            // Selects Word as the target format for the OOXml conversion done by the base class.
            get { return DtOOXmlConvertType.Word; }
        }
        #endregion
        #region コンストラクタ

        /// <summary>プロセッサの初期化</summary>
        private CDtExportWordProcessor()
            : base()
        {
        }

        /// <summary>プロセッサのインスタンスを作成する</summary>
        /// <param name="i_mainWindow">メインウィンドウへの参照</param>
        /// <param name="i_desktopDocumentModel">対象を示すCDtDesktopDocumentModel</param>
        public CDtExportWordProcessor(Window i_mainWindow, CDtDesktopDocumentModel i_desktopDocumentModel)
            : base(i_mainWindow, i_desktopDocumentModel)
        {
        }
        #endregion

        #region フィールド

        /// <summary>
        /// WORD設定ファイル名
        /// </summary>
        private const string WORD_SETTING_FILE_NAME = "WordSetting.xml";

        /// <summary>
        /// 環境設定ファイルパス取得
        /// </summary>
        private static readonly string s_wordSettingsFileFullPath = Path.Combine(
            CIwAppEnvironment.GetLocalAppDataPath(
                "IntegrateEditor",
                LocaleType.Current),
            WORD_SETTING_FILE_NAME);
        #endregion


    }
}
