/*
 * Reads and writes the Feeder system settings, which are kept in an XML document whose child
 * elements carry property and value attributes. Read and SetNode load the document lazily through
 * getFeederSettingData. That method prefers the per-user local copy and falls back to the common
 * default copy. The caller then looks up, or overwrites, the value attribute of the element whose
 * property matches the requested setting kind. SetNode changes only the in-memory document, and
 * Write saves that same document to the per-user path, so Write is meant to follow the Read or
 * SetNode calls that loaded it. Each load and save holds a named system mutex for the duration of
 * the file access, and Dispose closes that mutex handle.
 */
using System;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml;
using System.IO;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// FEEDERのシステム設定データREAD/WRITEを行うクラス
    /// </summary>
    class CDtFeederSystemSettingData : IDtFeederSystemSettingData, IDisposable
    {
        /// <summary>
        /// クラスID
        /// </summary>
        private static string CLASS_ID = "26";

        /// <summary>
        /// 設定値XMLプロパティ値
        /// </summary>
        private const string SYSTEM_XMLNODE_PROPERTY = "property";

        /// <summary>
        /// 設定値XMLバリュー値
        /// </summary>
        private const string SYSTEM_XMLNODE_VALUE = "value";

        /// <summary>
        /// プレビュー非表示XMLItemListノード
        /// </summary>
        private const string PREVIEW_NON_DISPLAY_XMLNODE_ITEMLIST = "ItemList";

        /// <summary>
        /// プレビュー非表示XMLItemノード(ItemList内)
        /// </summary>
        private const string PREVIEW_NON_DISPLAY_XMLNODE_ITEM = "Item";

        /// <summary>
        /// プレビュー非表示XMLブル非表示XML属性
        /// </summary>
        private const string PREVIEW_NON_DISPLAY_XMLATTRIBUTE_EXTENSION = "extension";

        /// <summary>
        /// ブラウザーデータアクセス用Mutex
        /// </summary>
        private const string USERBROWSER_MUTEX_NAME = "elroVo_SystemSettingXmlMutex";

        /// <summary>
        /// デフォルトCommonApplicationDataPathとファイル名を連結したもの
        /// </summary>
        private readonly string SYSTEM_DEFAULT_XML_PATH;

        /// <summary>
        /// ユーザーはApplicationDataPathとファイル名を連結したもの
        /// </summary>
        private readonly string SYSTEM_SETTING_XML_PATH;

        /// <summary>
        /// システム設定ファイルデータ
        /// </summary>
        private XmlDocument m_systemSettingDataFile;

        /// <summary>
        /// ブラウザーデータアクセス用Mutex
        /// </summary>
        private Mutex m_browserSystemSettingDataAccessMutex;

        /// <summary>
        /// デストラクタCheck用領域
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public CDtFeederSystemSettingData()                       
        {
            // The default file under the common application data Feeder folder is only a read
            // fallback for when the per-user file is absent.
            this.SYSTEM_DEFAULT_XML_PATH = CIwAppEnvironment.GetCommonAppDataPath(CDtDefines.FEEDER_FOLDER) + Path.DirectorySeparatorChar + CDtDefines.DEFAULT_SYSTEM_SETTING_FILE_NAME;
            // The per-user local application data file is read first and is the only file that
            // writeSystemSetting saves to.
            this.SYSTEM_SETTING_XML_PATH = CIwAppEnvironment.GetLocalAppDataPath(CDtDefines.FEEDER_FOLDER) + Path.DirectorySeparatorChar + CDtDefines.SYSTEM_SETTING_FILE_NAME;
            // Null marks the document as not yet loaded; readSystemSetting and
            // setNodeSystemSetting check this before calling getFeederSettingData.
            this.m_systemSettingDataFile = null;
        }

        /// <summary>
        /// 設定ファイルよりデータ読み込み
        /// </summary>
        /// <param name="i_tagInquiry">呼び出し種別</param>
        /// <param name="i_fileName">対象ファイル名</param>
        /// <returns>読み込みデータ</returns>
        public string Read(DtFeederSettingData i_tagInquiry, string i_fileName)
        {                        
            string data = null;

            // Only the exact, case-sensitive bare name SystemSetting.xml is handled; any other
            // value, including a full path, returns null without touching disk.
            if (CDtDefines.SYSTEM_SETTING_FILE_NAME.Equals(i_fileName))
            {
                data = this.readSystemSetting(i_tagInquiry);
            }                       
            
            return data;
        }
        
        /// <summary>
        /// 指定したファイルよりデータ読込
        /// </summary>
        /// <param name="i_tagInquiry">呼び出し種別</param>
        /// <param name="i_filePath">ファイル名</param>
        /// <returns>読み込みデータ</returns>
        public string ReadEx(DtFeederSettingData i_tagInquiry, string i_filePath)
        {            
            // Returns null for every argument; neither parameter is read.
            return null;
        }            
            
        /// <summary>
        /// 設定ファイルにデータ書き込み
        /// </summary>
        /// <param name="i_fileName">ファイル名</param>
        /// <returns>データwriteは行ったかどうか(ture:行った/false:行わなかった)</returns>
        /// <exception cref="System.Exception">すべてのExceptionchatch</exception>
        public bool Write(string i_fileName)
        {                
            bool result = false;
            // Uses the same bare-name check as Read; any other name returns false without saving
            // anything.
            if (CDtDefines.SYSTEM_SETTING_FILE_NAME.Equals(i_fileName))
            {
                result = this.writeSystemSetting();
            }                      
            
            return result;
        }             

        /// <summary>
        /// 要素追加
        /// </summary>
        /// <param name="i_tagInquiry">呼び出し種別</param>
        /// <param name="i_writeData">書き込みデータ</param>
        /// <param name="i_fileName">対象ファイル名(フルパス)</param>
        public void SetNode(DtFeederSettingData i_tagInquiry, string i_writeData, string i_fileName)
        {
            // Only the exact bare name SystemSetting.xml matches, so a full path is ignored; the
            // new value stays in memory until Write saves it.
            if (CDtDefines.SYSTEM_SETTING_FILE_NAME.Equals(i_fileName))
            {
                this.setNodeSystemSetting(i_tagInquiry, i_writeData);
            }
        }
        
        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            // Passing true also closes the mutex handle; SuppressFinalize then tells the runtime
            // that cleanup has already been done for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// システム設定ファイルよりデータ読み込み
        /// </summary>
        /// <param name="i_tagInquiry">呼び出し種別</param>
        /// <returns>結果文字列</returns>
        private string readSystemSetting(DtFeederSettingData i_tagInquiry)
        {            
            string data = null;
            
            bool result = false;            
            if (null == this.m_systemSettingDataFile)
            {
                result = this.getFeederSettingData();
            }
            if (false == result)
            {
                return data;
            }                                             
            
            // Each child of the root must be an element carrying both property and value
            // attributes, since both are dereferenced without null checks.
            XmlElement root = this.m_systemSettingDataFile.DocumentElement;                                                                                              
            string nodeValue = getSystemSettingNodeName(i_tagInquiry);                
            // A linear scan where the first child whose property equals the mapped name wins, so
            // later duplicates are ignored; for example, IsAutoLaunchChecked maps to AutoLaunch
            // and returns that element's value string, or null when no child matches.
            foreach (XmlNode node in root.ChildNodes)
            {
                if ((node.Attributes.GetNamedItem(SYSTEM_XMLNODE_PROPERTY).Value).Equals(nodeValue))
                {
                    data = node.Attributes.GetNamedItem(SYSTEM_XMLNODE_VALUE).Value;
                    break;
                }
            }

            return data;
        }
        
        /// <summary>
        /// システム設定ファイルへ書き込み
        /// </summary>
        /// <returns>データ書込み処理実施フラグ(ture:行った/false:行わなかった)</returns>

        private bool writeSystemSetting()
        {
            // With class ID 26, the codes shown to the user are FED + 26 + 01 + 001 = FED2601001
            // for a reported save failure and FED2601002 for an exception.
            string mesageId = "01";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("writeSystemSetting"));
                // The mutex is taken before saving so that another holder of the same mutex waits;
                // the finally releases it even when an exception is thrown.
                this.getBrowserDataAccessRights();

                CDtFeederXmlFileAccess xmlFileAccess = new CDtFeederXmlFileAccess();

                // ユーザーAppData配下にフォルダ作成 
                CDtFeederUtility.CreateDirectory(this.SYSTEM_SETTING_XML_PATH);

                // A true return from SaveXmlFile is treated as a failure here; it is reported with
                // the per-user target path and returns false.
                if (true == xmlFileAccess.SaveXmlFile(this.m_systemSettingDataFile, this.SYSTEM_SETTING_XML_PATH))
                {
                    // MG_SSD_0003 = 「システム設定の出力を失敗しました。\nファイル名：[FileName(%1)]」
                    CDtShowMessageBox.ShowMessageBox("MG_SSD_0003", new string[] { CDtDefines.MODULE_ID_SYSTEM_SETTING_DIALOG + CLASS_ID + mesageId + "001", this.SYSTEM_SETTING_XML_PATH });
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Every exception ends here: it is logged, shown with code FED2601002, and turned
                // into false, so callers of Write get a result instead of an exception.
                CDtDefines.Logger.LogErrorException(ex);
                // MG_SSD_0003 = 「システム設定の出力を失敗しました。\nファイル名：[FileName(%1)]」
                CDtShowMessageBox.ShowMessageBox("MG_SSD_0003", new string[] { CDtDefines.MODULE_ID_SYSTEM_SETTING_DIALOG + CLASS_ID + mesageId + "002", this.SYSTEM_SETTING_XML_PATH });
                return false;
            }
            finally
            {
                this.releaseBrowserDataAccessRights();
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("writeSystemSetting"));
            }
        }       

        
        /// <summary>
        /// 指定ノード値に対応するノードの値
        /// </summary>
        /// <param name="i_tagInquiry">呼び出し種別</param>
        /// <param name="i_writeData">書込みする情報</param>       
        /// <exception cref="System.Exception">すべてのException</exception>
        private void setNodeSystemSetting(DtFeederSettingData i_tagInquiry, string i_writeData)
        {
            // Mirrors readSystemSetting: load lazily, map the kind to a property name, then
            // overwrite the value attribute of the first matching child.
            bool result = false;
            if (null == this.m_systemSettingDataFile)
            {
                result = this.getFeederSettingData();
            }
            if (false == result)
            {
                return;
            }                                             
            
            XmlElement root = this.m_systemSettingDataFile.DocumentElement;
            string nodeValue = getSystemSettingNodeName(i_tagInquiry);                
            // When no child matches, the loop ends without a change; no new element is ever added
            // for a missing property.
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlNode propertyNode = node.Attributes.GetNamedItem(SYSTEM_XMLNODE_PROPERTY);                                                                
                XmlNode valueNode = node.Attributes.GetNamedItem(SYSTEM_XMLNODE_VALUE);

                if (propertyNode.Value.Equals(nodeValue))
                {
                    // i_writeData is stored exactly as given, with no format check, so Read later
                    // returns this same string.
                    valueNode.Value = i_writeData;
                    break;
                }
            }
        }
       
        /// <summary>
        /// FEEDERデータファイル読み取り
        /// </summary>
        /// <returns>読み出し成功かどうか(ture:成功/false:失敗)</returns>        
        /// <exception cref="System.Exception">すべてのException</exception>
        private bool getFeederSettingData()
        {
            // The mutex is held while the file is chosen and loaded; the finally releases it on
            // every return path, including the early false when neither file exists.
            try
            {
                this.getBrowserDataAccessRights();
                // A fresh XmlDocument replaces any previous one before the file checks, and it
                // stays assigned even when no file is found or loading fails.
                this.m_systemSettingDataFile = new XmlDocument();
                CDtFeederXmlFileAccess xmlFileAccess = new CDtFeederXmlFileAccess();
                string path = this.SYSTEM_SETTING_XML_PATH;
                // Precedence is the per-user file if it exists, otherwise the common default file;
                // when neither exists, the method returns false.
                if (false == new FileInfo(path).Exists)                  
                {
                    path = this.SYSTEM_DEFAULT_XML_PATH;
                    if (false == File.Exists(path))
                    {
                        return false;
                    }
                }
                
                bool isCommonDataPath = false;
                if (false == CDtFeederUtility.IsCommonDataPath(path))
                {
                    isCommonDataPath = true;
                }
                
                // The load call's result is negated, so a false from
                // LoadXmlFileWithoutMessageShowing is reported as success; the document is filled
                // through the ref parameter.
                return !(xmlFileAccess.LoadXmlFileWithoutMessageShowing(ref this.m_systemSettingDataFile, path, isCommonDataPath));
            }
            finally
            {
                this.releaseBrowserDataAccessRights();
            }           
        }

        /// <summary>
        /// ブラウザーデータアクセス権取得
        /// </summary>
        /// <exception cref="AbandonedMutexException">Mutex取得失敗によるException</exception>                    
        private void getBrowserDataAccessRights()
        {
            // Mutexは解放処理が必須である為、明示的にtry-Catchを入れる
            try
            {
                bool mutexCreated;
                
                // システム名前付きMutexの生成
                MutexSecurity mutexSecurity = new MutexSecurity();

                // Everyoneアカウントにフルコントロールを与える
                MutexAccessRule accessRule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);

                // セキュリティ情報に適用
                mutexSecurity.AddAccessRule(accessRule);

                // The mutex is opened or created by name with full control granted to the World
                // SID, so processes under other accounts can open it too. initiallyOwned is false,
                // so ownership comes only from the WaitOne below, which waits with no timeout.
                this.m_browserSystemSettingDataAccessMutex = new Mutex(false, USERBROWSER_MUTEX_NAME, out mutexCreated, mutexSecurity);

                // Mutex取得待ち
                this.m_browserSystemSettingDataAccessMutex.WaitOne();
            }
            catch (AbandonedMutexException ex)
            {
                // WaitOne throws AbandonedMutexException when the previous owner ended without
                // releasing, but ownership is still granted, so logging and continuing leaves this
                // thread holding the mutex as usual.
                CDtDefines.Logger.LogComment(1u, "AbandonedMutexException:{0}", new object[] { ex.Message });
            }
        }
       
        /// <summary>
        /// ブラウザーデータアクセス権解放
        /// </summary>
        private void releaseBrowserDataAccessRights()
        {
            try
            {
                // Release is skipped when no mutex was ever created. ReleaseMutex throws if this
                // thread does not own the mutex; that exception is logged rather than rethrown, so
                // it cannot replace an exception already leaving the caller's try block.
                if (null != this.m_browserSystemSettingDataAccessMutex)
                {
                    this.m_browserSystemSettingDataAccessMutex.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// 設定ノード値取得
        /// </summary>
        /// <param name="i_kind">設定種別</param>       
        /// <returns>設定ノード値</returns>        
        private static string getSystemSettingNodeName(DtFeederSettingData i_kind)
        {            
            // Maps each setting kind to the property attribute text used in SystemSetting.xml.
            switch (i_kind)
            {
                // システム設定  
                case DtFeederSettingData.IsAutoLaunchChecked:
                    return CDtDefines.SYSTEM_SETTING_PROPERTY_AUTO_LAUNCH;
                case DtFeederSettingData.IsUnReadOnlyChecked:
                    return CDtDefines.SYSTEM_SETTING_PROPERTY_UNREAD_ONLY_MODE;

                default:
                    break;
            }
            // Kinds other than the two above map to string.Empty, which then becomes the property
            // name searched for.
            return string.Empty;
        }
        
        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="i_disposeManaged">管理領域解放フラグ</param>
        /// <remarks> Disposeパターン:https://msdn.microsoft.com/ja-jp/library/b1yfkh5e.aspx </remarks>
        private void Dispose(bool i_disposeManaged)
        {
            // The lock and the m_disposed flag together make repeated or concurrent Dispose calls
            // close the mutex at most once.
            lock (this)
            {
                if (this.m_disposed)
                {
                    return;
                }

                // The mutex handle is closed only on the explicit Dispose path, when the argument
                // is true.
                if (i_disposeManaged)
                {
                    if (null != this.m_browserSystemSettingDataAccessMutex)
                    {
                        this.m_browserSystemSettingDataAccessMutex.Close();
                        this.m_browserSystemSettingDataAccessMutex = null;
                    }
                }

                this.m_disposed = true;
            }
        }
    }
}
