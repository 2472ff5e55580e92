/*
 * Collects per-module upgrade results and saves them to a status file. ProcessingUpgrade reports
 * that a user data upgrade is still pending while a previous version is known and that file does
 * not exist. AddResult gathers results into a list created on first use and stamped with the
 * locale and product version. SaveResult writes the list through CDtDBManagerStatusAccessor to the
 * path that ExistStatusFile checks, so after a save ProcessingUpgrade returns false.
 */
using System;
using System.IO;
using System.Globalization;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Language;
using Selnevel.elroVo.Common.Configuration.Upgrade;

namespace Selnevel.elroVo.DMS.DBManager
{
    /// <summary>
    /// コンポーネントアップグレードステータス用クラス
    /// </summary>
    public class CDtComponetUpgradeStatus
    {
        /// <summary>
        /// ユーザーフォルダのアップグレード要否を返す。
        /// </summary>
        public static bool ProcessingUpgrade
        {
            get
            {
                // A fresh install, with no previous version, and an upgrade already recorded by a
                // status file both give false.
                if (!string.IsNullOrEmpty(CIwAppEnvironment.GetPreviousVersion()) && !ExistStatusFile())
                    return true;

                return false;
            }
        }

        /// <summary>
        /// ComponentUpgradeStatusList
        /// </summary>
        private CDtComponentUpgradeStatusList m_statusList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtComponetUpgradeStatus()
        {
            
        }

        /// <summary>
        /// アクションの結果を一時保存構造へ追加する
        /// </summary>
        /// <param name="i_result">コンポーネントに渡された引数</param>
        public void AddResult(CDtUpgradeResult i_result, string i_moduleName)
        {
            // A null result or an empty module name is dropped without creating the list.
            if ((i_result == null) || (string.IsNullOrEmpty(i_moduleName)))
            {
                return;
            }

            // The list is created only with the first accepted result, so SaveResult writes
            // nothing when no result was added.
            if (m_statusList == null)
            {
                m_statusList = createStatusList();
            }

            CDtComponentStatus status = new CDtComponentStatus();
            status.Module = i_moduleName;
            status.Result = i_result.Result;
            // ErrorCode is stored only for NG; OK and None entries leave it unset.
            if (i_result.Result == UpgradeResultKinds.NG)
            {
                status.ErrorCode = i_result.ErrorCode;
            }

            m_statusList.Add(status);
        }

        /// <summary>
        /// 一時保存構造をファイルに保存する
        /// </summary>
        public void SaveResult()
        {
            if (m_statusList != null)
            {
                new CDtDBManagerStatusAccessor().Save(m_statusList);
            }
        }

        /// <summary>
        /// 一時保存ファイルが存在しているかを返す
        /// </summary>
        /// <returns>true:存在しているfalse:存在していない</returns>
        public static bool ExistStatusFile()
        {
            return (File.Exists(CDtDBManagerStatusAccessor.FULLPATH_TEMP_FILE_NAME));
        }

        /// <summary>
        /// インストーラ情報、ローケール情報のセットされたCDtComponentUpgradeStatusListを返す
        /// </summary>
        /// <returns>CDtComponentUpgradeStatusList</returns>
        private static CDtComponentUpgradeStatusList createStatusList()
        {
            CDtComponentUpgradeStatusList statusList = new CDtComponentUpgradeStatusList();
            CIwProductInfo piInfo = CIwAppEnvironment.GetProductInfo();
            CIwLocaleData locale = CIwLanguage.GetCurrentLocale();
            // The current locale code is used when it is present, otherwise the product's original
            // locale string.
            if (locale != null && string.IsNullOrEmpty(locale.LocaleCode) == false)
            {
                statusList.Locale = locale.LocaleCode;
            }
            else
            {
                statusList.Locale = piInfo.OriginalLocaleString; 
            }
            
            // Major 3, minor 2, revision 5 give "3.2.5"; invariant formatting keeps the digits the
            // same for every locale.
            statusList.Version = piInfo.MajorVersion.ToString(CultureInfo.InvariantCulture) + "." + piInfo.MinorVersion.ToString(CultureInfo.InvariantCulture) + "." + piInfo.Revision.ToString(CultureInfo.InvariantCulture);

            return statusList;
        }
    }
}
