/*
 * Keeps the fax destination entries in memory and stores them in one XML file in the local
 * application data folder for TaskTray. The constructor creates that folder if needed and, when
 * the file is missing, writes it with an empty list so later reads find it. ReadFaxList throws
 * away the in-memory entries and rebuilds them from the file; SaveFaxLists rebuilds the whole XML
 * document from the current entries and writes it over the file. The hand-written reader and
 * writer must agree on the same element names and nesting. When a read fails because the XML is
 * malformed, the file is rewritten empty before the failure is reported.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using System.Globalization;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 送信先リスト(Xmlと紐付く永続クラス)
    /// </summary>
    public class CDtFaxDestinationList
    {
        #region - Private Constants -
        /// <summary>一時保存ファイルリストのパス</summary>
        private static readonly string TEMP_FILE_LIST_DIRECTORYPATH = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Neutral) + @"\";
        /// <summary>一時保存ファイルリストのフルパス</summary>
        private static String FULLPATH_TEMP_FILE_NAME = TEMP_FILE_LIST_DIRECTORYPATH + TEMP_FILE_LIST_FILENAME;
        /// <summary>一時保存ファイル名</summary>
        private const string TEMP_FILE_LIST_FILENAME = "TempFaxDestinationList.xml"; 
        #endregion

        #region - Private Fields -
        /// <summary>
        /// Shares the module id of CDtFaxDestinationManager, so entries from both classes log under
        /// the same module.
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger(CDtFaxDestinationManager.s_moduleId);
        #endregion

        #region - Properties -
        /// <summary>
        /// The reader and writer below parse and build the XML by hand and do not consult this
        /// attribute.
        /// </summary>
        [XmlArrayItem(typeof(CDtFaxDestinationInfo))]
        /// <summary>送信先リスト</summary>
        public Collection<CDtFaxDestinationInfo> FaxDestinationLists
        {
            get
            {
                // Returns whichever collection the field holds now; SortByDateTimeAscending and
                // the read both swap in a new collection, so a reference taken earlier no longer
                // sees later changes.
                return this.m_faxDesList;
            }
        }
        #endregion

        #region - Private Fields -
        /// <summary>送信先リスト</summary>
        private Collection<CDtFaxDestinationInfo> m_faxDesList;
        /// <summary>XmlDocAccessor</summary>
        private CDtXMLDocAccessor m_xmlDocAccessor;
        #endregion 

        #region //////// - Constructors - ////////

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFaxDestinationList()
        {
            // Must exist before the SaveFaxLists call below, which writes this still empty list.
            this.m_faxDesList = new Collection<CDtFaxDestinationInfo>();
            
            // The folder must exist before the save below can create the file inside it.
            var tempDir = new DirectoryInfo(CDtFaxDestinationList.TEMP_FILE_LIST_DIRECTORYPATH);
            if (!tempDir.Exists)
            {
                tempDir.Create();
            }
            // Created before SaveFaxLists because saveFaxDestinationList writes through this
            // accessor.
            this.m_xmlDocAccessor = new Selnevel.elroVo.TaskTray.Utility.CDtXMLDocAccessor();
            //一時ファイルをチェックし、なければ作る
            if (!File.Exists(CDtFaxDestinationList.FULLPATH_TEMP_FILE_NAME))
            {
                // Writes a file holding an empty FaxDestinationLists element, so the first read
                // returns zero entries instead of failing.
                SaveFaxLists();
            }
        }
        #endregion

        #region //////// - Public Methods - ////////

        /// <summary>
        /// 情報を追加する
        /// </summary>
        /// <param name="itemInFolder">追加する送信先情報</param>
        public void Add(CDtFaxDestinationInfo itemInFolder)
        {
            // Appends without checking for duplicates; nothing is written to disk until
            // SaveFaxLists is called.
            this.m_faxDesList.Add(itemInFolder);
        }

        /// <summary>
        /// 情報を削除する
        /// </summary>
        /// <param name="itemInFolder">削除する送信先情報</param>
        public void Remove(CDtFaxDestinationInfo itemInFolder)
        {
            // Removes only the first item that Equals the argument, which is reference equality
            // unless the type overrides Equals; an absent item is ignored.
            this.m_faxDesList.Remove(itemInFolder);
        }

        /// <summary>
        /// SentTimeで並び替え
        /// </summary>
        public void SortByDateTimeAscending()
        {
            // Sorts a copy and then replaces the field, so the stored order changes only after the
            // sort has finished.
            List<CDtFaxDestinationInfo> sortFileList = this.m_faxDesList.ToList();
            // List.Sort is not stable, so entries with equal SendTime can come out in any order.
            sortFileList.Sort(CompareDateTime);

            this.m_faxDesList = new Collection<CDtFaxDestinationInfo>(sortFileList);
        }

        /// <summary>
        /// SentTime比較
        /// </summary>
        /// <param name="i_faxInfo1">比較対象1</param>
        /// <param name="i_faxInfo2">比較対象2</param>
        /// <returns>比較結果</returns>
        private int CompareDateTime(CDtFaxDestinationInfo i_faxInfo1, CDtFaxDestinationInfo i_faxInfo2)
        {
            // The arguments are swapped, so later times sort first: with info1 at 09:00 and info2
            // at 10:00, the call compares 10:00 with 09:00, gets a positive result, and places the
            // 10:00 entry first.
            return DateTime.Compare(i_faxInfo2.SendTime, i_faxInfo1.SendTime);
        }

        /// <summary>
        /// 送信リストデータ構造の取得
        /// </summary>
        /// <returns>送信リストデータ構造</returns>
        public CDtFaxDestinationList ReadFaxList()
        {
            try
            {
                // The return value is ignored; the read has already replaced m_faxDesList, and the
                // caller reads the entries through this instance.
                this.readFaxDestinationList();
                return this;
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // ユーザの定義ファイルが壊れていた場合、空のリストで保存し直す
                Exception innerEx = ex;
                // Starts with the caught exception itself, then follows the InnerException chain
                // to the end.
                do
                {
                    // Matches only the exact XmlException type; exceptions derived from it do not
                    // trigger the restore.
                    if (innerEx.GetType().Equals(typeof(XmlException)))
                    {
                        // Empties the list and overwrites the broken file, so the next read gets
                        // an empty list instead of the same parse error.
                        retrieveDefinitionFile();
                        break;
                    }

                    innerEx = innerEx.InnerException;
                } while (innerEx != null);

                // Thrown even after a successful restore, so this read still reports failure,
                // keeping message, cause and return code.
                throw CDtXmlLoadFailedException.NewInstance(ex);
            }
        }

        /// <summary>
        ///  送信リスト データ保存
        /// </summary>
        public void SaveFaxLists()
        {
            try
            {
               // saveFaxDestinationList already converts this exception type; the catch below
               // wraps it once more and keeps its message, inner exception and return code. Other
               // exception types pass through unchanged.
               this.saveFaxDestinationList();
            }
            catch (CDtBaseXmlLoadException ex)
            {
                throw CDtXmlLoadFailedException.NewInstance(ex);
            }
        }
        #endregion

        #region //////// - Private Methods - ////////

        /// <summary>
        /// 定義ファイルのリストア
        /// </summary>
        private void retrieveDefinitionFile()
        {
            try
            {
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Clears whatever the failed read had added before the error, so the file is
                // rewritten with zero entries.
                this.m_faxDesList.Clear();
                this.saveFaxDestinationList();
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Logs only the underlying cause and does not rethrow, so ReadFaxList goes on to
                // throw its own exception.
                this.m_logger.LogErrorException(ex.InnerException);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 送信リスト データ取得
        /// </summary>
        /// <returns>送信先リスト</returns>
        /// <exception cref="CDtBaseXmlLoadException">XMLの読み込みに失敗しました。 </exception>
        private Collection<CDtFaxDestinationInfo> readFaxDestinationList()
        {
            try
            {
                // Each call starts with a new collection, so entries are never merged with an
                // earlier read.
                this.m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // 初期化
                this.m_faxDesList = new Collection<CDtFaxDestinationInfo>();

                // xml読み込み
                XmlDocument xmlDoc = new XmlDocument();
                // A missing folder or file is logged and gives an empty list rather than an error.
                // These are caught here because both are IOExceptions and would otherwise reach
                // the IOException handler below.
                try
                {
                    CIwFile.Load(ref xmlDoc, FULLPATH_TEMP_FILE_NAME); 
                }
                catch (DirectoryNotFoundException dNotE)
                {
                    this.m_logger.LogErrorException(dNotE);
                    return this.m_faxDesList;
                }
                catch (FileNotFoundException fNotE)
                {
                    this.m_logger.LogErrorException(fNotE);
                    return this.m_faxDesList;
                }
                
                // GetElementsByTagName searches all descendants, so every FaxDestinationLists
                // element at any depth contributes entries.
                foreach (XmlNode faxDestinationListsNode in xmlDoc.DocumentElement.GetElementsByTagName("FaxDestinationLists"))
                {
                    // Every child node becomes one entry, whatever its name. A child that lacks
                    // any of the six elements makes SelectSingleNode return null, and the
                    // resulting exception ends in the general handler.
                    foreach (XmlNode faxDestinationInfo in faxDestinationListsNode)
                    {
                       // SendTime is parsed with the invariant culture. The writer ends the value
                       // with Z, so DateTime.Parse gives it back converted to local time. Text
                       // that cannot be parsed raises FormatException, which reaches the general
                       // handler.
                       var newList = new CDtFaxDestinationInfo();
                       // Printer名
                        newList.PrinterName = faxDestinationInfo.SelectSingleNode("PrinterName").InnerText;
                        // 送信時刻
                        newList.SendTime = DateTime.Parse(faxDestinationInfo.SelectSingleNode("SendTime").InnerText, CultureInfo.InvariantCulture);
                        // FAX番号
                        newList.FaxNumber = faxDestinationInfo.SelectSingleNode("FaxNumber").InnerText;
                        // 宛先名
                        newList.DestinationName = faxDestinationInfo.SelectSingleNode("DestinationName").InnerText;
                        // 会社名
                        newList.CompanyName = faxDestinationInfo.SelectSingleNode("CompanyName").InnerText;
                        // 部署名
                        newList.DepartmentName = faxDestinationInfo.SelectSingleNode("DepartmentName").InnerText;
                        // 追加
                        this.m_faxDesList.Add(newList);
                    }
                }      
                // Returns the filled collection; the same collection is also left in m_faxDesList,
                // which is what ReadFaxList relies on.
                return this.m_faxDesList;
            }
            catch (XmlException xEx)
            {
                this.m_logger.LogErrorException(xEx);
                // The XmlException is passed as the inner exception, and ReadFaxList's chain
                // search looks for exactly that to decide whether to restore the file.
                throw new CDtBaseXmlLoadException("XMLException", xEx, 183);
            }
            catch(PathTooLongException pEx)
            {
                // PathTooLongException derives from IOException, so this handler must stay above
                // the IOException one or it will never run.
                this.m_logger.LogErrorException(pEx);
                throw new CDtBaseXmlLoadException("PathTooLongException", pEx, 133);
            }
            catch(IOException iEx)
            {
                this.m_logger.LogErrorException(iEx);
                // Any other IOException from the load ends here with its own return code; the
                // not-found cases are already handled inside.
                throw new CDtBaseXmlLoadException("IOException", iEx, 143);
            }
            catch(UnauthorizedAccessException uEx)
            {
                this.m_logger.LogErrorException(uEx);
                throw new CDtBaseXmlLoadException("UnauthorizedAccessException", uEx, 173);
            }
            catch (ArgumentException aEx)
            {
                this.m_logger.LogErrorException(aEx);
                // Also receives the exceptions derived from ArgumentException, because no narrower
                // handler comes before it.
                throw new CDtBaseXmlLoadException("ArgumentException", aEx, 193);
            }
            catch(NotSupportedException nEx)
            {
                this.m_logger.LogErrorException(nEx);
                throw new CDtBaseXmlLoadException("NotSupportedException", nEx, 203);
            }
            catch(Exception ex)
            {
                this.m_logger.LogErrorException(ex);
                // The last-resort handler; null nodes and parse failures in the entry loop are
                // wrapped here with their own return code.
                throw new CDtBaseXmlLoadException("Exception", ex, 213);
            }
            finally
            {
                this.m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 送信先リストの保存
        /// </summary>
        private void saveFaxDestinationList()
        {            
            try
            {
                // Builds a new document each time, so the saved file holds exactly the current
                // list and nothing from the previous file survives.
                XmlDocument xmlDoc = new XmlDocument();

                //宣言文
                XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);
                //ルートノード
                XmlElement root = xmlDoc.CreateElement("CDtFaxDestinationList");
                // The nesting of root, FaxDestinationLists, one CDtFaxDestinationInfo per entry
                // and six child elements is the layout readFaxDestinationList expects.
                xmlDoc.AppendChild(root);

                //リストヘッダ部(FaxDestinationLists)
                XmlElement listheader = xmlDoc.CreateElement("FaxDestinationLists");
                root.AppendChild(listheader);

                // An empty list still writes the FaxDestinationLists element, which reads back as
                // zero entries.
                foreach (CDtFaxDestinationInfo faxDesInfo in this.m_faxDesList)
                {
                    //リスト明細部(CDtFaxDestinationInfo)
                    XmlElement listrow = xmlDoc.CreateElement("CDtFaxDestinationInfo");
                    listheader.AppendChild(listrow);

                    //プリンタ名
                    XmlNode nodePrinterName = xmlDoc.CreateElement("PrinterName");
                    nodePrinterName.InnerText = faxDesInfo.PrinterName;
                    listrow.AppendChild(nodePrinterName);

                    //送信時刻
                    XmlNode nodeSendTime = xmlDoc.CreateElement("SendTime");
                    // Local and Unspecified times are converted to UTC and written with a Z
                    // suffix, so the stored value does not depend on the machine's culture.
                    nodeSendTime.InnerText = XmlConvert.ToString(faxDesInfo.SendTime, XmlDateTimeSerializationMode.Utc);
                    listrow.AppendChild(nodeSendTime);

                    //FAX番号
                    XmlNode nodeFax = xmlDoc.CreateElement("FaxNumber");
                    nodeFax.InnerText = faxDesInfo.FaxNumber;
                    listrow.AppendChild(nodeFax);

                    //宛先名
                    XmlNode nodeDesName = xmlDoc.CreateElement("DestinationName");
                    nodeDesName.InnerText = faxDesInfo.DestinationName;
                    listrow.AppendChild(nodeDesName);

                    //会社名
                    XmlNode nodeCmpName = xmlDoc.CreateElement("CompanyName");
                    nodeCmpName.InnerText = faxDesInfo.CompanyName;
                    listrow.AppendChild(nodeCmpName);

                    //部署名
                    XmlNode nodeDepName = xmlDoc.CreateElement("DepartmentName");
                    nodeDepName.InnerText = faxDesInfo.DepartmentName;
                    listrow.AppendChild(nodeDepName);
                }              

                // Always writes to the one fixed path, replacing the earlier contents.
                this.m_xmlDocAccessor.XMLSave(CDtFaxDestinationList.FULLPATH_TEMP_FILE_NAME, xmlDoc as IXPathNavigable);
            }
            catch (CDtBaseXmlLoadException ex)
            {
                // Wraps the accessor's failure so callers receive a CDtXmlLoadFailedException that
                // keeps the original return code.
                throw CDtXmlLoadFailedException.NewInstance(ex);
            }
        }

        #endregion
    }
}
