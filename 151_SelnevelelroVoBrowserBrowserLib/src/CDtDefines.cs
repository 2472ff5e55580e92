/*
 * Provides one shared logger for the library, fetched from CIwLogManager under the name "MBL" the
 * first time Logger is read.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// 本プロジェクト共通の個所である定義を列挙しています。
    /// </summary>
    internal static class CDtDefines
    {
        #region *** private変数定義 ***

        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger;

        #endregion

        #region *** パブリックプロパティ定義 ***

        /// <summary>
        /// [プロパティ]共通ロガーを取得します。
        /// </summary>
        public static CIwLogger Logger
        {
            get
            {
                // Later reads return the cached instance without calling GetLogger again.
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger("MBL");
                }
                return s_logger;
            }
        }
        #endregion
    }
}
