/*
 * Gives this namespace one shared logger, fetched from CIwLogManager under the name "MOC" and
 * cached in a static field.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.Output.ActionFolder
{
    static class CDtDefines
    {
        #region Field

        // Logger
        private static CIwLogger s_logger = null;
        public static CIwLogger Logger
        {
            get
            {
                // GetLogger runs only while the field is null, so a null result makes the next get
                // try again.
                if (s_logger == null)
                {
                    s_logger = CIwLogManager.GetLogger("MOC");
                }
                return s_logger;
            }
        }

        #endregion
    }
}
