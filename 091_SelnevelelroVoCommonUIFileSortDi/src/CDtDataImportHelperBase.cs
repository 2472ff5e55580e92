/*
 * Turns a drag-and-drop or clipboard payload into a CDtImportDataList of documents to import,
 * optionally through the CDtFileSortDialog sorting dialog. An IDataObject is classified by its
 * formats (browser items, mail-item streams, a plain file drop, or file descriptors with contents)
 * and reduced to either a path list or a CDtItem list. The SortImportData overloads feed that list
 * into a CDtDocumentTreeViewItemList, then apply reply numbers, downloads, location rewriting and
 * MSG attachment splitting. DataObjectAnalysis can record a drop first so the three-argument
 * SortImportData replays it later. Temp folders and handoff XML files build up in instance lists
 * and static flags until Clear deletes them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using System.IO;

using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Common.Utility;

using Selnevel.elroVo.Configuration.SystemSettingsCommon;

using Selnevel.elroVo.Library.UI;

using Selnevel.elroVo.Common.Data;

using System.Windows.Threading;
using System.Threading;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Collections.Specialized;
using System.Reflection;
using System.Security;
using Selnevel.iW.Common.Library.Data;
using System.Globalization;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
    /// <summary>
    /// Browserからのドラッグアンドドロップの解析を行うためのデータ変換を行います。
    /// </summary>
    public class CDtDataImportHelperBase : IDtDataImportHelper
    {
        #region 変数
        /// <summary>
        /// Custom clipboard format under which a browser drop carries a
        /// Collection&lt;CDtImportData&gt;. It is honored only when
        /// CDtDataImportUtility.IsBrowserProcess() is true; in any other process such a payload
        /// falls through to the later format checks.
        /// </summary>
        public const string BROWER_DROP_FORMAT = "ELROVO_BROWSER_ITEMS";
        /// <summary>
        /// Marker that the path-list setSortImportData stores in m_sortImportData, so the replaying
        /// SortImportData overload knows to use m_fileFolderPathList. It is compared ignoring case.
        /// </summary>
        public const string STRING_LIST = "STRING_LIST";
        /// <summary>
        /// Marker set by the CDtItem-list setter. On replay it selects m_fileFolderItemList
        /// together with m_library.
        /// </summary>
        public const string CDTITEM_LIST = "CDTITEM_LIST";
        /// <summary>
        /// Attribute keys read from CDtImportData.Attributes to recognize a fax item. The values
        /// are used only when all four keys are present on the same item, and the two counts are
        /// parsed with the invariant culture.
        /// </summary>
        public const string IS_FAX_ITEM = "IsFaxItem";
        public const string COVER_SHEET_COUNT = "CoverSheetCount";
        public const string COVER_SHEET_INDEX = "CoverSheetIndex";
        public const string DOCUMENT_NAME = "DocumenName";

        /// <summary>
        /// Individual files that Clear deletes one by one and then forgets: read import XML files,
        /// reply-number XML files and the attachment flag files.
        /// </summary>
        private IList<string> m_readImportDataXmlFiles;
        /// <summary>
        /// Null while a sort dialog is open. The modeless wait loop spins until dialogClosedHandler
        /// stores a value, so the field is set back to null after each dialog; otherwise the next
        /// modeless wait would end at once.
        /// </summary>
        private bool? m_dialogResult;
        /// <summary>
        /// Temporary extraction folders created for descriptor drops or taken over from the dialog.
        /// WriteImportDataXml records them in the XML, ReadImportDataXml restores them, and Clear
        /// deletes them as whole folders.
        /// </summary>
        private IList<string> m_unZipFolderPathList;
        /// <summary>
        /// Folders holding mail items written to disk. They are handled like m_unZipFolderPathList,
        /// and the Contains checks made before most Add calls keep those entries unique.
        /// </summary>
        private IList<string> m_outlookItemFolderPathList;
        /// <summary>
        /// Text forms of the dialog's attachment choices, kept static so every instance sees the
        /// latest value. WriteImportDataXml saves them as small XML files, and PrepareImportFiles
        /// reads them back and compares them against "True" and "False" without case.
        /// </summary>
        private static String s_attachment;
        private static String s_attachmentNewChapter;

        // Nullable型をクラス変数に格納すると、値を戻せなくなってしまったので
        // 個別に変数を用意する
        private IList<string> m_fileFolderPathList;
        /// <summary>
        /// The path list and the item list recorded by the two setSortImportData setters for a
        /// later replay. m_library goes with the item list and holds the location of the parent
        /// document.
        /// </summary>
        private IList<CDtItem> m_fileFolderItemList;
        private string m_library;

        /// <summary>
        /// Empty until a setter runs, then STRING_LIST or CDTITEM_LIST. Any other value makes the
        /// replay overload return m_result.
        /// </summary>
        private string m_sortImportData;
        
        /// <summary>
        /// Result saved through setResult when DataObjectAnalysis finds nothing importable. The
        /// replay returns it unchanged.
        /// </summary>
        private CDtSortResult m_result;
        
        /// <summary>
        /// Data object whose formats decide, after the dialog, whether mail streams are copied or
        /// descriptor contents are extracted. It is replaced with an empty DataObject at the start
        /// of every analysis.
        /// </summary>
        private IDataObject m_dataObject;
        /// <summary>
        /// Extraction folder chosen by DataObjectAnalysis for a descriptor drop. It is reused when
        /// contents are written again after the dialog, and refilled if it has disappeared.
        /// </summary>
        private string m_tempPath;
        /// <summary>
        /// Files returned by CDtDragDropUtility.SetFileData during a descriptor analysis. When not
        /// null, SortImportData takes .msg entries from this list instead of scanning folders, and
        /// builds the tree view from it.
        /// </summary>
        private IList<string> m_tempfile;
        /// <summary>
        /// Mail items named by CDtCooperationOutlook.getTempFileName during analysis. When set, the
        /// tree view is built from them.
        /// </summary>
        private IList<OutlookItem> m_outlookItem;
        /// <summary>
        /// System settings, opened lazily and shared by all instances through
        /// SystemConfigurationXmlDocument.
        /// </summary>
        private static CDtSystemConfiguration s_systemConfigurationXmlDocument;
        /// <summary>
        /// Reply-number table, read from a dropped XML file or taken back from the dialog.
        /// setReplyNumberData searches it, and every new dialog receives it.
        /// </summary>
        private IDictionary<string, string> m_replyNumberTable;
        /// <summary>
        /// Set once a reply-number file has been dropped. Every tree view SetData call receives
        /// this flag.
        /// </summary>
        private bool m_isAddReplyNumber;

        //追加章、添付添付ファイル抽出用
        private CDtImportDataList m_importDataList;
        /// <summary>
        /// Progress dialog shown modally while the worker runs. The completion handler closes it
        /// and sets the field back to null.
        /// </summary>
        private CDtPrepareDialog m_prepareDialog;
        /// <summary>
        /// Failure captured on the worker thread. It is rethrown on the caller's thread once the
        /// prepare dialog returns.
        /// </summary>
        private CDtDataImportException m_dataImportException;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// CDtDataImportHelperBase クラスのインスタンスを初期化します。
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public CDtDataImportHelperBase()
        {
            // Browserアプリケーションの場合
            // アプリケーションリソースファイル(51_LogicalResource/elrovo_browser.xmal)がマージされているか
            // 確認し、マージされていない場合はマージを行う

            string processName = Process.GetCurrentProcess().ProcessName;

            // Everything up to the message loading is skipped when the current process name equals
            // the string compared here. Every other host process gets glossary, style and message
            // resources added to the application.
            if (!processName.Equals("elroVo.Browser.MainBrowser"))
            {
                // The glossary dictionary is merged only when the application-name key cannot be
                // found, so constructing a second instance does not merge it twice.
                if (Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") == null)
                {
                    //ドラッグ＆ドロップのみの場合、elroVo.CommonUI.FileSortDialog.dllはiWDT.CommonUIへマージされる。
                    //このソースはiWDT.CommonUI.FileSortDialog側でメッセージ表記のために使用している。
                    //ドラッグ＆ドロップのみを使用した場合はiWDT.CommonUIに置いているfilesetting.xmalを必要とするので追加する。
                    //elroVo.CommonUI.FileSortDialogはドラッグ＆ドロップ以外の箇所では使用している。elroVo.CommonUIではCDtGlossaryControlクラスを使用している。
                    //elroVo.CommonUIのDLLを使用していないアプリではCDtGlossaryControlクラスのエラーが出力されることがある。
                    CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_browser.xaml");
                }

                //以下はdrag&dropContorolの対応として追加
                //スタイルリソースの設定を参照する、はiwdtB.CommonUI.FileSortDialogでは"StyleColor01.xaml"ファイルを追加設定しないとスタイル設定がnullになる。
                //elroVo.CommonUIではCDtDragImageHelperクラスでStyleColor01.xamlファイルをカレントに追加しているが
                //FileShortDialogでは処理を行っていないためにその処理を行っているCDtDragControlの背景が黒になり、アイコン削除が目視ができない

                if (processName.Equals("elroVo.TaskTray.PrinterMonitor"))
                {
                    // In the process named in the comparison above, two style dictionaries are
                    // merged. Each is added only if no merged dictionary already has the same
                    // Source. Source is assigned after LoadComponent so that the next construction
                    // finds the dictionary through this same check.
                    Uri uriStyle = new Uri("/elroVo.CommonUI.Style;component/StyleColor01.xaml", UriKind.Relative);
                    if (!Application.Current.Resources.MergedDictionaries.Select(rd => rd.Source).ToList().Contains(uriStyle))
                    {
                        ResourceDictionary resourceStyle = (ResourceDictionary)Application.LoadComponent(uriStyle);
                        resourceStyle.Source = uriStyle;
                        Application.Current.Resources.MergedDictionaries.Add(resourceStyle);
                    }

                    // The same check-then-merge is applied to the base style dictionary.
                    Uri uriStyle02 = new Uri("/elroVo.CommonUI.Style;component/StyleBase.xaml", UriKind.Relative);
                    if (!Application.Current.Resources.MergedDictionaries.Select(rd => rd.Source).ToList().Contains(uriStyle02))
                    {
                        ResourceDictionary resourceStyle02 = (ResourceDictionary)Application.LoadComponent(uriStyle02);
                        resourceStyle02.Source = uriStyle02;
                        Application.Current.Resources.MergedDictionaries.Add(resourceStyle02);
                    }
                }
               
                //メッセージをロードする。
                //ドラッグ＆ドロップのみの場合、elroVo.CommonUI.FileSortDialogのみになる。
                //そうすると、elroVo.CommonUIのアプリ名を使用するresourceがわからないため、こちらで設定をする。
                String applicationName = Application.Current.TryFindResource("GL_ELROVO_BROWSER_APPNAME") as String;
                // Message texts are loaded with the application name found in the resources. The
                // "as String" cast yields null when the key is missing or is not a string.
                CDtMessageBoxHelper.LoadXml("ms_elrovo_browser.xml", applicationName);
            }

            // The temp-file and temp-folder lists start empty here and are emptied again only by
            // Clear, so they keep growing across drops until Clear runs.
            m_readImportDataXmlFiles = new List<string>();
            m_unZipFolderPathList = new List<string>();
            m_outlookItemFolderPathList = new List<string>();

            // The library and folder selections start empty; each dialog receives them and writes
            // its choices back.
            SelectedLibraryDirectoryForFolder = string.Empty;
            SelectedLibraryDirectoryForFile = string.Empty;
            SelectedDirectoryForFolder = string.Empty;
            SelectedDirectoryForFile = string.Empty;
            // A modal dialog is the default, and Clear restores this default.
            IsModalWindow = true;
            IsForceDownload = false;
            IsEditorProcessUsesing = false;
            // Resetting the static attachment flags affects every instance, because those fields
            // are shared.
            s_attachment = null;
            s_attachmentNewChapter = null;

            m_fileFolderItemList = new List<CDtItem>();
            m_fileFolderPathList = new List<string>();
            m_library = string.Empty;
            m_sortImportData = string.Empty;
            m_result = new CDtSortResult();
            // m_dataObject starts as an empty DataObject, so its GetFormats finds none of the mail
            // or descriptor formats until setDataObject replaces it.
            m_dataObject = new DataObject();
            m_replyNumberTable = new Dictionary<string, string>();
            // No reply numbers are applied until a reply-number file arrives with a file drop.
            m_isAddReplyNumber = false;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// フォルダのライブラリの選択状態を取得、または設定します。
        /// </summary>
        public string SelectedLibraryDirectoryForFolder
        {
            get;
            set;
        }

        /// <summary>
        /// ファイルのライブラリの選択状態を取得、または設定します。
        /// </summary>
        public string SelectedLibraryDirectoryForFile
        {
            get;
            set;
        }

        /// <summary>
        /// フォルダの選択状態を取得、または設定します。
        /// </summary>
        public string SelectedDirectoryForFolder
        {
            get;
            set;
        }

        /// <summary>
        /// ファイルの選択状態を取得、または設定します。
        /// </summary>
        public string SelectedDirectoryForFile
        {
            get;
            set;
        }

        /// <summary>
        /// ドラッグアンドドロップ後に表示するダイアログがモーダルかどうか
        /// </summary>
        public bool IsModalWindow
        {
            // When true, SortImportData blocks inside ShowDialog. When false, the dialog is shown
            // modeless and the calling thread pumps events until the Closed handler stores a
            // result.
            get;
            set;
        }

        /// <summary>
        /// 強制再DownLoadをするかどうか
        /// </summary>
        public bool IsForceDownload
        {
            // This class only sets this property and never reads it; Clear puts it back to false.
            get;
            set;
        }

        /// <summary>
        /// ダイアログのキャプション
        /// </summary>
        public string Caption
        {
            get;
            set;
        }

        /// <summary>
        /// 添付ファイルの一時ファイルへの分解
        /// </summary>
        public static bool? IsAttachment
        {
            get;
            set;
        }

        /// <summary>
        /// エディターの編集ウィンドウが表示中か
        /// </summary>
        public bool IsEditorProcessUsesing
        {
            // Passed to each sort dialog before it is shown. Clear does not reset it.
            get;
            set;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// ドラッグアンドドロップされたデータの解析を行い、データ取り込みを行います。
        /// </summary>
        /// <param name="i_data">解析するデータオブジェクト。</param>
        /// <param name="i_owner">親となるWPFのウィンドウオブジェクト。</param>
        /// <param name="i_checker">取り込むファイル/フォルダをチェックするためのオブジェクト。</param>
        /// <param name="i_isShowSortDialog">取り込みダイアログを表示するかどうか。</param>
        /// <returns>データ取り込みまでの結果クラス。</returns>        
        public CDtSortResult SortImportData(IDataObject i_data, Window i_owner, IDtDataImportChecker i_checker, bool i_isShowSortDialog)
        {        
            // result is assigned before any return, so this overload never returns null. Failures
            // come back as exceptions instead.
            CDtSortResult result = null;
            
            try
            {
                // The method name for the function-start and function-end log entries is taken
                // through reflection.
                CDtDialogConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                IList<string> eleminatePaths = new List<string>();
                result = new CDtSortResult();
                // Clearing m_tempfile, m_outlookItem and m_dataObject discards anything
                // DataObjectAnalysis recorded. The path overload below therefore takes its plain
                // branches: it scans folders for .msg files and copies no streams after the
                // dialog.
                m_tempfile = null;
                m_outlookItem = null;
                m_dataObject = new DataObject();

                // A null payload yields an empty result with the default DialogResult rather than
                // an exception.
                if (i_data == null)
                {
                    return result;
                }

                // Formats are tested in a fixed priority: browser items, then the mail-folder
                // format, then FileDrop, then file descriptors. A payload that carries several of
                // them is handled only by the first match.
                List<string> formats = new List<string>(i_data.GetFormats());
                if (formats.Contains(BROWER_DROP_FORMAT) && CDtDataImportUtility.IsBrowserProcess())
                {
                    // Browserからドラッグアンドドロップされてきた
                    IList<CDtImportData> browserData = i_data.GetData(BROWER_DROP_FORMAT) as Collection<CDtImportData>;
                    // Collects the CDtItems handed to the item overload; fax files go to
                    // eleminatePaths instead.
                    IList<CDtItem> fileFolderItems = new List<CDtItem>();

                    String documentLeafName = string.Empty;
                    String documentLocation = string.Empty;

                    Boolean isFaxItem = false;
                    int coverSheetCount = 0;
                    int coverSheetIndex = 0;
                    String documentName = string.Empty;

                    // The helper comes from the CDtDataImportHelperCreator singleton. It supplies
                    // PDF conversion for fax items, leaf-name lookup and the expansion of
                    // documents into their contents.
                    IDtFileSortDialogHelper helper = CDtDataImportHelperCreator.Instance.CreateFileSortDialogHelper();

                    // Item 0, and item 1 as well when item 0 is a GROUP, only set the parent
                    // document location and leaf name; they are never added to the list. Later
                    // DOCUMENT or CHAPTER items are expanded through helper.GetItemList, and all
                    // other items are appended directly.
                    for (int count = 0; count < browserData.Count; count++)
                    {
                        CDtImportData importData = browserData[count];
                        CDtItem dtItem = null;
                        DtItemType dtType = (DtItemType)(importData.Tag);

                        // isFaxItem is reset for every item, while the cover-sheet values and
                        // document name keep the last parsed values. Those values are read only
                        // when isFaxItem is true, which needs all four keys on this same item.
                        isFaxItem = false;
                        IDictionary<String, String> attributes = importData.Attributes;
                        if(attributes != null)
                        {
                            if (attributes.ContainsKey(IS_FAX_ITEM) && attributes.ContainsKey(COVER_SHEET_COUNT) && attributes.ContainsKey(COVER_SHEET_INDEX) && attributes.ContainsKey(DOCUMENT_NAME))
                            {
                                // bool.Parse and int.Parse throw FormatException on malformed
                                // attribute text. That exception reaches the general catch and
                                // becomes a CDtDataImportException.
                                isFaxItem = bool.Parse(attributes[IS_FAX_ITEM]);
                                coverSheetCount = int.Parse(attributes[COVER_SHEET_COUNT], CultureInfo.InvariantCulture);
                                coverSheetIndex = int.Parse(attributes[COVER_SHEET_INDEX], CultureInfo.InvariantCulture);
                                documentName = attributes[DOCUMENT_NAME];
                            }
                        }

                        // FILE items become CDtFileItem objects or fax PDFs; every other type
                        // becomes a plain CDtItem carrying its type.
                        if (dtType == DtItemType.FILE)
                        {
                            if(!isFaxItem)
                            {
                                dtItem = new CDtFileItem(importData.Location);
                            }
                            else
                            {
                                // A fax file is replaced by the PDF path the helper returns and is
                                // collected in eleminatePaths rather than fileFolderItems. A null
                                // path drops the item entirely.
                                string filePath = helper.GetConvertPdfPath(importData.Location, documentName, coverSheetCount, coverSheetIndex);
                                if(filePath == null)
                                {
                                    continue;
                                }
                                eleminatePaths.Add(filePath);
                                continue;
                            }
                        }
                        else
                        {
                            dtItem = new CDtItem(importData.Location, dtType);
                        }

                        // When NeedGetFileLeafName is set, the helper resolves the name from the
                        // parent document location and leaf; otherwise the drop's own Value is
                        // used as the name. For item 0, both parent values are still empty at this
                        // point.
                        if(importData.NeedGetFileLeafName)
                        {
                            dtItem.FileLeafName = helper.GetFileLeafName(i_owner, documentLocation, documentLeafName, importData.Location);
                        }
                        else
                        {
                            dtItem.FileLeafName = importData.Value;
                        }

                        // Example: for items [GROUP g, DOCUMENT d, FILE f], documentLocation
                        // becomes g's location. count moves to 1, so documentLeafName becomes d's
                        // location, and the loop then continues at index 2, adding only f.
                        if (count == 0)
                        {
                            documentLocation = importData.Location;

                            // #6122 　[＋]or[－]は無視する
                            if (dtItem.FileType == DtItemType.GROUP)
                            {
                                count++;
                            }

                            documentLeafName = browserData[count].Location;
                        }
                        else
                        {
                            // A DOCUMENT or CHAPTER is kept only when the helper returns a
                            // non-empty item list for it. The item is then followed by its
                            // contents, so d, c1 and c2 appear in that order.
                            if(dtItem.FileType == DtItemType.DOCUMENT || dtItem.FileType == DtItemType.CHAPTER)
                            {
                                if(helper != null)
                                {
                                    IList<CDtItem> tempitemList = helper.GetItemList(i_owner, documentLocation, documentLeafName, importData.Location);
                                    if(tempitemList != null && tempitemList.Count > 0)
                                    {
                                        fileFolderItems.Add(dtItem);
                                        foreach (CDtItem item in tempitemList)
                                        {
                                            fileFolderItems.Add(item);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                fileFolderItems.Add(dtItem);
                            }
                        }
                    }

                    // With no fax conversions, the CDtItem list goes to the item overload, with
                    // item 0's location as the library. Once any fax PDF has been produced, only
                    // those PDF paths continue to the path overload at the end of the method.
                    if (eleminatePaths.Count == 0)
                    {
                        return SortImportData(fileFolderItems, i_owner, i_checker, i_isShowSortDialog, browserData[0].Location);
                    }
                }
                else if (formats.Contains("RenPrivateSourceFolder"))
                {
                    // Outlookからドラッグアンドドロップされてきた                 
                    eleminatePaths = new List<string>();
                    // If checkOutlook(Caption) rejects the drop, an empty result is returned.
                    // Otherwise the streams are written as files, and the folder of each file is
                    // recorded so that Clear deletes it.
                    if (CDtCooperationOutlook.checkOutlook(Caption))
                    {
                        // Outlookから渡されたメモリストリームをMSGファイルに変換し、Temporaryフォルダに一時保存する
                        eleminatePaths = CDtCooperationOutlook.copyMemoryStreem(i_data);
                        foreach(String path in eleminatePaths)
                        {
                            m_outlookItemFolderPathList.Add(Path.GetDirectoryName(path));
                        }
                    }
                    else
                    {
                        return result;
                    }
                }
                else if (formats.Contains(DataFormats.FileDrop))
                {
                    // iWDT基本ファイル/フォルダからドラッグアンドドロップされてきた
                    // もしくはExplolerなどから複数ファイルをドラッグアンドドロップされてきた
                    string[] files = null;
                    try
                    {
                        files = i_data.GetData(DataFormats.FileDrop) as string[];
                    }
                    catch (COMException)
                    {
                        // クリップボードからのDrop時（CTRL+V）
                        // クリップボードの中の文字列が数値の場合、FileDropと誤判定してしまい例外が発生することがある。
                        // 取得失敗の場合は何もしないよう処理を変更。
                        CDtDialogConstants.Logger.LogWarning("IDataObject.GetData( FileDrop )：Data取得失敗");
                        files = null;
                        result.SortDataList = new CDtImportDataList();
                    }

                    // A file drop that is empty or could not be read ends with the empty result.
                    if (files == null || files.Length == 0)
                    {
                        return result;
                    }
                    else
                    {
                        // The dropped paths are copied into a new list, so the array from the data
                        // object is never changed.
                        eleminatePaths = new List<string>(files);

                        // ファイルに産業用途番号Xmlファイルがあるということは、
                        // Outlookからドラッグアンドドロップされたため、取り込んだということを意味する                        
                        if (formats.Contains("ELROVO_BROWSER_FAXADDRESS"))
                        {
                            // The reply-number XML path is read into m_replyNumberTable and queued
                            // for deletion by Clear. m_isAddReplyNumber then tells the later tree
                            // view data to apply reply numbers.
                            string path = i_data.GetData("ELROVO_BROWSER_FAXADDRESS") as string;
                            // 取り込んだ産業用途番号Xmlファイルを読み込みテーブルを作成
                            m_replyNumberTable = CDtDataImportUtility.ReadReplyNumberTable(path);
                            // 取り込んだ産業用途番号Xmlファイルを削除対象に追加
                            m_readImportDataXmlFiles.Add(path);
                            m_isAddReplyNumber = true;
                        }
                    }                    
                }
                else if (formats.Contains("FileGroupDescriptor") ||
                         formats.Contains("FileGroupDescriptorW"))
                {
                    // Outlookからドラッグアンドドロップされてきた(※デバッグや動作確認の時のみ起動)
                    if (formats.Contains("FileContents"))
                    {
                        // DescriptorData取得
                        try
                        {
                            // The extraction folder is Output\ plus a millisecond timestamp. It is
                            // registered before extraction starts, so Clear removes it even when
                            // SetDescriptorData fails part way.
                            string v_TempPath = CDtDataImportHelperBase.getTempFolderPath() + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                            m_unZipFolderPathList.Add(v_TempPath);
                            eleminatePaths = CDtDragDropUtility.SetDescriptorData(i_data, v_TempPath);
                        }
                        catch (ArgumentException)
                        {
                            // Argument, IO, access and unsupported-path failures fall back to
                            // GetDescriptorData on the same payload instead of failing the drop.
                            eleminatePaths = CDtDragDropUtility.GetDescriptorData(i_data);
                        }
                        catch (IOException)
                        {
                            eleminatePaths = CDtDragDropUtility.GetDescriptorData(i_data);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            eleminatePaths = CDtDragDropUtility.GetDescriptorData(i_data);
                        }
                        catch (NotSupportedException)
                        {
                            eleminatePaths = CDtDragDropUtility.GetDescriptorData(i_data);
                        }

                        // A null path list removes every registered extraction folder and throws
                        // NullReferenceException. The handler below turns that into a
                        // CDtDataImportException with DragDropOperationFailed.
                        if (eleminatePaths == null)
                        {
                            // テンポラリーフォルダを削除
                            DeleteTempFolder(m_unZipFolderPathList);
                            throw new NullReferenceException("fileFolderNameList is null.");
                        }
                    }
                    else
                    {
                        return result;
                    }
                }
                else
                {
                    return result;
                }

                // Every branch except the browser-item one ends up here with a path list.
                return SortImportData(eleminatePaths, i_owner, i_checker, i_isShowSortDialog);
            }
            catch (CDtDataImportException)
            {
                // Browser用DataImportControllerは当クラスを継承して実装する為、
                // 仮想関数に対応したい場合は、CDtDataImportExceptionを使用する。
                // 自由度を高くするため、2次例外の有無問わず、生成したException型を投げる。
                throw;
            }
            catch (NullReferenceException nullEx)
            {
                // Every failure other than CDtDataImportException is logged and rethrown as a
                // CDtDataImportException with ErrorCode Failed and the original as its inner
                // exception. CDtDataImportException itself passes through unchanged.
                CDtDialogConstants.Logger.LogErrorException(nullEx);
                throw new CDtDataImportException(nullEx.Message, nullEx, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (ArgumentException argEx)
            {
                // IDataObject.GetDataでフォーマットに一致しない引数で呼び出されると発生する
                CDtDialogConstants.Logger.LogErrorException(argEx);
                throw new CDtDataImportException(argEx.Message, argEx, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (FileNotFoundException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            finally
            {
                // The finally block logs the function end on every exit, including early returns
                // and rethrows.
                CDtDialogConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// ドラッグアンドドロップされたファイル/フォルダの解析を行い、データ取り込みを行います。
        /// </summary>
        /// <remarks>タスクトレイよりのドラッグアンドドロップ、もしくはOutlookアドインから起動時に使用されるメソッドです。</remarks>
        /// <param name="i_fileFolderPathList">ドラッグアンドドロップされたファイル／フォルダのフルパスのコレクション（※ファイルパスとフォルダパスの混在可）。</param>
        /// <param name="i_owner">親となるWPFのウィンドウオブジェクト。</param>
        /// <param name="i_checker">取り込むファイル/フォルダをチェックするためのオブジェクト。</param>
        /// <param name="i_isShowSortDialog">取り込みダイアログを表示するかどうか。</param>
        /// <returns>データ取り込みまでの結果クラス。</returns>        
        public CDtSortResult SortImportData(IList<string> i_fileFolderPathList, Window i_owner, IDtDataImportChecker i_checker, bool i_isShowSortDialog)
        {
            // Returns a new result on every path. Its DialogResult is OK, Cancel or NotShow
            // depending on whether the dialog was shown and accepted.
            CDtSortResult result = new CDtSortResult();
            IList<string> paths;

            try
            {
                // A null list returns the empty result at once. The finally block still runs, so
                // localClear clears the helper even in this case.
                if (i_fileFolderPathList == null)
                {
                    return result;
                }

                CDtDialogConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // 参照渡しは在り得るので元の情報を汚さないようにリストを作成して処理を行う
                paths = new List<string>(i_fileFolderPathList);
                string[] files;

                /* 追加章、添付ファイル抽出用： */
                try
                {
                    // For each dropped folder, .msg files directly inside it are appended to the
                    // caller's list. Example: dropping C:\in, which holds a.msg and b.pdf, turns
                    // [C:\in] into [C:\in, C:\in\a.msg]. When m_tempfile is set, its .msg entries
                    // whose directory equals the folder are appended instead of the scan results.
                    foreach (var path in paths)
                    {
                        if (Directory.Exists(path))
                        {
                            files = Directory.GetFiles(path, "*.msg");
                            if(m_tempfile != null)
                            {

                                foreach(var tempPath in m_tempfile)
                                {
                                    if (CDtDataImportUtility.IsMsg(tempPath))
                                    {
                                        if (Path.GetDirectoryName(tempPath).Equals(Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase))
                                        {
                                            i_fileFolderPathList.Add(tempPath);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (files != null && files.Length != 0)
                                {
                                    foreach (var file in files)
                                    {
                                        if (CDtDataImportUtility.IsMsg(file))
                                        {
                                            i_fileFolderPathList.Add(file);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Failures here, including Add on a fixed-size list, are only logged, so the
                    // import continues without the extra .msg entries.
                    CDtDialogConstants.Logger.LogErrorException(ex);
                }

                if (i_isShowSortDialog)
                {
                    CDtFileSortDialog dialog = null;
                    
                    try
                    {
                        // The constructor receives IsModalWindow, matching the way the dialog is
                        // shown further down.
                        dialog = new CDtFileSortDialog(IsModalWindow);

                        // ドラッグアンドドロップ（取り込みファイル／取り込みフォルダ）をツリービューにセットする
                        CDtDocumentTreeViewItemList itemList = new CDtDocumentTreeViewItemList(i_checker);
                        // The tree view source depends on what DataObjectAnalysis recorded:
                        // descriptor temp files first, then mail items, otherwise the plain path
                        // list.
                        if (m_tempfile != null)
                        {
                            //OutlookAddInから取り込みの場合
                            if (!Directory.Exists(m_tempPath))
                            {
                                // TempPath samples : "..\Local\\Selnevel\\elroVo\\Browser\\Temp\\Output\\20160526111123404\\.iw_temp\\Browser\\TempData"
                                // m_tempfile samples : "..\Local\\Selnevel\\elroVo\\Browser\\Temp\\Output\\20160526111123404\\001_1週目_ファイル.XPS"
                                CDtDragDropUtility.SetFileFolderData(m_dataObject, m_tempPath);
                            }
                            // By this point, a missing m_tempPath folder has been refilled from
                            // the stored data object through SetFileFolderData. The temp files and
                            // the reply-number flag then go into the tree view together with the
                            // path list.
                            itemList.SetData(i_fileFolderPathList, dialog.Resources, m_tempfile, m_isAddReplyNumber);
                        }
                        else if (m_outlookItem != null)
                        {
                            itemList.SetData(i_fileFolderPathList, dialog.Resources, m_outlookItem, m_isAddReplyNumber);
                        }
                        else
                        {
                            itemList.SetData(i_fileFolderPathList, dialog.Resources, m_isAddReplyNumber);
                        }
                        // The populated tree view data becomes the dialog's content before the
                        // selections are copied in.
                        dialog.TreeViewData = itemList;

                        // ライブラリパスステータスを反映する
                        dialog.SelectedLibraryDirectoryForFolder = SelectedLibraryDirectoryForFolder;
                        dialog.SelectedLibraryDirectoryForFile = SelectedLibraryDirectoryForFile;
                        dialog.SelectedDirectoryForFolder = SelectedDirectoryForFolder;
                        dialog.SelectedDirectoryForFile = SelectedDirectoryForFile;
                        // The dialog receives the current library and folder selections and the
                        // reply-number table; the finally block reads all of them back.
                        dialog.SetReplyNumberTable(m_replyNumberTable);

                        // Editorアプリとの相互干渉状態
                        dialog.IsEditorProcessUsesing = IsEditorProcessUsesing;

                        // 拡張子表示状態
                        CDtSystemConfiguration systemSettingsConfigDocument = new CDtSystemConfiguration();
                        // The configuration is opened again for every dialog. isExtension starts
                        // as false and only GetValue changes it.
                        systemSettingsConfigDocument.Open(false);
                        bool isExtension = false;
                        // 各UI拡張子表示設定可情報を設定
                        systemSettingsConfigDocument.GetValue("isExtension", ref isExtension);
                        dialog.IsExtension = isExtension;

                        IDtFileSortDialogHelper helper = CDtDataImportHelperCreator.Instance.CreateFileSortDialogHelper();
                        // The dialog receives the same factory helper that this class uses for
                        // downloads and reply numbers.
                        dialog.FileSortDialogHelper = helper;

                        // SortDialogを表示する
                        dialog.Owner = i_owner;

                        // A modal dialog blocks in ShowDialog and returns its result. For a
                        // modeless dialog, the Closed handler stores ModelessWindowResult while
                        // this thread sleeps 10 ms at a time and pumps events through DoEvents, so
                        // the call still blocks from the caller's point of view.
                        if (IsModalWindow)
                        {
                            m_dialogResult = dialog.ShowDialog();
                        }
                        else
                        {
                            dialog.Closed += new EventHandler(dialogClosedHandler);
                            // SortDialogを表示する
                            dialog.Show();
                            dialog.Activate();

                            // The loop needs m_dialogResult to be null on entry; the finally block
                            // resets it after each dialog.
                            while (!m_dialogResult.HasValue)
                            {
                                // ダイアログがクローズされるまでループする
                                Thread.Sleep(10); // 10ms待つ
                                CDtDialogConstants.DoEvents();
                            }
                        }
                    }
                    catch (ArgumentException argEx)
                    {
                        // Each catch sets m_dialogResult to false before rethrowing, so the
                        // finally block below takes the cancel path and calls Clear.
                        CDtDialogConstants.Logger.LogErrorException(argEx);
                        m_dialogResult = false;
                        throw new CDtDataImportException(argEx.Message, argEx, DtDataImportErrorFlags.DragDropOperationFailed)
                        {
                            ErrorCode = DtDataImportError.Failed
                        };
                    }
                    catch (IOException ioEx)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ioEx);
                        m_dialogResult = false;
                        throw new CDtDataImportException(ioEx.Message, ioEx, DtDataImportErrorFlags.DragDropOperationFailed)
                        {
                            ErrorCode = DtDataImportError.Failed
                        };
                    }
                    catch (BadImageFormatException bifEx)
                    {
                        CDtDialogConstants.Logger.LogErrorException(bifEx);
                        m_dialogResult = false;
                        throw new CDtDataImportException(bifEx.Message, bifEx, DtDataImportErrorFlags.DragDropOperationFailed)
                        {
                            ErrorCode = DtDataImportError.Failed
                        };
                    }
                    catch (SecurityException secEx)
                    {
                        CDtDialogConstants.Logger.LogErrorException(secEx);
                        m_dialogResult = false;
                        throw new CDtDataImportException(secEx.Message, secEx, DtDataImportErrorFlags.DragDropOperationFailed)
                        {
                            ErrorCode = DtDataImportError.Failed
                        };
                    }
                    catch (InvalidOperationException invEx)
                    {
                        CDtDialogConstants.Logger.LogErrorException(invEx);
                        m_dialogResult = false;
                        throw new CDtDataImportException(invEx.Message, invEx, DtDataImportErrorFlags.DragDropOperationFailed)
                        {
                            ErrorCode = DtDataImportError.Failed
                        };
                    }
                    catch (UnauthorizedAccessException unauthEx) 
                    {
                        CDtDialogConstants.Logger.LogErrorException(unauthEx);
                        m_dialogResult = false;
                        throw new CDtDataImportException(unauthEx.Message, unauthEx, DtDataImportErrorFlags.DragDropOperationFailed)
                        {
                            ErrorCode = DtDataImportError.Failed
                        };
                    }
                    finally
                    {
                        // Temp folders and reply XML files created inside the dialog are taken
                        // over here so that Clear deletes them along with the others. This happens
                        // on success, cancel and failure alike.
                        foreach (string str in dialog.UnZipFolderPathList)
                        {
                            m_unZipFolderPathList.Add(str);
                        }
                        foreach (string str in dialog.OutlookItemFolderPathList)
                        {
                            m_outlookItemFolderPathList.Add(str);
                        }
                        foreach(string str in dialog.ReplyNumberXmlPathList)
                        {
                            m_readImportDataXmlFiles.Add(str);
                        }
                        // The dialog's reply-number table replaces the one held here, so later
                        // calls start from what the user left in the dialog.
                        m_replyNumberTable = dialog.ReplyNumberTable;
                        
                        // Only an explicit true counts as OK; false or no value is treated as a
                        // cancel.
                        if (m_dialogResult.HasValue && m_dialogResult.Value)
                        {
                            result.DialogResult = DtSortDialogResult.OK;

                            // Outlookからドラッグアンドドロップされてきた
                            IList<string> dataObjectFormats = new ReadOnlyCollection<string>(m_dataObject.GetFormats());
                            // The mail-folder format on the stored data object leads to the
                            // two-argument copyMemoryStreem. It writes to m_fileFolderPathList
                            // when the caller passed a different list object, and to the caller's
                            // list otherwise. Each item folder is then recorded once for Clear.
                            if (dataObjectFormats.Contains("RenPrivateSourceFolder")) // かなり危険な判定条件になりそうである
                            {
                                if (m_fileFolderPathList != null && !ReferenceEquals(i_fileFolderPathList, m_fileFolderPathList))
                                {
                                    CDtCooperationOutlook.copyMemoryStreem(m_dataObject, m_fileFolderPathList);
                                }
                                else
                                {
                                    CDtCooperationOutlook.copyMemoryStreem(m_dataObject, i_fileFolderPathList);
                                }

                                foreach (String path in i_fileFolderPathList)
                                {
                                    String outlookItemFolderPath = Path.GetDirectoryName(path);

                                    if (!m_outlookItemFolderPathList.Contains(outlookItemFolderPath))
                                    {
                                        m_outlookItemFolderPathList.Add(outlookItemFolderPath);
                                    }
                                }
                            }
                            else if (dataObjectFormats.Contains("FileGroupDescriptor") || dataObjectFormats.Contains("FileGroupDescriptorW"))
                            {
                                // Descriptor contents are written to m_tempPath, which is
                                // registered once for cleanup. On the same four failure types, the
                                // path list is replaced by the result of GetDescriptorData, which
                                // may be null and is checked after the dialog branch.
                                if (dataObjectFormats.Contains("FileContents"))
                                {
                                    // DescriptorData取得
                                    try
                                    {
                                        CDtDragDropUtility.SetDescriptorData(m_dataObject, m_tempPath);

                                        if (!m_unZipFolderPathList.Contains(m_tempPath))
                                        {
                                            m_unZipFolderPathList.Add(m_tempPath);
                                        }
                                    }
                                    catch (ArgumentException)
                                    {
                                        i_fileFolderPathList = CDtDragDropUtility.GetDescriptorData(m_dataObject);
                                    }
                                    catch (IOException)
                                    {
                                        i_fileFolderPathList = CDtDragDropUtility.GetDescriptorData(m_dataObject);
                                    }
                                    catch (UnauthorizedAccessException)
                                    {
                                        i_fileFolderPathList = CDtDragDropUtility.GetDescriptorData(m_dataObject);
                                    }
                                    catch (NotSupportedException)
                                    {
                                        i_fileFolderPathList = CDtDragDropUtility.GetDescriptorData(m_dataObject);
                                    }
                                }
                            }

                            // The import list comes from the dialog and then goes through reply
                            // numbers, the browser-only downloads and location rewriting, in that
                            // order. updateImportDataList comes last because it polls the helper
                            // for the downloaded copies.
                            result.SortDataList = dialog.GetImportDataList();

                            // 添付ファイルの展開を設定
                            s_attachment = dialog.IsAttachment.ToString();
                            s_attachmentNewChapter = dialog.IsAttachmentNewChapter.ToString();

                            // 産業用途番号取得
                            setReplyNumberData(i_owner, result.SortDataList);

                            // Browserアプリケーション対応
                            // ダウンロード処理実行
                            if (CDtDataImportUtility.IsBrowserProcess())
                            {
                                downloadStart(i_owner, result.SortDataList.InnerList);
                            }

                            // 実行結果リストを更新
                            // ドラッグアンドドロップされた元データのファイルパスを、
                            // 実際に取り込み処理を行うファイルパスに置き換える
                            result.SortDataList = updateImportDataList(result.SortDataList);
                        }
                        else
                        {
                            // Clear deletes temp files and folders and empties the Selected*
                            // properties; the assignments below immediately refill those
                            // properties from the dialog.
                            result.DialogResult = DtSortDialogResult.Cancel;

                            // 結果情報のクリア
                            Clear();
                        }

                        // ライブラリパスステータス設定
                        SelectedLibraryDirectoryForFolder = dialog.SelectedLibraryDirectoryForFolder;
                        // The dialog's final selections become the starting point for the next
                        // drop.
                        SelectedLibraryDirectoryForFile = dialog.SelectedLibraryDirectoryForFile;
                        SelectedDirectoryForFolder = dialog.SelectedDirectoryForFolder;
                        SelectedDirectoryForFile = dialog.SelectedDirectoryForFile;

                        // Resetting the field to null is what allows the next modeless wait loop
                        // to run.
                        m_dialogResult = null;

                        #region リソースの解放

                        // The dialog is closed here only when it still owns windows; otherwise
                        // only the reference is dropped.
                        if (dialog.OwnedWindows != null && dialog.OwnedWindows.Count > 0)
                        {
                            // 追加章え添付ファイル抽出時のdialogの解放を行う
                            dialog.Close();
                        }
                        dialog = null;

                        #endregion

                        // 取り込み開始 計測開始
                        if (result.DialogResult.Equals(DtSortDialogResult.OK))
                        {
                            // Performance timing starts only when the dialog was accepted.
                            CDtDialogConstants.Logger.LogPerformanceStart("FileSortDialog DataImport");
                        }
                    }
                }
                else
                {
                    // Outlookからドラッグアンドドロップされてきた
                    IList<string> dataObjectFormatsElse = new ReadOnlyCollection<string>(m_dataObject.GetFormats());
                    // Without a dialog, the same stream-copy and descriptor handling runs first.
                    // The path list is then turned directly into fixed import data, and
                    // DialogResult becomes NotShow.
                    if (dataObjectFormatsElse.Contains("RenPrivateSourceFolder")) // かなり危険な判定条件になりそうである
                    {
                        if (m_fileFolderPathList != null && !ReferenceEquals(i_fileFolderPathList, m_fileFolderPathList))
                        {
                            CDtCooperationOutlook.copyMemoryStreem(m_dataObject, m_fileFolderPathList);
                        }
                        else
                        {
                            CDtCooperationOutlook.copyMemoryStreem(m_dataObject, i_fileFolderPathList);
                        }

                        foreach (String path in i_fileFolderPathList)
                        {
                            String outlookItemFolderPath = Path.GetDirectoryName(path);

                            if (!m_outlookItemFolderPathList.Contains(outlookItemFolderPath))
                            {
                                m_outlookItemFolderPathList.Add(outlookItemFolderPath);
                            }
                        }
                    }
                    else if (dataObjectFormatsElse.Contains("FileGroupDescriptor") ||
                            dataObjectFormatsElse.Contains("FileGroupDescriptorW"))
                    {
                        // Outlookからドラッグアンドドロップされてきた(※デバッグや動作確認の時のみ起動)
                        if (dataObjectFormatsElse.Contains("FileContents"))
                        {
                            // DescriptorData取得
                            try
                            {
                                CDtDragDropUtility.SetDescriptorData(m_dataObject, m_tempPath);

                                if (!m_unZipFolderPathList.Contains(m_tempPath))
                                {
                                    m_unZipFolderPathList.Add(m_tempPath);
                                }
                            }
                            catch (ArgumentException)
                            {
                                i_fileFolderPathList = CDtDragDropUtility.GetDescriptorData(m_dataObject);
                            }
                            catch (IOException)
                            {
                                i_fileFolderPathList = CDtDragDropUtility.GetDescriptorData(m_dataObject);
                            }
                            catch (UnauthorizedAccessException)
                            {
                                i_fileFolderPathList = CDtDragDropUtility.GetDescriptorData(m_dataObject);
                            }
                            catch (NotSupportedException)
                            {
                                i_fileFolderPathList = CDtDragDropUtility.GetDescriptorData(m_dataObject);
                            }
                            // If the list is still null after the fallback, the extraction folders
                            // are removed and an exception is thrown, which the general catch
                            // wraps.
                            if (i_fileFolderPathList == null)
                            {
                                // テンポラリーフォルダを削除
                                DeleteTempFolder(m_unZipFolderPathList);
                                throw new NullReferenceException("fileFolderNameList is null.");
                            }
                        }
                    }

                    result.DialogResult = DtSortDialogResult.NotShow;

                    // ドラッグアンドドロップ（取り込みファイル／取り込みフォルダ）をツリービューにセットする
                    CDtDocumentTreeViewItemList informationList = new CDtDocumentTreeViewItemList(i_checker);
                    informationList.SetData(i_fileFolderPathList, m_isAddReplyNumber);
                    // FixData produces the final import list without any sorting by the user.
                    result.SortDataList = informationList.FixData();

                    // 産業用途番号取得
                    setReplyNumberData(i_owner, result.SortDataList);

                    // Browserアプリケーション対応
                    // ダウンロード処理実行
                    if (CDtDataImportUtility.IsBrowserProcess())
                    {
                        downloadStart(i_owner, result.SortDataList.InnerList);
                    }

                    // 実行結果リストを更新
                    // ドラッグアンドドロップされた元データのファイルパスを、
                    // 実際に取り込み処理を行うファイルパスに置き換える
                    result.SortDataList = updateImportDataList(result.SortDataList);
                }

                // This check covers the dialog path, where a fallback after the dialog can also
                // have replaced the list.
                if (i_fileFolderPathList == null)
                {
                    // テンポラリーフォルダを削除
                    DeleteTempFolder(m_unZipFolderPathList);
                    throw new NullReferenceException("fileFolderNameList is null.");
                }

                // 追加章・添付ファイル処理
                if (!result.DialogResult.Equals(DtSortDialogResult.Cancel) || isAddChapter(result.SortDataList))
                {
                    // The attachment step runs for OK and NotShow results. After a cancel, it runs
                    // only if isAddChapter finds a .msg entry in result.SortDataList.
                    result.SortDataList = addChapterAttachment(i_owner, i_checker, result.SortDataList);
                }
            }
            catch (CDtDataImportException)
            {
                // Browser用DataImportControllerは当クラスを継承して実装する為、
                // 仮想関数に対応したい場合は、CDtDataImportExceptionを使用する。
                // 自由度を高くするため、2次例外の有無問わず、生成したException型を投げる。
                throw;

            }
            catch (CDtSystemConfigurationException confEx)
            {
                CDtDialogConstants.Logger.LogErrorException(confEx);
                throw new CDtDataImportException(confEx.Message, confEx, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            finally
            {
                // localClear always clears the helper's state, even while an exception is
                // propagating.
                localClear();
                CDtDialogConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return result;
        }

        /// <summary>
        /// ドラッグアンドドロップされたファイル/フォルダの解析を行い、データ取り込みを行います。
        /// </summary>
        /// <remarks>Browser用メソッドです。</remarks>
        /// <param name="i_fileFolderItemList">ドラッグアンドドロップされたファイル／フォルダパスのコレクション（※ファイルパスとフォルダパスの混在可）。</param>
        /// <param name="i_owner">親となるWPFのウィンドウオブジェクト。</param>
        /// <param name="i_checker">取り込むファイル/フォルダをチェックするためのオブジェクト。</param>
        /// <param name="i_isShowSortDialog">取り込みダイアログを表示するかどうか。</param>
        /// <param name="i_library">親文書のライブラリパス</param>
        /// <returns>データ取り込みまでの結果クラス。</returns>
        public CDtSortResult SortImportData(IList<CDtItem> i_fileFolderItemList, Window i_owner, IDtDataImportChecker i_checker, bool i_isShowSortDialog, string i_library)
        {
            // Without the auto-execution flag, the prepare dialog is shown while attachments are
            // split.
            return SortImportData(i_fileFolderItemList, i_owner, i_checker, i_isShowSortDialog, i_library, false);
        }

        /// <summary>
        /// ドラッグアンドドロップされたファイル/フォルダの解析を行い、データ取り込みを行います。
        /// </summary>
        /// <remarks>Browser用メソッドです。</remarks>
        /// <param name="i_fileFolderItemList">ドラッグアンドドロップされたファイル／フォルダパスのコレクション（※ファイルパスとフォルダパスの混在可）。</param>
        /// <param name="i_owner">親となるWPFのウィンドウオブジェクト。</param>
        /// <param name="i_checker">取り込むファイル/フォルダをチェックするためのオブジェクト。</param>
        /// <param name="i_isShowSortDialog">取り込みダイアログを表示するかどうか。</param>
        /// <param name="i_library">親文書のライブラリパス</param>
        /// <param name="i_isAutoExecution">オーバーレイからの取り込みか</param>
        /// <returns>データ取り込みまでの結果クラス。</returns>
        public CDtSortResult SortImportData(IList<CDtItem> i_fileFolderItemList, Window i_owner, IDtDataImportChecker i_checker, bool i_isShowSortDialog, string i_library, bool i_isAutoExecution)
        {
            CDtSortResult result = new CDtSortResult();

            try
            {
                // A null list returns the empty result; the finally block still calls localClear.
                if (i_fileFolderItemList == null)
                {
                    return result;
                }

                CDtDialogConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // One helper instance serves fax conversion here and is handed to the dialog
                // later.
                IDtFileSortDialogHelper helper = CDtDataImportHelperCreator.Instance.CreateFileSortDialogHelper();
                IList<string> eleminatePaths = new List<string>();
                // The loop indexes this copy. i_fileFolderItemList, the caller's list, is edited
                // in place: it loses fax items and has .msg files moved to its end.
                IList<CDtItem> tempFileFolderItemList = new List<CDtItem>(i_fileFolderItemList);

                for (int count = 0; count < tempFileFolderItemList.Count; count++)
                {
                    if (tempFileFolderItemList[count].FileType == DtItemType.FILE)
                    {
                        // A CDtFaxItem is converted to a PDF path through the helper and removed
                        // from the caller's list. When the helper returns null, the item is left
                        // out altogether.
                        CDtFaxItem faxItem = tempFileFolderItemList[count] as CDtFaxItem;
                        if (faxItem != null)
                        {
                            string filePath = helper.GetConvertPdfPath(faxItem.Location, faxItem.DocumentName, faxItem.CoverSheetCount, faxItem.CoverSheetIndex);
                            if(filePath != null)
                            {
                                eleminatePaths.Add(filePath);
                            }

                            i_fileFolderItemList.Remove(tempFileFolderItemList[count]);
                        }
                    }

                    if (tempFileFolderItemList[count].FileType == DtItemType.DOCUMENT || tempFileFolderItemList[count].FileType == DtItemType.CHAPTER)
                    {
                        // MSG files that directly follow a DOCUMENT or CHAPTER are moved to the
                        // end of the caller's list. j-- re-examines the same index after RemoveAt,
                        // and the first item that is not a FILE ends the scan. Example: [DOC,
                        // a.pdf, b.msg, c.pdf, CHAPTER, d.msg] becomes [DOC, a.pdf, c.pdf,
                        // CHAPTER, b.msg, d.msg].
                        int j = 0;
                        j = count + 1;
                        for (; j < tempFileFolderItemList.Count; j++)
                        {
                            if (tempFileFolderItemList[j].FileType == DtItemType.FILE)
                            {
                                // MSGファイルを最後尾に配置する
                                if (CDtDataImportUtility.IsMsg(tempFileFolderItemList[j].Location))
                                {
                                    i_fileFolderItemList.Remove(tempFileFolderItemList[j]);
                                    i_fileFolderItemList.Add(tempFileFolderItemList[j]);
                                    tempFileFolderItemList.RemoveAt(j);
                                    j--;
                                }
                            }
                            else
                            {
                                j--;
                                break;
                            }
                        }
                    }

                }

                if (i_isShowSortDialog)
                {
                    CDtFileSortDialog dialog = null;

                    try
                    {
                        dialog = new CDtFileSortDialog(IsModalWindow);

                        // ドラッグアンドドロップ（取り込みファイル／取り込みフォルダ）をツリービューにセットする
                        CDtDocumentTreeViewItemList informationList = new CDtDocumentTreeViewItemList(i_checker);
                        // Both sources feed one tree view: first the CDtItem list with the parent
                        // library, then any fax PDF paths.
                        if (i_fileFolderItemList != null && i_fileFolderItemList.Count > 0)
                        {
                            informationList.SetData(i_fileFolderItemList, dialog.Resources, i_library, m_isAddReplyNumber);
                        }
                        if (eleminatePaths != null && eleminatePaths.Count > 0)
                        {
                            informationList.SetData(eleminatePaths, dialog.Resources, m_isAddReplyNumber);
                        }

                        // The combined tree view becomes the dialog content; the settings that
                        // follow match the path overload.
                        dialog.TreeViewData = informationList;

                        // ライブラリパスステータスを反映する
                        dialog.SelectedLibraryDirectoryForFolder = SelectedLibraryDirectoryForFolder;
                        dialog.SelectedLibraryDirectoryForFile = SelectedLibraryDirectoryForFile;
                        dialog.SelectedDirectoryForFolder = SelectedDirectoryForFolder;
                        dialog.SelectedDirectoryForFile = SelectedDirectoryForFile;
                        dialog.SetReplyNumberTable(m_replyNumberTable);

                        // Editorアプリとの相互干渉状態
                        dialog.IsEditorProcessUsesing = IsEditorProcessUsesing;

                        // 拡張子表示状態
                        CDtSystemConfiguration systemSettingsConfigDocument = new CDtSystemConfiguration();
                        // Extension display is read from a freshly opened configuration, as in the
                        // path overload.
                        systemSettingsConfigDocument.Open(false);
                        bool isExtension = false;
                        // 各UI拡張子表示設定可情報を設定
                        systemSettingsConfigDocument.GetValue("isExtension", ref isExtension);
                        dialog.IsExtension = isExtension;

                        dialog.FileSortDialogHelper = helper;

                        // SortDialogを表示する
                        dialog.Owner = i_owner;

                        // The dialog is shown and awaited exactly as in the path overload,
                        // including the 10 ms event-pumping loop for a modeless dialog.
                        if (IsModalWindow)
                        {
                            m_dialogResult = dialog.ShowDialog();
                        }
                        else
                        {
                            dialog.Closed += new EventHandler(dialogClosedHandler);
                            // SortDialogを表示する
                            dialog.Show();
                            dialog.Activate();

                            while (!m_dialogResult.HasValue)
                            {
                                // ダイアログがクローズされるまでループする
                                Thread.Sleep(10); // 10ms待つ
                                CDtDialogConstants.DoEvents();
                            }
                        }
                    }
                    catch (ArgumentException argEx)
                    {
                        // As in the path overload, a failure leaves m_dialogResult false so that
                        // the finally block treats it as a cancel.
                        CDtDialogConstants.Logger.LogErrorException(argEx);
                        m_dialogResult = false;
                        throw new CDtDataImportException(argEx.Message, argEx, DtDataImportErrorFlags.DragDropOperationFailed)
                        {
                            ErrorCode = DtDataImportError.Failed
                        };
                    }
                    catch (IOException ioEx)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ioEx);
                        m_dialogResult = false;
                        throw new CDtDataImportException(ioEx.Message, ioEx, DtDataImportErrorFlags.DragDropOperationFailed)
                        {
                            ErrorCode = DtDataImportError.Failed
                        };
                    }
                    catch (BadImageFormatException bifEx)
                    {
                        CDtDialogConstants.Logger.LogErrorException(bifEx);
                        m_dialogResult = false;
                        throw new CDtDataImportException(bifEx.Message, bifEx, DtDataImportErrorFlags.DragDropOperationFailed)
                        {
                            ErrorCode = DtDataImportError.Failed
                        };
                    }
                    catch (SecurityException secEx)
                    {
                        CDtDialogConstants.Logger.LogErrorException(secEx);
                        m_dialogResult = false;
                        throw new CDtDataImportException(secEx.Message, secEx, DtDataImportErrorFlags.DragDropOperationFailed)
                        {
                            ErrorCode = DtDataImportError.Failed
                        };
                    }
                    catch (InvalidOperationException invEx)
                    {
                        CDtDialogConstants.Logger.LogErrorException(invEx);
                        m_dialogResult = false;
                        throw new CDtDataImportException(invEx.Message, invEx, DtDataImportErrorFlags.DragDropOperationFailed)
                        {
                            ErrorCode = DtDataImportError.Failed
                        };
                    }
                    catch (UnauthorizedAccessException unauthEx)
                    {
                        CDtDialogConstants.Logger.LogErrorException(unauthEx);
                        m_dialogResult = false;
                        throw new CDtDataImportException(unauthEx.Message, unauthEx, DtDataImportErrorFlags.DragDropOperationFailed)
                        {
                            ErrorCode = DtDataImportError.Failed
                        };
                    }
                    finally
                    {
                        // Temp folders and reply files from the dialog are taken over for Clear
                        // regardless of the outcome.
                        foreach (string str in dialog.UnZipFolderPathList)
                        {
                            m_unZipFolderPathList.Add(str);
                        }
                        foreach (string str in dialog.OutlookItemFolderPathList)
                        {
                            m_outlookItemFolderPathList.Add(str);
                        }
                        foreach (string str in dialog.ReplyNumberXmlPathList)
                        {
                            m_readImportDataXmlFiles.Add(str);
                        }
                        m_replyNumberTable = dialog.ReplyNumberTable;
                        
                        if (m_dialogResult.HasValue && m_dialogResult.Value)
                        {
                            result.DialogResult = DtSortDialogResult.OK;
                            // Unlike the path overload, no stream copy or descriptor extraction
                            // follows the dialog. The import list goes straight to reply numbers,
                            // downloads and location rewriting.
                            result.SortDataList = dialog.GetImportDataList();

                            // 添付ファイル展開処理設定
                            s_attachment = dialog.IsAttachment.ToString();
                            s_attachmentNewChapter = dialog.IsAttachmentNewChapter.ToString();

                            // 産業用途番号取得処理
                            setReplyNumberData(i_owner, result.SortDataList);

                            // Browserアプリケーション対応
                            // ダウンロード処理実行
                            if (CDtDataImportUtility.IsBrowserProcess())
                            {
                                downloadStart(i_owner, result.SortDataList.InnerList);
                            }

                            // 実行結果リストを更新
                            // ドラッグアンドドロップされた元データのファイルパスを、
                            // 実際に取り込み処理を行うファイルパスに置き換える
                            result.SortDataList = updateImportDataList(result.SortDataList);
                        }
                        else
                        {
                            // 取り込みダイアログで取り込み実行しない日選択された場合
                            result.DialogResult = DtSortDialogResult.Cancel;

                            // 結果情報のクリア
                            Clear();
                        }

                        // ライブラリパスステータス設定
                        SelectedLibraryDirectoryForFolder = dialog.SelectedLibraryDirectoryForFolder;
                        SelectedLibraryDirectoryForFile = dialog.SelectedLibraryDirectoryForFile;
                        SelectedDirectoryForFolder = dialog.SelectedDirectoryForFolder;
                        SelectedDirectoryForFile = dialog.SelectedDirectoryForFile;

                        // Reset so that the next modeless wait loop starts from no value.
                        m_dialogResult = null;

                        #region リソースの解放

                        if (dialog.OwnedWindows != null && dialog.OwnedWindows.Count > 0)
                        {
                            // 追加章え添付ファイル抽出時のdialogの解放を行う
                            dialog.Close();
                        }
                        dialog = null;

                        #endregion

                        // 取り込み開始 計測開始
                        if (result.DialogResult.Equals(DtSortDialogResult.OK))
                        {
                            CDtDialogConstants.Logger.LogPerformanceStart("FileSortDialog DataImport");
                        }
                    }
                }
                else
                {
                    // Without the dialog, items and fax paths go through the SetData overloads
                    // that take no resources, and FixData builds the result.
                    result.DialogResult = DtSortDialogResult.NotShow;

                    // ドラッグアンドドロップ（取り込みファイル／取り込みフォルダ）をツリービューにセットする
                    CDtDocumentTreeViewItemList informationList2 = new CDtDocumentTreeViewItemList(i_checker);
                    if (i_fileFolderItemList != null && i_fileFolderItemList.Count > 0)
                    {
                        informationList2.SetData(i_fileFolderItemList, i_library, m_isAddReplyNumber);
                    }

                    if (eleminatePaths != null && eleminatePaths.Count > 0)
                    {
                        informationList2.SetData(eleminatePaths, m_isAddReplyNumber);
                    }

                    result.SortDataList = informationList2.FixData();

                    // 産業用途番号取得処理
                    setReplyNumberData(i_owner, result.SortDataList);

                    // Browserアプリケーション対応
                    // ダウンロード処理実行
                    if (CDtDataImportUtility.IsBrowserProcess())
                    {
                        // Downloads are started only inside the browser process, before locations
                        // are rewritten.
                        downloadStart(i_owner, result.SortDataList.InnerList);
                    }

                    // 実行結果リストを更新
                    // ドラッグアンドドロップされた元データのファイルパスを、
                    // 実際に取り込み処理を行うファイルパスに置き換える
                    result.SortDataList = updateImportDataList(result.SortDataList);
                }

                // 追加章・添付ファイル処理
                if (!result.DialogResult.Equals(DtSortDialogResult.Cancel) || isAddChapter(result.SortDataList))
                {
                    // Auto execution uses the synchronous variant, which shows no prepare dialog.
                    if (!i_isAutoExecution)
                    {
                        result.SortDataList = addChapterAttachment(i_owner, i_checker, result.SortDataList);
                    }
                    else
                    {
                        result.SortDataList = addChapterAttachmentHidePrepareDialog(i_checker, result.SortDataList);
                    }
                }
            }
            catch (CDtDataImportException)
            {
                // Browser用DataImportControllerは当クラスを継承して実装する為、
                // 仮想関数に対応したい場合は、CDtDataImportExceptionを使用する。
                // 自由度を高くするため、2次例外の有無問わず、生成したException型を投げる。
                throw;

            }
            catch (CDtSystemConfigurationException confEx)
            {
                CDtDialogConstants.Logger.LogErrorException(confEx);
                throw new CDtDataImportException(confEx.Message, confEx, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            finally
            {
                // The helper is cleared on every exit, including when exceptions are rethrown.
                localClear();
                CDtDialogConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }

            return result;
        }

        /// <summary>
        /// 前回登録したデータを使用してSortImportDataを実行します
        /// </summary>
        /// <param name="i_owner">呼び出し元のWindow</param>
        /// <param name="i_checker">IDtDataImportCheckerのインスタンス</param>
        /// <param name="i_isShowSortDialog">データ取り込みダイアログを表示するか</param>
        /// <returns>データ取り込みまでの結果クラス。</returns>
        public CDtSortResult SortImportData(Window i_owner, IDtDataImportChecker i_checker, bool i_isShowSortDialog)
        {
            try
            {
                // Replays the drop recorded by DataObjectAnalysis, so it must be called after that
                // method. Passing m_fileFolderPathList itself means the path overload appends .msg
                // entries to the stored list, and its ReferenceEquals checks pick the caller's
                // list.
                if (m_sortImportData.Equals(STRING_LIST, StringComparison.OrdinalIgnoreCase))
                {
                    return SortImportData(m_fileFolderPathList, i_owner, i_checker, i_isShowSortDialog);
                }
                else if (m_sortImportData.Equals(CDTITEM_LIST, StringComparison.OrdinalIgnoreCase))
                {
                    return SortImportData(m_fileFolderItemList, i_owner, i_checker, i_isShowSortDialog, m_library);
                }
                else
                {
                    // When nothing importable was recorded, the result saved by setResult comes
                    // back unchanged.
                    return m_result;
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a CDtDataImportException from the overloads, is wrapped
                // once more with ErrorCode Failed.
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
        }

        /// <summary>
        /// ドラッグアンドドロップされたデータの解析を行い、
        /// 前回登録データを更新する
        /// </summary>
        /// <param name="i_data">解析するデータオブジェクト。</param>
        /// <param name="i_owner">親となるWPFのウィンドウオブジェクト。</param>
        /// <returns>ドラッグアンドドロップデータか</returns>
        public bool DataObjectAnalysis(IDataObject i_data, Window i_owner)
        {
            // Returns whether the sort dialog should be shown; the drop itself is only recorded in
            // fields for the replay.
            CDtSortResult result = null;

            try
            {
                CDtDialogConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                IList<string> eleminatePaths = null;
                result = new CDtSortResult();
                // This is the same reset as in SortImportData: recorded state from an earlier drop
                // is discarded before the new payload is read.
                m_tempfile = null;
                m_outlookItem = null;
                m_dataObject = new DataObject();

                if (i_data == null)
                {
                    // Early exits store the empty result through setResult, so that the replay
                    // returns it, and report false.
                    setResult(result);
                    return false;
                }

                List<string> formats = new List<string>(i_data.GetFormats());
                if (formats.Contains(BROWER_DROP_FORMAT) && CDtDataImportUtility.IsBrowserProcess())
                {
                    // Browserからドラッグアンドドロップされてきた
                    IList<CDtImportData> browserData = i_data.GetData(BROWER_DROP_FORMAT) as Collection<CDtImportData>;
                    IList<CDtItem> fileFolderItems = new List<CDtItem>();
                    String documentLeafName = string.Empty;
                    String documentLocation = string.Empty;
                    IDtFileSortDialogHelper helper = CDtDataImportHelperCreator.Instance.CreateFileSortDialogHelper();

                    // Browser items are collected as in SortImportData, except that fax attributes
                    // are not examined, so fax files remain ordinary file items here.
                    for (int count = 0; count < browserData.Count; count++)
                    {
                        CDtImportData importData = browserData[count];
                        CDtItem dtItem = null;
                        DtItemType dtType = (DtItemType)(importData.Tag);

                        if (dtType == DtItemType.FILE)
                        {
                            dtItem = new CDtFileItem(importData.Location);
                        }
                        else
                        {
                            dtItem = new CDtItem(importData.Location, dtType);
                        }

                        if (importData.NeedGetFileLeafName)
                        {
                            dtItem.FileLeafName = helper.GetFileLeafName(i_owner, documentLocation, documentLeafName, importData.Location);
                        }
                        else
                        {
                            dtItem.FileLeafName = importData.Value;
                        }

                        // Item 0, and item 1 after a GROUP, only set the parent location and leaf
                        // name, exactly as in SortImportData.
                        if (count == 0)
                        {
                            documentLocation = importData.Location;

                            // #6122 　[＋]or[－]は無視する
                            if (dtItem.FileType == DtItemType.GROUP)
                            {
                                count++;
                            }

                            documentLeafName = browserData[count].Location;
                        }
                        else
                        {
                            if (dtItem.FileType == DtItemType.DOCUMENT || dtItem.FileType == DtItemType.CHAPTER)
                            {
                                if (helper != null)
                                {
                                    IList<CDtItem> tempitemList = helper.GetItemList(i_owner, documentLocation, documentLeafName, importData.Location);
                                    if (tempitemList != null && tempitemList.Count > 0)
                                    {
                                        fileFolderItems.Add(dtItem);
                                        foreach (CDtItem item in tempitemList)
                                        {
                                            fileFolderItems.Add(item);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                fileFolderItems.Add(dtItem);
                            }
                        }
                    }
                    
                    // The item list and item 0's location are recorded for replay. The return
                    // value only says whether the sort dialog should be shown.
                    setSortImportData(fileFolderItems, browserData[0].Location);
                    return CheckShowFileSortDialog(i_data);
                }
                else if (formats.Contains("RenPrivateSourceFolder"))
                {
                    // Outlookからドラッグアンドドロップされてきた                 
                    eleminatePaths = new List<string>();
                    if (CDtCooperationOutlook.checkOutlook(Caption))
                    {
                        // The original payload is kept as m_dataObject so that, once the replayed
                        // dialog is accepted, it can be handed to copyMemoryStreem.
                        // getTempFileName supplies the item file names, which also go into
                        // m_outlookItem for the tree view.
                        setDataObject(i_data);
                        // Outlookから渡されたメモリストリームをMSGファイルに変換し、Temporaryフォルダに一時保存する
                        IList<OutlookItem> temps = CDtCooperationOutlook.getTempFileName(i_data);
                        
                        m_outlookItem = new List<OutlookItem>(temps);
                        foreach (OutlookItem temp in temps)
                        {
                            eleminatePaths.Add(temp.FileName);
                            m_outlookItemFolderPathList.Add(Path.GetDirectoryName(temp.FileName));
                        }
                    }
                    else
                    {
                        setResult(result);
                        return false;
                    }
                }
                else if (formats.Contains(DataFormats.FileDrop))
                {
                    // iWDT基本ファイル/フォルダからドラッグアンドドロップされてきた
                    // もしくはExplolerなどから複数ファイルをドラッグアンドドロップされてきた                    
                    string[] files = null;
                    try
                    {
                        files = i_data.GetData(DataFormats.FileDrop) as string[];
                    }
                    catch (COMException)
                    {
                        // クリップボードからのDrop時（CTRL+V）
                        // クリップボードの中の文字列が数値の場合、FileDropと誤判定してしまい例外が発生することがある。
                        // 取得失敗の場合は何もしないよう処理を変更。
                        CDtDialogConstants.Logger.LogWarning("IDataObject.GetData( FileDrop )：Data取得失敗");
                        files = null;
                        result.SortDataList = new CDtImportDataList();
                    }

                    if (files == null || files.Length == 0)
                    {
                        setResult(result);
                        return false;
                    }
                    else
                    {
                        eleminatePaths = new List<string>(files);

                        // ファイルに産業用途番号Xmlファイルがあるということは、
                        // Outlookからドラッグアンドドロップされたため、取り込んだということを意味する                        
                        if (formats.Contains("ELROVO_BROWSER_FAXADDRESS"))
                        {
                            // Reply-number handling is the same as in SortImportData: the table is
                            // read, the file is queued for Clear, and the flag is set.
                            string path = i_data.GetData("ELROVO_BROWSER_FAXADDRESS") as string;
                            // 取り込んだ産業用途番号Xmlファイルを読み込みテーブルを作成
                            m_replyNumberTable = CDtDataImportUtility.ReadReplyNumberTable(path);
                            // 取り込んだ産業用途番号Xmlファイルを削除対象に追加
                            m_readImportDataXmlFiles.Add(path);
                            m_isAddReplyNumber = true;
                        }
                    }
                }
                else if (formats.Contains("FileGroupDescriptor") ||
                         formats.Contains("FileGroupDescriptorW"))
                {
                    // Outlookからドラッグアンドドロップされてきた(※デバッグや動作確認の時のみ起動)
                    if (formats.Contains("FileContents"))
                    {
                        // DescriptorData取得
                        try
                        {
                            // Unlike SortImportData, this method also keeps the extraction folder
                            // in m_tempPath for reuse after the dialog.
                            string v_TempPath = CDtDataImportHelperBase.getTempFolderPath() + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                            m_tempPath = v_TempPath;
                            m_unZipFolderPathList.Add(v_TempPath);
                            
                            eleminatePaths = CDtDragDropUtility.SetDescriptorData(i_data, v_TempPath);
                            // The extracted files are wrapped in a new FileDrop data object that
                            // replaces both m_dataObject and i_data. CheckShowFileSortDialog below
                            // therefore judges them as a plain file drop, and the replay sees no
                            // descriptor format.
                            StringCollection filelist = new StringCollection();
                            foreach(string eleminatePath in eleminatePaths)
                            {
                                filelist.Add(eleminatePath);
                            }
                            DataObject objs = new DataObject();
                            objs.SetFileDropList(filelist);
                            setDataObject(objs);
                            i_data = objs;
                            // The result of SetFileData becomes m_tempfile, which switches the
                            // path overload to its temp-file branches.
                            m_tempfile = CDtDragDropUtility.SetFileData();
                        }
                        catch (ArgumentException)
                        {
                            eleminatePaths = CDtDragDropUtility.GetDescriptorData(i_data);
                        }
                        catch (IOException)
                        {
                            eleminatePaths = CDtDragDropUtility.GetDescriptorData(i_data);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            eleminatePaths = CDtDragDropUtility.GetDescriptorData(i_data);
                        }
                        catch (NotSupportedException)
                        {
                            eleminatePaths = CDtDragDropUtility.GetDescriptorData(i_data);
                        }

                        if (eleminatePaths == null)
                        {
                            // テンポラリーフォルダを削除
                            DeleteTempFolder(m_unZipFolderPathList);
                            // A null path list removes the extraction folders; the thrown
                            // exception is wrapped by the catch below.
                            throw new NullReferenceException("fileFolderNameList is null.");
                        }
                    }
                    else
                    {
                        setResult(result);
                        return false;
                    }
                }
                else
                {
                    setResult(result);
                    return false;
                }

                // The path list is recorded for the replay and for GetFileFolderPathInfo.
                setSortImportData(eleminatePaths);
                return CheckShowFileSortDialog(i_data);
            }
            catch (CDtDataImportException)
            {
                // Browser用DataImportControllerは当クラスを継承して実装する為、
                // 仮想関数に対応したい場合は、CDtDataImportExceptionを使用する。
                // 自由度を高くするため、2次例外の有無問わず、生成したException型を投げる。
                throw;

            }
            catch (NullReferenceException nullEx)
            {
                CDtDialogConstants.Logger.LogErrorException(nullEx);
                throw new CDtDataImportException(nullEx.Message, nullEx, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (ArgumentException argEx)
            {
                // IDataObject.GetDataでフォーマットに一致しない引数で呼び出されると発生する
                CDtDialogConstants.Logger.LogErrorException(argEx);
                throw new CDtDataImportException(argEx.Message, argEx, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (FileNotFoundException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            finally
            {
                CDtDialogConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 新規 : データ取り込み(ファイル/フォルダ)セッター
        /// </summary>
        /// <param name="i_fileFolderPathList"></param>
        public void setSortImportData(IList<string> i_fileFolderPathList)
        {            
            // The list is stored by reference, so later changes made by the caller or by the path
            // overload show through.
            m_fileFolderPathList = i_fileFolderPathList;
            m_sortImportData = STRING_LIST;
        }

        /// <summary>
        ///  Browser用 : データ取り込み(ファイル/フォルダ)セッター
        /// </summary>
        /// <param name="i_fileFolderItemList"></param>
        public void setSortImportData(IList<CDtItem> i_fileFolderItemList, string i_library)
        {
            // Also stored by reference, together with the parent library location used on replay.
            m_fileFolderItemList = i_fileFolderItemList;
            m_library = i_library;
            m_sortImportData = CDTITEM_LIST;
        }

        /// <summary>
        /// 結果格納
        /// </summary>
        /// <param name="i_result"></param>
        public void setResult(CDtSortResult i_result)
        {
            // Replay returns this object when m_sortImportData names no list.
            m_result = i_result;
        }

        /// <summary>
        /// DataObjectセッター
        /// </summary>
        /// <param name="i_dataObject"></param>
        public void setDataObject(IDataObject i_dataObject)
        {
            // The stored object decides whether SortImportData copies streams or extracts
            // descriptor contents after the dialog.
            m_dataObject = i_dataObject;
        }

        /// <summary>
        /// ファイル/フォルダパスより判別に必要な情報を返します
        /// </summary>
        /// <returns></returns>
        public IList<CDtFileFolderPathInfo> GetFileFolderPathInfo()
        {
            //①ファイルパスリスト
            IList<CDtFileFolderPathInfo> idtFileFolderPathInfo = new List<CDtFileFolderPathInfo>();

            // Paths are ordered by file name only, culture-aware and ignoring case, and each path
            // is then judged on its own: true for a folder or a .msg file. Example: [C:\b\Z.pdf,
            // C:\a\y.msg] gives y.msg → true, then Z.pdf → false.
            IList<string> sortedFileFolderPathList = new List<string>();
            IList<bool> isShowFileSortDialogList = new List<bool>();

            //ファイルパスをソートしなおす
            sortedFileFolderPathList = sortFileFolderPath(m_fileFolderPathList);

            foreach (string fileFolderPath in sortedFileFolderPathList)
            {
                IList<string> tempList = new List<string>();

                tempList.Add(fileFolderPath);
                isShowFileSortDialogList.Add(CheckShowFileSortDialog(tempList));
            }

            //フィールドに値を詰める
            for (int i = 0; i < sortedFileFolderPathList.Count; i++)
            {
                // Both lists have the same length and order, so index i pairs a path with its
                // flag.
                idtFileFolderPathInfo.Add(
                    new CDtFileFolderPathInfo
                    {
                        FileFolderPath = sortedFileFolderPathList[i],
                        IsShowFileSortDialog = isShowFileSortDialogList[i],
                    });
            }

            return idtFileFolderPathInfo;
        }

        /// <summary>
        /// ImportItemListへの情報をファイルに書込み、ファイルパスを返す
        /// </summary>
        /// <param name="i_importDataList">CDtImportDataListインスタンス</param>
        /// <returns>作成したXmlファイルのパス</returns>
        public string WriteImportDataXml(CDtImportDataList i_importDataList)
        {
            try
            {
                CDtDialogConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A null list is rejected with ArgumentNullException, which the catch below wraps
                // with XmlWriteFailed.
                if (i_importDataList == null)
                {
                    throw new ArgumentNullException("i_importDataList");
                }

                XmlDocument xml = new XmlDocument();
                XmlDeclaration declaration = xml.CreateXmlDeclaration("1.0",
                                                                      "utf-8",
                                                                      null);
                xml.AppendChild(declaration);

                // Layout: a BinderEditor root, then ImportItemList holding one ItemList per entry
                // that has children. Entries without children are written only inside their
                // parent, never on their own.
                XmlElement root = xml.CreateElement("BinderEditor");
                XmlElement children = xml.CreateElement("ImportItemList");

                xml.AppendChild(root);
                root.AppendChild(children);

                if (i_importDataList.InnerList.Count > 0)
                {
                    foreach (CDtImportData item in i_importDataList.InnerList)
                    {
                        if (item.HasChildren)
                        {
                            // The ItemList text is set before any Item is appended, so the text
                            // node is its first child. ReadImportDataXml relies on this when it
                            // reads the parent value from FirstChild.
                            XmlElement parent = xml.CreateElement("ItemList");

                            children.AppendChild(parent);
                            parent.InnerText = item.Value;

                            foreach (CDtImportData innerItem in item.Children)
                            {
                                XmlElement ChildElement = xml.CreateElement("Item");
                                XmlAttribute attrCheck = xml.CreateAttribute("check");
                                XmlAttribute attrLocation = xml.CreateAttribute("location");
                                XmlAttribute attrLibrary = xml.CreateAttribute("library");

                                // check holds the integer value of CheckResult in the invariant
                                // culture. location and library hold the child's Location and
                                // LibraryPath, and the element text is its Value.
                                attrCheck.Value = ((int)innerItem.CheckResult).ToString(CultureInfo.InvariantCulture);
                                attrLocation.Value = innerItem.Location;
                                attrLibrary.Value = innerItem.LibraryPath;

                                ChildElement.InnerText = innerItem.Value;
                                ChildElement.SetAttributeNode(attrCheck);
                                ChildElement.SetAttributeNode(attrLocation);
                                ChildElement.SetAttributeNode(attrLibrary);

                                parent.AppendChild(ChildElement);
                            }
                        }
                    }
                }

                #region テンポラリーフォルダパス保持

                // テンポラリーフォルダパス保持
                if (m_unZipFolderPathList.Count > 0)
                {
                    // The temp folder lists follow ImportItemList so that a later reader can take
                    // them over and delete them. Each list element is written only when its list
                    // is not empty.
                    XmlElement unZipFolderListElement = xml.CreateElement("UnZipFolderList");
                    root.AppendChild(unZipFolderListElement);

                    foreach (string unZipFolder in m_unZipFolderPathList)
                    {
                        XmlElement unZipFolderElement = xml.CreateElement("UnZipFolder");
                        unZipFolderListElement.AppendChild(unZipFolderElement);
                        unZipFolderElement.InnerText = unZipFolder;
                    }
                }

                if (m_outlookItemFolderPathList.Count > 0)
                {
                    XmlElement outlookItemFolderListElement = xml.CreateElement("OutlookItemFolderList");
                    root.AppendChild(outlookItemFolderListElement);

                    foreach (string outlookItemFolder in m_outlookItemFolderPathList)
                    {
                        XmlElement outlookItemFolderElement = xml.CreateElement("OutlookItemFolder");
                        outlookItemFolderListElement.AppendChild(outlookItemFolderElement);
                        outlookItemFolderElement.InnerText = outlookItemFolder;
                    }
                }

                #endregion

                // XmlDocumentの出力
                string path = getImportDataXmlFilePath();

                xml.PreserveWhitespace = false;
                // The import XML is saved as Output\OUT plus a millisecond timestamp plus .XML;
                // this path is returned to the caller.
                xml.Save(path);

                // The attachment flags are written after the import XML, as separate files that
                // PrepareImportFiles reads and deletes.
                writeExtractionAttachment(s_attachment);
                writeAttachmentNewChapter(s_attachmentNewChapter);

                return path;
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.XmlWriteFailed)
                {
                    ErrorCode = DtDataImportError.XmlWriteFailed
                };
            }
            finally
            {
                CDtDialogConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ImportItemListをXmlから読み込み、CDtImportDataListを返す
        /// </summary>
        /// <param name="i_importDataXml">XmlファイルのPath</param>
        /// <returns>読み込んだ結果を元に作成したCDtImportDataListインスタンス</returns>
        public CDtImportDataList ReadImportDataXml(string i_importDataXml)
        {
            CDtImportDataList result = null;

            try
            {
                CDtDialogConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Null or empty names throw ArgumentNullException, and a missing file throws
                // FileNotFoundException. Every failure leaves as a CDtDataImportException with
                // XmlReadFailed.
                if (string.IsNullOrEmpty(i_importDataXml))
                {
                    throw new ArgumentNullException("i_importDataXml");
                }

                if (File.Exists(i_importDataXml))
                {
                    // The file is queued for deletion by Clear before it is parsed, so it is
                    // removed even if parsing fails.
                    m_readImportDataXmlFiles.Add(i_importDataXml);

                    result = new CDtImportDataList();

                    XmlDocument xml = new XmlDocument();
                    xml.PreserveWhitespace = false;

                    xml.Load(i_importDataXml);

                    XmlNode root = xml.DocumentElement;
                    // BinderEditor holds the first child of the document element, which
                    // WriteImportDataXml writes as the ImportItemList element.
                    XmlElement BinderEditor = root.FirstChild as XmlElement;

                    XmlNodeList parents = BinderEditor.GetElementsByTagName("ItemList");

                    if (parents.Count > 0)
                    {
                        foreach (XmlElement parent in parents)
                        {
                            if (parent.Name.Equals("ItemList"))
                            {
                                // When the ItemList has text, its first child is that text node:
                                // its value names the parent, and the node is removed so that only
                                // Item elements remain for the XmlElement loop below. Without
                                // text, FirstChild is an Item whose Value is null, and the parent
                                // gets an empty name.
                                string parentValue = parent.FirstChild.Value;
                                CDtImportData pd = null;

                                if (parentValue != null)
                                {
                                    pd = new CDtImportData(parent.FirstChild.Value);
                                    parent.RemoveChild(parent.FirstChild);
                                }
                                else
                                {
                                    pd = new CDtImportData(String.Empty);
                                }

                                // Parents and children go into InnerList as one flat list, each
                                // parent followed by its children, the same shape that
                                // WriteImportDataXml walks.
                                result.InnerList.Add(pd);

                                foreach (XmlElement childItem in parent.ChildNodes)
                                {
                                    CDtImportData cd = new CDtImportData(childItem.FirstChild.Value);

                                    string attrCheck = childItem.GetAttribute("check");
                                    // int.Parse throws on a missing or malformed check attribute,
                                    // which fails the whole read.
                                    cd.CheckResult = (DtImportCheckResult)(int.Parse(attrCheck, CultureInfo.InvariantCulture));

                                    string attrLocation = childItem.GetAttribute("location");
                                    cd.Location = attrLocation;

                                    string attrLibrary = childItem.GetAttribute("library");
                                    cd.LibraryPath = attrLibrary;

                                    pd.Children.Add(cd);
                                    result.InnerList.Add(cd);
                                }
                            }
                        }

                        #region テンポラリーフォルダパス取得

                        // テンポラリーフォルダパス取得
                        XmlElement unZipFolderListElement = xml.DocumentElement;
                        // UnZipFolder elements are searched for under the whole document, so their
                        // position does not matter.
                        XmlNodeList unZipFolderList = unZipFolderListElement.GetElementsByTagName("UnZipFolder");

                        foreach (XmlElement unZipFolderElement in unZipFolderList)
                        {
                            m_unZipFolderPathList.Add(unZipFolderElement.InnerText);
                        }

                        // OutlookItemFolder elements are searched for under the root's last child.
                        // WriteImportDataXml writes OutlookItemFolderList last whenever such
                        // folders exist.
                        XmlElement outlookItemFolderListElement = root.LastChild as XmlElement;
                        XmlNodeList outlookItemFolderList = outlookItemFolderListElement.GetElementsByTagName("OutlookItemFolder");

                        foreach (XmlElement outlookItemFolderElement in outlookItemFolderList)
                        {
                            m_outlookItemFolderPathList.Add(outlookItemFolderElement.InnerText);
                        }

                        #endregion
                    }
                    else
                    {
                        // #7256 [Bug][Outlook_AddIn】直接入力箇所のフォルダやファイルのドラッグアンドドロップ取込後、表示されない。
                        // フォルダを取込、ファイルを複数取り込むとXmlの形式が変わるのでそれに対応
                        XmlNodeList items = BinderEditor.GetElementsByTagName("Item");

                        // A file with no ItemList elements is read as bare Item elements. Each
                        // becomes a parent named by the file name and a child holding the full
                        // path, marked Importable without any check. Temp folder lists are not
                        // read in this case.
                        foreach (XmlElement item in items)
                        {
                            if (item.Name.Equals("Item"))
                            {
                                CDtImportData pd = new CDtImportData(Path.GetFileName(item.FirstChild.Value));
                                result.InnerList.Add(pd);

                                CDtImportData cd = new CDtImportData(item.FirstChild.Value);
                                cd.CheckResult = DtImportCheckResult.Importable;
                                pd.Children.Add(cd);
                                result.InnerList.Add(cd);
                            }
                        }

                    }
                }
                else
                {
                    throw new FileNotFoundException("i_importDataXml");
                }
                return result;
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.XmlReadFailed)
                {
                    ErrorCode = DtDataImportError.XmlReadFailed
                };
            }
            finally
            {
                CDtDialogConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 実行結果を破棄する。
        /// </summary>
        public void Clear()
        {
            try
            {
                CDtDialogConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // The extraction flag file in Output is added to the delete list if it exists and
                // is not listed yet.
                String tempFilePath = CDtDataImportHelperBase.getTempFolderPath() + "ExtractionAttachment.XML";

                if (File.Exists(tempFilePath))
                {
                    if (!m_readImportDataXmlFiles.Contains(tempFilePath))
                    {
                        m_readImportDataXmlFiles.Add(tempFilePath);
                    }
                }

                IDtFileSortDialogHelper helper;

                // 取り込んだファイル(テンポラリフォルダ内のみ)の削除
                if (m_readImportDataXmlFiles.Count > 0)
                {
                    foreach (string path in m_readImportDataXmlFiles)
                    {
                        // Each file is deleted inside its own try, so a failure is logged and the
                        // remaining files are still removed.
                        try
                        {
                            // ファイル単位で削除
                            if (File.Exists(path))
                            {
                                CDtDialogConstants.Logger.LogComment(15, "DeleteFile:{0} at {1}", new object[] { path, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name });
                                File.Delete(path);
                            }
                        }   
                        catch (Exception ex)
                        {
                            CDtDialogConstants.Logger.LogErrorException(ex);
                        }
                    }
                }

                // フォルダ単位で削除
                DeleteTempFolder(m_unZipFolderPathList);
                DeleteTempFolder(m_outlookItemFolderPathList);

                // The lists are emptied after deletion whether or not every delete succeeded;
                // DeleteTempFolder only logs its failures.
                m_readImportDataXmlFiles.Clear();
                m_unZipFolderPathList.Clear();
                m_outlookItemFolderPathList.Clear();

                // The properties return to their constructor defaults, except Caption and
                // IsEditorProcessUsesing, which keep their values.
                SelectedLibraryDirectoryForFolder = string.Empty;
                SelectedLibraryDirectoryForFile = string.Empty;
                SelectedDirectoryForFolder = string.Empty;
                SelectedDirectoryForFile = string.Empty;
                IsModalWindow = true;
                IsForceDownload = false;

                // The factory helper's own state is cleared too, as localClear does.
                helper = CDtDataImportHelperCreator.Instance.CreateFileSortDialogHelper();

                if (helper != null)
                {
                    helper.Clear();
                }

                // Finally, entries in the Output folder and in the Outlook subfolder of the
                // Browser temp path that have not been accessed for 24 hours or more are removed,
                // which covers leftovers from earlier runs.
                clearTempFiles(getTempFolderPath());
                string contentsRoot = CIwAppEnvironment.GetLocalTempPath("Browser") + System.IO.Path.DirectorySeparatorChar + "Outlook" + System.IO.Path.DirectorySeparatorChar;
                clearTempFiles(contentsRoot);
            }
            catch (ArgumentException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (IOException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (NotSupportedException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (UnauthorizedAccessException uaEx)
            {
                CDtDialogConstants.Logger.LogErrorException(uaEx);
                throw new CDtDataImportException(uaEx.Message, uaEx, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            finally
            {
                CDtDialogConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// テンポラリフォルダ削除
        /// </summary>
        /// <param name="i_tempFolderPathList"></param>
        internal static void DeleteTempFolder(IList<string> i_tempFolderPathList)
        {
            // Null or empty lists are ignored. Each folder is removed through the single-path
            // overload, which logs and skips failures.
            if (i_tempFolderPathList != null && i_tempFolderPathList.Count > 0)
            {
                foreach (string item in i_tempFolderPathList)
                {
                    DeleteTempFolder(item);
                }
            }
        }

        /// <summary>
        /// テンポラリフォルダ削除
        /// </summary>
        /// <param name="i_tempFolderPath"></param>
        internal static void DeleteTempFolder(string i_tempFolderPath)
        {
            if (string.IsNullOrEmpty(i_tempFolderPath))
            {
                return;
            }

            try
            {
                // CIwDirectory.DeleteLocalTempData does the deletion. IO, access and argument
                // errors are logged and swallowed so that cleanup continues.
                CIwDirectory.DeleteLocalTempData(i_tempFolderPath);
            }
            catch (IOException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
            }
            catch (ArgumentException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// Clears the factory helper's state without touching this instance's lists. The
        /// SortImportData finally blocks call it.
        /// </summary>
        private static void localClear()
        {
            IDtFileSortDialogHelper helper = CDtDataImportHelperCreator.Instance.CreateFileSortDialogHelper();

            if (helper != null)
            {
                helper.Clear();
            }
        }

        /// <summary>
        /// 取り込みファイル（フォルダカテゴリ）のパスからの取得
        /// </summary>
        /// <param name="i_location">取り込むべきファイルパスもしくはURI</param>
        /// <returns>取り込みファイルパス</returns>
        public string PrepareImportFile(String i_location)
        {
            // Resolution order: empty input gives an empty string; an existing local file is
            // returned unchanged; a string starting with the file or http scheme is resolved to
            // the helper's downloaded copy; anything else is returned unchanged.
            String result = string.Empty;

            try
            {
                CDtDialogConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_location = {0}", new object[] { i_location });

                // StartsWith on the scheme name also matches longer schemes, so https locations
                // take the download branch as well.
                if (!string.IsNullOrEmpty(i_location))
                {
                    if (File.Exists(i_location))
                    {
                        result = i_location;
                    }
                    else if (i_location.StartsWith(Uri.UriSchemeFile, StringComparison.OrdinalIgnoreCase) ||
                             i_location.StartsWith(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase))
                    {
                        // IWDTコンテンツの場合
                        CDtImportData importData = getTempPathForUri(i_location);

                        // getTempPathForUri waits for any running download. Null means there is no
                        // helper or no data, which is reported as DownloadFailed.
                        if (importData == null)
                        {
                            throw new CDtDataImportException()
                            {
                                ErrorCode = DtDataImportError.DownloadFailed
                            };
                        }
                        else
                        {
                            // Ready with an existing file returns the temp copy. Ready without the
                            // file, or any state other than DownloadFailed, ends in
                            // FileNotFoundException, which the handler below maps to ErrorCode
                            // FileNotFound.
                            if (importData.PrepareResult == DtDataPrepareResult.Ready)
                            {
                                if (File.Exists(importData.Value))
                                {
                                    result = importData.Value;
                                }
                                else
                                {
                                    CDtDialogConstants.Logger.LogWarning("Download compleated, but file not found.");
                                    throw new FileNotFoundException(string.Empty, i_location);
                                }
                            }
                            else if (importData.PrepareResult == DtDataPrepareResult.DownloadFailed)
                            {
                                CDtDialogConstants.Logger.LogWarning("File download failed.");
                                throw new CDtDataImportException()
                                {
                                    ErrorCode = DtDataImportError.DownloadFailed
                                };
                            }
                            else
                            {
                                CDtDialogConstants.Logger.LogWarning("File not found.");
                                throw new FileNotFoundException(string.Empty, i_location);
                            }
                        }

                    }
                    else
                    {
                        // ファイルパスが存在しない場合はURIだと判断し、urlをそのまま返す
                        return i_location;
                    }


                }

                return result;
            }
            catch (ArgumentException argEx)
            {
                CDtDialogConstants.Logger.LogErrorException(argEx);

                // 生成したExceptionにDtA共通で使用できる Base Exception型のErrorCodeをセット
                throw new CDtDataImportException(argEx.Message, argEx, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (NullReferenceException nullEx)
            {
                CDtDialogConstants.Logger.LogErrorException(nullEx);
                throw new CDtDataImportException(nullEx.Message, nullEx, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (InvalidOperationException invalEx)
            {
                CDtDialogConstants.Logger.LogErrorException(invalEx);
                throw new CDtDataImportException(invalEx.Message, invalEx, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (FileNotFoundException ex)
            {
                // Download失敗した場合
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.CooperateOperationFailed)
                {
                    ErrorCode = DtDataImportError.FileNotFound
                };
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            finally
            {
                CDtDialogConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 取り込みファイルのパスからの取得（複数対応）
        /// </summary>
        /// <param name="i_location">取り込むべきファイルパスもしくはURI</param>
        /// <returns>複数対応を行った取り込みファイルパスのリスト</returns>
        public IList<string> PrepareImportFiles(String i_location)
        {
            // Starts like PrepareImportFile but with a one-element list, and may then split a .msg
            // file into the mail body and its attachments.
            IList<string> fileList = new List<string>();

            try
            {
                CDtDialogConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "i_location = {0}", new object[] { i_location });
                if (!string.IsNullOrEmpty(i_location))
                {
                    if (File.Exists(i_location))
                    {
                        fileList.Add(i_location);
                    }
                    else if (i_location.StartsWith(Uri.UriSchemeFile, StringComparison.OrdinalIgnoreCase) ||
                             i_location.StartsWith(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase))
                    {
                        // IWDTコンテンツの場合
                        CDtImportData importData;
                        importData = getTempPathForUri(i_location);
                        

                        if (importData == null)
                        {
                            throw new CDtDataImportException() 
                            {
                                ErrorCode = DtDataImportError.DownloadFailed
                            };
                        }
                        else
                        {
                            if (importData.PrepareResult == DtDataPrepareResult.Ready)
                            {
                                if (File.Exists(importData.Value))
                                {
                                    // A completed download contributes its temp copy as the only
                                    // entry before the attachment check.
                                    fileList.Add(importData.Value);
                                }
                                else
                                {
                                    CDtDialogConstants.Logger.LogWarning("Download compleated, but file not found.");
                                    throw new FileNotFoundException(string.Empty, i_location);
                                }
                            }
                            else if (importData.PrepareResult == DtDataPrepareResult.DownloadFailed)
                            {
                                CDtDialogConstants.Logger.LogWarning("File download failed.");
                                throw new CDtDataImportException() 
                                {
                                    ErrorCode = DtDataImportError.DownloadFailed
                                };
                            }
                            else
                            {
                                CDtDialogConstants.Logger.LogWarning("File not found.");
                                throw new FileNotFoundException(string.Empty, i_location);
                            }
                        }

                    }
                    else
                    {
                        // ファイルパスが存在しない場合はURIだと判断し、urlをそのまま返す
                        fileList.Add(i_location);
                        // A plain URI is returned before the attachment flags are consulted.
                        return fileList;
                    }
                }


                // Flag files left by WriteImportDataXml override the static flags. Reading each
                // one also deletes it, so a later call falls back to whatever the statics hold.
                string tempFolderPath = getTempFolderPath();

                string extractionAttachment = tempFolderPath + "ExtractionAttachment.XML";
                string AttachmentNewChapter = tempFolderPath + "AttachmentNewChapter.XML";

                if (System.IO.File.Exists(extractionAttachment))
                {
                    readExtractionAttachment();
                }

                if (System.IO.File.Exists(AttachmentNewChapter))
                {
                    readAttachmentNewChapter();
                }
                //読み込んだデータを元に処理判定
                //アタッチメント処理が有効かつ、新規章で添付を利用しないように設定されている場合
                if ("True".Equals(s_attachment, StringComparison.OrdinalIgnoreCase) && "False".Equals(s_attachmentNewChapter, StringComparison.OrdinalIgnoreCase))
                {
                    //拡張子がmsgの場合
                    if (CDtDataImportUtility.IsMsg(fileList[0]))
                    {
                        //MSGファイルの中にある情報で作成された情報をDocumentとAttachmentと区別して、ツリービューセットする
                        IList<String> temp = CDtCooperationOutlook.SplitMSGFiles(fileList[0]);
                        // For the SplitMSGFiles result, index 0 replaces fileList[0] when it
                        // differs, and every later path is appended as an attachment. Each folder
                        // involved is recorded once for Clear. Example: [m.msg] with the result
                        // [m2.msg, a.pdf, b.xlsx] becomes [m2.msg, a.pdf, b.xlsx].
                        for (int i = 0; i < temp.Count; i++)
                        {
                            if (i == 0)
                            {
                                //最初のアイテムは親文書としてメインのツリービューに登録
                                if (!fileList[0].Equals(temp[i], StringComparison.OrdinalIgnoreCase))
                                {
                                    fileList[0] = temp[i];
                                    String temppath = Path.GetDirectoryName(temp[i]);
                                    if (!m_outlookItemFolderPathList.Contains(temppath))
                                    {
                                        m_outlookItemFolderPathList.Add(temppath);
                                    }
                                }
                            }
                            else
                            {
                                //二つ目以降は添付ファイルとして登録
                                String temppath = Path.GetDirectoryName(temp[i]);
                                if (!m_outlookItemFolderPathList.Contains(temppath))
                                {
                                    m_outlookItemFolderPathList.Add(temppath);
                                }
                                fileList.Add(temp[i]);

                            }
                        }
                    }
                }
                //アタッチメント処理を行わないように設定された場合は、何もせず終了
                else if ("False".Equals(s_attachment, StringComparison.OrdinalIgnoreCase))
                {
                    // Attachments are left alone when extraction is off, or when attachments go to
                    // new chapters, which addChapterAttachment handles instead.
                    return fileList;
                }
                //アタッチメント処理を行わないように設定された場合は、何もせず終了
                else if ("True".Equals(s_attachmentNewChapter, StringComparison.OrdinalIgnoreCase))
                {
                    return fileList;
                }
                //もし読み込んだデータがなかった場合の読み込み
                else
                {
                    // With no usable flag text, the system settings decide in the same way. A
                    // failure to read them is logged and leaves both values false, so no split
                    // happens.
                    bool attachIsReadConfig = false;
                    bool AttachmentNewChapterIsReadConfig = false;

                    try
                    {
                        SystemConfigurationXmlDocument.Refresh(false);
                        SystemConfigurationXmlDocument.GetValue("ExtractAttachments", ref attachIsReadConfig);
                        SystemConfigurationXmlDocument.GetValue("AttachmentNewChapter", ref AttachmentNewChapterIsReadConfig);
                    }
                    catch (Exception exceptionEx)
                    {
                        CDtDialogConstants.Logger.LogErrorException(exceptionEx);
                    }
                    //アタッチメント処理が有効かつ、新規章で添付を利用しないように設定されている場合
                    if (attachIsReadConfig && !AttachmentNewChapterIsReadConfig)
                    {
                        //拡張子がmsgの場合
                        if (CDtDataImportUtility.IsMsg(fileList[0]))
                        {
                            //MSGファイルの中にある情報で作成された情報をDocumentとAttachmentと区別して、ツリービューセットする
                            IList<String> temp = CDtCooperationOutlook.SplitMSGFiles(fileList[0]);
                            // Same split as above, driven by the settings instead of the flag
                            // texts.
                            for (int i = 0; i < temp.Count; i++)
                            {
                                if (i == 0)
                                {
                                    //最初のアイテムは親文書としてメインのツリービューに登録
                                    if (!fileList[0].Equals(temp[i], StringComparison.OrdinalIgnoreCase))
                                    {
                                        fileList[0] = temp[i];
                                        String temppath = Path.GetDirectoryName(temp[i]);
                                        if (!m_outlookItemFolderPathList.Contains(temppath))
                                        {
                                            m_outlookItemFolderPathList.Add(temppath);
                                        }
                                    }
                                }
                                else
                                {
                                    //二つ目以降は添付ファイルとして登録
                                    String temppath = Path.GetDirectoryName(temp[i]);
                                    if (!m_outlookItemFolderPathList.Contains(temppath))
                                    {
                                        m_outlookItemFolderPathList.Add(temppath);
                                    }
                                    fileList.Add(temp[i]);
                                }
                            }
                        }


                    }
                }

                return fileList;
            }
            catch (CDtDataImportException)
            {
                // A CDtDataImportException from the download path is passed on unchanged.
                throw;
            }
            catch (ArgumentException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);

                // 生成したExceptionにDtA共通で使用できる Base Exception型のErrorCodeをセット
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (NullReferenceException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (InvalidOperationException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (FileNotFoundException ex)
            {
                // Download失敗した場合
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.CooperateOperationFailed)
                {
                    ErrorCode = DtDataImportError.FileNotFound
                };
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            finally
            {
                CDtDialogConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドロップされたファイル/フォルダがSortDialogを起動/非起動かを
        /// 判定し返します
        /// </summary>
        /// <param name="i_data">解析するデータオブジェクト。</param>
        /// <returns>ドロップされたファイル/フォルダがSortDialog起動/非起動か</returns>
        public bool CheckShowFileSortDialog(IDataObject i_data)
        {
            bool result = false;

            try
            {
                CDtDialogConstants.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // A null payload means no dialog.
                if (i_data == null)
                {
                    return result;
                }

                List<string> formats = new List<string>(i_data.GetFormats());
                if (formats.Contains(BROWER_DROP_FORMAT) && CDtDataImportUtility.IsBrowserProcess())
                {
                    // GetData is called without auto-conversion. A payload that is not a
                    // Collection<CDtImportData> gives false.
                    IList<CDtImportData> browserData = i_data.GetData(BROWER_DROP_FORMAT, false) as Collection<CDtImportData>;

                    if (browserData == null)
                    {
                        return false;
                    }

                    // Returns true at the first DOCUMENT, at the second FILE, or at any item whose
                    // leaf name is a .msg file. Otherwise the result says whether a CHAPTER was
                    // seen with no FILE after it. Example: [CHAPTER, a.pdf] gives false, [CHAPTER]
                    // gives true, and [a.pdf, b.pdf] gives true at b.
                    int fileCounter = 0;
                    Boolean isLastObjectGroup = false;

                    foreach (CDtImportData importData in browserData)
                    {
                        CDtItem dtItem;
                        DtItemType dtItemType = (DtItemType)(importData.Tag);

                        if (dtItemType == DtItemType.CHAPTER)
                        {
                            isLastObjectGroup = true;
                        }


                        if (dtItemType == DtItemType.FILE)
                        {
                            dtItem = new CDtFileItem(importData.Location);
                            dtItem.FileLeafName = importData.Value;
                            isLastObjectGroup = false;
                            fileCounter++;
                        }
                        else
                        {
                            dtItem = new CDtItem(importData.Location, dtItemType);
                            dtItem.FileLeafName = importData.Value;
                        }

                        // 文書が配置されていた場合はtrue
                        if (dtItemType == DtItemType.DOCUMENT)
                        {
                            return true;
                        }

                        // ファイルが複数の場合はtrue
                        if (fileCounter > 1)
                        {
                            return true;
                        }

                        // 最初のカテゴリにメイルファイルが配置されていた場合はtrue
                        if (CDtDataImportUtility.IsMsg(dtItem.FileLeafName))
                        {
                            return true;
                        }
                    }

                    return isLastObjectGroup;
                }
                else if (formats.Contains("RenPrivateSourceFolder"))
                {
                    // Outlookからドラッグアンドドロップされてきた
                    // Outlookからのドラッグアンドドロップは合成文書を認めず、常にプレビュー画面の表示を行う
                    return true;
                }
                else if (formats.Contains(DataFormats.FileDrop))
                {
                    // iWDT基本ファイル/フォルダからドラッグアンドドロップされてきた
                    // もしくはExplolerなどから複数ファイルをドラッグアンドドロップされてきた
                    string[] files = null;
                    try
                    {
                        files = i_data.GetData(DataFormats.FileDrop) as string[];
                    }
                    catch (COMException)
                    {
                        // クリップボードからのDrop時（CTRL+V）
                        // クリップボードの中の文字列が数値の場合、FileDropと誤判定してしまい例外が発生することがある。
                        // 取得失敗の場合は何もしないよう処理を変更。
                        CDtDialogConstants.Logger.LogWarning("IDataObject.GetData( FileDrop )：Data取得失敗");
                        files = null;
                        return false;
                    }

                    // ファイルパスの何れかにフォルダがふくまれる、もしくは拡張子.Msgのファイルパスが含まれていればtrue
                    if (files.Length > 1)
                    {
                        return true;
                    }

                    foreach (string item in files)
                    {
                        if (Directory.Exists(item))
                        {
                            // ディレクトリだった場合
                            return true;
                        }
                        else
                        {
                            if (CDtDataImportUtility.IsMsg(item))
                            {
                                // ファイルだった場合
                                return true;
                            }
                        }
                    }

                    return false;
                }
                else if (formats.Contains("FileGroupDescriptor") || formats.Contains("FileGroupDescriptorW"))
                {
                    // Outlookからドラッグアンドドロップされてきた(※デバッグや動作確認の時のみ起動)
                    if (formats.Contains("FileContents"))
                    {
                        try
                        {
                            // The descriptor check extracts into a new timestamped folder that is
                            // registered for Clear. Any failure simply means no dialog.
                            string v_TempPath = CDtDataImportHelperBase.getTempFolderPath() + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                            m_unZipFolderPathList.Add(v_TempPath);

                            // DescriptorData取得
                            return CDtDragDropUtility.CheckFileFolderData(i_data, v_TempPath);
                        }
                        catch (Exception)
                        {
                            return false;
                        }
                    }
                }

                // Payloads matching none of the formats, and descriptors without contents, give
                // false.
                return result;
            }
            catch (CDtDataImportException)
            {
                // Browser用DataImportControllerは当クラスを継承して実装する為、
                // 仮想関数に対応したい場合は、CDtDataImportExceptionを使用する。
                // 自由度を高くするため、2次例外の有無問わず、生成したException型を投げる。
                throw;
            }
            catch (NullReferenceException nullEx)
            {
                CDtDialogConstants.Logger.LogErrorException(nullEx);
                throw new CDtDataImportException(nullEx.Message, nullEx, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (ArgumentException argEx)
            {
                // IDataObject.GetDataでフォーマットに一致しない引数で呼び出されると発生する
                CDtDialogConstants.Logger.LogErrorException(argEx);
                throw new CDtDataImportException(argEx.Message, argEx, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (FileNotFoundException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            finally
            {
                CDtDialogConstants.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ドロップされたファイル/フォルダがSortDialogを起動/非起動かを
        /// 判定し返します
        /// </summary>
        /// <param name="i_pathList">判定するファイル/フォルダパスのリスト。</param>
        /// <returns>ドロップされたファイル/フォルダがSortDialog起動/非起動か</returns>
        public bool CheckShowFileSortDialog(IList<string> i_pathList)
        {
            try
            {
                // Null gives false, more than one path gives true, and a single path gives true
                // only for a folder or a .msg file. An empty list fails at the index and is
                // reported as a CDtDataImportException.
                if (i_pathList == null)
                {
                    return false;
                }

                // ファイルパスの何れかにフォルダがふくまれる、もしくは拡張子.Msgのファイルパスが含まれていればtrue
                if (i_pathList.Count > 1)
                {
                    return true;
                }

                if (Directory.Exists(i_pathList[0]))
                {
                    // ディレクトリだった場合
                    return true;
                }
                else
                {
                    if (CDtDataImportUtility.IsMsg(i_pathList[0]))
                    {
                        // ファイルだった場合
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
        }

        /// <summary>
        /// Builds &lt;Browser local temp&gt;\Output\ with a trailing separator, so callers append
        /// file or folder names directly. The import XML, the flag files and the descriptor
        /// extraction folders all live under it.
        /// </summary>
        private static String getTempFolderPath()
        {
            // Browserのローカルテンポラリフォルダを取得
            String tempFolderPath = CIwAppEnvironment.GetLocalTempPath("Browser");

            // テンポラリフォルダパス生成
            return tempFolderPath + Path.DirectorySeparatorChar +
                   "Output" + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Makes sure Output exists, then returns Output\OUT + yyyyMMddHHmmssfff + .XML, which puts
        /// 17 timestamp digits after OUT.
        /// </summary>
        private static String getImportDataXmlFilePath()
        {
            // Browserのローカルテンポラリフォルダを取得
            String tempFolderPath = getTempFolderPath();

            // テンポラリフォルダにOutputフォルダが無ければ生成する
            createFolder(tempFolderPath);

            // XMLのパスを生成
            return tempFolderPath +
                   "OUT" +
                   DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture) +
                   ".XML";
        }

        /// <summary>
        /// 指定されたフォルダが無い場合生成する
        /// </summary>
        /// <param name="folderPath">フォルダのパス</param>
        private static void createFolder(String folderPath)
        {
            // The folder is created only when missing, and each creation is logged.
            try
            {
                CDtDialogConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                if (!Directory.Exists(folderPath))
                {
                    CDtDialogConstants.Logger.LogComment(15, "CreateDirectory:{0} at {1}", new object[] { folderPath, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name });
                    Directory.CreateDirectory(folderPath);
                }
            }
            finally
            {
                CDtDialogConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        ///  テンポラリフォルダ内のファイル、フォルダを削除する
        /// </summary>
        /// <param name="i_tempFolderPath"></param>
        private static void clearTempFiles(String i_tempFolderPath)
        {
            // Deletes files and subfolders directly in the folder whose last access was 24 hours
            // or more ago. Example: an entry last accessed at 09:00 is removed by any run from
            // 09:00 the next day on. Failures on single files are logged and skipped; a failure
            // listing the folder ends the sweep with a log entry.
            try
            {
                CDtDialogConstants.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name, string.Empty, new object[] { });

                if (Directory.Exists(i_tempFolderPath))
                {
                    // フォルダ内要素取得
                    DirectoryInfo directoryInfo = new DirectoryInfo(i_tempFolderPath);
                    FileInfo[] fileInfos = directoryInfo.GetFiles();

                    if (fileInfos != null && fileInfos.Length > 0)
                    {
                        foreach (FileInfo fileInfo in fileInfos)
                        {
                            // 最終アクセス日時を取得
                            DateTime lastAccessTime = fileInfo.LastAccessTime;

                            // 最終アクセス日時から２４時間後の日時を算出
                            DateTime lastAccessTimeNext = lastAccessTime.AddHours(24);

                            // 現在の日時を取得
                            DateTime currentTime = DateTime.Now;

                            // 最終アクセス日時から２４時間後の日時が現在の日時より前の場合
                            if (currentTime.CompareTo(lastAccessTimeNext) >= 0)
                            {
                                // ファイルを削除
                                try
                                {
                                    CIwFile.Delete(fileInfo.FullName, true);
                                }
                                catch (IOException ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                                catch (UnauthorizedAccessException ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                                catch (NotSupportedException ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                                catch (ArgumentException ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                            }
                        }
                    }

                    // Subfolders follow the same 24-hour rule and are removed whole through
                    // DeleteTempFolder.
                    DirectoryInfo[] dirInfos = directoryInfo.GetDirectories();
                    if (dirInfos != null && dirInfos.Length > 0)
                    {
                        foreach (DirectoryInfo tempDirInfo in dirInfos)
                        {
                            // 最終アクセス日時を取得
                            DateTime lastAccessTime = tempDirInfo.LastAccessTime;

                            // 最終アクセス日時から２４時間後の日時を算出
                            DateTime lastAccessTimeNext = lastAccessTime.AddHours(24);

                            // 現在の日時を取得
                            DateTime currentTime = DateTime.Now;

                            // 最終アクセス日時から２４時間後の日時が現在の日時より前の場合
                            if (currentTime.CompareTo(lastAccessTimeNext) >= 0)
                            {
                                // フォルダを削除
                                DeleteTempFolder(tempDirInfo.FullName);
                            }
                        }
                    }
                }
            }
            catch (IOException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
            }
            catch (ArgumentException ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDialogConstants.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, string.Empty, new object[] { });
            }
        }

        /// <summary>
        /// Closed handler for the modeless dialog. Storing ModelessWindowResult ends the wait loop
        /// in SortImportData.
        /// </summary>
        private void dialogClosedHandler(object sender, EventArgs e)
        {
            // Windowクローズ後、結果格納
            m_dialogResult = (sender as CDtFileSortDialog).ModelessWindowResult;
        }

        /// <summary>
        /// Starts the helper's background download for the import list, owned by the main window
        /// when no owner is given. Without a helper, nothing happens.
        /// </summary>
        private static void downloadStart(Window i_window, IList<CDtImportData> i_importList)
        {
            IDtFileSortDialogHelper helper = CDtDataImportHelperCreator.Instance.CreateFileSortDialogHelper();

            if (helper != null)
            {
                if (i_window == null)
                {
                    i_window = Application.Current.MainWindow;
                }

                helper.ExecuteDownloadBackgroundWorker(i_window, i_importList);
            }
        }

        /// <summary>
        /// Polls the helper: while the result is still None and a download is running, it sleeps 10
        /// ms and pumps events so the UI keeps responding. It stops on any other state, on None
        /// with no download running, or on null.
        /// </summary>
        private static CDtImportData getTempPathForUri(String i_location)
        {
            CDtImportData importData = null;

            IDtFileSortDialogHelper helper = CDtDataImportHelperCreator.Instance.CreateFileSortDialogHelper();

            if (helper == null)
            {
                return importData;
            }

            while (true)
            {
                importData = helper.GetTempPathForUri(i_location);
                if (importData != null)
                {
                    if (importData.PrepareResult == DtDataPrepareResult.None)
                    {
                        // ダウンロード中なのでダウンロード終了まで
                        // GetTempPargForUri()を定期実行する。
                        if (helper.IsDuringDownload())
                        {
                            Thread.Sleep(10); // 10ms待つ
                            CDtDialogConstants.DoEvents();
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            return importData;
        }

        /// <summary>
        /// Fills in reply numbers in two passes. First the helper's table for all FILE items is
        /// registered with false; then matches from m_replyNumberTable are registered with true, so
        /// a dropped table is applied after the helper's.
        /// </summary>
        private void setReplyNumberData(Window i_owner, CDtImportDataList io_importDataList)
        {
            if (io_importDataList != null && io_importDataList.InnerList != null)
            {
                IDictionary<CDtItem, string> getTargetList = new Dictionary<CDtItem, string>();

                // 産業用途番号取得対象ファイルアイテム抽出
                foreach (CDtImportData data in io_importDataList.InnerList)
                {
                    CDtItem item = data.Tag as CDtItem;
                    if (item != null && item.FileType == DtItemType.FILE)
                    {
                        // Dictionary.Add throws ArgumentException if the same CDtItem instance
                        // appears twice.
                        getTargetList.Add(item, data.LibraryPath);
                    }
                }

                // 存在したファイルアイテムがあれば、産業用途取得処理を行う
                if (getTargetList.Count > 0)
                {
                    IDictionary<string, string> replyNumTable = CDtDataImportHelperCreator.Instance.CreateFileSortDialogHelper().GetReplyNumberTable(i_owner, getTargetList);
                    io_importDataList.SetReplyNumberTable(replyNumTable, false); // 取得したものを登録
                }

                // アプリから産業用途番号テーブルが与えらえた場合は、検索し、該当するなら使用する
                if (m_replyNumberTable != null && m_replyNumberTable.Count > 0)
                {
                    // Matches from the dropped table are searched against the whole list, not only
                    // FILE items.
                    IDictionary<string, string> replayNumTable = CDtDataImportUtility.SearchReplyNumberTable(m_replyNumberTable, io_importDataList);
                    io_importDataList.SetReplyNumberTable(replayNumTable, true); // 取得したものを登録
                }
            }
        }

        /// <summary>
        /// Writes the flag text as the only content of an ExtractionAttachment root in
        /// Output\ExtractionAttachment.XML, replacing any earlier file. readExtractionAttachment
        /// reads it back.
        /// </summary>
        private static void writeExtractionAttachment(String i_attachment)
        {
            XmlDocument xml = new XmlDocument();
            XmlDeclaration declaration = xml.CreateXmlDeclaration("1.0", "utf-8", null);
            xml.AppendChild(declaration);

            XmlElement root = xml.CreateElement("ExtractionAttachment");
            xml.AppendChild(root);

            root.InnerText = i_attachment;

            // テンポラリフォルダにOutputフォルダが無ければ生成する
            String tempFolderPath = getTempFolderPath();
            createFolder(tempFolderPath);

            tempFolderPath = tempFolderPath + "ExtractionAttachment.XML";
            xml.Save(tempFolderPath);
        }

        /// <summary>
        /// The same single-element file for the new-chapter flag, in
        /// Output\AttachmentNewChapter.XML.
        /// </summary>
        private static void writeAttachmentNewChapter(String i_AttachmentNewChapter)
        {
            XmlDocument xml = new XmlDocument();
            XmlDeclaration declaration = xml.CreateXmlDeclaration("1.0", "utf-8", null);
            xml.AppendChild(declaration);

            XmlElement root = xml.CreateElement("AttachmentNewChapter");
            xml.AppendChild(root);

            root.InnerText = i_AttachmentNewChapter;

            // テンポラリフォルダにOutputフォルダが無ければ生成する
            String tempFolderPath = getTempFolderPath();
            createFolder(tempFolderPath);
            tempFolderPath = tempFolderPath + "AttachmentNewChapter.XML";
            xml.Save(tempFolderPath);
        }

        /// <summary>
        /// Reads the flag back into s_attachment and deletes the file immediately. The path is also
        /// queued for Clear.
        /// </summary>
        private void readExtractionAttachment()
        {
            String tempFolderPath = getTempFolderPath();
            tempFolderPath = tempFolderPath + "ExtractionAttachment.XML";
            m_readImportDataXmlFiles.Add(tempFolderPath);

            XmlDocument attachMentDocument = new XmlDocument();
            attachMentDocument.Load(tempFolderPath);

            XmlNode root = attachMentDocument.DocumentElement;

            s_attachment = root.InnerText;
            CIwFile.Delete(tempFolderPath);
        }

        /// <summary>
        /// Reads the new-chapter flag back into s_attachmentNewChapter and deletes its file,
        /// queuing the path for Clear as well.
        /// </summary>
        private void readAttachmentNewChapter()
        {
            String tempFolderPath = getTempFolderPath();
            tempFolderPath = tempFolderPath + "AttachmentNewChapter.XML";
            m_readImportDataXmlFiles.Add(tempFolderPath);

            XmlDocument attachMentDocument = new XmlDocument();
            attachMentDocument.Load(tempFolderPath);

            XmlNode root = attachMentDocument.DocumentElement;

            s_attachmentNewChapter = root.InnerText;
            CIwFile.Delete(tempFolderPath);
        }

        /// <summary>
        /// システム設定XmlDocumentオブジェクト参照
        /// </summary>
        public static CDtSystemConfiguration SystemConfigurationXmlDocument
        {
            // Opened on first use and kept for the lifetime of the process. Readers call
            // Refresh(false) before each GetValue.
            get
            {
                if (s_systemConfigurationXmlDocument == null)
                {
                    loadSystemConfigurationFile();
                }

                return s_systemConfigurationXmlDocument;
            }
        }

        private static void loadSystemConfigurationFile()
        {
            // システム設定ファイル読み込み
            s_systemConfigurationXmlDocument = new CDtSystemConfiguration();
            s_systemConfigurationXmlDocument.Open(false);
        }

        /// <summary>
        /// Returns a new list with the same entries in the same order; only the Location of
        /// children is rewritten.
        /// </summary>
        private CDtImportDataList updateImportDataList(CDtImportDataList i_DefectImportDataList)
        {
            // 不完全な取り込みパス情報から、実際に取り込みを行うパス情報の詰め替え
            CDtImportDataList resultDataList = new CDtImportDataList();

            foreach (CDtImportData importData in i_DefectImportDataList)
            {
                if (importData.HasChildren)
                {
                    foreach (CDtImportData child in importData.Children)
                    {
                        try
                        {
                            string temp = this.PrepareImportFile(child.Location);
                            child.Location = temp;
                        }
                        catch (CDtDataImportException)
                        {
                            // URIの場合はバイパスする
                            if (!CDtDataImportUtility.IsBrowserProcess() && child.Location.StartsWith(Uri.UriSchemeFile, StringComparison.OrdinalIgnoreCase))
                            {
                                Uri uri = new Uri(child.Location);
                                child.Location = uri.LocalPath;
                            }
                        }
                    }

                    // Both branches add the entry itself, so entries without children pass through
                    // unchanged.
                    resultDataList.InnerList.Add(importData);
                }
                else
                {
                    resultDataList.InnerList.Add(importData);
                }
            }

            // 不完全な取り込みパス情報の産業用途番号テーブルは引き継ぐ
            resultDataList.SetReplyNumberTable(i_DefectImportDataList.ReplyNumberTable, false);

            return resultDataList;
        }

        /// <summary>
        /// Orders paths by file name only, ignoring directories. It is used through OrderBy on
        /// object keys.
        /// </summary>
        private class CDtFileNameComparer : IComparer<object>
        {
            #region IComparer<object> メンバ
             
            public int Compare(object stringA, object stringB)
            {
                // A null argument sorts first, an empty file name sorts before a non-empty one,
                // and path errors count as equal. OrderBy is stable, so paths that compare equal
                // keep their input order.
                if (stringA == null) 
                    return -1;
                if (stringB == null)
                    return 1;
                
                int result = 0;

                try
                {
                    string x = Path.GetFileName(stringA.ToString());
                    String y = Path.GetFileName(stringB.ToString());

                    if (string.IsNullOrEmpty(x))
                    {
                        if (string.IsNullOrEmpty(y))
                            return 0;
                        return -1;
                    }
                    
                    if (string.IsNullOrEmpty(y))
                        return 1;

                    // Culture-aware comparison ignoring case: a.pdf and A.PDF compare as equal.
                    result = string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
                }
                catch (ArgumentException)
                {
                    // ファイルパスではなかった場合（Outlookからのドロップファイルデータが引き渡された場合）
                }
                catch (NotSupportedException)
                {
                }
                catch (NullReferenceException)
                {
                }
                catch (IOException)
                {
                }
                
                return result;
            }
            #endregion
        }

        /// <summary>
        /// Returns a new sorted list; reassigning the parameter leaves the caller's list unchanged.
        /// </summary>
        private IList<string> sortFileFolderPath(IList<string> i_fileFolderPathes)
        {
            // ファイル名の文字コードソート
            CDtFileNameComparer comparer = new CDtFileNameComparer();

            i_fileFolderPathes = i_fileFolderPathes
                                .OrderBy(x => x as object, comparer)
                                .ToList();

            return i_fileFolderPathes;
        }

        #region 追加章・添付ファイル抽出

        /// <summary>
        /// 追加章・添付ファイル処理確認
        /// </summary>
        /// <param name="i_ownerWindow">処理を行うべきWindow</param>
        /// <param name="i_checker">IDtDataImportChecker</param>
        /// <param name="i_importDataList">取り込むべきCDtImportDataList</param>
        /// <returns></returns>
        private CDtImportDataList addChapterAttachment(Window i_ownerWindow, IDtDataImportChecker i_checker, CDtImportDataList i_importDataList)
        {
            // Runs only when attachments are to be split into new chapters: both static flag texts
            // are True, or both settings are true, since && binds tighter than ||. Otherwise the
            // list is returned unchanged.
            bool attachIsReadConfig = false;
            bool AttachmentNewChapterIsReadConfig = false;

            try
            {
                SystemConfigurationXmlDocument.Refresh(false);
                SystemConfigurationXmlDocument.GetValue("ExtractAttachments", ref attachIsReadConfig);
                SystemConfigurationXmlDocument.GetValue("AttachmentNewChapter", ref AttachmentNewChapterIsReadConfig);
            }
            catch (Exception exceptionEx)
            {
                CDtDialogConstants.Logger.LogErrorException(exceptionEx);
            }

            if ("True".Equals(s_attachment, StringComparison.OrdinalIgnoreCase) && "True".Equals(s_attachmentNewChapter, StringComparison.OrdinalIgnoreCase) ||
                attachIsReadConfig && AttachmentNewChapterIsReadConfig)
            {
                // The worker splits .msg files off the UI thread while CDtPrepareDialog is shown
                // modally. RunWorkerCompleted closes the dialog, ShowDialog returns, and any
                // failure stored by the worker is rethrown here.
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    #region ダイアログ表示
                    object[] messageArguments = new object[] { null,
                                                               false,
                                                               null,
                                                               null,
                                                               Application.Current.TryFindResource("GL_OTB_0047_0002") as string };
                    m_prepareDialog = new CDtPrepareDialog(messageArguments,
                                                      Application.Current.TryFindResource("GL_OTB_0047_0001") as string,
                                                      null,
                                                      i_ownerWindow,
                                                      null);
                    #endregion

                    // Cleared before starting, so a failure from an earlier run is not rethrown.
                    m_dataImportException = null;
                    backgroundWorker.DoWork += new DoWorkEventHandler(doWorkAddChapterAttachment);
                    backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(addChapterAttachmentCompletedEventHandler);

                    object[] arguments = new object[] { i_importDataList, i_ownerWindow, i_checker };

                    backgroundWorker.RunWorkerAsync(arguments);

                    if (m_prepareDialog != null)
                    {
                        m_prepareDialog.ShowDialog();
                    }

                    if (m_dataImportException != null)
                    {
                        throw m_dataImportException;
                    }

                    // m_importDataList holds the worker's output.
                    return m_importDataList;
                }
            }
            else
            {
                return i_importDataList;
            }
        }

        /// <summary>
        /// 追加章・添付ファイル処理実行
        /// </summary>
        /// <remarks>バックグランドから呼ばれるメソッド</remarks>
        /// <param name="sender">sender</param>
        /// <param name="e">DoWorkEventArgs</param>
        private void doWorkAddChapterAttachment(object sender, DoWorkEventArgs e)
        {
            CDtDialogConstants.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("doWorkAddChapterAttachment"));
            try
            {
                // Arguments arrive as [list, owner window, checker]. A wrong shape, or a missing
                // list or checker, is logged and the method returns without building
                // m_importDataList.
                object[] args = e.Argument as object[];

                if (args == null || args.Length != 3)
                {
                    CDtDialogConstants.Logger.LogErrorException(new ArgumentException("args is illegal."));
                    return;
                }

                CDtImportDataList importDataList = args[0] as CDtImportDataList;
                Window i_ownerWindow = args[1] as Window;
                IDtDataImportChecker i_checker = args[2] as IDtDataImportChecker;

                if (importDataList == null || i_checker == null)
                {
                    CDtDialogConstants.Logger.LogErrorException(new ArgumentException("args is illegal."));
                    return;
                }

                // Rebuilds the flat list: each parent with children is added, then each of its
                // children. A .msg child is split: the first path replaces its Value, and every
                // other path becomes a new parent, named by the file name without extension, with
                // one checked child. Example: Mail with child a.msg split into [a2.msg, x.pdf]
                // gives Mail, a2.msg, x, x.pdf.
                m_importDataList = new CDtImportDataList();

                foreach (CDtImportData importData in importDataList)
                {
                    IList<string> add = new List<string>();
                    if (importData.HasChildren)
                    {
                        // Entries without children are not added at the top level; they come back
                        // only as children of their parent.
                        m_importDataList.InnerList.Add(importData);

                        foreach (CDtImportData childData in importData.Children)
                        {
                            if (CDtDataImportUtility.IsMsg(childData.Value))
                            {
                                //MSGファイルの中にある情報で作成された情報をDocumentとAttachmentと区別して、ツリービューセットする
                                IList<String> temp = CDtCooperationOutlook.SplitMSGFiles(childData.Value);
                                for (int i = 0; i < temp.Count; i++)
                                {
                                    if (i == 0)
                                    {
                                        //最初のアイテムは親文書としてメインのツリービューに登録
                                        if (!childData.Value.Equals(temp[i], StringComparison.OrdinalIgnoreCase))
                                        {
                                            childData.Value = temp[i];
                                            String temppath = Path.GetDirectoryName(temp[i]);
                                            if (!m_outlookItemFolderPathList.Contains(temppath))
                                            {
                                                m_outlookItemFolderPathList.Add(temppath);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //二つ目以降は添付ファイルとして登録
                                        add.Add(temp[i]);
                                    }
                                }
                            }
                            m_importDataList.InnerList.Add(childData);
                        }

                        foreach (String str in add)
                        {
                            // 添加子项
                            String temppath = Path.GetDirectoryName(str);
                            if (!m_outlookItemFolderPathList.Contains(temppath))
                            {
                                m_outlookItemFolderPathList.Add(temppath);
                            }
                            CDtImportData parent = new CDtImportData(Path.GetFileNameWithoutExtension(str));
                            CDtImportData child = new CDtImportData(str);
                            // Each extracted attachment is checked by i_checker, so its
                            // CheckResult follows the same rules as dropped files.
                            child.CheckResult = i_checker.CheckFile(str);
                            parent.Children.Add(child);

                            m_importDataList.InnerList.Add(parent);
                            m_importDataList.InnerList.Add(child);
                        }
                    }
                }
                // The reply-number table of the input list is carried over.
                m_importDataList.SetReplyNumberTable(importDataList.ReplyNumberTable, false);
                return;
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                // Failures are stored rather than thrown, because they occur on the worker thread;
                // addChapterAttachment rethrows them after the dialog closes.
                m_dataImportException = new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed);
                m_dataImportException.ErrorCode = DtDataImportError.Failed;
                return;
            }
            finally
            {
                CDtDialogConstants.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("doWorkAddChapterAttachment"));
            }
        }

        /// <summary>
        /// 追加章・添付ファイル処理終了処理
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">RunWorkerCompletedEventArgs</param>
        private void addChapterAttachmentCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after the worker ends, whether it succeeded or failed. Closing the prepare
            // dialog releases the ShowDialog call in addChapterAttachment.
            if (m_prepareDialog != null)
            {
                m_prepareDialog.Close();
                m_prepareDialog = null;
            }
        }
        #endregion

        #region ダイアログ表示しない際の追加章・添付ファイル処理
        /// <summary>
        /// Synchronous copy of the worker logic for auto execution: the same flag test and the same
        /// rebuild, on the calling thread and without a dialog.
        /// </summary>
        private CDtImportDataList addChapterAttachmentHidePrepareDialog(IDtDataImportChecker i_checker, CDtImportDataList i_importDataList)
        {
            bool attachIsReadConfig = false;
            bool AttachmentNewChapterIsReadConfig = false;
            CDtImportDataList result = null;

            try
            {
                CDtDialogConstants.Logger.LogLocalFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("addChapterAttachmentHidePrepareDialog"), "Argument1 = {0} : Argument2 = {1}", new object[]{i_checker, i_importDataList});
               
                
                    // Only CDtSystemConfigurationException is absorbed while the settings are
                    // read. Other errors reach the outer catch and fail the call as a
                    // CDtDataImportException.
                    try
                    {
                        SystemConfigurationXmlDocument.Refresh(false);
                        SystemConfigurationXmlDocument.GetValue("ExtractAttachments", ref attachIsReadConfig);
                        SystemConfigurationXmlDocument.GetValue("AttachmentNewChapter", ref AttachmentNewChapterIsReadConfig);
                    }
                    catch (CDtSystemConfigurationException systemConfigurationEx)
                    {
                        CDtDialogConstants.Logger.LogErrorException(systemConfigurationEx);
                    }
                
                if (("True".Equals(s_attachment, StringComparison.OrdinalIgnoreCase) && "True".Equals(s_attachmentNewChapter, StringComparison.OrdinalIgnoreCase)) ||
                    (attachIsReadConfig && AttachmentNewChapterIsReadConfig))
                {
                    result = new CDtImportDataList();

                    foreach (CDtImportData importData in i_importDataList.InnerList)
                    {
                        IList<string> add = new List<string>();
                        if (importData.HasChildren)
                        {
                            result.InnerList.Add(importData);

                            foreach (CDtImportData childData in importData.Children)
                            {
                                if (CDtDataImportUtility.IsMsg(childData.Value))
                                {
                                    //MSGファイルの中にある情報で作成された情報をDocumentとAttachmentと区別して、ツリービューセットする
                                    IList<String> temp = CDtCooperationOutlook.SplitMSGFiles(childData.Value);
                                    for (int i = 0; i < temp.Count; i++)
                                    {
                                        if (i == 0)
                                        {
                                            //最初のアイテムは親文書としてメインのツリービューに登録
                                            if (!childData.Value.Equals(temp[i], StringComparison.OrdinalIgnoreCase))
                                            {
                                                childData.Value = temp[i];
                                                String temppath = Path.GetDirectoryName(temp[i]);
                                                if (!m_outlookItemFolderPathList.Contains(temppath))
                                                {
                                                    m_outlookItemFolderPathList.Add(temppath);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //二つ目以降は添付ファイルとして登録
                                            add.Add(temp[i]);
                                        }
                                    }
                                }
                                result.InnerList.Add(childData);
                            }

                            foreach (String str in add)
                            {
                                // add the Child Item
                                String temppath = Path.GetDirectoryName(str);
                                if (!m_outlookItemFolderPathList.Contains(temppath))
                                {
                                    m_outlookItemFolderPathList.Add(temppath);
                                }
                                CDtImportData parent = new CDtImportData(Path.GetFileNameWithoutExtension(str));
                                CDtImportData child = new CDtImportData(str);
                                // Each new attachment child is checked in the same way as in the
                                // worker.
                                child.CheckResult = i_checker.CheckFile(str);
                                parent.Children.Add(child);

                                result.InnerList.Add(parent);
                                result.InnerList.Add(child);
                            }
                        }
                    }

                    result.SetReplyNumberTable(i_importDataList.ReplyNumberTable, false);
                }
                else
                {
                    // Without splitting, the input list is returned unchanged.
                    result = i_importDataList;
                }

                return result;
            }
            catch (Exception ex)
            {
                CDtDialogConstants.Logger.LogErrorException(ex);
                throw new CDtDataImportException(ex.Message, ex, DtDataImportErrorFlags.DragDropOperationFailed)
                {
                    ErrorCode = DtDataImportError.Failed
                };
            }
            finally
            {
                CDtDialogConstants.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("addChapterAttachmentHidePrepareDialog"), "Return = {0}", new object[] { result });
            }
        }

        /// <summary>
        /// 追加章処理の有無を判定します。
        /// </summary>
        /// <param name="i_importDataList"></param>
        /// <returns></returns>
        private static bool isAddChapter(CDtImportDataList i_importDataList)
        {
            // True when the Value of any entry, parent or child, is a .msg file; every entry is
            // scanned without stopping early. A null list gives false.
            Boolean isAddChapter = false;

            if (i_importDataList == null)
            {
                return false;
            }

            foreach (object dataList in i_importDataList)
            {
                if (CDtDataImportUtility.IsMsg(((CDtImportData)dataList).Value))
                {
                    isAddChapter = true;
                }
            }

            return isAddChapter;

        }
        #endregion

        #endregion

    }
}
