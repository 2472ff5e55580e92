/*
 * Saves an XmlDocument to a file through CIwFile.Save, logging entry and exit, and turns every
 * failure into a CDtBaseXmlLoadException carrying the original as its inner exception. The return
 * codes match the serializer accessor's, plus 183 for XmlException and 213 for anything else.
 * XMLSaveWithBackup saves this way and then reloads the written file, only logging a failure of
 * that reload.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.TaskTray.Utility
{
    /// <summary>
    /// XmlDocumentを利用し、XMLを読み書きするクラスです。
    /// </summary>
    public class CDtXMLDocAccessor
    {
        private const string s_moduleId = "TUT";
        private const long ERROR_SHARING_VIOLATION = 32L;
        private const long ERROR_LOCK_VIOLATION = 33L;
        /// <summary>
        /// ロガー
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger(s_moduleId);

        /// <param name="i_xmlFilePath">XMLファイルパス</param>
        /// <param name="i_xDoc">XMLドキュメント</param>
        public void XMLSave(string i_xmlFilePath, IXPathNavigable i_xDoc)
        {

            this.m_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                "i_xmlFilePath=[{0}]", i_xmlFilePath);

            // An IXPathNavigable that isn't an XmlDocument, such as an XPathDocument, becomes null
            // here, and that null is what is passed to CIwFile.Save.
            XmlDocument xDoc = i_xDoc as XmlDocument;

            try
            {
                // XML保存
                CIwFile.Save(xDoc, i_xmlFilePath);
            }
            catch (XmlException XML_e)
            {
                // XmlException is caught first and gets its own code, 183.
                this.m_logger.LogErrorException(XML_e);
                throw new CDtBaseXmlLoadException("XMLException", XML_e, 183);
            }
            catch (InvalidOperationException IO_e)
            {
                this.m_logger.LogErrorException(IO_e);
                throw new CDtBaseXmlLoadException("InvalidOperationException", IO_e, 103);
            }
            catch (DirectoryNotFoundException DNF_e)
            {
                this.m_logger.LogErrorException(DNF_e);
                throw new CDtBaseXmlLoadException("DirectoryNotFoundException", DNF_e, 113);
            }
            catch (FileNotFoundException FNF_e)
            {
                this.m_logger.LogErrorException(FNF_e);
                throw new CDtBaseXmlLoadException("FileNotFoundException", FNF_e, 123);
            }
            catch (PathTooLongException PTL_e)
            {
                this.m_logger.LogErrorException(PTL_e);
                throw new CDtBaseXmlLoadException("PathTooLongException", PTL_e, 133);
            }
            catch (IOException IO)
            {
                // Comes after the derived IOException types so they keep codes 113 to 133.
                this.m_logger.LogErrorException(IO);
                throw new CDtBaseXmlLoadException("IOException", IO, 143);
            }
            catch (NotSupportedException NS_e)
            {
                this.m_logger.LogErrorException(NS_e);
                throw new CDtBaseXmlLoadException("NotSupportedException", NS_e, 153);
            }
            catch (System.Security.SecurityException S_e)
            {
                this.m_logger.LogErrorException(S_e);
                throw new CDtBaseXmlLoadException("SecurityException", S_e, 163);
            }
            catch (UnauthorizedAccessException UA_e)
            {
                this.m_logger.LogErrorException(UA_e);
                throw new CDtBaseXmlLoadException("UnauthorizedAccessException", UA_e, 173);
            }
            catch(Exception e)
            {
                // Catch-all for whatever the earlier handlers don't match, with code 213. A
                // CDtBaseXmlLoadException thrown by a sibling catch is not caught again here, so
                // callers see exactly one wrapper.
                this.m_logger.LogErrorException(e);
                throw new CDtBaseXmlLoadException("Exception", e, 213);
            }
            finally
            {
                // Logs the end on success and after wrapping alike.
                this.m_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// XMLファイルをバックアップ付きで書き出します。
        /// </summary>
        /// <param name="i_xmlFilePath">XMLファイルパス</param>
        /// <param name="i_xDoc">XMLドキュメント</param>
        public void XMLSaveWithBackup(string i_xmlFilePath, IXPathNavigable i_xDoc)
        {
            // ファイルの保存
            this.XMLSave(i_xmlFilePath, i_xDoc);

            // No second file is written: the save above is followed by a read-back of the same
            // file. Any failure of that read is logged, not thrown, so the method returns normally
            // even when the saved file cannot be loaded. A failed save, though, throws before this
            // point.
            try
            {
                // ファイルのロード
                XmlDocument xDoc = new XmlDocument();
                CIwFile.Load(ref xDoc, i_xmlFilePath);
            }
            catch (Exception e)
            {
                this.m_logger.LogErrorException(e);
            }
        }
    }
}
