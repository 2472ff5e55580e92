/*
 * Loads, queries, edits and saves Feeder setting XML, holding one XmlDocument per instance in
 * m_systemSettingDataFile. Read and SetNode load the user SystemSetting.xml on first use, or
 * DefaultSystemSetting.xml from the program-data folder when no user file exists. Write saves the
 * held document back to the user path, so an edit followed by Write creates the user file from the
 * defaults. ReadEx instead loads a caller-given file and, if that file is missing or a lookup
 * comes back empty, switches to the program-data default. File access runs under one machine-wide
 * named mutex, and Dispose closes the mutex handle.
 */
namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    using System;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Threading;
    using System.Xml;
    using System.Xml.XPath;
    using Selnevel.iW.Common.Library.Log;

    /// <summary>
    /// FeederSystemSetting.xmlのImport/Export/erase/backup用のクラスです
    /// </summary>
    public partial class CDtFeederImportExportSystemSettingData : IDtFeederSystemSettingData, IDisposable
    {
        #region 定数定義
        /// <summary> SystemSetting.xml用のnodeKey（Property） </summary>
        private const string SYSTEM_XMLNODE_PROPERTY = "property";

        /// <summary> SystemSetting.xml用のnodeKey（Value） </summary>
        private const string SYSTEM_XMLNODE_VALUE = "value";

        /// <summary> PreviewNonDisplay.xml用のnodeKey（ItemList） </summary>
        private const string PREVIEW_NON_DISPLAY_XMLNODE_ITEMLIST = "ItemList";

        /// <summary> PreviewNonDisplay.xml用のnodeKey（Item） </summary>
        private const string PREVIEW_NON_DISPLAY_XMLNODE_ITEM = "Item";

        /// <summary> PreviewNonDisplay.xml用のnodeKey（extension） </summary>
        private const string PREVIEW_NON_DISPLAY_XMLATTRIBUTE_EXTENSION = "extension";

        /// <summary> ユーザー設定ファイル操作用Mutex名(SystemSettinng.xml用) </summary>
        private const string USERBROWSER_MUTEX_NAME = "elroVo_SystemSettingXmlMutex";
        #endregion

        #region アプリケーションID
        /// <summary>LaunchSetting内のFeederアプリケーションID</summary>
        private readonly string FEEDER_APPLICATION_NAME_ID = "elroVo.Feeder.exe"; // IDM-0001-6.0.2.0 (filter applications in LaunchSetting)
        #endregion

        #region 変数定義
        /// <summary>現在のファイルタイプ</summary>
        private DtFeederSettingFileType m_systemFileType;

        /// <summary>SystemSettingファイルエリア</summary>
        private XmlDocument m_systemSettingDataFile;

        /// <summary>SystemSettingDateMutex</summary>
        private Mutex m_browserSystemSettingDataAccessMutex;

        /// <summary>dispose実行済フラグ</summary>
        private bool m_disposed;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_systemFileType">設定種別</param>
        public CDtFeederImportExportSystemSettingData(DtFeederSettingFileType i_systemFileType)
        {
			// The document stays null until Read, ReadEx or SetNode loads it. The file type
			// decides whether ReadEx looks values up as SystemSetting property/value entries or as
			// LaunchSetting Process entries.
			this.m_systemSettingDataFile = null;
			this.m_systemFileType = i_systemFileType;
        }
        #endregion

        #region IDtFeederSystemSettingDataメンバー

        /// <summary>
        /// <para>ユーザーのSystemSetting.xml（未作成ならDefaultSystemSetting.xml）から値を取得します。</para>
        /// </summary>
        /// <param name="i_tagInquiry">格納されているファイルを指定するためのキー</param>
        /// <param name="i_fileName">オリジナルデータのファイル名</param>
        /// <returns>取得した値。読めない場合はnull</returns>
        public string Read(DtFeederSettingData i_tagInquiry, string i_fileName)
        {
            // ret stays null for any file name other than SystemSetting.xml, and no file is
            // touched in that case.
            string ret = null;
            // Same file and loader as SetNode, so a value set through SetNode is read back here.
            if ("SystemSetting.xml".Equals(i_fileName))
            {
                // The short-circuit loads only when no document is held, so a document already
                // loaded or edited by SetNode is reused as is.
                bool isLoad = (null != this.m_systemSettingDataFile) || this.getFeederSettingData();
                // A failed load still leaves an empty XmlDocument in the field. Later calls then
                // skip reloading, and this DocumentElement check keeps them returning null.
                if (isLoad && null != this.m_systemSettingDataFile.DocumentElement)
                {
                    // Passing DefaultSettingFileType turns off the reload-from-defaults fallback,
                    // so an empty or missing value is returned as is.
                    ret = this.getSystemSettingFileElementValue(i_tagInquiry, DtOverWriteFileType.DefaultSettingFileType);
                }
            }
            return ret;
        }

        /// <summary>
        /// <para>引数で指定された動作に応じて、格納されているファイル情報を取得します。</para>
        /// </summary>
        /// <param name="i_tagInquiry">格納されているファイルを指定するためのキー</param>
        /// <param name="i_filePath">取得先のディレクトリパス（Export/Importのパス）</param>
        /// <returns>取得した値</returns>
        public string ReadEx(DtFeederSettingData i_tagInquiry, string i_filePath)
        {
            string ret = null;
            DtOverWriteFileType overWriteFileType = DtOverWriteFileType.None;
            // overWriteFileType changes only when no document is held. ReadEx therefore yields a
            // value only on an instance that has not loaded a document yet, and a second call on
            // the same instance returns null.
            if (this.m_systemSettingDataFile == null)
            {
                // オリジナルSettingデータ取得
                overWriteFileType = getFeederOverWriteSettingData(i_filePath);
            }
            // None covers a missing file with no program-data default, an unknown file type, and a
            // failed parse.
            if (overWriteFileType == DtOverWriteFileType.None)
            {
                return null;
            }
            // Any file type other than these two leaves ret null.
            if (DtFeederSettingFileType.SystemSettingFileType == this.m_systemFileType)
            {
                ret = this.getSystemSettingFileElementValue(i_tagInquiry, overWriteFileType);
            }
            else if (DtFeederSettingFileType.LaunchSettingFileType == this.m_systemFileType)
            {
                ret = this.getLaunchSystemSettingFileElementValue(i_tagInquiry,overWriteFileType);
            }
            return ret;
        }

        /// <summary>
        /// <para>引数で指定されたファイルへ格納されている値を設定し、ファイルを保存します。</para>
        /// </summary>
        /// <param name="i_fileName">オリジナルデータのファイル名</param>
        /// <returns>成功したらtrue、失敗したらfalse</returns>
        public bool Write(string i_fileName)
        {
            //SystemSetting
            if ("SystemSetting.xml".Equals(i_fileName))
            {
                // writeSystemSetting either returns true or throws. A false from Write therefore
                // means only that the file name was not SystemSetting.xml.
                if (writeSystemSetting())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// <para>ファイルのデータストア値を設定します。</para>
        /// </summary>
        /// <param name="i_tagInquiry">格納されているファイルを指定するためのタグ</param>
        /// <param name="i_writeData">データストアに設定する値</param>
        /// <param name="i_fileName">オリジナルデータのファイル名</param>
        public void SetNode(DtFeederSettingData i_tagInquiry, string i_writeData, string i_fileName)
        {
            if ("SystemSetting.xml".Equals(i_fileName))
            {
                setNodeSystemSetting(i_tagInquiry, i_writeData);
            }
        }
        #endregion
        #region メソッド

        /// <summary>
        /// <para>SystemSetting.xmlに格納されている値を、設定して保存します。</para>
        /// </summary>
        /// <returns>成功したらtrue、失敗したらfalse</returns>
        private bool writeSystemSetting()
        {
            try
            {
                // Expects a document loaded by a prior Read or SetNode. The mutex is held across
                // the directory check and the save and released in finally, so other holders of
                // the same mutex name wait for the save to finish.
                // SYSTEM_SETTING_FILE_USERDATAPATH is joined to the file name by plain
                // concatenation, so it must end in a directory separator.
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("writeSystemSetting"));
                // mutexを取得する。
                this.getBrowserDataAccessRights();

                //------------------------------
                // SystemSetting.xml ファイルの保存
                //------------------------------

                // Fileオープン
                CDtFeederXmlFileAccess systemSettingDataFileAccess = new CDtFeederXmlFileAccess();
                //ディレクトリの存在チェック(ない場合は自動的に作る)
                CDtFeederUtility.CreateDirectory(CDtDefines.SYSTEM_SETTING_FILE_USERDATAPATH + "SystemSetting.xml");
                //保存する
                systemSettingDataFileAccess.SaveXmlFileWithException(m_systemSettingDataFile, CDtDefines.SYSTEM_SETTING_FILE_USERDATAPATH + "SystemSetting.xml");

                return true;
            }
            catch (Exception e)
            {
                // Errors are logged and rethrown. The finally block still releases the mutex.
                CDtDefines.Logger.LogErrorException(e);

                throw;
            }
            finally
            {
                // mutex releaseする。
                this.releaseBrowserDataAccessRights();
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("writeSystemSetting"));
            }
        }

        /// <summary>
        /// <para>ファイルのデータストア値を設定します。</para>
        /// </summary>
        /// <param name="i_tagInquiry">格納されているファイルを指定するためのタグ</param>
        /// <param name="i_writeData">データストアに設定する値</param>
        private void setNodeSystemSetting(DtFeederSettingData i_tagInquiry, string i_writeData)
        {

            //オリジナルデータロード確認
            bool isLoad = false;
            // isLoad becomes true only when this call performs the load. Once a document is held,
            // the method returns before editing, so only the SetNode call that triggers the load
            // applies its value.
            if (null == this.m_systemSettingDataFile)
            {
                isLoad = this.getFeederSettingData();
            }
            if (!isLoad)
            {
                return;
            }
            //　検索用nodeを作る
            XmlElement root = this.m_systemSettingDataFile.DocumentElement;
            // Keys without a known name map to an empty string, which matches only an entry whose
            // property attribute is empty.
            string nodeName = getSystemSettingNodeName(i_tagInquiry);

            // Each child of the root must be an element with property and value attributes. The
            // first child whose property equals the node name gets its value replaced, and later
            // duplicates are left alone. No entry is added when none matches.
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlNode property = node.Attributes.GetNamedItem(SYSTEM_XMLNODE_PROPERTY);
                XmlNode value = node.Attributes.GetNamedItem(SYSTEM_XMLNODE_VALUE);

                if (property.Value.Equals(nodeName))
                {
                    value.Value = i_writeData;
                    break;
                }
            }
        }

        /// <summary>
        ///  オリジナル設定値取得
        /// </summary>
        /// <returns>読み込み成功時true、読み込み失敗時false</returns>
        private bool getFeederSettingData()
        {
            // The mutex is held for the whole load. The finally block releases it on every return
            // path, including the early false.
            try
            {
                //mutex取得
                this.getBrowserDataAccessRights();
                //オリジナル設定格納用リスト初期化
                this.m_systemSettingDataFile = new XmlDocument();

                //ファイルロード
                CDtFeederXmlFileAccess systemSettingXmlFile = new CDtFeederXmlFileAccess();

                // SS未作成チェック
                string filePath = CDtDefines.SYSTEM_SETTING_FILE_USERDATAPATH + "SystemSetting.xml";
                // The user file wins. DefaultSystemSetting.xml from program data is used only when
                // no user file exists yet, and false is returned when neither exists.
                if (new System.IO.FileInfo(filePath).Exists == false)
                {
                    // 初回起動時用設定ファイル
                    filePath = CDtDefines.SYSTEM_SETTING_FILE_PROGDATAPATH + "DefaultSystemSetting.xml";
                    if (System.IO.File.Exists(filePath) == false)
                    {
                        // The field already holds a new empty document here, which is what Read's
                        // DocumentElement check relies on after this false.
                        return false;
                    }
                } // SS未作成

                // LoadXmlFileWithoutMessageShowingメソッド、返り値の制御Flag 
                // CallTypeを制御する。
                bool callType = false;

                // CallType を判定する。
                if (false == CDtFeederUtility.IsCommonDataPath(filePath))
                {
                    // 206 の場合 true
                    callType = true;
                }

                // callType is true only for files outside the common data path, as decided by
                // IsCommonDataPath.
                // The loader returns true when loading failed.
                if (systemSettingXmlFile.LoadXmlFileWithoutMessageShowing(ref this.m_systemSettingDataFile, filePath, callType))
                {
                    return false;
                }

                return true;
            }
            finally
            {
                this.releaseBrowserDataAccessRights();
            }
        }

        /// <summary>
        /// オリジナル設定値取得
        /// </summary>
        /// <param name="i_systemSettingFilePath">ファイルパス</param>
        /// <returns>結果種別</returns>
        private DtOverWriteFileType getFeederOverWriteSettingData(string i_systemSettingFilePath)
        {
            // ret starts as ImportSettingFileType, meaning the caller's file was used. It becomes
            // DefaultSettingFileType when the program-data fallback is loaded, and None means
            // nothing could be loaded.
            DtOverWriteFileType ret = DtOverWriteFileType.ImportSettingFileType;
            try
            {
                //mutex取得
                this.getBrowserDataAccessRights();
                //オリジナル設定格納用リスト初期化
                this.m_systemSettingDataFile = new XmlDocument();
                //ファイルロード
                CDtFeederXmlFileAccess systemSettingXmlFile = new CDtFeederXmlFileAccess();
                string setting_file_path = i_systemSettingFilePath;
                // AOS使用時対応
                // Importパスからの読み込みがなく、初期値がある場合
                if (!System.IO.File.Exists(setting_file_path))
                {
                    ret = DtOverWriteFileType.DefaultSettingFileType;
                    // The fallback depends on the file type: LaunchSetting.xml or
                    // DefaultSystemSetting.xml in their program-data folders. Any other type gives
                    // None.
                    if (DtFeederSettingFileType.LaunchSettingFileType == this.m_systemFileType)
                    {
                        setting_file_path = CDtDefines.LAUNCH_SETTING_FILE_PROGDATAPATH + "LaunchSetting.xml";
                        if (!System.IO.File.Exists(setting_file_path))
                        {
                            return DtOverWriteFileType.None;
                        }
                    }
                    else if (DtFeederSettingFileType.SystemSettingFileType == this.m_systemFileType)
                    {
                        setting_file_path = CDtDefines.SYSTEM_SETTING_FILE_PROGDATAPATH + "DefaultSystemSetting.xml";
                        if (!System.IO.File.Exists(setting_file_path))
                        {
                            return DtOverWriteFileType.None;
                        }
                    }
                    else
                    {
                        return DtOverWriteFileType.None;
                    }
                }
                // *SB-STYLE-1105 (3字演算子スタイルルール違反１件) 

                if (!systemSettingXmlFile.LoadXmlFileWithoutMessageShowing(ref m_systemSettingDataFile, setting_file_path, false))
                {
                    // A false from the loader means the load succeeded, so the type chosen above
                    // is returned. A load failure yields None.
                    return ret;
                }
                return DtOverWriteFileType.None;
            }
            finally
            {
                this.releaseBrowserDataAccessRights();
            }
        }

        /// <summary>SystemSettingのKey値を取得する
        /// </summary>
        /// <param name="i_kind">格納ファイル種別</param>
        /// <returns>格納ファイルタグ</returns>
        private static string getSystemSettingNodeName(DtFeederSettingData i_kind)
        {
            // Only the two known keys map to names, IsUnReadOnlyChecked giving "UnRead Only Mode".
            // Every other key returns an empty string.
            switch (i_kind)
            {
                case DtFeederSettingData.IsAutoLaunchChecked:
                    return "AutoLaunch";
                case DtFeederSettingData.IsUnReadOnlyChecked:
                    return "UnRead Only Mode";
                default:
                    return string.Empty;

            }
        }
        /// <summary>
        /// Launch Setting Fileから値を取得
        /// </summary>
        /// <param name="i_tagInquiry">取得データ情報</param>
        /// <param name="i_overWriteFileType">結果ファイル種別</param>
        /// <returns>取得した値</returns>
        private string getLaunchSystemSettingFileElementValue(DtFeederSettingData i_tagInquiry,DtOverWriteFileType i_overWriteFileType)
        {
            // ret starts as an empty string, so a miss here returns "" rather than null.
            string ret = "";
            try
            {
                // mutex取得
                this.getBrowserDataAccessRights();

                // Here the same names are used as child element paths under each Process element,
                // so AutoLaunch selects a Process's AutoLaunch child.
                string node = getSystemSettingNodeName(i_tagInquiry);
                //Process全ての値を取得する
                var processElements = m_systemSettingDataFile.DocumentElement.GetElementsByTagName("Process").GetEnumerator();
                // Every Process element is scanned. For each one only its first child named ID is
                // checked, and a case-insensitive match with FEEDER_APPLICATION_NAME_ID selects
                // it. Both breaks leave only the inner loop, so a later matching Process that has
                // the element overwrites an earlier result.
                while (processElements.MoveNext())
                {
                    XmlNode process = processElements.Current as XmlNode;
                    foreach (XmlNode idNode in process.ChildNodes)
                    {
                        if (idNode != null && idNode.Name == "ID")
                        {
                            if (string.Compare(FEEDER_APPLICATION_NAME_ID, idNode.InnerText, StringComparison.CurrentCultureIgnoreCase) == 0)
                            {
                                // 処理対象のDataFileがあるかチェックする
                                if (process.SelectNodes(node) != null && process.SelectNodes(node).Item(0) !=null)
                                {
                                    ret = process.SelectNodes(node).Item(0).InnerText;
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }

                // 値取得失敗時、Feederのデフォルト値ファイルを使用するため再取得
                if ((string.IsNullOrEmpty(ret) && i_overWriteFileType == DtOverWriteFileType.ImportSettingFileType))
                {
                    //ファイルロード
                    CDtFeederXmlFileAccess launcherXmlFile = new CDtFeederXmlFileAccess();
                    // This branch runs for an empty result from an imported file. The program-data
                    // LaunchSetting.xml replaces the held document, and the lookup recurses once
                    // with DefaultSettingFileType, which cannot recurse again. The nested mutex
                    // acquire succeeds because this thread already owns the named mutex, and the
                    // nested release balances it.
                    string filePath = CDtDefines.LAUNCH_SETTING_FILE_PROGDATAPATH + "LaunchSetting.xml";
                    this.m_systemSettingDataFile = new XmlDocument();
                    launcherXmlFile.LoadXmlFileWithoutMessageShowing(ref this.m_systemSettingDataFile, filePath, false);
                    ret = this.getLaunchSystemSettingFileElementValue(i_tagInquiry, DtOverWriteFileType.DefaultSettingFileType);
                }
            }
            finally
            {
                // mutex開放
                this.releaseBrowserDataAccessRights();
            }
            return ret;
        }
        /// <summary>
        /// System Setting Fileから値を取得
        /// </summary>
        /// <param name="i_tagInquiry">取得データ情報</param>
        /// <param name="i_overWriteFileType">結果ファイル種別</param>
        /// <returns>取得した値</returns>
        private string getSystemSettingFileElementValue(DtFeederSettingData i_tagInquiry, DtOverWriteFileType i_overWriteFileType)
        {

            // Unlike the LaunchSetting lookup, this method takes no mutex of its own.
            string nodeName = getSystemSettingNodeName(i_tagInquiry);
            // 該当箇所のみ
            XmlElement root = m_systemSettingDataFile.DocumentElement;
            string setValue = null;
            // The scan stops at the first child with no attributes, such as a comment or text
            // node, so entries after it are not found. Each child before the match must carry a
            // property attribute, and the matching one a value attribute.
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Attributes == null)
                {
                    break;
                }
                if (node.Attributes.GetNamedItem(SYSTEM_XMLNODE_PROPERTY).Value.Equals(nodeName))
                {
                    setValue = node.Attributes.GetNamedItem(SYSTEM_XMLNODE_VALUE).Value;
                    break;
                }
            }

            // 値取得失敗時、Feederのデフォルト値ファイルを使用するため再取得
            if ((string.IsNullOrEmpty(setValue) && i_overWriteFileType == DtOverWriteFileType.ImportSettingFileType))
            {
                //ファイルロード
                CDtFeederXmlFileAccess systemSettingXmlFile = new CDtFeederXmlFileAccess();
                // An empty or missing value from an imported file triggers one reload of
                // DefaultSystemSetting.xml from program data. The held document stays replaced
                // after the call, and the recursive call passes DefaultSettingFileType so the
                // reload cannot repeat.
                string filePath = CDtDefines.SYSTEM_SETTING_FILE_PROGDATAPATH + "DefaultSystemSetting.xml";
                this.m_systemSettingDataFile = new XmlDocument();
                systemSettingXmlFile.LoadXmlFileWithoutMessageShowing(ref this.m_systemSettingDataFile, filePath, false);
                setValue = this.getSystemSettingFileElementValue(i_tagInquiry, DtOverWriteFileType.DefaultSettingFileType);
            }
            return setValue;
        }

        /// <summary>
        /// <para>ユーザー設定値格納ファイルアクセス用のmutexを取得する</para>
        /// </summary>
        private void getBrowserDataAccessRights()
        {
            // Each call opens the named mutex again and overwrites the field. All the handles
            // refer to one system mutex, so a release through the latest handle still balances an
            // acquire made through an earlier one.
            try
            {
                bool createdNew;

                // mutexの全ユーザーへのアクセスを確保するため
                // ユーザーアカウント以外でアクセスの可能性があるプログラムで
                // mutexを利用する場合にはSecurity設定が必要。
                // アクセス権の作成
                MutexSecurity mutexSecurity = new MutexSecurity();

                // アクセス許可を設定する
                MutexAccessRule rule = new MutexAccessRule(
                    new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    MutexRights.FullControl,
                    AccessControlType.Allow);

                // アクセスルール（ルール）に設定
                mutexSecurity.AddAccessRule(rule);

                // アクセス権をMutexに反映させる
                this.m_browserSystemSettingDataAccessMutex = new Mutex(false, USERBROWSER_MUTEX_NAME, out createdNew, mutexSecurity);
                // mutex取得する。
                this.m_browserSystemSettingDataAccessMutex.WaitOne();
            }
            catch (AbandonedMutexException ex)
            {
                // The wait still gives this thread ownership after an abandoned mutex. Logging and
                // continuing therefore keeps the later release balanced.
                CDtDefines.Logger.LogComment(CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "AbandonedMutexException:{0}", ex.Message);
                ////    Ignore
            }
        }

        /// <summary>
        /// <para>ユーザー設定値格納ファイルアクセス用のmutexを解放する</para>
        /// </summary>
        private void releaseBrowserDataAccessRights()
        {
            try
            {
                // mutex開放
                if (null != this.m_browserSystemSettingDataAccessMutex)
                {
                    // ReleaseMutex throws when this thread does not own the mutex. That error and
                    // any other are logged and swallowed, so they never replace the caller's
                    // result or exception.
                    this.m_browserSystemSettingDataAccessMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// <para>このオブジェクトが使用しているすべてのリソースを解放する。</para>
        /// </summary>
        /// <param name="i_disposeManaged"><para>マネージ リソースを破棄する場合は true を指定し、アンマネージ リソース
        /// だけを破棄する場合は false を指定する。</para>
        /// </param>
        private void Dispose(bool i_disposeManaged)
        {
            // Locking on the instance and checking m_disposed make repeated calls no-ops. Only the
            // handle currently in the field is closed and nulled, after which
            // releaseBrowserDataAccessRights does nothing.
            lock (this)
            {
                if (m_disposed)
                {
                    return;
                }

                if (i_disposeManaged)
                {
                    if (null != this.m_browserSystemSettingDataAccessMutex)
                    {
                        // mutex解放
                        this.m_browserSystemSettingDataAccessMutex.Close();
                        // nullを格納する。
                        this.m_browserSystemSettingDataAccessMutex = null;
                    }
                }

                m_disposed = true;
            }
        }

        #endregion

        #region IDisposableメンバ

        /// <summary>
        /// <para>アンマネージ リソースの解放またはリセットに関連付けられているアプリケーション定義のタスクを実行します。</para>
        /// </summary>
        public void Dispose()
        {
            // Closes the mutex handle. The manager calls this in its finally blocks once each
            // instance is done.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
