/*
 * Public entry point for other modules to read an earlier version's last saved and exported
 * cabinet paths. Both methods forward unchanged to CDtComponentUserOperation and share its
 * empty-result and exception behaviour.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Upgrade
{
    /// <summary>
    /// 前のバージョンの情報リスト。
    /// </summary>
    public static class CDtSettingsAccessor
    {
        #region 公開メソッド定義

        /// <summary>
        /// 前バージョンの最終保存キャビネットを取得します。
        /// </summary>
        /// <param name="i_oldVersion">アップグレード対象コンポーネントの前バージョンID</param>
        /// <returns>前バージョンの最終保存キャビネットパス</returns>
        public static string GetLastSavedCabinetPath(string i_oldVersion)
        {
            // A null or empty version throws ArgumentException from the callee.
            return CDtComponentUserOperation.GetLastSavedCabinetPath(i_oldVersion);
        }

        /// <summary>
        /// 前バージョンの最終エクスポートキャビネットを取得します。
        /// </summary>
        /// <param name="i_oldVersion">アップグレード対象コンポーネントの前バージョンID</param>
        /// <returns>前バージョンの最終エクスポートキャビネット</returns>
        public static string GetLastExportedCabinetPath(string i_oldVersion)
        {
            return CDtComponentUserOperation.GetLastExportedCabinetPath(i_oldVersion);
        }
    
        #endregion
    }
}
