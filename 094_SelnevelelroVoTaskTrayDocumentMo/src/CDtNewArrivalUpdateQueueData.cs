/*
 * Holds one request for the new-arrival update queue: a folder type, an update kind, a folder path
 * and, depending on the constructor, file path lists, document names or a file-item dictionary.
 * Constructors that take file paths or a bare folder path without a folder type mark the entry
 * MonitoringFolder. Those taking a dictionary, document names or only an update kind mark it
 * MyTray and use the working folder path. Two further constructors take the folder type from the
 * caller. Properties only expose the fields, and reference fields a constructor does not set stay
 * null.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor {
    #region 新着ドキュメント監視更新キューデータクラス

    /// <summary>
    /// Instances are created by producers such as the failed-notification window's remove handler
    /// and passed to CDtNewArrivalDataManager.Instance.Enqueue. There are no setters, so the
    /// contents are fixed at construction. List and dictionary arguments are stored by reference,
    /// not copied.
    /// </summary>
    public class CDtNewArrivalUpdateQueueData {
        #region メンバ変数

        /// <summary>
        /// フォルダタイプ
        /// </summary>
        private DtNewArrivalFolderTypes m_folderType;

        /// <summary>
        /// 更新データ区分
        /// </summary>
        private DtNewArrivalUpdateDataTypes m_dataType;

        /// <summary>
        /// ファイルパスリスト
        /// </summary>
        private IList<string> m_filePathList;

        /// <summary>
        /// 旧ファイルパスリスト
        /// </summary>
        private IList<string> m_oldFilePathList;

        /// <summary>
        /// フォルダパス
        /// </summary>
        private string m_folderPath;

        /// <summary>
        /// ドキュメント名
        /// </summary>
        private string m_documentName;

        /// <summary>
        /// 旧ドキュメント名
        /// </summary>
        private string m_oldDocumentName;

        /// <summary>
        /// Set only by the MyTray dictionary constructor, which stores the dictionary as given.
        /// </summary>
        private Dictionary<string, string> m_fileItemDictionary;

        #endregion

        #region プロパティ

        /// <summary>
        /// フォルダタイプ プロパティ
        /// </summary>
        public DtNewArrivalFolderTypes FolderType {
            get {
                return this.m_folderType;
            }
        }

        /// <summary>
        /// 更新データ区分 プロパティ
        /// </summary>
        public DtNewArrivalUpdateDataTypes DataType {
            get {
                return this.m_dataType;
            }
        }

        /// <summary>
        /// フォルダパス プロパティ
        /// </summary>
        public string FolderPath {
            get {
                return this.m_folderPath;
            }
        }

        /// <summary>
        /// ファイルパスリスト プロパティ
        /// </summary>
        public IList<string> FilePathList {
            get {
                return this.m_filePathList;
            }
        }

        /// <summary>
        /// 旧ファイルパスリスト プロパティ
        /// </summary>
        public IList<string> OldFilePathList {
            get {
                return this.m_oldFilePathList;
            }
        }

        /// <summary>
        /// ドキュメント名 プロパティ
        /// </summary>
        public string DocumentName {
            get {
                return this.m_documentName;
            }
        }

        /// <summary>
        /// 旧ドキュメント名 プロパティ
        /// </summary>
        public string OldDocumentName {
            get {
                return this.m_oldDocumentName;
            }
        }

        /// <summary>
        /// Null unless the dictionary constructor was used.
        /// </summary>
        public Dictionary<string, string> FileItemDictionary {
            get {
                return this.m_fileItemDictionary;
            }
        }

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtNewArrivalUpdateQueueData() {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dataType">更新データ区分</param>
        /// <param name="i_filePathList">ファイルパスリスト</param>
        public CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes i_dataType, IList<string> i_filePathList) {

            // The folder path is derived from the first list entry only; later entries do not
            // affect it. A null or empty list, or an empty first entry, leaves FolderPath null.
            this.m_folderType = DtNewArrivalFolderTypes.MonitoringFolder;
            this.m_dataType = i_dataType;
            this.m_filePathList = i_filePathList;
            if (i_filePathList != null && i_filePathList.Count > 0) {
                string filepath = i_filePathList[0];
                if (!string.IsNullOrEmpty(filepath)) {
                    this.m_folderPath = CDtCommonDataUtility.ConvertFileLocationToFolderLocation(filepath);
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_newFilePath">新ファイルパス</param>
        /// <param name="i_oldFilePath">旧ファイルパス</param>
        public CDtNewArrivalUpdateQueueData(string i_newFilePath, string i_oldFilePath) {

            // Used for a rename of a monitored file. The new and old paths each become a
            // one-element list, and the folder comes from the new path; an empty new path leaves
            // FolderPath null.
            this.m_folderType = DtNewArrivalFolderTypes.MonitoringFolder;
            this.m_dataType = DtNewArrivalUpdateDataTypes.UpdateDocumentName;
            this.m_filePathList = new List<string>();
            this.m_filePathList.Add(i_newFilePath);
            this.m_oldFilePathList = new List<string>();
            this.m_oldFilePathList.Add(i_oldFilePath);

            if (!string.IsNullOrEmpty(i_newFilePath)) {
                this.m_folderPath = CDtCommonDataUtility.ConvertFileLocationToFolderLocation(i_newFilePath);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dataType">更新データ区分</param>
        /// <param name="i_folderPath">フォルダパス</param>
        public CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes i_dataType, String i_folderPath) {

            // Used by the notification window to enqueue UnsetFolderMonitoring with the removed
            // item's folder. The path is stored as given, including null.
            this.m_folderType = DtNewArrivalFolderTypes.MonitoringFolder;
            this.m_dataType = i_dataType;
            this.m_folderPath = i_folderPath;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dataType">更新データ区分</param>
        /// <param name="i_fileItemDictionary">ファイル項目ディクショナリ</param>
        public CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes i_dataType, Dictionary<string, string> i_fileItemDictionary) {

            // MyTray entries take the working folder path rather than anything in the dictionary.
            // A null or empty result becomes an empty string, so FolderPath is never null for the
            // three MyTray constructors.
            this.m_folderType = DtNewArrivalFolderTypes.MyTray;
            this.m_dataType = i_dataType;
            this.m_fileItemDictionary = i_fileItemDictionary;
            this.m_folderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
            if (string.IsNullOrEmpty(this.m_folderPath)) {
                this.m_folderPath = string.Empty;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_newDocumentName">新ドキュメント名</param>
        /// <param name="i_oldDocumentName">旧ドキュメント名</param>
        public CDtNewArrivalUpdateQueueData(string i_filePath, string i_newDocumentName, string i_oldDocumentName) {

            // Covers a rename of a MyTray document. The file path becomes a one-element list and
            // both names are kept, while OldFilePathList stays null.
            this.m_folderType = DtNewArrivalFolderTypes.MyTray;
            this.m_dataType = DtNewArrivalUpdateDataTypes.UpdateDocumentName;
            this.m_filePathList = new List<string>();
            this.m_filePathList.Add(i_filePath);
            this.m_documentName = i_newDocumentName;
            this.m_oldDocumentName = i_oldDocumentName;
            this.m_folderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
            if (string.IsNullOrEmpty(this.m_folderPath)) {
                this.m_folderPath = string.Empty;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dataType">更新データ区分</param>
        public CDtNewArrivalUpdateQueueData(DtNewArrivalUpdateDataTypes i_dataType) {

            // Carries only the update kind, with the working folder as FolderPath and no file
            // data.
            this.m_folderType = DtNewArrivalFolderTypes.MyTray;
            this.m_dataType = i_dataType;
            this.m_folderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();
            if (string.IsNullOrEmpty(this.m_folderPath)) {
                this.m_folderPath = string.Empty;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_folderType">フォルダタイプ</param>
        /// <param name="i_dataType">更新データ区分</param>
        /// <param name="i_folderPath">フォルダパス</param>
        public CDtNewArrivalUpdateQueueData(DtNewArrivalFolderTypes i_folderType, DtNewArrivalUpdateDataTypes i_dataType, String i_folderPath) {
            // Lets the caller choose the folder type explicitly; the path is stored unchanged.
            this.m_folderType = i_folderType;
            this.m_dataType = i_dataType;
            this.m_folderPath = i_folderPath;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_folderType">フォルダタイプ</param>
        /// <param name="i_dataType">更新データ区分</param>
        /// <param name="i_filePathList">ファイルパスリスト</param>
        public CDtNewArrivalUpdateQueueData(DtNewArrivalFolderTypes i_folderType, DtNewArrivalUpdateDataTypes i_dataType, IList<string> i_filePathList) {

            // Applies the same first-entry rule as the MonitoringFolder list constructor, but with
            // a folder type chosen by the caller.
            this.m_folderType = i_folderType;
            this.m_dataType = i_dataType;
            this.m_filePathList = i_filePathList;
            if (i_filePathList != null && i_filePathList.Count > 0) {
                string filepath = i_filePathList[0];
                if (!string.IsNullOrEmpty(filepath)) {
                    this.m_folderPath = CDtCommonDataUtility.ConvertFileLocationToFolderLocation(filepath);
                }
            }
        }

        #endregion
    }
    #endregion
}
