/*
 * Reads the list of upgrade target components from UpgradeComponents.xml in the common, all-user
 * application data Upgrade folder. The base constructor receives the target type and mutex, but
 * Read does not use ReadSerialize. It takes the same named mutex itself and scans the file with an
 * XmlTextReader. Elements named CDtComponent, ApplicationName, Module and NameSpace are matched
 * case-insensitively at any depth. A CDtComponent is added to the list when its end tag is
 * reached. Any failure is logged and rethrown after the mutex is released.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Common;
using System;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace Selnevel.elroVo.Common.Configuration.Upgrade
{
    /// <summary>
    /// 　保守対象コンポーネントXMLのアクセサ
    /// </summary>
    internal class CDtComponentTargetAccessor : CDtXmlAccessor
    {

        /// <summary>
        /// iWDT共通のログ出力先
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("UPG");

        #region 共通定義

        /// <summary>
        /// 本アプリケーション用の一時フォルダパス
        /// </summary>
        private static readonly string TEMP_USER_UPGRADE_FOLDER_PATH = CIwAppEnvironment.GetCommonAppDataPath(@"Upgrade", LocaleType.Neutral) + @"\";

        /// <summary>
        /// 保守対象コンポーネントの一覧ファイル名
        /// </summary>
        private const string TEMP_STATUS_FILENAME = "UpgradeComponents.xml";

        /// <summary>
        /// Mutex名
        /// </summary>
        private const string MUTEX_NAME = "Selnevel.elroVo.Common.Upgrade.Target";

        /// <summary>
        /// フルパスの作成
        /// </summary>
        private static string FULLPATH_TEMP_FILE_NAME = TEMP_USER_UPGRADE_FOLDER_PATH + TEMP_STATUS_FILENAME;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtComponentTargetAccessor() : base(FULLPATH_TEMP_FILE_NAME, typeof(CDtComponentUpgradeList), MUTEX_NAME)
        {
        }

        public new CDtComponentUpgradeList Read()
        {
            Mutex mutex = null;

            try
            {
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The same mutex name as the base class, so this read excludes ReadSerialize and
                // Save on instances of this class.
                mutex = new Mutex(false, MUTEX_NAME);
                mutex.WaitOne();

                CDtComponentUpgradeList updateList = new CDtComponentUpgradeList();
                // The reader opens the file by path; a missing file throws, and the exception is
                // logged and rethrown below.
                using (var reader = new XmlTextReader(FULLPATH_TEMP_FILE_NAME))
                {
                    reader.XmlResolver = null;
                    CDtComponent app = null;
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            string localName = reader.LocalName;

                            // An ordinal ignore-case match, so cdtcomponent or CDTCOMPONENT also
                            // start a new component, replacing the one being filled.
                            if ("CDtComponent".Equals(localName, StringComparison.OrdinalIgnoreCase))
                            {
                                app = new CDtComponent();
                            }
                            else if ("ApplicationName".Equals(localName, StringComparison.OrdinalIgnoreCase))
                            {
                                // ReadString returns the element's text and leaves the reader on
                                // its end tag. Example: <Module>M</Module> sets Module to "M". A
                                // field given twice keeps its last value.
                                app.ApplicationName = reader.ReadString();
                            }
                            else if ("Module".Equals(localName, StringComparison.OrdinalIgnoreCase))
                            {
                                app.Module = reader.ReadString();
                            }
                            else if ("NameSpace".Equals(localName, StringComparison.OrdinalIgnoreCase))
                            {
                                app.NameSpace = reader.ReadString();
                            }

                            // Element nodes stop here, so only end tags reach the check below.
                            continue;
                        }

                        // The object is added only at a CDtComponent end tag. A self-closing
                        // <CDtComponent/> produces no EndElement node and is never added.
                        if (reader.NodeType == XmlNodeType.EndElement && "CDtComponent".Equals(reader.LocalName, StringComparison.OrdinalIgnoreCase))
                        {
                            updateList.Add(app);
                        }
                    }
                }

                return updateList;
            }
            catch (Exception ex)
            {
                m_logger.LogErrorException(ex);
                // A rethrow keeps the original stack trace; the finally block still releases the
                // mutex.
                throw;
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.ReleaseMutex();
                    mutex.Close();
                }
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
