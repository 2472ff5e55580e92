/*
 * Lets a component upgrade its user data from a given older version and return an upgrade result.
 */
using System.Windows;

namespace Selnevel.elroVo.Common.Configuration.Upgrade {
    public interface IDtComponentUpgrade {
        /// <summary>
        /// ユーザーデータアップグレード
        /// </summary>
        /// <param name="oldVersion"></param>
        CDtUpgradeResult UpgradeUserData(string oldVersion);
    }
}
