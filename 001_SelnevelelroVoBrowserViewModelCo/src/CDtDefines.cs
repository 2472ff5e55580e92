/*
 * Lazily fetches the "MMC" logger from CIwLogManager on the first Logger read and returns that
 * same instance afterwards.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.Common {
   internal static class CDtDefines {
      private static CIwLogger s_logger;
      public static CIwLogger Logger {
         get {
            if (null == s_logger) {
               s_logger = CIwLogManager.GetLogger("MMC");
            }
            return s_logger;
         }
      }
   }
}
