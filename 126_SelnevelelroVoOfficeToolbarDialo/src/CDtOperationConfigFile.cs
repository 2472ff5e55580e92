/*
 * Keeps a per-application printer choice in an XML file under the user's local application data
 * folder, and writes one-document XML manifests into the local temp folder. LoadTargetFile and
 * SaveTargetFile both build a path with getFolderPath and load through loadXmlDocument. They then
 * read or write the SelectPrinter entry found by ID m_targetApplication, and SaveTargetFile builds
 * a fresh document with a DTD when the file does not exist yet. TargetApplication must be set
 * before loading or saving, or both report failure. m_retryCount is shared state: access-denied
 * retries raise it, and CreatePrintTarget uses it as the temp file name suffix.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using System.Xml;

namespace Selnevel.elroVo.OfficeToolbar.Dialog
{
    // The destination directory of the operation config file.
    public enum DtTargetDirectory
    {
        /// <summary>
        /// getFolderPath returns an empty string for None, so a path built with it is just the file
        /// name as given.
        /// </summary>
        None,
        LocalTemp,      // OSのテンポラリ
        LocalApp,       // ユーザーのアプリケーションデータ
    }

    /// <summary>
    /// Operation Config File manager class
    /// </summary>
    public class CDtOperationConfigFile
    {
        #region Public Variable
        /// <summary>
        /// Used as the ID looked up in the config file and written as the officeApplication
        /// attribute; loading and saving fail while it is null or empty. Setting it also clears
        /// TempFilePath.
        /// </summary>
        public string TargetApplication
        {
            get { return m_targetApplication; }
            set { m_targetApplication = value; m_tempFilePath = string.Empty; }
        }
        public string SelectPrinter
        {
            get { return m_selectPrinter; }
            set { m_selectPrinter = value; }
        }
        /// <summary>
        /// Null until CreatePrintTarget saves a file or TargetApplication is assigned, which resets
        /// it to empty.
        /// </summary>
        public string TempFilePath
        {
            get { return m_tempFilePath; }
        }
        /// <summary>
        /// Shared counter: LoadTargetFile and SaveTargetFile raise it on access-denied retries, and
        /// CreatePrintTarget reads it as the temp file name suffix; nothing in this class sets it
        /// back to zero.
        /// </summary>
        public int RetryCount
        {
            get { return m_retryCount; }
            set { m_retryCount = value; }
        }
        #endregion
        #region 変更履歴確認機能用
        // XMLのバージョン情報
        public const string XML_NODE_VERSION_STRING = "1.0";
        // XMLのエンコーディング文字列
        public const string XML_NODE_ENCODING_UTF_8 = "utf-8";
        // XMLのルート要素名
        public const string XML_NODE_BINDER_EDITOR = "BinderEditor";
        // XMLの要素名
        public const string XML_NODE_IMPORT_ITEM_LIST = "ImportItemList";
        // XMLの要素名
        public const string XML_NODE_ITEM_LIST = "ItemList";
        // XMLの要素名
        public const string XML_NODE_ITEM = "Item";
        // XMLの属性名
        public const string XML_NODE_CHECK = "check";
        // XMLの属性名        
        public const string XML_NODE_LOCATION = "location";
        // XMLの属性名
        public const string XML_NODE_LIBRARY = "library";
        #endregion

        #region Private Variable
        private string m_targetApplication;
        private string m_selectPrinter;
        private string m_tempFilePath;
        private int m_retryCount;
        #endregion

        private CIwLogger m_logger = CIwLogManager.GetLogger("elroVo.AddIn.Dialog");

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public CDtOperationConfigFile()
        {
        }

        /// <summary>
        /// 指定された対象ファイルをノードの検索条件オフィスアプリケーション名に一致する子ノードのInnerTextに格納された値を取得します。
        /// </summary>
        /// <param name="i_configFile"></param>
        /// <returns></returns>
        public bool LoadTargetFile(string i_configFile)
        {
            DtResultType resultType = DtResultType.None;
            XmlDocument xmlDocument = new XmlDocument();
            // getFolderPath ends the LocalApp folder with a separator and creates it if missing,
            // so i_configFile is expected to be a bare file name.
            string filePath = getFolderPath(DtTargetDirectory.LocalApp) + i_configFile;

            try
            {
                // Failure here covers both an unset TargetApplication and a missing file; neither
                // case is logged.
                resultType = loadXmlDocument(filePath, ref xmlDocument);
                if (!resultType.Equals(DtResultType.Success))
                {
                    return false;
                }

                // Succeeds only if the entry for TargetApplication exists, has children and has
                // non-empty text; whenever the entry is found with children, SelectPrinter is
                // assigned, even to an empty string.
                resultType = readXmlDocument(xmlDocument);
                if (resultType.Equals(DtResultType.Success))
                {
                    // 取得成功
                    m_logger.LogComment(1u, "read {0}. Selected Printer Name is {1}", new object[] { i_configFile, SelectPrinter });
                    return (true);
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // ファイルへの書き込み権限がなかった場合は、Windowsサーバー製OSにおいて、ユーザーキャッシュのProfileにファイルが格納されていない可能性が高いため、
                // Profileを取得して、そちらに格納されているかどうか確認する
                // 試行回数は最大3回とする
                m_retryCount++;
                // The increment comes first, so starting from 0 the counter reaches 1, 2 and 3 on
                // nested retries and the fourth failure stops at 4. The outer call still logs and
                // returns false whatever the nested call returns, though SelectPrinter is updated
                // if the retry reads it.
                if (m_retryCount < 4)
                {
                    LoadTargetFile(i_configFile);
                }
                m_logger.LogErrorException(e);
            }
            catch (XmlException e)
            {
                // ファイル読み取りに失敗したが、IOException等の内容でないのであれば、処理を続行。
                m_logger.LogErrorException(e);
            }
            catch (PathTooLongException e)
            {
                m_logger.LogErrorException(e);
            }
            catch (IOException e)
            {
                m_logger.LogErrorException(e);
            }
            catch (SecurityException e)
            {
                m_logger.LogErrorException(e);
            }
            // Reached after every caught exception and whenever the entry is missing or has no
            // printer name.
            return (false);
        }

        /// <summary>
        /// 指定された対象ファイルに指定された値をInnerTextに格納します。
        /// </summary>
        /// <param name="i_configFile"></param>
        /// <param name="i_writeData"></param>
        /// <returns></returns>
        public bool SaveTargetFile(string i_configFile, string i_writeData)
        {
            DtResultType resultType = DtResultType.Failure;
            XmlDocument xmlDocument = new XmlDocument();
            string filePath = getFolderPath(DtTargetDirectory.LocalApp) + i_configFile;

            try
            {
                resultType = loadXmlDocument(filePath, ref xmlDocument);
                // Only FileNotFound triggers the skeleton; a loaded file is edited in place,
                // keeping its other entries.
                if (resultType.Equals(DtResultType.FileNotFound))
                {
                    // Create xml Document 構造作成
                    // ファイルを最初に作る際の構造を作る
                    createXmlDocument(ref xmlDocument);
                }

                // Either overwrites the existing entry's text or appends a new SelectPrinter entry
                // for TargetApplication.
                resultType = writeXmlDocument(i_writeData, ref xmlDocument);
                if (!resultType.Equals(DtResultType.Success))
                {
                    return false;
                }

                // saveXmlDocument checks TargetApplication again, so nothing is written while it
                // is unset.
                resultType = saveXmlDocument(filePath, xmlDocument);
                if (resultType.Equals(DtResultType.Success))
                {
                    // 保存成功
                    m_logger.LogComment(1u, "save {0}. Selected Printer Name is {1}", new object[] { i_configFile, SelectPrinter });
                    return (true);
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // ファイルへの書き込み権限がなかった場合は、Windowsサーバー製OSにおいて、ユーザーキャッシュのProfileにファイルが格納されていない可能性が高いため、
                // Profileを取得して、そちらに格納されているかどうか確認する
                // 試行回数は最大3回とする
                if (m_retryCount < 3)
                {
                    m_retryCount++;
                    LoadTargetFile(i_configFile);
                }
                m_logger.LogErrorException(e);
            }
            catch (XmlException e)
            {
                // ファイル読み取りに失敗したが、IOException等の内容でないのであれば、処理を続行。
                m_logger.LogErrorException(e);
            }
            catch (PathTooLongException e)
            {
                m_logger.LogErrorException(e);
            }
            catch (IOException e)
            {
                m_logger.LogErrorException(e);
            }
            catch (SecurityException e)
            {
                m_logger.LogErrorException(e);
            }
            // Reached after every caught exception and when saving reports failure.
            return (false);
        }

        /// <summary>
        /// 変更履歴確認機能用テンポラリファイルにドキュメントの情報を書き込みます。
        /// </summary>
        /// <param name="i_targetPath">ドキュメントのフルパス</param>
        /// <param name="i_chapterName">章の名前</param>
        /// <returns></returns>
        public bool CreatePrintTarget(string i_targetPath, string i_chapterName)
        {
            // A null or empty path returns false without touching the disk or the counter.
            if (string.IsNullOrEmpty(i_targetPath))
            {
                return (false);
            }

            try
            {
                // ドキュメントのフルパスからファイル情報を取得
                FileInfo file = new FileInfo(i_targetPath);
                string tempPath = string.Empty;

                // 一時ファイルのパスを取得
                if (m_retryCount == 0)
                {
                    tempPath = getFolderPath(DtTargetDirectory.LocalTemp) + file.Name + ".XML";
                }
                else
                {
                    // 生成済みのファイルが残っていた場合は、リカバリ処理をする
                    tempPath = getFolderPath(DtTargetDirectory.LocalTemp) + file.Name + string.Format(CultureInfo.InvariantCulture, " ({0}).XML", m_retryCount);
                }

                // An existing file raises the counter and recurses, so the suffix advances (1),
                // (2), … until a free name is found. The counter stays raised afterwards, so later
                // calls start from that suffix and the load and save retry limits are affected
                // too.
                if (File.Exists(tempPath))
                {
                    m_retryCount++;
                    return CreatePrintTarget(i_targetPath, i_chapterName);
                }

                // Xml要素を作成

                // ドキュメントオブジェクトの作成
                XmlDocument xmlDocument = new XmlDocument();
                // Xml宣言の作成
                XmlDeclaration declaration = xmlDocument.CreateXmlDeclaration(XML_NODE_VERSION_STRING, XML_NODE_ENCODING_UTF_8, null);
                // 要素BinderEditorを作成
                XmlElement binderEditorelm = xmlDocument.CreateElement(XML_NODE_BINDER_EDITOR);
                // 要素ImportItemListを作成
                XmlElement targetListElm = xmlDocument.CreateElement(XML_NODE_IMPORT_ITEM_LIST);
                // Holds the chapter name without its extension as text, e.g. "Chapter1.docx"
                // becomes "Chapter1", followed by the Item child.
                XmlElement parentList = xmlDocument.CreateElement(XML_NODE_ITEM_LIST);
                // 要素InnerTextに値をセット
                parentList.InnerText = System.IO.Path.GetFileNameWithoutExtension(i_chapterName);
                // 要素Itemを作成
                XmlElement itemElm = xmlDocument.CreateElement(XML_NODE_ITEM);
                // 属性checkを作成
                XmlAttribute checkAttr = xmlDocument.CreateAttribute(XML_NODE_CHECK);
                // 属性locationを作成
                XmlAttribute locationAttr = xmlDocument.CreateAttribute(XML_NODE_LOCATION);
                // 属性libraryを作成
                XmlAttribute libraryAttr = xmlDocument.CreateAttribute(XML_NODE_LIBRARY);
                // 属性check・locationに値をセット
                string isCheck = "1";
                checkAttr.Value = isCheck;            // 章の有効化
                locationAttr.Value = string.Empty;    // 章を含むチャプ―があるライブラリのパス
                libraryAttr.Value = string.Empty;     // 章が属するライブラリのパス
                // 要素Itemに値をセット
                itemElm.InnerText = i_targetPath;
                // 要素Itemに属性を付加
                itemElm.SetAttributeNode(checkAttr);
                itemElm.SetAttributeNode(locationAttr);
                itemElm.SetAttributeNode(libraryAttr);

                // 要素を付加
                // 作成したXml宣言をドキュメントに付加
                xmlDocument.AppendChild(declaration);
                // Resulting tree: BinderEditor > ImportItemList > ItemList (chapter name text plus
                // Item) > Item (document path text with check, location and library attributes).
                parentList.AppendChild(itemElm);
                targetListElm.AppendChild(parentList);
                binderEditorelm.AppendChild(targetListElm);
                xmlDocument.AppendChild(binderEditorelm);
                // Setting this before Save makes the document be written without added
                // indentation.
                xmlDocument.PreserveWhitespace = true;

                // 一時ファイルにドキュメントを保存
                xmlDocument.Save(tempPath);
                // TempFilePath changes only after the file has been saved.
                m_tempFilePath = tempPath;
                return (true);
            }
            catch (ArgumentException e)
            {
                // Each caught exception here is logged and rethrown, unlike load and save, which
                // swallow theirs; exception types not listed, such as IOException, reach the
                // caller unlogged.
                m_logger.LogErrorException(e);
                throw;
            }
            catch (XmlException e)
            {
                m_logger.LogErrorException(e);
                throw;
            }
            catch (InvalidOperationException e)
            {
                m_logger.LogErrorException(e);
                throw;
            }
            catch (PathTooLongException e)
            {
                m_logger.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// Skips deletion only when both TargetApplication and i_configFile are empty. A missing
        /// file is silently ignored, and with None the path is the bare file name.
        /// </summary>
        public void DeleteTargetFile(string i_configFile, DtTargetDirectory i_targetDir)
        {
            try
            {
                // The start entry pairs with the end entry in the finally block, which runs on the
                // early returns too.
                m_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, string.Empty);
                if (string.IsNullOrEmpty(m_targetApplication) && string.IsNullOrEmpty(i_configFile))
                {
                    // コンフィグファイルを生成しておらず、削除対象も設定されていないため、処理を抜ける。
                    return;
                }

                // 削除対象フォルダフルパスの取得
                string filePath = getFolderPath(i_targetDir) + i_configFile;
                if (!File.Exists(filePath))
                {
                    // 対象を見つけられなかったため、処理を抜ける。
                    return;
                }

                File.Delete(filePath);
            }
            finally
            {
                m_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        #region Private Method
        /// <summary>
        /// TargetApplication is checked before the file's existence, so an unset target reports
        /// Failure even when the file is missing.
        /// </summary>
        private DtResultType loadXmlDocument(string i_configPath, ref XmlDocument io_xmlDocument)
        {
            if (string.IsNullOrEmpty(m_targetApplication))
            {
                return (DtResultType.Failure);
            }

            if (!File.Exists(i_configPath))
            {
                return (DtResultType.FileNotFound);
            }

            Selnevel.iW.Common.Library.IO.CIwFile.Load(ref io_xmlDocument, i_configPath);
            return (DtResultType.Success);
        }

        /// <summary>
        /// Unlike loading, there is no existence check: once TargetApplication is set, the document
        /// is always handed to CIwFile.Save.
        /// </summary>
        private DtResultType saveXmlDocument(string i_configPath, XmlDocument i_xmlDocument)
        {
            if (string.IsNullOrEmpty(m_targetApplication))
            {
                return (DtResultType.Failure);
            }

            Selnevel.iW.Common.Library.IO.CIwFile.Save(i_xmlDocument, i_configPath);
            return (DtResultType.Success);
        }

        private DtResultType readXmlDocument(XmlDocument i_xmlDocument)
        {
            DtResultType resultType = DtResultType.Failure;
            // GetElementById matches only attributes declared as ID type, here officeApplication
            // through the DTD that createXmlDocument writes. A file without that DTD gives null
            // and so Failure.
            XmlElement xmlElement = i_xmlDocument.GetElementById(m_targetApplication);    // ID is Editor Name
            // An entry without a Printer child is treated the same as a missing entry.
            if (xmlElement != null && xmlElement.HasChildNodes)
            {
                SelectPrinter = xmlElement.InnerText;
                if (!string.IsNullOrEmpty(SelectPrinter))
                {
                    // 前回出力プリンタ名がある場合は、デフォルトで選択する。
                    resultType = DtResultType.Success;
                }
            }
            return (resultType);
        }

        private DtResultType writeXmlDocument(string i_writeData, ref XmlDocument i_xmlDocument)
        {
            DtResultType resultType = DtResultType.Failure;
            XmlElement xmlElement = i_xmlDocument.GetElementById(m_targetApplication);    // ID is Editor Name
            if (xmlElement != null && xmlElement.HasChildNodes)
            {
                // Every child's text is overwritten, which in the skeleton is the single Printer
                // element. Children are cast to XmlElement, so the entry is expected to hold only
                // elements.
                foreach (XmlElement node in xmlElement.ChildNodes)
                {
                    node.InnerText = i_writeData;
                    resultType = DtResultType.Success;
                }
            }
            else
            {
                // 一回目の書き込みの場合は、子要素を作成してから、値を書き込む
                XmlNodeList elementList = i_xmlDocument.GetElementsByTagName("SelectPrinters");
                addXmlElement(i_xmlDocument, (XmlElement)elementList.Item(0), i_writeData);
                resultType = DtResultType.Success;
            }
            return (resultType);
        }

        /// <summary>
        /// Builds &lt;SelectPrinters&gt;&lt;SelectPrinter
        /// officeApplication="…"&gt;&lt;Printer/&gt;&lt;/SelectPrinter&gt;&lt;/SelectPrinters&gt;
        /// behind a declaration and DOCTYPE. The ATTLIST marking officeApplication as ID is what
        /// lets readXmlDocument and writeXmlDocument find the entry.
        /// </summary>
        private void createXmlDocument(ref XmlDocument i_xmlDocument)
        {
            // Xml宣言作成
            XmlDeclaration declaration = i_xmlDocument.CreateXmlDeclaration(XML_NODE_VERSION_STRING, XML_NODE_ENCODING_UTF_8, null);

            // DTDで<!DOCTYPE SelectPrinters... [DTD] >の形式で表されるものを作成します。
            // 要素の説明
            // <!ELEMENT SelectPrinters EMPTY>
            // <!ELEMENT SelectPrinter ANY>
            // <!ELEMENT Printer EMPTY>
            // <!ATTLIST SelectPrinter officeApplication ID #REQUIRED>

            // ルート要素SelectPrintersを作成
            XmlElement rootElement = i_xmlDocument.CreateElement("SelectPrinters");

            // DTD作成
            XmlDocumentType documentType = i_xmlDocument.CreateDocumentType("SelectPrinters", null, null,
                    "\n<!ELEMENT SelectPrinters EMPTY>" +
                    "\n<!ELEMENT SelectPrinter ANY>" +
                    "\n<!ELEMENT Printer EMPTY>" +
                    "\n<!ATTLIST SelectPrinter officeApplication ID #REQUIRED>");

            // 要素を付加
            // 作成したXml宣言をドキュメントに付加
            i_xmlDocument.AppendChild(declaration);
            // Appended in this order because the declaration must come first and the DOCTYPE must
            // precede the root element.
            i_xmlDocument.AppendChild(documentType);
            // The empty entry for TargetApplication is added to the root before the root joins the
            // document, so a later write finds it by ID and fills its Printer text.
            addXmlElement(i_xmlDocument, rootElement, string.Empty);

            i_xmlDocument.AppendChild(rootElement);
        }

        /// <summary>
        /// 子要素・属性を作り、指定された親要素に追加し、追加された保存ファイルにValueNodeの内容をInnerTextに保存する。
        /// </summary>
        /// <param name="i_xmlDocument"></param>
        /// <param name="i_xmlElement"></param>
        /// <param name="i_innerText"></param>
        private void addXmlElement(XmlDocument i_xmlDocument, XmlElement i_xmlElement, string i_innerText)
        {
            // The new entry carries m_targetApplication as its officeApplication attribute, so
            // TargetApplication must be set before this runs.
            XmlElement selectPrinterElement = i_xmlDocument.CreateElement("SelectPrinter");
            XmlElement printerElement = i_xmlDocument.CreateElement("Printer");
            // 属性操作用ノードに"officeApplication"属性を作成する。
            XmlAttribute attrElement = i_xmlDocument.CreateAttribute("officeApplication");
            // 属性の値を設定
            attrElement.Value = m_targetApplication;
            // Printer要素にプリンタ名を保存
            printerElement.InnerText = i_innerText;
            selectPrinterElement.SetAttributeNode(attrElement);
            selectPrinterElement.AppendChild(printerElement);
            i_xmlElement.AppendChild(selectPrinterElement);
        }

        /// <summary>
        /// Both known folders come back ending with the directory separator and are created if
        /// missing, so callers can append a file name directly; None returns the empty string
        /// without touching the disk.
        /// </summary>
        private static string getFolderPath(DtTargetDirectory i_targetDir)
        {
            string folderPath = string.Empty;

            switch (i_targetDir)
            {
                case DtTargetDirectory.LocalTemp:
                    folderPath = CIwAppEnvironment.GetLocalTempPath("OfficeToolbar") + Path.DirectorySeparatorChar;
                    break;
                case DtTargetDirectory.LocalApp:
                    folderPath = CIwAppEnvironment.GetLocalAppDataPath("OfficeToolbar", LocaleType.Neutral) + Path.DirectorySeparatorChar;
                    break;
                default:
                    break;
            }

            if (string.IsNullOrEmpty(folderPath))
            {
                return (folderPath);
            }

            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            return folderPath;
        }
        #endregion
    }

    /// <summary>
    /// WaitHandleにアタッチするための基本データ定義
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/ms684880(v=vs.85).aspx
        /// </summary>
        const int SYNCHRONIZE = 0x100000;

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/ms687090(v=vs.85).aspx
        /// </summary>
        const int STANDARD_RIGHTS_REQUIRED = 0xF0000;

        /// <summary>
        /// WaitHandleにてタイムアウトを無限にする定数
        /// </summary>
        public const uint WAIT_INFINITE = 0xFFFFFFFF;

        /// <summary>
        /// イベントオブジェクト定義：http://msdn.microsoft.com/ja-jp/library/windows/desktop/ms684336.aspx
        /// </summary>
        public const int EVENT_ALL_ACCESS = 0x1f0003;
    }
}
