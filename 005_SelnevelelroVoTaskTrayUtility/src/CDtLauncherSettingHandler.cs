/*
 * Keeps a per-process AutoLaunch flag in an XML settings file in the user's local app data
 * TaskTray folder, with a default copy in the common app data TaskTray folder. GetAutoLaunch and
 * SetAutoLaunch load the user file, find the Process element whose ID child matches the given id
 * ignoring case, and read or overwrite its AutoLaunch text. When the user file or its folder is
 * missing, the folder is created if needed, the default is copied in, and the file is loaded once
 * more. On read, a parse failure also leads to that copy, after the caller's delegate is called.
 * Exceptions from the second load are not caught and reach the caller.
 */
using System;
using System.IO;
using System.Xml;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.TaskTray.Utility
{
    /// <summary>
    /// Instances carry only a logger, and both paths are static, so every instance reads and writes
    /// the same file.
    /// </summary>
    public class CDtLauncherSettingHandler
    {
        /// <summary>
        /// DataStorageフォルダ最終path要素
        /// </summary>
        private static readonly string SETTING_FILE_PROGDATAPATH = CIwAppEnvironment.GetCommonAppDataPath("TaskTray", LocaleType.Neutral) + "\\";
        /// <summary>
        /// DataStorageフォルダ最終path要素
        /// </summary>
        private static readonly string SETTING_FILE_USERDATAPATH = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Neutral) + "\\";
        /// <summary>
        /// ファイル名
        /// </summary>
        public const string SETTING_FILE_NAME = "LaunchSetting.xml";




        /// <summary>
        /// Built on first read from the user folder and the file name, then cached in
        /// s_launchSettingFilePath. The private methods build the same path inline rather than
        /// reading this property.
        /// </summary>
        public static string LaunchSettingFilePath
        {
            get
            {
                if (s_launchSettingFilePath == null)
                {
                    s_launchSettingFilePath = SETTING_FILE_USERDATAPATH + SETTING_FILE_NAME;
                }

                return s_launchSettingFilePath;
            }
        }

        /// <summary>
        /// ロガー
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("TUT");
        /// <summary>
        /// モジュールID
        /// </summary>
        private const string s_moduleId = "TUT";

        /// <summary>
        /// 論理Path文字列
        /// </summary>
        private static string s_launchSettingFilePath = null;

        #region コンストラクタ/デストラクタ

        /// <summary>
        /// Nothing to set up: the logger comes from its field initializer.
        /// </summary>
        public CDtLauncherSettingHandler()
        {
        }

        #endregion

        #region パブリック メソッド

        /// <param name="i_id">ID</param>
        /// <param name="i_errorShowMsgDelegate">Delegate</param>
        public bool GetAutoLaunch(string i_id, Delegate i_errorShowMsgDelegate)
        {
            // Each catch repairs the cause of the first failed load and calls getAutoLaunchCore
            // again. An exception from that retry is not handled here and leaves the method once
            // the finally has logged the end.
            try
            {
                this.m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                return getAutoLaunchCore(i_id);
            }
            catch (XmlException XML_e)
            {
                this.m_logger.LogErrorException(XML_e);
                // The file exists but is malformed: the delegate is invoked first, then the
                // default overwrites the user copy.
                this.retrieveSettingFile(i_errorShowMsgDelegate);

                return getAutoLaunchCore(i_id);
            }
            catch (FileNotFoundException FNF_e)
            {
                this.m_logger.LogErrorException(FNF_e);
                // The folder exists but the file doesn't, so copying the default is enough.
                this.copyOriginalFile();

                return getAutoLaunchCore(i_id);
            }
            catch (DirectoryNotFoundException DNF_e)
            {
                this.m_logger.LogErrorException(DNF_e);
                // File.Copy does not create folders, so the folder must exist before the copy.
                this.createDestDirectory();
                this.copyOriginalFile();
                return getAutoLaunchCore(i_id);
            }
            finally
            {
                this.m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <param name="i_id">ID</param>
        /// <param name="i_isAutoLaunch">Autoの設定</param>
        public void SetAutoLaunch(string i_id, bool i_isAutoLaunch)
        {
            try
            {
                this.m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // setAutoLaunchCore does its own recovery for a missing file or folder, but a
                // malformed file's XmlException passes straight to the caller.
                this.setAutoLaunchCore(i_id, i_isAutoLaunch);
            }
            finally
            {
                this.m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region プライベート メソッド

        /// <param name="i_id">ID</param>
        private static bool getAutoLaunchCore(string i_id)
        {
            // Stays empty when no Process has a matching ID, and bool.Parse of an empty string
            // then throws FormatException to the caller.
            string s = "";
            XmlDocument xDoc = new XmlDocument();

            CIwFile.Load(ref xDoc, SETTING_FILE_USERDATAPATH + SETTING_FILE_NAME);

            // GetElementsByTagName finds Process elements at any depth below the root. Each one's
            // children are scanned for an ID element, compared ignoring case, so id "Launcher"
            // matches <ID>LAUNCHER</ID>.
            foreach (XmlNode xnode in xDoc.DocumentElement.GetElementsByTagName("Process"))
            {
                foreach (XmlNode child in xnode.ChildNodes)
                {
                    if (child.Name == "ID" &&
                        string.Compare(i_id, child.InnerText, true) == 0)
                    {
                        // Takes the first AutoLaunch child of the matching Process. If there is
                        // none, Item(0) is null and reading InnerText throws
                        // NullReferenceException.
                        s = xnode.SelectNodes("AutoLaunch").Item(0).InnerText;
                        // Leaves only the inner loop while the outer loop goes on, so when two
                        // Process elements share the ID the later one's value wins.
                        break;
                    }
                }
            }

            // bool.Parse accepts "True" or "false" in any case, with surrounding whitespace; any
            // other text throws FormatException.
            return bool.Parse(s);
        }

        /// <param name="i_id">ID</param>
        /// <param name="i_isAutoLaunch">Autoの設定</param>
        private void setAutoLaunchCore(string i_id, bool i_isAutoLaunch)
        {
            XmlDocument xDoc = new XmlDocument();

            try
            {
                // Unlike the read path, there is no XmlException handling here, so a malformed
                // file aborts the update.
                CIwFile.Load(ref xDoc, SETTING_FILE_USERDATAPATH + SETTING_FILE_NAME);
            }
            catch (FileNotFoundException FNF_e)
            {
                this.m_logger.LogErrorException(FNF_e);

                // コピーを実行する。

                copyOriginalFile();

                // 再度読込む。
                CIwFile.Load(ref xDoc, SETTING_FILE_USERDATAPATH + SETTING_FILE_NAME);
            }
            catch (DirectoryNotFoundException DNF_e)
            {
                this.m_logger.LogErrorException(DNF_e);

                // Same order as in GetAutoLaunch: folder, then default copy, then a second load
                // whose failure is not caught.
                createDestDirectory();
                copyOriginalFile();

                // 再度読込む。
                CIwFile.Load(ref xDoc, SETTING_FILE_USERDATAPATH + SETTING_FILE_NAME);
            }


            // If no Process matches the id, nothing changes, nothing is saved and no error is
            // raised.
            foreach (XmlNode xnode in xDoc.DocumentElement.GetElementsByTagName("Process"))
            {
                foreach (XmlNode child in xnode.ChildNodes)
                {
                    if (child.Name == "ID" &&
                        string.Compare(i_id, child.InnerText, true) == 0)
                    {
                        // bool.ToString writes "True" or "False", text that bool.Parse in
                        // getAutoLaunchCore reads back.
                        xnode.SelectNodes("AutoLaunch").Item(0).InnerText = i_isAutoLaunch.ToString();

                        // The file is saved right after each match. Since only the inner loop
                        // breaks, a later Process with the same ID is also updated and the file
                        // saved again.
                        CIwFile.Save(xDoc, SETTING_FILE_USERDATAPATH + SETTING_FILE_NAME);

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 設定ファイルの読込み失敗時の対応。
        /// </summary>
        /// <param name="i_errorShowMsgDelegate">Delegate</param>
        private void retrieveSettingFile(Delegate i_errorShowMsgDelegate)
        {
            try
            {
                // DynamicInvoke is called with no arguments, which fits a parameterless delegate
                // such as ShowErrorMsgDelegate. If the delegate throws, the exception arrives
                // wrapped in TargetInvocationException, is logged, and the copy is skipped, so the
                // caller's retry reads the same malformed file.
                i_errorShowMsgDelegate.DynamicInvoke();
                this.copyOriginalFile();
            }
            catch (TargetInvocationException ex)
            {
                this.m_logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// 初期ファイルを移す。
        /// </summary>
        private void copyOriginalFile()
        {
            //ファイルをコピー・上書きできるようにする。
            try
            {
                string strDestFileName = SETTING_FILE_USERDATAPATH + SETTING_FILE_NAME;

                // Overwrite is true so that a malformed user file is replaced.
                File.Copy(SETTING_FILE_PROGDATAPATH + SETTING_FILE_NAME, strDestFileName, true);

                //コピー先のファイルにReadOnly属性がついていると、
                //次の行でエラーになるので、ReadOnly属性を削除する
                FileAttributes fa = File.GetAttributes(strDestFileName);
                if ((fa & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fa = fa & ~FileAttributes.ReadOnly;
                    File.SetAttributes(strDestFileName, fa);
                }
            }
            catch (UnauthorizedAccessException UAA)
            {
                // Copy failures are logged and swallowed; the caller's next load then fails on its
                // own.
                this.m_logger.LogErrorException(UAA);
            }
            catch (NotSupportedException NS)
            {
                this.m_logger.LogErrorException(NS);
            }
            catch (PathTooLongException PTL)
            {
                this.m_logger.LogErrorException(PTL);
            }
            catch (DirectoryNotFoundException DNF)
            {
                this.m_logger.LogErrorException(DNF);
            }
            catch (IOException IO)
            {
                // IOException comes after its derived types PathTooLongException and
                // DirectoryNotFoundException. It also takes the FileNotFoundException raised when
                // the default file is absent.
                this.m_logger.LogErrorException(IO);
            }
        }

        /// <summary>
        /// Directoryを作成する。
        /// </summary>
        private void createDestDirectory()
        {
            try
            {
                // CreateDirectory also creates missing parent folders and does nothing if the
                // folder already exists.
                System.IO.Directory.CreateDirectory(SETTING_FILE_USERDATAPATH);
            }
            catch (ArgumentNullException ARN)
            {
                // Errors are only logged; the copy that follows then fails and is logged in turn.
                this.m_logger.LogErrorException(ARN);
            }
            catch (ArgumentException AE)
            {
                this.m_logger.LogErrorException(AE);
            }
            catch (NotSupportedException NS)
            {
                this.m_logger.LogErrorException(NS);
            }
            catch (UnauthorizedAccessException UA)
            {
                this.m_logger.LogErrorException(UA);
            }
            catch (PathTooLongException PTL)
            {
                this.m_logger.LogErrorException(PTL);
            }
            catch (DirectoryNotFoundException DNF)
            {
                this.m_logger.LogErrorException(DNF);
            }
            catch (IOException IO)
            {
                this.m_logger.LogErrorException(IO);
            }
        }
        #endregion
    }
}
