using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Command.Input
{
    /// <summary>
    /// 入力コマンドの共通定義 (ロガー) です。
    /// </summary>
    internal static class CDtDefines
    {
        #region Logger definition

        /// <summary>
        /// ログインスタンス
        /// </summary>
        private static CIwLogger s_logger;

        /// <summary>
        /// ログインスタンスを取得します。
        /// </summary>
        public static CIwLogger Logger
        {
            get
            {
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger("MCI");
                }

                return s_logger;
            }
        }

        #endregion Logger definition
    }
}
