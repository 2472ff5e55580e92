/*
 * Loads JPEG output settings once, in the static constructor, from a per-user XML file with
 * fallback to a shared default XML file, and keeps the results in static fields. These are a table
 * from quality setting type to numeric JPEG quality and a flag for deleting files when processing
 * is interrupted. File reading is serialized across processes by a named mutex. ConvertToQuality
 * and ConvertToQualityType translate in both directions through the table and throw
 * InvalidOperationException for anything it lacks, while GetIsClearFilesAtInterruption returns the
 * cached flag. Because loading happens only at type initialization, later edits to the files are
 * not seen.
 */
namespace Selnevel.elroVo.CommonUI.SettingDialog {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Xml;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>JpegDetail xmlファイル用操作クラス</summary>
    internal static class CDtJpegDetailSettingXmlUtility {
        ///<summary>Output settings file name on the user's PC.</summary>
        private const string USER_OUTPUT_SETTINGS_FILENAME = "OutputSettings.xml";

        ///<summary>Output settings file name on the server.</summary>
        private const string DEFAULT_OUTPUT_SETTINGS_FILENAME = "DefaultOutputSettings.xml";

        //Jpeg
        private const string SETTING_PROPERTY_OUTPUT_SETTINGS = "OutputSettings";
        /// <summary>
        /// These names form XPath steps; for example the High quality is read from
        /// OutputSettings/OutputJpeg/QualityValues/QualityHigh.
        /// </summary>
        private const string SETTING_PROPERTY_OUTPUT_JPEG = "OutputJpeg";
        private const string SETTING_PROPERTY_OUTPUT_JPEG_QUALITY_VALUES = "QualityValues";
        private const string SETTING_PROPERTY_OUTPUT_JPEG_QUALITY_LOWEST = "QualityLowest";
        private const string SETTING_PROPERTY_QUALITY_OUTPUT_JPEG_LOW = "QualityLow";
        private const string SETTING_PROPERTY_OUTPUT_JPEG_QUALITY_MEDIUM = "QualityMedium";
        private const string SETTING_PROPERTY_OUTPUT_JPEG_QUALITY_HIGH = "QualityHigh";
        private const string SETTING_PROPERTY_OUTPUT_JPEG_QUALITY_HIGHEST = "QualityHighest";
        /// <summary>
        /// Read as a bool from OutputSettings/OutputJpeg/IsClearFilesAtInterruption, one level
        /// above the quality values.
        /// </summary>
        private const string SETTING_PROPERTY_OUTPUT_JPEG_CLEAR_FILES_AT_INTERRUPTION = "IsClearFilesAtInterruption";

        /// <summary>xmlファイルアクセス用mutex</summary>
        private static Mutex s_mutex;

        ///<summary>Path to the default output profile settings file on the server.</summary>
        private static string s_defaultOutputSettingsFilePath;

        ///<summary>Path to the user's profile output settings file.</summary>
        private static string s_userOutputSettingsFilePath;

        /// <summary>Jpeg品質ペアリスト</summary>
        private static Dictionary<DtJpegQualitySettingType, int> s_jpegQualityPairList;

        /// <summary>処理中断時にファイルを削除するかどうか</summary>
        private static bool s_isClearFileAtInterruption;



        #region Internal Method

        /// <summary>構築子</summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification="使用しない")]
        static CDtJpegDetailSettingXmlUtility() {
            try {
                CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, CIwLogger.GetMethodName(".cctor")));

                // Naming the mutex after the type's full name makes every process that loads this
                // class contend for the same system-wide lock, so their reads of the settings
                // files do not interleave.
                string mutexName = MethodBase.GetCurrentMethod().DeclaringType.FullName;
                // initiallyOwned is false; ownership is taken only inside lockMutex.
                s_mutex = new Mutex(false, mutexName);

                string settingsDirPath = string.Empty;

                //ユーザ固有の設定ファイルパスを取得
                settingsDirPath = CIwAppEnvironment.GetLocalAppDataPath("Common", LocaleType.Neutral);
                // CreateDirectory does nothing if the folder already exists; the user file itself
                // is not created here, only its path is stored.
                Directory.CreateDirectory(settingsDirPath);
                s_userOutputSettingsFilePath = Path.Combine(settingsDirPath, USER_OUTPUT_SETTINGS_FILENAME);

                //サーバー上の設定ファイルパスを取得
                settingsDirPath = CIwAppEnvironment.GetCommonAppDataPath("Common", LocaleType.Neutral);
                // No directory is created for the shared file; readXml simply skips it when it is
                // missing.
                s_defaultOutputSettingsFilePath = Path.Combine(settingsDirPath, DEFAULT_OUTPUT_SETTINGS_FILENAME);


                // The table and the flag's default must exist before readXml runs, because readXml
                // fills the table and overwrites the flag.
                s_jpegQualityPairList = new Dictionary<DtJpegQualitySettingType, int>();
                s_isClearFileAtInterruption = true;
                readXml();
            } catch(Exception e) {
                // The exception is logged and rethrown from a static constructor, so the runtime
                // surfaces it as TypeInitializationException and every later use of this class
                // fails the same way.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.Name, CIwLogger.GetMethodName(".cctor")));
            }
        }

        /// <summary>Jpeg設定種別をJpeg品質値に変換します</summary>
        /// <param name="i_qualityType">Jpeg設定種別</param>
        /// <returns>Jpeg品質値</returns>
        internal static int ConvertToQuality(DtJpegQualitySettingType i_qualityType) {
            int quality = 0;

            try {
                CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegDetailSettingXmlUtility).Name, CIwLogger.GetMethodName("ConvertToQuality")), "Argument1 = {0}", i_qualityType);

                //Jpeg種別をJpeg品質に変換
                if(false == s_jpegQualityPairList.TryGetValue(i_qualityType, out quality)) {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Jpegの品質値に設定されていない値が指定されました.{0}:{1}", "i_qualityType", i_qualityType));
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegDetailSettingXmlUtility).Name, CIwLogger.GetMethodName("ConvertToQuality")), "Return = {0}", quality);
            }

            return quality;
        }

        /// <summary>Jpeg品質値をJpeg設定種別に変換します</summary>
        /// <param name="i_qualityValue">Jpeg品質値</param>
        /// <returns>Jpeg設定種別</returns>
        internal static DtJpegQualitySettingType ConvertToQualityType(int i_qualityValue) {
            DtJpegQualitySettingType qualityType = DtJpegQualitySettingType.None;

            try {
                CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegDetailSettingXmlUtility).Name, CIwLogger.GetMethodName("ConvertToQualityType")), "Argument1 = {0}", i_qualityValue);

                //Jpeg品質をテーブル型に変換
                foreach(KeyValuePair<DtJpegQualitySettingType, int> keyValuePair in s_jpegQualityPairList) {
                    //Jpeg品質値が同じであれば
                    if(i_qualityValue == keyValuePair.Value) {
                        qualityType = keyValuePair.Key;
                        break;
                    }
                }
                // None is never a key, so still holding None after the loop means no entry
                // matched; for example 55 throws unless some level is configured as 55.
                if(DtJpegQualitySettingType.None == qualityType) {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Jpegの品質値に設定されていない値が指定されました.{0}:{1}", "i_qualityValue", i_qualityValue));
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegDetailSettingXmlUtility).Name, CIwLogger.GetMethodName("ConvertToQualityType")), "Return = {0}", qualityType);
            }

            return qualityType;
        }

        /// <summary>処理中断時にファイルを削除するかどうか</summary>
        /// <returns>true:削除する、false:削除しない</returns>
        internal static bool GetIsClearFilesAtInterruption() {
            bool result = false;

            try {
                CDtDefines.Logger.LogFunctionStart(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegDetailSettingXmlUtility).Name, CIwLogger.GetMethodName("GetIsClearFilesAtInterruption")));

                // Returns the value fixed at type initialization; the file is not read again.
                result = s_isClearFileAtInterruption;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegDetailSettingXmlUtility).Name, CIwLogger.GetMethodName("GetIsClearFilesAtInterruption")), "Return = {0}", result);
            }

            return result;
        }
        #endregion Internal Method

        #region Private Method

        /// <summary>xmlファイルの内容を読み込む</summary>
        private static void readXml() {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegDetailSettingXmlUtility).Name, CIwLogger.GetMethodName("readXml")));

                // The lock is taken before File.Exists and Load so that no other process holding
                // the same mutex changes the files mid-read; unlockMutex in the finally releases
                // it on both success and failure.
                lockMutex();

                XmlDocument userOutputSettingDocument = null;
                // A missing file leaves the document null, which tryGetXmlValue treats as "no
                // value", so every setting falls back to the default file. A file that exists but
                // is not well-formed makes Load throw an XmlException up to the static
                // constructor.
                if(true == File.Exists(s_userOutputSettingsFilePath)) {
                    userOutputSettingDocument = new XmlDocument();
                    //クライアント側のファイル
                    userOutputSettingDocument.Load(s_userOutputSettingsFilePath);
                }

                XmlDocument defaultOutputSettingDocument = null;
                if(true == File.Exists(s_defaultOutputSettingsFilePath)) {
                    defaultOutputSettingDocument = new XmlDocument();
                    //サーバー側のファイル
                    defaultOutputSettingDocument.Load(s_defaultOutputSettingsFilePath);
                }

                // Quality values are read first; if readQualityValues throws, the interruption
                // flag is never read.
                readQualityValues(userOutputSettingDocument, defaultOutputSettingDocument);
                readIsClearFilesAtInterruption(userOutputSettingDocument, defaultOutputSettingDocument);
            } finally {
                unlockMutex();
                CDtDefines.Logger.LogLocalFunctionEnd(string.Format(CultureInfo.CurrentUICulture, "{0}.{1}", typeof(CDtJpegDetailSettingXmlUtility).Name, CIwLogger.GetMethodName("readXml")));
            }
        }

        /// <summary>Jpeg品質値を読込み、リストに格納する</summary>
        /// <param name="i_userOutputSettingsDocument">ユーザの設定ファイル</param>
        /// <param name="i_defaultOutputSettingsDocument">共通の設定ファイル</param>
        private static void readQualityValues(XmlDocument i_userOutputSettingsDocument, XmlDocument i_defaultOutputSettingsDocument) {
            // Maps each quality type to its element name; these five pairs become exactly the keys
            // of s_jpegQualityPairList.
            Dictionary<DtJpegQualitySettingType, string> jpegQuality = new Dictionary<DtJpegQualitySettingType, string>() {
                {DtJpegQualitySettingType.Lowest, SETTING_PROPERTY_OUTPUT_JPEG_QUALITY_LOWEST},
                {DtJpegQualitySettingType.Low, SETTING_PROPERTY_QUALITY_OUTPUT_JPEG_LOW},
                {DtJpegQualitySettingType.Medium, SETTING_PROPERTY_OUTPUT_JPEG_QUALITY_MEDIUM},
                {DtJpegQualitySettingType.High, SETTING_PROPERTY_OUTPUT_JPEG_QUALITY_HIGH},
                {DtJpegQualitySettingType.Highest, SETTING_PROPERTY_OUTPUT_JPEG_QUALITY_HIGHEST},
            };
            foreach(KeyValuePair<DtJpegQualitySettingType, string> keyValue in jpegQuality) {
                string name = string.Format(CultureInfo.CurrentCulture, "{0}/{1}/{2}/{3}", SETTING_PROPERTY_OUTPUT_SETTINGS, SETTING_PROPERTY_OUTPUT_JPEG, SETTING_PROPERTY_OUTPUT_JPEG_QUALITY_VALUES, keyValue.Value);
                int value = 0;
                // For each level the user file wins, and the default file is consulted only when
                // the user value is missing or not an integer. Example: user QualityHigh holds
                // "abc" and the default holds 80, so High maps to 80.
                bool isDone = tryGetXmlValue(i_userOutputSettingsDocument, name, out value);
                if(false == isDone) {
                    isDone = tryGetXmlValue(i_defaultOutputSettingsDocument, name, out value);
                }
                if(true == isDone) {
                    // Add throws ArgumentException on a duplicate key; the table is empty here
                    // because this runs once from the static constructor.
                    s_jpegQualityPairList.Add(keyValue.Key, value);
                } else {
                    // Every level must resolve from one of the two files; a single unresolved
                    // level aborts loading.
                    throw new InvalidOperationException("DefaultOutputSettingst.xmlが不正です");
                }
            }
        }

        /// <summary>処理中断時にファイルを削除するかどうかを読み込む</summary>
        /// <param name="i_userOutputSettingsDocument">ユーザの設定ファイル</param>
        /// <param name="i_defaultOutputSettingsDocument">共通の設定ファイル</param>
        private static void readIsClearFilesAtInterruption(XmlDocument i_userOutputSettingsDocument, XmlDocument i_defaultOutputSettingsDocument) {
            string name = string.Format(CultureInfo.CurrentCulture, "{0}/{1}/{2}", SETTING_PROPERTY_OUTPUT_SETTINGS, SETTING_PROPERTY_OUTPUT_JPEG, SETTING_PROPERTY_OUTPUT_JPEG_CLEAR_FILES_AT_INTERRUPTION);
            bool value = false;
            // Same user-then-default precedence as the quality values.
            bool isDone = tryGetXmlValue(i_userOutputSettingsDocument, name, out value);
            if(false == isDone) {
                isDone = tryGetXmlValue(i_defaultOutputSettingsDocument, name, out value);
            }
            // Unlike quality values, a missing flag is not an error: if neither file yields a
            // parsable bool, value stays false and replaces the true set in the static
            // constructor.
            s_isClearFileAtInterruption = value;
        }

        /// <summary>xmlファイルから指定されたノードの値を取得する</summary>
        /// <param name="i_document">xmlファイル情報</param>
        /// <param name="i_name">ノード名</param>
        /// <param name="o_value">ノードの値</param>
        /// <returns>true:取得れた、false:取得できなかった</returns>
        private static bool tryGetXmlValue(XmlDocument i_document, string i_name, out int o_value) {
            bool isDone = false;
            o_value = 0;

            // A null document (file absent) returns false with o_value 0.
            if(null != i_document) {
                //指定されたノードを検索
                XmlNode nameNode = i_document.SelectSingleNode(i_name);
                if(null != nameNode) {
                    // int.TryParse uses the current culture and fails on empty text, decimals or
                    // numbers outside Int32, returning false with o_value 0.
                    isDone = int.TryParse(nameNode.InnerText, out o_value);
                }
            }

            return isDone;
        }

        /// <summary>xmlファイルから指定されたノードの値を取得する</summary>
        /// <param name="i_document">xmlファイル情報</param>
        /// <param name="i_name">ノード名</param>
        /// <param name="o_value">ノードの値</param>
        /// <returns>true:取得れた、false:取得できなかった</returns>
        private static bool tryGetXmlValue(XmlDocument i_document, string i_name, out bool o_value) {
            bool isDone = false;
            o_value = false;

            if(null != i_document) {
                //指定されたノードを検索
                XmlNode nameNode = i_document.SelectSingleNode(i_name);
                if(null != nameNode) {
                    // bool.TryParse accepts "true" or "false" in any letter case; text such as "1"
                    // or "yes" fails and leaves o_value false.
                    isDone = bool.TryParse(nameNode.InnerText, out o_value);
                }
            }

            return isDone;
        }

        /// <summary>Mutexを間接的にロックする.</summary>
        private static void lockMutex() {
            // WaitOne blocks with no timeout. An AbandonedMutexException means the previous owner
            // ended without releasing; the waiting thread still acquires the mutex in that case,
            // so after catching it this thread is the owner and unlockMutex can release it.
            try {
                // ロックを取得する.
                s_mutex.WaitOne();
            } catch(AbandonedMutexException) {
                //mutexの解放忘れを大目に見る
            }
        }

        /// <summary>Mutexを間接的にロック解除する.</summary>
        private static void unlockMutex() {
            // ロックを解除する.
            s_mutex.ReleaseMutex();
        }
        #endregion Private Method
    }
}
