/*
 * Supplies the logger named "MMB", created on first access and reused afterwards, for logging in
 * CDtBrowserDataUpgrader.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Main
{
    internal static class CDtDefines
    {
        private static CIwLogger s_logger = null;

        public static CIwLogger Logger
        {
            get
            {
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger("MMB");
                }
                return s_logger;
            }
        }
    }
}
