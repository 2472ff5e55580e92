/*
 * Reads and writes a fax cabinet settings file (dtFax.iwu) as XML and exposes the properties
 * stored under its CabinetProperties element. Load and Save wrap OpenFile plus LoadToMemory or
 * SaveToFileEx in a retry loop of up to ten attempts, and they close the stream after every
 * attempt. Between those calls the parsed XmlDoc and the properties node stay in memory. Get and
 * SetCabinetProperty work on that node, so Load must run before them, and Save writes changes
 * back. CreateNewIwz writes a new file by filling a template. The static helpers load the file
 * under a library folder and read a single property, falling back to defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using System.Reflection;
using System.IO;
using System.Net.NetworkInformation;

using Selnevel.elroVo.Common.Data;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;


namespace Selnevel.elroVo.DMS.Utility.IwzToolkit.Fax
{
    /// <summary>
    /// CDtCabinetIwz
    /// </summary>
    public class CDtCabinetIwz: CDtAbstractIwz
    {
        #region Field
        /// <summary>
        /// Set by LoadToMemory to the first CabinetProperties element of XmlDoc. It is null before
        /// that, and Get/SetCabinetProperty dereference it, so Load must come first.
        /// </summary>
        private XmlNode m_cabinetPropertiesNode = null;
        #endregion

        #region XmlTag
        /// <summary>
        /// Listフォルダ定義属性用のXML TAG
        /// </summary>
        protected const String XMLNODE_PROPERTY_DESCRIPTIONS = "PropertyDescriptions";

        /// <summary>
        /// 新規追加フォルダ定義アイテムプロパティ定義用のXML TAG
        /// </summary>
        protected const String XMLNODE_NEWPROPERTY_DESCRIPTIONS = "NewPropertyDescriptions";

        /// <summary>
        /// Listフォルダの拡張属性用のXML TAG
        /// </summary>
        protected const String XMLNODENAME_CABINET_PROPERTIES = "CabinetProperties";
        #endregion

        /// <summary>
        /// logger
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("Selnevel.elroVo.DMS");

        /// <summary>
        /// iwuファイル名
        /// </summary>
        public const string IWZC_FILE_NAME = "dtFax.iwu";
        
        /// <summary>
        /// 拡張子(カンマ以外)
        /// </summary>
        protected const string FILE_EXTENSION_WITHOUT_COMMA = "iwu";

        /// <summary>
        /// 最大リトライ回数
        /// </summary>
        private const int MAX_RETRY_COUNT = 10;

        /// <summary>
        /// リトライ時間
        /// </summary>
        private const int RETRY_INTERVAL = 500;

        /// <summary>
        /// リトライ時間(短)
        /// </summary>
        private const int RETRY_INTERVAL_MIN = 100;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_filePath"></param>
        /// <param name="i_templateType"></param>
        public CDtCabinetIwz(string i_filePath, Type i_templateType)
        {
            // Only records the path and template type. No file is touched until OpenFile, Load or
            // CreateNewIwz runs.
            this.FilePath = i_filePath;
            this.TemplateType = i_templateType;
        }

        #region IXPathNavigable Member

        /// <summary>
        /// Cabinet拡張プロパティ格納ノード
        /// </summary>        
        protected IXPathNavigable CabinetPropertiesNode
        {
            get { return this.m_cabinetPropertiesNode; }
            set 
            {
                // The conversion uses as, so a navigable that is not an XmlNode stores null
                // instead of throwing.
                this.m_cabinetPropertiesNode = value as XmlNode;
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// iwzファイルの読み込み／オープン
        /// </summary>
        /// <param name="i_iwzFileOpenMode"></param>
        public override void OpenFile(DtIwzFileOpenMode i_iwzFileOpenMode)
        {
            // Runs the existence check before every mode. It throws the not-found or unauthorized
            // exceptions described there before any stream is opened.
            this.IsIwzFileExist();

            // 開く前に一度閉じる
            this.CloseFile();

            // Read goes through OpenFileStream, Create through Win32FileCreate, and Write through
            // DotnetFileOpenWrapper with ReadWrite access and FileShare.None. While Save holds the
            // file, no other handle can open it.
            if (i_iwzFileOpenMode == DtIwzFileOpenMode.Read)
            {
                this.Stream = this.OpenFileStream(this.FilePath, i_iwzFileOpenMode);
            }
            else if (i_iwzFileOpenMode == DtIwzFileOpenMode.Create)
            {
                this.Stream = Win32FileCreate(this.FilePath);
            }
            else if (i_iwzFileOpenMode == DtIwzFileOpenMode.Write)
            {
                // 1⇒2 FAXの場合、Writeモードの時もFileStreamオープンの仕方が特殊
                // 排他ロックを取るために、ReadWriteモード、ファイル共有：なしの設定でオープン
                // Createの処理に合わせて、共通メソッドを使っておく
                this.Stream = this.DotnetFileOpenWrapper(this.FilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }

            // オープン状態に
            this.IsFileOpened = true;
        }

        /// <summary>
        /// iwzファイルをXmlDocument形式に変換
        /// </summary>
        public override void LoadToMemory()
        {
            // 読み込んだファイルをXmlDocument型に変換
            this.XmlDoc = new XmlDocument();
            // A malformed file is logged and rethrown unchanged. XmlException is not one of the
            // types Load retries, so it escapes on the first attempt.
            try
            {
                this.XmlDoc.Load(this.Stream);
            }
            catch (XmlException xe)
            {
                s_logger.LogErrorException(xe);
                throw;
            }

            // GetElementsByTagName's list returns null for an index with no match. A file without
            // a CabinetProperties element therefore leaves the field null instead of throwing
            // here.
            this.m_cabinetPropertiesNode = this.XmlDoc.GetElementsByTagName(XMLNODENAME_CABINET_PROPERTIES)[0];
        }

        /// <summary>
        /// ファイルの読み込み
        /// </summary>
        public void Load()
        {
            // Enumerable.Range(1, MAX_RETRY_COUNT) yields attempts 1 to 10. A retryable failure is
            // logged, sleeps and loops, but on attempt 10 it is rethrown. With 500 ms waits the
            // worst case is nine sleeps, 4.5 seconds, before the last error escapes.
            foreach (int retryCount in Enumerable.Range(1, MAX_RETRY_COUNT))
            {
                try
                {
                    // ファイルオープン
                    this.OpenFile(DtIwzFileOpenMode.Read);

                    // メモリに読み出し
                    this.LoadToMemory();

                    // break leaves the loop after a good read. The finally block still closes the
                    // stream, while XmlDoc and the properties node stay in memory.
                    break;
                }
                catch (CDtDMSNotFoundException e)
                {
                    // DMS-not-found, unauthorized and item-locked failures wait RETRY_INTERVAL
                    // (500 ms) before the next attempt.
                    s_logger.LogError("load {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    if (retryCount < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL);
                        continue;
                    }
                    throw;
                }
                catch (CDtUnauthorizedAccessException e)
                {
                    s_logger.LogError("load {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    if (retryCount < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL);
                        continue;
                    }
                    throw;
                }
                catch (CDtItemLockedException e)
                {
                    s_logger.LogError("load {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    if (retryCount < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL);
                        continue;
                    }
                    throw;
                }
                catch (CDtItemNotFoundException e)
                {
                    // Item-not-found and access-denied failures use the shorter RETRY_INTERVAL_MIN
                    // (100 ms) wait.
                    s_logger.LogError("load {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    if (retryCount < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL_MIN);
                        continue;
                    }
                    throw;
                }
                catch (CDtAccessDeniedException e)
                {
                    s_logger.LogError("load {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    if (retryCount < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL_MIN);
                        continue;
                    }
                    throw;
                }
                catch (IOException ioe)
                {
                    s_logger.LogError("load {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, ioe.GetType().Name, ioe.Message);
                    if (retryCount < MAX_RETRY_COUNT)
                    {
                        // An IOException is retried only if CIwFile.IsFileLocked or
                        // CDtFaxIwz.IsRetryNetworkError accepts it, both with the 500 ms wait. Any
                        // other IOException, and any on the tenth attempt, falls through to throw.
                        if (CIwFile.IsFileLocked(ioe))
                        {
                            Thread.Sleep(RETRY_INTERVAL);
                            continue;
                        }
                        if (CDtFaxIwz.IsRetryNetworkError(ioe))
                        {
                            Thread.Sleep(RETRY_INTERVAL);
                            continue;
                        }
                    }
                    throw;
                }
                catch (System.Exception e)
                {
                    // Every remaining exception type, XmlException included, is logged and
                    // rethrown at once without a retry.
                    s_logger.LogError("load {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    throw;
                }
                finally
                {

                    // Closing here releases the handle after each failed attempt, so the next
                    // OpenFile starts fresh. It also runs after success.
                    this.CloseFile();
                }
            }
        }

        /// <summary>
        /// ファイルの保存
        /// </summary>
        public void Save()
        {
            // Uses the same ten-attempt schedule and wait times as Load. It opens in Write mode,
            // with no sharing, and writes through SaveToFileEx.
            foreach (int retryCount in Enumerable.Range(1, MAX_RETRY_COUNT))
            {
                try
                {
                    // ファイルオープン
                    this.OpenFile(DtIwzFileOpenMode.Write);

                    // ファイルへ保存
                    this.SaveToFileEx();

                    // Exits after a successful write. The finally block still closes the exclusive
                    // handle.
                    break;
                }
                catch (CDtDMSNotFoundException e)
                {
                    s_logger.LogError("save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    if (retryCount < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL);
                        continue;
                    }
                    throw;
                }
                catch (CDtUnauthorizedAccessException e)
                {
                    s_logger.LogError("save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    if (retryCount < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL);
                        continue;
                    }
                    throw;
                }
                catch (CDtItemLockedException e)
                {
                    s_logger.LogError("save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    if (retryCount < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL);
                        continue;
                    }
                    throw;
                }
                catch (CDtItemNotFoundException e)
                {
                    s_logger.LogError("save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    if (retryCount < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL_MIN);
                        continue;
                    }
                    throw;
                }
                catch (CDtAccessDeniedException e)
                {
                    s_logger.LogError("save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    if (retryCount < MAX_RETRY_COUNT)
                    {
                        Thread.Sleep(RETRY_INTERVAL_MIN);
                        continue;
                    }
                    throw;
                }
                catch (IOException ioe)
                {
                    s_logger.LogError("save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, ioe.GetType().Name, ioe.Message);
                    if (retryCount < MAX_RETRY_COUNT)
                    {
                        // As in Load, only lock or retryable network IOExceptions loop. Other
                        // IOExceptions, and any on the tenth attempt, are rethrown.
                        if (CIwFile.IsFileLocked(ioe))
                        {
                            Thread.Sleep(RETRY_INTERVAL);
                            continue;
                        }
                        if (CDtFaxIwz.IsRetryNetworkError(ioe))
                        {
                            Thread.Sleep(RETRY_INTERVAL);
                            continue;
                        }
                    }
                    throw;
                }
                catch (System.Exception e)
                {
                    // Unlisted exception types are rethrown on the first attempt without retrying.
                    s_logger.LogError("save {0} failed. retry-count={1} : method={2} : ex={3} : message={4}",
                        FilePath, retryCount, MethodBase.GetCurrentMethod().Name, e.GetType().Name, e.Message);
                    throw;
                }
                finally
                {

                    // Releases the exclusive write handle whether the attempt succeeded or failed,
                    // so another process can open the file afterwards.
                    this.CloseFile();
                }
            }

        }


        /// <summary>
        /// iwzファイルの存在チェック
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]
        public void IsIwzFileExist()
        {
            // The check ends in one of three ways. It returns on a match, throws one of the two
            // not-found exceptions, or wraps access denial. A System.IO.IOException caught at the
            // end ends the check silently, so OpenFile goes on.
            try
            {
                // Lists the containing folder instead of asking about the file directly. The
                // existing Japanese comment explains this: File/Directory.Exists can mislead on
                // shared drives.
                string path = System.IO.Path.GetDirectoryName(this.FilePath);

                // .NETのFile/Directry.Exitsでは共有ドライブ上のファイルで正しい結果が得られないことがあるので独自判定する
                String[] files = System.IO.Directory.GetFiles(path);
                // The target path passes through CDtCommonFunctions.ReplaceEnFromSlash before
                // comparison. Each listed entry is then compared ordinally with case ignored, so
                // differing letter case still counts as found.
                string targetFileFullPath = CDtCommonFunctions.ReplaceEnFromSlash(this.FilePath);
                foreach (String file in files)
                {
                    if (file.Equals(targetFileFullPath, StringComparison.OrdinalIgnoreCase))
                    {
                        //見つかった
                        return;
                    }
                }

                // Only a network path whose folder is missing is reported as a missing library
                // root (CDtDMSNotFoundException). Every other miss becomes
                // CDtDMSIwuNotFoundException.
                if (CDtWNetFunctions.IsNetworkDrive(this.FilePath) && !System.IO.Directory.Exists(path))
                {
                    // ネットワークドライブが見つからない
                    throw CDtDMSNotFoundException.NewInstance("library root not found. path=" + path);
                }

                // iwzが無い
                throw CDtDMSIwuNotFoundException.NewInstance("iwu file not found. path=" + this.FilePath);
            }
            catch (System.UnauthorizedAccessException e)
            {
                // Wraps the framework exception in CDtUnauthorizedAccessException, which Load and
                // Save treat as retryable with the 500 ms wait.
                throw CDtUnauthorizedAccessException.NewInstance(e.Message, e);
            }
            catch (System.IO.IOException) { }
        }

        /// <summary>
        /// Cabinet拡張プロパティ群を設定する
        /// </summary>
        /// <param name="i_cabinetProperties">拡張プロパティ群</param>
        public void SetCabinetProperty(IList<CDtItemProperty> i_cabinetProperties)
        {
            // A null list is a no-op. An empty list also changes nothing.
            if (i_cabinetProperties == null)
            {
                return;
            }

            // Each property is removed and then appended, so an existing key is replaced and moved
            // to the end. If the list holds the same key twice, the last entry wins.
            foreach (CDtItemProperty property in i_cabinetProperties)
            {
                // ItemIWZから、引数の拡張プロパティの削除
                CDtAbstractIwz.RemoveItemPropertyElementFromXmlNode(this.m_cabinetPropertiesNode, property);

                // If conversion yields no XmlElement, only the removal takes effect, and the
                // property is dropped from the node.
                XmlElement element = CDtAbstractIwz.ConvertItemPropertyToXmlElement(property, this.XmlDoc) as XmlElement;
                if (element != null)
                {
                    // The element was created by this.XmlDoc, so it can be appended to a node of
                    // the same document.
                    this.m_cabinetPropertiesNode.AppendChild(element);
                }
            }
        }

        /// <summary>
        /// Cabinet拡張プロパティを取得
        /// </summary>
        /// <param name="i_propertyKey">Key地</param>
        /// <returns>Cabinet拡張プロパティ</returns>
        public CDtItemProperty GetCabinetProperty(String i_propertyKey)
        {
            // GetPropertyIndex returns a child position within the properties node, or a negative
            // value when the key is absent.
            int index = CDtAbstractIwz.GetPropertyIndex(this.m_cabinetPropertiesNode, i_propertyKey);
            if (index < 0)
            {
                return null;
            }

            // Uses that position directly as an index into ChildNodes, then converts the element
            // back to a CDtItemProperty.
            return base.ConvertXmlElementToItemProperty((XmlElement)this.m_cabinetPropertiesNode.ChildNodes[index]);
        }
        #endregion

        #region Power Shell Use
        /// <summary>
        /// iwzテンプレートリソース名(PowerShellから呼び出し用)
        /// </summary>
        protected override string TemplateResource
        {
            // Embedded resource name of the default template used by the base class.
            get { return "Selnevel.elroVo.DMS.Fax.Template.iwu.xml"; }
        }

        /// <summary>
        /// iwzテンプレートファイルパス(PowerShellから呼び出し用)
        /// </summary>
        /// <returns>iwzテンプレートファイルパス</returns>
        protected override IList<string> GetTemplateFilePath()
        {
            // The per-user DMS path is added before the machine-wide one. This matches the
            // Japanese comments: user copy first, otherwise the common one.
            List<String> templatePath = new List<String>();
            // UserあるならUserから
            templatePath.Add(CIwAppEnvironment.GetLocalAppDataPath("DMS") + Path.DirectorySeparatorChar + "iwu.xml");
            // そうでない場合はComp
            templatePath.Add(CIwAppEnvironment.GetCommonAppDataPath("DMS") + Path.DirectorySeparatorChar + "iwu.xml");
            return templatePath;
        }
        #endregion

        #region Create New
        /// <summary>
        /// iwuファイルをテンプレートを使用して新規作成
        /// </summary>
        public override void CreateNewIwz()
        {
            // Tracks the raw stream so finally can close it if anything fails before the writer
            // takes ownership.
            FileStream stream = null;
            try
            {
                // テンプレート読み込み
                string template = this.LoadTemplate();

                // ファイル作成用データ作成
                MatchCollection replaceHoldes = Regex.Matches(template, @"\{[0-9]*\}", RegexOptions.IgnoreCase);
                // Counts every {n}-style match, repeats included. A template with {0} to {3} gives
                // 4, and one that also has {4} and {5} gives 6.
                int count = 0;
                // Templates with fewer than four placeholders are rejected with CDtDMSException
                // before any file is created.
                if (replaceHoldes != null && replaceHoldes.Count >= 4)
                {
                    count = replaceHoldes.Count;
                }
                else
                {
                    throw CDtDMSException.NewInstance("iwz template file was wrong. Expected template file has 4 or over than 4's replace holde, but has " + count + ".");
                }
                // The first four arguments are always empty strings, so {0} to {3} render as
                // nothing.
                List<Object> replaceStrings = new List<Object>();
                replaceStrings.AddRange(new Object[] { "", "", "", "" });
                // Only when the template has more than four placeholders are values from
                // getDisplayNames appended as arguments {4} onward.
                if (count > 4)
                {
                    replaceStrings.AddRange(getDisplayNames());
                }

                // 指定されたパスにファイルを作成
                stream = this.OpenFileStream(this.FilePath, DtIwzFileOpenMode.Create);

                // ファイルを開く
                using (StreamWriter writer = new StreamWriter(stream, System.Text.Encoding.Unicode))
                {
                    // Once the StreamWriter wraps it, disposing the writer closes the file.
                    // Clearing the variable keeps finally from closing it again.
                    stream = null;// writerが閉じるときにfileも閉じるので
                    writer.Write(template, replaceStrings.ToArray());
                    writer.Close();
                }
            }
            finally
            {
                // Reached with a live stream only when the writer was never created, for example
                // if the StreamWriter constructor threw.
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                    stream = null;
                }
            }
        }

        /// <summary>
        /// Override用
        /// </summary>
        /// <returns></returns>
        protected virtual Object[] getDisplayNames()
        {
            // Supplies no extra arguments by default. A subclass whose template uses indexes
            // beyond {3} must return enough values, since composite formatting throws
            // FormatException when an index exceeds the argument count.
            return new Object[0];
        }
        #endregion

        #region Static Access
        /// <summary>
        /// Reads the cabinet's active-span setting and returns a DtActiveSpan. Months12 is returned
        /// when the setting is missing or cannot be used.
        /// </summary>
        public static DtActiveSpan GetActiveSpanSetting(string i_libraryLocalPath, Type i_type)
        {
            // Default kept when the property is absent, unparsable or not a defined enum value.
            DtActiveSpan result = DtActiveSpan.Months12;
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Loads dtFax.iwu under the library path, with Load's retries, and looks up the
                // FaxActiveSpan property.
                CDtItemProperty prop = getCabinetProperty("Selnevel.elroVo.FaxActiveSpan", i_libraryLocalPath, i_type);
                if (prop != null && prop.Value != null)
                {
                    // Parses with the invariant culture. A value like "abc" throws
                    // FormatException, and one too large for int throws OverflowException; both
                    // are logged below, and the default is returned.
                    int value = Convert.ToInt32(prop.Value, System.Globalization.CultureInfo.InvariantCulture);
                    // Only defined enum members are accepted. A number with no matching member
                    // leaves result at Months12.
                    if (Enum.IsDefined(typeof(DtActiveSpan), value))
                    {
                        result = (DtActiveSpan)value;
                    }
                }
            }
            catch (FormatException e)
            {
                // Format, cast, overflow and IO exceptions are logged and swallowed so the default
                // is returned. Any other type propagates to the caller.
                s_logger.LogErrorException(e);
            }
            catch (InvalidCastException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (OverflowException e)
            {
                s_logger.LogErrorException(e);
            }
            catch (IOException e)
            {
                s_logger.LogErrorException(e);
            }
            finally
            {
                // Logs the final value, whether parsed or the default, even when an exception is
                // propagating.
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
            return result;
        }

        /// <summary>
        /// Convenience overload that falls back to a path-derived ID when the property is missing.
        /// </summary>
        public static String GetLibraryIdSetting(string i_libraryLocalPath, Type i_type)
        {
            // Passes true so a missing FaxLibraryId still yields a value.
            return GetLibraryIdSetting(i_libraryLocalPath, i_type, true);
        }

        /// <summary>
        /// Returns the cabinet's library ID from the FaxLibraryId property. When the property is
        /// missing, the result depends on i_useDefault.
        /// </summary>
        public static String GetLibraryIdSetting(string i_libraryLocalPath, Type i_type, bool i_useDefault)
        {
            String result = null;
            try
            {
                s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Uses the same load-and-lookup helper as GetActiveSpanSetting, so the file is
                // read again for each call.
                CDtItemProperty prop = getCabinetProperty("Selnevel.elroVo.FaxLibraryId", i_libraryLocalPath, i_type);
                if (prop != null && prop.Value != null)
                {
                    // The as cast means a non-string value gives null, and the default branch
                    // below is not taken in that case.
                    result = prop.Value as string;
                }
                else
                {
                    // Only when the property or its value is null. With i_useDefault false the
                    // method returns null. With true it returns
                    // CDtCommonFunctions.GetCabinetsHashCode for the library path.
                    if (i_useDefault)
                    {
                        result = CDtCommonFunctions.GetCabinetsHashCode(i_libraryLocalPath);
                    }
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "result={0}", result);
            }
            return result;
        }

        /// <summary>
        /// Shared by the static settings readers. It builds a temporary CDtCabinetIwz for one
        /// lookup and discards it.
        /// </summary>
        private static CDtItemProperty getCabinetProperty(String i_propertyName, string i_libraryLocalPath, Type i_type)
        {

            try
            {
                // The file is always dtFax.iwu directly inside the library folder.
                CDtCabinetIwz cabinetIwzC = new CDtCabinetIwz(Path.Combine(i_libraryLocalPath, CDtCabinetIwz.IWZC_FILE_NAME), i_type);
                // Load applies its retry schedule. Its errors surface here after the last attempt.
                cabinetIwzC.Load();
                // Returns null when the key is absent from the properties node.
                return cabinetIwzC.GetCabinetProperty(i_propertyName);
            }
            catch (CDtDMSException e)
            {
                // まず起きないと思うが
                // 万が一dtFax.iwuが無い場合
                s_logger.LogErrorException(e);
            }
            // Reached only after a CDtDMSException was logged. Callers then treat the property as
            // missing and use their defaults.
            return null;
        }
        #endregion
    }
}
