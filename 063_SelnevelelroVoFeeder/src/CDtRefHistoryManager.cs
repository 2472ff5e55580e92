/*
 * Keeps a history map of reference ids to optional date strings in an XML file, as FeedItem
 * elements with id and date attributes under a ReferenceHistory root. The public Save and Load
 * overloads each take the instance lock and hand off to the private saveRefHitory and
 * loadRefHistory, where a null path selects the default file built in the constructor. Saving
 * creates the folder and a seed file when absent, loads the file, replaces the root's children
 * with the map's entries and writes it back. Loading turns the children back into a map, and
 * failures reach callers as CDtFeederRefHistoryException carrying a composed error code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;

using System.Xml;
using System.Xml.XPath;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
 
namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// referenec used by DT_xxxx list history
    /// if match the order file name, may base on reference change code processing
    /// </summary>
    public class CDtRefHistoryManager
    {
        //change xml file reference code list data key name
        private const String REFHISTORY_ITEM_NODE = "ReferenceHistory";
        /// <summary>
        /// Element name of each history entry; one is written per dictionary key and read back as
        /// one map entry.
        /// </summary>
        private const String FEED_ITEM_NODE = "FeedItem";
        //reference name
        private const String ID_ITEM_ATTRIBUTE = "id";
        //change xml refernece update time
        private const String DATE_ITEM_ATTRIBUTE = "date";
        /// <summary>
        /// Joined to the feeder folder from GetLocalAppDataPath in the constructor to form the
        /// default path, which is used whenever a caller passes no path.
        /// </summary>
        private const String FEEDER_REF_HISTORY_XML_FILE = "FeederRefHistory.xml";
        /// <summary>
        /// Class part of every error code built here; CreateFullErrorCode combines it with a
        /// per-method id and a detail number.
        /// </summary>
        private String CLASS_ID;
        private readonly String REFHISTORY_XML_PATH;
        /// <summary>
        /// Per-instance lock, so calls through one manager run one at a time, while separate
        /// managers pointing at the same file do not wait on each other.
        /// </summary>
        private Object m_refHitoryLock = null;
        /// <summary>
        /// constructor
        /// </summary>
        public CDtRefHistoryManager()
        {
            this.CLASS_ID = "18";
            this.REFHISTORY_XML_PATH = CIwAppEnvironment.GetLocalAppDataPath("Feeder") +
                                        Path.DirectorySeparatorChar + FEEDER_REF_HISTORY_XML_FILE;
            m_refHitoryLock = new object();
        }
        /// <summary>
        /// save reference code data list 
        /// </summary>
        /// <param name="i_RefHitoryDic">save reference code data list</param>
        public void SaveRefHistory(Dictionary<String, String> i_RefHitoryDic)
        {
            // The one-argument overloads pass null, which the private methods replace with the
            // default path.
            lock (m_refHitoryLock)
            {
                this.saveRefHitory(i_RefHitoryDic, null);
            }
        }
        /// <summary>
        /// save reference code data list into array files
        /// </summary>
        /// <param name="i_RefHitoryDic">save reference code data list</param>
        /// <param name="i_RefFilePath">save outer saving position,if null internal processed</param>
        public void SaveRefHistory(Dictionary<String, String> i_RefHitoryDic, String i_RefFilePath)
        {
            lock (m_refHitoryLock)
            {
                this.saveRefHitory(i_RefHitoryDic, i_RefFilePath);
            }
        }
        /// <summary>
        /// read file reference code data list
        /// </summary>
        /// <returns>read file reference code list</returns>
        public Dictionary<String, String> LoadRefHistory()
        {
            lock (m_refHitoryLock)
            {
                return this.loadRefHistory(null);
            }

        }
        /// <summary>
        /// read file reference code data list
        /// </summary>
        /// <param name="i_RefFilePath">read file position,if null internal processed</param>
        /// <returns>read file reference code list</returns>
        public Dictionary<String, String> LoadRefHistory(String i_RefFilePath)
        {
            lock (m_refHitoryLock)
            {
                return this.loadRefHistory(i_RefFilePath);
            }
        }
        /// <summary>
        /// save data into xml element
        /// </summary>
        /// <param name="i_listViewColumnDocument">input XML File Reference</param>
        /// <param name="i_listViewColumnDocumentNode">xml node reference</param>
        /// <param name="i_refHitoryDic">save reference code data list</param>
        protected virtual void setXmlElement(IXPathNavigable i_listViewColumnDocument, 
                                            IXPathNavigable i_listViewColumnDocumentNode,
                                            Dictionary<String, String> i_refHitoryDic)
        {            
            String METHOD_ID = "02";
            try
            {               
                //input data null throw exception
                if (null == i_refHitoryDic)
                {
                    // Raised before any element is built; saveRefHitory rethrows it before
                    // SaveXmlFile is reached, so the file on disk is not rewritten with the
                    // cleared root.
                    throw new CDtFeederRefHistoryException("FeederRefHistory.xml refHistoryDic data null."
                                                           , "FED",
                                                            CDtFeederUtility.CreateFullErrorCode(CLASS_ID,
                                                                                                 METHOD_ID,
                                                                                                 "002"));
                }

                XmlElement element;
                // Both parameters are cast with as, so arguments that are not an XmlDocument and
                // an XmlNode become null, and the resulting NullReferenceException is wrapped
                // below with detail 001.
                XmlDocument document = i_listViewColumnDocument as XmlDocument;
                XmlNode node = i_listViewColumnDocumentNode as XmlNode;

                //refhistory data save xml element
                foreach (String refStr in i_refHitoryDic.Keys)
                {
                    //"FeedItem" xml node add
                    element = document.CreateElement(FEED_ITEM_NODE);

                    //custom node id attribute
                    element.SetAttribute(ID_ITEM_ATTRIBUTE, refStr.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    // A null value yields a FeedItem without a date attribute, and loadRefHistory
                    // maps a missing date back to null, so {"A": "v1", "B": null} is written as
                    // FeedItem id="A" date="v1" and FeedItem id="B", and reads back the same.
                    if(null != i_refHitoryDic[refStr])
                    {
                        //custom node date attribute
                        element.SetAttribute(DATE_ITEM_ATTRIBUTE, i_refHitoryDic[refStr].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    //save document
                    node.AppendChild(element);
                }
            }
            catch (CDtFeederRefHistoryException)
            {
                // Rethrown unchanged so the null-map error keeps detail 002 instead of being
                // rewrapped with 001 by the general handler.
                throw;
            }
            catch (Exception e)
            {
                throw new CDtFeederRefHistoryException("FeederRefHistory.xml setXmlElement error."
                                                        , e,
                                                         "FED",
                                                         CDtFeederUtility.CreateFullErrorCode(CLASS_ID,
                                                                                              METHOD_ID,
                                                                                              "001"));
            }

            return;
        }
        /// <summary>
        /// save reference code data list
        /// </summary>
        /// <param name="i_refHitoryDic">save reference code data list</param>
        /// <param name="i_RefFilePath">save outer saving position,if null internal processed</param>
        private void saveRefHitory(Dictionary<String, String> i_refHitoryDic, String i_RefFilePath)
        {
            String METHOD_ID = "01";
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("saveRefHitory"));
                // A null path means the default file built in the constructor.
                String refItemData = i_RefFilePath;
                if (null == refItemData)
                {
                    refItemData = this.REFHISTORY_XML_PATH;
                }

                DirectoryInfo info;
                info = Directory.GetParent(refItemData);

                // The folder is created on demand; if creation fails with an IO, access or
                // unsupported-path error, the failure is logged and the method returns without
                // saving and without throwing.
                if (!Directory.Exists(info.FullName))
                {
                    try
                    {
                        //create directory
                        CDtDefines.Logger.LogComment(15, "CreateDirectory:{0} at {1}", info.FullName, GetType().Name + "." + CIwLogger.GetMethodName("saveRefHitory"));
                        Directory.CreateDirectory(info.FullName);
                    }
                    catch (IOException ex0)
                    {
                        CDtDefines.Logger.LogErrorException(ex0);
                        return;
                    }
                    catch (UnauthorizedAccessException ex1)
                    {
                        CDtDefines.Logger.LogErrorException(ex1);
                        return;
                    }
                    catch (NotSupportedException ex2)
                    {
                        CDtDefines.Logger.LogErrorException(ex2);
                        return;
                    }
                }

                if (!File.Exists(refItemData))
                {
                    // A missing file is seeded with an XML declaration and an empty
                    // ReferenceHistory root, so the load below finds a document element to fill.
                    using (XmlTextWriter writer = new XmlTextWriter(refItemData, System.Text.Encoding.UTF8))
                    {
                        writer.Formatting = Formatting.Indented;

                        writer.WriteStartDocument();

                        writer.WriteStartElement(REFHISTORY_ITEM_NODE);
                        writer.WriteString("");
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                }
                
                XmlDocument document = new XmlDocument();

                CDtFeederXmlFileAccess accessXmlFile = new CDtFeederXmlFileAccess();

                Boolean bValue = false;

                if (File.Exists(refItemData))
                {
                    bool bUnlockRetry = false;
                    // The retry flag handed to the loader is set only for paths that
                    // IsCommonDataPath does not accept.
                    if (!CDtFeederUtility.IsCommonDataPath(refItemData))
                    {
                        //common path
                        bUnlockRetry = true;
                    }
                    // A false return from LoadXmlFileWithoutMessageShowing is treated as a
                    // successful load; a true return leads to the access error with detail 001
                    // below.
                    bValue = accessXmlFile.LoadXmlFileWithoutMessageShowing(ref document, refItemData, bUnlockRetry);
                }
                if (!bValue)
                {
                    // A loaded document without a root ends the method without writing; otherwise
                    // every child and attribute of the root is removed, so the saved file holds
                    // exactly the given map's entries rather than a merge with older ones.
                    XmlNode documentNode = document.DocumentElement;
                    if (null == documentNode)
                    {
                        return;
                    }
                    //删除旧的历史记录，插入新的纪录
                    documentNode.RemoveAll();

                    //refhistory data save xml element
                    setXmlElement(document, documentNode, i_refHitoryDic);

                    // A true return from SaveXmlFile is treated as a failed save and raised with
                    // detail 003, matching the loader's convention that true means an error.
                    if (accessXmlFile.SaveXmlFile(document, refItemData))
                    {
                        //未发生错误但是结果为保存失败
                        //属于认为错误
                        throw new CDtFeederRefHistoryException("Fail to save RefHistoryXml file."
                                                              , "FED",
                                                             CDtFeederUtility.CreateFullErrorCode(CLASS_ID,
                                                                                                  METHOD_ID,
                                                                                                  "003"));
                    }

                }
                else
                {
                    //xml access error
                    throw new CDtFeederRefHistoryException("FeederRefHistory.xml access error."
                                                            , "FED",
                                                             CDtFeederUtility.CreateFullErrorCode(CLASS_ID,
                                                                                                  METHOD_ID,
                                                                                                  "001"));
                }
            }
            catch (CDtFeederRefHistoryException)
            {                
                // Exceptions this class already raised pass through untouched; any other, such as
                // from Directory.GetParent or the XML writer, is wrapped with detail 002 and kept
                // as the inner exception.
                throw;
            }
            catch (Exception ex)
            {
                throw new CDtFeederRefHistoryException("FeederRefHistory.xml save error."
                                                        , ex
                                                         , "FED",
                                                          CDtFeederUtility.CreateFullErrorCode(CLASS_ID,
                                                                                               METHOD_ID,
                                                                                               "002"));
            }
            finally
            {
                // Runs on every exit, including the early returns after a failed folder creation
                // or a rootless document.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("saveRefHitory"));
            }
        }
        /// <summary>
        /// reading existing archive save item list
        /// </summary>
        /// <param name="i_RefFilePath">read file position,if null internal processed</param>
        /// <returns>save item list</returns>
        private Dictionary<String, String> loadRefHistory(String i_RefFilePath)
        {
            String METHOD_ID = "03";

            Dictionary<String, String> refItemInfo = new  Dictionary<String, String>();

            try
            {
                String refItemData = i_RefFilePath;
                if(null == refItemData)
                {
                    refItemData = this.REFHISTORY_XML_PATH;    
                }
                // A missing file returns null rather than an empty map, so callers can tell a
                // missing history file from one whose root has no entries.
                if (!File.Exists(refItemData))
                {
                    return null;
                }
                XmlDocument document = new XmlDocument();
                CDtFeederXmlFileAccess accessXmlFile = new CDtFeederXmlFileAccess();

                bool bUnlockRetry = false;
                if (!CDtFeederUtility.IsCommonDataPath(refItemData))
                {
                    //common path
                    bUnlockRetry = true;
                }
                // As in saving, false means the document loaded, and true leads to the access
                // error below.
                Boolean errorFlag = accessXmlFile.LoadXmlFileWithoutMessageShowing(ref document, refItemData, bUnlockRetry);

                if (!errorFlag)
                {
                    XmlElement documentNode = document.DocumentElement;

                    //xml analysis
                    for (int i = 0; i < documentNode.ChildNodes.Count; i++)
                    {
                        String refDate  = null;
                        // Every child of the root is read as a FeedItem without its name being
                        // checked; a child lacking an id attribute makes the Value access throw,
                        // and a repeated id makes Dictionary.Add throw, both ending in the load
                        // error below.
                        XmlNode refItemListNode = documentNode.ChildNodes[i];//feeditem
                        String refIdStr = refItemListNode.Attributes.GetNamedItem(ID_ITEM_ATTRIBUTE).Value;//feeditem item no

                        XmlNode refDateNode = refItemListNode.Attributes.GetNamedItem(DATE_ITEM_ATTRIBUTE);
                        if (null != refDateNode)
                        {
                            refDate   = refItemListNode.Attributes.GetNamedItem(DATE_ITEM_ATTRIBUTE).Value;
                        }
                        refItemInfo.Add(refIdStr, refDate);
                       
                    }
                }
                else
                {
                    //xml get error
                    throw new CDtFeederRefHistoryException("FeederRefHistory.xml access error."
                                                            , "FED",
                                                             CDtFeederUtility.CreateFullErrorCode(CLASS_ID,
                                                                                                  METHOD_ID,
                                                                                                  "001"));
                }
                
                return refItemInfo;
            }
            catch (Exception ex)
            {
                // This handler catches everything thrown in the try, including the access error
                // raised above, logs it and rethrows it wrapped with detail 002, so callers of a
                // load always see 002 with the first exception inside.
                CDtDefines.Logger.LogErrorException(ex);                
                throw new CDtFeederRefHistoryException("FeederRefHistory.xml load error."
                                                       , ex,
                                                        "FED",
                                                         CDtFeederUtility.CreateFullErrorCode(CLASS_ID,
                                                                                              METHOD_ID,
                                                                                              "002"));
            }
        }
        
    }
}
