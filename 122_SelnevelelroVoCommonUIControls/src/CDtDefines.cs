/*
 * Holds the module ID "CUC" for the common UI controls and two static accessors built on it:
 * Logger creates a logger from that ID on its first read and returns the cached s_logger after
 * that, and IsStandardEdition compares the application environment's edition with Standard.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.CommonUI.Controls
{
    /// <summary>
    /// 共通UIコントロール（モジュールID：CUC）の定義クラス
    /// </summary>
    internal static class CDtDefines
    {
        #region 定数
        /// <summary>
        /// モジュールID
        /// </summary>
        internal const string MODULE_ID = "CUC";
        #endregion

        #region Property
        /// <summary>
        /// モジュールのログ出力クラス（初回アクセス時に作成し、以降は同じものを返します）
        /// </summary>
        internal static CIwLogger Logger
        {
            get
            {
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger(MODULE_ID);
                }

                return s_logger;
            }
        }

        /// <summary>
        /// スタンダードエディションかどうか
        /// </summary>
        internal static bool IsStandardEdition
        {
            get
            {
                // Unlike Logger, nothing is cached here: each read calls GetEdition again.
                return CIwAppEnvironment.GetEdition() == EditionType.Standard;
            }
        }
        #endregion

        #region メンバ変数
        /// <summary>
        /// ログ出力クラス
        /// </summary>
        private static CIwLogger s_logger = null;
        #endregion
    }
}
