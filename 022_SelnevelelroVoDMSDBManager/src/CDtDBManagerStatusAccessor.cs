/*
 * Points the CDtXmlAccessor base at the DBManager upgrade status file in the neutral "Upgrade"
 * local app data folder, with CDtComponentUpgradeStatusList as the stored type and a fixed mutex
 * name.
 */
using System.IO;

using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.Configuration.Common;
using Selnevel.elroVo.Common.Configuration.Upgrade;

namespace Selnevel.elroVo.DMS.DBManager
{
    /// <summary>
    /// 一時保存用XMLストレージアクセスクラス
    /// </summary>
    public class CDtDBManagerStatusAccessor : CDtXmlAccessor
    {
        /// <summary>
        /// Computed once, when the type is initialized; the trailing separator lets the file name
        /// be appended directly.
        /// </summary>
        private static readonly string TEMP_USER_UPGRADE_FOLDER_PATH = CIwAppEnvironment.GetLocalAppDataPath("Upgrade", LocaleType.Neutral) + Path.DirectorySeparatorChar;
        private const string TEMP_STATUS_FILENAME = @"DBManagerTempComponentUpgradeStatus.xml";

        /// <summary>
        /// フルパスファイル名
        /// </summary>
        public static readonly string FULLPATH_TEMP_FILE_NAME = TEMP_USER_UPGRADE_FOLDER_PATH + TEMP_STATUS_FILENAME;

        /// <summary>
        /// Every accessor instance passes this same name to the base.
        /// </summary>
        private const string MUTEX_NAME = "Selnevel.elroVo.DMS.DBManager.Upgrade.Status";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDBManagerStatusAccessor()
            : base(FULLPATH_TEMP_FILE_NAME, typeof(CDtComponentUpgradeStatusList), MUTEX_NAME)
        {
        }
    }
}
