/*
 * Reads and writes the user's tray settings as XML through XmlSerializer at a path shared by all
 * instances. The constructor makes sure the folder exists. ReadSettingInfo returns defaults for a
 * missing or unparsable file, so it never returns null. SaveSettingInfo copies the caller's values
 * into a fresh object, leaves out the inherited printer monitor section unless asked to keep it,
 * and overwrites the file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// プリンタモニタの利用者設定ファイル（PrinterMonitorSetting.xml）を読み書きするクラス
    /// </summary>
    /// <remarks>
    /// The file sits in the user's local TaskTray folder. A missing or unreadable file reads as the defaults of
    /// a new CDtTaskTraySettingInfo.
    /// </remarks>
    public class CDtSettingInfoHandler
    {
        #region 定数

        /// <summary>設定ファイル名</summary>
        public const string SETTING_FILE_NAME = "PrinterMonitorSetting.xml";

        /// <summary>モジュールID</summary>
        private const string s_moduleId = "TPM";

        #endregion

        #region メンバ変数

        /// <summary>ロガー</summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <summary>設定ファイルのフォルダ</summary>
        private static readonly string SETTING_FILE_DIRECTORYPATH = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Neutral) + "\\";

        /// <summary>設定ファイルのパス</summary>
        private static string s_settingFilePath = SETTING_FILE_DIRECTORYPATH + SETTING_FILE_NAME;

        #endregion

        #region プロパティ

        /// <summary>
        /// 設定ファイルのパス
        /// </summary>
        public static string SettingFilePath
        {
            get { return s_settingFilePath; }
            // A new path applies to every instance. SaveSettingInfo creates its own folder, so a
            // path set after construction still saves.
            set { s_settingFilePath = value; }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ（設定ファイルのフォルダがなければ作る）
        /// </summary>
        public CDtSettingInfoHandler()
        {
            // Path.GetDirectoryName gives null or empty for a bare file name or a root, and then
            // nothing is created.
            string directory = Path.GetDirectoryName(s_settingFilePath);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 設定を読み込む
        /// </summary>
        /// <returns>設定（ファイルがない、または読めない場合は既定値）</returns>
        public CDtTaskTraySettingInfo ReadSettingInfo()
        {
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "path=[{0}]", s_settingFilePath);

                // A missing file is not an error; the first run simply reads the defaults.
                if (!File.Exists(s_settingFilePath))
                {
                    return new CDtTaskTraySettingInfo();
                }

                XmlSerializer serializer = new XmlSerializer(typeof(CDtTaskTraySettingInfo));
                // FileShare.Read lets other readers open the file at the same time but keeps
                // writers out while it is read.
                using (FileStream stream = new FileStream(s_settingFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // XmlSerializer throws InvalidOperationException for XML it cannot read, which
                    // is the only failure turned into defaults. A failure to open the file goes to
                    // the caller.
                    CDtTaskTraySettingInfo settingInfo = serializer.Deserialize(stream) as CDtTaskTraySettingInfo;
                    // A null result also falls back to defaults, so callers never get null.
                    return settingInfo ?? new CDtTaskTraySettingInfo();
                }
            }
            catch (InvalidOperationException ex)
            {
                // A file that is not a settings document reads as the defaults; the next save replaces it.
                s_logger.LogErrorException(ex);
                return new CDtTaskTraySettingInfo();
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 設定を保存する（旧バージョンから引き継いだプリンタモニタ設定は書かない）
        /// </summary>
        /// <param name="i_settingInfo">設定</param>
        public void SaveSettingInfo(CDtTaskTraySettingInfo i_settingInfo)
        {
            SaveSettingInfo(i_settingInfo, false);
        }

        /// <summary>
        /// 設定を保存する
        /// </summary>
        /// <param name="i_settingInfo">設定</param>
        /// <param name="i_isSavePrinterMonitorInfo">
        /// 旧バージョンから引き継いだプリンタモニタ設定も書くか（アップグレード時 true。起動時に取り込んだ後は false で書いて消す）
        /// </param>
        public void SaveSettingInfo(CDtTaskTraySettingInfo i_settingInfo, bool i_isSavePrinterMonitorInfo)
        {
            // Checked before the logging block, so a null argument throws without writing start or
            // end log lines.
            if (i_settingInfo == null)
            {
                throw new ArgumentNullException("i_settingInfo");
            }

            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "{0}, i_isSavePrinterMonitorInfo=[{1}]", i_settingInfo, i_isSavePrinterMonitorInfo);

                // A fresh object is filled field by field, so the caller's object is never changed
                // and only these four members reach the file.
                CDtTaskTraySettingInfo saveInfo = new CDtTaskTraySettingInfo();
                saveInfo.IsMonitorDefaultPrinter = i_settingInfo.IsMonitorDefaultPrinter;
                saveInfo.MonitorPrinterName = i_settingInfo.MonitorPrinterName;
                saveInfo.IsDisplayFaxAddress = i_settingInfo.IsDisplayFaxAddress;
                // With false this member is null, so the saved file no longer carries the section
                // the caller passed.
                saveInfo.PrinterMonitorInfo = i_isSavePrinterMonitorInfo ? i_settingInfo.PrinterMonitorInfo : null;

                // The folder is checked again here because SettingFilePath may have changed since
                // the constructor ran.
                string directory = Path.GetDirectoryName(s_settingFilePath);
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                XmlSerializer serializer = new XmlSerializer(typeof(CDtTaskTraySettingInfo));
                XmlWriterSettings writerSettings = new XmlWriterSettings();
                // UTF-8 without a byte order mark, indented so it can be read by hand.
                writerSettings.Encoding = new UTF8Encoding(false);
                writerSettings.Indent = true;
                // XmlWriter.Create with a path replaces any existing file. Failures are not
                // caught; they reach the caller after the end log.
                using (XmlWriter writer = XmlWriter.Create(s_settingFilePath, writerSettings))
                {
                    serializer.Serialize(writer, saveInfo);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
