/*
 * Holds the details of one imported document as plain settable strings, with no checks on any
 * value.
 */
namespace Selnevel.elroVo.HotFolder.HotFolderManager
{
    /// <summary>
    /// EDI及びWEB発注書取込み結果のクラスです。
    /// </summary>
    public class CDtImportResult
    {
        /// <summary>
        /// 既定のコンストラクタ
        /// </summary>
        public CDtImportResult(string i_documentID, string i_documentName, string i_documentPath, string i_metaDataPath, string i_folderPath, string i_circularComment)
        {
            // Values are stored exactly as passed, nulls included; the completion handler passes a
            // null metadata path when the metadata file path was empty, and gives the document ID
            // already converted to text.
            this.DocumentID = i_documentID;
            this.DocumentName = i_documentName;
            this.DocumentPath = i_documentPath;
            this.MetaDataPath = i_metaDataPath;
            this.FolderPath = i_folderPath;
            this.CircularComment = i_circularComment;
        }

        /// <summary>
        /// 書類ID
        /// </summary>
        public string DocumentID { get; set; }

        /// <summary>
        /// 書類の名称
        /// </summary>
        public string DocumentName { get; set; }
        
        /// <summary>
        /// 書類の格納パス
        /// </summary>
        public string DocumentPath { get; set; }

        /// <summary>
        /// メタデータの格納パス
        /// </summary>
        public string MetaDataPath { get; set; }
        
        /// <summary>
        /// フォルダの格納パス
        /// </summary>
        public string FolderPath { get; set; }

        /// <summary>
        /// 回覧コメント
        /// </summary>
        public string CircularComment { get; set; }
    }
}
