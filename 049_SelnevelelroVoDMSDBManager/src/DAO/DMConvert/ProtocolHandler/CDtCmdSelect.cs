/*
 * Reads a single file's or folder's stored metadata from the DBManager database and copies it into
 * the requested properties of the caller's item. SetParam must be called first. ExecuteInnerTran
 * then runs four reusable sub-selects (document, folder, thumbnail, user index) on the same
 * connection. Each sub-select gets the same OutParam as its parameters and writes its results into
 * it. For files, the stored row is checked against the item's created time, modified time and
 * size, and a stale row is not applied. Whatever survives is written back into the item's own
 * property objects, and the resulting ExtendedInfoState is returned.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;

using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.DMS.DBManager.Utility;
using Selnevel.elroVo.Common.Data;
using System.IO;
using System.Reflection;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler
{
    /// <summary>
    /// パス指定でDocument, Thumbnailの存在チェックとExtenedProperty, Thumbnailを取得する。
    /// </summary>
    /// <remarks>Src/Core/WinForms/SG_DeviceSide/Src/DBManager/LibraryAdapter/Select/CDtCmdSelect.cs</remarks>
    public class CDtCmdSelect : AbstractDaoSql<CDtCmdSelect.Param, CDtCmdSelect.OutParam>
    {
        /// <summary>
        /// Static logger shared by every instance, under the same category name that
        /// CDtCustomDBManager uses.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger( "DMS.DBM" );

        /// <summary>
        /// The four sub-commands are created once per instance and rebound to the current
        /// connection each time they run. So one CDtCmdSelect should not execute on two threads at
        /// once.
        /// </summary>
        private CDtSelectFolder m_selectFolder = new CDtSelectFolder();
        private CDtSelectDoc m_selectDoc = new CDtSelectDoc();
        private CDtSelectThumbnail m_selectThumbnail = new CDtSelectThumbnail();
        private CDtSelectUserIndex m_selectUserIndex = new CDtSelectUserIndex( );

        /// <summary>Frameworkの基本プロパティからDB列名への変換リスト</summary>
        private static readonly Dictionary<string, string> s_basePropDbNameTable = new Dictionary<string, string>() 
        {
            { "Selnevel.elroVo.FileLeafName",    CDtCreateDocTable.Columns.FileLeafName.ToString() },
            { "Selnevel.elroVo.Name",            CDtCreateDocTable.Columns.Name.ToString() },
            { "Selnevel.elroVo.FileExtension",   CDtCreateDocTable.Columns.FileExtension.ToString() },
            { "Selnevel.elroVo.FileSize",        CDtCreateDocTable.Columns.FileSize.ToString() },
            { "Selnevel.elroVo.Created",         CDtCreateDocTable.Columns.Created.ToString() },
            { "Selnevel.elroVo.Modified",        CDtCreateDocTable.Columns.Modified.ToString() }
        };

        /// <summary>HFLA DBManagerで扱うExtendedPropカラム名のリスト</summary>
        private static readonly Dictionary<string, string> s_extPropDbNameTable = new Dictionary<string, string>()
        {
            { "Selnevel.elroVo.HasAnnotation",       CDtCreateDocTable.Columns.HasAnnotation.ToString() },
            { "Selnevel.elroVo.TotalPages",          CDtCreateDocTable.Columns.TotalPages.ToString() },
            { "Selnevel.elroVo.HasMemo",             CDtCreateDocTable.Columns.HasMemo.ToString() },
            { "Selnevel.elroVo.Memo",                CDtCreateDocTable.Columns.Memo.ToString() },
            { "Selnevel.elroVo.MemoColor",           CDtCreateDocTable.Columns.MemoColor.ToString() },
            { "Selnevel.elroVo.ConvertCategory1",    CDtCreateDocTable.Columns.ConvertCategory1.ToString() },
            { "Selnevel.elroVo.ConvertCategory2",    CDtCreateDocTable.Columns.ConvertCategory2.ToString() },
            { "Selnevel.elroVo.ConvertCategory3",    CDtCreateDocTable.Columns.ConvertCategory3.ToString() },
            { "Selnevel.elroVo.ConvertTag",          CDtCreateDocTable.Columns.ConvertTag.ToString() },
            { "Selnevel.elroVo.ConvertAuthor",       CDtCreateDocTable.Columns.ConvertAuthor.ToString() },
            { "Selnevel.elroVo.ConvertComment",      CDtCreateDocTable.Columns.ConvertComment.ToString() },
            { "Selnevel.elroVo.FolderColor",         CDtCreateFolderTable.Columns.FolderColor.ToString() }
        };

        // ----------------------------------------------------------------------
        // public
        // ----------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCmdSelect() : base( false )
        {
        }

        // ----------------------------------------------------------------------
        // internal
        // ----------------------------------------------------------------------

        /// <summary>FWの基本プロパティからDB列名を取得する</summary>
        /// <param name="i_property">[I ]FWプロパティ</param>
        /// <returns>DB列名</returns>
        internal static string GetColumnFromBaseProperty( CDtItemProperty i_property )
        {
            // TryGetValue sets ret to null when the key is missing, so unmapped properties come
            // back as null rather than throwing. A null Item makes TryGetValue throw
            // ArgumentNullException.
            string ret = null;
            s_basePropDbNameTable.TryGetValue( i_property.Item, out ret );

            return ret;
        }

        /// <summary>フォルダの拡張プロパティからDB列名を取得する</summary>
        /// <param name="i_property">[I ]FWプロパティ</param>
        /// <returns>DB列名</returns>
        internal static string GetColumnFromExtProperty( CDtItemProperty i_property )
        {
            // Same lookup as GetColumnFromBaseProperty, but against the extended table, so
            // FolderColor and the document-level extended columns resolve here.
            string ret = null;
            s_extPropDbNameTable.TryGetValue( i_property.Item, out ret );

            return ret;
        }

        /// <summary>
        /// プロパティがDBM管理テーブルにあるかを返す。
        /// </summary>
        /// <param name="i_property">[I ]FWプロパティ</param>
        /// <returns>プロパティリストの（DBMの）テーブル列挙にあるとき:true, ないとき:false</returns>
        /// <remarks>Src/Core/WinForms/SG_DeviceSide/Src/DBManager/Utility/CDtDaoUtility.cs</remarks>
        internal static bool ContainsDBColumnTable( CDtItemProperty i_property )
        {
             // Only the extended table is checked, so a base property such as FileSize returns
             // false here.
             return s_extPropDbNameTable.ContainsKey( i_property.Item );
        }

        /// <summary>
        /// IDbCommandのパラメータコレクションを生成する。
        /// </summary>
        /// <returns>パラメータのリスト</returns>
        protected override CDtCmdSelect.Param NewParameters()
        {
            // Returns an empty Param; SetParam fills its three members before execution.
            return new CDtCmdSelect.Param( );
        }

        /// <summary>CDtCmdSelect.Param</summary>
        public class Param
        {
            /// <summary>[I  ]要求の出力項目名</summary>
            internal CDtItem Item { get; set; }
            /// <summary>[I  ]要求のサムネイル</summary>
            internal CDtThumbnailsRequest ThumbnailsRequest { get; set; }
            /// <summary>[I  ]ユーザインデックスのプロパティ定義。</summary>
            internal CDtCabinetItemPropertyDefinition ItemPropertyDefinition { get; set; }
            /// <summary>コンストラクタ</summary>
            public Param( ) { }
        }

        /// <summary>列挙パラメータ</summary>
        public void SetParam( CDtItem i_item, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition )
        {
            // ExecuteInnerTran reads Item without a null check, so a non-null item must be set
            // here before the command runs. ThumbnailsRequest and ItemPropertyDefinition may be
            // null.
            this.Parameters.Item = i_item;
            this.Parameters.ThumbnailsRequest = i_thumbnailsRequest;
            this.Parameters.ItemPropertyDefinition = i_itemPropertyDefinition;
        }

        /// <summary>
        /// DBからアイテムの拡張情報を取得し、アイテムに設定する。
        /// </summary>
        /// <param name="con">[I ]DB接続</param>
        /// <returns>取得結果</returns>
        protected internal override CDtCmdSelect.OutParam ExecuteInnerTran( DbConnection con )
        {
            // Logs "null" instead of the database name when no connection was passed.
            s_logger.LogLocalFunctionStart( MethodBase.GetCurrentMethod().Name, "{0} - DbConnection : {1}", this.GetType().Name, con != null ? this.DbName : "null" );
            // State starts as None, so every early return below reports None unless a sub-select
            // changed it.
            CDtCmdSelect.OutParam data = new CDtCmdSelect.OutParam();
            data.ExtendedInfoState = DtExtendedInfoState.None;
            // Path is set before any sub-select runs, because data itself is handed to them as
            // their parameter object.
            data.Path = this.Parameters.Item.EncodedAbsLocation;

            // Only files have a document row and a staleness check. Folders skip straight to the
            // property dictionary.
            if( this.Parameters.Item.FileType == DtItemType.FILE )
            {
                // With no document row, nothing is copied into the item.
                if( !setDoc( con, data ) )
                {
                    s_logger.LogWarning( "Failed Extended overwrite. original state = {0}", data.ExtendedInfoState );
                    return data;
                }
                // If the item on disk differs from the stored row, the stored metadata is outdated
                // and is not applied.
                if( modifiedItem( this.Parameters.Item, data ) )
                {
                    return data;
                }
            }

            // Keys are property names, e.g. "Selnevel.elroVo.Memo". A duplicate name in
            // ExtendProperties makes Add throw ArgumentException.
            Dictionary<string, CDtItemProperty> reqExtProp = new Dictionary<string, CDtItemProperty>();
            foreach( CDtItemProperty property in this.Parameters.Item.ExtendProperties )
            {
                reqExtProp.Add( property.Item, property );
            }

            if( this.Parameters.Item.FileType == DtItemType.FOLDER )
            {
                // The folder table is only queried when FolderColor is requested. Otherwise a
                // folder returns with state None and no values.
                if( reqExtProp.ContainsKey( "Selnevel.elroVo.FolderColor" ) )
                {
                    setFolder( con, reqExtProp, data );
                }
            }
            else if( this.Parameters.Item.FileType == DtItemType.FILE )
            {
                // The source and destination are the same dictionary. Column-keyed values read by
                // the document select gain copies keyed by property name.
                setExtendProperties( data.ExtendProperties, reqExtProp, data );
                // Unless the stored state includes ExtendedCompleted, the method returns before
                // thumbnails, user indexes or any write-back. The values gathered at 176 stay in
                // data and are never applied to the item.
                if( !data.ExtendedInfoState.HasFlag( DtExtendedInfoState.ExtendedCompleted ) )
                {
                    s_logger.LogComment( LogLevel.CONFIG, " This state is not use DBData." );
                    return data;
                }
                // Whether thumbnails come from the database depends on the file extension and the
                // stored state. The thumbnail request is consulted only after that.
                if( CDtDbmUtility.UseThumbnailsFromDBM( ( this.Parameters.Item as CDtFileItem ).FileExtension, data.ExtendedInfoState ) )
                {
                    setThumbnail( con, this.Parameters.ThumbnailsRequest, data );
                }
                setUserIndex( con, reqExtProp, data );
            }

            // Reached for folders and for files whose state is complete. Writes thumbnails,
            // extended properties and user indexes into the item in place.
            setExtensionData( this.Parameters.Item, data, reqExtProp, this.Parameters.ItemPropertyDefinition );
            return data;
        }

        /// <summary>アイテムがDBの情報から更新されているか</summary>
        /// <param name="i_item">[I ]アイテム</param>
        /// <param name="i_db">[I ]DBの情報</param>
        /// <returns>更新されているとき:true</returns>
        private static bool modifiedItem( CDtItem i_item, CDtCmdSelect.OutParam i_db )
        {
            // Both times are FILETIME UTC ticks (100 ns since 1601), the same unit as the stored
            // Created and Modified columns, so they compare directly.
            long created = i_item.Created.ToFileTimeUtc();
            long modified = i_item.Modified.ToFileTimeUtc();
            long fileSize = i_item.FileSize;
            // Any single difference counts. For example, equal times but a size of 2048 on disk
            // against 1024 stored gives true.
            bool result = created != i_db.Created || modified != i_db.Modified || fileSize != i_db.FileSize;
            if( result )
            {
                s_logger.LogWarning( "Db data is old. Item:DB[Created={0}:{3},Modified={1}:{4},FileSize={2}:{5}]", created, modified, fileSize, i_db.Created, i_db.Modified, i_db.FileSize );
            }
            return result;
        }

        /// <summary>フォルダ情報を取得する</summary>
        private void setFolder( DbConnection con, Dictionary<string, CDtItemProperty> i_reqExtProp, CDtCmdSelect.OutParam io_data )
        {
            // The folder select writes FolderColor and related values into io_data, because
            // io_data is its parameter object.
            bool found;
            CDtSelectFolder selectFolder = m_selectFolder;
            using( InternalConnectedCmd( con, selectFolder ) )
            {
                selectFolder.Parameters = io_data;
                found = InternalExecuteParam( selectFolder );
            }
            // When no folder row exists, the state stays as it was and no properties are set.
            if( !found )
            {
                return;
            }
            setExtendProperties( io_data.ExtendProperties, i_reqExtProp, io_data );
            // Assigned rather than combined with a flag, so a found folder always reports exactly
            // Folder.
            io_data.ExtendedInfoState = DtExtendedInfoState.Folder;
        }

        /// <summary>文書情報を取得する</summary>
        private bool setDoc( DbConnection con, CDtCmdSelect.OutParam io_data )
        {
            // Returns whether the document select found a row. The row's values land directly in
            // io_data.
            bool found;
            CDtSelectDoc selectDoc = m_selectDoc;
            using( InternalConnectedCmd( con, selectDoc ) )
            {
                selectDoc.Parameters = io_data;
                found = InternalExecuteParam( selectDoc );
            }
            return found;
        }

        /// <summary>要求された拡張プロパティの値をDBの値から設定する</summary>
        private static void setExtendProperties( Dictionary<string, object> i_dbExtendProperties, Dictionary<string, CDtItemProperty> i_reqExtProp, CDtCmdSelect.OutParam io_data )
        {
            // Only requested properties that map to an extended column and have a stored value are
            // copied. Base properties such as FileSize never pass this test.
            foreach( CDtItemProperty property in i_reqExtProp.Values )
            {
                string column = null;
                object value = null;
                if( s_extPropDbNameTable.TryGetValue( property.Item, out column ) && i_dbExtendProperties.TryGetValue( column, out value ) )
                {
                    // Add throws ArgumentException if io_data.ExtendProperties already holds this
                    // property name.
                    io_data.ExtendProperties.Add( property.Item, value );
                }
            }
        }

        /// <summary>要求されたサムネイルを取得する</summary>
        private void setThumbnail( DbConnection con, CDtThumbnailsRequest i_thumbnailsRequest, CDtCmdSelect.OutParam io_data )
        {
            // No request means no thumbnail queries at all.
            if( i_thumbnailsRequest == null )
            {
                return;
            }
            // Each requested size is a separate query against the thumbnail table.
            if( i_thumbnailsRequest.Thumbnails_L )
            {
                io_data.ThumbnailL = getThumbnail( con, io_data, 'L' );
            }
            if( i_thumbnailsRequest.Thumbnails_M )
            {
                io_data.ThumbnailM = getThumbnail( con, io_data, 'M' );
            }
            if( i_thumbnailsRequest.Thumbnails_S )
            {
                io_data.ThumbnailS = getThumbnail( con, io_data, 'S' );
            }
        }

        /// <summary>指定サイズのサムネイルを取得する</summary>
        private CDtThumbnail getThumbnail( DbConnection con, CDtCmdSelect.OutParam io_data, char i_size )
        {
            // io_data.Thumbnail is one scratch buffer shared by all sizes, so each result is
            // converted straight after its own query, before the next size is selected.
            CDtSelectThumbnail selectThumbnail = m_selectThumbnail;
            using( InternalConnectedCmd( con, selectThumbnail ) )
            {
                // Size tells the thumbnail select which row to read: 'L', 'M' or 'S'.
                io_data.Size = i_size;
                selectThumbnail.Parameters = io_data;
                InternalExecuteParam( selectThumbnail );
            }
            // A null buffer after the query yields null, and setExtensionData then skips that
            // size.
            if( io_data.Thumbnail == null )
            {
                return null;
            }
            // The raw bytes become an image object, so the item receives an image rather than a
            // byte array.
            CDtThumbnail thumbnail = new CDtThumbnail() { Thumbnail = CDtThumbnailUtility.ByteArrayToImageSource( io_data.Thumbnail ) };
            CDtThumbnailUtility.TryFreeze( thumbnail.Thumbnail );
            return thumbnail;
        }

        /// <summary>要求されたユーザインデックスを取得する</summary>
        private void setUserIndex( DbConnection con, Dictionary<string, CDtItemProperty> i_reqExtProp, CDtCmdSelect.OutParam io_data )
        {
            // The select fills io_data.UserIndexes with every stored index for the document.
            CDtSelectUserIndex selectUserIndex = m_selectUserIndex;
            using( InternalConnectedCmd( con, selectUserIndex ) )
            {
                selectUserIndex.Parameters = io_data;
                InternalExecuteParam( selectUserIndex );
            }
            // The stored indexes are narrowed to requested names. For example, stored {A, B, C}
            // with requests A and X leaves {A}. A null or empty result is left untouched.
            if( io_data.UserIndexes != null && io_data.UserIndexes.Count != 0 )
            {
                Dictionary<string, object> userIndexes = new Dictionary<string, object>();
                foreach( KeyValuePair<string, CDtItemProperty> request in i_reqExtProp )
                {
                    object value;
                    if( io_data.UserIndexes.TryGetValue( request.Key, out value ) )
                    {
                        userIndexes.Add( request.Key, value );
                    }
                }
                io_data.UserIndexes = userIndexes;
            }
        }

        /// <summary>取得した情報をアイテムに設定する</summary>
        private static void setExtensionData( CDtItem io_item, CDtCmdSelect.OutParam io_data, Dictionary<string, CDtItemProperty> i_reqExtProp, CDtCabinetItemPropertyDefinition i_propertyDefinition )
        {
            // Thumbnails are stored as item properties under fixed names. Only the sizes actually
            // fetched are set.
            if( io_data.ThumbnailL != null )
            {
                CDtDbmUtility.SetItemBasicProperties( io_item, io_data.ThumbnailL, "Selnevel.elroVo.ThumbnailL", i_propertyDefinition );
            }
            if( io_data.ThumbnailM != null )
            {
                CDtDbmUtility.SetItemBasicProperties( io_item, io_data.ThumbnailM, "Selnevel.elroVo.ThumbnailM", i_propertyDefinition );
            }
            if( io_data.ThumbnailS != null )
            {
                CDtDbmUtility.SetItemBasicProperties( io_item, io_data.ThumbnailS, "Selnevel.elroVo.ThumbnailS", i_propertyDefinition );
            }
            // Values are written into the CDtItemProperty objects taken from the item's own
            // ExtendProperties, so the item changes in place. Column-keyed entries find no match
            // and are ignored.
            if( io_data.ExtendProperties != null && io_data.ExtendProperties.Count > 0 )
            {
                foreach( KeyValuePair<string, object> extendProperty in io_data.ExtendProperties )
                {
                    CDtItemProperty property;
                    if( i_reqExtProp.TryGetValue( extendProperty.Key, out property ) )
                    {
                        property.Value = extendProperty.Value;
                    }
                }
            }
            // User index values are applied the same way and, being applied second, win over an
            // extended value with the same name.
            if( io_data.UserIndexes != null && io_data.UserIndexes.Count > 0 )
            {
                foreach( KeyValuePair<string, object> userIndex in io_data.UserIndexes )
                {
                    CDtItemProperty property;
                    if( i_reqExtProp.TryGetValue( userIndex.Key, out property ) )
                    {
                        property.Value = userIndex.Value;
                    }
                }
            }
        }

        /// <summary>CDtCmdSelect.OutParam</summary>
        public class OutParam 
        {
            /// <summary>[  O]パス名</summary>
            public string Path { get; set; }
            /// <summary>[  O]外部ID</summary>
            internal Int64? DocumentId { get; set; }
            /// <summary>[  O]ファイル属性</summary>
            internal Int32 FileAttributes { get; set; }
            /// <summary>[  O]文書のバイト数[byte]</summary>
            internal Int64 FileSize { get; set; }
            /// <summary>[  O]作成日付FILETIME UTC</summary>
            internal Int64 Created { get; set; }
            /// <summary>[  O]更新日付FILETIME UTC</summary>
            internal Int64 Modified { get; set; }
            /// <summary>[  O]拡張情報取得状態</summary>
            public DtExtendedInfoState ExtendedInfoState { get; set; }
            /// <summary>[  O]注釈属性</summary>
            internal bool? HasAnnotation { get; set; }
            /// <summary>[  O]ページ数</summary>
            internal Int64? TotalPages { get; set; }
            /// <summary>[  O]メモ属性</summary>
            internal bool? HasMemo { get; set; }
            /// <summary>[  O]メモ文字列</summary>
            internal string Memo { get; set; }
            /// <summary>[  O]メモ色</summary>
            internal Color? MemoColor { get; set; }
            /// <summary>[  O]分類1</summary>
            internal string ConvertCategory1 { get; set; }
            /// <summary>[  O]分類2</summary>
            internal string ConvertCategory2 { get; set; }
            /// <summary>[  O]分類3</summary>
            internal string ConvertCategory3 { get; set; }
            /// <summary>[  O]キーワード</summary>
            internal string ConvertTag { get; set; }
            /// <summary>[  O]著者</summary>
            internal string ConvertAuthor { get; set; }
            /// <summary>[  O]コメント</summary>
            internal string ConvertComment { get; set; }
            /// <summary>[  O]フォルダの色</summary>
            internal Color? FolderColor { get; set; }
            /// <summary>サムネイルサイズ</summary>
            /// <remarks>取得するサイズを指定する必要がある</remarks>
            internal Char Size { get; set; }
            /// <summary>[  O]サムネイル (バイナリ)</summary>
            internal byte[] Thumbnail { get; set; }
            /// <summary>[  O]サムネイル</summary>
            internal CDtThumbnail ThumbnailL { get; set; }
            /// <summary>[  O]サムネイル</summary>
            internal CDtThumbnail ThumbnailM { get; set; }
            /// <summary>[  O]サムネイル</summary>
            internal CDtThumbnail ThumbnailS { get; set; }
            /// <summary>注釈</summary>
            internal IList<string> Annotations { get; set; }

            /// <summary>DBManager固有の拡張プロパティ</summary>
            /// <remarks>キーには、CDtItemPropertyName.Instance.FileLeafName等のプロパティ名称が入る</remarks>
            internal Dictionary<string, object> ExtendProperties { get; set; }
            /// <summary>ユーザインデックス</summary>
            internal Dictionary<string, object> UserIndexes { get; set; }
        }
    }
}
