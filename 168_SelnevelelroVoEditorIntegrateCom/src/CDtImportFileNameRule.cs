/*
 * Reads file-name rules for imports, a set of strings not allowed in names and a maximum name
 * length, from two XML files. The shared program-data default is read first, then the per-user
 * file. Invalid strings from both files are merged without duplicates, while the user file's
 * MaxName replaces the default one. A missing or unreadable file leaves whatever was already set,
 * starting from an empty list and 128.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.Editor.Integrate.Common {
    /// <summary>
    /// ファイル名として利用可能な文字列を保持するクラス
    /// </summary>
    public class CDtImportFileNameRule {

        #region メンバ変数
        // XMLエレメント
        private const string XML_ELEMENTNAME_ROOT = "FileNameRules";
        /// <summary>
        /// The user file and the default file have different names, and are placed in the local and
        /// common application-data folders respectively.
        /// </summary>
        private const string SETTINGS_USER_DATA_FILE_NAME = "FileNameRule.xml";
        private const string SETTINGS_PROGRAM_DATA_FILE_NAME = "DefaultFileNameRule.xml";
        private const string XML_ELEMENTNAME_INVALIDCHARS = "InvalidChars";
        private const string XML_ELEMENTNAME_INVALIDCHAR = "InvalidChar";
        private const string XML_ELEMENTNAME_MAXNAME = "MaxName";

        // MAXNAME値の仕様
        private const int MIN_CHAR_LENGTH = 8;
        /// <summary>
        /// MaxName values from XML are accepted only from 8 to 128 inclusive.
        /// </summary>
        private const int MAX_CHAR_LENGTH = 128;

        #endregion

        #region XMLファイルパス(アプリケーション別)
        /// <summary>
        /// ユーザデータに保存するファールパス＋ファイル名
        /// </summary>
        private static string s_importFileNameRuleUserDataPath;

        /// <summary>
        /// プログラムデータに保存するファイルパス＋ファイル名
        /// </summary>
        private static string s_importFileNameRuleProgramDataPath;
        #endregion
        #region メンバ変数

        /// <summary>
        /// 取り込み不要な文字列が格納されている
        /// </summary>
        public IList<string> InvalidChars {
            get;
            private set;
        }
        public int MaxName {
            get;
            private set;
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtImportFileNameRule() {

            // These static fields are rewritten by every constructor call, so all instances share
            // the last computed paths.
            s_importFileNameRuleUserDataPath = Path.Combine(
                CIwAppEnvironment.GetLocalAppDataPath("IntegrateEditor", LocaleType.Neutral),
                SETTINGS_USER_DATA_FILE_NAME);

            s_importFileNameRuleProgramDataPath = Path.Combine(
                CIwAppEnvironment.GetCommonAppDataPath("IntegrateEditor", LocaleType.Neutral),
                SETTINGS_PROGRAM_DATA_FILE_NAME);


            this.InvalidChars = new List<string>();

            // デフォルト値
            this.MaxName = MAX_CHAR_LENGTH;

            // 先にプログラムデータを読み込み、上書きできる場合はユーザデータで上書きする
            this.readXMLDocument(s_importFileNameRuleProgramDataPath, false);
            // The order matters: the user file is read second, so its MaxName wins and its invalid
            // strings are added to the defaults.
            this.readXMLDocument(s_importFileNameRuleUserDataPath, true);

        }
        #endregion
        #region 設定ファイル読み込み
        /// <summary>
        /// XMLファイルを読みこんでメンバ変数へセットする
        /// </summary>
        private void readXMLDocument(string i_filePath, bool i_createBackup) {
            // Any exception abandons the rest of this file silently; strings added before the
            // failure stay in the list.
            try{
                if (File.Exists(i_filePath) == false) {
                    return;
                }

                var document = new XmlDocument();
                // Only the user file is loaded with the backup flag set to true.
                CIwFile.Load(ref document, i_filePath, i_createBackup);

                // 不正文字
                XmlNodeList invalidCharNodes = document.SelectNodes(XML_ELEMENTNAME_ROOT + "/" + XML_ELEMENTNAME_INVALIDCHARS + "/" + XML_ELEMENTNAME_INVALIDCHAR);

                if(invalidCharNodes != null && invalidCharNodes.Count > 0) {

                    foreach(XmlNode xn in invalidCharNodes) {
                        string invalidChar = xn.InnerText;
                        // The Contains check keeps an entry listed in both files from appearing
                        // twice.
                        if (!this.InvalidChars.Contains(invalidChar)) {
                            this.InvalidChars.Add(invalidChar);
                        }
                    }
                }

                // 最大ファイル名長
                XmlNode maxNameNode = document.SelectSingleNode(XML_ELEMENTNAME_ROOT + "/" + XML_ELEMENTNAME_MAXNAME);
                if (maxNameNode != null) {
                    int maxNameValue = 0;
                    // A non-numeric value leaves MaxName unchanged, keeping the default or the
                    // program file's value.
                    bool format = int.TryParse(maxNameNode.InnerText, out maxNameValue);

                    if (format) {
                        // Example: 5 gives 128, 64 gives 64, and 200 gives 128. An out-of-range
                        // user value therefore also replaces a valid value from the program file
                        // with 128.
                        if (MIN_CHAR_LENGTH > maxNameValue || maxNameValue > MAX_CHAR_LENGTH) {
                            this.MaxName = MAX_CHAR_LENGTH;
                        } else {
                            this.MaxName = maxNameValue;
                        }
                    }
                }
            }catch (Exception) {

            }
        }

        #endregion
    }
}
