/*
 * Keeps the in-memory list of watched folders and their file items, and mirrors it to one XML file
 * in the directory that CIwAppEnvironment.GetLocalAppDataPath gives for TaskTray. Building an
 * instance first makes sure the directory exists, then either writes a fresh file if none is there
 * or loads the existing one. Afterwards callers change the list through Add, Remove and
 * GetFolderItem and persist it with SaveFiles. Saving rebuilds the whole document each time and
 * skips the disk write when its text content equals what this instance last wrote. Folders are
 * matched by path with an ordinal, case-insensitive comparison, and the first match wins.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.TaskTray.Utility;
using System.IO;
using System.Globalization;
using Selnevel.iW.Common.Library.IO;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager
{
    /// <summary>
    /// AEフォルダリストの定義ファイルを実装するクラス。
    /// </summary>
    public class CDtAutoExecutionFolderList
    {
        /// <summary>
        ///  AEフォルダリストの定義ファイルが置かれるディレクトリ。
        /// </summary>
        public static readonly string FILE_DEFINITION_DIRECTORYPATH = 
            CIwAppEnvironment.GetLocalAppDataPath(@"TaskTray", LocaleType.Neutral)
            + "\\";
        /// <summary>
        /// AEフォルダリストの定義ファイル名（ファイル名＋拡張子）
        /// </summary>
        public static readonly string FILE_DEFINITION_FILENAME = "AutoExecutionFileList.xml";
        /// <summary>
        ///  AEフォルダリストの定義ファイルのフルパス。
        /// </summary>
        public static readonly string FILE_DEFINITION_FULLPATH= FILE_DEFINITION_DIRECTORYPATH + FILE_DEFINITION_FILENAME;

        /// <summary>
        ///  AEフォルダリストの定義ファイルのルートノード名。
        /// </summary>
        public static readonly string XML_ROOTNODE_AUTOEXECUTIONFILELIST = "AutoExecutionFileList";
        /// <summary>
        ///  AEフォルダリストの定義ファイルのフォルダリスト、AEファイル情報ノード名。
        /// </summary>
        public static readonly string XML_NODE_FOLDERLIST = "FolderList";
        /// <summary>
        ///  AEフォルダ情報ノード名。
        /// </summary>
        public static readonly string XML_NODE_FOLDERITEM = "FolderItem";
        /// <summary>
        /// AEファイルパスノード名。
        /// </summary>
        public static readonly string XML_NODE_FOLDERPATH = "FolderPath";

        /// <summary>
        /// AEファイルリストノード名。
        /// </summary>
        public static readonly string XML_NODE_FILEITEMLIST = "FileItemList";
        /// <summary>
        /// AEファイル情報ノード名。
        /// </summary>
        public static readonly string XML_NODE_FILEITEM = "FileItem";
        /// <summary>
        /// ファイル名記載ノード名。
        /// </summary>
        public static readonly string XML_NODE_FILENAME = "FileName";
        /// <summary>
        /// ロケーション記載ノード名。
        /// </summary>
        public static readonly string XML_NODE_LOCATION = "Location";
        /// <summary>
        /// AE抽出状況記載ノード名。
        /// </summary>
        public static readonly string XML_NODE_AUTOEXECUTIONTASKSTATUS = "AutoExecutionTaskStatus";
        /// <summary>
        /// AE実行結果、ＡＥ抽出年月日記載ノード名。
        /// </summary>
        public static readonly string XML_NODE_EXECUTIONRESULT = "ExecutionResult";
        /// <summary>
        /// AE実行年月日記載ノード名。
        /// </summary>
        public static readonly string XML_NODE_EXECUTIONTIME = "ExecutionTime";
        /// <summary>
        /// AE実行結果詳細記載ノード名。
        /// </summary>
        public static readonly string XML_NODE_DETAIL = "Detail";
        /// <summary>
        /// AE保存場所記載ノード名。
        /// </summary>
        public static readonly string XML_NODE_SAVEDPATH = "SavedPath";

        /// <summary>
        /// フォルダリスト。
        /// </summary>
        private Collection<CDtAutoExecutionFolderItem> m_folderList;

        /// <summary>
        /// XML入力出力操作機能インスタンス。
        /// </summary>
        private CDtXMLDocAccessor m_xmlDocAccessor;

        /// <summary>
        /// 前回書き込み済みデータ格納用変数。
        /// </summary>
        private string m_previousWritingData = string.Empty;

        /// <summary>
        /// コンストラクタ処理、フォルダリストのフィールドの初期化をを行う。<br/>
        /// 保存場所にスキャン一覧定義ファイルがない場合、新規作成する。<br/>
        /// スキャン一覧定義ファイルがある場合、情報を取得しにいく。
        /// </summary>
        public CDtAutoExecutionFolderList()
        {

            //フォルダリスト生成
            this.m_folderList = new Collection<CDtAutoExecutionFolderItem>();

            //XML入力出力操作機能インスタンスを生成する
            this.m_xmlDocAccessor = new CDtXMLDocAccessor();
            // The directory is created before any save so the file has somewhere to go.
            DirectoryInfo targetDirectory = new DirectoryInfo(FILE_DEFINITION_DIRECTORYPATH);
            //保存場所にフォルダがなければ新規に作成
            if (targetDirectory.Exists==false)
            {
                CDtDefines.Logger.LogComment(0xFFFF, "Directory is not found. create new directory({0})", FILE_DEFINITION_DIRECTORYPATH);
                targetDirectory.Create();
            }
            // With no file present, the still-empty list is written as a root holding an empty
            // FolderList. Otherwise the file is loaded, and a load or parse error is not caught
            // here, so it leaves the constructor.
            if (File.Exists(FILE_DEFINITION_FULLPATH) == false)
            {
                SaveFiles();
            }
            else
            {
                //保存場所にファイルがあった場合は、データを取得しに行く
                ReadFiles();
            }
        }

        /// <summary>
        /// 引数に指定されたフォルダ一覧。<br/>
        /// フォルダ名をフォルダリストの最後尾に追加する。
        ///  追加先はフォルダリストの最後となる。
        /// </summary>
        /// <param name="i_folderItem">追加対象フォルダアイテム。</param>
        public void Add(CDtAutoExecutionFolderItem i_folderItem)
        {
            // Appends without checking the path. CDtAutoExecutionFilesHandler.SetAllFiles looks
            // the path up first, so folders added through it are not duplicated.
            this.m_folderList.Add(i_folderItem);
        }

        /// <summary>
        /// 引数に指定されたフォルダアイテムをフォルダリストから削除する。
        /// </summary>
        /// <param name="i_folderItem">削除対象フォルダアイテム。</param>
        public void Remove(CDtAutoExecutionFolderItem i_folderItem)
        {
            // The position comes from matching FolderPath ignoring case, so the first folder with
            // that path is removed, which can be a different object from the one passed in.
            int index = GetIndex(i_folderItem);

            if (index != -1)
            {
                this.m_folderList.RemoveAt(index);
            }

        }

        /// <summary>
        /// ファイル定義情報の保存を行う。
        /// </summary>
        public void SaveFiles()
        {
            if (this.m_folderList != null)
            {
                    saveDefinitionFile();
            }
        }

        /// <summary>
        /// ファイル定義情報の読み込みを行う。
        /// </summary>
        public void ReadFiles()
        {
            if (this.m_folderList != null)
            {
                    readDefinitionFile();
            }
        }

        /// <summary>
        /// フォルダリストに登録された指定対象フォルダアイテムを戻す。<br/>
        /// 指定対象フォルダアイテムがフォルダリストに登録されていない場合はnullを戻す。
        /// </summary>
        /// <param name="i_folderName">対象フォルダパス。</param>
        /// <returns>対象フォルダアイテム。</returns>
        public CDtAutoExecutionFolderItem GetFolderItem(string i_folderName)
        {
            CDtAutoExecutionFolderItem ret = null;
            // Linear scan in list order that returns the first folder whose path matches ignoring
            // case, or null.
            foreach (CDtAutoExecutionFolderItem item in this.m_folderList)
            {
                if (item.FolderPath.Equals(i_folderName, StringComparison.OrdinalIgnoreCase))
                {
                    ret = item;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// ファイル定義情報の保存を行う。
        /// </summary>
        private void saveDefinitionFile()
        {
            try
            {
                // A new document is built on every save, so the file holds exactly the current
                // list, not a merge with the old file.
                XmlDocument xmlDoc = new XmlDocument();

                //Xml出力するにあたって宣言部を記載する
                XmlDeclaration xmldecl;
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDoc.AppendChild(xmldecl);


                //ルートノードの記載
                XmlElement rootNode = xmlDoc.CreateElement(XML_ROOTNODE_AUTOEXECUTIONFILELIST);
                xmlDoc.AppendChild(rootNode);

                //フォルダリストノードの記載
                XmlElement folderListNode = xmlDoc.CreateElement(XML_NODE_FOLDERLIST);
                rootNode.AppendChild(folderListNode);
                
                //フォルダリストの情報を書き出し
                foreach (CDtAutoExecutionFolderItem item in this.m_folderList)
                {
                    //フォルダリスト＜フォルダアイテムノードの記載
                    XmlElement folderItemNode = xmlDoc.CreateElement(XML_NODE_FOLDERITEM);
                    folderListNode.AppendChild(folderItemNode);

                    //フォルダリスト＜フォルダアイテム＜フォルダパスノード記載
                    XmlElement folderPath = xmlDoc.CreateElement(XML_NODE_FOLDERPATH);
                    folderPath.InnerText = item.FolderPath;
                    folderItemNode.AppendChild(folderPath);

                    //フォルダリスト＜フォルダアイテム＜ファイルアイテムノードの記載
                    XmlElement fileItemListNode = xmlDoc.CreateElement(XML_NODE_FILEITEMLIST);
                    folderItemNode.AppendChild(fileItemListNode);
                    
                    foreach (CDtAutoExecutionFileItem childItem in item.FileItemList)
                    {
                        //フォルダリスト＜フォルダアイテム＜ファイルアイテム＜ファイルアイテムノードの記載
                        XmlElement fileItemNode = xmlDoc.CreateElement(XML_NODE_FILEITEM);
                        fileItemListNode.AppendChild(fileItemNode);

                        //フォルダリスト＜フォルダアイテム＜ファイルアイテム＜ファイルアイテム＜ファイル名ノードの記載
                        XmlElement fileNameNode = xmlDoc.CreateElement(XML_NODE_FILENAME);
                        fileNameNode.InnerText = childItem.FileName;
                        fileItemNode.AppendChild(fileNameNode);

                        //フォルダリスト＜フォルダアイテム＜ファイルアイテム＜ファイルアイテム＜ロケーションノードの記載
                        XmlElement locationNode = xmlDoc.CreateElement(XML_NODE_LOCATION);
                        locationNode.InnerText = childItem.Location;
                        fileItemNode.AppendChild(locationNode);

                        //フォルダリスト＜フォルダアイテム＜ファイルアイテム＜ファイルアイテム＜AE抽出状況ノードの記載
                        XmlElement autoExecutionTaskStatusNode = xmlDoc.CreateElement(XML_NODE_AUTOEXECUTIONTASKSTATUS);
                        // The status is written as its enum name, which readDefinitionFile turns
                        // back with Enum.TryParse.
                        autoExecutionTaskStatusNode.InnerText = childItem.AutoExecutionTaskStatus.ToString();
                        fileItemNode.AppendChild(autoExecutionTaskStatusNode);

                        //フォルダリスト＜フォルダアイテム＜ファイルアイテム＜ファイルアイテム＜AE実行結果ノードの記載
                        XmlElement executionResultNode = xmlDoc.CreateElement(XML_NODE_EXECUTIONRESULT);
                        fileItemNode.AppendChild(executionResultNode);

                        //フォルダリスト＜フォルダアイテム＜ファイルアイテム＜ファイルアイテム＜AE実行結果＜AE抽出日時ノードの記載
                        XmlElement executionDateNode = xmlDoc.CreateElement(XML_NODE_EXECUTIONTIME);
                        // Each item needs a non-null ExecutionResult here; a null one throws, the
                        // catch below logs it, and nothing is written. The time uses the invariant
                        // culture, matching the invariant parse on load, so it reads back the same
                        // under any user culture.
                        executionDateNode.InnerText = childItem.ExecutionResult.ExecutionTime.ToString(CultureInfo.InvariantCulture);
                        executionResultNode.AppendChild(executionDateNode);

                        // フォルダリスト＜フォルダアイテム＜ファイルアイテム＜ファイルアイテム＜AE実行結果＜AE抽出結果詳細ノードの記載
                        XmlElement detailNode = xmlDoc.CreateElement(XML_NODE_DETAIL);
                        detailNode.InnerText = childItem.ExecutionResult.Detail;
                        executionResultNode.AppendChild(detailNode);

                        // フォルダリスト＜フォルダアイテム＜ファイルアイテム＜ファイルアイテム＜AE実行結果＜AE実行保存場所ノードの記載
                        XmlElement savedPathNode = xmlDoc.CreateElement(XML_NODE_SAVEDPATH);
                        savedPathNode.InnerText = childItem.ExecutionResult.SavedPath;
                        executionResultNode.AppendChild(savedPathNode);
                    }

                }

                // XmlDocument.InnerText joins only the text of all nodes, without element names,
                // so this compares text content alone. An empty stored value forces the write,
                // which covers the first save and a list with no text at all. Reading does not set
                // this field, so the first save after loading always writes.
                if (string.IsNullOrEmpty(m_previousWritingData) || (!(m_previousWritingData.Equals(xmlDoc.InnerText, StringComparison.Ordinal))))
                {
                    m_xmlDocAccessor.XMLSave(FILE_DEFINITION_FULLPATH, xmlDoc);
                    // Set only after XMLSave returns, so a failed write keeps the old text and the
                    // next save tries again.
                    m_previousWritingData = xmlDoc.InnerText;
                }

            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);

                // Only an exception whose type is exactly OutOfMemoryException is rethrown.
                // Derived types and all other errors are logged and swallowed, so callers of
                // SaveFiles see no failure.
                if (e.GetType().Equals(typeof(OutOfMemoryException)))
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// ファイル定義情報の読み込みを行う。
        /// </summary>
        private void readDefinitionFile()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Fills the document from the list file; this method has no catch, so errors reach the
            // caller.
            CIwFile.Load(ref xmlDoc, FILE_DEFINITION_FULLPATH);

            //フォルダカテゴリのノードを巡回する
            foreach (XmlNode folderNode in xmlDoc.DocumentElement.GetElementsByTagName(XML_NODE_FOLDERITEM))
            {
                // Each FolderItem element found anywhere below the root, not only directly under
                // FolderList, becomes one folder.
                CDtAutoExecutionFolderItem folderItem = new CDtAutoExecutionFolderItem();

                XmlNode folderPathNode = folderNode.SelectSingleNode(XML_NODE_FOLDERPATH);
                XmlNode fileItemList = folderNode.SelectSingleNode(XML_NODE_FILEITEMLIST);

                // A folder lacking a FolderPath or a FileItemList child is skipped entirely. A
                // folder with an empty FileItemList is kept with no items.
                if (folderPathNode != null && fileItemList != null)
                {
                    //フォルダパスを取得する
                    string folderPath = folderPathNode.InnerText;
                    // Repeated paths in the file are all loaded, and GetFolderItem later finds
                    // only the first of them.
                    folderItem.FolderPath = folderPath;
                    
                    //スキャンファイルリストの情報を取得する
                    foreach (XmlNode node in fileItemList.SelectNodes(XML_NODE_FILEITEM))
                    {
                        CDtAutoExecutionFileItem fileitem = new CDtAutoExecutionFileItem();

                        //ファイル名
                        XmlNode fileNameNode = node.SelectSingleNode(XML_NODE_FILENAME);
                        // A missing FileName or Location node leaves the value null rather than
                        // empty.
                        fileitem.FileName = fileNameNode?.InnerText;

                        //ロケーション
                        XmlNode locationNode = node.SelectSingleNode(XML_NODE_LOCATION);
                        fileitem.Location = locationNode?.InnerText;

                        //スキャンタスク状況
                        XmlNode autoExecutionTaskStatusNode = node.SelectSingleNode(XML_NODE_AUTOEXECUTIONTASKSTATUS);
                        var status = DtAutoExecutionTaskStatus.NotTarget;
                        // This TryParse is case-sensitive and also accepts numeric text. TryParse
                        // overwrites the NotTarget start value, so on failure the property is not
                        // assigned and keeps its default.
                        if (Enum.TryParse(autoExecutionTaskStatusNode?.InnerText, out status))
                        {
                            fileitem.AutoExecutionTaskStatus = status;
                        }

                        //スキャン実行結果
                        var autoExecutionResult = new CDtAutoExecutionResult();
                        // A result object is made for every item, so loaded items always have a
                        // non-null ExecutionResult. Without an ExecutionResult node it keeps
                        // MinValue and empty strings.
                        XmlNode autoExecutionResultNode = node.SelectSingleNode(XML_NODE_EXECUTIONRESULT);

                        // スキャン実行結果 -> 実行時刻を取得
                        if (autoExecutionResultNode != null)
                        {
                            var executionTime = DateTime.MinValue;
                            // Missing or unparsable time text leaves ExecutionTime at
                            // DateTime.MinValue.
                            if (DateTime.TryParse(autoExecutionResultNode.SelectSingleNode(XML_NODE_EXECUTIONTIME)?.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.None, out executionTime))
                            {
                                autoExecutionResult.ExecutionTime = executionTime;
                            }

                            // スキャン実行結果 -> 詳細を取得
                            XmlNode detailNode = autoExecutionResultNode.SelectSingleNode(XML_NODE_DETAIL);
                            // When the result node exists but Detail or SavedPath is missing, the
                            // value becomes null, replacing the constructor's empty string.
                            autoExecutionResult.Detail = detailNode?.InnerText;

                            // スキャン実行結果 -> 場所を取得
                            XmlNode savedPathNode = autoExecutionResultNode.SelectSingleNode(XML_NODE_SAVEDPATH);
                            autoExecutionResult.SavedPath = savedPathNode?.InnerText;
                        }

                        fileitem.ExecutionResult = autoExecutionResult;
                        folderItem.AddFileItem(fileitem);
                    }

                    //フォルダリストにフォルダアイテムを追加する
                    m_folderList.Add(folderItem);
                }
            }
        }

        /// <summary>
        /// 引数に指定されたフォルダアイテムに対し、フォルダリストに登録されたインデックス情報を戻す。<br/>
        /// 対象のフォルダアイトムがフォルダリストに登録されていない場合は－１を戻す。
        /// </summary>
        /// <param name="i_folderItem"></param>
        /// <returns></returns>
        private int GetIndex(CDtAutoExecutionFolderItem i_folderItem)
        {
            // A null folder item gives -1; otherwise the position of the first folder with the
            // same path, ignoring case.
            if (i_folderItem != null)
            {
                int count = 0;
                foreach (CDtAutoExecutionFolderItem item in this.m_folderList)
                {
                    if (item.FolderPath.Equals(i_folderItem.FolderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        return count;
                    }
                    count++;
                }
            }
            // フォルダリストに該当するフォルダアイテムがない場合は-1を戻す。
            return -1;
        }
    }
}
