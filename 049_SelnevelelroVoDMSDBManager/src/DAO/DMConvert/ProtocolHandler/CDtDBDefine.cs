/*
 * Holds the table and column names used for database access as internal string constants, grouped
 * by table, plus one long constant. Being const, each value is copied into the calling code when
 * that code is compiled, so a changed value takes effect only after the callers are rebuilt too.
 */
using System;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler
{
    /// <summary>
    /// DBのテーブル情報クラス
    /// </summary>
    public static class CDtDBDefine
    {
        #region テーブル名 - CW
        /// <summary>
        /// The table names are plain strings, so the SQL built from them depends on these exact
        /// spellings, including any spaces inside the quotes.
        /// </summary>
        internal const string TABLE_NAME_DOCUMET           = "Document";
        internal const string TABLE_NAME_FOLDER            = "Folder ";
        internal const string TABLE_NAME_ANNOTATION        = "Annotation";
        internal const string TABLE_NAME_THUMBNAIL         = "Thumbnail";
        internal const string TABLE_NAME_USER_INDEX        = "UserIndex";
        #endregion

        #region キーカラムの値をご指定する DocumentId - CW
        //内部データ
        internal const long KEY_COLUMN_SPECIFIC_DOCUMENTID = -1;
        #endregion



        #region カラム名（Folderテーブル）CW
        /// <summary>
        /// Only the Folder key column is defined in this region; FolderColor is grouped under the
        /// Annotation table below.
        /// </summary>
        internal const string KEY_COLUMN_FOLDERID = "FolderId";
        #endregion



        #region カラム名（Documentテーブル） - CW
        internal const string KEY_COLUMN_DOCUMENTID = "DocumentId";
        internal const string KEY_COLUMN_FILEEXTENSION = "FileExtension";
        internal const string KEY_COLUMN_ENCODEDABSLOCATION = "EncodedAbsLocation";
        internal const string KEY_COLUMN_FILELEAFNAME = "FileLeafName";
        internal const string KEY_COLUMN_LOCATION = "Location";
        internal const string KEY_COLUMN_MODIFIED = "Modified";
        internal const string KEY_COLUMN_CREATED = "Created";
        /// <summary>
        /// This holds "Annotation", the same string as TABLE_NAME_ANNOTATION and KEY_COLUMN_TEXT,
        /// so one name serves here as both a table and a column.
        /// </summary>
        internal const string KEY_COLUMN_ANNNOTATION = "Annotation";
        internal const string KEY_COLUMN_TOTALPAGES = "TotalPages";
        internal const string KEY_COLUMN_HASANNNOTATION = "HasAnnotation";
        internal const string KEY_COLUMN_NAME = "Name";
        internal const string KEY_COLUMN_FILEATTRIBUTES = "FileAttributes";
        internal const string KEY_COLUMN_FILESIZE = "FileSize";
        /// <summary>
        /// Same string as TABLE_NAME_THUMBNAIL, so the Document table has a column named after the
        /// Thumbnail table.
        /// </summary>
        internal const string KEY_COLUMN_THUMBNAIL = "Thumbnail";
        #endregion

        #region カラム名（Annotationテーブル）CW
        /// <summary>
        /// The value equals KEY_COLUMN_ANNNOTATION, but the two are separate constants; editing one
        /// does not change the other.
        /// </summary>
        internal const string KEY_COLUMN_TEXT = "Annotation";        
        internal const string KEY_COLUMN_HASMEMO = "HasMemo";
        internal const string KEY_COLUMN_MEMO = "Memo";
        internal const string KEY_COLUMN_MEMOCOLOR = "MemoColor";
        internal const string KEY_COLUMN_CONVERTCATEGORY1 = "ConvertCategory1";
        internal const string KEY_COLUMN_CONVERTCATEGORY2 = "ConvertCategory2";
        internal const string KEY_COLUMN_CONVERTCATEGORY3 = "ConvertCategory3";
        internal const string KEY_COLUMN_CONVERTTAG = "ConvertTag";
        internal const string KEY_COLUMN_CONVERTAUTHOR = "ConvertAuthor";
        internal const string KEY_COLUMN_CONVERTCOMMENT = "ConvertComment";
        internal const string KEY_COLUMN_FOLDERCOLOR = "FolderColor";
        #endregion

        #region カラム名（Thumbnailテーブル）CW
        /// <summary>
        /// The Thumbnail table's data column, named "Data".
        /// </summary>
        internal const string KEY_COLUMN_DATA              = "Data";
        #endregion

        #region カラム名（UserIndexテーブル） CW
        /// <summary>
        /// Column names for the UserIndex table; each is a single common word.
        /// </summary>
        internal const string KEY_COLUMN_NUM = "Num";
        internal const string KEY_COLUMN_KEY = "Key";
        internal const string KEY_COLUMN_SIZE = "Size";
        internal const string KEY_COLUMN_TYPE = "Type";
        internal const string KEY_COLUMN_VALUE = "Value";
        #endregion
        
        #region その他 CW
        /// <summary>
        /// This column sits under "other" and is not tied here to any one table.
        /// </summary>
        internal const string KEY_COLUMN_EXTENDED_INFO_STATE = "ExtendedInfoState";
        #endregion
    }
}
