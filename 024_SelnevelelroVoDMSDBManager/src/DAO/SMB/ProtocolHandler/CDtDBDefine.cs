/*
 * Holds, as constants, the table names and column names that database code in this namespace uses
 * to build and read queries. The class has no state and no behaviour. The public constants can
 * also be seen outside the assembly, while the internal ones are visible only inside it.
 */
namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB.ProtocolHandler
{
    /// <summary>
    /// DB用のテーブル名・キー名等を定義するクラス
    /// </summary>
    public static class CDtDBDefine
    {
        #region Table 名等の定義

        internal const string TABLE_NAME_DOCUMET = "Document";
        internal const string TABLE_NAME_FOLDER = "Folder ";
        internal const string TABLE_NAME_ANNOTATION = "Annotation";
        internal const string TABLE_NAME_THUMBNAIL = "Thumbnail";

        #endregion

        #region Table 名内のカラム名の定義

        /// <summary>
        /// Unlike its neighbours, this constant is a long and not a column-name string, so it can
        /// only be compared with numeric ids and cannot be put into a column list.
        /// </summary>
        internal const long KEY_COLUMN_SPECIFIC_DOCUMENTID = -1;
        internal const string KEY_COLUMN_FOLDERID = "FolderId";
        internal const string KEY_COLUMN_DOCUMENTID = "DocumentId";
        public const string KEY_COLUMN_FILEEXTENSION = "FileExtension";
        public const string KEY_COLUMN_ENCODEDABSLOCATION = "EncodedAbsLocation";
        public const string KEY_COLUMN_FILELEAFNAME = "FileLeafName";
        internal const string KEY_COLUMN_LOCATION = "Location";
        public const string KEY_COLUMN_MODIFIED = "Modified";
        internal const string KEY_COLUMN_CREATED = "Created";
        /// <summary>
        /// This constant, KEY_COLUMN_TEXT and TABLE_NAME_ANNOTATION all hold the same text
        /// "Annotation", so code that compares keys by value cannot tell these three apart.
        /// </summary>
        public const string KEY_COLUMN_ANNNOTATION = "Annotation";
        internal const string KEY_COLUMN_TOTALPAGES = "TotalPages";
        internal const string KEY_COLUMN_HASANNNOTATION = "HasAnnotation";
        internal const string KEY_COLUMN_NAME = "Name";
        internal const string KEY_COLUMN_FILEATTRIBUTES = "FileAttributes";
        internal const string KEY_COLUMN_FILESIZE = "FileSize";
        internal const string KEY_COLUMN_THUMBNAIL = "Thumbnail";
        internal const string KEY_COLUMN_DATA = "Data";
        internal const string KEY_COLUMN_NUM = "Num";
        internal const string KEY_COLUMN_SIZE = "Size";
        internal const string KEY_COLUMN_TEXT = "Annotation";
        public const string KEY_COLUMN_EXTENDED_INFO_STATE = "ExtendedInfoState";
        internal const string KEY_COLUMN_CRAWL_STATE = "CrawlState";
        /// <summary>
        /// This is an aggregate expression rather than a plain column name, so it fits in a select
        /// list and as the key for reading back a row count.
        /// </summary>
        public const string KEY_COLUMN_COUNT = "Count(*)";

        #endregion
    }
}
