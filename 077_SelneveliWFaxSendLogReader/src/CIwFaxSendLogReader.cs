/*
 * Reads a document's fax send history from a cabinet storage location. The cabinet URI is turned
 * into a local folder path and checked to exist, then a reader made by a factory reads the entries
 * sent after a given time. Failures are rethrown as library exceptions carrying a
 * FaxSendLogReaderErrorCode value.
 */
using Selnevel.iW.FaxSendLog.IReader.Exception;
using Selnevel.iW.FaxSendLog.Reader.Exception;
using System;
using System.Collections.Generic;
using System.IO;
using IF_FaxSendLogReader = Selnevel.iW.FaxSendLog.IReader;

namespace Selnevel.iW.FaxSendLog.Reader
{
    /// <summary>
    /// ËeFAX¿M¬îÊuO`
    /// mà¹:
    ///            IwFaxSendLogReader
    /// [JX¿M¬îNX
    /// </summary>
    public static class CIwFaxSendLogReader
    {
        #region ¬îÊuO`æ¾
        /// <summary>
        /// æ¾ÎFax¿².Ìl®ÎùðÇÝÝî·B
        /// </summary>
        /// <param name="i_cabinetPath">Cabinet·UtXg[gÌp¥B</param>
        /// <param name="i_documentID">h­¬Ìh­h~ðú[tB</param>
        /// <param name="i_sendAfter">Du®Z[OÔW.
        /// `Énw·é¯Éæè1÷ÈÁ½Æ«ÍóÈØ­üÈÁ½Þð\·B</param>
        /// <returns>³í®ÎÌ©éió[t¬îÌðáutXg[gÇÝÝÌêÍIwDictionary\Ê</returns>
        /// <exception cref="CIwInvalidLibraryConfigException">The cabinet path does not exist.</exception>
        /// <exception cref="CIwLogReadException">Reading the send history failed.</exception>
        public static IDictionary<string, object> GetFaxSendHistory(string i_cabinetPath, string i_documentID, DateTime i_sendAfter)
        {
            IDictionary<string, object> l_result = null;

            //·UtXg[gpH¼Çµ­
            if (!IsExistCabinetPath(i_cabinetPath))
            {
                // This throw happens before the try block, so it reaches the caller as
                // CIwInvalidLibraryConfigException and is not wrapped.
                throw new CIwInvalidLibraryConfigException("StoragePath of User is invalid", null, "",
                                                          (int)FaxSendLogReaderErrorCode.NotExistCabinetPath);
            }

            try
            {
                l_result = new IF_FaxSendLogReader.CIwFaxSendLogReaderFactory().Create()
                           .Read(i_cabinetPath, i_documentID, i_sendAfter);
            }
            catch (CIwSendLogReaderException e)
            {
                // Reader exceptions pass on their own inner exception, not themselves, and get the
                // DBError code.
                throw new Exception.CIwLogReadException(e.Message, e.InnerException, "", (int)FaxSendLogReaderErrorCode.DBError);
            }
            catch (System.Exception e)
            {
                // This catch must stay after the reader-specific one, or it would take those
                // exceptions too; here the whole exception becomes the inner one.
                throw new Exception.CIwLogReadException(e.Message, e, "", (int)FaxSendLogReaderErrorCode.Error);
            }

            return l_result;
        }

        /// <summary>
        /// ·UtXg[gpL³»Ìè
        /// </summary>
        private static bool IsExistCabinetPath(string cabinetPath)
        {
            return Directory.Exists(UriToWindowsFolder(cabinetPath));
        }

        /// <summary>
        /// UtXg[gR³
        /// </summary>
        private static string UriToWindowsFolder(string path)
        {
            // A null or relative path makes this constructor throw, and that exception reaches the
            // caller unwrapped.
            var l_uri = new Uri(path);
            return l_uri.LocalPath + Uri.UnescapeDataString(l_uri.Fragment);
        }
        #endregion
    }
}
