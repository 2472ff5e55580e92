/*
 * Chooses the certificate-library wrapper for an edition and turns that library's exceptions into
 * a numeric error code. Create builds a Standard or Lite wrapper behind IDtEditionManager.
 * ConvertException passes the exception to the matching wrapper's static converter, logs the type
 * name and code, and returns the code. Both methods branch on the same EditionType, so the edition
 * given to ConvertException should be the one used for Create.
 */
using System;
using Selnevel.elroVo.ACP2;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.License.LicenseManager
{
    internal static class CDtACPWrapper
    {
        /// <summary>
        /// Standard and Lite take the same arguments. None and any unlisted value
        /// return null, so callers must check for null before use.
        /// </summary>
        internal static IDtEditionManager Create(string certFilePath, string appName, EditionType editionType)
        {
            // é–¢æ•°é–‹å§‹ãƒ­ã‚°å‡ºåŠ›
            CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            // The finally block writes the end log both on a normal return and when a wrapper
            // constructor throws.
            try
            {
                IDtEditionManager result = null;

                switch (editionType)
                {
                    // iW5-DTã€€Standard
                    case EditionType.Standard:
                        result = new CDtACPWrapperStandard(certFilePath, appName);
                        break;
                    // iW3-DTã€€LITE
                    case EditionType.Lite:
                        result = new CDtACPWrapperLite(certFilePath, appName);
                        break;
                    case EditionType.None:
                        CDtDefines.Logger.LogError("EditionType Error."); 
                        break;
                }

                return result;
            }
            finally
            {
                // é–¢æ•°çµ‚äº†ãƒ­ã‚°å‡ºåŠ›
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        internal static uint ConvertException(System.Exception ex, EditionType editionType)
        {
            // Defaults to an empty name and code 0, which is what gets logged and returned for
            // None or an unlisted edition.
            Tuple<string, uint> exceptionInfo = new Tuple<string,uint>(string.Empty, 0);
            switch (editionType)
            {
                // iW5-DTã€€Standard
                case EditionType.Standard:
                    exceptionInfo = CDtACPWrapperStandard.ConvertException(ex);       
                    break;
                // iW3-DTã€€LITE
                case EditionType.Lite:
                    exceptionInfo = CDtACPWrapperLite.ConvertException(ex);       
                    break;
                case EditionType.None:
                    CDtDefines.Logger.LogError("EditionType Error.");
                    break;
            }
            // The code is written as eight uppercase hex digits, so code 0x1F logs as 0x0000001F.
            CDtDefines.Logger.LogError("{0} AppCertException ErrorCode:0x{1:X8}", exceptionInfo.Item1, exceptionInfo.Item2);
            return exceptionInfo.Item2;
        }


        
    }

}
