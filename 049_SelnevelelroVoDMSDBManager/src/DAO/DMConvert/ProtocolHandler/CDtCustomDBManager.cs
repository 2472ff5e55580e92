/*
 * Serves one cabinet's database to callers as a set of entry points. Two search methods return the
 * items that match a search, each with its metadata filled in. TryOverwriteItem fills a single
 * item from its stored metadata. Intialize must run first, because every method opens a read-only
 * DAO controller for the library id derived from the cabinet path. All database work takes one
 * instance lock, so calls on the same instance run one at a time. Each call creates and disposes
 * its own controller, and database and null-reference failures are logged and turned into an empty
 * list or a None state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Utility;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.DBManager.Utility;
using System.Reflection;

namespace Selnevel.elroVo.DMS.DBManager.DAO.DMConvert.ProtocolHandler
{
    /// <summary>DMConvert用 DBManagerクラス</summary>
    /// <remarks>Src/Core/WinForms/SG_DeviceSide/Src/DBManager/Domain/CDtCacheManager.cs</remarks>
    public class CDtCustomDBManager : IDisposable
    {
        /// <summary>
        /// Static logger shared with CDtCmdSelect under the same category.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger( "DMS.DBM" );

        /// <summary>排他ロック取得オブジェクト</summary>
        private object lockObjOfDBAccess = new object();

        /// <summary>キャビネットパス</summary>
        private string m_cabinetPath;

        /// <summary>LibId</summary>
        string m_libId;

        /// <summary>dispose完了フラグ</summary>
        private bool m_disposed = false;

        /// <summary>DB接続</summary>
        public void Intialize( string i_cabinetPath )
        {
            // A null or empty path leaves the previous path and library id in place, which stay
            // null if Intialize never succeeded.
            if( !String.IsNullOrEmpty( i_cabinetPath ) )
            {
                m_cabinetPath = i_cabinetPath;
                // The library id is a hash of the cabinet path, and every method passes it when
                // opening a controller.
                m_libId = CDtCommonFunctions.GetCabinetsHashCode(m_cabinetPath);
            }
        }

        /// <summary>全検索ヒットアイテムリスト取得（Windows FILE系検索用）</summary>
        /// <param name="i_searchCondition">    [I ]検索条件         </param>
        /// <param name="i_foldrItem">          [I ]検索対象フォルダ </param>
        /// <param name="i_requestingProperties">[I ]要求プロパティ </param>
        /// <param name="i_thumbnailsRequest">[I ]要求サムネイル</param>
        /// <param name="i_itemPropertyDefinition">
        ///                                   [I ]ユーザインデックスのプロパティ定義。     </param>
        /// <returns>検索でヒットしたアイテムリスト</returns>
        public IList<CDtItem> GetSearchHitList( 
            CDtSearchCondition i_searchCondition, 
            CDtItem            i_foldrItem,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition )
        {
            // With no folder to search, an empty list is returned without touching the database.
            if( i_foldrItem == null )
            {
                 return new List<CDtItem>();
            }
            // The lock covers the whole query, including per-hit metadata loading, so parallel
            // calls on one instance wait for each other.
            lock( lockObjOfDBAccess )
            {
                try
                {
                    IList<CDtItem> result = null;
                    // The stopwatch times controller creation, the search and all metadata queries
                    // under this label.
                    using( var sw = CDtStopWatch.StopWatch( "GetSearchHitList DAOController.Execute", s_logger ) )  
                    { 
                        CDtDaoController con = CDtDaoController.CreateDaoControllerReadOnly( m_libId, -1, -1 );
                        // A null controller leaves result unused, and execution falls through to
                        // the empty list at the end.
                        if( con != null )
                        {
                            try
                            {
                                using( var cmd = new CDtSearchSelectDoc( i_searchCondition ) )
                                {
                                    using ( var metaCmd = new CDtCmdSearchSelect() )
                                    {
                                        cmd.Parameters.RequestingProperties = i_requestingProperties;
                                        cmd.Parameters.ItemPropertyDefinition = i_itemPropertyDefinition;
                                        cmd.Parameters.Path = i_foldrItem.Location;
                                        // One query returns every hit under the folder's location.
                                        // Each hit already carries its item object.
                                        IList<CDtSimpleSearch.OutParam> searchResult = con.Execute( cmd );

                                        result = new List<CDtItem>();
                                        foreach ( var aResult in searchResult )
                                        {
                                            // The same metadata command is rebound for each hit,
                                            // and executing it fills that hit's item before it is
                                            // added to the list.
                                            metaCmd.SetParam( aResult.DocumentId, aResult.HasAnnotation, aResult.ExtendedInfoState, 
                                                               aResult.Item, i_requestingProperties, i_thumbnailsRequest, i_itemPropertyDefinition );
                                            con.Execute( metaCmd );

                                            result.Add( aResult.Item );
                                        }
                                        // Returning from inside the try still runs the finally
                                        // block, so the controller is disposed before the caller
                                        // gets the list.
                                        return result;
                                    }
                                }
                            }
                            finally
                            {
                                con.Dispose();
                            }
                        }
                    }
                }
                catch( System.Data.Common.DbException ex )
                {
                    // After a database or null-reference failure, any partial results are dropped
                    // and the empty list below is returned. Other exception types propagate.
                    s_logger.LogErrorException( ex );
                }
                catch( System.NullReferenceException ex )
                {
                    s_logger.LogErrorException( ex );
                }
            }
            return new List<CDtItem>();
        }

        /// <summary>全検索ヒットアイテムリスト取得（Windows FILE系検索用）</summary>
        /// <param name="i_searchCondition">    [I ]検索条件         </param>
        /// <param name="i_foldrItem">          [I ]検索対象フォルダ </param>
        /// <param name="i_requestingProperties">[I ]要求プロパティ </param>
        /// <param name="i_thumbnailsRequest">[I ]要求サムネイル</param>
        /// <param name="i_itemPropertyDefinition">
        ///                                   [I ]ユーザインデックスのプロパティ定義。     </param>
        /// <returns>検索でヒットしたアイテムリスト</returns>
        public IList<CDtItem> GetSimpleSearchHitList(
            CDtSearchCondition i_searchCondition, 
            CDtItem            i_foldrItem,
            IList<CDtItemProperty> i_requestingProperties,
            CDtThumbnailsRequest i_thumbnailsRequest,
            CDtCabinetItemPropertyDefinition i_itemPropertyDefinition )
        {
            // Missing folder or condition both yield an empty list.
            if( i_foldrItem == null )
            {
                return new List<CDtItem>();
            }
            if( i_searchCondition == null )
            {
                return new List<CDtItem>();
            }
            lock( lockObjOfDBAccess )
            {
                List<string> searchText = new List<string>();
                // Only CDtSearchData entries whose property is FileInLineText and whose value is a
                // string count. For example, two text entries "a" and "b" plus one other entry
                // give searchText = ["a", "b"].
                foreach( object searchValue in i_searchCondition.SearchValueList )
                {
                    CDtSearchData search = searchValue as CDtSearchData;
                    if( search != null && search.ItemProperty != null && search.ItemProperty.Item == "Selnevel.elroVo.FileInLineText" )
                    {
                        string text = search.ItemProperty.Value as string;
                        if( text != null ) searchText.Add( text );
                    }
                }
                // Without any text term there is nothing to search, so the database is never
                // opened.
                if( searchText.Count == 0 )
                {
                    return new List<CDtItem>();
                }
                try
                {
                    IList<CDtItem> result = null;
                    using( var sw = CDtStopWatch.StopWatch( "GetSearchHitList DAOController.Execute", s_logger ) )  
                    { 
                        CDtDaoController con = CDtDaoController.CreateDaoControllerReadOnly( m_libId, -1, -1 );
                        if( con != null )
                        {
                            try
                            {
                                // The command is sized by the number of terms, so two terms build
                                // a two-term query.
                                using( var cmd = new CDtSimpleSearch( searchText.Count, i_searchCondition.SearchItemType ) )
                                {
                                    using ( var metaCmd = new CDtCmdSearchSelect() )
                                    {
                                        cmd.Parameters.RequestingProperties = i_requestingProperties;
                                        cmd.Parameters.ItemPropertyDefinition = i_itemPropertyDefinition;
                                        cmd.Parameters.Path = i_foldrItem.Location;
                                        cmd.Parameters.SearchList = searchText.ToArray( );
                                        // Each hit's item then gets its metadata through the
                                        // reused metadata command, as in GetSearchHitList.
                                        IList<CDtSimpleSearch.OutParam> searchResult = con.Execute( cmd );

                                        result = new List<CDtItem>();
                                        foreach ( var aResult in searchResult )
                                        {
                                            metaCmd.SetParam( aResult.DocumentId, aResult.HasAnnotation, aResult.ExtendedInfoState,
                                                               aResult.Item, i_requestingProperties, i_thumbnailsRequest, i_itemPropertyDefinition );
                                            con.Execute( metaCmd );

                                            result.Add( aResult.Item );
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                con.Dispose();
                            }
                            // Reached after the controller is disposed. If Execute throws, the
                            // catch blocks run instead and the empty list is returned.
                            return result;
                        }
                    }
                }
                catch( System.Data.Common.DbException ex )
                {
                    s_logger.LogErrorException( ex );
                }
                catch( System.NullReferenceException ex )
                {
                    s_logger.LogErrorException( ex );
                }
            }
            return new List<CDtItem>();
        }

        /// <summary>
        /// Fills a file or folder item from its stored metadata through CDtCmdSelect and returns
        /// that command's ExtendedInfoState. None means nothing was applied: the item was null or
        /// of another type, no controller was available, or the lookup failed with one of the
        /// caught exceptions.
        /// </summary>
        public DtExtendedInfoState TryOverwriteItem( CDtItem i_item, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition )
        {
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
            DtExtendedInfoState result = DtExtendedInfoState.None;
            if( i_item == null || !IsDBManagerTarget( i_item ) )
            {
                 return result;
            }
            
            try
            {
                lock( lockObjOfDBAccess )
                {
                    // Unlike the search methods, this opens the controller with the arguments 1
                    // and 50 instead of -1 and -1.
                    CDtDaoController con = CDtDaoController.CreateDaoControllerReadOnly( m_libId, 1, 50 ); 
                    if( con != null )
                    {
                        try
                        {
                            using( var cmd = new CDtCmdSelect() )
                            {
                                cmd.SetParam( i_item, i_thumbnailsRequest, i_itemPropertyDefinition );
                                // The item is updated in place during Execute. Only the resulting
                                // state is kept here.
                                result = con.Execute( cmd ).ExtendedInfoState;
                            }
                        }
                        finally
                        {
                            con.Dispose();
                        }
                    }
                }
            }
            catch( NullReferenceException )
            {
                s_logger.LogComment( LogLevel.CONFIG, "GetDBManagerCache:NullReferenceException target ={0}", i_item.FileLeafName );
            }
            catch( InvalidOperationException )
            {
                s_logger.LogComment( LogLevel.CONFIG, "GetDBManagerCache:InvalideOperationException target ={0}", i_item.FileLeafName );
            }
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return[{0}]", result.ToString());

            return result;
        }

        /// <summary>
        /// 廃棄処理
        /// </summary>
        /// <param name="disposing">廃棄処理状態フラグ</param>
        /// <remarks>Dispose(bool)’ のオーバーロードでも GC.SuppressFinalize を呼び出す必要がある 解消</remarks>
        protected virtual void Dispose( bool disposing )
        {
            // Only records disposal. The instance keeps no open connection between calls, since
            // each method disposes its own controller.
            if ( !m_disposed )
            {
                m_disposed = true;
            }
        }

        /// <summary>
        /// 廃棄
        /// </summary>
        public void Dispose( )
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// DBMの管理対象か否か
        /// </summary>
        private static bool IsDBManagerTarget( CDtItem i_item )
        {
            // Only FILE and FOLDER items are looked up, and null is treated as not a target.
            bool result = false;

            if( i_item != null )
            {
                if( i_item.FileType == DtItemType.FILE || i_item.FileType == DtItemType.FOLDER )
                {
                    result = true;
                }
            }
            return result;
        }
    }
}
